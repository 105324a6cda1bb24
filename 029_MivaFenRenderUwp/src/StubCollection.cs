using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
 /// <summary>
 /// Callback that takes only the current graphics state.
 /// </summary>
 internal delegate void StubCollection(PdfRenderingGraphicsState gs);
}
