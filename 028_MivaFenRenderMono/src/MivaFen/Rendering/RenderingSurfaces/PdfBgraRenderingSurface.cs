using MivaFen.Render.Mono;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.RenderingSurfaces
{

    /// <summary>
    /// Represents a rendering surface in BGRA format.
    /// </summary>
    /// <typeparam name="T">Type of the pixel data. Must be of type byte or int.</typeparam>
    public class PdfBgraRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        private object bitmapData;

        /// <summary>
        /// Initializes a new instance of the PdfBgraRenderingSurface class.
        /// </summary>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        public PdfBgraRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfBgraRenderingSurface class.
        /// </summary>
        public PdfBgraRenderingSurface()
            : this(0, 0, 0, 0)
        {

        }

        internal PdfBgraRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgraRenderingSurface(T[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            // T is checked at run time because the generic constraint only requires a struct; the
            // byte and int variants wrap different base surfaces, and any other type fails here.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfBgraByteRenderingSurface(x, y, width, height);
                // The bitmap reference is cached so Bitmap can return it typed as T[] without
                // going through the base surface on each call.
                this.bitmapData = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                // The cached bitmap is passed only to the int variant; for byte the data argument
                // is ignored and a fresh buffer is allocated.
                int[] cachedBitmap = data as int[];
                baseSurface = new SolutionResolver(cachedBitmap, x, y, width, height);
                this.bitmapData = (baseSurface as SolutionResolver).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException(PaneStack.CloneDirectory(28803));
            }

            this.type = baseSurface.Type;
            this.channelCount = baseSurface.CleanSolution;
        }

        /// <summary>
        /// Gets width of the surface.
        /// </summary>
        public override int Width
        {
            get { return baseSurface.Width; }
        }

        /// <summary>
        /// Gets height of the surface.
        /// </summary>
        public override int Height
        {
            get { return baseSurface.Height; }
        }

        /// <summary>
        /// Gets pixels data of the surface.
        /// </summary>
        public T[] Bitmap
        {
            get { return bitmapData as T[]; }
        }

        internal override bool NavigateLine
        {
            get { return baseSurface.NavigateLine; }
            set { baseSurface.NavigateLine = value; }
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            baseSurface.ResolveActivity(x, y, width, height);

            // Reallocating the base surface replaces its buffer, so the cached reference must be
            // refreshed or Bitmap would keep returning the old array.
            if (typeof(T) == typeof(byte))
            {
                this.bitmapData = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.bitmapData = (baseSurface as SolutionResolver).Bitmap;
            }
        }
        internal override LineContext ExitActivity()
        {
            return baseSurface.ExitActivity();
        }

        internal override bool FindPlugin(int width, int height)
        {
            return baseSurface.FindPlugin(width, height);
        }

        internal override void CloneReference(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = Bounds.Width;
            int height = Bounds.Height;
            // Both variants hold four bytes per pixel, so a row is width * 4 bytes whether the
            // array holds bytes or ints.
            int lineLength = width * 4;
            byte temp;
            byte[] buffer = new byte[lineLength];
            if (typeof(T) == typeof(byte))
            {
                byte[] bitmap = Bitmap as byte[];

                for (int i = 0; i < height; i++)
                {
                    Buffer.BlockCopy(bitmap, i * lineLength, buffer, 0, lineLength);

                    // Byte rows are stored B,G,R,A; swapping bytes 0 and 2 writes R,G,B,A.
                    for (int j = 0; j < buffer.Length; j += 4)
                    {
                        temp = buffer[j + 2];
                        buffer[j + 2] = buffer[j];
                        buffer[j] = temp;
                    }

                    stream.Write(buffer, 0, lineLength);
                }
            }
            else
            {
                int[] bitmap = Bitmap as int[];

                for (int i = 0; i < height; i++)
                {
                    // Buffer.BlockCopy counts bytes, not elements, so the int array is addressed
                    // with the same byte offsets as the byte array.
                    Buffer.BlockCopy(bitmap, i * lineLength, buffer, 0, lineLength);

                    // Each packed int is rotated left by one byte, moving the first byte of each
                    // pixel to the end; the output order depends on the memory byte order of the
                    // platform.
                    for (int j = 0; j < buffer.Length; j += 4)
                    {
                        temp = buffer[j];
                        buffer[j] = buffer[j + 1];
                        buffer[j + 1] = buffer[j + 2];
                        buffer[j + 2] = buffer[j + 3];
                        buffer[j + 3] = temp;
                    }

                    stream.Write(buffer, 0, lineLength);
                }
            }
        }

        /// <summary>
        /// Reads processed line of data.
        /// </summary>
        /// <param name="y">Index of the image line to read.</param>
        /// <param name="buffer">Buffer to read the line; still may be NULL, if not available for the surface.</param>
        /// <param name="offset">The zero-based byte offset in the buffer at which to begin reading the line.</param>
        /// <param name="count">The amount of bytes to read.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int scanLine = Bounds.Width * 4;
            byte temp;
            if (typeof(T) == typeof(byte))
            {
                // One full row of width * 4 bytes is copied whatever count says; the buffer must
                // hold offset plus that many bytes.
                Buffer.BlockCopy(Bitmap as byte[], y * scanLine, buffer, offset, scanLine);

                for (int i = offset; i < scanLine + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
            else
            {
                Buffer.BlockCopy(Bitmap as int[], y * scanLine, buffer, offset, scanLine);

                for (int i = offset; i < scanLine + offset; i += 4)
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
}
