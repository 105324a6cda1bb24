/*
 * Decodes one GIF image. DeleteOptions reads the image descriptor, an optional local color table
 * and the LZW data sub-blocks into m_imageData. LoadDevice turns these into a PDF image with an
 * indexed RGB color space, using UncompressLZW to expand the codes into one palette index per
 * pixel and to undo interlacing. DeleteOptions must succeed before LoadDevice, since it sets the
 * size and rewinds the buffered data.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Mac
{
	internal class ContextStream
	{
		private int m_left;
		private int m_top;
		private int m_width;
		private int m_height;
		private int m_numColors;

		private byte[] m_globalColorTable;
		private bool m_interlace;
		private int m_lzwMinCoceSize;
		private int m_bgColorIndex;
		private PdfBlockStream m_imageData;

		internal ContextStream(int numColors, int bgColorIndex, byte[] globalColorTable)
		{
			m_numColors = numColors;
			m_bgColorIndex = bgColorIndex;
			m_globalColorTable = globalColorTable;
			m_imageData = new PdfBlockStream();
		}

		internal int QuoteBookmark
		{
			get { return m_width; }
		}

		internal int EditDomain
		{
			get { return m_height; }
		}

		internal bool DeleteOptions(Stream stream)
		{
			var reader = new DirectoryInvoker(stream);

			//*************** Image Descriptor **************

			m_left = reader.PrintBookmark();
			m_top = reader.PrintBookmark();
			m_width = reader.PrintBookmark();
			m_height = reader.PrintBookmark();

			byte packedFields = (byte)reader.ReplaceDockingPane();

			bool localColorTableFlag = (packedFields & 0x80) == 0x80;

			// get the size - bit 0, 1, 2 
			int lctSize = 1 << ((packedFields & 0x07) + 1);

			// A local table replaces the global one given to the constructor. The bits 0-2 value v
			// gives 2^(v+1) entries, so v = 7 means 768 bytes.
			if (localColorTableFlag)
				m_globalColorTable = new byte[3 * lctSize];

			m_interlace = (packedFields & 0x40) == 0x40;

			//*************** Local color table **************
			if (localColorTableFlag)
			{
				if (stream.Read(m_globalColorTable, 0, m_globalColorTable.Length) != m_globalColorTable.Length)
					return false;
			}

			//************** TableBasedImageData **************
			m_lzwMinCoceSize = stream.ReadByte();
			if (m_lzwMinCoceSize == -1) return false;

			// The data follows as sub-blocks, each led by a length byte of at most 255. A zero
			// length, or -1 at end of stream, ends the loop, and a short block makes the method
			// return false.
			int dataSize = stream.ReadByte();
			byte[] buffer = new byte[255];

			while (dataSize > 0)
			{
				if (stream.Read(buffer, 0, dataSize) == dataSize)
					m_imageData.Write(buffer, 0, dataSize);
				else
					return false;

				dataSize = stream.ReadByte();
			}

			m_imageData.Position = 0;

			return true;
		}

		internal PdfCosStream LoadDevice(bool doNotMask)
		{
			var imageStream = new PdfCosStream();

			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.Width] = new PdfCosNumber(QuoteBookmark);
			imageStream[PdfNames.Height] = new PdfCosNumber(EditDomain);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			imageStream.InternalStream = Filter.DeleteProcess(UncompressLZW());

			// A background index other than -1 becomes a color-key mask that covers exactly that
			// one index.
			if (m_bgColorIndex != -1)
			{
				var maskArray = new PdfCosArray();
				maskArray.Add(new PdfCosNumber(m_bgColorIndex));
				maskArray.Add(new PdfCosNumber(m_bgColorIndex));
				imageStream[PdfNames.Mask] = maskArray;
			}

			var paletteStream = new PdfCosStream();
			paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
			paletteStream.InternalStream = Filter.DeleteProcess(new MemoryStream(m_globalColorTable));

			var pdfImageColorSpace = new PdfCosArray();
			pdfImageColorSpace.Add(PdfNames.Indexed);
			pdfImageColorSpace.Add(PdfNames.DeviceRGB);
			// The highest index is the palette size minus one, so 768 bytes give 255.
			pdfImageColorSpace.Add(new PdfCosNumber((m_globalColorTable.Length / 3) - 1));
			pdfImageColorSpace.Add(paletteStream);

			imageStream[PdfNames.ColorSpace] = pdfImageColorSpace;

			return imageStream;

		}


		/// <summary>
		/// Decodes variable-width LZW codes, packed low bit first, into one byte per pixel. Each
		/// string is pushed backwards onto outCodeList by walking prefix links, then popped one
		/// byte per loop pass. Decoding stops on the end code, on a code above the next free code,
		/// or when the table passes 4096 entries. With a minimum code size of 2, codes start 3 bits
		/// wide, the clear code is 4, the end code is 5 and the first free code is 6.
		/// </summary>
		private PdfStream UncompressLZW()
		{
			var stream = new PdfMemoryStream(m_height * m_width);

			int size = m_height * m_width;

			int L = this.m_lzwMinCoceSize + 1;       // starting code size
			int C = 1 << this.m_lzwMinCoceSize; // clear code
			int EOS = C + 1;    // end of stream
			int NC = C + 2;     // next code
			int old = -1;        // previous code

			int mask = (1 << L) - 1; // initial bit mask
			int c = 0;           // number of bits in the buffer
			int bits = 0;        // bit buffer
			int i;

			int[] prefix = new int[4096];
			int[] suffix = new int[4096];

			int datump = 0;
			int ch = 0;
			int start = 0;
			var outCodeList = new int[4097];

			i = 0;
			while (i < C)
			{
				prefix[i] = 0;
				suffix[i] = (byte)i;
				i++;
			}
			while (size > 0)
			{
				if (ch == 0)
				{
					if (c < L)
					{
						// A new byte is placed above the c bits still buffered.
						bits = bits + (m_imageData.ReadByte() << c);
						c = c + 8;
						continue;
					}
					i = bits & mask;
					bits = bits >> L;
					c = c - L;
					if (i > NC || i == EOS)
						break;
					if (i == C)
					{
						L = this.m_lzwMinCoceSize + 1;
						mask = (1 << L) - 1;
						NC = C + 2;
						old = -1;
						continue;
					}
					if (old == -1)
					{
						outCodeList[ch++] = suffix[i];
						old = i; ;
						start = i;
						continue;
					}
					datump = i;
					// A code equal to the next free code is not yet in the table; its string is
					// the previous string plus that string's first byte.
					if (i == NC)
					{
						outCodeList[ch++] = (byte)start;
						i = old;
					}
					while (i > C)
					{
						outCodeList[ch++] = suffix[i];
						i = prefix[i];
					}
					start = suffix[i];
					if (NC > 4096)
						break;
					outCodeList[ch++] = suffix[i];
					if (NC < 4096)
					{
						prefix[NC] = old;
						suffix[NC] = start;
						NC++;
					}
					// The code width grows by one bit once the table fills the current width, and
					// never goes past 12 bits.
					if (NC == mask + 1 && NC < 4096)
					{
						L++;
						mask = (1 << L) - 1;
					}
					old = datump; ;
				}
				ch--;
				stream.WriteByte((byte)outCodeList[ch]);
			}
			if (m_interlace)
			{
				// deinterlace, 4 passes 
				byte[] data2 = stream.Buffer;
				byte[] data1 = new byte[size];
				// deinterlace loop

				int[] pinterleaveoffsets = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };
				int pinterleaveincrements;
				int ppass = 0;
				int qpass = 0;

				for (ppass = 0; ppass < 4; ppass++)
				{
					// Passes use (start, step) pairs (0,8), (4,8), (2,4) and (1,2), with counts
					// rounded up. Ten rows give 2, 1, 2 and 5 rows, so stored rows go to rows 0
					// and 8, then 4, then 2 and 6, then 1, 3, 5, 7 and 9.
					pinterleaveincrements = (this.m_height - pinterleaveoffsets[2 * ppass] + pinterleaveoffsets[2 * ppass + 1] - 1) / pinterleaveoffsets[2 * ppass + 1];
					i = 0;
					while (i < pinterleaveincrements)
					{
						System.Buffer.BlockCopy(data2, qpass * m_width, data1, (pinterleaveoffsets[2 * ppass] + pinterleaveoffsets[2 * ppass + 1] * i) * m_width, m_width);
						qpass++;
						i++;
					}
				}
				// copy
				System.Buffer.BlockCopy(data1, 0, data2, 0, size);
			}
			stream.Position = 0;
			return stream;
		}


	}
}
