/*
 * Keeps a gray image with alpha as one byte array per row, two bytes per pixel: gray, then alpha.
 * Every constructor ends in the five-argument form, which sets type and stride and calls
 * OpenReference only when no rows are supplied. Clear and SetColorForOpaquePixels write the mean
 * of three color bytes into the gray bytes, AdjustAlpha scales the alpha bytes, and
 * CreateCompatibleSurface cuts out a rectangle. The gray and RGBA surfaces in this document
 * produce it as their gray-plus-alpha output.
 */
using System;
using System.ComponentModel;

using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Blend;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;

namespace MivaFen.Render.Xamarin.Android
{
    internal class LineSite : PdfStripRenderingSurface<byte>
    {
        /// <summary>
        /// Zero fills the first two slots; CreateCompatibleSurface passes x, y, width and height in
        /// that order to the four-integer form.
        /// </summary>
        internal LineSite(int versionCache, int rootContainer)
            : this(0, 0, versionCache, rootContainer)
        {
        }

        internal LineSite()
            : this(0, 0, 0, 0)
        {
        }

        internal LineSite(int versionCache, int rootContainer, int containerCache, int cancelEnabled)
            : this(null, versionCache, rootContainer, containerCache, cancelEnabled)
        {
        }

        /// <summary>
        /// pixelSize 2 is the stride that the loops below step by; supplied rows are used as given,
        /// without OpenReference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal LineSite(byte[][] versionCache, int rootContainer, int containerCache, int cancelEnabled, int outputList)
            :
            base(versionCache, rootContainer, containerCache, cancelEnabled, outputList)
        {
            this.type = PdfRenderingSurfaceType.Gray8;

            pixelSize = 2;

            if (versionCache == null)
                    OpenReference(rootContainer, containerCache, cancelEnabled, outputList);

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void ExtractMethod(int versionCache)
        {
            this.activeCancel = new ResourceSite[versionCache];
            for (int i = 0; i < versionCache; i++)
            {
                activeCancel[i] = new ResourceSite(this);
            }
        }

        internal override void OpenReference(int versionCache, int rootContainer, int containerCache, int cancelEnabled)
        {
            base.OpenReference(versionCache, rootContainer, containerCache, cancelEnabled);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer mean of r, g and b: (255, 128, 0) gives 383 / 3 = 127; a goes to every alpha
            // byte.
            byte v = (byte)((r + g + b) / 3);
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = v;
                    line[i + 1] = a;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixels(Int32 argb)
        {
            // Bits 16 to 23, 8 to 15 and 0 to 7 are averaged and the top byte is ignored:
            // 0x00306090 gives (48 + 96 + 144) / 3 = 96.
            byte a = (byte)((argb >> 16) & 0xFF);
            byte r = (byte)((argb >> 8) & 0xFF);
            byte g = (byte)(argb & 0xFF);

            byte v = (byte)((a + r + g) / 3);

            for (int y = 0; y < Width * Height * 2; y += 2)
            {
                foreach (byte[] line in Bitmap)
                {
                    for (int i = 0; i < line.Length; i += pixelSize)
                    {
                        // Pixels whose alpha byte is 0 keep their gray.
                        if (line[i + 1] != 0)
                            line[i] = v;
                    }
                }
            }
        }

        internal override void AttachDatabase()
        {
        }

        internal override bool SearchView(int versionCache, int rootContainer)
        {
            byte[][] bmp = Bitmap;
            // The first row must hold versionCache two-byte pixels, so a width of 10 needs 20
            // bytes.
            return (bmp.Length >= rootContainer) && !(bmp[0].Length < versionCache * pixelSize);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            LineSite surface = new LineSite(x, y, width, height);

            if (copyData)
            {
                byte[][] sourceBmp = Bitmap;
                byte[][] newBmp = surface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    // Offsets are relative to Bounds: Bounds.X1 = 10 and x = 14 start the copy at
                    // byte 8 of the row.
                    Array.Copy(sourceBmp[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, newBmp[i], 0, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 2)
                {
                    // Multiplies alpha by alpha / 255, rounded by the +255 term: 255 and 128 give
                    // 32895 >> 8 = 128, and alpha 255 keeps every byte.
                    line[i + 1] = (byte)((255 + (line[i + 1] * alpha)) >> 8);
                }
            }
        }
    }
}
