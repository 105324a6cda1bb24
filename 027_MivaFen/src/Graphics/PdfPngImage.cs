using System;
using System.Linq;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Core;
using System.Diagnostics.Contracts;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents png image.
	/// </summary>
	public class PdfPngImage : PdfImage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPngImage"/> class from PNG file.
		/// </summary>
		/// <param name="fileName">PNG file name.</param>
		public PdfPngImage(string fileName)
			: this(fileName, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPngImage"/> class from PNG file.
		/// </summary>
		/// <param name="fileName">PNG file name.</param>
		/// <param name="fastRgbConversion">Specifies if fast RGB conversion should be used instead of ColorProfile based.</param>
		public PdfPngImage(string fileName, bool fastRgbConversion)
		{
			// The file is opened read-only with shared read access and is closed once loading
			// ends, so the image must not need the file later.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				LoadImage(stream, fastRgbConversion);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPngImage"/> class from PNG stream.
		/// </summary>
		/// <param name="stream">PNG stream.</param>
		public PdfPngImage(Stream stream)
			: this(stream, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPngImage"/> class from PNG stream.
		/// </summary>
		/// <param name="stream">PNG stream.</param>
		/// <param name="fastRgbConversion">Specifies if fast RGB conversion should be used instead of ColorProfile based.</param>
		public PdfPngImage(Stream stream, bool fastRgbConversion)
		{
			// The caller keeps ownership of the stream; it is read here and not closed.
			LoadImage(stream, fastRgbConversion);
		}

		private void LoadImage(Stream stream, bool fastRgbConversion)
		{
			// The loader does the decoding; this class keeps only the image dictionary and color
			// space taken from it.
			MivaFen.Imaging.Png.PngImageLoader loader = new MivaFen.Imaging.Png.PngImageLoader();
			loader.LoadImage(stream, fastRgbConversion);

			// The same fast conversion flag is passed to both loading and dictionary creation so
			// the two steps agree on the color conversion used.
			imageDictionary = loader.GetImageDictionary(fastRgbConversion);
			// The color space comes from the dictionary just built, so it must be read after
			// GetImageDictionary.
			colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageDictionary[PdfNames.ColorSpace]);
		}

		/// <summary>
		/// Gets or sets width of the image.
		/// </summary>
		/// <value>
		/// Image width.
		/// </value>
		/// <exception cref="ArgumentOutOfRangeException">Width is set to number less then or equal to zero.</exception>
		public override int Width
		{
			get
			{
				// A dictionary without a Width entry reports zero.
				return (int)imageDictionary.GetIntegerValue(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					// Width and height only change the dictionary entries; image data is not
					// resampled.
					throw new ArgumentOutOfRangeException("width", "Image width must be greater then zero.");
				}
				else
				{
					imageDictionary[PdfNames.Width] = new PdfCosNumber(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets height of the image.
		/// </summary>
		/// <value>
		/// Image height.
		/// </value>
		/// <exception cref="ArgumentOutOfRangeException">Height is set to number less then or equal to zero.</exception>
		public override int Height
		{
			get
			{
				return (int)imageDictionary.GetIntegerValue(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("height", "Image height must be greater then zero.");
				}
				else
				{
					imageDictionary[PdfNames.Height] = new PdfCosNumber(value);
				}
			}
		}

		/// <summary>
		/// Determines if stream contains PNG image.
		/// </summary>
		/// <param name="stream">Stream with PNG image.</param>
		/// <returns>True or false.</returns>
		/// <remarks>Stream position is unchanged.</remarks>
		internal static bool IsPngStream(Stream stream)
		{
			Contract.Requires(stream != null);
			// The position is saved and restored so format detection can run before any loader
			// reads the same stream.
			long streamPos = stream.Position;
			bool result = MivaFen.Imaging.Png.PngImageLoader.IsPngStream(stream);
			stream.Position = streamPos;
			return result;
		}
	}
}
