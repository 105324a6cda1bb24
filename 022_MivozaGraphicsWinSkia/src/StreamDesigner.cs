/*
 * Rasterizes PDF shading patterns into RGBA pixel buffers, in three parallel sets of methods: one
 * for strip surfaces whose bitmap is an array of int rows, one for strip surfaces with byte rows,
 * and one for a single flat surface backed by either an int or a byte array. Each shading kind has
 * its own entry point: a two-input function sampled at every pixel, a one-input function along an
 * axis, a one-input function across a family of circles, and two triangle meshes read vertex by
 * vertex and filled with linearly interpolated color. The pixel-sampled kinds map every device
 * pixel back through an inverted matrix into shading space. The axis and circle kinds first build
 * a 256-entry color table from the shading function and then index into it per pixel. Int-backed
 * pixels are laid out as blue, green, red, alpha bytes (0xAARRGGBB as an int on little-endian
 * machines), byte-backed pixels as red, green, blue, alpha.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using MivaFen;
using SkiaSharp;

namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Every method is static, so callers pick the overload whose surface type matches their
    /// bitmap. The class keeps no state between calls.
    /// </summary>
    internal class StreamDesigner
    {


        /// <summary>
        /// Number of generated discrete values within domain range.
        /// </summary>
        internal const int uriToken = 256;

        /// <summary>
        /// Does nothing; all work is done through the static methods.
        /// </summary>
        public StreamDesigner()
        {
        }

        /// <summary>
        /// Builds the matrix that maps a device pixel into the shading's own coordinate space by
        /// combining the inverse of the device matrix with the inverse of the shading's Matrix
        /// entry. Invert is only called on new PdfMatrix instances built from the arguments, never
        /// on the caller's matrix object.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            // Stays default-constructed when the shading dictionary has no Matrix array.
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The as cast yields null both when the key is missing and when its value is not an
            // array.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                // Takes the first six entries, in order, as the matrix coefficients.
                shadingMatrix = new PdfMatrix(
                    matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            // Inverted in place, which is why a separate instance is built from the argument
            // first.
            inverseMatrix.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // Joins the two inverses into inverseMatrix. Matrix products are not commutative, so
            // the order of these two operands decides whether TransformPoint on the result lands
            // in domain space.
            inverseMatrix.Multiply(inverseShadingMatrix, true);

            return inverseMatrix;
        }

        /// <summary>
        /// Returns true if line segment AB, without its end point of greater y, intersects horizontal line CD.
        /// Also returns horizontal coordinate of the intersection point.
        /// If AB is collinear with CD, then returns false.
        /// </summary>
        private static bool IntersectHorizontal(
            int y,
            double ax, double ay, double bx, double by,
            ref double x)
        {
            // A horizontal edge either lies along the scanline or misses it, so it yields no
            // crossing. This test also keeps the division below away from zero.
            if (ay == by)
            {
                return false;
            }

            // The range test is half-open: the lower y end is included and the upper end excluded.
            // A vertex shared by two edges therefore counts once where one edge ends and the next
            // begins. A scanline through a triangle with area crosses exactly two edges, and the
            // scanline at the triangle's top y crosses none.
            if (ay < by)
            {
                if (y < ay || y >= by) { return false; }
            }
            else
            {
                if (y < by || y >= ay) { return false; }
            }

            // Linear interpolation along AB. For example, A(0,0), B(10,10) and y = 5 give x = 0 +
            // 10·5/10 = 5. The ref x is written only when the method returns true.
            x = ax + (bx - ax) * (y - ay) / (by - ay);

            return true;
        }

        /// <summary>
        /// Renders a shading whose color is a function of two inputs. Each pixel of the strip is
        /// mapped into shading space and skipped if it falls outside the Domain rectangle;
        /// otherwise its color is computed directly from the function, with no lookup table. Pixels
        /// outside the domain keep whatever the bitmap already held.
        /// </summary>
        internal static void DeployMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

            if (inverseMatrix == null) { return; }

            // Domain is read as [xmin xmax ymin ymax]; when it is absent, the unit square [0 1 0
            // 1] is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // A Domain array with fewer than four entries draws nothing.
            if (domain.Length < 4) { return; }

            double domainMinX = domain.GetElementAsNumber(0);
            double domainMaxX = domain.GetElementAsNumber(1);
            double domainMinY = domain.GetElementAsNumber(2);
            double domainMaxY = domain.GetElementAsNumber(3);

            // Width and Height are read through the base PdfRenderingSurface type. The strip
            // bitmap below is indexed by row, then column.
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            // This input array is reused for every pixel rather than allocated per pixel;
            // CalculateColor sees the same array with new contents each time.
            double[] functionDataPoint = new double[2];

            double[] functionDataPointRange;

            // Index 3 starts as the alpha byte. The color conversion writes its output from offset
            // 0.
            byte[] imageDataPoint = new byte[] { 0, 0, 0, (byte)alpha };

            int[][] bitmap = surface.Bitmap;

            for (int dy = 0; dy < height; dy++)
            {
                for (int dx = 0; dx < width; dx++)
                {
                    double x = dx;
                    double y = dy;

                    // The integer pixel coordinate itself is mapped, so pixel (dx, dy) is sampled
                    // at its corner, not its center.
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // The bounds are inclusive, so a point exactly on a domain edge is still
                    // shaded.
                    if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY) { continue; }

                    functionDataPoint[0] = x;
                    functionDataPoint[1] = y;

                    functionDataPointRange = shading.CalculateColor(functionDataPoint);

                    // Converts the function output from the shading's color space into RGB bytes
                    // at imageDataPoint[0..2].
                    shading.ColorSpace.ConvertToRgb(functionDataPointRange, 0, imageDataPoint, 0, colorConversionMode);

                    // Packs the pixel as 0xAARRGGBB; for example, alpha 255, red 16, green 32,
                    // blue 48 give (255<<24)+(16<<16)+(32<<8)+48. Alpha values of 128 and above
                    // set the sign bit, so the int is negative but its bits are as intended.
                    bitmap[dy][dx] = (alpha << 24) + (imageDataPoint[0] << 16) + (imageDataPoint[1] << 8) + imageDataPoint[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel function sampling as the int-strip overload, but each row is a byte array
        /// with four bytes per pixel in red, green, blue, alpha order.
        /// </summary>
        internal static void DeployMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

            if (inverseMatrix == null) { return; }

            // Falls back to the unit square when Domain is missing or is not an array.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) { return; }

            double domainMinX = domain.GetElementAsNumber(0);
            double domainMaxX = domain.GetElementAsNumber(1);
            double domainMinY = domain.GetElementAsNumber(2);
            double domainMaxY = domain.GetElementAsNumber(3);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double[] functionDataPoint = new double[2];

            double[] functionDataPointRange;

            // Bytes 0..2 receive the converted RGB and byte 3 holds alpha, so the whole array is
            // exactly one output pixel.
            byte[] imageDataPoint = new byte[] { 0, 0, 0, (byte)alpha };

            byte[][] bitmap = surface.Bitmap;

            for (int dy = 0; dy < height; dy++)
            {
                for (int dx = 0; dx < width; dx++)
                {
                    double x = dx;
                    double y = dy;

                    // Maps the pixel corner into shading space through the combined inverse
                    // matrix.
                    inverseMatrix.TransformPoint(ref x, ref y);

                    if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY) { continue; }

                    functionDataPoint[0] = x;
                    functionDataPoint[1] = y;

                    functionDataPointRange = shading.CalculateColor(functionDataPoint);

                    shading.ColorSpace.ConvertToRgb(functionDataPointRange, 0, imageDataPoint, 0, colorConversionMode);

                    // Copies all four bytes to byte offset dx*4 of row dy, because BlockCopy
                    // counts offsets in bytes.
                    Buffer.BlockCopy(imageDataPoint, 0, bitmap[dy], dx * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a shading whose color varies along the line from (x0,y0) to (x1,y1). Each pixel
        /// is projected onto that line, the projection is scaled to an index 0..255, and the color
        /// is read from a 256-entry table built once from the shading function. Before the start
        /// and past the end of the axis, Extend[0] and Extend[1] choose between clamping to the end
        /// color and leaving the pixel untouched.
        /// </summary>
        internal static void IncreaseDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must supply at least x0, y0, x1 and y1; otherwise nothing is drawn.
            if (coords == null || coords.Length < 4) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain [t0 t1] is the parameter range the function is evaluated over. An array with
            // fewer than two entries leaves the default 0..1.
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double vx = x1 - x0;
            double vy = y1 - y0;
            // The squared axis length is the divisor that turns the dot product below into a
            // fraction of the axis.
            double lengthSquared = vx * vx + vy * vy;

            // Unlike the function-sampled overloads, only the device matrix is inverted here; the
            // shading's Matrix entry is not consulted.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Byte positions within one table entry: blue first and alpha last, matching the
            // int-backed pixel layout.
            int blue = 0;
            int green = 1;
            int red = 2;
            int alphaIndex = 3;

            double[] argb = new double[1];

            double[] rgb;

            // One 4-byte pixel per table entry, 256 entries in all.
            byte[] interpolated = new byte[4 * 256];

            // Receives the three converted RGB bytes for each table entry.
            byte[] buffer = new byte[3];

            for (int i = 0; i < StreamDesigner.uriToken; i++)
            {
                // Entry i samples t0 + (t1 - t0)·i/256. With the default domain, entry 0 is 0,
                // entry 128 is 0.5 and entry 255 is 255/256 ≈ 0.996, so t1 itself is not sampled.
                argb[0] = (t1 - t0) * i / 256.0 + t0;

                rgb = shading.CalculateColor(argb);

                shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorConversionMode);

                // Fills the entry in blue, green, red, alpha order, so a 4-byte copy into an int
                // pixel reads as 0xAARRGGBB on little-endian machines.
                interpolated[4 * i + alphaIndex] = (byte)alpha;
                interpolated[4 * i + red] = buffer[0];
                interpolated[4 * i + green] = buffer[1];
                interpolated[4 * i + blue] = buffer[2];
            }

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double dpx = x;
                    double dpy = y;

                    // Moves the device pixel into shading space before projecting it onto the
                    // axis.
                    inverseMatrix.TransformPoint(ref dpx, ref dpy);

                    // The dot product of (point - start) with the axis, divided by the squared
                    // length, is the fraction t along the axis; multiplied by 255 it becomes the
                    // table index. With start (0,0), end (100,0) and point (50,20): (50·100 +
                    // 20·0)/10000·255 = 127.5, truncated to 127. The cast truncates toward zero,
                    // so fractions just below 0 (above -1/255) still give index 0.
                    int i = (int)(((dpx - x0) * vx + (dpy - y0) * vy) / lengthSquared * 255.0);

                    if (i < 0)
                    {
                        // Before the start of the axis: clamp to the first color when Extend[0] is
                        // set, otherwise leave the pixel as it was.
                        if (!shading.Extend[0]) { continue; }
                        i = 0;
                    }
                    else if (i >= StreamDesigner.uriToken)
                    {
                        // Past the end of the axis, Extend[1] plays the same role with the last
                        // entry. For example, fraction 1.2 gives index 306, which lands here.
                        if (!shading.Extend[1]) { continue; }
                        i = 255;
                    }

                    // Copies the four bytes of entry i into the int row. BlockCopy counts in
                    // bytes, so pixel x starts at byte offset x*4.
                    Buffer.BlockCopy(interpolated, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill as in the int-strip overload, with the table laid out red, green, blue, alpha
        /// to match byte rows.
        /// </summary>
        internal static void IncreaseDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            // The same two-entry minimum as in the other overloads, written as two nested tests.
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

            double vx = x1 - x0;
            double vy = y1 - y0;
            double lengthSquared = vx * vx + vy * vy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            // Only the device matrix is inverted; the shading's own Matrix entry plays no part in
            // the axial fill.
            inverseMatrix.Invert();

            // Byte-row order: red first, alpha last.
            int red = 0;
            int green = 1;
            int blue = 2;
            int alphaIndex = 3;

            double[] argb = new double[1];

            double[] rgb;

            byte[] interpolated = new byte[4 * 256];

            byte[] buffer = new byte[3];

            for (int i = 0; i < StreamDesigner.uriToken; i++)
            {
                argb[0] = (t1 - t0) * i / 256.0 + t0;

                rgb = shading.CalculateColor(argb);

                shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorConversionMode);

                interpolated[4 * i + alphaIndex] = (byte)alpha;
                interpolated[4 * i + red] = buffer[0];
                interpolated[4 * i + green] = buffer[1];
                interpolated[4 * i + blue] = buffer[2];
            }

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double dpx = x;
                    double dpy = y;

                    inverseMatrix.TransformPoint(ref dpx, ref dpy);

                    // Projection fraction scaled to an index. A point a quarter of the way along
                    // the axis gives 0.25·255 = 63.75, truncated to 63.
                    int i = (int)(((dpx - x0) * vx + (dpy - y0) * vy) / lengthSquared * 255.0);

                    if (i < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        i = 0;
                    }
                    else if (i >= StreamDesigner.uriToken)
                    {
                        if (!shading.Extend[1]) { continue; }
                        i = 255;
                    }

                    // Writes the 4 table bytes to row y at byte offset x*4.
                    Buffer.BlockCopy(interpolated, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a shading defined by two circles. For each pixel it solves for the parameter t
        /// at which the circle interpolated between (x0,y0,r0) and (x1,y1,r1) passes through the
        /// pixel, picks the root that the circles' layout and the Extend flags call for, and looks
        /// the color up in the same kind of 256-entry table the axial fill uses. Pixels with no
        /// real solution, or whose chosen circle has a negative radius, are left untouched.
        /// </summary>
        internal static void LoadAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0, y0, r0, x1, y1 and r1.
            if (coords == null || coords.Length < 6) { return; }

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

            // Quadratic coefficient of t: squared center distance minus squared radius difference.
            // Circle t has center p0 + t(p1 - p0) and radius r0 + t(r1 - r0), and requiring |p -
            // center|² = radius² gives w·t² + b·t + c = 0, with b and c computed per pixel below.
            // w is zero when the center distance equals |r1 - r0|, which turns the equation
            // linear.
            double w = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Set when the first circle strictly contains the second. This flips the root
            // preference toward the smaller t.
            bool special = false;

            if (r0 > r1)
            {
                // The distance is truncated to an int before the comparison. Distance 4.9 with r0
                // - r1 = 5 becomes 4 < 5, so the case is special. Distance 5.0 against 4.5 stays
                // 5, which is not less, so it is not special.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1)) { special = true; }
            }

            // Table entries are blue, green, red, alpha, as in the int-backed axial table.
            int blue = 0;
            int green = 1;
            int red = 2;
            int alphaIndex = 3;
            byte[] interpolated = new byte[4 * 256];

            int[][] bitmap = surface.Bitmap;

            byte[] buffer = new byte[3];

            double[] argb = new double[1];

            double[] rgb;

            for (int i = 0; i < StreamDesigner.uriToken; i++)
            {
                // Same sampling of the domain as the axial fill: t0 + (t1 - t0)·i/256.
                argb[0] = (t1 - t0) * i / 256.0 + t0;

                rgb = shading.CalculateColor(argb);

                shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorConversionMode);

                interpolated[4 * i + alphaIndex] = (byte)alpha;
                interpolated[4 * i + red] = buffer[0];
                interpolated[4 * i + green] = buffer[1];
                interpolated[4 * i + blue] = buffer[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double dpx = x;
                    double dpy = y;

                    inverseMatrix.TransformPoint(ref dpx, ref dpy);

                    // Linear coefficient: -2 times ((p - p0)·(p1 - p0) + r0(r1 - r0)).
                    double b = -2.0 * ((dpx - x0) * (x1 - x0) + (dpy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // Constant term: squared distance from p to the first center, minus r0².
                    double c = (dpx - x0) * (dpx - x0) + (dpy - y0) * (dpy - y0) - r0 * r0;

                    double t;

                    // Linear case when w is exactly zero: t = -c/b.
                    if (w == 0) { t = -c / b; }
                    else
                    {
                        // Discriminant. A negative value means no circle of the family passes
                        // through this pixel, so the pixel is skipped.
                        double a = b * b - 4 * w * c;

                        if (a < 0) { continue; }

                        double root = Math.Sqrt(a);
                        double temp0;
                        double temp1;
                        // Both branches leave temp0 as the smaller root and temp1 as the larger,
                        // because dividing by a negative 2w reverses the order of -b - root and -b
                        // + root. Example with both circles centered at the origin, r0 = 0, r1 =
                        // 100, pixel (50,0): w = -10000, b = 0, c = 2500, a = 1e8, root = 1e4, so
                        // temp1 = 0.5 and temp0 = -0.5.
                        if (w > 0)
                        {
                            temp0 = (-b - root) / (2 * w);
                            temp1 = (-b + root) / (2 * w);
                        }
                        else
                        {
                            temp1 = (-b - root) / (2 * w);
                            temp0 = (-b + root) / (2 * w);
                        }

                        if (special)
                        {
                            // When the first circle contains the second, the smaller root is kept
                            // if it is not negative or if Extend[0] allows it; otherwise the
                            // larger root is used.
                            if (temp0 >= 0 || shading.Extend[0]) { t = temp0; }
                            else { t = temp1; }
                        }
                        else
                        {
                            // Otherwise the larger root is taken while it is at most 1 or
                            // Extend[1] allows it, else the smaller one. In the example above this
                            // gives t = 0.5.
                            if (temp1 <= 1 || shading.Extend[1]) { t = temp1; }
                            else { t = temp0; }
                        }

                        // A negative interpolated radius is not a real circle, so the pixel is
                        // left alone. For the example the radius is 0 + 0.5·100 = 50.
                        if (r0 + t * (r1 - r0) < 0) { continue; }
                    }

                    // Scales t to a table index, truncating toward zero; t = 0.5 gives 127.
                    int k = (int)(t * 255);

                    // Below the first circle: clamp to entry 0 when Extend[0] is set, otherwise
                    // skip the pixel.
                    if (k < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        k = 0;
                    }
                    // This is a separate if rather than an else-if; after the first clamp k is 0
                    // and cannot match it.
                    if (k >= StreamDesigner.uriToken)
                    {
                        if (!shading.Extend[1]) { continue; }
                        k = 255;
                    }

                    // Copies the four bytes of entry k into row y at byte offset x*4.
                    Buffer.BlockCopy(interpolated, k * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Two-circle fill identical to the int-strip overload, except that table entries, and
        /// therefore pixels, are ordered red, green, blue, alpha.
        /// </summary>
        internal static void LoadAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) { return; }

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

            // w depends only on the two circles, so it is computed once, outside the pixel loops.
            double w = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool special = false;

            if (r0 > r1)
            {
                // Containment test with the same integer truncation of the center distance as the
                // int-strip overload.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1)) { special = true; }
            }

            int red = 0;
            int green = 1;
            int blue = 2;
            int alphaIndex = 3;
            byte[] interpolated = new byte[4 * 256];

            byte[][] bitmap = surface.Bitmap;

            byte[] buffer = new byte[3];

            double[] argb = new double[1];

            double[] rgb;

            for (int i = 0; i < StreamDesigner.uriToken; i++)
            {
                argb[0] = (t1 - t0) * i / 256.0 + t0;

                rgb = shading.CalculateColor(argb);

                shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorConversionMode);

                interpolated[4 * i + alphaIndex] = (byte)alpha;
                interpolated[4 * i + red] = buffer[0];
                interpolated[4 * i + green] = buffer[1];
                interpolated[4 * i + blue] = buffer[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double dpx = x;
                    double dpy = y;

                    inverseMatrix.TransformPoint(ref dpx, ref dpy);

                    double b = -2.0 * ((dpx - x0) * (x1 - x0) + (dpy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (dpx - x0) * (dpx - x0) + (dpy - y0) * (dpy - y0) - r0 * r0;

                    double t;

                    // In the linear case no root choice is made and the negative-radius test below
                    // is not applied.
                    if (w == 0) { t = -c / b; }
                    else
                    {
                        double a = b * b - 4 * w * c;

                        // No real root: the pixel keeps its existing color.
                        if (a < 0) { continue; }

                        double root = Math.Sqrt(a);
                        double temp0;
                        double temp1;
                        if (w > 0)
                        {
                            temp0 = (-b - root) / (2 * w);
                            temp1 = (-b + root) / (2 * w);
                        }
                        else
                        {
                            temp1 = (-b - root) / (2 * w);
                            temp0 = (-b + root) / (2 * w);
                        }

                        if (special)
                        {
                            // Smaller root first when the first circle encloses the second.
                            if (temp0 >= 0 || shading.Extend[0]) { t = temp0; }
                            else { t = temp1; }
                        }
                        else
                        {
                            // Larger root first in every other layout, bounded by 1 unless
                            // Extend[1] is set.
                            if (temp1 <= 1 || shading.Extend[1]) { t = temp1; }
                            else { t = temp0; }
                        }

                        if (r0 + t * (r1 - r0) < 0) { continue; }
                    }

                    // Index 255·t; t = 1 gives 255, the last entry.
                    int k = (int)(t * 255);

                    if (k < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        k = 0;
                    }
                    if (k >= StreamDesigner.uriToken)
                    {
                        if (!shading.Extend[1]) { continue; }
                        k = 255;
                    }

                    // Byte rows take the red, green, blue, alpha entry unchanged.
                    Buffer.BlockCopy(interpolated, k * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. A reader built on the shading hands over one vertex at
        /// a time together with an edge flag, and each vertex read completes a triangle that is
        /// filled immediately. Flag 0 starts a new triangle and reads its remaining two vertices at
        /// once. Flag 1 reuses the previous triangle's last two vertices, and any other flag keeps
        /// the previous first vertex and the previous last one.
        /// </summary>
        internal static void RegisterDisk(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            EditorOptions reader = new EditorOptions();

            // IncreaseNode must succeed before any vertex is read; when it fails, nothing is
            // drawn.
            if (!reader.IncreaseNode(shading))
            {
                return;
            }

            // Three placeholder vertices so that no slot is ever null.
            StubScope[] vertices = new StubScope[] { new StubScope(), new StubScope(), new StubScope() };

            // Loops until the reader's RegisterCommand turns true.
            while (!reader.RegisterCommand)
            {
                // A fresh object on every pass, because the slots hold references: reusing one
                // object would let the next read overwrite a vertex still held in a slot.
                StubScope vertex = new StubScope();

                // OrderAction fills vertex, given matrix and colorConversionMode, and returns the
                // flag that decides how the vertex joins the previous triangle.
                int direction = reader.OrderAction(vertex, matrix, colorConversionMode);

                if (direction == 0)
                {
                    vertices[0] = vertex;

                    // The next two vertices are read in place into the objects already in slots 1
                    // and 2.
                    for (int i = 1; i < 3; i++)
                    {
                        int directionCheck = reader.OrderAction(vertices[i], matrix, colorConversionMode);
                    }
                }
                else
                {
                    if (direction == 1)
                    {
                        // Flag 1: the new triangle shares the previous triangle's second and third
                        // vertices.
                        vertices[0] = vertices[1];
                    }
                    // For every nonzero flag, the previous last vertex moves to slot 1 and the new
                    // vertex takes slot 2.
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // Every pass fills exactly one triangle, including the first one after a flag-0
                // start.
                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Same mesh walk as the int-strip overload; only the FillTriangle overload that receives
        /// the byte surface differs.
        /// </summary>
        internal static void RegisterDisk(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            EditorOptions reader = new EditorOptions();

            if (!reader.IncreaseNode(shading))
            {
                return;
            }

            StubScope[] vertices = new StubScope[] { new StubScope(), new StubScope(), new StubScope() };

            while (!reader.RegisterCommand)
            {
                StubScope vertex = new StubScope();

                int direction = reader.OrderAction(vertex, matrix, colorConversionMode);

                // Flag 0 discards all three previous vertices.
                if (direction == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int directionCheck = reader.OrderAction(vertices[i], matrix, colorConversionMode);
                    }
                }
                else
                {
                    if (direction == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // Fills the triangle now held in the three slots.
                FillTriangle(surface, alpha, vertices);
            }
        }
        /// <summary>
        /// Draws a lattice mesh. Vertices arrive a full row at a time, each pair of adjacent rows
        /// forms a strip of quads, and each quad is split into two triangles for FillTriangle. Two
        /// rows are kept in one array of 2·verticesPerRow slots, and the halves swap roles after
        /// each strip, so each row is read only once.
        /// </summary>
        internal static void NavigateXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            // VerticesPerRow defaults to 0 when missing, which the next check rejects.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a quad. The upper bound keeps
            // verticesPerRow * 2 from overflowing an int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) { return; }

            EditorOptions reader = new EditorOptions();

            if (!reader.IncreaseNode(shading))
            {
                return;
            }

            // One half of the array holds one row and the other half holds the other; which half
            // is current alternates.
            StubScope[] rows = new StubScope[verticesPerRow * 2];

            for (int f = 0; f < rows.Length; f++)
            {
                rows[f] = new StubScope();
            }

            // Reads the first row into slots 0..verticesPerRow-1. If this fails there is not even
            // one row, so nothing is drawn.
            if (!reader.CloseMethod(rows, 0, verticesPerRow, matrix, colorConversionMode))
            {
                return;
            }

            // 0 means the current row is in the first half, 1 means the second half.
            int direction = 0;

            // Ends only when CloseMethod can no longer supply a full row.
            while (true)
            {
                int currentRow = direction * verticesPerRow;
                // With direction 0 and verticesPerRow = 3: currentRow = 0 and nextRow = 3. After
                // the swap, currentRow = 3 and nextRow = 0, so the older row is overwritten.
                int nextRow = (1 - direction) * verticesPerRow;

                if (!reader.CloseMethod(rows, nextRow, verticesPerRow, matrix, colorConversionMode))
                {
                    return;
                }

                // Reused for both triangles of every quad; FillTriangle reads the three references
                // on each call.
                StubScope[] vertices = new StubScope[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Quad between columns i-1 and i: the first triangle is current[i], next[i-1],
                    // current[i-1]. With verticesPerRow = 3 and direction 0, i = 1 gives rows[1],
                    // rows[3], rows[0].
                    vertices[0] = rows[currentRow + i];
                    vertices[1] = rows[nextRow + i - 1];
                    vertices[2] = rows[currentRow + i - 1];

                    FillTriangle(surface, alpha, vertices);

                    // The second triangle keeps the diagonal current[i] to next[i-1] and adds
                    // next[i], which is rows[4] in the example.
                    vertices[2] = rows[nextRow + i];

                    FillTriangle(surface, alpha, vertices);
                }

                // The row just read becomes the current row for the next strip.
                direction = 1 - direction;
            }
        }

        /// <summary>
        /// Lattice walk identical to the int-strip overload, filling through the byte-row
        /// FillTriangle.
        /// </summary>
        internal static void NavigateXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) { return; }

            EditorOptions reader = new EditorOptions();

            if (!reader.IncreaseNode(shading))
            {
                return;
            }

            StubScope[] rows = new StubScope[verticesPerRow * 2];

            for (int f = 0; f < rows.Length; f++)
            {
                rows[f] = new StubScope();
            }

            if (!reader.CloseMethod(rows, 0, verticesPerRow, matrix, colorConversionMode))
            {
                return;
            }

            int direction = 0;

            while (true)
            {
                int currentRow = direction * verticesPerRow;
                int nextRow = (1 - direction) * verticesPerRow;

                // Loads the following row into the half that is not current.
                if (!reader.CloseMethod(rows, nextRow, verticesPerRow, matrix, colorConversionMode))
                {
                    return;
                }

                StubScope[] vertices = new StubScope[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = rows[currentRow + i];
                    vertices[1] = rows[nextRow + i - 1];
                    vertices[2] = rows[currentRow + i - 1];

                    FillTriangle(surface, alpha, vertices);

                    vertices[2] = rows[nextRow + i];

                    FillTriangle(surface, alpha, vertices);
                }

                direction = 1 - direction;
            }
        }

        /// <summary>
        /// Fills one triangle with colors interpolated linearly between its three vertices. Each
        /// vertex supplies a position (uriToken as x, userDataEnabled as y) and three components
        /// (childPath, currentGenerator, lastMessage), which are multiplied by 255, so values 0..1
        /// map to bytes 0..255. The method walks every scanline between the lowest and highest y,
        /// finds where two edges cross it, interpolates color along those edges, then steps the
        /// color across the span.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, StubScope[] vertices)
        {
            double minimumAY = vertices[0].userDataEnabled;
            double maximumAY = vertices[0].userDataEnabled;

            for (int i = 1; i < 3; i++)
            {
                if (minimumAY > vertices[i].userDataEnabled) { minimumAY = vertices[i].userDataEnabled; }
                if (maximumAY < vertices[i].userDataEnabled) { maximumAY = vertices[i].userDataEnabled; }
            }

            // A triangle whose vertices all share one y covers no scanline span and is skipped.
            if (minimumAY == maximumAY) { return; }

            // The scanline range covers every integer row the triangle touches: y from 2.4 to 7.2
            // gives rows 2 through 8 before clamping.
            int minimumAX = (int)Math.Floor(minimumAY);
            int maximumAX = (int)Math.Ceiling(maximumAY);

            // Rows above the surface are clipped here; the bottom is clipped to height - 1 further
            // down.
            if (minimumAX < 0) { minimumAX = 0; }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] interpolated = new byte[4];
            double[] px = new double[3];
            double[] f = new double[3];
            double[] g = new double[3];
            double[] h = new double[3];

            int blue = 0;
            int green = 1;
            int red = 2;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            // Alpha is the same for every pixel of the triangle, so it is set once.
            interpolated[alphaIndex] = (byte)alpha;

            // Clips the last scanline to the surface height.
            if (maximumAX >= height) { maximumAX = height - 1; }

            for (int y = minimumAX; y <= maximumAX; y++)
            {
                int count = 0;

                // Tests each edge i→i+1, wrapping from 2 back to 0. px, f, g and h record the
                // crossing x and the three components there. Because IntersectHorizontal is
                // half-open, count ends at 0 or 2 for a triangle with area.
                for (int i = 0; i < 3; i++)
                {
                    StubScope vertexA = vertices[i];
                    StubScope vertexB = vertices[(i + 1) % 3];
                    if (IntersectHorizontal(y, vertexA.uriToken, vertexA.userDataEnabled, vertexB.uriToken, vertexB.userDataEnabled, ref px[count]))
                    {
                        // Component value at the crossing, interpolated along the edge by the same
                        // fraction (y - ay)/(by - ay) used for x. The denominator is nonzero
                        // because horizontal edges were already rejected.
                        f[count] = vertexA.childPath + (vertexB.childPath - vertexA.childPath) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        g[count] = vertexA.currentGenerator + (vertexB.currentGenerator - vertexA.currentGenerator) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        h[count] = vertexA.lastMessage + (vertexB.lastMessage - vertexA.lastMessage) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        count++;
                    }
                }

                // Rows without exactly two crossings draw nothing, including the row at the
                // triangle's top y.
                if (count == 2)
                {
                    int minimumX;
                    int maximumX;

                    int farFirst;
                    int farSecond;

                    // Orders the two crossings left to right; farFirst indexes the left crossing's
                    // color and farSecond the right one's.
                    if (px[0] < px[1])
                    {
                        // Widens the span to whole pixels: crossings at 2.3 and 7.6 give columns 2
                        // through 8, and pixels 2..7 are written because endX is exclusive.
                        minimumX = (int)Math.Floor(px[0]);
                        maximumX = (int)Math.Ceiling(px[1]);

                        farFirst = 0;
                        farSecond = 1;
                    }
                    else
                    {
                        minimumX = (int)Math.Floor(px[1]);
                        maximumX = (int)Math.Ceiling(px[0]);

                        farFirst = 1;
                        farSecond = 0;
                    }

                    int startX = minimumX;
                    int endX = maximumX;

                    // Clips the span to the surface; the starting color below is adjusted for any
                    // columns cut off on the left.
                    if (startX < 0) { startX = 0; }
                    if (endX > width) { endX = width; }

                    // Per-pixel color step over the unclipped span width; for columns 2..8, each
                    // component moves 1/6 of its difference per pixel. When both crossings round
                    // to the same column the width is zero, but then startX is not below endX and
                    // the loop writes nothing.
                    double dr = (f[farSecond] - f[farFirst]) / (maximumX - minimumX);
                    double dg = (g[farSecond] - g[farFirst]) / (maximumX - minimumX);
                    double db = (h[farSecond] - h[farFirst]) / (maximumX - minimumX);

                    // Starting color advanced past the clipped columns: a span starting at -3 and
                    // clipped to 0 starts at f[farFirst] + 3·dr.
                    double r = f[farFirst] + (startX - minimumX) * dr;
                    double green1 = g[farFirst] + (startX - minimumX) * dg;
                    double blue1 = h[farFirst] + (startX - minimumX) * db;

                    for (int x = startX; x < endX; x++)
                    {
                        // Steps before writing, so pixel startX receives the color one step past
                        // the span start.
                        r += dr;
                        green1 += dg;
                        blue1 += db;

                        // Component values 0..1 become bytes 0..255, rounded by adding 0.5 before
                        // the cast.
                        interpolated[red] = (byte)(r * 255 + 0.5);
                        interpolated[green] = (byte)(green1 * 255 + 0.5);
                        interpolated[blue] = (byte)(blue1 * 255 + 0.5);

                        // Writes four bytes (blue, green, red, alpha) into row y at byte offset
                        // x*4.
                        Buffer.BlockCopy(interpolated, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same scanline fill as the int-strip FillTriangle, writing red, green, blue, alpha into
        /// byte rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, StubScope[] vertices)
        {
            double minimumAY = vertices[0].userDataEnabled;
            double maximumAY = vertices[0].userDataEnabled;

            for (int i = 1; i < 3; i++)
            {
                if (minimumAY > vertices[i].userDataEnabled) { minimumAY = vertices[i].userDataEnabled; }
                if (maximumAY < vertices[i].userDataEnabled) { maximumAY = vertices[i].userDataEnabled; }
            }

            // Skips triangles that lie on a single scanline.
            if (minimumAY == maximumAY) { return; }

            int minimumAX = (int)Math.Floor(minimumAY);
            int maximumAX = (int)Math.Ceiling(maximumAY);

            if (minimumAX < 0) { minimumAX = 0; }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] interpolated = new byte[4];
            double[] px = new double[3];
            double[] f = new double[3];
            double[] g = new double[3];
            double[] h = new double[3];

            int red = 0;
            int green = 1;
            int blue = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            interpolated[alphaIndex] = (byte)alpha;

            // Keeps the scanline loop inside the last row of the strip.
            if (maximumAX >= height) { maximumAX = height - 1; }

            for (int y = minimumAX; y <= maximumAX; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    StubScope vertexA = vertices[i];
                    StubScope vertexB = vertices[(i + 1) % 3];
                    // The crossing x is written into px at the next free position only when the
                    // edge spans y.
                    if (IntersectHorizontal(y, vertexA.uriToken, vertexA.userDataEnabled, vertexB.uriToken, vertexB.userDataEnabled, ref px[count]))
                    {
                        f[count] = vertexA.childPath + (vertexB.childPath - vertexA.childPath) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        g[count] = vertexA.currentGenerator + (vertexB.currentGenerator - vertexA.currentGenerator) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        h[count] = vertexA.lastMessage + (vertexB.lastMessage - vertexA.lastMessage) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int minimumX;
                    int maximumX;

                    int farFirst;
                    int farSecond;

                    if (px[0] < px[1])
                    {
                        minimumX = (int)Math.Floor(px[0]);
                        maximumX = (int)Math.Ceiling(px[1]);

                        farFirst = 0;
                        farSecond = 1;
                    }
                    else
                    {
                        minimumX = (int)Math.Floor(px[1]);
                        maximumX = (int)Math.Ceiling(px[0]);

                        farFirst = 1;
                        farSecond = 0;
                    }

                    int startX = minimumX;
                    int endX = maximumX;

                    if (startX < 0) { startX = 0; }
                    // endX is exclusive, so clamping it to width still writes the last column.
                    if (endX > width) { endX = width; }

                    double dr = (f[farSecond] - f[farFirst]) / (maximumX - minimumX);
                    double dg = (g[farSecond] - g[farFirst]) / (maximumX - minimumX);
                    double db = (h[farSecond] - h[farFirst]) / (maximumX - minimumX);

                    double r = f[farFirst] + (startX - minimumX) * dr;
                    double green1 = g[farFirst] + (startX - minimumX) * dg;
                    double blue1 = h[farFirst] + (startX - minimumX) * db;

                    for (int x = startX; x < endX; x++)
                    {
                        r += dr;
                        green1 += dg;
                        blue1 += db;

                        interpolated[red] = (byte)(r * 255 + 0.5);
                        interpolated[green] = (byte)(green1 * 255 + 0.5);
                        interpolated[blue] = (byte)(blue1 * 255 + 0.5);

                        // Each byte pixel starts at x*4 within row y.
                        Buffer.BlockCopy(interpolated, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-sampled fill for a single flat surface. The pixel math matches the strip
        /// overloads, but the surface is checked for an int-backed bitmap first, then a byte-backed
        /// one, and row dy starts at dy·width in a one-dimensional array. A surface of neither kind
        /// is left untouched.
        /// </summary>
        internal static void DeployMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

            if (inverseMatrix == null) { return; }

            // Missing or non-array Domain falls back to [0 1 0 1].
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) { return; }

            double domainMinX = domain.GetElementAsNumber(0);
            double domainMaxX = domain.GetElementAsNumber(1);
            double domainMinY = domain.GetElementAsNumber(2);
            double domainMaxY = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] functionDataPoint = new double[2];

            double[] functionDataPointRange;

            byte[] imageDataPoint = new byte[] { 0, 0, 0, (byte)alpha };

            // render by color space type
            var int32ImageUserData = surface as PdfIntRenderingSurface;
            // Int-backed: one packed 0xAARRGGBB int per pixel.
            if (int32ImageUserData != null)
            {
                int[] bitmapInt32 = int32ImageUserData.Bitmap;

                for (int dy = 0; dy < height; dy++)
                {
                    for (int dx = 0; dx < width; dx++)
                    {
                        double x = dx;
                        double y = dy;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY) { continue; }

                        functionDataPoint[0] = x;
                        functionDataPoint[1] = y;

                        functionDataPointRange = shading.CalculateColor(functionDataPoint);

                        shading.ColorSpace.ConvertToRgb(functionDataPointRange, 0, imageDataPoint, 0, colorConversionMode);

                        // Pixel (dx, dy) sits at dy*width + dx; at width 640, pixel (3, 2) is
                        // element 1283.
                        bitmapInt32[dy * width + dx] = (alpha << 24) + (imageDataPoint[0] << 16) + (imageDataPoint[1] << 8) + imageDataPoint[2];
                    }
                }
                // Returns so the byte path below is not also tried.
                return;
            }

            var byteImageUserData = surface as PdfByteRenderingSurface;
            // Byte-backed: four bytes per pixel in red, green, blue, alpha order.
            if (byteImageUserData != null)
            {
                byte[] bitmapByte = byteImageUserData.Bitmap;

                for (int dy = 0; dy < height; dy++)
                {
                    for (int dx = 0; dx < width; dx++)
                    {
                        double x = dx;
                        double y = dy;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY) { continue; }

                        functionDataPoint[0] = x;
                        functionDataPoint[1] = y;

                        functionDataPointRange = shading.CalculateColor(functionDataPoint);

                        shading.ColorSpace.ConvertToRgb(functionDataPointRange, 0, imageDataPoint, 0, colorConversionMode);

                        // The byte offset is four times the pixel index: at width 640, pixel (3,
                        // 2) starts at byte 5132.
                        Buffer.BlockCopy(imageDataPoint, 0, bitmapByte, (dy * width + dx) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill for a flat surface. The channel order is picked from the bitmap type before
        /// the table is built (blue, green, red, alpha for int-backed, red, green, blue, alpha for
        /// byte-backed), so one copy routine serves both.
        /// </summary>
        internal static void IncreaseDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Without a usable Domain the function is sampled over 0..1.
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            double vx = x1 - x0;
            double vy = y1 - y0;
            double lengthSquared = vx * vx + vy * vy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Held as Array so that Buffer.BlockCopy can write to either an int[] or a byte[]. It
            // stays null for any other surface kind, and then nothing is drawn.
            Array bitmap = null;

            int blue = 0;
            int green = 1;
            int red = 2;
            int alphaIndex = 3;

            // render by color space type
            var int32ImageUserData = surface as PdfIntRenderingSurface;
            if (int32ImageUserData != null)
            {
                bitmap = int32ImageUserData.Bitmap;
                alphaIndex = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                var byteImageUserData = surface as PdfByteRenderingSurface;
                if (byteImageUserData != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alphaIndex = 3;
                    bitmap = byteImageUserData.Bitmap;
                }
            }

            // The table and pixel loops run only when one of the two bitmap kinds was found.
            if (bitmap != null)
            {
                double[] argb = new double[1];

                double[] rgb;

                byte[] interpolated = new byte[4 * 256];

                byte[] buffer = new byte[3];

                for (int i = 0; i < StreamDesigner.uriToken; i++)
                {
                    // Same sampling as the strip overloads: entry i holds the color at t0 + (t1 -
                    // t0)·i/256.
                    argb[0] = (t1 - t0) * i / 256.0 + t0;

                    rgb = shading.CalculateColor(argb);

                    shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorConversionMode);

                    interpolated[4 * i + alphaIndex] = (byte)alpha;
                    interpolated[4 * i + red] = buffer[0];
                    interpolated[4 * i + green] = buffer[1];
                    interpolated[4 * i + blue] = buffer[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double dpx = x;
                        double dpy = y;

                        inverseMatrix.TransformPoint(ref dpx, ref dpy);

                        // Projection onto the axis scaled to 0..255, truncated toward zero.
                        int i = (int)(((dpx - x0) * vx + (dpy - y0) * vy) / lengthSquared * 255.0);

                        if (i < 0)
                        {
                            if (!shading.Extend[0]) { continue; }
                            i = 0;
                        }
                        else if (i >= StreamDesigner.uriToken)
                        {
                            if (!shading.Extend[1]) { continue; }
                            i = 255;
                        }

                        // Byte offset (y*width + x)*4 works for both backings, because BlockCopy
                        // counts bytes and an int pixel is four bytes.
                        Buffer.BlockCopy(interpolated, i * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Two-circle fill for a flat surface, with the channel order chosen from the bitmap type
        /// as in the flat axial fill and the same root selection as the strip overloads.
        /// </summary>
        internal static void LoadAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) { return; }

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

            // Quadratic coefficient of t; zero turns the per-pixel equation linear.
            double w = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool special = false;

            if (r0 > r1)
            {
                // Containment test on the truncated center distance; see the strip overloads for a
                // worked case.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1)) { special = true; }
            }

            // Null unless the surface is int- or byte-backed, in which case nothing is drawn.
            Array bitmap = null;

            int blue = 0;
            int green = 1;
            int red = 2;
            int alphaIndex = 3;

            // render by color space type
            var int32ImageUserData = surface as PdfIntRenderingSurface;
            if (int32ImageUserData != null)
            {
                bitmap = int32ImageUserData.Bitmap;
                alphaIndex = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                var byteImageUserData = surface as PdfByteRenderingSurface;
                if (byteImageUserData != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alphaIndex = 3;
                    bitmap = byteImageUserData.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] argb = new double[1];

                double[] rgb;

                byte[] interpolated = new byte[4 * 256];

                byte[] buffer = new byte[3];

                for (int i = 0; i < StreamDesigner.uriToken; i++)
                {
                    argb[0] = (t1 - t0) * i / 256.0 + t0;

                    rgb = shading.CalculateColor(argb);

                    shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorConversionMode);

                    interpolated[4 * i + alphaIndex] = (byte)alpha;
                    interpolated[4 * i + red] = buffer[0];
                    interpolated[4 * i + green] = buffer[1];
                    interpolated[4 * i + blue] = buffer[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double dpx = x;
                        double dpy = y;

                        inverseMatrix.TransformPoint(ref dpx, ref dpy);

                        double b = -2.0 * ((dpx - x0) * (x1 - x0) + (dpy - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (dpx - x0) * (dpx - x0) + (dpy - y0) * (dpy - y0) - r0 * r0;

                        double t;

                        // Linear case: t = -c/b, with no root choice and no radius test.
                        if (w == 0) { t = -c / b; }
                        else
                        {
                            double a = b * b - 4 * w * c;

                            // No real root, so the pixel keeps its existing color.
                            if (a < 0) { continue; }

                            double root = Math.Sqrt(a);
                            double temp0;
                            double temp1;
                            if (w > 0)
                            {
                                temp0 = (-b - root) / (2 * w);
                                temp1 = (-b + root) / (2 * w);
                            }
                            else
                            {
                                temp1 = (-b - root) / (2 * w);
                                temp0 = (-b + root) / (2 * w);
                            }

                            if (special)
                            {
                                // Enclosing first circle: prefer the smaller root unless it is
                                // negative and Extend[0] is off.
                                if (temp0 >= 0 || shading.Extend[0]) { t = temp0; }
                                else { t = temp1; }
                            }
                            else
                            {
                                // Otherwise prefer the larger root unless it exceeds 1 and
                                // Extend[1] is off.
                                if (temp1 <= 1 || shading.Extend[1]) { t = temp1; }
                                else { t = temp0; }
                            }

                            // A negative radius at t means no real circle passes through the
                            // pixel.
                            if (r0 + t * (r1 - r0) < 0) { continue; }
                        }

                        int i = (int)(t * 255);

                        if (i < 0)
                        {
                            if (!shading.Extend[0]) { continue; }
                            i = 0;
                        }
                        // A separate if rather than an else-if; a value clamped to 0 above cannot
                        // reach it.
                        if (i >= StreamDesigner.uriToken)
                        {
                            if (!shading.Extend[1]) { continue; }
                            i = 255;
                        }

                        // The entry's four bytes land at byte offset (y*width + x)*4 in either
                        // backing.
                        Buffer.BlockCopy(interpolated, i * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Mesh walk for a flat surface with the same flag handling as the strip overloads; the
        /// triangles go to the flat FillTriangle.
        /// </summary>
        internal static void RegisterDisk(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            EditorOptions reader = new EditorOptions();

            if (!reader.IncreaseNode(shading))
            {
                return;
            }

            StubScope[] vertices = new StubScope[] { new StubScope(), new StubScope(), new StubScope() };

            while (!reader.RegisterCommand)
            {
                StubScope vertex = new StubScope();

                // The returned flag decides which previous vertices the new triangle keeps.
                int direction = reader.OrderAction(vertex, matrix, colorConversionMode);

                if (direction == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int directionCheck = reader.OrderAction(vertices[i], matrix, colorConversionMode);
                    }
                }
                else
                {
                    if (direction == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }
        /// <summary>
        /// Lattice walk for a flat surface with the same row swapping as the strip overloads.
        /// </summary>
        internal static void NavigateXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Needs at least two vertices per row, and rejects counts whose doubling would
            // overflow an int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) { return; }

            EditorOptions reader = new EditorOptions();

            if (!reader.IncreaseNode(shading))
            {
                return;
            }

            StubScope[] rows = new StubScope[verticesPerRow * 2];

            for (int f = 0; f < rows.Length; f++)
            {
                rows[f] = new StubScope();
            }

            if (!reader.CloseMethod(rows, 0, verticesPerRow, matrix, colorConversionMode))
            {
                return;
            }

            int direction = 0;

            while (true)
            {
                int currentRow = direction * verticesPerRow;
                int nextRow = (1 - direction) * verticesPerRow;

                // Stops drawing once a full further row cannot be read.
                if (!reader.CloseMethod(rows, nextRow, verticesPerRow, matrix, colorConversionMode))
                {
                    return;
                }

                StubScope[] vertices = new StubScope[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = rows[currentRow + i];
                    vertices[1] = rows[nextRow + i - 1];
                    vertices[2] = rows[currentRow + i - 1];

                    FillTriangle(surface, alpha, vertices);

                    vertices[2] = rows[nextRow + i];

                    FillTriangle(surface, alpha, vertices);
                }

                direction = 1 - direction;
            }
        }

        /// <summary>
        /// Scanline triangle fill for a flat surface. The channel order comes from the bitmap type,
        /// and each pixel is written at byte offset (y*width + x)*4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, StubScope[] vertices)
        {
            double minimumAY = vertices[0].userDataEnabled;
            double maximumAY = vertices[0].userDataEnabled;

            for (int i = 1; i < 3; i++)
            {
                if (minimumAY > vertices[i].userDataEnabled) { minimumAY = vertices[i].userDataEnabled; }
                if (maximumAY < vertices[i].userDataEnabled) { maximumAY = vertices[i].userDataEnabled; }
            }

            // Triangles that lie on one y are skipped.
            if (minimumAY == maximumAY) { return; }

            int minimumAX = (int)Math.Floor(minimumAY);
            int maximumAX = (int)Math.Ceiling(maximumAY);

            if (minimumAX < 0) { minimumAX = 0; }

            int width = surface.Width;
            int height = surface.Height;

            byte[] interpolated = new byte[4];
            double[] px = new double[3];
            double[] f = new double[3];
            double[] g = new double[3];
            double[] h = new double[3];

            Array bitmap = null;

            int blue = 0;
            int green = 1;
            int red = 2;
            int alphaIndex = 3;

            // render by color space type
            var int32ImageUserData = surface as PdfIntRenderingSurface;
            if (int32ImageUserData != null)
            {
                bitmap = int32ImageUserData.Bitmap;
                alphaIndex = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                var byteImageUserData = surface as PdfByteRenderingSurface;
                if (byteImageUserData != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alphaIndex = 3;
                    bitmap = byteImageUserData.Bitmap;
                }
            }

            // Alpha sits at index 3 in both layouts.
            interpolated[alphaIndex] = (byte)alpha;

            if (maximumAX >= height) { maximumAX = height - 1; }

            for (int y = minimumAX; y <= maximumAX; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    StubScope vertexA = vertices[i];
                    StubScope vertexB = vertices[(i + 1) % 3];
                    // Half-open edge tests keep the crossing count at 0 or 2 for a triangle with
                    // area.
                    if (IntersectHorizontal(y, vertexA.uriToken, vertexA.userDataEnabled, vertexB.uriToken, vertexB.userDataEnabled, ref px[count]))
                    {
                        f[count] = vertexA.childPath + (vertexB.childPath - vertexA.childPath) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        g[count] = vertexA.currentGenerator + (vertexB.currentGenerator - vertexA.currentGenerator) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        h[count] = vertexA.lastMessage + (vertexB.lastMessage - vertexA.lastMessage) * (y - vertexA.userDataEnabled) / (vertexB.userDataEnabled - vertexA.userDataEnabled);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int minimumX;
                    int maximumX;

                    int farFirst;
                    int farSecond;

                    if (px[0] < px[1])
                    {
                        minimumX = (int)Math.Floor(px[0]);
                        maximumX = (int)Math.Ceiling(px[1]);

                        farFirst = 0;
                        farSecond = 1;
                    }
                    else
                    {
                        minimumX = (int)Math.Floor(px[1]);
                        maximumX = (int)Math.Ceiling(px[0]);

                        farFirst = 1;
                        farSecond = 0;
                    }

                    int startX = minimumX;
                    int endX = maximumX;

                    if (startX < 0) { startX = 0; }
                    if (endX > width) { endX = width; }

                    // Color step per column over the unclipped span width.
                    double dr = (f[farSecond] - f[farFirst]) / (maximumX - minimumX);
                    double dg = (g[farSecond] - g[farFirst]) / (maximumX - minimumX);
                    double db = (h[farSecond] - h[farFirst]) / (maximumX - minimumX);

                    double r = f[farFirst] + (startX - minimumX) * dr;
                    double green1 = g[farFirst] + (startX - minimumX) * dg;
                    double blue1 = h[farFirst] + (startX - minimumX) * db;

                    for (int x = startX; x < endX; x++)
                    {
                        r += dr;
                        green1 += dg;
                        blue1 += db;

                        interpolated[red] = (byte)(r * 255 + 0.5);
                        interpolated[green] = (byte)(green1 * 255 + 0.5);
                        interpolated[blue] = (byte)(blue1 * 255 + 0.5);

                        // Writes one pixel; the same byte offset formula serves both int and byte
                        // backings.
                        Buffer.BlockCopy(interpolated, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
