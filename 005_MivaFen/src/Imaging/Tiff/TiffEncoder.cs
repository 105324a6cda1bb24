/*
 * Writes an image as one TIFF frame, or one frame of a multi-frame TIFF, in little-endian byte
 * order. EncodeFrame lays each frame out as the header (first frame only), the IFD, the next-IFD
 * pointer, two resolution rationals, an optional 16-bit color map and then the pixel data,
 * computing every offset up front from the IFD size. Pixel rows come from an IImageDataProvider or
 * from the input PdfStream and are stored uncompressed, Deflate-compressed as a zlib stream, or
 * LZW-compressed. For compressed data the strip byte count and next-IFD pointer are first written
 * with provisional values and later patched by seeking back, so the output stream must be
 * seekable.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Imaging.Tiff
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TiffEncoder : ImageEncoder
	{
		/// <summary>
		/// Bit flags tested by EncodeFrame: bit 2 writes the file header and bit 1 ends the IFD
		/// chain, so ONLY (3) does both and a middle frame passes 0.
		/// </summary>
		private const int TIFF_LAST_FRAME = 1;
		private const int TIFF_FIRST_FRAME = 2;
		private const int TIFF_ONLY_FRAME = 3;

		/// <summary>
		/// Codes for EncodeFrame's compression argument; any other value selects LZW.
		/// </summary>
		private const int TIFF_ENCODER_COMPRESSION_NONE = 0;
		private const int TIFF_ENCODER_COMPRESSION_DEFLATE = 1;

		/// <summary>
		/// BinaryWriter always writes little-endian, so every later multi-byte value matches the
		/// byte order this mark declares.
		/// </summary>
		private const short TIFF_BYTEORDER_LITTLE = 0x4949;
		private const short TIFF_SIGNATURE = 42;
		/// <summary>
		/// Size of the header, which is also the first IFD's offset and the first frame's ifdPos.
		/// </summary>
		private const int TIFF_8_BYTE_HDR_LGTH = 8;
		private const int TIFF_NEXT_IFD_OFFSET_LENGTH = 4;
		/// <summary>
		/// One IFD entry: 2-byte tag, 2-byte type, 4-byte count and 4-byte value, as WriteIFDEntry
		/// writes it.
		/// </summary>
		private const int TIFF_INTERNAL_ENTRY_BYTES_LENGTH = 12;
		private const int TIFF_STRIP_BYTE_ENTRY_LENGTH = 4;
		/// <summary>
		/// Two RATIONAL values of 8 bytes each after the next-IFD pointer; X sits 16 and Y 8 bytes
		/// before the color map or pixel data.
		/// </summary>
		private const int TIFF_RESOLUTION_ENTRIES_LENGTH = 16;
		private const int TIFF_RESOLUTION_UNIT_VALUE = 1;
		private const int TIFF_NO_OFFSET_NEXT_IFD = 0;
		/// <summary>
		/// Capacity of the fixed buffer that receives Deflate output; the bytes produced by one
		/// write to the DeflateStream must fit, because a MemoryStream over an array cannot grow.
		/// </summary>
		private const int TIFF_MAX_COMPRESSED_BYTES = 65536 * 4;
		/// <summary>
		/// zlib header placed before the raw Deflate data; an Adler-32 trailer closes the stream.
		/// </summary>
		private static readonly byte[] TIFF_CMINFO_DEFLATE = new byte[] { 0x78, 0x9C };

		private const short TIFF_TYPE_SHORT = 3;
		private const short TIFF_TYPE_LONG = 4;
		private const short TIFF_TYPE_RATIONAL = 5;

		private const short TIFF_TAG_IMAGE_WIDTH = 256;
		private const short TIFF_TAG_IMAGE_HEIGHT = 257;
		private const short TIFF_TAG_BITS_PER_SAMPLE = 258;
		private const short TIFF_TAG_COMPRESSION = 259;
		private const short TIFF_TAG_PHOTOMETRIC_INTERPRETATION = 262;
		private const short TIFF_TAG_FILL_ORDER = 266;
		private const short TIFF_TAG_STRIP_OFFSETS = 273;
		private const short TIFF_TAG_SAMPLES_PER_PIXEL = 277;
		private const short TIFF_TAG_ROWS_PER_STRIP = 278;
		private const short TIFF_TAG_STRIP_BYTE_COUNTS = 279;
		private const short TIFF_TAG_X_RESOLUTION = 282;
		private const short TIFF_TAG_Y_RESOLUTION = 283;
		private const short TIFF_TAG_T4_OPTIONS = 292;
		private const short TIFF_TAG_T6_OPTIONS = 293;
		private const short TIFF_TAG_RESOLUTION_UNIT = 296;
		private const short TIFF_TAG_COLOR_MAP = 320;
		private const short TIFF_TAG_EXTRA_SAMPLES = 338;

		private const short TIFF_PHOTOMETRIC_MINI_SWHITE = 0;
		private const short TIFF_PHOTOMETRIC_MINI_SBLACK = 1;
		private const short TIFF_PHOTOMETRIC_RGB = 2;
		private const short TIFF_PHOTOMETRIC_PALETTE = 3;
		private const short TIFF_PHOTOMETRIC_CMYK = 5;

		private const int TIFF_COMPRESSION_CCITT_G4 = 4;
		private const int TIFF_FILL_ORDER_MSB2LSB = 1;
		private const int TIFF_EXTRASAMPLE_ASSOCALPHA = 1;
		private const int TIFF_RES_UNIT_INCH = 2;

		/// <summary>
		/// Byte length of provider data, given to the second constructor and reported by
		/// GetStripByteCounts.
		/// </summary>
		private long imageDataSize;
		private int dpiX;
		private int dpiY;
		/// <summary>
		/// RGB triples, three bytes per entry; when non-null each frame gets a ColorMap entry and a
		/// 16-bit color table.
		/// </summary>
		private byte[] palette;
		private bool includeAlphaChannel;
		/// <summary>
		/// Decides samples per pixel and whether 1-bit data is tagged as CCITT G4.
		/// </summary>
		private short photometricInterpretation;

		#region Public Constructors

		/// <summary>
		/// Defaults to 96 dpi both ways and min-is-white; the strip byte count comes from the input
		/// stream's length.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, PdfStream input) : base(width, height, input)
		{
			dpiX = 96;
			dpiY = 96;
			photometricInterpretation = TIFF_PHOTOMETRIC_MINI_SWHITE;
		}

		/// <summary>
		/// Rows are read from the provider line by line; imageDataLength is written as the strip
		/// byte count before any data, and stays there for uncompressed frames.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength) : base(width, height, imageDataProvider)
		{
			dpiX = 96;
			dpiY = 96;
			photometricInterpretation = TIFF_PHOTOMETRIC_MINI_SWHITE;

			imageDataSize = imageDataLength;
		}

		#endregion

		#region Public Instance Properties

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiX
		{
			get
			{
				return dpiX;
			}
			set
			{
				dpiX = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiY
		{
			get
			{
				return dpiY;
			}
			set
			{
				dpiY = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] Palette
		{
			get
			{
				return palette;
			}
			set
			{
				palette = value;
			}
		}

		/// <summary>
		/// Adds an ExtraSamples entry (associated alpha) to every frame, but raises samples per
		/// pixel only for RGB.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncludeAlphaChannel
		{
			get
			{
				return includeAlphaChannel;
			}
			set
			{
				includeAlphaChannel = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short PhotometricInterpretation
		{
			get
			{
				return photometricInterpretation;
			}
			set
			{
				photometricInterpretation = value;
			}
		}

		#endregion

		#region Public Instance Methods

		/// <summary>
		/// Writes a single Deflate-compressed frame with header and a zero next-IFD pointer, as
		/// frame 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Encode(Stream outputStream)
		{
			EncodeFrame(outputStream, TIFF_ONLY_FRAME, TIFF_ENCODER_COMPRESSION_DEFLATE, 0);
		}

		/// <summary>
		/// frameNumber is used only in the exception raised near 4 GiB. Multi-frame callers call
		/// this again on the same stream, left at the end of the previous frame's data, because the
		/// previous frame's next-IFD pointer assumes the next IFD starts there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EncodeFrame(Stream outputStream, int frameType, int compression, int frameNumber)
		{
			// Example: 0 gives Uncompressed, 1 gives Zip, 2 or any other value gives LZW; the grey
			// 1-bit case below can still switch it to Uncompressed.
			TiffCompression tiffCompresson = (compression == TIFF_ENCODER_COMPRESSION_NONE) ? TiffCompression.Uncompressed : (compression == TIFF_ENCODER_COMPRESSION_DEFLATE) ? TiffCompression.Zip : TiffCompression.LZW;

			BinaryWriter bw = new BinaryWriter(outputStream);

			// Only a first or only frame writes the 8-byte header; later frames start their IFD
			// wherever the stream currently is.
			if ((frameType & TIFF_FIRST_FRAME) == TIFF_FIRST_FRAME)
			{
				// byteorder: II indicates little-endian, MM indicates big-endian
				bw.Write(TIFF_BYTEORDER_LITTLE);

				// TIFF signature: 42
				bw.Write(TIFF_SIGNATURE);

				// directory offset: offset of first IFD is right after the header
				bw.Write(TIFF_8_BYTE_HDR_LGTH); // idf directory is right after the header
			}

			// Base for every offset in this frame: 8 for the first frame, the end of the previous
			// frame's data otherwise.
			long ifdPos = outputStream.Position; // save ifd position

			// ifd fields count

			short ifdFieldsCount;

			// Fifteen entries are always written below; the palette adds ColorMap and alpha adds
			// ExtraSamples, and this count must match the entries written or stripOffset points to
			// the wrong place.
			if (palette != null)
			{
				ifdFieldsCount = 16;
			}
			else
			{
				ifdFieldsCount = 15;
			}

			if (includeAlphaChannel)
			{
				ifdFieldsCount++;
			}

			// Ceiling division: height 100 with 30 rows per strip gives 4 strips; the default
			// GetRowsPerStrip returns height, giving 1.
			int rowsPerStrip = GetRowsPerStrip();
			int numberOfStripes = (height + rowsPerStrip - 1)/ rowsPerStrip;

			bw.Write(ifdFieldsCount);

			WriteIFDEntry(bw, TIFF_TAG_IMAGE_WIDTH, TIFF_TYPE_LONG, width);
			WriteIFDEntry(bw, TIFF_TAG_IMAGE_HEIGHT, TIFF_TYPE_LONG, height);			
			WriteIFDEntry(bw, TIFF_TAG_BITS_PER_SAMPLE, TIFF_TYPE_SHORT, bitsPerComponent);

			// One-bit grey images always get compression 4 in the tag: the caller hands them over
			// CCITT G4-encoded, and their data is written as it is.
			if (photometricInterpretation == TIFF_PHOTOMETRIC_MINI_SWHITE || photometricInterpretation == TIFF_PHOTOMETRIC_MINI_SBLACK)
			{
				if (bitsPerComponent == 1)
				{
					// Clearing tiffCompresson makes WriteImageDataAndOffsets copy the data as it
					// is and keeps the 4 GiB check below active.
					tiffCompresson = TiffCompression.Uncompressed;
					WriteIFDEntry(bw, TIFF_TAG_COMPRESSION, TIFF_TYPE_SHORT, TIFF_COMPRESSION_CCITT_G4);
				}
				else
				{
					WriteIFDEntry(bw, TIFF_TAG_COMPRESSION, TIFF_TYPE_SHORT, (int)tiffCompresson);
				}
			}
			else
			{
				WriteIFDEntry(bw, TIFF_TAG_COMPRESSION, TIFF_TYPE_SHORT, (int)tiffCompresson);
			}

			WriteIFDEntry(bw, TIFF_TAG_PHOTOMETRIC_INTERPRETATION, TIFF_TYPE_SHORT, photometricInterpretation);
			WriteIFDEntry(bw, TIFF_TAG_FILL_ORDER, TIFF_TYPE_SHORT, TIFF_FILL_ORDER_MSB2LSB);

			// Each palette byte becomes a 16-bit value, so 256 RGB entries (768 bytes) take 1536
			// bytes.
			int paletteLength = (palette != null) ? (palette.Length * 2) : 0;

			// Pixel data follows the field count (2), the entries, the next-IFD pointer (4), the X
			// and Y rationals (8 + 8) and the color map. Example for a first frame, no palette, 15
			// fields: 8 + 2 + 180 + 4 + 16 = 210.
			long stripOffset = ifdPos + 2 + ifdFieldsCount * TIFF_INTERNAL_ENTRY_BYTES_LENGTH + TIFF_NEXT_IFD_OFFSET_LENGTH + 8 + 8 + paletteLength;

			// The count is numberOfStripes, but the single value written is the start of the data.
			WriteIFDEntry(bw, TIFF_TAG_STRIP_OFFSETS, TIFF_TYPE_LONG, (uint)stripOffset, numberOfStripes);

			int samplesPerPixel = GetSamplesPerPixel();
			WriteIFDEntry(bw, TIFF_TAG_SAMPLES_PER_PIXEL, TIFF_TYPE_SHORT, samplesPerPixel);

			if (includeAlphaChannel)
			{
				WriteIFDEntry(bw, TIFF_TAG_EXTRA_SAMPLES, TIFF_TYPE_SHORT, TIFF_EXTRASAMPLE_ASSOCALPHA);
			}

			WriteIFDEntry(bw, TIFF_TAG_ROWS_PER_STRIP, TIFF_TYPE_LONG, rowsPerStrip);

			// Flushed so BaseStream.Position reflects every entry written so far.
			bw.Flush();

			// Position of the StripByteCounts entry, kept so a compressed frame can rewrite it
			// once the real length is known.
			long nextTiffEntryPosition = bw.BaseStream.Position;

			if (numberOfStripes == 1)
			{
				// One strip stores its count inline: the provider length or the input length.
				WriteIFDEntry(bw, TIFF_TAG_STRIP_BYTE_COUNTS, TIFF_TYPE_LONG, (int) GetStripByteCounts());
			}
			else
			{
				// With several strips the value is an offset to a table after the strip offsets.
				WriteIFDEntry(bw, TIFF_TAG_STRIP_BYTE_COUNTS, TIFF_TYPE_LONG, (int)(stripOffset + numberOfStripes * TIFF_STRIP_BYTE_ENTRY_LENGTH), numberOfStripes);
			}

            // With stripOffset 210 and no palette, X points to 194 and Y to 202, right after the
            // next-IFD pointer.
            WriteIFDEntry(bw, TIFF_TAG_X_RESOLUTION, TIFF_TYPE_RATIONAL, (int)stripOffset - paletteLength - TIFF_RESOLUTION_ENTRIES_LENGTH);
			WriteIFDEntry(bw, TIFF_TAG_Y_RESOLUTION, TIFF_TYPE_RATIONAL, (int)stripOffset - paletteLength - (TIFF_RESOLUTION_ENTRIES_LENGTH / 2));

			WriteIFDEntry(bw, TIFF_TAG_T4_OPTIONS, TIFF_TYPE_LONG, 0); 
			WriteIFDEntry(bw, TIFF_TAG_T6_OPTIONS, TIFF_TYPE_LONG, 0);

			WriteIFDEntry(bw, TIFF_TAG_RESOLUTION_UNIT, TIFF_TYPE_SHORT, TIFF_RES_UNIT_INCH);

			// The color map sits just before the pixel data, and its count is palette.Length,
			// three values per entry.
			if (palette != null)
			{
				WriteIFDEntry(bw, TIFF_TAG_COLOR_MAP, TIFF_TYPE_SHORT, (int)stripOffset - paletteLength, palette.Length);
			}

			bw.Flush();

			long positionOffsetToNextIFD = 0; // position of the offset to next ifd
			bool forcedBreak = false;

			// A zero pointer ends the chain, and positionOffsetToNextIFD stays 0 so the pointer is
			// not rewritten later.
			if ((frameType & TIFF_LAST_FRAME) == TIFF_LAST_FRAME)
			{
				bw.Write(TIFF_NO_OFFSET_NEXT_IFD); // no offset to next ifd, this is the last frame
			}
			else
			{
				// Kept so a compressed frame can rewrite the pointer after its data length is
				// known.
				positionOffsetToNextIFD = bw.BaseStream.Position;
 
				// A 32-bit offset cannot reach 4294967295 or beyond, so for uncompressed data the
				// chain is ended here and, after this frame is written, an exception reports
				// frameNumber + 1.
				if(stripOffset + GetStripByteCounts() >= 4294967295L && tiffCompresson == TiffCompression.Uncompressed) //4 gb when stripOffset is unsinged int.
 				{					
 					bw.Write(0);
 					forcedBreak = true;
 				}
 				else
				{
					bw.Write((uint)stripOffset + GetStripByteCounts()); // offset to next ifd: compressed frames overwrite this later with the correct number
				}
			}

			// Each resolution is the rational dpi/1, read in inches through the ResolutionUnit
			// entry.
			bw.Write(dpiX); // x-resolution
			bw.Write(TIFF_RESOLUTION_UNIT_VALUE);

			bw.Write(dpiY); // y-resolution
			bw.Write(TIFF_RESOLUTION_UNIT_VALUE);

			bw.Flush();

			if (palette != null)
			{
				// Converts the RGB triples to the TIFF color map layout: all reds, then all
				// greens, then all blues, each 8-bit value repeated in both bytes of its 16-bit
				// value, so red 0x80 becomes 0x8080. Bytes past the last whole triple leave their
				// slots zero.
				byte[] rgb24bit = new byte[paletteLength];
				int length = palette.Length / 3;

				for (int i = 0; i < length; i++)
				{
					rgb24bit[2 * i] = palette[3 * i]; // red
					rgb24bit[2 * i + 1] = palette[3 * i]; // red

					rgb24bit[2 * (i + length)] = palette[3 * i + 1]; // green
					rgb24bit[2 * (i + length) + 1] = palette[3 * i + 1]; // green

					rgb24bit[2 * (i + (2 * length))] = palette[3 * i + 2]; // blue
					rgb24bit[2 * (i + (2 * length)) + 1] = palette[3 * i + 2]; // blue
				}

				outputStream.Write(rgb24bit, 0, paletteLength);
			}

			// Eight zero bytes per strip, written only when there is more than one strip.
			byte[] numberOfBytesForRow = new byte[numberOfStripes * TIFF_STRIP_BYTE_ENTRY_LENGTH * 2];

			if (numberOfStripes > 1)
			{
				bw.Write(numberOfBytesForRow);
			}

			bw.Flush();

			// write image data and offsets.
			WriteImageDataAndOffsets(bw, tiffCompresson, (uint) stripOffset, (uint) nextTiffEntryPosition, (uint) positionOffsetToNextIFD, numberOfStripes, frameNumber);

			// The frame is completely written before the writer, and with it the stream, is closed
			// and the exception thrown.
			if (forcedBreak)
            {
                bw.Close();
                
                throw new TiffEncodeException(SelectionResolver.NavigateProcess(27484), frameNumber +1);
            }
        }

		protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue)
		{
			WriteIFDEntry(tiffWriter, tag, type, entryValue, 1);
		}

		/// <summary>
		/// Writes one 12-byte entry; a SHORT value goes out as a 4-byte int, which in little-endian
		/// leaves it in the first two bytes of the value field, as TIFF requires.
		/// </summary>
		protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue, int valueCount)
		{
			tiffWriter.Write(tag); // tiff tag id
			tiffWriter.Write(type); // tiff tag type
			tiffWriter.Write(valueCount); // number of values
			tiffWriter.Write(entryValue); // the value
		}

		/// <summary>
		/// Takes strip offsets as uint, so they can go past the int range.
		/// </summary>
		protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, uint entryValue, int valueCount )
		{
			tiffWriter.Write(tag); // tiff tag id
			tiffWriter.Write(type); // tiff tag type
			tiffWriter.Write(valueCount); // number of values
			tiffWriter.Write(entryValue); // the value
		}

		/// <summary>
		/// One strip holds the whole image; subclasses can override this to split it.
		/// </summary>
		protected virtual int GetRowsPerStrip()
		{
			return height;
		}

		/// <summary>
		/// Uncompressed byte count of the frame's data; compressed frames later replace the value
		/// written from it.
		/// </summary>
		protected virtual uint GetStripByteCounts()
		{
			if (imageDataProvider != null)
			{
				return (uint) imageDataSize;
			}
			
			return (uint) input.Length;
		}

		/// <summary>
		/// Grey and palette images have 1 sample, RGB has 3, or 4 with alpha, and CMYK has 4; any
		/// other interpretation falls back to 1.
		/// </summary>
		private int GetSamplesPerPixel()
		{
			int samplesPerPixel = 1;

			if (photometricInterpretation == TIFF_PHOTOMETRIC_MINI_SWHITE || photometricInterpretation == TIFF_PHOTOMETRIC_MINI_SBLACK || photometricInterpretation == TIFF_PHOTOMETRIC_PALETTE)
			{
				samplesPerPixel = 1;
			}
			else if (photometricInterpretation == TIFF_PHOTOMETRIC_RGB)
			{
				samplesPerPixel = 3; // red, green, blue;

				if (includeAlphaChannel)
				{
					samplesPerPixel++;
				}
			}
			else if (photometricInterpretation == TIFF_PHOTOMETRIC_CMYK)
			{
				samplesPerPixel = 4; // cyan, magenta, yelllow, black;
			}

			return samplesPerPixel;
		}

		protected virtual void WriteImageDataAndOffsetsOld(BinaryWriter tw, TiffCompression tiffCompression, int stripOffsets, int offsetToStripByteCount, int offsetToNextIFD, int stripCount)
		{
			if (tiffCompression != TiffCompression.Uncompressed)
			{
				long positionBefore = tw.BaseStream.Position;

				long lenCompressed = 0;

				if (tiffCompression == TiffCompression.Zip)
				{
					lenCompressed = Filter.FlateEncode(input, tw.BaseStream);
				}
				else
				{
                    LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                    lzwFilter.Encode(input, tw.BaseStream);

					// get the length of compressed image data
					lenCompressed = tw.BaseStream.Position - positionBefore;
				}

				tw.Flush();
				positionBefore += lenCompressed;

				// write strip byte count
				long newPosition = tw.Seek(offsetToStripByteCount, SeekOrigin.Begin);

				WriteIFDEntry(tw, TIFF_TAG_STRIP_BYTE_COUNTS, TIFF_TYPE_LONG, (int) lenCompressed);

				// write offset to next ifd
				if (offsetToNextIFD > 0)
				{
					long newPos = tw.Seek(offsetToNextIFD, SeekOrigin.Begin);

					// write offset to next ifd					
					tw.Write(stripOffsets + (int) lenCompressed);
				}

				// goto back 
				tw.BaseStream.Seek(positionBefore, SeekOrigin.Begin);
			}
			else // write uncompressed image data
			{
                input.WriteTo(tw.BaseStream);
			}
		}

		/// <summary>
		/// Writes the pixel data at stripOffsets, where EncodeFrame has left the stream. For
		/// compressed data it measures the bytes written, seeks back to patch the StripByteCounts
		/// entry and the next-IFD pointer, then seeks to the data's end so the next frame continues
		/// there.
		/// </summary>
		protected virtual void WriteImageDataAndOffsets(BinaryWriter tw, TiffCompression tiffCompression, uint stripOffsets, uint offsetToStripByteCount, uint offsetToNextIFD, int stripCount, int frameNumber)
		{
			if (tiffCompression != TiffCompression.Uncompressed)
			{
				long positionBefore = tw.BaseStream.Position;
				
				// Bytes per row, rounded up: width 10 RGB at 8 bits gives 30; width 10 with one
				// 1-bit sample gives 2.
				int length = (width * GetSamplesPerPixel() * bitsPerComponent + 7) / 8;

				byte[] lineBuffer = new byte[length];

				long lenCompressed = 0;

				if (tiffCompression == TiffCompression.Zip)
				{
					byte[] compressedBuffer = new byte[TIFF_MAX_COMPRESSED_BYTES];

					MemoryStream compressedStream = new MemoryStream(compressedBuffer);

					tw.BaseStream.Write(TIFF_CMINFO_DEFLATE, 0, 2);

					// The Adler-32 sums start at a = 1 and b = 0 and are updated over the
					// uncompressed row bytes.
					uint a1 = 1;

					uint b1 = 0;

					if (imageDataProvider != null)
					{
						lenCompressed = DeflateProviderRows(tw.BaseStream, lineBuffer, compressedBuffer, compressedStream, ref a1, ref b1);
					}
					else
					{

						lenCompressed = DeflateInputRows(tw.BaseStream, lineBuffer, compressedBuffer, compressedStream, ref a1, ref b1);
					}

					// lenCompressed adds the 2-byte header, then the bytes the DeflateStream
					// emitted when it was disposed, then the 4-byte trailer.
					lenCompressed += 2;

					// Final Deflate output from the disposed DeflateStream, which the row helpers
					// have not yet copied out.
					tw.BaseStream.Write(compressedBuffer, 0, (int) compressedStream.Position);
					lenCompressed += compressedStream.Position;

					// Adler-32 is stored big-endian as b then a, the value (b << 16) | a.
					tw.BaseStream.WriteByte((byte)((b1 >> 8) & 0xFF));
					tw.BaseStream.WriteByte((byte)(b1 & 0xFF));
					tw.BaseStream.WriteByte((byte)((a1 >> 8) & 0xFF));
					tw.BaseStream.WriteByte((byte)(a1 & 0xFF));

					lenCompressed += 4;
				}
				else
				{
					if (imageDataProvider != null)
					{
						// Provider rows are fed one at a time through IncreaseProcess, after
						// DeployEmulator and DeleteEmulator and before JoinProject; the length is
						// then taken from how far the stream position moved.
						NetworkLoader lzwEncoder = new NetworkLoader(new PathManager(tw.BaseStream), "");
						lzwEncoder.DeployEmulator();
						bool started = lzwEncoder.DeleteEmulator();
						for (int i = 0; i < height; i++)
						{
							imageDataProvider.ReadProcessedImageLine(i, lineBuffer, 0, lineBuffer.Length);
							bool written = lzwEncoder.IncreaseProcess(lineBuffer, 0, lineBuffer.Length);
						}
						lzwEncoder.JoinProject();
					}
					else
					{
                        LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                        lzwFilter.Encode(input, tw.BaseStream);
					}

					// get the length of compressed image data
					lenCompressed = tw.BaseStream.Position - positionBefore;
				}

				tw.Flush();
				// positionBefore now marks the end of this frame's data.
				positionBefore += lenCompressed;

				// write strip byte count
				long newPosition = tw.BaseStream.Seek(offsetToStripByteCount, SeekOrigin.Begin);

				// Overwrites, in place and at the same 12 bytes, the entry EncodeFrame wrote.
				WriteIFDEntry(tw, TIFF_TAG_STRIP_BYTE_COUNTS, TIFF_TYPE_LONG, (int)lenCompressed);

				// write offset to next ifd
				if (offsetToNextIFD > 0)
				{
					tw.Flush();
					// Reached only for a first or middle frame, whose pointer position is nonzero.
					long newPos = tw.BaseStream.Seek(offsetToNextIFD, SeekOrigin.Begin);

					// write offset to next ifd			
					if(stripOffsets + lenCompressed >= 4294967295L)//4 gb when uint.
					{
						// The chain is ended with 0, the writer and stream are closed, and
						// frameNumber + 1 is reported.
						tw.Write(0);
						tw.Flush();
						tw.Close();
						throw new TiffEncodeException(SelectionResolver.NavigateProcess(27484), frameNumber + 1);
					}
					tw.Write((uint) (stripOffsets + lenCompressed));
				}

				// goto back 
				long seek = tw.BaseStream.Seek(positionBefore, SeekOrigin.Begin);
			}
			else // write uncompressed image data
			{
				// Provider rows are copied one line at a time; input data is copied in one piece.
				if (imageDataProvider != null)
				{
					// Bytes per row, rounded up to whole bytes, from bitsPerComponent.
					int bytesPerRow = (width * GetSamplesPerPixel() * bitsPerComponent + 7) / 8;
					byte[] rowData = new byte[bytesPerRow];

					for (int i = 0; i < height; i++)
					{
						imageDataProvider.ReadProcessedImageLine(i, rowData, 0, rowData.Length);
						tw.BaseStream.Write(rowData, 0, rowData.Length);
					}
				}
				else
				{
					input.WriteTo(tw.BaseStream);
				}
			}
		}

		#endregion

		#region Private Instance Methods
 
 		/// <summary>
 		/// Compresses each provider row through a DeflateStream writing into compressedStream, and
 		/// after each row copies whatever compressed bytes have appeared to outputStream. The
 		/// DeflateStream leaves compressedStream open, so its final bytes, emitted on dispose, stay
 		/// there for the caller. Returns the bytes copied out here and updates the Adler-32 sums
 		/// over the raw rows: row {1, 2} from a = 1, b = 0 gives a = 2, b = 2, then a = 4, b = 6.
 		/// </summary>
 		private long DeflateProviderRows(Stream outputStream, byte[] rowBuffer, byte[] compressedBuffer, MemoryStream compressedStream, ref uint adlerA, ref uint adlerB) {
 
 			long totalLength = 0;


			using (System.IO.Compression.DeflateStream deflateStream = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Compress, true)) {
 
 				for (int i = 0; i < height; i++) {
 
 					imageDataProvider.ReadProcessedImageLine(i, rowBuffer, 0, rowBuffer.Length);
 
					deflateStream.Write(rowBuffer, 0, rowBuffer.Length);
 
 					outputStream.Write(compressedBuffer, 0, (int)compressedStream.Position);
 
 					totalLength = totalLength + compressedStream.Position;
 
 					// Rewinding reuses the fixed buffer, so it only holds output produced since
 					// the previous row.
 					compressedStream.Position = 0;
 
 					for (int k = 0; k < rowBuffer.Length; k++) {
 
 						// 65521 is the Adler-32 modulus.
 						adlerA = ((adlerA + (uint)(rowBuffer[k] & 0xff)) % 65521u);
 
 						adlerB = (adlerB + adlerA) % 65521u;
 
 					}

				}
			}

 			return totalLength;

 		}

 		/// <summary>
 		/// Same steps as DeflateProviderRows, but each of the height rows is read from input in
 		/// rowBuffer.Length chunks.
 		/// </summary>
 		private long DeflateInputRows(Stream outputStream, byte[] rowBuffer, byte[] compressedBuffer, MemoryStream compressedStream, ref uint adlerA, ref uint adlerB) {

 			long totalLength = 0;

 
 			using (System.IO.Compression.DeflateStream deflateStream = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Compress, true)) {
 
 				for (int i = 0; i < height; i++) {
 
 					int bytesRead = input.Read(rowBuffer, 0, rowBuffer.Length);
 
					deflateStream.Write(rowBuffer, 0, rowBuffer.Length);
 
 					outputStream.Write(compressedBuffer, 0, (int)compressedStream.Position);
 
 					totalLength = totalLength + compressedStream.Position;
 
 					compressedStream.Position = 0;
 
 					for (int k = 0; k < rowBuffer.Length; k++) {
 
 						adlerA = ((adlerA + (uint)(rowBuffer[k] & 0xff)) % 65521u);
 
 						adlerB = (adlerB + adlerA) % 65521u;
 
 					}

				}
			}

 			return totalLength;
 
 		}
 
		#endregion
	}

}
