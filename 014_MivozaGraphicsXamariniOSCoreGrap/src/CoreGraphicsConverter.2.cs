/*
 * Static helpers that turn the renderer's path, matrix and blend-mode values into their
 * CoreGraphics counterparts, and that fill, convert and tile raw buffers. ToCGPath walks a
 * GraphicPath's operator bytes and takes coordinates from a points array in step with them, so the
 * number of values each operator reads must match how the path stored them. FillBuffer and
 * TileBitmap fill byte arrays by copying spans that are already written rather than writing every
 * byte. No method keeps state between calls.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class CoreGraphicsConverter
    {
        public CoreGraphicsConverter()
        {
        }

        /// <summary>
        /// Operators and Points are shared arrays; this path's slice begins at OperatorsStart and
        /// PointsStart. pointsSelector advances only as operators consume values: MoveTo and Line
        /// take 2, Curve takes 6, CurveP2 and CurveP1 take 4, and Close takes none. An operator
        /// byte that matches no case reads no points.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath graphicPath)
        {
            CGPath path = new CGPath();
            // The last end point is kept because CurveP2 uses it as its first control point; it
            // starts at (0,0), and Close leaves it unchanged.
            float currentX = 0;
            float currentY = 0;
            float x1, y1, x2, y2, x3, y3;

            int pointsSelector = graphicPath.PointsStart;
            for (int operatorsSelector = graphicPath.OperatorsStart;
                 operatorsSelector < graphicPath.OperatorsStart + graphicPath.OperatorsCount;
                 operatorsSelector++)
            {
                switch (graphicPath.Operators[operatorsSelector])
                {
                    case (byte)GraphicPath.PathOperatorTypes.MoveTo:
                        currentX = (float)graphicPath.Points[pointsSelector++];
                        currentY = (float)graphicPath.Points[pointsSelector++];
                        path.MoveToPoint(currentX, currentY);
                        break;

                    case (byte)GraphicPath.PathOperatorTypes.Line:
                        currentX = (float)graphicPath.Points[pointsSelector++];
                        currentY = (float)graphicPath.Points[pointsSelector++];
                        path.AddLineToPoint(currentX, currentY);
                        break;

                    case (byte)GraphicPath.PathOperatorTypes.Curve:
                        x1 = (float)graphicPath.Points[pointsSelector++];
                        y1 = (float)graphicPath.Points[pointsSelector++];
                        x2 = (float)graphicPath.Points[pointsSelector++];
                        y2 = (float)graphicPath.Points[pointsSelector++];
                        x3 = (float)graphicPath.Points[pointsSelector++];
                        y3 = (float)graphicPath.Points[pointsSelector++];
                        path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

                        currentX = x3;
                        currentY = y3;
                        break;

                    // Only the second control point and the end point are stored; the current
                    // point serves as the first control point. With the current point at (0,0) and
                    // values 5,5,10,0, the curve has controls (0,0) and (5,5) and ends at (10,0).
                    case (byte)GraphicPath.PathOperatorTypes.CurveP2:
                        x2 = (float)graphicPath.Points[pointsSelector++];
                        y2 = (float)graphicPath.Points[pointsSelector++];
                        x3 = (float)graphicPath.Points[pointsSelector++];
                        y3 = (float)graphicPath.Points[pointsSelector++];
                        path.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);

                        currentX = x3;
                        currentY = y3;
                        break;

                    // Only the first control point and the end point are stored; the end point is
                    // reused as the second control point.
                    case (byte)GraphicPath.PathOperatorTypes.CurveP1:
                        x1 = (float)graphicPath.Points[pointsSelector++];
                        y1 = (float)graphicPath.Points[pointsSelector++];
                        x3 = (float)graphicPath.Points[pointsSelector++];
                        y3 = (float)graphicPath.Points[pointsSelector++];
                        path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

                        currentX = x3;
                        currentY = y3;
                        break;

                    case (byte)GraphicPath.PathOperatorTypes.Close:
                        path.CloseSubpath();
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// All six entries are narrowed from double to float: M11, M12, M21 and M22 go to A, B, C
        /// and D, and TX and TY go to the translation.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix pdfMatrix)
        {
            CGAffineTransform matrix = new CGAffineTransform();
            matrix.A = (float)pdfMatrix.M11;
            matrix.B = (float)pdfMatrix.M12;
            matrix.C = (float)pdfMatrix.M21;
            matrix.D = (float)pdfMatrix.M22;
            matrix.Tx = (float)pdfMatrix.TX;
            matrix.Ty = (float)pdfMatrix.TY;
            return matrix;
        }

        /// <summary>
        /// The first min(32, length) bytes are set one at a time; after that the filled prefix is
        /// doubled with BlockCopy from offset 0, so source and destination never overlap. For 200
        /// bytes, the loop fills 0-31, then 32 bytes are copied to 32, 64 to 64, and the last 72 to
        /// 128. A buffer of 32 bytes or fewer is done by the first loop, and an empty one writes
        /// nothing.
        /// </summary>
        internal static void FillBuffer(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int i = 0, count = (blockSize < buffer.Length)
                                ? blockSize
                                : buffer.Length;

            while (i < count)
            {
                buffer[i++] = value;
            }

            count = buffer.Length;
            while (i < count)
            {
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, count - i));
                i += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Each double is cast to nfloat in order; an empty input gives an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                result[i] = (nfloat)values[i];
            }

            return result;
        }

        /// <summary>
        /// Both surfaces are RGBA at 4 bytes per pixel. Destination rows cycle through source rows
        /// by j % height1. Each step copies a source row, cut short where it would pass the end
        /// of the destination row.
        /// </summary>
        internal static void TileBitmap(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source)
        {
            byte[] b0 = destination.Bitmap;
            int width0 = destination.Width;
            int height0 = destination.Height;
            byte[] b1 = source.Bitmap;
            int width1 = source.Width;
            int height1 = source.Height;

            for (int j = 0; j < height0; ++j)
            {
                for (int i = 0; i < width0; i += width1)
                {
                    // Every copy starts at the beginning of source row j % height1, so tiles line
                    // up at column 0. With width0 10 and width1 4, copies of 4, 4 and then 2
                    // pixels land at i = 0, 4 and 8, each pixel being 4 bytes.
                    Buffer.BlockCopy(b1, j % height1 * width1 * 4, b0, (j * width0 + i) * 4, Math.Min(width1, width0 - i) * 4);
                }
            }
        }

        /// <summary>
        /// Each listed PdfBlendMode maps to the CGBlendMode of the matching name, except Saturate,
        /// which maps to Saturation. Any other value keeps the initial Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode pdfBlendMode)
        {
            CGBlendMode blendMode = CGBlendMode.Normal;
            switch (pdfBlendMode)
            {
                case PdfBlendMode.Normal:
                    blendMode = CGBlendMode.Normal;
                    break;
                case PdfBlendMode.Multiply:
                    blendMode = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    blendMode = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    blendMode = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.HardLight:
                    blendMode = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.Lighten:
                    blendMode = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.Darken:
                    blendMode = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Difference:
                    blendMode = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.ColorDodge:
                    blendMode = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    blendMode = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.SoftLight:
                    blendMode = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Exclusion:
                    blendMode = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    blendMode = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturate:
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
