using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents an internal delegate.
    /// </summary>
    internal delegate void DatabaseInfo(PdfRenderingGraphicsState gs);
}
