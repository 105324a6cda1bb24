using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Pdf colored tiling pattern. V1.5.
    /// </summary>
    public class PdfColoredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfColoredTilingPattern"/> class. 
        /// </summary>
        /// <param name="width">The pattern width.</param>
        /// <param name="height">The pattern height.</param>
        public PdfColoredTilingPattern(double width, double height)
            : base(width, height)
        {
            // PaintType 1 marks the pattern as colored: the tile content supplies its own colors,
            // unlike the uncolored subclass which writes 2.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
        }
    }
}
