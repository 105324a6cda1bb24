using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents alpha <see cref="PdfRenderingSurface"/>.
    /// </summary>
    internal class StubDesigner : PdfByteRenderingSurface
    {
        /// <summary>
        /// Constructs instance of <see cref="StubDesigner"/>.
        /// </summary>
        /// <param name="width">Surface width.</param>
        /// <param name="height">Surface height.</param>
        internal StubDesigner(int width, int height)
            : this(0, 0, width, height)
        {
            // Each pixel takes two bytes: gray at the even index and alpha at the odd index.
            hasAlphaChannel = true;
        }

        internal StubDesigner()
        {
            UncheckNetwork(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructs instance of <see cref="StubDesigner"/>.
        /// </summary>
        internal StubDesigner(int x, int y, int width, int height)
        {
            UncheckNetwork(x, y, width, height);
        }

        internal override void UncheckNetwork(int x, int y, int width, int height)
        {
            // Allocates two bytes per pixel, for gray plus alpha; for example, 10x10 gives 200
            // bytes.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void DeployAddin(int count)
        {
            // Creates count helpers, each bound to this surface, and replaces any earlier set.
            lastReason = new RegistrySettings[count];

            for (int i = 0; i < count; i++)
            {
                lastReason[i] = new RegistrySettings(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);
            // The colour is reduced to gray by an unweighted average; for example, (255, 0, 0)
            // gives 85.
            byte value = (byte)((red + green + blue) / 3);
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels with non-zero alpha take the new gray; fully transparent pixels keep
                // their value.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = value;
                }
            }
        }

        internal override void ExtractSelection()
        {

        }

        /// <summary>
        /// Creates new <see cref="PdfRenderingSurface"/> that is compatible with this instance.
        /// </summary>
        /// <param name="x">X coordinate of top left resulting surface.</param>
        /// <param name="y">Y coordinate of top left resulting surface.</param>
        /// <param name="width">Width of resulting surface.</param>
        /// <param name="height">Height of resulting surface.</param>
        /// <param name="copyData">Indicates if data from this instance to copy to resulting instance.</param>
        /// <returns></returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            StubDesigner result = new StubDesigner(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width) * 2 + (x - Bounds.X1) * 2, result.bitmap,
                               i * width * 2, width * 2);
            }

            return result;
        }

        /// <summary>
        /// Clears surface.
        /// </summary>
        /// <param name="r">Red channel component.</param>
        /// <param name="g">Green channel component.</param>
        /// <param name="b">Blue channel component.</param>
        /// <param name="a">Alpha channel component.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The colour is reduced to a single gray value by averaging r, g and b; a is stored
            // separately as alpha.
            byte red = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = red;
                bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// Copies data of specified stream to surface bitmap data.
        /// </summary>
        /// <param name="stream">Stream to copy bitmap data from.</param>
        internal override void QuoteResource(Stream stream)
        {
            // Writes Width * Height * 2 bytes, the gray and alpha pair of every pixel.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool BatchBuildComponent(int width, int height)
        {
            // Compares byte counts: two bytes per pixel are needed.
            return width * height * 2 <= bitmap.Length;
        }

        /// <summary>Adjust the alpha value for all the pixels.</summary>
        /// <param name="alpha">The new alpha value</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
                bitmap[i + 1] = (byte)((255 + ((bitmap[i + 1] * alpha))) >> 8);
        }
    }
}
