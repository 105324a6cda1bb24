using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Converter from indexed colors to RGBA with bilinear filtering, applying graphic transparency to the alpha channel.
    internal class IconEventArgs : StubStack
    {
        // RGBA palette.
        byte[] addressHeader;

        internal IconEventArgs(PdfVisualImage colorType, AssemblyLoader urlToken, byte[] addressHeader, byte timerSet)
            : base(colorType, urlToken, timerSet)
        {
            reason = 1;
            this.addressHeader = addressHeader;
        }

        internal virtual int EnableFile(int x, int y)
        {
            return 0;
        }

        internal override void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            urlToken.Uncheck((xc) + reasonInstance, (yc) + colorMap, repeat);

            int width = linePosition.Width;
            int height = linePosition.Height;

            int[] sums = new int[4];

            do
            {
                int x = 0;
                int y = 0;

                urlToken.AllocateToolbar(ref x, ref y);

                x -= lastWrapper;
                y -= syncObjectCache;

                int xx = x >> 8;
                int yy = y >> 8;

                sums[0] = sums[1] = sums[2] = sums[3] = 1 << (15); // 8 bits.

                x &= 0xFF;
                y &= 0xFF;

                int prj;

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

                prj = EnableFile(x0, (linePosition.Height - y0) - 1);
                int weight = (urlCache - x) * (urlCache - y);

                sums[0] += (int)(weight * addressHeader[4 * prj]);
                sums[1] += (int)(weight * addressHeader[4 * prj + 1]);
                sums[2] += (int)(weight * addressHeader[4 * prj + 2]);
                sums[3] += (int)(weight * addressHeader[4 * prj + 3]);

                x0 = xx + 1;
                if (x0 < 0)
                {
                    x0 = 0;
                }
                else if (x0 >= width)
                {
                    x0 = width - 1;
                }

                prj = EnableFile(x0, (linePosition.Height - y0) - 1);
                weight = x * (urlCache - y);

                sums[0] += (int)(weight * addressHeader[4 * prj]);
                sums[1] += (int)(weight * addressHeader[4 * prj + 1]);
                sums[2] += (int)(weight * addressHeader[4 * prj + 2]);
                sums[3] += (int)(weight * addressHeader[4 * prj + 3]);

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

                prj = EnableFile(x0, (linePosition.Height - y0) - 1);
                weight = (urlCache - x) * y;

                sums[0] += (int)(weight * addressHeader[4 * prj]);
                sums[1] += (int)(weight * addressHeader[4 * prj + 1]);
                sums[2] += (int)(weight * addressHeader[4 * prj + 2]);
                sums[3] += (int)(weight * addressHeader[4 * prj + 3]);

                x0 = xx + 1;
                if (x0 < 0)
                {
                    x0 = 0;
                }
                else if (x0 >= width)
                {
                    x0 = width - 1;
                }

                prj = EnableFile(x0, (linePosition.Height - y0) - 1);
                weight = x * y;

                sums[0] += (int)(weight * addressHeader[4 * prj]);
                sums[1] += (int)(weight * addressHeader[4 * prj + 1]);
                sums[2] += (int)(weight * addressHeader[4 * prj + 2]);
                sums[3] += (int)(weight * addressHeader[4 * prj + 3]);

                returns[idx] = ((((((sums[3] >> 16) * timerSet + 255) >> 8) << 24)) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + ((sums[2] >> 16)));

                idx++;
                urlToken = AssemblyLoader.UpdateCommand(urlToken);
                repeat--;
            } while (repeat > 0);
        }
    }
}
