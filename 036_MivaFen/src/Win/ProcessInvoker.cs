/*
 * Reads one image in the GIF image descriptor layout from a stream and turns its LZW-coded color
 * indices into a PDF image stream with an indexed RGB color space. ClearEditor must run first: it
 * fills the size fields, palette, interlace flag and minimum code size, and collects the
 * compressed bytes into nameCollection. JoinActivity then calls BuildTextFile, which decodes those
 * bytes and restores row order for interlaced images. JoinActivity wraps the result with the
 * palette and an optional color-key mask.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
namespace MivaFen.Win
{
	internal class ProcessInvoker
	{
		private int versionAvailable;

		private int generator;

		private int parentCaption;

		private int handlerEnabled;

		private int urlInitialized;

		/// <summary>
		/// Palette as RGB triples; the constructor's value is kept unless the image flags carry
		/// their own table.
		/// </summary>
		private byte[] colorDisposed;

		private bool dataInitialized;

		/// <summary>
		/// LZW minimum code size from the stream, accepted only up to 11.
		/// </summary>
		private int firstAddress;

		/// <summary>
		/// Palette index masked out by JoinActivity; -1 means none.
		/// </summary>
		private int urlPosition;

		private PdfBlockStream nameCollection;

		internal int DeployAction
		{
			get
			{
				return parentCaption;
			}
		}

		internal int TestEmulator
		{
			get
			{
				return handlerEnabled;
			}
		}

		internal ProcessInvoker(int versionAvailable, int generator, byte[] parentCaption)
		{
			urlInitialized = versionAvailable;
			urlPosition = generator;
			colorDisposed = parentCaption;
			nameCollection = new PdfBlockStream();
		}

		internal bool ClearEditor(Stream versionAvailable)
		{
			PageHelper pageHelper = new PageHelper(versionAvailable);
			this.versionAvailable = pageHelper.IncreaseXmlFile();
			generator = pageHelper.IncreaseXmlFile();
			parentCaption = pageHelper.IncreaseXmlFile();
			handlerEnabled = pageHelper.IncreaseXmlFile();
			// Rejects negative sizes and any pixel count that would not fit in an int, since
			// BuildTextFile allocates width times height bytes.
			if (parentCaption < 0 || handlerEnabled < 0 || (long)parentCaption * handlerEnabled > int.MaxValue)
			{
				return false;
			}
			byte flags = (byte)pageHelper.OrderStub();
			bool hasPalette = (flags & 128) == 128;
			// The low three flag bits give the table size as a power of two: a value of 7 means 1
			// << 8, which is 256 entries and 768 bytes.
			int paletteSize = 1 << (flags & 7) + 1;
			if (hasPalette)
			{
				colorDisposed = new byte[3 * paletteSize];
			}
			dataInitialized = (flags & 64) == 64;
			if (hasPalette && versionAvailable.Read(colorDisposed, 0, colorDisposed.Length) != colorDisposed.Length)
			{
				return false;
			}
			firstAddress = versionAvailable.ReadByte();
			if (firstAddress == -1 || firstAddress > 11)
			{
				return false;
			}
			int blockSize = versionAvailable.ReadByte();
			// Data arrives in sub-blocks, each preceded by a length byte of at most 255; a zero
			// length or end of stream ends the data, while a short block fails the read.
			byte[] block = new byte[255];
			while (blockSize > 0)
			{
				if (versionAvailable.Read(block, 0, blockSize) == blockSize)
				{
					nameCollection.Write(block, 0, blockSize);
				}
				else
				{
					return false;
				}
				blockSize = versionAvailable.ReadByte();
			}
			nameCollection.Position = 0L;
			return true;
		}

		internal PdfCosStream JoinActivity(bool versionAvailable)
		{
			PdfCosStream pdfCosStream = new PdfCosStream();
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
			pdfCosStream[PdfNames.Width] = new PdfCosNumber(DeployAction);
			pdfCosStream[PdfNames.Height] = new PdfCosNumber(TestEmulator);
			pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
			pdfCosStream.InternalStream = Filter.FormatBookmark(BuildTextFile());
			// A two-element Mask with the same index as both minimum and maximum hides only pixels
			// of that palette index.
			if (urlPosition != -1)
			{
				PdfCosArray pdfCosArray = new PdfCosArray();
				pdfCosArray.Add(new PdfCosNumber(urlPosition));
				pdfCosArray.Add(new PdfCosNumber(urlPosition));
				pdfCosStream[PdfNames.Mask] = pdfCosArray;
			}
			PdfCosStream pdfCosStream2 = new PdfCosStream();
			pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
			pdfCosStream2.InternalStream = Filter.FormatBookmark(new MemoryStream(colorDisposed));
			PdfCosArray pdfCosArray2 = new PdfCosArray();
			pdfCosArray2.Add(PdfNames.Indexed);
			pdfCosArray2.Add(PdfNames.DeviceRGB);
			// The highest valid index is the entry count minus one, so a 768-byte palette gives
			// 255.
			pdfCosArray2.Add(new PdfCosNumber(colorDisposed.Length / 3 - 1));
			pdfCosArray2.Add(pdfCosStream2);
			pdfCosStream[PdfNames.ColorSpace] = pdfCosArray2;
			return pdfCosStream;
		}

		private PdfStream BuildTextFile()
		{
			PdfMemoryStream pdfMemoryStream = new PdfMemoryStream(parentCaption * handlerEnabled);
			int pixelCount = parentCaption * handlerEnabled;
			// Codes start one bit wider than the minimum size; with minimum size 2, clear is 4,
			// end is 5, new entries start at 6, and codes are read 3 bits at a time.
			int codeSize = firstAddress + 1;
			int clearCode = 1 << firstAddress;
			int endCode = clearCode + 1;
			int nextCode = endCode + 1;
			int code = -1;
			int oldCode = -1;
			int codeMask = (1 << codeSize) - 1;
			int bitCount = 0;
			int[] prefix = new int[4096];
			int[] suffix = new int[4096];
			int[] pixelStack = new int[4097];
			int stackTop = 0;
			int pixelIndex = 0;
			int bitBuffer = 0;
			int firstChar = 0;
			int inCode = -1;
			code = 0;
			while (code < clearCode)
			{
				prefix[code] = 0;
				suffix[code] = (byte)code;
				code++;
			}
			while (pixelIndex < pixelCount)
			{
				if (stackTop == 0)
				{
					if (bitCount < codeSize)
					{
						int nextByte = nameCollection.ReadByte();
						if (nextByte == -1)
						{
							break;
						}
						// Bytes are packed least significant bit first, with each new byte placed
						// above the bits still waiting.
						bitBuffer += nextByte << bitCount;
						bitCount += 8;
						continue;
					}
					code = bitBuffer & codeMask;
					bitBuffer >>= codeSize;
					bitCount -= codeSize;
					// An end code, or a code beyond the next free slot, stops decoding even if
					// fewer than width times height pixels were written.
					if (code > nextCode || code == endCode)
					{
						break;
					}
					if (code == clearCode)
					{
						codeSize = firstAddress + 1;
						codeMask = (1 << codeSize) - 1;
						nextCode = clearCode + 2;
						oldCode = -1;
						continue;
					}
					if (oldCode == -1)
					{
						pixelStack[stackTop++] = suffix[code];
						oldCode = code;
						firstChar = code;
						continue;
					}
					inCode = code;
					// A code equal to the next free slot is not in the table yet; its string is
					// the previous code's string followed by that string's first index.
					if (code == nextCode)
					{
						pixelStack[stackTop++] = (byte)firstChar;
						code = oldCode;
					}
					// Walking the prefix chain yields indices from last to first, so they are
					// pushed on a stack and popped one per loop pass to come out in order.
					while (code > clearCode)
					{
						pixelStack[stackTop++] = suffix[code];
						code = prefix[code];
					}
					firstChar = suffix[code];
					if (nextCode > 4096)
					{
						break;
					}
					pixelStack[stackTop++] = suffix[code];
					// The table holds at most 4096 entries, and code width grows by one bit each
					// time the next slot reaches the current mask plus one.
					if (nextCode < 4096)
					{
						prefix[nextCode] = oldCode;
						suffix[nextCode] = firstChar;
						nextCode++;
						if (nextCode == codeMask + 1 && nextCode < 4096)
						{
							codeSize++;
							codeMask = (1 << codeSize) - 1;
						}
					}
					oldCode = inCode;
				}
				stackTop--;
				pdfMemoryStream.WriteByte((byte)pixelStack[stackTop]);
			}
			// Interlaced rows arrive in four passes, listed below as start row and step pairs;
			// deinterlacing is skipped if decoding produced fewer than width times height bytes.
			if (dataInitialized && pdfMemoryStream.Buffer.Length >= pixelCount)
			{
				byte[] buffer = pdfMemoryStream.Buffer;
				byte[] deinterlaced = new byte[pixelCount];
				int[] passes = new int[]
				{
					0,
					8,
					4,
					8,
					2,
					4,
					1,
					2
				};
				int rowCount = 0;
				int sourceRow = 0;
				for (int i = 0; i < 4; i++)
				{
					// A pass holds ceil((height - start) / step) rows; for height 10 the passes
					// hold 2, 1, 2 and 5 rows, which add up to 10.
					rowCount = (handlerEnabled - passes[2 * i] + passes[2 * i + 1] - 1) / passes[2 * i + 1];
					pixelIndex = 0;
					while (pixelIndex < rowCount)
					{
						// Source rows are consumed in stream order, and each one is placed at row
						// start + step times its position within the pass.
						Buffer.BlockCopy(buffer, sourceRow * parentCaption, deinterlaced, (passes[2 * i] + passes[2 * i + 1] * pixelIndex) * parentCaption, parentCaption);
						sourceRow++;
						pixelIndex++;
					}
				}
				Buffer.BlockCopy(deinterlaced, 0, buffer, 0, pixelCount);
			}
			pdfMemoryStream.Position = 0L;
			return pdfMemoryStream;
		}
	}
}
