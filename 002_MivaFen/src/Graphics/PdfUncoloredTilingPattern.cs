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
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public PdfUncoloredTilingPattern(double width, double height)
            : base(width, height)
        {
            // Paint type 2 means the cell gives shape only, and the color is supplied when the
            // pattern is used.
            this.PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
        }
    }
}
