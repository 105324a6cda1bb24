/*
 * Writes image data as a PNG stream in this order: the signature, an IHDR header chunk, an
 * optional PLTE chunk from Palette, one Flate-compressed IDAT chunk holding every row, and an
 * empty IEND chunk. CreateHeader must run before WriteImageData, because the component count it
 * outputs sets the scanline length. Every chunk is framed as a big-endian length, a four-byte
 * type, the data and a CRC-32 over type and data.
 */
using System.IO;
using System.Text;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Imaging.Png
{
	/// <summary>
	/// Encoder that writes images into Png image stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PngEncoder : ImageEncoder
	{
		private byte[] palette;
		private PdfColorSpaceType colorSpaceType;
		/// <summary>
		/// The fixed eight-byte PNG file signature that must come before the first chunk.
		/// </summary>
		private static byte[] signature = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
		internal byte[] Palette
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfColorSpaceType ColorSpaceType
		{
			get
			{
				return colorSpaceType;
			}
			set
			{
				colorSpaceType = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PngEncoder"/> class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PngEncoder(int width, int height, PdfStream input) :
			base(width, height, input)
		{
			// Both constructors fix the sample depth at 8 bits; CreateHeader still treats a depth
			// of 1 as grayscale.
			bitsPerComponent = 8;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PngEncoder"/> class that reads the image
		/// lines from a provider.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PngEncoder(int width, int height, MivaFen.Content.IImageDataProvider imageDataProvider, long imageDataLength) :
			base(width, height, imageDataProvider, imageDataLength)
		{
			bitsPerComponent = 8;
		}

		/// <summary>
		/// Encodes image data in Png format and writes it to output stream.
		/// </summary>
		/// <param name="outputStream">Output stream.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Encode(Stream outputStream)
		{
			outputStream.Write(signature, 0, signature.Length);

			int number_of_components;

			byte[] header = CreateHeader(out number_of_components);

			WriteChunk(outputStream, "IHDR", header);

			if (palette != null)
			{
				WriteChunk(outputStream, "PLTE", palette);
			}

			WriteImageData(outputStream, number_of_components);

			WriteChunk(outputStream, "IEND", null);
		}

		private void WriteChunk(Stream output, string chunkType, byte[] data)
		{
			// A null data array produces a zero-length chunk, as used for IEND.
			int length = data != null ? data.Length : 0;
			output.WriteByte((byte)(length >> 24 & 0xFF));
			output.WriteByte((byte)(length >> 16 & 0xFF));
			output.WriteByte((byte)(length >> 8 & 0xFF));
			output.WriteByte((byte)(length & 0xFF));

			byte[] tag = WinAnsiEncoding.Instance.GetBytes(chunkType);
			output.Write(tag, 0, tag.Length);

			if (data != null)
			{
				output.Write(data, 0, data.Length);
			}

			// The CRC covers the type tag and the data but not the length field.
			Crc32 crc_checker = new Crc32();

			crc_checker.Update(tag, 0, tag.Length);

			if (data != null)
			{
				crc_checker.Update(data, 0, data.Length);
			}

			int crc = crc_checker.Crc32Result;

			output.WriteByte((byte)(crc >> 24 & 0xFF));
			output.WriteByte((byte)(crc >> 16 & 0xFF));
			output.WriteByte((byte)(crc >> 8 & 0xFF));
			output.WriteByte((byte)(crc & 0xFF));
		}

		private void WriteImageData(Stream output, int numberOfComponents)
		{
			byte[] buffer = new byte[65536];
			PdfBlockStream input = new PdfBlockStream();

			// Row size in bytes, rounded up: width 10 with 3 components at 8 bits gives (240 + 7)
			// / 8 = 30 bytes.
			byte[] scanline = new byte[(width * numberOfComponents * bitsPerComponent + 7) / 8];
			int i;
			for (i = 0; i < height; i++)
			{
				// Each row is prefixed with filter type 0, so the uncompressed data is height ×
				// (scanline + 1) bytes.
				input.WriteByte(0);
				int read = this.input.Read(scanline, 0, scanline.Length);
				input.Write(scanline, 0, scanline.Length);
			}

			// The whole image is compressed first so that its length is known before the chunk
			// header is written.
			input = StreamFilters.FlateEncode(input);
			long length = input.Length;

			output.WriteByte((byte)(length >> 24 & 0xFF));
			output.WriteByte((byte)(length >> 16 & 0xFF));
			output.WriteByte((byte)(length >> 8 & 0xFF));
			output.WriteByte((byte)(length & 0xFF));

			// The chunk type is written here rather than through WriteChunk, which takes its data
			// as a byte array.
			byte[] tag = new byte[] { 0x49, 0x44, 0x41, 0x54 };

			output.Write(tag, 0, tag.Length);
			input.WriteTo(output);

			Crc32 crc_checker = new Crc32();
			crc_checker.Update(tag, 0, tag.Length);

			// The compressed data is read back from the start in 64 KB pieces to feed the CRC
			// after it has been copied to the output.
			input.Position = 0;

			int n;
			for (n = input.Read(buffer, 0, buffer.Length); n > 0; n = input.Read(buffer, 0, buffer.Length))
			{
				crc_checker.Update(buffer, 0, n);
			}

			int crc = crc_checker.Crc32Result;
			output.WriteByte((byte)(crc >> 24 & 0xFF));
			output.WriteByte((byte)(crc >> 16 & 0xFF));
			output.WriteByte((byte)(crc >> 8 & 0xFF));
			output.WriteByte((byte)(crc & 0xFF));
		}

		private byte[] CreateHeader(out int numberOfComponents)
		{
			numberOfComponents = 1;
			byte color_type = 0;

			// The color type is chosen in priority order: a palette gives 3 (indexed); a gray
			// space, one byte per pixel or a 1-bit depth gives 0; four bytes per pixel gives 6
			// (RGBA); anything else gives 2 (RGB). For a 2×2 image with 16 input bytes, 16 = 2 × 2
			// × 4, so the result is type 6 with 4 components.
			if (palette != null)
			{
				color_type = 3;
				numberOfComponents = 1;
			}
			else if ((colorSpaceType == PdfColorSpaceType.Gray) || (input.Length == width * height) || (bitsPerComponent == 1))
			{
				color_type = 0;
				numberOfComponents = 1;
			}
			else if (input.Length == width * height * 4)
			{
				color_type = 6;
				numberOfComponents = 4;
			}
			else
			{
				color_type = 2;
				numberOfComponents = 3;
			}

			// Thirteen bytes: big-endian width and height, then bit depth and color type, then the
			// compression, filter and interlace methods, all 0.
			return new byte[] 
			{ 
				(byte)(width >> 24 & 0xFF),
				(byte)(width >> 16 & 0xFF),
				(byte)(width >> 8 & 0xFF),
				(byte)(width & 0xFF),
				(byte)(height >> 24 & 0xFF),
				(byte)(height >> 16 & 0xFF),				
				(byte)(height >> 8 & 0xFF),
				(byte)(height & 0xFF),
				(byte)bitsPerComponent,
				color_type,
				0,
				0,
				0,
			};
		}
	}
}
