/*
 * Rasterizes PDF shadings onto pixel surfaces. Function-based shadings evaluate a two-input color
 * function at each pixel mapped back into the shading domain. Axial and radial shadings sample a
 * one-input function into a 256-entry color table, then pick an entry per pixel from its position
 * along the axis or between two circles. Triangle and lattice meshes are decoded through
 * NodeCollection, and InsertMenuItem fills each triangle row by row with help from AllocateVector.
 * Each algorithm has three overloads: int-row strips, byte-row strips, and a general surface whose
 * flat bitmap is chosen at run time.
 */
using MivaFen.Rendering.Core;
using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds only static members and keeps no state between calls. The overloads share a parameter
    /// pattern: the shading, the target surface, and firstLock, the matrix whose inverse takes
    /// device pixels back into shading space. They also take an alpha value in sessionCache and
    /// userDataCache, which is passed on unchanged to color conversion or vertex decoding.
    /// </summary>
    internal class RegistryStack
    {
        /// <summary>
        /// Builds the matrix that maps device pixel coordinates back into a function-based
        /// shading's domain. It reads the shading's optional Matrix entry, inverts both that matrix
        /// and the given one, and combines them with Multiply(matrix2, true). The ViewConfig
        /// overloads feed each pixel corner through the result and test it against the Domain
        /// rectangle.
        /// </summary>
        private static PdfMatrix ShowSelection(GraphicShading nextPropStore, PdfMatrix currentNames)
        {
            // Used as matrix1 when the shading dictionary has no Matrix array; its value comes
            // from the parameterless PdfMatrix constructor.
            PdfMatrix matrix1 = new PdfMatrix();
            PdfCosArray cosArray1 = nextPropStore.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (cosArray1 != null)
            {
                // The six array elements go in order to the six-value constructor; this is the
                // shading's own matrix, which is inverted below.
                matrix1 = new PdfMatrix(cosArray1.GetElementAsNumber(0), cosArray1.GetElementAsNumber(1), cosArray1.GetElementAsNumber(2), cosArray1.GetElementAsNumber(3), cosArray1.GetElementAsNumber(4), cosArray1.GetElementAsNumber(5));
            }
            // Invert is applied to a new PdfMatrix built from the caller's matrix rather than to
            // the caller's own instance.
            PdfMatrix matrix = new PdfMatrix(currentNames);
            matrix.Invert();
            PdfMatrix matrix2 = new PdfMatrix(matrix1);
            matrix2.Invert();
            matrix.Multiply(matrix2, true);
            return matrix;
        }

        /// <summary>
        /// Number of entries in the color table that the axial and radial renderers sample from the
        /// shading function. Each entry takes four bytes, which is why those tables are 1024 bytes
        /// long. Pixel positions are scaled by 255 so that a parameter of 1 lands on the last
        /// entry.
        /// </summary>
        internal const int nextPropStore = 256;

        /// <summary>
        /// Finds where the edge from (currentNames, firstLock) to (sessionCache, userDataCache)
        /// crosses row nextPropStore and stores the interpolated column in propStoreAvailable. It
        /// returns false, leaving the output untouched, when the edge is horizontal or the row lies
        /// outside the edge's vertical span. InsertMenuItem counts only the true results as
        /// crossings.
        /// </summary>
        private static bool AllocateVector(int nextPropStore, double currentNames, double firstLock, double sessionCache, double userDataCache, ref double propStoreAvailable)
        {
            // A horizontal edge has no single crossing, and the interpolation below would divide
            // by zero.
            if (firstLock == userDataCache)
            {
                return false;
            }

            // The span is half-open, with the lower row included and the upper row excluded,
            // whichever vertex comes first. A vertex that is the upper end of one edge and the
            // lower end of the next is therefore counted once, which keeps most rows at the two
            // crossings InsertMenuItem needs.
            if (firstLock < userDataCache)
            {
                if (nextPropStore < firstLock || nextPropStore >= userDataCache)
                {
                    return false;
                }
            }
            else
            {
                if (nextPropStore < userDataCache || nextPropStore >= firstLock)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. Example: an edge from (2, 0) to (10, 8) at row
            // 4 gives 2 + (10 - 2) * (4 - 0) / (8 - 0) = 6.
            propStoreAvailable = currentNames + (sessionCache - currentNames) * (nextPropStore - firstLock) / (userDataCache - firstLock);
            return true;
        }

        /// <summary>
        /// Renders a function-based shading into a strip surface whose rows are int arrays. Each
        /// pixel's top-left corner is mapped into the shading domain. Pixels that land inside the
        /// Domain rectangle get the two-input function's color, converted to RGB, with sessionCache
        /// as alpha. All other pixels are left as they were.
        /// </summary>
        internal static void ViewConfig(GraphicShading nextPropStore, PdfStripRenderingSurface<int> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            // Calculate value of the color function if it exist for each color value.

            PdfMatrix matrix = RegistryStack.ShowSelection(nextPropStore, firstLock);
            if (matrix == null)
            {
                return;
            }

            // A missing Domain falls back to 0..1 in both directions; a Domain with fewer than
            // four numbers stops rendering.
            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
            {
                return;
            }

            // Domain is read as xMin, xMax, yMin, yMax, and the tests below include both bounds.
            double xMin = domainArray.GetElementAsNumber(0);
            double xMax = domainArray.GetElementAsNumber(1);
            double yMin = domainArray.GetElementAsNumber(2);
            double yMax = domainArray.GetElementAsNumber(3);

            int width = currentNames.Width;
            int height = currentNames.Height;

            double[] point = new double[2];
            double[] functionResult;

            byte[] color = new byte[4];
            // The alpha byte is set once and reused for every pixel; ConvertToRgb writes the color
            // components in front of it.
            color[3] = (byte)sessionCache;

            int[][] bitmap = currentNames.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xCorner = x;
                    double yCorner = y;

                    // Integer pixel coordinates are transformed, so each color is taken at the
                    // pixel's corner rather than its center.
                    matrix.TransformPoint(ref xCorner, ref yCorner);

                    if ((xCorner >= xMin) && (xCorner <= xMax) && (yCorner >= yMin) && (yCorner <= yMax))
                    {
                        point[0] = xCorner;
                        point[1] = yCorner;

                        functionResult = nextPropStore.CalculateColor(point);
                        // Converts the function output from the shading's color space into RGB
                        // bytes in color, starting at index 0; userDataCache is passed through
                        // unchanged.
                        nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                        // Packs ARGB into one int with alpha in the top byte. Example: alpha 255
                        // and RGB (10, 20, 30) give 0xFF0A141E.
                        bitmap[y][x] = (sessionCache << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
        }

        /// <summary>
        /// Same algorithm as the int overload, but each row is a byte array with four bytes per
        /// pixel.
        /// </summary>
        internal static void ViewConfig(GraphicShading nextPropStore, PdfStripRenderingSurface<byte> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            // Calculate value of the color function if it exist for each color value.

            PdfMatrix matrix = RegistryStack.ShowSelection(nextPropStore, firstLock);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
            {
                return;
            }

            double xMin = domainArray.GetElementAsNumber(0);
            double xMax = domainArray.GetElementAsNumber(1);
            double yMin = domainArray.GetElementAsNumber(2);
            double yMax = domainArray.GetElementAsNumber(3);

            int width = currentNames.Width;
            int height = currentNames.Height;

            double[] point = new double[2];
            double[] functionResult;

            byte[] color = new byte[4];
            color[3] = (byte)sessionCache;

            byte[][] bitmap = currentNames.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xCorner = x;
                    double yCorner = y;

                    matrix.TransformPoint(ref xCorner, ref yCorner);

                    if ((xCorner >= xMin) && (xCorner <= xMax) && (yCorner >= yMin) && (yCorner <= yMax))
                    {
                        point[0] = xCorner;
                        point[1] = yCorner;

                        functionResult = nextPropStore.CalculateColor(point);
                        nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                        // Copies the four bytes of color (red, green, blue, alpha) to byte offset
                        // x * 4 of the row.
                        Buffer.BlockCopy(color, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Renders an axial shading into an int-row strip surface. It first samples the one-input
        /// function into a table of RegistryStack.nextPropStore colors across the Domain. It then
        /// projects each device pixel onto the axis from the start point to the end point and
        /// copies the table entry for that position. Beyond either end, the two Extend flags decide
        /// whether the pixel is painted.
        /// </summary>
        internal static void RegisterServer(GraphicShading nextPropStore, PdfStripRenderingSurface<int> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            // Coords must hold at least the start and end points, x0 y0 x1 y1; otherwise nothing
            // is drawn.
            PdfCosArray coordsArray = nextPropStore.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double startX = coordsArray.GetElementAsNumber(0);
            double startY = coordsArray.GetElementAsNumber(1);
            double endX = coordsArray.GetElementAsNumber(2);
            double endY = coordsArray.GetElementAsNumber(3);

            // The function's input range defaults to 0..1 and is replaced only when Domain has at
            // least two numbers.
            double domainLow = 0;
            double domainHigh = 1;

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    domainLow = domainArray.GetElementAsNumber(0);
                    domainHigh = domainArray.GetElementAsNumber(1);
                }
            }

            int width = currentNames.Width;
            int height = currentNames.Height;

            double xDistance = endX - startX;
            double yDistance = endY - startY;

            // Squared axis length; dividing the dot product by it gives the axis parameter
            // directly, without a square root.
            double vectorLength = xDistance * xDistance + yDistance * yDistance;

            // Inverse of the given matrix, taking device pixels back into the shading space where
            // Coords are defined.
            PdfMatrix m = new PdfMatrix(firstLock);
            m.Invert();

            int[][] bitmap;
            // With these offsets, copying the four table bytes into an int puts alpha in the top
            // byte and blue in the lowest on a little-endian machine. This matches the packing
            // ViewConfig uses.
            int aOffset = 3, rOffset = 2, gOffset = 1, bOffset = 0;

            bitmap = currentNames.Bitmap;

            double[] point = new double[1];
            double[] functionResult;

            // Four bytes per table entry for RegistryStack.nextPropStore entries.
            byte[] colorsBuffer = new byte[1024];
            byte[] color = new byte[3];

            for (int i = 0; i < RegistryStack.nextPropStore; i++)
            {
                // Entry i samples the domain at low + (high - low) * i / 256. With Domain 0..1,
                // entry 128 samples 0.5 and the last entry samples 255/256, so the table stops one
                // step short of domainHigh.
                point[0] = (domainHigh - domainLow) * i / RegistryStack.nextPropStore + domainLow;

                functionResult = nextPropStore.CalculateColor(point);

                nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                colorsBuffer[4 * i + aOffset] = (byte)sessionCache;
                colorsBuffer[4 * i + rOffset] = color[0];
                colorsBuffer[4 * i + gOffset] = color[1];
                colorsBuffer[4 * i + bOffset] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xCorner = x;
                    double yCorner = y;

                    m.TransformPoint(ref xCorner, ref yCorner);

                    // Projects the pixel onto the axis and scales the parameter by 255. Example:
                    // start (0, 0), end (100, 0) and a pixel mapped to (50, 30) give (50 * 100 +
                    // 30 * 0) / 10000 = 0.5, and (int)(0.5 * 255) selects entry 127. The cast
                    // truncates toward zero, so parameters just below 0 still land on entry 0.
                    int pos = (int)(((xCorner - startX) * xDistance + (yCorner - startY) * yDistance) / vectorLength * (RegistryStack.nextPropStore - 1));

                    // Before the start point the pixel is skipped unless Extend[0] is set, in
                    // which case it takes the first color. Past the end, Extend[1] decides in the
                    // same way and the last color is used.
                    if (pos < 0)
                    {
                        if (!nextPropStore.Extend[0])
                        {
                            continue;
                        }
                        pos = 0;
                    }
                    else if (pos >= RegistryStack.nextPropStore)
                    {
                        if (!nextPropStore.Extend[1])
                        {
                            continue;
                        }
                        pos = RegistryStack.nextPropStore - 1;
                    }

                    // Buffer.BlockCopy counts in bytes, so x * 4 addresses the x-th int of the
                    // row.
                    Buffer.BlockCopy(colorsBuffer, pos * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading for a strip surface with byte rows; the algorithm matches the int
        /// overload, and only the byte order of the table differs.
        /// </summary>
        internal static void RegisterServer(GraphicShading nextPropStore, PdfStripRenderingSurface<byte> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            PdfCosArray coordsArray = nextPropStore.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double startX = coordsArray.GetElementAsNumber(0);
            double startY = coordsArray.GetElementAsNumber(1);
            double endX = coordsArray.GetElementAsNumber(2);
            double endY = coordsArray.GetElementAsNumber(3);

            double domainLow = 0;
            double domainHigh = 1;

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    domainLow = domainArray.GetElementAsNumber(0);
                    domainHigh = domainArray.GetElementAsNumber(1);
                }
            }

            int width = currentNames.Width;
            int height = currentNames.Height;

            double xDistance = endX - startX;
            double yDistance = endY - startY;

            double vectorLength = xDistance * xDistance + yDistance * yDistance;

            PdfMatrix m = new PdfMatrix(firstLock);
            m.Invert();

            int aOffset = 0, rOffset = 1, gOffset = 2, bOffset = 3;

            byte[][] bitmap;

            bitmap = currentNames.Bitmap;

            double[] point = new double[1];
            double[] functionResult;

            byte[] colors = new byte[1024];
            byte[] color = new byte[3];

            for (int i = 0; i < RegistryStack.nextPropStore; i++)
            {
                point[0] = (domainHigh - domainLow) * i / RegistryStack.nextPropStore + domainLow;

                functionResult = nextPropStore.CalculateColor(point);

                nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                // These assignments leave each table entry as red, green, blue, alpha in bytes 0
                // to 3, the same layout the byte ViewConfig writes.
                colors[4 * i + bOffset] = (byte)sessionCache;
                colors[4 * i + aOffset] = color[0];
                colors[4 * i + rOffset] = color[1];
                colors[4 * i + gOffset] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xCorner = x;
                    double yCorner = y;

                    m.TransformPoint(ref xCorner, ref yCorner);

                    int pos = (int)(((xCorner - startX) * xDistance + (yCorner - startY) * yDistance) / vectorLength * (RegistryStack.nextPropStore - 1));

                    if (pos < 0)
                    {
                        if (!nextPropStore.Extend[0])
                        {
                            continue;
                        }
                        pos = 0;
                    }
                    else if (pos >= RegistryStack.nextPropStore)
                    {
                        if (!nextPropStore.Extend[1])
                        {
                            continue;
                        }
                        pos = RegistryStack.nextPropStore - 1;
                    }

                    // Copies one four-byte table entry to the pixel's bytes in the row.
                    Buffer.BlockCopy(colors, pos * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a radial shading into an int-row strip surface. For each device pixel it solves
        /// for the parameter t of the circle that passes through the pixel, interpolated between
        /// the start and end circles. It picks a root according to the Extend flags, then copies
        /// the matching entry of a 256-color table sampled from the one-input function.
        /// </summary>
        internal static void RebuildDevice(GraphicShading nextPropStore, PdfStripRenderingSurface<int> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            PdfCosArray coordsArray = nextPropStore.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold both circles as x0 y0 r0 x1 y1 r1.
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double domainLow = 0;
            double domainHigh = 1;

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null && domainArray.Length > 1)
            {
                domainLow = domainArray.GetElementAsNumber(0);
                domainHigh = domainArray.GetElementAsNumber(1);
            }

            // Quadratic coefficient of t: the squared distance between centers minus the squared
            // difference of radii. It comes from requiring the pixel to lie on the circle with
            // center c0 + t(c1 - c0) and radius r0 + t(r1 - r0).
            double vectorLength = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = currentNames.Width;
            int height = currentNames.Height;

            PdfMatrix matrix = new PdfMatrix(firstLock);
            matrix.Invert();

            bool isSpecial = false;

            // Flags the case where the end circle lies inside a larger start circle, after
            // truncating the center distance to an int. In this case the smaller root is preferred
            // when t is chosen below.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isSpecial = true;
                }
            }

            int[][] bitmap;
            int aOffset = 3, rOffset = 2, gOffset = 1, bOffset = 0;

            bitmap = currentNames.Bitmap;

            double[] point = new double[1];
            double[] functionResult;

            byte[] colors = new byte[1024];
            byte[] color = new byte[3];

            for (int i = 0; i < RegistryStack.nextPropStore; i++)
            {
                point[0] = (domainHigh - domainLow) * i / RegistryStack.nextPropStore + domainLow;

                functionResult = nextPropStore.CalculateColor(point);

                nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                colors[4 * i + aOffset] = (byte)sessionCache;
                colors[4 * i + rOffset] = color[0];
                colors[4 * i + gOffset] = color[1];
                colors[4 * i + bOffset] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xCorner = x;
                    double yCorner = y;

                    matrix.TransformPoint(ref xCorner, ref yCorner);

                    // a is the linear coefficient, -2 * ((p - c0) · (c1 - c0) + r0 * (r1 - r0)),
                    // and b is the constant term |p - c0|² - r0², of the equation vectorLength *
                    // t² + a * t + b = 0.
                    double a = ((xCorner - x0) * (x1 - x0) + (yCorner - y0) * (y1 - y0) + r0 * (r1 - r0)) * (-2);
                    double b = ((x0 - xCorner) * (x0 - xCorner) + (y0 - yCorner) * (y0 - yCorner) - r0 * r0);

                    double results;

                    // When the quadratic term vanishes the equation is linear, and its only
                    // solution is -b / a.
                    if (vectorLength == 0)
                    {
                        results = -b / a;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so the pixel stays untouched.
                        double delta = (a * a - 4 * vectorLength * b);

                        if (delta < 0)
                        {
                            continue;
                        }

                        double sqrDelta = Math.Sqrt(delta);

                        double root1, root2;

                        // The roots are assigned so that root1 is never greater than root2,
                        // whatever the sign of vectorLength.
                        if (vectorLength > 0)
                        {
                            root1 = (-a - sqrDelta) / (2 * vectorLength);
                            root2 = (-a + sqrDelta) / (2 * vectorLength);
                        }
                        else
                        {
                            root2 = (-a - sqrDelta) / (2 * vectorLength);
                            root1 = (-a + sqrDelta) / (2 * vectorLength);
                        }

                        // Normally the larger root is taken, falling back to the smaller one when
                        // the larger exceeds 1 and Extend[1] is off. In the nested case the
                        // smaller root is taken, falling back to the larger one when the smaller
                        // is negative and Extend[0] is off.
                        if (isSpecial)
                        {
                            if (root1 < 0 && !nextPropStore.Extend[0])
                            {
                                results = root2;
                            }
                            else
                            {
                                results = root1;
                            }
                        }
                        else
                        {
                            if (root2 > 1 && !nextPropStore.Extend[1])
                            {
                                results = root1;
                            }
                            else
                            {
                                results = root2;
                            }
                        }

                        // A parameter whose interpolated radius is negative gives no real circle,
                        // so the pixel is skipped.
                        if (r0 + results * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Example: concentric circles at the origin with radii 0 and 100 and a pixel
                    // at distance 50 give vectorLength -10000, a 0 and b 2500. The roots are -0.5
                    // and 0.5, the larger root 0.5 is chosen, and (int)(0.5 * 255) selects entry
                    // 127.
                    int pos = (int)(results * (RegistryStack.nextPropStore - 1));

                    if (pos < 0)
                    {
                        if (!nextPropStore.Extend[0])
                        {
                            continue;
                        }
                        pos = 0;
                    }

                    // An index of 256 or more needs t of at least 256/255; t just above 1 still
                    // truncates to the last entry, 255.
                    if (pos >= RegistryStack.nextPropStore)
                    {
                        if (!nextPropStore.Extend[1])
                        {
                            continue;
                        }
                        pos = RegistryStack.nextPropStore - 1;
                    }

                    Buffer.BlockCopy(colors, pos * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for byte-row strip surfaces; the steps match the int overload, with table
        /// entries laid out red, green, blue, alpha.
        /// </summary>
        internal static void RebuildDevice(GraphicShading nextPropStore, PdfStripRenderingSurface<byte> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            PdfCosArray coordsArray = nextPropStore.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double domainLow = 0;
            double domainHigh = 1;

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    domainLow = domainArray.GetElementAsNumber(0);
                    domainHigh = domainArray.GetElementAsNumber(1);
                }
            }

            double vectorLength = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = currentNames.Width;
            int height = currentNames.Height;

            PdfMatrix matrix = new PdfMatrix(firstLock);
            matrix.Invert();

            bool isSpecial = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isSpecial = true;
                }
            }

            int aOffset = 0, rOffset = 1, gOffset = 2, bOffset = 3;

            byte[][] bitmap;

            bitmap = currentNames.Bitmap;

            double[] point = new double[1];
            double[] functionResult;

            byte[] colors = new byte[1024];
            byte[] color = new byte[3];

            for (int i = 0; i < RegistryStack.nextPropStore; i++)
            {
                point[0] = (domainHigh - domainLow) * i / RegistryStack.nextPropStore + domainLow;

                functionResult = nextPropStore.CalculateColor(point);

                nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                colors[4 * i + bOffset] = (byte)sessionCache;
                colors[4 * i + aOffset] = color[0];
                colors[4 * i + rOffset] = color[1];
                colors[4 * i + gOffset] = color[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xCorner = x;
                    double yCorner = y;

                    matrix.TransformPoint(ref xCorner, ref yCorner);

                    double a = ((xCorner - x0) * (x1 - x0) + (yCorner - y0) * (y1 - y0) + r0 * (r1 - r0)) * (-2);
                    double b = ((x0 - xCorner) * (x0 - xCorner) + (y0 - yCorner) * (y0 - yCorner) - r0 * r0);

                    double results;

                    if (vectorLength == 0)
                    {
                        results = -b / a;
                    }
                    else
                    {
                        double delta = (a * a - 4 * vectorLength * b);

                        if (delta < 0)
                        {
                            continue;
                        }

                        double sqrDelta = Math.Sqrt(delta);

                        double root1, root2;

                        if (vectorLength > 0)
                        {
                            root1 = (-a - sqrDelta) / (2 * vectorLength);
                            root2 = (-a + sqrDelta) / (2 * vectorLength);
                        }
                        else
                        {
                            root2 = (-a - sqrDelta) / (2 * vectorLength);
                            root1 = (-a + sqrDelta) / (2 * vectorLength);
                        }

                        if (isSpecial)
                        {
                            if (root1 < 0 && !nextPropStore.Extend[0])
                            {
                                results = root2;
                            }
                            else
                            {
                                results = root1;
                            }
                        }
                        else
                        {
                            if (root2 > 1 && !nextPropStore.Extend[1])
                            {
                                results = root1;
                            }
                            else
                            {
                                results = root2;
                            }
                        }

                        if (r0 + results * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int pos = (int)(results * (RegistryStack.nextPropStore - 1));

                    if (pos < 0)
                    {
                        if (!nextPropStore.Extend[0])
                        {
                            continue;
                        }
                        pos = 0;
                    }
                    else if (pos >= RegistryStack.nextPropStore)
                    {
                        if (!nextPropStore.Extend[1])
                        {
                            continue;
                        }
                        pos = RegistryStack.nextPropStore - 1;
                    }

                    Buffer.BlockCopy(colors, pos * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading onto an int-row strip surface. NodeCollection
        /// decodes the vertices from the shading. Each decoded vertex completes one triangle, built
        /// from a fresh vertex plus earlier ones as directed by the value OpenAspect returns, and
        /// InsertMenuItem fills it.
        /// </summary>
        internal static void PublishDialog(GraphicShading nextPropStore, PdfStripRenderingSurface<int> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            NodeCollection decodeArray = new NodeCollection();

            // If ClearQueue reports failure for this shading, nothing is drawn.
            if (!decodeArray.ClearQueue(nextPropStore))
            {
                return;
            }

            // Holds the current triangle's three vertices across iterations, because later
            // triangles reuse vertices of the previous one.
            VectorManager[] vertices = new VectorManager[] { new VectorManager(), new VectorManager(), new VectorManager() };

            while (!decodeArray.InsertSolution)
            {
                // A new object is needed each time: the vertices array keeps references to earlier
                // vertices, and reading into one of them would change a vertex that is still being
                // reused.
                VectorManager vertex = new VectorManager();

                int edgeFrom = decodeArray.OpenAspect(vertex, firstLock, userDataCache);

                // A return of 0 starts an unconnected triangle from this vertex and two more,
                // which are read straight into slots 1 and 2.
                if (edgeFrom == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        // Only the first vertex's return value steers the decoding; the values for
                        // these two reads are not used.
                        int temp = decodeArray.OpenAspect(vertices[i], firstLock, userDataCache);
                    }
                }
                else
                {
                    // Any other value shares an edge with the previous triangle, and the new
                    // vertex becomes the third. A value of 1 keeps the last two vertices; any
                    // other value keeps the first and the last. Example: after (A, B, C), 1 gives
                    // (B, C, D) and 2 gives (A, C, D).
                    if (edgeFrom == 1)
                    {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // The triangle is drawn right away, since the array's contents change on the next
                // pass.
                InsertMenuItem(currentNames, sessionCache, vertices);
            }
        }

        /// <summary>
        /// Free-form triangle mesh for byte-row strip surfaces, identical to the int overload apart
        /// from the surface type.
        /// </summary>
        internal static void PublishDialog(GraphicShading nextPropStore, PdfStripRenderingSurface<byte> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            NodeCollection decodeArray = new NodeCollection();

            if (!decodeArray.ClearQueue(nextPropStore))
            {
                return;
            }

            VectorManager[] vertices = new VectorManager[] { new VectorManager(), new VectorManager(), new VectorManager() };

            while (!decodeArray.InsertSolution)
            {
                VectorManager vertex = new VectorManager();

                int edgeFrom = decodeArray.OpenAspect(vertex, firstLock, userDataCache);

                if (edgeFrom == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int temp = decodeArray.OpenAspect(vertices[i], firstLock, userDataCache);
                    }
                }
                else
                {
                    if (edgeFrom == 1)
                    {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                InsertMenuItem(currentNames, sessionCache, vertices);
            }
        }

        /// <summary>
        /// Renders a lattice-form mesh shading onto an int-row strip surface. Vertices arrive row
        /// by row, VerticesPerRow at a time. Each new row is paired with the one before it, and
        /// each quad between them is split into two triangles that InsertMenuItem fills.
        /// </summary>
        internal static void ClearCommand(GraphicShading nextPropStore, PdfStripRenderingSurface<int> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            int verticesPerRow = (int)nextPropStore.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Fewer than two vertices per row form no quad, and the upper limit keeps
            // verticesPerRow * 2 from overflowing int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            NodeCollection decodeArray = new NodeCollection();

            if (!decodeArray.ClearQueue(nextPropStore))
            {
                return;
            }

            // Two rows of storage: one half holds the previous row and the other receives the next
            // one, and the halves swap roles each pass.
            VectorManager[] prevRow = new VectorManager[verticesPerRow * 2];

            for (int i = 0; i < prevRow.Length; i++)
            {
                prevRow[i] = new VectorManager();
            }

            // The first row is read into the lower half; if even that fails, nothing is drawn.
            if (!decodeArray.NavigateTreeNode(prevRow, 0, verticesPerRow, firstLock, userDataCache))
            {
                return;
            }

            int prev = 0;

            while (true)
            {
                // current and next are the starting indexes of the two halves: 0 and
                // verticesPerRow, or the other way round.
                int current = prev * verticesPerRow;
                int next = (1 - prev) * verticesPerRow;

                // Reading a row overwrites the half that held the row before last, and the drawing
                // loop ends when NavigateTreeNode returns false.
                if (!decodeArray.NavigateTreeNode(prevRow, next, verticesPerRow, firstLock, userDataCache))
                {
                    break;
                }

                VectorManager[] vertices = new VectorManager[3];

                // Example with three vertices per row, current at 0 and next at 3: i = 1 fills
                // (p1, p3, p0) and (p1, p3, p4), and i = 2 fills (p2, p4, p1) and (p2, p4, p5).
                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = prevRow[current + i];
                    vertices[1] = prevRow[next + i - 1];
                    vertices[2] = prevRow[current + i - 1];

                    InsertMenuItem(currentNames, sessionCache, vertices);

                    // The second triangle keeps the first two vertices and changes only the third.
                    // Reusing the array works because InsertMenuItem draws before returning.
                    vertices[2] = prevRow[next + i];

                    InsertMenuItem(currentNames, sessionCache, vertices);
                }

                // Swaps the halves so the row just read becomes the previous row.
                prev = 1 - prev;
            }
        }

        /// <summary>
        /// Lattice-form mesh for byte-row strip surfaces; the steps match the int overload.
        /// </summary>
        internal static void ClearCommand(GraphicShading nextPropStore, PdfStripRenderingSurface<byte> currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            int verticesPerRow = (int)nextPropStore.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            NodeCollection decodeArray = new NodeCollection();

            if (!decodeArray.ClearQueue(nextPropStore))
            {
                return;
            }

            VectorManager[] prevRow = new VectorManager[verticesPerRow * 2];

            for (int i = 0; i < prevRow.Length; i++)
            {
                prevRow[i] = new VectorManager();
            }

            if (!decodeArray.NavigateTreeNode(prevRow, 0, verticesPerRow, firstLock, userDataCache))
            {
                return;
            }

            int prev = 0;

            while (true)
            {
                int current = prev * verticesPerRow;
                int next = (1 - prev) * verticesPerRow;

                if (!decodeArray.NavigateTreeNode(prevRow, next, verticesPerRow, firstLock, userDataCache))
                {
                    break;
                }

                VectorManager[] vertices = new VectorManager[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = prevRow[current + i];
                    vertices[1] = prevRow[next + i - 1];
                    vertices[2] = prevRow[current + i - 1];

                    InsertMenuItem(currentNames, sessionCache, vertices);

                    vertices[2] = prevRow[next + i];

                    InsertMenuItem(currentNames, sessionCache, vertices);
                }

                prev = 1 - prev;
            }
        }

        /// <summary>
        /// Fills one triangle on an int-row strip surface with colors interpolated between its
        /// vertices. For each row of its vertical extent, it finds where two edges cross the row
        /// through AllocateVector and interpolates the vertex colors to those crossings. It then
        /// walks the span between them, adding a fixed color step per pixel. Vertex fields serve as
        /// column (nextPropStore), row (currentNames) and red, green, blue (firstLock,
        /// sessionCache, userDataCache); the parameter currentNames is the alpha.
        /// </summary>
        private static void InsertMenuItem(PdfStripRenderingSurface<int> nextPropStore, int currentNames, VectorManager[] firstLock)
        {
            double minY = firstLock[0].currentNames;
            double maxY = firstLock[0].currentNames;

            // Determine bouning rectangle for the traingle.

            for (int i = 1; i < 3; i++)
            {
                if (minY > firstLock[i].currentNames)
                {
                    minY = firstLock[i].currentNames;
                }

                if (maxY < firstLock[i].currentNames)
                {
                    maxY = firstLock[i].currentNames;
                }
            }

            // Skip if the triangle has no height.

            if (minY == maxY)
            {
                return;
            }

            // Rows are widened outward to whole numbers; example: minY 2.3 and maxY 7.6 give rows
            // 2 through 8 before clamping.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            // Clamp the start row to the surface.

            if (startY < 0)
            {
                startY = 0;
            }

            // Get width and height of the surface

            int width = nextPropStore.Width;
            int height = nextPropStore.Height;

            byte[] color = new byte[4];

            double[] x = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            int[][] bitmap;

            // These indexes put alpha in byte 3 and red in byte 2, so on a little-endian machine
            // the copied int holds alpha, red, green, blue from its top byte down.
            int alpha = 3;
            int red = 2;
            int green = 1;
            int blue = 0;

            bitmap = nextPropStore.Bitmap;

            color[alpha] = (byte)currentNames;

            // endY is inclusive, so it is clamped to the last row; a triangle lying wholly below
            // the surface gives an empty loop.
            if (endY >= height)
            {
                endY = height - 1;
            }

            // Each row is sampled at its integer coordinate; a row the triangle misses yields
            // fewer than two crossings and is skipped.
            for (int y = startY; y <= endY; y++)
            {
                // Get intersections of the triangle with virtual horizontal line.

                int pos = 0;

                for (int i = 0; i < 3; i++)
                {

                    // Edges are taken as vertex 0 to 1, 1 to 2, and 2 to 0.
                    VectorManager line = firstLock[i];
                    VectorManager nextLine = firstLock[(i + 1) % 3];

                    // Skip if horizontal edge

                    if (RegistryStack.AllocateVector(y, line.nextPropStore, line.currentNames,
                        nextLine.nextPropStore, nextLine.currentNames, ref x[pos]))
                    {
                        // Each color channel is interpolated along the edge with the same fraction
                        // used for the column. The divisor is non-zero because AllocateVector
                        // returns true only for edges whose end rows differ.
                        r[pos] = line.firstLock + (nextLine.firstLock - line.firstLock) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);
                        g[pos] = line.sessionCache + (nextLine.sessionCache - line.sessionCache) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);
                        b[pos] = line.userDataCache + (nextLine.userDataCache - line.userDataCache) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);

                        pos++;
                    }
                }

                // Only rows with exactly two crossings are drawn.
                if (pos == 2)
                {
                    // Draw the line

                    int start;
                    int end;

                    int startIndex;
                    int endIndex;

                    // Orders the crossings left to right and rounds the span outward, tracking
                    // which crossing supplies the starting color.
                    if (x[0] < x[1])
                    {
                        start = (int)Math.Floor(x[0]);
                        end = (int)Math.Ceiling(x[1]);

                        startIndex = 0;
                        endIndex = 1;
                    }
                    else
                    {
                        start = (int)Math.Floor(x[1]);
                        end = (int)Math.Ceiling(x[0]);

                        startIndex = 1;
                        endIndex = 0;
                    }

                    int x1 = start;
                    int x2 = end;

                    // The drawn columns are clamped to 0 up to width, exclusive, while start and
                    // end stay unclamped so the color step still spans the whole edge-to-edge
                    // width.
                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    if (x2 > width)
                    {
                        x2 = width;
                    }

                    // Per-pixel color change across the span. If start equals end the division
                    // gives no finite step, but then the pixel loop does not run.
                    double rMove = (r[endIndex] - r[startIndex]) / (end - start);
                    double gMove = (g[endIndex] - g[startIndex]) / (end - start);
                    double bMove = (b[endIndex] - b[startIndex]) / (end - start);

                    // Advances the starting color past any columns cut off on the left, keeping
                    // colors aligned with the unclamped span.
                    double rCurrent = r[startIndex] + (x1 - start) * rMove;
                    double gCurrent = g[startIndex] + (x1 - start) * gMove;
                    double bCurrent = b[startIndex] + (x1 - start) * bMove;

                    for (int currentX = x1; currentX < x2; currentX++)
                    {
                        // The step is added before each write. Example: start 2, end 6 and red
                        // going from 0 to 1 give a step of 0.25, so pixels 2 through 5 get 0.25,
                        // 0.5, 0.75 and 1.
                        rCurrent += rMove;
                        gCurrent += gMove;
                        bCurrent += bMove;

                        // Channels are taken on a 0-to-1 scale and rounded to the nearest byte by
                        // adding 0.5 before the cast.
                        color[red] = (byte)(rCurrent * 255 + 0.5);
                        color[green] = (byte)(gCurrent * 255 + 0.5);
                        color[blue] = (byte)(bCurrent * 255 + 0.5);

                        // currentX * 4 is a byte offset, addressing the currentX-th int of the
                        // row.
                        Buffer.BlockCopy(color, 0, bitmap[y], currentX * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle fill for byte-row strip surfaces; the steps match the int overload, with bytes
        /// stored red, green, blue, alpha.
        /// </summary>
        private static void InsertMenuItem(PdfStripRenderingSurface<byte> nextPropStore, int currentNames, VectorManager[] firstLock)
        {
            double minY = firstLock[0].currentNames;
            double maxY = firstLock[0].currentNames;

            // Determine bouning rectangle for the traingle.

            for (int i = 1; i < 3; i++)
            {
                if (minY > firstLock[i].currentNames)
                {
                    minY = firstLock[i].currentNames;
                }

                if (maxY < firstLock[i].currentNames)
                {
                    maxY = firstLock[i].currentNames;
                }
            }

            // Skip if the triangle has no height.

            if (minY == maxY)
            {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            // Clamp the start row to the surface.

            if (startY < 0)
            {
                startY = 0;
            }

            // Get width and height of the surface

            int width = nextPropStore.Width;
            int height = nextPropStore.Height;

            byte[] color = new byte[4];

            double[] x = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            int alpha = 3;
            int red = 0;
            int green = 1;
            int blue = 2;

            byte[][] bitmap;
            bitmap = nextPropStore.Bitmap;

            color[alpha] = (byte)currentNames;

            if (endY >= height)
            {
                endY = height - 1;
            }

            for (int y = startY; y <= endY; y++)
            {
                // Get intersections of the triangle with virtual horizontal line.

                int pos = 0;

                for (int i = 0; i < 3; i++)
                {

                    VectorManager line = firstLock[i];
                    VectorManager nextLine = firstLock[(i + 1) % 3];

                    // Skip if horizontal edge

                    if (RegistryStack.AllocateVector(y, line.nextPropStore, line.currentNames,
                        nextLine.nextPropStore, nextLine.currentNames, ref x[pos]))
                    {
                        r[pos] = line.firstLock + (nextLine.firstLock - line.firstLock) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);
                        g[pos] = line.sessionCache + (nextLine.sessionCache - line.sessionCache) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);
                        b[pos] = line.userDataCache + (nextLine.userDataCache - line.userDataCache) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);

                        pos++;
                    }
                }

                if (pos == 2)
                {
                    // Draw the line

                    int start;
                    int end;

                    int startIndex;
                    int endIndex;

                    if (x[0] < x[1])
                    {
                        start = (int)Math.Floor(x[0]);
                        end = (int)Math.Ceiling(x[1]);

                        startIndex = 0;
                        endIndex = 1;
                    }
                    else
                    {
                        start = (int)Math.Floor(x[1]);
                        end = (int)Math.Ceiling(x[0]);

                        startIndex = 1;
                        endIndex = 0;
                    }

                    int x1 = start;
                    int x2 = end;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    if (x2 > width)
                    {
                        x2 = width;
                    }

                    double rMove = (r[endIndex] - r[startIndex]) / (end - start);
                    double gMove = (g[endIndex] - g[startIndex]) / (end - start);
                    double bMove = (b[endIndex] - b[startIndex]) / (end - start);

                    double rCurrent = r[startIndex] + (x1 - start) * rMove;
                    double gCurrent = g[startIndex] + (x1 - start) * gMove;
                    double bCurrent = b[startIndex] + (x1 - start) * bMove;

                    for (int currentX = x1; currentX < x2; currentX++)
                    {
                        rCurrent += rMove;
                        gCurrent += gMove;
                        bCurrent += bMove;

                        color[red] = (byte)(rCurrent * 255 + 0.5);
                        color[green] = (byte)(gCurrent * 255 + 0.5);
                        color[blue] = (byte)(bCurrent * 255 + 0.5);

                        // Writes the pixel's four bytes at byte offset currentX * 4 of the row.
                        Buffer.BlockCopy(color, 0, bitmap[y], currentX * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a general rendering surface. It picks the int or byte bitmap
        /// by testing the surface's concrete type. Each bitmap is one flat row-major array, with
        /// pixel (x, y) at index y * width + x, or at byte (y * width + x) * 4 for a byte surface.
        /// A surface of neither type is left unchanged.
        /// </summary>
        internal static void ViewConfig(GraphicShading nextPropStore, PdfRenderingSurface currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            // Calculate value of the color function if it exist for each color value.

            PdfMatrix matrix = RegistryStack.ShowSelection(nextPropStore, firstLock);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
            {
                return;
            }

            double xMin = domainArray.GetElementAsNumber(0);
            double xMax = domainArray.GetElementAsNumber(1);
            double yMin = domainArray.GetElementAsNumber(2);
            double yMax = domainArray.GetElementAsNumber(3);

            int width = currentNames.Width;
            int height = currentNames.Height;

            double[] point = new double[2];
            double[] functionResult;

            byte[] color = new byte[4];
            color[3] = (byte)sessionCache;

            // The int bitmap is tried first; the byte bitmap is used only when the surface is not
            // an int surface.
            PdfIntRenderingSurface intSurface = currentNames as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xCorner = x;
                        double yCorner = y;

                        matrix.TransformPoint(ref xCorner, ref yCorner);

                        if ((xCorner >= xMin) && (xCorner <= xMax) && (yCorner >= yMin) && (yCorner <= yMax))
                        {
                            point[0] = xCorner;
                            point[1] = yCorner;

                            functionResult = nextPropStore.CalculateColor(point);
                            nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);
                            // Same ARGB packing as the int strip overload, stored at the flat
                            // row-major index.
                            bitmap[y * width + x] = (sessionCache << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                        }
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = currentNames as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double xCorner = x;
                            double yCorner = y;

                            matrix.TransformPoint(ref xCorner, ref yCorner);

                            if ((xCorner >= xMin) && (xCorner <= xMax) && (yCorner >= yMin) && (yCorner <= yMax))
                            {
                                point[0] = xCorner;
                                point[1] = yCorner;

                                functionResult = nextPropStore.CalculateColor(point);
                                nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                                // Four bytes per pixel (red, green, blue, alpha) at byte offset (y
                                // * width + x) * 4.
                                Buffer.BlockCopy(color, 0, bitmap, (y * width + x) * 4, 4);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a general rendering surface. The byte layout of the color table is
        /// chosen from the surface type, and pixels are written through a flat array.
        /// </summary>
        internal static void RegisterServer(GraphicShading nextPropStore, PdfRenderingSurface currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            PdfCosArray coordsArray = nextPropStore.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double startX = coordsArray.GetElementAsNumber(0);
            double startY = coordsArray.GetElementAsNumber(1);
            double endX = coordsArray.GetElementAsNumber(2);
            double endY = coordsArray.GetElementAsNumber(3);

            double domainLow = 0;
            double domainHigh = 1;

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    domainLow = domainArray.GetElementAsNumber(0);
                    domainHigh = domainArray.GetElementAsNumber(1);
                }
            }

            int width = currentNames.Width;
            int height = currentNames.Height;

            double xDistance = endX - startX;
            double yDistance = endY - startY;

            double vectorLength = xDistance * xDistance + yDistance * yDistance;

            PdfMatrix m = new PdfMatrix(firstLock);
            m.Invert();

            // Typed as Array so that one copy loop serves both int and byte bitmaps through
            // Buffer.BlockCopy; the offsets set below give the byte order for each type.
            Array bitmap = null;
            int aOffset = 0, rOffset = 0, gOffset = 0, bOffset = 0;

            PdfIntRenderingSurface intSurface = currentNames as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = currentNames as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rOffset = 0;
                    gOffset = 1;
                    bOffset = 2;
                    aOffset = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Nothing is drawn, not even the table, when the surface is neither an int nor a byte
            // surface.
            if (bitmap != null)
            {
                double[] point = new double[1];
                double[] functionResult;

                byte[] colorsBuffer = new byte[1024];
                byte[] color = new byte[3];

                for (int i = 0; i < RegistryStack.nextPropStore; i++)
                {
                    point[0] = (domainHigh - domainLow) * i / RegistryStack.nextPropStore + domainLow;

                    functionResult = nextPropStore.CalculateColor(point);

                    nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                    colorsBuffer[4 * i + aOffset] = (byte)sessionCache;
                    colorsBuffer[4 * i + rOffset] = color[0];
                    colorsBuffer[4 * i + gOffset] = color[1];
                    colorsBuffer[4 * i + bOffset] = color[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xCorner = x;
                        double yCorner = y;

                        m.TransformPoint(ref xCorner, ref yCorner);

                        int pos = (int)(((xCorner - startX) * xDistance + (yCorner - startY) * yDistance) / vectorLength * (RegistryStack.nextPropStore - 1));

                        if (pos < 0)
                        {
                            if (!nextPropStore.Extend[0])
                            {
                                continue;
                            }
                            pos = 0;
                        }
                        else if (pos >= RegistryStack.nextPropStore)
                        {
                            if (!nextPropStore.Extend[1])
                            {
                                continue;
                            }
                            pos = RegistryStack.nextPropStore - 1;
                        }

                        // The byte offset (y * width + x) * 4 addresses the same pixel in an int
                        // array and in a byte array with four bytes per pixel.
                        Buffer.BlockCopy(colorsBuffer, pos * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for a general rendering surface, using the same root selection as the
        /// strip overloads and a flat bitmap chosen from the surface type.
        /// </summary>
        internal static void RebuildDevice(GraphicShading nextPropStore, PdfRenderingSurface currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            PdfCosArray coordsArray = nextPropStore.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double domainLow = 0;
            double domainHigh = 1;

            PdfCosArray domainArray = nextPropStore.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null && domainArray.Length > 1)
            {
                domainLow = domainArray.GetElementAsNumber(0);
                domainHigh = domainArray.GetElementAsNumber(1);
            }

            double vectorLength = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = currentNames.Width;
            int height = currentNames.Height;

            PdfMatrix matrix = new PdfMatrix(firstLock);
            matrix.Invert();

            bool isSpecial = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isSpecial = true;
                }
            }

            // As in the axial overload, the bitmap stays null and nothing is drawn unless the
            // surface is an int or a byte surface.
            Array bitmap = null;
            int aOffset = 0, rOffset = 0, gOffset = 0, bOffset = 0;

            PdfIntRenderingSurface intSurface = currentNames as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = currentNames as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rOffset = 0;
                    gOffset = 1;
                    bOffset = 2;
                    aOffset = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] point = new double[1];
                double[] functionResult;

                byte[] colors = new byte[1024];
                byte[] color = new byte[3];

                for (int i = 0; i < RegistryStack.nextPropStore; i++)
                {
                    point[0] = (domainHigh - domainLow) * i / RegistryStack.nextPropStore + domainLow;

                    functionResult = nextPropStore.CalculateColor(point);

                    nextPropStore.ColorSpace.ConvertToRgb(functionResult, 0, color, 0, userDataCache);

                    colors[4 * i + aOffset] = (byte)sessionCache;
                    colors[4 * i + rOffset] = color[0];
                    colors[4 * i + gOffset] = color[1];
                    colors[4 * i + bOffset] = color[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xCorner = x;
                        double yCorner = y;

                        matrix.TransformPoint(ref xCorner, ref yCorner);

                        //Calculate function 

                        double a = ((xCorner - x0) * (x1 - x0) + (yCorner - y0) * (y1 - y0) + r0 * (r1 - r0)) * (-2);
                        double b = ((x0 - xCorner) * (x0 - xCorner) + (y0 - yCorner) * (y0 - yCorner) - r0 * r0);

                        double results;

                        if (vectorLength == 0)
                        {
                            results = -b / a;
                        }
                        else
                        {
                            double delta = (a * a - 4 * vectorLength * b);

                            if (delta < 0)
                            {
                                continue;
                            }

                            double sqrDelta = Math.Sqrt(delta);

                            double root1, root2;

                            if (vectorLength > 0)
                            {
                                root1 = (-a - sqrDelta) / (2 * vectorLength);
                                root2 = (-a + sqrDelta) / (2 * vectorLength);
                            }
                            else
                            {
                                root2 = (-a - sqrDelta) / (2 * vectorLength);
                                root1 = (-a + sqrDelta) / (2 * vectorLength);
                            }

                            if (isSpecial)
                            {
                                if (root1 < 0 && !nextPropStore.Extend[0])
                                {
                                    results = root2;
                                }
                                else
                                {
                                    results = root1;
                                }
                            }
                            else
                            {
                                if (root2 > 1 && !nextPropStore.Extend[1])
                                {
                                    results = root1;
                                }
                                else
                                {
                                    results = root2;
                                }
                            }

                            if (r0 + results * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // t is scaled to a table index exactly as in the strip overloads.
                        int pos = (int)(results * (RegistryStack.nextPropStore - 1));

                        if (pos < 0)
                        {
                            if (!nextPropStore.Extend[0])
                            {
                                continue;
                            }
                            pos = 0;
                        }

                        if (pos >= RegistryStack.nextPropStore)
                        {
                            if (!nextPropStore.Extend[1])
                            {
                                continue;
                            }
                            pos = RegistryStack.nextPropStore - 1;
                        }

                        // Copies the entry into the flat bitmap at the pixel's byte offset.
                        Buffer.BlockCopy(colors, pos * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for a general rendering surface. Decoding matches the strip
        /// overloads, and each triangle goes to the flat-array InsertMenuItem.
        /// </summary>
        internal static void PublishDialog(GraphicShading nextPropStore, PdfRenderingSurface currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            NodeCollection decodeArray = new NodeCollection();

            if (!decodeArray.ClearQueue(nextPropStore))
            {
                return;
            }

            VectorManager[] vertices = new VectorManager[] { new VectorManager(), new VectorManager(), new VectorManager() };

            while (!decodeArray.InsertSolution)
            {
                VectorManager vertex = new VectorManager();

                int edgeFrom = decodeArray.OpenAspect(vertex, firstLock, userDataCache);

                if (edgeFrom == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        // The return values of the two extra vertex reads are not used.
                        int Count = decodeArray.OpenAspect(vertices[i], firstLock, userDataCache);
                    }
                }
                else
                {
                    if (edgeFrom == 1)
                    {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                InsertMenuItem(currentNames, sessionCache, vertices);
            }
        }

        /// <summary>
        /// Lattice-form mesh for a general rendering surface; the two-row buffer and the triangle
        /// split match the strip overloads.
        /// </summary>
        internal static void ClearCommand(GraphicShading nextPropStore, PdfRenderingSurface currentNames, PdfMatrix firstLock, int sessionCache, int userDataCache)
        {
            int verticesPerRow = (int)nextPropStore.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            NodeCollection decodeArray = new NodeCollection();

            if (!decodeArray.ClearQueue(nextPropStore))
            {
                return;
            }

            VectorManager[] prevRow = new VectorManager[verticesPerRow * 2];

            for (int i = 0; i < prevRow.Length; i++)
            {
                prevRow[i] = new VectorManager();
            }

            if (!decodeArray.NavigateTreeNode(prevRow, 0, verticesPerRow, firstLock, userDataCache))
            {
                return;
            }

            int prev = 0;

            while (true)
            {
                int current = prev * verticesPerRow;
                int next = (1 - prev) * verticesPerRow;

                if (!decodeArray.NavigateTreeNode(prevRow, next, verticesPerRow, firstLock, userDataCache))
                {
                    break;
                }

                VectorManager[] vertices = new VectorManager[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices[0] = prevRow[current + i];
                    vertices[1] = prevRow[next + i - 1];
                    vertices[2] = prevRow[current + i - 1];

                    InsertMenuItem(currentNames, sessionCache, vertices);

                    vertices[2] = prevRow[next + i];

                    InsertMenuItem(currentNames, sessionCache, vertices);
                }
                prev = 1 - prev;
            }
        }

        /// <summary>
        /// Triangle fill for a general rendering surface. The scanline and color interpolation
        /// match the strip overloads. The channel byte positions depend on whether the surface is
        /// an int or a byte surface, and every pixel is written into the flat bitmap at (y * width
        /// + x) * 4.
        /// </summary>
        private static void InsertMenuItem(PdfRenderingSurface nextPropStore, int currentNames, VectorManager[] firstLock)
        {
            double minY = firstLock[0].currentNames;
            double maxY = firstLock[0].currentNames;

            // Determine bouning rectangle for the traingle.

            for (int i = 1; i < 3; i++)
            {
                if (minY > firstLock[i].currentNames)
                {
                    minY = firstLock[i].currentNames;
                }

                if (maxY < firstLock[i].currentNames)
                {
                    maxY = firstLock[i].currentNames;
                }
            }

            // Skip if the triangle has no height.

            if (minY == maxY)
            {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            // Clamp the start row to the surface.

            if (startY < 0)
            {
                startY = 0;
            }

            // Get width and height of the surface

            int width = nextPropStore.Width;
            int height = nextPropStore.Height;

            byte[] color = new byte[4];

            double[] x = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            Array bitmap = null;
            int aOffset = 0, rOffset = 0, gOffset = 0, bOffset = 0;

            // An int surface holds alpha, red, green, blue from the top byte down on a
            // little-endian machine; a byte surface holds red, green, blue, alpha.
            PdfIntRenderingSurface intSurface = nextPropStore as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = nextPropStore as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rOffset = 0;
                    gOffset = 1;
                    bOffset = 2;
                    aOffset = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Alpha is fixed for the whole triangle, so only the color bytes change per pixel.
            color[aOffset] = (byte)currentNames;

            if (endY >= height)
            {
                endY = height - 1;
            }

            for (int y = startY; y <= endY; y++)
            {
                // Get intersections of the triangle with virtual horizontal line.

                int pos = 0;

                for (int i = 0; i < 3; i++)
                {

                    VectorManager line = firstLock[i];
                    VectorManager nextLine = firstLock[(i + 1) % 3];

                    // Skip if horizontal edge

                    if (RegistryStack.AllocateVector(y, line.nextPropStore, line.currentNames,
                        nextLine.nextPropStore, nextLine.currentNames, ref x[pos]))
                    {
                        r[pos] = line.firstLock + (nextLine.firstLock - line.firstLock) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);
                        g[pos] = line.sessionCache + (nextLine.sessionCache - line.sessionCache) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);
                        b[pos] = line.userDataCache + (nextLine.userDataCache - line.userDataCache) * (y - line.currentNames) / (nextLine.currentNames - line.currentNames);

                        pos++;
                    }
                }

                if (pos == 2)
                {
                    // Draw the line

                    int start;
                    int end;

                    int startIndex;
                    int endIndex;

                    if (x[0] < x[1])
                    {
                        start = (int)Math.Floor(x[0]);
                        end = (int)Math.Ceiling(x[1]);

                        startIndex = 0;
                        endIndex = 1;
                    }
                    else
                    {
                        start = (int)Math.Floor(x[1]);
                        end = (int)Math.Ceiling(x[0]);

                        startIndex = 1;
                        endIndex = 0;
                    }

                    int x1 = start;
                    int x2 = end;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    if (x2 > width)
                    {
                        x2 = width;
                    }

                    double rMove = (r[endIndex] - r[startIndex]) / (end - start);
                    double gMove = (g[endIndex] - g[startIndex]) / (end - start);
                    double bMove = (b[endIndex] - b[startIndex]) / (end - start);

                    double rCurrent = r[startIndex] + (x1 - start) * rMove;
                    double gCurrent = g[startIndex] + (x1 - start) * gMove;
                    double bCurrent = b[startIndex] + (x1 - start) * bMove;

                    for (int currentX = x1; currentX < x2; currentX++)
                    {
                        rCurrent += rMove;
                        gCurrent += gMove;
                        bCurrent += bMove;

                        // The channel positions taken from the surface type decide where each
                        // rounded channel lands among the four bytes.
                        color[rOffset] = (byte)(rCurrent * 255 + 0.5);
                        color[gOffset] = (byte)(gCurrent * 255 + 0.5);
                        color[bOffset] = (byte)(bCurrent * 255 + 0.5);

                        // The pixel is placed by its flat row-major byte offset, which works for
                        // both array types.
                        Buffer.BlockCopy(color, 0, bitmap, (y * width + currentX) * 4, 4);
                    }
                }
            }
        }
    }
}
