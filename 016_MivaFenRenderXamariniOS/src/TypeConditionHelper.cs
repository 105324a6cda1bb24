using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Condition operator delegate.
    /// </summary>
    internal delegate void ConditionHelper(PdfRenderingGraphicsState gs);
}
