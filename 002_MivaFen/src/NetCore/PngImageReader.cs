/*
 * Decodes a PNG file into a PDF image stream with an optional soft mask. Read checks the signature
 * and walks the chunks in order, keeping the IHDR header, PLTE palette and tRNS bytes and
 * appending each IDAT payload to imageData. It then inflates the joined data and passes it through
 * DecodePredictor, or through Deinterlace for interlaced images, back into imageData.
 * CreateImageStream, called after Read, maps the color type to a PDF color space. It builds
 * per-pixel alpha from tRNS for indexed images or with SplitAlpha for gray-alpha and RGBA, and
 * Flate-encodes the pixel and alpha data.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Decodes a PNG image into a PDF image object.
	/// </summary>
	internal class PngImageReader
	{
		private int width;
		private int height;
		private int bitDepth;
		/// <summary>
		/// PNG color type from IHDR; the code handles 0, 2, 3, 4 and 6.
		/// </summary>
		private int colorType;
		/// <summary>
		/// Raw PLTE bytes as RGB triples; null when no PLTE chunk was read.
		/// </summary>
		private PdfBlockStream palette;
		/// <summary>
		/// Raw tRNS bytes, used for indexed images as one alpha byte per palette index; null
		/// without a tRNS chunk.
		/// </summary>
		private PdfBlockStream transparency;
		/// <summary>
		/// Holds the joined IDAT data during Read, then is emptied and reused for the decoded pixel
		/// rows.
		/// </summary>
		private PdfBlockStream imageData;

		/// <summary>
		/// Initializes a new instance of the <see cref="PngImageReader"/> class.
		/// </summary>
		internal PngImageReader()
		{
			imageData = new PdfBlockStream();
		}

		/// <summary>
		/// Reads the PNG chunks from a stream and decodes the image data.
		/// </summary>
		/// <param name="input">Stream that holds the PNG data.</param>
		internal void Read(Stream input)
		{
			int size = 1024;
			byte[] buffer = new byte[size];

			// IsPng consumes the 8 signature bytes, leaving the stream at the first chunk's length
			// field.
			if (!IsPng(input))
			{
				throw new PngDecodeException("Invalid PNG image, unknown PNG signature.");
			}

			PdfCosDictionary dictionary = new PdfCosDictionary();

			// In PDF, Predictor 15 means PNG prediction with a filter type byte per row; together
			// with Colors, Columns and BitsPerComponent it tells DecodePredictor the row layout.
			// Colors starts at 3 and is overwritten from the IHDR color type.
			dictionary[PdfNames.Predictor] = new PdfCosNumber(15);

			PdfCosNumber number_of_rgb_colors = new PdfCosNumber(3);

			dictionary[PdfNames.Colors] = number_of_rgb_colors;

			BigEndianStreamReader reader = new BigEndianStreamReader(input);
			int bytes_to_read = size;
			int bytes_read = 0;
			int interlace_method = 0;
			bool loop = true;

			while (loop)
			{
				// Each chunk is a 4-byte big-endian length, a 4-byte type, length data bytes and a
				// 4-byte CRC.
				int length = reader.ReadInt32();
				int chunk_type = reader.ReadInt32();

				if (chunk_type == 0)
				{
					throw new PngDecodeException("Invalid PNG image, missing IEND chunk.");
				}

				switch (chunk_type)
				{
					case PngChunk.IHDR:

						width = reader.ReadInt32();

						dictionary[PdfNames.Columns] = new PdfCosNumber(width);

						height = reader.ReadInt32();

						bitDepth = reader.ReadByte();

						dictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

						colorType = reader.ReadByte();

						// Samples per pixel: gray and indexed 1, RGB 3, gray+alpha 2, RGBA 4;
						// other values leave Colors at 3.
						switch (colorType)
						{
							case 0:
							case 3:
								number_of_rgb_colors.Value = 1;
								break;
							case 2:
								number_of_rgb_colors.Value = 3;
								break;
							case 4:
								number_of_rgb_colors.Value = 2;
								break;
							case 6:
								number_of_rgb_colors.Value = 4;
								break;
						}

						// Reading these moves past all 13 IHDR bytes; only interlace_method is
						// used afterwards.
						int compression_method = reader.ReadByte();
						int filter_method = reader.ReadByte();
						interlace_method = reader.ReadByte();
						break;
					case PngChunk.PLTE:
						palette = new PdfBlockStream();

						// A short read is tolerated here: the loop stops at end of stream and
						// keeps what was read.
						while (length > 0)
						{
							bytes_to_read = Math.Min(length, buffer.Length);
							bytes_read = input.Read(buffer, 0, bytes_to_read);
							if (bytes_read <= 0)
							{
								break;
							}
							palette.Write(buffer, 0, bytes_read);
							length = length - bytes_read;
						}

						break;
					case PngChunk.IDAT:
						// IDAT data must be complete, so a short read throws; chunks are appended
						// in file order because the zlib stream may be split across several IDATs.
						PdfBlockStream chunk_data = new PdfBlockStream();

						while (length > 0)
						{
							bytes_to_read = Math.Min(length, buffer.Length);
							bytes_read = input.Read(buffer, 0, bytes_to_read);
							if (bytes_read != bytes_to_read)
							{
								throw new PngDecodeException("Invalid PNG image, missing chunk data.");
							}
							chunk_data.Write(buffer, 0, bytes_to_read);
							length = length - bytes_to_read;
						}

						chunk_data.WriteTo(imageData);

						break;
					case PngChunk.tRNS:
						transparency = new PdfBlockStream();

						while (length > 0)
						{
							bytes_to_read = Math.Min(length, buffer.Length);
							bytes_read = input.Read(buffer, 0, bytes_to_read);
							if (bytes_read <= 0)
							{
								break;
							}
							transparency.Write(buffer, 0, bytes_read);
							length = length - bytes_read;
						}

						break;
					case PngChunk.IEND:
						loop = false;
						// continue skips the CRC seek, and the loop condition then ends parsing,
						// leaving anything after IEND unread.
						continue;
					default:
                        
                        //unknown chunk, skip it
						long position = input.Seek(length + 4, SeekOrigin.Current);
						// Seeking length + 4 already moved past both the data and its CRC, so the
						// shared CRC skip below must not run again.
						continue;
				}

                //skip crc.
				long skipped_bytes = input.Seek(4, SeekOrigin.Current);
			}

			// End of stream. Now processing image data...
			imageData.Position = 0;

			// The joined IDAT data forms one zlib stream; after inflating, imageData is emptied
			// and becomes the destination for the decoded rows.
			PdfBlockStream stream = StreamFilters.FlateDecode(imageData);
			imageData.SetLength(0, false);

			if (interlace_method == 0)
			{
				StreamFilters.DecodePredictor(stream, dictionary, imageData);
			}
			else
			{
				// Bytes per pixel, rounded up: 16-bit RGB gives (16 * 3 + 7) / 8 = 6, and 1-bit
				// gray gives 1.
				int number_of_bytes_per_pixel = (bitDepth * (int)number_of_rgb_colors.Value + 7) / 8;

				StreamFilters.Deinterlace(stream, width, height, number_of_bytes_per_pixel, imageData);
			}
		}

		/// <summary>
		/// Gets a CosStream that encapsulates image.
		/// </summary>
		internal PdfCosStream CreateImageStream()
		{
			PdfCosStream stream = new PdfCosStream();

			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.Width] = new PdfCosNumber(width);
			stream[PdfNames.Height] = new PdfCosNumber(height);
			stream[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

			// Rewound because both the tRNS expansion and FlateEncode read imageData from the
			// start.
			imageData.Position = 0;

			PdfBlockStream decoded_alpha_data = null;
			int color_type = colorType;

			switch (color_type)
			{
				case 0:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 2:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 3:                    
                    //indexed image, the palette is stored as a lookup table.
					PdfCosStream table = new PdfCosStream();
					table.InternalStream = StreamFilters.FlateEncode(palette);
					table[PdfNames.Filter] = PdfNames.FlateDecode;
					PdfCosArray color_space = new PdfCosArray();

					color_space.Add(PdfNames.Indexed);
					color_space.Add(PdfNames.DeviceRGB);
					// Highest index: a 768-byte palette gives 255.
					color_space.Add(new PdfCosNumber(palette.Length / 3 - 1));
					color_space.Add(table);

					stream[PdfNames.ColorSpace] = color_space;

                    // tRNS gives the alpha of each palette index, and indices past its end count
                    // as opaque (255). The indices in imageData are expanded into one alpha byte
                    // per pixel for an 8-bit soft mask.
                    if (transparency != null)
                    {
                        decoded_alpha_data = new PdfBlockStream();

                        byte[] alpha_palette = transparency.ToArray();

                        switch (bitDepth)
                        {
                            case 1:
                            case 2:
                                // Each row begins on a fresh byte. With bitDepth 2 a byte holds
                                // four pixels, and pixel i0 is taken from shift 8 - 2 * (i0 + 1),
                                // that is 6, 4, 2 and 0, so the top bits come first. For width 5,
                                // the second byte of a row yields one pixel.
                                for (int row = 0; row < height; row++)
                                for (int index0 = 0; index0 < width; index0 = index0 + 8 / bitDepth)
                                {
                                    int packed_index = imageData.ReadByte();

                                    for (int i0 = 0; i0 < 8 / bitDepth && index0 + i0 < width; i0++)
                                    {
                                        int i = (packed_index >> (8 - bitDepth * (i0 + 1))) & ((1 << bitDepth) - 1);

                                        decoded_alpha_data.WriteByte(i < alpha_palette.Length ? alpha_palette[i] : (byte)255);
                                    }
                                }
                                break;
                            case 4:
                                // Two pixels per byte, high nibble first.
                                for (int row = 0; row < height; row++)
                                for (int index1 = 0; index1 < width; index1 = index1 + 2)
                                {
                                    int pair_index = imageData.ReadByte();

                                    int i1 = (pair_index >> 4) & 0x0F;

                                    if (i1 >= 0 && i1 < alpha_palette.Length)
                                    {
                                        decoded_alpha_data.WriteByte(alpha_palette[i1]);
                                    }
                                    else
                                    {
                                        decoded_alpha_data.WriteByte(255);
                                    }

                                    i1 = pair_index & 0x0F;

                                    // With an odd width, the low nibble of a row's last byte is
                                    // padding and produces no alpha byte.
                                    if (index1 + 1 >= width)
                                    {
                                    }
                                    else if (i1 >= 0 && i1 < alpha_palette.Length)
                                    {
                                        decoded_alpha_data.WriteByte(alpha_palette[i1]);
                                    }
                                    else
                                    {
                                        decoded_alpha_data.WriteByte(255);
                                    }
                                }
                                break;
                            case 8:
                                // 8-bit rows have no padding, so width * height bytes are read
                                // straight through.
                                for (int index2 = 0; index2 < width * height; index2++)
                                {
                                    int i2 = imageData.ReadByte();

                                    if (i2 >= 0 && i2 < alpha_palette.Length)
                                    {
                                        decoded_alpha_data.WriteByte(alpha_palette[i2]);
                                    }
                                    else
                                    {
                                        decoded_alpha_data.WriteByte(255);
                                    }
                                }
                                break;
                        }

                        decoded_alpha_data.Position = 0;
                        // Rewound again so the encoder below compresses the indices from the
                        // start.
                        imageData.Position = 0;
                    }
					break;
				case 4:
					decoded_alpha_data = new PdfBlockStream();
					// SplitAlpha fills decoded_alpha_data and returns a new stream of color
					// samples only, which replaces imageData.
					imageData = SplitAlpha(imageData, decoded_alpha_data);
					stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 6:
					decoded_alpha_data = new PdfBlockStream();
					imageData = SplitAlpha(imageData, decoded_alpha_data);

					stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
			}

			stream[PdfNames.Filter] = PdfNames.FlateDecode;
			stream.InternalStream = StreamFilters.FlateEncode(imageData);

			// An empty alpha stream, left when SplitAlpha finds every alpha at 255, means no SMask
			// is attached.
			if (decoded_alpha_data != null)
			{
				if (decoded_alpha_data.Length > 0)
				{
					PdfCosStream mask = new PdfCosStream();

					mask[PdfNames.Width] = new PdfCosNumber(width);
					mask[PdfNames.Height] = new PdfCosNumber(height);
					// Both alpha paths produce one byte per pixel; for 16-bit images only the high
					// byte of each alpha sample is kept.
					mask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
					mask[PdfNames.Filter] = PdfNames.FlateDecode;
					mask[PdfNames.Subtype] = PdfNames.Image;
					mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;

					mask.InternalStream = StreamFilters.FlateEncode(decoded_alpha_data);
					stream[PdfNames.SMask] = mask;
				}
			}

			return stream;
		}

		/// <summary>
		/// Works one row per read: buffer receives a row of interleaved color and alpha samples,
		/// each pixel's color bytes are copied into scanline, and one alpha byte per pixel is
		/// written. E.g. 8-bit RGBA at width 10 gives a 40-byte row in, 30 bytes out, with alpha at
		/// offsets 3, 7, 11 and so on.
		/// </summary>
		private PdfBlockStream SplitAlpha(Stream input_stream, Stream decoded_alpha_data)
		{
			PdfBlockStream processed_data = new PdfBlockStream();
			bool has_alpha = false;
			int number_of_colors = colorType == 4 ? 1 : 3;
			int number_of_pixel_bytes = (number_of_colors + 1) * width * bitDepth / 8;
			int number_of_bytes_read = number_of_colors * width * bitDepth / 8;
			byte[] buffer = new byte[number_of_pixel_bytes];
			byte[] scanline = new byte[number_of_bytes_read];
			byte alpha = 255;

			while (input_stream.Read(buffer, 0, buffer.Length) > 0)
			{
				for (int i = 0; i < width; ++i)
				{
                    // The per-pixel copy drops the alpha sample: the source stride is colors + 1
                    // samples, the destination stride is colors samples.
                    Array.Copy(buffer, i * (number_of_colors + 1) * bitDepth / 8, scanline, i * number_of_colors * bitDepth / 8, number_of_colors * bitDepth / 8);
				}

				if (decoded_alpha_data != null)
				{
					for (int i = 0; i < width; ++i)
					{
						switch (bitDepth)
						{
							case 8:
								alpha = buffer[i * (number_of_colors + 1) + number_of_colors];
								break;
							case 16:
								//the high byte of the big-endian 16-bit alpha value is used
								byte hi_byte = buffer[i * (number_of_colors + 1) * 16 / 8 + number_of_colors * 16 / 8];
								byte lo_byte = buffer[i * (number_of_colors + 1) * 16 / 8 + number_of_colors * 16 / 8 + 1];

								alpha = hi_byte;

								break;
						}

						decoded_alpha_data.WriteByte(alpha);

						// has_alpha records whether any pixel is not fully opaque.
						if (alpha != 255)
						{
							has_alpha = true;
						}
					}
				}

				processed_data.Write(scanline, 0, scanline.Length);
			}

			// For a fully opaque image the alpha stream is truncated to empty, so
			// CreateImageStream adds no soft mask.
			if (!has_alpha)
			{
				decoded_alpha_data.SetLength(0);
			}

			processed_data.Position = 0;

			return processed_data;
		}

		/// <summary>
		/// Determines whether a stream starts with the PNG signature.
		/// </summary>
		/// <param name="input">Stream that holds PNG data.</param>
		/// <returns>Returns true if the stream starts with the PNG signature.</returns>
		internal static bool IsPng(Stream input)
		{
			// Reads up to 8 bytes and advances the stream by what was read, whether or not the
			// signature matches.
			byte[] signature = new byte[8];
			int read = input.Read(signature, 0, 8);

			return (signature[0] == 0x89 && signature[1] == 0x50 && signature[2] == 0x4E && signature[3] == 0x47 && signature[4] == 0x0D && signature[5] == 0x0A && signature[6] == 0x1A && signature[7] == 0x0A);
		}
	}
}
