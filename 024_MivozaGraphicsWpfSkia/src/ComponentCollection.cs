/*
 * Converts the rendering library's paths, matrices, number arrays and packed image data into
 * SkiaSharp types and ARGB pixel surfaces. NavigateProject walks the path's linked items from
 * Start through Next, keeping a current point so that curve items with only two points can supply
 * the missing control point. ResolvePane walks the same list to test for a closed shape made of
 * four axis-aligned edges. The two image methods unpack the first strip row by row, capped by
 * AvailableRows, so missing data leaves the remaining rows as the new surface created them.
 */
using System;
using SkiaSharp;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ComponentCollection
	{
		private const int MoveCommand = 1;
		private const int LineCommand = 2;
		private const int CurveCommand = 3;
		private const int Curve1Command = 4;
		private const int Curve2Command = 5;
		private const int CloseCommand = 6;

		/// <summary>
		/// The current point in x and y is updated for every item except a close. For example,
		/// after a move to (10,20), a Curve1 item with points (30,40,50,60) becomes
		/// CubicTo(10,20,30,40,50,60) and leaves the current point at (50,60). Unknown commands are
		/// skipped.
		/// </summary>
		internal static SKPath NavigateProject(GraphicPath path)
		{
			SKPath skiaPath = new SKPath();

			float x = 0;
			float y = 0;

			GraphicPathItem pathItem = path.Start;
			while (pathItem != null)
			{
				switch (pathItem.ItemCommand)
				{
					case MoveCommand:
						x = (float)pathItem.Points[0];
						y = (float)pathItem.Points[1];

						skiaPath.MoveTo(x, y);
						break;
					case LineCommand:
						x = (float)pathItem.Points[0];
						y = (float)pathItem.Points[1];

						skiaPath.LineTo(x, y);
						break;
					case CurveCommand:
						// A full curve carries two control points and then the end point, so the
						// end point is at indexes 4 and 5.
						x = (float)pathItem.Points[4];
						y = (float)pathItem.Points[5];

						skiaPath.CubicTo(
							(float)pathItem.Points[0], 
							(float)pathItem.Points[1], 
							(float)pathItem.Points[2], 
							(float)pathItem.Points[3], 
							(float)pathItem.Points[4], 
							(float)pathItem.Points[5]);
						break;
					case Curve1Command:
						skiaPath.CubicTo(
							x,
							y, 
							(float)pathItem.Points[0], 
							(float)pathItem.Points[1], 
							(float)pathItem.Points[2], 
							(float)pathItem.Points[3]);

						// The current point is updated only after the call, because the call above
						// needs the previous point as its first control point.
						x = (float)pathItem.Points[2];
						y = (float)pathItem.Points[3];
						break;
					case Curve2Command:
						// Here the end point also serves as the second control point.
						x = (float)pathItem.Points[2];
						y = (float)pathItem.Points[3];

						skiaPath.CubicTo(
							(float)pathItem.Points[0], 
							(float)pathItem.Points[1], 
							(float)pathItem.Points[2], 
							(float)pathItem.Points[3], 
							x, 
							y);
						break;
					case CloseCommand:
						skiaPath.Close();
						break;
					default:
						break;
				}

				pathItem = pathItem.Next;
			}

			return skiaPath;
		}

		/// <summary>
		/// Skia's affine form is x' = ScaleX*x + SkewX*y + TransX, so M21 becomes SkewX and M12
		/// becomes SkewY. Persp2 = 1 with the other perspective fields at zero keeps the matrix
		/// affine.
		/// </summary>
		internal static SKMatrix DetachAction(MivaFen.Graphics.PdfMatrix matrix)
		{
			return new SKMatrix() { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
		}

		/// <summary>
		/// For example, move (0,0), lines (10,0), (10,5) and (0,5), then a close gives true. The
		/// implied edge from (0,5) back to (0,0) is vertical. A diagonal line, a zero-length line
		/// or any item after the close gives false.
		/// </summary>
		internal static bool ResolvePane(GraphicPath path)
		{
			GraphicPathItem pathItem = path.Start;

			if (pathItem.ItemCommand != MoveCommand) { return false; }

			double firstX = pathItem.Points[0];
			double firstY = pathItem.Points[1];

			double x = firstX;
			double y = firstY;

			double newX = 0;
			double newY = 0;

			int segments = 0;

			pathItem = pathItem.Next;
			while (pathItem != null)
			{
				if (pathItem.ItemCommand != LineCommand) { return false; }
				newX = pathItem.Points[0];
				newY = pathItem.Points[1];

				if ((x == newX && y != newY) || (x != newX && y == newY))
				{
					x = newX;
					y = newY;
					segments++;
				}
				else
				{
					return false;
				}

				pathItem = pathItem.Next;

				// Stops after three edges, so the next item is checked as the close rather than as
				// a fourth line.
				if (segments == 3) { break; }
			}

			if (segments != 3) { return false; }
			if (pathItem == null) { return false; }
			if (pathItem.ItemCommand != CloseCommand) { return false; }

			// The closing edge back to the first point must also change exactly one coordinate.
			if ((x == firstX && y != firstY) || (x != firstX && y == firstY))
			{
				return pathItem.Next == null;
			}
			else
			{
				return false;
			}
		}

		internal static float[] ListStub(double[] doubleArray)
		{
			float[] array = new float[doubleArray.Length];

			for (int i = 0; i < doubleArray.Length; i++)
			{
				array[i] = (float)doubleArray[i];
			}

			return array;
		}

		/// <summary>
		/// Each row is padded to whole bytes. Color supplies red, green, blue and then alpha. Set
		/// bits get that alpha, and clear bits get alpha zero with the same colour.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> DisconnectServer(GraphicImage graphicImage, byte[] color)
		{
			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			MivaFen.Core.PdfImageStream imageStream = surface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

			int width = surface.Width;
			int height = surface.Height;

			byte[] data = imageStream.Strips[0];
			int stride = (width + 7) / 8;

			PdfArgbRenderingSurface<int> destination = new PdfArgbRenderingSurface<int>(width, height);
			int[] destinationData = destination.Bitmap;
			int rows = AvailableRows(data, stride, height);

			for (int y = 0; y < rows; y++)
			{
				for (int x = 0; x < width; x += 8)
				{
					int loc = y * stride + x / 8;
					// With width 10 the stride is 2, so the pass at x = 8 reads only the top 2
					// bits of the row's second byte.
					int count = Math.Min(width - x, 8);
					for (int i = 0; i < count; i++)
					{
						int bit = data[loc] >> (7 - i) & 0x01;
						destinationData[y * width + x + i] = (color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return destination;
		}

		/// <summary>
		/// Palette indexes are packed with the leftmost pixel in the high bits, and each row is
		/// padded to whole bytes. A bit depth of 3, or any depth not listed, leaves the new surface
		/// unchanged.
		/// </summary>
		internal static PdfArgbIntRenderingSurface QuoteServer(GraphicImage graphicImage)
		{
			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			MivaFen.Core.PdfImageStream imageStream = surface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

			int width = surface.Width;
			int height = surface.Height;

			byte[] palette = surface.VisualImage.Palette;
			PdfArgbIntRenderingSurface destination = new PdfArgbIntRenderingSurface(width, height);
			int[] destinationData = destination.Bitmap;
			byte[] data = imageStream.Strips[0];
			int value;

			switch (surface.VisualImage.BitsPerComponent)
			{
				case 8:
					int rows = AvailableRows(data, width, height);
					for (int y = 0; y < rows; y++)
					{
						for (int x = 0; x < width; x++)
						{
							int pixel = data[y * width + x];
							destinationData[y * width + x] = PaletteColor(palette, pixel);
						}
					}
					break;
				case 4:
					// For example, width 5 gives a stride of 3, and the low nibble of the third
					// byte is unused.
					int stride = (width + 1) / 2;
					value = 0;
					rows = AvailableRows(data, stride, height);

					for (int y = 0; y < rows; y++)
					{
						for (int x = 0; x < width; x += 2)
						{
							int loc = y * stride + x / 2;
							int count = Math.Min(width - x, 2);
							for (int i = 0; i < count; i++)
							{
								// i = 0 takes the high nibble and i = 1 takes the low nibble.
								value = data[loc] >> ((1 - i) * 4) & 0x0F;
								destinationData[y * width + x + i] = PaletteColor(palette, value);
							}
						}
					}
					break;
				case 2:
					stride = (width + 3) / 4;
					value = 0;
					rows = AvailableRows(data, stride, height);

					for (int y = 0; y < rows; y++)
					{
						for (int x = 0; x < width; x += 4)
						{
							int loc = y * stride + x / 4;
							int count = Math.Min(width - x, 4);
							for (int i = 0; i < count; i++)
							{
								value = data[loc] >> ((3 - i) * 2) & 0x3;
								destinationData[y * width + x + i] = PaletteColor(palette, value);
							}
						}
					}
					break;
				case 1:
					stride = (width + 7) / 8;
					int count2 = 8;
					int bit = 0;
					rows = AvailableRows(data, stride, height);

					for (int y = 0; y < rows; y++)
					{
						for (int x = 0; x < width; x += 8)
						{
							int loc = y * stride + x / 8;
							count2 = Math.Min(width - x, 8);
							for (int i = 0; i < count2; i++)
							{
								bit = data[loc] >> (7 - i) & 0x01;
								destinationData[y * width + x + i] = PaletteColor(palette, bit);
							}
						}
					}
					break;
				case 3:
					break;
				default:
					break;
			}

			return destination;
		}

		/// <summary>
		/// Counts only rows that lie wholly in the data. For example, 100 bytes with a stride of 3
		/// and a height of 50 gives 33 rows. A non-positive stride or height returns 0 before the
		/// division.
		/// </summary>
		private static int AvailableRows(byte[] data, int stride, int height)
		{
			if (stride <= 0 || height <= 0) { return 0; }
			return Math.Min(height, data.Length / stride);
		}

		/// <summary>
		/// Each entry is four bytes: red, green, blue, then alpha, which moves to the top byte.
		/// Index 2 reads bytes 8 to 11. An index past the end gives 0, which is transparent black.
		/// </summary>
		private static int PaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (offset + 3 >= palette.Length) { return 0; }
			return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}
	}
}
