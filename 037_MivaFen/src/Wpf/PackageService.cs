/*
 * Decodes an encoded image stream into PDF sample data with the WPF BitmapDecoder. The constructor
 * reads the image dictionary once, mainly to learn whether the samples are CMYK. CheckBuilder
 * decodes the first frame and then either packs each pixel into an opaque ARGB int in a
 * PdfArgbStream buffer or writes raw component bytes to the output. Its first overload supplies a
 * new PdfBlockStream and returns it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Graphics;
using System.Windows.Media.Imaging;


namespace MivaFen.Wpf
{
	internal  class PackageService
	{
		private PdfCosDictionary imageDictionary;
		private bool isCmyk;
		private int imageHeight;
		private int colorTransform;
		private bool connectPath;

		internal PackageService(PdfCosDictionary imageDictionary)
		{
			this.imageDictionary = imageDictionary;
			// Stays -1 when the dictionary is null or has no DecodeParms dictionary.
			colorTransform = -1;
			if (this.imageDictionary != null)
			{
				this.imageDictionary.DetachIcon("Filter", "");
				isCmyk = IsCmykColorSpace(this.imageDictionary);
				imageHeight = this.imageDictionary.AddQueue(PdfNames.Height, -1);
				var decodeParms = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;
				if (decodeParms != null)
				{
					colorTransform = decodeParms.AddQueue(PdfNames.ColorTransform, -1);
				}
			}
		}

		internal bool ConnectPath
		{
			get { return connectPath; }
			set { connectPath = value; }
		}
		
		/// <summary>
		/// Returns true for the names DeviceCMYK or CMYK, or for an ICCBased array whose stream has
		/// N equal to 4. Because N falls back to 0, a stream without N does not count as CMYK.
		/// </summary>
		private bool IsCmykColorSpace(PdfCosDictionary dictionary)
		{
			bool isCmykSpace = false;
			PdfCosName colorSpaceName = dictionary[PdfNames.ColorSpace] as PdfCosName;

			if (colorSpaceName != null)
			{
				isCmykSpace = colorSpaceName.Value == "DeviceCMYK" || colorSpaceName.Value == "CMYK";
			}
			else
			{
				PdfCosArray colorSpaceArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;

				if (colorSpaceArray != null && colorSpaceArray.Length > 0)
				{
					colorSpaceName = colorSpaceArray[0] as PdfCosName;

					if (colorSpaceName != null)
					{
						if (colorSpaceName.Value == "ICCBased")
						{
							PdfCosStream iccStream = colorSpaceArray[1] as PdfCosStream;

							if (iccStream != null)
							{
								isCmykSpace = iccStream.AddQueue(PdfNames.N, 0) == 4;
							}
						}
					}
				}
			}

			return isCmykSpace;
		}

		internal PdfStream CheckBuilder(Stream imageStream, bool convertToArgb, bool option)
		{
			PdfBlockStream output = new PdfBlockStream();
			CheckBuilder(imageStream, output, convertToArgb, option);
			return output;
		}

		internal void CheckBuilder(Stream imageStream, PdfStream output, bool convertToArgb, bool option)
		{
			// The count comes from the dictionary rather than the decoded format, except that a
			// Gray8 frame forces 1. The stride and the buffer size rest on this count.
			int componentCount = this.isCmyk ? 4 : 3;
			BitmapFrame frame = BitmapDecoder.Create(imageStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];

			if (frame.Format == System.Windows.Media.PixelFormats.Gray8)
			{
				componentCount = 1;
			}

			int width = frame.PixelWidth;
			int height = frame.PixelHeight;

			int stride = width * componentCount;
			byte[] pixels = new byte[height * stride];
			frame.CopyPixels(pixels, stride, 0);

			// When convertToArgb is true, output must be a PdfArgbStream whose Buffer holds one
			// int per pixel.
			var argbStream = output as PdfArgbStream;

			if (!this.isCmyk)
			{
				if (convertToArgb)
				{
					if (componentCount != 1)
					{
						for (int offset = 0; offset < pixels.Length; offset += 3)
						{
							// Each triple is read as blue, green, red and packed with alpha 0xFF.
							// For example, the bytes 0x10, 0x20, 0x30 give 0xFF302010.
							argbStream.Buffer[offset / 3] = unchecked((int)0xff000000 + (pixels[offset + 2] << 16) + (pixels[offset + 1] << 8) + pixels[offset]);
						}
					}
					else
					{
						for (int i = 0; i < pixels.Length; i++)
						{
							// The gray byte fills red, green and blue, so 0x80 gives 0xFF808080.
							argbStream.Buffer[i] = unchecked((int)0xff000000 + (pixels[i] << 16) + (pixels[i] << 8) + pixels[i]);
						}
					}
				}
				else
				{
					if (componentCount != 1)
					{
						for (int row = 0; row < height; row++)
						{
							for (int column = 0; column < width; column++)
							{
								// Swaps the first and third byte of each pixel so the row is
								// written in red, green, blue order, with one Write per row.
								byte temp = pixels[row * stride + componentCount * column];
								pixels[row * stride + componentCount * column] = pixels[row * stride + componentCount * column + 2];
								pixels[row * stride + componentCount * column + 2] = temp;
							}
							output.Write(pixels, row * stride, width * componentCount);
						}
					}
					else
					{
						output.Write(pixels, 0, pixels.Length);
					}
				}
			}
			else
			{
				if (convertToArgb)
				{
					double red = 0, green = 0, blue = 0;
					byte[] rgb = new byte[3];

					double[] cmyk = new double[4];

					for (int offset = 0; offset < pixels.Length; offset += 4)
					{
						// Inverts each byte and scales it to the 0..1 range, so 255 gives 0.0 and
						// 0 gives 1.0.
						cmyk[0] = (255 - pixels[offset]) / 255d;
						cmyk[1] = (255 - pixels[offset + 1]) / 255d;
						cmyk[2] = (255 - pixels[offset + 2]) / 255d;
						cmyk[3] = (255 - pixels[offset + 3]) / 255d;

						PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);

						// Adding .5 before the cast rounds to the nearest value, so 0.5 gives 128.
						rgb[0] = (byte)((red * 255d) + .5);
						rgb[1] = (byte)((green * 255d) + .5);
						rgb[2] = (byte)((blue * 255d) + .5);

						argbStream.Buffer[offset / 4] = unchecked((int)0xff000000 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2]);
					}
				}
				else
				{
					for (int index = 0; index < pixels.Length; index++)
					{
						// Inverted in place, so 200 becomes 55, before a single Write of the whole
						// buffer.
						pixels[index] = (byte)(255 - pixels[index]);

					}
					output.Write(pixels, 0, pixels.Length);
				}
			}

		}
	}
}
