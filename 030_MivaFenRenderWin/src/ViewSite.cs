/*
 * Samples an image stored as three bytes per pixel in its first strip. It uses the same parentId
 * stepping, 8-bit shift and clamping as ComponentCollection, then packs the three bytes under a
 * fixed alpha taken from outputAvailable.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ViewSite : StoreHelper {
        internal ViewSite(PdfVisualImage image, StreamDesigner streamDesigner, byte alpha) : base(image, streamDesigner, alpha) {
            // userData is the bytes-per-pixel factor used when indexing data.
            userData = 3;
        }

        internal override void DisconnectPartition(int[] pixels, int offset, int x, int y, int count) {
            parentId.GenerateToolbar(x + cancelList, y + nextNames, count);
            byte[] data = (queryToken.ImageStream as PdfImageStream).Strips[0];
            int width = queryToken.Width;
            int height = queryToken.Height;
            do {
                int index;
                int sourceX = 0;
                int sourceY = 0;
                parentId.FindComponent(ref sourceX, ref sourceY);
                int column = sourceX >> 8;
                int row = sourceY >> 8;
                if (column < 0) {
                    column = 0;
                }
                if (column >= width) {
                    column = width - 1;
                }
                if (row < 0) {
                    row = 0;
                }
                if (row >= height) {
                    row = height - 1;
                }
                // Rows are flipped and scaled by 3: width 4, height 3, row 0, column 1 gives
                // ((3-0-1)*4+1)*3 = 27, reading bytes 27 to 29.
                index = ((queryToken.Height - row - 1) * width + column) * userData;
                pixels[offset] = (outputAvailable << 24) + (data[index] << 16) + (data[index + 1] << 8) + data[index + 2];
                offset++;
                parentId = StreamDesigner.SelectDisk(parentId);
                count--;
            }
            while (count > 0);
        }
    }
}
