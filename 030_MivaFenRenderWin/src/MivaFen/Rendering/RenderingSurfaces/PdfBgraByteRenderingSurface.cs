/*
 * Holds each pixel as four consecutive bytes in a byte array of width*height*4, with the alpha
 * byte fourth. AllocatePartition sets that array, the four-channel count, the BgraByte type and
 * Bounds in one step. The ConvertFrom methods rework the bytes in place when pixel data arrives in
 * another order. When ChangePlugin is true, they also flatten alpha by blending colour toward 255.
 * OrderEditor and ReadProcessedImageLine hand out rows with bytes 0 and 2 of each pixel swapped,
 * and ConvertToSoftMask reduces the surface to one byte per pixel.
 */
using System;
using System.ComponentModel;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// BGRA byte array based rendering surface.
    /// </summary>
	public class PdfBgraByteRenderingSurface : PdfByteRenderingSurface
	{
        /// <summary>
        /// Initializes a new instance of the bgra byte rendering surface.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public PdfBgraByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {

        }

        /// <summary>
        /// Initializes a new instance of the bgra byte rendering surface.
        /// </summary>
        public PdfBgraByteRenderingSurface()
        {
            // Gives an empty surface with a zero-length array and bounds (0,0,0,0).
            AllocatePartition(0, 0, 0, 0);
        }

        internal PdfBgraByteRenderingSurface(int x, int y, int width, int height)
        {
            AllocatePartition(x, y, width, height);
        }

        #region [=== PdfRenderingSurface internals ===]

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // A new array is all zero, so each pixel starts with alpha 0.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraByte;
            this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void OpenRegistry(int count)
        {
            // Builds count DialogDesigner objects, each bound to this surface, and stores them in
            // wrapperMap, replacing any earlier set.
            this.wrapperMap = new DialogDesigner[count];
            for (int i = 0; i < count; i++)
            {
                wrapperMap[i] = new DialogDesigner(this);
            }
        }

		#endregion

        #region [=== RenderingSurface overrides ===]

        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            // Only the low 24 bits of argb are used, laid out as bits 0–7, 8–15 and 16–23 to match
            // the first three bytes of a pixel. For example, 0xFF112233 gives 0x33, 0x22, 0x11.
            byte[] bgra = new byte[] { (Byte)((argb) & 255), (Byte)((argb >> 8) & 255), (Byte)((argb >> 16) & 255) };

            for (int i = 0; i < this.Width * this.Height * 4; i += 4)
            {
                // Pixels with alpha 0 keep their colour bytes, and every pixel keeps its alpha
                // byte.
                if (this.bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(bgra, 0, this.bitmap, i, 3);
                }
            }
        }

        public override void ConvertFromBgra()
        {
            // Without ChangePlugin the bytes are kept as they are, since the layout already
            // matches.
            if (ChangePlugin == true)
            {
                byte a = 0;
                byte r = 0;
                byte g = 0;
                byte b = 0;
                int blend = 0;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // A fully transparent pixel becomes opaque white, with all four bytes
                            // set to 255.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            b = bitmap[i];
                            r = bitmap[i + 1];
                            g = bitmap[i + 2];
                            // Partly transparent pixels are blended toward 255 by alpha/256: alpha
                            // 64 turns 100 into (6400+48960)>>8 = 216. The three colour bytes keep
                            // their places and alpha is set to 255; opaque pixels skip this block.
                            blend = (256 - a) * 255;
                            g = (byte)((a * g + blend) >> 8);
                            b = (byte)((a * b + blend) >> 8);
                            r = (byte)((a * r + blend) >> 8);
                            bitmap[i] = b;
                            bitmap[i + 1] = r;
                            bitmap[i + 2] = g;
                            bitmap[i + 3] = 255;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns pixels stored with red first into this surface's order by swapping bytes 0 and 2
        /// of each pixel.
        /// </summary>
        public override void ConvertFromRgba()
        {
            if (ChangePlugin == true)
            {
                byte a = 0;
                byte r = 0;
                byte g = 0;
                byte b = 0;
                int blend = 0;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // With ChangePlugin, transparent pixels become opaque white, as in
                            // ConvertFromBgra.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            r = bitmap[i];
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];
                            blend = (256 - a) * 255;
                            // Blends as ConvertFromBgra does, then writes the byte read from
                            // position 0 into position 2 and the reverse, so the swap and the
                            // blend happen in one pass.
                            b = (byte)((a * b + blend) >> 8);
                            g = (byte)((a * g + blend) >> 8);
                            r = (byte)((a * r + blend) >> 8);
                            bitmap[i] = b;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = r;
                            bitmap[i + 3] = 255;
                        }
                    }
                    else
                    {
                        // Opaque pixels only need the swap.
                        b = bitmap[i];
                        bitmap[i] = bitmap[i + 2];
                        bitmap[i + 2] = b;
                    }
                }

                // Returning here stops the plain swap below from running a second time and undoing
                // the one just done.
                return;
            }

            // Without ChangePlugin every pixel gets only the swap, with alpha unchanged.
            byte d = 0;
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                d = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = d;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraByteRenderingSurface result = new PdfBgraByteRenderingSurface(x, y, width, height);

            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // Uses the same row arithmetic as the int surfaces, scaled by four bytes per
                    // pixel; the requested rectangle must lie inside this surface's bounds.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the arguments in r, g, b, a order into bytes 0 to 3 of each pixel.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void OrderEditor(System.IO.Stream argument)
        {
            int index = 0;
            // One row buffer of Width*4 bytes is reused for every row.
            byte[] rgb = new byte[4 * Width];
            for (int i = 0; i < Height; i++)
            {
                index = 4 * i * Width;
                for (int j = 0; j < Width; j++)
                {
                    // Output byte 0 takes source byte 2 and output byte 2 takes source byte 0;
                    // bytes 1 and 3 stay in place.
                    rgb[4 * j + 2] = bitmap[index];
                    rgb[4 * j + 1] = bitmap[index + 1];
                    rgb[4 * j + 0] = bitmap[index + 2];
                    rgb[4 * j + 3] = bitmap[index + 3];
                    index += 4;
                }
                // Each row is written as soon as it is built, giving Height writes of Width*4
                // bytes each.
                argument.Write(rgb, 0, rgb.Length);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface result = new PdfGray8RenderingSurface(this.X, this.Y, this.Width, this.Height);

            if (luminosity == true)
            {
                for (int i = 0; i < result.Bitmap.Length; i++)
                {
                    // Luminosity is the integer mean of the three colour bytes; otherwise the mask
                    // takes byte 3. Entry i comes from the pixel starting at byte i*4.
                    result.Bitmap[i] = (byte)(((this.bitmap[i * 4 + 2]) + (this.bitmap[i * 4 + 1]) + (this.bitmap[i * 4 + 0])) / 3);
                }
            }
            else
            {
                for (int i = 0; i < result.Bitmap.Length; i++)
                {
                    result.Bitmap[i] = this.bitmap[i * 4 + 3];
                }
            }

            return result;
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            // Tells whether an x-by-y area fits in the current array at four bytes per pixel.
            return x * y * 4  <= this.bitmap.Length;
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

            byte b;

            // Swapping bytes 0 and 2 of each copied pixel gives the same order that OrderEditor
            // writes.
            for (int i = offset; i < lineLength + offset; i += 4)
            {
                b = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = b;
            }
        }

        #endregion
    }
}
