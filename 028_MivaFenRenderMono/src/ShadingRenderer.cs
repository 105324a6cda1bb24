/*
 * Rasterizes PDF shadings into 32-bit pixel buffers: function-based, axial, radial, free-form
 * triangle mesh and lattice mesh. Each renderer has three overloads: one for strip surfaces whose
 * rows are packed ints, one for strip surfaces whose rows are RGBA bytes, and one for a
 * single-buffer PdfRenderingSurface that is tested at run time for an int or byte bitmap. The
 * smooth renderers visit every device pixel and map it back through the inverted transform. They
 * then pick a color either by evaluating the shading function directly or by reading a 256-entry
 * table built once from it. The mesh renderers pull vertices from a CommandSerializer, assemble
 * triangles and pass each one at once to FillTriangle, which scan-converts it while interpolating
 * three color components. Every written pixel gets the caller's alpha, and pixels outside the
 * shading are left as they were rather than cleared.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds only static routines and no state; callers choose the overload that matches their
    /// surface type.
    /// </summary>
    internal class ShadingRenderer
    {
        /// <summary>
        /// Number of entries in the axial and radial color tables, four bytes each. The lookup maps
        /// parameter t to t*255, so valid indices run 0..255, and an index at or above this size
        /// counts as past the end of the shading.
        /// </summary>
        internal const int ColorTableSize = 256;

        public ShadingRenderer()
        {

        }

        /// <summary>
        /// Builds the matrix that takes device pixel coordinates into the shading's own space by
        /// combining the inverse of the rendering transform with the inverse of the shading
        /// dictionary's optional Matrix entry. The function-based renderers need this because their
        /// Domain is expressed in that space.
        /// </summary>
        private static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            // Kept as is when the dictionary has no Matrix entry or when that entry is not an
            // array.
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // The six numbers are taken in order a b c d e f, so the array needs at least six
                // numeric elements.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Invert is called on a new PdfMatrix built from transform, not on the transform
            // object the caller passed in.
            PdfMatrix result = new PdfMatrix(transform);
            result.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // Multiplies the inverse shading matrix into the inverse device transform; callers use
            // the result to map each device pixel.
            result.Multiply(inverseShadingMatrix, true);
            return result;
        }


        /// <summary>
        /// Finds where the edge from (startX,startY) to (endX,endY) crosses the horizontal line y =
        /// scanY; FillTriangle uses it to find the two ends of each span. It returns false for
        /// horizontal edges and for lines outside the edge's y range, and both endpoints count as
        /// inside. intersectionX is written only on success. Example: edge (0,0)-(10,20) with scanY
        /// 5 gives 0 + 10*5/20 = 2.5.
        /// </summary>
        private static bool GetEdgeIntersection(int scanY, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            // A horizontal edge would make the division below divide by zero, so it reports no
            // crossing; the triangle's other two edges then supply the span.
            if (startY == endY)
                return false;

            // The range test is done for each direction, so an edge may be given top-down or
            // bottom-up.
            if (startY < endY)
            {
                if (scanY < startY || scanY > endY)
                    return false;
            }
            else
            {
                if (scanY < endY || scanY > startY)
                    return false;
            }

            // Moves along the edge by the fraction of its height covered at scanY; the int scanY
            // takes part in double arithmetic.
            intersectionX = startX + (endX - startX) * (scanY - startY) / (endY - startY);
            return true;
        }


        /// <summary>
        /// Paints a function-based shading into a strip surface of packed int rows. Each pixel is
        /// mapped into shading space. If it falls inside Domain, it becomes the two-number input to
        /// CalculateColor; the result is converted to RGB and packed with alpha into the pixel.
        /// This costs one function evaluation per pixel, unlike the table-driven axial and radial
        /// renderers.
        /// </summary>
        internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            PdfMatrix inverseMatrix = GetDeviceToShadingMatrix(shading, transform);
            if (inverseMatrix == null)
                return;

            // Domain must be an array of at least four numbers, xmin xmax ymin ymax; without one
            // nothing is drawn.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            // The input and output buffers are allocated once and reused for every pixel.
            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            // Alpha is the same for the whole shading, so it is stored once in the fourth byte
            // before the loop.
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // The pixel's integer coordinates are mapped as they are, with no half-pixel
                    // offset.
                    double pointX = j;
                    double pointY = i;

                    inverseMatrix.TransformPoint(ref pointX, ref pointY);

                    // Points outside the Domain rectangle leave the destination pixel unchanged;
                    // the bounds themselves count as inside.
                    if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                        continue;

                    input[0] = pointX;
                    input[1] = pointY;

                    // CalculateColor gives components in the shading's color space; ConvertToRgb
                    // then writes red, green and blue starting at index 0 of rgba.
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    // Packs alpha into bits 24-31, red into 16-23, green into 8-15 and blue into
                    // 0-7. Example: alpha 255 with color (255,128,0) gives the bit pattern
                    // 0xFFFF8000.
                    bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the function-based renderer. The mapping and the Domain test are
        /// identical, but each pixel is written as four bytes: red, green, blue, alpha.
        /// </summary>
        internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            PdfMatrix inverseMatrix = GetDeviceToShadingMatrix(shading, transform);
            if (inverseMatrix == null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double pointX = j;
                    double pointY = i;

                    inverseMatrix.TransformPoint(ref pointX, ref pointY);

                    if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                        continue;

                    input[0] = pointX;
                    input[1] = pointY;

                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    // The whole rgba buffer is copied, so the alpha stored before the loop lands
                    // in the fourth byte; j*4 is the byte offset of pixel j within its row.
                    Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading onto packed int rows. A pixel's parameter t is its projection
        /// onto the axis from (x0,y0) to (x1,y1): t = ((p - p0)·d) / |d|², which is 0 at the start
        /// point and 1 at the end. Colors are not evaluated per pixel. Instead, 256 colors sampled
        /// across Domain are converted once into a table, and each pixel copies the entry at t*255.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Coords must hold x0 y0 x1 y1; a missing or shorter array draws nothing.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain defaults to 0..1 when the entry is missing or has fewer than two numbers.
            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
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

            // Squared axis length, the denominator of the projection; it is the same for every
            // pixel, so it is computed once.
            double lengthSquared = dx * dx + dy * dy;

            // Pixels are mapped through the inverse of transform alone; this renderer does not
            // read the dictionary's Matrix entry.
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte positions within one 4-byte table entry. On a little-endian machine the bytes
            // B, G, R, A read as the int alpha<<24 | red<<16 | green<<8 | blue, the same packing
            // the function-based renderer builds with shifts.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] input = new double[1];
            double[] color;

            // Each entry is laid out exactly like a destination pixel, so a lookup is a single
            // 4-byte copy.
            byte[] colorTable = new byte[ColorTableSize * 4];

            byte[] rgb = new byte[3];
            for (int i = 0; i < ColorTableSize; i++)
            {
                // Entry i samples Domain at start + (end - start) * i / 256, so the last entry
                // stops one step short of domainEnd. Example with Domain 0..1: entry 0 is 0, entry
                // 128 is 0.5 and entry 255 is 0.99609375.
                input[0] = (domainEnd - domainStart) * i / ((double)ColorTableSize) + domainStart;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * i + alphaIndex] = (byte)alpha;

                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double pointX = j;
                    double pointY = i;

                    inverseMatrix.TransformPoint(ref pointX, ref pointY);

                    // Scales the projection to the table and truncates toward zero. Example with
                    // axis (0,0)-(100,0): x 50 gives 127.5, so index 127; x 100 gives 255; x 101
                    // gives 257, past the end; x -10 gives -25, before the start. Because of
                    // truncation, a t just below zero (above -1/255) still gives index 0.
                    int colorIndex = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);

                    // Before the start point, the pixel gets the first table color only when
                    // Extend[0] is set; otherwise it is left untouched.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        colorIndex = 0;
                    }
                    else if (colorIndex >= ColorTableSize)
                    {
                        // Past the end, Extend[1] decides between clamping to the last entry and
                        // leaving the pixel untouched.
                        if (!shading.Extend[1])
                            continue;

                        colorIndex = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so j*4 is the start of int element j in
                    // the row, and the four table bytes become that pixel's packed value.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the axial renderer. Only the table layout differs: red, green, blue,
        /// alpha, matching the row's byte order.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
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

            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // R, G, B, A order, the same order the function-based byte renderer writes.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[ColorTableSize * 4];

            byte[] rgb = new byte[3];
            for (int i = 0; i < ColorTableSize; i++)
            {
                // Same 256-step sampling of Domain as the int-row table.
                input[0] = (domainEnd - domainStart) * i / ((double)ColorTableSize) + domainStart;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * i + alphaIndex] = (byte)alpha;

                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double pointX = j;
                    double pointY = i;

                    // As in the int-row variant, only the inverse of transform is used.
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);

                    // Same projection, scale and truncation as the int-row variant, so the same
                    // pixels fall before or past the ends.
                    int colorIndex = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        colorIndex = 0;
                    }
                    else if (colorIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;

                        colorIndex = 255;
                    }

                    // Here j*4 is the byte offset of pixel j, at four bytes per pixel.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading onto packed int rows. For each pixel it solves for t such that
        /// the pixel lies on the circle centered at c0 + t*(c1 - c0) with radius r0 + t*(r1 - r0).
        /// Squaring the distance gives A t² + B t + C = 0 with the coefficients below. Of the two
        /// roots it keeps the circle that is drawn last, subject to the Extend flags, and then
        /// reads a 256-entry color table as the axial renderer does.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0 y0 r0 x1 y1 r1; otherwise nothing is drawn.
            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // A = |c1 - c0|² - (r1 - r0)² does not depend on the pixel, so it is computed once. It
            // is zero when the center distance equals the radius difference, for example centers
            // (0,0) and (3,4) with radii 10 and 5, and the equation then becomes linear.
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // Set when the end circle lies inside the start circle; root selection below then
            // favors the lower root instead of the upper.
            bool endCircleInsideStart = false;

            if (r0 > r1)
            {
                // The center distance is truncated to an int before the comparison. Example:
                // centers (0,0) and (3,4) with radii 10 and 4 give distance 5, and 5 < 6 sets the
                // flag; with radii 10 and 5, 5 < 5 fails.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endCircleInsideStart = true;
                }
            }
            // B, G, R, A entry layout for packed ints, as in the axial int renderer.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[ColorTableSize * 4];

            byte[] rgb = new byte[3];
            for (int i = 0; i < ColorTableSize; i++)
            {
                // Samples Domain in 256 steps with the end excluded, the same as the axial tables.
                input[0] = (domainEnd - domainStart) * i / ((double)ColorTableSize) + domainStart;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double pointX = j;
                    double pointY = i;

                    inverseMatrix.TransformPoint(ref pointX, ref pointY);

                    // Per-pixel coefficients from expanding |p - c(t)|² = r(t)²: B = -2((p -
                    // c0)·(c1 - c0) + r0(r1 - r0)) and C = |p - c0|² - r0².
                    double quadraticB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;

                    double t;

                    if (quadraticA == 0)
                    {
                        // With A zero the equation is B t + C = 0; this path bypasses the
                        // discriminant and negative-radius tests below.
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        // No real root means no circle in the family passes through the pixel, so
                        // it stays untouched.
                        if (discriminant < 0)
                            continue;

                        double root = Math.Sqrt(discriminant);
                        double lowerT;
                        double upperT;

                        // Dividing by 2A swaps the order of the roots when A is negative, so the
                        // branches assign them to keep lowerT ≤ upperT. Example: concentric
                        // circles at the origin with radii 0 and 100, pixel (50,0): A = -10000, B
                        // = 0, C = 2500, discriminant 1e8, root 1e4, giving upperT 0.5 and lowerT
                        // -0.5.
                        if (quadraticA > 0)
                        {
                            lowerT = (-quadraticB - root) / (2 * quadraticA);
                            upperT = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            upperT = (-quadraticB - root) / (2 * quadraticA);
                            lowerT = (-quadraticB + root) / (2 * quadraticA);
                        }

                        // For nested circles the lower root is used, unless it lies before the
                        // start while Extend[0] is off; then the upper root is used.
                        if (endCircleInsideStart)
                        {
                            if (lowerT < 0 && !shading.Extend[0])
                            {
                                t = upperT;
                            }
                            else
                            {
                                t = lowerT;
                            }
                        }
                        else
                        {
                            // Otherwise the upper root wins, since its circle is painted over
                            // earlier ones. The lower root is used only when the upper lies past
                            // the end while Extend[1] is off. In the concentric example, upperT
                            // 0.5 is kept.
                            if (upperT > 1 && !shading.Extend[1])
                            {
                                t = lowerT;
                            }
                            else
                            {
                                t = upperT;
                            }
                        }

                        // A root whose circle would have a negative radius describes no real
                        // circle, so the pixel is skipped.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // Same scaling as the axial renderer: t from 0 to 1 gives indices 0..255. In
                    // the concentric example, 0.5 gives 127.
                    int colorIndex = (int)(t * 255);

                    // An index outside the table is clamped only when the matching Extend flag is
                    // set; otherwise the pixel keeps its old value.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        colorIndex = 0;
                    }

                    if (colorIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;

                        colorIndex = 255;
                    }

                    // j*4 is the byte offset of int element j, so the B, G, R, A entry becomes the
                    // packed pixel.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the radial renderer. The circle math and root choice are the same;
        /// only the table is in R, G, B, A order.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            bool endCircleInsideStart = false;

            // The same nested-circle test as the int-row variant, written as one condition, with
            // the distance still truncated to an int.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInsideStart = true;
            }

            // R, G, B, A order to match byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[ColorTableSize * 4];

            byte[] rgb = new byte[3];
            for (int i = 0; i < ColorTableSize; i++)
            {
                input[0] = (domainEnd - domainStart) * i / ((double)ColorTableSize) + domainStart;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double pointX = j;
                    double pointY = i;

                    inverseMatrix.TransformPoint(ref pointX, ref pointY);

                    // Pixel-dependent coefficients of the circle equation; A was computed once
                    // above.
                    double quadraticB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;

                    double t;

                    if (quadraticA == 0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        // Pixels reached by no circle are left untouched.
                        if (discriminant < 0)
                            continue;

                        double root = Math.Sqrt(discriminant);
                        double lowerT;
                        double upperT;

                        // Keeps lowerT ≤ upperT whatever the sign of A.
                        if (quadraticA > 0)
                        {
                            lowerT = (-quadraticB - root) / (2 * quadraticA);
                            upperT = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            upperT = (-quadraticB - root) / (2 * quadraticA);
                            lowerT = (-quadraticB + root) / (2 * quadraticA);
                        }

                        // Nested circles favor the lower root; otherwise the upper root is
                        // favored, and an Extend flag that is off pushes the choice to the other
                        // root.
                        if (endCircleInsideStart)
                        {
                            if (lowerT < 0 && !shading.Extend[0])
                            {
                                t = upperT;
                            }
                            else
                            {
                                t = lowerT;
                            }
                        }
                        else
                        {
                            if (upperT > 1 && !shading.Extend[1])
                            {
                                t = lowerT;
                            }
                            else
                            {
                                t = upperT;
                            }
                        }

                        // Rejects the circle if its radius at t would be negative.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    int colorIndex = (int)(t * 255);

                    // Clamps to the first or last entry only under the matching Extend flag.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        colorIndex = 0;
                    }

                    if (colorIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;

                        colorIndex = 255;
                    }

                    // Four bytes per pixel, so j*4 is the pixel's first byte.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh onto int rows. A CommandSerializer prepared from the
        /// shading yields one vertex at a time along with a flag. Flag 0 starts a new triangle from
        /// this vertex and the next two; any other flag builds a triangle from the new vertex and
        /// two vertices of the previous triangle. Each triangle is filled as soon as it is
        /// assembled.
        /// </summary>
        internal static void RenderFreeFormMesh(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            CommandSerializer reader = new CommandSerializer();
            // When ReduceReference returns false, nothing is drawn.
            if (!reader.ReduceReference(shading))
                return;

            // The slots start as fresh objects so that, on flag 0, the next two vertices can be
            // read into existing slots.
            ServerEditor[] triangle = new ServerEditor[3] { new ServerEditor(), new ServerEditor(), new ServerEditor() };

            // Repeats until the reader reports DeleteActivator; each pass consumes one vertex, or
            // three when the flag is 0.
            while (!reader.DeleteActivator)
            {
                ServerEditor vertex = new ServerEditor();
                // The return value serves as this vertex's edge flag.
                int flag = reader.DeleteConfig(vertex, transform, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    // Reads the next two vertices into slots 1 and 2 in place and ignores their
                    // flags. These objects may still belong to earlier triangles, but those are
                    // already filled, so overwriting them changes no drawn pixel.
                    for (int i = 1; i < 3; i++)
                        reader.DeleteConfig(triangle[i], transform, colorOptions);
                }
                else
                {
                    // Example: previous triangle (a,b,c) and new vertex v give (b,c,v) for flag 1
                    // and (a,c,v) for any other non-zero flag.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // The triangle is filled before the next pass reshuffles the slots.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row free-form mesh; vertex and triangle assembly match the int-row variant, and
        /// only the FillTriangle overload differs.
        /// </summary>
        internal static void RenderFreeFormMesh(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            CommandSerializer reader = new CommandSerializer();
            if (!reader.ReduceReference(shading))
                return;

            ServerEditor[] triangle = new ServerEditor[3] { new ServerEditor(), new ServerEditor(), new ServerEditor() };

            while (!reader.DeleteActivator)
            {
                ServerEditor vertex = new ServerEditor();
                // As in the int-row variant, the return value is the edge flag.
                int flag = reader.DeleteConfig(vertex, transform, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                        reader.DeleteConfig(triangle[i], transform, colorOptions);
                }
                else
                {
                    // Flag 1 shares the previous triangle's last two vertices; other non-zero
                    // flags keep its first vertex and share its third.
                    if (flag == 1)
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
        /// Draws a lattice-form mesh onto int rows. Vertices arrive one row of VerticesPerRow at a
        /// time. A buffer of twice that size holds two rows, and the band between neighboring rows
        /// is cut into quads, each split into two triangles. Each new row overwrites the older
        /// half, so only two rows are held at once.
        /// </summary>
        internal static void RenderLatticeMesh(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // A missing VerticesPerRow defaults to 0; fewer than two vertices per row cannot form
            // a quad, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
                return;

            CommandSerializer reader = new CommandSerializer();
            if (!reader.ReduceReference(shading))
                return;

            // Every slot gets its own object before any read, because rows are passed to
            // FormatSymbol by offset into this array.
            ServerEditor[] vertices = new ServerEditor[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ServerEditor();
            }

            // The first row goes into slots 0..verticesPerRow-1; if that read fails, nothing is
            // drawn.
            if (!reader.FormatSymbol(vertices, 0, verticesPerRow, transform, colorOptions))
                return;

            int rowIndex = 0;
            int currentRow, nextRow;
            ServerEditor[] triangle;

            // The only way out is a failed row read, so rendering ends after the last complete
            // pair of rows.
            while (true)
            {
                // rowIndex alternates between 0 and 1, so the two halves swap roles each pass.
                // Example with 3 per row: the first pass has current 0 and next 3; the second has
                // current 3 and next 0, and the row read there replaces the one drawn in the first
                // pass.
                currentRow = rowIndex * verticesPerRow;
                nextRow = (1 - rowIndex) * verticesPerRow;

                if (!reader.FormatSymbol(vertices, nextRow, verticesPerRow, transform, colorOptions))
                    return;

                triangle = new ServerEditor[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Splits the quad between columns i-1 and i along the diagonal from current[i]
                    // to next[i-1]: first current[i], next[i-1], current[i-1], then the last
                    // vertex is swapped for next[i]. With 3 per row and halves at 0 and 3, the
                    // first pass fills (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    // Reusing the same array is fine, since FillTriangle is done with it when it
                    // returns.
                    triangle[2] = vertices[nextRow + i];

                    FillTriangle(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Byte-row lattice mesh; row buffering and triangle splitting match the int-row variant.
        /// </summary>
        internal static void RenderLatticeMesh(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
                return;

            CommandSerializer reader = new CommandSerializer();
            if (!reader.ReduceReference(shading))
                return;

            ServerEditor[] vertices = new ServerEditor[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ServerEditor();
            }

            if (!reader.FormatSymbol(vertices, 0, verticesPerRow, transform, colorOptions))
                return;

            int rowIndex = 0;
            int currentRow, nextRow;
            ServerEditor[] triangle;

            while (true)
            {
                currentRow = rowIndex * verticesPerRow;
                nextRow = (1 - rowIndex) * verticesPerRow;

                // A failed read of the next row is the loop's only exit.
                if (!reader.FormatSymbol(vertices, nextRow, verticesPerRow, transform, colorOptions))
                    return;

                triangle = new ServerEditor[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Same diagonal split of each quad into two triangles as in the int-row
                    // variant.
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRow + i];

                    FillTriangle(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into int rows and interpolates three components linearly.
        /// captionCollection is used as the vertex y, rootPath as x, and addressHeader, lockHandle
        /// and nextWrapper as the components. The components are scaled by 255 and cast to byte, so
        /// values in 0..1 give 0..255. For each covered row it finds the two edge crossings,
        /// interpolates the components there, then steps across the span.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ServerEditor[] triangle)
        {
            double minY = triangle[0].captionCollection;
            double maxY = triangle[0].captionCollection;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].captionCollection)
                    minY = triangle[i].captionCollection;

                if (maxY < triangle[i].captionCollection)
                    maxY = triangle[i].captionCollection;
            }

            // A triangle with no height covers no row.
            if (minY == maxY)
                return;

            // Rows run from floor(minY) to ceil(maxY); they are clipped to 0 here and to the
            // surface height just before the loop.
            int startY = (int)(Math.Floor(minY));
            int endY = (int)(Math.Ceiling(maxY));

            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            // Three slots, because a row passing exactly through a vertex matches both edges that
            // meet there and can match all three edges; only rows with exactly two crossings are
            // filled.
            double[] edgeX = new double[3];
            double[] edgeComponent1 = new double[3];
            double[] edgeComponent2 = new double[3];
            double[] edgeComponent3 = new double[3];

            int left;
            int right;

            int leftIndex;
            int rightIndex;
            int startX;
            int endX;

            double step1;
            double step2;
            double step3;
            double component1;
            double component2;
            double component3;

            // B, G, R, A byte order, so on little-endian the first component lands in the red bits
            // of the packed int.
            int firstIndex = 2;
            int secondIndex = 1;
            int thirdIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            // The row range is inclusive, so the last allowed row is height-1.
            if (endY >= height)
                endY = height - 1;

            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    ServerEditor start = triangle[k];
                    ServerEditor end = triangle[(k + 1) % 3];

                    // edgeX[count] receives the x of the crossing; the components below use the
                    // same fraction of the edge's height.
                    if (GetEdgeIntersection(y, start.rootPath, start.captionCollection, end.rootPath, end.captionCollection, ref edgeX[count]))
                    {
                        // Example: an edge from y 0 with component 0 to y 10 with component 1
                        // gives 0.4 on row 4.
                        edgeComponent1[count] = start.addressHeader + (end.addressHeader - start.addressHeader) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        edgeComponent2[count] = start.lockHandle + (end.lockHandle - start.lockHandle) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        edgeComponent3[count] = start.nextWrapper + (end.nextWrapper - start.nextWrapper) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        count++;
                    }
                }

                // Rows not crossed by exactly two edges are skipped.
                if (count != 2)
                    continue;

                // Orders the crossings so the span runs left to right; floor and ceiling widen it
                // to whole pixels that cover both ends.
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);

                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);

                    leftIndex = 1;
                    rightIndex = 0;
                }

                startX = left;
                endX = right;

                // Clips the span horizontally; endX is exclusive, so clamping it to width makes
                // width-1 the last pixel written.
                if (startX < 0)
                    startX = 0;

                if (endX > width)
                    endX = width;

                // Per-pixel change across the unclipped span, so left clipping does not stretch
                // the gradient.
                step1 = (edgeComponent1[rightIndex] - edgeComponent1[leftIndex]) / (right - left);
                step2 = (edgeComponent2[rightIndex] - edgeComponent2[leftIndex]) / (right - left);
                step3 = (edgeComponent3[rightIndex] - edgeComponent3[leftIndex]) / (right - left);

                // Advances each start value by the number of pixels clipped off at the left.
                component1 = edgeComponent1[leftIndex] + (startX - left) * step1;
                component2 = edgeComponent2[leftIndex] + (startX - left) * step2;
                component3 = edgeComponent3[leftIndex] + (startX - left) * step3;

                for (int x = startX; x < endX; x++)
                {
                    // The step is added before the write, so pixel startX already gets one step.
                    // Example: span 0..10 with components 0 and 1 gives a step of 0.1; pixel 0
                    // gets 0.1 and pixel 9 gets 1.0.
                    component1 += step1;
                    component2 += step2;
                    component3 += step3;

                    // Rounds to the nearest byte: 0.5*255 + 0.5 = 128.
                    pixel[firstIndex] = (byte)(component1 * 255 + 0.5);
                    pixel[secondIndex] = (byte)(component2 * 255 + 0.5);
                    pixel[thirdIndex] = (byte)(component3 * 255 + 0.5);

                    // x*4 is the byte offset of int element x in row y.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the triangle filler. The geometry and interpolation are identical,
        /// but pixel bytes are in R, G, B, A order.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ServerEditor[] triangle)
        {
            double minY = triangle[0].captionCollection;
            double maxY = triangle[0].captionCollection;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].captionCollection)
                    minY = triangle[i].captionCollection;

                if (maxY < triangle[i].captionCollection)
                    maxY = triangle[i].captionCollection;
            }

            // A triangle with no height fills nothing.
            if (minY == maxY)
                return;

            int startY = (int)(Math.Floor(minY));
            int endY = (int)(Math.Ceiling(maxY));

            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeComponent1 = new double[3];
            double[] edgeComponent2 = new double[3];
            double[] edgeComponent3 = new double[3];

            int left;
            int right;

            int leftIndex;
            int rightIndex;
            int startX;
            int endX;

            double step1;
            double step2;
            double step3;
            double component1;
            double component2;
            double component3;

            // R, G, B, A order, so the first component is the first byte of each pixel.
            int firstIndex = 0;
            int secondIndex = 1;
            int thirdIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height)
                endY = height - 1;

            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    ServerEditor start = triangle[k];
                    ServerEditor end = triangle[(k + 1) % 3];

                    // Collects up to three crossings, with the components interpolated at each
                    // one.
                    if (GetEdgeIntersection(y, start.rootPath, start.captionCollection, end.rootPath, end.captionCollection, ref edgeX[count]))
                    {
                        edgeComponent1[count] = start.addressHeader + (end.addressHeader - start.addressHeader) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        edgeComponent2[count] = start.lockHandle + (end.lockHandle - start.lockHandle) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        edgeComponent3[count] = start.nextWrapper + (end.nextWrapper - start.nextWrapper) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        count++;
                    }
                }

                // Only rows with exactly two crossings form a span.
                if (count != 2)
                    continue;

                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);

                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);

                    leftIndex = 1;
                    rightIndex = 0;
                }

                startX = left;
                endX = right;

                if (startX < 0)
                    startX = 0;

                if (endX > width)
                    endX = width;

                // Steps are measured over the full span before clipping.
                step1 = (edgeComponent1[rightIndex] - edgeComponent1[leftIndex]) / (right - left);
                step2 = (edgeComponent2[rightIndex] - edgeComponent2[leftIndex]) / (right - left);
                step3 = (edgeComponent3[rightIndex] - edgeComponent3[leftIndex]) / (right - left);

                component1 = edgeComponent1[leftIndex] + (startX - left) * step1;
                component2 = edgeComponent2[leftIndex] + (startX - left) * step2;
                component3 = edgeComponent3[leftIndex] + (startX - left) * step3;

                for (int x = startX; x < endX; x++)
                {
                    // Incremented before the write, as in the int-row filler.
                    component1 += step1;
                    component2 += step2;
                    component3 += step3;

                    pixel[firstIndex] = (byte)(component1 * 255 + 0.5);
                    pixel[secondIndex] = (byte)(component2 * 255 + 0.5);
                    pixel[thirdIndex] = (byte)(component3 * 255 + 0.5);

                    // Four bytes per pixel, so x*4 is the pixel's first byte in row y.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Single-buffer function-based renderer. The surface is either a PdfIntRenderingSurface
        /// with one int per pixel or a PdfByteRenderingSurface with four bytes per pixel, both
        /// row-major with rows packed back to back. Any other surface type draws nothing.
        /// </summary>
        internal static void RenderFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            PdfMatrix inverseMatrix = GetDeviceToShadingMatrix(shading, transform);
            if (inverseMatrix == null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Needs Domain as at least four numbers, as in the strip variants.
            if (domain == null || domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // The type is tested once, and the pixel loop is written out for each layout, so no
            // per-pixel type check is needed.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double pointX = j;
                        double pointY = i;

                        inverseMatrix.TransformPoint(ref pointX, ref pointY);

                        if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                            continue;

                        input[0] = pointX;
                        input[1] = pointY;

                        color = shading.CalculateColor(input);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                        // Row-major index i*width+j, with the same ARGB packing as the strip int
                        // renderer.
                        intBitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] byteBitmap = byteSurface.Bitmap;
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            double pointX = j;
                            double pointY = i;

                            inverseMatrix.TransformPoint(ref pointX, ref pointY);

                            if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                                continue;

                            input[0] = pointX;
                            input[1] = pointY;

                            color = shading.CalculateColor(input);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                            // The byte offset of pixel (j,i) is (i*width+j)*4, and alpha rides in
                            // the fourth byte of rgba.
                            Buffer.BlockCopy(rgba, 0, byteBitmap, (i * width + j) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-buffer axial renderer. After choosing the channel layout from the surface type,
        /// it works like the strip variants but addresses one flat buffer.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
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

            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // Typed as System.Array so one BlockCopy call serves both int[] and byte[], since
            // BlockCopy works in byte offsets on primitive arrays.
            System.Array bitmap = null;

            // The channel positions stay 0 unless a known surface type sets them; with an unknown
            // type, bitmap stays null and the drawing block below is skipped.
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

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;

                byte[] colorTable = new byte[ColorTableSize * 4];

                byte[] rgb = new byte[3];
                for (int i = 0; i < ColorTableSize; i++)
                {
                    // Domain is sampled in 256 steps, with domainEnd itself never reached.
                    input[0] = (domainEnd - domainStart) * i / ((double)ColorTableSize) + domainStart;
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                    colorTable[4 * i + alphaIndex] = (byte)alpha;

                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double pointX = j;
                        double pointY = i;

                        inverseMatrix.TransformPoint(ref pointX, ref pointY);

                        // Same projection and truncation as the strip variants.
                        int colorIndex = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);

                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            colorIndex = 0;
                        }
                        else if (colorIndex >= ColorTableSize)
                        {
                            if (!shading.Extend[1])
                                continue;

                            colorIndex = 255;
                        }

                        // For an int buffer, (i*width+j)*4 is the start of int element i*width+j;
                        // for a byte buffer it is the pixel's first byte.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Single-buffer radial renderer. It uses the same circle equation and root selection as
        /// the strip variants, with the layout chosen from the surface type.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Pixel-independent coefficient of the quadratic.
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            bool endCircleInsideStart = false;

            // Nested-circle test with the center distance truncated to an int.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInsideStart = true;
            }

            System.Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // Packed ints take entries in B, G, R, A byte order.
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

                    // Byte buffers take entries in R, G, B, A order.
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;

                byte[] colorTable = new byte[ColorTableSize * 4];

                byte[] rgb = new byte[3];
                for (int i = 0; i < ColorTableSize; i++)
                {
                    input[0] = (domainEnd - domainStart) * i / ((double)ColorTableSize) + domainStart;
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double pointX = j;
                        double pointY = i;

                        inverseMatrix.TransformPoint(ref pointX, ref pointY);

                        // Per-pixel coefficients B and C of the circle equation.
                        double quadraticB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;

                        double t;

                        if (quadraticA == 0)
                        {
                            // Linear case when A is zero.
                            t = -quadraticC / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                            if (discriminant < 0)
                                continue;

                            double root = Math.Sqrt(discriminant);
                            double lowerT;
                            double upperT;

                            // Orders the roots so that lowerT ≤ upperT.
                            if (quadraticA > 0)
                            {
                                lowerT = (-quadraticB - root) / (2 * quadraticA);
                                upperT = (-quadraticB + root) / (2 * quadraticA);
                            }
                            else
                            {
                                upperT = (-quadraticB - root) / (2 * quadraticA);
                                lowerT = (-quadraticB + root) / (2 * quadraticA);
                            }

                            // Root choice follows the Extend flags and whether the end circle sits
                            // inside the start circle.
                            if (endCircleInsideStart)
                            {
                                if (lowerT < 0 && !shading.Extend[0])
                                {
                                    t = upperT;
                                }
                                else
                                {
                                    t = lowerT;
                                }
                            }
                            else
                            {
                                if (upperT > 1 && !shading.Extend[1])
                                {
                                    t = lowerT;
                                }
                                else
                                {
                                    t = upperT;
                                }
                            }

                            // No pixel is drawn for a negative radius.
                            if (r0 + t * (r1 - r0) < 0)
                                continue;
                        }

                        // Scale t by 255 and truncate.
                        int colorIndex = (int)(t * 255);

                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            colorIndex = 0;
                        }

                        if (colorIndex >= ColorTableSize)
                        {
                            if (!shading.Extend[1])
                                continue;

                            colorIndex = 255;
                        }

                        // Byte offset of pixel (j,i) in the flat buffer, valid for both layouts.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Single-buffer free-form mesh. Triangles are assembled from edge flags exactly as in the
        /// strip variants and passed to the flat-buffer FillTriangle.
        /// </summary>
        internal static void RenderFreeFormMesh(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            CommandSerializer reader = new CommandSerializer();
            if (!reader.ReduceReference(shading))
                return;

            ServerEditor[] triangle = new ServerEditor[3] { new ServerEditor(), new ServerEditor(), new ServerEditor() };

            while (!reader.DeleteActivator)
            {
                ServerEditor vertex = new ServerEditor();
                // The return value is the edge flag of the new vertex.
                int flag = reader.DeleteConfig(vertex, transform, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    // Flag 0 reads the next two vertices in place into slots 1 and 2.
                    for (int i = 1; i < 3; i++)
                        reader.DeleteConfig(triangle[i], transform, colorOptions);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Single-buffer lattice mesh, with the same two-row buffering and quad splitting as the
        /// strip variants.
        /// </summary>
        internal static void RenderLatticeMesh(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
                return;

            CommandSerializer reader = new CommandSerializer();
            if (!reader.ReduceReference(shading))
                return;

            ServerEditor[] vertices = new ServerEditor[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ServerEditor();
            }

            if (!reader.FormatSymbol(vertices, 0, verticesPerRow, transform, colorOptions))
                return;

            int rowIndex = 0;
            int currentRow, nextRow;
            ServerEditor[] triangle;

            while (true)
            {
                currentRow = rowIndex * verticesPerRow;
                // The halves alternate, so each new row replaces the row drawn two passes earlier.
                nextRow = (1 - rowIndex) * verticesPerRow;

                if (!reader.FormatSymbol(vertices, nextRow, verticesPerRow, transform, colorOptions))
                    return;

                triangle = new ServerEditor[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Each quad is cut along the diagonal from current[i] to next[i-1].
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRow + i];

                    FillTriangle(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Single-buffer triangle filler. It picks the channel layout and buffer from the surface
        /// type and then scan-converts as the strip fillers do, addressing the flat buffer with
        /// row-major offsets.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ServerEditor[] triangle)
        {
            double minY = triangle[0].captionCollection;
            double maxY = triangle[0].captionCollection;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].captionCollection)
                    minY = triangle[i].captionCollection;

                if (maxY < triangle[i].captionCollection)
                    maxY = triangle[i].captionCollection;
            }

            if (minY == maxY)
                return;

            int startY = (int)(Math.Floor(minY));
            int endY = (int)(Math.Ceiling(maxY));

            // Only the lower end is clipped here; the upper end is clipped to height-1 below.
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeComponent1 = new double[3];
            double[] edgeComponent2 = new double[3];
            double[] edgeComponent3 = new double[3];

            int left;
            int right;

            int leftIndex;
            int rightIndex;
            int startX;
            int endX;

            double step1;
            double step2;
            double step3;
            double component1;
            double component2;
            double component3;

            // System.Array, so one BlockCopy serves both the int and byte buffers.
            System.Array bitmap = null;

            int firstIndex = 0;
            int secondIndex = 0;
            int thirdIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                alphaIndex = 3;
                // For packed ints the first component takes byte 2, which is red on little-endian.
                firstIndex = 2;
                secondIndex = 1;
                thirdIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    firstIndex = 0;
                    secondIndex = 1;
                    thirdIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Alpha is written once and carried into every copied pixel.
            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height)
                endY = height - 1;

            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    ServerEditor start = triangle[k];
                    ServerEditor end = triangle[(k + 1) % 3];

                    // Records where this edge crosses the row, along with the components there.
                    if (GetEdgeIntersection(y, start.rootPath, start.captionCollection, end.rootPath, end.captionCollection, ref edgeX[count]))
                    {
                        edgeComponent1[count] = start.addressHeader + (end.addressHeader - start.addressHeader) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        edgeComponent2[count] = start.lockHandle + (end.lockHandle - start.lockHandle) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        edgeComponent3[count] = start.nextWrapper + (end.nextWrapper - start.nextWrapper) * (y - start.captionCollection) / (end.captionCollection - start.captionCollection);

                        count++;
                    }
                }

                if (count != 2)
                    continue;

                // Sorts the two crossings into left and right before widening to whole pixels.
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);

                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);

                    leftIndex = 1;
                    rightIndex = 0;
                }

                startX = left;
                endX = right;

                if (startX < 0)
                    startX = 0;

                if (endX > width)
                    endX = width;

                // Steps are computed over the unclipped span so clipping keeps the gradient in
                // place.
                step1 = (edgeComponent1[rightIndex] - edgeComponent1[leftIndex]) / (right - left);
                step2 = (edgeComponent2[rightIndex] - edgeComponent2[leftIndex]) / (right - left);
                step3 = (edgeComponent3[rightIndex] - edgeComponent3[leftIndex]) / (right - left);

                component1 = edgeComponent1[leftIndex] + (startX - left) * step1;
                component2 = edgeComponent2[leftIndex] + (startX - left) * step2;
                component3 = edgeComponent3[leftIndex] + (startX - left) * step3;

                for (int x = startX; x < endX; x++)
                {
                    component1 += step1;
                    component2 += step2;
                    component3 += step3;

                    // Rounds each scaled component to the nearest byte.
                    pixel[firstIndex] = (byte)(component1 * 255 + 0.5);
                    pixel[secondIndex] = (byte)(component2 * 255 + 0.5);
                    pixel[thirdIndex] = (byte)(component3 * 255 + 0.5);

                    // (y*width+x)*4 is the pixel's byte offset in the row-major buffer for either
                    // layout.
                    Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
