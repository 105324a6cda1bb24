/*
 * Reads palette indices packed 1, 2, 4 or 8 bits per pixel, with each row padded to a whole byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class Toolbox : AddinManager
    {
        int step;
        int factor;
        int firstTileIndex;
        int lastDirection;

        internal Toolbox(PdfVisualImage vi, ToolboxToken back, byte[] palette, byte sessionLength)
            : base(vi, back, palette, sessionLength)
        {
            queryHeader = 1;
            lastDirection = vi.BitsPerComponent;

            // factor is pixels per byte, step is the mask and firstTileIndex is the row length in
            // bytes; width 10 at 2 bits gives 3 bytes.
            factor = 8 / lastDirection;

            switch (lastDirection)
            {
                case 1:
                    step = 1;
                    firstTileIndex = (vi.Width + 7) / 8;
                    break;
                case 2:
                    step = 3;
                    firstTileIndex = (vi.Width + 3) / 4;
                    break;
                case 4:
                    step = 15;
                    firstTileIndex = (vi.Width + 1) / 2;
                    break;
                default:
                    step = 255;
                    firstTileIndex = vi.Width;
                    break;
            }
        }

        internal override int ReplaceStub(int x, int y)
        {
            var data = (this.firstGenerator.ImageStream as PdfImageStream).Strips[0];
            var position = y * firstTileIndex + x / factor;
            var r = x % factor;
            // The leftmost pixel sits in the high bits: at 2 bits, x = 5 reads byte 1 of the row
            // with shift (4 − 1 − 1) × 2 = 4 and mask 3.
            var shift = (factor - 1 - r) * lastDirection;

            return (data[position] >> shift) & step;
        }
    }
}
