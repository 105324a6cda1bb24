/*
 * Rasterizes PDF shading dictionaries into pixel buffers, with one copy of each routine for
 * row-per-array int surfaces, row-per-array byte surfaces, and flat surfaces that keep every pixel
 * in one int or byte array. Function shadings (ToggleDialog), axial shadings (AddSolution) and
 * radial shadings (UncheckAddin) visit every device pixel and map it back through an inverted
 * matrix into shading space to find its color. The axial and radial routines first sample the
 * shading function into a 256-entry color table. Triangle meshes (ExtractFile) and lattice meshes
 * (ViewAssistant) instead pull vertices from a ReferenceAttribute reader and pass each triangle to
 * OpenDialog, which fills it scanline by scanline, with ViewReference finding where each edge
 * crosses a row. Int surfaces receive each pixel as B, G, R, A bytes and byte surfaces as R, G, B,
 * A bytes, four bytes per pixel either way, and pixels the shading does not cover are left
 * untouched.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds only static routines; every call allocates its own buffers, so calls on different
    /// surfaces share no state.
    /// </summary>
    internal class EmulatorService
    {
        /// <summary>
        /// Number of entries in the color lookup tables built by the axial and radial routines;
        /// pixel indices are clamped to 0..255 against it.
        /// </summary>
        internal const int ACTIVE_REASON = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own space: the
        /// caller's matrix is inverted, the dictionary's Matrix entry is inverted when it is an
        /// array, and the two inverses are multiplied. Only the function-shading routines use it;
        /// the axial and radial routines invert the caller's matrix alone. The result is always a
        /// new object, so the caller's matrix is never changed.
        /// </summary>
        private static PdfMatrix SplitClient(GraphicShading shading, PdfMatrix matrix)
        {
            // Left as constructed when the dictionary has no Matrix array, and then inverted like
            // any other value.
            var shadingMatrix = new PdfMatrix();
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4),
                    matrixArray.GetElementAsNumber(5));
            }

            // Copy first so that Invert does not alter the matrix the caller passed in.
            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();
            var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            // Both inverses are combined into newMatrix, which ToggleDialog then applies to every
            // pixel position.
            newMatrix.Multiply(inverseShadingMatrix, true);
            return newMatrix;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses scanline y, writing the crossing
        /// into x and returning true, or returning false and leaving x untouched. The row range is
        /// half-open, including the lower y and excluding the upper y, so a vertex shared by two
        /// edges is counted by only one of them. For example, the edge (0, 0) to (10, 10) gives x =
        /// 4 at y = 4 but returns false at y = 10.
        /// </summary>
        private static bool ViewReference(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // Horizontal edges never count as crossings, and skipping them also keeps the division
            // below from dividing by zero.
            if (y0 == y1)
                return false;

            // Edges are accepted in either direction; only the bounds of the row test swap.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                    return false;
            }
            else
            {
                if (y < y1 || y >= y0)
                    return false;
            }

            // Linear interpolation: x lies the fraction (y - y0) / (y1 - y0) of the way from x0 to
            // x1.
            x = x0 + ((x1 - x0) * (y - y0) / (y1 - y0));
            return true;
        }

        /// <summary>
        /// Paints a function shading onto a row-per-array int surface. Each device pixel (p, q) is
        /// mapped into shading space and skipped if it lands outside the Domain rectangle.
        /// Otherwise the shading is evaluated at that two-number point and the result is converted
        /// to RGB. Pixels outside the domain keep whatever the surface already held.
        /// </summary>
        internal static void ToggleDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = SplitClient(shading, matrix);
            if (inverseMatrix is null)
                return;

            // Domain is read as xmin xmax ymin ymax. When the entry is absent or not an array, the
            // unit square 0 1 0 1 is used; an array with fewer than four numbers aborts the whole
            // paint.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double domainMin0 = domain.GetElementAsNumber(0);
            double domainMax0 = domain.GetElementAsNumber(1);
            double domainMin1 = domain.GetElementAsNumber(2);
            double domainMax1 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            // Reused for every pixel; ConvertToRgb fills the color bytes from index 0, and index 3
            // is preset to alpha once.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int q = 0; q < height; q++)
            {
                for (int p = 0; p < width; p++)
                {
                    // The integer pixel position itself is mapped, with no half-pixel offset.
                    double x = p;
                    double y = q;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // The bounds are inclusive, so a point exactly on a domain edge is still
                    // painted.
                    if (x < domainMin0 || x > domainMax0 || y < domainMin1 || y > domainMax1)
                        continue;

                    point[0] = x;
                    point[1] = y;
                    // Evaluates the shading at the shading-space point; the result is in the
                    // shading's color space and is not yet RGB.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);

                    // Packs the pixel as 0xAARRGGBB: alpha in the top byte, then red, green and
                    // blue. An alpha of 128 or more makes the int negative, but the bit pattern is
                    // the same.
                    bitmap[q][p] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + (rgba[2]);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the function-shading routine above. The mapping and domain test are
        /// the same, but each pixel is written as four bytes R, G, B, A at byte offset p * 4 of row
        /// q.
        /// </summary>
        internal static void ToggleDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = SplitClient(shading, matrix);
            if (inverseMatrix is null)
                return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double domainMin0 = domain.GetElementAsNumber(0);
            double domainMax0 = domain.GetElementAsNumber(1);
            double domainMin1 = domain.GetElementAsNumber(2);
            double domainMax1 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            // Alpha sits in the fourth byte and travels with every block copy below.
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int q = 0; q < height; q++)
            {
                for (int p = 0; p < width; p++)
                {
                    double x = p;
                    double y = q;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (x < domainMin0 || x > domainMax0 || y < domainMin1 || y > domainMax1)
                        continue;

                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                    // Copies R, G, B and the preset alpha into the row; the offset is p * 4
                    // because each pixel takes four bytes.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[q], p * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading onto a row-per-array int surface. Coords give the start and end
        /// points of the axis. Each pixel is projected onto that axis to get a parameter t, which
        /// is 0 at the start and 1 at the end, and t is scaled to an index into a 256-entry color
        /// table built once up front. Outside 0..1 the Extend flags decide between clamping to the
        /// end color and leaving the pixel unpainted.
        /// </summary>
        internal static void AddSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Fewer than four numbers cannot form an axis, so nothing is painted.
            if (coords is null || coords.Length < 4)
                return;
            double coordsStartX = coords.GetElementAsNumber(0);
            double coordsStartY = coords.GetElementAsNumber(1);
            double coordsEndX = coords.GetElementAsNumber(2);
            double coordsEndY = coords.GetElementAsNumber(3);
            double domainMinT = 0;
            double domainMaxT = 1;
            // Domain is the range of t handed to the shading function; a missing or one-element
            // array leaves it at 0 to 1.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainMinT = domain.GetElementAsNumber(0);
                    domainMaxT = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double coordsWidth = coordsEndX - coordsStartX;
            double coordsHeight = coordsEndY - coordsStartY;
            // Squared axis length; dividing the dot product by it turns the projection into a
            // fraction of the axis.
            double normalization = coordsWidth * coordsWidth + coordsHeight * coordsHeight;

            // Unlike the function-shading path, only the caller's matrix is inverted here, taking
            // device pixels back to the space the Coords are given in.
            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            int[][] bitmap = surface.Bitmap;
            // Byte positions within each 4-byte pixel are B, G, R, A in memory, which on a
            // little-endian machine reads as the int 0xAARRGGBB, the same layout the
            // function-shading path packs by hand.
            const int aOffset = 3;
            const int rOffset = 2;
            const int gOffset = 1;
            const int bOffset = 0;
            double[] input = new double[1];
            double[] color;
            // Four bytes per entry, already in the surface's byte order, so painting a pixel is a
            // single block copy.
            byte[] colorTable = new byte[4 * ACTIVE_REASON];
            byte[] rgb = new byte[3];
            for (int p = 0; p < ACTIVE_REASON; p++)
            {
                // Entry p samples the function at domainMin + (domainMax - domainMin) * p / 256.
                // For the default domain, entry 128 is t = 0.5 and entry 255 is about 0.996.
                input[0] = (domainMaxT - domainMinT) * p / 256 + domainMinT;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * p + aOffset] = (byte)alpha;
                colorTable[4 * p + rOffset] = rgb[0];
                colorTable[4 * p + gOffset] = rgb[1];
                colorTable[4 * p + bOffset] = rgb[2];
            }
            for (int q = 0; q < height; q++)
            {
                for (int p = 0; p < width; p++)
                {
                    double x = p;
                    double y = q;
                    newMatrix.TransformPoint(ref x, ref y);
                    // Projects the pixel onto the axis, scales by 255 and truncates toward zero.
                    // Example: an axis from (0, 0) to (100, 0) and a pixel mapping to (50, 7) give
                    // 50 * 100 / 10000 = 0.5, and 0.5 * 255 = 127.5 becomes index 127. Because of
                    // the truncation, points just before the start, with t above -1/255, still get
                    // index 0 and are painted.
                    int index = (int)((((x - coordsStartX) * coordsWidth) + ((y - coordsStartY) * coordsHeight)) / normalization * 255);
                    // Before the start of the axis, Extend[0] clamps to the first entry; otherwise
                    // the pixel is left alone.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= ACTIVE_REASON)
                    {
                        // Past the end, Extend[1] clamps to the last entry; otherwise the pixel is
                        // skipped. Index 255 itself, reached for t from 1 up to 256/255, is
                        // painted without consulting Extend.
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so p * 4 is the byte offset of pixel p in
                    // an int row.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[q], p * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the axial routine above; the only difference is the table's byte
        /// order, R, G, B, A, which matches the byte surface layout.
        /// </summary>
        internal static void AddSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 4)
                return;
            double coordsStartX = coords.GetElementAsNumber(0);
            double coordsStartY = coords.GetElementAsNumber(1);
            double coordsEndX = coords.GetElementAsNumber(2);
            double coordsEndY = coords.GetElementAsNumber(3);
            double domainMinT = 0;
            double domainMaxT = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainMinT = domain.GetElementAsNumber(0);
                    domainMaxT = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double coordsWidth = coordsEndX - coordsStartX;
            double coordsHeight = coordsEndY - coordsStartY;
            double normalization = coordsWidth * coordsWidth + coordsHeight * coordsHeight;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // R, G, B, A order for byte rows, as opposed to B, G, R, A for int rows.
            const int rOffset = 0;
            const int gOffset = 1;
            const int bOffset = 2;
            const int aOffset = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ACTIVE_REASON];
            byte[] rgb = new byte[3];
            for (int p = 0; p < ACTIVE_REASON; p++)
            {
                input[0] = (domainMaxT - domainMinT) * p / 256 + domainMinT;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * p + aOffset] = (byte)alpha;
                colorTable[4 * p + rOffset] = rgb[0];
                colorTable[4 * p + gOffset] = rgb[1];
                colorTable[4 * p + bOffset] = rgb[2];
            }
            for (int q = 0; q < height; q++)
            {
                for (int p = 0; p < width; p++)
                {
                    double x = p;
                    double y = q;
                    newMatrix.TransformPoint(ref x, ref y);
                    // Same projection as the int version: t scaled to 0..255 and truncated toward
                    // zero.
                    int index = (int)((((x - coordsStartX) * coordsWidth) + ((y - coordsStartY) * coordsHeight)) / normalization * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= ACTIVE_REASON)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Copies the four-byte table entry into row q.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[q], p * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading onto a row-per-array int surface. Coords give a start circle
        /// (x0, y0, r0) and an end circle (x1, y1, r1). For each pixel the code solves for the t
        /// whose interpolated circle passes through the point, picks one of up to two roots, and
        /// rejects it if that circle's radius would be negative. It then looks t up in a 256-entry
        /// color table, as the axial routine does.
        /// </summary>
        internal static void UncheckAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are needed: two centers and two radii.
            if (coords is null || coords.Length < 6)
                return;
            double coordsCenterStartX = coords.GetElementAsNumber(0);
            double coordsCenterStartY = coords.GetElementAsNumber(1);
            double coordsRadiusStart = coords.GetElementAsNumber(2);
            double coordsCenterEndX = coords.GetElementAsNumber(3);
            double coordsCenterEndY = coords.GetElementAsNumber(4);
            double coordsRadiusEnd = coords.GetElementAsNumber(5);
            double domainMinT = 0;
            double domainMaxT = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainMinT = domain.GetElementAsNumber(0);
                    domainMaxT = domain.GetElementAsNumber(1);
                }
            }
            // Quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2 of the equation |P - c(t)|^2 =
            // r(t)^2 in t. It is zero when the radius grows exactly as fast as the center moves,
            // for example with circles (0, 0, 0) and (3, 4, 5), and the equation then becomes
            // linear.
            double normalization = (coordsCenterStartX - coordsCenterEndX) * (coordsCenterStartX - coordsCenterEndX) + (coordsCenterStartY - coordsCenterEndY) * (coordsCenterStartY - coordsCenterEndY) - (coordsRadiusStart - coordsRadiusEnd) * (coordsRadiusStart - coordsRadiusEnd);
            int width = surface.Width;
            int height = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // True when the start circle is larger and wholly encloses the end circle; the root
            // choice below then favors the smaller t.
            bool startContainsEnd = false;
            if (coordsRadiusStart > coordsRadiusEnd)
            {
                // The center distance is truncated to an int before the comparison: r0 = 10, r1 =
                // 2 and a distance of 7.9 give 7 < 8, so the end circle counts as enclosed.
                if ((int)Math.Sqrt((coordsCenterStartX - coordsCenterEndX) * (coordsCenterStartX - coordsCenterEndX) + (coordsCenterStartY - coordsCenterEndY) * (coordsCenterStartY - coordsCenterEndY)) < (coordsRadiusStart - coordsRadiusEnd))
                    startContainsEnd = true;
            }

            // B, G, R, A byte order for int rows, as in the axial routine.
            const int rOffset = 2;
            const int gOffset = 1;
            const int bOffset = 0;
            const int aOffset = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ACTIVE_REASON];
            byte[] rgb = new byte[3];
            for (int p = 0; p < ACTIVE_REASON; p++)
            {
                // Same sampling as the axial table: entry p is evaluated at domainMin + span * p /
                // 256.
                input[0] = (domainMaxT - domainMinT) * p / 256 + domainMinT;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * p + aOffset] = (byte)alpha;
                colorTable[4 * p + rOffset] = rgb[0];
                colorTable[4 * p + gOffset] = rgb[1];
                colorTable[4 * p + bOffset] = rgb[2];
            }
            for (int q = 0; q < height; q++)
            {
                for (int p = 0; p < width; p++)
                {
                    double x = p;
                    double y = q;
                    newMatrix.TransformPoint(ref x, ref y);
                    // Linear coefficient b = -2((P - c0) . (c1 - c0) + r0 (r1 - r0)).
                    double coefB = -2 * ((x - coordsCenterStartX) * (coordsCenterEndX - coordsCenterStartX) + (y - coordsCenterStartY) * (coordsCenterEndY - coordsCenterStartY) + coordsRadiusStart * (coordsRadiusEnd - coordsRadiusStart));
                    // Constant term c = |P - c0|^2 - r0^2, which is negative when the point lies
                    // inside the start circle.
                    double coefC = (x - coordsCenterStartX) * (x - coordsCenterStartX) + (y - coordsCenterStartY) * (y - coordsCenterStartY) - coordsRadiusStart * coordsRadiusStart;
                    double t;

                    if (normalization == 0)
                    {
                        // Linear case b t + c = 0, solved directly; this path makes no
                        // negative-radius check.
                        t = -coefC / coefB;
                    }
                    else
                    {
                        double discriminant = coefB * coefB - 4 * normalization * coefC;
                        // No real root means no circle of the family passes through this pixel, so
                        // the pixel stays unpainted.
                        if (discriminant < 0)
                            continue;
                        double root = Math.Sqrt(discriminant);

                        double tMin, tMax;
                        // Dividing by a negative a swaps which formula yields the smaller root, so
                        // the two branches keep tMin <= tMax whatever the sign of a.
                        if (normalization > 0)
                        {
                            tMin = (-coefB - root) / (2 * normalization);
                            tMax = (-coefB + root) / (2 * normalization);
                        }
                        else
                        {
                            tMax = (-coefB - root) / (2 * normalization);
                            tMin = (-coefB + root) / (2 * normalization);
                        }
                        // With an enclosing start circle, the smaller t is taken if it is not
                        // negative or if Extend[0] allows extending before the start; otherwise
                        // the larger t is used.
                        if (startContainsEnd)
                        {
                            if (tMin >= 0 || shading.Extend[0])
                                t = tMin;
                            else
                                t = tMax;
                        }
                        else
                        {
                            // Otherwise the larger t wins when it is within the end (tMax <= 1) or
                            // Extend[1] allows extending past it, and the smaller t is used as a
                            // fallback. Preferring the larger t means later circles cover earlier
                            // ones where both pass through the pixel.
                            if (tMax <= 1 || shading.Extend[1])
                                t = tMax;
                            else
                                t = tMin;
                        }
                        // A negative interpolated radius r0 + t (r1 - r0) is not a real circle, so
                        // the pixel is skipped. Example: r0 = 2, r1 = 1 and t = 3 give a radius of
                        // -1.
                        if (coordsRadiusStart + t * (coordsRadiusEnd - coordsRadiusStart) < 0)
                            continue;
                    }
                    // t is scaled to 0..255 and truncated toward zero, as in the axial routine; t
                    // = 0.5 gives 127.
                    var index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    // This is a separate if rather than an else-if; after a clamp to 0 above, it
                    // cannot also fire.
                    if (index >= ACTIVE_REASON)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Byte offset p * 4 into the int row, because Buffer.BlockCopy works in bytes.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[q], p * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the radial routine; the math is identical, and only the color
        /// table's byte order changes to R, G, B, A.
        /// </summary>
        internal static void UncheckAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 6)
                return;
            double coordsCenterStartX = coords.GetElementAsNumber(0);
            double coordsCenterStartY = coords.GetElementAsNumber(1);
            double coordsRadiusStart = coords.GetElementAsNumber(2);
            double coordsCenterEndX = coords.GetElementAsNumber(3);
            double coordsCenterEndY = coords.GetElementAsNumber(4);
            double coordsRadiusEnd = coords.GetElementAsNumber(5);
            double domainMinT = 0;
            double domainMaxT = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainMinT = domain.GetElementAsNumber(0);
                    domainMaxT = domain.GetElementAsNumber(1);
                }
            }
            // Same quadratic coefficient a as the int version; a value of zero selects the linear
            // solve.
            double normalization = (coordsCenterStartX - coordsCenterEndX) * (coordsCenterStartX - coordsCenterEndX) + (coordsCenterStartY - coordsCenterEndY) * (coordsCenterStartY - coordsCenterEndY) - (coordsRadiusStart - coordsRadiusEnd) * (coordsRadiusStart - coordsRadiusEnd);
            int width = surface.Width;
            int height = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // Start-encloses-end test, with the center distance truncated as in the int version.
            bool startContainsEnd = false;
            if (coordsRadiusStart > coordsRadiusEnd)
            {
                if ((int)Math.Sqrt((coordsCenterStartX - coordsCenterEndX) * (coordsCenterStartX - coordsCenterEndX) + (coordsCenterStartY - coordsCenterEndY) * (coordsCenterStartY - coordsCenterEndY)) < (coordsRadiusStart - coordsRadiusEnd))
                    startContainsEnd = true;
            }

            // R, G, B, A order for byte rows.
            const int rOffset = 0;
            const int gOffset = 1;
            const int bOffset = 2;
            const int aOffset = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ACTIVE_REASON];
            byte[] rgb = new byte[3];
            for (int p = 0; p < ACTIVE_REASON; p++)
            {
                input[0] = (domainMaxT - domainMinT) * p / 256 + domainMinT;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * p + aOffset] = (byte)alpha;
                colorTable[4 * p + rOffset] = rgb[0];
                colorTable[4 * p + gOffset] = rgb[1];
                colorTable[4 * p + bOffset] = rgb[2];
            }
            for (int q = 0; q < height; q++)
            {
                for (int p = 0; p < width; p++)
                {
                    double x = p;
                    double y = q;
                    newMatrix.TransformPoint(ref x, ref y);
                    double coefB = -2 * ((x - coordsCenterStartX) * (coordsCenterEndX - coordsCenterStartX) + (y - coordsCenterStartY) * (coordsCenterEndY - coordsCenterStartY) + coordsRadiusStart * (coordsRadiusEnd - coordsRadiusStart));
                    double coefC = (x - coordsCenterStartX) * (x - coordsCenterStartX) + (y - coordsCenterStartY) * (y - coordsCenterStartY) - coordsRadiusStart * coordsRadiusStart;
                    double t;

                    // Linear solve when a is zero; all other cases solve the full quadratic.
                    if (normalization == 0)
                    {
                        t = -coefC / coefB;
                    }
                    else
                    {
                        double discriminant = coefB * coefB - 4 * normalization * coefC;
                        if (discriminant < 0)
                            continue;
                        double root = Math.Sqrt(discriminant);

                        double tMin, tMax;
                        // Orders the roots so that tMin <= tMax for either sign of a.
                        if (normalization > 0)
                        {
                            tMin = (-coefB - root) / (2 * normalization);
                            tMax = (-coefB + root) / (2 * normalization);
                        }
                        else
                        {
                            tMax = (-coefB - root) / (2 * normalization);
                            tMin = (-coefB + root) / (2 * normalization);
                        }
                        // Same root preference as the int version: the smaller t first when the
                        // start encloses the end, the larger t otherwise, each subject to the
                        // Extend flags.
                        if (startContainsEnd)
                        {
                            if (tMin >= 0 || shading.Extend[0])
                                t = tMin;
                            else
                                t = tMax;
                        }
                        else
                        {
                            if (tMax <= 1 || shading.Extend[1])
                                t = tMax;
                            else
                                t = tMin;
                        }
                        // Rejects roots whose circle radius would be negative.
                        if (coordsRadiusStart + t * (coordsRadiusEnd - coordsRadiusStart) < 0)
                            continue;
                    }
                    // Index from t, then clamped or skipped by the Extend flags below.
                    var index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= ACTIVE_REASON)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Four bytes into row q at byte offset p * 4.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[q], p * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh onto a row-per-array int surface. The
        /// ReferenceAttribute reader is prepared from the shading, and vertices are then pulled one
        /// at a time with GenerateStub until ToggleVector turns true. Each vertex's returned flag
        /// says whether it starts a new triangle or extends the previous one, and every completed
        /// triangle is filled by OpenDialog. OpenDialog uses vertex coordinates directly as pixel
        /// positions, so the matrix handed to the reader is what places the mesh on the surface.
        /// </summary>
        internal static void ExtractFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var reader = new ReferenceAttribute();
            // A false result means the shading could not be set up for reading, and nothing is
            // drawn.
            if (!reader.ProcessConnection(shading))
                return;

            // Three separate objects, because a flag-0 vertex fills triangle[1] and triangle[2] in
            // place, and the two must not be the same object.
            OutlineStream[] triangle = new OutlineStream[] { new OutlineStream(), new OutlineStream(), new OutlineStream() };
            while (!reader.ToggleVector)
            {
                var vertex = new OutlineStream();
                int flag = reader.GenerateStub(vertex, matrix, renderingIntent);
                // Flag 0 starts a fresh triangle from this vertex plus the next two vertices,
                // which are read into the existing slots.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int q = 1; q < 3; q++)
                    {
                        // Fills the slot objects in place; the triangle they belonged to has
                        // already been painted.
                        reader.GenerateStub(triangle[q], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's second and third vertices; any other
                    // non-zero flag keeps its first and third. Example: after (A, B, C), flag 1
                    // with D gives (B, C, D) and flag 2 gives (A, C, D).
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // A triangle is drawn after every vertex read, so each vertex adds exactly one
                // triangle.
                OpenDialog(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-surface twin of the triangle-mesh routine; only the OpenDialog overload it calls
        /// differs.
        /// </summary>
        internal static void ExtractFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var reader = new ReferenceAttribute();
            if (!reader.ProcessConnection(shading))
                return;

            OutlineStream[] triangle = new OutlineStream[] { new OutlineStream(), new OutlineStream(), new OutlineStream() };
            // Loops until the reader reports no more data.
            while (!reader.ToggleVector)
            {
                var vertex = new OutlineStream();
                // Reads one vertex together with its edge flag.
                int flag = reader.GenerateStub(vertex, matrix, renderingIntent);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int q = 1; q < 3; q++)
                    {
                        reader.GenerateStub(triangle[q], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Strip-style reuse of two earlier vertices, as in the int version.
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Fills the triangle into byte rows as R, G, B, A.
                OpenDialog(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice mesh onto a row-per-array int surface. Vertices arrive in rows of
        /// VerticesPerRow, and only two rows are held at a time in one buffer: the current row and
        /// the next. Each pair of rows is cut into two triangles per cell, which OpenDialog fills.
        /// Reading stops only when FormatTreeNode fails to fill a row, which is the sole way out of
        /// the loop.
        /// </summary>
        internal static void ViewAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell, and the upper bound keeps
            // verticesPerRow * 2 from overflowing an int. A missing entry reads as 0 and ends the
            // paint here.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            var reader = new ReferenceAttribute();
            if (!reader.ProcessConnection(shading))
                return;

            // Slots 0..n-1 and n..2n-1 hold the two rows; which half is the current row
            // alternates.
            OutlineStream[] rows = new OutlineStream[verticesPerRow * 2];
            for (int p = 0; p < rows.Length; p++)
                rows[p] = new OutlineStream();

            // The first row must be read before any cell can be formed; failing here draws
            // nothing.
            if (!reader.FormatTreeNode(rows, 0, verticesPerRow, matrix, renderingIntent))
                return;
            // A value of 0 means the first half of rows is the current row, and 1 means the second
            // half.
            int current = 0;
            while (true)
            {
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;
                // Overwrites the half that is no longer needed with the next row; a false result
                // ends the mesh.
                if (!reader.FormatTreeNode(rows, nextRow, verticesPerRow, matrix, renderingIntent))
                    return;
                OutlineStream[] triangle = new OutlineStream[3];
                // For n = 3, with the current row in slots 0..2 and the next row in slots 3..5, p
                // = 1 draws (1, 3, 0) and (1, 3, 4), then p = 2 draws (2, 4, 1) and (2, 4, 5).
                for (int p = 1; p < verticesPerRow; p++)
                {
                    triangle[0] = rows[currentRow + p];
                    triangle[1] = rows[nextRow + p - 1];
                    triangle[2] = rows[currentRow + p - 1];
                    OpenDialog(surface, alpha, triangle);

                    // Only the third vertex changes: the cell's second triangle shares the
                    // diagonal from current[p] to next[p - 1].
                    triangle[2] = rows[nextRow + p];
                    OpenDialog(surface, alpha, triangle);
                }
                // The row just read becomes the current row, and the next read replaces the old
                // one.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Byte-surface twin of the lattice routine; rows and triangles are formed the same way.
        /// </summary>
        internal static void ViewAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Same bounds as the int version: at least two vertices per row, and small enough that
            // doubling cannot overflow.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            var reader = new ReferenceAttribute();
            if (!reader.ProcessConnection(shading))
                return;

            // Two-row buffer with the same layout as the int version.
            OutlineStream[] rows = new OutlineStream[verticesPerRow * 2];
            for (int p = 0; p < rows.Length; p++)
                rows[p] = new OutlineStream();

            if (!reader.FormatTreeNode(rows, 0, verticesPerRow, matrix, renderingIntent))
                return;
            int current = 0;
            while (true)
            {
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;
                // Reads the next row into the half that is not current.
                if (!reader.FormatTreeNode(rows, nextRow, verticesPerRow, matrix, renderingIntent))
                    return;
                OutlineStream[] triangle = new OutlineStream[3];
                // Two triangles per cell, sharing the diagonal from current[p] to next[p - 1].
                for (int p = 1; p < verticesPerRow; p++)
                {
                    triangle[0] = rows[currentRow + p];
                    triangle[1] = rows[nextRow + p - 1];
                    triangle[2] = rows[currentRow + p - 1];
                    OpenDialog(surface, alpha, triangle);

                    triangle[2] = rows[nextRow + p];
                    OpenDialog(surface, alpha, triangle);
                }
                // Swaps the roles of the two halves.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Fills one triangle on an int strip surface with colors interpolated between its
        /// vertices. activeReason and reasonPosition are used as x and y in pixels, and activeUri,
        /// previousManager and syncObjectCount as red, green and blue in 0..1. For each scanline,
        /// the two edges it crosses give an x and a color on each side, and the span between them
        /// is filled with colors stepped linearly from left to right.
        /// </summary>
        private static void OpenDialog(PdfStripRenderingSurface<int> surface, int alpha, OutlineStream[] vertices)
        {
            double minY = vertices[0].reasonPosition;
            double maxY = vertices[0].reasonPosition;
            for (int p = 1; p < 3; p++)
            {
                if (minY > vertices[p].reasonPosition)
                    minY = vertices[p].reasonPosition;
                if (maxY < vertices[p].reasonPosition)
                    maxY = vertices[p].reasonPosition;
            }

            // A triangle with all three vertices on one y has no area to fill.
            if (minY == maxY)
                return;

            // Rows are widened outward to whole pixels and then clipped to the surface; a triangle
            // entirely above or below the surface gives an empty loop.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeR = new double[3];
            double[] edgeG = new double[3];
            double[] edgeB = new double[3];
            // B, G, R, A order for int rows.
            const int rOffset = 2;
            const int gOffset = 1;
            const int bOffset = 0;
            const int aOffset = 3;
            int[][] bitmap = surface.Bitmap;
            // Alpha is constant for the whole triangle, so it is set once.
            pixel[aOffset] = (byte)alpha;
            if (endY >= height)
                endY = height - 1;
            for (int p = startY; p <= endY; p++)
            {
                int edgeCount = 0;
                for (int q = 0; q < 3; q++)
                {
                    OutlineStream v0 = vertices[q];
                    OutlineStream v1 = vertices[(q + 1) % 3];
                    // Thanks to the half-open rule in ViewReference, a scanline normally meets two
                    // of the three edges; each crossing x goes into the next free edge slot.
                    if (ViewReference(p, v0.activeReason, v0.reasonPosition, v1.activeReason, v1.reasonPosition, ref edgeX[edgeCount]))
                    {
                        // Colors are interpolated at the same fraction along the edge as the
                        // crossing x; the divisor is non-zero because ViewReference rejected
                        // horizontal edges.
                        edgeR[edgeCount] = v0.activeUri + (v1.activeUri - v0.activeUri) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeG[edgeCount] = v0.previousManager + (v1.previousManager - v0.previousManager) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeB[edgeCount] = v0.syncObjectCount + (v1.syncObjectCount - v0.syncObjectCount) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeCount++;
                    }
                }

                // Rows outside the triangle, or touching only a single vertex, yield fewer than
                // two crossings and are skipped.
                if (edgeCount != 2)
                    continue;

                int left, right;
                int leftEdge, rightEdge;
                // Orders the two crossings so that left <= right and remembers which edge supplied
                // each one, so each color stays with its x.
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

                // Clips the span to the surface; the start color is advanced by the pixels cut off
                // on the left, so the gradient is unchanged.
                int startX = left;
                int endX = right;
                if (startX < 0)
                    startX = 0;
                if (endX > width)
                    endX = width;

                // Per-pixel color step across the unclipped span. If left equals right the step is
                // not finite, but the span loop then runs zero times.
                double stepR = (edgeR[rightEdge] - edgeR[leftEdge]) / (right - left);
                double stepG = (edgeG[rightEdge] - edgeG[leftEdge]) / (right - left);
                double stepB = (edgeB[rightEdge] - edgeB[leftEdge]) / (right - left);
                double r = edgeR[leftEdge] + (startX - left) * stepR;
                double g = edgeG[leftEdge] + (startX - left) * stepG;
                double b = edgeB[leftEdge] + (startX - left) * stepB;
                for (int q = startX; q < endX; q++)
                {
                    // The step is added before writing, so pixel q gets the color of position q +
                    // 1 along the span. Example: left 10, right 20 and red running from 0 to 1
                    // give steps of 0.1, so pixel 10 gets 0.1 and pixel 19 gets 1.0.
                    r += stepR;
                    g += stepG;
                    b += stepB;

                    // Scales 0..1 to 0..255 with rounding to nearest; 0.5 gives 128.
                    pixel[rOffset] = (byte)(r * 255 + 0.5);
                    pixel[gOffset] = (byte)(g * 255 + 0.5);
                    pixel[bOffset] = (byte)(b * 255 + 0.5);
                    // Byte offset q * 4 in int row p.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[p], q * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the triangle fill above, with the same scanline walk and color
        /// stepping, but pixels written as R, G, B, A bytes.
        /// </summary>
        private static void OpenDialog(PdfStripRenderingSurface<byte> surface, int alpha, OutlineStream[] vertices)
        {
            double minY = vertices[0].reasonPosition;
            double maxY = vertices[0].reasonPosition;
            for (int p = 1; p < 3; p++)
            {
                if (minY > vertices[p].reasonPosition)
                    minY = vertices[p].reasonPosition;
                if (maxY < vertices[p].reasonPosition)
                    maxY = vertices[p].reasonPosition;
            }

            // Flat triangles draw nothing.
            if (minY == maxY)
                return;

            // The row range is widened to whole pixels, then clipped to 0..height-1.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeR = new double[3];
            double[] edgeG = new double[3];
            double[] edgeB = new double[3];
            // R, G, B, A order for byte rows.
            const int rOffset = 0;
            const int gOffset = 1;
            const int bOffset = 2;
            const int aOffset = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[aOffset] = (byte)alpha;
            if (endY >= height)
                endY = height - 1;
            for (int p = startY; p <= endY; p++)
            {
                int edgeCount = 0;
                for (int q = 0; q < 3; q++)
                {
                    OutlineStream v0 = vertices[q];
                    OutlineStream v1 = vertices[(q + 1) % 3];
                    // Edge crossings for this scanline; two are expected.
                    if (ViewReference(p, v0.activeReason, v0.reasonPosition, v1.activeReason, v1.reasonPosition, ref edgeX[edgeCount]))
                    {
                        edgeR[edgeCount] = v0.activeUri + (v1.activeUri - v0.activeUri) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeG[edgeCount] = v0.previousManager + (v1.previousManager - v0.previousManager) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeB[edgeCount] = v0.syncObjectCount + (v1.syncObjectCount - v0.syncObjectCount) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeCount++;
                    }
                }

                // Only spans with both a left and a right edge are filled.
                if (edgeCount != 2)
                    continue;

                int left, right;
                int leftEdge, rightEdge;
                // Sorts the crossings so the span runs left to right.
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

                int startX = left;
                int endX = right;
                if (startX < 0)
                    startX = 0;
                if (endX > width)
                    endX = width;

                // Color steps are taken over the unclipped span width, so clipping does not
                // stretch the gradient.
                double stepR = (edgeR[rightEdge] - edgeR[leftEdge]) / (right - left);
                double stepG = (edgeG[rightEdge] - edgeG[leftEdge]) / (right - left);
                double stepB = (edgeB[rightEdge] - edgeB[leftEdge]) / (right - left);
                // Starts from the left edge color, advanced past any pixels clipped off.
                double r = edgeR[leftEdge] + (startX - left) * stepR;
                double g = edgeG[leftEdge] + (startX - left) * stepG;
                double b = edgeB[leftEdge] + (startX - left) * stepB;
                for (int q = startX; q < endX; q++)
                {
                    r += stepR;
                    g += stepG;
                    b += stepB;

                    // Rounds each 0..1 channel to a byte.
                    pixel[rOffset] = (byte)(r * 255 + 0.5);
                    pixel[gOffset] = (byte)(g * 255 + 0.5);
                    pixel[bOffset] = (byte)(b * 255 + 0.5);
                    // Four bytes at byte offset q * 4 in row p.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[p], q * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function shading for surfaces that keep all pixels in one array, row after row, with
        /// width pixels per row. An int surface gets packed 0xAARRGGBB values at index q * width +
        /// p, and a byte surface gets four R, G, B, A bytes at (q * width + p) * 4. Any other
        /// surface type is left untouched.
        /// </summary>
        internal static void ToggleDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = SplitClient(shading, matrix);
            if (inverseMatrix is null)
                return;

            // Same Domain handling as the strip versions: the unit square by default, and fewer
            // than four numbers aborts the paint.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double domainMin0 = domain.GetElementAsNumber(0);
            double domainMax0 = domain.GetElementAsNumber(1);
            double domainMin1 = domain.GetElementAsNumber(2);
            double domainMax1 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // Dispatches on the concrete surface type; the int path returns, so the byte test is
            // never reached for it.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int q = 0; q < height; q++)
                {
                    for (int p = 0; p < width; p++)
                    {
                        double x = p;
                        double y = q;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x < domainMin0 || x > domainMax0 || y < domainMin1 || y > domainMax1)
                            continue;

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);

                        // Row-major index: pixel (p, q) sits at q * width + p, so (3, 2) on a
                        // 100-wide surface is index 203.
                        bitmap[q * width + p] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + (rgba[2]);
                    }
                }
                return;
            }

            // Byte layout of four bytes per pixel, so pixel (p, q) starts at byte (q * width + p)
            // * 4.
            if (surface is PdfByteRenderingSurface byteSurface)
            {
                byte[] bitmap = byteSurface.Bitmap;
                for (int q = 0; q < height; q++)
                {
                    for (int p = 0; p < width; p++)
                    {
                        double x = p;
                        double y = q;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x < domainMin0 || x > domainMax0 || y < domainMin1 || y > domainMax1)
                            continue;

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                        // Copies R, G, B and the preset alpha.
                        System.Buffer.BlockCopy(rgba, 0, bitmap, (q * width + p) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for single-array surfaces; the table is built in the byte order of
        /// whichever surface type is found, so the same block copy serves both.
        /// </summary>
        internal static void AddSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 4)
                return;
            double coordsStartX = coords.GetElementAsNumber(0);
            double coordsStartY = coords.GetElementAsNumber(1);
            double coordsEndX = coords.GetElementAsNumber(2);
            double coordsEndY = coords.GetElementAsNumber(3);
            double domainMinT = 0;
            double domainMaxT = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainMinT = domain.GetElementAsNumber(0);
                    domainMaxT = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double coordsWidth = coordsEndX - coordsStartX;
            double coordsHeight = coordsEndY - coordsStartY;
            double normalization = coordsWidth * coordsWidth + coordsHeight * coordsHeight;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // Typed as Array so that one copy loop can write either int[] or byte[];
            // Buffer.BlockCopy counts bytes for both.
            Array bitmap = null;
            int rOffset = 0;
            int gOffset = 0;
            int bOffset = 0;
            int aOffset = 0;

            // Int surface: B, G, R, A bytes, which form 0xAARRGGBB on a little-endian machine.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else
            {
                // Byte surface: R, G, B, A.
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    rOffset = 0;
                    gOffset = 1;
                    bOffset = 2;
                    aOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // If the surface is neither type, nothing is painted and the table is never built.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[4 * ACTIVE_REASON];
                byte[] rgb = new byte[3];
                for (int p = 0; p < ACTIVE_REASON; p++)
                {
                    // Table entry p samples t at domainMin + span * p / 256.
                    input[0] = (domainMaxT - domainMinT) * p / 256 + domainMinT;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    colorTable[4 * p + aOffset] = (byte)alpha;
                    colorTable[4 * p + rOffset] = rgb[0];
                    colorTable[4 * p + gOffset] = rgb[1];
                    colorTable[4 * p + bOffset] = rgb[2];
                }
                for (int q = 0; q < height; q++)
                {
                    for (int p = 0; p < width; p++)
                    {
                        double x = p;
                        double y = q;
                        newMatrix.TransformPoint(ref x, ref y);
                        // Projects the pixel onto the axis as a 0..255 index, truncated toward
                        // zero.
                        int index = (int)((((x - coordsStartX) * coordsWidth) + ((y - coordsStartY) * coordsHeight)) / normalization * 255);
                        // Before the start, the index is clamped to entry 0 only if Extend[0] is
                        // set.
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= ACTIVE_REASON)
                        {
                            // Past the end, the index is clamped to entry 255 only if Extend[1] is
                            // set.
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }

                        // The byte offset (q * width + p) * 4 holds for both int[] and byte[],
                        // since each pixel takes four bytes in either.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (q * width + p) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for single-array surfaces, using the same quadratic solve and root choice
        /// as the strip versions. Pixels are written through a byte-offset block copy that works
        /// for int and byte arrays alike.
        /// </summary>
        internal static void UncheckAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 6)
                return;
            double coordsCenterStartX = coords.GetElementAsNumber(0);
            double coordsCenterStartY = coords.GetElementAsNumber(1);
            double coordsRadiusStart = coords.GetElementAsNumber(2);
            double coordsCenterEndX = coords.GetElementAsNumber(3);
            double coordsCenterEndY = coords.GetElementAsNumber(4);
            double coordsRadiusEnd = coords.GetElementAsNumber(5);
            double domainMinT = 0;
            double domainMaxT = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainMinT = domain.GetElementAsNumber(0);
                    domainMaxT = domain.GetElementAsNumber(1);
                }
            }
            // Quadratic coefficient a; a value of zero switches to the linear solve.
            double normalization = (coordsCenterStartX - coordsCenterEndX) * (coordsCenterStartX - coordsCenterEndX) + (coordsCenterStartY - coordsCenterEndY) * (coordsCenterStartY - coordsCenterEndY) - (coordsRadiusStart - coordsRadiusEnd) * (coordsRadiusStart - coordsRadiusEnd);
            int width = surface.Width;
            int height = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // Set when the start circle is larger and encloses the end circle, judged with the
            // center distance truncated to an int.
            bool startContainsEnd = false;
            if (coordsRadiusStart > coordsRadiusEnd)
            {
                if ((int)Math.Sqrt((coordsCenterStartX - coordsCenterEndX) * (coordsCenterStartX - coordsCenterEndX) + (coordsCenterStartY - coordsCenterEndY) * (coordsCenterStartY - coordsCenterEndY)) < (coordsRadiusStart - coordsRadiusEnd))
                    startContainsEnd = true;
            }

            Array bitmap = null;
            int rOffset = 0;
            int gOffset = 0;
            int bOffset = 0;
            int aOffset = 0;

            // Byte order depends on the surface: B, G, R, A for int and R, G, B, A for byte.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    rOffset = 0;
                    gOffset = 1;
                    bOffset = 2;
                    aOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // An unrecognized surface type skips all work.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[4 * ACTIVE_REASON];
                byte[] rgb = new byte[3];
                for (int p = 0; p < ACTIVE_REASON; p++)
                {
                    input[0] = (domainMaxT - domainMinT) * p / 256 + domainMinT;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    colorTable[4 * p + aOffset] = (byte)alpha;
                    colorTable[4 * p + rOffset] = rgb[0];
                    colorTable[4 * p + gOffset] = rgb[1];
                    colorTable[4 * p + bOffset] = rgb[2];
                }
                for (int q = 0; q < height; q++)
                {
                    for (int p = 0; p < width; p++)
                    {
                        double x = p;
                        double y = q;
                        newMatrix.TransformPoint(ref x, ref y);
                        // The b and c terms of a t^2 + b t + c = 0 for this pixel.
                        double coefB = -2 * ((x - coordsCenterStartX) * (coordsCenterEndX - coordsCenterStartX) + (y - coordsCenterStartY) * (coordsCenterEndY - coordsCenterStartY) + coordsRadiusStart * (coordsRadiusEnd - coordsRadiusStart));
                        double coefC = (x - coordsCenterStartX) * (x - coordsCenterStartX) + (y - coordsCenterStartY) * (y - coordsCenterStartY) - coordsRadiusStart * coordsRadiusStart;
                        double t;

                        // When a is zero, t comes from the linear solve, and this path makes no
                        // negative-radius check.
                        if (normalization == 0)
                        {
                            t = -coefC / coefB;
                        }
                        else
                        {
                            // A negative discriminant means no circle of the family reaches this
                            // pixel.
                            double discriminant = coefB * coefB - 4 * normalization * coefC;
                            if (discriminant < 0)
                                continue;
                            double root = Math.Sqrt(discriminant);

                            double tMin, tMax;
                            // Keeps tMin <= tMax regardless of the sign of a.
                            if (normalization > 0)
                            {
                                tMin = (-coefB - root) / (2 * normalization);
                                tMax = (-coefB + root) / (2 * normalization);
                            }
                            else
                            {
                                tMax = (-coefB - root) / (2 * normalization);
                                tMin = (-coefB + root) / (2 * normalization);
                            }
                            // The smaller t is preferred when the start circle encloses the end,
                            // otherwise the larger t; each falls back to the other root when out
                            // of range and not extended.
                            if (startContainsEnd)
                            {
                                if (tMin >= 0 || shading.Extend[0])
                                    t = tMin;
                                else
                                    t = tMax;
                            }
                            else
                            {
                                if (tMax <= 1 || shading.Extend[1])
                                    t = tMax;
                                else
                                    t = tMin;
                            }
                            // Skips roots whose circle would have a negative radius.
                            if (coordsRadiusStart + t * (coordsRadiusEnd - coordsRadiusStart) < 0)
                                continue;
                        }
                        // A 0..255 index from t, followed by Extend clamping.
                        var index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        if (index >= ACTIVE_REASON)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }

                        // Row-major byte offset, valid for both array types.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (q * width + p) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle-mesh reading for single-array surfaces, with identical vertex handling and
        /// triangles filled by the flat-surface OpenDialog.
        /// </summary>
        internal static void ExtractFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var reader = new ReferenceAttribute();
            if (!reader.ProcessConnection(shading))
                return;

            OutlineStream[] triangle = new OutlineStream[] { new OutlineStream(), new OutlineStream(), new OutlineStream() };
            while (!reader.ToggleVector)
            {
                var vertex = new OutlineStream();
                int flag = reader.GenerateStub(vertex, matrix, renderingIntent);
                // Flag 0 builds a new triangle from this vertex and the next two.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int q = 1; q < 3; q++)
                    {
                        reader.GenerateStub(triangle[q], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's second and third vertices, and other
                    // flags keep its first and third; the new vertex completes the triangle.
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // One triangle is drawn per vertex read.
                OpenDialog(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-mesh reading for single-array surfaces, with the same two-row buffer and two
        /// triangles per cell.
        /// </summary>
        internal static void ViewAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Needs at least two vertices per row; the upper bound prevents overflow when the
            // count is doubled.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            var reader = new ReferenceAttribute();
            if (!reader.ProcessConnection(shading))
                return;

            OutlineStream[] rows = new OutlineStream[verticesPerRow * 2];
            for (int p = 0; p < rows.Length; p++)
                rows[p] = new OutlineStream();

            // The first row must be read before the loop begins.
            if (!reader.FormatTreeNode(rows, 0, verticesPerRow, matrix, renderingIntent))
                return;
            int current = 0;
            while (true)
            {
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;
                // Reads the next row into the spare half; a failure ends the paint.
                if (!reader.FormatTreeNode(rows, nextRow, verticesPerRow, matrix, renderingIntent))
                    return;
                OutlineStream[] triangle = new OutlineStream[3];
                for (int p = 1; p < verticesPerRow; p++)
                {
                    // First triangle of cell p: current[p], next[p - 1], current[p - 1].
                    triangle[0] = rows[currentRow + p];
                    triangle[1] = rows[nextRow + p - 1];
                    triangle[2] = rows[currentRow + p - 1];
                    OpenDialog(surface, alpha, triangle);

                    // The second triangle shares the diagonal and adds next[p].
                    triangle[2] = rows[nextRow + p];
                    OpenDialog(surface, alpha, triangle);
                }
                // The roles swap, so the row just read becomes the top of the next band.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Triangle fill for single-array surfaces. It picks the byte order from the surface type,
        /// then runs the same scanline and color-stepping walk as the strip versions, writing
        /// column q of row p at byte (p * width + q) * 4.
        /// </summary>
        private static void OpenDialog(PdfRenderingSurface surface, int alpha, OutlineStream[] vertices)
        {
            double minY = vertices[0].reasonPosition;
            double maxY = vertices[0].reasonPosition;
            for (int p = 1; p < 3; p++)
            {
                if (minY > vertices[p].reasonPosition)
                    minY = vertices[p].reasonPosition;
                if (maxY < vertices[p].reasonPosition)
                    maxY = vertices[p].reasonPosition;
            }

            // Nothing to fill when all vertices share one y.
            if (minY == maxY)
                return;

            // The row span runs from the floor of the lowest y to the ceiling of the highest,
            // clipped to the surface.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeR = new double[3];
            double[] edgeG = new double[3];
            double[] edgeB = new double[3];

            Array bitmap = null;
            int rOffset = 0;
            int gOffset = 0;
            int bOffset = 0;
            int aOffset = 0;

            // B, G, R, A for int surfaces and R, G, B, A for byte surfaces.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    rOffset = 0;
                    gOffset = 1;
                    bOffset = 2;
                    aOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha is fixed once for the whole triangle.
            pixel[aOffset] = (byte)alpha;
            if (endY >= height)
                endY = height - 1;
            for (int p = startY; p <= endY; p++)
            {
                int edgeCount = 0;
                for (int q = 0; q < 3; q++)
                {
                    OutlineStream v0 = vertices[q];
                    OutlineStream v1 = vertices[(q + 1) % 3];
                    // Crossing of each edge with scanline p, half-open so that shared vertices
                    // count once.
                    if (ViewReference(p, v0.activeReason, v0.reasonPosition, v1.activeReason, v1.reasonPosition, ref edgeX[edgeCount]))
                    {
                        // Vertex colors are interpolated along the edge at the crossing point.
                        edgeR[edgeCount] = v0.activeUri + (v1.activeUri - v0.activeUri) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeG[edgeCount] = v0.previousManager + (v1.previousManager - v0.previousManager) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeB[edgeCount] = v0.syncObjectCount + (v1.syncObjectCount - v0.syncObjectCount) * (p - v0.reasonPosition) / (v1.reasonPosition - v0.reasonPosition);
                        edgeCount++;
                    }
                }

                // Skips rows without a full left-and-right pair of crossings.
                if (edgeCount != 2)
                    continue;

                int left, right;
                int leftEdge, rightEdge;
                // The left and right ends are taken outward with floor and ceiling.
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

                // Clips the span to 0..width.
                int startX = left;
                int endX = right;
                if (startX < 0)
                    startX = 0;
                if (endX > width)
                    endX = width;

                // Steps use the unclipped width, so clipping leaves the gradient unchanged.
                double stepR = (edgeR[rightEdge] - edgeR[leftEdge]) / (right - left);
                double stepG = (edgeG[rightEdge] - edgeG[leftEdge]) / (right - left);
                double stepB = (edgeB[rightEdge] - edgeB[leftEdge]) / (right - left);
                double r = edgeR[leftEdge] + (startX - left) * stepR;
                double g = edgeG[leftEdge] + (startX - left) * stepG;
                double b = edgeB[leftEdge] + (startX - left) * stepB;
                for (int q = startX; q < endX; q++)
                {
                    // Incremented before writing, as in the strip versions.
                    r += stepR;
                    g += stepG;
                    b += stepB;

                    // Each 0..1 channel is rounded to a byte.
                    pixel[rOffset] = (byte)(r * 255 + 0.5);
                    pixel[gOffset] = (byte)(g * 255 + 0.5);
                    pixel[bOffset] = (byte)(b * 255 + 0.5);
                    // Row-major byte offset of column q in row p, valid for int and byte arrays.
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (p * width + q) * 4, 4);
                }
            }
        }
    }
}
