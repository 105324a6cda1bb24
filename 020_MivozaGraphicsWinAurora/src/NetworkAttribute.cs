/*
 * Rasterizes shading patterns into pixel surfaces: a two-input function shading evaluated at every
 * pixel, axial and radial gradients that sample a 256-entry color table, and free-form and lattice
 * triangle meshes filled by Gouraud interpolation. Each gradient method maps every surface pixel
 * back through an inverted device matrix into shading space and writes four bytes per pixel: three
 * color bytes plus the given opacity. Pixels outside the shading's domain, extent or triangles are
 * left untouched. Each shading kind has three overloads: strip surfaces of int rows, strip
 * surfaces of byte rows, and flat surfaces tested at run time for int or byte storage. The
 * overloads share the same math and differ only in addressing and channel byte order. Mesh
 * vertices come from a DriveHelper set up from the shading, and every mesh triangle goes through
 * FillTriangle, which uses IntersectEdge to find span ends.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Stateless static helpers, so concurrent calls share nothing but the read-only constant. The
    /// private helpers GetInverseMatrix, ReadLatticeRows, IntersectEdge and FillTriangle are reused
    /// by every overload of a shading kind.
    /// </summary>
    internal class NetworkAttribute
    {
        /// <summary>
        /// Number of entries in each gradient color lookup table; with four bytes per entry this
        /// gives the 1024-byte lookup arrays, and pixel positions scale by queryEnabled - 1 = 255.
        /// This constant is distinct from the ActionProvider field of the same name, which
        /// FillTriangle uses as a vertex x coordinate.
        /// </summary>
        internal const int queryEnabled = 256;

        /// <summary>
        /// Builds the matrix that NavigateView uses to take a device pixel back into the coordinate
        /// space where the shading's Domain rectangle is tested, undoing both the device matrix and
        /// the shading's own optional Matrix entry.
        /// </summary>
        private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The Matrix entry is optional and used only when it is an array; its six numbers fill
            // the matrix in order, and without it the default-constructed matrix is kept.
            PdfCosArray matrixArray = (shading.CosShading[PdfNames.Matrix] as PdfCosArray);
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));

            // Both matrices are inverted before being combined, because the result must run from
            // device space back to shading space rather than forward.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();
            inverse.Multiply(shadingInverse, true); //in left to right coordinate system we need matrix multiplication in this order
            return inverse;
        }

        /// <summary>
        /// Returns a buffer of 2 * verticesPerRow vertices whose first half holds the first lattice
        /// row and whose second half is empty slots that FreeTextFile fills row by row. Returns
        /// null when the size would overflow or any vertex of the first row cannot be read.
        /// </summary>
        private static ActionProvider[] ReadLatticeRows(DriveHelper reader, int verticesPerRow, PdfMatrix matrix, int conversionMode)
        {
            // Guards the doubling below: for example 1,500,000,000 vertices per row would make
            // total exceed int.MaxValue and wrap negative.
            if (verticesPerRow > int.MaxValue / 2)
                return null;

            int total = verticesPerRow * 2;
            List<ActionProvider> read = new List<ActionProvider>();
            // UpdatePath takes an array, offset and count, so a one-element array carries each
            // read; a fresh ActionProvider is placed in the slot on every pass so the list never
            // holds the same object twice.
            ActionProvider[] single = new ActionProvider[1];
            while (read.Count < total)
            {
                single[0] = new ActionProvider();
                // Only the first verticesPerRow passes read from the stream; the rest add empty
                // vertices. With verticesPerRow = 4, four vertices are read and four placeholders
                // appended, giving eight.
                if (read.Count < verticesPerRow && !reader.UpdatePath(single, 0, 1, matrix, conversionMode))
                    return null;
                read.Add(single[0]);
            }

            return read.ToArray();
        }

        /// <summary>
        /// Finds where the horizontal scanline at the given row crosses the edge from (x1, y1) to
        /// (x2, y2), writing that x and returning true. On false, x is left as it was.
        /// </summary>
        private static bool IntersectEdge(int row, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge has no single crossing point and would divide by zero below.
            if (y1 == y2)
                return false;

            // The row range is half-open, lower y included and upper y excluded. An edge spanning
            // y 2 to 5 counts rows 2, 3 and 4 but not 5, so a vertex shared by two edges is
            // counted once and a scanline through a triangle meets exactly two edges.
            if (y1 < y2)
            {
                if ((row < y1) || (row >= y2))
                    return false;
            }
            else
            {
                if ((row < y2) || (row >= y1))
                    return false;
            }

            // Linear interpolation along the edge: from (0, 0) to (10, 20), row 5 gives x = 0 + 10
            // * 5 / 20 = 2.5.
            x = x1 + (x2 - x1) * (row - y1) / (y2 - y1);
            return true;
        }

        /// <summary>
        /// Evaluates a function shading of two inputs at every pixel of an int strip surface,
        /// storing each result as one packed int per pixel in a jagged row array.
        /// </summary>
        internal static void NavigateView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfMatrix inverse = GetInverseMatrix(shading, matrix);
            // Callers rely on this early exit to skip drawing when no inverse is available.
            if (inverse == null)
                return;

            // Domain is xMin, xMax, yMin, yMax in shading space; without an entry the unit square
            // [0 1 0 1] is used, and an array shorter than four numbers draws nothing.
            PdfCosArray domain = (shading.CosShading[PdfNames.Domain] as PdfCosArray) ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            // The input array is reused for every pixel so the inner loop makes no allocation for
            // it; CalculateColor receives the two shading-space coordinates.
            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            // Alpha is set once outside the loop. Every pixel's fourth byte is this opacity as
            // long as the per-pixel RGB conversion writes only the first three bytes.
            rgba[3] = (byte)opacity;

            int[][] bitmap = surface.Bitmap;

            // Every pixel costs one function evaluation and one color conversion. Unlike the
            // gradients, no lookup table is possible because the color depends on two inputs.
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;

                    // Converts the pixel position in place from device space to shading space,
                    // where the Domain bounds apply.
                    inverse.TransformPoint(ref x, ref y);

                    // Domain bounds are inclusive, and pixels outside them keep whatever the
                    // surface already held.
                    if ((x < xMin) || (x > xMax) || (y < yMin) || (y > yMax))
                        continue;

                    input[0] = x;
                    input[1] = y;

                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                    // Packs the pixel as alpha, red, green, blue from the high byte down. Opacity
                    // 255 with RGB 255, 128, 0 gives 0xFFFF8000; with opacity above 127 the int is
                    // negative, but the bit pattern is the same.
                    bitmap[row][column] =
                        (opacity << 24) +
                        (rgba[0] << 16) +
                        (rgba[1] << 8) +
                        rgba[2];
                }
            }
        }

        /// <summary>
        /// Byte strip form of the function shading: each row is a byte array holding four bytes per
        /// pixel in R, G, B, A order, taken straight from the rgba buffer.
        /// </summary>
        internal static void NavigateView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfMatrix inverse = GetInverseMatrix(shading, matrix);
            if (inverse == null)
                return;

            PdfCosArray domain = (shading.CosShading[PdfNames.Domain] as PdfCosArray) ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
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
            // Opacity sits in the fourth byte, matching the byte layout copied into each row
            // below.
            rgba[3] = (byte)opacity;

            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    if ((x < xMin) || (x > xMax) || (y < yMin) || (y > yMax))
                        continue;

                    input[0] = x;
                    input[1] = y;

                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                    // The destination offset is in bytes, so column * 4 selects the pixel's four
                    // bytes; all of rgba is copied, including the opacity set before the loop.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial gradient along the line from (x0, y0) to (x1, y1) on an int strip
        /// surface. Each pixel is projected onto that axis and colored from a precomputed 256-entry
        /// table, and the Extend flags decide whether pixels before the start or past the end are
        /// painted.
        /// </summary>
        internal static void JoinImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Four coordinates are needed for the two axis end points; anything less draws
            // nothing.
            if ((coords == null) || (coords.Length < 4))
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // The parametric domain defaults to 0..1; an entry with fewer than two numbers keeps
            // these defaults.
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
            // The axis vector and its squared length let each pixel's projection be computed with
            // one dot product and one division.
            double dx = (x1 - x0);
            double dy = (y1 - y0);
            double lengthSquared = dx * dx + dy * dy;
            // Only the device matrix is inverted here; the shading's Matrix entry read by
            // GetInverseMatrix is not consulted, so Coords are taken in the space the device
            // matrix maps from.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;

            // Lookup entries are laid out blue, green, red, alpha because they are copied byte for
            // byte into ints. On a little-endian machine each int then reads as the same ARGB
            // packing that NavigateView builds with shifts.
            const int alpha = 3;
            const int red = 2;
            const int green = 1;
            const int blue = 0;

            double[] input = new double[1];
            double[] color;
            // 256 entries of four bytes each; the size must stay 4 * queryEnabled or the copies
            // below run past the table.
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < NetworkAttribute.queryEnabled; ++entry)
            {
                // Entry i samples the domain at t0 + (t1 - t0) * i / 256. With domain 0..1, entry
                // 128 uses 0.5 and entry 255 uses about 0.996, so t1 itself is never sampled.
                input[0] = ((t1 - t0) * entry) / NetworkAttribute.queryEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                lookup[4 * entry + alpha] = (byte)opacity;
                lookup[4 * entry + red] = rgb[0];
                lookup[4 * entry + green] = rgb[1];
                lookup[4 * entry + blue] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    // Brings the pixel back into the coordinate space of Coords before projecting.
                    inverse.TransformPoint(ref x, ref y);

                    // The dot product over the squared length gives the pixel's position along the
                    // axis, 0 at the start point and 1 at the end, scaled to a table index.
                    // Position 0.5 gives 127.5, truncated to 127; position 1 gives 255.
                    int index = (int)((((x - x0) * dx + (y - y0) * dy) / (lengthSquared)) * (NetworkAttribute.queryEnabled - 1));
                    // Before the start point, the pixel is skipped unless Extend[0] asks to
                    // continue the first color, which is then used.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= NetworkAttribute.queryEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = (NetworkAttribute.queryEnabled - 1);
                    }

                    // BlockCopy offsets count bytes even for int arrays, so column * 4 lands on
                    // the column-th int of the row.
                    System.Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip form of the axial gradient; only the channel order of the lookup entries and
        /// the row element type differ from the int strip overload.
        /// </summary>
        internal static void JoinImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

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
            double dx = (x1 - x0);
            double dy = (y1 - y0);
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // R, G, B, A here matches the byte order that the byte strip NavigateView writes, so
            // both shading kinds fill the same kind of surface consistently.
            const int red = 0;
            const int green = 1;
            const int blue = 2;
            const int alpha = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < NetworkAttribute.queryEnabled; ++entry)
            {
                input[0] = ((t1 - t0) * entry) / NetworkAttribute.queryEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                lookup[4 * entry + alpha] = (byte)opacity;
                lookup[4 * entry + red] = rgb[0];
                lookup[4 * entry + green] = rgb[1];
                lookup[4 * entry + blue] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // Same projection as the int strip overload: the position along the axis times
                    // 255, truncated toward zero.
                    int index = (int)((((x - x0) * dx + (y - y0) * dy) / (lengthSquared)) * (NetworkAttribute.queryEnabled - 1));
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= NetworkAttribute.queryEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = (NetworkAttribute.queryEnabled - 1);
                    }

                    // Four table bytes go straight into the row's byte array at the pixel's byte
                    // offset.
                    System.Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial gradient between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1) on an int strip surface. For each pixel it solves for the parameter t of the
        /// interpolated circle passing through that pixel, picks one root according to containment
        /// and Extend, and colors it from the 256-entry table.
        /// </summary>
        internal static void FormatStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are required: the center and radius of both circles.
            if ((coords == null) || (coords.Length < 6))
                return;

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

            // The circle at parameter t has center p0 + t(p1 - p0) and radius r0 + t(r1 - r0).
            // Requiring the pixel to lie on it gives a quadratic in t whose leading coefficient,
            // this a, depends only on the circles and so is computed once.
            double a = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Marks the case where the end circle lies wholly inside the start circle, which
            // changes which root is chosen below.
            bool endInsideStart = false;
            if (r0 > r1)
            {
                // The center distance is truncated before comparing. For example centers 3.9 apart
                // with r0 - r1 = 3.5 compare 3 < 3.5 and set the flag.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    endInsideStart = true;
            }

            const int alpha = 3;
            const int blue = 0;
            const int green = 1;
            const int red = 2;
            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            // Same 256-entry table as the axial gradient, with entry i sampling t0 + (t1 - t0) * i
            // / 256 and bytes ordered for int pixels.
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < NetworkAttribute.queryEnabled; ++entry)
            {
                input[0] = ((t1 - t0) * entry) / NetworkAttribute.queryEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                lookup[4 * entry + alpha] = (byte)opacity;
                lookup[4 * entry + red] = rgb[0];
                lookup[4 * entry + green] = rgb[1];
                lookup[4 * entry + blue] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    // The linear and constant coefficients of the quadratic for this pixel, with q
                    // = pixel - p0: b = -2(q·d + r0(r1 - r0)) and c = q·q - r0².
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    // When a is zero the quadratic degenerates to a straight line in t, solved
                    // directly, and the negative-radius test is not applied.
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4 * a * c;
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so it stays unpainted.
                        if (discriminant < 0)
                            continue;

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        // Dividing by a negative a reverses the order of the roots, so the
                        // assignments swap to keep tLow <= tHigh in both branches.
                        if (a > 0)
                        {
                            tLow = (-b - root) / (2 * a);
                            tHigh = (-b + root) / (2 * a);
                        }
                        else
                        {
                            tHigh = (-b - root) / (2 * a);
                            tLow = (-b + root) / (2 * a);
                        }

                        // When the end circle is inside the start circle, the smaller t is taken
                        // unless it lies before the start and Extend[0] is off, in which case the
                        // larger root is used.
                        if (endInsideStart)
                        {
                            if ((tLow < 0) && (!shading.Extend[0]))
                                t = tHigh;
                            else
                                t = tLow;
                        }
                        else
                        {
                            // Otherwise the larger t wins, so later circles cover earlier ones,
                            // unless it lies past the end without Extend[1], in which case the
                            // smaller root is tried instead.
                            if ((tHigh <= 1) || (shading.Extend[1]))
                                t = tHigh;
                            else
                                t = tLow;
                        }

                        // A root giving a negative radius does not describe a real circle, so the
                        // pixel is skipped.
                        if ((r0 + t * (r1 - r0)) < 0)
                            continue;
                    }

                    // Worked case: concentric circles at the origin with r0 = 0 and r1 = 10 give a
                    // = -100. Pixel (5, 0) gives b = 0 and c = 25, discriminant 10000, roots -0.5
                    // and 0.5. The larger root 0.5 is chosen, radius 5 passes, and the index is
                    // (int)127.5 = 127.
                    int index = (int)(t * (NetworkAttribute.queryEnabled - 1));
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    // This is a separate test rather than an else branch, but an index just
                    // clamped to 0 cannot also reach 256, so at most one Extend flag is checked
                    // per pixel.
                    if (index >= NetworkAttribute.queryEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = (NetworkAttribute.queryEnabled - 1);
                    }

                    // The table entry's four bytes are copied over the pixel's int, column * 4
                    // being a byte offset.
                    System.Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip form of the radial gradient; the root selection is identical, and only the R,
        /// G, B, A entry order and byte rows differ.
        /// </summary>
        internal static void FormatStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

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

            double a = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    endInsideStart = true;
            }

            // Byte surfaces take channels in R, G, B, A order, unlike the B, G, R, A order used
            // for int surfaces.
            const int red = 0;
            const int green = 1;
            const int blue = 2;
            const int alpha = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] lookup = new byte[1024];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < NetworkAttribute.queryEnabled; ++entry)
            {
                input[0] = ((t1 - t0) * entry) / NetworkAttribute.queryEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                lookup[4 * entry + alpha] = (byte)opacity;
                lookup[4 * entry + red] = rgb[0];
                lookup[4 * entry + green] = rgb[1];
                lookup[4 * entry + blue] = rgb[2];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4 * a * c;
                        if (discriminant < 0)
                            continue;

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (a > 0)
                        {
                            tLow = (-b - root) / (2 * a);
                            tHigh = (-b + root) / (2 * a);
                        }
                        else
                        {
                            tHigh = (-b - root) / (2 * a);
                            tLow = (-b + root) / (2 * a);
                        }

                        if (endInsideStart)
                        {
                            if ((tLow < 0) && (!shading.Extend[0]))
                                t = tHigh;
                            else
                                t = tLow;
                        }
                        else
                        {
                            if ((tHigh <= 1) || (shading.Extend[1]))
                                t = tHigh;
                            else
                                t = tLow;
                        }

                        if ((r0 + t * (r1 - r0)) < 0)
                            continue;
                    }

                    // As in the int overload, t in 0..1 maps to entries 0..255, and values beyond
                    // that range are handled by the Extend flags below.
                    int index = (int)(t * (NetworkAttribute.queryEnabled - 1));
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= NetworkAttribute.queryEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = (NetworkAttribute.queryEnabled - 1);
                    }

                    // Four table bytes go straight into the byte row at the pixel's byte offset.
                    System.Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh on an int strip surface. Vertices are read one at a time
        /// with a flag saying whether they start a new triangle or extend the previous one, and
        /// every triangle formed is filled by FillTriangle.
        /// </summary>
        internal static void InsertStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            DriveHelper reader = new DriveHelper();
            // If the reader cannot be set up from the shading, nothing is drawn.
            if (!reader.SplitDomain(shading))
                return;

            // Three placeholder vertices exist so that a stream whose first flag is not 0 still
            // has objects to shift.
            ActionProvider[] triangle = new ActionProvider[] { new ActionProvider(), new ActionProvider(), new ActionProvider() };
            // Reading continues until the reader reports NavigateConfig, so the loop's length is
            // set entirely by the mesh data.
            while (!reader.NavigateConfig)
            {
                ActionProvider vertex = new ActionProvider();

                int flag = reader.JoinPath(vertex, matrix, conversionMode);
                // Flag 0 starts an independent triangle: the vertex just read becomes the first
                // corner and the next two reads fill the other two slots.
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < triangle.Length; ++i)
                        flag = reader.JoinPath(triangle[i], matrix, conversionMode);
                }
                else
                {
                    // Flag 1 continues a strip by dropping the oldest corner; any other nonzero
                    // flag continues a fan that keeps triangle[0]. Corners A B C followed by D
                    // with flag 1 give B C D, and with flag 2 give A C D.
                    if (flag == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // One triangle is filled per loop pass, whether freshly read or built from the
                // previous one.
                FillTriangle(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Byte strip form of the free-form mesh; vertex decoding is identical, and only the
        /// FillTriangle overload differs.
        /// </summary>
        internal static void InsertStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            DriveHelper reader = new DriveHelper();
            if (!reader.SplitDomain(shading))
                return;

            ActionProvider[] triangle = new ActionProvider[] { new ActionProvider(), new ActionProvider(), new ActionProvider() };
            while (!reader.NavigateConfig)
            {
                ActionProvider vertex = new ActionProvider();

                int flag = reader.JoinPath(vertex, matrix, conversionMode);
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < triangle.Length; ++i)
                        flag = reader.JoinPath(triangle[i], matrix, conversionMode);
                }
                else
                {
                    if (flag == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Dispatches to the byte strip FillTriangle, which writes R, G, B, A bytes.
                FillTriangle(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Draws a lattice mesh on an int strip surface. Rows of verticesPerRow vertices are read
        /// in turn, and each quad between two neighbouring rows is split into two triangles. Only
        /// two rows are kept, in one buffer whose halves swap roles after each row.
        /// </summary>
        internal static void FreeTextFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            // VerticesPerRow defaults to 0 when absent; fewer than two vertices per row form no
            // cells, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            DriveHelper reader = new DriveHelper();
            if (!reader.SplitDomain(shading))
                return;

            // Fills the first half of the two-row buffer with the first lattice row.
            ActionProvider[] vertices = ReadLatticeRows(reader, verticesPerRow, matrix, conversionMode);
            if (vertices == null)
                return;

            // currentRow selects which half holds the previous row. With verticesPerRow = 3, the
            // first pass treats 0..2 as previous and reads into 3..5; the next pass treats 3..5 as
            // previous and overwrites 0..2.
            int currentRow = 0;
            for (;;)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;

                // A failed row read is the only way out of this loop, so the mesh ends when the
                // reader can supply no complete row.
                if (!reader.UpdatePath(vertices, nextStart, verticesPerRow, matrix, conversionMode))
                    return;

                ActionProvider[] triangle = new ActionProvider[3];
                // Column c covers the quad between columns c - 1 and c of the two rows. The first
                // triangle is previous[c], next[c-1], previous[c-1].
                for (int column = 1; column < verticesPerRow; ++column)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];
                    FillTriangle(surface, opacity, triangle);
                    // The second triangle shares the diagonal previous[c] to next[c-1] and adds
                    // next[c], so the two triangles cover the quad with no gap.
                    triangle[2] = vertices[nextStart + column];
                    FillTriangle(surface, opacity, triangle);
                }

                // The row just read becomes the previous row for the next pass.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Byte strip form of the lattice mesh; only the FillTriangle overload it calls differs.
        /// </summary>
        internal static void FreeTextFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            DriveHelper reader = new DriveHelper();
            if (!reader.SplitDomain(shading))
                return;

            ActionProvider[] vertices = ReadLatticeRows(reader, verticesPerRow, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            for (;;)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.UpdatePath(vertices, nextStart, verticesPerRow, matrix, conversionMode))
                    return;

                ActionProvider[] triangle = new ActionProvider[3];
                for (int column = 1; column < verticesPerRow; ++column)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];
                    FillTriangle(surface, opacity, triangle);
                    triangle[2] = vertices[nextStart + column];
                    FillTriangle(surface, opacity, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills one triangle on an int strip surface by scanlines with Gouraud shading. A vertex's
        /// optionsInitialized is used as y and queryEnabled as x, and windowHandle, lockLength and
        /// filterAvailable are interpolated as red, green and blue in the 0..1 range. Each color is
        /// interpolated down the edges, then across each span.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int opacity, ActionProvider[] vertices)
        {
            double minY = vertices[0].optionsInitialized;
            double maxY = vertices[0].optionsInitialized;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].optionsInitialized)
                    minY = vertices[i].optionsInitialized;

                if (maxY < vertices[i].optionsInitialized)
                    maxY = vertices[i].optionsInitialized;
            }

            // A triangle with all corners on one row has no area, and IntersectEdge would reject
            // every edge.
            if (minY == maxY)
                return;

            // Rows run from floor of the lowest y to ceiling of the highest, clipped to the
            // surface. A triangle from y 2.4 to 7.6 visits rows 2 to 8, and rows its edges do not
            // cross are skipped by the count test.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
                startRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // Channel bytes are ordered blue, green, red, alpha so each int reads as ARGB on a
            // little-endian machine, matching the other int surface writers.
            const int alpha = 3;
            const int blue = 0;
            const int green = 1;
            const int red = 2;
            int[][] bitmap = surface.Bitmap;
            pixel[alpha] = (byte)opacity;
            if (endRow >= height)
                endRow = height - 1;

            for (int row = startRow; row <= endRow; ++row)
            {
                // count collects the crossings of this row with the three edges; because
                // IntersectEdge uses half-open ranges, a row inside the triangle yields exactly
                // two.
                int count = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    ActionProvider start = vertices[edge];
                    ActionProvider end = vertices[(edge + 1) % 3];
                    if (NetworkAttribute.IntersectEdge(row, start.queryEnabled, start.optionsInitialized, end.queryEnabled, end.optionsInitialized, ref edgeX[count]))
                    {
                        // Each color is interpolated at the same fraction along the edge as the x
                        // crossing, so the span ends carry the colors of those edge points.
                        edgeRed[count] = start.windowHandle + (end.windowHandle - start.windowHandle) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        edgeGreen[count] = start.lockLength + (end.lockLength - start.lockLength) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        edgeBlue[count] = start.filterAvailable + (end.filterAvailable - start.filterAvailable) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        ++count;
                    }
                }

                // Rows with fewer than two crossings, such as the row exactly at the top vertex,
                // draw nothing.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftEdge;
                    int rightEdge;
                    // Span ends are ordered left to right, and leftEdge and rightEdge remember
                    // which crossing's colors belong to which end. The span widens outward to
                    // whole pixels: crossings at 6.8 and 2.3 give left 2 and right 7.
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

                    // The span is clipped to columns 0..width - 1, with lastColumn exclusive.
                    // Colors are still stepped from the unclipped left end so a clipped span keeps
                    // the correct gradient.
                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                        firstColumn = 0;

                    if (lastColumn > width)
                        lastColumn = width;

                    // The color change per column across the unclipped span. From red 0 to red 1
                    // over left 2, right 7 the step is 0.2. When left equals right the loop below
                    // writes nothing, so the infinite step is never used.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

                    double redValue = edgeRed[leftEdge] + (firstColumn - left) * redStep;
                    double greenValue = edgeGreen[leftEdge] + (firstColumn - left) * greenStep;
                    double blueValue = edgeBlue[leftEdge] + (firstColumn - left) * blueStep;

                    // Values advance before each write, so the first pixel takes the left value
                    // plus one step: in the example above column 2 gets red 0.2.
                    for (int column = firstColumn; column < lastColumn; ++column)
                    {
                        redValue += redStep;
                        greenValue += greenStep;
                        blueValue += blueStep;

                        // Converts a 0..1 channel to a byte with rounding: 0.2 gives 51.5,
                        // truncated to 51.
                        pixel[red] = (byte)(redValue * 255 + 0.5);
                        pixel[green] = (byte)(greenValue * 255 + 0.5);
                        pixel[blue] = (byte)(blueValue * 255 + 0.5);
                        // Writes the pixel's four bytes over its int in the row, column * 4 being
                        // a byte offset.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip form of the triangle fill; the scanline math is identical, and only the row
        /// type and R, G, B, A byte order differ.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, ActionProvider[] vertices)
        {
            double minY = vertices[0].optionsInitialized;
            double maxY = vertices[0].optionsInitialized;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].optionsInitialized)
                    minY = vertices[i].optionsInitialized;

                if (maxY < vertices[i].optionsInitialized)
                    maxY = vertices[i].optionsInitialized;
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
                startRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // R, G, B, A order, matching the other byte surface writers.
            const int red = 0;
            const int green = 1;
            const int blue = 2;
            const int alpha = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alpha] = (byte)opacity;
            if (endRow >= height)
                endRow = height - 1;

            for (int row = startRow; row <= endRow; ++row)
            {
                int count = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    ActionProvider start = vertices[edge];
                    ActionProvider end = vertices[(edge + 1) % 3];
                    if (NetworkAttribute.IntersectEdge(row, start.queryEnabled, start.optionsInitialized, end.queryEnabled, end.optionsInitialized, ref edgeX[count]))
                    {
                        edgeRed[count] = start.windowHandle + (end.windowHandle - start.windowHandle) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        edgeGreen[count] = start.lockLength + (end.lockLength - start.lockLength) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        edgeBlue[count] = start.filterAvailable + (end.filterAvailable - start.filterAvailable) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        ++count;
                    }
                }

                if (count == 2)
                {
                    int left;
                    int right;
                    int leftEdge;
                    int rightEdge;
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

                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                        firstColumn = 0;

                    if (lastColumn > width)
                        lastColumn = width;

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

                    double redValue = edgeRed[leftEdge] + (firstColumn - left) * redStep;
                    double greenValue = edgeGreen[leftEdge] + (firstColumn - left) * greenStep;
                    double blueValue = edgeBlue[leftEdge] + (firstColumn - left) * blueStep;

                    for (int column = firstColumn; column < lastColumn; ++column)
                    {
                        redValue += redStep;
                        greenValue += greenStep;
                        blueValue += blueStep;

                        pixel[red] = (byte)(redValue * 255 + 0.5);
                        pixel[green] = (byte)(greenValue * 255 + 0.5);
                        pixel[blue] = (byte)(blueValue * 255 + 0.5);
                        // Copies the pixel's four bytes to its position in the byte row.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat surface form of the function shading. The surface is tested for int or byte
        /// storage, and pixels are addressed as row * width + column in one array; a surface of
        /// neither type is left unchanged.
        /// </summary>
        internal static void NavigateView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfMatrix inverse = GetInverseMatrix(shading, matrix);
            if (inverse == null)
                return;

            // Same Domain rules as the strip overloads: the unit square by default, and no drawing
            // when fewer than four numbers are given.
            PdfCosArray domain = (shading.CosShading[PdfNames.Domain] as PdfCosArray) ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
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
            rgba[3] = (byte)opacity;

            // Int storage: one packed int per pixel. The return after the loop keeps the byte
            // branch from also running.
            PdfIntRenderingSurface intSurface = (surface as PdfIntRenderingSurface);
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

                        if ((x < xMin) || (x > xMax) || (y < yMin) || (y > yMax))
                            continue;

                        input[0] = x;
                        input[1] = y;

                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        // Same ARGB shift packing as the int strip overload, indexed into the flat
                        // array.
                        bitmap[row * width + column] =
                            (opacity << 24) +
                            (rgba[0] << 16) +
                            (rgba[1] << 8) +
                            rgba[2];
                    }
                }
                return;
            }

            // Byte storage: four bytes per pixel, R, G, B, A in order.
            PdfByteRenderingSurface byteSurface = (surface as PdfByteRenderingSurface);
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

                        if ((x < xMin) || (x > xMax) || (y < yMin) || (y > yMax))
                            continue;

                        input[0] = x;
                        input[1] = y;

                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        // Byte offset of the pixel in the flat array: row 2, column 3 at width 100
                        // starts at (2 * 100 + 3) * 4 = 812.
                        System.Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat surface form of the axial gradient. The table and projection match the strip
        /// overloads, and the pixel store is chosen by surface type.
        /// </summary>
        internal static void JoinImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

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
            double dx = (x1 - x0);
            double dy = (y1 - y0);
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Typing the store as Array lets a single BlockCopy serve both int and byte storage.
            // Channel positions are chosen with the store: B, G, R, A for int pixels and R, G, B,
            // A for byte pixels.
            Array bitmap = null;
            int alpha = 0;
            int red = 0;
            int green = 0;
            int blue = 0;
            PdfIntRenderingSurface intSurface = (surface as PdfIntRenderingSurface);
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = (surface as PdfByteRenderingSurface);
                if (byteSurface != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // A surface that is neither int nor byte backed leaves bitmap null, and nothing is
            // drawn.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] lookup = new byte[1024];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < NetworkAttribute.queryEnabled; ++entry)
                {
                    input[0] = ((t1 - t0) * entry) / NetworkAttribute.queryEnabled + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    lookup[4 * entry + alpha] = (byte)opacity;
                    lookup[4 * entry + red] = rgb[0];
                    lookup[4 * entry + green] = rgb[1];
                    lookup[4 * entry + blue] = rgb[2];
                }

                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);

                        // Position along the axis times 255, as in the strip overloads.
                        int index = (int)((((x - x0) * dx + (y - y0) * dy) / (lengthSquared)) * (NetworkAttribute.queryEnabled - 1));
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= NetworkAttribute.queryEnabled)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = (NetworkAttribute.queryEnabled - 1);
                        }

                        // For both storage types, (row * width + column) * 4 is the pixel's byte
                        // offset, because BlockCopy counts bytes.
                        System.Buffer.BlockCopy(lookup, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat surface form of the radial gradient, with the same quadratic, root selection and
        /// extend handling as the strip overloads. The pixel store and channel order are chosen by
        /// surface type.
        /// </summary>
        internal static void FormatStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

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

            double a = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    endInsideStart = true;
            }

            // The store and channel positions are picked together so the lookup bytes land
            // correctly for whichever storage the surface has.
            Array bitmap = null;
            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha = 0;
            PdfIntRenderingSurface intSurface = (surface as PdfIntRenderingSurface);
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = (surface as PdfByteRenderingSurface);
                if (byteSurface != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // Nothing is drawn for a surface that is neither int nor byte backed.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] lookup = new byte[1024];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < NetworkAttribute.queryEnabled; ++entry)
                {
                    input[0] = ((t1 - t0) * entry) / NetworkAttribute.queryEnabled + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    lookup[4 * entry + alpha] = (byte)opacity;
                    lookup[4 * entry + red] = rgb[0];
                    lookup[4 * entry + green] = rgb[1];
                    lookup[4 * entry + blue] = rgb[2];
                }

                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;

                        inverse.TransformPoint(ref x, ref y);

                        double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double t;
                        if (a == 0)
                        {
                            t = -c / b;
                        }
                        else
                        {
                            double discriminant = b * b - 4 * a * c;
                            if (discriminant < 0)
                                continue;

                            double root = Math.Sqrt(discriminant);
                            double tLow;
                            double tHigh;
                            if (a > 0)
                            {
                                tLow = (-b - root) / (2 * a);
                                tHigh = (-b + root) / (2 * a);
                            }
                            else
                            {
                                tHigh = (-b - root) / (2 * a);
                                tLow = (-b + root) / (2 * a);
                            }

                            if (endInsideStart)
                            {
                                if ((tLow < 0) && (!shading.Extend[0]))
                                    t = tHigh;
                                else
                                    t = tLow;
                            }
                            else
                            {
                                // Prefers the larger root unless it falls past the end circle
                                // without Extend[1].
                                if ((tHigh <= 1) || (shading.Extend[1]))
                                    t = tHigh;
                                else
                                    t = tLow;
                            }

                            if ((r0 + t * (r1 - r0)) < 0)
                                continue;
                        }

                        int index = (int)(t * (NetworkAttribute.queryEnabled - 1));
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        if (index >= NetworkAttribute.queryEnabled)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = (NetworkAttribute.queryEnabled - 1);
                        }

                        // The byte offset works for both int and byte flat storage.
                        System.Buffer.BlockCopy(lookup, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat surface form of the free-form mesh; decoding matches the strip overloads, and
        /// filling goes through the flat FillTriangle.
        /// </summary>
        internal static void InsertStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            DriveHelper reader = new DriveHelper();
            if (!reader.SplitDomain(shading))
                return;

            ActionProvider[] triangle = new ActionProvider[] { new ActionProvider(), new ActionProvider(), new ActionProvider() };
            while (!reader.NavigateConfig)
            {
                ActionProvider vertex = new ActionProvider();

                int flag = reader.JoinPath(vertex, matrix, conversionMode);
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < triangle.Length; ++i)
                        flag = reader.JoinPath(triangle[i], matrix, conversionMode);
                }
                else
                {
                    if (flag == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Flat surface form of the lattice mesh, with the same two-row buffer and quad splitting
        /// as the strip overloads.
        /// </summary>
        internal static void FreeTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            DriveHelper reader = new DriveHelper();
            if (!reader.SplitDomain(shading))
                return;

            ActionProvider[] vertices = ReadLatticeRows(reader, verticesPerRow, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            for (;;)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.UpdatePath(vertices, nextStart, verticesPerRow, matrix, conversionMode))
                    return;

                ActionProvider[] triangle = new ActionProvider[3];
                for (int column = 1; column < verticesPerRow; ++column)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];
                    FillTriangle(surface, opacity, triangle);
                    triangle[2] = vertices[nextStart + column];
                    FillTriangle(surface, opacity, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Flat surface form of the Gouraud triangle fill. The scanline math matches the strip
        /// overloads; the store and channel order follow the surface type, and pixels are addressed
        /// as row * width + column.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int opacity, ActionProvider[] vertices)
        {
            double minY = vertices[0].optionsInitialized;
            double maxY = vertices[0].optionsInitialized;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].optionsInitialized)
                    minY = vertices[i].optionsInitialized;

                if (maxY < vertices[i].optionsInitialized)
                    maxY = vertices[i].optionsInitialized;
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
                startRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            Array bitmap = null;
            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha = 0;
            PdfIntRenderingSurface intSurface = (surface as PdfIntRenderingSurface);
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = (surface as PdfByteRenderingSurface);
                if (byteSurface != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // Opacity is written only after the surface type is known, because its byte position
            // depends on that choice.
            pixel[alpha] = (byte)opacity;
            if (endRow >= height)
                endRow = height - 1;

            for (int row = startRow; row <= endRow; ++row)
            {
                int count = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    ActionProvider start = vertices[edge];
                    ActionProvider end = vertices[(edge + 1) % 3];
                    if (NetworkAttribute.IntersectEdge(row, start.queryEnabled, start.optionsInitialized, end.queryEnabled, end.optionsInitialized, ref edgeX[count]))
                    {
                        edgeRed[count] = start.windowHandle + (end.windowHandle - start.windowHandle) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        edgeGreen[count] = start.lockLength + (end.lockLength - start.lockLength) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        edgeBlue[count] = start.filterAvailable + (end.filterAvailable - start.filterAvailable) * (row - start.optionsInitialized) / (end.optionsInitialized - start.optionsInitialized);
                        ++count;
                    }
                }

                if (count == 2)
                {
                    int left;
                    int right;
                    int leftEdge;
                    int rightEdge;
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

                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                        firstColumn = 0;

                    if (lastColumn > width)
                        lastColumn = width;

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

                    double redValue = edgeRed[leftEdge] + (firstColumn - left) * redStep;
                    double greenValue = edgeGreen[leftEdge] + (firstColumn - left) * greenStep;
                    double blueValue = edgeBlue[leftEdge] + (firstColumn - left) * blueStep;

                    for (int column = firstColumn; column < lastColumn; ++column)
                    {
                        redValue += redStep;
                        greenValue += greenStep;
                        blueValue += blueStep;

                        pixel[red] = (byte)(redValue * 255 + 0.5);
                        pixel[green] = (byte)(greenValue * 255 + 0.5);
                        pixel[blue] = (byte)(blueValue * 255 + 0.5);
                        // Writes the pixel's four bytes at its byte offset in the flat store,
                        // whether that store holds ints or bytes.
                        System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
    }
}
