/*
 * Converts rendering-library objects into SkiaSharp forms through stateless static helpers:
 * operator-and-point paths into SKPath, PDF matrices into SKMatrix, and double arrays into float
 * arrays. It also expands 1-, 2-, 4- and 8-bit images into packed ARGB integer surfaces, either by
 * tinting a 1-bit mask with one colour or by looking each pixel up in the image palette.
 */
using SkiaSharp;
using System;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ViewConverter
	{
		public ViewConverter()
		{
		}

		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart while a cursor consumes coordinates
		/// from PointsStart. Each case must advance the cursor by exactly its operator's coordinate
		/// count, or every later point shifts. The last end point is tracked for the short curve
		/// forms.
		/// </summary>
		internal static SKPath RebuildCondition(GraphicPath path)
		{
			var skPath = new SKPath();

			float last_x = 0;
			float last_y = 0;
			float x1;
			float y1;
			float x2;
			float y2;
			float x3;
			float y3;

			int di = path.PointsStart;

			for (var oi = path.OperatorsStart; oi < (path.OperatorsStart + path.OperatorsCount); oi++)
			{
				switch (path.Operators[oi])
				{
					case PdfPathOperator.MoveTo:
						last_x = (float)path.Points[di++];
						last_y = (float)path.Points[di++];
						skPath.MoveTo(last_x, last_y);
						break;

					case PdfPathOperator.LineTo:
						last_x = (float)path.Points[di++];
						last_y = (float)path.Points[di++];
						skPath.LineTo(last_x, last_y);
						break;

					case PdfPathOperator.TriplePointCurveTo:
						x1 = (float)path.Points[di++];
						y1 = (float)path.Points[di++];
						x2 = (float)path.Points[di++];
						y2 = (float)path.Points[di++];
						x3 = (float)path.Points[di++];
						y3 = (float)path.Points[di++];
						skPath.CubicTo(x1, y1, x2, y2, x3, y3);
						last_x = x3;
						last_y = y3;
						break;

					// The first control point is the current point, so only two points are read.
					case PdfPathOperator.DoublePointCurveToA:
						x2 = (float)path.Points[di++];
						y2 = (float)path.Points[di++];
						x3 = (float)path.Points[di++];
						y3 = (float)path.Points[di++];
						skPath.CubicTo(last_x, last_y, x2, y2, x3, y3);
						last_x = x3;
						last_y = y3;
						break;

					// The second control point repeats the end point.
					case PdfPathOperator.DoublePointCurveToB:
						x1 = (float)path.Points[di++];
						y1 = (float)path.Points[di++];
						x3 = (float)path.Points[di++];
						y3 = (float)path.Points[di++];
						skPath.CubicTo(x1, y1, x3, y3, x3, y3);
						last_x = x3;
						last_y = y3;
						break;

					// Consumes no points, as does any operator without a case.
					case PdfPathOperator.ClosePath:
						skPath.Close();
						break;
				}
			}

			return skPath;
		}

		/// <summary>
		/// Places the PDF affine terms a, b, c, d, e and f into Skia's row layout. Persp2 = 1 with
		/// zero Persp0 and Persp1 keeps the matrix affine.
		/// </summary>
		internal static SKMatrix DeployCondition(PdfMatrix matrix)
		{
			return new SKMatrix
			{
				ScaleX = (float)matrix.M11,
				SkewY = (float)matrix.M12,
				SkewX = (float)matrix.M21,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY,
				Persp2 = 1f
			};
		}

		/// <summary>
		/// Narrows each element to float; an empty input gives an empty array.
		/// </summary>
		internal static float[] AllocateControl(double[] values)
		{
			var array = new float[values.Length];

			for (var index = 0; index < values.Length; index++)
			{
				array[index] = (float)values[index];
			}

			return array;
		}

		/// <summary>
		/// Treats the first strip as a 1-bit mask whose rows are padded to whole bytes, for example
		/// 2 bytes for width 10. Every pixel gets the RGB of color[0..2], with alpha color[3] where
		/// the bit is 1 and alpha 0 where it is 0.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> OpenDatabase(GraphicImage image, byte[] color)
		{
			var imageRenderingSurface = image.Image as ImageRenderingSurface;

			var imageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

			var imageWidth = imageRenderingSurface.Width;
			var imageHeight = imageRenderingSurface.Height;

			var data = imageStream.Strips[0];
			var bytesPerLine = (imageWidth + 7) / 8;

			var renderingSurface = new PdfArgbRenderingSurface<int>(imageWidth, imageHeight);

			var renderingSurfaceBitmap = renderingSurface.Bitmap;

			for (var yIndex = 0; yIndex < imageHeight; yIndex++)
			{
				for (var xByteIndex = 0; xByteIndex < imageWidth; xByteIndex += 8)
				{
					var dataIndex = (yIndex * bytesPerLine) + (xByteIndex / 8);

					// The last byte of a row may hold fewer than 8 pixels.
					var bitsPerByte = Math.Min(imageWidth - xByteIndex, 8);

					for (var bitIndex = 0; bitIndex < bitsPerByte; bitIndex++)
					{
						// The most significant bit is the leftmost pixel.
						var val = ((data[dataIndex] >> (7 - bitIndex)) & 1);

						renderingSurfaceBitmap[(yIndex * imageWidth) + xByteIndex + bitIndex] = (color[3] * val << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return renderingSurface;
		}

		/// <summary>
		/// Looks up each pixel's index in the palette, whose four bytes per entry are red, green,
		/// blue and alpha, and packs them as ARGB. Bit depths other than 1, 2, 4 and 8 leave the
		/// surface as created.
		/// </summary>
		internal static PdfArgbIntRenderingSurface FormatCommand(GraphicImage image)
		{
			var imageRenderingSurface = image.Image as ImageRenderingSurface;

			var imageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

			var imageWidth = imageRenderingSurface.Width;
			var imageHeight = imageRenderingSurface.Height;

			var imagePalette = imageRenderingSurface.VisualImage.Palette;

			var renderingSurface = new PdfArgbIntRenderingSurface(imageWidth, imageHeight);

			var renderingSurfaceBitmap = renderingSurface.Bitmap;

			var data = imageStream.Strips[0];

			switch (imageRenderingSurface.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						var bytesPerLine = (imageWidth + 7) / 8;

						var bitsPerByte = 8;

						var val = 0;

						for (var yIndex = 0; yIndex < imageHeight; yIndex++)
						{
							for (var xIndex = 0; xIndex < imageWidth; xIndex += 8)
							{
								var dataIndex = yIndex * bytesPerLine + xIndex / 8;

								bitsPerByte = Math.Min(imageWidth - xIndex, 8);

								for (var subSamples = 0; subSamples < bitsPerByte; subSamples++)
								{
									val = (data[dataIndex] >> (7 - subSamples)) & 1;

									renderingSurfaceBitmap[yIndex * imageWidth + xIndex + subSamples] = (imagePalette[4 * val + 3] << 24) + (imagePalette[4 * val] << 16) + (imagePalette[4 * val + 1] << 8) + imagePalette[4 * val + 2];
								}
							}
						}
					}
					break;

				case 2:
					{
						// Four pixels per byte, so width 5 needs 2 bytes per row.
						var bytesPerLine = (imageWidth + 3) / 4;

						var val = 0;

						for (var yIndex = 0; yIndex < imageHeight; yIndex++)
						{
							for (var xWordIndex = 0; xWordIndex < imageWidth; xWordIndex += 4)
							{
								var dataIndex = yIndex * bytesPerLine + xWordIndex / 4;

								var wordsPerByte = Math.Min(imageWidth - xWordIndex, 4);

								for (var subSamples = 0; subSamples < wordsPerByte; subSamples++)
								{
									unchecked
									{
										// The leftmost pixel sits in the top two bits: subSamples
										// 0 shifts by 6, and subSamples 3 by 0.
										val = (data[dataIndex] >> (2 * (3 - subSamples))) & 3;
									}

									renderingSurfaceBitmap[yIndex * imageWidth + xWordIndex + subSamples] = (imagePalette[4 * val + 3] << 24) + (imagePalette[4 * val] << 16) + (imagePalette[4 * val + 1] << 8) + imagePalette[4 * val + 2];
								}
							}
						}
					}
					break;

				case 4:
					{
						// Two pixels per byte, high nibble first, so width 3 needs 2 bytes per
						// row.
						var bytesPerLine = (imageWidth + 1) / 2;

						var val = 0;

						for (var yIndex = 0; yIndex < imageHeight; yIndex++)
						{
							for (var xTribbleIndex = 0; xTribbleIndex < imageWidth; xTribbleIndex += 2)
							{
								var dataIndex = yIndex * bytesPerLine + xTribbleIndex / 2;

								var tribblesPerByte = Math.Min(imageWidth - xTribbleIndex, 2);

								for (var subSamples = 0; subSamples < tribblesPerByte; subSamples++)
								{
									unchecked
									{
										val = (data[dataIndex] >> (4 * (1 - subSamples))) & 15;
									}

									renderingSurfaceBitmap[yIndex * imageWidth + xTribbleIndex + subSamples] = (imagePalette[4 * val + 3] << 24) + (imagePalette[4 * val] << 16) + (imagePalette[4 * val + 1] << 8) + imagePalette[4 * val + 2];
								}
							}
						}
					}
					break;

				case 8:
					{
						for (var yIndex = 0; yIndex < imageHeight; yIndex++)
						{
							for (var xIndex = 0; xIndex < imageWidth; xIndex++)
							{
								// One byte per pixel, read with imageWidth bytes per row and no
								// padding.
								var byteVal = data[yIndex * imageWidth + xIndex];

								renderingSurfaceBitmap[yIndex * imageWidth + xIndex] = (imagePalette[4 * byteVal + 3] << 24) + (imagePalette[4 * byteVal] << 16) + (imagePalette[4 * byteVal + 1] << 8) + imagePalette[4 * byteVal + 2];
							}
						}
					}
					break;
			}				

			return renderingSurface;
		}
	}
}
