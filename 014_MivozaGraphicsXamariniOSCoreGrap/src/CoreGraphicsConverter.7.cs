/*
 * Helpers that turn library-side graphics data into Core Graphics form and work on raw RGBA byte
 * buffers. ConvertPath walks a path's linked command items into a CGPath, while IsRectangle walks
 * the same kind of list to test for an axis-aligned four-sided outline. ConvertMatrix and
 * ConvertBlendMode map a matrix and a blend mode one-to-one. FillBytes and TileSurface fill or
 * tile byte arrays with block copies, and ToNFloatArray narrows doubles for Core Graphics calls.
 * Every method is static and stateless, so calls need no set order.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class CoreGraphicsConverter
	{
	 	internal static CGPath ConvertPath(GraphicPath graphicPath)
	  	{
	   		// The current point is carried between items because the BezierTo1 and BezierTo2 cases
	   		// take one control point from it instead of from the item's own points.
	   		var path = new CGPath();

	   		float currentX = 0;
	   		float currentY = 0;

	   		var item = graphicPath.Start;

	   		while (item != null)
	    		{
	     			// A command that matches none of the cases adds nothing to the path, but the
	     			// walk still moves on to the next item.
	     			switch (item.ItemCommand)
	      			{
	       				case (byte)(GraphicPathItemType.MoveTo):

	        				currentX = (float)item.Points[0];
	        				currentY = (float)item.Points[1];
	        				path.MoveToPoint(currentX, currentY);

	        				break;

	       				case (byte)(GraphicPathItemType.LineTo):

	        				currentX = (float)item.Points[0];
	        				currentY = (float)item.Points[1];

	        				path.AddLineToPoint(currentX, currentY);

	        				break;

	       				case (byte)(GraphicPathItemType.BezierTo):

	        				// For BezierTo the points hold two control points and then the end
	        				// point, so indices 4 and 5 become the new current point.
	        				currentX = (float)item.Points[4];
	        				currentY = (float)item.Points[5];

	        				path.AddCurveToPoint((float)item.Points[0], (float)item.Points[1],
	          								 (float)item.Points[2], (float)item.Points[3],
	          								 (float)item.Points[4], (float)item.Points[5]);

	        				break;

	       				case (byte)(GraphicPathItemType.BezierTo1):

	        				// The curve is added before the current point is updated, so the first
	        				// control point is the previous end point, not this item's end.
	        				path.AddCurveToPoint(currentX, currentY,
	          								 (float)item.Points[0], (float)item.Points[1],
	          								 (float)item.Points[2], (float)item.Points[3]);

	        				currentX = (float)item.Points[2];
	        				currentY = (float)item.Points[3];
	        				break;

	       				case (byte)(GraphicPathItemType.BezierTo2):

	        				// The end point is stored first and then passed again as the second
	        				// control point, so that control point coincides with the end.
	        				currentX = (float)item.Points[2];
	        				currentY = (float)item.Points[3];

	        				path.AddCurveToPoint((float)item.Points[0], (float)item.Points[1],
	          								 (float)item.Points[2], (float)item.Points[3],
	          								 currentX, currentY);
	        				break;

	       				case (byte)(GraphicPathItemType.CloseSubPath):

	        				path.CloseSubpath();
	        				break;
	      			}

	     			item = item.Next;
	    		}
			
	   		return path;	 	
	  	}	

	 	internal static CGAffineTransform ConvertMatrix(PdfMatrix matrix)
     	{
			// Matrix fields map one-to-one: M11, M12, M21 and M22 go to A, B, C and D, and TX and
			// TY go to the translation.
			var transform = new CGAffineTransform()
			{
				A = (float)matrix.M11,
				B = (float)matrix.M12,
				C = (float)matrix.M21,
				D = (float)matrix.M22,
				Tx = (float)matrix.TX,
				Ty = (float)matrix.TY,
			};
			
			return transform;
		}
		
		/// <summary>
		/// True only for a path made of one code-0 item, then exactly three code-1 items, then
		/// either the end of the list or a code-5 item. Every segment, including the implied one
		/// back to the start, must change exactly one coordinate; comparisons use exact equality.
		/// Example: start (0,0), then (10,0), (10,5), (0,5); the closing segment (0,5) to (0,0) is
		/// vertical, so the result is true.
		/// </summary>
		internal static bool IsRectangle(GraphicPath graphicPath)
     	{
      		var item = graphicPath.Start;

      		if (item.ItemCommand != 0)
      		{
       			return false;
      		}

      		double prevX = item.Points[0];
      		double prevY = item.Points[1];

      		double startX = prevX, startY = prevY;
      		double curX = 0, curY = 0;
      		int segmentCount = 0;

      		item = item.Next;

      		while (item != null)
      		{
       			if (item.ItemCommand != 1)
       			{
        			return false;
       			}

       			curX = item.Points[0];
       			curY = item.Points[1];

       			// A segment passes only if exactly one of x and y changes, so a zero-length or
       			// diagonal segment rejects the path.
       			if ((prevX == curX && prevY != curY) || (prevX != curX && prevY == curY))
       			{
        			prevX = curX;
        			prevY = curY;
        			segmentCount++;
       			}
       			else
       			{
        			return false;
       			}

       			item = item.Next;

       			// The loop stops after the third segment, so the item after it, if any, is left
       			// for the closing checks below.
       			if (segmentCount == 3)
       			{
        			break;
       			}
      		}

      		if (segmentCount != 3)
      		{
       			return false;
      		}

      		// the last segment of path is not specified
      		if (item == null)
      		{
       			// Check that the closing segment back to the start point is horizontal or vertical
       			if ((prevX == startX && prevY != startY) || (prevX != startX && prevY == startY))
       			{
        			return true;
       			}
       			else
       			{
        			return false;
       			}
      		}

      		// the last segment of path is explicitly closed
      		else if (item.ItemCommand == 5)
      		{
       			// Check that the closing segment back to the start point is horizontal or vertical
       			if ((prevX == startX && prevY != startY) || (prevX != startX && prevY == startY))
       			{
        			return true;
       			}
       			else
       			{
        			return false;
       			}
      		}
      		else
      		{
       			return false;
      		}
     	}

		internal static void FillBytes(byte[] buffer, byte value)
		{
			// copy fill byte in chunks of memory, doubling size of each chunk
			int blockSize = 32;
			// The first min(32, length) bytes are set one at a time and then act as the copy
			// source for the rest of the buffer.
			int i = 0;

			var length = blockSize < buffer.Length ? blockSize : buffer.Length;

			while (i < length)
			{
				buffer[i++] = value;
			}

			length = buffer.Length;

			while (i < length)
			{
				// When this copy runs, i equals blockSize and the first i bytes are already
				// filled, so each copy doubles the filled prefix. For a 100-byte buffer: bytes
				// 0–31 are set directly, 32 bytes are copied to offset 32, then the remaining 36
				// bytes are copied to offset 64.
				Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, length - i));
				i += blockSize;
				blockSize *= 2;
			}
		}
		
		internal static nfloat[] ToNFloatArray(double[] values)
		{
			// Each double is cast on its own to nfloat, the platform's native float width.
			var result = new nfloat[values.Length];

			for (var i = 0; i < values.Length; i++)
     		{
      			result[i] = (nfloat)values[i];
     		}

     		return result;
		}
		
		/// <summary>
		/// Both surfaces are read as 4 bytes per pixel in row order. Destination row j takes
		/// pattern row j modulo the pattern height, copied across the row in pattern-width runs,
		/// and the last run is cut to fit. Example: destination width 10 and pattern width 4 give
		/// copies at x = 0, 4 and 8 with widths 4, 4 and 2.
		/// </summary>
		internal static void TileSurface(PdfRgbaByteRenderingSurface destination,	PdfRgbaByteRenderingSurface pattern)
		{
			var destinationData = destination.Bitmap;
			var destinationDataWidth = destination.Width;
			var destinationDataHeight = destination.Height;

			var patternData = pattern.Bitmap;
			var patternDataWidth = pattern.Width;
			var patternDataHeight = pattern.Height;

			for (int j = 0; j < destinationDataHeight; j++)
     		{
      			for (int i = 0; i < destinationDataWidth; i += patternDataWidth)
      			{
       				Buffer.BlockCopy(patternData,
        								 (j % patternDataHeight) * patternDataWidth * 4,
        								 destinationData,
        								 (((j * destinationDataWidth) + i) * 4),
        								 Math.Min(patternDataWidth, destinationDataWidth - i) * 4);
      			}
     		}
		}

		internal static CGBlendMode ConvertBlendMode(PdfBlendMode pdfBlendMode)
     	{
      		// Normal is the default, so any blend mode not listed below comes back as Normal.
      		var blendMode = CGBlendMode.Normal;

      		switch (pdfBlendMode)
      		{
       			case PdfBlendMode.Multiply:

        			blendMode = CGBlendMode.Multiply;
        			break;

       			case PdfBlendMode.Screen:

        			blendMode = CGBlendMode.Screen;
        			break;

       			case PdfBlendMode.Overlay:

        			blendMode = CGBlendMode.Overlay;
        			break;

       			case PdfBlendMode.Darken:

        			blendMode = CGBlendMode.Darken;
        			break;

       			case PdfBlendMode.Lighten:

        			blendMode = CGBlendMode.Lighten;
        			break;

       			case PdfBlendMode.ColorDodge:
        
        			blendMode = CGBlendMode.ColorDodge;
        			break;
        
       			case PdfBlendMode.ColorBurn:
        
        			blendMode = CGBlendMode.ColorBurn;
        			break;

       			case PdfBlendMode.Hardlight:

        			blendMode = CGBlendMode.HardLight;
        			break;

       			case PdfBlendMode.SoftLight:

        			blendMode = CGBlendMode.SoftLight;
        			break;

       			case PdfBlendMode.Difference:

        			blendMode = CGBlendMode.Difference;
        			break;

       			case PdfBlendMode.Exclusion:

        			blendMode = CGBlendMode.Exclusion;
        			break;

       			case PdfBlendMode.Hue:
        
        			blendMode = CGBlendMode.Hue;
        			break;
        
       			case PdfBlendMode.Saturation:
        
        			blendMode = CGBlendMode.Saturation;
        			break;

       			case PdfBlendMode.Color:

        			blendMode = CGBlendMode.Color;
        			break;

       			case PdfBlendMode.Luminosity:

        			blendMode = CGBlendMode.Luminosity;
        			break;
      		}

      		return blendMode;
     	}	

	}
}
