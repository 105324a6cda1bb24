/*
 * Stores each pixel as four bytes in a byte array of width*height*4, with the alpha byte first, as
 * ConvertFromRgba leaves it. ConvertFromRgba is the entry point for incoming data: it rotates each
 * pixel's bytes to move alpha to the front. When ChangePlugin is true, it also blends partly
 * transparent pixels toward white. OrderEditor and ReadProcessedImageLine rotate the other way, so
 * stream output and line reads come out with alpha last.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// ARGB byte array based rendering surface.
    /// </summary>
	internal class PdfArgbByteRenderingSurface : PdfByteRenderingSurface
	{
        /// <summary>
        /// Initializes a new instance of the argb byte rendering surface.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        internal PdfArgbByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the argb byte rendering surface.
        /// </summary>
        internal PdfArgbByteRenderingSurface()
        {
            // Gives an empty surface: a zero-length array and bounds (0,0,0,0).
            AllocatePartition(0, 0, 0, 0);
        }

        internal PdfArgbByteRenderingSurface(int x, int y, int width, int height)
        {
            AllocatePartition(x, y, width, height);
        }

        #region [=== PdfRenderingSurface internals ===]

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void OpenRegistry(int count)
        {
            // Fills wrapperMap with count DialogDesigner objects, each bound to this surface.
            this.wrapperMap = new DialogDesigner[count];
            for (int i = 0; i < count; i++)
            {
                wrapperMap[i] = new DialogDesigner(this);
            }
        }

        #endregion

        #region [=== RenderingSurface overrides ===]

        public override void ConvertFromRgba()
        {
            byte a = 0;
            byte r = 0;
            byte g = 0;
            byte b = 0;
            int blend = 0;

            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Rotates each pixel right by one byte, so bytes 10,20,30,40 become 40,10,20,30
                // and the fourth byte moves to the front. This runs every time, whatever
                // ChangePlugin says.
                a = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = a;                
            }
            
			// The optional second pass reads alpha from byte 0, where the rotation just put it.
			if (ChangePlugin  == true)
			{
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                a = bitmap[i];
                if (a < 255)
                {
                    if (a == 0)
                    {
						// Alpha 0 becomes opaque white, with all four bytes set to 255.
						bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                    }
                    else
                    {						
                        r = bitmap[i + 1];
                        g = bitmap[i + 2];
                        b = bitmap[i + 3];
                        // Blends bytes 1 to 3 toward 255 by alpha/256 and keeps them in place;
                        // alpha 192 turns 0 into (0+16320)>>8 = 63. Byte 0 is then set to 255.
                        blend = (256 - a) * 255;
                        g = (byte)((a * g + blend) >> 8);
                        b = (byte)((a * b + blend) >> 8);
                        r = (byte)((a * r + blend) >> 8);

                        bitmap[i] = 255;
                        bitmap[i + 1] = r;
                        bitmap[i + 2] = g;
                        bitmap[i + 3] = b;
                    }
                }
            }
		}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbByteRenderingSurface result = new PdfArgbByteRenderingSurface(x, y, width, height);

            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // Row offsets are pixel offsets times four; the rectangle must lie inside this
                    // surface's bounds.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                // Writes the arguments in r, g, b, a order into bytes 0 to 3 of each pixel.
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void OrderEditor(System.IO.Stream argument)
        {
            int index = 0;
            byte[] rgb = new byte[4 * Width];
            for (int i = 0; i < Height; i++)
            {
                index = 4 * i * Width;
                for (int j = 0; j < Width; j++)
                {
                    // Output bytes are source bytes 1, 2, 3, then 0, which undoes
                    // ConvertFromRgba's rotation. One row is written per stream call.
                    rgb[4 * j] = bitmap[index + 1];
                    rgb[4 * j + 1] = bitmap[index + 2];
                    rgb[4 * j + 2] = bitmap[index + 3];
                    rgb[4 * j + 3] = bitmap[index];
                    index += 4;
                }
                argument.Write(rgb, 0, rgb.Length);
            }
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            // True when an x-by-y area fits at four bytes per pixel.
            return x * y * 4 <= this.bitmap.Length;
        }

        internal override void ConnectMemory(object handle)
        {
            // Swaps in a new array without changing Bounds; anything other than a byte[] fails the
            // cast.
            this.bitmap = (byte[])handle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineLength = this.Bounds.Width * 4;

            // Copies row y, which is the Bounds width times four bytes, into the buffer at offset.
            Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);

            byte c;

            for (int i = offset; i < lineLength + offset; i += 4)
            {
                // Rotates each copied pixel left by one byte, giving the same order that
                // OrderEditor writes.
                c = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = c;
            }
        }

        #endregion
    }
}
