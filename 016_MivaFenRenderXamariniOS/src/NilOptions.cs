/*
 * Declares two internal delegate types that take a rendering graphics state, one also taking a
 * form XObject stream.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void CommandLoader(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
	internal delegate void DeploymentQueue(PdfRenderingGraphicsState gs);
}
