/*
 * Replaces colour images drawn by a page's content with grayscale versions, leaving the content
 * operators themselves untouched. TransformOperator runs once per operator. For an image-drawing
 * operator it finds the named image in the container's Resources/XObject dictionary, decodes it
 * and passes it to ConvertImage, which picks a routine by colour space. Each routine returns a new
 * Flate-compressed stream or null, and only a non-null result replaces the dictionary entry. Every
 * operator, image or not, is copied to the output list.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.NetCore;

namespace MivaFen.Transforms
{
	public class PdfConvertImagesToGrayTransform : PdfPageTransform
	{
		public PdfConvertImagesToGrayTransform()
		{
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{

			PdfDisplayImageXObjectOperator imageOperator = input as PdfDisplayImageXObjectOperator;
			if (imageOperator != null)
			{
				PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					PdfCosDictionary xobject = resources[PdfNames.XObject] as PdfCosDictionary;
					if (xobject != null)
					{
						PdfCosStream imageStream = xobject[imageOperator.ImageID] as PdfCosStream;
						if (imageStream != null)
						{
							// Images with no /ColorSpace entry, or already /DeviceGray, skip
							// decoding and keep their stream.
							string colorSpaceName = imageStream.GetKeyValueAsString("/ColorSpace", "");
							if (colorSpaceName != "" && colorSpaceName != "/DeviceGray")
							{
								PdfVisualImage image = PdfImageDecoder.DecodeWithoutMask(imageStream);
								PdfCosStream convertedImageStream = this.ConvertImage(image);
								if (convertedImageStream != null)
								{
									// The entry is swapped in the shared XObject dictionary, so
									// later draws of the same name through these resources also
									// get the gray image.
									xobject[imageOperator.ImageID] = convertedImageStream;
								}
							}
						}
					}
				}
			}
			// The operator is added as is in every case; only the resource it names may change.
			output.Add(input);
		}

		/// <summary>
		/// Returns null for bit depths the chosen routine does not handle, and the caller then
		/// keeps the original image.
		/// </summary>
		private PdfCosStream ConvertImage(PdfVisualImage image)
		{
			PdfCosStream imageStream = null;
			if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
			{
				imageStream = this.ConvertRgbImage(image);
			}
			else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
			{
				// Decoded CalGray samples already hold one gray value per pixel, so they are only
				// re-compressed and relabelled DeviceGray.
				imageStream = new PdfCosStream(image.CosStream.Objects);
				imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				imageStream.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
			}
			else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
			{
				imageStream = this.ConvertIndexedImage(image);
			}
			else
			{
				imageStream = this.ConvertGenericImage(image);
			}
			return imageStream;
		}

		private PdfCosStream ConvertRgbImage(PdfVisualImage image)
		{
			PdfBlockStream output = new PdfBlockStream();

			if (image.BitsPerComponent == 8)
			{
				byte[] buffer = new byte[3];
				while (image.ImageStream.Read(buffer, 0, 3) == 3)
				{
					// Weighted sum plus 0.5 rounds to nearest; for example pure red (255,0,0)
					// gives 53.55 + 0.5 = 54.05, stored as 54.
					byte gray = (byte)(0.21 * buffer[0] + 0.72 * buffer[1] + 0.07 * buffer[2] + 0.5);
					output.WriteByte(gray);
				}
			}
			else if (image.BitsPerComponent == 4)
			{
				// At 4 bits, two pixels share three bytes; indexB alternates between the pixel
				// that reads two bytes and the one that reads a single byte, using the nibble
				// saved in B4.
				bool indexB = true;
				byte B4 = (byte)0;
				byte R = (byte)0;
				byte G = (byte)0;
				byte B = (byte)0;
				for (int i = 0; i < image.Height; i++)
				{
					// Resetting at each row start treats every row as starting on a byte boundary.
					indexB = true;
					for (int j = 0; j < image.Width; j++)
					{
						if (indexB)
						{
							byte RG = (byte)image.ImageStream.ReadByte();
							B4 = (byte)image.ImageStream.ReadByte();
							R = (byte)(RG | 0x0F);
							G = (byte)((RG << 4) | 0x0F);
							B = (byte)(B4 | 0x0F);
						}
						else
						{
							byte GB4 = (byte)image.ImageStream.ReadByte();
							R = (byte)((B4 << 4) | 0x0F);
							G = (byte)(GB4 | 0x0F);
							B = (byte)((GB4 << 4) | 0x0F);
						}
						byte gray = (byte)(0.21 * R + 0.72 * G + 0.07 * B + 0.5);
						output.WriteByte(gray);
						indexB = !indexB;
					}
				}
			}
			else
			{
				// Other bit depths are not converted; the caller keeps the original image.
				return null;
			}
			// Rewinds the buffer so encoding starts at the first gray byte written.
			output.Position = 0;

			PdfCosStream convertedStream = new PdfCosStream(image.CosStream.Objects)
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				[PdfNames.ColorSpace] = PdfNames.DeviceGray,
				[PdfNames.BitsPerComponent] = new PdfCosNumber(8),
				InternalStream = StreamFilters.FlateEncode(output)
			};

			return convertedStream;
		}

		private PdfCosStream ConvertIndexedImage(PdfVisualImage image)
		{
			(image.ColorSpace as PdfIndexedColorSpace).Init();
			byte[] colorTable = (image.ColorSpace as PdfIndexedColorSpace).RgbColorTable;
			// One gray entry per RGB triple; the index samples are reused unchanged, so index i
			// now maps to grayTable[i].
			byte[] grayTable = new byte[colorTable.Length / 3];
			int i;
			for (i = 0; i < grayTable.Length; i++)
			{
				grayTable[i] = (byte)(0.21 * colorTable[3 * i + 0] + 0.72 * colorTable[3 * i + 1] + 0.07 * colorTable[3 * i + 2] + 0.5);
			}
			PdfIndexedColorSpace grayIndexedColorSpace = new PdfIndexedColorSpace();
			grayIndexedColorSpace.BaseColorSpace = new PdfGrayColorSpace();
			grayIndexedColorSpace.ColorCount = grayTable.Length;
			grayIndexedColorSpace.ColorTable = grayTable;

			PdfCosStream convertedStream = new PdfCosStream(image.CosStream.Objects)
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				[PdfNames.ColorSpace] = grayIndexedColorSpace.InternalCosObject,
				InternalStream = StreamFilters.FlateEncode(image.ImageStream)
			};
			return convertedStream;
		}

		private PdfCosStream ConvertGenericImage(PdfVisualImage image)
		{
			PdfBlockStream output = new PdfBlockStream();
			// For 8-bit data each pixel spans this many bytes, one per colour component.
			int pixelSize = image.ColorSpace.ColorComponentCount;
			if (image.BitsPerComponent == 8)
			{
				double[] part = new double[pixelSize];
				while (image.ImageStream.Read(workBuffer, 0, pixelSize) == pixelSize)
				{
					int component = 0;
					for (component = 0; component < pixelSize; component++)
					{
						// Components are scaled to 0..1 before ConvertToRgb; for example a byte of
						// 255 becomes 1.0.
						part[component] = ((double)workBuffer[component]) / 255;
					}
					image.ColorSpace.ConvertToRgb(part, 0, workBuffer, 0);
					byte gray = (byte)(0.21 * workBuffer[0] + 0.72 * workBuffer[1] + 0.07 * workBuffer[2] + 0.5);
					output.WriteByte(gray);
				}
			}
			else
			{
				return null;
			}
			output.Position = 0;

			PdfCosStream convertedStream = new PdfCosStream(image.CosStream.Objects)
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				[PdfNames.ColorSpace] = PdfNames.DeviceGray,
				[PdfNames.BitsPerComponent] = new PdfCosNumber(8),
				InternalStream = StreamFilters.FlateEncode(output)
			};

			return convertedStream;
		}
	}
}
