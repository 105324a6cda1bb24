/*
 * Base sampler for palette images: it blends four neighbouring palette colours bilinearly into
 * ARGB raster pixels. InsertDockingPane maps a column and a stored row to a palette index. This
 * base version returns 0 for every texel, and derived readers such as FileHelper override it. The
 * palette wName holds four bytes per entry, and the blended fourth byte, scaled by lockPosition,
 * becomes the alpha.
 */
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ServerQueue : ImageToken
    {
        /// <summary>
        /// Palette bytes, four per entry: index i reads bytes 4i to 4i + 3, so the array needs 4 *
        /// (largest index + 1) bytes.
        /// </summary>
        private byte[] firstUserData;

        internal ServerQueue(PdfVisualImage pdfImage, DriveDesigner resizer, byte[] wName, byte alpha)
            : base(pdfImage, resizer, alpha)
        {
            dataInitialized = 1;
            firstUserData = wName;
        }

        /// <summary>
        /// Takes the column first and then the row, already flipped to storage order; overrides
        /// return the palette index at that position.
        /// </summary>
        internal virtual int InsertDockingPane(int versionAvailable, int previousCancel)
        {
            return 0;
        }

        internal override void DetachTeltanex(int[] raster, int offset, int sourceX, int sourceY, int length)
        {
            nextData.BatchBuildActivator((double)sourceX + propStoreInstance, (double)sourceY + generatorCount, length);
            int width = handlerHeader.Width;
            int height = handlerHeader.Height;
            var array = new int[4];
            do
            {
                int num2;
                int num3;
                sourceX = 0;
                sourceY = 0;
                nextData.AttachControl(ref sourceX, ref sourceY);
                sourceX -= filterMap;
                sourceY -= userDataInitialized;
                int num4 = sourceX >> 8;
                int num5 = sourceY >> 8;
                // The sums start at 32768, half of 1 << 16, so the final shift by 16 rounds.
                array[0] = (array[1] = (array[2] = (array[3] = 32768)));
                sourceX &= 0xFF;
                sourceY &= 0xFF;
                int num8 = num4;
                if (num8 < 0)
                {
                    num8 = 0;
                }
                if (num8 >= width)
                {
                    num8 = width - 1;
                }
                int num9 = num5;
                if (num9 < 0)
                {
                    num9 = 0;
                }
                if (num9 >= height)
                {
                    num9 = height - 1;
                }
                // Rows are passed as Height - row - 1, so row 0 of the sample space reads the last
                // stored row.
                num2 = InsertDockingPane(num8, handlerHeader.Height - num9 - 1);
                // Each weight is a product of distances to the far sides of the cell, and the four
                // weights always sum to rootValues squared.
                num3 = (rootValues - sourceX) * (rootValues - sourceY);
                array[0] += num3 * firstUserData[4 * num2];
                array[1] += num3 * firstUserData[4 * num2 + 1];
                array[2] += num3 * firstUserData[4 * num2 + 2];
                array[3] += num3 * firstUserData[4 * num2 + 3];
                num8 = num4 + 1;
                if (num8 < 0)
                {
                    num8 = 0;
                }
                if (num8 >= width)
                {
                    num8 = width - 1;
                }
                num2 = InsertDockingPane(num8, handlerHeader.Height - num9 - 1);
                num3 = sourceX * (rootValues - sourceY);
                array[0] += num3 * firstUserData[4 * num2];
                array[1] += num3 * firstUserData[4 * num2 + 1];
                array[2] += num3 * firstUserData[4 * num2 + 2];
                array[3] += num3 * firstUserData[4 * num2 + 3];
                num8 = num4;
                if (num8 < 0)
                {
                    num8 = 0;
                }
                if (num8 >= width)
                {
                    num8 = width - 1;
                }
                num9 = num5 + 1;
                if (num9 < 0)
                {
                    num9 = 0;
                }
                if (num9 >= height)
                {
                    num9 = height - 1;
                }
                if (num9 >= height)
                {
                    num9 = height - 1;
                }
                num2 = InsertDockingPane(num8, handlerHeader.Height - num9 - 1);
                num3 = (rootValues - sourceX) * sourceY;
                array[0] += num3 * firstUserData[4 * num2];
                array[1] += num3 * firstUserData[4 * num2 + 1];
                array[2] += num3 * firstUserData[4 * num2 + 2];
                array[3] += num3 * firstUserData[4 * num2 + 3];
                num8 = num4 + 1;
                if (num8 < 0)
                {
                    num8 = 0;
                }
                if (num8 >= width)
                {
                    num8 = width - 1;
                }
                num2 = InsertDockingPane(num8, handlerHeader.Height - num9 - 1);
                num3 = sourceX * sourceY;
                array[0] += num3 * firstUserData[4 * num2];
                array[1] += num3 * firstUserData[4 * num2 + 1];
                array[2] += num3 * firstUserData[4 * num2 + 2];
                array[3] += num3 * firstUserData[4 * num2 + 3];
                // Alpha is (255 + a * lockPosition) >> 8: a = 255 with lockPosition 255 gives
                // 65280 >> 8 = 255, and a = 0 gives 0.
                raster[offset] = (255 + (array[3] >> 16) * lockPosition >> 8 << 24) + (array[0] >> 16 << 16) + (array[1] >> 16 << 8) + (array[2] >> 16);
                offset++;
                nextData = DriveDesigner.ChangeIcon(nextData);
                length--;
            }
            while (length > 0);
        }
    }
}
