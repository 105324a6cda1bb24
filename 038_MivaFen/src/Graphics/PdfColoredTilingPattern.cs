using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Graphics;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Colored tiling pattern.
    /// </summary>
    public class PdfColoredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PdfColoredTilingPattern"/> class.
        /// </summary>
        /// <param name="width">Pattern tile width in current units.</param>
        /// <param name="height">Pattern tile height in current units.</param>
        public PdfColoredTilingPattern(double width, double height)
            : base(width, height)
        {
            // Paint type 1 marks the tile as carrying its own colours.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
        }
    }
}
