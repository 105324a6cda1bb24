/*
 * Gray-with-alpha rendering surface kept in byte strips, at two bytes per pixel: gray first, alpha
 * second. Colour input is turned to gray by the plain average of r, g and b. When no buffer is
 * given, strip allocation goes through the base class, and CreateCompatibleSurface treats each
 * strip as one row of the surface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class NetworkInfo : PdfStripRenderingSurface<byte>
    {
        internal NetworkInfo(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal NetworkInfo()
            : this(0, 0, 0, 0)
        {
        }

        internal NetworkInfo(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal NetworkInfo(byte[][] stripBuffer, int x, int y, int width, int height) :
            base(stripBuffer, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2; // 8bpp + 1 byte alpha
            if (stripBuffer == null)
                CheckDrive(x, y, width, height);
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void PrintRegistry(int stripCount)
        {
            // Creates one DatabaseToken per strip, each tied to this surface.
            queryEnabled = new DatabaseToken[stripCount];
            for (int i = 0; i < stripCount; i++)
                queryEnabled[i] = new DatabaseToken(this);
        }

        internal override void CheckDrive(int x, int y, int width, int height)
        {
            base.CheckDrive(x, y, width, height);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer average: r = 255 with g = b = 0 gives 85.
            byte gray = (byte)((r + g + b) / 3);
            foreach (var strip in Bitmap)
            {
                for (int j = 0; j < strip.Length; j += pixelSize)
                {
                    strip[j] = gray;
                    strip[j + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte R = (byte)((argb >> 16) & 0xFF);
            byte G = (byte)((argb >> 8) & 0xFF);
            byte B = (byte)(argb & 0xFF);
            byte color = (byte)((R + G + B) / 3);

            foreach (var strip in Bitmap)
            {
                for (int j = 0; j < strip.Length; j += pixelSize)
                {
                    // Any nonzero alpha counts here, not only 255.
                    if (strip[j + 1] != 0)
                        strip[j] = color;
                }
            }
        }

        internal override void ExitPartition()
        {
            return;
        }

        internal override bool RemoveDatabase(int columnIndex, int rowIndex)
        {
            byte[][] stripBuffer = Bitmap;
            // Checks only the strip count and the first strip's byte length, at 2 bytes per
            // column.
            return stripBuffer.Length >= rowIndex && stripBuffer[0].Length >= columnIndex * pixelSize;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            NetworkInfo cs = new NetworkInfo(x, y, width, height);
            if (copyData)
            {
                byte[][] srcBuffer = this.Bitmap;
                byte[][] trgtBuffer = cs.Bitmap;
                // Each target row j copies width × 2 bytes from source strip y − Bounds.Y1 + j,
                // starting at byte (x − Bounds.X1) × 2.
                for (int j = 0; j < height; j++)
                    Array.Copy(
                        srcBuffer[y - this.Bounds.Y1 + j], 
                        (x - this.Bounds.X1) * 2, 
                        trgtBuffer[j], 
                        0, 
                        width * 2);
            }
            return cs;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var strip in Bitmap)
            {
                // Scales alpha by alpha / 256 with a +255 bias: 255 and 255 give 255, 255 and 128
                // give 128, and an alpha of 0 gives 0.
                for (int i = 0; i < strip.Length; i += 2)
                    strip[i + 1] = (byte)((255 + strip[i + 1] * alpha) >> 8);
            }
        }
    }
}
