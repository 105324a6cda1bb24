/*
 * Paints PDF shadings directly into a surface's pixel bitmap, each routine coming in three
 * overloads: strip surfaces with jagged int or byte rows, and a plain surface whose flat int or
 * byte array is picked at run time. OpenDomain evaluates a two-input colour function per pixel.
 * ReduceIcon and DisableMemory map each pixel to a gradient parameter and read a 256-entry colour
 * table. DisconnectPage and DisconnectView pull mesh vertices from WindowScope and pass triangles
 * to FillTriangle, which scans them with IntersectEdge. Int bitmaps get packed
 * alpha-red-green-blue values, byte bitmaps get red-green-blue-alpha bytes, and pixels outside a
 * shading are left untouched.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// All members are static and each call allocates its own tables, buffers and inverted
    /// matrices, so nothing is carried from one call to the next.
    /// </summary>
    internal class ActivityEditor
    {
        /// <summary>
        /// Number of entries in the colour lookup tables built by the gradient routines, and the
        /// exclusive upper bound of a table index. Entry k holds the colour sampled at t0 + (t1 -
        /// t0) * k / 256.
        /// </summary>
        internal const int firstTimer = 256;

        /// <summary>
        /// Builds the mapping from device pixels back to shading space. It combines the inverse of
        /// the drawing matrix with the inverse of the shading dictionary's own Matrix entry, so a
        /// single TransformPoint per pixel lands in the coordinates that Domain is given in.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix invShMatrix = new PdfMatrix();
            // Matrix is optional in the shading dictionary; when it is absent, the
            // default-constructed PdfMatrix from the line above is inverted in its place.
            PdfCosArray shadingMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (shadingMatrix != null)
            {
                // Elements 0 to 5 of the array fill the six constructor arguments in array order.
                invShMatrix = new PdfMatrix(shadingMatrix.GetElementAsNumber(0), shadingMatrix.GetElementAsNumber(1), shadingMatrix.GetElementAsNumber(2), shadingMatrix.GetElementAsNumber(3), shadingMatrix.GetElementAsNumber(4), shadingMatrix.GetElementAsNumber(5));
            }
            
            // Invert is applied to a new PdfMatrix built from the argument, not to the argument
            // object itself.
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();
            PdfMatrix invShadingMatrix = new PdfMatrix(invShMatrix);
            invShadingMatrix.Invert();
            // The product of the two inverses is what the pixel loops of OpenDomain apply to every
            // (u, v).
            invMatrix.Multiply(invShadingMatrix, true);
            return invMatrix;
        }

        /// <summary>
        /// Finds where the row y = scanLine crosses the edge from (startX, startY) to (endX, endY).
        /// It writes the crossing's x into x and returns true. FillTriangle calls it for each side
        /// of a triangle.
        /// </summary>
        private static bool IntersectEdge(int scanLine, double startX, double startY, double endX, double endY, ref double x)
        {
            // Horizontal edges are rejected so that the division below never has a zero
            // denominator; the two sides meeting such an edge still bound the row.
            if (startY == endY)
            {
                return false;
            }

            // The range test is inclusive at both ends and works whichever endpoint is higher, so
            // a row passing exactly through a vertex counts as a crossing for both edges that
            // share it.
            if (startY < endY)
            {
                if (scanLine < startY || scanLine > endY)
                {
                    return false;
                }
            }
            else
            {
                if (scanLine < endY || scanLine > startY)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge: for the edge (0, 0) to (10, 20) and scanLine 5,
            // x = 0 + 10 * 5 / 20 = 2.5.
            x = startX + (endX - startX) * (scanLine - startY) / (endY - startY);

            return true;
        }

        /// <summary>
        /// Fills a strip surface with int rows from a function-based shading. Every pixel is mapped
        /// into shading space, tested against Domain and coloured by evaluating the shading
        /// function there, so the cost is one function call per covered pixel.
        /// </summary>
        internal static void OpenDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Calculate inversed shading matrix which convert device coordinates to shading coordinates
            PdfMatrix invMatrix = ActivityEditor.GetInverseShadingMatrix(shading, matrix);
            if (invMatrix == null)
            {
                return;
            }

            // Domain defaults to [0 1 0 1] when absent and is read as the x range followed by the
            // y range; an array with fewer than four numbers means nothing is drawn.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            // Draw internal part (make bitmap)
            int width = surface.Width;
            int height = surface.Height;

            // x is the two-element function input, reused for every CalculateColor call instead of
            // being allocated per pixel.
            double[] x = new double[2];
            double[] rgb;

            // buffer receives the three RGB bytes from ConvertToRgb. Its fourth byte is set to
            // alpha once, though the int packing below takes alpha from the argument directly.
            byte[] buffer = new byte[4];
            buffer[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;
            // Every pixel of the surface is visited: v selects the row of the jagged bitmap and u
            // the column.
            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    // The pixel's integer position, not its centre, is used as the device
                    // coordinate.
                    double xx = u;
                    double yy = v;
                    invMatrix.TransformPoint(ref xx, ref yy);
                    // Points outside the Domain rectangle (bounds inclusive) are skipped and keep
                    // whatever the bitmap already held. For example, with Domain [0 1 0 1] a pixel
                    // mapping to (1.2, 0.5) stays unchanged.
                    if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
                    {
                        continue;
                    }

                    x[0] = xx;
                    x[1] = yy;
                    // CalculateColor gives components in the shading's colour space, and
                    // ConvertToRgb turns them into bytes at buffer[0], buffer[1] and buffer[2],
                    // which are then used as red, green and blue.
                    rgb = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorOptions);
                    // Packs alpha into the top byte followed by red, green and blue. With alpha
                    // 255 and RGB (16, 32, 48) the bit pattern is 0xFF102030; the int is negative,
                    // but only the bits are stored.
                    bitmap[v][u] = (alpha << 24) + (buffer[0] << 16) + (buffer[1] << 8) + buffer[2];
                }
            }
        }

        /// <summary>
        /// The same function-based fill as the int strip overload, but each row is a byte array
        /// holding four bytes per pixel in red, green, blue, alpha order.
        /// </summary>
        internal static void OpenDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Calculate inversed shading matrix which convert device coordinates to shading coordinates
            PdfMatrix invMatrix = ActivityEditor.GetInverseShadingMatrix(shading, matrix);
            if (invMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            // Draw internal part (make bitmap)
            int width = surface.Width;
            int height = surface.Height;

            double[] x = new double[2];
            double[] rgb;

            byte[] buffer = new byte[4];
            // Alpha sits at byte 3 so the four-byte copy below carries it along with the converted
            // RGB bytes.
            buffer[3] = (byte)alpha;

            // Each bitmap[v] is one row; pixel u starts at byte offset u * 4 within it.
            byte[][] bitmap = surface.Bitmap;
            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double xx = u;
                    double yy = v;
                    invMatrix.TransformPoint(ref xx, ref yy);
                    // The same inclusive Domain test as above; pixels mapped outside it keep their
                    // previous bytes.
                    if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
                    {
                        continue;
                    }

                    x[0] = xx;
                    x[1] = yy;
                    rgb = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorOptions);
                    // The whole RGBA quadruple lands at bytes u * 4 to u * 4 + 3 of row v.
                    Buffer.BlockCopy(buffer, 0, bitmap[v], u * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial gradient along the segment from (x0, y0) to (x1, y1) given in Coords.
        /// Each pixel is projected onto that segment, the projection scaled to 0..255 picks a
        /// colour from a table built once per call, and Extend decides whether pixels before the
        /// start or past the end are painted.
        /// </summary>
        internal static void ReduceIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Without at least four coordinates there is no axis, so nothing is drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // The parameter range defaults to 0..1 and is replaced by the first two Domain numbers
            // when Domain has at least two.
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

            // di is the squared axis length. Dividing the dot product by di gives the fraction of
            // the way along the axis: 0 at (x0, y0) and 1 at (x1, y1).
            double dx = x1 - x0;
            double dy = y1 - y0;
            double di = dx * dx + dy * dy;
            // Only the drawing matrix is inverted here; unlike OpenDomain, no shading Matrix entry
            // is applied.
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            int[][] bitmap = surface.Bitmap;
            // Each four-byte table entry is laid out B, G, R, A. Copied into an int on a
            // little-endian machine, an entry then reads as alpha in the high byte followed by
            // red, green and blue, the same packing OpenDomain uses.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] t = new double[1];
            double[] c;

            // colorTable holds 256 entries already in the final pixel layout, so painting a pixel
            // takes a single block copy.
            byte[] colorTable = new byte[4 * ActivityEditor.firstTimer];
            byte[] buffer = new byte[3];

            // Entry u samples the parameter t0 + (t1 - t0) * u / 256. With the default 0..1 range,
            // entry 128 samples 0.5 and the last entry samples 255/256, just short of t1.
            for (int u = 0; u < ActivityEditor.firstTimer; u++)
            {
                t[0] = ((t1 - t0) * u) / 256.0 + t0;
                c = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(c, 0, buffer, 0, colorOptions);
                colorTable[4 * u + alphaIndex] = (byte)alpha;
                colorTable[4 * u + redIndex] = buffer[0];
                colorTable[4 * u + greenIndex] = buffer[1];
                colorTable[4 * u + blueIndex] = buffer[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double xx = u;
                    double yy = v;
                    invMatrix.TransformPoint(ref xx, ref yy);
                    // Projection scaled to the table. With axis (0, 0) to (100, 0): dx = 100, dy =
                    // 0 and di = 10000. A pixel mapping to (50, 7) gives 5000 / 10000 * 255 =
                    // 127.5, truncated to entry 127. A pixel mapping to (-10, 0) gives -25 and
                    // takes the before-start branch.
                    int i = (int)(((xx - x0) * dx + (yy - y0) * dy) / di * 255);
                    if (i < 0)
                    {
                        // Before the axis start: with Extend[0] false the pixel is left as it was;
                        // otherwise it is clamped to the first entry.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        i = 0;
                    }
                    else if (i >= ActivityEditor.firstTimer)
                    {
                        // Past the axis end the case is handled symmetrically, using Extend[1] and
                        // the last entry, 255.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = 255;
                    }

                    // Buffer.BlockCopy counts bytes, so offset u * 4 addresses int element u of
                    // the row, and the four table bytes become one packed pixel.
                    Buffer.BlockCopy(colorTable, i * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial gradient for strip surfaces with byte rows. The mapping is identical to the int
        /// overload; only the byte order of the table differs.
        /// </summary>
        internal static void ReduceIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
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
            double di = dx * dx + dy * dy;
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // Table entries are laid out red, green, blue, alpha, the order in which byte rows
            // store pixels, so copied entries need no repacking.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] t = new double[1];
            double[] c;

            byte[] colorTable = new byte[4 * ActivityEditor.firstTimer];
            byte[] buffer = new byte[3];

            for (int u = 0; u < ActivityEditor.firstTimer; u++)
            {
                // The parameter range is sampled the same way: entry u gets t0 + (t1 - t0) * u /
                // 256.
                t[0] = ((t1 - t0) * u) / 256.0 + t0;
                c = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(c, 0, buffer, 0, colorOptions);
                colorTable[4 * u + alphaIndex] = (byte)alpha;
                colorTable[4 * u + redIndex] = buffer[0];
                colorTable[4 * u + greenIndex] = buffer[1];
                colorTable[4 * u + blueIndex] = buffer[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double xx = u;
                    double yy = v;
                    invMatrix.TransformPoint(ref xx, ref yy);
                    // The device pixel is projected onto the axis and scaled to 0..255 by
                    // truncation, exactly as in the int overload.
                    int i = (int)(((xx - x0) * dx + (yy - y0) * dy) / di * 255);
                    if (i < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        i = 0;
                    }
                    else if (i >= ActivityEditor.firstTimer)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = 255;
                    }

                    // The four table bytes become pixel u of row v, at byte offset u * 4.
                    Buffer.BlockCopy(colorTable, i * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial gradient between circle (x0, y0, r0) and circle (x1, y1, r1) from Coords.
        /// For each pixel it solves for the parameter t of the interpolated circle passing through
        /// that pixel, picks one of up to two solutions, and looks the colour up in a 256-entry
        /// table.
        /// </summary>
        internal static void DisableMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are required, a centre and a radius for each circle; otherwise nothing
            // is drawn.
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

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // a is the t² coefficient of |p - c(t)|² = r(t)², where c(t) = c0 + t(c1 - c0) and
            // r(t) = r0 + t(r1 - r0). It depends only on the shading, so it is computed once. When
            // the centre distance equals the radius difference, a is zero and the equation becomes
            // linear.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            // The inverse takes device pixels back to the space in which Coords are given.
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // s is set when the end circle lies inside the start circle: r0 > r1 and the centre
            // distance, truncated to an integer, is below r0 - r1. For example, c0 = (0, 0), r0 =
            // 10, c1 = (3, 0), r1 = 2 gives 3 < 8, so s is true and the smaller root is preferred
            // below.
            bool s = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    s = true;
                }
            }

            // B, G, R, A layout per table entry, giving packed alpha-red-green-blue ints when
            // copied into int rows on a little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            // Here buffer is the one-element function input and i is the three-byte RGB output;
            // the table itself is built exactly as in the axial routine.
            double[] buffer = new double[1];
            double[] c;

            byte[] point = new byte[4 * ActivityEditor.firstTimer];
            byte[] i = new byte[3];

            for (int j = 0; j < ActivityEditor.firstTimer; j++)
            {
                buffer[0] = ((t1 - t0) * j) / 256.0 + t0;
                c = shading.CalculateColor(buffer);
                shading.ColorSpace.ConvertToRgb(c, 0, i, 0, colorOptions);
                point[4 * j + alphaIndex] = (byte)alpha;
                point[4 * j + redIndex] = i[0];
                point[4 * j + greenIndex] = i[1];
                point[4 * j + blueIndex] = i[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double xx = u;
                    double yy = v;
                    invMatrix.TransformPoint(ref xx, ref yy);

                    // b and g are the linear and constant coefficients of a t² + b t + g = 0 for
                    // this pixel; g is negative when the pixel lies inside the start circle.
                    double b = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double g = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
                    double temp;

                    // Linear case: the single solution is -g / b.
                    if (a == 0)
                    {
                        temp = -g / b;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, which stays unpainted.
                        double discr = b * b - 4 * a * g;
                        if (discr < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(discr);
                        double temp0;
                        double temp1;
                        // Whatever the sign of a, temp0 ends up as the smaller root and temp1 as
                        // the larger, because dividing by a negative 2a reverses their order.
                        if (a > 0)
                        {
                            temp0 = (-b - sqrt) / (2 * a);
                            temp1 = (-b + sqrt) / (2 * a);
                        }
                        else
                        {
                            temp1 = (-b - sqrt) / (2 * a);
                            temp0 = (-b + sqrt) / (2 * a);
                        }

                        // With the end circle inside the start circle, the smaller root is used
                        // unless it lies before 0 with Extend[0] off. Otherwise the larger root is
                        // used unless it lies past 1 with Extend[1] off. In each case the other
                        // root is the fallback.
                        if (s)
                        {
                            if (temp0 < 0 && !shading.Extend[0])
                            {
                                temp = temp1;
                            }
                            else
                            {
                                temp = temp0;
                            }
                        }
                        else
                        {
                            if (temp1 > 1 && !shading.Extend[1])
                            {
                                temp = temp0;
                            }
                            else
                            {
                                temp = temp1;
                            }
                        }

                        // A solution whose interpolated radius is negative describes no real
                        // circle, so the pixel is skipped.
                        if (r0 + temp * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Worked case: c0 = c1 = (0, 0), r0 = 0, r1 = 10 gives a = -100. The pixel
                    // mapping to (5, 0) has b = 0, g = 25, discriminant 10000, and roots temp1 =
                    // 0.5 and temp0 = -0.5. s is false and 0.5 is not past 1, so temp = 0.5, the
                    // radius is 5 and the entry is 127.
                    int l = (int)(temp * 255);
                    // Out-of-range parameters follow the same rules as the axial routine: the
                    // pixel is skipped, or clamped to entry 0 or 255 when the matching Extend flag
                    // is set.
                    if (l < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        l = 0;
                    }

                    if (l >= ActivityEditor.firstTimer)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        l = 255;
                    }

                    // The table bytes are block-copied into int element u of row v.
                    Buffer.BlockCopy(point, l * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient for strip surfaces with byte rows. Root selection and Extend handling
        /// match the int overload; only the table's channel order differs.
        /// </summary>
        internal static void DisableMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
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

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            bool s = false;
            // The containment test, written as one condition here, is the same as the nested form
            // in the int overload.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
            {
                s = true;
            }

            // Red, green, blue, alpha entry order, matching the byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] buffer = new double[1];
            double[] c;

            byte[] point = new byte[4 * ActivityEditor.firstTimer];
            byte[] i = new byte[3];

            for (int j = 0; j < ActivityEditor.firstTimer; j++)
            {
                buffer[0] = ((t1 - t0) * j) / 256.0 + t0;
                c = shading.CalculateColor(buffer);
                shading.ColorSpace.ConvertToRgb(c, 0, i, 0, colorOptions);
                point[4 * j + alphaIndex] = (byte)alpha;
                point[4 * j + redIndex] = i[0];
                point[4 * j + greenIndex] = i[1];
                point[4 * j + blueIndex] = i[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double xx = u;
                    double yy = v;
                    invMatrix.TransformPoint(ref xx, ref yy);

                    // Per-pixel coefficients of the quadratic in t, as derived in the int
                    // overload.
                    double b = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double g = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
                    double temp;
                    if (a == 0)
                    {
                        temp = -g / b;
                    }
                    else
                    {
                        double discr = b * b - 4 * a * g;
                        if (discr < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(discr);
                        double temp0;
                        double temp1;
                        // temp0 is always the smaller root and temp1 the larger, whichever sign a
                        // has.
                        if (a > 0)
                        {
                            temp0 = (-b - sqrt) / (2 * a);
                            temp1 = (-b + sqrt) / (2 * a);
                        }
                        else
                        {
                            temp1 = (-b - sqrt) / (2 * a);
                            temp0 = (-b + sqrt) / (2 * a);
                        }

                        if (s)
                        {
                            if (temp0 < 0 && !shading.Extend[0])
                            {
                                temp = temp1;
                            }
                            else
                            {
                                temp = temp0;
                            }
                        }
                        else
                        {
                            if (temp1 > 1 && !shading.Extend[1])
                            {
                                temp = temp0;
                            }
                            else
                            {
                                temp = temp1;
                            }
                        }

                        // Solutions with a negative interpolated radius are discarded.
                        if (r0 + temp * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Truncate to a table index, then apply Extend at both ends: skip the pixel or
                    // clamp to 0 or 255.
                    int l = (int)(temp * 255);
                    if (l < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        l = 0;
                    }

                    if (l >= ActivityEditor.firstTimer)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        l = 255;
                    }

                    // The RGBA table entry is copied to byte offset u * 4 of row v.
                    Buffer.BlockCopy(point, l * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. Vertices come one at a time from WindowScope, and the
        /// value FormatActivity returns decides whether they start a new triangle or reuse two
        /// vertices of the previous one. Each triangle is filled by FillTriangle with colours
        /// interpolated across it.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            WindowScope recognizer = new WindowScope();
            // Delete must succeed before any vertex is read; if it returns false, nothing is
            // drawn.
            if (!recognizer.Delete(shading))
            {
                return;
            }

            // The three slots always hold the current triangle. They start as fresh objects, so
            // the slot shuffling below has valid objects to work with even before a full triangle
            // exists.
            DirectorySerializer[] action = new DirectorySerializer[3] { new DirectorySerializer(), new DirectorySerializer(), new DirectorySerializer() };
            // Reading continues until ResolveVector reports true.
            while (!recognizer.ResolveVector)
            {
                // A new object is used for each read so the incoming vertex never overwrites one
                // that is still held in a slot.
                DirectorySerializer currentAction = new DirectorySerializer();
                int count = recognizer.FormatActivity(currentAction, matrix, colorOptions);
                // Return value 0 starts a new triangle: this vertex plus the next two, which
                // FormatActivity fills into the existing objects in slots 1 and 2.
                if (count == 0)
                {
                    action[0] = currentAction;
                    for (int i = 1; i < 3; i++)
                    {
                        int num = recognizer.FormatActivity(action[i], matrix, colorOptions);
                    }
                }
                else
                {
                    // Value 1 keeps the previous second and third vertices; any other nonzero
                    // value keeps the first and third. In both cases the new vertex is added last.
                    // For example, after (A, B, C) with new vertex D, value 1 gives (B, C, D) and
                    // value 2 gives (A, C, D).
                    if (count == 1)
                    {
                        action[0] = action[1];
                    }

                    action[1] = action[2];
                    action[2] = currentAction;
                }

                // Each assembled triangle is painted at once, so later triangles overwrite earlier
                // ones where they overlap.
                ActivityEditor.FillTriangle(surface, alpha, action);
            }
        }

        /// <summary>
        /// The same free-form mesh reading and triangle assembly as the int overload, painting into
        /// byte rows.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            WindowScope recognizer = new WindowScope();
            if (!recognizer.Delete(shading))
            {
                return;
            }

            DirectorySerializer[] action = new DirectorySerializer[3] { new DirectorySerializer(), new DirectorySerializer(), new DirectorySerializer() };
            while (!recognizer.ResolveVector)
            {
                DirectorySerializer currentAction = new DirectorySerializer();
                int count = recognizer.FormatActivity(currentAction, matrix, colorOptions);
                // A return of 0 reads two more vertices into slots 1 and 2; other values rotate
                // the slots as in the int overload.
                if (count == 0)
                {
                    action[0] = currentAction;
                    for (int i = 1; i < 3; i++)
                    {
                        recognizer.FormatActivity(action[i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (count == 1)
                    {
                        action[0] = action[1];
                    }

                    action[1] = action[2];
                    action[2] = currentAction;
                }

                // The current triangle is scanned into the byte rows.
                ActivityEditor.FillTriangle(surface, alpha, action);
            }
        }

        /// <summary>
        /// Draws a lattice-form triangle mesh. Vertices arrive in rows of VerticesPerRow, and each
        /// pair of neighbouring rows is split into two triangles per cell. Only two rows are held
        /// at a time, in the two halves of one array that swap roles on every pass.
        /// </summary>
        internal static void DisconnectView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertices = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // VerticesPerRow defaults to 0. Fewer than two vertices per row form no cells, and the
            // upper bound keeps vertices * 2 from overflowing int.
            if (vertices < 2 || vertices > int.MaxValue / 2)
            {
                return;
            }

            WindowScope recognizer = new WindowScope();
            if (!recognizer.Delete(shading))
            {
                return;
            }

            DirectorySerializer[] action = new DirectorySerializer[vertices * 2];
            for (int i = 0; i < action.Length; i++)
            {
                action[i] = new DirectorySerializer();
            }

            // The first row fills indices 0 to vertices - 1; if it cannot be read, nothing is
            // drawn.
            if (!recognizer.SplitDialog(action, 0, vertices, matrix, colorOptions))
            {
                return;
            }

            int from = 0;
            int temp0;
            int temp1;
            // The loop ends only when SplitDialog fails to deliver another row.
            while (true)
            {
                // temp0 is the start of the row already read and temp1 the half that receives the
                // next row. With 3 vertices per row, the first pass reads into 3..5 and draws
                // between 0..2 and 3..5; the next pass overwrites 0..2 with the third row.
                temp0 = from * vertices;
                temp1 = (1 - from) * vertices;
                if (!recognizer.SplitDialog(action, temp1, vertices, matrix, colorOptions))
                {
                    return;
                }

                DirectorySerializer[] point = new DirectorySerializer[3];
                // Each cell between columns i - 1 and i becomes two triangles sharing the diagonal
                // from previous-row vertex i to new-row vertex i - 1. The first is completed by
                // previous-row vertex i - 1, the second by new-row vertex i.
                for (int i = 1; i < vertices; i++)
                {
                    point[0] = action[temp0 + i];
                    point[1] = action[temp1 + i - 1];
                    point[2] = action[temp0 + i - 1];
                    ActivityEditor.FillTriangle(surface, alpha, point);
                    // Only the third corner changes. Reusing the array works because FillTriangle
                    // reads the points only during the call.
                    point[2] = action[temp1 + i];
                    ActivityEditor.FillTriangle(surface, alpha, point);
                }

                // The half just filled becomes the previous row for the next pass.
                from = 1 - from;
            }
        }

        /// <summary>
        /// Lattice mesh on byte-row strip surfaces, with the same two-row double buffering as the
        /// int overload.
        /// </summary>
        internal static void DisconnectView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertices = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (vertices < 2 || vertices > int.MaxValue / 2)
            {
                return;
            }

            WindowScope recognizer = new WindowScope();
            if (!recognizer.Delete(shading))
            {
                return;
            }

            // Two rows of vertices share one array of length vertices * 2.
            DirectorySerializer[] action = new DirectorySerializer[vertices * 2];
            for (int i = 0; i < action.Length; i++)
            {
                action[i] = new DirectorySerializer();
            }

            if (!recognizer.SplitDialog(action, 0, vertices, matrix, colorOptions))
            {
                return;
            }

            int from = 0;
            int temp0;
            int temp1;
            while (true)
            {
                // The roles of the two halves alternate as from flips between 0 and 1.
                temp0 = from * vertices;
                temp1 = (1 - from) * vertices;
                if (!recognizer.SplitDialog(action, temp1, vertices, matrix, colorOptions))
                {
                    return;
                }

                DirectorySerializer[] point = new DirectorySerializer[3];
                for (int i = 1; i < vertices; i++)
                {
                    // The two triangles of each cell are built from the same index pattern as in
                    // the int overload.
                    point[0] = action[temp0 + i];
                    point[1] = action[temp1 + i - 1];
                    point[2] = action[temp0 + i - 1];
                    ActivityEditor.FillTriangle(surface, alpha, point);
                    point[2] = action[temp1 + i];
                    ActivityEditor.FillTriangle(surface, alpha, point);
                }

                from = 1 - from;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into int rows. For each pixel row between the lowest and
        /// highest vertex, it finds where two edges cross, interpolates three colour values along
        /// those edges and then across the span, and writes packed pixels. firstTimer and
        /// versionMap act as device x and y; outputToken, windowHeader and colorEnabled become red,
        /// green and blue after scaling by 255.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DirectorySerializer[] points)
        {
            // Calculate parameters with minimal and maximal y coordinates.
            double temp0 = points[0].versionMap;
            double temp1 = points[0].versionMap;
            for (int i = 1; i < 3; i++)
            {
                if (temp0 > points[i].versionMap)
                {
                    temp0 = points[i].versionMap;
                }

                if (temp1 < points[i].versionMap)
                {
                    temp1 = points[i].versionMap;
                }
            }

            // A triangle with no height covers no rows and is skipped, which also avoids zero
            // divisions in the edge interpolation.
            if (temp0 == temp1)
            {
                return;
            }

            // The row range is widened outward to whole pixels and clamped to the surface. If the
            // triangle lies wholly above or below the surface, j0 ends up past j1 and the loop
            // does nothing.
            int j0 = (int)Math.Floor(temp0);
            int j1 = (int)Math.Ceiling(temp1);
            if (j0 < 0)
            {
                j0 = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];

            // Per-row crossing data: x holds crossing positions, and xx, xl and l hold the red,
            // green and blue values at each crossing. There are three slots because a row through
            // a vertex can hit all three edges.
            double[] x = new double[3];
            double[] xx = new double[3];
            double[] xl = new double[3];
            double[] l = new double[3];

            // B, G, R, A order, so the four bytes form a packed alpha-red-green-blue int on a
            // little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;

            buffer[alphaIndex] = (byte)alpha;
            if (j1 >= height)
            {
                j1 = height - 1;
            }

            // Processing corresponding scan lines
            for (int v = j0; v <= j1; v++)
            {
                // Crossing count for this row, which is also the next free slot in the arrays
                // above.
                int temp_count = 0;

                // Processing each triangles' sides
                for (int p = 0; p < 3; p++)
                {
                    DirectorySerializer action0 = points[p];
                    DirectorySerializer action1 = points[(p + 1) % 3];

                    if (!ActivityEditor.IntersectEdge(v, action0.firstTimer, action0.versionMap, action1.firstTimer, action1.versionMap, ref x[temp_count]))
                    {
                        continue;
                    }

                    // Colour values are interpolated along the edge by the same fraction of height
                    // as the x crossing. For example, an edge with red going from 0 to 1 over y 10
                    // to 20 gives 0.3 at row 13.
                    xx[temp_count] = action0.outputToken + ((action1.outputToken - action0.outputToken) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    xl[temp_count] = action0.windowHeader + ((action1.windowHeader - action0.windowHeader) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    l[temp_count] = action0.colorEnabled + ((action1.colorEnabled - action0.colorEnabled) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    ++temp_count;
                }

                // Sorting coordinates
                if (temp_count == 2)
                {
                    // Only rows with exactly two crossings are painted. The crossings are ordered
                    // left to right, i0 and i1 widen the span outward to whole pixels, and p0 and
                    // p1 record which slot is the left end and which the right.
                    int i0;
                    int i1;
                    int p0;
                    int p1;
                    if (x[0] < x[1])
                    {
                        i0 = (int)Math.Floor(x[0]);
                        i1 = (int)Math.Ceiling(x[1]);
                        p0 = 0;
                        p1 = 1;
                    }
                    else
                    {
                        i0 = (int)Math.Floor(x[1]);
                        i1 = (int)Math.Ceiling(x[0]);
                        p0 = 1;
                        p1 = 0;
                    }

                    // The span is clipped to the columns of the surface; i1 is an exclusive bound.
                    int temp0_loop = i0;
                    int temp1_loop = i1;
                    if (temp0_loop < 0)
                    {
                        temp0_loop = 0;
                    }

                    if (temp1_loop > width)
                    {
                        temp1_loop = width;
                    }

                    // Per-column colour steps over the unclipped span. For example, red going from
                    // 0.2 to 0.8 with i0 = 10 and i1 = 40 steps by 0.02.
                    double temp3 = (xx[p1] - xx[p0]) / (i1 - i0);
                    double temp4 = (xl[p1] - xl[p0]) / (i1 - i0);
                    double temp5 = (l[p1] - l[p0]) / (i1 - i0);

                    // Starting values are advanced by the number of clipped columns. A span
                    // beginning at -4 starts painting at column 0 with the value four steps in, so
                    // the gradient stays aligned with the triangle.
                    double temp6 = xx[p0] + (temp0_loop - i0) * temp3;
                    double temp7 = xl[p0] + (temp0_loop - i0) * temp4;
                    double temp8 = l[p0] + (temp0_loop - i0) * temp5;

                    // The alpha byte was set once before the row loop; only the three colour bytes
                    // change per column.
                    for (int u = temp0_loop; u < temp1_loop; u++)
                    {
                        temp6 += temp3;
                        temp7 += temp4;
                        temp8 += temp5;

                        // Components in 0..1 are rounded to the nearest byte: 0.5 * 255 + 0.5 =
                        // 128.
                        buffer[redIndex] = (byte)(temp6 * 255 + 0.5);
                        buffer[greenIndex] = (byte)(temp7 * 255 + 0.5);
                        buffer[blueIndex] = (byte)(temp8 * 255 + 0.5);
                        // The four bytes become int element u of row v.
                        Buffer.BlockCopy(buffer, 0, bitmap[v], u * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The same scan conversion as the int overload, writing red, green, blue, alpha bytes into
        /// byte rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DirectorySerializer[] points)
        {
            // Calculate parameters with minimal and maximal y coordinates.
            double temp0 = points[0].versionMap;
            double temp1 = points[0].versionMap;
            for (int i = 1; i < 3; i++)
            {
                if (temp0 > points[i].versionMap)
                {
                    temp0 = points[i].versionMap;
                }

                if (temp1 < points[i].versionMap)
                {
                    temp1 = points[i].versionMap;
                }
            }




            // Triangles with zero height are skipped before any row is scanned.
            if (temp0 == temp1)
            {
                return;
            }


            // Rows are widened to whole pixels and clamped to 0 .. height - 1; a triangle fully
            // off the surface leaves an empty range.
            int j0 = (int)Math.Floor(temp0);
            int j1 = (int)Math.Ceiling(temp1);
            if (j0 < 0)
            {
                j0 = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];


            double[] x = new double[3];
            double[] xx = new double[3];
            double[] xl = new double[3];
            double[] l = new double[3];

            // Red, green, blue, alpha byte order for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            buffer[alphaIndex] = (byte)alpha;
            if (j1 >= height)
            {
                j1 = height - 1;
            }

            // Processing corresponding scan lines
            for (int v = j0; v <= j1; v++)
            {
                // Counts crossings on this row and indexes the per-row arrays.
                int temp_count = 0;

                // Processing each triangles' sides
                for (int p = 0; p < 3; p++)
                {
                    DirectorySerializer action0 = points[p];
                    DirectorySerializer action1 = points[(p + 1) % 3];

                    // Each side that crosses row v contributes one x position and three
                    // interpolated colour values.
                    if (!ActivityEditor.IntersectEdge(v, action0.firstTimer, action0.versionMap, action1.firstTimer, action1.versionMap, ref x[temp_count]))
                    {
                        continue;
                    }

                    xx[temp_count] = action0.outputToken + ((action1.outputToken - action0.outputToken) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    xl[temp_count] = action0.windowHeader + ((action1.windowHeader - action0.windowHeader) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    l[temp_count] = action0.colorEnabled + ((action1.colorEnabled - action0.colorEnabled) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    ++temp_count;
                }

                // Sorting coordinates
                if (temp_count == 2)
                {
                    // As in the int overload, exactly two crossings are required; the left and
                    // right ends are ordered and rounded outward.
                    int i0;
                    int i1;
                    int p0;
                    int p1;
                    if (x[0] < x[1])
                    {
                        i0 = (int)Math.Floor(x[0]);
                        i1 = (int)Math.Ceiling(x[1]);
                        p0 = 0;
                        p1 = 1;
                    }
                    else
                    {
                        i0 = (int)Math.Floor(x[1]);
                        i1 = (int)Math.Ceiling(x[0]);
                        p0 = 1;
                        p1 = 0;
                    }

                    // Clip the span to the row so that the byte offsets below stay within the row.
                    int temp0_loop = i0;
                    int temp1_loop = i1;
                    if (temp0_loop < 0)
                    {
                        temp0_loop = 0;
                    }

                    if (temp1_loop > width)
                    {
                        temp1_loop = width;
                    }

                    // Colour steps per column are computed over the full, unclipped span width.
                    double temp3 = (xx[p1] - xx[p0]) / (i1 - i0);
                    double temp4 = (xl[p1] - xl[p0]) / (i1 - i0);
                    double temp5 = (l[p1] - l[p0]) / (i1 - i0);

                    // The start values skip the clipped columns so the colours match the
                    // triangle's geometry.
                    double temp6 = xx[p0] + (temp0_loop - i0) * temp3;
                    double temp7 = xl[p0] + (temp0_loop - i0) * temp4;
                    double temp8 = l[p0] + (temp0_loop - i0) * temp5;

                    for (int u = temp0_loop; u < temp1_loop; u++)
                    {
                        temp6 += temp3;
                        temp7 += temp4;
                        temp8 += temp5;

                        // Each component is rounded from 0..1 to a byte.
                        buffer[redIndex] = (byte)(temp6 * 255 + 0.5);
                        buffer[greenIndex] = (byte)(temp7 * 255 + 0.5);
                        buffer[blueIndex] = (byte)(temp8 * 255 + 0.5);
                        // RGBA bytes land at byte offset u * 4 of row v.
                        Buffer.BlockCopy(buffer, 0, bitmap[v], u * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based fill for a plain PdfRenderingSurface. The concrete surface type decides
        /// the bitmap: a flat int array of packed pixels or a flat byte array of RGBA quadruples,
        /// both row-major with width pixels per row. A surface of neither type is left untouched.
        /// </summary>
        internal static void OpenDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Calculate inversed shading matrix which convert device coordinates to shading coordinates
            PdfMatrix invMatrix = ActivityEditor.GetInverseShadingMatrix(shading, matrix);
            if (invMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            // Draw internal part (make bitmap)
            int width = surface.Width;
            int height = surface.Height;

            double[] x = new double[2];
            double[] rgb;

            byte[] buffer = new byte[4];
            buffer[3] = (byte)alpha;

            // The int surface is tried first; the method returns after painting it so the byte
            // branch is not reached.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int v = 0; v < height; v++)
                {
                    for (int u = 0; u < width; u++)
                    {
                        double xx = u;
                        double yy = v;
                        invMatrix.TransformPoint(ref xx, ref yy);
                        if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
                        {
                            continue;
                        }

                        x[0] = xx;
                        x[1] = yy;
                        rgb = shading.CalculateColor(x);
                        shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorOptions);

                        // Flat index v * width + u: with width 100, pixel (u = 3, v = 2) is
                        // element 203.
                        bitmap[v * width + u] = (alpha << 24) + (buffer[0] << 16) + (buffer[1] << 8) + buffer[2];
                    }
                }

                return;
            }

            // Byte surface branch; buffer[3] already holds alpha, so the copy includes it.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] bitmap = byteSurface.Bitmap;
                for (int v = 0; v < height; v++)
                {
                    for (int u = 0; u < width; u++)
                    {
                        double xx = u;
                        double yy = v;
                        invMatrix.TransformPoint(ref xx, ref yy);
                        if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
                        {
                            continue;
                        }

                        x[0] = xx;
                        x[1] = yy;
                        rgb = shading.CalculateColor(x);
                        shading.ColorSpace.ConvertToRgb(rgb, 0, buffer, 0, colorOptions);

                        // Byte offset (v * width + u) * 4: the same pixel (3, 2) on a 100-wide
                        // surface starts at byte 812.
                        Buffer.BlockCopy(buffer, 0, bitmap, (v * width + u) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient for a plain surface. The bitmap and channel order are chosen once by
        /// surface type, after which a single loop serves both, because Buffer.BlockCopy addresses
        /// int and byte arrays alike by byte offset.
        /// </summary>
        internal static void ReduceIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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
            double di = dx * dx + dy * dy;
            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // bitmap10 stays null for other surface types, and then nothing is drawn.
            Array bitmap10 = null;
            int alphaIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int redIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap10 = intSurface.Bitmap;

                // Int surfaces take B, G, R, A entries, so copied bytes read as packed
                // alpha-red-green-blue ints on a little-endian machine.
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
                    // Byte surfaces take entries in red, green, blue, alpha order.
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap10 = byteSurface.Bitmap;
                }
            }

            if (bitmap10 != null)
            {
                double[] t = new double[1];
                double[] c;

                byte[] colorTable = new byte[4 * ActivityEditor.firstTimer];
                byte[] buffer = new byte[3];

                // 256 samples of the parameter range, each stored in the layout selected above.
                for (int u = 0; u < ActivityEditor.firstTimer; u++)
                {
                    t[0] = ((t1 - t0) * u) / 256.0 + t0;
                    c = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(c, 0, buffer, 0, colorOptions);
                    colorTable[4 * u + alphaIndex] = (byte)alpha;
                    colorTable[4 * u + redIndex] = buffer[0];
                    colorTable[4 * u + greenIndex] = buffer[1];
                    colorTable[4 * u + blueIndex] = buffer[2];
                }

                for (int v = 0; v < height; v++)
                {
                    for (int u = 0; u < width; u++)
                    {
                        double xx = u;
                        double yy = v;
                        invMatrix.TransformPoint(ref xx, ref yy);
                        // The projection onto the axis is scaled to a table index exactly as in
                        // the strip overloads.
                        int i = (int)(((xx - x0) * dx + (yy - y0) * dy) / di * 255);
                        // Before-start and past-end pixels are skipped unless the matching Extend
                        // flag is set, in which case they are clamped to entry 0 or 255.
                        if (i < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            i = 0;
                        }
                        else if (i >= ActivityEditor.firstTimer)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            i = 255;
                        }

                        // Byte offset (v * width + u) * 4 addresses the same pixel in either array
                        // type: int element v * width + u, or its four bytes.
                        Buffer.BlockCopy(colorTable, i * 4, bitmap10, (v * width + u) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient for a plain surface, with bitmap and channel order chosen by surface
        /// type and the root solving shared with the strip overloads.
        /// </summary>
        internal static void DisableMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            // Start-contains-end test, which switches root preference from the larger to the
            // smaller.
            bool s = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    s = true;
                }
            }

            // bitmap8 stays null for surfaces that are neither int nor byte, and then nothing is
            // drawn.
            Array bitmap8 = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap8 = intSurface.Bitmap;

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
                    bitmap8 = byteSurface.Bitmap;
                }
            }

            if (bitmap8 != null)
            {
                double[] buffer = new double[1];
                double[] c;

                byte[] point = new byte[4 * ActivityEditor.firstTimer];
                byte[] i = new byte[3];

                // The table is built once, then indexed per pixel by the solved parameter.
                for (int j = 0; j < ActivityEditor.firstTimer; j++)
                {
                    buffer[0] = ((t1 - t0) * j) / 256.0 + t0;
                    c = shading.CalculateColor(buffer);
                    shading.ColorSpace.ConvertToRgb(c, 0, i, 0, colorOptions);
                    point[4 * j + alphaIndex] = (byte)alpha;
                    point[4 * j + redIndex] = i[0];
                    point[4 * j + greenIndex] = i[1];
                    point[4 * j + blueIndex] = i[2];
                }

                for (int v = 0; v < height; v++)
                {
                    for (int u = 0; u < width; u++)
                    {
                        double xx = u;
                        double yy = v;
                        invMatrix.TransformPoint(ref xx, ref yy);

                        double b = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double g = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
                        double temp;

                        // a is zero when the centre distance equals the radius difference, leaving
                        // the linear solution.
                        if (a == 0)
                        {
                            temp = -g / b;
                        }
                        else
                        {
                            double discr = b * b - 4 * a * g;
                            if (discr < 0)
                            {
                                continue;
                            }

                            double sqrt = Math.Sqrt(discr);
                            double temp0;
                            double temp1;
                            // temp0 ends up the smaller root and temp1 the larger, whichever sign
                            // a has.
                            if (a > 0)
                            {
                                temp0 = (-b - sqrt) / (2 * a);
                                temp1 = (-b + sqrt) / (2 * a);
                            }
                            else
                            {
                                temp1 = (-b - sqrt) / (2 * a);
                                temp0 = (-b + sqrt) / (2 * a);
                            }

                            // Root choice depends on s and on whether the preferred root falls
                            // outside 0..1 with the corresponding Extend flag off.
                            if (s)
                            {
                                if (temp0 < 0 && !shading.Extend[0])
                                {
                                    temp = temp1;
                                }
                                else
                                {
                                    temp = temp0;
                                }
                            }
                            else
                            {
                                if (temp1 > 1 && !shading.Extend[1])
                                {
                                    temp = temp0;
                                }
                                else
                                {
                                    temp = temp1;
                                }
                            }

                            // A negative interpolated radius rejects the pixel.
                            if (r0 + temp * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // Parameter to table index by truncation; Extend then decides whether
                        // out-of-range pixels are skipped or clamped.
                        int l = (int)(temp * 255);
                        if (l < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            l = 0;
                        }

                        if (l >= ActivityEditor.firstTimer)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            l = 255;
                        }

                        // The same flat byte offset serves int and byte bitmaps.
                        Buffer.BlockCopy(point, l * 4, bitmap8, (v * width + u) * 4, 4);
                    }
                }
            }
        }

        internal static void DisconnectPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Free-form triangle mesh shading - Type = 4
            
            // Read all verticies and split them on 3-point pieces (something like triangles, but vertices are arbitrary ordered)
            // For each triangle:
            //     -- Produce actions
            //     -- Perform actions
            WindowScope recognizer = new WindowScope();
            // Nothing is drawn unless Delete accepts the shading.
            if (!recognizer.Delete(shading))
            {
                return;
            }

            // The three slots hold the triangle currently being assembled from the vertex stream.
            DirectorySerializer[] action = new DirectorySerializer[3] { new DirectorySerializer(), new DirectorySerializer(), new DirectorySerializer() };
            while (!recognizer.ResolveVector)
            {
                DirectorySerializer currentAction = new DirectorySerializer();
                // The returned value selects a new triangle (0) or reuse of two earlier vertices
                // (1, or any other value).
                int count = recognizer.FormatActivity(currentAction, matrix, colorOptions);
                if (count == 0)
                {
                    action[0] = currentAction;
                    for (int i = 1; i < 3; i++)
                    {
                        int num = recognizer.FormatActivity(action[i], matrix, colorOptions);                        
                    }
                }
                else
                {
                    if (count == 1)
                    {
                        // Value 1 shifts out the first vertex; other nonzero values keep it and
                        // replace only the second.
                        action[0] = action[1];
                    }

                    action[1] = action[2];
                    action[2] = currentAction;
                }

                // FillTriangle picks the bitmap from the surface type for every triangle.
                ActivityEditor.FillTriangle(surface, alpha, action);
            }
        }

        internal static void DisconnectView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Type 5
            int vertices = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Needs at least two vertices per row, and few enough that vertices * 2 does not
            // overflow.
            if (vertices < 2 || vertices > int.MaxValue / 2)
            {
                return;
            }

            WindowScope recognizer = new WindowScope();
            if (!recognizer.Delete(shading))
            {
                return;
            }

            // Two rows of vertices, each vertices long, share one array whose halves swap roles
            // every pass.
            DirectorySerializer[] action = new DirectorySerializer[vertices * 2];
            for (int i = 0; i < action.Length; i++)
            {
                action[i] = new DirectorySerializer();
            }

            if (!recognizer.SplitDialog(action, 0, vertices, matrix, colorOptions))
            {
                return;
            }

            int from = 0;
            int temp0;
            int temp1;
            while (true)
            {
                // temp0 indexes the row already read and temp1 the half that is about to be
                // refilled.
                temp0 = from * vertices;
                temp1 = (1 - from) * vertices;
                if (!recognizer.SplitDialog(action, temp1, vertices, matrix, colorOptions))
                {
                    return;
                }

                DirectorySerializer[] point = new DirectorySerializer[3];
                for (int i = 1; i < vertices; i++)
                {
                    // Two triangles per cell share the diagonal between previous-row vertex i and
                    // new-row vertex i - 1.
                    point[0] = action[temp0 + i];
                    point[1] = action[temp1 + i - 1];
                    point[2] = action[temp0 + i - 1];
                    ActivityEditor.FillTriangle(surface, alpha, point);
                    point[2] = action[temp1 + i];
                    ActivityEditor.FillTriangle(surface, alpha, point);
                }

                // Flip halves so the row just read becomes the previous one.
                from = 1 - from;
            }
        }

        /// <summary>
        /// Scan-converts a triangle into a plain surface's flat bitmap; the int or byte array and
        /// its matching channel order are chosen by surface type before the row loop.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, DirectorySerializer[] points)
        {
            // Calculate parameters with minimal and maximal y coordinates.
            double temp0 = points[0].versionMap;
            double temp1 = points[0].versionMap;
            for (int i = 1; i < 3; i++)
            {
                if (temp0 > points[i].versionMap)
                {
                    temp0 = points[i].versionMap;
                }

                if (temp1 < points[i].versionMap)
                {
                    temp1 = points[i].versionMap;
                }
            }


            

            // A triangle with zero height covers no rows and is skipped.
            if (temp0 == temp1)
            {
                return;
            }

            
            // Rows are rounded outward and clamped to the surface.
            int j0 = (int)Math.Floor(temp0);
            int j1 = (int)Math.Ceiling(temp1);
            if (j0 < 0)
            {
                j0 = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];


            double[] x = new double[3];
            double[] xx = new double[3];
            double[] xl = new double[3];
            double[] l = new double[3];

            // temp is the selected bitmap, int or byte; both are addressed by byte offset in the
            // copy below.
            Array temp = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                temp = intSurface.Bitmap;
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
                    temp = byteSurface.Bitmap;
                }
            }

            // Alpha is placed once, at whichever index the surface type selected.
            buffer[alphaIndex] = (byte)alpha;
            if (j1 >= height)
            {
                j1 = height - 1;
            }

            // Processing corresponding scan lines
            for (int v = j0; v <= j1; v++)
            {
                // Number of edges crossing this row so far.
                int count_temp = 0;

                // Processing each triangles' sides
                for (int i = 0; i < 3; i++)
                {
                    DirectorySerializer action0 = points[i];
                    DirectorySerializer action1 = points[(i + 1) % 3];

                    // Sides that miss the row or are horizontal add nothing.
                    if (!ActivityEditor.IntersectEdge(v, action0.firstTimer, action0.versionMap, action1.firstTimer, action1.versionMap, ref x[count_temp]))
                    {
                        continue;
                    }

                    // The three colour values are interpolated along the edge at row v.
                    xx[count_temp] = action0.outputToken + ((action1.outputToken - action0.outputToken) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    xl[count_temp] = action0.windowHeader + ((action1.windowHeader - action0.windowHeader) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    l[count_temp] = action0.colorEnabled + ((action1.colorEnabled - action0.colorEnabled) * (v - action0.versionMap)) / (action1.versionMap - action0.versionMap);
                    ++count_temp;
                }

                // Sorting coordinates
                if (count_temp == 2)
                {
                    // Exactly two crossings define a span; they are ordered and rounded outward to
                    // whole columns.
                    int i0;
                    int i1;
                    int p0;
                    int p1;
                    if (x[0] < x[1])
                    {
                        i0 = (int)Math.Floor(x[0]);
                        i1 = (int)Math.Ceiling(x[1]);
                        p0 = 0;
                        p1 = 1;
                    }
                    else
                    {
                        i0 = (int)Math.Floor(x[1]);
                        i1 = (int)Math.Ceiling(x[0]);
                        p0 = 1;
                        p1 = 0;
                    }

                    // Clip the span to 0 .. width, keeping i0 and i1 for the step computation.
                    int temp0_loop = i0;
                    int temp1_loop = i1;
                    if (temp0_loop < 0)
                    {
                        temp0_loop = 0;
                    }

                    if (temp1_loop > width)
                    {
                        temp1_loop = width;
                    }

                    // Per-column steps across the unclipped span.
                    double temp3 = (xx[p1] - xx[p0]) / (i1 - i0);
                    double temp4 = (xl[p1] - xl[p0]) / (i1 - i0);
                    double temp5 = (l[p1] - l[p0]) / (i1 - i0);

                    // Start values skip any columns clipped off the left edge.
                    double temp6 = xx[p0] + (temp0_loop - i0) * temp3;
                    double temp7 = xl[p0] + (temp0_loop - i0) * temp4;
                    double temp8 = l[p0] + (temp0_loop - i0) * temp5;

                    for (int u = temp0_loop; u < temp1_loop; u++)
                    {
                        temp6 += temp3;
                        temp7 += temp4;
                        temp8 += temp5;

                        // Rounds each 0..1 component to a byte before writing.
                        buffer[redIndex] = (byte)(temp6 * 255 + 0.5);
                        buffer[greenIndex] = (byte)(temp7 * 255 + 0.5);
                        buffer[blueIndex] = (byte)(temp8 * 255 + 0.5);
                        // Row-major byte offset into the flat bitmap, shared by the int and byte
                        // layouts.
                        Buffer.BlockCopy(buffer, 0, temp, (v * width + u) * 4, 4);
                    }
                }
            }
        }
    }
}
