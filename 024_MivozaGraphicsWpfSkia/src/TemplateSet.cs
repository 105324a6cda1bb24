/*
 * One mesh vertex: position after the matrix, and red, green, blue in 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Skia
{
    class TemplateSet
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;

    }
}
