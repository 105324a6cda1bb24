using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DialogConverter
    {
        /// <summary>
        /// Number of entries in the colour lookup tables built by the axial and radial methods;
        /// each entry is one four-byte pixel, so a table takes 1024 bytes. Table indices come from
        /// a fraction scaled by 255 and are clamped to 0..255, so cancelList itself is the first
        /// out-of-range index.
        /// </summary>
        internal const int cancelList = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It combines the inverse of the given matrix with the inverse of the shading
        /// dictionary's Matrix entry. When Matrix is absent, the shading matrix stays as
        /// constructed by new PdfMatrix(), and only the first six array elements are ever read.
        /// </summary>
        private static PdfMatrix ResolveFile(GraphicShading shading, PdfMatrix matrix)
        {
            var shadingMatrix = new PdfMatrix();
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
                                                 matrixArray.GetElementAsNumber(1),
                                                 matrixArray.GetElementAsNumber(2),
                                                 matrixArray.GetElementAsNumber(3),
                                                 matrixArray.GetElementAsNumber(4),
                                                 matrixArray.GetElementAsNumber(5));
            }

            // Each matrix is inverted on its own and the two inverses are then combined, because
            // the inverse of a product is the product of the inverses; ViewGroup relies on the
            // result to map each pixel back.
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();
            var inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();
            inverse.Multiply(inverseShading, true);

            return inverse;
        }

        /// <summary>
        /// Finds where the horizontal scanline scanY crosses the edge from (x0, y0) to (x1, y1),
        /// writes that x into x and returns true, or returns false when there is no crossing. An
        /// edge covers the half-open range from its smaller y up to but excluding its larger y, so
        /// a corner shared by two edges is counted once. Example: edge (0, 0) to (10, 20) at scanY
        /// 5 gives x = 0 + 10 * 5 / 20 = 2.5, while at scanY 20 it returns false.
        /// </summary>
        private static bool ChangeImage(int scanY, double x0, double y0,
                                        double x1, double y1, ref double x)
        {
            // A horizontal edge has no single crossing point and would make the interpolation
            // below divide by zero, so it is rejected first.
            if (y0 == y1)
            {
                return false;
            }

            // The range test depends on edge direction, because triangle corners arrive in any
            // order and an edge may run upward or downward.
            if (y0 < y1)
            {
                if (scanY < y0 || scanY >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (scanY < y1 || scanY >= y0)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge; x keeps its previous value whenever false is
            // returned, so callers read it only after a true result.
            x = x0 + (x1 - x0) * (scanY - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto a strip surface with int rows. Each device pixel,
        /// at column idx of row i, is mapped back through the matrix from ResolveFile. Pixels whose
        /// mapped point falls outside the Domain rectangle are left untouched. Every other pixel
        /// gets the colour the shading computes at that point, packed as one ARGB int.
        /// </summary>
        internal static void ViewGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface,
                                       PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var inverse = ResolveFile(shading, matrix);
            if (inverse == null)
            {
                return;
            }

            // Domain holds xmin, xmax, ymin, ymax. When the entry is missing, the unit square from
            // 0 to 1 on both axes is used; an array with fewer than four numbers draws nothing.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            // Work buffers are allocated once and reused for every pixel, so the inner loop
            // allocates only what CalculateColor returns.
            var point = new double[2];
            double[] components;
            var rgba = new byte[4];
            // Only the alpha slot is preset; the colour conversion writes its result from index 0
            // of the same buffer.
            rgba[3] = (byte)alpha;
            var bitmap = surface.Bitmap;
            for (var i = 0; i < height; i++)
            {
                for (var idx = 0; idx < width; idx++)
                {
                    double x = idx;
                    double y = i;
                    inverse.TransformPoint(ref x, ref y);
                    // The bounds are inclusive, so a point lying exactly on a Domain edge is still
                    // painted.
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    // The colour function of a function-based shading takes two inputs, the mapped
                    // x and y.
                    components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionOptions);
                    // Packs alpha, red, green and blue into one int with alpha in the top byte;
                    // for example alpha 64 with RGB (255, 128, 0) gives 0x40FF8000. Alpha here
                    // comes from the parameter, not from rgba[3].
                    bitmap[i][idx] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) +
                                              rgba[2];
                }
            }
        }

        /// <summary>
        /// Function-based shading for strip surfaces with byte rows. The mapping and the Domain
        /// test match the int-row overload; each row holds four bytes per pixel.
        /// </summary>
        internal static void ViewGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
                                       PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var inverse = ResolveFile(shading, matrix);
            if (inverse == null)
            {
                return;
            }

            // Missing Domain falls back to the unit square; fewer than four numbers stops drawing.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            double[] components;
            var rgba = new byte[4];
            rgba[3] = (byte)alpha;
            var bitmap = surface.Bitmap;
            for (var i = 0; i < height; i++)
            {
                for (var idx = 0; idx < width; idx++)
                {
                    double x = idx;
                    double y = i;
                    inverse.TransformPoint(ref x, ref y);
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionOptions);
                    // Copies red, green, blue and the preset alpha from rgba straight into the row
                    // at byte offset idx * 4, so byte rows are laid out R,G,B,A.
                    Buffer.BlockCopy(rgba, 0, bitmap[i], idx * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading. Each pixel is projected onto the axis from (x0, y0) to (x1, y1)
        /// in Coords, and the fraction along the axis picks one of cancelList precomputed colours.
        /// A pixel before the start or after the end gets the nearest end colour only when the
        /// matching Extend flag is set; otherwise it is left as it was.
        /// </summary>
        internal static void ConnectPath(GraphicShading shading, PdfStripRenderingSurface<int> surface,
                                         PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Fewer than four coordinates cannot form an axis, so nothing is drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0d;
            double t1 = 1d;

            // Domain gives the parameter range t0..t1 that is fed to the shading's colour
            // function; without it, or with fewer than two numbers, 0..1 is used.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            var deltaX = x1 - x0;
            var deltaY = y1 - y0;
            // Squared axis length, the denominator of the projection below.
            var lengthSquared = deltaX * deltaX + deltaY * deltaY;
            // Only the given matrix is inverted here; this path does not read the shading's Matrix
            // entry the way ResolveFile does.
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();

            var bitmap = surface.Bitmap;

            // Byte positions of each channel inside one pixel of an int row. An ARGB int stored
            // little-endian lays out its bytes as B, G, R, A, which is why red sits at 2 and blue
            // at 0.
            const int alphaOffset = 3;
            const int redOffset = 2;
            const int greenOffset = 1;
            const int blueOffset = 0;

            var input = new double[1];
            double[] components;
            // Lookup table of cancelList pixels, four bytes each, already in the buffer's channel
            // order, so a pixel can be copied with no conversion.
            var colorTable = new byte[cancelList * 4];
            var rgb = new byte[3];

            // The colour function runs once per table entry rather than once per pixel, so each
            // pixel costs only a projection and a copy.
            for (var i = 0; i < cancelList; i++)
            {
                // Entry i samples t0 + (t1 - t0) * i / 256. With Domain 0..1, entry 0 samples 0,
                // entry 128 samples 0.5 and entry 255 samples about 0.996.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);

                // Every entry carries the same alpha, so the whole shading is drawn with one
                // opacity.
                colorTable[4 * i + alphaOffset] = (byte)alpha; // Alpha value 
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];
            }

            for (var row = 0; row < height; row++)
            {
                for (var col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // The pixel offset dotted with the axis and divided by the squared length is
                    // the fraction along the axis; it is scaled to 0..255 and truncated toward
                    // zero. Example: axis (0, 0) to (100, 0) with mapped point (50, 0) gives 5000
                    // / 10000 * 255 = 127.5, so index 127; point (101, 0) gives 257 and falls past
                    // the end.
                    int colorIndex = (int)(((x - x0) * deltaX + (y - y0) * deltaY) / lengthSquared * 255);

                    // The int cast truncates toward zero, so a fraction just below zero still
                    // gives index 0 and is painted without looking at Extend.
                    if (colorIndex < 0)
                    {
                        // Before the start: skipped unless Extend[0] is set, in which case the
                        // first table colour is used.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= cancelList)
                    {
                        // Past the end: painted with the last table colour only when Extend[1] is
                        // set.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }

                    // Buffer.BlockCopy counts offsets in bytes even for an int row, so col * 4
                    // lands on the col-th int.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading for strip surfaces with byte rows. The projection, table and Extend
        /// handling match the int-row overload; only the channel offsets differ.
        /// </summary>
        internal static void ConnectPath(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
                                         PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0d;
            double t1 = 1d;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            var deltaX = x1 - x0;
            var deltaY = y1 - y0;
            var lengthSquared = deltaX * deltaX + deltaY * deltaY;
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();

            var bitmap = surface.Bitmap;

            // Byte rows store R, G, B, A in that order, the same layout the function-based path
            // writes.
            const int redOffset = 0;
            const int greenOffset = 1;
            const int blueOffset = 2;
            const int alphaOffset = 3;

            var input = new double[1];
            double[] components;
            var colorTable = new byte[cancelList * 4];
            var rgb = new byte[3];

            for (var i = 0; i < cancelList; i++)
            {
                // Same sampling as the int-row table: entry i uses t0 + (t1 - t0) * i / 256.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);

                colorTable[4 * i + alphaOffset] = (byte)alpha; // Alpha value 
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];
            }

            for (var row = 0; row < height; row++)
            {
                for (var col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // Index 0 is the start point of the axis and 255 the end point; values outside
                    // 0..255 go through the Extend checks below.
                    int colorIndex = (int)(((x - x0) * deltaX + (y - y0) * deltaY) / lengthSquared * 255);

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= cancelList)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }

                    // Each pixel takes its four bytes from the table entry at colorIndex * 4.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading between a start circle (x0, y0, srcRadius) and an end circle
        /// (x1, y1, tgtRadius) taken from Coords. For each pixel it solves a quadratic for t, the
        /// parameter of the circle passing through the mapped point, where t = 0 is the start
        /// circle and t = 1 the end circle. It picks one root and uses t to index the colour table.
        /// Pixels with no real solution, a negative radius at the chosen t, or t outside 0..1
        /// without the matching Extend flag are left unpainted.
        /// </summary>
        internal static void ResolveBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface,
                                           PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are required: two centres and two radii.
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double srcRadius = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double tgtRadius = coords.GetElementAsNumber(5);
            double t0 = 0d;
            double t1Domain = 1d;

            // Domain only sets the range sampled into the colour table; t itself is always solved
            // on the 0..1 circle parameter.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1Domain = domain.GetElementAsNumber(1);
                }
            }

            // t=(x^2+y^2-R^2)/((fx-x)x+(fy-y)y+Rr)
            var R = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)
                        - (srcRadius - tgtRadius) * (srcRadius - tgtRadius);
            var width = surface.Width;
            var height = surface.Height;
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Extend2 is set when the end circle lies inside the start circle, tested as the start
            // radius exceeding the end radius by more than the truncated distance between centres.
            // Example: centres 2.9 apart with radii 10 and 7 give (int)2.9 = 2 < 3, so it is set.
            // It makes the root choice below prefer the smaller t.
            var Extend2 = false;
            if (srcRadius > tgtRadius)
            {
                if (
                    (int)
                    Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) <
                    srcRadius - tgtRadius)
                {
                    Extend2 = true;
                }
            }

            const int redOffset = 2;
            const int greenOffset = 1;
            const int blueOffset = 0;
            const int alphaOffset = 3;

            var bitmap = surface.Bitmap;
            var input = new double[1];
            double[] components;
            var colorTable = new byte[cancelList * 4];
            var rgb = new byte[3];


            // Same table as the axial path, filled in B,G,R,A byte order for int rows.
            for (var i = 0; i < cancelList; i++)
            {
                input[0] = (t1Domain - t0) * i / 256.0 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);

                colorTable[4 * i + alphaOffset] = (byte)alpha; // Alpha value 
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];
            }

            for (var row = 0; row < height; row++)
            {
                for (var col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // Equation for t  (x^2+y^2-R^2)/((fx-x)x+(fy-y)y+Rr) =0
                    // (fx^2+fy^2-R^2)t^2+2(Rr-(fx-x)x-(fy-y)y)t+x^2+y^2-r^2=0

                    var omega1 = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) +
                                   srcRadius * (tgtRadius - srcRadius));
                    // The point lies on the circle with centre p0 + t(p1 - p0) and radius r0 +
                    // t(r1 - r0) when R t^2 + omega1 t + omega2 = 0. Here R is the squared centre
                    // distance minus the squared radius difference, omega1 is -2 times (offset
                    // dotted with the centre step plus r0 times the radius step), and omega2 is
                    // the squared offset minus r0 squared.
                    var omega2 = (x - x0) * (x - x0) + (y - y0) * (y - y0) - srcRadius * srcRadius;

                    double t;
                    int colorIndex;

                    // With R exactly zero the equation is linear, and its single root is -omega2 /
                    // omega1.
                    if (R == 0)
                    {
                        t = -omega2 / omega1;
                    }
                    else
                    {
                        // omega3 is the discriminant; a negative value means no circle of the
                        // family passes through the point, so the pixel is skipped.
                        var omega3 = omega1 * omega1 - 4 * R * omega2;
                        if (omega3 < 0)
                        {
                            continue;
                        }

                        double omega4 = Math.Sqrt(omega3);
                        double t1, t2;
                        // Dividing by a negative 2R reverses the order of the two roots, so the
                        // assignment is swapped to keep t1 <= t2 in both branches.
                        if (R > 0)
                        {
                            t1 = (-omega1 - omega4) / (2 * R);
                            t2 = (-omega1 + omega4) / (2 * R);
                        }
                        else
                        {
                            t2 = (-omega1 - omega4) / (2 * R);
                            t1 = (-omega1 + omega4) / (2 * R);
                        }
                        // Normally the larger root t2 is used, falling back to t1 only when t2 is
                        // above 1 and Extend[1] is off. When Extend2 is set, the smaller root t1
                        // is preferred instead, falling back to t2 when t1 is negative and
                        // Extend[0] is off.
                        if (Extend2)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else
                        {
                            if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }
                        }

                        // A negative radius at the chosen t is no real circle, so the pixel is
                        // skipped. Example: start (0, 0) radius 0, end (0, 0) radius 10, point (5,
                        // 0): R = -100, omega1 = 0, omega2 = 25, discriminant 10000, roots t1 =
                        // -0.5 and t2 = 0.5; t2 is chosen, its radius is 5, and the index is
                        // (int)(0.5 * 255) = 127.
                        if (srcRadius + t * (tgtRadius - srcRadius) < 0)
                        {
                            continue;
                        }
                    }

                    // The index is t scaled by 255, so t = 1 gives 255, and only t from about
                    // 1.004 upward reaches cancelList.
                    colorIndex = (int)(t * 255);

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    // This is a plain if, but after clamping to 0 the value can no longer reach
                    // cancelList, so at most one of the two branches acts.
                    if (colorIndex >= cancelList)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for strip surfaces with byte rows. The quadratic, root choice and Extend
        /// handling match the int-row overload; only the channel offsets differ.
        /// </summary>
        internal static void ResolveBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
                                           PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double srcRadius = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double tgtRadius = coords.GetElementAsNumber(5);
            double t0 = 0d;
            double t1Domain = 1d;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1Domain = domain.GetElementAsNumber(1);
                }
            }

            // t=(x^2+y^2-R^2)/((fx-x)x+(fy-y)y+Rr)
            var R = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)
                        - (srcRadius - tgtRadius) * (srcRadius - tgtRadius);
            var width = surface.Width;
            var height = surface.Height;
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();

            var Extend2 = false;
            if (srcRadius > tgtRadius)
            {
                if (
                    (int)
                    Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) <
                    srcRadius - tgtRadius)
                {
                    Extend2 = true;
                }
            }

            // R,G,B,A order for byte rows.
            const int redOffset = 0;
            const int greenOffset = 1;
            const int blueOffset = 2;
            const int alphaOffset = 3;

            var bitmap = surface.Bitmap;
            var input = new double[1];
            double[] components;
            var colorTable = new byte[cancelList * 4];
            var rgb = new byte[3];


            for (var i = 0; i < cancelList; i++)
            {
                input[0] = (t1Domain - t0) * i / 256.0 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);

                colorTable[4 * i + alphaOffset] = (byte)alpha; // Alpha value 
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];
            }

            for (var row = 0; row < height; row++)
            {
                for (var col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // Equation for t  (x^2+y^2-R^2)/((fx-x)x+(fy-y)y+Rr) =0
                    // (fx^2+fy^2-R^2)t^2+2(Rr-(fx-x)x-(fy-y)y)t+x^2+y^2-r^2=0

                    var omega1 = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) +
                                   srcRadius * (tgtRadius - srcRadius));
                    var omega2 = (x - x0) * (x - x0) + (y - y0) * (y - y0) - srcRadius * srcRadius;

                    double t;
                    int colorIndex;

                    // Linear case when R is zero; otherwise the two roots are ordered so t1 <= t2.
                    if (R == 0)
                    {
                        t = -omega2 / omega1;
                    }
                    else
                    {
                        var omega3 = omega1 * omega1 - 4 * R * omega2;
                        if (omega3 < 0)
                        {
                            continue;
                        }

                        double omega4 = Math.Sqrt(omega3);
                        double t1, t2;
                        if (R > 0)
                        {
                            t1 = (-omega1 - omega4) / (2 * R);
                            t2 = (-omega1 + omega4) / (2 * R);
                        }
                        else
                        {
                            t2 = (-omega1 - omega4) / (2 * R);
                            t1 = (-omega1 + omega4) / (2 * R);
                        }
                        // Same root preference as the int-row overload: smaller root when the end
                        // circle lies inside the start circle, larger root otherwise.
                        if (Extend2)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else
                        {
                            if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }
                        }

                        // A negative interpolated radius is not drawn.
                        if (srcRadius + t * (tgtRadius - srcRadius) < 0)
                        {
                            continue;
                        }
                    }

                    colorIndex = (int)(t * 255);

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    if (colorIndex >= cancelList)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }

                    // Byte offset col * 4 selects the pixel within the byte row.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh. After the reader is prepared from the shading, each
        /// loop iteration reads one vertex with its flag, updates the current triangle, and fills
        /// that triangle with ViewSolution. The loop ends when the reader's RemoveNode becomes
        /// true.
        /// </summary>
        internal static void SaveQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface,
                                       PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var reader = new MenuCollection();
            // When the reader cannot be prepared from this shading, nothing is drawn.
            if (!reader.UncheckSelection(shading))
            {
                return;
            }
            // Three placeholder corners, so a leading non-zero flag still has corners to shift.
            var triangle = new BitmapService[3] { new BitmapService(), new BitmapService(), new BitmapService() };

            while (!reader.RemoveNode)
            {
                // A new vertex object each time, because the triangle array holds references, and
                // reusing one object would move corners of earlier triangles.
                var vertex = new BitmapService();
                var flag = reader.ToggleAction(vertex, matrix, conversionOptions);

                // Flag 0 starts a new triangle: this vertex becomes the first corner, and two
                // further vertices are read into the second and third slots.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; i++)
                    {
                        var nextFlag = reader.ToggleAction(triangle[i], matrix, conversionOptions);
                    }
                }
                else
                {
                    // Flag 1 drops the oldest corner and builds the triangle from the last two
                    // plus the new vertex; any other non-zero flag keeps the first corner and
                    // replaces the second. Example: after (A, B, C), flag 1 with D gives (B, C, D)
                    // and flag 2 gives (A, C, D).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Every vertex read produces exactly one filled triangle.
                ViewSolution(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Free-form mesh for strip surfaces with byte rows. Vertex reading and flag handling match
        /// the int-row overload; only ViewSolution's pixel layout differs.
        /// </summary>
        internal static void SaveQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
                                       PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var reader = new MenuCollection();
            if (!reader.UncheckSelection(shading))
            {
                return;
            }
            var triangle = new BitmapService[3] { new BitmapService(), new BitmapService(), new BitmapService() };
            while (!reader.RemoveNode)
            {
                var vertex = new BitmapService();
                var flag = reader.ToggleAction(vertex, matrix, conversionOptions);

                // Flag 0 starts a triangle from this vertex and two more reads; flag 1 shifts all
                // corners, any other flag keeps the first corner.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; i++)
                    {
                        var nextFlag = reader.ToggleAction(triangle[i], matrix, conversionOptions);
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

                ViewSolution(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice mesh. Rows of VerticesPerRow vertices are read one at a time, and each
        /// pair of adjacent rows is cut into two triangles per cell, which ViewSolution fills. Only
        /// two rows are ever held, and drawing stops as soon as the reader fails to deliver a full
        /// row.
        /// </summary>
        internal static void FreeBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface,
                                        PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // Fewer than two vertices per row leaves no cell to split, so nothing is drawn; a
            // missing entry reads as 0 and is rejected the same way.
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }
            var reader = new MenuCollection();
            if (!reader.UncheckSelection(shading))
            {
                return;
            }

            // Two rows side by side, indices 0..verticesPerRow-1 and
            // verticesPerRow..2*verticesPerRow-1, used in turn as the current and the next row.
            var vertices = new BitmapService[verticesPerRow * 2];

            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new BitmapService();
            }

            // The first row goes into the lower half; if even that read fails, there is nothing to
            // draw.
            var firstRowsRead = reader.DisconnectReference(vertices, 0, verticesPerRow, matrix, conversionOptions);
            if (!firstRowsRead)
            {
                return;
            }


            // j selects which half holds the current row. It flips after every row, so the next
            // read overwrites the older row.
            var j = 0;

            while (true)
            {
                // Example with 3 vertices per row: the first pass has current at 0 and next at 3,
                // the second pass has current at 3 and next at 0.
                var currentRow = j * verticesPerRow;
                var nextRow = (1 - j) * verticesPerRow;
                var rowRead = reader.DisconnectReference(vertices, nextRow, verticesPerRow, matrix, conversionOptions);
                if (!rowRead)
                {
                    return;
                }
                var triangle = new BitmapService[3];
                // For the cell between columns i - 1 and i, the first triangle uses current[i],
                // next[i - 1] and current[i - 1]; the second replaces the last corner with
                // next[i]. Both share the diagonal from current[i] to next[i - 1], so the cell is
                // covered without a gap.
                for (var i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];
                    ViewSolution(surface, alpha, triangle);
                    // The triangle array can be reused because ViewSolution has finished with it
                    // before this slot is overwritten.
                    triangle[2] = vertices[nextRow + i];
                    ViewSolution(surface, alpha, triangle);
                }
                j = 1 - j;
            }
        }

        /// <summary>
        /// Lattice mesh for strip surfaces with byte rows; row buffering and cell splitting match
        /// the int-row overload.
        /// </summary>
        internal static void FreeBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
                                        PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }
            var reader = new MenuCollection();
            if (!reader.UncheckSelection(shading))
            {
                return;
            }

            // Twice the row length: one half for the current row and one for the next.
            var vertices = new BitmapService[verticesPerRow * 2];

            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new BitmapService();
            }
            var firstRowsRead = reader.DisconnectReference(vertices, 0, verticesPerRow, matrix, conversionOptions);
            if (!firstRowsRead)
            {
                return;
            }


            var j = 0;

            while (true)
            {
                // The halves swap roles each pass as j alternates between 0 and 1.
                var currentRow = j * verticesPerRow;
                var nextRow = (1 - j) * verticesPerRow;
                var rowRead = reader.DisconnectReference(vertices, nextRow, verticesPerRow, matrix, conversionOptions);
                if (!rowRead)
                {
                    return;
                }
                var triangle = new BitmapService[3];
                // Two triangles per cell, sharing the current[i] to next[i - 1] diagonal.
                for (var i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];
                    ViewSolution(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + i];
                    ViewSolution(surface, alpha, triangle);
                }
                j = 1 - j;
            }
        }

        /// <summary>
        /// Fills one triangle on a strip surface with int rows, interpolating colours from its
        /// corners. Each corner's wrapperID is used as its y and cancelList as its x, while
        /// addressList, activeLog and firstFont are red, green and blue in 0..1. For each scanline
        /// in the triangle's y range, it asks ChangeImage for the edge crossings and interpolates
        /// the colours at those crossings along the edges. It then steps the colour across the span
        /// between the two crossings.
        /// </summary>
        private static void ViewSolution(PdfStripRenderingSurface<int> surface, int alpha,
                                         BitmapService[] triangle)
        {
            // The y extent of the three corners decides which scanlines are visited.
            var miny = triangle[0].wrapperID;
            var maxy = triangle[0].wrapperID;

            for (var i = 1; i < 3; i++)
            {
                if (miny > triangle[i].wrapperID)
                {
                    miny = triangle[i].wrapperID;
                }
                if (maxy < triangle[i].wrapperID)
                {
                    maxy = triangle[i].wrapperID;
                }
            }

            // A triangle whose corners all share one y has no area, so it is skipped.
            if (miny == maxy)
            {
                return;
            }

            // Scanlines run from the floor of the smallest y to the ceiling of the largest,
            // clipped to 0 and height - 1.
            var y = (int)Math.Floor(miny);
            var maxY = (int)Math.Ceiling(maxy);
            if (y < 0)
            {
                y = 0;
            }
            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];

            const int redOffset = 2;
            const int greenOffset = 1;
            const int blueOffset = 0;
            const int alphaOffset = 3;

            pixel[alphaOffset] = (byte)alpha;
            // Three slots, one per edge, so every edge can record a crossing; only rows with
            // exactly two crossings are filled.
            var edgeX = new double[3];
            var red2 = new double[3];
            var green2 = new double[3];
            var blue2 = new double[3];
            var bitmap = surface.Bitmap;

            if (maxY >= height)
            {
                maxY = height - 1;
            }

            for (; y <= maxY; y++)
            {
                var n = 0;
                for (var i = 0; i < 3; i++)
                {
                    var first = triangle[i];
                    var second = triangle[(i + 1) % 3];
                    if (
                        ChangeImage(y, first.cancelList, first.wrapperID, second.cancelList, second.wrapperID,
                                    ref edgeX[n]))
                    {
                        // The colour at the crossing is interpolated with the same fraction along
                        // the edge that ChangeImage used for x.
                        red2[n] = first.addressList + (second.addressList - first.addressList) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        green2[n] = first.activeLog + (second.activeLog - first.activeLog) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        blue2[n] = first.firstFont + (second.firstFont - first.firstFont) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        n++;
                    }
                }
                // With half-open edge ranges, a scanline normally meets exactly two edges; rows
                // meeting none, such as the one at the largest y, are skipped. Example: corners
                // (0, 0), (10, 10) and (0, 10) at y 5 give crossing x 5 on the first edge and x 0
                // on the third, while the horizontal edge gives none.
                if (n == 2)
                {
                    int b0;
                    int b1;
                    int c0;
                    int c1;
                    // The span runs from the left crossing to the right one, whichever edge
                    // produced each; c0 and c1 record which colour belongs to which end.
                    if (edgeX[0] < edgeX[1])
                    {
                        b0 = (int)Math.Floor(edgeX[0]);
                        b1 = (int)Math.Ceiling(edgeX[1]);
                        c0 = 0;
                        c1 = 1;
                    }
                    else
                    {
                        b0 = (int)Math.Floor(edgeX[1]);
                        b1 = (int)Math.Ceiling(edgeX[0]);
                        c0 = 1;
                        c1 = 0;
                    }
                    var begin_ = b0;
                    var end = b1;

                    // The span is clipped to the row, and the start colour is advanced by the
                    // clipped amount, so colours stay where they would be without clipping.
                    if (begin_ < 0)
                    {
                        begin_ = 0;
                    }
                    if (end > width)
                    {
                        end = width;
                    }
                    // Per-pixel colour step across the unclipped span. Continuing the example with
                    // red 0 at (0, 0) and (0, 10) and red 1 at (10, 10): red is 0 at the left
                    // crossing and 0.5 at the right, the span is 0..5, and the step is 0.1.
                    var redInc = (red2[c1] - red2[c0]) / (b1 - b0);
                    var greenInc = (green2[c1] - green2[c0]) / (b1 - b0);
                    var blueInc = (blue2[c1] - blue2[c0]) / (b1 - b0);
                    var red = red2[c0] + (begin_ - b0) * redInc;
                    var green = green2[c0] + (begin_ - b0) * greenInc;
                    var blue = blue2[c0] + (begin_ - b0) * blueInc;

                    // The colour is stepped before each write, so in the example the pixel at x 0
                    // gets red 0.1, stored as (byte)(0.1 * 255 + 0.5) = 26, and the span stops
                    // before x 5.
                    for (var x = begin_; x < end; x++)
                    {
                        red += redInc;
                        green += greenInc;
                        blue += blueInc;
                        pixel[redOffset] = (byte)(red * 255 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255 + 0.5);
                        // Byte offset x * 4 into the int row, as with the other BlockCopy writes.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same triangle fill as the int-row overload, writing R,G,B,A bytes into byte rows.
        /// </summary>
        private static void ViewSolution(PdfStripRenderingSurface<byte> surface, int alpha,
                                         BitmapService[] triangle)
        {
            var miny = triangle[0].wrapperID;
            var maxy = triangle[0].wrapperID;

            for (var i = 1; i < 3; i++)
            {
                if (miny > triangle[i].wrapperID)
                {
                    miny = triangle[i].wrapperID;
                }
                if (maxy < triangle[i].wrapperID)
                {
                    maxy = triangle[i].wrapperID;
                }
            }

            if (miny == maxy)
            {
                return;
            }

            // Scanline range: floor of the lowest corner to ceiling of the highest, clipped to the
            // surface below.
            var y = (int)Math.Floor(miny);
            var maxY = (int)Math.Ceiling(maxy);
            if (y < 0)
            {
                y = 0;
            }
            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];

            // Byte rows take red first and alpha last.
            const int redOffset = 0;
            const int greenOffset = 1;
            const int blueOffset = 2;
            const int alphaOffset = 3;

            pixel[alphaOffset] = (byte)alpha;
            var edgeX = new double[3];
            var red2 = new double[3];
            var green2 = new double[3];
            var blue2 = new double[3];
            var bitmap = surface.Bitmap;

            if (maxY >= height)
            {
                maxY = height - 1;
            }

            for (; y <= maxY; y++)
            {
                var n = 0;
                for (var i = 0; i < 3; i++)
                {
                    var first = triangle[i];
                    var second = triangle[(i + 1) % 3];
                    if (
                        ChangeImage(y, first.cancelList, first.wrapperID, second.cancelList, second.wrapperID,
                                    ref edgeX[n]))
                    {
                        red2[n] = first.addressList + (second.addressList - first.addressList) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        green2[n] = first.activeLog + (second.activeLog - first.activeLog) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        blue2[n] = first.firstFont + (second.firstFont - first.firstFont) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        n++;
                    }
                }
                // Only rows crossing exactly two edges are filled; colours are interpolated
                // between the two crossings.
                if (n == 2)
                {
                    int b0;
                    int b1;
                    int c0;
                    int c1;
                    if (edgeX[0] < edgeX[1])
                    {
                        b0 = (int)Math.Floor(edgeX[0]);
                        b1 = (int)Math.Ceiling(edgeX[1]);
                        c0 = 0;
                        c1 = 1;
                    }
                    else
                    {
                        b0 = (int)Math.Floor(edgeX[1]);
                        b1 = (int)Math.Ceiling(edgeX[0]);
                        c0 = 1;
                        c1 = 0;
                    }
                    var begin_ = b0;
                    var end = b1;

                    // Clip the span to the row while keeping the colour at each x unchanged.
                    if (begin_ < 0)
                    {
                        begin_ = 0;
                    }
                    if (end > width)
                    {
                        end = width;
                    }
                    var redInc = (red2[c1] - red2[c0]) / (b1 - b0);
                    var greenInc = (green2[c1] - green2[c0]) / (b1 - b0);
                    var blueInc = (blue2[c1] - blue2[c0]) / (b1 - b0);
                    var red = red2[c0] + (begin_ - b0) * redInc;
                    var green = green2[c0] + (begin_ - b0) * greenInc;
                    var blue = blue2[c0] + (begin_ - b0) * blueInc;

                    for (var x = begin_; x < end; x++)
                    {
                        red += redInc;
                        green += greenInc;
                        blue += blueInc;
                        pixel[redOffset] = (byte)(red * 255 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255 + 0.5);
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a whole surface. The pixel mapping and Domain test match the
        /// strip overloads, but the surface's concrete type decides the buffer: a single int or
        /// byte array indexed as i * width + idx. Surfaces of any other type are left untouched.
        /// </summary>
        internal static void ViewGroup(GraphicShading shading, PdfRenderingSurface surface,
                                       PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var inverse = ResolveFile(shading, matrix);
            if (inverse == null)
            {
                return;
            }

            // Unit square when Domain is missing; fewer than four numbers draws nothing.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            double[] components;
            var rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Int surfaces get packed ARGB ints and return early, so the byte path is never also
            // tried.
            var intRs = surface as PdfIntRenderingSurface;
            if (intRs != null)
            {
                var bitmap = intRs.Bitmap;
                for (var i = 0; i < height; i++)
                {
                    for (var idx = 0; idx < width; idx++)
                    {
                        double x = idx;
                        double y = i;
                        inverse.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionOptions);
                        // Flat index, since row i starts at element i * width.
                        bitmap[i * width + idx] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) +
                                                  rgba[2];
                    }
                }
                return;
            }
            // Byte surfaces receive four R,G,B,A bytes per pixel.
            var byteRs = surface as PdfByteRenderingSurface;
            if (byteRs != null)
            {
                var bitmap = byteRs.Bitmap;
                for (var i = 0; i < height; i++)
                {
                    for (var idx = 0; idx < width; idx++)
                    {
                        double x = idx;
                        double y = i;
                        inverse.TransformPoint(ref x, ref y);
                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionOptions);
                        // Byte offset (i * width + idx) * 4 for the pixel's four bytes.
                        Buffer.BlockCopy(rgba, 0, bitmap, (i * width + idx) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a whole surface. The surface type picks both the buffer and the
        /// channel offsets before the colour table is built, so table entries already match the
        /// buffer.
        /// </summary>
        internal static void ConnectPath(GraphicShading shading, PdfRenderingSurface surface,
                                         PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0d;
            double t1 = 1d;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            var deltaX = x1 - x0;
            var deltaY = y1 - y0;
            var lengthSquared = deltaX * deltaX + deltaY * deltaY;
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Typed as Array so one BlockCopy call serves both int and byte buffers, since
            // BlockCopy accepts any primitive array and counts in bytes.
            Array bitmap = null;
            var redOffset = 0;
            int greenOffset = 0, blueOffset = 0, alphaOffset = 0;
            var intRs = surface as PdfIntRenderingSurface;
            if (intRs != null)
            {
                bitmap = intRs.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                var byteRs = surface as PdfByteRenderingSurface;
                if (byteRs != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteRs.Bitmap;
                }
            }
            // Nothing is drawn when the surface is neither an int nor a byte surface.
            if (bitmap != null)
            {
                var input = new double[1];
                double[] components;
                var colorTable = new byte[cancelList * 4];
                var rgb = new byte[3];
                for (var i = 0; i < cancelList; i++)
                {
                    // Entry i samples t0 + (t1 - t0) * i / 256, as in the strip overloads.
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);

                    colorTable[4 * i + alphaOffset] = (byte)alpha; // Alpha value 
                    colorTable[4 * i + redOffset] = rgb[0];
                    colorTable[4 * i + greenOffset] = rgb[1];
                    colorTable[4 * i + blueOffset] = rgb[2];
                }


                for (var row = 0; row < height; row++)
                {
                    for (var col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);

                        // Fraction along the axis scaled to 0..255; see the int-row strip overload
                        // for a worked value.
                        int colorIndex = (int)(((x - x0) * deltaX + (y - y0) * deltaY) / lengthSquared * 255);

                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        else if (colorIndex >= cancelList)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = 255;
                        }

                        // Flat byte offset that works for both buffer kinds: four bytes per pixel,
                        // width pixels per row.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + col) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for a whole surface. It uses the same quadratic solving and root choice
        /// as the strip overloads, with the buffer and channel order chosen by surface type.
        /// </summary>
        internal static void ResolveBitmap(GraphicShading shading, PdfRenderingSurface surface,
                                           PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double srcRadius = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double tgtRadius = coords.GetElementAsNumber(5);
            double t0 = 0d;
            double t1Domain = 1d;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1Domain = domain.GetElementAsNumber(1);
                }
            }

            // t=(x^2+y^2-R^2)/((fx-x)x+(fy-y)y+Rr)
            var R = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)
                        - (srcRadius - tgtRadius) * (srcRadius - tgtRadius);
            var width = surface.Width;
            var height = surface.Height;
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();

            var Extend2 = false;
            // The same end-circle-inside-start-circle test as the strip overloads, written as one
            // condition.
            if (srcRadius > tgtRadius && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < srcRadius - tgtRadius)
            {
                Extend2 = true;
            }


            Array bitmap = null;
            var redOffset = 0;
            int greenOffset = 0, blueOffset = 0, alphaOffset = 0;

            var intRs = surface as PdfIntRenderingSurface;
            if (intRs != null)
            {
                bitmap = intRs.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                var byteRs = surface as PdfByteRenderingSurface;
                if (byteRs != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteRs.Bitmap;
                }
            }
            // Surfaces of other types leave bitmap null and receive nothing.
            if (bitmap != null)
            {
                var input = new double[1];
                double[] components;
                var colorTable = new byte[cancelList * 4];
                var rgb = new byte[3];


                for (var i = 0; i < cancelList; i++)
                {
                    input[0] = (t1Domain - t0) * i / 256.0 + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);

                    colorTable[4 * i + alphaOffset] = (byte)alpha; // Alpha value 
                    colorTable[4 * i + redOffset] = rgb[0];
                    colorTable[4 * i + greenOffset] = rgb[1];
                    colorTable[4 * i + blueOffset] = rgb[2];
                }

                for (var row = 0; row < height; row++)
                {
                    for (var col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);

                        // Equation for t  (x^2+y^2-R^2)/((fx-x)x+(fy-y)y+Rr) =0
                        // (fx^2+fy^2-R^2)t^2+2(Rr-(fx-x)x-(fy-y)y)t+x^2+y^2-r^2=0

                        var omega1 = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) +
                                       srcRadius * (tgtRadius - srcRadius));
                        var omega2 = (x - x0) * (x - x0) + (y - y0) * (y - y0) - srcRadius * srcRadius;

                        double t;
                        int colorIndex;

                        // Linear solution when R is zero; otherwise the discriminant, ordered
                        // roots and root preference follow.
                        if (R == 0)
                        {
                            t = -omega2 / omega1;
                        }
                        else
                        {
                            var omega3 = omega1 * omega1 - 4 * R * omega2;
                            if (omega3 < 0)
                            {
                                continue;
                            }

                            double omega4 = Math.Sqrt(omega3);
                            double t1, t2;
                            if (R > 0)
                            {
                                t1 = (-omega1 - omega4) / (2 * R);
                                t2 = (-omega1 + omega4) / (2 * R);
                            }
                            else
                            {
                                t2 = (-omega1 - omega4) / (2 * R);
                                t1 = (-omega1 + omega4) / (2 * R);
                            }
                            if (Extend2)
                            {
                                if (t1 >= 0 || shading.Extend[0])
                                {
                                    t = t1;
                                }
                                else
                                {
                                    t = t2;
                                }
                            }
                            else
                            {
                                if (t2 <= 1 || shading.Extend[1])
                                {
                                    t = t2;
                                }
                                else
                                {
                                    t = t1;
                                }
                            }

                            // Skip points whose chosen circle would have a negative radius.
                            if (srcRadius + t * (tgtRadius - srcRadius) < 0)
                            {
                                continue;
                            }
                        }

                        colorIndex = (int)(t * 255);

                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        if (colorIndex >= cancelList)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = 255;
                        }

                        // Row-major byte offset into the single buffer.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + col) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh for a whole surface; the vertex flags build triangles exactly as in the
        /// strip overloads.
        /// </summary>
        internal static void SaveQueue(GraphicShading shading, PdfRenderingSurface surface,
                                       PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var reader = new MenuCollection();
            if (!reader.UncheckSelection(shading))
            {
                return;
            }
            var triangle = new BitmapService[3] { new BitmapService(), new BitmapService(), new BitmapService() };

            while (!reader.RemoveNode)
            {
                var vertex = new BitmapService();
                var flag = reader.ToggleAction(vertex, matrix, conversionOptions);

                // Flag 0 reads a whole new triangle; flag 1 shifts all corners, other flags keep
                // the first corner.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; i++)
                    {
                        var nextFlag = reader.ToggleAction(triangle[i], matrix, conversionOptions);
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

                ViewSolution(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh for a whole surface, holding two rows of vertices and splitting each cell
        /// into two triangles.
        /// </summary>
        internal static void FreeBitmap(GraphicShading shading, PdfRenderingSurface surface,
                                        PdfMatrix matrix, int alpha, int conversionOptions)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }
            var reader = new MenuCollection();
            if (!reader.UncheckSelection(shading))
            {
                return;
            }

            // Two row halves, alternating between current and next as j flips.
            var vertices = new BitmapService[verticesPerRow * 2];

            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new BitmapService();
            }
            var firstRowsRead = reader.DisconnectReference(vertices, 0, verticesPerRow, matrix, conversionOptions);
            if (!firstRowsRead)
            {
                return;
            }


            var j = 0;

            while (true)
            {
                var currentRow = j * verticesPerRow;
                var nextRow = (1 - j) * verticesPerRow;
                var rowRead = reader.DisconnectReference(vertices, nextRow, verticesPerRow, matrix, conversionOptions);
                if (!rowRead)
                {
                    return;
                }
                var triangle = new BitmapService[3];
                // Each cell between columns i - 1 and i becomes two triangles sharing a diagonal.
                for (var i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[currentRow + i - 1];
                    ViewSolution(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + i];
                    ViewSolution(surface, alpha, triangle);
                }
                j = 1 - j;
            }
        }

        /// <summary>
        /// Triangle fill for a whole surface. The buffer and channel order come from the surface
        /// type, and pixels are addressed at byte offset (y * width + x) * 4.
        /// </summary>
        private static void ViewSolution(PdfRenderingSurface surface, int alpha,
                                         BitmapService[] triangle)
        {
            var miny = triangle[0].wrapperID;
            var maxy = triangle[0].wrapperID;

            for (var i = 1; i < 3; i++)
            {
                if (miny > triangle[i].wrapperID)
                {
                    miny = triangle[i].wrapperID;
                }
                if (maxy < triangle[i].wrapperID)
                {
                    maxy = triangle[i].wrapperID;
                }
            }

            if (miny == maxy)
            {
                return;
            }

            var y = (int)Math.Floor(miny);
            var maxY = (int)Math.Ceiling(maxy);
            if (y < 0)
            {
                y = 0;
            }
            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var red2 = new double[3];
            var green2 = new double[3];
            var blue2 = new double[3];

            Array bitmap = null;
            var intRs = surface as PdfIntRenderingSurface;
            int redOffset = 0, greenOffset = 0, blueOffset = 0, alphaOffset = 0;
            if (intRs != null)
            {
                bitmap = intRs.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                var byteRs = surface as PdfByteRenderingSurface;
                if (byteRs != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteRs.Bitmap;
                }
            }
            // The alpha byte is placed at the offset chosen above, so this line has to follow the
            // surface-type checks.
            pixel[alphaOffset] = (byte)alpha;
            if (maxY >= height)
            {
                maxY = height - 1;
            }

            for (; y <= maxY; y++)
            {
                var n = 0;
                for (var i = 0; i < 3; i++)
                {
                    var first = triangle[i];
                    var second = triangle[(i + 1) % 3];
                    if (
                        ChangeImage(y, first.cancelList, first.wrapperID, second.cancelList, second.wrapperID,
                                    ref edgeX[n]))
                    {
                        red2[n] = first.addressList + (second.addressList - first.addressList) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        green2[n] = first.activeLog + (second.activeLog - first.activeLog) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        blue2[n] = first.firstFont + (second.firstFont - first.firstFont) * (y - first.wrapperID) / (second.wrapperID - first.wrapperID);
                        n++;
                    }
                }
                // Fill only rows that cross exactly two edges, stepping colour from the left
                // crossing to the right.
                if (n == 2)
                {
                    int b0;
                    int b1;
                    int c0;
                    int c1;
                    if (edgeX[0] < edgeX[1])
                    {
                        b0 = (int)Math.Floor(edgeX[0]);
                        b1 = (int)Math.Ceiling(edgeX[1]);
                        c0 = 0;
                        c1 = 1;
                    }
                    else
                    {
                        b0 = (int)Math.Floor(edgeX[1]);
                        b1 = (int)Math.Ceiling(edgeX[0]);
                        c0 = 1;
                        c1 = 0;
                    }
                    var begin_ = b0;
                    var end = b1;

                    if (begin_ < 0)
                    {
                        begin_ = 0;
                    }
                    if (end > width)
                    {
                        end = width;
                    }
                    // Colour step per pixel across the unclipped span from b0 to b1.
                    var redInc = (red2[c1] - red2[c0]) / (b1 - b0);
                    var greenInc = (green2[c1] - green2[c0]) / (b1 - b0);
                    var blueInc = (blue2[c1] - blue2[c0]) / (b1 - b0);
                    var red = red2[c0] + (begin_ - b0) * redInc;
                    var green = green2[c0] + (begin_ - b0) * greenInc;
                    var blue = blue2[c0] + (begin_ - b0) * blueInc;

                    for (var x = begin_; x < end; x++)
                    {
                        red += redInc;
                        green += greenInc;
                        blue += blueInc;
                        pixel[redOffset] = (byte)(red * 255 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255 + 0.5);
                        // Row-major byte offset into the single buffer, valid for both int and
                        // byte surfaces.
                        Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
