/*
 * Turns WPF BitmapSource images into PDF image streams and adjusts an image's soft mask for a
 * given opacity. BatchBuildMethod picks a builder by pixel format. Each builder copies pixels out
 * with CopyPixels, strips the per-row padding, and fills a PdfCosStream dictionary with Width,
 * Height, BitsPerComponent, ColorSpace and Filter entries. Color and transparency are kept apart:
 * 32-bit images get a separate DeviceGray SMask only when some pixel is not fully opaque, and
 * indexed images mark their first fully transparent palette entry with a color-key Mask.
 * ConnectTemplate works on a stream after it is built, creating or rewriting its SMask.
 */
using System;

namespace MivaFen.Wpf
{
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;

    internal class ImageConverter
    {
		#region Constructor

		public ImageConverter()
		{
		}

        #endregion

        #region Methods

        /// <summary>
        /// Applies one opacity level to an image stream. With no SMask, it creates and attaches a
        /// gray mask of width*height bytes, all set to that level. With an existing SMask, each
        /// nonzero byte is replaced by the level and zero bytes stay zero, so fully transparent
        /// pixels remain transparent. Opacity is expected in the range 0 to 1.
        /// </summary>
        internal static void ConnectTemplate(PdfCosStream image, double opacity)
        {
            // Both dimensions come from AddQueue on the image, called with 0 as its second
            // argument, and they size the generated mask; if either is 0 the fill loop writes no
            // bytes.
            int width = image.AddQueue(MemoryInfo.BatchBuildMethod(24812), 0);
            int height = image.AddQueue(MemoryInfo.BatchBuildMethod(24825), 0);
            PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;

            if (softMask == null)
            {
                PdfBlockStream maskData = new PdfBlockStream();

                for (int i = 0; i < width * height; i++)
                {
                    // Rounds to the nearest level: opacity 0.5 gives 127.5 + 0.5 = 128, and
                    // opacity 1 gives 255.
                    maskData.WriteByte((byte)((255 * opacity) + 0.5));
                }

                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = Filter.SelectAssistant(maskData);
                // Length is set after InternalStream is assigned because it is read from the
                // resulting stream.
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
                image[PdfNames.SMask] = softMask;
            }
            else
            {
                // Works on the decoded bytes so that each byte is one mask sample.
                PdfStream decodedMask = softMask.DecodedStream;
                // Uses the same rounding as the new-mask case, computed once for the whole loop.
                byte alpha = ((byte)((255 * opacity) + 0.5));

                for (int i = 0; i < decodedMask.Length; i++)
                {
                    // Only the zero or nonzero state of the old mask survives; partial alpha
                    // values are all flattened to the new level.
                    if (decodedMask.Peek() != 0)
                    {
                        decodedMask.WriteByte(alpha);
                    }
                    else
                    {
                        decodedMask.WriteByte(0);
                    }
                }

                softMask.InternalStream = Filter.SelectAssistant(decodedMask);
                // The re-encoded data has a new length, so the Length entry is replaced to match
                // it.
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
            }
        }

        /// <summary>
        /// Calls the dispatcher with options set to 0.
        /// </summary>
        internal static PdfCosStream GetCosImage(BitmapSource image)
        {
            return ImageConverter.BatchBuildMethod(image, 0);
        }

        /// <summary>
        /// Chooses a builder by exact pixel format match. Any other format, such as Pbgra32 or
        /// Rgb24, falls through and null is returned, so callers must check the result.
        /// </summary>
        internal static PdfCosStream BatchBuildMethod(BitmapSource image, int options)
        {
            PdfCosStream cosImage = null;

            if (image.Format.Equals(PixelFormats.Bgra32) || image.Format.Equals(PixelFormats.Bgr32))
            {
                // Bgr32 shares this path; its fourth byte is padding and is treated as fully
                // opaque alpha.
                cosImage = Get32bppArgbCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Bgr24))
            {
                // Bgr24 is the only path that goes through JPEG, which is lossy.
                cosImage = Get24bppRgbCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Gray8))
            {
                cosImage = Get8bppGrayCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Indexed8))
            {
                cosImage = Get8bppIndexedCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Indexed4))
            {
                cosImage = Get4bppIndexedCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Indexed1))
            {
                cosImage = Get1bppIndexedCosImage(image);
            }

            return cosImage;
        }

		/// <summary>
		/// Copies 8-bit gray rows unchanged into a DeviceGray image whose data goes through
		/// Filter.SelectAssistant, with FlateDecode as the declared Filter.
		/// </summary>
		private static PdfCosStream Get8bppGrayCosImage(BitmapSource image)
		{
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			PdfCosStream cosImage = new PdfCosStream();
			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			cosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			PdfBlockStream imageData = new PdfBlockStream();
			int pixelWidth = image.PixelWidth;
			PixelFormat format = image.Format;
			// Stride is the row size in bytes rounded up to a multiple of 4, and the same stride
			// is passed to CopyPixels. For width 10 at 8 bits, (80 + 7) / 8 = 10 and (10 + 3) / 4
			// * 4 = 12.
			int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
			stride = (stride + (4 - 1)) / 4 * 4;
			byte[] pixels = new byte[height * stride];
			image.CopyPixels(pixels, stride, 0);

			for (int i = 0; i < height; i++)
			{
				// Writes only width bytes from each row and drops the padding, so the stream holds
				// exactly width*height samples. With stride 12 and width 10, 2 bytes per row are
				// skipped.
				imageData.Write(pixels, (i * stride), width);
			}

			cosImage.InternalStream = Filter.SelectAssistant(imageData);

			return cosImage;
		}

		/// <summary>
		/// The JPEG encoder's output is stored directly with DCTDecode as the Filter and does not
		/// pass through Filter.SelectAssistant, because the bytes are already JPEG data.
		/// </summary>
		private static PdfCosStream Get24bppRgbCosImage(BitmapSource image)
		{
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			PdfCosStream cosImage = new PdfCosStream();

			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
			cosImage[PdfNames.Filter] = PdfNames.DCTDecode;
			PdfBlockStream imageData = new PdfBlockStream();
			JpegBitmapEncoder encoder = new JpegBitmapEncoder();

			encoder.Frames.Add(BitmapFrame.Create(image));
			encoder.Save(imageData);
			cosImage.InternalStream = imageData;

			return cosImage;
		}

		/// <summary>
		/// Builds a DeviceGray image with a Decode entry from the image's gray bytes. Like the gray
		/// builder it writes width bytes per row, so the source is expected to hold one byte per
		/// pixel.
		/// </summary>
		internal static PdfCosStream GetSoftMaskCosImage(BitmapSource image)
		{
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			PdfCosStream cosImage = new PdfCosStream();
			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			cosImage[PdfNames.Decode] = new ResourceTree(MemoryInfo.BatchBuildMethod(24840));
			cosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			PdfBlockStream imageData = new PdfBlockStream();
			int pixelWidth = image.PixelWidth;
			PixelFormat format = image.Format;
			int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
			stride = (stride + (4 - 1)) / 4 * 4;
			byte[] pixels = new byte[height * stride];
			image.CopyPixels(pixels, stride, 0);

			for (int i = 0; i < height; i++)
			{
				imageData.Write(pixels, (i * stride), width);
			}

			pixels = null;
			cosImage.InternalStream = Filter.SelectAssistant(imageData);

			return cosImage;
		}

		/// <summary>
		/// Splits 32-bit pixels into an RGB color stream and a separate alpha stream; the alpha
		/// stream becomes an SMask only if it holds a value other than 255.
		/// </summary>
		private static PdfCosStream Get32bppArgbCosImage(BitmapSource image)
		{
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			PdfCosStream cosImage = new PdfCosStream();
			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
			PdfBlockStream colorData = new PdfBlockStream();
			PdfBlockStream alphaData = new PdfBlockStream();
			// At four bytes per pixel every row is already a multiple of 4, so no rounding is
			// needed here.
			int stride = image.PixelWidth * 4;
			byte[] pixels = new byte[height * stride];
			image.CopyPixels(pixels, stride, 0);
			bool isBgr32 = image.Format.Equals(PixelFormats.Bgr32);
			int row;

			for (row = 0; row < height; row++)
			{
				int rowOffset = row * stride;

				for (int column = 0; column < width; column++)
				{
					// WPF stores these formats as B, G, R, A per pixel, so offsets 2, 1 and 0 give
					// R, G, B in PDF order and offset 3 is alpha. For the bytes 10,20,30,255 then
					// 40,50,60,128, the color stream gets 30,20,10,60,50,40 and the alpha stream
					// gets 255,128.
					alphaData.WriteByte(isBgr32 ? (byte)255 : pixels[rowOffset + (4 * column + 3)]);
					colorData.WriteByte(pixels[rowOffset + (4 * column + 2)]);
					colorData.WriteByte(pixels[rowOffset + (4 * column + 1)]);
					colorData.WriteByte(pixels[rowOffset + 4 * column]);
				}
			}

			cosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			cosImage.InternalStream = Filter.SelectAssistant(colorData);
			bool hasTransparency = false;

			// Rewinds the alpha stream and reads until the first byte below 255. ReadByte advances
			// Position, which ends the loop when no such byte is found, so Bgr32 input always
			// finishes without a mask.
			for (alphaData.Position = 0; alphaData.Position < alphaData.Length;)
			{
				if (alphaData.ReadByte() != 255)
				{
					hasTransparency = true;
					break;
				}
			}

			if (hasTransparency)
			{
				PdfCosStream softMask = new PdfCosStream();
				softMask[PdfNames.Width] = new PdfCosNumber(width);
				softMask[PdfNames.Height] = new PdfCosNumber(height);
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				softMask[PdfNames.Filter] = PdfNames.FlateDecode;
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				softMask.InternalStream = Filter.SelectAssistant(alphaData);
				// A fully opaque image gets no SMask at all, and the alpha stream is then left
				// unused.
				cosImage[PdfNames.SMask] = softMask;
			}

			return cosImage;
		}

		/// <summary>
		/// Builds an Indexed color space over DeviceRGB from the palette's RGB triples and writes
		/// one index byte per pixel.
		/// </summary>
		private static PdfCosStream Get8bppIndexedCosImage(BitmapSource image)
		{
			int transparentIndex = -1;
			PdfBlockStream paletteData = new PdfBlockStream();

			for (int i = 0; i < image.Palette.Colors.Count; i++)
			{
				paletteData.WriteByte(image.Palette.Colors[i].R);
				paletteData.WriteByte(image.Palette.Colors[i].G);
				paletteData.WriteByte(image.Palette.Colors[i].B);

				// Only the first palette entry with alpha 0 is kept. Later fully transparent
				// entries, and entries with partial alpha, are not masked.
				if (image.Palette.Colors[i].A == 0)
				{
					if (transparentIndex == -1)
					{
						transparentIndex = i;
					}
				}
			}

			PdfCosStream palette = new PdfCosStream();
			// Palette bytes go through Filter.SelectAssistant, with FlateDecode as the palette
			// stream's Filter.
			palette.InternalStream = Filter.SelectAssistant(paletteData);
			palette[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosArray colorSpace = new PdfCosArray();
			colorSpace.Add(PdfNames.Indexed);
			colorSpace.Add(PdfNames.DeviceRGB);
			// The highest index is fixed at 255, the maximum for 8 bits.
			colorSpace.Add(new PdfCosNumber(255));
			colorSpace.Add(palette);
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			PdfCosStream cosImage = new PdfCosStream();
			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			cosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.ColorSpace] = colorSpace;

			if (transparentIndex != -1)
			{
				// A color-key Mask range [i i] leaves every pixel with exactly that index
				// unpainted.
				PdfCosArray colorKeyMask = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
				cosImage[PdfNames.Mask] = colorKeyMask;
			}

			PdfBlockStream imageData = new PdfBlockStream();
			int pixelWidth = image.PixelWidth;
			PixelFormat format = image.Format;
			int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
			stride = (stride + (4 - 1)) / 4 * 4;
			byte[] pixels = new byte[height * stride];
			image.CopyPixels(pixels, stride, 0);

			for (int i = 0; i < height; i++)
			{
				imageData.Write(pixels, (i * stride), width);
			}

			cosImage.InternalStream = Filter.SelectAssistant(imageData);

			return cosImage;
		}

		/// <summary>
		/// Uses the same palette and mask handling as the 8-bit case, with 4 bits per sample. Here
		/// the palette stream is stored as written, with no Filter entry.
		/// </summary>
		private static PdfCosStream Get4bppIndexedCosImage(BitmapSource image)
		{
			int transparentIndex = -1;
			PdfBlockStream paletteData = new PdfBlockStream();

			for (int i = 0; i < image.Palette.Colors.Count; i++)
			{
				paletteData.WriteByte(image.Palette.Colors[i].R);
				paletteData.WriteByte(image.Palette.Colors[i].G);
				paletteData.WriteByte(image.Palette.Colors[i].B);

				if (image.Palette.Colors[i].A == 0)
				{
					if (transparentIndex == -1)
					{
						transparentIndex = i;
					}
				}
			}

			PdfCosStream palette = new PdfCosStream();
			palette.InternalStream = paletteData;
			PdfCosArray colorSpace = new PdfCosArray();
			colorSpace.Add(PdfNames.Indexed);
			colorSpace.Add(PdfNames.DeviceRGB);
			// The highest index is 15, the maximum for 4 bits.
			colorSpace.Add(new PdfCosNumber(15));
			colorSpace.Add(palette);
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			PdfCosStream cosImage = new PdfCosStream();
			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
			cosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.ColorSpace] = colorSpace;

			if (transparentIndex != -1)
			{
				PdfCosArray colorKeyMask = new PdfCosArray(new double[] { transparentIndex, transparentIndex });
				cosImage[PdfNames.Mask] = colorKeyMask;
			}

			// Two pixels share a byte, so a row needs width / 2 rounded up. Width 5 gives (5 + 1)
			// / 2 = 3 bytes, and the low half of the last byte is padding.
			int rowLength = (width + (2 - 1)) / 2;
			PdfBlockStream imageData = new PdfBlockStream();
			int pixelWidth = image.PixelWidth;
			PixelFormat format = image.Format;
			int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
			stride = (stride + (4 - 1)) / 4 * 4;
			byte[] pixels = new byte[height * stride];
			image.CopyPixels(pixels, stride, 0);

			for (int row = 0; row < height; row++)
			{
				// Copies rowLength packed bytes per row and leaves out the stride padding.
				imageData.Write(pixels, (row * stride), rowLength);
			}

			cosImage.InternalStream = Filter.SelectAssistant(imageData);

			return cosImage;
		}

		/// <summary>
		/// Packs the 1-bit rows tightly and encodes them with CcittEncoder. The stream declares
		/// CCITTFaxDecode with K -1, the pure two-dimensional (Group 4) scheme, together with
		/// Columns and Rows.
		/// </summary>
		private static PdfCosStream Get1bppIndexedCosImage(BitmapSource image)
		{
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			// Eight pixels fit in a byte, rounded up: width 10 gives 2 bytes per row, while the
			// stride is (10 + 7) / 8 = 2, rounded up to 4.
			int rowLength = ((width + (8 - 1)) / 8);
			byte[] bitmapData = new byte[rowLength * height];
			int pixelWidth = image.PixelWidth;
			PixelFormat format = image.Format;
			int stride = (pixelWidth * format.BitsPerPixel + 7) / 8;
			stride = (stride + (4 - 1)) / 4 * 4;
			byte[] pixels = new byte[height * stride];
			image.CopyPixels(pixels, stride, 0);

			for (int i = 0; i < height; i++)
			{
				// Removes the stride padding so the encoder gets rows of exactly rowLength bytes,
				// matching Columns.
				System.Array.Copy(pixels, (i * stride), bitmapData, (i * rowLength), rowLength);
			}

			PdfCosStream cosImage = new PdfCosStream();
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.Width] = new PdfCosNumber(width);
			cosImage[PdfNames.Height] = new PdfCosNumber(height);
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
			PdfCosDictionary decodeParms = new PdfCosDictionary();
			decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
			decodeParms[PdfNames.Rows] = new PdfCosNumber(height);
			decodeParms[PdfNames.K] = new PdfCosNumber(-1);
			format = image.Format;

			if (format.Equals(PixelFormats.Indexed1))
			{
				// BlackIs1 depends only on the red channel of palette entry 0.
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

			PdfCosArray decode = new PdfCosArray(new double[] { 0, 1 });
			cosImage[PdfNames.Decode] = decode;
			cosImage[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
			cosImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			cosImage[PdfNames.DecodeParms] = decodeParms;
			// The encoder reads the packed bitmap from a MemoryStream over bitmapData, and its
			// result becomes the stream's data.
			CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(bitmapData), true);
			cosImage.InternalStream = encoder.Encode();

			return cosImage;
		}

		#endregion
	}

}
