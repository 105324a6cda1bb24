/*
 * Samples 8-bit palette indices stored one byte per pixel in the first strip. Rows are
 * nextGenerator.Width bytes long.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class TextFileStream : DatabaseEventArgs
    {
        internal TextFileStream(PdfVisualImage AImage, MenuTree APath, byte AAlpha)
            : base(AImage, APath, AImage.Palette, AAlpha)
        {
            sessionMap = 1;
        }

        internal override int ResolveAspect(int AColumn, int ALine)
        {
            byte[] data = (nextGenerator.ImageStream as Core.PdfImageStream).Strips[0];
            int index = ALine * nextGenerator.Width + AColumn;
            if (index < 0 || index >= data.Length)
            {
                return 0;
            }
            return data[index];
        }
    }
}
