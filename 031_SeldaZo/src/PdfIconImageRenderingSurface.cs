/*
 * Color surface with four bytes per pixel in one flat array. ConvertFromRgba rotates each pixel's
 * bytes so the last one moves to the front, and, when DisposeTextFile is set, flattens partly
 * transparent pixels onto white. AddPackage and ReadProcessedImageLine rotate the other way,
 * moving the first byte to the end, as they produce output. Because the two rotations undo each
 * other, a pixel converted in and read out comes back in its original byte order. Every
 * constructor goes through AddRegistry, so each instance is marked as having alpha.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Represents ARGB color icon image rendering surface.
    /// </summary>
    internal class PdfIconImageRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes new instance of icon image rendering surface.
        /// </summary>
        internal PdfIconImageRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {

        }

        /// <summary>
        /// Initializes new instance of empty icon image rendering surface.
        /// </summary>
        internal PdfIconImageRenderingSurface()
        {   
            AddRegistry(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new instance of icon image rendering surface.
        /// </summary>
        internal PdfIconImageRenderingSurface(int x, int y, int width, int height)
        {
            AddRegistry(x, y, width, height); 
        }

        internal override void AddRegistry(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // Four bytes per pixel; the capacity and copy methods below all use that same factor.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new Rendering.Core.BoundingBox(x, y, (x + width), (y + height));
        }

        internal override void PrintToolbar(int count)
        {
            // Replaces any earlier array with count FunctionSite objects, each bound to this
            // surface.
            this.parentLock = new FunctionSite[count];

            for (int i = 0; i < count; i++)
            {
                parentLock[i] = new FunctionSite(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte tmp;
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Rotates right by one byte: a pixel stored as (10,20,30,40) becomes
                // (40,10,20,30).
                tmp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = tmp;
            }

            // The second pass runs only when DisposeTextFile is true and treats byte 0, now the
            // former last byte, as alpha.
            if (DisposeTextFile)
            {
                byte g;
                byte b;
                byte a;
                byte r;
                int f;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i];

                    if (a != 255)
                    {
                        if (a == 0)
                        {
                            // A fully transparent pixel becomes all 255, meaning opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];
                            r = bitmap[i + 3];
                            // Blends each color byte with white using the alpha: with a=128 and a
                            // byte of 100, (128*100 + 128*255)>>8 = 177. Alpha is then set to 255,
                            // so after this pass every pixel is opaque.
                            f = (256 - a) * 255;
                            g = (byte)((a * g + f) >> 8);
                            b = (byte)((a * b + f) >> 8);
                            r = (byte)((a * r + f) >> 8);
                            bitmap[i] = (byte)255;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = r;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var res = new PdfIconImageRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Same offset rule as the gray surface, but with 4 bytes per pixel; the
                    // requested rectangle must lie inside this surface's bounds, or Array.Copy
                    // throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, res.bitmap, i * width * 4, width * 4);
                }
            }

            return res;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the four arguments into byte positions 0 to 3 of every pixel in the order r,
            // g, b, a, without any rotation.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void AddPackage(Stream stream)
        {
            int srcpos = 0;
            // One row buffer is reused for every row, and each pass fills all Width*4 bytes of it.
            byte[] lineBytes = new byte[4 * Width];
            int position;
            for (int y = 0; y < Height; y++)
            {
                srcpos = 4 * y * Width;
                position = 0;
                for (int x = 0; x < Width; x++)
                {
                    // Moves byte 0 to the end of each pixel, so stored (40,10,20,30) is written as
                    // (10,20,30,40).
                    lineBytes[position] = bitmap[srcpos + 1];
                    lineBytes[position + 1] = bitmap[srcpos + 2];
                    lineBytes[position + 2] = bitmap[srcpos + 3];
                    lineBytes[position + 3] = bitmap[srcpos];
                    srcpos += 4;
                    position += 4;
                }
                stream.Write(lineBytes, 0, lineBytes.Length);
            }
        }

        internal override bool BatchBuildProject(int width, int height)
        {
            // True when the current buffer can hold width×height pixels at four bytes each.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void OrderMenu(object data)
        {
            // The cast throws InvalidCastException when data is not a byte array. The array
            // reference is kept as it is, so the caller and the surface share the same pixel
            // memory.
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Always copies one whole row of Bounds.Width*4 bytes from row y; count does not limit
            // the copy.
            int length = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);       
            byte b;
            for (int i = offset; i < length + offset; i += 4)
            {
                // Rotates left by one byte, undoing ConvertFromRgba: (40,10,20,30) becomes
                // (10,20,30,40).
                b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
