/*
 * Renders a span of pixels from an image stored as four bytes per pixel in its first strip. For
 * each pixel it reads a scaled coordinate from nodeDisposed, clamps it into the image and flips
 * the row. It then packs the bytes, with the fourth one scaled by addressToken, and moves
 * nodeDisposed on.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemService : ComponentSite
    {
        internal MenuItemService(PdfVisualImage vi, ToolboxToken back, byte sessionLength)
            : base(vi, back, sessionLength)
        {
            queryHeader = 4;
        }

        internal override void AttachIcon(int[] buffer, int index, int actualX, int actualY, int pixelCount)
        {
            this.nodeDisposed.BuildPage(actualX + lockSet, actualY + cancelHeader, pixelCount);

            var data = (this.firstGenerator.ImageStream as PdfImageStream).Strips[0];

            int sourceWidth = this.firstGenerator.Width;
            int sourceHeight = this.firstGenerator.Height;

            // The do-while writes at least one pixel even when pixelCount starts at 0.
            do
            {
                int ind;

                int scaledX = 0;
                int scaledY = 0;
                this.nodeDisposed.BatchBuildTreeNode(ref scaledX, ref scaledY);
                // The shift by 8 keeps only the whole part, so 640 gives 2.
                int x = scaledX >> 8;
                int y = scaledY >> 8;

                if (x < 0)
                    x = 0;

                if (x >= sourceWidth)
                    x = sourceWidth - 1;

                if (y < 0)
                    y = 0;

                if (y >= sourceHeight)
                    y = sourceHeight - 1;

                // With width 10, x 2 and flipped row 4, the index is (4 × 10 + 2) × 4 = 168.
                ind = ((this.firstGenerator.Height - y - 1) * sourceWidth + x) * this.queryHeader;

                // Bytes 0 to 2 at bits 16, 8, 0, byte 3 scaled by the opacity on top.
                buffer[index] = (data[ind + 3] * addressToken / 255 << 24) + (data[ind] << 16) + (data[ind + 1] << 8) + data[ind + 2];

                index++;
                this.nodeDisposed = ToolboxToken.ReplaceFile(this.nodeDisposed);

                pixelCount--;
            }
            while (pixelCount > 0);
        }
    }
}
