/*
 * Converts WPF BitmapSource pixels into PDF image streams and adjusts their soft masks.
 * GetCosImage looks at the pixel format and hands the bitmap to one builder per format. Each
 * builder fills a PdfCosStream dictionary with Width, Height, BitsPerComponent, Subtype,
 * ColorSpace and Filter. Most builders then copy pixel rows out of WPF's 4-byte-aligned stride
 * into a tightly packed stream. Flate-declared data passes through Filter.UncheckPlugin, 24-bit
 * images are JPEG-encoded and 1-bit images are CCITT-encoded. Alpha ends up either in an SMask
 * stream or in a color-key Mask, and ApplyAlpha later rewrites or creates the SMask of an existing
 * image stream.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
    internal class BitmapLoader
    {
		#region internal static void ApplyAlpha(PdfCosStream image, double alpha)

		/// <summary>
		/// Gives an image stream a uniform opacity. Without an SMask it creates an 8-bit DeviceGray
		/// mask of width*height bytes, all set to alpha. With an existing mask it rewrites that
		/// mask so nonzero bytes take the new value and zero bytes stay zero. Example: alpha 0.5
		/// gives 0.5*255+0.5 = 128 after truncation.
		/// </summary>
		internal static void ApplyAlpha(PdfCosStream image, double alpha)
		{
			// Width and height are read from the image's own dictionary rather than from a bitmap,
			// so the new mask matches the dimensions already recorded in the stream.
			int width = image.OpenXmlFile(CommanselneNoer.TestPartition(24812), 0);
			int height = image.OpenXmlFile(CommanselneNoer.TestPartition(24825), 0);

			PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;

			if (softMask == null)
			{
				PdfBlockStream smask = new PdfBlockStream();

				// One byte per pixel with no row padding, which matches BitsPerComponent 8 set
				// below.
				for (int i = 0; i < width * height; i++)
				{
					// Adding 0.5 before the cast rounds to the nearest byte value instead of
					// truncating, so 0.5 becomes 128 rather than 127.
					smask.WriteByte((byte)(alpha * 255 + 0.5));
				}

				softMask = new PdfCosStream();
				softMask[PdfNames.Width] = new PdfCosNumber(width);
				softMask[PdfNames.Height] = new PdfCosNumber(height);
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				softMask[PdfNames.Filter] = PdfNames.FlateDecode;
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				// The raw bytes go through Filter.UncheckPlugin to match the FlateDecode entry set
				// above.
				softMask.InternalStream = Filter.UncheckPlugin(smask);

				// Length is taken from the stored stream after it has been replaced, not computed
				// from width*height.
				softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);

				image[PdfNames.SMask] = softMask;
			}
			else
			{
				// Works on the decoded mask bytes, so the loop compares actual gray levels; the
				// result is re-encoded afterwards.
				PdfStream smask = softMask.DecodedStream;

				byte newAlpha = (byte)(alpha * 255 + 0.5);

				// Each position keeps 0 if it was 0 and otherwise becomes newAlpha, so partial
				// mask levels are flattened to a single level while fully transparent pixels stay
				// transparent.
				for (int i = 0; i < smask.Length; i++)
				{
					if (smask.Peek() != 0)
					{
						smask.WriteByte(newAlpha);
					}
					else
					{
						smask.WriteByte(0);
					}
				}

				// Re-encoded and Length refreshed the same way as in the branch above, since the
				// byte content has changed.
				softMask.InternalStream = Filter.UncheckPlugin(smask);
				softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
			}
		}

		#endregion

		#region internal static PdfCosStream GetCosImage(BitmapSource image)

		internal static PdfCosStream GetCosImage(BitmapSource image)
        {
            return GetCosImage(image, 0);
        }

        #endregion

        #region internal static PdfCosStream GetCosImage(BitmapSource image, int alpha)

        /// <summary>
        /// Picks a builder from the WPF pixel format, and Bgra32 and Bgr32 share the 32-bit path.
        /// Any other format, such as Rgb24 or Indexed2, matches no branch and null is returned, so
        /// callers have to check the result.
        /// </summary>
        internal static PdfCosStream GetCosImage(BitmapSource image, int alpha)
        {
            PdfCosStream result = null;

            if (image.Format.Equals(PixelFormats.Bgra32) || image.Format.Equals(PixelFormats.Bgr32))
            {
                result = Get32bppArgbCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Bgr24))
            {
                result = Get24bppRgbCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Gray8))
            {
                result = Get8bppGrayCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Indexed8))
            {
                result = Get8bppIndexedCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Indexed4))
            {
                result = Get4bppIndexedCosImage(image);
            }
            else if (image.Format.Equals(PixelFormats.Indexed1))
            {
                result = Get1bppIndexedCosImage(image);
            }

            return result;
        }
        #endregion

        #region private static PdfCosStream Get8bppGrayCosImage(BitmapSource image)

        /// <summary>
        /// Writes Gray8 pixels one byte per pixel as DeviceGray, compressed with Flate.
        /// </summary>
        private static PdfCosStream Get8bppGrayCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber(height);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.ColorSpace] = PdfNames.DeviceGray;

            // WPF strides are rounded up to a multiple of 4 bytes. Example: width 10 at 8 bits
            // gives (80+7)/8 = 10 bytes, padded to ((10+3)/4)*4 = 12. This padded stride is then
            // used for CopyPixels.
            int paddedWidth = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            paddedWidth = ((paddedWidth + 3) / 4) * 4;

            byte[] pixels = new byte[height * paddedWidth];
            image.CopyPixels(pixels, paddedWidth, 0);

            PdfBlockStream blockStream = new PdfBlockStream();

            // Only the first width bytes of each padded row are kept, so the PDF stream has no
            // padding; that is 10 of every 12 bytes in the example above.
            for (int i = 0; i < height; i++)
            {
                blockStream.Write(pixels, i * paddedWidth, width);
            }

            result.InternalStream = Filter.UncheckPlugin(blockStream);

            return result;
        }
        #endregion

        #region private static PdfCosStream Get24bppRgbCosImage(BitmapSource image)

        /// <summary>
        /// Stores Bgr24 images as JPEG. The DCTDecode stream is the encoder output itself, so it is
        /// not passed through Filter.UncheckPlugin, and the stored image is lossy.
        /// </summary>
        private static PdfCosStream Get24bppRgbCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber(height);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            result[PdfNames.Filter] = PdfNames.DCTDecode;

            PdfBlockStream blockStream = new PdfBlockStream();

            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            // The encoder reads the BitmapSource directly, so no stride handling or row copy is
            // needed on this path.
            encoder.Save(blockStream);

            result.InternalStream = blockStream;

            return result;
        }
        #endregion

        #region internal static PdfCosStream GetSoftMaskCosImage(BitmapSource image)

        /// <summary>
        /// Builds an 8-bit DeviceGray image from a separate bitmap, with a Decode entry built from
        /// CommanselneNoer.TestPartition. Rows are trimmed exactly as in Get8bppGrayCosImage,
        /// keeping only the first width bytes of each row, which fits a one-byte-per-pixel source.
        /// </summary>
        internal static PdfCosStream GetSoftMaskCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber(height);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result[PdfNames.Decode] = new AddinInvoker(CommanselneNoer.TestPartition(24840));
            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.ColorSpace] = PdfNames.DeviceGray;

            int paddedWidth = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            paddedWidth = ((paddedWidth + 3) / 4) * 4;

            byte[] pixels = new byte[height * paddedWidth];
            image.CopyPixels(pixels, paddedWidth, 0);
            
            PdfBlockStream blockStream = new PdfBlockStream();

            for (int i = 0; i < height; i++)
            {
                blockStream.Write(pixels, i * paddedWidth, width);
            }

            pixels = null;

            result.InternalStream = Filter.UncheckPlugin(blockStream);

            return result;
        }

        #endregion

        #region private static PdfCosStream Get32bppArgbCosImage(BitmapSource image)

        /// <summary>
        /// Splits 32-bit BGRA pixels into an RGB color stream and a separate one-byte-per-pixel
        /// alpha stream.
        /// </summary>
        private static PdfCosStream Get32bppArgbCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber(height);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

            PdfBlockStream pixelData = new PdfBlockStream();
            PdfBlockStream alphaData = new PdfBlockStream();

            // At four bytes per pixel every row is already 4-byte aligned, so no padding
            // calculation is needed here.
            int stride = image.PixelWidth * 4;
            byte[] pixels = new byte[height * stride];
            image.CopyPixels(pixels, stride, 0);

            for (int i = 0; i < height; i++)
            {
                int inputPosition = i * stride;

                for (int j = 0; j < width; j++)
                {
                    // In memory WPF orders these formats as B, G, R, A, while the PDF DeviceRGB
                    // stream needs R, G, B.
                    byte b = pixels[inputPosition + j * 4];
                    byte g = pixels[inputPosition + j * 4 + 1];
                    byte r = pixels[inputPosition + j * 4 + 2];
                    byte a = pixels[inputPosition + j * 4 + 3];

                    alphaData.WriteByte(a);

                    pixelData.WriteByte(r);
                    pixelData.WriteByte(g);
                    pixelData.WriteByte(b);
                }
            }

            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result.InternalStream = Filter.UncheckPlugin(pixelData);

            bool hasSoftMask = false;

            // Rewinds the alpha stream before scanning it, because the writes above left its
            // position at the end.
            alphaData.Position = 0;

            // Stops at the first byte that is not 0xff. A fully opaque image gets no SMask at all.
            for (int i = 0; i < alphaData.Length; i++)
            {
                if (alphaData.ReadByte() != 0xff)
                {
                    hasSoftMask = true;
                    break;
                }
            }

            if (hasSoftMask)
            {

                // The soft mask has the same width and height as the color image, with one gray
                // byte per pixel.
                PdfCosStream softMask = new PdfCosStream();

                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = Filter.UncheckPlugin(alphaData);

                result[PdfNames.SMask] = softMask;
            }

            return result;
        }
        #endregion

        #region private static PdfCosStream Get8bppIndexedCosImage(BitmapSource image)

        /// <summary>
        /// Turns the palette into an Indexed DeviceRGB color space with a hival of 255. The first
        /// palette entry with alpha 0 becomes a color-key Mask.
        /// </summary>
        private static PdfCosStream Get8bppIndexedCosImage(BitmapSource image)
        {
            int transparencyIndex = -1;

            PdfBlockStream palette = new PdfBlockStream();

            // Writes three bytes per entry in R, G, B order; palette alpha is kept only through
            // transparencyIndex.
            for (int i = 0; i < image.Palette.Colors.Count; i++)
            {
                palette.WriteByte(image.Palette.Colors[i].R);
                palette.WriteByte(image.Palette.Colors[i].G);
                palette.WriteByte(image.Palette.Colors[i].B);
                if (image.Palette.Colors[i].A == 0)
                {
                    // Only the first fully transparent entry counts; later ones are written as
                    // ordinary colors.
                    if (transparencyIndex == -1)
                    {
                        transparencyIndex = i;
                    }
                }
            }

            PdfCosStream paletteCosStream = new PdfCosStream();
            paletteCosStream.InternalStream = Filter.UncheckPlugin(palette);
            paletteCosStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosArray indexedColorSpace = new PdfCosArray();
            indexedColorSpace.Add(PdfNames.Indexed);
            indexedColorSpace.Add(PdfNames.DeviceRGB);
            indexedColorSpace.Add(new PdfCosNumber(255));
            indexedColorSpace.Add(paletteCosStream);

            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber(height);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.ColorSpace] = indexedColorSpace;

            if (transparencyIndex != -1)
            {
                // A Mask array [i i] hides every pixel whose index equals i; for example, index 3
                // gives [3 3].
                PdfCosArray mask = new PdfCosArray(new double[] { transparencyIndex, transparencyIndex });
                result[PdfNames.Mask] = mask;
            }

            int paddedWidth = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            paddedWidth = ((paddedWidth + 3) / 4) * 4;

            PdfBlockStream blockStream = new PdfBlockStream();

            byte[] pixels = new byte[height * paddedWidth];
            image.CopyPixels(pixels, paddedWidth, 0);

            // Rows are trimmed to width bytes, one palette index per pixel.
            for (int i = 0; i < height; i++)
            {
                blockStream.Write(pixels, i * paddedWidth, width);
            }

            result.InternalStream = Filter.UncheckPlugin(blockStream);

            return result;
        }
        #endregion

        #region private static PdfCosStream Get4bppIndexedCosImage(BitmapSource image)

        /// <summary>
        /// Follows the same steps as the 8-bit indexed builder, but with 4-bit indices and a hival
        /// of 15. Its palette stream is stored without a Filter entry and without
        /// Filter.UncheckPlugin, unlike the 8-bit version.
        /// </summary>
        private static PdfCosStream Get4bppIndexedCosImage(BitmapSource image)
        {
            int transparencyIndex = -1;

            PdfBlockStream palette = new PdfBlockStream();

            for (int i = 0; i < image.Palette.Colors.Count; i++)
            {
                palette.WriteByte(image.Palette.Colors[i].R);
                palette.WriteByte(image.Palette.Colors[i].G);
                palette.WriteByte(image.Palette.Colors[i].B);
                if (image.Palette.Colors[i].A == 0)
                {
                    if (transparencyIndex == -1)
                    {
                        transparencyIndex = i;
                    }
                }
            }

            PdfCosStream paletteCosStream = new PdfCosStream();
            paletteCosStream.InternalStream = palette;
            
            PdfCosArray indexedColorSpace = new PdfCosArray();
            indexedColorSpace.Add(PdfNames.Indexed);
            indexedColorSpace.Add(PdfNames.DeviceRGB);
            indexedColorSpace.Add(new PdfCosNumber(15));
            indexedColorSpace.Add(paletteCosStream);

            int width = image.PixelWidth;
            int height = image.PixelHeight;

            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber(height);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(4);
            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.ColorSpace] = indexedColorSpace;

            if (transparencyIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray(new double[] { transparencyIndex, transparencyIndex });
                result[PdfNames.Mask] = mask;
            }

            // Two pixels fit in one byte, rounded up for odd widths. Width 5 gives 3 bytes, while
            // the WPF stride is (20+7)/8 = 3 padded to 4, so only 3 bytes of each row are copied.
            int pixelWidth = (width + 1) / 2;

            int paddedWidth = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            paddedWidth = ((paddedWidth + 3) / 4) * 4;

            PdfBlockStream blockStream = new PdfBlockStream();

            byte[] pixels = new byte[height * paddedWidth];
            image.CopyPixels(pixels, paddedWidth, 0);

            for (int i = 0; i < height; i++)
            {
                blockStream.Write(pixels, i * paddedWidth, pixelWidth);
            }

            result.InternalStream = Filter.UncheckPlugin(blockStream);

            return result;
        }
        #endregion

        #region private static PdfCosStream Get1bppIndexedCosImage(BitmapSource image)

        /// <summary>
        /// Writes Indexed1 images as CCITT-encoded 1-bit DeviceGray data.
        /// </summary>
        private static PdfCosStream Get1bppIndexedCosImage(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;

            // Packed row length at 8 pixels per byte: width 10 gives 2 bytes, against a WPF stride
            // of 4.
            int newStride = (width + 7) / 8;
            byte[] imagePixels = new byte[newStride * height];

            int paddedWidth = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            paddedWidth = ((paddedWidth + 3) / 4) * 4;

            byte[] pixels = new byte[height * paddedWidth];
            image.CopyPixels(pixels, paddedWidth, 0);

            for (int i = 0; i < height; i++)
			{
                // Removes the stride padding so the encoder sees rows of exactly newStride bytes.
                Array.Copy(pixels, i * paddedWidth, imagePixels, i * newStride, newStride);
			}

            PdfCosStream imageMask = new PdfCosStream();

            imageMask[PdfNames.Subtype] = PdfNames.Image;
            imageMask[PdfNames.Width] = new PdfCosNumber(width);
            imageMask[PdfNames.Height] = new PdfCosNumber(height);
            imageMask[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
            decodeParms[PdfNames.Rows] = new PdfCosNumber(height);
            // K of -1 selects pure two-dimensional (Group 4) coding for CCITTFaxDecode.
            decodeParms[PdfNames.K] = new PdfCosNumber(-1);

            // BlackIs1 is true only when palette entry 0 has a red component of 0; every other
            // palette gets false.
            if (image.Format.Equals(PixelFormats.Indexed1) && image.Palette.Colors[0].R == 0)
            {
                decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
            }
            else
            {
                decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
            }

            {
                PdfCosArray decode = new PdfCosArray(new double[] { 0, 1 });

                imageMask[PdfNames.Decode] = decode;
                imageMask[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                imageMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                imageMask[PdfNames.DecodeParms] = decodeParms;

                {
                    // The encoder reads the packed rows from a MemoryStream over imagePixels, and
                    // its output becomes the stored image data.
                    CcittEncoder ccitt = new CcittEncoder(width, height, new MemoryStream(imagePixels), true);
                    imageMask.InternalStream = ccitt.Encode();
                }
            }

            return imageMask;
        }

        #endregion
    }
}
