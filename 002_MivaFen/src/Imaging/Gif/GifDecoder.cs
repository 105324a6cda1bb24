/*
 * Parses a GIF stream: after checking the signature, it reads the screen descriptor and the
 * optional global color table. It then loops over blocks by their introducer byte until the
 * trailer or end of stream. Each image block goes to a GifImage along with the color resolution,
 * the global table and any transparent index from a preceding Graphic Control Extension. Images
 * that read successfully are appended to Images, and other extensions are skipped sub-block by
 * sub-block.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using System.Collections.Generic;

namespace MivaFen.Imaging.Gif
{
	/// <summary>
	/// Decodes image in GIF format.
	/// </summary>
	public class GifDecoder
	{
		/// <summary>
		/// Scratch space for SkipSubBlocks; 1024 bytes exceeds the 255 that a one-byte sub-block
		/// length can request.
		/// </summary>
		byte[] buffer;
		LittleEndianStreamReader reader;
		int screen_width;
		int screen_height;
		byte[] global_color_table;
		byte number_of_color_resolution;
		List<GifImage> images;

		/// <summary>
		/// Initializes a new instance of <see cref="GifDecoder"/> class.
		/// </summary>
		public GifDecoder()
		{
			buffer = new byte[1024];
			images = new List<GifImage>();
		}

		internal List<GifImage> Images
		{
			get
			{
				return images;
			}
		}

		/// <summary>
		/// Decodes image data stream.
		/// </summary>
		/// <param name="input"><see cref="Stream"/>Decodes image data stream.</param>
		public void Decode(Stream input)
		{
			reader = new LittleEndianStreamReader(input);

			if (!IsGifFile(input))
			{
				throw new GifDecodeException("Invalif GIF signature");
			}

			// Must precede the color table read, because its packed field decides whether a table
			// follows and how large it is.
			ReadScreenDescriptor(reader);

			if (global_color_table != null)
			{
				if (input.Read(global_color_table, 0, global_color_table.Length) != global_color_table.Length)
				{
					throw new GifDecodeException("Invalid Global Color Table.");
				}
			}

			// A transparent index applies only to the next image: it is reset to -1 after each
			// image and by a Plain Text Extension.
			int transparent_color_index = -1;

			bool loop = true;

			while (loop)
			{
				int code = input.ReadByte();

				switch (code)
				{
					case 0x2C:
						GifImage image = new GifImage(number_of_color_resolution, transparent_color_index, global_color_table);

						// A false result stops decoding; images already added stay in the list.
						if (image.Read(input))
						{
							images.Add(image);
						}
						else
						{
							loop = false;
						}

						transparent_color_index = -1;
						break;
					case 0x21:
						code = input.ReadByte();

						switch (code)
						{
							case 0x01: //Plain Text Extension
								transparent_color_index = -1;
								SkipSubBlocks(input);
								break;
							case 0xF9: // Graphic Control Extension
								int extension_length = input.ReadByte();
								int packed_filed = input.ReadByte();
								int duration = input.ReadByte();
								int suplementary_extension_field = input.ReadByte();
								// The fifth byte read is kept as the transparent index, but only
								// when bit 0 of the packed field is set.
								transparent_color_index = input.ReadByte();

								if ((packed_filed & 0x01) != 0x01)
								{
									transparent_color_index = -1;
								}

								// Consumes the zero byte that ends the extension.
								input.ReadByte();
								break;
							case 0xFE: // Comment Extension
							case 0xFF: //Application Extension
							default:
								SkipSubBlocks(input);
								break;
						}
						break;
					// -1 is end of stream; a byte not matched by any case is ignored and the next
					// byte is read.
					case -1:
					case 0x3B:
						loop = false;
						break;
				}
			}
		}

		/// <summary>
		/// Determines whether a Stream specifies a GIF image.
		/// </summary>
		/// <param name="input">Stream.</param>
		/// <returns>Returns true if Stream that specifies the GIF image.</returns>
		internal static bool IsGifFile(Stream input)
		{
			byte[] header = new byte[6];

			input.Read(header, 0, 6);

			return (header[0] == 'G' && header[1] == 'I' && header[2] == 'F' && header[3] == '8' && (header[4] == '7' || (header[4] == '9' && header[5] == 'a')));
		}

		private void SkipSubBlocks(Stream input)
		{
			int size = input.ReadByte();
			// Each sub-block is a length byte followed by that many bytes; a zero length, end of
			// stream or a short read ends the walk.
			while (size > 0 && input.Read(buffer, 0, size) == size)
			{
				size = input.ReadByte();
			}
		}

		private void ReadScreenDescriptor(LittleEndianStreamReader reader)
		{
			screen_width = reader.ReadUInt16();
			screen_height = reader.ReadUInt16();
			byte packed_field = (byte)reader.ReadByte();

			bool has_global_color_map = (packed_field & 0x80) == 0x80;
			// The low three bits give the entry count as a power of two: 0x07 gives 1 << 8 = 256
			// entries, so a 768-byte table of RGB triples.
			int size_of_global_color_map = 1 << ((packed_field & 0x07) + 1);

			if (has_global_color_map)
			{
				global_color_table = new byte[3 * size_of_global_color_map];
			}

			// Bits 4 to 6 plus one, so a packed field of 0x70 gives 8.
			number_of_color_resolution = (byte)(((packed_field >> 4) & 0x07) + 1);

			int background_color = reader.ReadByte();
			int pixel_aspect_ratio = reader.ReadByte();
		}
	}
}
