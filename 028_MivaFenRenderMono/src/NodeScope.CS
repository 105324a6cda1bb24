using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // most Generic converter.
    internal class NodeScope : StubStack
    {
        // RGBA Converter.

        internal NodeScope(PdfVisualImage colorType, AssemblyLoader urlToken, byte timerSet)
            : base(colorType, urlToken, timerSet)
        {
            reason = 4;
        }

        internal override void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            urlToken.Uncheck((xc) + reasonInstance, (yc) + colorMap, repeat);

            byte[] addressHeader = ((PdfImageStream)linePosition.ImageStream).Strips[0];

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

                int offset = ((((linePosition.Height - yy) - 1) * (width)) + (xx));
                offset *= reason;

                returns[idx] = ((addressHeader[offset + 3] << 24) + (addressHeader[offset] << 16) + (addressHeader[offset + 1] << 8) + (addressHeader[offset + 2]));

                idx++;
                urlToken = AssemblyLoader.UpdateCommand(urlToken);
                repeat--;
            } while (repeat > 0);
        }
    }
}
