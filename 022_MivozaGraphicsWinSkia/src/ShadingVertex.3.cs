/*
 * Holds one decoded shading vertex: a point after matrix transformation and red, green and blue
 * each in 0..1.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
namespace Mivoza.Graphics.Win.Skia
{
    class ShadingVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
}
