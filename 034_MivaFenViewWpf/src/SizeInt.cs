/*
 * Mutable pair of integer width and height with no range checks, so negative values are kept as
 * given; RectInt stores its size in one.
 */
namespace MivaFen.View.Wpf
{
    internal struct SizeInt
    {
        private int width;
        private int height;

        public SizeInt(int width, int height)
        {
            Width = width;
            Height = height;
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
    }
}
