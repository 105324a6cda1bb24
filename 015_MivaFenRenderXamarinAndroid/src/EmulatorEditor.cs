using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents a method that adds path, rendering state and fill mode.
    /// </summary>
    internal delegate void EmulatorEditor(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
