/*
 * Rasterizes PDF-style smooth shadings (function-based, axial, radial, free-form triangle mesh and
 * lattice mesh) into pixel buffers, in three overload sets: int strip surfaces, byte strip
 * surfaces and whole PdfRenderingSurface objects, which differ only in pixel layout. The
 * function-based, axial and radial paths visit every device pixel, map it back through an inverted
 * matrix into shading space and write a colour there. Axial and radial first fill a 256-entry
 * colour table and then only look up an index per pixel. The mesh paths read vertices through a
 * ReferenceDesigner decoder and pass each triangle to FillTriangle, which scans rows with
 * IntersectEdge.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Holds only static drawing routines, and every routine keeps its working state in locals, so
    /// calls share nothing and need no particular order.
    /// </summary>
    internal class NetworkLoader
    {
        internal const int lastManager = 256;

        /// <summary>
        /// Does nothing; callers use the static members directly.
        /// </summary>
        public NetworkLoader()
        {
        }

        /// <summary>
        /// Builds the pixel-to-shading-space matrix for the function-based overloads: the optional
        /// six-number Matrix entry becomes shadingMatrix, then the inverses of transform and
        /// shadingMatrix are combined into one matrix. The axial and radial paths do not call this;
        /// they invert transform alone and never read Matrix.
        /// </summary>
        private static PdfMatrix GetInverseMapping(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The "as" cast gives null when the entry is missing or is not an array, and the
            // default-constructed matrix is then used unchanged.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // Entries 0 to 5 are read in order as the six matrix numbers.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Inverts a new matrix built from transform rather than calling Invert on transform
            // itself.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();
            // The combined matrix is applied to every pixel by the callers, so this product is
            // computed once per shading rather than once per pixel.
            inverse.Multiply(shadingInverse, true);
            return inverse;
        }

        /// <summary>
        /// Finds where the horizontal line at y crosses the edge from (x0,y0) to (x1,y1). The
        /// result goes into x by linear interpolation. Horizontal edges never count. Only the
        /// endpoint with the smaller y counts, so a row passing exactly through a middle vertex is
        /// reported by just one of the edges meeting there.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }

            if (y0 < y1)
            {
                // Rows form the half-open range [y0, y1): an edge from y0 = 2 to y1 = 5 reports
                // rows 2, 3 and 4 but not 5, so at a shared vertex the row is counted once.
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else if (y < y1 || y >= y0)
            {
                return false;
            }

            // Worked example: the edge (0,0) to (10,10) crossed by row 4 gives x = 0 + 10 * 4 / 10
            // = 4. The divisor cannot be zero because horizontal edges have already returned.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Function-based fill into an int strip: each pixel whose back-mapped point lies inside
        /// the Domain rectangle gets the shading's colour at that point, and pixels outside keep
        /// whatever the bitmap already held.
        /// </summary>
        internal static void ConnectMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseMapping(shading, transform);
            if (inverse == null)
            {
                return;
            }

            // A missing or non-array Domain falls back to the unit square [0 1 0 1]; a present
            // array with fewer than four entries draws nothing at all.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            // The four Domain numbers are read as xMin, xMax, yMin, yMax, in that order.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            // The fourth slot carries alpha so the byte overloads can copy one whole pixel at
            // once; this int overload packs only the first three slots and shifts alpha in
            // separately.
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            // Each pixel is sampled at its integer corner coordinate (col, row), not at its
            // centre.
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // The bounds are inclusive, so a point exactly on xMax or yMax is still drawn.
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    // The same two-element array is refilled for every pixel and handed to
                    // CalculateColor.
                    point[0] = x;
                    point[1] = y;
                    double[] color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    // Packs the pixel as 0xAARRGGBB: alpha 255 with RGB (16, 32, 48) becomes
                    // 0xFF102030. An alpha of 128 or more sets the sign bit, so the int is
                    // negative but carries the same bit pattern.
                    bitmap[row][col] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Function-based fill into a byte strip: same Domain test and colour evaluation as the int
        /// overload, but each pixel is stored as four consecutive bytes R, G, B, A.
        /// </summary>
        internal static void ConnectMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseMapping(shading, transform);
            if (inverse == null)
            {
                return;
            }

            // Domain defaulting and the short-array early return match the int overload.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgb = new byte[4];
            // Alpha is stored once in the fourth slot before the loops and travels with every
            // copied pixel.
            rgb[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    // Carries the device pixel into shading space through the combined inverse
                    // from GetInverseMapping.
                    inverse.TransformPoint(ref x, ref y);
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    double[] color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    // Copies the four bytes to byte offset col * 4 of the row: column 5 occupies
                    // bytes 20 to 23.
                    Buffer.BlockCopy(rgb, 0, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill into an int strip: each pixel is projected onto the line from the start point
        /// to the end point, the projected fraction picks an entry of a precomputed 256-colour
        /// table, and the Extend flags decide whether pixels beyond either end are clamped or left
        /// untouched.
        /// </summary>
        internal static void AddProcess(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // A missing Coords array, or one with fewer than four numbers, draws nothing.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            // Coords are read as start point (x0, y0) followed by end point (x1, y1).
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double tMin = 0.0;
            double tMax = 1.0;
            // Only the first two Domain numbers are used; if the entry is absent or shorter, the
            // parameter runs from 0 to 1.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // Dividing by the squared length later makes the projection 0 at the start point and 1
            // at the end point without taking a square root.
            double lengthSquared = (dx * dx) + (dy * dy);
            // Only transform is inverted here, so device pixels map back to the space in which
            // Coords are given.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            // Table entries are laid out B, G, R, A; on a little-endian machine those four bytes
            // read as the same 0xAARRGGBB int that the function-based overload packs by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] parameter = new double[1];
            // 256 entries of four bytes each gives 1024 bytes.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                // Entry i is sampled at tMin + (tMax - tMin) * i / 256. With Domain 0 to 1, entry
                // 0 is at 0, entry 128 at 0.5 and entry 255 at 0.99609375, so tMax itself is never
                // sampled.
                parameter[0] = ((tMax - tMin) * i / 256.0) + tMin;
                // CalculateColor runs 256 times here, however large the surface, instead of once
                // per pixel.
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[(4 * i) + alphaIndex] = (byte)alpha;
                colorTable[(4 * i) + redIndex] = rgb[0];
                colorTable[(4 * i) + greenIndex] = rgb[1];
                colorTable[(4 * i) + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Worked example: start (0,0), end (100,0), pixel mapped to (50,20): position
                    // = (50 * 100 + 20 * 0) / 10000 = 0.5, and the y offset does not matter
                    // because the axis is horizontal.
                    double position = (((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared;
                    // The cast truncates toward zero, so position 0.5 gives index 127, and a
                    // position of -0.003 gives -0.765, which becomes index 0 and is drawn without
                    // Extend. Index 256 is reached only at position 256 / 255 or beyond.
                    int index = (int)(position * 255.0);
                    // Before the start point: with Extend[0] the pixel takes the first table
                    // entry, otherwise it is left unchanged.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // The byte offset col * 4 into an int row lands exactly on int element col, so
                    // one four-byte table entry becomes one pixel.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill into a byte strip: identical projection, indexing and Extend handling to the
        /// int overload, but table entries are laid out R, G, B, A to match byte rows.
        /// </summary>
        internal static void AddProcess(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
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
            double tMin = 0.0;
            double tMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = (dx * dx) + (dy * dy);
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // R, G, B, A byte order, the reverse of the int overload's colour bytes.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                parameter[0] = ((tMax - tMin) * i / 256.0) + tMin;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[(4 * i) + alphaIndex] = (byte)alpha;
                colorTable[(4 * i) + redIndex] = rgb[0];
                colorTable[(4 * i) + greenIndex] = rgb[1];
                colorTable[(4 * i) + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Same projection as the int overload: 0 at the start point, 1 at the end
                    // point.
                    double position = (((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared;
                    // Truncation toward zero applies here too, so positions just below 0 still use
                    // entry 0.
                    int index = (int)(position * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Each pixel takes four bytes of the row, so column col starts at byte col *
                    // 4.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill into an int strip: for each pixel it solves for the parameter t whose
        /// circle, with centre and radius interpolated between the two Coords circles, passes
        /// through the pixel. One root is chosen, checked and turned into an index in the same
        /// 256-entry table scheme as the axial fill.
        /// </summary>
        internal static void FindEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are needed: x0, y0, r0 for the start circle and x1, y1, r1 for the end
            // circle; fewer draws nothing.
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
            double tMin = 0.0;
            double tMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            // Writing the circle test as |p - c(t)|^2 = r(t)^2 gives a quadratic in t. This is its
            // t^2 coefficient, |c1 - c0|^2 - (r1 - r0)^2, which does not depend on the pixel and
            // is computed once.
            double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            // Marks the end circle as lying inside the start circle: r0 > r1 and the centre
            // distance, truncated to an int, is below r0 - r1. Example: centres 2.9 apart truncate
            // to 2, and with r0 = 10, r1 = 7 the test 2 < 3 sets the flag.
            if (r0 > r1 && (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
            {
                endInsideStart = true;
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                parameter[0] = ((tMax - tMin) * i / 256.0) + tMin;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[(4 * i) + alphaIndex] = (byte)alpha;
                colorTable[(4 * i) + redIndex] = rgb[0];
                colorTable[(4 * i) + greenIndex] = rgb[1];
                colorTable[(4 * i) + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // quadB = -2 * ((p - c0) . (c1 - c0) + r0 * (r1 - r0)) and quadC = |p - c0|^2
                    // - r0^2, the remaining coefficients for this pixel.
                    double quadB = -2.0 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
                    double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
                    double t;
                    // When quadA is zero the equation is linear and t = -quadC / quadB. This
                    // branch skips the negative-radius test below.
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = (quadB * quadB) - (4.0 * quadA * quadC);
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so it is left unchanged.
                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        // Dividing by a negative 2 * quadA reverses the order of the two roots, so
                        // the assignments are swapped to keep tLow <= tHigh in both cases.
                        if (quadA > 0.0)
                        {
                            tLow = (-quadB - root) / (2.0 * quadA);
                            tHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2.0 * quadA);
                            tLow = (-quadB + root) / (2.0 * quadA);
                        }

                        // When the end circle lies inside the start circle, the smaller root is
                        // taken if it is not negative or if the start is extended; otherwise the
                        // larger root is used.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        // A root whose interpolated radius r0 + t * (r1 - r0) is negative is not a
                        // real circle, so the pixel is skipped.
                        if (r0 + (t * (r1 - r0)) < 0.0)
                        {
                            continue;
                        }
                    }

                    // Worked example: concentric circles at (0,0) with r0 = 0, r1 = 100 and a
                    // pixel at (50,0) give quadA = -10000, quadB = 0, quadC = 2500, discriminant
                    // 1e8 and root 10000. Then tHigh = 0.5, tLow = -0.5, t = 0.5, radius 50, index
                    // 127.
                    int index = (int)(t * 255.0);
                    // Clamping follows the axial rule. The two tests are separate ifs, but only
                    // one can hold for a given index.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Same four-byte copy into int element col of the row as the axial fill.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill into a byte strip: the quadratic, root choice and Extend rules are those of
        /// the int overload, and only the table byte order and the row type differ.
        /// </summary>
        internal static void FindEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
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
            double tMin = 0.0;
            double tMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            // Same end-inside-start test, including the truncation of the centre distance to an
            // int.
            if (r0 > r1 && (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
            {
                endInsideStart = true;
            }

            // R, G, B, A table order for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                parameter[0] = ((tMax - tMin) * i / 256.0) + tMin;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[(4 * i) + alphaIndex] = (byte)alpha;
                colorTable[(4 * i) + redIndex] = rgb[0];
                colorTable[(4 * i) + greenIndex] = rgb[1];
                colorTable[(4 * i) + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    double quadB = -2.0 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
                    double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
                    double t;
                    // Linear case when the two radii differ by exactly the centre distance; the
                    // negative-radius test is not applied on this path.
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = (quadB * quadB) - (4.0 * quadA * quadC);
                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (quadA > 0.0)
                        {
                            tLow = (-quadB - root) / (2.0 * quadA);
                            tHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2.0 * quadA);
                            tLow = (-quadB + root) / (2.0 * quadA);
                        }

                        // Root choice depends only on endInsideStart and the Extend flags, never
                        // on the surface type.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        if (r0 + (t * (r1 - r0)) < 0.0)
                        {
                            continue;
                        }
                    }

                    // Parameter t maps straight to a table index, so t = 1 gives 255 and t = 0.5
                    // gives 127.
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Writes four bytes at byte col * 4 of the row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh into an int strip: the decoder supplies one vertex per pass with
        /// an edge flag, a three-slot window is updated from that flag, and the current triangle is
        /// filled after every pass.
        /// </summary>
        internal static void UpdateView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ReferenceDesigner decoder = new ReferenceDesigner();
            // When QuoteBuilder returns false for this shading, nothing is drawn.
            if (!decoder.QuoteBuilder(shading))
            {
                return;
            }

            // Starts with three separate vertex objects so that the shifts done for nonzero flags
            // always have objects to move.
            EditorSerializer[] triangle = new EditorSerializer[3]
            {
                new EditorSerializer(),
                new EditorSerializer(),
                new EditorSerializer()
            };
            // Runs until the decoder reports CleanTeltanex; each pass calls CloseNode once, or
            // three times when a new triangle starts.
            while (!decoder.CleanTeltanex)
            {
                EditorSerializer vertex = new EditorSerializer();
                // CloseNode fills the new vertex and returns its edge flag; transform and
                // conversionMode are passed on to it unchanged.
                int edgeFlag = decoder.CloseNode(vertex, transform, conversionMode);
                // Flag 0 starts a fresh triangle: the new vertex becomes the first slot, and the
                // two existing slot objects are filled by two more CloseNode calls whose flags are
                // ignored.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        decoder.CloseNode(triangle[i], transform, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 drops the first vertex; any other nonzero flag keeps it. Example:
                    // with window (A, B, C) and new vertex D, flag 1 gives (B, C, D), while flag 2
                    // or any other nonzero value gives (A, C, D).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Exactly one triangle is filled per loop pass, whichever flag was read.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Free-form triangle mesh into a byte strip: the window logic matches the int overload,
        /// and only the FillTriangle overload that writes the pixels differs.
        /// </summary>
        internal static void UpdateView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ReferenceDesigner decoder = new ReferenceDesigner();
            if (!decoder.QuoteBuilder(shading))
            {
                return;
            }

            EditorSerializer[] triangle = new EditorSerializer[3]
            {
                new EditorSerializer(),
                new EditorSerializer(),
                new EditorSerializer()
            };
            while (!decoder.CleanTeltanex)
            {
                EditorSerializer vertex = new EditorSerializer();
                // The returned flag alone decides whether the window restarts or slides.
                int edgeFlag = decoder.CloseNode(vertex, transform, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        decoder.CloseNode(triangle[i], transform, conversionMode);
                    }
                }
                else
                {
                    // Only flag 1 shifts the first slot; other nonzero flags leave it in place.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Fills through the byte-strip FillTriangle, which stores pixels as R, G, B, A.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh into an int strip: vertices arrive one row of VerticesPerRow at a time, two
        /// rows are kept in a ping-pong buffer, and each pair of neighbouring rows is drawn as a
        /// strip of 2 * (VerticesPerRow - 1) triangles.
        /// </summary>
        internal static void BatchBuildGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            // A missing VerticesPerRow reads as 0, and the cast truncates, so 3.7 becomes 3. Fewer
            // than two vertices per row forms no cell, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }

            ReferenceDesigner decoder = new ReferenceDesigner();
            if (!decoder.QuoteBuilder(shading))
            {
                return;
            }

            // Holds two rows: slots 0 to n - 1 and slots n to 2n - 1, which take turns as the
            // current row and the row being read.
            EditorSerializer[] rows = new EditorSerializer[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new EditorSerializer();
            }

            // Reads the first row into the first half before the first cell. A failed read ends
            // drawing.
            if (!decoder.DisposeServer(rows, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            // rowIndex is always 0 or 1 and selects which half is the current row.
            int rowIndex = 0;
            while (true)
            {
                // Example with n = 3: rowIndex 0 gives currentRow 0 and nextRow 3, and rowIndex 1
                // gives currentRow 3 and nextRow 0.
                int currentRow = rowIndex * verticesPerRow;
                int nextRow = (1 - rowIndex) * verticesPerRow;
                // Reads the next row into the other half. When the read fails the loop ends, and
                // every strip already drawn stays on the surface.
                if (!decoder.DisposeServer(rows, nextRow, verticesPerRow, transform, conversionMode))
                {
                    break;
                }

                // The array holds references into rows and is only read by FillTriangle, so it can
                // be refilled for each cell.
                EditorSerializer[] triangle = new EditorSerializer[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // Cell j lies between columns j - 1 and j. Its first triangle is (current j,
                    // next j - 1, current j - 1), and its second swaps the last vertex for next j.
                    // With n = 3 the first strip uses slots (1,3,0), (1,3,4), (2,4,1), (2,4,5).
                    triangle[0] = rows[currentRow + j];
                    triangle[1] = rows[nextRow + j - 1];
                    triangle[2] = rows[currentRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }

                // The row just read becomes the current row, and the old current half is
                // overwritten by the next read, so at most two rows are held at once.
                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Lattice mesh into a byte strip: same two-row ping-pong and triangle split as the int
        /// overload.
        /// </summary>
        internal static void BatchBuildGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            // Truncated VerticesPerRow, defaulting to 0, with the same lower limit of 2.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }

            ReferenceDesigner decoder = new ReferenceDesigner();
            if (!decoder.QuoteBuilder(shading))
            {
                return;
            }

            EditorSerializer[] rows = new EditorSerializer[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new EditorSerializer();
            }

            // Without a first row there is no strip to draw, so the method returns before the
            // loop.
            if (!decoder.DisposeServer(rows, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowIndex = 0;
            while (true)
            {
                int currentRow = rowIndex * verticesPerRow;
                int nextRow = (1 - rowIndex) * verticesPerRow;
                // The first failed row read ends drawing.
                if (!decoder.DisposeServer(rows, nextRow, verticesPerRow, transform, conversionMode))
                {
                    break;
                }

                EditorSerializer[] triangle = new EditorSerializer[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // Same two triangles per cell, sharing the diagonal from current j to next j -
                    // 1.
                    triangle[0] = rows[currentRow + j];
                    triangle[1] = rows[nextRow + j - 1];
                    triangle[2] = rows[currentRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }

                // Swaps which half is the current row.
                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Gouraud-fills one triangle on an int strip. Each vertex's lastManager is used as x,
        /// fontAvailable as y, and captionMap, rootCaption and generatorLength as red, green and
        /// blue on a 0 to 1 scale. For every covered row, the colour is interpolated along the two
        /// crossing edges and then linearly across the span between them.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, EditorSerializer[] vertices)
        {
            double minY = vertices[0].fontAvailable;
            double maxY = vertices[0].fontAvailable;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].fontAvailable)
                {
                    minY = vertices[i].fontAvailable;
                }

                if (maxY < vertices[i].fontAvailable)
                {
                    maxY = vertices[i].fontAvailable;
                }
            }

            // When all three vertices share one y, every edge is horizontal and none would report
            // a crossing, so the row loop is skipped entirely.
            if (minY == maxY)
            {
                return;
            }

            // The covered rows run from floor(minY) to ceil(maxY): y from 2.3 to 7.6 gives rows 2
            // to 8. Rows with no crossings drop out later through the edge count.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            // One slot for each of the three edges; only the first two are used when a row is
            // filled.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // B, G, R, A order inside each four-byte int pixel.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // Clips the last row to the strip so row indices stay inside the bitmap.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int edgeCount = 0;
                // Visits the edges 0 to 1, 1 to 2 and 2 to 0.
                for (int k = 0; k < 3; k++)
                {
                    EditorSerializer start = vertices[k];
                    EditorSerializer end = vertices[(k + 1) % 3];
                    // The crossing x goes straight into the next free slot. IntersectEdge writes
                    // nothing when it returns false, and edgeCount advances only on a hit.
                    if (IntersectEdge(row, start.lastManager, start.fontAvailable, end.lastManager, end.fontAvailable, ref edgeX[edgeCount]))
                    {
                        // Colours use the same fraction along the edge as x. Example: an edge from
                        // y = 0 with red 0 to y = 10 with red 1 gives red 0.4 at row 4. Horizontal
                        // edges never reach here, so the divisor is never zero.
                        edgeRed[edgeCount] = start.captionMap + ((end.captionMap - start.captionMap) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeGreen[edgeCount] = start.rootCaption + ((end.rootCaption - start.rootCaption) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeBlue[edgeCount] = start.generatorLength + ((end.generatorLength - start.generatorLength) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeCount++;
                    }
                }

                // Only rows crossed by exactly two edges are filled. A row outside the triangle
                // reports none.
                if (edgeCount != 2)
                {
                    continue;
                }

                int startX;
                int endX;
                int leftEdge;
                int rightEdge;
                // Orders the two crossings so the span runs left to right, and leftEdge and
                // rightEdge record which colour belongs to which end.
                if (edgeX[0] < edgeX[1])
                {
                    // Floor and ceiling widen the span to whole pixels: crossings at 3.2 and 8.7
                    // give startX 3 and endX 9.
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int fromX = startX;
                int toX = endX;
                // Clips the span to the row; toX is exclusive, so it may equal width.
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Steps are taken over the full unclipped span, so clipping does not change the
                // gradient. When both crossings round to the same column the span is empty and the
                // loop body never runs.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (endX - startX);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (endX - startX);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (endX - startX);
                // Advances the start colour past any columns clipped on the left: with startX = -5
                // and fromX = 0 it begins five steps in.
                double red = edgeRed[leftEdge] + ((fromX - startX) * redStep);
                double green = edgeGreen[leftEdge] + ((fromX - startX) * greenStep);
                double blue = edgeBlue[leftEdge] + ((fromX - startX) * blueStep);
                for (int col = fromX; col < toX; col++)
                {
                    // The colour is stepped before each write, so column c receives the left
                    // colour plus (c - startX + 1) steps.
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    // Scales each component to 0 to 255 and rounds to nearest: 0.5 becomes 128.
                    pixel[redIndex] = (byte)((red * 255.0) + 0.5);
                    pixel[greenIndex] = (byte)((green * 255.0) + 0.5);
                    pixel[blueIndex] = (byte)((blue * 255.0) + 0.5);
                    // Writes four bytes at byte offset col * 4, which is int element col of the
                    // row.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Gouraud-fills one triangle on a byte strip, using the same row scan and colour
        /// interpolation as the int overload but writing R, G, B, A bytes.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, EditorSerializer[] vertices)
        {
            double minY = vertices[0].fontAvailable;
            double maxY = vertices[0].fontAvailable;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].fontAvailable)
                {
                    minY = vertices[i].fontAvailable;
                }

                if (maxY < vertices[i].fontAvailable)
                {
                    maxY = vertices[i].fontAvailable;
                }
            }

            // A flat triangle has no edge IntersectEdge would accept, so it returns early.
            if (minY == maxY)
            {
                return;
            }

            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // R, G, B, A order for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int edgeCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    EditorSerializer start = vertices[k];
                    EditorSerializer end = vertices[(k + 1) % 3];
                    // Only edges whose half-open y range contains the row report a crossing.
                    if (IntersectEdge(row, start.lastManager, start.fontAvailable, end.lastManager, end.fontAvailable, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.captionMap + ((end.captionMap - start.captionMap) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeGreen[edgeCount] = start.rootCaption + ((end.rootCaption - start.rootCaption) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeBlue[edgeCount] = start.generatorLength + ((end.generatorLength - start.generatorLength) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeCount++;
                    }
                }

                // Rows not crossed by exactly two edges are skipped.
                if (edgeCount != 2)
                {
                    continue;
                }

                int startX;
                int endX;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int fromX = startX;
                int toX = endX;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Same per-column steps over the unclipped span as the int overload.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (endX - startX);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (endX - startX);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (endX - startX);
                double red = edgeRed[leftEdge] + ((fromX - startX) * redStep);
                double green = edgeGreen[leftEdge] + ((fromX - startX) * greenStep);
                double blue = edgeBlue[leftEdge] + ((fromX - startX) * blueStep);
                for (int col = fromX; col < toX; col++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)((red * 255.0) + 0.5);
                    pixel[greenIndex] = (byte)((green * 255.0) + 0.5);
                    pixel[blueIndex] = (byte)((blue * 255.0) + 0.5);
                    // Each pixel is four bytes at byte col * 4 of the row.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based fill for a whole surface held in one flat array: the bitmap type is
        /// chosen at run time, and a surface that is neither the int nor the byte kind receives
        /// nothing.
        /// </summary>
        internal static void ConnectMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseMapping(shading, transform);
            if (inverse == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            // Int surfaces keep the whole image in one int array, width ints per row.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                        // The flat index is row * width + col: width 100, row 2, col 5 gives
                        // element 205. Packing is 0xAARRGGBB as in the strip overload.
                        bitmap[(row * width) + col] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface byteSurface)
            {
                byte[] bitmap = byteSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                        // Byte offset (row * width + col) * 4: width 100, row 2, col 5 gives byte
                        // 820.
                        Buffer.BlockCopy(rgb, 0, bitmap, ((row * width) + col) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill for a whole surface: same projection and table as the strip overloads, with
        /// the byte order chosen from the surface's runtime type.
        /// </summary>
        internal static void AddProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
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
            double tMin = 0.0;
            double tMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = (dx * dx) + (dy * dy);
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // Typed as Array so one Buffer.BlockCopy call below serves both the int and the byte
            // bitmap.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Int surface: B, G, R, A table order.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface byteSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = byteSurface.Bitmap;
            }

            // Any other surface type leaves bitmap null and draws nothing.
            if (bitmap == null)
            {
                return;
            }

            double[] parameter = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                parameter[0] = ((tMax - tMin) * i / 256.0) + tMin;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[(4 * i) + alphaIndex] = (byte)alpha;
                colorTable[(4 * i) + redIndex] = rgb[0];
                colorTable[(4 * i) + greenIndex] = rgb[1];
                colorTable[(4 * i) + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    double position = (((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared;
                    int index = (int)(position * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // The same byte offset fits both arrays: in an int array (row * width + col) *
                    // 4 is the start of that int element, and in a byte array it is the pixel's
                    // first byte.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap, ((row * width) + col) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill for a whole surface: the quadratic solve and root choice of the strip
        /// overloads, with the table layout and flat array picked from the surface's runtime type.
        /// </summary>
        internal static void FindEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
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
            double tMin = 0.0;
            double tMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            if (r0 > r1 && (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
            {
                endInsideStart = true;
            }

            // Array lets one copy call serve either bitmap type.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface byteSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = byteSurface.Bitmap;
            }

            // A surface of another type leaves bitmap null, and nothing is drawn.
            if (bitmap == null)
            {
                return;
            }

            double[] parameter = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                parameter[0] = ((tMax - tMin) * i / 256.0) + tMin;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[(4 * i) + alphaIndex] = (byte)alpha;
                colorTable[(4 * i) + redIndex] = rgb[0];
                colorTable[(4 * i) + greenIndex] = rgb[1];
                colorTable[(4 * i) + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    double quadB = -2.0 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
                    double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
                    double t;
                    // Linear case, where t = -quadC / quadB.
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = (quadB * quadB) - (4.0 * quadA * quadC);
                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (quadA > 0.0)
                        {
                            tLow = (-quadB - root) / (2.0 * quadA);
                            tHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2.0 * quadA);
                            tLow = (-quadB + root) / (2.0 * quadA);
                        }

                        // Prefers the smaller root when the end circle lies inside the start
                        // circle.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        if (r0 + (t * (r1 - r0)) < 0.0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Copies one table entry to the pixel's byte offset in the flat array, as in
                    // the axial whole-surface fill.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap, ((row * width) + col) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for a whole surface: same decoder loop and flag-driven window as
        /// the strip overloads, filled by the whole-surface FillTriangle.
        /// </summary>
        internal static void UpdateView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ReferenceDesigner decoder = new ReferenceDesigner();
            if (!decoder.QuoteBuilder(shading))
            {
                return;
            }

            EditorSerializer[] triangle = new EditorSerializer[3]
            {
                new EditorSerializer(),
                new EditorSerializer(),
                new EditorSerializer()
            };
            // Loop ends when the decoder reports CleanTeltanex.
            while (!decoder.CleanTeltanex)
            {
                EditorSerializer vertex = new EditorSerializer();
                int edgeFlag = decoder.CloseNode(vertex, transform, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        decoder.CloseNode(triangle[i], transform, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 drops the oldest first vertex; other nonzero flags keep it.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Fills the current three-vertex window.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh for a whole surface: same row pairing and triangle split as the strip
        /// overloads.
        /// </summary>
        internal static void BatchBuildGroup(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }

            ReferenceDesigner decoder = new ReferenceDesigner();
            if (!decoder.QuoteBuilder(shading))
            {
                return;
            }

            // 2 * VerticesPerRow slots, two rows at a time.
            EditorSerializer[] rows = new EditorSerializer[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new EditorSerializer();
            }

            // The first row goes into slots 0 to n - 1, and a failed read draws nothing.
            if (!decoder.DisposeServer(rows, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowIndex = 0;
            while (true)
            {
                int currentRow = rowIndex * verticesPerRow;
                int nextRow = (1 - rowIndex) * verticesPerRow;
                // The next row goes into the half not currently in use, and failure ends the loop.
                if (!decoder.DisposeServer(rows, nextRow, verticesPerRow, transform, conversionMode))
                {
                    break;
                }

                EditorSerializer[] triangle = new EditorSerializer[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // First triangle of cell j: current j, next j - 1, current j - 1.
                    triangle[0] = rows[currentRow + j];
                    triangle[1] = rows[nextRow + j - 1];
                    triangle[2] = rows[currentRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }

                // Flips the halves so the row just read becomes the current row.
                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Gouraud-fills one triangle on a whole-surface flat bitmap: the row and span logic is
        /// that of the strip overloads, and the bitmap type and byte order are chosen at run time.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, EditorSerializer[] vertices)
        {
            double minY = vertices[0].fontAvailable;
            double maxY = vertices[0].fontAvailable;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].fontAvailable)
                {
                    minY = vertices[i].fontAvailable;
                }

                if (maxY < vertices[i].fontAvailable)
                {
                    maxY = vertices[i].fontAvailable;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Array allows one BlockCopy call for either flat bitmap type.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Int surface: B, G, R, A order within each int.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface byteSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = byteSurface.Bitmap;
            }

            // Alpha is set once and is never touched by the colour writes below.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int edgeCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    EditorSerializer start = vertices[k];
                    EditorSerializer end = vertices[(k + 1) % 3];
                    // Edge crossings use lastManager as x and fontAvailable as y, with the
                    // half-open row rule.
                    if (IntersectEdge(row, start.lastManager, start.fontAvailable, end.lastManager, end.fontAvailable, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.captionMap + ((end.captionMap - start.captionMap) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeGreen[edgeCount] = start.rootCaption + ((end.rootCaption - start.rootCaption) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeBlue[edgeCount] = start.generatorLength + ((end.generatorLength - start.generatorLength) * (row - start.fontAvailable) / (end.fontAvailable - start.fontAvailable));
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int startX;
                int endX;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                // Clipping keeps the start column at 0 or more and the exclusive end at width or
                // less.
                int fromX = startX;
                int toX = endX;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Colour steps span the unclipped width endX - startX.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (endX - startX);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (endX - startX);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (endX - startX);
                double red = edgeRed[leftEdge] + ((fromX - startX) * redStep);
                double green = edgeGreen[leftEdge] + ((fromX - startX) * greenStep);
                double blue = edgeBlue[leftEdge] + ((fromX - startX) * blueStep);
                for (int col = fromX; col < toX; col++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)((red * 255.0) + 0.5);
                    pixel[greenIndex] = (byte)((green * 255.0) + 0.5);
                    pixel[blueIndex] = (byte)((blue * 255.0) + 0.5);
                    // Flat byte offset (row * width + col) * 4 addresses the pixel in either array
                    // type.
                    Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + col) * 4, 4);
                }
            }
        }
    }
}
