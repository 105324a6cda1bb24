/*
 * Grayscale strip surface that keeps each row as its own byte array, two bytes per pixel: gray in
 * the even byte and alpha in the odd one. Colors are reduced to gray by averaging red, green and
 * blue, and alpha-only operations touch just the odd bytes. The convenience constructors all pass
 * null rows, so FormatRegistry is called to set up storage; supplying rows skips that call.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class Assistant : PdfStripRenderingSurface<byte>
	{
		internal Assistant(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal Assistant()
			: this(0, 0, 0, 0)
		{
		}

		internal Assistant(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal Assistant(byte[][] rows, int x, int y, int width, int height)
			: base(rows, x, y, width, height)
		{
			this.type = PdfRenderingSurfaceType.Gray8;
			// Two bytes per pixel even though the type is Gray8, since each gray byte is paired
			// with an alpha byte.
			this.pixelSize = 2;
			if (rows == null)
			{
				this.FormatRegistry(x, y, width, height);
			}
			this.hasAlphaChannel = true;
			this.channelCount = 1;
		}

		internal override void ChangeDialog(int count)
		{
			// One MethodTree per requested slot, each bound to this surface; a count of zero
			// leaves an empty cache.
			this.keywordsCache = new MethodTree[count];
			for (int i = 0; i < count; i++)
			{
				this.keywordsCache[i] = new MethodTree(this);
			}
		}

		internal override void FormatRegistry(int x, int y, int width, int height)
		{
			base.FormatRegistry(x, y, width, height);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Integer average: red 255, green 0, blue 0 gives 85.
			byte gray = (byte)(((int)r + (int)g + (int)b) / 3);
			byte[][] rows = this.Bitmap;
			for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
			{
				byte[] row = rows[rowIndex];
				for (int i = 0; i < row.Length; i += this.pixelSize)
				{
					row[i] = gray;
					row[i + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)(argb >> 16 & 255);
			byte green = (byte)(argb >> 8 & 255);
			byte blue = (byte)(argb & 255);
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			byte[][] rows = this.Bitmap;
			for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
			{
				byte[] row = rows[rowIndex];
				for (int i = 0; i < row.Length; i += this.pixelSize)
				{
					// Pixels with zero alpha keep their gray value, so fully transparent areas are
					// left untouched.
					if (row[i + 1] != 0)
					{
						row[i] = gray;
					}
				}
			}
		}

		internal override void AllocateProject()
		{
		}

		internal override bool CloseActivity(int width, int height)
		{
			byte[][] rows = this.Bitmap;
			// Compares the row count with height and the first row's byte length with two bytes
			// per pixel of width.
			return rows.Length >= height && rows[0].Length >= width * this.pixelSize;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			Assistant surface = new Assistant(x, y, width, height);
			if (copyData)
			{
				byte[][] sourceRows = this.Bitmap;
				byte[][] targetRows = surface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					// Source offsets are relative to this surface's bounds: with X1 10 and x 14
					// the copy starts at byte 8 of the row.
					Array.Copy(sourceRows[y - this.Bounds.Y1 + row], (x - this.Bounds.X1) * 2, targetRows[row], 0, width * 2);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			byte[][] rows = this.Bitmap;
			for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
			{
				byte[] row = rows[rowIndex];
				for (int i = 0; i < row.Length; i += 2)
				{
					// Addition binds before the shift, so this is (a*alpha+255)>>8: alpha 255
					// keeps 255 at 255, and 128 scaled by 128 gives 64.
					row[i + 1] = (byte)(255 + (int)row[i + 1] * (int)alpha >> 8);
				}
			}
		}
	}
}
