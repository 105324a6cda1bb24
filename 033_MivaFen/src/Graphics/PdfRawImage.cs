namespace MivaFen.Graphics
{
    using System;
    using System.IO;

    using Core;
    using Core.Cos;
    using Core.Filters;

    /// <summary>
    /// Represents embeded raw image. Format of PDF will not be modified.
    /// </summary>
    public class PdfRawImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfRawImage class with the specified image Cos stream.
        /// </summary>
        /// <param name="cosImageStream">Image stream</param>
        public PdfRawImage(PdfCosStream cosImageStream)
        {
            // The Cos stream is used as-is. Its dictionary and data are not checked or changed.
            cosImage = cosImageStream;
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class with the specified file name.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public PdfRawImage(string fileName) : this(fileName, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class with the specified file name.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="compress"> Indication whether to compress source image. </param>
        public PdfRawImage(string fileName, bool compress)
        {
            // The file is closed on return, so SelectBitmap must have copied or wrapped whatever
            // it needs by then.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                SelectBitmap(stream, compress);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class with the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public PdfRawImage(Stream stream) : this(stream, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class with the specified stream and
        /// indication whether to compress source image.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="compress"> Indication whether to compress source image.</param>
        public PdfRawImage(Stream stream, bool compress)
        {
            SelectBitmap(stream, compress);
        }

        /// <summary>
        /// Width, Height and ColorSpace are not set here. The caller must set them, or the getters
        /// return 0.
        /// </summary>
        private void SelectBitmap(Stream stream, bool compress)
        {
            PdfBlockStream pdfStream = null;

            if (compress)
            {
                // The /Filter entry is added only on the compressed path, so it must always stay
                // paired with the Filter.FromStream result. The uncompressed path leaves /Filter
                // untouched.
                pdfStream = Filter.FromStream(stream);
                CosImage[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                pdfStream = new PdfBlockStream(stream);
            }

            CosImage.InternalStream = pdfStream;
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
                // This returns 0 until a width is assigned, because raw data carries no size of
                // its own.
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
    }
}
