using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Provides RGBA rendering surface with premultiplied alpha.
    /// In general, this class provides 32bit rendering surface with 32bit integer array of pixels
    /// or byte array with pixels.
    /// </summary>
    /// <typeparam name="T">byte or int</typeparam>
   public class PdfRgbaRenderingSurface<T> : PdfRenderingSurface
       where T: struct
   {
       /// <summary>
       /// Surface bitmap. Bitmap is an array in byte or in int format,
       /// depending on type of this rendering surface.
       /// </summary>
       private object bitmap;
        
       /// <summary>
       /// Constructor, which creates surface with specified sizes.
       /// </summary>
       /// <param name="width">Surface width.</param>
       /// <param name="height">Surface height.</param>
       public PdfRgbaRenderingSurface(int width, int height) : this(0, 0, width, height) { }

       /// <summary>
       /// Creates surface with size 0x0. Size can be set upon creation by calling SetSize() method.
       /// </summary>
       public PdfRgbaRenderingSurface() : this(0, 0, 0, 0) { }

       internal PdfRgbaRenderingSurface(int x, int y, int width, int height)
           : this(null, x, y, width, height) { }

       /// <summary>
       /// T must be byte or int; anything else throws. Pixels live in baseSurface, created here
       /// according to T, and this object caches that surface's array.
       /// </summary>
       [EditorBrowsableAttribute(EditorBrowsableState.Never)]
       internal PdfRgbaRenderingSurface(T[] data, int x, int y, int width, int height)
       {
           hasAlphaChannel = true;

           if (typeof(T) == typeof(byte))
           {
               // The byte path always allocates its own array. A supplied buffer is used only when
               // T is int.
               baseSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);
               bitmap = (baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
           }
           else if (typeof(T) == typeof(int))
           {
               int[] buffer = data as int[];
               baseSurface = new PdfRgbaIntRenderingSurface(buffer, x, y, width, height);
               bitmap = (baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
           }
           else
           {
               throw new ArgumentOutOfRangeException(MissingStringTable.NavigateProcess(30625));
           }

           // Type and bytes per pixel are copied from the inner surface, so readers of this
           // wrapper see the real layout.
           type = baseSurface.Type;
           channelCount = baseSurface.EditToolbar;
       }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public override int Width
       {
           // Size comes from the inner surface, which holds the pixel bounds.
           get { return (baseSurface.Width); }
       }

       /// <summary>
       /// Height in pixels.
       /// </summary>
       public override int Height
        {
           get { return (baseSurface.Height); }
       }

        /// <summary>
        /// Underlying bitmap. Bitmap is an array in byte or in int format,
        /// depending on type of current rendering surface.
        /// </summary>
        public T[] Bitmap
        {
            get { return ((bitmap as T[])); }
        }

        /// <summary>
        /// When filter renders to image, if it is set to true, filter assumes that pixes contained on this surface 
        /// are native and are in same format as destination surface. Also surface user data should be not modified,
        /// if user wants to use platform depenedent pixel format.
        /// </summary>
        internal override bool IsNativeFormat
        {
            get
            {
                // The flag lives on the inner surface, so wrapper and inner surface always report
                // the same value.
                return (baseSurface.IsNativeFormat);
            }
            set
            {
                baseSurface.IsNativeFormat = value;
            }
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            // The inner surface may allocate a new array. The cached reference is refreshed
            // afterwards; without this, Bitmap would keep returning the old buffer.
            baseSurface.AllocateBitmap(x, y, width, height);

            if (typeof(T) == typeof(byte))
            {
                bitmap = (baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                bitmap = (baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
            }
        }

        internal override RenderingSurfaceStream CreateStream()
        {
            return (baseSurface.CreateStream());
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return (baseSurface.CanReuseBuffer(width, height));
        }

        internal override void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            // Four bytes per pixel for both byte and int storage.
            int rowByteSize = (Bounds.Width) * 4;
            int height = Bounds.Height;
            int rowSize = rowByteSize;

            if (typeof(T) == typeof(byte))
            {
                byte[] data = Bitmap as byte[];
                stream.Write(data, 0, (rowByteSize * height));
            }
            else
            {
                byte[] row = new byte[rowByteSize];
                Int32[] pixelData = Bitmap as Int32[];
                byte temp;
                for (int i = 0; i < height; i++)
                {
                    // BlockCopy offsets count bytes, so row i of the int array starts at byte i *
                    // rowByteSize.
                    Buffer.BlockCopy(pixelData, (i * rowByteSize), row, 0, rowSize);

                    // Reverses the four bytes of each pixel. On a little-endian platform such as
                    // iOS, each int is then written most significant byte first.
                    for (int j = 0; j < row.Length; j += 4)
                    {
                        temp = row[(j + 3)];
                        row[(j + 3)] = row[(j)];
                        row[(j)] = temp;
                        temp = row[(j + 1)];
                        row[(j + 1)] = row[(j + 2)];
                        row[(j + 2)] = temp;
                    }

                    stream.Write(row, 0, rowByteSize);
                }
            }
        }

        /// <summary>
        /// This method is used by encoders to read bytes from surface buffer.
        /// Method is marked as public, to allow codeplex and other developers to implement their own encoders.
        /// </summary>
        /// <param name="y">Scanline.</param>
        /// <param name="buffer">Destination buffer.</param>
        /// <param name="offset">Index into destination buffer where to start placing bytes.</param>
        /// <param name="count">Byte count.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Offsets are in bytes for both storage types. Width 10 and y = 2 start at byte 80 and
            // copy 40 bytes.
            int lineLength = Bounds.Width * 4;

            if (typeof(T) == typeof(byte))
            {
                byte[] data = Bitmap as byte[];
                Buffer.BlockCopy(data, (y * lineLength), buffer, offset, lineLength);
            }
            else
            {
                Int32[] data = Bitmap as Int32[];
                Buffer.BlockCopy(data, (y * lineLength), buffer, offset, lineLength);

                byte temp;
                // The same per-pixel byte reversal as in WriteTiffStrips, done in place in the
                // caller's buffer.
                for (int i = offset, end = lineLength + offset; i < end; i += 4)
                {
                    temp = buffer[(i + 3)];
                    buffer[(i + 3)] = buffer[(i)];
                    buffer[(i)] = temp;
                    temp = buffer[(i + 1)];
                    buffer[(i + 1)] = buffer[(i + 2)];
                    buffer[(i + 2)] = temp;
                }
            }
        }
    }
}
