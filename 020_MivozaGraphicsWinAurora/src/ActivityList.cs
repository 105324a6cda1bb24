using System;
using System.Diagnostics;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    // Helper functions
    internal class ActivityList
    {
        /// <summary>
        /// Number of entries in the colour tables that the axial and radial painters build. Each
        /// entry takes four bytes, which is why those tables are 1024 bytes long, and any computed
        /// colour index is compared against this count before it is used.
        /// </summary>
        internal const int outputToken = 256; // fixed number of intermediate colors

        // Attaches shading transformation matrix to matrix
        private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
        {
            // Falls back to a default-constructed matrix when the shading dictionary has no Matrix
            // array. When the array is present, its six numbers are passed in order to the
            // PdfMatrix constructor.
            PdfMatrix shadingMatrix = new PdfMatrix();
            if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            // Both matrices are inverted because the result must take a device pixel back into the
            // shading's own coordinates, where the function-based painter checks and evaluates the
            // Domain.
            PdfMatrix transform = new PdfMatrix(matrix);
            transform.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            // The two inverses are combined into one matrix, so the pixel loop in HideSolution
            // needs only a single TransformPoint call per pixel.
            transform.Multiply(inverseShadingMatrix, true);
            return transform;
        }

        // Finds X position where given scan line crosses the edge
        // Returns false if scan line does not cross the edge
        private static bool IntersectEdge(int line, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge has no single crossing x and would divide by zero in the formula
            // below, so it never counts as a crossing. The two edges that meet it supply the span
            // instead.
            if (y0 == y1)
            {
                return false; // horizontal edge
            }
            // An edge covers the half-open range from its lower y up to, but not including, its
            // higher y. A scan line through a vertex where one edge ends and the next begins is
            // therefore counted once, which keeps FillTriangle at two crossings per line.
            if (y0 < y1)
            {
                if (line < y0 || line >= y1)
                {
                    return false; // line is out of bounds of edge
                }
            }
            else
            {
                if (line < y1 || line >= y0)
                {
                    return false; // line is out of bounds of edge
                }
            }
            x = x0 + (x1 - x0) * (line - y0) / (y1 - y0);
            return true;
        }

        // Paints function based shading using target's converted rgb color
        internal static void HideSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // The colour of a function-based shading depends on two coordinates, so no lookup
            // table is built here. Each pixel is mapped through the combined inverse transform
            // into the Domain rectangle, and its colour is computed there directly.
            PdfMatrix transform = GetShadingTransform(shading, matrix);
            if (transform == null)
            {
                return; // no transformation
            }

            // Without a Domain array the rectangle [0 1 0 1] is used, so only pixels whose shading
            // coordinates fall inside the unit square are painted.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // With fewer than four numbers, yMin or yMax could not be read, so the method paints
            // nothing.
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
            // point and rgba are allocated once and overwritten for every pixel of the surface.
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            // Alpha is put into rgba[3] once, ahead of the loop. This int overload, however, packs
            // the pixel from the alpha argument itself.
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            // Rows of a strip Bitmap are separate arrays, so bitmap[y][x] addresses pixel x of row
            // y.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    transform.TransformPoint(ref shadingX, ref shadingY);
                    // The Domain bounds are inclusive: a point exactly on xMax or yMax is still
                    // coloured. Pixels outside the rectangle keep their previous value.
                    if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax)
                    {
                        continue; // target not fit to domain
                    }
                    point[0] = shadingX;
                    point[1] = shadingY;
                    // CalculateColor receives the two shading coordinates and returns colour
                    // components in the shading's colour space. ConvertToRgb then writes red,
                    // green and blue into rgba starting at offset 0.
                    double[] color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
                    // Packs the pixel as 0xAARRGGBB, with alpha in the top byte followed by red,
                    // green and blue. For example, alpha 128 with red 255, green 128, blue 0 gives
                    // 0x80FF8000.
                    bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2]; // store pixel color
                }
            }
        }
        /// <summary>
        /// Byte-row overload of the function-based painter. Each pixel occupies four consecutive
        /// bytes of its row, in the order red, green, blue, alpha.
        /// </summary>
        internal static void HideSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);
            if (transform == null)
            {
                return; // no transformation
            }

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
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            // Alpha sits in rgba[3] for every pixel. ConvertToRgb writes the colour from offset 0,
            // and all four bytes are then copied to the row together.
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    transform.TransformPoint(ref shadingX, ref shadingY);
                    if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax)
                    {
                        continue; // target not fit to domain
                    }
                    point[0] = shadingX;
                    point[1] = shadingY;
                    double[] color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
                    // Copies the four bytes to byte offset x * 4 of row y, so each row must hold
                    // at least 4 * width bytes.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4); // store pixel color
                }
            }
        }

        // Paints axial shading using target's converted rgb color
        internal static void NavigateDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // An axial shading needs Coords holding at least x0 y0 x1 y1. If the entry is missing
            // or shorter, nothing is painted.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0); // x0
            double y0 = coords.GetElementAsNumber(1); // y0
            double x1 = coords.GetElementAsNumber(2); // x1
            double y1 = coords.GetElementAsNumber(3); // y1
            double t0 = 0.0;                              // t0, defaults
            double t1 = 1.0;                              // t1, defaults
            // Domain gives the t values at the start and end points and defaults to 0 and 1. It
            // only affects the sampling of the colour table; whether pixels beyond the ends are
            // painted is decided by Extend.
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0); // t0
                t1 = domain.GetElementAsNumber(1); // t1
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;  // x1 - x0
            double dy = y1 - y0; // y1 - y0
            // The squared axis length normalises the projection, so a pixel over the start point
            // gets 0 and one over the end point gets 1 before scaling to a table index.
            double lengthSquared = dx * dx + dy * dy;
            // The device matrix is inverted so that each pixel position can be taken back into the
            // coordinate space of Coords.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;

            // These indices lay out each table entry as blue, green, red, alpha. Read as a
            // little-endian int, that is 0xAARRGGBB, the same packing HideSolution uses for int
            // rows.
            int alphaIndex = 3; // alpha
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Samples the colour function once per table entry. With Domain [0 1], i = 0 gives t =
            // 0, i = 128 gives t = 0.5 and i = 255 gives t of about 0.996.
            for (int i = 0; i < ActivityList.outputToken; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0; // t = t0 + (t1 - t0) * i / 256
                // CalculateColor takes the one-element array t. Its result is converted to three
                // RGB bytes, which are then scattered into the entry's channel slots.
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    // Projects the pixel onto the axis and scales the result by 255. Example: axis
                    // (0,0)-(100,0) with the pixel mapped to (50,10) gives (50 * 100 + 10 * 0) /
                    // 10000 * 255 = 127.5, which is truncated to 127.
                    int colorIndex = (int)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255.0); // color token
                    // A pixel before the start point is painted with entry 0 only when Extend[0]
                    // is set. Otherwise it is skipped and keeps its previous value.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue; // not coloured
                        }
                        colorIndex = 0; // no start, fill with nearest
                    }
                    else if (colorIndex >= ActivityList.outputToken)
                    {
                        // An index of 256 or more lies beyond the end point. Such a pixel takes
                        // the last entry, 255, only when Extend[1] is set.
                        if (!shading.Extend[1])
                        {
                            continue; // not coloured
                        }
                        colorIndex = 255; // no end, fill with nearest
                    }
                    // BlockCopy counts in bytes even for int[] rows. Offset x * 4 is therefore
                    // pixel x, and one 4-byte table entry becomes one int pixel.
                    System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[y], x * 4, 4); // store pixel color
                }
            }
        }
        /// <summary>
        /// Byte-row overload of the axial painter. Each table entry is laid out red, green, blue,
        /// alpha, so it can be copied unchanged into a byte row.
        /// </summary>
        internal static void NavigateDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0); // x0
            double y0 = coords.GetElementAsNumber(1); // y0
            double x1 = coords.GetElementAsNumber(2); // x1
            double y1 = coords.GetElementAsNumber(3); // y1
            double t0 = 0.0;                              // t0, defaults
            double t1 = 1.0;                              // t1, defaults
            // Domain needs at least two numbers. A shorter array leaves t0 = 0 and t1 = 1.
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0); // t0
                t1 = domain.GetElementAsNumber(1); // t1
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;  // x1 - x0
            double dy = y1 - y0; // y1 - y0
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // The entry order red, green, blue, alpha matches the byte layout of the rows this
            // overload writes.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3; // alpha
            byte[][] bitmap = surface.Bitmap;
            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ActivityList.outputToken; i++)
            {
                // Entry i samples t at the fraction i / 256 of the way from t0 to t1. For example,
                // with Domain [2 4] entry 64 samples t = 2.5.
                t[0] = (t1 - t0) * i / 256.0 + t0; // t = t0 + (t1 - t0) * i / 256
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);
                    // Example with axis (10,0)-(10,200): dx = 0, dy = 200 and lengthSquared =
                    // 40000. A pixel mapped to (3,50) gives (0 + 50 * 200) / 40000 * 255 = 63.75,
                    // which is truncated to index 63.
                    int colorIndex = (int)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255.0); // color token
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue; // not coloured
                        }
                        // Only reached when Extend[0] is set. Every pixel before the start point
                        // then gets the first sampled colour.
                        colorIndex = 0; // no start, fill with nearest
                    }
                    else if (colorIndex >= ActivityList.outputToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue; // not coloured
                        }
                        // Only reached when Extend[1] is set. Every pixel beyond the end point
                        // then gets the last sampled colour.
                        colorIndex = 255; // no end, fill with nearest
                    }
                    // Copies one 4-byte table entry to byte offset x * 4 of row y.
                    System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[y], x * 4, 4); // store pixel color
                }
            }
        }

        // Paints radial shading using target's color
        internal static void SelectLine(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // A radial shading needs Coords holding x0 y0 r0 x1 y1 r1: two circles whose centres
            // and radii are interpolated by a parameter s, where s = 0 is the start circle and s =
            // 1 is the end circle.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;	// incorrect radial shading definition
            }
            double x0 = coords.GetElementAsNumber(0);	// x0
            double y0 = coords.GetElementAsNumber(1);	// y0
            double r0 = coords.GetElementAsNumber(2);	// r0
            double x1 = coords.GetElementAsNumber(3);	// x1
            double y1 = coords.GetElementAsNumber(4);	// y1
            double r1 = coords.GetElementAsNumber(5);	// r1
            double t0 = 0.0;					// t0, defaults
            double t1 = 1.0;					// t1, defaults
            // Domain gives the t values for s = 0 and s = 1 and defaults to 0 and 1. It is used
            // only to sample the colour table.
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0); // t0
                    t1 = domain.GetElementAsNumber(1); // t1
                }
            }
            // The circle at s has centre c0 + s * (c1 - c0) and radius r0 + s * (r1 - r0). A point
            // p lies on it when |p - c(s)|^2 = r(s)^2, which expands to quadA * s^2 + quadB * s +
            // quadC = 0. quadA depends only on the two circles, so it is computed once here.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // endInsideStart is true when the end circle lies inside the start circle: r0 > r1 and
            // the distance between the centres, truncated to an int, is below r0 - r1. Example:
            // centres (0,0) and (3,4) are 5 apart, and with r0 = 20 and r1 = 10 we have 5 < 10, so
            // the flag is set.
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if (((int)Math.Sqrt(((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)))) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            // The int-row layout again, blue, green, red, alpha, so each table entry reads as one
            // 0xAARRGGBB pixel.
            int redIndex = 2; // red
            int greenIndex = 1; // green
            int blueIndex = 0; // blue
            int alphaIndex = 3; // alpha
            int[][] bitmap = surface.Bitmap;
            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Builds the 256-entry colour table once, so the pixel loop below only has to solve
            // for s and index the table.
            for (int i = 0; i < ActivityList.outputToken; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0; // t = t0 + (t1 - t0) * i / 256
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags); // convert to rgb byte representation
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);	// inverse point into shading space
                    // quadB and quadC depend on the pixel: quadB combines its offset from c0 with
                    // the centre and radius changes, and quadC is its squared distance from c0
                    // minus r0^2.
                    double quadB = -2.0 * ((shadingX - x0) * (x1 - x0) + (shadingY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (shadingX - x0) * (shadingX - x0) + (shadingY - y0) * (shadingY - y0) - r0 * r0;
                    double s;
                    // When quadA is zero the equation is linear and has a single s. Example: c0 =
                    // (0,0), r0 = 0, c1 = (10,0), r1 = 10 gives quadA = 100 - 100 = 0. A pixel at
                    // (20,0) gives quadB = -400 and quadC = 400, so s = 1, the circle centred at
                    // (10,0) with radius 10.
                    if (quadA == 0.0) // one value
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // point, so the pixel is left unpainted.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue; // not coloured
                        }
                        double root = Math.Sqrt(discriminant);
                        double sStart;
                        double sEnd;
                        // With a positive quadA the minus-root is the smaller solution. A negative
                        // quadA flips the order after division, so the swap keeps sStart <= sEnd
                        // in both branches.
                        if (quadA > 0.0)
                        {
                            sStart = (-quadB - root) / (2.0 * quadA);
                            sEnd = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            sEnd = (-quadB - root) / (2.0 * quadA);
                            sStart = (-quadB + root) / (2.0 * quadA);
                        } // outer circle first
                        // Normally the larger root sEnd is used, unless it lies beyond 1 without
                        // Extend[1], in which case sStart is used. When the end circle sits inside
                        // the start circle, the smaller root sStart is preferred unless it lies
                        // below 0 without Extend[0].
                        if (endInsideStart)
                        {
                            if (sStart >= 0.0 || shading.Extend[0])
                            {
                                s = sStart;
                            }
                            else
                            {
                                s = sEnd; // no start, use end circle
                            }
                        }
                        else
                        {
                            if (sEnd <= 1.0 || shading.Extend[1])
                            {
                                s = sEnd;
                            }
                            else
                            {
                                s = sStart; // no end, use start circle
                            }
                        }
                        // A negative interpolated radius is not a real circle, so a root that
                        // gives one leaves the pixel unpainted. This check is made only in the
                        // quadratic branch.
                        if (r0 + s * (r1 - r0) < 0.0)
                        {
                            continue; // not coloured
                        }
                    }
                    // Concentric example: c0 = c1 = (0,0), r0 = 0, r1 = 100 gives quadA = -10000.
                    // A pixel at (50,0) gives quadB = 0 and quadC = 2500, so the roots are 0.5 and
                    // -0.5; s = sEnd = 0.5, the radius is 50 and the index is (int)127.5 = 127.
                    int colorIndex = (int)(s * 255.0); // color token
                    // s below 0 is painted with entry 0 only when Extend[0] is set. For example, s
                    // = -0.1 gives index -25.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue; // not coloured
                        }
                        colorIndex = 0; // too small value, fill with min
                    }
                    // s at or above about 1.004 gives an index of 256 or more. For example, s =
                    // 1.2 gives 306, which becomes 255 only when Extend[1] is set.
                    if (colorIndex >= ActivityList.outputToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue; // not coloured
                        }
                        colorIndex = 255; // too big value, fill with max
                    }
                    // Copies one 4-byte table entry to byte offset x * 4 of row y; in an int row
                    // that is pixel x.
                    System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[y], x * 4, 4); // store pixel color
                }
            }
        }
        /// <summary>
        /// Byte-row overload of the radial painter. The maths and root selection are the same; only
        /// the table layout and the row type differ.
        /// </summary>
        internal static void SelectLine(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;	// incorrect radial shading definition
            }
            double x0 = coords.GetElementAsNumber(0);	// x0
            double y0 = coords.GetElementAsNumber(1);	// y0
            double r0 = coords.GetElementAsNumber(2);	// r0
            double x1 = coords.GetElementAsNumber(3);	// x1
            double y1 = coords.GetElementAsNumber(4);	// y1
            double r1 = coords.GetElementAsNumber(5);	// r1
            double t0 = 0.0;					// t0, defaults
            double t1 = 1.0;					// t1, defaults
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0); // t0
                t1 = domain.GetElementAsNumber(1); // t1
            }
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endInsideStart = false;
            // The same end-inside-start test as the int overload, written as one condition; the
            // distance is still truncated to an int before the comparison.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endInsideStart = true;
            }
            // The entry order red, green, blue, alpha matches byte rows, so the table entries are
            // copied as they are.
            int redIndex = 0; // red
            int greenIndex = 1; // green
            int blueIndex = 2; // blue
            int alphaIndex = 3; // alpha
            byte[][] bitmap = surface.Bitmap;
            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ActivityList.outputToken; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0; // t = t0 + (t1 - t0) * i / 256
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags); // convert to rgb byte representation
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double shadingX = x;
                    double shadingY = y;
                    inverse.TransformPoint(ref shadingX, ref shadingY);	// inverse pixel into shading space
                    // The per-pixel coefficients of the circle equation, computed from the pixel's
                    // position in shading space.
                    double quadB = -2.0 * ((shadingX - x0) * (x1 - x0) + (shadingY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (shadingX - x0) * (shadingX - x0) + (shadingY - y0) * (shadingY - y0) - r0 * r0;
                    double s;
                    // Linear case. If quadB is also zero, the division gives a non-finite s.
                    if (quadA == 0.0) // one value
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        // Two real roots exist only when quadB^2 >= 4 * quadA * quadC.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue; // not coloured
                        }
                        double root = Math.Sqrt(discriminant);
                        double sStart;
                        double sEnd;
                        if (quadA > 0.0)
                        {
                            sStart = (-quadB - root) / (2.0 * quadA);
                            sEnd = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            sEnd = (-quadB - root) / (2.0 * quadA);
                            sStart = (-quadB + root) / (2.0 * quadA);
                        } // outer circle first
                        // Chooses which of the two circles through the point supplies the colour,
                        // following the same preference as the int overload.
                        if (endInsideStart)
                        {
                            if (sStart >= 0.0 || shading.Extend[0])
                            {
                                s = sStart;
                            }
                            else
                            {
                                s = sEnd; // no start, use end circle
                            }
                        }
                        else
                        {
                            if (sEnd <= 1.0 || shading.Extend[1])
                            {
                                s = sEnd;
                            }
                            else
                            {
                                s = sStart; // no end, use start circle
                            }
                        }
                        // Example: r0 = 10, r1 = 0 and s = 1.5 give a radius of 10 - 15 = -5, so
                        // the pixel is skipped.
                        if (r0 + s * (r1 - r0) < 0.0)
                        {
                            continue; // not coloured
                        }
                    }
                    // The index uses s alone and does not involve Domain: s = 0.25 gives
                    // (int)63.75 = 63, whose entry was sampled at t0 + (t1 - t0) * 63 / 256.
                    int colorIndex = (int)(s * 255.0); // color token
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue; // not coloured
                        }
                        colorIndex = 0; // too small value, fill with min
                    }
                    if (colorIndex >= ActivityList.outputToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue; // not coloured
                        }
                        colorIndex = 255; // too big value, fill with max
                    }
                    // Copies the 4-byte entry to byte offset x * 4 of row y.
                    System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[y], x * 4, 4); // store pixel color
                }
            }
        }

        // Paints free-form triangle mesh shading
        internal static void DetachProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Free-form mesh: the reader is prepared from the shading, and when SelectView fails
            // nothing is painted. After that, each loop pass obtains one vertex and paints one
            // triangle.
            FormToken reader = new FormToken();
            if (!reader.SelectView(shading))
            {
                return; // can not read vertex data = nothing to paint
            }
            // A three-slot window holding the current triangle. The initial objects are only
            // placeholders until a vertex with flag 0 fills the window.
            ClientToken[] vertices = { new ClientToken(), new ClientToken(), new ClientToken() };      // 3 vertices
            while (!reader.OrderPartition)
            {
                ClientToken vertex = new ClientToken();	    // next vertex
                // GenerateResource fills vertex and returns its edge flag, which decides how the
                // vertex joins the previous triangle.
                int edgeFlag = reader.GenerateResource(vertex, matrix, conversionFlags);
                if (edgeFlag == 0)
                {                                       // first vertex
                    // Flag 0 starts a new triangle: this vertex and the next two form it. The two
                    // extra vertices are read into the existing slot objects, and Debug.Assert
                    // checks their flags only in debug builds.
                    vertices[0] = vertex;                        // add to collection
                    for (int k = 1; k < 3; k++)
                    {
                        int nextFlag = reader.GenerateResource(vertices[k], matrix, conversionFlags);  // read 2 more
                        Debug.Assert(nextFlag == 0);
                    }
                }
                else
                {                                                // next vertex
                    // Flag 1 keeps the previous second and third vertices; any other non-zero flag
                    // keeps the first and third. Example: previous triangle (A,B,C) and new vertex
                    // D give (B,C,D) for flag 1 and (A,C,D) for flag 2.
                    if (edgeFlag == 1)
                    {
                        vertices[0] = vertices[1];              // previous second vertex becomes first
                    }
                    vertices[1] = vertices[2];                          // previous third vertex becomes second
                    vertices[2] = vertex;                              // new one becomes third
                }
                // The triangle is painted as soon as it is complete, so each vertex read paints
                // exactly one triangle.
                FillTriangle(surface, alpha, vertices);	// paint triangle
            }
        }
        /// <summary>
        /// Byte-row overload of the free-form mesh painter. It differs only in the FillTriangle
        /// overload it calls.
        /// </summary>
        internal static void DetachProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            FormToken reader = new FormToken();
            if (!reader.SelectView(shading))
            {
                return; // can not read vertex data = nothing to paint
            }
            ClientToken[] vertices = { new ClientToken(), new ClientToken(), new ClientToken() };      // 3 vertices
            // Loops until the reader reports OrderPartition. A vertex with flag 0 consumes three
            // vertices in one pass, while any other flag consumes one.
            while (!reader.OrderPartition)
            {
                ClientToken vertex = new ClientToken();	    // next vertex
                int edgeFlag = reader.GenerateResource(vertex, matrix, conversionFlags);
                if (edgeFlag == 0)
                {                                       // first vertex
                    vertices[0] = vertex;                        // add to collection
                    for (int k = 1; k < 3; k++)
                    {
                        int nextFlag = reader.GenerateResource(vertices[k], matrix, conversionFlags);  // read 2 more
                        Debug.Assert(nextFlag == 0);
                    }
                }
                else
                {                                                // next vertex
                    // Shifts the window so the new triangle shares an edge with the previous one,
                    // as described for the int overload.
                    if (edgeFlag == 1)
                    {
                        vertices[0] = vertices[1];              // previous second vertex becomes first
                    }
                    vertices[1] = vertices[2];                          // previous third vertex becomes second
                    vertices[2] = vertex;                              // new one becomes third
                }
                FillTriangle(surface, alpha, vertices);	// paint triangle
            }
        }

        // Paints lattice-form triangle mesh shading
        internal static void RebuildTextFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Lattice mesh: VerticesPerRow defaults to 0. Fewer than two vertices per row form no
            // cells, so nothing is painted.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0); // vertices per row, default
            if (verticesPerRow < 2)
            {
                return; // data lack
            }
            FormToken reader = new FormToken();
            if (!reader.SelectView(shading))
            {
                return;
            }
            // Two row buffers used alternately. Each new row is read into the half not holding the
            // current row, overwriting the row two back.
            ClientToken[] vertices = new ClientToken[verticesPerRow * 2];        // 2 rows of vertices
            for (int k = 0; k < vertices.Length; k++)
            {
                vertices[k] = new ClientToken();
            }
            // The first row goes into slots 0 to verticesPerRow - 1. If it cannot be read, nothing
            // is painted.
            if (!reader.EnablePlugin(vertices, 0, verticesPerRow, matrix, conversionFlags))
            {
                return; // cannot fill initial row
            }
            // row alternates between 0 and 1. Example with verticesPerRow = 3: in the first pass
            // the current row is slots 0-2 and the new row goes into 3-5; in the next pass the
            // current row is 3-5 and the new row goes into 0-2.
            for (int row = 0; ; row = 1 - row)
            {				// row indices
                int currentRow = row * verticesPerRow;						// vertices for target
                int otherRow = (1 - row) * verticesPerRow;					// another row
                // The loop has no other exit: painting stops as soon as a full new row cannot be
                // read.
                if (!reader.EnablePlugin(vertices, otherRow, verticesPerRow, matrix, conversionFlags))
                {
                    return; // no more vertices = end of data
                }
                ClientToken[] triangle = new ClientToken[3];			// 3 vertices
                // Each cell between column - 1 and column is split into two triangles sharing the
                // diagonal from current[column] to other[column - 1]. Example with verticesPerRow
                // = 3, first pass, column 1: (v1,v3,v0), then (v1,v3,v4).
                for (int column = 1; column < verticesPerRow; column++)
                {								// all cells in row
                    // First triangle
                    triangle[0] = vertices[currentRow + column];				// first vertex = current in target row
                    triangle[1] = vertices[otherRow + column - 1]; // second vertex = previous in another row
                    triangle[2] = vertices[currentRow + column - 1];			// third vertex = previous in target
                    FillTriangle(surface, alpha, triangle);							// fill all triangle pixels

                    // Second triangle
                    triangle[2] = vertices[otherRow + column]; // third vertex = current in another row
                    // Only the third slot changes for the second triangle. FillTriangle reads the
                    // vertices while painting and does not keep the array, so reusing it is
                    // harmless.
                    FillTriangle(surface, alpha, triangle); // fill all triangle pixels
                }
            }
        }
        internal static void RebuildTextFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Byte-row overload of the lattice painter, with the same row alternation and cell
            // splitting.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);	// vertices per row, default
            if (verticesPerRow < 2)
            {
                return; // data lack
            }
            FormToken reader = new FormToken();
            if (!reader.SelectView(shading))
            {
                return;
            }
            // Holds two rows of verticesPerRow vertices, for example 6 objects for 3 vertices per
            // row.
            ClientToken[] vertices = new ClientToken[verticesPerRow * 2];		// 2 rows of vertices
            for (int k = 0; k < vertices.Length; k++)
            {
                vertices[k] = new ClientToken();
            }
            if (!reader.EnablePlugin(vertices, 0, verticesPerRow, matrix, conversionFlags))
            {
                return; // cannot fill initial row
            }
            for (int row = 0; ; row = 1 - row)
            {				// row indices
                int currentRow = row * verticesPerRow;						// vertices for target
                int otherRow = (1 - row) * verticesPerRow;					// another row
                // Reads the next row over the half not in use. When it fails, the method returns
                // and the last pair of rows has already been painted.
                if (!reader.EnablePlugin(vertices, otherRow, verticesPerRow, matrix, conversionFlags))
                {
                    return; // no more vertices = end of data
                }
                ClientToken[] triangle = new ClientToken[3];			// 3 vertices
                // Paints verticesPerRow - 1 cells per pair of rows, each as two triangles.
                for (int column = 1; column < verticesPerRow; column++)
                {								// all cells in row
                    // First triangle
                    triangle[0] = vertices[currentRow + column];				// first vertex = current in target row
                    triangle[1] = vertices[otherRow + column - 1]; // second vertex = previous in another row
                    triangle[2] = vertices[currentRow + column - 1];			// third vertex = previous in target
                    FillTriangle(surface, alpha, triangle);							// fill all triangle pixels

                    // Second triangle
                    triangle[2] = vertices[otherRow + column]; // third vertex = current in another row
                    FillTriangle(surface, alpha, triangle); // fill all triangle pixels
                }
            }
        }

        // Paints triangle with colors interpolated between its vertices
        // Triangle is split into horizontal scan lines
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ClientToken[] vertices)
        {
            // In this method each vertex's idInstance is used as its y, outputToken as its x, and
            // valuesEnabled, rootUrl and firstPath as red, green and blue on a 0 to 1 scale,
            // multiplied by 255 when stored.
            double minY = vertices[0].idInstance;		// starting, minimum y
            double maxY = vertices[0].idInstance;		// ending, maximum y
            for (int v = 1; v < 3; v++)
            {	// for second and third vertices
                if (minY > vertices[v].idInstance)
                {
                    minY = vertices[v].idInstance;
                }
                if (maxY < vertices[v].idInstance)
                {
                    maxY = vertices[v].idInstance;
                }
            }
            // When all three vertices share one y, the triangle covers no scan line.
            if (minY == maxY)
            {
                return; // no scan lines in triangle
            }
            // Floor and ceiling widen the range to include partly covered lines. It is then
            // clamped to rows 0 through height - 1.
            int firstLine = (int)Math.Floor(minY);	// first scan line
            int lastLine = (int)Math.Ceiling(maxY);	// last scan line
            if (firstLine < 0)
            {
                firstLine = 0; // above top, constraint
            }
            int width = surface.Width;			// right limit
            int height = surface.Height;			// bottom limit
            byte[] rgba = new byte[4];	// target rgba color
            // Sized three so that the ref argument edgeX[crossings] stays in range when the third
            // edge is tested after two hits.
            double[] edgeX = new double[3];			// crossing positions
            double[] edgeRed = new double[3];			// crossing colors, red
            double[] edgeGreen = new double[3];			// crossing colors, green
            double[] edgeBlue = new double[3];			// crossing colors, blue
            // The int-row layout, blue, green, red, alpha, so the four bytes copied below form one
            // 0xAARRGGBB pixel.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            rgba[alphaIndex] = (byte)alpha;
            if (lastLine >= height)
            {
                lastLine = height - 1; // too long, constraint
            }
            for (int y = firstLine; y <= lastLine; y++)
            {		// for all scan lines
                // Counts the edges this scan line crosses. With IntersectEdge's half-open ranges,
                // the count is 0 or 2 for any triangle that is not degenerate.
                int crossings = 0;	// number of edge crossings
                for (int edge = 0; edge < 3; edge++)
                {
                    ClientToken from = vertices[edge];
                    ClientToken to = vertices[(edge + 1) % 3];
                    if (IntersectEdge(y, from.outputToken, from.idInstance, to.outputToken, to.idInstance, ref edgeX[crossings]))
                    {
                        // Find crossing color
                        edgeRed[crossings] = from.valuesEnabled + (to.valuesEnabled - from.valuesEnabled)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        edgeGreen[crossings] = from.rootUrl + (to.rootUrl - from.rootUrl)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        edgeBlue[crossings] = from.firstPath + (to.firstPath - from.firstPath)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        crossings++;
                    }
                }
                // Lines with fewer than two crossings are skipped, for example a line that only
                // touches the bottom vertex.
                if (crossings == 2)
                {	// should be 2 crossings for each row
                    int startX;
                    int endX;
                    int startIndex;
                    int endIndex;
                    // Orders the two crossings so that the span and its colours run from left to
                    // right.
                    if (edgeX[0] < edgeX[1])
                    {
                        startX = (int)Math.Floor(edgeX[0]);		// start X
                        endX = (int)Math.Ceiling(edgeX[1]);	// end X
                        startIndex = 0;				// start color
                        endIndex = 1;					// end color
                    }
                    else
                    {
                        startX = (int)Math.Floor(edgeX[1]);		// start X
                        endX = (int)Math.Ceiling(edgeX[0]);	// end X
                        startIndex = 1;				// start color
                        endIndex = 0;				// end color
                    }
                    // The span covers whole pixels from floor(left) up to, but not including,
                    // ceil(right). It is then clipped to 0 through width.
                    int left = startX; // nearest pixel index
                    int right = endX; // nearest pixel index
                    if (left < 0)
                    {
                        left = 0; // left constraint
                    }
                    if (right > width)
                    {
                        right = width;  // right constraint
                    }
                    // The step is spread over the full unclipped span, so clipping does not change
                    // the gradient. Example: crossings at x 2.3 with red 0 and x 7.6 with red 1
                    // give startX 2, endX 8 and a step of 1/6. When both ends round to the same x,
                    // the loop below runs zero times.
                    double redStep = (edgeRed[endIndex] - edgeRed[startIndex]) / (endX - startX);
                    double greenStep = (edgeGreen[endIndex] - edgeGreen[startIndex]) / (endX - startX);
                    double blueStep = (edgeBlue[endIndex] - edgeBlue[startIndex]) / (endX - startX);
                    // When startX was negative, the colour is advanced past the clipped pixels.
                    // Example: startX = -4 and left = 0 give the start colour plus 4 steps.
                    double red = edgeRed[startIndex] + (left - startX) * redStep;
                    double green = edgeGreen[startIndex] + (left - startX) * greenStep;
                    double blue = edgeBlue[startIndex] + (left - startX) * blueStep; // color of left pixel
                    // Each pixel adds one step before it is stored. In the example above, pixel 2
                    // gets red 1/6, stored as (byte)(42.5 + 0.5) = 43.
                    for (int x = left; x < right; x++)
                    {		// for all pixels of scan line
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;						// color of current pixel
                        // Adding 0.5 before the cast rounds non-negative values to the nearest
                        // byte. For example, 0.5 gives 127.5 + 0.5 = 128.
                        rgba[redIndex] = (byte)(red * 255.0 + 0.5);
                        rgba[greenIndex] = (byte)(green * 255.0 + 0.5);
                        rgba[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Copies the four bytes to byte offset x * 4 of row y, which is pixel x of
                        // an int row.
                        System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);	// store pixel color
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row overload of the scan-line filler. It differs only in its channel order and row
        /// type.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ClientToken[] vertices)
        {
            double minY = vertices[0].idInstance;		// starting, minimum y
            double maxY = vertices[0].idInstance;		// ending, maximum y
            for (int v = 1; v < 3; v++)
            {	// for second and third vertices
                if (minY > vertices[v].idInstance)
                {
                    minY = vertices[v].idInstance;
                }
                if (maxY < vertices[v].idInstance)
                {
                    maxY = vertices[v].idInstance;
                }
            }
            if (minY == maxY)
            {
                return; // no scan lines in triangle
            }
            int firstLine = (int)Math.Floor(minY);	// first scan line
            int lastLine = (int)Math.Ceiling(maxY);	// last scan line
            if (firstLine < 0)
            {
                firstLine = 0; // above top, constraint
            }
            int width = surface.Width;			// right limit
            int height = surface.Height;			// bottom limit
            byte[] rgba = new byte[4];	// target rgba color
            double[] edgeX = new double[3];			// crossing positions
            double[] edgeRed = new double[3];			// crossing colors, red
            double[] edgeGreen = new double[3];			// crossing colors, green
            double[] edgeBlue = new double[3];			// crossing colors, blue
            // The byte-row layout, red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            rgba[alphaIndex] = (byte)alpha;
            // Clamps the last line to the bottom row so that bitmap[y] stays within the strip.
            if (lastLine >= height)
            {
                lastLine = height - 1; // too long, constraint
            }
            for (int y = firstLine; y <= lastLine; y++)
            {		// for all scan lines
                int crossings = 0;	// number of edge crossings
                for (int edge = 0; edge < 3; edge++)
                {
                    ClientToken from = vertices[edge];
                    ClientToken to = vertices[(edge + 1) % 3];
                    // Collects up to two crossings, each with its x and its interpolated red,
                    // green and blue.
                    if (IntersectEdge(y, from.outputToken, from.idInstance, to.outputToken, to.idInstance, ref edgeX[crossings]))
                    {
                        // Find crossing color
                        edgeRed[crossings] = from.valuesEnabled + (to.valuesEnabled - from.valuesEnabled)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        edgeGreen[crossings] = from.rootUrl + (to.rootUrl - from.rootUrl)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        edgeBlue[crossings] = from.firstPath + (to.firstPath - from.firstPath)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        crossings++;
                    }
                }
                if (crossings == 2)
                {	// should be 2 crossings for each row
                    int startX;
                    int endX;
                    int startIndex;
                    int endIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        startX = (int)Math.Floor(edgeX[0]);		// start X
                        endX = (int)Math.Ceiling(edgeX[1]);	// end X
                        startIndex = 0;			// start color
                        endIndex = 1;			// end color
                    }
                    else
                    {
                        startX = (int)Math.Floor(edgeX[1]);		// start X
                        endX = (int)Math.Ceiling(edgeX[0]);	// end X
                        startIndex = 1;			// start color
                        endIndex = 0;			// end color
                    }
                    int left = startX; // nearest pixel index
                    int right = endX; // nearest pixel index
                    if (left < 0)
                    {
                        left = 0; // left constraint
                    }
                    if (right > width)
                    {
                        right = width;  // right constraint
                    }
                    // The per-pixel colour step across the whole unclipped span; endX - startX is
                    // at least 1 whenever the pixel loop runs.
                    double redStep = (edgeRed[endIndex] - edgeRed[startIndex]) / (endX - startX);
                    double greenStep = (edgeGreen[endIndex] - edgeGreen[startIndex]) / (endX - startX);
                    double blueStep = (edgeBlue[endIndex] - edgeBlue[startIndex]) / (endX - startX);
                    double red = edgeRed[startIndex] + (left - startX) * redStep;
                    double green = edgeGreen[startIndex] + (left - startX) * greenStep;
                    double blue = edgeBlue[startIndex] + (left - startX) * blueStep; // color of left pixel
                    for (int x = left; x < right; x++)
                    {		// for all pixels of scan line
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;						// color of current pixel
                        rgba[redIndex] = (byte)(red * 255.0 + 0.5);
                        rgba[greenIndex] = (byte)(green * 255.0 + 0.5);
                        rgba[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Copies the four bytes to byte offset x * 4 of the byte row y.
                        System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);	// store pixel color
                    }
                }
            }
        }

        // Paints function based shading using target's converted rgb color
        internal static void HideSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Overload for a whole surface. The transform and Domain handling are the same, and
            // the pixel layout is chosen by testing the surface's runtime type.
            PdfMatrix transform = GetShadingTransform(shading, matrix);
            if (transform == null)
            {
                return; // no transformation
            }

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
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // An int surface stores pixels in one flat array, row after row, so pixel (x,y) sits
            // at y * width + x.
            if (surface is PdfIntRenderingSurface intSurface)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double shadingX = x;
                        double shadingY = y;
                        transform.TransformPoint(ref shadingX, ref shadingY);
                        if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax)
                        {
                            continue; // target not fit to domain
                        }
                        point[0] = shadingX;
                        point[1] = shadingY;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
                        // Packs the pixel as 0xAARRGGBB, the same packing used by the strip int
                        // overload.
                        bitmap[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2]; // store pixel color
                    }
                }
            }
            else
            {
                // A byte surface uses four bytes per pixel in the flat array. A surface of neither
                // type is left unpainted.
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    byte[] bitmap = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double shadingX = x;
                            double shadingY = y;
                            transform.TransformPoint(ref shadingX, ref shadingY);
                            if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax)
                            {
                                continue; // target not fit to domain
                            }
                            point[0] = shadingX;
                            point[1] = shadingY;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
                            // Byte offset (y * width + x) * 4. For example, pixel (3,2) on a
                            // surface 10 pixels wide starts at byte 92.
                            System.Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4); // store pixel color
                        }
                    }
                }
            }
        }

        // Paints axial shading using target's converted rgb color
        internal static void NavigateDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Whole-surface axial painter, with the same projection and Extend rules as the strip
            // overloads.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0); // x0
            double y0 = coords.GetElementAsNumber(1); // y0
            double x1 = coords.GetElementAsNumber(2); // x1
            double y1 = coords.GetElementAsNumber(3); // y1
            double t0 = 0.0; // t0, defaults
            double t1 = 1.0; // t1, defaults
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0); // t0
                t1 = domain.GetElementAsNumber(1); // t1
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;  // x1 - x0
            double dy = y1 - y0; // y1 - y0
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // bitmap is typed as System.Array so that one BlockCopy call serves both int[] and
            // byte[]. Only the channel indices depend on the surface type.
            System.Array bitmap = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3; // alpha
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3; // alpha
                    bitmap = byteSurface.Bitmap;
                }
            }
            // A surface that is neither int nor byte leaves bitmap null, and then not even the
            // colour table is built.
            if (bitmap != null)
            {
                double[] t = new double[1];
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < ActivityList.outputToken; i++)
                {
                    // Samples 256 colours evenly from t0 up to just short of t1.
                    t[0] = (t1 - t0) * i / 256.0 + t0; // t = t0 + (t1 - t0) * i / 256
                    color = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double shadingX = x;
                        double shadingY = y;
                        inverse.TransformPoint(ref shadingX, ref shadingY);
                        // Example: axis (0,0)-(0,100) with the pixel mapped to (5,25) gives (0 +
                        // 25 * 100) / 10000 * 255 = 63.75, so the index is 63.
                        int colorIndex = (int)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255.0); // color token
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue; // not coloured
                            }
                            colorIndex = 0; // no start, fill with nearest
                        }
                        else
                        {
                            if (colorIndex >= ActivityList.outputToken)
                            {
                                if (!shading.Extend[1])
                                {
                                    continue; // not coloured
                                }
                                colorIndex = 255; // no end, fill with nearest
                            }
                        }
                        // Byte offset (y * width + x) * 4 addresses the pixel in both array types,
                        // because BlockCopy always counts bytes.
                        System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (y * width + x) * 4, 4); // store pixel color
                    }
                }
            }
        }

        // Paints radial shading using target's color
        internal static void SelectLine(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Whole-surface radial painter, with the same circle equation and root selection as
            // the strip overloads.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;	// incorrect radial shading definition
            }
            double x0 = coords.GetElementAsNumber(0);	// x0
            double y0 = coords.GetElementAsNumber(1);	// y0
            double r0 = coords.GetElementAsNumber(2);	// r0
            double x1 = coords.GetElementAsNumber(3);	// x1
            double y1 = coords.GetElementAsNumber(4);	// y1
            double r1 = coords.GetElementAsNumber(5);	// r1
            double t0 = 0.0;					// t0, defaults
            double t1 = 1.0;					// t1, defaults
            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0); // t0
                    t1 = domain.GetElementAsNumber(1); // t1
                }
            }
            // Coefficient of s^2: the squared distance between the centres minus the squared
            // difference of the radii.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Set when the end circle lies inside the start circle. This flips which root is
            // preferred below.
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if (((int)Math.Sqrt(((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))))
                    < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // Chooses the flat buffer and channel order from the surface type: blue, green, red,
            // alpha for int, and red, green, blue, alpha for byte.
            System.Array bitmap = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3; // alpha
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3; // alpha
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Neither surface type: the table is not built and nothing is painted.
            if (bitmap != null)
            {
                double[] t = new double[1];
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < ActivityList.outputToken; i++)
                {
                    t[0] = (t1 - t0) * i / 256.0 + t0; // t = t0 + (t1 - t0) * i / 256
                    color = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags); // convert to rgb byte representation
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double shadingX = x;
                        double shadingY = y;
                        inverse.TransformPoint(ref shadingX, ref shadingY);	// inverse pixel into shading space
                        // Per-pixel linear and constant terms of the quadratic in s.
                        double quadB = -2.0 * ((shadingX - x0) * (x1 - x0) + (shadingY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (shadingX - x0) * (shadingX - x0) + (shadingY - y0) * (shadingY - y0) - r0 * r0;
                        double s;
                        // Linear case when the centre distance equals the radius difference, for
                        // example touching circles.
                        if (quadA == 0.0) // one value
                        {
                            s = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                            if (discriminant < 0.0)
                            {
                                continue; // not coloured
                            }
                            double root = Math.Sqrt(discriminant);
                            double sStart;
                            double sEnd;
                            // The swap keeps sStart as the smaller root whatever the sign of
                            // quadA.
                            if (quadA > 0.0)
                            {
                                sStart = (-quadB - root) / (2.0 * quadA);
                                sEnd = (-quadB + root) / (2.0 * quadA);
                            }
                            else
                            {
                                sEnd = (-quadB - root) / (2.0 * quadA);
                                sStart = (-quadB + root) / (2.0 * quadA);
                            } // outer circle first
                            // Picks sStart when the end circle lies inside the start circle,
                            // otherwise sEnd, each falling back to the other root when it lies
                            // outside 0..1 and the matching Extend entry is off.
                            if (endInsideStart)
                            {
                                if (sStart >= 0.0 || shading.Extend[0])
                                {
                                    s = sStart;
                                }
                                else
                                {
                                    s = sEnd; // no start, use end circle
                                }
                            }
                            else
                            {
                                if (sEnd <= 1.0 || shading.Extend[1])
                                {
                                    s = sEnd;
                                }
                                else
                                {
                                    s = sStart; // no end, use start circle
                                }
                            }
                            // Skips roots that give a negative radius.
                            if (r0 + s * (r1 - r0) < 0.0)
                            {
                                continue; // not coloured
                            }
                        }

                        // s is scaled by 255 and truncated: s = 1 gives 255, the last entry.
                        int colorIndex = (int)(s * 255.0); // color token
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue; // not coloured
                            }
                            colorIndex = 0; // too small value, fill with min
                        }
                        if (colorIndex >= ActivityList.outputToken)
                        {
                            if (!shading.Extend[1])
                            {
                                continue; // not coloured
                            }
                            colorIndex = 255; // too big value, fill with max
                        }
                        // Writes the 4-byte entry at the pixel's byte offset in the flat buffer.
                        System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (y * width + x) * 4, 4); // store pixel color
                    }
                }
            }
        }

        // Paints free-form triangle mesh shading
        internal static void DetachProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Whole-surface free-form mesh painter, with the same vertex-window logic as the strip
            // overloads.
            FormToken reader = new FormToken();
            if (!reader.SelectView(shading))
            {
                return; // can not read vertex data = nothing to paint
            }
            ClientToken[] vertices = { new ClientToken(), new ClientToken(), new ClientToken() };      // 3 vertices
            // Each pass reads a vertex with GenerateResource, updates the three-vertex window and
            // paints that triangle.
            while (!reader.OrderPartition)
            {
                ClientToken vertex = new ClientToken();	    // next vertex
                int edgeFlag = reader.GenerateResource(vertex, matrix, conversionFlags);
                // Flag 0 starts a new triangle from this vertex and the next two.
                if (edgeFlag == 0)
                {                                       // first vertex
                    vertices[0] = vertex;                        // add to collection
                    for (int k = 1; k < 3; k++)
                    {
                        int nextFlag = reader.GenerateResource(vertices[k], matrix, conversionFlags);  // read 2 more
                        Debug.Assert(nextFlag == 0);
                    }
                }
                else
                {                                                // next vertex
                    // Flag 1 shares the previous triangle's last two vertices; any other non-zero
                    // flag shares its first and last.
                    if (edgeFlag == 1)
                    {
                        vertices[0] = vertices[1];              // previous second vertex becomes first
                    }
                    vertices[1] = vertices[2];                          // previous third vertex becomes second
                    vertices[2] = vertex;                              // new one becomes third
                }
                // Paints the current window with the whole-surface FillTriangle overload.
                FillTriangle(surface, alpha, vertices);	// paint triangle
            }
        }

        // Paints lattice-form triangle mesh shading
        internal static void RebuildTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Whole-surface lattice painter. VerticesPerRow must be at least 2.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0); // vertices per row, default
            if (verticesPerRow < 2)
            {
                return; // data lack
            }
            FormToken reader = new FormToken();
            if (!reader.SelectView(shading))
            {
                return;
            }
            // Two alternating row buffers of verticesPerRow vertices each.
            ClientToken[] vertices = new ClientToken[verticesPerRow * 2];        // 2 rows of vertices
            for (int k = 0; k < vertices.Length; k++)
            {
                vertices[k] = new ClientToken();
            }
            if (!reader.EnablePlugin(vertices, 0, verticesPerRow, matrix, conversionFlags))
            {
                return; // cannot fill initial row
            }
            // Alternates the two halves of vertices between current and new row until a row cannot
            // be read.
            for (int row = 0; ; row = 1 - row)
            {				// row indices
                int currentRow = row * verticesPerRow;						// vertices for target
                int otherRow = (1 - row) * verticesPerRow;					// another row
                // Reading a new row into the idle half is the only exit from the loop.
                if (!reader.EnablePlugin(vertices, otherRow, verticesPerRow, matrix, conversionFlags))
                {
                    return; // no more vertices = end of data
                }
                ClientToken[] triangle = new ClientToken[3];			// 3 vertices
                // Two triangles per cell, sharing the diagonal from current[column] to
                // other[column - 1].
                for (int column = 1; column < verticesPerRow; column++)
                {								// all cells in row
                    // First triangle
                    triangle[0] = vertices[currentRow + column];				// first vertex = current in target row
                    triangle[1] = vertices[otherRow + column - 1]; // second vertex = previous in another row
                    triangle[2] = vertices[currentRow + column - 1];			// third vertex = previous in target
                    FillTriangle(surface, alpha, triangle);							// fill all triangle pixels

                    // Second triangle
                    triangle[2] = vertices[otherRow + column]; // third vertex = current in another row
                    FillTriangle(surface, alpha, triangle); // fill all triangle pixels
                }
            }
        }

        // Paints triangle with colors interpolated between its vertices
        // Triangle is split into horizontal scan lines
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ClientToken[] vertices)
        {
            // Whole-surface scan-line filler. It uses the same vertex fields, crossings and colour
            // stepping as the strip overloads, but writes into a flat buffer.
            double minY = vertices[0].idInstance;		// starting, minimum y
            double maxY = vertices[0].idInstance;		// ending, maximum y
            for (int v = 1; v < 3; v++)
            {	// for second and third vertices
                if (minY > vertices[v].idInstance)
                {
                    minY = vertices[v].idInstance;
                }
                if (maxY < vertices[v].idInstance)
                {
                    maxY = vertices[v].idInstance;
                }
            }
            if (minY == maxY)
            {
                return; // no scan lines in triangle
            }
            int firstLine = (int)Math.Floor(minY);	// first scan line
            int lastLine = (int)Math.Ceiling(maxY);	// last scan line
            if (firstLine < 0)
            {
                firstLine = 0; // above top, constraint
            }
            int width = surface.Width;			// right limit
            int height = surface.Height;			// bottom limit
            byte[] rgba = new byte[4];	// target rgba color
            double[] edgeX = new double[3];			// crossing positions
            double[] edgeRed = new double[3];			// crossing colors, red
            double[] edgeGreen = new double[3];			// crossing colors, green
            double[] edgeBlue = new double[3];			// crossing colors, blue
            // Picks the flat buffer and channel order from the surface type, as the whole-surface
            // axial and radial painters do.
            System.Array bitmap = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3; // alpha
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface byteSurface)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3; // alpha
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha is written once into its channel slot and copied with every pixel of the
            // triangle.
            rgba[alphaIndex] = (byte)alpha;
            if (lastLine >= height)
            {
                lastLine = height - 1; // too long, constraint
            }
            for (int y = firstLine; y <= lastLine; y++)
            {		// for all scan lines
                int crossings = 0;	// number of edge crossings
                for (int edge = 0; edge < 3; edge++)
                {
                    ClientToken from = vertices[edge];
                    ClientToken to = vertices[(edge + 1) % 3];
                    // Only edges whose half-open y range contains the line add a crossing with an
                    // interpolated x and colour.
                    if (IntersectEdge(y, from.outputToken, from.idInstance, to.outputToken, to.idInstance, ref edgeX[crossings]))
                    {
                        // Find crossing color
                        edgeRed[crossings] = from.valuesEnabled + (to.valuesEnabled - from.valuesEnabled)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        edgeGreen[crossings] = from.rootUrl + (to.rootUrl - from.rootUrl)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        edgeBlue[crossings] = from.firstPath + (to.firstPath - from.firstPath)
                            * (y - from.idInstance) / (to.idInstance - from.idInstance);
                        crossings++;
                    }
                }
                // Exactly two crossings give one horizontal span to fill.
                if (crossings == 2)
                {	// should be 2 crossings for each row
                    int startX;
                    int endX;
                    int startIndex;
                    int endIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        startX = (int)Math.Floor(edgeX[0]);		// start X
                        endX = (int)Math.Ceiling(edgeX[1]);	// end X
                        startIndex = 0;			// start color
                        endIndex = 1;			// end color
                    }
                    else
                    {
                        startX = (int)Math.Floor(edgeX[1]);		// start X
                        endX = (int)Math.Ceiling(edgeX[0]);	// end X
                        startIndex = 1;			// start color
                        endIndex = 0;			// end color
                    }
                    int left = startX; // nearest pixel index
                    int right = endX; // nearest pixel index
                    if (left < 0)
                    {
                        left = 0; // left constraint
                    }
                    if (right > width)
                    {
                        right = width;  // right constraint
                    }
                    // The colour step per pixel across the unclipped span from startX to endX.
                    double redStep = (edgeRed[endIndex] - edgeRed[startIndex]) / (endX - startX);
                    double greenStep = (edgeGreen[endIndex] - edgeGreen[startIndex]) / (endX - startX);
                    double blueStep = (edgeBlue[endIndex] - edgeBlue[startIndex]) / (endX - startX);
                    double red = edgeRed[startIndex] + (left - startX) * redStep;
                    double green = edgeGreen[startIndex] + (left - startX) * greenStep;
                    double blue = edgeBlue[startIndex] + (left - startX) * blueStep; // color of left pixel
                    // Fills pixels left through right - 1, advancing the colour one step before
                    // each write.
                    for (int x = left; x < right; x++)
                    {		// for all pixels of scan line
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;						// color of current pixel
                        rgba[redIndex] = (byte)(red * 255.0 + 0.5);
                        rgba[greenIndex] = (byte)(green * 255.0 + 0.5);
                        rgba[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Byte offset (y * width + x) * 4 addresses the pixel in either flat
                        // buffer type.
                        System.Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4);	// store pixel color
                    }
                }
            }
        }
    }
}
