/*
 * Rasterizes PDF shading dictionaries into rendering-surface pixels, in three parallel sets of
 * methods: for strip surfaces with int rows, for strip surfaces with byte rows, and for a whole
 * PdfRenderingSurface that is cast to an int or byte surface. FreeBitmap maps every pixel back
 * through the inverted transform and shading Matrix and evaluates the color function there.
 * CheckDatabase and DisconnectAssistant first sample the function into a 256-entry color table,
 * then find each pixel's gradient parameter along a line between two points or across a family of
 * circles between two circles. CheckComponent and Replace pull vertices from a ViewScope reader
 * and hand each triangle to FillTriangle, which scan-converts it with IntersectScanline and
 * interpolates colors across it. Int surfaces receive alpha, red, green, blue packed in one int,
 * byte surfaces red, green, blue, alpha bytes, and pixels outside the shading keep what the
 * surface already held.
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
    /// Represents vector converter class.
    /// </summary>
    internal class VectorConverter
    {
            /// <summary>
            /// Number of entries in the gradient color table.
            /// </summary>
            internal const int ColorTableSize = 256;

            /// <summary>
            /// Builds the matrix FreeBitmap uses to carry a device pixel back into the shading's
            /// own space: both the rendering transform and the shading's Matrix entry are inverted
            /// and combined with Multiply. The result is always a new object, so callers can
            /// transform points with it without changing transform.
            /// </summary>
            private static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix transform)
            {
                // When the shading has no Matrix array, this default-constructed matrix is the one
                // inverted below.
                PdfMatrix shadingMatrix = new PdfMatrix();

                // A Matrix entry that is missing or not an array gives null here, and the default
                // is kept; otherwise its six numbers are passed to the constructor in the order
                // they are stored.
                PdfCosArray matrixValues = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
                if (matrixValues != null)
                {
                    shadingMatrix = new PdfMatrix(matrixValues.GetElementAsNumber(0), matrixValues.GetElementAsNumber(1),
                        matrixValues.GetElementAsNumber(2), matrixValues.GetElementAsNumber(3),
                        matrixValues.GetElementAsNumber(4), matrixValues.GetElementAsNumber(5));
                }

                // Inverted on a copy, so the caller's transform is left unchanged.
                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                // Also inverted on a copy, so shadingMatrix itself stays as it was read.
                PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
                shadingInverse.Invert();

                // Multiply updates inverse in place, so the returned object carries both
                // inversions and one TransformPoint call per pixel is enough.
                inverse.Multiply(shadingInverse, true);

                return inverse;
            }

            /// <summary>
            /// Finds where the horizontal line y = scanline crosses the edge from (x1, y1) to (x2,
            /// y2), writes that x into x and returns true, or returns false without touching x. An
            /// edge covers the half-open range from its lower y up to but not including its upper
            /// y. A vertex shared by two edges is therefore counted once per row, and a row inside
            /// a triangle crosses exactly two edges.
            /// </summary>
            private static bool IntersectScanline(int scanline, double x1, double y1, double x2, double y2, ref double x)
            {
                // Horizontal edges never cross a scanline here; this also keeps the division below
                // from dividing by zero.
                if (y1 == y2)
                    return false;

                // Either endpoint may be the lower one; both branches test the same half-open
                // range with the endpoints put in order.
                if (y1 < y2)
                {
                    if (scanline < y1 || scanline >= y2)
                        return false;
                }
                else if (scanline < y2 || scanline >= y1)
                    return false;

                // Linear interpolation along the edge: for the edge (0, 0) to (10, 20) and
                // scanline 5, x = 0 + 10 * 5 / 20 = 2.5.
                x = x1 + (x2 - x1) * (scanline - y1) / (y2 - y1);
                return true;
            }

            /// <summary>
            /// Fills a strip surface with int rows from a shading whose color is a function of the
            /// point itself. Every pixel is mapped into shading space, and when it falls inside
            /// Domain the color function is evaluated and converted to RGB. Each pixel costs one
            /// CalculateColor and one ConvertToRgb call, unlike the table-driven gradients below,
            /// and pixels outside Domain are skipped.
            /// </summary>
            internal static void FreeBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix
            transform, int alpha, int conversionMode)
            {

                // One matrix serves the whole surface; integer column and row indices are mapped
                // as they are, not pixel centers.
                PdfMatrix matrix = GetDeviceToShadingMatrix(shading, transform);

                if (matrix == null)
                    return;

                // Without a Domain array the shading space is taken as the unit square, [0 1 0 1].
                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

                // A Domain with fewer than four numbers cannot give both ranges, so nothing is
                // drawn.
                if (domain.Length < 4)
                    return;

                // Domain is read as xmin, xmax, ymin, ymax, and both bounds are inclusive in the
                // test below.
                double xMin = domain.GetElementAsNumber(0);
                double xMax = domain.GetElementAsNumber(1);
                double yMin = domain.GetElementAsNumber(2);
                double yMax = domain.GetElementAsNumber(3);

                int width = surface.Width;
                int height = surface.Height;

                // point and rgb are allocated once and reused for every pixel; components takes
                // whatever CalculateColor returns for the current pixel.
                double[] point = new double[2];
                double[] components;

                byte[] rgb = new byte[4];
                rgb[3] = ((byte)alpha);



                // Each row of the strip is its own int array indexed by column.
                int[][] rows = surface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        // Maps the device pixel (x, y) into shading space in place.
                        matrix.TransformPoint(ref px, ref py);
                        // With the default Domain, a pixel landing at (1.2, 0.5) lies past xmax =
                        // 1 and is left unpainted.
                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                            continue;

                        point[0] = px;
                        point[1] = py;

                        // The shading-space point itself is the input to the color function.
                        components = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

                        // Packs alpha, red, green and blue into one int, high byte first; alpha
                        // 255 with RGB (255, 128, 0) gives the bytes 0xFF, 0xFF, 0x80, 0x00 from
                        // high to low.
                        rows[y][x] = ((alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2]);
                    }
                }
            }

            /// <summary>
            /// Same per-pixel evaluation as the int-row version, but each row is a byte array with
            /// four bytes per pixel in red, green, blue, alpha order.
            /// </summary>
            internal static void FreeBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix
            transform, int alpha, int conversionMode)
            {

                PdfMatrix matrix = GetDeviceToShadingMatrix(shading, transform);

                if (matrix == null)
                    return;

                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

                if (domain.Length < 4)
                    return;

                double xMin = domain.GetElementAsNumber(0);
                double xMax = domain.GetElementAsNumber(1);
                double yMin = domain.GetElementAsNumber(2);
                double yMax = domain.GetElementAsNumber(3);

                int width = surface.Width;
                int height = surface.Height;

                double[] point = new double[2];
                double[] components;

                byte[] rgb = new byte[4];
                // The fourth byte holds alpha, so the four-byte copy below writes a whole pixel;
                // the code reads the first three bytes as red, green and blue after ConvertToRgb.
                rgb[3] = ((byte)alpha);



                byte[][] rows = surface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        matrix.TransformPoint(ref px, ref py);
                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                            continue;

                        point[0] = px;
                        point[1] = py;

                        components = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

                        // Copies rgb into bytes x * 4 to x * 4 + 3 of the row; column 10 takes
                        // bytes 40 to 43.
                        Buffer.BlockCopy(rgb, 0, rows[y], x * 4, 4);
                    }
                }
            }

            /// <summary>
            /// Paints a gradient along the line from (x0, y0) to (x1, y1) given in Coords. A
            /// pixel's parameter t is its projection onto that line, 0 at the start point and 1 at
            /// the end, and t picks one of 256 precomputed colors. Extend[0] and Extend[1] decide
            /// whether pixels before the start or past the end take the first or last color or are
            /// left unchanged.
            /// </summary>
            internal static void CheckDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix
            transform, int alpha, int conversionMode)
            {

                // Coords must supply at least four numbers; otherwise nothing is drawn.
                PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

                if (coords == null || coords.Length < 4)
                    return;

                double x0 = coords.GetElementAsNumber(0);
                double y0 = coords.GetElementAsNumber(1);
                double x1 = coords.GetElementAsNumber(2);
                double y1 = coords.GetElementAsNumber(3);

                // Default parameter range, used when Domain is missing or holds fewer than two
                // numbers; the float literals widen exactly to 0 and 1.
                double t0 = 0.0f;
                double t1 = 1.0f;

                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
                if (domain != null)
                {
                    // Only the first two Domain numbers are used; they set which function inputs
                    // the start and end of the line map to.
                    if (domain.Length > 1)
                    {
                        t0 = domain.GetElementAsNumber(0);
                        t1 = domain.GetElementAsNumber(1);
                    }
                }

                int width = surface.Width;
                int height = surface.Height;

                // dx, dy is the direction of the line and lengthSquared its squared length, the
                // divisor that scales the projection so the end point gets t = 1.
                double dx = x1 - x0;
                double dy = y1 - y0;
                double lengthSquared = (dx * dx + dy * dy);

                // Coords are compared in the space reached by inverting transform alone; the
                // shading's Matrix entry is read only in GetDeviceToShadingMatrix.
                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                int[][] rows = surface.Bitmap;

                // Byte positions within each four-byte table entry, blue first and alpha last, so
                // an entry copied into an int row on little-endian hardware reads as the same
                // packed alpha, red, green, blue value FreeBitmap writes.
                int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;

                double[] input = new double[1];
                double[] components;

                // The table is built once per call, so the color function runs 256 times however
                // large the surface is.
                byte[] colorTable = new byte[VectorConverter.ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int index = 0; index < VectorConverter.ColorTableSize; index++)
                {
                    // Entry index samples the function at t0 + index / 256 * (t1 - t0); with
                    // Domain [0 1], entry 128 is evaluated at 0.5 and entry 255 at about 0.996.
                    input[0] = (((double)index) / 256) * (t1 - t0) + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[index * 4 + alphaIndex] = ((byte)alpha);
                    colorTable[index * 4 + redIndex] = rgb[0];
                    colorTable[index * 4 + greenIndex] = rgb[1];
                    colorTable[index * 4 + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        // Projection of the pixel onto the gradient line: with Coords (0 0 100 0),
                        // a pixel mapped to (25, 10) gives t = 25 * 100 / 10000 = 0.25.
                        double t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
                        // Scaling by 255 and truncating toward zero turns t into a table entry, so
                        // t = 0.25 gives 63; a t just below zero, such as -0.001, still truncates
                        // to entry 0 and is drawn without any extend check.
                        int tableIndex = (int)(t * 255);
                        // Before the start point the pixel gets entry 0 only when Extend[0] is
                        // set; otherwise it is skipped.
                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            tableIndex = 0;
                        }
                        else if (tableIndex >= VectorConverter.ColorTableSize)
                        {
                            // Past the end, at t of about 1.004 or more, the pixel gets the last
                            // entry only when Extend[1] is set.
                            if (!shading.Extend[1])
                                continue;
                            tableIndex = 255;
                        }

                        // Buffer.BlockCopy counts in bytes, so offset x * 4 in an int row is
                        // column x, and the four table bytes become that int.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, rows[y], x * 4, 4);
                    }
                }
            }

            /// <summary>
            /// Same line gradient as the int-row version, writing table entries in red, green,
            /// blue, alpha byte order into byte rows.
            /// </summary>
            internal static void CheckDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix
            transform, int alpha, int conversionMode)
            {
                PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

                if (coords == null || coords.Length < 4)
                    return;

                double x0 = coords.GetElementAsNumber(0);
                double y0 = coords.GetElementAsNumber(1);
                double x1 = coords.GetElementAsNumber(2);
                double y1 = coords.GetElementAsNumber(3);

                double t0 = 0.0f;
                double t1 = 1.0f;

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

                double dx = x1 - x0;
                double dy = y1 - y0;
                double lengthSquared = (dx * dx + dy * dy);

                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                // Table bytes follow the byte surface's red, green, blue, alpha layout, so each
                // entry copies straight into a pixel.
                int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;

                byte[][] rows = surface.Bitmap;

                double[] input = new double[1];
                double[] components;

                byte[] colorTable = new byte[VectorConverter.ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int index = 0; index < VectorConverter.ColorTableSize; index++)
                {
                    // Same sampling as the int-row version; 256.0f converts exactly, so the table
                    // inputs match.
                    input[0] = (((double)index) / 256.0f) * (t1 - t0) + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[index * 4 + alphaIndex] = ((byte)alpha);
                    colorTable[index * 4 + redIndex] = rgb[0];
                    colorTable[index * 4 + greenIndex] = rgb[1];
                    colorTable[index * 4 + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        // t is the pixel's position along the line: 0 at (x0, y0), 1 at (x1, y1),
                        // negative before the start.
                        double t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
                        int tableIndex = (int)(t * 255);
                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            tableIndex = 0;
                        }
                        else if (tableIndex >= VectorConverter.ColorTableSize)
                        {
                            if (!shading.Extend[1]) continue;
                            tableIndex = 255;
                        }

                        // Column x starts at byte x * 4 of the row.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, rows[y], x * 4, 4);
                    }
                }
            }

            /// <summary>
            /// Paints a gradient between two circles given in Coords as x0 y0 r0 x1 y1 r1. For each
            /// pixel it solves for the t whose circle, centered at (x0, y0) + t * (x1 - x0, y1 -
            /// y0) with radius r0 + t * (r1 - r0), passes through the pixel, then looks that t up
            /// in a 256-entry color table. Pixels with no such circle, with a negative radius, or
            /// with t outside 0 to 1 and no matching Extend flag keep their earlier value.
            /// </summary>
            internal static void DisconnectAssistant(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

                // Six numbers are needed for the two circles; with fewer nothing is drawn.
                if (coords == null || coords.Length < 6)
                    return;

                double x0 = coords.GetElementAsNumber(0);
                double y0 = coords.GetElementAsNumber(1);
                double r0 = coords.GetElementAsNumber(2);
                double x1 = coords.GetElementAsNumber(3);
                double y1 = coords.GetElementAsNumber(4);
                double r1 = coords.GetElementAsNumber(5);

                double t0 = 0.0f;
                double t1 = 1.0f;

                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
                if (domain != null)
                {
                    if (domain.Length > 1)
                    {
                        t0 = domain.GetElementAsNumber(0);
                        t1 = domain.GetElementAsNumber(1);
                    }
                }

                // Leading coefficient of the quadratic in t from |p - c(t)|^2 = r(t)^2; it depends
                // only on Coords, so it is computed once. It is zero when the center distance
                // equals the radius difference, for example circles (0, 0, 0) and (3, 4, 5).
                double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

                int width = surface.Width;
                int height = surface.Height;

                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                // True when the end circle lies wholly inside a larger start circle; the smaller
                // root is then preferred when choosing t below.
                bool endInsideStart = false;
                if (r0 > r1)
                {
                    // The center distance is truncated to an integer before the comparison, so a
                    // distance of 2.9 is tested as 2.
                    int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                    if (centerDistance < r0 - r1)
                        endInsideStart = true;
                }

                // Byte positions inside each table entry, blue first and alpha last, as in the
                // int-row line gradient.
                int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;

                int[][] rows = surface.Bitmap;

                double[] input = new double[1];
                double[] components;

                byte[] colorTable = new byte[VectorConverter.ColorTableSize * 4];
                byte[] rgb = new byte[3];
                // The color table is filled the same way as for the line gradient, with 256
                // samples spread across Domain.
                for (int index = 0; index < VectorConverter.ColorTableSize; index++)
                {
                    input[0] = (((double)index) / 256.0f) * (t1 - t0) + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[index * 4 + alphaIndex] = ((byte)alpha);
                    colorTable[index * 4 + redIndex] = rgb[0];
                    colorTable[index * 4 + greenIndex] = rgb[1];
                    colorTable[index * 4 + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        // With p the pixel in shading space, B = -2 ((p - c0) · (c1 - c0) + r0 (r1
                        // - r0)) and C = |p - c0|^2 - r0^2 complete the equation A t^2 + B t + C =
                        // 0 for this pixel.
                        double coefficientB = -2.0f * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double coefficientC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t;
                        // With A = 0 the equation is linear and t = -C / B; the negative-radius
                        // test below applies only to the quadratic branch.
                        if (coefficientA == 0)
                            t = -coefficientC / coefficientB;
                        else
                        {
                            // A negative discriminant means no circle of the family passes through
                            // the pixel, so it is skipped.
                            double discriminant = coefficientB * coefficientB - 4.0f * coefficientA * coefficientC;
                            if (discriminant < 0.0f)
                                continue;
                            double root = Math.Sqrt(discriminant);
                            double tMin, tMax;
                            // The roots are ordered so that tMin <= tMax whatever the sign of A,
                            // since dividing by a negative 2A swaps them.
                            if (coefficientA > 0.0f)
                            {
                                tMin = (-coefficientB - root) / (2.0f * coefficientA);
                                tMax = (-coefficientB + root) / (2.0f * coefficientA);
                            }
                            else
                            {
                                tMax = (-coefficientB - root) / (2.0f * coefficientA);
                                tMin = (-coefficientB + root) / (2.0f * coefficientA);
                            }
                            // Normally the larger t wins, unless it is beyond 1 with Extend[1]
                            // off; with the end circle inside the start circle the smaller t wins,
                            // unless it is below 0 with Extend[0] off. Example: circles (0, 0, 0)
                            // and (0, 0, 10) and a pixel at (5, 0) give A = -100, B = 0, C = 25,
                            // root 100, tMax 0.5, tMin -0.5, so t = 0.5.
                            if (endInsideStart)
                            {
                                if (tMin >= 0.0f || shading.Extend[0])
                                    t = tMin;
                                else
                                    t = tMax;
                            }
                            else
                            {
                                if (tMax <= 1.0f || shading.Extend[1])
                                    t = tMax;
                                else
                                    t = tMin;
                            }
                            // A root that implies a negative radius has no circle, so the pixel is
                            // left unpainted.
                            if (r0 + t * (r1 - r0) < 0.0f)
                                continue;
                        }

                        // Same truncation as the line gradient; t = 0.5 gives entry 127.
                        int tableIndex = (int)(t * 255.0f);
                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            tableIndex = 0;
                        }
                        // A t at or beyond about 1.004 maps past the last entry and is clamped to
                        // 255 only when Extend[1] is set.
                        if (tableIndex >= VectorConverter.ColorTableSize)
                        {
                            if (!shading.Extend[1]) continue;
                            tableIndex = 255;
                        }

                        // The four table bytes become int column x of row y.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, rows[y], x * 4, 4);
                    }
                }
            }

            /// <summary>
            /// Byte-row version of the circle gradient; the arithmetic and skip rules are the same,
            /// and only the table's byte order, red, green, blue, alpha, differs.
            /// </summary>
            internal static void DisconnectAssistant(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

                if (coords == null || coords.Length < 6)
                    return;

                double x0 = coords.GetElementAsNumber(0);
                double y0 = coords.GetElementAsNumber(1);
                double r0 = coords.GetElementAsNumber(2);
                double x1 = coords.GetElementAsNumber(3);
                double y1 = coords.GetElementAsNumber(4);
                double r1 = coords.GetElementAsNumber(5);

                double t0 = 0.0f;
                double t1 = 1.0f;

                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
                if (domain != null)
                {
                    if (domain.Length > 1)
                    {
                        t0 = domain.GetElementAsNumber(0);
                        t1 = domain.GetElementAsNumber(1);
                    }
                }

                // Computed once per call, because it depends only on the two circles.
                double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

                int width = surface.Width;
                int height = surface.Height;

                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                // Which root wins is decided once per call from Coords and then holds for every
                // pixel.
                bool endInsideStart = false;
                if (r0 > r1)
                {
                    int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                    if (centerDistance < r0 - r1)
                        endInsideStart = true;
                }

                // Entries are laid out red, green, blue, alpha to match byte rows.
                int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;

                byte[][] rows = surface.Bitmap;

                double[] input = new double[1];
                double[] components;

                byte[] colorTable = new byte[VectorConverter.ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int index = 0; index < VectorConverter.ColorTableSize; index++)
                {
                    input[0] = (((double)index) / 256.0f) * (t1 - t0) + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[index * 4 + alphaIndex] = ((byte)alpha);
                    colorTable[index * 4 + redIndex] = rgb[0];
                    colorTable[index * 4 + greenIndex] = rgb[1];
                    colorTable[index * 4 + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        // B and C depend on the pixel's shading-space position, A only on Coords.
                        double coefficientB = -2.0f * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double coefficientC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t;
                        // Linear case, reached when the distance between the centers equals the
                        // difference of the radii.
                        if (coefficientA == 0)
                            t = -coefficientC / coefficientB;
                        else
                        {
                            // No real root: no circle of the gradient passes through this point.
                            double discriminant = coefficientB * coefficientB - 4.0f * coefficientA * coefficientC;
                            if (discriminant < 0.0f)
                                continue;
                            double root = Math.Sqrt(discriminant);
                            double tMin, tMax;
                            if (coefficientA > 0.0f)
                            {
                                tMin = (-coefficientB - root) / (2.0f * coefficientA);
                                tMax = (-coefficientB + root) / (2.0f * coefficientA);
                            }
                            else
                            {
                                tMax = (-coefficientB - root) / (2.0f * coefficientA);
                                tMin = (-coefficientB + root) / (2.0f * coefficientA);
                            }
                            // The smaller root is preferred only when the end circle sits inside
                            // the start circle; otherwise the larger one is.
                            if (endInsideStart)
                            {
                                if (tMin >= 0.0f || shading.Extend[0])
                                    t = tMin;
                                else
                                    t = tMax;
                            }
                            else
                            {
                                if (tMax <= 1.0f || shading.Extend[1])
                                    t = tMax;
                                else
                                    t = tMin;
                            }
                            // Roots that imply a negative radius are rejected.
                            if (r0 + t * (r1 - r0) < 0.0f)
                                continue;
                        }

                        // t becomes a table entry by scaling with 255 and truncating toward zero.
                        int tableIndex = (int)(t * 255.0f);
                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            tableIndex = 0;
                        }
                        if (tableIndex >= VectorConverter.ColorTableSize)
                        {
                            if (!shading.Extend[1])
                                continue;
                            tableIndex = 255;
                        }

                        // Copies the entry into bytes x * 4 to x * 4 + 3 of the row.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, rows[y], x * 4, 4);
                    }
                }
            }

            /// <summary>
            /// Draws a free-form triangle mesh. A ViewScope reader is prepared from the shading by
            /// ClearMenuItem, then vertices are read one at a time with ListServer until
            /// CloseEditor becomes true, and each completed triangle goes to FillTriangle. A flag
            /// of 0 starts a new triangle from this vertex and two more reads; any other flag
            /// reuses two corners of the previous triangle and adds the new vertex.
            /// </summary>
            internal static void CheckComponent(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                ViewScope reader = new ViewScope();
                // When ClearMenuItem returns false nothing is drawn.
                if (!reader.ClearMenuItem(shading))
                    return;

                // Starts with three fresh vertices, so a non-zero flag before any flag-0 vertex
                // builds a triangle partly from default-constructed entries.
                StoreAttribute[] triangle = new StoreAttribute[]
                {
                new StoreAttribute(), new StoreAttribute(),
                new StoreAttribute()
                };

                while (!reader.CloseEditor)
                {
                    // A new object for each vertex, because a vertex shifted into the triangle
                    // stays referenced there after the next read.
                    StoreAttribute vertex = new StoreAttribute();
                    // ListServer fills vertex, given transform and conversionMode, and returns its
                    // flag.
                    int flag = reader.ListServer(vertex, transform, conversionMode);
                    // Flag 0: vertex becomes the first corner and the next two reads fill the
                    // other two corners in place; their returned flags are not checked.
                    if (flag == 0)
                    {
                        triangle[0] = vertex;
                        for (int index = 1; index < 3; index++)
                        {
                            reader.ListServer(triangle[index], transform, conversionMode);
                        }
                    }
                    else
                    {
                        // Flag 1 keeps the previous second and third corners, giving (b, c, new);
                        // any other non-zero flag keeps the first and third, giving (a, c, new).
                        if (flag == 1)
                            triangle[0] = triangle[1];
                        triangle[1] = triangle[2];
                        triangle[2] = vertex;
                    }

                    // Every pass draws one triangle, so each vertex with a non-zero flag adds one
                    // more triangle to the strip.
                    FillTriangle(surface, alpha, triangle);
                }
            }

            /// <summary>
            /// Byte-row version of the triangle mesh reader; triangles are built the same way and
            /// filled with red, green, blue, alpha bytes.
            /// </summary>
            internal static void CheckComponent(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                ViewScope reader = new ViewScope();
                if (!reader.ClearMenuItem(shading))
                    return;

                StoreAttribute[] triangle = new StoreAttribute[]
                {
                    new StoreAttribute(), new StoreAttribute(),
                    new StoreAttribute()
                };

                // Reads go on until the reader reports CloseEditor.
                while (!reader.CloseEditor)
                {
                    StoreAttribute vertex = new StoreAttribute();
                    int flag = reader.ListServer(vertex, transform, conversionMode);
                    if (flag == 0)
                    {
                        // The other two corners are read into the existing array entries; those
                        // objects may be shared with the triangle already drawn, which has been
                        // filled by then.
                        triangle[0] = vertex;
                        for (int index = 1; index < 3; index++)
                        {
                            reader.ListServer(triangle[index], transform, conversionMode);
                        }
                    }
                    else
                    {
                        // Flag 1 shares the edge between the last two corners, any other value the
                        // edge from the first corner to the last.
                        if (flag == 1)
                            triangle[0] = triangle[1];
                        triangle[1] = triangle[2];
                        triangle[2] = vertex;
                    }

                    // Filled straight away; the triangle array is then reused for the next one.
                    FillTriangle(surface, alpha, triangle);
                }
            }

            /// <summary>
            /// Draws a lattice mesh. VerticesPerRow vertices are read per row with CloneLine, two
            /// rows are kept in one array used as two alternating halves, and each cell between
            /// neighboring columns of the two rows is split into two triangles for FillTriangle.
            /// The method returns as soon as CloneLine returns false, which is the loop's only
            /// exit.
            /// </summary>
            internal static void Replace(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                // A missing VerticesPerRow reads as 0 and is rejected below.
                int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
                // At least two vertices per row are needed to form a cell, and the upper bound
                // keeps verticesPerRow * 2 from overflowing int.
                if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                    return;

                ViewScope reader = new ViewScope();
                if (!reader.ClearMenuItem(shading))
                    return;

                // Holds two rows: entries 0 to verticesPerRow - 1 and verticesPerRow to 2 *
                // verticesPerRow - 1; with 3 per row these are 0 to 2 and 3 to 5.
                StoreAttribute[] vertices = new StoreAttribute[verticesPerRow * 2];
                for (int index = 0; index < vertices.Length; index++)
                    vertices[index] = new StoreAttribute();

                // The first row must be read before any cell can be drawn.
                if (!reader.CloneLine(vertices, 0, verticesPerRow, transform, conversionMode))
                    return;

                // current tells which half holds the last row read; it flips between 0 and 1 after
                // each row.
                int current = 0;
                int currentRow, nextRow;
                while (true)
                {
                    // With verticesPerRow 3 and current 0, currentRow is 0 and nextRow 3; after
                    // the flip they swap.
                    currentRow = current * verticesPerRow;
                    nextRow = (1 - current) * verticesPerRow;

                    // The new row overwrites the half that held the row before last, whose cells
                    // have already been drawn.
                    if (!reader.CloneLine(vertices, nextRow, verticesPerRow, transform, conversionMode))
                        return;

                    StoreAttribute[] triangle = new StoreAttribute[3];
                    // For column c the cell has corners cur[c - 1], cur[c], next[c - 1] and
                    // next[c]; its two triangles share the diagonal from cur[c] to next[c - 1].
                    for (int column = 1; column < verticesPerRow; column++)
                    {
                        triangle[0] = vertices[currentRow + column];
                        triangle[1] = vertices[nextRow + column - 1];
                        triangle[2] = vertices[currentRow + column - 1];

                        FillTriangle(surface, alpha, triangle);

                        // Swapping the third corner turns the first triangle into the other half
                        // of the cell.
                        triangle[2] = vertices[nextRow + column];

                        FillTriangle(surface, alpha, triangle);
                    }

                    // The row just read becomes the current row for the next pass.
                    current = 1 - current;
                }
            }

            /// <summary>
            /// Byte-row version of the lattice reader, with the same row buffering and cell split,
            /// filling red, green, blue, alpha bytes.
            /// </summary>
            internal static void Replace(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
                // Rejects lattices with fewer than two columns and counts whose doubling would
                // overflow.
                if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                    return;

                ViewScope reader = new ViewScope();
                if (!reader.ClearMenuItem(shading))
                    return;

                // Every slot gets its own object before CloneLine fills it.
                StoreAttribute[] vertices = new StoreAttribute[verticesPerRow * 2];
                for (int index = 0; index < vertices.Length; index++)
                    vertices[index] = new StoreAttribute();

                if (!reader.CloneLine(vertices, 0, verticesPerRow, transform, conversionMode))
                    return;

                int current = 0;
                int currentRow, nextRow;
                while (true)
                {
                    currentRow = current * verticesPerRow;
                    nextRow = (1 - current) * verticesPerRow;

                    // A false result ends drawing.
                    if (!reader.CloneLine(vertices, nextRow, verticesPerRow, transform, conversionMode))
                        return;

                    StoreAttribute[] triangle = new StoreAttribute[3];
                    // Two triangles per cell, between columns column - 1 and column.
                    for (int column = 1; column < verticesPerRow; column++)
                    {
                        triangle[0] = vertices[currentRow + column];
                        triangle[1] = vertices[nextRow + column - 1];
                        triangle[2] = vertices[currentRow + column - 1];

                        FillTriangle(surface, alpha, triangle);

                        triangle[2] = vertices[nextRow + column];

                        FillTriangle(surface, alpha, triangle);
                    }

                    // The halves swap roles, so the next row read lands over the older one.
                    current = 1 - current;
                }
            }

            /// <summary>
            /// Scan-converts one triangle into an int-row strip with colors interpolated across it.
            /// For each row between the lowest and highest vertex y it finds the two edge crossings
            /// with IntersectScanline, interpolates red, green and blue along those edges, then
            /// steps the color linearly across the span between them. The code uses childReason as
            /// a vertex's y, rootSyncObject as its x, and uriLength, timerList and colorToken as
            /// its red, green and blue, scaled by 255 when written.
            /// </summary>
            private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, StoreAttribute[] vertices)
            {
                double minY = vertices[0].childReason;
                double maxY = vertices[0].childReason;
                for (int index = 1; index < 3; index++)
                {
                    if (minY > vertices[index].childReason)
                        minY = vertices[index].childReason;
                    if (maxY < vertices[index].childReason)
                        maxY = vertices[index].childReason;
                }
                // A triangle whose three vertices share one y has no span on any row.
                if (minY == maxY)
                    return;

                // Rows run from the floor of the top y to the ceiling of the bottom y, clamped to
                // the surface; y from 2.3 to 7.6 scans rows 2 to 8.
                int firstRow = (int)Math.Floor(minY);
                int lastRow = (int)Math.Ceiling(maxY);
                if (firstRow < 0)
                    firstRow = 0;

                int width = surface.Width;
                int height = surface.Height;

                byte[] pixel = new byte[4];
                pixel[3] = (byte)alpha;

                // Rows past the last surface row are dropped, as rows above row 0 were by the
                // firstRow clamp.
                if (lastRow >= height)
                    lastRow = height - 1;

                // One slot per edge, so indexing by edgeCount never runs past the end.
                double[] edgeX = new double[3];
                double[] edgeRed = new double[3];
                double[] edgeGreen = new double[3];
                double[] edgeBlue = new double[3];

                int[][] rows = surface.Bitmap;

                for (int y = firstRow; y <= lastRow; y++)
                {
                    // Edges are taken in the order 0-1, 1-2, 2-0.
                    int edgeCount = 0;
                    for (int edge = 0; edge < 3; edge++)
                    {
                        StoreAttribute start = vertices[edge];
                        StoreAttribute end = vertices[(edge + 1) % 3];
                        // The crossing x goes straight into the next free slot and only counts
                        // when intersects is true.
                        bool intersects = IntersectScanline(y, start.rootSyncObject, start.childReason, end.rootSyncObject, end.childReason, ref edgeX[edgeCount]);
                        if (intersects)
                        {
                            // The color at the crossing is interpolated along the edge by y; the
                            // denominator is nonzero because IntersectScanline rejects horizontal
                            // edges.
                            edgeRed[edgeCount] = start.uriLength + (end.uriLength - start.uriLength) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeGreen[edgeCount] = start.timerList + (end.timerList - start.timerList) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeBlue[edgeCount] = start.colorToken + (end.colorToken - start.colorToken) * (y - start.childReason) / (end.childReason - start.childReason);

                            edgeCount++;
                        }
                    }
                    // Rows with any other number of crossings draw nothing.
                    if (edgeCount == 2)
                    {
                        int left, right, leftEdge, rightEdge;
                        // Orders the two crossings so the span runs left to right and records
                        // which edge's colors sit at each end.
                        if (edgeX[0] < edgeX[1])
                        {
                            // The span widens outward to whole pixels: crossings at 3.4 and 8.2
                            // give left 3 and right 9.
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

                        // The span is clipped to the surface, with endX exclusive; left and right
                        // keep their unclipped values so the color steps still match the whole
                        // span.
                        if (startX < 0)
                            startX = 0;
                        if (endX > width)
                            endX = width;

                        // Color change per pixel across the span; red going from 0 to 0.6 with
                        // left 3 and right 9 steps by 0.1.
                        double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                        double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                        double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

                        // The color starts at the clipped startX, so a span cut off at the left
                        // edge keeps the colors it would have had there.
                        double red = edgeRed[leftEdge] + (startX - left) * redStep;
                        double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                        double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;

                        for (int x = startX; x < endX; x++)
                        {
                            // The step is added before each write.
                            red += redStep;
                            green += greenStep;
                            blue += blueStep;

                            // Bytes 2, 1 and 0 take red, green and blue and byte 3 holds alpha, so
                            // on little-endian hardware the int reads as alpha, red, green, blue;
                            // a component of 0.5 rounds to 128.
                            pixel[2] = ((byte)(red * 255.0 + 0.5));
                            pixel[1] = ((byte)(green * 255.0 + 0.5));
                            pixel[0] = ((byte)(blue * 255.0 + 0.5));

                            // Column x starts at byte x * 4 of the int row.
                            Buffer.BlockCopy(pixel, 0, rows[y], x * 4, 4);
                        }
                    }
                }
            }

            /// <summary>
            /// Byte-row version of the triangle fill; the geometry and color stepping are the same,
            /// and only the pixel byte order is red, green, blue, alpha.
            /// </summary>
            private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, StoreAttribute[] vertices)
            {
                double minY = vertices[0].childReason;
                double maxY = vertices[0].childReason;
                for (int index = 1; index < 3; index++)
                {
                    if (minY > vertices[index].childReason)
                        minY = vertices[index].childReason;
                    if (maxY < vertices[index].childReason)
                        maxY = vertices[index].childReason;
                }
                // Flat triangles draw nothing.
                if (minY == maxY)
                    return;

                int firstRow = (int)Math.Floor(minY);
                int lastRow = (int)Math.Ceiling(maxY);
                if (firstRow < 0)
                    firstRow = 0;

                int width = surface.Width;
                int height = surface.Height;

                // Alpha is set once; only the three color bytes change from pixel to pixel.
                byte[] pixel = new byte[4];
                pixel[3] = (byte)alpha;

                if (lastRow >= height)
                    lastRow = height - 1;

                double[] edgeX = new double[3];
                double[] edgeRed = new double[3];
                double[] edgeGreen = new double[3];
                double[] edgeBlue = new double[3];

                byte[][] rows = surface.Bitmap;

                for (int y = firstRow; y <= lastRow; y++)
                {
                    int edgeCount = 0;
                    for (int edge = 0; edge < 3; edge++)
                    {
                        StoreAttribute start = vertices[edge];
                        StoreAttribute end = vertices[(edge + 1) % 3];
                        // Records this edge's crossing with row y, if there is one.
                        bool intersects = IntersectScanline(y, start.rootSyncObject, start.childReason, end.rootSyncObject, end.childReason, ref edgeX[edgeCount]);
                        if (intersects)
                        {
                            edgeRed[edgeCount] = start.uriLength + (end.uriLength - start.uriLength) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeGreen[edgeCount] = start.timerList + (end.timerList - start.timerList) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeBlue[edgeCount] = start.colorToken + (end.colorToken - start.colorToken) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeCount++;
                        }
                    }
                    // Only a row crossing exactly two edges has a span to fill.
                    if (edgeCount == 2)
                    {
                        int left, right, leftEdge, rightEdge;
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
                            startX = 0;
                        if (endX > width)
                            endX = width;

                        // The steps use the unclipped span width, so clipping does not stretch the
                        // colors.
                        double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                        double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                        double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

                        double red = edgeRed[leftEdge] + (startX - left) * redStep;
                        double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                        double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;

                        for (int x = startX; x < endX; x++)
                        {
                            red += redStep;
                            green += greenStep;
                            blue += blueStep;

                            // Red, green and blue take bytes 0 to 2 of the pixel; a component of
                            // 1.0 becomes 255.
                            pixel[0] = ((byte)(red * 255.0 + 0.5));
                            pixel[1] = ((byte)(green * 255.0 + 0.5));
                            pixel[2] = ((byte)(blue * 255.0 + 0.5));

                            // The pixel's four bytes land at byte x * 4 of the row.
                            Buffer.BlockCopy(pixel, 0, rows[y], x * 4, 4);
                        }
                    }
                }
            }

            /// <summary>
            /// Whole-surface form of the per-point shading fill. The surface is tried first as an
            /// int surface and then as a byte surface, each holding width * height pixels in one
            /// flat array, and a surface of neither kind gets nothing drawn.
            /// </summary>
            internal static void FreeBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix
            transform, int alpha, int conversionMode)
            {
                PdfMatrix matrix = GetDeviceToShadingMatrix(shading, transform);

                if (matrix == null)
                    return;

                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

                if (domain.Length < 4)
                    return;

                double xMin = domain.GetElementAsNumber(0);
                double xMax = domain.GetElementAsNumber(1);
                double yMin = domain.GetElementAsNumber(2);
                double yMax = domain.GetElementAsNumber(3);

                int width = surface.Width;
                int height = surface.Height;

                double[] point = new double[2];
                double[] components;

                byte[] rgb = new byte[4];
                rgb[3] = ((byte)alpha);

                var intSurface = surface as PdfIntRenderingSurface;
                if (intSurface != null)
                {
                    int[] pixels = intSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double px = x;
                            double py = y;
                            matrix.TransformPoint(ref px, ref py);
                            if (px < xMin || px > xMax || py < yMin || py > yMax)
                                continue;

                            point[0] = px;
                            point[1] = py;

                            components = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

                            // The flat int array is indexed row by row: pixel (x, y) is entry y *
                            // width + x, so (5, 2) on a 100-wide surface is entry 205.
                            pixels[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                    // Returning here keeps the byte branch from also running.
                    return;
                }
                // Reached only when the surface is not an int surface.
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] bytes = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double px = x;
                            double py = y;
                            matrix.TransformPoint(ref px, ref py);
                            if (px < xMin || px > xMax || py < yMin || py > yMax)
                                continue;

                            point[0] = px;
                            point[1] = py;

                            components = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

                            // Pixel (x, y) starts at byte (y * width + x) * 4; (5, 2) on a
                            // 100-wide surface starts at byte 820.
                            Buffer.BlockCopy(rgb, 0, bytes, (y * width + x) * 4, 4);
                        }
                    }
                }
            }

            /// <summary>
            /// Line gradient for a whole PdfRenderingSurface. The surface type decides the table's
            /// byte order, and table entries are copied into the single flat bitmap at byte offset
            /// (y * width + x) * 4. If the surface is neither an int nor a byte surface, nothing is
            /// drawn.
            /// </summary>
            internal static void CheckDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix
            transform, int alpha, int conversionMode)
            {
                PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

                if (coords == null || coords.Length < 4)
                    return;

                double x0 = coords.GetElementAsNumber(0);
                double y0 = coords.GetElementAsNumber(1);
                double x1 = coords.GetElementAsNumber(2);
                double y1 = coords.GetElementAsNumber(3);

                double t0 = 0.0f;
                double t1 = 1.0f;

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

                double dx = x1 - x0;
                double dy = y1 - y0;
                double lengthSquared = (dx * dx + dy * dy);

                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                // Typed as Array so Buffer.BlockCopy can write to either the int or the byte
                // bitmap through one path.
                Array bitmap = null;

                // Zero until the surface type is known; the layout is chosen below.
                int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

                var intSurface = surface as PdfIntRenderingSurface;
                if (intSurface != null)
                {
                    bitmap = intSurface.Bitmap;
                    // Int surfaces get the blue-first layout, so an entry reads as one packed
                    // alpha, red, green, blue value.
                    alphaIndex = 3;
                    redIndex = 2;
                    greenIndex = 1;
                    blueIndex = 0;
                }
                else
                {
                    var byteSurface = surface as PdfByteRenderingSurface;
                    if (byteSurface != null)
                    {
                        // Byte surfaces get red, green, blue, alpha.
                        redIndex = 0;
                        greenIndex = 1;
                        blueIndex = 2;
                        alphaIndex = 3;
                        bitmap = byteSurface.Bitmap;
                    }
                }

                // Null when the surface was neither kind, and then the whole fill is skipped.
                if (bitmap != null)
                {
                    double[] input = new double[1];
                    double[] components;

                    byte[] colorTable = new byte[VectorConverter.ColorTableSize * 4];
                    byte[] rgb = new byte[3];
                    for (int index = 0; index < VectorConverter.ColorTableSize; index++)
                    {
                        // The same sampling of Domain as in the strip versions.
                        input[0] = (((double)index) / 256) * (t1 - t0) + t0;
                        components = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                        colorTable[index * 4 + alphaIndex] = ((byte)alpha);
                        colorTable[index * 4 + redIndex] = rgb[0];
                        colorTable[index * 4 + greenIndex] = rgb[1];
                        colorTable[index * 4 + blueIndex] = rgb[2];
                    }

                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double px = x;
                            double py = y;
                            inverse.TransformPoint(ref px, ref py);

                            // Projection onto the gradient line, 0 at the start point and 1 at the
                            // end.
                            double t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
                            int tableIndex = (int)(t * 255);
                            if (tableIndex < 0)
                            {
                                if (!shading.Extend[0])
                                    continue;
                                tableIndex = 0;
                            }
                            else if (tableIndex >= VectorConverter.ColorTableSize)
                            {
                                if (!shading.Extend[1])
                                    continue;
                                tableIndex = 255;
                            }

                            // BlockCopy counts bytes for both array types, so one offset formula
                            // serves both bitmaps.
                            Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }

            /// <summary>
            /// Circle gradient for a whole PdfRenderingSurface; the equation, root choice and skip
            /// rules are those of the strip versions, and the bitmap and byte order come from the
            /// surface type.
            /// </summary>
            internal static void DisconnectAssistant(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

                if (coords == null || coords.Length < 6)
                    return;

                double x0 = coords.GetElementAsNumber(0);
                double y0 = coords.GetElementAsNumber(1);
                double r0 = coords.GetElementAsNumber(2);
                double x1 = coords.GetElementAsNumber(3);
                double y1 = coords.GetElementAsNumber(4);
                double r1 = coords.GetElementAsNumber(5);

                double t0 = 0.0f;
                double t1 = 1.0f;

                PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
                if (domain != null)
                {
                    if (domain.Length > 1)
                    {
                        t0 = domain.GetElementAsNumber(0);
                        t1 = domain.GetElementAsNumber(1);
                    }
                }

                // Fixed for the call; a zero value makes the per-pixel equation linear.
                double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

                int width = surface.Width;
                int height = surface.Height;

                PdfMatrix inverse = new PdfMatrix(transform);
                inverse.Invert();

                // Decides once, from Coords alone, whether the smaller root is preferred.
                bool endInsideStart = false;
                if (r0 > r1)
                {
                    int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                    if (centerDistance < r0 - r1)
                        endInsideStart = true;
                }

                // Stays null if the surface is of neither kind, and then nothing is drawn.
                Array bitmap = null;

                int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

                var intSurface = surface as PdfIntRenderingSurface;
                if (intSurface != null)
                {
                    bitmap = intSurface.Bitmap;
                    alphaIndex = 3;
                    redIndex = 2;
                    greenIndex = 1;
                    blueIndex = 0;
                }
                else
                {
                    var byteSurface = surface as PdfByteRenderingSurface;
                    if (byteSurface != null)
                    {
                        redIndex = 0;
                        greenIndex = 1;
                        blueIndex = 2;
                        alphaIndex = 3;
                        bitmap = byteSurface.Bitmap;
                    }
                }

                if (bitmap != null)
                {
                    double[] input = new double[1];
                    double[] components;

                    byte[] colorTable = new byte[VectorConverter.ColorTableSize * 4];
                    byte[] rgb = new byte[3];
                    for (int index = 0; index < VectorConverter.ColorTableSize; index++)
                    {
                        input[0] = (((double)index) / 256) * (t1 - t0) + t0;
                        components = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                        colorTable[index * 4 + alphaIndex] = ((byte)alpha);
                        colorTable[index * 4 + redIndex] = rgb[0];
                        colorTable[index * 4 + greenIndex] = rgb[1];
                        colorTable[index * 4 + blueIndex] = rgb[2];
                    }
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double px = x;
                            double py = y;
                            inverse.TransformPoint(ref px, ref py);

                            // Pixel-dependent terms of A t^2 + B t + C = 0.
                            double coefficientB = -2.0f * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                            double coefficientC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                            double t;
                            if (coefficientA == 0)
                                t = -coefficientC / coefficientB;
                            else
                            {
                                // A negative value means no circle of the gradient passes through
                                // the pixel.
                                double discriminant = coefficientB * coefficientB - 4.0f * coefficientA * coefficientC;
                                if (discriminant < 0.0f)
                                    continue;
                                double root = Math.Sqrt(discriminant);
                                double tMin, tMax;
                                if (coefficientA > 0.0f)
                                {
                                    tMin = (-coefficientB - root) / (2.0f * coefficientA);
                                    tMax = (-coefficientB + root) / (2.0f * coefficientA);
                                }
                                else
                                {
                                    tMax = (-coefficientB - root) / (2.0f * coefficientA);
                                    tMin = (-coefficientB + root) / (2.0f * coefficientA);
                                }
                                // Root choice follows the same rule as the strip versions, based
                                // on endInsideStart and the Extend flags.
                                if (endInsideStart)
                                {
                                    if (tMin >= 0.0f || shading.Extend[0])
                                        t = tMin;
                                    else
                                        t = tMax;
                                }
                                else
                                {
                                    if (tMax <= 1.0f || shading.Extend[1])
                                        t = tMax;
                                    else
                                        t = tMin;
                                }
                                // Roots that imply a negative radius leave the pixel unpainted.
                                if (r0 + t * (r1 - r0) < 0.0f)
                                    continue;
                            }

                            // Entries below 0 or above 255 are clamped only when the matching
                            // Extend flag is set.
                            int tableIndex = (int)(t * 255.0f);
                            if (tableIndex < 0)
                            {
                                if (!shading.Extend[0])
                                    continue;
                                tableIndex = 0;
                            }
                            if (tableIndex >= VectorConverter.ColorTableSize)
                            {
                                if (!shading.Extend[1])
                                    continue;
                                tableIndex = 255;
                            }

                            // The same byte offset serves int and byte bitmaps.
                            Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }

            /// <summary>
            /// Triangle mesh reader for a whole surface; triangles are formed from the edge flags
            /// as in the strip versions and passed to the PdfRenderingSurface fill.
            /// </summary>
            internal static void CheckComponent(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                ViewScope reader = new ViewScope();
                if (!reader.ClearMenuItem(shading))
                    return;

                StoreAttribute[] triangle = new StoreAttribute[]
                {
                new StoreAttribute(), new StoreAttribute(),
                new StoreAttribute()
                };

                while (!reader.CloseEditor)
                {
                    StoreAttribute vertex = new StoreAttribute();
                    // The returned flag decides whether this vertex starts a triangle or extends
                    // the previous one.
                    int flag = reader.ListServer(vertex, transform, conversionMode);
                    if (flag == 0)
                    {
                        triangle[0] = vertex;
                        for (int index = 1; index < 3; index++)
                        {
                            reader.ListServer(triangle[index], transform, conversionMode);
                        }
                    }
                    else
                    {
                        if (flag == 1)
                            triangle[0] = triangle[1];
                        triangle[1] = triangle[2];
                        triangle[2] = vertex;
                    }

                    FillTriangle(surface, alpha, triangle);
                }
            }

            internal static void Replace(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
            {
                // A missing VerticesPerRow reads as 0, which the next check rejects.
                int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
                if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                    return;

                ViewScope reader = new ViewScope();
                if (!reader.ClearMenuItem(shading))
                    return;

                // Two rows of vertices, used in turn as current and next.
                StoreAttribute[] vertices = new StoreAttribute[verticesPerRow * 2];
                for (int index = 0; index < vertices.Length; index++)
                    vertices[index] = new StoreAttribute();

                if (!reader.CloneLine(vertices, 0, verticesPerRow, transform, conversionMode))
                    return;

                int current = 0;
                int currentRow, nextRow;
                while (true)
                {
                    currentRow = current * verticesPerRow;
                    nextRow = (1 - current) * verticesPerRow;

                    if (!reader.CloneLine(vertices, nextRow, verticesPerRow, transform, conversionMode))
                        return;

                    StoreAttribute[] triangle = new StoreAttribute[3];
                    for (int column = 1; column < verticesPerRow; column++)
                    {
                        // First triangle of the cell; the second reuses corners 0 and 1.
                        triangle[0] = vertices[currentRow + column];
                        triangle[1] = vertices[nextRow + column - 1];
                        triangle[2] = vertices[currentRow + column - 1];

                        FillTriangle(surface, alpha, triangle);

                        triangle[2] = vertices[nextRow + column];

                        FillTriangle(surface, alpha, triangle);
                    }

                    current = 1 - current;
                }
            }

            private static void FillTriangle(PdfRenderingSurface surface, int alpha, StoreAttribute[] vertices)
            {
                double minY = vertices[0].childReason;
                double maxY = vertices[0].childReason;
                for (int index = 1; index < 3; index++)
                {
                    if (minY > vertices[index].childReason)
                        minY = vertices[index].childReason;
                    if (maxY < vertices[index].childReason)
                        maxY = vertices[index].childReason;
                }
                // A triangle with no vertical extent draws nothing.
                if (minY == maxY)
                    return;

                // Rows scanned run from the floor of the top y to the ceiling of the bottom y,
                // clamped to the surface.
                int firstRow = (int)Math.Floor(minY);
                int lastRow = (int)Math.Ceiling(maxY);
                if (firstRow < 0)
                    firstRow = 0;

                int width = surface.Width;
                int height = surface.Height;

                byte[] pixel = new byte[4];

                if (lastRow >= height)
                    lastRow = height - 1;

                double[] edgeX = new double[3];
                double[] edgeRed = new double[3];
                double[] edgeGreen = new double[3];
                double[] edgeBlue = new double[3];

                // Typed as Array so one BlockCopy call serves int and byte bitmaps.
                Array bitmap = null;

                int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

                var intSurface = surface as PdfIntRenderingSurface;
                if (intSurface != null)
                {
                    bitmap = intSurface.Bitmap;
                    alphaIndex = 3;
                    redIndex = 2;
                    greenIndex = 1;
                    blueIndex = 0;
                }
                else
                {
                    var byteSurface = surface as PdfByteRenderingSurface;
                    if (byteSurface != null)
                    {
                        redIndex = 0;
                        greenIndex = 1;
                        blueIndex = 2;
                        alphaIndex = 3;
                        bitmap = byteSurface.Bitmap;
                    }
                }

                // Set only after the layout is chosen, since alphaIndex is zero until then.
                pixel[alphaIndex] = (byte)alpha;

                for (int y = firstRow; y <= lastRow; y++)
                {
                    int edgeCount = 0;
                    for (int edge = 0; edge < 3; edge++)
                    {
                        StoreAttribute start = vertices[edge];
                        StoreAttribute end = vertices[(edge + 1) % 3];
                        // Each edge may add one crossing; only rows with exactly two are filled.
                        bool intersects = IntersectScanline(y, start.rootSyncObject, start.childReason, end.rootSyncObject, end.childReason, ref edgeX[edgeCount]);
                        if (intersects)
                        {
                            edgeRed[edgeCount] = start.uriLength + (end.uriLength - start.uriLength) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeGreen[edgeCount] = start.timerList + (end.timerList - start.timerList) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeBlue[edgeCount] = start.colorToken + (end.colorToken - start.colorToken) * (y - start.childReason) / (end.childReason - start.childReason);
                            edgeCount++;
                        }
                    }
                    // A row with other than two crossings has no span.
                    if (edgeCount == 2)
                    {
                        int left, right, leftEdge, rightEdge;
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
                        // startX and endX are clipped below, while left and right stay as computed
                        // for the color steps.
                        int startX = left;
                        int endX = right;

                        if (startX < 0)
                            startX = 0;
                        if (endX > width)
                            endX = width;

                        double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                        double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                        double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

                        double red = edgeRed[leftEdge] + (startX - left) * redStep;
                        double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
                        double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;

                        for (int x = startX; x < endX; x++)
                        {
                            red += redStep;
                            green += greenStep;
                            blue += blueStep;

                            // Color bytes go to the positions chosen for the surface: 2, 1, 0 for
                            // int surfaces and 0, 1, 2 for byte surfaces.
                            pixel[redIndex] = ((byte)(red * 255.0 + 0.5));
                            pixel[greenIndex] = ((byte)(green * 255.0 + 0.5));
                            pixel[blueIndex] = ((byte)(blue * 255.0 + 0.5));

                            // The offset is in bytes for both bitmap types; pixel (x, y) starts at
                            // (y * width + x) * 4.
                            Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }
    }
