namespace MivaFen.Rendering.RenderingSurfaces
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Render.Uwp;

    /// <summary>
    /// Wraps a byte or int BGRA surface and forwards size, reallocation and export to it; only byte
    /// and int are accepted as T.
    /// </summary>
    public class PdfBgraRenderingSurface<T> : PdfRenderingSurface
        where T : struct
    {
        private object bitmapData;
        public PdfBgraRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfBgraRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfBgraRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal PdfBgraRenderingSurface(T[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // The type test picks the backing surface once; any T other than byte or int throws,
            // so Bitmap never holds a third element type.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfBgraByteRenderingSurface(x, y, width, height);
                bitmapData = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                // The caller's array is passed on only for int; the byte branch always allocates
                // its own buffer and ignores the bitmap argument.
                var intBitmap = bitmap as int[];
                baseSurface = new BgraIntRenderingSurface(intBitmap, x, y, width, height);
                bitmapData = (baseSurface as BgraIntRenderingSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException(MissingStringTable.NavigateProcess(30625));
            }

            // Type and channel count are copied from the backing surface so callers see its
            // layout, not a value of this wrapper.
            type = baseSurface.Type;
            channelCount = baseSurface.EditToolbar;
        }

        public override int Width
        {
            get
            {
                return baseSurface.Width;
            }
        }

        public override int Height
        {
            get
            {
                return baseSurface.Height;
            }
        }

        public T[] Bitmap
        {
            get
            {
                return bitmapData as T[];
            }
        }

        internal override bool IsNativeFormat
        {
            get
            {
                return baseSurface.IsNativeFormat;
            }

            set
            {
                baseSurface.IsNativeFormat = value;
            }
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            baseSurface.AllocateBitmap(x, y, width, height);
            if (typeof(T) == typeof(byte))
            {
                // Reallocating replaces the backing array, so the cached reference must be fetched
                // again or Bitmap would keep returning the old buffer.
                bitmapData = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                bitmapData = (baseSurface as BgraIntRenderingSurface).Bitmap;
            }
        }

        internal override RenderingSurfaceStream CreateStream()
        {
            return baseSurface.CreateStream();
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return baseSurface.CanReuseBuffer(width, height);
        }

        internal override void WriteTiffStrips(Stream output, int[] stripOffsets, int[] stripByteCounts)
        {
            // swap the red and blue channels
            var width = Bounds.Width;
            var height = Bounds.Height;
            // Both byte and int storage are treated as 4 bytes per pixel; with int storage,
            // BlockCopy offsets are still in bytes, so row i starts at i * width * 4.
            var dataWidthInBytes = width * 4;
            byte[] lineBuffer = new byte[dataWidthInBytes];

            // note that we are skipping the alpha channel
            byte t;

            if (typeof(T) == typeof(byte))
            {
                byte[] typedBitmap = Bitmap as byte[];

                for (int i = 0; i < height; i++)
                {
                    // Rows are copied into a scratch line so the red/blue swap never alters the
                    // surface itself.
                    Buffer.BlockCopy(typedBitmap, i * dataWidthInBytes, lineBuffer, 0, dataWidthInBytes);

                    for (int n = 0; n < lineBuffer.Length; n += 4)
                    {
                        t = lineBuffer[n + 2];
                        lineBuffer[n + 2] = lineBuffer[n];
                        lineBuffer[n] = t;
                    }

                    output.Write(lineBuffer, 0, dataWidthInBytes);
                }
            }
            else
            {
                int[] typedBitmap = Bitmap as int[];

                for (int i = 0; i < height; i++)
                {
                    Buffer.BlockCopy(typedBitmap, i * dataWidthInBytes, lineBuffer, 0, dataWidthInBytes);

                    // For int pixels each 4-byte group is rotated left by one byte: bytes b0 b1 b2
                    // b3 become b1 b2 b3 b0.
                    for (int n = 0; n < lineBuffer.Length; n += 4)
                    {
                        t = lineBuffer[n];
                        lineBuffer[n] = lineBuffer[n + 1];
                        lineBuffer[n + 1] = lineBuffer[n + 2];
                        lineBuffer[n + 2] = lineBuffer[n + 3];
                        lineBuffer[n + 3] = t;
                    }

                    output.Write(lineBuffer, 0, dataWidthInBytes);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // swap the red and blue channels
            var dataWidthInBytes = Bounds.Width * 4;
            byte t;

            if (typeof(T) == typeof(byte))
            {
                // Exactly one row of width * 4 bytes is copied at the offset; count is not
                // checked, so the buffer must hold offset + width * 4 bytes.
                System.Buffer.BlockCopy(Bitmap as byte[], y * dataWidthInBytes, buffer, offset, dataWidthInBytes);

                // note that we are skipping the alpha channel
                for (int i = offset; i < dataWidthInBytes + offset; i += 4)
                {
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
            }
            else
            {
                System.Buffer.BlockCopy(Bitmap as int[], y * dataWidthInBytes, buffer, offset, dataWidthInBytes);

                // note that we are skipping the alpha channel
                for (int i = offset; i < dataWidthInBytes + offset; i += 4)
                {
                    t = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = t;
                }
            }
        }
    }
}
