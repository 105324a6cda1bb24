/*
 * Rendering surface backed by one int per pixel, which Clear packs as a << 24 | r << 16 | g << 8 |
 * b. Every constructor ends in DisposeTemplate, which takes or allocates the buffer and sets the
 * bounds. UpdateBookmark repacks each pixel in place with the channel order reversed, and
 * SelectContext and ReadProcessedImageLine turn the ints into bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemEditor : PdfIntRenderingSurface
    {
        internal MenuItemEditor(int width, int height) :
            this(0, 0, width, height)
        {
        }

        internal MenuItemEditor()
        {
            CheckDrive(0, 0, 0, 0);
        }

        internal MenuItemEditor(int x, int y, int width, int height)
        {
            CheckDrive(x, y, width, height);
        }

        internal MenuItemEditor(int[] pixelBuffer, int x, int y, int width, int height)
        {
            DisposeTemplate(pixelBuffer, x, y, width, height);
        }

        internal override void CheckDrive(int x, int y, int width, int height)
        {
            DisposeTemplate(null, x, y, width, height);
        }

        internal void DisposeTemplate(int[] pixelBuffer, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            managerAvailable = width;
            captionCollection = height;
            bitmap = pixelBuffer;
            // A given buffer is used as is; otherwise a new zeroed array of width × height ints is
            // made.
            if (pixelBuffer == null)
                bitmap = new int[width * height];
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new Rendering.Core.BoundingBox(x, y, x + managerAvailable, y + captionCollection);
        }

        internal override void UpdateBookmark()
        {
            if (HideServer)
            {
                int index;
                byte r, g, b, a;
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)((bitmap[i]) & 0xFF);
                    a = (byte)(bitmap[i] >> 24);

                    // Pixels that are not fully opaque are blended over white: a = 0 turns white,
                    // and a = 128 on r = 0 gives 32640 >> 8 = 127.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = g = b = 255;
                        }
                        else
                        {
                            index = (256 - a) * 255;
                            r = (byte)((a * r + index) >> 8);
                            g = (byte)((a * g + index) >> 8);
                            b = (byte)((a * b + index) >> 8);
                        }
                    }
                    // The channels are stored reversed, with alpha forced to 255 in the low byte.
                    bitmap[i] = ((b << 24) + (g << 16) + (r << 8) + 255);
                }
            }
            else
            {
                byte r, g, b, a;
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)((bitmap[i]) & 0xFF);
                    // The same reversal, but the pixel's own alpha is kept in the low byte.
                    bitmap[i] = ((b << 24) + (g << 16) + (r << 8) + a);
                }
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MenuItemEditor cs = new MenuItemEditor(x, y, width, height);
            if (copyData)
            {
                // The source offset maps page coordinates into this buffer: row y − Bounds.Y1 + j,
                // column x − Bounds.X1, with rows managerAvailable ints apart. The requested
                // region has to lie inside this surface.
                for (int j = 0; j < height; j++)
                    Array.Copy(bitmap, ((y - Bounds.Y1 + j) * managerAvailable) + x - Bounds.X1, cs.bitmap, j * width, width);
            }
            return cs;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
                bitmap[i] = color;
        }

        internal override void SelectContext(System.IO.Stream stream)
        {
            // Writes in chunks of at most 0x2000 pixels at 4 bytes each, which exactly fills the
            // 0x8000-byte array; an empty buffer writes nothing.
            int bs = Math.Min(0x2000, bitmap.Length);
            int n = bitmap.Length;
            int index = 0, c = 0;
            byte[] bytes = new byte[0x8000];
            while (n > 0)
            {
                c = 0;
                for (int i = 0; i < bs; i++)
                {
                    // Bytes go out as bits 8–15, 16–23, 24–31 and then 0–7; for a pixel repacked
                    // by UpdateBookmark that is r, g, b, a.
                    bytes[4 * c] = (byte)((bitmap[index] >> 8) & 0xFF);
                    bytes[4 * c + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
                    bytes[4 * c + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
                    bytes[4 * c + 3] = (byte)(bitmap[index] & 0xFF);
                    index++;
                    c++;
                }

                stream.Write(bytes, 0, c * 4);
                n -= bs;
                bs = Math.Min(0x2000, n);
            }
        }

        internal override bool RemoveDatabase(int columnIndex, int rowIndex)
        {
            // Only checks that columnIndex × rowIndex pixels fit in the buffer.
            return (columnIndex * rowIndex) <= bitmap.Length;
        }

        internal override void FindPackage(object pixelBuffer)
        {
            bitmap = (int[])pixelBuffer;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int bytesPerLine = this.Bounds.Width * 4;
            // Row y is used as an index from the buffer start and is not offset by Bounds.Y1.
            // BlockCopy copies the ints' memory bytes, which on a little-endian platform puts each
            // int's low byte first.
            Buffer.BlockCopy(Bitmap, y * bytesPerLine, buffer, offset, bytesPerLine);

            byte a;
            // Rotates each 4-byte group left by one, so a little-endian copy of b << 24 | g << 16
            // | r << 8 | a comes out as r, g, b, a.
            for (int i = offset; i < bytesPerLine + offset; i += 4)
            {
                a = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = a;
            }
        }
    }
}
