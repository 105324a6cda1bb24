/*
 * Paints shadings into pixel surfaces, with one overload per surface kind: a jagged int surface, a
 * jagged byte surface, and a flat PdfRenderingSurface that is tested at run time for its int or
 * byte form. OrderDockingPane evaluates a two-input colour function at each pixel. SelectSolution
 * and DisconnectMemory build a 256-entry palette along the gradient parameter for two-point and
 * two-circle gradients, then look each pixel up in it. GenerateToolbar and FindTemplate pull mesh
 * vertices from a NodeService and hand each triangle to FillTriangle, which fills it scanline by
 * scanline with interpolated colour. Each method inverts matrix to carry device pixels back into
 * shading space, and pixels the shading does not reach are left as they were.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Static members only, with no instance state, so the methods can run on separate surfaces
    /// without sharing anything. Each entry point takes the same five arguments; conversionMode is
    /// passed straight through to ColorSpace.ConvertToRgb or to the vertex readers.
    /// </summary>
    internal class StubSettings
    {
        /// <summary>
        /// Used as the entry count of each gradient palette and as the exclusive upper bound for
        /// palette indexes. The literals 256 (palette sampling step) and 255 (index scale and
        /// clamp) throughout the class are tied to this same count.
        /// </summary>
        internal const int lastFont = 256;

        /// <summary>
        /// Builds the matrix that takes an integer pixel position back into the shading's Domain
        /// space. It inverts both transform and the shading's Matrix entry and combines them. When
        /// Matrix is absent, the default-constructed PdfMatrix stands in for it.
        /// </summary>
        private static PdfMatrix GetPixelToDomainMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var shadingMatrix = new PdfMatrix();

            // The Matrix entry is read as six numbers a, b, c, d, e, f in that order. Its length
            // is not checked here, so the array is expected to hold all six.
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));

            // The inversion is applied to a new PdfMatrix built from transform, not to transform
            // itself.
            var result = new PdfMatrix(transform);
            result.Invert();

            var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // Combines the inverted device transform with the inverted shading matrix. The true
            // argument selects how Multiply orders the product, and the result is what each
            // OrderDockingPane overload applies to every pixel.
            result.Multiply(inverseShadingMatrix, true);

            return result;
        }
        /// <summary>
        /// Makes the two-row buffer, 2 * verticesPerRow vertices, and reads the first lattice row
        /// into it one vertex at a time. For example, verticesPerRow = 3 fills slots 0..2 with row
        /// 0 and leaves slots 3..5 for the loop to fill with row 1. Any failed read returns null,
        /// so callers never see a half-filled row.
        /// </summary>
        private static ServerQueue[] ReadFirstRows(NodeService reader, int verticesPerRow, PdfMatrix matrix, int conversionMode)
        {
            var rowList = new List<ServerQueue>();
            var next = new ServerQueue[1];
            // The product is formed in long, so a large verticesPerRow cannot wrap to a negative
            // count before the loop starts.
            long total = (long)verticesPerRow * 2;
            for (long n = 0; n < total; n++)
            {
                next[0] = new ServerQueue();
                // Only the first verticesPerRow slots are read here. The later slots still get
                // their own fresh ServerQueue, so UpdateTemplate can fill them in place later
                // without meeting a null slot.
                if (n < verticesPerRow && !reader.UpdateTemplate(next, 0, 1, matrix, conversionMode))
                    return null;
                rowList.Add(next[0]);
            }
            return rowList.ToArray();
        }
        /// <summary>
        /// Finds where scanline y crosses the edge from (x0, y0) to (x1, y1), writing the crossing
        /// into x and returning true. On a miss it returns false and leaves x unchanged.
        /// FillTriangle calls it once per triangle edge.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge gives no hit; its endpoints are reached through the two
            // neighbouring edges. Returning here also keeps the division by y1 - y0 below from
            // seeing zero.
            if (y0 == y1)
                return false;

            // The lower end is inclusive and the upper one is not, so a scanline through a shared
            // vertex meets only one of the two edges there. Callers fill only spans with exactly
            // two hits.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                    return false;
            }
            else if (y < y1 || y >= y0)
                return false;

            // Linear interpolation along the edge. For example, for the edge (0, 0) to (10, 20) at
            // y = 5: x = 0 + 10 * 5 / 20 = 2.5.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }
        /// <summary>
        /// Paints a shading whose colour is a function of two inputs, for a jagged int surface.
        /// Each pixel (j, i) is mapped into Domain space, and if it lies inside Domain, its colour
        /// comes from shading.CalculateColor and is stored as one 0xAARRGGBB int. The cost is one
        /// function evaluation per covered pixel, with no palette.
        /// </summary>
        internal static void OrderDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Computed once per call, outside the pixel loops, because the same mapping applies to
            // every pixel.
            PdfMatrix pixelToDomain = GetPixelToDomainMatrix(shading, matrix);
            if (pixelToDomain == null)
                return;

            // Domain is read as [xMin xMax yMin yMax], [0 1 0 1] if it is absent. If it has fewer
            // than four numbers, nothing is painted.
            var cosShadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosShadingDomain.Length < 4)
                return;

            // Element order matters. 0 and 1 bound x, while 2 and 3 bound y. A Domain of [0 2 0 1]
            // therefore accepts mapped x up to 2 but mapped y only up to 1.
            double xMin = cosShadingDomain.GetElementAsNumber(0);
            double xMax = cosShadingDomain.GetElementAsNumber(1);
            double yMin = cosShadingDomain.GetElementAsNumber(2);
            double yMax = cosShadingDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            var point = new double[2];
            double[] color;
            var rgba = new byte[4];
            // Slot 3 carries the caller's alpha. This overload builds the int from alpha directly
            // instead, so the slot only matters to the byte overloads that copy all four bytes.
            rgba[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    // Samples at the integer pixel position (j, i), the pixel's corner rather than
                    // its centre. The mapped values are then overwritten in place by
                    // TransformPoint.
                    double x = j;
                    double y = i;
                    pixelToDomain.TransformPoint(ref x, ref y);

                    // All four bounds are inclusive: a mapped point exactly on xMax or yMax is
                    // painted. A pixel outside keeps its previous value.
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        // The two mapped coordinates go to the colour function as a two-element
                        // input. ConvertToRgb then turns the resulting colour-space components
                        // into bytes in rgba[0..2].
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                        // Packs the pixel as alpha in the top byte, followed by red, green and
                        // blue. For example, alpha 255 with RGB (16, 32, 48) gives 0xFF102030.
                        bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
        }

        /// <summary>
        /// Same mapping and Domain test as the int overload. Each covered pixel is instead written
        /// as four bytes R, G, B, A into its row of the jagged byte surface.
        /// </summary>
        internal static void OrderDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix pixelToDomain = GetPixelToDomainMatrix(shading, matrix);
            if (pixelToDomain == null)
                return;

            var cosShadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosShadingDomain.Length < 4)
                return;

            double xMin = cosShadingDomain.GetElementAsNumber(0);
            double xMax = cosShadingDomain.GetElementAsNumber(1);
            double yMin = cosShadingDomain.GetElementAsNumber(2);
            double yMax = cosShadingDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            var point = new double[2];
            double[] color;
            var rgba = new byte[4];
            rgba[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    pixelToDomain.TransformPoint(ref x, ref y);

                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                        // Each pixel occupies four bytes, so column j starts at byte j * 4. All
                        // four rgba bytes, including the alpha set before the loop, are copied.
                        Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);
                    }
                }
        }

        /// <summary>
        /// Paints a two-point gradient on a jagged int surface. Each pixel is projected onto the
        /// axis from (x0, y0) to (x1, y1), and the projection picks one of 256 precomputed colours.
        /// Pixels projecting before the start or past the end are painted with the end colour only
        /// when the matching Extend flag is set; otherwise they are skipped.
        /// </summary>
        internal static void SelectSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var cosshadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold at least four numbers, x0, y0, x1, y1; otherwise the surface is
            // left untouched.
            if (cosshadingCoords == null || cosshadingCoords.Length < 4)
                return;

            double x0 = cosshadingCoords.GetElementAsNumber(0);
            double y0 = cosshadingCoords.GetElementAsNumber(1);
            double x1 = cosshadingCoords.GetElementAsNumber(2);
            double y1 = cosshadingCoords.GetElementAsNumber(3);

            // The parameter range defaults to 0..1. A Domain entry with at least two numbers
            // replaces it, and any numbers after the first two are ignored.
            double t0 = 0;
            double t1 = 1.0;
            var cosshadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosshadingDomain != null)
                if (cosshadingDomain.Length > 1)
                {
                    t0 = cosshadingDomain.GetElementAsNumber(0);
                    t1 = cosshadingDomain.GetElementAsNumber(1);
                }
            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared axis length, used so that the projection below needs no square root. The
            // axis from (0, 0) to (100, 0) gives 10000.
            double lengthSquared = dx * dx + dy * dy;

            // The inverse takes device pixels back to shading space, where Coords is expressed.
            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // For int pixels the bytes run blue, green, red, alpha. Copied as raw bytes onto a
            // little-endian int, they form the same 0xAARRGGBB value that OrderDockingPane builds
            // by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            var input = new double[1];
            double[] color;
            var palette = new byte[StubSettings.lastFont * 4];
            var rgb = new byte[3];
            for (int i = 0; i < StubSettings.lastFont; i++)
            {
                // Entry i samples the function at t0 + (t1 - t0) * i / 256. With Domain [0 1],
                // entry 0 is 0, entry 128 is 0.5 and entry 255 is 255/256, so the end value t1
                // itself is never sampled.
                input[0] = (t1 - t0) * i / (double)256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }

            // Every pixel costs only a transform, a dot product and a four-byte copy; the colour
            // function is not called here.
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Projects the pixel onto the axis as a fraction s of its length and scales it
                    // by 255. For axis (0, 0) to (100, 0), a point mapping to (50, 0) gives s =
                    // 0.5 and index (int)127.5 = 127. The int cast truncates toward zero, so s
                    // between -1/255 and 0 still yields index 0.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    // Indexes below 0 lie before the start point and 256 or more lie past the end.
                    // Without the matching Extend flag the pixel is skipped; with it, the pixel is
                    // clamped to the first or last palette entry.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }
                    else if (index >= StubSettings.lastFont)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    // Copies the four palette bytes for this index into the pixel's four bytes in
                    // row i.
                    Buffer.BlockCopy(palette, index * 4, bitmap[i], j * 4, 4);
                }
        }

        /// <summary>
        /// Same axial gradient as the int overload. The palette is built in R, G, B, A byte order
        /// so each entry can be copied unchanged into the byte surface.
        /// </summary>
        internal static void SelectSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var cosshadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosshadingCoords == null || cosshadingCoords.Length < 4)
                return;

            double x0 = cosshadingCoords.GetElementAsNumber(0);
            double y0 = cosshadingCoords.GetElementAsNumber(1);
            double x1 = cosshadingCoords.GetElementAsNumber(2);
            double y1 = cosshadingCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1.0;
            var cosshadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosshadingDomain != null)
                if (cosshadingDomain.Length > 1)
                {
                    t0 = cosshadingDomain.GetElementAsNumber(0);
                    t1 = cosshadingDomain.GetElementAsNumber(1);
                }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Byte surfaces store red first and alpha last, unlike the blue-first order used for
            // int surfaces.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;
            var input = new double[1];
            double[] color;
            var palette = new byte[StubSettings.lastFont * 4];
            var rgb = new byte[3];
            for (int i = 0; i < StubSettings.lastFont; i++)
            {
                input[0] = (t1 - t0) * i / (double)256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Same projection as the int overload. With s = 1 exactly, the index is 255
                    // and is painted without Extend, because only 256 and above count as past the
                    // end.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }
                    else if (index >= StubSettings.lastFont)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }
                    // Each palette entry and each pixel are four bytes, so both offsets are
                    // multiples of 4.
                    Buffer.BlockCopy(palette, index * 4, bitmap[i], j * 4, 4);
                }
        }

        /// <summary>
        /// Paints a two-circle gradient on a jagged int surface. For each pixel it solves for the
        /// parameter t at which the interpolated circle, centre c0 + t(c1 - c0) and radius r0 +
        /// t(r1 - r0), passes through the pixel, then looks the colour up in a 256-entry palette.
        /// Pixels with no such circle, or only circles of negative radius, are skipped.
        /// </summary>
        internal static void DisconnectMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var cosshadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold six numbers in the order x0, y0, r0, x1, y1, r1; with fewer,
            // nothing is painted.
            if (cosshadingCoords == null || cosshadingCoords.Length < 6)
                return;

            double x0 = cosshadingCoords.GetElementAsNumber(0);
            double y0 = cosshadingCoords.GetElementAsNumber(1);
            double r0 = cosshadingCoords.GetElementAsNumber(2);
            double x1 = cosshadingCoords.GetElementAsNumber(3);
            double y1 = cosshadingCoords.GetElementAsNumber(4);
            double r1 = cosshadingCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1.0;
            var cosshadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosshadingDomain != null)
                if (cosshadingDomain.Length > 1)
                {
                    t0 = cosshadingDomain.GetElementAsNumber(0);
                    t1 = cosshadingDomain.GetElementAsNumber(1);
                }

            // Leading coefficient of the quadratic in t: the squared centre distance minus the
            // squared radius change. It is zero when the radius changes exactly as fast as the
            // centre moves, and then the equation becomes linear.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Marks the case where the end circle lies inside the start circle: r0 > r1, and the
            // centre distance, truncated to an int, is less than r0 - r1. In that case root
            // selection below prefers the smaller t.
            bool innerCircle = false;
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    innerCircle = true;

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            var input = new double[1];
            double[] color;
            var palette = new byte[StubSettings.lastFont * 4];
            var rgb = new byte[3];
            for (int i = 0; i < StubSettings.lastFont; i++)
            {
                input[0] = (t1 - t0) * i / (double)256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Remaining coefficients of a*t^2 + b*t + c = 0, from expanding |p - c(t)|^2 =
                    // r(t)^2 for the mapped pixel p.
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    // Linear case: b*t + c = 0. This path does not apply the negative-radius check
                    // used in the quadratic branch.
                    if (quadA == 0)
                        t = -c / b;
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through this
                        // pixel, so it keeps its old value.
                        double det = b * b - 4 * quadA * c;
                        if (det < 0)
                            continue;

                        double detSqrt = Math.Sqrt(det);

                        double negT, posT;
                        // Dividing by a negative 2 * quadA swaps which formula gives the larger
                        // root. The branches are arranged so that posT is always the larger root
                        // and negT the smaller.
                        if (quadA > 0)
                        {
                            negT = (-b - detSqrt) / (2 * quadA);
                            posT = (-b + detSqrt) / (2 * quadA);
                        }
                        else
                        {
                            posT = (-b - detSqrt) / (2 * quadA);
                            negT = (-b + detSqrt) / (2 * quadA);
                        }

                        // In the nested case the smaller root is used when it is non-negative or
                        // Extend[0] allows values before the start. Otherwise the larger root is
                        // preferred when it is at most 1 or Extend[1] allows values past the end.
                        // The remaining root is the fallback.
                        if (innerCircle)
                            if (negT >= 0 || shading.Extend[0])
                                t = negT;
                            else
                                t = posT;
                        else
                            if (posT <= 1 || shading.Extend[1])
                            t = posT;
                        else
                            t = negT;

                        // A circle with negative radius cannot contain the pixel, so that t is
                        // rejected. For example, r0 = 0, r1 = 10 and t = -0.5 give radius -5.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // Worked case: concentric circles at (0, 0) with r0 = 0 and r1 = 10 give quadA
                    // = -100. The pixel (5, 0) gives b = 0 and c = 25, so det = 10000, posT = 0.5
                    // and negT = -0.5. The chosen t is 0.5, giving index 127.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }

                    // A separate if rather than else, but an index reset to 0 above cannot also
                    // reach 256, so at most one clamp applies per pixel.
                    if (index >= StubSettings.lastFont)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    Buffer.BlockCopy(palette, index * 4, bitmap[i], j * 4, 4);
                }
        }

        /// <summary>
        /// Same radial solve as the int overload, writing R, G, B, A palette entries into the
        /// jagged byte surface.
        /// </summary>
        internal static void DisconnectMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var cosshadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosshadingCoords == null || cosshadingCoords.Length < 6)
                return;

            double x0 = cosshadingCoords.GetElementAsNumber(0);
            double y0 = cosshadingCoords.GetElementAsNumber(1);
            double r0 = cosshadingCoords.GetElementAsNumber(2);
            double x1 = cosshadingCoords.GetElementAsNumber(3);
            double y1 = cosshadingCoords.GetElementAsNumber(4);
            double r1 = cosshadingCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1.0;
            var cosshadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosshadingDomain != null)
                if (cosshadingDomain.Length > 1)
                {
                    t0 = cosshadingDomain.GetElementAsNumber(0);
                    t1 = cosshadingDomain.GetElementAsNumber(1);
                }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool innerCircle = false;
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    innerCircle = true;

            // Red-first order, so a palette entry copies straight into the byte surface without
            // reordering.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            var input = new double[1];
            double[] color;
            var palette = new byte[StubSettings.lastFont * 4];
            var rgb = new byte[3];
            for (int i = 0; i < StubSettings.lastFont; i++)
            {
                input[0] = (t1 - t0) * i / (double)256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Coefficients are recomputed for every pixel; only quadA and the palette are
                    // shared across pixels.
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    if (quadA == 0)
                        t = -c / b;
                    else
                    {
                        double det = b * b - 4 * quadA * c;
                        if (det < 0)
                            continue;

                        double detSqrt = Math.Sqrt(det);

                        double negT, posT;
                        if (quadA > 0)
                        {
                            negT = (-b - detSqrt) / (2 * quadA);
                            posT = (-b + detSqrt) / (2 * quadA);
                        }
                        else
                        {
                            posT = (-b - detSqrt) / (2 * quadA);
                            negT = (-b + detSqrt) / (2 * quadA);
                        }

                        // Same root choice as the int overload; Extend flags both pick the root
                        // here and later decide whether an out-of-range index is clamped or
                        // skipped.
                        if (innerCircle)
                            if (negT >= 0 || shading.Extend[0])
                                t = negT;
                            else
                                t = posT;
                        else
                            if (posT <= 1 || shading.Extend[1])
                            t = posT;
                        else
                            t = negT;

                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }

                    if (index >= StubSettings.lastFont)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    Buffer.BlockCopy(palette, index * 4, bitmap[i], j * 4, 4);
                }
        }

        /// <summary>
        /// Paints a triangle mesh read vertex by vertex from a NodeService. Each record carries a
        /// flag that decides how the new vertex combines with the previous triangle. Every record
        /// read in the loop produces one FillTriangle call on the jagged int surface.
        /// </summary>
        internal static void GenerateToolbar(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var reader = new NodeService();
            // When the reader cannot be set up for this shading, the surface is left untouched.
            if (!reader.IncreaseSelection(shading))
                return;

            // Three live vertex slots: the current triangle. Slots are replaced by reference as
            // records arrive, so slot contents can move between positions.
            var vertices = new ServerQueue[] { new ServerQueue(), new ServerQueue(), new ServerQueue() };

            // Reads until reader.OrderEditor turns true; there is no other exit from the loop.
            while (!reader.OrderEditor)
            {
                var vertex = new ServerQueue();

                // The return value is compared with PatchCode values to choose how the triangle is
                // formed.
                int flag = reader.DisposeSymbol(vertex, matrix, conversionMode);

                // Starts a new triangle: the vertex just read becomes slot 0, and two more records
                // are read straight into the existing objects in slots 1 and 2. Their flags are
                // not examined.
                if (flag == (int)PatchCode.StartReading)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                        reader.DisposeSymbol(vertices[i], matrix, conversionMode);
                }
                else if (flag == (int)PatchCode.ContinueOpen)
                {
                    // Drops the oldest vertex and appends the new one, so the new triangle shares
                    // the previous triangle's last edge. For example, triangle (A, B, C) followed
                    // by D gives (B, C, D).
                    vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                else
                {
                    // Keeps slot 0 and replaces the middle vertex, so the new triangle shares its
                    // first vertex with the previous one. For example, triangle (A, B, C) followed
                    // by D gives (A, C, D).
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // Fills the triangle formed by this record. After a start record this is the first
                // triangle of the new run.
                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Same vertex handling as the int overload, filling into the jagged byte surface.
        /// </summary>
        internal static void GenerateToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var reader = new NodeService();
            if (!reader.IncreaseSelection(shading))
                return;

            var vertices = new ServerQueue[] { new ServerQueue(), new ServerQueue(), new ServerQueue() };

            while (!reader.OrderEditor)
            {
                var vertex = new ServerQueue();

                int flag = reader.DisposeSymbol(vertex, matrix, conversionMode);

                if (flag == (int)PatchCode.StartReading)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                        reader.DisposeSymbol(vertices[i], matrix, conversionMode);
                }
                else if (flag == (int)PatchCode.ContinueOpen)
                {
                    vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                else
                {
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Paints a lattice mesh on a jagged int surface. Rows of verticesPerRow vertices are read
        /// one at a time into a two-row buffer. Each pair of neighbouring rows is split into 2 *
        /// (verticesPerRow - 1) triangles. Drawing stops at the first row that cannot be read.
        /// </summary>
        internal static void FindTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Read as a number and truncated to int. With fewer than two vertices per row, no cell
            // can be formed, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            var reader = new NodeService();
            if (!reader.IncreaseSelection(shading))
                return;

            // Reads the first row. A null result means that even the first row could not be read.
            var rows = ReadFirstRows(reader, verticesPerRow, matrix, conversionMode);
            if (rows == null)
                return;

            // Tells which half of the buffer, 0 or 1, holds the row already read.
            int currentRow = 0;
            while (true)
            {
                // For example, with verticesPerRow = 3 the first pass uses current slots 0..2 and
                // next slots 3..5. The second pass swaps them, so the new row overwrites the
                // oldest one.
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;

                // Fills the other half with the next row in place. A failed read is the only way
                // out of the loop, and any row read before it has already been drawn.
                if (!reader.UpdateTemplate(rows, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;

                var vertices = new ServerQueue[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Cell i between columns i - 1 and i is cut along the diagonal from current[i]
                    // to next[i - 1]. With verticesPerRow = 3 and i = 1, this triangle uses slots
                    // 1, 3 and 0.
                    vertices[0] = rows[currentOffset + i];
                    vertices[1] = rows[nextOffset + i - 1];
                    vertices[2] = rows[currentOffset + i - 1];
                    FillTriangle(surface, alpha, vertices);

                    // Reuses the same array, keeping the diagonal and swapping the third vertex,
                    // so the second triangle is (current[i], next[i - 1], next[i]), slots 1, 3 and
                    // 4 in the example.
                    vertices[2] = rows[nextOffset + i];
                    FillTriangle(surface, alpha, vertices);
                }

                // The row just read becomes the current row, and the older half is the one
                // overwritten next.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Same lattice walk as the int overload, filling into the jagged byte surface.
        /// </summary>
        internal static void FindTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            var reader = new NodeService();
            if (!reader.IncreaseSelection(shading))
                return;

            var rows = ReadFirstRows(reader, verticesPerRow, matrix, conversionMode);
            if (rows == null)
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.UpdateTemplate(rows, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;

                var vertices = new ServerQueue[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = rows[currentOffset + i];
                    vertices[1] = rows[nextOffset + i - 1];
                    vertices[2] = rows[currentOffset + i - 1];
                    FillTriangle(surface, alpha, vertices);

                    vertices[2] = rows[nextOffset + i];
                    FillTriangle(surface, alpha, vertices);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills one triangle on a jagged int surface. For each scanline it finds where the edges
        /// cross, interpolates the colour at both crossings, and steps the colour linearly across
        /// the span between them. Vertex x comes from lastFont, y from lastPath, and red, green and
        /// blue from wrapperCount, propStoreHeader and handlerHandle, on a 0..1 scale.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ServerQueue[] vertices)
        {
            // Finds the vertical extent of the triangle from the vertices' y values.
            double top = vertices[0].lastPath;
            double bottom = vertices[0].lastPath;

            for (int i = 1; i < 3; i++)
            {
                if (top > vertices[i].lastPath)
                    top = vertices[i].lastPath;
                if (bottom < vertices[i].lastPath)
                    bottom = vertices[i].lastPath;
            }

            // A triangle with no height covers no scanline and is skipped.
            if (top == bottom)
                return;

            // Widens the extent to whole rows. For example, top 2.3 and bottom 7.6 give rows 2
            // through 8, with the top clamped to row 0.
            int y1 = (int)Math.Floor(top);
            int y2 = (int)Math.Ceiling(bottom);
            if (y1 < 0) y1 = 0;

            int width = surface.Width;
            int height = surface.Height;

            var pixel = new byte[4];
            var edgeX = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];

            // Blue-first byte order, so copying the four bytes onto an int gives a 0xAARRGGBB
            // pixel on little-endian hardware.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] buffer = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;
            // Keeps the last row inside the surface. A triangle lying entirely below the surface
            // leaves y1 above y2, so the loop does not run.
            if (y2 >= height)
                y2 = height - 1;

            for (int y = y1; y <= y2; y++)
            {
                int numPoints = 0;

                // Tests each of the three edges, vertex i to vertex i + 1 with wraparound. Hits
                // are packed into the first free slots of edgeX and the colour arrays.
                for (int i = 0; i < 3; i++)
                {
                    ServerQueue v0 = vertices[i];
                    ServerQueue v1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(y, v0.lastFont, v0.lastPath, v1.lastFont, v1.lastPath, ref edgeX[numPoints]))
                    {
                        // Each colour component is interpolated along the edge by the same
                        // fraction as x. Halfway down an edge from red 0 to red 1, the crossing
                        // gets red 0.5.
                        reds[numPoints] = v0.wrapperCount + (v1.wrapperCount - v0.wrapperCount) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        greens[numPoints] = v0.propStoreHeader + (v1.propStoreHeader - v0.propStoreHeader) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        blues[numPoints] = v0.handlerHandle + (v1.handlerHandle - v0.handlerHandle) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        numPoints += 1;
                    }
                }

                // Only a scanline with exactly two crossings is filled; a row with any other count
                // is left as it is.
                if (numPoints == 2)
                {
                    int x1, x2, i1, i2;
                    // Puts the smaller crossing on the left. x1 is rounded down and x2 rounded up,
                    // so for crossings 3.2 and 7.8 the span covers pixels 3 through 7.
                    if (edgeX[0] < edgeX[1])
                    {
                        x1 = (int)Math.Floor(edgeX[0]);
                        x2 = (int)Math.Ceiling(edgeX[1]);
                        i1 = 0;
                        i2 = 1;
                    }
                    else
                    {
                        x1 = (int)Math.Floor(edgeX[1]);
                        x2 = (int)Math.Ceiling(edgeX[0]);
                        i1 = 1;
                        i2 = 0;
                    }

                    // Clamps the span to the surface. The unclamped x1 and x2 are still used for
                    // the colour step, so clipping does not change the gradient.
                    int xLeft = x1;
                    int xRight = x2;
                    if (xLeft < 0) xLeft = 0;
                    if (xRight > width) xRight = width;

                    // Per-pixel colour step across the unclamped span. When x1 equals x2 the steps
                    // are not finite, but the loop below then runs zero times.
                    double denominator = (x2 - x1);
                    double deltaC = (reds[i2] - reds[i1]) / denominator;
                    double deltaN = (greens[i2] - greens[i1]) / denominator;
                    double deltaP = (blues[i2] - blues[i1]) / denominator;

                    // Advances the starting colour past any clipped columns. For example, x1 = -5
                    // with xLeft = 0 starts five steps in.
                    double cCur = reds[i1] + (xLeft - x1) * deltaC;
                    double nCur = greens[i1] + (xLeft - x1) * deltaN;
                    double pCur = blues[i1] + (xLeft - x1) * deltaP;

                    // Half-open span: xRight itself is not written, so xRight equal to width stays
                    // within the row.
                    for (int x = xLeft; x < xRight; x++)
                    {
                        cCur += deltaC;
                        nCur += deltaN;
                        pCur += deltaP;

                        // Scales 0..1 to a byte and rounds to the nearest value: 0.5 gives 127.5 +
                        // 0.5 = 128.
                        pixel[redIndex] = (byte)(cCur * 255 + 0.5);
                        pixel[greenIndex] = (byte)(nCur * 255 + 0.5);
                        pixel[blueIndex] = (byte)(pCur * 255 + 0.5);

                        // The pixel's four bytes start at byte x * 4 of row y.
                        Buffer.BlockCopy(pixel, 0, buffer[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same scanline fill as the int overload, writing R, G, B, A bytes into the jagged byte
        /// surface.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ServerQueue[] vertices)
        {
            double top = vertices[0].lastPath;
            double bottom = vertices[0].lastPath;

            for (int i = 1; i < 3; i++)
            {
                if (top > vertices[i].lastPath)
                    top = vertices[i].lastPath;
                if (bottom < vertices[i].lastPath)
                    bottom = vertices[i].lastPath;
            }

            if (top == bottom)
                return;

            int y1 = (int)Math.Floor(top);
            int y2 = (int)Math.Ceiling(bottom);
            if (y1 < 0) y1 = 0;

            int width = surface.Width;
            int height = surface.Height;

            var pixel = new byte[4];
            var edgeX = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];

            // Red-first order matches the byte surface layout, unlike the blue-first order of the
            // int overload.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] buffer = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;
            if (y2 >= height)
                y2 = height - 1;

            for (int y = y1; y <= y2; y++)
            {
                int numPoints = 0;

                for (int i = 0; i < 3; i++)
                {
                    ServerQueue v0 = vertices[i];
                    ServerQueue v1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(y, v0.lastFont, v0.lastPath, v1.lastFont, v1.lastPath, ref edgeX[numPoints]))
                    {
                        reds[numPoints] = v0.wrapperCount + (v1.wrapperCount - v0.wrapperCount) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        greens[numPoints] = v0.propStoreHeader + (v1.propStoreHeader - v0.propStoreHeader) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        blues[numPoints] = v0.handlerHandle + (v1.handlerHandle - v0.handlerHandle) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        numPoints += 1;
                    }
                }

                if (numPoints == 2)
                {
                    int x1, x2, i1, i2;
                    if (edgeX[0] < edgeX[1])
                    {
                        x1 = (int)Math.Floor(edgeX[0]);
                        x2 = (int)Math.Ceiling(edgeX[1]);
                        i1 = 0;
                        i2 = 1;
                    }
                    else
                    {
                        x1 = (int)Math.Floor(edgeX[1]);
                        x2 = (int)Math.Ceiling(edgeX[0]);
                        i1 = 1;
                        i2 = 0;
                    }

                    int xLeft = x1;
                    int xRight = x2;
                    if (xLeft < 0) xLeft = 0;
                    if (xRight > width) xRight = width;

                    double denominator = (x2 - x1);
                    double deltaC = (reds[i2] - reds[i1]) / denominator;
                    double deltaN = (greens[i2] - greens[i1]) / denominator;
                    double deltaP = (blues[i2] - blues[i1]) / denominator;

                    double cCur = reds[i1] + (xLeft - x1) * deltaC;
                    double nCur = greens[i1] + (xLeft - x1) * deltaN;
                    double pCur = blues[i1] + (xLeft - x1) * deltaP;

                    for (int x = xLeft; x < xRight; x++)
                    {
                        cCur += deltaC;
                        nCur += deltaN;
                        pCur += deltaP;

                        pixel[redIndex] = (byte)(cCur * 255 + 0.5);
                        pixel[greenIndex] = (byte)(nCur * 255 + 0.5);
                        pixel[blueIndex] = (byte)(pCur * 255 + 0.5);

                        // Four bytes per pixel, so column x starts at byte x * 4 of row y.
                        Buffer.BlockCopy(pixel, 0, buffer[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based painting for a flat surface. Whether the bitmap holds ints or bytes is
        /// decided by run-time type tests, and a surface that is neither kind is left untouched.
        /// Pixels are addressed row-major in one array, at i * width + j.
        /// </summary>
        internal static void OrderDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix pixelToDomain = GetPixelToDomainMatrix(shading, matrix);
            if (pixelToDomain == null)
                return;

            var cosShadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosShadingDomain.Length < 4)
                return;

            double xMin = cosShadingDomain.GetElementAsNumber(0);
            double xMax = cosShadingDomain.GetElementAsNumber(1);
            double yMin = cosShadingDomain.GetElementAsNumber(2);
            double yMax = cosShadingDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            var point = new double[2];
            double[] color;
            var rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // The int form is checked first, so a surface matching both tests is treated as an int
            // surface.
            var bitmapInt = surface as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                int[] bitmap = bitmapInt.Bitmap;
                for (int i = 0; i < height; i++)
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        pixelToDomain.TransformPoint(ref x, ref y);

                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            point[0] = x;
                            point[1] = y;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                            // Row-major index: for width 100, pixel (j = 3, i = 2) lands at
                            // element 203.
                            bitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
            }
            else
            {
                // Only reached when the surface is not an int surface.
                var bitmapByte = surface as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    byte[] bitmap = bitmapByte.Bitmap;
                    for (int i = 0; i < height; i++)
                        for (int j = 0; j < width; j++)
                        {
                            double x = j;
                            double y = i;
                            pixelToDomain.TransformPoint(ref x, ref y);

                            if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                            {
                                point[0] = x;
                                point[1] = y;
                                color = shading.CalculateColor(point);
                                shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                                // Byte offset of the pixel is its row-major index times 4: (2 *
                                // 100 + 3) * 4 = 812 for the example above.
                                Buffer.BlockCopy(rgba, 0, bitmap, (i * width + j) * 4, 4);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Axial gradient for a flat surface. The palette byte order follows the surface kind found
        /// at run time. A surface of neither kind leaves bitmap null, and the palette and pixel
        /// loops are skipped.
        /// </summary>
        internal static void SelectSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var cosshadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosshadingCoords == null || cosshadingCoords.Length < 4)
                return;

            double x0 = cosshadingCoords.GetElementAsNumber(0);
            double y0 = cosshadingCoords.GetElementAsNumber(1);
            double x1 = cosshadingCoords.GetElementAsNumber(2);
            double y1 = cosshadingCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1.0;
            var cosshadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosshadingDomain != null)
                if (cosshadingDomain.Length > 1)
                {
                    t0 = cosshadingDomain.GetElementAsNumber(0);
                    t1 = cosshadingDomain.GetElementAsNumber(1);
                }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Typed as Array so one Buffer.BlockCopy call serves both the int and the byte bitmap.
            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // Int surfaces get blue-first byte order, and byte surfaces red-first, matching the
            // jagged overloads.
            var bitmapInt = surface as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                bitmap = bitmapInt.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var bitmapByte = surface as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = bitmapByte.Bitmap;
                }
            }
            // The palette is built only once a writable bitmap has been found.
            if (bitmap != null)
            {
                var input = new double[1];
                double[] color;
                var palette = new byte[StubSettings.lastFont * 4];
                var rgb = new byte[3];
                for (int i = 0; i < StubSettings.lastFont; i++)
                {
                    input[0] = (t1 - t0) * i / (double)256 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    palette[4 * i + alphaIndex] = (byte)alpha;
                    palette[4 * i + redIndex] = rgb[0];
                    palette[4 * i + greenIndex] = rgb[1];
                    palette[4 * i + blueIndex] = rgb[2];
                }

                for (int i = 0; i < height; i++)
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            index = 0;
                        }
                        else if (index >= StubSettings.lastFont)
                        {
                            if (!shading.Extend[1])
                                continue;

                            index = 255;
                        }

                        // Buffer.BlockCopy counts in bytes for both array kinds, so (i * width +
                        // j) * 4 addresses the same pixel in an int array as in a byte array.
                        Buffer.BlockCopy(palette, index * 4, bitmap, (i * width + j) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Radial gradient for a flat surface. The root solving and Extend handling match the
        /// jagged overloads, with the bitmap and byte order chosen at run time. A surface of
        /// neither kind is left untouched.
        /// </summary>
        internal static void DisconnectMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var cosshadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosshadingCoords == null || cosshadingCoords.Length < 6)
                return;

            double x0 = cosshadingCoords.GetElementAsNumber(0);
            double y0 = cosshadingCoords.GetElementAsNumber(1);
            double r0 = cosshadingCoords.GetElementAsNumber(2);
            double x1 = cosshadingCoords.GetElementAsNumber(3);
            double y1 = cosshadingCoords.GetElementAsNumber(4);
            double r1 = cosshadingCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1.0;
            var cosshadingDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosshadingDomain != null)
                if (cosshadingDomain.Length > 1)
                {
                    t0 = cosshadingDomain.GetElementAsNumber(0);
                    t1 = cosshadingDomain.GetElementAsNumber(1);
                }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool innerCircle = false;
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    innerCircle = true;

            // Stays null unless one of the two surface kinds matches, in which case the pixel loop
            // is skipped.
            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var bitmapInt = surface as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                bitmap = bitmapInt.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var bitmapByte = surface as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = bitmapByte.Bitmap;
                }
            }
            if (bitmap != null)
            {
                var input = new double[1];
                double[] color;
                var palette = new byte[StubSettings.lastFont * 4];
                var rgb = new byte[3];
                for (int i = 0; i < StubSettings.lastFont; i++)
                {
                    input[0] = (t1 - t0) * i / (double)256 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    palette[4 * i + alphaIndex] = (byte)alpha;
                    palette[4 * i + redIndex] = rgb[0];
                    palette[4 * i + greenIndex] = rgb[1];
                    palette[4 * i + blueIndex] = rgb[2];
                }

                for (int i = 0; i < height; i++)
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        // Same per-pixel quadratic as the jagged overloads, in shading space after
                        // the inverse transform.
                        double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double t;
                        if (quadA == 0)
                            t = -c / b;
                        else
                        {
                            double det = b * b - 4 * quadA * c;
                            if (det < 0)
                                continue;

                            double detSqrt = Math.Sqrt(det);

                            double negT, posT;
                            if (quadA > 0)
                            {
                                negT = (-b - detSqrt) / (2 * quadA);
                                posT = (-b + detSqrt) / (2 * quadA);
                            }
                            else
                            {
                                posT = (-b - detSqrt) / (2 * quadA);
                                negT = (-b + detSqrt) / (2 * quadA);
                            }

                            // The nested-circle case prefers the smaller root and every other case
                            // prefers the larger, each falling back to the other root when the
                            // Extend flags rule the preferred one out.
                            if (innerCircle)
                                if (negT >= 0 || shading.Extend[0])
                                    t = negT;
                                else
                                    t = posT;
                            else
                                if (posT <= 1 || shading.Extend[1])
                                t = posT;
                            else
                                t = negT;

                            if (r0 + t * (r1 - r0) < 0)
                                continue;
                        }

                        int index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            index = 0;
                        }

                        if (index >= StubSettings.lastFont)
                        {
                            if (!shading.Extend[1])
                                continue;

                            index = 255;
                        }

                        // Same byte-offset addressing as the flat axial overload; one copy writes
                        // the four palette bytes into either bitmap kind.
                        Buffer.BlockCopy(palette, index * 4, bitmap, (i * width + j) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Triangle-mesh reading for a flat surface; each triangle goes to the flat FillTriangle,
        /// which picks the bitmap kind.
        /// </summary>
        internal static void GenerateToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            var reader = new NodeService();
            if (!reader.IncreaseSelection(shading))
                return;

            var vertices = new ServerQueue[] { new ServerQueue(), new ServerQueue(), new ServerQueue() };

            while (!reader.OrderEditor)
            {
                var vertex = new ServerQueue();

                int flag = reader.DisposeSymbol(vertex, matrix, conversionMode);

                if (flag == (int)PatchCode.StartReading)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                        reader.DisposeSymbol(vertices[i], matrix, conversionMode);
                }
                else if (flag == (int)PatchCode.ContinueOpen)
                {
                    vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                else
                {
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Lattice-mesh reading for a flat surface, identical in row handling to the jagged
        /// overloads.
        /// </summary>
        internal static void FindTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            var reader = new NodeService();
            if (!reader.IncreaseSelection(shading))
                return;

            var rows = ReadFirstRows(reader, verticesPerRow, matrix, conversionMode);
            if (rows == null)
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.UpdateTemplate(rows, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;

                var vertices = new ServerQueue[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = rows[currentOffset + i];
                    vertices[1] = rows[nextOffset + i - 1];
                    vertices[2] = rows[currentOffset + i - 1];
                    FillTriangle(surface, alpha, vertices);

                    vertices[2] = rows[nextOffset + i];
                    FillTriangle(surface, alpha, vertices);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scanline triangle fill for a flat surface. The bitmap and byte order are found by
        /// run-time type tests on every call, and each pixel is written at row-major index y *
        /// width + x.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ServerQueue[] vertices)
        {
            double top = vertices[0].lastPath;
            double bottom = vertices[0].lastPath;

            for (int i = 1; i < 3; i++)
            {
                if (top > vertices[i].lastPath)
                    top = vertices[i].lastPath;
                if (bottom < vertices[i].lastPath)
                    bottom = vertices[i].lastPath;
            }

            if (top == bottom)
                return;

            int y1 = (int)Math.Floor(top);
            int y2 = (int)Math.Ceiling(bottom);
            if (y1 < 0) y1 = 0;
            // Also clamps the bottom row to 0, so a triangle lying entirely above the surface
            // scans only row 0, where its edges give no crossings.
            if (y2 < 0) y2 = 0;

            int width = surface.Width;
            int height = surface.Height;

            var pixel = new byte[4];
            var edgeX = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];

            // Holds either the int or the byte bitmap, so one BlockCopy serves both below.
            Array buffer = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var bitmapInt = surface as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                buffer = bitmapInt.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var bitmapByte = surface as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    buffer = bitmapByte.Bitmap;
                }
            }

            // Alpha goes into whichever slot the surface kind assigned to it: byte 3 in both
            // layouts.
            pixel[alphaIndex] = (byte)alpha;
            if (y2 >= height)
                y2 = height - 1;

            for (int y = y1; y <= y2; y++)
            {
                int numPoints = 0;

                for (int i = 0; i < 3; i++)
                {
                    ServerQueue v0 = vertices[i];
                    ServerQueue v1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(y, v0.lastFont, v0.lastPath, v1.lastFont, v1.lastPath, ref edgeX[numPoints]))
                    {
                        reds[numPoints] = v0.wrapperCount + (v1.wrapperCount - v0.wrapperCount) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        greens[numPoints] = v0.propStoreHeader + (v1.propStoreHeader - v0.propStoreHeader) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        blues[numPoints] = v0.handlerHandle + (v1.handlerHandle - v0.handlerHandle) * (y - v0.lastPath) / (v1.lastPath - v0.lastPath);
                        numPoints += 1;
                    }
                }

                if (numPoints == 2)
                {
                    int x1, x2, i1, i2;
                    if (edgeX[0] < edgeX[1])
                    {
                        x1 = (int)Math.Floor(edgeX[0]);
                        x2 = (int)Math.Ceiling(edgeX[1]);
                        i1 = 0;
                        i2 = 1;
                    }
                    else
                    {
                        x1 = (int)Math.Floor(edgeX[1]);
                        x2 = (int)Math.Ceiling(edgeX[0]);
                        i1 = 1;
                        i2 = 0;
                    }

                    int xLeft = x1;
                    int xRight = x2;
                    if (xLeft < 0) xLeft = 0;
                    if (xRight > width) xRight = width;

                    double denominator = (x2 - x1);
                    double deltaC = (reds[i2] - reds[i1]) / denominator;
                    double deltaN = (greens[i2] - greens[i1]) / denominator;
                    double deltaP = (blues[i2] - blues[i1]) / denominator;

                    double cCur = reds[i1] + (xLeft - x1) * deltaC;
                    double nCur = greens[i1] + (xLeft - x1) * deltaN;
                    double pCur = blues[i1] + (xLeft - x1) * deltaP;

                    for (int x = xLeft; x < xRight; x++)
                    {
                        cCur += deltaC;
                        nCur += deltaN;
                        pCur += deltaP;

                        pixel[redIndex] = (byte)(cCur * 255 + 0.5);
                        pixel[greenIndex] = (byte)(nCur * 255 + 0.5);
                        pixel[blueIndex] = (byte)(pCur * 255 + 0.5);

                        // Row-major byte offset. For width 100, pixel (x = 3, y = 2) starts at
                        // byte (200 + 3) * 4 = 812.
                        Buffer.BlockCopy(pixel, 0, buffer, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
