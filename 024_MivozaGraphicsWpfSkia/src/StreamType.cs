using System;
using System.Linq;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;

using SkiaSharp;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class StreamType
	{
		private const int MoveCommand = 1;
		private const int LineCommand = 2;
		private const int CubicBezierCommand = 3;
		private const int BezierDataCommand = 4;
		private const int BezierEndPointsCommand = 5;
		private const int CloseCommand = 6;

		/// <summary>
		/// Walks the item list from Start, with x and y tracking the current point; an empty list
		/// gives an empty path and unknown commands are skipped.
		/// </summary>
		internal static SkiaSharp.SKPath UpdateStub(GraphicPath path)
		{
			SKPath pathPortable = new SKPath();

			float x = 0;
			float y = 0;

			GraphicPathItem graphicPathItem = path.Start;

			while (graphicPathItem != null)
			{
				switch (graphicPathItem.ItemCommand)
				{
					case MoveCommand:
						
						x = (float) graphicPathItem.Points[0];
						y = (float) graphicPathItem.Points[1];
						pathPortable.MoveTo(x, y);
						break;

					case LineCommand:
						
						x = (float) graphicPathItem.Points[0];
						y = (float) graphicPathItem.Points[1];
						pathPortable.LineTo(x, y);
						break;

					case CubicBezierCommand:

						// The end point is stored before drawing so later commands 4 and 5
						// continue from it.
						x = (float) graphicPathItem.Points[4];
						y = (float) graphicPathItem.Points[5];
						pathPortable.CubicTo((float) graphicPathItem.Points[0],
											 (float) graphicPathItem.Points[1],
											 (float) graphicPathItem.Points[2],
											 (float) graphicPathItem.Points[3],
											 (float) graphicPathItem.Points[4],
											 (float) graphicPathItem.Points[5]
											);
						break;

					// Shorthand curve: the first control point is the current point, and Points
					// hold the second control point and the end point.
					case BezierDataCommand:

						pathPortable.CubicTo(x, y,
											 (float) graphicPathItem.Points[0],
											 (float) graphicPathItem.Points[1],
											 (float) graphicPathItem.Points[2],
											 (float) graphicPathItem.Points[3]
											);

						x = (float) graphicPathItem.Points[2];
						y = (float) graphicPathItem.Points[3];
						break;

					// Shorthand curve: the second control point repeats the end point in
					// Points[2..3].
					case BezierEndPointsCommand:

						x = (float) graphicPathItem.Points[2];
						y = (float) graphicPathItem.Points[3];
						pathPortable.CubicTo((float) graphicPathItem.Points[0],
											 (float) graphicPathItem.Points[1],
											 (float) graphicPathItem.Points[2],
											 (float) graphicPathItem.Points[3],
											 x, y);
						break;

					case CloseCommand:
						
						pathPortable.Close();
						break;
				}

				graphicPathItem = graphicPathItem.Next;
			}

			return pathPortable;
		}
		/// <summary>
		/// Reads the source as row-vector form, x' = x*M11 + y*M21 + TX, so M21 goes to SkewX and
		/// M12 to SkewY.
		/// </summary>
		internal static SkiaSharp.SKMatrix JoinBuilder(PdfMatrix matrix)
		{
			SKMatrix transform = new SKMatrix();
			// A new SKMatrix is all zeros; Persp2 = 1 keeps it affine, with Persp0 and Persp1 left
			// at zero.
			transform.Persp2 = 1;
			transform.ScaleX = (float) matrix.M11;
			transform.SkewX = (float) matrix.M21;
			transform.SkewY = (float) matrix.M12;
			transform.ScaleY = (float) matrix.M22;
			transform.TransX = (float) matrix.TX;
			transform.TransY = (float) matrix.TY;
			return transform;
		}
		/// <summary>
		/// True only for move, exactly three lines each changing one coordinate, then a final
		/// close, e.g. M(0,0) L(4,0) L(4,2) L(0,2) Z.
		/// </summary>
		internal static bool SaveClient(GraphicPath path)
		{
			// path.Start must not be null.
			GraphicPathItem current = path.Start;

			if (current.ItemCommand != MoveCommand)
				return false;

			double startX = current.Points[0];
			double startY = current.Points[1];
			double currentX = startX;
			double currentY = startY;
			double itemX = 0;
			double itemY = 0;
			int lines = 0;

			current = current.Next;

			while (current != null)
			{
				if (current.ItemCommand != LineCommand)
					return false;

				itemX = current.Points[0];
				itemY = current.Points[1];

				// A diagonal or zero-length segment rejects the path.
				if ((currentX == itemX) && (currentY != itemY) ||
					(currentX != itemX) && (currentY == itemY))
				{
					currentX = itemX;
					currentY = itemY;
					lines += 1;
				}
				else
				{
					return false;
				}

				current = current.Next;

				if (lines == 3)
					break;
			}

			if (lines != 3)
				return false;

			if (current == null)
				return false;

			// A fourth explicit line back to the start is rejected; the closing edge must come
			// from Close and be axis-aligned.
			if (current.ItemCommand == CloseCommand)
			{
				if ((currentX == startX) && (currentY != startY) ||
					(currentX != startX) && (currentY == startY))
				{
					return current.Next == null;
				}

				return false;
			}

			return false;
		}
		/// <summary>
		/// Same length as the input; an empty array gives an empty array.
		/// </summary>
		internal static float[] ShowSymbol(double[] values)
		{
			float[] result = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
				result[i] = (float) values[i];

			return result;
		}
		/// <summary>
		/// Expands a one-bit mask from Strips[0]: set bits get alpha color[3], clear bits alpha 0,
		/// and every pixel takes RGB from color[0..2].
		/// </summary>
		internal static PdfArgbRenderingSurface<int> AllocateCommand(GraphicImage graphicImage, byte[] color)
		{
			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			PdfImageStream image = surface.VisualImage.ImageStream as PdfImageStream;

			int width = surface.Width;
			int height = surface.Height;

			int i, j, k, l, index, bits, pixel;
			byte[] data = image.Strips[0];
			// Rows are padded to whole bytes, e.g. width 10 gives stride 2.
			int stride = (width + 7) >> 3;

			PdfArgbRenderingSurface<int> bitmap = new PdfArgbRenderingSurface<int>(width, height);
			int[] pixels = bitmap.Bitmap;

			for (k = 0; k < height; k += 1)
			{
				for (j = 0; j < width; j += 8)
				{
					index = k * stride + (j >> 3);
					// Bytes past the end of the data are skipped, leaving those pixels as
					// allocated.
					if (index >= data.Length)
						continue;

					for (l = System.Math.Min(width - j, 8), i = 0; i < l; i += 1)
					{
						// The most significant bit is the leftmost pixel.
						bits = (data[index] >> (7 - i)) & 0x01;
						pixel = (color[3] * bits) << 24 |
								(color[0] << 16) |
								(color[1] << 8) |
								(color[2]);

						pixels[k * width + j + i] = pixel;
					}
				}
			}


			return bitmap;
		}
		/// <summary>
		/// Entries are four bytes in palette, packed into ARGB; a null palette or an index past the
		/// end gives 0, e.g. index 2 reads bytes 8 to 11.
		/// </summary>
		private static int ReadPaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (palette == null || offset + 3 >= palette.Length)
				return 0;

			return (palette[offset + 3] << 24) |
				   (palette[offset] << 16) |
				   (palette[offset + 1] << 8) |
				   (palette[offset + 2]);
		}
		/// <summary>
		/// Maps palette indices to ARGB for 8, 4, 2 or 1 bits per pixel; other depths return the
		/// bitmap unfilled.
		/// </summary>
		internal static PdfArgbIntRenderingSurface UncheckDisk(GraphicImage graphicImage)
		{
			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			PdfImageStream image = surface.VisualImage.ImageStream as PdfImageStream;

			int width = surface.Width;
			int height = surface.Height;

			byte[] palette = surface.VisualImage.Palette;

			PdfArgbIntRenderingSurface bitmap = new PdfArgbIntRenderingSurface(width, height);
			int[] pixels = bitmap.Bitmap;
			byte[] data = image.Strips[0];

			int value; 
			int i, j, k, l, index, stride;

			switch (surface.VisualImage.BitsPerComponent)
			{
				case 8:
				{
					for (k = 0; k < height; k += 1)
					{
						for (j = 0; j < width; j += 1)
						{
							// Eight-bit rows have no padding; the row stops where the data ends.
							if (k * width + j >= data.Length)
								break;

							index = data[k * width + j];
							pixels[k * width + j] = ReadPaletteColor(palette, index);
						}
					}
					break;
				}

				case 4:
				{
					// Two pixels per byte, high nibble first; width 5 gives stride 3.
					stride = (width + 1) >> 1;

					for (k = 0; k < height; k += 1)
					{
						for (j = 0; j < width; j += 2)
						{
							index = k * stride + (j >> 1);
							if (index >= data.Length)
								continue;

							l = System.Math.Min(width - j, 2);
							for (i = 0; i < l; i += 1)
							{
								value = (data[index] >> ((1 - i) << 2)) & 0x0f;
								pixels[k * width + j + i] = ReadPaletteColor(palette, value);
							}
						}
					}
					break;
				}

				case 2:
				{
					stride = (width + 3) >> 2;

					for (k = 0; k < height; k += 1)
					{
						for (j = 0; j < width; j += 4)
						{
							index = k * stride + (j >> 2);
							if (index >= data.Length)
								continue;

							l = System.Math.Min(width - j, 4);
							for (i = 0; i < l; i += 1)
							{
								// Four pixels per byte from the top bit pair down: pixel 0 is bits
								// 7-6, pixel 3 bits 1-0.
								value = (data[index] >> ((3 - i) << 1)) & 0x03;
								pixels[k * width + j + i] = ReadPaletteColor(palette, value);
							}
						}
					}
					break;
				}

				case 1:
				{
					stride = (width + 7) >> 3;

					for (k = 0; k < height; k += 1)
					{
						for (j = 0; j < width; j += 8)
						{
							index = k * stride + (j >> 3);
							if (index >= data.Length)
								continue;

							l = System.Math.Min(width - j, 8);
							for (i = 0; i < l; i += 1)
							{
								value = ((data[index] >> (7 - i)) & 0x01);
								pixels[k * width + j + i] = ReadPaletteColor(palette, value);
							}
						}
					}
					break;
				}
			}

			return bitmap;
		}
	}
}
