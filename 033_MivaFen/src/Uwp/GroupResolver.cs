/*
 * Decodes one GIF image block into a PDF image. SelectLine reads the image descriptor, an optional
 * color table and the LZW data sub-blocks from the stream into imageData. BatchBuildDrive then
 * decodes that data and wraps it as a Flate-compressed indexed image. SelectLine must run first,
 * because it sets the size, code size and interlace flag and rewinds the imageData that
 * DecodeImageData reads. The color table and transparent index come from the constructor unless
 * the descriptor supplies its own table.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Uwp
{
	// The gif image decoder.

	internal class GroupResolver
	{
		// The image left position.

		private int imageLeft;

		// The image top position.

		private int imageTop;

		// The image width.

		private int imageWidth;

		// The image height.

		private int imageHeight;

		private int controlData;

		// The color table.

		private byte[] colorTable;

		// The image data interlace flag.

		private bool interlaced;

		private int lzwMinimumCodeSize;

		private int transparentIndex;

		/// <summary>
		/// The compressed image data.
		/// </summary>
		private MivaFen.Core.PdfBlockStream imageData;

		// Constructor.

		internal GroupResolver(int controlData, int transparentIndex, byte[] colorTable)
		{
			this.controlData = controlData;
			this.transparentIndex = transparentIndex;
			this.colorTable = colorTable;
			this.imageData = new PdfBlockStream();
		}

		// Gets the image width.

		internal int ClearStub
		{
			get
			{ return this.imageWidth; }
		}

		// Gets the image height.

		internal int SelectBitmap
		{
			get
			{ return this.imageHeight; }
		}

		// Reads information.

		internal bool SelectLine(Stream stream)
		{
			DialogContext reader = new DialogContext(stream);

			this.imageLeft = reader.ToggleView();
			this.imageTop = reader.ToggleView();
			this.imageWidth = reader.ToggleView();
			this.imageHeight = reader.ToggleView();
			// The packed byte holds the table flag in bit 7, the interlace flag in bit 6 and the
			// table size in its low three bits.
			byte packed = (byte)reader.RebuildActivity();

			bool globalColorTableFlag = (packed & 128) == 128;
			// The size is 2^(n+1) entries, so n = 7 gives 256 entries and a 768-byte RGB table;
			// when the flag is clear, the table passed to the constructor stays in use.
			int colorTableSize = 1 << ((packed & 7) + 1);

			if (globalColorTableFlag)
			{
				this.colorTable = new byte[3 * colorTableSize];
			}

			this.interlaced = (packed & 64) == 64;

			if (globalColorTableFlag)
			{
				if (stream.Read(this.colorTable, 0, this.colorTable.Length) != this.colorTable.Length)
				{
					return false;
				}
			}

			// -1 means the stream ended before the code size byte.
			this.lzwMinimumCodeSize = stream.ReadByte();

			if (this.lzwMinimumCodeSize == -1)
			{
				return false;
			}

			// The data follows as sub-blocks, each led by a length byte of 1 to 255; a zero
			// length, or -1 at end of stream, stops the loop, so the 255-byte buffer always fits
			// one block.
			int size = stream.ReadByte();

			byte[] buffer = new byte[255];

			while (size > 0)
			{
				if (stream.Read(buffer, 0, size) == size)
				{
					this.imageData.Write(buffer, 0, size);
				}
				else
				{
					return false;
				}

				size = stream.ReadByte();
			}

			// Rewound so DecodeImageData reads the codes from the start.
			this.imageData.Position = 0;

			return true;
		}

		/// Deals with the image data.

		internal PdfCosStream BatchBuildDrive(bool named)
		{
			PdfCosStream cosStream = new PdfCosStream();

			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			cosStream[PdfNames.Subtype] = PdfNames.Image;
			cosStream[PdfNames.Width] = new PdfCosNumber(this.ClearStub);
			cosStream[PdfNames.Height] = new PdfCosNumber(this.SelectBitmap);
			cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			// Pixels come out as one palette index per byte, hence 8 bits per component.
			cosStream.InternalStream = Filter.Allocate(this.DecodeImageData());

			PdfCosStream maskStream;

			// -1 means no transparency; otherwise a color-key mask of [i i] hides every pixel with
			// that index.
			if (this.transparentIndex != -1)
			{
				PdfCosArray maskArray = new PdfCosArray();

				maskArray.Add(new PdfCosNumber(this.transparentIndex));
				maskArray.Add(new PdfCosNumber(this.transparentIndex));

				cosStream[PdfNames.Mask] = maskArray;
			}

			maskStream = new PdfCosStream();
			maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
			// maskStream holds the palette bytes, which serve below as the lookup table of the
			// Indexed color space.
			maskStream.InternalStream = Filter.Allocate(new MemoryStream(this.colorTable));

			PdfCosArray colorspaceArray = new PdfCosArray();

			colorspaceArray.Add(PdfNames.Indexed);
			colorspaceArray.Add(PdfNames.DeviceRGB);
			// The highest index is the entry count minus one, so a 768-byte table gives 255.
			colorspaceArray.Add(new PdfCosNumber(this.colorTable.Length / 3 - 1));
			colorspaceArray.Add(maskStream);

			cosStream[PdfNames.ColorSpace] = colorspaceArray;

			return cosStream;
		}

		/// Decodes the lzw compressed image data.

		private PdfStream DecodeImageData()
		{
			PdfMemoryStream stream = new PdfMemoryStream(this.imageWidth * this.imageHeight);

			int dataLength = this.imageWidth * this.imageHeight;

			// With a minimum code size of 8, clear is 256, end-of-information is 257, the first
			// free entry is 258, and codes start 9 bits wide with mask 511.
			int lzwBits = this.lzwMinimumCodeSize + 1;
			int clear = 1 << this.lzwMinimumCodeSize; ;
			int eoi = clear + 1;
			int entry = eoi + 1;
			int newCode, oldCode = -1;
			int mask = (1 << lzwBits) - 1;
			int bits = 0, i;

			// The tables hold at most 4096 entries (12-bit codes); each entry stores its prefix
			// code and last symbol, and pixelStack receives a string's bytes in reverse as the
			// chain is walked.
			int[] dictionaryCode = new int[4096];
			int[] dictionarySymbol = new int[4096];
			int[] pixelStack = new int[4097];

			int top = 0, dataIndex = 0, first = 0, code = 0, symbol;

			for (i = 0; i < clear; i++)
			{
				dictionaryCode[i] = 0;
				dictionarySymbol[i] = (byte)i;
			}

			// Stops after width*height pixels even if more codes remain; running out of data or
			// meeting a bad code breaks early and leaves the output shorter.
			while (dataIndex < dataLength)
			{
				// Codes are decoded only when the stack is empty; otherwise each pass pops one
				// pixel.
				if (top == 0)
				{
					if (bits < lzwBits)
					{
						int nextByte = this.imageData.ReadByte();

						if (nextByte == -1)
						{
							break;
						}

						// Bytes are packed least significant bit first, so each new byte goes
						// above the bits already held.
						code += nextByte << bits;
						bits += 8;
						continue;
					}

					newCode = code & mask;
					code >>= lzwBits;
					bits -= lzwBits;

					// A code above the next free entry cannot be valid, and end-of-information
					// ends decoding.
					if ((newCode > entry) || (newCode == eoi))
					{
						break;
					}

					// A clear code resets the code width and the next free entry; old entries are
					// overwritten as new ones are added.
					if (newCode == clear)
					{
						lzwBits = this.lzwMinimumCodeSize + 1;
						mask = (1 << lzwBits) - 1;
						entry = clear + 2;
						oldCode = -1;
						continue;
					}

					// The first code after a clear is a single root symbol and is output as is.
					if (oldCode == -1)
					{
						pixelStack[top++] = dictionarySymbol[newCode];
						oldCode = newCode;
						first = newCode;
						continue;
					}

					symbol = newCode;

					// A code equal to the next free entry is not yet defined: its string is the
					// previous string plus that string's first byte, so the first byte is pushed
					// and decoding continues from oldCode.
					if (newCode == entry)
					{
						pixelStack[top++] = (byte)first;
						newCode = oldCode;
					}

					// Walks the prefix chain down to a root code, pushing symbols in reverse so
					// that popping restores their order.
					while (newCode > clear)
					{
						pixelStack[top++] = dictionarySymbol[newCode];
						newCode = dictionaryCode[newCode];
					}

					first = dictionarySymbol[newCode];

					if (entry > 4096)
					{
						break;
					}

					pixelStack[top++] = dictionarySymbol[newCode];

					// The new entry is the previous string plus the first byte of the current one;
					// once 4096 entries exist, the table stops growing.
					if (entry < 4096)
					{
						dictionaryCode[entry] = oldCode;
						dictionarySymbol[entry] = first;
						entry++;
					}

					// The width grows when the next entry no longer fits, e.g. entry 512 at 9 bits
					// moves to 10 bits and mask 1023; it never exceeds 12 bits.
					if ((entry == (mask + 1)) && (entry < 4096))
					{
						lzwBits++;
						mask = (1 << lzwBits) - 1;
					}

					oldCode = symbol;
				}

				top--;
				stream.WriteByte((byte)pixelStack[top]);
				dataIndex++;
			}

			// Interlaced rows arrive in four passes: rows 0, 8, 16.., then 4, 12.., then 2, 6..,
			// then every odd row; each pair in interlaceRowsData is a start row and a step.
			if (this.interlaced)
			{

				byte[] streamData = stream.Buffer;

				byte[] initialData = new byte[dataLength];

				int[] interlaceRowsData = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };
				int rows = 0;
				int rowsIndex = 0;

				for (int passIndex = 0; passIndex < 4; passIndex++)
				{
					// Each pass holds ceil((height - start) / step) rows; for height 10 the passes
					// hold 2, 1, 2 and 5 rows.
					rows = (this.imageHeight - interlaceRowsData[2 * passIndex] + interlaceRowsData[2 * passIndex + 1] - 1) / interlaceRowsData[2 * passIndex + 1];

					for (dataIndex = 0; dataIndex < rows; dataIndex++)
					{
						// rowsIndex counts decoded rows in stored order, and each one goes to row
						// start + step*k of the final image.
						Buffer.BlockCopy(streamData, rowsIndex * this.imageWidth, initialData, (interlaceRowsData[2 * passIndex] + interlaceRowsData[2 * passIndex + 1] * dataIndex) * this.imageWidth, this.imageWidth);
						rowsIndex++;
					}
				}

				// The reordered rows are copied back over the array returned by stream.Buffer so
				// the returned stream yields them in display order.
				Buffer.BlockCopy(initialData, 0, streamData, 0, dataLength);
			}

			stream.Position = 0;
			return stream;
		}

	}
}
