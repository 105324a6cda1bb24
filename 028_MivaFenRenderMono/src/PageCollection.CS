using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Converter from Alpha Mask to Transparency grade maaping into RGB images alpha channel.
    // this converter will lose grade color information.
    internal class PageCollection : StubStack
    {
        // RGBA Converter.
        private byte[] addressHeader;

        internal PageCollection(PdfVisualImage colorType, AssemblyLoader urlToken, byte[] addressHeader, byte timerSet)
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

            do
            {
                int x = 0;
                int y = 0;

                urlToken.AllocateToolbar(ref x, ref y);

                int xx = x >> 8;
                int yy = y >> 8;

                if (xx < 0)
                {
                    xx = 0;
                }
                else if (xx >= width)
                {
                    xx = width - 1;
                }

                if (yy < 0)
                {
                    yy = 0;
                }
                else if (yy >= height)
                {
                    yy = height - 1;
                }

                int prj = this.EnableFile(xx, (linePosition.Height - yy) - 1);
                returns[idx] = ((addressHeader[(4 * prj) + 3] << 24) + (addressHeader[(4 * prj)] << 16) + (addressHeader[(4 * prj) + 1] << 8) + (addressHeader[(4 * prj) + 2]));

                idx++;
                urlToken = AssemblyLoader.UpdateCommand(urlToken);
                repeat--;
            } while (repeat > 0);
        }
    }
}
