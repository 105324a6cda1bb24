/*
 * Rasterizes PDF shadings straight into the pixel arrays of a rendering surface: function-based,
 * axial, radial, free-form triangle mesh and lattice-form mesh. Each kind has overloads for strip
 * surfaces, whose rows are separate int or byte arrays, and for surfaces holding one flat int or
 * byte array. The function-based methods map every device pixel back into shading space and
 * evaluate the shading there. The axial and radial methods first sample the shading into a
 * 256-entry color table, then pick an entry per pixel from a projection or a solved circle
 * parameter. The mesh methods read vertices through a decoder and pass each triangle to
 * FillTriangle, which scans rows with IntersectEdge and blends vertex colors; int surfaces get
 * alpha-red-green-blue pixels, byte surfaces red, green, blue, alpha bytes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Every member is static and there is no shared mutable state. Each entry point builds its own
    /// color table, scratch buffers and decoder on each call, so separate calls never see each
    /// other's data.
    /// </summary>
    internal class MenuItemQueue
    {
        /// <summary>
        /// Size of the color table built by the axial and radial methods. A parameter becomes an
        /// entry by multiplying by 255 and truncating, so valid entries run 0 through 255 and 0xff
        /// is the last one.
        /// </summary>
        internal const int keywordsSet = 256;

        /// <summary>
        /// Builds the map from device pixel coordinates back into the shading's own space. The
        /// device matrix is inverted, the shading's optional Matrix entry is inverted, and the two
        /// inverses are multiplied. With no Matrix entry, or one that is not an array, the
        /// default-constructed PdfMatrix is used in its place. Only the function-based methods call
        /// this; the axial, radial and mesh methods invert the device matrix alone.
        /// </summary>
        private static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // Only elements 0 to 5 are read, and the array's length is not checked first.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
                                   matrixArray.GetElementAsNumber(1),
                                   matrixArray.GetElementAsNumber(2),
                                   matrixArray.GetElementAsNumber(3),
                                   matrixArray.GetElementAsNumber(4),
                                   matrixArray.GetElementAsNumber(5));
            // Invert is applied to a new matrix built from the argument, not to the argument
            // itself, so the caller's matrix is not inverted here.
            PdfMatrix result = new PdfMatrix(matrix);
            result.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            result.Multiply(inverseShadingMatrix, true);
            return result;
        }

        /// <summary>
        /// Finds the x at which the edge from (x0, y0) to (x1, y1) crosses the given row, with the
        /// end of smaller y included and the other left out. For example, the edge (0,0) to
        /// (10,10) crosses row 4 at x = 4.
        /// </summary>
        private static bool IntersectEdge(int scanline, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge never counts as crossing a row. Rejecting it here also means the
            // color interpolation in FillTriangle, which divides by this edge's y difference,
            // never divides by zero.
            if (y0 == y1)
                return false;

            // The range test is written for both vertex orders, so callers need not sort an edge's
            // ends. For the edge (0,10) to (10,0), rows 0 through 9 cross it and row 10 does not.
            if (y0 < y1)
            {
                if (scanline < y0 || scanline >= y1)
                    return false;
            }
            else
            {
                if (scanline < y1 || scanline >= y0)
                    return false;
            }

            // Linear interpolation in y from the first end, valid for either direction. For the
            // edge (2,0) to (8,6) at row 3: x = 2 + 6 * 3 / 6 = 5.
            x = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Fills a strip surface with a function-based shading. Every pixel is mapped into shading
        /// space, tested against the four-number Domain, and then colored by calling the shading
        /// with the two-number point. The result goes through the color space to RGB. The shading
        /// is evaluated once per pixel, so the cost grows with width times height, unlike the table
        /// lookups of the axial and radial methods.
        /// </summary>
        internal static void CloseConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetDeviceToShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
                return;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A function-based shading here needs all four Domain bounds, xmin, xmax, ymin and
            // ymax; a missing Domain is [0 1 0 1]. With fewer than four nothing is drawn.
            if (domain.Length < 4)
                return;
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            // The jagged Bitmap is indexed [row][column] and holds one packed int per pixel. Width
            // and Height set the loop bounds.
            int width = surface.Width;
            int height = surface.Height;
            // point and rgb are allocated once and reused for every pixel instead of once per
            // pixel.
            double[] point = new double[2];
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    // The integer column and row are passed through the inverse matrix as they
                    // are, so pixel (0,0) samples shading-space image of device point (0,0), not a
                    // pixel centre.
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // Points outside the Domain rectangle are skipped, so whatever the surface
                    // already holds stays visible there. The bounds are inclusive: a point exactly
                    // on xMax is still shaded.
                    if (x < xMin || x > xMax    ||      y < yMin || y > yMax)
                        continue;

                    point[0] = x; point[1] = y;
                    double[] color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    // Packs one int as alpha, red, green, blue from the high byte down. With alpha
                    // 255 and bytes 0x10, 0x20, 0x30 this gives 0xFF102030, a negative int. Shifts
                    // are never overflow-checked in C#, and adding the color bytes to it stays
                    // within int range.
                    bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Same function-based fill for a strip surface whose rows are byte arrays, four bytes per
        /// pixel in red, green, blue, alpha order.
        /// </summary>
        internal static void CloseConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetDeviceToShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
                return;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgb = new byte[4];
            // rgb[3] is set to alpha once, before the loops. The four-byte copy below takes each
            // pixel's fourth byte from that slot.
            rgb[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column; double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (x < xMin || x > xMax    ||      y < yMin || y > yMax)
                        continue;

                    point[0] = x; point[1] = y;
                    double[] color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    // The pixel goes to byte offset column * 4 of its row; column 10 fills bytes
                    // 40 through 43.
                    System.Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a strip surface with an axial shading defined by Coords x0 y0 x1 y1, Domain t0 t1
        /// and Extend. The shading is sampled once into a 256-entry table of ready-made pixels.
        /// Each device pixel is then mapped into shading space, projected onto the axis, and given
        /// the table entry for its projection. Pixels beyond either end are drawn only if that end
        /// is extended.
        /// </summary>
        internal static void DisconnectBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // A Coords entry that is missing, not an array, or shorter than four draws nothing.
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            // A missing Domain, or one with fewer than two elements, keeps the defaults 0 and 1.
            // Only the first two elements are read.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            // Squared axis length. Dividing the dot product by it below gives the projection
            // parameter directly, with no square root.
            double lengthSquared = dx * dx + dy * dy;

            // Only the device matrix is inverted here; the axial method does not read a shading
            // Matrix entry.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // Each table entry is laid out blue, green, red, alpha. Copied byte for byte into an
            // int on a little-endian machine, that reads as 0xAARRGGBB, the same packing the
            // function-based method builds with shifts.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            // 256 entries of four bytes, one finished pixel each, so drawing a pixel is a single
            // four-byte copy.
            byte[] colorTable = new byte[MenuItemQueue.keywordsSet * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < MenuItemQueue.keywordsSet; i++)
            {
                // Entry i samples the Domain at t0 + (t1 - t0) * i / 256. With Domain [0 1], entry
                // 128 is 0.5 and entry 255 is 255/256, so t1 itself is never sampled.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                // The shading function and the color conversion run 256 times per call, however
                // large the surface is.
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // Projects the mapped point onto the axis and scales it to a table index. With
                    // axis (0,0) to (100,0) and a point at x = 50, the projection is 0.5 and the
                    // index 127. The cast truncates toward zero, so a projection just below 0,
                    // above -1/255, still gives index 0 and is drawn without Extend.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);

                    if (index < 0)
                    {
                        // Before the start of the axis, the pixel gets entry 0 only if Extend[0]
                        // is set; otherwise it keeps its old value.
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= MenuItemQueue.keywordsSet)
                    {
                        // An index of 256 needs a projection of at least 256/255. A point a little
                        // past the end, with a projection from 1 up to that value, still gets
                        // entry 255 without Extend[1]. Past that point, Extend[1] clamps the index
                        // to 255, or the pixel is skipped.
                        if (!shading.Extend[1])
                            continue;
                        index = 0xff;
                    }

                    // bitmap[row] is an int array, but Buffer.BlockCopy counts bytes, so offset
                    // column * 4 lands on element column; column 7 starts at byte 28.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on a strip surface with byte rows. The math is the same as the int
        /// overload; only the byte order of the table entries differs.
        /// </summary>
        internal static void DisconnectBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Entries here are red, green, blue, alpha, the byte row's own memory order, where the
            // int overload stores blue first.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            byte[] colorTable = new byte[MenuItemQueue.keywordsSet * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < MenuItemQueue.keywordsSet; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            // Pixels whose index falls outside the table on a side that is not extended are left
            // as they were. Every other pixel of the strip is overwritten.
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column; double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= MenuItemQueue.keywordsSet)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 0xff;
                    }

                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a strip surface with a radial shading defined by Coords x0 y0 r0 x1 y1 r1. For
        /// each mapped pixel p it solves for t where the circle with centre c0 + t(c1 - c0) and
        /// radius r0 + t(r1 - r0) passes through p. It then picks one root by the Extend flags and
        /// looks up the table entry for t.
        /// </summary>
        internal static void CleanAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // All six numbers are needed. A missing, non-array or shorter Coords draws nothing.
            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Coefficient a of a t² + b t + c = 0, equal to |c1 - c0|² - (r1 - r0)². It does not
            // depend on the pixel, so it is computed once. It is zero when the centre distance
            // equals the radius difference, for example centres (0,0) and (10,0) with radii 0 and
            // 10.
            double quadraticTerm = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // When the end circle lies wholly inside the start circle, the smaller root is
            // preferred; otherwise the larger root is tried first. For example, centres 3 apart with
            // radii 10 and 5 give 3 < 5, so the smaller root is used.
            bool preferLowerRoot = false;
            if (r0 > r1 && System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                preferLowerRoot = true;

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            // Table entries are blue, green, red, alpha, as in the axial int overload, so a copied
            // entry reads as 0xAARRGGBB.
            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            byte[] colorTable = new byte[MenuItemQueue.keywordsSet * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < MenuItemQueue.keywordsSet; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)), where p is the mapped pixel.
                    double linearTerm = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // c = |p - c0|² - r0², which is negative when p lies inside the start circle.
                    double constantTerm = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    // With a zero a the equation is linear. For centres (0,0) and (10,0) with
                    // radii 0 and 10, and the point (10,0): b = -200, c = 100, so t = 0.5. The
                    // circle at t = 0.5 has centre (5,0) and radius 5, which passes through the
                    // point.
                    if (quadraticTerm == 0)
                        t = -constantTerm / linearTerm;
                    else
                    {
                        double discriminant = linearTerm * linearTerm - 4 * quadraticTerm * constantTerm;
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel keeps its old value.
                        if (discriminant < 0)
                            continue;

                        double root = System.Math.Sqrt(discriminant);

                        double lowerT, upperT;
                        // Dividing by a negative a reverses the order of the two roots, so the
                        // assignments are swapped to keep lowerT no greater than upperT. For
                        // concentric circles at the origin with radii 0 and 10, a = -100. For the
                        // point (5,0), b = 0 and c = 25, the discriminant is 10000, and the roots
                        // are -0.5 and 0.5.
                        if (quadraticTerm > 0)
                        {
                            lowerT = (-linearTerm - root) / (2 * quadraticTerm);
                            upperT = (-linearTerm + root) / (2 * quadraticTerm);
                        }
                        else
                        {
                            upperT = (-linearTerm - root) / (2 * quadraticTerm);
                            lowerT = (-linearTerm + root) / (2 * quadraticTerm);
                        }

                        // When the end circle is nested in the start, the lower root is kept if it
                        // is not before the start or the start is extended. Otherwise the larger
                        // root is kept if it does not pass the end or the end is extended. In the
                        // concentric example preferLowerRoot is false and upperT = 0.5 is at most
                        // 1, so t = 0.5.
                        if (preferLowerRoot)
                        {
                            if (lowerT >= 0 || shading.Extend[0])
                                t = lowerT;
                            else
                                t = upperT;
                        }
                        else
                        {
                            if (upperT <= 1 || shading.Extend[1])
                                t = upperT;
                            else
                                t = lowerT;
                        }

                        // A root whose circle would have a negative radius leaves the pixel
                        // unchanged. In the concentric example the radius at t = 0.5 is 5, so the
                        // pixel is drawn.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // t is scaled over the unit range, not over Domain; Domain enters only when
                    // the table is built. t = 0.5 gives index 127 and t = 1 gives 255.
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }

                    // This is a separate test, not an else branch, but an index already clamped to
                    // 0 cannot reach it. A t of at least 256/255 leaves the table and is clamped
                    // only when Extend[1] is set.
                    if (index >= MenuItemQueue.keywordsSet)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 0xff;
                    }

                    // One four-byte entry lands on int element column of the row.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a strip surface with byte rows. The root solving and selection match
        /// the int overload; only the table byte order differs.
        /// </summary>
        internal static void CleanAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double quadraticTerm = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width; int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool preferLowerRoot = false;
            if (r0 > r1 && System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                preferLowerRoot = true;

            // Red, green, blue, alpha order, since the row is a byte array written in memory
            // order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            byte[] colorTable = new byte[MenuItemQueue.keywordsSet * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < MenuItemQueue.keywordsSet; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    double linearTerm = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double constantTerm = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    if (quadraticTerm == 0)
                        t = -constantTerm / linearTerm;
                    else
                    {
                        double discriminant = linearTerm * linearTerm - 4 * quadraticTerm * constantTerm;
                        // As in the int overload, a pixel with no solving circle keeps its old
                        // bytes.
                        if (discriminant < 0)
                            continue;

                        double root = System.Math.Sqrt(discriminant);

                        double lowerT, upperT;
                        if (quadraticTerm > 0)
                        {
                            lowerT = (-linearTerm - root) / (2 * quadraticTerm);
                            upperT = (-linearTerm + root) / (2 * quadraticTerm);
                        }
                        else
                        {
                            upperT = (-linearTerm - root) / (2 * quadraticTerm);
                            lowerT = (-linearTerm + root) / (2 * quadraticTerm);
                        }

                        if (preferLowerRoot)
                        {
                            if (lowerT >= 0 || shading.Extend[0])
                                t = lowerT;
                            else
                                t = upperT;
                        }
                        else
                        {
                            if (upperT <= 1 || shading.Extend[1])
                                t = upperT;
                            else
                                t = lowerT;
                        }

                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }

                    if (index >= MenuItemQueue.keywordsSet)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 0xff;
                    }

                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a strip surface with a free-form triangle mesh. The decoder is prepared from the
        /// shading, and then each ResolveIcon call reads one vertex and returns its flag. Flag 0
        /// starts a new triangle and reads two more vertices. Flag 1 keeps the previous second and
        /// third vertices, and any other flag keeps the previous first and third. Each pass fills
        /// one triangle, and the loop ends once DisconnectMenuItem is true.
        /// </summary>
        internal static void UnregisterNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            BitmapQueue decoder = new BitmapQueue();
            // If the decoder cannot be prepared from the shading, nothing is drawn.
            if (!decoder.DeleteVector(shading))
                return;

            // Three separate objects start the array. Every nonzero flag moves the old slot 2 into
            // slot 1 and puts a fresh vertex in slot 2, so slots 1 and 2 never alias. That matters
            // because flag 0 reads new data into those two objects in place.
            IconSet[] triangle = new IconSet[3] { new IconSet(), new IconSet(), new IconSet() };
            while (!decoder.DisconnectMenuItem)
            {
                IconSet vertex = new IconSet();
                int flag = decoder.ResolveIcon(vertex, matrix, conversionMode);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        // The other two vertices of a new triangle are read into the existing slot
                        // objects, not into new ones.
                        decoder.ResolveIcon(triangle[i], matrix, conversionMode);
                    }
                }
                else
                {
                    // With previous triangle A, B, C and new vertex D, flag 1 gives the triangle
                    // B, C, D, and flag 2 (any value but 0 or 1) gives A, C, D.
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // FillTriangle uses vertex coordinates directly as pixel positions; the matrix is
                // passed only to the decoder.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a strip surface with byte rows. The vertex decoding and
        /// triangle sharing match the int overload.
        /// </summary>
        internal static void UnregisterNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            BitmapQueue decoder = new BitmapQueue();
            if (!decoder.DeleteVector(shading))
                return;

            IconSet[] triangle = new IconSet[3] { new IconSet(), new IconSet(), new IconSet() };

            while (!decoder.DisconnectMenuItem)
            {
                IconSet vertex = new IconSet();
                int flag = decoder.ResolveIcon(vertex, matrix, conversionMode);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        decoder.ResolveIcon(triangle[i], matrix, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Reads the first lattice row into one array that holds two rows: row 0 occupies
        /// vertices[0 .. n-1], and the caller reads row 1 into vertices[n .. 2n-1]. The array grows
        /// in doubling chunks, so a short stream fails before the full size is allocated.
        /// </summary>
        private static IconSet[] ReadLatticeRows(BitmapQueue decoder, int verticesPerRow, PdfMatrix matrix, int conversionMode)
        {
            // Two rows are held at once. When verticesPerRow exceeds int.MaxValue / 2, the doubled
            // count cannot be an array length, so null is returned, as it is for a read failure.
            long total = (long)verticesPerRow * 2;
            if (total > int.MaxValue)
                return null;

            IconSet[] vertices = new IconSet[0];
            int filled = 0;
            while (filled < total)
            {
                // Each step grows the array by its current size, at least 2 and at most what
                // remains. For verticesPerRow 5 (total 10) the sizes are 2, 4, 8 and 10. Reads of
                // 2, 2 and 1 vertices fill slots 0 to 4, and the step to 10 reads nothing.
                int chunk = (int)Math.Min(total - filled, Math.Max(filled, 2));
                Array.Resize(ref vertices, filled + chunk);
                for (int i = filled; i < vertices.Length; i++)
                    vertices[i] = new IconSet();
                // Reads stop at the end of the first row. Slots from verticesPerRow upward are
                // allocated but left for the caller to fill.
                if (filled < verticesPerRow && !decoder.BatchBuildImage(vertices, filled, Math.Min(chunk, verticesPerRow - filled), matrix, conversionMode))
                    return null;
                filled += chunk;
            }
            return vertices;
        }

        /// <summary>
        /// Fills a strip surface with a lattice-form mesh. Two rows live in one array whose halves
        /// swap roles each pass. Every pass reads the next row into the half not in use and splits
        /// each cell between the two rows into two triangles. Drawing stops only when a row cannot
        /// be read.
        /// </summary>
        internal static void FormatDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // VerticesPerRow is read as a number, defaulting to 0, and truncated to int. A missing
            // entry, or a value under 2, forms no cell, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (verticesPerRow < 2)
                return;

            BitmapQueue decoder = new BitmapQueue();
            if (!decoder.DeleteVector(shading))
                return;

            IconSet[] vertices = ReadLatticeRows(decoder, verticesPerRow, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                // With verticesPerRow 3, the first pass has row 0 in slots 0 to 2 and reads the
                // next row into 3 to 5. The second pass treats 3 to 5 as current and overwrites 0
                // to 2.
                int nextOffset = (1 - currentRow) * verticesPerRow;
                // This is the only exit from the loop: once the next row cannot be read, the
                // method returns without drawing more.
                if (!decoder.BatchBuildImage(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;

                IconSet[] triangle = new IconSet[3];
                // The cell between columns i - 1 and i is split along the diagonal from current[i]
                // to next[i - 1]. On the first pass with verticesPerRow 3, cell 1 gives the
                // triangles (v1, v3, v0) and (v1, v3, v4).
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    // FillTriangle only reads the array, so replacing slot 2 and filling again
                    // produces the second triangle of the cell.
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Lattice-form mesh on a strip surface with byte rows. The row swapping and cell splitting
        /// match the int overload.
        /// </summary>
        internal static void FormatDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (verticesPerRow < 2)
                return;

            BitmapQueue decoder = new BitmapQueue();
            if (!decoder.DeleteVector(shading))
                return;

            IconSet[] vertices = ReadLatticeRows(decoder, verticesPerRow, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!decoder.BatchBuildImage(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;

                IconSet[] triangle = new IconSet[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Gouraud-fills one triangle on an int strip surface. Rows from the vertices' y range,
        /// clipped to the surface, are visited. In each row, IntersectEdge finds where the edges
        /// cross, and color channels are interpolated along those edges by y and then across the
        /// span by x. Vertex fields are used as x (keywordsSet), y (handlerInstance) and red, green
        /// and blue in the range 0 to 1.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, IconSet[] triangle)
        {
            double minY = triangle[0].handlerInstance;
            double maxY = triangle[0].handlerInstance;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].handlerInstance)
                    minY = triangle[i].handlerInstance;
                if (maxY < triangle[i].handlerInstance)
                    maxY = triangle[i].handlerInstance;
            }

            // When all three vertices share one y, every edge is horizontal and no row can cross
            // one, so the method returns at once.
            if (minY == maxY)
                return;

            // Rows run from floor(minY) to ceil(maxY), clipped to 0 and height - 1. For y values
            // 2.3 to 7.6 that is rows 2 to 8, and rows that cross no edge draw nothing.
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // Blue, green, red, alpha bytes, so each copied pixel reads as 0xAARRGGBB like the
            // other int overloads.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;

            // Alpha is written once; only the color bytes change from pixel to pixel.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    IconSet start = triangle[edge];
                    // Edge k runs from vertex k to vertex (k + 1) mod 3, which covers all three
                    // sides.
                    IconSet end = triangle[(edge + 1) % 3];
                    // edgeX[count] is written only when the edge crosses the row, so the crossings
                    // found fill slots 0 and 1 in order.
                    if (IntersectEdge(row, start.keywordsSet, start.handlerInstance, end.keywordsSet, end.handlerInstance, ref edgeX[count]))
                    {
                        // Each channel is interpolated by the row's position between the edge's
                        // end y values. With ends at y 0 and 10 and red 0 and 1, row 4 gives red
                        // 0.4.
                        edgeRed[count] = start.wrapperCollection + (end.wrapperCollection - start.wrapperCollection) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        edgeGreen[count] = start.pathInitialized + (end.pathInitialized - start.pathInitialized) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        edgeBlue[count] = start.sessionLength + (end.sessionLength - start.sessionLength) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        count++;
                    }
                }

                // A span is drawn only when exactly two edges cross the row. A row through a vertex
                // is counted once, as each edge leaves out its end of larger y.
                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;

                    // Ordering the two crossings by x decides which edge supplies the left colors.
                    // Left is floored and right ceiled, so crossings 2.4 and 6.2 give left 2 and
                    // right 7, and columns 2 through 6 are drawn.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)System.Math.Floor(edgeX[0]);
                        right = (int)System.Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)System.Math.Floor(edgeX[1]);
                        right = (int)System.Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int startX = left;
                    int endX = right;
                    // Clipping moves the first drawn column but not left. With left at -3, drawing
                    // starts at column 0, and the colors start from the left value plus three
                    // steps.
                    if (startX < 0)
                        startX = 0;
                    if (endX > width)
                        endX = width;

                    // Steps divide by the unclipped span width right - left, so clipping does not
                    // change the color gradient.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startX - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;

                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Channels are taken as 0 to 1, scaled by 255 and rounded by adding 0.5
                        // before truncation, so 0.5 becomes 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Four bytes fill one int element of the row; column 9 starts at byte 36.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same Gouraud fill for a strip surface with byte rows, writing red, green, blue, alpha
        /// bytes.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, IconSet[] triangle)
        {
            double minY = triangle[0].handlerInstance;
            double maxY = triangle[0].handlerInstance;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].handlerInstance)
                    minY = triangle[i].handlerInstance;
                if (maxY < triangle[i].handlerInstance)
                    maxY = triangle[i].handlerInstance;
            }

            if (minY == maxY)
                return;

            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // Red, green, blue, alpha order, matching the byte row layout.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    IconSet start = triangle[edge];
                    IconSet end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(row, start.keywordsSet, start.handlerInstance, end.keywordsSet, end.handlerInstance, ref edgeX[count]))
                    {
                        edgeRed[count] = start.wrapperCollection + (end.wrapperCollection - start.wrapperCollection) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        edgeGreen[count] = start.pathInitialized + (end.pathInitialized - start.pathInitialized) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        edgeBlue[count] = start.sessionLength + (end.sessionLength - start.sessionLength) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)System.Math.Floor(edgeX[0]);
                        right = (int)System.Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)System.Math.Floor(edgeX[1]);
                        right = (int)System.Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int startX = left; int endX = right;
                    if (startX < 0)
                        startX = 0;
                    if (endX > width)
                        endX = width;

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startX - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;

                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based fill for a surface holding one flat bitmap. Only PdfIntRenderingSurface
        /// and PdfByteRenderingSurface are written; any other surface type gets no pixels. The
        /// pixel at (row, column) is element row * width + column.
        /// </summary>
        internal static void CloseConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetDeviceToShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
                return;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            // The mapping and Domain test are the same in both branches; only how the pixel is
            // stored differs.
            if (surface is PdfIntRenderingSurface)
            {
                int[] bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column; double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax    ||      y < yMin || y > yMax)
                            continue;

                        point[0] = x; point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                        // The flat index for width 100, row 2, column 5 is 205.
                        bitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                byte[] bitmap = (surface as PdfByteRenderingSurface).Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column; double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax    ||      y < yMin || y > yMax)
                            continue;

                        point[0] = x; point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                        // The byte offset is four times the flat index; for width 100, row 2,
                        // column 5 it is 820.
                        System.Buffer.BlockCopy(rgb, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading on a surface with one flat bitmap. The table layout follows the surface
        /// type: blue, green, red, alpha for int surfaces, and red, green, blue, alpha for byte
        /// surfaces. Any other surface type draws nothing.
        /// </summary>
        internal static void DisconnectBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Buffer.BlockCopy accepts any primitive array through System.Array, so one copy call
            // serves both int and byte bitmaps. Byte offsets agree because both kinds store four
            // bytes per pixel.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // For a surface of neither type, bitmap stays null and the method ends without
            // building the table.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] colorTable = new byte[MenuItemQueue.keywordsSet * 4];
                byte[] rgb = new byte[3];
                for (int i = 0; i < MenuItemQueue.keywordsSet; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= MenuItemQueue.keywordsSet)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 0xff;
                        }

                        // The byte offset is (row * width + column) * 4 for either array type;
                        // width 100, row 1, column 3 gives 412.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading on a surface with one flat bitmap. The root solving and Extend handling
        /// match the strip overloads, and the table layout is chosen by surface type as in the flat
        /// axial method.
        /// </summary>
        internal static void CleanAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double quadraticTerm = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool preferLowerRoot = false;
            if (r0 > r1 && System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                preferLowerRoot = true;

            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;

            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // A surface of neither type leaves bitmap null, so no table is built and no pixel is
            // touched.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] colorTable = new byte[MenuItemQueue.keywordsSet * 4];
                byte[] rgb = new byte[3];
                for (int i = 0; i < MenuItemQueue.keywordsSet; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        double linearTerm = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double constantTerm = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double t;
                        if (quadraticTerm == 0)
                            t = -constantTerm / linearTerm;
                        else
                        {
                            double discriminant = linearTerm * linearTerm - 4 * quadraticTerm * constantTerm;
                            if (discriminant < 0)
                                continue;
                            double root = System.Math.Sqrt(discriminant);

                            double lowerT, upperT;
                            if (quadraticTerm > 0)
                            {
                                lowerT = (-linearTerm - root) / (2 * quadraticTerm);
                                upperT = (-linearTerm + root) / (2 * quadraticTerm);
                            }
                            else
                            {
                                upperT = (-linearTerm - root) / (2 * quadraticTerm);
                                lowerT = (-linearTerm + root) / (2 * quadraticTerm);
                            }

                            if (preferLowerRoot)
                            {
                                if (lowerT >= 0 || shading.Extend[0])
                                    t = lowerT;
                                else
                                    t = upperT;
                            }
                            else
                            {
                                if (upperT <= 1 || shading.Extend[1])
                                    t = upperT;
                                else
                                    t = lowerT;
                            }

                            if (r0 + t * (r1 - r0) < 0)
                                continue;
                        }

                        int index = (int)(t * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }

                        if (index >= MenuItemQueue.keywordsSet)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 0xff;
                        }

                        // The flat byte offset is the same as in the flat axial method.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a surface with one flat bitmap. The flag handling and vertex
        /// reuse match the strip overloads.
        /// </summary>
        internal static void UnregisterNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            BitmapQueue decoder = new BitmapQueue();
            if (!decoder.DeleteVector(shading))
                return;

            IconSet[] triangle = new IconSet[3] { new IconSet(), new IconSet(), new IconSet() };
            while (!decoder.DisconnectMenuItem)
            {
                IconSet vertex = new IconSet();
                int flag = decoder.ResolveIcon(vertex, matrix, conversionMode);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        decoder.ResolveIcon(triangle[i], matrix, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-form mesh on a surface with one flat bitmap, using the same two-row array from
        /// ReadLatticeRows and the same cell split.
        /// </summary>
        internal static void FormatDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (verticesPerRow < 2)
                return;

            BitmapQueue decoder = new BitmapQueue();
            if (!decoder.DeleteVector(shading))
                return;

            IconSet[] vertices = ReadLatticeRows(decoder, verticesPerRow, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!decoder.BatchBuildImage(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;

                IconSet[] triangle = new IconSet[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Gouraud-fills one triangle on a surface with one flat bitmap. The byte layout is picked
        /// from the surface type, and the row scan and color interpolation match the strip
        /// overloads.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, IconSet[] triangle)
        {
            double minY = triangle[0].handlerInstance;
            double maxY = triangle[0].handlerInstance;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].handlerInstance)
                    minY = triangle[i].handlerInstance;
                if (maxY < triangle[i].handlerInstance)
                    maxY = triangle[i].handlerInstance;
            }

            if (minY == maxY)
                return;

            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // For either handled type alphaIndex is 3, so alpha sits in the fourth byte of every
            // pixel.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    IconSet start = triangle[edge];
                    IconSet end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(row, start.keywordsSet, start.handlerInstance, end.keywordsSet, end.handlerInstance, ref edgeX[count]))
                    {
                        edgeRed[count] = start.wrapperCollection + (end.wrapperCollection - start.wrapperCollection) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        edgeGreen[count] = start.pathInitialized + (end.pathInitialized - start.pathInitialized) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        edgeBlue[count] = start.sessionLength + (end.sessionLength - start.sessionLength) * (row - start.handlerInstance) / (end.handlerInstance - start.handlerInstance);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)System.Math.Floor(edgeX[0]);
                        right = (int)System.Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)System.Math.Floor(edgeX[1]);
                        right = (int)System.Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int startX = left;
                    int endX = right;
                    if (startX < 0)
                        startX = 0;
                    if (endX > width)
                        endX = width;

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startX - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;

                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Each pixel goes to byte offset (row * width + x) * 4 of the flat bitmap.
                        System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
