/*
 * Rasterises PDF shadings into pixel bitmaps. It handles two-input function shadings over a Domain
 * rectangle, axial and radial shadings driven by Coords, Domain and Extend, and free-form and
 * lattice triangle meshes. Each kind has three overloads: one for row-jagged Int32 strip surfaces,
 * one for Byte strip surfaces, and one for a flat PdfRenderingSurface. Every filler walks device
 * pixels, maps them back into shading space through an inverted matrix, and writes packed ARGB
 * (Int32) or R, G, B, A byte quadruples, leaving pixels outside the shading untouched. Axial and
 * radial fillers first precompute a 256-entry palette from the shading function and only pick an
 * index per pixel. Mesh fillers pull vertices from a DockingPaneQueue once ExitResource succeeds
 * and hand each triangle to FillTriangle, which scan-converts it through IntersectEdge.
 */
using System;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;


namespace Mivoza.Graphics.Wpf.Aurora
{


    /// <summary>
    /// Holds only static fill routines and one constant, with no instance state; every call
    /// allocates its own palette, scratch arrays, matrices and vertex reader.
    /// </summary>
    class ConnectionTable
    {
        /// <summary>
        /// Palette size for the axial and radial fillers: 256 entries of 4 bytes, so the palette
        /// buffers are 1024 bytes. A parameter scaled by 255 that lands at or above this value
        /// counts as past the end; it is clamped to 255 when extended and skipped otherwise.
        /// </summary>
        internal const int lastPropStore = 256;

        /// <summary>
        /// Builds the mapping from device pixels back into shading space by inverting the device
        /// matrix and combining it with the inverse of the shading dictionary's own Matrix entry.
        /// The inversions are applied to new PdfMatrix instances built from the inputs, not to the
        /// arguments themselves.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {

            PdfMatrix shadingMatrix = new PdfMatrix();


            // Matrix is optional; when it is absent or not an array, the default-constructed
            // matrix created above is kept.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                // The first six array numbers are taken in order as the matrix components.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }



            PdfMatrix result = new PdfMatrix(matrix);

            result.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);

            inverseShadingMatrix.Invert();

            // After this combination, one TransformPoint call per pixel carries a device
            // coordinate all the way into the coordinates in which Domain is expressed.
            result.Multiply(inverseShadingMatrix, true);

            return result;
        }

        /// <summary>
        /// Returns, through intersectionX, where the edge from (x0,y0) to (x1,y1) crosses scanline
        /// scanY. The test is half-open: the lower y end is included and the upper excluded, so a
        /// scanline through a shared vertex counts on only one of the two edges meeting there, and
        /// a row through a triangle normally yields exactly two crossings. Example: edge
        /// (0,0)-(10,10) at scanY 5 gives x 5, while at scanY 10 it returns false.
        /// </summary>
        private static bool IntersectEdge(int scanY, double x0, double y0, double x1, double y1, ref double intersectionX)
        {

            // Horizontal edges are skipped. This avoids a zero divisor below, and the neighbouring
            // edges already supply the span ends on that row.
            if (y0 == y1)

                return false;


            // The range test depends on which end is lower, so an edge may be stored in either
            // direction.
            if (y0 < y1)
            {

                if (scanY < y0 || scanY >= y1)

                    return false;

            }

            else

            {
                // Edge runs upward: y1 is the lower, included end and y0 the excluded upper end.
                if (scanY < y1 || scanY >= y0)

                    return false;
            }


            // Linear interpolation of x at scanY; y1 - y0 is non-zero because horizontal edges
            // returned earlier.
            intersectionX = x0 + (x1 - x0) * (scanY - y0) / (y1 - y0);


            return true;
        }



        /// <summary>
        /// Function-based fill for a row-jagged Int32 surface. Each pixel (col,row) is mapped into
        /// shading space and skipped if it falls outside the Domain rectangle. Otherwise the
        /// shading is evaluated at that point, converted through its colour space, and packed as
        /// alpha&lt;&lt;24 | R&lt;&lt;16 | G&lt;&lt;8 | B.
        /// </summary>
        internal static void CleanFunction(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            PdfMatrix transform = GetInverseShadingMatrix(shading, matrix);


            if (transform == null)

                return;


            // Domain defaults to the unit square [0,1] x [0,1] when it is missing or not an array.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);


            // Four numbers are needed for the x range and the y range; a shorter Domain draws
            // nothing.
            if (domain.Length < 4)

                return;


            double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1);


            double yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);



            int width = surface.Width, height = surface.Height;



            // Two-element input buffer reused for every CalculateColor call, avoiding an
            // allocation per pixel.
            double[] point = new double[2] { 0, 0 };


            double[] color;



            byte[] rgba = new byte[4];

            // The alpha byte is fixed for the whole fill; per pixel only bytes 0..2 are rewritten
            // by ConvertToRgb.
            rgba[3] = (byte)alpha;



            Int32[][] bitmap = surface.Bitmap;



            for (int row = 0; row < height; row++)

                for (int col = 0; col < width; col++)

                {

                    double px = col, py = row;


                    // The pixel is sampled at its integer coordinate (col,row) and transformed in
                    // place.
                    transform.TransformPoint(ref px, ref py);



                    // Domain bounds are inclusive. Points outside are left untouched, so earlier
                    // content of the bitmap stays visible there.
                    if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax)) continue;



                    point[0] = px; point[1] = py;



                    // CalculateColor yields components in the shading's colour space; ConvertToRgb
                    // then writes red, green and blue into rgba[0..2] according to conversionMode.
                    color = shading.CalculateColor(point);


                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);


                    // Example: alpha 255 with RGB (16,32,48) packs to 0xFF102030. An alpha above
                    // 127 makes the Int32 negative, but the bit pattern is the same.
                    bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];

                }
        }



        /// <summary>
        /// Function-based fill for Byte strip surfaces, with the same inverse mapping and Domain
        /// test as the Int32 overload. Each pixel occupies four consecutive bytes in R, G, B, A
        /// order inside its row array.
        /// </summary>
        internal static void CleanFunction(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            PdfMatrix transform = GetInverseShadingMatrix(shading, matrix);


            if (transform == null)

                return;



            // Without a Domain array, the fill covers shading coordinates 0..1 on both axes.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);



            if (domain.Length < 4)

                return;



            double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1);


            double yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);



            int width = surface.Width, height = surface.Height;



            double[] point = new double[2] { 0, 0 };


            double[] color;



            byte[] rgba = new byte[4];

            // Byte 3 carries the constant alpha and travels with the converted colour in every
            // copy.
            rgba[3] = (byte)alpha;



            Byte[][] bitmap = surface.Bitmap;



            for (int row = 0; row < height; row++)

                for (int col = 0; col < width; col++)

                {

                    double px = col, py = row;


                    // The pixel coordinate is mapped through the combined inverse into shading
                    // space.
                    transform.TransformPoint(ref px, ref py);



                    // Pixels whose mapped point falls outside the closed Domain rectangle keep
                    // their previous bytes.
                    if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax)) continue;



                    point[0] = px; point[1] = py;



                    color = shading.CalculateColor(point);


                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);


                    // Copies the four rgba bytes as one pixel; col * 4 is the pixel's byte offset
                    // within the row.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);

                }
        }



        /// <summary>
        /// Axial fill between the points (x0,y0) and (x1,y1) from Coords. Each pixel is mapped back
        /// through the inverted matrix and projected onto that axis, giving t = ((p - p0)·d) /
        /// |d|², which is scaled by 255 into a precomputed palette. Pixels before the start or past
        /// the end get the first or last entry only when the matching Extend flag is set.
        /// </summary>
        internal static void ChangeOutline(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Axial shading needs four coordinates; a missing array or a shorter one draws
            // nothing.
            if ((coords == null) || (coords.Length < 4))

                return;

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1);

            double x1 = coords.GetElementAsNumber(2), y1 = coords.GetElementAsNumber(3);

            // Domain defaults to [0,1]; a Domain array with fewer than two elements is ignored and
            // the default kept.
            double domainStart = 0, domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);

                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width, height = surface.Height;
            double dx = x1 - x0, dy = y1 - y0;

            // Squared axis length, the divisor that normalises the projection so that p0 maps to 0
            // and p1 to 1.
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            Int32[][] bitmap = surface.Bitmap;

            // Byte positions inside each 4-byte palette entry are blue, green, red, alpha. Copied
            // into an Int32 on a little-endian machine, this gives the same alpha<<24 | R<<16 |
            // G<<8 | B value the function-based fill writes.
            int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;
            double[] color;
            double[] t;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore; index++)
            {
                // Entry index samples the function at domainStart + (domainEnd - domainStart) *
                // index / 256. With Domain [0,1], entry 0 is t 0, entry 128 is t 0.5 and entry 255
                // is t 0.99609375.
                t = new double[] { ((domainEnd - domainStart) * index / 256) + domainStart };
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                {
                    double px = col, py = row;
                    // The pixel is mapped into shading space before it is projected onto the axis.
                    inverse.TransformPoint(ref px, ref py);

                    // Example: with axis (0,0)-(100,0), a pixel mapping to (25,7) gives 2500 /
                    // 10000 = 0.25, times 255 = 63.75, truncated to index 63. The cast truncates
                    // toward zero, so a result such as -0.5 becomes 0 rather than a negative
                    // index.
                    int paletteIndex = (int)((((px - x0) * dx + (py - y0) * dy) / lengthSquared) * 255);

                    // Before the start, the first entry is used only when Extend[0] is set;
                    // otherwise the pixel is left untouched.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        paletteIndex = 0;
                    }

                    else if (paletteIndex >= Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore)
                    {
                        // Past the end (index 256 and up), the last entry is used when Extend[1]
                        // is set; otherwise the pixel is skipped.
                        if (!shading.Extend[1]) continue;
                        paletteIndex = 255;
                    }
                    // BlockCopy counts bytes, so col * 4 addresses the col-th Int32 of the row and
                    // the four palette bytes fill exactly that element.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
                }
        }

        /// <summary>
        /// Axial fill for Byte strip surfaces. The projection, palette sampling and Extend handling
        /// match the Int32 overload; only the palette byte order and the destination array type
        /// differ.
        /// </summary>
        internal static void ChangeOutline(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if ((coords == null) || (coords.Length < 4))

                return;

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1);

            double x1 = coords.GetElementAsNumber(2), y1 = coords.GetElementAsNumber(3);

            double domainStart = 0, domainEnd = 1;

            // A missing Domain leaves the palette spanning function inputs 0 to 1.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);

                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width, height = surface.Height;
            double dx = x1 - x0, dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Palette entries are laid out R, G, B, A so they can be copied straight into the byte
            // rows.
            int alphaIndex = 3, redIndex = 0, greenIndex = 1, blueIndex = 2;

            Byte[][] bitmap = surface.Bitmap;

            double[] color;

            double[] t;

            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore; index++)
            {
                // Each entry starts from domainStart and advances by 1/256 of the domain width per
                // index.
                t = new double[] { ((domainEnd - domainStart) * index / 256) + domainStart };
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                {
                    double px = col, py = row;
                    inverse.TransformPoint(ref px, ref py);

                    // Projection parameter scaled to a palette index; parameters in [0,1] land in
                    // 0..255.
                    int paletteIndex = (int)((((px - x0) * dx + (py - y0) * dy) / lengthSquared) * 255);

                    if (paletteIndex < 0)
                    {
                        // A negative index means the point lies before p0 along the axis;
                        // Extend[0] decides whether it is painted.
                        if (!shading.Extend[0]) continue;
                        paletteIndex = 0;
                    }
                    else if (paletteIndex >= Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore)
                    {
                        // Clamped to the final entry, which holds the colour sampled nearest
                        // domainEnd.
                        if (!shading.Extend[1]) continue;
                        paletteIndex = 255;
                    }
                    // Destination offset col * 4 is the first of the pixel's four bytes within the
                    // row.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
                }
        }
        /// <summary>
        /// Radial fill between a start circle (x0,y0,r0) and an end circle (x1,y1,r1). For each
        /// pixel it solves for the parameter s of the circle with centre c0 + s(c1 - c0) and radius
        /// r0 + s(r1 - r0) that passes through the pixel. It then picks the root that should show
        /// and looks s up in a 256-entry palette, as the axial fill does.
        /// </summary>
        internal static void QuoteXmlFile(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Radial shading needs six coordinates, read in the order x0, y0, r0, x1, y1, r1.
            if ((coords == null) || (coords.Length < 6))

                return;

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1);

            double r0 = coords.GetElementAsNumber(2), x1 = coords.GetElementAsNumber(3);

            double y1 = coords.GetElementAsNumber(4), r1 = coords.GetElementAsNumber(5);

            double domainStart = 0, domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);

                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // Coefficient of s² in |p - c(s)|² = r(s)². It depends only on the two circles, so it
            // is computed once; zero reduces the equation to a linear one.
            double qa = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);


            int width = surface.Width, height = surface.Height;



            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();



            bool endCircleInside = false;



            // Detects an end circle lying wholly inside the start circle: the radius shrinks by
            // more than the centres are apart. The centre distance is truncated to an integer
            // before the comparison. Example: c0 (0,0) r0 10 and c1 (3,0) r1 2 give 3 < 8, so the
            // flag is set.
            if (r0 > r1)

                if ((int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < r0 - r1)

                    endCircleInside = true;

            // Int32 surfaces use B, G, R, A order in the palette to match the packed ARGB value.
            int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;

            Int32[][] bitmap = surface.Bitmap;

            double[] color;

            double[] t;

            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore; index++)
            {
                // Palette entries cover domainStart up to just below domainEnd in steps of one
                // 256th of the domain.
                t = new double[] { ((domainEnd - domainStart) * index / 256) + domainStart };
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                {
                    double px = col, py = row;


                    inverse.TransformPoint(ref px, ref py);



                    // Linear coefficient: -2((p - c0)·(c1 - c0) + r0(r1 - r0)).
                    double qb = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    // Constant term |p - c0|² - r0², which is negative when the pixel lies inside
                    // the start circle.
                    double qc = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;



                    double s;


                    // Linear case: when qa is zero the single solution is s = -qc / qb.
                    if (qa == 0) s = -(qc / qb);

                    else
                    {

                        double discriminant = qb * qb - 4 * qa * qc;



                        // No real root means no circle of the family passes through this point, so
                        // the pixel is left as it was.
                        if (discriminant < 0) continue;



                        double root = Math.Sqrt(discriminant);



                        double s0, s1;



                        // Orders the roots so that s0 <= s1 whatever the sign of qa; dividing by a
                        // negative 2 * qa flips which numerator gives the larger value.
                        if (qa > 0)
                        {
                            s0 = (-qb - root) / (2 * qa); s1 = (-qb + root) / (2 * qa);
                        }
                        else
                        {
                            s1 = (-qb - root) / (2 * qa); s0 = (-qb + root) / (2 * qa);
                        }

                        // With the end circle inside the start circle, the smaller root is
                        // preferred. The larger root is used only when s0 is negative and
                        // Extend[0] is off.
                        if (endCircleInside)

                        {
                            if (s0 >= 0 || shading.Extend[0]) s = s0; else s = s1;
                        }

                        else

                        {
                            // Otherwise the larger root is preferred, so the circle latest along
                            // the parameter wins. s0 is used only when s1 exceeds 1 and Extend[1]
                            // is off.
                            if (s1 <= 1 || shading.Extend[1]) s = s1; else s = s0;
                        }

                        // A root that gives a negative interpolated radius describes no real
                        // circle, so the pixel is skipped.
                        if (r0 + s * (r1 - r0) < 0) continue;


                    }



                    // Worked example: concentric circles at the origin with r0 0 and r1 10, pixel
                    // at (5,0). Then qa = -100, qb = 0, qc = 25, discriminant 10000 and root 100,
                    // so s0 = -0.5 and s1 = 0.5. s1 is chosen, the radius 5 is valid, and the
                    // index is 127.
                    int paletteIndex = (int)(s * 255);



                    // Out-of-range s is treated as in the axial fill. It is clamped to 0 or 255
                    // only when the matching Extend flag allows; otherwise the pixel is skipped.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0]) continue;

                        paletteIndex = 0;
                    }

                    if (paletteIndex >= Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore)
                    {
                        if (!shading.Extend[1]) continue;

                        paletteIndex = 255;
                    }


                    // Writes the chosen palette entry as one Int32 pixel of the row.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
                }
        }



        /// <summary>
        /// Radial fill for Byte strip surfaces, with the same quadratic, root choice and Extend
        /// rules as the Int32 overload. It writes R, G, B, A bytes into each row array.
        /// </summary>
        internal static void QuoteXmlFile(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if ((coords == null) || (coords.Length < 6))

                return;

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1);

            double r0 = coords.GetElementAsNumber(2), x1 = coords.GetElementAsNumber(3);

            double y1 = coords.GetElementAsNumber(4), r1 = coords.GetElementAsNumber(5);

            double domainStart = 0, domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);

                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // Leading coefficient |c1 - c0|² - (r1 - r0)², shared by every pixel of this call.
            double qa = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);


            int width = surface.Width, height = surface.Height;



            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            // Set only when r0 > r1 and the truncated centre distance is below r0 - r1; it
            // switches root preference to the smaller solution.
            bool endCircleInside = false;

            if (r0 > r1)

                if ((int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < r0 - r1)

                    endCircleInside = true;

            // R, G, B, A order for byte rows.
            int alphaIndex = 3, redIndex = 0, greenIndex = 1, blueIndex = 2;

            Byte[][] bitmap = surface.Bitmap;

            double[] color;

            double[] t;



            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore; index++)
            {
                // Palette sample points depend only on Domain, never on pixel position.
                t = new double[] { ((domainEnd - domainStart) * index / 256) + domainStart };
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                {
                    double px = col, py = row;


                    // The pixel is transformed into shading space before the circle equation is
                    // evaluated.
                    inverse.TransformPoint(ref px, ref py);



                    // The b and c terms of qa·s² + qb·s + qc = 0 for this pixel follow.
                    double qb = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double qc = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;



                    double s;


                    // When qa is zero, this division gives the only s; the radius check below does
                    // not run in this branch.
                    if (qa == 0) s = -(qc / qb);

                    else
                    {

                        double discriminant = qb * qb - 4 * qa * qc;



                        // A negative discriminant leaves the pixel unchanged because no circle of
                        // the family reaches it.
                        if (discriminant < 0) continue;

                        double root = Math.Sqrt(discriminant);


                        double s0, s1;


                        // After this branch, s0 is always the smaller root and s1 the larger.
                        if (qa > 0)
                        {
                            s0 = (-qb - root) / (2 * qa); s1 = (-qb + root) / (2 * qa);
                        }
                        else
                        {
                            s1 = (-qb - root) / (2 * qa); s0 = (-qb + root) / (2 * qa);
                        }
                        // Root choice depends on the circle arrangement fixed before the loop.
                        if (endCircleInside)
                        {
                            if (s0 >= 0 || shading.Extend[0]) s = s0; else s = s1;
                        }

                        else
                        {
                            if (s1 <= 1 || shading.Extend[1]) s = s1; else s = s0;
                        }

                        // A solution whose radius r0 + s(r1 - r0) is below zero is discarded.
                        if (r0 + s * (r1 - r0) < 0) continue;

                    }



                    // Parameter s from 0 to 1 maps to indices 0..255; for example, s 0.8 gives
                    // 204.
                    int paletteIndex = (int)(s * 255);



                    // This and the next test are separate ifs; after clamping to 0, the second
                    // cannot fire.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0]) continue;

                        paletteIndex = 0;
                    }

                    if (paletteIndex >= Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore)
                    {
                        if (!shading.Extend[1]) continue;

                        paletteIndex = 255;
                    }


                    // The palette entry is copied into bytes col * 4 to col * 4 + 3 of the row.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
                }
        }

        /// <summary>
        /// Free-form triangle mesh fill. Vertices come from a DockingPaneQueue, and the flag
        /// returned with each vertex decides whether it starts a new triangle or extends the
        /// previous one. After every vertex the current triangle is filled.
        /// </summary>
        internal static void SelectOptions(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            // The reader must be prepared by ExitResource; when that returns false, nothing is
            // drawn.
            DockingPaneQueue reader = new DockingPaneQueue();



            if (!reader.ExitResource(shading)) return;


            // Starts with three empty vertices so that shifting on a non-zero first flag still has
            // objects to move.
            DeploymentType[] triangle = new DeploymentType[3] { new DeploymentType(), new DeploymentType(), new DeploymentType() };
            int flag;


            // Each pass reads one vertex; the loop ends when the reader reports DisablePage.
            while (!reader.DisablePage)
            {

                DeploymentType vertex = new DeploymentType();


                // DisconnectIcon fills vertex using matrix and conversionMode and returns its
                // flag.
                flag = reader.DisconnectIcon(vertex, matrix, conversionMode);



                // Flag 0: this vertex and the next two read form a new triangle, with the next two
                // read into the existing triangle[1] and triangle[2] objects.
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++) flag = reader.DisconnectIcon(triangle[index], matrix, conversionMode);
                }

                else

                {
                    // Flag 1 keeps the previous triangle's last two vertices by shifting slots 1
                    // and 2 down. Any other non-zero flag keeps triangle[0] and moves the previous
                    // last vertex into slot 1. Either way, the new vertex becomes triangle[2].
                    if (flag == 1) triangle[0] = triangle[1];


                    triangle[1] = triangle[2];



                    triangle[2] = vertex;
                }

                // Every pass through the loop fills exactly one triangle.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Free-form mesh fill for Byte strip surfaces. Vertex flags are handled exactly as in the
        /// Int32 overload, and triangles go to the Byte FillTriangle.
        /// </summary>
        internal static void SelectOptions(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            DockingPaneQueue reader = new DockingPaneQueue();



            // If the reader cannot be prepared from the shading, the surface is left unchanged.
            if (!reader.ExitResource(shading)) return;


            DeploymentType[] triangle = new DeploymentType[3] { new DeploymentType(), new DeploymentType(), new DeploymentType() };
            int flag;


            while (!reader.DisablePage)
            {

                DeploymentType vertex = new DeploymentType();


                // The flag comes back with the vertex itself; the vertex data are already in
                // device space.
                flag = reader.DisconnectIcon(vertex, matrix, conversionMode);



                if (flag == 0)
                {
                    triangle[0] = vertex;

                    // The two follow-up reads complete the new triangle in place.
                    for (int index = 1; index < 3; index++) flag = reader.DisconnectIcon(triangle[index], matrix, conversionMode);
                }

                else

                {
                    // Slots shift down so the edge shared with the previous triangle is kept.
                    if (flag == 1) triangle[0] = triangle[1];


                    triangle[1] = triangle[2];



                    triangle[2] = vertex;
                }

                // The triangle is filled after each vertex, so strips of triangles share vertices
                // without rereading them.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-form mesh fill. Vertices arrive row by row, VerticesPerRow at a time, and each
        /// pair of adjacent rows is cut into two triangles per cell. Only two rows are kept, in one
        /// buffer whose halves swap roles each pass.
        /// </summary>
        internal static void BuildToolbar(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            // VerticesPerRow defaults to 0 when absent, which fails the check below.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form one cell; the upper bound keeps
            // verticesPerRow * 2 from overflowing int.
            if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2)) return;



            DockingPaneQueue reader = new DockingPaneQueue();



            if (!reader.ExitResource(shading)) return;

            int currentRowStart, rowIndex, nextRowStart;


            // Two rows of storage: indices 0..n-1 and n..2n-1.
            DeploymentType[] vertices = new DeploymentType[verticesPerRow * 2];



            for (int index = 0; index < vertices.Length; index++) vertices[index] = new DeploymentType();



            // The first row is read into the lower half; a failed read draws nothing.
            if (!reader.ClearDirectory(vertices, 0, verticesPerRow, matrix, conversionMode)) return;



            rowIndex = 0;

            while (true)
            {

                // rowIndex alternates between 0 and 1. With n 3, the first pass treats 0..2 as
                // current and reads into 3..5; the next pass reads into 0..2, overwriting the row
                // no longer needed.
                currentRowStart = rowIndex * verticesPerRow;



                nextRowStart = (1 - rowIndex) * verticesPerRow;



                // Each pass needs a further row; the loop ends only when ClearDirectory cannot
                // supply one.
                if (!reader.ClearDirectory(vertices, nextRowStart, verticesPerRow, matrix, conversionMode)) return;



                DeploymentType[] triangle = new DeploymentType[3];

                // The cell between columns column-1 and column is cut along the diagonal from
                // current[column] to next[column-1].
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentRowStart + column];


                    triangle[1] = vertices[nextRowStart + column - 1];


                    triangle[2] = vertices[currentRowStart + column - 1];



                    // First triangle: current[column], next[column-1], current[column-1].
                    FillTriangle(surface, alpha, triangle);


                    // The second triangle keeps the first two vertices and swaps in next[column].
                    // The array is reused; FillTriangle only reads it during the call.
                    triangle[2] = vertices[nextRowStart + column];



                    FillTriangle(surface, alpha, triangle);
                }



                // The halves swap, so the row just read becomes the current row.
                rowIndex = 1 - rowIndex;


            }
        }

        /// <summary>
        /// Lattice mesh fill for Byte strip surfaces, with the same two-row buffering and cell
        /// splitting as the Int32 overload.
        /// </summary>
        internal static void BuildToolbar(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Rejects rows of fewer than two vertices and sizes whose doubled buffer would
            // overflow.
            if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2)) return;



            DockingPaneQueue reader = new DockingPaneQueue();



            if (!reader.ExitResource(shading)) return;

            int currentRowStart, rowIndex, nextRowStart;


            // Buffer for two rows only, however many rows the mesh has.
            DeploymentType[] vertices = new DeploymentType[verticesPerRow * 2];



            for (int index = 0; index < vertices.Length; index++) vertices[index] = new DeploymentType();



            // Without a complete first row there is no cell to draw.
            if (!reader.ClearDirectory(vertices, 0, verticesPerRow, matrix, conversionMode)) return;



            rowIndex = 0;

            while (true)
            {

                currentRowStart = rowIndex * verticesPerRow;



                // The half not holding the current row receives the next one.
                nextRowStart = (1 - rowIndex) * verticesPerRow;



                // Running out of rows is the normal way this loop finishes.
                if (!reader.ClearDirectory(vertices, nextRowStart, verticesPerRow, matrix, conversionMode)) return;



                DeploymentType[] triangle = new DeploymentType[3];

                // Column 0 has no cell to its left, so cells start at column 1.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentRowStart + column];


                    triangle[1] = vertices[nextRowStart + column - 1];


                    triangle[2] = vertices[currentRowStart + column - 1];



                    FillTriangle(surface, alpha, triangle);


                    // Completes the cell with the triangle below the diagonal.
                    triangle[2] = vertices[nextRowStart + column];



                    FillTriangle(surface, alpha, triangle);
                }



                // The next pass reads over the row that has just been fully used.
                rowIndex = 1 - rowIndex;


            }
        }

        /// <summary>
        /// Scan-converts one triangle with per-vertex colour. It reads x from lastPropStore and y
        /// from userDataSet, and red, green and blue from nextFilter, generatorID and
        /// variableLength in the 0..1 range. For each row it finds the two edge crossings,
        /// interpolates colour along both edges, then steps colour linearly across the span between
        /// them.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<Int32> surface, int alpha, DeploymentType[] triangle)
        {

            double minY = triangle[0].userDataSet, maxY = triangle[0].userDataSet;


            int startRow, endRow, width, height;



            byte[] pixel;

            int left, right, leftEdge, rightEdge;



            double[] xs, reds, greens, blues;



            int startX, endX, count;


            double redStep, greenStep, blueStep, red, green, blue;



            int redIndex, greenIndex, blueIndex, alphaIndex;


            int[][] bitmap;



            // Finds the triangle's vertical extent from the three y values.
            for (int index = 1; index < 3; index++)
            {

                if (minY > triangle[index].userDataSet) minY = triangle[index].userDataSet;



                if (maxY < triangle[index].userDataSet) maxY = triangle[index].userDataSet;
            }



            // A zero-height triangle covers no rows.
            if (minY == maxY) return;



            // Widens to whole rows; for example, y from 2.3 to 7.6 scans rows 2..8 before
            // clipping. Rows the triangle does not reach simply find no crossings.
            startRow = (int)Math.Floor(minY); endRow = (int)Math.Ceiling(maxY);


            if (startRow < 0) startRow = 0;



            width = surface.Width; height = surface.Height;



            pixel = new byte[4];



            // Three slots, although only two crossings are drawn, so the ref xs[count] argument
            // stays in range for the third edge.
            xs = new double[3];


            reds = new double[3];


            greens = new double[3];


            blues = new double[3];



            // B, G, R, A byte order makes the 4-byte pixel an ARGB Int32 in the bitmap.
            redIndex = 2; greenIndex = 1; blueIndex = 0; alphaIndex = 3; bitmap = surface.Bitmap;



            pixel[alphaIndex] = (byte)alpha;


            // Clips the last row to the surface height.
            if (endRow >= height) endRow = height - 1;



            for (int row = startRow; row <= endRow; row++)
            {

                count = 0;



                for (int edge = 0; edge < 3; edge++)
                {

                    DeploymentType from = triangle[edge];


                    DeploymentType to = triangle[(edge + 1) % 3];




                    // For each edge crossing this row, records its x and the colour at that row.
                    if (IntersectEdge(row, from.lastPropStore, from.userDataSet, to.lastPropStore, to.userDataSet, ref xs[count]))
                    {
                        // Uses the same fraction (row - y_from) / (y_to - y_from) as IntersectEdge
                        // uses for x; only non-horizontal edges reach here, so the divisor is
                        // non-zero.
                        reds[count] = from.nextFilter + (to.nextFilter - from.nextFilter) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);

                        greens[count] = from.generatorID + (to.generatorID - from.generatorID) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);

                        blues[count] = from.variableLength + (to.variableLength - from.variableLength) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);



                        count++;
                    }
                }



                // A span is drawn only when exactly two crossings were found.
                if (count == 2)
                {

                    // Sorts the crossings so leftEdge indexes the smaller x. left is floored and
                    // right ceiled, so the span reaches every pixel the edges pass through.
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);

                        right = (int)Math.Ceiling(xs[1]);



                        leftEdge = 0; rightEdge = 1;
                    }

                    else
                    {
                        left = (int)Math.Floor(xs[1]);

                        right = (int)Math.Ceiling(xs[0]);



                        leftEdge = 1; rightEdge = 0;
                    }



                    startX = left; endX = right;



                    // Clips to [0, width); endX is exclusive.
                    if (startX < 0) startX = 0;

                    if (endX > width) endX = width;



                    // Colour change per pixel over the unclipped span, so left clipping does not
                    // distort the gradient. If left equals right, the span is empty and these
                    // values are never used.
                    redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);


                    greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);


                    blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);



                    // Advances the start colour past clipped-off pixels; for example, left -4 with
                    // startX 0 moves four steps in.
                    red = reds[leftEdge] + (startX - left) * redStep;



                    green = greens[leftEdge] + (startX - left) * greenStep;



                    blue = blues[leftEdge] + (startX - left) * blueStep;



                    for (int col = startX; col < endX; col++)
                    {

                        // The step is added before each pixel is written, so the first pixel
                        // written is one step past the left-edge colour.
                        red += redStep;


                        green += greenStep;


                        blue += blueStep;



                        // Scales 0..1 to 0..255 and rounds half up; for example, 0.5 becomes 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);


                        pixel[greenIndex] = (byte)(green * 255 + 0.5);


                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);



                        // Four bytes are copied into Int32 element col of the row; the BlockCopy
                        // offset is in bytes.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);

                    }

                }
            }

        }

        /// <summary>
        /// Triangle fill for Byte strip surfaces. Edge scanning, colour interpolation and clipping
        /// are identical to the Int32 version; only byte order and destination type differ.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<Byte> surface, int alpha, DeploymentType[] triangle)
        {

            double minY = triangle[0].userDataSet, maxY = triangle[0].userDataSet;


            int startRow, endRow, width, height;



            byte[] pixel;

            int left, right, leftEdge, rightEdge;



            double[] xs, reds, greens, blues;



            int startX, endX, count;


            double redStep, greenStep, blueStep, red, green, blue;



            int redIndex, greenIndex, blueIndex, alphaIndex;


            byte[][] bitmap;



            for (int index = 1; index < 3; index++)
            {

                if (minY > triangle[index].userDataSet) minY = triangle[index].userDataSet;



                if (maxY < triangle[index].userDataSet) maxY = triangle[index].userDataSet;
            }



            // A triangle whose three vertices share one y produces no rows.
            if (minY == maxY) return;



            // The row range is rounded outward and then clipped to the surface.
            startRow = (int)Math.Floor(minY); endRow = (int)Math.Ceiling(maxY);


            if (startRow < 0) startRow = 0;



            width = surface.Width; height = surface.Height;



            pixel = new byte[4];



            xs = new double[3];


            reds = new double[3];


            greens = new double[3];


            blues = new double[3];



            // R, G, B, A byte order, matching the byte rows.
            redIndex = 0; greenIndex = 1; blueIndex = 2; alphaIndex = 3; bitmap = surface.Bitmap;



            pixel[alphaIndex] = (byte)alpha;


            // Rows beyond the surface are dropped.
            if (endRow >= height) endRow = height - 1;



            for (int row = startRow; row <= endRow; row++)
            {

                count = 0;



                for (int edge = 0; edge < 3; edge++)
                {

                    DeploymentType from = triangle[edge];


                    DeploymentType to = triangle[(edge + 1) % 3];




                    // Each crossing fills the next slot of xs, reds, greens and blues.
                    if (IntersectEdge(row, from.lastPropStore, from.userDataSet, to.lastPropStore, to.userDataSet, ref xs[count]))
                    {
                        reds[count] = from.nextFilter + (to.nextFilter - from.nextFilter) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);

                        greens[count] = from.generatorID + (to.generatorID - from.generatorID) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);

                        blues[count] = from.variableLength + (to.variableLength - from.variableLength) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);



                        count++;
                    }
                }



                // Rows with no crossings are skipped entirely.
                if (count == 2)
                {

                    // Whichever crossing has the smaller x becomes the left end of the span.
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);

                        right = (int)Math.Ceiling(xs[1]);



                        leftEdge = 0; rightEdge = 1;
                    }

                    else
                    {
                        left = (int)Math.Floor(xs[1]);

                        right = (int)Math.Ceiling(xs[0]);



                        leftEdge = 1; rightEdge = 0;
                    }



                    startX = left; endX = right;



                    // Only the visible part of the span is written; interpolation still uses the
                    // full span width.
                    if (startX < 0) startX = 0;

                    if (endX > width) endX = width;



                    // Per-pixel colour increments across the span.
                    redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);


                    greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);


                    blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);



                    // Starting colours are corrected for any pixels clipped on the left.
                    red = reds[leftEdge] + (startX - left) * redStep;



                    green = greens[leftEdge] + (startX - left) * greenStep;



                    blue = blues[leftEdge] + (startX - left) * blueStep;



                    for (int col = startX; col < endX; col++)
                    {

                        // Colours accumulate by addition along the row.
                        red += redStep;


                        green += greenStep;


                        blue += blueStep;



                        // Colour components are taken as 0..1 fractions and rounded to bytes.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);


                        pixel[greenIndex] = (byte)(green * 255 + 0.5);


                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);



                        // The pixel's four bytes start at col * 4 in the row array.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);

                    }

                }
            }

        }

        /// <summary>
        /// Function-based fill for a single flat surface. It tests whether the surface is an Int32
        /// or a Byte surface and indexes pixels as row * width + col. A surface of neither kind is
        /// left unchanged.
        /// </summary>
        internal static void CleanFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            PdfMatrix transform = GetInverseShadingMatrix(shading, matrix);



            if (transform == null) return;


            // With no Domain array, shading space is sampled over 0..1 in x and y.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);



            // Nothing is drawn for a Domain too short to give both ranges.
            if (domain.Length < 4) return;



            double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1);


            double yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);



            int width = surface.Width, height = surface.Height;



            double[] point = new double[2] { 0, 0 };


            double[] color;



            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;



            // The Int32 case is handled first, and the method returns once it is done.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;



            if (intSurface != null)
            {
                Int32[] intBitmap = intSurface.Bitmap;



                for (int row = 0; row < height; row++)

                    for (int col = 0; col < width; col++)

                    {
                        double px = col, py = row;

                        transform.TransformPoint(ref px, ref py);



                        // Mapped points outside the Domain leave the existing pixel as it was.
                        if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax)) continue;


                        point[0] = px; point[1] = py;



                        color = shading.CalculateColor(point);


                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);


                        // The same ARGB packing as the strip Int32 overload, at flat index row *
                        // width + col.
                        intBitmap[row * width + col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }

                // The Int32 surface is finished, so the byte path below is not reached.
                return;
            }



            // Byte surfaces store four bytes per pixel in one flat array.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;



            if (byteSurface != null)
            {
                Byte[] byteBitmap = byteSurface.Bitmap;



                for (int row = 0; row < height; row++)

                    for (int col = 0; col < width; col++)

                    {
                        double px = col, py = row;

                        transform.TransformPoint(ref px, ref py);



                        if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax)) continue;


                        point[0] = px; point[1] = py;



                        color = shading.CalculateColor(point);


                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);


                        // The byte offset of pixel (col,row) in the flat array is (row * width +
                        // col) * 4.
                        System.Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + col) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Axial fill for a flat surface. It picks the palette byte order from the surface type,
        /// holds the bitmap as a plain Array, and copies palette entries with BlockCopy, whose byte
        /// offsets work the same for Int32[] and Byte[].
        /// </summary>
        internal static void ChangeOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)

        {

            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;



            // Fewer than four coordinates leave the surface unchanged.
            if ((coords == null) || (coords.Length < 4)) return;



            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1);


            double x1 = coords.GetElementAsNumber(2), y1 = coords.GetElementAsNumber(3);



            double domainStart = 0, domainEnd = 1;



            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;



            if (domain != null)

            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);


                    domainEnd = domain.GetElementAsNumber(1);
                }
            }



            int width = surface.Width, height = surface.Height;

            double dx = x1 - x0, dy = y1 - y0;



            double lengthSquared = dx * dx + dy * dy;



            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();



            // Stays null for other surface types, in which case nothing is drawn.
            Array bitmap = null;


            int redIndex = 0; int greenIndex = 0; int blueIndex = 0; int alphaIndex = 0;



            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;



            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;


                // B, G, R, A order for Int32 surfaces gives packed ARGB.
                alphaIndex = 3; redIndex = 2; greenIndex = 1; blueIndex = 0;
            }

            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;



                if (byteSurface != null)

                {
                    // R, G, B, A order for byte surfaces.
                    redIndex = 0; greenIndex = 1; blueIndex = 2; alphaIndex = 3;


                    bitmap = byteSurface.Bitmap;
                }
            }



            // Palette building and pixel work run only when a known surface type supplied a
            // bitmap.
            if (bitmap != null)

            {
                // One input buffer, rewritten for each palette entry.
                double[] t = new double[1] { 0 };


                double[] color;



                byte[] palette = new byte[1024];

                byte[] rgb = new byte[3];



                for (int index = 0; index < Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore; index++)

                {
                    // Evenly spaced samples from domainStart, 1/256 of the range apart.
                    t[0] = ((domainEnd - domainStart) * index / 256) + domainStart;



                    color = shading.CalculateColor(t);


                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);



                    palette[4 * index + alphaIndex] = (byte)alpha;


                    palette[4 * index + redIndex] = rgb[0];


                    palette[4 * index + greenIndex] = rgb[1];


                    palette[4 * index + blueIndex] = rgb[2];
                }



                for (int row = 0; row < height; row++)


                    for (int col = 0; col < width; col++)

                    {
                        double px = col, py = row;



                        inverse.TransformPoint(ref px, ref py);



                        // Projects the mapped point onto the axis and scales the result to a
                        // palette index.
                        int paletteIndex = (int)((((px - x0) * dx + (py - y0) * dy) / lengthSquared) * 255);



                        if (paletteIndex < 0)

                        {
                            // Before the start, a pixel is painted only when Extend[0] is set.
                            if (!shading.Extend[0]) continue;


                            paletteIndex = 0;
                        }


                        else if (paletteIndex >= Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore)
                        {
                            // Past the end, a pixel is painted only when Extend[1] is set.
                            if (!shading.Extend[1]) continue;


                            paletteIndex = 255;
                        }



                        // The destination byte offset (row * width + col) * 4 addresses the same
                        // pixel in either array type.
                        System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + col) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Radial fill for a flat surface. It combines the circle equation and root selection of
        /// the strip overloads with the surface-type dispatch of the flat axial fill.
        /// </summary>
        internal static void QuoteXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)

        {

            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;



            // Six coordinates are needed for the two circles.
            if ((coords == null) || (coords.Length < 6)) return;



            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1);

            double r0 = coords.GetElementAsNumber(2), x1 = coords.GetElementAsNumber(3);

            double y1 = coords.GetElementAsNumber(4), r1 = coords.GetElementAsNumber(5);



            double domainStart = 0, domainEnd = 1;



            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;



            if (domain != null)

            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);


                    domainEnd = domain.GetElementAsNumber(1);
                }
            }



            // Quadratic leading coefficient, fixed for all pixels.
            double qa = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);



            int width = surface.Width, height = surface.Height;



            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();



            // Decides once whether the smaller root is preferred for every pixel.
            bool endCircleInside = false;



            if (r0 > r1)

                if ((int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    endCircleInside = true;
                }


            // Null unless the surface is one of the two known kinds, in which case nothing is
            // drawn.
            Array bitmap = null;

            int redIndex = 0; int greenIndex = 0; int blueIndex = 0; int alphaIndex = 0;



            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;



            if (intSurface != null)

            {
                bitmap = intSurface.Bitmap;


                // Int32 surfaces use B, G, R, A so that copied entries form ARGB values.
                alphaIndex = 3; redIndex = 2; greenIndex = 1; blueIndex = 0;
            }


            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;



                if (byteSurface != null)

                {
                    // Byte surfaces take entries in R, G, B, A order.
                    redIndex = 0; greenIndex = 1; blueIndex = 2; alphaIndex = 3;


                    bitmap = byteSurface.Bitmap;
                }
            }



            // The whole fill is skipped without a usable bitmap.
            if (bitmap != null)

            {
                // A single reusable input for the palette samples.
                double[] t = new double[1] { 0 };


                double[] color;



                byte[] palette = new byte[1024];

                byte[] rgb = new byte[3];



                for (int index = 0; index < Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore; index++)

                {
                    t[0] = ((domainEnd - domainStart) * index / 256) + domainStart;



                    color = shading.CalculateColor(t);


                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);



                    palette[4 * index + alphaIndex] = (byte)alpha;


                    palette[4 * index + redIndex] = rgb[0];


                    palette[4 * index + greenIndex] = rgb[1];


                    palette[4 * index + blueIndex] = rgb[2];
                }



                for (int row = 0; row < height; row++)


                    for (int col = 0; col < width; col++)

                    {
                        double px = col, py = row;



                        // Device pixel to shading space.
                        inverse.TransformPoint(ref px, ref py);



                        // Per-pixel linear and constant terms of the quadratic in s.
                        double qb = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                        double qc = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;



                        double s;



                        // A degenerate quadratic is solved linearly.
                        if (qa == 0) s = -(qc / qb);

                        else

                        {
                            double discriminant = qb * qb - 4 * qa * qc;



                            // Points that no circle reaches keep their previous colour.
                            if (discriminant < 0) continue;


                            double root = Math.Sqrt(discriminant);



                            double s0, s1;



                            // Ensures s0 <= s1 for either sign of qa.
                            if (qa > 0)

                            {
                                s0 = (-qb - root) / (2 * qa); s1 = (-qb + root) / (2 * qa);
                            }


                            else
                            {
                                s1 = (-qb - root) / (2 * qa); s0 = (-qb + root) / (2 * qa);
                            }

                            // The smaller root wins while it is non-negative or Extend[0] permits
                            // it.
                            if (endCircleInside)

                            {
                                if (s0 >= 0 || shading.Extend[0]) s = s0; else s = s1;
                            }


                            else

                            {
                                // The larger root wins while it is at most 1 or Extend[1] permits
                                // it.
                                if (s1 <= 1 || shading.Extend[1]) s = s1; else s = s0;
                            }

                            // Roots giving negative radii are rejected.
                            if (r0 + s * (r1 - r0) < 0) continue;


                        }



                        // Scales s to a palette index, truncating toward zero.
                        int paletteIndex = (int)(s * 255);



                        if (paletteIndex < 0)

                        {
                            if (!shading.Extend[0]) continue;


                            paletteIndex = 0;
                        }


                        // Indices of 256 or more are clamped to the last entry only when Extend[1]
                        // is set.
                        if (paletteIndex >= Mivoza.Graphics.Wpf.Aurora.ConnectionTable.lastPropStore)
                        {
                            if (!shading.Extend[1]) continue;


                            paletteIndex = 255;
                        }



                        // The entry is copied into flat pixel row * width + col.
                        System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + col) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Free-form mesh fill for a flat surface. Vertices are handled as in the strip overloads,
        /// and triangles go to the flat FillTriangle.
        /// </summary>
        internal static void SelectOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {

            DockingPaneQueue reader = new DockingPaneQueue();



            // A reader that cannot be prepared means no triangles.
            if (!reader.ExitResource(shading)) return;


            DeploymentType[] triangle = new DeploymentType[3] { new DeploymentType(), new DeploymentType(), new DeploymentType() };
            int flag;


            while (!reader.DisablePage)
            {

                DeploymentType vertex = new DeploymentType();


                // Reads one vertex and its flag per pass.
                flag = reader.DisconnectIcon(vertex, matrix, conversionMode);



                if (flag == 0)
                {
                    triangle[0] = vertex;

                    // The flags returned for the two follow-up vertices are not inspected.
                    for (int index = 1; index < 3; index++) reader.DisconnectIcon(triangle[index], matrix, conversionMode);
                }

                else

                {
                    // Flag 1 continues from the previous triangle's last edge.
                    if (flag == 1) triangle[0] = triangle[1];


                    triangle[1] = triangle[2];



                    triangle[2] = vertex;
                }

                // One triangle is filled per vertex read.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh fill for a flat surface, with the same alternating two-row buffer and two
        /// triangles per cell as the strip overloads.
        /// </summary>
        internal static void BuildToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)

        {

            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);



            // Same bounds as the strip overloads: at least two vertices per row, and no overflow
            // when doubling.
            if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2)) return;



            DockingPaneQueue reader = new DockingPaneQueue();



            if (!reader.ExitResource(shading)) return;



            int currentRowStart, rowIndex, nextRowStart;


            // Two rows of vertex objects, refilled in place as rows arrive.
            DeploymentType[] vertices = new DeploymentType[verticesPerRow * 2];



            for (int index = 0; index < vertices.Length; index++) vertices[index] = new DeploymentType();


            // The first row must be read before any cell exists.
            if (!reader.ClearDirectory(vertices, 0, verticesPerRow, matrix, conversionMode)) return;



            rowIndex = 0;



            while (true)

            {

                currentRowStart = rowIndex * verticesPerRow;



                nextRowStart = (1 - rowIndex) * verticesPerRow;

                // Reads the next row into the half not currently in use; a failed read ends the
                // fill.
                if (!reader.ClearDirectory(vertices, nextRowStart, verticesPerRow, matrix, conversionMode)) return;



                DeploymentType[] triangle = new DeploymentType[3];



                // Two triangles per cell, sharing the diagonal current[column] to next[column-1].
                for (int column = 1; column < verticesPerRow; column++)

                {
                    triangle[0] = vertices[currentRowStart + column];


                    triangle[1] = vertices[nextRowStart + column - 1];


                    triangle[2] = vertices[currentRowStart + column - 1];



                    FillTriangle(surface, alpha, triangle);


                    // Completes the cell with next[column].
                    triangle[2] = vertices[nextRowStart + column];



                    FillTriangle(surface, alpha, triangle);
                }


                // The row just read becomes current for the next pass.
                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Triangle fill for a flat surface. Scanning and interpolation match the strip versions;
        /// byte order comes from the surface type, and offsets are (row * width + col) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, DeploymentType[] triangle)

        {

            double minY = triangle[0].userDataSet, maxY = triangle[0].userDataSet;


            int startRow, endRow, width, height;



            byte[] pixel;

            int left, right, leftEdge, rightEdge;



            double[] xs, reds, greens, blues;



            int startX, endX, count;


            double redStep, greenStep, blueStep, red, green, blue;



            Array bitmap;



            int redIndex, greenIndex, blueIndex, alphaIndex;



            PdfIntRenderingSurface intSurface;



            for (int index = 1; index < 3; index++)

            {
                if (minY > triangle[index].userDataSet) minY = triangle[index].userDataSet;



                if (maxY < triangle[index].userDataSet) maxY = triangle[index].userDataSet;
            }


            // Nothing to fill when all three vertices share one y.
            if (minY == maxY) return;


            // Row range rounded outward before clipping.
            startRow = (int)Math.Floor(minY); endRow = (int)Math.Ceiling(maxY);


            if (startRow < 0) startRow = 0;



            width = surface.Width; height = surface.Height;



            pixel = new byte[4];


            xs = new double[3];


            reds = new double[3];


            greens = new double[3];


            blues = new double[3];


            // Bitmap and byte indices stay at their defaults unless a known surface type is found.
            bitmap = null;


            redIndex = 0; greenIndex = 0; blueIndex = 0; alphaIndex = 0;


            intSurface = surface as PdfIntRenderingSurface;


            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;


                // Int32 surface: B, G, R, A byte order.
                alphaIndex = 3; redIndex = 2; greenIndex = 1; blueIndex = 0;
            }



            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;


                if (byteSurface != null)

                {
                    // Byte surface: R, G, B, A byte order.
                    redIndex = 0; greenIndex = 1; blueIndex = 2; alphaIndex = 3;


                    bitmap = byteSurface.Bitmap;
                }
            }



            // Alpha goes into whichever slot the surface type selected.
            pixel[alphaIndex] = (byte)alpha;


            if (endRow >= height) endRow = height - 1;



            for (int row = startRow; row <= endRow; row++)

            {
                count = 0;



                for (int edge = 0; edge < 3; edge++)

                {
                    DeploymentType from = triangle[edge];


                    DeploymentType to = triangle[(edge + 1) % 3];




                    // Crossing x and edge colours are collected for this row.
                    if (IntersectEdge(row, from.lastPropStore, from.userDataSet, to.lastPropStore, to.userDataSet, ref xs[count]))

                    {
                        reds[count] = from.nextFilter + (to.nextFilter - from.nextFilter) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);

                        greens[count] = from.generatorID + (to.generatorID - from.generatorID) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);

                        blues[count] = from.variableLength + (to.variableLength - from.variableLength) * (row - from.userDataSet) / (to.userDataSet - from.userDataSet);



                        count++;
                    }
                }



                // A span is drawn only between exactly two crossings.
                if (count == 2)

                {
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);

                        right = (int)Math.Ceiling(xs[1]);



                        leftEdge = 0; rightEdge = 1;
                    }


                    else
                    {
                        left = (int)Math.Floor(xs[1]);

                        right = (int)Math.Ceiling(xs[0]);



                        leftEdge = 1; rightEdge = 0;
                    }



                    startX = left; endX = right;



                    if (startX < 0) startX = 0;

                    if (endX > width) endX = width;



                    // Steps are computed over the full, unclipped span width.
                    redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);


                    greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);


                    blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);



                    red = reds[leftEdge] + (startX - left) * redStep;



                    green = greens[leftEdge] + (startX - left) * greenStep;



                    blue = blues[leftEdge] + (startX - left) * blueStep;



                    for (int col = startX; col < endX; col++)

                    {
                        // Colours are advanced before each pixel is written.
                        red += redStep;


                        green += greenStep;


                        blue += blueStep;



                        // 0..1 components are rounded to bytes.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);


                        pixel[greenIndex] = (byte)(green * 255 + 0.5);


                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);



                        // The flat byte offset works for both Int32[] and Byte[] bitmaps.
                        System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + col) * 4, 4);
                    }
                }
            }
        }
    }

}
