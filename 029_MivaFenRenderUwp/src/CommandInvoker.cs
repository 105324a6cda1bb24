/*
 * Draws PDF shadings straight into pixel buffers. Each filler has three overloads: a strip surface
 * with int rows, a strip surface with byte rows, and a flat PdfRenderingSurface whose concrete int
 * or byte type is tested at run time. Every filler visits device pixels and maps each one back
 * through an inverted matrix into shading space. The per-point filler evaluates the shading at
 * every pixel, while the axial and radial fillers first build a 256-entry colour table over the
 * Domain and then look up a parameter t scaled by 255. The mesh fillers read vertices from a
 * SelectionTree and pass each triangle to FillTriangle, which walks rows, finds edge crossings
 * with IntersectEdge and blends colour first along the edges and then across each span.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no instance state. Every method is static and works only on its arguments and locals,
    /// so the fillers can be called in any order and on any surface.
    /// </summary>
    internal class CommandInvoker
    {
        /// <summary>
        /// Entry count of the colour tables built by the axial and radial fillers, which is why
        /// those tables are 1024 bytes (256 entries of four bytes). A lookup index at or above this
        /// value counts as lying past the end of the gradient.
        /// </summary>
        internal const int nameMap = 256;

        public CommandInvoker() { }

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own space. It
        /// inverts the device transform, inverts the shading's Matrix entry, and combines the two.
        /// Only the per-point filler uses it; the axial and radial fillers invert transform alone.
        /// </summary>
        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var shadingMatrix = new PdfMatrix();

            // Matrix is read as six numbers in the order the matrix constructor takes them. When
            // the entry is missing or is not an array, the default-constructed matrix from the
            // line above is used.
            if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            var inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();

            // After this product, one TransformPoint call per pixel undoes both the page transform
            // and the shading Matrix. Any change to the operand order or to the flag changes which
            // space the Domain test sees.
            inverse.Multiply(inverseShading, true);

            return inverse;
        }

        /// <summary>
        /// Finds where scanline y crosses the edge from (x0,y0) to (x1,y1), the lower end
        /// included and the higher one left out. Horizontal edges never count as a hit. For
        /// example, the edge from (0,0) to (10,10) at y = 4 gives x = 4.
        /// </summary>
        static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }

            // Because the range is half-open, a vertex shared by two edges is counted once for a
            // scanline through it. The one exception is a top or bottom vertex, which gives two
            // hits at the same x, or none. FillTriangle relies on this to see exactly two
            // crossings per row.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (y < y1 || y >= y0)
                {
                    return false;
                }
            }

            // The division cannot be by zero here, since equal y values were rejected above. The
            // result may fall outside the bitmap; callers clamp it.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);

            return true;
        }

        /// <summary>
        /// Fills every pixel of a strip surface with int rows by evaluating the shading at that
        /// pixel's shading-space point, as a PDF function-based shading with a four-number Domain.
        /// Pixels whose point falls outside the Domain rectangle keep their old value, so the
        /// shading never paints beyond that area.
        /// </summary>
        internal static void CleanSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int options)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            // Domain gives four numbers: xmin, xmax, ymin and ymax, [0 1 0 1] when it is missing.
            // With fewer nothing is drawn.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // One two-element buffer is refilled for each pixel and handed to CalculateColor as
            // the (u, v) input point.
            double[] point = new double[2];
            double[] rgb;

            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The integer pixel position itself, its top-left corner rather than its
                    // centre, is what gets mapped into shading space.
                    double u = x;
                    double v = y;

                    inverse.TransformPoint(ref u, ref v);

                    // Example: with the default Domain [0 1 0 1], a pixel that maps to (1.2, 0.5)
                    // is skipped, while one that maps to (0.3, 0.9) is coloured. Both bounds are
                    // inclusive.
                    if (u < xmin || u > xmax || v < ymin || v > ymax)
                    {
                        continue;
                    }

                    point[0] = u;
                    point[1] = v;
                    rgb = shading.CalculateColor(point);

                    // Only the first three bytes of pixel are read back, as red, green and blue.
                    // The next line packs them, so alpha here comes from the argument and not from
                    // pixel[3].
                    shading.ColorSpace.ConvertToRgb(rgb, 0, pixel, 0, options);
                    // Packs the pixel as an ARGB integer. For example, alpha 255 with red 0x10,
                    // green 0x20 and blue 0x30 gives the bit pattern 0xFF102030.
                    bitmap[y][x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                }
            }
        }

        /// <summary>
        /// Same per-point fill as the int-row overload, for strips whose rows are byte arrays
        /// holding four bytes per pixel.
        /// </summary>
        internal static void CleanSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int options)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] rgb;

            byte[] pixel = new byte[4];
            // pixel[3] is set once, before the loop. It rides along into the fourth byte of every
            // copied pixel, so each written pixel ends up as red, green, blue, alpha.
            pixel[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double u = x;
                    double v = y;

                    inverse.TransformPoint(ref u, ref v);

                    if (u < xmin || u > xmax || v < ymin || v > ymax)
                    {
                        continue;
                    }

                    point[0] = u;
                    point[1] = v;
                    rgb = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(rgb, 0, pixel, 0, options);
                    // BlockCopy offsets count bytes, so 4 * x is the first byte of pixel x within
                    // row y.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], (4 * x), 4);
                }
            }
        }

        /// <summary>
        /// Fills an int-row strip surface with an axial gradient. Coords holds the start point (x0,
        /// y0) and the end point (x1, y1); each pixel is projected onto that line and the
        /// projection picks one of 256 precomputed colours. Extend decides whether pixels before
        /// the start or past the end take the end colours or are left untouched.
        /// </summary>
        internal static void CheckNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int options)
        {
            // Fewer than four Coords numbers, or no array at all, draws nothing.
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain gives the function input at the start and end of the axis. When it is missing
            // or has fewer than two numbers, [0 1] is used.
            double d0 = 0, d1 = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            // D is the squared length of the axis, used to normalise the projection so that the
            // start point gives 0 and the end point gives 1. For example, the axis from (0,0) to
            // (100,0) gives D = 10000.
            double D = dx * dx + dy * dy;

            // Only the device transform is inverted here, so the projection below works in the
            // coordinate space of transform's input.
            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte positions inside one int pixel. Writing blue, green, red, alpha into
            // consecutive bytes gives the integer 0xAARRGGBB on a little-endian machine, matching
            // the packing used by the per-point filler.
            const int alphaIndex = 3;
            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;

            double[] domainValue = new double[1];

            double[] rgb;
            byte[] colorData = new byte[1024];
            byte[] color = new byte[3];

            // Samples the shading at 256 evenly spaced Domain values. For d0 = 0 and d1 = 1, entry
            // 0 uses 0, entry 128 uses 0.5 and entry 255 uses 255/256. Every entry is stored with
            // the caller's alpha.
            for (int index = 0; index < CommandInvoker.nameMap; index++)
            {
                domainValue[0] = (d1 - d0) * index / 256 + d0;
                rgb = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, options);
                colorData[4 * index + alphaIndex] = (byte)alpha;
                colorData[4 * index + redIndex] = color[0];
                colorData[4 * index + greenIndex] = color[1];
                colorData[4 * index + blueIndex] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double u = x;
                    double v = y;

                    inverse.TransformPoint(ref u, ref v);

                    // Projects the shading-space point onto the axis and scales it by 255. With
                    // the axis (0,0) to (100,0), the point (50, 7) gives 5000 / 10000 * 255 =
                    // 127.5, truncated to 127, and the point (100, 0) gives 255.
                    int colorIndex = (int)(((u - x0) * dx + (v - y0) * dy) / D * 255);

                    // The int cast truncates toward zero, so a projection between -1 and 0 (for
                    // example -0.5) still lands on index 0. Only values of -1 or less reach this
                    // branch, where Extend[0] either clamps them to the first colour or skips the
                    // pixel.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        colorIndex = 0;
                    }
                    else
                    {
                        // Index 256 or more lies past the end point, for example u = 101 on the
                        // axis above gives 257. Extend[1] clamps it to the last entry; otherwise
                        // the pixel is left as it was.
                        if (colorIndex >= CommandInvoker.nameMap)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            colorIndex = 255;
                        }
                    }

                    // Copies the four bytes of the chosen table entry. Since the row is an int
                    // array, byte offset 4 * x is element x.
                    Buffer.BlockCopy(colorData, colorIndex * 4, bitmap[y], 4 * x, 4);
                }
            }
        }

        /// <summary>
        /// Axial gradient fill for byte-row strips. It works exactly like the int-row overload
        /// except for the byte order of each table entry.
        /// </summary>
        internal static void CheckNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int options)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0, d1 = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double D = dx * dx + dy * dy;

            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Byte rows hold red, green, blue, alpha in that order, so the table is laid out to
            // match and can be copied straight across.
            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] domainValue = new double[1];

            double[] rgb;
            byte[] colorData = new byte[1024];
            byte[] color = new byte[3];

            // Builds the same 256-entry table as the int-row overload, over the same Domain
            // values.
            for (int index = 0; index < CommandInvoker.nameMap; index++)
            {
                domainValue[0] = (d1 - d0) * index / 256 + d0;
                rgb = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, options);
                colorData[4 * index + alphaIndex] = (byte)alpha;
                colorData[4 * index + redIndex] = color[0];
                colorData[4 * index + greenIndex] = color[1];
                colorData[4 * index + blueIndex] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double u = x;
                    double v = y;

                    inverse.TransformPoint(ref u, ref v);

                    // Same projection as the int-row overload: 0 at (x0, y0), 255 at (x1, y1), and
                    // values outside 0 to 255 beyond the axis ends.
                    int colorIndex = (int)(((u - x0) * dx + (v - y0) * dy) / D * 255);

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        colorIndex = 0;
                    }
                    else
                    {
                        if (colorIndex >= CommandInvoker.nameMap)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            colorIndex = 255;
                        }
                    }

                    // Row y receives four bytes at byte offset 4 * x, one whole pixel.
                    Buffer.BlockCopy(colorData, colorIndex * 4, bitmap[y], 4 * x, 4);
                }
            }
        }

        /// <summary>
        /// Fills an int-row strip surface with a radial gradient between the start circle (x0, y0,
        /// r0) and the end circle (x1, y1, r1). For each pixel it solves for the parameter t of the
        /// circle, blended between the two, that passes through the pixel. It then looks up the
        /// colour for t in a 256-entry table, with Extend governing t below 0 or above 1.
        /// </summary>
        internal static void JoinComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int options)
        {
            // Six Coords numbers are needed. Shorter or missing arrays draw nothing.
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double d0 = 0, d1 = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            // Coefficient of t squared in the circle equation. It is the squared distance between
            // the centres minus the squared difference of the radii. For centres (0,0) and (0,0)
            // with radii 0 and 100 it is -10000.
            double dr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Set only when the end circle lies wholly inside the start circle (centre distance
            // below r0 - r1).
            bool innerCircle = false;
            if (r0 > r1)
            {
                // Example: a start circle of radius 100 at (0,0) and an end circle of radius 10 at
                // (20,0) give a distance of 20, which is below 90, so innerCircle is set.
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    innerCircle = true;
                }
            }

            // Same little-endian ARGB byte placement as the int-row axial filler.
            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;
            const int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] domainValue = new double[1];

            double[] rgb;
            byte[] colorData = new byte[1024];
            byte[] color = new byte[3];

            // Table of 256 colours over the Domain, built the same way as in the axial filler.
            // Entry k uses d0 + (d1 - d0) * k / 256.
            for (int count = 0; count < CommandInvoker.nameMap; count++)
            {
                domainValue[0] = (d1 - d0) * count / 256 + d0;
                rgb = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, options);
                colorData[4 * count + alphaIndex] = (byte)alpha;
                colorData[4 * count + redIndex] = color[0];
                colorData[4 * count + greenIndex] = color[1];
                colorData[4 * count + blueIndex] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double u = x;
                    double v = y;

                    inverse.TransformPoint(ref u, ref v);

                    // Setting the squared distance from the point to the circle centre equal to
                    // the squared radius at t gives dr·t² + B·t + C = 0. B and C hold the other
                    // two coefficients for this pixel.
                    double B = -2 * ((u - x0) * (x1 - x0) + (v - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (u - x0) * (u - x0) + (v - y0) * (v - y0) - r0 * r0;

                    double t;
                    int colorIndex;

                    // With dr equal to zero the equation is linear, so its single root is taken
                    // directly. This path skips the radius check done in the other branch.
                    if (dr == 0)
                    {
                        t = -C / B;
                    }
                    else
                    {
                        // A is the discriminant. A negative value means no circle in the family
                        // passes through this pixel, so it is left unpainted.
                        double A = B * B - 4 * dr * C;

                        if (A < 0)
                        {
                            continue;
                        }

                        double Asq = Math.Sqrt(A);

                        double t1;
                        double t2;

                        // The roots are assigned so that t1 is the smaller one whatever the sign
                        // of dr. Dividing by a negative 2·dr reverses the order, hence the swap.
                        // In the concentric example (radii 0 and 100) at point (50,0), B = 0 and C
                        // = 2500, giving t1 = -0.5 and t2 = 0.5.
                        if (dr > 0)
                        {
                            t1 = (-B - Asq) / (2 * dr);
                            t2 = (-B + Asq) / (2 * dr);
                        }
                        else
                        {
                            t2 = (-B - Asq) / (2 * dr);
                            t1 = (-B + Asq) / (2 * dr);
                        }

                        // When the end circle sits inside the start circle, the smaller root is
                        // preferred unless it is below 0 and Extend[0] is off. Otherwise the
                        // larger root is preferred unless it is above 1 and Extend[1] is off. In
                        // the example above, t2 = 0.5 is kept.
                        if (innerCircle)
                        {
                            t = (t1 < 0) && !shading.Extend[0] ? t2 : t1;
                        }
                        else
                        {
                            t = (t2 > 1) && !shading.Extend[1] ? t1 : t2;
                        }

                        // A root whose blended radius is negative does not describe a real circle,
                        // so the pixel is skipped. With t = 0.5 and radii 0 and 100 the radius is
                        // 50, so the pixel is painted.
                        if ((r0 + t * (r1 - r0)) < 0)
                        {
                            continue;
                        }
                    }

                    // Scales t to a table index, so t = 0.5 gives 127. As in the axial filler, the
                    // cast truncates toward zero.
                    colorIndex = (int)(t * 255);

                    // Negative indexes lie before the start circle: Extend[0] clamps them to the
                    // first colour, otherwise the pixel is skipped.
                    if (colorIndex < 0)
                    {
                        if (shading.Extend[0])
                        {
                            colorIndex = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Indexes of 256 or more lie past the end circle and are clamped or
                        // skipped according to Extend[1].
                        if (colorIndex >= CommandInvoker.nameMap)
                        {
                            if (shading.Extend[1])
                            {
                                colorIndex = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    // Writes the chosen entry as element x of row y.
                    Buffer.BlockCopy(colorData, colorIndex * 4, bitmap[y], 4 * x, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient fill for byte-row strips. It is the same root finding and lookup as the
        /// int-row overload, with red, green, blue, alpha byte order.
        /// </summary>
        internal static void JoinComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int options)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double d0 = 0, d1 = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            // Same t-squared coefficient as in the int-row overload. A value of zero switches each
            // pixel to the linear solution.
            double dr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Set only when the end circle lies wholly inside the start circle. It decides which
            // root each pixel prefers.
            bool innerCircle = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    innerCircle = true;
                }
            }

            // Byte rows take red, green, blue, alpha, so the table is built in that order.
            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] domainValue = new double[1];

            double[] rgb;
            byte[] colorData = new byte[1024];
            byte[] color = new byte[3];

            for (int count = 0; count < CommandInvoker.nameMap; count++)
            {
                domainValue[0] = (d1 - d0) * count / 256 + d0;
                rgb = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, options);
                colorData[4 * count + alphaIndex] = (byte)alpha;
                colorData[4 * count + redIndex] = color[0];
                colorData[4 * count + greenIndex] = color[1];
                colorData[4 * count + blueIndex] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double u = x;
                    double v = y;

                    inverse.TransformPoint(ref u, ref v);

                    // Coefficients B and C of dr·t² + B·t + C = 0 for this pixel, as in the
                    // int-row overload.
                    double B = -2 * ((u - x0) * (x1 - x0) + (v - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (u - x0) * (u - x0) + (v - y0) * (v - y0) - r0 * r0;

                    double t;
                    int colorIndex;

                    if (dr == 0)
                    {
                        t = -C / B;
                    }
                    else
                    {
                        double A = B * B - 4 * dr * C;

                        if (A < 0)
                        {
                            continue;
                        }

                        double Asq = Math.Sqrt(A);

                        double t1;
                        double t2;

                        // Orders the roots so that t1 is not larger than t2 for either sign of dr.
                        if (dr > 0)
                        {
                            t1 = (-B - Asq) / (2 * dr);
                            t2 = (-B + Asq) / (2 * dr);
                        }
                        else
                        {
                            t2 = (-B - Asq) / (2 * dr);
                            t1 = (-B + Asq) / (2 * dr);
                        }

                        // Root choice follows the same Extend rules as the int-row overload.
                        if (innerCircle)
                        {
                            t = (t1 < 0) && !shading.Extend[0] ? t2 : t1;
                        }
                        else
                        {
                            t = (t2 > 1) && !shading.Extend[1] ? t1 : t2;
                        }

                        if ((r0 + t * (r1 - r0)) < 0)
                        {
                            continue;
                        }
                    }

                    // Index 0 to 255 for t from 0 to about 1; values outside go through the Extend
                    // clamps below.
                    colorIndex = (int)(t * 255);

                    if (colorIndex < 0)
                    {
                        if (shading.Extend[0])
                        {
                            colorIndex = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (colorIndex >= CommandInvoker.nameMap)
                        {
                            if (shading.Extend[1])
                            {
                                colorIndex = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    // Copies four table bytes to pixel x of row y.
                    Buffer.BlockCopy(colorData, colorIndex * 4, bitmap[y], 4 * x, 4);
                }
            }
        }

        /// <summary>
        /// Fills an int-row strip surface from a triangle mesh whose vertices are read one at a
        /// time from a SelectionTree. Each vertex comes with a flag. A flag of 0 starts a new
        /// triangle from it and the next two vertices; a flag of 1 or any other value forms a
        /// triangle with the new vertex and two vertices of the previous triangle. Every triangle
        /// formed is filled at once with FillTriangle.
        /// </summary>
        internal static void RebuildResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int options)
        {
            var tree = new SelectionTree();

            // When the tree cannot be set up from the shading, nothing is drawn.
            if (!tree.CopyStream(shading))
            {
                return;
            }

            // Holds the current triangle. The three starting objects are the ones filled in place
            // when a flag 0 vertex arrives.
            var triangle = new[] { new SolutionContext(), new SolutionContext(), new SolutionContext() };

            // The loop runs until the tree's PrintDrive property turns true; each pass consumes
            // one flagged vertex.
            while (!tree.PrintDrive)
            {
                var vertex = new SolutionContext();

                int flag = tree.EditSelection(vertex, transform, options);

                // A flag of 0 begins a fresh triangle. The next two vertices are read into the
                // slots 1 and 2 objects in place, and their flags are not examined.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        tree.EditSelection(triangle[i], transform, options);
                    }
                }
                else
                {
                    // A flag of 1 keeps the previous triangle's second and third vertices, so the
                    // new triangle shares the edge between them.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    // For any flag other than 0 or 1, the first vertex stays, so the new triangle
                    // shares the edge from the old first vertex to the old third. In both cases
                    // the newest vertex becomes the third.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Every pass fills exactly one triangle. This includes the first pass, whatever
                // flag the first vertex carries.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Triangle mesh fill for byte-row strips. It uses the same vertex and flag handling as the
        /// int-row overload, with the byte-row FillTriangle.
        /// </summary>
        internal static void RebuildResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int options)
        {
            var tree = new SelectionTree();

            if (!tree.CopyStream(shading))
            {
                return;
            }

            var triangle = new[] { new SolutionContext(), new SolutionContext(), new SolutionContext() };

            while (!tree.PrintDrive)
            {
                var vertex = new SolutionContext();

                int flag = tree.EditSelection(vertex, transform, options);

                // Flag 0 refills all three slots, starting from the vertex just read.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                        tree.EditSelection(triangle[i], transform, options);
                }
                else
                {
                    // Flag 1 reuses the old second and third vertices; any other flag reuses the
                    // old first and third.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Draws the triangle formed by this vertex.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Fills an int-row strip surface from a lattice mesh. The tree delivers whole rows of
        /// VerticesPerRow vertices, and each pair of adjacent rows is split into quads, each drawn
        /// as two triangles. Only two rows are held at a time, in the two halves of one array.
        /// </summary>
        internal static void ReplaceAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int options)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a cell. The upper bound keeps
            // verticesPerRow * 2 within int range. A missing entry reads as 0 and draws nothing.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var tree = new SelectionTree();

            if (!tree.CopyStream(shading))
            {
                return;
            }

            // First half is one row, second half the other. The halves swap roles after each row
            // pair instead of copying vertices.
            var vertices = new SolutionContext[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new SolutionContext();
            }

            // The first fill loads the first half. Any failure before the loop draws nothing.
            if (!tree.ShowStub(vertices, 0, verticesPerRow, transform, options))
            {
                return;
            }

            int row = 0;

            while (true)
            {
                // row flips between 0 and 1, so currentRow and nextRow are the starts of the two
                // halves. With 3 vertices per row they are 0 and 3, then 3 and 0.
                int currentRow = row * verticesPerRow;
                int nextRow = (1 - row) * verticesPerRow;

                // The lattice ends when the tree can no longer supply a full row; this is the only
                // way out of the loop.
                if (!tree.ShowStub(vertices, nextRow, verticesPerRow, transform, options))
                {
                    return;
                }

                var triangle = new SolutionContext[3];

                // Each step draws the quad between columns i - 1 and i. With 3 vertices per row,
                // halves 0..2 and 3..5, the first pass draws (1,3,0), (1,3,4), (2,4,1) and
                // (2,4,5).
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];

                    FillTriangle(surface, alpha, triangle);
                    // The second triangle shares the first two vertices and replaces the third
                    // with the next-row vertex at column i, covering the other half of the quad.
                    triangle[2] = vertices[nextRow + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // The row just read becomes the current row, and the next read overwrites the
                // older half.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Lattice mesh fill for byte-row strips, with the same row pairing and triangle split as
        /// the int-row overload.
        /// </summary>
        internal static void ReplaceAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int options)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var tree = new SelectionTree();

            if (!tree.CopyStream(shading))
            {
                return;
            }

            var vertices = new SolutionContext[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new SolutionContext();
            }

            // Loads the first row into the first half. If that fails, nothing is drawn.
            if (!tree.ShowStub(vertices, 0, verticesPerRow, transform, options))
            {
                return;
            }

            int row = 0;

            while (true)
            {
                int currentRow = row * verticesPerRow;
                int nextRow = (1 - row) * verticesPerRow;

                if (!tree.ShowStub(vertices, nextRow, verticesPerRow, transform, options))
                {
                    return;
                }

                var triangle = new SolutionContext[3];

                // Draws two triangles for every cell between the current and the next row.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];

                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // Swaps halves so the newest row becomes the current one.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Fills one triangle on an int-row strip surface with colours blended between its
        /// vertices. A vertex's nameMap and currentHandler act as x and y. Its containerInstance,
        /// pathMap and handlerList act as red, green and blue on a 0 to 1 scale, since they are
        /// multiplied by 255 when written. For each row it blends colour along the two crossed
        /// edges, then steps across the span between them.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, SolutionContext[] triangle)
        {
            // The vertical extent comes from the three vertices' y values, currentHandler.
            double minY = triangle[0].currentHandler;
            double maxY = triangle[0].currentHandler;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].currentHandler)
                {
                    minY = triangle[i].currentHandler;
                }

                if (maxY < triangle[i].currentHandler)
                {
                    maxY = triangle[i].currentHandler;
                }
            }

            // A triangle with all vertices on one row has no area, so nothing is drawn.
            if (minY == maxY)
            {
                return;
            }

            // Rows from the floor of the lowest y to the ceiling of the highest. For example, y
            // values 1.2, 4.0 and 6.7 give rows 1 through 7, before clamping.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            if (startY < 0)
            {
                startY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];
            // Three slots, one for each edge. Only rows with exactly two hits are filled.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int startX, endX, count;
            double redStep, greenStep, blueStep, red, green, blue;

            // Same little-endian ARGB byte placement as the table-based fillers. Alpha is fixed
            // for the whole triangle.
            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;
            const int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            // Rows past the bottom are clamped here and rows above the top were clamped earlier,
            // so every scanY indexes a real row.
            if (endY >= height)
            {
                endY = height - 1;
            }

            for (int scanY = startY; scanY <= endY; scanY++)
            {
                count = 0;

                // Edges run 0→1, 1→2 and 2→0. Each crossing is stored in the next free slot, so
                // edgeX, edgeRed, edgeGreen and edgeBlue stay index-aligned.
                for (int edge = 0; edge < 3; edge++)
                {
                    SolutionContext from = triangle[edge];
                    SolutionContext to = triangle[(edge + 1) % 3];

                    if (IntersectEdge(scanY, from.nameMap, from.currentHandler, to.nameMap, to.currentHandler, ref edgeX[count]))
                    {
                        // Blends each channel by how far the row lies between the edge's end y
                        // values. For example, red 0 at y = 0 and red 1 at y = 10 give red 0.4 on
                        // row 4. The divisor is not zero because IntersectEdge rejects horizontal
                        // edges.
                        edgeRed[count] = from.containerInstance + (to.containerInstance - from.containerInstance) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);
                        edgeGreen[count] = from.pathMap + (to.pathMap - from.pathMap) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);
                        edgeBlue[count] = from.handlerList + (to.handlerList - from.handlerList) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);

                        count++;
                    }
                }

                int leftX, rightX, left, right;

                // Only a row with exactly two crossings is filled; rows with any other count are
                // left as they are.
                if (count == 2)
                {
                    // Orders the two crossings left to right. The span is widened outward to whole
                    // pixels, and left and right record which slot holds each end's colour.
                    if (edgeX[0] < edgeX[1])
                    {
                        leftX = (int)Math.Floor(edgeX[0]);
                        rightX = (int)Math.Ceiling(edgeX[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(edgeX[1]);
                        rightX = (int)Math.Ceiling(edgeX[0]);
                        left = 1;
                        right = 0;
                    }

                    startX = leftX;
                    endX = rightX;

                    // The span is clipped to the row, with endX exclusive, so a span entirely off
                    // either side writes nothing.
                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Colour change per pixel across the unclipped span. For crossings at 2.3 and
                    // 7.6 the span runs from 2 to 8, so red going from 0.2 to 0.8 steps by 0.1.
                    redStep = (edgeRed[right] - edgeRed[left]) / (rightX - leftX);
                    greenStep = (edgeGreen[right] - edgeGreen[left]) / (rightX - leftX);
                    blueStep = (edgeBlue[right] - edgeBlue[left]) / (rightX - leftX);

                    // Starts the channels at the value for startX. When the left end was clipped
                    // to 0, this jumps ahead by the number of clipped pixels so the gradient stays
                    // in place.
                    red = edgeRed[left] + (startX - leftX) * redStep;
                    green = edgeGreen[left] + (startX - leftX) * greenStep;
                    blue = edgeBlue[left] + (startX - leftX) * blueStep;

                    // Each channel is advanced before it is written, so pixel scanX receives the
                    // left value plus (scanX - leftX + 1) steps. In the example above, pixel 2
                    // gets red 0.3.
                    for (int scanX = startX; scanX < endX; scanX++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Converts 0 to 1 to a byte with rounding to nearest. For example, 0.3 *
                        // 255 + 0.5 = 77 after truncation.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // Byte offset scanX * 4 addresses int element scanX in row scanY.
                        Buffer.BlockCopy(pixel, 0, bitmap[scanY], (scanX * 4), 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle fill for byte-row strips. It uses the same scan, edge blending and span
        /// stepping as the int-row overload, writing red, green, blue, alpha bytes.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, SolutionContext[] triangle)
        {
            double minY = triangle[0].currentHandler;
            double maxY = triangle[0].currentHandler;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].currentHandler)
                {
                    minY = triangle[i].currentHandler;
                }

                if (maxY < triangle[i].currentHandler)
                {
                    maxY = triangle[i].currentHandler;
                }
            }

            // Flat triangles are skipped, since no row would have two crossings.
            if (minY == maxY)
            {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            if (startY < 0)
            {
                startY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int startX, endX, count;
            double redStep, greenStep, blueStep, red, green, blue;

            // Byte-row pixel order is red, green, blue, alpha.
            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height)
            {
                endY = height - 1;
            }

            for (int scanY = startY; scanY <= endY; scanY++)
            {
                count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    SolutionContext from = triangle[edge];
                    SolutionContext to = triangle[(edge + 1) % 3];

                    // Records where this row crosses the edge, if it does, along with the edge's
                    // blended colour at that row.
                    if (IntersectEdge(scanY, from.nameMap, from.currentHandler, to.nameMap, to.currentHandler, ref edgeX[count]))
                    {
                        edgeRed[count] = from.containerInstance + (to.containerInstance - from.containerInstance) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);
                        edgeGreen[count] = from.pathMap + (to.pathMap - from.pathMap) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);
                        edgeBlue[count] = from.handlerList + (to.handlerList - from.handlerList) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);

                        count++;
                    }
                }

                int leftX, rightX, left, right;

                // Rows through a single vertex or past the triangle give fewer than two crossings
                // and are skipped.
                if (count == 2)
                {
                    if (edgeX[0] < edgeX[1])
                    {
                        leftX = (int)Math.Floor(edgeX[0]);
                        rightX = (int)Math.Ceiling(edgeX[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(edgeX[1]);
                        rightX = (int)Math.Ceiling(edgeX[0]);
                        left = 1;
                        right = 0;
                    }

                    startX = leftX;
                    endX = rightX;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Per-pixel colour step over the whole span, computed before clipping.
                    redStep = (edgeRed[right] - edgeRed[left]) / (rightX - leftX);
                    greenStep = (edgeGreen[right] - edgeGreen[left]) / (rightX - leftX);
                    blueStep = (edgeBlue[right] - edgeBlue[left]) / (rightX - leftX);

                    red = edgeRed[left] + (startX - leftX) * redStep;
                    green = edgeGreen[left] + (startX - leftX) * greenStep;
                    blue = edgeBlue[left] + (startX - leftX) * blueStep;

                    // Writes the span one pixel at a time, from startX up to but not including
                    // endX.
                    for (int scanX = startX; scanX < endX; scanX++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // Each pixel is four bytes starting at byte 4 * scanX of the row.
                        Buffer.BlockCopy(pixel, 0, bitmap[scanY], (scanX * 4), 4);
                    }
                }
            }
        }

        /// <summary>
        /// Per-point shading fill for a flat surface, whose pixels sit row after row in one array.
        /// An int surface receives packed ARGB integers and a byte surface receives red, green,
        /// blue, alpha bytes. A surface of any other type is left untouched.
        /// </summary>
        internal static void CleanSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int options)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] rgb;

            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;

            // The concrete surface type decides the layout. The matrix and Domain work above is
            // shared by both branches.
            if (surface is PdfIntRenderingSurface intRenderingSurface)
            {
                int[] bitmap = intRenderingSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double u = x;
                        double v = y;

                        inverse.TransformPoint(ref u, ref v);

                        // Inclusive Domain rectangle test, the same as in the strip overloads.
                        // Points outside leave the pixel unchanged.
                        if (u < xmin || u > xmax || v < ymin || v > ymax)
                        {
                            continue;
                        }

                        point[0] = u;
                        point[1] = v;
                        rgb = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(rgb, 0, pixel, 0, options);
                        // Row y starts at element y * width, so with width 100 the pixel (3, 2) is
                        // element 203.
                        bitmap[(y * width) + x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                    }
                }
            }
            else
            {
                // The byte branch repeats the same walk and evaluation, only the write differs.
                if (surface is PdfByteRenderingSurface byteRenderingSurface)
                {
                    byte[] bitmap = byteRenderingSurface.Bitmap;

                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double u = x;
                            double v = y;

                            inverse.TransformPoint(ref u, ref v);

                            if (u < xmin || u > xmax || v < ymin || v > ymax)
                            {
                                continue;
                            }

                            point[0] = u;
                            point[1] = v;
                            rgb = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(rgb, 0, pixel, 0, options);
                            // Shifting left by 2 multiplies by 4 bytes per pixel: pixel (3, 2) at
                            // width 100 starts at byte 812.
                            Buffer.BlockCopy(pixel, 0, bitmap, ((y * width) + x) << 2, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient fill for a flat surface. The surface type picks both the array and the
        /// byte order of the colour table; the projection and Extend handling match the strip
        /// overloads.
        /// </summary>
        internal static void CheckNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int options)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0, d1 = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // Axis direction and its squared length D normalise each pixel's projection to 0 at
            // (x0, y0) and 255 at (x1, y1).
            double dx = x1 - x0;
            double dy = y1 - y0;

            double D = dx * dx + dy * dy;

            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Held as Array so one Buffer.BlockCopy call serves both int and byte bitmaps, since
            // BlockCopy offsets are counted in bytes either way.
            Array bitmap = null;
            int colorIdx0 = 0;
            int colorIdx1 = 0;
            int colorIdx2 = 0;
            int colorIdx3 = 0;

            // For int surfaces the table slots follow little-endian ARGB: red at 2, green at 1,
            // blue at 0 and alpha at 3.
            if (surface is PdfIntRenderingSurface intRenderingSurface)
            {
                bitmap = intRenderingSurface.Bitmap;
                colorIdx3 = 3;
                colorIdx0 = 2;
                colorIdx1 = 1;
                colorIdx2 = 0;
            }
            else
            {
                // Byte surfaces take red, green, blue, alpha in slots 0 to 3.
                if (surface is PdfByteRenderingSurface byteRenderingSurface)
                {
                    colorIdx0 = 0;
                    colorIdx1 = 1;
                    colorIdx2 = 2;
                    colorIdx3 = 3;
                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            // A surface of neither type leaves bitmap null and nothing is drawn.
            if (bitmap != null)
            {
                double[] domainValue = new double[1];

                double[] rgb;
                byte[] colorData = new byte[1024];
                byte[] color = new byte[3];

                // Builds the 256 colours from Domain values d0 + (d1 - d0) * index / 256.
                for (int index = 0; index < CommandInvoker.nameMap; index++)
                {
                    domainValue[0] = (d1 - d0) * index / 256 + d0;
                    rgb = shading.CalculateColor(domainValue);
                    shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, options);
                    colorData[4 * index + colorIdx3] = (byte)alpha;
                    colorData[4 * index + colorIdx0] = color[0];
                    colorData[4 * index + colorIdx1] = color[1];
                    colorData[4 * index + colorIdx2] = color[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double u = x;
                        double v = y;

                        inverse.TransformPoint(ref u, ref v);

                        // Axis projection scaled to 0 to 255; see the strip overloads for a worked
                        // value.
                        int colorIndex = (int)(((u - x0) * dx + (v - y0) * dy) / D * 255);

                        // Before-start pixels are clamped to entry 0 when Extend[0] is set and
                        // skipped otherwise.
                        if (colorIndex < 0)
                        {
                            if (shading.Extend[0])
                            {
                                colorIndex = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Past-end pixels are clamped to entry 255 when Extend[1] is set and
                            // skipped otherwise.
                            if (colorIndex >= CommandInvoker.nameMap)
                            {
                                if (shading.Extend[1])
                                {
                                    colorIndex = 255;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }

                        // Byte offset of pixel (x, y) in the flat array; it is the same for int
                        // and byte bitmaps.
                        Buffer.BlockCopy(colorData, colorIndex * 4, bitmap, ((y * width) + x) << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient fill for a flat surface, using the same quadratic solution, root choice
        /// and Extend handling as the strip overloads. The layout is picked by the surface type.
        /// </summary>
        internal static void JoinComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int options)
        {
            if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double d0 = 0, d1 = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            // Coefficient of t squared. When it is zero each pixel solves a linear equation
            // instead.
            double dr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var inverse = new PdfMatrix(transform);
            inverse.Invert();

            // True only when the end circle lies wholly inside the start circle, which makes the
            // smaller root the preferred one.
            bool innerCircle = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    innerCircle = true;
                }
            }

            Array bitmap = null;
            int colorIdx0 = 0;
            int colorIdx1 = 0;
            int colorIdx2 = 0;
            int colorIdx3 = 0;

            // Table byte order follows the bitmap type, as in the flat axial filler.
            if (surface is PdfIntRenderingSurface intRenderingSurface)
            {
                bitmap = intRenderingSurface.Bitmap;
                colorIdx3 = 3;
                colorIdx0 = 2;
                colorIdx1 = 1;
                colorIdx2 = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteRenderingSurface)
                {
                    colorIdx0 = 0;
                    colorIdx1 = 1;
                    colorIdx2 = 2;
                    colorIdx3 = 3;
                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            // Nothing is drawn for a surface that is neither int nor byte.
            if (bitmap != null)
            {
                double[] domainValue = new double[1];

                double[] rgb;
                byte[] colorData = new byte[1024];
                byte[] color = new byte[3];

                for (int count = 0; count < CommandInvoker.nameMap; count++)
                {
                    domainValue[0] = (d1 - d0) * count / 256 + d0;
                    rgb = shading.CalculateColor(domainValue);
                    shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, options);
                    colorData[4 * count + colorIdx3] = (byte)alpha;
                    colorData[4 * count + colorIdx0] = color[0];
                    colorData[4 * count + colorIdx1] = color[1];
                    colorData[4 * count + colorIdx2] = color[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double u = x;
                        double v = y;

                        inverse.TransformPoint(ref u, ref v);

                        // Per-pixel coefficients of dr·t² + B·t + C = 0 for the circle through
                        // this point.
                        double B = -2 * ((u - x0) * (x1 - x0) + (v - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double C = (u - x0) * (u - x0) + (v - y0) * (v - y0) - r0 * r0;

                        double t;
                        int colorIndex;

                        if (dr == 0)
                        {
                            t = -C / B;
                        }
                        else
                        {
                            // A negative discriminant means no circle passes through the point, so
                            // it is skipped.
                            double A = B * B - 4 * dr * C;

                            if (A < 0)
                            {
                                continue;
                            }

                            double Asq = Math.Sqrt(A);

                            double t1;
                            double t2;

                            // Keeps t1 as the smaller root for either sign of dr.
                            if (dr > 0)
                            {
                                t1 = (-B - Asq) / (2 * dr);
                                t2 = (-B + Asq) / (2 * dr);
                            }
                            else
                            {
                                t2 = (-B - Asq) / (2 * dr);
                                t1 = (-B + Asq) / (2 * dr);
                            }

                            // Extend decides whether an out-of-range preferred root is swapped for
                            // the other one.
                            if (innerCircle)
                            {
                                t = (t1 < 0) && !shading.Extend[0] ? t2 : t1;
                            }
                            else
                            {
                                t = (t2 > 1) && !shading.Extend[1] ? t1 : t2;
                            }

                            // Skips roots whose blended radius would be negative.
                            if ((r0 + t * (r1 - r0)) < 0)
                            {
                                continue;
                            }
                        }

                        // Maps t to a table index, then clamps or skips it under the Extend rules.
                        colorIndex = (int)(t * 255);

                        if (colorIndex < 0)
                        {
                            if (shading.Extend[0])
                            {
                                colorIndex = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (colorIndex >= CommandInvoker.nameMap)
                            {
                                if (shading.Extend[1])
                                {
                                    colorIndex = 255;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }

                        // Writes the table entry at the pixel's byte offset in the flat array.
                        Buffer.BlockCopy(colorData, colorIndex * 4, bitmap, ((y * width) + x) << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle mesh fill for a flat surface, with the same flag handling as the strip
        /// overloads. It draws through the flat FillTriangle.
        /// </summary>
        internal static void RebuildResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int options)
        {
            var tree = new SelectionTree();

            if (!tree.CopyStream(shading))
            {
                return;
            }

            var triangle = new[] { new SolutionContext(), new SolutionContext(), new SolutionContext() };

            while (!tree.PrintDrive)
            {
                var vertex = new SolutionContext();

                int flag = tree.EditSelection(vertex, transform, options);

                // Flag 0 reads a fresh triangle, filling slots 1 and 2 in place from the next two
                // vertices.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                        tree.EditSelection(triangle[i], transform, options);
                }
                else
                {
                    // Flag 1 keeps the old second and third vertices; other flags keep the old
                    // first and third.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // One triangle is drawn per vertex read.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh fill for a flat surface. It uses the same two-half row buffer and two
        /// triangles per cell as the strip overloads.
        /// </summary>
        internal static void ReplaceAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int options)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row, and few enough that doubling fits in an int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var tree = new SelectionTree();

            if (!tree.CopyStream(shading))
            {
                return;
            }

            var vertices = new SolutionContext[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new SolutionContext();
            }

            // The first row must load before any cell can be drawn.
            if (!tree.ShowStub(vertices, 0, verticesPerRow, transform, options))
            {
                return;
            }

            int row = 0;

            while (true)
            {
                // The halves alternate: currentRow and nextRow are 0 and verticesPerRow, swapping
                // on each pass.
                int currentRow = row * verticesPerRow;
                int nextRow = (1 - row) * verticesPerRow;

                // Stops when the next full row cannot be read.
                if (!tree.ShowStub(vertices, nextRow, verticesPerRow, transform, options))
                {
                    return;
                }

                var triangle = new SolutionContext[3];

                // Splits each cell into two triangles sharing the diagonal from the current row's
                // column i to the next row's column i - 1.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];

                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // The newly read row becomes the current row.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Blended triangle fill for a flat surface. It uses the same row scan and colour stepping
        /// as the strip overloads, with the byte slots and the array chosen by the surface type.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, SolutionContext[] triangle)
        {
            double minY = triangle[0].currentHandler;
            double maxY = triangle[0].currentHandler;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].currentHandler)
                {
                    minY = triangle[i].currentHandler;
                }

                if (maxY < triangle[i].currentHandler)
                {
                    maxY = triangle[i].currentHandler;
                }
            }

            // Zero-height triangles draw nothing.
            if (minY == maxY)
            {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            if (startY < 0)
            {
                startY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int startX, endX, count;
            double redStep, greenStep, blueStep, red, green, blue;

            // Picks the bitmap and the byte slot for each channel: little-endian ARGB for int
            // surfaces, red, green, blue, alpha for byte surfaces.
            Array bitmap = null;
            int colorIdx0 = 0;
            int colorIdx1 = 0;
            int colorIdx2 = 0;
            int colorIdx3 = 0;

            if (surface is PdfIntRenderingSurface intRenderingSurface)
            {
                bitmap = intRenderingSurface.Bitmap;
                colorIdx3 = 3;
                colorIdx0 = 2;
                colorIdx1 = 1;
                colorIdx2 = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteRenderingSurface)
                {
                    colorIdx0 = 0;
                    colorIdx1 = 1;
                    colorIdx2 = 2;
                    colorIdx3 = 3;
                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            // Alpha goes into its slot once, since every pixel of the triangle shares it.
            pixel[colorIdx3] = (byte)alpha;

            if (endY >= height)
            {
                endY = height - 1;
            }

            for (int scanY = startY; scanY <= endY; scanY++)
            {
                count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    SolutionContext from = triangle[edge];
                    SolutionContext to = triangle[(edge + 1) % 3];

                    // Collects up to two crossings for this row, each with its blended colour.
                    if (IntersectEdge(scanY, from.nameMap, from.currentHandler, to.nameMap, to.currentHandler, ref edgeX[count]))
                    {
                        edgeRed[count] = from.containerInstance + (to.containerInstance - from.containerInstance) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);
                        edgeGreen[count] = from.pathMap + (to.pathMap - from.pathMap) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);
                        edgeBlue[count] = from.handlerList + (to.handlerList - from.handlerList) * (scanY - from.currentHandler) / (to.currentHandler - from.currentHandler);

                        count++;
                    }
                }

                int leftX, rightX, left, right;

                // Only rows crossing exactly two edges get a span.
                if (count == 2)
                {
                    if (edgeX[0] < edgeX[1])
                    {
                        leftX = (int)Math.Floor(edgeX[0]);
                        rightX = (int)Math.Ceiling(edgeX[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(edgeX[1]);
                        rightX = (int)Math.Ceiling(edgeX[0]);
                        left = 1;
                        right = 0;
                    }

                    startX = leftX;
                    endX = rightX;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Steps span the unclipped width rightX - leftX, so clipping does not stretch
                    // the gradient.
                    redStep = (edgeRed[right] - edgeRed[left]) / (rightX - leftX);
                    greenStep = (edgeGreen[right] - edgeGreen[left]) / (rightX - leftX);
                    blueStep = (edgeBlue[right] - edgeBlue[left]) / (rightX - leftX);

                    red = edgeRed[left] + (startX - leftX) * redStep;
                    green = edgeGreen[left] + (startX - leftX) * greenStep;
                    blue = edgeBlue[left] + (startX - leftX) * blueStep;

                    for (int scanX = startX; scanX < endX; scanX++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Rounds each 0 to 1 channel to the nearest byte value.
                        pixel[colorIdx0] = (byte)((red * 255) + 0.5);
                        pixel[colorIdx1] = (byte)((green * 255) + 0.5);
                        pixel[colorIdx2] = (byte)((blue * 255) + 0.5);

                        // Byte offset of pixel (scanX, scanY) in the flat array, four bytes per
                        // pixel.
                        Buffer.BlockCopy(pixel, 0, bitmap, ((scanY * width) + scanX) * 4, 4);
                    }
                }
            }
        }
    }
}
