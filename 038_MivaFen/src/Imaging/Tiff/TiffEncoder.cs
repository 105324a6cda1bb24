using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Imaging.Tiff
{
	/// <summary>
	/// TIFF encoder.
	/// http://www.adobe.io/open/standards/TIFF.html.
	/// http://partners.adobe.com/public/developer/en/tiff/TIFF6.pdf.
	/// </summary>
	[SuppressMessage("ReSharper", "JoinDeclarationAndInitializer")]
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TiffEncoder : ImageEncoder
	{
		/// <summary>
		/// Only used when data comes from an image data provider, where the encoded length cannot
		/// be taken from a stream.
		/// </summary>
		private long _imageDataLength;
		private int _dpiX;
		private int _dpiY;
		private byte[] _imagePalette;
		private bool _includeAlphaChannel;
		private short _photometricInterpretation;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, PdfStream input) : base(width, height, input)
		{
			_dpiX = _dpiY = 96;
			_photometricInterpretation = (short)TiffPhotometricInterpretation.WhiteIsZero;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength) : base(width, height, imageDataProvider)
		{
			_dpiX = _dpiY = 96;
			_photometricInterpretation = (short)TiffPhotometricInterpretation.WhiteIsZero;
			_imageDataLength = imageDataLength;
		}

		/// <summary>
		/// Gets or sets horizontal DpiX.
		/// Default value is 96.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiX
		{
			get { return _dpiX; }
			set { _dpiX = value; }
		}

		/// <summary>
		/// Gets or sets vertical DpiY.
		/// Default value is 96.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiY
		{
			get { return _dpiY; }
			set { _dpiY = value; }
		}

		/// <summary>
		/// Gets or sets color palette for indexed color image.
		/// Default value is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] Palette
		{
			get { return _imagePalette; }
			set { _imagePalette = value; }
		}

		/// <summary>
		/// Gets or sets flag indicating is alpha channel is included in image color data.
		/// Default is false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncludeAlphaChannel
		{
			get { return _includeAlphaChannel; }
			set { _includeAlphaChannel = value; }
		}

		/// <summary>
		/// Gets or sets photometric interpretation type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short PhotometricInterpretation
		{
			get { return _photometricInterpretation; }
			set { _photometricInterpretation = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Encode(Stream outputStream)
		{
			// 3 sets both the first-frame and last-frame bits, so a header is written and the IFD
			// chain ends. Compression 1 selects Deflate.
			EncodeFrame(outputStream, 3, 1, 0);
		}

		/// <summary>
		/// Encodes image as TIFF file.
		/// </summary>
		/// <param name="outputStream">Stream for encoded image data.</param>
		/// <param name="frameType">Frame type flags: 2 - first frame (file header is written), 1 - last frame, 3 - single frame, 0 - intermediate frame.</param>
		/// <param name="compression">The value indicates TIFF compression: 0 - none, 1 - Zip, other - Lzw.</param>
		/// <param name="frameNumber">Frame order number.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EncodeFrame(Stream outputStream, int frameType, int compression, int frameNumber)
		{
			int tiffCompression;

			// Mapping from caller codes to TIFF Compression tag values: 1 means none, 32946 means
			// Deflate, 5 means LZW.
			if (compression == 0)
				tiffCompression = 1;
			else if (compression == 1)
				tiffCompression = 32946; //zip
			else
				tiffCompression = 5; //lzw

			TiffCompression tiffCompressionType = (TiffCompression)tiffCompression;
			BinaryWriter tw = new BinaryWriter(outputStream); //stream does not need to be disposed. it's done  from outside

			//TIFF file header
			if ((frameType & 2) == 2) //is first frame
			{
				// 'II' marks little-endian, which matches BinaryWriter's byte order.
				tw.Write((short)0x4949); //byte order ‘II’ (Intel)
				tw.Write((short)0x002A); //TIFF version 42
				tw.Write((int)8); //offset to 0-th IFD
			}

			//frame offset.
			long frameOffset = outputStream.Position;

			//IFD(Image File Directory) colours, image data description, and a pointer to the data itself.
			//IFD Entry count 2 bytes.
			short ifdEntryCount;

			// The count must equal the number of WriteIFDEntry calls below: 15 base entries, plus
			// ColorMap when a palette is set, plus the extra-samples entry when alpha is included.
			if (_imagePalette == null)
				ifdEntryCount = 15;
			else
				ifdEntryCount = 16;

			if (_includeAlphaChannel)
				ifdEntryCount++;

			var bitsPerItem = bitsPerComponent;

			int rowsPerStrip = GetRowsPerStrip();

			int stripCount = (height + rowsPerStrip - 1) / rowsPerStrip;

			tw.Write(ifdEntryCount);

			//ImageTag.
			WriteIFDEntry(tw, (short)TiffTagType.ImageWidth, (short)TiffFieldType.Long, width);
			WriteIFDEntry(tw, (short)TiffTagType.ImageHeight, (short)TiffFieldType.Long, height);
			WriteIFDEntry(tw, (short)TiffTagType.BitsPerSample, (short)TiffFieldType.Short, bitsPerItem);
			if (this._photometricInterpretation == (short)TiffPhotometricInterpretation.WhiteIsZero || this._photometricInterpretation == (short)TiffPhotometricInterpretation.BlackIsZero)
			{
				//Bilevel grayscale images are tagged as CCITT group 4 compressed: the caller hands them
				//over G4-encoded, so their data is written as it is.
				if (bitsPerComponent == 1)
				{
					tiffCompressionType = TiffCompression.Uncompressed;
					WriteIFDEntry(tw, (short)TiffTagType.Compression, (short)TiffFieldType.Short, 4);
				}
				else
					WriteIFDEntry(tw, (short)TiffTagType.Compression, (short)TiffFieldType.Short, (int)tiffCompressionType);
			}
			else
				WriteIFDEntry(tw, (short)TiffTagType.Compression, (short)TiffFieldType.Short, (int)tiffCompressionType);

			WriteIFDEntry(tw, (short)TiffTagType.PhotometricInterpretation, (short)TiffFieldType.Short, _photometricInterpretation);
			WriteIFDEntry(tw, (short)TiffTagType.FillOrder, (short)TiffFieldType.Short, 1);
			int samplesPerPixel = ProcessLine();
			int paletteSize = _imagePalette != null ? (_imagePalette.Length * 2) : 0;
			// IFD layout for a frame: 2-byte entry count, 12 bytes per entry, 4-byte next-IFD
			// offset, then two 8-byte rationals, then the palette, then the strip data. With 15
			// entries at frameOffset 8 and no palette, strip data starts at 8+2+180+4+16 = 210.
			// Any entry added or removed must match ifdEntryCount, or every offset after it
			// shifts.
			long stripOffsetsTagValueOffset = frameOffset + 2 + (ifdEntryCount * 12) + 4 + 8 + 8 + paletteSize; // 2 bytes for fields count, 12 bytes per tag, 4 bytes for next IFD offset, 8 bytes for each TagType.Short rational
			WriteIFDEntry(tw, (short)TiffTagType.StripOffsets, (short)TiffFieldType.Long, (uint)stripOffsetsTagValueOffset, stripCount);
			WriteIFDEntry(tw, (short)TiffTagType.SamplesPerPixel, (short)TiffFieldType.Short, samplesPerPixel);
			if (_includeAlphaChannel)
			{
				//1 means associated alpha data (with pre-multiplied color).
				WriteIFDEntry(tw, (short)338, (short)TiffFieldType.Short, (int)1);
			}
			WriteIFDEntry(tw, (short)TiffTagType.RowsPerStrip, (short)TiffFieldType.Long, rowsPerStrip);
			tw.Flush();
			// Position of the StripByteCounts entry, saved so the compressed writer can seek back
			// and overwrite it once the real compressed length is known.
			long stripByteCountsTagValueOffset = tw.BaseStream.Position;

			if (stripCount == 1)
				WriteIFDEntry(tw, (short)TiffTagType.StripByteCounts, (short)TiffFieldType.Long, GetStripByteCounts(), 1);
			else
				WriteIFDEntry(tw, (short)TiffTagType.StripByteCounts, (short)TiffFieldType.Long, (int)(stripOffsetsTagValueOffset + (stripCount * 4)), stripCount);
			// The resolution rationals sit just before the palette, so their offsets are counted
			// back from the strip data offset: XResolution at 16 bytes back, YResolution at 8
			// bytes back.
			WriteIFDEntry(tw, (short)TiffTagType.XResolution, (short)TiffFieldType.Rational, (int)stripOffsetsTagValueOffset - paletteSize - 16); //16 bytes written as the TagType.Short rationals.
			WriteIFDEntry(tw, (short)TiffTagType.YResolution, (short)TiffFieldType.Rational, (int)stripOffsetsTagValueOffset - paletteSize - 8); // 8 bytes written as the TagType.Short rational.

			WriteIFDEntry(tw, (short)TiffTagType.T4Options, (short)TiffFieldType.Long, (int)0);
			WriteIFDEntry(tw, (short)TiffTagType.T6Options, (short)TiffFieldType.Long, (int)0);
			WriteIFDEntry(tw, (short)TiffTagType.ResolutionUnit, (short)TiffFieldType.Short, (int)2); // inch

			if (_imagePalette != null)
				WriteIFDEntry(tw, (short)TiffTagType.ColorMap, (short)TiffFieldType.Short, (int)stripOffsetsTagValueOffset - paletteSize, _imagePalette.Length);

			tw.Flush();
			long nextIfdOffset = 0;
			bool errorTiffMaxSize = false;

			// last frame: the next IFD offset is 0.
			if ((frameType & 1) == 1)
				tw.Write((int)0);
			else
			{
				//save next IFD position;
				nextIfdOffset = tw.BaseStream.Position;

				// TIFF offsets are 32-bit. When uncompressed data would push the next IFD past
				// uint.MaxValue, a zero is written and the exception is thrown only after the data
				// is out. Compressed sizes are not known yet, so they are checked later in
				// WriteImageDataAndOffsets.
				if ((stripOffsetsTagValueOffset + GetStripByteCounts() >= uint.MaxValue) && tiffCompressionType == TiffCompression.Uncompressed)
				{
					//offset for the next data block is invalid. will throw TiffEncodeException later.
					tw.Write((int)0);
					errorTiffMaxSize = true;
				}
				else
					tw.Write((uint)(stripOffsetsTagValueOffset + GetStripByteCounts()));
			}

			//Resolution of the horizontal axis.
			//Numerator.
			tw.Write(_dpiX);
			//Denumerator, must be no 0;
			tw.Write((uint)1);

			//Resolution of the vertical axis.
			//Numerator.
			tw.Write(_dpiY);
			//Denumerator, must be no 0;
			tw.Write((uint)1);

			tw.Flush();

			//write color palette.
			if (_imagePalette != null)
			{
				// The input palette is interleaved RGB triplets. TIFF stores all reds, then all
				// greens, then all blues, each as a 16-bit value. Copying the 8-bit value into
				// both bytes maps 0xFF to 0xFFFF. For example, 256 entries take 768 input bytes
				// and 1536 output bytes.
				var paletteByteLength = _imagePalette.Length * 2;
				var palette = new byte[paletteByteLength];
				var tiffPaletteLength = _imagePalette.Length / 3;

				for (var i = 0; i < tiffPaletteLength; i++)
				{
					palette[2 * i] = _imagePalette[3 * i];
					palette[2 * i + 1] = _imagePalette[3 * i];
					palette[2 * (i + tiffPaletteLength)] = _imagePalette[3 * i + 1];
					palette[2 * (i + tiffPaletteLength) + 1] = _imagePalette[3 * i + 1];
					palette[2 * (i + 2 * tiffPaletteLength)] = _imagePalette[3 * i + 2];
					palette[2 * (i + 2 * tiffPaletteLength) + 1] = _imagePalette[3 * i + 2];
				}

				outputStream.Write(palette, 0, paletteByteLength);
			}

			//data stripes lengths.
			byte[] offsets = new byte[stripCount * 4 * 2];
			// Placeholder space for the per-strip offset and byte-count arrays. It is only needed
			// when there are several strips, since a single strip's values fit inline in the
			// entry.
			if (stripCount > 1)
				tw.Write(offsets);

			tw.Flush();
			WriteImageDataAndOffsets(tw, tiffCompressionType, (uint)stripOffsetsTagValueOffset, (uint)stripByteCountsTagValueOffset, (uint)nextIfdOffset, stripCount, frameNumber);

			//at this point exception is throw only if TiffCompressionType.Uncompressed used and data offset is invalid for TIF 4 bytes.
			if (errorTiffMaxSize)
			{
				tw.Close();
				throw new TiffEncodeException("File too large for TIFF Encoding and Compression.", frameNumber + 1);
			}
		}

		protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue)
		{
			WriteIFDEntry(tiffWriter, tag, type, entryValue, 1);
		}

		/// <summary>
		/// An IFD entry is 12 bytes: tag, type, count, and a 4-byte value or offset.
		/// </summary>
		protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue, int valueCount)
		{
			tiffWriter.Write(tag);
			tiffWriter.Write(type);
			tiffWriter.Write(valueCount);
			tiffWriter.Write(entryValue);
		}

		protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, uint entryValue, int valueCount)
		{
			tiffWriter.Write(tag);
			tiffWriter.Write(type);
			tiffWriter.Write(valueCount);
			tiffWriter.Write(entryValue);
		}

		protected virtual int GetRowsPerStrip()
		{
			// Subclasses may return fewer rows. The strip count is then rounded up, so 100 rows at
			// 30 rows per strip gives 4 strips.
			return height; //full image is in single strip by default for tiff encoder.
		}

		protected virtual uint GetStripByteCounts()
		{
			if (imageDataProvider != null)
				return (uint)_imageDataLength;
			return (uint)input.Length;
		}

		/// <summary>
		/// Returns samples per pixel for the photometric model: 1 for grey or palette, 3 for RGB or
		/// 4 with alpha, 4 for separated. Any other value falls back to 1.
		/// </summary>
		private int ProcessLine()
		{
			var col = 1;
			if (this._photometricInterpretation == (int)TiffPhotometricInterpretation.WhiteIsZero
				|| this._photometricInterpretation == (int)TiffPhotometricInterpretation.BlackIsZero
				|| this._photometricInterpretation == (int)TiffPhotometricInterpretation.PaletteColor)
			{
				col = 1;
			}
			else if (this._photometricInterpretation == (int)TiffPhotometricInterpretation.Rgb)
			{
				col = 3;
				if (this._includeAlphaChannel)
				{
					col += 1;
				}
			}
			else if (this._photometricInterpretation == (int)TiffPhotometricInterpretation.Sep)
			{
				col = 4;
			}

			return col;
		}

		/// <summary>
		/// Writes image data and updates the strip byte count and the next IFD offset.
		/// </summary>
		/// <param name="tw"></param>
		/// <param name="tiffCompression"></param>
		/// <param name="stripOffsets"></param>
		/// <param name="offsetToStripByteCount"></param>
		/// <param name="offsetToNextIFD"></param>
		/// <param name="stripCount"></param>
		protected virtual void WriteImageDataAndOffsetsOld(BinaryWriter tw, TiffCompression tiffCompression, int stripOffsets, int offsetToStripByteCount, int offsetToNextIFD, int stripCount)
		{
			if (tiffCompression != TiffCompression.Uncompressed)
			{
				long stripLengthInsertionPoint = tw.BaseStream.Position;

				long stripLength = 0;
				if (tiffCompression == TiffCompression.Zip)
				{
					stripLength = Filter.FlateEncode(input, tw.BaseStream);
				}
				else
				{
					LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
					lzwFilter.Encode(input, tw.BaseStream);
					stripLength = tw.BaseStream.Position - stripLengthInsertionPoint;
				}

				tw.Flush();
				// shift the insertion point to compensate for the fact that we only learned the strip length after encoding the data
				stripLengthInsertionPoint += stripLength;
				// write the strip length into the IFD data
				tw.Seek(offsetToStripByteCount, SeekOrigin.Begin);
				WriteIFDEntry(tw, (short)TiffTagType.StripByteCounts, (short)TiffFieldType.Long, (int)stripLength);
				// Update offset for the next IFD
				if (offsetToNextIFD > 0)
				{
					var r = tw.Seek(offsetToNextIFD, SeekOrigin.Begin);
					tw.Write(stripOffsets + (int)stripLength);
				}
				tw.BaseStream.Seek(stripLengthInsertionPoint, SeekOrigin.Begin);
			}
			else
				input.WriteTo(tw.BaseStream);
		}

		protected virtual void WriteImageDataAndOffsets(BinaryWriter tw, TiffCompression tiffCompression, uint stripOffsets, uint offsetToStripByteCount, uint offsetToNextIFD, int stripCount, int frameNumber)
		{
			if (tiffCompression != TiffCompression.Uncompressed) {
				long stripLengthInsertionPoint = tw.BaseStream.Position;
				// One row of bytes: width × samples × bits, rounded up to whole bytes. For
				// example, 10 px × 3 × 8 bits gives 30 bytes, and 10 px × 1 × 1 bit gives (10+7)/8
				// = 2 bytes.
				var data = new byte[(this.width * this.ProcessLine() * this.bitsPerComponent + 7) / 8];
				long stripLength = 0;

				if (tiffCompression == TiffCompression.Zip) {
					byte[] streamBuffer = new byte[65536 * 4];
					MemoryStream msCompressed = new MemoryStream(streamBuffer);
					// 0x78 0x9C is the zlib header. DeflateStream emits raw deflate, so the header
					// here and the Adler-32 trailer below wrap it as a zlib stream, which TIFF
					// Deflate readers expect.
					tw.BaseStream.Write(new byte[] { 120, 156 }, 0, 2);// write vlid zip header
					uint adlerLow = 1, adlerHigh = 0;

					if (this.imageDataProvider != null)
						stripLength = this.DeflateDictionary(tw.BaseStream, data, streamBuffer, msCompressed, ref adlerLow, ref adlerHigh);
					else
						stripLength = this.DeflateObject(tw.BaseStream, data, streamBuffer, msCompressed, ref adlerLow, ref adlerHigh);
					// Two bytes for the zlib header, then whatever DeflateStream flushed when it
					// was disposed, then the 4-byte checksum.
					stripLength += 2;
					tw.BaseStream.Write(streamBuffer, 0, (int)msCompressed.Position);
					stripLength += msCompressed.Position;
					// The Adler-32 checksum is written big-endian, high sum first, as zlib
					// requires.
					tw.BaseStream.WriteByte((byte)(adlerHigh >> 8));
					tw.BaseStream.WriteByte((byte)(adlerHigh));
					tw.BaseStream.WriteByte((byte)(adlerLow >> 8));
					tw.BaseStream.WriteByte((byte)(adlerLow));
					stripLength += 4;
				} 
				else {
					if (this.imageDataProvider != null) 
					{
						var lzwWriter = new ActivityInfo(new SelectionCollection(tw.BaseStream), "");
						lzwWriter.ClearDisk();
						lzwWriter.UnregisterXmlFile();

						for (int i = 0; i < height; i++) 
						{
							this.imageDataProvider.ReadProcessedImageLine(i, data, 0, data.Length);
							lzwWriter.ResolveControl(data, 0, data.Length);
						}

						lzwWriter.RebuildIcon();
					} 
					else {
						LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
						lzwFilter.Encode(this.input, tw.BaseStream);
					}

					stripLength = tw.BaseStream.Position - stripLengthInsertionPoint;
				}

				tw.Flush();
				// shift the insertion point to compensate for the fact that we only learned the strip length after encoding the data
				stripLengthInsertionPoint += stripLength;
				// write the strip length into the IFD data
				var requestorHelper = tw.BaseStream.Seek(offsetToStripByteCount, SeekOrigin.Begin);
				WriteIFDEntry(tw, (short)TiffTagType.StripByteCounts, (short)TiffFieldType.Long, (int)stripLength);
				// Update offset for the next IFD
				if (offsetToNextIFD > 0) 
				{
					tw.Flush();
					var pushOut = tw.BaseStream.Seek(offsetToNextIFD, SeekOrigin.Begin);
					// The next frame's IFD follows this strip. Its offset must fit in 32 bits, or
					// the file cannot be written.
					if ((stripOffsets + (long)stripLength >= uint.MaxValue))
					{
						tw.Write((int)0);
						tw.Flush();
						tw.Close();
						throw new TiffEncodeException("Image too large for TIFF Encoding and Compression.", frameNumber + 1);
					}
					else
						tw.Write(stripOffsets + (uint)stripLength);
				}

				tw.BaseStream.Seek(stripLengthInsertionPoint, SeekOrigin.Begin);
			}
			else 
			{
				if (this.imageDataProvider != null) 
				{
					int lineByteCount = ProcessLine();
					// One row of bytes: width × samples × bits, rounded up to whole bytes.
					byte[] buffer = new byte[(this.width * lineByteCount * this.bitsPerComponent + 7) / 8];

					for (int i = 0; i < height; i++) 
					{
						imageDataProvider.ReadProcessedImageLine(i, buffer, 0, buffer.Length);
						tw.BaseStream.Write(buffer, 0, buffer.Length);
					}
					return;
				}
				//Не сбрасывает тэг StripByteCounts
				input.WriteTo(tw.BaseStream);
			}
		}

		private long DeflateObject(Stream output, byte[] line, byte[] compressedBuffer, MemoryStream compressed, ref uint adlerLow, ref uint adlerHigh)
		{
			long length = 0;
			using (var defl = new System.IO.Compression.DeflateStream(compressed, System.IO.Compression.CompressionMode.Compress, true))
			{
				for (int y = 0; y < this.height; y++)
				{
					int read = this.input.Read(line, 0, line.Length);

					defl.Write(line, 0, line.Length);

					// DeflateStream writes into the fixed 256 KiB buffer. It is drained to the
					// output after every row and rewound, so the buffer never has to hold more
					// than one row's compressed output.
					output.Write(compressedBuffer, 0, (int)(compressed.Position));
					length += compressed.Position;
					compressed.Position = 0;

					for (int count = 0; count < line.Length; count++)
					{
						// Adler-32 is computed over the uncompressed bytes, modulo 65521.
						adlerLow = ((adlerLow + line[count]) % 65521);
						adlerHigh = ((adlerHigh + adlerLow) % 65521);
					}
				}
			}

			return length;
		}

		private long DeflateDictionary(Stream output, byte[] line, byte[] compressedBuffer, MemoryStream compressed, ref uint adlerLow, ref uint adlerHigh)
		{
			long length = 0;
			using (var defl = new System.IO.Compression.DeflateStream(compressed, System.IO.Compression.CompressionMode.Compress, true))
			{
				for (int y = 0; y < this.height; y++)
				{
					this.imageDataProvider.ReadProcessedImageLine(y, line, 0, line.Length);
					defl.Write(line, 0, line.Length);

					output.Write(compressedBuffer, 0, (int)(compressed.Position));
					length += compressed.Position;
					compressed.Position = 0;

					for (int count = 0; count < line.Length; count++)
					{
						adlerLow = ((adlerLow + line[count]) % 65521);
						adlerHigh = ((adlerHigh + adlerLow) % 65521);
					}
				}
			}

			return length;
		}
	}
}
