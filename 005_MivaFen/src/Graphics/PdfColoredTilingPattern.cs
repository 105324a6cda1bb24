/*
 * Builds a tiling pattern whose base pattern dictionary is marked PaintType 1, so the cell content
 * supplies its own colors.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfColoredTilingPattern : PdfTilingPattern
    {
        #region initialization
        public PdfColoredTilingPattern(double width, double height) : base(width, height)
        {
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1); // Colored
        }
        #endregion
    }
}
