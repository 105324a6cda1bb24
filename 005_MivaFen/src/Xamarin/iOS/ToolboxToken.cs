/*
 * Reads a PNG file and builds a PDF image object from it. LoadDialog must run first: it checks the
 * signature and walks the chunks to collect the header fields, palette, transparency and joined
 * IDAT data. It then passes that data through the Filter helpers, unless the data can stay in PNG
 * predictor form. FindClient then maps the PNG color type to a PDF color space, splits or derives
 * an 8-bit soft mask for alpha or palette transparency, and attaches the image data. ExtractAlpha
 * and CopyChunkData support these two steps.
 */
using System;
using System.IO;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
	class ToolboxToken
	{
		int width;
		int height;
		int bitsPerComponent;
		int colorType;
		bool interlaced;
		/// <summary>
		/// Raw PLTE bytes as RGB triples; set only when the file has a palette chunk.
		/// </summary>
		PdfBlockStream palette;
		/// <summary>
		/// Raw tRNS bytes, one alpha value per palette entry for palette images; null when the
		/// chunk is absent.
		/// </summary>
		PdfBlockStream transparency;
		/// <summary>
		/// IDAT data joined in file order; after LoadDialog it holds either Filter output or, for
		/// non-interlaced RGB with keepPredictorData, the original compressed data.
		/// </summary>
		PdfBlockStream imageData;

		internal ToolboxToken()
		{
			this.imageData = new PdfBlockStream();
		}

		internal void LoadDialog(Stream stream, bool keepPredictorData)
		{
			// Shared scratch buffer for reading chunk data in pieces of up to 1024 bytes.
			byte[] array = new byte[1024];

			if (EnableForm(stream) == false) throw new Imaging.Png.PngDecodeException(PaneToken.SplitClient(27829));

			PdfCosDictionary parameters = new PdfCosDictionary();
			// Decode parameters for PNG predictors; Colors changes in place once IHDR gives the
			// color type, because the dictionary stores this same number object.
			parameters[PdfNames.Predictor] = new PdfCosNumber(15);

			PdfCosNumber colorsNumber = new PdfCosNumber(3);
			parameters[PdfNames.Colors] = colorsNumber;

			ServerStack reader = new ServerStack(stream);

			int size = array.Length;
			int count = 0;
			int interlaceMethod = 0;

			bool readNextChunk = true;

			while (readNextChunk)
			{
				// Each chunk starts with its data length, followed by its type code.
				int size1 = reader.EnableToolbar();

				int chunkType = reader.EnableToolbar();

				// A zero type is treated as corrupt input.
				if (chunkType == 0)
				{
					throw new Imaging.Png.PngDecodeException(PaneToken.SplitClient(27912));
				}

				// Only four chunk types are read; every other chunk is skipped together with its
				// CRC.
				if (chunkType == 0x49454E44) //IEND
				{
					readNextChunk = false;
				}
				else if (chunkType == 0x49484452 || chunkType == 0x504C5445 || chunkType == 0x74524E53 || chunkType == 0x49444154)
				{
					if (chunkType == 0x49484452) //IHDR
					{
						// IHDR fields in order: width, height, bit depth, color type, compression,
						// filter, interlace; together they use the chunk's 13 bytes, so only the
						// CRC remains.
						width = reader.EnableToolbar();
						parameters[PdfNames.Columns] = new PdfCosNumber(width);

						height = reader.EnableToolbar();

						this.bitsPerComponent = reader.BatchBuildAction();

						parameters[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);

						this.colorType = reader.BatchBuildAction();

						// Samples per pixel: gray and palette 1, RGB 3, gray+alpha 2, RGBA 4; any
						// other value keeps the default of 3.
						switch (this.colorType)
						{
							case 0:
							case 3:
								colorsNumber.Value = 1;
								break;
							case 2:
								colorsNumber.Value = 3;
								break;
							case 4:
								colorsNumber.Value = 2;
								break;
							case 6:
								colorsNumber.Value = 4;
								break;
						}

						reader.BatchBuildAction(); //compression

						reader.BatchBuildAction(); //filter

						interlaceMethod = reader.BatchBuildAction();
					}
					else if (chunkType == 0x504C5445) //PLTE
					{
						this.palette = new PdfBlockStream();
						CopyChunkData(stream, array, size1, this.palette);
					}
					else if (chunkType == 0x49444154) //IDAT
					{
						PdfBlockStream chunk = new PdfBlockStream();

						// Copies the chunk in buffer-sized pieces; a short read throws because the
						// data would be incomplete.
						while (size1 > 0)
						{
							size = Math.Min(size1, array.Length);
							count = stream.Read(array, 0, size);

							if (count != size) throw new Imaging.Png.PngDecodeException(PaneToken.SplitClient(27989));
							chunk.Write(array, 0, size);
							size1 -= size;
						}

						// Appended to imageData because the compressed stream may be split over
						// several IDAT chunks.
						chunk.WriteTo(this.imageData);
					}
					else if (chunkType == 0x74524E53) //transparency
					{
						this.transparency = new PdfBlockStream();
						CopyChunkData(stream, array, size1, this.transparency);
					}

					// A handled chunk's data has already been consumed, so only the 4-byte CRC is
					// skipped; it is not checked.
					long _pos = stream.Seek(4, SeekOrigin.Current); //chunk CRC
				}
				else
				{
					// Skips the data and CRC of any other chunk; this requires a seekable stream.
					long pos = stream.Seek(size1 + 4, SeekOrigin.Current); //move next chunk
				}
			}

			this.imageData.Position = 0;
			this.interlaced = interlaceMethod != 0;

			if (interlaceMethod == 0)
			{
				// Non-interlaced data goes through Filter.FindClient and Filter.EnableForm with
				// the predictor parameters, replacing imageData. RGB with keepPredictorData is the
				// exception; FindClient passes it on unchanged with DecodeParms.
				if (this.colorType != 2 || keepPredictorData == false)
				{
					PdfBlockStream chunk = Filter.FindClient(this.imageData);

					this.imageData.SetLength(0, false);

					Filter.EnableForm(chunk, parameters, this.imageData, true);
				}
			}
			else
			{
				PdfBlockStream chunk = Filter.FindClient(this.imageData);
				this.imageData.SetLength(0, false);

				// Bytes per complete pixel, rounded up: 8-bit RGBA gives (8*4+7)/8 = 4, and 1-bit
				// gray gives 1.
				int bytesPerPixel = (this.bitsPerComponent * (int)colorsNumber.Value + 7) / 8;
				// Interlaced data always goes through Filter.ReduceMenu, which receives the
				// geometry and writes into imageData.
				PdfBlockStream newChunk = Filter.ReduceMenu(chunk, this.width, this.height, this.bitsPerComponent, bytesPerPixel, this.imageData);
			}
		}

		/// <summary>
		/// Builds the PDF image dictionary from the state LoadDialog left behind; keepPredictorData
		/// must match the value given there, because the stored data differs between the two paths.
		/// </summary>
		internal PdfCosStream FindClient(bool keepPredictorData)
		{
			PdfCosStream resultStreamObject = new PdfCosStream();
			resultStreamObject[PdfNames.Subtype] = PdfNames.Image;
			resultStreamObject[PdfNames.Width] = new PdfCosNumber(this.width);
			resultStreamObject[PdfNames.Height] = new PdfCosNumber(this.height);
			resultStreamObject[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);

			// Rewound because the tRNS branch reads pixel indices from it.
			this.imageData.Position = 0;

			PdfBlockStream sMask = null;

			switch (this.colorType)
			{
				case 0:
					resultStreamObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 2:
					resultStreamObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 3:
					PdfCosStream paletteStream = new PdfCosStream();
					paletteStream.InternalStream = Filter.OpenAddin(this.palette);
					paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;

					PdfCosArray indexedArray = new PdfCosArray();
					indexedArray.Add(PdfNames.Indexed);
					indexedArray.Add(PdfNames.DeviceRGB);
					// Highest palette index; for example, a 48-byte palette gives 15.
					indexedArray.Add(new PdfCosNumber((this.palette.Length / 3) - 1));
					indexedArray.Add(paletteStream);

					resultStreamObject[PdfNames.ColorSpace] = indexedArray;

					if (this.transparency != null)
					{
						// Builds one alpha byte per pixel by looking each palette index up in
						// tRNS; indices past the end of tRNS are opaque (255).
						sMask = new PdfBlockStream();
						byte[] alpha = this.transparency.ToArray();
						switch (this.bitsPerComponent)
						{
							case 4:
								// Two 4-bit indices per byte, high nibble first; with odd width
								// the last byte of a row holds a single index, so width 5 reads 2
								// full bytes and then 1 half-used byte per row.
								int pixelPerRow = this.width / 2;
								bool oddWidth = (this.width % 2) == 1;

								for (int row = 0; row < this.height; row++)
								{
									for (int p = 0; p < pixelPerRow; p++)
									{
										int num = this.imageData.ReadByte();

										int alphaIndex = (num >> 4) & 0x0F;
										{
											if (alphaIndex >= 0 && alphaIndex < alpha.Length)
											{
												sMask.WriteByte(alpha[alphaIndex]);
											}
											else
											{
												sMask.WriteByte(255);
											}
										}

										alphaIndex = num & 0x0F;
										{
											if (alphaIndex >= 0 && alphaIndex < alpha.Length)
											{
												sMask.WriteByte(alpha[alphaIndex]);
											}
											else
											{
												sMask.WriteByte(255);
											}
										}

									}

									if (oddWidth)
									{
										int num = this.imageData.ReadByte();

										int alphaIndex = (num >> 4) & 0x0F;
										{
											if (alphaIndex >= 0 && alphaIndex < alpha.Length)
											{
												sMask.WriteByte(alpha[alphaIndex]);
											}
											else
											{
												sMask.WriteByte(255);
											}
										}

									}
								}
								break;
							case 8:
								// One index byte per pixel, with no row padding to skip.
								for (int p = 0; p < (this.width * this.height); p++)
								{
									int alphaIndex = this.imageData.ReadByte();

									if (alphaIndex >= 0 && alphaIndex < alpha.Length)
									{
										sMask.WriteByte(alpha[alphaIndex]);
									}
									else
									{
										sMask.WriteByte(255);
									}
								}
								break;
						}

						// For 1- and 2-bit palettes no case matches, so the mask stays empty and
						// is dropped below.
						sMask.Position = 0;
						this.imageData.Position = 0;
					}
					break;
				case 4:
					sMask = new PdfBlockStream();
					// Color and alpha are split: imageData becomes the color-only stream and sMask
					// receives one alpha byte per pixel.
					this.imageData = this.ExtractAlpha(this.imageData, sMask);
					resultStreamObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;

					break;
				case 6:
					sMask = new PdfBlockStream();
					this.imageData = this.ExtractAlpha(this.imageData, sMask);
					resultStreamObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

					break;
			}

			resultStreamObject[PdfNames.Filter] = PdfNames.FlateDecode;

			// RGB data kept in predictor form is still the compressed IDAT stream, so it is
			// attached as is, and DecodeParms tells the reader to undo the PNG predictors.
			if (this.colorType == 2 && keepPredictorData && !this.interlaced)
			{
				PdfCosDictionary parameters = new PdfCosDictionary();
				parameters[PdfNames.Predictor] = new PdfCosNumber(15);
				parameters[PdfNames.Colors] = new PdfCosNumber(3);
				parameters[PdfNames.Columns] = new PdfCosNumber(this.width);
				parameters[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);
				resultStreamObject[PdfNames.DecodeParms] = parameters;

				resultStreamObject.InternalStream = this.imageData;
			}
			else
			{
				resultStreamObject.InternalStream = Filter.OpenAddin(this.imageData);
			}

			if (sMask != null)
			{
				// An empty mask means no transparency, so no SMask entry is written.
				if (sMask.Length > 0)
				{
					PdfCosStream sMaskObject = new PdfCosStream();
					sMaskObject[PdfNames.Width] = new PdfCosNumber(this.width);
					sMaskObject[PdfNames.Height] = new PdfCosNumber(this.height);
					// The mask always has one byte per pixel, whatever the image's bit depth.
					sMaskObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

					sMaskObject[PdfNames.Filter] = PdfNames.FlateDecode;

					sMaskObject[PdfNames.Subtype] = PdfNames.Image;
					sMaskObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;

					sMaskObject.InternalStream = Filter.OpenAddin(sMask);

					resultStreamObject[PdfNames.SMask] = sMaskObject;
				}
			}

			return resultStreamObject;
		}

		/// <summary>
		/// Splits interleaved color+alpha rows into color-only rows, returned as a new rewound
		/// stream, and one alpha byte per pixel written to alphaStream; if every alpha is 255 the
		/// alpha stream is cut to empty.
		/// </summary>
		PdfBlockStream ExtractAlpha(Stream source, Stream alphaStream)
		{
			PdfBlockStream filteredStream = new PdfBlockStream();

			bool status = false;

			int colorType = this.colorType == 4 ? 1 : 3; //gray-alpha or rgb-alpha

			// For 8-bit RGBA at width 10: 40 bytes in and 30 bytes out per row.
			int rowInSourceSize = (colorType + 1)/*alpha*/ * this.width * this.bitsPerComponent / 8;
			int rowOutSourceSize = colorType * this.width * this.bitsPerComponent / 8;

			byte[] row = new byte[rowInSourceSize];
			byte[] rowOut = new byte[rowOutSourceSize];

			byte a;
			byte alpha = 0xFF;

			while (source.Read(row, 0, row.Length) > 0)
			{
				for (int p = 0; p < this.width; p++)
				{
					if (this.bitsPerComponent == 8)
					{
						alpha = row[p * (colorType + 1/*alpha*/) + colorType];
					}
					else if (this.bitsPerComponent == 16)
					{
						// 16-bit samples are big-endian, so this takes the high byte of the alpha
						// sample as the 8-bit mask value.
						a = row[p * (colorType + 1/*alpha*/) * 2 + colorType * 2];

						alpha = a;
					}

					if (alphaStream != null)
					{
						alphaStream.WriteByte(alpha);
						if (alpha != 255) status = true;
					}

					// Copies the color samples of pixel p at full bit depth and drops its alpha.
					System.Array.Copy(row, p * (colorType + 1) * this.bitsPerComponent / 8, rowOut, p * colorType * this.bitsPerComponent / 8, colorType * this.bitsPerComponent / 8);
				}

				filteredStream.Write(rowOut, 0, rowOut.Length);
			}

			// Fully opaque alpha is discarded so FindClient writes no SMask.
			if (status == false) alphaStream.SetLength(0);

			filteredStream.Position = 0;

			return filteredStream;
		}

		/// <summary>
		/// Copies up to length bytes from stream to target in buffer-sized reads, stopping early if
		/// the stream ends.
		/// </summary>
		static void CopyChunkData(Stream stream, byte[] buffer, int length, Stream target)
		{
			while (length > 0)
			{
				int count = stream.Read(buffer, 0, Math.Min(length, buffer.Length));
				if (count <= 0) break;
				target.Write(buffer, 0, count);
				length -= count;
			}
		}

		/// <summary>
		/// Reads the first 8 bytes and returns true only if they match the PNG signature; the bytes
		/// read are consumed either way.
		/// </summary>
		internal static bool EnableForm(Stream stream)
		{
			byte[] sig = new byte[8];

			int readSize = stream.Read(sig, 0, 8);

			if (sig[0] == 0x89 &&
				sig[1] == 0x50 &&
				sig[2] == 0x4E &&
				sig[3] == 0x47 &&
				sig[4] == 0x0D &&
				sig[5] == 0x0A &&
				sig[6] == 0x1A &&
				sig[7] == 0x0A)
			{
				return true;
			}

			return false;
		}
	}
}
