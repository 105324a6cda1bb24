/*
 * Holds one mesh vertex: its position after the matrix transform and its RGB colour scaled to
 * 0..1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using SkiaSharp;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class MeshVertex
    {
		internal double x;
        internal double y;

        internal double red;
 
        internal double green;
        internal double blue;
    }
}
