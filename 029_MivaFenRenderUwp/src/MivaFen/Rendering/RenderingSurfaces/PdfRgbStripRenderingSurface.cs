/*
 * Holds an RGB image as one byte array per row, three bytes per pixel with no alpha, and supplies
 * the operations the rendering pipeline calls on it: clearing, checking whether the buffer can be
 * reused, copying a region into a new four-byte-per-pixel surface, and writing rows out as TIFF
 * strips, either raw or compressed. Each TIFF strip is exactly one row. Only Bounds.Width * 3
 * bytes of each row are written, so extra bytes in longer, reused rows are never emitted. Every
 * constructor ends in the five-argument one, which allocates rows only when no data array is
 * supplied.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Strip based rendering surface with 3 bytes per pixel RGB data.
	/// </summary>
	public class PdfRgbStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRgbStripRenderingSurface"/> class with the specified width and height.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public PdfRgbStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRgbStripRenderingSurface"/> class.
		/// </summary>
		public PdfRgbStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		internal PdfRgbStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal PdfRgbStripRenderingSurface(byte[][] data, int x, int y, int width, int height) : base(data, x, y, width, height)
		{
			// Three bytes per pixel, no alpha; set before AllocateBitmap so rows are sized
			// correctly.
			type = PdfRenderingSurfaceType.RgbByte;
			// pixelSize has to be set before AllocateBitmap, because the base allocation sizes
			// each row as width * pixelSize.
			pixelSize = 3;
			// When data is supplied, the caller's rows are used as they are, and Bounds comes from
			// the base constructor.
			if (data == null)
				AllocateBitmap(x, y, width, height);
			hasAlphaChannel = false;
			channelCount = 3;
		}

		internal override void CreateRenderers(int count)
		{
			// One worker info per render thread, each bound to this surface.
			renderers = new PdfRgbStripRenderingWorkerThreadInfo[count];
			for (int i = 0; i < count; i++)
				renderers[i] = new PdfRgbStripRenderingWorkerThreadInfo(this);
		}

		internal override void AllocateBitmap(int x, int y, int width, int height)
		{
			base.AllocateBitmap(x, y, width, height);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// The alpha argument is ignored because the rows have no alpha channel; every
			// three-byte group in every row gets r, g and b, including bytes beyond Width.
			foreach (byte[] row in Bitmap)
			{
				for (int i = 0; i < row.Length; i += 3)
				{
					row[i] = r;
					row[i + 1] = g;
					row[i + 2] = b;
				}
			}
		}

		internal override void PostProcess()
		{
		}

		internal override bool CanReuseBuffer(int width, int height)
		{
			byte[][] rows = Bitmap;
			// Only the first row's length is compared. For width 100, height 50, there must be at
			// least 50 rows and the first must hold at least 300 bytes.
			return rows.Length >= height && rows[0].Length >= width * pixelSize;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The copy is always a four-byte-per-pixel surface, and every copied pixel gets alpha
			// 255.
			var surface = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);
			if (copyData)
			{
				byte[][] source = Bitmap;
				byte[][] target = surface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						// Source is 3 bytes per pixel and offset by x less Bounds.X1; destination
						// is 4 bytes per pixel from column 0.
						int srcIndex = 3 * (col + x - Bounds.X1);
						// Example: x = 12 and Bounds.X1 = 10 give, for col 0, srcIndex 6 (the
						// third source pixel) and dstIndex 0.
						int dstIndex = 4 * col;
						target[row][dstIndex] = source[row + y - Bounds.Y1][srcIndex];
						target[row][dstIndex + 1] = source[row + y - Bounds.Y1][srcIndex + 1];
						target[row][dstIndex + 2] = source[row + y - Bounds.Y1][srcIndex + 2];
						target[row][dstIndex + 3] = 255;
					}
				}
			}
			return surface;
		}

		internal override void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
		{
			int rowLength = Bounds.Width * 3;
			int height = Bounds.Height;
			byte[][] rows = Bitmap;
			for (int row = 0; row < height; row++)
			{
				// One strip per row, matching GetRowsPerStrip returning 1, so both arrays need at
				// least Bounds.Height entries.
				stripOffsets[row] = (int)stream.Position;
				stream.Write(rows[row], 0, rowLength);
				stripByteCounts[row] = rowLength;
			}
		}

		internal override void WriteCompressedTiffStrips(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
		{
			int rowLength = Bounds.Width * 3;
			int height = Bounds.Height;
			byte[][] rows = Bitmap;
			if (compression == TiffCompression.Zip)
			{
				for (int row = 0; row < height; row++)
				{
					stripOffsets[row] = (int)stream.Position;
					// Encodes only Width * 3 bytes, skipping row padding.
					long encodedLength = Filter.FlateEncode(new MemoryStream(rows[row], 0, rowLength), stream);
					// Setting Position to the strip start plus the encoded length makes the next
					// strip begin right after this one's encoded bytes, wherever the encoder left
					// the stream.
					stream.Position = stripOffsets[row] + encodedLength;
					stripByteCounts[row] = (int)encodedLength;
				}
				return;
			}

			// Any compression other than Zip is written as LZW with an empty parameter dictionary;
			// the byte count is how far the stream advanced.
			for (int row = 0; row < height; row++)
			{
				stripOffsets[row] = (int)stream.Position;
				MemoryStream rowStream = new MemoryStream(rows[row], 0, rowLength);
				new LzwFilter(new PdfCosDictionary()).Encode(rowStream, stream);
				stripByteCounts[row] = (int)(stream.Position - stripOffsets[row]);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies only the Width * 3 pixel bytes of row y; count is not used.
			System.Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, Bounds.Width * 3);
		}
	}
}
