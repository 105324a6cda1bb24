using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Includes code for rendering pixmaps for various types of shading patterns.
    /// </summary>
    class CoreGraphicsShadings
    {
        /// <summary>
        /// Size of the colour tables built by the axial and radial drawers: 256 entries of four
        /// bytes, indexed 0 to 255. A position is scaled by 255 to pick an entry and clamped to
        /// 255. The table samples t in steps of (t1 - t0) / 256, so with a domain of [0, 1] entry
        /// 255 holds the colour for t = 255/256, about 0.996.
        /// </summary>
        internal const int m_shadingSteps = 256;

        #region Shading Type 1

        /// <summary>
        /// Builds the matrix that takes a device pixel position (column, row) into the shading's
        /// own coordinate space, where its Domain is expressed. It inverts the device matrix and
        /// the shading's Matrix entry separately and combines the two inverses with Multiply. Only
        /// the Type 1 drawers use it; the axial and radial drawers invert just the device matrix.
        /// </summary>
        private static PdfMatrix GetShading1DrawingMatrix(GraphicShading patternShading, PdfMatrix matrix)
        {
            var patternMatrix = new PdfMatrix();

            // The as cast yields null both when the Matrix key is absent and when it holds
            // something other than an array, so either case keeps the default-constructed matrix.
            PdfCosArray cosMatrix = patternShading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (cosMatrix != null)
            {
                patternMatrix = new PdfMatrix(
                    cosMatrix.GetElementAsNumber(0),
                    cosMatrix.GetElementAsNumber(1),
                    cosMatrix.GetElementAsNumber(2),
                    cosMatrix.GetElementAsNumber(3),
                    cosMatrix.GetElementAsNumber(4),
                    cosMatrix.GetElementAsNumber(5));
            }

            // Invert is called on a new PdfMatrix built from matrix, not on the caller's matrix
            // object.
            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            // The pattern matrix gets its own inverse in the same way, so it can be combined with
            // the inverted device matrix below.
            var invertedMatrix = new PdfMatrix(patternMatrix);
            invertedMatrix.Invert();

            // The true argument selects how the inverse pattern matrix is combined with the
            // inverted device matrix; the order matters because matrix products do not commute.
            drawMatrix.Multiply(invertedMatrix, true);

            return drawMatrix;
        }

        #endregion

        #region Scanline helper

        /// <summary>
        /// Finds where the horizontal line at row y crosses the edge (x1,y1)-(x2,y2), and writes
        /// the crossing into x. Horizontal edges never count, because their own endpoints are found
        /// by the two neighbouring edges. The lower end is inclusive and the upper end exclusive, so
        /// a row that passes exactly through a vertex is reported by one of the edges meeting there.
        /// </summary>
        private static bool IntersectScanline(int y, double x1, double y1, double x2, double y2, ref double x)
        {
            if (y1 == y2)
            {
                return false;
            }

            // Both branches apply the same half-open test with the endpoints sorted by y: for an
            // edge running from y 2 to y 8, rows 2 through 7 report a crossing and row 8 does not.
            if (y1 < y2)
            {
                if (y < y1 || y >= y2)
                {
                    return false;
                }
            }
            else if (y < y2 || y >= y1)
            {
                return false;
            }

            // Linear interpolation along the edge: for the edge (0, 0) to (10, 20), row 5 gives x
            // = 0 + 10 * 5 / 20 = 2.5. Here y2 - y1 is never zero, because horizontal edges
            // returned earlier.
            x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

            return true;
        }

        #endregion

        #region Shading Type 1 Drawing Functions

        /// <summary>
        /// Fills a strip surface with int rows by sampling the shading's colour function at every
        /// pixel. Each pixel (j, i) is mapped through the matrix from GetShading1DrawingMatrix and
        /// tested against the Domain rectangle. It is then evaluated with CalculateColor on its two
        /// coordinates, converted to RGB by the shading's colour space and packed into one int.
        /// There is no lookup table because the colour depends on two inputs, so CalculateColor
        /// runs once for each pixel inside the domain.
        /// </summary>
        internal static void DrawShadingType1(GraphicShading patternShading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int scale)
        {
            var drawMatrix = GetShading1DrawingMatrix(patternShading, matrix);

            if (drawMatrix == null)
            {
                return;
            }

            // Domain holds x0 x1 y0 y1, with the x range before the y range, unlike Coords in the
            // axial and radial drawers. When the key is absent or is not an array, the unit square
            // [0 1 0 1] is used.
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // A Domain array with fewer than four numbers leaves the surface untouched.
            if (boundBox.Length < 4)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double x1 = boundBox.GetElementAsNumber(1);
            double y0 = boundBox.GetElementAsNumber(2);
            double y1 = boundBox.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // Both buffers are allocated once and reused for every pixel. The fourth byte of
            // shadingRgb holds alpha, which this int overload does not read because it packs alpha
            // in directly.
            var xy = new double[2];
            byte[] shadingRgb = new byte[4];
            shadingRgb[3] = (byte)alpha;

            // Bitmap is indexed by row and then by column within that row's int array.
            var block = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // The whole-number pixel position is transformed as it is, with no half-pixel
                    // offset.
                    double patternX = j;
                    double patternY = i;

                    drawMatrix.TransformPoint(ref patternX, ref patternY);

                    // Domain bounds are inclusive; a pixel outside them is skipped and keeps
                    // whatever the surface already held.
                    if (patternX < x0 || patternX > x1 || patternY < y0 || patternY > y1)
                    {
                        continue;
                    }

                    xy[0] = patternX;
                    xy[1] = patternY;

                    var color = patternShading.CalculateColor(xy);
                    // The scale argument is passed straight to the colour space conversion; the
                    // converted colour is then read from the first three bytes of shadingRgb.
                    patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                    // Packs alpha, red, green and blue from the high byte down: alpha 255 with RGB
                    // (255, 128, 0) gives 0xFFFF8000. Each part sits in its own byte, so the
                    // additions act like bitwise ORs when alpha is 0 to 255. Alpha of 128 or more
                    // sets the sign bit, so the int is negative but holds the same bits.
                    block[i][j] = (alpha << 24) + (shadingRgb[0] << 16) + (shadingRgb[1] << 8) + shadingRgb[2];
                }
            }
        }

        /// <summary>
        /// Same sampling as the int overload, for strip surfaces whose rows are byte arrays with
        /// four bytes per pixel; only the final write differs.
        /// </summary>
        internal static void DrawShadingType1(GraphicShading patternShading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int scale)
        {
            var drawMatrix = GetShading1DrawingMatrix(patternShading, matrix);

            if (drawMatrix == null)
            {
                return;
            }

            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (boundBox.Length < 4)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double x1 = boundBox.GetElementAsNumber(1);
            double y0 = boundBox.GetElementAsNumber(2);
            double y1 = boundBox.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            var xy = new double[2];
            byte[] shadingRgb = new byte[4];
            // Alpha goes into the fourth byte once, so the four bytes copied per pixel come out as
            // the converted colour followed by alpha.
            shadingRgb[3] = (byte)alpha;

            var block = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double patternX = j;
                    double patternY = i;

                    drawMatrix.TransformPoint(ref patternX, ref patternY);

                    if (patternX < x0 || patternX > x1 || patternY < y0 || patternY > y1)
                    {
                        continue;
                    }

                    xy[0] = patternX;
                    xy[1] = patternY;

                    var color = patternShading.CalculateColor(xy);
                    patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                    // Copies the four bytes to byte offset j * 4 of row i, so pixel 10 occupies
                    // bytes 40 to 43.
                    Buffer.BlockCopy(shadingRgb, 0, block[i], j * 4, 4);
                }
            }
        }

        #endregion

        #region Shading Type 2 Drawing Functions

        /// <summary>
        /// Draws an axial shading on a strip surface with int rows. It first builds a 256-entry
        /// table of packed colours over the Domain. For each pixel it then projects the
        /// inverse-mapped point onto the line from (x0, y0) to (x1, y1), turns the projection into
        /// a table index and copies that entry into the pixel. Pixels beyond either end get the end
        /// colour only when the matching Extend flag is set.
        /// </summary>
        internal static void DrawShadingType2(GraphicShading patternShading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int scale)
        {
            // Coords holds x0 y0 x1 y1, the start and end points of the axis. If it is absent, is
            // not an array or has fewer than four numbers, nothing is drawn.
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (boundBox == null || boundBox.Length < 4)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double y0 = boundBox.GetElementAsNumber(1);
            double x1 = boundBox.GetElementAsNumber(2);
            double y1 = boundBox.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            // The parametric domain defaults to [0, 1]. It is replaced only when Domain is an
            // array with at least two numbers; a shorter array keeps the default.
            PdfCosArray domain = patternShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // dx, dy is the axis vector and lengthSquared its squared length. They normalise the
            // projection below so that the start point maps to 0 and the end point to 1.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            // Only the device matrix is inverted here; unlike the Type 1 drawers, no Matrix entry
            // from the shading dictionary is applied.
            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            var block = surface.Bitmap;

            // Table entries are laid out blue, green, red, alpha in memory. On a little-endian
            // machine those four bytes read as one int 0xAARRGGBB, the same packing the Type 1 int
            // overload computes arithmetically.
            int red = 2;
            int green = 1;
            int blue = 0;
            int alphaIndex = 3;

            var t = new double[1];

            // The table holds 256 entries of four bytes, 1024 bytes in all, so the colour function
            // runs 256 times here instead of once per pixel.
            byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
            byte[] shadingRgb = new byte[3];

            for (int i = 0; i < m_shadingSteps; i++)
            {
                // Samples the domain evenly from t0: with a domain of [0, 1], entry 0 gets t = 0,
                // entry 128 gets t = 0.5 and entry 255 gets t = 255/256.
                t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                var color = patternShading.CalculateColor(t);
                patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                // Every entry carries the same alpha, so the per-pixel copy below sets colour and
                // alpha in one move.
                shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double patternX = j;
                    double patternY = i;

                    drawMatrix.TransformPoint(ref patternX, ref patternY);

                    // Projects the point onto the axis, scales to 0..255 and truncates toward
                    // zero. For Coords (0, 0, 100, 0), a point mapped to (50, 0) gives 50 * 100 /
                    // 10000 * 255 = 127.5, so index 127; the end point gives exactly 255.
                    int num = (int)((((patternX - x0) * dx) + ((patternY - y0) * dy)) / lengthSquared * 255);

                    // An index below 0 means the point lies before the start. Without Extend[0]
                    // the pixel is left untouched; with it, the first table entry is used.
                    if (num < 0)
                    {
                        if (!patternShading.Extend[0])
                        {
                            continue;
                        }

                        num = 0;
                    }
                    else if (num >= m_shadingSteps)
                    {
                        // An index of 256 or more means a projection of at least 256/255, past the
                        // end of the axis. Without Extend[1] the pixel is skipped; with it, the
                        // last entry is used.
                        if (!patternShading.Extend[1])
                        {
                            continue;
                        }

                        num = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so offset j * 4 in an int row is element
                    // j; the four table bytes become that pixel's int.
                    Buffer.BlockCopy(shadingRgbAlpha, num * 4, block[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int axial drawer. The projection, clamping and Extend
        /// handling are identical; only the order of bytes inside each table entry changes.
        /// </summary>
        internal static void DrawShadingType2(GraphicShading patternShading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int scale)
        {
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (boundBox == null || boundBox.Length < 4)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double y0 = boundBox.GetElementAsNumber(1);
            double x1 = boundBox.GetElementAsNumber(2);
            double y1 = boundBox.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = patternShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            // Entries are stored red, green, blue, alpha, the order the byte surfaces keep for
            // each pixel.
            int red = 0;
            int green = 1;
            int blue = 2;
            int alphaIndex = 3;

            var block = surface.Bitmap;

            var t = new double[1];

            byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
            byte[] shadingRgb = new byte[3];

            for (int i = 0; i < m_shadingSteps; i++)
            {
                // With a domain of [2, 4], entry 64 samples t = 2 + 2 * 64 / 256 = 2.5.
                t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                var color = patternShading.CalculateColor(t);
                patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double patternX = j;
                    double patternY = i;

                    drawMatrix.TransformPoint(ref patternX, ref patternY);

                    // Same projection as the int overload. For a diagonal axis from (0, 0) to (10,
                    // 10), a point mapped to (10, 0) gives (10 * 10 + 0 * 10) / 200 * 255 = 127.5,
                    // so index 127, the same as the point (5, 5) on the axis.
                    int num = (int)((((patternX - x0) * dx) + ((patternY - y0) * dy)) / lengthSquared * 255);

                    // A negative index means the point lies before the start of the axis;
                    // Extend[0] decides between skipping the pixel and using entry 0.
                    if (num < 0)
                    {
                        if (!patternShading.Extend[0])
                        {
                            continue;
                        }

                        num = 0;
                    }
                    else if (num >= m_shadingSteps)
                    {
                        // An index of 256 or more means the point lies past the end; Extend[1]
                        // decides between skipping the pixel and using entry 255.
                        if (!patternShading.Extend[1])
                        {
                            continue;
                        }

                        num = 255;
                    }

                    // Copies the four RGBA bytes to byte offset j * 4 of row i.
                    Buffer.BlockCopy(shadingRgbAlpha, num * 4, block[i], j * 4, 4);
                }
            }
        }

        #endregion

        #region Shading Type 3 Drawing Functions

        /// <summary>
        /// Draws a radial shading on a strip surface with int rows. For each pixel it looks for the
        /// circle, interpolated between the start and end circles, that passes through the
        /// inverse-mapped point. That means solving a quadratic for the circle's parameter s and
        /// choosing between its two roots. s then indexes a 256-entry colour table built as in the
        /// axial drawer. Pixels with no such circle, or whose circle would have a negative radius,
        /// stay untouched.
        /// </summary>
        internal static void DrawShadingType3(GraphicShading patternShading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int scale)
        {
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords holds x0 y0 r0 x1 y1 r1, the centre and radius of the start and end circles;
            // fewer than six numbers draws nothing.
            if (boundBox == null || boundBox.Length < 6)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double y0 = boundBox.GetElementAsNumber(1);
            double r0 = boundBox.GetElementAsNumber(2);
            double x1 = boundBox.GetElementAsNumber(3);
            double y1 = boundBox.GetElementAsNumber(4);
            double r1 = boundBox.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = patternShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2, the same for every pixel.
            // Requiring |p - c(s)| = r(s), with c(s) = c0 + s(c1 - c0) and r(s) = r0 + s(r1 - r0),
            // expands to a s^2 + b s + c = 0. The b and c terms depend on the pixel and are
            // computed in the loop.
            double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            // flag is set when the start circle is larger and the centre distance, truncated to an
            // integer, is below the radius difference, that is, when the end circle lies inside
            // the start circle. It changes which root is preferred below.
            bool flag = false;

            if (r0 > r1)
            {
                // Example: start circle of radius 50 at (0, 0) and end circle of radius 10 at (30,
                // 0). The distance 30 is below 40, so flag is true; with the end centre at (45, 0)
                // it is not.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }

            // Same blue, green, red, alpha entry layout as the int axial drawer.
            int red = 2;
            int green = 1;
            int blue = 0;
            int alphaIndex = 3;

            var block = surface.Bitmap;

            var t = new double[1];

            byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
            byte[] shadingRgb = new byte[3];

            for (int i = 0; i < m_shadingSteps; i++)
            {
                // The table is built exactly as in the axial drawer; here the solved s, not a
                // projection, later selects the entry.
                t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                var color = patternShading.CalculateColor(t);
                patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double patternX = j;
                    double patternY = i;

                    drawMatrix.TransformPoint(ref patternX, ref patternY);

                    // b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and c = |p - c0|^2 - r0^2, where p
                    // is the pixel mapped into shading space.
                    double b = (-2) * (((patternX - x0) * (x1 - x0)) + ((patternY - y0) * (y1 - y0)) + r0 * (r1 - r0));
                    double c = (patternX - x0) * (patternX - x0) + (patternY - y0) * (patternY - y0) - r0 * r0;

                    double s;

                    // With a equal to zero the equation is linear, b s + c = 0, and its single
                    // root is taken directly. This happens when the centre distance equals the
                    // radius difference.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through
                        // this point, so the pixel is skipped regardless of Extend.
                        double d = b * b - 4 * a * c;

                        if (d < 0)
                        {
                            continue;
                        }

                        double sqrtd = Math.Sqrt(d);
                        double s1, s2;

                        // The roots are ordered so that s1 <= s2 whatever the sign of a: dividing
                        // by a negative 2a reverses the order of the numerators, so the
                        // assignments swap in that branch.
                        if (a > 0)
                        {
                            s1 = (-b - sqrtd) / (2 * a);
                            s2 = (-b + sqrtd) / (2 * a);
                        }
                        else
                        {
                            s2 = (-b - sqrtd) / (2 * a);
                            s1 = (-b + sqrtd) / (2 * a);
                        }

                        // When the end circle lies inside the start circle, the smaller root is
                        // preferred. It falls back to the larger one only when the smaller is
                        // below 0 and Extend[0] is off.
                        if (flag)
                        {
                            if ((s1 < 0) && !patternShading.Extend[0])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is preferred, falling back to the smaller
                            // one only when the larger exceeds 1 and Extend[1] is off.
                            if ((s2 > 1) && !patternShading.Extend[1])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }

                        // A chosen circle with negative radius r0 + s(r1 - r0) does not exist, so
                        // the pixel is skipped; this test runs only on the quadratic path.
                        if ((r0 + s * (r1 - r0)) < 0)
                        {
                            continue;
                        }
                    }

                    // Example: both centres at (0, 0), r0 = 0, r1 = 100, pixel mapped to (50, 0).
                    // Then a = -10000, b = 0, c = 2500, d = 100000000 and the roots are -0.5 and
                    // 0.5. The larger is chosen, the radius 50 is positive, and s * 255 = 127.5
                    // gives index 127.
                    int num = (int)(s * 255);

                    // An index below 0 means s is at or below -1/255, since the cast truncates
                    // toward zero. It is skipped without Extend[0] and clamped to entry 0 with it.
                    if (num < 0)
                    {
                        if (!patternShading.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            num = 0;
                        }
                    }

                    // An index of 256 or more, meaning s at or above 256/255, is skipped without
                    // Extend[1] and clamped to 255 with it. After the clamp above, this test
                    // cannot also fire.
                    if (num >= m_shadingSteps)
                    {
                        if (!patternShading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            num = 255;
                        }
                    }

                    // Copies the chosen four-byte entry into element j of row i.
                    Buffer.BlockCopy(shadingRgbAlpha, (num) * 4, block[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int radial drawer; only the byte order of the table entries
        /// differs. Example with offset circles: start (0, 0) radius 10, end (100, 0) radius 10,
        /// pixel mapped to (50, 5). Then a = 10000, b = -10000, c = 2425 and d = 3000000, with
        /// roots of about 0.413 and 0.587. The larger is kept, giving index 149, and the circle at
        /// s = 0.587, centred at x = 58.66 with radius 10, passes through (50, 5).
        /// </summary>
        internal static void DrawShadingType3(GraphicShading patternShading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int scale)
        {
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (boundBox == null || boundBox.Length < 6)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double y0 = boundBox.GetElementAsNumber(1);
            double r0 = boundBox.GetElementAsNumber(2);
            double x1 = boundBox.GetElementAsNumber(3);
            double y1 = boundBox.GetElementAsNumber(4);
            double r1 = boundBox.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = patternShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            bool flag = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }

            // Entries are stored red, green, blue, alpha for the byte rows.
            int red = 0;
            int green = 1;
            int blue = 2;
            int alphaIndex = 3;

            var block = surface.Bitmap;

            var t = new double[1];

            byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
            byte[] shadingRgb = new byte[3];

            for (int i = 0; i < m_shadingSteps; i++)
            {
                t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                var color = patternShading.CalculateColor(t);
                patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double patternX = j;
                    double patternY = i;

                    drawMatrix.TransformPoint(ref patternX, ref patternY);

                    double b = (-2) * (((patternX - x0) * (x1 - x0)) + ((patternY - y0) * (y1 - y0)) + r0 * (r1 - r0));
                    double c = (patternX - x0) * (patternX - x0) + (patternY - y0) * (patternY - y0) - r0 * r0;

                    double s;

                    // Linear case example: start (0, 0) radius 0 and end (10, 0) radius 10 give a
                    // = 100 - 100 = 0. A pixel mapped to (5, 0) has b = -100 and c = 25, so s =
                    // 0.25, the circle centred at 2.5 with radius 2.5.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double d = b * b - 4 * a * c;

                        // A discriminant below zero means the point lies outside every circle of
                        // the family.
                        if (d < 0)
                        {
                            continue;
                        }

                        double sqrtd = Math.Sqrt(d);
                        double s1, s2;

                        if (a > 0)
                        {
                            s1 = (-b - sqrtd) / (2 * a);
                            s2 = (-b + sqrtd) / (2 * a);
                        }
                        else
                        {
                            s2 = (-b - sqrtd) / (2 * a);
                            s1 = (-b + sqrtd) / (2 * a);
                        }

                        // Root choice is as in the int overload: the smaller root when the end
                        // circle lies inside the start circle, otherwise the larger, each subject
                        // to its Extend fallback.
                        if (flag)
                        {
                            if ((s1 < 0) && !patternShading.Extend[0])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        else
                        {
                            if ((s2 > 1) && !patternShading.Extend[1])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }

                        if ((r0 + s * (r1 - r0)) < 0)
                        {
                            continue;
                        }
                    }

                    // s = 1 maps to index 255 and s = 0 to index 0.
                    int num = (int)(s * 255);

                    if (num < 0)
                    {
                        if (!patternShading.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            num = 0;
                        }
                    }

                    if (num >= m_shadingSteps)
                    {
                        if (!patternShading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            num = 255;
                        }
                    }

                    // Copies the RGBA entry to byte offset j * 4 of row i.
                    Buffer.BlockCopy(shadingRgbAlpha, (num) * 4, block[i], j * 4, 4);
                }
            }
        }

        #endregion

        #region Shading Type 4, 5 Drawing Functions

        /// <summary>
        /// Draws a triangle mesh on a strip surface with int rows. Vertices are read one at a time,
        /// with the device matrix and scale passed to the reader. The value returned with each
        /// vertex decides whether it starts a new triangle or joins vertices of the previous one.
        /// Every resulting triangle goes to DrawTriangle, which treats vertex X and Y as device
        /// pixel positions and interpolates colour between the corners.
        /// </summary>
        internal static void DrawShadingType45(GraphicShading patternShading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int scale)
        {
            // The three slots start as fresh vertices, so the array holds no nulls before the
            // first read. A value of 0 reads its second and third vertices into the objects
            // already in slots 1 and 2.
            var triangleBlock = new DeviceLayout[3];

            for (var i = 0; i < 3; i++)
            {
                triangleBlock[i] = new DeviceLayout();
            }

            var shadingBlock = new ShadingVerticisesBlock();

            // The reader receives the shading only through CheckDomain, so it must run before any
            // read; when it returns false nothing is drawn.
            if (shadingBlock.CheckDomain(patternShading) == false)
            {
                return;
            }

            // LoopFinished is checked before each read, so the loop stops once the reader reports
            // the end of its data.
            while (!shadingBlock.LoopFinished)
            {
                var layout = new DeviceLayout();
                // A new vertex object is made every iteration because slots are shifted by
                // reference below. Reading into a reused object would also change a vertex still
                // held in another slot.
                var value = shadingBlock.ReadNextVerticises(layout, matrix, scale);

                // Value 0 starts an independent triangle: this vertex becomes the first corner and
                // the next two reads supply the others.
                if (value == 0)
                {
                    triangleBlock[0] = layout;
                    for (var i = 1; i < 3; i++)
                    {
                        shadingBlock.ReadNextVerticises(triangleBlock[i], matrix, scale);
                    }
                }
                else if (value == 1)
                {
                    // Value 1 drops the oldest corner, so the new triangle shares the previous
                    // triangle's second and third vertices.
                    triangleBlock[0] = triangleBlock[1];
                    triangleBlock[1] = triangleBlock[2];
                    triangleBlock[2] = layout;
                }
                else
                {
                    // Any other value keeps the first corner and replaces the second, giving a fan
                    // around vertex 0: previous triangle (A, B, C) plus new vertex D becomes (A,
                    // C, D).
                    triangleBlock[1] = triangleBlock[2];
                    triangleBlock[2] = layout;
                }

                // A triangle is drawn after every read, including reads that added only a single
                // new vertex.
                DrawTriangle(surface, alpha, triangleBlock);
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int mesh drawer; the vertex handling is identical and only
        /// DrawTriangle's byte layout differs.
        /// </summary>
        internal static void DrawShadingType45(GraphicShading patternShading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int scale)
        {
            var triangleBlock = new DeviceLayout[3];

            for (var i = 0; i < 3; i++)
            {
                triangleBlock[i] = new DeviceLayout();
            }

            var shadingBlock = new ShadingVerticisesBlock();

            if (shadingBlock.CheckDomain(patternShading) == false)
            {
                return;
            }

            while (!shadingBlock.LoopFinished)
            {
                var layout = new DeviceLayout();
                var value = shadingBlock.ReadNextVerticises(layout, matrix, scale);

                // Example: triangle (A, B, C) followed by vertex D with value 1 gives (B, C, D); a
                // further vertex E with value 1 gives (C, D, E).
                if (value == 0)
                {
                    triangleBlock[0] = layout;
                    for (var i = 1; i < 3; i++)
                    {
                        var valueRead = shadingBlock.ReadNextVerticises(triangleBlock[i], matrix, scale);
                    }
                }
                else if (value == 1)
                {
                    triangleBlock[0] = triangleBlock[1];
                    triangleBlock[1] = triangleBlock[2];
                    triangleBlock[2] = layout;
                }
                else
                {
                    triangleBlock[1] = triangleBlock[2];
                    triangleBlock[2] = layout;
                }

                DrawTriangle(surface, alpha, triangleBlock);
            }
        }

        #endregion

        #region Shading Type 6, 7 Drawing Functions

        /// <summary>
        /// Draws a mesh given as rows of verticesPerRow vertices on a strip surface with int rows.
        /// Two rows at a time live in one buffer. Each newly read row is joined to the previous one
        /// by two triangles for each pair of adjacent columns, and drawing continues until the
        /// reader fails to supply a row.
        /// </summary>
        internal static void DrawShadingType67(GraphicShading patternShading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int scale)
        {
            // VerticesPerRow defaults to 0 when missing. A row needs at least two vertices to form
            // a quad with the next row, so smaller values draw nothing.
            int verticesPerRow = (int)patternShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            var verticesBlockReader = new ShadingVerticisesBlock();

            // As in the other mesh drawers, CheckDomain gives the reader its shading and must
            // succeed first.
            if (verticesBlockReader.CheckDomain(patternShading) == false)
            {
                return;
            }

            // The buffer holds two rows: indices 0..VerticesPerRow-1 and
            // VerticesPerRow..2*VerticesPerRow-1. Only the first row is read here; it returns null
            // if the stream ends before that row is read.
            var verticesBlock = ReadFirstRows(verticesBlockReader, verticesPerRow, matrix, scale);

            if (verticesBlock == null)
            {
                return;
            }

            // n picks which half holds the previous row: 0 means indices 0 to verticesPerRow - 1,
            // and 1 means the upper half.
            int n = 0;

            while (true)
            {
                // s is the start of the previous row and e the start of the half being refilled.
                // With verticesPerRow 3 and n = 0, s = 0 and e = 3; the next pass swaps them to 3
                // and 0, overwriting the older row.
                int s = n * verticesPerRow;
                int e = (1 - n) * verticesPerRow;

                // A failed read is the only exit from this loop; the method returns before drawing
                // anything for that row.
                if (!verticesBlockReader.ReadArrayOfVerticises(verticesBlock, e, verticesPerRow, matrix, scale))
                {
                    return;
                }

                // group is reused for both triangles of each quad; DrawTriangle reads it only
                // during the call.
                var group = new DeviceLayout[3];
                for (var i = 1; i < verticesPerRow; i++)
                {
                    // First triangle of the quad between columns i - 1 and i: previous row i, new
                    // row i - 1, previous row i - 1. With verticesPerRow 3 on the first pass, i =
                    // 1 draws (1, 3, 0) and then (1, 3, 4).
                    group[0] = verticesBlock[s + i];
                    group[1] = verticesBlock[e + i - 1];
                    group[2] = verticesBlock[s + i - 1];
                    DrawTriangle(surface, alpha, group);

                    // The second triangle shares the diagonal from previous row i to new row i - 1
                    // and closes the quad with new row i.
                    group[2] = verticesBlock[e + i];
                    DrawTriangle(surface, alpha, group);
                }

                // The new row becomes the previous row for the next pass.
                n = 1 - n;
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int row-mesh drawer, with the same two-row buffer and
        /// triangle order.
        /// </summary>
        internal static void DrawShadingType67(GraphicShading patternShading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int scale)
        {
            int verticesPerRow = (int)patternShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            var verticesBlockReader = new ShadingVerticisesBlock();

            if (verticesBlockReader.CheckDomain(patternShading) == false)
            {
                return;
            }

            // Only the lower half of the returned buffer comes from the stream; the upper half
            // holds placeholders that the first pass of the loop overwrites.
            var verticesBlock = ReadFirstRows(verticesBlockReader, verticesPerRow, matrix, scale);

            if (verticesBlock == null)
            {
                return;
            }

            int n = 0;

            while (true)
            {
                int s = n * verticesPerRow;
                int e = (1 - n) * verticesPerRow;

                if (!verticesBlockReader.ReadArrayOfVerticises(verticesBlock, e, verticesPerRow, matrix, scale))
                {
                    return;
                }

                var group = new DeviceLayout[3];
                for (var i = 1; i < verticesPerRow; i++)
                {
                    // Same vertex order as the int overload, so both triangles of a quad share the
                    // diagonal from previous row i to new row i - 1.
                    group[0] = verticesBlock[s + i];
                    group[1] = verticesBlock[e + i - 1];
                    group[2] = verticesBlock[s + i - 1];
                    DrawTriangle(surface, alpha, group);

                    group[2] = verticesBlock[e + i];
                    DrawTriangle(surface, alpha, group);
                }

                n = 1 - n;
            }
        }

        #endregion

        #region Triangle drawing helpers

        /// <summary>
        /// Fills one triangle on a strip surface with int rows, scanline by scanline. For each
        /// pixel row in the triangle's vertical extent, it finds where the row crosses the edges
        /// and interpolates each vertex colour component along those edges. It then walks across
        /// the row between the two crossings, stepping the colour linearly and writing one pixel at
        /// a time. Colour components are treated as fractions of full intensity, since they are
        /// scaled by 255 on output.
        /// </summary>
        private static void DrawTriangle(PdfStripRenderingSurface<int> surface, int alpha, DeviceLayout[] vertexBlock)
        {
            // Vertical extent of the triangle, used to limit the rows visited.
            double minY = vertexBlock[0].Y;
            double maxY = vertexBlock[0].Y;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertexBlock[i].Y)
                {
                    minY = vertexBlock[i].Y;
                }

                if (maxY < vertexBlock[i].Y)
                {
                    maxY = vertexBlock[i].Y;
                }
            }

            // A triangle with all three vertices at the same y has no area and no non-horizontal
            // edge to cross, so it is skipped.
            if (minY == maxY)
            {
                return;
            }

            // Rows run from floor(minY) to ceil(maxY), clipped below at 0 here and above at height
            // - 1 further down. A triangle spanning y 2.4 to 7.6 visits rows 2 through 8.
            int beginIndex = (int)Math.Floor(minY);
            int endIndex = (int)Math.Ceiling(maxY);

            if (beginIndex < 0)
            {
                beginIndex = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] shadingRgbAlpha = new byte[4];

            // Crossing x positions and the colour at each crossing, one slot for each crossing
            // found on the current row.
            var xl = new double[3];
            var rl = new double[3];
            var gl = new double[3];
            var bl = new double[3];

            // Blue, green, red, alpha byte order, which on a little-endian machine makes each int
            // pixel 0xAARRGGBB.
            int indexOfRed = 2;
            int indexOfGreen = 1;
            int indexOfBlue = 0;
            int indexOfAlpha = 3;

            var bitmap = surface.Bitmap;

            // Alpha is set once; only the colour bytes change from pixel to pixel.
            shadingRgbAlpha[indexOfAlpha] = (byte)alpha;

            // After this clamp, a triangle lying wholly above row 0 or below the last row gives an
            // empty row range and draws nothing.
            if (endIndex >= height)
            {
                endIndex = height - 1;
            }

            for (var index = beginIndex; index <= endIndex; index++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    var device1 = vertexBlock[i];
                    var device2 = vertexBlock[(i + 1) % 3];

                    // Three slots are enough because each edge adds at most one crossing. Only a
                    // row crossing exactly two edges is filled; the half-open edge test gives a row
                    // through a vertex exactly two crossings, and a row that touches just a vertex
                    // is skipped.
                    if (IntersectScanline(index, device1.X, device1.Y, device2.X, device2.Y, ref xl[count]))
                    {
                        // Colour at the crossing, interpolated by the same fraction as x: for an
                        // edge from y 0 with red 0 to y 10 with red 1, row 4 gives red 0.4. The
                        // edge is not horizontal, because IntersectScanline returned true.
                        rl[count] = device1.Red + (device2.Red - device1.Red) * (index - device1.Y) / (device2.Y - device1.Y);
                        gl[count] = device1.Green + (device2.Green - device1.Green) * (index - device1.Y) / (device2.Y - device1.Y);
                        bl[count] = device1.Blue + (device2.Blue - device1.Blue) * (index - device1.Y) / (device2.Y - device1.Y);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int beginX, endX, index1, index2;

                    // The crossings are sorted into left and right. beginX floors the left x and
                    // endX ceils the right x, so a span from 2.3 to 6.7 covers columns 2 through 6
                    // and endX is 7.
                    if (xl[0] < xl[1])
                    {
                        beginX = (int)Math.Floor(xl[0]);
                        endX = (int)Math.Ceiling(xl[1]);
                        index1 = 0;
                        index2 = 1;
                    }
                    else
                    {
                        beginX = (int)Math.Floor(xl[1]);
                        endX = (int)Math.Ceiling(xl[0]);
                        index1 = 1;
                        index2 = 0;
                    }

                    int beginIndex1 = beginX;
                    int endIndex1 = endX;

                    // The span is clipped to columns 0 to width - 1 with endX kept exclusive; the
                    // unclipped ends are kept for the colour step.
                    if (beginIndex1 < 0)
                    {
                        beginIndex1 = 0;
                    }

                    if (endIndex1 > width)
                    {
                        endIndex1 = width;
                    }

                    // Colour step per column across the unclipped span. When both crossings fall
                    // on the same whole number, endX - beginX is zero and the step is infinite or
                    // NaN, but the span is then empty and nothing is written.
                    double deltaR = (rl[index2] - rl[index1]) / (endX - beginX);
                    double deltaG = (gl[index2] - gl[index1]) / (endX - beginX);
                    double deltaB = (bl[index2] - bl[index1]) / (endX - beginX);

                    // The starting colour is advanced past any columns clipped off the left edge:
                    // with beginX = -3 and a step of 0.1, column 0 starts from the left colour
                    // plus 0.3.
                    double curR = rl[index1] + (beginIndex1 - beginX) * deltaR;
                    double curG = gl[index1] + (beginIndex1 - beginX) * deltaG;
                    double curB = bl[index1] + (beginIndex1 - beginX) * deltaB;

                    for (int k = beginIndex1; k < endIndex1; k++)
                    {
                        // The colour is stepped before each write, so the first written column
                        // already holds one step past the left colour. Left x 2.3 with red 0 and
                        // right x 6.7 with red 1 give a step of 0.2, and columns 2 to 6 get 0.2,
                        // 0.4, 0.6, 0.8 and 1.0.
                        curR += deltaR;
                        curG += deltaG;
                        curB += deltaB;

                        // Scales to 0..255 and rounds half up: 0.5 becomes 128.0 and is stored as
                        // 128.
                        shadingRgbAlpha[indexOfRed] = (byte)(curR * 255 + 0.5);
                        shadingRgbAlpha[indexOfGreen] = (byte)(curG * 255 + 0.5);
                        shadingRgbAlpha[indexOfBlue] = (byte)(curB * 255 + 0.5);

                        // Writes four bytes at byte offset k * 4 of row index, which is int
                        // element k.
                        Buffer.BlockCopy(shadingRgbAlpha, 0, bitmap[index], k * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int triangle filler; the scanline walk is the same and
        /// pixels are stored as red, green, blue, alpha.
        /// </summary>
        private static void DrawTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DeviceLayout[] vertexBlock)
        {
            double minY = vertexBlock[0].Y;
            double maxY = vertexBlock[0].Y;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertexBlock[i].Y)
                {
                    minY = vertexBlock[i].Y;
                }

                if (maxY < vertexBlock[i].Y)
                {
                    maxY = vertexBlock[i].Y;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int beginIndex = (int)Math.Floor(minY);
            int endIndex = (int)Math.Ceiling(maxY);

            if (beginIndex < 0)
            {
                beginIndex = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] shadingRgbAlpha = new byte[4];

            var xl = new double[3];
            var rl = new double[3];
            var gl = new double[3];
            var bl = new double[3];

            int indexOfRed = 0;
            int indexOfGreen = 1;
            int indexOfBlue = 2;
            int indexOfAlpha = 3;

            var bitmap = surface.Bitmap;

            shadingRgbAlpha[indexOfAlpha] = (byte)alpha;

            // Clamps the last row to the surface; the first row was clamped to 0 above.
            if (endIndex >= height)
            {
                endIndex = height - 1;
            }

            for (var index = beginIndex; index <= endIndex; index++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    var device1 = vertexBlock[i];
                    var device2 = vertexBlock[(i + 1) % 3];

                    // Each edge is tested in turn, (v0, v1), (v1, v2) and (v2, v0), so every side
                    // of the triangle is considered once per row.
                    if (IntersectScanline(index, device1.X, device1.Y, device2.X, device2.Y, ref xl[count]))
                    {
                        rl[count] = device1.Red + (device2.Red - device1.Red) * (index - device1.Y) / (device2.Y - device1.Y);
                        gl[count] = device1.Green + (device2.Green - device1.Green) * (index - device1.Y) / (device2.Y - device1.Y);
                        bl[count] = device1.Blue + (device2.Blue - device1.Blue) * (index - device1.Y) / (device2.Y - device1.Y);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int beginX, endX, index1, index2;

                    if (xl[0] < xl[1])
                    {
                        beginX = (int)Math.Floor(xl[0]);
                        endX = (int)Math.Ceiling(xl[1]);
                        index1 = 0;
                        index2 = 1;
                    }
                    else
                    {
                        beginX = (int)Math.Floor(xl[1]);
                        endX = (int)Math.Ceiling(xl[0]);
                        index1 = 1;
                        index2 = 0;
                    }

                    int beginIndex1 = beginX;
                    int endIndex1 = endX;

                    if (beginIndex1 < 0)
                    {
                        beginIndex1 = 0;
                    }

                    if (endIndex1 > width)
                    {
                        endIndex1 = width;
                    }

                    // Same colour step as the int overload, taken over the unclipped span.
                    double deltaR = (rl[index2] - rl[index1]) / (endX - beginX);
                    double deltaG = (gl[index2] - gl[index1]) / (endX - beginX);
                    double deltaB = (bl[index2] - bl[index1]) / (endX - beginX);

                    double curR = rl[index1] + (beginIndex1 - beginX) * deltaR;
                    double curG = gl[index1] + (beginIndex1 - beginX) * deltaG;
                    double curB = bl[index1] + (beginIndex1 - beginX) * deltaB;

                    for (int k = beginIndex1; k < endIndex1; k++)
                    {
                        curR += deltaR;
                        curG += deltaG;
                        curB += deltaB;

                        shadingRgbAlpha[indexOfRed] = (byte)(curR * 255 + 0.5);
                        shadingRgbAlpha[indexOfGreen] = (byte)(curG * 255 + 0.5);
                        shadingRgbAlpha[indexOfBlue] = (byte)(curB * 255 + 0.5);

                        // Writes the RGBA bytes at byte offset k * 4 of row index.
                        Buffer.BlockCopy(shadingRgbAlpha, 0, bitmap[index], k * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region Shading Type 1 Drawing Functions

        /// <summary>
        /// Type 1 drawer for a general surface. It checks at run time whether the surface is an int
        /// or a byte rendering surface and writes into that surface's single row-major Bitmap
        /// array; any other surface type is left untouched. The per-pixel sampling is the same as
        /// in the strip overloads.
        /// </summary>
        internal static void DrawShadingType1(GraphicShading patternShading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int scale)
        {
            var drawMatrix = GetShading1DrawingMatrix(patternShading, matrix);

            if (drawMatrix == null)
            {
                return;
            }

            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (boundBox.Length < 4)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double x1 = boundBox.GetElementAsNumber(1);
            double y0 = boundBox.GetElementAsNumber(2);
            double y1 = boundBox.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            var xy = new double[2];
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            // The int branch packs each pixel as the strip int overload does.
            var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                var array = pdfIntRenderingSurface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double patternX = j;
                        double patternY = i;

                        drawMatrix.TransformPoint(ref patternX, ref patternY);

                        if (patternX < x0 || patternX > x1 || patternY < y0 || patternY > y1)
                        {
                            continue;
                        }

                        xy[0] = patternX;
                        xy[1] = patternY;

                        var color = patternShading.CalculateColor(xy);
                        patternShading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, scale);

                        // Row-major indexing: with width 100, the pixel in row 2, column 5 is
                        // element 205.
                        array[i * width + j] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else
            {
                // The byte branch repeats the same sampling loop and writes four bytes per pixel.
                var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {

                    var array = pdfByteRenderingSurface.Bitmap;

                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            double patternX = j;
                            double patternY = i;

                            drawMatrix.TransformPoint(ref patternX, ref patternY);

                            if (patternX < x0 || patternX > x1 || patternY < y0 || patternY > y1)
                            {
                                continue;
                            }

                            xy[0] = patternX;
                            xy[1] = patternY;

                            var color = patternShading.CalculateColor(xy);
                            patternShading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, scale);

                            // The byte offset of a pixel is four times its index, so row 2, column
                            // 5 of a 100-wide surface starts at byte 820.
                            Buffer.BlockCopy(rgb, 0, array, (i * width + j) * 4, 4);
                        }
                    }
                }
            }
        }

        #endregion

        #region Shading Type 2, 3 Drawing Functions

        /// <summary>
        /// Axial drawer for a general surface. The geometry, table and Extend handling match the
        /// strip overloads, while the pixel store is chosen at run time.
        /// </summary>
        internal static void DrawShadingType2(GraphicShading patternShading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int scale)
        {
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (boundBox == null || boundBox.Length < 4)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double y0 = boundBox.GetElementAsNumber(1);
            double x1 = boundBox.GetElementAsNumber(2);
            double y1 = boundBox.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = patternShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            // Held as Array so one BlockCopy call serves both an int and a byte bitmap; BlockCopy
            // counts in bytes either way.
            Array block = null;

            // Byte positions start at 0 and are set once the surface type is known.
            int red = 0;
            int green = 0;
            int blue = 0;
            int alphaIndex = 0;

            var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                // For an int surface: blue, green, red, alpha, read as 0xAARRGGBB on a
                // little-endian machine.
                block = pdfIntRenderingSurface.Bitmap;
                alphaIndex = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {
                    // For a byte surface: red, green, blue, alpha.
                    red = 0;
                    green = 1;
                    blue = 2;
                    alphaIndex = 3;
                    block = pdfByteRenderingSurface.Bitmap;
                }
            }

            // A surface of neither kind leaves block null, and nothing is drawn.
            if (block != null)
            {
                var t = new double[1];

                byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
                byte[] shadingRgb = new byte[3];

                for (int i = 0; i < m_shadingSteps; i++)
                {
                    t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                    var color = patternShading.CalculateColor(t);
                    patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                    shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                    shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                    shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                    shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double patternX = j;
                        double patternY = i;

                        drawMatrix.TransformPoint(ref patternX, ref patternY);

                        // Same projection as the strip overloads: index 0 at the start point and
                        // 255 at the end point.
                        int num = (int)((((patternX - x0) * dx) + ((patternY - y0) * dy)) / lengthSquared * 255);

                        if (num < 0)
                        {
                            if (!patternShading.Extend[0])
                            {
                                continue;
                            }

                            num = 0;
                        }
                        else if (num >= m_shadingSteps)
                        {
                            if (!patternShading.Extend[1])
                            {
                                continue;
                            }

                            num = 255;
                        }

                        // The byte offset of pixel (row i, column j) in the flat bitmap is (i *
                        // width + j) * 4 for both kinds.
                        Buffer.BlockCopy(shadingRgbAlpha, num * 4, block, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial drawer for a general surface. The setup is shared; then one of two branches, for
        /// an int or a byte rendering surface, repeats the full table build and per-pixel root
        /// solving with that surface's byte order. Any other surface type is left untouched.
        /// </summary>
        internal static void DrawShadingType3(GraphicShading patternShading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int scale)
        {
            PdfCosArray boundBox = patternShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (boundBox == null || boundBox.Length < 6)
            {
                return;
            }

            double x0 = boundBox.GetElementAsNumber(0);
            double y0 = boundBox.GetElementAsNumber(1);
            double r0 = boundBox.GetElementAsNumber(2);
            double x1 = boundBox.GetElementAsNumber(3);
            double y1 = boundBox.GetElementAsNumber(4);
            double r1 = boundBox.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = patternShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Same coefficient a as in the strip overloads; a zero value selects the linear solve
            // in the loop.
            double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            var drawMatrix = new PdfMatrix(matrix);
            drawMatrix.Invert();

            bool flag = false;

            // flag marks an end circle lying inside the start circle and selects the smaller root
            // below.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }


            var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {

                var block = pdfIntRenderingSurface.Bitmap;

                // Table entries in blue, green, red, alpha order for the int surface.
                int red = 2;
                int green = 1;
                int blue = 0;
                int alphaIndex = 3;

                var t = new double[1];

                byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
                byte[] shadingRgb = new byte[3];

                for (int i = 0; i < m_shadingSteps; i++)
                {
                    t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                    var color = patternShading.CalculateColor(t);
                    patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                    shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                    shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                    shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                    shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double patternX = j;
                        double patternY = i;

                        drawMatrix.TransformPoint(ref patternX, ref patternY);

                        // b and c combine the mapped pixel with the start circle exactly as in the
                        // strip overloads.
                        double b = (-2) * (((patternX - x0) * (x1 - x0)) + ((patternY - y0) * (y1 - y0)) + r0 * (r1 - r0));
                        double c = (patternX - x0) * (patternX - x0) + (patternY - y0) * (patternY - y0) - r0 * r0;

                        double s;

                        if (a == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            // A discriminant below zero leaves the pixel untouched.
                            double d = b * b - 4 * a * c;

                            if (d < 0)
                            {
                                continue;
                            }

                            double sqrtd = Math.Sqrt(d);
                            double s1, s2;

                            if (a > 0)
                            {
                                s1 = (-b - sqrtd) / (2 * a);
                                s2 = (-b + sqrtd) / (2 * a);
                            }
                            else
                            {
                                s2 = (-b - sqrtd) / (2 * a);
                                s1 = (-b + sqrtd) / (2 * a);
                            }

                            // The root preference follows flag, with each Extend flag allowing the
                            // preferred root outside 0..1.
                            if (flag == true)
                            {
                                if (s1 < 0 && !patternShading.Extend[0])
                                {
                                    s = s2;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }
                            else
                            {
                                if (s2 > 1 && !patternShading.Extend[1])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s2;
                                }
                            }

                            // A negative radius at the chosen s means no circle, so the pixel is
                            // skipped.
                            if (((r0 + s * (r1 - r0))) < 0)
                            {
                                continue;
                            }
                        }

                        int num = (int)(s * 255);

                        if (num < 0)
                        {
                            if (!patternShading.Extend[0])
                            {
                                continue;
                            }
                            else
                            {
                                num = 0;
                            }
                        }

                        if (num >= m_shadingSteps)
                        {
                            if (!patternShading.Extend[1])
                            {
                                continue;
                            }
                            else
                            {
                                num = 255;
                            }
                        }

                        // Writes the entry at byte offset (i * width + j) * 4 of the flat int
                        // bitmap.
                        Buffer.BlockCopy(shadingRgbAlpha, (num) * 4, block, (i * width + j) * 4, 4);
                    }
                }
            }
            else
            {
                var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {

                    var block = pdfByteRenderingSurface.Bitmap;

                    // Table entries in red, green, blue, alpha order for the byte surface.
                    int red = 0;
                    int green = 1;
                    int blue = 2;
                    int alphaIndex = 3;

                    var t = new double[1];

                    byte[] shadingRgbAlpha = new byte[m_shadingSteps * 4];
                    byte[] shadingRgb = new byte[3];

                    for (int i = 0; i < m_shadingSteps; i++)
                    {
                        t[0] = ((t1 - t0) * i / m_shadingSteps) + t0;

                        var color = patternShading.CalculateColor(t);
                        patternShading.ColorSpace.ConvertToRgb(color, 0, shadingRgb, 0, scale);

                        shadingRgbAlpha[(4 * i) + alphaIndex] = (byte)alpha;
                        shadingRgbAlpha[(4 * i) + red] = shadingRgb[0];
                        shadingRgbAlpha[(4 * i) + green] = shadingRgb[1];
                        shadingRgbAlpha[(4 * i) + blue] = shadingRgb[2];
                    }

                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            double patternX = j;
                            double patternY = i;

                            drawMatrix.TransformPoint(ref patternX, ref patternY);

                            double b = (-2) * (((patternX - x0) * (x1 - x0)) + ((patternY - y0) * (y1 - y0)) + r0 * (r1 - r0));
                            double c = (patternX - x0) * (patternX - x0) + (patternY - y0) * (patternY - y0) - r0 * r0;

                            double s;

                            if (a == 0)
                            {
                                s = -c / b;
                            }
                            else
                            {
                                double d = b * b - 4 * a * c;

                                if (d < 0)
                                {
                                    continue;
                                }

                                double sqrtd = Math.Sqrt(d);
                                double s1, s2;

                                // Roots are ordered so that s1 <= s2, as in the int branch.
                                if (a > 0)
                                {
                                    s1 = (-b - sqrtd) / (2 * a);
                                    s2 = (-b + sqrtd) / (2 * a);
                                }
                                else
                                {
                                    s2 = (-b - sqrtd) / (2 * a);
                                    s1 = (-b + sqrtd) / (2 * a);
                                }

                                if (flag == true)
                                {
                                    if (s1 < 0 && !patternShading.Extend[0])
                                    {
                                        s = s2;
                                    }
                                    else
                                    {
                                        s = s1;
                                    }
                                }
                                else
                                {
                                    if (s2 > 1 && !patternShading.Extend[1])
                                    {
                                        s = s1;
                                    }
                                    else
                                    {
                                        s = s2;
                                    }
                                }

                                if (((r0 + s * (r1 - r0))) < 0)
                                {
                                    continue;
                                }
                            }

                            int num = (int)(s * 255);

                            if (num < 0)
                            {
                                if (!patternShading.Extend[0])
                                {
                                    continue;
                                }
                                else
                                {
                                    num = 0;
                                }
                            }

                            if (num >= m_shadingSteps)
                            {
                                if (!patternShading.Extend[1])
                                {
                                    continue;
                                }
                                else
                                {
                                    num = 255;
                                }
                            }

                            // Writes the RGBA entry at byte offset (i * width + j) * 4 of the flat
                            // byte bitmap.
                            Buffer.BlockCopy(shadingRgbAlpha, (num) * 4, block, (i * width + j) * 4, 4);
                        }
                    }
                }
            }
        }

        #endregion

        #region Shading Type 4, 5 Drawing Functions

        /// <summary>
        /// Triangle mesh drawer for a general surface. Vertex reading and triangle assembly are the
        /// same as in the strip overloads, and the surface kind is resolved inside DrawTriangle.
        /// </summary>
        internal static void DrawShadingType45(GraphicShading patternShading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int scale)
        {
            var triangleBlock = new DeviceLayout[3];

            for (var i = 0; i < 3; i++)
            {
                triangleBlock[i] = new DeviceLayout();
            }

            var shadingBlock = new ShadingVerticisesBlock();

            if (shadingBlock.CheckDomain(patternShading) == false)
            {
                return;
            }

            while (!shadingBlock.LoopFinished)
            {
                var layout = new DeviceLayout();
                var value = shadingBlock.ReadNextVerticises(layout, matrix, scale);

                // Value 0 starts a new triangle from this vertex and the next two; 1 continues
                // from the last two vertices; any other value keeps the first vertex and the last
                // one.
                if (value == 0)
                {
                    triangleBlock[0] = layout;
                    for (var i = 1; i < 3; i++)
                    {
                        var valueRead = shadingBlock.ReadNextVerticises(triangleBlock[i], matrix, scale);
                    }
                }
                else if (value == 1)
                {
                    triangleBlock[0] = triangleBlock[1];
                    triangleBlock[1] = triangleBlock[2];
                    triangleBlock[2] = layout;
                }
                else
                {
                    triangleBlock[1] = triangleBlock[2];
                    triangleBlock[2] = layout;
                }

                DrawTriangle(surface, alpha, triangleBlock);
            }
        }

        #endregion

        #region Shading Type 6, 7 Drawing Functions

        /// <summary>
        /// Row mesh drawer for a general surface; the two-row buffer and triangle pattern are the
        /// same as in the strip overloads.
        /// </summary>
        internal static void DrawShadingType67(GraphicShading patternShading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int scale)
        {
            int verticesPerRow = (int)patternShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            var verticisesBlock = new ShadingVerticisesBlock();
            if (verticisesBlock.CheckDomain(patternShading) == false)
            {
                return;
            }

            var verticesBlock = ReadFirstRows(verticisesBlock, verticesPerRow, matrix, scale);

            if (verticesBlock == null)
            {
                return;
            }

            int n = 0;

            while (true)
            {
                int s = n * verticesPerRow;
                // e is the half that receives the next row, always the half not holding the
                // previous one.
                int e = (1 - n) * verticesPerRow;

                if (!verticisesBlock.ReadArrayOfVerticises(verticesBlock, e, verticesPerRow, matrix, scale))
                {
                    return;
                }

                var group = new DeviceLayout[3];
                for (var i = 1; i < verticesPerRow; i++)
                {
                    // Triangle order matches the strip overloads: (prev i, new i - 1, prev i - 1),
                    // then (prev i, new i - 1, new i).
                    group[0] = verticesBlock[s + i];
                    group[1] = verticesBlock[e + i - 1];
                    group[2] = verticesBlock[s + i - 1];
                    DrawTriangle(surface, alpha, group);

                    group[2] = verticesBlock[e + i];
                    DrawTriangle(surface, alpha, group);
                }

                n = 1 - n;
            }
        }

        /// <summary>
        /// Reads the first row of vertices, one vertex at a time, into a buffer of 2 *
        /// verticesPerRow; the loop reads each next row into the other half. It returns null if the
        /// stream ends early, or if doubling the count would overflow an int.
        /// </summary>
        private static DeviceLayout[] ReadFirstRows(ShadingVerticisesBlock reader, int verticesPerRow, PdfMatrix matrix, int scale)
        {
            // Guards the doubling below: a verticesPerRow above int.MaxValue / 2 would make
            // verticesPerRow * 2 wrap to a negative number.
            if (verticesPerRow > int.MaxValue / 2)
            {
                return null;
            }

            int total = verticesPerRow * 2;
            // The list grows one vertex at a time, so the final array is built only after the
            // first row has been read in full.
            var vertices = new List<DeviceLayout>();

            while (vertices.Count < total)
            {
                // A one-element array lets the array reader fill a single fresh vertex, so no two
                // slots share an object.
                var vertex = new DeviceLayout[] { new DeviceLayout() };
                // The && short-circuits, so only the first verticesPerRow slots are read from the
                // stream; the rest stay fresh placeholders.
                if (vertices.Count < verticesPerRow && !reader.ReadArrayOfVerticises(vertex, 0, 1, matrix, scale))
                {
                    return null;
                }

                vertices.Add(vertex[0]);
            }

            // Returns exactly 2 * verticesPerRow vertices; for 3 per row that is 6, with slots 0
            // to 2 read and 3 to 5 blank.
            return vertices.ToArray();
        }

        #endregion

        #region Triangle drawing helpers

        /// <summary>
        /// Triangle filler for a general surface. It uses the same scanline walk as the strip
        /// overloads, with the byte order and flat bitmap chosen from the surface kind before the
        /// rows are walked.
        /// </summary>
        private static void DrawTriangle(PdfRenderingSurface surface, int alpha, DeviceLayout[] vertexBlock)
        {
            double minY = vertexBlock[0].Y;
            double maxY = vertexBlock[0].Y;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertexBlock[i].Y)
                {
                    minY = vertexBlock[i].Y;
                }

                if (maxY < vertexBlock[i].Y)
                {
                    maxY = vertexBlock[i].Y;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int beginIndex = (int)Math.Floor(minY);
            int endIndex = (int)Math.Ceiling(maxY);

            if (beginIndex < 0)
            {
                beginIndex = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] rgbAlpha = new byte[4];

            var xl = new double[3];
            var rl = new double[3];
            var gl = new double[3];
            var bl = new double[3];

            // Byte positions are fixed below, once the surface kind is known.
            int indexOfRed = 0;
            int indexOfGreen = 0;
            int indexOfBlue = 0;
            int indexOfAlpha = 0;

            Array bitmap = null;

            var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                bitmap = pdfIntRenderingSurface.Bitmap;
                indexOfAlpha = 3;
                indexOfRed = 2;
                indexOfGreen = 1;
                indexOfBlue = 0;
            }
            else
            {
                var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {
                    indexOfRed = 0;
                    indexOfGreen = 1;
                    indexOfBlue = 2;
                    indexOfAlpha = 3;
                    bitmap = pdfByteRenderingSurface.Bitmap;
                }
            }

            // Alpha goes into whichever byte the surface kind uses for it.
            rgbAlpha[indexOfAlpha] = (byte)alpha;

            if (endIndex >= height)
            {
                endIndex = height - 1;
            }

            for (var index = beginIndex; index <= endIndex; index++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    var device1 = vertexBlock[i];
                    var device2 = vertexBlock[(i + 1) % 3];

                    // Edge crossings and their colours are found exactly as in the strip
                    // overloads.
                    if (IntersectScanline(index, device1.X, device1.Y, device2.X, device2.Y, ref xl[count]))
                    {
                        rl[count] = device1.Red + (device2.Red - device1.Red) * (index - device1.Y) / (device2.Y - device1.Y);
                        gl[count] = device1.Green + (device2.Green - device1.Green) * (index - device1.Y) / (device2.Y - device1.Y);
                        bl[count] = device1.Blue + (device2.Blue - device1.Blue) * (index - device1.Y) / (device2.Y - device1.Y);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int beginX, endX, index1, index2;

                    if (xl[0] < xl[1])
                    {
                        beginX = (int)Math.Floor(xl[0]);
                        endX = (int)Math.Ceiling(xl[1]);
                        index1 = 0;
                        index2 = 1;
                    }
                    else
                    {
                        beginX = (int)Math.Floor(xl[1]);
                        endX = (int)Math.Ceiling(xl[0]);
                        index1 = 1;
                        index2 = 0;
                    }

                    int beginIndex1 = beginX;
                    int endIndex1 = endX;

                    if (beginIndex1 < 0)
                    {
                        beginIndex1 = 0;
                    }

                    if (endIndex1 > width)
                    {
                        endIndex1 = width;
                    }

                    // Same colour step as the strip overloads; an empty span never uses it.
                    double deltaR = (rl[index2] - rl[index1]) / (endX - beginX);
                    double deltaG = (gl[index2] - gl[index1]) / (endX - beginX);
                    double deltaB = (bl[index2] - bl[index1]) / (endX - beginX);

                    double curR = rl[index1] + (beginIndex1 - beginX) * deltaR;
                    double curG = gl[index1] + (beginIndex1 - beginX) * deltaG;
                    double curB = bl[index1] + (beginIndex1 - beginX) * deltaB;

                    for (int k = beginIndex1; k < endIndex1; k++)
                    {
                        curR += deltaR;
                        curG += deltaG;
                        curB += deltaB;

                        rgbAlpha[indexOfRed] = (byte)(curR * 255 + 0.5);
                        rgbAlpha[indexOfGreen] = (byte)(curG * 255 + 0.5);
                        rgbAlpha[indexOfBlue] = (byte)(curB * 255 + 0.5);

                        // Writes at byte offset (index * width + k) * 4 of the flat bitmap, the
                        // same pixel address the other general-surface drawers use.
                        Buffer.BlockCopy(rgbAlpha, 0, bitmap, (index * width + k) * 4, 4);
                    }
                }
            }
        }

        #endregion
    }
}
