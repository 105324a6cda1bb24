/*
 * Stores an RGB image as one byte array per row, with three bytes per pixel and no alpha. The
 * constructors chain down to one that either wraps a supplied row array or, when none is given,
 * allocates zero-filled rows through ExitGroup using the pixel size set just before. The other
 * members work on those rows. They fill them, copy a region into a four-channel surface, and write
 * rows to a stream either raw or Deflate- or LZW-encoded, recording each row's offset and length.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;

	using System.IO;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Filters;
	using MivaFen.Imaging.Tiff;
	using MivaFen.Rendering.Core;

	public class PdfRgbStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
		public PdfRgbStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfRgbStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfRgbStripRenderingSurface(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfRgbStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.RgbByte;
			// pixelSize must be set before ExitGroup runs, because ExitGroup sizes each row as
			// width * pixelSize.
			pixelSize = 3;

			if (bitmap == null)
			{
				ExitGroup(x, y, width, height);
			}

			hasAlphaChannel = false;
			channelCount = 3;
		}


		internal override void BuildFile(int x)
		{
			// Allocates x worker-thread info objects, each bound to this surface.
			syncObjectSet = new PdfRgbStripRenderingWorkerThreadInfo[x];
			for (int i = 0; i < x; i++)
			{
				syncObjectSet[i] = new PdfRgbStripRenderingWorkerThreadInfo(this);
			}
		}

		internal override void ExitGroup(int x, int y, int width, int height)
		{
			base.ExitGroup(x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			foreach (var line in Bitmap)
			{
				// The a argument is not used, since rows hold no alpha byte.
				for (int i = 0; i < line.Length; i += 3)
				{
					line[i] = r;
					line[i + 1] = g;
					line[i + 2] = b;
				}
			}
		}

		internal override void CloseMenuItem()
		{
		}

		internal override bool OrderForm(int minimum, int maximum)
		{
			var bitmap = Bitmap;
			// True when there are at least maximum rows and the first row holds at least minimum
			// pixels of three bytes each; only row 0 is checked.
			return bitmap.Length >= maximum && bitmap[0].Length >= minimum * pixelSize;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The copy reads from column x, row y of this surface into a four-byte-per-pixel
			// surface. For example, k=2 with x=5 reads bytes 21..23, writes bytes 8..10, then sets
			// byte 11 to 255.
			var result = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);
			if (copyData)
			{
				int ia = 0, tid = 0;
				var bitmap = Bitmap;
				var resultBitmap = result.Bitmap;
				for (int i = 0; i < height; i++)
				{
					for (int k = 0; k < width; k++)
					{
						tid = 3 * (k + x);
						ia = 4 * k;
						resultBitmap[i][ia] = bitmap[i + y][tid];
						resultBitmap[i][ia + 1] = bitmap[i + y][tid + 1];
						resultBitmap[i][ia + 2] = bitmap[i + y][tid + 2];
						resultBitmap[i][ia + 3] = 255;
					}
				}
			}

			return result;
		}

		internal override void NavigateForm(Stream j, int[] ac, int[] af)
		{
			// Writes the first Width*3 bytes of each row uncompressed, recording in ac the stream
			// offset where row i starts and in af its byte count; both arrays need at least Height
			// entries.
			var w = Bounds.Width * 3;
			var h = Bounds.Height;
			var bitmap = Bitmap;
			for (int i = 0; i < h; i++)
			{
				ac[i] = (int)j.Position;
				j.Write(bitmap[i], 0, w);
				af[i] = w;
			}
		}

		internal override void ViewTreeNode(Stream i, TiffCompression c, int[] l, int[] m)
		{
			var w = Bounds.Width;
			var h = Bounds.Height;
			var bitmap = Bitmap;

			// Deflate gets its own path; any other compression value is encoded with LZW.
			if (c == TiffCompression.Deflate)
			{
				// Unlike the raw path, each whole row array is encoded here, not just Width*3
				// bytes.
				for (int il = 0; il < h; il++)
				{
					l[il] = (int)i.Position;
					long count = Filter.FlateEncode(new MemoryStream(bitmap[il]), i);
					// Sets the position to the row start plus the count the encoder returned, so
					// the next row's offset is taken from there.
					i.Position = l[il] + count;
					m[il] = (int)count;
				}
			}
			else
			{
				for (int il = 0; il < h; il++)
				{
					l[il] = (int)i.Position;
					var memory = new MemoryStream(bitmap[il]);
					new LzwFilter(new PdfCosDictionary()).Encode(memory, i);
					// Here the length is measured from the change in stream position rather than
					// from a returned count.
					m[il] = (int)(i.Position - l[il]);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies Width*3 bytes of row y into buffer at offset; count is not used.
			Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, Bounds.Width * 3);
		}
	}
}
