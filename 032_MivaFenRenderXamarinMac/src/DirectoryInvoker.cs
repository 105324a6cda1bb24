using MivaFen.Core.Cos;
using MivaFen.Rendering;


namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Xamarin.Mac device representing delegate.
    /// </summary>
    /// <param name="cosPattern">COS pattern.</param>
    /// <param name="gs">Graphics state.</param>
    /// <param name="isStroke">Is in stroke mode flag.</param>
    internal delegate void DirectoryInvoker(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

}
