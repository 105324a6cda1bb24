namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Vertical extent.
    /// </summary>
    internal class SolutionStack
    {
        /// <summary>
        /// Y.
        /// </summary>
        private ushort y;

        /// <summary>
        /// Height.
        /// </summary>
        private ushort height;

        /// <summary>
        /// Settings.
        /// </summary>
        private ToolboxSettings settings;

        private ushort extra;

        /// <summary>
        /// Leaves all fields zero and settings null.
        /// </summary>
        internal SolutionStack()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionStack"/> class.
        /// </summary>
        /// <param name="y">Y.</param>
        /// <param name="height">Height.</param>
        /// <param name="settings">Settings.</param>
        /// <param name="extra">Extra value.</param>
        internal SolutionStack(ushort y, ushort height, ToolboxSettings settings, ushort extra)
        {
            this.y = y;
            this.height = height;
            this.settings = settings;
            this.extra = extra;
        }

        /// <summary>
        /// Y.
        /// </summary>
        internal ushort ReplacePartition
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Height.
        /// </summary>
        internal ushort LoadIcon
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Bottom.
        /// </summary>
        internal ushort DisconnectDatabase => (ushort)(y + height);

        internal ToolboxSettings DisableProject
        {
            get { return settings; }
            set { settings = value; }
        }

        internal ushort ToggleBookmark
        {
            get { return extra; }
            set { extra = value; }
        }

        /// <summary>
        /// Vertical distance between two items.
        /// </summary>
        /// <param name="first">First item.</param>
        /// <param name="second">Second item.</param>
        /// <returns>Distance.</returns>
        internal static int QuoteContext(SolutionStack first, SolutionStack second)
        {
            // Positive when first lies below second; differences of full ushort values fit in int.
            return first.ReplacePartition - second.ReplacePartition;
        }
    }
}
