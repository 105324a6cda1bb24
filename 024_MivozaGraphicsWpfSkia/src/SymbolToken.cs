/*
 * Paints PDF-style shadings into 32-bit pixel surfaces by walking device pixels or triangles and
 * writing colour straight into the bitmap. Every shading family comes in three overloads: one for
 * strip surfaces of int rows, one for strip surfaces of byte rows, and one for a plain surface
 * that picks an int or byte bitmap at run time. The function-based, axial and radial painters
 * invert the device transform and map each pixel back into shading space. They then derive a
 * colour there and write it; the axial and radial ones first fill a 256-entry colour table and
 * afterwards only look up indices. The mesh painters take vertices from a NodeManager, assemble
 * triangles and hand each one to FillTriangle, which scans it row by row with IntersectEdge and
 * blends the vertex colours. Int bitmaps get alpha, red, green and blue from the high byte down,
 * and byte bitmaps get red, green, blue and alpha in that order.
 */
using System;
using System.Collections.Generic;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Holds only static members, so the painters share no state beyond the constant below and each
    /// call works on its own local buffers.
    /// </summary>
    internal class SymbolToken
    {
        /// <summary>
        /// Number of entries in every colour table built below, and the first index that the axial
        /// and radial painters treat as past the end of the axis. Each entry takes 4 bytes, so 256
        /// entries fill the 1024-byte table arrays exactly.
        /// </summary>
        internal const int activeVersion = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It inverts the device transform and then combines it with the inverse of the
        /// shading dictionary's optional Matrix. Only the function-based painters call it; the
        /// axial and radial painters invert the transform alone and never read Matrix.
        /// </summary>
        private static MivaFen.Graphics.PdfMatrix GetDeviceToShadingMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix transform)
        {
            // Used unchanged when the dictionary carries no Matrix array.
            MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();
            // The as cast leaves matrixArray null both for a missing key and for a value that is
            // not an array, and both cases keep the default matrix built above.
            MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
            if (matrixArray != null)
            {
                // The six numbers are passed in array order as the six constructor arguments.
                shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0),
                    matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            // Invert runs on new matrices built from transform and shadingMatrix, not on the
            // caller's transform itself.
            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(transform);
            result.Invert();
            MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            result.Multiply(inverseShadingMatrix, true);
            return result;
        }

        /// <summary>
        /// Finds the x at which scanline y crosses the segment (x0,y0)-(x1,y1), using the y range
        /// of the segment with the lower end included and the upper end excluded. Horizontal
        /// segments return false so the caller never divides by a zero height.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1,
            ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }
            // The test is half-open in whichever direction the edge points: for an edge from y=2
            // to y=6, scanlines 2 through 5 hit it and 6 does not, and the same rows hit when the
            // two ends are swapped.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else if (y < y1 || y >= y0)
            {
                return false;
            }
            // Linear interpolation by the fraction of the edge's height covered so far. For
            // (0,0)-(10,4) and y=2 the fraction is 2/4, giving x=5; the swapped edge (10,4)-(0,0)
            // gives 10 + (-10)(-2)/(-4) = 5 as well.
            x = x0 + (x1 - x0)
                * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto an int strip surface. Each device pixel is mapped
        /// into shading space, kept only if it lands inside the Domain rectangle, and coloured by
        /// evaluating the shading function at that point. Pixels outside the Domain are left
        /// untouched, so whatever the bitmap held there shows through.
        /// </summary>
        internal static void LoadDeployment(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {

            // Computed once per call and reused for every pixel of the surface.
            MivaFen.Graphics.PdfMatrix inverse = GetDeviceToShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }
            // For this type the Domain holds four numbers [xmin xmax ymin ymax]. A missing
            // array means [0 1 0 1]; shorter arrays abort the fill.
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            // The bounds are used as given; if xMin exceeds xMax (or yMin exceeds yMax) every
            // point fails the test below and nothing is painted.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            // point and rgba are allocated once and reused for every pixel instead of being
            // created per pixel.
            double[] point = new double[2];
            double[] colorComponents;
            byte[] rgba = new byte[4];
            // In this int overload the packed pixel below takes alpha straight from the argument,
            // so this byte only matters to the byte overloads that copy rgba whole.
            rgba[3] = (byte)alpha;
            // Each row of a strip surface is its own int array, indexed by column.
            int[][] rows = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Integer pixel coordinates are mapped as they are, with no half-pixel offset,
                    // so the sample point for column 3 is x=3.0 in device space.
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    // The comparisons are inclusive, so a point lying exactly on a Domain edge is
                    // still painted.
                    if (shadingX < xMin ||
                        shadingX > xMax ||
                        shadingY < yMin ||
                        shadingY > yMax)
                    {
                        continue;
                    }
                    point[0] = shadingX;
                    point[1] = shadingY;
                    // The two shading-space coordinates go to CalculateColor, and its components
                    // are converted by the shading's colour space into bytes at the start of rgba;
                    // options are passed through unchanged.
                    colorComponents = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(colorComponents, 0,
                        rgba, 0, options);
                    // Packs alpha into the top byte with red, green and blue below it: alpha 255
                    // with red 10, green 20, blue 30 gives 0xFF0A141E, which reads as a negative
                    // int but holds those four bytes.
                    rows[y][x] = (alpha << 24)
                        + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }
        /// <summary>
        /// Follows the same walk as the int strip overload above, but copies each pixel as four
        /// bytes in red, green, blue, alpha order into a byte row.
        /// </summary>
        internal static void LoadDeployment(MivaFen.Rendering.Core.GraphicShading shading,
           MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface,
           MivaFen.Graphics.PdfMatrix transform,
           int alpha, int options)
        {
            MivaFen.Graphics.PdfMatrix inverse = GetDeviceToShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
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

            double[] point = new double[2];
            double[] colorComponents;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Each byte row holds four bytes per pixel, so column x starts at byte x*4.
            byte[][] rows = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    if (shadingX < xMin || shadingX > xMax
                        || shadingY < yMin || shadingY > yMax)
                    {
                        continue;
                    }
                    point[0] = shadingX;
                    point[1] = shadingY;
                    colorComponents = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(colorComponents, 0,
                        rgba, 0, options);
                    // All four bytes of rgba are copied, so the alpha byte set before the loop
                    // goes out with every pixel.
                    System.Buffer.BlockCopy(rgba, 0, rows[y],
                        x * 4, 4);
                }
            }

        }

        /// <summary>
        /// Paints an axial shading onto an int strip surface. Each pixel is projected onto the line
        /// from (x0,y0) to (x1,y1), the projection becomes an index into a 256-entry colour table,
        /// and indices before the start or past the end are either clamped or skipped depending on
        /// Extend. The table is built once per call, so the shading function runs 256 times
        /// whatever the surface size.
        /// </summary>
        internal static void SearchPage(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            // Coords must hold at least four numbers; a missing or shorter array leaves the
            // surface as it was.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            // Domain maps the 0..1 position along the axis to the value handed to the shading
            // function; it stays 0 to 1 when absent or holding fewer than two numbers.
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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
            // Squared axis length, the divisor that turns the dot product below into the fraction
            // travelled along the axis.
            double lengthSquared = dx * dx + dy * dy;

            // Only the device transform is inverted here; the shading dictionary's Matrix is not
            // applied by this painter.
            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
            inverse.Invert();

            int[][] rows = surface.Bitmap;

            // Byte offsets inside each 4-byte table entry: blue first and alpha last, so on a
            // little-endian machine a copied entry reads as an int with alpha in the top byte, the
            // same packing the function-based int painter writes.
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;

            double[] input = new double[1];
            double[] colorComponents;

            // 256 entries of 4 bytes each.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Fills every entry before any pixel is touched, because the pixel loop only copies
            // entries and never calls the shading function.
            for (int i = 0; i < activeVersion; i++)
            {
                // Entry i samples the domain at i/256 of its length: with Domain 0 to 1, entry 0
                // gets 0, entry 128 gets 0.5 and entry 255 gets about 0.996.
                input[0] = (domainEnd - domainStart)
                    * i / 256.0 + domainStart;
                colorComponents = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, options);
                colorTable[4 * i + alphaOffset] = (byte)alpha;
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];

            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    // The dot product of the pixel's offset with the axis, divided by the squared
                    // length, is the fraction along the axis; it is scaled by 255 and truncated
                    // toward zero. With Coords 0 0 100 0 and shading point (50,10) the dot product
                    // is 5000, over 10000 gives 0.5, and 127.5 becomes 127. Truncation also turns
                    // fractions between -1/255 and 0 into index 0.
                    int index = (int)(((shadingX - x0) * dx
                        + (shadingY - y0) * dy) / lengthSquared * 255);
                    // Before the start of the axis the pixel gets the first entry only when
                    // Extend[0] is set; otherwise it is left untouched.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= activeVersion)
                    {
                        // Past the end the pixel gets the last entry only when Extend[1] is set; a
                        // fraction of exactly 1 gives 255 and never reaches this branch.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // x*4 is a byte offset, which in an int row lands on element x.
                    System.Buffer.BlockCopy(colorTable, index * 4,
                        rows[y], x * 4, 4);
                }
            }

        }
        /// <summary>
        /// Byte strip twin of the axial painter above; the projection and table are the same and
        /// only the byte order inside each entry differs.
        /// </summary>
        internal static void SearchPage(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
            inverse.Invert();

            // Red first and alpha last, matching the red, green, blue, alpha layout of byte rows.
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;

            byte[][] rows = surface.Bitmap;

            double[] input = new double[1];
            double[] colorComponents;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < activeVersion; i++)
            {
                input[0] = (domainEnd - domainStart)
                    * i / 256.0 + domainStart;
                colorComponents = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, options);
                colorTable[4 * i + alphaOffset] = (byte)alpha;
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];

            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    // Same truncated fraction as the int overload; indices count as past the end
                    // only from 256, which a fraction of about 1.004 first reaches.
                    int index = (int)(((shadingX - x0) * dx
                        + (shadingY - y0) * dy) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= activeVersion)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Byte offset x*4 places the entry at column x of the byte row.
                    System.Buffer.BlockCopy(colorTable, index * 4,
                        rows[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Paints a radial shading onto an int strip surface by solving, for each pixel, which
        /// circle of the family blending from (x0,y0,r0) to (x1,y1,r1) passes through it. The
        /// parameter t of that circle picks an entry in a 256-entry colour table, and Extend
        /// decides what happens for t outside 0 to 1. Pixels that no circle reaches, or that only
        /// circles of negative radius reach, are left unpainted.
        /// </summary>
        internal static void UpdateComponent(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            // Coords must carry six numbers: the start centre and radius, then the end centre and
            // radius.
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            // Read in order x0, y0, r0, x1, y1, r1.
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient of t: the squared distance between the centres minus the
            // squared difference of the radii. It does not depend on the pixel, so it is computed
            // once; zero means the centre distance equals the radius difference and the equation
            // becomes linear.
            double quadA = (x0 - x1) *
                (x0 - x1) +
                (y0 - y1) * (y0 - y1)
                - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
            inverse.Invert();

            // Set when the end circle lies inside the start circle, which changes which of the two
            // roots is preferred below.
            bool startContainsEnd = false;

            if (r0 > r1)
            {
                // The centre distance is truncated to an int before the comparison: centres 2.9
                // apart with radii 5 and 2.5 compare 2 with 2.5 and count as contained.
                if ((int)Math.Sqrt((x0 - x1) *
                    (x0 - x1) + (y0 - y1) *
                    (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // Blue, green, red, alpha inside each 4-byte entry, the same layout as the axial int
            // painter.
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;
            int[][] rows = surface.Bitmap;

            double[] input = new double[1];
            double[] colorComponents;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Same 256-step sampling of the domain as the axial painters.
            for (int i = 0; i < activeVersion; i++)
            {
                input[0] = (domainEnd - domainStart)
                    * i / 256.0 + domainStart;
                colorComponents = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, options);
                colorTable[4 * i + alphaOffset] = (byte)alpha;
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];

            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    // With d the pixel's offset from the start centre, the circle condition is |d
                    // - t(c1-c0)|^2 = (r0 + t(r1-r0))^2; expanding and collecting t gives this
                    // linear coefficient, -2 times d dotted with the centre step plus r0 times the
                    // radius step.
                    double quadB = -2 *
                        ((shadingX - x0) *
                        (x1 - x0) +
                        (shadingY - y0) *
                        (y1 - y0)
                        + r0 * (r1 - r0));

                    // Constant term: the squared distance from the start centre minus r0 squared,
                    // negative when the pixel lies inside the start circle.
                    double quadC = ((shadingX - x0) * (shadingX - x0)
                        + (shadingY - y0) *
                        (shadingY - y0) -
                        r0 * r0);
                    double t;
                    // With quadA zero the equation reduces to quadB*t + quadC = 0, solved
                    // directly.
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB
                            - 4 * quadA * quadC;
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so it stays untouched.
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerRoot;
                        double largerRoot;
                        // Dividing by a negative 2*quadA reverses the order of the two roots, so
                        // the else branch swaps them to keep smallerRoot at or below largerRoot.
                        if (quadA > 0)
                        {
                            smallerRoot = (-quadB - root) / (2 * quadA);
                            largerRoot = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            // Example with both centres at the origin, r0 0 and r1 100, and the
                            // pixel at (50,0) in shading space: quadA is -10000, quadB 0 and quadC
                            // 2500, the discriminant is 1e8 and its root 1e4, so largerRoot is 0.5
                            // and smallerRoot -0.5; t becomes 0.5 and the index 127.
                            largerRoot = (-quadB - root) / (2 * quadA);
                            smallerRoot = (-quadB + root) / (2 * quadA);
                        }
                        // When the end circle sits inside the start circle, the smaller root is
                        // kept if it is not negative or the start is extended; otherwise the
                        // larger root is used.
                        if (startContainsEnd)
                        {
                            if (smallerRoot >= 0 || shading.Extend[0])
                            {
                                t = smallerRoot;
                            }
                            else
                            {
                                t = largerRoot;
                            }
                        }
                        else
                        {
                            // In every other layout the larger root is kept when it is at most 1
                            // or the end is extended; otherwise the smaller root is used.
                            if (largerRoot <= 1 || shading.Extend[1])
                            {
                                t = largerRoot;
                            }
                            else
                            {
                                t = smallerRoot;
                            }
                        }
                        // A negative radius at the chosen t is no real circle, so the pixel is
                        // skipped: with r0 10, r1 5 and t 3 the radius would be 10 + 3*(-5) = -5.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    // t is scaled by 255 and truncated toward zero; t 0.5 gives 127 and t 1 gives
                    // 255.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    // This is a separate if rather than an else, but an index just clamped to 0
                    // can never satisfy it.
                    if (index >= activeVersion)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // x*4 is a byte offset landing on int element x of the row.
                    System.Buffer.BlockCopy(colorTable, index * 4,
                        rows[y], x * 4, 4);
                }
            }

        }
        /// <summary>
        /// Byte strip twin of the radial painter above; the root solving is identical and only the
        /// table byte order and the row type change.
        /// </summary>
        internal static void UpdateComponent(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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

            double domainStart = 0;
            double domainEnd = 1;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) *
                (x0 - x1) +
                (y0 - y1) * (y0 - y1)
                - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) *
                    (x0 - x1) + (y0 - y1) *
                    (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // Red, green, blue, alpha inside each entry, matching the layout of byte rows.
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;

            byte[][] rows = surface.Bitmap;

            double[] input = new double[1];
            double[] colorComponents;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < activeVersion; i++)
            {
                input[0] = (domainEnd - domainStart)
                    * i / 256.0 + domainStart;
                colorComponents = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, options);
                colorTable[4 * i + alphaOffset] = (byte)alpha;
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];

            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    double quadB = -2 *
                        ((shadingX - x0) *
                        (x1 - x0) +
                        (shadingY - y0) *
                        (y1 - y0)
                        + r0 * (r1 - r0));

                    double quadC = ((shadingX - x0) * (shadingX - x0)
                        + (shadingY - y0) *
                        (shadingY - y0) -
                        r0 * r0);
                    double t;
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // Same discriminant as the int overload; its sign alone decides whether
                        // any circle reaches the pixel.
                        double discriminant = quadB * quadB
                            - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerRoot;
                        double largerRoot;
                        if (quadA > 0)
                        {
                            smallerRoot = (-quadB - root) / (2 * quadA);
                            largerRoot = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            largerRoot = (-quadB - root) / (2 * quadA);
                            smallerRoot = (-quadB + root) / (2 * quadA);
                        }
                        // Same root preference as the int overload, chosen by whether the end
                        // circle lies inside the start circle.
                        if (startContainsEnd)
                        {
                            if (smallerRoot >= 0 || shading.Extend[0])
                            {
                                t = smallerRoot;
                            }
                            else
                            {
                                t = largerRoot;
                            }
                        }
                        else
                        {
                            if (largerRoot <= 1 || shading.Extend[1])
                            {
                                t = largerRoot;
                            }
                            else
                            {
                                t = smallerRoot;
                            }
                        }

                        // Same negative-radius rejection as the int overload.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= activeVersion)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Byte offset x*4 is column x of a byte row with four bytes per pixel.
                    System.Buffer.BlockCopy(colorTable, index * 4,
                        rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh onto an int strip surface. Once InsertMethod returns
        /// true for the shading, vertices are taken one at a time through SearchNetwork, whose
        /// return value acts as an edge flag saying whether the vertex opens a new triangle or
        /// extends the previous one. Every triangle is filled as soon as it is assembled, and the
        /// loop runs until ListDevice becomes true.
        /// </summary>
        internal static void IncreaseIcon(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            // A new NodeManager is created for each call and dropped at its end; a false return
            // from InsertMethod ends the call before any vertex is taken.
            NodeManager reader = new NodeManager();
            if (!reader.InsertMethod(shading))
            {
                return;
            }
            // Placeholder vertices, so that even a first vertex with a non-zero flag finds three
            // objects to shift.
            AssemblyConverter[] triangle = new AssemblyConverter[]
            {
                new AssemblyConverter(), new AssemblyConverter(), new AssemblyConverter()
            };
            // ListDevice is tested only at the top of each pass, so a triangle assembled during a
            // pass is always filled.
            while (!reader.ListDevice)
            {
                AssemblyConverter vertex = new AssemblyConverter();
                // The new vertex object is handed to SearchNetwork, and the int it returns is
                // treated as the edge flag below.
                int edgeFlag = reader.SearchNetwork(vertex,
                    transform, options);
                // Flag 0: the vertex just taken becomes the first corner, and SearchNetwork is
                // called again with the objects already sitting in slots 1 and 2.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        reader.SearchNetwork(triangle[i],
                            transform, options);
                    }
                }
                else
                {
                    // For a previous triangle (A,B,C) and new vertex D, flag 1 keeps the last two
                    // corners and gives (B,C,D); any other non-zero flag keeps the first and last
                    // and gives (A,C,D).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // The same three-slot array is filled and then reshuffled on the next pass, so
                // triangles are drawn one at a time and never collected.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Byte strip twin of the free-form mesh painter above; only the FillTriangle overload it
        /// calls differs.
        /// </summary>
        internal static void IncreaseIcon(MivaFen.Rendering.Core.GraphicShading shading,
           MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface,
           MivaFen.Graphics.PdfMatrix transform,
           int alpha, int options)
        {
            NodeManager reader = new NodeManager();
            if (!reader.InsertMethod(shading))
            {
                return;
            }
            AssemblyConverter[] triangle = new AssemblyConverter[]
            {
                new AssemblyConverter(),
                new AssemblyConverter(), new AssemblyConverter()
            };
            while (!reader.ListDevice)
            {
                AssemblyConverter vertex = new AssemblyConverter();
                int edgeFlag = reader.SearchNetwork(vertex,
                    transform, options);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        reader.SearchNetwork(triangle[i],
                            transform, options);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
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
        /// Allocates room for two rows of the lattice, fills the first row through single-vertex
        /// reads and leaves empty vertices in the second row. It returns null if any read fails.
        /// </summary>
        private static AssemblyConverter[] ReadFirstRows(NodeManager reader, int verticesPerRow,
            MivaFen.Graphics.PdfMatrix transform, int options)
        {
            // Two rows' worth of slots, computed as a long from the row length doubled.
            long count = (long)verticesPerRow << 1;
            List<AssemblyConverter> read = new List<AssemblyConverter>();
            // Each vertex is read into its own one-element array, and that vertex object is then
            // kept in the list.
            while (read.Count < verticesPerRow)
            {
                AssemblyConverter[] vertex = new AssemblyConverter[] { new AssemblyConverter() };
                if (!reader.ToggleDevice(vertex, 0, 1, transform, options))
                {
                    return null;
                }
                read.Add(vertex[0]);
            }
            // The second row's slots are placeholders that TestSelection overwrites through
            // ToggleDevice before drawing; with 4 vertices per row the result has 8 entries, 4
            // read and 4 empty.
            while (read.Count < count)
            {
                read.Add(new AssemblyConverter());
            }
            return read.ToArray();
        }

        /// <summary>
        /// Paints a lattice-form mesh onto an int strip surface. The vertex buffer holds two rows
        /// side by side; each pass reads a new row into the half not holding the previous row,
        /// splits every quad between the two rows into two triangles, fills them and swaps the
        /// roles of the halves. The loop ends only when ToggleDevice returns false for a new row.
        /// </summary>
        internal static void TestSelection(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            // VerticesPerRow defaults to 0 when missing; fewer than two vertices per row cannot
            // form a quad, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            NodeManager reader = new NodeManager();
            if (!reader.InsertMethod(shading))
            {
                return;
            }
            // A null result means the first row could not be read in full, and nothing is drawn.
            AssemblyConverter[] vertices = ReadFirstRows(reader, verticesPerRow, transform, options);
            if (vertices == null)
            {
                return;
            }
            // 0 means the row already read sits in the first half of the buffer.
            int currentRow = 0;
            while (true)
            {
                // With n vertices per row, currentRow 0 puts the previous row at slots 0..n-1 and
                // the new one at n..2n-1; currentRow 1 swaps the halves.
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                // A failed read ends the whole mesh; triangles from earlier passes stay painted.
                if (!reader.ToggleDevice(vertices, nextStart, verticesPerRow,
                    transform, options))
                {
                    return;
                }
                // One array is reused for every quad in the row, its slots overwritten before each
                // FillTriangle.
                AssemblyConverter[] triangle = new AssemblyConverter[3];


                for (int i = 1; i < verticesPerRow; ++i)
                {
                    // For column i the quad has corners previous[i-1], previous[i], next[i-1] and
                    // next[i]; the first triangle is (previous[i], next[i-1], previous[i-1]) and
                    // the second replaces previous[i-1] with next[i], so both share the diagonal
                    // from previous[i] to next[i-1]. With 3 per row and currentRow 0 the triangles
                    // use slots (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                    triangle[0] = vertices[previousStart + i];
                    triangle[1] = vertices[nextStart + i - 1];
                    triangle[2] = vertices[previousStart + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // The row just read becomes the previous row for the next pass, so each row is
                // read once and used twice.
                currentRow = 1 - currentRow;
            }
        }
        /// <summary>
        /// Byte strip twin of the lattice painter above; only the FillTriangle overload it calls
        /// differs.
        /// </summary>
        internal static void TestSelection(MivaFen.Rendering.Core.GraphicShading shading,
         MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface,
         MivaFen.Graphics.PdfMatrix transform,
         int alpha, int options)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            NodeManager reader = new NodeManager();
            if (!reader.InsertMethod(shading))
            {
                return;
            }
            AssemblyConverter[] vertices = ReadFirstRows(reader, verticesPerRow, transform, options);
            if (vertices == null)
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (!reader.ToggleDevice(vertices, nextStart, verticesPerRow,
                    transform, options))
                {
                    return;
                }
                AssemblyConverter[] triangle = new AssemblyConverter[3];


                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = vertices[previousStart + i];
                    triangle[1] = vertices[nextStart + i - 1];
                    triangle[2] = vertices[previousStart + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + i];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }
        /// <summary>
        /// Fills one triangle on an int strip surface by scanning its rows. For each row it finds
        /// the edges crossed, interpolates red, green and blue along those edges by y, and then
        /// interpolates linearly across the span between the two crossings. The code reads each
        /// vertex's currentUri as y, activeVersion as x, and valuesLength, rootLine and
        /// addressDisposed as red, green and blue, which it scales by 255 when writing.
        /// </summary>
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha,
            AssemblyConverter[] vertices)
        {
            // minY and maxY bound the rows that need scanning.
            double minY = vertices[0].currentUri;
            double maxY = vertices[0].currentUri;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].currentUri)
                {
                    minY = vertices[i].currentUri;
                }
                if (maxY < vertices[i].currentUri)
                {
                    maxY = vertices[i].currentUri;
                }
            }
            // All three vertices on one y give no area, so nothing is drawn.
            if (minY == maxY)
            {
                return;
            }
            // Floor and ceiling widen the range to whole rows; vertices at y 2.4, 5 and 7.6 give
            // rows 2 through 8 before clamping.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            // Rows above the surface are skipped by starting at row 0.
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
            // Blue, green, red, alpha inside each pixel's 4 bytes, which on a little-endian
            // machine matches the int packing of the other int painters.
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;
            int[][] rows = surface.Bitmap;
            // Alpha is fixed for the whole triangle; only the three colour bytes change per pixel.
            pixel[alphaOffset] = (byte)alpha;
            // Rows below the surface are cut off at the last row; when lastRow ends up below
            // firstRow the row loop does not run at all.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int y = firstRow; y <= lastRow; ++y)
            {
                // count collects crossings with the scanline. Only spans with exactly two
                // crossings are filled; a vertex shared by two edges counts once, because each
                // edge excludes its upper end.
                int count = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    AssemblyConverter start = vertices[edge];
                    AssemblyConverter end = vertices[(edge + 1) % 3];
                    // Each edge runs from vertex k to vertex k+1, with the third wrapping back to
                    // the first, and a crossing is stored in the next free slot of edgeX.
                    if (IntersectEdge(
                        y, start.activeVersion, start.currentUri,
                        end.activeVersion, end.currentUri, ref edgeX[count]))
                    {
                        // Colours use the same fraction along the edge as x: halfway between y 0
                        // and y 10, a red of 0.2 at the start and 0.6 at the end gives 0.4.
                        edgeRed[count] = start.valuesLength + (end.valuesLength
                            - start.valuesLength) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        edgeGreen[count] = start.rootLine + (end.rootLine
                            - start.rootLine) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        edgeBlue[count] = start.addressDisposed + (end.addressDisposed
                            - start.addressDisposed) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        ++count;
                    }
                }
                // For vertices (0,0), (10,0) and (5,10), row 0 finds two crossings and is filled,
                // while row 10, touching only the apex, finds none and is skipped.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftEdge;
                    int rightEdge;
                    // Crossings arrive in edge order, not left to right, so they are sorted here
                    // and the colour ends follow the same order.
                    if (edgeX[0] < edgeX[1])
                    {
                        // Floor on the left and ceiling on the right widen the span to whole
                        // pixels: crossings at 2.3 and 7.6 give left 2 and right 8, so columns 2
                        // through 7 are written.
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
                    int startX = left;
                    int endX = right;
                    // Clipping to the surface changes only the loop bounds; the colour step still
                    // divides by the unclipped span.
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    // Per-column change of each colour across the span; red going from 0.2 to 0.8
                    // over a span of 6 columns steps by 0.1.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    // When the span starts left of column 0, the starting colour is advanced by
                    // the skipped columns so the visible part keeps the same gradient: left -3
                    // with a red step of 0.1 starts column 0 at the left red plus 0.3.
                    double red = edgeRed[leftEdge] + (startX - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; ++x)
                    {
                        // Each colour is advanced before its pixel is written, so column startX
                        // receives the value one step in from the left crossing.
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Adding 0.5 before the byte cast rounds to the nearest value: 0.5 becomes
                        // 128 and 1.0 becomes 255.
                        pixel[redOffset] = (byte)(red * 255 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255 + 0.5);
                        // Writes the 4 bytes at byte offset x*4, which is int element x of row y.
                        System.Buffer.BlockCopy(pixel, 0, rows[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip twin of the triangle filler above; only the byte order of the pixel buffer
        /// and the row type differ.
        /// </summary>
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha,
            AssemblyConverter[] vertices)
        {
            double minY = vertices[0].currentUri;
            double maxY = vertices[0].currentUri;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].currentUri)
                {
                    minY = vertices[i].currentUri;
                }
                if (maxY < vertices[i].currentUri)
                {
                    maxY = vertices[i].currentUri;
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
            // Red, green, blue, alpha, matching the layout of byte rows.
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;
            byte[][] rows = surface.Bitmap;
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int y = firstRow; y <= lastRow; ++y)
            {
                int count = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    AssemblyConverter start = vertices[edge];
                    AssemblyConverter end = vertices[(edge + 1) % 3];
                    if (IntersectEdge(
                        y, start.activeVersion, start.currentUri,
                        end.activeVersion, end.currentUri, ref edgeX[count]))
                    {
                        edgeRed[count] = start.valuesLength + (end.valuesLength
                            - start.valuesLength) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        edgeGreen[count] = start.rootLine + (end.rootLine
                            - start.rootLine) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        edgeBlue[count] = start.addressDisposed + (end.addressDisposed
                            - start.addressDisposed) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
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
                    int startX = left;
                    int endX = right;
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startX - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; ++x)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redOffset] = (byte)(red * 255 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255 + 0.5);
                        // Byte offset x*4 is column x of a byte row holding four bytes per pixel.
                        System.Buffer.BlockCopy(pixel, 0, rows[y], x * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Function-based painter for a plain surface whose bitmap is one flat array. It checks at
        /// run time whether the surface is the int kind or the byte kind and paints that one, doing
        /// nothing for any other kind. Pixels are addressed row by row as y*width+x.
        /// </summary>
        internal static void LoadDeployment(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            MivaFen.Graphics.PdfMatrix inverse = GetDeviceToShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }
            // Same Domain handling as the strip overloads: four numbers are needed, and a missing
            // array counts as 0 to 1 on both axes.
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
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
            double[] point = new double[2];
            double[] colorComponents;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // The int kind is tried first; the byte kind is consulted only when this cast yields
            // null.
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] pixels = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double shadingX = x;
                        double shadingY = y;
                        inverse.TransformPoint(ref shadingX, ref shadingY);
                        if (shadingX < xMin ||
                        shadingX > xMax ||
                        shadingY < yMin ||
                        shadingY > yMax)
                        {
                            continue;
                        }
                        point[0] = shadingX;
                        point[1] = shadingY;
                        colorComponents = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgba, 0, options);
                        // Same packing as the int strip overload, at element y*width+x of the flat
                        // array: row 2, column 5 of a 100-wide surface is element 205.
                        pixels[y * width + x] = (alpha << 24) + (rgba[0] << 16)
                            + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else
            {
                // Any surface that is neither kind falls through both checks and is left
                // unpainted.
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] pixels = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double shadingX = x;
                            double shadingY = y;
                            inverse.TransformPoint(ref shadingX, ref shadingY);
                            if (shadingX < xMin || shadingX > xMax
                        || shadingY < yMin || shadingY > yMax)
                            {
                                continue;
                            }
                            point[0] = shadingX;
                            point[1] = shadingY;
                            colorComponents = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgba, 0, options);
                            // Four bytes per pixel, so the flat byte offset is (y*width+x)*4; row
                            // 2, column 5 of a 100-wide surface starts at byte 820.
                            System.Buffer.BlockCopy(rgba, 0, pixels, (y * width
                                + x) * 4, 4);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Axial painter for a plain surface: it picks the byte layout from the surface's run-time
        /// kind, then builds the same table and projects pixels as the strip overloads do, writing
        /// into one flat bitmap.
        /// </summary>
        internal static void SearchPage(MivaFen.Rendering.Core.GraphicShading shading,
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface,
            MivaFen.Graphics.PdfMatrix transform,
            int alpha, int options)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
            inverse.Invert();

            // pixels stays null for a surface of neither kind, and the check further down then
            // skips all painting, including the table build.
            Array pixels = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            // Int kind: blue, green, red, alpha inside each entry, matching the int strip
            // painters.
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    // Byte kind: red, green, blue, alpha, matching the byte strip painters.
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    pixels = byteSurface.Bitmap;
                }
            }

            if (pixels != null)
            {
                double[] input = new double[1];
                double[] colorComponents;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                // The table entries are laid out with the offsets chosen above, so one copy per
                // pixel suits either bitmap kind.
                for (int i = 0; i < activeVersion; i++)
                {
                    input[0] = (domainEnd - domainStart)
                        * i / 256.0 + domainStart;
                    colorComponents = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, options);
                    colorTable[4 * i + alphaOffset] = (byte)alpha;
                    colorTable[4 * i + redOffset] = rgb[0];
                    colorTable[4 * i + greenOffset] = rgb[1];
                    colorTable[4 * i + blueOffset] = rgb[2];

                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double shadingX = x;
                        double shadingY = y;
                        inverse.TransformPoint(ref shadingX, ref shadingY);
                        // Same truncated fraction along the axis as the strip overloads.
                        int index = (int)(((shadingX - x0) * dx
                            + (shadingY - y0) * dy) / lengthSquared * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= activeVersion)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // Buffer.BlockCopy counts in bytes for any primitive array, so the offset
                        // (y*width+x)*4 addresses the same pixel whether pixels holds ints or
                        // bytes.
                        System.Buffer.BlockCopy(colorTable, index * 4, pixels, (y * width + x) * 4, 4);
                    }
                }
            }

        }

        /// <summary>
        /// Radial painter for a plain surface, following the same steps as the strip overloads but
        /// writing into one flat bitmap whose byte order depends on the surface's run-time kind.
        /// </summary>
        internal static void UpdateComponent(MivaFen.Rendering.Core.GraphicShading shading,
          MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface,
          MivaFen.Graphics.PdfMatrix transform,
          int alpha, int options)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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

            double domainStart = 0;
            double domainEnd = 1;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) *
                (x0 - x1) +
                (y0 - y1) * (y0 - y1)
                - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) *
                    (x0 - x1) + (y0 - y1) *
                    (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // Stays null for an unknown surface kind, and then all work below is skipped.
            Array pixels = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    pixels = byteSurface.Bitmap;
                }
            }

            // The quadratic setup above runs before this check, but the per-pixel solving and the
            // table build happen only for a known surface kind.
            if (pixels != null)
            {
                double[] input = new double[1];
                double[] colorComponents;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < activeVersion; i++)
                {
                    input[0] = (domainEnd - domainStart)
                        * i / 256.0 + domainStart;
                    colorComponents = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, options);
                    colorTable[4 * i + alphaOffset] = (byte)alpha;
                    colorTable[4 * i + redOffset] = rgb[0];
                    colorTable[4 * i + greenOffset] = rgb[1];
                    colorTable[4 * i + blueOffset] = rgb[2];

                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double shadingX = x;
                        double shadingY = y;
                        // Same per-pixel coefficients as the strip overloads, from the pixel's
                        // offset to the start centre.
                        inverse.TransformPoint(ref shadingX, ref shadingY);
                        double quadB = -2 *
                            ((shadingX - x0) *
                            (x1 - x0) +
                            (shadingY - y0) *
                            (y1 - y0)
                            + r0 * (r1 - r0));

                        double quadC = ((shadingX - x0) * (shadingX - x0)
                            + (shadingY - y0) *
                            (shadingY - y0) -
                            r0 * r0);
                        double t;
                        // Linear case when the circles' centre distance equals their radius
                        // difference, as in the strip overloads.
                        if (quadA == 0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB
                                - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double smallerRoot;
                            double largerRoot;
                            if (quadA > 0)
                            {
                                smallerRoot = (-quadB - root) / (2 * quadA);
                                largerRoot = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                largerRoot = (-quadB - root) / (2 * quadA);
                                smallerRoot = (-quadB + root) / (2 * quadA);
                            }
                            // Same root preference as the strip overloads, chosen by whether the
                            // end circle lies inside the start circle.
                            if (startContainsEnd)
                            {
                                if (smallerRoot >= 0 || shading.Extend[0])
                                {
                                    t = smallerRoot;
                                }
                                else
                                {
                                    t = largerRoot;
                                }
                            }
                            else
                            {
                                if (largerRoot <= 1 || shading.Extend[1])
                                {
                                    t = largerRoot;
                                }
                                else
                                {
                                    t = smallerRoot;
                                }
                            }
                            // Circles of negative radius are skipped here too.
                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                        int index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= activeVersion)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // Flat byte offset of pixel (x,y), valid for both bitmap kinds.
                        System.Buffer.BlockCopy(colorTable, index * 4, pixels, (y * width + x) * 4, 4);
                    }
                }
            }

        }

        /// <summary>
        /// Free-form mesh painter for a plain surface; the surface kind is resolved inside
        /// FillTriangle for each triangle rather than once here.
        /// </summary>
        internal static void IncreaseIcon(MivaFen.Rendering.Core.GraphicShading shading,
          MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface,
          MivaFen.Graphics.PdfMatrix transform,
          int alpha, int options)
        {
            NodeManager reader = new NodeManager();
            if (!reader.InsertMethod(shading))
            {
                return;
            }
            AssemblyConverter[] triangle = new AssemblyConverter[]
            {
                new AssemblyConverter(), new AssemblyConverter(), new AssemblyConverter()
            };
            while (!reader.ListDevice)
            {
                AssemblyConverter vertex = new AssemblyConverter();
                int edgeFlag = reader.SearchNetwork(vertex,
                    transform, options);
                // Same edge-flag handling as the strip overloads: 0 opens a new triangle, 1 keeps
                // the last two corners, any other value keeps the first and last.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        reader.SearchNetwork(triangle[i],
                            transform, options);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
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
        /// Lattice painter for a plain surface, using the same two-row buffer and the same split of
        /// each quad into two triangles as the strip overloads.
        /// </summary>
        internal static void TestSelection(MivaFen.Rendering.Core.GraphicShading shading,
           MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface,
           MivaFen.Graphics.PdfMatrix transform,
           int alpha, int options)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            NodeManager reader = new NodeManager();
            if (!reader.InsertMethod(shading))
            {
                return;
            }
            AssemblyConverter[] vertices = ReadFirstRows(reader, verticesPerRow, transform, options);
            if (vertices == null)
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                // Reads the new row into the half of the buffer not holding the previous row; a
                // false return ends the mesh.
                if (!reader.ToggleDevice(vertices, nextStart, verticesPerRow,
                    transform, options))
                {
                    return;
                }
                AssemblyConverter[] triangle = new AssemblyConverter[3];


                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = vertices[previousStart + i];
                    triangle[1] = vertices[nextStart + i - 1];
                    triangle[2] = vertices[previousStart + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + i];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Triangle filler for a plain surface: it resolves the bitmap and byte order from the
        /// surface's run-time kind on every call, then scans rows as the strip overloads do.
        /// </summary>
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha,
            AssemblyConverter[] vertices)
        {
            double minY = vertices[0].currentUri;
            double maxY = vertices[0].currentUri;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].currentUri)
                {
                    minY = vertices[i].currentUri;
                }
                if (maxY < vertices[i].currentUri)
                {
                    maxY = vertices[i].currentUri;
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

            // Offsets stay 0 and pixels stays null when the surface is neither kind.
            Array pixels = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    pixels = byteSurface.Bitmap;
                }
            }

            // The alpha byte goes to whichever offset the chosen layout assigned to it.
            pixel[alphaOffset] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int y = firstRow; y <= lastRow; ++y)
            {
                // Crossings are collected per row exactly as in the strip overloads.
                int count = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    AssemblyConverter start = vertices[edge];
                    AssemblyConverter end = vertices[(edge + 1) % 3];
                    if (IntersectEdge(
                        y, start.activeVersion, start.currentUri,
                        end.activeVersion, end.currentUri, ref edgeX[count]))
                    {
                        edgeRed[count] = start.valuesLength + (end.valuesLength
                            - start.valuesLength) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        edgeGreen[count] = start.rootLine + (end.rootLine
                            - start.rootLine) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
                        edgeBlue[count] = start.addressDisposed + (end.addressDisposed
                            - start.addressDisposed) * (y - start.currentUri)
                            / (end.currentUri - start.currentUri);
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
                    int startX = left;
                    int endX = right;
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startX - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; ++x)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redOffset] = (byte)(red * 255 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255 + 0.5);
                        // Flat byte offset (y*width+x)*4, addressing the same pixel in an int or a
                        // byte bitmap.
                        System.Buffer.BlockCopy(pixel, 0, pixels, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
