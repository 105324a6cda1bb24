using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an uncolored tiling pattern.
    /// </summary>
    public class PdfUncoloredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUncoloredTilingPattern"/> class.
        /// </summary>
        /// <param name="width">The width of the pattern cell (in tiling pattern space).</param>
        /// <param name="height">The height of the pattern cell (in tiling pattern space).</param>
        public PdfUncoloredTilingPattern(double width, double height)
            : base(width, height)
        {
            // PaintType 2 means the cell holds shape only, and the color is supplied where the
            // pattern is used.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
        }
    }
}
