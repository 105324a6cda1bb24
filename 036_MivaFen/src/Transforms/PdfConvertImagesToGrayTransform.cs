/*
 * Rewrites the images a page draws as grayscale, in place in its resource dictionary.
 * TransformOperator looks up the XObject named by each image-drawing operator in the content
 * container's Resources/XObject dictionary. If that XObject is a stream with Subtype /Image, it
 * decodes the stream and swaps in a new gray stream under the same name. ConvertImageToGray picks
 * a path by color space. RGB, palette and other color spaces all weigh red, green and blue as
 * 0.21, 0.72 and 0.07, and add 0.5 so the byte cast rounds instead of truncating.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
	public class PdfConvertImagesToGrayTransform : PdfPageTransform
	{
		public PdfConvertImagesToGrayTransform()
		{
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			PdfDisplayImageXObjectOperator pdfDisplayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
			if (pdfDisplayImageXObjectOperator != null)
			{
				PdfCosDictionary pdfCosDictionary = base.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.XObject] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						// Any resource step that is missing or of another type ends the lookup
						// quietly, leaving the resources untouched.
						PdfCosStream pdfCosStream = pdfCosDictionary2[pdfDisplayImageXObjectOperator.ImageID] as PdfCosStream;
						if (pdfCosStream != null)
						{
							string subtype = pdfCosStream.ClearEditor("Subtype", "");
							if (subtype != "")
							{
								if (subtype == "/Image")
								{
									PdfVisualImage image = PdfImageDecoder.InsertMethod(pdfCosStream);
									PdfCosStream value = this.ConvertImageToGray(image);
									// The new stream is stored under the old name, so later
									// operators that name this image also draw the gray version.
									pdfCosDictionary2[pdfDisplayImageXObjectOperator.ImageID] = value;
								}
							}
						}
					}
				}
			}
			// The operator is always passed through unchanged, because only the resource it points
			// at changes.
			output.Add(input);
		}

		private PdfCosStream ConvertImageToGray(PdfVisualImage image)
		{
			PdfCosStream pdfCosStream = null;
			if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
			{
				pdfCosStream = this.ConvertRgbImageToGray(image);
			}
			else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
			{
				// The new stream takes the source stream's EnableDevice value, and the decoded
				// samples are reused as they are.
				pdfCosStream = new PdfCosStream(image.CosStream.EnableDevice);
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				pdfCosStream.InternalStream = Filter.FindComponent(image.ImageStream);
			}
			else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
			{
				pdfCosStream = this.ConvertIndexedImageToGray(image);
			}
			else
			{
				pdfCosStream = this.ConvertOtherImageToGray(image);
			}
			return pdfCosStream;
		}

		private PdfCosStream ConvertRgbImageToGray(PdfVisualImage image)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			if (image.BitsPerComponent == 8)
			{
				byte[] array = new byte[3];
				while (image.ImageStream.Read(array, 0, 3) == 3)
				{
					// For example, pure red (255,0,0) gives 0.21*255+0.5 = 54.05, which is stored
					// as 54.
					byte value = (byte)(0.21 * (double)array[0] + 0.72 * (double)array[1] + 0.07 * (double)array[2] + 0.5);
					pdfBlockStream.WriteByte(value);
				}
			}
			else if (image.BitsPerComponent == 4)
			{
				// Three bytes hold two 12-bit pixels, with red, green and blue as one nibble each.
				// The flag marks the first pixel of such a pair, and every row restarts on a byte
				// boundary.
				bool flag = true;
				byte b = 0;
				byte b2 = 0;
				byte b3 = 0;
				byte b4 = 0;
				for (int i = 0; i < image.Height; i++)
				{
					flag = true;
					for (int j = 0; j < image.Width; j++)
					{
						if (flag)
						{
							byte b5 = (byte)image.ImageStream.ReadByte();
							b = (byte)image.ImageStream.ReadByte();
							// OR-ing with 15 keeps the high nibble and fills the low bits.
							// Shifting left by 4 first moves a low nibble up, so nibble 0xA
							// becomes 0xAF (175).
							b2 = (byte)(b5 | 15);
							b3 = (byte)((int)(b5 << 4) | 15);
							b4 = (byte)(b | 15);
						}
						else
						{
							byte b6 = (byte)image.ImageStream.ReadByte();
							b2 = (byte)((int)(b << 4) | 15);
							b3 = (byte)(b6 | 15);
							b4 = (byte)((int)(b6 << 4) | 15);
						}
						byte value2 = (byte)(0.21 * (double)b2 + 0.72 * (double)b3 + 0.07 * (double)b4 + 0.5);
						pdfBlockStream.WriteByte(value2);
						flag = !flag;
					}
				}
			}
			// The stream is rewound so the filter reads the gray bytes from the first one.
			pdfBlockStream.Position = 0L;
			return new PdfCosStream(image.CosStream.EnableDevice)
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				[PdfNames.ColorSpace] = PdfNames.DeviceGray,
				[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0),
				InternalStream = Filter.FindComponent(pdfBlockStream)
			};
		}

		private PdfCosStream ConvertIndexedImageToGray(PdfVisualImage image)
		{
			(image.ColorSpace as PdfIndexedColorSpace).Init();
			byte[] rgbColorTable = (image.ColorSpace as PdfIndexedColorSpace).RgbColorTable;
			// Each palette entry takes 3 RGB bytes and becomes one gray byte. The index samples
			// stay valid, so they are reused unchanged.
			byte[] array = new byte[rgbColorTable.Length / 3];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (byte)(0.21 * (double)rgbColorTable[3 * i] + 0.72 * (double)rgbColorTable[3 * i + 1] + 0.07 * (double)rgbColorTable[3 * i + 2] + 0.5);
			}
			return new PdfCosStream(image.CosStream.EnableDevice)
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				[PdfNames.ColorSpace] = new PdfIndexedColorSpace
				{
					BaseColorSpace = PdfGrayColorSpace.Instance,
					ColorCount = array.Length,
					ColorTable = array
				}.PrintToolbar,
				InternalStream = Filter.FindComponent(image.ImageStream)
			};
		}

		private PdfCosStream ConvertOtherImageToGray(PdfVisualImage image)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			int colorComponentCount = image.ColorSpace.ColorComponentCount;
			if (image.BitsPerComponent == 8)
			{
				double[] colorComponents = new double[colorComponentCount];
				// workBuffer holds one pixel's raw components. ConvertToRgb then writes three RGB
				// bytes back into that same buffer, overwriting the input.
				while (image.ImageStream.Read(this.workBuffer, 0, colorComponentCount) == colorComponentCount)
				{
					for (int i = 0; i < colorComponentCount; i++)
					{
						// Each component is scaled to 0..1, so 255 becomes 1.0, before it is
						// handed to the color space.
						colorComponents[i] = (double)this.workBuffer[i] / 255.0;
					}
					image.ColorSpace.ConvertToRgb(colorComponents, 0, this.workBuffer, 0);
					byte value = (byte)(0.21 * (double)this.workBuffer[0] + 0.72 * (double)this.workBuffer[1] + 0.07 * (double)this.workBuffer[2] + 0.5);
					pdfBlockStream.WriteByte(value);
				}
			}
			pdfBlockStream.Position = 0L;
			return new PdfCosStream(image.CosStream.EnableDevice)
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				[PdfNames.ColorSpace] = PdfNames.DeviceGray,
				[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0),
				InternalStream = Filter.FindComponent(pdfBlockStream)
			};
		}
	}
}
