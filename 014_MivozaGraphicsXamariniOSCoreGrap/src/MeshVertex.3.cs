/*
 * Holds one mesh vertex: its position after transformation and its RGB color, each channel from 0
 * to 1, as filled in by MeshShadingReader.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class MeshVertex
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
