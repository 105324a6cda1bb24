/*
 * Bridges the PDF graphics model to SkiaSharp. Paths are replayed item by item into an SKPath, PDF
 * matrices become SKMatrix values, and a path can be tested for being a closed axis-aligned
 * rectangle. The two image helpers expand packed rows from the first strip of an image stream into
 * 32-bit ARGB buffers. One paints a one-bit mask in a single colour, and the other looks up
 * palette entries for 1, 2, 4 or 8 bits per pixel.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ResourceDesigner
	{
		internal static SKPath ReduceTreeNode(GraphicPath path)
		{
			SKPath skPath = new SKPath();

			// Current point, kept so the omitted-control-point cubics can reuse it; Close does not
			// move it.
			float x = 0;
			float y = 0;

			GraphicPathItem item = path.Start;

			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathCommands.Move:
					{
						x = (float) item.Points[0];
						y = (float) item.Points[1];

						skPath.MoveTo(x, y);

						break;
					}

					case GraphicPathCommands.Line:
					{
						x = (float) item.Points[0];
						y = (float) item.Points[1];

						skPath.LineTo( x, y);

						break;
					}

					case GraphicPathCommands.Cubic:
					{
						x = (float) item.Points[4];
						y = (float) item.Points[5];

						skPath.CubicTo((float) item.Points[0], (float) item.Points[1], (float) item.Points[2], (float) item.Points[3], (float) item.Points[4], (float) item.Points[5]);

						break;
					}

					case GraphicPathCommands.CubicFirstOmitted:
					{
						// The first control point equals the current point, so two given points
						// supply the second control point and the end.
						skPath.CubicTo(x, y, (float) item.Points[0], (float) item.Points[1], (float) item.Points[2], (float) item.Points[3]);

						x = (float) item.Points[2];
						y = (float) item.Points[3];

						break;
					}

					case GraphicPathCommands.CubicLastOmitted:
					{
						x = (float) item.Points[2];
						y = (float) item.Points[3];

						// The last control point equals the end point, so the end is passed twice.
						skPath.CubicTo((float) item.Points[0], (float) item.Points[1], (float) item.Points[2], (float) item.Points[3], x, y);

						break;
					}

					case GraphicPathCommands.Close:
					{
						skPath.Close();

						break;
					}

				} // switch

				item = item.Next;

			} // while

			return skPath;
		}


		internal static SKMatrix LoadResource(PdfMatrix matrix)
		{
			// PDF order a b c d e f maps to ScaleX=a, SkewY=b, SkewX=c, ScaleY=d and the two
			// translations. Persp2 must be 1, with Persp0 and Persp1 left at 0, for an affine
			// matrix.
			return new SKMatrix {Persp2 = 1.0f, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY};
		}


		/// <summary>
		/// True only for a Move, exactly three Lines and a Close with nothing after, where every
		/// step changes exactly one coordinate, including the closing step back to the start.
		/// Example: Move(0,0), Line(10,0), Line(10,5), Line(0,5), Close passes; a diagonal or
		/// zero-length step fails.
		/// </summary>
		internal static Boolean ChangeAspect(GraphicPath path)
		{
			GraphicPathItem item = path.Start;

			if (item.ItemCommand != GraphicPathCommands.Move)
			{
				return false;
			}

			Double startX = item.Points[0];
			Double startY = item.Points[1];

			Double x = startX;
			Double y = startY;
			Double rx = 0;
			Double ry = 0;

			Int32 count = 0;

			item = item.Next;

			while (item != null)
			{
				if (item.ItemCommand != GraphicPathCommands.Line)
				{
					return false;
				}

				rx = item.Points[0];
				ry = item.Points[1];

				if ((x == rx && y != ry) || (x != rx && y == ry))
				{
					x = rx;
					y = ry;

					count++;
				}
				else
				{
					return false;
				}

				item = item.Next;

				if (count == 3)
				{
					break;
				}

			} // while

			if (count != 3)
			{
				return false;
			}

			if (item == null)
			{
				return false;
			}

			if (item.ItemCommand == GraphicPathCommands.Close)
			{
				if ((x == startX && y != startY) || (x != startX && y == startY))
				{
					return (item.Next == null);
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Narrows each element to Single in order; an empty input gives an empty array.
		/// </summary>
		internal static Single[] ResolveTemplate(Double[] values)
		{
			Single[] result = new Single[values.Length];

			for (Int32 i = 0; i < values.Length; i++)
			{
				result[i] = (Single) values[i];
			}

			return result;
		}


		/// <summary>
		/// A set bit gives the given colour at alpha color[3]; a clear bit keeps the RGB but gets
		/// alpha 0. color is read as R, G, B, A.
		/// </summary>
		internal static PdfArgbRenderingSurface<Int32> CleanPane(GraphicImage image, Byte[] color)
		{
			ImageRenderingSurface imageRS = image.Image as ImageRenderingSurface;

			PdfImageStream imageStream = imageRS.VisualImage.ImageStream as PdfImageStream;

			Int32 width = imageRS.Width;
			Int32 height = imageRS.Height;

			Int32 i; Int32 j; Int32 y; Int32 index; Int32 c; Int32 pxC;

			Byte[] data = imageStream.Strips[0];

			// Rows are padded to whole bytes and bits run from the high end: width 10 gives 2
			// bytes per row, and pixel 8 of row 1 is bit 7 of byte 3.
			Int32 line = (width + 7) / 8;

			PdfArgbRenderingSurface<Int32> bufferRS = new PdfArgbRenderingSurface<Int32>(width, height);

			Int32[] buffer = bufferRS.Bitmap;

			for (y = 0; y < height; y++)
			{
				for (j = 0; j < width; j = j + 8)
				{
					index = y * line + j / 8;
					c = Math.Min(width - j, 8);

					// Truncated data ends decoding and returns the surface with the remaining
					// pixels as created.
					if (index >= data.Length)
					{
						return bufferRS;
					}

					for (i = 0; i < c; i++)
					{
						pxC = (data[index] >> (7 - i)) & 1;
						buffer[y * width + j + i] = (color[3] * pxC) << 24 | (color[0] << 16) | (color[1] << 8) | color[2];
					}
				}
			}

			return bufferRS;
		}


		internal static PdfArgbIntRenderingSurface RegisterConnection(GraphicImage image)
		{
			ImageRenderingSurface imageRS = image.Image as ImageRenderingSurface;

			PdfImageStream imageStream = imageRS.VisualImage.ImageStream as PdfImageStream;

			Int32 width = imageRS.Width;
			Int32 height = imageRS.Height;

			Int32 i; Int32 j; Int32 y; Int32 index; Int32 c; Int32 pxC;

			Byte[] palette = imageRS.VisualImage.Palette;

			PdfArgbIntRenderingSurface bufferRS = new PdfArgbIntRenderingSurface(width, height);

			Int32[] buffer = bufferRS.Bitmap;

			Byte[] data = imageStream.Strips[0];

			Int32 tPxC;

			// Other depths leave the buffer as created.
			switch (imageRS.VisualImage.BitsPerComponent)
			{
				case 8: 
				{
					for (y = 0; y < height; y++)
					{
						for (j = 0; j < width; j++)
						{
							if (y * width + j >= data.Length)
							{
								return bufferRS;
							}

							pxC = data[y * width + j];
							buffer[y * width + j] = PaletteColor(palette, pxC);
						}
					}

					break;
				}

				case 4:
				{
					// Two pixels per byte, high nibble first; width 5 gives 3 bytes per row.
					Int32 line1 = (width + 1) / 2;

					pxC = 0;

					for (y = 0; y < height; y++)
					{
						for (j = 0; j < width; j = j + 2)
						{
							index = y * line1 + j / 2;
							c = Math.Min(width - j, 2);

							if (index >= data.Length)
							{
								return bufferRS;
							}

							for (i = 0; i < c; i++)
							{
								pxC = (data[index] >> (4 * (1 - i))) & 15;
								buffer[y * width + j + i] = PaletteColor(palette, pxC);
							}
						}
					}

					break;
				}

				case 2: 
				{
					// Four pixels per byte, with the leftmost in the top two bits.
					Int32 line2 = (width + 3) / 4;

					tPxC = 0;

					for (y = 0; y < height; y++)
					{
						for (j = 0; j < width; j = j + 4)
						{
							index = y * line2 + j / 4;
							c = Math.Min(width - j, 4);

							if (index >= data.Length)
							{
								return bufferRS;
							}

							for (i = 0; i < c; i++)
							{
								tPxC = (data[index] >> (2 * (3 - i))) & 3;
								buffer[y * width + j + i] = PaletteColor(palette, tPxC);
							}
						}
					}

					break;
				}

				case 1: 
				{
					Int32 line3 = (width + 7) / 8;

					c = 8;

					tPxC = 0;

					for (y = 0; y < height; y++)
					{
						for (j = 0; j < width; j = j + 8)
						{
							index = y * line3 + j / 8;
							c = Math.Min(width - j, 8);

							if (index >= data.Length)
							{
								return bufferRS;
							}

							for (i = 0; i < c; i++)
							{
								tPxC = (data[index] >> (7 - i)) & 1;
								buffer[y * width + j + i] = PaletteColor(palette, tPxC);
							}
						}
					}

					break;
				}

			} // switch

			return bufferRS;
		}


		/// <summary>
		/// Entries are four bytes R, G, B, A, packed as ARGB; an index beyond the palette gives 0,
		/// which is fully transparent black.
		/// </summary>
		private static Int32 PaletteColor(Byte[] palette, Int32 entry)
		{
			Int32 offset = 4 * entry;

			if (offset + 3 >= palette.Length)
			{
				return 0;
			}

			return (palette[offset + 3] << 24) | (palette[offset] << 16) | (palette[offset + 1] << 8) | (palette[offset + 2]);
		}

	}
}
