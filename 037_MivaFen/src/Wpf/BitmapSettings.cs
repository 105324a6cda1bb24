/*
 * Converts WPF bitmaps into PDF image XObjects built as PdfCosStream dictionaries, and adjusts the
 * soft mask of an existing image stream to a uniform alpha. DisconnectOutline picks an encoder by
 * pixel format. Most encoders copy pixels with CopyPixels into a 4-byte-aligned buffer, strip the
 * row padding into a PdfBlockStream and store the result of Filter.NavigateSelection as the stream
 * content. 24-bit images are JPEG-encoded instead, 32-bit images split out an alpha mask, and
 * 1-bit images are CCITT-encoded.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;


namespace MivaFen.Wpf
{
	internal class BitmapSettings
	{
		/// <summary>
		/// Applies a constant alpha to an image stream. With no SMask it builds a DeviceGray mask
		/// of width*height bytes, all the same value. With an SMask it rewrites the decoded mask
		/// bytes so zero bytes stay 0 and any nonzero byte becomes the alpha value. Alpha is
		/// expected in 0..1. For example, 0.5 gives (byte)(127.5+0.5)=128 and 1.0 gives
		/// (byte)255.5=255.
		/// </summary>
		internal static void ReduceResource(PdfCosStream image, double alpha)
		{
			// The two values read here become the Width and Height of a newly built mask and set
			// how many mask bytes are written.
			int width = image.SortRegistry(DirectoryStream.DisconnectOutline(24496), 0);
			int height = image.SortRegistry(DirectoryStream.DisconnectOutline(24509), 0);
			PdfCosStream pdfCosStream = image[PdfNames.SMask] as PdfCosStream;
			if (pdfCosStream == null)
			{
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				checked
				{
					for (int i = 0; i < width * height; i++)
					{
						// Inside the checked block, an alpha large enough to push 255*alpha+0.5 to
						// 256 or more throws OverflowException instead of wrapping.
						pdfBlockStream.WriteByte((byte)(255.0 * alpha + 0.5));
					}
					pdfCosStream = new PdfCosStream();
					pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)width);
					pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)height);
					pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
					pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
					pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
					pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					pdfCosStream.InternalStream = Filter.NavigateSelection(pdfBlockStream);
					// Length is taken from the Stream after InternalStream is replaced, so it
					// describes the stored bytes rather than the uncompressed pixel count.
					pdfCosStream[PdfNames.Length] = new PdfCosNumber((double)pdfCosStream.Stream.Length);
					image[PdfNames.SMask] = pdfCosStream;
				}
			}
			else
			{
				PdfStream pdfStream = pdfCosStream.DecodedStream;
				byte alphaValue = (byte)(255.0 * alpha + 0.5);
				checked
				{
					// Iterates over the decoded length captured as an int. Each byte Peek reports
					// as nonzero is written back as the alpha value, so pixels fully hidden by the
					// old mask stay hidden.
					for (int i = 0; i < (int)pdfStream.Length; i++)
					{
						if (pdfStream.Peek() != 0)
						{
							pdfStream.WriteByte(alphaValue);
						}
						else
						{
							pdfStream.WriteByte(0);
						}
					}
					// The rewritten decoded data goes back through Filter.NavigateSelection, and
					// Length is refreshed to match.
					pdfCosStream.InternalStream = Filter.NavigateSelection(pdfStream);
					pdfCosStream[PdfNames.Length] = new PdfCosNumber((double)pdfCosStream.Stream.Length);
				}
			}
		}

		/// <summary>
		/// Convenience entry point equivalent to DisconnectOutline with options 0.
		/// </summary>
		internal static PdfCosStream GetImageObject(BitmapSource image)
		{
			return BitmapSettings.DisconnectOutline(image, 0);
		}

		/// <summary>
		/// Dispatches on the exact WPF pixel format. Any format not listed, such as Pbgra32, Rgb24
		/// or Indexed2, leaves result null, so callers must handle a null return.
		/// </summary>
		internal static PdfCosStream DisconnectOutline(BitmapSource image, int options)
		{
			PdfCosStream result = null;
			if (image.Format.Equals(PixelFormats.Bgra32) || image.Format.Equals(PixelFormats.Bgr32))
			{
				result = BitmapSettings.Get32bppArgbImageObject(image);
			}
			else if (image.Format.Equals(PixelFormats.Bgr24))
			{
				result = BitmapSettings.Get24bppRgbImageObject(image);
			}
			else if (image.Format.Equals(PixelFormats.Gray8))
			{
				result = BitmapSettings.Get8bppGrayImageObject(image);
			}
			else if (image.Format.Equals(PixelFormats.Indexed8))
			{
				result = BitmapSettings.Get8bppIndexedImageObject(image);
			}
			else if (image.Format.Equals(PixelFormats.Indexed4))
			{
				result = BitmapSettings.Get4bppIndexedImageObject(image);
			}
			else if (image.Format.Equals(PixelFormats.Indexed1))
			{
				result = BitmapSettings.Get1bppIndexedImageObject(image);
			}
			return result;
		}

		private static PdfCosStream Get8bppGrayImageObject(BitmapSource image)
		{
			checked
			{
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				PdfCosStream pdfCosStream = new PdfCosStream();
				pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
				pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				// Row stride is the bytes per row rounded up to a multiple of 4. For width 10 at 8
				// bpp: (80+7)/8=10, then (10+3)/4*4=12.
				int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
				stride = (stride + 3) / 4 * 4;
				byte[] pixels = new byte[pixelHeight * stride];
				image.CopyPixels(pixels, stride, 0);
				for (int i = 0; i < pixelHeight; i++)
				{
					// Only the first pixelWidth bytes of each row are written, one byte per gray
					// pixel, so the padding bytes never reach the PDF stream.
					pdfBlockStream.Write(pixels, i * stride, pixelWidth);
				}
				pdfCosStream.InternalStream = Filter.NavigateSelection(pdfBlockStream);
				return pdfCosStream;
			}
		}

		private static PdfCosStream Get24bppRgbImageObject(BitmapSource image)
		{
			checked
			{
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				PdfCosStream pdfCosStream = new PdfCosStream
				{
					[PdfNames.Width] = new PdfCosNumber((double)pixelWidth),
					[PdfNames.Height] = new PdfCosNumber((double)pixelHeight),
					[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0),
					[PdfNames.Subtype] = PdfNames.Image,
					[PdfNames.ColorSpace] = PdfNames.DeviceRGB,
					[PdfNames.Filter] = PdfNames.DCTDecode
				};
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				// The bitmap is JPEG-encoded straight into the block stream and stored without
				// Filter.NavigateSelection, because DCTDecode expects the raw JPEG bytes. The
				// encoding is lossy.
				new JpegBitmapEncoder
				{
					Frames = 
					{
						BitmapFrame.Create(image)
					}
				}.Save(pdfBlockStream);
				pdfCosStream.InternalStream = pdfBlockStream;
				return pdfCosStream;
			}
		}

		/// <summary>
		/// Builds a DeviceGray 8-bit image whose Decode entry is set from a BitmapEventArgs value.
		/// Rows are copied as pixelWidth bytes each, which assumes the source has one byte per
		/// pixel.
		/// </summary>
		internal static PdfCosStream GetSoftMaskImageObject(BitmapSource image)
		{
			checked
			{
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				PdfCosStream pdfCosStream = new PdfCosStream();
				pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
				pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				pdfCosStream[PdfNames.Decode] = new BitmapEventArgs(DirectoryStream.DisconnectOutline(24524));
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
				stride = (stride + 3) / 4 * 4;
				byte[] pixels = new byte[pixelHeight * stride];
				image.CopyPixels(pixels, stride, 0);
				for (int i = 0; i < pixelHeight; i++)
				{
					pdfBlockStream.Write(pixels, i * stride, pixelWidth);
				}
				pixels = null;
				pdfCosStream.InternalStream = Filter.NavigateSelection(pdfBlockStream);
				return pdfCosStream;
			}
		}

		private static PdfCosStream Get32bppArgbImageObject(BitmapSource image)
		{
			checked
			{
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				PdfCosStream pdfCosStream = new PdfCosStream();
				pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
				pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
				// Four bytes per pixel make width*4 already a multiple of 4, so no extra rounding
				// is needed for CopyPixels.
				int stride = image.PixelWidth * 4;
				byte[] pixels = new byte[pixelHeight * stride];
				image.CopyPixels(pixels, stride, 0);
				bool isBgr32 = image.Format.Equals(PixelFormats.Bgr32);
				for (int i = 0; i < pixelHeight; i++)
				{
					int rowOffset = i * stride;
					for (int j = 0; j < pixelWidth; j++)
					{
						// WPF stores Bgra32 and Bgr32 pixels in byte order B, G, R, A/X. Alpha
						// goes to the mask stream, with Bgr32's unused fourth byte replaced by
						// 255. Colour is written in R, G, B order to match DeviceRGB.
						pdfBlockStream2.WriteByte(isBgr32 ? (byte)255 : pixels[rowOffset + 4 * j + 3]);
						pdfBlockStream.WriteByte(pixels[rowOffset + 4 * j + 2]);
						pdfBlockStream.WriteByte(pixels[rowOffset + 4 * j + 1]);
						pdfBlockStream.WriteByte(pixels[rowOffset + 4 * j]);
					}
				}
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream.InternalStream = Filter.NavigateSelection(pdfBlockStream);
				// The soft mask is attached only if some alpha byte is below 255; a fully opaque
				// bitmap gets no SMask. Bgr32 bitmaps take this path too, but their fourth byte
				// is written as 255, so they get no mask.
				bool hasTransparency = false;
				// Writing left the position at the end, so it is reset before the mask bytes are
				// scanned for a value below 255.
				pdfBlockStream2.Position = 0L;
				for (int k = 0; k < (int)pdfBlockStream2.Length; k++)
				{
					if (pdfBlockStream2.ReadByte() != 255)
					{
						hasTransparency = true;
						break;
					}
				}
				if (hasTransparency)
				{
					PdfCosStream pdfCosStream2 = new PdfCosStream();
					pdfCosStream2[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
					pdfCosStream2[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
					pdfCosStream2[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
					pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
					pdfCosStream2[PdfNames.Subtype] = PdfNames.Image;
					pdfCosStream2[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					pdfCosStream2.InternalStream = Filter.NavigateSelection(pdfBlockStream2);
					pdfCosStream[PdfNames.SMask] = pdfCosStream2;
				}
				return pdfCosStream;
			}
		}

		private static PdfCosStream Get8bppIndexedImageObject(BitmapSource image)
		{
			// Stays -1 unless some palette entry has alpha 0. It then holds the index of the first
			// such entry, which becomes a colour-key Mask.
			int transparentIndex = -1;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			checked
			{
				for (int i = 0; i < image.Palette.Colors.Count; i++)
				{
					// The palette is written as packed R,G,B triples to form the Indexed lookup
					// table. Partial alpha values below 255 but above 0 are not represented.
					pdfBlockStream.WriteByte(image.Palette.Colors[i].R);
					pdfBlockStream.WriteByte(image.Palette.Colors[i].G);
					pdfBlockStream.WriteByte(image.Palette.Colors[i].B);
					if (image.Palette.Colors[i].A == 0)
					{
						if (transparentIndex == -1)
						{
							transparentIndex = i;
						}
					}
				}
				PdfCosStream pdfCosStream = new PdfCosStream();
				pdfCosStream.InternalStream = Filter.NavigateSelection(pdfBlockStream);
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				PdfCosArray pdfCosArray = new PdfCosArray();
				pdfCosArray.Add(PdfNames.Indexed);
				pdfCosArray.Add(PdfNames.DeviceRGB);
				// The Indexed colour space is written as [Indexed DeviceRGB 255 lookup], with the
				// highest index fixed at 255 whatever the palette count.
				pdfCosArray.Add(new PdfCosNumber(255.0));
				pdfCosArray.Add(pdfCosStream);
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				PdfCosStream pdfCosStream2 = new PdfCosStream();
				pdfCosStream2[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
				pdfCosStream2[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
				pdfCosStream2[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream2[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream2[PdfNames.ColorSpace] = pdfCosArray;
				if (transparentIndex != -1)
				{
					// A colour-key mask [i i] hides every pixel whose index equals i. For example,
					// if palette entry 3 is the first with A=0, Mask becomes [3 3].
					PdfCosArray pdfCosArray2 = new PdfCosArray(new double[]
					{
						(double)transparentIndex,
						(double)transparentIndex
					});
					pdfCosStream2[PdfNames.Mask] = pdfCosArray2;
				}
				PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
				int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
				stride = (stride + 3) / 4 * 4;
				byte[] pixels = new byte[pixelHeight * stride];
				image.CopyPixels(pixels, stride, 0);
				for (int j = 0; j < pixelHeight; j++)
				{
					pdfBlockStream2.Write(pixels, j * stride, pixelWidth);
				}
				pdfCosStream2.InternalStream = Filter.NavigateSelection(pdfBlockStream2);
				return pdfCosStream2;
			}
		}

		private static PdfCosStream Get4bppIndexedImageObject(BitmapSource image)
		{
			int transparentIndex = -1;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			checked
			{
				for (int i = 0; i < image.Palette.Colors.Count; i++)
				{
					pdfBlockStream.WriteByte(image.Palette.Colors[i].R);
					pdfBlockStream.WriteByte(image.Palette.Colors[i].G);
					pdfBlockStream.WriteByte(image.Palette.Colors[i].B);
					if (image.Palette.Colors[i].A == 0)
					{
						if (transparentIndex == -1)
						{
							transparentIndex = i;
						}
					}
				}
				PdfCosStream pdfCosStream = new PdfCosStream();
				// Unlike the 8-bit case, this lookup table is stored unfiltered and without a
				// Filter entry.
				pdfCosStream.InternalStream = pdfBlockStream;
				PdfCosArray pdfCosArray = new PdfCosArray();
				pdfCosArray.Add(PdfNames.Indexed);
				pdfCosArray.Add(PdfNames.DeviceRGB);
				// The highest index is fixed at 15 for 4-bit samples.
				pdfCosArray.Add(new PdfCosNumber(15.0));
				pdfCosArray.Add(pdfCosStream);
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				PdfCosStream pdfCosStream2 = new PdfCosStream();
				pdfCosStream2[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
				pdfCosStream2[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
				pdfCosStream2[PdfNames.BitsPerComponent] = new PdfCosNumber(4.0);
				pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream2[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream2[PdfNames.ColorSpace] = pdfCosArray;
				if (transparentIndex != -1)
				{
					PdfCosArray pdfCosArray2 = new PdfCosArray(new double[]
					{
						(double)transparentIndex,
						(double)transparentIndex
					});
					pdfCosStream2[PdfNames.Mask] = pdfCosArray2;
				}
				// Two 4-bit indices share a byte, so a row needs (width+1)/2 bytes. For width 5:
				// rowBytes=3, while stride is (20+7)/8=3 rounded to 4.
				int rowBytes = (pixelWidth + 1) / 2;
				PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
				int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
				stride = (stride + 3) / 4 * 4;
				byte[] pixels = new byte[pixelHeight * stride];
				image.CopyPixels(pixels, stride, 0);
				for (int j = 0; j < pixelHeight; j++)
				{
					pdfBlockStream2.Write(pixels, j * stride, rowBytes);
				}
				pdfCosStream2.InternalStream = Filter.NavigateSelection(pdfBlockStream2);
				return pdfCosStream2;
			}
		}

		private static PdfCosStream Get1bppIndexedImageObject(BitmapSource image)
		{
			checked
			{
				int pixelWidth = image.PixelWidth;
				int pixelHeight = image.PixelHeight;
				// One bit per pixel. Width 10 needs (10+7)/8=2 bytes per row, while stride rounds
				// to 4, so rows are repacked without padding before encoding.
				int rowBytes = (pixelWidth + 7) / 8;
				byte[] packedBits = new byte[rowBytes * pixelHeight];
				int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
				stride = (stride + 3) / 4 * 4;
				byte[] pixels = new byte[pixelHeight * stride];
				image.CopyPixels(pixels, stride, 0);
				for (int i = 0; i < pixelHeight; i++)
				{
					Array.Copy(pixels, i * stride, packedBits, i * rowBytes, rowBytes);
				}
				PdfCosStream pdfCosStream = new PdfCosStream();
				pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)pixelWidth);
				pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)pixelHeight);
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0);
				PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber((double)pixelWidth);
				pdfCosDictionary[PdfNames.Rows] = new PdfCosNumber((double)pixelHeight);
				// K = -1 selects pure two-dimensional (Group 4) CCITT coding in the PDF
				// DecodeParms.
				pdfCosDictionary[PdfNames.K] = new PdfCosNumber(-1.0);
				// Only the red channel of palette entry 0 is tested. A zero red value there marks
				// index 0 as black, and BlackIs1 is set true.
				if (image.Format.Equals(PixelFormats.Indexed1) && image.Palette.Colors[0].R == 0)
				{
					pdfCosDictionary[PdfNames.BlackIs1] = new PdfCosBoolean(true);
				}
				else
				{
					pdfCosDictionary[PdfNames.BlackIs1] = new PdfCosBoolean(false);
				}
				PdfCosArray pdfCosArray = new PdfCosArray(new double[]
				{
					0.0,
					1.0
				});
				pdfCosStream[PdfNames.Decode] = pdfCosArray;
				pdfCosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				pdfCosStream[PdfNames.DecodeParms] = pdfCosDictionary;
				// The packed, padding-free bit rows are handed to CcittEncoder with the image
				// dimensions, and its output becomes the stream content directly.
				CcittEncoder ccittEncoder = new CcittEncoder(pixelWidth, pixelHeight, new MemoryStream(packedBits), true);
				pdfCosStream.InternalStream = ccittEncoder.Encode();
				return pdfCosStream;
			}
		}
	}
}
