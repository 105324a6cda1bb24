/*
 * Holds a four-byte-per-pixel image in one flat byte array, row by row from the top-left of
 * Bounds. ConvertFromRgba rotates each pixel's bytes so that alpha comes first. When
 * IsNativeFormat is set, it also flattens the pixels onto an opaque white background. WriteRaw and
 * ReadProcessedImageLine undo the rotation as they copy pixels out. CreateCompatibleSurface cuts a
 * sub-rectangle into a new surface of the same kind. CreateRenderers builds worker records that
 * all point back at this surface.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Byte surface with four bytes per pixel. Pixels are kept as ARGB once ConvertFromRgba has
    /// run, and ReadProcessedImageLine and WriteRaw turn them back to RGBA when reading out.
    /// </summary>
    internal class ArgbByteRenderingSurface : PdfByteRenderingSurface
    {
        // Constructor

        internal ArgbByteRenderingSurface(Int32 width, Int32 height) : this(0, 0, width, height) { /**/ }

        internal ArgbByteRenderingSurface()
        {
            // An empty surface at the origin: zero-length array and a zero-size box.
            AllocateBitmap(0, 0, 0, 0);
        }

        internal ArgbByteRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            AllocateBitmap(x, y, width, height);
        }

        // Methods

        internal override void AllocateBitmap(Int32 x, int y, Int32 width, Int32 height)
        {
            hasAlphaChannel = true;
            // Four bytes per pixel, so a 10 by 3 surface takes 120 bytes.
            bitmap = new Byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            // The box stores corners, so the far corner is the origin plus the size.
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CreateRenderers(Int32 length)
        {
            // Replaces any earlier renderer array; every entry is bound to this same surface.
            this.renderers = new PdfByteRenderingWorkerThreadInfo[length];

            for (Int32 i = 0; i < length; i++)
            {
                this.renderers[i] = new PdfByteRenderingWorkerThreadInfo(this);
            }
        }

        public override void ConvertFromRgba()
        {
            Byte temp;

            // The bitmap is in RGBA format; move the alpha
            // channel in front of each pixel to get ARGB.
            for (Int32 i = 0; i < bitmap.Length; i += 4)
            {
                // Rotates R,G,B,A into A,R,G,B; for example the bytes 10,20,30,200 become
                // 200,10,20,30.
                temp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }

            // Blending runs only after the rotation, so alpha is always read from the first byte
            // of each pixel.
            if (IsNativeFormat)
            {
                Byte r, g, b, a;

                // blend the pixels with a white background.
                for (Int32 i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i];

                    // Opaque pixels already match the white-blended result.
                    if (a == 0xFF)
                    {
                        continue;
                    }
                    else if (a == 0)
                    {
                        // A fully transparent pixel blends to pure opaque white.
                        bitmap[i] = 0xFF;
                        bitmap[i + 1] = 0xFF;
                        bitmap[i + 2] = 0xFF;
                        bitmap[i + 3] = 0xFF;
                    }
                    else
                    {
                        // The same formula is applied to all three colour bytes, which are written
                        // back to the positions they were read from, so the local names do not
                        // change the result.
                        g = bitmap[i + 1];
                        r = bitmap[i + 2];
                        b = bitmap[i + 3];

                        // Weights each channel by a/256 and white by (256-a)/256. For example,
                        // a=128 turns channel 0 into (0+32640)>>8=127 and channel 255 into
                        // (32640+32640)>>8=255. The largest sum, 65280, still fits a byte after
                        // the shift.
                        Int32 alphaOperand = ((256 - a) * 0xFF);
                        g = (Byte)((a * g + alphaOperand) >> 8);
                        r = (Byte)((a * r + alphaOperand) >> 8);
                        b = (Byte)((a * b + alphaOperand) >> 8);

                        // After blending, every pixel is opaque.
                        bitmap[i] = 0xFF;
                        bitmap[i + 1] = g;
                        bitmap[i + 2] = r;
                        bitmap[i + 3] = b;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(Int32 x, Int32 y, Int32 width, Int32 height, Boolean copyData)
        {
            // The new surface takes the requested origin, so its Bounds line up with this one.
            ArgbByteRenderingSurface surface = new ArgbByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (Int32 ly = 0; ly < height; ly++)
                {
                    // Source rows are found relative to this surface's Bounds, in bytes. With
                    // Bounds at 0,0, Width 100, x=10 and y=5, the first row starts at
                    // (5*100+10)*4=2040. A rectangle reaching outside the bitmap makes Array.Copy
                    // throw.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + ly) * Width + (x - Bounds.X1)) * 4, surface.bitmap, ly * width * 4, width * 4);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Byte r, Byte g, Byte b, Byte a)
        {
            // Fills every pixel with the four bytes in argument order; an empty bitmap is left as
            // it is.
            for (Int32 i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void WriteRaw(Stream stream)
        {
            Int32 offset = 0;
            // One row buffer is reused for every row, so the stream receives Height blocks of
            // 4*Width bytes.
            Byte[] temp = new Byte[4 * Width];
            Int32 i;

            for (Int32 y = 0; y < Height; y++)
            {
                offset = 4 * y * Width;

                for (i = 0; i < Width; i++)
                {
                    // Writes the source bytes 1,2,3 and then 0, turning A,R,G,B back into R,G,B,A.
                    temp[4 * i + 0] = bitmap[offset + 1];
                    temp[4 * i + 1] = bitmap[offset + 2];
                    temp[4 * i + 2] = bitmap[offset + 3];
                    temp[4 * i + 3] = bitmap[offset];

                    offset += 4;
                }

                stream.Write(temp, 0, temp.Length);
            }
        }

        internal override Boolean CanReuseBuffer(int width, int height)
        {
            // Reuse is allowed whenever the existing array is at least large enough; for example,
            // 10 by 10 needs 400 bytes.
            Boolean valid = width * height * 4 <= bitmap.Length;
            return valid;
        }

        internal override void SetBitmap(Object data)
        {
            // Adopts the given array as the pixel store; anything other than Byte[] makes the cast
            // throw InvalidCastException.
            bitmap = (Byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(Int32 y, Byte[] buffer, Int32 offset, Int32 count)
        {
            // y counts rows from the top of the bitmap, and each row is Bounds.Width*4 bytes.
            Int32 length = Bounds.Width * 4;

            // Copy the line of the rendered ARGB bitmap.
            Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

            //Convert ARGB to RGBA in place.
            Byte temp;

            // Moves each pixel's first byte to the end, so 200,10,20,30 becomes 10,20,30,200.
            for (Int32 i = offset; i < length + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
