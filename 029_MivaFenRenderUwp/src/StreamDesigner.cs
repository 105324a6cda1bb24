/*
 * Strip surface of gray-plus-alpha pixels, where each row is a byte array with two bytes per
 * pixel: gray first, then alpha. Colors passed in are reduced to gray by averaging red, green and
 * blue. Clearing, recoloring and alpha scaling walk every row in steps of the pixel size, and
 * CreateCompatibleSurface copies sub-rectangles row by row.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class StreamDesigner : PdfStripRenderingSurface<byte>
    {
        internal StreamDesigner(int width, int height) : this(0, 0, width, height) { }

        internal StreamDesigner() : this(0, 0, 0, 0) { }

        internal StreamDesigner(int x, int y, int width, int height) : this(null, x, y, width, height) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal StreamDesigner(byte[][] data, int x, int y, int width, int height)
            : base(data, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            // Rows are allocated only when no data array is supplied; supplied rows go to the base
            // constructor.
            if (data == null)
            {
                BatchBuildBitmap(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void BuildTemplate(int count)
        {
            nextReason = new DeviceSite[count];

            for (var i = 0; i < count; i++)
            {
                nextReason[i] = new DeviceSite(this);
            }
        }

        internal override void BatchBuildBitmap(int x, int y, int width, int height)
        {
            base.BatchBuildBitmap(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Takes the integer average of the three channels; for example, (255, 0, 0) gives 85.
            byte c = (byte)((r + g + b) / 3);

            foreach (var line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = c;
                    line[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            var red = (byte)((argb >> 16) & 0xFF);
            var green = (byte)((argb >> 8) & 0xFF);
            var blue = (byte)(argb & 0xFF);

            byte c = (byte)((red + green + blue) / 3);

            foreach (var line in Bitmap)
            {
                for (int j = 0; j < line.Length; j += pixelSize)
                {
                    // Any nonzero alpha counts as opaque here, and only the gray byte changes.
                    if (line[j + 1] != 0)
                    {
                        line[j] = c;
                    }
                }
            }
        }

        internal override void OpenDrive()
        {
        }

        internal override bool SplitCondition(int width, int height)
        {
            var bitmap = Bitmap;

            // Returns true when there are enough rows and the first row holds width pixels at two
            // bytes each.
            return (bitmap.Length >= height) && (bitmap[0].Length >= (width * pixelSize));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new StreamDesigner(x, y, width, height);

            if (copyData)
            {
                var chunks = Bitmap;
                var rChunks = result.Bitmap;

                for (var i = 0; i < height; i++)
                {
                    // Offsets are doubled for two bytes per pixel; for example, x three past
                    // Bounds.X1 starts at byte 6 and copies width × 2 bytes.
                    Array.Copy(chunks[(y - Bounds.Y1) + i], (x - Bounds.X1) << 1, rChunks[i], 0, width << 1);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 2)
                {
                    // Scales alpha by the factor. Alpha 255 and factor 128 give (255 + 32640) >> 8
                    // = 128, while alpha 0 stays 0.
                    line[i + 1] = (byte)((255 + (line[i + 1] * alpha)) >> 8);
                }
            }
        }
    }
}
