namespace MivaFen.Graphics
{
    using System;
    using System.IO;

    using Core;
    using Core.Cos;
    using Uwp;

    /// <summary>
    /// Represents PNG image.
    /// </summary>
    public class PdfPngImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfPngImage class with the specified file name.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public PdfPngImage(string fileName) : this(fileName, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfPngImage class with the specified file name.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fastRgbConversion">true if <paramref name="fastRgbConversion"/> is true, alpha values will ignored (working in indexed mode), 
        /// if <paramref name="fastRgbConversion"/> is false, source image will be converted to RGB format with per pixel
        /// transparency</param>
        public PdfPngImage(string fileName, bool fastRgbConversion)
        {
            // The file is closed when the constructor returns, so SelectBitmap must finish reading
            // everything it needs before then.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                SelectBitmap(stream, fastRgbConversion);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfPngImage class with the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public PdfPngImage(Stream stream) : this(stream, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfPngImage class with the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="fastRgbConversion">true if <paramref name="fastRgbConversion"/> is true, alpha values will ignored (working in indexed mode), 
        /// if <paramref name="fastRgbConversion"/> is false, source image will be converted to RGB format with per pixel
        /// transparency</param>
        public PdfPngImage(Stream stream, bool fastRgbConversion)
        {
            // The caller keeps ownership of the stream, and this constructor never closes it.
            SelectBitmap(stream, fastRgbConversion);
        }

        private void SelectBitmap(Stream stream, bool fastRgbConversion)
        {
            PngDecoder decoder = new PngDecoder();
            // The same flag goes to both Decode and ToCosImage, so the decoded layout and the PDF
            // image layout agree. With true, alpha is ignored. With false, the image gets RGB with
            // per-pixel transparency.
            decoder.Decode(stream, fastRgbConversion);
            CosImage = decoder.ToCosImage(fastRgbConversion);
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosImage[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Gets or sets image width.
        /// </summary>
        /// <value>
        /// Image width.
        /// </value>
        public override int Width
        {
            get
            {
                // This returns 0 when the dictionary has no /Width entry.
                return this.CosImage.GetKeyValueAsInteger("/Width", 0);
            }

            set
            {
                if (value <= 0)
				{
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
				}

                this.CosImage[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets image height.
        /// </summary>
        /// <value>
        /// Image height.
        /// </value>
        public override int Height
        {
            get
            {
                return this.CosImage.GetKeyValueAsInteger("/Height", 0);
            }

            set
            {
                if (value <= 0)
				{
				    throw new ArgumentOutOfRangeException("Height", "Height cannot be less than or equal to zero.");
				}

                this.CosImage[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        internal static bool IsValidImageFormat(Stream stream)
        {
            // The position is restored after the check, so the stream must be seekable. A later
            // decoder then reads from the same starting point.
            long position = stream.Position;
            bool result = PngDecoder.IsValidFormat(stream);
            stream.Position = position;
            return result;
        }
    }
}
