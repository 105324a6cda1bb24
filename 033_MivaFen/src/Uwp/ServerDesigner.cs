/*
 * Decodes a BMP stream with PublishFile into top-to-bottom rows of PDF samples, then ShowCommand
 * wraps those samples in a PDF image stream, so PublishFile must run first. For 16, 24 and 32 bits
 * per pixel, pixels are turned into 8-bit RGB triples; for 1, 4 and 8 bits the packed palette
 * indices are copied as they are, and the palette is kept as RGB. For 32 bits, alpha bytes go to a
 * separate buffer that ShowCommand turns into a soft mask. The static PrintActivity only checks a
 * stream for the 8-byte PNG signature.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;
using System;
using System.IO;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Provides methods for converting bitmap images into PDF images.
	/// </summary>
	internal class ServerDesigner
	{
		internal ServerDesigner()
		{
			this.imageData = new PdfBlockStream();
		}

		internal void PublishFile(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			// A little-endian read of the bytes 'B','M' gives 0x4D42, the BMP file signature.
			if (reader.ReadInt16() != 0x4D42)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}
			// Skips the 4-byte file size and two 2-byte reserved fields.
			reader.ReadBytes(8);
			// Byte offset of the pixel array from the start of the stream, used for every row
			// seek.
			Int32 offset = reader.ReadInt32();
			// Skips the info header size field.
			reader.ReadInt32();
			this.bitmapWidth = (Int32)reader.ReadInt32();

			this.bitmapHeight = reader.ReadInt32();
			// A negative height marks rows stored top-down; the sign is dropped and kept in
			// topDown.
			Boolean topDown = this.bitmapHeight < 0;
			if (topDown)
			{
				this.bitmapHeight = -this.bitmapHeight;
			}
			// Rejects sizes the stream cannot hold, and widths where 4 bytes per pixel would
			// overflow Int32 when row sizes are computed.
			if ((this.bitmapWidth < 0) || (this.bitmapHeight < 0) ||
				(this.bitmapHeight > stream.Length) ||
				(this.bitmapWidth > 8L * stream.Length) ||
				(4L * this.bitmapWidth > Int32.MaxValue))
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}
			Int32 absBitmapHeight = this.bitmapHeight;
			// Maps each output row to its stored row: top-down keeps 0,1,2, while bottom-up with
			// height 3 gives 2,1,0, so output always runs from the top.
			Int32[] scanLineOrder = new Int32[absBitmapHeight];
			Int32 i = 0;
			Int32 j = 0;

			if (topDown)
			{
				for (i = 0; i < absBitmapHeight; i++)
				{
					scanLineOrder[i] = i;
				}
			}
			else
			{
				for (j = 0; j < absBitmapHeight; j++)
				{
					scanLineOrder[j] = absBitmapHeight - j - 1;
				}
			}
			// Skips the planes field, then reads bits per pixel and skips the 24 bytes of the
			// remaining info header fields.
			reader.ReadInt16();
			this.bpp = (Int32)reader.ReadInt16();
			reader.ReadBytes(24);
			Int32 numEntries = 0;
			Int32 k2 = 0;
			if ((this.bpp == 1) || (this.bpp == 4) || (this.bpp == 8))
			{
				// Palette depths read 2^bpp four-byte entries stored blue, green, red, reserved
				// and store them as red, green, blue.
				numEntries = (Int32)Math.Pow(2, this.bpp);
				this.colorTable = new Byte[3 * numEntries];
				for (k2 = 0; k2 < numEntries; k2++)
				{
					this.colorTable[3 * k2 + 2] = reader.ReadByte();
					this.colorTable[3 * k2 + 1] = reader.ReadByte();
					this.colorTable[3 * k2] = reader.ReadByte();
					reader.ReadByte();
				}
			}


			// The pixel array is reached by seeking to the offset, so any header bytes not read
			// above are skipped.
			stream.Seek(offset, SeekOrigin.Begin);

			Byte[] temp;
			Int32 lineSize;
			Int32 ptr, newPtr;
			Byte[] newTemp;
			Byte[] alphaTemp;
			Int32 strideCount;
			Int32 lineSize2;
			switch (this.bpp)
			{
				case 24:

					lineSize = 3 * this.bitmapWidth;
					// Rows are padded to a multiple of 4 bytes: width 5 gives 15 bytes, padded to
					// 16.
					if ((lineSize % 4) != 0)
					{
						lineSize = lineSize + (4 - (lineSize % 4));
					}
					temp = new Byte[lineSize];
					newTemp = new Byte[3 * this.bitmapWidth];
					foreach (Int32 j2 in scanLineOrder)
					{
						stream.Seek(offset + (Int64)j2 * lineSize, SeekOrigin.Begin);
						stream.Read(temp, 0, lineSize);
						for (Int32 j3 = 0; j3 < this.bitmapWidth; j3++)
						{
							ptr = 3 * j3;
							newPtr = 3 * j3;
							// Stored blue-green-red order becomes red-green-blue.
							newTemp[newPtr] = temp[ptr + 2];
							newTemp[newPtr + 1] = temp[ptr + 1];
							newTemp[newPtr + 2] = temp[ptr];
						}
						this.imageData.Write(newTemp, 0, newTemp.Length);
					}

					break;


				case 16:

					lineSize = 2 * this.bitmapWidth;
					if ((lineSize % 4) != 0)
					{
						lineSize = lineSize + (4 - (lineSize % 4));
					}
					temp = new Byte[lineSize];
					newTemp = new Byte[3 * this.bitmapWidth];
					foreach (Int32 j4 in scanLineOrder)
					{
						stream.Seek(offset + (Int64)j4 * lineSize, SeekOrigin.Begin);
						stream.Read(temp, 0, lineSize);
						for (Int32 j5 = 0; j5 < this.bitmapWidth; j5++)
						{
							ptr = 2 * j5;
							newPtr = 3 * j5;
							// Each pixel is a little-endian 5-5-5 value; each 5-bit channel is
							// scaled to 0–255 and truncated, so 31 gives 255 and 16 gives 131.
							Int32 clr = temp[ptr] + temp[ptr + 1] * 256;
							newTemp[newPtr] = (Byte)(((float)((clr & 0x7c00) >> 10)) / 31.0f * 0xFF);
							newTemp[newPtr + 1] = (Byte)(((float)((clr & 0x03e0) >> 5)) / 31.0f * 0xFF);
							newTemp[newPtr + 2] = (Byte)(((float)((clr & 0x001f))) / 31.0f * 0xFF);
						}
						this.imageData.Write(newTemp, 0, newTemp.Length);
					}

					break;

				case 32:

					// Four bytes per pixel always fill a whole 4-byte unit, so no padding step is
					// needed; the fourth byte goes to the alpha buffer.
					this.alphaData = new PdfBlockStream();
					lineSize = 4 * this.bitmapWidth;
					temp = new Byte[lineSize];
					newTemp = new Byte[3 * this.bitmapWidth];
					alphaTemp = new Byte[this.bitmapWidth];
					foreach (Int32 j9 in scanLineOrder)
					{
						stream.Seek(offset + (Int64)j9 * lineSize, SeekOrigin.Begin);
						stream.Read(temp, 0, lineSize);
						for (Int32 j10 = 0; j10 < this.bitmapWidth; j10++)
						{
							ptr = 4 * j10;
							newPtr = 3 * j10;
							newTemp[newPtr] = temp[ptr + 2];
							newTemp[newPtr + 1] = temp[ptr + 1];
							newTemp[newPtr + 2] = temp[ptr];
							alphaTemp[j10] = temp[ptr + 3];
						}
						this.imageData.Write(newTemp, 0, newTemp.Length);
						this.alphaData.Write(alphaTemp, 0, alphaTemp.Length);
					}

					break;

				case 8:
					lineSize = this.bitmapWidth;
					if ((lineSize % 4) != 0)
					{
						lineSize = lineSize + (4 - (lineSize % 4));
					}
					temp = new Byte[lineSize];
					foreach (Int32 j6 in scanLineOrder)
					{
						stream.Seek(offset + (Int64)j6 * lineSize, SeekOrigin.Begin);
						stream.Read(temp, 0, lineSize);
						// Only bitmapWidth bytes are written, which drops the row padding.
						this.imageData.Write(temp, 0, this.bitmapWidth);
					}

					break;

				case 4:
					// Two 4-bit indices share a byte: width 5 needs 3 bytes, padded to 4 when
					// read, and 3 are written.
					lineSize = (this.bitmapWidth + 1) / 2;
					if ((lineSize % 4) != 0)
					{
						lineSize = lineSize + (4 - (lineSize % 4));
					}
					temp = new Byte[lineSize];
					strideCount = (this.bitmapWidth + 1) / 2;
					foreach (Int32 j7 in scanLineOrder)
					{
						stream.Seek(offset + (Int64)j7 * lineSize, SeekOrigin.Begin);
						stream.Read(temp, 0, lineSize);
						this.imageData.Write(temp, 0, strideCount);
					}
					break;


				case 1:
					// Eight 1-bit indices share a byte: width 10 needs 2 bytes, padded to 4 when
					// read, and lineSize2 keeps the 2 that are written.
					lineSize = (this.bitmapWidth + 7) / 8;
					lineSize2 = lineSize;
					if ((lineSize % 4) != 0)
					{
						lineSize = lineSize + (4 - (lineSize % 4));
					}
					temp = new Byte[lineSize];
					foreach (Int32 j8 in scanLineOrder)
					{
						stream.Seek(offset + (Int64)j8 * lineSize, SeekOrigin.Begin);
						stream.Read(temp, 0, lineSize);
						this.imageData.Write(temp, 0, lineSize2);
					}

					break;
			}
		}

		internal PdfCosStream ShowCommand()
		{
			PdfCosStream imageCosStream = new PdfCosStream();
			imageCosStream[PdfNames.Subtype] = PdfNames.Image;
			imageCosStream[PdfNames.Width] = new PdfCosNumber(this.bitmapWidth);
			imageCosStream[PdfNames.Height] = new PdfCosNumber(this.bitmapHeight);
			// Palette depths keep their bit width, while 16, 24 and 32 bits were expanded to 8
			// bits per channel.
			imageCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber((this.bpp <= 8) ? this.bpp : 8);

			// Rewinds the buffer before Filter.ViewSelection consumes it.
			this.imageData.Position = 0;

			switch (this.bpp)
			{
				case 16:
				case 24:
				case 32:
					imageCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 4:
				case 8:
					// 4- and 8-bit images get an indexed RGB color space with 16 or 256 entries
					// over the stored palette.
					PdfIndexedColorSpace palletColorSpace = new PdfIndexedColorSpace();
					palletColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
					palletColorSpace.ColorCount = 1 << this.bpp;
					palletColorSpace.ColorTable = this.colorTable;
					imageCosStream[PdfNames.ColorSpace] = palletColorSpace.CosObject;
					break;
				case 1:
					// 1-bit images get an inline Indexed array over DeviceRGB with highest index 1
					// and the 6 palette bytes.
					PdfCosArray paletteArray = new PdfCosArray();
					paletteArray.Add(PdfNames.Indexed);
					paletteArray.Add(PdfNames.DeviceRGB);
					paletteArray.Add(new PdfCosNumber(1));
					paletteArray.Add(new PdfCosBinaryString(this.colorTable));
					imageCosStream[PdfNames.ColorSpace] = paletteArray;
					break;
			}

			imageCosStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// The image data runs through Filter.ViewSelection, whose result becomes the stream
			// content declared as FlateDecode above.
			imageCosStream.InternalStream = Filter.ViewSelection(this.imageData);

			// The alpha buffer exists only after a 32-bit decode, so only those images get an
			// 8-bit gray soft mask of the same size.
			if (this.alphaData != null)
			{
				PdfCosStream smaskCosStream = new PdfCosStream();
				smaskCosStream[PdfNames.Width] = new PdfCosNumber(this.bitmapWidth);
				smaskCosStream[PdfNames.Height] = new PdfCosNumber(this.bitmapHeight);
				smaskCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				smaskCosStream[PdfNames.Subtype] = PdfNames.Image;
				smaskCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				smaskCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				smaskCosStream.InternalStream = Filter.ViewSelection(this.alphaData);

				imageCosStream[PdfNames.SMask] = smaskCosStream;
			}

			return imageCosStream;
		}

		internal static Boolean PrintActivity(Stream stream)
		{

			Byte[] mark = new byte[8];
			// Reading advances the stream by up to 8 bytes; if fewer are read, the trailing zero
			// entries make the check fail.
			stream.Read(mark, 0, 8);
			if ((mark[0] == 0x89) && (mark[1] == 0x50) && (mark[2] == 0x4E) && (mark[3] == 0x47) && (mark[4] == 0x0D) && (mark[5] == 0x0A) && (mark[6] == 0x1A) && (mark[7] == 0x0A))
			{
				return true; 
			}
			return false;

		}

		/// <summary>
		/// Bits per pixel from the header; it selects both the decode branch and the PDF color
		/// space.
		/// </summary>
		private Int32 bpp;

		private Int32 bitmapWidth;

		private Int32 bitmapHeight;

		/// <summary>
		/// Decoded samples in top-to-bottom row order, created once in the constructor.
		/// </summary>
		private PdfBlockStream imageData;

		/// <summary>
		/// Stays null unless a 32-bit image was decoded.
		/// </summary>
		private PdfBlockStream alphaData;

		/// <summary>
		/// Palette as RGB triples, set only for 1-, 4- and 8-bit images.
		/// </summary>
		private Byte[] colorTable;


	}
}
