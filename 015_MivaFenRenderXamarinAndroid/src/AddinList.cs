/*
 * Supplies palette indices stored one byte per pixel, read from the image's first strip, to the
 * palette sampling in TemplateAttribute.FindPage.
 */
using MivaFen.Core.Postscript;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// This is sampling generator class for direct index mapping
    /// </summary>
    internal class AddinList : TemplateAttribute
    {
        #region Constructors

        internal AddinList(PdfVisualImage image, MethodStack stack, byte alpha)
        : base(image, stack, image.Palette, alpha)
        {
            sessionCollection = 1;
        }

        #endregion

        internal override int IncreaseDialog(int column, int row)
        {
            byte[] dr = (lastHandler.ImageStream as PdfImageStream).Strips[0];
            // The row stride is the image width, so column 3 of row 2 in a 10-wide image is byte
            // 23.
            return dr[row * lastHandler.Width + column];
        }
    }
}
