using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Converter from RGBA images with bilinear filtering, applying graphic transparency and an optional mask to the alpha channel.
    internal class DockingPaneStack : StubStack
    {
        private StubStack parentWindow;

        internal DockingPaneStack(PdfVisualImage colorType, AssemblyLoader urlToken, byte timerSet, StubStack graPathFilter)
            : base(colorType, urlToken, timerSet)
        {
            reason = 4;
            parentWindow = graPathFilter;
        }

        internal override void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            urlToken.Uncheck((xc) + reasonInstance, (yc) + colorMap, repeat);

            byte[] addressHeader = ((PdfImageStream)linePosition.ImageStream).Strips[0];

            int width = linePosition.Width;
            int height = linePosition.Height;

            int offset = 0;

            int[] sums = new int[4];

            int[] queryFile = new int[repeat];

            if (parentWindow != null)
            {
                this.parentWindow.AllocateGroup(queryFile, 0, xc, yc, repeat);
            }

            int w = idx;

            do
            {
                int x = 0;
                int y = 0;

                urlToken.AllocateToolbar(ref x, ref y);

                x -= lastWrapper;
                y -= syncObjectCache;

                int xx = x >> 8;
                int yy = y >> 8;

                sums[0] = sums[1] = sums[2] = sums[3] = 1 << 15; // 8 bits.

                x &= 0xFF;
                y &= 0xFF;

                int x0 = xx;
                if (x0 < 0)
                {
                    x0 = 0;
                }
                else if (x0 >= width)
                {
                    x0 = width - 1;
                }

                int y0 = yy;
                if (y0 < 0)
                {
                    y0 = 0;
                }
                else if (y0 >= height)
                {
                    y0 = height - 1;
                }

                offset = (((linePosition.Height - y0) - 1) * (width) + (x0));

                offset *= reason;

                int weight = (urlCache - x) * (urlCache - y);

                if (addressHeader[offset + 3] == 0)
                {
                    sums[0] += (int)(weight * 255);
                    sums[1] += (int)(weight * 255);
                    sums[2] += (int)(weight * 255);
                }
                else
                {
                    sums[0] += (int)(weight * (addressHeader[offset++]));
                    sums[1] += (int)(weight * (addressHeader[offset++]));
                    sums[2] += (int)(weight * (addressHeader[offset++]));
                    sums[3] += (int)(weight * (addressHeader[offset]));
                }

                x0 = xx + 1;
                if (x0 < 0)
                {
                    x0 = 0;
                }
                else if (x0 >= width)
                {
                    x0 = width - 1;
                }

                offset = (((linePosition.Height - y0) - 1) * (width) + (x0));
                offset *= reason;

                weight = x * (urlCache - y);

                if (addressHeader[offset + 3] == 0)
                {
                    sums[0] += (int)(weight * 255);
                    sums[1] += (int)(weight * 255);
                    sums[2] += (int)(weight * 255);
                }
                else
                {
                    sums[0] += (int)(weight * (addressHeader[offset++]));
                    sums[1] += (int)(weight * (addressHeader[offset++]));
                    sums[2] += (int)(weight * (addressHeader[offset++]));
                    sums[3] += (int)(weight * (addressHeader[offset]));
                }

                x0 = xx;
                if (x0 < 0)
                {
                    x0 = 0;
                }
                else if (x0 >= width)
                {
                    x0 = width - 1;
                }

                y0 = yy + 1;
                if (y0 < 0)
                {
                    y0 = 0;
                }
                else if (y0 >= height)
                {
                    y0 = height - 1;
                }

                offset = ((((linePosition.Height - y0) - 1) * (width)) + (x0));
                offset *= reason;

                weight = (urlCache - x) * (y);

                if (addressHeader[offset + 3] == 0)
                {
                    sums[0] += (int)(weight * 255);
                    sums[1] += (int)(weight * 255);
                    sums[2] += (int)(weight * 255);
                }
                else
                {
                    sums[0] += (int)(weight * (addressHeader[offset++]));
                    sums[1] += (int)(weight * (addressHeader[offset++]));
                    sums[2] += (int)(weight * (addressHeader[offset++]));
                    sums[3] += (int)(weight * (addressHeader[offset]));
                }

                x0 = xx + 1;
                if (x0 < 0)
                {
                    x0 = 0;
                }
                else if (x0 >= width)
                {
                    x0 = width - 1;
                }

                offset = (((linePosition.Height - y0) - 1) * (width) + (x0));
                offset *= reason;

                weight = x * y;

                if (addressHeader[offset + 3] == 0)
                {
                    sums[0] += (int)(weight * 255);
                    sums[1] += (int)(weight * 255);
                    sums[2] += (int)(weight * 255);
                }
                else
                {
                    sums[0] += (int)(weight * (addressHeader[offset++]));
                    sums[1] += (int)(weight * (addressHeader[offset++]));
                    sums[2] += (int)(weight * (addressHeader[offset++]));
                    sums[3] += (int)(weight * (addressHeader[offset]));
                }

                returns[idx] = ((((((sums[3] >> 16) * timerSet) / 255) << 24)) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + ((sums[2] >> 16)));

                idx++;
                urlToken = AssemblyLoader.UpdateCommand(urlToken);
                repeat--;
            } while (repeat > 0);

            if (parentWindow != null)
            {
                for (int x = 0; x < queryFile.Length; x++)
                {
                    returns[w + x] = (returns[w + x] & 0xFFFFFF) + (((((queryFile[x] & 0xFF) * timerSet) + 255) >> 8) << 24);
                }
            }
        }
    }
}
