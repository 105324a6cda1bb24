/*
 * Reads one GIF image descriptor and its LZW-compressed pixel data from a stream, then turns it
 * into a PDF indexed-color image object. CheckActivator must run first: it fills the geometry,
 * flags and color table, and joins the data sub-blocks into imageData. ReduceMenu then calls
 * DecodeImageData, which LZW-decodes imageData into one palette index per pixel and undoes
 * interlacing. It pairs the result with the color table as an Indexed DeviceRGB color space.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
	class DeviceProvider
	{
		int left;
		int top;
		int width;
		int height;
		int option;
		/// <summary>
		/// Palette as packed RGB triples; it starts as the table given to the constructor and is
		/// replaced when the descriptor carries its own table.
		/// </summary>
		byte[] colorTable;
		bool interlaced;
		int minCodeSize;
		/// <summary>
		/// Palette index to mask out, or -1 for none.
		/// </summary>
		int transparentIndex;
		/// <summary>
		/// Holds the data sub-blocks joined end to end, without their length bytes, ready for
		/// DecodeImageData.
		/// </summary>
		PdfBlockStream imageData;

		internal DeviceProvider(int option, int transparentIndex, byte[] colorTable)
		{
			this.option = option;
			this.transparentIndex = transparentIndex;
			this.colorTable = colorTable;
			this.imageData = new PdfBlockStream();
		}

		internal int EnableForm => this.width;

		internal int NavigateNode => this.height;

		internal bool CheckActivator(Stream stream)
		{
			OutlineTable cb = new OutlineTable(stream);

			// The four descriptor values are read in this fixed order: left, top, width, height.
			this.left = cb.AttachServer();
			this.top = cb.AttachServer();
			this.width = cb.AttachServer();
			this.height = cb.AttachServer();

			// Packed flags byte: bit 0x80 marks a local color table, bit 0x40 marks interlacing,
			// and the low three bits give the table size.
			byte b = (byte)cb.BatchBuildAction();

			bool hasCT = (b & 0x80) == 0x80;

			// The table holds 2^(n+1) entries; for n = 7 that is 256 colors, so a 768-byte table
			// follows.
			int colorsCount = 1 << ((b & 7) + 1);

			if (hasCT) colorTable = new byte[3 * colorsCount];

			this.interlaced = (b & 0x40) == 0x40;

			if (hasCT && stream.Read(this.colorTable, 0, this.colorTable.Length) != this.colorTable.Length) return false;

			// The first data byte is the LZW minimum code size; a missing byte makes the method
			// return false.
			this.minCodeSize = stream.ReadByte();
			if (this.minCodeSize == -1) return false;

			// Data follows as length-prefixed sub-blocks of up to 255 bytes, ended by a zero
			// length or by end of stream, which ReadByte reports as -1.
			int blockSize = stream.ReadByte();

			byte[] block = new byte[255];

			while (blockSize > 0)
			{
				if (stream.Read(block, 0, blockSize) == blockSize)
				{
					this.imageData.Write(block, 0, blockSize);
				}
				else
				{
					// A short sub-block means the input is truncated.
					return false;
				}

				blockSize = stream.ReadByte();
			}

			// Rewound so DecodeImageData starts at the first code.
			this.imageData.Position = 0;

			return true;
		}

		internal PdfCosStream ReduceMenu(bool keepPredictorData)
		{
			PdfCosStream imageObject = new PdfCosStream();
			// Width and height come from the descriptor; each pixel is an 8-bit palette index.
			imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
			imageObject[PdfNames.Subtype] = PdfNames.Image;
			imageObject[PdfNames.Width] = new PdfCosNumber(this.EnableForm);
			imageObject[PdfNames.Height] = new PdfCosNumber(this.NavigateNode);
			imageObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			imageObject.InternalStream = Filter.OpenAddin(DecodeImageData());

			// Color-key mask: the range [i i] hides pixels whose index equals the transparent
			// index.
			if (this.transparentIndex != -1)
			{
				PdfCosArray maskArray = new PdfCosArray();
				maskArray.Add(new PdfCosNumber(this.transparentIndex));
				maskArray.Add(new PdfCosNumber(this.transparentIndex));
				imageObject[PdfNames.Mask] = maskArray;
			}

			PdfCosStream paletteStream = new PdfCosStream();
			paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
			paletteStream.InternalStream = Filter.OpenAddin(new MemoryStream(this.colorTable));

			PdfCosArray indexedArray = new PdfCosArray();
			indexedArray.Add(PdfNames.Indexed);
			indexedArray.Add(PdfNames.DeviceRGB);
			// Highest valid index: a 768-byte table gives 768 / 3 - 1 = 255.
			indexedArray.Add(new PdfCosNumber(this.colorTable.Length / 3 - 1));
			indexedArray.Add(paletteStream);

			imageObject[PdfNames.ColorSpace] = indexedArray;

			return imageObject;
		}

		/// <summary>
		/// Decodes variable-width LZW codes into width * height bytes, one palette index per pixel,
		/// stopping early at the end code or at an out-of-range code.
		/// </summary>
		PdfStream DecodeImageData()
		{
			PdfMemoryStream resultStream = new PdfMemoryStream(this.width * this.height);

			int pixelCount = this.width * this.height;

			int initCodeSize = this.minCodeSize + 1;

			// With a minimum code size of 8: clear code 256, end code 257, first free slot 258,
			// starting width 9 bits and mask 511.
			int clearCode = 1 << this.minCodeSize;

			int endOfInformationCode = clearCode + 1;

			int freeCode = endOfInformationCode + 1;

			int previousCode = -1;

			int codeMask = (1 << initCodeSize) - 1;

			int previousSize = 0;

			// Code table in prefix/suffix form, capped at 4096 entries (12-bit codes); the stack
			// receives each decoded string in reverse.
			int[] prefix = new int[4096];

			int[] suffix = new int[4096];

			int[] stack = new int[4097];

			int stackSize = 0;

			int nextByte = 0;

			int previousBits = 0;

			int currentCode = 0;

			int inCode = -1;

			int code;

			// Single-symbol codes map to themselves.
			for (code = 0; code < clearCode; code++)
			{
				prefix[code] = 0;

				suffix[code] = (byte)code;
			}

			while (nextByte < pixelCount)
			{

				// A new code is read only after the previous string has been fully emitted from
				// the stack.
				if (stackSize == 0)
				{
					if (previousSize < initCodeSize)
					{
						// Bits are packed least-significant first, so each new byte goes above the
						// bits already buffered.
						previousBits += this.imageData.ReadByte() << previousSize;

						previousSize += 8;

						continue;
					}

					code = previousBits & codeMask;

					previousBits >>= initCodeSize;

					previousSize -= initCodeSize;

					// A code beyond the next free slot cannot be valid, so it ends decoding just
					// like the end code.
					if (code > freeCode || code == endOfInformationCode) break;

					// The clear code resets width, mask and table fill; the next code is then
					// handled as a first code.
					if (code == clearCode)
					{
						initCodeSize = this.minCodeSize + 1;

						codeMask = (1 << initCodeSize) - 1;

						freeCode = clearCode + 2;

						previousCode = -1;

						continue;
					}

					if (previousCode == -1)
					{
						stack[stackSize++] = suffix[code];

						previousCode = code;

						currentCode = code;

						continue;
					}

					inCode = code;

					// A code equal to the next free slot is the string being defined now: the
					// previous string plus its own first symbol, which is pushed first here.
					if (code == freeCode)
					{
						stack[stackSize++] = (byte)currentCode;
						code = previousCode;
					}

					// Walks the prefix chain, pushing suffixes until a root symbol remains.
					while (code > clearCode)
					{
						stack[stackSize++] = suffix[code];

						code = prefix[code];
					}

					currentCode = suffix[code];

					stack[stackSize++] = suffix[code];

					// New entry = previous string + first symbol of the current string; once 4096
					// entries exist the table stops growing.
					if (freeCode < 4096)
					{
						prefix[freeCode] = previousCode;

						suffix[freeCode] = currentCode;

						freeCode++;
					}

					// The width grows by one bit when the free slot passes the mask; at 512 it
					// goes from 9 to 10 bits.
					if (freeCode == codeMask + 1 && freeCode < 4096)
					{
						initCodeSize++;

						codeMask = (1 << initCodeSize) - 1;
					}

					previousCode = inCode;
				}

				// Pops one symbol per pass of the outer loop, so output stops at exactly width *
				// height bytes.
				stackSize--;

				resultStream.WriteByte((byte)stack[stackSize]);

				nextByte++;
			}


			// Rows were stored by pass (every 8th row from 0, every 8th from 4, every 4th from 2,
			// every 2nd from 1); this moves them into display order.
			if (this.interlaced)
			{
				byte[] temp = resultStream.Buffer;
				byte[] newTemp = new byte[pixelCount];
				int[] pass = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };

				int found = 0;
				int row, rowCount;
				for (int p = 0; p < 4; p++)
				{

					// Rows in this pass, rounded up: for height 10 the passes hold 2, 1, 2 and 5
					// rows (0,8 / 4 / 2,6 / 1,3,5,7,9).
					rowCount = (this.height - pass[2 * p] + pass[(2 * p) + 1] - 1) / pass[(2 * p) + 1];

					for (int j = 0; j < rowCount; j++)
					{

						row = pass[2 * p] + (j * pass[(2 * p) + 1]);

						// found counts source rows in stored order; row is where that row belongs.
						Buffer.BlockCopy(temp, found * this.width, newTemp, row * this.width, this.width);

						++found;
					}
				}
				Buffer.BlockCopy(newTemp, 0, temp, 0, pixelCount);
			}

			resultStream.Position = 0;

			return resultStream;
		}
	}
}
