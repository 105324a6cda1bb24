/*
 * Static helpers that turn this library's paths, matrices and images into SkiaSharp objects or
 * plain buffers. One helper builds an SKPath, one builds an SKMatrix, one checks whether a path is
 * a single axis-aligned four-sided outline, and one narrows doubles to floats. The last two expand
 * packed pixel data into ARGB surfaces, either as a one-colour stencil or through a palette.
 */
using System;
using SkiaSharp;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class TextFileQueue
	{
		public TextFileQueue()
        {
        }

		/// <summary>
		/// Walks the linked items from Start and keeps the current point in x and y, because CurveV
		/// uses it as its first control point.
		/// </summary>
		internal static SKPath DisposeQueue(GraphicPath graphicPath)
		{
			var path = new SKPath();

			float x = 0;
			float y = 0;

			GraphicPathItem item = graphicPath.Start;

			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathCommand.MoveTo:
						x = (float) item.Points[0];
						y = (float) item.Points[1];
						path.MoveTo(x, y);
						break;
					case GraphicPathCommand.LineTo:
						x = (float) item.Points[0];
						y = (float) item.Points[1];
						path.LineTo(x, y);
						break;
					case GraphicPathCommand.Curve:
						x = (float) item.Points[4];
						y = (float) item.Points[5];
						path.CubicTo((float) item.Points[0], (float) item.Points[1], (float) item.Points[2], (float) item.Points[3],
									 (float) item.Points[4], (float) item.Points[5]);
						break;
					// The first control point is the current point; the two pairs in Points are
					// the second control point and the end point.
					case GraphicPathCommand.CurveV:
						path.CubicTo(x, y, (float) item.Points[0], (float) item.Points[1], (float) item.Points[2], (float) item.Points[3]);
						x = (float) item.Points[2];
						y = (float) item.Points[3];
						break;
					// The second control point is the same as the end point.
					case GraphicPathCommand.CurveY:
						x = (float) item.Points[2];
						y = (float) item.Points[3];
						path.CubicTo((float) item.Points[0], (float) item.Points[1], (float) item.Points[2], (float) item.Points[3], x, y);
						break;
					case GraphicPathCommand.ClosePath:
						path.Close();
						break;
				}
				item = item.Next;
			}

			return path;
		}

		internal static SKMatrix ShowPage(PdfMatrix pdfMatrix)
		{
			// Maps the PDF terms so that x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY.
			var matrix = new SKMatrix();

			// A new SKMatrix is all zeros; without Persp2 set to 1 the matrix could not be used as
			// an affine transform.
			matrix.Persp2 = 1f;
			matrix.ScaleX = (float) pdfMatrix.M11;
			matrix.SkewX = (float) pdfMatrix.M21;
			matrix.SkewY = (float) pdfMatrix.M12;
			matrix.ScaleY = (float) pdfMatrix.M22;
			matrix.TransX = (float) pdfMatrix.TX;
			matrix.TransY = (float) pdfMatrix.TY;

			return matrix;
		}

		/// <summary>
		/// Returns true only for a MoveTo, then exactly three LineTo segments, then a ClosePath
		/// with nothing after it, where every edge, including the one that closes the shape, is
		/// horizontal or vertical. For example, (0,0), (10,0), (10,5), (0,5) passes.
		/// </summary>
		internal static bool ListPlugin(GraphicPath graphicPath)
		{
			GraphicPathItem item = graphicPath.Start;
			if (item.ItemCommand != GraphicPathCommand.MoveTo)
				return false;

			double x = item.Points[0], y = item.Points[1];
			double x0 = x, y0 = y;
			double x1, y1;
			int vertexCount = 0;

			item = item.Next;
			while (item != null)
			{
				if (item.ItemCommand != GraphicPathCommand.LineTo)
					return false;

				x1 = item.Points[0];
				y1 = item.Points[1];
				// Exactly one coordinate must change, so a zero-length or diagonal segment ends
				// the check with false.
				if (x == x1 && y != y1 || x != x1 && y == y1)
				{
					x = x1;
					y = y1;
					vertexCount++;
				}
				else
					return false;

				item = item.Next;
				if (vertexCount == 3)
					break;
			}

			if (vertexCount != 3)
				return false;

			if (item == null)
				return false;

			// 单一封闭子路径
			if (item.ItemCommand == GraphicPathCommand.ClosePath)
			{
				// The implied edge back to the MoveTo point must also be horizontal or vertical.
				if ((x == x0 && y != y0) || (x != x0 && y == y0))
					return item.Next == null;
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns a float array of the same length; an empty input gives an empty array.
		/// </summary>
		internal static float[] RemoveStore(double[] coords)
		{
			var floatCoords = new float[coords.Length];
			for (int i = 0; i < coords.Length; i++)
				floatCoords[i] = (float) coords[i];

			return floatCoords;
		}

		/// <summary>
		/// Treats the first strip as a 1-bit mask. Every pixel gets the RGB from color[0..2], and
		/// its alpha is color[3] where the bit is set and 0 where it is clear.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> PublishEditor(GraphicImage image, byte[] color)
		{
			var renderingSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			var imageStream = renderingSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			int imgWidth = renderingSurface.Width;
			int imgHeight = renderingSurface.Height;
			int i, j, x, y, rowIndex, stripWidth;

			var data = imageStream.Strips[0];
			// Each row is padded to a whole byte, so a width of 10 uses 2 bytes per row.
			int dataWidth = (imgWidth + 7) / 8;

			var argbRenderingSurface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(imgWidth, imgHeight);

			var o = argbRenderingSurface.Bitmap;

			for (y = 0; y < imgHeight; y++)
			{
				for (x = 0; x < imgWidth; x += 8)
				{
					rowIndex = y * dataWidth + x / 8;
					// Pixels whose byte lies past the end of the data are not written.
					if (rowIndex >= data.Length)
						continue;
					stripWidth = Math.Min(imgWidth - x, 8);
					for (i = 0; i < stripWidth; i++)
					{
						// Bits are read most significant first, so pixel x+0 is bit 7.
						j = (data[rowIndex] >> (7 - i)) & 0x1;

						// For color {255,0,0,128} and a set bit, the pixel is 0x80FF0000.
						o[y * imgWidth + x + i] = (color[3] * j << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return argbRenderingSurface;
		}

		/// <summary>
		/// Maps packed palette indices to ARGB. Each palette entry is 4 bytes, read as R, G, B, A.
		/// Depths 1, 2, 4 and 8 are handled; any other depth, 3 included, writes no pixels.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface TestComponent(GraphicImage image)
		{
			var renderingSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			var stream = renderingSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			int imgWidth = renderingSurface.Width;
			int imgHeight = renderingSurface.Height;
			int i, j, x, y, rowIndex, stripWidth;
			int idx = 0;

			int bitsPerComponent = renderingSurface.VisualImage.BitsPerComponent;
			var palette = renderingSurface.VisualImage.Palette;
			var argbIntRenderingSurface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(imgWidth, imgHeight);
			var o = argbIntRenderingSurface.Bitmap;

			var data = stream.Strips[0];
			int dataWidth;
			switch (bitsPerComponent)
			{
				case 1:
					dataWidth = (imgWidth + 7) / 8;
					idx = 0;
					for (y = 0; y < imgHeight; y++)
					{
						for (x = 0; x < imgWidth; x += 8)
						{
							rowIndex = y * dataWidth + x / 8;
							if (rowIndex >= data.Length)
								continue;
							stripWidth = Math.Min(imgWidth - x, 8);
							for (i = 0; i < stripWidth; i++)
							{
								j = (data[rowIndex] >> (7 - i)) & 0x1;
								// An index whose palette entry would run past the end of the
								// palette leaves that pixel unwritten.
								if (j * 4 + 3 >= palette.Length)
									continue;

								o[y * imgWidth + x + i] = (palette[j * 4 + 3] << 24) + (palette[j * 4] << 16) + (palette[j * 4 + 1] << 8) + palette[j * 4 + 2];
							}
						}
					}
					break;
				case 8:
					// 8bpc
					for (y = 0; y < imgHeight; y++)
					{
						for (x = 0; x < imgWidth; x++)
						{
							if (y * imgWidth + x >= data.Length)
								continue;
							// At 8 bits each byte is one index, and a row is exactly imgWidth
							// bytes.
							idx = data[y * imgWidth + x];
							if (idx * 4 + 3 >= palette.Length)
								continue;

							o[y * imgWidth + x] = (palette[idx * 4 + 3] << 24) + (palette[idx * 4] << 16) + (palette[idx * 4 + 1] << 8) + palette[idx * 4 + 2];
						}
					}
					break;
				case 2:
					// 2bpc
					dataWidth = (imgWidth + 3) / 4;
					int idx2 = 0;
					for (y = 0; y < imgHeight; y++)
					{
						for (x = 0; x < imgWidth; x += 4)
						{
							rowIndex = y * dataWidth + x / 4;
							if (rowIndex >= data.Length)
								continue;
							stripWidth = Math.Min(imgWidth - x, 4);
							for (i = 0; i < stripWidth; i++)
							{
								// For the byte 0b11100100, pixels 0 to 3 get the indices 3, 2, 1
								// and 0.
								idx2 = (data[rowIndex] >> (2 * (3 - i))) & 0x3;
								if (idx2 * 4 + 3 >= palette.Length)
									continue;

								o[y * imgWidth + x + i] = (palette[idx2 * 4 + 3] << 24) + (palette[idx2 * 4] << 16) + (palette[idx2 * 4 + 1] << 8) + palette[idx2 * 4 + 2];
							}
						}
					}
					break;
				case 3:
					// 3bpc
					break;
				case 4:
					// 4bpc
					dataWidth = (imgWidth + 1) / 2;
					idx = 0;
					for (y = 0; y < imgHeight; y++)
					{
						for (x = 0; x < imgWidth; x += 2)
						{
							rowIndex = y * dataWidth + x / 2;
							if (rowIndex >= data.Length)
								continue;
							stripWidth = Math.Min(imgWidth - x, 2);
							for (i = 0; i < stripWidth; i++)
							{
								// The high nibble is the left pixel and the low nibble is the
								// right one.
								idx = (data[rowIndex] >> (4 * (1 - i))) & 0xf;
								if (idx * 4 + 3 >= palette.Length)
									continue;

								o[y * imgWidth + x + i] = (palette[idx * 4 + 3] << 24) + (palette[idx * 4] << 16) + (palette[idx * 4 + 1] << 8) + palette[idx * 4 + 2];
							}
						}
					}
					break;
			} // switch (bitsPerComponent)

			return argbIntRenderingSurface;
		}
	}
}
