/*
 * Converts the library's path, matrix and blend-mode values into CoreGraphics forms and does raw
 * RGBA byte-buffer work. CreatePath and IsRectangle both walk the GraphicPathItem list from Start
 * through Next. FillBuffer and TileSurface fill byte arrays in place by copying ranges that are
 * already written. Every method is static and they share no state, so they can be called in any
 * order.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Contains path and drawing methods.
    /// </summary>
    /// <exclude/>
    internal class GraphicsHelper
    {
        /// <summary>
        /// Allocates new system graphics path.
        /// </summary>
        /// <param name="source">Source path to perform allocation.</param>
        /// <returns>New system graphics path.</returns>
        internal static CGPath CreatePath(GraphicPath source)
        {
            // The current point starts at the origin and is tracked only for BezierCurveV, which
            // uses it as its first control point; if no Move comes before it, that control point
            // is (0, 0).
            CGPath path = new CGPath();
            float currentX = 0;
            float currentY = 0;

            GraphicPathItem pathItem = source.Start;
            while (pathItem != null)
            {
                // A command with no case here adds nothing to the path, but the walk still goes on
                // to the next item.
                switch (pathItem.ItemCommand)
                {
                    case GraphicPathItem.Command.Move:
                        currentX = (float)pathItem.Points[0];
                        currentY = (float)pathItem.Points[1];
                        path.MoveToPoint(currentX, currentY);
                        break;
                    case GraphicPathItem.Command.Line:
                        currentX = (float)pathItem.Points[0];
                        currentY = (float)pathItem.Points[1];
                        path.AddLineToPoint(currentX, currentY);
                        break;
                    case GraphicPathItem.Command.BezierCurve:
                        // For a full curve, Points holds control 1 at indices 0 and 1, control 2
                        // at 2 and 3, and the end point at 4 and 5; the end point becomes the
                        // current point.
                        currentX = (float)pathItem.Points[4];
                        currentY = (float)pathItem.Points[5];
                        path.AddCurveToPoint((float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], (float)pathItem.Points[4], (float)pathItem.Points[5]);
                        break;
                    case GraphicPathItem.Command.BezierCurveV:
                        // The old current point is passed as the first control point, so it must
                        // be read before currentX and currentY move to the new end point.
                        path.AddCurveToPoint(currentX, currentY, (float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3]);
                        currentX = (float)pathItem.Points[2];
                        currentY = (float)pathItem.Points[3];
                        break;
                    case GraphicPathItem.Command.BezierCurveY:
                        // For this variant the end point also serves as the second control point,
                        // so the current point is set first and passed in both places.
                        currentX = (float)pathItem.Points[2];
                        currentY = (float)pathItem.Points[3];
                        path.AddCurveToPoint((float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], currentX, currentY);
                        break;
                    case GraphicPathItem.Command.Close:
                        path.CloseSubpath();
                        break;
                }

                pathItem = pathItem.Next;
            }

            return path;
        }

        /// <summary>
        /// Creates a Transform from a source matrix.
        /// </summary>
        /// <param name="matrix">A <see cref="PdfMatrix"/> to use as a source for the new Transform matrix.</param>
        /// <returns>A <see cref="CGAffineTransform"/> new instance with the same values as the source matrix.</returns>
        internal static CGAffineTransform CreateTransform(PdfMatrix matrix)
        {
            // M11, M12, M21 and M22 become A, B, C and D, and TX and TY become the translation;
            // each double is narrowed to float.
            return new CGAffineTransform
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
        /// Returns true only for a Move followed by three Lines, each changing exactly one
        /// coordinate, where the closing edge back to the start also changes exactly one
        /// coordinate; after the third Line only the end of the list or a Close may follow. For
        /// example, Move(0,0), Line(10,0), Line(10,5), Line(0,5) gives true, because (0,5) shares X
        /// with (0,0).
        /// </summary>
        internal static bool IsRectangle(GraphicPath source)
        {
            GraphicPathItem item = source.Start;
            if (item.ItemCommand != GraphicPathItem.Command.Move)
                return false;

            double lastX = item.Points[0];
            double lastY = item.Points[1];
            double firstX = lastX;
            double firstY = lastY;

            double currentX = 0;
            double currentY = 0;
            int increment = 0;
            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != GraphicPathItem.Command.Line)
                    return false;

                currentX = item.Points[0];
                currentY = item.Points[1];

                // A segment that changes both coordinates (a diagonal) or neither (zero length)
                // ends the check with false.
                if ((lastX == currentX) && (lastY != currentY))
                {
                    lastX = currentX;
                    lastY = currentY;
                    increment++;
                }
                else if ((lastX != currentX) && (lastY == currentY))
                {
                    lastX = currentX;
                    lastY = currentY;
                    increment++;
                }
                else
                    return false;

                item = item.Next;

                // The fourth side is not read as a Line; it is checked below as the implied edge
                // from the last point back to the first.
                if (increment == 3)
                    break;
            }

            if (increment != 3)
                return false;

            // Only the item right after the third Line is looked at, so anything after a Close is
            // not inspected.
            if ((item == null) || (item.ItemCommand == GraphicPathItem.Command.Close))
            {
                if ((lastX == firstX) && (lastY != firstY))
                    return true;
                else if ((lastX != firstX) && (lastY == firstY))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Writes value into the first 32 bytes, or fewer for a shorter buffer, and then copies the
        /// filled prefix forward, doubling the block each time. At every copy, position equals
        /// blockSize, so the source range is already filled. For 100 bytes: fill 0–31, copy 32
        /// bytes to 32–63, then copy min(64, 36) = 36 bytes to 64–99. An empty buffer is left
        /// untouched.
        /// </summary>
        internal static void FillBuffer(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int position = 0;
            int limit = blockSize < buffer.Length ? blockSize : buffer.Length;
            while (position < limit)
                buffer[position++] = value;

            limit = buffer.Length;
            while (position < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, limit - position));
                position += blockSize;
                blockSize <<= 1;
            }
        }

        /// <summary>
        /// Converts each element to nfloat, whose width depends on the platform; an empty input
        /// gives an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat)(values[i]);
            }

            return result;
        }

        /// <summary>
        /// Both bitmaps are read as 4 bytes per pixel with rows packed at width × 4 bytes. Each
        /// destination row takes pattern row y % patternHeight and repeats it from x = 0, cutting
        /// off the last copy at the right edge. With a destination width of 10 and a pattern width
        /// of 4, chunks of 4, 4 and 2 pixels go to x = 0, 4 and 8.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface pattern)
        {
            byte[] destinationBitmap = destination.Bitmap;
            int destinationWidth = destination.Width;
            int destinationHeight = destination.Height;

            byte[] patternBitmap = pattern.Bitmap;
            int patternWidth = pattern.Width;
            int patternHeight = pattern.Height;

            for (int y = 0; y < destinationHeight; y++)
            {
                int x = 0;
                while (x < destinationWidth)
                {
                    // Offsets and lengths are in bytes, which is why every pixel count is
                    // multiplied by 4.
                    Buffer.BlockCopy(patternBitmap, (y % patternHeight) * patternWidth * 4, destinationBitmap, ((y * destinationWidth) + x) * 4, Math.Min(patternWidth, destinationWidth - x) * 4);
                    x += patternWidth;
                }
            }
        }

        /// <summary>
        /// Each listed mode maps to the CoreGraphics mode with the same name; any other value,
        /// including Normal, gives CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ConvertBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = CGBlendMode.Normal;
            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    result = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    result = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    result = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    result = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    result = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    result = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    result = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    result = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    result = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    result = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    result = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    result = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    result = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    result = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    result = CGBlendMode.Luminosity;
                    break;
            }

            return result;
        }

    }

}
