/*
 * Renders PDF shadings into 32-bit pixel buffers. Function-based shadings are sampled once per
 * pixel, axial and radial shadings read from a precomputed colour table, and free-form and lattice
 * meshes are drawn as triangles with interpolated colour. Each kind has three variants: a strip
 * surface of int rows, a strip surface of byte rows, and a flat surface whose int or byte type is
 * tested at run time. The parametric kinds map each device pixel back through the inverted
 * transform and reduce it to a parameter. The mesh kinds pull vertices from an OutlineDictionary
 * reader and hand each triangle to FillTriangle, which walks scanlines with IntersectScanline.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds only static drawing routines and one shared constant. Nothing here keeps state between
    /// calls, so each method can be called on its own for any shading and surface.
    /// </summary>
    class BookmarkTree
    {
        /// <summary>
        /// Number of entries in the colour lookup table built by the axial and radial routines.
        /// Entry e is sampled at t0 + (t1 - t0) * e / 256, and a pixel parameter p selects entry
        /// (int)(p * 255), so p = 0.5 gives entry 127. This constant is separate from the vertex
        /// member of the same name that FillTriangle reads as an x coordinate.
        /// </summary>
        internal const int windowCount = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It inverts the transform passed in, then combines it with the inverse of the
        /// shading dictionary's Matrix entry. The three LoadControl variants use the result to test
        /// each pixel against the Domain rectangle.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The as cast gives null when the Matrix entry is missing or is not an array; the
            // default-constructed matrix from the line above is then kept.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                // The six numbers are read in array order as the a, b, c, d, e, f coefficients.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Inverting transform undoes the mapping that takes shading space to device pixels.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();

            // Joins the inverted transform with the inverted shading matrix, so a single
            // TransformPoint call per pixel covers both steps.
            inverse.Multiply(shadingInverse, true);

            return inverse;
        }

        /// <summary>
        /// Finds where the edge from (x1, y1) to (x2, y2) crosses the line y = scanline. It writes
        /// the x coordinate to intersection and returns true only on a hit. Each edge covers its
        /// lower y end but not its upper one, so a scanline meets a triangle at zero or two edges.
        /// A vertex that is the top of one edge and the bottom of the next is counted once; a peak
        /// or valley vertex is counted by both edges or by neither.
        /// </summary>
        private static bool IntersectScanline(int scanline, double x1, double y1, double x2, double y2, ref double intersection)
        {
            // A horizontal edge never crosses a scanline under this rule. Rejecting it here also
            // keeps y2 - y1 non-zero for the division below.
            if (y1 == y2)
            {
                return false;
            }

            // Whichever end is lower, the accepted range is [lower y, upper y). For an edge from y
            // = 3 to y = 7, scanlines 3 to 6 hit and 7 does not.
            if (y1 < y2)
            {
                if (scanline < y1 || scanline >= y2)
                {
                    return false;
                }
            }
            else
            {
                if (scanline < y2 || scanline >= y1)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge: from (0, 0) to (10, 20) at scanline 5 gives 0 +
            // 10 * 5 / 20 = 2.5. The result can be fractional, and FillTriangle rounds its span
            // outward.
            intersection = x1 + ((x2 - x1) * (scanline - y1)) / (y2 - y1);

            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto a strip surface whose rows are int arrays. Each
        /// pixel goes through the inverse of the transform and the shading Matrix. Pixels that land
        /// inside the Domain rectangle get the colour the shading computes at that point, packed as
        /// ARGB with the given alpha; all others keep their previous value.
        /// </summary>
        internal static void LoadControl(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            // Domain is read as [xmin xmax ymin ymax]. Without one, the unit square [0 1 0 1] is
            // used. A Domain with fewer than four numbers draws nothing.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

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

            // point and rgba are allocated once and reused for every pixel in the loop.
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            // ConvertToRgb writes the colour from index 0 onward. The packed int below takes alpha
            // straight from the parameter rather than from this slot.
            rgba[3] = (byte)alpha;

            // Each element of Bitmap is one row of the strip, indexed by column, with one int per
            // pixel.
            int[][] rows = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    // Pixels are sampled at their integer coordinates, the top-left corner of each
                    // pixel square, not at its centre.
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    // Written as negated comparisons so that a point exactly on a Domain edge,
                    // such as x == xMax, still counts as inside.
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        // CalculateColor takes the shading-space point and returns components in
                        // the shading's colour space. ConvertToRgb turns these into three bytes
                        // according to conversionMode.
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        // Packs the pixel as 0xAARRGGBB. For alpha above 127 the shift produces a
                        // negative int, but the bit pattern is still the intended one. Example:
                        // alpha 255, red 16, green 32, blue 48 gives 0xFF102030.
                        rows[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same sampling as the int-row variant, but each row is a byte array holding four
        /// bytes per pixel in R, G, B, A order.
        /// </summary>
        internal static void LoadControl(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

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
            double[] color;
            byte[] rgba = new byte[4];
            // Here rgba[3] is used: the whole four-byte array, alpha included, is copied into the
            // row.
            rgba[3] = (byte)alpha;

            byte[][] rows = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        // Pixel column c occupies bytes 4c to 4c + 3 of the row.
                        Buffer.BlockCopy(rgba, 0, rows[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Paints an axial shading onto an int-row strip surface. Coords gives the axis from (x0,
        /// y0) to (x1, y1). Each pixel is projected onto that axis to get a position, where 0 is
        /// the start and 1 is the end. The colour comes from a 256-entry table sampled once over
        /// the Domain, not from a function call per pixel. Extend decides whether pixels beyond
        /// either end are painted with the end colour or left untouched.
        /// </summary>
        internal static void DisableFunction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Without a Coords array of at least four numbers there is no axis, and nothing is
            // drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // t0 and t1 are the parameter range passed to the shading function. They default to 0
            // and 1 and are replaced only when Domain has at least two numbers.
            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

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

            // dx, dy and the squared axis length are fixed for the call, so the per-pixel
            // projection needs only two multiplications and one division.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            // Only the device transform is inverted here. Unlike LoadControl, no shading Matrix is
            // applied, so Coords are taken in the space that transform maps onto pixels.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            int[][] rows = surface.Bitmap;

            // These are byte positions within one int pixel as Buffer.BlockCopy sees them. On a
            // little-endian machine a packed 0xAARRGGBB value is stored as B, G, R, A, which is
            // why blue is at 0 and alpha at 3.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] parameter = new double[1];
            double[] color;
            // Each entry takes four bytes, already in the surface's pixel byte order, so painting
            // a pixel is a single four-byte copy.
            byte[] colorTable = new byte[4 * BookmarkTree.windowCount];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < BookmarkTree.windowCount; entry++)
            {
                // Entry e is sampled at t0 + (t1 - t0) * e / 256. With Domain [0 1], entry 0 is
                // sampled at 0, entry 128 at 0.5 and entry 255 at about 0.996.
                parameter[0] = ((t1 - t0) * entry) / BookmarkTree.windowCount + t0;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    // Projects the pixel onto the axis and divides by the squared axis length. For
                    // Coords [0 0 100 0] and a pixel mapping to (25, 10), position = (25 * 100 +
                    // 10 * 0) / 10000 = 0.25.
                    double position = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                    // Scales by 255 and truncates toward zero, so position 0.25 picks entry 63 and
                    // position 1 picks entry 255. Because of truncation, a position between -1/255
                    // and 0 still lands on entry 0 rather than counting as before the start.
                    int tableIndex = (int)(position * (BookmarkTree.windowCount - 1));

                    // Before the start of the axis, the pixel is painted with entry 0 when
                    // Extend[0] is set; otherwise it is skipped and keeps its earlier value.
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= BookmarkTree.windowCount)
                    {
                        // Past the end of the table, the pixel is clamped to the last entry when
                        // Extend[1] is set; otherwise it is skipped.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = BookmarkTree.windowCount - 1;
                    }

                    // rows[row] is an int array, but Buffer.BlockCopy counts in bytes, so column *
                    // 4 is the byte offset of that pixel.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, rows[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the int-row axial routine. The axis projection and table lookup are
        /// the same; only the byte order of the table entries and the row type differ.
        /// </summary>
        internal static void DisableFunction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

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

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Byte rows store R, G, B, A, so the table is built in that order here.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] rows = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * BookmarkTree.windowCount];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < BookmarkTree.windowCount; entry++)
            {
                parameter[0] = ((t1 - t0) * entry) / BookmarkTree.windowCount + t0;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    double position = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                    int tableIndex = (int)(position * (BookmarkTree.windowCount - 1));

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= BookmarkTree.windowCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = BookmarkTree.windowCount - 1;
                    }

                    // Copies one table entry into the byte row, starting at byte 4 * column.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, rows[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading onto an int-row strip surface. Coords gives a start circle (x0,
        /// y0, r0) and an end circle (x1, y1, r1). For each pixel the code solves for the parameter
        /// s at which the interpolated circle passes through the pixel. That circle has centre c0 +
        /// s(c1 - c0) and radius r0 + s(r1 - r0). The colour then comes from the 256-entry table,
        /// as in the axial routine.
        /// </summary>
        internal static void HideConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Six numbers are needed to describe the two circles; otherwise nothing is drawn.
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

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Squaring |p - c(s)| = r(s) gives A s^2 + B s + C = 0. A depends only on the circles,
            // so it is computed once. B and C depend on the pixel and are recomputed inside the
            // loop.
            double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Set when the end circle lies strictly inside the start circle, meaning the centre
            // distance is below r0 - r1; the smaller root is then preferred below. Example: start
            // (0, 0) radius 10 and end (3, 0) radius 2 give distance 3 < 8, so the flag is set.
            bool endInsideStart = false;

            if (r0 > r1)
            {
                // The distance is truncated to an int before the comparison, so a distance of 7.9
                // is compared as 7.
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (centerDistance < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // Int pixels use the same little-endian B, G, R, A byte order as in the axial routine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] rows = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * BookmarkTree.windowCount];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < BookmarkTree.windowCount; entry++)
            {
                parameter[0] = ((t1 - t0) * entry) / BookmarkTree.windowCount + t0;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    // With d = c1 - c0 and dr = r1 - r0, the pixel's coefficients are B = -2((p -
                    // c0)·d + r0 dr) and C = |p - c0|^2 - r0^2.
                    double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double position;
                    int tableIndex;

                    // When A is exactly zero the equation is linear, B s + C = 0, so s = -C / B.
                    // The negative-radius check further down is not applied on this path.
                    if (coefficientA == 0)
                    {
                        position = -coefficientC / coefficientB;
                    }
                    else
                    {
                        double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;

                        // A negative discriminant means no interpolated circle passes through this
                        // pixel, so it is left unpainted.
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);

                        double lower, upper;

                        // Dividing by a negative 2A reverses the order of the two roots. The
                        // assignments are swapped so that lower <= upper in both cases.
                        if (coefficientA > 0)
                        {
                            lower = (-coefficientB - root) / (2 * coefficientA);
                            upper = (-coefficientB + root) / (2 * coefficientA);
                        }
                        else
                        {
                            upper = (-coefficientB - root) / (2 * coefficientA);
                            lower = (-coefficientB + root) / (2 * coefficientA);
                        }

                        // When the end circle is nested inside the start circle, the smaller root
                        // is used if it is at or past the start, or if Extend[0] allows going
                        // before it. Otherwise the larger root is used.
                        if (endInsideStart)
                        {
                            if (lower >= 0 || shading.Extend[0])
                            {
                                position = lower;
                            }
                            else
                            {
                                position = upper;
                            }
                        }
                        else
                        {
                            // In the usual case the larger root is used, because later circles
                            // cover earlier ones. This holds as long as the root does not pass the
                            // end or Extend[1] allows it; otherwise the smaller root is used.
                            if (upper <= 1 || shading.Extend[1])
                            {
                                position = upper;
                            }
                            else
                            {
                                position = lower;
                            }
                        }

                        // A parameter whose interpolated radius would be negative describes no
                        // circle, so the pixel is skipped. Worked example: both centres at (0, 0),
                        // r0 = 0, r1 = 10, pixel at (5, 0). This gives A = -100, B = 0, C = 25 and
                        // roots 0.5 and -0.5. The larger root, 0.5, has radius 5 and selects entry
                        // 127.
                        if (r0 + position * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Uses the same index mapping as the axial routine: position times 255,
                    // truncated.
                    tableIndex = (int)(position * (BookmarkTree.windowCount - 1));

                    // These range checks are two separate ifs. Once the index has been clamped to
                    // 0 the second cannot fire, so the result matches the axial else-if.
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    if (tableIndex >= BookmarkTree.windowCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = BookmarkTree.windowCount - 1;
                    }

                    // Byte offset of the int pixel within its row, as Buffer.BlockCopy requires.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, rows[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the radial routine. Only the table's byte order (R, G, B, A) and the
        /// row type differ from the int-row version.
        /// </summary>
        internal static void HideConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool endInsideStart = false;

            if (r0 > r1)
            {
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (centerDistance < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // Byte rows use R, G, B, A order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] rows = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * BookmarkTree.windowCount];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < BookmarkTree.windowCount; entry++)
            {
                parameter[0] = ((t1 - t0) * entry) / BookmarkTree.windowCount + t0;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double position;
                    int tableIndex;

                    if (coefficientA == 0)
                    {
                        position = -coefficientC / coefficientB;
                    }
                    else
                    {
                        double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);

                        double lower, upper;

                        if (coefficientA > 0)
                        {
                            lower = (-coefficientB - root) / (2 * coefficientA);
                            upper = (-coefficientB + root) / (2 * coefficientA);
                        }
                        else
                        {
                            upper = (-coefficientB - root) / (2 * coefficientA);
                            lower = (-coefficientB + root) / (2 * coefficientA);
                        }

                        if (endInsideStart)
                        {
                            if (lower >= 0 || shading.Extend[0])
                            {
                                position = lower;
                            }
                            else
                            {
                                position = upper;
                            }
                        }
                        else
                        {
                            if (upper <= 1 || shading.Extend[1])
                            {
                                position = upper;
                            }
                            else
                            {
                                position = lower;
                            }
                        }

                        if (r0 + position * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    tableIndex = (int)(position * (BookmarkTree.windowCount - 1));

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    if (tableIndex >= BookmarkTree.windowCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = BookmarkTree.windowCount - 1;
                    }

                    // With four bytes per pixel, column * 4 is both the element index and the byte
                    // offset in a byte row.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, rows[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh onto an int-row strip surface. The reader supplies one
        /// vertex at a time together with an edge flag. A three-slot window of vertices is updated
        /// so that each vertex read after the first triangle adds a new triangle sharing an edge
        /// with the previous one.
        /// </summary>
        internal static void RebuildQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            OutlineDictionary reader = new OutlineDictionary();

            // When ConnectAssembly reports false for this shading, the reader is not used and
            // nothing is drawn.
            if (!reader.ConnectAssembly(shading))
            {
                return;
            }

            // Three starting vertex objects so that the window never holds null. They are replaced
            // as vertices are read.
            DatabaseProvider[] triangle = { new DatabaseProvider(), new DatabaseProvider(), new DatabaseProvider() };

            // Reads until the reader reports ReplaceStub. Each pass consumes at least one vertex
            // and draws exactly one triangle.
            while (!reader.ReplaceStub)
            {
                // A fresh vertex object is created on each pass, so the vertices still held in the
                // window are not overwritten when the next one is read.
                DatabaseProvider vertex = new DatabaseProvider();
                // transform and conversionMode are passed to the reader because FillTriangle uses
                // vertex positions directly as pixel rows and columns. It also uses their colour
                // values directly as fractions scaled by 255.
                int flag = reader.NavigateDatabase(vertex, transform, conversionMode);

                // Flag 0 starts an unconnected triangle. This vertex and the next two read from
                // the stream fill the window, and the flags returned for those two are not used.
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.NavigateDatabase(triangle[index], transform, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two vertices, so the triangle becomes (old 1, old 2,
                    // new).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    // For any non-zero flag the window shifts here. When the flag was not 1, the
                    // first slot is untouched, so the triangle becomes (old 0, old 2, new).
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // The triangle is drawn on every pass, including the first, using the window as it
                // now stands.
                BookmarkTree.FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Handles the vertex stream exactly as the int-row version does, but draws into a byte-row
        /// strip surface.
        /// </summary>
        internal static void RebuildQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            OutlineDictionary reader = new OutlineDictionary();

            if (!reader.ConnectAssembly(shading))
            {
                return;
            }

            DatabaseProvider[] triangle = { new DatabaseProvider(), new DatabaseProvider(), new DatabaseProvider() };

            while (!reader.ReplaceStub)
            {
                DatabaseProvider vertex = new DatabaseProvider();
                int flag = reader.NavigateDatabase(vertex, transform, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.NavigateDatabase(triangle[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                BookmarkTree.FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice-form mesh onto an int-row strip surface. Vertices arrive row by row,
        /// VerticesPerRow at a time. Each pair of neighbouring rows is split into quads, and each
        /// quad is drawn as two triangles. Only two rows are held at once, in a single buffer whose
        /// two halves take turns.
        /// </summary>
        internal static void AllocatePath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            // A missing VerticesPerRow reads as 0. Fewer than two vertices per row cannot form a
            // quad, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            OutlineDictionary reader = new OutlineDictionary();

            if (!reader.ConnectAssembly(shading))
            {
                return;
            }

            // Room for two rows, where n is verticesPerRow: slots 0 to n - 1 and slots n to 2n -
            // 1.
            DatabaseProvider[] vertices = new DatabaseProvider[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new DatabaseProvider();
            }

            // The first row goes into the lower half. If it cannot be read completely, nothing is
            // drawn.
            if (!reader.CloneContext(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            // current is 0 or 1 and says which half holds the row already read; the other half
            // receives the next row.
            int current = 0;

            // The loop ends only when CloneContext reports that another full row could not be
            // read.
            while (true)
            {
                int currentRow = current * verticesPerRow;
                // Example with n = 4. On the first pass current = 0, so the next row is read into
                // slots 4 to 7 and drawn against 0 to 3. On the second pass current = 1, so slots
                // 0 to 3 are overwritten with the third row and drawn against 4 to 7.
                int nextRow = (1 - current) * verticesPerRow;

                if (!reader.CloneContext(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                // The triangle array holds references into vertices, and FillTriangle only reads
                // them.
                DatabaseProvider[] triangle = new DatabaseProvider[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    // For the quad between columns c - 1 and c, the first triangle is (current c,
                    // next c - 1, current c - 1).
                    triangle[0] = vertices[currentRow + column];
                    triangle[1] = vertices[nextRow + column - 1];
                    triangle[2] = vertices[currentRow + column - 1];
                    BookmarkTree.FillTriangle(surface, alpha, triangle);
                    // The second triangle reuses the diagonal from current c to next c - 1 and
                    // adds next c. Together the two triangles cover the quad without overlapping.
                    triangle[2] = vertices[nextRow + column];
                    BookmarkTree.FillTriangle(surface, alpha, triangle);
                }

                // Swaps the halves, so the row just read becomes the current row for the next
                // pass.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Byte-row version of the lattice routine. The row alternation and the quad split are
        /// identical.
        /// </summary>
        internal static void AllocatePath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            OutlineDictionary reader = new OutlineDictionary();

            if (!reader.ConnectAssembly(shading))
            {
                return;
            }

            DatabaseProvider[] vertices = new DatabaseProvider[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new DatabaseProvider();
            }

            if (!reader.CloneContext(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;

                if (!reader.CloneContext(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                DatabaseProvider[] triangle = new DatabaseProvider[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentRow + column];
                    triangle[1] = vertices[nextRow + column - 1];
                    triangle[2] = vertices[currentRow + column - 1];
                    BookmarkTree.FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + column];
                    BookmarkTree.FillTriangle(surface, alpha, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Fills one triangle on an int-row strip surface with Gouraud shading. For each scanline,
        /// colour is interpolated along the two edges it crosses, then across the span between
        /// them. Vertex y is read from logSet and x from the vertex member windowCount. The three
        /// colour channels come from activeLog, userDataPosition and generatorToken, and are scaled
        /// by 255 when written.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DatabaseProvider[] triangle)
        {
            // Finds the vertical extent of the triangle from its three y values.
            double minY = triangle[0].logSet;
            double maxY = triangle[0].logSet;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].logSet)
                {
                    minY = triangle[index].logSet;
                }

                if (maxY < triangle[index].logSet)
                {
                    maxY = triangle[index].logSet;
                }
            }

            // A triangle with no height crosses no scanline under the half-open edge rule, so it
            // is dropped early.
            if (minY == maxY)
            {
                return;
            }

            // Rows are widened outward to whole pixels: y from 2.3 to 5.6 visits rows 2 to 6.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            // Rows above the surface are cut off here, and rows below it once height is known,
            // keeping row indices within 0 to height - 1. If the triangle lies wholly outside,
            // firstRow ends up above lastRow and no row is visited.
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

            // Packed ARGB ints use little-endian B, G, R, A byte order, as in the axial routine.
            // Alpha is written once and stays the same for every pixel of the triangle.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            int[][] rows = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            // One pass per scanline. count tracks how many of the three edges the scanline
            // crosses.
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseProvider start = triangle[edge];
                    // Edges are taken in the order 0-1, 1-2, 2-0, so all three sides of the
                    // triangle are tested.
                    DatabaseProvider end = triangle[(edge + 1) % 3];

                    // The crossing x is written into the next free slot of edgeX only when the
                    // edge is hit, which keeps the two hits at indices 0 and 1.
                    bool intersects = BookmarkTree.IntersectScanline(row, start.windowCount, start.logSet, end.windowCount, end.logSet, ref edgeX[count]);

                    if (intersects)
                    {
                        // Each channel is interpolated along the edge by the same fraction used
                        // for x, (row - start y) / (end y - start y). The divisor is non-zero
                        // because IntersectScanline has already rejected horizontal edges.
                        edgeRed[count] = start.activeLog + ((end.activeLog - start.activeLog) * (row - start.logSet)) / (end.logSet - start.logSet);
                        edgeGreen[count] = start.userDataPosition + ((end.userDataPosition - start.userDataPosition) * (row - start.logSet)) / (end.logSet - start.logSet);
                        edgeBlue[count] = start.generatorToken + ((end.generatorToken - start.generatorToken) * (row - start.logSet)) / (end.logSet - start.logSet);

                        count++;
                    }
                }

                // Only a scanline that crosses two edges has a span to fill. With zero hits, the
                // row lies outside the triangle.
                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;

                    // The span runs from the floor of the smaller crossing to the ceiling of the
                    // larger. leftEdge and rightEdge record which edge's colours belong to which
                    // end.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);

                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);

                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    // The span is clipped to the surface width. left and right keep the unclipped
                    // ends, so clipping does not change the colour gradient.
                    int from = left, to = right;

                    if (from < 0)
                    {
                        from = 0;
                    }

                    if (to > width)
                    {
                        to = width;
                    }

                    // Per-pixel colour change across the span. When left equals right the span is
                    // empty and the loop below does not run.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    // The starting colour is advanced to the first visible column. If clipping
                    // moved from from -3 to 0, three steps are added.
                    double red = edgeRed[leftEdge] + (from - left) * redStep;
                    double green = edgeGreen[leftEdge] + (from - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (from - left) * blueStep;

                    for (int column = from; column < to; column++)
                    {
                        // Colours are stepped before each write, so column c receives the value
                        // after c - left + 1 steps. Example: left 2, right 6, red going from 0 to
                        // 1 gives a step of 0.25, and columns 2 to 5 get 0.25, 0.5, 0.75 and 1.0.
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Channel values are fractions. Multiplying by 255 and adding 0.5 before
                        // the cast rounds to the nearest byte, so 0.5 becomes 128.
                        pixel[redIndex] = (byte)(red * byte.MaxValue + 0.5);
                        pixel[greenIndex] = (byte)(green * byte.MaxValue + 0.5);
                        pixel[blueIndex] = (byte)(blue * byte.MaxValue + 0.5);

                        // Byte offset of the int pixel within its row.
                        Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row version of the triangle fill. The scanline walk and interpolation are the same,
        /// and pixels are written as R, G, B, A bytes.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DatabaseProvider[] triangle)
        {
            double minY = triangle[0].logSet;
            double maxY = triangle[0].logSet;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].logSet)
                {
                    minY = triangle[index].logSet;
                }

                if (maxY < triangle[index].logSet)
                {
                    maxY = triangle[index].logSet;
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

            // Byte rows use R, G, B, A order, with alpha in the last byte.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] rows = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseProvider start = triangle[edge];
                    DatabaseProvider end = triangle[(edge + 1) % 3];

                    bool intersects = BookmarkTree.IntersectScanline(row, start.windowCount, start.logSet, end.windowCount, end.logSet, ref edgeX[count]);

                    if (intersects)
                    {
                        edgeRed[count] = start.activeLog + ((end.activeLog - start.activeLog) * (row - start.logSet)) / (end.logSet - start.logSet);
                        edgeGreen[count] = start.userDataPosition + ((end.userDataPosition - start.userDataPosition) * (row - start.logSet)) / (end.logSet - start.logSet);
                        edgeBlue[count] = start.generatorToken + ((end.generatorToken - start.generatorToken) * (row - start.logSet)) / (end.logSet - start.logSet);

                        count++;
                    }
                }

                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);

                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);

                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int from = left, to = right;

                    if (from < 0)
                    {
                        from = 0;
                    }

                    if (to > width)
                    {
                        to = width;
                    }

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (from - left) * redStep;
                    double green = edgeGreen[leftEdge] + (from - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (from - left) * blueStep;

                    for (int column = from; column < to; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * byte.MaxValue + 0.5);
                        pixel[greenIndex] = (byte)(green * byte.MaxValue + 0.5);
                        pixel[blueIndex] = (byte)(blue * byte.MaxValue + 0.5);

                        // Four bytes per pixel, so column * 4 is the pixel's first byte in the
                        // row.
                        Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a flat surface. The buffer is one array for the whole image,
        /// indexed by row * width + column. The surface's concrete type chooses between packed ints
        /// and RGBA bytes, and a surface of neither type is left unchanged.
        /// </summary>
        internal static void LoadControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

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
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // The int type is tested first; the byte branch runs only when this cast fails.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                // Flat int buffer, holding one packed ARGB value per pixel at row * width +
                // column.
                int[] pixels = intSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverse.TransformPoint(ref x, ref y);

                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            point[0] = x;
                            point[1] = y;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                            // Uses the same 0xAARRGGBB packing as the strip variant, at the flat
                            // index.
                            pixels[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    // Flat byte buffer, with four bytes per pixel.
                    byte[] bytes = byteSurface.Bitmap;

                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column++)
                        {
                            double x = column;
                            double y = row;

                            inverse.TransformPoint(ref x, ref y);

                            if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                            {
                                point[0] = x;
                                point[1] = y;
                                color = shading.CalculateColor(point);
                                shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                                // Pixel (row, column) starts at byte (row * width + column) * 4.
                                // On a 100-pixel-wide surface, row 2 column 5 starts at byte 820.
                                Buffer.BlockCopy(rgba, 0, bytes, (row * width + column) * 4, 4);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a flat surface. The surface type only chooses the buffer and the byte
        /// order of the colour table. After that, one loop serves both cases, because
        /// Buffer.BlockCopy addresses an int array and a byte array the same way, by byte offset.
        /// </summary>
        internal static void DisableFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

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

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Typed as Array so that one BlockCopy call can target either int[] or byte[]. It
            // stays null when the surface is neither kind.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // Without a recognised buffer, the table is not built and nothing is drawn.
            if (bitmap != null)
            {
                double[] parameter = new double[1];
                double[] color;
                byte[] colorTable = new byte[4 * BookmarkTree.windowCount];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < BookmarkTree.windowCount; entry++)
                {
                    parameter[0] = ((t1 - t0) * entry) / BookmarkTree.windowCount + t0;
                    color = shading.CalculateColor(parameter);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverse.TransformPoint(ref x, ref y);

                        double position = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                        int tableIndex = (int)(position * (BookmarkTree.windowCount - 1));

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }
                        else if (tableIndex >= BookmarkTree.windowCount)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = BookmarkTree.windowCount - 1;
                        }

                        // The byte offset (row * width + column) * 4 is correct for both buffer
                        // kinds: four bytes per int pixel, or four byte elements per RGBA pixel.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for a flat surface. It combines the quadratic root selection of the strip
        /// variants with the int-or-byte buffer choice of the flat axial routine.
        /// </summary>
        internal static void HideConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool endInsideStart = false;

            if (r0 > r1)
            {
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (centerDistance < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // The buffer and byte order are chosen from the surface type exactly as in the flat
            // axial routine.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // Without a recognised buffer, neither the table nor any pixel is produced.
            if (bitmap != null)
            {
                double[] parameter = new double[1];
                double[] color;
                byte[] colorTable = new byte[4 * BookmarkTree.windowCount];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < BookmarkTree.windowCount; entry++)
                {
                    parameter[0] = ((t1 - t0) * entry) / BookmarkTree.windowCount + t0;
                    color = shading.CalculateColor(parameter);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverse.TransformPoint(ref x, ref y);

                        double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double position;
                        int tableIndex;

                        // Same linear case as in the strip variants: s = -C / B, without the
                        // negative-radius check.
                        if (coefficientA == 0)
                        {
                            position = -coefficientC / coefficientB;
                        }
                        else
                        {
                            double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);

                            double lower, upper;

                            if (coefficientA > 0)
                            {
                                lower = (-coefficientB - root) / (2 * coefficientA);
                                upper = (-coefficientB + root) / (2 * coefficientA);
                            }
                            else
                            {
                                upper = (-coefficientB - root) / (2 * coefficientA);
                                lower = (-coefficientB + root) / (2 * coefficientA);
                            }

                            if (endInsideStart)
                            {
                                if (lower >= 0 || shading.Extend[0])
                                {
                                    position = lower;
                                }
                                else
                                {
                                    position = upper;
                                }
                            }
                            else
                            {
                                if (upper <= 1 || shading.Extend[1])
                                {
                                    position = upper;
                                }
                                else
                                {
                                    position = lower;
                                }
                            }

                            if (r0 + position * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        tableIndex = (int)(position * (BookmarkTree.windowCount - 1));

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }

                        if (tableIndex >= BookmarkTree.windowCount)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = BookmarkTree.windowCount - 1;
                        }

                        // Uses the same flat byte offset as the axial routine, which is valid for
                        // both buffer kinds.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh for a flat surface. Vertex handling matches the strip variants, and the
        /// flat FillTriangle overload decides the pixel format.
        /// </summary>
        internal static void RebuildQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            OutlineDictionary reader = new OutlineDictionary();

            if (!reader.ConnectAssembly(shading))
            {
                return;
            }

            DatabaseProvider[] triangle = { new DatabaseProvider(), new DatabaseProvider(), new DatabaseProvider() };

            while (!reader.ReplaceStub)
            {
                DatabaseProvider vertex = new DatabaseProvider();
                int flag = reader.NavigateDatabase(vertex, transform, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.NavigateDatabase(triangle[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                BookmarkTree.FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh for a flat surface. The row alternation is identical to the strip variants,
        /// and the flat FillTriangle overload does the drawing.
        /// </summary>
        internal static void AllocatePath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            OutlineDictionary reader = new OutlineDictionary();

            if (!reader.ConnectAssembly(shading))
            {
                return;
            }

            DatabaseProvider[] vertices = new DatabaseProvider[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new DatabaseProvider();
            }

            if (!reader.CloneContext(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;

                if (!reader.CloneContext(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                DatabaseProvider[] triangle = new DatabaseProvider[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentRow + column];
                    triangle[1] = vertices[nextRow + column - 1];
                    triangle[2] = vertices[currentRow + column - 1];
                    BookmarkTree.FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + column];
                    BookmarkTree.FillTriangle(surface, alpha, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Triangle fill for a flat surface. The scanline walk is the same as in the strip
        /// overloads. The buffer and byte order come from the surface's concrete type, and each
        /// pixel is addressed at byte (row * width + column) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, DatabaseProvider[] triangle)
        {
            double minY = triangle[0].logSet;
            double maxY = triangle[0].logSet;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].logSet)
                {
                    minY = triangle[index].logSet;
                }

                if (maxY < triangle[index].logSet)
                {
                    maxY = triangle[index].logSet;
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

            // Typed as Array so that the single BlockCopy below can write into either an int[] or
            // a byte[] buffer.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // Alpha goes into the byte each layout reserves for it, which is index 3 in both the
            // int and byte layouts.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseProvider start = triangle[edge];
                    DatabaseProvider end = triangle[(edge + 1) % 3];

                    bool intersects = BookmarkTree.IntersectScanline(row, start.windowCount, start.logSet, end.windowCount, end.logSet, ref edgeX[count]);

                    if (intersects)
                    {
                        edgeRed[count] = start.activeLog + ((end.activeLog - start.activeLog) * (row - start.logSet)) / (end.logSet - start.logSet);
                        edgeGreen[count] = start.userDataPosition + ((end.userDataPosition - start.userDataPosition) * (row - start.logSet)) / (end.logSet - start.logSet);
                        edgeBlue[count] = start.generatorToken + ((end.generatorToken - start.generatorToken) * (row - start.logSet)) / (end.logSet - start.logSet);

                        count++;
                    }
                }

                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);

                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);

                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int from = left, to = right;

                    if (from < 0)
                    {
                        from = 0;
                    }

                    if (to > width)
                    {
                        to = width;
                    }

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (from - left) * redStep;
                    double green = edgeGreen[leftEdge] + (from - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (from - left) * blueStep;

                    for (int column = from; column < to; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * byte.MaxValue + 0.5);
                        pixel[greenIndex] = (byte)(green * byte.MaxValue + 0.5);
                        pixel[blueIndex] = (byte)(blue * byte.MaxValue + 0.5);

                        // BlockCopy on the untyped Array uses the same byte offset for int and
                        // byte buffers.
                        Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
    }
}
