namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Strip based rendering surface.
	/// </summary>
	public abstract class PdfStripRenderingSurface<T> : PdfRenderingSurface
		where T : struct
	{
		/// <summary>
		/// Number of T elements per pixel in a row; set by subclasses before rows are allocated,
		/// since row length is width * pixelSize.
		/// </summary>
		protected int pixelSize;
		protected object bitmap;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStripRenderingSurface{T}"/> class with the specified width and height.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public PdfStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStripRenderingSurface{T}"/> class.
		/// </summary>
		public PdfStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		internal PdfStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal PdfStripRenderingSurface(T[][] data, int x, int y, int width, int height)
		{
			// Bounds are stored as corners, so x + width and y + height give the exclusive far
			// edge.
			Bounds = new Core.BoundingBox(x, y, x + width, y + height);
			bitmap = data;
		}

		/// <summary>
		/// Creates one path helper per worker; byte surfaces get StripRgbaSurfaceRenderer, every other T is
		/// treated as int and gets StripArgbSurfaceRenderer.
		/// </summary>
		internal override void CreateRenderers(int count)
		{
			if (this is PdfStripRenderingSurface<byte> stripSurf)
			{
				renderers = new MivaFen.Render.Uwp.StripRgbaSurfaceRenderer[count];
				for (int i = 0; i < count; i++)
					renderers[i] = new MivaFen.Render.Uwp.StripRgbaSurfaceRenderer(stripSurf);
			}
			else
			{
				// For a T that is neither byte nor int the cast yields null, so the helpers
				// receive no surface.
				renderers = new MivaFen.Render.Uwp.StripArgbSurfaceRenderer[count];
				for (int i = 0; i < count; i++)
					renderers[i] = new MivaFen.Render.Uwp.StripArgbSurfaceRenderer(this as PdfStripRenderingSurface<int>);
			}
		}

		public T[][] Bitmap => bitmap as T[][];

		/// <summary>
		/// Bounds take the width and height passed in, which also size the new rows.
		/// </summary>
		internal override void AllocateBitmap(int x, int y, int width, int height)
		{
			Bounds = new Core.BoundingBox(x, y, x + width, y + height);

			// Each row is width * pixelSize elements, e.g. 100 pixels at 3 bytes gives 300 bytes
			// per row.
			T[][] tempBmp = new T[height][];
			for (int i = 0; i < height; i++)
				tempBmp[i] = new T[width * pixelSize];

			bitmap = tempBmp;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			// Byte surfaces are taken to hold 4 bytes per pixel with alpha in the fourth byte.
			if (typeof(T) == typeof(byte))
			{
				byte[][] tempBitmap = bitmap as byte[][];
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						// fixed precision alpha adjust
						tempBitmap[y][4 * x + 3] = (byte)((255 + tempBitmap[y][4 * x + 3] * alpha) >> 8);
					}
				}
			}
			else
			{
				int[][] tempBitmap = bitmap as int[][];
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						// fixed precision alpha adjust
						var color = (byte)((255 + (((byte)(tempBitmap[y][x] >> 24)) * alpha)) >> 8);
						// Alpha is the top byte of the packed int; the low 24 bits of colour stay
						// untouched.
						tempBitmap[y][x] = (color << 24) + (tempBitmap[y][x] & 0x00ffffff);
					}
				}
			}
		}

		internal override IMaskRenderingSurface CreateMaskSurface(int x, int y, int width, int height)
		{
			return new PdfGray8StripRenderingSurface(x, y, width, height);
		}

		internal override PdfRenderingSurface CreateArgbSurface(int x, int y, int width, int height)
		{
			var result = new PdfArgbStripRenderingSurface<int>(x, y, width, height);
			return result;
		}

		/// <summary>
		/// Strip surfaces always report 1.
		/// </summary>
		internal override int GetRowsPerStrip()
		{
			return 1;
		}

		/// <summary>
		/// Byte rows are written whole, including any padding beyond Width.
		/// </summary>
		internal override void WriteRaw(System.IO.Stream stream)
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] tempBmp = bitmap as byte[][];
				for (int i = 0; i < Height; i++)
					stream.Write(tempBmp[i], 0, tempBmp[i].Length);
			}
			else
			{
				int[][] tempBmp = bitmap as int[][];
				byte[] rowBuffer = new byte[Width * 4];
				for (int y = 0; y < Height; y++)
				{
					// Copies Width * 4 bytes, the full int row, in platform byte order.
					System.Buffer.BlockCopy(tempBmp[y], 0, rowBuffer, 0, rowBuffer.Length);
					stream.Write(rowBuffer, 0, rowBuffer.Length);
				}
			}
		}
	}
}
