/*
 * Wraps an inner surface chosen by the element type T, either byte or int, and forwards sizing,
 * state and conversion calls to it. It keeps a reference to that surface's pixel array so that
 * Bitmap can return it typed as T[]. The reference is set in the constructor and read again in
 * ListCondition, so any path that reallocates the inner surface's storage must go through
 * ListCondition or Bitmap goes stale. CleanBuilder and ReadProcessedImageLine read the array row
 * by row and reorder the four bytes of each pixel before handing them out. Each element type gets
 * its own reordering.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfArgbRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Typed as object so one field can hold either a byte[] or an int[]; Bitmap casts it back
        /// with as, which yields null instead of throwing if the cast does not match.
        /// </summary>
        private object firstWindow;

        /// <summary>
        /// Chains through the four-int constructor with an origin of 0,0, and from there into the
        /// array constructor with a null array.
        /// </summary>
        public PdfArgbRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfArgbRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfArgbRenderingSurface(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
            : this(null, logPosition, managerInitialized, pathHeader, firstWindow)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfArgbRenderingSurface(T[] logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            hasAlphaChannel = true;
            // T picks the inner surface: byte builds a ViewContext, which never receives the array
            // argument, and int builds a PdfArgbIntRenderingSurface around that array; any other T
            // throws before baseSurface is set, so only these two instantiations can be
            // constructed.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new Render.Wpf.ViewContext(managerInitialized, pathHeader, firstWindow, lockMap);
                this.firstWindow = ((Render.Wpf.ViewContext)baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] array = logPosition as int[];
                baseSurface = new PdfArgbIntRenderingSurface(array, managerInitialized, pathHeader, firstWindow, lockMap);
                this.firstWindow = ((PdfArgbIntRenderingSurface)baseSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException(Render.Wpf.DomainResolver.SearchEditor(31594));
            }
            // Type and channel count are copied once from the inner surface here; ListCondition
            // does not refresh them.
            type = baseSurface.Type;
            channelCount = baseSurface.ReduceNode;
        }

        public override int Width { get { return baseSurface.Width; } }

        public override int Height { get { return baseSurface.Height; } }

        public T[] Bitmap
        {
            get
            {
                return firstWindow as T[];
            }
        }

        internal override bool CleanContext
        {
            get
            {
                return baseSurface.CleanContext;
            }
            set
            {
                baseSurface.CleanContext = value;
            }
        }

        internal override void ListCondition(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            // The reset must run first, because it can replace the inner bitmap that the lines
            // below cache.
            baseSurface.ListCondition(logPosition, managerInitialized, pathHeader, firstWindow);
            if (typeof(T) == typeof(byte))
            {
                this.firstWindow = ((Render.Wpf.ViewContext)baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.firstWindow = ((PdfArgbIntRenderingSurface)baseSurface).Bitmap;
            }
        }

        internal override Render.Wpf.VectorCollection OrderContext()
        {
            return baseSurface.OrderContext();
        }

        internal override bool UpdateWindow(int logPosition, int managerInitialized)
        {
            return baseSurface.UpdateWindow(logPosition, managerInitialized);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            return baseSurface.ConvertToSoftMask(luminosity);
        }

        internal override void CleanBuilder(Stream logPosition, int[] managerInitialized, int[] pathHeader)
        {
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;
            // Four bytes per pixel, so a width of 10 gives 40-byte rows; Buffer.BlockCopy counts
            // offsets in bytes, so i * stride addresses row i in both the byte[] and the int[]
            // case.
            int stride = width * 4;

            byte temp;
            // A single row-sized scratch buffer is reused for every row, so the extra memory is
            // one row however tall the image is.
            byte[] buffer = new byte[stride];

            if (typeof(T) == typeof(byte))
            {
                byte[] data = this.Bitmap as byte[];
                for (int i = 0; i < height; i++)
                {
                    Buffer.BlockCopy(data, i * stride, buffer, 0, stride);

                    // Rotates each pixel's bytes left by one: b0 b1 b2 b3 becomes b1 b2 b3 b0,
                    // moving the first byte to the end.
                    for (int j = 0; j < stride; j += 4)
                    {
                        temp = buffer[j];
                        buffer[j] = buffer[j + 1];
                        buffer[j + 1] = buffer[j + 2];
                        buffer[j + 2] = buffer[j + 3];
                        buffer[j + 3] = temp;
                    }
                    logPosition.Write(buffer, 0, stride);
                }
            }
            else
            {
                int[] data = this.Bitmap as int[];
                for (int i = 0; i < height; i++)
                {
                    Buffer.BlockCopy(data, i * stride, buffer, 0, stride);

                    // Swaps bytes 0 and 2 of each int's in-memory image and leaves bytes 1 and 3
                    // alone; on a little-endian machine an int with alpha in the top byte lies as
                    // B G R A, so this gives R G B A.
                    for (int j = 0; j < buffer.Length; j += 4)
                    {
                        temp = buffer[j + 2];
                        buffer[j + 2] = buffer[j];
                        buffer[j] = temp;
                    }
                    logPosition.Write(buffer, 0, stride);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies row y, width * 4 bytes, into buffer starting at offset, then applies the same
            // per-pixel reordering CleanBuilder uses for this T; buffer must hold at least offset
            // + width * 4 bytes or BlockCopy throws.
            int packetLength = Bounds.Width * 4;
            byte temp;

            if (typeof(T) == typeof(byte))
            {
                Buffer.BlockCopy(Bitmap as byte[], y * packetLength, buffer, offset, packetLength);
                for (int i = offset; i < packetLength + offset; i += 4)
                {
                    temp = buffer[i + 0];
                    buffer[i + 0] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = temp;
                }
            }
            else
            {
                Buffer.BlockCopy(Bitmap as int[], y * packetLength, buffer, offset, packetLength);
                for (int i = offset; i < packetLength + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 0];
                    buffer[i + 0] = temp;
                }
            }
        }
    }
}
