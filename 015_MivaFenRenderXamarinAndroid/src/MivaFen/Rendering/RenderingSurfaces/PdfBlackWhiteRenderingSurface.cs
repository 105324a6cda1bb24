/*
 * Stores a 1-bit-per-pixel image with each row padded to whole bytes, in a single byte array.
 * OpenReference sizes that array from the bounds and also resets the binarization filter to
 * Floyd–Steinberg dithering, so a filter set earlier is replaced whenever the surface is reopened.
 * The raw writers emit the packed bytes as stored, SortCommand emits a CCITT encoding of them, and
 * ReadProcessedImageLine returns one packed row.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a bitmap with 1 bit per channel.
    /// </summary>
    public class PdfBlackWhiteRenderingSurface: PdfByteRenderingSurface
    {
        /// <summary>
        /// This field is set by OpenReference and by the BinarizationFilter setter, and the setter
        /// refuses null.
        /// </summary>
        private PdfBinarizationFilter binarizationFilter;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="width">Bitmap width.</param>
        /// <param name="height">Bitmap height.</param>
        public PdfBlackWhiteRenderingSurface(int width, int height):
            this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfBlackWhiteRenderingSurface()
        {
            this.OpenReference(0, 0, 0, 0);
        }

        internal PdfBlackWhiteRenderingSurface(int x, int y, int width, int height)
        {
            this.OpenReference(x, y, width, height);
        }

        internal override long NavigateDrive
        {
            // Rows are rounded up to whole bytes: width 10 gives (10 + 7) / 8 = 2 bytes per row,
            // so height 3 gives 6 bytes.
            get { return ((this.Bounds.Width + 7)/8)*this.Bounds.Height; }
        }

        /// <summary>
        /// Gets or sets binarization filter to convert source images to black and white image. Only used when rendering.
        /// Default is PdfFloydSteinbergDitheringFilter.
        /// </summary>
        public PdfBinarizationFilter BinarizationFilter
        {
            get { return this.binarizationFilter; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(TemplateDesigner.OpenNode(30698));
                }
                this.binarizationFilter = value;
            }
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = false;
            this.binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            // Uses the same padded row size as NavigateDrive, so the array length always equals
            // that value after OpenReference.
            this.bitmap = new byte[((width + 7)/8)*height];
            this.channelCount = 1;
            this.type = PdfRenderingSurfaceType.BlackWhite;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Clears bitmap with specified color.
        /// </summary>
        /// <param name="r">Red color channel.</param>
        /// <param name="g">Green color channel.</param>
        /// <param name="b">Blue color channel.</param>
        /// <param name="a">Alpha channel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Only pure black (r, g and b all zero) clears to 0; any other colour sets every bit
            // with 255, and alpha is ignored.
            var color = r == 0 && b == 0 && g == 0 ? (byte) 0 : (byte) 255;

            for (var i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = color;
            }
        }

        internal override void SortContext(Stream outputStream)
        {
            outputStream.Write(this.bitmap, 0, this.bitmap.Length);
        }

        internal override ControlService PrintCommand()
        {
            return new ToolbarEditor(this);
        }

        internal override bool SearchView(int x, int y)
        {
            // Checks whether y rows of the padded byte width fit in the array; for example, x = 10
            // and y = 3 need 6 bytes.
            return ((x + 7)/8)*y <= this.bitmap.Length;
        }

        internal override void AttachAspect(object bitArrayBitmap)
        {
            // Replaces the packed array; the cast throws unless a byte array is passed, and Bounds
            // are not changed.
            this.bitmap = (Byte[])bitArrayBitmap;
        }

        internal override int EditFunction()
        {
            return 0;
        }

        internal override void SortCommand(Stream outputStream, int[] tileWidth, int[] tileHeight)
        {
            var bitmap = this.Bitmap;

            // The packed bitmap is wrapped in a MemoryStream and handed with the bounds' width and
            // height to the CCITT encoder, and the encoded stream is copied to the output.
            var ms = new MemoryStream(bitmap);
            var encoder = new CcittEncoder(this.Bounds.Width, this.Bounds.Height, ms, true);
            var stream = encoder.Encode();
            stream.WriteTo(outputStream);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // The caller's count is replaced by the padded row size, so exactly one packed row is
            // copied starting at offset.
            count = ((this.Bounds.Width + 7)/8);
            Buffer.BlockCopy(this.Bitmap, y*count, buffer, offset, count);
        }
    }
}
