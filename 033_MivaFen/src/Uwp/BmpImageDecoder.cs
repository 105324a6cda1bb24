/*
 * Reads a Windows bitmap from a seekable stream and turns it into a PDF image object. Decode
 * parses the file and info headers, reads the palette for 1-, 4- and 8-bit images, checks that the
 * pixel rows lie inside the stream, then writes every row, top row first, into imageStream as
 * packed palette indices or RGB triplets. For 32-bit images it also writes the fourth byte of each
 * pixel to alphaStream. CreateImageObject must run after Decode, because it builds the dictionary
 * from the width, height, bit depth, palette and streams that Decode leaves in the fields.
 * IsPngImage is a separate signature test.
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
	/// <summary>
	/// An instance holds the state of one decoded image. Decode appends to imageStream without
	/// clearing it, so each Decode call adds its rows after any data already there.
	/// </summary>
	internal class BmpImageDecoder
	{
		private int width;//Width
		private int height;//Height
		private int bitsPerPixel; //Bits per pixel
		/// <summary>
		/// Holds RGB triplets indexed by color number, converted from the file's four-byte entries.
		/// It stays null unless bitsPerPixel is 1, 4 or 8.
		/// </summary>
		private byte[] palette;
		/// <summary>
		/// Created only for 32-bit images. CreateImageObject attaches a soft mask only when this is
		/// non-null.
		/// </summary>
		private PdfBlockStream alphaStream = null;
		private PdfBlockStream imageStream = new PdfBlockStream();

		internal BmpImageDecoder()
		{
		}


		internal void Decode(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			// Read little-endian, 0x4D42 is the signature bytes 'B' then 'M'.
			if (reader.ReadInt16() != 0x4D42)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}

			// Skips the file size and the two reserved words of the 14-byte file header, leaving
			// the reader at the pixel data offset.
			byte[] fileHeaderRest = reader.ReadBytes(8);

			int pixelDataOffset = reader.ReadInt32();
			int infoHeaderSize = reader.ReadInt32();

			this.width = reader.ReadInt32();
			height = reader.ReadInt32();

			// Height may be negative for top-down rows but must not be zero. Capping its magnitude
			// by the stream length limits the size of rowOrder.
			if (this.width <= 0 || height == 0 || Math.Abs((long)height) > stream.Length)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}

			// Maps each output row to a file row. For example, height 3 gives {2,1,0} and height
			// -3 gives {0,1,2}, so the output always starts with the top row.
			int[] rowOrder = new int[Math.Abs(height)];

			if (height < 0)
			{
				// From here on height is positive, which ValidatePixelDataBounds and the PDF
				// Height entry rely on.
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
					rowOrder[i] = (height - i - 1);
				}
			}

			Int16 planes = reader.ReadInt16();
			bitsPerPixel = reader.ReadInt16();

			// Skips the rest of a 40-byte info header.
			byte[] infoHeaderRest = reader.ReadBytes(24);

			// Larger info headers carry extra fields; the palette starts right after the full header.
			if (infoHeaderSize > 40)
			{
				// For example, a 124-byte info header puts the palette at byte 138.
				stream.Seek(14 + (long)infoHeaderSize, SeekOrigin.Begin);
			}

			if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8)
			{
				// All 2^bpp entries are read whatever the header says. For 8 bpp that is 256
				// entries, giving a 768-byte palette.
				int colorCount = (int)Math.Pow((int)2, bitsPerPixel);

				palette = new byte[3 * colorCount];

				for (int i = 0; i < colorCount; i++)
				{
					// File entries are stored as blue, green, red, reserved. Writing them to
					// offsets +2, +1 and +0 reorders each entry as red, green, blue.
					palette[3 * i + 2] = reader.ReadByte();
					palette[3 * i + 1] = reader.ReadByte();
					palette[3 * i] = reader.ReadByte();
					byte reserved = reader.ReadByte();
				}
			}

			// Runs before any seek into pixel data, so the int arithmetic in the per-row seeks
			// below stays within range.
			ValidatePixelDataBounds(stream, pixelDataOffset);

			stream.Seek(pixelDataOffset, SeekOrigin.Begin); //Position stream to pixel data

			switch (bitsPerPixel)
			{
				case 1:
					#region 1 bpp
					{
						// Packs eight pixels per byte, rounded up. Width 10 gives 2 data bytes,
						// padded to a 4-byte stride.
						int stride = (this.width + 7) / 8;

						int rowLength = stride;

						if (stride % 4 != 0)
						{
							stride += 4 - stride % 4;
						}

						byte[] rowBuffer = new byte[stride];

						foreach (int row in rowOrder)
						{
							// Each file row is found directly from rowOrder. Only rowLength bytes
							// are written, which drops the padding so PDF rows are tightly packed.
							stream.Seek(pixelDataOffset + row * stride, SeekOrigin.Begin);
							stream.Read(rowBuffer, 0, stride);
							imageStream.Write(rowBuffer, 0, rowLength);
						}
					}
					#endregion
					break;
				case 4:
					#region 4 bpp
					{
						// Packs two pixels per byte. Width 5 gives 3 bytes and a stride of 4.
						int stride = (this.width + 1) / 2;

						int rowLength = (this.width + 1) / 2;

						if (stride % 4 != 0)
						{
							stride += 4 - stride % 4;
						}

						byte[] rowBuffer = new byte[stride];

						foreach (int row in rowOrder)
						{
							stream.Seek(pixelDataOffset + row * stride, SeekOrigin.Begin);
							int bytesRead = stream.Read(rowBuffer, 0, stride);
							imageStream.Write(rowBuffer, 0, rowLength);
						}
					}
					#endregion
					break;
				case 8:
					#region 8 bpp
					{
						// Width 6 gives a stride of 8, of which only 6 bytes per row are written.
						int stride = this.width;

						if (stride % 4 != 0)
						{
							stride += 4 - stride % 4;
						}

						byte[] rowBuffer = new byte[stride];

						foreach (int row in rowOrder)
						{
							stream.Seek(pixelDataOffset + row * stride, SeekOrigin.Begin);
							stream.Read(rowBuffer, 0, stride);
							imageStream.Write(rowBuffer, 0, this.width);
						}
					}
					#endregion
					break;
				case 16:
					#region 16 bpp
					{
						// Width 3 gives 6 bytes, padded to a stride of 8.
						int stride = 2 * this.width;

						if (stride % 4 != 0)
						{
							stride += 4 - stride % 4;
						}

						byte[] rowBuffer = new byte[stride];

						byte[] rgbRow = new byte[3 * this.width];

						foreach (int row in rowOrder)
						{
							stream.Seek(pixelDataOffset + row * stride, SeekOrigin.Begin);
							int bytesRead = stream.Read(rowBuffer, 0, stride);

							for (int x = 0; x < this.width; x++)
							{
								int srcIndex = 2 * x;
								int dstIndex = 3 * x;
								// Each pixel is a little-endian 16-bit value read as 5-5-5, with
								// the top bit ignored. Each 5-bit field is scaled to 0-255 and
								// truncated, so 31 gives 255 and 16 gives 131.
								int pixel = rowBuffer[srcIndex] + rowBuffer[srcIndex + 1] * 0x100;

								rgbRow[dstIndex] = (byte)((float)((pixel & 0x7C00) >> 10) / 31.0f * 255);
								rgbRow[dstIndex + 1] = (byte)((float)((pixel & 0x3E0) >> 5) / 31.0f * 255);
								rgbRow[dstIndex + 2] = (byte)((float)(pixel & 0x1F) / 31.0f * 255);
							}

							imageStream.Write(rgbRow, 0, rgbRow.Length);
						}
					}
					#endregion
					break;
				case 24:
					#region 24 bpp
					{
						// Width 5 gives 15 bytes, padded to a stride of 16.
						int stride = 3 * this.width;

						if (stride % 4 != 0)
						{
							stride += 4 - stride % 4;
						}

						byte[] rowBuffer = new byte[stride];

						byte[] rgbRow = new byte[3 * this.width];

						foreach (int row in rowOrder)
						{
							stream.Seek(pixelDataOffset + row * stride, SeekOrigin.Begin);
							int bytesRead = stream.Read(rowBuffer, 0, stride);

							for (int x = 0; x < this.width; x++)
							{
								int srcIndex = 3 * x;
								int dstIndex = 3 * x;
								// Reorders the file's blue-green-red bytes into red-green-blue.
								rgbRow[dstIndex] = rowBuffer[srcIndex + 2];
								rgbRow[dstIndex + 1] = rowBuffer[srcIndex + 1];
								rgbRow[dstIndex + 2] = rowBuffer[srcIndex];
							}

							imageStream.Write(rgbRow, 0, rgbRow.Length);
						}
					}
					#endregion
					break;
				case 32:
					#region 32 bpp
					{
						alphaStream = new PdfBlockStream();

						// Four bytes per pixel always make a multiple of 4, so no padding is
						// needed.
						int stride = 4 * this.width;

						byte[] rowBuffer = new byte[stride];

						byte[] rgbRow = new byte[3 * this.width];

						byte[] alphaRow = new byte[this.width];

						foreach (int row in rowOrder)
						{
							stream.Seek(pixelDataOffset + row * stride, SeekOrigin.Begin);
							int bytesRead = stream.Read(rowBuffer, 0, stride);

							for (int x = 0; x < this.width; x++)
							{
								int srcIndex = 4 * x;
								int dstIndex = 3 * x;
								rgbRow[dstIndex] = rowBuffer[srcIndex + 2];
								rgbRow[dstIndex + 1] = rowBuffer[srcIndex + 1];
								rgbRow[dstIndex + 2] = rowBuffer[srcIndex + 0];
								// The fourth byte of each pixel becomes one gray sample of the
								// soft mask.
								alphaRow[x] = rowBuffer[srcIndex + 3];
							}

							imageStream.Write(rgbRow, 0, rgbRow.Length);
							alphaStream.Write(alphaRow, 0, alphaRow.Length);
						}
					}
					#endregion
					break;
			}
		}

		private void ValidatePixelDataBounds(Stream stream, int pixelDataOffset)
		{
			if (pixelDataOffset < 0 || pixelDataOffset > stream.Length)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}

			// Computes the padded row size from the bit depth using long arithmetic. For example,
			// width 5 at 24 bpp gives (120+31)/32*4 = 16. Math.Max keeps the size positive for bit
			// counts below 1.
			long stride = ((long)this.width * Math.Max(bitsPerPixel, 1) + 31) / 32 * 4;
			long lastRowStart = pixelDataOffset + stride * (height - 1);

			// Rejects an RGB row buffer size that overflows int, a last row starting past the
			// stream end, and row offsets too large for the int seeks in Decode.
			if (3L * this.width > int.MaxValue || lastRowStart > stream.Length || lastRowStart + stride > int.MaxValue)
			{
				throw new BmpDecodeException("Invalid bitmap image.");
			}
		}

		internal PdfCosStream CreateImageObject()
		{
			PdfCosStream image = new PdfCosStream();

			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(width);
			image[PdfNames.Height] = new PdfCosNumber(height);

			// Depths above 8 are written as 8-bit RGB, so their component size is 8. Depths 1, 4
			// and 8 keep their value as the index width.
			image[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerPixel <= 8 ? bitsPerPixel : 8);

			// Rewinds so the copy below reads every byte Decode wrote.
			imageStream.Position = 0;

			switch (bitsPerPixel)
			{
				case 1:
					{
						PdfCosArray colorSpace = new PdfCosArray();
						colorSpace.Add(PdfNames.Indexed);
						colorSpace.Add(PdfNames.DeviceRGB);
						// A highest index of 1 means two palette entries, so only the first 6
						// palette bytes are used.
						colorSpace.Add(new PdfCosNumber(1));
						colorSpace.Add(new PdfCosBinaryString(palette));

						image[PdfNames.ColorSpace] = colorSpace;

						break;
					}
				case 4:
				case 8:
					#region 4 and 8 bpp (indexed)
					{
						PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace();

						indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
						// This gives 16 colors for 4 bpp and 256 colors for 8 bpp.
						indexedColorSpace.ColorCount = 1 << bitsPerPixel; //2^bitsPerPixel

						indexedColorSpace.ColorTable = palette;

						image[PdfNames.ColorSpace] = indexedColorSpace.CosObject;

						break;
					}
				#endregion
				case 16:
				case 24:
				case 32:
					// All three depths were written out as 3-byte RGB pixels.
					image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
			}

			image[PdfNames.Filter] = PdfNames.FlateDecode;

			image.InternalStream = Filter.CopyImage(imageStream);

			if (alphaStream != null)
			{
				// The soft mask has the same width, height and row order as the image, with one
				// 8-bit gray sample per pixel.
				PdfCosStream softMask = new PdfCosStream();
				softMask[PdfNames.Width] = new PdfCosNumber(width);
				softMask[PdfNames.Height] = new PdfCosNumber(height);
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;

				softMask[PdfNames.Filter] = PdfNames.FlateDecode;

				softMask.InternalStream = Filter.CopyImage(alphaStream);
				image[PdfNames.SMask] = softMask;
			}

			return image;
		}

		/// <summary>
		/// Reads 8 bytes from the current position and leaves the stream advanced. If fewer bytes
		/// arrive, the unread slots stay zero and the test returns false.
		/// </summary>
		internal static bool IsPngImage(Stream stream)
		{
			byte[] signature = new byte[8];
			stream.Read(signature, 0, 8);

			if (signature[0] == 0x89)
			{
				if (signature[1] == 0x50 && signature[2] == 0x4E && signature[3] == 0x47 && signature[4] == 0x0D && signature[5] == 0x0A && signature[6] == 0x1A && signature[7] == 0x0A)
				{
					return true;
				}
			}

			return false;
		}
	}
}
