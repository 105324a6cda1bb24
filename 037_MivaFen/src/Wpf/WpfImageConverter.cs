/*
 * Converts WPF BitmapSource pixels into PDF image streams and adjusts image soft masks.
 * GetCosImage picks one private encoder by pixel format. Each encoder copies pixels out with
 * CopyPixels, repacks rows without padding, and fills a PdfCosStream dictionary with Width,
 * Height, BitsPerComponent, ColorSpace and Filter entries. Alpha is carried either as a separate
 * DeviceGray SMask stream for 32-bit formats, or as a color-key Mask naming the first fully
 * transparent palette entry for indexed formats. SetSoftMaskOpacity works on an existing image
 * stream, adding or rewriting its SMask.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Creates COS object from WPF Bitmap image.
	/// </summary>
	internal class WpfImageConverter
	{
		/// <summary>
		/// Inits WpfImageConverter.
		/// </summary>
		public WpfImageConverter()
		{

		}

		/// <summary>
		/// Applies a constant opacity to the soft mask of an image.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="opacity">The opacity.</param>
		internal static void SetSoftMaskOpacity(PdfCosStream image, double opacity)
		{
			// Width and height are read back from the image stream through GenerateIcon. A newly
			// built mask holds exactly one byte per pixel, width times height.
			int imageWidth = image.GenerateIcon(FunctionContext.SearchEditor(24812), 0);
			int imageHeight = image.GenerateIcon(FunctionContext.SearchEditor(24825), 0);
			// The SMask entry is read with as, so a missing entry or a value that is not a stream
			// both take the create branch.
			var smaskImage = image[PdfNames.SMask] as PdfCosStream;
			if (smaskImage == null)
			{
				// With no usable soft mask, a uniform 8-bit gray mask is built where every byte is
				// the opacity scaled to 0..255 and rounded. For example, opacity 0.5 gives
				// 255*0.5+0.5 = 128.
				var maskBuffer = new PdfBlockStream();
				for (int i = 0; i < imageWidth * imageHeight; i++)
				{
					maskBuffer.WriteByte((byte)(255 * opacity + 0.5));
				}
				smaskImage = new PdfCosStream();
				smaskImage[PdfNames.Width] = new PdfCosNumber(imageWidth);
				smaskImage[PdfNames.Height] = new PdfCosNumber(imageHeight);
				smaskImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				smaskImage[PdfNames.Filter] = PdfNames.FlateDecode;
				smaskImage[PdfNames.Subtype] = PdfNames.Image;
				smaskImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				smaskImage.InternalStream = Filter.SelectControl(maskBuffer);
				// Length is set after SelectControl, so it counts the stored bytes rather than the
				// width*height bytes written above.
				smaskImage[PdfNames.Length] = new PdfCosNumber(smaskImage.Stream.Length);
				image[PdfNames.SMask] = smaskImage;
			}
			else
			{
				// With an existing mask, each position whose peeked value is nonzero gets the
				// opacity byte and each zero stays zero. Areas that were fully masked out stay
				// masked, while every other pixel takes one constant alpha.
				var smask = smaskImage.DecodedStream;
				var alpha = (byte)(255 * opacity + 0.5);
				for (int i = 0; i < smask.Length; i++)
				{
					if (smask.Peek() != 0)
					{
						smask.WriteByte(alpha);
						continue;
					}
					smask.WriteByte(0);
				}
				smaskImage.InternalStream = Filter.SelectControl(smask);
				smaskImage[PdfNames.Length] = new PdfCosNumber(smaskImage.Stream.Length);
			}
		}
		/// <summary>
		/// Gets COS stream of image with no alpha channel.
		/// </summary>
		/// <param name="image">The image.</param>
		internal static PdfCosStream GetCosImage(BitmapSource image)
		{
			return GetCosImage(image, 0);
		}

		/// <summary>
		/// Gets COS stream of image, encoded according to its pixel format.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="flags"></param>
		internal static PdfCosStream GetCosImage(BitmapSource image, int flags)
		{
			PdfCosStream imageStream = null;
			// Only the pixel format chooses the path, and Bgra32 and Bgr32 share the 32-bit path.
			// Any other format, such as Pbgra32 or Rgb24, falls through and returns null, so
			// callers must check the result.
			if (image.Format.Equals(PixelFormats.Bgra32) || image.Format.Equals(PixelFormats.Bgr32))
			{
				imageStream = Get32bppArgbCosImage(image);
			}
			else if (image.Format.Equals(PixelFormats.Bgr24))
			{
				imageStream = Get24bppRgbCosImage(image);
			}
			else if (image.Format.Equals(PixelFormats.Gray8))
			{
				imageStream = Get8bppGrayCosImage(image);
			}
			else if (image.Format.Equals(PixelFormats.Indexed8))
			{
				imageStream = Get8bppIndexedCosImage(image);
			}
			else if (image.Format.Equals(PixelFormats.Indexed4))
			{
				imageStream = Get4bppIndexedCosImage(image);
			}
			else if (image.Format.Equals(PixelFormats.Indexed1))
			{
				imageStream = Get1bppIndexedCosImage(image);
			}
			return imageStream;
		}

		/// <summary>
		/// Gets Gray COS image.
		/// </summary>
		/// <param name="image"></param>
		private static PdfCosStream Get8bppGrayCosImage(BitmapSource image)
		{
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
			imageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

			PdfBlockStream imageDataStream = new PdfBlockStream();
			// Bits per row are rounded up to whole bytes, then up to a multiple of 4 for
			// CopyPixels. A 10-pixel Gray8 row is 10 bytes padded to 12, and only the first 10
			// bytes of each row are written out.
			int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
			stride = ((stride + 3) / 4) * 4;
			byte[] pixels = new byte[imageHeight * stride];
			image.CopyPixels(pixels, stride, 0);
			for (int i = 0; i < imageHeight; i++)
			{
				imageDataStream.Write(pixels, i * stride, imageWidth);
			}
			imageStream.InternalStream = Filter.SelectControl(imageDataStream);
			return imageStream;
		}

		/// <summary>
		/// Gets 24 bit RGB COS image.
		/// </summary>
		/// <param name="image"></param>
		private static PdfCosStream Get24bppRgbCosImage(BitmapSource image)
		{
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			// The 24-bit path is stored as JPEG. DCTDecode is declared and the encoder output goes
			// in as the stream unchanged, without SelectControl, so the color data is lossy and no
			// alpha is kept.
			PdfCosStream imageStream = new PdfCosStream()
			{
				[PdfNames.Width] = new PdfCosNumber(imageWidth),
				[PdfNames.Height] = new PdfCosNumber(imageHeight),
				[PdfNames.BitsPerComponent] = new PdfCosNumber(8),
				[PdfNames.Subtype] = PdfNames.Image,
				[PdfNames.ColorSpace] = PdfNames.DeviceRGB,
				[PdfNames.Filter] = PdfNames.DCTDecode
			};
			PdfBlockStream imageDataStream = new PdfBlockStream();
			var encoder = new JpegBitmapEncoder
			{
				Frames =
					{
						BitmapFrame.Create(image)
					}
			};
			encoder.Save(imageDataStream);
			imageStream.InternalStream = imageDataStream;
			return imageStream;
		}

		/// <summary>
		/// Builds an 8-bit DeviceGray image from the bitmap's bytes for use as a soft mask. Each
		/// row writes imageWidth bytes, so the source is expected to hold one byte per pixel. The
		/// Decode entry comes from FunctionContext.SearchEditor rather than a literal array.
		/// </summary>
		internal static PdfCosStream GetSoftMaskCosImage(BitmapSource image)
		{
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
			imageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			imageStream[PdfNames.Decode] = new PathQueue(FunctionContext.SearchEditor(24840));
			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

			PdfBlockStream imageDataStream = new PdfBlockStream();
			int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
			stride = ((stride + 3) / 4) * 4;
			byte[] pixels = new byte[imageHeight * stride];
			image.CopyPixels(pixels, stride, 0);
			for (int i = 0; i < imageHeight; i++)
			{
				imageDataStream.Write(pixels, i * stride, imageWidth);
			}

			pixels = null;
			imageStream.InternalStream = Filter.SelectControl(imageDataStream);
			return imageStream;
		}

		/// <summary>
		/// Gets 32 bit ARGB COS image.
		/// </summary>
		/// <param name="image"></param>
		private static PdfCosStream Get32bppArgbCosImage(BitmapSource image)
		{
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
			imageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
			PdfBlockStream imageDataStream = new PdfBlockStream();
			PdfBlockStream alphaStream = new PdfBlockStream();
			// At four bytes per pixel every row is already a multiple of 4, so no padding step is
			// needed here.
			int stride = image.PixelWidth * 4;
			byte[] pixels = new byte[imageHeight * stride];
			image.CopyPixels(pixels, stride, 0);
			for (int i = 0; i < imageHeight; i++)
			{
				int rowIndex = i * stride;
				for (int j = 0; j < imageWidth; j++)
				{
					// Pixels are read in B, G, R, A byte order. The loop writes alpha to its own
					// stream and color as R, G, B, so bytes 10, 20, 30, 200 become RGB 30, 20, 10
					// with alpha 200.
					var b = pixels[rowIndex + 4 * j];
					var g = pixels[rowIndex + 4 * j + 1];
					var r = pixels[rowIndex + 4 * j + 2];
					var a = pixels[rowIndex + 4 * j + 3];
					alphaStream.WriteByte(pixels[rowIndex + 4 * j + 3]);
					imageDataStream.WriteByte(pixels[rowIndex + 4 * j + 2]);
					imageDataStream.WriteByte(pixels[rowIndex + 4 * j + 1]);
					imageDataStream.WriteByte(pixels[rowIndex + 4 * j]);
				}
			}
			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			imageStream.InternalStream = Filter.SelectControl(imageDataStream);
			bool hasAlpha = false;
			// Writing left the alpha stream positioned at its end, so it is rewound before
			// scanning. The scan stops at the first value other than 255.
			alphaStream.Position = 0;
			for (int i = 0; i < alphaStream.Length; i++)
			{
				if (alphaStream.ReadByte() != 255)
				{
					hasAlpha = true;
					break;
				}
			}
			// A soft mask is attached only when at least one pixel is not fully opaque, so fully
			// opaque images carry no SMask.
			if (hasAlpha)
			{
				var alphaImageStream = new PdfCosStream();
				alphaImageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
				alphaImageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
				alphaImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				alphaImageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				alphaImageStream[PdfNames.Subtype] = PdfNames.Image;
				alphaImageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				alphaImageStream.InternalStream = Filter.SelectControl(alphaStream);
				imageStream[PdfNames.SMask] = alphaImageStream;
			}
			return imageStream;
		}

		/// <summary>
		/// Gets indexed 8 bit COS image.
		/// </summary>
		/// <param name="image"></param>
		private static PdfCosStream Get8bppIndexedCosImage(BitmapSource image)
		{
			// alphaIndex stays -1 unless some palette entry has alpha 0. Only the first such entry
			// is kept and later ones are ignored.
			int alphaIndex = -1;
			PdfBlockStream paletteStream = new PdfBlockStream();
			// Each palette entry adds three bytes, R, G and B, to the lookup table, so a 256-entry
			// palette gives 768 bytes.
			for (int i = 0; i < image.Palette.Colors.Count; i++)
			{
				paletteStream.WriteByte((byte)image.Palette.Colors[i].R);
				paletteStream.WriteByte((byte)image.Palette.Colors[i].G);
				paletteStream.WriteByte((byte)image.Palette.Colors[i].B);
				if (image.Palette.Colors[i].A == 0)
				{
					if (alphaIndex == -1)
					{
						alphaIndex = i;
					}
				}
			}
			PdfCosStream paletteCos = new PdfCosStream();
			paletteCos.InternalStream = Filter.SelectControl(paletteStream);
			paletteCos[PdfNames.Filter] = PdfNames.FlateDecode;
			// The color space array is [/Indexed /DeviceRGB 255 lookup], where 255 is the highest
			// index an 8-bit sample can hold.
			PdfCosArray indexedColorSpace = new PdfCosArray();
			indexedColorSpace.Add(PdfNames.Indexed);
			indexedColorSpace.Add(PdfNames.DeviceRGB);
			indexedColorSpace.Add(new PdfCosNumber(255));
			indexedColorSpace.Add(paletteCos);
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
			imageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.ColorSpace] = indexedColorSpace;
			// A Mask of [i i] is a PDF color-key range, so pixels whose index equals the
			// transparent entry are not painted. For example, entry 3 gives [3 3].
			if (alphaIndex != -1)
			{
				PdfCosArray transparency = new PdfCosArray(new double[] { alphaIndex, alphaIndex });
				imageStream[PdfNames.Mask] = transparency;
			}
			PdfBlockStream imageDataStream = new PdfBlockStream();
			int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
			stride = ((stride + 3) / 4) * 4;
			byte[] pixels = new byte[imageHeight * stride];
			image.CopyPixels(pixels, stride, 0);
			// Each row writes imageWidth bytes, one index per pixel, which drops the CopyPixels
			// padding.
			for (int i = 0; i < imageHeight; i++)
			{
				imageDataStream.Write(pixels, i * stride, imageWidth);
			}

			imageStream.InternalStream = Filter.SelectControl(imageDataStream);
			return imageStream;
		}

		/// <summary>
		/// Gets indexed 4 bit COS image.
		/// </summary>
		/// <param name="image"></param>
		private static PdfCosStream Get4bppIndexedCosImage(BitmapSource image)
		{
			int alphaIndex = -1;
			PdfBlockStream paletteStream = new PdfBlockStream();
			for (int i = 0; i < image.Palette.Colors.Count; i++)
			{
				paletteStream.WriteByte(image.Palette.Colors[i].R);
				paletteStream.WriteByte(image.Palette.Colors[i].G);
				paletteStream.WriteByte(image.Palette.Colors[i].B);
				if (image.Palette.Colors[i].A == 0)
				{
					if (alphaIndex == -1)
					{
						alphaIndex = i;
					}
				}
			}
			PdfCosStream paletteCos = new PdfCosStream();
			// Unlike the 8-bit path, the palette stream is used as written, with no SelectControl
			// step and no Filter entry.
			paletteCos.InternalStream = paletteStream;
			PdfCosArray indexedColorSpace = new PdfCosArray();
			indexedColorSpace.Add(PdfNames.Indexed);
			indexedColorSpace.Add(PdfNames.DeviceRGB);
			// The highest index is 15, the largest 4-bit sample, and BitsPerComponent is set to 4
			// to match.
			indexedColorSpace.Add(new PdfCosNumber(15));
			indexedColorSpace.Add(paletteCos);
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
			imageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.ColorSpace] = indexedColorSpace;
			if (alphaIndex != -1)
			{
				PdfCosArray transparency = new PdfCosArray(new double[] { alphaIndex, alphaIndex });
				imageStream[PdfNames.Mask] = transparency;
			}
			// Two pixels share a byte, so a packed row needs (width+1)/2 bytes. For width 5 that
			// is 3 bytes; the source stride is (5*4+7)/8 = 3 rounded up to 4, and only the first 3
			// bytes are kept.
			int stride2 = (imageWidth + 1) / 2;
			PdfBlockStream imageDataStream = new PdfBlockStream();
			int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
			stride = ((stride + 3) / 4) * 4;
			byte[] pixels = new byte[imageHeight * stride];
			image.CopyPixels(pixels, stride, 0);
			for (int i = 0; i < imageHeight; i++)
			{
				imageDataStream.Write(pixels, i * stride, stride2);
			}

			imageStream.InternalStream = Filter.SelectControl(imageDataStream);
			return imageStream;
		}

		/// <summary>
		/// Gets indexed 1 bit COS image.
		/// </summary>
		/// <param name="image"></param>
		private static PdfCosStream Get1bppIndexedCosImage(BitmapSource image)
		{
			int imageWidth = image.PixelWidth;
			int imageHeight = image.PixelHeight;
			// Rows are repacked at eight pixels per byte with no padding. Width 10 needs 2 bytes
			// per row, while the source stride is 2 rounded up to 4.
			int stride2 = (imageWidth + 7) / 8;
			byte[] imagePixels = new byte[stride2 * imageHeight];
			int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
			stride = ((stride + 3) / 4) * 4;
			byte[] pixels = new byte[imageHeight * stride];
			image.CopyPixels(pixels, stride, 0);
			for (int i = 0; i < imageHeight; i++)
			{
				Array.Copy(pixels, i * stride, imagePixels, i * stride2, stride2);
			}
			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
			imageStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
			PdfCosDictionary decodeParms = new PdfCosDictionary();
			decodeParms[PdfNames.Columns] = new PdfCosNumber(imageWidth);
			decodeParms[PdfNames.Rows] = new PdfCosNumber(imageHeight);
			// In the CCITTFax decode parameters, K of -1 selects Group 4 coding. Columns and Rows
			// must match the encoded width and height for the data to decode.
			decodeParms[PdfNames.K] = new PdfCosNumber(-1);

			// BlackIs1 is true only when palette entry 0 has a red value of 0. Any other first
			// entry, or any other format, sets it false.
			if (image.Format.Equals(PixelFormats.Indexed1))
			{
				if (image.Palette.Colors[0].R == 0)
				{
					decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
				}
				else
				{
					decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
				}
			}
			else
			{
				decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
			}
			// Decode [0 1] keeps gray samples unflipped, so the black/white sense rests on
			// BlackIs1 alone.
			PdfCosArray decode = new PdfCosArray(new double[] { 0, 1 });
			imageStream[PdfNames.Decode] = decode;
			imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
			imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			imageStream[PdfNames.DecodeParms] = decodeParms;

			// The packed rows reach CcittEncoder through a MemoryStream. Its encoded output
			// becomes the stream data directly, with no SelectControl step.
			CcittEncoder encoder = new CcittEncoder(imageWidth, imageHeight, new MemoryStream(imagePixels), true);
			imageStream.InternalStream = encoder.Encode();
			return imageStream;
		}
	}
}
