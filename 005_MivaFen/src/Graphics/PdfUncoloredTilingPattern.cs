/*
 * Creates a tiling pattern marked PaintType 2, which in PDF means an uncolored pattern whose color
 * is given where it is used.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics;

///<summary> 
/// Represents uncolored tiling pattern.
/// </summary>
public class PdfUncoloredTilingPattern : PdfTilingPattern {

    //
    // constructors
    //

    public PdfUncoloredTilingPattern(double width, double height)
        : base(width, height) {
        PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
    }
}
