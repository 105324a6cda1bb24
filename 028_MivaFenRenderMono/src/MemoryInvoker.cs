/*
 * Resamples a three-byte-per-pixel image bilinearly into packed 32-bit destination pixels. Each
 * destination pixel blends, by area weights, the four source pixels around the interpolator's
 * fixed-point position, offset by currentLog and activeData. Rows are read flipped, and neighbours
 * are clamped at the edges. The top byte of every result is dataLength itself, because the source
 * carries no per-pixel fourth channel.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class MemoryInvoker : OptionsLoader
    {
        internal MemoryInvoker(PdfVisualImage image, NodeInfo interpolator, Byte opacity) : base(image, interpolator, opacity)
        {
            keywordsCollection = 3;
        }

        private bool HasPixelData(Byte[] buffer, int width, int height)
        {
            // Verifies in long arithmetic that width * height * 3 bytes fit in the buffer, so
            // clamped offsets cannot run past its end.
            return buffer != null && width > 0 && height > 0 && (long)width * height * keywordsCollection <= buffer.Length;
        }

        // apply filter method
        internal override void CopyConfig(Int32[] destination, int destIndex, int x, int y, int length)
        {
            // point objects
            valuesLength.SearchToolbox(x + pathDisposed, y + rootNode, length);

            // source image vars
            Byte[] buffer = ((PdfImageStream)lastWrapper.ImageStream).Strips[0];
            int sourceImageWidth = lastWrapper.Width;
            int sourceImageHeight = lastWrapper.Height;

            // Missing or too-short data zeroes the requested destination span and returns.
            if (!HasPixelData(buffer, sourceImageWidth, sourceImageHeight))
            {
                if (length > 0)
                    Array.Clear(destination, destIndex, length);
                return;
            }

            int sourcePixelOffset;

            long P, Q, R, S;

            // color values R, G, and B, respectively.
            int[] messageDisplay = new int[3];

            // screen (destination) pixel position
            do
            {
                int screenPixelPosX = 0, screenPixelPosY = 0;
                valuesLength.FindConnection(ref screenPixelPosX, ref screenPixelPosY);

                // The position is offset by currentLog and activeData before it is split into
                // whole pixel and fraction.
                screenPixelPosX -= currentLog; screenPixelPosY -= activeData;


                // The high bits pick the top-left neighbour; the low 8 bits, kept by the mask
                // below, are the fraction toward the next column or row.
                int x1 = screenPixelPosX >> 8;
                int y1 = screenPixelPosY >> 8;
                // RGB value initialization
                messageDisplay[0] = messageDisplay[1] = messageDisplay[2] = 0x8000;

                screenPixelPosX &= 0xff; screenPixelPosY &= 0xff;

                // pixel 1
                int sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                int sourcePixelPosY = y1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;

                // Rows are read flipped, so source row 0 comes from buffer row Height - 1; the
                // pixel index is then scaled to a byte offset.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                // With u = urlMap and fractions fx, fy, the weights R, S, Q, P are (u-fx)(u-fy),
                // fx(u-fy), (u-fx)fy and fx*fy, which sum to u*u. At fx = fy = 0 only R is
                // nonzero, so the result is the top-left pixel unchanged.
                R = (urlMap - screenPixelPosX) * (urlMap - screenPixelPosY);
                // The post-increment walks through bytes 0, 1 and 2 of the pixel.
                messageDisplay[0] += (int)(R * buffer[sourcePixelOffset++]);
                messageDisplay[1] += (int)(R * buffer[sourcePixelOffset++]);
                messageDisplay[2] += (int)(R * buffer[sourcePixelOffset]);

                // pixel 2
                sourcePixelPosX = x1 + 1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;

                // Pixel 2 is the right neighbour on the row already clamped for pixel 1.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                S = screenPixelPosX * (urlMap - screenPixelPosY);
                messageDisplay[0] += (int)(S * buffer[sourcePixelOffset++]);
                messageDisplay[1] += (int)(S * buffer[sourcePixelOffset++]);
                messageDisplay[2] += (int)(S * buffer[sourcePixelOffset]);

                // pixel 3
                sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                sourcePixelPosY = y1 + 1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;
                if (sourcePixelPosY >= sourceImageHeight)
                {
                    sourcePixelPosY = sourceImageHeight - 1;
                }

                // Pixels 3 and 4 use the row below, clamped so the last row repeats.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                Q = (urlMap - screenPixelPosX) * screenPixelPosY;
                messageDisplay[0] += (int)(Q * buffer[sourcePixelOffset++]);
                messageDisplay[1] += (int)(Q * buffer[sourcePixelOffset++]);
                messageDisplay[2] += (int)(Q * buffer[sourcePixelOffset]);

                // pixel 4
                sourcePixelPosX = x1 + 1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;


                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                P = screenPixelPosX * screenPixelPosY;
                messageDisplay[0] += (int)(P * buffer[sourcePixelOffset++]);
                messageDisplay[1] += (int)(P * buffer[sourcePixelOffset++]);
                messageDisplay[2] += (int)(P * buffer[sourcePixelOffset]);

                // Channels 0, 1 and 2 are shifted down 16 bits, with the 0x8000 start value
                // rounding the shift, and fill bits 16, 8 and 0.
                destination[destIndex] = (dataLength << 24) + ((messageDisplay[0] >> 16) << 16) + ((messageDisplay[1] >> 16) << 8) + (messageDisplay[2] >> 16);
                destIndex++;

                // incerement screen (destination) pixel position
                valuesLength = NodeInfo.SelectToolbox(valuesLength);
                // The test follows the body, so a length of 0 still writes one pixel.
                length--;
            }
            while (length > 0);
        }
    }
}
