using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
 /// <summary>
 /// Callback that draws an image under the given graphics state.
 /// </summary>
 internal delegate void FileType(GraphicImage img, PdfRenderingGraphicsState gs);
}
