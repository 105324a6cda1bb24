/*
 * One decoded mesh vertex: position X, Y and RGB color from 0 to 1.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class WindowManager
    {
        internal double X = 0;
        internal double Y = 0;
        internal double R = 0;
        internal double G = 0;
        internal double B = 0;
    }
}
