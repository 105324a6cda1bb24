using System.Collections.Generic;
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Like NetworkStack, the caller and the target share one ancestors set.
    /// </summary>
    internal delegate void VectorScope(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
}
