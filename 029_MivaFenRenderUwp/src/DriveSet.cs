/*
 * Rasterises PDF shadings (function-based, axial, radial, free-form triangle mesh and lattice
 * mesh) into the pixel bitmap of a rendering surface. Each entry point takes the shading, the
 * surface, the user-to-device matrix, an alpha byte and a colour-conversion mode. Every kind has
 * three overloads: strip surfaces of ints or of bytes, whose Bitmap is jagged with one array per
 * row, and a general PdfRenderingSurface whose flat Bitmap is found by testing for the int or byte
 * subclass. The smooth kinds map each device pixel back through an inverted matrix and take its
 * colour from the shading, mostly through a 256-entry table built once per call. The mesh kinds
 * read vertices from a ResourceCollection and pass each triangle to CloseQueue, which fills it row
 * by row using UnregisterSolution for edge crossings.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Static helpers only; nothing is kept between calls, so every call inverts its matrix and
    /// rebuilds its colour table from scratch.
    /// </summary>
    class DriveSet
    {
        /// <summary>
        /// Number of entries in the colour tables of the axial and radial fillers. Each entry is
        /// four bytes, so the tables are 1024 bytes long. A computed index must fall in 0..255;
        /// anything at or past this value is either clamped to 255 or skipped, depending on
        /// Extend[1].
        /// </summary>
        internal const int uriEnabled = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel into the coordinate space of a
        /// function-based shading, where its Domain is expressed. When the shading has no Matrix
        /// array, a default-constructed PdfMatrix stands in for it.
        /// </summary>
        private static PdfMatrix NavigateDockingPane(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The Matrix entry is read as six numbers in the order a, b, c, d, e, f. A missing
            // entry, or one that is not an array, leaves the default matrix in place.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }


            // Inverting the device matrix carries a pixel back into user space. Inverting the
            // shading matrix then carries it from user space into shading space, and Multiply
            // joins the two inverses into the single matrix returned.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();

            inverse.Multiply(inverseShading, true);
            return inverse;
        }

        /// <summary>
        /// Finds where the horizontal line y = scanLine crosses the edge from (startX, startY) to
        /// (endX, endY), writing the x into intersectionX. It returns false, and leaves
        /// intersectionX unchanged, when the line misses the edge. CloseQueue calls it for all
        /// three edges of a triangle on every row.
        /// </summary>
        private static bool UnregisterSolution(int scanLine, double startX, double startY,
            double endX, double endY, ref double intersectionX)
        {
            // A horizontal edge is rejected outright. Its slope division would be by zero, and its
            // end points are already reached through the two edges that meet it.
            if (startY == endY)
                return false;

            // The y range is half-open: the lower end is included and the upper end excluded,
            // whichever way the edge runs. Where two edges meet at a vertex, only one of them
            // counts it, so a row passing through a side vertex still yields exactly two
            // crossings.
            if (startY < endY)
            {
                if (scanLine < startY || scanLine >= endY)
                    return false;
            }
            else
            {
                if (scanLine < endY || scanLine >= startY)
                    return false;
            }

            // Linear interpolation along the edge. For start (0, 0), end (10, 10) and scanLine 4,
            // the result is 0 + 10 * 4 / 10 = 4. For scanLine 10, the upper-end rule has already
            // returned false.
            intersectionX = startX +
                    (endX - startX) * (scanLine - startY) / (endY - startY);

            return true;
        }

        /// <summary>
        /// Fills a function-based shading into an int strip surface. The shading function takes two
        /// inputs, so the colour cannot be tabulated the way the axial and radial fillers do it.
        /// CalculateColor and ConvertToRgb therefore run for every pixel inside the domain.
        /// </summary>
        internal static void ClosePane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
            int alpha, int conversionMode)
        {
            var pdfMatrix = NavigateDockingPane(shading, matrix);
            if (pdfMatrix == null)
                return;
            // With no Domain entry, the default 0, 1, 0, 1 gives the unit square in shading space.
            // A Domain with fewer than four numbers leaves the surface untouched.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            // The four Domain numbers are xMin, xMax, yMin and yMax, in that order.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];


            // The fourth byte is set to alpha once, ahead of the loop. It is not used in this int
            // variant's packing, which takes alpha from the argument directly.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Pixels are addressed by their integer row and column, not by their centres.
                    // The transformed point is in shading space.
                    double point_x = j;
                    double point_y = i;
                    pdfMatrix.TransformPoint(ref point_x, ref point_y);
                    // Points outside the domain rectangle are skipped, so the pixel keeps whatever
                    // the surface already held. The four bounds are tested across two statements,
                    // but any single failure skips the pixel.
                    if (point_x < xMin || point_x > xMax || point_y < yMin)
                        continue;
                    if (point_y > yMax)
                        continue;

                    // The same two-element array is reused for every pixel to avoid allocating one
                    // per pixel.
                    point[0] = point_x;
                    point[1] = point_y;
                    var components = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                    // Packs the pixel as alpha, red, green, blue from high byte to low. For alpha
                    // 255 and RGB (255, 128, 0), the int's bit pattern is 0xFFFF8000.
                    bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }
        /// <summary>
        /// Byte-surface twin of the ClosePane above. Lookup and domain test are identical; only the
        /// pixel write differs, copying four bytes per pixel into the row array.
        /// </summary>
        internal static void ClosePane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
             int alpha, int conversionMode)
        {
            var pdfMatrix = NavigateDockingPane(shading, matrix);
            if (pdfMatrix == null)
                return;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];


            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double point_x = j;
                    double point_y = i;
                    pdfMatrix.TransformPoint(ref point_x, ref point_y);
                    if (point_x < xMin || point_x > xMax || point_y < yMin)
                        continue;
                    if (point_y > yMax)
                        continue;

                    point[0] = point_x;
                    point[1] = point_y;
                    var components = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                    // Copies the four bytes R, G, B, A into the row, starting at byte offset j *
                    // 4. A row of a byte strip surface therefore holds width * 4 bytes.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an axial shading into an int strip surface. Each pixel is projected onto the axis
        /// from (x0, y0) to (x1, y1), the projection is scaled to 0..255, and the colour is copied
        /// from a precomputed table. Extend decides what happens before the start and past the end
        /// of the axis.
        /// </summary>
        internal static void SaveFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
             int alpha, int conversionMode)
        {
            // Coords must hold at least four numbers (x0, y0, x1, y1); otherwise nothing is drawn.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            // t0 and t1 default to 0 and 1. A Domain array replaces them only when it holds at
            // least two numbers.
            double t0 = 0.0;
            double t1 = 1.0;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            // The axis vector and its squared length are used to normalise the projection, so that
            // the start point maps to 0 and the end point maps to 1.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            // The inverted device matrix maps each device pixel back into the shading's user
            // space, where Coords are expressed.
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);
            pdfMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            // Byte slots within each 4-byte table entry: blue, green, red, alpha. Copied into an
            // int row on a little-endian machine, these bytes read back as an int with alpha in
            // the top byte and blue in the lowest, the same layout ClosePane packs by hand.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];

            // One entry per table index, so 256 * 4 = 1024 bytes.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Colours are evaluated once per call for 256 evenly spaced parameter values, so the
            // per-pixel work is only a projection and a copy.
            for (int i = 0; i < uriEnabled; i++)
            {
                // Entry i samples t0 + (t1 - t0) * i / 256. With the default domain, entry 128
                // samples 0.5 and the last entry samples 255 / 256, just short of t1.
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                double[] components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double px = k;
                    double py = j;
                    pdfMatrix.TransformPoint(ref px, ref py);
                    // Scalar projection onto the axis, scaled to the table. With the axis from (0,
                    // 0) to (100, 0) and a pixel mapping to (50, 10): the dot product is 5000,
                    // divided by 10000 that gives 0.5, times 255 that gives 127.5, and the cast
                    // truncates to index 127. Truncation is toward zero, so a projection between
                    // -1/255 and 0 also yields index 0.
                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                    // Before the axis start, the pixel takes entry 0 only if Extend[0] is set.
                    // Otherwise it is skipped and the surface keeps its old content. Past the end,
                    // Extend[1] likewise decides between entry 255 and skipping.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= uriEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Copies one 4-byte table entry into the int row. The destination offset is
                    // counted in bytes, so column k starts at byte k * 4.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the axial filler above. Projection, table sampling and Extend
        /// handling are identical; the table entries are laid out R, G, B, A to match the byte
        /// rows.
        /// </summary>
        internal static void SaveFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);
            pdfMatrix.Invert();
            // Byte slots for byte surfaces: red first and alpha last, the reverse of the int
            // layout for the colour bytes.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < uriEnabled; i++)
            {
                // Samples the same parameter values as the int variant, so both surface kinds show
                // identical gradients.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double px = k;
                    double py = j;
                    pdfMatrix.TransformPoint(ref px, ref py);
                    // Same projection and scaling as the int variant: 0 at (x0, y0), 255 at (x1,
                    // y1).
                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= uriEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Column k occupies bytes k * 4 to k * 4 + 3 of row j.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial shading into an int strip surface. The shading is a family of circles
        /// whose centre and radius move linearly from (x0, y0, r0) at t = 0 to (x1, y1, r1) at t =
        /// 1. For each pixel, the code solves for the t whose circle passes through it, then looks
        /// that t up in a 256-entry colour table.
        /// </summary>
        internal static void NavigateEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix matrix, int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply six numbers: x0, y0, r0, x1, y1, r1. With fewer, nothing is
            // drawn.
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0.0;
            double t1 = 1.0;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // The point p lies on circle t when |p - c0 - t(c1 - c0)|^2 = (r0 + t(r1 - r0))^2.
            // Expanding this gives A t^2 + B t + C = 0. A depends only on the circles: squared
            // centre distance minus squared radius difference. It is therefore computed once here,
            // outside the pixel loop.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);
            pdfMatrix.Invert();
            bool endInsideStart = false;
            // True when the end circle lies wholly inside a larger start circle. In that case the
            // smaller root is preferred below, instead of the larger one.
            if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endInsideStart = true;
            }
            // Byte slots of an int-surface table entry: blue, green, red, alpha, as in the axial
            // int filler.
            int redIndex = 2;
            int greenIndex = 1;

            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Same 256-entry sampling of the Domain as the axial filler: entry i holds the colour
            // at t0 + (t1 - t0) * i / 256.
            for (int i = 0; i < uriEnabled; i++)
            {
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                double[] components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double px = k;
                    double py = j;
                    pdfMatrix.TransformPoint(ref px, ref py);
                    // The per-pixel coefficients B and C of the quadratic, built from the pixel's
                    // offset from the start centre.
                    double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    // When A is zero, the equation is linear and t = -C / B. For circles (0, 0, 0)
                    // and (10, 0, 10), A = 100 - 100 = 0. A pixel at (5, 0) then gives B = -100
                    // and C = 25, so t = 0.25. This branch skips the negative-radius test applied
                    // to the quadratic roots.
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so it is left unchanged.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        // Dividing by a negative 2A reverses the order of the two roots. The
                        // formulas are swapped in that case so that tLow always holds the smaller
                        // root.
                        if (quadA > 0.0)
                        {
                            tLow = (0.0 - quadB - root) / (2.0 * quadA);
                            tHigh = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (0.0 - quadB - root) / (2.0 * quadA);
                            tLow = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        // When the end circle is nested in the start circle, the smaller root is
                        // taken if it is non-negative or Extend[0] allows values before the start;
                        // otherwise the larger root is used. In all other cases the larger root
                        // wins when it is at most 1 or Extend[1] allows values past the end.
                        // Larger t draws later circles on top.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        // A root whose interpolated radius is negative does not describe a real
                        // circle, so the pixel is skipped.
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // Concentric example: circles (0, 0, 0) and (0, 0, 10), pixel at (5, 0). Here
                    // A = -100, B = 0 and C = 25, so the discriminant is 10000 and its root is
                    // 100. The roots are tHigh = 0.5 and tLow = -0.5. The larger root is chosen,
                    // giving radius 5 and index (int)(127.5) = 127.
                    int index = (int)(t * 255.0);
                    // Out-of-range t follows the same Extend rules as the axial filler: clamp to
                    // the end entry if extended, otherwise skip the pixel.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }

                    if (index >= uriEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Copies the chosen 4-byte table entry into the int row at byte offset k * 4.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the radial filler above. Root solving and selection are identical;
        /// only the table byte order (R, G, B, A) and the row type differ.
        /// </summary>
        internal static void NavigateEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
            int alpha, int conversionMode)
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
            double t0 = 0.0;
            double t1 = 1.0;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Same circle-only coefficient A as in the int variant; zero here sends every pixel
            // through the linear branch.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);
            pdfMatrix.Invert();
            bool endInsideStart = false;
            if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endInsideStart = true;
            }
            // Byte slots for byte-surface rows: red, green, blue, then alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < uriEnabled; i++)
            {
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                double[] components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double px = k;
                    double py = j;
                    pdfMatrix.TransformPoint(ref px, ref py);
                    // Per-pixel coefficients of the same quadratic as in the int variant.
                    double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        // Root ordering is kept so that tLow is never above tHigh, whatever the
                        // sign of A.
                        if (quadA > 0.0)
                        {
                            tLow = (0.0 - quadB - root) / (2.0 * quadA);
                            tHigh = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (0.0 - quadB - root) / (2.0 * quadA);
                            tLow = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        // Root choice mirrors the int variant: nested circles favour the smaller
                        // root, all others the larger.
                        if (endInsideStart)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // Truncation maps t = 1 to index 255, and any t from 1 + 1/255 upward to index
                    // 256 or more.
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= uriEnabled)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Row j of a byte strip surface receives the entry at byte offset k * 4.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh into an int strip surface. Vertices are read one at a
        /// time from a ResourceCollection, and each vertex read by the loop yields one triangle,
        /// which CloseQueue shades by interpolating vertex colours.
        /// </summary>
        internal static void TestConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
            int alpha, int conversionMode)
        {
            ResourceCollection resourceCollection = new ResourceCollection();
            // DeleteIcon must succeed for this shading before any vertex is read; when it returns
            // false, nothing is drawn.
            if (!resourceCollection.DeleteIcon(shading))
                return;

            // The three slots always refer to distinct objects. Shifting keeps them distinct
            // because each loop pass allocates a fresh vertex, and refilling slots 1 and 2 in
            // place therefore never alters slot 0.
            EmulatorProvider[] triangle = new EmulatorProvider[3]
            {
                new EmulatorProvider(),
                new EmulatorProvider(),
                new EmulatorProvider()
            };
            // Reading continues until FindVector reports true; there is no other exit from the
            // loop.
            while (!resourceCollection.FindVector)
            {
                EmulatorProvider vertex = new EmulatorProvider();
                // ClearPage fills the given vertex and returns its edge flag. Flag 0 starts a new
                // triangle, and any other flag continues from the previous one.
                int edgeFlag = resourceCollection.ClearPage(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    // A new triangle needs two more vertices, read straight into slots 1 and 2;
                    // the flags ClearPage returns for them are ignored.
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        resourceCollection.ClearPage(triangle[i], matrix, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two vertices (b, c) and adds the new one, giving (b,
                    // c, new). Any other non-zero flag keeps the first and last (a, c), giving (a,
                    // c, new).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Called once per pass, so a strip of n flag-1 or flag-2 vertices after a starting
                // triangle produces n + 1 triangles in total.
                CloseQueue(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-surface twin of the triangle-mesh reader above; only the CloseQueue overload it
        /// ends in differs.
        /// </summary>
        internal static void TestConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, 
            int alpha, int conversionMode)
        {
            ResourceCollection resourceCollection = new ResourceCollection();
            if (!resourceCollection.DeleteIcon(shading))
                return;

            EmulatorProvider[] triangle = new EmulatorProvider[3]
            {
                new EmulatorProvider(),
                new EmulatorProvider(),
                new EmulatorProvider()
            };
            while (!resourceCollection.FindVector)
            {
                EmulatorProvider vertex = new EmulatorProvider();
                int edgeFlag = resourceCollection.ClearPage(vertex, matrix, conversionMode);
                // Edge flag 0: the vertex just read opens a fresh triangle and two more are read
                // into the remaining slots.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        resourceCollection.ClearPage(triangle[i], matrix, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 shares the edge between the last two vertices; other flags share the
                    // edge from the first vertex to the last.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                CloseQueue(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Draws a lattice-form mesh into an int strip surface. Vertices arrive in rows of
        /// VerticesPerRow, and each pair of neighbouring rows is cut into two triangles per cell,
        /// each handed to CloseQueue.
        /// </summary>
        internal static void ViewPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
            int alpha, int conversionMode)
        {
            // A lattice needs at least two vertices per row to form any cell; a missing
            // VerticesPerRow reads as 0 and also ends the call.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
                return;

            ResourceCollection resourceCollection = new ResourceCollection();
            if (!resourceCollection.DeleteIcon(shading))
                return;

            // Room for exactly two rows. The newest row always overwrites the older one, so memory
            // stays at 2 * VerticesPerRow vertices however many rows the stream holds.
            EmulatorProvider[] vertices = new EmulatorProvider[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new EmulatorProvider();
            }
            // The first row goes into slots 0 to VerticesPerRow - 1. If even that read fails,
            // nothing is drawn.
            if (!resourceCollection.ChangeStub(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;

            int row = 0;
            while (true)
            {
                // The offsets alternate. With 3 vertices per row, the first pass reads into offset
                // 3 with the previous row at 0; the next pass reads into 0 with the previous row
                // at 3.
                int previousRow = row * verticesPerRow;
                int currentRow = (1 - row) * verticesPerRow;
                // The loop stops at the first row ChangeStub cannot supply, after drawing every
                // complete pair of rows.
                if (!resourceCollection.ChangeStub(vertices, currentRow, verticesPerRow, matrix, conversionMode))
                    break;

                EmulatorProvider[] triangle = new EmulatorProvider[3];
                // Each cell between columns j - 1 and j of the two rows becomes two triangles that
                // share the diagonal from previous[j] to current[j - 1].
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[previousRow + j];
                    triangle[1] = vertices[currentRow + j - 1];
                    triangle[2] = vertices[previousRow + j - 1];
                    // First triangle: previous[j], current[j - 1], previous[j - 1].
                    CloseQueue(surface, alpha, triangle);
                    // Only the third slot changes, giving current[j] for the second triangle.
                    // CloseQueue reads the array before this line runs, so reusing it is fine.
                    triangle[2] = vertices[currentRow + j];
                    CloseQueue(surface, alpha, triangle);
                }
                // The row just read becomes the previous row for the next pass.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Byte-surface twin of the lattice reader above, with the same two-row buffer and triangle
        /// split.
        /// </summary>
        internal static void ViewPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, 
            int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
                return;

            ResourceCollection resourceCollection = new ResourceCollection();
            if (!resourceCollection.DeleteIcon(shading))
                return;

            EmulatorProvider[] vertices = new EmulatorProvider[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new EmulatorProvider();
            }
            if (!resourceCollection.ChangeStub(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;

            int row = 0;
            while (true)
            {
                // Same alternating offsets as the int variant, so the freshly read row never
                // overwrites the row it is paired with.
                int previousRow = row * verticesPerRow;
                int currentRow = (1 - row) * verticesPerRow;
                if (!resourceCollection.ChangeStub(vertices, currentRow, verticesPerRow, matrix, conversionMode))
                    break;

                EmulatorProvider[] triangle = new EmulatorProvider[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[previousRow + j];
                    triangle[1] = vertices[currentRow + j - 1];
                    triangle[2] = vertices[previousRow + j - 1];
                    CloseQueue(surface, alpha, triangle);
                    // Second triangle of the cell, sharing previous[j] and current[j - 1] with the
                    // first.
                    triangle[2] = vertices[currentRow + j];
                    CloseQueue(surface, alpha, triangle);
                }
                row = 1 - row;
            }
        }

        /// <summary>
        /// Shades one triangle into an int strip surface. Each vertex supplies uriEnabled and
        /// keywordsSet as its x and y, and messageSet, nameInitialized and nameEnabled as red,
        /// green and blue. For every pixel row the triangle covers, the two edge crossings are
        /// found, the three colour values are interpolated down the edges, and then linearly across
        /// the span between them.
        /// </summary>
        private static void CloseQueue(PdfStripRenderingSurface<int> surface, int alpha, EmulatorProvider[] triangle)
        {
            // The keywordsSet values serve as the vertical coordinate, so their minimum and
            // maximum bound the rows to fill.
            var minY = triangle[0].keywordsSet;
            var maxY = triangle[0].keywordsSet;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].keywordsSet)
                {
                    minY = triangle[i].keywordsSet;
                }
                if (maxY < triangle[i].keywordsSet)
                {
                    maxY = triangle[i].keywordsSet;
                }
            }
            // A triangle with zero height covers no scan line and is skipped; this also keeps the
            // edge-slope divisions below from using a zero span.
            if (minY == maxY)
                return;

            // Floor and ceiling widen the range to whole rows. It is then clamped to the surface,
            // 0 at the top here and height - 1 at the bottom further down.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            // Up to three crossings are stored per row, but a row is filled only when exactly two
            // were found.
            double[] edgeX = new double[3];

            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte slots of the 4-byte pixel for int rows: blue, green, red, alpha.
            int redIndex = 2;
            int greenIndex = 1;

            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            // Scan lines are the integer row numbers j, matching the integer pixel coordinates the
            // smooth fillers use.
            for (int j = firstRow; j <= lastRow; j++)
            {
                int edgeCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    var start = triangle[k];
                    var end = triangle[(k + 1) % 3];
                    // Edges run from vertex k to vertex (k + 1) mod 3, so the three calls cover
                    // all sides. Each successful call writes its x into the next free crossing
                    // slot.
                    if (!UnregisterSolution(j, start.uriEnabled, start.keywordsSet, end.uriEnabled, end.keywordsSet,
                        ref edgeX[edgeCount]))
                        continue;

                    // Each colour is interpolated along the edge with the same fraction of the
                    // edge's height used for x. Halfway down an edge from red 0 to red 1, the
                    // crossing gets red 0.5.
                    edgeRed[edgeCount] = start.messageSet + (end.messageSet - start.messageSet) * (j - start.keywordsSet) /
                        (end.keywordsSet - start.keywordsSet);
                    edgeGreen[edgeCount] = start.nameInitialized + (end.nameInitialized - start.nameInitialized) *
                        (j - start.keywordsSet) / (end.keywordsSet - start.keywordsSet);
                    edgeBlue[edgeCount] = start.nameEnabled + (end.nameEnabled - start.nameEnabled) * (j - start.keywordsSet) /
                        (end.keywordsSet - start.keywordsSet);
                    edgeCount++;
                }
                // Rows with other than two crossings are skipped. At the triangle's lowest vertex
                // both edges include it and give two; at the highest vertex both exclude it and
                // give none.
                if (edgeCount != 2)
                    continue;

                int startX;
                int endX;
                int left;
                int right;
                // Whichever crossing lies further left becomes the span start. left and right
                // record which slot holds its colour, so colours stay paired with their x.
                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                // The span is clipped to the surface width; the interpolation below still uses the
                // unclipped span so the gradient does not change where it is cut.
                int fromX = startX;
                int toX = endX;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Per-pixel colour step across the unclipped span from startX to endX.
                double stepRed = (edgeRed[right] - edgeRed[left]) / (endX - startX);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (endX - startX);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (endX - startX);
                // When the span starts left of the surface, the start colour is advanced by the
                // number of clipped columns. A span from -4 with red going 0 to 1 over 8 columns
                // starts at 4 * 0.125 = 0.5.
                double red = edgeRed[left] + (fromX - startX) * stepRed;
                double green = edgeGreen[left] + (fromX - startX) * stepGreen;
                double blue = edgeBlue[left] + (fromX - startX) * stepBlue;

                for (int l = fromX; l < toX; l++)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    // Colour values act as fractions of full intensity: multiplying by 255 and
                    // adding 0.5 rounds to the nearest byte, so 0.5 becomes (byte)128.0 = 128.
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // Writes the four pixel bytes into the int row at byte offset l * 4.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface twin of the triangle filler above, with the same edge walk and colour
        /// interpolation; pixels are stored as R, G, B, A.
        /// </summary>
        private static void CloseQueue(PdfStripRenderingSurface<byte> surface, int alpha, EmulatorProvider[] triangle)
        {
            var minY = triangle[0].keywordsSet;
            var maxY = triangle[0].keywordsSet;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].keywordsSet)
                {
                    minY = triangle[i].keywordsSet;
                }
                if (maxY < triangle[i].keywordsSet)
                {
                    maxY = triangle[i].keywordsSet;
                }
            }
            // Zero height means no rows to fill.
            if (minY == maxY)
                return;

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
            // Byte order for byte-surface pixels: red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int j = firstRow; j <= lastRow; j++)
            {
                int edgeCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    var start = triangle[k];
                    var end = triangle[(k + 1) % 3];
                    // Edge crossings use the same half-open rule as the int variant, so a side
                    // vertex is counted once.
                    if (!UnregisterSolution(j, start.uriEnabled, start.keywordsSet, end.uriEnabled, end.keywordsSet,
                        ref edgeX[edgeCount]))
                        continue;

                    edgeRed[edgeCount] = start.messageSet + (end.messageSet - start.messageSet) * (j - start.keywordsSet) /
                        (end.keywordsSet - start.keywordsSet);
                    edgeGreen[edgeCount] = start.nameInitialized + (end.nameInitialized - start.nameInitialized) *
                        (j - start.keywordsSet) / (end.keywordsSet - start.keywordsSet);
                    edgeBlue[edgeCount] = start.nameEnabled + (end.nameEnabled - start.nameEnabled) * (j - start.keywordsSet) /
                        (end.keywordsSet - start.keywordsSet);
                    edgeCount++;
                }
                // Only rows with exactly two crossings form a span.
                if (edgeCount != 2)
                    continue;

                int startX;
                int endX;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int fromX = startX;
                int toX = endX;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Colour steps span the unclipped width so clipping at either surface edge leaves
                // the gradient intact.
                double stepRed = (edgeRed[right] - edgeRed[left]) / (endX - startX);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (endX - startX);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (endX - startX);
                double red = edgeRed[left] + (fromX - startX) * stepRed;
                double green = edgeGreen[left] + (fromX - startX) * stepGreen;
                double blue = edgeBlue[left] + (fromX - startX) * stepBlue;

                for (int l = fromX; l < toX; l++)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // Row j receives bytes l * 4 to l * 4 + 3.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based shading for a general surface. The surface is tested for the int or byte
        /// subclass and its flat Bitmap is addressed row-major with stride width. Any other surface
        /// type is left untouched.
        /// </summary>
        internal static void ClosePane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
            int alpha, int conversionMode)
        {
            var pdfMatrix = NavigateDockingPane(shading, matrix);
            if (pdfMatrix == null)
                return;
            // Default domain is the unit square; fewer than four Domain numbers draws nothing.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];


            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // The two branches differ only in the bitmap element type and in how a pixel is
            // written.
            if (surface is PdfIntRenderingSurface)
            {
                var bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double point_x = j;
                        double point_y = i;
                        pdfMatrix.TransformPoint(ref point_x, ref point_y);
                        if (point_x < xMin || point_x > xMax || point_y < yMin)
                            continue;
                        if (point_y > yMax)
                            continue;

                        point[0] = point_x;
                        point[1] = point_y;
                        var components = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                        // Flat index row * width + column: with width 100, row 2, column 3 is
                        // element 203. The pixel is packed as alpha, red, green, blue from high
                        // byte to low.
                        bitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                var bitmap = (surface as PdfByteRenderingSurface).Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double point_x = j;
                        double point_y = i;
                        pdfMatrix.TransformPoint(ref point_x, ref point_y);
                        if (point_x < xMin || point_x > xMax || point_y < yMin)
                            continue;
                        if (point_y > yMax)
                            continue;

                        point[0] = point_x;
                        point[1] = point_y;
                        var components = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                        // The byte offset is four times the flat pixel index, with bytes R, G, B,
                        // A.
                        System.Buffer.BlockCopy(rgba, 0, bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Axial shading for a general surface: same projection and table as the strip overloads,
        /// but writing into a flat bitmap whose type is picked at run time.
        /// </summary>
        internal static void SaveFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
             int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);
            pdfMatrix.Invert();
            // Held as Array so a single BlockCopy call serves both int[] and byte[] bitmaps;
            // BlockCopy counts offsets in bytes either way.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // An int bitmap gets blue, green, red, alpha byte slots and a byte bitmap gets red,
            // green, blue, alpha, matching the strip overloads.
            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }
            // Surfaces that are neither int nor byte leave bitmap null, and the whole fill is
            // skipped.
            if (bitmap != null)
            {
                double[] input = new double[1];


                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < uriEnabled; i++)
                {
                    input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                    double[] components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double px = k;
                        double py = j;
                        pdfMatrix.TransformPoint(ref px, ref py);
                        // Same scaled projection as the strip overloads: 0 at the axis start, 255
                        // at its end.
                        int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= uriEnabled)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }
                        // Pixel (k, j) starts at byte (j * width + k) * 4 of the flat bitmap.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Radial shading for a general surface, with the same quadratic solve and root choice as
        /// the strip overloads and flat row-major output.
        /// </summary>
        internal static void NavigateEmulator(GraphicShading shading, PdfRenderingSurface surface,
            PdfMatrix matrix, int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0.0;
            double t1 = 1.0;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Circle-only coefficient A; when zero, the linear branch below is taken for every
            // pixel.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);
            pdfMatrix.Invert();
            bool endInsideStart = false;
            // The nested tests mark the end circle as lying wholly inside a larger start circle.
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            // The bitmap kind and byte layout are chosen exactly as in the general axial filler.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }
            if (bitmap != null)
            {
                double[] input = new double[1];


                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < uriEnabled; i++)
                {
                    input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                    double[] components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double px = k;
                        double py = j;
                        pdfMatrix.TransformPoint(ref px, ref py);
                        // Per-pixel B and C of the circle equation, from the pixel's offset to the
                        // start centre.
                        double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                        double t;
                        if (quadA == 0.0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            // No real root means no circle reaches this pixel, which stays
                            // untouched.
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);

                            double tLow;
                            double tHigh;
                            // Swapping the formulas for negative A keeps tLow below tHigh.
                            if (quadA > 0.0)
                            {
                                tLow = (0.0 - quadB - root) / (2.0 * quadA);
                                tHigh = (0.0 - quadB + root) / (2.0 * quadA);
                            }
                            else
                            {
                                tHigh = (0.0 - quadB - root) / (2.0 * quadA);
                                tLow = (0.0 - quadB + root) / (2.0 * quadA);
                            }
                            // Nested end circle: prefer the smaller root. Otherwise prefer the
                            // larger root when allowed by range or Extend[1].
                            if (endInsideStart)
                            {
                                if (tLow >= 0.0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else if (tHigh <= 1.0 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }
                            // Roots whose circle would have a negative radius are discarded.
                            if (r0 + t * (r1 - r0) < 0.0)
                            {
                                continue;
                            }
                        }
                        // t scales to 0..255 and out-of-range indices follow the Extend flags.
                        int index = (int)(t * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        if (index >= uriEnabled)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }
                        // Writes the table entry at byte offset (j * width + k) * 4 of the flat
                        // bitmap.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Free-form triangle mesh for a general surface, with the same vertex reading and
        /// edge-flag handling as the strip overloads.
        /// </summary>
        internal static void TestConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, 
            int alpha, int conversionMode)
        {
            ResourceCollection resourceCollection = new ResourceCollection();
            if (!resourceCollection.DeleteIcon(shading))
                return;

            EmulatorProvider[] triangle = new EmulatorProvider[3]
            {
                new EmulatorProvider(),
                new EmulatorProvider(),
                new EmulatorProvider()
            };
            while (!resourceCollection.FindVector)
            {
                EmulatorProvider vertex = new EmulatorProvider();
                // Flag 0 opens a new triangle; any other value extends the strip from the previous
                // triangle.
                int edgeFlag = resourceCollection.ClearPage(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        resourceCollection.ClearPage(triangle[i], matrix, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 gives (b, c, new), other non-zero flags give (a, c, new).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                CloseQueue(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-form mesh for a general surface: two alternating row buffers, two triangles per
        /// cell.
        /// </summary>
        internal static void ViewPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, 
            int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
                return;

            ResourceCollection resourceCollection = new ResourceCollection();
            if (!resourceCollection.DeleteIcon(shading))
                return;

            EmulatorProvider[] vertices = new EmulatorProvider[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new EmulatorProvider();
            }
            // The first row fills the lower half of the buffer; without it there is nothing to
            // pair.
            if (!resourceCollection.ChangeStub(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;

            int row = 0;
            while (true)
            {
                int previousRow = row * verticesPerRow;
                int currentRow = (1 - row) * verticesPerRow;
                // Each new row overwrites the older half, then pairs with the other half.
                if (!resourceCollection.ChangeStub(vertices, currentRow, verticesPerRow, matrix, conversionMode))
                    break;

                EmulatorProvider[] triangle = new EmulatorProvider[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[previousRow + j];
                    triangle[1] = vertices[currentRow + j - 1];
                    triangle[2] = vertices[previousRow + j - 1];
                    CloseQueue(surface, alpha, triangle);
                    triangle[2] = vertices[currentRow + j];
                    CloseQueue(surface, alpha, triangle);
                }
                row = 1 - row;
            }
        }

        /// <summary>
        /// Triangle filler for a general surface, with the same scan-line walk as the strip
        /// overloads. The bitmap is chosen by subclass and pixels are written into it row-major at
        /// stride width.
        /// </summary>
        private static void CloseQueue(PdfRenderingSurface surface, int alpha, EmulatorProvider[] triangle)
        {
            var minY = triangle[0].keywordsSet;
            var maxY = triangle[0].keywordsSet;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].keywordsSet)
                {
                    minY = triangle[i].keywordsSet;
                }
                if (maxY < triangle[i].keywordsSet)
                {
                    maxY = triangle[i].keywordsSet;
                }
            }
            // A flat triangle covers no scan line.
            if (minY == maxY)
                return;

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
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // The int bitmap takes blue, green, red, alpha bytes and the byte bitmap red, green,
            // blue, alpha.
            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }
            // Alpha sits in its slot of the reused pixel buffer for the whole triangle; only the
            // colour bytes change per pixel.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int j = firstRow; j <= lastRow; j++)
            {
                int edgeCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    var start = triangle[k];
                    var end = triangle[(k + 1) % 3];
                    if (!UnregisterSolution(j, start.uriEnabled, start.keywordsSet, end.uriEnabled, end.keywordsSet,
                        ref edgeX[edgeCount]))
                        continue;

                    edgeRed[edgeCount] = start.messageSet + (end.messageSet - start.messageSet) * (j - start.keywordsSet) /
                        (end.keywordsSet - start.keywordsSet);
                    edgeGreen[edgeCount] = start.nameInitialized + (end.nameInitialized - start.nameInitialized) *
                        (j - start.keywordsSet) / (end.keywordsSet - start.keywordsSet);
                    edgeBlue[edgeCount] = start.nameEnabled + (end.nameEnabled - start.nameEnabled) * (j - start.keywordsSet) /
                        (end.keywordsSet - start.keywordsSet);
                    edgeCount++;
                }
                // Exactly two crossings are required before a span is filled.
                if (edgeCount != 2)
                    continue;

                int startX;
                int endX;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int fromX = startX;
                int toX = endX;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Colour steps are taken over the unclipped span so clipping does not shift the
                // gradient.
                double stepRed = (edgeRed[right] - edgeRed[left]) / (endX - startX);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (endX - startX);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (endX - startX);
                double red = edgeRed[left] + (fromX - startX) * stepRed;
                double green = edgeGreen[left] + (fromX - startX) * stepGreen;
                double blue = edgeBlue[left] + (fromX - startX) * stepBlue;

                for (int l = fromX; l < toX; l++)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // Pixel (l, j) lands at byte (j * width + l) * 4 of the flat bitmap.
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (j * width + l) * 4, 4);
                }
            }
        }
    }
}
