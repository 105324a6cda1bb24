/*
 * Static helpers that convert the library's paths, matrices and blend modes into CoreGraphics
 * types, test whether a path is an axis-aligned rectangle, and fill or tile RGBA byte buffers.
 */
using System;
using CoreGraphics;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class CoreGraphicsUtils
	{
		static internal CGPath ToCGPath (GraphicPath path)
		{
			var cgPath = new CGPath ();
			// x and y track the current point, because the two replicate-curve commands need it.
			float x = 0, y = 0;
			GraphicPathItem item = path.Start;
			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathItemCommand.MoveTo:
						x = (float)item.Points[0];
						y = (float)item.Points[1];
						cgPath.MoveToPoint (x, y);
						break;
					case GraphicPathItemCommand.LineTo:
						x = (float)item.Points[0];
						y = (float)item.Points[1];
						cgPath.AddLineToPoint (x, y);
						break;
					case GraphicPathItemCommand.CurveTo:
						x = (float)item.Points[4];
						y = (float)item.Points[5];
						cgPath.AddCurveToPoint (
						   (float)item.Points[0],
						   (float)item.Points[1],
						   (float)item.Points[2],
						   (float)item.Points[3],
						   (float)item.Points[4],
						   (float)item.Points[5]
						   );
						break;
					// The first control point is the current point. The item supplies the second
					// control point and the end point.
					case GraphicPathItemCommand.CurveToReplicateInitialPoint:
						cgPath.AddCurveToPoint (
						   x, y,
						   (float)item.Points[0],
						   (float)item.Points[1],
						   (float)item.Points[2],
						   (float)item.Points[3]
						   );
						x = (float)item.Points[2];
						y = (float)item.Points[3];
						break;
					// The second control point is the end point itself, so x and y are set first
					// and reused.
					case GraphicPathItemCommand.CurveToReplicateFinalPoint:
						x = (float)item.Points[2];
						y = (float)item.Points[3];
						cgPath.AddCurveToPoint (
						   (float)item.Points[0],
						   (float)item.Points[1],
						   (float)item.Points[2],
						   (float)item.Points[3],
						   x, y
						   );
						break;
					case GraphicPathItemCommand.ClosePath:
						cgPath.CloseSubpath ();
						break;
				}
				item = item.Next;
			}
			return cgPath;
		}

		static internal CGAffineTransform ToCGAffineTransform (PdfMatrix matrix)
		{
			// The matrix entries map in order to A, B, C, D and the translation to Tx, Ty, each
			// narrowed to float.
			return new CGAffineTransform { A = (float)matrix.M11, B = (float)matrix.M12, C = (float)matrix.M21, D = (float)matrix.M22, Tx = (float)matrix.TX, Ty = (float)matrix.TY };
		}

		/// <summary>
		/// Accepts a MoveTo followed by exactly three LineTo segments, each changing only one
		/// coordinate, optionally closed. For example, (0,0)→(10,0)→(10,5)→(0,5) passes because the
		/// last point shares x with the start.
		/// </summary>
		static internal bool IsRectangle (GraphicPath path)
		{
			GraphicPathItem item = path.Start;
			if (item.ItemCommand != GraphicPathItemCommand.MoveTo)
				return false;
			double x = item.Points[0];
			double y = item.Points[1];
			double startX = x, startY = y;
			double x1 = 0, y1 = 0;
			int num = 0;
			item = item.Next;
			while (item != null)
			{
				if (item.ItemCommand != GraphicPathItemCommand.LineTo)
					return false;
				x1 = item.Points[0];
				y1 = item.Points[1];
				if ((x == x1 && y != y1)
					|| (x != x1 && y == y1))
				{
					x = x1;
					y = y1;
					num++;
				}
				else
				{
					return false;
				}
				item = item.Next;
				if (num == 3)
					break;
			}
			if (num != 3)
				return false;
			// After the three lines, only the end of the path or a ClosePath may follow. Items
			// after that ClosePath are not examined.
			if (item != null && item.ItemCommand != GraphicPathItemCommand.ClosePath)
				return false;
			// The implied fourth side back to the start must also be horizontal or vertical.
			if ((x == startX && y != startY || x != startX && y == startY))
				return true;
			return false;
		}

		/// <summary>
		/// Fills 32 bytes directly, then repeatedly copies the filled prefix forward while doubling
		/// the block size. For 100 bytes: 32 set by hand, a copy of 32 brings it to 64, then a copy
		/// of min(64, 36) = 36 completes it.
		/// </summary>
		static internal void Fill (byte[] data, byte value)
		{
			int num = 32;
			int i = 0;
			int c = (num < data.Length) ? num : data.Length;
			while (i < c)
				data[i++] = value;
			c = data.Length;
			while (i < c)
			{
				Buffer.BlockCopy (data, 0, data, i, Math.Min (num, c - i));
				i += num;
				num *= 2;
			}
		}

		static internal nfloat[] ToNFloatArray (double[] values)
		{
			var result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
				result[i] = (nfloat)values[i];
			return result;
		}

		/// <summary>
		/// Both buffers use 4 bytes per pixel. Target row y takes tile row y % h and repeats it
		/// across the width. For width 10 and w 4, the copies are 4, 4 and 2 pixels.
		/// </summary>
		static internal void TileSurface (PdfRgbaByteRenderingSurface surface, PdfRgbaByteRenderingSurface tile)
		{
			var bitmap = surface.Bitmap;
			var width = surface.Width;
			var height = surface.Height;
			var tileBitmap = tile.Bitmap;
			var w = tile.Width;
			var h = tile.Height;
			for (int y = 0; y < height; y++)
			{
				var xE = 0;
				while (xE < width)
				{
					Buffer.BlockCopy (tileBitmap, ((y % h) * w) * 4, bitmap, ((y * width) + xE) * 4, Math.Min (w, width - xE) * 4);
					xE += w;
				}
			}
		}

		static internal CGBlendMode ToCGBlendMode (PdfBlendMode blendMode)
		{
			// Any mode not listed below, including Normal, maps to CGBlendMode.Normal.
			CGBlendMode mode = CGBlendMode.Normal;
			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					mode = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					mode = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					mode = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					mode = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					mode = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					mode = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					mode = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					mode = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					mode = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					mode = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					mode = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					mode = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					mode = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					mode = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					mode = CGBlendMode.Luminosity;
					break;
			}
			return mode;
		}
	}
}
