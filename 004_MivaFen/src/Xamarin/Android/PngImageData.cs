/*
 * Converts a PNG file into a PDF image stream. Load must run first: it checks the signature, walks
 * the chunks, keeps the IHDR fields and the PLTE and tRNS bytes, and appends every IDAT payload to
 * imageData. Except in one RGB case, Load then runs that data through the Filter helpers with a
 * predictor dictionary. CreateImageStream builds the image dictionary from those fields and picks
 * the colour space by colour type. It splits alpha out of types 4 and 6 through SplitAlpha, or
 * maps palette indices through tRNS, and attaches any non-empty alpha bytes as an 8-bit DeviceGray
 * soft mask.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Represenets contents of PNG file IDAT chunk data stream.
	/// </summary>
	class PngImageData
	{
		internal PngImageData()
		{
			imageData = new PdfBlockStream();
		}

		/// <summary>
		/// Reads the PNG chunks from the stream and prepares the image data.
		/// </summary>
		/// <param name="inputStream">Stream with the PNG file.</param>
		/// <param name="hasAlphaChannel">PNG file contains alpha channel data which is opacity value.</param>
		internal void Load(Stream inputStream, bool hasAlphaChannel)
		{
			// header
			byte[] buffer = new byte[1024];

			// The eight-byte signature is consumed here, so chunk parsing starts right after it; a
			// mismatch throws before any chunk is read.
			if (!IsValidHeader(inputStream))
			{
				throw new PngDecodeException(FunctionResolver.OpenNode(27829));
			}

			// DecodeParms
			PdfCosDictionary decodeParms = new PdfCosDictionary();
			// In PDF decode parameters, Predictor 15 selects PNG row prediction, where each row
			// carries its own filter-type byte.
			decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
			// colors is the same object stored in decodeParms, so setting its Value from the IHDR
			// colour type updates the dictionary; an unlisted colour type keeps the default 3.
			PdfCosNumber colors = new PdfCosNumber(3);
			decodeParms[PdfNames.Colors] = colors;

			// image data
			Node reader = new Node(inputStream);

			int length = buffer.Length, read = 0, interlaceMethod = 0;
			bool loop = true;

			while (loop)
			{
				// length
				int chunkLength = reader.QuoteSolution();
				// type
				int chunkType = reader.QuoteSolution();

				// A zero chunk type is rejected with an exception instead of being skipped as an
				// unknown chunk.
				if (chunkType == 0) { throw new PngDecodeException(FunctionResolver.OpenNode(27912)); }

				// IEND ends the loop, so nothing after it in the stream is read.
				if (chunkType == PngChunkType.Iend)
				{
					loop = false;
				}
				else if (chunkType == PngChunkType.Ihdr || chunkType == PngChunkType.Plte || chunkType == PngChunkType.Idat || chunkType == PngChunkType.Trns)
				{
					switch (chunkType)
					{
						case PngChunkType.Ihdr:
							// IHDR fields are read in their fixed order; the compression and
							// filter method values are read only to move past them.
							width = reader.QuoteSolution();
							decodeParms[PdfNames.Columns] = new PdfCosNumber(width);

							height = reader.QuoteSolution();

							bitDepth = reader.EnableMenu();
							decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

							colorType = reader.EnableMenu();

							// Maps colour type to samples per pixel: gray and indexed 1, RGB 3,
							// gray+alpha 2, RGBA 4.
							switch (colorType)
							{
								case 0:
								case 3:
									colors.Value = 1;
									break;
								case 2:
									colors.Value = 3;
									break;
								case 4:
									colors.Value = 2;
									break;
								case 6:
									colors.Value = 4;
									break;
							}

							// compression method
							reader.EnableMenu();

							// filter method
							reader.EnableMenu();

							interlaceMethod = reader.EnableMenu();
							break;

						case PngChunkType.Plte:
							// Each PLTE chunk gets a new stream, so a later one replaces an
							// earlier one; at most chunkLength bytes are copied, in buffer-sized
							// pieces.
							palette = new PdfBlockStream();
							while (chunkLength > 0 && (read = inputStream.Read(buffer, 0, Math.Min(chunkLength, buffer.Length))) > 0)
							{
								palette.Write(buffer, 0, read);
								chunkLength -= read;
							}
							break;

						case PngChunkType.Idat:
							PdfBlockStream chunkData = new PdfBlockStream();

							// Unlike PLTE and tRNS, every IDAT read must return the full requested
							// size or the method throws; a 3000-byte chunk is read as 1024, 1024,
							// then 952 bytes.
							while (chunkLength > 0)
							{
								length = Math.Min(chunkLength, buffer.Length);
								read = inputStream.Read(buffer, 0, length);

								if (read != length)
								{
									throw new PngDecodeException(FunctionResolver.OpenNode(27989));
								}

								chunkData.Write(buffer, 0, length);
								chunkLength -= length;
							}

							// Appending each payload joins several IDAT chunks into one continuous
							// stream.
							chunkData.WriteTo(imageData);

							break;

						case PngChunkType.Trns:
							transparency = new PdfBlockStream();
							while (chunkLength > 0 && (read = inputStream.Read(buffer, 0, Math.Min(chunkLength, buffer.Length))) > 0)
							{
								transparency.Write(buffer, 0, read);
								chunkLength -= read;
							}

							break;
					}

					// seek CRC to next chunk
					inputStream.Seek(4, SeekOrigin.Current);
				}
				else
				{
					// skip unsupported chunk and its CRC
					inputStream.Seek(chunkLength + 4, SeekOrigin.Current);
				}
			}

			imageData.Position = 0;

			interlaced = interlaceMethod != 0;

			// Non-interlaced RGB loaded with hasAlphaChannel keeps the joined IDAT bytes
			// unchanged, because CreateImageStream embeds exactly that case with its own predictor
			// dictionary.
			if (interlaceMethod == 0)
			{
				if (colorType != 2 || !hasAlphaChannel)
				{
					// The NavigateRegistry result is held in buffer1 before imageData is emptied,
					// and SplitTextFile then writes back into imageData using decodeParms.
					PdfBlockStream buffer1 = Filter.NavigateRegistry(imageData);
					imageData.SetLength(0, false);
					Filter.SplitTextFile(buffer1, decodeParms, imageData, true);
				}
			}
			else
			{
					// interlace 1 reorders pixels.
					PdfBlockStream deinterlacedData = Filter.NavigateRegistry(imageData);
					imageData.SetLength(0, false);
					// bytesPerComponent gets the pixel size rounded up to whole bytes: 8-bit RGBA
					// gives (8*4+7)/8 = 4, and 1-bit gray gives (1+7)/8 = 1.
					int bytesPerComponent = (bitDepth * (int)colors.Value + 7) / 8;

					PdfBlockStream uncompressed = Filter.OpenTreeNode(deinterlacedData, width, height, bitDepth, bytesPerComponent, imageData);
				}
		}

		/// <summary>
		/// Returns MivaFen.Core.Cos.PdfCosStream for this instance.
		/// </summary>
		/// <param name="hasAlphaChannel">PNG file contains oppacity data.</param>
		/// <returns>Image data stream with soft mask when transparency data exists.</returns>
		internal PdfCosStream CreateImageStream(bool hasAlphaChannel)
		{
			// initialize object stream
			PdfCosStream objectStream = new PdfCosStream();

			// required
			objectStream[PdfNames.Subtype] = PdfNames.Image;
			// Relies on Load having set width, height, bitDepth and colorType; before Load they
			// are all 0.
			objectStream[PdfNames.Width] = new PdfCosNumber(width);
			objectStream[PdfNames.Height] = new PdfCosNumber(height);
			objectStream[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

			// set color space
			imageData.Position = 0;

			// processing collects one alpha byte per pixel for the soft mask; it stays null for
			// colour types 0 and 2 and for palette images without tRNS.
			PdfBlockStream processing = null;

			switch (colorType)
			{
				case 0:
					objectStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;

				case 2:
					objectStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;

				case 3:
					PdfCosStream lookup = new PdfCosStream();
					lookup.InternalStream = Filter.RemoveStream(palette);
					lookup[PdfNames.Filter] = PdfNames.FlateDecode;
					PdfCosArray indexed = new PdfCosArray();
					indexed.Add(PdfNames.Indexed);
					indexed.Add(PdfNames.DeviceRGB);
					// In an Indexed colour space hival is the highest index, so a 48-byte palette
					// of 16 RGB entries gives 48/3 - 1 = 15.
					indexed.Add(new PdfCosNumber(palette.Length / 3 - 1));
					indexed.Add(lookup);

					objectStream[PdfNames.ColorSpace] = indexed;

					// alpha channel.
					if (transparency != null)
					{
						processing = new PdfBlockStream();
						byte[] alpha = transparency.ToArray();
						int alphaLength, odd;

						// Only 4-bit and 8-bit indices are mapped; at other depths processing
						// stays empty and no soft mask is attached.
						switch (bitDepth)
						{
							case 4:
								// Each byte holds two 4-bit indices, high nibble first; for width
								// 5 a row reads two full bytes plus one byte whose high nibble is
								// the fifth pixel, giving 5 alpha bytes.
								alphaLength = width / 2;
								odd = width % 2 == 1 ? 1 : 0;

								for (int k = 0; k < height; k++)
								{
									for (int i = 0; i < alphaLength; i++)
									{
										int pixel = imageData.ReadByte();
										int index = (pixel >> 4) & 0x0f;
										// An index with no tRNS entry gets 255, fully opaque, as
										// PNG specifies for a short tRNS list.
										if (index < alpha.Length && index >= 0)
										{
											processing.WriteByte(alpha[index]);
										}
										else
										{
											processing.WriteByte(255);
										}

										index = pixel & 0x0f;
										if (index < alpha.Length && index >= 0)
										{
											processing.WriteByte(alpha[index]);
										}
										else
										{
											processing.WriteByte(255);
										}
									}

									if (odd != 0)
									{
										int lastPixel = imageData.ReadByte();
										int index = (lastPixel >> 4) & 0x0f;

										if (index < alpha.Length && index >= 0)
										{
											processing.WriteByte(alpha[index]);
										}
										else
										{
											processing.WriteByte(255);
										}
									}
								}

								break;

							case 8:
								// At 8 bits each byte is one palette index, so width*height bytes
								// map one-to-one to alpha bytes.
								for (int i = 0; i < width * height; i++)
								{
									int index = imageData.ReadByte();
									if (index < alpha.Length && index >= 0)
									{
										processing.WriteByte(alpha[index]);
									}
									else
									{
										processing.WriteByte(255);
									}
								}

								break;
						}

						// Both streams are rewound: processing for the soft mask, and imageData
						// for Filter.RemoveStream.
						processing.Position = 0;

						imageData.Position = 0;
					}

					break;

				case 4:
					processing = new PdfBlockStream();
					// SplitAlpha replaces the imageData field with colour-only bytes and sends the
					// alpha bytes to processing.
					imageData = SplitAlpha(imageData, processing);
					objectStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;

				case 6:
					processing = new PdfBlockStream();
					imageData = SplitAlpha(imageData, processing);
					objectStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
			}

			objectStream[PdfNames.Filter] = PdfNames.FlateDecode;

			if (colorType == 2 && hasAlphaChannel && !interlaced) // color type 2 keeps the compressed data and describes the predictor.
			{
				// Rebuilds the predictor dictionary from Load, because this data skipped
				// processing there.
				PdfCosDictionary decodeParms = new PdfCosDictionary();
				decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
				decodeParms[PdfNames.Colors] = new PdfCosNumber(3);
				decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
				decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
				objectStream[PdfNames.DecodeParms] = decodeParms;
				objectStream.InternalStream = imageData;
			}
			else
			{
				objectStream.InternalStream = Filter.RemoveStream(imageData);
			}

			// set smask
			if (processing != null)
			{
				// An empty processing stream adds no SMask; it is empty when SplitAlpha found only
				// 255 or when the palette bit depth is not mapped.
				if (processing.Length > 0)
				{
					PdfCosStream soft = new PdfCosStream();
					soft[PdfNames.Width] = new PdfCosNumber(width);
					soft[PdfNames.Height] = new PdfCosNumber(height);
					// The soft mask is always 8-bit gray at the image's width and height, one byte
					// per pixel.
					soft[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
					soft[PdfNames.Filter] = PdfNames.FlateDecode;
					soft[PdfNames.Subtype] = PdfNames.Image;
					soft[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					soft.InternalStream = Filter.RemoveStream(processing);

					objectStream[PdfNames.SMask] = soft;
				}
			}

			return objectStream;
		}

		/// <summary>
		/// Removes alpha channgel from filtered image data.
		/// </summary>
		/// <param name="inputStream">Image data with alpha channel.</param>
		/// <param name="outputStream">Stream that receives alpha values.</param>
		/// <returns>Image data without alpha channel.</returns>
		private PdfBlockStream SplitAlpha(Stream inputStream, Stream outputStream)
		{
			// https://www.w3.org/TR/png/
			PdfBlockStream tempStream = new PdfBlockStream();

			// does alpha contains values (odler png standards can contain white as alpha value)
			bool hasAlpha = false;

			// Color types:
			// 0: Grayscale. Supported bit depths: 1, 2, 4, 8, and 16 bits
			// 2: RGB color. Supported bit depths: 8 and 16 bits
			// 4: Grayscale and alpha. Supported bit depths: 8 and 16 bits
			// 6: RGB color and alpha. Supported bit depths: 8 and 16 bits
			int scanLength = colorType == 4 ? 1 : 3; // color components per pixel.
			// Each read of scanLineWidth bytes is treated as one row; for colour type 6, width 10,
			// 8-bit, scanLineWidth is (3+1)*10*8/8 = 40 and scanLength1 is 30.
			int scanLineWidth = (scanLength + 1) * width * bitDepth / 8;
			int scanLength1 = scanLength * width * bitDepth / 8;
			byte[] buffer = new byte[scanLineWidth], buffer1 = new byte[scanLength1];
			byte alpha1, alpha2, alpha = 255;

			while (inputStream.Read(buffer, 0, buffer.Length) > 0)
			{
				for (int i = 0; i < width; i++)
				{
					// Copies each pixel's colour samples and drops its trailing alpha: at 8-bit
					// RGBA, pixel i moves bytes 4i..4i+2 to 3i..3i+2.
					Array.Copy(buffer, i * (scanLength + 1) * bitDepth / 8, buffer1, i * scanLength * bitDepth / 8, scanLength * bitDepth / 8);
				}
				// transparency.
				if (outputStream != null)
				{
					for (int i = 0; i < width; i++)
					{
						if (bitDepth == 8)
						{
							// Alpha is the sample after the colour samples: offset 4i+3 for 8-bit
							// RGBA, 2i+1 for 8-bit gray+alpha.
							alpha = buffer[i * (scanLength + 1) + scanLength];
						}
						else if (bitDepth == 16)
						{
							// With 16-bit samples alpha takes two bytes and only the first,
							// high-order byte goes to the mask; for 16-bit RGBA pixel i it sits at
							// 8i+6.
							alpha1 = buffer[i * (scanLength + 1) * 16 / 8 + scanLength * 16 / 8];
							alpha2 = buffer[i * (scanLength + 1) * 16 / 8 + scanLength * 16 / 8 + 1];
							alpha = alpha1;

						}

						outputStream.WriteByte(alpha);

						if (alpha != 255)
						{
							hasAlpha = true;
						}
					}
				}

				tempStream.Write(buffer1, 0, buffer1.Length);
			}

			// When every alpha byte is 255 the mask is emptied, so CreateImageStream attaches no
			// SMask.
			if (!hasAlpha) { outputStream.SetLength(0); } // if alpha is white, png has different flag.
			tempStream.Position = 0;

			return tempStream;
		}

		/// <summary>
		/// Checks if inputted stream contains valid PNG file header.
		/// </summary>
		/// <param name="inputStream">Input stream.</param>
		/// <returns>True if the header is valid.</returns>
		internal static bool IsValidHeader(Stream inputStream)
		{
			byte[] info = new byte[8];
			// Reads eight bytes and compares them with the fixed PNG signature; the stream stays
			// positioned after them whatever the result.
			int bytes = inputStream.Read(info, 0, 8);
			bool isValid = info[0] == 0x89 && info[1] == 0x50 && info[2] == 0x4e && info[3] == 0x47 && info[4] == 0x0d && info[5] == 0x0a &&
						 info[6] == 0x1a && info[7] == 0x0a;

			return isValid;
		}

# region PNG members

		/// <summary>
		/// Decoded image width.
		/// </summary>
		private int width;

		/// <summary>
		/// Decoded image hreight.
		/// </summary>
		private int height;

		/// <summary>
		/// Number of bits per component.
		/// </summary>
		private int bitDepth;

		/// <summary>
		/// Decoded image color type. For more info http://www.vias.org/pngexpert/gcolortypes.html.
		/// </summary>
		private int colorType;

		/// <summary>
		/// Palette data.
		/// </summary>
		private PdfBlockStream palette;

		/// <summary>
		/// Chunk of data that represents alpha values of the palette.
		/// </summary>
		private PdfBlockStream transparency;

		/// <summary>
		/// Image data.
		/// </summary>
		private PdfBlockStream imageData;

		/// <summary>
		/// True when the loaded image data was interlaced and is stored decompressed.
		/// </summary>
		private bool interlaced;

		#endregion
	}
}
