/*
 * A gray8 strip surface storing each pixel as two bytes, gray then alpha, in one byte array per
 * row. Colors become gray through an integer average of red, green and blue. The constructors all
 * chain into the one taking a bitmap, which allocates rows when none is given.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using System.ComponentModel;


namespace MivaFen.Render.Xamarin.iOS
{
    class TeltanexList : PdfStripRenderingSurface<byte>
    {
        internal TeltanexList(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal TeltanexList()
            : this(0, 0, 0, 0)
        {
        }

        internal TeltanexList(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TeltanexList(byte[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            // Index i is gray and i + 1 is alpha, which every pixel loop below relies on.
            pixelSize = 2;

            if (bitmap == null)
            {
                AttachLine(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        /// <summary>
        /// Creates count StubSerializer objects, each bound to this surface.
        /// </summary>
        internal override void ClearSolution(int count)
        {
            userDataCount = new StubSerializer[count];

            for (int i = 0; i < count; i++)
            {
                userDataCount[i] = new StubSerializer(this);
            }
        }

        internal override void AttachLine(int x, int y, int width, int height)
        {
            base.AttachLine(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer average: red 255, green 0 and blue 0 give 85.
            byte gray = ((byte)((r + g + b) / 3));

            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = gray;
                    line[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = ((byte)((argb >> 16) & 255));
            byte g = ((byte)((argb >> 8) & 255));
            byte b = ((byte)(argb & 255));
            byte gray = ((byte)((r + g + b) / 3));

            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    // Any nonzero alpha counts as opaque; fully transparent pixels keep their
                    // gray.
                    if (line[i + 1] != 0)
                    {
                        line[i] = gray;
                    }
                }
            }
        }

        internal override void JoinControl()
        {
        }

        /// <summary>
        /// Reports whether the existing rows can hold width by height: there must be enough rows,
        /// and the first row must be at least width * 2 bytes long.
        /// </summary>
        internal override bool InsertPackage(int width, int height)
        {
            byte[][] lines = this.Bitmap;

            if (lines.Length < height)
            {
                return false;
            }

            if (lines[0].Length < (width * pixelSize))
            {
                return false;
            }

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            TeltanexList surface = new TeltanexList(x, y, width, height);

            if (copyData)
            {
                byte[][] sourceLines = Bitmap;
                byte[][] targetLines = surface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    // The source row is (y - Y1) + i and the byte offset is (x - X1) * 2, copying
                    // width * 2 bytes per row into the new surface.
                    System.Array.Copy(sourceLines[(y - Bounds.Y1) + i], ((x - Bounds.X1) * 2), targetLines[i], 0, (width * 2));
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 2)
                {
                    // (255 + a * alpha) >> 8 approximates a * alpha / 255: alpha 255 keeps 255, 0
                    // stays 0, and 255 with 128 gives 128.
                    line[i + 1] = (byte)((255 + (line[i + 1] * alpha)) >> 8);
                }
            }
        }
    }
}
