/*
 * Parses a GIF-style image descriptor and its LZW-compressed data sub-blocks from a stream. It
 * decodes them into one palette index byte per pixel and wraps the result as a PDF image stream
 * with an Indexed DeviceRGB color space. PackageCollection receives a starting palette at
 * construction. TestAssembly reads the descriptor, may replace that palette with a local one, and
 * buffers the raw code bytes in imageData. RegisterMemory later decodes those bytes through
 * ListCondition, so it depends on TestAssembly having returned true first.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
	internal class XmlFileAttribute
	{
		internal XmlFileAttribute()
		{
		}

		internal DirectoryManager ShowCondition
		{
			get
			{
				return directory;
			}
			set
			{
				directory = value;
			}
		}

		internal DomainType ProcessAssistant
		{
			get
			{
				return domainType;
			}
			set
			{
				domainType = value;
			}
		}

		internal uint PublishComponent
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}

		internal double BatchBuildPage
		{
			get
			{
				return scale;
			}
			set
			{
				scale = value;
			}
		}

		internal int SelectControl
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		private DirectoryManager directory;
		private DomainType domainType;
		private uint number;
		private double scale;
		private int index;
	}

	internal class BitmapHelper
	{
		/// <summary>
		/// Each tag packs four ASCII letters big-endian, with the first letter in the top byte,
		/// matching how PNG chunk types are laid out.
		/// </summary>
		internal const int logPosition = 'I' << 24 | 'H' << 16 | 'D' << 8 | 'R';

		internal const int managerInitialized = 'P' << 24 | 'L' << 16 | 'T' << 8 | 'E';

		internal const int pathHeader = 'I' << 24 | 'D' << 16 | 'A' << 8 | 'T';

		internal const int firstWindow = 'I' << 24 | 'E' << 16 | 'N' << 8 | 'D';

		internal const int lockMap = 't' << 24 | 'R' << 16 | 'N' << 8 | 'S';
	}

	internal class PackageCollection
	{
		internal PackageCollection(int headerValue, int transparentIndex, byte[] palette)
		{
			this.headerValue = headerValue;
			this.transparentIndex = transparentIndex;
			this.palette = palette;
			imageData = new PdfBlockStream();
		}

		internal int PrintDisk
		{
			get
			{
				return width;
			}
		}

		internal int DeployOutline
		{
			get
			{
				return height;
			}
		}

		internal bool TestAssembly(Stream stream)
		{
			ToolbarSerializer reader = new ToolbarSerializer(stream);
			left = reader.CopyAddin();
			top = reader.CopyAddin();
			width = reader.CopyAddin();
			height = reader.CopyAddin();
			// Bit 7 flags a local palette, and the low three bits n give 2^(n+1) entries; for
			// example, n=7 gives 256 entries, or 768 bytes.
			byte packedFields = (byte)reader.ProcessAssistant();
			bool hasLocalPalette = (packedFields & 128) == 128;
			int paletteSize = 1 << ((packedFields & 7) + 1);
			if (hasLocalPalette)
			{
				palette = new byte[3 * paletteSize];
			}

			// Bit 6 marks interlaced row order, which is undone at the end of ListCondition.
			interlaced = (packedFields & 64) == 64;
			if (hasLocalPalette && stream.Read(palette, 0, palette.Length) != palette.Length)
			{
				return false;
			}

			// The product is taken as long so the check itself cannot overflow, since width*height
			// later sizes int buffers.
			if (width < 0 || height < 0 || (long)width * height > int.MaxValue)
			{
				return false;
			}

			minCodeSize = stream.ReadByte();
			// Codes start at minCodeSize+1 bits, and the code tables hold 4096 entries, so larger
			// minimum sizes are rejected.
			if (minCodeSize == -1 || minCodeSize > 11)
			{
				return false;
			}

			// Each sub-block begins with a length byte of 1 to 255, and a zero length ends the
			// data; -1 at end of stream also stops the loop.
			int blockSize = stream.ReadByte();
			byte[] block = new byte[255];
			while (blockSize > 0)
			{
				if (stream.Read(block, 0, blockSize) == blockSize)
				{
					imageData.Write(block, 0, blockSize);
				}
				else
				{
					return false;
				}

				blockSize = stream.ReadByte();
			}

			// Rewinds so that ListCondition decodes from the first code byte.
			imageData.Position = 0;
			return true;
		}

		internal PdfCosStream RegisterMemory(bool reserved)
		{
			PdfCosStream image = new PdfCosStream();
			image[PdfNames.Filter] = PdfNames.FlateDecode;
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(PrintDisk);
			image[PdfNames.Height] = new PdfCosNumber(DeployOutline);
			image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			image.InternalStream = Filter.SelectControl(ListCondition());
			// A Mask array with equal minimum and maximum values keys out that single palette
			// index.
			if (transparentIndex != -1)
			{
				PdfCosArray mask = new PdfCosArray();
				mask.Add(new PdfCosNumber(transparentIndex));
				mask.Add(new PdfCosNumber(transparentIndex));
				image[PdfNames.Mask] = mask;
			}

			PdfCosStream paletteStream = new PdfCosStream();
			paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
			paletteStream.InternalStream = Filter.SelectControl(new MemoryStream(palette));
			PdfCosArray colorSpace = new PdfCosArray();
			colorSpace.Add(PdfNames.Indexed);
			colorSpace.Add(PdfNames.DeviceRGB);
			// The upper index is the entry count minus one; for example, a 768-byte palette gives
			// 255.
			colorSpace.Add(new PdfCosNumber((palette.Length / 3) - 1));
			colorSpace.Add(paletteStream);
			image[PdfNames.ColorSpace] = colorSpace;
			return image;
		}

		private PdfStream ListCondition()
		{
			PdfMemoryStream output = new PdfMemoryStream(width * height);
			int pixelCount = width * height;
			// For example, with minCodeSize 8 the clear code is 256, the end code is 257, the
			// first free entry is 258, and codes start at 9 bits.
			int codeSize = minCodeSize + 1;
			int clearCode = 1 << minCodeSize;
			int endCode = clearCode + 1;
			int available = endCode + 1;
			int code = -1;
			int oldCode = -1;
			int codeMask = (1 << codeSize) - 1;
			int bits = 0;
			int[] prefix = new int[4096];
			int[] suffix = new int[4096];
			int[] pixelStack = new int[4097];
			int stackTop = 0, pixelIndex = 0, datum = 0, first = 0, inCode = -1;
			// Root codes expand to their own byte value.
			for (code = 0; code < clearCode; code++)
			{
				prefix[code] = 0;
				suffix[code] = (byte)code;
			}

			while (pixelIndex < pixelCount)
			{
				// pixelStack holds a decoded string in reverse, and a new code is read only once
				// it is empty.
				if (stackTop == 0)
				{
					// Bits accumulate least significant first, one input byte at a time.
					if (bits < codeSize)
					{
						datum += imageData.ReadByte() << bits;
						bits += 8;
						continue;
					}

					code = datum & codeMask;
					datum >>= codeSize;
					bits -= codeSize;
					// A code beyond the next free entry, or the end code, stops decoding.
					if (code > available || code == endCode)
					{
						break;
					}

					if (code == clearCode)
					{
						codeSize = minCodeSize + 1;
						codeMask = (1 << codeSize) - 1;
						available = clearCode + 2;
						oldCode = -1;
						continue;
					}

					// The first code after a clear is emitted directly, because there is no
					// previous string to build a table entry from.
					if (oldCode == -1)
					{
						pixelStack[stackTop++] = suffix[code];
						oldCode = code;
						first = code;
						continue;
					}

					inCode = code;
					// A code equal to the next free entry is not in the table yet; its string is
					// oldCode's string followed by that string's first byte.
					if (code == available)
					{
						pixelStack[stackTop++] = (byte)first;
						code = oldCode;
					}

					// Walks the prefix chain, pushing suffixes, until only a root code remains.
					while (code > clearCode)
					{
						pixelStack[stackTop++] = suffix[code];
						code = prefix[code];
					}

					first = suffix[code];
					if (available >= 4096)
					{
						break;
					}

					pixelStack[stackTop++] = suffix[code];
					// The new entry is oldCode's string plus the first byte of the current string.
					prefix[available] = oldCode;
					suffix[available] = first;
					available++;
					// Widens codes when the next free entry no longer fits; for example, reaching
					// 512 with 9 bits moves to 10 bits, and width never exceeds 12 bits.
					if (available == codeMask + 1 && available < 4096)
					{
						codeSize++;
						codeMask = (1 << codeSize) - 1;
					}

					oldCode = inCode;
				}

				stackTop--;
				output.WriteByte((byte)pixelStack[stackTop]);
				pixelIndex++;
			}

			if (interlaced)
			{
				byte[] buffer = output.Buffer;
				byte[] result = new byte[pixelCount];
				// The pairs are (start row, step) for each pass: rows 0,8,16...; then 4,12...;
				// then 2,6...; then 1,3,5....
				int[] passes = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };
				int rowCount = 0, sourceRow = 0;
				for (int pass = 0; pass < 4; pass++)
				{
					// Computes the ceiling of (height-start)/step; for example, height 10 on pass
					// one gives (10+7)/8 = 2 rows, namely rows 0 and 8.
					rowCount = ((height - passes[2 * pass]) + passes[(2 * pass) + 1] - 1) / passes[(2 * pass) + 1];
					pixelIndex = 0;
					while (pixelIndex < rowCount)
					{
						// Decoded rows arrive in pass order, so sourceRow advances sequentially
						// while each row is placed at its real position.
						Buffer.BlockCopy(buffer, sourceRow * width, result, (passes[2 * pass] + (passes[(2 * pass) + 1] * pixelIndex)) * width, width);
						sourceRow++;
						pixelIndex++;
					}
				}

				// Writes the reordered rows back into output.Buffer before the stream is rewound
				// and returned.
				Buffer.BlockCopy(result, 0, buffer, 0, pixelCount);
			}

			output.Position = 0;
			return output;
		}

		private int left;
		private int top;
		private int width;
		private int height;
		private int headerValue;
		private byte[] palette;
		private bool interlaced;
		private int minCodeSize;
		private int transparentIndex;
		private PdfBlockStream imageData;
	}
}
