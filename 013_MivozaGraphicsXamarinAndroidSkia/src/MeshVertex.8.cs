/*
 * One mesh point: position after the matrix transform and RGB in 0..1, held as fields so that
 * MeshShadingReader can fill them through ref arguments.
 */
using Android.Graphics;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
        public MeshVertex()
        {

        }
    }
}
