using MivaFen.Core;
using MivaFen.Core.Color;
using MivaFen.Core.Cos;
using MivaFen.Core.Resources;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents uncolored tiling pattern space.
    /// </summary>
    public class PdfUncoloredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Initializes new instance of PdfUncoloredTilingPattern class.
        /// </summary>
        /// <param name="width">X interval.</param>
        /// <param name="height">Y interval.</param>
        public PdfUncoloredTilingPattern(double width, double height)
            : base(width, height)
        {
            // PaintType 2 marks an uncolored tiling pattern in the PDF format. The tile content
            // carries no colour of its own, and the colour is supplied when the pattern is used
            // for painting.
            this.PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
        }
    }
}
