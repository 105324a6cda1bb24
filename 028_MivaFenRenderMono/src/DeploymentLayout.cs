/*
 * Samples an image stored as four bytes per pixel in the stream's first strip and writes packed
 * ints for a span of pixels. The span is stepped through MenuTree exactly as in the indexed
 * samplers.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class DeploymentLayout : LineTree
    {
        internal DeploymentLayout(PdfVisualImage AImage, MenuTree APath, byte AAlpha)
            : base(AImage, APath, AAlpha)
        {
            // Four bytes per pixel, used as the offset multiplier below.
            sessionMap = 4;
        }

        internal override void HideTeltanex(int[] ABits, int i, int AX, int AY, int ALength)
        {
            containerLength.DisconnectFile(AX + keywordsInitialized, AY + firstManager, ALength);
            byte[] data = (nextGenerator.ImageStream as Core.PdfImageStream).Strips[0];
            int width = nextGenerator.Width;
            int height = nextGenerator.Height;
            do
            {
                int x = 0;
                int y = 0;
                containerLength.UncheckNode(ref x, ref y);
                int column = x >> 8;
                int line = y >> 8;
                if (column < 0) column = 0;
                if (column >= width) column = width - 1;
                if (line < 0) line = 0;
                if (line >= height) line = height - 1;
                int offset = ((height - line - 1) * width + column) * sessionMap;
                // Checks that all four bytes lie inside the strip; otherwise the pixel is written
                // as 0.
                if (offset >= 0 && offset + 3 < data.Length)
                {
                    // Stored byte 3 becomes the top byte; bytes 0, 1 and 2 fill bits 16, 8 and 0.
                    ABits[i] = (data[offset + 3] << 24) + (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2];
                }
                else
                {
                    ABits[i] = 0;
                }
                i++;
                containerLength = MenuTree.SelectTreeNode(containerLength);
            } while (--ALength > 0);
        }
    }
}
