/*
 * Fills a run of packed 32-bit pixel values from a four-bytes-per-pixel image strip. ExitSolution
 * positions lockLength at the start point, offset by base-class fields. On each pass it reads
 * fixed-point coordinates from lockLength, clamps them to the image bounds and reads one pixel at
 * the flipped row. It then moves lockLength on through ContextLoader.FindCommand and stops after
 * sessionSet values.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class ServerQueue : ImageFactory
    {
        internal ServerQueue(PdfVisualImage versionCache, ContextLoader currentHandler, byte activeTimer) : base(versionCache, currentHandler, activeTimer)
        {
            captionSet = 4;
        }

        internal override void ExitSolution(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, int sessionSet)
        {
            lockLength.PrintDockingPane(activeTimer + previousValues, optionsCount + logLength, sessionSet);
            // ImageStream must be a PdfImageStream; otherwise the cast yields null and the Strips
            // access throws.
            byte[] pixels = (childOutput.ImageStream as PdfImageStream).Strips[0];
            int width = childOutput.Width;
            int height = childOutput.Height;
            int offset;
            for (;;)
            {
                int fixedX = 0;
                int fixedY = 0;
                lockLength.PrintImage(ref fixedX, ref fixedY);
                // Shifting right by 8 drops the fractional bits, so 1280 becomes pixel 5.
                int x = fixedX >> 8;
                int y = fixedY >> 8;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                // With width 10 and height 4, x 2 and y 0 select row 3, giving (3 * 10 + 2) * 4 =
                // 128, so bytes 128 to 131 are read.
                offset = (childOutput.Height - y - 1) * width + x;
                offset *= captionSet;
                // The fourth byte of each pixel goes to the top 8 bits and the first three follow
                // in order.
                versionCache[currentHandler] = (pixels[offset + 3] << 24) +
                               (pixels[offset] << 16) + (pixels[offset + 1] << 8) +
                               pixels[offset + 2];
                currentHandler++;
                lockLength = ContextLoader.FindCommand(lockLength);
                sessionSet--;
                if (sessionSet <= 0)
                {
                    break;
                }
            }
        }
    }
}
