using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Int-per-pixel surface; conversions leave R, G, B, A from the high byte to the low byte.
    /// </summary>
    public class PdfRgbaIntRenderingSurface : PdfIntRenderingSurface
    {
        #region Constructors

        public PdfRgbaIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfRgbaIntRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            OpenPath(bitmap, x, y, width, height);
        }

        internal PdfRgbaIntRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Always allocates a fresh array, so the null branch of OpenPath is never reached from
        /// here.
        /// </summary>
        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            OpenPath(new int[width * height], x, y, width, height);
        }

        internal void OpenPath(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;

            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaInt;
            Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Turns ARGB ints into RGBA-packed ints; with IsNativeFormat set it also blends over white and
        /// forces alpha to 255.
        /// </summary>
        internal override void UpdateGroup()
        {

            byte alpha, red, green, blue;

            if (IsNativeFormat)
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
                            blue = green = red = alpha = 255;
                        }
                        else
                        {
                            // Same blend over white as the other surfaces: alpha 128 and channel 0
                            // give 127.
                            int num = (256 - alpha) * 255;

                            red = (byte)((alpha * red + num) >> 8);
                            green = (byte)((alpha * green + num) >> 8);
                            blue = (byte)((alpha * blue + num) >> 8);
                            alpha = 255;
                        }
                    }

                    bitmap[p]=((red<<24)|(green<<16)|(blue<<8)|alpha);
                }
            }
            else
            {
                for (int p = 0; p < bitmap.Length; p++)
                {
                    alpha = (byte)((bitmap[p] >> 24)&0xff);
                    red = (byte)((bitmap[p] >> 16)&0xff);
                    green = (byte)((bitmap[p] >> 8)&0xff);
                    blue = (byte)(bitmap[p]&0xff);

                    bitmap[p] = ((red << 24) | (green << 16) | (blue << 8) | alpha);
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaIntRenderingSurface result = new PdfRgbaIntRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int index = 0; index < height; index++)
                {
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

        /// <summary>
        /// Writes each int low byte first in chunks of 8192 pixels, which fill exactly the
        /// 32768-byte buffer.
        /// </summary>
        internal override void WriteRaw(Stream stream)
        {
            int index = System.Math.Min(8192, bitmap.Length);
            int len = bitmap.Length;
            int arrayIndex = 0, arrayIndex2;
            byte[] tempArray = new byte[32768];

            while (len > 0)
            {
                arrayIndex2 = 0;
                for (int j = 0; j < index; j++)
                {
                    tempArray[4 * arrayIndex2] = (byte)(bitmap[arrayIndex] & 0xff);
                    tempArray[4 * arrayIndex2 + 1] = (byte)((bitmap[arrayIndex] >> 8) & 0xff);
                    tempArray[4 * arrayIndex2 + 2] = (byte)((bitmap[arrayIndex] >> 16) & 0xff);
                    tempArray[4 * arrayIndex2 + 3] = (byte)((bitmap[arrayIndex] >> 24) & 0xff);

                    arrayIndex++;
                    arrayIndex2++;
                }
                stream.Write(tempArray, 0, arrayIndex2 * 4);

                len -= index;
                index = System.Math.Min(8192, len);
            }
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return width * height <= bitmap.Length;
        }

        internal override void SetBitmap(object resource)
        {
            bitmap = (int[])resource;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int pixels = Bounds.Width*4;
            Buffer.BlockCopy(Bitmap, y*pixels, buffer, offset, pixels);
            byte swap;

            for (int index = offset; index < pixels + offset; index += 4)
            {
                swap = buffer[index + 3];
                buffer[index + 3] = buffer[index];
                buffer[index] = swap;


                swap = buffer[index + 1];
                buffer[index + 1] = buffer[index + 2];
                buffer[index + 2] = swap;
            }
        }

        #endregion
    }
}
