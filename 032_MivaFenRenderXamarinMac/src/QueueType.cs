/*
 * Declares three internal callback signatures built around a PDF rendering graphics state (state
 * alone, with an image, or with a path, fill mode and text flag) and a four-member enum.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Images;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void DriveSerializer(PdfRenderingGraphicsState gs);
    internal delegate void File(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void RegistryLoader(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal enum ConfigTable
    {
        firstTimer,
        versionMap,
        outputToken,
        windowHeader
    }
}
