namespace SeldaZo
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;

    /// <summary>
    /// Defines the <see cref="MethodSerializer" />
    /// </summary>
    /// <param name="formXObject">The formXObject<see cref="PdfCosStream"/></param>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    /// <param name="isType3Glyph">The isType3Glyph<see cref="bool"/></param>
    /// <param name="ancestors">The ancestors<see cref="HashSet{PdfCosDictionary}"/></param>
    internal delegate void MethodSerializer(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
