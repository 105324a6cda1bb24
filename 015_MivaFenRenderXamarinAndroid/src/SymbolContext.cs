/*
 * Grayscale surface stored as strips of bytes, two per pixel (gray, then alpha), with one strip
 * per row as RebuildActivator and CreateCompatibleSurface index it. Incoming colors are reduced to
 * the plain mean of red, green and blue. Alpha is set or scaled on its own byte, and the gray byte
 * is left alone.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SymbolContext : PdfStripRenderingSurface<byte>
    {
        internal SymbolContext(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal SymbolContext()
            : this(0, 0, 0, 0)
        {
        }

        internal SymbolContext(int left, int top, int width, int height)
            : this(null, left, top, width, height)
        {
        }

        /// <summary>
        /// Every constructor ends here. When no strips are supplied, storage is allocated through
        /// ReplaceTeltanex after the type and pixel size have been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SymbolContext(byte[][] strips, int left, int top, int width, int height)
            : base(strips, left, top, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            if (strips == null)
            {
                ReplaceTeltanex(left, top, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        /// <summary>
        /// Creates count DiskCollection objects bound to this surface and stores them in
        /// nodeAvailable, replacing any earlier array.
        /// </summary>
        internal override void RemoveCommand(int count)
        {
            nodeAvailable = new DiskCollection[count];

            for (int i = 0; i < count; i++)
            {
                nodeAvailable[i] = new DiskCollection(this);
            }
        }

        internal override void ReplaceTeltanex(int left, int top, int width, int height)
        {
            base.ReplaceTeltanex(left, top, width, height);
        }

        /// <summary>
        /// Fills every pixel with the mean of r, g and b and with alpha a; for example, 255, 0, 0
        /// gives gray 85.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            var gray = (byte)((r + g + b) / 3);

            foreach (var b1 in Bitmap)
            {
                for (int i = 0; i < b1.Length; i += pixelSize)
                {
                    b1[i] = gray;
                    b1[i + 1] = a;
                }
            }
        }

        /// <summary>
        /// Only pixels with nonzero alpha take the new gray, and their alpha is kept. For example,
        /// 0xFF336699 gives (51 + 102 + 153) / 3 = 102.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)((argb >> 0) & 0xff);
            byte average = (byte)((red + green + blue) / 3);

            foreach (var b in Bitmap)
            {
                for (int j = 0; j < b.Length; j += pixelSize)
                {
                    if (b[j + 1] != 0)
                    {
                        b[j] = average;
                    }
                }
            }
        }

        internal override void BuildPlugin()
        {
        }

        /// <summary>
        /// Enough storage means at least height strips, with strip 0 at least width × 2 bytes long.
        /// </summary>
        internal override bool RebuildActivator(int width, int height)
        {
            var bitMap = Bitmap;

            return bitMap.Length >= height && !(bitMap[0].Length < width * pixelSize);
        }

        /// <summary>
        /// With copyData, each row comes from strip y − Bounds.Y1 + row, starting at byte (x −
        /// Bounds.X1) × 2, so the region must lie inside this surface's bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new SymbolContext(x, y, width, height);

            if (copyData)
            {
                var bitMap = Bitmap;
                var result2Bitmap = result.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    System.Array.Copy(bitMap[y - Bounds.Y1 + row], (x - Bounds.X1) * 2, result2Bitmap[row], 0, width * 2);
                }
            }

            return result;
        }

        /// <summary>
        /// Scales each alpha by alpha / 256 with a bias of 255: 255 and 255 stay 255, while 128 and
        /// 128 give (16384 + 255) &gt;&gt; 8 = 64. Gray bytes are untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var b in Bitmap)
            {
                for (int i = 0; i < b.Length; i += 2)
                {
                    b[i + 1] = (byte)((255 + (b[i + 1]) * (alpha)) >> 8);
                }
            }
        }
    }
}
