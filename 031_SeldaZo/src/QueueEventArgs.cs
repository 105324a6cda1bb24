/*
 * Gray-with-alpha surface stored as strips, one byte array per row with two bytes per pixel: gray
 * first, alpha second. Colors are reduced to gray as the plain average of red, green and blue, so
 * (255, 0, 0) becomes 85. Clearing, recoloring opaque pixels, alpha scaling and sub-surface copies
 * all step through the strips two bytes at a time.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class QueueEventArgs : PdfStripRenderingSurface<byte>
    {
        internal QueueEventArgs(int width, int height) : this(0, 0, width, height)
        {
        }

        internal QueueEventArgs() : this(0, 0, 0, 0)
        {
        }

        internal QueueEventArgs(int x, int y, int width, int height) :
            this(null, x, y, width, height)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal QueueEventArgs(byte[][] strips, int x, int y, int width,
            int height) : base(strips, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            // Without supplied strips the base CleanServer allocates them for the given size;
            // supplied strips are used as they are.
            if (strips == null)
            {
                CleanServer(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void ConnectVector(int count)
        {
            keywordsHandle = new RegistryProvider[count];
            for (int i = 0; i < count; i++)
            {
                keywordsHandle[i] = new RegistryProvider(this);
            }
        }

        internal override void CleanServer(int x, int y, int width, int height)
        {
            base.CleanServer(x, y, width, height);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte) ((r + g + b)/3);

            foreach (byte[] strip in Bitmap)
            {
                for (int i = 0; i < strip.Length; i += pixelSize)
                {
                    strip[i] = gray;
                    strip[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            var red = (byte) ((argb >> 16) & 0xff);
            var green = (byte) ((argb >> 8) & 0xff);
            var blue = (byte) (argb & 0xff);

            var gray = (byte) ((red + green + blue)/3);

            foreach (byte[] strip in Bitmap)
            {
                for (int i = 0; i < strip.Length; i += pixelSize)
                {
                    // Only pixels with non-zero alpha take the new gray; alpha values and fully
                    // transparent pixels stay as they were.
                    if (strip[i + 1] != 0)
                    {
                        strip[i] = gray;
                    }
                }
            }
        }

        internal override void ShowIcon()
        {
        }

        internal override bool OpenStream(int width, int height)
        {
            var strips = Bitmap;
            // True when there are at least height rows and the first row holds width pixels of 2
            // bytes each.
            return (strips.Length >= height) && (strips[0].Length >= width*pixelSize);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            // must be strip surface

            var surface = new QueueEventArgs(x, y, width, height);

            if (copyData)
            {
                byte[][] source = Bitmap, target = surface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    // Both source row and column are taken relative to this surface's origin; each
                    // pixel is 2 bytes, so offsets and lengths are doubled.
                    Array.Copy(source[y - Bounds.Y1 + row], (x - Bounds.X1)*2,
                        target[row], 0, width*2);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] strip in Bitmap)
            {
                for (int i = 0; i < strip.Length; i += 2)
                {
                    // Scales alpha by alpha / 256 with a +255 rounding term, e.g. 255 with 128
                    // gives (255 + 32640) >> 8 = 128, 255 with 255 stays 255 and 0 stays 0.
                    strip[i + 1] = (byte) ((255 + strip[i + 1]*alpha) >> 8);
                }
            }
        }
    }
}
