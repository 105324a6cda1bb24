/*
 * Holds a mutable width and height with no validation: the parameterless constructor leaves both
 * at zero, and any value, including a negative one, is stored as given.
 */
namespace MivaFen.Render.Mono
{
    internal class RenderSize
    {
        private double width;
        private double height;

        internal RenderSize()
        {
        }

        internal RenderSize(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        internal double Width
        {
            get { return width; }
            set { width = value; }
        }

        internal double Height
        {
            get { return height; }
            set { height = value; }
        }
    }
}
