/*
 * A mutable pair of double coordinates, X and Y, set through the constructor or the properties.
 * The parameterless constructor leaves both at zero.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class BitmapInvoker
    {
        double x, y;

        internal BitmapInvoker()
        {
        }

        internal BitmapInvoker(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        internal double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
    }
}
