/*
 * A four-byte-per-pixel surface tagged ArgbByte, with every pixel packed into one flat byte array.
 * ConvertFromRgba rotates each pixel's bytes and can flatten partly transparent pixels onto white.
 * UncheckAddin and ReadProcessedImageLine rotate the bytes back as they copy out.
 * CreateCompatibleSurface copies a sub-rectangle using a stride of Width × 4 bytes.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Mac
{
    class DialogAttribute : PdfByteRenderingSurface
    {
        internal DialogAttribute(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal DialogAttribute()
        {
            UpdateEditor(0, 0, 0, 0);
        }

        internal DialogAttribute(int x, int y, int width, int height)
        {
            UpdateEditor(x, y, width, height);
        }

        internal override void UpdateEditor(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // The array always holds width × height × 4 bytes, zero-filled.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void RebuildDirectory(int contextCount)
        {
            // Creates contextCount GroupOptions, each bound to this surface, replacing any earlier
            // set.
            currentUrl = new GroupOptions[contextCount];

            for (int x = 0; x < contextCount; x++)
            {
                currentUrl[x] = new GroupOptions(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte red, green, blue, alpha;

            // Rotates each group right by one byte, so R G B A becomes A R G B and the alpha byte
            // comes first.
            for (int x = 0; x < bitmap.Length; x += 4)
            {
                alpha = bitmap[x + 3];
                bitmap[x + 3] = bitmap[x + 2];
                bitmap[x + 2] = bitmap[x + 1];
                bitmap[x + 1] = bitmap[x];
                bitmap[x] = alpha;
            }

            // With QuoteFile set, alpha 0 turns all four bytes to 255, alpha 255 is left alone,
            // and anything else blends the colour bytes toward 255 and sets alpha to 255.
            if (QuoteFile == true)
            {
                int intm_Colorv_a;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = (byte)255;
                        }
                        else
                        {
                            blue = bitmap[i + 1];
                            green = bitmap[i + 2];
                            red = bitmap[i + 3];

                            // Example: alpha 64 and a colour byte of 200 give (64 × 200 + 192 ×
                            // 255) >> 8 = 241.
                            intm_Colorv_a = (256 - alpha) * 255;

                            blue = (byte)((alpha * blue + intm_Colorv_a) >> 8);
                            green = (byte)((alpha * green + intm_Colorv_a) >> 8);
                            red = (byte)((alpha * red + intm_Colorv_a) >> 8);

                            bitmap[i] = 255;
                            bitmap[i + 1] = blue;
                            bitmap[i + 2] = green;
                            bitmap[i + 3] = red;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DialogAttribute renderingSurface = new DialogAttribute(x, y, width, height);

            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets and lengths are the pixel values times 4, so the request must lie
                    // inside Bounds or Array.Copy throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, renderingSurface.bitmap, i * width * 4, width * 4);
                }
            }

            return renderingSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a into the four bytes of each pixel in that order.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void UncheckAddin(System.IO.Stream stream)
        {
            int sdataindex = 0;

            // One row buffer is reused for every row, so the stream gets Height writes of Width ×
            // 4 bytes each.
            byte[] data = new byte[4 * Width];

            for (int y = 0; y < Height; y++)
            {
                sdataindex = 4 * y * Width;

                for (int x = 0; x < Width; x++)
                {
                    // Writes bytes 1, 2, 3, then 0, so A R G B goes out as R G B A.
                    data[4 * x] = bitmap[sdataindex + 1];
                    data[4 * x + 1] = bitmap[sdataindex + 2];
                    data[4 * x + 2] = bitmap[sdataindex + 3];
                    data[4 * x + 3] = bitmap[sdataindex];

                    sdataindex += 4;
                }

                stream.Write(data, 0, data.Length);
            }
        }

        internal override bool ExitTeltanex(int offset, int count)
        {
            // Checks that offset × count pixels of four bytes each fit in the array.
            return ((offset * count * 4) <= bitmap.Length);
        }

        internal override void AddSelection(object data)
        {
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineSize = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

            byte t0;
            // Each group is rotated left by one byte, A R G B to R G B A, the reverse of
            // ConvertFromRgba's first loop.
            for (int i = offset; i < offset + lineSize; i += 4)
            {
                t0 = buffer[i + 0];
                buffer[i + 0] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t0;
            }

        }
    }


}
