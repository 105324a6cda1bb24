/*
 * Color surface stored as one int per pixel in a row-major array, packed alpha, red, green, blue
 * from the high byte down when cleared. ProcessCommand repacks every pixel into blue-high,
 * alpha-low order, optionally flattening transparency onto white first. ClearSelection and
 * ReadProcessedImageLine emit bytes whose order depends on that repacked layout.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ToolboxSerializer : PdfIntRenderingSurface
    {
        internal ToolboxSerializer(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ToolboxSerializer()
        {
            ReplaceTeltanex(0, 0, 0, 0);
        }

        internal ToolboxSerializer(int left, int top, int width, int height)
        {
            ReplaceTeltanex(left, top, width, height);
        }

        internal ToolboxSerializer(int[] pixels, int left, int top, int width, int height)
        {
            DisableXmlFile(pixels, left, top, width, height);
        }

        internal override void ReplaceTeltanex(int left, int top, int width, int height)
        {
            DisableXmlFile(null, left, top, width, height);
        }

        /// <summary>
        /// Uses the given array as pixel storage, or allocates width × height zeroed pixels when it
        /// is null. In either case the surface is marked as four-channel BGRA with alpha, and its
        /// bounds are set from (left, top) across the given size.
        /// </summary>
        internal void DisableXmlFile(int[] pixels, int left, int top, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = pixels;

            if (pixels == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new Rendering.Core.BoundingBox(left, top, left + width, top + height);
        }

        /// <summary>
        /// Rewrites every pixel in place from alpha-red-green-blue packing to blue, green, red,
        /// alpha from the high byte down.
        /// </summary>
        internal override void ProcessCommand()
        {
            byte alpha, red, green, blue;

            if (QuoteMemory)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)((int)(bitmap[i] >> 16) & 0xff);
                    green = (byte)((int)(bitmap[i] >> 8) & 0xff);
                    blue = (byte)((int)(bitmap[i] >> 0) & 0xff);
                    alpha = (byte)((int)(bitmap[i] >> 24) & 0xff);

                    // When QuoteMemory is set, each pixel is composited over white and made
                    // opaque. Alpha 0 gives white, and partial alpha mixes c × a with (256 − a) ×
                    // 255, so red 0 at alpha 128 gives 32640 >> 8 = 127.
                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            byte b = 255;
                            blue = b;
                            green = b;
                            red = b;
                        }
                        else
                        {
                            int temp = (256 - alpha) * 255;
                            red = (byte)((alpha * red + temp) >> 8);
                            green = (byte)((alpha * green + temp) >> 8);
                            blue = (byte)((alpha * blue + temp) >> 8);
                        }
                    }

                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 255;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)((bitmap[i] >> 24) & 0xff);
                    red = (byte)((bitmap[i] >> 16) & 0xff);
                    green = (byte)((bitmap[i] >> 8) & 0xff);
                    blue = (byte)((bitmap[i] >> 0) & 0xff);

                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + alpha;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new ToolboxSerializer(x, y, width, height);

            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // For example, with bounds starting at (10, 20), a Width of 100, x 15 and y
                    // 25, row 0 starts at pixel 5 × 100 + 5 = 505.
                    System.Array.Copy(bitmap, (y - Bounds.Y1 + row) * Width + (x - Bounds.X1), result.bitmap, row * width, width);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha into the high byte, then red, green and blue, which is the layout
            // ProcessCommand reads.
            var value = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        /// <summary>
        /// Streams every pixel in chunks of at most 8192, four bytes each, into the 32768-byte
        /// buffer, so 20000 pixels go out as 8192, 8192 and 3616. With the layout ProcessCommand
        /// leaves, each pixel comes out as red, green, blue, alpha. An empty bitmap writes nothing.
        /// </summary>
        internal override void ClearSelection(System.IO.Stream output)
        {
            var bitMapCount = System.Math.Min(8192, bitmap.Length);
            var count = bitmap.Length;
            var index = 0;
            var current = 0;
            var buffer = new byte[32768];

            while (count > 0)
            {
                current = 0;

                for (int i = 0; i < bitMapCount; i++)
                {
                    buffer[current * 4 + 0] = (byte)((bitmap[index] >> 8) & 0xff);
                    buffer[current * 4 + 1] = (byte)((bitmap[index] >> 16) & 0xff);
                    buffer[current * 4 + 2] = (byte)((bitmap[index] >> 24) & 0xff);
                    buffer[current * 4 + 3] = (byte)((bitmap[index] >> 0) & 0xff);

                    index++;
                    current++;
                }

                output.Write(buffer, 0, current * 4);

                count -= bitMapCount;
                bitMapCount = System.Math.Min(8192, count);
            }
        }

        /// <summary>
        /// Storage is enough when width × height pixels fit in the current array.
        /// </summary>
        internal override bool RebuildActivator(int width, int height)
        {
            int count = width * height;

            return count <= bitmap.Length;
        }

        /// <summary>
        /// Swaps in a new pixel array without changing the bounds. data must be an int[], or the
        /// cast throws InvalidCastException.
        /// </summary>
        internal override void EnableBuilder(object data)
        {
            bitmap = (int[])data;
        }

        /// <summary>
        /// Copies row y, counted from the start of the array rather than from Bounds.Y1, as raw
        /// bytes. Buffer.BlockCopy takes each int's bytes in memory order, so on a little-endian
        /// platform a blue-high, alpha-low pixel arrives as alpha, red, green, blue.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var c = Bounds.Width * 4;
            System.Buffer.BlockCopy(Bitmap, y * c, buffer, offset, c);

            // Rotating each four-byte group left by one turns alpha, red, green, blue into red,
            // green, blue, alpha.
            for (int i = offset, j = 1, k = 2, l = 3, c2 = c + offset; i < c2; i += 4, j += 4, k += 4, l += 4)
            {
                byte first = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = first;
            }
        }
    }
}
