namespace MivaFen.Render.Uwp
{
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Callback for a pattern dictionary. isStroke selects whether it is used for stroking or
    /// filling.
    /// </summary>
    internal delegate void ViewLoader(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
