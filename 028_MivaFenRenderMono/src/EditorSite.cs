/*
 * Copies four-byte source pixels to packed 32-bit destination pixels by nearest neighbour. Each
 * destination pixel takes the source pixel under the whole part of the interpolator's fixed-point
 * position, clamped into the image, with rows read flipped. Unlike the bilinear filters, it
 * neither subtracts currentLog and activeData nor applies dataLength.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    // default filter
    internal class EditorSite : OptionsLoader
    {
        internal EditorSite(PdfVisualImage image, NodeInfo interpolator, Byte opacity) : base(image, interpolator, opacity)
        {
            keywordsCollection = 4;
        }

        private bool HasPixelData(Byte[] buffer, int width, int height)
        {
            // Checks in long arithmetic that the buffer holds width * height pixels of
            // keywordsCollection bytes, so every clamped offset below stays inside it.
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

            // Without usable pixel data, the requested span of the destination is zeroed instead
            // of read.
            if (!HasPixelData(buffer, sourceImageWidth, sourceImageHeight))
            {
                if (length > 0)
                    Array.Clear(destination, destIndex, length);
                return;
            }

            int sourcePixelOffset;

            // screen (destination) pixel position
            do
            {
                int screenPixelPosX = 0, screenPixelPosY = 0;
                valuesLength.FindConnection(ref screenPixelPosX, ref screenPixelPosY);

                // fixed point to integer pixel position
                int x1 = screenPixelPosX >> 8;
                int y1 = screenPixelPosY >> 8;

                int sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                int sourcePixelPosY = y1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;


                // Example: height 4, width 10 and source (3, 1) read pixel (4 - 1 - 1) * 10 + 3 =
                // 23, which is byte 92.
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                sourcePixelOffset *= keywordsCollection;

                // Byte 3 becomes the top byte, and bytes 0, 1 and 2 fill bits 16, 8 and 0.
                destination[destIndex] = (buffer[sourcePixelOffset + 3] << 24) + (buffer[sourcePixelOffset + 0] << 16) + (buffer[sourcePixelOffset + 1] << 8) + buffer[sourcePixelOffset + 2];
                destIndex++;

                // incerement screen (destination) pixel position
                valuesLength = NodeInfo.SelectToolbox(valuesLength);
                length--;
            }
            while (length > 0);
        }
    }
}
