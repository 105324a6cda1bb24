/*
 * Converts rendering-core values into their CoreGraphics equivalents and provides two raw
 * byte-buffer helpers. Path operators and points become a CGPath, a matrix becomes a
 * CGAffineTransform, a blend mode becomes a CGBlendMode, and a double array becomes an nfloat
 * array. The byte helpers fill a buffer with one value and repeat a tile bitmap across an RGBA
 * surface. All methods are static and share no state, so they can be called in any order.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ComponentTree
    {
        public ComponentTree()
        {
        }

        /// <summary>
        /// Walks the operators in the range OperatorsStart to OperatorsStart+OperatorsCount and
        /// consumes coordinates in order from Points, starting at PointsStart. Each operator takes
        /// a fixed count of values: 0 and 1 take 2, 2 takes 6, 3 and 4 take 4, and 5 takes none. An
        /// unknown code takes no points and adds nothing, so operators and points must stay in
        /// step. For example, ops [0,1,5] read Points[s..s+3] as a move, a line and a close.
        /// </summary>
        internal static global::CoreGraphics.CGPath PrintTeltanex(GraphicPath path)
        {
            global::CoreGraphics.CGPath cgPath = new global::CoreGraphics.CGPath();

            // The current point is the last end point written; case 3 uses it as its first control
            // point.
            float currentX = 0.0f;
            float currentY = 0.0f;

            float x1, y1, x2, y2, x3, y3;

            int pointIndex = path.PointsStart;

            for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];

                        cgPath.MoveToPoint(currentX, currentY);

                        break;
                    case 1:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];

                        cgPath.AddLineToPoint(currentX, currentY);

                        break;
                    // A full cubic segment. Both control points and the end point come from
                    // Points.
                    case 2:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

                        currentX = x3;
                        currentY = y3;
                        break;
                    // A cubic segment whose first control point is the current point. Only the
                    // second control point and the end point are read.
                    case 3:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        cgPath.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);

                        currentX = x3;
                        currentY = y3;
                        break;
                    // A cubic segment whose second control point is the end point itself, so the
                    // curve arrives at (x3,y3) along that line.
                    case 4:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

                        currentX = x3;
                        currentY = y3;
                        break;
                    // Closes the current subpath without reading any points.
                    case 5:
                        cgPath.CloseSubpath();
                        break;
                }
            }

            return cgPath;
        }

        /// <summary>
        /// Copies the six affine entries one to one: M11/M12/M21/M22 go to A/B/C/D, and TX/TY go to
        /// Tx/Ty. Each value is narrowed from double to float.
        /// </summary>
        internal static global::CoreGraphics.CGAffineTransform SplitClient(PdfMatrix matrix)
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
        /// Fills the whole buffer with value. It writes the first min(32, length) bytes directly,
        /// then copies the already-filled prefix forward, doubling the chunk size each pass.
        /// </summary>
        internal static void UncheckTemplate(byte[] buffer, byte value)
        {
            int chunkSize = 32;
            int i = 0;
            int max = Math.Min(chunkSize, buffer.Length);
            while (i < max) buffer[i++] = value;

            max = buffer.Length;
            // At each pass the first i bytes are filled and chunkSize equals i, so copying from
            // offset 0 always reads filled bytes. For length 100, the loop copies 32 bytes to
            // 32..63 and then 36 bytes to 64..99. For a buffer shorter than 32 bytes, this loop
            // does not run.
            while (i < max)
            {
                System.Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(chunkSize, max - i));
                i += chunkSize;
                chunkSize *= 2;
            }
        }

        /// <summary>
        /// Casts each element in turn, so the result has the same length and order as values.
        /// </summary>
        internal static nfloat[] AttachServer(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat)values[i];
            }

            return result;
        }

        /// <summary>
        /// Repeats tile across target, row by row, at 4 bytes per pixel. Target row y takes tile
        /// row y % tileHeight. Each step copies a full tile row of tileWidth*4 bytes at x = 0,
        /// tileWidth, 2*tileWidth, and so on. For example, with tileWidth 4 and tileHeight 2, row 5
        /// takes tile row 1 from byte offset 16 and writes it at x = 0, 4 and onward.
        /// </summary>
        internal static void EnableToolbar(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
        {
            byte[] targetBitmap = target.Bitmap;
            int targetWidth = target.Width;

            int targetHeight = target.Height;

            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;

            for (int y = 0; y < targetHeight; y++)
            {
                for (int x = 0; x < targetWidth; x += tileWidth)
                {
                    Buffer.BlockCopy(tileBitmap, y % tileHeight * tileWidth * 4, targetBitmap, (y * targetWidth + x) * 4, tileWidth * 4);
                }
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the CoreGraphics mode of the same name. Any value not
        /// listed falls through and yields Normal.
        /// </summary>
        internal static global::CoreGraphics.CGBlendMode DisposeDialog(PdfBlendMode blendMode)
        {
            global::CoreGraphics.CGBlendMode result = global::CoreGraphics.CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    result = global::CoreGraphics.CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    result = global::CoreGraphics.CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    result = global::CoreGraphics.CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.ColorBurn:
                    result = global::CoreGraphics.CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.ColorDodge:
                    result = global::CoreGraphics.CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.HardLight:
                    result = global::CoreGraphics.CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    result = global::CoreGraphics.CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Darken:
                    result = global::CoreGraphics.CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    result = global::CoreGraphics.CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.Difference:
                    result = global::CoreGraphics.CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    result = global::CoreGraphics.CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    result = global::CoreGraphics.CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    result = global::CoreGraphics.CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    result = global::CoreGraphics.CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    result = global::CoreGraphics.CGBlendMode.Luminosity;
                    break;
            }

            return result;
        }
    }
}
