/*
 * Copies three-byte source pixels to packed 32-bit destination pixels by nearest neighbour. Each
 * destination pixel takes the source pixel under the whole part of the interpolator's position,
 * clamped into the image and read with rows flipped, and gets dataLength as its top byte. No
 * currentLog or activeData offset is applied here.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ResourceDesigner : OptionsLoader
    {
        internal ResourceDesigner(PdfVisualImage image, NodeInfo interpolator, Byte opacity) : base(image, interpolator, opacity)
        {
            keywordsCollection = 3;
        }

        private bool HasPixelData(Byte[] buffer, int width, int height)
        {
            // Checks in long arithmetic that width * height * 3 bytes fit in the buffer, so every
            // clamped offset stays in range.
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

            // Without usable data, the requested span is zeroed and nothing is read.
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


                // source image pixel offset
                sourcePixelOffset = (lastWrapper.Height - sourcePixelPosY - 1) * sourceImageWidth + sourcePixelPosX;
                // Example: width 10, height 4 and source (3, 1) give pixel (4 - 1 - 1) * 10 + 3 =
                // 23, which is byte 69.
                sourcePixelOffset *= keywordsCollection;

                // Bytes 0, 1 and 2 fill bits 16, 8 and 0 under the dataLength top byte.
                destination[destIndex] = (dataLength << 24) + (buffer[sourcePixelOffset] << 16) + (buffer[sourcePixelOffset + 1] << 8) + buffer[sourcePixelOffset + 2];
                destIndex++;

                // incerement screen (destination) pixel position
                valuesLength = NodeInfo.SelectToolbox(valuesLength);
                length--;
            }
            while (length > 0);
        }
    }
}
