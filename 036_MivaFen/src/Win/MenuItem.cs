/*
 * Converts a PNG stream into a PDF image stream. RemoveContext checks the signature and walks the
 * chunks, appending data chunks to imageData and storing header values, palette and transparency
 * in fields. It then rewrites imageData through Filter helpers. BuildSelection must follow with
 * the same usePredictor value and turns the fields into a PdfCosStream with an optional SMask. For
 * color types 4 and 6 it replaces imageData with color-only data, so each decode supports one
 * build.
 */
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;
using System.IO;
using System;

namespace MivaFen.Win
{
	/// <summary>Представляет изображение PNG.</summary>
	internal class MenuItem
	{
		/// <summary>
		/// Header values; they stay 0 until the chunk matching PluginEditor.previousMessage is
		/// read.
		/// </summary>
		private int width;
		private int height;
		private int bitsPerComponent;
		private int colorType;
		private bool interlaced;
		/// <summary>
		/// palette and transparency stay null unless their chunks appear.
		/// </summary>
		private PdfBlockStream palette;
		private PdfBlockStream transparency;
		private PdfBlockStream imageData;

		/// <summary>Инициализирует пустое изображение PNG.</summary>
		internal MenuItem()
		{
			// imageData must exist before decoding, since data chunks are appended to it.
			this.imageData = new PdfBlockStream();
		}

		/// <summary>Декодирует изображение и помещает его в поток.</summary>
		/// <param name="stream">Поток с PNG изображением.</param>
		/// <param name="usePredictor">Оставлять ли сжатые данные RGB изображения с предиктором PNG.</param>
		internal void RemoveContext(Stream stream, bool usePredictor)
		{
			byte[] buffer = new byte[1024];
			if (!MenuItem.UncheckConfig(stream))
				throw new PngDecodeException(TreeNodeStream.RebuildEmulator(27301));
			// parms describe the PNG rows to Filter.UncheckConfig. colors is kept as an object so
			// the header can set its value later.
			PdfCosDictionary parms = new PdfCosDictionary();
			parms[PdfNames.Predictor] = new PdfCosNumber(15.0);
			PdfCosNumber colors = new PdfCosNumber(3.0);
			parms[PdfNames.Colors] = colors;
			// reader and the direct Read and Seek calls share the stream's position, so everything
			// must be read in file order.
			SelectionSettings reader = new SelectionSettings(stream);
			int end = buffer.Length;
			int bytesRead = 0;
			int interlaceMethod = 0;
			bool readChunks = true;
			while (readChunks)
			{
				// Each chunk begins with its length and then its type; type 0 is rejected.
				int chunkLength = reader.FormatReference();
				int chunkType = reader.FormatReference();
				if (chunkType == 0)
					throw new PngDecodeException(TreeNodeStream.RebuildEmulator(27384));
				// The type values equal PluginEditor's constants: handlerDisposed (IEND) ends the
				// loop; fontCollection (IDAT), previousMessage (IHDR), wrapperInitialized (PLTE)
				// and windowCollection (tRNS) follow.
				if (chunkType == 1229278788)
				{
					readChunks = false;
				}
				else
				{
					switch (chunkType)
					{
						case 1229209940:
							PdfBlockStream chunkData = new PdfBlockStream();
							// Copied in pieces of at most 1024 bytes; a short read throws, so
							// imageData holds all data chunks joined in order.
							while (chunkLength > 0)
							{
								end = Math.Min(chunkLength, buffer.Length);
								bytesRead = stream.Read(buffer, 0, end);
								if (bytesRead != end)
									throw new PngDecodeException(TreeNodeStream.RebuildEmulator(27461));
								chunkData.Write(buffer, 0, end);
								chunkLength -= end;
							}
							chunkData.WriteTo(this.imageData);
							break;
						case 1229472850:
							this.width = reader.FormatReference();
							parms[PdfNames.Columns] = new PdfCosNumber((double)this.width);
							this.height = reader.FormatReference();
							this.bitsPerComponent = reader.RebuildXmlFile();
							parms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitsPerComponent);
							this.colorType = reader.RebuildXmlFile();
							// Components per color type: gray 1, RGB 3, indexed 1, gray with alpha
							// 2, RGB with alpha 4. Any other value keeps 3.
							switch (this.colorType)
							{
								case 0:
									colors.Value = 1.0;
									break;
								case 2:
									colors.Value = 3.0;
									break;
								case 3:
									colors.Value = 1.0;
									break;
								case 4:
									colors.Value = 2.0;
									break;
								case 6:
									colors.Value = 4.0;
									break;
							}
							// The remaining header fields are read in order, leaving the stream
							// just before the chunk's CRC.
							int compressionMethod = reader.RebuildXmlFile();
							int filterMethod = reader.RebuildXmlFile();
							interlaceMethod = reader.RebuildXmlFile();
							break;
						case 1347179589:
							this.palette = new PdfBlockStream();
							MenuItem.CopyChunk(stream, buffer, chunkLength, this.palette);
							break;
						case 1951551059:
							this.transparency = new PdfBlockStream();
							MenuItem.CopyChunk(stream, buffer, chunkLength, this.transparency);
							break;
						default:
							// Unknown chunks skip their data and the 4-byte CRC. continue bypasses
							// the CRC seek below.
							stream.Seek((long)(chunkLength + 4), SeekOrigin.Current);
							continue;
					}
					// Skips the 4-byte CRC that follows each handled chunk.
					stream.Seek(4L, SeekOrigin.Current);
				}
			}
			this.imageData.Position = 0L;
			this.interlaced = interlaceMethod != 0;
			if (interlaceMethod == 0)
			{
				// Non-interlaced RGB with usePredictor keeps the joined chunk data unchanged for
				// BuildSelection's DecodeParms. Every other non-interlaced image is rewritten
				// through Filter with parms.
				if (this.colorType != 2 || !usePredictor)
				{
					PdfBlockStream outputStream = Filter.BuildSelection((Stream)this.imageData);
					this.imageData.SetLength(0L, false);
					Filter.UncheckConfig((Stream)outputStream, parms, (PdfStream)this.imageData, true);
				}
			}
			else
			{
				PdfBlockStream decompressed = Filter.BuildSelection((Stream)this.imageData);
				this.imageData.SetLength(0L, false);
				// The value passed as bytesPerRow is the pixel size in bytes, rounded up. Example:
				// 8-bit RGBA gives (8 × 4 + 7) / 8 = 4.
				int bytesPerRow = (this.bitsPerComponent * (int)colors.Value + 7) / 8;
				PdfBlockStream deinterlaced = Filter.ClearStub(decompressed, this.width, this.height, this.bitsPerComponent, bytesPerRow, this.imageData);
			}
		}

		/// <summary>
		/// Builds the PDF image object.
		/// </summary>
		/// <param name="usePredictor">if set to <c>true</c> the compressed RGB data is kept with the PNG predictor.</param>
		/// <returns></returns>
		internal PdfCosStream BuildSelection(bool usePredictor)
		{

			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.Width] = new PdfCosNumber((double)this.width);
			imageStream[PdfNames.Height] = new PdfCosNumber((double)this.height);
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitsPerComponent);
			this.imageData.Position = 0L;
			PdfBlockStream alphaMask = null;
			switch (this.colorType)
			{
				case 0:
					imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 2:
					imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 3:
					PdfCosStream paletteStream = new PdfCosStream();
					paletteStream.InternalStream = Filter.QuoteRegistry(this.palette);
					paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
					PdfCosArray colorSpace = new PdfCosArray();
					colorSpace.Add(PdfNames.Indexed);
					colorSpace.Add(PdfNames.DeviceRGB);
					// The highest index is entries minus one at 3 bytes per entry; a 768-byte
					// palette gives 255.
					colorSpace.Add(new PdfCosNumber((double)(this.palette.Length / 3L - 1L)));
					colorSpace.Add(paletteStream);
					imageStream[PdfNames.ColorSpace] = colorSpace;
					// Each pixel's index picks its alpha from the tRNS table, and indexes past its
					// end give 255. Only 4- and 8-bit indexes fill the mask; other depths leave it
					// empty, so no SMask is added.
					if (this.transparency != null)
					{
						alphaMask = new PdfBlockStream();
						byte[] alphaTable = this.transparency.ToArray();
						switch (this.bitsPerComponent)
						{
							case 4:
								// At 4 bits two indexes share a byte, high nibble first. An odd
								// width adds one byte per row, and only its high nibble is used.
								// Example: width 5 reads 3 bytes per row.
								int pairsPerRow = this.width / 2;
								bool hasOddPixel = this.width % 2 == 1;
								for (int row = 0; row < this.height; ++row)
								{
									for (int pair = 0; pair < pairsPerRow; ++pair)
									{
										int packed = this.imageData.ReadByte();
										int highIndex = packed >> 4 & 15;
										if (highIndex >= 0 && highIndex < alphaTable.Length)
											alphaMask.WriteByte(alphaTable[highIndex]);
										else
											alphaMask.WriteByte(byte.MaxValue);
										int lowIndex = packed & 15;
										if (lowIndex >= 0 && lowIndex < alphaTable.Length)
											alphaMask.WriteByte(alphaTable[lowIndex]);
										else
											alphaMask.WriteByte(byte.MaxValue);
									}
									if (hasOddPixel)
									{
										int lastIndex = this.imageData.ReadByte() >> 4 & 15;
										if (lastIndex >= 0 && lastIndex < alphaTable.Length)
											alphaMask.WriteByte(alphaTable[lastIndex]);
										else
											alphaMask.WriteByte(byte.MaxValue);
									}
								}
								break;
							case 8:
								for (int pixel = 0; pixel < this.width * this.height; ++pixel)
								{
									int index = this.imageData.ReadByte();
									if (index >= 0 && index < alphaTable.Length)
										alphaMask.WriteByte(alphaTable[index]);
									else
										alphaMask.WriteByte(byte.MaxValue);
								}
								break;
						}
						// Both streams are rewound so the mask and image data are later read from
						// the start.
						alphaMask.Position = 0L;
						this.imageData.Position = 0L;
						break;
					}
					break;
				case 4:
					alphaMask = new PdfBlockStream();
					// Color samples replace imageData; alpha goes to alphaMask.
					this.imageData = this.QuoteRegistry(this.imageData, alphaMask);
					imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 6:
					alphaMask = new PdfBlockStream();
					this.imageData = this.QuoteRegistry(this.imageData, alphaMask);
					imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
			}
			imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
			// Matches RemoveContext's test: only then is imageData the unchanged chunk data, which
			// DecodeParms describes with predictor 15.
			if (this.colorType == 2 & usePredictor & !this.interlaced)
			{
				PdfCosDictionary decodeParms = new PdfCosDictionary();
				decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
				decodeParms[PdfNames.Colors] = new PdfCosNumber(3.0);
				decodeParms[PdfNames.Columns] = new PdfCosNumber((double)this.width);
				decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitsPerComponent);
				imageStream[PdfNames.DecodeParms] = decodeParms;
				imageStream.InternalStream = this.imageData;
			}
			else
				imageStream.InternalStream = Filter.QuoteRegistry(this.imageData);
			// An empty mask, from an all-opaque image or an unhandled depth, adds no SMask.
			// Otherwise the mask becomes an 8-bit gray image of the same size.
			if (alphaMask != null && alphaMask.Length > 0L)
			{
				PdfCosStream maskStream = new PdfCosStream();
				maskStream[PdfNames.Width] = new PdfCosNumber((double)this.width);
				maskStream[PdfNames.Height] = new PdfCosNumber((double)this.height);
				maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
				maskStream[PdfNames.Subtype] = PdfNames.Image;
				maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				maskStream.InternalStream = Filter.QuoteRegistry(alphaMask);
				imageStream[PdfNames.SMask] = maskStream;
			}
			return imageStream;
		}

		private static void CopyChunk(Stream stream, byte[] buffer, int chunkLength, Stream target)
		{
			// Copies up to chunkLength bytes and stops quietly at end of stream, unlike the
			// data-chunk copy, which throws.
			while (chunkLength > 0)
			{
				int count = stream.Read(buffer, 0, Math.Min(chunkLength, buffer.Length));
				if (count <= 0)
					break;
				target.Write(buffer, 0, count);
				chunkLength -= count;
			}
		}

		private PdfBlockStream QuoteRegistry(Stream source, Stream alphaOutput)
		{
			PdfBlockStream colorData = new PdfBlockStream();
			bool hasTransparency = false;
			// Gray with alpha has one color component; other types have three. Example: 8-bit RGBA
			// at width 10 gives 40-byte source rows and 30-byte target rows.
			int components = this.colorType == 4 ? 1 : 3;
			int sourceRowLength = (components + 1) * this.width * this.bitsPerComponent / 8;
			int targetRowLength = components * this.width * this.bitsPerComponent / 8;
			byte[] sourceRow = new byte[sourceRowLength];
			byte[] targetRow = new byte[targetRowLength];
			byte alpha = byte.MaxValue;
			while (source.Read(sourceRow, 0, sourceRow.Length) > 0)
			{
				for (int index = 0; index < this.width; ++index)
					Array.Copy(sourceRow, index * (components + 1) * this.bitsPerComponent / 8, targetRow, index * components * this.bitsPerComponent / 8, components * this.bitsPerComponent / 8);
				if (alphaOutput != null)
				{
					for (int index = 0; index < this.width; ++index)
					{
						// The mask takes one byte per pixel: the alpha byte at 8 bits, or the high
						// byte of the big-endian alpha sample at 16.
						switch (this.bitsPerComponent)
						{
							case 8:
								alpha = sourceRow[index * (components + 1) + components];
								break;
							case 16:
								byte alphaHigh = sourceRow[index * (components + 1) * 16 / 8 + components * 16 / 8];
								alpha = alphaHigh;
								break;
						}
						alphaOutput.WriteByte(alpha);
						if (alpha != byte.MaxValue)
							hasTransparency = true;
					}
				}
				colorData.Write(targetRow, 0, targetRow.Length);
			}
			// If every alpha was 255 the mask is cut to zero length, so BuildSelection attaches no
			// SMask.
			if (!hasTransparency)
				alphaOutput.SetLength(0L);
			colorData.Position = 0L;
			return colorData;
		}

		/// <summary>
		/// Checks, whether supplied data has PNG signature.
		/// </summary>
		/// <param name="stream">Stream to check.</param>
		/// <returns>True, when supplied data has PNG signature; otherwise, false.</returns>
		internal static bool UncheckConfig(Stream stream)
		{
			byte[] buffer = new byte[8];
			// Consumes the first 8 bytes, leaving the stream at the first chunk, and compares them
			// with the PNG signature 137 80 78 71 13 10 26 10.
			stream.Read(buffer, 0, 8);
			return buffer[0] == (byte)137 && buffer[1] == (byte)80 && (buffer[2] == (byte)78 && buffer[3] == (byte)71) && (buffer[4] == (byte)13 && buffer[5] == (byte)10 && buffer[6] == (byte)26) && buffer[7] == (byte)10;
		}
	}
}
