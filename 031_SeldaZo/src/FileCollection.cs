/*
 * Handles a rendering surface stored as four bytes per pixel in a byte array. ConvertFromRgba
 * rotates each pixel's bytes so the fourth byte comes first. When UncheckDatabase is set, it also
 * blends any partly transparent pixel onto white and makes it opaque. DisposePane and
 * ReadProcessedImageLine rotate the bytes back the other way as they copy pixels out.
 * CreateCompatibleSurface makes a new surface of the same kind and can copy a sub-rectangle into
 * it. SortEditor and PrintPage let an existing byte buffer be checked for size and then reused.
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
    // Up to 32 bits per pixel
    internal class FileCollection : PdfByteRenderingSurface
    {
        internal FileCollection(int width, int height) :
            this(0, 0, width, height)
        { }

        internal FileCollection()
        {
            this.InsertForm(0, 0, 0, 0);
        }

        internal FileCollection(int x, int y, int width, int height)
        {
            this.InsertForm(x, y, width, height);
        }

        internal override void InsertForm(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Four bytes per pixel, so a 10 by 10 surface allocates 400 bytes.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void UncheckStore(int bandCount)
        {
            this.activePath = new ActivatorStream[bandCount];
            for (int i = 0; i < bandCount; i++)
            {
                this.activePath[i] = new ActivatorStream(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte tmp;
            // Moves each pixel from byte order 0,1,2,3 to 3,0,1,2, which puts the fourth byte,
            // later treated as alpha, at position 0.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                tmp = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i + 0];
                this.bitmap[i + 0] = tmp;
            }

            // Reads alpha from byte 0, so it relies on the rotation above having run first; fully
            // opaque pixels (255) are left as they are.
            if (this.UncheckDatabase)
            {
                byte r, g, b, a;
                int tmpIfNotAlpha;

                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    a = this.bitmap[i];
                    if (a < 255)
                    {
                        // A fully transparent pixel becomes opaque white in all four bytes.
                        if (a == 0)
                        {
                            this.bitmap[i + 0] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = byte.MaxValue;
						}
						else
						{
							g = this.bitmap[i + 1];
							b = this.bitmap[i + 2];
							r = this.bitmap[i + 3];
							// Blends each colour byte onto white with alpha a. For a = 128 and a
							// byte of 200: (128*200 + 128*255) >> 8 = 58240 >> 8 = 227; for a byte
							// of 0 the result is 127.
							tmpIfNotAlpha = (256 - a) * 255;
							g = (byte)(((a * g) + tmpIfNotAlpha) >> 8);
							b = (byte)(((a * b) + tmpIfNotAlpha) >> 8);
							r = (byte)(((a * r) + tmpIfNotAlpha) >> 8);
							this.bitmap[i + 0] = byte.MaxValue;
							this.bitmap[i + 1] = g;
							this.bitmap[i + 2] = b;
							this.bitmap[i + 3] = r;
						}
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            FileCollection surface = new FileCollection(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets are relative to this surface's Bounds and in bytes. For Bounds
                    // starting at (10,20), a width of 100 and a request at (15,22), row 0 starts
                    // at ((2*100)+5)*4 = 820. The requested rectangle must lie inside this
                    // surface.
                    Array.Copy(this.bitmap, (((y - this.Bounds.Y1 + i) * this.Width) + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a to bytes 0 to 3 with no rotation, unlike what ConvertFromRgba
            // produces.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }

        internal override void DisposePane(System.IO.Stream stream)
        {
            int count = 0;
			byte[] lineBuffer = new byte[this.Width * 4];
			for (int y = 0; y < this.Height; y++)
			{
				count = y * this.Width * 4;
				for (int x = 0; x < this.Width; x++)
				{	
					// Takes source bytes 1,2,3,0, which undoes the rotation from ConvertFromRgba.
					// One reused row buffer writes Width*4 bytes per row.
					lineBuffer[x * 4 + 0] = this.bitmap[count + 1];
					lineBuffer[x * 4 + 1] = this.bitmap[count + 2];
					lineBuffer[x * 4 + 2] = this.bitmap[count + 3];
					lineBuffer[x * 4 + 3] = this.bitmap[count + 0];
					count += 4;
				}
				stream.Write(lineBuffer, 0, lineBuffer.Length);
			}
        }

        internal override bool SortEditor(int width, int height)
        {
            // True when the current buffer has room for width*height pixels at four bytes each.
            return width * height * 4 <= this.bitmap.Length;
        }

        internal override void PrintPage(object pageBuffer)
        {
            // Adopts the given array as pixel storage; anything other than a byte[] makes the cast
            // throw.
            this.bitmap = ((byte[])pageBuffer);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies one full row of Bounds.Width pixels starting at row y; count is not used to
            // limit the copy.
            int lineLength = this.Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);

            byte tmp;
            // Rotates each copied pixel from bytes 0,1,2,3 to 1,2,3,0, the same order DisposePane
            // writes.
            for (int i = offset; i < lineLength + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }
    }
}
