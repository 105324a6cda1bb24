using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a colored tiling pattern.
    /// </summary>
    public class PdfColoredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfColoredTilingPattern"/> class.
        /// </summary>
        /// <param name="width">The width of the pattern cell (in tiling pattern space).</param>
        /// <param name="height">The height of the pattern cell (in tiling pattern space).</param>
        public PdfColoredTilingPattern(double width, double height)
            : base(width, height)
        {
            // PaintType 1 means the cell content supplies its own colors.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
        }
    }
}
