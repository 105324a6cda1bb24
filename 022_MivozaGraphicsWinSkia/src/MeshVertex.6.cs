/*
 * Mutable holder for one mesh vertex: position plus R, G, B colour.
 */
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Skia
{
    class MeshVertex
    {
        internal double X, Y, R;
        internal double G, B;
    }
}
