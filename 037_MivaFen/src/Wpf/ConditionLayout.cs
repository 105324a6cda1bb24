/*
 * Decodes bitmap pixel data, read as uncompressed rows, into top-to-bottom RGB or palette-index
 * rows and wraps them as a PDF image object. ProcessAssistant checks the header, reads the
 * palette, and fills the width, height, bit depth, color map, pixel stream and, for 32-bit input,
 * a separate alpha stream. PublishComponent reads that state, so it must be called afterwards; it
 * builds an image stream with the matching color space and, when alpha was collected, a soft mask.
 * The static BatchBuildPage is an unrelated signature check that consumes up to eight bytes of the
 * stream it is given.
 */
using System;
using System.IO;
using System.Windows;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Wpf
{
	internal class ConditionLayout
	{
		#region Private Fields

		private int width;		 // bitmap width
		private int height;	 // bitmap height
		private int bitsPerPixel;	 // bits per pixel
		/// <summary>
		/// Holds RGB triples, three bytes per palette entry, and is filled only for 1, 4 and 8 bits
		/// per pixel.
		/// </summary>
		private byte[] colorMap;	 // color map
		/// <summary>
		/// Stays null unless a 32-bit image was read; PublishComponent adds a soft mask only when
		/// it is set.
		/// </summary>
		private PdfBlockStream alphaMask;	   // smask
		/// <summary>
		/// Receives rows top to bottom, without the bitmap's four-byte row padding.
		/// </summary>
		private PdfBlockStream imageData; // image data

		#endregion // Private Fields

		#region Constructors

		internal ConditionLayout()
		{
			this.imageData = new Core.PdfBlockStream();
		}
		#endregion // Constructors

		#region Methods

		internal void ProcessAssistant(System.IO.Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			if (reader.ReadInt16() != 0x4D42) // WINDOWS_MAGIC
			{
				throw new BmpDecodeException(FunctionContext.SearchEditor(28202));
			}

			// Skips eight header bytes that the decoder does not use; the pixel data offset
			// follows them.
			byte[] _reserved = reader.ReadBytes(8);
			int pixelDataOffset = reader.ReadInt32();
			int _headerSize = reader.ReadInt32();
			this.width = reader.ReadInt32();
			height = reader.ReadInt32();

			// Rejects a non-positive width, a zero height, Int32.MinValue (whose negation below
			// would overflow), and any height larger than the stream's length in bytes.
			if (this.width <= 0 || height == 0 || height == Int32.MinValue || Math.Abs(height) > stream.Length)
			{
				throw new BmpDecodeException(FunctionContext.SearchEditor(28202));
			}

			// prepare row table (rows in reversed order):
			int[] _rowSequence = new int[Math.Abs(height)];

			// A negative height marks rows stored top to bottom, so file order is kept; a positive
			// height stores the bottom row first, so for height 3 the table reads 2, 1, 0.
			if (height < 0)
			{
				height = -height;

				for (int i = 0; i < height; ++i)
				{
					_rowSequence[i] = i; // original order for compatibility
				}
			}
			else
			{
				for (int i = 0; i < height; ++i)
				{
					_rowSequence[i] = height - i - 1; // reversed order
				}
			}
			short _numPlanes = reader.ReadInt16();
			bitsPerPixel = reader.ReadInt16();
			// Skips the remaining header fields, compression among them; the pixel data below is
			// read as uncompressed rows whatever they say.
			byte[] _compression = reader.ReadBytes(24);

			if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8 || bitsPerPixel == 16 || bitsPerPixel == 24 || bitsPerPixel == 32)
			{
				// Rows are padded to a multiple of four bytes: width 10 at 24 bits gives (240 +
				// 31) / 32 × 4 = 32. Keeping the end of the pixel data inside the stream and under
				// Int32.MaxValue lets the per-row seek offsets below be computed in int.
				long _stride = ((long)this.width * bitsPerPixel + 31) / 32 * 4;
				long _pixelDataEnd = (long)pixelDataOffset + _stride * height;

				if (pixelDataOffset < 0 || _pixelDataEnd > stream.Length || _pixelDataEnd > Int32.MaxValue)
				{
					throw new BmpDecodeException(FunctionContext.SearchEditor(28202));
				}
			}

			if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8)
			{
				// Reads 2^bpp palette entries (2, 16 or 256) right after the header fields; each
				// entry is stored blue, green, red plus an unused byte and is kept here as red,
				// green, blue.
				int _colors = (int)Math.Pow(2, (double)bitsPerPixel);
				colorMap = new byte[3 * _colors];

				for (int i = 0; i < _colors; ++i)
				{
					this.colorMap[3 * i + 2] = reader.ReadByte();
					this.colorMap[3 * i + 1] = reader.ReadByte();
					this.colorMap[3 * i] = reader.ReadByte();
					byte _reserved2 = reader.ReadByte();
				}
			}
			// Each row below is also found by its own seek through the row table, so the read
			// position between rows does not matter.
			stream.Seek((long)pixelDataOffset, SeekOrigin.Begin);

			// Any other bit depth matches no case and leaves the pixel stream empty.
			switch (bitsPerPixel)
			{
				case 1:
					// One bit per pixel: width 20 needs 3 bytes, read as a padded 4 but written as
					// 3.
					int _rowSize1 = (this.width + 7) / 8;
					int _alignment1 = _rowSize1;

					if (_rowSize1 % 4 != 0)
					{
						_rowSize1 += 4 - _rowSize1 % 4;
					}
					byte[] _rowData1 = new byte[_rowSize1];

					for (int i = 0; i < height; ++i)
					{
						stream.Seek(pixelDataOffset + _rowSequence[i] * _rowSize1, SeekOrigin.Begin);
						stream.Read(_rowData1, 0, _rowSize1);

						this.imageData.Write(_rowData1, 0, _alignment1);
					}
					break;

				case 4:
					// Two pixels per byte: width 5 needs 3 bytes, read padded to 4, written as 3.
					int _rowSize2 = (this.width + 1) / 2;

					if (_rowSize2 % 4 != 0)
					{
						_rowSize2 += 4 - _rowSize2 % 4;
					}
					byte[] _rowData2 = new byte[_rowSize2];

					int _alignment2 = (this.width + 1) / 2;

					for (int i = 0; i < height; ++i)
					{
						stream.Seek(pixelDataOffset + _rowSequence[i] * _rowSize2, SeekOrigin.Begin);
						stream.Read(_rowData2, 0, _rowSize2);

						this.imageData.Write(_rowData2, 0, _alignment2);
					}
					break;

				case 8:
					int _rs = this.width;

					if (_rs % 4 != 0)
					{
						_rs += 4 - _rs % 4;
					}
					byte[] _rd = new byte[_rs];
					for (int i = 0; i < height; ++i)
					{
						stream.Seek(pixelDataOffset + _rowSequence[i] * _rs, SeekOrigin.Begin);
						stream.Read(_rd, 0, _rs);

						this.imageData.Write(_rd, 0, this.width);
					}
					break;

				case 16:
					int _rowSize3 = 2 * this.width;

					if (_rowSize3 % 4 != 0)
					{
						_rowSize3 += 4 - _rowSize3 % 4;
					}
					byte[] _rowData3 = new byte[_rowSize3];

					byte[] _image3 = new byte[3 * this.width];

					for (int i = 0; i < height; ++i)
					{
						stream.Seek(pixelDataOffset + _rowSequence[i] * _rowSize3, SeekOrigin.Begin);
						stream.Read(_rowData3, 0, _rowSize3);

						for (int x = 0; x < this.width; ++x)
						{
							int dataOffset = 2 * x;
							int imageOffset = 3 * x;

							// Each pixel is a little-endian 16-bit value with 5 bits per channel,
							// red in bits 10–14; channels are scaled from 0..31 to 0..255 and
							// truncated, so 31 gives 255 and 16 gives 131.
							int val = _rowData3[dataOffset] + _rowData3[dataOffset + 1] * 256;
							_image3[imageOffset] = (byte)(((val & 0x7C00) >> 10) / 31.0f * 255.0f);
							_image3[imageOffset + 1] = (byte)(((val & 0x3E0) >> 5) / 31.0f * 255.0f);
							_image3[imageOffset + 2] = (byte)((val & 0x1F) / 31.0f * 255.0f);
						}
						this.imageData.Write(_image3, 0, _image3.Length);
					}
					break;

				case 24:
					int _rowSize4 = 3 * this.width;

					if (_rowSize4 % 4 != 0)
					{
						_rowSize4 += 4 - _rowSize4 % 4;
					}
					byte[] _rowData4 = new byte[_rowSize4];
					byte[] _image4 = new byte[3 * this.width];

					for (int i = 0; i < height; ++i)
					{
						stream.Seek(pixelDataOffset + _rowSequence[i] * _rowSize4, SeekOrigin.Begin);
						stream.Read(_rowData4, 0, _rowSize4);

						for (int x = 0; x < this.width; ++x)
						{
							int dataOffset = 3 * x;
							int imageOffset = 3 * x;
							// Stored blue, green, red; written out as red, green, blue.
							_image4[imageOffset] = _rowData4[dataOffset + 2];
							_image4[imageOffset + 1] = _rowData4[dataOffset + 1];
							_image4[imageOffset + 2] = _rowData4[dataOffset];
						}
						this.imageData.Write(_image4, 0, _image4.Length);
					}
					break;

				case 32:
					this.alphaMask = new Core.PdfBlockStream();
					// Four bytes per pixel always fill whole 32-bit words, so rows carry no
					// padding.
					int _rowSize5 = 4 * this.width;
					byte[] _rowData5 = new byte[_rowSize5];
					byte[] _image5 = new byte[3 * this.width];
					byte[] _alpha5 = new byte[this.width];

					for (int i = 0; i < height; ++i)
					{
						stream.Seek(pixelDataOffset + _rowSequence[i] * _rowSize5, SeekOrigin.Begin);
						stream.Read(_rowData5, 0, _rowSize5);

						for (int x = 0; x < this.width; ++x)
						{
							int dataOffset = 4 * x;
							int imageOffset = 3 * x;
							_image5[imageOffset] = _rowData5[dataOffset + 2];
							_image5[imageOffset + 1] = _rowData5[dataOffset + 1];
							_image5[imageOffset + 2] = _rowData5[dataOffset];
							// The fourth byte of each pixel goes to the alpha stream instead of
							// the color data.
							_alpha5[x] = _rowData5[dataOffset + 3];
						}
						this.imageData.Write(_image5, 0, _image5.Length);
						this.alphaMask.Write(_alpha5, 0, _alpha5.Length);
					}
					break;
			}
		}

		/// <summary>
		/// Depths above 8 report 8 bits per component, because 16-bit input was already expanded to
		/// 8 bits per channel.
		/// </summary>
		internal PdfCosStream PublishComponent()
		{
			PdfCosStream image = new PdfCosStream();
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber((double)this.width);
			image[PdfNames.Height] = new PdfCosNumber((double)height);
			image[PdfNames.BitsPerComponent] = new PdfCosNumber((double)((bitsPerPixel <= 8) ? bitsPerPixel : 8));

			// Writing left the stream at its end, so it is rewound before being handed to
			// Filter.SelectControl.
			this.imageData.Position = 0;

			switch (bitsPerPixel)
			{
				case 1:
					// One bit per pixel uses an indexed color space built directly: base
					// DeviceRGB, highest index 1, and the six-byte RGB table.
					PdfCosArray indexed = new PdfCosArray();
					indexed.Add(PdfNames.Indexed);
					indexed.Add(PdfNames.DeviceRGB);
					indexed.Add(new PdfCosNumber(1.0));
					indexed.Add(new PdfCosBinaryString(this.colorMap));
					image[PdfNames.ColorSpace] = indexed;
					break;

				case 4:
				case 8:
					PdfIndexedColorSpace ics = new PdfIndexedColorSpace();
					ics.BaseColorSpace = PdfRgbColorSpace.Instance;
					ics.ColorCount = 1 << bitsPerPixel;
					ics.ColorTable = this.colorMap;
					image[PdfNames.ColorSpace] = ics.CosObject;
					break;

				case 16:
				case 24:
				case 32:
					image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
			}
			image[PdfNames.Filter] = PdfNames.FlateDecode;
			image.InternalStream = Filter.SelectControl(this.imageData);

			if (this.alphaMask != null)
			{
				// The alpha bytes become an 8-bit DeviceGray image of the same size, attached to
				// the main image as its soft mask.
				PdfCosStream mask = new PdfCosStream();
				mask[PdfNames.Width] = new PdfCosNumber((double)this.width);
				mask[PdfNames.Height] = new PdfCosNumber((double)height);
				mask[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				mask[PdfNames.Subtype] = PdfNames.Image;
				mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				mask[PdfNames.Filter] = PdfNames.FlateDecode;
				mask.InternalStream = Filter.SelectControl(this.alphaMask);
				image[PdfNames.SMask] = mask;
			}

			return image;
		}

		internal static bool BatchBuildPage(System.IO.Stream stream)
		{
			byte[] _signature = new byte[8];
			// Only a read whose eight bytes all match the fixed signature returns true; a short
			// read leaves zeros, which fail the check, and the stream position moves past whatever
			// was read.
			int _bytesRead = stream.Read(_signature, 0, 8);

			return (
				_signature[0] == 0x89 &&
				_signature[1] == 0x50 &&
				_signature[2] == 0x4E &&
				_signature[3] == 0x47 &&
				_signature[4] == 0x0D &&
				_signature[5] == 0x0A &&
				_signature[6] == 0x1A &&
				_signature[7] == 0x0A);
		}

		#endregion // Methods
	}
}
