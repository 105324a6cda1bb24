namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Width and height.
    /// </summary>
    internal class WindowSet
    {
        /// <summary>
        /// Width.
        /// </summary>
        private double width;

        /// <summary>
        /// Height.
        /// </summary>
        private double height;

        /// <summary>
        /// Leaves width and height at 0.
        /// </summary>
        internal WindowSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowSet"/> class.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        internal WindowSet(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Width.
        /// </summary>
        internal double ExitSymbol
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Height.
        /// </summary>
        internal double ListAspect
        {
            get { return height; }
            set { height = value; }
        }
    }
}
