using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents image that can be imported into PDF document.
    /// </summary>
	public class PdfRawImage : PdfImage
	{
        /// <summary>
        /// Constructor for internal use only.
        /// </summary>
        /// <param name="cosImageStream">Image represented as PDF image dictionary.</param>
        public PdfRawImage(PdfCosStream cosImageStream)
        {
            this.cosImage = cosImageStream;
        }

        /// <summary>
        /// Constructs image from file.
        /// </summary>
        /// <param name="fileName">File name of the image. Cannot be null or empty string.</param>
        public PdfRawImage(string fileName)
            : this(fileName, true)
        {

        }

        /// <summary>
        /// Constructs image from file.
        /// </summary>
        /// <param name="fileName">File name of the image. Cannot be null or empty string.</param>
        /// <param name="compress">True if image should be compressed during export.</param>
        public PdfRawImage(string fileName, bool compress)
		{
            // The file is opened read-only with shared read access, so other readers are not
            // blocked; it is closed once LoadImage returns, so the data must be fully taken before
            // then.
            using (FileStream rawImage = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                LoadImage(rawImage, compress);
            }
		}

        /// <summary>
        /// Constructs image from stream.
        /// </summary>
        /// <param name="stream">Stream containing raw image data. Cannot be null or empty string.</param>
        public PdfRawImage(Stream stream)
            : this(stream, true)
        {

        }

        /// <summary>
        /// Constructs image from stream.
        /// </summary>
        /// <param name="stream">Stream containing raw image data. Cannot be null or empty string.</param>
        /// <param name="compress">True if image should be compressed during export.</param>
        public PdfRawImage(Stream stream, bool compress)
		{
			LoadImage(stream, compress);
		}

        /// <summary>
        /// Compression replaces the image stream with a Flate-encoded copy and sets /Filter to
        /// match; without compression the bytes are stored as given and no /Filter is written.
        /// </summary>
        private void LoadImage(Stream stream, bool compress)
		{
			PdfBlockStream rawImageStream = null;
            if (compress)
			{
				rawImageStream = Filter.UncheckNode(stream);
                // The /Filter entry must agree with the encoded stream, otherwise a reader would
                // treat compressed bytes as raw pixel data.
                this.ExitActivity[PdfNames.Filter] = PdfNames.FlateDecode;
			}
			else
			{
				rawImageStream = new PdfBlockStream(stream);
			}
			this.ExitActivity.InternalStream = rawImageStream;
		}

        /// <summary>
        /// Represents raw image width in pixels.
        /// </summary>
        public override int Width
		{
			get
			{
				// Returns 0 when /Width is absent, which happens until the size is set.
				return this.ExitActivity.ChangeConnection("Width", 0);
			}
			set 
            {
                // Zero and negative widths are rejected so the image dictionary never holds an
                // unusable size.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", Strings.ValueCannotBeNegativeOrZero);
                }
                else
                {
                    this.ExitActivity[PdfNames.Width] = new PdfCosNumber(value);
                }
            }
		}

        /// <summary>
        /// Represents raw image height in pixels.
        /// </summary>
        public override int Height
		{
			get
			{
				// Returns 0 when /Height is absent, which happens until the size is set.
				return this.ExitActivity.ChangeConnection("Height", 0);
			}
			set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height", Strings.ValueCannotBeNegativeOrZero);
                }
                else
                {
                    this.ExitActivity[PdfNames.Height] = new PdfCosNumber(value);
                }
            }
		}
	}
}
