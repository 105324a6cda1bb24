/*
 * Paints PDF shadings into pixel buffers by mapping device pixels back into shading space.
 * Function-based shadings are evaluated at every pixel. Axial and radial ones first sample the
 * shading into a 256-entry color table over Domain, then index that table by each pixel's gradient
 * parameter t. Triangle meshes, free-form or lattice, are read vertex by vertex from an
 * ActivityTable, and ConnectToolbox fills each triangle, finding row crossings with CloseView and
 * interpolating vertex colors. Each fill has overloads for int-row strips, byte-row strips and
 * flat surfaces, and pixels a fill skips keep their old values.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds only a constant and static methods and keeps no state between calls, so the fills can
    /// be called in any order. Each call builds its own color table and buffers.
    /// </summary>
    internal class ControlInvoker
    {
        /// <summary>
        /// Number of entries in the axial and radial color tables. At four bytes per entry this
        /// fills the 1024-byte tables exactly, and any computed index at or above it counts as past
        /// the end of the gradient.
        /// </summary>
        internal const int activeMessage = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the space the shading's Domain is
        /// given in. It inverts transform and the shading's Matrix entry and combines the two with
        /// Multiply. Without a Matrix array, a default-constructed PdfMatrix stands for the shading
        /// matrix. Invert is applied to a new PdfMatrix built from transform, not to the argument
        /// itself.
        /// </summary>
        private static PdfMatrix HideConnection(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // Matrix holds six numbers, which are passed in their stored order to the six-argument
            // PdfMatrix constructor.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix result = new PdfMatrix(transform);
            // Both matrices are inverted because a shading point reaches the page through its
            // Matrix and then through transform, and the fill has to run that mapping backwards.
            result.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            result.Multiply(inverseShadingMatrix, true);
            return result;
        }

        /// <summary>
        /// Finds where the edge from (startX, startY) to (endX, endY) crosses row scanY and stores
        /// that x in x. It returns false, leaving x untouched, when the row misses the edge. For
        /// example, an edge from (0, 0) to (10, 10) gives x = 5 at row 5 but returns false at row
        /// 10, because the larger-y end is excluded.
        /// </summary>
        private static bool CloseView(int scanY, double startX, double startY, double endX, double endY, ref double x)
        {
            // Horizontal edges have no single crossing x, and they would also make the
            // interpolation below divide by zero.
            if (startY == endY)
            {
                return false;
            }

            // Only the end of smaller y is inclusive, so a row through the middle vertex matches
            // just one of the two edges that meet there.
            if (startY < endY)
            {
                if (scanY < startY || scanY >= endY)
                {
                    return false;
                }
            }
            else
            {
                if (scanY < endY || scanY >= startY)
                {
                    return false;
                }
            }

            // This is plain linear interpolation, and the denominator is nonzero because
            // horizontal edges returned early. For an edge from (2, 0) to (8, 4) at row 2, x = 2 +
            // 6·2/4 = 5.
            x = startX + (endX - startX) * (scanY - startY) / (endY - startY);
            return true;
        }

        /// <summary>
        /// Fills a function-based shading. Each pixel's integer point (column, row) is mapped
        /// through the matrix from HideConnection, and pixels whose mapped point falls outside
        /// Domain are skipped. Every other pixel gets the color the shading computes at the mapped
        /// point, converted to RGB. The shading is evaluated once per pixel, so the cost grows with
        /// the surface area.
        /// </summary>
        internal static void CheckPath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix matrix = HideConnection(shading, transform);

            if (matrix == null)
            {
                return;
            }

            // Without a Domain array the unit square [0 1 0 1] is used. A Domain with fewer than
            // four numbers draws nothing.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            // The loops cover the whole surface, not just the area the shading maps onto, so every
            // pixel is mapped and tested.
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double[] coords = new double[2];
            double[] components;

            // rgba is reused for every pixel. After ConvertToRgb, the code reads bytes 0 to 2 as
            // red, green and blue, and byte 3 carries alpha.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // Strip bitmaps are indexed bitmap[row][column], with one int per pixel in this
            // overload.
            int[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    // TransformPoint changes x and y in place, so after the call they hold the
                    // shading-space point, not the pixel.
                    matrix.TransformPoint(ref x, ref y);

                    // The Domain bounds are inclusive, so a mapped point lying exactly on xMax or
                    // yMax is still drawn.
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    coords[0] = x;
                    coords[1] = y;

                    // coords is reused across pixels, and CalculateColor is given the
                    // shading-space point just mapped.
                    components = shading.CalculateColor(coords);

                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);

                    // Alpha goes in the top byte, followed by red, green and blue. With alpha 255,
                    // red 200, green 100 and blue 50, the value is (255<<24) + 200·65536 + 100·256
                    // + 50, which is negative because alpha 255 sets the sign bit. Each channel is
                    // below 256, so the terms never overlap and + acts as a bitwise or. rgba[3] is
                    // not read here.
                    bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Same pixel walk as the int-row overload above. Only the store differs: the four rgba
        /// bytes are copied as red, green, blue, alpha into the byte row.
        /// </summary>
        internal static void CheckPath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix matrix = HideConnection(shading, transform);

            if (matrix == null)
            {
                return;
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

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double[] coords = new double[2];
            double[] components;

            // In this overload rgba[3] is the alpha byte that gets copied into every painted
            // pixel.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // Each byte row is written four bytes per pixel, from byte 0 up to byte 4·width − 1.
            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    matrix.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    coords[0] = x;
                    coords[1] = y;

                    components = shading.CalculateColor(coords);

                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);

                    // Column c starts at byte 4c of its row, so column 10 covers bytes 40 to 43.
                    Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an axial shading. Each pixel is mapped back through the inverse of transform and
        /// projected onto the line from (startX, startY) to (endX, endY), which gives the parameter
        /// t. The pixel is then painted with the color-table entry for t. Points before the start
        /// or past the end take the first or last entry only when the matching Extend flag is set;
        /// otherwise they are left alone.
        /// </summary>
        internal static void GeneratePane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            // Coords must hold at least four numbers, the start point and then the end point.
            // Without such an array nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null)
            {
                return;
            }

            if (coords.Length < 4)
            {
                return;
            }

            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);

            // Domain defaults to [0 1], and only the first two numbers of a Domain array are read.
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double deltaX = endX - startX;
            double deltaY = endY - startY;

            // Dividing by lengthSquared turns the dot product below directly into t = ((p −
            // start)·delta) / |delta|². This is 0 for points on the line through the start point
            // perpendicular to the axis and 1 on the matching line through the end point.
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;

            // Only transform is inverted here, and Coords are used in the space that transform
            // maps from.
            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            // The table bytes go blue, green, red, alpha. On a little-endian machine, copying them
            // into an int gives alpha in the top byte down to blue in the lowest, the same layout
            // CheckPath packs by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] input = new double[1];
            double[] components;
            // The table holds activeMessage entries of four bytes, each laid out exactly like a
            // pixel, so one BlockCopy moves a whole entry.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            // The shading is evaluated 256 times per call to build the table, instead of once per
            // pixel.
            for (int entry = 0; entry < ControlInvoker.activeMessage; entry++)
            {
                // Entry e samples the shading at domainStart + (domainEnd − domainStart)·e/256.
                // For Domain [0 1], entry 128 samples 0.5 and entry 255 samples about 0.996.
                input[0] = (domainEnd - domainStart) * entry / 256.0 + domainStart;

                components = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    // t is scaled by 255 and truncated toward zero. With start (0, 0) and end
                    // (100, 0), a point mapped to (50, 7) gives t = 5000/10000 = 0.5 and index
                    // 127, while one at (101, 0) gives index 257, past the table. Because
                    // truncation rounds toward zero, a t just below 0, above −1/255, still yields
                    // index 0.
                    int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);

                    // A negative index means the point lies before the start of the axis. It takes
                    // entry 0 only when Extend[0] is set.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= ControlInvoker.activeMessage)
                    {
                        // Past the end of the axis, the last entry, 255, is used only when
                        // Extend[1] is set.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Buffer.BlockCopy counts bytes, not ints, so column * 4 is the byte offset of
                    // the pixel within its int row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same axial fill as the int-row overload above, except that the table is built in red,
        /// green, blue, alpha order because it is copied straight into byte pixels.
        /// </summary>
        internal static void GeneratePane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null)
            {
                return;
            }

            if (coords.Length < 4)
            {
                return;
            }

            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double deltaX = endX - startX;
            double deltaY = endY - startY;

            double lengthSquared = deltaX * deltaX + deltaY * deltaY;

            // As in the int-row overload, only transform is undone, and the shading's Matrix entry
            // plays no part in the axial mapping.
            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // These positions make each table entry match the byte pixel layout, red first and
            // alpha last.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] components;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < ControlInvoker.activeMessage; entry++)
            {
                input[0] = (domainEnd - domainStart) * entry / 256.0 + domainStart;

                components = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= ControlInvoker.activeMessage)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial shading between the start circle (startX, startY, startRadius) and the
        /// end circle (endX, endY, endRadius). For each pixel mapped back through the inverse
        /// transform, it solves for the t whose interpolated circle passes through the point. It
        /// picks one of the two roots using the Extend flags and the circles' placement, then
        /// paints the table entry for t. Points that no circle reaches, and circles with a negative
        /// radius, are left unpainted.
        /// </summary>
        internal static void RemoveFunction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null)
            {
                return;
            }

            // Coords must have six numbers: the start center and radius, then the end center and
            // radius.
            if (coords.Length < 6)
            {
                return;
            }

            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);

            // Domain defaults to [0 1], and only its first two numbers are used to build the
            // table.
            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            // Let d = p − start, delta = end − start and dr = endRadius − startRadius. The point
            // lies on circle t when |d − t·delta|² = (startRadius + t·dr)², which expands to A·t²
            // + B·t + C = 0 with A = |delta|² − dr², B = −2(d·delta + startRadius·dr) and C = |d|²
            // − startRadius². A depends only on the circles, so it is computed once here, while B
            // and C change per pixel.
            double quadraticA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // endInsideStart marks an end circle lying wholly inside the start circle, meaning the
            // center distance is less than startRadius − endRadius. The distance is truncated to
            // an int before the comparison. So start radius 10 and end radius 7.5 with centers 2.9
            // apart counts as inside, since 2 < 2.5.
            bool endInsideStart = false;
            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
                {
                    endInsideStart = true;
                }
            }

            // The int surface uses the same blue, green, red, alpha byte order as the axial int
            // fill.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] components;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            // The table is built once per call, exactly as in the axial fill, so the per-pixel
            // work below is only root solving and one copy.
            for (int entry = 0; entry < ControlInvoker.activeMessage; entry++)
            {
                input[0] = (domainEnd - domainStart) * entry / 256.0 + domainStart;

                components = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    double quadraticB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                    double quadraticC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                    double t;

                    // When A is 0 the equation is linear and t = −C/B. For example, with start (0,
                    // 0) radius 0 and end (10, 0) radius 10, A = 100 − 100 = 0. The point (5, 0)
                    // gives B = −100 and C = 25, so t = 0.25, and the circle centered at (2.5, 0)
                    // with radius 2.5 passes through it.
                    if (quadraticA == 0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel is skipped.
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        // root is the square root of the discriminant and is shared by both roots.
                        double root = Math.Sqrt(discriminant);
                        double lowerRoot, upperRoot;

                        // Dividing by a negative 2A swaps which formula gives the smaller value,
                        // so these branches keep lowerRoot ≤ upperRoot for either sign of A. For
                        // concentric circles at (0, 0) with radii 0 and 100, A = −10000. The point
                        // (50, 0) gives B = 0, C = 2500 and root 10000, so upperRoot = 0.5 and
                        // lowerRoot = −0.5.
                        if (quadraticA > 0)
                        {
                            lowerRoot = (-quadraticB - root) / (2 * quadraticA);
                            upperRoot = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            upperRoot = (-quadraticB - root) / (2 * quadraticA);
                            lowerRoot = (-quadraticB + root) / (2 * quadraticA);
                        }

                        // When the end circle sits inside the start circle, the smaller root is
                        // taken if it is not before the start or Extend[0] allows it; otherwise
                        // the larger root is taken. In all other cases the larger root is
                        // preferred, and the smaller is used only when the larger lies past the
                        // end and Extend[1] is not set. In the concentric example, upperRoot 0.5 ≤
                        // 1 gives t = 0.5.
                        if (endInsideStart)
                        {
                            if (lowerRoot >= 0 || shading.Extend[0])
                            {
                                t = lowerRoot;
                            }
                            else
                            {
                                t = upperRoot;
                            }
                        }
                        else
                        {
                            if (upperRoot <= 1 || shading.Extend[1])
                            {
                                t = upperRoot;
                            }
                            else
                            {
                                t = lowerRoot;
                            }
                        }

                        // A negative interpolated radius means the chosen root names no real
                        // circle, so the pixel is left as it is. For t = 0.5 above, the radius is
                        // 0 + 0.5·100 = 50, so the pixel passes.
                        if (startRadius + t * (endRadius - startRadius) < 0)
                        {
                            continue;
                        }
                    }

                    // t maps to a table index as in the axial fill, so t = 0.5 gives index 127.
                    int index = (int)(t * 255);

                    // An out-of-range t is clamped to the first or last entry only when the
                    // matching Extend flag is set. Otherwise the pixel keeps its old value.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= ControlInvoker.activeMessage)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same radial fill as the int-row overload above, differing only in the red, green, blue,
        /// alpha table order and the copy into byte rows.
        /// </summary>
        internal static void RemoveFunction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null)
            {
                return;
            }

            if (coords.Length < 6)
            {
                return;
            }

            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            double quadraticA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            bool endInsideStart = false;
            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
                {
                    endInsideStart = true;
                }
            }

            // Red comes first and alpha last, matching the byte pixel layout that the table is
            // copied into.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] components;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < ControlInvoker.activeMessage; entry++)
            {
                input[0] = (domainEnd - domainStart) * entry / 256.0 + domainStart;

                components = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverse.TransformPoint(ref x, ref y);

                    double quadraticB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                    double quadraticC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                    double t;

                    if (quadraticA == 0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double lowerRoot, upperRoot;

                        if (quadraticA > 0)
                        {
                            lowerRoot = (-quadraticB - root) / (2 * quadraticA);
                            upperRoot = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            upperRoot = (-quadraticB - root) / (2 * quadraticA);
                            lowerRoot = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (endInsideStart)
                        {
                            if (lowerRoot >= 0 || shading.Extend[0])
                            {
                                t = lowerRoot;
                            }
                            else
                            {
                                t = upperRoot;
                            }
                        }
                        else
                        {
                            if (upperRoot <= 1 || shading.Extend[1])
                            {
                                t = upperRoot;
                            }
                            else
                            {
                                t = lowerRoot;
                            }
                        }

                        if (startRadius + t * (endRadius - startRadius) < 0)
                        {
                            continue;
                        }
                    }

                    // After clamping, index is at most 255, so the copy below reads no further
                    // than byte 1023 of the table.
                    int index = (int)(t * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= ControlInvoker.activeMessage)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Reads a free-form triangle mesh from the shading through an ActivityTable and fills each
        /// triangle as soon as it is formed, until the reader's PrintOutline turns true. Each
        /// vertex read comes with an edge flag. Flag 0 starts a new triangle from this vertex and
        /// the next two. Flag 1 forms a triangle from the last two vertices and the new one. Any
        /// other flag keeps the first and third vertices of the previous triangle and adds the new
        /// one. If DisableEditor rejects the shading, nothing is drawn.
        /// </summary>
        internal static void FindFunction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var reader = new ActivityTable();
            if (!reader.DisableEditor(shading))
            {
                return;
            }

            // triangle starts with three fresh vertices, so a leading non-zero flag still has
            // objects to shift.
            var triangle = new IconTable[] { new IconTable(), new IconTable(), new IconTable() };

            while (!reader.PrintOutline)
            {
                var vertex = new IconTable();

                int edgeFlag = reader.DisconnectIcon(vertex, transform, renderingIntent);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    // For flag 0, the next two vertices are passed to DisconnectIcon in the
                    // objects already held in triangle[1] and triangle[2]. Their returned flags
                    // are not examined.
                    for (int index = 1; index < 3; index++)
                    {
                        reader.DisconnectIcon(triangle[index], transform, renderingIntent);
                    }
                }
                else
                {
                    // With previous triangle (a, b, c) and new vertex d, flag 1 gives (b, c, d)
                    // and flag 2 gives (a, c, d).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Triangles are filled in the order they are read, so pixels covered by two
                // triangles take the color of the later one.
                ControlInvoker.ConnectToolbox(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Same mesh walk as the int-row overload above, with the triangles filled into byte rows.
        /// </summary>
        internal static void FindFunction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var reader = new ActivityTable();
            if (!reader.DisableEditor(shading))
            {
                return;
            }

            var triangle = new IconTable[] { new IconTable(), new IconTable(), new IconTable() };

            while (!reader.PrintOutline)
            {
                // Each vertex needs a new object because triangle keeps references to earlier
                // ones, and reusing a single object would change vertices still held there.
                var vertex = new IconTable();

                int edgeFlag = reader.DisconnectIcon(vertex, transform, renderingIntent);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.DisconnectIcon(triangle[index], transform, renderingIntent);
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

                ControlInvoker.ConnectToolbox(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Fills a new array of count vertices, of which the first readCount are read from the
        /// reader, doubling capacity as needed instead of allocating count entries at once. For
        /// example, count 3000 grows the array from 1024 to 2048 to 3000. Returns null if the
        /// reader runs out of data.
        /// </summary>
        private static IconTable[] ReadVertices(ActivityTable reader, int count, int readCount, PdfMatrix transform, int renderingIntent)
        {
            // The first allocation is capped at 1024 entries, so a large count does not reserve
            // its full size before any data has been read.
            IconTable[] vertices = new IconTable[Math.Min(count, 1024)];
            int read = 0;

            while (read < count)
            {
                // When the filled part reaches the end of the array, capacity doubles but never
                // grows past count.
                if (read == vertices.Length)
                {
                    // The doubling is done in long so that 2 × length cannot overflow int before
                    // Math.Min caps it at count.
                    Array.Resize(ref vertices, (int)Math.Min((long)count, 2L * vertices.Length));
                }

                int chunk = vertices.Length - read;

                // Only the slots from read onward are new, so earlier vertices keep their objects
                // and their data.
                for (int index = read; index < vertices.Length; index++)
                {
                    vertices[index] = new IconTable();
                }

                // Slots past readCount are created but not read. ExtractOutline uses this to
                // reserve room for a second row. With count 6 and readCount 3, the array is 6 long
                // from the start, all six slots get objects, three are read, and read jumps to 6.
                if (read < readCount && !reader.ListMethod(vertices, read, Math.Min(chunk, readCount - read), transform, renderingIntent))
                {
                    return null;
                }

                // read advances by the whole chunk even when fewer vertices were read, because the
                // unread slots only need to exist for later filling.
                read += chunk;
            }

            return vertices;
        }

        /// <summary>
        /// Fills a lattice-form mesh. Vertices come in rows of VerticesPerRow, and each pair of
        /// neighboring rows forms a strip of quadrilaterals. Each quadrilateral is split into two
        /// triangles that ConnectToolbox fills. Reading stops at the first row ListMethod cannot
        /// supply, so the last complete pair of rows is the last strip drawn.
        /// </summary>
        internal static void ExtractOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            // VerticesPerRow defaults to 0, which is rejected below. The cap at int.MaxValue / 2
            // keeps verticesPerRow * 2 from overflowing when the two-row buffer is sized.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var reader = new ActivityTable();
            if (!reader.DisableEditor(shading))
            {
                return;
            }

            // The first row is read up front into an array that holds two rows. The loop then
            // reads each next row into the half that is not the current row, so the array never
            // grows past two rows.
            IconTable[] vertices = ReadVertices(reader, verticesPerRow * 2, verticesPerRow, transform, renderingIntent);

            if (vertices == null)
            {
                return;
            }

            // currentRow is 0 or 1 and names the half of vertices that holds the older of the two
            // rows.
            int currentRow = 0;

            while (true)
            {
                int previousStart = currentRow * verticesPerRow;

                // nextStart is the other half. With verticesPerRow 3 and currentRow 0, the older
                // row is in slots 0 to 2 and the new row is read into slots 3 to 5.
                int nextStart = (1 - currentRow) * verticesPerRow;

                // This is the loop's only exit: drawing ends when the reader fails to deliver a
                // full row.
                if (!reader.ListMethod(vertices, nextStart, verticesPerRow, transform, renderingIntent))
                {
                    return;
                }

                IconTable[] triangle = new IconTable[3];

                // For column c, the quadrilateral prev[c−1], prev[c], next[c−1], next[c] is split
                // along the diagonal from prev[c] to next[c−1]. With verticesPerRow 3, each pair
                // of rows yields two quadrilaterals and four triangles.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];

                    ControlInvoker.ConnectToolbox(surface, alpha, triangle);

                    // Only the third vertex changes for the second triangle, so the two triangles
                    // share the diagonal edge.
                    triangle[2] = vertices[nextStart + column];

                    ControlInvoker.ConnectToolbox(surface, alpha, triangle);
                }

                // Flipping currentRow makes the row just read the older row, so the next read
                // overwrites the row that is no longer needed.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Same lattice fill as the int-row overload above, with triangles filled into byte rows.
        /// </summary>
        internal static void ExtractOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var reader = new ActivityTable();
            if (!reader.DisableEditor(shading))
            {
                return;
            }

            // The first row fills slots 0 to verticesPerRow − 1, and the second half is allocated
            // empty for the loop's first read.
            IconTable[] vertices = ReadVertices(reader, verticesPerRow * 2, verticesPerRow, transform, renderingIntent);

            if (vertices == null)
            {
                return;
            }

            int currentRow = 0;

            while (true)
            {
                int previousStart = currentRow * verticesPerRow;

                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.ListMethod(vertices, nextStart, verticesPerRow, transform, renderingIntent))
                {
                    return;
                }

                IconTable[] triangle = new IconTable[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];

                    ControlInvoker.ConnectToolbox(surface, alpha, triangle);

                    triangle[2] = vertices[nextStart + column];

                    ControlInvoker.ConnectToolbox(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills one triangle with colors interpolated from its vertices. nextReason serves as y,
        /// activeMessage as x, and activeLock, caption and colorAvailable as red, green and blue,
        /// which are scaled by 255 when written. Each row between the lowest and highest vertex is
        /// cut against the three edges. The color is interpolated along each edge at the two
        /// crossings, and then across the row for the pixels between them.
        /// </summary>
        private static void ConnectToolbox(PdfStripRenderingSurface<int> surface, int alpha, IconTable[] triangle)
        {
            double minY = triangle[0].nextReason;
            double maxY = triangle[0].nextReason;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > triangle[vertex].nextReason)
                {
                    minY = triangle[vertex].nextReason;
                }
                if (maxY < triangle[vertex].nextReason)
                {
                    maxY = triangle[vertex].nextReason;
                }
            }

            // A triangle whose vertices all lie at one height has no area, so nothing is drawn.
            if (minY == maxY)
            {
                return;
            }

            // Rows run from the floor of the lowest y to the ceiling of the highest and are then
            // clipped to the surface. For example, y values 2.3 and 7.6 give rows 2 to 8.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            // Alpha is the same for every pixel, so it is set once and only the color bytes change
            // in the loop.
            pixel[alphaIndex] = (byte)alpha;

            // Rows above the surface were clipped earlier, and rows below it are clipped here so
            // that bitmap[row] stays in range.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    IconTable start = triangle[edge];
                    // Edges are taken in the order 0→1, 1→2 and 2→0, which covers all three sides.
                    IconTable end = triangle[(edge + 1) % 3];

                    // edgeX[crossings] is filled only when the edge meets this row.
                    if (!CloseView(row, start.activeMessage, start.nextReason, end.activeMessage, end.nextReason, ref edgeX[crossings]))
                    {
                        continue;
                    }

                    // Colors along the edge use the same fraction as CloseView's x. The division
                    // is safe because CloseView already rejected edges with equal y. For an edge
                    // from y 0 with red 0 to y 10 with red 1, row 4 gets red 0.4.
                    edgeRed[crossings] = start.activeLock + (end.activeLock - start.activeLock) * (row - start.nextReason) / (end.nextReason - start.nextReason);
                    edgeGreen[crossings] = start.caption + (end.caption - start.caption) * (row - start.nextReason) / (end.nextReason - start.nextReason);
                    edgeBlue[crossings] = start.colorAvailable + (end.colorAvailable - start.colorAvailable) * (row - start.nextReason) / (end.nextReason - start.nextReason);

                    crossings++;
                }

                // Only rows with exactly two crossings form a span. A row through a vertex is
                // counted once, as each edge leaves out its end of larger y.
                if (crossings != 2)
                {
                    continue;
                }

                // first and second record which crossing lies on the left, so the color run goes
                // from the left edge's color to the right edge's.
                int left, right, first, second;
                if (edgeX[0] < edgeX[1])
                {
                    // The span is widened to whole columns, from the floor of the left x to the
                    // ceiling of the right x. Crossings at 10.4 and 19.2 give columns 10 to 19,
                    // since endColumn 20 is exclusive.
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    first = 1;
                    second = 0;
                }

                int startColumn = left;
                int endColumn = right;

                // The span is clipped to columns 0 through width − 1, so the copy stays inside the
                // row.
                if (startColumn < 0)
                {
                    startColumn = 0;
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }

                // Steps divide the color change by the unclipped span width, so clipping does not
                // shift the gradient; the start color is advanced by the columns clipped off on
                // the left. With left −5, right 5 and red going 0 to 1, the step is 0.1 and red
                // starts at 0.5. If left equals right the steps are not finite, but the loop then
                // runs zero times.
                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                double red = edgeRed[first] + (startColumn - left) * redStep;
                double green = edgeGreen[first] + (startColumn - left) * greenStep;
                double blue = edgeBlue[first] + (startColumn - left) * blueStep;

                for (int column = startColumn; column < endColumn; column++)
                {
                    // The step is added before the write, so the first pixel gets the left color
                    // plus one step. With red going 0 to 1 over columns 10 to 20, column 10 is
                    // written with 0.1, which becomes byte 26, and column 19 with 1.0, which
                    // becomes byte 255.
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    // Adding 0.5 before the cast rounds to the nearest byte for values in range.
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    // The offset is in bytes, and four bytes make one int pixel of the row.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same triangle fill as the int-row overload above, with pixels written as red, green,
        /// blue, alpha into byte rows.
        /// </summary>
        private static void ConnectToolbox(PdfStripRenderingSurface<byte> surface, int alpha, IconTable[] triangle)
        {
            double minY = triangle[0].nextReason;
            double maxY = triangle[0].nextReason;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > triangle[vertex].nextReason)
                {
                    minY = triangle[vertex].nextReason;
                }
                if (maxY < triangle[vertex].nextReason)
                {
                    maxY = triangle[vertex].nextReason;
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

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // Red comes first and alpha last, matching the byte rows the pixel is copied into.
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

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    IconTable start = triangle[edge];
                    IconTable end = triangle[(edge + 1) % 3];

                    if (!CloseView(row, start.activeMessage, start.nextReason, end.activeMessage, end.nextReason, ref edgeX[crossings]))
                    {
                        continue;
                    }

                    edgeRed[crossings] = start.activeLock + (end.activeLock - start.activeLock) * (row - start.nextReason) / (end.nextReason - start.nextReason);
                    edgeGreen[crossings] = start.caption + (end.caption - start.caption) * (row - start.nextReason) / (end.nextReason - start.nextReason);
                    edgeBlue[crossings] = start.colorAvailable + (end.colorAvailable - start.colorAvailable) * (row - start.nextReason) / (end.nextReason - start.nextReason);

                    crossings++;
                }

                if (crossings != 2)
                {
                    continue;
                }

                int left, right, first, second;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    first = 1;
                    second = 0;
                }

                int startColumn = left;
                int endColumn = right;

                if (startColumn < 0)
                {
                    startColumn = 0;
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }

                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                double red = edgeRed[first] + (startColumn - left) * redStep;
                double green = edgeGreen[first] + (startColumn - left) * greenStep;
                double blue = edgeBlue[first] + (startColumn - left) * blueStep;

                for (int column = startColumn; column < endColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based fill for a surface whose Bitmap is one flat array. The surface is tested
        /// for the int type first and then the byte type, and any other surface gets nothing drawn.
        /// Both branches take the row stride to be Width, so pixel (column, row) is element
        /// row·width + column of the int array, or starts at byte 4 times that in the byte array.
        /// </summary>
        internal static void CheckPath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix matrix = HideConnection(shading, transform);

            if (matrix == null)
            {
                return;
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

            double[] coords = new double[2];
            double[] components;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // The int branch packs pixels by shifting, exactly as the int-row strip overload does.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        matrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        coords[0] = x;
                        coords[1] = y;

                        components = shading.CalculateColor(coords);

                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);

                        // With width 100, pixel (5, 2) is element 205.
                        intBitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
                return;
            }

            // Reached only when the surface is not the int type.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        matrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        coords[0] = x;
                        coords[1] = y;

                        components = shading.CalculateColor(coords);

                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);

                        // This is a byte offset, so pixel (5, 2) on a 100-wide surface starts at
                        // byte 820.
                        Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill for a flat-array surface. The bitmap is held as Array so that one loop serves
        /// both element types: Buffer.BlockCopy takes byte offsets for any primitive array, and
        /// with four bytes per pixel in both layouts the same offset works for each.
        /// </summary>
        internal static void GeneratePane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null)
            {
                return;
            }

            if (coords.Length < 4)
            {
                return;
            }

            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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

            double deltaX = endX - startX;
            double deltaY = endY - startY;

            double lengthSquared = deltaX * deltaX + deltaY * deltaY;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // Stays null for surfaces of neither type, in which case the fill draws nothing.
            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // Channel positions are chosen by surface type so that a single table works with the
            // shared copy below.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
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
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < ControlInvoker.activeMessage; entry++)
                {
                    input[0] = (domainEnd - domainStart) * entry / 256.0 + domainStart;

                    components = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);

                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverse.TransformPoint(ref x, ref y);

                        int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= ControlInvoker.activeMessage)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        // For the int array, the byte offset (row·width + column)·4 lands exactly
                        // on element row·width + column.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a flat-array surface. It combines the radial root choice of the strip
        /// overloads with the Array-based copy of the flat axial fill.
        /// </summary>
        internal static void RemoveFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null)
            {
                return;
            }

            if (coords.Length < 6)
            {
                return;
            }

            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadraticA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            bool endInsideStart = false;

            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
                {
                    endInsideStart = true;
                }
            }

            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // The color table and the per-pixel solve run only when the surface is one of the two
            // known types.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] components;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < ControlInvoker.activeMessage; entry++)
                {
                    input[0] = (domainEnd - domainStart) * entry / 256.0 + domainStart;

                    components = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);

                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverse.TransformPoint(ref x, ref y);

                        double quadraticB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                        double quadraticC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                        double t;

                        if (quadraticA == 0)
                        {
                            t = -quadraticC / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double lowerRoot, upperRoot;

                            if (quadraticA > 0)
                            {
                                lowerRoot = (-quadraticB - root) / (2 * quadraticA);
                                upperRoot = (-quadraticB + root) / (2 * quadraticA);
                            }
                            else
                            {
                                upperRoot = (-quadraticB - root) / (2 * quadraticA);
                                lowerRoot = (-quadraticB + root) / (2 * quadraticA);
                            }

                            if (endInsideStart)
                            {
                                if (lowerRoot >= 0 || shading.Extend[0])
                                {
                                    t = lowerRoot;
                                }
                                else
                                {
                                    t = upperRoot;
                                }
                            }
                            else
                            {
                                if (upperRoot <= 1 || shading.Extend[1])
                                {
                                    t = upperRoot;
                                }
                                else
                                {
                                    t = lowerRoot;
                                }
                            }

                            if (startRadius + t * (endRadius - startRadius) < 0)
                            {
                                continue;
                            }
                        }

                        // From here on the flow matches the strip overloads: clamp by Extend, then
                        // copy the entry.
                        int index = (int)(t * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }

                        if (index >= ControlInvoker.activeMessage)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        // One offset serves both arrays because every pixel is four bytes wide in
                        // both layouts.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh fill for a flat-array surface, with triangles formed from edge flags
        /// exactly as in the strip overloads.
        /// </summary>
        internal static void FindFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var reader = new ActivityTable();
            if (!reader.DisableEditor(shading))
            {
                return;
            }

            var triangle = new IconTable[] { new IconTable(), new IconTable(), new IconTable() };

            while (!reader.PrintOutline)
            {
                var vertex = new IconTable();

                int edgeFlag = reader.DisconnectIcon(vertex, transform, renderingIntent);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.DisconnectIcon(triangle[index], transform, renderingIntent);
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

                ControlInvoker.ConnectToolbox(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh fill for a flat-array surface, using the same two-row buffer and triangle
        /// split as the strip overloads.
        /// </summary>
        internal static void ExtractOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var reader = new ActivityTable();
            if (!reader.DisableEditor(shading))
            {
                return;
            }

            IconTable[] vertices = ReadVertices(reader, verticesPerRow * 2, verticesPerRow, transform, renderingIntent);

            if (vertices == null)
            {
                return;
            }

            int currentRow = 0;

            while (true)
            {
                int previousStart = currentRow * verticesPerRow;

                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.ListMethod(vertices, nextStart, verticesPerRow, transform, renderingIntent))
                {
                    return;
                }

                IconTable[] triangle = new IconTable[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];

                    ControlInvoker.ConnectToolbox(surface, alpha, triangle);

                    triangle[2] = vertices[nextStart + column];

                    ControlInvoker.ConnectToolbox(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Triangle fill for a flat-array surface. Only the bitmap lookup and the offset (row·width
        /// + column)·4 differ from the strip overloads.
        /// </summary>
        private static void ConnectToolbox(PdfRenderingSurface surface, int alpha, IconTable[] triangle)
        {
            double minY = triangle[0].nextReason;
            double maxY = triangle[0].nextReason;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > triangle[vertex].nextReason)
                {
                    minY = triangle[vertex].nextReason;
                }
                if (maxY < triangle[vertex].nextReason)
                {
                    maxY = triangle[vertex].nextReason;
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

            // bitmap is held as Array so that BlockCopy can target either the int array or the
            // byte array using byte offsets.
            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // alphaIndex has been set for whichever of the two surface types matched before alpha
            // is stored here.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    IconTable start = triangle[edge];
                    IconTable end = triangle[(edge + 1) % 3];

                    if (!CloseView(row, start.activeMessage, start.nextReason, end.activeMessage, end.nextReason, ref edgeX[crossings]))
                    {
                        continue;
                    }

                    edgeRed[crossings] = start.activeLock + (end.activeLock - start.activeLock) * (row - start.nextReason) / (end.nextReason - start.nextReason);
                    edgeGreen[crossings] = start.caption + (end.caption - start.caption) * (row - start.nextReason) / (end.nextReason - start.nextReason);
                    edgeBlue[crossings] = start.colorAvailable + (end.colorAvailable - start.colorAvailable) * (row - start.nextReason) / (end.nextReason - start.nextReason);

                    crossings++;
                }

                if (crossings != 2)
                {
                    continue;
                }

                int left, right, first, second;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    first = 1;
                    second = 0;
                }

                int startColumn = left;
                int endColumn = right;

                if (startColumn < 0)
                {
                    startColumn = 0;
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }

                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                double red = edgeRed[first] + (startColumn - left) * redStep;
                double green = edgeGreen[first] + (startColumn - left) * greenStep;
                double blue = edgeBlue[first] + (startColumn - left) * blueStep;

                for (int column = startColumn; column < endColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    // On a 100-wide surface, row 3 column 7 starts at byte (300 + 7)·4 = 1228.
                    Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                }
            }
        }
    }
}
