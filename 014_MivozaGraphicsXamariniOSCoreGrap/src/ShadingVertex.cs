/*
 * Mutable vertex record that MeshShadingReader fills: a position already mapped through the
 * reader's matrix, and red, green and blue channels each in 0..1.
 */
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ShadingVertex
    {
        internal double x;

        internal double y;

        internal double red;

        internal double green;

        internal double blue;

        public ShadingVertex()
        {
        }
    }
}
