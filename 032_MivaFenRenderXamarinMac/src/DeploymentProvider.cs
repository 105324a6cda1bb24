/*
 * Keeps a gray surface with two bytes per pixel, a gray value followed by an alpha byte. FreeStub
 * sizes the buffer and bounds, and each color input is turned into gray by averaging red, green
 * and blue. The other members fill the surface, recolor opaque pixels, scale alpha, copy
 * sub-regions, test capacity and write the raw buffer to a stream.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;

    internal class DeploymentProvider : PdfByteRenderingSurface
    {
        internal DeploymentProvider(int width, int height) : this(0, 0, width, height)
        {
            // Runs after the chained constructor, so the alpha flag is set only on surfaces built
            // from a width and height.
            hasAlphaChannel = true;
        }

        internal DeploymentProvider()
        {
            FreeStub(0, 0, 0, 0);
        }

        internal DeploymentProvider(int x, int y, int width, int height)
        {
            FreeStub(x, y, width, height);
        }

        internal override void FreeStub(int x, int y, int width, int height)
        {
            versionHeader = width;
            pathID        = height;
            // Twice width * height bytes, with gray at even indexes and alpha at odd ones.
            bitmap        = new byte[width * height * 2];
            channelCount  = 2;
            type          = PdfRenderingSurfaceType.Gray8;
            Bounds   = new BoundingBox(x, y, x + versionHeader, y + pathID);
        }

        internal override void SearchRegistry(int count)
        {
            // Replaces any earlier array with count new GroupScope objects, each given this
            // surface.
            variableInitialized = new GroupScope[count];
            for (int i = 0; i < count; i++)
            {
                variableInitialized[i] = new GroupScope(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte) ((argb >> 16) & 0xff);
            byte g = (byte) ((argb >> 8) & 0xff);
            byte b = (byte) (argb & 0xff);
            // For argb 0xFF306090, r = 48, g = 96, b = 144, so the gray value is 96.
            byte value = (byte) ((r + g + b) / 3);
            for (int i = 0; i < versionHeader * pathID * 2; i += 2)
            {
                // Only pixels with a nonzero alpha are recolored, and their alpha is kept.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = value;
                }
            }
        }

        internal override void BuildProject() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DeploymentProvider result = new DeploymentProvider(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Same origin offset as a row copy, doubled to bytes. With a stride of 100 and
                    // a 5-pixel offset inside the row, row i starts at byte ((dy + i) * 100 + 5) *
                    // 2.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * this.versionHeader + (x - Bounds.X1)) * 2, result.bitmap, i * width * 2, width * 2);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer average, so r = 1, g = 1, b = 0 gives gray 0.
            byte temp = (byte) ((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i]     = temp;
                bitmap[i + 1] = a;
            }
        }

        internal override void NavigateAssembly(Stream stream)
        {
            // Writes width * height * 2 bytes, the whole interleaved buffer.
            stream.Write(bitmap, 0, versionHeader * pathID * 2);
        }

        internal override bool SaveFile(int width, int height)
        {
            // Tells whether width * height two-byte pixels fit in the current buffer.
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales alpha by about alpha / 256. 255 with 255 stays 255, 128 with 128 gives
                // (255 + 16384) >> 8 = 64, and an alpha of 0 stays 0.
                bitmap[i + 1] = (byte) ((255 + (bitmap[i + 1] * alpha)) >> 8);
            }
        }
    }
}
