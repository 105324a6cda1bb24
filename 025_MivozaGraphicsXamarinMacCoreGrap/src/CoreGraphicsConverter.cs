/*
 * Converts rendering-library values into their Core Graphics counterparts and provides small byte
 * and array helpers for the Core Graphics back end. ToCGPath replays a path's operator codes
 * against its flat point array. ToCGAffineTransform and ToCGBlendMode map matrices and blend
 * modes, and ToNFloatArray widens doubles to nfloat. FillBytes and TileSurface work directly on
 * RGBA byte buffers, copying data already written forward rather than writing each byte on its
 * own. Every member except the empty constructor is static and shares no state, so calls may come
 * in any order.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using global::CoreGraphics;
    using System;

    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Graphics;

    internal class CoreGraphicsConverter
    {
        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart while a separate cursor moves through
        /// Points from PointsStart. Each operator consumes a fixed number of doubles, so the two
        /// arrays must stay in step or later segments read the wrong coordinates. All points are
        /// narrowed to float.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath cgPath = new CGPath();

            // The current point is tracked because operator 3 takes it as its first control point.
            float x = 0;
            float y = 0;

            float cx1, cy1, cx2, cy2, endX, endY;

            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    // Codes 0 and 1 each consume two values: a move starts a new subpath and a
                    // line extends it.
                    case 0:
                        {
                            x = (float)path.Points[pointIndex++];
                            y = (float)path.Points[pointIndex++];

                            cgPath.MoveToPoint(x, y);
                            break;
                        }

                    case 1:
                        {
                            x = (float)path.Points[pointIndex++];
                            y = (float)path.Points[pointIndex++];

                            cgPath.AddLineToPoint(x, y);
                            break;
                        }

                    // A full cubic consumes six values: two control points, then the end point,
                    // which becomes the current point.
                    case 2:
                        {
                            cx1 = (float)path.Points[pointIndex++];
                            cy1 = (float)path.Points[pointIndex++];
                            cx2 = (float)path.Points[pointIndex++];
                            cy2 = (float)path.Points[pointIndex++];
                            endX = (float)path.Points[pointIndex++];
                            endY = (float)path.Points[pointIndex++];

                            cgPath.AddCurveToPoint(cx1, cy1, cx2, cy2, endX, endY);

                            x = endX;
                            y = endY;
                            break;
                        }

                    // Consumes four values, and the current point serves as the first control
                    // point. For a current point of (10,10) and values 20,0,30,10, the control
                    // points are (10,10) and (20,0), and the curve ends at (30,10).
                    case 3:
                        {
                            cx2 = (float)path.Points[pointIndex++];
                            cy2 = (float)path.Points[pointIndex++];
                            endX = (float)path.Points[pointIndex++];
                            endY = (float)path.Points[pointIndex++];

                            cgPath.AddCurveToPoint(x, y, cx2, cy2, endX, endY);

                            x = endX;
                            y = endY;
                            break;
                        }

                    // Consumes four values: the given point is the first control point, and the
                    // end point also serves as the second.
                    case 4:
                        {
                            cx1 = (float)path.Points[pointIndex++];
                            cy1 = (float)path.Points[pointIndex++];
                            endX = (float)path.Points[pointIndex++];
                            endY = (float)path.Points[pointIndex++];

                            cgPath.AddCurveToPoint(cx1, cy1, endX, endY, endX, endY);

                            x = endX;
                            y = endY;
                            break;
                        }

                    // Close consumes no values and leaves x and y as they were.
                    case 5:
                        {
                            cgPath.CloseSubpath();
                            break;
                        }
                }

                // Advances for every operator, including codes outside 0 to 5, which fall through
                // the switch and consume no points.
                operatorIndex++;
            }

            return cgPath;
        }

        /// <summary>
        /// Copies the six matrix entries in row order, narrowing each to float: M11 and M12 go to A
        /// and B, M21 and M22 go to C and D, and the translation goes to Tx and Ty.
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

        public CoreGraphicsConverter() { }

        /// <summary>
        /// Sets every byte of buffer to value. Up to 32 bytes are written one at a time, then the
        /// filled prefix is copied after itself, with the block size doubling on each pass. For 100
        /// bytes: 32 are written, 32 are copied to offset 32, then 36 are copied to offset 64. An
        /// empty buffer is left as it is.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int position = 0;
            int limit = blockSize < buffer.Length ? blockSize : buffer.Length;

            while (position < limit)
            {
                buffer[position++] = value;
            }

            limit = buffer.Length;

            // Position equals blockSize on every pass, so the source range [0, blockSize) is
            // already filled and never overlaps the destination.
            while (position < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, limit - position));
                position += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Copies element by element into a new array of the same length; an empty input gives an
        /// empty result.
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
        /// Fills the whole destination with repeats of tile. Both surfaces are read as 4 bytes per
        /// pixel, with rows packed back to back (stride = width * 4). Tiles are anchored at the
        /// destination's top-left pixel, and destination row r takes tile row r % tileHeight.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface tile)
        {
            byte[] destinationBitmap = destination.Bitmap;
            int destinationWidth = destination.Width;
            int destinationHeight = destination.Height;

            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;

            for (int row = 0; row < destinationHeight; row++)
            {
                int column = 0;

                while (column < destinationWidth)
                {
                    // Copies one tile row, clipped at the right edge. For a destination width of
                    // 10 and a tile width of 4, copies of 4, 4 and 2 pixels land at columns 0, 4
                    // and 8.
                    Buffer.BlockCopy(tileBitmap, (row % tileHeight) * tileWidth * 4, destinationBitmap, (((row * destinationWidth) + column) * 4), Math.Min(tileWidth, destinationWidth - column) * 4);
                    column += tileWidth;
                }
            }
        }

        /// <summary>
        /// Maps each listed blend mode to the Core Graphics mode of the same name; any value not
        /// listed yields CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode cgBlendMode = CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    {
                        cgBlendMode = CGBlendMode.Multiply;
                        break;
                    }

                case PdfBlendMode.Screen:
                    {
                        cgBlendMode = CGBlendMode.Screen;
                        break;
                    }

                case PdfBlendMode.Overlay:
                    {
                        cgBlendMode = CGBlendMode.Overlay;
                        break;
                    }

                case PdfBlendMode.Darken:
                    {
                        cgBlendMode = CGBlendMode.Darken;
                        break;
                    }

                case PdfBlendMode.Lighten:
                    {
                        cgBlendMode = CGBlendMode.Lighten;
                        break;
                    }

                case PdfBlendMode.ColorDodge:
                    {
                        cgBlendMode = CGBlendMode.ColorDodge;
                        break;
                    }

                case PdfBlendMode.ColorBurn:
                    {
                        cgBlendMode = CGBlendMode.ColorBurn;
                        break;
                    }

                case PdfBlendMode.HardLight:
                    {
                        cgBlendMode = CGBlendMode.HardLight;
                        break;
                    }

                case PdfBlendMode.SoftLight:
                    {
                        cgBlendMode = CGBlendMode.SoftLight;
                        break;
                    }

                case PdfBlendMode.Difference:
                    {
                        cgBlendMode = CGBlendMode.Difference;
                        break;
                    }

                case PdfBlendMode.Exclusion:
                    {
                        cgBlendMode = CGBlendMode.Exclusion;
                        break;
                    }

                case PdfBlendMode.Hue:
                    {
                        cgBlendMode = CGBlendMode.Hue;
                        break;
                    }

                case PdfBlendMode.Saturation:
                    {
                        cgBlendMode = CGBlendMode.Saturation;
                        break;
                    }

                case PdfBlendMode.Color:
                    {
                        cgBlendMode = CGBlendMode.Color;
                        break;
                    }

                case PdfBlendMode.Luminosity:
                    {
                        cgBlendMode = CGBlendMode.Luminosity;
                        break;
                    }
            }

            return cgBlendMode;
        }
    }
}
