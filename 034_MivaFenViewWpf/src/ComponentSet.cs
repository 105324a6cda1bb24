namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Animation key frame information.
    /// </summary>
    internal class ComponentSet
    {
        /// <summary>
        /// Key frame collection.
        /// </summary>
        private readonly global::System.Windows.Media.Animation.ObjectKeyFrameCollection activeName;
        /// <summary>
        /// Animation duration.
        /// </summary>
        private readonly global::System.Windows.Duration keywordsDisposed;
        /// <summary>
        /// Repeat count.
        /// </summary>
        private readonly int cancelCollection;
        /// <summary>
        /// Initializes a new instance of the ComponentSet class.
        /// </summary>
        /// <param name="activeName">Key frame collection.</param>
        /// <param name="keywordsDisposed">Animation duration.</param>
        /// <param name="cancelCollection">Repeat count.</param>
        public ComponentSet(global::System.Windows.Media.Animation.ObjectKeyFrameCollection activeName, global::System.Windows.Duration keywordsDisposed, int cancelCollection)
        {
            this.activeName = activeName;
            this.keywordsDisposed = keywordsDisposed;
            // The repeat count is stored unchecked, and zero or a negative number is passed
            // through as given.
            this.cancelCollection = cancelCollection;
        }
        /// <summary>
        /// Key frame collection.
        /// </summary>
        public global::System.Windows.Media.Animation.ObjectKeyFrameCollection KeyFrames
        {
            get
            {
                return this.activeName;
            }
        }
        /// <summary>
        /// Animation duration.
        /// </summary>
        public global::System.Windows.Duration Duration
        {
            get
            {
                return this.keywordsDisposed;
            }
        }
        /// <summary>
        /// Repeat count.
        /// </summary>
        public int RepeatCountFromMetadata
        {
            get
            {
                return this.cancelCollection;
            }
        }
    }
}
