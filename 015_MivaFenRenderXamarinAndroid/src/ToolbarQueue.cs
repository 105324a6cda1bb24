/*
 * Samples a four-byte-per-pixel image along one output row by nearest neighbour and writes packed
 * ARGB ints whose alpha comes from each pixel's fourth byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ToolbarQueue : MemoryStack
    {
        internal ToolbarQueue(PdfVisualImage visualImage, ReferenceCollection backgroundImagePlacement,
                              byte backgroundImageAlpha) :
                                  base(visualImage, backgroundImagePlacement, backgroundImageAlpha)
        {
            logLength = 4;
        }

        internal override void CleanTeltanex(int[] color, int alpha, int length, int weight, int count)
        {
            // The span starts at pixel centres, with 0.5 added to each coordinate.
            iLine.ConnectStub(length + uriPosition, weight + previousFont, count);
            var imageData = (nodeCache.ImageStream as PdfImageStream).Strips[0];
            int imgWidth = nodeCache.Width;
            int imgHeight = nodeCache.Height;

            do
            {
                int index;
                int x = 0;
                int y = 0;
                iLine.ReduceSymbol(ref x, ref y);
                // Integer part of the 8.8 position, taken with no half-pixel shift, so the pixel
                // containing the point is used.
                int cx = x >> 8;
                int cy = y >> 8;
                int xi;
                xi = cx;
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                int yi;
                yi = cy;
                if (yi < 0)
                {
                    yi = 0;
                }
                else if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }
                // Rows are mirrored: yi 0 reads the last stored row.
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;
                // The overall alpha is not applied here; the fourth byte goes to the top byte as
                // stored, and the first three go to bits 16–23, 8–15 and 0–7.
                color[alpha] = (imageData[index + 3] << 24) |
                               (imageData[index] << 16) | (imageData[index + 1] << 8) |
                               imageData[index + 2];

                alpha++;
                // Steps to the next output pixel.
                iLine = ReferenceCollection.CloneLine(iLine);
                count--;
            } while (count > 0);
        }
    }

}
