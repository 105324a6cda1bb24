/*
 * Decodes JPEG 2000 images with BitMiracle.Jpeg2k into interleaved bytes held by a PdfImageStream.
 * ReducePage reads only the size and component count. OpenDomain decodes the pixels, can drop an
 * alpha component, and copies the samples into the stream's first strip. The shorter overload
 * creates a 1 by 1 stream and passes it to the full overload.
 */
using System;
using System.Linq;
using System.IO;

using BitMiracle.Jpeg2k;

using MivaFen.Core;

namespace MivaFen.NetCore
{
	internal class AddinConverter
	{
		public AddinConverter()
		{
		}

		/// <summary>
		/// Reads width, height and component count from the image without decoding any pixels.
		/// </summary>
		internal void ReducePage(Stream stream, out int width, out int height, out int componentCount)
		{
			LicenseManager.SetLicense("XXXXX-XXXXX-XXXXX-XXXXX-XXXXX", "licensee@licensee.example");
			using (J2kImage image = new J2kImage(stream))
			{
				J2kDecodingOptions decodingOptions = new J2kDecodingOptions();
				decodingOptions.UpsampleComponents = true;
				width = image.Width;
				height = image.Height;
				componentCount = image.ComponentsInfo.Count;
			}
		}

		internal PdfImageStream OpenDomain(Stream stream, bool ignoreAlpha, ref int width, ref int height)
		{
			// The overload below replaces these strips when the ref dimensions differ from the
			// image or the stream is empty.
			PdfImageStream imageStream = new PdfImageStream(1, 1);
			this.OpenDomain(stream, imageStream, ignoreAlpha, ref width, ref height);
			return imageStream;
		}

		internal void OpenDomain(Stream stream, PdfImageStream imageStream, bool ignoreAlpha, ref int width, ref int height)
		{
			LicenseManager.SetLicense("XXXXX-XXXXX-XXXXX-XXXXX-XXXXX", "licensee@licensee.example");
			J2kOpenOptions openOptions = new J2kOpenOptions();
			openOptions.IgnoreColorInformation = true;

			using (J2kImage image = new J2kImage(stream, openOptions))
			{
				J2kDecodingOptions decodingOptions = new J2kDecodingOptions();
				decodingOptions.UpsampleComponents = true;
				int componentCount = image.ComponentsInfo.Count;

				// Alpha is taken to be the extra trailing component. For example, an sRGB image
				// with 4 components and ignoreAlpha true copies only components 0 to 2, so each
				// pixel takes 3 bytes.
				switch (image.ColorSpace)
				{
					case J2kColorSpace.Srgb:
						if (componentCount == 4 && ignoreAlpha == true)
							componentCount = 3;
						break;
					case J2kColorSpace.Cmyk:
						if (componentCount == 5 && ignoreAlpha == true)
							componentCount = 4;
						break;
					case J2kColorSpace.Gray:
						if (componentCount == 2 && ignoreAlpha == true)
							componentCount = 1;
						break;
				}

				// check image width and image height changes
				if (width != image.Width || height != image.Height || imageStream.Length == 0)
				{
					// Writing back through ref lets a later call for an image of the same size
					// keep the existing strips.
					width = image.Width;
					height = image.Height;
					// write image stream width and height
					PdfImageStream pdfImage = new PdfImageStream(width * componentCount, height);
					imageStream.SetStrips(width * componentCount, height, pdfImage.Strips);
				}

				try
				{
					J2kImageData imageData = image.Decode(decodingOptions);
					J2kPixels[] dataPixels = new J2kPixels[componentCount];

					for (int x = 0; x < dataPixels.Length; x++)
						dataPixels[x] = imageData.Components[x].GetPixels();

					int pixelsCount = dataPixels[0].Count;
					int color = 0;
					byte[] strip = imageStream.Strips[0];
					int offset = 0;
					// Interleaves components for each pixel. With 3 components, pixel j fills
					// bytes 3j, 3j+1 and 3j+2.
					for (int j = 0; j < pixelsCount; j++)
					{
						// multiple components
						for (color = 0; color < dataPixels.Length; color++)
						{
							strip[offset++] = (byte)dataPixels[color][j];
						}
					}
				}
				catch
				{
					throw;
				}

				if (imageStream.Length < (width * height * image.ComponentsInfo.Count))
					imageStream.SetLength(width * height * image.ComponentsInfo.Count);

				// Rewinds the stream so readers start at the first byte.
				imageStream.Position = 0;
			}
		}
	}
}
