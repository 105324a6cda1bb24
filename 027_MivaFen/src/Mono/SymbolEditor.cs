/*
 * Decodes a BMP stream into PDF image data. CloneView must run first: it checks the header, reads
 * the palette for 1, 4 and 8 bpp, and writes pixel rows top to bottom into _basicByteStream,
 * splitting alpha into _smaskByteStream for 32 bpp. NavigateImage then builds the image dictionary
 * from the stored width, height, depth and palette, and attaches an SMask image only when an alpha
 * stream exists. SearchBitmap separately tests whether a stream starts with the PNG signature.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Mono
{
	class SymbolEditor
	{
		int width;

		/// <summary>
		/// Always positive after CloneView; the sign is handled there.
		/// </summary>
		int height;

		int bitsPerPixel;

		/// <summary>
		/// Palette as RGB triples, 3 bytes per entry; stays null for depths without a palette.
		/// </summary>
		byte[] colorTable;

		// to handle alpha chanel
		PdfBlockStream _smaskByteStream;

		// write pixel color bytes
		PdfBlockStream _basicByteStream;

		internal SymbolEditor()
		{
			_basicByteStream = new PdfBlockStream();
		}

		internal void CloneView(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			// 0x4D42 is the little-endian "BM" signature.
			if (reader.ReadInt16() != 0x4D42)
			{
				throw new BmpDecodeException(ResourceList.FindBuilder(28060));
			}

			// Skips file size and reserved fields.
			byte[] fileHeader = reader.ReadBytes(8);

			int bitmapDataOffset = reader.ReadInt32();

			uint bitmapHeaderSize = reader.ReadUInt32();

			this.width = reader.ReadInt32();

			this.height = reader.ReadInt32();

			int signedHeight = height;

			// A negative height marks top-down row order.
			if (signedHeight < 0)
			{
				height = -height;
			}

			short numberOfPlanes = reader.ReadInt16(); // planes

			bitsPerPixel = reader.ReadInt16();

			long availableDataLength = Math.Min(stream.Length, int.MaxValue) - bitmapDataOffset;

			// Rejects images whose rows cannot all fit after the data offset. For width 10 at 24
			// bpp, GetRowSize gives 32 bytes, so a height of 5 needs 160 bytes.
			if (this.width <= 0 || height <= 0 || bitmapDataOffset < 0 || availableDataLength < 0 || GetRowSize(this.width, bitsPerPixel) > availableDataLength / height)
			{
				throw new BmpDecodeException(ResourceList.FindBuilder(28060));
			}

			int[] rowIndexes = new int[height];

			if (signedHeight < 0)
			{
				// determine flipped indexes

				for (int i = 0; i < height; i++)
				{
					rowIndexes[i] = i;
				}
			}
			else
			{
				for (int i = 0; i < height; i++)
				{
					rowIndexes[i] = height - i - 1;
				}
			}

			// Completes the 40-byte info header, 16 bytes of which are already read.
			byte[] gap0 = reader.ReadBytes(24); // skip rest of header

			if (bitmapHeaderSize > 40)
			{
				// Larger headers: the palette starts right after the 14-byte file header plus the
				// info header.
				stream.Seek(14 + (long)bitmapHeaderSize, SeekOrigin.Begin);
			}

			// 1,4,8 bpp
			if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8)
			{
				int count = (int)Math.Pow(2, bitsPerPixel);

				this.colorTable = new byte[count * 3];

				for (int i = 0; i < count; i++)
				{
					// Palette entries are stored blue, green, red, reserved and are reordered to
					// RGB.
					this.colorTable[i * 3 + 2] = reader.ReadByte(); // blue
					this.colorTable[i * 3 + 1] = reader.ReadByte(); // green
					this.colorTable[i * 3] = reader.ReadByte(); // red
					byte gap1 = reader.ReadByte();
				}
			}

			// seek to the begining of row data must be aligned by 4 byte
			long position = stream.Seek(bitmapDataOffset, SeekOrigin.Begin);

			switch (bitsPerPixel)
			{
				case 24:
					{
						// 24 bpp
						int rowSize = 3 * width;

						if (rowSize % 4 != 0)
						{
							rowSize += 4 - (rowSize % 4);
						}

						byte[] sourceRow = new byte[rowSize];

						byte[] targetRow = new byte[3 * width];

						int sourcePixelPosition;

						int targetPixelPosition;

						foreach (int rowIndex in rowIndexes)
						{
							// Each row is located by its own offset, so the reverse order for
							// bottom-up files needs no buffering.
							position = stream.Seek(bitmapDataOffset + (rowIndex * rowSize), SeekOrigin.Begin);

							int read = stream.Read(sourceRow, 0, rowSize);

							for (int i = 0; i < width; i++)
							{
								sourcePixelPosition = 3 * i;

								targetPixelPosition = 3 * i;

								// Swaps the stored BGR order to RGB.
								targetRow[targetPixelPosition] = sourceRow[sourcePixelPosition + 2];

								targetRow[targetPixelPosition + 1] = sourceRow[sourcePixelPosition + 1];

								targetRow[targetPixelPosition + 2] = sourceRow[sourcePixelPosition];
							}

							_basicByteStream.Write(targetRow, 0, targetRow.Length);
						}
					}
					break;

				case 16:
					{
						// 16 bpp
						int rowSize = 2 * width;

						if (rowSize % 4 != 0)
						{
							rowSize += 4 - (rowSize % 4);
						}

						byte[] sourceRow = new byte[rowSize];

						byte[] targetRow = new byte[3 * width];

						int sourcePixelPosition;

						int targetPixelPosition;

						int buffer1;

						foreach (int rowIndex in rowIndexes)
						{
							position = stream.Seek(bitmapDataOffset + (rowIndex * rowSize), SeekOrigin.Begin);

							int read = stream.Read(sourceRow, 0, rowSize);

							for (int i = 0; i < this.width; i++)
							{
								sourcePixelPosition = 2 * i;

								targetPixelPosition = 3 * i;

								// Little-endian word in 5-5-5 layout: bits 10-14 red, 5-9 green,
								// 0-4 blue.
								buffer1 = sourceRow[sourcePixelPosition] + (256 * sourceRow[sourcePixelPosition + 1]);

								// Scales 0..31 to 0..255 with truncation: 31 gives 255, 16 gives
								// 131.
								targetRow[targetPixelPosition] = (byte)((double)((buffer1 & 0x7C00) >> 10) / 31 * 255);

								targetRow[targetPixelPosition + 1] = (byte)((double)((buffer1 & 0x3E0) >> 5) / 31 * 255);

								targetRow[targetPixelPosition + 2] = (byte)((double)(buffer1 & 0x1F) / 31 * 255);
							}

							_basicByteStream.Write(targetRow, 0, targetRow.Length);
						}
					}
					break;

				case 32:
					// Only this depth creates the alpha stream, so only 32 bpp images get an
					// SMask.
					this._smaskByteStream = new PdfBlockStream();

					{
						// 32 bpp with alpha
						int rowSize = 4 * this.width;

						byte[] sourceRow = new byte[rowSize];

						byte[] targetRow = new byte[3 * this.width];

						byte[] smaskRow = new byte[this.width];

						int sourcePixelPosition;

						int targetPixelPosition;

						foreach (int rowIndex in rowIndexes)
						{
							position = stream.Seek(bitmapDataOffset + (rowIndex * rowSize), SeekOrigin.Begin);

							int read = stream.Read(sourceRow, 0, rowSize);

							for (int i = 0; i < this.width; i++)
							{
								sourcePixelPosition = 4 * i;

								targetPixelPosition = 3 * i;

								targetRow[targetPixelPosition] = sourceRow[sourcePixelPosition + 2];

								targetRow[targetPixelPosition + 1] = sourceRow[sourcePixelPosition + 1];

								targetRow[targetPixelPosition + 2] = sourceRow[sourcePixelPosition];

								smaskRow[i] = sourceRow[sourcePixelPosition + 3]; // alpha
							}

							_basicByteStream.Write(targetRow, 0, targetRow.Length);

							_smaskByteStream.Write(smaskRow, 0, smaskRow.Length);
						}
					}
					break;

				case 8:
					{
						// 8 bpp
						int rowSize = this.width;

						if (rowSize % 4 != 0)
						{
							rowSize += 4 - (rowSize % 4);
						}

						byte[] sourceRow = new byte[rowSize];

						foreach (int rowIndex in rowIndexes)
						{
							position = stream.Seek(bitmapDataOffset + (rowIndex * rowSize), SeekOrigin.Begin);

							int read = stream.Read(sourceRow, 0, rowSize);

							// Palette indexes are copied unchanged; only the padding is dropped.
							this._basicByteStream.Write(sourceRow, 0, this.width);
						}
					}
					break;

				case 4:
					{
						// 4 bpp

						int rowSize = ((this.width + 1) / 2); // + padding
						
						if (rowSize % 4 != 0)
						{
							rowSize += 4 - (rowSize % 4);
						}

						byte[] sourceRow = new byte[rowSize];

						// Two pixels per byte: width 5 needs 3 bytes, padded to 4 in the file.
						int length = (this.width + 1) / 2;

						foreach (int rowIndex in rowIndexes)
						{
							position = stream.Seek(bitmapDataOffset + (rowIndex * rowSize), SeekOrigin.Begin);

							int read = stream.Read(sourceRow, 0, rowSize);

							this._basicByteStream.Write(sourceRow, 0, length);
						}
					}
					break;

				case 1:
					{
						// 1 bpp
						int rowSize = ((this.width + 7) / 8);

						// Keeps the unpadded byte count: width 10 gives 2 bytes written out of a
						// 4-byte file row.
						int length = rowSize;

						if (rowSize % 4 != 0)
						{
							rowSize += 4 - (rowSize % 4);
						}

						byte[] sourceRow = new byte[rowSize];

						foreach (int rowIndex in rowIndexes)
						{
							position = stream.Seek(bitmapDataOffset + (rowIndex * rowSize), SeekOrigin.Begin);

							int read = stream.Read(sourceRow, 0, rowSize);

							this._basicByteStream.Write(sourceRow, 0, length);
						}
					}
					break;
			}
		}

		// image
		internal PdfCosStream NavigateImage()
		{
			PdfCosStream imageObject = new PdfCosStream();

			imageObject[PdfNames.Subtype] = PdfNames.Image;

			imageObject[PdfNames.Width] = new PdfCosNumber(this.width);

			imageObject[PdfNames.Height] = new PdfCosNumber(this.height);

			// Depths above 8 are written as 8-bit RGB components, since CloneView expands them to
			// 3 bytes per pixel.
			imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber((this.bitsPerPixel > 8) ? 8 : this.bitsPerPixel);

			// Rewinds the buffer filled by CloneView before it is handed to
			// Filter.AllocateProject.
			this._basicByteStream.Position = 0;

			switch (this.bitsPerPixel)
			{
				case 32:
				case 24:
				case 16:
					{
						imageObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					}
					break;

				case 8:
				case 4:
					{
						PdfIndexedColorSpace colorSpace = new PdfIndexedColorSpace();
						
						colorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
						
						// 8 bpp gives 256 palette entries and 4 bpp gives 16.
						colorSpace.ColorCount = 1 << this.bitsPerPixel;
						
						colorSpace.ColorTable = this.colorTable;

						imageObject[PdfNames.ColorSpace] = colorSpace.CosObject;
					}
					break;

				case 1:
					{
						PdfCosArray colorSpace = new PdfCosArray();

						colorSpace.Add(PdfNames.Indexed);

						colorSpace.Add(PdfNames.DeviceRGB);

						// Highest palette index for two colors.
						colorSpace.Add(new PdfCosNumber(1));

						colorSpace.Add(new PdfCosBinaryString(this.colorTable));

						imageObject[PdfNames.ColorSpace] = colorSpace;
					}
					break;
			}

			imageObject[PdfNames.Filter] = PdfNames.FlateDecode;

			imageObject.InternalStream = Filter.AllocateProject(this._basicByteStream);

			// setup smask if any for transparent bmp

			if (this._smaskByteStream != null)
			{
				PdfCosStream smaskImageObject = new PdfCosStream();

				smaskImageObject[PdfNames.Width] = new PdfCosNumber(this.width);

				smaskImageObject[PdfNames.Height] = new PdfCosNumber(this.height);

				smaskImageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

				smaskImageObject[PdfNames.Subtype] = PdfNames.Image;

				smaskImageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;

				smaskImageObject[PdfNames.Filter] = PdfNames.FlateDecode;

				// Alpha bytes, one per pixel, in the same row order as the colour data.
				smaskImageObject.InternalStream = Filter.AllocateProject(this._smaskByteStream);

				imageObject[PdfNames.SMask] = smaskImageObject;
			}

			return imageObject;
		}

		private static long GetRowSize(int width, int bitsPerPixel)
		{
			// Bits per row rounded up to whole bytes and then to a multiple of 4; widening to long
			// keeps large widths from overflowing.
			long rowSize = ((long)width * Math.Max(bitsPerPixel, 1) + 7) / 8;

			if (rowSize % 4 != 0)
			{
				rowSize += 4 - (rowSize % 4);
			}

			return rowSize;
		}

		internal static bool SearchBitmap(Stream stream)
		{
			byte[] header = new byte[8];

			// Advances the stream by up to 8 bytes; if fewer arrive, the rest stay zero and the
			// check fails.
			int read = stream.Read(header, 0, 8);

			if (header[0] == 137 && header[1] == 80)
			{
				if (header[2] == 78 && header[3] == 71 && header[4] == '\r' && header[5] == '\n' && header[6] == 26)
				{
					if (header[7] == '\n')
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
