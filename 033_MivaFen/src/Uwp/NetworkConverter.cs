/*
 * Reads an image dictionary once at construction and keeps three settings: whether the colour
 * space is CMYK, the Height (-1 if absent) and the ColorTransform from DecodeParms (-1 when that
 * dictionary or key is missing). ConnectEditor later hands those settings and an input stream to a
 * ComponentResolver, which writes into the given PdfStream or into a new PdfBlockStream.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	internal class NetworkConverter
	{
		PdfCosDictionary dictionary;
		bool isCmyk;
		int height;
		int colorTransform;
		bool enabled;

		internal NetworkConverter(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			colorTransform = -1;
			if (this.dictionary != null)
			{
				this.dictionary.LoadBitmap("/ColorSpace", "");
				isCmyk = IsCmykColorSpace(this.dictionary);
				height = this.dictionary.ViewStream(PdfNames.Height, -1);
				PdfCosDictionary decodeParms = this.dictionary[PdfNames.DecodeParms] as PdfCosDictionary;
				if (decodeParms != null)
				{
					colorTransform = decodeParms.ViewStream(PdfNames.ColorTransform, -1);
				}
			}
		}


		internal bool ListAspect
		{
			get
			{
				return enabled;
			}

			set
			{
				enabled = value;
			}
		}


		/// <summary>
		/// CMYK means a /DeviceCMYK or /CMYK name, or an /ICCBased array whose profile stream has N
		/// equal to 4; any other value or type gives false.
		/// </summary>
		bool IsCmykColorSpace(PdfCosDictionary imageDictionary)
		{
			bool result = false;
			PdfCosName pdfCosName = imageDictionary[PdfNames.ColorSpace] as PdfCosName;
			if (pdfCosName != null)
			{
				result = (pdfCosName.Value == "/DeviceCMYK" || pdfCosName.Value == "/CMYK");
			}
			else
			{
				PdfCosArray pdfCosArray = imageDictionary[PdfNames.ColorSpace] as PdfCosArray;
				if (pdfCosArray != null)
				{
					if (pdfCosArray.Length > 0)
					{
						pdfCosName = (pdfCosArray[0] as PdfCosName);
						if (pdfCosName != null)
						{
							if (pdfCosName.Value == "/ICCBased")
							{
								PdfCosStream pdfCosStream = pdfCosArray[1] as PdfCosStream;
								if (pdfCosStream != null)
								{
									result = (pdfCosStream.ViewStream(PdfNames.N, 0) == 4);
								}
							}
						}
					}
				}
			}
			return result;
		}


		internal PdfStream ConnectEditor(Stream input, bool firstOption, bool secondOption)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			ConnectEditor(input, pdfBlockStream, firstOption, secondOption);
			return pdfBlockStream;
		}


		internal void ConnectEditor(Stream input, PdfStream output, bool firstOption, bool secondOption)
		{
			ComponentResolver componentResolver = new ComponentResolver(input);
			// The settings reach the resolver before GenerateDevice writes output; firstOption
			// goes only to GenerateDevice.
			componentResolver.PrintCondition(isCmyk, height, colorTransform);
			componentResolver.GenerateDevice(output, firstOption);
		}
	}
}
