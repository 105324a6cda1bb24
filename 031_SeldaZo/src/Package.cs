/*
 * Handles a grayscale surface with two bytes per pixel: a gray byte followed by an opacity byte.
 * Colour inputs to SetColorForOpaquePixels and Clear are reduced to gray by averaging r, g and b.
 * AdjustAlpha scales every opacity byte, and DisposePane writes the buffer as stored.
 * CreateCompatibleSurface, SortEditor and the constructors mirror the four-byte surfaces but step
 * two bytes per pixel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    // 2 bytes per pixel Gray scale and opacity
    internal class Package : PdfByteRenderingSurface
    {

        internal Package(int width, int height) :
            this(0, 0, width, height)
        {
            // Only this constructor sets hasAlphaChannel; InsertForm does not, so surfaces built
            // the other ways keep whatever the base class set.
            this.hasAlphaChannel = true;
        }

        internal Package()
        {
            this.InsertForm(0, 0, 0, 0);
        }

        internal Package(int x, int y, int width, int height)
        {
            this.InsertForm(x, y, width, height);
        }
        
        internal override void InsertForm(int x, int y, int width, int height)
        {
            this.bitmap = new byte[width * height * 2];
            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void UncheckStore(int bandCount)
        {
            this.activePath = new ComponentProvider[bandCount];
            for (int i = 0; i < bandCount; i++)
            {
                this.activePath[i] = new ComponentProvider(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)(argb >> 16 & 0xFF);
            byte g = (byte)(argb >> 8 & 0xFF);
            byte b = (byte)(argb >> 0 & 0xFF);
            // Integer average of the three channels; for 0xFF336699, (51 + 102 + 153) / 3 = 102.
            // The top byte of argb is ignored.
            byte gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels with a nonzero opacity byte are recoloured, and their opacity stays
                // as it is.
                if (this.bitmap[i + 1] != 0)
                {
                    this.bitmap[i] = gray;
                }
            }
        }

        internal override void EnableMethod()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            Package surface = new Package(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(this.bitmap, (((y - this.Bounds.Y1 + i) * this.Width) + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Averages r, g and b in the same way as SetColorForOpaquePixels, and stores a as the
            // opacity byte.
            byte gray = (byte)((r + g + b) / 3);
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                this.bitmap[i] = gray;
                this.bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// The bytes go out in storage order, gray then opacity for each pixel, with no conversion.
        /// </summary>
        internal override void DisposePane(System.IO.Stream stream)
        {
            // Writes Width * Height * 2 bytes, since each pixel takes two
            // bytes.
            stream.Write(this.bitmap, 0, (this.Width * this.Height * 2));
        }

        internal override bool SortEditor(int width, int height)
        {
            // True when the buffer can hold width*height pixels at two bytes each.
            return width * height * 2 <= this.bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales opacity by alpha/256, rounding up slightly: 255 with alpha 255 gives
                // (65025 + 255) >> 8 = 255, 128 with 128 gives 64, and 0 stays 0.
                this.bitmap[i + 1] = (byte)(((this.bitmap[i + 1] * alpha) + 255) >> 8);
            }
        }
    }
}
