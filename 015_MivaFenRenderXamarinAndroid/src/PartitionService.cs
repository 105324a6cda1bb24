/*
 * Rasterises PDF shadings into pixel buffers. Function-based shadings evaluate their colour
 * function at every pixel, while axial and radial shadings fill a 256-entry colour table once and
 * map each pixel to a table index. The two mesh kinds read vertices through TreeNodeEventArgs and
 * paint each triangle with FillTriangle. Every method maps device pixels back through an inverted
 * matrix, so the shading's Coords, Domain and Extend values decide each colour. Each kind has
 * three overloads running the same algorithm: int-row strips, byte-row strips, and whole surfaces
 * whose flat bitmap is picked by a runtime type test. Pixels a shading does not reach keep their
 * previous value.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;

    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Provides shading rendering service.
    /// </summary>
    internal class PartitionService
    {
        /// <summary>
        /// Number of entries in the colour lookup tables built for axial and radial shadings. Each
        /// entry takes four bytes, which is why those tables are 1024 bytes long. A computed table
        /// index at or above this value is out of range and goes to the Extend[1] handling.
        /// </summary>
        internal const int namesInitialized = 256;

        /// <summary>
        /// Builds the transform from device pixels back into a function shading's coordinate space.
        /// The optional six-number Matrix entry of the shading dictionary and the caller's base
        /// matrix are each inverted on new PdfMatrix instances and then combined with Multiply. The
        /// inputs themselves are not inverted.
        /// </summary>
        private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix baseMatrix)
        {
            PdfMatrix mat = new PdfMatrix();
            PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            // A missing Matrix entry, or one that is not an array (the as-cast then yields null),
            // leaves the shading matrix at its default-constructed value.
            if (matrix != null)
            {
                // Elements 0 to 5 are passed in array order as the six coefficients of the
                // PdfMatrix constructor.
                mat = new PdfMatrix(
                    matrix.GetElementAsNumber(0),
                    matrix.GetElementAsNumber(1),
                    matrix.GetElementAsNumber(2),
                    matrix.GetElementAsNumber(3),
                    matrix.GetElementAsNumber(4),
                    matrix.GetElementAsNumber(5));
            }

            PdfMatrix invBaseToScalingMatrix = new PdfMatrix(baseMatrix);
            invBaseToScalingMatrix.Invert();
            PdfMatrix invMatrix = new PdfMatrix(mat);
            invMatrix.Invert();
            // The combined inverse is what TransformPoint uses to turn a pixel (column, line) into
            // a point that is then compared against the shading's Domain rectangle.
            invBaseToScalingMatrix.Multiply(invMatrix, true);
            return invBaseToScalingMatrix;
        }

        private static bool IntersectScanLine(int line, double x1, double y1, double x2, double y2, ref double x)
        {
            // Horizontal edges never yield a crossing; rejecting them also keeps the division
            // below from dividing by zero.
            if (y1 == y2)
            {
                return false;
            }

            // The range test is written for both edge directions, so callers may pass the
            // endpoints in either order.
            if (y1 < y2)
            {
                if (line < y1 || line > y2)
                {
                    return false;
                }
            }
            else if (line < y2 || line > y1)
            {
                return false;
            }

            // Linear interpolation along the edge by the fraction of its vertical extent already
            // covered at this line.
            x = x1 + (x2 - x1) * (line - y1) / (y2 - y1);
            return true;
        }

        #region FunctionShading

        #region Public static methods

        /// <summary>
        /// Paints a function-based shading onto a strip surface whose Bitmap is an array of int
        /// rows. Each pixel (i, line) is mapped through the inverse matrix into shading space.
        /// Inside the Domain rectangle the two coordinates go to CalculateColor, are converted to
        /// RGB bytes and are packed into one int; outside it the pixel keeps its value. The colour
        /// function runs once per covered pixel, so the cost grows with width times height.
        /// </summary>
        internal static void ListAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix invBaseToScalingMatrix = GetInverseMatrix(shading, matrix);
            if (invBaseToScalingMatrix == null)
            {
                return;
            }

            // get domain
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain must supply the four numbers xMin, xMax, yMin and yMax. With no Domain array,
            // or a shorter one, nothing is painted.
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] args = new double[2]; // arguments for calculating colour in function

            byte[] cpoints = new byte[4]; // stores calculated colour [0-2] colour, [3] alpha
            cpoints[3] = (byte)alpha; // place alpha into position

            int[][] denominator = surface.Bitmap; // draw easy access

            double[] selectionStart;

            double xs, ys;

            // start shading
            for (int line = 0; line < height; line++)
            {
                for (int i = 0; i < width; i++)
                {
                    xs = i;
                    ys = line;
                    // TransformPoint rewrites xs and ys in place, which is why both are reset from
                    // the pixel position on every iteration.
                    invBaseToScalingMatrix.TransformPoint(ref xs, ref ys);

                    // The test is inclusive on all four Domain edges, so a pixel mapping exactly
                    // onto the boundary is painted.
                    if ((xs >= xMin) && (xs <= xMax) && (ys >= yMin) && (ys <= yMax))
                    {
                        args[0] = xs;
                        args[1] = ys;
                        selectionStart = shading.CalculateColor(args);
                        // ConvertToRgb fills cpoints[0..2] while cpoints[3] keeps the alpha set
                        // before the loop. The bytes are then packed as 0xAARRGGBB: alpha 255 with
                        // RGB (16, 32, 64) gives the bit pattern 0xFF102040.
                        shading.ColorSpace.ConvertToRgb(selectionStart, 0, cpoints, 0, renderingIntent);

                        // set colour to bitmap
                        denominator[line][i] = (alpha << 24) + (cpoints[0] << 16) + (cpoints[1] << 8) + cpoints[2];
                    }
                }
            }
        }

        /// <summary>
        /// Same per-pixel evaluation as the int-row overload, except that each row is a byte array
        /// with four bytes per pixel. A covered pixel receives the four bytes of cpoints in R, G,
        /// B, A order at byte offset i * 4.
        /// </summary>
        internal static void ListAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix invBaseToScalingMatrix = GetInverseMatrix(shading, matrix);

            if (invBaseToScalingMatrix == null)
            {
                return;
            }

            // get domain
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // As in the int-row overload, a missing Domain or one shorter than four numbers leaves
            // the surface untouched.
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] args = new double[2]; // arguments for calculating colour in function

            byte[] cpoints = new byte[4]; // stores calculated colour [0-2] colour, [3] alpha
            cpoints[3] = (byte)alpha; // place alpha into position

            byte[][] denominator = surface.Bitmap; // draw easy access

            double[] selectionStart;

            double xs, ys;

            // start shading
            for (int line = 0; line < height; line++)
            {
                for (int i = 0; i < width; i++)
                {
                    xs = i;
                    ys = line;
                    invBaseToScalingMatrix.TransformPoint(ref xs, ref ys);
                    // The Domain bounds are compared in shading space, after the inverse
                    // transform, not in pixel units.
                    if ((xs >= xMin) && (xs <= xMax) && (ys >= yMin) && (ys <= yMax))
                    {
                        args[0] = xs;
                        args[1] = ys;
                        selectionStart = shading.CalculateColor(args);
                        // Only indices 0 to 2 of cpoints are rewritten inside the loop, so every
                        // painted pixel carries the same alpha byte at index 3.
                        shading.ColorSpace.ConvertToRgb(selectionStart, 0, cpoints, 0, renderingIntent);

                        // set colour to bitmap
                        System.Buffer.BlockCopy(cpoints, 0, denominator[line], i * 4, 4);
                    }
                }
            }
        }

        #endregion Public static methods

        #endregion FunctionShading 

        #region AxialShading

        #region Public static methods

        /// <summary>
        /// Paints an axial shading onto an int-row strip surface. The colour function is sampled
        /// once at 256 points of the Domain into the tints table. Each pixel is then projected onto
        /// the axis from (x0, y0) to (x1, y1), and the parameter s is scaled to a table index whose
        /// ready-made four-byte entry is copied into the row. Pixels before the start or past the
        /// end of the axis take the end colours only when the matching Extend flag is set.
        /// </summary>
        internal static void ReplacePartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold at least x0, y0, x1 and y1; otherwise nothing is painted.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain defaults to 0..1 when the entry is missing or has fewer than two numbers.
            double domainStart = 0;
            double domainFinish = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainFinish = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            double a1 = x1 - x0;
            double a2 = y1 - y0;
            // Squared length of the axis, used as the projection denominator. For the axis (0, 0)
            // to (100, 0) it is 10000.
            double denom = a1 * a1 + a2 * a2;

            // The caller's matrix maps shading space to pixels, so its inverse carries each pixel
            // back onto the axis.
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            int[][] cpoints = surface.Bitmap;

            // Byte positions within one four-byte table entry. Buffer.BlockCopy copies raw bytes
            // into the int row, so on little-endian hardware offset 0 is the lowest byte. Blue,
            // green, red and alpha at offsets 0..3 therefore form the same 0xAARRGGBB value that
            // the function-shading path builds by shifting.
            int alpha_trans = 3;
            int red = 2;
            int green = 1;
            int blue = 0;
            double[] args = new double[1];
            double[] res;
            byte[] tints = new byte[1024];
            byte[] temp = new byte[3];
            // Entry i holds the colour at t = domainStart + (domainFinish - domainStart) * i /
            // 256. With the default 0..1 Domain, entry 0 samples t = 0 and entry 128 samples t =
            // 0.5.
            for (int i = 0; i < PartitionService.namesInitialized; i++)
            {
                args[0] = (domainFinish - domainStart) * i / 256.0 + domainStart;
                res = shading.CalculateColor(args);
                shading.ColorSpace.ConvertToRgb(res, 0, temp, 0, renderingIntent);
                tints[4 * i + alpha_trans] = (byte)alpha;
                tints[4 * i + red] = temp[0];
                tints[4 * i + green] = temp[1];
                tints[4 * i + blue] = temp[2];
            }

            double xs, ys;
            double sPos;
            double sTemp;
            int sInt;
            for (int line = 0; line < height; line++)
            {
                for (int x = 0; x < width; x++)
                {
                    xs = x;
                    ys = line;
                    invMatrix.TransformPoint(ref xs, ref ys);
                    // Projection of the pixel onto the axis, s = ((p - p0) · (p1 - p0)) / |p1 -
                    // p0|². Example: the axis (0, 0) to (100, 0) and a pixel mapped to (50, 10)
                    // give sTemp = 5000, s = 0.5 and table index 127.
                    sTemp = (xs - x0) * a1 + (ys - y0) * a2;
                    sPos = sTemp / denom;
                    // s from 0 to 1 maps onto table indices 0 to 255.
                    sInt = (int)(sPos * 255);
                    // Before the axis start the pixel is skipped and keeps its old value, unless
                    // Extend[0] asks to continue the first table colour.
                    if (sInt < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        sInt = 0;
                    }
                    else if (sInt >= PartitionService.namesInitialized)
                    {
                        // Past the end of the axis, for example s = 1.5 giving index 382, the
                        // pixel is skipped unless Extend[1] clamps it to the last entry.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        sInt = 255;
                    }
                    // Copies one four-byte table entry into the row. The destination offset x * 4
                    // counts bytes, which in an int row is exactly pixel x.
                    System.Buffer.BlockCopy(tints, sInt * 4, cpoints[line], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading for a byte-row strip surface. It is identical to the int-row overload
        /// except that table entries are laid out R, G, B, A, so they can be copied straight into
        /// byte rows.
        /// </summary>
        internal static void ReplacePartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain falls back to 0..1 unless it is an array with at least two numbers; the
            // nested checks below give the same result as the int-row overload.
            double domainStart = 0;
            double domainFinish = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainFinish = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double a1 = x1 - x0;
            double a2 = y1 - y0;
            double denom = a1 * a1 + a2 * a2;

            // The inverse is taken once per call and reused for every pixel.
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // R, G, B, A order within each entry, matching the four bytes of a pixel in a byte
            // row.
            int alpha_trans = 3;
            int red = 0;
            int green = 1;
            int blue = 2;

            byte[][] cpoints = surface.Bitmap;

            double[] args = new double[1];
            double[] res;
            byte[] tints = new byte[1024];
            byte[] temp = new byte[3];
            // The table build is the same as in the int-row overload; only the byte positions
            // differ.
            for (int i = 0; i < PartitionService.namesInitialized; i++)
            {
                args[0] = (domainFinish - domainStart) * i / 256.0 + domainStart;
                res = shading.CalculateColor(args);
                shading.ColorSpace.ConvertToRgb(res, 0, temp, 0, renderingIntent);
                tints[4 * i + alpha_trans] = (byte)alpha;
                tints[4 * i + red] = temp[0];
                tints[4 * i + green] = temp[1];
                tints[4 * i + blue] = temp[2];
            }

            double xs, ys;
            double sPos;
            double sTemp;
            int sInt;
            for (int line = 0; line < height; line++)
            {
                for (int x = 0; x < width; x++)
                {
                    xs = x;
                    ys = line;
                    invMatrix.TransformPoint(ref xs, ref ys);
                    // Projection onto the axis and scaling to a 0..255 index, exactly as in the
                    // int-row overload.
                    sTemp = (xs - x0) * a1 + (ys - y0) * a2;
                    sPos = sTemp / denom;
                    sInt = (int)(sPos * 255);
                    // Index below 0: the pixel is skipped unless Extend[0] clamps it to the first
                    // entry.
                    if (sInt < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        sInt = 0;
                    }
                    else if (sInt >= PartitionService.namesInitialized)
                    {
                        // Index 256 or more: the pixel is skipped unless Extend[1] clamps it to
                        // entry 255.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        sInt = 255;
                    }
                    // Each byte-row pixel also takes four bytes, so x * 4 is its starting byte.
                    System.Buffer.BlockCopy(tints, sInt * 4, cpoints[line], x * 4, 4);
                }
            }
        }

        #endregion Public static methods

        #endregion AxialShading

        #region RadialShading

        #region Public static methods

        /// <summary>
        /// Paints a radial shading onto an int-row strip surface. For each pixel it solves for the
        /// parameter s of the circle, interpolated between (x0, y0, r0) and (x1, y1, r1), that
        /// passes through the pixel's shading-space point. One root is picked according to
        /// checkFirst and the Extend flags, and its colour comes from the same 256-entry table used
        /// for axial shadings. Pixels on no circle, on a negative-radius circle, or outside 0..1
        /// without the matching Extend flag keep their value.
        /// </summary>
        internal static void LoadIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold six numbers: the start circle x0, y0, r0 and the end circle x1, y1,
            // r1.
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainFinish = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainFinish = domain.GetElementAsNumber(1);
            }

            // Leading coefficient of the quadratic in s. With centre c(s) = c0 + s(c1 - c0) and
            // radius r(s) = r0 + s(r1 - r0), the condition |p - c(s)|² = r(s)² becomes dist2·s² +
            // sTemp·s + det2 = 0. This coefficient does not depend on the pixel.
            double dist2 = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // checkFirst is set only when r0 > r1 and the truncated centre distance is below r0 -
            // r1. This holds whenever the end circle lies strictly inside the start circle, and it
            // makes root selection prefer the smaller root.
            bool checkFirst = false;
            if (r0 > r1)
            {
                int dist = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < r0 - r1)
                {
                    checkFirst = true;
                }
            }

            // Int-row byte positions blue, green, red, alpha, as in the axial int overload.
            int alpha_trans = 3;
            int red = 2;
            int green = 1;
            int blue = 0;
            int[][] cpoints = surface.Bitmap;
            double[] args = new double[1];
            double[] res;
            byte[] tints = new byte[1024];
            byte[] temp = new byte[3];
            // The table is built exactly as for axial shadings: 256 samples of the Domain, each
            // converted to RGB and stored with the caller's alpha.
            for (int i = 0; i < PartitionService.namesInitialized; i++)
            {
                args[0] = (domainFinish - domainStart) * i / 256.0 + domainStart;
                res = shading.CalculateColor(args);
                shading.ColorSpace.ConvertToRgb(res, 0, temp, 0, renderingIntent);
                tints[4 * i + alpha_trans] = (byte)alpha;
                tints[4 * i + red] = temp[0];
                tints[4 * i + green] = temp[1];
                tints[4 * i + blue] = temp[2];
            }

            double sTemp;
            double xs, ys;
            double sPos;
            int sInt;
            for (int line = 0; line < height; line++)
            {
                for (int x = 0; x < width; x++)
                {
                    xs = x;
                    ys = line;
                    invMatrix.TransformPoint(ref xs, ref ys);

                    // Middle coefficient of the quadratic: -2((p - c0) · (c1 - c0) + r0(r1 - r0)).
                    sTemp = -2.0 * ((xs - x0) * (x1 - x0) + (ys - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // Constant term of the quadratic: |p - c0|² - r0².
                    double det2 = (xs - x0) * (xs - x0) + (ys - y0) * (ys - y0) - r0 * r0;
                    double sMin;

                    // With dist2 zero the equation is linear and s = -det2 / sTemp. Example:
                    // circles (0, 0, 10) and (20, 0, 30) give dist2 = 400 - 400 = 0; the point (0,
                    // 0) then gives sTemp = -400, det2 = -100 and s = -0.25.
                    if (dist2 == 0)
                    {
                        sMin = -det2 / sTemp;
                    }
                    else
                    {
                        // Discriminant of the quadratic. A negative value means no circle of the
                        // family passes through the pixel, so it keeps its old value.
                        double det1 = sTemp * sTemp - 4 * dist2 * det2;
                        if (det1 < 0)
                        {
                            continue;
                        }

                        double toSqrt = System.Math.Sqrt(det1);
                        double s1, s2;
                        // Dividing by 2·dist2 reverses the root order when dist2 is negative, so
                        // both branches leave s1 as the smaller root and s2 as the larger.
                        // Example: concentric circles at the origin with r0 = 0 and r1 = 100 give
                        // dist2 = -10000. The point (50, 0) then gives sTemp = 0, det2 = 2500 and
                        // det1 = 100000000, so s1 = -0.5 and s2 = 0.5.
                        if (dist2 > 0)
                        {
                            s1 = (-sTemp - toSqrt) / (2.0 * dist2);
                            s2 = (-sTemp + toSqrt) / (2.0 * dist2);
                        }
                        else
                        {
                            s2 = (-sTemp - toSqrt) / (2.0 * dist2);
                            s1 = (-sTemp + toSqrt) / (2.0 * dist2);
                        }

                        // When the end circle lies inside the start one, the smaller root is kept
                        // if it is at or after the start or if Extend[0] allows it; otherwise the
                        // larger root is used.
                        if (checkFirst)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                sMin = s1;
                            }
                            else
                            {
                                sMin = s2;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is preferred, falling back to the smaller
                            // one only when the larger lies past 1 and Extend[1] is off. In the
                            // concentric example s2 = 0.5 is kept, giving table index 127.
                            if (s2 <= 1.0 || shading.Extend[1])
                            {
                                sMin = s2;
                            }
                            else
                            {
                                sMin = s1;
                            }
                        }

                        // A root whose interpolated radius r0 + s(r1 - r0) is negative names no
                        // real circle, so the pixel is skipped.
                        if (r0 + sMin * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    sPos = sMin;
                    // The chosen root is scaled onto table indices exactly like the axial
                    // parameter.
                    sInt = (int)(sPos * 255);
                    // An index outside the table is clamped to the end entry only if the matching
                    // Extend flag is set; otherwise the pixel is skipped.
                    if (sInt < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        sInt = 0;
                    }
                    if (sInt >= PartitionService.namesInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        sInt = 255;
                    }
                    // Four bytes at byte offset x * 4 set int pixel x of this row.
                    System.Buffer.BlockCopy(tints, sInt * 4, cpoints[line], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for a byte-row strip surface. Root finding and selection are the same as
        /// in the int-row overload; only the table's R, G, B, A byte order and the byte-row
        /// destination differ.
        /// </summary>
        internal static void LoadIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0); 
            double y0 = coords.GetElementAsNumber(1); 
            double r0 = coords.GetElementAsNumber(2); 
            double x1 = coords.GetElementAsNumber(3); 
            double y1 = coords.GetElementAsNumber(4); 
            double r1 = coords.GetElementAsNumber(5); 

            double domainStart = 0; 
            double domainFinish = 1; 
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0); 
                    domainFinish = domain.GetElementAsNumber(1);
                }
            }

            // Same pixel-independent leading coefficient as in the int-row overload.
            double dist2 = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // Same checkFirst rule as the int-row overload: it holds whenever the end circle lies
            // strictly inside the start circle and r0 > r1.
            bool checkFirst = false;
            if (r0 > r1)
            {
                int dist = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < r0 - r1)
                {
                    checkFirst = true;
                }
            }

            int alpha_trans = 3;
            // R, G, B, A positions, matching four-byte pixels in a byte row.
            int red = 0;
            int green = 1;
            int blue = 2;

            byte[][] cpoints = surface.Bitmap;

            double[] args = new double[1];
            double[] res;
            byte[] tints = new byte[1024];
            byte[] temp = new byte[3];
            for (int i = 0; i < PartitionService.namesInitialized; i++)
            {
                args[0] = (domainFinish - domainStart) * i / 256.0 + domainStart;
                res = shading.CalculateColor(args);
                shading.ColorSpace.ConvertToRgb(res, 0, temp, 0, renderingIntent);
                tints[4 * i + alpha_trans] = (byte)alpha;
                tints[4 * i + red] = temp[0];
                tints[4 * i + green] = temp[1];
                tints[4 * i + blue] = temp[2];
            }

            double sTemp;
            double xs, ys;
            double sPos;
            int sInt;
            for (int line = 0; line < height; line++)
            {
                for (int x = 0; x < width; x++)
                {
                    xs = x;
                    ys = line;
                    invMatrix.TransformPoint(ref xs, ref ys);

                    // Per-pixel coefficients of dist2·s² + sTemp·s + det2 = 0, as in the int-row
                    // overload.
                    sTemp = -2.0 * ((xs - x0) * (x1 - x0) + (ys - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double det2 = (xs - x0) * (xs - x0) + (ys - y0) * (ys - y0) - r0 * r0;
                    double sMin;

                    if (dist2 == 0)
                    {
                        sMin = -det2 / sTemp;
                    }
                    else
                    {
                        // No real root means no circle reaches this pixel, so it keeps its old
                        // value.
                        double det1 = sTemp * sTemp - 4 * dist2 * det2;
                        if (det1 < 0)
                        {
                            continue;
                        }

                        double toSqrt = System.Math.Sqrt(det1);
                        double s1, s2;
                        // The root order is fixed so that s1 ≤ s2 regardless of the sign of dist2.
                        if (dist2 > 0)
                        {
                            s1 = (-sTemp - toSqrt) / (2.0 * dist2);
                            s2 = (-sTemp + toSqrt) / (2.0 * dist2);
                        }
                        else
                        {
                            s2 = (-sTemp - toSqrt) / (2.0 * dist2);
                            s1 = (-sTemp + toSqrt) / (2.0 * dist2);
                        }

                        // Root preference: the smaller root when the end circle is nested in the
                        // start circle, otherwise the larger root, each subject to the Extend
                        // fallbacks.
                        if (checkFirst)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                sMin = s1;
                            }
                            else
                            {
                                sMin = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1.0 || shading.Extend[1])
                            {
                                sMin = s2;
                            }
                            else
                            {
                                sMin = s1;
                            }
                        }

                        // Circles with a negative interpolated radius are rejected and the pixel
                        // is skipped.
                        if (r0 + sMin*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    sPos = sMin;
                    sInt = (int)(sPos * 255);
                    // Out-of-range indices are clamped only where the matching Extend flag is set.
                    if (sInt < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        sInt = 0;
                    }
                    if (sInt >= PartitionService.namesInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        sInt = 255;
                    }
                    // Copies the RGBA entry to byte offset x * 4 of the byte row.
                    System.Buffer.BlockCopy(tints, sInt * 4, cpoints[line], x * 4, 4);
                }
            }
        }

        #endregion Public static methods

        #endregion RadialShading

        #region FreeFormShading

        #region Public static methods

        /// <summary>
        /// Paints a free-form triangle mesh onto an int-row strip surface. TreeNodeEventArgs is
        /// prepared by CloneAssembly and then asked through AddPlugin for one vertex at a time
        /// until DeployGroup becomes true. The returned state decides whether the vertex starts a
        /// new triangle or joins the last one, and every resulting triangle is passed to
        /// FillTriangle. If CloneAssembly returns false nothing is drawn.
        /// </summary>
        internal static void DisconnectDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            TreeNodeEventArgs reader = new TreeNodeEventArgs();

            if (!reader.CloneAssembly(shading))
            {
                return;
            }

            // Window holding the current triangle's three corners; it starts as three distinct
            // tokens.
            PluginToken[] vertex = { new PluginToken(), new PluginToken(), new PluginToken() };
            while (!reader.DeployGroup)
            {
                PluginToken cbVertex = new PluginToken();
                // Reads the next vertex into cbVertex using the caller's matrix and rendering
                // intent; the returned state decides where the vertex goes.
                int vertexState = reader.AddPlugin(cbVertex, matrix, renderingIntent);
                // State 0 starts a new triangle: the vertex just read becomes corner 0 and two
                // more vertices are read straight into the tokens at positions 1 and 2. Those
                // tokens belonged to the previous triangle, which has already been painted, so
                // overwriting them leaves earlier output unchanged.
                if (vertexState == 0)
                {
                    vertex[0] = cbVertex;
                    for (int t = 1; t < 3; t++)
                    {
                        // The states returned by these two follow-up reads are not used.
                        int dummy = reader.AddPlugin(vertex[t], matrix, renderingIntent);
                    }
                }
                else
                {
                    // State 1 keeps the last two corners and adds the new vertex, so consecutive
                    // triangles share an edge as in a strip. Any other non-zero state keeps corner
                    // 0 and the last corner, sharing an edge with the first vertex as in a fan.
                    if (vertexState == 1)
                    {
                        vertex[0] = vertex[1];
                    }

                    vertex[1] = vertex[2];
                    vertex[2] = cbVertex;
                }

                // One triangle is painted per loop pass, whichever state produced it.
                PartitionService.FillTriangle(surface, alpha, vertex);
            }
        }

        /// <summary>
        /// Free-form mesh for byte-row strip surfaces. Vertex handling is identical to the int-row
        /// overload; only the FillTriangle overload it calls differs.
        /// </summary>
        internal static void DisconnectDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            TreeNodeEventArgs reader = new TreeNodeEventArgs();

            if (!reader.CloneAssembly(shading))
            {
                return;
            }

            PluginToken[] vertex = { new PluginToken(), new PluginToken(), new PluginToken() };
            while (!reader.DeployGroup)
            {
                PluginToken cbVertex = new PluginToken();
                // The new vertex is read into a fresh token, so tokens still held in the window
                // are not overwritten by this read.
                int vertexState = reader.AddPlugin(cbVertex, matrix, renderingIntent);
                // State 0: a new triangle whose other two corners are read in place.
                if (vertexState == 0)
                {
                    vertex[0] = cbVertex;
                    for (int t = 1; t < 3; t++)
                    {
                        reader.AddPlugin(vertex[t], matrix, renderingIntent);
                    }
                }
                else
                {
                    // State 1 shifts the window forward (strip); other non-zero states keep corner
                    // 0 (fan).
                    if (vertexState == 1)
                    {
                        vertex[0] = vertex[1];
                    }

                    vertex[1] = vertex[2];
                    vertex[2] = cbVertex;
                }

                // Paints the triangle into the byte rows.
                PartitionService.FillTriangle(surface, alpha, vertex);
            }
        }

        /// <summary>
        /// Paints a lattice-form mesh onto an int-row strip surface. VerticesPerRow gives the
        /// number of vertices per row of the lattice. Rows are read with FindSolution into two
        /// halves of one array used alternately, and each cell between the previous row and the
        /// newly read row is split into two triangles for FillTriangle. The loop ends only when
        /// FindSolution returns false.
        /// </summary>
        internal static void DisableProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int lineWeight = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Fewer than two vertices per row cannot form a cell. The upper limit keeps lineWeight
            // * 2 from overflowing int when the vertex array is sized.
            if (lineWeight < 2 || lineWeight > int.MaxValue / 2)
            {
                return;
            }

            TreeNodeEventArgs reader = new TreeNodeEventArgs();

            if (!reader.CloneAssembly(shading))
            {
                return;
            }

            // Storage for two rows: indices 0..lineWeight-1 and lineWeight..2·lineWeight-1.
            PluginToken[] vertex = new PluginToken[lineWeight * 2];
            for (int t = 0; t < vertex.Length; t++)
            {
                vertex[t] = new PluginToken();
            }

            // The first row fills the lower half; if even that read fails, nothing is drawn.
            if (!reader.FindSolution(vertex, 0, lineWeight, matrix, renderingIntent))
            {
                return;
            }

            int cbLines = 0;

            while (true)
            {
                // now is the start of the half holding the row read last, and next is the half
                // about to be overwritten. cbLines alternates 0, 1, 0, … so the halves swap roles
                // on every pass.
                int now = cbLines * lineWeight;
                int next = (1 - cbLines) * lineWeight;

                // The next row is read over the older half, and the first failed read ends
                // painting.
                if (!reader.FindSolution(vertex, next, lineWeight, matrix, renderingIntent))
                {
                    return;
                }

                PluginToken[] vertexTemp = new PluginToken[3];
                // Each cell between columns j - 1 and j is split into two triangles sharing the
                // diagonal from now + j to next + j - 1. Example with lineWeight 3 on the first
                // pass (now 0, next 3): j = 1 paints (1, 3, 0) and (1, 3, 4), and j = 2 paints (2,
                // 4, 1) and (2, 4, 5).
                for (int j = 1; j < lineWeight; j++)
                {
                    vertexTemp[0] = vertex[now + j];
                    vertexTemp[1] = vertex[next + j - 1];
                    vertexTemp[2] = vertex[now + j - 1];
                    PartitionService.FillTriangle(surface, alpha, vertexTemp);

                    // second triangle
                    vertexTemp[2] = vertex[next + j];
                    // Only the third corner was changed, so the second triangle reuses the shared
                    // diagonal already held in vertexTemp[0] and vertexTemp[1].
                    PartitionService.FillTriangle(surface, alpha, vertexTemp);
                }

                // The row just read becomes the current row for the next pass.
                cbLines = 1 - cbLines;
            }
        }

        /// <summary>
        /// Lattice mesh for byte-row strip surfaces. Row reading, half swapping and cell splitting
        /// are identical to the int-row overload.
        /// </summary>
        internal static void DisableProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int lineWeight = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Same bounds as the int-row overload: at least two vertices per row, and small enough
            // for the doubled array size to fit in an int.
            if (lineWeight < 2 || lineWeight > int.MaxValue / 2)
            {
                return;
            }

            TreeNodeEventArgs reader = new TreeNodeEventArgs();

            if (!reader.CloneAssembly(shading))
            {
                return;
            }

            // Two halves of lineWeight tokens each, used alternately for the current and the next
            // row.
            PluginToken[] vertex = new PluginToken[lineWeight * 2];
            for (int t = 0; t < vertex.Length; t++)
            {
                vertex[t] = new PluginToken();
            }

            if (!reader.FindSolution(vertex, 0, lineWeight, matrix, renderingIntent))
            {
                return;
            }

            int cbLines = 0;

            while (true)
            {
                // Indices of the current and next halves, swapped each pass through cbLines.
                int now = cbLines * lineWeight;
                int next = (1 - cbLines) * lineWeight;

                if (!reader.FindSolution(vertex, next, lineWeight, matrix, renderingIntent))
                {
                    return;
                }

                PluginToken[] vertexTemp = new PluginToken[3];
                // Two triangles per cell, sharing the diagonal vertex[now + j] to vertex[next + j
                // - 1].
                for (int j = 1; j < lineWeight; j++)
                {
                    vertexTemp[0] = vertex[now + j];
                    vertexTemp[1] = vertex[next + j - 1];
                    vertexTemp[2] = vertex[now + j - 1];
                    PartitionService.FillTriangle(surface, alpha, vertexTemp);

                    // second triangle
                    vertexTemp[2] = vertex[next + j];
                    PartitionService.FillTriangle(surface, alpha, vertexTemp);
                }

                // Swaps the halves so the row just read becomes the current row.
                cbLines = 1 - cbLines;
            }
        }

        #endregion Public static methods

        #region Private static methods

        /// <summary>
        /// Scan-converts one triangle into an int-row strip surface, interpolating colour between
        /// its corners. For each scan line in the triangle's vertical extent it intersects the
        /// three edges and interpolates the corner colours along each edge it crosses. When exactly
        /// two edges are hit, it fills the span between them with colours interpolated across it. A
        /// vertex's y is previousGenerator and its x is namesInitialized; childUri, windowPosition
        /// and userDataHandle are red, green and blue in the 0..1 range.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, PluginToken[] vertices)
        {
            double minLine = vertices[0].previousGenerator;
            double maxLine = vertices[0].previousGenerator;

            // Finds the triangle's vertical extent from its three y values.
            for (int line = 1; line < 3; line++)
            {
                if (minLine > vertices[line].previousGenerator)
                {
                    minLine = vertices[line].previousGenerator;
                }

                if (maxLine < vertices[line].previousGenerator)
                {
                    maxLine = vertices[line].previousGenerator;
                }
            }

            // A triangle whose three corners share one y covers no area and is skipped.
            if (minLine == maxLine)
            {
                return;
            }

            // Floor and ceiling widen the extent to whole scan lines. The top is clamped to row 0
            // here and the bottom to the last surface row below, so only existing rows are
            // visited.
            int startLine = (int)System.Math.Floor(minLine);
            int endLine = (int)System.Math.Ceiling(maxLine);
            if (startLine < 0)
            {
                startLine = 0;
            }

            int iArraySize = surface.Width;
            int surfaceHeight = surface.Height;
            byte[] colorSet = new byte[4];

            // Three slots, because each of the three edges may report a hit on a given line.
            double[] xList = new double[3];
            double[] rList = new double[3];
            double[] gList = new double[3];
            double[] bList = new double[3];

            // Int-row byte positions blue, green, red, alpha, forming 0xAARRGGBB when the four
            // bytes are copied into an int on little-endian hardware.
            int red = 2;
            int green = 1;
            int blue = 0;
            int alpha_trans = 3;

            int[][] tmpBitmap = surface.Bitmap;

            // Alpha is the same for every pixel of the triangle, so it is set once.
            colorSet[alpha_trans] = (byte)alpha;

            if (endLine >= surfaceHeight)
            {
                endLine = surfaceHeight - 1;
            }

            for (int line = startLine; line <= endLine; line++)
            {
                int iList = 0;
                // Edge j runs from vertex j to vertex (j + 1) % 3, which covers the edges 0-1, 1-2
                // and 2-0.
                for (int j = 0; j < 3; j++)
                {
                    PluginToken pt1 = vertices[j];
                    PluginToken pt2 = vertices[(j + 1) % 3];

                    // The crossing x goes straight into the next free xList slot. The colour at
                    // that point is interpolated along the edge with the same fraction
                    // IntersectScanLine used for x.
                    bool check = PartitionService.IntersectScanLine(line, pt1.namesInitialized, pt1.previousGenerator, pt2.namesInitialized, pt2.previousGenerator, ref xList[iList]);
                    if (check)
                    {
                        rList[iList] = pt1.childUri + (pt2.childUri - pt1.childUri) * (line - pt1.previousGenerator) / (pt2.previousGenerator - pt1.previousGenerator);
                        gList[iList] = pt1.windowPosition + (pt2.windowPosition - pt1.windowPosition) * (line - pt1.previousGenerator) / (pt2.previousGenerator - pt1.previousGenerator);
                        bList[iList] = pt1.userDataHandle + (pt2.userDataHandle - pt1.userDataHandle) * (line - pt1.previousGenerator) / (pt2.previousGenerator - pt1.previousGenerator);
                        iList++;
                    }
                }

                // Only a line that hits exactly two edges is filled; with any other count the line
                // is left unchanged.
                if (iList == 2)
                {
                    int startX;
                    int endX;
                    int index1;
                    int index2;

                    // Orders the two crossings left to right, keeping index1 and index2 so each
                    // colour stays with its own crossing.
                    if (xList[0] < xList[1])
                    {
                        // Flooring the left x and taking the ceiling of the right x covers every
                        // pixel the span touches.
                        startX = (int)System.Math.Floor(xList[0]);
                        endX = (int)System.Math.Ceiling(xList[1]);
                        index1 = 0;
                        index2 = 1;
                    }
                    else
                    {
                        startX = (int)System.Math.Floor(xList[1]);
                        endX = (int)System.Math.Ceiling(xList[0]);
                        index1 = 1;
                        index2 = 0;
                    }

                    // Clipping to 0..Width limits writes to the row, but the steps are still
                    // computed over the unclipped span so the colours stay in place. Example: a
                    // span of -5..15 with red going from 0 to 1 gives rStep = 0.05, and clipping
                    // at 0 starts rCur at 5 × 0.05 = 0.25.
                    int iTempX1 = startX;
                    int iTempX2 = endX;
                    if (iTempX1 < 0)
                    {
                        iTempX1 = 0;
                    }

                    if (iTempX2 > iArraySize)
                    {
                        iTempX2 = iArraySize;
                    }

                    double rStep = (rList[index2] - rList[index1]) / (endX - startX);
                    double gStep = (gList[index2] - gList[index1]) / (endX - startX);
                    double bStep = (bList[index2] - bList[index1]) / (endX - startX);
                    double rCur = rList[index1] + (iTempX1 - startX) * rStep;
                    double gCur = gList[index1] + (iTempX1 - startX) * gStep;
                    double bCur = bList[index1] + (iTempX1 - startX) * bStep;

                    // The upper bound is exclusive, so pixel endX itself, or Width after clipping,
                    // is never written.
                    for (int i = iTempX1; i < iTempX2; i++)
                    {
                        rCur += rStep;
                        gCur += gStep;
                        bCur += bStep;
                        // Components in 0..1 are scaled to 0..255 and rounded by adding 0.5 before
                        // the byte cast, so 0.5 becomes 128.
                        colorSet[red] = (byte)(rCur * 255 + 0.5);
                        colorSet[green] = (byte)(gCur * 255 + 0.5);
                        colorSet[blue] = (byte)(bCur * 255 + 0.5);

                        // Four bytes in B, G, R, A order at byte offset i * 4 set int pixel i of
                        // this row.
                        System.Buffer.BlockCopy(colorSet, 0, tmpBitmap[line], i * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same scan conversion as the int-row overload, but it writes R, G, B, A bytes into byte
        /// rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PluginToken[] vertices)
        {
            double minLine = vertices[0].previousGenerator;
            double maxLine = vertices[0].previousGenerator;

            for (int line = 1; line < 3; line++)
            {
                if (minLine > vertices[line].previousGenerator)
                {
                    minLine = vertices[line].previousGenerator;
                }

                if (maxLine < vertices[line].previousGenerator)
                {
                    maxLine = vertices[line].previousGenerator;
                }
            }

            // A triangle with no vertical extent is skipped.
            if (minLine == maxLine)
            {
                return;
            }

            // Whole scan lines covering the triangle, with the top clamped to row 0.
            int startLine = (int)System.Math.Floor(minLine);
            int endLine = (int)System.Math.Ceiling(maxLine);
            if (startLine < 0)
            {
                startLine = 0;
            }

            int iArraySize = surface.Width;
            int surfaceHeight = surface.Height;
            byte[] colorSet = new byte[4];

            double[] xList = new double[3];
            double[] rList = new double[3];
            double[] gList = new double[3];
            double[] bList = new double[3];

            // R, G, B, A positions for byte rows.
            int red = 0;
            int green = 1;
            int blue = 2;
            int alpha_trans = 3;

            byte[][] tmpBitmap = surface.Bitmap;

            colorSet[alpha_trans] = (byte)alpha;

            // The bottom is clamped to the last row of the surface.
            if (endLine >= surfaceHeight)
            {
                endLine = surfaceHeight - 1;
            }

            for (int line = startLine; line <= endLine; line++)
            {
                int iList = 0;
                for (int j = 0; j < 3; j++)
                {
                    PluginToken pt1 = vertices[j];
                    PluginToken pt2 = vertices[(j + 1) % 3];

                    // Each edge contributes a crossing and an interpolated colour when it spans
                    // this line.
                    bool check = PartitionService.IntersectScanLine(line, pt1.namesInitialized, pt1.previousGenerator, pt2.namesInitialized, pt2.previousGenerator, ref xList[iList]);
                    if (check)
                    {
                        rList[iList] = pt1.childUri + (pt2.childUri - pt1.childUri)*(line - pt1.previousGenerator)/(pt2.previousGenerator - pt1.previousGenerator);
                        gList[iList] = pt1.windowPosition + (pt2.windowPosition - pt1.windowPosition)*(line - pt1.previousGenerator)/(pt2.previousGenerator - pt1.previousGenerator);
                        bList[iList] = pt1.userDataHandle + (pt2.userDataHandle - pt1.userDataHandle)*(line - pt1.previousGenerator)/(pt2.previousGenerator - pt1.previousGenerator);
                        iList++;
                    }
                }

                // Only two-hit lines are filled.
                if (iList == 2)
                {
                    int startX;
                    int endX;
                    int index1;
                    int index2;

                    // The left crossing becomes the span start and keeps its own colour index.
                    if (xList[0] < xList[1])
                    {
                        startX = (int)System.Math.Floor(xList[0]);
                        endX = (int)System.Math.Ceiling(xList[1]);
                        index1 = 0;
                        index2 = 1;
                    }
                    else
                    {
                        startX = (int)System.Math.Floor(xList[1]);
                        endX = (int)System.Math.Ceiling(xList[0]);
                        index1 = 1;
                        index2 = 0;
                    }

                    // The span is clipped to the row width, while colour steps keep using the
                    // unclipped endpoints.
                    int iTempX1 = startX;
                    int iTempX2 = endX;
                    if (iTempX1 < 0)
                    {
                        iTempX1 = 0;
                    }

                    if (iTempX2 > iArraySize)
                    {
                        iTempX2 = iArraySize;
                    }

                    // The per-pixel colour change is taken over the full unclipped span width.
                    double rStep = (rList[index2] - rList[index1])/(endX - startX);
                    double gStep = (gList[index2] - gList[index1])/(endX - startX);
                    double bStep = (bList[index2] - bList[index1])/(endX - startX);
                    double rCur = rList[index1] + (iTempX1 - startX)*rStep;
                    double gCur = gList[index1] + (iTempX1 - startX)*gStep;
                    double bCur = bList[index1] + (iTempX1 - startX)*bStep;

                    for (int i = iTempX1; i < iTempX2; i++)
                    {
                        rCur += rStep;
                        gCur += gStep;
                        bCur += bStep;
                        // Each 0..1 component is scaled to a byte with rounding.
                        colorSet[red] = (byte)(rCur * 255 + 0.5);
                        colorSet[green] = (byte)(gCur * 255 + 0.5);
                        colorSet[blue] = (byte)(bCur * 255 + 0.5);
                        // Writes the RGBA bytes at byte offset i * 4 of the byte row.
                        System.Buffer.BlockCopy(colorSet, 0, tmpBitmap[line], i * 4, 4);
                    }
                }
            }
        }

        #endregion Private static methods

        #endregion FreeFormShading 

        #region Whole surface methods

        /// <summary>
        /// Function-shading entry point for whole surfaces. It uses the same per-pixel evaluation
        /// as the strip overloads, but tests the surface type at run time and indexes its single
        /// flat Bitmap as line * width + i. Surfaces that are neither PdfIntRenderingSurface nor
        /// PdfByteRenderingSurface are left untouched.
        /// </summary>
        internal static void ListAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix invBaseToScalingMatrix = GetInverseMatrix(shading, matrix);
            if (invBaseToScalingMatrix == null)
            {
                return;
            }

            // get domain
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Without four Domain numbers nothing is painted, whatever the surface type.
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] args = new double[2]; // arguments for calculating colour in function

            byte[] cpoints = new byte[4]; // stores calculated colour [0-2] colour, [3] alpha
            cpoints[3] = (byte)alpha; // place alpha into position

            // Int surfaces are tried first; their pixels are packed 0xAARRGGBB ints in one flat
            // array.
            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;

            if (surface1 != null)
            {
                int[] cbColor = surface1.Bitmap;

                double[] selectionStart;

                double xs, ys;

                // start shading
                for (int line = 0; line < height; line++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        xs = i;
                        ys = line;
                        invBaseToScalingMatrix.TransformPoint(ref xs, ref ys);

                        if ((xs >= xMin) && (xs <= xMax) && (ys >= yMin) && (ys <= yMax))
                        {
                            args[0] = xs;
                            args[1] = ys;
                            selectionStart = shading.CalculateColor(args);
                            shading.ColorSpace.ConvertToRgb(selectionStart, 0, cpoints, 0, renderingIntent);

                            // set colour to bitmap
                            cbColor[line * width + i] = (alpha << 24) + (cpoints[0] << 16) + (cpoints[1] << 8) + cpoints[2];
                        }
                    }
                }

                // Returns here so the byte-surface path below handles only surfaces that are not
                // int surfaces.
                return;
            }

            PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;

            if (surface2 != null)
            {
                // Byte surfaces store four bytes per pixel, so pixel (i, line) starts at byte
                // (line * width + i) * 4. Pixel (2, 1) on a 10-wide surface starts at byte 48.
                byte[] cbColor = surface2.Bitmap;

                double[] selectionStart;

                double xs, ys;

                // start shading
                for (int line = 0; line < height; line++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        xs = i;
                        ys = line;
                        invBaseToScalingMatrix.TransformPoint(ref xs, ref ys);

                        if ((xs >= xMin) && (xs <= xMax) && (ys >= yMin) && (ys <= yMax))
                        {
                            args[0] = xs;
                            args[1] = ys;
                            selectionStart = shading.CalculateColor(args);
                            shading.ColorSpace.ConvertToRgb(selectionStart, 0, cpoints, 0, renderingIntent);

                            // set colour to bitmap
                            System.Buffer.BlockCopy(cpoints, 0, cbColor, (line * width + i) * 4, 4);
                        }
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Axial shading for whole surfaces. The surface type is resolved first to pick the flat
        /// bitmap and byte order. The table build and the per-pixel projection run only when one of
        /// the two known surface kinds was found.
        /// </summary>
        internal static void ReplacePartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainFinish = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainFinish = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            double a1 = x1 - x0;
            double a2 = y1 - y0;
            double denom = a1 * a1 + a2 * a2;

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // Declared as Array so one code path serves both int[] and byte[] bitmaps, since
            // Buffer.BlockCopy uses byte offsets for arrays of primitives.
            Array cpoints = null;
            int alpha_trans = 0;
            int red = 0;
            int green = 0;
            int blue = 0;

            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                cpoints = surface1.Bitmap;

                alpha_trans = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;

                if (surface2 != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha_trans = 3;
                    cpoints = surface2.Bitmap;
                }
            }

            // With an unrecognised surface type, cpoints stays null and nothing is painted.
            if (cpoints != null)
            {
                double[] args = new double[1];
                double[] res;
                byte[] tints = new byte[1024];
                byte[] temp = new byte[3];
                for (int i = 0; i < PartitionService.namesInitialized; i++)
                {
                    // Same 256 Domain samples as the strip overloads, stored in the byte order
                    // chosen above.
                    args[0] = (domainFinish - domainStart) * i / 256.0 + domainStart;
                    res = shading.CalculateColor(args);
                    shading.ColorSpace.ConvertToRgb(res, 0, temp, 0, renderingIntent);
                    tints[4 * i + alpha_trans] = (byte)alpha;
                    tints[4 * i + red] = temp[0];
                    tints[4 * i + green] = temp[1];
                    tints[4 * i + blue] = temp[2];
                }

                double xs, ys;
                double sPos;
                double sTemp;
                int sInt;
                for (int line = 0; line < height; line++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        xs = x;
                        ys = line;
                        invMatrix.TransformPoint(ref xs, ref ys);
                        // Projection onto the axis, s = ((p - p0) · (p1 - p0)) / |p1 - p0|²,
                        // scaled to a 0..255 index.
                        sTemp = (xs - x0) * a1 + (ys - y0) * a2;
                        sPos = sTemp / denom;
                        sInt = (int)(sPos * 255);
                        // Indices outside 0..255 are clamped only when the matching Extend flag is
                        // set; otherwise the pixel keeps its value.
                        if (sInt < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            sInt = 0;
                        }
                        else if (sInt >= PartitionService.namesInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            sInt = 255;
                        }
                        // (line * width + x) * 4 is the pixel's byte offset in either flat array,
                        // because int pixels and byte pixels both take four bytes.
                        System.Buffer.BlockCopy(tints, sInt * 4, cpoints, (line * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for whole surfaces. Coefficients and root selection match the strip
        /// overloads, and pixels are written into the flat bitmap of whichever surface kind is
        /// found.
        /// </summary>
        internal static void LoadIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0); 
            double y0 = coords.GetElementAsNumber(1); 
            double r0 = coords.GetElementAsNumber(2); 
            double x1 = coords.GetElementAsNumber(3); 
            double y1 = coords.GetElementAsNumber(4); 
            double r1 = coords.GetElementAsNumber(5); 

            double domainStart = 0; 
            double domainFinish = 1; 
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0); 
                    domainFinish = domain.GetElementAsNumber(1);
                }
            }

            // Pixel-independent leading coefficient |c1 - c0|² - (r1 - r0)² of the quadratic in s.
            double dist2 = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // The nested-circle test switches root preference to the smaller root, as in the strip
            // overloads.
            bool checkFirst = false;
            if (r0 > r1)
            {
                int dist = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < r0 - r1)
                {
                    checkFirst = true;
                }
            }

            // Bitmap and byte order are chosen by surface type; they stay null and zero for other
            // surfaces, which then receive nothing.
            Array cpoints = null;
            int alpha_trans = 0;
            int red = 0;
            int green = 0;
            int blue = 0;

            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                cpoints = surface1.Bitmap;

                alpha_trans = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;

                if (surface2 != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha_trans = 3;
                    cpoints = surface2.Bitmap;
                }
            }

            // Painting happens only for int or byte surfaces.
            if (cpoints != null)
            {
                double[] args = new double[1];
                double[] res;
                byte[] tints = new byte[1024];
                byte[] temp = new byte[3];
                for (int i = 0; i < PartitionService.namesInitialized; i++)
                {
                    args[0] = (domainFinish - domainStart)*i/256.0 + domainStart;
                    res = shading.CalculateColor(args);
                    shading.ColorSpace.ConvertToRgb(res, 0, temp, 0, renderingIntent);
                    tints[4*i + alpha_trans] = (byte) alpha;
                    tints[4*i + red] = temp[0];
                    tints[4*i + green] = temp[1];
                    tints[4*i + blue] = temp[2];
                }

                double sTemp;
                double xs, ys;
                double sPos;
                int sInt;
                for (int line = 0; line < height; line++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        xs = x;
                        ys = line;
                        invMatrix.TransformPoint(ref xs, ref ys);

                        // Per-pixel middle and constant coefficients of the quadratic.
                        sTemp = -2.0*((xs - x0)*(x1 - x0) + (ys - y0)*(y1 - y0) + r0*(r1 - r0));
                        double det2 = (xs - x0)*(xs - x0) + (ys - y0)*(ys - y0) - r0*r0;
                        double sMin;

                        if (dist2 == 0)
                        {
                            sMin = -det2/sTemp;
                        }
                        else
                        {
                            // A negative discriminant means no circle reaches the pixel.
                            double det1 = sTemp*sTemp - 4*dist2*det2;
                            if (det1 < 0)
                            {
                                continue;
                            }

                            double toSqrt = System.Math.Sqrt(det1);
                            double s1, s2;
                            // Both branches leave s1 as the smaller root, whatever the sign of
                            // dist2.
                            if (dist2 > 0)
                            {
                                s1 = (-sTemp - toSqrt)/(2.0*dist2);
                                s2 = (-sTemp + toSqrt)/(2.0*dist2);
                            }
                            else
                            {
                                s2 = (-sTemp - toSqrt)/(2.0*dist2);
                                s1 = (-sTemp + toSqrt)/(2.0*dist2);
                            }

                            // Root preference follows checkFirst, with the Extend flags allowing
                            // roots outside 0..1.
                            if (checkFirst)
                            {
                                if (s1 >= 0 || shading.Extend[0])
                                {
                                    sMin = s1;
                                }
                                else
                                {
                                    sMin = s2;
                                }
                            }
                            else
                            {
                                if (s2 <= 1.0 || shading.Extend[1])
                                {
                                    sMin = s2;
                                }
                                else
                                {
                                    sMin = s1;
                                }
                            }

                            // Circles with a negative interpolated radius are rejected.
                            if (r0 + sMin*(r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        sPos = sMin;
                        // The root is scaled onto the 256-entry table.
                        sInt = (int)(sPos*255);
                        if (sInt < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            sInt = 0;
                        }
                        if (sInt >= PartitionService.namesInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            sInt = 255;
                        }
                        // Writes the four-byte entry at the pixel's byte offset in the flat
                        // bitmap.
                        System.Buffer.BlockCopy(tints, sInt*4, cpoints, (line*width + x)*4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh for whole surfaces. Vertex handling matches the strip overloads, and
        /// triangles go to the whole-surface FillTriangle.
        /// </summary>
        internal static void DisconnectDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            TreeNodeEventArgs reader = new TreeNodeEventArgs();

            if (!reader.CloneAssembly(shading))
            {
                return;
            }

            PluginToken[] vertex = { new PluginToken(), new PluginToken(), new PluginToken() };
            while (!reader.DeployGroup)
            {
                PluginToken cbVertex = new PluginToken();
                // Each pass reads one vertex and its state from the reader.
                int vertexState = reader.AddPlugin(cbVertex, matrix, renderingIntent);
                // State 0 starts a new triangle and reads its other two corners in place.
                if (vertexState == 0)
                {
                    vertex[0] = cbVertex;
                    for (int t = 1; t < 3; t++)
                    {
                        reader.AddPlugin(vertex[t], matrix, renderingIntent);
                    }
                }
                else
                {
                    // State 1 continues as a strip, and other non-zero states continue as a fan
                    // around corner 0.
                    if (vertexState == 1)
                    {
                        vertex[0] = vertex[1];
                    }

                    vertex[1] = vertex[2];
                    vertex[2] = cbVertex;
                }

                // One triangle is painted per loop pass.
                PartitionService.FillTriangle(surface, alpha, vertex);
            }
        }

        /// <summary>
        /// Lattice mesh for whole surfaces. Rows are read and split into triangle pairs exactly as
        /// in the strip overloads.
        /// </summary>
        internal static void DisableProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int lineWeight = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row, and a count small enough that doubling it cannot
            // overflow int.
            if (lineWeight < 2 || lineWeight > int.MaxValue / 2)
            {
                return;
            }

            TreeNodeEventArgs reader = new TreeNodeEventArgs();

            if (!reader.CloneAssembly(shading))
            {
                return;
            }

            // Two rows of tokens, reused alternately.
            PluginToken[] vertex = new PluginToken[lineWeight * 2];
            for (int t = 0; t < vertex.Length; t++)
            {
                vertex[t] = new PluginToken();
            }

            // If the first row cannot be read, nothing is drawn.
            if (!reader.FindSolution(vertex, 0, lineWeight, matrix, renderingIntent))
            {
                return;
            }

            int cbLines = 0;

            while (true)
            {
                // The current and next halves swap on each pass.
                int now = cbLines * lineWeight;
                int next = (1 - cbLines) * lineWeight;

                // Painting ends at the first row that cannot be read.
                if (!reader.FindSolution(vertex, next, lineWeight, matrix, renderingIntent))
                {
                    return;
                }

                PluginToken[] vertexTemp = new PluginToken[3];
                // Each cell yields two triangles that share a diagonal.
                for (int j = 1; j < lineWeight; j++)
                {
                    vertexTemp[0] = vertex[now + j];
                    vertexTemp[1] = vertex[next + j - 1];
                    vertexTemp[2] = vertex[now + j - 1];
                    PartitionService.FillTriangle(surface, alpha, vertexTemp);

                    // second triangle
                    vertexTemp[2] = vertex[next + j];
                    // Second triangle of the cell, reusing the shared diagonal.
                    PartitionService.FillTriangle(surface, alpha, vertexTemp);
                }

                // The newly read row becomes the current row.
                cbLines = 1 - cbLines;
            }
        }

        /// <summary>
        /// Same scan conversion as the strip overloads, but the surface kind is chosen at run time
        /// and pixels are written into one flat bitmap at byte offset ((line * Width) + i) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, PluginToken[] vertices)
        {
            double minLine = vertices[0].previousGenerator;
            double maxLine = vertices[0].previousGenerator;

            for (int line = 1; line < 3; line++)
            {
                if (minLine > vertices[line].previousGenerator)
                {
                    minLine = vertices[line].previousGenerator;
                }

                if (maxLine < vertices[line].previousGenerator)
                {
                    maxLine = vertices[line].previousGenerator;
                }
            }

            if (minLine == maxLine)
            {
                return;
            }

            int startLine = (int)System.Math.Floor(minLine);
            int endLine = (int)System.Math.Ceiling(maxLine);
            if (startLine < 0)
            {
                startLine = 0;
            }

            int iArraySize = surface.Width;
            int surfaceHeight = surface.Height;
            byte[] colorSet = new byte[4];

            double[] xList = new double[3];
            double[] rList = new double[3];
            double[] gList = new double[3];
            double[] bList = new double[3];

            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha_trans = 0;

            Array tmpBitmap = null;

            // Int surfaces use B, G, R, A byte positions and byte surfaces use R, G, B, A,
            // matching the other whole-surface methods.
            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;

            if (surface1 != null)
            {
                tmpBitmap = surface1.Bitmap;

                alpha_trans = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;

                if (surface2 != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha_trans = 3;
                    tmpBitmap = surface2.Bitmap;
                }
            }

            // Alpha is written once at the position chosen for the surface kind.
            colorSet[alpha_trans] = (byte)alpha;

            // The bottom scan line is clamped to the last surface row.
            if (endLine >= surfaceHeight)
            {
                endLine = surfaceHeight - 1;
            }

            for (int line = startLine; line <= endLine; line++)
            {
                int iList = 0;
                for (int j = 0; j < 3; j++)
                {
                    PluginToken pt1 = vertices[j];
                    PluginToken pt2 = vertices[(j + 1) % 3];

                    // Collects edge crossings and their interpolated colours for this line.
                    bool check = PartitionService.IntersectScanLine(line, pt1.namesInitialized, pt1.previousGenerator, pt2.namesInitialized, pt2.previousGenerator, ref xList[iList]);
                    if (check)
                    {
                        rList[iList] = pt1.childUri + (pt2.childUri - pt1.childUri) * (line - pt1.previousGenerator) / (pt2.previousGenerator - pt1.previousGenerator);
                        gList[iList] = pt1.windowPosition + (pt2.windowPosition - pt1.windowPosition) * (line - pt1.previousGenerator) / (pt2.previousGenerator - pt1.previousGenerator);
                        bList[iList] = pt1.userDataHandle + (pt2.userDataHandle - pt1.userDataHandle) * (line - pt1.previousGenerator) / (pt2.previousGenerator - pt1.previousGenerator);
                        iList++;
                    }
                }

                // Only lines crossing exactly two edges are filled.
                if (iList == 2)
                {
                    int startX;
                    int endX;
                    int index1;
                    int index2;

                    if (xList[0] < xList[1])
                    {
                        startX = (int)System.Math.Floor(xList[0]);
                        endX = (int)System.Math.Ceiling(xList[1]);
                        index1 = 0;
                        index2 = 1;
                    }
                    else
                    {
                        startX = (int)System.Math.Floor(xList[1]);
                        endX = (int)System.Math.Ceiling(xList[0]);
                        index1 = 1;
                        index2 = 0;
                    }

                    // The span is clipped to 0..Width, with colour steps computed from the
                    // unclipped endpoints.
                    int iTempX1 = startX;
                    int iTempX2 = endX;
                    if (iTempX1 < 0)
                    {
                        iTempX1 = 0;
                    }

                    if (iTempX2 > iArraySize)
                    {
                        iTempX2 = iArraySize;
                    }

                    // The per-pixel colour change is taken across the unclipped span.
                    double rStep = (rList[index2] - rList[index1]) / (endX - startX);
                    double gStep = (gList[index2] - gList[index1]) / (endX - startX);
                    double bStep = (bList[index2] - bList[index1]) / (endX - startX);
                    double rCur = rList[index1] + (iTempX1 - startX) * rStep;
                    double gCur = gList[index1] + (iTempX1 - startX) * gStep;
                    double bCur = bList[index1] + (iTempX1 - startX) * bStep;

                    for (int i = iTempX1; i < iTempX2; i++)
                    {
                        rCur += rStep;
                        gCur += gStep;
                        bCur += bStep;
                        // Components in 0..1 are scaled to bytes with rounding.
                        colorSet[red] = (byte)(rCur * 255 + 0.5);
                        colorSet[green] = (byte)(gCur * 255 + 0.5);
                        colorSet[blue] = (byte)(bCur * 255 + 0.5);
                        // The byte offset of pixel (i, line) in the flat bitmap is valid for both
                        // int and byte surfaces, since each pixel takes four bytes.
                        System.Buffer.BlockCopy(colorSet, 0, tmpBitmap, ((line * iArraySize) + i) * 4, 4);
                    }
                }
            }
        }

        #endregion Whole surface methods
    }
}
