/*
 * Reads a PNG image from a stream and builds a PDF image stream dictionary from it.
 * RegisterConnection must run first. It checks the signature and walks the chunks, keeping header
 * fields in instance fields. It also gathers the palette, the transparency table and the
 * concatenated IDAT bytes, then reworks the pixel data through Filter. DetachActivator then uses
 * that shared state to pick the colour space, build an alpha channel from the tRNS table or
 * through SplitAlpha, and attach it as a soft mask. Both calls need the same preserveEncoding
 * flag, because together they decide whether RGB data keeps its PNG encoding.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Uwp
{
	internal class DriveHelper
	{
		private const int ChunkIEND = 0x49454E44;
		private const int ChunkIHDR = 0x49484452;
		private const int ChunkPLTE = 0x504C5445;
		private const int ChunkIDAT = 0x49444154;
		private const int ChunkTRNS = 0x74524E53;

		private int width;
		private int height;
		private int bitDepth;
		private int colorType;
		/// <summary>
		/// Stays null when the image has no PLTE or tRNS chunk; DetachActivator reads palette only
		/// for colour type 3.
		/// </summary>
		private PdfBlockStream palette;
		private PdfBlockStream transparency;
		/// <summary>
		/// Created by the constructor; RegisterConnection appends every IDAT payload here and later
		/// refills it with the reworked pixel data.
		/// </summary>
		private PdfBlockStream imageData;

		internal DriveHelper ()
		{
			imageData = new PdfBlockStream();
		}

		internal void RegisterConnection (Stream stream, bool preserveEncoding)
		{
			var buffer = new byte[1024];

			// The signature check consumes the first eight bytes, which leaves the stream at the
			// first chunk.
			if (!AddContext(stream))
			{
				throw new MivaFen.Imaging.Png.PngDecodeException ("Invalid PNG image, unknown PNG signature.");
			}

			var streamParameters = new PdfCosDictionary ();
			// In PDF decode parameters, Predictor 15 selects PNG row prediction; Colors starts at
			// 3 and is corrected once IHDR gives the colour type.
			streamParameters [PdfNames.Predictor] = new PdfCosNumber (15);

			var colorsType = new PdfCosNumber (3);
			streamParameters [PdfNames.Colors] = colorsType;

			var reader = new TreeNodeCollection (stream);

			var bytesRead = buffer.Length;
			var bytesReadActual = 0;
			var compressionMethod = 0;
			var cont = true;
			while (cont)
			{
				// Each chunk holds its length, its type, the data and a four-byte CRC, which is
				// skipped after the switch.
				var chunkLength = reader.RegisterMemory ();

				var chunkId = reader.RegisterMemory ();

				// A zero type is taken to mean the chunks ran out before IEND.
				if (chunkId == 0)
					throw new PngDecodeException ("Invalid PNG image, missing IEND chunk.");

				switch (chunkId)
				{
					case ChunkIEND:
						cont = false;
					// The continue skips the CRC seek, and cont is already false, so the loop
					// ends.
					continue;
					case ChunkIHDR:
						this.width = reader.RegisterMemory ();
						streamParameters [PdfNames.Columns] = new PdfCosNumber (this.width);

						this.height = reader.RegisterMemory ();
						bitDepth = reader.OpenCondition ();
						streamParameters [PdfNames.BitsPerComponent] = new PdfCosNumber (bitDepth);
						colorType = reader.OpenCondition ();
						// PNG colour types map to component counts: gray and indexed 1, RGB 3,
						// gray with alpha 2, RGBA 4; any other value keeps 3.
						switch (colorType)
						{
							case 0:
							case 3:
								colorsType.Value = 1;
							break;
							case 2:
								colorsType.Value = 3;
							break;
							case 4:
								colorsType.Value = 2;
							break;
							case 6:
								colorsType.Value = 4;
							break;
						}

						var compressionType = reader.OpenCondition ();

						var filterMethod = reader.OpenCondition ();

						// In the PNG standard, the last of the three trailing IHDR bytes is the
						// interlace method; zero and non-zero take different paths below.
						compressionMethod = reader.OpenCondition ();

					break;
					case ChunkPLTE:
						palette = new PdfBlockStream ();
						// ReadChunkData stops quietly on a short read, unlike the IDAT branch,
						// which throws.
						ReadChunkData (stream, buffer, chunkLength, palette);
					break;
					case ChunkIDAT:
						//There may be multiple IDAT chunks; if so, they shall appear consecutively with no other intervening chunks. 
						//The compressed datastream is then the concatenation of the contents of all the IDAT chunks.

						var idatStreamBlock = new PdfBlockStream ();

						while (chunkLength > 0)
						{
							// Reads exactly chunkLength bytes in buffer-sized pieces; any short
							// read throws, so the count written always equals bytesRead.
							bytesRead = Math.Min (chunkLength, buffer.Length);
							bytesReadActual = stream.Read (buffer, 0, bytesRead);

							if (bytesReadActual != bytesRead)
								throw new PngDecodeException ("Invalid PNG image, missing chunk data.");

							idatStreamBlock.Write (buffer, 0, bytesRead);
							chunkLength -= bytesRead;
						}

						// Appending each block to imageData joins consecutive IDAT payloads into
						// one compressed stream.
						idatStreamBlock.WriteTo (imageData);	
					break;
					case ChunkTRNS:
						transparency = new PdfBlockStream ();
						ReadChunkData (stream, buffer, chunkLength, transparency);
					break;
					default:
						// Unknown chunks are skipped together with their CRC, and continue avoids
						// skipping four more bytes below.
						stream.Seek (chunkLength + 4, SeekOrigin.Current);
					continue;
				}

				var position = stream.Seek (4, SeekOrigin.Current);
			}

			// Rewinds so that Filter reads the collected data from its start.
			imageData.Position = 0;

			if (compressionMethod == 0)
			{
				// RGB data with preserveEncoding stays compressed for DetachActivator to describe
				// with DecodeParms; every other case goes through Filter.RegisterConnection and
				// Filter.IncreaseStub with the predictor parameters.
				if (colorType != 2 || (colorType == 2 && !preserveEncoding))
				{	
					var input = Filter.RegisterConnection (imageData);

					// imageData is emptied only after input has been produced from it, so it can
					// be refilled as the output.
					imageData.SetLength (0, false);

					Filter.IncreaseStub (input, streamParameters, imageData, true);
				}
			}
			else
			{
				var uncompressedDataDecoded = Filter.RegisterConnection (imageData);

				imageData.SetLength (0, false);
				// Bytes per pixel, rounded up: 8-bit RGB gives (8*3+7)/8 = 3, and 4-bit gray gives
				// (4+7)/8 = 1.
				var columns = (bitDepth * (int)colorsType.Value + 7) / 8;

				var encodeddataPng = Filter.BuildTemplate (uncompressedDataDecoded, this.width, this.height, bitDepth, columns, imageData);
			}
		}

		internal PdfCosStream DetachActivator (bool preserveEncoding)
		{
			var colorSpace = new PdfCosStream ();
			colorSpace [PdfNames.Subtype] = PdfNames.Image;
			colorSpace [PdfNames.Width] = new PdfCosNumber (this.width);
			colorSpace [PdfNames.Height] = new PdfCosNumber (height);
			colorSpace [PdfNames.BitsPerComponent] = new PdfCosNumber (bitDepth);

			imageData.Position = 0;

			PdfBlockStream alpha = null;

			switch (colorType)
			{
				case 0:
					colorSpace [PdfNames.ColorSpace] = PdfNames.DeviceGray;
				break;
				case 2:
					colorSpace [PdfNames.ColorSpace] = PdfNames.DeviceRGB;
				break;
				case 3:
					var acs = new PdfCosStream ();
					// The palette becomes its own FlateDecode stream, used as the lookup table of
					// an Indexed colour space.
					acs.InternalStream = Filter.DetachActivator (palette);
					acs [PdfNames.Filter] = PdfNames.FlateDecode;
					var clut = new PdfCosArray ();
					clut.Add (PdfNames.Indexed);
					clut.Add (PdfNames.DeviceRGB);
					// The highest index is the entry count minus one: a 768-byte palette of 256
					// RGB triples gives 255.
					clut.Add (new PdfCosNumber ((palette.Length / 3) - 1));
					clut.Add (acs);
					colorSpace [PdfNames.ColorSpace] = clut;

					if (transparency != null)
					{
						alpha = new PdfBlockStream ();

						var trnsData = transparency.ToArray();

						// Only bit depths 4 and 8 produce alpha bytes; other depths leave alpha
						// empty, so no SMask is attached.
						switch (bitDepth)
						{
							case 4:
								// Each byte holds two pixels, high nibble first. With an odd
								// width, each row ends in one more byte whose high nibble alone is
								// used, so width 5 reads 3 bytes and writes 5 alpha values.
								var fullBytes = this.width  / 2;
								var padding = (this.width  % 2) == 1;

								for (var j = 0; j < height; j++)
								{
									for (var i = 0; i < fullBytes; i++)
									{
										var value = imageData.ReadByte ();

										var idx = (value >> 4) & 15;
										// Indices past the end of the tRNS table are treated as
										// opaque, 255.
										if (idx >= 0 && idx < trnsData.Length)
											alpha.WriteByte (trnsData[idx]);
										else
											alpha.WriteByte (255);

										idx = value & 15;
										if (idx >= 0 && idx < trnsData.Length)
											alpha.WriteByte (trnsData[idx]);
										else
											alpha.WriteByte (255);
									}

									if (padding)
									{
										var value = imageData.ReadByte ();
										var idx = (value >> 4) & 15;
										if (idx >= 0 && idx < trnsData.Length)
											alpha.WriteByte (trnsData[idx]);
										else
											alpha.WriteByte (255);
									}
								}
							break;
							case 8:
								for (var i = 0; i < this.width  * height; i++)
								{
									int value = imageData.ReadByte ();

									// The range check also turns the -1 that ReadByte returns at
									// end of stream into an opaque 255.
									if (value >= 0 && value < trnsData.Length)
										alpha.WriteByte (trnsData[value]);
									else
										alpha.WriteByte (255);
								}
							break;
						}

						// The alpha loop has consumed imageData, and the steps below read both
						// streams from position zero.
						alpha.Position = 0;
						imageData.Position = 0;
					}


				break;
				case 4:
					alpha = new PdfBlockStream ();
					// SplitAlpha writes the alpha samples into alpha and returns a new colour-only
					// stream that replaces imageData.
					imageData = SplitAlpha (imageData, alpha);
					colorSpace [PdfNames.ColorSpace] = PdfNames.DeviceGray;
				break;
				case 6:
					alpha = new PdfBlockStream ();
					imageData = SplitAlpha (imageData, alpha);
					colorSpace [PdfNames.ColorSpace] = PdfNames.DeviceRGB;
				break;
			}

			colorSpace [PdfNames.Filter] = PdfNames.FlateDecode;
			{
				// This is the case RegisterConnection left compressed: the IDAT data goes out as
				// it is, with predictor parameters so the reader undoes the PNG row filters.
				if (colorType == 2 & preserveEncoding)
				{
					var streamParameters = new PdfCosDictionary ();
					streamParameters [PdfNames.Predictor] = new PdfCosNumber (15);
					streamParameters [PdfNames.Colors] = new PdfCosNumber (3);
					streamParameters [PdfNames.Columns] = new PdfCosNumber (this.width);
					streamParameters [PdfNames.BitsPerComponent] = new PdfCosNumber (bitDepth);
					colorSpace [PdfNames.DecodeParms] = streamParameters;
					colorSpace.InternalStream = imageData;
				}
				else
				{
					colorSpace.InternalStream = Filter.DetachActivator (imageData);
				}
			}

			if (alpha != null)
			{
				// SplitAlpha truncates alpha when every sample is 255, so fully opaque images get
				// no soft mask.
				if (alpha.Length > 0)
				{
					var sma = new PdfCosStream ();
					sma [PdfNames.Width] = new PdfCosNumber (this.width);
					sma [PdfNames.Height] = new PdfCosNumber (height);
					// The soft mask is always 8 bits per sample, since SplitAlpha keeps only one
					// byte of each 16-bit alpha.
					sma [PdfNames.BitsPerComponent] = new PdfCosNumber (8);
					sma [PdfNames.Filter] = PdfNames.FlateDecode;
					sma [PdfNames.Subtype] = PdfNames.Image;
					sma [PdfNames.ColorSpace] = PdfNames.DeviceGray;
					sma.InternalStream = Filter.DetachActivator (alpha);
					colorSpace [PdfNames.SMask] = sma;
				}
			}

			return colorSpace;
		}

		private PdfBlockStream SplitAlpha (Stream source, Stream alphaStream)
		{
			var image = new PdfBlockStream ();
			var containsAlpha = false;

			// Colour type 4 has one colour component and type 6 has three; each pixel carries one
			// more for alpha.
			var componentCount = colorType == 4 ? 1 : 3;
			// Row sizes with and without alpha: 8-bit RGBA at width 10 gives 40 and 30 bytes.
			var scanned = (componentCount + 1) * this.width * bitDepth / 8;
			var gF = componentCount * this.width * bitDepth / 8;

			var readBuffer = new byte[scanned];
			var writeBuffer = new byte[gF];

			byte alpha = 255;
			// Each read is handled as one row, and every pixel's colour bytes are copied next to
			// each other without the alpha samples.
			while (source.Read (readBuffer, 0, readBuffer.Length) > 0)
			{
				for (var i = 0; i < this.width; i++)
				{
					Array.Copy (readBuffer, i * (componentCount + 1) * bitDepth / 8, writeBuffer, i * componentCount * bitDepth / 8, componentCount * bitDepth / 8);
				}

				if (alphaStream != null)
				{
					for (var i = 0; i < this.width; i++)
					{
						if (bitDepth == 8)
							alpha = readBuffer[i * (componentCount + 1) + componentCount];

						if (bitDepth == 16)
						{
							// For 16-bit samples only the first byte is kept, which is the high
							// byte in PNG's big-endian order.
							byte a1 = readBuffer[i * (componentCount + 1) * 16 / 8 + componentCount * 16 / 8];

							alpha = a1;
						}

						// At other bit depths alpha keeps its initial 255.
						alphaStream.WriteByte (alpha);

						if (alpha != 255)
							containsAlpha = true;
					}
				}
				
				image.Write (writeBuffer, 0, writeBuffer.Length);
			}

			// An alpha channel that is fully opaque is dropped by truncation, and DetachActivator
			// checks for that by its length.
			if (!containsAlpha)
			{
				alphaStream.SetLength (0);
			}

			image.Position = 0;

			return image;
		}

		private static void ReadChunkData (Stream stream, byte[] buffer, int length, Stream target)
		{
			while (length > 0)
			{
				var count = stream.Read (buffer, 0, Math.Min (length, buffer.Length));
				if (count <= 0)
					break;

				target.Write (buffer, 0, count);
				length -= count;
			}
		}

		internal static bool AddContext (Stream stream)
		{
			var headerData = new byte[8];
			var readFirstBytes = stream.Read (headerData, 0, 8);
			// Compares the bytes with the fixed eight-byte PNG signature; if fewer than eight
			// bytes are read, the array keeps zeros and the check fails.
			return headerData[0] == 137 && headerData[1] == 80 && headerData[2] == 78 && headerData[3] == 71 && headerData[4] == 13 && headerData[5] == 10 && headerData[6] == 26 && headerData[7] == 10;
		}
	}
}
