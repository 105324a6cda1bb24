/*
 * Wraps a four-channel BGRA pixel surface whose storage is either bytes or 32-bit integers, chosen
 * by the type argument. Byte storage uses a PdfBgraByteRenderingSurface and Int32 storage uses a
 * PageResolver; geometry, reopening and several queries forward to that base surface. The base
 * surface's array is cached in Helper for the Bitmap property and read again after OpenReference.
 * SortCommand and ReadProcessedImageLine reorder pixel bytes in a row copy, so the surface
 * contents are never modified.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a color image.
    /// </summary>
    /// <typeparam name="T">Type of surface. Byte and int are supported.</typeparam>
    public class PdfBgraRenderingSurface<T>: PdfRenderingSurface
        where T: struct
    {
        /// <summary>
        /// Holds the base surface's pixel array as an untyped object so one field can serve both
        /// storage types; Bitmap casts it to T[].
        /// </summary>
        private object Helper;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="width">Bitmap width.</param>
        /// <param name="height">Bitmap height.</param>
        public PdfBgraRenderingSurface(int width, int height):
            this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfBgraRenderingSurface():
            this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Starts with no caller-supplied pixel array and passes 1 as outputList.
        /// </summary>
        internal PdfBgraRenderingSurface(int x, int y, int width, int height):
            this(null, x, y, width, height, 1)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgraRenderingSurface(T[] bitmap, int x, int y, int width, int height, int outputList)
        {
            this.hasAlphaChannel = true;

            // In the Byte branch the bitmap argument is not used; only the Int32 branch receives
            // the array.
            if (typeof (T) == typeof (Byte))
            {
                this.baseSurface = new PdfBgraByteRenderingSurface(x, y, width, height, outputList);
                this.Helper = (this.baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof (T) == typeof (Int32))
            {
                // The array is cast and passed on, and is null when this constructor is reached
                // through the four-argument one.
                var bmp = bitmap as Int32[];
                this.baseSurface = new PageResolver(bmp, x, y, width, height, outputList);
                this.Helper = (this.baseSurface as PageResolver).Bitmap;
            }
            else
            {
                // Only Byte and Int32 are accepted; any other type argument fails before a base
                // surface exists.
                throw new ArgumentOutOfRangeException(TemplateDesigner.OpenNode(30625));
            }

            // The surface type and channel count are taken from the base surface that was just
            // created.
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
        /// Gets pixels in bgra format.
        /// </summary>
        public T[] Bitmap
        {
            // Returns the cached array cast to T[], which matches because the constructor and
            // OpenReference pick the same type.
            get { return this.Helper as T[]; }
        }

        internal override bool SplitTeltanex
        {
            get { return this.baseSurface.SplitTeltanex; }
            set { this.baseSurface.SplitTeltanex = value; }
        }

        /// <summary>
        /// The base surface is reopened first, and then its array is cached again, so Bitmap
        /// reflects the array it holds afterwards.
        /// </summary>
        internal override void OpenReference(int x, int y, int width, int height)
        {
            this.baseSurface.OpenReference(x, y, width, height);

            if (typeof(T) == typeof(Byte))
            {
                this.Helper = (this.baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(Int32))
            {
                this.Helper = (this.baseSurface as PageResolver).Bitmap;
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

        internal override void SortCommand(Stream outputStream, int[] tileWidth, int[] tileHeight)
        {
            var width = this.Bounds.Width;
            var height = this.Bounds.Height;
            // The stride is in bytes, which is what Buffer.BlockCopy expects, so y * stride also
            // addresses row y in Int32[] storage; for example, width 5 gives 20 bytes per row.
            var stride = width * 4;
            var buffer = new Byte[stride];
            Byte t;

            if (typeof (T) == typeof (Byte))
            {
                var data = this.Bitmap as Byte[];
                for (var y = 0; y < height; y++)
                {
                    Buffer.BlockCopy(data, y * stride, buffer, 0, stride);
                    // Exchanges the first and third byte of each pixel in the copy, so B, G, R, A
                    // becomes R, G, B, A.
                    for (var i = 0; i < buffer.Length; i += 4)
                    {
                        t = buffer[i + 2];
                        buffer[i + 2] = buffer[i];
                        buffer[i] = t;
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
                    // Rotates each integer pixel's bytes left by one in the copy: X0, X1, X2, X3
                    // become X1, X2, X3, X0.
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
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies one full row of width * 4 bytes starting at offset and ignores count, so the
            // buffer needs at least offset + stride bytes.
            var stride = this.Bounds.Width*4;
            Byte t;

            if (typeof(T) == typeof(Byte))
            {
                var data = this.Bitmap as Byte[];
                Buffer.BlockCopy(data, y*stride, buffer, offset, stride);
                // Uses the same byte exchange as SortCommand's byte branch, limited to the
                // destination range.
                for (var i = offset; i < stride + offset; i += 4)
                {
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
            }
            else
            {
                var data = this.Bitmap as Int32[];
                Buffer.BlockCopy(data, y*stride, buffer, offset, stride);
                // Uses the same left rotation as SortCommand's integer branch, limited to the
                // destination range.
                for (var i = offset; i < stride + offset; i += 4)
                {
                    t = buffer[i];
                    buffer[i] = buffer[i+1];
                    buffer[i + 1] = buffer[i+2];
                    buffer[i + 2] = buffer[i+3];
                    buffer[i + 3] = t;
                }
            }
        }
    }
}
