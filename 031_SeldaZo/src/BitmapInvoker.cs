/*
 * Produces bilinearly filtered colors for an image stored as 3 bytes per pixel. For each output
 * pixel it reads the position from the NodeScope stepper, which holds it with 8 fraction bits. The
 * integer part picks a 2x2 block of source pixels and the fraction weights them. Rows are read
 * bottom-up, edge neighbours are clamped to the image, and filterSet supplies the alpha of every
 * packed result.
 */
using System.Windows;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    // Sampler - data provider for 8 bits per component RGB sampled 
    internal class BitmapInvoker : AddinTable
    {
        internal BitmapInvoker(PdfVisualImage image, NodeScope mm, byte alpha)
            : base(image, mm, alpha)
        {
            currentContainer = 3;
        }

        /// <summary>
        /// Returns the byte at j, or 0 when j falls outside the strip, so a short strip yields
        /// black components rather than an exception.
        /// </summary>
        private static int Component(byte[] pixels, int j)
        {
            return (j >= 0 && j < pixels.Length) ? pixels[j] : 0;
        }

        /// <summary>
        /// Fills dx consecutive result entries starting at resultOffset for the device span
        /// beginning at (sx, sy). The do-while loop writes at least one entry even when dx is 0 or
        /// less.
        /// </summary>
        internal override void AttachSymbol(int[] result, int resultOffset, int sx, int sy, int dx)
        {
            // Starts the stepper at the shifted span origin so that each later TestGroup call
            // advances one device pixel.
            previousName.NavigateDialog(sx + syncObjectSet, sy + cancelHeader, dx);

            byte[] pixels = (handlerHeader.ImageStream as PdfImageStream).Strips[0];

            int imageWidth = this.handlerHeader.Width;
            int imageHeight = handlerHeader.Height;

            int[] color = new int[3];

            do
            {
                int frameInfoInt = 0;
                int commandInfo = 0;

                previousName.NavigateSelection(ref frameInfoInt, ref commandInfo);

                // Subtracts the base offsets before the split into integer and fraction, so the
                // sampling grid is shifted by them.
                frameInfoInt -= reasonSet;
                commandInfo -= parentGenerator;

                int u = frameInfoInt >> 8;
                int v = commandInfo >> 8;

                // 32768 is half of 1 << 16, so the final >> 16 rounds to the nearest value instead
                // of truncating.
                color[0] = color[1] = color[2] = 32768;

                // Keeps only the 8 fraction bits, 0 to 255, as interpolation weights. For example,
                // 0x0380 gives pixel 3 and fraction 128.
                frameInfoInt &= 255;
                commandInfo &= 255;

                int n;

                int uu = u;

                // Clamping repeats the border pixel, so positions past an edge still sample valid
                // data.
                if (uu < 0)
                {
                    uu = 0;
                }

                if (uu >= imageWidth)
                {
                    uu = imageWidth - 1;
                }

                int vv = v;

                if (vv < 0)
                {
                    vv = 0;
                }

                if (vv >= imageHeight)
                {
                    vv = imageHeight - 1;
                }

                // Flips the row because the strip stores the bottom row first, then scales the
                // pixel index by 3 bytes.
                int j = (handlerHeader.Height - vv - 1) * imageWidth + uu;

                j *= currentContainer;

                // Top-left weight, (handlerID - fx) * (handlerID - fy). All four weights together
                // sum to handlerID squared.
                n = (handlerID - frameInfoInt) * (handlerID - commandInfo);

                color[0] += n * Component(pixels, j++);

                color[1] += n * Component(pixels, j++);

                color[2] += n * Component(pixels, j);

                // Right neighbour; at the last column the clamp makes it the same pixel as the
                // left one.
                uu = u + 1;

                if (uu < 0)
                {
                    uu = 0;
                }

                if (uu >= imageWidth)
                {
                    uu = imageWidth - 1;
                }

                j = (handlerHeader.Height - vv - 1) * imageWidth + uu;

                j *= currentContainer;

                n = frameInfoInt * (handlerID - commandInfo);

                color[0] += n * Component(pixels, j++);

                color[1] += n * Component(pixels, j++);

                color[2] += n * Component(pixels, j);

                uu = u;

                if (uu < 0)
                {
                    uu = 0;
                }

                if (uu >= imageWidth)
                {
                    uu = imageWidth - 1;
                }

                // Moves to the lower row pair, clamped the same way as the columns.
                vv = v + 1;

                if (vv < 0)
                {
                    vv = 0;
                }

                if (vv >= imageHeight)
                {
                    vv = imageHeight - 1;
                }

                j = (handlerHeader.Height - vv - 1) * imageWidth + uu;

                j *= currentContainer;

                n = (handlerID - frameInfoInt) * commandInfo;

                color[0] += n * Component(pixels, j++);

                color[1] += n * Component(pixels, j++);

                color[2] += n * Component(pixels, j);

                uu = u + 1;

                if (uu < 0)
                {
                    uu = 0;
                }

                if (uu >= imageWidth)
                {
                    uu = imageWidth - 1;
                }

                j = (handlerHeader.Height - vv - 1) * imageWidth + uu;

                j *= currentContainer;

                n = frameInfoInt * commandInfo;

                color[0] += n * Component(pixels, j++);

                color[1] += n * Component(pixels, j++);

                color[2] += n * Component(pixels, j);

                // Drops the 16 weight bits from each channel and packs the result as ARGB, with
                // filterSet in the top byte.
                result[resultOffset] = (filterSet << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) + (color[2] >> 16);

                resultOffset++;

                // Advances the stepper to the next device pixel of the span.
                previousName = NodeScope.TestGroup(previousName);

                dx--;
            }
            while (dx > 0);
        }
    }
}
