/*
 * Rasterizes PDF shadings of types 1 to 5 into pixel buffers, with three parallel sets of
 * overloads: strip surfaces whose rows are separate int arrays, strip surfaces whose rows are
 * separate byte arrays, and whole surfaces that choose an int or byte buffer at run time. Every
 * filler maps device pixels back into shading space through an inverted transform. Type 1
 * evaluates the shading function for each pixel. Types 2 and 3 find a parameter for each pixel and
 * look up a 256-entry RGBA table built once per call. Types 4 and 5 read device-space vertices
 * through SelectionStack and hand each triangle to FillTriangle, which uses IntersectEdge to find
 * each row's span. Int buffers receive packed ARGB while byte buffers receive R, G, B, A in order,
 * and pixels no shading covers keep whatever the surface already held.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    // Provides helper functions for rendering shadings on rendering surfaces.

    internal class EditorQueue
    {
        // Specifies the number of color values to be stored in the shading's color lookup table.
        internal const int firstFont = 256;

        // Initializes a new instance of the EditorQueue class.
        public EditorQueue() { }

        // Returns the inverse of the specified matrix combined with the inverse of the shading's Matrix entry.
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            // shadingMatrix is the Matrix entry in the shading, and the identity matrix otherwise
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The Matrix entry is read only when it is an array; elements 0 to 5 are passed to the
            // constructor in order, and any other value keeps the default matrix.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                                  matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                                  matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // specified matrix inverted
            PdfMatrix m = new PdfMatrix(transform);
            // Invert is called on a new PdfMatrix built from transform rather than on the caller's
            // transform itself.
            m.Invert();

            // shading matrix inverted
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            // The shading matrix is inverted in the same way, on its own new instance, before the
            // two inverses are combined.
            inverseShadingMatrix.Invert();

            // multiply
            m.Multiply(inverseShadingMatrix, true);

            // The combined inverse is what PublishStub uses to carry each device pixel back into
            // the space where Domain and CalculateColor are defined.
            return m;
        }

        // Computes the x coordinate where the specified scan line crosses the edge between two points.
        // Returns false when the scan line does not cross the edge.
        private static bool IntersectEdge(int scanLine, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            // A horizontal edge would make the division below divide by zero, and it cannot cross
            // a scan line under the half-open rule used here, so it reports no crossing.
            if (startY == endY)
            {
                return false;
            }
            else if (startY < endY)
            {
                // The range is half-open, from startY up to but not including endY. A scan line
                // through a vertex shared by two edges therefore counts for only one of them, so a
                // row through the inside of a triangle meets exactly two edges.
                if (scanLine < startY || scanLine >= endY)
                {
                    return false;
                }
            }
            else if (scanLine < endY || scanLine >= startY)
            {
                // The same half-open test for an edge that runs from larger y to smaller y, with
                // the roles of the two ends swapped.
                return false;
            }

            intersectionX = startX + (endX - startX) * (scanLine - startY) / (endY - startY);

            // True tells the caller that intersectionX now holds a valid crossing for this scan
            // line.
            return true;
        }

        // Fills the surface with a function based shading (type 1).
        internal static void PublishStub(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The combined inverse is built once per call, and every pixel below is run through
            // it.
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                // This early return ends the call before anything is written to the surface.
                return;
            }


            // A missing Domain defaults to the unit square [0 1 0 1]. A Domain with fewer than
            // four numbers stops the fill and leaves the surface untouched.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            // Domain is read as xmin, xmax, ymin, ymax, so element 1 is the upper x bound, not the
            // lower y bound.
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);


            // The loops below cover every pixel of the surface, so the work grows with width times
            // height, and each pixel costs one function evaluation.
            int width = surface.Width;
            int height = surface.Height;

            // These buffers are allocated once and reused for every pixel; originalPoint carries
            // the two-dimensional shading-space input to CalculateColor.
            double[] originalPoint = new double[2];

            double[] color;
            byte[] rgba = new byte[4];

            // The alpha byte is set once, before the loop, and the loop never writes it again.
            rgba[3] = (byte)alpha;
            // Each strip row is its own int array, so a pixel is addressed as bitmap[row][column].
            int[][] bitmap = surface.Bitmap;

            // Rows are visited top to bottom and columns left to right; the order does not affect
            // the result, because each pixel is written independently.
            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    // The integer pixel position (j, i) itself, not the pixel centre, is mapped
                    // into shading space.
                    double x = j;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    // Points outside the domain are skipped, so the pixel keeps its earlier value;
                    // a function shading has no Extend flags to widen this.
                    if (x < x0 || x > x1 || y < y0 || y > y1)
                        continue;

                    originalPoint[0] = x;
                    originalPoint[1] = y;
                    // The function is evaluated for every pixel rather than looked up in a table,
                    // because its color depends on two inputs, not one.
                    color = shading.CalculateColor(originalPoint);
                    // ConvertToRgb turns the color-space components into bytes written from
                    // rgba[0]; the last argument passes colorOptions through unchanged.
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);


                    // Packs alpha into the top byte, then red, green and blue. For example, alpha
                    // 255 with RGB (10, 20, 30) gives 0xFF0A141E.
                    bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        // Fills the surface with a function based shading (type 1).
        internal static void PublishStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The mapping, domain test and per-pixel evaluation match the int strip overload; only
            // the final write differs.
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                return;
            }


            // The same Domain default of [0 1 0 1] and the same early exit for short arrays apply
            // here.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);


            int width = surface.Width;
            int height = surface.Height;

            double[] originalPoint = new double[2];

            double[] color;
            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;
            // Here each row is a byte array holding four bytes per pixel.
            byte[][] bitmap = surface.Bitmap;

            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    double x = j;
                    double y = i;
                    // Every pixel is moved into shading space through the combined inverse before
                    // the domain test.
                    matrix.TransformPoint(ref x, ref y);

                    if (x < x0 || x > x1 || y < y0 || y > y1)
                        continue;

                    originalPoint[0] = x;
                    originalPoint[1] = y;
                    // The function is again evaluated for each pixel, with no table.
                    color = shading.CalculateColor(originalPoint);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);


                    // Copies R, G, B and alpha in that order. Pixel j of the row starts at byte j
                    // * 4, so pixel 3 occupies bytes 12 to 15.
                    Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);

                }
            }
        }

        // Fills the surface with an axial shading (type 2).
        internal static void NavigateServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Coords must hold at least x0 y0 x1 y1, the start and end of the axis. A missing or
            // shorter array stops the fill.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);


            // The parameter range defaults to [0 1]. A Domain array with only one element is
            // ignored, and the defaults are kept.
            double t0 = 0;
            double t1 = 1;
            PdfCosArray range = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (range != null)
            {
                if (range.Length > 1)
                {
                    t0 = range.GetElementAsNumber(0);
                    t1 = range.GetElementAsNumber(1);
                }
            }


            // The surface size bounds the pixel loops below.
            int width = surface.Width;
            int height = surface.Height;

            // d2 is the squared length of the axis, which the projection below divides by.
            double dX = x1 - x0;
            double dY = y1 - y0;
            double d2 = dX * dX + dY * dY;

            // Only the device transform is inverted here, which takes device pixels back to the
            // space in which Coords are given.
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // Rows are separate int arrays, written one pixel at a time through a 4-byte copy.
            int[][] bitmap = surface.Bitmap;


            // With these byte positions, a 4-byte copy into an int on a little-endian machine puts
            // alpha in the top byte and blue in the bottom byte. This matches the packing
            // PublishStub uses for int surfaces.
            const int alphaOffset = 3;
            const int redOffset = 2;
            const int greenOffset = 1;
            const int blueOffset = 0;

            double[] point = new double[1];
            double[] components;
            // Holds firstFont entries of four bytes each. It is filled once, so the pixel loop
            // only projects a point and copies four bytes.
            byte[] colorTable = new byte[firstFont * 4];

            byte[] color = new byte[3];

            for (int t = 0; t < firstFont; ++t)
            {
                // Entry t samples t0 + (t1 - t0) * t / firstFont. With Domain [0 1], entry 128
                // samples 0.5 and entry 255 samples 255/256.
                point[0] = (t1 - t0) * t / firstFont + t0;
                // CalculateColor receives the one-element parameter array; its components are then
                // converted to RGB bytes for the table.
                components = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(components, 0, color, 0, colorOptions);
                colorTable[4 * t + alphaOffset] = (byte)alpha;
                colorTable[4 * t + redOffset] = color[0];
                colorTable[4 * t + greenOffset] = color[1];
                colorTable[4 * t + blueOffset] = color[2];
            }


            // Each pixel is projected onto the axis and filled from the table.
            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    double x = j;
                    double y = i;
                    // The pixel is taken back into shading space so it can be compared with the
                    // axis in Coords.
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Projects the point onto the axis as a fraction of the axis length, scaled to
                    // 0..255. For an axis from (0,0) to (100,0), the point (50,0) gives 50 * 100 /
                    // 10000 = 0.5, times 255 = 127.5, truncated to 127.
                    int rounded = (int)(((x - x0) * dX + (y - y0) * dY) / d2 * (firstFont - 1));
                    // Before the start of the axis, Extend[0] clamps to the first table entry;
                    // otherwise the pixel is skipped and keeps its old value.
                    if (rounded < 0)
                    {
                        if (shading.Extend[0])
                            rounded = 0;
                        else
                            continue;
                    }
                    else if (rounded >= firstFont)
                    {
                        // Past the end of the axis, Extend[1] clamps to the last table entry;
                        // otherwise the pixel is left alone.
                        if (shading.Extend[1])
                            rounded = firstFont - 1;
                        else
                            continue;
                    }

                    // Buffer.BlockCopy counts offsets in bytes even for an int array, so byte
                    // offset j * 4 lands exactly on element j of the row.
                    Buffer.BlockCopy(colorTable, rounded * 4, bitmap[i], j * 4, 4);
                }

            }

        }

        // Fills the surface with an axial shading (type 2).
        internal static void NavigateServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The computation is identical to the int strip overload; only the byte order of the
            // table entries changes.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }


            // Axis ends, read as x0, y0, x1, y1.
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);


            double t0 = 0;
            double t1 = 1;
            // The same optional Domain with a default of [0 1].
            PdfCosArray range = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (range != null)
            {
                if (range.Length > 1)
                {
                    t0 = range.GetElementAsNumber(0);
                    t1 = range.GetElementAsNumber(1);
                }
            }


            int width = surface.Width;
            int height = surface.Height;

            double dX = x1 - x0;
            double dY = y1 - y0;
            double d2 = dX * dX + dY * dY;

            // The inverse device transform takes pixels back to the space of Coords.
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();


            // Each row is a byte array with four bytes per pixel.
            byte[][] bitmap = surface.Bitmap;

            // Entries are stored as R, G, B, A, the same order PublishStub writes into byte
            // surfaces.
            const int redOffset = 0;
            const int greenOffset = 1;
            const int blueOffset = 2;
            const int alphaOffset = 3;

            double[] point = new double[1];
            double[] components;
            byte[] colorTable = new byte[firstFont * 4];

            byte[] color = new byte[3];

            for (int t = 0; t < firstFont; ++t)
            {
                // The sampling rule matches the int overload, so both surface kinds show the same
                // colors for the same shading.
                point[0] = (t1 - t0) * t / firstFont + t0;
                components = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(components, 0, color, 0, colorOptions);
                colorTable[4 * t + alphaOffset] = (byte)alpha;
                colorTable[4 * t + redOffset] = color[0];
                colorTable[4 * t + greenOffset] = color[1];
                colorTable[4 * t + blueOffset] = color[2];
            }


            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // The projection fraction is scaled to a table index exactly as in the int
                    // overload.
                    int rounded = (int)(((x - x0) * dX + (y - y0) * dY) / d2 * (firstFont - 1));
                    // Below zero, the pixel is clamped to the first table entry only when
                    // Extend[0] is set.
                    if (rounded < 0)
                    {
                        if (shading.Extend[0])
                            rounded = 0;
                        else
                            continue;
                    }
                    else if (rounded >= firstFont)
                    {
                        // At firstFont or above, the pixel is clamped to the last table entry only
                        // when Extend[1] is set.
                        if (shading.Extend[1])
                            rounded = firstFont - 1;
                        else
                            continue;
                    }

                    // Copies the four table bytes to bytes j * 4 to j * 4 + 3 of the row.
                    Buffer.BlockCopy(colorTable, rounded * 4, bitmap[i], j * 4, 4);

                }
            }

        }

        // Fills the surface with a radial shading (type 3).
        internal static void CheckProcess(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Coords must hold six numbers: the start circle's x0, y0, r0 and the end circle's x1,
            // y1, r1.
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


            // The parameter range defaults to [0 1], as in the axial fillers.
            double t0 = 0;
            double t1 = 1;
            PdfCosArray range = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (range != null)
            {
                if (range.Length > 1)
                {
                    t0 = range.GetElementAsNumber(0);
                    t1 = range.GetElementAsNumber(1);
                }
            }




            // For a point p, the code solves |p - c(v)|^2 = r(v)^2, where the centre c(v) and the
            // radius r(v) = r0 + v * (r1 - r0) move linearly with v. Expanding gives a * v^2 + b *
            // v + c = 0, and a depends only on the two circles, so it is computed once.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            // The inverse device transform is applied to each pixel before solving for v.
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // extendLow is set when the end circle is smaller and lies inside the start circle,
            // with the centre distance less than r0 - r1; the smaller root is then preferred. For
            // example, r0 = 10, r1 = 2 and centres 3 apart give 3 < 8, which is true.
            bool extendLow = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    extendLow = true;
                }
            }


            // The int layout again: on a little-endian machine, alpha lands in the top byte and
            // blue in the bottom byte.
            const int redOffset = 2;
            const int greenOffset = 1;
            const int blueOffset = 0;
            const int alphaOffset = 3;
            int[][] bitmap = surface.Bitmap;

            // The table is built as in the axial filler, one entry per sampled parameter.
            double[] point = new double[1];
            double[] components;
            byte[] colorTable = new byte[firstFont * 4];

            byte[] color = new byte[3];
            for (int t = 0; t < firstFont; ++t)
            {
                // Entry t samples t0 + (t1 - t0) * t / firstFont.
                point[0] = (t1 - t0) * t / firstFont + t0;
                components = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(components, 0, color, 0, colorOptions);
                colorTable[4 * t + alphaOffset] = (byte)alpha;
                colorTable[4 * t + redOffset] = color[0];
                colorTable[4 * t + greenOffset] = color[1];
                colorTable[4 * t + blueOffset] = color[2];
            }

            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // b and c are the linear and constant coefficients for this pixel; c is
                    // negative when the point lies inside the start circle.
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double v;
                    int index;
                    // When a is zero the equation is linear, and v is read directly as -c / b.
                    if (a == 0)
                    {
                        v = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel is left untouched.
                        double dSqrt = b * b - 4 * a * c;

                        if (dSqrt < 0)
                            continue;

                        double temp = Math.Sqrt(dSqrt);
                        double v0;
                        double v1;
                        // v1 always ends up as the larger root; when a is negative, dividing by 2a
                        // reverses the order of the two formulas, so they are swapped. For
                        // example, concentric circles with r0 = 0 and r1 = 10 give a = -100. The
                        // point (5,0) gives b = 0 and c = 25, so temp = 100, v1 = 0.5 and v0 =
                        // -0.5.
                        if (a > 0)
                        {
                            v0 = (-b - temp) / (2 * a);
                            v1 = (-b + temp) / (2 * a);
                        }
                        else
                        {
                            v1 = (-b - temp) / (2 * a);
                            v0 = (-b + temp) / (2 * a);
                        }

                        // The larger root is normally chosen, so later circles cover earlier ones.
                        // The code falls back to the smaller root when the larger one lies beyond
                        // 1 and the end is not extended. Under extendLow the preference reverses,
                        // and the larger root is used only when the smaller one is below 0 and the
                        // start is not extended.
                        if (extendLow)
                        {
                            if (v0 < 0 && !shading.Extend[0])
                                v = v1;
                            else
                                v = v0;
                        }
                        else if (v1 > 1 && !shading.Extend[1])
                            v = v0;
                        else
                            v = v1;

                        // A negative radius at the chosen v is not a real circle, so the pixel is
                        // skipped.
                        if (r0 + v * (r1 - r0) < 0)
                            continue;

                    }


                    // v is scaled to a table index; v = 0.5 gives (int)127.5 = 127.
                    index = (int)(v * (firstFont - 1));
                    // A negative index takes the first entry when Extend[0] is set; otherwise the
                    // pixel is skipped.
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                            index = 0;
                        else
                            continue;
                    }
                    // An index of firstFont or more means v * 255 reached 256; such a pixel takes
                    // the last entry only when Extend[1] is set.
                    if (index >= firstFont)
                    {
                        if (shading.Extend[1])
                            index = firstFont - 1;
                        else
                            continue;
                    }


                    // A 4-byte copy places the entry on element j of the int row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[i], j * 4, 4);


                }

            }

        }

        // Fills the surface with a radial shading (type 3).
        internal static void CheckProcess(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The quadratic setup, root choice and extend rules are the same as in the int radial
            // overload; only the table byte order differs.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }


            // Start circle first, then end circle, six numbers in all.
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);


            double t0 = 0;
            double t1 = 1;
            PdfCosArray range = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (range != null)
            {
                if (range.Length > 1)
                {
                    t0 = range.GetElementAsNumber(0);
                    t1 = range.GetElementAsNumber(1);
                }
            }


            // The coefficient of v^2, computed once per shading.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // The smaller root is preferred when the end circle shrinks and sits inside the start
            // circle.
            bool extendLow = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    extendLow = true;
                }
            }


            // Byte surfaces take entries in R, G, B, A order.
            const int redOffset = 0;
            const int greenOffset = 1;
            const int blueOffset = 2;
            const int alphaOffset = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] point = new double[1];
            double[] components;
            byte[] colorTable = new byte[firstFont * 4];

            byte[] color = new byte[3];
            // Table construction is identical to the other radial and axial fillers.
            for (int t = 0; t < firstFont; ++t)
            {
                point[0] = (t1 - t0) * t / firstFont + t0;
                components = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(components, 0, color, 0, colorOptions);
                colorTable[4 * t + alphaOffset] = (byte)alpha;
                colorTable[4 * t + redOffset] = color[0];
                colorTable[4 * t + greenOffset] = color[1];
                colorTable[4 * t + blueOffset] = color[2];
            }

            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    double x = j;
                    double y = i;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Per-pixel linear and constant coefficients of the quadratic in v.
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double v;
                    int index;
                    // A zero a leaves a linear equation.
                    if (a == 0)
                    {
                        v = -c / b;
                    }
                    else
                    {
                        double dSqrt = b * b - 4 * a * c;

                        // No real root means the point lies on no circle, so the pixel is skipped.
                        if (dSqrt < 0)
                            continue;

                        double temp = Math.Sqrt(dSqrt);
                        double v0;
                        double v1;
                        // Whatever the sign of a, v1 is made the larger root.
                        if (a > 0)
                        {
                            v0 = (-b - temp) / (2 * a);
                            v1 = (-b + temp) / (2 * a);
                        }
                        else
                        {
                            v1 = (-b - temp) / (2 * a);
                            v0 = (-b + temp) / (2 * a);
                        }

                        // Root selection follows the same extend-aware rules as the int overload.
                        if (extendLow)
                        {
                            if (v0 < 0 && !shading.Extend[0])
                                v = v1;
                            else
                                v = v0;
                        }
                        else if (v1 > 1 && !shading.Extend[1])
                            v = v0;
                        else
                            v = v1;

                        // Roots whose interpolated radius is negative are rejected.
                        if (r0 + v * (r1 - r0) < 0)
                            continue;

                    }

                    // Parameter to index, with clamping or skipping at both ends according to
                    // Extend.
                    index = (int)(v * (firstFont - 1));
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                            index = 0;
                        else
                            continue;
                    }
                    if (index >= firstFont)
                    {
                        if (shading.Extend[1])
                            index = firstFont - 1;
                        else
                            continue;
                    }


                    // Copies the entry to byte offset j * 4 of the row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[i], j * 4, 4);


                }

            }

        }

        // Fills the surface with a free-form triangle mesh shading (type 4).
        internal static void NavigateDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {

            // The generator supplies the mesh vertices; when RemoveTemplate returns false, nothing
            // is drawn.
            SelectionStack generator = new SelectionStack();
            if (!generator.RemoveTemplate(shading))
            {
                return;
            }


            // All three slots are created up front, so the status-0 branch can fill triangle[1]
            // and triangle[2] in place the first time.
            ConnectionOptions[] triangle = new ConnectionOptions[3] { new ConnectionOptions(),
                                                                      new ConnectionOptions(),
                                                                      new ConnectionOptions()};


            // Vertices are read until FormatBuilder reports that no more mesh data remains.
            while (!generator.FormatBuilder)
            {
                // A new object is created for each pass because the triangle slots keep references
                // to earlier vertices; reusing one object would change a vertex that is still part
                // of the current triangle.
                ConnectionOptions vertex = new ConnectionOptions();
                // Each vertex is read with transform and colorOptions. FillTriangle then uses its
                // fields directly as pixel positions and color channels, so no further mapping
                // happens here.
                int status = generator.RebuildCondition(vertex, transform, colorOptions);
                // Status 0 starts a fresh triangle from this vertex and the next two read into the
                // remaining slots.
                if (status == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        generator.RebuildCondition(triangle[i], transform, colorOptions);
                    }
                }
                else
                {
                    // Status 1 joins the new vertex to the previous second and third vertices: (A,
                    // B, C) plus D becomes (B, C, D).
                    if (status == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    // Any other status keeps the first vertex and shifts the rest: (A, B, C) plus
                    // D becomes (A, C, D).
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // A triangle is drawn after every read, so each vertex after the first three adds
                // one triangle.
                FillTriangle(surface, alpha, triangle);
            }



        }

        // Fills the surface with a free-form triangle mesh shading (type 4).
        internal static void NavigateDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {

            // The mesh is read through the same generator calls as the int overload; a false
            // result from RemoveTemplate draws nothing.
            SelectionStack generator = new SelectionStack();
            if (!generator.RemoveTemplate(shading))
            {
                return;
            }


            // Three placeholder vertices let the first status-0 read fill the triangle in place.
            ConnectionOptions[] triangle = new ConnectionOptions[3] { new ConnectionOptions(),
                                                                      new ConnectionOptions(),
                                                                      new ConnectionOptions()};


            while (!generator.FormatBuilder)
            {
                // A fresh vertex object each time keeps shared triangle slots from aliasing one
                // another.
                ConnectionOptions vertex = new ConnectionOptions();
                int status = generator.RebuildCondition(vertex, transform, colorOptions);
                // Status 0 reads a whole new triangle.
                if (status == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        generator.RebuildCondition(triangle[i], transform, colorOptions);
                    }
                }
                else
                {
                    // Status 1 shares the previous triangle's last two vertices; any other status
                    // shares its first and last.
                    if (status == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Dispatches to the byte-row FillTriangle overload.
                FillTriangle(surface, alpha, triangle);
            }



        }

        // Fills the surface with a lattice-form triangle mesh shading (type 5).
        internal static void ChangeDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // A missing VerticesPerRow reads as 0 and is rejected. Fewer than 2 vertices per row
            // cannot form triangles, and the upper bound keeps verticesPerRow * 2 from overflowing
            // int.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            // Mesh data is opened only after the row width has been validated.
            SelectionStack generator = new SelectionStack();
            if (!generator.RemoveTemplate(shading))
            {
                return;
            }



            // Two rows are held in one array, with the first half as one row and the second half
            // as the other; their roles swap on every pass.
            ConnectionOptions[] vertices = new ConnectionOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                // Every slot gets an object before any reading, since CopyReference fills the
                // vertices it is given through the array.
                vertices[i] = new ConnectionOptions();

            }



            // The first row is read into the half starting at 0. If no full row can be read,
            // nothing is drawn.
            if (!generator.CopyReference(vertices, 0, verticesPerRow, transform, colorOptions))
            {
                return;
            }






            // current selects which half holds the previous row.
            int current = 0;
            while (true)
            {
                // begin is the start of the previous row and end the start of the half that
                // receives the next row. With verticesPerRow = 4, the first pass gives begin 0 and
                // end 4, and the next gives begin 4 and end 0.
                int begin = current * verticesPerRow;
                int end = (1 - current) * verticesPerRow;

                // This is the loop's only exit, taken when no further row can be read.
                if (!generator.CopyReference(vertices, end, verticesPerRow, transform, colorOptions))
                {
                    return;
                }



                // One triangle array serves every cell; its slots are overwritten for each
                // triangle.
                ConnectionOptions[] triangle = new ConnectionOptions[3];

                // Each cell between columns j - 1 and j is split into two triangles along the
                // diagonal from previous-row j to next-row j - 1. With 3 vertices per row,
                // previous P0..P2 and next N0..N2, j = 1 gives (P1, N0, P0) and (P1, N0, N1).
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[begin + j];
                    triangle[1] = vertices[end + j - 1];
                    triangle[2] = vertices[begin + j - 1];

                    FillTriangle(surface, alpha, triangle);

                    // Only the third vertex changes between the cell's two triangles.
                    triangle[2] = vertices[end + j];
                    FillTriangle(surface, alpha, triangle);

                }

                // The row just read becomes the previous row, and its old half is overwritten on
                // the next pass.
                current = 1 - current;
            }


        }

        // Fills the surface with a lattice-form triangle mesh shading (type 5).
        internal static void ChangeDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The same bounds apply: at least 2 per row, and small enough that doubling cannot
            // overflow.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            SelectionStack generator = new SelectionStack();
            if (!generator.RemoveTemplate(shading))
            {
                return;
            }



            // A two-row buffer whose halves alternate as previous and next row.
            ConnectionOptions[] vertices = new ConnectionOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ConnectionOptions();

            }



            // Reads the first row; failure ends the call before anything is drawn.
            if (!generator.CopyReference(vertices, 0, verticesPerRow, transform, colorOptions))
            {
                return;
            }






            // Selects which half holds the previous row, starting at 0.
            int current = 0;
            while (true)
            {
                int begin = current * verticesPerRow;
                int end = (1 - current) * verticesPerRow;

                // Reads the next row into the other half; running out of rows is how drawing ends.
                if (!generator.CopyReference(vertices, end, verticesPerRow, transform, colorOptions))
                {
                    return;
                }



                ConnectionOptions[] triangle = new ConnectionOptions[3];

                // Draws two triangles per cell between the two rows.
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[begin + j];
                    triangle[1] = vertices[end + j - 1];
                    triangle[2] = vertices[begin + j - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[end + j];
                    FillTriangle(surface, alpha, triangle);

                }

                // Swaps the roles of the two halves.
                current = 1 - current;
            }


        }

        /// <summary>
        /// Scan-converts one triangle into int rows, interpolating color first down the two crossed
        /// edges and then across each row.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ConnectionOptions[] vertices)
        {
            // categoryMap is used as the vertex y coordinate, the value passed as startY and endY
            // to IntersectEdge; these loops find the triangle's vertical extent.
            double minY = vertices[0].categoryMap;
            double maxY = vertices[0].categoryMap;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].categoryMap)
                {
                    minY = vertices[i].categoryMap;
                }
                if (maxY < vertices[i].categoryMap)
                {
                    maxY = vertices[i].categoryMap;
                }
            }
            // A triangle of zero height covers no rows, and returning here keeps the edge
            // divisions below away from a zero height.
            if (minY == maxY)
            {
                return;
            }

            // Rows run from floor(minY) to ceil(maxY), clamped to the surface. For example, minY
            // 2.3 and maxY 7.6 visit rows 2 to 8.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            // Per-crossing x and color values, indexed by the crossing count of the current row.
            double[] edgeX = new double[3];
            double[] red = new double[3];
            double[] green = new double[3];
            double[] blue = new double[3];



            // The same int byte layout as the axial and radial fillers.
            const int redOffset = 2;
            const int greenOffset = 1;
            const int blueOffset = 0;
            const int alphaOffset = 3;

            int[][] bitmap = surface.Bitmap;


            // Alpha is the same for the whole triangle, so it is set once.
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            // Each row index is tested as a scan line against all three edges.
            for (int i = firstRow; i <= lastRow; ++i)
            {
                int crossings = 0;
                for (int t = 0; t < 3; ++t)
                {
                    ConnectionOptions edgeStart = vertices[t];
                    // The modulo closes the triangle, giving edges 0 to 1, 1 to 2 and 2 to 0.
                    ConnectionOptions edgeEnd = vertices[(t + 1) % 3];

                    // The firstFont field serves as x and categoryMap as y. A crossing is stored
                    // in the next free slot only when IntersectEdge reports one.
                    if (IntersectEdge(i, edgeStart.firstFont, edgeStart.categoryMap, edgeEnd.firstFont, edgeEnd.categoryMap, ref edgeX[crossings]))
                    {
                        // Color moves along the edge by the same fraction as x, with fontInstance,
                        // childNode and rootFilter carrying red, green and blue. For an edge from
                        // y 0 to y 10 whose red runs from 0 to 1, row 4 gives red 0.4.
                        red[crossings] = edgeStart.fontInstance + (edgeEnd.fontInstance - edgeStart.fontInstance) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        green[crossings] = edgeStart.childNode + (edgeEnd.childNode - edgeStart.childNode) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        blue[crossings] = edgeStart.rootFilter + (edgeEnd.rootFilter - edgeStart.rootFilter) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        crossings++;
                    }
                }

                // Only rows with exactly two crossings are filled; the half-open rule in
                // IntersectEdge gives two for any row through the interior.
                if (crossings == 2)
                {
                    int b0, b1, c0, c1;
                    // Orders the crossings left to right; c0 and c1 record which stored color
                    // belongs to the left end and which to the right.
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

                    // The span is clipped to [0, width), while b0 and b1 are kept so the color
                    // slope is based on the full span.
                    int pb0 = b0;
                    int pb1 = b1;
                    if (pb0 < 0)
                        pb0 = 0;
                    if (pb1 > width)
                        pb1 = width;

                    double d0, e0, f0;
                    double d1, e1, f1;

                    // Color change per pixel across the full span. For example, left red 0.2,
                    // right red 0.6, b0 = 10 and b1 = 14 give 0.1 per pixel.
                    d0 = (red[c1] - red[c0]) / (b1 - b0);
                    e0 = (green[c1] - green[c0]) / (b1 - b0);
                    f0 = (blue[c1] - blue[c0]) / (b1 - b0);

                    // When the span is clipped on the left, the starting color is advanced by the
                    // number of skipped pixels. For example, b0 = -3 and pb0 = 0 advance it by
                    // three steps, so the visible part matches the unclipped gradient.
                    d1 = red[c0] + (pb0 - b0) * d0;
                    e1 = green[c0] + (pb0 - b0) * e0;
                    f1 = blue[c0] + (pb0 - b0) * f0;

                    for (int j = pb0; j < pb1; ++j)
                    {
                        d1 += d0;
                        e1 += e0;
                        f1 += f0;
                        // Channels are scaled by 255 and rounded by adding 0.5 before the byte
                        // cast, so 0.5 becomes 128.
                        pixel[redOffset] = (byte)(d1 * 255 + 0.5);
                        pixel[greenOffset] = (byte)(e1 * 255 + 0.5);
                        pixel[blueOffset] = (byte)(f1 * 255 + 0.5);
                        // Writes four bytes at offset j * 4 of row i, which is element j of the
                        // int row.
                        Buffer.BlockCopy(pixel, 0, bitmap[i], j * 4, 4);
                    }
                }

            }


        }

        /// <summary>
        /// Byte-row version of the triangle fill; the only difference from the int version is the
        /// channel order.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ConnectionOptions[] vertices)
        {
            // Finds the vertical extent from the categoryMap values used as y.
            double minY = vertices[0].categoryMap;
            double maxY = vertices[0].categoryMap;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].categoryMap)
                {
                    minY = vertices[i].categoryMap;
                }
                if (maxY < vertices[i].categoryMap)
                {
                    maxY = vertices[i].categoryMap;
                }
            }
            // A flat triangle is skipped, which also avoids a zero edge height.
            if (minY == maxY)
            {
                return;
            }

            // Covers every row the triangle touches, later clamped to the surface.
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
            double[] red = new double[3];
            double[] green = new double[3];
            double[] blue = new double[3];



            // Byte surfaces take R, G, B, A in order.
            const int redOffset = 0;
            const int greenOffset = 1;
            const int blueOffset = 2;
            const int alphaOffset = 3;

            byte[][] bitmap = surface.Bitmap;


            pixel[alphaOffset] = (byte)alpha;
            // Keeps the last row inside the surface height.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int i = firstRow; i <= lastRow; ++i)
            {
                int crossings = 0;
                for (int t = 0; t < 3; ++t)
                {
                    ConnectionOptions edgeStart = vertices[t];
                    ConnectionOptions edgeEnd = vertices[(t + 1) % 3];

                    // Records the x crossing and interpolated color for each edge this scan line
                    // meets.
                    if (IntersectEdge(i, edgeStart.firstFont, edgeStart.categoryMap, edgeEnd.firstFont, edgeEnd.categoryMap, ref edgeX[crossings]))
                    {
                        red[crossings] = edgeStart.fontInstance + (edgeEnd.fontInstance - edgeStart.fontInstance) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        green[crossings] = edgeStart.childNode + (edgeEnd.childNode - edgeStart.childNode) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        blue[crossings] = edgeStart.rootFilter + (edgeEnd.rootFilter - edgeStart.rootFilter) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        crossings++;
                    }
                }

                // A row is filled only when exactly two edges are crossed.
                if (crossings == 2)
                {
                    int b0, b1, c0, c1;
                    // Sorts the two crossings so the span runs left to right.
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

                    // Clips the span horizontally while keeping the unclipped ends for the slope.
                    int pb0 = b0;
                    int pb1 = b1;
                    if (pb0 < 0)
                        pb0 = 0;
                    if (pb1 > width)
                        pb1 = width;

                    double d0, e0, f0;
                    double d1, e1, f1;

                    // Per-pixel color step across the unclipped span.
                    d0 = (red[c1] - red[c0]) / (b1 - b0);
                    e0 = (green[c1] - green[c0]) / (b1 - b0);
                    f0 = (blue[c1] - blue[c0]) / (b1 - b0);

                    // Starting color, offset by any pixels clipped on the left.
                    d1 = red[c0] + (pb0 - b0) * d0;
                    e1 = green[c0] + (pb0 - b0) * e0;
                    f1 = blue[c0] + (pb0 - b0) * f0;

                    for (int j = pb0; j < pb1; ++j)
                    {
                        d1 += d0;
                        e1 += e0;
                        f1 += f0;
                        // Converts each channel to a rounded byte.
                        pixel[redOffset] = (byte)(d1 * 255 + 0.5);
                        pixel[greenOffset] = (byte)(e1 * 255 + 0.5);
                        pixel[blueOffset] = (byte)(f1 * 255 + 0.5);
                        // Copies the four bytes to offset j * 4 in row i.
                        Buffer.BlockCopy(pixel, 0, bitmap[i], j * 4, 4);
                    }
                }

            }

        }

        // Fills the surface with a function based shading (type 1).
        internal static void PublishStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Same type 1 mapping as the strip overloads, applied to one flat buffer.
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                return;
            }


            // The default unit-square Domain and the four-number minimum apply here as well.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);


            int width = surface.Width;
            int height = surface.Height;



            double[] originalPoint = new double[2];

            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // The buffer is chosen by run-time type: int surfaces get packed pixels and byte
            // surfaces get 4-byte copies. Any other surface type is left untouched.
            if (surface is PdfIntRenderingSurface)
            {
                // One flat array holds the rows end to end, so pixel (j, i) is at i * width + j.
                int[] bitmap = ((PdfIntRenderingSurface)surface).Bitmap;

                for (int i = 0; i < height; ++i)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        double x = j;
                        double y = i;
                        matrix.TransformPoint(ref x, ref y);

                        // Points outside the domain keep their existing pixel value.
                        if (x < x0 || x > x1 || y < y0 || y > y1)
                            continue;

                        originalPoint[0] = x;
                        originalPoint[1] = y;
                        color = shading.CalculateColor(originalPoint);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);


                        // Packs the pixel as alpha, red, green, blue from the top byte down.
                        bitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                // A flat byte array with four bytes per pixel, rows laid end to end.
                byte[] bitmap = ((PdfByteRenderingSurface)surface).Bitmap;

                for (int i = 0; i < height; ++i)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        double x = j;
                        double y = i;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < x0 || x > x1 || y < y0 || y > y1)
                            continue;

                        originalPoint[0] = x;
                        originalPoint[1] = y;
                        color = shading.CalculateColor(originalPoint);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);


                        // The byte offset is (i * width + j) * 4; for width 100, pixel (5, 2)
                        // starts at byte 820.
                        Buffer.BlockCopy(rgba, 0, bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        // Fills the surface with an axial shading (type 2).
        internal static void NavigateServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The axial setup is identical to the strip overloads: axis from Coords and range from
            // Domain.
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
            // The Domain range defaults to [0 1] unless the array has at least two numbers.
            PdfCosArray range = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (range != null)
            {
                if (range.Length > 1)
                {
                    t0 = range.GetElementAsNumber(0);
                    t1 = range.GetElementAsNumber(1);
                }
            }


            int width = surface.Width;
            int height = surface.Height;

            double dX = x1 - x0;
            double dY = y1 - y0;
            // Squared axis length used by the projection.
            double d2 = dX * dX + dY * dY;

            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            // The device transform is inverted so pixels can be projected onto the axis in shading
            // space.
            inverseMatrix.Invert();




            // Held as System.Array so a single BlockCopy call serves both int and byte buffers;
            // the channel offsets are set to match whichever type is found.
            System.Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                bitmap = ((PdfIntRenderingSurface)surface).Bitmap;

                // The int layout puts alpha in the top byte on a little-endian machine.
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                // Byte surfaces take R, G, B, A order.
                redOffset = 0;
                greenOffset = 1;
                blueOffset = 2;
                alphaOffset = 3;
                bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
            }
            // For any other surface type the bitmap stays null, and nothing is drawn.
            if (bitmap != null)
            {


                double[] point = new double[1];
                double[] components;
                byte[] colorTable = new byte[firstFont * 4];

                byte[] color = new byte[3];

                for (int t = 0; t < firstFont; ++t)
                {
                    // Entry t samples t0 + (t1 - t0) * t / firstFont.
                    point[0] = (t1 - t0) * t / firstFont + t0;
                    components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, color, 0, colorOptions);
                    colorTable[4 * t + alphaOffset] = (byte)alpha;
                    colorTable[4 * t + redOffset] = color[0];
                    colorTable[4 * t + greenOffset] = color[1];
                    colorTable[4 * t + blueOffset] = color[2];
                }


                for (int i = 0; i < height; ++i)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        double x = j;
                        double y = i;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        // Projection onto the axis, scaled to a table index.
                        int rounded = (int)(((x - x0) * dX + (y - y0) * dY) / d2 * (firstFont - 1));
                        if (rounded < 0)
                        {
                            // The first entry is used before the axis start only when Extend[0] is
                            // set.
                            if (shading.Extend[0])
                                rounded = 0;
                            else
                                continue;
                        }
                        else if (rounded >= firstFont)
                        {
                            // The last entry is used past the axis end only when Extend[1] is set.
                            if (shading.Extend[1])
                                rounded = firstFont - 1;
                            else
                                continue;
                        }

                        // BlockCopy offsets count bytes even for an int array, so (i * width + j)
                        // * 4 addresses the same pixel in either buffer type.
                        Buffer.BlockCopy(colorTable, rounded * 4, bitmap, (i * width + j) * 4, 4);
                    }

                }
            }
        }

        // Fills the surface with a radial shading (type 3).
        internal static void CheckProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // The radial setup is identical to the strip overloads: two circles from Coords.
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
            PdfCosArray range = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (range != null)
            {
                if (range.Length > 1)
                {
                    t0 = range.GetElementAsNumber(0);
                    t1 = range.GetElementAsNumber(1);
                }
            }




            // The v^2 coefficient of the circle equation, fixed for the whole shading.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            // Prefers the smaller root when the end circle shrinks inside the start circle.
            bool extendLow = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    extendLow = true;
                }
            }


            // Chooses the buffer and channel order by surface type; any other type leaves bitmap
            // null.
            System.Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                bitmap = ((PdfIntRenderingSurface)surface).Bitmap;

                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redOffset = 0;
                greenOffset = 1;
                blueOffset = 2;
                alphaOffset = 3;
                bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
            }
            // Only int and byte surfaces are drawn.
            if (bitmap != null)
            {


                double[] point = new double[1];
                double[] components;
                byte[] colorTable = new byte[firstFont * 4];

                byte[] color = new byte[3];
                // The same 256-entry parameter table as in the other radial fillers.
                for (int t = 0; t < firstFont; ++t)
                {
                    point[0] = (t1 - t0) * t / firstFont + t0;
                    components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, color, 0, colorOptions);
                    colorTable[4 * t + alphaOffset] = (byte)alpha;
                    colorTable[4 * t + redOffset] = color[0];
                    colorTable[4 * t + greenOffset] = color[1];
                    colorTable[4 * t + blueOffset] = color[2];
                }

                for (int i = 0; i < height; ++i)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        double x = j;
                        double y = i;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        // Per-pixel coefficients of a * v^2 + b * v + c = 0.
                        double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double v;
                        int index;
                        // A zero a leaves a linear equation in v.
                        if (a == 0)
                        {
                            v = -c / b;
                        }
                        else
                        {
                            double dSqrt = b * b - 4 * a * c;

                            // Pixels on no circle are left untouched.
                            if (dSqrt < 0)
                                continue;

                            double temp = Math.Sqrt(dSqrt);
                            double v0;
                            double v1;
                            // Orders the roots so that v1 is the larger one.
                            if (a > 0)
                            {
                                v0 = (-b - temp) / (2 * a);
                                v1 = (-b + temp) / (2 * a);
                            }
                            else
                            {
                                v1 = (-b - temp) / (2 * a);
                                v0 = (-b + temp) / (2 * a);
                            }

                            // Chooses between the roots according to extendLow and the Extend
                            // flags.
                            if (extendLow)
                            {
                                if (v0 < 0 && !shading.Extend[0])
                                    v = v1;
                                else
                                    v = v0;
                            }
                            else if (v1 > 1 && !shading.Extend[1])
                                v = v0;
                            else
                                v = v1;

                            // Rejects a v whose interpolated radius is negative.
                            if (r0 + v * (r1 - r0) < 0)
                                continue;

                        }


                        // Scales v to an index, then clamps or skips it at both ends.
                        index = (int)(v * (firstFont - 1));
                        if (index < 0)
                        {
                            if (shading.Extend[0])
                                index = 0;
                            else
                                continue;
                        }
                        if (index >= firstFont)
                        {
                            if (shading.Extend[1])
                                index = firstFont - 1;
                            else
                                continue;
                        }


                        // The byte offset into the flat buffer works for both int and byte arrays.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (i * width + j) * 4, 4);


                    }

                }
            }
        }

        // Fills the surface with a free-form triangle mesh shading (type 4).
        internal static void NavigateDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {

            // Opens the free-form mesh data; if that fails, nothing is drawn.
            SelectionStack generator = new SelectionStack();
            if (!generator.RemoveTemplate(shading))
            {
                return;
            }


            // Placeholder vertices for the first status-0 read.
            ConnectionOptions[] triangle = new ConnectionOptions[3] { new ConnectionOptions(),
                                                                      new ConnectionOptions(),
                                                                      new ConnectionOptions()};


            // Reads vertices until the mesh data runs out.
            while (!generator.FormatBuilder)
            {
                // A fresh object per read keeps earlier vertices intact while they are still
                // shared.
                ConnectionOptions vertex = new ConnectionOptions();
                int status = generator.RebuildCondition(vertex, transform, colorOptions);
                // Status 0 reads a full new triangle; other statuses reuse two earlier vertices.
                if (status == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        generator.RebuildCondition(triangle[i], transform, colorOptions);
                    }
                }
                else
                {
                    if (status == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Uses the FillTriangle overload that chooses its buffer at run time.
                FillTriangle(surface, alpha, triangle);
            }



        }

        // Fills the surface with a lattice-form triangle mesh shading (type 5).
        internal static void ChangeDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Rejects a row width below 2, or one large enough that doubling it would overflow.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            SelectionStack generator = new SelectionStack();
            if (!generator.RemoveTemplate(shading))
            {
                return;
            }



            // Two alternating row halves in one array.
            ConnectionOptions[] vertices = new ConnectionOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ConnectionOptions();

            }



            // Reads the first row; failure draws nothing.
            if (!generator.CopyReference(vertices, 0, verticesPerRow, transform, colorOptions))
            {
                return;
            }






            // Toggles between the two halves on each pass.
            int current = 0;
            while (true)
            {
                int begin = current * verticesPerRow;
                int end = (1 - current) * verticesPerRow;

                // The loop ends only when no further row can be read.
                if (!generator.CopyReference(vertices, end, verticesPerRow, transform, colorOptions))
                {
                    return;
                }



                ConnectionOptions[] triangle = new ConnectionOptions[3];

                // Splits each cell between the two rows into two triangles.
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[begin + j];
                    triangle[1] = vertices[end + j - 1];
                    triangle[2] = vertices[begin + j - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[end + j];
                    FillTriangle(surface, alpha, triangle);

                }

                // The newly read row becomes the previous row.
                current = 1 - current;
            }


        }

        /// <summary>
        /// Flat-buffer triangle fill that chooses int or byte layout by surface type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ConnectionOptions[] vertices)
        {
            // Vertical extent from the categoryMap values used as y.
            double minY = vertices[0].categoryMap;
            double maxY = vertices[0].categoryMap;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].categoryMap)
                {
                    minY = vertices[i].categoryMap;
                }
                if (maxY < vertices[i].categoryMap)
                {
                    maxY = vertices[i].categoryMap;
                }
            }
            // Skips a triangle of zero height.
            if (minY == maxY)
            {
                return;
            }

            // Visits every touched row, clamped to the surface.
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
            double[] red = new double[3];
            double[] green = new double[3];
            double[] blue = new double[3];

            // Chosen together with the channel offsets; it stays null for other surface types.
            System.Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            // Int surfaces use the ARGB byte positions.
            if (surface is PdfIntRenderingSurface)
            {
                bitmap = ((PdfIntRenderingSurface)surface).Bitmap;

                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redOffset = 0;
                greenOffset = 1;
                blueOffset = 2;
                alphaOffset = 3;

                bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
            }


            // Alpha is set once for the whole triangle.
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            // Finds each row's edge crossings with the half-open rule.
            for (int i = firstRow; i <= lastRow; ++i)
            {
                int crossings = 0;
                for (int t = 0; t < 3; ++t)
                {
                    ConnectionOptions edgeStart = vertices[t];
                    ConnectionOptions edgeEnd = vertices[(t + 1) % 3];

                    // The firstFont field is x and categoryMap is y; a crossing is recorded only
                    // when IntersectEdge returns true.
                    if (IntersectEdge(i, edgeStart.firstFont, edgeStart.categoryMap, edgeEnd.firstFont, edgeEnd.categoryMap, ref edgeX[crossings]))
                    {
                        // Interpolates each channel along the edge by the row's fraction of the
                        // edge height.
                        red[crossings] = edgeStart.fontInstance + (edgeEnd.fontInstance - edgeStart.fontInstance) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        green[crossings] = edgeStart.childNode + (edgeEnd.childNode - edgeStart.childNode) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        blue[crossings] = edgeStart.rootFilter + (edgeEnd.rootFilter - edgeStart.rootFilter) * (i - edgeStart.categoryMap) / (edgeEnd.categoryMap - edgeStart.categoryMap);
                        crossings++;
                    }
                }

                // Fills only rows with exactly two crossings.
                if (crossings == 2)
                {
                    int b0, b1, c0, c1;
                    // Orders the crossings so the span runs left to right.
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

                    // Clips the span to the surface width.
                    int pb0 = b0;
                    int pb1 = b1;
                    if (pb0 < 0)
                        pb0 = 0;
                    if (pb1 > width)
                        pb1 = width;

                    double d0, e0, f0;
                    double d1, e1, f1;

                    // Computes the per-pixel color steps over the unclipped span.
                    d0 = (red[c1] - red[c0]) / (b1 - b0);
                    e0 = (green[c1] - green[c0]) / (b1 - b0);
                    f0 = (blue[c1] - blue[c0]) / (b1 - b0);

                    // Offsets the starting color by any pixels clipped on the left.
                    d1 = red[c0] + (pb0 - b0) * d0;
                    e1 = green[c0] + (pb0 - b0) * e0;
                    f1 = blue[c0] + (pb0 - b0) * f0;

                    for (int j = pb0; j < pb1; ++j)
                    {
                        d1 += d0;
                        e1 += e0;
                        f1 += f0;
                        // Channels are scaled to bytes and rounded.
                        pixel[redOffset] = (byte)(d1 * 255 + 0.5);
                        pixel[greenOffset] = (byte)(e1 * 255 + 0.5);
                        pixel[blueOffset] = (byte)(f1 * 255 + 0.5);
                        // Writes the pixel at byte offset (i * width + j) * 4 of the flat buffer.
                        Buffer.BlockCopy(pixel, 0, bitmap, (i * width + j) * 4, 4);
                    }
                }

            }

        }
    }
}
