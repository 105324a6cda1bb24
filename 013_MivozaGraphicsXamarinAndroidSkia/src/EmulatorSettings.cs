/*
 * Paints PDF smooth shadings into pixel buffers, one device pixel or one mesh triangle at a time.
 * Each shading family has three overloads: one for a strip surface of int rows, one for a strip
 * surface of byte rows, and one for a general surface that checks at run time whether it holds a
 * flat int or a flat byte bitmap. The pixel-based paths map every pixel back through an inverted
 * matrix into shading space and then compute or look up its color; the axial and radial paths
 * first fill a 256-entry table that the pixel loop indexes. The mesh paths read vertices through
 * DatabaseSerializer and pass each finished triangle to FillTriangle, which scans it row by row
 * and interpolates color. All members are static and keep no state between calls, and
 * ColorTableSize is the only value they share.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds only static helpers. Every method takes the shading, the target surface, the current
    /// transformation matrix, alpha and the color conversion options as arguments and writes
    /// straight into the surface bitmap.
    /// </summary>
    internal class EmulatorSettings
    {
        /// <summary>
        /// Creates pdf matrix by inverting current ctm and multiplying it by the inverted shading matrix.
        /// </summary>
        /// <param name="graphicShading">PDF shading</param>
        /// <param name="ctm">Current transformation matrix</param>
        /// <returns>Shading matrix</returns>
        private static PdfMatrix CalculateShadingMatrix(GraphicShading graphicShading, PdfMatrix ctm)
        {
            // calculate shading matrix
            PdfMatrix shadingMatrix = new PdfMatrix();

            // shadingMatrix keeps the value from the parameterless constructor unless the shading
            // dictionary has a Matrix entry that is an array; an entry of any other type is
            // ignored, the same as a missing one.
            PdfCosArray shadingMatrixSource = graphicShading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (shadingMatrixSource != null)
            {
                // The six array elements are passed to the constructor in array order as the six
                // matrix coefficients.
                shadingMatrix = new PdfMatrix(shadingMatrixSource.GetElementAsNumber(0), shadingMatrixSource.GetElementAsNumber(1), shadingMatrixSource.GetElementAsNumber(2), shadingMatrixSource.GetElementAsNumber(3), shadingMatrixSource.GetElementAsNumber(4), shadingMatrixSource.GetElementAsNumber(5));
            }

            // copy pdf matrix
            var combinedMatrix = new PdfMatrix(ctm);
            // The ctm is inverted on a copy, so this call leaves the caller's ctm unchanged. The
            // inverse maps device pixels back into the space that the ctm maps from.
            combinedMatrix.Invert();

            // multiply by the inverted shading matrix
            PdfMatrix invertedShadingMatrix = new PdfMatrix(shadingMatrix);
            invertedShadingMatrix.Invert();
            // Combining both inverses lets a single TransformPoint call per pixel take a device
            // pixel straight into the shading's own coordinates, where the Domain test and the
            // color function work.
            combinedMatrix.Multiply(invertedShadingMatrix, true);

            // The result maps device pixel coordinates into shading space and is used by every
            // function-based Disconnect overload.
            return combinedMatrix;
        }

        /// <summary>
        /// Tests whether the edge from (x0, y0) to (x1, y1) crosses the row y = scanLine and, if it
        /// does, writes the crossing x into intersectionX; on false that value is left unchanged.
        /// The y range that counts is half-open: it includes the lower endpoint and excludes the
        /// upper one, whichever end the edge starts from. For an edge from y 2 to y 6, rows 2 to 5
        /// hit and row 6 does not, so a vertex where one edge ends and the next continues in the
        /// same direction is counted by only one of them.
        /// </summary>
        private static bool IntersectScanLine(int scanLine, double x0, double y0, double x1, double y1, ref double intersectionX)
        {
            // A horizontal edge has no single crossing x, and skipping it also keeps the division
            // below from dividing by zero.
            if (y0 == y1)
            {
                return false; // this edge doesn't intersect the scan line
            }

            // Both orderings apply the same half-open rule, with the lower y inclusive and the
            // upper y exclusive.
            if (y0 < y1)
            {
                // verify whether the value we want to test is included
                if (scanLine < y0 || scanLine >= y1)
                {
                    return false; // outside of range
                }
            }
            else if (scanLine < y1 || scanLine >= y0)
            {
                return false;
            }

            // Linear interpolation along the edge. For an edge from (0, 0) to (10, 10) and
            // scanLine 5, x = 0 + 10 * 5 / 10 = 5.
            intersectionX = x0 + (x1 - x0) * (scanLine - y0) / (y1 - y0); // intersect scanline with the tested edge

            return true; // this edge intersects the scan line
        }

        /// <summary>
        /// Paints a shading whose color is a function of a 2-D point over a rectangular Domain into
        /// a surface made of int rows. Each pixel is mapped into shading space. Pixels that land
        /// inside the Domain get the function's color packed into an int, and pixels outside are
        /// left as they were. The function runs once for every covered pixel, so the cost grows
        /// with width times height.
        /// </summary>
        internal static void Disconnect(GraphicShading graphicShading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // calculate combined matrix
            PdfMatrix combinedMatrix = CalculateShadingMatrix(graphicShading, ctm);
            if (combinedMatrix == null)
            {
                return;
            }

            // shading domain
            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // A Domain array with fewer than four numbers gives no rectangle to test against, so
            // nothing is drawn.
            if (shadingDomain.Length < 4)
                return;

            // The Domain is read as xmin, xmax, ymin, ymax. When the entry is missing or is not an
            // array, the unit square from 0 to 1 on both axes is used.
            double x0 = shadingDomain.GetElementAsNumber(0);
            double x1 = shadingDomain.GetElementAsNumber(1);
            double y0 = shadingDomain.GetElementAsNumber(2);
            double y1 = shadingDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // point in original shading space
            double[] point = new double[2];

            // calculated color values
            double[] componentValues;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // Bitmap is indexed as [row][column], with one int per pixel and rows matching y from
            // 0 to Height - 1.
            int[][] pixelValue = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = x;
                    double yd = y;

                    // Pixels are mapped at their integer coordinates, not at their centers; with
                    // an identity matrix, pixel (3, 4) tests the point (3, 4).
                    combinedMatrix.TransformPoint(ref xd, ref yd);

                    // if point is in shading domain calculate it
                    if (!(xd < x0) && !(xd > x1) && !(yd < y0) && !(yd > y1))
                    {
                        // The Domain bounds are inclusive on both sides, so a point lying exactly
                        // on a Domain edge is painted.
                        point[0] = xd;
                        point[1] = yd;

                        // calculate color value from input
                        componentValues = graphicShading.CalculateColor(point);
                        // In the axial and radial paths the same call writes into a 3-byte buffer,
                        // so here it fills rgba[0..2] with the RGB bytes for the function's
                        // output.
                        graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgba, 0, colorOptions);
                        // Packs alpha into the top byte and the RGB bytes below it. Alpha 255 with
                        // RGB (10, 20, 30) gives (255 << 24) + (10 << 16) + (20 << 8) + 30, the
                        // bit pattern 0xFF0A141E.
                        pixelValue[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
        }

        /// <summary>
        /// Samples the same way as the int-row overload, but each row is a byte array with four
        /// bytes per pixel, and the color is copied as the four bytes of rgba instead of being
        /// packed into an int.
        /// </summary>
        internal static void Disconnect(GraphicShading graphicShading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // calculate combined matrix
            PdfMatrix combinedMatrix = CalculateShadingMatrix(graphicShading, ctm);

            if (combinedMatrix == null)
            {
                return;
            }

            // shading domain
            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (shadingDomain.Length < 4)
                return;

            double x0 = shadingDomain.GetElementAsNumber(0);
            double x1 = shadingDomain.GetElementAsNumber(1);
            double y0 = shadingDomain.GetElementAsNumber(2);
            double y1 = shadingDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // point in original shading space
            double[] point = new double[2];

            // calculated color values
            double[] componentValues;

            byte[] rgba = new byte[4];
            // rgba[3] is set once and is copied with every pixel, so every painted pixel gets this
            // alpha while the conversion rewrites only the first three bytes.
            rgba[3] = (byte)alpha;

            // Byte rows use four bytes per pixel, so pixel x starts at byte x * 4 of row y.
            byte[][] pixelValue = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = x;
                    double yd = y;

                    combinedMatrix.TransformPoint(ref xd, ref yd);

                    // if point is in shading domain calculate it
                    if (!(xd < x0) && !(xd > x1) && !(yd < y0) && !(yd > y1))
                    {
                        point[0] = xd;
                        point[1] = yd;

                        // calculate color value from input
                        componentValues = graphicShading.CalculateColor(point);
                        graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgba, 0, colorOptions);
                        // The pixel's bytes land in the order rgb[0], rgb[1], rgb[2], alpha; pixel
                        // 10 takes bytes 40 to 43.
                        Buffer.BlockCopy(rgba, 0, pixelValue[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Paints an axial shading into int rows: each pixel's position along the line from (x0,
        /// y0) to (x1, y1) picks one of 256 precomputed colors. The color function runs only 256
        /// times, however many pixels are painted. Extend decides whether pixels before the start
        /// or past the end take the end colors or are left untouched.
        /// </summary>
        internal static void ProcessAssistant(GraphicShading graphicShading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // coordinate array
            PdfCosArray shadingCoordinates = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold at least x0, y0, x1 and y1; otherwise nothing is drawn.
            if (shadingCoordinates == null || shadingCoordinates.Length < 4)
                return;

            double x0 = shadingCoordinates.GetElementAsNumber(0);
            double y0 = shadingCoordinates.GetElementAsNumber(1);
            double x1 = shadingCoordinates.GetElementAsNumber(2);
            double y1 = shadingCoordinates.GetElementAsNumber(3);

            double t0 = 0.0, t1 = 1.0;

            // Domain gives the parameter range spread along the axis. Without an array of at least
            // two elements, the range stays 0 to 1.
            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (shadingDomain != null)
            {
                if (shadingDomain.Length > 1)
                {
                    t0 = shadingDomain.GetElementAsNumber(0);
                    t1 = shadingDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // d is the squared length of the axis. The projection below divides by it so that the
            // start point gives 0 and the end point gives 1.
            double d = dx * dx + dy * dy;

            PdfMatrix combinedMatrix = new PdfMatrix(ctm);
            // Only the inverted ctm is applied; this path does not read the shading dictionary's
            // Matrix entry.
            combinedMatrix.Invert();

            // precalculate all color values
            int[][] pixelColors = surface.Bitmap;
#pragma warning disable 219
            // Byte positions within each 4-byte table entry: alpha at 3, the first RGB byte at 2,
            // the second at 1 and the third at 0. Copied into int memory on little-endian
            // hardware, these bytes form the same int as the packed (alpha << 24) + (r << 16) + (g
            // << 8) + b form used by the function-based path.
            int a = 3;
            int r = 2;
            int g = 1;
            int b = 0;
#pragma warning restore 219
            double[] point = new double[1];
            double[] componentValues;
            // Holds ColorTableSize entries of four bytes each, 256 * 4 = 1024 bytes.
            byte[] pixelColor = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < EmulatorSettings.ColorTableSize; i++)
            {
                // Entry i samples the function at t0 + (t1 - t0) * i / 256. With Domain 0 to 1,
                // entry 128 samples 0.5 and the last entry, 255, samples 255/256, about 0.996.
                point[0] = (t1 - t0) * (i) / 256.0 + t0;

                componentValues = graphicShading.CalculateColor(point);
                graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, colorOptions);
                // Each entry is already in the byte order the surface expects, so the pixel loop
                // copies it with no further work.
                pixelColor[4 * i + a] = (byte)alpha;
                pixelColor[4 * i + r] = rgb[0];
                pixelColor[4 * i + g] = rgb[1];
                pixelColor[4 * i + b] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = x;
                    double yd = y;

                    combinedMatrix.TransformPoint(ref xd, ref yd);

                    // Projects the mapped point onto the axis and divides by the axis's squared
                    // length. For Coords (0, 0, 100, 0) and a point at (25, 10), s = (25 * 100 +
                    // 10 * 0) / 10000 = 0.25; the perpendicular offset of 10 has no effect.
                    double s = ((xd - x0) * dx + (yd - y0) * dy) / d;

                    // Scales s to a table index: 0.25 * 255 = 63.75, truncated to 63. The cast
                    // truncates toward zero, so an s slightly below 0, such as -0.002, still gives
                    // index 0 and is painted without Extend.
                    int v = (int)(s * 255);

                    // Points before the start are clamped to the first entry when Extend[0] is
                    // set; otherwise they are skipped and the pixel keeps its old value.
                    if (v < 0)
                    {
                        if (graphicShading.Extend[0])
                        {
                            v = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (v >= EmulatorSettings.ColorTableSize)
                    {
                        // Points at or past the end of the table take the last entry only when
                        // Extend[1] is set.
                        if (graphicShading.Extend[1])
                        {
                            v = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies four bytes into the int row at byte offset x * 4, which is exactly
                    // element x, so one block copy writes one pixel.
                    Buffer.BlockCopy(pixelColor, v * 4, pixelColors[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading for byte rows. The math matches the int-row overload; only the byte order
        /// inside each table entry differs.
        /// </summary>
        internal static void ProcessAssistant(GraphicShading graphicShading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // coordinate array
            PdfCosArray shadingCoordinates = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (shadingCoordinates == null || shadingCoordinates.Length < 4)
                return;

            double x0 = shadingCoordinates.GetElementAsNumber(0);
            double y0 = shadingCoordinates.GetElementAsNumber(1);
            double x1 = shadingCoordinates.GetElementAsNumber(2);
            double y1 = shadingCoordinates.GetElementAsNumber(3);

            double t0 = 0.0, t1 = 1.0;

            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

            // Domain needs at least two numbers to replace the default range of 0 to 1.
            if (shadingDomain != null && shadingDomain.Length > 1)
            {
                t0 = shadingDomain.GetElementAsNumber(0);
                t1 = shadingDomain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d = dx * dx + dy * dy;

            PdfMatrix combinedMatrix = new PdfMatrix(ctm);
            combinedMatrix.Invert();

            // With these positions each entry gets rgb[0] at byte 0, rgb[1] at byte 1, rgb[2] at
            // byte 2 and alpha at byte 3, the same order the function-based byte path writes.
            int b = 0;
            int g = 1;
            int r = 2;
            int a = 3;

            // precalculate all color values
            byte[][] pixelColors = surface.Bitmap;

            double[] point = new double[1];
            double[] componentValues;
            byte[] pixelColor = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < EmulatorSettings.ColorTableSize; i++)
            {
                // The table parameter moves forward by 1/256 of the Domain width for each entry.
                point[0] = (t1 - t0) * (i) / 256.0 + t0;

                componentValues = graphicShading.CalculateColor(point);
                graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, colorOptions);
                pixelColor[4 * i + a] = (byte)alpha;
                pixelColor[4 * i + b] = rgb[0];
                pixelColor[4 * i + g] = rgb[1];
                pixelColor[4 * i + r] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {

                    double xd = x;
                    double yd = y;

                    combinedMatrix.TransformPoint(ref xd, ref yd);

                    // The same normalized projection as in the int path. With Coords (0, 0, 0,
                    // 200), a point at y = 50 gives s = 50 * 200 / 40000 = 0.25.
                    double s = ((xd - x0) * dx + (yd - y0) * dy) / d;

                    int v = (int)(s * 255);

                    if (v < 0)
                    {
                        if (graphicShading.Extend[0])
                        {
                            v = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (v >= EmulatorSettings.ColorTableSize)
                    {
                        // v reaches ColorTableSize only when s is 256/255 or more, so an s
                        // slightly above 1 still maps to the last entry without Extend.
                        if (graphicShading.Extend[1])
                        {
                            v = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Byte rows hold four bytes per pixel, so the table entry is copied to offset
                    // x * 4 of row y.
                    Buffer.BlockCopy(pixelColor, v * 4, pixelColors[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading into int rows. For each pixel it solves for the parameter t of
        /// the circle, from the family interpolated between (x0, y0, r0) and (x1, y1, r1), that
        /// passes through the pixel, then maps t onto the 256-entry color table. A pixel is left
        /// untouched when no such circle exists, when the chosen circle has a negative radius, or
        /// when t falls outside 0..1 without Extend.
        /// </summary>
        internal static void ResolveTextFile(GraphicShading graphicShading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // coordinate array
            PdfCosArray shadingCoordinates = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must supply two centers and two radii, six numbers in all.
            if (shadingCoordinates == null || shadingCoordinates.Length < 6)
                return;

            double x0 = shadingCoordinates.GetElementAsNumber(0);
            double y0 = shadingCoordinates.GetElementAsNumber(1);
            double r0 = shadingCoordinates.GetElementAsNumber(2);
            double x1 = shadingCoordinates.GetElementAsNumber(3);
            double y1 = shadingCoordinates.GetElementAsNumber(4);
            double r1 = shadingCoordinates.GetElementAsNumber(5);

            double t0 = 0.0, t1 = 1.0;

            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (shadingDomain != null && shadingDomain.Length > 1)
            {
                t0 = shadingDomain.GetElementAsNumber(0);
                t1 = shadingDomain.GetElementAsNumber(1);
            }

            // Quadratic coefficient of |p - c(t)|^2 = r(t)^2, with c(t) = c0 + t(c1 - c0) and r(t)
            // = r0 + t(r1 - r0): the squared center distance minus the squared radius difference.
            // It does not depend on the pixel, so it is computed once. For concentric circles with
            // radii 0 and 100 it is 0 - 10000 = -10000.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix combinedMatrix = new PdfMatrix(ctm);
            combinedMatrix.Invert();

            // outerCircle is set when the end circle lies wholly inside the start circle, that is,
            // when r0 > r1 and the center distance is below r0 - r1. It changes which root is
            // preferred below.
            bool outerCircle = false;

            if (r0 > r1)
            {
                // The distance is truncated to an int before the comparison, so a distance of 3.9
                // is compared as 3.
                int xyDiff = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (xyDiff < (r0 - r1))
                    outerCircle = true;
            }

            // precalculate all color values
#pragma warning disable 219
            int a1 = 3;
            // The same entry layout as the axial int path: alpha at byte 3 and the RGB bytes at 2,
            // 1 and 0.
            int r = 2;
            int g = 1;
            int b1 = 0;
#pragma warning restore 219
            int[][] pixelColors = surface.Bitmap;

            double[] point = new double[1];
            double[] componentValues;
            byte[] pixelColor = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < EmulatorSettings.ColorTableSize; i++)
            {
                // The entries sample the Domain in steps of (t1 - t0) / 256, starting at t0.
                point[0] = (t1 - t0) * (i) / 256.0 + t0;

                componentValues = graphicShading.CalculateColor(point);
                graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, colorOptions);
                pixelColor[4 * i + a1] = (byte)alpha;
                pixelColor[4 * i + r] = rgb[0];
                pixelColor[4 * i + g] = rgb[1];
                pixelColor[4 * i + b1] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = x;
                    double yd = y;

                    combinedMatrix.TransformPoint(ref xd, ref yd);

                    // b = -2 * ((p - c0) · (c1 - c0) + r0 * (r1 - r0)), the linear coefficient of
                    // the quadratic for this pixel. For the concentric example and a point at (50,
                    // 0), both terms are 0, so b = 0.
                    double b = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // Constant term: the squared distance from the start center minus r0 squared.
                    // For the point (50, 0) and r0 = 0 it is 2500.
                    double c = ((xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - r0 * r0);

                    double t;

                    // When a is exactly 0 the equation is linear, and t = -c / b is its only root.
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double delta = b * b - 4 * a * c;

                        // A negative discriminant means no circle in the family passes through the
                        // point, so the pixel is skipped. In the example, delta = 0 - 4 * (-10000)
                        // * 2500 = 10^8.
                        if (delta < 0)
                        {
                            continue;
                        }

                        double deltaSqrt = Math.Sqrt(delta);

                        double t0x;
                        double t1x;

                        // Dividing by a negative 2a reverses the order, so the branches swap their
                        // assignments to keep t0x as the smaller root and t1x as the larger. In
                        // the example a < 0, which gives t1x = (0 - 10000) / -20000 = 0.5 and t0x
                        // = -0.5.
                        if (a > 0)
                        {
                            t0x = (-b - deltaSqrt) / (2 * a);
                            t1x = (-b + deltaSqrt) / (2 * a);
                        }
                        else
                        {
                            t1x = (-b - deltaSqrt) / (2 * a);
                            t0x = (-b + deltaSqrt) / (2 * a);
                        }

                        // When the end circle lies inside the start circle, the smaller root is
                        // kept if it is not negative or if Extend[0] is set; otherwise the larger
                        // root is used.
                        if (outerCircle)
                        {
                            if (t0x >= 0 || graphicShading.Extend[0])
                            {
                                t = t0x;
                            }
                            else
                            {
                                t = t1x;
                            }
                        }
                        else
                        {
                            // In all other cases the larger root is kept while it is at most 1 or
                            // Extend[1] is set; otherwise the code falls back to the smaller root.
                            // In the example t1x = 0.5 passes, so t = 0.5.
                            if (t1x <= 1 || graphicShading.Extend[1])
                            {
                                t = t1x;
                            }
                            else
                            {
                                t = t0x;
                            }
                        }

                        // Roots that give a circle with a negative radius are not painted. For t =
                        // 0.5 the radius is 0 + 0.5 * 100 = 50, so the pixel is painted.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // t = 0.5 becomes index 127 after truncation.
                    int v = (int)(t * 255);

                    // A negative t uses the first entry only when Extend[0] is set. This also
                    // covers the linear case, which does no root selection.
                    if (v < 0)
                    {
                        if (graphicShading.Extend[0])
                        {
                            v = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // This check runs even after the clamp above. A clamped v of 0 cannot pass it,
                    // so only a large t is handled here, and it takes the last entry only when
                    // Extend[1] is set.
                    if (v >= EmulatorSettings.ColorTableSize)
                    {
                        if (graphicShading.Extend[1])
                        {
                            v = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies one 4-byte table entry into element x of the int row.
                    Buffer.BlockCopy(pixelColor, v * 4, pixelColors[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for byte rows. Root solving and root selection match the int-row overload
        /// step for step; only the byte order of the table differs.
        /// </summary>
        internal static void ResolveTextFile(GraphicShading graphicShading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // coordinate array
            PdfCosArray shadingCoordinates = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (shadingCoordinates == null || shadingCoordinates.Length < 6)
                return;

            double x0 = shadingCoordinates.GetElementAsNumber(0);
            double y0 = shadingCoordinates.GetElementAsNumber(1);
            double r0 = shadingCoordinates.GetElementAsNumber(2);
            double x1 = shadingCoordinates.GetElementAsNumber(3);
            double y1 = shadingCoordinates.GetElementAsNumber(4);
            double r1 = shadingCoordinates.GetElementAsNumber(5);

            double t0 = 0.0, t1 = 1.0;

            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

            // The Domain entry is used only when it is an array with at least two numbers.
            if (shadingDomain != null)
            {
                if (shadingDomain.Length > 1)
                {
                    t0 = shadingDomain.GetElementAsNumber(0);
                    t1 = shadingDomain.GetElementAsNumber(1);
                }
            }

            // The same pixel-independent quadratic coefficient. a = 0 when the center distance
            // equals the radius difference, for example centers 30 apart with radii 10 and 40.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix combinedMatrix = new PdfMatrix(ctm);
            combinedMatrix.Invert();

            bool outerCircle = false;

            if (r0 > r1)
            {
                // The truncated center distance, compared against r0 - r1 to detect an end circle
                // lying inside the start circle.
                int xyDiff = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (xyDiff < (r0 - r1))
                {
                    outerCircle = true;
                }
            }

            // precalculate all color values
#pragma warning disable 219
            int a1 = 3;
            // The entry layout here is rgb[0], rgb[1], rgb[2], alpha, from byte 0 to byte 3.
            int r = 0;
            int g = 1;
            int b1 = 2;
#pragma warning restore 219
            byte[][] pixelColors = surface.Bitmap;

            double[] point = new double[1];
            double[] componentValues;
            byte[] pixelColor = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < EmulatorSettings.ColorTableSize; i++)
            {
                point[0] = (t1 - t0) * (i) / 256.0 + t0;

                componentValues = graphicShading.CalculateColor(point);
                graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, colorOptions);
                pixelColor[4 * i + a1] = (byte)alpha;
                pixelColor[4 * i + r] = rgb[0];
                pixelColor[4 * i + g] = rgb[1];
                pixelColor[4 * i + b1] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xd = x;
                    double yd = y;

                    combinedMatrix.TransformPoint(ref xd, ref yd);

                    // b and c depend on the mapped point, so they are recomputed for every pixel.
                    double b = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = ((xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - r0 * r0);

                    double t;

                    if (a == 0)
                    {
                        // Linear case example: centers (0, 0) and (30, 0), radii 10 and 40, and a
                        // point at (0, 0) give b = -2 * (0 + 10 * 30) = -600 and c = -100. Then t
                        // = 100 / -600 ≈ -0.17, and Extend[0] decides below whether the pixel is
                        // painted.
                        t = -c / b;
                    }
                    else
                    {
                        double delta = b * b - 4 * a * c;

                        if (delta < 0)
                        {
                            // There is no real root, so this pixel keeps its previous value.
                            continue;
                        }

                        double deltaSqrt = Math.Sqrt(delta);

                        double t0x;
                        double t1x;

                        if (a > 0)
                        {
                            // A positive a keeps the usual order, so subtracting the square root
                            // gives the smaller root.
                            t0x = (-b - deltaSqrt) / (2 * a);
                            t1x = (-b + deltaSqrt) / (2 * a);
                        }
                        else
                        {
                            t1x = (-b - deltaSqrt) / (2 * a);
                            t0x = (-b + deltaSqrt) / (2 * a);
                        }

                        // Nested case: prefer the smaller root unless it is negative and the start
                        // is not extended.
                        if (outerCircle)
                        {
                            if (t0x >= 0 || graphicShading.Extend[0])
                            {
                                t = t0x;
                            }
                            else
                            {
                                t = t1x;
                            }
                        }
                        else
                        {
                            // Other cases: prefer the larger root unless it lies past 1 and the
                            // end is not extended.
                            if (t1x <= 1 || graphicShading.Extend[1])
                            {
                                t = t1x;
                            }
                            else
                            {
                                t = t0x;
                            }
                        }

                        // Only circles with a radius of zero or more are drawn; a negative r0 +
                        // t(r1 - r0) skips the pixel.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Scaling by 255 and truncating maps t in 0..1 to indices 0 to 255.
                    int v = (int)(t * 255);

                    if (v < 0)
                    {
                        if (graphicShading.Extend[0])
                        {
                            v = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Values of t from 256/255 upward fall past the table. Extend[1] clamps them
                    // to the last entry; otherwise the pixel is skipped.
                    if (v >= EmulatorSettings.ColorTableSize)
                    {
                        if (graphicShading.Extend[1])
                        {
                            v = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies the four table bytes to offset x * 4 of row y.
                    Buffer.BlockCopy(pixelColor, v * 4, pixelColors[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a triangle mesh, read one vertex at a time, into int rows. A status returned with
        /// each vertex decides whether the vertex starts a new triangle or joins two vertices of
        /// the previous triangle to form one that shares an edge with it. Each triangle is drawn as
        /// soon as it is complete, so the mesh is painted in stream order.
        /// </summary>
        internal static void FormatFile(GraphicShading graphicShading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            DatabaseSerializer indexRead = new DatabaseSerializer();
            // When ListPartition returns false for this shading, nothing is drawn.
            if (!indexRead.ListPartition(graphicShading))
            {
                return;
            }

            // Three separate objects are created so that the first-time fill below can read into
            // slots 1 and 2 in place.
            TreeNodeProvider[] triangleVertices = new TreeNodeProvider[3] { new TreeNodeProvider(), new TreeNodeProvider(), new TreeNodeProvider() };

            // HideXmlFile is checked before each vertex, and the loop runs until it becomes true.
            while (!indexRead.HideXmlFile) // read until it is not over
            {
                // A new object is created for every read, because the array keeps references to
                // earlier vertices; reusing one object would change the corners of a triangle
                // already built.
                TreeNodeProvider newVertex = new TreeNodeProvider();

                int readVertexStatus = indexRead.SelectStream(newVertex, ctm, colorOptions);

                // Status 0 takes this vertex as the first corner and reads two more directly into
                // slots 1 and 2, so one pass through the loop builds a whole triangle.
                if (readVertexStatus == 0)
                {
                    // fill all vertices for first time
                    triangleVertices[0] = newVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int validVertex = indexRead.SelectStream(triangleVertices[i], ctm, colorOptions);
                    }
                }
                else
                {
                    // Status 1 drops the oldest corner: with corners (A, B, C) and new vertex D,
                    // the triangle becomes (B, C, D). Any other nonzero status keeps the first
                    // corner and gives (A, C, D).
                    if (readVertexStatus == 1)
                    {
                        // exchange verticies order
                        triangleVertices[0] = triangleVertices[1];
                    }

                    triangleVertices[1] = triangleVertices[2];
                    // The new vertex always becomes the last corner before the triangle is drawn.
                    triangleVertices[2] = newVertex;
                }

                // draw triangle
                FillTriangle(surface, alpha, triangleVertices);
            }
        }

        /// <summary>
        /// Byte-row version of the same vertex-by-vertex triangle building; only the surface
        /// FillTriangle writes to differs.
        /// </summary>
        internal static void FormatFile(GraphicShading graphicShading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            DatabaseSerializer indexRead = new DatabaseSerializer();
            if (!indexRead.ListPartition(graphicShading))
            {
                return;
            }

            TreeNodeProvider[] triangleVertices = new TreeNodeProvider[3] { new TreeNodeProvider(), new TreeNodeProvider(), new TreeNodeProvider() };

            while (!indexRead.HideXmlFile) // read until it is not over
            {
                TreeNodeProvider newVertex = new TreeNodeProvider();

                // The reader is given ctm and colorOptions with each vertex. FillTriangle applies
                // no matrix of its own and uses the vertex coordinates directly as pixel
                // positions.
                int readVertexStatus = indexRead.SelectStream(newVertex, ctm, colorOptions);

                if (readVertexStatus == 0)
                {
                    // fill all vertices for first time
                    triangleVertices[0] = newVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int validVertex = indexRead.SelectStream(triangleVertices[i], ctm, colorOptions);
                    }
                }
                else
                {
                    // Status 1 shifts every corner down by one; other nonzero statuses keep corner
                    // 0 and shift only corners 1 and 2.
                    if (readVertexStatus == 1)
                    {
                        // exchange verticies order
                        triangleVertices[0] = triangleVertices[1];
                    }

                    triangleVertices[1] = triangleVertices[2];
                    triangleVertices[2] = newVertex;
                }

                // draw triangle
                FillTriangle(surface, alpha, triangleVertices);
            }
        }

        /// <summary>
        /// Paints a mesh read as a lattice of rows into int rows. Each row has VerticesPerRow
        /// vertices, and each pair of adjacent rows forms a strip of quads, each split into two
        /// triangles. Only two rows are held at a time, in one array whose two halves swap roles,
        /// so memory stays at 2 * VerticesPerRow vertices however many rows the stream has.
        /// </summary>
        internal static void HideContext(GraphicShading graphicShading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            double verticesPerRow = graphicShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Fewer than two vertices per row cannot form a quad. The negated test also rejects
            // NaN, and the upper bound int.MaxValue / 2 = 1073741823 keeps verticesInRow * 2
            // within int range.
            if (!(verticesPerRow >= 2) || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            // A fractional count is truncated, so 3.7 vertices per row become 3.
            int verticesInRow = (int)verticesPerRow;

            DatabaseSerializer indexRead = new DatabaseSerializer();

            if (!indexRead.ListPartition(graphicShading))
            {
                return;
            }

            TreeNodeProvider[] twoRowsVertices = new TreeNodeProvider[verticesInRow * 2];

            for (int i = 0; i < twoRowsVertices.Length; i++)
                twoRowsVertices[i] = new TreeNodeProvider();

            // The first row fills slots 0 to verticesInRow - 1. If it cannot be read, nothing is
            // drawn.
            if (!indexRead.EditSolution(twoRowsVertices, 0, verticesInRow, ctm, colorOptions))
            {
                return;
            }

            // firstRow is 0 or 1 and names the half of the array that holds the upper row.
            int firstRow = 0;

            while (true) // read until it is not over
            {
                int firstVerticesIndex = firstRow * verticesInRow;
                // With 4 vertices per row, firstRow 0 puts the upper row at 0..3 and the lower row
                // at 4..7; after the swap the halves trade places.
                int secondVerticesIndex = (1 - firstRow) * verticesInRow;

                // The loop ends only when a row cannot be read, so a mesh of k complete rows draws
                // k - 1 strips.
                if (!indexRead.EditSolution(twoRowsVertices, secondVerticesIndex, verticesInRow, ctm, colorOptions))
                {
                    return;
                }

                // One array is reused for both triangles, because FillTriangle reads it before it
                // is changed.
                TreeNodeProvider[] triangle = new TreeNodeProvider[3];

                for (int i = 1; i < verticesInRow; i++)
                {
                    // For column i the quad has corners upper i - 1, upper i, lower i - 1 and
                    // lower i. The first triangle is (upper i, lower i - 1, upper i - 1).
                    // Replacing corner 2 gives the second, (upper i, lower i - 1, lower i), and
                    // the two share the diagonal from upper i to lower i - 1.
                    triangle[0] = twoRowsVertices[firstVerticesIndex + i];
                    triangle[1] = twoRowsVertices[secondVerticesIndex + i - 1];
                    triangle[2] = twoRowsVertices[firstVerticesIndex + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = twoRowsVertices[secondVerticesIndex + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // The row just read becomes the upper row, and its old half is overwritten by the
                // next read.
                firstRow = 1 - firstRow;
            }
        }

        /// <summary>
        /// Byte-row version of the lattice strip drawing; the row handling and the triangle split
        /// are the same.
        /// </summary>
        internal static void HideContext(GraphicShading graphicShading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            double verticesPerRow = graphicShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // The same limits on VerticesPerRow apply: at least 2 and at most int.MaxValue / 2. A
            // missing entry reads as 0 and stops here.
            if (!(verticesPerRow >= 2) || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            int verticesInRow = (int)verticesPerRow;

            DatabaseSerializer indexRead = new DatabaseSerializer();
            if (!indexRead.ListPartition(graphicShading))
            {
                return;
            }

            // Two rows of vertex objects, allocated once and filled in place by each row read.
            TreeNodeProvider[] twoRowsVertices = new TreeNodeProvider[verticesInRow * 2];

            for (int i = 0; i < twoRowsVertices.Length; i++)
                twoRowsVertices[i] = new TreeNodeProvider();

            if (!indexRead.EditSolution(twoRowsVertices, 0, verticesInRow, ctm, colorOptions))
            {
                return;
            }

            int firstRow = 0;

            while (true) // read until it is not over
            {
                int firstVerticesIndex = firstRow * verticesInRow;
                int secondVerticesIndex = (1 - firstRow) * verticesInRow;

                // Reads the next row into the half that does not hold the upper row.
                if (!indexRead.EditSolution(twoRowsVertices, secondVerticesIndex, verticesInRow, ctm, colorOptions))
                {
                    return;
                }

                TreeNodeProvider[] triangle = new TreeNodeProvider[3];

                for (int i = 1; i < verticesInRow; i++)
                {
                    triangle[0] = twoRowsVertices[firstVerticesIndex + i];
                    triangle[1] = twoRowsVertices[secondVerticesIndex + i - 1];
                    triangle[2] = twoRowsVertices[firstVerticesIndex + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = twoRowsVertices[secondVerticesIndex + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // Swaps the halves for the next strip.
                firstRow = 1 - firstRow;
            }
        }

        /// <summary>
        /// Fills one triangle on int rows with colors interpolated across it. For each pixel row in
        /// the triangle's y range, it finds where two edges cross that row, interpolates the three
        /// color values along those edges, and then interpolates linearly across the span between
        /// them. The vertex field sessionHeader serves as y, activeOptions as x, and managerLength,
        /// childWrapper and childData as the three color values, which are scaled by 255 when
        /// written.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TreeNodeProvider[] currentVertices)
        {
            // After the loop below, min and max hold the smallest and largest vertex y.
            double min = currentVertices[0].sessionHeader;
            double max = currentVertices[0].sessionHeader;

            // determine y range
            for (int i = 1; i < 3; i++)
            {
                if (min > currentVertices[i].sessionHeader)
                    min = currentVertices[i].sessionHeader;

                if (max < currentVertices[i].sessionHeader)
                    max = currentVertices[i].sessionHeader;
            }

            // A triangle whose corners all share one y has no area to scan and is skipped.
            if (min == max)
            {
                return;
            }

            // Floor and ceiling widen the range to whole rows: y from 2.3 to 7.6 scans rows 2 to 8
            // before clipping.
            int rasterizeMin = (int)Math.Floor(min);
            int rasterizeMax = (int)Math.Ceiling(max);

            if (rasterizeMin < 0)
                rasterizeMin = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixelValue = new byte[4];
            // Alpha is written once into byte 3, and the loop rewrites only the color bytes.
            pixelValue[3] = (byte)alpha;

            // section of the triangle intersected with current scan line
            double[] currentPositions = new double[3];
            double[] currentRed = new double[3];
            double[] currentGreen = new double[3];
            double[] currentBlue = new double[3];
#pragma warning disable 219
            // Byte positions for the int layout: the first color value goes to byte 2, the second
            // to byte 1, the third to byte 0, and alpha to byte 3.
            int cr = 2;
            int cg = 1;
            int cb = 0;
            int ca = 3;
#pragma warning restore 219
            // prepare pointer to data
            int[][] pixelValues = surface.Bitmap;

            // Rows are clipped to the surface, at most Height - 1 and, after the clamp above, at
            // least 0.
            if (rasterizeMax >= height)
                rasterizeMax = height - 1;

            for (int i = rasterizeMin; i <= rasterizeMax; i++)
            {
                // determine edges that are intersected by scanline
                int activeEdges = 0;
                for (int v = 0; v < 3; v++)
                {

                    TreeNodeProvider vertex0 = currentVertices[v];
                    TreeNodeProvider vertex1 = currentVertices[(v + 1) % 3];

                    // A crossing is stored in the next free slot only when one is found. The three
                    // slots cover every index activeEdges can reach while the third edge is
                    // tested.
                    bool isIntersection = IntersectScanLine(i, vertex0.activeOptions, vertex0.sessionHeader, vertex1.activeOptions, vertex1.sessionHeader, ref currentPositions[activeEdges]);

                    if (isIntersection)
                    {
                        // Colors are interpolated with the same fraction as x, so halfway along an
                        // edge whose value runs from 0 to 1 the row gets 0.5.
                        currentRed[activeEdges] = vertex0.managerLength + (vertex1.managerLength - vertex0.managerLength) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);
                        currentGreen[activeEdges] = vertex0.childWrapper + (vertex1.childWrapper - vertex0.childWrapper) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);
                        currentBlue[activeEdges] = vertex0.childData + (vertex1.childData - vertex0.childData) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);

                        activeEdges++;
                    }
                }

                // Only rows that cross exactly two edges are filled. Under the half-open rule, a
                // row at the largest vertex y crosses no edge and is skipped.
                if (activeEdges == 2)
                {
                    int inter0;
                    int inter1;

                    int point1;
                    int point2;

                    // fill color line between intersepted edges

                    if (currentPositions[0] < currentPositions[1])
                    {
                        // The span is widened outward to whole pixels, and point1 names the left
                        // crossing so the color runs from left to right. Crossings at 3.4 and 8.2
                        // give inter0 = 3 and inter1 = 9.
                        inter0 = (int)Math.Floor(currentPositions[0]);
                        inter1 = (int)Math.Ceiling(currentPositions[1]);

                        point1 = 0;
                        point2 = 1;
                    }
                    else
                    {
                        inter0 = (int)Math.Floor(currentPositions[1]);
                        inter1 = (int)Math.Ceiling(currentPositions[0]);

                        point1 = 1;
                        point2 = 0;
                    }

                    int min0 = inter0;
                    int max0 = inter1;

                    if (min0 < 0)
                        min0 = 0;

                    // The span is clipped to columns 0 to Width - 1, with the end bound exclusive.
                    if (max0 > width)
                        max0 = width;

                    // linear gouraud interpolation

                    double dr = (currentRed[point2] - currentRed[point1]) / (inter1 - inter0);
                    // The color step per pixel uses the unclipped span width, so clipping does not
                    // stretch the gradient. A change from 0 to 0.6 over inter0 = 3 to inter1 = 9
                    // steps 0.1 per pixel.
                    double dg = (currentGreen[point2] - currentGreen[point1]) / (inter1 - inter0);
                    double db = (currentBlue[point2] - currentBlue[point1]) / (inter1 - inter0);

                    // When the left end was clipped, the start value is set as if the skipped
                    // pixels had been stepped through: inter0 = -5 clipped to 0 starts 5 steps in.
                    double red = currentRed[point1] + (min0 - inter0) * dr;
                    double green = currentGreen[point1] + (min0 - inter0) * dg;
                    double blue = currentBlue[point1] + (min0 - inter0) * db;

                    for (int j = min0; j < max0; j++)
                    {
                        // The step is added before each write, so column j receives the value for
                        // j - inter0 + 1 steps; in the example, column 3 gets 0.1.
                        red += dr;
                        green += dg;
                        blue += db;

                        // Values in 0..1 become bytes with rounding: 0.5 * 255 + 0.5 truncates to
                        // 128.
                        pixelValue[cr] = (byte)(red * 255 + 0.5);
                        pixelValue[cg] = (byte)(green * 255 + 0.5);
                        pixelValue[cb] = (byte)(blue * 255 + 0.5);

                        // Copies the 4-byte pixel into element j of row i.
                        Buffer.BlockCopy(pixelValue, 0, pixelValues[i], j * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row version of the triangle fill. The scan and the interpolation match the int-row
        /// overload; only the byte order of each written pixel differs.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TreeNodeProvider[] currentVertices)
        {
            double min = currentVertices[0].sessionHeader;
            double max = currentVertices[0].sessionHeader;

            // determine y range
            for (int i = 1; i < 3; i++)
            {
                if (min > currentVertices[i].sessionHeader)
                    min = currentVertices[i].sessionHeader;

                if (max < currentVertices[i].sessionHeader)
                    max = currentVertices[i].sessionHeader;
            }

            if (min == max)
            {
                return;
            }

            int rasterizeMin = (int)Math.Floor(min);
            int rasterizeMax = (int)Math.Ceiling(max);

            if (rasterizeMin < 0)
                rasterizeMin = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixelValue = new byte[4];
            // Alpha goes into byte 3 once; later writes change only bytes 0 to 2.
            pixelValue[3] = (byte)alpha;

            // section of the triangle intersected with current scan line
            double[] currentPositions = new double[3];
            double[] currentRed = new double[3];
            double[] currentGreen = new double[3];
            double[] currentBlue = new double[3];

#pragma warning disable 219
            // Here the three color values go to bytes 0, 1 and 2 in order, followed by alpha.
            int cr = 0;
            int cg = 1;
            int cb = 2;
            int ca = 3;
#pragma warning restore 219
            // prepare pointer to data
            byte[][] pixelValues = surface.Bitmap;

            // The last row is clipped to the surface height.
            if (rasterizeMax >= height)
                rasterizeMax = height - 1;

            for (int i = rasterizeMin; i <= rasterizeMax; i++)
            {
                // determine edges that are intersected by scanline
                int activeEdges = 0;
                for (int v = 0; v < 3; v++)
                {

                    TreeNodeProvider vertex0 = currentVertices[v];
                    TreeNodeProvider vertex1 = currentVertices[(v + 1) % 3];

                    // The edges are taken as 0-1, 1-2 and 2-0, in vertex order.
                    bool isIntersection = IntersectScanLine(i, vertex0.activeOptions, vertex0.sessionHeader, vertex1.activeOptions, vertex1.sessionHeader, ref currentPositions[activeEdges]);

                    if (isIntersection)
                    {
                        currentRed[activeEdges] = vertex0.managerLength + (vertex1.managerLength - vertex0.managerLength) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);
                        currentGreen[activeEdges] = vertex0.childWrapper + (vertex1.childWrapper - vertex0.childWrapper) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);
                        currentBlue[activeEdges] = vertex0.childData + (vertex1.childData - vertex0.childData) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);

                        activeEdges++;
                    }
                }

                // A span is drawn only when the row crosses two edges.
                if (activeEdges == 2)
                {
                    int inter0;
                    int inter1;

                    int point1;
                    int point2;

                    // fill color line between intersepted edges

                    if (currentPositions[0] < currentPositions[1])
                    {
                        inter0 = (int)Math.Floor(currentPositions[0]);
                        inter1 = (int)Math.Ceiling(currentPositions[1]);

                        point1 = 0;
                        point2 = 1;
                    }
                    else
                    {
                        inter0 = (int)Math.Floor(currentPositions[1]);
                        inter1 = (int)Math.Ceiling(currentPositions[0]);

                        point1 = 1;
                        point2 = 0;
                    }

                    int min0 = inter0;
                    int max0 = inter1;

                    if (min0 < 0)
                        min0 = 0;

                    // The right end is clipped to Width, so columns at or past it are not touched.
                    if (max0 > width)
                        max0 = width;

                    // linear gouraud interpolation

                    double dr = (currentRed[point2] - currentRed[point1]) / (inter1 - inter0);
                    double dg = (currentGreen[point2] - currentGreen[point1]) / (inter1 - inter0);
                    double db = (currentBlue[point2] - currentBlue[point1]) / (inter1 - inter0);

                    // The starting color allows for columns cut off on the left.
                    double red = currentRed[point1] + (min0 - inter0) * dr;
                    double green = currentGreen[point1] + (min0 - inter0) * dg;
                    double blue = currentBlue[point1] + (min0 - inter0) * db;

                    for (int j = min0; j < max0; j++)
                    {
                        red += dr;
                        green += dg;
                        blue += db;

                        // Each value is scaled to 0..255 and rounded half up.
                        pixelValue[cr] = (byte)(red * 255 + 0.5);
                        pixelValue[cg] = (byte)(green * 255 + 0.5);
                        pixelValue[cb] = (byte)(blue * 255 + 0.5);

                        // Byte rows hold four bytes per pixel, so column j starts at byte j * 4.
                        Buffer.BlockCopy(pixelValue, 0, pixelValues[i], j * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a general surface. The surface must be a
        /// PdfIntRenderingSurface or a PdfByteRenderingSurface, whose Bitmap is one flat array with
        /// rows laid end to end; any other surface is left untouched. Sampling and the Domain test
        /// match the strip overloads.
        /// </summary>
        internal static void Disconnect(GraphicShading graphicShading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // calculate combined matrix
            PdfMatrix combinedMatrix = CalculateShadingMatrix(graphicShading, ctm);
            if (combinedMatrix == null)
            {
                return;
            }

            // shading domain
            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // Fewer than four Domain numbers leave no rectangle to test against.
            if (shadingDomain.Length < 4)
                return;

            double x0 = shadingDomain.GetElementAsNumber(0);
            double x1 = shadingDomain.GetElementAsNumber(1);
            double y0 = shadingDomain.GetElementAsNumber(2);
            double y1 = shadingDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // point in original shading space
            double[] point = new double[2];

            // calculated color values
            double[] componentValues;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // The int case is tried first and returns when done, so the byte case runs only for
            // other surfaces.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // In the flat int bitmap, pixel (x, y) is element y * width + x.
                int[] pixelValues = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xd = x;
                        double yd = y;

                        combinedMatrix.TransformPoint(ref xd, ref yd);

                        // if point is in shading domain calculate it
                        if (!(xd < x0) && !(xd > x1) && !(yd < y0) && !(yd > y1))
                        {
                            point[0] = xd;
                            point[1] = yd;

                            // calculate color value from input
                            componentValues = graphicShading.CalculateColor(point);
                            graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgba, 0, colorOptions);
                            // Uses the same ARGB packing as the strip version. For width 100,
                            // pixel (5, 2) is element 205.
                            pixelValues[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }

                return;
            }

            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] pixelValues = byteSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xd = x;
                        double yd = y;

                        combinedMatrix.TransformPoint(ref xd, ref yd);

                        // if point is in shading domain calculate it
                        if (!(xd < x0) && !(xd > x1) && !(yd < y0) && !(yd > y1))
                        {
                            point[0] = xd;
                            point[1] = yd;

                            // calculate color value from input
                            componentValues = graphicShading.CalculateColor(point);
                            graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgba, 0, colorOptions);
                            // In the flat byte bitmap, pixel (x, y) starts at byte (y * width + x)
                            // * 4 and is written in the order rgb[0], rgb[1], rgb[2], alpha.
                            Buffer.BlockCopy(rgba, 0, pixelValues, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a general surface. It picks the byte order of the color table from the
        /// surface type, builds the table only for an int or byte surface, and copies entries into
        /// the flat bitmap at byte offset (y * width + x) * 4.
        /// </summary>
        internal static void ProcessAssistant(GraphicShading graphicShading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // coordinate array
            PdfCosArray shadingCoordinates = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (shadingCoordinates == null || shadingCoordinates.Length < 4)
                return;

            double x0 = shadingCoordinates.GetElementAsNumber(0);
            double y0 = shadingCoordinates.GetElementAsNumber(1);
            double x1 = shadingCoordinates.GetElementAsNumber(2);
            double y1 = shadingCoordinates.GetElementAsNumber(3);

            double t0 = 0.0, t1 = 1.0;

            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (shadingDomain != null)
            {
                if (shadingDomain.Length > 1)
                {
                    t0 = shadingDomain.GetElementAsNumber(0);
                    t1 = shadingDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // The squared axis length used as the normalizer, as in the strip overloads.
            double d = dx * dx + dy * dy;

            PdfMatrix combinedMatrix = new PdfMatrix(ctm);
            combinedMatrix.Invert();

            // precalculate all color values
            Array pixelColors = null;
            // The positions start at 0 and keep that value only when the surface is of neither
            // type, in which case the table is never built.
            int b = 0;
            int g = 0;
            int r = 0;
            int a = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // Int layout: alpha at byte 3 and the RGB bytes at 2, 1 and 0.
                pixelColors = intSurface.Bitmap;
                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    // Byte layout: the RGB bytes at 0, 1 and 2, and alpha at 3.
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;
                    pixelColors = byteSurface.Bitmap;
                }
            }

            // pixelColors stays null for any other kind of surface, and the method then returns
            // without drawing.
            if (pixelColors != null)
            {
                double[] point = new double[1];
                double[] componentValues;
                byte[] pixelColor = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < EmulatorSettings.ColorTableSize; i++)
                {
                    point[0] = (t1 - t0) * (i) / 256.0 + t0;

                    componentValues = graphicShading.CalculateColor(point);
                    graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, colorOptions);
                    pixelColor[4 * i + a] = (byte)alpha;
                    pixelColor[4 * i + r] = rgb[0];
                    pixelColor[4 * i + g] = rgb[1];
                    pixelColor[4 * i + b] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xd = x;
                        double yd = y;

                        combinedMatrix.TransformPoint(ref xd, ref yd);

                        // Normalized projection onto the axis, 0 at the start point and 1 at the
                        // end.
                        double s = ((xd - x0) * dx + (yd - y0) * dy) / d;

                        int v = (int)(s * 255);

                        if (v < 0)
                        {
                            if (graphicShading.Extend[0])
                            {
                                v = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (v >= EmulatorSettings.ColorTableSize)
                        {
                            if (graphicShading.Extend[1])
                            {
                                v = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // Buffer.BlockCopy takes byte offsets for either array type, so (y * width
                        // + x) * 4 addresses pixel (x, y) in both the int and the byte bitmap; for
                        // width 100, pixel (5, 2) starts at byte 820.
                        Buffer.BlockCopy(pixelColor, v * 4, pixelColors, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for a general surface. It combines the surface-type dispatch of the
        /// general axial method with the per-pixel root solving of the strip radial overloads.
        /// </summary>
        internal static void ResolveTextFile(GraphicShading graphicShading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            // coordinate array
            PdfCosArray shadingCoordinates = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (shadingCoordinates == null || shadingCoordinates.Length < 6)
                return;

            double x0 = shadingCoordinates.GetElementAsNumber(0);
            double y0 = shadingCoordinates.GetElementAsNumber(1);
            double r0 = shadingCoordinates.GetElementAsNumber(2);
            double x1 = shadingCoordinates.GetElementAsNumber(3);
            double y1 = shadingCoordinates.GetElementAsNumber(4);
            double r1 = shadingCoordinates.GetElementAsNumber(5);

            double t0 = 0.0, t1 = 1.0;

            PdfCosArray shadingDomain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (shadingDomain != null && shadingDomain.Length > 1)
            {
                t0 = shadingDomain.GetElementAsNumber(0);
                t1 = shadingDomain.GetElementAsNumber(1);
            }

            // Quadratic coefficient that does not depend on the pixel, computed once.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix combinedMatrix = new PdfMatrix(ctm);
            combinedMatrix.Invert();

            // Set when the end circle is nested inside the start circle.
            bool outerCircle = false;

            if (r0 > r1)
            {
                int xyDiff = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (xyDiff < (r0 - r1))
                    outerCircle = true;
            }

            // precalculate all color values
            Array pixelColors = null;
            // The positions default to 0 and are set only for the two known surface types.
            int b1 = 0;
            int g = 0;
            int r = 0;
            int a1 = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixelColors = intSurface.Bitmap;
                a1 = 3;
                r = 2;
                g = 1;
                b1 = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    r = 0;
                    g = 1;
                    b1 = 2;
                    a1 = 3;
                    pixelColors = byteSurface.Bitmap;
                }
            }

            // Nothing is drawn for any other surface type.
            if (pixelColors != null)
            {
                double[] point = new double[1];
                double[] componentValues;
                byte[] pixelColor = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < EmulatorSettings.ColorTableSize; i++)
                {
                    point[0] = (t1 - t0) * (i) / 256.0 + t0;

                    componentValues = graphicShading.CalculateColor(point);
                    graphicShading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, colorOptions);
                    pixelColor[4 * i + a1] = (byte)alpha;
                    pixelColor[4 * i + r] = rgb[0];
                    pixelColor[4 * i + g] = rgb[1];
                    pixelColor[4 * i + b1] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xd = x;
                        double yd = y;

                        combinedMatrix.TransformPoint(ref xd, ref yd);

                        // b and c for this pixel; together with a, they give the parameter of the
                        // circle through the pixel.
                        double b = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = ((xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - r0 * r0);

                        double t;

                        if (a == 0)
                        {
                            // The linear case, used when a is 0.
                            t = -c / b;
                        }
                        else
                        {
                            double delta = b * b - 4 * a * c;

                            // No real root, so the pixel is skipped.
                            if (delta < 0)
                            {
                                continue;
                            }

                            double deltaSqrt = Math.Sqrt(delta);

                            double t0x;
                            double t1x;

                            if (a > 0)
                            {
                                t0x = (-b - deltaSqrt) / (2 * a);
                                t1x = (-b + deltaSqrt) / (2 * a);
                            }
                            else
                            {
                                t1x = (-b - deltaSqrt) / (2 * a);
                                t0x = (-b + deltaSqrt) / (2 * a);
                            }

                            // Chooses the root as in the strip overloads: the nested case prefers
                            // the smaller root and all other cases the larger.
                            if (outerCircle)
                            {
                                if (t0x >= 0 || graphicShading.Extend[0])
                                {
                                    t = t0x;
                                }
                                else
                                {
                                    t = t1x;
                                }
                            }
                            else
                            {
                                if (t1x <= 1 || graphicShading.Extend[1])
                                {
                                    t = t1x;
                                }
                                else
                                {
                                    t = t0x;
                                }
                            }

                            // Circles with a negative radius are skipped.
                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // Maps t in 0..1 to an index from 0 to 255.
                        int v = (int)(t * 255);

                        if (v < 0)
                        {
                            if (graphicShading.Extend[0])
                            {
                                v = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (v >= EmulatorSettings.ColorTableSize)
                        {
                            if (graphicShading.Extend[1])
                            {
                                v = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // The byte offset of pixel (x, y) works for both bitmap types.
                        Buffer.BlockCopy(pixelColor, v * 4, pixelColors, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a mesh read vertex by vertex onto a general surface. Triangles are built as in the
        /// strip overloads, and FillTriangle deals with the surface type.
        /// </summary>
        internal static void FormatFile(GraphicShading graphicShading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            DatabaseSerializer indexRead = new DatabaseSerializer();
            if (!indexRead.ListPartition(graphicShading))
            {
                return;
            }

            // Three separate objects, so the first triangle can be read in place.
            TreeNodeProvider[] triangleVertices = new TreeNodeProvider[3] { new TreeNodeProvider(), new TreeNodeProvider(), new TreeNodeProvider() };

            while (!indexRead.HideXmlFile) // read until it is not over
            {
                TreeNodeProvider newVertex = new TreeNodeProvider();
                // The status of this read decides how the triangle is formed.
                int readVertexStatus = indexRead.SelectStream(newVertex, ctm, colorOptions);
                if (readVertexStatus == 0)
                {
                    // fill all vertices for first time
                    triangleVertices[0] = newVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int validVertex = indexRead.SelectStream(triangleVertices[i], ctm, colorOptions);
                    }
                }
                else
                {
                    // From corners (A, B, C) and new vertex D, status 1 gives (B, C, D) and other
                    // nonzero statuses give (A, C, D).
                    if (readVertexStatus == 1)
                    {
                        // exchange verticies order
                        triangleVertices[0] = triangleVertices[1];
                    }

                    triangleVertices[1] = triangleVertices[2];
                    triangleVertices[2] = newVertex;
                }

                // draw triangle
                FillTriangle(surface, alpha, triangleVertices);
            }
        }

        /// <summary>
        /// Draws a lattice mesh onto a general surface, using the same two-row buffer and quad
        /// split as the strip overloads.
        /// </summary>
        internal static void HideContext(GraphicShading graphicShading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
        {
            double verticesPerRow = graphicShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Needs at least two vertices per row and no more than int.MaxValue / 2.
            if (!(verticesPerRow >= 2) || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            int verticesInRow = (int)verticesPerRow;

            DatabaseSerializer indexRead = new DatabaseSerializer();
            if (!indexRead.ListPartition(graphicShading))
            {
                return;
            }

            // Holds two rows; the halves swap roles after each strip.
            TreeNodeProvider[] twoRowsVertices = new TreeNodeProvider[verticesInRow * 2];

            for (int i = 0; i < twoRowsVertices.Length; i++)
                twoRowsVertices[i] = new TreeNodeProvider();

            if (!indexRead.EditSolution(twoRowsVertices, 0, verticesInRow, ctm, colorOptions))
            {
                return;
            }

            int firstRow = 0;

            while (true) // read until it is not over
            {
                int firstVerticesIndex = firstRow * verticesInRow;
                int secondVerticesIndex = (1 - firstRow) * verticesInRow;

                // Stops at the first row that cannot be read.
                if (!indexRead.EditSolution(twoRowsVertices, secondVerticesIndex, verticesInRow, ctm, colorOptions))
                {
                    return;
                }

                TreeNodeProvider[] triangle = new TreeNodeProvider[3];

                // Two triangles for each quad between adjacent rows.
                for (int i = 1; i < verticesInRow; i++)
                {
                    triangle[0] = twoRowsVertices[firstVerticesIndex + i];
                    triangle[1] = twoRowsVertices[secondVerticesIndex + i - 1];
                    triangle[2] = twoRowsVertices[firstVerticesIndex + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = twoRowsVertices[secondVerticesIndex + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // The newly read row becomes the upper row.
                firstRow = 1 - firstRow;
            }
        }

        /// <summary>
        /// Triangle fill for a general surface. It scans and interpolates color as the strip
        /// overloads do and writes into the flat bitmap at byte offset (row * width + column) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, TreeNodeProvider[] currentVertices)
        {
            double min = currentVertices[0].sessionHeader;
            double max = currentVertices[0].sessionHeader;

            // determine y range
            for (int i = 1; i < 3; i++)
            {
                if (min > currentVertices[i].sessionHeader)
                    min = currentVertices[i].sessionHeader;

                if (max < currentVertices[i].sessionHeader)
                    max = currentVertices[i].sessionHeader;
            }

            if (min == max)
            {
                return;
            }

            int rasterizeMin = (int)Math.Floor(min);
            int rasterizeMax = (int)Math.Ceiling(max);

            if (rasterizeMin < 0)
                rasterizeMin = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixelValue = new byte[4];

            // section of the triangle intersected with current scan line
            double[] currentPositions = new double[3];
            double[] currentRed = new double[3];
            double[] currentGreen = new double[3];
            double[] currentBlue = new double[3];

            // The bitmap and the byte positions depend on the surface type.
            Array pixelValues = null;
            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // Int layout: alpha at byte 3 and the color values at bytes 2, 1 and 0.
                pixelValues = intSurface.Bitmap;

                a = 3;
                r = 2;
                g = 1;
                b = 0;

            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    // Byte layout: the color values at bytes 0, 1 and 2, and alpha at byte 3.
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;
                    pixelValues = byteSurface.Bitmap;
                }
            }

            // prepare pointer to data
            pixelValue[a] = (byte)alpha;

            // Alpha has already been placed at its position for this layout; the rows are now
            // clipped to the surface.
            if (rasterizeMax >= height)
                rasterizeMax = height - 1;

            for (int i = rasterizeMin; i <= rasterizeMax; i++)
            {
                // determine edges that are intersected by scanline
                int activeEdges = 0;
                for (int v = 0; v < 3; v++)
                {
                    TreeNodeProvider vertex0 = currentVertices[v];
                    TreeNodeProvider vertex1 = currentVertices[(v + 1) % 3];

                    // Finds the crossing and the colors for each edge, as in the strip overloads.
                    bool isIntersection = IntersectScanLine(i, vertex0.activeOptions, vertex0.sessionHeader, vertex1.activeOptions, vertex1.sessionHeader, ref currentPositions[activeEdges]);

                    if (isIntersection)
                    {
                        currentRed[activeEdges] = vertex0.managerLength + (vertex1.managerLength - vertex0.managerLength) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);
                        currentGreen[activeEdges] = vertex0.childWrapper + (vertex1.childWrapper - vertex0.childWrapper) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);
                        currentBlue[activeEdges] = vertex0.childData + (vertex1.childData - vertex0.childData) * (i - vertex0.sessionHeader) / (vertex1.sessionHeader - vertex0.sessionHeader);

                        activeEdges++;
                    }
                }

                // Only rows that cross two edges are filled.
                if (activeEdges == 2)
                {
                    int inter0;
                    int inter1;

                    int point1;
                    int point2;

                    // fill color line between intersepted edges

                    if (currentPositions[0] < currentPositions[1])
                    {
                        inter0 = (int)Math.Floor(currentPositions[0]);
                        inter1 = (int)Math.Ceiling(currentPositions[1]);

                        point1 = 0;
                        point2 = 1;
                    }
                    else
                    {
                        inter0 = (int)Math.Floor(currentPositions[1]);
                        inter1 = (int)Math.Ceiling(currentPositions[0]);

                        point1 = 1;
                        point2 = 0;
                    }

                    int min0 = inter0;
                    int max0 = inter1;

                    if (min0 < 0)
                        min0 = 0;

                    if (max0 > width)
                        max0 = width;

                    // linear gouraud interpolation

                    double dr = (currentRed[point2] - currentRed[point1]) / (inter1 - inter0);
                    double dg = (currentGreen[point2] - currentGreen[point1]) / (inter1 - inter0);
                    double db = (currentBlue[point2] - currentBlue[point1]) / (inter1 - inter0);

                    double red = currentRed[point1] + (min0 - inter0) * dr;
                    double green = currentGreen[point1] + (min0 - inter0) * dg;
                    double blue = currentBlue[point1] + (min0 - inter0) * db;

                    for (int j = min0; j < max0; j++)
                    {
                        red += dr;
                        green += dg;
                        blue += db;

                        pixelValue[r] = (byte)(red * 255 + 0.5);
                        pixelValue[g] = (byte)(green * 255 + 0.5);
                        pixelValue[b] = (byte)(blue * 255 + 0.5);

                        // The byte offset addresses pixel (j, i) in either bitmap type.
                        Buffer.BlockCopy(pixelValue, 0, pixelValues, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Number of entries in the axial and radial color tables. Each entry is 4 bytes, so each
        /// table is 1024 bytes, and indices past either end are clamped to 0 or 255.
        /// </summary>
        internal const int ColorTableSize = 256;
    }
}
