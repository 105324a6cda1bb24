/*
 * Reads a BMP file into PDF image data, and separately checks a stream for the PNG signature.
 * RegisterView validates the headers, loads any palette, and rewrites each pixel row into
 * top-to-bottom RGB, palette-index or packed bytes in imageData, with 32-bit alpha split into
 * alphaData. ExtractResource must be called after it. It wraps those buffers as a Flate-compressed
 * image with the matching color space and, for 32-bit input, a soft mask.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Uwp
{
	internal class PathService
	{
		private int width;

		private int height;

		private int bitCount;

		/// <summary>
		/// RGB triples, 3 bytes per entry, filled only for 1, 4 and 8 bit images.
		/// </summary>
		private byte[] colorTable;

		/// <summary>
		/// Set only for 32-bit images; its presence is what adds the soft mask.
		/// </summary>
		private PdfBlockStream alphaData;

		private PdfBlockStream imageData;

		// Constructor.

		internal PathService()
		{
			this.imageData = new PdfBlockStream();
		}

		// Reads DIB bitmap.

		internal void RegisterView(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			// The file must start with the two-byte bitmap signature, read as a little-endian
			// Int16.
			if (reader.ReadInt16() != 0x4d42)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}

			// Skips the file size and reserved fields; the pixel data offset follows.
			byte[] fieldsToIgnore = reader.ReadBytes(8);

			int fileOffset = reader.ReadInt32();

			int headerSize = reader.ReadInt32();

			this.width = reader.ReadInt32();
			this.height = reader.ReadInt32();

			short planes = reader.ReadInt16();

			this.bitCount = reader.ReadInt16();

			// height may be negative for top-down storage; int.MinValue is refused because it
			// cannot be negated.
			if (this.width <= 0 || this.height == 0 || this.height == int.MinValue || fileOffset < 0)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}

			// Rows are padded to 4 bytes: width 10 at 24 bits gives (240 + 31) / 32 * 4 = 32
			// bytes.
			long rowBytes = ((long)this.width * Math.Max((int)this.bitCount, 1) + 31) / 32 * 4;
			long dataEnd = fileOffset + rowBytes * Math.Abs((long)this.height);

			// Checking the whole pixel area against the stream length and the int range keeps the
			// later int offsets fileOffset + row * bytesPerRow from overflowing or pointing past
			// the data.
			if (dataEnd > stream.Length || dataEnd > int.MaxValue)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}

			// Maps each output row to its stored row: a positive height stores rows bottom-up, so
			// height 3 gives [2, 1, 0], while a negative height gives [0, 1, 2].
			int[] rowsIndexArray = new int[Math.Abs(this.height)];

			if (this.height < 0)
			{
				this.height = -this.height;

				for (int index = 0; index < this.height; index++)
				{
					rowsIndexArray[index] = index;
				}
			}
			else
			{
				for (int index = 0; index < this.height; index++)
				{
					rowsIndexArray[index] = this.height - index - 1;
				}
			}

			// Reads the rest of the 40-byte info header; the colors-used count sits 16 bytes in,
			// and a short read leaves it 0.
			fieldsToIgnore = reader.ReadBytes(24);

			int colorsUsed = fieldsToIgnore.Length >= 20 ? BitConverter.ToInt32(fieldsToIgnore, 16) : 0;

			// Larger headers are skipped by seeking past the 14-byte file header plus the stated
			// header size, where the palette begins.
			if (headerSize > 40)
			{
				stream.Seek(14 + (long)headerSize, SeekOrigin.Begin);
			}

			int colorsTableCount;

			int RGBIndex;

			int imageColIndex;
			int dataRowIndex;
			int dataIndex;

			if ((this.bitCount == 1) || (this.bitCount == 4) || (this.bitCount == 8))
			{
				// Palette entries are stored as blue, green, red and a spare byte, and are turned
				// into RGB triples; a smaller colors-used count reads only that many, e.g. 16
				// entries for an 8-bit image, leaving the rest of the 768-byte table zero.
				colorsTableCount = (int)Math.Pow(2, this.bitCount);
				this.colorTable = new byte[3 * colorsTableCount];

				if (colorsUsed > 0 && colorsUsed < colorsTableCount)
				{
					colorsTableCount = colorsUsed;
				}

				for (int index = 0; index < colorsTableCount; index++)
				{
					this.colorTable[3 * index + 2] = reader.ReadByte();
					this.colorTable[3 * index + 1] = reader.ReadByte();
					this.colorTable[3 * index] = reader.ReadByte();
					reader.ReadByte();
				}
			}

			long seekResult = stream.Seek(fileOffset, SeekOrigin.Begin);

			byte[] imageRow;

			byte[] dataRow;

			byte[] alphaLine;
			int bytesPerRow, bytesPerDataRow;

			// Each case seeks to every stored row in output order; bit depths not listed leave
			// imageData empty.
			switch (this.bitCount)
			{
				case 24:
					{


						// 24-bit rows hold blue, green and red per pixel; width 5 gives 15 bytes,
						// padded to 16.
						bytesPerRow = 3 * this.width;

						if (bytesPerRow % 4 != 0)
						{
							bytesPerRow += 4 - bytesPerRow % 4;
						}
						imageRow = new byte[bytesPerRow];

						dataRow = new byte[3 * this.width];

						foreach (int row in rowsIndexArray)
						{
							seekResult = stream.Seek(fileOffset + row * bytesPerRow, SeekOrigin.Begin);
							int readResult = stream.Read(imageRow, 0, bytesPerRow);

							for (imageColIndex = 0; imageColIndex < this.width; imageColIndex++)
							{
								dataIndex = 3 * imageColIndex;
								dataRowIndex = 3 * imageColIndex;
								dataRow[dataRowIndex] = imageRow[dataIndex + 2];
								dataRow[dataRowIndex + 1] = imageRow[dataIndex + 1];
								dataRow[dataRowIndex + 2] = imageRow[dataIndex];
							}

							this.imageData.Write(dataRow, 0, dataRow.Length);
						}
					}
					break;

				case 16:
					{
						bytesPerRow = 2 * this.width;

						if (bytesPerRow % 4 != 0)
						{
							bytesPerRow += 4 - bytesPerRow % 4;
						}
						imageRow = new byte[bytesPerRow];

						dataRow = new byte[3 * this.width];

						foreach (int row in rowsIndexArray)
						{
							seekResult = stream.Seek(fileOffset + row * bytesPerRow, SeekOrigin.Begin);
							int readResult = stream.Read(imageRow, 0, bytesPerRow);

							for (imageColIndex = 0; imageColIndex < this.width; imageColIndex++)
							{
								dataIndex = 2 * imageColIndex;
								dataRowIndex = 3 * imageColIndex;
								// Pixels are little-endian 16-bit words with 5 bits each of red,
								// green and blue; each 5-bit value is scaled to 0..255, so 31
								// gives 255 and 16 gives 131.
								RGBIndex = imageRow[dataIndex] + imageRow[dataIndex + 1] * 256;
								dataRow[dataRowIndex] = (byte)(((RGBIndex & 0x7C00) >> 10) / 31.0f * 255);
								dataRow[dataRowIndex + 1] = (byte)(((RGBIndex & 0x3E0) >> 5) / 31.0f * 255);
								dataRow[dataRowIndex + 2] = (byte)(((RGBIndex & 0x1F)) / 31.0f * 255);
							}

							this.imageData.Write(dataRow, 0, dataRow.Length);
						}
					}
					break;

				case 32:
					{
						this.alphaData = new PdfBlockStream();

						// Four bytes per pixel already keep rows on a 4-byte boundary, so no
						// padding is added; the fourth byte goes to alphaData.
						bytesPerRow = 4 * this.width;

						imageRow = new byte[bytesPerRow];

						dataRow = new byte[3 * this.width];
						alphaLine = new byte[this.width];

						foreach (int row in rowsIndexArray)
						{
							seekResult = stream.Seek(fileOffset + row * bytesPerRow, SeekOrigin.Begin);
							int readResult = stream.Read(imageRow, 0, bytesPerRow);

							for (imageColIndex = 0; imageColIndex < this.width; imageColIndex++)
							{
								dataIndex = 4 * imageColIndex;
								dataRowIndex = 3 * imageColIndex;
								dataRow[dataRowIndex] = imageRow[dataIndex + 2];
								dataRow[dataRowIndex + 1] = imageRow[dataIndex + 1];
								dataRow[dataRowIndex + 2] = imageRow[dataIndex];
								alphaLine[imageColIndex] = imageRow[dataIndex + 3];

							}

							this.imageData.Write(dataRow, 0, dataRow.Length);

							this.alphaData.Write(alphaLine, 0, alphaLine.Length);
						}
					}
					break;

				case 8:
					{
						bytesPerRow = this.width;

						if (bytesPerRow % 4 != 0)
						{
							bytesPerRow += 4 - bytesPerRow % 4;
						}

						imageRow = new byte[bytesPerRow];

						foreach (int row in rowsIndexArray)
						{
							seekResult = stream.Seek(fileOffset + row * bytesPerRow, SeekOrigin.Begin);
							int readResult = stream.Read(imageRow, 0, bytesPerRow);

							// Only width index bytes are kept, dropping the row padding.
							this.imageData.Write(imageRow, 0, this.width);
						}
					}
					break;

				case 4:
					{
						// Two pixels share a byte, so width 5 needs 3 bytes, padded to 4; the
						// nibbles stay packed for a 4-bit indexed image.
						bytesPerRow = (this.width + 1) / 2;

						if (bytesPerRow % 4 != 0)
						{
							bytesPerRow += 4 - bytesPerRow % 4;
						}

						imageRow = new byte[bytesPerRow];

						dataRowIndex = (this.width + 1) / 2;

						foreach (int row in rowsIndexArray)
						{
							seekResult = stream.Seek(fileOffset + row * bytesPerRow, SeekOrigin.Begin);
							int readResult = stream.Read(imageRow, 0, bytesPerRow);
							this.imageData.Write(imageRow, 0, dataRowIndex);
						}
					}
					break;

				case 1:
					{
						// Eight pixels share a byte: width 10 needs 2 bytes, padded to 4, and only
						// the 2 are kept.
						bytesPerRow = (this.width + 7) / 8;
						bytesPerDataRow = bytesPerRow;

						if (bytesPerRow % 4 != 0)
						{
							bytesPerRow += 4 - bytesPerRow % 4;
						}

						imageRow = new byte[bytesPerRow];

						foreach (int row in rowsIndexArray)
						{
							seekResult = stream.Seek(fileOffset + row * bytesPerRow, SeekOrigin.Begin);
							int readResult = stream.Read(imageRow, 0, bytesPerRow);

							this.imageData.Write(imageRow, 0, bytesPerDataRow);
						}
					}
					break;
			}
		}

		// Deals with the image data.

		internal PdfCosStream ExtractResource()
		{
			PdfCosStream cosStream = new PdfCosStream();

			cosStream[PdfNames.Subtype] = PdfNames.Image;
			cosStream[PdfNames.Width] = new PdfCosNumber(this.width);
			cosStream[PdfNames.Height] = new PdfCosNumber(this.height);
			// Expanded formats always give 8 bits per component; palette formats keep their packed
			// depth.
			cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitCount > 8 ? 8 : this.bitCount);

			// Rewound so the filter reads every row written by RegisterView.
			this.imageData.Position = 0;

			switch (this.bitCount)
			{
				case 24:
				case 16:
				case 32:
					cosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;

				case 4:
				case 8:
					{
						PdfIndexedColorSpace colorSpace = new PdfIndexedColorSpace();

						colorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
						// ColorCount uses the full 2^bits size even when fewer palette entries
						// were read; the unread entries are zero.
						colorSpace.ColorCount = 1 << this.bitCount;
						colorSpace.ColorTable = this.colorTable;
						cosStream[PdfNames.ColorSpace] = colorSpace.CosObject;
					}
					break;

				case 1:
					{
						// 1-bit images get an inline Indexed array with highest index 1 and the
						// palette as a binary string.
						PdfCosArray cosArray = new PdfCosArray();
						cosArray.Add(PdfNames.Indexed);
						cosArray.Add(PdfNames.DeviceRGB);
						cosArray.Add(new PdfCosNumber(1));
						cosArray.Add(new PdfCosBinaryString(this.colorTable));
						cosStream[PdfNames.ColorSpace] = cosArray;
					}
					break;
			}

			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			cosStream.InternalStream = Filter.Allocate(this.imageData);

			// The alpha bytes become an 8-bit DeviceGray soft mask of the same size.
			if (this.alphaData != null)
			{
				PdfCosStream maskStream = new PdfCosStream();

				maskStream[PdfNames.Width] = new PdfCosNumber(this.width);
				maskStream[PdfNames.Height] = new PdfCosNumber(this.height);
				maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				maskStream[PdfNames.Subtype] = PdfNames.Image;
				maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
				maskStream.InternalStream = Filter.Allocate(this.alphaData);
				cosStream[PdfNames.SMask] = maskStream;
			}

			return cosStream;
		}

		// Determines whether png file stream.

		internal static bool Allocate(Stream stream)
		{
			// Reads up to eight bytes and compares them with the fixed PNG signature; a short read
			// leaves zeros that fail the check, and the stream position moves forward either way.
			byte[] signature = new byte[8];

			int readResult = stream.Read(signature, 0, 8);

			if (signature[0] == 137)
			{
				if (signature[1] == 80)
				{
					if (signature[2] == 78)
					{
						if (signature[3] == 71)
						{
							if (signature[4] == 13)
							{
								if (signature[5] == 10)
								{
									if (signature[6] == 26)
									{
										if (signature[7] == 10)
										{
											return true;
										}
									}
								}
							}
						}
					}
				}
			}

			return false;
		}
	}
}
