using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The SolutionSerializer method.
    /// </summary>
    /// <param name="cosPattern">The MivaFen.Core.Cos.PdfCosDictionary value.</param>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    /// <param name="isStroke">The System.Boolean value.</param>
    /// <param name="ancestors">The System.Collections.Generic.HashSet[[MivaFen.Core.Cos.PdfCosDictionary]] value.</param>
    internal delegate void SolutionSerializer(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
