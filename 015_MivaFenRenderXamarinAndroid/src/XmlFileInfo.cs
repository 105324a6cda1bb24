/*
 * Grayscale surface held in one byte array, two bytes per pixel (gray, then alpha), in row-major
 * order. Incoming colors are reduced to the plain mean of red, green and blue. Alpha is set or
 * scaled on its own byte, and ClearSelection writes the array out as it stands.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class XmlFileInfo : PdfByteRenderingSurface
    {
        /// <summary>
        /// This constructor also sets hasAlphaChannel, which ReplaceTeltanex does not set.
        /// </summary>
        internal XmlFileInfo(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal XmlFileInfo()
        {
            ReplaceTeltanex(0, 0, 0, 0);
        }

        internal XmlFileInfo(int left, int top, int width, int height)
        {
            ReplaceTeltanex(left, top, width, height);
        }

        /// <summary>
        /// Replaces the buffer with a zeroed array of width × height × 2 bytes, discarding earlier
        /// pixels, and sets the bounds from (left, top) across the given size.
        /// </summary>
        internal override void ReplaceTeltanex(int left, int top, int width, int height)
        {
            bitmap = new byte[width * height * 2];

            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new Rendering.Core.BoundingBox(left, top, left + width, top + height);
        }

        /// <summary>
        /// Creates count DialogDictionary objects bound to this surface and stores them in
        /// nodeAvailable, replacing any earlier array.
        /// </summary>
        internal override void RemoveCommand(int count)
        {
            nodeAvailable = new DialogDictionary[count];

            for (int i = 0; i < count; i++)
            {
                nodeAvailable[i] = new DialogDictionary(this);
            }
        }

        /// <summary>
        /// Opaque here means any nonzero alpha. Those pixels take the mean gray, so 0xFF808080
        /// gives 128, and their alpha is kept.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)((argb >> 0) & 0xff);
            byte average = (byte)((red + green + blue) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = average;
                }
            }
        }

        internal override void BuildPlugin()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new XmlFileInfo(x, y, width, height);

            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // The byte offset is double the pixel offset: with bounds at (10, 20), a Width
                    // of 100, x 15 and y 25, row 0 starts at byte 505 × 2 = 1010.
                    System.Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * 2, result.bitmap, row * width * 2, width * 2);
                }
            }

            return result;
        }

        /// <summary>
        /// Each pixel gets gray (r + g + b) / 3 and alpha a; for example, 30, 60, 90 gives 60.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            var gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void ClearSelection(System.IO.Stream output)
        {
            // Writes Width * Height * 2 bytes, the whole two-byte-per-pixel buffer.
            output.Write(bitmap, 0, Width * Height * 2);
        }

        /// <summary>
        /// Storage fits when width × height pixels at two bytes each fit in the current buffer.
        /// </summary>
        internal override bool RebuildActivator(int width, int height)
        {
            return width * height * 2 <= bitmap.Length;
        }

        /// <summary>
        /// Uses the same scaling as SymbolContext.AdjustAlpha. Alpha 255 with factor 255 stays 255,
        /// and alpha 200 with factor 128 gives (25600 + 255) &gt;&gt; 8 = 100. Gray bytes are
        /// untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i + 1] = (byte)((255 + (bitmap[i + 1]) * (alpha)) >> 8);
            }
        }
    }
}
