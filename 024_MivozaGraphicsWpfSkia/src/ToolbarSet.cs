/*
 * Rasterizes PDF shadings directly into pixel buffers, using three approaches. Two-input shadings
 * are evaluated at every pixel after mapping it back through inverted matrices. Axial and radial
 * shadings use a 256-entry color lookup table indexed by a parameter computed per pixel. Triangle
 * meshes go through a scanline filler that interpolates the vertex colors. Each drawing method has
 * three overloads: an int strip surface with one int[] per row, a byte strip surface with one
 * byte[] per row, and a general surface that is checked for a flat int or byte bitmap. No state is
 * kept between calls, and every method writes pixels in place over what the surface already holds.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{

    /// <summary>
    /// Holds only static helpers. Every method receives the shading, the target surface, the device
    /// matrix, the alpha and the rendering intent as arguments.
    /// </summary>
    internal class ToolbarSet
    {
        /// <summary>
        /// Number of entries in the color lookup table built by the axial and radial methods. Each
        /// entry is 4 bytes, so those tables are 1024 bytes, and a computed position of 256 or more
        /// counts as past the end.
        /// </summary>
        internal const int messageInitialized = 256;

        /// <summary>
        /// Empty constructor; no member reads instance state.
        /// </summary>
        public ToolbarSet()
        {
        }

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space; the AddOutline overloads use it to test pixels against Domain. The page matrix is
        /// inverted first, then the shading's optional Matrix entry is inverted and multiplied in.
        /// </summary>
        static private PdfMatrix GetShadingSpaceMatrix(GraphicShading shading, PdfMatrix pageMatrix)
        {
            // Without a Matrix entry in the dictionary, this default-constructed PdfMatrix is used
            // as the shading matrix.
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The Matrix entry is used only if it is an array, and its first six elements are read
            // by index.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            // Inverting the page matrix turns device coordinates back into the space where the
            // shading was placed.
            PdfMatrix inverse = new PdfMatrix(pageMatrix);
            inverse.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            // Folds the inverse shading matrix into the inverse page matrix, so one TransformPoint
            // call per pixel covers both steps.
            inverse.Multiply(inverseShadingMatrix, true);
            return inverse;
        }

        /// <summary>
        /// Finds where scanline row crosses the edge from (x1, y1) to (x2, y2) and writes that x
        /// into intersection only when it returns true. The y range is half-open, lower end
        /// included and upper end excluded. At a vertex where one edge ends and the next begins,
        /// the row is therefore counted once. At the vertex with the smallest y, both edges count
        /// it, and at the largest neither does. Example: edge (0, 0) to (10, 20) with scanline 5
        /// gives 0 + 10 * 5 / 20 = 2.5; scanline 20 returns false.
        /// </summary>
        static private bool IntersectEdge(int scanline, double x1, double y1, double x2, double y2, ref double intersection)
        {
            // A horizontal edge has no single crossing point and would divide by zero below, so it
            // never counts.
            if (y1 == y2)
            {
                return false;
            }
            // Picks the range test by which end has the smaller y, so edges given in either
            // direction behave the same.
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
            // Linear interpolation along the edge. The divisor y2 - y1 is nonzero here because
            // equal y values returned earlier.
            intersection = x1 + (x2 - x1) * (scanline - y1) / (y2 - y1);
            return true;
        }

        /// <summary>
        /// Draws a two-input shading onto an int strip surface. Every pixel is mapped through the
        /// shading-space matrix; pixels whose point falls outside the Domain rectangle are skipped,
        /// and the rest get the shading's color for that point. Skipped pixels keep their previous
        /// value. Each covered pixel costs one color evaluation and one conversion, with no lookup
        /// table.
        /// </summary>
        static internal void AddOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix toShading = GetShadingSpaceMatrix(shading, matrix);
            if (toShading == null)
            {
                return;
            }
            // Domain falls back to the unit square [0 1 0 1] when it is absent or not an array. An
            // array with fewer than four elements stops drawing without touching the surface.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            // Domain is read in the order xMin, xMax, yMin, yMax.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;
            // rgb[3] is set to alpha once. The int packing below reads only rgb[0] to rgb[2] and
            // takes alpha from the parameter.
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    // Column and row are used directly as the device point, with no half-pixel
                    // offset.
                    double x = column;
                    double y = row;
                    toShading.TransformPoint(ref x, ref y);
                    // Boundaries are inclusive, so a point exactly on xMin or xMax is still
                    // painted.
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        input[0] = x;
                        input[1] = y;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                        // Packs alpha, red, green and blue from the high byte down. Example: alpha
                        // 255, red 16, green 32, blue 48 gives 0xFF102030. Shifting 255 left by 24
                        // sets the sign bit, but the bit pattern is what the surface stores.
                        bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the two-input draw: same mapping and Domain test, with each
        /// covered pixel written as four bytes (red, green, blue, alpha) into that row's byte
        /// array.
        /// </summary>
        static internal void AddOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix toShading = GetShadingSpaceMatrix(shading, matrix);
            if (toShading == null)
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
            double[] input = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            // rgb[3] is set once. The four-byte copy below sends it with every pixel, so alpha
            // lands in the fourth byte each time.
            rgb[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    toShading.TransformPoint(ref x, ref y);
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        input[0] = x;
                        input[1] = y;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                        // Copies four bytes starting at column * 4, so each row array must hold at
                        // least width * 4 bytes.
                        Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an axial shading onto an int strip surface. Each pixel is mapped into shading
        /// space with the inverted device matrix and projected onto the axis from (x0, y0) to (x1,
        /// y1). The projection is scaled to a lookup index from 0 to 255. Pixels before the start
        /// or past the end get the first or last entry only when the matching Extend flag is set;
        /// otherwise they are left alone.
        /// </summary>
        static internal void CheckTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Coords needs at least four numbers (x0, y0, x1, y1); otherwise nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            // The parameter range defaults to 0 to 1 when Domain is missing or has fewer than two
            // elements.
            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared axis length. Dividing the dot product by it makes the projection 0 at the
            // start point and 1 at the end point.
            double lengthSquared = dx * dx + dy * dy;
            // Only the device matrix is inverted here; this method does not read a Matrix entry
            // from the shading dictionary.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            // Byte slots inside each 4-byte lookup entry are blue, green, red, alpha from byte 0
            // upward. A block copy into an int on a little-endian machine then yields the same
            // 0xAARRGGBB layout as the AddOutline int packing.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];
            // Samples the shading at 256 evenly spaced parameter values. Entry i uses domainStart
            // + (domainEnd - domainStart) * i / 256, so with Domain [0 1] entry 128 holds the
            // color at 0.5. Converting colors once per entry leaves the pixel loop with just a
            // transform, a dot product and a copy.
            for (int index = 0; index < messageInitialized; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                lookup[4 * index + alphaIndex] = (byte)alpha;
                lookup[4 * index + redIndex] = rgb[0];
                lookup[4 * index + greenIndex] = rgb[1];
                lookup[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // Projection fraction times 255, truncated toward zero. Example: axis (0, 0)
                    // to (100, 0) and a mapped point (50, 30) gives (50 * 100 + 30 * 0) / 10000 *
                    // 255 = 127.5, so entry 127. Because of truncation, fractions between -1/255
                    // and 0 still give 0 and are not treated as before the start.
                    int position = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);
                    if (position < 0)
                    {
                        // Extend[0] governs the region before the start point. Without it the
                        // pixel is skipped and keeps its old value.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        position = 0;
                    }
                    else if (position >= messageInitialized)
                    {
                        // Extend[1] governs the region past the end point. With it set, the last
                        // entry, 255, is used.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        position = 255;
                    }
                    // Buffer.BlockCopy counts in bytes, so offset column * 4 addresses the int at
                    // index column.
                    Buffer.BlockCopy(lookup, position * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the axial draw. Coords, Domain, projection and Extend handling are
        /// the same. Lookup entries are laid out red, green, blue, alpha, so each copy writes the
        /// pixel's four bytes straight into the row.
        /// </summary>
        static internal void CheckTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain is read only when it is an array with at least two elements.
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
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Byte surfaces take red, green, blue, alpha in that order, the reverse of the color
            // bytes in the int variant.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < messageInitialized; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                lookup[4 * index + alphaIndex] = (byte)alpha;
                lookup[4 * index + redIndex] = rgb[0];
                lookup[4 * index + greenIndex] = rgb[1];
                lookup[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // Same truncated scale as the int overload. A point a quarter of the way along
                    // the axis gives 0.25 * 255 = 63.75, so entry 63.
                    int position = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);
                    if (position < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        position = 0;
                    }
                    else if (position >= messageInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        position = 255;
                    }
                    // Offset column * 4 is a byte index here, since the row array is bytes.
                    Buffer.BlockCopy(lookup, position * 4, bitmap[row], column * 4, 4);
                }
            }
        }
        /// <summary>
        /// Draws a radial shading onto an int strip surface. For each pixel it solves for the t at
        /// which the circle interpolated between (x0, y0, r0) and (x1, y1, r1) passes through that
        /// pixel. It picks one root using the Extend flags and whether the end circle lies inside
        /// the start circle, then paints from the 256-entry lookup table.
        /// </summary>
        static internal void DeleteClient(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords needs six numbers in the order x0, y0, r0, x1, y1, r1.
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

            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // Quadratic coefficient of t from |p - c(t)|^2 = r(t)^2, with c(t) = c0 + t(c1 - c0)
            // and r(t) = r0 + t(r1 - r0). It depends only on the two circles, so it is computed
            // once outside the pixel loop. It is zero when the center distance equals the radius
            // difference.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // True when the end circle lies strictly inside the start circle, judged with the
            // center distance truncated to an integer. Example: centers 3.9 apart with r0 = 10 and
            // r1 = 6 gives 3 < 4, so true.
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            // Lookup byte slots for int pixels: blue at 0, green 1, red 2, alpha 3.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];
            // Same 256-entry sampling of the Domain range as the axial methods.
            for (int index = 0; index < messageInitialized; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                lookup[4 * index + alphaIndex] = (byte)alpha;
                lookup[4 * index + redIndex] = rgb[0];
                lookup[4 * index + greenIndex] = rgb[1];
                lookup[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // Linear coefficient, -2((p - c0)·(c1 - c0) + r0(r1 - r0)). The following
                    // constant term is |p - c0|^2 - r0^2. With quadA they form the quadratic whose
                    // roots are the t values of the circles passing through this pixel.
                    double quadB = -2.0 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                    double parameter;
                    int position;
                    // With no quadratic term the equation is linear, and its single root is used
                    // directly, with neither the discriminant test nor the negative-radius test.
                    if (quadA == 0.0)
                    {
                        parameter = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so it stays unpainted.
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow, tHigh;
                        // Orders the roots so tLow <= tHigh whatever the sign of quadA. Example:
                        // both centers at (0, 0), r0 = 0, r1 = 100, pixel 50 from the center gives
                        // quadA = -10000, quadB = 0, quadC = 2500. The discriminant is 1e8 and
                        // root is 10000, so tHigh = 0.5 and tLow = -0.5.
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
                        // When the end circle is inside the start circle, the smaller root is kept
                        // unless it is negative with Extend[0] unset; in that case the larger root
                        // is used.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                parameter = tLow;
                            }
                            else
                            {
                                parameter = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            parameter = tHigh;
                        }
                        else
                        {
                            parameter = tLow;
                        }
                        // A negative interpolated radius is not a real circle, so such a pixel is
                        // skipped.
                        if (r0 + parameter * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // Scales t to a lookup index by 255 and truncates, so t = 0.5 gives 127.
                    position = (int)(parameter * 255);
                    if (position < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        position = 0;
                    }
                    // Not chained with else, but a position just clamped to 0 cannot reach 256, so
                    // at most one clamp applies.
                    if (position >= messageInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        position = 255;
                    }
                    // Byte offset column * 4 selects the int at index column in this row.
                    Buffer.BlockCopy(lookup, position * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the radial draw. Root solving and root choice are the same as the
        /// int overload; each pixel is written as red, green, blue, alpha bytes into its row's byte
        /// array.
        /// </summary>
        static internal void DeleteClient(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // Same circle-only coefficient as the int overload. Example: circles (0, 0, 10) and
            // (30, 40, 20) give 900 + 1600 - 100 = 2400.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endInsideStart = false;
            // Both conditions are in one test, and && short-circuits, so the square root is taken
            // only when r0 > r1.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endInsideStart = true;
            }
            // Byte surfaces take red first and alpha last.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < messageInitialized; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                lookup[4 * index + alphaIndex] = (byte)alpha;
                lookup[4 * index + redIndex] = rgb[0];
                lookup[4 * index + greenIndex] = rgb[1];
                lookup[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // Only these two coefficients depend on the mapped point, so they are the only
                    // per-pixel terms of the quadratic.
                    double quadB = -2.0 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                    double parameter;
                    int position;
                    if (quadA == 0.0)
                    {
                        parameter = -quadC / quadB;
                    }
                    else
                    {
                        // Discriminant b^2 - 4ac of this pixel's quadratic.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow, tHigh;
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
                        // Root selection matches the int overload, so both surface kinds pick the
                        // same t for a pixel.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                parameter = tLow;
                            }
                            else
                            {
                                parameter = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            parameter = tHigh;
                        }
                        else
                        {
                            parameter = tLow;
                        }
                        if (r0 + parameter * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // Truncated scaled parameter. t = 1.0 gives 255, the last entry, and t just
                    // above 1 stays at 255 until t reaches 256/255.
                    position = (int)(parameter * 255);
                    if (position < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        position = 0;
                    }
                    if (position >= messageInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        position = 255;
                    }
                    // Copies the four prepared bytes into the pixel's slot in the row.
                    Buffer.BlockCopy(lookup, position * 4, bitmap[row], column * 4, 4);
                }
            }
        }
        /// <summary>
        /// Draws a free-form triangle mesh onto an int strip surface. A PackageCollection is
        /// prepared from the shading with ExitDrive, then SearchRegistry is called with a fresh
        /// vertex each pass. The returned flag decides whether a new triangle starts or the new
        /// vertex joins two corners of the previous one. Each triangle is filled with FillTriangle
        /// as soon as it is formed, and the loop ends when reader.FindPlugin becomes true.
        /// </summary>
        static internal void SortOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PackageCollection reader = new PackageCollection();
            // If ExitDrive returns false, nothing is drawn.
            if (!reader.ExitDrive(shading))
            {
                return;
            }
            // Three separate objects, so triangle[1] and triangle[2] are non-null when a flag of 0
            // passes them to SearchRegistry.
            DialogDesigner[] triangle = new DialogDesigner[] { new DialogDesigner(), new DialogDesigner(), new DialogDesigner() };
            while (!reader.FindPlugin)
            {
                DialogDesigner vertex = new DialogDesigner();
                int flag = reader.SearchRegistry(vertex, matrix, renderingIntent);
                // Flag 0: the new vertex becomes the first corner, and two more SearchRegistry
                // calls supply the other two. Their returned flags are ignored.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.SearchRegistry(triangle[index], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third corners, giving (b, c, new). Any
                    // other nonzero flag keeps the first and third, giving (a, c, new). Example:
                    // after triangle (A, B, C), flag 1 with D gives (B, C, D), while flag 2 gives
                    // (A, C, D).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Every triangle is drawn as soon as it is formed, and the slots are then reused
                // for the next one.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte strip variant of the free-form mesh draw. Reading and triangle building are the
        /// same; only FillTriangle writes to byte rows.
        /// </summary>
        static internal void SortOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PackageCollection reader = new PackageCollection();
            if (!reader.ExitDrive(shading))
            {
                return;
            }
            DialogDesigner[] triangle = new DialogDesigner[] { new DialogDesigner(), new DialogDesigner(), new DialogDesigner() };
            while (!reader.FindPlugin)
            {
                DialogDesigner vertex = new DialogDesigner();
                // A new vertex object is allocated each pass, so corners carried over from the
                // previous triangle are never passed back to SearchRegistry by this call.
                int flag = reader.SearchRegistry(vertex, matrix, renderingIntent);
                if (flag == 0)
                {
                    // In the flag 0 case, triangle[1] and triangle[2] are objects left from the
                    // previous triangle. They are passed back to SearchRegistry for the new
                    // corners; that triangle has already been drawn, so reusing them loses
                    // nothing.
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.SearchRegistry(triangle[index], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        // The shift keeps an edge shared with the previous triangle. Flag 1 shares
                        // the edge between its second and third corners.
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Fills with the byte-row FillTriangle overload.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Draws a lattice mesh onto an int strip surface. Vertices arrive row by row,
        /// VerticesPerRow at a time, and each pair of adjacent rows is split into two triangles per
        /// cell. The two rows share one array used as a ping-pong buffer, so memory stays at 2 *
        /// VerticesPerRow vertices however many rows the mesh has.
        /// </summary>
        static internal void PrintDevice(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            // A lattice needs at least two vertices per row, and the upper bound keeps
            // verticesPerRow * 2 from overflowing int. A missing key reads as 0 and stops here.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            PackageCollection reader = new PackageCollection();
            if (!reader.ExitDrive(shading))
            {
                return;
            }
            // One half holds the current row and the other half the next; which half is current
            // alternates each pass.
            DialogDesigner[] vertices = new DialogDesigner[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new DialogDesigner();
            }
            // Reads the first row into offset 0. If that read fails, nothing is drawn.
            if (!reader.SaveRegistry(vertices, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }
            int current = 0;
            // The only exit is a failed SaveRegistry read of the next row.
            while (true)
            {
                int currentOffset = current * verticesPerRow;
                // With current = 0 the current row starts at 0 and the next at verticesPerRow;
                // with current = 1 they swap.
                int nextOffset = (1 - current) * verticesPerRow;
                if (!reader.SaveRegistry(vertices, nextOffset, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }
                DialogDesigner[] triangle = new DialogDesigner[3];
                // Each cell between columns column - 1 and column yields two triangles that share
                // the diagonal from the current row's right corner to the next row's left corner.
                // Example with verticesPerRow = 3 and current = 0: column 1 gives (v1, v3, v0) and
                // (v1, v3, v4), and column 2 gives (v2, v4, v1) and (v2, v4, v5).
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only the third corner changes, so the second triangle reuses the first two
                    // references.
                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // The row just read becomes the current row, and its old half is refilled on the
                // next pass.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Byte strip variant of the lattice draw, with the same row buffering and triangle split.
        /// </summary>
        static internal void PrintDevice(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            PackageCollection reader = new PackageCollection();
            if (!reader.ExitDrive(shading))
            {
                return;
            }

            // Only these 2 * verticesPerRow objects are ever handed to SaveRegistry; the loop
            // allocates nothing per row except the triangle array.
            DialogDesigner[] vertices = new DialogDesigner[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new DialogDesigner();
            }
            if (!reader.SaveRegistry(vertices, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }
            int current = 0;
            while (true)
            {
                int currentOffset = current * verticesPerRow;
                int nextOffset = (1 - current) * verticesPerRow;
                // Reading into the half not in use keeps the current row intact for the triangles
                // below.
                if (!reader.SaveRegistry(vertices, nextOffset, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }
                DialogDesigner[] triangle = new DialogDesigner[3];
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }
                current = 1 - current;
            }
        }

        /// <summary>
        /// Fills one triangle on an int strip surface using scanlines and linear color
        /// interpolation. Each vertex supplies messageInitialized as its x, userDataCache as its y,
        /// and currentData, timerEnabled and captionDisposed as red, green and blue. Those colors
        /// are scaled by 255 and rounded, so 0 to 1 maps to bytes 0 to 255. For every integer row
        /// in the triangle's y range the three edges are intersected. When exactly two crossings
        /// exist, the span between them is painted with colors stepped evenly from the left
        /// crossing to the right.
        /// </summary>
        static private void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DialogDesigner[] vertices)
        {
            // The triangle's y range decides which rows are scanned.
            double minY = vertices[0].userDataCache;
            double maxY = vertices[0].userDataCache;
            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].userDataCache)
                {
                    minY = vertices[index].userDataCache;
                }
                if (maxY < vertices[index].userDataCache)
                {
                    maxY = vertices[index].userDataCache;
                }
            }
            // A triangle with no height covers no rows, so it returns before anything is
            // allocated.
            if (minY == maxY)
            {
                return;
            }
            // Floor and ceiling widen the range to whole rows. The top is clamped to 0 here, and
            // the bottom to height - 1 once the surface size is read.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];
            // Int pixel byte slots match the axial and radial int overloads: blue, green, red,
            // alpha from byte 0.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            // Alpha is the same for every pixel of the triangle, so it is written once.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            // Example: corners with y 2.4, 7.0 and 9.6 scan rows 2 through 10, clamped to height -
            // 1.
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    DialogDesigner start = vertices[edge];
                    DialogDesigner end = vertices[(edge + 1) % 3];
                    // Crossings fill xs, reds, greens and blues in the order edges are found, so
                    // slots 0 and 1 hold the pair for a normal row.
                    if (IntersectEdge(row, start.messageInitialized, start.userDataCache, end.messageInitialized, end.userDataCache, ref xs[count]))
                    {
                        // Each color is interpolated along the same edge at this row, using the
                        // same fraction as x. Example: red 0.2 at y 0 and 0.8 at y 10 gives 0.5 at
                        // row 5.
                        reds[count] = start.currentData + (end.currentData - start.currentData) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        greens[count] = start.timerEnabled + (end.timerEnabled - start.timerEnabled) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        blues[count] = start.captionDisposed + (end.captionDisposed - start.captionDisposed) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        count++;
                    }
                }
                // Only rows with exactly two crossings form a span; other rows are skipped.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    // Orders the crossings so the span runs left to right, and records which color
                    // slot belongs to each end.
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);
                        right = (int)Math.Ceiling(xs[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xs[1]);
                        right = (int)Math.Ceiling(xs[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int firstColumn = left;
                    int lastColumn = right;
                    // Clamps the span to the surface width; lastColumn is exclusive.
                    if (firstColumn < 0)
                    {
                        firstColumn = 0;
                    }
                    if (lastColumn > width)
                    {
                        lastColumn = width;
                    }
                    // Per-column color step across the unclamped span, so clipping at the left
                    // edge does not change the gradient. Example: xs 2.3 and 7.6 give left 2 and
                    // right 8, and red going from 0.2 to 0.8 steps by 0.1 per column.
                    double[] steps = { (reds[rightIndex] - reds[leftIndex]) / (right - left), (greens[rightIndex] - greens[leftIndex]) / (right - left), (blues[rightIndex] - blues[leftIndex]) / (right - left) };
                    // The starting color is advanced by the number of columns clipped off the
                    // left, so a span starting at -3 begins three steps in.
                    double red = reds[leftIndex] + (firstColumn - left) * steps[0];
                    double green = greens[leftIndex] + (firstColumn - left) * steps[1];
                    double blue = blues[leftIndex] + (firstColumn - left) * steps[2];
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += steps[0];
                        green += steps[1];
                        blue += steps[2];
                        // Adding 0.5 before the byte cast rounds to nearest, so a channel of 0.5
                        // becomes 128.
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Four-byte copy at byte offset column * 4, which is the int at index
                        // column.
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the triangle fill. Scanning, crossings and interpolation are the
        /// same; bytes are written red, green, blue, alpha into each row's byte array.
        /// </summary>
        static private void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DialogDesigner[] vertices)
        {
            double minY = vertices[0].userDataCache;
            double maxY = vertices[0].userDataCache;
            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].userDataCache)
                {
                    minY = vertices[index].userDataCache;
                }
                if (maxY < vertices[index].userDataCache)
                {
                    maxY = vertices[index].userDataCache;
                }
            }
            // A flat triangle covers no rows, so nothing is drawn.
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
            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];
            // Byte rows take red first and alpha last.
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
            // If firstRow is at or beyond the surface height, the clamped lastRow is smaller and
            // the loop does not run, so every row used here is a valid index into bitmap.
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    DialogDesigner start = vertices[edge];
                    DialogDesigner end = vertices[(edge + 1) % 3];
                    // The half-open test in IntersectEdge stops a vertex shared by two edges from
                    // adding a crossing from each of them.
                    if (IntersectEdge(row, start.messageInitialized, start.userDataCache, end.messageInitialized, end.userDataCache, ref xs[count]))
                    {
                        reds[count] = start.currentData + (end.currentData - start.currentData) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        greens[count] = start.timerEnabled + (end.timerEnabled - start.timerEnabled) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        blues[count] = start.captionDisposed + (end.captionDisposed - start.captionDisposed) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);
                        right = (int)Math.Ceiling(xs[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xs[1]);
                        right = (int)Math.Ceiling(xs[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                    {
                        firstColumn = 0;
                    }
                    if (lastColumn > width)
                    {
                        lastColumn = width;
                    }
                    // Same step rule as the int overload. A span from x 0.0 to 4.0 with green
                    // going from 0 to 1 steps by 0.25 per column.
                    double[] steps = { (reds[rightIndex] - reds[leftIndex]) / (right - left), (greens[rightIndex] - greens[leftIndex]) / (right - left), (blues[rightIndex] - blues[leftIndex]) / (right - left) };
                    double red = reds[leftIndex] + (firstColumn - left) * steps[0];
                    double green = greens[leftIndex] + (firstColumn - left) * steps[1];
                    double blue = blues[leftIndex] + (firstColumn - left) * steps[2];
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += steps[0];
                        green += steps[1];
                        blue += steps[2];
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Byte offset column * 4 is the first of the pixel's four bytes.
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// General-surface variant of the two-input draw. It checks whether the surface is a
        /// PdfIntRenderingSurface or a PdfByteRenderingSurface, then walks that single flat bitmap,
        /// where a pixel's index is row * width + column. Any other surface type gets no pixels.
        /// </summary>
        static internal void AddOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix toShading = GetShadingSpaceMatrix(shading, matrix);
            if (toShading == null)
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
            double[] input = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            // The int case is tried first and returns when done, so a surface is drawn at most
            // once.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            int[] intBitmap;
            int row;
            int column;
            double x;
            double y;
            if (intSurface != null)
            {
                intBitmap = intSurface.Bitmap;
                for (row = 0; row < height; row++)
                {
                    for (column = 0; column < width; column++)
                    {
                        x = column;
                        y = row;
                        toShading.TransformPoint(ref x, ref y);
                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            input[0] = x;
                            input[1] = y;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                            // Flat int index. Example: width 100, row 2, column 5 gives 205.
                            intBitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }
                return;
            }
            // Reached only when the surface is not an int surface.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int byteRow = 0; byteRow < height; byteRow++)
                {
                    for (int byteColumn = 0; byteColumn < width; byteColumn++)
                    {
                        double byteX = byteColumn;
                        double byteY = byteRow;
                        toShading.TransformPoint(ref byteX, ref byteY);
                        if (!(byteX < xMin) && !(byteX > xMax) && !(byteY < yMin) && !(byteY > yMax))
                        {
                            input[0] = byteX;
                            input[1] = byteY;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                            // The byte offset is the flat pixel index times 4. With width 100, row
                            // 2, column 5 it is 820.
                            Buffer.BlockCopy(rgb, 0, byteBitmap, (byteRow * width + byteColumn) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// General-surface axial draw. It picks the byte layout and bitmap from the concrete
        /// surface type, then uses the same lookup table and projection as the strip overloads with
        /// flat addressing. Surfaces that are neither int nor byte surfaces are left untouched.
        /// </summary>
        static internal void CheckTeltanex(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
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
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Held as Array so one Buffer.BlockCopy call serves both int[] and byte[] bitmaps,
            // since its offsets are in bytes for both.
            Array bitmap = null;
            // Slots start at 0 and are set only when a known surface type is found; otherwise
            // bitmap stays null and drawing is skipped.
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
                byte[] lookup = new byte[1024];
                byte[] rgb = new byte[3];
                // The table is built only after a usable bitmap is found, so unknown surfaces cost
                // no color conversions.
                for (int index = 0; index < messageInitialized; index++)
                {
                    input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    lookup[4 * index + alphaIndex] = (byte)alpha;
                    lookup[4 * index + redIndex] = rgb[0];
                    lookup[4 * index + greenIndex] = rgb[1];
                    lookup[4 * index + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double pointX = column;
                        double pointY = row;
                        inverse.TransformPoint(ref pointX, ref pointY);
                        // Same truncated projection. For an axis from (10, 10) to (10, 110), a
                        // mapped point (40, 60) gives 50 * 100 / 10000 * 255 = 127.5, so entry
                        // 127.
                        int position = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);
                        if (position < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            position = 0;
                        }
                        else if (position >= messageInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            position = 255;
                        }
                        // Byte offset (row * width + column) * 4 lands on the pixel's int, or on
                        // its first byte, in either bitmap.
                        Buffer.BlockCopy(lookup, position * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// General-surface radial draw. It uses the same quadratic and root choice as the strip
        /// overloads, writing through one Array into whichever flat bitmap the surface has.
        /// </summary>
        static internal void DeleteClient(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // Example: start circle (0, 0, 50) and end circle (0, 0, 10) give quadA = -1600. Since
            // the centers coincide and 0 < 40, the end circle counts as inside the start circle.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endInsideStart = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endInsideStart = true;
            }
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
            // Nothing is computed or drawn unless the surface supplied an int or byte bitmap.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] lookup = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < messageInitialized; index++)
                {
                    input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    lookup[4 * index + alphaIndex] = (byte)alpha;
                    lookup[4 * index + redIndex] = rgb[0];
                    lookup[4 * index + greenIndex] = rgb[1];
                    lookup[4 * index + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double pointX = column;
                        double pointY = row;
                        inverse.TransformPoint(ref pointX, ref pointY);
                        // Continuing the example, a pixel 30 from the center gives quadB = -2(50 *
                        // -40) = 4000 and quadC = 900 - 2500 = -1600.
                        double quadB = -2.0 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                        double parameter;
                        int position;
                        if (quadA == 0.0)
                        {
                            parameter = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double tLow, tHigh;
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
                            // For that pixel the discriminant is 16000000 - 10240000 = 5760000, so
                            // root is 2400. With quadA < 0, tHigh = -6400 / -3200 = 2 and tLow =
                            // -1600 / -3200 = 0.5. Because the end circle is inside and tLow >= 0,
                            // t is 0.5, a circle of radius 30, which gives entry 127.
                            if (endInsideStart)
                            {
                                if (tLow >= 0.0 || shading.Extend[0])
                                {
                                    parameter = tLow;
                                }
                                else
                                {
                                    parameter = tHigh;
                                }
                            }
                            else if (tHigh <= 1.0 || shading.Extend[1])
                            {
                                parameter = tHigh;
                            }
                            else
                            {
                                parameter = tLow;
                            }
                            // A circle with a negative radius is not drawn, so the pixel is
                            // skipped.
                            if (r0 + parameter * (r1 - r0) < 0.0)
                            {
                                continue;
                            }
                        }
                        position = (int)(parameter * 255);
                        if (position < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            position = 0;
                        }
                        if (position >= messageInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            position = 255;
                        }
                        // Byte offset into the flat bitmap; for int bitmaps it is four times the
                        // int index.
                        Buffer.BlockCopy(lookup, position * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// General-surface free-form mesh draw. Vertex reading and triangle building match the
        /// strip overloads, and the general FillTriangle resolves the bitmap type for each
        /// triangle.
        /// </summary>
        static internal void SortOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PackageCollection reader = new PackageCollection();
            if (!reader.ExitDrive(shading))
            {
                return;
            }
            DialogDesigner[] triangle = new DialogDesigner[] { new DialogDesigner(), new DialogDesigner(), new DialogDesigner() };
            while (!reader.FindPlugin)
            {
                DialogDesigner vertex = new DialogDesigner();
                // The returned flag chooses between starting a new triangle and extending the
                // previous one, as in the strip overloads.
                int flag = reader.SearchRegistry(vertex, matrix, renderingIntent);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.SearchRegistry(triangle[index], matrix, renderingIntent);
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
                // Each triangle is drawn as soon as it is complete.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// General-surface lattice draw, with the same two-row buffering and each triangle handed
        /// to the general FillTriangle.
        /// </summary>
        static internal void PrintDevice(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            PackageCollection reader = new PackageCollection();
            if (!reader.ExitDrive(shading))
            {
                return;
            }

            DialogDesigner[] vertices = new DialogDesigner[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new DialogDesigner();
            }
            if (!reader.SaveRegistry(vertices, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }
            int current = 0;
            while (true)
            {
                int currentOffset = current * verticesPerRow;
                int nextOffset = (1 - current) * verticesPerRow;
                // The loop ends only when this read fails.
                if (!reader.SaveRegistry(vertices, nextOffset, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }
                DialogDesigner[] triangle = new DialogDesigner[3];
                // Two triangles per cell, split along the same diagonal as the strip overloads.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }
                current = 1 - current;
            }
        }

        /// <summary>
        /// General-surface triangle fill. It resolves the bitmap and byte layout from the surface
        /// type on each call, then scans rows as the strip variants do, addressing pixels at byte
        /// offset (row * width + column) * 4.
        /// </summary>
        static private void FillTriangle(PdfRenderingSurface surface, int alpha, DialogDesigner[] vertices)
        {
            double minY = vertices[0].userDataCache;
            double maxY = vertices[0].userDataCache;
            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].userDataCache)
                {
                    minY = vertices[index].userDataCache;
                }
                if (maxY < vertices[index].userDataCache)
                {
                    maxY = vertices[index].userDataCache;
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
            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];
            // The Array type lets the same BlockCopy call write into int[] or byte[]. Slots stay 0
            // until a known surface type sets them.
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
            // Alpha is written into the slot chosen above once per triangle.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            // Rows run from the clamped first row to the clamped last row inclusive.
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    DialogDesigner start = vertices[edge];
                    DialogDesigner end = vertices[(edge + 1) % 3];
                    // Crossings and edge colors are collected exactly as in the strip variants.
                    if (IntersectEdge(row, start.messageInitialized, start.userDataCache, end.messageInitialized, end.userDataCache, ref xs[count]))
                    {
                        reds[count] = start.currentData + (end.currentData - start.currentData) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        greens[count] = start.timerEnabled + (end.timerEnabled - start.timerEnabled) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        blues[count] = start.captionDisposed + (end.captionDisposed - start.captionDisposed) * (row - start.userDataCache) / (end.userDataCache - start.userDataCache);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);
                        right = (int)Math.Ceiling(xs[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xs[1]);
                        right = (int)Math.Ceiling(xs[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                    {
                        firstColumn = 0;
                    }
                    if (lastColumn > width)
                    {
                        lastColumn = width;
                    }
                    // Same per-column steps over the unclamped span as the strip variants.
                    double[] steps = { (reds[rightIndex] - reds[leftIndex]) / (right - left), (greens[rightIndex] - greens[leftIndex]) / (right - left), (blues[rightIndex] - blues[leftIndex]) / (right - left) };
                    double red = reds[leftIndex] + (firstColumn - left) * steps[0];
                    double green = greens[leftIndex] + (firstColumn - left) * steps[1];
                    double blue = blues[leftIndex] + (firstColumn - left) * steps[2];
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += steps[0];
                        green += steps[1];
                        blue += steps[2];
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Flat byte offset for the pixel. With width 100, row 2, column 5 it is
                        // 820, the start of int 205 in an int bitmap.
                        Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
    }
}
