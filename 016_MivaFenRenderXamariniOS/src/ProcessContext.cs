/*
 * Reads pixels as palette indices, one byte each, from the image's first strip, and hands the
 * image palette to the base as its color table.
 */
using MivaFen.Core;
using MivaFen.Content;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProcessContext : SymbolCollection
    {
        internal ProcessContext(PdfVisualImage sourceImage, ConfigEventArgs thresholdMatrix, byte bitsPerPixel) : 
            base(sourceImage, thresholdMatrix, sourceImage.Palette, bitsPerPixel)
        {
            this.syncObjectLength = 1;
        }


        internal override int TestSelection(int x, int y)
        {
            // Indexing is row-major with one byte per pixel, so with width 10 the pixel (3, 2)
            // reads byte 23.
            return (queryHeader.ImageStream as PdfImageStream).Strips[0][y * queryHeader.Width + x];    // index in the table of colors
        }
    }
}
