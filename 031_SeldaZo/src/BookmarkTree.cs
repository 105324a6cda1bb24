/*
 * Reads nearest-neighbour colors from an image that stores 4 bytes per pixel, with each byte's own
 * alpha. Each step takes the stepper position, drops its 8 fraction bits, clamps it to the image
 * and reads one pixel from the bottom-up strip. It reorders the bytes into ARGB with no blending.
 */
using System.Windows;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class BookmarkTree : AddinTable
    {
        internal BookmarkTree(PdfVisualImage image, NodeScope mattr, byte alpha)
            : base(image, mattr, alpha)
        {
            currentContainer = 4;
        }

        /// <summary>
        /// Writes dx entries from resultOffset. Like the other samplers, it writes at least one
        /// entry.
        /// </summary>
        internal override void AttachSymbol(int[] result, int resultOffset, int sx, int sy, int dx)
        {
            previousName.NavigateDialog(sx + syncObjectSet, sy + cancelHeader, dx);

            byte[] pixels = (handlerHeader.ImageStream as PdfImageStream).Strips[0];

            int imageWidth = handlerHeader.Width;
            int imageHeight = handlerHeader.Height;

            do
            {
                int j; 

                int uv = 0, vv = 0;

                previousName.NavigateSelection(ref uv, ref vv);

                // Truncating the fraction bits selects the nearest lower pixel; there is no
                // interpolation here.
                int u = uv >> 8;
                int v = vv >> 8;

                if (u < 0)
                {
                    u = 0;
                }

                if (u >= imageWidth)
                {
                    u = imageWidth - 1;
                }

                if (v < 0)
                {
                    v = 0;
                }

                if (v >= imageHeight)
                {
                    v = imageHeight - 1;
                }

                // Flips the row, since the strip holds the bottom row first, then scales by 4
                // bytes per pixel.
                j = ( handlerHeader.Height - v - 1) * imageWidth + u;

                j *= currentContainer;

                // Checks that all 4 bytes exist; a short strip yields 0, which is fully
                // transparent black.
                if (j >= 0 && j <= pixels.Length - 4)
                {
                    // Stored byte order is R, G, B, A. Byte 3 becomes alpha and bytes 0 to 2
                    // become red, green and blue.
                    result[resultOffset] = (pixels[j + 3] << 24) + (pixels[j] << 16) + (pixels[j + 1] << 8) + (pixels[j + 2]);
                }
                else
                {
                    result[resultOffset] = 0;
                }

                resultOffset++;
                previousName = NodeScope.TestGroup(previousName);

                dx--;
            }
            while (dx > 0);
        }
    }
}
