using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Wrapper that delegates to a byte-backed or int-backed inner surface chosen by T; any other T
    /// makes the constructor throw.
    /// </summary>
    public class PdfArgbRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Holds the inner surface's array itself, so writes through Bitmap reach baseSurface.
        /// </summary>
        private object bitmap;

        #region Constructors

        public PdfArgbRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfArgbRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfArgbRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal PdfArgbRenderingSurface(T[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;

            if (typeof (T) == typeof (byte))
            {
                this.baseSurface = new ArgbByteRenderingSurface(x, y, width, height);
                this.bitmap = ((ArgbByteRenderingSurface)this.baseSurface).Bitmap;
            }
            else if (typeof (T) == typeof (int))
            {
                // The as-cast gives null when T is not int, and the inner surface then allocates
                // its own buffer. The byte branch ignores any array passed in.
                int[] temp = bitmap as int[];
                this.baseSurface = new PdfArgbIntRenderingSurface(temp, x, y, width, height);
                this.bitmap = ((PdfArgbIntRenderingSurface)this.baseSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException(MissingStringTable.NavigateProcess(30625));
            }

            this.type = this.baseSurface.Type;
            // Channel count is taken from the inner surface so the wrapper reports the same
            // layout.
            this.channelCount = this.baseSurface.EditToolbar;
        }

        #endregion

        #region Properties

        public override int Width { get { return this.baseSurface.Width; } }

        public override int Height { get { return this.baseSurface.Height; } }

        /// <summary>
        /// Returns null if the stored array's element type does not match T.
        /// </summary>
        public T[] Bitmap { get { return this.bitmap as T[]; } }

        internal override bool IsNativeFormat
        {
            get { return this.baseSurface.IsNativeFormat; }
            set { this.baseSurface.IsNativeFormat = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Re-reads the inner array after the reset, because AllocateBitmap replaces the buffer and the
        /// cached reference would otherwise go stale.
        /// </summary>
        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            this.baseSurface.AllocateBitmap(x, y, width, height);

            if (typeof(T) == typeof(byte))
            {
                this.bitmap = ((ArgbByteRenderingSurface)this.baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.bitmap = ((PdfArgbIntRenderingSurface)this.baseSurface).Bitmap;
            }
        }

        internal override RenderingSurfaceStream CreateStream()
        {
            return this.baseSurface.CreateStream();
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return this.baseSurface.CanReuseBuffer(width, height);
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            return this.baseSurface.ConvertToSoftMask(luminosity);
        }

        /// <summary>
        /// Writes rows to the stream: byte buffers get each pixel rotated left by one byte, int
        /// buffers get bytes 0 and 2 swapped.
        /// </summary>
        internal override void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;
            int pixels = 4 * width;

            if (typeof(T) == typeof(byte))
            {
                byte[] temp = this.Bitmap as byte[];
                byte[] line = new byte[pixels];
                byte swap;

                for (int index = 0; index < height; index++)
                {
                    Buffer.BlockCopy(temp, index * pixels, line, 0, pixels);
                    for (int pixel = 0; pixel < pixels; pixel += 4)
                    {
                        swap = line[pixel];
                        line[pixel] = line[pixel + 1];
                        line[pixel + 1] = line[pixel + 2];
                        line[pixel + 2] = line[pixel + 3];
                        line[pixel + 3] = swap;
                    }
                    stream.Write(line, 0, pixels);
                }
            }
            else
            {
                int[] temp = this.Bitmap as int[];
                byte[] line = new byte[pixels];
                byte swap;

                for (int index = 0; index < height; index++)
                {
                    // Buffer.BlockCopy offsets count bytes, so row index times 4*width addresses
                    // whole pixels in the int array.
                    Buffer.BlockCopy(temp, index * pixels, line, 0, pixels);
                    for (int pixel = 0; pixel < line.Length; pixel += 4)
                    {
                        swap = line[pixel + 2];
                        line[pixel + 2] = line[pixel];
                        line[pixel] = swap;
                    }
                    stream.Write(line, 0, pixels);
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int pixels = Bounds.Width*4;
            byte swap;

            if (typeof (T) == typeof (byte))
            {
                Buffer.BlockCopy(this.Bitmap as byte[], y*pixels, buffer, offset, pixels);

                for (int index = offset; index < pixels + offset; index += 4)
                {
                    swap = buffer[index];
                    buffer[index] = buffer[index + 1];
                    buffer[index + 1] = buffer[index + 2];
                    buffer[index + 2] = buffer[index + 3];
                    buffer[index + 3] = swap;
                }
            }
            else
            {
                Buffer.BlockCopy(this.Bitmap as int[], y*pixels, buffer, offset, pixels);

                for (int index = offset; index < pixels + offset; index += 4)
                {
                    swap = buffer[index + 2];
                    buffer[index + 2] = buffer[index];
                    buffer[index] = swap;
                }
            }
        }

        #endregion
    }
}
