/*
 * Converts the renderer's path, matrix, blend-mode and number types into their Core Graphics
 * equivalents. It also provides two byte-level helpers: one fills a buffer with a single value and
 * one tiles an RGBA surface. Every method is static and shares no state. Each one reads only its
 * arguments and either returns its result or writes it into the buffer or surface it is given.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class CoreGraphicsConverter
	{
		/// <summary>
		/// Operator codes stored in GraphicPath.Operators. Each code takes a fixed number of values
		/// from Points: move and line take 2, a full curve takes 6, the two shortened curves take 4
		/// and close takes none.
		/// </summary>
		private const int OperatorMoveTo = 0;
		
		private const int OperatorLineTo = 1;
		
		private const int OperatorCurveTo = 2;
		
		private const int OperatorCurveToFromCurrent = 3;
		
		private const int OperatorCurveToEndControl = 4;
		
		private const int OperatorCloseFigure = 5;
		
		/// <summary>
		/// Walks Operators and Points in step, using two cursors that start at their Start offsets.
		/// It tracks the current point because OperatorCurveToFromCurrent uses it as the first
		/// control point. An unknown code adds nothing and takes no values from Points.
		/// </summary>
		internal static CGPath ToCGPath(GraphicPath graphicPath)
		{
			CGPath path = new CGPath();
			
			float currentX = 0;
			float currentY = 0;
			float x1, y1, x2, y2, x3, y3;
			int pointIndex = graphicPath.PointsStart;
			int operatorIndex = graphicPath.OperatorsStart;
			while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
			{
				switch (graphicPath.Operators[operatorIndex])
				{
					case OperatorMoveTo:
						currentX = (float)graphicPath.Points[pointIndex++];
						currentY = (float)graphicPath.Points[pointIndex++];
						path.MoveToPoint(currentX, currentY);
						break;
					case OperatorLineTo:
						currentX = (float)graphicPath.Points[pointIndex++];
						currentY = (float)graphicPath.Points[pointIndex++];
						path.AddLineToPoint(currentX, currentY);
						break;
					case OperatorCurveTo:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case OperatorCurveToFromCurrent:
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						// The first control point is the current point itself, so only the second
						// control point and the end point are read from Points.
						path.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case OperatorCurveToEndControl:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						// The second control point repeats the end point. For example, the values
						// 10,0,20,20 give control points (10,0) and (20,20) and the end point
						// (20,20).
						path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case OperatorCloseFigure:
						// Closing a figure leaves currentX and currentY as they were.
						path.CloseSubpath();
						break;
				}
				
				++operatorIndex;
			}
			
			return path;
		}
		
		/// <summary>
		/// M11 through TY map one-to-one onto A through Ty. Each value passes through float, so any
		/// double precision beyond float is lost.
		/// </summary>
		internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
		{
			CGAffineTransform transform = new CGAffineTransform();
			
			transform.A = (nfloat)(float)matrix.M11;
			transform.B = (nfloat)(float)matrix.M12;
			transform.C = (nfloat)(float)matrix.M21;
			transform.D = (nfloat)(float)matrix.M22;
			transform.Tx = (nfloat)(float)matrix.TX;
			transform.Ty = (nfloat)(float)matrix.TY;
			
			return transform;
		}
		
		/// <summary>
		/// Sets the first 32 bytes (or fewer, for a shorter buffer) one at a time. It then copies
		/// the filled prefix forward, doubling the block each time. For a 100-byte buffer, 32 bytes
		/// are set, then 32 are copied to index 32, then 36 are copied to index 64. An empty buffer
		/// is left untouched.
		/// </summary>
		internal static void FillBuffer(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int length;
			int index = 0;
			length = blockSize < buffer.Length ? blockSize : buffer.Length;
			while (index < length)
			{
				buffer[index++] = value;
			}
			
			length = buffer.Length;
			while (index < length)
			{
				// Before each copy, index equals blockSize, so the source range [0, blockSize) has
				// already been filled.
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, length - index));
				index += blockSize;
				blockSize *= 2;
			}
		}
		
		internal static nfloat[] ToNFloatArray(double[] values)
		{
			nfloat[] result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (nfloat)values[i];
			}
			
			return result;
		}
		
		/// <summary>
		/// Both bitmaps hold 4 bytes per pixel with rows packed at width*4 bytes. Surface row r
		/// takes tile row r % tileHeight and repeats it across the row, clipping the last copy. For
		/// a surface 10 wide and a tile 4 wide, copies of 4, 4 and 2 pixels land at columns 0, 4
		/// and 8.
		/// </summary>
		internal static void TileSurface(PdfRgbaByteRenderingSurface surface, PdfRgbaByteRenderingSurface tile)
		{
			byte[] surfaceBitmap = surface.Bitmap;
			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;
			byte[] tileBitmap = tile.Bitmap;
			int tileWidth = tile.Width;
			int tileHeight = tile.Height;
			for (int row = 0; row < surfaceHeight; row++)
			{
				int column = 0;
				while (column < surfaceWidth)
				{
					Buffer.BlockCopy(tileBitmap, (row % tileHeight) * tileWidth * 4, surfaceBitmap, (row * surfaceWidth + column) * 4, Math.Min(tileWidth, surfaceWidth - column) * 4);
					column += tileWidth;
				}
			}
		}
		
		/// <summary>
		/// Any PdfBlendMode not listed below maps to CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode ToCGBlendMode(PdfBlendMode pdfBlendMode)
		{
			CGBlendMode blendMode = CGBlendMode.Normal;
			switch (pdfBlendMode)
			{
				case PdfBlendMode.Multiply: blendMode = CGBlendMode.Multiply; break;
				case PdfBlendMode.Screen: blendMode = CGBlendMode.Screen; break;
				case PdfBlendMode.Overlay: blendMode = CGBlendMode.Overlay; break;
				case PdfBlendMode.Darken: blendMode = CGBlendMode.Darken; break;
				case PdfBlendMode.Lighten: blendMode = CGBlendMode.Lighten; break;
				case PdfBlendMode.ColorDodge: blendMode = CGBlendMode.ColorDodge; break;
				case PdfBlendMode.ColorBurn: blendMode = CGBlendMode.ColorBurn; break;
				case PdfBlendMode.HardLight: blendMode = CGBlendMode.HardLight; break;
				case PdfBlendMode.SoftLight: blendMode = CGBlendMode.SoftLight; break;
				case PdfBlendMode.Difference: blendMode = CGBlendMode.Difference; break;
				case PdfBlendMode.Exclusion: blendMode = CGBlendMode.Exclusion; break;
				case PdfBlendMode.Hue: blendMode = CGBlendMode.Hue; break;
				case PdfBlendMode.Saturation: blendMode = CGBlendMode.Saturation; break;
				case PdfBlendMode.Color: blendMode = CGBlendMode.Color; break;
				case PdfBlendMode.Luminosity: blendMode = CGBlendMode.Luminosity; break;
			}
			
			return blendMode;
		}
	}
}
