/*
 * Holds a point X, Y and color channels R, G, B set by vertex reading.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Graphics;

    internal class AspectList
    {
        #region fields

        internal double X;
        internal double Y;
        internal double R;
        internal double G;
        internal double B;

        #endregion
    }
}
