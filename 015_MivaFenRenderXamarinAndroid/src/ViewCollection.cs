/*
 * Holds one mesh vertex: its transformed position and an RGB color in 0–1.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewCollection
    {
        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }
}
