/*
 * Static helpers that carry the library's paths, matrices and blend modes over into CoreGraphics
 * types. They also provide byte routines that fill or tile RGBA bitmaps and a test for whether a
 * path is an axis-aligned rectangle. The methods share no state and work only on their arguments.
 */
using System;
using CoreGraphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ToolbarConverter
    {
        /// <summary>
        /// Walks the linked items from Start through Next. x and y track the current point, which
        /// the omitted-first-point curve needs. Commands not listed are skipped, and every
        /// coordinate is narrowed to float.
        /// </summary>
        internal static CGPath QuoteCommand(GraphicPath path)
        {
            var loc = new CGPath();
            float x = 0;
            float y = 0;
            var np = path.Start;
            while (np != null)
            {
                switch (np.ItemCommand)
                {
                    case GraphicPathItem.MoveCommand:
                        x = (float)np.Points[0];
                        y = (float)np.Points[1];
                        loc.MoveToPoint((nfloat)x, (nfloat)y);
                        break;
                    case GraphicPathItem.LineCommand:
                        x = (float)np.Points[0];
                        y = (float)np.Points[1];
                        loc.AddLineToPoint((nfloat)x, (nfloat)y);
                        break;
                    // Points holds two control points followed by the end point.
                    case GraphicPathItem.BezierCurveCommand:
                        x = (float)np.Points[4];
                        y = (float)np.Points[5];
                        loc.AddCurveToPoint((nfloat)(float)np.Points[0], (nfloat)(float)np.Points[1], (nfloat)(float)np.Points[2], (nfloat)(float)np.Points[3], (nfloat)(float)np.Points[4], (nfloat)(float)np.Points[5]);
                        break;
                    // The current point serves as the first control point, and the end point then
                    // becomes the current point.
                    case GraphicPathItem.BezierCurveWithOmittedFirstPointCommand:
                        loc.AddCurveToPoint((nfloat)x, (nfloat)y, (nfloat)(float)np.Points[0], (nfloat)(float)np.Points[1], (nfloat)(float)np.Points[2], (nfloat)(float)np.Points[3]);
                        x = (float)np.Points[2];
                        y = (float)np.Points[3];
                        break;
                    // The end point doubles as the second control point.
                    case GraphicPathItem.BezierCurveWithOmittedLastPointCommand:
                        x = (float)np.Points[2];
                        y = (float)np.Points[3];
                        loc.AddCurveToPoint((nfloat)(float)np.Points[0], (nfloat)(float)np.Points[1], (nfloat)(float)np.Points[2], (nfloat)(float)np.Points[3], (nfloat)x, (nfloat)y);
                        break;
                    case GraphicPathItem.CloseCommand:
                        loc.CloseSubpath();
                        break;
                }

                np = np.Next;
            }

            return loc;
        }

        /// <summary>
        /// Maps M11, M12, M21, M22, TX and TY to a, b, c, d, tx and ty in that order, passing each
        /// through float.
        /// </summary>
        internal static CGAffineTransform GeneratePackage(PdfMatrix matrix)
        {
            return new CGAffineTransform()
            {
                A = (nfloat)(float)matrix.M11,
                B = (nfloat)(float)matrix.M12,
                C = (nfloat)(float)matrix.M21,
                D = (nfloat)(float)matrix.M22,
                Tx = (nfloat)(float)matrix.TX,
                Ty = (nfloat)(float)matrix.TY
            };
        }

        /// <summary>
        /// True only for a move followed by exactly three line segments that each change exactly
        /// one coordinate, then the end of the path or a close, where the implied edge back to the
        /// start also changes one coordinate. For example, move(0,0), line(10,0), line(10,5),
        /// line(0,5), close gives true. A fourth explicit line back to the start gives false, as
        /// does a zero-length segment. Comparisons are exact.
        /// </summary>
        internal static bool ResolveClient(GraphicPath path)
        {
            //https://stackoverflow.com/questions/2193584/what-is-the-best-way-to-check-if-a-polygon-is-convex-or-not

            //most of conversions from pdf to graphic path will create rectangles so we check this case
            var np = path.Start;
            if (np.ItemCommand != GraphicPathItem.MoveCommand)
            {
                //some strage path is sent
                return false;
            }

            var zp = np.Points[0];
            var vp = np.Points[1];
            var ept = zp;
            var ext = vp;
            var ept2 = 0d;
            var ext2 = 0d;

            // Counts the edges accepted so far.
            int moveCount = 0;

            np = np.Next;
            while (np != null)
            {
                if (np.ItemCommand != GraphicPathItem.LineCommand)
                {
                    return false;
                }

                ept2 = np.Points[0];
                ext2 = np.Points[1];

                if ((zp == ept2 && vp != ext2) ||
                   (zp != ept2 && vp == ext2))
                {
                    zp = ept2;
                    vp = ext2;
                    moveCount++;
                }
                else
                {
                    return false;
                }

                np = np.Next;
                // Stops after the third edge; the fourth side is checked below as the closing
                // edge.
                if (moveCount == 3)
                {
                    break;
                }
            }

            if (moveCount != 3)
            {
                return false;
            }

            if (np == null || np.ItemCommand == GraphicPathItem.CloseCommand)
            {
                if ((zp == ept && vp != ext) ||
                    (zp != ept && vp == ext))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Fills the whole buffer with value. The first 32 bytes are set one at a time, and each
        /// later copy takes the already-filled prefix, doubling its size. For example, with 100
        /// bytes, bytes 32 to 63 are copied, then 36 bytes fill 64 to 99.
        /// </summary>
        internal static void UpdateWindow(byte[] buffer, byte value)
        {
            int part = 32;
            int index = 0;

            int lim = (part < buffer.Length) ? part : buffer.Length;

            while (index < lim)
            {
                buffer[index++] = value;
            }

            lim = buffer.Length;

            while (index < lim)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(part, lim - index));
                index += part;
                part *= 2;
            }
        }

        /// <summary>
        /// Converts element by element; an empty input gives an empty array.
        /// </summary>
        internal static nfloat[] RebuildBitmap(double[] values)
        {
            var count = new nfloat[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                count[index] = (nfloat)values[index];
            }

            return count;
        }

        /// <summary>
        /// Tiles the source bitmap across the destination at 4 bytes per pixel. Destination row h
        /// uses source row h modulo the source height, copied whole at x = 0, source width, twice
        /// the source width, and so on. For example, a 2×2 source and a 6×3 destination give three
        /// copies in each row, and row 2 repeats source row 0.
        /// </summary>
        internal static void SplitServer(PdfRgbaByteRenderingSurface destSurface, PdfRgbaByteRenderingSurface sourceSurface)
        {
            byte[] dest = destSurface.Bitmap;
            int destBitmapWidth = destSurface.Width;
            int destBitmapHeight = destSurface.Height;

            byte[] source = sourceSurface.Bitmap;
            int sourceBitmapWidth = sourceSurface.Width;
            int sourceBitmapHeight = sourceSurface.Height;

            for (int h = 0; h < destBitmapHeight; h++)
            {
                int ypos = ((h % sourceBitmapHeight) * sourceBitmapWidth) * 4;
                for (int w = 0; w < destBitmapWidth; w += sourceBitmapWidth)
                {
                    Buffer.BlockCopy(source, ypos, dest, ((h * destBitmapWidth) + w) * 4, sourceBitmapWidth * 4);
                }
            }
        }

        /// <summary>
        /// Any mode not listed, including Normal, maps to CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode CheckQueue(PdfBlendMode blendMode)
        {
            CGBlendMode np = CGBlendMode.Normal;
            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    np = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    np = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    np = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    np = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    np = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    np = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    np = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    np = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    np = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    np = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    np = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    np = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    np = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    np = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    np = CGBlendMode.Luminosity;
                    break;
            }

            return np;
        }
    }
}
