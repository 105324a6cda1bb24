/*
 * Translates the PDF renderer's path operators, matrices and blend modes into CoreGraphics values.
 * It also provides array helpers that fill buffers, convert doubles to nfloat and repeat a tile
 * across an RGBA byte surface. Every method is static and works only on its arguments, so calls
 * may come in any order.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class DeploymentSettings
    {
        #region Methods

        /// <summary>
        /// Walks OperatorsCount operator codes from OperatorsStart and takes coordinates from
        /// Points in order, starting at PointsStart. Codes 0 and 1 use one x,y pair, 2 uses three
        /// pairs, 3 and 4 use two, and 5 uses none. Any other code is skipped without consuming
        /// points. Operators and points advance in lock-step, so one miscounted code shifts every
        /// later coordinate.
        /// </summary>
        internal static global::CoreGraphics.CGPath ToCGPath(Pdf.Rendering.Core.GraphicPath graphicPath)
        {
            global::CoreGraphics.CGPath path = new global::CoreGraphics.CGPath();

            // Tracks the pen position for code 3, which reuses it as the first control point. If a
            // curve comes before any move, the pen starts at the origin.
            float currentX = 0.0f;
            float currentY = 0.0f;
            float x1, y1, x2, y2, x3, y3;

            int pointIndex = graphicPath.PointsStart;

            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case 0: //moveTo
                        {
                            currentX = (float)graphicPath.Points[pointIndex++];
                            currentY = (float)graphicPath.Points[pointIndex++];

                            path.MoveToPoint(currentX, currentY);
                            break;
                        }
                    case 1: //lineTo
                        {
                            currentX = (float)graphicPath.Points[pointIndex++];
                            currentY = (float)graphicPath.Points[pointIndex++];

                            path.AddLineToPoint(currentX, currentY);
                            break;
                        }
                    case 2: //curveTo1
                        {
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
                        }
                    case 3: //curveTo2
                        {
                            x2 = (float)graphicPath.Points[pointIndex++];
                            y2 = (float)graphicPath.Points[pointIndex++];
                            x3 = (float)graphicPath.Points[pointIndex++];
                            y3 = (float)graphicPath.Points[pointIndex++];

                            // The first control point is the current point, so only the second
                            // control point and the end point come from the stream.
                            path.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);

                            currentX = x3;
                            currentY = y3;
                            break;
                        }
                    case 4: //curveTo3
                        {
                            x1 = (float)graphicPath.Points[pointIndex++];
                            y1 = (float)graphicPath.Points[pointIndex++];
                            x3 = (float)graphicPath.Points[pointIndex++];
                            y3 = (float)graphicPath.Points[pointIndex++];

                            // Here the second control point coincides with the end point.
                            path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

                            currentX = x3;
                            currentY = y3;
                            break;
                        }
                    case 5: //closePath
                        {
                            // Consumes no points from the stream.
                            path.CloseSubpath();
                            break;
                        }
                }
            }
            return path;
        }

        /// <summary>
        /// Copies the six matrix entries field by field: M11, M12, M21 and M22 become A, B, C and
        /// D, and TX and TY become the translation. Each value passes through float.
        /// </summary>
        internal static global::CoreGraphics.CGAffineTransform ToCGAffineTransform(Pdf.Graphics.PdfMatrix matrix)
        {
            global::CoreGraphics.CGAffineTransform transform = new global::CoreGraphics.CGAffineTransform();

            transform.A = (float)matrix.M11;
            transform.B = (float)matrix.M12;
            transform.C = (float)matrix.M21;
            transform.D = (float)matrix.M22;
            transform.Tx = (float)matrix.TX;
            transform.Ty = (float)matrix.TY;

            return transform;
        }

        /// <summary>
        /// Sets every byte of array to value by writing the first 32 bytes directly and then
        /// doubling: each pass copies the already filled prefix onto the next region. For 100
        /// bytes, 32 are written, then 32 are copied to 32..63, then min(64, 36) = 36 are copied to
        /// 64..99. An empty array is left untouched.
        /// </summary>
        internal static void FillArray(byte[] array, byte value)
        {
            int blockSize = 32;
            int index = 0;
            int limit = (blockSize < array.Length) ? blockSize : array.Length;

            while (index < limit)
            {
                array[index++] = value;
            }

            limit = array.Length;

            while (index < limit)
            {
                // index always equals blockSize here, so the source range [0, blockSize) is
                // already fully written and never overlaps the destination.
                System.Buffer.BlockCopy(array, 0, array, index, Math.Min(blockSize, limit - index));

                index += blockSize;
                blockSize <<= 1; // double the size of blocks to copy
            }
        }

        /// <summary>
        /// Builds a new array of the same length and converts each double to nfloat element by
        /// element. An empty input gives an empty array.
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
        /// Fills the target surface by repeating the tile from its top-left corner, assuming 4
        /// bytes per pixel and rows packed without padding. Target row y copies tile row y %
        /// tileHeight once per tile width, and the last copy in a row is cut to what remains. For
        /// target width 10 and tile width 4, copies start at x = 0, 4 and 8 and move 4, 4 and 2
        /// pixels.
        /// </summary>
        internal static void TileSurface(Pdf.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface targetSurface, Pdf.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface tileSurface)
        {
            byte[] targetBitmap = ((Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface)targetSurface).Bitmap;

            int targetWidth = ((Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface)targetSurface).Width;
            int targetHeight = ((Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface)targetSurface).Height;

            byte[] tileBitmap = ((Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface)tileSurface).Bitmap;
            int tileWidth = ((Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface)tileSurface).Width;
            int tileHeight = ((Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface)tileSurface).Height;

            // A zero tile height would make the modulo divide by zero, and a zero width would stop
            // x from advancing, so nothing is drawn.
            if (tileWidth <= 0 || tileHeight <= 0)
            {
                return;
            }

            for (int y = 0; y < targetHeight; y++)
            {
                int x = 0;

                while (x < targetWidth)
                {
                    System.Buffer.BlockCopy(tileBitmap, (y % tileHeight) * tileWidth * 4, targetBitmap, (y * targetWidth + x) * 4, Math.Min(tileWidth, targetWidth - x) * 4);

                    x += tileWidth;
                }
            }
        }

        /// <summary>
        /// Maps each PDF blend mode to the CoreGraphics mode of the same name. Normal and any mode
        /// not listed fall back to CGBlendMode.Normal.
        /// </summary>
        internal static global::CoreGraphics.CGBlendMode ToCGBlendMode(Pdf.Graphics.PdfBlendMode blendMode)
        {
            global::CoreGraphics.CGBlendMode result = global::CoreGraphics.CGBlendMode.Normal;

            switch (blendMode)
            {
                case Pdf.Graphics.PdfBlendMode.Multiply:
                    result = global::CoreGraphics.CGBlendMode.Multiply;
                    break;
                case Pdf.Graphics.PdfBlendMode.Screen:
                    result = global::CoreGraphics.CGBlendMode.Screen;
                    break;
                case Pdf.Graphics.PdfBlendMode.Overlay:
                    result = global::CoreGraphics.CGBlendMode.Overlay;
                    break;
                case Pdf.Graphics.PdfBlendMode.Darken:
                    result = global::CoreGraphics.CGBlendMode.Darken;
                    break;
                case Pdf.Graphics.PdfBlendMode.Lighten:
                    result = global::CoreGraphics.CGBlendMode.Lighten;
                    break;
                case Pdf.Graphics.PdfBlendMode.ColorDodge:
                    result = global::CoreGraphics.CGBlendMode.ColorDodge;
                    break;
                case Pdf.Graphics.PdfBlendMode.ColorBurn:
                    result = global::CoreGraphics.CGBlendMode.ColorBurn;
                    break;
                case Pdf.Graphics.PdfBlendMode.HardLight:
                    result = global::CoreGraphics.CGBlendMode.HardLight;
                    break;
                case Pdf.Graphics.PdfBlendMode.SoftLight:
                    result = global::CoreGraphics.CGBlendMode.SoftLight;
                    break;
                case Pdf.Graphics.PdfBlendMode.Difference:
                    result = global::CoreGraphics.CGBlendMode.Difference;
                    break;
                case Pdf.Graphics.PdfBlendMode.Exclusion:
                    result = global::CoreGraphics.CGBlendMode.Exclusion;
                    break;
                case Pdf.Graphics.PdfBlendMode.Hue:
                    result = global::CoreGraphics.CGBlendMode.Hue;
                    break;
                case Pdf.Graphics.PdfBlendMode.Saturation:
                    result = global::CoreGraphics.CGBlendMode.Saturation;
                    break;
                case Pdf.Graphics.PdfBlendMode.Color:
                    result = global::CoreGraphics.CGBlendMode.Color;
                    break;
                case Pdf.Graphics.PdfBlendMode.Luminosity:
                    result = global::CoreGraphics.CGBlendMode.Luminosity;
                    break;
                default:
                    break;
            }

            return result;
        }

        #endregion Methods
    }
}
