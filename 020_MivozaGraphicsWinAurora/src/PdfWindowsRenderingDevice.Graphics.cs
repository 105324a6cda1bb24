/*
 * Rasterizes PDF shadings directly into the pixel buffers of rendering surfaces, with one static
 * method per shading kind and per surface kind. Function-based, axial and radial shadings visit
 * every pixel, map it back through the inverted transform into shading space, and either evaluate
 * the shading there or read a colour from a 256-entry table built once per call. The two mesh
 * kinds read vertices from a FormService reader and pass each resulting triangle to FillTriangle,
 * a scanline filler that interpolates colour along the edges and then across each span. Every
 * algorithm appears three times: for strip surfaces with int rows, for strip surfaces with byte
 * rows, and for flat int or byte surfaces. Int targets receive bytes in B,G,R,A order and byte
 * targets in R,G,B,A order. Pixels a shading does not reach are never written, so only the covered
 * area of the surface changes.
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
    /// Stateless holder of the shading rasterizers. Every method is static and allocates its own
    /// scratch buffers, so separate calls share nothing except the surface they write to.
    /// </summary>
    internal class PageService
    {
        /// <summary>
        /// Number of entries in the colour lookup tables used by the axial and radial rasterizers.
        /// Valid indices are 0..255, and a computed index at or above this value counts as past the
        /// end of the gradient. This is unrelated to the FormStream field of the same name.
        /// </summary>
        internal const int filterInstance = 256;
        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It combines the inverse of the caller's transform with the inverse of the shading
        /// dictionary's Matrix entry. The function-based rasterizers use the result to find the
        /// point at which to evaluate the shading.
        /// </summary>
        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // A missing Matrix entry, or one that is not an array, leaves shadingMatrix as the
            // parameterless PdfMatrix. The array is read as six numbers in order.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(
                    matrixArray.GetElementAsNumber(0),
                    matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4),
                    matrixArray.GetElementAsNumber(5));
            }
            // Invert is called on new PdfMatrix instances built from the inputs rather than on the
            // passed matrices. Both inverses are combined into the first one, which is returned.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();
            inverse.Multiply(inverseShading, true);
            return inverse;

        }
        /// <summary>
        /// Finds where horizontal scanline y crosses the edge from (x0,y0) to (x1,y1), writing the
        /// crossing x into x. It returns false when the line misses the edge. FillTriangle calls it
        /// for each of a triangle's three edges on every row.
        /// </summary>
        static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge never yields a single crossing point, and the interpolation below
            // would divide by y1 - y0 = 0, so it is rejected.
            if (y0 == y1)
            {
                return false;
            }
            // The covered y range is half-open: the lower endpoint is included and the upper one
            // excluded, whichever way the edge points. A scanline through a vertex shared by two
            // edges is therefore counted only once, which keeps FillTriangle's crossing count at
            // two for ordinary rows.
            if (y0 < y1)
            {
                if (y < y0 ||
                    y >= y1)
                {
                    return false;
                }
            }
            else if (y < y1 ||
                y >= y0)
            {
                return false;
            }
            // Linear interpolation along the edge. For the edge (0,0)-(4,8) at y = 2 this gives x
            // = 0 + 4 * 2 / 8 = 1.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }
        /// <summary>
        /// Function-based shading on a strip surface with int rows. Each pixel is mapped into
        /// shading space and kept only if it falls inside the Domain rectangle; the shading is then
        /// evaluated there and the result written as one packed int per pixel.
        /// </summary>
        internal static void UncheckDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
        {
            // GetInverseShadingMatrix always returns a new instance, so this early return is never
            // taken by the shown code.
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            // The Domain is read as [xMin xMax yMin yMax]. When it is absent, the unit square [0 1
            // 0 1] is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain array that is present but has fewer than four numbers makes the call draw
            // nothing.
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            // Width and Height come from the base PdfRenderingSurface type, so the strip surface
            // is cast to reach them.
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double[] input = new double[2];
            double[] color;
            // One scratch buffer is reused for every pixel. ConvertToRgb writes the colour into
            // its leading bytes, and slot 3 starts out as the requested alpha.
            byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
            int[][] rows = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    // Each pixel is sampled at its integer corner, not its centre, before being
                    // mapped into shading space.
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Points outside the Domain rectangle are skipped, and the pixel keeps
                    // whatever the surface already held.
                    if (x < xMin ||
                       x > xMax ||
                       y < yMin ||
                       y > yMax)
                    {
                        continue;
                    }
                    input[0] = x;
                    input[1] = y;
                    // The shading function receives the two shading-space coordinates as its
                    // inputs. Its output components are then converted to RGB using the given
                    // rendering intent.
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);
                    // Packs the pixel as alpha in the top byte followed by red, green and blue.
                    // For example, alpha 255 with RGB (16, 32, 48) gives 0xFF102030; an alpha of
                    // 128 or more makes the int negative, but only the bit pattern matters.
                    rows[row][col] = (alpha << 24) +
                        (rgba[0] << 16) +
                        (rgba[1] << 8) +
                        rgba[2];
                }
            }
        }
        /// <summary>
        /// Byte-row strip version of the function-based rasterizer. Its mapping and Domain test
        /// match the int version, but each pixel is stored as four consecutive bytes instead of one
        /// packed int.
        /// </summary>
        internal static void UncheckDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            // Same Domain handling as the int overload: unit square by default, and nothing is
            // drawn if the array has fewer than four entries.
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
            double[] input = new double[2];
            double[] color;
            byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
            // Each element of Bitmap is one row of the strip, holding four bytes per pixel.
            byte[][] rows = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    // The pixel is taken from device space into shading space through the combined
                    // inverse matrix.
                    inverse.TransformPoint(ref x, ref y);
                    if (x < xMin ||
                        x > xMax ||
                        y < yMin ||
                        y > yMax)
                    {
                        continue;
                    }
                    input[0] = x;
                    input[1] = y;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);
                    // Copies the R,G,B bytes from ConvertToRgb plus the preset alpha into the
                    // pixel's four bytes, starting at byte col * 4 of the row.
                    Buffer.BlockCopy(rgba, 0, rows[row], col * 4, 4);
                }
            }
        }
        /// <summary>
        /// Axial shading on a strip surface with int rows. Each pixel is projected onto the line
        /// from (x0,y0) to (x1,y1). The projection fraction picks one of 256 precomputed colours,
        /// and the Extend flags decide whether pixels before the start or after the end are
        /// painted.
        /// </summary>
        internal static void EnableDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
        {
            // Coords must hold at least four numbers, x0 y0 x1 y1, otherwise nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null ||
                coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            // Domain supplies the parameter range t0..t1 used to build the colour table,
            // defaulting to 0..1. An array with a single entry is ignored.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared length of the axis, used to normalise the projection so that the start point
            // maps to 0 and the end point to 1.
            double lengthSquared = dx * dx + dy * dy;
            // Unlike the function-based path, only the device transform is inverted here; the
            // pixel is mapped into the space in which Coords are given.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            int[][] rows = surface.Bitmap;
            // These byte slots put B,G,R,A in memory. When a block of four is copied into an int
            // on a little-endian machine, it reads as 0xAARRGGBB, the same packing the
            // function-based int path builds with shifts.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] color;
            // Colour table of 256 entries of 4 bytes. Building it once means the shading function
            // runs 256 times per call, not once per pixel.
            byte[] lookup = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int step = 0; step < filterInstance; step++)
            {
                // Entry step holds the colour at t0 + (t1 - t0) * step / 256. With Domain [0 1],
                // entry 128 is the colour at 0.5, and the last entry sits at 255/256 of the range.
                input[0] = (t1 - t0) * step / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                lookup[4 * step + alphaIndex] = (byte)alpha;
                lookup[4 * step + redIndex] = rgb[0];
                lookup[4 * step + greenIndex] = rgb[1];
                lookup[4 * step + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // The dot product of the pixel offset with the axis, divided by the squared
                    // length, is the fraction along the axis; it is scaled to 0..255 and
                    // truncated. With the axis (0,0)-(100,0), point (50,0) gives 0.5 * 255 =
                    // 127.5, which becomes index 127.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
                    // Before the start point. Truncation toward zero means a fraction between
                    // -1/255 and 0 still gives index 0 and is painted even without extension.
                    if (index < 0)
                    {
                        // Without extension at the start, pixels before the axis start are left
                        // unpainted; with it they take the first table colour.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= filterInstance)
                    {
                        // Beyond the end point the same rule applies using Extend[1]; an extended
                        // pixel takes the last table entry, 255.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Buffer.BlockCopy offsets are in bytes, so col * 4 lands exactly on int
                    // element col of the row.
                    Buffer.BlockCopy(lookup, index * 4, rows[row], col * 4, 4);
                }
            }
        }
        /// <summary>
        /// Byte-row strip version of the axial rasterizer. The projection and Extend handling match
        /// the int version; only the byte order in the table differs.
        /// </summary>
        internal static void EnableDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null ||
                coords.Length < 4)
            {
                return;
            }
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
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // R,G,B,A order, so a copied table entry can go straight into the byte row.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] rows = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int step = 0; step < filterInstance; step++)
            {
                input[0] = (t1 - t0) * step / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                lookup[4 * step + alphaIndex] = (byte)alpha;
                lookup[4 * step + redIndex] = rgb[0];
                lookup[4 * step + greenIndex] = rgb[1];
                lookup[4 * step + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Same truncated projection fraction as the int overload, giving a table index
                    // in 0..255 for points between the two axis endpoints.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= filterInstance)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Four bytes per pixel, so pixel col starts at byte col * 4 of the row.
                    Buffer.BlockCopy(lookup, index * 4, rows[row], col * 4, 4);
                }
            }
        }
        /// <summary>
        /// Radial shading on a strip surface with int rows. For each pixel it solves for the
        /// parameter t at which the interpolated circle (centre from (x0,y0) to (x1,y1), radius
        /// from r0 to r1) passes through the pixel. It prefers the largest usable t, so later
        /// circles paint over earlier ones, and then reads the colour table.
        /// </summary>
        internal static void ResolveActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
        {
            // Coords must give six numbers: x0 y0 r0 x1 y1 r1. Anything shorter draws nothing.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null ||
                coords.Length < 6)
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
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            // Coefficient of t squared in |p - c(t)|^2 = r(t)^2. It is the squared centre distance
            // minus the squared radius difference, and it is the same for every pixel, so it is
            // computed once.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            // Marks the case in which the end circle lies wholly inside the start circle: the
            // start radius is larger and the centre distance, truncated to an integer, is less
            // than the radius difference. Root selection below then prefers the smaller t.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endInsideStart = true;
            }
            // B,G,R,A byte slots, as in the axial int path, giving 0xAARRGGBB on a little-endian
            // machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] rows = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[256 * 4];
            byte[] rgb = new byte[3];
            // Builds the same 256-entry colour table over the domain t0..t1 as the axial
            // rasterizer.
            for (int step = 0; step < filterInstance; step++)
            {
                input[0] = (t1 - t0) * step / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                lookup[4 * step + alphaIndex] = (byte)alpha;
                lookup[4 * step + redIndex] = rgb[0];
                lookup[4 * step + greenIndex] = rgb[1];
                lookup[4 * step + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Per-pixel linear and constant coefficients of the quadratic in t. With both
                    // circles centred at (0,0), r0 = 0 and r1 = 10, the pixel (5,0) gives quadB =
                    // 0 and quadC = 25.
                    double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    int index;
                    // With a zero leading coefficient the equation is linear and has one solution.
                    // This branch does no radius check, and quadB = 0 yields an infinite or NaN t.
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through the
                        // pixel, so it stays unpainted. In the example, quadA = -100, so the
                        // discriminant is 0 - 4 * (-100) * 25 = 10000.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow, tHigh;
                        // The roots are ordered so that tLow is always the smaller, whichever sign
                        // quadA has. In the example, quadA < 0 gives tHigh = -100 / -200 = 0.5 and
                        // tLow = 100 / -200 = -0.5.
                        if (quadA > 0)
                        {
                            tLow = (-quadB - root) / (2 * quadA);
                            tHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2 * quadA);
                            tLow = (-quadB + root) / (2 * quadA);
                        }
                        // When the end circle is nested in the start circle, the smaller root is
                        // taken unless it lies before the start without extension. In that case
                        // the larger root is used instead.
                        if (endInsideStart)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        // A negative interpolated radius means the chosen circle does not exist.
                        // The pixel is dropped, as with t = -1.5 above, where the radius would be
                        // 0 + (-1.5) * 10 = -15.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    // The parameter is scaled to a table index with truncation. t = 0.5 gives 127.
                    index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    // This is a separate test, not an else branch, but an index clamped to 0 above
                    // can never reach 256, so at most one of the two clamps takes effect.
                    if (index >= filterInstance)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(lookup, index * 4, rows[row], col * 4, 4);
                }
            }
        }
        /// <summary>
        /// Byte-row strip version of the radial rasterizer. The quadratic, root choice and Extend
        /// handling match the int version; table entries are stored as R,G,B,A.
        /// </summary>
        internal static void ResolveActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null ||
                coords.Length < 6)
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
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            // The same nesting test as the int overload, written as two nested conditions.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] rows = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int step = 0; step < filterInstance; step++)
            {
                input[0] = (t1 - t0) * step / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                lookup[4 * step + alphaIndex] = (byte)alpha;
                lookup[4 * step + redIndex] = rgb[0];
                lookup[4 * step + greenIndex] = rgb[1];
                lookup[4 * step + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Same per-pixel quadratic coefficients as the int overload, measured from the
                    // start circle's centre and radius.
                    double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    int index;
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow, tHigh;
                        if (quadA > 0)
                        {
                            tLow = (-quadB - root) / (2 * quadA);
                            tHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2 * quadA);
                            tLow = (-quadB + root) / (2 * quadA);
                        }
                        if (endInsideStart)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        // Circles with a negative radius at the chosen t are skipped, leaving the
                        // pixel untouched.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= filterInstance)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Copies the four R,G,B,A bytes of the table entry into the row at byte col *
                    // 4.
                    Buffer.BlockCopy(lookup, index * 4, rows[row], col * 4, 4);
                }
            }
        }
        /// <summary>
        /// Free-form triangle mesh on a strip surface with int rows. Vertices are read one at a
        /// time together with an edge flag, a triangle is assembled from the last three, and every
        /// assembled triangle is filled with interpolated colour.
        /// </summary>
        internal static void SearchQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
        {
            // The reader holds the position within the shading's vertex data. If ProcessPackage
            // returns false the mesh is not drawn at all.
            FormService reader = new FormService();
            if (!reader.ProcessPackage(shading))
            {
                return;
            }
            // Rolling window of the current triangle's three vertices. The slots are only
            // reassigned, so vertices from earlier triangles are reused by reference.
            FormStream[] triangle = new FormStream[]
            {
                new FormStream(), new FormStream(), new FormStream()
            };
            // The flag is read and a triangle filled on every pass until ProcessDeployment reports
            // true. The condition is checked only at the top, not between the reads of a flag-0
            // triangle.
            while (!reader.ProcessDeployment)
            {
                FormStream vertex = new FormStream();
                // FillTriangle applies no matrix, so the transform goes to the reader.
                // FillTriangle uses the vertex coordinates it receives directly as pixel
                // positions.
                int flag = reader.DisconnectForm(vertex, transform, intent);
                if (flag == 0)
                {
                    // Flag 0 starts a fresh triangle: this vertex plus two more read straight into
                    // the existing slot objects. The return values of those two reads are ignored.
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.DisconnectForm(triangle[index], transform, intent);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two vertices, so the new triangle
                    // is (old 1, old 2, new).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    // Every other non-zero flag keeps vertex 0 and the previous last vertex,
                    // giving (old 0, old 2, new), a fan around the first vertex.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Each flag, including a flag-0 start, yields exactly one filled triangle.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Byte-row strip version of the free-form mesh reader. It assembles triangles the same way
        /// and differs only in the FillTriangle overload it calls.
        /// </summary>
        internal static void SearchQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
        {
            FormService reader = new FormService();
            if (!reader.ProcessPackage(shading))
            {
                return;
            }
            FormStream[] triangle = new FormStream[]
            {
                new FormStream(), new FormStream(), new FormStream()
            };
            while (!reader.ProcessDeployment)
            {
                FormStream vertex = new FormStream();
                // Reads the next vertex and its edge flag; the flag decides how the window below
                // is updated.
                int flag = reader.DisconnectForm(vertex, transform, intent);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.DisconnectForm(triangle[index], transform, intent);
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
                // Resolves to the byte-row FillTriangle, which writes R,G,B,A bytes.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Lattice mesh on a strip surface with int rows. Rows of VerticesPerRow vertices are read
        /// one after another, and each pair of neighbouring rows is split into two triangles per
        /// column. Drawing ends when the reader cannot supply another full row.
        /// </summary>
        internal static void AttachXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
        {
            // VerticesPerRow is read from the shading dictionary, defaulting to 0, and truncated
            // to an int.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a column. The upper bound keeps
            // verticesPerRow * 2 below int overflow when the buffer is sized.
            if (verticesPerRow < 2 ||
                verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            FormService reader = new FormService();
            if (!reader.ProcessPackage(shading))
            {
                return;
            }
            // A buffer holding exactly two rows, used alternately as the current row and the next
            // row, so memory does not grow with the number of rows.
            FormStream[] vertices = new FormStream[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new FormStream();
            }
            // The first row goes into the lower half. If it cannot be read, nothing is drawn.
            if (!reader.ReplaceAddin(vertices, 0, verticesPerRow, transform, intent))
            {
                return;
            }
            // Selects which half holds the current row: 0 means the lower half, 1 the upper half.
            int current = 0;
            while (true)
            {
                // Start offsets of the two halves. With 3 vertices per row and current = 0,
                // currentStart = 0 and nextStart = 3; on the next pass they swap to 3 and 0.
                int currentStart = current * verticesPerRow;
                int nextStart = (1 - current) * verticesPerRow;
                // The next row overwrites the half that held the row before the current one. A
                // failed or short read ends the loop, and the method returns.
                if (!reader.ReplaceAddin(vertices, nextStart, verticesPerRow, transform, intent))
                {
                    return;
                }
                FormStream[] triangle = new FormStream[3];
                for (int col = 1; col < verticesPerRow; col++)
                {
                    // Splits the quad between columns col - 1 and col of the two rows. With 3 per
                    // row and col = 1, it fills (v1, v3, v0) and then (v1, v3, v4).
                    triangle[0] = vertices[currentStart + col];
                    triangle[1] = vertices[nextStart + col - 1];
                    triangle[2] = vertices[currentStart + col - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only the third corner changes, giving the second triangle of the quad.
                    // FillTriangle finishes before the slot is reused, so sharing the array is
                    // harmless.
                    triangle[2] = vertices[nextStart + col];
                    FillTriangle(surface, alpha, triangle);
                }
                // The row just read becomes the current row for the next pass.
                current = 1 - current;
            }
        }
        /// <summary>
        /// Byte-row strip version of the lattice mesh. Its row buffering and triangle split match
        /// the int version.
        /// </summary>
        internal static void AttachXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 ||
                verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            FormService reader = new FormService();
            if (!reader.ProcessPackage(shading))
            {
                return;
            }
            // Two rows of vertex objects, allocated once and refilled in place by the reader.
            FormStream[] vertices = new FormStream[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new FormStream();
            }
            if (!reader.ReplaceAddin(vertices, 0, verticesPerRow, transform, intent))
            {
                return;
            }
            int current = 0;
            while (true)
            {
                int currentStart = current * verticesPerRow;
                int nextStart = (1 - current) * verticesPerRow;
                // The next row is read into the half not holding the current row; a false return
                // stops drawing.
                if (!reader.ReplaceAddin(vertices, nextStart, verticesPerRow, transform, intent))
                {
                    return;
                }
                FormStream[] triangle = new FormStream[3];
                for (int col = 1; col < verticesPerRow; col++)
                {
                    triangle[0] = vertices[currentStart + col];
                    triangle[1] = vertices[nextStart + col - 1];
                    triangle[2] = vertices[currentStart + col - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + col];
                    // Second triangle of the quad, sharing its first two vertices with the one
                    // just filled.
                    FillTriangle(surface, alpha, triangle);
                }
                current = 1 - current;
            }
        }
        /// <summary>
        /// Scanline fill of one triangle on a strip surface with int rows. For each row it finds
        /// where the row crosses the edges, interpolates colour at each crossing, and then
        /// interpolates again across the span between them. The vertex field queryList is used as
        /// the y coordinate, filterInstance as x, and lastReason, firstGenerator and currentWrapper
        /// as red, green and blue in the range 0..1.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, FormStream[] vertices)
        {
            // Vertical extent of the triangle, taken from the three vertices' queryList values.
            double minY = vertices[0].queryList;
            double maxY = vertices[0].queryList;
            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].queryList)
                {
                    minY = vertices[vertex].queryList;
                }
                if (maxY < vertices[vertex].queryList)
                {
                    maxY = vertices[vertex].queryList;
                }
            }
            // A triangle whose three vertices share one y covers no rows, so nothing is drawn.
            if (minY == maxY)
            {
                return;
            }
            // Rows run from floor(minY) to ceil(maxY). For y from 2.3 to 7.6 that is rows 2 to 8,
            // after which both limits are clamped to the surface.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] rows = surface.Bitmap;
            // Alpha is the same for every pixel of the triangle, so it is set once; the cast keeps
            // only the low 8 bits of alpha.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            // Rows outside an edge's half-open range produce no crossing for that edge, so rows at
            // the clamped limits may have fewer than two crossings.
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    FormStream start = vertices[edge];
                    FormStream end = vertices[(edge + 1) % 3];
                    // Each edge runs from vertex i to vertex (i + 1) % 3, so the three edges close
                    // the triangle. A crossing is stored in the next free slot.
                    if (!IntersectEdge(row, start.filterInstance, start.queryList, end.filterInstance, end.queryList, ref edgeX[count]))
                    {
                        continue;
                    }
                    // Colour at the crossing is interpolated along the edge with the same fraction
                    // as x. On the edge from y 0 to y 8, row 2 takes a quarter of the way from the
                    // start colour to the end colour.
                    edgeRed[count] = start.lastReason +
                        (end.lastReason - start.lastReason) * (row - start.queryList) / (end.queryList - start.queryList);
                    edgeGreen[count] = start.firstGenerator +
                        (end.firstGenerator - start.firstGenerator) * (row - start.queryList) / (end.queryList - start.queryList);
                    edgeBlue[count] = start.currentWrapper +
                        (end.currentWrapper - start.currentWrapper) * (row - start.queryList) / (end.queryList - start.queryList);
                    count++;
                }
                // Only a row that crosses exactly two edges is painted; rows with fewer crossings
                // are skipped.
                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;
                    // Orders the two crossings so the span runs left to right. Left is rounded
                    // down and right rounded up, so a span from 3.4 to 6.2 covers columns 3 to 6.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftEdge = 0; rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftEdge = 1; rightEdge = 0;
                    }
                    int startCol = left;
                    int endCol = right;
                    // The span is clipped to the row. The end column is exclusive, so clamping it
                    // to width allows writing up to the last pixel.
                    if (startCol < 0)
                    {
                        startCol = 0;
                    }
                    if (endCol > width)
                    {
                        endCol = width;
                    }
                    // Per-column colour increment across the unclipped span, so clipping does not
                    // change the gradient.
                    double stepRed = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double stepGreen = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double stepBlue = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    // Starting colour at the first drawn column. When the span was clipped on the
                    // left, the colour is advanced by the number of skipped columns.
                    double red = edgeRed[leftEdge] + (startCol - left) * stepRed;
                    double green = edgeGreen[leftEdge] + (startCol - left) * stepGreen;
                    double blue = edgeBlue[leftEdge] + (startCol - left) * stepBlue;
                    for (int col = startCol; col < endCol; col++)
                    {
                        // The running colour is advanced before each write, so the first painted
                        // pixel already carries one step of increment.
                        red += stepRed;
                        green += stepGreen;
                        blue += stepBlue;
                        // Scales 0..1 colour to a byte with rounding: 0.5 gives (byte)128.0 = 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Byte offset col * 4 addresses int element col, so the B,G,R,A bytes form
                        // one 0xAARRGGBB pixel on a little-endian machine.
                        Buffer.BlockCopy(pixel, 0, rows[row], col * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Byte-row strip version of the triangle filler. The scanline and interpolation steps
        /// match the int version, and each pixel is written as R,G,B,A bytes.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, FormStream[] vertices)
        {
            double minY = vertices[0].queryList;
            double maxY = vertices[0].queryList;
            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].queryList)
                {
                    minY = vertices[vertex].queryList;
                }
                if (maxY < vertices[vertex].queryList)
                {
                    maxY = vertices[vertex].queryList;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            // Row range of the triangle before clipping to the surface height.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] rows = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // Rows below the surface bottom are never visited.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    FormStream start = vertices[edge];
                    FormStream end = vertices[(edge + 1) % 3];
                    // Looks for a crossing with each of the three edges; horizontal edges and
                    // edges not spanning this row add nothing.
                    if (!IntersectEdge(row, start.filterInstance, start.queryList, end.filterInstance, end.queryList, ref edgeX[count]))
                    {
                        continue;
                    }
                    edgeRed[count] = start.lastReason +
                        (end.lastReason - start.lastReason) * (row - start.queryList) / (end.queryList - start.queryList);
                    edgeGreen[count] = start.firstGenerator +
                        (end.firstGenerator - start.firstGenerator) * (row - start.queryList) / (end.queryList - start.queryList);
                    edgeBlue[count] = start.currentWrapper +
                        (end.currentWrapper - start.currentWrapper) * (row - start.queryList) / (end.queryList - start.queryList);
                    count++;
                }
                // Exactly two crossings define the span to paint on this row.
                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftEdge = 0; rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftEdge = 1; rightEdge = 0;
                    }
                    int startCol = left;
                    int endCol = right;
                    if (startCol < 0)
                    {
                        startCol = 0;
                    }
                    if (endCol > width)
                    {
                        endCol = width;
                    }
                    // Colour step per column across the full, unclipped span.
                    double stepRed = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double stepGreen = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double stepBlue = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startCol - left) * stepRed;
                    double green = edgeGreen[leftEdge] + (startCol - left) * stepGreen;
                    double blue = edgeBlue[leftEdge] + (startCol - left) * stepBlue;
                    for (int col = startCol; col < endCol; col++)
                    {
                        red += stepRed;
                        green += stepGreen;
                        blue += stepBlue;
                        // Rounds each 0..1 channel to a byte, so 0.25 gives 64.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Writes the four R,G,B,A bytes at byte col * 4 of the row.
                        Buffer.BlockCopy(pixel, 0, rows[row], col * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Function-based shading on a whole-surface bitmap. It accepts either the int or the byte
        /// surface type and indexes a single flat array row by row; any other surface type is left
        /// unchanged.
        /// </summary>
        internal static void UncheckDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            // Same Domain rules as the strip versions: unit square by default, and nothing is
            // drawn with fewer than four entries.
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
            byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
            // The int surface stores one packed int per pixel in one flat array.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] pixels = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        if (x < xMin ||
                            x > xMax ||
                            y < yMin ||
                            y > yMax)
                        {
                            continue;
                        }
                        input[0] = x;
                        input[1] = y;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);
                        // Flat index row * width + col assumes the bitmap rows are exactly width
                        // pixels long with no padding; the packing matches the strip int version.
                        pixels[row * width + col] = (alpha << 24) +
                            (rgba[0] << 16) +
                            (rgba[1] << 8) +
                            rgba[2];
                    }
                }
            }
            else
            {
                // The byte surface stores four R,G,B,A bytes per pixel in one flat array.
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] pixels = byteSurface.Bitmap;
                    for (int row = 0; row < height; row++)
                    {
                        for (int col = 0; col < width; col++)
                        {
                            double x = col;
                            double y = row;
                            inverse.TransformPoint(ref x, ref y);
                            if (x < xMin ||
                                x > xMax ||
                                y < yMin ||
                                y > yMax)
                            {
                                continue;
                            }
                            input[0] = x;
                            input[1] = y;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);
                            // Byte offset (row * width + col) * 4 addresses the pixel's first
                            // byte.
                            Buffer.BlockCopy(rgba, 0, pixels, (row * width + col) * 4, 4);
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Axial shading on a whole-surface bitmap of either int or byte type. The channel order is
        /// chosen from the surface type, and then the same table lookup as the strip versions runs
        /// over a flat array.
        /// </summary>
        internal static void EnableDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null ||
                coords.Length < 4)
            {
                return;
            }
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
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // Pixels stays null, and every channel index stays 0, for any other surface type; the
            // check below then skips all drawing.
            Array pixels = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
                // B,G,R,A byte slots for the int surface, giving 0xAARRGGBB when copied into an
                // int on a little-endian machine.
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
                    // R,G,B,A byte slots for the byte surface.
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    pixels = byteSurface.Bitmap;
                }
            }
            if (pixels != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] lookup = new byte[256 * 4];
                byte[] rgb = new byte[3];
                // 256-entry colour table over t0..t1, filled in the channel order chosen above.
                for (int step = 0; step < filterInstance; step++)
                {
                    input[0] = (t1 - t0) * step / 256 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                    lookup[4 * step + alphaIndex] = (byte)alpha;
                    lookup[4 * step + redIndex] = rgb[0];
                    lookup[4 * step + greenIndex] = rgb[1];
                    lookup[4 * step + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        // Fraction along the axis scaled to 0..255; points between the two axis
                        // endpoints give indices 0..255.
                        int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= filterInstance)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // The same byte offset works for both array types, since BlockCopy counts
                        // bytes and each pixel is 4 bytes in either layout.
                        Buffer.BlockCopy(lookup, index * 4, pixels, (row * width + col) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Radial shading on a whole-surface bitmap of either int or byte type. The root selection
        /// and Extend rules match the strip versions, and a flat array is written.
        /// </summary>
        internal static void ResolveActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null ||
                coords.Length < 6)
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
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            // Pixel-independent t-squared coefficient; zero means the circle parameter can be
            // found by solving a linear equation.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            // End circle nested inside the start circle, tested with the centre distance truncated
            // to an integer.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            // Channel order and target array are chosen from the surface type; unsupported types
            // leave pixels null and nothing is drawn.
            Array pixels = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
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
                    pixels = byteSurface.Bitmap;
                }
            }
            if (pixels != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] lookup = new byte[256 * 4];
                byte[] rgb = new byte[3];
                // Colour table built over the domain t0..t1 in the channel order chosen above.
                for (int step = 0; step < filterInstance; step++)
                {
                    input[0] = (t1 - t0) * step / 256 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                    lookup[4 * step + alphaIndex] = (byte)alpha;
                    lookup[4 * step + redIndex] = rgb[0];
                    lookup[4 * step + greenIndex] = rgb[1];
                    lookup[4 * step + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        // Quadratic coefficients for this pixel, measured from the start circle.
                        double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double t;
                        int index;
                        if (quadA == 0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double tLow, tHigh;
                            if (quadA > 0)
                            {
                                tLow = (-quadB - root) / (2 * quadA);
                                tHigh = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                tHigh = (-quadB - root) / (2 * quadA);
                                tLow = (-quadB + root) / (2 * quadA);
                            }
                            // Nested circles prefer the smaller root; otherwise the larger root is
                            // used unless it falls past an unextended end.
                            if (endInsideStart)
                            {
                                if (tLow >= 0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else if (tHigh <= 1 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }
                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                        // Truncated table index; values below 0 or at or above 256 are clamped or
                        // dropped according to Extend.
                        index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= filterInstance)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // Flat byte offset of the pixel, valid for both the int and the byte
                        // bitmap.
                        Buffer.BlockCopy(lookup, index * 4, pixels, (row * width + col) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Free-form triangle mesh on a whole-surface bitmap. It reads vertices and flags exactly
        /// as the strip versions do and calls the FillTriangle overload that takes
        /// PdfRenderingSurface.
        /// </summary>
        internal static void SearchQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
        {
            FormService reader = new FormService();
            if (!reader.ProcessPackage(shading))
            {
                return;
            }
            FormStream[] triangle = new FormStream[]
            {
                new FormStream(), new FormStream(), new FormStream()
            };
            while (!reader.ProcessDeployment)
            {
                FormStream vertex = new FormStream();
                // The flag read with each vertex decides whether a new triangle starts or the
                // previous one is extended.
                int flag = reader.DisconnectForm(vertex, transform, intent);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.DisconnectForm(triangle[index], transform, intent);
                    }
                }
                else
                {
                    // Flag 1 drops vertex 0 and keeps the last two; other non-zero flags keep
                    // vertex 0.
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
        /// Lattice mesh on a whole-surface bitmap. It uses the same two-row buffer and two
        /// triangles per column as the strip versions.
        /// </summary>
        internal static void AttachXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 ||
                verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            FormService reader = new FormService();
            if (!reader.ProcessPackage(shading))
            {
                return;
            }
            // Two rows of vertices; the size check above keeps this multiplication from
            // overflowing.
            FormStream[] vertices = new FormStream[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new FormStream();
            }
            if (!reader.ReplaceAddin(vertices, 0, verticesPerRow, transform, intent))
            {
                return;
            }
            int current = 0;
            while (true)
            {
                int currentStart = current * verticesPerRow;
                int nextStart = (1 - current) * verticesPerRow;
                // Reading stops at the first row the reader cannot supply, which ends drawing.
                if (!reader.ReplaceAddin(vertices, nextStart, verticesPerRow, transform, intent))
                {
                    return;
                }
                FormStream[] triangle = new FormStream[3];
                for (int col = 1; col < verticesPerRow; col++)
                {
                    // Triangles (current col, next col-1, current col-1) and then (current col,
                    // next col-1, next col) cover the quad between the two rows.
                    triangle[0] = vertices[currentStart + col];
                    triangle[1] = vertices[nextStart + col - 1];
                    triangle[2] = vertices[currentStart + col - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + col];
                    FillTriangle(surface, alpha, triangle);
                }
                current = 1 - current;
            }
        }
        /// <summary>
        /// Scanline triangle fill on a whole-surface bitmap of either int or byte type. The edge
        /// crossing and colour interpolation match the strip versions, and the pixel is written
        /// into a flat array.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, FormStream[] vertices)
        {
            double minY = vertices[0].queryList;
            double maxY = vertices[0].queryList;
            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].queryList)
                {
                    minY = vertices[vertex].queryList;
                }
                if (maxY < vertices[vertex].queryList)
                {
                    maxY = vertices[vertex].queryList;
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
            // Target array and channel order come from the surface type, as in the axial and
            // radial whole-surface methods.
            Array pixels = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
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
                    pixels = byteSurface.Bitmap;
                }
            }
            // Alpha is written into whichever slot the surface type selected, and is the same for
            // every pixel of the triangle.
            pixel[alphaIndex] = (byte)alpha;
            // Rows are clamped to the surface height, as the columns are clamped to width below.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    FormStream start = vertices[edge];
                    FormStream end = vertices[(edge + 1) % 3];
                    if (!IntersectEdge(row, start.filterInstance, start.queryList, end.filterInstance, end.queryList, ref edgeX[count]))
                    {
                        continue;
                    }
                    edgeRed[count] = start.lastReason +
                        (end.lastReason - start.lastReason) * (row - start.queryList) / (end.queryList - start.queryList);
                    edgeGreen[count] = start.firstGenerator +
                        (end.firstGenerator - start.firstGenerator) * (row - start.queryList) / (end.queryList - start.queryList);
                    edgeBlue[count] = start.currentWrapper +
                        (end.currentWrapper - start.currentWrapper) * (row - start.queryList) / (end.queryList - start.queryList);
                    count++;
                }
                // Painted only when the row meets exactly two edges.
                if (count == 2)
                {
                    int left, right, leftEdge, rightEdge;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftEdge = 0; rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftEdge = 1; rightEdge = 0;
                    }
                    int startCol = left;
                    int endCol = right;
                    if (startCol < 0)
                    {
                        startCol = 0;
                    }
                    if (endCol > width)
                    {
                        endCol = width;
                    }
                    // The increment spans the unclipped left-to-right width, so a span clipped at
                    // column 0 continues the same gradient.
                    double stepRed = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double stepGreen = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double stepBlue = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startCol - left) * stepRed;
                    double green = edgeGreen[leftEdge] + (startCol - left) * stepGreen;
                    double blue = edgeBlue[leftEdge] + (startCol - left) * stepBlue;
                    for (int col = startCol; col < endCol; col++)
                    {
                        red += stepRed;
                        green += stepGreen;
                        blue += stepBlue;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // The flat byte offset (row * width + col) * 4 is shared by the int and
                        // the byte layouts.
                        Buffer.BlockCopy(pixel, 0, pixels, (row * width + col) * 4, 4);
                    }
                }
            }
        }

    }
}
