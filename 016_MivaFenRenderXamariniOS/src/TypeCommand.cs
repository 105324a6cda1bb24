using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Command operator delegate.
    /// </summary>
    internal delegate void CommandTable(PdfRenderingGraphicsState gs);
}
