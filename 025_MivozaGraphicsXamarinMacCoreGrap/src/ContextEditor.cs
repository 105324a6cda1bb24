/*
 * Bridges the library's drawing types to CoreGraphics by turning paths into CGPath objects,
 * matrices into affine transforms and blend modes into CGBlendMode values. It also has helpers for
 * filling byte buffers, converting doubles to nfloat and tiling RGBA bitmaps. DeployCommand tests
 * whether a path is an axis-aligned rectangle. All methods are static and share no state.
 */
using System;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen;
using CoreGraphics;
using MivaFen.Core;


namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ContextEditor
	{
		public ContextEditor()
		{
		}


		/// <summary>
		/// Walks the linked path items from Start and tracks the current point, because the
		/// CurveTo1 form takes its first control point from it.
		/// </summary>
		internal static CGPath AddClient(GraphicPath path)
		{
			var cgPath = new CGPath();
			float currentPointX = 0;
			float currentPointY = 0;

			var item = path.Start;
			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathItem.itemCommands.MoveTo:
						currentPointX = (float)item.Points[0];
						currentPointY = (float)item.Points[1];
						cgPath.MoveToPoint(currentPointX, currentPointY);
						break;
					case GraphicPathItem.itemCommands.LineTo:
						currentPointX = (float)item.Points[0];
						currentPointY = (float)item.Points[1];
						cgPath.AddLineToPoint(currentPointX, currentPointY);
						break;
					case GraphicPathItem.itemCommands.CurveTo:
						currentPointX = (float)item.Points[4];
						currentPointY = (float)item.Points[5];
						cgPath.AddCurveToPoint((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
						break;
					// CurveTo1 carries only the second control point and the end point, so the
					// current point serves as the first control point.
					case GraphicPathItem.itemCommands.CurveTo1:
						cgPath.AddCurveToPoint(currentPointX, currentPointY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
						currentPointX = (float)item.Points[2];
						currentPointY = (float)item.Points[3];
						break;
					// CurveTo2 carries the first control point and the end point. The end point is
					// reused as the second control point, which is why the current point is
					// updated before the call.
					case GraphicPathItem.itemCommands.CurveTo2:
						currentPointX = (float)item.Points[2];
						currentPointY = (float)item.Points[3];
						cgPath.AddCurveToPoint((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], currentPointX, currentPointY);
						break;
					case GraphicPathItem.itemCommands.Close:
						cgPath.CloseSubpath();
						break;
				}
				item = item.Next;
			}
			return cgPath;
		}

		internal static CGAffineTransform FindView(PdfMatrix matrix) =>
			new CGAffineTransform
			{
				A = (float)matrix.M11,
				B = (float)matrix.M12,
				C = (float)matrix.M21,
				D = (float)matrix.M22,
				Tx = (float)matrix.TX,
				Ty = (float)matrix.TY
			};

		/// <summary>
		/// Returns true only for a MoveTo followed by exactly three LineTo items that each change
		/// exactly one coordinate, then either the end of the list or Close, with the last point
		/// sharing exactly one coordinate with the first. For example, (0,0),(10,0),(10,5),(0,5)
		/// passes, but a fourth LineTo back to (0,0) fails because only the end or Close may follow
		/// the third.
		/// </summary>
		internal static bool DeployCommand(GraphicPath path)
		{
			var item = path.Start;

			if (item.ItemCommand != GraphicPathItem.itemCommands.MoveTo)
				return false;

			double firstPointX = item.Points[0];
			double firstPointY = item.Points[1];

			double previousX = firstPointX;
			double previousY = firstPointY;

			double currentX = 0;
			double currentY = 0;

			int count = 0;

			item = item.Next;
			while (item != null)
			{
				if (item.ItemCommand != GraphicPathItem.itemCommands.LineTo)
					return false;

				currentX = item.Points[0];
				currentY = item.Points[1];

				if ((previousX == currentX && previousY != currentY) || (previousX != currentX && previousY == currentY))
				{
					previousX = currentX;
					previousY = currentY;
					count++;
				}
				else
					return false;

				item = item.Next;

				// Stopping at three leaves item on the element after the third LineTo, which the
				// check below inspects.
				if (count == 3)
					break;
			}

			if (count != 3)
				return false;

			var isItemNull = item == null;

			if (isItemNull || item.ItemCommand == GraphicPathItem.itemCommands.Close)
			{
				if ((previousX == firstPointX && previousY != firstPointY) || (previousX != firstPointX && previousY == firstPointY))
					return true;
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Fills the whole buffer with value: the first 32 bytes are set one by one, then the
		/// filled prefix is copied forward in blocks that double each pass. For a 100-byte buffer,
		/// 32 bytes are set, 32 are copied to offset 32, then 36 are copied to offset 64.
		/// </summary>
		internal static void PublishDatabase(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;

			int fillSize = Math.Min(blockSize, buffer.Length);
			while (index < fillSize)
				buffer[index++] = value;

			fillSize = buffer.Length;

			while (index < fillSize)
			{
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, fillSize - index));
				index += blockSize;
				blockSize *= 2;
			}
		}

		internal static nfloat[] SaveTextFile(double[] values)
		{
			nfloat[] nFloatArray = new nfloat[values.Length];

			for (int i = 0; i < values.Length; i++)
				nFloatArray[i] = (nfloat)values[i];

			return nFloatArray;
		}

		/// <summary>
		/// Tiles the source over the destination, both at 4 bytes per pixel. Destination row i
		/// takes source row i % srcHeight, repeated across the width with the last copy clipped.
		/// With source width 3 and destination width 8, copies start at x 0, 3 and 6, and the last
		/// one is 2 pixels wide.
		/// </summary>
		internal static void RebuildStream(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source)
		{
			var dstBitmap = destination.Bitmap;

			int dstWidth = destination.Width;
			int dstHeight = destination.Height;

			var srcBitmap = source.Bitmap;

			int srcWidth = source.Width;
			int srcHeight = source.Height;

			for (int i = 0; i < dstHeight; i++)
			{
				int x = 0;
				while (x < dstWidth)
				{
					Buffer.BlockCopy(srcBitmap, i % srcHeight * srcWidth * 4, dstBitmap, ((i * dstWidth) + x) * 4, Math.Min(srcWidth, dstWidth - x) * 4);

					x += srcWidth;
				}
			}
		}

		/// <summary>
		/// Maps each listed blend mode to the CoreGraphics mode of the same name; any other value
		/// yields CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode DeleteBitmap(PdfBlendMode blendMode)
		{
			CGBlendMode cgBlendMode = CGBlendMode.Normal;

			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					cgBlendMode = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					cgBlendMode = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					cgBlendMode = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					cgBlendMode = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					cgBlendMode = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					cgBlendMode = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					cgBlendMode = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					cgBlendMode = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					cgBlendMode = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					cgBlendMode = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					cgBlendMode = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					cgBlendMode = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					cgBlendMode = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					cgBlendMode = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					cgBlendMode = CGBlendMode.Luminosity;
					break;
			}
			return cgBlendMode;
		}
	}
}
