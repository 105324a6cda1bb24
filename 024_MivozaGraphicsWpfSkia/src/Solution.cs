/*
 * Rasterizes shadings straight into a rendering surface's pixel buffer. There is one overload set
 * per surface kind: strip surfaces with int rows, strip surfaces with byte rows, and flat surfaces
 * whose single array is either int or byte. The function-based, axial and radial routines map
 * every device pixel back into shading space through an inverted matrix. The axial and radial
 * routines first bake a table of generator packed colors and then only index it per pixel, while
 * the function-based routine evaluates the shading at every pixel. The mesh routines pull vertices
 * from a FileDesigner, build triangles and pass them to SearchGroup, which scan-converts each one
 * using ConnectPath. No state is shared between calls, so the methods can run in any order.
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
    /// Holds only static helpers. The constructor does nothing, and no instance ever carries state.
    /// </summary>
    internal class Solution
    {
        /// <summary>
        /// Number of entries in the gradient tables built by FindVector and OpenAssistant. Each
        /// entry takes four bytes, so a table is 1024 bytes. Per-pixel indices are clamped to 255,
        /// which matches only while this stays 256.
        /// </summary>
        internal const int generator = 256;

        public Solution()
        {

        }
        /// <summary>
        /// Builds the matrix that carries a device pixel back into shading space. It inverts the
        /// caller's current matrix and the shading's own Matrix entry, then combines them with
        /// Multiply. The second argument of Multiply fixes which inverse is applied first. The
        /// result is always a new object and is never null.
        /// </summary>
        static PdfMatrix ShowStub(GraphicShading shading, PdfMatrix currentMatrix)
        {
            // Stays at its default value when the shading dictionary has no Matrix entry.
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The as cast yields null both when the key is absent and when its value is not an
            // array, so both cases fall back to the default matrix.
            PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
            {
                // The six array elements are passed in order as the six matrix coefficients.
                shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
            }

            // Invert works in place on the receiver, so it runs on a new matrix built from
            // currentMatrix rather than on the argument.
            PdfMatrix targetMatrix = new PdfMatrix(currentMatrix);
            targetMatrix.Invert();
            PdfMatrix inversedShadingMatrix = new PdfMatrix(shadingMatrix);
            inversedShadingMatrix.Invert();

            // After this step, a point transformed by targetMatrix has been undone through both
            // the page transform and the shading's own transform.
            targetMatrix.Multiply(inversedShadingMatrix, true);
            return targetMatrix;
        }

        /// <summary>
        /// Finds where the edge from (startX, startY) to (endX, endY) crosses scanline y and writes
        /// that x through the ref parameter. It returns true only on a hit, and leaves x untouched
        /// otherwise. The row range is half-open, lower end included and upper end excluded, so a
        /// vertex shared by two edges is counted once. Example: edge (0,0) to (10,10) gives x = 4
        /// for y = 4, but returns false for y = 10.
        /// </summary>
        static bool ConnectPath(int y, double startX, double startY, double endX, double endY, ref double x)
        {
            // A horizontal edge never crosses a scanline in a single point. Rejecting it here also
            // keeps the division below from dividing by zero.
            if (startY == endY)
            {
                return false;
            }
            // Both orientations are tested against the same half-open interval, so the edge
            // direction does not change which rows count.
            if (startY < endY)
            {
                if (y < startY || y >= endY)
                {
                    return false;
                }
            }
            else
            {
                if (y < endY || y >= startY)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. Example: start (2,0), end (6,8), y = 4 gives 2
            // + 4 * 4/8 = 4.
            x = startX + (endX - startX) * (y - startY) / (endY - startY);

            return true;
        }

        /// <summary>
        /// Paints a function-based shading into a strip surface with int rows. Every pixel is
        /// mapped into shading space and checked against the Domain rectangle. The two coordinates
        /// are then passed to CalculateColor, converted to RGB and packed as one int. Pixels that
        /// fall outside the domain keep whatever the bitmap already held.
        /// </summary>
        internal static void SortImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {

            PdfMatrix targetMatrix = ShowStub(shading, matrix);
            if (targetMatrix == null)
            {
                return;
            }
            // With no Domain array, the unit square [0 1 0 1] is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain with fewer than four numbers cannot describe a rectangle, so nothing is
            // drawn.
            if (domain.Length < 4)
            {
                return;
            }
            double domainXMin = domain.GetElementAsNumber(0);
            double domainXMax = domain.GetElementAsNumber(1);
            double domainYMin = domain.GetElementAsNumber(2);
            double domainYMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            // One input buffer is reused for every pixel instead of being allocated per pixel.
            double[] inputValues = new double[2];
            double[] colorComponents;

            // The alpha byte in slot 3 is set once here. ConvertToRgb fills the color channels
            // starting at index 0 for each pixel.
            byte[] colors = new byte[4];
            colors[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            // Covers every pixel of the strip; each y indexes one row array of the bitmap.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = (double)x;
                    double yd = (double)y;
                    // The pixel's integer corner, with no half-pixel offset, is mapped into
                    // shading space.
                    targetMatrix.TransformPoint(ref xd, ref yd);

                    // The domain bounds are inclusive on both ends. Example: with domain [0 1 0
                    // 1], a point at (1.0, 0.5) is drawn and one at (1.01, 0.5) is skipped.
                    if (xd < domainXMin || xd > domainXMax || yd < domainYMin || yd > domainYMax)
                    {
                        continue;
                    }

                    inputValues[0] = xd;
                    inputValues[1] = yd;
                    // CalculateColor receives the point as (x, y) in shading space and returns the
                    // components of the shading's color space.
                    colorComponents = shading.CalculateColor(inputValues);


                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                    // Packs the pixel as alpha in the top byte, then red, green and blue. Example:
                    // alpha 255 with RGB 10, 20, 30 gives 0xFF0A141E.
                    bitmap[y][x] = (alpha << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2];
                }
            }
        }

        /// <summary>
        /// Same sampling as the int-strip overload, but the four bytes of colors are copied as they
        /// stand into the byte row.
        /// </summary>
        internal static void SortImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix targetMatrix = ShowStub(shading, matrix);
            if (targetMatrix == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double domainXMin = domain.GetElementAsNumber(0);
            double domainXMax = domain.GetElementAsNumber(1);
            double domainYMin = domain.GetElementAsNumber(2);
            double domainYMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] inputValues = new double[2];
            double[] colorComponents;

            byte[] colors = new byte[4];
            // Slot 3 holds alpha, so each pixel lands in the row as R, G, B, A.
            colors[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = (double)x;
                    double yd = (double)y;
                    targetMatrix.TransformPoint(ref xd, ref yd);

                    if (xd < domainXMin || xd > domainXMax || yd < domainYMin || yd > domainYMax)
                    {
                        continue;
                    }

                    inputValues[0] = xd;
                    inputValues[1] = yd;
                    colorComponents = shading.CalculateColor(inputValues);


                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                    // The destination offset is in bytes: pixel x starts at byte 4x of its row.
                    Buffer.BlockCopy(colors, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial gradient into a strip surface with int rows. Coords supplies the axis
        /// start (x0, y0) and end (x1, y1). A table of generator colors is sampled evenly over the
        /// Domain first. Each pixel is then projected onto the axis to get a parameter t, which is
        /// scaled to a table index. The Extend flags decide whether pixels before the start or past
        /// the end get the end color or are skipped.
        /// </summary>
        internal static void FindVector(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Without at least four numbers there is no axis, so nothing is drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double domainXMin = 0;
            double domainXMax = 1;

            // The Domain defaults to [0, 1]. It is only overridden when it has at least two
            // entries.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainXMin = domain.GetElementAsNumber(0);
                    domainXMax = domain.GetElementAsNumber(1);
                }
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);

            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double deltaX = x1 - x0;
            double deltaY = y1 - y0;

            // This is the squared axis length, the denominator of the projection below. If both
            // axis points coincide it is zero.
            double distance = deltaX * deltaX + deltaY * deltaY;

            // Only the passed matrix is inverted here, so device pixels are mapped back through it
            // alone.
            PdfMatrix targetMatrix = new PdfMatrix(matrix);
            targetMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            double[] inputValues = new double[1];
            double[] colorComponents;

            // Four bytes per table entry, so a whole entry can be block-copied into the bitmap in
            // one call.
            byte[] gradient = new byte[Solution.generator * 4];


            // For int rows each entry is stored as B, G, R, A. On a little-endian machine that
            // reads back as an int with alpha in the top byte, the same layout SortImage packs.
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;

            byte[] colors = new byte[3];

            for (int i = 0; i < Solution.generator; i++)
            {

                // Entry i samples the domain at fraction i/256. Example: domain [0, 1] gives 0 for
                // i = 0, 0.5 for i = 128 and 255/256 for i = 255.
                inputValues[0] = ((domainXMax - domainXMin) * (i / ((double)Solution.generator))) + domainXMin;
                colorComponents = shading.CalculateColor(inputValues);

                shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                // Every entry carries the same caller-supplied alpha, so the table only varies in
                // color.
                gradient[4 * i + alphaOffset] = (byte)alpha;
                gradient[4 * i + redOffset] = colors[0];
                gradient[4 * i + greenOffset] = colors[1];
                gradient[4 * i + blueOffset] = colors[2];
            }

            for (int deviceY = 0; deviceY < height; deviceY++)
            {
                for (int deviceX = 0; deviceX < width; deviceX++)
                {
                    double xd = (double)deviceX;
                    double yd = (double)deviceY;
                    // Maps the device pixel into the gradient's coordinate space before it is
                    // projected.
                    targetMatrix.TransformPoint(ref xd, ref yd);

                    // t is the dot product of (pixel minus start) with the axis, divided by the
                    // squared length; it is then scaled by 255 and truncated toward zero. Example:
                    // axis (0,0) to (100,0) and a mapped point (50, 7) give t = 0.5 and index 127.
                    // Values of t between -1/255 and 0 truncate to 0 and skip the extend test.
                    int startIndex = (int)((((xd - x0) * deltaX + (yd - y0) * deltaY) / distance) * 255);

                    // The pixel lies before the axis start. It gets the first table color only if
                    // Extend[0] is set; otherwise it is left untouched.
                    if (startIndex < 0)
                    {
                        // Extend at beginning.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        startIndex = 0;
                    }
                    else if (startIndex >= Solution.generator)
                    {
                        // Extend at end.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        startIndex = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so offset 4 * deviceX selects int element
                    // deviceX of the row.
                    Buffer.BlockCopy(gradient, startIndex * 4, bitmap[deviceY], deviceX * 4, 4);
                }
            }


        }

        /// <summary>
        /// Same axial gradient as the int-strip overload, writing byte rows instead. Only the
        /// channel order inside each table entry differs.
        /// </summary>
        internal static void FindVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double domainXMin = 0;
            double domainXMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainXMin = domain.GetElementAsNumber(0);
                    domainXMax = domain.GetElementAsNumber(1);
                }
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);

            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double deltaX = x1 - x0;
            double deltaY = y1 - y0;

            double distance = deltaX * deltaX + deltaY * deltaY;

            PdfMatrix targetMatrix = new PdfMatrix(matrix);
            targetMatrix.Invert();

            byte[][] bitmap = surface.Bitmap;
            double[] inputValues = new double[1];
            double[] colorComponents;

            byte[] gradient = new byte[Solution.generator * 4];


            int alphaOffset = 3;
            // For byte rows each table entry is laid out R, G, B, A, the same order SortImage uses
            // for this surface kind.
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;

            byte[] colors = new byte[3];

            // The literal 256 equals generator, so the table is filled completely.
            for (int i = 0; i < 256; i++)
            {

                inputValues[0] = ((domainXMax - domainXMin) * (i / ((double)Solution.generator))) + domainXMin;
                colorComponents = shading.CalculateColor(inputValues);

                shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                gradient[4 * i + alphaOffset] = (byte)alpha;
                gradient[4 * i + redOffset] = colors[0];
                gradient[4 * i + greenOffset] = colors[1];
                gradient[4 * i + blueOffset] = colors[2];
            }

            for (int deviceY = 0; deviceY < height; deviceY++)
            {
                for (int deviceX = 0; deviceX < width; deviceX++)
                {
                    double xd = (double)deviceX;
                    double yd = (double)deviceY;
                    targetMatrix.TransformPoint(ref xd, ref yd);

                    // Same projection as in the int-strip overload: t along the axis, scaled by
                    // 255 and truncated.
                    int startIndex = (int)((((xd - x0) * deltaX + (yd - y0) * deltaY) / distance) * 255);

                    if (startIndex < 0)
                    {
                        // Extend at beginning.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        startIndex = 0;
                    }
                    else if (startIndex >= Solution.generator)
                    {
                        // Extend at end.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        startIndex = 255;
                    }

                    // Copies one four-byte table entry to byte offset 4 * deviceX of the row.
                    Buffer.BlockCopy(gradient, startIndex * 4, bitmap[deviceY], deviceX * 4, 4);
                }
            }


        }

        /// <summary>
        /// Paints a radial gradient into a strip surface with int rows. Coords gives two circles,
        /// (x0, y0, r0) and (x1, y1, r1), and circle s is their linear blend. For each pixel, the
        /// code solves for the s whose circle passes through the mapped point. The root is chosen
        /// from the Extend flags and the circle geometry. s is then scaled into a table built as in
        /// FindVector.
        /// </summary>
        internal static void OpenAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Two circles need six numbers; with fewer, nothing is drawn.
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

            double domainXMin = 0;
            double domainXMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainXMin = domain.GetElementAsNumber(0);
                domainXMax = domain.GetElementAsNumber(1);
            }

            // Leading coefficient A of the quadratic in s: squared center distance minus squared
            // radius difference. A point p lies on circle s when |p - c0 - s(c1 - c0)|^2 = (r0 +
            // s(r1 - r0))^2. Expanding gives A s^2 + sig s + phi = 0.
            double distance = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix targetMatrix = new PdfMatrix(matrix);
            targetMatrix.Invert();

            // isExtend holds when r0 > r1 and the truncated center distance is below r0 - r1,
            // meaning the second circle sits inside the first. Example: c0 = (0,0), r0 = 100, c1 =
            // (10,0), r1 = 20 gives 10 < 80, so it is true.
            bool isExtend = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                {
                    isExtend = true; //for circles without coincidence
                }
            }

            // Same B, G, R, A entry layout as the int-strip axial table.
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;

            int[][] bitmap = surface.Bitmap;

            double[] inputValues = new double[1];
            double[] colorComponents;

            byte[] gradient = new byte[Solution.generator * 4];

            byte[] colors = new byte[3];

            for (int i = 0; i < Solution.generator; i++)
            {

                // Table entry i samples the domain at fraction i/256, exactly as in FindVector.
                inputValues[0] = (domainXMax - domainXMin) * (i / ((double)Solution.generator)) + domainXMin;
                colorComponents = shading.CalculateColor(inputValues);


                shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);


                gradient[4 * i + alphaOffset] = (byte)alpha;
                gradient[4 * i + redOffset] = colors[0];
                gradient[4 * i + greenOffset] = colors[1];
                gradient[4 * i + blueOffset] = colors[2];


            }

            for (int deviceY = 0; deviceY < height; deviceY++)
            {
                for (int deviceX = 0; deviceX < width; deviceX++)
                {
                    double xd = (double)deviceX;
                    double yd = (double)deviceY;
                    targetMatrix.TransformPoint(ref xd, ref yd);

                    // Linear coefficient B of the quadratic: -2 times ((p - c0) . (c1 - c0) + r0
                    // (r1 - r0)).
                    double sig = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // Constant term C: the squared distance from the point to the first center,
                    // minus r0 squared.
                    double phi = (xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - r0 * r0;

                    double root;
                    // When A is zero the equation is linear, so s = -C/B.
                    if (distance == 0)
                    {
                        root = -phi / sig;
                    }
                    else
                    {
                        // Discriminant of A s^2 + B s + C. When it is negative, no blended circle
                        // passes through the point.
                        double det = sig * sig - 4 * distance * phi;

                        // A pixel with no real solution keeps its existing value.
                        if (det < 0)
                        {
                            continue;//no circle, reached right side of half endless line
                        }

                        double result = Math.Sqrt(det);

                        // r ends up as the smaller root and root as the larger. With A > 0,
                        // subtracting the square root gives the smaller value. With A < 0,
                        // dividing by the negative denominator reverses the order, so the
                        // assignments swap.
                        double r;
                        if (distance > 0)
                        {
                            r = (-sig - result) / (2 * distance);
                            root = (-sig + result) / (2 * distance);
                        }
                        else
                        {
                            root = (-sig - result) / (2 * distance);
                            r = (-sig + result) / (2 * distance);
                        }

                        // Inside-circle case: the smaller root is used when it is non-negative or
                        // when Extend[0] allows parameters below zero; otherwise the larger root
                        // is kept.
                        if (isExtend)
                        {
                            if (r >= 0 || shading.Extend[0])
                            {
                                root = r;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is used, unless it passes 1 while
                            // Extend[1] is off; then the smaller root is tried instead.
                            if (root > 1 && !shading.Extend[1])
                            {
                                root = r;
                            }
                        }

                        // A negative blended radius is not a real circle, so the pixel is skipped.
                        // Example: r0 = 10 and r1 = 0 give radius -10 at s = 2.
                        if (r0 + root * (r1 - r0) < 0)
                        {
                            continue;//radius of internal circle greater 0
                        }
                    }

                    // Example: s = 0.5 gives index 127; s = 1 gives 255. The Extend checks below
                    // handle indices outside 0 to 255.
                    int startIndex = (int)(root * 255);

                    // Parameters below zero take the first table color only when Extend[0] is set.
                    if (startIndex < 0)
                    {
                        // Extend at beginning.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        startIndex = 0;
                    }

                    // Index 256 or higher takes the last table color only when Extend[1] is set.
                    // It is checked separately, but it cannot fire after the branch above has set
                    // the index to 0.
                    if (startIndex >= Solution.generator)
                    {
                        // Extend at end.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        startIndex = 255;
                    }
                    // Copies one four-byte entry to byte offset 4 * deviceX, which is int element
                    // deviceX.
                    Buffer.BlockCopy(gradient, startIndex * 4, bitmap[deviceY], deviceX * 4, 4);

                }
            }
        }

        /// <summary>
        /// Same radial solve as the int-strip overload, writing byte rows with entries laid out R,
        /// G, B, A.
        /// </summary>
        internal static void OpenAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainXMin = 0;
            double domainXMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainXMin = domain.GetElementAsNumber(0);
                    domainXMax = domain.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic in s, as in the int-strip overload.
            double distance = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix targetMatrix = new PdfMatrix(matrix);
            targetMatrix.Invert();

            // Marks the case where the second circle lies wholly inside the first, which flips the
            // preference toward the smaller root.
            bool isExtend = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                {
                    isExtend = true; //for circles without coincidence
                }
            }

            int alphaOffset = 3;
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;

            byte[][] bitmap = surface.Bitmap;

            double[] inputValues = new double[1];
            double[] colorComponents;

            byte[] gradient = new byte[Solution.generator * 4];

            byte[] colors = new byte[3];

            for (int i = 0; i < Solution.generator; i++)
            {

                inputValues[0] = (domainXMax - domainXMin) * (i / ((double)Solution.generator)) + domainXMin;
                colorComponents = shading.CalculateColor(inputValues);


                shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);


                gradient[4 * i + alphaOffset] = (byte)alpha;
                gradient[4 * i + redOffset] = colors[0];
                gradient[4 * i + greenOffset] = colors[1];
                gradient[4 * i + blueOffset] = colors[2];


            }

            for (int deviceY = 0; deviceY < height; deviceY++)
            {
                for (int deviceX = 0; deviceX < width; deviceX++)
                {
                    double xd = (double)deviceX;
                    double yd = (double)deviceY;
                    targetMatrix.TransformPoint(ref xd, ref yd);

                    // Linear and constant terms of the quadratic for this pixel.
                    double sig = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double phi = (xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - r0 * r0;

                    double root;
                    if (distance == 0)
                    {

                        root = -phi / sig;

                    }
                    else
                    {
                        double det = sig * sig - 4 * distance * phi;

                        if (det < 0)
                        {
                            continue;
                        }

                        double result = Math.Sqrt(det);

                        double r;
                        // Keeps root as the larger solution and r as the smaller, whatever the
                        // sign of the denominator.
                        if (distance > 0)
                        {
                            r = (-sig - result) / (2 * distance);
                            root = (-sig + result) / (2 * distance);
                        }
                        else
                        {
                            root = (-sig - result) / (2 * distance);
                            r = (-sig + result) / (2 * distance);
                        }

                        if (isExtend)
                        {
                            if (r >= 0 || shading.Extend[0])
                            {
                                root = r;
                            }
                        }
                        else
                        {
                            if (root > 1 && !shading.Extend[1])
                            {
                                root = r;
                            }
                        }

                        // Pixels whose chosen circle would have a negative radius are left
                        // untouched.
                        if (r0 + root * (r1 - r0) < 0)
                        {
                            continue;//radius of internal circle greater 0
                        }
                    }

                    int startIndex = (int)(root * 255);

                    if (startIndex < 0)
                    {
                        // Extend at beginning.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        startIndex = 0;
                    }

                    if (startIndex >= Solution.generator)
                    {
                        // Extend at end.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        startIndex = 255;
                    }
                    // Copies the table entry to byte offset 4 * deviceX of the byte row.
                    Buffer.BlockCopy(gradient, startIndex * 4, bitmap[deviceY], deviceX * 4, 4);

                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh into a strip surface with int rows. The reader is
        /// opened on the shading and yields one vertex per ReduceControl call, together with a
        /// flag. Flag 0 starts a fresh triangle from three new vertices. Flag 1 forms a triangle
        /// from the previous two vertices and the new one. Any other flag keeps the first vertex
        /// and the latest one. Example: flags 0 (A,B,C), 1 (D), 2 (E) draw ABC, BCD, then BDE.
        /// Reading stops once HideSolution turns true.
        /// </summary>
        internal static void RegisterSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            FileDesigner reader = new FileDesigner();
            // If the stream cannot be opened, nothing is drawn.
            if (!reader.OpenStream(shading))
            {
                return;
            }

            // Every slot starts with a real object, so a stream that begins with a flag other than
            // 0 still hands SearchGroup three non-null vertices.
            CommandCollection[] triangle = new CommandCollection[3] { new CommandCollection(), new CommandCollection(), new CommandCollection() };

            while (!reader.HideSolution)
            {
                // A new object per vertex is needed because the triangle slots keep references.
                // Reusing one object would overwrite vertices still held in the triangle.
                CommandCollection vertex = new CommandCollection();

                // The matrix and conversion flags go to ReduceControl, so any mapping and color
                // conversion happens there. SearchGroup uses the resulting fields directly as
                // device coordinates and color values.
                int flag = reader.ReduceControl(vertex, matrix, conversionFlags);

                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        // The two extra vertices of a fresh triangle are read into the existing
                        // slot objects. Their returned flags are not examined.
                        reader.ReduceControl(triangle[i], matrix, conversionFlags);
                    }
                }
                else if (flag == 1)
                {
                    // Shifts the window by one, so the triangle shares the edge between the
                    // previous two vertices.
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else
                {
                    // Slot 0 stays fixed, so successive triangles fan out around it.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // One triangle is rasterized for every vertex read.
                SearchGroup(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Same triangle assembly as the int-strip overload, rasterizing into byte rows.
        /// </summary>
        internal static void RegisterSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            FileDesigner reader = new FileDesigner();
            if (!reader.OpenStream(shading))
            {
                return;
            }

            CommandCollection[] triangle = new CommandCollection[3] { new CommandCollection(), new CommandCollection(), new CommandCollection() };

            while (!reader.HideSolution)
            {
                CommandCollection vertex = new CommandCollection();

                // Each flag decides how the new vertex joins the current triangle, as in the
                // int-strip overload.
                int flag = reader.ReduceControl(vertex, matrix, conversionFlags);

                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        int result = reader.ReduceControl(triangle[i], matrix, conversionFlags);
                    }
                }
                else if (flag == 1)
                {
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else
                {
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Rasterizes the triangle just assembled into the byte rows.
                SearchGroup(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice mesh into a strip surface with int rows. The vertices arrive row by
        /// row, VerticesPerRow at a time, and two buffered rows are alternated. Each new row is
        /// read over the older one, then every cell between the two rows is drawn as two triangles.
        /// Drawing stops when ClosePage can no longer supply a full row.
        /// </summary>
        internal static void RemoveStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // A missing VerticesPerRow reads as 0. Fewer than two vertices per row forms no cells,
            // so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            FileDesigner reader = new FileDesigner();
            if (!reader.OpenStream(shading))
            {
                return;
            }

            // Two rows of storage: indices 0 to n-1 and n to 2n-1, used alternately as the
            // previous and latest row.
            CommandCollection[] commands = new CommandCollection[2 * verticesPerRow];
            for (int i = 0; i < commands.Length; ++i)
            {
                commands[i] = new CommandCollection();
            }


            // The first row is read into the lower half. If it cannot be read, nothing is drawn.
            if (!reader.ClosePage(commands, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }
            // currentRow selects which half holds the previous row; it toggles between 0 and 1.
            int currentRow = 0;
            while (true)
            {
                // Example with n = 3: on the first pass the previous row is at 0 to 2 and the new
                // row goes to 3 to 5. On the next pass these swap, and row three overwrites row
                // one at 0 to 2.
                int previousOffset = currentRow * verticesPerRow;
                int latestOffset = (1 - currentRow) * verticesPerRow;

                // The loop's only exit is here, when no further row can be read.
                if (!reader.ClosePage(commands, latestOffset, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                CommandCollection[] triangle = new CommandCollection[3];

                // Cell i spans columns i-1 and i. The first triangle joins previous[i],
                // latest[i-1] and previous[i-1]; the second replaces the last vertex with
                // latest[i].
                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = commands[previousOffset + i];
                    triangle[1] = commands[latestOffset + i - 1];
                    triangle[2] = commands[previousOffset + i - 1];
                    SearchGroup(surface, alpha, triangle);

                    triangle[2] = commands[latestOffset + i];
                    SearchGroup(surface, alpha, triangle);
                }
                // Swaps the roles of the halves, so the row just read becomes the previous row.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Same lattice walk as the int-strip overload, drawing into byte rows.
        /// </summary>
        internal static void RemoveStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            FileDesigner reader = new FileDesigner();
            if (!reader.OpenStream(shading))
            {
                return;
            }

            // Holds two rows, used alternately as previous and latest.
            CommandCollection[] commands = new CommandCollection[2 * verticesPerRow];
            for (int i = 0; i < commands.Length; ++i)
            {
                commands[i] = new CommandCollection();
            }


            if (!reader.ClosePage(commands, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            int currentRow = 0;

            while (true)
            {
                int previousOffset = currentRow * verticesPerRow;
                // The latest row goes into whichever half is not holding the previous row.
                int latestOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.ClosePage(commands, latestOffset, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                CommandCollection[] triangle = new CommandCollection[3];

                // Each cell becomes two triangles that share the diagonal from previous[i] to
                // latest[i-1].
                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = commands[previousOffset + i];
                    triangle[1] = commands[latestOffset + i - 1];
                    triangle[2] = commands[previousOffset + i - 1];
                    SearchGroup(surface, alpha, triangle);

                    triangle[2] = commands[latestOffset + i];
                    SearchGroup(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills one triangle on an int-row strip surface by scanline, with colors interpolated
        /// across it. A vertex's field generator is its x and currentManager its y. The fields
        /// parentAddress, syncObjectLength and childName are interpolated as red, green and blue
        /// and scaled by 255 when written, so values from 0 to 1 map onto the byte range. Each
        /// row's two edge crossings come from ConnectPath, and the span between them is filled.
        /// </summary>
        static void SearchGroup(PdfStripRenderingSurface<int> surface, int alpha, CommandCollection[] vertices)
        {
            double minY = vertices[0].currentManager;
            double maxY = vertices[0].currentManager;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].currentManager)
                {
                    minY = vertices[i].currentManager;
                }
                if (maxY < vertices[i].currentManager)
                {
                    maxY = vertices[i].currentManager;
                }
            }
            // A triangle with zero height covers no scanline, so it is skipped.
            if (minY == maxY)
            {
                return;
            }

            // The row range is widened to whole pixels and clamped to the surface below. Example:
            // y from 2.3 to 7.6 visits rows 2 through 8, if the surface is tall enough.
            int firstY = (int)Math.Floor(minY);
            int lastY = (int)Math.Ceiling(maxY);
            if (firstY < 0)
            {
                firstY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            // Room for three crossings, so writing into slot edgeCount cannot overrun even if all
            // three edges report a hit.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaOffset] = (byte)alpha;
            // Rows past the bottom of the surface are not visited.
            if (lastY >= height)
            {
                lastY = height - 1;
            }

            for (int y = firstY; y <= lastY; ++y)
            {
                int edgeCount = 0;

                for (int i = 0; i < 3; ++i)
                {
                    CommandCollection start = vertices[i];
                    CommandCollection end = vertices[(i + 1) % 3];
                    // The crossing is written straight into the next free slot. A miss leaves
                    // edgeCount unchanged, so that slot is reused by the next edge.
                    if (ConnectPath(y, start.generator, start.currentManager, end.generator, end.currentManager, ref edgeX[edgeCount]))
                    {
                        // Uses the same fraction along the edge as ConnectPath. Its divisor is
                        // non-zero because ConnectPath has already rejected horizontal edges.
                        edgeRed[edgeCount] = start.parentAddress + (end.parentAddress - start.parentAddress) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        edgeGreen[edgeCount] = start.syncObjectLength + (end.syncObjectLength - start.syncObjectLength) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        edgeBlue[edgeCount] = start.childName + (end.childName - start.childName) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        ++edgeCount;
                    }
                }

                // Only rows with exactly two crossings are filled. A row at the triangle's top
                // vertex, for example, gets none because the ranges exclude their upper end.
                if (edgeCount == 2)
                {
                    int xLeft;
                    int xRight;
                    int leftIndex;
                    int rightIndex;

                    // Orders the two crossings so that the span runs left to right, and keeps
                    // track of which edge color belongs to each end.
                    if (edgeX[0] < edgeX[1])
                    {
                        // Floor on the left and ceiling on the right widen the span to whole
                        // pixels.
                        xLeft = (int)Math.Floor(edgeX[0]);
                        xRight = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        xLeft = (int)Math.Floor(edgeX[1]);
                        xRight = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }

                    int firstX = xLeft;
                    int lastX = xRight;
                    // Clamps to the surface. lastX is exclusive, so it may equal width.
                    if (firstX < 0)
                    {
                        firstX = 0;
                    }
                    if (lastX > width)
                    {
                        lastX = width;
                    }
                    // Color steps are per pixel over the unclamped span. When xRight equals xLeft
                    // the clamped span is always empty, so these steps are never used.
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (xRight - xLeft);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (xRight - xLeft);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (xRight - xLeft);
                    // Advances the start color by the pixels clipped off the left edge. Example:
                    // xLeft = -10 and firstX = 0 start 10 steps in.
                    double red = edgeRed[leftIndex] + (firstX - xLeft) * redStep;
                    double green = edgeGreen[leftIndex] + (firstX - xLeft) * greenStep;
                    double blue = edgeBlue[leftIndex] + (firstX - xLeft) * blueStep;
                    for (int x = firstX; x < lastX; ++x)
                    {
                        // The step is added before each write, so the first written pixel carries
                        // the color one step past the span's start value.
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Scales and rounds to the nearest byte. Example: 0.5 gives 128.
                        pixel[redOffset] = (byte)(red * 255.0 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);
                        // The bytes are laid out B, G, R, A, so on a little-endian machine the int
                        // reads as alpha, red, green, blue from high byte to low. The destination
                        // offset is 4x bytes, which is int element x.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same scanline fill as the int-strip overload, writing bytes in R, G, B, A order into
        /// byte rows.
        /// </summary>
        static void SearchGroup(PdfStripRenderingSurface<byte> surface, int alpha, CommandCollection[] vertices)
        {
            double minY = vertices[0].currentManager;
            double maxY = vertices[0].currentManager;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].currentManager)
                {
                    minY = vertices[i].currentManager;
                }
                if (maxY < vertices[i].currentManager)
                {
                    maxY = vertices[i].currentManager;
                }
            }
            if (minY == maxY)
            {
                return;
            }

            // Visits whole pixel rows from floor of the lowest y to ceiling of the highest,
            // clamped to the surface.
            int firstY = (int)Math.Floor(minY);
            int lastY = (int)Math.Ceiling(maxY);
            if (firstY < 0)
            {
                firstY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int alphaOffset = 3;
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaOffset] = (byte)alpha;
            if (lastY >= height)
            {
                lastY = height - 1;
            }

            for (int y = firstY; y <= lastY; ++y)
            {
                int edgeCount = 0;

                for (int i = 0; i < 3; ++i)
                {
                    CommandCollection start = vertices[i];
                    CommandCollection end = vertices[(i + 1) % 3];
                    // The crossing goes straight into the next free slot; a miss leaves the count
                    // unchanged.
                    if (ConnectPath(y, start.generator, start.currentManager, end.generator, end.currentManager, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.parentAddress + (end.parentAddress - start.parentAddress) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        edgeGreen[edgeCount] = start.syncObjectLength + (end.syncObjectLength - start.syncObjectLength) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        edgeBlue[edgeCount] = start.childName + (end.childName - start.childName) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        ++edgeCount;
                    }
                }

                // Only a row crossed by exactly two edges has a span to fill.
                if (edgeCount == 2)
                {
                    int xLeft;
                    int xRight;
                    int leftIndex;
                    int rightIndex;

                    if (edgeX[0] < edgeX[1])
                    {
                        xLeft = (int)Math.Floor(edgeX[0]);
                        xRight = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        xLeft = (int)Math.Floor(edgeX[1]);
                        xRight = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }

                    int firstX = xLeft;
                    int lastX = xRight;
                    if (firstX < 0)
                    {
                        firstX = 0;
                    }
                    if (lastX > width)
                    {
                        lastX = width;
                    }
                    // Per-pixel color steps across the unclamped span, starting from the left
                    // edge's color.
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (xRight - xLeft);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (xRight - xLeft);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (xRight - xLeft);
                    double red = edgeRed[leftIndex] + (firstX - xLeft) * redStep;
                    double green = edgeGreen[leftIndex] + (firstX - xLeft) * greenStep;
                    double blue = edgeBlue[leftIndex] + (firstX - xLeft) * blueStep;
                    for (int x = firstX; x < lastX; ++x)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Scales channel values from 0 to 1 up to 0 to 255, rounding to nearest.
                        pixel[redOffset] = (byte)(red * 255.0 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);
                        // Copies one four-byte pixel to byte offset 4x of the row.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a flat surface, whose bitmap is one row-major array. The
        /// sampling matches the strip overloads. The surface type selects int or byte writes, and
        /// any other surface kind is left unchanged.
        /// </summary>
        internal static void SortImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {

            PdfMatrix targetMatrix = ShowStub(shading, matrix);
            if (targetMatrix == null)
            {
                return;
            }
            // Falls back to the unit square when Domain is absent, and draws nothing when it has
            // fewer than four numbers.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double domainXMin = domain.GetElementAsNumber(0);
            double domainXMax = domain.GetElementAsNumber(1);
            double domainYMin = domain.GetElementAsNumber(2);
            double domainYMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] inputValues = new double[2];
            double[] colorComponents;

            byte[] colors = new byte[4];
            colors[3] = (byte)alpha;

            // An int surface receives packed alpha, red, green, blue values, one int per pixel.
            if (surface is PdfIntRenderingSurface intS)
            {
                int[] bitmap = intS.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xd = (double)x;
                        double yd = (double)y;
                        targetMatrix.TransformPoint(ref xd, ref yd);

                        if (xd < domainXMin || xd > domainXMax || yd < domainYMin || yd > domainYMax)
                        {
                            continue;
                        }

                        inputValues[0] = xd;
                        inputValues[1] = yd;
                        colorComponents = shading.CalculateColor(inputValues);

                        shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                        // Row-major index. Example: width 100 puts pixel (3, 2) at element 203.
                        bitmap[(y * width) + x] = (alpha << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface byteS)
            {
                // A byte surface stores four bytes per pixel, copied as R, G, B, A.
                byte[] bitmap = byteS.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xd = (double)x;
                        double yd = (double)y;
                        targetMatrix.TransformPoint(ref xd, ref yd);

                        if (xd < domainXMin || xd > domainXMax || yd < domainYMin || yd > domainYMax)
                        {
                            continue;
                        }

                        inputValues[0] = xd;
                        inputValues[1] = yd;
                        colorComponents = shading.CalculateColor(inputValues);

                        shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                        // The byte offset is four times the row-major pixel index.
                        Buffer.BlockCopy(colors, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient for a flat surface. The table and projection are those of the strip
        /// overloads. The destination array and the byte order in each table entry are picked from
        /// the surface type. If the surface is neither int nor byte, no table is built and nothing
        /// is drawn.
        /// </summary>
        internal static void FindVector(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double domainXMin = 0;
            double domainXMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainXMin = domain.GetElementAsNumber(0);
                    domainXMax = domain.GetElementAsNumber(1);
                }
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);

            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double deltaX = x1 - x0;
            double deltaY = y1 - y0;

            double distance = deltaX * deltaX + deltaY * deltaY;

            PdfMatrix targetMatrix = new PdfMatrix(matrix);
            targetMatrix.Invert();

            // Holds the destination bitmap. Typing it as Array lets the same Buffer.BlockCopy call
            // serve both int and byte arrays.
            Array gradient2 = null;

            int alphaOffset = 0;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            // An int bitmap takes table entries laid out B, G, R, A.
            if (surface is PdfIntRenderingSurface intS)
            {
                gradient2 = intS.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface byteS)
            {
                // A byte bitmap takes table entries laid out R, G, B, A.
                redOffset = 0;
                greenOffset = 1;
                blueOffset = 2;
                alphaOffset = 3;
                gradient2 = byteS.Bitmap;
            }

            if (gradient2 != null)
            {
                double[] inputValues = new double[1];
                double[] colorComponents;

                byte[] gradient = new byte[Solution.generator * 4];



                byte[] colors = new byte[3];

                for (int i = 0; i < Solution.generator; i++)
                {

                    // Entry i samples the domain at fraction i/256.
                    inputValues[0] = ((domainXMax - domainXMin) * (i / ((double)Solution.generator))) + domainXMin;
                    colorComponents = shading.CalculateColor(inputValues);

                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);

                    gradient[4 * i + alphaOffset] = (byte)alpha;
                    gradient[4 * i + redOffset] = colors[0];
                    gradient[4 * i + greenOffset] = colors[1];
                    gradient[4 * i + blueOffset] = colors[2];
                }

                for (int deviceY = 0; deviceY < height; deviceY++)
                {
                    for (int deviceX = 0; deviceX < width; deviceX++)
                    {
                        double xd = (double)deviceX;
                        double yd = (double)deviceY;
                        targetMatrix.TransformPoint(ref xd, ref yd);

                        // Projection onto the axis, scaled by 255 and truncated, as in the strip
                        // overloads.
                        int startIndex = (int)((((xd - x0) * deltaX + (yd - y0) * deltaY) / distance) * 255);

                        if (startIndex < 0)
                        {
                            // Extend at beginning.
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            startIndex = 0;
                        }
                        else if (startIndex >= Solution.generator)
                        {
                            // Extend at end.
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            startIndex = 255;
                        }

                        // The offset is in bytes. Each pixel occupies four bytes in either array
                        // type, so the same arithmetic covers both.
                        Buffer.BlockCopy(gradient, startIndex * 4, gradient2, (deviceY * width + deviceX) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient for a flat surface. It uses the same quadratic solve and root choice as
        /// the strip overloads, with the destination and channel order taken from the surface type.
        /// Surfaces of any other kind are left untouched.
        /// </summary>
        internal static void OpenAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainXMin = 0;
            double domainXMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainXMin = domain.GetElementAsNumber(0);
                    domainXMax = domain.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic in s: squared center distance minus squared
            // radius difference.
            double distance = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix targetMatrix = new PdfMatrix(matrix);
            targetMatrix.Invert();

            // True when the second circle lies inside the first, which makes the smaller root
            // preferred.
            bool isExtend = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                {
                    isExtend = true; //for circles without coincidence
                }
            }
            // Destination bitmap as Array, so one BlockCopy works for both int and byte surfaces.
            Array gradient2 = null;

            int alphaOffset = 0;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            if (surface is PdfIntRenderingSurface intS)
            {
                gradient2 = intS.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface byteS)
            {
                redOffset = 0;
                greenOffset = 1;
                blueOffset = 2;
                alphaOffset = 3;
                gradient2 = byteS.Bitmap;
            }

            if (gradient2 != null)
            {
                double[] inputValues = new double[1];
                double[] colorComponents;

                byte[] gradient = new byte[Solution.generator * 4];

                byte[] colors = new byte[3];

                for (int i = 0; i < Solution.generator; i++)
                {

                    inputValues[0] = (domainXMax - domainXMin) * (i / ((double)Solution.generator)) + domainXMin;
                    colorComponents = shading.CalculateColor(inputValues);


                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, colors, 0, conversionFlags);


                    gradient[4 * i + alphaOffset] = (byte)alpha;
                    gradient[4 * i + redOffset] = colors[0];
                    gradient[4 * i + greenOffset] = colors[1];
                    gradient[4 * i + blueOffset] = colors[2];


                }

                for (int deviceY = 0; deviceY < height; deviceY++)
                {
                    for (int deviceX = 0; deviceX < width; deviceX++)
                    {
                        double xd = (double)deviceX;
                        double yd = (double)deviceY;
                        targetMatrix.TransformPoint(ref xd, ref yd);

                        // Linear and constant terms of the per-pixel quadratic.
                        double sig = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double phi = (xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - r0 * r0;

                        double root;
                        if (distance == 0)
                        {
                            root = -phi / sig;
                        }
                        else
                        {
                            double det = sig * sig - 4 * distance * phi;

                            if (det < 0)
                            {
                                continue;//no circle, reached right side of half endless line
                            }

                            double result = Math.Sqrt(det);

                            double r;
                            // Orders the roots so that root is the larger one and r the smaller,
                            // whatever the sign of the leading coefficient.
                            if (distance > 0)
                            {
                                r = (-sig - result) / (2 * distance);
                                root = (-sig + result) / (2 * distance);
                            }
                            else
                            {
                                root = (-sig - result) / (2 * distance);
                                r = (-sig + result) / (2 * distance);
                            }

                            if (isExtend)
                            {
                                if (r >= 0 || shading.Extend[0])
                                {
                                    root = r;
                                }
                            }
                            else
                            {
                                if (root > 1 && !shading.Extend[1])
                                {
                                    root = r;
                                }
                            }

                            // Pixels whose chosen circle has a negative radius are skipped.
                            if (r0 + root * (r1 - r0) < 0)
                            {
                                continue;//radius of internal circle greater 0
                            }
                        }

                        int startIndex = (int)(root * 255);

                        if (startIndex < 0)
                        {
                            // Extend at beginning.
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            startIndex = 0;
                        }

                        if (startIndex >= Solution.generator)
                        {
                            // Extend at end.
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            startIndex = 255;
                        }
                        // Writes four bytes at the pixel's row-major byte offset.
                        Buffer.BlockCopy(gradient, startIndex * 4, gradient2, (deviceY * width + deviceX) * 4, 4);

                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for a flat surface. Triangles are assembled from the reader's
        /// flags exactly as in the strip overloads, then filled by the flat SearchGroup.
        /// </summary>
        internal static void RegisterSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            FileDesigner reader = new FileDesigner();
            if (!reader.OpenStream(shading))
            {
                return;
            }

            CommandCollection[] triangle = new CommandCollection[3] { new CommandCollection(), new CommandCollection(), new CommandCollection() };

            while (!reader.HideSolution)
            {
                CommandCollection vertex = new CommandCollection();

                // The flag decides whether the new vertex starts a triangle or extends the
                // previous one.
                int flag = reader.ReduceControl(vertex, matrix, conversionFlags);

                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        int result = reader.ReduceControl(triangle[i], matrix, conversionFlags);
                    }
                }
                else if (flag == 1)
                {
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else
                {
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Rasterizes the current triangle into the flat bitmap.
                SearchGroup(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Lattice mesh for a flat surface. The two-row buffering and the split of each cell into
        /// two triangles follow the strip overloads.
        /// </summary>
        internal static void RemoveStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            FileDesigner reader = new FileDesigner();
            if (!reader.OpenStream(shading))
            {
                return;
            }

            CommandCollection[] commands = new CommandCollection[2 * verticesPerRow];
            for (int i = 0; i < commands.Length; ++i)
            {
                commands[i] = new CommandCollection();
            }


            // The first row must be readable, or nothing is drawn.
            if (!reader.ClosePage(commands, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int previousOffset = currentRow * verticesPerRow;
                int latestOffset = (1 - currentRow) * verticesPerRow;

                // The walk ends only when a further row cannot be read.
                if (!reader.ClosePage(commands, latestOffset, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                CommandCollection[] triangle = new CommandCollection[3];

                // Splits each cell into two triangles that share a diagonal.
                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = commands[previousOffset + i];
                    triangle[1] = commands[latestOffset + i - 1];
                    triangle[2] = commands[previousOffset + i - 1];
                    SearchGroup(surface, alpha, triangle);

                    triangle[2] = commands[latestOffset + i];
                    SearchGroup(surface, alpha, triangle);
                }
                // The row just read becomes the previous row for the next pass.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scanline triangle fill for a flat surface. Edge handling and color interpolation match
        /// the strip overloads. Pixels are addressed row-major, and the channel order comes from
        /// the surface type.
        /// </summary>
        static void SearchGroup(PdfRenderingSurface surface, int alpha, CommandCollection[] vertices)
        {
            double minY = vertices[0].currentManager;
            double maxY = vertices[0].currentManager;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > vertices[i].currentManager)
                {
                    minY = vertices[i].currentManager;
                }
                if (maxY < vertices[i].currentManager)
                {
                    maxY = vertices[i].currentManager;
                }
            }
            if (minY == maxY)
            {
                return;
            }

            // Rows run from floor of the lowest vertex y to ceiling of the highest, clamped to the
            // surface.
            int firstY = (int)Math.Floor(minY);
            int lastY = (int)Math.Ceiling(maxY);
            if (firstY < 0)
            {
                firstY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int alphaOffset = 0;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            Array bitmap = null;
            // An int bitmap gets bytes in B, G, R, A order; a byte bitmap gets R, G, B, A.
            if (surface is PdfIntRenderingSurface intS)
            {
                bitmap = intS.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface byteS)
            {
                redOffset = 0;
                greenOffset = 1;
                blueOffset = 2;
                alphaOffset = 3;
                bitmap = byteS.Bitmap;
            }

            // Alpha is written once; only the three color channels change per pixel.
            pixel[alphaOffset] = (byte)alpha;
            if (lastY >= height)
            {
                lastY = height - 1;
            }

            for (int y = firstY; y <= lastY; ++y)
            {
                int edgeCount = 0;

                for (int i = 0; i < 3; ++i)
                {
                    CommandCollection start = vertices[i];
                    CommandCollection end = vertices[(i + 1) % 3];
                    // Records the crossing and the interpolated edge colors for every edge that
                    // spans this row.
                    if (ConnectPath(y, start.generator, start.currentManager, end.generator, end.currentManager, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.parentAddress + (end.parentAddress - start.parentAddress) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        edgeGreen[edgeCount] = start.syncObjectLength + (end.syncObjectLength - start.syncObjectLength) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        edgeBlue[edgeCount] = start.childName + (end.childName - start.childName) * (y - start.currentManager) / (end.currentManager - start.currentManager);
                        ++edgeCount;
                    }
                }

                // A span is filled only when exactly two edges cross the row.
                if (edgeCount == 2)
                {
                    int xLeft;
                    int xRight;
                    int leftIndex;
                    int rightIndex;

                    if (edgeX[0] < edgeX[1])
                    {
                        xLeft = (int)Math.Floor(edgeX[0]);
                        xRight = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        xLeft = (int)Math.Floor(edgeX[1]);
                        xRight = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }

                    int firstX = xLeft;
                    int lastX = xRight;
                    if (firstX < 0)
                    {
                        firstX = 0;
                    }
                    if (lastX > width)
                    {
                        lastX = width;
                    }
                    // Color steps per pixel over the unclamped span, so clipping does not stretch
                    // the gradient.
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (xRight - xLeft);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (xRight - xLeft);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (xRight - xLeft);
                    double red = edgeRed[leftIndex] + (firstX - xLeft) * redStep;
                    double green = edgeGreen[leftIndex] + (firstX - xLeft) * greenStep;
                    double blue = edgeBlue[leftIndex] + (firstX - xLeft) * blueStep;
                    for (int x = firstX; x < lastX; ++x)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redOffset] = (byte)(red * 255.0 + 0.5);
                        pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
                        pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);
                        // Byte offset of pixel (x, y): four times y * Width + x. This works the
                        // same for int and byte arrays.
                        Buffer.BlockCopy(pixel, 0, bitmap, (y * surface.Width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
