/*
 * Converts System.Drawing bitmaps into PDF image dictionaries held in PdfCosStream objects, and
 * sets the soft mask of an existing image to a given opacity. GenerateActivity can select a frame,
 * then dispatches on pixel format to one builder. 32-bit formats become Flate-compressed DeviceRGB
 * with an optional alpha SMask, 24-bit becomes JPEG, 8- and 4-bit indexed become Indexed colour
 * spaces with an optional colour-key Mask, and 1-bit becomes CCITT-encoded gray. Each bit-reading
 * builder locks the bitmap, copies its bits into a managed array and unlocks it, then keeps only
 * the meaningful bytes of each stride-sized row. CloseView turns an indexed bitmap into gray
 * levels, and no method keeps state between calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
	internal class StreamEventArgs
	{
		public StreamEventArgs()
		{
		}

		/// <summary>
		/// Opacity is expected in 0 to 1 and is not clamped. It becomes the byte 255*opacity + 0.5
		/// truncated, so 0.5 gives 128.0, which is 128, and 1 gives 255.5, which is 255.
		/// </summary>
		internal static void CleanFunction(MivaFen.Core.Cos.PdfCosStream image, double opacity)
		{
			// Mask dimensions come from two integer entries of the image dictionary, defaulting to
			// 0 when absent; with a zero dimension the new mask below has no bytes.
			int tileMapWidth = image.CleanActivator(ImageEditor.HideConnection(26264), 0);
			int tileMapHeight = image.CleanActivator(ImageEditor.HideConnection(26277), 0);
			// A missing SMask, or one that is not a stream, yields null through the as cast and
			// takes the branch that builds a fresh mask.
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = image[MivaFen.Core.PdfNames.SMask] as MivaFen.Core.Cos.PdfCosStream;
			MivaFen.Core.PdfBlockStream pdfBlockStream;
			if (pdfCosStream == null)
			{
				pdfBlockStream = new PdfBlockStream();
				// One byte per pixel, so width 4 and height 3 writes 12 copies of the opacity
				// byte, giving a uniform 8-bit gray mask.
				for (int i = 0; i < tileMapWidth * tileMapHeight; i++)
				{
					pdfBlockStream.WriteByte((byte)(255d * opacity + 0.5));
				}
				pdfCosStream = new MivaFen.Core.Cos.PdfCosStream();
				pdfCosStream[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(tileMapWidth);
				pdfCosStream[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(tileMapHeight);
				pdfCosStream[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
				pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
				pdfCosStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
				pdfCosStream[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
				pdfCosStream.InternalStream = Filter.ConnectToolbox(pdfBlockStream);
				// Length records the size of the stored stream, not the width*height raw byte
				// count.
				pdfCosStream[MivaFen.Core.PdfNames.Length] = new MivaFen.Core.Cos.PdfCosNumber(pdfCosStream.Stream.Length);
				// The new mask replaces the missing entry, and the early return keeps the edit
				// branch from also running.
				image[MivaFen.Core.PdfNames.SMask] = pdfCosStream;
				return;
			}
			else
			{
				// The existing mask is edited in decoded form and then recompressed, so its Filter
				// is set to FlateDecode.
				MivaFen.Core.PdfBlockStream pdfBlockStream1 = pdfCosStream.DecodedStream as MivaFen.Core.PdfBlockStream;
				byte num = (byte)(255d * opacity + 0.5);
				// Each mask byte is examined with Peek and a replacement is written. Bytes equal
				// to 0 stay 0 and every other value becomes the opacity byte, so values 0, 40, 255
				// at opacity 0.5 become 0, 128, 128. The counter j only bounds the number of
				// iterations.
				for (int j = 0; j < pdfBlockStream1.Length; j++)
				{
					if (pdfBlockStream1.Peek() != 0)
					{
						pdfBlockStream1.WriteByte(num);
					}
					else
					{
						pdfBlockStream1.WriteByte(0);
					}
				}
				pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
				pdfCosStream.InternalStream = Filter.ConnectToolbox(pdfBlockStream1);
				// Length is refreshed to match the recompressed stream rather than the decoded
				// bytes.
				pdfCosStream[MivaFen.Core.PdfNames.Length] = new MivaFen.Core.Cos.PdfCosNumber(pdfCosStream.Stream.Length);
				return;
			}
		}

		/// <summary>
		/// Converts whichever frame is active, since index 0 skips frame selection.
		/// </summary>
		internal static MivaFen.Core.Cos.PdfCosStream GenerateActivity(Bitmap bitmap)
		{
			return StreamEventArgs.GenerateActivity(bitmap, 0);
		}

		/// <summary>
		/// Frame selection runs only for a nonzero index. It takes the first frame dimension whose
		/// frame count exceeds the index and makes that frame active, which changes the bitmap's
		/// active frame for later users. If no dimension has enough frames, the current frame is
		/// converted.
		/// </summary>
		internal static MivaFen.Core.Cos.PdfCosStream GenerateActivity(Bitmap bitmap, int frameIndex)
		{
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = null;
			Guid[] frameDimensionsList = bitmap.FrameDimensionsList;
			FrameDimension frameDimension = null;
			if (frameDimensionsList != null)
			{
				if (frameIndex != 0)
				{
					for (int i = 0; i < (int)frameDimensionsList.Length; i++)
					{
						frameDimension = new FrameDimension(frameDimensionsList[i]);
						if (frameIndex < bitmap.GetFrameCount(frameDimension))
						{
							bitmap.SelectActiveFrame(frameDimension, frameIndex);
							break;
						}
					}
				}
			}
			// Pixel formats not listed fall to the default, and the method returns null, so
			// callers must handle a null result.
			switch (bitmap.PixelFormat)
			{
				case PixelFormat.Format32bppRgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppArgb:
				{
					// Format32bppRgb carries an unused fourth byte, so only the ARGB and PARGB
					// formats request alpha handling.
					pdfCosStream = StreamEventArgs.CreateRgbImage(bitmap, bitmap.PixelFormat != PixelFormat.Format32bppRgb);
					break;
				}
				case PixelFormat.Format24bppRgb:
				{
					// 24-bit images are stored lossily as JPEG rather than Flate-compressed
					// samples.
					pdfCosStream = StreamEventArgs.CreateJpegImage(bitmap);
					break;
				}
				case PixelFormat.Format8bppIndexed:
				{
					pdfCosStream = StreamEventArgs.Create8bppIndexedImage(bitmap);
					break;
				}
				case PixelFormat.Format4bppIndexed:
				{
					pdfCosStream = StreamEventArgs.Create4bppIndexedImage(bitmap);
					break;
				}
				case PixelFormat.Format1bppIndexed:
				{
					pdfCosStream = StreamEventArgs.CreateBilevelImage(bitmap);
					break;
				}
				default:
				{
					break;
				}
			}
			return pdfCosStream;
		}

		/// <summary>
		/// Builds a DCTDecode DeviceRGB image whose stream holds the bitmap's bytes as saved in
		/// JPEG form at quality 95, stored without any further filter.
		/// </summary>
		private static MivaFen.Core.Cos.PdfCosStream CreateJpegImage(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = new MivaFen.Core.Cos.PdfCosStream();
			pdfCosStream[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosStream[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosStream[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
			pdfCosStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			pdfCosStream[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceRGB;
			pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.DCTDecode;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			ImageCodecInfo imageCodecInfo = null;
			ImageCodecInfo[] imageDecoders = ImageCodecInfo.GetImageDecoders();
			int num = 0;
			// Linear search for the codec entry whose FormatID equals the JPEG format GUID; the
			// first match is used.
			while (num < (int)imageDecoders.Length)
			{
				if (imageDecoders[num].FormatID != ImageFormat.Jpeg.Guid)
				{
					num++;
				}
				else
				{
					imageCodecInfo = imageDecoders[num];
					break;
				}
			}
			EncoderParameters encoderParameter = new EncoderParameters(1);
			// Quality uses the 0 to 100 scale, so 95 keeps most detail while still compressing.
			EncoderParameter encoderParameter1 = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)95);
			encoderParameter.Param[0] = encoderParameter1;
			bitmap.Save(pdfBlockStream, imageCodecInfo, encoderParameter);
			pdfCosStream.InternalStream = pdfBlockStream;
			return pdfCosStream;
		}

		/// <summary>
		/// Produces an 8-bit DeviceGray image from a bitmap with one palette index per byte. Each
		/// index is replaced by the rounded mean of that entry's red, green and blue, so entry
		/// (255, 0, 0) gives 85.5, truncated to 85. The Decode entry comes from an ImageResolver
		/// rather than from the pixels.
		/// </summary>
		[SecuritySafeCritical]
		internal static MivaFen.Core.Cos.PdfCosStream CloseView(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = new MivaFen.Core.Cos.PdfCosStream();
			pdfCosStream[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosStream[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosStream[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
			pdfCosStream[MivaFen.Core.PdfNames.Decode] = new ImageResolver(ImageEditor.HideConnection(26292));
			pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			pdfCosStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			pdfCosStream[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			Rectangle rectangle = new Rectangle(0, 0, width, height);
			BitmapData bitmapDatum = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			// Stride is negative for bottom-up bitmaps, so its absolute value is used as the row
			// distance. It includes padding to a 4-byte boundary, so width 10 at one byte per
			// pixel gives stride 12.
			int abs = bitmapDatum.Stride;
			if (abs < 0)
			{
				abs = -abs;
			}
			byte[] numArray = new byte[height * abs];
			Marshal.Copy(bitmapDatum.Scan0, numArray, 0, (int)numArray.Length);
			bitmap.UnlockBits(bitmapDatum);
			for (int i = 0; i < height; i++)
			{
				// Only the first width bytes of each row are kept, dropping the padding so that
				// rows pack end to end.
				pdfBlockStream.Write(numArray, i * abs, width);
			}
			// Rewinds so the second pass revisits the packed indices from the start.
			pdfBlockStream.Position = 0;
			int num = 0;
			while ((long)num < pdfBlockStream.Length)
			{
				// The byte at the current position is a palette index; its gray value is written
				// in its place.
				Color entry = bitmap.Palette.Entries[pdfBlockStream.Peek()];
				byte num1 = (byte)((entry.R + entry.G + entry.B) / 3d + 0.5);
				pdfBlockStream.WriteByte(num1);
				num++;
			}
			pdfCosStream.InternalStream = Filter.ConnectToolbox(pdfBlockStream);
			return pdfCosStream;
		}

		/// <summary>
		/// Splits each 32-bit pixel into three colour bytes for the main image and, when hasAlpha
		/// is set, one alpha byte for a separate stream. A soft mask is attached only if some alpha
		/// byte is below 255, so a fully opaque ARGB bitmap gets no SMask.
		/// </summary>
		[SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream CreateRgbImage(Bitmap bitmap, bool hasAlpha)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = new MivaFen.Core.Cos.PdfCosStream();
			pdfCosStream[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosStream[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosStream[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
			pdfCosStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			pdfCosStream[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceRGB;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			PdfBlockStream pdfBlockStream1 = new PdfBlockStream();
			Rectangle rectangle = new Rectangle(0, 0, width, height);
			BitmapData bitmapDatum = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int abs = bitmapDatum.Stride;
			if (abs < 0)
			{
				abs = -abs;
			}
			byte[] numArray = new byte[height * abs];
			Marshal.Copy(bitmapDatum.Scan0, numArray, 0, (int)numArray.Length);
			// Only the PARGB format stores colour already multiplied by alpha, so only its colour
			// bytes are divided back.
			bool premultiplied = bitmap.PixelFormat == PixelFormat.Format32bppPArgb;
			for (int i = 0; i < height; i++)
			{
				// num is the row's first byte in the copied array; each pixel occupies 4 bytes
				// from there.
				int num = i * abs;
				// GDI+ keeps 32-bit pixels in memory as blue, green, red, alpha. Offset 3 is
				// therefore alpha, and offsets 2, 1 and 0 are written in that order to give R, G,
				// B.
				for (int j = 0; j < width; j++)
				{
					if (hasAlpha)
					{
						pdfBlockStream1.WriteByte(numArray[num + j * 4 + 3]);
					}
					pdfBlockStream.WriteByte(StreamEventArgs.Unpremultiply(numArray[num + j * 4 + 2], numArray[num + j * 4 + 3], premultiplied));
					pdfBlockStream.WriteByte(StreamEventArgs.Unpremultiply(numArray[num + j * 4 + 1], numArray[num + j * 4 + 3], premultiplied));
					pdfBlockStream.WriteByte(StreamEventArgs.Unpremultiply(numArray[num + j * 4 + 0], numArray[num + j * 4 + 3], premultiplied));
				}
			}
			bitmap.UnlockBits(bitmapDatum);
			pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			// The colour bytes are compressed and declared FlateDecode before the alpha scan, so
			// the main image is complete whether or not a mask follows.
			pdfCosStream.InternalStream = Filter.ConnectToolbox(pdfBlockStream);
			if (hasAlpha)
			{
				bool flag = false;
				// Rewinds the alpha stream and stops at the first byte other than 255; an
				// all-opaque image scans every byte and leaves flag false.
				pdfBlockStream1.Position = 0;
				int num1 = 0;
				while ((long)num1 < pdfBlockStream1.Length)
				{
					if (pdfBlockStream1.ReadByte() != 255)
					{
						flag = true;
						break;
					}
					else
					{
						num1++;
					}
				}
				if (flag)
				{
					// The mask has the image's width and height, with one 8-bit gray sample per
					// pixel taken from the alpha bytes.
					MivaFen.Core.Cos.PdfCosStream pdfCosStream1 = new MivaFen.Core.Cos.PdfCosStream();
					pdfCosStream1[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
					pdfCosStream1[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
					pdfCosStream1[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
					pdfCosStream1[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
					pdfCosStream1[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
					pdfCosStream1[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
					pdfCosStream1.InternalStream = Filter.ConnectToolbox(pdfBlockStream1);
					pdfCosStream[MivaFen.Core.PdfNames.SMask] = pdfCosStream1;
				}
			}
			return pdfCosStream;
		}

		// Divides a premultiplied colour byte by its alpha to give the plain colour value.
		private static byte Unpremultiply(byte value, byte alpha, bool premultiplied)
		{
			// Zero alpha leaves nothing to recover and would divide by zero, and alpha 255 means
			// the value is already plain, so both return the input unchanged.
			if (!premultiplied || alpha == 0 || alpha == 255)
			{
				return value;
			}
			// Adds half the alpha to round and caps at 255; value 64 with alpha 128 gives (16320 +
			// 64) / 128 = 128.
			return (byte)Math.Min(255, (value * 255 + alpha / 2) / alpha);
		}

		/// <summary>
		/// Writes the palette as an RGB lookup table and the pixels as one index byte each. The
		/// colour space is [Indexed DeviceRGB hival table] with hival equal to the palette size
		/// minus one, so 256 entries give 255. The first palette entry with zero alpha becomes a
		/// colour-key Mask [i i], so pixels with that index are not painted.
		/// </summary>
		[SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream Create8bppIndexedImage(Bitmap bitmap)
		{
			int num = -1;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			for (int i = 0; i < (int)bitmap.Palette.Entries.Length; i++)
			{
				pdfBlockStream.WriteByte(bitmap.Palette.Entries[i].R);
				pdfBlockStream.WriteByte(bitmap.Palette.Entries[i].G);
				pdfBlockStream.WriteByte(bitmap.Palette.Entries[i].B);
				if (bitmap.Palette.Entries[i].A == 0)
				{
					// Only the lowest transparent index is recorded because the Mask holds a
					// single range; later transparent entries are ignored.
					if (num == -1)
					{
						num = i;
					}
				}
			}
			// The lookup table is itself Flate-compressed before being placed in the colour space
			// array.
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = new MivaFen.Core.Cos.PdfCosStream()
			{
				InternalStream = Filter.ConnectToolbox(pdfBlockStream)
			};
			pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(MivaFen.Core.PdfNames.Indexed);
			pdfCosArray.Add(MivaFen.Core.PdfNames.DeviceRGB);
			pdfCosArray.Add(new MivaFen.Core.Cos.PdfCosNumber((double)((int)bitmap.Palette.Entries.Length - 1)));
			pdfCosArray.Add(pdfCosStream);
			int width = bitmap.Width;
			int height = bitmap.Height;
			MivaFen.Core.Cos.PdfCosStream pdfCosStream1 = new MivaFen.Core.Cos.PdfCosStream();
			pdfCosStream1[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosStream1[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosStream1[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
			pdfCosStream1[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			pdfCosStream1[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			pdfCosStream1[MivaFen.Core.PdfNames.ColorSpace] = pdfCosArray;
			if (num != -1)
			{
				PdfCosArray pdfCosArray1 = new PdfCosArray(new double[] { (double)num, (double)num });
				pdfCosStream1[MivaFen.Core.PdfNames.Mask] = pdfCosArray1;
			}
			PdfBlockStream pdfBlockStream1 = new PdfBlockStream();
			Rectangle rectangle = new Rectangle(0, 0, width, height);
			BitmapData bitmapDatum = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int abs = bitmapDatum.Stride;
			if (abs < 0)
			{
				abs = -abs;
			}
			byte[] numArray = new byte[height * abs];
			Marshal.Copy(bitmapDatum.Scan0, numArray, 0, (int)numArray.Length);
			bitmap.UnlockBits(bitmapDatum);
			for (int i = 0; i < height; i++)
			{
				// Copies width bytes per row, one byte per pixel, dropping the stride padding.
				pdfBlockStream1.Write(numArray, i * abs, width);
			}
			pdfCosStream1.InternalStream = Filter.ConnectToolbox(pdfBlockStream1);
			return pdfCosStream1;
		}

		/// <summary>
		/// Follows the 8-bit layout, but samples are 4 bits and the lookup table stream is stored
		/// without compression.
		/// </summary>
		[SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream Create4bppIndexedImage(Bitmap bitmap)
		{
			int num = -1;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			for (int i = 0; i < (int)bitmap.Palette.Entries.Length; i++)
			{
				pdfBlockStream.WriteByte(bitmap.Palette.Entries[i].R);
				pdfBlockStream.WriteByte(bitmap.Palette.Entries[i].G);
				pdfBlockStream.WriteByte(bitmap.Palette.Entries[i].B);
				if (bitmap.Palette.Entries[i].A == 0)
				{
					if (num == -1)
					{
						num = i;
					}
				}
			}
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = new MivaFen.Core.Cos.PdfCosStream()
			{
				InternalStream = pdfBlockStream
			};
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(MivaFen.Core.PdfNames.Indexed);
			pdfCosArray.Add(MivaFen.Core.PdfNames.DeviceRGB);
			pdfCosArray.Add(new MivaFen.Core.Cos.PdfCosNumber((double)((int)bitmap.Palette.Entries.Length - 1)));
			pdfCosArray.Add(pdfCosStream);
			int width = bitmap.Width;
			int height = bitmap.Height;
			MivaFen.Core.Cos.PdfCosStream pdfCosStream1 = new MivaFen.Core.Cos.PdfCosStream();
			pdfCosStream1[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosStream1[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosStream1[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(4);
			pdfCosStream1[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
			pdfCosStream1[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			pdfCosStream1[MivaFen.Core.PdfNames.ColorSpace] = pdfCosArray;
			if (num != -1)
			{
				PdfCosArray pdfCosArray1 = new PdfCosArray(new double[] { (double)num, (double)num });
				pdfCosStream1[MivaFen.Core.PdfNames.Mask] = pdfCosArray1;
			}
			// Two pixels share a byte, so a row needs width/2 rounded up; width 5 gives 3 bytes,
			// with the low nibble of the last byte unused.
			int num1 = (width + 1) / 2;
			PdfBlockStream pdfBlockStream1 = new PdfBlockStream();
			Rectangle rectangle = new Rectangle(0, 0, width, height);
			BitmapData bitmapDatum = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int abs = bitmapDatum.Stride;
			if (abs < 0)
			{
				abs = -abs;
			}
			byte[] numArray = new byte[height * abs];
			Marshal.Copy(bitmapDatum.Scan0, numArray, 0, (int)numArray.Length);
			bitmap.UnlockBits(bitmapDatum);
			for (int i = 0; i < height; i++)
			{
				pdfBlockStream1.Write(numArray, i * abs, num1);
			}
			pdfCosStream1.InternalStream = Filter.ConnectToolbox(pdfBlockStream1);
			return pdfCosStream1;
		}

		/// <summary>
		/// Packs the rows of a 1-bit bitmap tightly and encodes them with CcittEncoder as
		/// CCITTFaxDecode data. Under the PDF standard K = -1 selects Group 4 coding, and Columns
		/// and Rows repeat the image size for the decoder.
		/// </summary>
		[SecuritySafeCritical]
		private static MivaFen.Core.Cos.PdfCosStream CreateBilevelImage(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			// Eight pixels per byte with rows rounded up to whole bytes; width 10 gives 2 bytes,
			// while the GDI+ stride for that row is 4.
			int num = (width + 7) / 8;
			byte[] numArray = new byte[num * height];
			Rectangle rectangle = new Rectangle(0, 0, width, height);
			BitmapData bitmapDatum = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int abs = bitmapDatum.Stride;
			if (abs < 0)
			{
				abs = -abs;
			}
			byte[] numArray1 = new byte[height * abs];
			Marshal.Copy(bitmapDatum.Scan0, numArray1, 0, (int)numArray1.Length);
			bitmap.UnlockBits(bitmapDatum);
			for (int i = 0; i < height; i++)
			{
				Array.Copy(numArray1, i * abs, numArray, i * num, num);
			}
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = new MivaFen.Core.Cos.PdfCosStream();
			pdfCosStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
			pdfCosStream[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosStream[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosStream[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(1);
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[MivaFen.Core.PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(width);
			pdfCosDictionary[MivaFen.Core.PdfNames.Rows] = new MivaFen.Core.Cos.PdfCosNumber(height);
			pdfCosDictionary[MivaFen.Core.PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(-1);
			// BlackIs1 is set when palette entry 0 has zero red; only the red component is tested.
			if (bitmap.Palette.Entries[0].R == 0)
			{
				pdfCosDictionary[MivaFen.Core.PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(true);
			}
			// Decode [0 1] is the default mapping for one gray component, here stated explicitly.
			PdfCosArray pdfCosArray = new PdfCosArray(new double[] { 0, 1 });
			pdfCosStream[MivaFen.Core.PdfNames.Decode] = pdfCosArray;
			pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.CCITTFaxDecode;
			pdfCosStream[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
			pdfCosStream[MivaFen.Core.PdfNames.DecodeParms] = pdfCosDictionary;
			// The encoder reads the packed buffer, whose rows are exactly num bytes with no
			// padding.
			CcittEncoder ccittEncoder = new CcittEncoder(width, height, new MemoryStream(numArray), true);
			pdfCosStream.InternalStream = ccittEncoder.Encode();
			return pdfCosStream;
		}
	}
}
