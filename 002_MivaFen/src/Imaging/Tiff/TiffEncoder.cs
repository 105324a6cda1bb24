using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.NetCore;

namespace MivaFen.Imaging.Tiff
{
	/// <summary>
	/// Represents advanced Tiff image encoder.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TiffEncoder : ImageEncoder
	{
		/// <summary>
		/// Creates tiff encoder.
		/// </summary>
		/// <param name="width">Target image width.</param>
		/// <param name="height">Target image height.</param>
		/// <param name="input">Encoder input stream.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, PdfStream input) : base(width, height, input){
				dpiX = 96;
				dpiY = 96;
				photometricInterpretation = 0;
		}

		/// <summary>
		/// Creates a tiff encoder that reads the image lines from a provider.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TiffEncoder(int width, int height, MivaFen.Content.IImageDataProvider imageDataProvider, long imageDataLength) : base(width, height, imageDataProvider, imageDataLength){
				dpiX = 96;
				dpiY = 96;
				photometricInterpretation = 0;
		}

		int dpiX;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiX{
			get{
				return dpiX;
			}
			set{
				dpiX = value;
			}
		}

		int dpiY;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DpiY{
			get{
				return dpiY;
			}
			set{
				dpiY = value;
			}
		}

		byte[] palette;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] Palette{
			get{
				return palette;
			}
			set{
				palette = value;
			}
		}

		bool includeAlphaChannel;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncludeAlphaChannel{
			get{
				return includeAlphaChannel;
			}
			set{
				includeAlphaChannel = value;
			}
		}

		short photometricInterpretation;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short PhotometricInterpretation{
			get{
				return photometricInterpretation;
			}
			set{
				photometricInterpretation = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Encode(Stream outputStream){
            // Frame type 3 sets both flags: write the header and mark the frame as the last,
            // giving a single-page file.
            EncodeFrame(outputStream, 3, 1);
		}

		/// <summary>
		/// The frame number only tells which page of a multi-page file this is; the frame is
		/// written as with the three-argument form.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EncodeFrame(Stream outputStream, int frameType, int compression, int frameNumber)
		{
			EncodeFrame(outputStream, frameType, compression);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EncodeFrame(Stream outputStream, int frameType, int compression)
		{
			TiffCompressionCode compressor;

			switch(compression)
			{
				case 1:
					compressor = TiffCompressionCode.Deflate;
					break;
				case 0:
					compressor = TiffCompressionCode.None;
					break;
				default:
					compressor = TiffCompressionCode.Lzw;
					break;
			}

			var writer = new BinaryWriter(outputStream);

			// Bit 0x2 marks the first frame, which writes the 8-byte little-endian header. Later
			// frames start directly at their directory, wherever the stream currently is.
			if((frameType & 0x2) == 0x2){
				// header
				writer.Write((short)0x4949);
				// version
				writer.Write((short)42);

				// ifd offset
				writer.Write(8);
			}

			// for IFD offset
			var headerParsers = outputStream.Position;

			// This base count must equal the tags written below: 256, 257, 258, 259, 262, 266,
			// 273, 277, 278, 279, 282, 283, 292, 293 and 296. The palette and the alpha tag 338
			// each add one, and a mismatch corrupts the directory.
			short numberOfDirectoryEntries = 15;

			if (palette != null)
				numberOfDirectoryEntries += 1;

			if (includeAlphaChannel)
				numberOfDirectoryEntries += 1;

			writer.Write(numberOfDirectoryEntries);
			
			//https://www.awaresystems.be/imaging/tiff/tifftags/baseline.html
			//https://www.loc.gov/preservation/digital/formats/content/tiff_tags.shtml

			// image width
			WriteTagHeader(writer, 256, 4, width);

			// image height
			WriteTagHeader(writer, 257, 4, height);
			
			// bits per component
			WriteTagHeader(writer, 258, 3, bitsPerComponent);

			// compression
			if (photometricInterpretation == 0 || photometricInterpretation == 1)
			{
				// One-bit images in color models 0 and 1 always declare compression code 4 in the
				// tag: the caller hands them over CCITT G4-encoded, so their data is written as
				// it is.
				if(bitsPerComponent == 1){
					compressor = TiffCompressionCode.None;
					WriteTagHeader(writer, 259, 3, 4);
				}
				else{
					WriteTagHeader(writer, 259, 3, (int)compressor);
				}
			}
			else{
				WriteTagHeader(writer, 259, 3, (int)compressor);
			}

			// photometric interpretation
			WriteTagHeader(writer, 262, 3, photometricInterpretation);

			// fill order
			WriteTagHeader(writer, 266, 3, 1);

			// each palette component is stored as a 16 bit value
			var paletteSize = palette != null ? palette.Length * 2 : 0;

			// image offset(data offset) = directory + next ifd offset + x/y resolution values + palette
			var imageOffset = headerParsers + 2 + (numberOfDirectoryEntries * 12) + 4 + 8 + 8 + paletteSize;

			// strip offset
			WriteTagHeader(writer, 273, 4, (int)imageOffset);
			
			// samples per pixel
			int samplesPerPixel = 1;
			
			if(photometricInterpretation == 0 || photometricInterpretation == 1 || photometricInterpretation == 3)
				samplesPerPixel = 1;
			else if(photometricInterpretation == 2){

				samplesPerPixel = 3;

				if (includeAlphaChannel)
					samplesPerPixel++;
			}
			else if(photometricInterpretation == 5)
				samplesPerPixel = 4;

			WriteTagHeader(writer, 277, 3, samplesPerPixel);
			
			if (includeAlphaChannel)
				WriteTagHeader(writer, 338, 3, 1);

			// rows per strip
			WriteTagHeader(writer, 278, 4, height);

			// leave space for strip bytes count value.
			writer.Flush();

			// Remembers where the strip byte count entry sits, so that it can be rewritten once
			// the compressed size is known.
			var stripCounter = writer.BaseStream.Position;

			WriteTagHeader(writer, 279, 4, (int)input.Length);

			// x resolution
			WriteTagHeader(writer, 282, 5, (int)imageOffset - paletteSize - 8 - 8);

			// y resolution
			WriteTagHeader(writer, 283, 5, (int)imageOffset - paletteSize - 8);

			// min sample value
			WriteTagHeader(writer, 292, 4, 0);

			// max sample value
			WriteTagHeader(writer, 293, 4, 0);

			// resolution unit
			WriteTagHeader(writer, 296, 3, 2);
			
			// color map
			if(palette != null)
				WriteTagHeader(writer, 320, 3, (int)imageOffset - paletteSize, palette.Length);
			
			writer.Flush();
				
			// Stays 0 for the last frame, which skips the later patching of the next-directory
			// offset.
			long nextIfdOffsetCounter = 0;

			// next ifd offset
			if((frameType & 1) == 1){
				writer.Write(0);
			}
			else{
				nextIfdOffsetCounter = writer.BaseStream.Position;
				// This is only provisional, because compression changes the data length. The
				// offset is patched once the real size is known.
				writer.Write((int)imageOffset + (int)input.Length);
			}

			writer.Write(this.dpiX);
			writer.Write(1);
			writer.Write(this.dpiY);
			writer.Write(1);
			writer.Flush();
			
			// The color map stores all reds, then all greens, then all blues, each as 16 bits.
			// Each byte is duplicated, so 0xFF becomes 0xFFFF and 0x80 becomes 0x8080.
			if(palette != null){
			
				byte[] paletteBuffer = new byte[paletteSize];
				// Assumes three bytes per color; any remaining bytes are not copied.
				int numberOfColors = palette.Length / 3;
			
				for(int i = 0; i < numberOfColors; ++i){
					paletteBuffer[2 * i] = palette[3 * i];
					paletteBuffer[2 * i + 1] = palette[3 * i];
					paletteBuffer[2 * (i + numberOfColors)] = palette[3 * i + 1];
					paletteBuffer[2 * (i + numberOfColors) + 1] = palette[3 * i + 1];
					paletteBuffer[2 * (i + 2 * numberOfColors)] = palette[3 * i + 2];
					paletteBuffer[2 * (i + 2 * numberOfColors) + 1] = palette[3 * i + 2];
				}
			
				outputStream.Write(paletteBuffer, 0, paletteSize);
			}

			if(compressor != TiffCompressionCode.None){
				
				var v = outputStream.Position;

				long streamSize = 0L;

				if (compressor == TiffCompressionCode.Deflate) {
					streamSize = StreamFilters.FlateEncode(this.input, outputStream);
				}
				else
				{
					var encoder = new LzwFilter(new PdfCosDictionary());
					encoder.Encode(input, outputStream);
					streamSize = outputStream.Position - v;
				}

				writer.Flush();

				v += streamSize;

				// Offsets are cast to int, so positions beyond int range would not seek correctly.
				var currentPos = writer.Seek((int)stripCounter, SeekOrigin.Begin);

				// strip byte count
				WriteTagHeader(writer, 279, 4, (int)streamSize);

				if(nextIfdOffsetCounter > 0){

					currentPos = writer.Seek((int)nextIfdOffsetCounter, SeekOrigin.Begin);

					writer.Write((int)imageOffset + (int)streamSize);
				}

				// Returns to the end of the image data so that the next frame is appended after
				// it.
				currentPos = outputStream.Seek((int)v, SeekOrigin.Begin);
			}
			else{
				input.WriteTo(outputStream);
			}
		}

		void WriteTagHeader(BinaryWriter writer, short tag, short tagType, int value)
		{
			WriteTagHeader(writer, tag, tagType, value, 1);
		}

		/// <summary>
		/// Each entry is 12 bytes: tag, type, count and a 4-byte value written little-endian. A
		/// 16-bit value with count 1 therefore lands in the first two bytes of the value field, as
		/// the format requires.
		/// </summary>
		void WriteTagHeader(BinaryWriter writer, short tag, short tagType, int value, int count)
		{
			writer.Write(tag);
			writer.Write(tagType);
			writer.Write(count);
			writer.Write(value);
		}
	}
}
