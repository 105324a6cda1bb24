/*
 * Fills a run of packed 32-bit pixel values from a three-bytes-per-pixel image strip, taking the
 * top byte from the base-class managerPosition field. ExitSolution positions lockLength at the
 * start point, offset by base-class fields. On each pass it reads fixed-point coordinates from
 * lockLength, clamps them to the image bounds and reads three bytes at the flipped row. It then
 * moves lockLength on through ContextLoader.FindCommand.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class AddinDesigner : ImageFactory
    {
        internal AddinDesigner(PdfVisualImage versionCache, ContextLoader currentHandler, byte activeTimer) : base(versionCache, currentHandler, activeTimer)
        {
            captionSet = 3;
        }

        internal override void ExitSolution(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, int sessionSet)
        {
            lockLength.PrintDockingPane(activeTimer + previousValues, optionsCount + logLength, sessionSet);
            // ImageStream must be a PdfImageStream; otherwise the cast yields null and the Strips
            // access throws.
            byte[] pixels = (childOutput.ImageStream as PdfImageStream).Strips[0];
            int width = childOutput.Width;
            int height = childOutput.Height;
            int[] components = new int[3];
            int offset;
            for (;;)
            {
                int fixedX = 0;
                int fixedY = 0;
                lockLength.PrintImage(ref fixedX, ref fixedY);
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
                // With width 10 and height 4, x 2 and y 0 select row 3, giving (3 * 10 + 2) * 3 =
                // 96, so bytes 96 to 98 are read.
                offset = (childOutput.Height - y - 1) * width + x;
                offset *= captionSet;
                // Every sample shares the same top byte from managerPosition; the three strip
                // bytes fill the lower 24 bits in order.
                versionCache[currentHandler] = (managerPosition << 24) +
                               (pixels[offset] << 16) + (pixels[offset + 1] << 8) +
                               pixels[offset + 2];
                currentHandler++;
                lockLength = ContextLoader.FindCommand(lockLength);
                // The loop writes at least one value even when sessionSet starts at 0 or below.
                sessionSet--;
                if (sessionSet <= 0)
                {
                    break;
                }
            }
        }
    }
}
