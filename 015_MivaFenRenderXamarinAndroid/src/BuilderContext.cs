/*
 * Holds a width and height as plain mutable values that the properties read and write directly;
 * the parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class BuilderContext
    {
        private double width;
        private double height;

        internal BuilderContext() { }

        internal BuilderContext(double width, double height)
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
