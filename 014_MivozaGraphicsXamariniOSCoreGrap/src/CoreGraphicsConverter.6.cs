/*
 * Static helpers that turn renderer values into Core Graphics ones or work on raw bytes. A path's
 * operator and coordinate arrays become a CGPath, a matrix becomes a CGAffineTransform, a blend
 * mode becomes a CGBlendMode and a double array becomes nfloats. FillBytes sets every byte of a
 * buffer to one value, and TileSurface repeats an RGBA tile across a larger surface. The methods
 * keep no state, so they can be called in any order.
 */
using System;
using System.Linq;

using CoreGraphics;
using ObjCRuntime;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class CoreGraphicsConverter
    {
        #region Public *Methods
        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart. Each operator consumes its own
        /// number of coordinates from Points, starting at PointsStart, so the two indexes advance
        /// at different rates. An operator byte that no case matches consumes no points and is
        /// skipped. x and y hold the current point, which the curve form with an implied first
        /// control point needs.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath cgPath = new CGPath();
            float x = 0;
            float y = 0;
            float x1, y1, x2, y2, x3, y3;

            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case (byte)PdfPathOperator.MoveTo:
                        x = (float)(path.Points[pointIndex++]);
                        y = (float)(path.Points[pointIndex++]);

                        cgPath.MoveToPoint(x, y);
                        break;
                    case (byte)PdfPathOperator.LineTo:
                        x = (float)(path.Points[pointIndex++]);
                        y = (float)(path.Points[pointIndex++]);

                        cgPath.AddLineToPoint(x, y);
                        break;
                    case (byte)PdfPathOperator.Bezier1:
                        x1 = (float)(path.Points[pointIndex++]);
                        y1 = (float)(path.Points[pointIndex++]);
                        x2 = (float)(path.Points[pointIndex++]);
                        y2 = (float)(path.Points[pointIndex++]);
                        x3 = (float)(path.Points[pointIndex++]);
                        y3 = (float)(path.Points[pointIndex++]);

                        cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

                        // The end point becomes the current point, so a following Bezier2 starts
                        // its curve from it.
                        x = x3;
                        y = y3;
                        break;
                    // Only two points are read. The first control point is the current point, so
                    // the curve runs from (x, y) with (x2, y2) as second control point and ends at
                    // (x3, y3).
                    case (byte)PdfPathOperator.Bezier2:
                        x2 = (float)(path.Points[pointIndex++]);
                        y2 = (float)(path.Points[pointIndex++]);
                        x3 = (float)(path.Points[pointIndex++]);
                        y3 = (float)(path.Points[pointIndex++]);

                        cgPath.AddCurveToPoint(x, y, x2, y2, x3, y3);

                        x = x3;
                        y = y3;
                        break;

                    // Only two points are read. The second control point coincides with the end
                    // point, which is why (x3, y3) is passed twice.
                    case (byte)PdfPathOperator.Bezier3:
                        x1 = (float)(path.Points[pointIndex++]);
                        y1 = (float)(path.Points[pointIndex++]);
                        x3 = (float)(path.Points[pointIndex++]);
                        y3 = (float)(path.Points[pointIndex++]);

                        cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

                        x = x3;
                        y = y3;
                        break;

                    // Consumes no coordinates and leaves x and y unchanged.
                    case (byte)PdfPathOperator.CloseSubpath:
                        cgPath.CloseSubpath();
                        break;
                }

                operatorIndex++;
            }

            return cgPath;
        }

        /// <summary>
        /// Maps M11, M12, M21, M22, TX and TY to a, b, c, d, tx and ty in that order. Each double
        /// is narrowed to float before nfloat, so precision is that of float even where nfloat is
        /// 64-bit.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform() { A = (nfloat)(float)matrix.M11, B = (nfloat)(float)matrix.M12, C = (nfloat)(float)matrix.M21, D = (nfloat)(float)matrix.M22, Tx = (nfloat)(float)matrix.TX, Ty = (nfloat)(float)matrix.TY };
        }

        /// <summary>
        /// Sets the first 32 bytes one by one, or the whole buffer if it is shorter, then doubles
        /// the filled prefix with BlockCopy. Source [0, blockSize) never overlaps the destination,
        /// because index equals blockSize at each copy. For 100 bytes: 32 are set, 32 are copied to
        /// offset 32 (index 64), then min(64, 36) = 36 are copied to offset 64 (index 128), and the
        /// loop ends.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int index = 0;
            int limit = blockSize < buffer.Length ? blockSize : buffer.Length;
            while (index < limit)
            {
                buffer[index++] = value;
            }

            limit = buffer.Length;

            while (index < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));
                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Converts element by element; an empty input gives an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (nfloat)values[index];
            }

            return result;
        }

        /// <summary>
        /// Both bitmaps are read as 4 bytes per pixel with rows packed back to back. Target row r
        /// takes tile row r % tileHeight, repeated from column 0 in steps of tileWidth, so tiles
        /// are anchored at row 0, column 0. For a 10x10 tile and a 25-pixel-wide target, row 13
        /// copies tile row 3 to columns 0, 10 and 20, and the last copy is 5 pixels wide.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
        {
            byte[] targetBitmap = target.Bitmap;
            int targetWidth = target.Width;
            int targetHeight = target.Height;
            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;
            for (int row = 0; row < targetHeight; row++)
            {
                int column = 0;
                while (column < targetWidth)
                {
                    // Every copy is a full tile row, except the last one, which is cut at the row
                    // end when the target width is not a multiple of the tile width.
                    Buffer.BlockCopy(tileBitmap, row % tileHeight * tileWidth * 4, targetBitmap, (row * targetWidth + column) * 4, Math.Min(tileWidth, targetWidth - column) * 4);
                    column += tileWidth;
                }
            }
        }

        /// <summary>
        /// Any mode not listed, Normal included, keeps the default CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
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
        #endregion *Methods
    }
}
