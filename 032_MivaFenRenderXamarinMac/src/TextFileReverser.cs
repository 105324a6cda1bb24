using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <param name="formXObject">For XObjects of Subtype Form.</param>
    /// <param name="gs">Graphics state.</param>
    internal delegate void DockingPaneEventArgs(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
