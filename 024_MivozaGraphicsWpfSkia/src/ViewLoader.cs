/*
 * Converts the library's graphic objects into SkiaSharp and raw ARGB forms for drawing. Paths
 * become SKPath objects, PDF matrices become SKMatrix, and double arrays become float arrays. One
 * check detects paths that are axis-aligned four-sided closed figures. Two decoders unpack
 * bit-packed image strips, either a 1-bit mask painted in a single color or palette-indexed pixels
 * at 1, 2, 4 or 8 bits, into integer ARGB surfaces.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ViewLoader
	{		
		public ViewLoader ()
		{
		}

		/// <summary>
		/// Walks the linked item list while tracking the current point in lastX/lastY, which the
		/// short Bezier forms need.
		/// </summary>
		internal static SKPath CleanGroup (GraphicPath graphicPath)
		{
			var path = new SKPath ();

			float lastX = 0, lastY = 0;
			for (GraphicPathItem item = graphicPath.Start; item != null; item = item.Next)
			{
				switch (item.ItemCommand)
				{
					case PathItemCommand.StartFigure:
						lastX = (float)item.Points [0];
						lastY = (float)item.Points [1];
						path.MoveTo (lastX, lastY);
						break;
					case PathItemCommand.Line:
						lastX = (float)item.Points [0];
						lastY = (float)item.Points [1];
						path.LineTo (lastX, lastY);
						break;
					case PathItemCommand.BezierForSure:
						lastX = (float)item.Points [4];
						lastY = (float)item.Points [5];
						path.CubicTo (
							(float)item.Points [0],
							(float)item.Points [1],
							(float)item.Points [2],
							(float)item.Points [3],
							(float)item.Points [4],
							(float)item.Points [5]);
						break;
					// This form uses the current point as its first control point, so the point
					// must be read before lastX/lastY move to the new end point.
					case PathItemCommand.Bezier2:
						path.CubicTo (
							lastX,
							lastY,
							(float)item.Points [0],
							(float)item.Points [1],
							(float)item.Points [2],
							(float)item.Points [3]);
						lastX = (float)item.Points [2];
						lastY = (float)item.Points [3];
						break;
					// This form repeats its end point as the second control point.
					case PathItemCommand.Bezier3:
						lastX = (float)item.Points [2];
						lastY = (float)item.Points [3];
						path.CubicTo (
							(float)item.Points [0],
							(float)item.Points [1],
							(float)item.Points [2],
							(float)item.Points [3],
							lastX,
							lastY);
						break;
					case PathItemCommand.CloseFigure:
						path.Close ();
						break;
				}
			}
			return path;
		}

		/// <summary>
		/// PDF maps x' = M11*x + M21*y + TX, so M21 goes to SkewX and M12 to SkewY; Persp2 = 1 with
		/// the other perspective terms zero keeps the matrix affine.
		/// </summary>
		internal static SKMatrix ResolveFile (PdfMatrix matrix)
		{
			return new SKMatrix
			{
				Persp2 = 1,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,

				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,

				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};
		}

		/// <summary>
		/// True only for a start point, exactly three lines each changing exactly one coordinate,
		/// then CloseFigure as the last item, e.g. (0,0) to (10,0) to (10,5) to (0,5) and close.
		/// </summary>
		internal static bool ChangeImage (GraphicPath graphicPath)
		{
			GraphicPathItem item = graphicPath.Start;

			if (item.ItemCommand != PathItemCommand.StartFigure)
			{
				return false;
			}

			var startPointX = item.Points [0];
			var startPointY = item.Points [1];

			var lastPointX = startPointX;
			var lastPointY = startPointY;

			double nextPointX = 0;
			double nextPointY = 0;

			int correctLines = 0;

			item = item.Next;
			while (item != null)
			{
				if (item.ItemCommand != PathItemCommand.Line)
				{
					return false;
				}

				nextPointX = item.Points [0];
				nextPointY = item.Points [1];

				if ((lastPointX == nextPointX && lastPointY != nextPointY) || (lastPointX != nextPointX && lastPointY == nextPointY))
				{
					lastPointX = nextPointX;
					lastPointY = nextPointY;
					++correctLines;
				}
				else
				{
					return false;
				}

				item = item.Next;

				if (correctLines == 3)
				{
					break;
				}
			}

			if (correctLines != 3)
			{
				return false;
			}

			if (item == null)
			{
				return false;
			}

			if (item.ItemCommand != PathItemCommand.CloseFigure)
			{
				return false;
			}

			// The implied closing segment must also change only one coordinate; in the example
			// (0,5) back to (0,0) changes only y.
			if ((lastPointX == startPointX && lastPointY != startPointY) || (lastPointX != startPointX && lastPointY == startPointY))
			{
				return (item.Next == null);
			}
			else
			{
				return false;
			}
		}

		internal static float [] ViewGroup (double [] values)
		{
			var result = new float [values.Length];
			for (int i = 0 ; i < values.Length ; i++)
			{
				result [i] = (float)values [i];
			}
			return result;
		}

		/// <summary>
		/// Each mask bit, most significant first, picks alpha rgbaColor[3] for 1 or 0 for 0, while
		/// the RGB bytes are always rgbaColor[0..2]; decoding stops early if the strip is shorter
		/// than the image.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> ConnectPath (GraphicImage graphicImage, byte [] rgbaColor)
		{
			var image = graphicImage.Image as ImageRenderingSurface;
			var pdfStream = image.VisualImage.ImageStream as PdfImageStream;

			int width = image.Width;
			int height = image.Height;

			// Rows are padded to whole bytes: a width of 10 uses 2 bytes per row.
			int scanline = (width + 7) / 8;

			byte [] buffer = pdfStream.Strips [0];

			var irs = new PdfArgbRenderingSurface<int> (width, height);
			int [] bits = irs.Bitmap;

			for (int y = 0 ; y < height ; y++)
			{
				for (int x = 0 ; x < width ; x += 8)
				{
					var bi = y * scanline + x / 8;
					if (bi >= buffer.Length)
					{
						return irs;
					}

					int len = Math.Min (width - x, 8);
					for (int t = 0 ; t < len ; t++)
					{
						int color = (buffer [bi] >> (7 - t)) & 1;
						bits [y * width + x + t] = (rgbaColor [3] * color << 24) +
												   (rgbaColor [0] << 16) + (rgbaColor [1] << 8) + rgbaColor [2];

					}
				}
			}
			return irs;
		}

		/// <summary>
		/// Expands palette indices at 1, 2, 4 or 8 bits per pixel, high bits first, stopping at the
		/// end of the strip; other depths return the surface without writing any pixels.
		/// </summary>
		internal static PdfArgbIntRenderingSurface ResolveBitmap (GraphicImage graphicImage)
		{
			var image = graphicImage.Image as ImageRenderingSurface;
			var pdfStream = image.VisualImage.ImageStream as PdfImageStream;

			int width = image.Width;
			int height = image.Height;

			byte [] colorTable = image.VisualImage.Palette;

			var irs = new PdfArgbIntRenderingSurface (width, height);
			int [] bits = irs.Bitmap;

			byte [] buffer = pdfStream.Strips [0];

			int index = 0;
			int scanline;
			int bitCount = image.VisualImage.BitsPerComponent;

			switch (bitCount)
			{
				case 1:
					scanline = (width + 7) / 8;
					int len = 8;

					int color = 0;
					for (int y = 0 ; y < height ; y++)
					{
						for (int x = 0 ; x < width ; x += 8)
						{
							index = y * scanline + x / 8;
							if (index >= buffer.Length)
							{
								return irs;
							}

							len = Math.Min (width - x, 8);
							for (int t = 0 ; t < len ; t++)
							{
								color = (buffer [index] >> (7 - t)) & 1;
								bits [y * width + x + t] = PaletteColor (colorTable, color);

							}
						}
					}
					break;
				case 2:
					// Four pixels per byte, rounded up: a width of 5 takes 2 bytes per row.
					scanline = (width + 3) / 4;

					color = 0;
					for (int y = 0 ; y < height ; y++)
					{
						for (int x = 0 ; x < width ; x += 4)
						{
							index = y * scanline + x / 4;
							if (index >= buffer.Length)
							{
								return irs;
							}

							len = Math.Min (width - x, 4);
							for (int t = 0 ; t < len ; t++)
							{
								color = (buffer [index] >> 2 * (3 - t)) & 3;
								bits [y * width + x + t] = PaletteColor (colorTable, color);

							}
						}
					}
					break;
				case 4:
					scanline = (width + 1) / 2;

					color = 0;
					for (int y = 0 ; y < height ; y++)
					{
						for (int x = 0 ; x < width ; x += 2)
						{
							index = y * scanline + x / 2;
							if (index >= buffer.Length)
							{
								return irs;
							}

							len = Math.Min (width - x, 2);
							for (int t = 0 ; t < len ; t++)
							{
								color = (buffer [index] >> 4 * (1 - t)) & 15;
								bits [y * width + x + t] = PaletteColor (colorTable, color);

							}
						}
					}
					break;

				// At 8 bits rows are read with no padding, one byte per pixel.
				case 8:
					for (int y = 0 ; y < height ; y++)
					{
						for (int x = 0 ; x < width ; x++)
						{
							if (y * width + x >= buffer.Length)
							{
								return irs;
							}
							int t = buffer [y * width + x];
							bits [y * width + x] = PaletteColor (colorTable, t);
						}
					}
					break;

				default:
					break;
			}

			return irs;
		}

		/// <summary>
		/// Palette entries are 4 bytes in R, G, B, A order, packed here as A&lt;&lt;24 |
		/// R&lt;&lt;16 | G&lt;&lt;8 | B; index 2 reads offset 8 and needs at least 12 bytes,
		/// otherwise 0 (transparent black) is returned.
		/// </summary>
		private static int PaletteColor (byte [] colorTable, int color)
		{
			int offset = 4 * color;
			if (colorTable == null || offset + 3 >= colorTable.Length)
			{
				return 0;
			}
			return (colorTable [offset + 3] << 24) +
				   (colorTable [offset] << 16) + (colorTable [offset + 1] << 8) + colorTable [offset + 2];
		}		
	}
}
