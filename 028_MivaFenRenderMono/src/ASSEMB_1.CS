using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class AssemblyEventArgs : ProjectConverter
    {
        private StubStack parentWindow;

        protected byte[] fontLength;
        protected int lineInitialized;
        protected int activeUrl;

        protected int pathInitialized = 14;

        internal AssemblyEventArgs(PdfVisualImage colorType, AssemblyLoader urlToken, AddinStack reasonCount, byte timerSet, StubStack overlay)
            : base(colorType, urlToken, reasonCount, timerSet)
        {
            reason = 4;
            lineInitialized = colorType.Width;
            activeUrl = colorType.Height;
            parentWindow = overlay;

            fontLength = (((PdfImageStream)colorType.ImageStream).Strips[0]);
        }

        internal override void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            urlToken.Uncheck((xc) + reasonInstance, (yc) + colorMap, repeat);

            int[] sums = new int[4];
            int offset = 0;

            int w = idx;

            uint p = this.reasonCount.AllocateToolbar; // So many pixels per square [0..scaledMax]
            int rr = ((int)p << 8); // Range of rr coords.

            int cx2 = ((int)p * parentAddress) >> 1; // so cx-cx2 moves into scaled image by 0.5
            int cy2 = ((int)p * wrapperDisposed) >> 1; // so cy-cy2 moves into scaled image by 0.5

            short[] grayScale = this.reasonCount.TestServer;

            int[] queryFile = new int[repeat];

            if (parentWindow != null)
            {
                this.parentWindow.AllocateGroup(queryFile, 0, xc, yc, repeat);
            }

            do
            {
                urlToken.AllocateToolbar(ref xc, ref yc);

                xc += lastWrapper - cx2;
                yc += syncObjectCache - cy2;

                sums[3] = sums[2] = sums[1] = sums[0] = 8192;

                int yy = yc >> 8;
                int yh = ((255 - ((yc) & 0xFF)) * captionMap) >> 8;

                int xx = 0;

                int xxx = xc >> 8;
                int xxh = ((255 - ((xc) & 0xFF)) * childQuery) >> 8;

                int xHold = xxh;
                int xScaled = xxx;
                int yScaled = yy;

                while (true)
                {
                    int yPosition = yScaled;
                    if (yPosition < 0)
                    {
                        yPosition = 0;
                    }
                    else if (yPosition >= activeUrl)
                    {
                        yPosition = activeUrl - 1;
                    }

                    int yScaledValue = grayScale[yh];

                    xxh = xHold;
                    while (true)
                    {
                        int xPosition = xScaled;
                        if (xPosition < 0)
                        {
                            xPosition = 0;
                        }
                        else if (xPosition >= lineInitialized)
                        {
                            xPosition = lineInitialized - 1;
                        }

                        offset = (((activeUrl - yPosition - 1) * lineInitialized) + xPosition) * reason;

                        int xPixValue = ((yScaledValue * grayScale[xxh]) + 8192) >> (pathInitialized);

                        sums[0] += ((fontLength[offset]) * xPixValue);
                        sums[1] += ((fontLength[offset + 1]) * xPixValue);
                        sums[2] += ((fontLength[offset + 2]) * xPixValue);
                        sums[3] += ((fontLength[offset + 3]) * xPixValue);

                        xx += xPixValue;

                        xxh += childQuery;
                        if (xxh >= rr)
                        {
                            break;
                        }

                        xScaled++;
                    }

                    yh += captionMap;
                    if (yh >= rr)
                    {
                        break;
                    }

                    xScaled = xxx;
                    yScaled++;
                }

                sums[0] /= xx;
                sums[1] /= xx;
                sums[2] /= xx;
                sums[3] /= xx;

                if (sums[0] < 0)
                {
                    sums[0] = 0;
                }

                if (sums[1] < 0)
                {
                    sums[1] = 0;
                }

                if (sums[2] < 0)
                {
                    sums[2] = 0;
                }

                if (sums[3] < 0)
                {
                    sums[3] = 0;
                }

                if (sums[3] > 255)
                {
                    sums[3] = 255;
                }

                if (sums[0] > 255)
                {
                    sums[0] = 255;
                }

                if (sums[1] > 255)
                {
                    sums[1] = 255;
                }

                if (sums[2] > 255)
                {
                    sums[2] = 255;
                }

                returns[idx] = ((((((sums[3] * timerSet) + 255) >> 8) << 24)) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);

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

    internal class BuilderEditor : ProjectConverter
    {
        protected byte[] fontLength;
        protected int lineInitialized;
        protected int activeUrl;

        protected int pathInitialized = 14;

        internal BuilderEditor(PdfVisualImage colorType, AssemblyLoader urlToken, AddinStack reasonCount, byte timerSet)
            : base(colorType, urlToken, reasonCount, timerSet)
        {
            reason = 3;
            lineInitialized = colorType.Width;
            activeUrl = colorType.Height;

            fontLength = (((PdfImageStream)colorType.ImageStream).Strips[0]);
        }

        internal override void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            urlToken.Uncheck((xc) + reasonInstance, (yc) + colorMap, repeat);

            int[] sums = new int[3];
            int offset = 0;

            uint p = reasonCount.AllocateToolbar; // So many pixels per square [0..scaledMax]
            int rr = ((int)p << 8); // Range of rr coords.

            int cx2 = ((int)p * parentAddress) >> 1; // so cx-cx2 moves into scaled image by 0.5
            int cy2 = ((int)p * wrapperDisposed) >> 1; // so cy-cy2 moves into scaled image by 0.5

            short[] grayScale = this.reasonCount.TestServer;

            do
            {
                urlToken.AllocateToolbar(ref xc, ref yc);

                xc += lastWrapper - cx2;
                yc += syncObjectCache - cy2;

                sums[2] = sums[1] = sums[0] = 8192;

                int yy = yc >> 8;
                int yh = ((255 - ((yc) & 0xFF)) * captionMap) >> 8;

                int xx = 0;

                int xxx = xc >> 8;
                int xxh = ((255 - ((xc) & 0xFF)) * childQuery) >> 8;

                int xHold = xxh;
                int xScaled = xxx;
                int yScaled = yy;

                while (true)
                {
                    int yPosition = yScaled;
                    if (yPosition < 0)
                    {
                        yPosition = 0;
                    }
                    else if (yPosition >= activeUrl)
                    {
                        yPosition = activeUrl - 1;
                    }

                    int yScaledValue = grayScale[yh];

                    xxh = xHold;
                    while (true)
                    {
                        int xPosition = xScaled;
                        if (xPosition < 0)
                        {
                            xPosition = 0;
                        }
                        else if (xPosition >= lineInitialized)
                        {
                            xPosition = lineInitialized - 1;
                        }

                        offset = (((activeUrl - yPosition - 1) * lineInitialized) + xPosition) * reason;

                        int xPixValue = ((yScaledValue * grayScale[xxh]) + 8192) >> (pathInitialized);

                        sums[0] += ((fontLength[offset]) * xPixValue);
                        sums[1] += ((fontLength[offset + 1]) * xPixValue);
                        sums[2] += ((fontLength[offset + 2]) * xPixValue);

                        xx += xPixValue;

                        xxh += childQuery;
                        if (xxh >= rr)
                        {
                            break;
                        }

                        xScaled++;
                    }

                    yh += captionMap;
                    if (yh >= rr)
                    {
                        break;
                    }

                    xScaled = xxx;
                    yScaled++;
                }

                sums[0] /= xx;
                sums[1] /= xx;
                sums[2] /= xx;

                if (sums[0] < 0)
                {
                    sums[0] = 0;
                }

                if (sums[1] < 0)
                {
                    sums[1] = 0;
                }

                if (sums[2] < 0)
                {
                    sums[2] = 0;
                }

                if (sums[0] > 255)
                {
                    sums[0] = 255;
                }

                if (sums[1] > 255)
                {
                    sums[1] = 255;
                }

                if (sums[2] > 255)
                {
                    sums[2] = 255;
                }

                returns[idx] = ((((((255 * timerSet) + 255) >> 8) << 24)) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);

                idx++;
                urlToken = AssemblyLoader.UpdateCommand(urlToken);
                repeat--;
            } while (repeat > 0);
        }
    }
}
