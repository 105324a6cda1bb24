/*
 * Reads a Windows bitmap from a seekable stream and builds a PDF image object from it.
 * ReplaceDockingPane parses and validates the headers, loads an RGB palette for 1, 4 and 8 bits
 * per pixel, and appends every row to m_data in top-down order. Along the way it expands 16, 24
 * and 32 bit pixels to 8-bit RGB and splits 32-bit alpha into m_alphaChannel. OrderBuilder then
 * wraps that data with a matching color space and, when alpha exists, a soft mask.
 * ReplaceDockingPane must be called first, and only once, because m_data is created in the
 * constructor and only ever appended to.
 */
using System;
using System.Linq;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

using MivaFen.Imaging.Bmp;

namespace MivaFen.Xamarin.Mac
{
	internal class ContextLoader
	{

		private int m_width;
		private int m_hight;
		private int m_bits;

		/// <summary>
		/// RGB palette with three bytes per entry, filled only for 1, 4 and 8 bits per pixel and
		/// left null for other depths.
		/// </summary>
		private byte[] m_golobalColorTable;

		private PdfBlockStream m_data;
		private PdfBlockStream m_alphaChannel;

		internal ContextLoader()
		{

			m_data = new PdfBlockStream();
		}


		internal void ReplaceDockingPane(Stream stream)
		{
			var reader = new BinaryReader(stream);

			// Read magic number
			short magic = reader.ReadInt16();

			// The first two bytes, read as a little-endian 16-bit value, must equal this signature
			// or decoding stops with an exception.
			if (magic != 0x4D42)
			{
				throw new BmpDecodeException(BookmarkSet.RegisterOutline(28191));
			}

			//**************Header **************

			byte[] headBytes = reader.ReadBytes(8);//size - "DWORD" - 4 bytes, reserved1 - "WORD" - 2 bytes, reserved2 - "WORD" - 2 bytes

			//the start offset of the bitmap content compared with the head of the file 
			int offset = reader.ReadInt32();

			//**************InFo **************
			int headsize = reader.ReadInt32(); //  size of info part of the bmp file, 4 bytes

			m_width = reader.ReadInt32();// 4 bytes
			m_hight = reader.ReadInt32(); // 4 bytes - also indicates order of lines (1st or Last)

			// Rejects a non-positive width, a width whose four-byte-per-pixel row would overflow
			// int, and a zero height. It also rejects int.MinValue, whose negation overflows, and
			// a height larger than the whole stream, since every row takes at least one byte.
			if (m_width <= 0 || 4L * m_width > int.MaxValue || m_hight == 0 || m_hight == int.MinValue || Math.Abs((long)m_hight) > stream.Length)
			{
				throw new BmpDecodeException(BookmarkSet.RegisterOutline(28191));
			}

			// h1ok maps each output row to its stored row so output is always top-down: a height
			// of 3 gives {2, 1, 0}, and a height of -3 gives {0, 1, 2}.
			int[] h1ok = new int[Math.Abs(m_hight)];
			if (m_hight < 0) // from top
			{
				m_hight = -m_hight; // update to the true hight

				for (int counter = 0; counter < m_hight; counter++)
				{
					h1ok[counter] = counter;
				}

			}
			else //from down
			{
				for (int counter = 0; counter < m_hight; counter++)
				{
					h1ok[counter] = m_hight - counter - 1;
				}
			}

			short typetif = reader.ReadInt16();
			m_bits = reader.ReadInt16();

			if (m_bits == 1 || m_bits == 4 || m_bits == 8 || m_bits == 16 || m_bits == 24 || m_bits == 32)
			{
				// For the six handled depths, the padded row size times the row count, counted
				// from offset, must fit in the stream; any other depth skips this check and the
				// switch below then reads no pixels.
				if (offset < 0 || offset + GetScanline(m_width, m_bits) * m_hight > stream.Length)
				{
					throw new BmpDecodeException(BookmarkSet.RegisterOutline(28191));
				}
			}

			// compression, image size, resolution and color counts
			byte[] r = reader.ReadBytes(6 * 4);

			int k = 0;
			//**************end of Header **************
			//in case Bit per pixel is
			if (m_bits == 1 || m_bits == 4 || m_bits == 8)
			{
				// The palette has 2^bits entries, so 256 at 8 bits. It is read from 14 + headsize
				// because the magic, the eight header bytes and the offset take 14 bytes before
				// the info header.
				k = (int)Math.Pow(2, m_bits);
				m_golobalColorTable = new byte[3 * k];

				// the color table follows the info header, whatever its size
				stream.Seek(14 + (long)headsize, SeekOrigin.Begin);

				// in BMP - BGRA, in golbal - RGB
				for (int counter = 0; counter < k; counter++)
				{
					m_golobalColorTable[3 * counter + 2] = reader.ReadByte();//R = B
					m_golobalColorTable[3 * counter + 1] = reader.ReadByte();//G = G
					m_golobalColorTable[3 * counter + 0] = reader.ReadByte(); //B = R
					reader.ReadByte();
				}
			}

			//************ and yet we need to pass some bytes if such one exists 
			stream.Seek(offset, SeekOrigin.Begin);

			//************Image itself
			int scanline;

			switch (m_bits)
			{
				// 32-bit rows carry no padding, so each stored row is exactly 4 * width bytes;
				// color goes to m_data as R, G, B and alpha goes to its own one-byte-per-pixel
				// stream.
				case 32: //32bpp - in order B,G,R,A
					m_alphaChannel = new PdfBlockStream();

					scanline = 4 * this.m_width;
					byte[] pAlphaByte = new byte[this.m_width];
					byte[] pAlpha = new byte[scanline];
					byte[] p = new byte[3 * this.m_width];

					for (int i = 0; i < h1ok.Length; i++)
					{
						// set cursor - from the golbal header end to the end of the bmp file
						stream.Seek(offset + h1ok[i] * scanline, SeekOrigin.Begin);

						// read the exact scanwidth
						stream.Read(pAlpha, 0, scanline);

						for (int j = 0; j < this.m_width; j++)
						{
							int q = 4 * j;
							int s = 3 * j; //shift

							p[s + 2] = pAlpha[q]; // R
							p[s + 1] = pAlpha[q + 1]; // G
							p[s] = pAlpha[q + 2]; // B

							pAlphaByte[j] = pAlpha[q + 3]; // A
						}
						m_data.Write(p, 0, p.Length);
						m_alphaChannel.Write(pAlphaByte, 0, pAlphaByte.Length);
					}
					break;
				case 24: //24bpp- in order B,G,R       3*m_width
					scanline = 3 * this.m_width;

					//Stride - the total number of bytes, including padding, allocated to each row of pixels in the image.
					if (scanline % 4 != 0)  scanline = scanline + (4 - (scanline % 4));

					byte[] pByte = new byte[scanline];
					byte[] p1 = new byte[3 * this.m_width];

					//in case 24 data has to be padded to be a multiple of 4 bytes
					for (int i = 0; i < h1ok.Length; i++)
					{
						// set cursor - from the golbal header end to the end of the bmp file
						stream.Seek(offset + h1ok[i] * scanline, SeekOrigin.Begin);

						// read
						stream.Read(pByte, 0, scanline);

						// Only the first 3 * width bytes of the padded row are used, and each
						// stored B, G, R triple is reversed into R, G, B.
						for (int j = 0; j < this.m_width; j++)
						{
							int n = 3 * j;
							int m = 3 * j; //shift

							p1[m + 2] = pByte[n];
							p1[m + 1] = pByte[n + 1];
							p1[m] = pByte[n + 2];
						}
						m_data.Write(p1, 0, p1.Length);
					}
					break;
				case 16:
					scanline = 2 * this.m_width;

					//Stride - the total number of bytes, including padding, allocated to each row of pixels in the image.
					if (scanline % 4 != 0)  scanline = scanline + (4 - (scanline % 4));

					byte[] pByte2 = new byte[scanline];
					byte[] p2 = new byte[3 * this.m_width];

					int temp;

					// in case 16 - 5 bits -> 32 colors
					for (int i = 0; i < h1ok.Length; i++)
					{
						// set cursor - from the golbal header end to the end of the bmp file
						stream.Seek(offset + h1ok[i] * scanline, SeekOrigin.Begin);

						// read
						stream.Read(pByte2, 0, scanline);

						for (int j = 0; j < this.m_width; j++)
						{
							int n = 2 * j;
							int m = 3 * j; //shift

							// Each pixel is a little-endian 16-bit word. Bits 10-14, 5-9 and 0-4
							// are scaled from 0-31 to 0-255 and written as R, G, B, so 0x7C00
							// becomes 255, 0, 0.
							temp = pByte2[n] + pByte2[n + 1] * 256;

							p2[m] = (byte)((((temp >> 10) & 0x1f) / 31.0f) * 255);
							p2[m + 1] = (byte)((((temp >> 5) & 0x1f) / 31.0f) * 255);
							p2[m + 2] = (byte)((((temp >> 0) & 0x1f) / 31.0f) * 255);
						}
						m_data.Write(p2, 0, p2.Length);
					}
					break;
				case 8:

					// In case 8bpp images -> 256 values color table pointed to each pixcel

					//Stride must be a multiple of 4
					scanline = m_width; 
					if (scanline % 4 != 0)  scanline = scanline + (4 - (scanline % 4));
					byte[] pByte3 = new byte[scanline];

					for (int i = 0; i < h1ok.Length; i++)
					{
						// set cursor - from the golbal header end to the end of the bmp file
						stream.Seek(offset + h1ok[i] * scanline, SeekOrigin.Begin);

						stream.Read(pByte3, 0, scanline);
						m_data.Write(pByte3, 0, m_width);
					}
					break;

				case 4: //in case 4 bpp -> 16 color table        m_width/2
					// Two pixels share a byte, rounded up: width 5 needs 3 bytes, padded to 4, and
					// only the 3 are kept.
					scanline = (m_width + 1) / 2;

					if (scanline % 4 != 0) scanline = scanline + (4 - (scanline % 4));
					byte[] pByte4 = new byte[scanline];

					int c = (m_width + 1) / 2;// 4 bits - half of a byte plus one if it is odd

					for (int i = 0; i < h1ok.Length; i++)
					{
						// set cursor - from the golbal header end to the end of the bmp file
						stream.Seek(offset + h1ok[i] * scanline, SeekOrigin.Begin);

						stream.Read(pByte4, 0, scanline);
						m_data.Write(pByte4, 0, c);
					}
					break;

				case 1:   //m_width/8 - => for pixel shift ( 8 pixels -> 1 byte)  
					// Width 10 needs 2 bytes per row, padded to 4; only the 2 unpadded bytes go to
					// m_data.
					scanline = (m_width + 7) / 8;  //8 pixels per byte -> 1 bit per pixel
					int scanlineWithoutAlignment = scanline;
					// the scan line holds number of pixels/8 bytes
					// and is padded to the nearest multiple of 4
					if (scanline % 4 != 0) scanline = scanline + (4 - (scanline % 4));

					byte[] pByte5 = new byte[scanline];

					for (int i = 0; i < h1ok.Length; i++)
					{
						// set cursor - from the golbal header end to the end of the bmp file
						stream.Seek(offset + h1ok[i] * scanline, SeekOrigin.Begin);

						stream.Read(pByte5, 0, scanline);
						m_data.Write(pByte5, 0, scanlineWithoutAlignment);
					}
					break;
			}

		}

		/// <summary>
		/// Builds the image dictionary from the fields ReplaceDockingPane set. BitsPerComponent
		/// keeps the source depth for palette images and is 8 for 16, 24 and 32 bits, which were
		/// expanded to 8-bit RGB. The buffer is rewound before Filter.DeleteProcess, whose result
		/// becomes the body declared as FlateDecode.
		/// </summary>
		internal PdfCosStream OrderBuilder()
		{
			var pdfDataStream = new PdfCosStream();
			pdfDataStream[PdfNames.Subtype] = PdfNames.Image;
			pdfDataStream[PdfNames.Width] = new PdfCosNumber(m_width);
			pdfDataStream[PdfNames.Height] = new PdfCosNumber(m_hight);
			pdfDataStream[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bits <= 8 ? m_bits : 8);

			m_data.Position = 0;

			switch (m_bits)
			{
				case 32:
				case 24:
				case 16:
					pdfDataStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 8:
				case 4:
					PdfIndexedColorSpace pdfCsi = new PdfIndexedColorSpace();
					pdfCsi.BaseColorSpace = PdfRgbColorSpace.Instance;
					pdfCsi.ColorCount = (int)Math.Pow(2, m_bits);
					pdfCsi.ColorTable = m_golobalColorTable;
					pdfDataStream[PdfNames.ColorSpace] = pdfCsi.CosObject;
					break;
				case 1:
					// 1-bit images use a literal Indexed array whose highest index is 1, so only
					// the first two palette entries are addressed.
					PdfCosArray colorSpaceAraray = new PdfCosArray();
					colorSpaceAraray.Add(PdfNames.Indexed);
					colorSpaceAraray.Add(PdfNames.DeviceRGB);
					colorSpaceAraray.Add(new PdfCosNumber(1));
					colorSpaceAraray.Add(new PdfCosBinaryString(m_golobalColorTable));
					pdfDataStream[PdfNames.ColorSpace] = colorSpaceAraray;
					break;
			}

			pdfDataStream[PdfNames.Filter] = PdfNames.FlateDecode;
			pdfDataStream.InternalStream = Filter.DeleteProcess(m_data);

			// Only 32-bit input creates the alpha stream, so only such images get an 8-bit
			// grayscale soft mask of the same size.
			if (m_alphaChannel != null)
			{
				PdfCosStream alphaStream = new PdfCosStream();
				alphaStream[PdfNames.Width] = new PdfCosNumber(m_width);
				alphaStream[PdfNames.Height] = new PdfCosNumber(m_hight);
				alphaStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				alphaStream[PdfNames.Subtype] = PdfNames.Image;
				alphaStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				alphaStream[PdfNames.Filter] = PdfNames.FlateDecode;
				alphaStream.InternalStream = Filter.DeleteProcess(m_alphaChannel);
				pdfDataStream[PdfNames.SMask] = alphaStream;
			}

			return pdfDataStream;

		}


		/// <summary>
		/// Returns the stored row length: bits are rounded up to whole bytes, then up to a multiple
		/// of four, except at 32 bits, where 4 * width is already aligned. For width 5, 24 bits
		/// gives 15 bytes padded to 16, and 1 bit gives 1 byte padded to 4.
		/// </summary>
		private static long GetScanline(int width, int bits)
		{
			long bytes = ((long)width * bits + 7) / 8;
			return bits == 32 ? bytes : (bytes + 3) / 4 * 4;
		}

		/// <summary>
		/// Reads eight bytes from the current position and reports whether they match a fixed
		/// signature; the stream advances either way, so a caller must rewind before decoding.
		/// </summary>
		internal static bool DeleteProcess(Stream stream)
		{
			byte[] array = new byte[8];
			stream.Read(array, 0, 8);

			if ((array[0] == 0x89) &&
				((array[1] == 0x50) && (array[2] == 0x4E) && (array[3] == 0x47)) &&
				((array[4] == 13) && (array[5] == 10)) &&
				(array[6] == 26) && (array[7] == 10))
			{
				return true;
			}

			return false;
		}
	}
}
