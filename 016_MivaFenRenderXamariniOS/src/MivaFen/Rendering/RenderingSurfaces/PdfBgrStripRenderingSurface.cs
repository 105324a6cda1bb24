/*
 * Holds a strip-rendered bitmap of three bytes per pixel with no alpha channel and converts its
 * rows for output. Clear writes r, g, b in that order, and CloseMenuItem swaps the first and third
 * byte of every pixel in place. NavigateForm and ReadProcessedImageLine swap the same two bytes
 * again in a copy or in the caller's buffer. ViewTreeNode swaps them in place, compresses the
 * rows, then restores them. CreateCompatibleSurface widens a region into a four-byte RGBA surface
 * with opaque alpha.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Filters;
	using MivaFen.Imaging.Tiff;
	using MivaFen.Render.Xamarin.iOS;
	
	/// <summary>
	/// Superficie de renderización por franjas con píxeles en formato BGR.
	/// </summary>
	public class PdfBgrStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
        /// <summary>
        /// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfBgrStripRenderingSurface.
        /// </summary>
        /// <param name="width">Longitud de la superficie de renderización.</param>
        /// <param name="height">Altura de la superficie de renderización.</param>
        public PdfBgrStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{ }

		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfBgrStripRenderingSurface.
		/// </summary>
		public PdfBgrStripRenderingSurface() : this(0, 0, 0, 0)
		{ }

		internal PdfBgrStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{ }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal PdfBgrStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			this.type = PdfRenderingSurfaceType.BgrByte;
			this.pixelSize = 3;

			if (bitmap == null)
			{
				this.ExitGroup(x, y, width, height);
			}

			hasAlphaChannel = false;
            channelCount = 3;
		}

		/// <summary>
		/// Replaces syncObjectSet with count new PathOptions instances, each built with this
		/// surface; a count of 0 leaves an empty array.
		/// </summary>
		internal override void BuildFile(int count)
		{
			this.syncObjectSet = new PathOptions[count];

			for (int i = 0; i < count; i++)
			{
				this.syncObjectSet[i] = new PathOptions(this);
			}
		}

		internal override void ExitGroup(int x, int y, int width, int height)
		{
			base.ExitGroup(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			foreach (byte[] line in this.Bitmap)
			{
				for (int x = 0; x < line.Length; x += 3)
				{
					line[x] = r;
					line[x + 1] = g;
					line[x + 2] = b;
				}
			}
		}

		/// <summary>
		/// Swaps the first and third byte of each pixel in place, so [r, g, b] becomes [b, g, r]; a
		/// second call restores the original order.
		/// </summary>
		internal override void CloseMenuItem()
		{
			byte temp;
			foreach (byte[] line in this.Bitmap)
			{
				for (int x = 0; x < line.Length; x += 3)
				{
					temp = line[x + 2];
					line[x + 2] = line[x + 0];
					line[x + 0] = temp;
				}
			}
		}

		internal override bool OrderForm(int width, int height)
		{
			byte[][] bitmap = this.Bitmap;
			return !(bitmap.Length < height || bitmap[0].Length < width * this.pixelSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The copy is an RGBA byte surface rather than another BGR one, so the caller gets a
			// surface with an alpha channel.
			PdfRgbaStripRenderingSurface<byte> rgbsurface = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);

			if (copyData)
			{
				int ex;
				int ax;
				byte[][] source = Bitmap;
				byte[][] dest = rgbsurface.Bitmap;

				// Bytes are copied in the same order, and each pixel gains a 255 alpha byte. x and
				// y index this bitmap directly, without subtracting Bounds; for x 2 and j 0 the
				// pixel is read from byte 6 of source row y+i.
				for (int i = 0; i < height; ++i)
				{
					for (int j = 0; j < width; ++j)
					{
						ax = 3 * (j + x);
						ex = 4 * j;
						dest[i][ex] = source[i + y][ax];
						dest[i][ex + 1] = source[i + y][ax + 1];
						dest[i][ex + 2] = source[i + y][ax + 2];
						dest[i][ex + 3] = 255;
					}
				}
			}

			return rgbsurface;
        }

		/// <summary>
		/// Writes each row as Width*3 bytes through the tblLine copy, swapping the first and third
		/// byte of every pixel, so the bitmap is left untouched.
		/// </summary>
		internal override void NavigateForm(Stream stream, int[] offsets, int[] lengths)
		{
			int byteSize = this.Width * this.pixelSize;
			byte temp;
			byte[] tblLine = new byte[byteSize];
			byte[][] imageData = Bitmap;

			for (int i = 0; i < Height; ++i)
			{
				Buffer.BlockCopy(imageData[i], 0, tblLine, 0, byteSize);

				for (int x = 0; x < tblLine.Length; x += this.pixelSize)
				{
					temp = tblLine[x + 2];
					tblLine[x + 2] = tblLine[x];
					tblLine[x] = temp;
				}

				offsets[i] = (int)stream.Position;
                stream.Write(tblLine, 0, byteSize);
				lengths[i] = byteSize;
			}
		}

		/// <summary>
		/// Writes each row compressed and records each row's start and compressed length. The
		/// bitmap is swapped in place first because the encoders read the row arrays directly; the
		/// closing loop swaps it back, so the swapped order only lasts for the duration of the
		/// call.
		/// </summary>
		internal override void ViewTreeNode(Stream stream, TiffCompression compression, int[] offsets, int[] lengths)
		{
			int byteSize = this.Bounds.Width * this.pixelSize;
			int height = this.Bounds.Height;
			byte[][] bitmap = this.Bitmap;
			long length;
			byte temp;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < byteSize; j += 3)
				{
					temp = bitmap[i][j];
					bitmap[i][j] = bitmap[i][j + 2];
					bitmap[i][j + 2] = temp;
				}
			}

			// Any compression value other than Deflated takes the LZW branch.
			if ((int)compression == (int)TiffCompression.Deflated)
			{
				for (int i = 0; i < height; i++)
				{
					offsets[i] = (int)stream.Position;
					// The whole row array is encoded, including any bytes past byteSize.
					// FlateEncode's return value becomes the row length, and the position is set
					// to just after the encoded row.
					length = Filter.FlateEncode(new MemoryStream(bitmap[i]), stream);
					stream.Position = offsets[i] + length;
					lengths[i] = (int)length;
				}
			}
			else
			{
				for (int i = 0; i < height; i++)
				{
					offsets[i] = (int)stream.Position;
					MemoryStream ms = new MemoryStream(bitmap[i]);
					// Each row gets a new LzwFilter built from a new PdfCosDictionary; its length
					// is how far the stream position moved.
					new LzwFilter(new PdfCosDictionary()).Encode(ms, stream);
					lengths[i] = (int)stream.Position - offsets[i];
				}
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < byteSize; j += 3)
				{
					temp = bitmap[i][j];
					bitmap[i][j] = bitmap[i][j + 2];
					bitmap[i][j + 2] = temp;
				}
			}
		}

		/// <summary>
		/// Copies row y into buffer at offset and swaps the first and third byte of each pixel
		/// there, matching what NavigateForm writes.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int byteSize = this.Bounds.Width * this.pixelSize;
			
			Buffer.BlockCopy(this.Bitmap[y], 0, buffer, offset, byteSize);

			{
				byte temp;
				for (int i = offset; i < byteSize + offset; i += 3)
				{
					temp = buffer[i + 2];
					buffer[i + 2] = buffer[i];
					buffer[i] = temp;
				}
			}
		}
	}
}
