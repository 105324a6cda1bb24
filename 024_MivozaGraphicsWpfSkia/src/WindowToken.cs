/*
 * Static helpers that turn the library's graphic objects into SkiaSharp objects or ARGB pixel
 * surfaces, with no shared state. A linked list of path items becomes an SKPath, a PDF matrix
 * becomes an SKMatrix, and a path can be tested for being an axis-aligned rectangle. The image
 * helpers unpack the first strip of an image stream row by row: one paints a 1-bit mask in a
 * single color, and the other looks up 1, 2, 4 or 8-bit indices in the palette.
 */
namespace Mivoza.Graphics.Wpf.Skia;

using SkiaSharp;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

internal class WindowToken
{
	internal static SKPath GenerateNetwork(GraphicPath activeVersion)
	{
		var artifactMask = new SKPath();

		// This is the current point, which the V command needs because its first control point is
		// the current point.
		var lastX = 0f;
		var lastY = 0f;

		var item = activeVersion.Start;

		while (item != null)
		{
			switch (item.ItemCommand)
			{
				case GraphicPathCommand.MoveTo:

					lastX = (float)item.Points[0];
					lastY = (float)item.Points[1];
					artifactMask.MoveTo(lastX, lastY);
					break;

				case GraphicPathCommand.Line:

					lastX = (float)item.Points[0];
					lastY = (float)item.Points[1];
					artifactMask.LineTo(lastX, lastY);
					break;

				// This command carries six values, two control points and the end point, and is
				// drawn as a cubic; its end point becomes the current point.
				case GraphicPathCommand.QuadraticBezier:

					lastX = (float)item.Points[4];
					lastY = (float)item.Points[5];
					artifactMask.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
					break;

				case GraphicPathCommand.V:

					artifactMask.CubicTo(lastX, lastY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
					lastX = (float)item.Points[2];
					lastY = (float)item.Points[3];
					break;

				// Here the second control point is the end point itself, so points 2 and 3 are
				// used twice.
				case GraphicPathCommand.Y:

					lastX = (float)item.Points[2];
					lastY = (float)item.Points[3];
					artifactMask.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], lastX, lastY);
					break;

				case GraphicPathCommand.Close:

					artifactMask.Close();
					break;
			}

			item = item.Next;
		}

		return artifactMask;
	}

	/// <summary>
	/// PDF maps x' = a*x + c*y + e, so M21 feeds SkewX and M12 feeds SkewY, and Persp2 = 1 with
	/// zero perspective terms keeps the matrix affine. Example: M11 = M22 = 1 with TX = 10 shifts
	/// by 10 along x.
	/// </summary>
	internal static SKMatrix EnableVector(PdfMatrix activeVersion)
	{
		return new SKMatrix()
		{
			Persp2 = 1f,
			ScaleX = (float)activeVersion.M11,
			SkewX = (float)activeVersion.M21,
			SkewY = (float)activeVersion.M12,
			ScaleY = (float)activeVersion.M22,
			TransX = (float)activeVersion.TX,
			TransY = (float)activeVersion.TY
		};
	}

	/// <summary>
	/// Example: a move to (0,0), lines to (10,0), (10,5) and (0,5), then a close returns true. A
	/// diagonal line, a fourth line instead of the close, or anything after the close returns
	/// false. Start must not be null, as it is read directly.
	/// </summary>
	internal static bool DisconnectTemplate(GraphicPath activeVersion)
	{
		// the path must be an axis-aligned rectangle: a move, three horizontal or vertical lines and a close

		var item = activeVersion.Start;

		if (item.ItemCommand != GraphicPathCommand.MoveTo)
		{
			return false;
		}

		var dot1X = item.Points[0];
		var dot1Y = item.Points[1];
		var tempDot1X = dot1X;
		var tempDot1Y = dot1Y;

		var dot2X = 0d;
		var dot2Y = 0d;
		var currentPointCounter = 0; // count so far
		item = item.Next;

		while (item != null)
		{
			if (item.ItemCommand != GraphicPathCommand.Line)
			{
				return false;
			}

			dot2X = item.Points[0];
			dot2Y = item.Points[1];

			// Exactly one coordinate may change, so a zero-length segment fails as well.
			if ((dot1X == dot2X && dot1Y != dot2Y) || (dot1X != dot2X && dot1Y == dot2Y))
			{
				dot1X = dot2X;
				dot1Y = dot2Y;
				currentPointCounter++;
			}
			else
			{
				return false;
			}

			item = item.Next;

			if (currentPointCounter == 3)
			{
				break; // finish building shape
			}
		}

		if (currentPointCounter != 3)
		{
			// closing the path adds the fourth side
			return false;
		}

		if (item == null)
		{
			// we should have at least one more element "close"
			return false;
		}

		if (item.ItemCommand == GraphicPathCommand.Close)
		{
			// The implicit closing side, from the last point back to the start, must also be
			// horizontal or vertical.
			if ((dot1X == tempDot1X && dot1Y != tempDot1Y) || (dot1X != tempDot1X && dot1Y == tempDot1Y))
			{
				return item.Next == null;
			}

			return false;
		}

		return false;
	}

	internal static float[] LoadDeployment(double[] activeVersion)
	{
		var signalAdapter = new float[activeVersion.Length];

		for (var mapFile = 0; mapFile < activeVersion.Length; mapFile++)
		{
			signalAdapter[mapFile] = (float)activeVersion[mapFile];
		}

		return signalAdapter;
	}

	/// <summary>
	/// The mask has one bit per pixel, most significant bit first, and each row is padded to whole
	/// bytes, so width 10 gives 2 bytes per row. currentUri needs at least four entries: RGB in
	/// 0..2 and, in 3, the alpha that set bits receive, while clear bits get alpha 0.
	/// </summary>
	internal static PdfArgbRenderingSurface<int> SearchPage(GraphicImage activeVersion, byte[] currentUri)
	{
		var denominator = (ImageRenderingSurface)activeVersion.Image;
		var locationData = (PdfImageStream)denominator.VisualImage.ImageStream;
		var offsetTag = denominator.Width;
		var valueXCoordinate = denominator.Height;

		var deviceColor = locationData.Strips[0];
		var dataFilesLength = (offsetTag + 7) / 8;
		var portsLength = new PdfArgbRenderingSurface<int>(offsetTag, valueXCoordinate);
		var pixelData = portsLength.Bitmap;

		for (var currentRoot = 0; currentRoot < valueXCoordinate; currentRoot++)
		{
			for (var currentLine = 0; currentLine < offsetTag; currentLine += 8)
			{
				var selectGraphic = (currentRoot * dataFilesLength) + (currentLine / 8);

				// Stops the row once the strip runs out; later rows start further on and stop too.
				if (selectGraphic >= deviceColor.Length)
				{
					break;
				}

				// The last byte of a row yields only the pixels that remain, e.g. 2 of 8 for width
				// 10.
				for (var errorListener = 0; errorListener < Math.Min(offsetTag - currentLine, 8); errorListener++)
				{
					var numPoints = (deviceColor[selectGraphic] >> (7 - errorListener)) & 1;
					pixelData[(currentRoot * offsetTag) + currentLine + errorListener] = (currentUri[3] * numPoints << 24) +
						(currentUri[0] << 16) + (currentUri[1] << 8) + currentUri[2];
				}
			}
		}

		return portsLength;
	}

	/// <summary>
	/// Each palette entry is four bytes: bytes 0, 1 and 2 go to bits 16, 8 and 0, and byte 3 goes
	/// to the top byte. An index whose entry would end past the palette is skipped and its pixel is
	/// left untouched, and bit depths other than 1, 2, 4 and 8 leave the whole surface untouched.
	/// </summary>
	internal static PdfArgbIntRenderingSurface UpdateComponent(GraphicImage activeVersion)
	{
		var offset = (ImageRenderingSurface)activeVersion.Image;
		var dataSegment = (PdfImageStream)offset.VisualImage.ImageStream;
		var parentValue = offset.Width;
		var queryShow = offset.Height;

		var colorData = offset.VisualImage.Palette;

		var argbSurface = new PdfArgbIntRenderingSurface(parentValue, queryShow);
		var pixelData = argbSurface.Bitmap;

		var deviceColor = dataSegment.Strips[0];

		switch (offset.VisualImage.BitsPerComponent)
		{
			// One byte per pixel with no row padding, so the pixel and its byte share the index
			// row * width + column.
			case 8:

				for (var currentRoot = 0; currentRoot < queryShow; currentRoot++)
				{
					for (var currentLine = 0; currentLine < parentValue; currentLine++)
					{
						if ((currentRoot * parentValue) + currentLine >= deviceColor.Length)
						{
							break;
						}

						var colorIndex = deviceColor[(currentRoot * parentValue) + currentLine];

						if ((colorIndex * 4) + 3 >= colorData.Length)
						{
							continue;
						}

						pixelData[(currentRoot * parentValue) + currentLine] = (colorData[(colorIndex * 4) + 3] << 24) |
							(colorData[colorIndex * 4] << 16) | (colorData[(colorIndex * 4) + 1] << 8) | colorData[(colorIndex * 4) + 2];
					}
				}

				break;

			case 4:

				// Two pixels per byte, high nibble first, with padded rows: width 5 gives 3 bytes
				// per row, and the last byte holds one pixel.
				var ulFileSize = (parentValue + 1) / 2;

				var currentState4 = 0;

				for (var currentRoot = 0; currentRoot < queryShow; currentRoot++)
				{
					for (var currentLine = 0; currentLine < parentValue; currentLine += 2)
					{
						var mediaList = (currentRoot * ulFileSize) + (currentLine / 2);

						if (mediaList >= deviceColor.Length)
						{
							break;
						}

						for (var processEnd = 0; processEnd < Math.Min(parentValue - currentLine, 2); processEnd++)
						{
							currentState4 = (deviceColor[mediaList] >> (4 * (1 - processEnd))) & 15;

							if ((currentState4 * 4) + 3 >= colorData.Length)
							{
								continue;
							}

							pixelData[(currentRoot * parentValue) + currentLine + processEnd] = (colorData[(currentState4 * 4) + 3] << 24) |
								(colorData[currentState4 * 4] << 16) | (colorData[(currentState4 * 4) + 1] << 8) | colorData[(currentState4 * 4) + 2];
						}
					}
				}

				break;

			case 2:

				// Four pixels per byte, with the leftmost in the top two bits, so the shifts are
				// 6, 4, 2 and 0; width 5 gives 2 bytes per row.
				var ulValue2 = (parentValue + 3) / 4;

				var currentState2 = 0;

				for (var currentRoot = 0; currentRoot < queryShow; currentRoot++)
				{
					for (var currentLine = 0; currentLine < parentValue; currentLine += 4)
					{
						var mediaList = (currentRoot * ulValue2) + (currentLine / 4);

						if (mediaList >= deviceColor.Length)
						{
							break;
						}

						for (var i = 0; i < Math.Min(parentValue - currentLine, 4); i++)
						{
							currentState2 = (deviceColor[mediaList] >> (2 * (3 - i))) & 3;

							if ((currentState2 * 4) + 3 >= colorData.Length)
							{
								continue;
							}

							pixelData[(currentRoot * parentValue) + currentLine + i] = (colorData[(currentState2 * 4) + 3] << 24) |
								(colorData[currentState2 * 4] << 16) | (colorData[(currentState2 * 4) + 1] << 8) | colorData[(currentState2 * 4) + 2];
						}
					}
				}

				break;

			case 1: // 1 Bit Per Component

				// Eight pixels per byte, most significant bit first; width 10 gives 2 bytes per
				// row.
				var ulValue1 = (parentValue + 7) / 8;

				var i1 = 8;

				var currentState1 = 0;

				for (var currentRoot = 0; currentRoot < queryShow; currentRoot++)
				{
					for (var currentLine = 0; currentLine < parentValue; currentLine += 8)
					{
						var mediaList = (currentRoot * ulValue1) + (currentLine / 8);

						if (mediaList >= deviceColor.Length)
						{
							break;
						}

						i1 = Math.Min(parentValue - currentLine, 8);

						for (var processEnd = 0; processEnd < i1; processEnd++)
						{
							currentState1 = (deviceColor[mediaList] >> (7 - processEnd)) & 1;

							if ((currentState1 * 4) + 3 >= colorData.Length)
							{
								continue;
							}

							pixelData[(currentRoot * parentValue) + currentLine + processEnd] = (colorData[(currentState1 * 4) + 3] << 24) |
								(colorData[currentState1 * 4] << 16) | (colorData[(currentState1 * 4) + 1] << 8) | colorData[(currentState1 * 4) + 2];
						}
					}
				}

				break;
		}

		return argbSurface;
	}
}
