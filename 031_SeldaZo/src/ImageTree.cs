/*
 * Grey-plus-alpha rendering surface storing two bytes per pixel, grey then alpha, in one row-major
 * array. Every constructor calls ExtractIcon to allocate that array and set bounds. The other
 * members read and write the pairs in place and turn incoming colours into grey by averaging red,
 * green and blue.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ImageTree : PdfByteRenderingSurface
    {
        internal ImageTree(int width, int height)
            : this(0, 0, width, height)
        {
            // Only this constructor marks the surface as having alpha; the parameterless and x/y
            // constructors leave the inherited flag alone.
            hasAlphaChannel = true;
        }

        internal ImageTree()
        {
            ExtractIcon(0, 0, 0, 0);
        }

        internal ImageTree(int x, int y, int width, int height)
        {
            ExtractIcon(x, y, width, height);
        }

        internal override void ExtractIcon(int x, int y, int width, int height)
        {
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, (x + width), (y + height));
        }

        internal override void QuoteBuilder(int count)
        {
            currentGenerator = new DatabaseQueue[count];
            for (var i = 0; i < count; i++)
            {
                currentGenerator[i] = new DatabaseQueue(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            var red = (byte)((argb >> 16) & 0xFF);
            var green = (byte)((argb >> 8) & 0xFF);
            var blue = (byte)((argb >> 0) & 0xFF);

            // Integer average, truncated: pure red 255,0,0 gives 85.
            var gray = (byte)((red + green + blue) / 3);

            // Only grey changes, and only where alpha is non-zero, so fully transparent pixels
            // keep their old grey.
            for (var i = 0; i < (Width * Height * 2); i += 2)
            {
                if (bitmap[i + 1] != 0) //check alpha channel
                {
                    bitmap[i] = gray;
                }
            }
        }

        internal override void ChangeActivity()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var renderingSurface = new ImageTree(x, y, width, height);

            if (copyData)
            {
                for (var i = 0; i < height; i++)
                {
                    // The source byte offset is the parent row (y − Bounds.Y1 + i) times Width
                    // plus column (x − Bounds.X1), doubled; with origin bounds, Width 100, x 10
                    // and y 5, row 0 starts at byte 1020. The requested rectangle must lie inside
                    // this surface or Array.Copy throws.
                    Array.Copy(bitmap, ((((y - Bounds.Y1) + i) * Width) + (x - Bounds.X1)) * 2, renderingSurface.bitmap, ((i) * width) * 2, width * 2);
                }
            }

            return renderingSurface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            var gray = (byte)((r + g + b) / 3);
            for (var i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void DeleteFile(System.IO.Stream stream)
        {
            // Writes the whole interleaved grey/alpha buffer, two bytes per pixel.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool AllocateComponent(int width, int height)
        {
            return width * height * 2 <= bitmap.Length;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (var i = 0; i < bitmap.Length; i += 2)
            {
                // Scales alpha by alpha/256 with a +255 bias: 200 with 128 gives 100, 255 with 255
                // stays 255, and 0 stays 0.
                bitmap[i + 1] = (byte)(((255 + bitmap[i + 1] * alpha) >> 8));
            }
        }
    }
}
