/*
 * Rasterises PDF shadings into 32-bit bitmaps in software, either by evaluating every pixel or by
 * scan-converting mesh triangles. Each shading kind has three overloads with the same logic: one
 * for strip surfaces whose rows are int arrays, one for strip surfaces whose rows are byte arrays,
 * and one for a flat PdfRenderingSurface that is cast to its int or byte form. CopyEmulator
 * evaluates a two-input function per pixel. FormatReference and UnregisterPartition sample a
 * one-input function into a 256-entry palette and index it per pixel. RebuildXmlFile and
 * RemoveContext read vertices through TeltanexLayout and hand each triangle to FillTriangle, which
 * calls IntersectEdge per scanline; int pixels are packed alpha, red, green, blue from high byte
 * to low, byte pixels as R, G, B, A.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Stateless holder of static rasterisers; nothing is cached between calls, so every call
    /// rebuilds its palette, its inverse matrix and its working buffers from the shading passed in.
    /// </summary>
    class XmlFileToken
    {
        /// <summary>
        /// Number of palette entries sampled from the shading function for the axial and radial
        /// fills; a pixel maps to an entry index 0..255, and each entry occupies four bytes of the
        /// palette array, so the palette is PaletteSize * 4 bytes long.
        /// </summary>
        internal const int PaletteSize = 256;

        #region Private static methods

        /// <summary>
        /// Builds the matrix that takes a device pixel into the shading's own coordinate space by
        /// combining the inverse of the drawing matrix with the inverse of the shading's Matrix
        /// entry. When the shading has no Matrix array, a default-constructed PdfMatrix stands in
        /// its place, so only the drawing matrix affects the result.
        /// </summary>
        static PdfMatrix GetShadingSpaceMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // A Matrix value that is not an array is ignored by the 'as' cast; an array supplies
            // its first six numbers in order to the PdfMatrix constructor.
            PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (cosMatrix != null)
            {
                shadingMatrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
            }

            // Inverting the drawing matrix lets the pixel loops go from pixel position back to
            // user space, which is the direction needed to sample the shading function at each
            // pixel.
            PdfMatrix workingMatrix = new PdfMatrix(matrix);
            workingMatrix.Invert();

            PdfMatrix revertShadingMatrix = new PdfMatrix(shadingMatrix);
            revertShadingMatrix.Invert();

            // The two inverses are combined here so that a single TransformPoint per pixel lands
            // directly in shading space instead of needing two transforms.
            workingMatrix.Multiply(revertShadingMatrix, true);
            return workingMatrix;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses the integer scanline, returning
        /// false for horizontal edges or when the scanline lies outside the edge's vertical span.
        /// The span is half-open, including the lower y and excluding the upper, so a vertex shared
        /// by two edges counts for only one of them and a scanline normally meets exactly two edges
        /// of a triangle.
        /// </summary>
        static bool IntersectEdge(int scanline, double x0, double y0, double x1, double y1, out double edgeX)
        {
            // Horizontal edges are rejected first; besides carrying no single crossing, they would
            // make the division at the end divide by zero.
            if (y0 == y1)
            {
                edgeX = 0;
                return false;
            }

            // The span test is written for both orientations so the edge may run upward or
            // downward; in each case the lower end is inclusive and the upper end exclusive.
            if (y0 < y1)
            {
                if ((scanline < y0) || (scanline >= y1))
                {
                    edgeX = 0;
                    return false;
                }
            }
            else
            {
                if ((scanline < y1) || (scanline >= y0))
                {
                    edgeX = 0;
                    return false;
                }
            }

            // Linear interpolation of x along the edge. Example: the edge from (10, 0) to (0, 10)
            // at scanline 5 gives 10 + (-10) * (5 - 0) / (10 - 0) = 5.
            edgeX = x0 + ((x1 - x0) * (scanline - y0) / (y1 - y0));
            return true;
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// Paints a shading whose colour is a function of two inputs (the PDF function-based kind)
        /// onto a strip surface with int rows. Every pixel is taken into shading space with
        /// GetShadingSpaceMatrix; points outside the Domain rectangle are left untouched, the rest
        /// get their colour from CalculateColor, converted to RGB and packed with alpha into one
        /// int.
        /// </summary>
        internal static void CopyEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix shadingMatrix = GetShadingSpaceMatrix(shading, matrix);

            if (shadingMatrix == null)
            {
                return;
            }

            // Domain holds xmin, xmax, ymin, ymax; when it is absent the unit square 0 1 0 1 is
            // used, and an array with fewer than four numbers aborts the fill because all four
            // bounds are needed.
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double xf = cosDomain.GetElementAsNumber(0);
            double xt = cosDomain.GetElementAsNumber(1);
            double yf = cosDomain.GetElementAsNumber(2);
            double yt = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // The input, colour and byte buffers are allocated once and reused for every pixel, so
            // the loop allocates nothing beyond what CalculateColor returns.
            double[] input = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            // Alpha is stored in byte 3 once, before the loop; the per-pixel work only converts
            // the colour into the bytes from offset 0.
            rgba[3] = (byte)alpha;
            // Bitmap is indexed as to[row][column], one int per pixel.
            int[][] to = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;

                    // The integer pixel corner (x, y) is transformed as it is, not the pixel
                    // centre.
                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    // Bounds are inclusive, so a point lying exactly on a Domain edge is still
                    // painted; everything outside keeps whatever the surface already held.
                    if ((sx < xf) || (sx > xt) || (sy < yf) || (sy > yt))
                    {
                        continue;
                    }

                    input[0] = sx;
                    input[1] = sy;

                    // CalculateColor returns components in the shading's own colour space;
                    // ConvertToRgb then writes the RGB bytes from offset 0 of rgba according to
                    // conversionMode.
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                    // Packs alpha into bits 24-31, red into 16-23, green into 8-15 and blue into
                    // 0-7. Example: alpha 255 with RGB (10, 20, 30) gives 0xFF0A141E. Alpha is
                    // shifted without masking, so it is expected in 0..255, the same range the
                    // byte cast above keeps.
                    to[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Same traversal and Domain test as the int-row overload, but each row is a byte array
        /// holding four bytes per pixel, so the rgba buffer in R, G, B, alpha order is copied into
        /// the row unchanged.
        /// </summary>
        internal static void CopyEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix shadingMatrix = GetShadingSpaceMatrix(shading, matrix);

            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double xf = cosDomain.GetElementAsNumber(0);
            double xt = cosDomain.GetElementAsNumber(1);
            double yf = cosDomain.GetElementAsNumber(2);
            double yt = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            byte[][] to = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;

                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    if ((sx < xf) || (sx > xt) || (sy < yf) || (sy > yt))
                    {
                        continue;
                    }

                    input[0] = sx;
                    input[1] = sy;

                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                    // x << 2 is the byte offset of pixel x inside the row; for example pixel 10
                    // starts at byte 40.
                    Buffer.BlockCopy(rgba, 0, to[y], x << 2, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading on int rows. The shading function is sampled once into a
        /// 256-entry palette over Domain, then each pixel is projected onto the axis from the first
        /// Coords point to the second, turned into a palette index and copied in; beyond either end
        /// a pixel takes the end colour if the matching Extend flag is set, otherwise it is left
        /// unchanged.
        /// </summary>
        internal static void FormatReference(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Four coordinates are required; a missing or shorter Coords array draws nothing.
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double co0 = cosCoords.GetElementAsNumber(0); //x1
            double co1 = cosCoords.GetElementAsNumber(1); //y1
            double co2 = cosCoords.GetElementAsNumber(2); //x2
            double co3 = cosCoords.GetElementAsNumber(3); //y2

            // from and to default to 0 and 1 and are replaced only when Domain has at least two
            // elements; a one-element Domain is ignored.
            double from = 0;
            double to = 1;

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    from = cosDomain.GetElementAsNumber(0);
                    to = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // xn, yn is the axis vector and ol its squared length; dividing a pixel's dot product
            // with the axis by ol gives its position along the axis, 0 at the first point and 1 at
            // the second.
            double xn = co2 - co0;
            double yn = co3 - co1;
            double ol = (xn * xn) + (yn * yn);

            // Only the drawing matrix is inverted in this path; the shading's Matrix entry is not
            // read here, unlike in CopyEmulator.
            PdfMatrix shadingMatrix = new PdfMatrix(matrix);
            shadingMatrix.Invert();

            int[][] to1 = surface.Bitmap;
            // Byte slots inside one palette entry: x1 takes blue, x2 green, x3 red and x4 alpha.
            // Because Buffer.BlockCopy copies raw bytes into the int row, on a little-endian
            // machine this produces the same alpha-red-green-blue int that CopyEmulator packs by
            // shifting.
            int x4 = 3;
            int x3 = 2;
            int x2 = 1;
            int x1 = 0;

            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[PaletteSize * 4];
            byte[] rgb = new byte[3];

            for (int x = 0; x < PaletteSize; x++)
            {
                // Entry x samples from + (to - from) * x / 256. With Domain 0 1, entry 0 is 0,
                // entry 128 is 0.5 and entry 255 is about 0.996, so the last entry stops just
                // short of to.
                input[0] = (to - @from) * x / 256.0 + @from;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * x + x4] = (byte)alpha;
                palette[4 * x + x3] = rgb[0];
                palette[4 * x + x2] = rgb[1];
                palette[4 * x + x1] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;

                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    // Example: Coords 0 0 100 0 and a pixel mapping to (50, 10) give (50 * 100 +
                    // 10 * 0) / 10000 * 255 = 127.5, truncated to 127. The cast truncates toward
                    // zero, so positions just before the first point (above -1/255) still yield
                    // index 0 and are painted even without Extend.
                    int c = (int)((((sx - co0) * xn) + ((sy - co1) * yn)) / ol * 255);

                    // A negative index means the pixel lies before the first point; Extend[0]
                    // decides between clamping to entry 0 and leaving the pixel alone.
                    if (c < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        c = 0;
                    }
                    else if (c >= PaletteSize)
                    {
                        // An index of 256 or more means the pixel lies past the second point;
                        // Extend[1] decides between clamping to entry 255 and leaving the pixel
                        // alone.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        c = 255;
                    }

                    // Copies the four bytes of palette entry c, which start at byte c * 4, into
                    // pixel x of the row; both offsets are counted in bytes.
                    Buffer.BlockCopy(palette, c << 2, to1[y], x << 2, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the axial fill; the projection, clamping and palette sampling are
        /// the same, only the byte layout of each palette entry differs.
        /// </summary>
        internal static void FormatReference(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double co0 = cosCoords.GetElementAsNumber(0); //x1
            double co1 = cosCoords.GetElementAsNumber(1); //y1
            double co2 = cosCoords.GetElementAsNumber(2); //x2
            double co3 = cosCoords.GetElementAsNumber(3); //y2

            double from = 0;
            double to = 1;

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    from = cosDomain.GetElementAsNumber(0);
                    to = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double xn = co2 - co0;
            double yn = co3 - co1;
            double ol = (xn * xn) + (yn * yn);

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);
            shadingMatrix.Invert();

            // Here x1, x2 and x3 receive red, green and blue and x4 alpha, so each palette entry
            // is already in the R, G, B, A order of the byte rows and can be copied without
            // rearranging.
            int x1 = 0;
            int x2 = 1;
            int x3 = 2;
            int x4 = 3;
            byte[][] to1 = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[PaletteSize * 4];
            byte[] rgb = new byte[3];

            for (int x = 0; x < PaletteSize; x++)
            {
                input[0] = (to - @from) * x / 256.0 + @from;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * x + x4] = (byte)alpha;
                palette[4 * x + x1] = rgb[0];
                palette[4 * x + x2] = rgb[1];
                palette[4 * x + x3] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;

                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    int c = (int)((((sx - co0) * xn) + ((sy - co1) * yn)) / ol * 255);

                    if (c < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        c = 0;
                    }
                    else if (c >= PaletteSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        c = 255;
                    }

                    // x << 2 addresses the four bytes of pixel x in the byte row.
                    Buffer.BlockCopy(palette, c << 2, to1[y], x << 2, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1) on int rows. For each pixel it solves for the parameter t whose interpolated circle
        /// passes through the pixel, chooses a root by circle nesting and Extend, and uses t scaled
        /// by 255 as the palette index. The palette is built exactly as in the axial fill.
        /// </summary>
        internal static void UnregisterPartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six coordinates are required; a missing or shorter Coords array draws nothing.
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double co0 = cosCoords.GetElementAsNumber(0); //x0 Center c
            double co1 = cosCoords.GetElementAsNumber(1); //y0
            double co2 = cosCoords.GetElementAsNumber(2); //r0
            double co3 = cosCoords.GetElementAsNumber(3); //x1 Center c
            double co4 = cosCoords.GetElementAsNumber(4); //y1
            double co5 = cosCoords.GetElementAsNumber(5); //r1

            double from = 0;
            double to = 1;

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    from = cosDomain.GetElementAsNumber(0);
                    to = cosDomain.GetElementAsNumber(1);
                }
            }

            // cd is the leading coefficient of the per-pixel quadratic: squared distance between
            // the centres minus squared difference of the radii. It is zero when one circle
            // touches the other from inside, which turns the equation linear.
            double cd = ((co0 - co3) * (co0 - co3)) + ((co1 - co4) * (co1 - co4)) - ((co2 - co5) * (co2 - co5));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);
            shadingMatrix.Invert();

            // outside is set when the start circle is larger and the end circle lies entirely
            // within it, tested as centre distance truncated to int being less than r0 - r1.
            // Example: centres 3 apart with r0 = 10 and r1 = 2 gives 3 < 8, so outside is true and
            // the smaller root is preferred below.
            bool outside = false;

            if (co2 > co5)
            {
                if ((int)Math.Sqrt(((co0 - co3) * (co0 - co3)) + ((co1 - co4) * (co1 - co4))) < (co2 - co5))
                {
                    outside = true;
                }
            }

            int x3 = 2;
            int x2 = 1;
            int x1 = 0;
            int x4 = 3;
            int[][] to1 = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[PaletteSize * 4];
            byte[] rgb = new byte[3];

            for (int x = 0; x < PaletteSize; x++)
            {
                input[0] = (to - @from) * x / 256.0 + @from;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * x + x4] = (byte)alpha;
                palette[4 * x + x3] = rgb[0];
                palette[4 * x + x2] = rgb[1];
                palette[4 * x + x1] = rgb[2];
            }


            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    // With d = pixel minus start centre, dc = end centre minus start centre and dr
                    // = r1 - r0, the pixel lies on circle t when |d - t*dc|^2 = (r0 + t*dr)^2,
                    // which rearranges to cd*t^2 + qb*t + qc = 0 with these two coefficients.
                    double qb = -2.0 * (((sx - co0) * (co3 - co0)) + ((sy - co1) * (co4 - co1)) + (co2 * (co5 - co2)));
                    double qc = ((sx - co0) * (sx - co0)) + ((sy - co1) * (sy - co1)) - (co2 * co2);

                    double t;

                    // Linear case: t = -qc / qb. This branch skips the discriminant and
                    // negative-radius checks and goes straight to the index tests.
                    if (cd == 0)
                    {
                        t = -qc / qb;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through this
                        // pixel, so it is left unchanged.
                        double tmp = (qb * qb) - (4.0 * cd * qc);

                        if (tmp < 0)
                        {
                            continue;
                        }

                        double sqrtTmp = Math.Sqrt(tmp);

                        double t0, t1;

                        // The roots are assigned so that t0 is always the smaller one: dividing by
                        // a negative 2 * cd reverses their order, hence the swapped formulas in
                        // the else branch.
                        if (cd > 0)
                        {
                            t0 = (-qb - sqrtTmp) / (2.0 * cd);
                            t1 = (-qb + sqrtTmp) / (2.0 * cd);
                        }
                        else
                        {
                            t1 = (-qb - sqrtTmp) / (2.0 * cd);
                            t0 = (-qb + sqrtTmp) / (2.0 * cd);
                        }

                        // When nested, the smaller root is used unless it is below 0 and Extend[0]
                        // is off; otherwise the larger root is used unless it exceeds 1 and
                        // Extend[1] is off. Whichever root falls back is then subject to the index
                        // tests below.
                        if (outside)
                        {
                            if ((t0 >= 0) || shading.Extend[0])
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1;
                            }
                        }
                        else
                        {
                            if ((t1 <= 1) || shading.Extend[1])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t0;
                            }
                        }

                        // A chosen root whose interpolated radius r0 + t * (r1 - r0) is negative
                        // describes no real circle, so the pixel is skipped.
                        if (co2 + (t * (co5 - co2)) < 0)
                        {
                            continue;
                        }
                    }

                    // Example: start circle (0, 0) radius 0, end circle (0, 0) radius 100, pixel
                    // at (50, 0). Then cd = -10000, qb = 0, qc = 2500, the roots are -0.5 and 0.5,
                    // t = 0.5, the radius is 50 and the index is (int)127.5 = 127.
                    int c = (int)(t * 255);

                    if (c < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        c = 0;
                    }
                    else if (c >= PaletteSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        c = 255;
                    }

                    Buffer.BlockCopy(palette, c << 2, to1[y], x << 2, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row radial fill; the solving and root choice match the int-row overload, with
        /// palette entries laid out R, G, B, A.
        /// </summary>
        internal static void UnregisterPartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double co0 = cosCoords.GetElementAsNumber(0); //x0 Center c
            double co1 = cosCoords.GetElementAsNumber(1); //y0
            double co2 = cosCoords.GetElementAsNumber(2); //r0
            double co3 = cosCoords.GetElementAsNumber(3); //x1 Center c
            double co4 = cosCoords.GetElementAsNumber(4); //y1
            double co5 = cosCoords.GetElementAsNumber(5); //r1

            double from = 0;
            double to = 1;

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    from = cosDomain.GetElementAsNumber(0);
                    to = cosDomain.GetElementAsNumber(1);
                }
            }

            double cd = ((co0 - co3) * (co0 - co3)) + ((co1 - co4) * (co1 - co4)) - ((co2 - co5) * (co2 - co5));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);
            shadingMatrix.Invert();

            bool outside = false;

            // Same nesting test as the int-row overload, written as a single condition.
            if ((co2 > co5) && ((int)Math.Sqrt(((co0 - co3) * (co0 - co3)) + ((co1 - co4) * (co1 - co4))) < (co2 - co5)))
            {
                outside = true;
            }

            int x1 = 0;
            int x2 = 1;
            int x3 = 2;
            int x4 = 3;
            byte[][] to1 = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[PaletteSize * 4];
            byte[] rgb = new byte[3];

            for (int x = 0; x < PaletteSize; x++)
            {
                input[0] = (to - @from) * x / 256.0 + @from;
                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                palette[4 * x + x4] = (byte)alpha;
                palette[4 * x + x1] = rgb[0];
                palette[4 * x + x2] = rgb[1];
                palette[4 * x + x3] = rgb[2];
            }


            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    double qb = -2.0 * (((sx - co0) * (co3 - co0)) + ((sy - co1) * (co4 - co1)) + (co2 * (co5 - co2)));
                    double qc = ((sx - co0) * (sx - co0)) + ((sy - co1) * (sy - co1)) - (co2 * co2);

                    double t;

                    if (cd == 0)
                    {
                        t = -qc / qb;
                    }
                    else
                    {
                        double tmp = (qb * qb) - (4.0 * cd * qc);

                        if (tmp < 0)
                        {
                            continue;
                        }

                        double sqrtTmp = Math.Sqrt(tmp);

                        double t0, t1;

                        if (cd > 0)
                        {
                            t0 = (-qb - sqrtTmp) / (2.0 * cd);
                            t1 = (-qb + sqrtTmp) / (2.0 * cd);
                        }
                        else
                        {
                            t1 = (-qb - sqrtTmp) / (2.0 * cd);
                            t0 = (-qb + sqrtTmp) / (2.0 * cd);
                        }

                        if (outside)
                        {
                            if ((t0 >= 0) || shading.Extend[0])
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1;
                            }
                        }
                        else
                        {
                            if ((t1 <= 1) || shading.Extend[1])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t0;
                            }
                        }

                        if (co2 + (t * (co5 - co2)) < 0)
                        {
                            continue;
                        }
                    }

                    int c = (int)(t * 255);

                    if (c < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        c = 0;
                    }
                    else if (c >= PaletteSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        c = 255;
                    }

                    Buffer.BlockCopy(palette, c << 2, to1[y], x << 2, 4);
                }
            }
        }

        /// <summary>
        /// Paints a triangle-mesh shading whose vertices carry edge flags. TeltanexLayout reads the
        /// vertex stream once GenerateDeployment accepts the shading, and each ToggleRegistry call
        /// fills one DiskType, with matrix and conversionMode passed through, and returns its flag.
        /// Flag 0 starts a fresh triangle from three new vertices, flag 1 reuses the last two
        /// vertices and any other value reuses the first and the last, following the PDF free-form
        /// mesh rules.
        /// </summary>
        internal static void RebuildXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            TeltanexLayout reader = new TeltanexLayout();

            // If GenerateDeployment refuses the shading, nothing is drawn.
            if (!reader.GenerateDeployment(shading))
            {
                return;
            }

            // Starts with three non-null placeholder vertices so the shifting branch always has
            // objects to move, even if the stream does not open with flag 0.
            DiskType[] triangle = new DiskType[]
            {
                    new DiskType(),
                    new DiskType(),
                    new DiskType()
            };

            // Runs until reader.ViewVector becomes true; every pass reads at least one vertex and
            // draws exactly one triangle.
            while (!reader.ViewVector)
            {
                DiskType vertex = new DiskType();
                int flag = reader.ToggleRegistry(vertex, matrix, conversionMode);

                if (flag == 0)
                {
                    // The fresh vertex becomes corner 0 and the next two vertices are read
                    // straight into the objects already in slots 1 and 2; the flags returned for
                    // those two are not used.
                    triangle[0] = vertex;

                    for (int x = 1; x < 3; x++)
                    {
                        reader.ToggleRegistry(triangle[x], matrix, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 forms (b, c, new); any other nonzero flag forms (a, c, new). Example:
                    // after triangle (A, B, C), a vertex D with flag 1 gives (B, C, D) and with
                    // flag 2 gives (A, C, D).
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
        /// Byte-row version of the flagged mesh fill; the reading loop is identical and only the
        /// FillTriangle overload differs.
        /// </summary>
        internal static void RebuildXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            TeltanexLayout reader = new TeltanexLayout();

            if (!reader.GenerateDeployment(shading))
            {
                return;
            }

            DiskType[] triangle = new DiskType[]
            {
                new DiskType(),
                new DiskType(),
                new DiskType()
            };

            while (!reader.ViewVector)
            {
                DiskType vertex = new DiskType();
                int flag = reader.ToggleRegistry(vertex, matrix, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int x = 1; x < 3; x++)
                    {
                        reader.ToggleRegistry(triangle[x], matrix, conversionMode);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice-form mesh: vertices arrive in rows of VerticesPerRow, and each cell
        /// between consecutive rows is split into two triangles. Only two rows are kept at a time,
        /// in a buffer of 2 * vpr vertices used as alternating halves.
        /// </summary>
        internal static void RemoveContext(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int vpr = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a cell; the upper bound keeps vpr
            // << 1 from overflowing int.
            if ((vpr < 2) || (vpr > (int.MaxValue >> 1)))
            {
                return;
            }

            TeltanexLayout reader = new TeltanexLayout();

            if (!reader.GenerateDeployment(shading))
            {
                return;
            }

            // Half [0, vpr) and half [vpr, 2 * vpr) hold the two rows in use; all entries are
            // created up front so UnregisterEmulator fills existing objects.
            DiskType[] vertices = new DiskType[vpr << 1];

            for (int x = 0; x < vertices.Length; x++)
            {
                vertices[x] = new DiskType();
            }

            // The first row is read into the first half; if it cannot be read, nothing is drawn.
            if (!reader.UnregisterEmulator(vertices, 0, vpr, matrix, conversionMode))
            {
                return;
            }

            int row = 0;
            int y;

            // The loop has no other exit: it ends only when UnregisterEmulator cannot supply
            // another row.
            for (; ; )
            {
                // y here is not a pixel row but the start of the row read last (current), and l is
                // the start of the other half, into which the next row is read, overwriting the
                // row before the current one. Example with vpr = 3: first pass y = 0, l = 3;
                // second pass y = 3, l = 0.
                y = row * vpr;
                int l = (1 - row) * vpr;

                if (!reader.UnregisterEmulator(vertices, l, vpr, matrix, conversionMode))
                {
                    return;
                }

                DiskType[] triangle = new DiskType[3];

                // Each cell between columns x - 1 and x is cut along the diagonal from current[x]
                // to next[x - 1]: first (current[x], next[x - 1], current[x - 1]), then the third
                // corner becomes next[x]. With vpr = 3 on the first pass, column 1 draws (v1, v3,
                // v0) and (v1, v3, v4).
                for (int x = 1; x < vpr; x++)
                {
                    triangle[0] = vertices[y + x];
                    triangle[1] = vertices[l + x - 1];
                    triangle[2] = vertices[y + x - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[l + x];

                    FillTriangle(surface, alpha, triangle);
                }

                // Flipping row makes the row just read the current row for the next pass.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Byte-row lattice fill; the two-row buffering and cell splitting match the int-row
        /// overload.
        /// </summary>
        internal static void RemoveContext(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int vpr = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if ((vpr < 2) || (vpr > (int.MaxValue >> 1)))
            {
                return;
            }

            TeltanexLayout reader = new TeltanexLayout();

            if (!reader.GenerateDeployment(shading))
            {
                return;
            }

            DiskType[] vertices = new DiskType[vpr << 1];

            for (int x = 0; x < vertices.Length; x++)
            {
                vertices[x] = new DiskType();
            }

            if (!reader.UnregisterEmulator(vertices, 0, vpr, matrix, conversionMode))
            {
                return;
            }

            int row = 0;
            int y;

            for (; ; )
            {
                y = row * vpr;
                int l = (1 - row) * vpr;

                if (!reader.UnregisterEmulator(vertices, l, vpr, matrix, conversionMode))
                {
                    return;
                }

                DiskType[] triangle = new DiskType[3];

                for (int x = 1; x < vpr; x++)
                {
                    triangle[0] = vertices[y + x];
                    triangle[1] = vertices[l + x - 1];
                    triangle[2] = vertices[y + x - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[l + x];

                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Scan-converts one triangle with colours interpolated between its vertices. Vertex y is
        /// wrapperInitialized, x is previousMessage, and fontCollection, handlerDisposed and
        /// windowCollection are three colour components in 0..1 that are scaled by 255 when
        /// written. For each scanline the edge crossings come from IntersectEdge; with exactly two
        /// crossings, colours are interpolated down the edges and then across the span between
        /// them.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DiskType[] vertices)
        {
            // yTo ends up as the smallest vertex y and yFrom as the largest.
            double yTo = vertices[0].wrapperInitialized;
            double yFrom = vertices[0].wrapperInitialized;

            for (int x = 1; x < 3; x++)
            {
                if (yTo > vertices[x].wrapperInitialized)
                {
                    yTo = vertices[x].wrapperInitialized;
                }
                if (yFrom < vertices[x].wrapperInitialized)
                {
                    yFrom = vertices[x].wrapperInitialized;
                }
            }

            // A triangle whose corners all share one y covers no scanline and is skipped before
            // any buffers are allocated.
            if (yTo == yFrom)
            {
                return;
            }

            // Rows run from the floor of the lowest y to the ceiling of the highest, clamped to
            // the surface: the bottom at 0 here, the top at height - 1 further down.
            int v = (int)Math.Floor(yTo);
            int v1 = (int)Math.Ceiling(yFrom);

            if (v < 0)
            {
                v = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] z1 = new double[3];
            double[] z2 = new double[3];
            double[] z3 = new double[3];
            double[] z4 = new double[3];

            // x2, x3 and x4 receive the first, second and third colour and x1 alpha, so the int
            // reads alpha, first, second, third from high byte to low on a little-endian machine,
            // matching the int packing used by the other fills.
            int x2 = 2;
            int x3 = 1;
            int x4 = 0;
            int x1 = 3;
            int[][] to = surface.Bitmap;

            pixel[x1] = (byte)alpha;

            if (v1 >= height)
            {
                v1 = height - 1;
            }

            for (int y = v; y <= v1; y++)
            {
                // z counts how many edges this scanline crosses; z1 holds each crossing's x, and
                // z2, z3, z4 the three colours at that crossing.
                int z = 0;

                for (int x = 0; x < 3; x++)
                {
                    DiskType start = vertices[x];
                    DiskType end = vertices[(x + 1) % 3];

                    double edgeX;

                    if (IntersectEdge(y, start.previousMessage, start.wrapperInitialized, end.previousMessage, end.wrapperInitialized, out edgeX))
                    {
                        // Colours use the same fraction of the edge's height as the x crossing, so
                        // colour follows position along the edge; the divisor is never zero here
                        // because IntersectEdge has already rejected horizontal edges.
                        z2[z] = start.fontCollection + ((end.fontCollection - start.fontCollection) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z3[z] = start.handlerDisposed + ((end.handlerDisposed - start.handlerDisposed) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z4[z] = start.windowCollection + ((end.windowCollection - start.windowCollection) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z1[z] = edgeX;
                        z++;
                    }
                }

                // Spans are drawn only with exactly two crossings; a scanline that meets a single
                // vertex or misses the triangle is skipped.
                if (z == 2)
                {
                    int offsetY;
                    int offsetH;
                    int i0;
                    int i1;

                    // Orders the crossings so i0 is the left end; the span runs from the floor of
                    // the left x to the ceiling of the right x.
                    if (z1[0] < z1[1])
                    {
                        offsetY = (int)Math.Floor(z1[0]);
                        offsetH = (int)Math.Ceiling(z1[1]);
                        i0 = 0;
                        i1 = 1;
                    }
                    else
                    {
                        offsetY = (int)Math.Floor(z1[1]);
                        offsetH = (int)Math.Ceiling(z1[0]);
                        i0 = 1;
                        i1 = 0;
                    }

                    // xf2 and xt1 are the span clipped to [0, width), with xt1 exclusive; offsetY
                    // and offsetH keep the unclipped ends so clipping does not change the colour
                    // steps.
                    int xf2 = offsetY;
                    int xt1 = offsetH;

                    if (xf2 < 0)
                    {
                        xf2 = 0;
                    }

                    if (xt1 > width)
                    {
                        xt1 = width;
                    }

                    // The colour step per pixel is the colour difference across the span divided
                    // by its width in whole pixels. Example: crossings at x = 0 and x = 5 with the
                    // first colour going from 0 to 1 give a step of 0.2.
                    double d2 = (z2[i1] - z2[i0]) / (offsetH - offsetY);
                    double d3 = (z3[i1] - z3[i0]) / (offsetH - offsetY);
                    double d4 = (z4[i1] - z4[i0]) / (offsetH - offsetY);

                    // The starting colour skips one step for each pixel clipped off the left, so a
                    // span that begins at -3 starts three steps in at pixel 0.
                    double c1 = z2[i0] + ((xf2 - offsetY) * d2);
                    double c2 = z3[i0] + ((xf2 - offsetY) * d3);
                    double c3 = z4[i0] + ((xf2 - offsetY) * d4);

                    for (int x = xf2; x < xt1; x++)
                    {
                        // Each colour is advanced before the write, so the first pixel written
                        // gets the left colour plus one step; in the example above pixel 0 gets
                        // 0.2 and pixel 4 gets 1.0.
                        c1 += d2;
                        c2 += d3;
                        c3 += d4;

                        // Scales a 0..1 component to 0..255 and adds 0.5 so the cast rounds to
                        // nearest; 0.5 becomes 128.
                        pixel[x2] = (byte)((c1 * 255) + 0.5);
                        pixel[x3] = (byte)((c2 * 255) + 0.5);
                        pixel[x4] = (byte)((c3 * 255) + 0.5);

                        // Writes the four assembled bytes as the single int at column x of row y.
                        Buffer.BlockCopy(pixel, 0, to[y], x << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row triangle fill; the geometry and colour stepping are identical, and pixel bytes
        /// go in first, second, third colour, then alpha order.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DiskType[] vertices)
        {
            double yTo = vertices[0].wrapperInitialized;
            double yFrom = vertices[0].wrapperInitialized;

            for (int x = 1; x < 3; x++)
            {
                if (yTo > vertices[x].wrapperInitialized)
                {
                    yTo = vertices[x].wrapperInitialized;
                }
                if (yFrom < vertices[x].wrapperInitialized)
                {
                    yFrom = vertices[x].wrapperInitialized;
                }
            }

            if (yTo == yFrom)
            {
                return;
            }

            int v = (int)Math.Floor(yTo);
            int v1 = (int)Math.Ceiling(yFrom);

            if (v < 0)
            {
                v = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] z1 = new double[3];
            double[] z2 = new double[3];
            double[] z3 = new double[3];
            double[] z4 = new double[3];

            int x1 = 0;
            int x2 = 1;
            int x3 = 2;
            int x4 = 3;
            byte[][] to = surface.Bitmap;

            // Alpha goes into byte 3 once; only bytes 0 to 2 change from pixel to pixel.
            pixel[x4] = (byte)alpha;

            if (v1 >= height)
            {
                v1 = height - 1;
            }

            for (int y = v; y <= v1; y++)
            {
                int z = 0;

                for (int x = 0; x < 3; x++)
                {
                    DiskType start = vertices[x];
                    DiskType end = vertices[(x + 1) % 3];

                    double edgeX;

                    if (IntersectEdge(y, start.previousMessage, start.wrapperInitialized, end.previousMessage, end.wrapperInitialized, out edgeX))
                    {
                        z2[z] = start.fontCollection + ((end.fontCollection - start.fontCollection) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z3[z] = start.handlerDisposed + ((end.handlerDisposed - start.handlerDisposed) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z4[z] = start.windowCollection + ((end.windowCollection - start.windowCollection) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z1[z] = edgeX;
                        z++;
                    }
                }

                // As in the int-row overload, a row is filled only when the scanline meets exactly
                // two edges.
                if (z == 2)
                {
                    int offsetY;
                    int offsetH;
                    int i0;
                    int i1;

                    if (z1[0] < z1[1])
                    {
                        offsetY = (int)Math.Floor(z1[0]);
                        offsetH = (int)Math.Ceiling(z1[1]);
                        i0 = 0;
                        i1 = 1;
                    }
                    else
                    {
                        offsetY = (int)Math.Floor(z1[1]);
                        offsetH = (int)Math.Ceiling(z1[0]);
                        i0 = 1;
                        i1 = 0;
                    }

                    int xf2 = offsetY;
                    int xt1 = offsetH;

                    if (xf2 < 0)
                    {
                        xf2 = 0;
                    }

                    if (xt1 > width)
                    {
                        xt1 = width;
                    }

                    double d2 = (z2[i1] - z2[i0]) / (offsetH - offsetY);
                    double d3 = (z3[i1] - z3[i0]) / (offsetH - offsetY);
                    double d4 = (z4[i1] - z4[i0]) / (offsetH - offsetY);

                    double c1 = z2[i0] + ((xf2 - offsetY) * d2);
                    double c2 = z3[i0] + ((xf2 - offsetY) * d3);
                    double c3 = z4[i0] + ((xf2 - offsetY) * d4);

                    for (int x = xf2; x < xt1; x++)
                    {
                        c1 += d2;
                        c2 += d3;
                        c3 += d4;

                        pixel[x1] = (byte)((c1 * 255) + 0.5);
                        pixel[x2] = (byte)((c2 * 255) + 0.5);
                        pixel[x3] = (byte)((c3 * 255) + 0.5);

                        Buffer.BlockCopy(pixel, 0, to[y], x << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based fill for a PdfRenderingSurface whose bitmap is one flat array. The
        /// surface is tried as PdfIntRenderingSurface first, then as PdfByteRenderingSurface, and
        /// any other kind of surface is left unpainted.
        /// </summary>
        internal static void CopyEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix shadingMatrix = GetShadingSpaceMatrix(shading, matrix);

            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double xf = cosDomain.GetElementAsNumber(0);
            double xt = cosDomain.GetElementAsNumber(1);
            double yf = cosDomain.GetElementAsNumber(2);
            double yt = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            PdfIntRenderingSurface intTemp = surface as PdfIntRenderingSurface;
            if (intTemp != null)
            {
                // In the flat int bitmap, pixel (x, y) sits at index y * width + x.
                int[] to = intTemp.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x;
                        double sy = y;

                        shadingMatrix.TransformPoint(ref sx, ref sy);

                        if ((sx < xf) || (sx > xt) || (sy < yf) || (sy > yt))
                        {
                            continue;
                        }

                        input[0] = sx;
                        input[1] = sy;

                        color = shading.CalculateColor(input);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                        to[(y * width) + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }

                // Returns here so the byte-surface cast below is not attempted for an int surface.
                return;
            }

            PdfByteRenderingSurface byteTemp = surface as PdfByteRenderingSurface;
            if (byteTemp != null)
            {
                byte[] to = byteTemp.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x;
                        double sy = y;

                        shadingMatrix.TransformPoint(ref sx, ref sy);

                        if ((sx < xf) || (sx > xt) || (sy < yf) || (sy > yt))
                        {
                            continue;
                        }

                        input[0] = sx;
                        input[1] = sy;

                        color = shading.CalculateColor(input);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                        // The byte offset of pixel (x, y) is (y * width + x) * 4; for example,
                        // with width 100, pixel (2, 1) starts at byte 408.
                        Buffer.BlockCopy(rgba, 0, to, ((y * width) + x) << 2, 4);
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Axial fill for a flat surface. The bitmap is held as Array so a single loop serves both
        /// int and byte bitmaps through Buffer.BlockCopy, with the palette byte layout chosen by
        /// bitmap type; if the surface is neither type, nothing is drawn.
        /// </summary>
        internal static void FormatReference(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double co0 = cosCoords.GetElementAsNumber(0); //x1
            double co1 = cosCoords.GetElementAsNumber(1); //y1
            double co2 = cosCoords.GetElementAsNumber(2); //x2
            double co3 = cosCoords.GetElementAsNumber(3); //y2

            double from = 0;
            double to = 1;

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    from = cosDomain.GetElementAsNumber(0);
                    to = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double xn = co2 - co0;
            double yn = co3 - co1;
            double ol = (xn * xn) + (yn * yn);

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);
            shadingMatrix.Invert();

            Array to1 = null;
            int x1 = 0;
            int x2 = 0;
            int x3 = 0;
            int x4 = 0;

            PdfIntRenderingSurface temp = surface as PdfIntRenderingSurface;

            // For an int bitmap the slots are blue, green, red, alpha; for a byte bitmap x3 = 0
            // takes red, x2 = 1 green, x1 = 2 blue and x4 = 3 alpha, giving R, G, B, A.
            if (temp != null)
            {
                to1 = temp.Bitmap;
                x4 = 3;
                x3 = 2;
                x2 = 1;
                x1 = 0;
            }
            else
            {
                PdfByteRenderingSurface tempBR = surface as PdfByteRenderingSurface;
                if (tempBR != null)
                {
                    x1 = 2;
                    x2 = 1;
                    x3 = 0;
                    x4 = 3;
                    to1 = tempBR.Bitmap;
                }
            }

            if (to1 != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] palette = new byte[PaletteSize * 4];
                byte[] rgb = new byte[3];

                for (int x = 0; x < PaletteSize; x++)
                {
                    input[0] = (to - @from) * x / 256.0 + @from;
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    palette[4 * x + x4] = (byte)alpha;
                    palette[4 * x + x3] = rgb[0];
                    palette[4 * x + x2] = rgb[1];
                    palette[4 * x + x1] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x;
                        double sy = y;

                        shadingMatrix.TransformPoint(ref sx, ref sy);

                        int c = (int)((((sx - co0) * xn) + ((sy - co1) * yn)) / ol * 255);

                        if (c < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            c = 0;
                        }
                        else if (c >= PaletteSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            c = 255;
                        }

                        // The destination offset is in bytes for both array types, so it lands on
                        // element y * width + x of an int bitmap or on that pixel's four bytes in
                        // a byte bitmap.
                        Buffer.BlockCopy(palette, c << 2, to1, ((y * width) + x) << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a flat surface, combining the radial solver of the strip overloads with
        /// the Array-based bitmap selection of the flat axial fill.
        /// </summary>
        internal static void UnregisterPartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double co0 = cosCoords.GetElementAsNumber(0); //x0 Center c
            double co1 = cosCoords.GetElementAsNumber(1); //y0
            double co2 = cosCoords.GetElementAsNumber(2); //r0
            double co3 = cosCoords.GetElementAsNumber(3); //x1 Center c
            double co4 = cosCoords.GetElementAsNumber(4); //y1
            double co5 = cosCoords.GetElementAsNumber(5); //r1

            double from = 0;
            double to = 1;

            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    from = cosDomain.GetElementAsNumber(0);
                    to = cosDomain.GetElementAsNumber(1);
                }
            }

            double cd = ((co0 - co3) * (co0 - co3)) + ((co1 - co4) * (co1 - co4)) - ((co2 - co5) * (co2 - co5));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);
            shadingMatrix.Invert();

            bool outside = false;

            if (co2 > co5)
            {
                if ((int)Math.Sqrt(((co0 - co3) * (co0 - co3)) + ((co1 - co4) * (co1 - co4))) < (co2 - co5))
                {
                    outside = true;
                }
            }

            Array to1 = null;
            int x1 = 0;
            int x2 = 0;
            int x3 = 0;
            int x4 = 0;

            // Bitmap selection and palette slots follow the flat axial fill: int bitmaps get blue,
            // green, red, alpha bytes and byte bitmaps R, G, B, A.
            PdfIntRenderingSurface temp = surface as PdfIntRenderingSurface;
            if (temp != null)
            {
                to1 = temp.Bitmap;
                x4 = 3;
                x3 = 2;
                x2 = 1;
                x1 = 0;
            }
            else
            {
                PdfByteRenderingSurface tempBR = surface as PdfByteRenderingSurface;
                if (tempBR != null)
                {
                    x1 = 2;
                    x2 = 1;
                    x3 = 0;
                    x4 = 3;
                    to1 = tempBR.Bitmap;
                }
            }

            if (to1 != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] palette = new byte[PaletteSize * 4];
                byte[] rgb = new byte[3];

                for (int x = 0; x < PaletteSize; x++)
                {
                    input[0] = (to - @from) * x / 256.0 + @from;
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    palette[4 * x + x4] = (byte)alpha;
                    palette[4 * x + x3] = rgb[0];
                    palette[4 * x + x2] = rgb[1];
                    palette[4 * x + x1] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x;
                        double sy = y;
                        shadingMatrix.TransformPoint(ref sx, ref sy);

                        double qb = -2.0 * (((sx - co0) * (co3 - co0)) + ((sy - co1) * (co4 - co1)) + (co2 * (co5 - co2)));
                        double qc = ((sx - co0) * (sx - co0)) + ((sy - co1) * (sy - co1)) - (co2 * co2);

                        double t;

                        // Root solving and selection match the strip overloads; the worked example
                        // there also applies here.
                        if (cd == 0)
                        {
                            t = -qc / qb;
                        }
                        else
                        {
                            double tmp = (qb * qb) - (4.0 * cd * qc);

                            if (tmp < 0)
                            {
                                continue;
                            }

                            double sqrtTmp = Math.Sqrt(tmp);

                            double t0, t1;

                            if (cd > 0)
                            {
                                t0 = (-qb - sqrtTmp) / (2.0 * cd);
                                t1 = (-qb + sqrtTmp) / (2.0 * cd);
                            }
                            else
                            {
                                t1 = (-qb - sqrtTmp) / (2.0 * cd);
                                t0 = (-qb + sqrtTmp) / (2.0 * cd);
                            }

                            if (outside)
                            {
                                if ((t0 >= 0) || shading.Extend[0])
                                {
                                    t = t0;
                                }
                                else
                                {
                                    t = t1;
                                }
                            }
                            else
                            {
                                if ((t1 <= 1) || shading.Extend[1])
                                {
                                    t = t1;
                                }
                                else
                                {
                                    t = t0;
                                }
                            }

                            if (co2 + (t * (co5 - co2)) < 0)
                            {
                                continue;
                            }
                        }

                        int c = (int)(t * 255);

                        if (c < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            c = 0;
                        }
                        else if (c >= PaletteSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            c = 255;
                        }

                        // Same flat byte offset as in the flat axial fill, so row y begins y *
                        // width pixels into the bitmap.
                        Buffer.BlockCopy(palette, c << 2, to1, ((y * width) + x) << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flagged mesh fill for a flat surface; the reading loop is the same as for strip surfaces
        /// and only the FillTriangle overload changes.
        /// </summary>
        internal static void RebuildXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            TeltanexLayout reader = new TeltanexLayout();

            if (!reader.GenerateDeployment(shading))
            {
                return;
            }

            DiskType[] triangle = new DiskType[]
            {
                new DiskType(),
                new DiskType(),
                new DiskType()
            };

            while (!reader.ViewVector)
            {
                DiskType vertex = new DiskType();
                int flag = reader.ToggleRegistry(vertex, matrix, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int x = 1; x < 3; x++)
                    {
                        reader.ToggleRegistry(triangle[x], matrix, conversionMode);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh fill for a flat surface, using the same two-row buffer and cell splitting
        /// as the strip overloads.
        /// </summary>
        internal static void RemoveContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int vpr = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if ((vpr < 2) || (vpr > (int.MaxValue >> 1)))
            {
                return;
            }

            TeltanexLayout reader = new TeltanexLayout();

            if (!reader.GenerateDeployment(shading))
            {
                return;
            }

            DiskType[] vertices = new DiskType[vpr << 1];

            for (int x = 0; x < vertices.Length; x++)
            {
                vertices[x] = new DiskType();
            }

            if (!reader.UnregisterEmulator(vertices, 0, vpr, matrix, conversionMode))
            {
                return;
            }

            int row = 0;
            int y;

            for (;;)
            {
                y = row * vpr;
                int l = (1 - row) * vpr;

                if (!reader.UnregisterEmulator(vertices, l, vpr, matrix, conversionMode))
                {
                    return;
                }

                DiskType[] triangle = new DiskType[3];
                
                for (int x = 1; x < vpr; x++)
                {
                    triangle[0] = vertices[y + x];
                    triangle[1] = vertices[l + x - 1];
                    triangle[2] = vertices[y + x - 1];

                    FillTriangle(surface, alpha, triangle);
                    
                    triangle[2] = vertices[l + x];

                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Triangle fill for a flat surface. The bitmap is selected as in the flat axial fill, and
        /// each pixel goes to byte offset (y * width + x) * 4 instead of into a separate row array.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, DiskType[] vertices)
        {
            double yTo = vertices[0].wrapperInitialized;
            double yFrom = vertices[0].wrapperInitialized;

            for (int x = 1; x < 3; x++)
            {
                if (yTo > vertices[x].wrapperInitialized)
                {
                    yTo = vertices[x].wrapperInitialized;
                }
                if (yFrom < vertices[x].wrapperInitialized)
                {
                    yFrom = vertices[x].wrapperInitialized;
                }
            }

            if (yTo == yFrom)
            {
                return;
            }

            int v = (int)Math.Floor(yTo);
            int v1 = (int)Math.Ceiling(yFrom);

            if (v < 0)
            {
                v = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] z1 = new double[3];
            double[] z2 = new double[3];
            double[] z3 = new double[3];
            double[] z4 = new double[3];

            Array to = null;
            int x2 = 0;
            int x3 = 0;
            int x4 = 0;
            int x1 = 0;

            // Slot layout follows the strip overloads: int bitmaps keep alpha in byte 3 and the
            // first colour in byte 2, while byte bitmaps take the first, second and third colour,
            // then alpha.
            PdfIntRenderingSurface temp = surface as PdfIntRenderingSurface;
            if (temp != null)
            {
                to = temp.Bitmap;
                x1 = 3;
                x2 = 2;
                x3 = 1;
                x4 = 0;
            }
            else
            {
                PdfByteRenderingSurface tempBR = surface as PdfByteRenderingSurface;
                if (tempBR != null)
                {
                    x2 = 0;
                    x3 = 1;
                    x4 = 2;
                    x1 = 3;
                    to = tempBR.Bitmap;
                }
            }

            // Alpha is set once; only the three colour bytes are rewritten for each pixel.
            pixel[x1] = (byte)alpha;

            if (v1 >= height)
            {
                v1 = height - 1;
            }

            for (int y = v; y <= v1; y++)
            {
                int z = 0;

                for (int x = 0; x < 3; x++)
                {
                    DiskType start = vertices[x];
                    DiskType end = vertices[(x + 1) % 3];

                    double edgeX;

                    if (IntersectEdge(y, start.previousMessage, start.wrapperInitialized, end.previousMessage, end.wrapperInitialized, out edgeX))
                    {
                        z2[z] = start.fontCollection + ((end.fontCollection - start.fontCollection) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z3[z] = start.handlerDisposed + ((end.handlerDisposed - start.handlerDisposed) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z4[z] = start.windowCollection + ((end.windowCollection - start.windowCollection) * (y - start.wrapperInitialized) / (end.wrapperInitialized - start.wrapperInitialized));
                        z1[z] = edgeX;
                        z++;
                    }
                }

                if (z == 2)
                {
                    int offsetY;
                    int offsetH;
                    int i0;
                    int i1;

                    if (z1[0] < z1[1])
                    {
                        offsetY = (int)Math.Floor(z1[0]);
                        offsetH = (int)Math.Ceiling(z1[1]);
                        i0 = 0;
                        i1 = 1;
                    }
                    else
                    {
                        offsetY = (int)Math.Floor(z1[1]);
                        offsetH = (int)Math.Ceiling(z1[0]);
                        i0 = 1;
                        i1 = 0;
                    }

                    int xf2 = offsetY;
                    int xt1 = offsetH;

                    if (xf2 < 0)
                    {
                        xf2 = 0;
                    }

                    if (xt1 > width)
                    {
                        xt1 = width;
                    }

                    double d2 = (z2[i1] - z2[i0]) / (offsetH - offsetY);
                    double d3 = (z3[i1] - z3[i0]) / (offsetH - offsetY);
                    double d4 = (z4[i1] - z4[i0]) / (offsetH - offsetY);

                    double c1 = z2[i0] + ((xf2 - offsetY) * d2);
                    double c2 = z3[i0] + ((xf2 - offsetY) * d3);
                    double c3 = z4[i0] + ((xf2 - offsetY) * d4);

                    // As in the strip overloads, each colour is stepped before the write, and the
                    // span is already clipped to the surface width.
                    for (int x = xf2; x < xt1; x++)
                    {
                        c1 += d2;
                        c2 += d3;
                        c3 += d4;

                        pixel[x2] = (byte)((c1 * 255) + 0.5);
                        pixel[x3] = (byte)((c2 * 255) + 0.5);
                        pixel[x4] = (byte)((c3 * 255) + 0.5);

                        // Row y starts y * width pixels into the flat bitmap, and the shift by 2
                        // turns the pixel index into a byte offset for both array types.
                        Buffer.BlockCopy(pixel, 0, to, ((y * width) + x) << 2, 4);
                    }
                }
            }
        }

        #endregion
    }
}
