/*
 * Converts bitmap data into a PDF image object in two steps. ReadImage parses the header, checks
 * the sizes against the stream, and unpacks the rows top row first into the shared pixels buffer,
 * plus an alpha buffer for 32-bit input. CreateImage then wraps those buffers in FlateDecode image
 * streams with a matching color space. ReadImage must run first, because the dimensions, depth,
 * palette and buffers it fills are the only inputs CreateImage uses. CheckSignature is a separate
 * static probe of the first eight bytes.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Xamarin.Mac
{
	internal class BmpImageDecoder
	{
		private int width;

		private int height;

		private int bitsPerPixel;

		/// <summary>
		/// RGB triples, three bytes per entry, filled only for 1, 4 and 8 bits per pixel; it stays
		/// null at other depths.
		/// </summary>
		private byte[] palette;

		/// <summary>
		/// Created only for 32-bit input; CreateImage adds a soft mask exactly when this is
		/// non-null.
		/// </summary>
		private PdfBlockStream alpha;

		/// <summary>
		/// Rows in top-to-bottom order: three RGB bytes per pixel for 16, 24 and 32 bits, and
		/// unexpanded packed palette indices for lower depths.
		/// </summary>
		private PdfBlockStream pixels;

		internal BmpImageDecoder()
		{
			pixels = new PdfBlockStream();
		}

		internal void ReadImage(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			// BinaryReader reads little-endian, so the first two bytes must form this exact 16-bit
			// value or decoding stops.
			if (reader.ReadInt16() != 19778)
			{
				throw new BmpDecodeException(FileCollection.DetachQueue(28191));
			}

			// Skips eight bytes so the next value is the pixel data offset, measured from the
			// start of the stream; the following skipped value precedes width and height.
			reader.ReadBytes(8);
			int dataOffset = reader.ReadInt32();
			reader.ReadInt32();
			width = reader.ReadInt32();
			height = reader.ReadInt32();
			// Excludes int.MinValue because negating it below would overflow. The 3 * width test
			// keeps the 24-bit row size within int range. A height larger than the whole stream
			// cannot be real.
			if (width <= 0 || height == 0 || height == int.MinValue || Math.Abs((long)height) > stream.Length || 3L * width > int.MaxValue)
			{
				throw new BmpDecodeException(FileCollection.DetachQueue(28191));
			}

			// rowOrder[i] is the stored row read for output row i. For example, height 3 gives
			// {2,1,0}, so bottom-up data still comes out top row first; a negative height means
			// the rows are already stored top-down.
			int[] rowOrder = new int[Math.Abs(height)];
			int rowSize, sourceIndex, targetIndex;
			byte[] row, rgb;
			if (height < 0)
			{
				height = -height;
				for (int i = 0; i < height; i++)
				{
					rowOrder[i] = i;
				}
			}
			else
			{
				for (int i = 0; i < height; i++)
				{
					rowOrder[i] = height - i - 1;
				}
			}

			// Skips one 16-bit field before the depth; the 24 skipped bytes leave the reader at
			// byte 54, where the palette is read.
			reader.ReadInt16();
			bitsPerPixel = reader.ReadInt16();
			reader.ReadBytes(24);
			if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8)
			{
				// Gives 2, 16 or 256 entries. The first three bytes of each four-byte entry are
				// stored in reverse order, and the fourth byte is dropped.
				int colorCount = (int)Math.Pow(2.0, (double)bitsPerPixel);
				palette = new byte[3 * colorCount];
				for (int i = 0; i < colorCount; i++)
				{
					palette[3 * i + 2] = reader.ReadByte(); palette[3 * i + 1] = reader.ReadByte(); palette[3 * i] = reader.ReadByte(); reader.ReadByte();
				}
			}

			if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8 || bitsPerPixel == 16 || bitsPerPixel == 24 || bitsPerPixel == 32)
			{
				// Rows are padded to whole 32-bit words. For example, width 5 at 24 bits gives
				// (120 + 31) / 32 * 4 = 16 bytes.
				long paddedRowSize = ((long)width * bitsPerPixel + 31) / 32 * 4;
				long dataEnd = dataOffset + paddedRowSize * height;
				// Checks in long arithmetic so the int seeks below, dataOffset + y * rowSize, can
				// neither pass the stream end nor overflow. Unlisted depths skip this check, and
				// the switch writes no pixels for them.
				if (dataOffset < 0 || dataEnd > stream.Length || dataEnd > int.MaxValue)
				{
					throw new BmpDecodeException(FileCollection.DetachQueue(28191));
				}
			}

			stream.Seek(dataOffset, SeekOrigin.Begin);
			byte[] alphaRow; int color, packedRowSize;
			switch (bitsPerPixel)
			{
				case 24:
					rowSize = 3 * width;
					if (rowSize % 4 != 0)
					{
						// Rounds up to a multiple of four, as in the check above: width 5 gives 15
						// bytes, read as 16.
						rowSize += 4 - rowSize % 4;
					}

					row = new byte[rowSize]; rgb = new byte[3 * width];
					foreach (int y in rowOrder)
					{
						// Seeks per row because rowOrder may visit the stored rows in reverse.
						stream.Seek(dataOffset + y * rowSize, SeekOrigin.Begin);
						stream.Read(row, 0, rowSize);
						for (int x = 0; x < width; x++)
						{
							sourceIndex = 3 * x;
							targetIndex = 3 * x;
							// Stored byte order is reversed into RGB, so the third stored byte
							// becomes red.
							rgb[targetIndex] = row[sourceIndex + 2];
							rgb[targetIndex + 1] = row[sourceIndex + 1];
							rgb[targetIndex + 2] = row[sourceIndex];
						}

						pixels.Write(rgb, 0, rgb.Length);
					}

					break;
				case 16:
					rowSize = 2 * width;
					if (rowSize % 4 != 0)
					{
						rowSize += 4 - rowSize % 4;
					}

					row = new byte[rowSize]; rgb = new byte[3 * width];
					foreach (int y in rowOrder)
					{
						stream.Seek(dataOffset + y * rowSize, SeekOrigin.Begin);
						stream.Read(row, 0, rowSize);
						for (int x = 0; x < width; x++)
						{
							sourceIndex = 2 * x;
							targetIndex = 3 * x;
							// Combines two bytes little-endian into one 16-bit value.
							color = row[sourceIndex] + row[sourceIndex + 1] * 256;
							// Each channel is a 5-bit field (bits 10–14, 5–9, 0–4) scaled to
							// 0–255. For example, 31 becomes 255 and 16 becomes (byte)131.6 = 131;
							// the top bit is ignored.
							rgb[targetIndex] = (byte)(((color & 31744) >> 10) / 31f * 255f);
							rgb[targetIndex + 1] = (byte)(((color & 992) >> 5) / 31f * 255f);
							rgb[targetIndex + 2] = (byte)((color & 31) / 31f * 255f);
						}

						pixels.Write(rgb, 0, rgb.Length);
					}

					break;
				case 32:
					// Four bytes per pixel are already word aligned, so no padding step is needed.
					alpha = new PdfBlockStream(); rowSize = 4 * width; row = new byte[rowSize]; rgb = new byte[3 * width]; alphaRow = new byte[width];
					foreach (int y in rowOrder)
					{
						stream.Seek(dataOffset + y * rowSize, SeekOrigin.Begin);
						stream.Read(row, 0, rowSize);
						for (int x = 0; x < width; x++)
						{
							sourceIndex = 4 * x;
							targetIndex = 3 * x;
							rgb[targetIndex] = row[sourceIndex + 2];
							rgb[targetIndex + 1] = row[sourceIndex + 1];
							rgb[targetIndex + 2] = row[sourceIndex];
							// The fourth byte of each pixel goes to the separate alpha stream, one
							// byte per pixel, in the same row order.
							alphaRow[x] = row[sourceIndex + 3];
						}

						pixels.Write(rgb, 0, rgb.Length);
						alpha.Write(alphaRow, 0, alphaRow.Length);
					}

					break;
				case 8:
					rowSize = width;
					if (rowSize % 4 != 0)
					{
						rowSize += 4 - rowSize % 4;
					}

					row = new byte[rowSize];
					foreach (int y in rowOrder)
					{
						stream.Seek(dataOffset + y * rowSize, SeekOrigin.Begin);
						stream.Read(row, 0, rowSize);
						// Writes only width bytes, dropping the padding; the indices stay
						// unexpanded and are resolved through the palette by the Indexed color
						// space.
						pixels.Write(row, 0, width);
					}

					break;
				case 4:
					rowSize = (width + 1) / 2;
					if (rowSize % 4 != 0)
					{
						rowSize += 4 - rowSize % 4;
					}

					// Two pixels share a byte: width 5 keeps 3 bytes from a 4-byte stored row.
					row = new byte[rowSize]; packedRowSize = (width + 1) / 2;
					foreach (int y in rowOrder)
					{
						stream.Seek(dataOffset + y * rowSize, SeekOrigin.Begin);
						stream.Read(row, 0, rowSize);
						pixels.Write(row, 0, packedRowSize);
					}

					break;
				case 1:
					// Eight pixels per byte: width 10 keeps 2 bytes from a 4-byte stored row.
					rowSize = (width + 7) / 8; packedRowSize = rowSize;
					if (rowSize % 4 != 0)
					{
						rowSize += 4 - rowSize % 4;
					}

					row = new byte[rowSize];
					foreach (int y in rowOrder)
					{
						stream.Seek(dataOffset + y * rowSize, SeekOrigin.Begin);
						stream.Read(row, 0, rowSize);
						pixels.Write(row, 0, packedRowSize);
					}

					break;
			}
		}

		internal PdfCosStream CreateImage()
		{
			PdfCosStream image = new PdfCosStream();
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber((double)width);
			image[PdfNames.Height] = new PdfCosNumber((double)height);
			int bitsPerComponent;
			// Packed depths keep their index width as the component size; all other depths were
			// expanded to 8-bit RGB.
			if (bitsPerPixel <= 8)
			{
				bitsPerComponent = bitsPerPixel;
			}
			else
			{
				bitsPerComponent = 8;
			}

			image[PdfNames.BitsPerComponent] = new PdfCosNumber((double)bitsPerComponent);
			// Rewinds the buffer, which ReadImage left at its end, before it is compressed.
			pixels.Position = 0L;
			switch (bitsPerPixel)
			{
				case 16:
				case 24:
				case 32:
					image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 4:
				case 8:
					// ColorCount is 16 or 256 here, matching the palette size read in ReadImage.
					PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace(); indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance; indexedColorSpace.ColorCount = 1 << bitsPerPixel;
					indexedColorSpace.ColorTable = palette; image[PdfNames.ColorSpace] = indexedColorSpace.CosObject;
					break;
				case 1:
					PdfCosArray colorSpace = new PdfCosArray();
					colorSpace.Add(PdfNames.Indexed);
					colorSpace.Add(PdfNames.DeviceRGB);
					// The 1 is the highest palette index, since a 1-bit image has two palette
					// entries.
					colorSpace.Add(new PdfCosNumber(1.0));
					colorSpace.Add(new PdfCosBinaryString(palette));
					image[PdfNames.ColorSpace] = colorSpace;
					break;
			}

			image[PdfNames.Filter] = PdfNames.FlateDecode;
			image.InternalStream = Filter.BuildActivity(pixels);
			// The mask uses the same width, height and row order as the color data, so each alpha
			// byte pairs with one pixel.
			if (alpha != null)
			{
				PdfCosStream softMask = new PdfCosStream(); softMask[PdfNames.Width] = new PdfCosNumber((double)width);
				softMask[PdfNames.Height] = new PdfCosNumber((double)height);
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				softMask[PdfNames.Filter] = PdfNames.FlateDecode;
				softMask.InternalStream = Filter.BuildActivity(alpha);
				image[PdfNames.SMask] = softMask;
			}

			return image;
		}

		internal static bool CheckSignature(Stream stream)
		{
			byte[] header = new byte[8];
			// Consumes up to eight bytes, so the caller must reposition the stream before
			// decoding. It returns true only when all eight bytes match the fixed sequence.
			stream.Read(header, 0, 8);
			if (header[0] == 137)
			{
				if (header[1] == 80 && header[2] == 78 && header[3] == 71 && header[4] == 13 && header[5] == 10 && header[6] == 26)
				{
					return header[7] == 10;
				}
			}

			return false;
		}
	}
}
