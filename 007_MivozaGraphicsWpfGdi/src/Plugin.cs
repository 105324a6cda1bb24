/*
 * Rasterizes PDF shading patterns into pixel buffers, in three parallel sets of methods: strip
 * surfaces whose Bitmap is an array of int rows, strip surfaces with byte rows, and
 * PdfRenderingSurface instances whose Bitmap is one flat int or byte array indexed by y * Width +
 * x. Function, axial and radial shadings visit every device pixel, map it back through the
 * inverted device matrix into shading space and pick a color; axial and radial ones take that
 * color from a 256-entry table built once per call. Free-form and lattice-form meshes are read
 * vertex by vertex from an OptionsInfo reader and drawn as Gouraud-shaded triangles by
 * FillTriangle, which relies on IntersectEdge for each scanline's span. Int pixels are written as
 * the bytes B, G, R, A so they read as 0xAARRGGBB on a little-endian machine, while byte surfaces
 * get R, G, B, A. Pixels outside the shading, or past an end that Extend does not cover, keep
 * their existing value.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Holds only static helpers and no fields, so each call allocates its own scratch arrays and
    /// tables and calls do not share state.
    /// </summary>
    internal class Plugin
    {
        /// <summary>
        /// Size of the axial and radial color tables. The pixel parameter is scaled by 255, so an
        /// in-range value lands on indices 0 to 255, and each entry occupies 4 bytes of the table
        /// array.
        /// </summary>
        internal const int ColorTableSize = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into shading space: the device matrix
        /// is inverted, then combined with the inverse of the shading dictionary's Matrix entry.
        /// When the dictionary has no Matrix array, the default-constructed PdfMatrix is used in
        /// its place.
        /// </summary>
        private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The cast yields null when Matrix is absent or is not an array, which keeps the
            // default matrix.
            PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (cosMatrix != null)
            {
                // The six array entries become the matrix components in their stored order.
                shadingMatrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
            }

            PdfMatrix result = new PdfMatrix(matrix);
            result.Invert();

            PdfMatrix shadingMatrixInverted = new PdfMatrix(shadingMatrix);
            shadingMatrixInverted.Invert();

            // The product, built with the second argument set to true, is what the
            // function-shading fills apply to each pixel before testing it against Domain.
            result.Multiply(shadingMatrixInverted, true);

            return result;
        }

        /// <summary>
        /// Finds where the horizontal line y = scanY crosses the edge from (x0, y0) to (x1, y1),
        /// writing that x into intersectX and returning true; otherwise returns false and leaves
        /// intersectX unchanged. Both end rows count as hits. For example, the edge (0, 0) to (10,
        /// 10) at scanY 5 gives x 5.
        /// </summary>
        private static bool IntersectEdge(int scanY, double x0, double y0, double x1, double y1, ref double intersectX)
        {
            // A horizontal edge is never reported, which also keeps the division below from being
            // by zero; the triangle's other two edges supply that row's span ends.
            if (y0 == y1)
            {
                return false;
            }

            // The range test runs in whichever direction the edge goes, so the order of the two
            // vertices does not matter.
            if (y0 < y1)
            {
                if (scanY < y0 || scanY > y1)
                {
                    return false;
                }
            }
            else
            {
                if (scanY < y1 || scanY > y0)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge by the fraction of its height covered, (scanY -
            // y0) / (y1 - y0).
            intersectX = x0 + (x1 - x0) * (scanY - y0) / (y1 - y0);

            return true;
        }

        /// <summary>
        /// Draws a function-based shading onto a strip surface of int rows by evaluating the
        /// shading function at every pixel. No color table is used, so the cost is one
        /// CalculateColor call per pixel, Width * Height in all.
        /// </summary>
        internal static void FillFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfMatrix shadingMatrix = GetShadingInverseMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            // Domain must hold four numbers, read as x minimum, x maximum, y minimum and y
            // maximum; without them nothing is drawn.
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain == null || cosDomain.Length < 4)
            {
                return;
            }
            double domainLeft = cosDomain.GetElementAsNumber(0);
            double domainRight = cosDomain.GetElementAsNumber(1);
            double domainBottom = cosDomain.GetElementAsNumber(2);
            double domainTop = cosDomain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] pointShading = new double[2];
            // Scratch buffer for ConvertToRgb. Only its first three bytes feed the packed pixel
            // below, because alpha is taken from trOpacity directly.
            byte[] rgb = new byte[4] { 0, 0, 0, (byte)trOpacity };
            // Each row of a strip surface is a separate array indexed by x.
            int[][] bitmap = surface.Bitmap;
            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    // The pixel's integer corner, not its centre, is mapped into shading space.
                    shadingMatrix.TransformPoint(ref pointX, ref pointY);

                    // Pixels whose shading-space point falls outside the Domain rectangle keep
                    // their existing value; the bounds are inclusive.
                    if (pointX < domainLeft || pointX > domainRight || pointY < domainBottom || pointY > domainTop)
                    {
                        continue;
                    }

                    pointShading[0] = pointX;
                    pointShading[1] = pointY;

                    // The two-element point array is reused for every pixel and carries
                    // shading-space x and y into CalculateColor.
                    double[] color = shading.CalculateColor(pointShading);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);

                    // Packs alpha, red, green and blue from the high byte down; opacity 255 with
                    // RGB (16, 32, 48) gives 0xFF102030.
                    bitmap[y][x] = (trOpacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel sampling as the int-row overload, but each pixel is stored as four bytes
        /// R, G, B, A in a byte row.
        /// </summary>
        internal static void FillFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfMatrix shadingMatrix = GetShadingInverseMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain == null || cosDomain.Length < 4)
            {
                return;
            }
            double domainLeft = cosDomain.GetElementAsNumber(0);
            double domainRight = cosDomain.GetElementAsNumber(1);
            double domainBottom = cosDomain.GetElementAsNumber(2);
            double domainTop = cosDomain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] pointShading = new double[2];
            // The alpha byte is set once here and copied along with every pixel, while
            // ConvertToRgb refreshes the first three bytes.
            byte[] rgb = new byte[4] { 0, 0, 0, (byte)trOpacity };
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    shadingMatrix.TransformPoint(ref pointX, ref pointY);

                    if (pointX < domainLeft || pointX > domainRight || pointY < domainBottom || pointY > domainTop)
                    {
                        continue;
                    }

                    pointShading[0] = pointX;
                    pointShading[1] = pointY;

                    double[] color = shading.CalculateColor(pointShading);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);

                    // Byte offset x * 4 addresses the pixel's four bytes within the row.
                    System.Buffer.BlockCopy(rgb, 0, bitmap[y], (x * 4), 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial shading on int rows by projecting each pixel onto the axis from (x1, y1)
        /// to (x2, y2), taken from Coords, and looking the result up in the color table.
        /// </summary>
        internal static void FillAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords needs four numbers; otherwise the method returns without drawing.
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }
            double x1 = cosCoords.GetElementAsNumber(0);
            double y1 = cosCoords.GetElementAsNumber(1);
            double x2 = cosCoords.GetElementAsNumber(2);
            double y2 = cosCoords.GetElementAsNumber(3);

            // Domain defaults to [0 1] and is replaced only when the array holds at least two
            // entries.
            double d0 = 0.0;
            double d1 = 1.0;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    d0 = cosDomain.GetElementAsNumber(0);
                    d1 = cosDomain.GetElementAsNumber(1);
                }
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double dx = x2 - x1;
            double dy = y2 - y1;
            // s is the squared length of the axis and normalises the projection, so the start
            // point maps to 0 and the end point to 1.
            double s = dx * dx + dy * dy;
            // Pixels are mapped back through the device matrix alone.
            PdfMatrix matrixInverted = new PdfMatrix(matrix);
            matrixInverted.Invert();

            int[][] bitmap = surface.Bitmap;

            // ColorTableSize entries of four bytes each, so every pixel's color becomes a single
            // 4-byte copy.
            byte[] up = new byte[Plugin.ColorTableSize * 4];
            byte[] rgb = new byte[3];
            double[] pointB = new double[1];
            for (int i = 0; i < Plugin.ColorTableSize; i++)
            {
                // Entry i samples the shading function at d0 + (d1 - d0) * i / 256; with Domain [0
                // 1], entry 128 samples 0.5.
                pointB[0] = (d1 - d0) * i / 256.0 + d0;
                double[] color = shading.CalculateColor(pointB);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);
                // Bytes are stored B, G, R, A, so copying them into an int yields 0xAARRGGBB on a
                // little-endian machine, the same packing the function-shading fill builds
                // arithmetically.
                up[4 * i + 3] = (byte)trOpacity;
                up[4 * i + 2] = rgb[0];
                up[4 * i + 1] = rgb[1];
                up[4 * i + 0] = rgb[2];
            }

            for (int curY = 0; curY < surfaceHeight; curY++)
            {
                for (int curX = 0; curX < surfaceWidth; curX++)
                {
                    double pointX = curX;
                    double pointY = curY;
                    matrixInverted.TransformPoint(ref pointX, ref pointY);

                    // Projection of the pixel on the axis, scaled to a table index. With Coords (0
                    // 0 100 0), the point (50, 0) gives 2500 / 10000 = 0.5, and 0.5 * 255 = 127.5
                    // truncates to 127. The cast truncates toward zero, so parameters just below 0
                    // still map to index 0 and count as inside.
                    int n = (int)(((pointX - x1) * dx + (pointY - y1) * dy) / s * 255.0);

                    // Before the start of the axis, the pixel is skipped unless Extend[0] is set,
                    // in which case it takes the first table color.
                    if (n < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        n = 0;
                    }
                    else if (n >= Plugin.ColorTableSize)
                    {
                        // Past the end of the axis, Extend[1] decides between skipping the pixel
                        // and holding the last table color.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        n = Plugin.ColorTableSize - 1;
                    }
                    // Buffer.BlockCopy counts in bytes, so offset curX * 4 in an int row is
                    // exactly the start of element curX.
                    System.Buffer.BlockCopy(up, n * 4, bitmap[curY], curX * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the axial fill; only the channel order written into the table
        /// differs.
        /// </summary>
        internal static void FillAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }
            double x1 = cosCoords.GetElementAsNumber(0);
            double y1 = cosCoords.GetElementAsNumber(1);
            double x2 = cosCoords.GetElementAsNumber(2);
            double y2 = cosCoords.GetElementAsNumber(3);

            double d0 = 0.0;
            double d1 = 1.0;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    d0 = cosDomain.GetElementAsNumber(0);
                    d1 = cosDomain.GetElementAsNumber(1);
                }
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double dx = x2 - x1;
            double dy = y2 - y1;
            double s = dx * dx + dy * dy;
            PdfMatrix matrixInverted = new PdfMatrix(matrix);
            matrixInverted.Invert();

            // Byte surfaces take their channels in R, G, B, A order.
            int rIndex = 0;
            int gIndex = 1;
            int bIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            byte[] up = new byte[Plugin.ColorTableSize * 4];
            byte[] rgb = new byte[3];
            double[] pointB = new double[1];
            for (int i = 0; i < Plugin.ColorTableSize; i++)
            {
                pointB[0] = (d1 - d0) * i / 256.0 + d0;
                double[] color = shading.CalculateColor(pointB);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);
                up[4 * i + alphaIndex] = (byte)trOpacity;
                up[4 * i + rIndex] = rgb[0];
                up[4 * i + gIndex] = rgb[1];
                up[4 * i + bIndex] = rgb[2];
            }

            for (int curY = 0; curY < surfaceHeight; curY++)
            {
                for (int curX = 0; curX < surfaceWidth; curX++)
                {
                    double pointX = curX;
                    double pointY = curY;
                    matrixInverted.TransformPoint(ref pointX, ref pointY);

                    // Same index formula as the int-row version; any value from 256 upward falls
                    // into the Extend[1] branch.
                    int n = (int)(((pointX - x1) * dx + (pointY - y1) * dy) / s * 255.0);

                    if (n < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        n = 0;
                    }
                    else if (n >= Plugin.ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        n = Plugin.ColorTableSize - 1;
                    }
                    // Copies the four table bytes straight into the pixel's R, G, B, A slots.
                    System.Buffer.BlockCopy(up, n * 4, bitmap[curY], curX * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial shading on int rows. For each pixel it solves for the parameter s of the
        /// circle whose centre is c1 + s * (c2 - c1) and whose radius is r1 + s * (r2 - r1) that
        /// passes through the pixel, picks one root, and looks s up in the color table.
        /// </summary>
        internal static void FillRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply x1, y1, r1, x2, y2 and r2, in that order.
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }
            double x1 = cosCoords.GetElementAsNumber(0);
            double y1 = cosCoords.GetElementAsNumber(1);
            double r1 = cosCoords.GetElementAsNumber(2);
            double x2 = cosCoords.GetElementAsNumber(3);
            double y2 = cosCoords.GetElementAsNumber(4);
            double r2 = cosCoords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient a = |c2 - c1|^2 - (r2 - r1)^2 of a s^2 + b2 s + c = 0. It
            // depends only on Coords, so it is computed once. It is zero when the centre distance
            // equals the radius difference, which makes the equation linear.
            double fraction = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix matrixInverted = new PdfMatrix(matrix);
            matrixInverted.Invert();

            // b1 is true when the first circle strictly contains the second, meaning r1 > r2 and
            // the centre distance is less than r1 - r2. The distance is truncated to a whole
            // number before the comparison. In that case the smaller root is preferred below.
            bool b1 = false;
            if (r1 > r2)
            {
                double distance = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
                if (distance < r1 - r2)
                {
                    b1 = true;
                }
            }

            // Int surfaces get B, G, R, A byte order, written here through named channel offsets.
            int rIndex = 2;
            int gIndex = 1;
            int bIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] pointB = new double[1];
            byte[] up = new byte[Plugin.ColorTableSize * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < Plugin.ColorTableSize; i++)
            {
                // Table entries sample Domain [t0 t1] in the same way as the axial table.
                pointB[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(pointB);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);
                up[4 * i + alphaIndex] = (byte)trOpacity;
                up[4 * i + rIndex] = rgb[0];
                up[4 * i + gIndex] = rgb[1];
                up[4 * i + bIndex] = rgb[2];
            }

            for (int curY = 0; curY < surfaceHeight; curY++)
            {
                for (int curX = 0; curX < surfaceWidth; curX++)
                {
                    double pointX = curX;
                    double pointY = curY;
                    matrixInverted.TransformPoint(ref pointX, ref pointY);

                    // Linear coefficient -2 * ((p - c1) . (c2 - c1) + r1 * (r2 - r1)) for the
                    // pixel p.
                    double b2 = -2.0 * ((pointX - x1) * (x2 - x1) + (pointY - y1) * (y2 - y1) + r1 * (r2 - r1));
                    // Constant term |p - c1|^2 - r1^2, which is negative when p lies inside the
                    // first circle.
                    double c = (pointX - x1) * (pointX - x1) + (pointY - y1) * (pointY - y1) - r1 * r1;
                    double n;

                    // With a zero quadratic term there is a single root, -c / b2.
                    if (fraction == 0.0)
                    {
                        n = -c / b2;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so the pixel stays untouched.
                        double d = b2 * b2 - 4 * fraction * c;
                        if (d < 0.0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(d);
                        double s0, s1;
                        // For a positive a the minus-root is the smaller one. Dividing by a
                        // negative a reverses that order, so the assignments are swapped to keep
                        // s0 <= s1 in both cases.
                        if (fraction > 0.0)
                        {
                            s0 = (-b2 - sqrt) / (2 * fraction);
                            s1 = (-b2 + sqrt) / (2 * fraction);
                        }
                        else
                        {
                            s1 = (-b2 - sqrt) / (2 * fraction);
                            s0 = (-b2 + sqrt) / (2 * fraction);
                        }

                        // When the first circle contains the second, the smaller root is taken if
                        // it is not before the start or if the start is extended; otherwise the
                        // larger root is used.
                        if (b1)
                        {
                            if (s0 >= 0.0 || shading.Extend[0])
                            {
                                n = s0;
                            }
                            else
                            {
                                n = s1;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root wins as long as it is not past the end or
                            // the end is extended; if it is past an unextended end, the smaller
                            // root is tried.
                            if (s1 <= 1.0 || shading.Extend[1])
                            {
                                n = s1;
                            }
                            else
                            {
                                n = s0;
                            }
                        }

                        // A root whose circle would have a negative radius is rejected, leaving
                        // the pixel unchanged.
                        if (r1 + n * (r2 - r1) < 0.0)
                        {
                            continue;
                        }
                    }

                    // Worked example: Coords (0 0 0 0 0 100) gives a = -10000. Pixel (50, 0) gives
                    // b2 = 0 and c = 2500, so d = 1e8, s1 = 0.5 and s0 = -0.5. The result is n =
                    // 0.5 and index 127.
                    int nw = (int)(n * 255.0);

                    // Indices outside the table are dropped or clamped according to the Extend
                    // flags, as in the axial fill.
                    if (nw < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        nw = 0;
                    }
                    if (nw >= Plugin.ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        nw = Plugin.ColorTableSize - 1;
                    }
                    // The four table bytes land on the pixel at byte offset curX * 4 of the row.
                    System.Buffer.BlockCopy(up, nw * 4, bitmap[curY], curX * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the radial fill; the root selection is identical and only the
        /// table's channel order differs.
        /// </summary>
        internal static void FillRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }
            double x1 = cosCoords.GetElementAsNumber(0);
            double y1 = cosCoords.GetElementAsNumber(1);
            double r1 = cosCoords.GetElementAsNumber(2);
            double x2 = cosCoords.GetElementAsNumber(3);
            double y2 = cosCoords.GetElementAsNumber(4);
            double r2 = cosCoords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }

            double fraction = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix matrixInverted = new PdfMatrix(matrix);
            matrixInverted.Invert();

            bool b1 = false;
            if (r1 > r2)
            {
                double distance = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
                if (distance < r1 - r2)
                {
                    b1 = true;
                }
            }

            // R, G, B, A positions for byte rows.
            int rIndex = 0;
            int gIndex = 1;
            int bIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] pointB = new double[1];
            byte[] up = new byte[Plugin.ColorTableSize * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < Plugin.ColorTableSize; i++)
            {
                pointB[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(pointB);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);
                up[4 * i + alphaIndex] = (byte)trOpacity;
                up[4 * i + rIndex] = rgb[0];
                up[4 * i + gIndex] = rgb[1];
                up[4 * i + bIndex] = rgb[2];
            }

            for (int curY = 0; curY < surfaceHeight; curY++)
            {
                for (int curX = 0; curX < surfaceWidth; curX++)
                {
                    double pointX = curX;
                    double pointY = curY;
                    matrixInverted.TransformPoint(ref pointX, ref pointY);

                    double b2 = -2.0 * ((pointX - x1) * (x2 - x1) + (pointY - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (pointX - x1) * (pointX - x1) + (pointY - y1) * (pointY - y1) - r1 * r1;
                    double n;

                    if (fraction == 0.0)
                    {
                        n = -c / b2;
                    }
                    else
                    {
                        double d = b2 * b2 - 4 * fraction * c;
                        if (d < 0.0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(d);
                        double s0, s1;
                        if (fraction > 0.0)
                        {
                            s0 = (-b2 - sqrt) / (2 * fraction);
                            s1 = (-b2 + sqrt) / (2 * fraction);
                        }
                        else
                        {
                            s1 = (-b2 - sqrt) / (2 * fraction);
                            s0 = (-b2 + sqrt) / (2 * fraction);
                        }

                        if (b1)
                        {
                            if (s0 >= 0.0 || shading.Extend[0])
                            {
                                n = s0;
                            }
                            else
                            {
                                n = s1;
                            }
                        }
                        else
                        {
                            if (s1 <= 1.0 || shading.Extend[1])
                            {
                                n = s1;
                            }
                            else
                            {
                                n = s0;
                            }
                        }

                        // The radius check applies only in the quadratic case; the linear root is
                        // not tested against it.
                        if (r1 + n * (r2 - r1) < 0.0)
                        {
                            continue;
                        }
                    }

                    // Parameter to index: 0.25 gives 63 and 1.0 gives 255, the last entry.
                    int nw = (int)(n * 255.0);

                    if (nw < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        nw = 0;
                    }
                    if (nw >= Plugin.ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        nw = Plugin.ColorTableSize - 1;
                    }
                    // Copies the chosen table entry into the byte row at the pixel's offset.
                    System.Buffer.BlockCopy(up, nw * 4, bitmap[curY], curX * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. The reader hands out vertices, given matrix and ratio
        /// for each, together with a code saying how each vertex forms a triangle with earlier
        /// ones. Each resulting triangle is filled immediately.
        /// </summary>
        internal static void FillFreeFormShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            // CloseActivity(shading) must succeed before any vertex is read; if it fails, nothing
            // is drawn.
            OptionsInfo reader = new OptionsInfo();
            if (!reader.CloseActivity(shading))
            {
                return;
            }

            // Sliding window holding the three corners of the current triangle.
            MenuItemSite[] triangles = new MenuItemSite[] { new MenuItemSite(), new MenuItemSite(), new MenuItemSite() };
            // Reading continues until the reader's EnablePath becomes true.
            while (!reader.EnablePath)
            {
                MenuItemSite vertex = new MenuItemSite();
                int type = reader.BatchBuildServer(vertex, matrix, ratio);
                // Code 0 starts a new triangle: this vertex plus the next two, which are read into
                // the objects already in slots 1 and 2, overwriting them in place.
                if (type == 0)
                {
                    triangles[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.BatchBuildServer(triangles[i], matrix, ratio);
                    }
                }
                else
                {
                    // Code 1 keeps the last two corners (B, C, new), and any other nonzero code
                    // keeps the first and last (A, C, new). For A, B, C followed by D, code 1
                    // gives B, C, D and code 2 gives A, C, D.
                    if (type == 1)
                    {
                        triangles[0] = triangles[1];
                    }
                    triangles[1] = triangles[2];
                    triangles[2] = vertex;
                }
                // Every vertex read produces exactly one triangle fill.
                FillTriangle(surface, trOpacity, triangles);
            }
        }

        /// <summary>
        /// Same mesh walk as the int-row version, filling into byte rows.
        /// </summary>
        internal static void FillFreeFormShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            OptionsInfo reader = new OptionsInfo();
            if (!reader.CloseActivity(shading))
            {
                return;
            }

            MenuItemSite[] triangles = new MenuItemSite[] { new MenuItemSite(), new MenuItemSite(), new MenuItemSite() };
            while (!reader.EnablePath)
            {
                MenuItemSite vertex = new MenuItemSite();
                int type = reader.BatchBuildServer(vertex, matrix, ratio);
                if (type == 0)
                {
                    triangles[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.BatchBuildServer(triangles[i], matrix, ratio);
                    }
                }
                else
                {
                    if (type == 1)
                    {
                        triangles[0] = triangles[1];
                    }
                    triangles[1] = triangles[2];
                    triangles[2] = vertex;
                }
                FillTriangle(surface, trOpacity, triangles);
            }
        }

        /// <summary>
        /// Draws a lattice-form mesh. Vertices arrive one row of k at a time, and each pair of
        /// consecutive rows is split into k - 1 cells of two triangles each.
        /// </summary>
        internal static void FillLatticeFormShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            // VerticesPerRow defaults to 0 when missing, which the range check below rejects.
            int k = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            // At least two vertices per row are needed to form a cell; the upper bound keeps k * 2
            // from overflowing int.
            if (k < 2 || k > int.MaxValue / 2)
            {
                return;
            }

            OptionsInfo reader = new OptionsInfo();
            if (!reader.CloseActivity(shading))
            {
                return;
            }

            // Two rows of k slots, indices 0 to k - 1 and k to 2k - 1, used alternately as
            // previous and current row so that no vertex is ever copied.
            MenuItemSite[] triangles = new MenuItemSite[k * 2];
            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = new MenuItemSite();
            }
            
            // The first row is read into the lower half; if that read fails, nothing is drawn.
            if (!reader.JoinConfig(triangles, 0, k, matrix, ratio))
            {
                return;
            }

            int curr = 0;
            // The loop ends only when JoinConfig fails to read another row.
            while (true)
            {
                // cur1 is the start of the previous row and cur2 the start of the row being read.
                // With k = 3, the first pass has cur1 = 0 and cur2 = 3, and the next has cur1 = 3
                // and cur2 = 0.
                int cur1 = curr * k;
                int cur2 = (1 - curr) * k;
                if (!reader.JoinConfig(triangles, cur2, k, matrix, ratio))
                {
                    return;
                }

                MenuItemSite[] patch = new MenuItemSite[3];
                for (int i = 1; i < k; i++)
                {
                    // First triangle of cell i: previous row i, current row i - 1, previous row i
                    // - 1.
                    patch[0] = triangles[cur1 + i];
                    patch[1] = triangles[cur2 + i - 1];
                    patch[2] = triangles[cur1 + i - 1];

                    FillTriangle(surface, trOpacity, patch);

                    // The second triangle keeps the first two corners and swaps in current row i,
                    // so both triangles share the diagonal from previous row i to current row i -
                    // 1.
                    patch[2] = triangles[cur2 + i];

                    FillTriangle(surface, trOpacity, patch);
                }

                // The row just read becomes the previous row for the next pass.
                curr = 1 - curr;
            }
        }

        /// <summary>
        /// Byte-row counterpart of the lattice fill; the row bookkeeping is the same.
        /// </summary>
        internal static void FillLatticeFormShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            int k = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (k < 2 || k > int.MaxValue / 2)
            {
                return;
            }

            OptionsInfo reader = new OptionsInfo();
            if (!reader.CloseActivity(shading))
            {
                return;
            }

            MenuItemSite[] triangles = new MenuItemSite[k * 2];
            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = new MenuItemSite();
            }
            
            if (!reader.JoinConfig(triangles, 0, k, matrix, ratio))
            {
                return;
            }

            int curr = 0;
            while (true)
            {
                int cur1 = curr * k;
                int cur2 = (1 - curr) * k;
                if (!reader.JoinConfig(triangles, cur2, k, matrix, ratio))
                {
                    return;
                }

                // A three-slot array per pass that only holds references into the two-row buffer.
                MenuItemSite[] patch = new MenuItemSite[3];
                for (int i = 1; i < k; i++)
                {
                    patch[0] = triangles[cur1 + i];
                    patch[1] = triangles[cur2 + i - 1];
                    patch[2] = triangles[cur1 + i - 1];

                    FillTriangle(surface, trOpacity, patch);

                    patch[2] = triangles[cur2 + i];

                    FillTriangle(surface, trOpacity, patch);
                }

                curr = 1 - curr;
            }
        }

        /// <summary>
        /// Fills one triangle with Gouraud shading. For each scanline it finds where the edges
        /// cross, interpolates three color components along those edges, then steps linearly across
        /// the span. Vertex fields are used as follows: urlList is x, colorHeader is y, and
        /// propStoreAvailable, nodeCount and activeVersion are red, green and blue, each scaled by
        /// 255 into a byte.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int trOpacity, MenuItemSite[] triangle)
        {
            // The vertical extent of the triangle decides which scanlines are visited.
            double yMin = triangle[0].colorHeader;
            double yMax = triangle[0].colorHeader;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].colorHeader)
                {
                    yMin = triangle[i].colorHeader;
                }
                if (yMax < triangle[i].colorHeader)
                {
                    yMax = triangle[i].colorHeader;
                }
            }

            // A triangle with no height covers no scanline and is skipped.
            if (yMin == yMax)
            {
                return;
            }

            // The range is widened to whole rows, floor at the top and ceiling at the bottom, so y
            // 2.3 to 7.6 visits rows 2 to 8; the top is also clamped at 0.
            int yMinI = (int)Math.Floor(yMin);
            int yMaxI = (int)Math.Ceiling(yMax);
            if (yMinI < 0)
            {
                yMinI = 0;
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] rgbk = new byte[4];
            // Three crossing slots are needed because a row can meet all three edges, even though
            // only rows with exactly two crossings are drawn.
            double[] x = new double[3];
            double[] color0 = new double[3];
            double[] color1 = new double[3];
            double[] color2 = new double[3];

            // B, G, R, A byte positions for int pixels.
            int r = 2;
            int gIndex = 1;
            int b = 0;
            int kIfOpacity = 3;
            int[][] bitmap = surface.Bitmap;
            // Alpha is constant across the triangle, so it is written once.
            rgbk[kIfOpacity] = (byte)trOpacity;

            // Clamping the bottom row to Height - 1 keeps every visited row inside the surface.
            if (yMaxI >= surfaceHeight)
            {
                yMaxI = surfaceHeight - 1;
            }

            for (int curY = yMinI; curY <= yMaxI; curY++)
            {
                // cesNum counts the edges crossing this row and also indexes the slot the next
                // crossing is written to.
                int cesNum = 0;
                for (int i = 0; i < 3; i++)
                {
                    MenuItemSite triangle1 = triangle[i];
                    MenuItemSite triangle2 = triangle[(i + 1) % 3];
                    // Edges are taken in vertex order 0-1, 1-2, 2-0.
                    if (IntersectEdge(curY, triangle1.urlList, triangle1.colorHeader, triangle2.urlList, triangle2.colorHeader, ref x[cesNum]))
                    {
                        // Each component is interpolated along the edge by the same fraction of
                        // the edge's height used for x.
                        color0[cesNum] = triangle1.propStoreAvailable + (triangle2.propStoreAvailable - triangle1.propStoreAvailable) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        color1[cesNum] = triangle1.nodeCount + (triangle2.nodeCount - triangle1.nodeCount) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        color2[cesNum] = triangle1.activeVersion + (triangle2.activeVersion - triangle1.activeVersion) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        cesNum++;
                    }
                }

                // Only rows with exactly two crossings are filled. A row through the middle vertex
                // meets three edges, because both edges at that vertex include it, and is skipped.
                // A row through the top or bottom vertex meets two edges at the same x.
                if (cesNum != 2)
                {
                    continue;
                }

                int point;
                int point1;
                int xOne, xTwo;
                // Crossings are ordered left to right; xOne and xTwo record which color set
                // belongs to each end.
                if (x[0] < x[1])
                {
                    // The span is widened outward to whole pixels, so x 3.4 to 8.2 gives point 3
                    // and point1 9.
                    point = (int)Math.Floor(x[0]);
                    point1 = (int)Math.Ceiling(x[1]);
                    xOne = 0;
                    xTwo = 1;
                }
                else
                {
                    point = (int)Math.Floor(x[1]);
                    point1 = (int)Math.Ceiling(x[0]);
                    xOne = 1;
                    xTwo = 0;
                }

                int pointLeft = point;
                int point1Right = point1;
                // Clamping works on copies, so the unclamped point and point1 still define the
                // gradient and colors stay aligned with the true edges.
                if (pointLeft < 0)
                {
                    pointLeft = 0;
                }
                if (point1Right > surfaceWidth)
                {
                    point1Right = surfaceWidth;
                }

                // Per-pixel color step across the full, unclamped span.
                double value0 = (color0[xTwo] - color0[xOne]) / (point1 - point);
                double value1 = (color1[xTwo] - color1[xOne]) / (point1 - point);
                double value2 = (color2[xTwo] - color2[xOne]) / (point1 - point);
                // The start value is advanced by the number of pixels cut off on the left; with
                // point -10 and pointLeft 0, it moves ten steps.
                double colorCorrect = color0[xOne] + (pointLeft - point) * value0;
                double r1Correct = color1[xOne] + (pointLeft - point) * value1;
                double g2Correct = color2[xOne] + (pointLeft - point) * value2;

                // Pixels from pointLeft up to, but not including, point1Right are written.
                for (int curX = pointLeft; curX < point1Right; curX++)
                {
                    // The step is added before the write, so the first pixel gets the start value
                    // plus one step.
                    colorCorrect += value0;
                    r1Correct += value1;
                    g2Correct += value2;
                    // Each component is scaled to 0..255 and rounded by adding 0.5 before the byte
                    // cast; 0.5 gives 128.
                    rgbk[r] = (byte)(colorCorrect * 255 + 0.5);
                    rgbk[gIndex] = (byte)(r1Correct * 255 + 0.5);
                    rgbk[b] = (byte)(g2Correct * 255 + 0.5);

                    System.Buffer.BlockCopy(rgbk, 0, bitmap[curY], curX * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same scanline fill as the int-row version, writing R, G, B, A bytes into byte rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int trOpacity, MenuItemSite[] triangle)
        {
            double yMin = triangle[0].colorHeader;
            double yMax = triangle[0].colorHeader;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].colorHeader)
                {
                    yMin = triangle[i].colorHeader;
                }
                if (yMax < triangle[i].colorHeader)
                {
                    yMax = triangle[i].colorHeader;
                }
            }

            if (yMin == yMax)
            {
                return;
            }

            int yMinI = (int)Math.Floor(yMin);
            int yMaxI = (int)Math.Ceiling(yMax);
            if (yMinI < 0)
            {
                yMinI = 0;
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] rgbk = new byte[4];
            double[] x = new double[3];
            double[] color0 = new double[3];
            double[] color1 = new double[3];
            double[] color2 = new double[3];

            // R, G, B, A positions for byte pixels.
            int r = 0;
            int gIndex = 1;
            int b = 2;
            int kIfOpacity = 3;
            byte[][] bitmap = surface.Bitmap;
            rgbk[kIfOpacity] = (byte)trOpacity;

            if (yMaxI >= surfaceHeight)
            {
                yMaxI = surfaceHeight - 1;
            }

            for (int curY = yMinI; curY <= yMaxI; curY++)
            {
                int cesNum = 0;
                for (int i = 0; i < 3; i++)
                {
                    MenuItemSite triangle1 = triangle[i];
                    MenuItemSite triangle2 = triangle[(i + 1) % 3];
                    if (IntersectEdge(curY, triangle1.urlList, triangle1.colorHeader, triangle2.urlList, triangle2.colorHeader, ref x[cesNum]))
                    {
                        color0[cesNum] = triangle1.propStoreAvailable + (triangle2.propStoreAvailable - triangle1.propStoreAvailable) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        color1[cesNum] = triangle1.nodeCount + (triangle2.nodeCount - triangle1.nodeCount) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        color2[cesNum] = triangle1.activeVersion + (triangle2.activeVersion - triangle1.activeVersion) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        cesNum++;
                    }
                }

                if (cesNum != 2)
                {
                    continue;
                }

                int point;
                int point1;
                int xOne, xTwo;
                if (x[0] < x[1])
                {
                    point = (int)Math.Floor(x[0]);
                    point1 = (int)Math.Ceiling(x[1]);
                    xOne = 0;
                    xTwo = 1;
                }
                else
                {
                    point = (int)Math.Floor(x[1]);
                    point1 = (int)Math.Ceiling(x[0]);
                    xOne = 1;
                    xTwo = 0;
                }

                int pointLeft = point;
                int point1Right = point1;
                if (pointLeft < 0)
                {
                    pointLeft = 0;
                }
                if (point1Right > surfaceWidth)
                {
                    point1Right = surfaceWidth;
                }

                double value0 = (color0[xTwo] - color0[xOne]) / (point1 - point);
                double value1 = (color1[xTwo] - color1[xOne]) / (point1 - point);
                double value2 = (color2[xTwo] - color2[xOne]) / (point1 - point);
                double colorCorrect = color0[xOne] + (pointLeft - point) * value0;
                double r1Correct = color1[xOne] + (pointLeft - point) * value1;
                double g2Correct = color2[xOne] + (pointLeft - point) * value2;

                for (int curX = pointLeft; curX < point1Right; curX++)
                {
                    colorCorrect += value0;
                    r1Correct += value1;
                    g2Correct += value2;
                    rgbk[r] = (byte)(colorCorrect * 255 + 0.5);
                    rgbk[gIndex] = (byte)(r1Correct * 255 + 0.5);
                    rgbk[b] = (byte)(g2Correct * 255 + 0.5);

                    // Byte offset curX * 4 is where the pixel starts in its row.
                    System.Buffer.BlockCopy(rgbk, 0, bitmap[curY], curX * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-shading fill for a PdfRenderingSurface whose Bitmap is one flat array. It
        /// dispatches on the concrete surface type, and a surface that is neither a
        /// PdfIntRenderingSurface nor a PdfByteRenderingSurface is left untouched.
        /// </summary>
        internal static void FillFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfMatrix shadingMatrix = GetShadingInverseMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain == null || cosDomain.Length < 4)
            {
                return;
            }
            double domainLeft = cosDomain.GetElementAsNumber(0);
            double domainRight = cosDomain.GetElementAsNumber(1);
            double domainBottom = cosDomain.GetElementAsNumber(2);
            double domainTop = cosDomain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] pointShading = new double[2];
            byte[] rgb = new byte[4] { 0, 0, 0, (byte)trOpacity };

            PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                int[] bitmap = intBitmap.Bitmap;
                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double pointX = x;
                        double pointY = y;
                        shadingMatrix.TransformPoint(ref pointX, ref pointY);

                        if (pointX < domainLeft || pointX > domainRight || pointY < domainBottom || pointY > domainTop)
                        {
                            continue;
                        }

                        pointShading[0] = pointX;
                        pointShading[1] = pointY;

                        double[] color = shading.CalculateColor(pointShading);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);

                        // Rows are laid end to end, so pixel (x, y) is element y * Width + x.
                        bitmap[y * surfaceWidth + x] = (trOpacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    byte[] bitmap = byteBitmap.Bitmap;
                    for (int y = 0; y < surfaceHeight; y++)
                    {
                        for (int x = 0; x < surfaceWidth; x++)
                        {
                            double pointX = x;
                            double pointY = y;
                            shadingMatrix.TransformPoint(ref pointX, ref pointY);

                            if (pointX < domainLeft || pointX > domainRight || pointY < domainBottom || pointY > domainTop)
                            {
                                continue;
                            }

                            pointShading[0] = pointX;
                            pointShading[1] = pointY;

                            double[] color = shading.CalculateColor(pointShading);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);

                            // The same pixel expressed as a byte offset is (y * Width + x) * 4.
                            System.Buffer.BlockCopy(rgb, 0, bitmap, (y * surfaceWidth + x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill for a flat-bitmap surface. Channel offsets are chosen from the surface type,
        /// so one table and one loop serve both int and byte bitmaps.
        /// </summary>
        internal static void FillAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }
            double x1 = cosCoords.GetElementAsNumber(0);
            double y1 = cosCoords.GetElementAsNumber(1);
            double x2 = cosCoords.GetElementAsNumber(2);
            double y2 = cosCoords.GetElementAsNumber(3);

            double d0 = 0.0;
            double d1 = 1.0;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    d0 = cosDomain.GetElementAsNumber(0);
                    d1 = cosDomain.GetElementAsNumber(1);
                }
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double dx = x2 - x1;
            double dy = y2 - y1;
            double s = dx * dx + dy * dy;
            PdfMatrix matrixInverted = new PdfMatrix(matrix);
            matrixInverted.Invert();

            // Held as System.Array because Buffer.BlockCopy accepts either int[] or byte[] and
            // addresses both by byte offset.
            System.Array bitmap = null;
            int rOff = 0, gOff = 0, bOff = 0, kOff = 0;

            PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                // Int bitmaps store B, G, R, A in memory.
                kOff = 3; rOff = 2; gOff = 1; bOff = 0;
            }
            else
            {
                PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    // Byte bitmaps store R, G, B, A.
                    rOff = 0; gOff = 1; bOff = 2; kOff = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            // An unsupported surface type leaves bitmap null, and neither the table nor any pixel
            // is produced.
            if (bitmap != null)
            {
                double[] pointB = new double[1];
                byte[] up = new byte[Plugin.ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int i = 0; i < Plugin.ColorTableSize; i++)
                {
                    pointB[0] = (d1 - d0) * i / 256.0 + d0;
                    double[] color = shading.CalculateColor(pointB);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);
                    up[4 * i + kOff] = (byte)trOpacity;
                    up[4 * i + rOff] = rgb[0];
                    up[4 * i + gOff] = rgb[1];
                    up[4 * i + bOff] = rgb[2];
                }

                for (int curY = 0; curY < surfaceHeight; curY++)
                {
                    for (int curX = 0; curX < surfaceWidth; curX++)
                    {
                        double pointX = curX;
                        double pointY = curY;
                        matrixInverted.TransformPoint(ref pointX, ref pointY);

                        int n = (int)(((pointX - x1) * dx + (pointY - y1) * dy) / s * 255.0);

                        if (n < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            n = 0;
                        }
                        else if (n >= Plugin.ColorTableSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            n = Plugin.ColorTableSize - 1;
                        }
                        // Byte offset of the pixel in the flat array, (curY * Width + curX) * 4,
                        // valid for int[] and byte[] alike.
                        System.Buffer.BlockCopy(up, n * 4, bitmap, (curY * surfaceWidth + curX) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a flat-bitmap surface, using the same quadratic solve and root choice as
        /// the strip versions, with channel offsets picked from the surface type.
        /// </summary>
        internal static void FillRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }
            double x1 = cosCoords.GetElementAsNumber(0);
            double y1 = cosCoords.GetElementAsNumber(1);
            double r1 = cosCoords.GetElementAsNumber(2);
            double x2 = cosCoords.GetElementAsNumber(3);
            double y2 = cosCoords.GetElementAsNumber(4);
            double r2 = cosCoords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }

            double fraction = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix matrixInverted = new PdfMatrix(matrix);
            matrixInverted.Invert();

            bool b1 = false;
            if (r1 > r2)
            {
                double b = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
                if (b < r1 - r2)
                {
                    b1 = true;
                }
            }

            System.Array bitmap = null;
            int rOff = 0, gOff = 0, bOff = 0, kOff = 0;

            PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                kOff = 3; rOff = 2; gOff = 1; bOff = 0;
            }
            else
            {
                PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    rOff = 0; gOff = 1; bOff = 2; kOff = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] pointB = new double[1];
                byte[] up = new byte[Plugin.ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int i = 0; i < Plugin.ColorTableSize; i++)
                {
                    pointB[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(pointB);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, ratio);
                    // Alpha goes into whichever slot the surface type selected, so the table
                    // matches the bitmap's layout.
                    up[4 * i + kOff] = (byte)trOpacity;
                    up[4 * i + rOff] = rgb[0];
                    up[4 * i + gOff] = rgb[1];
                    up[4 * i + bOff] = rgb[2];
                }

                for (int curY = 0; curY < surfaceHeight; curY++)
                {
                    for (int curX = 0; curX < surfaceWidth; curX++)
                    {
                        double pointX = curX;
                        double pointY = curY;
                        matrixInverted.TransformPoint(ref pointX, ref pointY);

                        double b2 = -2.0 * ((pointX - x1) * (x2 - x1) + (pointY - y1) * (y2 - y1) + r1 * (r2 - r1));
                        double c = (pointX - x1) * (pointX - x1) + (pointY - y1) * (pointY - y1) - r1 * r1;
                        double n;

                        if (fraction == 0.0)
                        {
                            n = -c / b2;
                        }
                        else
                        {
                            double d = b2 * b2 - 4 * fraction * c;
                            if (d < 0.0)
                            {
                                continue;
                            }

                            double sqrt = Math.Sqrt(d);
                            double s0, s1;
                            if (fraction > 0.0)
                            {
                                s0 = (-b2 - sqrt) / (2 * fraction);
                                s1 = (-b2 + sqrt) / (2 * fraction);
                            }
                            else
                            {
                                s1 = (-b2 - sqrt) / (2 * fraction);
                                s0 = (-b2 + sqrt) / (2 * fraction);
                            }

                            if (b1)
                            {
                                if (s0 >= 0.0 || shading.Extend[0])
                                {
                                    n = s0;
                                }
                                else
                                {
                                    n = s1;
                                }
                            }
                            else
                            {
                                if (s1 <= 1.0 || shading.Extend[1])
                                {
                                    n = s1;
                                }
                                else
                                {
                                    n = s0;
                                }
                            }

                            if (r1 + n * (r2 - r1) < 0.0)
                            {
                                continue;
                            }
                        }

                        // The chosen parameter is scaled to a table index exactly as in the strip
                        // versions.
                        int nw = (int)(n * 255.0);

                        if (nw < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            nw = 0;
                        }
                        if (nw >= Plugin.ColorTableSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            nw = Plugin.ColorTableSize - 1;
                        }
                        // Flat-array byte offset of the pixel, shared by both bitmap types.
                        System.Buffer.BlockCopy(up, nw * 4, bitmap, (curY * surfaceWidth + curX) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh walk for a flat-bitmap surface; the three-vertex window logic matches the
        /// strip versions.
        /// </summary>
        internal static void FillFreeFormShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            OptionsInfo reader = new OptionsInfo();
            if (!reader.CloseActivity(shading))
            {
                return;
            }

            MenuItemSite[] triangles = new MenuItemSite[] { new MenuItemSite(), new MenuItemSite(), new MenuItemSite() };
            while (!reader.EnablePath)
            {
                MenuItemSite vertex = new MenuItemSite();
                int type = reader.BatchBuildServer(vertex, matrix, ratio);
                if (type == 0)
                {
                    triangles[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.BatchBuildServer(triangles[i], matrix, ratio);
                    }
                }
                else
                {
                    if (type == 1)
                    {
                        triangles[0] = triangles[1];
                    }
                    triangles[1] = triangles[2];
                    triangles[2] = vertex;
                }
                // FillTriangle resolves the surface type again for every triangle.
                FillTriangle(surface, trOpacity, triangles);
            }
        }

        /// <summary>
        /// Lattice walk for a flat-bitmap surface, alternating the two halves of a 2k vertex buffer
        /// as rows arrive.
        /// </summary>
        internal static void FillLatticeFormShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int trOpacity, int ratio)
        {
            int k = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (k < 2 || k > int.MaxValue / 2)
            {
                return;
            }

            OptionsInfo reader = new OptionsInfo();
            if (!reader.CloseActivity(shading))
            {
                return;
            }

            MenuItemSite[] triangles = new MenuItemSite[k * 2];
            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = new MenuItemSite();
            }

            if (!reader.JoinConfig(triangles, 0, k, matrix, ratio))
            {
                return;
            }

            int curr = 0;
            while (true)
            {
                int cur1 = curr * k;
                int cur2 = (1 - curr) * k;
                if (!reader.JoinConfig(triangles, cur2, k, matrix, ratio))
                {
                    return;
                }

                MenuItemSite[] patch = new MenuItemSite[3];
                // k vertices per row give k - 1 cells and 2(k - 1) triangles per pair of rows; k =
                // 4 gives 6.
                for (int i = 1; i < k; i++)
                {
                    patch[0] = triangles[cur1 + i];
                    patch[1] = triangles[cur2 + i - 1];
                    patch[2] = triangles[cur1 + i - 1];

                    FillTriangle(surface, trOpacity, patch);

                    patch[2] = triangles[cur2 + i];

                    FillTriangle(surface, trOpacity, patch);
                }

                curr = 1 - curr;
            }
        }

        /// <summary>
        /// Scanline Gouraud fill for a flat-bitmap surface, choosing int or byte channel order from
        /// the surface type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int trOpacity, MenuItemSite[] triangle)
        {
            double yMin = triangle[0].colorHeader;
            double yMax = triangle[0].colorHeader;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].colorHeader)
                {
                    yMin = triangle[i].colorHeader;
                }
                if (yMax < triangle[i].colorHeader)
                {
                    yMax = triangle[i].colorHeader;
                }
            }

            if (yMin == yMax)
            {
                return;
            }

            int yMinI = (int)Math.Floor(yMin);
            int yMaxI = (int)Math.Ceiling(yMax);
            if (yMinI < 0)
            {
                yMinI = 0;
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] rgbk = new byte[4];
            double[] x = new double[3];
            double[] color0 = new double[3];
            double[] color1 = new double[3];
            double[] color2 = new double[3];

            System.Array bitmap = null;

            int rOff = 0, gOff = 0, bOff = 0, kOff = 0;

            PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                kOff = 3; rOff = 2; gOff = 1; bOff = 0;
            }
            else
            {
                PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    rOff = 0; gOff = 1; bOff = 2; kOff = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            // Alpha is written into whichever slot the surface type selected.
            rgbk[kOff] = (byte)trOpacity;

            if (yMaxI >= surfaceHeight)
            {
                yMaxI = surfaceHeight - 1;
            }

            for (int curY = yMinI; curY <= yMaxI; curY++)
            {
                int cesNum = 0;
                for (int i = 0; i < 3; i++)
                {
                    MenuItemSite triangle1 = triangle[i];
                    MenuItemSite triangle2 = triangle[(i + 1) % 3];
                    if (IntersectEdge(curY, triangle1.urlList, triangle1.colorHeader, triangle2.urlList, triangle2.colorHeader, ref x[cesNum]))
                    {
                        color0[cesNum] = triangle1.propStoreAvailable + (triangle2.propStoreAvailable - triangle1.propStoreAvailable) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        color1[cesNum] = triangle1.nodeCount + (triangle2.nodeCount - triangle1.nodeCount) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        color2[cesNum] = triangle1.activeVersion + (triangle2.activeVersion - triangle1.activeVersion) * (curY - triangle1.colorHeader) / (triangle2.colorHeader - triangle1.colorHeader);
                        cesNum++;
                    }
                }

                if (cesNum != 2)
                {
                    continue;
                }

                int point;
                int point1;
                int xOne, xTwo;
                if (x[0] < x[1])
                {
                    point = (int)Math.Floor(x[0]);
                    point1 = (int)Math.Ceiling(x[1]);
                    xOne = 0;
                    xTwo = 1;
                }
                else
                {
                    point = (int)Math.Floor(x[1]);
                    point1 = (int)Math.Ceiling(x[0]);
                    xOne = 1;
                    xTwo = 0;
                }

                int pointLeft = point;
                int point1Right = point1;
                if (pointLeft < 0)
                {
                    pointLeft = 0;
                }
                if (point1Right > surfaceWidth)
                {
                    point1Right = surfaceWidth;
                }

                // The step divides by the unclamped span width, matching the strip versions, so
                // clipping at the surface edge does not stretch the gradient.
                double value0 = (color0[xTwo] - color0[xOne]) / (point1 - point);
                double value1 = (color1[xTwo] - color1[xOne]) / (point1 - point);
                double value2 = (color2[xTwo] - color2[xOne]) / (point1 - point);
                double colorCorrect = color0[xOne] + (pointLeft - point) * value0;
                double r1Correct = color1[xOne] + (pointLeft - point) * value1;
                double g2Correct = color2[xOne] + (pointLeft - point) * value2;

                for (int curX = pointLeft; curX < point1Right; curX++)
                {
                    colorCorrect += value0;
                    r1Correct += value1;
                    g2Correct += value2;
                    rgbk[rOff] = (byte)(colorCorrect * 255 + 0.5);
                    rgbk[gOff] = (byte)(r1Correct * 255 + 0.5);
                    rgbk[bOff] = (byte)(g2Correct * 255 + 0.5);

                    // Flat-array byte offset of the pixel, the same for int and byte bitmaps.
                    System.Buffer.BlockCopy(rgbk, 0, bitmap, (curY * surfaceWidth + curX) * 4, 4);
                }
            }
        }
    }
}
