using MivaFen.Core.Cos;
using MivaFen.Rendering;
namespace MivaFen.Render.Uwp
{
    ///<summary>The IconManager delegate.</summary>
    ///<param name = "cosPattern">The cosPattern.</param>
    ///<param name = "gs">The gs.</param>
    ///<param name = "isStroke">The isStroke.</param>
    internal delegate void IconManager(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
