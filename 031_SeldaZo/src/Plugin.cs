/*
 * Implements a rendering surface that keeps one 32-bit int per pixel, first packed as alpha, red,
 * green, blue from the high byte down. Constructors and ShowOptions route to PublishAssembly,
 * which adopts or allocates the pixel array and sets the bounds. SortMenuItem later rewrites each
 * pixel in place into blue, green, red, alpha order. SortStub and ReadProcessedImageLine turn that
 * rewritten layout into red, green, blue, alpha bytes.
 */
namespace SeldaZo
{
    using System;
    using System.ComponentModel;
    using MivaFen.Rendering.RenderingSurfaces;

    #region Plugin

    internal class Plugin : PdfIntRenderingSurface
    {
        #region constructors

        internal Plugin(int width, int height)
            : this(0, 0, width, height)
        {

        }

        internal Plugin()
        {
            ShowOptions(0, 0, 0, 0);
        }

        internal Plugin(int x, int y, int width, int height)
        {
            ShowOptions(x, y, width, height);
        }

        internal Plugin(int[] data, int x, int y, int width, int height)
        {
            PublishAssembly(data, x, y, width, height);
        }

        #endregion

        #region methods

        internal override void ShowOptions(int x, int y, int width, int height)
        {
            PublishAssembly(null, x, y, width, height);
        }

        internal void PublishAssembly(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = data;
            // A supplied array is adopted as is with no length check; only a null one leads to
            // allocating width times height zeroed pixels.
            if (data == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void SortMenuItem()
        {
            byte r, g, b, a;
            // When OpenXmlFile is set, translucent pixels are blended over white: each channel
            // becomes (a*c + (256-a)*255) >> 8, so a=128 and c=0 give 32640 >> 8 = 127, and a=0
            // yields plain white.
            if (OpenXmlFile)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)((bitmap[i]) & 0xFF);
                    a = (byte)((bitmap[i] >> 24));
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = g = b = 255;
                        }
                        else
                        {
                            int inverseAlpha = (0x100 - a) * 0xFF;
                            r = (byte)((((a * r) + inverseAlpha) >> 8) & 0xFF);
                            g = (byte)((((a * g) + inverseAlpha) >> 8) & 0xFF);
                            b = (byte)((((a * b) + inverseAlpha) >> 8) & 0xFF);
                        }
                    }

                    // Repacks into blue, green, red, alpha from the high byte down, with alpha
                    // forced to 255; the layout changes in place, so a second call would reorder
                    // the bytes again.
                    bitmap[i] = ((b << 24) + (g << 16) + (r << 8) + 255);
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)((bitmap[i]) & 0xFF);
                    bitmap[i] = ((b << 24) + (g << 16) + (r << 8) + a);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            Plugin plugin = new Plugin(x, y, width, height);
            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // The source offset is the request's position relative to Bounds: with Bounds
                    // starting at (10,20), Width 100, x=15 and y=25, row 0 starts at 5*100+5 =
                    // 505. The region must lie inside the bounds or Array.Copy throws.
                    Array.Copy(bitmap, (((y - Bounds.Y1) + row) * Width) + (x - Bounds.X1), plugin.bitmap, (row * width), width);
                }
            }

            return plugin;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha, red, green, blue from the high byte down, the same order that the
            // blending pass in SortMenuItem reads.
            int value = ((a << 24) + (r << 16) + (g << 8) + b);
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        internal override void SortStub(System.IO.Stream stream)
        {
            // Writes pixels in chunks of up to 8192, at 4 bytes each; 10000 pixels give one chunk
            // of 8192 and then one of 1808, and an empty bitmap writes nothing.
            int count = Math.Min(8192, bitmap.Length);
            int length = bitmap.Length;
            int i = 0;
            int j = 0;
            byte[] buffer = new byte[8192 * 4];
            while (length > 0)
            {
                j = 0;
                for (int k = 0; k < count; k++)
                {
                    // Emits bits 8-15, 16-23, 24-31 and then 0-7, which for the layout left by
                    // SortMenuItem is red, green, blue, alpha.
                    buffer[j * 4] = (byte)((bitmap[i] >> 8) & 0xFF);
                    buffer[(j * 4) + 1] = (byte)((bitmap[i] >> 16) & 0xFF);
                    buffer[(j * 4) + 2] = (byte)((bitmap[i] >> 24) & 0xFF);
                    buffer[(j * 4) + 3] = (byte)((bitmap[i]) & 0xFF);
                    i++;
                    j++;
                }

                stream.Write(buffer, 0, j * 4);
                length -= count;
                count = Math.Min(8192, length);
            }
        }

        internal override bool ChangePage(int width, int height)
        {
            return width * height <= bitmap.Length;
        }

        internal override void SaveSolution(object data)
        {
            // Replaces the pixel array; anything other than an int[] throws InvalidCastException.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int row = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * row, buffer, offset, row);
            byte temp;
            // Buffer.BlockCopy copies raw bytes, which on a little-endian machine come out alpha,
            // red, green, blue for the SortMenuItem layout; rotating each group left by one gives
            // red, green, blue, alpha.
            for (int i = offset; i < row + offset; i+=4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }

        #endregion
    }

    #endregion

}
