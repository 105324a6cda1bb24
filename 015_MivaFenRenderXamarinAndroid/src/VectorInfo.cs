/*
 * A vertex node holding a point, flags and a Next link, laid out like StubStack.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class VectorInfo
    {
        internal double X;
        internal double Y;
        internal int Flags;
        internal VectorInfo Next;

        internal VectorInfo(double x, double y, int flags)
        {
            this.X = x;
            this.Y = y;
            this.Flags = flags;
        }
    }
}
