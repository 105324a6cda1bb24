/*
 * Converts System.Drawing bitmaps into PDF image objects built as PdfCosStream dictionaries, and
 * adds or rewrites a soft mask on an existing image to give it a uniform opacity. SplitSolution
 * may select a frame, then dispatches on PixelFormat. 32-bit formats become DeviceRGB with an
 * optional SMask, 24-bit becomes DCT (JPEG) data, and 8- and 4-bit indexed formats become Indexed
 * color spaces with a color-key Mask. 1-bit becomes CCITT Group 4 data. Each raw-pixel path locks
 * the bitmap, copies the whole locked buffer into a managed array and walks it by the absolute
 * stride, so row padding is dropped.
 */
namespace MivaFen.Win
{
#region Using Directives

using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core;

#endregion

	/// <summary>
	/// Holds only static conversion helpers; an instance carries no state.
	/// </summary>
	internal class AspectConverter
	{
#region Constructors

		public AspectConverter()
		{
		}
#endregion

		/// <summary>
		/// Applies opacity to an image through its soft mask. Width and height come from
		/// RebuildGroup calls on the image. The alpha byte is 255 × opacity rounded to the nearest
		/// value: opacity 0.5 gives 127.5 + 0.5 = 128.
		/// </summary>
		internal static void NavigateComponent (MivaFen.Core.Cos.PdfCosStream image, double opacity)
		{
			int width;
			int height;

			width = image.RebuildGroup (ConnectionSerializer.SplitSolution (25948), 0);
			height = image.RebuildGroup (ConnectionSerializer.SplitSolution (25961), 0);

			MivaFen.Core.Cos.PdfCosStream softMask = image[MivaFen.Core.PdfNames.SMask] as MivaFen.Core.Cos.PdfCosStream;

			// With no mask yet, a complete DeviceGray SMask of width × height bytes is built, all
			// equal to the alpha; a 4 × 3 image gets 12 identical bytes.
			if (softMask == null)
			{
				PdfBlockStream maskData;
				int index;

				maskData = new MivaFen.Core.PdfBlockStream ();

				for (index = 0; index < width * height; index++)
				{
					maskData.WriteByte ((byte) (255.0 * opacity + 0.5));
				}

				softMask = new MivaFen.Core.Cos.PdfCosStream ();

				softMask[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber ((double) width);
				softMask[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber ((double) height);
				softMask[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (8);
				softMask[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
				softMask[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
				softMask[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
				// Length is read from the stream only after InternalStream has been replaced, so
				// it describes the bytes HideGroup returned rather than the raw mask data.
				softMask.InternalStream = MivaFen.Core.Filters.Filter.HideGroup (maskData);
				softMask[MivaFen.Core.PdfNames.Length] = new MivaFen.Core.Cos.PdfCosNumber ((double) softMask.Stream.Length);

				image[MivaFen.Core.PdfNames.SMask] = softMask;
			}
			else
			{
				MivaFen.Core.PdfBlockStream maskData;
				byte alpha;
				int index;

				// An existing mask is edited through its decoded bytes. Zero samples are stepped
				// over with ReadByte and stay zero, while each non-zero sample is written with the
				// alpha, so regions that were fully masked out stay hidden.
				maskData = softMask.DecodedStream as MivaFen.Core.PdfBlockStream;
				alpha = (byte) (255.0 * opacity + 0.5);

				// The counter advances once per byte, whether that byte was written or skipped, so
				// the loop covers maskData.Length bytes.
				for (index = 0; index < maskData.Length; )
				{
					if (maskData.Peek () != 0)
					{
						maskData.WriteByte (alpha);
					}
					else
					{
						maskData.ReadByte ();
					}

					index++;
				}

				// The edited bytes replace the stored stream and Length is recomputed from it; the
				// mask's other entries, such as Filter, are left as they were.
				softMask.InternalStream = MivaFen.Core.Filters.Filter.HideGroup (maskData);
				softMask[MivaFen.Core.PdfNames.Length] = new MivaFen.Core.Cos.PdfCosNumber ((double) softMask.Stream.Length);
			}
		}

		/// <summary>
		/// Passes frame index 0, which skips frame selection and leaves the bitmap's active frame
		/// unchanged.
		/// </summary>
		internal static MivaFen.Core.Cos.PdfCosStream SplitSolution (System.Drawing.Bitmap bitmap)
		{
			return SplitSolution (bitmap, 0);
		}

		/// <summary>
		/// Returns null for any PixelFormat the switch does not list, such as the 16-bit or 48-bit
		/// formats.
		/// </summary>
		internal static MivaFen.Core.Cos.PdfCosStream SplitSolution (System.Drawing.Bitmap bitmap, int frameIndex)
		{
			MivaFen.Core.Cos.PdfCosStream result = null;

			Guid[] frameDimensionsList = bitmap.FrameDimensionsList;
			FrameDimension dimensionID = null;

			if (frameDimensionsList != null)
			{
				// Frame selection runs only for a non-zero index. Dimensions are tried in order,
				// and the first one with more than frameIndex frames is used; index 2 on a
				// dimension with 3 frames selects it. If no dimension has enough frames, the
				// active frame stays as it was.
				if (frameIndex != 0)
				{
					for (int i = 0; i < frameDimensionsList.Length; i++)
					{
						dimensionID = new System.Drawing.Imaging.FrameDimension (frameDimensionsList[i]);

						int frameCount = bitmap.GetFrameCount (dimensionID);

						if (frameIndex < frameCount)
						{
							bitmap.SelectActiveFrame (dimensionID, frameIndex);

							break;
						}
					}
				}
			}

			switch (bitmap.PixelFormat)
			{
				case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
				case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
				// hasAlpha is false only for Format32bppRgb, whose fourth byte carries no alpha;
				// the PArgb and Argb formats pass their fourth byte on as alpha.
				case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
				{
					result = CreateRgb32Image (bitmap, 
						(bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb));

					break;
				}

				// 24-bit RGB is re-encoded as JPEG, so this path is lossy, unlike the
				// Flate-filtered paths.
				case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
				{
					result = CreateJpegImage (bitmap);
				
					break;
				}

				case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
				{
					result = CreateIndexed8Image (bitmap);

					break;
				}

				case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
				{
					result = CreateIndexed4Image (bitmap);
					
					break;
				}

				case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
				{
					result = CreateBilevelImage (bitmap);

					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a DCTDecode image. The JPEG bytes GDI+ writes at quality 95 become the stream
		/// content directly, without HideGroup, because a DCT-filtered PDF stream holds JPEG data
		/// as it is.
		/// </summary>
		private static MivaFen.Core.Cos.PdfCosStream CreateJpegImage (System.Drawing.Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;

			MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream ();

			image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber (width);
			image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber (height);
			image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (8.0);
			image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			image[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceRGB;
			image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.DCTDecode;

			MivaFen.Core.PdfBlockStream imageData = new MivaFen.Core.PdfBlockStream ();

			System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders ();

			System.Drawing.Imaging.ImageCodecInfo[] candidates = codecs;
			System.Drawing.Imaging.ImageCodecInfo jpegCodec = null;

			// The JPEG codec is found by matching FormatID against ImageFormat.Jpeg.Guid among the
			// codecs that GetImageDecoders lists; the first match wins.
			foreach (System.Drawing.Imaging.ImageCodecInfo codec in candidates)
			{
				if (codec.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
				{
					jpegCodec = codec;
					break;
				}
			}

			System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters (1);

			System.Drawing.Imaging.EncoderParameter qualityParameter = new System.Drawing.Imaging.EncoderParameter 
				(System.Drawing.Imaging.Encoder.Quality, 95L);

			encoderParameters.Param[0] = qualityParameter;

			bitmap.Save (imageData, jpegCodec, encoderParameters);

			image.InternalStream = imageData;

			return image;
		}

		/// <summary>
		/// Treats each pixel as one byte holding a palette index and produces 8-bit DeviceGray.
		/// Indexes are copied row by row without padding, then each byte is replaced by the mean of
		/// its palette entry's R, G and B, rounded. Entry (255, 128, 0) gives 383 / 3 = 127.67,
		/// plus 0.5, truncated to 128. The Decode entry is a DomainEditor built from a
		/// ConnectionSerializer value.
		/// </summary>
		[System.Security.SecuritySafeCritical] internal static MivaFen.Core.Cos.PdfCosStream BuildProcess (System.Drawing.Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;

			MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream ();

			image[MivaFen.Core.PdfNames.Width] =
				new MivaFen.Core.Cos.PdfCosNumber (width);

			image[MivaFen.Core.PdfNames.Height] =
				new MivaFen.Core.Cos.PdfCosNumber (height);

			image[MivaFen.Core.PdfNames.BitsPerComponent] =
				new MivaFen.Core.Cos.PdfCosNumber (8.0);

			image[MivaFen.Core.PdfNames.Decode] =
				new DomainEditor (ConnectionSerializer.SplitSolution (25976));

			image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			image[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;

			MivaFen.Core.PdfBlockStream imageData = new MivaFen.Core.PdfBlockStream ();

			System.Drawing.Rectangle bounds =
				new System.Drawing.Rectangle (0, 0, width, height);

			System.Drawing.Imaging.BitmapData bitmapData =
				bitmap.LockBits (bounds, System.Drawing.Imaging.ImageLockMode.ReadWrite, 
				bitmap.PixelFormat);

			// In GDI+ a negative stride marks a bottom-up layout. The absolute value is the byte
			// length of one padded row in the copied buffer.
			int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
			byte[] pixels = new byte[height * stride];
			System.Runtime.InteropServices.Marshal.Copy (bitmapData.Scan0, pixels, 0, pixels.Length);

			bitmap.UnlockBits (bitmapData);

			for (int row = 0; row < height; row++)
			{
				// Only width bytes of each row are kept, which drops the padding: with width 10
				// and stride 12, row 1 copies bytes 12 to 21.
				imageData.Write (pixels, row * stride, width);
			}

			// Rewinds the stream so the gray pass rewrites the same bytes from the start. Peek
			// reads each index and WriteByte puts the gray value in its place.
			imageData.Position = 0;

			for (int index = 0; index < imageData.Length; )
			{
				int paletteIndex = imageData.Peek ();

				byte gray = (byte) (((double) bitmap.Palette.Entries[paletteIndex].R +
					(double) bitmap.Palette.Entries[paletteIndex].G +
					(double) bitmap.Palette.Entries[paletteIndex].B) / 3.0 + 0.5);

				imageData.WriteByte (gray);

				index++;
			}

			image.InternalStream =
				MivaFen.Core.Filters.Filter.HideGroup (imageData);

			return image;
		}

		/// <summary>
		/// Splits 32-bit pixels into a DeviceRGB stream and, when hasAlpha is set, a separate alpha
		/// stream of one byte per pixel. GDI+ stores each pixel as B, G, R, A in memory, so bytes
		/// are taken at offsets 2, 1 and 0 to get R, G and B. For column 2 of row 1 with stride 40,
		/// the pixel starts at byte 48: R is byte 50, G is 49, B is 48 and alpha is 51.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream CreateRgb32Image (System.Drawing.Bitmap bitmap, 
			bool hasAlpha)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;

			MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream ();
			image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber (width);
			image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber (height);
			image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (8.0);
			image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			image[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceRGB;

			MivaFen.Core.PdfBlockStream colorData = new MivaFen.Core.PdfBlockStream ();
			MivaFen.Core.PdfBlockStream alphaData = new MivaFen.Core.PdfBlockStream ();

			System.Drawing.Rectangle bounds =
				new System.Drawing.Rectangle (0, 0, width, height);

			System.Drawing.Imaging.BitmapData bitmapData =
				bitmap.LockBits (bounds, System.Drawing.Imaging.ImageLockMode.ReadWrite,
				bitmap.PixelFormat);

			int stride = bitmapData.Stride < 0 ? -bitmapData.Stride :
				bitmapData.Stride;

			byte[] pixels = new byte[height * stride];
			System.Runtime.InteropServices.Marshal.Copy (bitmapData.Scan0, 
				pixels, 0, pixels.Length);

			for (int row = 0; row < height; row++)
			{
				int rowOffset = row * stride;

				for (int column = 0; column < width; column++)
				{
					if (hasAlpha)
					{
						alphaData.WriteByte (pixels[rowOffset + 4 * column + 3]);
					}

					colorData.WriteByte (pixels[rowOffset + 4 * column + 2]);
					colorData.WriteByte (pixels[rowOffset + 4 * column + 1]);
					colorData.WriteByte (pixels[rowOffset + 4 * column + 0]);
				}
			}

			bitmap.UnlockBits (bitmapData);

			image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			image.InternalStream = MivaFen.Core.Filters.Filter.HideGroup
				(colorData);

			// An SMask is added only if some alpha byte is below 255, and the scan stops at the
			// first such byte. A fully opaque image gets no mask, and its alpha data is discarded.
			if (hasAlpha)
			{
				bool isTransparent = false;
				alphaData.Position = 0;

				for (int index = 0; index < alphaData.Length; )
				{
					if (alphaData.ReadByte () != 255)
					{
						isTransparent = true;
						break;
					}

					index++;
				}

				if (isTransparent)
				{
					MivaFen.Core.Cos.PdfCosStream softMask = new MivaFen.Core.Cos.PdfCosStream ();
					softMask[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber (width);
					softMask[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber (height);
					softMask[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (8.0);
					softMask[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
					softMask[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
					softMask[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
					softMask.InternalStream = MivaFen.Core.Filters.Filter.HideGroup (alphaData);

					image[MivaFen.Core.PdfNames.SMask] = softMask;
				}
			}

			return image;
		}

		/// <summary>
		/// Keeps 8-bit palette indexes as they are and describes them with an Indexed color space
		/// over DeviceRGB. The lookup table is the palette written as R, G, B triples. The high
		/// value is the entry count minus 1, so a 256-entry palette gives 255.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream CreateIndexed8Image (System.Drawing.Bitmap bitmap)
		{
			int transparentIndex = -1;

			MivaFen.Core.PdfBlockStream paletteData = new MivaFen.Core.PdfBlockStream ();

			for (int entry = 0; entry < bitmap.Palette.Entries.Length; entry++)
			{
				paletteData.WriteByte (bitmap.Palette.Entries[entry].R);
				paletteData.WriteByte (bitmap.Palette.Entries[entry].G);
				paletteData.WriteByte (bitmap.Palette.Entries[entry].B);

				// Only the first palette entry with alpha 0 is remembered; any later entries with
				// alpha 0 stay visible.
				if (bitmap.Palette.Entries[entry].A == 0)
				{
					if (transparentIndex == -1)
					{
						transparentIndex = entry;
					}
				}
			}

			MivaFen.Core.Cos.PdfCosStream paletteStream = new MivaFen.Core.Cos.PdfCosStream ();

			paletteStream.InternalStream = MivaFen.Core.Filters.Filter.HideGroup (paletteData);
			paletteStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;

			MivaFen.Core.Cos.PdfCosArray colorSpace = new MivaFen.Core.Cos.PdfCosArray ();
			colorSpace.Add (MivaFen.Core.PdfNames.Indexed);
			colorSpace.Add (MivaFen.Core.PdfNames.DeviceRGB);
			colorSpace.Add (new MivaFen.Core.Cos.PdfCosNumber (bitmap.Palette.Entries.Length - 1));
			colorSpace.Add (paletteStream);

			int width = bitmap.Width;
			int height = bitmap.Height;

			MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream ();
			image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber (width);
			image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber (height);
			image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (8);
			image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			image[MivaFen.Core.PdfNames.ColorSpace] = colorSpace;

			MivaFen.Core.Cos.PdfCosArray colorKeyMask;

			// A color-key Mask of [t t] hides every pixel whose index equals t, so [3 3] hides
			// index 3. If no palette entry is fully transparent, no Mask is written.
			if (transparentIndex != -1)
			{
				colorKeyMask = new MivaFen.Core.Cos.PdfCosArray (new double[] { transparentIndex, transparentIndex });
				image[MivaFen.Core.PdfNames.Mask] = colorKeyMask;
			}

			MivaFen.Core.PdfBlockStream imageData = new MivaFen.Core.PdfBlockStream ();

			System.Drawing.Rectangle bounds =
				new System.Drawing.Rectangle (0, 0, width, height);

			System.Drawing.Imaging.BitmapData bitmapData =
				bitmap.LockBits (bounds, System.Drawing.Imaging.ImageLockMode.ReadWrite, 
				bitmap.PixelFormat);

			int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
			byte[] pixels = new byte[height * stride];

			System.Runtime.InteropServices.Marshal.Copy (bitmapData.Scan0, pixels, 
				0, pixels.Length);

			bitmap.UnlockBits (bitmapData);

			// Rows are copied at width bytes, one byte per pixel, which leaves the stride padding
			// out.
			for (int row = 0; row < height; row++)
			{
				imageData.Write (pixels, row * stride, width);
			}

			image.InternalStream = MivaFen.Core.Filters.Filter.HideGroup (imageData);

			return image;
		}

		/// <summary>
		/// Uses the same layout as the 8-bit case, but with 4 bits per component and two pixels per
		/// byte. Here the palette bytes go into the lookup stream as written, with no HideGroup
		/// call and no Filter entry.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream CreateIndexed4Image (System.Drawing.Bitmap bitmap)
		{
			int transparentIndex = -1;

			MivaFen.Core.PdfBlockStream paletteData = new MivaFen.Core.PdfBlockStream ();

			for (int entry = 0; entry < bitmap.Palette.Entries.Length; entry++)
			{
				paletteData.WriteByte (bitmap.Palette.Entries[entry].R);
				paletteData.WriteByte (bitmap.Palette.Entries[entry].G);
				paletteData.WriteByte (bitmap.Palette.Entries[entry].B);

				if (bitmap.Palette.Entries[entry].A == 0)
				{
					if (transparentIndex == -1)
					{
						transparentIndex = entry;
					}
				}
			}

			MivaFen.Core.Cos.PdfCosStream paletteStream = new MivaFen.Core.Cos.PdfCosStream ();
			paletteStream.InternalStream = paletteData;

			MivaFen.Core.Cos.PdfCosArray colorSpace = new MivaFen.Core.Cos.PdfCosArray ();
			colorSpace.Add (MivaFen.Core.PdfNames.Indexed);
			colorSpace.Add (MivaFen.Core.PdfNames.DeviceRGB);
			colorSpace.Add (new MivaFen.Core.Cos.PdfCosNumber (bitmap.Palette.Entries.Length - 1));
			colorSpace.Add (paletteStream);

			int width = bitmap.Width;
			int height = bitmap.Height;

			MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream ();
			image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber (width);
			image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber (height);
			image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (4);
			image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			image[MivaFen.Core.PdfNames.ColorSpace] = colorSpace;

			MivaFen.Core.Cos.PdfCosArray colorKeyMask;

			if (transparentIndex != -1)
			{
				colorKeyMask = new MivaFen.Core.Cos.PdfCosArray (new double[] { transparentIndex, transparentIndex });
				image[MivaFen.Core.PdfNames.Mask] = colorKeyMask;
			}

			// Bytes per packed row, rounded up: width 5 needs (5 + 1) / 2 = 3 bytes, and the last
			// byte holds one pixel plus four unused bits.
			int rowLength = (width + 1) / 2;

			MivaFen.Core.PdfBlockStream imageData = new MivaFen.Core.PdfBlockStream ();

			System.Drawing.Rectangle bounds =
				new System.Drawing.Rectangle (0, 0, width, height);

			System.Drawing.Imaging.BitmapData bitmapData =
				bitmap.LockBits (bounds, System.Drawing.Imaging.ImageLockMode.ReadWrite, 
					bitmap.PixelFormat);

			int stride = bitmapData.Stride < 0 ? -bitmapData.Stride : bitmapData.Stride;
			byte[] pixels = new byte[height * stride];

			System.Runtime.InteropServices.Marshal.Copy (bitmapData.Scan0, pixels, 0, pixels.Length);

			bitmap.UnlockBits (bitmapData);

			for (int row = 0; row < height; row++)
			{
				imageData.Write (pixels, row * stride, 
					rowLength);
			}

			image.InternalStream = MivaFen.Core.Filters.Filter.HideGroup (imageData);

			return image;
		}

		/// <summary>
		/// Packs 1-bit rows tightly and encodes them with CcittEncoder. K = −1 in DecodeParms
		/// selects pure two-dimensional (Group 4) coding under the PDF CCITTFaxDecode filter, and
		/// Columns and Rows repeat the image size.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream CreateBilevelImage (System.Drawing.Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			// Bytes per row at one bit per pixel, rounded up: width 20 needs (20 + 7) / 8 = 3
			// bytes.
			int rowLength = (width + 7) / 8;

			byte[] packedPixels = new byte[rowLength * height];

			System.Drawing.Rectangle bounds =
				new System.Drawing.Rectangle (0, 0, width, height);

			System.Drawing.Imaging.BitmapData bitmapData =
				bitmap.LockBits (bounds, System.Drawing.Imaging.ImageLockMode.ReadWrite,
				bitmap.PixelFormat);

			int stride = bitmapData.Stride < 0 ? -bitmapData.Stride :
				bitmapData.Stride;

			byte[] pixels = new byte[height * stride];
			System.Runtime.InteropServices.Marshal.Copy (bitmapData.Scan0, pixels, 
				0, pixels.Length);

			bitmap.UnlockBits (bitmapData);

			for (int row = 0; row < height; row++)
			{
				// Rows are packed back to back at rowLength bytes, because the encoder receives
				// the array with no stride.
				Array.Copy (pixels, row * stride, packedPixels,
					row * rowLength,
					rowLength);
			}

			MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream ();
			image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber (width);
			image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber (height);
			image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber (1.0);

			MivaFen.Core.Cos.PdfCosDictionary decodeParms = new MivaFen.Core.Cos.PdfCosDictionary ();
			decodeParms[MivaFen.Core.PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber (width);
			decodeParms[MivaFen.Core.PdfNames.Rows] = new MivaFen.Core.Cos.PdfCosNumber (height);
			decodeParms[MivaFen.Core.PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber (-1);
			
			// BlackIs1 is written only when palette entry 0 has a red component of 0. With it set,
			// CCITTFaxDecode treats 1 bits as black rather than 0 bits.
			if (bitmap.Palette.Entries[0].R == 0)
			{
				decodeParms[MivaFen.Core.PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean (true);
			}

			MivaFen.Core.Cos.PdfCosArray decode = new MivaFen.Core.Cos.PdfCosArray (new double[] { 0, 1 });
			image[MivaFen.Core.PdfNames.Decode] = decode;
			image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.CCITTFaxDecode;
			image[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
			image[MivaFen.Core.PdfNames.DecodeParms] = decodeParms;

			MivaFen.Core.Filters.CcittEncoder encoder = new MivaFen.Core.Filters.CcittEncoder 
				(width, height, new System.IO.MemoryStream (packedPixels), true);
			
			image.InternalStream = encoder.Encode();

			return image;
		}
	}
}
