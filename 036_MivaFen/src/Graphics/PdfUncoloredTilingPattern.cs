using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Pdf uncolored tiling pattern. V1.5.
    /// </summary>
    public class PdfUncoloredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUncoloredTilingPattern"/> class. 
        /// </summary>
        /// <param name="width">The pattern width.</param>
        /// <param name="height">The pattern height.</param>
        public PdfUncoloredTilingPattern(double width, double height)
            : base(width, height)
        {
            // PaintType 2 marks the pattern as uncolored: the tile gives shape only and the color
            // is supplied when the pattern is used.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
        }
    }
}
