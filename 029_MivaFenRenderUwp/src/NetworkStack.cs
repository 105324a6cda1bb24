using System.Collections.Generic;
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The ancestors set is a reference, so entries a target adds stay visible to its caller.
    /// </summary>
    internal delegate void NetworkStack(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke, HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
}
