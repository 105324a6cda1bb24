using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents a method that paints a form xobject in context of current rendering state.
    /// </summary>
    internal delegate void MenuItemToken(PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
