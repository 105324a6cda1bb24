namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Animation key frame information.
    /// </summary>
    internal class AnimationInfo
    {
        /// <summary>
        /// Key frame collection.
        /// </summary>
        private readonly global::System.Windows.Media.Animation.ObjectKeyFrameCollection keyFrames;
        /// <summary>
        /// Animation duration.
        /// </summary>
        private readonly global::System.Windows.Duration duration;
        /// <summary>
        /// Repeat count.
        /// </summary>
        private readonly int repeatCount;
        /// <summary>
        /// Initializes a new instance of the AnimationInfo class.
        /// </summary>
        /// <param name="keyFrames">Key frame collection.</param>
        /// <param name="duration">Animation duration.</param>
        /// <param name="repeatCount">Repeat count.</param>
        public AnimationInfo(global::System.Windows.Media.Animation.ObjectKeyFrameCollection keyFrames, global::System.Windows.Duration duration, int repeatCount)
        {
            this.keyFrames = keyFrames;
            this.duration = duration;
            // The repeat count is stored unchecked, and zero or a negative number is passed
            // through as given.
            this.repeatCount = repeatCount;
        }
        /// <summary>
        /// Key frame collection.
        /// </summary>
        public global::System.Windows.Media.Animation.ObjectKeyFrameCollection KeyFrames
        {
            get
            {
                return this.keyFrames;
            }
        }
        /// <summary>
        /// Animation duration.
        /// </summary>
        public global::System.Windows.Duration Duration
        {
            get
            {
                return this.duration;
            }
        }
        /// <summary>
        /// Repeat count.
        /// </summary>
        public int RepeatCountFromMetadata
        {
            get
            {
                return this.repeatCount;
            }
        }
    }
}
