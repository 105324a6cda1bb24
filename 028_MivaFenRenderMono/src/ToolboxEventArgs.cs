/*
 * Samples an image stored as three bytes per pixel and packs each one with a fixed alpha taken
 * from parentFilter. The span is walked through MenuTree like the other samplers.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ToolboxEventArgs : LineTree
    {
        internal ToolboxEventArgs(PdfVisualImage AImage, MenuTree APath, byte AAlpha)
            : base(AImage, APath, AAlpha)
        {
            sessionMap = 3;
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
                // Requires all three bytes in range; otherwise the pixel is 0.
                if (offset >= 0 && offset + 2 < data.Length)
                {
                    // The alpha is the same for every pixel; stored bytes 0, 1 and 2 fill bits 16,
                    // 8 and 0.
                    ABits[i] = (parentFilter << 24) + (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2];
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
