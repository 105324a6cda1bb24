/*
 * Keeps pixels as four bytes each in red, green, blue, alpha order, row by row from the top-left
 * of Bounds. The conversion methods rewrite that buffer in place and flatten partial alpha onto
 * white when SplitTeltanex is set. SortContext and ReadProcessedImageLine hand out the bytes as
 * stored. Other members flip rows, scale alpha, copy regions into new surfaces and derive a
 * gray-and-alpha surface with two bytes per pixel.
 */
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbaByteRenderingSurface : PdfByteRenderingSurface
    {
        public PdfRgbaByteRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        public PdfRgbaByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal PdfRgbaByteRenderingSurface(int x, int y, int width, int height)
        {
            OpenReference(x, y, width, height);
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // Four bytes per pixel, so pixel (px, py) starts at ((py - y) * width + (px - x)) * 4.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ExtractMethod(int trafficType)
        {
            activeCancel = new BuilderSet[trafficType];
            for (int i = 0; i < trafficType; i++)
            {
                activeCancel[i] = new BuilderSet(this);
            }
        }

        public override void ConvertFromRgba()
        {
            // Bytes stay in RGBA order. Only non-opaque pixels change when SplitTeltanex is set,
            // and nothing changes when it is not.
            if (SplitTeltanex)
            {
                byte b, g, r, a;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            r = bitmap[i];
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];

                            // Uses the same blend toward white as the BGRA surface. With a = 64
                            // and c = 100, (6400 + 192 * 255) >> 8 = 55360 >> 8 = 216.
                            int tmp = (256 - a) * 255;

                            r = (byte)(a * r + tmp >> 8);
                            g = (byte)(a * g + tmp >> 8);
                            b = (byte)(a * b + tmp >> 8);

                            bitmap[i] = r;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = 255;
                        }
                    }
                }
            }
        }

        public override void FlipVertical()
        {
            int height_2 = Height / 2;
            int line_length = Width * 4;

            byte[] tmp = new byte[line_length];

            // Rows i and Height - 1 - i are swapped through a one-row temporary. With Height 5,
            // rows 0 and 4 and rows 1 and 3 are swapped, and the middle row 2 stays put.
            for (int i = 0; i < height_2; i++)
            {
                Buffer.BlockCopy(bitmap, i * line_length, tmp, 0, line_length);
                Buffer.BlockCopy(bitmap, (Height - i - 1) * line_length, bitmap, i * line_length, line_length);
                Buffer.BlockCopy(tmp, 0, bitmap, (Height - i - 1) * line_length, line_length);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Uses the same region offset as the BGRA surface, so the requested region
                    // must lie inside Bounds.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, surface.bitmap, i * width * 4, width *
                        4);
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void SortContext(Stream documentStream)
        {
            // Writes the buffer as is, since it is already RGBA, limited to Width × Height × 4
            // bytes.
            documentStream.Write(bitmap, 0, Width * Height * 4);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Shift binds looser than addition, so this computes (255 + alpha byte × alpha) >>
                // 8. For example, 255 and 255 give 255, 128 and 128 give 64, and alpha 0 gives 0.
                bitmap[i + 3] = (byte)(255 + ((int)bitmap[i + 3]) * alpha >> 8);
            }
        }

        /// <summary>
        /// Only swaps bytes 0 and 2, with no flattening and no SplitTeltanex check.
        /// </summary>
        public override void ConvertFromBgra()
        {
            byte r;

            for (int i = 0; i < bitmap.Length; i += 4)
            {
                r = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = r;
            }
        }

        internal override bool SearchView(int width, int height)
        {
            return width * height * 4 <= bitmap.Length;
        }

        internal override void AttachAspect(object obj)
        {
            bitmap = (byte[])obj;
        }

        internal CommandAttribute DisconnectNetwork() 
        {
            // The result holds two bytes per pixel, gray then alpha, with the same bounds as this
            // surface.
            CommandAttribute gray8 = new CommandAttribute(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);

            byte[] target = gray8.Bitmap;

            int length = Width * Height;

            for (int i = 0; i < length; i++)
            {
                // Gray uses the 0.299, 0.587 and 0.114 luma weights and truncates, so pure red 255
                // gives 76.
                target[2 * i] = (byte)(0.299 * bitmap[4 * i] + 0.587 * bitmap[4 * i + 1] + 0.114 * bitmap[4 * i + 2]);

                target[2 * i + 1] = bitmap[4 * i + 3];
            }

            return gray8;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width * channelCount;

            // Row y is copied unchanged because the buffer is already in RGBA order.
            Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);
        }
    }
}
