using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents a method that fills a shape with specified pattern within bounding box.
    /// </summary>
    internal delegate void StubToken(PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke);
}
