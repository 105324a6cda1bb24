/*
 * Rasterises shadings into 32-bit pixel buffers. The function-based, axial and radial renderers
 * invert the supplied matrix and map each device pixel into shading space. They then evaluate the
 * shading at that point, or look its colour up in a 256-entry table built once per call. Uncovered
 * pixels are skipped, so the surface keeps what it already held. The two mesh renderers pull
 * vertices from a MenuItemDictionary, group them into triangles and pass each triangle to
 * FillTriangle, which fills it scanline by scanline with interpolated colour. Every renderer has
 * three overloads: int-row strips, byte-row strips, and a flat PdfRenderingSurface whose layout is
 * chosen by a type test.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Holds only static renderers and helpers. Nothing is shared between calls: every buffer,
    /// colour table and inverse matrix is created inside the call that uses it.
    /// </summary>
    internal class PageTable
    {
        /// <summary>
        /// Number of entries in the colour tables built by the axial and radial renderers, and the
        /// first table index treated as past the end of the gradient. Each entry is four bytes, so
        /// those tables are allocated as 1024 bytes. It is unrelated to the WindowType field of the
        /// same name, which FillTriangle reads as a vertex x coordinate.
        /// </summary>
        internal const int captionLength = 256;

        /// <summary>
        /// Creates an instance that carries no state; the renderers below are all static and never
        /// use one.
        /// </summary>
        public PageTable()
        {
        }

        /// <summary>
        /// Builds the matrix that carries a device pixel back into the shading's own coordinate
        /// space. It combines the inverse of the caller's matrix with the inverse of the shading
        /// dictionary's Matrix entry. Both inversions are done on new PdfMatrix objects built from
        /// the inputs rather than on the inputs themselves.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            // A Matrix entry that is missing or is not an array leaves the default-constructed
            // PdfMatrix in place.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            PdfMatrix shadingMatrix = new PdfMatrix();
            if (matrixArray != null)
            {
                // Elements 0 to 5 are taken in order as the six matrix coefficients.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();
            // Multiply is called with true to combine the two inverses into one transform, so each
            // pixel in ExitDialog needs a single TransformPoint call.
            inverse.Multiply(shadingInverse, true);
            return inverse;
        }

        /// <summary>
        /// Finds where the horizontal line y = scanline crosses the edge from (x1, y1) to (x2, y2).
        /// On a hit it stores the x in intersectionX and returns true; on a miss it returns false
        /// and leaves intersectionX untouched. FillTriangle calls it once per edge per row.
        /// </summary>
        private static bool IntersectScanline(int scanline, double x1, double y1, double x2, double y2, ref double intersectionX)
        {
            // A horizontal edge has no single crossing point, and the division below would be by
            // zero, so it never counts.
            if (y1 == y2)
            {
                return false;
            }

            // The covered range is half-open: the lower y is included and the higher y excluded,
            // whichever end of the edge holds it. A row passing exactly through a vertex shared by
            // two edges therefore counts that vertex on one edge only, not twice.
            if (y1 < y2)
            {
                if (scanline < y1 || scanline >= y2)
                {
                    return false;
                }
            }
            else if (scanline < y2 || scanline >= y1)
            {
                return false;
            }

            // Linear interpolation along the edge. For the edge (0, 0) to (10, 10) and scanline 4
            // the result is 0 + 10 * 4 / 10 = 4. Scanline 10 lies outside the half-open range and
            // returns false.
            intersectionX = x1 + (x2 - x1) * (scanline - y1) / (y2 - y1);
            return true;
        }

        /// <summary>
        /// Draws a function-based shading onto a strip surface of int rows. Every pixel is mapped
        /// through the combined inverse into shading space and tested against the Domain rectangle.
        /// Inside it, the pixel is evaluated with CalculateColor, converted to RGB and stored as
        /// one packed int. This costs one function evaluation per covered pixel; no table is used
        /// because the colour depends on both coordinates.
        /// </summary>
        internal static void ExitDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Pixels are mapped through this combined inverse, so shading space rather than device
            // space decides every colour below.
            PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
            if (inverse == null)
            {
                return;
            }

            // A missing Domain falls back to the unit square [0 1 0 1]. An array shorter than four
            // numbers stops the render with nothing drawn.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            // Domain is read as xMin, xMax, yMin, yMax in that order.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            // Width and height come from the PdfRenderingSurface view of the strip. Rows of the
            // strip's Bitmap are indexed directly by row and column, so each row needs at least
            // width ints.
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    // Pixel coordinates are taken at the integer corner (column, row), with no
                    // half-pixel offset.
                    double x = column;
                    double y = row;
                    // Example: if the combined inverse scales by 1/100, pixel (50, 20) becomes
                    // (0.5, 0.2), inside the default domain. Pixel (150, 20) becomes (1.5, 0.2)
                    // and is skipped.
                    inverse.TransformPoint(ref x, ref y);
                    // The test is inclusive at both ends, so a point exactly on the Domain
                    // boundary is still shaded. Skipped pixels keep their previous value rather
                    // than being cleared.
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    // point is reused for every pixel. CalculateColor's result goes to the
                    // shading's ColorSpace, and ConvertToRgb writes red, green and blue into rgba
                    // from offset 0.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                    // Packs the pixel as 0xAARRGGBB. For alpha 255 and rgb (255, 128, 0) the sum
                    // gives the bit pattern 0xFFFF8000. Any alpha of 128 or more sets the int's
                    // sign bit.
                    bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the overload above. The mapping, domain test and colour
        /// evaluation are the same, but each pixel is four bytes in red, green, blue, alpha order
        /// within its row.
        /// </summary>
        internal static void ExitDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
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
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            // Alpha is placed in the fourth byte once, before the loop, and the four-byte copy
            // below carries it with every pixel while the colour is refreshed from offset 0.
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                    // BlockCopy offsets are in bytes, so column * 4 is the first byte of that
                    // pixel in the row; column 3 starts at byte 12.
                    Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial shading onto a strip surface of int rows. Each pixel is mapped back
        /// through the inverse of matrix and projected onto the line from (x0, y0) to (x1, y1) to
        /// get a parameter t. That t selects one of 256 precomputed colours. Points before the
        /// start or past the end are painted with the end colour only when the matching Extend flag
        /// is set.
        /// </summary>
        internal static void SortDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Coords must be an array of at least four numbers, x0 y0 x1 y1; otherwise nothing is
            // drawn.
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            // Domain defaults to 0..1 and only its first two numbers are used. An array with fewer
            // than two numbers leaves the default.
            double domainStart = 0;
            double domainEnd = 1.0;
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            // dx, dy and lengthSquared describe the gradient axis. t for a point p is (p - p0) ·
            // (dx, dy) / lengthSquared, which is 0 at the start point and 1 at the end point.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            // Only matrix is inverted here; the device-to-shading mapping has no separate
            // shading-matrix step.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            // Table bytes are stored blue, green, red, alpha. A table entry copied into an int
            // therefore reads as 0xAARRGGBB on a little-endian host, matching the packing used by
            // ExitDialog.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] parameter = new double[1];
            double[] color;
            // 256 entries of four bytes each, computed once so the per-pixel loop does no function
            // evaluation or colour conversion.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < captionLength; ++index)
            {
                // Entry index samples the domain at index / 256 of its width. With Domain [0 1],
                // entry 0 is 0.0, entry 128 is 0.5 and entry 255 is 255 / 256 ≈ 0.996.
                parameter[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            // Every surface pixel is visited; the table lookup keeps the per-pixel work to one
            // projection and one copy.
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // t is scaled by 255 and truncated toward zero. Example: with the axis from
                    // (0, 0) to (100, 0), a pixel mapping to (50, 7) gives (50 * 100 + 7 * 0) /
                    // 10000 = 0.5, times 255 is 127.5, so entry 127. The y offset does not matter
                    // because it is perpendicular to the axis.
                    int tableIndex = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared) * 255);
                    // Negative indices lie before the start point. They take entry 0 if Extend[0]
                    // is set and are left unpainted otherwise.
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= captionLength)
                    {
                        // Indices of captionLength or more lie past the end point. With Extend[1]
                        // they take the last entry, 255; otherwise they are left unpainted.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }
                    // Copies one four-byte table entry into the int row. The destination offset is
                    // in bytes, so column * 4 lands on int number column.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the axial renderer above. Only the byte order in the colour
        /// table differs, giving red, green, blue, alpha per pixel.
        /// </summary>
        internal static void SortDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1.0;
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Red first and alpha last, so each copied entry is laid out exactly as the byte
            // surface stores a pixel.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < captionLength; ++index)
            {
                parameter[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Same projection as the int-row overload. With the axis (0, 0) to (0, 200), a
                    // pixel mapping to (30, 50) gives 50 * 200 / 40000 = 0.25, times 255 is 63.75,
                    // so entry 63.
                    int tableIndex = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared) * 255);
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= captionLength)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }
                    // Writes the four bytes of the chosen entry at byte offset column * 4 of the
                    // row.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial shading onto a strip surface of int rows. The shading is a family of
        /// circles whose centre and radius move linearly from (x0, y0, r0) at s = 0 to (x1, y1, r1)
        /// at s = 1. For each pixel the code solves for the s of the circle through the mapped
        /// point. It picks one root according to the Extend flags and circle nesting, then looks
        /// the colour up in a 256-entry table.
        /// </summary>
        internal static void ListBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Coords must hold at least six numbers, x0 y0 r0 x1 y1 r1; otherwise nothing is
            // drawn.
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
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
            double domainEnd = 1.0;
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Point p lies on circle s when |p - c(s)|² = r(s)², which expands to quadA s² + quadB
            // s + quadC = 0. quadA = |c1 - c0|² - (r1 - r0)² depends only on the two circles, so
            // it is computed once; quadB and quadC vary per pixel.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Set when the end circle lies wholly inside the start circle, which changes which
            // root is preferred below. The centre distance is truncated to an int before the
            // comparison with r0 - r1. For centres 3.9 apart and radii 10 and 6 the test is 3 < 4,
            // so the flag is set.
            bool endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            int[][] bitmap = surface.Bitmap;
            // Blue, green, red, alpha byte order, so table entries read as 0xAARRGGBB in the int
            // rows on a little-endian host.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Same 256-entry table as the axial renderer: entry index samples Domain at index /
            // 256 of its width.
            for (int index = 0; index < captionLength; ++index)
            {
                parameter[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double px = column;
                    double py = row;
                    inverse.TransformPoint(ref px, ref py);
                    // quadB = -2 * ((p - c0) · (c1 - c0) + r0 * (r1 - r0)), where p is the mapped
                    // pixel.
                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // quadC = |p - c0|² - r0². It is negative while p lies inside the start
                    // circle.
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double s;
                    int tableIndex;
                    // When quadA is exactly zero the equation is linear, so s = -quadC / quadB.
                    // This path makes no radius or Extend check on the root; only the index checks
                    // below apply.
                    if (quadA == 0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel is left unpainted.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double smaller;
                        double larger;
                        // Dividing by a negative quadA reverses the order of the two roots, so
                        // they are swapped to keep smaller ≤ larger. Example: concentric circles
                        // at (0, 0) with r0 = 0 and r1 = 10 give quadA = -100. For the point (5,
                        // 0), quadB = 0 and quadC = 25, the discriminant is 10000, and the roots
                        // are -0.5 and 0.5.
                        if (quadA > 0)
                        {
                            smaller = (-quadB - root) / (2 * quadA);
                            larger = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            larger = (-quadB - root) / (2 * quadA);
                            smaller = (-quadB + root) / (2 * quadA);
                        }

                        // When the end circle is nested inside the start circle, the smaller root
                        // is taken unless it is negative with Extend[0] clear. Otherwise the
                        // larger root is taken unless it exceeds 1 with Extend[1] clear. In the
                        // concentric example, endCircleInside is false and larger = 0.5 ≤ 1, so s
                        // = 0.5.
                        if (endCircleInside)
                        {
                            if (smaller >= 0 || shading.Extend[0])
                            {
                                s = smaller;
                            }
                            else
                            {
                                s = larger;
                            }
                        }
                        else if (larger <= 1.0 || shading.Extend[1])
                        {
                            s = larger;
                        }
                        else
                        {
                            s = smaller;
                        }

                        // A root that gives a negative radius does not describe a real circle, so
                        // the pixel is skipped. For s = 0.5 in the example the radius is 0 + 0.5 *
                        // 10 = 5, which is kept.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    // s = 0.5 becomes index 127 and s = 1 becomes 255. Any s of 256 / 255 or more
                    // reaches captionLength.
                    tableIndex = (int)(s * 255);
                    // Indices below zero use entry 0 only when Extend[0] is set.
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    // Indices past the table use entry 255 only when Extend[1] is set. After the
                    // clamp above the index is 0, so at most one of the two checks can change it.
                    if (tableIndex >= captionLength)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    // Copies the selected entry into int number column of this row; the offset is
                    // in bytes.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the radial renderer above. The root selection and index rules
        /// are the same; only the table byte order differs.
        /// </summary>
        internal static void ListBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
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
            double domainEnd = 1.0;
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Same quadratic set-up as the int-row overload: quadA is fixed for the call, and
            // quadB and quadC are recomputed per pixel.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            // Red, green, blue, alpha order, matching the byte surface's pixel layout.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < captionLength; ++index)
            {
                parameter[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double px = column;
                    double py = row;
                    inverse.TransformPoint(ref px, ref py);
                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double s;
                    int tableIndex;
                    if (quadA == 0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double smaller;
                        double larger;
                        if (quadA > 0)
                        {
                            smaller = (-quadB - root) / (2 * quadA);
                            larger = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            larger = (-quadB - root) / (2 * quadA);
                            smaller = (-quadB + root) / (2 * quadA);
                        }

                        // Root choice as in the int-row overload. A nested end circle favours the
                        // smaller root; otherwise the larger root is kept while it is at most 1 or
                        // Extend[1] is set.
                        if (endCircleInside)
                        {
                            if (smaller >= 0 || shading.Extend[0])
                            {
                                s = smaller;
                            }
                            else
                            {
                                s = larger;
                            }
                        }
                        else if (larger <= 1.0 || shading.Extend[1])
                        {
                            s = larger;
                        }
                        else
                        {
                            s = smaller;
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    // Example: s = 0.25 gives index 63. s = -0.5 gives -127, which is painted with
                    // entry 0 only if Extend[0] is set.
                    tableIndex = (int)(s * 255);
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    if (tableIndex >= captionLength)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    // Four bytes at byte offset column * 4 of the row.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh onto a strip surface of int rows. Vertices come one at a
        /// time from the MenuItemDictionary, each returned with an edge flag. The flag decides
        /// whether the vertex starts a new triangle or extends the previous one. Every assembled
        /// triangle is filled by FillTriangle with colours interpolated between its vertices.
        /// </summary>
        internal static void AttachLine(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // The reader keeps the position in the vertex stream for the whole call. If
            // CheckSolution fails, nothing is read or drawn.
            MenuItemDictionary meshReader = new MenuItemDictionary();
            if (!meshReader.CheckSolution(shading))
            {
                return;
            }

            // Starts with three blank vertices, which are replaced as vertices arrive.
            WindowType[] triangle = new WindowType[] { new WindowType(), new WindowType(), new WindowType() };
            // Reading continues until ReduceWindow reports true. Each pass draws one triangle and
            // reads one vertex, or three when a new triangle starts.
            while (!meshReader.ReduceWindow)
            {
                WindowType vertex = new WindowType();
                // EditDomain fills the given vertex, receiving matrix and renderingIntent, and its
                // result is used as the edge flag.
                int edgeFlag = meshReader.EditDomain(vertex, matrix, renderingIntent);
                // Flag 0 starts a new triangle. This vertex becomes the first corner, and the next
                // two vertices are read straight into the other two slots; the flags returned for
                // those two are not examined.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        meshReader.EditDomain(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Any other flag shares an edge with the previous triangle. Flag 1 keeps its
                    // second and third corners; every other non-zero flag keeps its first and
                    // third. From (a, b, c), vertex d with flag 1 gives (b, c, d), and with flag 2
                    // gives (a, c, d).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // A triangle is drawn after every vertex, so a flag-0 start followed by n
                // shared-edge vertices yields n + 1 triangles.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row counterpart of the triangle-mesh renderer above. Vertex reading and triangle
        /// assembly are identical; only FillTriangle's output layout differs.
        /// </summary>
        internal static void AttachLine(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            MenuItemDictionary meshReader = new MenuItemDictionary();
            if (!meshReader.CheckSolution(shading))
            {
                return;
            }

            WindowType[] triangle = new WindowType[] { new WindowType(), new WindowType(), new WindowType() };
            while (!meshReader.ReduceWindow)
            {
                WindowType vertex = new WindowType();
                // Same flag handling as the int-row overload: 0 starts afresh, 1 gives (b, c,
                // new), and other values give (a, c, new).
                int edgeFlag = meshReader.EditDomain(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        meshReader.EditDomain(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Fills the current three corners into the byte rows.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Draws a lattice mesh onto a strip surface of int rows. Vertices arrive row by row,
        /// verticesPerRow at a time. Two rows are kept in one array, split into halves that swap
        /// roles on each pass. Each pair of neighbouring vertices across the two rows forms a
        /// quadrilateral, which is drawn as two triangles.
        /// </summary>
        internal static void Join(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // VerticesPerRow is read as a number, with 0 when absent, and cast to int. Fewer than
            // two per row cannot form a quadrilateral, so such meshes draw nothing.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            // The upper bound keeps verticesPerRow * 2 within int range, so the rows allocation
            // size cannot overflow.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MenuItemDictionary meshReader = new MenuItemDictionary();
            if (!meshReader.CheckSolution(shading))
            {
                return;
            }

            // Two rows of vertices: indices 0 .. verticesPerRow - 1 form one half, and
            // verticesPerRow .. 2 * verticesPerRow - 1 form the other.
            WindowType[] rows = new WindowType[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; ++i)
            {
                rows[i] = new WindowType();
            }

            // The first row is read into the lower half. A false result from ToggleGroup ends the
            // render before anything is drawn.
            if (!meshReader.ToggleGroup(rows, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }

            // The loop has no condition and ends only when ToggleGroup returns false. current
            // flips between 0 and 1, so the half just read as next becomes current on the
            // following pass.
            for (int current = 0; ; current = 1 - current)
            {
                // Example with verticesPerRow = 3: the first pass reads row 2 into indices 3..5
                // and pairs it with 0..2. The second pass reads row 3 into indices 0..2,
                // overwriting row 1, and pairs it with 3..5.
                int currentStart = current * verticesPerRow;
                int nextStart = (1 - current) * verticesPerRow;
                if (!meshReader.ToggleGroup(rows, nextStart, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }

                // triangle holds references into rows. FillTriangle only reads them, so the slots
                // can be reused between its two calls.
                WindowType[] triangle = new WindowType[3];
                // Each k covers the quadrilateral between columns k - 1 and k. That gives 2 *
                // (verticesPerRow - 1) triangles per pair of rows, which is four for
                // verticesPerRow = 3.
                for (int k = 1; k < verticesPerRow; ++k)
                {
                    // First triangle: current[k], next[k - 1], current[k - 1].
                    triangle[0] = rows[currentStart + k];
                    triangle[1] = rows[nextStart + k - 1];
                    triangle[2] = rows[currentStart + k - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only the third corner changes, so the second triangle is current[k], next[k
                    // - 1], next[k]. The two triangles share the diagonal from current[k] to
                    // next[k - 1].
                    triangle[2] = rows[nextStart + k];
                    FillTriangle(surface, alpha, triangle);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the lattice renderer above, with the same row swapping and
        /// triangle split.
        /// </summary>
        internal static void Join(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MenuItemDictionary meshReader = new MenuItemDictionary();
            if (!meshReader.CheckSolution(shading))
            {
                return;
            }

            // Same two-half row buffer as the int-row overload; the bound checked above keeps its
            // length from overflowing.
            WindowType[] rows = new WindowType[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; ++i)
            {
                rows[i] = new WindowType();
            }

            if (!meshReader.ToggleGroup(rows, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }

            // Runs until ToggleGroup returns false, swapping halves on each pass.
            for (int current = 0; ; current = 1 - current)
            {
                int currentStart = current * verticesPerRow;
                int nextStart = (1 - current) * verticesPerRow;
                if (!meshReader.ToggleGroup(rows, nextStart, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }

                WindowType[] triangle = new WindowType[3];
                // Two triangles per quadrilateral, sharing the diagonal from current[k] to next[k
                // - 1].
                for (int k = 1; k < verticesPerRow; ++k)
                {
                    triangle[0] = rows[currentStart + k];
                    triangle[1] = rows[nextStart + k - 1];
                    triangle[2] = rows[currentStart + k - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextStart + k];
                    FillTriangle(surface, alpha, triangle);
                }
            }
        }

        /// <summary>
        /// Fills one triangle on a strip surface of int rows with smoothly interpolated colour. For
        /// each device row it finds where the scanline crosses exactly two edges and interpolates
        /// the colour at both crossings from each edge's end vertices. It then walks the span
        /// between them, adding a fixed colour step per pixel. The code reads captionLength as x,
        /// previousUrl as y, and childCancel, wrapperDisposed and childCategory as red, green and
        /// blue fractions of 1.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, WindowType[] vertices)
        {
            // The triangle's vertical extent; minY and maxY bound the rows to scan.
            double minY = vertices[0].previousUrl;
            double maxY = vertices[0].previousUrl;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].previousUrl)
                {
                    minY = vertices[i].previousUrl;
                }

                if (maxY < vertices[i].previousUrl)
                {
                    maxY = vertices[i].previousUrl;
                }
            }

            // A triangle with all three vertices at one y has no area, and IntersectScanline
            // accepts none of its edges, so it is skipped at once.
            if (minY == maxY)
            {
                return;
            }

            // Floor and ceiling widen the range to whole rows. For y values 2.3 and 7.8, rows 2 to
            // 8 are scanned before clipping to the surface.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Blue, green, red, alpha byte order, so each pixel copied into the int row reads as
            // 0xAARRGGBB on a little-endian host, matching the other int renderers.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // endRow is inclusive, so it is clipped to height - 1. Together with the clamp of
            // startRow to 0, this keeps every row index inside the strip.
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; ++row)
            {
                // edgeCount counts the crossings found on this row and also picks the slot that
                // receives the next one.
                int edgeCount = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    WindowType start = vertices[edge];
                    WindowType end = vertices[(edge + 1) % 3];
                    // Edges run from vertex 0 to 1, 1 to 2 and 2 to 0. The ref argument writes the
                    // crossing x straight into the next free slot; a miss leaves the slot alone
                    // and edgeCount unchanged.
                    if (IntersectScanline(row, start.captionLength, start.previousUrl, end.captionLength, end.previousUrl, ref edgeX[edgeCount]))
                    {
                        // The colour at the crossing is interpolated along the edge by the same
                        // fraction, (row - y_start) / (y_end - y_start), that gave the x. For an
                        // edge from y 0 with red 0 to y 10 with red 1, row 4 gets red 0.4.
                        edgeRed[edgeCount] = start.childCancel + ((end.childCancel - start.childCancel) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeGreen[edgeCount] = start.wrapperDisposed + ((end.wrapperDisposed - start.wrapperDisposed) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeBlue[edgeCount] = start.childCategory + ((end.childCategory - start.childCategory) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeCount++;
                    }
                }

                // A row that touches the triangle only at a vertex, or along a horizontal edge,
                // does not give two crossings and is skipped.
                if (edgeCount != 2)
                {
                    continue;
                }

                int leftX, rightX, leftEdge, rightEdge;
                // Orders the two crossings left to right, and floor and ceiling widen the span to
                // whole pixels. Crossings at 3.2 and 9.7 give leftX 3 and rightX 10.
                if (edgeX[0] < edgeX[1])
                {
                    leftX = (int)Math.Floor(edgeX[0]);
                    rightX = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    leftX = (int)Math.Floor(edgeX[1]);
                    rightX = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }
                // Clipping to the surface changes only which columns are written. leftX and rightX
                // stay unclipped, so the colour steps keep the full span's slope.
                int startColumn = leftX;
                int endColumn = rightX;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }

                // endColumn is exclusive, so width is its largest allowed value.
                if (endColumn > width)
                {
                    endColumn = width;
                }

                // Per-pixel colour step across the span. With the span from 3 to 10 and red 0.2
                // and 0.9 at the crossings, the step is 0.7 / 7 = 0.1.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (rightX - leftX);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (rightX - leftX);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (rightX - leftX);
                // Starts at the left-edge colour, advanced by any columns clipped off. If leftX is
                // -5 and startColumn is 0, red starts five steps in.
                double red = edgeRed[leftEdge] + ((startColumn - leftX) * redStep);
                double green = edgeGreen[leftEdge] + ((startColumn - leftX) * greenStep);
                double blue = edgeBlue[leftEdge] + ((startColumn - leftX) * blueStep);
                for (int column = startColumn; column < endColumn; ++column)
                {
                    // The step is added before each write, so column startColumn gets the left
                    // value plus one step. In the unclipped example, columns 3 to 9 get red 0.3 to
                    // 0.9, and the last column reaches the right-edge value.
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    // Fractions become bytes by scaling by 255 and adding 0.5 before the
                    // truncating cast, so 0.5 becomes 128 and 1.0 becomes 255.
                    pixel[redIndex] = (byte)((red * 255) + 0.5);
                    pixel[greenIndex] = (byte)((green * 255) + 0.5);
                    pixel[blueIndex] = (byte)((blue * 255) + 0.5);
                    // Writes the four pixel bytes at byte offset column * 4, which is int number
                    // column of the row.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of FillTriangle above. It uses the same scanline walk and colour
        /// interpolation, with pixels stored as red, green, blue, alpha bytes.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, WindowType[] vertices)
        {
            double minY = vertices[0].previousUrl;
            double maxY = vertices[0].previousUrl;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].previousUrl)
                {
                    minY = vertices[i].previousUrl;
                }

                if (maxY < vertices[i].previousUrl)
                {
                    maxY = vertices[i].previousUrl;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Red first and alpha last, matching the byte surface layout.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; ++row)
            {
                int edgeCount = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    WindowType start = vertices[edge];
                    WindowType end = vertices[(edge + 1) % 3];
                    // Collects the edge crossings for this row, as in the int-row overload; rows
                    // without exactly two crossings are skipped below.
                    if (IntersectScanline(row, start.captionLength, start.previousUrl, end.captionLength, end.previousUrl, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.childCancel + ((end.childCancel - start.childCancel) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeGreen[edgeCount] = start.wrapperDisposed + ((end.wrapperDisposed - start.wrapperDisposed) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeBlue[edgeCount] = start.childCategory + ((end.childCategory - start.childCategory) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int leftX, rightX, leftEdge, rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    leftX = (int)Math.Floor(edgeX[0]);
                    rightX = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    leftX = (int)Math.Floor(edgeX[1]);
                    rightX = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }
                int startColumn = leftX;
                int endColumn = rightX;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }

                if (endColumn > width)
                {
                    endColumn = width;
                }

                // Steps are taken over the unclipped span rightX - leftX, so a clipped span keeps
                // the same gradient.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (rightX - leftX);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (rightX - leftX);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (rightX - leftX);
                double red = edgeRed[leftEdge] + ((startColumn - leftX) * redStep);
                double green = edgeGreen[leftEdge] + ((startColumn - leftX) * greenStep);
                double blue = edgeBlue[leftEdge] + ((startColumn - leftX) * blueStep);
                for (int column = startColumn; column < endColumn; ++column)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)((red * 255) + 0.5);
                    pixel[greenIndex] = (byte)((green * 255) + 0.5);
                    pixel[blueIndex] = (byte)((blue * 255) + 0.5);
                    // Four bytes at byte offset column * 4 of the row.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based renderer for a flat PdfRenderingSurface. The mapping, domain test and
        /// colour evaluation match the strip overloads. The bitmap is one array of width * height
        /// pixels, addressed as row * width + column, and its type decides between packed ints and
        /// RGBA bytes. A surface of neither type is left unchanged.
        /// </summary>
        internal static void ExitDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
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
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // An int surface gets 0xAARRGGBB values; the byte branch below is tried only when this
            // cast fails.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                        // Row-major index: pixel (column 4, row 2) on a surface 10 wide is element
                        // 24.
                        bitmap[(row * width) + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else
            {
                // Byte surfaces store red, green, blue, alpha, with rgba[3] already holding alpha.
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;
                    for (int row = 0; row < height; ++row)
                    {
                        for (int column = 0; column < width; ++column)
                        {
                            double x = column;
                            double y = row;
                            inverse.TransformPoint(ref x, ref y);
                            if (x < xMin || x > xMax || y < yMin || y > yMax)
                            {
                                continue;
                            }

                            point[0] = x;
                            point[1] = y;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                            // The byte offset is four times the pixel index, so pixel (4, 2) on a
                            // 10-wide surface starts at byte 96.
                            Buffer.BlockCopy(rgba, 0, bitmap, ((row * width) + column) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial renderer for a flat PdfRenderingSurface. It chooses the colour-table byte order
        /// from the surface type and projects each pixel onto the axis exactly as the strip
        /// overloads do. It then copies one table entry per painted pixel into the row-major
        /// bitmap.
        /// </summary>
        internal static void SortDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1.0;
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // bitmap is held as Array so one BlockCopy call serves both the int and the byte
            // buffer. The index variables default to 0 and are set together with it.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Int surfaces take blue, green, red, alpha bytes, so copied entries read as
            // 0xAARRGGBB on a little-endian host; byte surfaces take red, green, blue, alpha.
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

            // A surface of neither type leaves bitmap null, and the whole render, including the
            // colour table, is skipped.
            if (bitmap != null)
            {
                double[] parameter = new double[1];
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < captionLength; ++index)
                {
                    parameter[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                    color = shading.CalculateColor(parameter);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        // Same index rule as the strip overloads: t along the axis times 255,
                        // truncated.
                        int tableIndex = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared) * 255);
                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }
                        else if (tableIndex >= captionLength)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = 255;
                        }
                        // The destination offset ((row * width) + column) * 4 is in bytes for
                        // either buffer type; for an int buffer it lands on element row * width +
                        // column.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, ((row * width) + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial renderer for a flat PdfRenderingSurface. It uses the same per-pixel quadratic,
        /// root choice by nesting and Extend flags, and 256-entry table as the strip overloads. It
        /// writes into a row-major bitmap whose layout follows the surface type.
        /// </summary>
        internal static void ListBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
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
            double domainEnd = 1.0;
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            // As in the flat axial overload, bitmap is typed Array so BlockCopy serves both buffer
            // kinds, and it stays null for an unrecognised surface.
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

            // Nothing, not even the table, is computed when the surface type is not recognised.
            if (bitmap != null)
            {
                double[] parameter = new double[1];
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < captionLength; ++index)
                {
                    parameter[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                    color = shading.CalculateColor(parameter);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double px = column;
                        double py = row;
                        inverse.TransformPoint(ref px, ref py);
                        double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                        double s;
                        int tableIndex;
                        if (quadA == 0)
                        {
                            s = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double smaller;
                            double larger;
                            if (quadA > 0)
                            {
                                smaller = (-quadB - root) / (2 * quadA);
                                larger = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                larger = (-quadB - root) / (2 * quadA);
                                smaller = (-quadB + root) / (2 * quadA);
                            }

                            // A nested end circle favours the smaller root; otherwise the larger
                            // root is kept while it is at most 1 or Extend[1] is set.
                            if (endCircleInside)
                            {
                                if (smaller >= 0 || shading.Extend[0])
                                {
                                    s = smaller;
                                }
                                else
                                {
                                    s = larger;
                                }
                            }
                            else if (larger <= 1.0 || shading.Extend[1])
                            {
                                s = larger;
                            }
                            else
                            {
                                s = smaller;
                            }

                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                        // Example: s = 0.75 gives 191.25, truncated to index 191.
                        tableIndex = (int)(s * 255);
                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }
                        if (tableIndex >= captionLength)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = 255;
                        }
                        // Copies the entry to byte offset ((row * width) + column) * 4 of the
                        // bitmap.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, ((row * width) + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle-mesh renderer for a flat PdfRenderingSurface. Vertex reading and triangle
        /// assembly are the same as in the strip overloads, and FillTriangle chooses the pixel
        /// layout.
        /// </summary>
        internal static void AttachLine(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            MenuItemDictionary meshReader = new MenuItemDictionary();
            if (!meshReader.CheckSolution(shading))
            {
                return;
            }

            WindowType[] triangle = new WindowType[] { new WindowType(), new WindowType(), new WindowType() };
            while (!meshReader.ReduceWindow)
            {
                WindowType vertex = new WindowType();
                // Flag 0 starts a new triangle from three vertices; 1 gives (b, c, new); other
                // values give (a, c, new).
                int edgeFlag = meshReader.EditDomain(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        meshReader.EditDomain(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice renderer for a flat PdfRenderingSurface. Row buffering, the alternating halves
        /// and the two-triangle split match the strip overloads.
        /// </summary>
        internal static void Join(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MenuItemDictionary meshReader = new MenuItemDictionary();
            if (!meshReader.CheckSolution(shading))
            {
                return;
            }

            WindowType[] rows = new WindowType[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; ++i)
            {
                rows[i] = new WindowType();
            }

            if (!meshReader.ToggleGroup(rows, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }

            // Ends only when ToggleGroup returns false.
            for (int current = 0; ; current = 1 - current)
            {
                int currentStart = current * verticesPerRow;
                int nextStart = (1 - current) * verticesPerRow;
                if (!meshReader.ToggleGroup(rows, nextStart, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }

                WindowType[] triangle = new WindowType[3];
                for (int k = 1; k < verticesPerRow; ++k)
                {
                    triangle[0] = rows[currentStart + k];
                    triangle[1] = rows[nextStart + k - 1];
                    triangle[2] = rows[currentStart + k - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextStart + k];
                    FillTriangle(surface, alpha, triangle);
                }
            }
        }

        /// <summary>
        /// FillTriangle for a flat PdfRenderingSurface. It picks the byte order from the surface
        /// type, then runs the same per-row crossing search, colour interpolation and span fill as
        /// the strip overloads, writing at row-major offsets.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, WindowType[] vertices)
        {
            double minY = vertices[0].previousUrl;
            double maxY = vertices[0].previousUrl;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].previousUrl)
                {
                    minY = vertices[i].previousUrl;
                }

                if (maxY < vertices[i].previousUrl)
                {
                    maxY = vertices[i].previousUrl;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // bitmap and the byte indices are chosen together from the surface type: int surfaces
            // get blue, green, red, alpha, and byte surfaces get red, green, blue, alpha.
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

            // Alpha is set once; each pixel copy below refreshes only the colour bytes.
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; ++row)
            {
                int edgeCount = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    WindowType start = vertices[edge];
                    WindowType end = vertices[(edge + 1) % 3];
                    if (IntersectScanline(row, start.captionLength, start.previousUrl, end.captionLength, end.previousUrl, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.childCancel + ((end.childCancel - start.childCancel) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeGreen[edgeCount] = start.wrapperDisposed + ((end.wrapperDisposed - start.wrapperDisposed) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeBlue[edgeCount] = start.childCategory + ((end.childCategory - start.childCategory) * (row - start.previousUrl)) / (end.previousUrl - start.previousUrl);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int leftX, rightX, leftEdge, rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    leftX = (int)Math.Floor(edgeX[0]);
                    rightX = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    leftX = (int)Math.Floor(edgeX[1]);
                    rightX = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }
                int startColumn = leftX;
                int endColumn = rightX;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }

                if (endColumn > width)
                {
                    endColumn = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (rightX - leftX);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (rightX - leftX);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (rightX - leftX);
                double red = edgeRed[leftEdge] + ((startColumn - leftX) * redStep);
                double green = edgeGreen[leftEdge] + ((startColumn - leftX) * greenStep);
                double blue = edgeBlue[leftEdge] + ((startColumn - leftX) * blueStep);
                for (int column = startColumn; column < endColumn; ++column)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)((red * 255) + 0.5);
                    pixel[greenIndex] = (byte)((green * 255) + 0.5);
                    pixel[blueIndex] = (byte)((blue * 255) + 0.5);
                    // Byte offset ((row * width) + column) * 4, valid for both buffer types; row
                    // 2, column 4 on a 10-wide surface is byte 96.
                    Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + column) * 4, 4);
                }
            }
        }
    }
}
