/*
 * Turns one GIF image descriptor and its LZW-compressed raster into a PDF indexed image. Read
 * parses the descriptor, the optional local color table and the data sub-blocks into imageData,
 * then rewinds that buffer. CreateImageStream then calls DecodeImageData, which expands the LZW
 * codes into one palette index byte per pixel and reorders interlaced rows. It wraps the result
 * with a Flate filter, an Indexed DeviceRGB color space built from colorTable, and an optional
 * color-key mask. Read must succeed before CreateImageStream, because decoding relies on
 * minimumCodeSize, width, height and the buffered data.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.NetCore
{
	internal class GifImage
	{
		private int left;
		private int top;
		private int width;
		private int height;
		private int colorResolution;
		/// <summary>
		/// Palette as consecutive RGB triples; it starts as the table passed to the constructor and
		/// is replaced when the descriptor carries a local table.
		/// </summary>
		private byte[] colorTable;
		private bool interlaced;

		private int minimumCodeSize;
		/// <summary>
		/// Palette index to render transparent, or -1 when there is none.
		/// </summary>
		private int transparentColorIndex;
		/// <summary>
		/// Concatenated payloads of the LZW sub-blocks, without their length bytes.
		/// </summary>
		private PdfBlockStream imageData;

		internal GifImage(int colorResolution, int transparentColorIndex, byte[] colorTable)
		{
			this.colorResolution = colorResolution;
			this.transparentColorIndex = transparentColorIndex;
			this.colorTable = colorTable;
			this.imageData = new PdfBlockStream();
		}

		internal int Width
		{
			get
			{
				return width;
			}
		}

		internal int Height
		{
			get
			{
				return height;
			}
		}

		internal bool Read(Stream input)
		{
			LittleEndianStreamReader reader = new LittleEndianStreamReader(input);

			left = reader.ReadUInt16();
			top = reader.ReadUInt16();
			width = reader.ReadUInt16();
			height = reader.ReadUInt16();
			byte packed_field = (byte)reader.ReadByte();
			bool has_local_color_table = (packed_field & 0x80) == 0x80;
			// The low three bits n give 2^(n+1) entries, e.g. n = 7 gives 256 entries and a
			// 768-byte table.
			int size_of_local_color_table = 1 << ((packed_field & 0x07) + 1);

			if (has_local_color_table)
			{
				colorTable = new byte[3 * size_of_local_color_table];
			}

			interlaced = (packed_field & 0x40) == 0x40;

			if (has_local_color_table)
			{
				if (input.Read(colorTable, 0, colorTable.Length) != colorTable.Length)
				{
					return false;
				}
			}

			minimumCodeSize = input.ReadByte();

			if (minimumCodeSize == -1)
			{
				return false;
			}

			int next;

			// Data arrives as sub-blocks, each prefixed by a length byte of 1 to 255, so the
			// 255-byte buffer always fits; a zero length, or -1 at end of stream, ends the loop.
			for (next = input.ReadByte(); next > 0; next = input.ReadByte())
			{
				byte[] data = new byte[255];

				if (input.Read(data, 0, next) == next)
				{
					imageData.Write(data, 0, next);
				}
				else
				{
					return false;
				}
			}

			// Rewound so DecodeImageData reads the codes from the first byte.
			imageData.Position = 0;

			return true;
		}

		internal PdfCosStream CreateImageStream(bool flag)
		{
			PdfCosStream image = new PdfCosStream();

			image[PdfNames.Filter] = PdfNames.FlateDecode;
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(Width);
			image[PdfNames.Height] = new PdfCosNumber(Height);
			image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			image.InternalStream = StreamFilters.FlateEncode(DecodeImageData());

			// A Mask array [t t] is a color-key mask: pixels whose index equals t are not painted.
			if (transparentColorIndex != -1)
			{
				PdfCosArray decode_array = new PdfCosArray();
				decode_array.Add(new PdfCosNumber(transparentColorIndex));
				decode_array.Add(new PdfCosNumber(transparentColorIndex));
				image[PdfNames.Mask] = decode_array;
			}

			PdfCosStream local_color_table = new PdfCosStream();
			local_color_table[PdfNames.Filter] = PdfNames.FlateDecode;
			local_color_table.InternalStream = StreamFilters.FlateEncode(new System.IO.MemoryStream(colorTable));

			PdfCosArray color_space = new PdfCosArray();

			color_space.Add(PdfNames.Indexed);
			color_space.Add(PdfNames.DeviceRGB);
			// Highest valid index, e.g. a 768-byte table gives 255.
			color_space.Add(new PdfCosNumber((long)colorTable.Length / 3 - 1));
			color_space.Add(local_color_table);

			image[PdfNames.ColorSpace] = color_space;

			return image;
		}

		/// <summary>
		/// Codes are read least-significant bit first from box_data, starting one bit wider than
		/// minimumCodeSize. prefix and suffix hold the string table, and each decoded string is
		/// pushed onto stack backwards. The stack is then popped one byte per outer iteration, so
		/// bytes come out in order until width * height bytes are written.
		/// </summary>
		private PdfStream DecodeImageData()
		{
			PdfMemoryStream uncompressed_stream = new PdfMemoryStream(width * height);

			int size = width * height;
			int index_bits = minimumCodeSize + 1;
			// With minimumCodeSize 2: clear_code is 4, eof_code is 5, the first free table entry
			// is 6, and codes start 3 bits wide (read_mask 7).
			int clear_code = 1 << minimumCodeSize;
			int eof_code = clear_code + 1;
			int next_free = eof_code + 1;

			// -1 means no code has been seen since the last clear, so the next code is output
			// directly without adding a table entry.
			int first_code = -1;

			int read_mask = (1 << index_bits) - 1;

			int bit_count = 0;

			int[] prefix = new int[4096];
			int[] suffix = new int[4096];

			int[] stack = new int[4097];
			int stack_index = 0;

			int stream_index = 0;

			int box_data = 0;

			int last_a = 0;

			int last_code = -1;

			int code;

			for (code = 0; code < clear_code; code++)
			{
				prefix[code] = 0;
				suffix[code] = (byte)code;
			}

			while (stream_index < size)
			{
				if (stack_index == 0)
				{
					if (bit_count < index_bits)
					{
						// Placing each new byte above the bits already held keeps the lowest bits
						// as the next code.
						box_data += imageData.ReadByte() << bit_count;
						bit_count += 8;
						continue;
					}

					code = box_data & read_mask;
					box_data >>= index_bits;
					bit_count -= index_bits;

					// A code beyond the next free entry cannot be decoded, so it stops decoding
					// just as the end code does.
					if ((code > next_free) || (code == eof_code))
					{
						break;
					}

					if (code == clear_code)
					{
						index_bits = minimumCodeSize + 1;
						read_mask = (1 << index_bits) - 1;
						next_free = clear_code + 2;
						first_code = -1;

						continue;
					}

					if (first_code == -1)
					{
						stack[stack_index++] = suffix[code];
						first_code = code;
						last_a = code;
						continue;
					}

					last_code = code;

					// The code is not yet in the table: its string is the previous string plus
					// that string's first byte, so that byte is pushed and decoding continues from
					// the previous code.
					if (code == next_free)
					{
						stack[stack_index++] = (byte)last_a;
						code = first_code;
					}

					// Follows prefix links back to a root code, pushing suffixes; root codes
					// (below clear_code) end the walk.
					while (code > clear_code)
					{
						stack[stack_index++] = suffix[code];
						code = prefix[code];
					}

					// last_a is the first byte of the string just decoded and becomes the suffix
					// of the new entry.
					last_a = suffix[code];

					stack[stack_index++] = suffix[code];

					// The table is capped at 4096 entries (12-bit codes); once it is full, no
					// entries are added and the width stops growing.
					if (next_free < 4096)
					{
						prefix[next_free] = first_code;
						suffix[next_free] = last_a;
						next_free++;
					}

					// The width grows when the next entry would not fit, e.g. at 3 bits, once
					// next_free reaches 8, codes become 4 bits wide.
					if (next_free == (read_mask + 1) && (next_free < 4096))
					{
						index_bits++;
						read_mask = (1 << index_bits) - 1;
					}

					first_code = last_code;
				}

				stack_index--;
				uncompressed_stream.WriteByte((byte)stack[stack_index]);
				stream_index++;
			}

			if (interlaced)
			{
				byte[] pixelData = uncompressed_stream.Buffer;
				byte[] interlacedData = new byte[size];

				// Read below as (start row, row step) pairs, one pair per pass.
				int[] pixmap = new int[]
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

				int[] verticalParams = new int[2] { 0, 0 };

				int row_count = 0;

				for (int pass = 0; pass < 4; pass++)
				{
					// Rows in this pass = ceil((height - start) / step), e.g. height 10 with start
					// 4 and step 8 gives (10 - 4 + 7) / 8 = 1 row.
					row_count = (height - pixmap[2 * pass] + pixmap[2 * pass + 1] - 1) / pixmap[2 * pass + 1];

					for (int i = 0; i < row_count; i++)
					{
						// Source rows are taken in stored order (verticalParams[0]) and placed at
						// start + step * i in display order.
						Buffer.BlockCopy(pixelData, verticalParams[0] * width, interlacedData, (pixmap[2 * pass] + (pixmap[2 * pass + 1] * i)) * width, width);
						verticalParams[0] = verticalParams[0] + 1;
					}
				}

				// Copies the reordered rows back so the returned stream carries display order.
				Buffer.BlockCopy(interlacedData, 0, pixelData, 0, size);
			}

			uncompressed_stream.Position = 0;

			return uncompressed_stream;
		}
	}
}
