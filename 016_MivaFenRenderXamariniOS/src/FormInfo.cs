/*
 * Keeps one int per pixel and converts between two packings. Constructors create or adopt the
 * array through OpenPath. UpdateGroup repacks values read as alpha, red, green, blue (high byte
 * first) into blue, green, red, alpha, and can flatten transparency onto white first. Copying,
 * clearing and serialising then index that array by Width. ChangeResource swaps the array without
 * touching Bounds, so OpenPath is where array size and Bounds are set together.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Int-per-pixel surface reported as BgraInt; bitmap, Bounds and the flags come from
    /// PdfIntRenderingSurface.
    /// </summary>
    internal class FormInfo : PdfIntRenderingSurface
    {
        #region Constructors

        /// <summary>
        /// Places the surface at the origin, e.g. (3, 2) gives Bounds (0, 0, 3, 2) and a 6-element
        /// array.
        /// </summary>
        internal FormInfo(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Zero-size surface: the array is empty, so the pixel loops below do nothing.
        /// </summary>
        internal FormInfo()
        {
            ExitGroup(0, 0, 0, 0);
        }

        internal FormInfo(int x, int y, int width, int height)
        {
            ExitGroup(x, y, width, height);
        }

        /// <summary>
        /// Adopts a non-null caller array without copying; its length is not checked against
        /// width*height.
        /// </summary>
        internal FormInfo(int[] bitmap, int x, int y, int width, int height)
        {
            OpenPath(bitmap, x, y, width, height);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Always passes null, so a fresh zeroed width*height array replaces any previous pixels.
        /// </summary>
        internal override void ExitGroup(int x, int y, int width, int height)
        {
            OpenPath(null, x, y, width, height);
        }

        /// <summary>
        /// Shared initialiser: alpha flag, four channels, BgraInt type and Bounds from (x, y) to
        /// (x+width, y+height).
        /// </summary>
        internal void OpenPath(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;

            if (bitmap == null)
            {
                this.bitmap = new int[width*height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void UpdateGroup()
        {

            byte alpha, red, green, blue;

            // With FreeAddin set, each pixel is blended onto white and written opaque; otherwise
            // only the byte order changes.
            if (FreeAddin)
            {
                for(int p=0;p<bitmap.Length;p++)
                {
                    red = (byte)((bitmap[p]>>16)&0xff);
                    green = (byte)((bitmap[p]>>8)&0xff);
                    blue = (byte)(bitmap[p]&0xff);
                    alpha = (byte)((bitmap[p]>>24));

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            blue = green = red = alpha = 255;
                        }
                        else
                        {
                            // Blend over white: (alpha*c + (256-alpha)*255) >> 8; with alpha 128,
                            // red 0 becomes 127 and red 255 stays 255.
                            int num = (256 - alpha) * 255;

                            red = (byte)((alpha * red + num) >> 8);
                            green = (byte)((alpha * green + num) >> 8);
                            blue = (byte)((alpha * blue + num) >> 8);
                        }
                    }

                    // Blue goes to the high byte and the low byte is fixed at 255.
                    bitmap[p]=((blue<<24)|(green<<16)|(red<<8)|255);
                }
            }
            else
            {
                // Reverses the byte order: 0xAARRGGBB becomes 0xBBGGRRAA, alpha kept.
                for (int p = 0; p < bitmap.Length; p++)
                {
                    alpha = (byte)((bitmap[p] >> 24)&0xff);
                    red = (byte)((bitmap[p] >> 16)&0xff);
                    green = (byte)((bitmap[p] >> 8)&0xff);
                    blue = (byte)(bitmap[p]&0xff);

                    bitmap[p] = ((blue << 24) | (green << 16) | (red << 8) | alpha);
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            FormInfo result = new FormInfo(x, y, width, height);
            if (copyData)
            {
                for (int index = 0; index < height; index++)
                {
                    // Maps the rectangle into this surface's coordinates; it must lie inside
                    // Bounds or Array.Copy throws. With Bounds at (10, 20), Width 100, x=15, y=25,
                    // row 0 starts at element 505.
                    Array.Copy(bitmap, (y - Bounds.Y1 + index) * Width + (x - Bounds.X1), result.bitmap, index * width, width);
                }
            }

            return result;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int value = (a << 24) + (r << 16) + (g << 8) + (b);

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        internal override void PrintControl(Stream stream)
        {
            // At most 8192 pixels per pass keeps within the 32768-byte buffer; 20000 pixels go out
            // as 8192, 8192 and 3616, and an empty array writes nothing.
            int chunk = System.Math.Min(8192, bitmap.Length);
            int remaining = bitmap.Length;
            int source = 0, target;
            byte[] buffer = new byte[32768];

            while (remaining > 0)
            {
                target = 0;
                for (int j = 0; j < chunk; j++)
                {
                    // Emits bits 8-15, 16-23, 24-31, then 0-7, so a value packed by UpdateGroup
                    // comes out red, green, blue, alpha.
                    buffer[4 * target] = (byte)((bitmap[source] >> 8) & 0xff);
                    buffer[4 * target + 1] = (byte)((bitmap[source] >> 16) & 0xff);
                    buffer[4 * target + 2] = (byte)((bitmap[source] >> 24) & 0xff);
                    buffer[4 * target + 3] = (byte)(bitmap[source] & 0xff);

                    source++;
                    target++;
                }
                stream.Write(buffer, 0, target * 4);

                remaining -= chunk;
                chunk = System.Math.Min(8192, remaining);
            }
        }

        internal override bool OrderForm(int stackId, int flag)
        {
            // Counts in pixels: true when stackId*flag elements fit in the array.
            return stackId * flag <= bitmap.Length;
        }

        internal override void ChangeResource(object resource)
        {
            // Bounds is left as it is; a non-int[] object throws InvalidCastException.
            bitmap = (int[])resource;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int pixels = Bounds.Width*4;
            Buffer.BlockCopy(Bitmap, y*pixels, buffer, offset, pixels);
            byte swap;

            // Rotates each pixel's bytes left by one; on a little-endian platform a value packed
            // by UpdateGroup becomes red, green, blue, alpha.
            for (int index = offset; index < pixels + offset; index += 4)
            {
                swap = buffer[index];
                buffer[index] = buffer[index + 1];
                buffer[index + 1] = buffer[index + 2];
                buffer[index + 2] = buffer[index + 3];
                buffer[index + 3] = swap;
            }
        }

        #endregion
    }
}
