/*
 * Does the same job as the ARGB wrapper for BGRA storage. T selects either a byte-backed
 * PdfBgraByteRenderingSurface or an int-backed IconTable, and calls are forwarded to that surface.
 * The inner pixel array is cached as an object so that Bitmap can return it as T[]. ListCondition
 * resets the inner surface and then reads the cache again, which keeps Bitmap pointing at the live
 * array. CleanBuilder and ReadProcessedImageLine export with the opposite byte reorderings to the
 * ARGB wrapper: a swap of bytes 0 and 2 for byte storage, and a one-byte left rotation for int
 * storage.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBgraRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Written only in the constructor and in ListCondition; Bitmap reads it through an as cast
        /// to T[].
        /// </summary>
        private object firstWindow;

        /// <summary>
        /// Chains through the four-int constructor at origin 0,0 and then into the array
        /// constructor with a null array.
        /// </summary>
        public PdfBgraRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfBgraRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfBgraRenderingSurface(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
            : this(null, logPosition, managerInitialized, pathHeader, firstWindow)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgraRenderingSurface(T[] logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            hasAlphaChannel = true;
            // Only byte and int are accepted; the array argument reaches only the int-backed
            // surface, and any other T throws ArgumentOutOfRangeException.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfBgraByteRenderingSurface(managerInitialized, pathHeader, firstWindow, lockMap);
                this.firstWindow = ((PdfBgraByteRenderingSurface)baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] array = logPosition as int[];
                baseSurface = new SeldaZo.IconTable(array, managerInitialized, pathHeader, firstWindow, lockMap);
                this.firstWindow = ((SeldaZo.IconTable)baseSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException(Render.Wpf.DomainResolver.SearchEditor(31594));
            }
            // Copied once at construction; a later reset of the inner surface does not update
            // these fields.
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
            // Must come before the cache refresh, since the reset may allocate a new inner bitmap.
            baseSurface.ListCondition(logPosition, managerInitialized, pathHeader, firstWindow);
            if (typeof(T) == typeof(byte))
            {
                this.firstWindow = ((PdfBgraByteRenderingSurface)baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.firstWindow = ((SeldaZo.IconTable)baseSurface).Bitmap;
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

        internal override void CleanBuilder(Stream logPosition, int[] managerInitialized, int[] pathHeader)
        {
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;
            // Four bytes per pixel; BlockCopy offsets are in bytes, so i * stride addresses row i
            // whether the storage is byte[] or int[].
            int stride = width * 4;

            byte temp;
            byte[] buffer = new byte[stride];

            if (typeof(T) == typeof(byte))
            {
                byte[] data = this.Bitmap as byte[];
                for (int i = 0; i < height; i++)
                {
                    Buffer.BlockCopy(data, i * stride, buffer, 0, stride);

                    // Swaps bytes 0 and 2 of each pixel, turning B G R A into R G B A while green
                    // and alpha stay in place.
                    for (int j = 0; j < buffer.Length; j += 4)
                    {
                        temp = buffer[j + 2];
                        buffer[j + 2] = buffer[j];
                        buffer[j] = temp;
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

                    // Rotates each int's four in-memory bytes left by one, so b0 b1 b2 b3 becomes
                    // b1 b2 b3 b0.
                    for (int j = 0; j < buffer.Length; j += 4)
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
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Fills buffer from offset with row y, width * 4 bytes, then applies the reordering
            // CleanBuilder uses for this T; for a width of 3 and an offset of 8 it writes bytes 8
            // to 19.
            int packetLength = Bounds.Width * 4;
            byte temp;
            if (typeof(T) == typeof(byte))
            {
                Buffer.BlockCopy(Bitmap as byte[], y * packetLength, buffer, offset, packetLength);
                for (int i = offset; i < packetLength + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 0];
                    buffer[i + 0] = temp;
                }
            }
            else
            {
                Buffer.BlockCopy(Bitmap as int[], y * packetLength, buffer, offset, packetLength);
                for (int i = offset; i < packetLength + offset; i += 4)
                {
                    temp = buffer[i + 0];
                    buffer[i + 0] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = temp;
                }
            }
        }
    }
}
