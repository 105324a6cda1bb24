/*
 * Keeps four bytes per pixel in one byte array. Clear writes them as R, G, B, A, and
 * ConvertFromRgba, which the base DeleteNode calls, rotates each pixel to A, R, G, B. The output
 * readers UncheckGroup and ReadProcessedImageLine expect that A, R, G, B layout and return R, G,
 * B, A. Every constructor goes through ResolveActivity, which allocates a new zeroed buffer.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
  internal class NetworkCollection : PdfByteRenderingSurface
    {

        #region Constructors

        internal NetworkCollection(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal NetworkCollection()
        {
            ResolveActivity(0, 0, 0, 0);
        }

        internal NetworkCollection(int width, int height)
            : this(0, 0, width, height)
        {
        }

        #endregion

        #region PdfRenderingSurface Members

        /// <summary>
        /// The bounds run from (x, y) to (x + width, y + height); the parameterless constructor
        /// gives an empty buffer.
        /// </summary>
        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CloneTextFile(int count)
        {
            // Creates count AddinSet objects bound to this surface and replaces any earlier array.
            lastCaption = new AddinSet[count];
            for (int i = 0; i < count; i++)
            {
                lastCaption[i] = new AddinSet(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte tempByte;

            // Rotates each pixel right by one byte: R, G, B, A becomes A, R, G, B.
            for (int j = 0; j < this.bitmap.Length; j += 4)
            {
                tempByte = this.bitmap[j + 3];
                this.bitmap[j + 3] = this.bitmap[j + 2];
                this.bitmap[j + 2] = this.bitmap[j + 1];
                this.bitmap[j + 1] = this.bitmap[j];
                this.bitmap[j] = tempByte;
            }

            // When NavigateLine is set, partly transparent pixels are blended onto white and fully
            // transparent ones become opaque white. For example, a = 64 and r = 200 give (12800 +
            // 48960) >> 8 = 241.
            if (this.NavigateLine)
            {
                byte r, g, b, a;
                int ia;
                for (int j = 0; j < this.bitmap.Length; j += 4)
                {
                    a = this.bitmap[j];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            this.bitmap[j] = this.bitmap[j + 1] = this.bitmap[j + 2] = this.bitmap[j + 3] = 255;
                        }
                        else
                        {
                            r = this.bitmap[j + 1];
                            g = this.bitmap[j + 2];
                            b = this.bitmap[j + 3];
                            ia = (256 - a) * 255;
                            r = (byte)((a * r + ia) >> 8);
                            g = (byte)((a * g + ia) >> 8);
                            b = (byte)((a * b + ia) >> 8);

                            this.bitmap[j] = 255;
                            this.bitmap[j + 1] = r;
                            this.bitmap[j + 2] = g;
                            this.bitmap[j + 3] = b;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            NetworkCollection rs = new NetworkCollection(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets are in bytes, four per pixel. With bounds at the origin and width
                    // 100, a request at (5, 2) starts row 0 at (2*100 + 5)*4 = 820.
                    Array.Copy(this.bitmap, ((y - Bounds.Y1 + i) * this.Width + (x - Bounds.X1)) * 4, rs.bitmap, i * width * 4, width * 4);
                }
            }

            return rs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the channels in R, G, B, A order, the layout that ConvertFromRgba expects.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }

        internal override void UncheckGroup(Stream imageStream)
        {
            int t_count = 0;
            // One row buffer is reused for every row of the image.
            byte[] rgba = new byte[4 * this.Width];

            for (int j = 0; j < this.Height; j++)
            {
                t_count = 4 * j * this.Width;
                for (int i = 0; i < this.Width; i++)
                {
                    // Each A, R, G, B pixel is written out as R, G, B, A.
                    rgba[4 * i + 0] = bitmap[t_count + 1];
                    rgba[4 * i + 1] = bitmap[t_count + 2];
                    rgba[4 * i + 2] = bitmap[t_count + 3];
                    rgba[4 * i + 3] = bitmap[t_count];
                    t_count += 4;
                }
                imageStream.Write(rgba, 0, rgba.Length);
            }
        }

        internal override bool FindPlugin(int width, int height)
        {
            // Compares the byte size of a width by height area with the current buffer.
            return (width * height * 4) <= this.bitmap.Length;
        }

        internal override void DisableDevice(object data)
        {
            // Swaps in the given array without changing the bounds; data must be a byte array.
            this.bitmap = (byte[])data;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies row y, counted from the start of the buffer, and rotates each pixel left by
            // one byte, from A, R, G, B to R, G, B, A.
            int wb = this.Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, (y * wb), buffer, offset, wb);

            byte t;

            for (int j = offset; j < (wb + offset); j += 4)
            {
                t = buffer[j];
                buffer[j] = buffer[j + 1];
                buffer[j + 1] = buffer[j + 2];
                buffer[j + 2] = buffer[j + 3];
                buffer[j + 3] = t;
            }
        }
        #endregion
    }
}
