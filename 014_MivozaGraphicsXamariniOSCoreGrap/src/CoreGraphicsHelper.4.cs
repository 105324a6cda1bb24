/*
 * Converts the renderer's path, matrix and blend-mode types into their CoreGraphics counterparts,
 * and provides byte-buffer helpers for RGBA surfaces. ToCGPath walks a linked list of path items
 * while tracking the current point. IsRectangle inspects the same kind of list without building
 * anything. Fill and FillWithPattern write directly into byte arrays; FillWithPattern tiles one
 * surface's bitmap across another. All members are static and share no state.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	using System;

	using global::CoreGraphics;

	using MivaFen.PdfFunctions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces; 
	
    internal class CoreGraphicsHelper
    {
        /// <summary>
        /// Walks the items from path.Start through Next and keeps x and y as the current point,
        /// because CurveTo1 takes its first control point from it. x and y start at 0, so a
        /// CurveTo1 before any MoveTo starts its curve from the origin. A null Start gives an empty
        /// path, and any command without a case adds nothing.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath cgPath = new CGPath();

            float x = 0;
            float y = 0;

            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPathItemCommand.MoveTo:

                        x = (float)item.Points[0];
                        y = (float)item.Points[1];

                        cgPath.MoveToPoint(x, y);

                        break;

                    case GraphicPathItemCommand.LineTo:

                        x = (float)item.Points[0];
                        y = (float)item.Points[1];

                        cgPath.AddLineToPoint(x, y);

                        break;

                    // Points holds two control points and then the end point, in that order; the
                    // end point at indices 4 and 5 becomes the new current point.
                    case GraphicPathItemCommand.CurveTo:

                        x = (float)item.Points[4];
                        y = (float)item.Points[5];

                        cgPath.AddCurveToPoint((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);

                        break;

                    // Only two points are stored and the first control point is the current point,
                    // so the call must use x and y before they are overwritten below. Example:
                    // current point (10, 20) with Points {30, 40, 50, 60} gives controls (10, 20)
                    // and (30, 40), ending at (50, 60).
                    case GraphicPathItemCommand.CurveTo1:

                        cgPath.AddCurveToPoint(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);

                        x = (float)item.Points[2];
                        y = (float)item.Points[3];

                        break;

                    // Only two points are stored and the end point doubles as the second control
                    // point, so x and y are set first and passed as the final pair.
                    case GraphicPathItemCommand.CurveTo2:

                        x = (float)item.Points[2];
                        y = (float)item.Points[3];

                        cgPath.AddCurveToPoint((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);
                        break;

                    case GraphicPathItemCommand.CloseSubpath:
                        cgPath.CloseSubpath();
                        break;

                }
            }

            return cgPath;
        }

        /// <summary>
        /// Maps M11, M12, M21, M22, TX and TY onto A, B, C, D, Tx and Ty in that order, narrowing
        /// each double to float.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform()
            {
                A = (float)matrix.M11,
                B = (float)matrix.M12,
                C = (float)matrix.M21,
                D = (float)matrix.M22,
                Tx = (float)matrix.TX,
                Ty = (float)matrix.TY
            };
        }

        /// <summary>
        /// Returns true only for a MoveTo followed by exactly three horizontal or vertical LineTo
        /// items, then either the end of the list or a CloseSubpath, where the implied closing side
        /// is also horizontal or vertical. Nothing after that CloseSubpath is examined. path.Start
        /// is read without a null check, so the path needs at least one item.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != GraphicPathItemCommand.MoveTo)
            {
                return false;
            }

            double x = item.Points[0];
            double y = item.Points[1];

            double startX = x;
            double startY = y;

            double nextX = 0;
            double nextY = 0;

            int lineCount = 0;

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != GraphicPathItemCommand.LineTo)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];


                // A side counts only if exactly one coordinate changes, which makes it strictly
                // horizontal or vertical and never zero length. Example: (0,0) to (0,5) passes,
                // while (0,0) to (3,5) and (0,0) to (0,0) both fail.
                if (((x == nextX) && (y != nextY)) || ((x != nextX) && (y == nextY)))
                {
                    x = nextX;
                    y = nextY;

                    lineCount++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                // Three sides have been read; the fourth side is the implied segment back to the
                // start, which is checked below. A fourth LineTo therefore makes the method return
                // false.
                if (lineCount == 3)
                {
                    break;
                }
            }

            if (lineCount != 3)
            {
                return false;
            }

            // Example: start (0,0) with lines to (0,5), (4,5) and (4,0) leaves the last point
            // sharing y with the start, so the method returns true.
            if ((item == null) || (item.ItemCommand == GraphicPathItemCommand.CloseSubpath))
            {
                if (((x == startX) && (y != startY)) || ((x != startX) && (y == startY)))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Writes the first 32 bytes one at a time, then repeatedly copies the already-filled
        /// prefix forward, doubling the block each pass. Because index always equals blockSize at
        /// the copy, the source range is always filled. Example with length 200: bytes 0–31 are set
        /// directly, then copies of 32, 64 and 72 bytes follow. An empty buffer is left untouched.
        /// </summary>
        internal static void Fill(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int index = 0;

            int count = blockSize < buffer.Length ? blockSize : buffer.Length;

            while (index < count)
            {
                buffer[index++] = value;
            }

            count = buffer.Length;

            while (index < count)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, count - index));

                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Narrows each double into a new nfloat array of the same length; an empty input gives an
        /// empty array.
        /// </summary>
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
        /// Tiles pattern's bitmap over all of surface's bitmap at 4 bytes per pixel, anchored at
        /// the top-left corner. Offsets assume rows of exactly width*4 bytes with no padding.
        /// patternHeight must be non-zero for the modulo, and patternWidth must be positive or the
        /// column loop never advances.
        /// </summary>
        internal static void FillWithPattern(PdfRgbaByteRenderingSurface surface, PdfRgbaByteRenderingSurface pattern)
        {
            byte[] bitmap = surface.Bitmap;
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] patternBitmap = pattern.Bitmap;
            int patternWidth = ((PdfRenderingSurface)pattern).Width;
            int patternHeight = ((PdfRenderingSurface)pattern).Height;

            for (int row = 0; row < height; row++)
            {
                // destination base byte index in the bitmap for the current row
                int rowOffset = row * width * 4;

                // source base index in the pattern bitmap: the pattern repeats vertically every patternHeight rows
                int patternOffset = (row % patternHeight) * (patternWidth * 4);

                // Each copy writes a full pattern row, except that when width is not a multiple of
                // patternWidth the last copy is cut short at the row end.
                for (int column = 0; column < width; column += patternWidth)
                {                    
                    // Example: width 10 and patternWidth 4 give copies at columns 0, 4 and 8 of
                    // 16, 16 and 8 bytes.
                    int offset = rowOffset + (column * 4);

                    Buffer.BlockCopy(patternBitmap, patternOffset, bitmap, offset, Math.Min(patternWidth, width - column) * 4);
                }
            }
        }

        /// <summary>
        /// Maps each PDF blend mode to the CGBlendMode of the same name; Normal and any value
        /// without a case give CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    result = CGBlendMode.Multiply; break;

                case PdfBlendMode.Screen:
                    result = CGBlendMode.Screen; break;

                case PdfBlendMode.Overlay:
                    result = CGBlendMode.Overlay; break;

                case PdfBlendMode.Darken:
                    result = CGBlendMode.Darken; break;

                case PdfBlendMode.Lighten:
                    result = CGBlendMode.Lighten; break;

                case PdfBlendMode.ColorDodge:
                    result = CGBlendMode.ColorDodge; break;

                case PdfBlendMode.ColorBurn:
                    result = CGBlendMode.ColorBurn; break;

                case PdfBlendMode.HardLight:
                    result = CGBlendMode.HardLight; break;

                case PdfBlendMode.SoftLight:
                    result = CGBlendMode.SoftLight; break;

                case PdfBlendMode.Difference:
                    result = CGBlendMode.Difference; break;

                case PdfBlendMode.Exclusion:
                    result = CGBlendMode.Exclusion; break;

                case PdfBlendMode.Hue:
                    result = CGBlendMode.Hue; break;

                case PdfBlendMode.Saturation:
                    result = CGBlendMode.Saturation; break;

                case PdfBlendMode.Color:
                    result = CGBlendMode.Color; break;

                case PdfBlendMode.Luminosity:
                    result = CGBlendMode.Luminosity; break;
            }

            return result;
        }
    }
}
