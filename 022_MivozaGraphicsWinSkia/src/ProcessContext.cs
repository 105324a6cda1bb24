/*
 * Mutable vertex holding a transformed position and red, green and blue values from 0 to 1.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class ProcessContext
    {
        internal double X;

        internal double Y;

        internal double R;

        internal double G;

        internal double B;
    }
}
