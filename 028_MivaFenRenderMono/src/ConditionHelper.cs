/*
 * Implements a 4-byte-per-pixel surface whose pixels are stored as A,R,G,B, with rootReason and
 * pathCount as its pixel dimensions. ConvertFromRgba turns freshly filled RGBA data into that
 * order and can composite it over white. TestDirectory and ReadProcessedImageLine emit rows back
 * in R,G,B,A order. CreateCompatibleSurface cuts out sub-rectangles that keep absolute Bounds
 * coordinates.
 */
using System;
using System.IO;

#pragma warning disable

namespace MivaFen.Render.Mono
{
	internal class ConditionHelper : Rendering.RenderingSurfaces.PdfByteRenderingSurface
	{
		internal ConditionHelper(int width, int height)
			: this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Produces an empty surface with a zero-length bitmap and zero-size Bounds.
		/// </summary>
		internal ConditionHelper()
		{
			UnregisterPane(0, 0, 0, 0);
		}

		internal ConditionHelper(int left, int top, int width, int height)
		{

			UnregisterPane(left, top, width, height);
		}

		internal override void UnregisterPane(int left, int top, int width, int height)
		{
			hasAlphaChannel = true;
			rootReason = width;
			pathCount = height;

			// The backing array is reallocated on every call, so any earlier pixel data is
			// dropped.
			bitmap = new byte[width * height * 4];

			channelCount = 4;

			type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;

			// Bounds use absolute coordinates. The other methods subtract Bounds.X1 and Bounds.Y1
			// to get array positions.
			Bounds = new Rendering.Core.BoundingBox(left, top, left + rootReason, top + pathCount);
		}

		internal override void LoadProject(int heignt)
		{
			// Creates one BookmarkSite per row, each bound to this surface.
			fontHeader = new BookmarkSite[heignt];

			for (int i = 0; i < heignt; i++)
			{
				fontHeader[i] = new BookmarkSite(this);
			}
		}

		public override void ConvertFromRgba()
		{
			byte alpha;
			// convert from RGBA to ARGB							
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				alpha = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2]; //b
				bitmap[i + 2] = bitmap[i + 1];//g
				bitmap[i + 1] = bitmap[i];    //r
				bitmap[i] = alpha;
			}

			// alpha blending !
			if (SortOutline)
			{
				byte r, g, b;
				int inv_alpha;
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					alpha = bitmap[i];
					// Fully opaque pixels are left unchanged. Fully transparent pixels become
					// opaque white.
					if (alpha >= 255)
					{
						continue;
					}
					else if (alpha == 0)
					{
						bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						continue;
					}

					r = bitmap[i + 1];
					g = bitmap[i + 2];
					b = bitmap[i + 3];

					// Blends the pixel over white. For alpha 128 and r 0, (0 + 128*255) >> 8 gives
					// 127.
					inv_alpha = (256 - alpha) * 255;

					r = (byte)((alpha * r + inv_alpha) >> 8);
					g = (byte)((alpha * g + inv_alpha) >> 8);
					b = (byte)((alpha * b + inv_alpha) >> 8);

					bitmap[i] = 255;
					bitmap[i + 1] = r;
					bitmap[i + 2] = g;
					bitmap[i + 3] = b;
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ConditionHelper res = new ConditionHelper(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset converts absolute (x, y+i) into a byte index. For example,
					// with Bounds at 0,0, rootReason 100, x 5 and y 2, row 0 starts at (2*100+5)*4
					// = 820.
					Array.Copy(
					bitmap,
					((y - Bounds.Y1 + i) * rootReason + (x - Bounds.X1)) * 4,
					res.bitmap,
					i * width * 4,
					width * 4);
				}
			}

			return res;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes the four bytes of each pixel in argument order r, g, b, a.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		internal override void TestDirectory(Stream engine)
		{
			int pos = 0;
			// A single reusable row buffer is filled and written once for each of the pathCount
			// rows.
			byte[] row = new byte[4 * rootReason];
			for (int y = 0; y < pathCount; y++)
			{
				pos = 4 * y * rootReason;
				for (int i = 0; i < rootReason; i++)
				{
					row[4 * i] = bitmap[pos + 1];
					row[4 * i + 1] = bitmap[pos + 2];
					row[4 * i + 2] = bitmap[pos + 3];
					row[4 * i + 3] = bitmap[pos];
					pos += 4;
				}
				engine.Write(row, 0, row.Length);
			}
		}

		internal override bool EditOutline(int imapeWidth, int imageHeight)
		{
			// Reports whether the current array can hold an image of the given size at four bytes
			// per pixel.
			return imapeWidth * imageHeight * 4 <= bitmap.Length;
		}

		internal override void RebuildOutline(object bitmap)
		{
			// Adopts the caller's array as the backing store, which must be a byte[].
			this.bitmap = (byte[])bitmap;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineSize = Bounds.Width * 4;

			// Copies one full row of Bounds.Width pixels, with y counted from the start of the
			// array.
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

			byte c;
			// Rotates each copied pixel left by one byte, turning A,R,G,B into R,G,B,A.
			for (int x = offset; x < lineSize + offset; x += 4)
			{
				c = buffer[x];
				buffer[x] = buffer[x + 1];
				buffer[x + 1] = buffer[x + 2];
				buffer[x + 2] = buffer[x + 3];
				buffer[x + 3] = c;
			}
		}
	}
}
