/*
 * Mutable holder for one mesh vertex: a transformed position and an RGB color with each channel in
 * 0–1, filled in place by MeshShadingReader through ref fields.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	using global::CoreGraphics;

	using MivaFen.PdfFunctions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces; 
	
    internal class ShadingVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
}
