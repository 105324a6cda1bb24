namespace SeldaZo
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;

    /// <summary>
    /// Defines the <see cref="ConnectionProvider" />
    /// </summary>
    /// <param name="cosPattern">The cosPattern<see cref="PdfCosDictionary"/></param>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    /// <param name="isStroke">The isStroke<see cref="bool"/></param>
    /// <param name="ancestors">The ancestors<see cref="HashSet{PdfCosDictionary}"/></param>
    internal delegate void ConnectionProvider(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
