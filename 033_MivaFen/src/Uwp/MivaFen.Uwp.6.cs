/*
 * Holds settings read from a PDF image dictionary and hands them, with the input stream, to a
 * reader that is then given the output stream. The constructor reads whether the color space is
 * CMYK, the image height and the color-transform value once, so both Decode overloads reuse them.
 * HuffmanTable groups per-code-length arrays with a 256-entry lookup, and JpegDecodeException
 * reports JPEG decode errors.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.Core.Filters;
using System.IO;

#pragma warning disable IDE1006 // Naming Styles

namespace MivaFen.Uwp
{
	class JpegDecoder
	{
		PdfCosDictionary imageDictionary;
		bool isCmyk;
		int height;
		int colorTransform;

		bool marked;

		internal JpegDecoder(PdfCosDictionary imageDictionary)
		{
			this.imageDictionary = imageDictionary;
			// -1 means no color transform was read; it stays -1 when the dictionary is null or has
			// no DecodeParms dictionary.
			colorTransform = -1;

			if (this.imageDictionary != null)
			{
				var colorSpace = this.imageDictionary.JoinForm("/ColorSpace", "");
				isCmyk = IsCmykColorSpace(this.imageDictionary);
				height = this.imageDictionary.HideIcon(PdfNames.Height, -1);

				var decodeParms = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;
				if (decodeParms != null)
					colorTransform = decodeParms.HideIcon(PdfNames.ColorTransform, -1);
			}
		}

		internal bool IsMarked
		{
			get { return marked; }
			set { marked = value; }
		}

		/// <summary>
		/// True only for a /DeviceCMYK or /CMYK name, or an /ICCBased array whose stream has N
		/// equal to 4. For example, an /ICCBased stream with N 3 gives false, as does any other
		/// color space.
		/// </summary>
		private bool IsCmykColorSpace(PdfCosDictionary imageDictionary)
		{
			var result = false;
			var colorSpaceName = imageDictionary[PdfNames.ColorSpace] as PdfCosName;
			if (colorSpaceName != null)
				result = colorSpaceName.Value == "/DeviceCMYK" || colorSpaceName.Value == "/CMYK";
			else
			{
				var colorSpaceArray = imageDictionary[PdfNames.ColorSpace] as PdfCosArray;
				if (colorSpaceArray != null)
				{
					if (colorSpaceArray.Length > 0)
					{
						colorSpaceName = colorSpaceArray[0] as PdfCosName;
						if (colorSpaceName != null)
						{
							if (colorSpaceName.Value == "/ICCBased")
							{
								var iccStream = colorSpaceArray[1] as PdfCosStream;
								if (iccStream != null)
									result = iccStream.HideIcon(PdfNames.N, 0) == 4;
							}
						}
					}
				}
			}

			return result;
		}

		internal PdfStream Decode(Stream input, bool decodeFlag, bool reservedFlag)
		{
			var result = new PdfBlockStream();
			// Wraps the stream-writing overload so callers receive a new block stream.
			Decode(input, result, decodeFlag, reservedFlag);
			return result;
		}

		internal void Decode(Stream input, PdfStream output, bool decodeFlag, bool reservedFlag)
		{
			var reader = new TextFileOptions(input);
			// The stored settings go to the reader before the output stream does.
			var status = reader.DisableDeployment(this.isCmyk, this.height, this.colorTransform);
			reader.ShowTeltanex(output, decodeFlag);
		}
	}

	class HuffmanTable
	{
		/// <summary>
		/// Seventeen entries cover code lengths 1 to 16, plus index 0.
		/// </summary>
		internal int[] maxCode = new int[17];
		internal short[] valueOffset = new short[17];
		internal short[] codeOffset = new short[17];

		/// <summary>
		/// One entry for each 8-bit value.
		/// </summary>
		internal int[] lookup = new int[256];
	}
}

namespace MivaFen.Core.Filters
{
	/// <summary>
	/// Exception thrown when there was a JPEG decode error.
	/// </summary>
	public class JpegDecodeException : PdfImageDecodeException
	{
		/// <summary>
		/// Creates new instance of <see cref="JpegDecodeException"/> class.
		/// </summary>
		/// <param name="message">The error message.</param>
		public JpegDecodeException(string message) : base(message)
		{
		}
	}
}
