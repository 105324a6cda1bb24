/*
 * A mutable value type that pairs an integer width and height, storing any value given, negative
 * or zero, without checks.
 */
namespace MivaFen.View.Wpf
{
    internal struct LineLayout
    {
        private int m_width;

        private int m_height;

        /// <summary>
        /// Chaining to this() zero-assigns both fields first, which a struct constructor needs
        /// before it may call the property setters.
        /// </summary>
        public LineLayout(int width, int height)
            : this()
        {
            Width = width;
            Height = height;
        }

        internal int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        internal int Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
    }
}
