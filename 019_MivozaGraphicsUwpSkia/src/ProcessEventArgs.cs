/*
 * Rasterises PDF shadings into pixel surfaces: a function-based shading evaluated at every pixel,
 * axial and radial shadings read from a 256-entry colour table, and triangle meshes (free-form and
 * lattice) drawn one triangle at a time. Each shading kind has three static overloads with the
 * same algorithm: one for strip surfaces whose Bitmap is an array of int rows, one for strip
 * surfaces with byte rows, and one for a whole PdfRenderingSurface that picks an int or byte array
 * at runtime. Every method maps device pixels back into shading or pattern space with an inverted
 * matrix, computes a colour, and writes four bytes per pixel. Pixels the shading does not cover
 * are skipped and keep whatever the surface already held. The mesh methods feed vertex triples to
 * FillTriangle, which scan-converts with FindEdgeIntersection. The only shared state is the
 * POINTS_COUNT constant.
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
    /// создание изображений для shading типов 1-7
    /// </summary>
    class ProcessEventArgs
    {
        /// <summary>
        /// Size of the colour table built by the axial and radial methods: entry i holds the colour
        /// for one sampled Domain value, so valid indexes are 0..255. The axial code scales its
        /// parameter by POINTS_COUNT - 1, while the radial code multiplies by the literal 255,
        /// which equals POINTS_COUNT - 1 only while this constant is 256; changing it means
        /// updating both.
        /// </summary>
        internal const int POINTS_COUNT = 256;

        /// <summary>
        /// матрица перехода к inner coordinates
        /// </summary>
        private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix patternMatrix)
        {
            // Starts from a default-constructed matrix, which is replaced only when the shading
            // dictionary has a Matrix array. NavigateMethod applies the result to pixel
            // coordinates and compares the output with Domain, so it must carry device pixels into
            // the domain space of the shading.
            PdfMatrix matrix = new PdfMatrix();

            // The as cast gives null both when Matrix is missing and when it is not an array, so
            // both cases keep the default matrix.
            PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (cosMatrix != null) //если есть матрица поменяем ее в требуемый формат
            {
                // Reads the six numbers in array order; the array is expected to hold at least six
                // elements, since its length is not checked here.
                matrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
            }

            // Invert is called on new PdfMatrix instances built from the inputs, not on
            // patternMatrix or on the matrix read from the dictionary. Both are inverted before
            // they are combined, because the direction needed is from device pixels back toward
            // the domain.
            PdfMatrix patternMatrixCopy = new PdfMatrix(patternMatrix);
            patternMatrixCopy.Invert();
            PdfMatrix shadingMatrixCopy = new PdfMatrix(matrix);
            shadingMatrixCopy.Invert();
            patternMatrixCopy.Multiply(shadingMatrixCopy, true);

            return patternMatrixCopy;
        }

        #region low level

        /// <summary>
        /// Returns true and sets intersectionX when the horizontal line y = scanY crosses the edge
        /// from (x0, y0) to (x1, y1). The edge covers the half-open range from its lower y up to
        /// but not including its upper y. Because of this, where two edges of a triangle meet at a
        /// vertex, one edge ends and the other starts, so FillTriangle sees exactly two crossings
        /// on that row and not three. On a false result intersectionX is not written.
        /// </summary>
        private static bool FindEdgeIntersection(int scanY, double x0, double y0, double x1, double y1, ref double intersectionX)
        {
            // A horizontal edge has no single crossing point, and leaving it out keeps the
            // division below from dividing by zero.
            if (y0 == y1)
            {
                return false;
            }

            // Both branches test the same half-open range, whichever endpoint is lower: lower y
            // included, upper y excluded.
            if (y0 < y1)
            {
                if (scanY < y0 || scanY >= y1)
                {
                    return false;
                }
            }
            else if (scanY < y1 || scanY >= y0)
            {
                return false;
            }

            // Linear interpolation along the edge. Example: edge (0, 0) to (10, 20) at scanY = 5
            // gives 0 + 10 * 5 / 20 = 2.5.
            intersectionX = x0 + (x1 - x0) * (scanY - y0) / (y1 - y0);
            return true;
        }

        #endregion

        #region Function-based shading

        /// <summary>
        /// заливка на основе функции, тип 1
        /// </summary>
        internal static void NavigateMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Function-based shading on a strip surface with int rows: every pixel is mapped
            // through the combined inverse matrix into domain space and the shading function is
            // evaluated there.
            PdfMatrix matrix = GetInverseMatrix(shading, patternMatrix);
            if (matrix == null)
            {
                return;
            }

            // A missing Domain falls back to the unit square [0 1 0 1]; a Domain with fewer than
            // four numbers draws nothing.
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }
            double xMin, xMax, yMin, yMax;
            xMin = cosDomain.GetElementAsNumber(0);
            xMax = cosDomain.GetElementAsNumber(1);
            yMin = cosDomain.GetElementAsNumber(2);
            yMax = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] bgraColor = new byte[4];
            // Index 3 of the conversion buffer is set to alpha once before the loop and is not
            // written again by this method.
            bgraColor[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // The pixel's integer column and row are used as its coordinates before
                    // transformation.
                    double x = j;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    // Points outside the Domain rectangle, bounds inclusive, are skipped, so those
                    // pixels keep their previous contents.
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    // The shading function takes two inputs here, the transformed x and y; its
                    // colour components are converted to three bytes at the start of bgraColor.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, bgraColor, 0, conversionMode);

                    // Packs the pixel as alpha in bits 24-31, bgraColor[0] in bits 16-23,
                    // bgraColor[1] in 8-15 and bgraColor[2] in 0-7. Example: alpha 255 and bytes
                    // 10, 20, 30 give 0xFF0A141E. On a little-endian platform this places the
                    // bytes in memory as [2], [1], [0], alpha, which is the order every other
                    // int-surface writer in this class produces with BlockCopy.
                    bitmap[i][j] = (alpha << 24) + (bgraColor[0] << 16) + (bgraColor[1] << 8) + bgraColor[2];
                }
            }
        }

        /// <summary>
        /// заливка на основе функции, тип 1
        /// </summary>
        internal static void NavigateMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Same algorithm as the int-row overload; only the way the pixel is stored differs.
            PdfMatrix matrix = GetInverseMatrix(shading, patternMatrix);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }
            double xMin, xMax, yMin, yMax;
            xMin = cosDomain.GetElementAsNumber(0);
            xMax = cosDomain.GetElementAsNumber(1);
            yMin = cosDomain.GetElementAsNumber(2);
            yMax = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] bgraColor = new byte[4];
            bgraColor[3] = (byte)alpha;

            // Each row is a byte array with four bytes per pixel, so column j starts at byte j *
            // 4.
            byte[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, bgraColor, 0, conversionMode);
                    // Copies all four bytes of bgraColor, so the row receives the converted bytes
                    // in their conversion order followed by alpha. That is the byte-surface layout
                    // used by every byte writer in this class.
                    Buffer.BlockCopy(bgraColor, 0, bitmap[i], j * 4, 4);
                }
            }
        }

        #endregion

        #region Axial shading

        /// <summary>
        /// осевая заливка, тип 2
        /// </summary>
        internal static void PrintStore(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Axial shading on an int-row strip surface. Coords must hold at least x0 y0 x1 y1;
            // otherwise nothing is drawn.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }
            double x0, y0, x1, y1, tMin = 0, tMax = 1;
            x0 = cosCoords.GetElementAsNumber(0);
            y0 = cosCoords.GetElementAsNumber(1);
            x1 = cosCoords.GetElementAsNumber(2);
            y1 = cosCoords.GetElementAsNumber(3);

            // Domain is optional; it needs at least two numbers to replace the default 0..1
            // parameter range.
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            // dx and dy form the axis vector and d is its squared length. Projecting a point onto
            // the axis as ((p - p0)·(p1 - p0)) / d gives 0 at the start point and 1 at the end
            // point.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double d = dx * dx + dy * dy;

            // Only the pattern matrix is inverted here, since Coords are given in pattern space;
            // axial shading reads no Matrix entry of its own.
            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // These offsets store customColor[2] at byte 0, [1] at byte 1, [0] at byte 2 and alpha
            // at byte 3. Copied into an int on a little-endian platform, that equals alpha << 24 |
            // [0] << 16 | [1] << 8 | [2], matching NavigateMethod's int packing.
            int ALPHA_OFFSET = 3;
            int BLUE_OFFSET = 2;
            int GREEN_OFFSET = 1;
            int RED_OFFSET = 0;

            double[] point = new double[1];
            double[] color;
            // The colour table is built once per call, so the per-pixel loop only copies four
            // bytes and never evaluates the shading function.
            byte[] colors = new byte[POINTS_COUNT * 4];
            byte[] customColor = new byte[3];
            for (int i = 0; i < POINTS_COUNT; i++)
            {
                // Entry i samples tMin + (tMax - tMin) * i / 256. With Domain 0..1, entry 0 is 0,
                // entry 128 is 0.5 and entry 255 is 0.99609375.
                point[0] = (tMax - tMin) * i / POINTS_COUNT + tMin;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, customColor, 0, conversionMode);
                colors[i * 4 + ALPHA_OFFSET] = (byte)alpha;
                colors[i * 4 + BLUE_OFFSET] = customColor[0];
                colors[i * 4 + GREEN_OFFSET] = customColor[1];
                colors[i * 4 + RED_OFFSET] = customColor[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // Scales the projection by 255 and truncates toward zero. Example: Coords (0,
                    // 0) to (100, 0) give d = 10000; a pixel that maps to x = 50 gives 50 * 100 /
                    // 10000 = 0.5, then 127.5, so index 127.
                    int n = (int)(((x - x0) * dx + (y - y0) * dy) / d * (POINTS_COUNT - 1));
                    // Before the start of the axis, the pixel is skipped unless Extend[0] is set,
                    // in which case it takes the first table colour.
                    if (n < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        n = 0;
                    }
                    else if (n >= POINTS_COUNT)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        n = POINTS_COUNT - 1;
                    }
                    // BlockCopy counts in bytes, so n * 4 selects the table entry and j * 4 is the
                    // byte offset of int element j in the row.
                    Buffer.BlockCopy(colors, n * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// осевая заливка, тип 2
        /// </summary>
        internal static void PrintStore(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Byte-row version of the axial shading; parsing, projection and clamping are the same
            // as in the int-row overload.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }
            double x0, y0, x1, y1, tMin = 0, tMax = 1;
            x0 = cosCoords.GetElementAsNumber(0);
            y0 = cosCoords.GetElementAsNumber(1);
            x1 = cosCoords.GetElementAsNumber(2);
            y1 = cosCoords.GetElementAsNumber(3);

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();

            // For byte rows, the converted bytes go in their conversion order at bytes 0-2 with
            // alpha at byte 3, the same layout NavigateMethod's byte overload writes.
            int ALPHA_OFFSET = 3;
            int BLUE_OFFSET = 0;
            int GREEN_OFFSET = 1;
            int RED_OFFSET = 2;

            byte[][] bitmap = surface.Bitmap;

            double[] point = new double[1];
            double[] color;
            byte[] colors = new byte[POINTS_COUNT * 4];
            byte[] customColor = new byte[3];
            for (int i = 0; i < POINTS_COUNT; i++)
            {
                point[0] = (tMax - tMin) * i / POINTS_COUNT + tMin;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, customColor, 0, conversionMode);
                colors[i * 4 + ALPHA_OFFSET] = (byte)alpha;
                colors[i * 4 + BLUE_OFFSET] = customColor[0];
                colors[i * 4 + GREEN_OFFSET] = customColor[1];
                colors[i * 4 + RED_OFFSET] = customColor[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // Same projection and 255 scaling as the int-row overload: 0 at the start
                    // point, 255 at the end point.
                    int n = (int)(((x - x0) * dx + (y - y0) * dy) / d * (POINTS_COUNT - 1));
                    if (n < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        n = 0;
                    }
                    else if (n >= POINTS_COUNT)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        n = POINTS_COUNT - 1;
                    }
                    // Pixel j starts at byte j * 4 of the byte row.
                    Buffer.BlockCopy(colors, n * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        #endregion

        #region Radial shading

        /// <summary>
        /// радиальная заливка, тип 3
        /// </summary>
        internal static void ReplaceProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Radial shading on an int-row strip surface. Coords must hold x0 y0 r0 x1 y1 r1, the
            // start and end circles; with fewer than six numbers nothing is drawn.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }
            double x0, y0, r0, x1, y1, r1, tMin = 0, tMax = 1;
            x0 = cosCoords.GetElementAsNumber(0);
            y0 = cosCoords.GetElementAsNumber(1);
            r0 = cosCoords.GetElementAsNumber(2);
            x1 = cosCoords.GetElementAsNumber(3);
            y1 = cosCoords.GetElementAsNumber(4);
            r1 = cosCoords.GetElementAsNumber(5);

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            // radicand is |c1 - c0|² - (r1 - r0)², the s² coefficient of the quadratic solved per
            // pixel below. It is zero when the distance between centres equals the difference of
            // radii, and then the equation becomes linear.
            double dr = r0 - r1;
            double radicand = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - dr * dr;

            int width = surface.Width;
            int height = surface.Height;

            // Coords are in pattern space, so pixels are mapped back with the inverse of the
            // pattern matrix alone.
            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();

            // Decides which root is preferred below: with the end circle strictly inside a larger
            // start circle the smaller root is used, otherwise the larger root.
            bool includeEqualCircles = false;
            if (r0 > r1) //если начальный круг больше конечного
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) //если конечный круг вложен в начальный
                {
                    includeEqualCircles = true;
                }
            }

            // Same int-surface byte order as the axial shading: customColor[2], [1], [0], then
            // alpha.
            int ALPHA_OFFSET = 3;
            int BLUE_OFFSET = 2;
            int GREEN_OFFSET = 1;
            int RED_OFFSET = 0;

            int[][] bitmap = surface.Bitmap;

            double[] point = new double[1];
            double[] color;
            byte[] colors = new byte[POINTS_COUNT * 4];
            byte[] customColor = new byte[3];
            // Colour table sampled across Domain exactly as in the axial shading.
            for (int i = 0; i < POINTS_COUNT; i++)
            {
                point[0] = (tMax - tMin) * i / POINTS_COUNT + tMin;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, customColor, 0, conversionMode);
                colors[i * 4 + ALPHA_OFFSET] = (byte)alpha;
                colors[i * 4 + BLUE_OFFSET] = customColor[0];
                colors[i * 4 + GREEN_OFFSET] = customColor[1];
                colors[i * 4 + RED_OFFSET] = customColor[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // The circle at parameter s has centre c0 + s(c1 - c0) and radius r0 + s(r1 -
                    // r0). Requiring the pixel p to lie on that circle, |p - c(s)| = r(s), expands
                    // to radicand·s² + coefb·s + coefc = 0 with these two values.
                    double coefb = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double coefc = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    // Linear case, s = -c / b. Example: circles (0, 0, r 0) and (100, 0, r 100)
                    // give radicand 10000 - 10000 = 0; p = (50, 0) gives coefb = -10000 and coefc
                    // = 2500, so s = 0.25, a circle centred at (25, 0) with radius 25 that passes
                    // through p.
                    if (radicand == 0)
                    {
                        s = -coefc / coefb;
                    }
                    else
                    {
                        // Standard discriminant b² - 4ac with a = radicand.
                        double d = coefb * coefb - 4 * radicand * coefc;
                        if (d < 0) //Дискриминант не должен быть отрицательным
                        {
                            continue; //Если дискриминант отрицательный, то решений нет, значит вычислять точку не имеет смыла
                        }
                        double sqrtd = Math.Sqrt(d);

                        double temp1, temp2;
                        // Whatever the sign of radicand, temp1 ends up as the smaller root and
                        // temp2 as the larger, because dividing by a negative 2a reverses the
                        // order of the two results.
                        if (radicand > 0)
                        {
                            temp1 = (-coefb - sqrtd) / (2 * radicand);
                            temp2 = (-coefb + sqrtd) / (2 * radicand);
                        }
                        else
                        {
                            temp2 = (-coefb - sqrtd) / (2 * radicand);
                            temp1 = (-coefb + sqrtd) / (2 * radicand);
                        }

                        // Nested-circle case: the smaller root is used unless it lies before the
                        // start and Extend[0] is off; in that case the larger root is used.
                        if (includeEqualCircles)
                        {
                            if (temp1 < 0 && !shading.Extend[0])
                            {
                                s = temp2;
                            }
                            else
                            {
                                s = temp1;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is used while it is within the end circle
                            // or the end is extended; beyond that the smaller root is used.
                            if (temp2 <= 1 || shading.Extend[1])
                            {
                                s = temp2;
                            }
                            else
                            {
                                s = temp1;
                            }
                        }

                        // A negative radius at the chosen s describes no real circle, so the pixel
                        // is skipped.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                
                    // Maps s to a table index by multiplying by 255. Example: concentric circles
                    // (0, 0, r 0) and (0, 0, r 100) with p = (50, 0) give radicand -10000, coefb
                    // 0, coefc 2500, d = 1e8, temp2 = 0.5 and temp1 = -0.5; s = 0.5, so n = 127.
                    int n = (int)(s * 255);
                    // Clamping to the table uses two separate checks, and each ends range is
                    // governed by its own Extend flag, as in the axial shading.
                    if (n < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        n = 0;
                    }
                    if (n >= POINTS_COUNT)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        n = POINTS_COUNT - 1;
                    }

                    // Copies the four-byte table entry to int element j of row i.
                    Buffer.BlockCopy(colors, n * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// радиальная заливка, тип 3
        /// </summary>
        internal static void ReplaceProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Byte-row version of the radial shading; the root solving and root choice match the
            // int-row overload.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }
            double x0, y0, r0, x1, y1, r1, tMin = 0, tMax = 1;
            x0 = cosCoords.GetElementAsNumber(0);
            y0 = cosCoords.GetElementAsNumber(1);
            r0 = cosCoords.GetElementAsNumber(2);
            x1 = cosCoords.GetElementAsNumber(3);
            y1 = cosCoords.GetElementAsNumber(4);
            r1 = cosCoords.GetElementAsNumber(5);

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            // Same s² coefficient as the int-row overload; zero selects the linear solution.
            double dr = r0 - r1;
            double radicand = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - dr * dr;

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();

            bool includeEqualCircles = false;
            if (r0 > r1) //если начальный круг больше конечного
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) //если конечный круг вложен в начальный
                {
                    includeEqualCircles = true;
                }
            }

            // Byte-surface order: converted bytes in conversion order, then alpha.
            int ALPHA_OFFSET = 3;
            int BLUE_OFFSET = 0;
            int GREEN_OFFSET = 1;
            int RED_OFFSET = 2;

            byte[][] bitmap = surface.Bitmap;

            double[] point = new double[1];
            double[] color;
            byte[] colors = new byte[POINTS_COUNT * 4];
            byte[] customColor = new byte[3];
            for (int i = 0; i < POINTS_COUNT; i++)
            {
                point[0] = (tMax - tMin) * i / POINTS_COUNT + tMin;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, customColor, 0, conversionMode);
                colors[i * 4 + ALPHA_OFFSET] = (byte)alpha;
                colors[i * 4 + BLUE_OFFSET] = customColor[0];
                colors[i * 4 + GREEN_OFFSET] = customColor[1];
                colors[i * 4 + RED_OFFSET] = customColor[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Coefficients of radicand·s² + coefb·s + coefc = 0 for this pixel, derived as
                    // in the int-row overload.
                    double coefb = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double coefc = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    if (radicand == 0)
                    {
                        s = -coefc / coefb;
                    }
                    else
                    {
                        double d = coefb * coefb - 4 * radicand * coefc;
                        if (d < 0) //Дискриминант не должен быть отрицательным
                        {
                            continue; //Если дискриминант отрицательный, то решений нет, значит вычислять точку не имеет смыла
                        }
                        double sqrtd = Math.Sqrt(d);

                        double temp1, temp2;
                        // Orders the roots so temp1 ≤ temp2 for either sign of radicand.
                        if (radicand > 0)
                        {
                            temp1 = (-coefb - sqrtd) / (2 * radicand);
                            temp2 = (-coefb + sqrtd) / (2 * radicand);
                        }
                        else
                        {
                            temp2 = (-coefb - sqrtd) / (2 * radicand);
                            temp1 = (-coefb + sqrtd) / (2 * radicand);
                        }

                        // Root choice and the negative-radius rejection below follow the same
                        // rules as the int-row overload.
                        if (includeEqualCircles)
                        {
                            if (temp1 < 0 && !shading.Extend[0])
                            {
                                s = temp2;
                            }
                            else
                            {
                                s = temp1;
                            }
                        }
                        else
                        {
                            if (temp2 <= 1 || shading.Extend[1])
                            {
                                s = temp2;
                            }
                            else
                            {
                                s = temp1;
                            }
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                
                    // Index is s * 255, clamped or skipped at each end according to Extend.
                    int n = (int)(s * 255);
                    if (n < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        n = 0;
                    }
                    if (n >= POINTS_COUNT)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        n = POINTS_COUNT - 1;
                    }

                    // Pixel j occupies bytes j * 4 to j * 4 + 3 of the byte row.
                    Buffer.BlockCopy(colors, n * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        #endregion

        #region Grid-based shadings

        /// <summary>
        /// создавать полигонные изображения для локальных изображений тип 4
        /// </summary>
        internal static void IncreaseCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Free-form triangle mesh on an int-row strip surface. When CopyToolbar returns false
            // for the shading, nothing is drawn.
            PluginOptions shadingTriangleReader = new PluginOptions();
            if (!shadingTriangleReader.CopyToolbar(shading))
            {
                return;
            }

            // Three slots hold the vertices of the current triangle; slots are replaced by
            // reference as new vertices arrive.
            SolutionHelper[] shadingTriangleVertices = { new SolutionHelper(), new SolutionHelper(), new SolutionHelper() };

            // Each pass reads one vertex and its outcode, updates the three slots, and draws one
            // triangle, until PrintNode becomes true.
            while (!shadingTriangleReader.PrintNode)
            {
                SolutionHelper shadingTriangleVertex = new SolutionHelper();
                // The vertex is filled in place using the pattern matrix and conversion mode, and
                // the returned int decides how it joins the previous triangle.
                int shadingTriangleOutcode = shadingTriangleReader.ReplaceDockingPane(shadingTriangleVertex, patternMatrix, conversionMode);

                // Outcode 0 starts an independent triangle: this vertex goes in slot 0 and the
                // next two reads fill slots 1 and 2 in place.
                if (shadingTriangleOutcode == 0)
                {
                    shadingTriangleVertices[0] = shadingTriangleVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        shadingTriangleReader.ReplaceDockingPane(shadingTriangleVertices[i], patternMatrix, conversionMode);
                    }
                }
                else
                {
                    // A non-zero outcode builds a triangle that shares an edge with the previous
                    // one. With previous vertices A, B, C and new vertex D, outcode 1 gives B, C,
                    // D and any other non-zero value gives A, C, D.
                    if (shadingTriangleOutcode == 1)
                    {
                        shadingTriangleVertices[0] = shadingTriangleVertices[1];
                    }

                    shadingTriangleVertices[1] = shadingTriangleVertices[2];
                    shadingTriangleVertices[2] = shadingTriangleVertex;
                }

                // Each triangle is drawn as soon as it is complete, so where triangles overlap the
                // later one overwrites the earlier.
                FillTriangle(surface, alpha, shadingTriangleVertices);
            }
        }

        /// <summary>
        /// создавать полигонные изображения для локальных изображений
        /// </summary>
        internal static void IncreaseCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Byte-row version of the free-form mesh; vertex reading and slot updates are the same
            // as in the int-row overload.
            PluginOptions shadingTriangleReader = new PluginOptions();
            if (!shadingTriangleReader.CopyToolbar(shading))
            {
                return;
            }

            SolutionHelper[] shadingTriangleVertices = { new SolutionHelper(), new SolutionHelper(), new SolutionHelper() };

            while (!shadingTriangleReader.PrintNode)
            {
                SolutionHelper shadingTriangleVertex = new SolutionHelper();
                // One vertex per pass; the outcode chooses between a new triangle and one sharing
                // two vertices with the previous triangle.
                int shadingTriangleOutcode = shadingTriangleReader.ReplaceDockingPane(shadingTriangleVertex, patternMatrix, conversionMode);

                if (shadingTriangleOutcode == 0)
                {
                    shadingTriangleVertices[0] = shadingTriangleVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        shadingTriangleReader.ReplaceDockingPane(shadingTriangleVertices[i], patternMatrix, conversionMode);
                    }
                }
                else
                {
                    if (shadingTriangleOutcode == 1)
                    {
                        shadingTriangleVertices[0] = shadingTriangleVertices[1];
                    }

                    shadingTriangleVertices[1] = shadingTriangleVertices[2];
                    shadingTriangleVertices[2] = shadingTriangleVertex;
                }


                // Draws the current three slots into the byte rows.
                FillTriangle(surface, alpha, shadingTriangleVertices);
            }
        }

        /// <summary>
        /// создавать полигонные изображения для локальных изображений
        /// </summary>
        internal static void CopyMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Lattice-form mesh on an int-row strip surface. VerticesPerRow defaults to 0 when
            // absent; at least two vertices per row are needed to form a quad, so smaller values
            // draw nothing.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            PluginOptions shadingTriangleReader = new PluginOptions();
            if (!shadingTriangleReader.CopyToolbar(shading))
            {
                return;
            }

            // Two rows of vertices are kept in one array: slots 0..n-1 and n..2n-1 alternate
            // between the previous row and the row being read.
            SolutionHelper[] shadingTriangleVertices = new SolutionHelper[verticesPerRow * 2];
            for (int i = 0; i < shadingTriangleVertices.Length; i++)
            {
                shadingTriangleVertices[i] = new SolutionHelper();
            }
            // The first row goes into the lower half; if it cannot be read, nothing is drawn.
            if (!shadingTriangleReader.ProcessDialog(shadingTriangleVertices, 0, verticesPerRow, patternMatrix, conversionMode))
            {
                return;
            }

            // off0 tells which half holds the previous row: 0 for the lower half, 1 for the upper.
            int off0 = 0;

            while (true)
            {
                // Example with VerticesPerRow = 3: on the first pass the previous row is slots 0-2
                // and the new row is read into 3-5; on the next pass the roles swap and slots 0-2
                // are overwritten.
                int offset1 = off0 * verticesPerRow;
                int offset2 = (1 - off0) * verticesPerRow;

                // A false result from reading the next row ends the mesh; rows already read have
                // all been drawn.
                if (!shadingTriangleReader.ProcessDialog(shadingTriangleVertices, offset2, verticesPerRow, patternMatrix, conversionMode))
                {
                    break;
                }

                SolutionHelper[] shadingTrianglePoints = new SolutionHelper[3];
                // Each pair of adjacent columns forms a quad, drawn as two triangles that share
                // the diagonal from previous[col] to new[col - 1].
                for (int col = 1; col < verticesPerRow; col++)
                {
                    shadingTrianglePoints[0] = shadingTriangleVertices[offset1 + col];
                    shadingTrianglePoints[1] = shadingTriangleVertices[offset2 + col - 1];
                    shadingTrianglePoints[2] = shadingTriangleVertices[offset1 + col - 1];

                    FillTriangle(surface, alpha, shadingTrianglePoints);

                    // The second triangle keeps the first two points and swaps the third for
                    // new[col], covering the other half of the quad.
                    shadingTrianglePoints[2] = shadingTriangleVertices[offset2 + col];

                    FillTriangle(surface, alpha, shadingTrianglePoints);
                }
                // The row just read becomes the previous row, so the next read overwrites the
                // older half.
                off0 = 1 - off0;
            }


        }

        /// <summary>
        /// создавать полигонные изображения для локальных изображений
        /// </summary>
        internal static void CopyMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Byte-row version of the lattice mesh; needs VerticesPerRow of at least 2.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            PluginOptions shadingTriangleReader = new PluginOptions();
            if (!shadingTriangleReader.CopyToolbar(shading))
            {
                return;
            }

            // Buffer of two rows that alternate between previous and current, as in the int-row
            // overload.
            SolutionHelper[] shadingTriangleVertices = new SolutionHelper[verticesPerRow * 2];
            for (int i = 0; i < shadingTriangleVertices.Length; i++)
            {
                shadingTriangleVertices[i] = new SolutionHelper();
            }
            if (!shadingTriangleReader.ProcessDialog(shadingTriangleVertices, 0, verticesPerRow, patternMatrix, conversionMode))
            {
                return;
            }

            int off0 = 0;

            while (true)
            {
                int offset1 = off0 * verticesPerRow;
                int offset2 = (1 - off0) * verticesPerRow;

                // Reads the next row into the half not holding the previous row; a failed read
                // ends the loop.
                if (!shadingTriangleReader.ProcessDialog(shadingTriangleVertices, offset2, verticesPerRow, patternMatrix, conversionMode))
                {
                    break;
                }

                SolutionHelper[] shadingTrianglePoints = new SolutionHelper[3];
                for (int col = 1; col < verticesPerRow; col++)
                {
                    shadingTrianglePoints[0] = shadingTriangleVertices[offset1 + col];
                    shadingTrianglePoints[1] = shadingTriangleVertices[offset2 + col - 1];
                    shadingTrianglePoints[2] = shadingTriangleVertices[offset1 + col - 1];

                    FillTriangle(surface, alpha, shadingTrianglePoints);

                    shadingTrianglePoints[2] = shadingTriangleVertices[offset2 + col];

                    FillTriangle(surface, alpha, shadingTrianglePoints);
                }
                // Swaps the roles of the two halves for the next row.
                off0 = 1 - off0;
            }


        }

        /// <summary>
        /// прорисовка полигонов 
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, SolutionHelper[] vertices)
        {
            // Scan-converts one Gouraud-shaded triangle into int rows. Each vertex supplies
            // containerInitialized as its y, syncObjectInstance as its x, and lastCategory,
            // previousHandler and wrapperAvailable as three colour components expected in 0..1.
            // The smallest and largest y choose the rows to scan.
            double minY = vertices[0].containerInitialized;
            double maxY = vertices[0].containerInitialized;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].containerInitialized)
                {
                    minY = vertices[i].containerInitialized;
                }
                if (maxY < vertices[i].containerInitialized)
                {
                    maxY = vertices[i].containerInitialized;
                }
            }

            // When all three vertices share one y the triangle has no height, so no row could
            // yield two crossings; it is skipped.
            if (minY == maxY)
            {
                return;
            }

            // Rows run from floor(minY) to ceil(maxY), clamped to the surface; a triangle wholly
            // above or below the surface leaves an empty row range.
            int minInt = (int)Math.Floor(minY);
            int maxInt = (int)Math.Ceiling(maxY);

            if (minInt < 0)
            {
                minInt = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] color = new byte[4];
            double[] xPoints = new double[3];
            double[] colX = new double[3];
            double[] colY = new double[3];
            double[] colZ = new double[3];

            // Stores the first component (lastCategory) at byte 2, the second at byte 1, the third
            // at byte 0 and alpha at byte 3, the same in-memory order the other int writers use.
            int ALPHA_OFFSET = 3;
            int BLUE_OFFSET = 0;
            int GREEN_OFFSET = 1;
            int RED_OFFSET = 2;

            color[ALPHA_OFFSET] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;

            if (maxInt >= height)
            {
                maxInt = height - 1;
            }

            // Each row is sampled at the exact integer y = i.
            for (int i = minInt; i <= maxInt; i++)
            {
                // count0 counts the edges crossing this row and is also the next free slot in
                // xPoints and the colour arrays.
                int count0 = 0;

                for (int j = 0; j < 3; j++)
                {
                    SolutionHelper shadingTraingleVertex = vertices[j];
                    SolutionHelper nextShadingTraingleVertex = vertices[(j + 1) % 3];

                    // Walks the three edges 0→1, 1→2 and 2→0; the crossing x is written into
                    // xPoints[count0] only when the edge spans this row.
                    if (FindEdgeIntersection(i, shadingTraingleVertex.syncObjectInstance, shadingTraingleVertex.containerInitialized, nextShadingTraingleVertex.syncObjectInstance, nextShadingTraingleVertex.containerInitialized, ref xPoints[count0]))
                    {
                        // Each colour component is interpolated along the edge with the same ratio
                        // used for x. Example: an edge from y = 0 to y = 10 at row 4 takes 40% of
                        // the way from the first vertex's value to the second's.
                        colX[count0] = shadingTraingleVertex.lastCategory + (nextShadingTraingleVertex.lastCategory - shadingTraingleVertex.lastCategory) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        colY[count0] = shadingTraingleVertex.previousHandler + (nextShadingTraingleVertex.previousHandler - shadingTraingleVertex.previousHandler) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        colZ[count0] = shadingTraingleVertex.wrapperAvailable + (nextShadingTraingleVertex.wrapperAvailable - shadingTraingleVertex.wrapperAvailable) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        count0++;
                    }
                }

                // A span is drawn only when exactly two edges cross the row. A row through just
                // the top vertex gets no crossings because of the half-open rule, and is left
                // undrawn.
                if (count0 == 2)
                {
                    int left, right, iLeft, iRight;
                    // Orders the two crossings left to right and rounds outward: floor on the
                    // left, ceiling on the right.
                    if (xPoints[0] < xPoints[1])
                    {
                        left = (int)Math.Floor(xPoints[0]);
                        right = (int)Math.Ceiling(xPoints[1]);
                        iLeft = 0;
                        iRight = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xPoints[1]);
                        right = (int)Math.Ceiling(xPoints[0]);
                        iLeft = 1;
                        iRight = 0;
                    }

                    // The span is clipped to columns 0..width-1 in separate variables so that the
                    // unclipped ends still set the colour gradient.
                    int tempLeft = left;
                    int tempRight = right;

                    if (tempLeft < 0)
                    {
                        tempLeft = 0;
                    }

                    if (tempRight > width)
                    {
                        tempRight = width;
                    }

                    // Per-pixel colour steps across the full unclipped span. When left equals
                    // right the steps divide by zero, but the span loop below then runs no times.
                    double tempStep1 = (colX[iRight] - colX[iLeft]) / (right - left);
                    double tempStep2 = (colY[iRight] - colY[iLeft]) / (right - left);
                    double tempStep3 = (colZ[iRight] - colZ[iLeft]) / (right - left);

                    // The start colour is advanced past the clipped-off pixels so the visible part
                    // matches the unclipped gradient. Example: left = -3, right = 7 and a
                    // component going 0 to 1 give a step of 0.1 and a start of 0.3 at column 0.
                    double temp1 = colX[iLeft] + (tempLeft - left) * tempStep1;
                    double temp2 = colY[iLeft] + (tempLeft - left) * tempStep2;
                    double temp3 = colZ[iLeft] + (tempLeft - left) * tempStep3;

                    // Each step is added before the pixel is written, so the first pixel drawn
                    // receives the start value plus one step.
                    for (int j = tempLeft; j < tempRight; j++)
                    {
                        temp1 += tempStep1;
                        temp2 += tempStep2;
                        temp3 += tempStep3;

                        // Converts a component in 0..1 to a byte with rounding: 0.5 gives 127.5 +
                        // 0.5 = 128.
                        color[RED_OFFSET] = (byte)(temp1 * 255 + 0.5);
                        color[GREEN_OFFSET] = (byte)(temp2 * 255 + 0.5);
                        color[BLUE_OFFSET] = (byte)(temp3 * 255 + 0.5);
                        // Writes the four bytes into int element j of row i.
                        Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// прорисовка полигонов 
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, SolutionHelper[] vertices)
        {
            // Byte-row version of the triangle scan conversion; only the byte order of the written
            // pixel differs from the int-row version.
            double minY = vertices[0].containerInitialized;
            double maxY = vertices[0].containerInitialized;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].containerInitialized)
                {
                    minY = vertices[i].containerInitialized;
                }
                if (maxY < vertices[i].containerInitialized)
                {
                    maxY = vertices[i].containerInitialized;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int minInt = (int)Math.Floor(minY);
            int maxInt = (int)Math.Ceiling(maxY);

            if (minInt < 0)
            {
                minInt = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] color = new byte[4];
            double[] xPoints = new double[3];
            double[] colX = new double[3];
            double[] colY = new double[3];
            double[] colZ = new double[3];

            // For byte rows the first component (lastCategory) goes to byte 0, the second to byte
            // 1, the third to byte 2 and alpha to byte 3, in line with the conversion order the
            // other byte writers use.
            int BLUE_OFFSET = 2;
            int GREEN_OFFSET = 1;
            int RED_OFFSET = 0;
            int ALPHA_OFFSET = 3;

            color[ALPHA_OFFSET] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;

            if (maxInt >= height)
            {
                maxInt = height - 1;
            }

            // Rows are scanned from the clamped minimum to the clamped maximum, inclusive, each at
            // y = i.
            for (int i = minInt; i <= maxInt; i++)
            {
                int count0 = 0;

                for (int j = 0; j < 3; j++)
                {
                    SolutionHelper shadingTraingleVertex = vertices[j];
                    SolutionHelper nextShadingTraingleVertex = vertices[(j + 1) % 3];

                    // Same edge walk as the int-row version; only edges whose half-open y range
                    // contains the row are counted.
                    if (FindEdgeIntersection(i, shadingTraingleVertex.syncObjectInstance, shadingTraingleVertex.containerInitialized, nextShadingTraingleVertex.syncObjectInstance, nextShadingTraingleVertex.containerInitialized, ref xPoints[count0]))
                    {
                        colX[count0] = shadingTraingleVertex.lastCategory + (nextShadingTraingleVertex.lastCategory - shadingTraingleVertex.lastCategory) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        colY[count0] = shadingTraingleVertex.previousHandler + (nextShadingTraingleVertex.previousHandler - shadingTraingleVertex.previousHandler) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        colZ[count0] = shadingTraingleVertex.wrapperAvailable + (nextShadingTraingleVertex.wrapperAvailable - shadingTraingleVertex.wrapperAvailable) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        count0++;
                    }
                }

                // Two crossings form a span; other counts leave the row unchanged.
                if (count0 == 2)
                {
                    int left, right, iLeft, iRight;
                    if (xPoints[0] < xPoints[1])
                    {
                        left = (int)Math.Floor(xPoints[0]);
                        right = (int)Math.Ceiling(xPoints[1]);
                        iLeft = 0;
                        iRight = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xPoints[1]);
                        right = (int)Math.Ceiling(xPoints[0]);
                        iLeft = 1;
                        iRight = 0;
                    }

                    int tempLeft = left;
                    int tempRight = right;

                    if (tempLeft < 0)
                    {
                        tempLeft = 0;
                    }

                    if (tempRight > width)
                    {
                        tempRight = width;
                    }

                    // Gradient steps over the unclipped span; the start values below skip any
                    // clipped columns.
                    double tempStep1 = (colX[iRight] - colX[iLeft]) / (right - left);
                    double tempStep2 = (colY[iRight] - colY[iLeft]) / (right - left);
                    double tempStep3 = (colZ[iRight] - colZ[iLeft]) / (right - left);

                    double temp1 = colX[iLeft] + (tempLeft - left) * tempStep1;
                    double temp2 = colY[iLeft] + (tempLeft - left) * tempStep2;
                    double temp3 = colZ[iLeft] + (tempLeft - left) * tempStep3;

                    for (int j = tempLeft; j < tempRight; j++)
                    {
                        temp1 += tempStep1;
                        temp2 += tempStep2;
                        temp3 += tempStep3;

                        color[RED_OFFSET] = (byte)(temp1 * 255 + 0.5);
                        color[GREEN_OFFSET] = (byte)(temp2 * 255 + 0.5);
                        color[BLUE_OFFSET] = (byte)(temp3 * 255 + 0.5);
                        // Pixel j occupies bytes j * 4 to j * 4 + 3 of row i.
                        Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region Function-based shading

        /// <summary>
        /// заливка на основе функции, тип 1
        /// </summary>
        internal static void NavigateMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Whole-surface version of the function-based shading: the pixel store is chosen at
            // runtime, and a surface that is neither PdfIntRenderingSurface nor
            // PdfByteRenderingSurface gets nothing drawn.
            PdfMatrix matrix = GetInverseMatrix(shading, patternMatrix);
            if (matrix == null)
            {
                return;
            }

            // Same Domain default and length rule as the strip overloads.
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }
            double xMin, xMax, yMin, yMax;
            xMin = cosDomain.GetElementAsNumber(0);
            xMax = cosDomain.GetElementAsNumber(1);
            yMin = cosDomain.GetElementAsNumber(2);
            yMax = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] bgraColor = new byte[4];
            bgraColor[3] = (byte)alpha;

            // An int surface keeps all pixels in one int array indexed i * width + j, one row
            // after another.
            if (surface is PdfIntRenderingSurface)
            {
                int[] bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, bgraColor, 0, conversionMode);
                        // Same alpha << 24 | [0] << 16 | [1] << 8 | [2] packing as the int-row
                        // strip overload.
                        bitmap[i * width + j] = (alpha << 24) + (bgraColor[0] << 16) + (bgraColor[1] << 8) + bgraColor[2];
                    }
                }
                return;
            }

            // A byte surface keeps all pixels in one byte array, four bytes per pixel, so pixel
            // (i, j) starts at (i * width + j) * 4.
            if (surface is PdfByteRenderingSurface)
            {
                byte[] bitmap = (surface as PdfByteRenderingSurface).Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, bgraColor, 0, conversionMode);

                        // Writes the converted bytes and alpha in the byte-surface order.
                        Buffer.BlockCopy(bgraColor, 0, bitmap, (i * width + j) * 4, 4);
                    }
                }
                return;
            }

        }


        #endregion

        #region Axial shading

        /// <summary>
        /// осевая заливка, тип 2
        /// </summary>
        internal static void PrintStore(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Whole-surface axial shading; parsing, projection and Extend handling are the same as
            // in the strip overloads.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }
            double x0, y0, x1, y1, tMin = 0, tMax = 1;
            x0 = cosCoords.GetElementAsNumber(0);
            y0 = cosCoords.GetElementAsNumber(1);
            x1 = cosCoords.GetElementAsNumber(2);
            y1 = cosCoords.GetElementAsNumber(3);

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();

            // Held as Array so one BlockCopy call can target either an int[] or a byte[]; the byte
            // offsets chosen below make both produce the same layout as the matching strip
            // overloads.
            Array intBitmap = null;
            int ALPHA_OFFSET = 0; 
            int BLUE_OFFSET = 0;
            int GREEN_OFFSET = 0;
            int RED_OFFSET = 0;

            if (surface is PdfIntRenderingSurface)
            {
                intBitmap = (surface as PdfIntRenderingSurface).Bitmap;
                ALPHA_OFFSET = 3;
                BLUE_OFFSET = 2;
                GREEN_OFFSET = 1;
                RED_OFFSET = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                BLUE_OFFSET = 0;
                GREEN_OFFSET = 1;
                RED_OFFSET = 2;
                ALPHA_OFFSET = 3;
                intBitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // When the surface is neither an int nor a byte surface the array stays null and
            // nothing is drawn.
            if (intBitmap != null)
            {
                double[] point = new double[1];
                double[] color;
                byte[] colors = new byte[POINTS_COUNT * 4];
                byte[] customColor = new byte[3];

                for (int i = 0; i < POINTS_COUNT; i++)
                {
                    point[0] = (tMax - tMin) * i / POINTS_COUNT + tMin;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, customColor, 0, conversionMode);
                    colors[i * 4 + ALPHA_OFFSET] = (byte)alpha;
                    colors[i * 4 + BLUE_OFFSET] = customColor[0];
                    colors[i * 4 + GREEN_OFFSET] = customColor[1];
                    colors[i * 4 + RED_OFFSET] = customColor[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        // Same scaling as the strip overloads: 0 at the axis start, 255 at its
                        // end.
                        int n = (int)(((x - x0) * dx + (y - y0) * dy) / d * (POINTS_COUNT - 1));
                        if (n < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            n = 0;
                        }
                        else if (n >= POINTS_COUNT)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            n = POINTS_COUNT - 1;
                        }
                        // BlockCopy works in bytes, so (i * width + j) * 4 addresses pixel (i, j)
                        // whether the array holds ints or bytes.
                        Buffer.BlockCopy(colors, n * 4, intBitmap, (i * width + j) * 4, 4);
                    }
                }
            }

        }
        #endregion

        #region Radial shading

        /// <summary>
        /// радиальная заливка, тип 3
        /// </summary>
        internal static void ReplaceProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Whole-surface radial shading, solving the same quadratic as the strip overloads.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }
            double x0, y0, r0, x1, y1, r1, tMin = 0, tMax = 1;
            x0 = cosCoords.GetElementAsNumber(0);
            y0 = cosCoords.GetElementAsNumber(1);
            r0 = cosCoords.GetElementAsNumber(2);
            x1 = cosCoords.GetElementAsNumber(3);
            y1 = cosCoords.GetElementAsNumber(4);
            r1 = cosCoords.GetElementAsNumber(5);

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            double dr = r0 - r1;
            // s² coefficient |c1 - c0|² - (r1 - r0)²; zero switches to the linear solution.
            double radicand = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - dr * dr;

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();

            bool includeEqualCircles = false;
            if (r0 > r1) //если начальный круг больше конечного
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) //если конечный круг вложен в начальный
                {
                    includeEqualCircles = true;
                }
            }

            // Offsets follow the surface type: converted bytes reversed for int surfaces, in
            // conversion order for byte surfaces, alpha last in both.
            Array intBitmap = null;
            int ALPHA_OFFSET = 0; 
            int BLUE_OFFSET = 0;
            int GREEN_OFFSET = 0;
            int RED_OFFSET = 0;

            if (surface is PdfIntRenderingSurface)
            {
                RED_OFFSET = 0;
                GREEN_OFFSET = 1;
                BLUE_OFFSET = 2;
                ALPHA_OFFSET = 3;
                intBitmap = (surface as PdfIntRenderingSurface).Bitmap;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                BLUE_OFFSET = 0;
                GREEN_OFFSET = 1;
                RED_OFFSET = 2;
                ALPHA_OFFSET = 3;
                intBitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // A surface of any other type gets nothing drawn.
            if (intBitmap != null)
            {
                double[] point = new double[1];
                double[] color;
                byte[] colors = new byte[POINTS_COUNT * 4];
                byte[] customColor = new byte[3];
                for (int i = 0; i < POINTS_COUNT; i++)
                {
                    point[0] = (tMax - tMin) * i / POINTS_COUNT + tMin;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, customColor, 0, conversionMode);
                    colors[i * 4 + ALPHA_OFFSET] = (byte)alpha;
                    colors[i * 4 + BLUE_OFFSET] = customColor[0];
                    colors[i * 4 + GREEN_OFFSET] = customColor[1];
                    colors[i * 4 + RED_OFFSET] = customColor[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        // Per-pixel b and c of radicand·s² + coefb·s + coefc = 0, as derived in
                        // the int-row overload.
                        double coefb = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double coefc = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double s;
                        if (radicand == 0)
                        {
                            s = -coefc / coefb;
                        }
                        else
                        {
                            double d = coefb * coefb - 4 * radicand * coefc;
                            if (d < 0) //Дискриминант не должен быть отрицательным
                            {
                                continue; //Если дискриминант отрицательный, то решений нет, значит вычислять точку не имеет смыла
                            }
                            double sqrtd = Math.Sqrt(d);

                            double temp1, temp2;
                            // Root ordering keeps temp1 ≤ temp2 regardless of the sign of
                            // radicand.
                            if (radicand > 0)
                            {
                                temp1 = (-coefb - sqrtd) / (2 * radicand);
                                temp2 = (-coefb + sqrtd) / (2 * radicand);
                            }
                            else
                            {
                                temp2 = (-coefb - sqrtd) / (2 * radicand);
                                temp1 = (-coefb + sqrtd) / (2 * radicand);
                            }

                            // Nested start circle prefers the smaller root; otherwise the larger
                            // root is used while within range or extended.
                            if (includeEqualCircles)
                            {
                                if (temp1 < 0 && !shading.Extend[0])
                                {
                                    s = temp2;
                                }
                                else
                                {
                                    s = temp1;
                                }
                            }
                            else
                            {
                                if (temp2 <= 1 || shading.Extend[1])
                                {
                                    s = temp2;
                                }
                                else
                                {
                                    s = temp1;
                                }
                            }

                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                
                        // Table index is s * 255, with each end clamped or skipped according to
                        // its Extend flag.
                        int n = (int)(s * 255);
                        if (n < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            n = 0;
                        }
                        if (n >= POINTS_COUNT)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            n = POINTS_COUNT - 1;
                        }

                        // Four bytes for pixel (i, j) at byte offset (i * width + j) * 4 of either
                        // array type.
                        Buffer.BlockCopy(colors, n * 4, intBitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region Grid-based shadings

        /// <summary>
        /// создавать полигонные изображения для локальных изображений тип 4
        /// </summary>
        internal static void IncreaseCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Whole-surface free-form mesh; vertices are read and joined exactly as in the strip
            // overloads.
            PluginOptions shadingTriangleReader = new PluginOptions();
            if (!shadingTriangleReader.CopyToolbar(shading))
            {
                return;
            }

            SolutionHelper[] shadingTriangleVertices = { new SolutionHelper(), new SolutionHelper(), new SolutionHelper() };

            // One vertex per pass; outcode 0 reads two more to complete a fresh triangle, other
            // values reuse two vertices of the previous triangle.
            while (!shadingTriangleReader.PrintNode)
            {
                SolutionHelper shadingTriangleVertex = new SolutionHelper();
                int shadingTriangleOutcode = shadingTriangleReader.ReplaceDockingPane(shadingTriangleVertex, patternMatrix, conversionMode);

                if (shadingTriangleOutcode == 0)
                {
                    shadingTriangleVertices[0] = shadingTriangleVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        shadingTriangleReader.ReplaceDockingPane(shadingTriangleVertices[i], patternMatrix, conversionMode);
                    }
                }
                else
                {
                    if (shadingTriangleOutcode == 1)
                    {
                        shadingTriangleVertices[0] = shadingTriangleVertices[1];
                    }

                    shadingTriangleVertices[1] = shadingTriangleVertices[2];
                    shadingTriangleVertices[2] = shadingTriangleVertex;
                }

                // The whole-surface FillTriangle selects the pixel layout from the surface type.
                FillTriangle(surface, alpha, shadingTriangleVertices);
            }
        }

        /// <summary>
        /// создавать полигонные изображения для локальных изображений
        /// </summary>
        internal static void CopyMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix patternMatrix, int alpha, int conversionMode)
        {
            // Whole-surface lattice mesh; needs VerticesPerRow of at least 2.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            PluginOptions shadingTriangleReader = new PluginOptions();
            if (!shadingTriangleReader.CopyToolbar(shading))
            {
                return;
            }

            // Two-row buffer whose halves alternate between the previous row and the row being
            // read.
            SolutionHelper[] shadingTriangleVertices = new SolutionHelper[verticesPerRow * 2];
            for (int i = 0; i < shadingTriangleVertices.Length; i++)
            {
                shadingTriangleVertices[i] = new SolutionHelper();
            }
            if (!shadingTriangleReader.ProcessDialog(shadingTriangleVertices, 0, verticesPerRow, patternMatrix, conversionMode))
            {
                return;
            }

            int off0 = 0;

            while (true)
            {
                int offset1 = off0 * verticesPerRow;
                // offset1 addresses the previous row and offset2 the half the next row is read
                // into.
                int offset2 = (1 - off0) * verticesPerRow;

                if (!shadingTriangleReader.ProcessDialog(shadingTriangleVertices, offset2, verticesPerRow, patternMatrix, conversionMode))
                {
                    break;
                }

                SolutionHelper[] shadingTrianglePoints = new SolutionHelper[3];
                // Each column pair yields two triangles sharing the diagonal from previous[col] to
                // new[col - 1].
                for (int col = 1; col < verticesPerRow; col++)
                {
                    shadingTrianglePoints[0] = shadingTriangleVertices[offset1 + col];
                    shadingTrianglePoints[1] = shadingTriangleVertices[offset2 + col - 1];
                    shadingTrianglePoints[2] = shadingTriangleVertices[offset1 + col - 1];

                    FillTriangle(surface, alpha, shadingTrianglePoints);

                    shadingTrianglePoints[2] = shadingTriangleVertices[offset2 + col];

                    FillTriangle(surface, alpha, shadingTrianglePoints);
                }
                // The freshly read row becomes the previous row for the next pass.
                off0 = 1 - off0;
            }
        }

        /// <summary>
        /// прорисовка полигонов 
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, SolutionHelper[] vertices)
        {
            // Whole-surface triangle scan conversion; the row range and edge crossings follow the
            // strip versions.
            double minY = vertices[0].containerInitialized;
            double maxY = vertices[0].containerInitialized;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].containerInitialized)
                {
                    minY = vertices[i].containerInitialized;
                }
                if (maxY < vertices[i].containerInitialized)
                {
                    maxY = vertices[i].containerInitialized;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int minInt = (int)Math.Floor(minY);
            int maxInt = (int)Math.Ceiling(maxY);

            if (minInt < 0)
            {
                minInt = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] color = new byte[4];
            double[] xPoints = new double[3];
            double[] colX = new double[3];
            double[] colY = new double[3];
            double[] colZ = new double[3];

            // Offsets depend on the surface type: the first component goes to byte 2 for int
            // surfaces and byte 0 for byte surfaces, with alpha at byte 3 in both.
            Array intBitmap = null;
            int ALPHA_OFFSET = 0; 
            int BLUE_OFFSET = 0;
            int GREEN_OFFSET = 0;
            int RED_OFFSET = 0;

            if (surface is PdfIntRenderingSurface)
            {
                intBitmap = (surface as PdfIntRenderingSurface).Bitmap;
                ALPHA_OFFSET = 3;
                RED_OFFSET = 2;
                GREEN_OFFSET = 1;
                BLUE_OFFSET = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                BLUE_OFFSET = 2;
                GREEN_OFFSET = 1;
                RED_OFFSET = 0;
                ALPHA_OFFSET = 3;
                intBitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // Alpha is written once; the span loop only rewrites the three colour bytes.
            color[ALPHA_OFFSET] = (byte)alpha;

            if (maxInt >= height)
            {
                maxInt = height - 1;
            }

            // Rows from floor(minY) to ceil(maxY), clamped to 0 and height - 1, sampled at y = i.
            for (int i = minInt; i <= maxInt; i++)
            {
                int count0 = 0;

                for (int j = 0; j < 3; j++)
                {
                    SolutionHelper shadingTraingleVertex = vertices[j];
                    SolutionHelper nextShadingTraingleVertex = vertices[(j + 1) % 3];

                    // Crossings and edge-interpolated colours are collected exactly as in the
                    // strip versions.
                    if (FindEdgeIntersection(i, shadingTraingleVertex.syncObjectInstance, shadingTraingleVertex.containerInitialized, nextShadingTraingleVertex.syncObjectInstance, nextShadingTraingleVertex.containerInitialized, ref xPoints[count0]))
                    {
                        colX[count0] = shadingTraingleVertex.lastCategory + (nextShadingTraingleVertex.lastCategory - shadingTraingleVertex.lastCategory) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        colY[count0] = shadingTraingleVertex.previousHandler + (nextShadingTraingleVertex.previousHandler - shadingTraingleVertex.previousHandler) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        colZ[count0] = shadingTraingleVertex.wrapperAvailable + (nextShadingTraingleVertex.wrapperAvailable - shadingTraingleVertex.wrapperAvailable) * (i - shadingTraingleVertex.containerInitialized) / (nextShadingTraingleVertex.containerInitialized - shadingTraingleVertex.containerInitialized);
                        count0++;
                    }
                }

                // Only rows crossed by exactly two edges produce a span.
                if (count0 == 2)
                {
                    int left, right, iLeft, iRight;
                    if (xPoints[0] < xPoints[1])
                    {
                        left = (int)Math.Floor(xPoints[0]);
                        right = (int)Math.Ceiling(xPoints[1]);
                        iLeft = 0;
                        iRight = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xPoints[1]);
                        right = (int)Math.Ceiling(xPoints[0]);
                        iLeft = 1;
                        iRight = 0;
                    }

                    int tempLeft = left;
                    int tempRight = right;

                    if (tempLeft < 0)
                    {
                        tempLeft = 0;
                    }

                    if (tempRight > width)
                    {
                        tempRight = width;
                    }

                    // Steps span the unclipped width, and the start values are advanced past any
                    // columns clipped on the left.
                    double tempStep1 = (colX[iRight] - colX[iLeft]) / (right - left);
                    double tempStep2 = (colY[iRight] - colY[iLeft]) / (right - left);
                    double tempStep3 = (colZ[iRight] - colZ[iLeft]) / (right - left);

                    double temp1 = colX[iLeft] + (tempLeft - left) * tempStep1;
                    double temp2 = colY[iLeft] + (tempLeft - left) * tempStep2;
                    double temp3 = colZ[iLeft] + (tempLeft - left) * tempStep3;

                    for (int j = tempLeft; j < tempRight; j++)
                    {
                        temp1 += tempStep1;
                        temp2 += tempStep2;
                        temp3 += tempStep3;

                        color[RED_OFFSET] = (byte)(temp1 * 255 + 0.5);
                        color[GREEN_OFFSET] = (byte)(temp2 * 255 + 0.5);
                        color[BLUE_OFFSET] = (byte)(temp3 * 255 + 0.5);

                        // Pixel (i, j) is at byte offset (i * width + j) * 4 for both int and byte
                        // arrays.
                        Buffer.BlockCopy(color, 0, intBitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }
        #endregion
    }
}
