/*
 * Resamples a four-byte-per-pixel image bilinearly into packed 32-bit destination pixels. Each
 * destination pixel blends the four source pixels around its fixed-point position by area weights.
 * A source pixel whose byte 3 is zero contributes white to the first three channels and nothing to
 * the fourth. When a padding filter is given, it runs over the same span first, and its low byte,
 * scaled by dataLength, then replaces the top byte of every pixel this call wrote.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class GroupType : OptionsLoader
    {
        /// <summary>
        /// Optional second filter whose output supplies the top byte; null leaves the blended value
        /// in place.
        /// </summary>
        OptionsLoader paddingFilter;

        internal GroupType(PdfVisualImage image, NodeInfo interpolator, Byte opacity, OptionsLoader paddingFilter) : base(image, interpolator, opacity)
        {
            keywordsCollection = 4;
            this.paddingFilter = paddingFilter;
        }

        private bool HasPixelData(Byte[] buffer, int width, int height)
        {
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

            // Missing or too-short pixel data zeroes the requested destination span and skips both
            // blending and padding.
            if (!HasPixelData(buffer, sourceImageWidth, sourceImageHeight))
            {
                if (length > 0)
                    Array.Clear(destination, destIndex, length);
                return;
            }

            int sourcePixelOffset;

            long P, Q, R, S;

            // color values Alpha, R, G, and B, respectively.
            int[] messageDisplay = new int[4];

            // Sized from length before the loop counts length down, and allocated even when no
            // padding filter is set.
            int[] c0 = new int[length];

            // Keeps the start index so the padding pass can revisit exactly the pixels this call
            // wrote.
            int c = destIndex;

            if (paddingFilter != null)
            {
                // cache padding pixels (we do not want recalculation for every loop pass)
                paddingFilter.CopyConfig(c0, 0, x, y, length);
            }

            // screen (destination) pixel position
            do
            {
                int screenPixelPosX = 0, screenPixelPosY = 0;
                valuesLength.FindConnection(ref screenPixelPosX, ref screenPixelPosY);

                // The source position is offset by currentLog and activeData before it is split
                // into whole pixel and 8-bit fraction.
                screenPixelPosX -= currentLog; screenPixelPosY -= activeData;


                int x1 = screenPixelPosX >> 8;
                int y1 = screenPixelPosY >> 8;
                // RGB value initialization
                messageDisplay[0] = messageDisplay[1] = messageDisplay[2] = messageDisplay[3] = 0x8000;

                screenPixelPosX &= 0xff; screenPixelPosY &= 0xff;

                // pixel 1
                int sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                int sourcePixelPosY = y1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;

                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                R = (urlMap - screenPixelPosX) * (urlMap - screenPixelPosY);
                // A zero in byte 3 adds full white 0xFF to channels 0 to 2 with this weight and
                // leaves channel 3 untouched. Transparent neighbours therefore lighten the blend
                // and lower its fourth channel.
                if (buffer[sourcePixelOffset + 3] == 0)
                {
                    messageDisplay[0] += (int)(R * 0xFF);
                    messageDisplay[1] += (int)(R * 0xFF);
                    messageDisplay[2] += (int)(R * 0xFF);
                }
                else
                {
                    // The post-increment walks the offset through bytes 0, 1 and 2, leaving it on
                    // byte 3 for the fourth channel.
                    messageDisplay[0] += (int)(R * buffer[sourcePixelOffset++]);
                    messageDisplay[1] += (int)(R * buffer[sourcePixelOffset++]);
                    messageDisplay[2] += (int)(R * buffer[sourcePixelOffset++]);
                    messageDisplay[3] += (int)(R * buffer[sourcePixelOffset]);
                }

                // pixel 2
                sourcePixelPosX = x1 + 1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;

                // Reuses the row clamped for pixel 1, since pixels 1 and 2 share a row.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                S = screenPixelPosX * (urlMap - screenPixelPosY);
                if (buffer[sourcePixelOffset + 3] == 0)
                {
                    messageDisplay[0] += (int)(S * 0xFF);
                    messageDisplay[1] += (int)(S * 0xFF);
                    messageDisplay[2] += (int)(S * 0xFF);
                }
                else
                {
                    messageDisplay[0] += (int)(S * buffer[sourcePixelOffset++]);
                    messageDisplay[1] += (int)(S * buffer[sourcePixelOffset++]);
                    messageDisplay[2] += (int)(S * buffer[sourcePixelOffset++]);
                    messageDisplay[3] += (int)(S * buffer[sourcePixelOffset]);
                }

                // pixel 3
                sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                sourcePixelPosY = y1 + 1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;
                if (sourcePixelPosY >= sourceImageHeight)
                {
                    sourcePixelPosY = sourceImageHeight - 1;
                }


                // Pixels 3 and 4 read the row below, clamped so the bottom row repeats.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                Q = (urlMap - screenPixelPosX) * screenPixelPosY;
                if (buffer[sourcePixelOffset + 3] == 0)
                {
                    messageDisplay[0] += (int)(Q * 0xFF);
                    messageDisplay[1] += (int)(Q * 0xFF);
                    messageDisplay[2] += (int)(Q * 0xFF);
                }
                else
                {
                    messageDisplay[0] += (int)(Q * buffer[sourcePixelOffset++]);
                    messageDisplay[1] += (int)(Q * buffer[sourcePixelOffset++]);
                    messageDisplay[2] += (int)(Q * buffer[sourcePixelOffset++]);
                    messageDisplay[3] += (int)(Q * buffer[sourcePixelOffset]);
                }

                // pixel 4
                sourcePixelPosX = x1 + 1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;


                // Pixel 4 reuses the row clamped for pixel 3.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                P = screenPixelPosX * screenPixelPosY;
                if (buffer[sourcePixelOffset + 3] == 0)
                {
                    messageDisplay[0] += (int)(P * 0xFF);
                    messageDisplay[1] += (int)(P * 0xFF);
                    messageDisplay[2] += (int)(P * 0xFF);

                }
                else
                {
                    messageDisplay[0] += (int)(P * buffer[sourcePixelOffset++]);
                    messageDisplay[1] += (int)(P * buffer[sourcePixelOffset++]);
                    messageDisplay[2] += (int)(P * buffer[sourcePixelOffset++]);
                    messageDisplay[3] += (int)(P * buffer[sourcePixelOffset]);
                }

                // Channel 3 is scaled by dataLength / 255 into the top byte: a blended 200 with
                // dataLength 128 gives 200 * 128 / 255 = 100. Channels 0, 1 and 2 fill bits 16, 8
                // and 0.
                destination[destIndex] = (((messageDisplay[3] >> 16) * dataLength / (0xFF)) << (8 + 16)) + ((messageDisplay[0] >> 16) << 16) + ((messageDisplay[1] >> 16) << 8) + (messageDisplay[2] >> 16);
                destIndex++;

                // incerement screen (destination) pixel position
                valuesLength = NodeInfo.SelectToolbox(valuesLength);
                // Because the test follows the body, a length of 0 still writes one pixel.
                length--;
            }
            while (length > 0);

            if (paddingFilter != null)
            {
                // Keeps the low 24 bits and sets the top byte to (padding low byte * dataLength +
                // 0xFF) >> 8; a low byte of 255 with dataLength 255 gives (65025 + 255) >> 8 =
                // 255.
                for (int cx = 0; cx < c0.Length; cx++)
                    destination[c + cx] = (destination[c + cx] & 0xffffff) + ((((c0[cx] & 0xff) * dataLength + 0xff) >> 8) << 24);
            }
        }
    }
}
