/*
 * Resamples a 4-bytes-per-pixel source into packed int pixels. It uses the separable filter table
 * of the shared ConnectionManager and the 8.8 steps that MenuQueue computes. DisposeCommand walks
 * the output span one pixel at a time and gathers every source pixel under the filter footprint
 * through PublishActivity. Each source pixel is weighted by the product of a row and a column
 * table entry, and the sum is divided by the total weight. PublishActivity maps a source column
 * and row to a pixel index, and the base version returns 0.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class SelectionEditor : MenuQueue
    {
        protected byte[] resultBundle;
        protected int resultBuffer;
        protected int resultBundleLength;
        protected byte[] resultAction;

        protected int resultMessage = 14;

        internal SelectionEditor(PdfVisualImage image, LineType transform, ConnectionManager resultDevice, byte[] _source, byte flags)
            : base(image, transform, resultDevice, flags)
        {
            lastWindow = 1;

            resultAction = _source;

            resultBuffer = image.Width;
            resultBundleLength = image.Height;

            resultBundle = ((image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0]);
        }

        internal virtual int PublishActivity(int X, int Y)
        {
            return 0;
        }

        internal virtual void RegisterFile(int x1, int y1, int x2, int y2, byte[] alpha)
        {
        }

        internal override void DisposeCommand(int[] pixelBuffer, int index, int x, int y, int length)
        {
            lockHeader.OpenBitmap(x + nodeCount, y + logDisposed, length);
            int[] color = new int[4];
            int sourceX = 0;
            uint resultAssistant = resultDevice.CloneNetwork;
            int width = (int)resultAssistant << 8;
            int oby, obx;
            // Half the footprint in 8.8 source units, used to move from the centre to the first
            // tap: 4 taps at scale 1 give 512, which is two pixels.
            obx = ((int)resultAssistant * resultActivity) / 2;
            oby = ((int)resultAssistant * resultMatrix) / 2;
            short[] dataX = resultDevice.SortDomain;
            do
            {
                lockHeader.SortActivator(ref x, ref y);

                x += category - obx;
                y += messagePosition - oby;

                // 0x2000 is half of 1 << 14, so when the weights sum to about 16384 it rounds the
                // division below to nearest.
                color[0] = color[1] = color[2] = color[3] = 0x2000;

                int yCurrent = y >> 8;
                // Table index for the first row: the complement of the fraction times the inverse
                // scale. Fraction 64 at scale 1 starts at 191, then 447, 703 and 959 for 4 taps,
                // and 1215 stops the loop.
                int intYF = (255 - (y & 0xFF)) * resultParam >> 8;
                int dy = 0;

                int xCurrent = x >> 8;

                int intXF = (255 - (x & 0xFF)) * resultClear >> 8;
                int startintXF = intXF;
                // Rows are flipped: row 0 reads source row resultBundleLength − 1.
                sourceX = PublishActivity(xCurrent, resultBundleLength - yCurrent - 1);
                int localXCurrent = xCurrent;
                int localyCurrent = yCurrent;
                for (; ; )
                {
                    int valueY = dataX[intYF];

                    intXF = startintXF;
                    for (; ; )
                    {
                        int valueX = dataX[intXF];
                        // Brings the product of two 14-bit weights back to 14 bits with rounding:
                        // 8192 × 8192 gives 4096.
                        int valueXY = (valueY * valueX + 0x2000) >> resultMessage;
                        color[0] += resultAction[sourceX * 4] * valueXY;
                        color[1] += resultAction[sourceX * 4 + 1] * valueXY;
                        color[2] += resultAction[sourceX * 4 + 2] * valueXY;
                        color[3] += resultAction[sourceX * 4 + 3] * valueXY;

                        dy += valueXY;

                        intXF += resultClear;
                        if (intXF >= width)
                        {
                            break;
                        }
                        localXCurrent++;
                        sourceX = PublishActivity(localXCurrent, resultBundleLength - localyCurrent - 1);
                    }

                    intYF += resultParam;
                    if (intYF >= width)
                    {
                        break;
                    }

                    localXCurrent = xCurrent;

                    localyCurrent++;
                    sourceX = PublishActivity(localXCurrent, resultBundleLength - localyCurrent - 1);
                }

                color[0] /= dy;
                color[1] /= dy;
                color[2] /= dy;
                color[3] /= dy;
                // Negative table weights can push channels outside 0..255, so each one is clamped;
                // channel 3 is clamped before it is scaled by propStoreInitialized.
                if (color[0] < 0)
                {
                    color[0] = 0;
                }
                if (color[1] < 0)
                {
                    color[1] = 0;
                }
                if (color[2] < 0)
                {
                    color[2] = 0;
                }
                if (color[3] < 0)
                {
                    color[3] = 0;
                }
                if (color[3] > 255)
                {
                    color[3] = 255;
                }

                color[3] = (color[3] * propStoreInitialized + 255) >> 8;

                if (color[0] > 255)
                {
                    color[0] = 255;
                }
                if (color[1] > 255)
                {
                    color[1] = 255;
                }
                if (color[2] > 255)
                {
                    color[2] = 255;
                }

                // Channel 3 goes to the top byte and channel 0 to bits 16–23.
                pixelBuffer[index] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                index++;

                lockHeader = LineType.CopyMethod(lockHeader);

                length--;
            } while (length > 0);
        }
    }
}
