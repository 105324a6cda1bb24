/*
 * Parses a PNG byte stream into raw pixel rows plus optional palette and transparency tables, then
 * builds a PDF image stream from them, with a grayscale soft mask when the pixels carry alpha.
 * ProcessResource must run first: it fills the instance fields that DetachPane reads. Both calls
 * must get the same keepRawData flag, because ProcessResource leaves non-interlaced colour-type-2
 * data undecoded in that case and DetachPane then attaches matching DecodeParms. SplitAlpha is a
 * helper of DetachPane that separates interleaved alpha samples from colour samples.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Win
{
	internal class ActionSite
	{
		private int width;

		private int height;

		private int bitDepth;

		private int colorType;

		private PdfBlockStream palette;

		private PdfBlockStream transparency;

		/// <summary>
		/// Created in the constructor so every data chunk can be appended to it in file order;
		/// after ProcessResource it holds the decoded or raw pixel bytes.
		/// </summary>
		private PdfBlockStream imageData;

		private int interlace;

		internal ActionSite()
		{
			this.imageData = new PdfBlockStream();
		}

		/// <summary>
		/// Rejects the stream unless it starts with the signature, then walks chunks until the
		/// terminating type, keeping only the four chunk types handled below and seeking past all
		/// others.
		/// </summary>
		internal void ProcessResource(Stream stream, bool keepRawData)
		{
			var buffer = new byte[1024];
			if (!ReplaceMenuItem(stream))
			{
				throw new PngDecodeException(ProcessAttribute.JoinLine(27301));
			}
			// Predictor 15 with Colors, Columns and BitsPerComponent tell the row decoder how wide
			// a row is; Colors starts at 3 and is overwritten by the header chunk.
			var decodeParms = new PdfCosDictionary();
			decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
			var colors = new PdfCosNumber(3.0);
			decodeParms[PdfNames.Colors] = colors;
			var reader = new CommandLoader(stream);
			var count = buffer.Length;
			var read = 0;
			this.interlace = 0;
			var more = true;
			while (more)
			{
				var length = reader.SearchQueue();
				var chunkType = reader.SearchQueue();
				// A zero type ends parsing with an error rather than looping on a truncated
				// stream.
				if (chunkType == 0)
				{
					throw new PngDecodeException(ProcessAttribute.JoinLine(27384));
				}
				if (chunkType == 1229278788)
				{
					more = false;
				}
				else
				{
					switch (chunkType)
					{
						case 1229472850:
						case 1347179589:
						case 1951551059:
						case 1229209940:
							break;
						default:
							// Skips the chunk body plus its four trailing bytes; continue bypasses
							// the trailing-byte seek at the end of the loop.
							stream.Seek(length + 4, SeekOrigin.Current);
							continue;
					}
					switch (chunkType)
					{
						case 1229472850:
							this.width = reader.SearchQueue();
							decodeParms[PdfNames.Columns] = new PdfCosNumber(this.width);
							this.height = reader.SearchQueue();
							bitDepth = reader.IncreaseStream();
							decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
							colorType = reader.IncreaseStream();
							// Samples per pixel follow the colour type, e.g. type 6 gives 4 and
							// type 3 gives 1 (palette index); other values keep the previous
							// count.
							switch (colorType)
							{
								case 0:
								case 3:
									colors.Value = 1.0;
									break;
								case 2:
									colors.Value = 3.0;
									break;
								case 4:
									colors.Value = 2.0;
									break;
								case 6:
									colors.Value = 4.0;
									break;
							}
							// The two bytes between colour type and interlace are read and
							// discarded.
							reader.IncreaseStream();
							reader.IncreaseStream();
							interlace = reader.IncreaseStream();
							break;
						case 1229209940:
						{
							var chunkData = new PdfBlockStream();
							// Copies the body in blocks of at most 1024 bytes; a short read throws
							// instead of silently truncating.
							while (length > 0)
							{
								count = Math.Min(length, buffer.Length);
								read = stream.Read(buffer, 0, count);
								if (read != count)
								{
									throw new PngDecodeException(ProcessAttribute.JoinLine(27461));
								}  
								chunkData.Write(buffer, 0, count);
								length -= count;
							}
							// Several chunks of this type are concatenated into imageData in the
							// order they appear.
							chunkData.WriteTo(this.imageData);
							break;
						}
						case 1347179589:
							this.palette = new PdfBlockStream();
							while (length > 0)
							{
								count = Math.Min(length, buffer.Length);
								read = stream.Read(buffer, 0, count);
								if (read != count)
								{
									throw new PngDecodeException(ProcessAttribute.JoinLine(27461));
								}
								this.palette.Write(buffer, 0, count);
								length -= count;
							}
							break;
						case 1951551059:
							this.transparency = new PdfBlockStream();
							while (length > 0)
							{
								count = Math.Min(length, buffer.Length);
								read = stream.Read(buffer, 0, count);
								if (read != count)
								{
									throw new PngDecodeException(ProcessAttribute.JoinLine(27461));
								}
								this.transparency.Write(buffer, 0, count);
								length -= count;
							}
							break;
					}
					// Skips the four bytes after each handled chunk's body.
					stream.Seek(4L, SeekOrigin.Current);
				}
			}
			// Rewinds so the accumulated data is read from its start.
			this.imageData.Position = 0L;
			if (interlace != 0)
			{
				// imageData is emptied after this call so the decoded output can be written back
				// into the same buffer.
				var compressedData = Filter.DetachPane(this.imageData);
				this.imageData.SetLength(0L, false);
				// Rounds bits per pixel up to whole bytes, e.g. depth 8 with 4 colours gives
				// (32+7)/8 = 4, and depth 1 with 1 colour gives 1.
				var bytesPerPixel = (bitDepth * (int)colors.Value + 7) / 8;
				Filter.ShowStore(compressedData, this.width, this.height, bitDepth, bytesPerPixel, this.imageData);
				return;
			}
			// Only non-interlaced colour type 2 with keepRawData skips decoding; DetachPane embeds
			// that data as is.
			if (colorType != 2 || !keepRawData)
			{
				var compressedData = Filter.DetachPane(this.imageData);
				this.imageData.SetLength(0L, false);
				Filter.ReplaceMenuItem(compressedData, decodeParms, this.imageData, true);
				return;
			}
		}

		/// <summary>
		/// Builds the image dictionary from the fields filled by ProcessResource; for colour types
		/// 4 and 6 it replaces imageData with colour-only rows.
		/// </summary>
		internal PdfCosStream DetachPane(bool keepRawData)
		{
			var image = new PdfCosStream();
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(this.width);
			image[PdfNames.Height] = new PdfCosNumber(height);
			image[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
			this.imageData.Position = 0L;
			PdfBlockStream alpha = null;
			switch (colorType)
			{
				case 0:
				{
					image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				}
				case 2:
				{
					image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				}
				case 3:
				{
					// The palette becomes the lookup table of an Indexed colour space; its highest
					// index is palette bytes / 3 - 1, e.g. 48 bytes give 15.
					var lookup = new PdfCosStream();
					lookup.InternalStream = Filter.ReplaceEmulator(this.palette);
					lookup[PdfNames.Filter] = PdfNames.FlateDecode;
					var colorSpace = new PdfCosArray();
					colorSpace.Add(PdfNames.Indexed);
					colorSpace.Add(PdfNames.DeviceRGB);
					colorSpace.Add(new PdfCosNumber(this.palette.Length / 3L - 1L));
					colorSpace.Add(lookup);
					image[PdfNames.ColorSpace] = colorSpace;
					// Builds one alpha byte per pixel by looking each palette index up in the
					// transparency table; indexes past the table's end get 255 (opaque).
					if (this.transparency != null)
					{
						alpha = new PdfBlockStream();
						var alphaTable = this.transparency.ToArray();
						if (bitDepth != 4)
						{
							if (bitDepth == 8)
							{
								for (var i = 0; i < this.width * this.height; i = i + 1)
								{
									var index = this.imageData.ReadByte();
									if (index >= 0 && index < alphaTable.Length)
									{
										alpha.WriteByte(alphaTable[index]);
									}
									else 
									{
										alpha.WriteByte(byte.MaxValue);
									}
								}
							}
						}
						else 
						{
							// At depth 4 each byte holds two indexes, high nibble first; e.g.
							// width 5 gives 2 full bytes plus one byte whose high nibble is the
							// fifth pixel.
							var pairCount = this.width / 2;
							var oddWidth = this.width % 2 == 1;
							for (var row = 0; row < this.height; row = row + 1)
							{
								for (var pair = 0; pair < pairCount; pair = pair + 1)
								{
									var value = this.imageData.ReadByte();
									var index = (value >> 4) & 15;
									if (index >= 0 && index < alphaTable.Length)
									{
										alpha.WriteByte(alphaTable[index]);
									}
									else 
									{
										alpha.WriteByte(byte.MaxValue);
									}
									index = ( value & 15);
									if (index >= 0 && index < alphaTable.Length)
									{
										alpha.WriteByte(alphaTable[index]);
									}
									else 
									{
										alpha.WriteByte(byte.MaxValue);
									}
								}
								if (oddWidth)
								{
									var lastIndex = (this.imageData.ReadByte() >> 4) & 15;
									if (lastIndex >= 0 && lastIndex < alphaTable.Length)
									{
										alpha.WriteByte(alphaTable[lastIndex]);
									}
									else 
									{
										alpha.WriteByte(byte.MaxValue);
									}
								}
							}
						}
						// Both streams are rewound because the lookup above read imageData to its
						// end.
						alpha.Position = 0L;
						this.imageData.Position = 0L;
					}
					break;
				}
				case 4:
				{
					alpha = new PdfBlockStream();
					this.imageData = this.SplitAlpha(this.imageData, alpha);
					image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				}
				case 6:
				{
					alpha = new PdfBlockStream();
					this.imageData = this.SplitAlpha(this.imageData, alpha);
					image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				}
			}
			image[PdfNames.Filter] = PdfNames.FlateDecode;
			// Mirrors the case where ProcessResource left data undecoded, so the reader gets the
			// predictor parameters it needs.
			if ((colorType == 2 & keepRawData & this.interlace == 0))
			{
				var decodeParms = new PdfCosDictionary();
				decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
				decodeParms[PdfNames.Colors] = new PdfCosNumber(3.0);
				decodeParms[PdfNames.Columns] = new PdfCosNumber(this.width);
				decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
				image[PdfNames.DecodeParms] = decodeParms;
				image.InternalStream = this.imageData;
			}
			else 
			{
				image.InternalStream = Filter.ReplaceEmulator(this.imageData);
			}  
			// SplitAlpha truncates alpha to zero length when every pixel is 255, so fully opaque
			// images get no soft mask.
			if (alpha != null && alpha.Length > 0L) 
			{
				var softMask = new PdfCosStream();
				softMask[PdfNames.Width] = new PdfCosNumber(this.width);
				softMask[PdfNames.Height] = new PdfCosNumber(height);
				// The mask is always 8 bits, one byte per pixel, whatever the image depth.
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				softMask[PdfNames.Filter] = PdfNames.FlateDecode;
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				softMask.InternalStream = Filter.ReplaceEmulator(alpha);
				image[PdfNames.SMask] = softMask;
			}
			return image;
		}

		/// <summary>
		/// Reads whole rows and copies each pixel's colour samples into a row without alpha,
		/// writing alpha bytes to the alpha stream.
		/// </summary>
		private PdfBlockStream SplitAlpha(Stream source, Stream alpha)
		{
			var colorData = new PdfBlockStream();
			var hasAlpha = false;
			var channels = colorType == 4 ? 1 : 3;
			// E.g. colour type 6, depth 8, width 10: 40 bytes per source row, 30 per colour row;
			// depth 16 doubles both.
			var rowLength = (channels + 1) * this.width * bitDepth / 8;
			var colorRowLength = channels * this.width * bitDepth / 8;
			var row = new byte[rowLength];
			var colorRow = new byte[colorRowLength];
			var alphaValue = byte.MaxValue;
			var read = source.Read(row, 0, row.Length);
			while (read > 0)
			{
				for (var i = 0; i < this.width; i = i + 1)
				{
					Array.Copy(row, i * (channels + 1) * bitDepth / 8, colorRow, i * channels * bitDepth / 8, channels * bitDepth / 8);
				}
				if (alpha != null)
				{
					for (var j = 0; j < this.width; j = j + 1)
					{
						if (bitDepth == 8)
						{
							alphaValue = row[j * (channels + 1) + channels];
						}
						if (bitDepth == 16)
						{
							// At depth 16 only the high byte of each alpha sample is kept, e.g. at
							// width index j with 3 channels it is byte j*8+6.
							var high = row[j * (channels + 1) * 16 / 8 + channels * 16 / 8];
							alphaValue = high;
						}
						alpha.WriteByte(alphaValue);
						if (alphaValue != byte.MaxValue)
						{
							hasAlpha = true;
						}
					}
				}
				colorData.Write(colorRow, 0, colorRow.Length);
				read = source.Read(row, 0, row.Length);
			}
			if (!hasAlpha)
			{
				alpha.SetLength(0L);
			}
			colorData.Position = 0L;
			return colorData;
		}

		/// <summary>
		/// Consumes the first eight bytes and compares them with the fixed PNG signature; the
		/// stream is left just past them.
		/// </summary>
		internal static bool ReplaceMenuItem(Stream stream)
		{
			var header = new byte[8];
			stream.Read(header, 0, 8);
			return header[0] == 137 && (header[1] == 80 && header[2] == 78 && header[3] == 71 && header[4] == 13 && header[5] == 10 && header[6] == 26) && header[7] == 10;
		}
	}
}
