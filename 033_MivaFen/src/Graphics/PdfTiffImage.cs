namespace MivaFen.Graphics
{
    using System;
    using System.IO;

    using Imaging.Tiff;
    using Core;
    using Core.Cos;
    using Uwp;

    /// <summary>
    /// Represents TIFF image.
    /// </summary>
    public class PdfTiffImage : PdfImage
    {
        /// <summary>
        /// The decoder is kept so that ActiveFrame can switch to another directory later without
        /// parsing the file again.
        /// </summary>
        private TiffDecoder tiffDecoder;
        private int frameCount;
        private int activeFrame;

        /// <summary>
        /// Initializes a new instance of the PdfTiffImage class with the specified file name.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public PdfTiffImage(string fileName) : this(fileName, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfTiffImage class with the specified file name and frame index.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="frameIndex">Frame index in the TIFF image. Zero is a default frame index.</param>
        public PdfTiffImage(string fileName, int frameIndex)
        {
            // The file is closed once the constructor returns. After that, switching ActiveFrame
            // calls ToCosImage(false) on a decoder whose source stream is already closed.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                SelectBitmap(stream, frameIndex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfTiffImage class with the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public PdfTiffImage(Stream stream) : this(stream, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfTiffImage class with the specified stream and frame index.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="frameIndex">Frame index in the TIFF image. Zero is a default frame index.</param>
        public PdfTiffImage(Stream stream, int frameIndex)
        {
            SelectBitmap(stream, frameIndex);
        }

        private void SelectBitmap(Stream stream, int frame)
        {
            tiffDecoder = new TiffDecoder();
            tiffDecoder.Decode(stream);
            frameCount = tiffDecoder.ImageFileDirectories.Count;
            // The value -1 can never equal a requested frame, so the setter's "unchanged" shortcut
            // does not skip the first selection, including frame 0.
            activeFrame = -1;
            ActiveFrame = frame;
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
        /// Gets or sets TIFF image active frame.
        /// </summary>
        /// <value>
        /// TIFF image active frame.
        /// </value>   
        public int ActiveFrame
        {
            get
            {
                return this.activeFrame;
            }

            set
            {
                // Setting the current frame again does nothing, so the image is not rebuilt.
                if (value != activeFrame)
                {
                    // The raw value is stored first and then clamped. For example, 7 in a 3-frame
                    // file becomes 2, and a negative value becomes 0.
                    activeFrame = value;

                    if (activeFrame > tiffDecoder.ImageFileDirectories.Count - 1)
		                {
			                activeFrame = tiffDecoder.ImageFileDirectories.Count - 1;
		                }

		                if (activeFrame < 0)
		                {
			                activeFrame = 0;
		                }

                    ImageFileDirectory imageFileDirectory = tiffDecoder.ImageFileDirectories[activeFrame];

                    // Check TIFF compression
		                if (imageFileDirectory.Fields.ContainsKey(TiffTags.Compression))
		                {
			                var compression = (TiffCompression)(int)imageFileDirectory.Fields[TiffTags.Compression].Value;

			                if (compression == TiffCompression.JPEG || compression == TiffCompression.JPEG2 || compression == TiffCompression.PackBits)
			                {
				                // This throws after activeFrame has already moved, while CosImage
				                // and colorSpace still describe the previous frame.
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

                    // Passing false here means the stream is never disposed by the image, unlike
                    // the XL variant.
                    CosImage = imageFileDirectory.ToCosImage(false);
		                colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosImage[PdfNames.ColorSpace]);
                }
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
            // The directory shown is the one for the clamped active frame, which may differ from
            // the value the caller last assigned.
            get { return tiffDecoder.ImageFileDirectories[activeFrame].XResolution; }
        }

        /// <summary>
        /// Return source vertical resolution
        /// </summary>
        public double SourceYResolution
        {
            get { return tiffDecoder.ImageFileDirectories[activeFrame].YResolution; }
        }

        internal static bool IsValidImageFormat(Stream stream)
        {
            // This reads the 4-byte header and then seeks back 4, so the caller sees an unmoved
            // position. The stream must be seekable.
            byte[] header = new byte[4];
            stream.Read(header, 0, 4);
            stream.Seek(-4, SeekOrigin.Current);

            // byte order mark ("II" or "MM") followed by the magic number 42
            return ((header[0] == 0x49 && header[1] == 0x49) || (header[0] == 0x4d && header[1] == 0x4d)) &&
                ((header[2] == 0x2a && header[3] == 0) || (header[2] == 0 && header[3] == 0x2a));
        }
    }
}
