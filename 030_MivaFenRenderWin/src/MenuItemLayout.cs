/*
 * A rendering surface holding one int per pixel, packed as Clear writes it with alpha in bits
 * 24-31 and red, green and blue below. ShowStore repacks every pixel as blue, green, red, alpha
 * from high to low bits, optionally compositing over white first. After that repacking,
 * DisconnectClient emits each pixel as red, green, blue, alpha bytes.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    
    internal class MenuItemLayout : PdfIntRenderingSurface
    {
        internal MenuItemLayout(int width, int height) : this(0, 0, width, height)
        {
        }

        internal MenuItemLayout()
        {
            this.DisconnectView(0, 0, 0, 0);
        }
        
        internal MenuItemLayout(int x, int y, int width, int height)
        {
            this.DisconnectView(x, y, width, height);
        }

        
        internal MenuItemLayout(int[] data, int x, int y, int width, int height)
        {
            this.GeneratePackage(data, x, y, width, height);
        }

        
        internal override void DisconnectView(int x, int y, int width, int height)
        {
            this.GeneratePackage(null, x, y, width, height);
        }
        
        /// <summary>
        /// Uses a passed array as the pixel store without copying it; with null it allocates width
        /// * height ints. Bounds run from (x, y) to (x + width, y + height).
        /// </summary>
        internal void GeneratePackage(int[] data, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = data;
            if (data == null)
            {
                this.bitmap = new int[width * height];
            }
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        
        internal override void ShowStore()
        {
            byte r, g, b, a;
            // Compositing path: each pixel is blended over white and made opaque before repacking.
            if (IncreaseControl == true)
            {
                int aIgs;
                for (int i = 0; i < this.bitmap.Length; i ++)
                {
                    r = (byte)((this.bitmap[i] >> 16) & 0xFF);
                    g = (byte)((this.bitmap[i] >> 8) & 0xFF);
                    b = (byte)(this.bitmap[i] & 0xFF);
                    a = (byte)(this.bitmap[i] >> 24);
                    // Fully transparent pixels become white; partly transparent ones mix toward
                    // 255 by (a * c + (256 - a) * 255) >> 8, so a = 128 and c = 0 give 32640 >> 8
                    // = 127.
                    if (a < 255)
                    {
                        if (a == 0)
                            r = g = b = 255;
                        else
                        {
                            aIgs = ((256 - a) * 255);
                            r = (byte)((a * r + aIgs) >> 8);
                            g = (byte)((a * g + aIgs) >> 8);
                            b = (byte)((a * b + aIgs) >> 8);
                        }
                    }
                    // Blue goes into the top byte, then green, then red, with 255 as alpha in the
                    // low byte.
                    this.bitmap[i] = ((int)b << 24) + ((int)g << 16) + ((int)r << 8) + 255;
                }
            }
            else
            {
                // Without compositing the same reorder is done and the pixel's own alpha stays in
                // the low byte.
                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    a = (byte)((this.bitmap[i] >> 24) & 0xFF);
                    r = (byte)((this.bitmap[i] >> 16) & 0xFF);
                    g = (byte)((this.bitmap[i] >> 8) & 0xFF);
                    b = (byte)(this.bitmap[i] & 0xFF);
                    this.bitmap[i] = ((int)b << 24) + ((int)g << 16) + ((int)r << 8) + ((int)a);
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MenuItemLayout surface = new MenuItemLayout(x, y, width, height);
            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source row offset is taken relative to this surface's origin: with X1 =
                    // 10, Y1 = 20, Width 100 and a request at (15, 25), row 0 starts at 5 * 100 +
                    // 5 = 505.
                    System.Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), surface.bitmap, i * width, width);
                }
            }
            return surface;
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Alpha, red, green, blue packing, the layout ShowStore reads.
            int value = ((int)a << 24) + ((int)r << 16) + ((int)g << 8) + ((int)b);
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = value;
            }
        }
        
        
        internal override void DisconnectClient(Stream stream)
        {
            // Works in chunks of at most 8192 pixels, so each chunk fits the 32768-byte buffer at
            // four bytes per pixel; an empty bitmap writes nothing.
            int segmentSize = Math.Min(8192, this.bitmap.Length);
            int bufferRemaining = this.bitmap.Length;
            int index = 0;
            int bufferIndex = 0;
            byte[] buffer = new byte[32768];
            while (bufferRemaining > 0)
            {
                bufferIndex = 0;
                for (int i = 0; i < segmentSize; i++)
                {
                    // Emits bits 8-15, 16-23, 24-31 and 0-7 in that order, which after ShowStore's
                    // packing is red, green, blue, alpha.
                    buffer[bufferIndex * 4] = (byte)((this.bitmap[index] >> 8) & 0xFF);
                    buffer[bufferIndex * 4 + 1] = (byte)((this.bitmap[index] >> 16) & 0xFF);
                    buffer[bufferIndex * 4 + 2] = (byte)((this.bitmap[index] >> 24) & 0xFF);
                    buffer[bufferIndex * 4 + 3] = (byte)(this.bitmap[index] & 0xFF);
                    index++;
                    bufferIndex++;
                }
                stream.Write(buffer, 0, bufferIndex * 4);
                bufferRemaining -= segmentSize;
                segmentSize = Math.Min(8192, bufferRemaining);
            }
        }
        
        
        internal override bool ExtractConfig(int width, int height)
        {
            // Reports whether the current array can hold width * height pixels; the array is not
            // resized.
            if (width * height > this.bitmap.Length)
                return false;
            return true;
        }
        
        internal override void NavigateMemory(object data)
        {
            // The object must be an int[], or the cast throws InvalidCastException.
            this.bitmap = (int[])data;
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int rowLength = this.Bounds.Width * 4;
            // Offsets are in bytes: row y starts y * Width * 4 bytes into the int array, and one
            // row of Width * 4 bytes is copied.
            Buffer.BlockCopy(this.Bitmap, y * rowLength, buffer, offset, rowLength);
            byte r;
            // Rotates each four-byte group left by one, so bytes 0, 1, 2, 3 become 1, 2, 3, 0.
            for (int i = offset; i < rowLength + offset; i += 4)
            {
                r = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = r;
            }
        }
    }
}
