/*
 * ARGB byte surface holding four bytes per pixel in one flat array, with rows laid end to end at
 * Width pixels. ClearBookmark sets the size, type and Bounds for each instance. ConvertFromRgba
 * moves alpha to the first byte of each pixel and can flatten translucent pixels over white.
 * OrderProcess and ReadProcessedImageLine move that byte back to the end on output and leave the
 * array unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class StubService : PdfByteRenderingSurface
    {


        internal StubService(int width, int height)
            : this(0,0,width,height)
        {

        }

        internal StubService()
        {
            ClearBookmark(0, 0, 0, 0);
        }

        internal StubService(int x, int y, int width, int height)
        {
            ClearBookmark(x, y, width, height);
        }

        internal override void ClearBookmark(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Allocates a fresh zeroed buffer of width*height*4 bytes, discarding earlier pixels.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void InsertXmlFile(int count)
        {
            // Creates one DockingPaneInfo per requested slot, each bound to this surface.
            pathSet = new DockingPaneInfo[count];

            for (int i = 0; i < count; i++)
            {
                pathSet[i] = new DockingPaneInfo(this);
            }
        }

        public override void ConvertFromRgba()
        {

            // convert rgba to argb
            byte tmp;
            // Rotates each pixel right by one byte, so b0 b1 b2 b3 become b3 b0 b1 b2.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                tmp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = tmp;
            }

            // With AddStub set, translucent pixels are composited over white and become opaque;
            // fully opaque pixels are left as they are.
            if (AddStub)
            {
                byte red, green, blue, alpha;
                int mod;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255; // all white
                        }
                        else
                        {
                            red = bitmap[i + 1];
                            green = bitmap[i + 2];
                            blue = bitmap[i + 3];
                            // Alpha 64 with red 200 gives (64*200 + 192*255)>>8 = 61760>>8 = 241.
                            mod = (256 - alpha) * 255;

                            red = (byte)((alpha * red + mod) >> 8);
                            green = (byte)((alpha * green + mod) >> 8);
                            blue = (byte)((alpha * blue + mod) >> 8);

                            bitmap[i] = 255;
                            bitmap[i + 1] = red;
                            bitmap[i + 2] = green;
                            bitmap[i + 3] = blue;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            StubService result = new StubService(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Byte offset of the source row: pixel row and column relative to Bounds,
                    // times four bytes per pixel.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the arguments in the order r, g, b, a into bytes 0 to 3 of each pixel.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void OrderProcess(Stream stream)
        {
            int channelOffset = 0;
            // One reusable row buffer of Width*4 bytes is written once per row, so the stream
            // receives Height rows in sequence.
            byte[] pixels = new byte[4 * Width];

            for (int i = 0; i < Height; i++)
            {
                channelOffset = 4 * i * Width;

                for (int j = 0; j < Width; j++)
                {
                    // Reorders b0 b1 b2 b3 to b1 b2 b3 b0, moving the first byte of each pixel to
                    // the end.
                    pixels[4 * j] = bitmap[channelOffset + 1];
                    pixels[4 * j + 1] = bitmap[channelOffset + 2];
                    pixels[4 * j + 2] = bitmap[channelOffset + 3];
                    pixels[4 * j + 3] = bitmap[channelOffset];
                    channelOffset += 4;
                }

                stream.Write(pixels, 0, pixels.Length);
            }
        }

        internal override bool CheckDomain(int width, int height)
        {
            // Capacity check: true when width*height four-byte pixels fit in the buffer.
            return (width * height * 4) <= bitmap.Length;
        }

        internal override void ClearMenu(object data)
        {
            // Adopts the given array, which must be a byte[] or the cast throws; Bounds stays as
            // it was.
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int bytesPerWidth = Bounds.Width * 4;
            // Copies Bounds.Width*4 bytes of row y; count is ignored, so buffer needs that much
            // room from offset, and the loop then applies the same b1 b2 b3 b0 reordering as
            // OrderProcess.
            Buffer.BlockCopy(this.Bitmap, y * bytesPerWidth, buffer, offset, bytesPerWidth);
            {
                byte v;
                for (int i = offset; i < bytesPerWidth + offset; i += 4)
                {
                    v = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = v;
                }
            }
        }
    }
}
