/*
 * A mutable width and height pair. The constructor chains to this() so that all fields are
 * assigned before the property setters run, as struct constructors require.
 */
namespace MivaFen.View.Win
{
    internal struct MenuItemConverter
    {
        public MenuItemConverter(int width, int height)
            : this()
        {
            this.Width = width;
            this.Height = height;
        }

        internal int Width
        {
            get { return width; }
            set { width = value; }
        }

        internal int Height
        {
            get { return height; }
            set { height = value; }
        }

        private int width;
        private int height;
    }
}
