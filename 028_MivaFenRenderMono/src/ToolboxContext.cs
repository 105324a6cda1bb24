using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class ToolboxContext : PdfByteRenderingSurface
    {
        internal ToolboxContext(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal ToolboxContext()
        {
            ResolveActivity(0, 0, 0, 0);
        }

        internal ToolboxContext(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            // Two bytes per pixel, gray then alpha, although the reported type is Gray8.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        internal override void CloneTextFile(int count)
        {
            lastCaption = new DriveQueue[count];

            for (int i = 0; i < count; i++)
            {
                lastCaption[i] = new DriveQueue(this);
            }
        }
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)((argb) & 0xFF);
            byte grayValue = (byte)((red + green + blue) / 3);

            // The gray value is replaced only where alpha is non-zero, keeping fully transparent
            // pixels as they were.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                if (bitmap[i + 1] != 0) //not alpha
                {
                    bitmap[i] = grayValue;
                }
            }
        }
        internal override void DeleteNode()
        {

        }
        /// <summary>
        /// Creates a compatible surface of specific size.
        /// </summary>
        /// <param name="x">X coordinate of the specified area on the current surface in the compatible surface.</param>
        /// <param name="y">Y coordinate of the specified area on the current surface in the compatible surface.</param>
        /// <param name="width">Width of the compatible surface.</param>
        /// <param name="height">Height of the compatible surface.</param>
        /// <param name="copyData">Indicates whether the current surface should be copied to the compatible surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ToolboxContext surface = new ToolboxContext(x, y, width, height);

            if (copyData)
            {
                for (int j = 0; j < height; j++)
                {
                    // Each row copies width * 2 bytes starting at the requested origin translated
                    // into this surface's array space.
                    Array.Copy(bitmap, 2 * ((y - Bounds.Y1 + j) * Width + (x - Bounds.X1)), surface.bitmap, j * width * 2, width * 2);
                }
            }

            return surface;
        }

        ///<summary>
        ///Clears data of the surface.
        ///</summary>
        ///<param name="r">Red colorant value for pixels to set.</param>
        ///<param name="g">Green colorant value for pixels to set.</param>
        ///<param name="b">Blue colorant value for pixels to set.</param>
        ///<param name="a">Alpha value for pixels to set; does nothing for surfaces without alpha channel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte colorant = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = colorant;
                bitmap[i + 1] = a;
            }
        }

        internal override void UncheckGroup(System.IO.Stream stream)
        {
            // Writes Width * Height * 2 bytes, the whole interleaved gray-alpha buffer.
            stream.Write(bitmap, 0, Width * Height * 2);
        }
        internal override bool FindPlugin(int width, int height)
        {
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Only alpha bytes are scaled, using the same add 255 then shift by 8 product as
                // the gray masks.
                bitmap[i + 1] = (byte)((bitmap[i + 1] * alpha + 255) >> 8);
            }
        }


    }
}
