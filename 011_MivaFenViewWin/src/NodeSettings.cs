namespace MivaFen.View.Win
{
    internal struct NodeSettings
    {
        /// <summary>
        /// Width and height pair with no range check, so negative values are kept as given.
        /// </summary>
        private int width;
        private int height;

        /// <summary>
        /// Public constructor of struct Size.
        /// </summary>
        /// <param name="width">Size width.</param>
        /// <param name="height">Size height.</param>
        public NodeSettings(int width, int height)
            : this()
        {
            // The chained this() zero-fills the fields first. Without it, calling property setters
            // in a struct constructor would not compile.
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets and sets size width.
        /// </summary>
        internal int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets and sets size height.
        /// </summary>
        internal int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
    }
}
