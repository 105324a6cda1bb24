/*
 * Writes one TIFF image directory (IFD) and its pixel data to a seekable stream in little-endian
 * byte order. EncodeFrame lays out the directory entries, the two resolution rationals, an
 * optional 16-bit color map and then the strip data. It computes their offsets from the stream
 * position where the directory starts. Pixel rows come either from the input PdfStream or from an
 * image data provider whose total length is given at construction. For compressed output, the byte
 * count and the next-directory offset are known only after the data is written.
 * WriteImageDataAndOffsets therefore seeks back to patch them, then returns to the end of the data
 * so that more frames can be appended.
 */
using System.ComponentModel;
using MivaFen.Mono;

namespace MivaFen.Imaging.Tiff
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TiffEncoder : ImageEncoder
	{
		/// <summary>
		/// Byte length of the pixel data when rows come from an image data provider;
		/// GetStripByteCounts reports it as the strip byte count in that case.
		/// </summary>
		private long imageDataLength;

		private int dpiX = 96;
		private int dpiY = 96;

		private byte[] palette;

		private bool includeAlphaChannel;

		/// <summary>
		/// TIFF PhotometricInterpretation value; it also decides the samples per pixel and, for 0
		/// and 1, the compression tag written.
		/// </summary>
		private short photometricInterpretation;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, MivaFen.Core.PdfStream input)
			: base(width, height, input)
		{
			dpiX = 96;
			dpiY = 96;
			photometricInterpretation = 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, MivaFen.Content.IImageDataProvider imageDataProvider, long imageDataLength)
			: base(width, height, imageDataProvider)
		{
			dpiX = 96;
			dpiY = 96;
			photometricInterpretation = 0;
			this.imageDataLength = imageDataLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiX
		{
			get
			{ return dpiX; }
			set
			{ dpiX = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiY
		{
			get
			{ return dpiY; }
			set
			{ dpiY = value; }
		}

		/// <summary>
		/// Interleaved RGB bytes, three per color; when set, a ColorMap is written and the entry
		/// count rises by one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] Palette
		{
			get
			{ return palette; }
			set
			{ palette = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncludeAlphaChannel
		{
			get
			{ return includeAlphaChannel; }
			set
			{ includeAlphaChannel = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short PhotometricInterpretation
		{
			get
			{ return photometricInterpretation; }
			set
			{ photometricInterpretation = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Encode(System.IO.Stream outputStream)
		{
			// Frame type 3 writes the file header and ends the directory chain; compression 1
			// selects Zip.
			EncodeFrame(outputStream, 3, 1, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EncodeFrame(System.IO.Stream outputStream, int frameType, int compression, int frameNumber)
		{
			// 0 maps to Uncompressed, 1 to Zip and any other value to Lzw.
			TiffCompression tiffCompression = ((compression != 0) ? ((compression == 1) ? TiffCompression.Zip : TiffCompression.Lzw) : TiffCompression.Uncompressed);
			System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(outputStream);
			// Bit 2 of frameType writes the 8-byte header: the little-endian marker, magic 42 and
			// a first IFD offset of 8, so the IFD follows immediately.
			if ((frameType & 2) == 2)
			{
				binaryWriter.Write((short)18761);
				binaryWriter.Write((short)42);
				binaryWriter.Write(8);
			}
			// Start of this IFD; the data, resolution and color map offsets below are all computed
			// from it.
			long position = outputStream.Position;
			// The entry count must match the entries written below: 15 fixed ones, plus ColorMap
			// with a palette, plus ExtraSamples with alpha.
			short num = ((palette != null) ? ((short)16) : ((short)15));
			if (includeAlphaChannel)
			{
				num++;
			}
			int num2 = GetRowsPerStrip();
			// Ceiling division; since the base GetRowsPerStrip returns height, this is 1.
			int num3 = (height + num2 - 1) / num2;
			binaryWriter.Write(num);
			WriteIFDEntry(binaryWriter, 256, 4, width);
			WriteIFDEntry(binaryWriter, 257, 4, height);
			WriteIFDEntry(binaryWriter, 258, 3, bitsPerComponent);
			switch (photometricInterpretation)
			{
			case 0:
			case 1:
				// For 1-bit images with photometric 0 or 1, the tag gets 4 instead of the chosen
				// compression.
				if (bitsPerComponent == 1)
				{
					WriteIFDEntry(binaryWriter, 259, 3, 4);
				}
				else
				{
					WriteIFDEntry(binaryWriter, 259, 3, (int)tiffCompression);
				}
				break;
			default:
				WriteIFDEntry(binaryWriter, 259, 3, (int)tiffCompression);
				break;
			}
			WriteIFDEntry(binaryWriter, 262, 3, photometricInterpretation);
			WriteIFDEntry(binaryWriter, 266, 3, 1);
			int num4 = ((palette != null) ? (palette.Length * 2) : 0);
			// Strip data starts after the 2-byte count, 12 bytes per entry, the 4-byte next-IFD
			// offset, two 8-byte rationals and the color map. Example: an IFD at 8 with 15 entries
			// and no palette gives 8+2+180+4+16 = 210.
			long num5 = position + 2 + num * 12 + 4 + 8 + 8 + num4;
			WriteIFDEntry(binaryWriter, 273, 4, (uint)num5, num3);
			int value = GetSamplesPerPixel();
			WriteIFDEntry(binaryWriter, 277, 3, value);
			if (includeAlphaChannel)
			{
				WriteIFDEntry(binaryWriter, 338, 3, 1);
			}
			WriteIFDEntry(binaryWriter, 278, 4, num2);
			binaryWriter.Flush();
			// Offset of the StripByteCounts entry, kept so WriteImageDataAndOffsets can rewrite it
			// once the compressed length is known; the flush makes the base stream position
			// current.
			long position2 = binaryWriter.BaseStream.Position;
			if (num3 == 1)
			{
				WriteIFDEntry(binaryWriter, 279, 4, GetStripByteCounts(), 1);
			}
			else
			{
				WriteIFDEntry(binaryWriter, 279, 4, (int)num5 + num3 * 4, num3);
			}
			// XResolution and YResolution point into the 16 bytes right after the next-IFD offset,
			// before the color map.
			WriteIFDEntry(binaryWriter, 282, 5, (int)num5 - num4 - 16);
			WriteIFDEntry(binaryWriter, 283, 5, (int)num5 - num4 - 8);
			WriteIFDEntry(binaryWriter, 292, 4, 0);
			WriteIFDEntry(binaryWriter, 293, 4, 0);
			WriteIFDEntry(binaryWriter, 296, 3, 2);
			if (palette != null)
			{
				// The ColorMap count is palette.Length, that is, three 16-bit values per color.
				WriteIFDEntry(binaryWriter, 320, 3, (int)num5 - num4, palette.Length);
			}
			binaryWriter.Flush();
			long num6 = 0L;
			bool flag = false;
			// Bit 1 of frameType marks the last frame, so its next-IFD offset is 0. Otherwise the
			// next IFD is placed right after this frame's data, and num6 records where to patch
			// that link.
			if ((frameType & 1) == 1)
			{
				binaryWriter.Write(0);
			}
			else
			{
				num6 = binaryWriter.BaseStream.Position;
				// An uncompressed frame whose end would not fit in 32 bits gets a 0 link and sets
				// the flag; the exception is thrown only after its data has been written.
				if (num5 + GetStripByteCounts() >= uint.MaxValue && tiffCompression == TiffCompression.Uncompressed)
				{
					binaryWriter.Write(0);
					flag = true;
				}
				else
				{
					binaryWriter.Write((uint)num5 + GetStripByteCounts());
				}
			}
			// Each resolution is a rational of dpi over 1.
			binaryWriter.Write(dpiX);
			binaryWriter.Write(1);
			binaryWriter.Write(dpiY);
			binaryWriter.Write(1);
			binaryWriter.Flush();
			if (palette != null)
			{
				// Converts RGB triples into three planes of N 16-bit little-endian values, red
				// then green then blue, repeating each byte, so 0x12 becomes 0x1212.
				byte[] array = new byte[num4];
				int num7 = palette.Length / 3;
				for (int i = 0; i < num7; i++)
				{
					array[2 * i] = palette[3 * i];
					array[2 * i + 1] = palette[3 * i];
					array[2 * (i + num7)] = palette[3 * i + 1];
					array[2 * (i + num7) + 1] = palette[3 * i + 1];
					array[2 * (i + 2 * num7)] = palette[3 * i + 2];
					array[2 * (i + 2 * num7) + 1] = palette[3 * i + 2];
				}
				outputStream.Write(array, 0, num4);
			}
			// For multi-strip frames this writes zeroed bytes after the color map.
			byte[] array2 = new byte[num3 * 4 * 2];
			if (num3 > 1)
			{
				binaryWriter.Write(array2);
			}
			binaryWriter.Flush();
			// Passes the data start, the StripByteCounts entry offset and the next-IFD field
			// offset (0 for a last frame) so they can be patched.
			WriteImageDataAndOffsets(binaryWriter, tiffCompression, (uint)num5, (uint)position2, (uint)num6, num3, frameNumber);
			if (flag)
			{
				binaryWriter.Close();
				throw new TiffEncodeException(ClientSettings.CloneDirectory(27451), frameNumber + 1);
			}
		}

		protected void WriteIFDEntry(System.IO.BinaryWriter tiffWriter, short tag, short type, int entryValue)
		{
			WriteIFDEntry(tiffWriter, tag, type, entryValue, 1);
		}

		/// <summary>
		/// Writes one 12-byte entry: tag, type, count, then a 4-byte value or offset; a SHORT value
		/// sits in the low two bytes of the little-endian value field.
		/// </summary>
		protected void WriteIFDEntry(System.IO.BinaryWriter tiffWriter, short tag, short type, int entryValue, int valueCount)
		{
			tiffWriter.Write(tag);
			tiffWriter.Write(type);
			tiffWriter.Write(valueCount);
			tiffWriter.Write(entryValue);
		}

		/// <summary>
		/// Same layout with an unsigned value, used for offsets that may exceed int.MaxValue.
		/// </summary>
		protected void WriteIFDEntry(System.IO.BinaryWriter tiffWriter, short tag, short type, uint entryValue, int valueCount)
		{
			tiffWriter.Write(tag);
			tiffWriter.Write(type);
			tiffWriter.Write(valueCount);
			tiffWriter.Write(entryValue);
		}

		/// <summary>
		/// One strip for the whole image unless a subclass overrides it.
		/// </summary>
		protected virtual int GetRowsPerStrip()
		{
			return height;
		}

		/// <summary>
		/// Raw data length known before writing, taken from the constructor length for provider
		/// rows or from the input stream length otherwise.
		/// </summary>
		protected virtual uint GetStripByteCounts()
		{
			if (imageDataProvider != null)
			{
				return (uint)imageDataLength;
			}
			return (uint)input.Length;
		}

		/// <summary>
		/// Example: photometric 2 with alpha gives 4; unlisted values fall back to 1.
		/// </summary>
		private int GetSamplesPerPixel()
		{
			int result = 1;
			switch (photometricInterpretation)
			{
			case 0:
			case 1:
			case 3:
				result = 1;
				break;
			case 2:
				result = 3;
				if (includeAlphaChannel)
				{
					result++;
				}
				break;
			case 5:
				result = 4;
				break;
			}
			return result;
		}

		/// <summary>
		/// Int-offset variant: compresses the input into the stream, seeks back to rewrite the
		/// StripByteCounts entry and, if present, the next-IFD offset, then returns to the end of
		/// the data. Uncompressed input is copied as is.
		/// </summary>
		protected virtual void WriteImageDataAndOffsetsOld(System.IO.BinaryWriter tw, TiffCompression tiffCompression, int stripOffsets, int offsetToStripByteCount, int offsetToNextIFD, int stripCount)
		{
			if (tiffCompression != TiffCompression.Uncompressed)
			{
				long position = tw.BaseStream.Position;
				long num = 0L;
				if (tiffCompression == TiffCompression.Zip)
				{
					num = MivaFen.Core.Filters.Filter.FlateEncode(input, tw.BaseStream);
				}
				else
				{
					MivaFen.Core.Filters.LzwFilter lzwFilter = new MivaFen.Core.Filters.LzwFilter(new MivaFen.Core.Cos.PdfCosDictionary());
					lzwFilter.Encode(input, tw.BaseStream);
					num = tw.BaseStream.Position - position;
				}
				tw.Flush();
				position += num;
				tw.Seek(offsetToStripByteCount, System.IO.SeekOrigin.Begin);
				WriteIFDEntry(tw, 279, 4, (int)num);
				if (offsetToNextIFD > 0)
				{
					tw.Seek(offsetToNextIFD, System.IO.SeekOrigin.Begin);
					tw.Write(stripOffsets + (int)num);
				}
				tw.BaseStream.Seek((int)position, System.IO.SeekOrigin.Begin);
			}
			else
			{
				input.WriteTo(tw.BaseStream);
			}
		}

		protected virtual void WriteImageDataAndOffsets(System.IO.BinaryWriter tw, TiffCompression tiffCompression, uint stripOffsets, uint offsetToStripByteCount, uint offsetToNextIFD, int stripCount, int frameNumber)
		{
			if (tiffCompression != TiffCompression.Uncompressed)
			{
				long position = tw.BaseStream.Position;
				// One-row buffer; for example, width 10 with 3 samples of 8 bits gives 30 bytes.
				byte[] array = new byte[(width * GetSamplesPerPixel() * bitsPerComponent + 7) / 8];
				long num = 0L;
				if (tiffCompression == TiffCompression.Zip)
				{
					byte[] array2 = new byte[65536 * 4];
					System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(array2);
					// Zip data is a zlib stream: this two-byte header, then raw deflate output,
					// then the Adler-32 of the uncompressed rows.
					tw.BaseStream.Write(new byte[2] { 120, 156 }, 0, 2);
					// Adler-32 starts with its low sum at 1 and its high sum at 0.
					uint num2 = 1u;
					uint num3 = 0u;
					num = ((imageDataProvider == null) ? DeflateInputRows(tw.BaseStream, array, array2, memoryStream, ref num2, ref num3) : DeflateProviderRows(tw.BaseStream, array, array2, memoryStream, ref num2, ref num3));
					num += 2;
					// After the deflate stream is disposed, its final bytes remain in the buffer
					// and are written here.
					tw.BaseStream.Write(array2, 0, (int)memoryStream.Position);
					num += memoryStream.Position;
					// Adler-32 is stored big-endian, high sum first.
					tw.BaseStream.WriteByte((byte)(num3 >> 8));
					tw.BaseStream.WriteByte((byte)num3);
					tw.BaseStream.WriteByte((byte)(num2 >> 8));
					tw.BaseStream.WriteByte((byte)num2);
					num += 4;
				}
				else
				{
					if (imageDataProvider != null)
					{
						BuilderEventArgs e = new BuilderEventArgs(tw.BaseStream);
						ComponentType componentType = new ComponentType(e, ClientSettings.CloneDirectory(29700));
						componentType.ResolveDisk();
						componentType.AllocateCondition();
						// Provider rows are passed one at a time to componentType, which writes to
						// the base stream.
						for (int i = 0; i < height; i++)
						{
							imageDataProvider.ReadProcessedImageLine(i, array, 0, array.Length);
							componentType.CopyTreeNode(array, 0, array.Length);
						}
						componentType.CleanDockingPane();
					}
					else
					{
						MivaFen.Core.Filters.LzwFilter lzwFilter = new MivaFen.Core.Filters.LzwFilter(new MivaFen.Core.Cos.PdfCosDictionary());
						lzwFilter.Encode(input, tw.BaseStream);
					}
					num = tw.BaseStream.Position - position;
				}
				tw.Flush();
				position += num;
				// Rewrites the whole StripByteCounts entry with the actual compressed length.
				tw.BaseStream.Seek(offsetToStripByteCount, System.IO.SeekOrigin.Begin);
				WriteIFDEntry(tw, 279, 4, (int)num);
				if (offsetToNextIFD > 0)
				{
					tw.Flush();
					tw.BaseStream.Seek(offsetToNextIFD, System.IO.SeekOrigin.Begin);
					// If the next frame's offset would overflow 32 bits, a 0 link is written and
					// the writer is closed before throwing.
					if ((long)stripOffsets + num >= uint.MaxValue)
					{
						tw.Write(0);
						tw.Flush();
						tw.Close();
						throw new TiffEncodeException(ClientSettings.CloneDirectory(27451), frameNumber + 1);
					}
					tw.Write((uint)(stripOffsets + num));
				}
				// Returns to the end of the data so that another frame can be appended.
				tw.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
			}
			else if (imageDataProvider != null)
			{
				int num4 = GetSamplesPerPixel();
				// Uncompressed provider rows are width times samples times bits, rounded up to whole bytes.
				byte[] array3 = new byte[(width * num4 * bitsPerComponent + 7) / 8];
				for (int j = 0; j < height; j++)
				{
					imageDataProvider.ReadProcessedImageLine(j, array3, 0, array3.Length);
					tw.BaseStream.Write(array3, 0, array3.Length);
				}
			}
			else
			{
				// Input bytes are copied unchanged.
				input.WriteTo(tw.BaseStream);
			}
		}

		/// <summary>
		/// Deflates each input row into compressedBuffer through compressedStream, moves the bytes
		/// produced so far to output, and resets the memory stream so the buffer is reused. Returns
		/// the bytes written to output, not counting those flushed at disposal.
		/// </summary>
		private long DeflateInputRows(System.IO.Stream output, byte[] row, byte[] compressedBuffer, System.IO.MemoryStream compressedStream, ref uint adlerLow, ref uint adlerHigh)
		{
			long num = 0L;
			using (System.IO.Compression.DeflateStream destination = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Compress, leaveOpen: true))
			{
				for (int i = 0; i < height; i++)
				{
					input.Read(row, 0, row.Length);
					destination.Write(row, 0, row.Length);
					output.Write(compressedBuffer, 0, (int)compressedStream.Position);
					num += compressedStream.Position;
					compressedStream.Position = 0L;
					for (int j = 0; j < row.Length; j++)
					{
						// Adler-32 over the uncompressed bytes; for example, row [1,2] starting
						// from (1,0) gives a low sum of 4 and a high sum of 6.
						adlerLow = (adlerLow + row[j]) % 65521;
						adlerHigh = (adlerHigh + adlerLow) % 65521;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Same as DeflateInputRows, except that rows come from the image data provider by index.
		/// </summary>
		private long DeflateProviderRows(System.IO.Stream output, byte[] row, byte[] compressedBuffer, System.IO.MemoryStream compressedStream, ref uint adlerLow, ref uint adlerHigh)
		{
			long num = 0L;
			using (System.IO.Compression.DeflateStream destination = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Compress, leaveOpen: true))
			{
				for (int i = 0; i < height; i++)
				{
					imageDataProvider.ReadProcessedImageLine(i, row, 0, row.Length);
					destination.Write(row, 0, row.Length);
					output.Write(compressedBuffer, 0, (int)compressedStream.Position);
					num += compressedStream.Position;
					compressedStream.Position = 0L;
					for (int j = 0; j < row.Length; j++)
					{
						adlerLow = (adlerLow + row[j]) % 65521;
						adlerHigh = (adlerHigh + adlerLow) % 65521;
					}
				}
			}
			return num;
		}
	}
}
