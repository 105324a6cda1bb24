/*
 * An ARGB byte surface: four bytes per pixel in one flat array, alpha first. SortBookmark, reached
 * from every constructor, allocates width × height × 4 bytes and sets the bounds. ConvertFromRgba
 * turns RGBA input into this layout and can flatten it onto white. DeployNetwork and
 * ReadProcessedImageLine hand pixels back out as RGBA.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class WindowLoader : MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
    {

        internal WindowLoader(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal WindowLoader()
        {
            this.SortBookmark(0, 0, 0, 0);
        }

        internal WindowLoader(int x, int y, int width, int height)
        {
            this.SortBookmark(x, y, width, height);
        }

        internal override void SortBookmark(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Any previous bitmap is replaced, so resizing drops the existing pixels.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void LoadGroup(int count)
        {
            // Creates one SelectionOptions per requested slot, each bound to this surface.
            this.childColor = new SelectionOptions[count];
            for (int i = 0; i < count; i++)
            {
                this.childColor[i] = new SelectionOptions(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte temp;
            // Rotates each pixel right by one byte: R, G, B, A becomes A, R, G, B.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                temp = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = temp;
            }

            // Runs after the rotation, so alpha is now at offset 0 of each pixel.
            if (this.ShowTreeNode)
            {
                byte r, g, b, a;
                int temp2;
                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    a = this.bitmap[i];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = (byte)255;
                        }
                        else
                        {
                            r = this.bitmap[i + 1];
                            g = this.bitmap[i + 2];
                            b = this.bitmap[i + 3];
                            // Blend onto white: alpha 128 with red 0 gives (0 + 128 × 255) >> 8 =
                            // 127, and alpha is then set to 255.
                            temp2 = (256 - a) * 255;
                            r = (byte)((a * r + temp2) >> 8);
                            g = (byte)((a * g + temp2) >> 8);
                            b = (byte)((a * b + temp2) >> 8);

                            this.bitmap[i] = (byte)255;
                            this.bitmap[i + 1] = r;
                            this.bitmap[i + 2] = g;
                            this.bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            WindowLoader surface = new WindowLoader(x, y, width, height);
            if (copyData)
            {
                for (int j = 0; j < height; j++)
                {
                    // Uses the pixel index of the source corner times four bytes: with bounds
                    // starting at (10, 20), x = 12 and y = 25 read from row 5, pixel 2.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + j) * this.Width + (x - this.Bounds.X1)) * 4, surface.bitmap, j * width * 4, width * 4);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }

        internal override void DeployNetwork(Stream stream)
        {
            int index = 0;
            // Output is built one row at a time, so the buffer holds only Width pixels.
            byte[] buffer = new byte[4 * this.Width];
            for (int j = 0; j < this.Height; j++)
            {
                index = 4 * j * this.Width;
                for (int i = 0; i < this.Width; i++)
                {
                    // Reorders A, R, G, B back to R, G, B, A for the stream.
                    buffer[4 * i] = this.bitmap[index + 1];
                    buffer[4 * i + 1] = this.bitmap[index + 2];
                    buffer[4 * i + 2] = this.bitmap[index + 3];
                    buffer[4 * i + 3] = this.bitmap[index];

                    index += 4;
                }
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool SaveNetwork(int width, int height)
        {
            // True when the array holds at least width × height four-byte pixels.
            return width * height * 4 <= this.bitmap.Length;
        }

        internal override void RegisterControl(object data)
        {
            // Replaces the pixel array; data must be a byte array, or the cast throws.
            this.bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int sourceBytesPerLine = this.Bounds.Width * 4;

            // Copies row y, which assumes rows are packed at Bounds.Width pixels.
            Buffer.BlockCopy(this.Bitmap, y * sourceBytesPerLine, buffer, offset, sourceBytesPerLine);

            byte temp;
            // Rotates each pixel left by one byte, turning A, R, G, B into R, G, B, A.
            for (int i = offset; i < sourceBytesPerLine + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
