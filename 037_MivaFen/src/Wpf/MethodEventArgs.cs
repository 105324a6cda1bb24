/*
 * Reads a bitmap image from a stream and turns it into a PDF image object. SearchAspect parses and
 * checks the file and info headers, builds the order in which to visit stored rows, and reads the
 * palette for 1, 4 and 8 bits per pixel. It then seeks to each row and writes it top to bottom
 * into the pixel stream, as RGB triples for 16, 24 and 32 bits or as raw palette indexes
 * otherwise, with alpha split out for 32 bits. DisconnectPage, which must run after SearchAspect,
 * builds the Flate-compressed image dictionary with a colour space chosen by depth and an optional
 * soft mask. AllocateStub separately tests a stream for the PNG signature.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Wpf
{
	internal class MethodEventArgs
	{
		#region Private Fields

		private int width;

		private int height;

		private int bpp;

		/// <summary>
		/// Three bytes per entry in R, G, B order, filled only for 1, 4 and 8 bits per pixel.
		/// </summary>
		private byte[] palette;

		/// <summary>
		/// Decoded rows in top-to-bottom order; for 16, 24 and 32 bits each pixel is three bytes R,
		/// G, B.
		/// </summary>
		private PdfBlockStream pixels;

		/// <summary>
		/// Created only when a 32-bit image is read, with one byte per pixel; DisconnectPage adds a
		/// soft mask only when this is set.
		/// </summary>
		private PdfBlockStream alpha;

		#endregion

		#region Constructors

		internal MethodEventArgs()
		{
			this.pixels = new PdfBlockStream();
		}

		#endregion

		#region Internal Methods

		internal void SearchAspect(Stream stream)
		{
			BinaryReader br = new BinaryReader(stream);
			// 0x4D42 read little-endian is the two bytes 'B' 'M' that open a bitmap file header.
			if (br.ReadInt16() != 0x4D42)
			{
				throw new BmpDecodeException(CommanselneNoer.TestPartition(28202));
			}
			// Skips the file size and reserved fields. offset is where pixel data begins, and the
			// next Int32, the info header size, is discarded.
			br.ReadBytes(8);
			int offset = br.ReadInt32();
			br.ReadInt32();
			this.width = br.ReadInt32();
			this.height = br.ReadInt32();
			// A positive height means rows are stored bottom-up and a negative one top-down.
			// int.MinValue is rejected because it cannot be negated, and a height above the stream
			// length cannot fit even one byte per row.
			if (this.width <= 0 || this.height == 0 || this.height == int.MinValue || Math.Abs((long)this.height) > stream.Length)
			{
				throw new BmpDecodeException(CommanselneNoer.TestPartition(28202));
			}
			// tab lists stored row indexes in output order: for height 3 (bottom-up) it is 2, 1,
			// 0, and for height -3 (top-down) it is 0, 1, 2.
			int[] tab = new int[Math.Abs(this.height)];
			int i, j;
			if (this.height < 0)
			{
				this.height = -this.height;
				for (i = 0; i < this.height; i++)
				{
					tab[i] = i;
				}
			}
			else
			{
				for (j = 0; j < this.height; j++)
				{
					tab[j] = this.height - j - 1;
				}
			}
			short planes = br.ReadInt16();
			this.bpp = br.ReadInt16();
			if (this.bpp > 0)
			{
				// Rows are padded to a multiple of 4 bytes: width 10 at 24 bits gives
				// (240+31)/32*4 = 32 bytes. The check requires every row to fit after offset.
				long stride = ((long)this.width * this.bpp + 31) / 32 * 4;
				if (offset < 0 || offset > stream.Length || stride > int.MaxValue / 3 || stride * this.height > stream.Length - offset)
				{
					throw new BmpDecodeException(CommanselneNoer.TestPartition(28202));
				}
			}
			// Skips 24 bytes, reaching the end of a 40-byte info header, where the palette
			// follows.
			byte[] header = br.ReadBytes(24);

			if (this.bpp == 1 || this.bpp == 4 || this.bpp == 8)
			{
				// Reads 2^bpp entries of four bytes stored B, G, R, reserved and keeps them as R,
				// G, B; 8 bits gives 256 entries and a 768-byte table.
				int size = (int)Math.Pow(2, this.bpp);
				this.palette = new byte[size * 3];
				for (i = 0; i < size; i++)
				{
					this.palette[i * 3 + 2] = br.ReadByte();
					this.palette[i * 3 + 1] = br.ReadByte();
					this.palette[i * 3 + 0] = br.ReadByte();
					byte extra = br.ReadByte();
				}
			}

			long tmp = stream.Seek(offset, SeekOrigin.Begin);
			switch (this.bpp)
			{
				case 24:
					{
						int rowLen = this.width*3;
						if (rowLen%4 != 0)
						{
							rowLen += 4 - rowLen%4;
						}
						byte[] row = new byte[rowLen];

						byte[] tmprgb = new byte[this.width*3];

						foreach (int y in tab)
						{
							// Each row is fetched by seeking, so rows come out in tab order
							// whatever the storage direction; BGR triples are swapped to RGB.
							long pos = stream.Seek(offset + y*rowLen, SeekOrigin.Begin);
							int len = stream.Read(row, 0, rowLen);
							for (int i0 = 0; i0 < this.width; i0++)
							{
								int i2 = i0*3;
								int offset2 = i0*3;
								tmprgb[offset2 + 0] = row[i2 + 2];
								tmprgb[offset2 + 1] = row[i2 + 1];
								tmprgb[offset2 + 2] = row[i2 + 0];
							}
							this.pixels.Write(tmprgb, 0, tmprgb.Length);
						}
					}
					break;
				case 16:
				{
					int rowLen = this.width*2;
					if (rowLen%4 != 0)
					{
						rowLen += 4 - rowLen%4;
					}
					byte[] row = new byte[rowLen];

					byte[] tmprgb = new byte[this.width*3];

					foreach (int y in tab)
					{
						long pos = stream.Seek(offset + y*rowLen, SeekOrigin.Begin);
						int len = stream.Read(row, 0, rowLen);
						for (int i0 = 0; i0 < this.width; i0++)
						{
							int i2 = i0*2;
							int offset2 = i0*3;
							// Pixels are little-endian 5-5-5 values, and each 5-bit field is
							// scaled from 0..31 to 0..255, so 0x7FFF gives 255, 255, 255.
							int val = row[i2] + row[i2 + 1]*256;
							tmprgb[offset2 + 0] = (byte) (((val & 0x7C00) >> 10)/31f*255f);
							tmprgb[offset2 + 1] = (byte) (((val & 0x03E0) >> 5)/31f*255f);
							tmprgb[offset2 + 2] = (byte) (((val & 0x001F) >> 0)/31f*255f);
						}
						this.pixels.Write(tmprgb, 0, tmprgb.Length);
					}
				}
					break;
				case 32:
				{
					this.alpha = new PdfBlockStream();
					int rowLen = this.width*4;
					// A 32-bit row is always a multiple of 4 bytes, so no padding step is needed;
					// the fourth byte of each pixel goes to the alpha stream.
					byte[] row = new byte[rowLen];

					byte[] tmprgb = new byte[this.width*3];
					byte[] tmpa = new byte[this.width];

					foreach (int y in tab)
					{
						long pos = stream.Seek(offset + y*rowLen, SeekOrigin.Begin);
						int len = stream.Read(row, 0, rowLen);
						for (int i0 = 0; i0 < this.width; i0++)
						{
							int i2 = i0*4;
							int offset2 = i0*3;
							tmprgb[offset2 + 0] = row[i2 + 2]; // r
							tmprgb[offset2 + 1] = row[i2 + 1]; // g
							tmprgb[offset2 + 2] = row[i2 + 0]; // b
							tmpa[i0] = row[i2 + 3]; // a
						}
						this.pixels.Write(tmprgb, 0, tmprgb.Length);
						this.alpha.Write(tmpa, 0, tmpa.Length);
					}
				}
					break;
				case 8:
				{
					int rowLen = this.width;
					if (rowLen%4 != 0)
					{
						rowLen += 4 - rowLen%4;
					}
					byte[] row = new byte[rowLen];

					foreach (int y in tab)
					{
						long pos = stream.Seek(offset + y*rowLen, SeekOrigin.Begin);
						int len = stream.Read(row, 0, rowLen);
						// Only width bytes are kept, dropping row padding; values stay palette
						// indexes.
						this.pixels.Write(row, 0, this.width);
					}
				}
					break;
				case 4:
				{
					int rowLen = (this.width + 1)/2;
					if (rowLen%4 != 0)
					{
						rowLen += 4 - rowLen%4;
					}
					byte[] row = new byte[rowLen];

					// Two pixels per byte, so width 5 keeps 3 bytes per row; packed indexes are
					// copied unchanged.
					int outRowLen = (this.width + 1)/2;

					foreach (int y in tab)
					{
						long pos = stream.Seek(offset + y*rowLen, SeekOrigin.Begin);
						int len = stream.Read(row, 0, rowLen);
						this.pixels.Write(row, 0, outRowLen);
					}
				}
					break;
				case 1:
				{
					// outRowLen is taken before padding, so only bytes holding the row's bits are
					// kept: width 10 keeps 2 bytes of a 4-byte row.
					int rowLen = (this.width + 7)/8;
					int outRowLen = rowLen;
					if (rowLen%4 != 0)
					{
						rowLen += 4 - rowLen%4;
					}
					byte[] row = new byte[rowLen];

					foreach (int y in tab)
					{
						long pos = stream.Seek(offset + y*rowLen, SeekOrigin.Begin);
						int len = stream.Read(row, 0, rowLen);
						this.pixels.Write(row, 0, outRowLen);
					}
				}
					break;
			}
		}

		internal PdfCosStream DisconnectPage()
		{
			PdfCosStream imageXObject = new PdfCosStream();
			imageXObject[PdfNames.Subtype] = PdfNames.Image;
			imageXObject[PdfNames.Width] = new PdfCosNumber(this.width);
			imageXObject[PdfNames.Height] = new PdfCosNumber(this.height);
			// Indexed data keeps its bit depth, while RGB output from 16, 24 and 32-bit input is 8
			// bits per component, matching the three-byte pixels written.
			imageXObject[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bpp <= 8 ? this.bpp : 8);

			// Rewinds the pixel stream, which the row writes left at its end.
			this.pixels.Position = 0;

			switch (this.bpp)
			{
				case 24:
				case 16:
				case 32:
					imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;

				case 8:
				case 4:
					{
						PdfIndexedColorSpace pdfIndexedColorSpace = new PdfIndexedColorSpace();
						pdfIndexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
						// 1 << bpp gives 256 colours for 8 bits and 16 for 4 bits, matching the
						// palette size read earlier.
						pdfIndexedColorSpace.ColorCount = 1 << this.bpp;
						pdfIndexedColorSpace.ColorTable = this.palette;
						imageXObject[PdfNames.ColorSpace] = pdfIndexedColorSpace.CosObject;
					}
					break;

				case 1:
					{
						PdfCosArray colorArray = new PdfCosArray();
						colorArray.Add(PdfNames.Indexed);
						colorArray.Add(PdfNames.DeviceRGB);
						// The highest index is 1, giving a two-entry table from the six palette
						// bytes.
						colorArray.Add(new PdfCosNumber(1));

						colorArray.Add(new PdfCosBinaryString(this.palette));

						imageXObject[PdfNames.ColorSpace] = colorArray;
					}
					break;
			}

			imageXObject[PdfNames.Filter] = PdfNames.FlateDecode;
			imageXObject.InternalStream = Filter.UncheckPlugin(this.pixels);

			// alpha is set only by the 32-bit case, so only those images get an 8-bit grayscale
			// soft mask of the same size.
			if (this.alpha != null)
			{
				PdfCosStream smaskXObject = new PdfCosStream();
				smaskXObject[PdfNames.Width] = new PdfCosNumber(this.width);
				smaskXObject[PdfNames.Height] = new PdfCosNumber(this.height);
				smaskXObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				smaskXObject[PdfNames.Subtype] = PdfNames.Image;
				smaskXObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				smaskXObject[PdfNames.Filter] = PdfNames.FlateDecode;

				smaskXObject.InternalStream = Filter.UncheckPlugin(this.alpha);
				imageXObject[PdfNames.SMask] = smaskXObject;
			}

			return imageXObject;
		}

		internal static bool AllocateStub(Stream stream)
		{
			// Reads 8 bytes from the current position, advancing the stream; a short read leaves
			// trailing zeros, which can never match the final 0x0A byte.
			byte[] signature = new byte[8];
			stream.Read(signature, 0, 8);

			return signature[0] == 0x89 &&
				signature[1] == 0x50 &&
				signature[2] == 0x4E &&
				signature[3] == 0x47 &&
				signature[4] == 0x0D &&
				signature[5] == 0x0A &&
				signature[6] == 0x1A &&
				signature[7] == 0x0A;
		}

		#endregion
	}
}
