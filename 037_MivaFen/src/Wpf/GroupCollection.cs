/*
 * Reads a BMP bitmap's pixel rows from a stream and turns them into a Flate-compressed PDF image
 * stream object. CloneXmlFile must run first. It checks the header, records width (m_Type), height
 * (m_Options) and bit count (m_ImageType), and loads the palette for 1, 4 and 8 bits. It then
 * appends each row, top row first, to m_ImageData, and sends 32-bit alpha to m_MaskImage.
 * HideActivity then builds the image dictionary with the matching color space and attaches any
 * mask as a soft mask. BatchBuildForm is a separate static test for the PNG signature.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Wpf
{
	internal class GroupCollection
	{
		/// <summary>
		/// Pixels per row, taken from the header and required to be non-negative.
		/// </summary>
		private int m_Type;
		/// <summary>
		/// Row count; a negative height in the file is flipped to positive while CloneXmlFile reads
		/// it.
		/// </summary>
		private int m_Options;
		private int m_ImageType;
		private byte[] m_PaletteData;
		private PdfBlockStream m_ImageData;
		/// <summary>
		/// Created only for 32-bit input, so it stays null for every other bit count and
		/// HideActivity tests it before adding a mask.
		/// </summary>
		private PdfBlockStream m_MaskImage;

		internal GroupCollection()
		{
			this.m_ImageData = new PdfBlockStream();
		}

		internal void CloneXmlFile(Stream stream)
		{
			BinaryReader v_Reader = new BinaryReader(stream);
			// Reads the two-byte file signature little-endian and rejects anything that is not the
			// BMP signature, using a message looked up by id.
			if (0x4D42 != v_Reader.ReadInt16())
			{
				throw new BmpDecodeException(AssemblyDesigner.ViewDomain(28202));
			}

			// Skips the eight bytes between the signature and the pixel-data offset.
			byte[] v_reserved = v_Reader.ReadBytes(8);
			int v_offsetData = v_Reader.ReadInt32();
			int v_headerLength = v_Reader.ReadInt32();
			this.m_Type = v_Reader.ReadInt32();
			this.m_Options = v_Reader.ReadInt32();
			// int.MinValue is refused here because the int Math.Abs two lines below would throw
			// for it; the other tests keep the height and data offset within the stream length.
			if (0 > this.m_Type || int.MinValue == this.m_Options || Math.Abs((long) this.m_Options) > stream.Length ||
			    0 > v_offsetData || v_offsetData > stream.Length)
			{
				throw new BmpDecodeException(AssemblyDesigner.ViewDomain(28202));
			}
			int[] v_Scanlines = new int[Math.Abs(this.m_Options)];
			int v_n, v_n2;

			// Sets the order in which file rows are read so output runs top to bottom. A negative
			// height means rows are already stored top-down (0,1,2); a positive one means
			// bottom-up, so height 3 reads rows 2,1,0.
			if (0 > this.m_Options)
			{
				this.m_Options = -this.m_Options;
				for (v_n = 0; v_n < this.m_Options; v_n++)
				{
					v_Scanlines[v_n] = v_n;
				}
			}
			else
			{
				for (v_n2 = 0; v_n2 < this.m_Options; v_n2++)
				{
					v_Scanlines[v_n2] = this.m_Options - v_n2 - 1;
				}
			}

			short v_planes = v_Reader.ReadInt16(); // planes
			this.m_ImageType = v_Reader.ReadInt16(); // bitcount
			if (0 < this.m_ImageType)
			{
				// Rows are padded to a 4-byte multiple: width 10 at 24 bits gives (240+31)/32*4 =
				// 32 bytes, and height times that must fit after the data offset. Long arithmetic
				// keeps width times bit count from overflowing.
				long v_RowBytes = ((long) this.m_Type*this.m_ImageType + 31)/32*4;
				if (v_RowBytes*this.m_Options > stream.Length - v_offsetData)
				{
					throw new BmpDecodeException(AssemblyDesigner.ViewDomain(28202));
				}
			}
			byte[] v_Info = v_Reader.ReadBytes(24);

			int v_PaletteSize;
			int v_PaletteEntryCount;
			if (this.m_ImageType == 1 || this.m_ImageType == 4 || this.m_ImageType == 8)
			{
				// The palette starts after the 14-byte file header plus the info header's own
				// declared length. Each entry is stored as B,G,R and a fourth byte, and is kept as
				// R,G,B; 8 bits give 256 entries.
				stream.Seek(14 + v_headerLength, SeekOrigin.Begin);
				v_PaletteSize = (int) Math.Pow(2, this.m_ImageType);
				this.m_PaletteData = new byte[3*v_PaletteSize];
				for (v_PaletteEntryCount = 0; v_PaletteEntryCount < v_PaletteSize; v_PaletteEntryCount++)
				{
					this.m_PaletteData[3*v_PaletteEntryCount + 2] = v_Reader.ReadByte(); // B
					this.m_PaletteData[3*v_PaletteEntryCount + 1] = v_Reader.ReadByte(); // G
					this.m_PaletteData[3*v_PaletteEntryCount + 0] = v_Reader.ReadByte(); // R
					byte v_a = v_Reader.ReadByte();
				}
			}

			stream.Seek((int) v_offsetData, SeekOrigin.Begin);

			int v_jump;
			switch (this.m_ImageType)
			{
				// 24-bit rows are padded to 4 bytes, so width 5 gives 15 bytes rounded to 16; each
				// pixel's B,G,R order is swapped to R,G,B.
				case 24:
				{
					v_jump = 3*this.m_Type;
					if (0 != v_jump % 4)
					{
						v_jump += 4 -v_jump%4;
					}

					byte[] v_tempData = new byte[v_jump];
					byte[] v_realData = new byte[3*this.m_Type];

					foreach (int v_index in v_Scanlines)
					{
						// Seeking to each row by its index lets the scanline order reverse
						// bottom-up files without buffering the whole image.
						stream.Seek(v_offsetData + v_index*v_jump, SeekOrigin.Begin);
						stream.Read(v_tempData, 0, v_jump);
						for (v_n = 0; v_n < this.m_Type; v_n++)
						{
							int v_n1 = 3*v_n;
							int v_n3 = 3*v_n;
							v_realData[v_n3] = v_tempData[v_n1 + 2];
							v_realData[v_n3 + 1] = v_tempData[v_n1 + 1];
							v_realData[v_n3 + 2] = v_tempData[v_n1];
						}
						this.m_ImageData.Write(v_realData, 0, v_realData.Length);
					}
				}
					break;

				// Each little-endian 16-bit pixel is split into three 5-bit channels, with the top
				// bit ignored, and each is scaled to 0–255. For example 0x7FFF gives 255,255,255,
				// and a channel value of 16 gives (byte)(16/31*255) = 131.
				case 16:
				{
					v_jump = 2*this.m_Type;
					if (0 != v_jump % 4)
					{
						v_jump += 4 -v_jump%4;
					}

					byte[] v_tempData = new byte[v_jump];
					byte[] v_realData = new byte[3*this.m_Type];

					foreach (int v_index in v_Scanlines)
					{
						stream.Seek(v_offsetData + v_index*v_jump, SeekOrigin.Begin);
						stream.Read(v_tempData, 0, v_jump);
						for (v_n = 0; v_n < this.m_Type; v_n++)
						{
							int v_n1 = 2*v_n;
							int v_n3 = 3*v_n;
							int v_color = v_tempData[v_n1] + v_tempData[v_n1 + 1]*256;
							v_realData[v_n3] = (byte) (((v_color & 0x7c00) >> 10)/(float) 0x1f*255);
							v_realData[v_n3 + 1] = (byte) (((v_color & 0x03e0) >> 5)/(float) 0x1f*255);
							v_realData[v_n3 + 2] = (byte) ((v_color & 0x1f)/(float) 0x1f*255);
						}
						this.m_ImageData.Write(v_realData, 0, v_realData.Length);
					}
				}
					break;

				// Four bytes per pixel always end on a 4-byte boundary, so no padding is added.
				// The fourth byte of each pixel goes to the mask stream as one 8-bit value.
				case 32:
				{
					this.m_MaskImage = new PdfBlockStream();

					v_jump = 4*this.m_Type;
					byte[] v_tempData = new byte[v_jump];
					byte[] v_realData = new byte[3*this.m_Type];
					byte[] v_maskData = new byte[this.m_Type];

					foreach (int v_index in v_Scanlines)
					{
						stream.Seek(v_offsetData + v_index*v_jump, SeekOrigin.Begin);
						stream.Read(v_tempData, 0, v_jump);
						for (v_n = 0; v_n < this.m_Type; v_n++)
						{
							int v_n1 = 4*v_n;
							int v_n3 = 3*v_n;
							v_realData[v_n3] = v_tempData[v_n1 + 2];
							v_realData[v_n3 + 1] = v_tempData[v_n1 + 1];
							v_realData[v_n3 + 2] = v_tempData[v_n1];
							v_maskData[v_n] = v_tempData[v_n1 + 3];
						}
						this.m_ImageData.Write(v_realData, 0, v_realData.Length);
						this.m_MaskImage.Write(v_maskData, 0, v_maskData.Length);
					}
				}
					break;

				// Palette indices are copied as they are; only the first width bytes of each
				// padded row are kept.
				case 8:
					v_jump = this.m_Type;//Width
					if (0 != v_jump%4)
					{
						v_jump += 4 -v_jump%4;
						//Rows in Bitmaps are padded with zeros to end on 32 bit boundaries
					}

					byte[] v_tempData_8Bit = new byte[v_jump];

					foreach (int v_index in v_Scanlines)
					{
						stream.Seek(v_offsetData + v_index*v_jump, SeekOrigin.Begin);
						stream.Read(v_tempData_8Bit, 0, v_jump);
						this.m_ImageData.Write(v_tempData_8Bit, 0, this.m_Type);
					}
					break;

				// Two pixels share a byte, so width 5 needs 3 bytes, padded to 4, and only the 3
				// real bytes are written.
				case 4:
					v_jump = (this.m_Type + 1)/2;
					if (0 != v_jump%4)
					{
						v_jump += (4 - (v_jump%4));
					}

					byte[] v_tempData_4Bit = new byte[v_jump];
					int v_RealWidthInBytes = ((this.m_Type + 1)/2);

					foreach (int v_index in v_Scanlines)
					{
						stream.Seek((int) v_offsetData + v_index*v_jump, SeekOrigin.Begin);
						stream.Read(v_tempData_4Bit, 0, v_jump);
						this.m_ImageData.Write(v_tempData_4Bit, 0, v_RealWidthInBytes);
					}
					break;

				// Eight pixels share a byte, so width 10 needs 2 bytes, padded to 4 in the file.
				case 1:
					v_jump = (this.m_Type + 7)/8;
					int v_RealWidthInBytes32 = v_jump;
					if (0 != v_jump%4)
					{
						v_jump += (4 - (v_jump%4));
					}

					byte[] v_tempData_1Bit = new byte[v_jump];
					foreach (int v_index in v_Scanlines)
					{
						stream.Seek((int) v_offsetData + v_index*v_jump, SeekOrigin.Begin);
						stream.Read(v_tempData_1Bit, 0, v_jump);
						this.m_ImageData.Write(v_tempData_1Bit, 0, v_RealWidthInBytes32);
					}
					break;
			}
		}

		/// <summary>
		/// Builds the image dictionary from the state left by CloneXmlFile; bit counts other than
		/// 1, 4, 8, 16, 24 or 32 get no color space and an empty data stream.
		/// </summary>
		internal PdfCosStream HideActivity()
		{
			PdfCosStream v_CosImage = new PdfCosStream();
			v_CosImage[PdfNames.Subtype] = PdfNames.Image;
			v_CosImage[PdfNames.Width] = new PdfCosNumber(this.m_Type);
			v_CosImage[PdfNames.Height] = new PdfCosNumber(this.m_Options);
			// Palette formats keep their own bit count, while 16, 24 and 32-bit data were already
			// expanded to 8-bit R,G,B samples.
			v_CosImage[PdfNames.BitsPerComponent] =
				new PdfCosNumber(this.m_ImageType <= 8 ? this.m_ImageType : 8);
			// Rewinds the buffered rows to their start before they are handed to Filter.Build.
			this.m_ImageData.Position = 0;

			switch (this.m_ImageType)
			{
				case 24:
				case 16:
				case 32:
					v_CosImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 4:
				case 8:
					PdfIndexedColorSpace v_indexedClr = new PdfIndexedColorSpace();
					v_indexedClr.BaseColorSpace = PdfRgbColorSpace.Instance;
					// 1 << bits gives 16 entries for 4-bit and 256 for 8-bit, matching the palette
					// read earlier.
					v_indexedClr.ColorCount = 1 << this.m_ImageType;
					v_indexedClr.ColorTable = this.m_PaletteData;
					v_CosImage[PdfNames.ColorSpace] = v_indexedClr.CosObject;
					break;
				case 1:
					// 1-bit images use a hand-built indexed array whose highest index is 1, with
					// the two palette entries as a binary string.
					PdfCosArray v_indexedPallete = new PdfCosArray();
					v_indexedPallete.Add(PdfNames.Indexed);
					v_indexedPallete.Add(PdfNames.DeviceRGB);
					v_indexedPallete.Add(new PdfCosNumber(1));
					v_indexedPallete.Add(new PdfCosBinaryString(this.m_PaletteData));
					v_CosImage[PdfNames.ColorSpace] = v_indexedPallete;
					break;
			}

			v_CosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			v_CosImage.InternalStream = Filter.Build(this.m_ImageData);

			if (null != this.m_MaskImage)
			{
				// The mask has the same size as the image and holds one gray byte per pixel, taken
				// from the 32-bit alpha values.
				PdfCosStream v_Mask = new PdfCosStream();
				v_Mask[PdfNames.Width] = new PdfCosNumber(this.m_Type);
				v_Mask[PdfNames.Height] = new PdfCosNumber(this.m_Options);
				v_Mask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				v_Mask[PdfNames.Subtype] = PdfNames.Image;
				v_Mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				v_Mask[PdfNames.Filter] = PdfNames.FlateDecode;

				v_Mask.InternalStream = Filter.Build(this.m_MaskImage);

				v_CosImage[PdfNames.SMask] = v_Mask;
			}

			return v_CosImage;
		}

		/// <summary>
		/// Reads up to eight bytes and leaves the stream advanced past them; a short read leaves
		/// zeros, which fail the PNG signature comparison.
		/// </summary>
		internal static bool BatchBuildForm(Stream stream)
		{
			byte[] v_buffer = new byte[8];
			int v_read = stream.Read(v_buffer, 0, 8);

			if (v_buffer[0] == 0x89)
			{
				if (v_buffer[1] == 0x50 && v_buffer[2] == 0x4e && v_buffer[3] == 0x47 && v_buffer[4] == 0x0d &&
				    v_buffer[5] == 0x0a && v_buffer[6] == 0x1a && v_buffer[7] == 0x0a)
				{
					return true;
				}
			}

			return false;
		}
	}
}
