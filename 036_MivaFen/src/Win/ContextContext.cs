/*
 * Parses one image block of an indexed-color image from a stream and builds a PDF image stream
 * with an Indexed DeviceRGB palette from it. ViewFunction must succeed first: it sets the size,
 * interlace flag, palette and minimum code size, and gathers the compressed sub-blocks into
 * imageData, rewound to position 0. ProcessTeltanex then calls UpdateBitmap to LZW-decode one
 * palette index per pixel, and passes pixels and palette through Filter.ConnectToolbox. The
 * palette given to the constructor is kept unless the block carries its own.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
	internal class ContextContext
	{
		#region Public methods

		/// <summary>
		/// A transparentIndex of -1 means no mask is written.
		/// </summary>
		internal ContextContext(int backgroundIndex, int transparentIndex, byte[] colorTable)
		{
			this.backgroundIndex = backgroundIndex;
			this.transparentIndex = transparentIndex;
			this.colorTable = colorTable;
			this.imageData = new PdfBlockStream();
		}

		internal int TestProcess
		{
			get { return this.width; }
		}

		internal int ExitStub
		{
			get { return this.height; }
		}

		internal bool ViewFunction(Stream activeMessage)
		{
			SelectionList list = new SelectionList(activeMessage);

			this.left = list.CheckPath();
			this.top = list.CheckPath();
			this.width = list.CheckPath();
			this.height = list.CheckPath();
			// UpdateBitmap allocates width*height bytes, so sizes whose product overflows int are
			// refused.
			if (this.width < 0 || this.height < 0 || (long)this.width * this.height > int.MaxValue)
			{
				return false;
			}

			byte flags = (byte)list.FindFunction();
			bool isCT = ((flags & 0x80) == 0x80);
			// Bit 0x80 says a block palette follows; the low three bits give its entry count as a
			// power of two, so 0x87 means 256 entries, 768 RGB bytes.
			int gctSize = 1 << ((flags & 0x7) + 1);

			if (isCT == true)
			{
				this.colorTable = new byte[3 * gctSize];
			}

			interlaced = ((flags & 0x40) == 0x40);

			if (isCT == true)
			{
				if (activeMessage.Read(this.colorTable, 0, this.colorTable.Length) != this.colorTable.Length)
				{
					return false;
				}
			}

			this.minimumCodeSize = activeMessage.ReadByte();
			// -1 means end of stream; above 11 is refused because the decoder's tables hold 4096
			// codes of at most 12 bits.
			if (this.minimumCodeSize == -1 || this.minimumCodeSize > 11)
			{
				return false;
			}

			// Sub-blocks are length-prefixed, up to 255 bytes; a zero length or -1 ends the loop,
			// and a short read fails the parse.
			int blockSize = activeMessage.ReadByte();
			byte[] emptyFontLetterBlock = new byte[255];
			while (blockSize > 0)
			{
				if (activeMessage.Read(emptyFontLetterBlock, 0, blockSize) == blockSize)
				{
					this.imageData.Write(emptyFontLetterBlock, 0, blockSize);
				}
				else
				{
					return false;
				}
				blockSize = activeMessage.ReadByte();
			}
			this.imageData.Position = 0;

			return true;
		}

		internal PdfCosStream ProcessTeltanex(bool activeMessage)
		{
			PdfCosStream image = new PdfCosStream();
			image[PdfNames.Filter] = PdfNames.FlateDecode;
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(this.TestProcess);
			image[PdfNames.Height] = new PdfCosNumber(this.ExitStub);
			image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			image.InternalStream = Filter.ConnectToolbox(this.UpdateBitmap());

			// The same index as minimum and maximum masks only pixels of that one palette entry.
			if (this.transparentIndex != -1)
			{
				PdfCosArray colorArray = new PdfCosArray();
				colorArray.Add(new PdfCosNumber(this.transparentIndex));
				colorArray.Add(new PdfCosNumber(this.transparentIndex));
				image[PdfNames.Mask] = colorArray;
			}

			PdfCosStream colorTableStream = new PdfCosStream();
			colorTableStream[PdfNames.Filter] = PdfNames.FlateDecode;
			colorTableStream.InternalStream = Filter.ConnectToolbox(new MemoryStream(this.colorTable));
			PdfCosArray colorSpaceArray = new PdfCosArray();
			colorSpaceArray.Add(PdfNames.Indexed);
			colorSpaceArray.Add(PdfNames.DeviceRGB);
			// Highest palette index: a 768-byte table gives 255.
			colorSpaceArray.Add(new PdfCosNumber((this.colorTable.Length / 3) - 1));
			colorSpaceArray.Add(colorTableStream);

			image[PdfNames.ColorSpace] = colorSpaceArray;

			return image;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Decodes LZW codes packed least significant bit first: codeTable holds each code's prefix
		/// code and suffix its last byte, a string is rebuilt backwards onto pixelStack and popped
		/// one pixel per pass. Stops after dataSize pixels, at the end code or at a code beyond
		/// nextCode.
		/// </summary>
		private PdfStream UpdateBitmap()
		{
			PdfMemoryStream decodedStream = new PdfMemoryStream((this.width * this.height));
			int dataSize = this.width * this.height;
			int[] codeTable = new int[1 << 12];
			int[] suffix = new int[1 << 12];
			int[] pixelStack = new int[(1 << 12) + 1];

			int inCode, InitCodeSize = this.minimumCodeSize + 1;
			// With minimumCodeSize 8: clear 256, end 257, first free code 258, 9-bit codes, mask
			// 511.
			int clearCode = (1 << this.minimumCodeSize);
			int endCode = (clearCode) + 1;
			int nextCode = endCode + 1;
			int oldCode = -1;
			int firstCode = 0;
			int codeMask = (1 << InitCodeSize) - 1;
			int bitPadding = 0;
			int prefix;

			for (inCode = 0; inCode < clearCode; inCode++)
			{
				codeTable[inCode] = 0;
				suffix[inCode] = (byte)inCode;
			}

			int datum = 0, pixelStackSize = 0, xPixelIndex = 0;

			while (xPixelIndex < dataSize)
			{
				if (pixelStackSize == 0)
				{
					if (bitPadding < InitCodeSize)
					{
						datum += (this.imageData.ReadByte() << bitPadding);
						bitPadding += 8;
						continue;
					}
					else
					{
						inCode = datum & codeMask;
						datum >>= InitCodeSize;
						bitPadding -= InitCodeSize;

						if (inCode > nextCode || inCode == endCode)
						{
							break;
						}

						if (inCode == clearCode)
						{
							InitCodeSize = this.minimumCodeSize + 1;
							codeMask = (1 << InitCodeSize) - 1;
							nextCode = clearCode + 2;
							oldCode = -1;
							continue;
						}
						if (oldCode == -1)
						{
							if (inCode >= nextCode)
							{
								break;
							}
							pixelStack[pixelStackSize++] = suffix[inCode];
							oldCode = inCode;
							firstCode = inCode;
							continue;
						}
						else
						{
							prefix = inCode;
						}
						// A code not yet in the table stands for the previous string plus that
						// string's first byte.
						if (inCode == nextCode)
						{
							pixelStack[pixelStackSize++] = (byte)firstCode;
							inCode = oldCode;
						}
						while (inCode > clearCode)
						{
							pixelStack[pixelStackSize++] = suffix[inCode];
							inCode = codeTable[inCode];
						}
						firstCode = suffix[inCode];
						pixelStack[pixelStackSize++] = suffix[inCode];

						// Width grows one bit when nextCode reaches 2^width, e.g. at 512 for 9
						// bits, never beyond 12 bits.
						if (nextCode < codeTable.Length)
						{
							codeTable[nextCode] = oldCode;
							suffix[nextCode] = firstCode;

							nextCode++;
							if (nextCode == codeMask + 1 && nextCode < 4096)
							{
								InitCodeSize++;
								codeMask = (1 << InitCodeSize) - 1;
							}
						}
						oldCode = prefix;
					}
				} // pixelStackSize == 0

				pixelStackSize--;
				decodedStream.WriteByte((byte)pixelStack[pixelStackSize]);
				xPixelIndex++;
			}

			if (this.interlaced == true)
			{
				byte[] tmpBuffer = decodedStream.Buffer;
				byte[] finalBuffer = new byte[dataSize];
				// Pairs of first row and row step for four passes: rows 0,8..., 4,12..., 2,6...,
				// then 1,3,5....
				int[] offsetTable = { 0, 8, 4, 8, 2, 4, 1, 2 };
				int srcRowOffset = 0;
				int destRowCount;
				for (int x = 0; x < 4; x++)
				{
					// Ceiling of (height - start) / step; for height 10 the passes take 2, 1, 2
					// and 5 rows.
					destRowCount = (this.ExitStub - offsetTable[2 * x] + offsetTable[2 * x + 1] - 1) / offsetTable[2 * x + 1];
					for (int y = 0; y < destRowCount; y++)
					{
						Buffer.BlockCopy(tmpBuffer, srcRowOffset * this.width, finalBuffer, (offsetTable[2 * x] + offsetTable[2 * x + 1] * y) * this.width, this.width);
						srcRowOffset++;
					}
				}
				// Copied back into the stream's own buffer so the returned stream holds the
				// reordered rows.
				Buffer.BlockCopy(finalBuffer, 0, tmpBuffer, 0, dataSize);
			}

			decodedStream.Position = 0;
			return decodedStream;
		}

		#endregion

		#region Private fields

		private int left;

		private int top;

		private int width;

		private int height;

		private int backgroundIndex;

		private byte[] colorTable;

		private bool interlaced;

		private int minimumCodeSize;

		private int transparentIndex;

		private PdfBlockStream imageData;

		#endregion
	}
}
