/*
 * Fills a run of packed 32-bit pixel values by sampling an image through a byte table of four
 * bytes per entry. ExitSolution positions lockLength at the start point, offset by base-class
 * fields. Each pass reads fixed-point coordinates, clamps them to the image, flips the row and
 * asks ExitAssembly for an entry index. ExitAssembly returns 0 here, so every sample reads entry 0
 * unless a subclass overrides it.
 */
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class ActivityList : ImageFactory
    {
        private byte[] valuesHeader;

        internal ActivityList(PdfVisualImage versionCache, ContextLoader currentHandler, byte[] activeTimer, byte optionsCount) : base(versionCache, currentHandler, optionsCount)
        {
            captionSet = 1;
            valuesHeader = activeTimer;
        }

        internal virtual int ExitAssembly(int versionCache, int currentHandler)
        {
            return 0;
        }

        internal override void ExitSolution(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, int sessionSet)
        {
            lockLength.PrintDockingPane(activeTimer + previousValues, optionsCount + logLength, sessionSet);
            int width = childOutput.Width;
            int height = childOutput.Height;
            int index;
            for (;;)
            {
                int fixedX = 0;
                int fixedY = 0;
                lockLength.PrintImage(ref fixedX, ref fixedY);
                // Shifting right by 8 drops the fractional bits: 1280 >> 8 is 5, while -1 >> 8
                // stays -1, which the clamp below raises to 0.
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
                // Rows are counted from the bottom, so with height 100 a y of 0 maps to row 99.
                index = ExitAssembly(x, childOutput.Height - y - 1);
                // Entry bytes 10, 20, 30, 255 pack to 0xFF0A141E, with the fourth byte in the top
                // 8 bits and the first three following in order.
                versionCache[currentHandler] = ((valuesHeader[index * 4 + 3] << 24) +
                               (valuesHeader[index * 4] << 16) + (valuesHeader[index * 4 + 1] << 8) +
                               valuesHeader[index * 4 + 2]);
                currentHandler++;
                lockLength = ContextLoader.FindCommand(lockLength);
                // The count is checked after the write, so a sessionSet of 0 or less still writes
                // one value.
                sessionSet--;
                if (sessionSet <= 0)
                {
                    break;
                }
            }
        }
    }
}
