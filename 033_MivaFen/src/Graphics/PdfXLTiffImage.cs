namespace MivaFen.Graphics
{
    using System;
    using System.IO;

    using Imaging.Tiff;
    using Core;
    using Core.Cos;
    using Core.Filters;
    using Uwp;

    /// <summary>
    /// Represents XL TIFF image.
    /// </summary>
    public class PdfXLTiffImage : PdfImage
    {
        /// <summary>
        /// The decoder stays alive after construction because SourceXResolution and
        /// SourceYResolution read the selected directory from it.
        /// </summary>
        private TiffDecoder tiffDecoder;
        /// <summary>
        /// This is the frame index after clamping to the valid range, not necessarily the index the
        /// caller asked for.
        /// </summary>
        private int frameIndex;
        private int frameCount;

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified stream and
        ///  indication whether to dispose stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="disposeStream">Whether to dispose stream.</param>
        public PdfXLTiffImage(Stream stream, bool disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified stream and frame index.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="frameIndex">Frame index in the TIFF image. Zero is a default frame index.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex)
            : this(stream, frameIndex, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified stream, frame index and
        /// indication whether to dispose stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="frameIndex">Frame index in the TIFF image. Zero is a default frame index.</param>
        /// <param name="disposeStream">Whether to dispose stream.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
        {
            // If disposeStream is true, it is passed on to ToCosImage, so the image data may be
            // read from the stream after construction. The caller must keep the stream open until
            // then.
            SelectBitmap(stream, frameIndex, disposeStream);
        }

        /// <summary>
        /// Gets TIFF image frame count.
        /// </summary>
        /// <value>
        /// TIFF image frame count.
        /// </value>
        public int FrameCount
        {
            get
            {
                return this.frameCount;
            }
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

        /// <summary>
        /// Return source horizontal resolution
        /// </summary>
        public double SourceXResolution
        {
            // The resolution comes from the TIFF directory, not from the PDF image dictionary, so
            // changing Width or Height does not affect it.
            get { return tiffDecoder.ImageFileDirectories[frameIndex].XResolution; }
        }

        /// <summary>
        /// Return source vertical resolution
        /// </summary>
        public double SourceYResolution
        {
            get { return tiffDecoder.ImageFileDirectories[frameIndex].YResolution; }
        }

        /// <summary>
        /// Only the directory list is needed to count frames, so the frame's pixel data is handed
        /// to ToCosImage instead of being decoded into memory here.
        /// </summary>
        private void SelectBitmap(Stream stream, int frame, bool disposeStream)
        {
            tiffDecoder = new TiffDecoder();
            tiffDecoder.Decode(stream, 0, false, true);
            // frameCount is taken before clamping, so it reports the file's real number of
            // directories.
            frameCount = tiffDecoder.ImageFileDirectories.Count;
            ActiveFrame(frame, disposeStream);
        }

        /// <summary>
        /// The frame index is clamped, not rejected. For example, a request for 5 in a 3-frame file
        /// selects frame 2, and -1 selects frame 0.
        /// </summary>
        private void ActiveFrame(int initFrame, bool disposeStream)
        {
            // The upper clamp runs first. With zero directories the index becomes -1 and then 0,
            // so the lookup below still uses index 0.
            if (initFrame > tiffDecoder.ImageFileDirectories.Count - 1)
		    {
			    initFrame = tiffDecoder.ImageFileDirectories.Count - 1;
		    }

		    if (initFrame < 0)
		    {
			    initFrame = 0;
		    }

            frameIndex = initFrame;
            ImageFileDirectory imageFileDirectory = tiffDecoder.ImageFileDirectories[initFrame];

            // Check TIFF compression
		    if (imageFileDirectory.Fields.ContainsKey(TiffTags.Compression))
		    {
			    var compression = (TiffCompression)(int)imageFileDirectory.Fields[TiffTags.Compression].Value;

			    // These three compressions are refused before any PDF object is built, so a failed
			    // frame leaves CosImage unset.
			    if (compression == TiffCompression.JPEG || compression == TiffCompression.JPEG2 || compression == TiffCompression.PackBits)
			    {
				    throw new TiffDecodeException("Unsupported compression mode in TIFF image.");
			    }
		    }

		    int tiffWidth = imageFileDirectory.Width;
		    int tiffHeight = imageFileDirectory.Height;

		    // A zero width or height makes the product zero, so one test covers both.
		    if (tiffWidth * tiffHeight == 0)
		    {
			    throw new TiffDecodeException("Invalid TIFF image, width or height is zero.");
		    }

            CosImage = imageFileDirectory.ToCosImage(disposeStream);
		    // The color space is derived from the new CosImage, so it must come after the
		    // assignment above.
		    colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosImage[PdfNames.ColorSpace]);
        }
        
        /// <summary>
        /// Updates filter.
        /// </summary>
        /// <param name="pdfFilter">Filter to update</param>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            // The image data stays in the form the TIFF directory produced. Requests to re-encode
            // it always fail.
            throw new NotSupportedException("ApplyFilter method is not supported for XL TIFF images");
        }
    }
}
