/*
 * Wraps a four-channel ARGB pixel surface whose storage is either bytes or 32-bit integers, chosen
 * by the type argument at construction. The constructor creates a RegistryDictionary for Byte or a
 * PdfArgbIntRenderingSurface for Int32, and most members forward to that base surface. The base
 * surface's pixel array is cached in Helper and exposed through Bitmap, so OpenReference refreshes
 * that cache after the base surface is reopened. SortCommand and ReadProcessedImageLine copy rows
 * into a separate buffer and reorder each pixel's four bytes there, leaving the stored pixels
 * untouched.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a color image.
    /// </summary>
    /// <typeparam name="T">Type of surface. Byte and int are supported.</typeparam>
    public class PdfArgbRenderingSurface<T>: PdfRenderingSurface
        where T: struct
    {
        /// <summary>
        /// Holds the base surface's pixel array as an untyped object so one field can serve both
        /// Byte[] and Int32[]; Bitmap casts it back to T[].
        /// </summary>
        private object Helper;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="width">Bitmap width.</param>
        /// <param name="height">Bitmap height.</param>
        public PdfArgbRenderingSurface(int width, int height):
            this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfArgbRenderingSurface():
            this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Starts with no caller-supplied pixel array and passes 1 as outputList to the base
        /// surface.
        /// </summary>
        internal PdfArgbRenderingSurface(int x, int y, int width, int height):
            this(null, x, y, width, height, 1)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfArgbRenderingSurface(T[] bitmap, int x, int y, int width, int height, int outputList)
        {
            this.hasAlphaChannel = true;

            // The branch is chosen from the type argument alone; in the Byte branch the base
            // surface is built from the coordinates only and the bitmap argument is not passed on.
            if (typeof (T) == typeof (Byte))
            {
                this.baseSurface = new RegistryDictionary(x, y, width, height, outputList);
                this.Helper = (this.baseSurface as RegistryDictionary).Bitmap;
            }
            else if (typeof (T) == typeof (Int32))
            {
                // The array is handed to the integer base surface as is; it is null when reached
                // through the four-argument internal constructor.
                var bmp = bitmap as Int32[];
                this.baseSurface = new PdfArgbIntRenderingSurface(bmp, x, y, width, height, outputList);
                this.Helper = (this.baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
            else
            {
                // Any type argument other than Byte or Int32 fails here, so a constructed instance
                // always has one of the two base surfaces.
                throw new ArgumentOutOfRangeException(TemplateDesigner.OpenNode(30625));
            }

            // The surface type and channel count are copied from the base surface, so they match
            // whichever storage was chosen above.
            this.type = this.baseSurface.Type;
            this.channelCount = this.baseSurface.FreeConfig;
        }

        /// <summary>
        /// Gets width of the bitmap.
        /// </summary>
        public override int Width
        {
            get { return this.baseSurface.Width; }
        }

        /// <summary>
        /// Gets height of the bitmap.
        /// </summary>
        public override int Height
        {
            get { return this.baseSurface.Height; }
        }

        /// <summary>
        /// Gets pixels in argb format.
        /// </summary>
        public T[] Bitmap
        {
            // The cast yields null if T differs from the array type stored in Helper, which the
            // constructor rules out.
            get { return this.Helper as T[]; }
        }

        internal override bool SplitTeltanex
        {
            get { return this.baseSurface.SplitTeltanex; }
            set { this.baseSurface.SplitTeltanex = value; }
        }

        /// <summary>
        /// The base surface is reopened first and its pixel array is read again afterwards, so
        /// Bitmap reflects the array the base surface holds after reopening rather than the one
        /// cached before.
        /// </summary>
        internal override void OpenReference(int x, int y, int width, int height)
        {
            this.baseSurface.OpenReference(x, y, width, height);

            if (typeof(T) == typeof(Byte))
            {
                this.Helper = (this.baseSurface as RegistryDictionary).Bitmap;
            }
            else if (typeof(T) == typeof(Int32))
            {
                this.Helper = (this.baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
        }

        internal override ControlService PrintCommand()
        {
            return this.baseSurface.PrintCommand();
        }

        internal override bool SearchView(int x, int y)
        {
            return this.baseSurface.SearchView(x, y);
        }

        /// <summary>
        /// Converts surface to soft mask.
        /// </summary>
        /// <param name="luminosity">Specifies to calculate the mask from luminosity.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            return this.baseSurface.ConvertToSoftMask(luminosity);
        }

        internal override void SortCommand(Stream outputStream, int[] tileWidth, int[] tileHeight)
        {
            var width = this.Bounds.Width;
            var height = this.Bounds.Height;
            // Each row is width * 4 bytes. Buffer.BlockCopy counts offsets in bytes, so y * stride
            // addresses the same row in both the Byte[] and the Int32[] storage; for example,
            // width 3 gives 12 bytes per row and row 2 starts at byte 24.
            var stride = width * 4;
            var buffer = new Byte[stride];
            Byte t;

            if (typeof (T) == typeof (Byte))
            {
                var data = this.Bitmap as Byte[];
                for (var y = 0; y < height; y++)
                {
                    Buffer.BlockCopy(data, y * stride, buffer, 0, stride);
                    // Rotates each pixel's bytes left by one in the copy, so the sequence A, R, G,
                    // B becomes R, G, B, A before the row is written.
                    for (var i = 0; i < buffer.Length; i += 4)
                    {
                        t = buffer[i];
                        buffer[i] = buffer[i + 1];
                        buffer[i + 1] = buffer[i + 2];
                        buffer[i + 2] = buffer[i + 3];
                        buffer[i + 3] = t;
                    }
                    outputStream.Write(buffer, 0, stride);
                }
            }
            else
            {
                var data = this.Bitmap as Int32[];
                for (var y = 0; y < height; y++)
                {
                    Buffer.BlockCopy(data, y * stride, buffer, 0, stride);
                    // Exchanges the first and third bytes of each integer pixel in the copy: bytes
                    // X0, X1, X2, X3 become X2, X1, X0, X3.
                    for (var i = 0; i < buffer.Length; i += 4)
                    {
                        t = buffer[i + 2];
                        buffer[i + 2] = buffer[i];
                        buffer[i] = t;
                    }
                    outputStream.Write(buffer, 0, stride);
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies exactly one row of width * 4 bytes starting at offset, regardless of count,
            // so the buffer must hold offset + stride bytes, and y must be below the height.
            var stride = this.Bounds.Width * 4;
            Byte t;

            if (typeof (T) == typeof (Byte))
            {
                var data = this.Bitmap as Byte[];
                Buffer.BlockCopy(data, y * stride, buffer, offset, stride);
                // Applies the same left rotation as SortCommand, but only over the destination
                // range that starts at offset.
                for (var i = offset; i < stride + offset; i += 4)
                {
                    t = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = t;
                }
            }
            else
            {
                var data = this.Bitmap as Int32[];
                Buffer.BlockCopy(data, y * stride, buffer, offset, stride);
                // Applies the same first/third byte exchange as SortCommand's integer branch, over
                // the destination range only.
                for (var i = offset; i < stride + offset; i += 4)
                {
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
            }
        }
    }
}
