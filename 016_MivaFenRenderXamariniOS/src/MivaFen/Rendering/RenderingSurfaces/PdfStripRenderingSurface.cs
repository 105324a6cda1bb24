/*
 * Serves as the base for surfaces whose pixels are stored row by row as jagged arrays of byte or
 * int, kept in an object field and exposed as T[][]. Bounds come from position and size. ExitGroup
 * allocates fresh rows of width * pixelSize elements, so subclasses must set pixelSize first.
 * Methods that touch pixel data branch on whether T is byte and treat any other T as int.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using System.IO;

	using MivaFen.Rendering.Core;

	public abstract class PdfStripRenderingSurface<T> : PdfRenderingSurface where T : struct
	{
		/// <summary>
		/// Array elements per pixel; each row is width times this long.
		/// </summary>
		protected int pixelSize;

		protected object bitmap;

		public PdfStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfStripRenderingSurface(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
		{
			// The box stores right and bottom edges, so x 5 with width 10 spans 5 to 15.
			Bounds = new BoundingBox(x, y, x + width, y + height);
			this.bitmap = bitmap;
		}

		internal override void BuildFile(int x)
		{
			// The object cast lets the generic type be tested at run time. A non-byte surface is
			// cast to the int variant, which gives null for any other T.
			var byteSurface = (object)this as PdfStripRenderingSurface<byte>;
			if (byteSurface != null)
			{
				syncObjectSet = new PdfByteStripRenderingWorkerThreadInfo[x];
				for (int i = 0; i < x; i++)
				{
					syncObjectSet[i] = new PdfByteStripRenderingWorkerThreadInfo(byteSurface);
				}
			}
			else
			{
				syncObjectSet = new PdfIntStripRenderingWorkerThreadInfo[x];
				for (int i = 0; i < x; i++)
				{
					syncObjectSet[i] = new PdfIntStripRenderingWorkerThreadInfo((object)this as PdfStripRenderingSurface<int>);
				}
			}
		}

		public T[][] Bitmap => bitmap as T[][];

		internal override void ExitGroup(int x, int y, int width, int height)
		{
			Bounds = new BoundingBox(x, y, x + width, y + height);
			var sourceBitmap = new T[height][];
			for (int i = 0; i < height; i++)
			{
				sourceBitmap[i] = new T[width * pixelSize];
			}

			bitmap = sourceBitmap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] s = bitmap as byte[][];

				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						// Byte rows are read as four bytes per pixel with alpha last. The scaled
						// alpha is (255 + a*alpha) >> 8, so a=255 and alpha=128 give 32895 >> 8 =
						// 128.
						s[y][4 * x + 3] = (byte)((255 + s[y][4 * x + 3] * alpha) >> 8);
					}
				}
			}
			else
			{
				int[][] bd = bitmap as int[][];
				byte alpha_t;
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						// For int pixels, alpha is the top byte; the same scaling is applied and
						// the lower 24 bits are kept.
						alpha_t = (byte)((bd[y][x]) >> 24);
						alpha_t = (byte)((255 + alpha_t * alpha) >> 8);
						bd[y][x] = ((int)alpha_t << 24) + (bd[y][x] & 0x00ffffff);
					}
				}
			}
		}

		internal override IMaskRenderingSurface HideTextFile(int x, int y, int width, int height)
		{
			return new PdfGray8StripRenderingSurface(x, y, width, height);
		}

		internal override PdfRenderingSurface SortContext(int x, int y, int width, int height)
		{
			return new PdfArgbStripRenderingSurface<int>(x, y, width, height);
		}

		internal override int ReduceOutline()
		{
			return 1;
		}

		internal override void PrintControl(Stream h)
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] bitmap = this.bitmap as byte[][];
				for (int i = 0; i < Height; i++)
				{
					// Byte rows are written whole, whatever their length.
					h.Write(bitmap[i], 0, bitmap[i].Length);
				}
			}
			else
			{
				int[][] bitmap = this.bitmap as int[][];
				// Int rows are copied as Width*4 bytes, so each int is written in the machine's
				// byte order.
				byte[] line = new byte[Width * 4];
				for (int i = 0; i < Height; i++)
				{
					Buffer.BlockCopy(bitmap[i], 0, line, 0, line.Length);
					h.Write(line, 0, line.Length);
				}
			}
		}

	}

}
