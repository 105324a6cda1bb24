/*
 * Turns a PNG byte stream into a PDF image stream object. DeleteView must run first: it checks the
 * signature, walks the chunks, keeps the header values in fields, keeps the palette and tRNS
 * bytes, and gathers all IDAT bytes into smaskData. Unless the image is non-interlaced truecolour
 * being passed through, DeleteView then rewrites smaskData through Filter calls. UncheckPartition
 * reads those fields and smaskData to build the image dictionary and a colour space (an Indexed
 * array for palette images). When some alpha is present, it also builds a separate 8-bit grey
 * soft-mask stream.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.IO;
using MivaFen.Imaging.Png;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Decodes png streams into pdf image streams.
	/// </summary>
	internal class DatabaseInvoker
	{
		private int width, height;
		/// <summary>
		/// dataList holds the raw PLTE bytes and transparencyData the raw tRNS bytes; each stays
		/// null when its chunk is absent. smaskData holds the image data and is replaced by a
		/// colour-only stream for the alpha colour types.
		/// </summary>
		private PdfBlockStream dataList, transparencyData, smaskData;
		private int bitDepth;
		/// <summary>
		/// PNG colour type as read from IHDR; the switches handle 0, 2, 3, 4 and 6.
		/// </summary>
		private int colorType;
		/// <summary>
		/// Set from IHDR and checked again in UncheckPartition to choose between pass-through and
		/// rewritten data.
		/// </summary>
		private bool interlaced;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		internal DatabaseInvoker()
		{
			// Created up front so every IDAT chunk can be appended to it.
			smaskData = new PdfBlockStream();
		}
	
		/// <summary>
		///  Reads png stream.
		/// </summary>
		/// <param name="stream">Stream to read from</param>
		internal void DeleteView(Stream stream, bool decodePng)
		{
			byte[] buffer = new byte[1024];
			// Consumes the first 8 bytes, so chunk reading below starts at the first chunk.
			if (!ConnectRegistry(stream))
				throw new PngDecodeException(PaneInfo.ReplaceView(27829)); //invalid png header

			// Predictor parameters filled in from IHDR and handed to Filter.ConnectRegistry after
			// the loop.
			PdfCosDictionary xdictionary = new PdfCosDictionary();
			xdictionary[PdfNames.Predictor] = new PdfCosNumber(15);
			// Kept as a reference so the IHDR case can update Colors in place; it stays 3 if no
			// colour type below matches.
			PdfCosNumber cosColorsValue = new PdfCosNumber(3);
			xdictionary[PdfNames.Colors] = cosColorsValue;

			ServerConverter png = new ServerConverter(stream);
			int count = buffer.Length;
			int read = 0;
			int interlaceMethod = 0;

			bool bLoopEnd = true;
			while (bLoopEnd)
			{
				int chunkLength = png.ToggleServer();
				int chunkType = png.ToggleServer();

				// A zero chunk type is taken as running out of data and aborts decoding.
				if (chunkType == 0)
					throw new PngDecodeException(PaneInfo.ReplaceView(27912)); //attempt to read beyond end of stream

				if (chunkType == 0x49454E44) //IEND chunk: end
				{
					bLoopEnd = false;
				}
				else
				{
					switch (chunkType)
					{
						case 0x49484452://IHDR chunk: image header
							{
								width = png.ToggleServer();
								xdictionary[PdfNames.Columns] = new PdfCosNumber(width);
								height = png.ToggleServer();
								bitDepth = png.ShowDisk();
								xdictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
								colorType = png.ShowDisk();
								// Colors counts samples per pixel: 1 for grey and palette indices,
								// 3 for RGB, 2 for grey with alpha, 4 for RGB with alpha.
								switch (colorType)
								{
									case 0: //grey scale
									case 3: //index color
										cosColorsValue.Value = 1;
										break;
									case 2: //rgb
										cosColorsValue.Value = 1 * 3;
										break;
									case 4: //grey scale with alpha
										cosColorsValue.Value = 1 * 2;
										break;
									case 6: //rgb with alpha
										cosColorsValue.Value = 3 + 1;
										break;
								}

								// Compression and filter method are read only to advance past
								// them; they are not used.
								int compressionMethod = png.ShowDisk();
								int filterMethod = png.ShowDisk();
								interlaceMethod = png.ShowDisk();
								interlaced = interlaceMethod != 0;
							}
							break;
						case 0x49444154://IDAT chunk: image data
							{
								PdfBlockStream ms = new PdfBlockStream();
								// Copies the chunk in pieces of at most 1024 bytes, and a short
								// read throws. Several IDAT chunks are appended to smaskData in
								// file order.
								while (chunkLength > 0)
								{
									count = Math.Min(chunkLength, buffer.Length);
									read = stream.Read(buffer, 0, count);

									if (read != count)
									{
										throw new PngDecodeException(PaneInfo.ReplaceView(27989)); //invalid png
									}

									ms.Write(buffer, 0, count);
									chunkLength -= count;
								}
								ms.WriteTo(smaskData);
							}
							break;
						// A later PLTE chunk replaces an earlier one; ReadChunkData stops quietly
						// on a short read rather than throwing.
						case 0x504C5445://PLTE chunk: palette
							dataList = new PdfBlockStream();
							ReadChunkData(stream, dataList, buffer, chunkLength);
							break;
						case 0x74524E53://tRNS chunk: transparency
							transparencyData = new PdfBlockStream();
							ReadChunkData(stream, transparencyData, buffer, chunkLength);
							break;
						default:
							{
								// skip chunk data and crc
								long skip = stream.Seek(chunkLength + 4, SeekOrigin.Current);
								// continue bypasses the shared CRC skip after the switch, because
								// the seek above already covered the 4 CRC bytes.
								continue;
							}
					}
					// skip crc
					long skipBytes = stream.Seek(4, SeekOrigin.Current);
				} 
			}

			// Rewinds the gathered data before Filter reads it.
			smaskData.Position = 0;
			if (interlaceMethod == 0)
			{
				// Non-interlaced truecolour with decodePng true is left as gathered, because
				// UncheckPartition then attaches matching DecodeParms. Every other non-interlaced
				// case goes through Filter.UncheckPartition and Filter.ConnectRegistry with
				// xdictionary, writing into the emptied smaskData.
				if (colorType != 2 || decodePng == false)
				{
					PdfBlockStream ms = Filter.UncheckPartition(smaskData);

					smaskData.SetLength(0, false);
					Filter.ConnectRegistry(ms, xdictionary, smaskData, true);
				}
			}
			else
			{
				PdfBlockStream ms = Filter.UncheckPartition(smaskData);
				smaskData.SetLength(0, false);
				// Bytes per pixel, rounded up: bitDepth 8 with Colors 3 gives (24 + 7) / 8 = 3;
				// bitDepth 1 grey gives 1.
				int scanLineLength = (bitDepth * (int)cosColorsValue.Value + 7) / 8;
				PdfBlockStream decompressed = Filter.ExitDomain(ms, width, height, bitDepth, scanLineLength, smaskData);
			}
		}

		/// <summary>
		/// Gets an image from a png stream
		/// </summary>
		/// <returns>Image</returns>
		internal PdfCosStream UncheckPartition(bool decodePngg)
		{
			// Relies on the fields DeleteView set, so it must be called after it.
			PdfCosStream imgStream = new PdfCosStream();
			imgStream[PdfNames.Subtype] = PdfNames.Image;
			imgStream[PdfNames.Width] = new PdfCosNumber(width);
			imgStream[PdfNames.Height] = new PdfCosNumber(height);
			imgStream[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
			smaskData.Position = 0;

			PdfBlockStream mask = null;

			switch (colorType)
			{
				case 0: //grey scale
					imgStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 2: //rgb
					imgStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 3: //index color
					PdfCosStream indexDataStream = new PdfCosStream();
					indexDataStream.InternalStream = Filter.UnregisterView(dataList);
					indexDataStream[PdfNames.Filter] = PdfNames.FlateDecode;

					PdfCosArray indexPalette = new PdfCosArray();
					indexPalette.Add(PdfNames.Indexed);
					indexPalette.Add(PdfNames.DeviceRGB);
					// The highest palette index is the entry count minus one: 768 palette bytes
					// are 256 RGB entries, giving 255.
					indexPalette.Add(new PdfCosNumber((dataList.Length / 3) - 1));
					indexPalette.Add(indexDataStream);
					imgStream[PdfNames.ColorSpace] = indexPalette;

					//if index color and bitDepth = 4, we need to rearrange the indices...handle this case differently as it is quite specific, 
					//all other cases are handled as being the same.

					if (transparencyData != null)
					{
						// Builds one mask byte per pixel from the tRNS table. An index past the
						// end of the table gets 0xFF, which is fully opaque.
						mask = new PdfBlockStream();

						byte[] alphaData = transparencyData.ToArray();

						switch (bitDepth)
						{
							case 4:

								// Two pixels share a byte, high nibble first. For width 5,
								// maxBytes is 2 and oddWidth is true, so each row reads 3 bytes
								// and writes 5 mask bytes.
								int maxBytes = width / 2;
								bool oddWidth = false;

								if (width % 2 == 1)
								{
									oddWidth = true;
								}

								for (int h = 0; h < height; h++)
								{
									for (int w = 0; w < maxBytes; w++)
									{
										int pixels = smaskData.ReadByte();
										int index = (pixels >> 4) & 0xF;

										if (index >= 0 && index < alphaData.Length)
										{
											mask.WriteByte(alphaData[index]);
										}
										else
										{
											mask.WriteByte(0xFF);
										}

										index = pixels & 0xF;
										if (index >= 0 && index < alphaData.Length)
										{
											mask.WriteByte(alphaData[index]);
										}
										else
										{
											mask.WriteByte(0xFF);
										}
									}

									if (oddWidth == true)
									{
										// width is not divisible by 2, this means we need 1 more nibble	
										int pixels = smaskData.ReadByte();
										int index = (pixels >> 4) & 0xF;

										if (index >= 0 && index < alphaData.Length)
										{
											mask.WriteByte(alphaData[index]);
										}
										else
										{
											mask.WriteByte(0xFF);
										}
									}
								}

								break;
							case 8:
								// At 8 bits each byte is one index, so width * height bytes are
								// read.
								for (int h = 0; h < (width * height); h++)
								{
									int pixels = smaskData.ReadByte();

									if (pixels >= 0 && pixels < alphaData.Length)
									{
										mask.WriteByte(alphaData[pixels]);
									}
									else
									{
										mask.WriteByte(0xFF);
									}
								}
								break;
						}

						// Rewinds both streams so the mask and the image data are read from their
						// start below.
						mask.Position = 0;
						smaskData.Position = 0;
					}

					break;
				case 4: //grey scale with alpha
					mask = new PdfBlockStream();
					// smaskData becomes the colour-only stream, and the alpha bytes go to mask.
					smaskData = UnregisterView(smaskData, mask);
					imgStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 6: //rgb with alpha
					mask = new PdfBlockStream();
					smaskData = UnregisterView(smaskData, mask);
					imgStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
			}

			imgStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// Mirrors the pass-through case in DeleteView: the data still needs the predictor, so
			// DecodeParms repeat the values xdictionary held.
			if (colorType == 2 && decodePngg == true && !interlaced)
			{
				PdfCosDictionary decodeParms = new PdfCosDictionary();
				decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
				decodeParms[PdfNames.Colors] = new PdfCosNumber(3);
				decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
				decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
				imgStream[PdfNames.DecodeParms] = decodeParms;
				imgStream.InternalStream = smaskData;
			}
			else
			{
				imgStream.InternalStream = Filter.UnregisterView(smaskData);
			}

			if (mask != null)
			{
				// UnregisterView empties the mask when every alpha is 0xFF, so fully opaque images
				// get no SMask.
				if (mask.Length > 0)
				{
					PdfCosStream smaskStream = new PdfCosStream();

					smaskStream[PdfNames.Width] = new PdfCosNumber(width);
					smaskStream[PdfNames.Height] = new PdfCosNumber(height);
					smaskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
					smaskStream[PdfNames.Filter] = PdfNames.FlateDecode;
					smaskStream[PdfNames.Subtype] = PdfNames.Image;
					smaskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					smaskStream.InternalStream = Filter.UnregisterView(mask);

					imgStream[PdfNames.SMask] = smaskStream;
				}
			}

			return imgStream;
		}

		/// <summary>
		/// Copies up to chunkLength bytes from stream to target through buffer, stopping early if
		/// the stream ends.
		/// </summary>
		private static void ReadChunkData(Stream stream, Stream target, byte[] buffer, int chunkLength)
		{
			while (chunkLength > 0)
			{
				int read = stream.Read(buffer, 0, Math.Min(chunkLength, buffer.Length));
				if (read <= 0)
					break;
				target.Write(buffer, 0, read);
				chunkLength -= read;
			}
		}

		/// <summary>
		/// Splits interleaved colour-plus-alpha rows into a colour stream and one alpha byte per
		/// pixel in maskStream. For colorType 6, width 100 and bitDepth 8, decoerator is 400 and
		/// dataOffset is 300. Each 400-byte read copies 3 bytes per pixel from offset 4i to offset
		/// 3i.
		/// </summary>
		private PdfBlockStream UnregisterView(Stream dataStream, Stream maskStream)
		{
			PdfBlockStream ms = new PdfBlockStream();

			bool hasCompleteAlpha = false;

			int datalength = colorType == 4 ? 1 : 3;

			int decoerator = ((datalength + 1) * width * bitDepth) / 8;
			int dataOffset = (datalength * width * bitDepth) / 8;

			byte[] decodeBuffer = new byte[decoerator];
			byte[] dataBuffer = new byte[dataOffset];

			byte alphaValue;
			byte alphaComp = 0xFF;

			while (dataStream.Read(decodeBuffer, 0, decodeBuffer.Length) > 0)
			{
				for (int i = 0; i < width; i++)
				{
					Array.Copy(decodeBuffer, (i * (datalength + 1) * bitDepth) / 8, dataBuffer, (i * datalength * bitDepth) / 8, (datalength * bitDepth) / 8);
				}

				if (maskStream != null)
				{
					for (int i = 0; i < width; i++)
					{
						if (bitDepth == 8)
						{
							// At 8 bits the alpha sample follows the colour samples: offset 4i + 3
							// for RGBA, or 2i + 1 for grey.
							alphaValue = decodeBuffer[(i * (datalength + 1)) + datalength];
						}
						else if (bitDepth == 16)
						{
							// At 16 bits, for RGBA this is offset 8i + 6, the first (most
							// significant) byte of the alpha sample; only that byte is kept.
							byte alphaMostSignificantValue = decodeBuffer[(i * (datalength + 1) * 16) / 8 + datalength * 16 / 8];
							
							alphaValue = alphaMostSignificantValue;
						}
						else
						{
							alphaValue = 0xFF;
						}

						maskStream.WriteByte(alphaValue);

						// Records that at least one pixel is not fully opaque.
						if (alphaValue != alphaComp && hasCompleteAlpha == false)
						{
							hasCompleteAlpha = true;
						}
					}
				}

				ms.Write(dataBuffer, 0, dataBuffer.Length);
			}

			// An all-opaque image has its mask truncated, which UncheckPartition takes to mean no
			// soft mask.
			if (hasCompleteAlpha == false)
				maskStream.SetLength(0L);
			ms.Position = 0;
			return ms;
		}

		/// <summary>
		/// Check for png header in stream
		/// </summary>
		/// <param name="stream">The stream to check for png header.</param>
		/// <returns>true on valid header, false otherwise</returns>
		internal static bool ConnectRegistry(Stream stream)
		{
			// Reads exactly the 8 signature bytes, leaving the stream at the first chunk.
			byte[] signature = new byte[8];
			int read = stream.Read(signature, 0, 8);

			// PNG Signature must be 
			// 137 80 78 71 13 10 26 10

			if (signature[0] == 137 && signature[1] == 80 && signature[2] == 78 && signature[3] == 71
			    && signature[4] == 13 && signature[5] == 10 && signature[6] == 26 && signature[7] == 10)
			{
				return true;
			}
			else
				return false;
		}
	}
}
