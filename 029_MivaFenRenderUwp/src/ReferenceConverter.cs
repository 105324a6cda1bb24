using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
 /// <summary>
 /// Callback for a path without a fill mode, marked as text or not.
 /// </summary>
 internal delegate void ReferenceConverter(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
