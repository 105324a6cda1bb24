/*
 * Holds a gray-plus-alpha raster of two bytes per pixel, gray first and alpha second, in one
 * row-major byte array whose rows are Width pixels long and start at the Bounds origin. ExitGroup
 * sizes that array and sets Bounds. The painting, copying, sizing and writing methods all index
 * the array with a stride of two.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Imaging.Tiff;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ConfigAttribute : PdfByteRenderingSurface
    {
        internal ConfigAttribute(int width, int height)
            : this(0, 0, width, height)
        {
            // Only this constructor marks the surface as having alpha; the other constructors
            // leave the inherited flag as it is.
            hasAlphaChannel = true;
        }

        internal ConfigAttribute()
        {
            ExitGroup(0, 0, 0, 0);
        }

        internal ConfigAttribute(int x, int y, int width, int height)
        {
            ExitGroup(x, y, width, height);
        }

        internal override void ExitGroup(int x, int y, int width, int height)
        {
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void BuildFile(int count)
        {
            // Replaces any earlier set with count new MethodLoader instances, each constructed
            // with this surface; a count of zero gives an empty array.
            syncObjectSet = new MethodLoader[count];
            for (int i = 0; i < count; i++)
            {
                syncObjectSet[i] = new MethodLoader(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 255);
            byte green = (byte)((argb >> 8) & 255);
            byte blue = (byte)((argb >> 0) & 255);
            // Averages the three colour bytes: for argb 0x00306090 the gray value is (48+96+144)/3
            // = 96.
            byte gray = (byte)((red + green + blue) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Pixels whose alpha byte is zero keep their old gray value.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        internal override void CloseMenuItem()
        {
            // do nothing
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new ConfigAttribute(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is relative to this surface's Bounds origin: with Bounds
                    // at (10,20), Width 100, x=15, y=25 and row i=0, the copy starts at byte
                    // (5*100+5)*2 = 1010.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void PrintControl(Stream output)
        {
            output.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool OrderForm(int width, int height)
        {
            // True when a width-by-height raster of two bytes per pixel fits in the existing
            // array.
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales each alpha byte by alpha/256 with a rounding bias: 255 scaled by 128
                // gives (255+32640)>>8 = 128, and scaled by 255 it stays 255.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
