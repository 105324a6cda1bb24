/*
 * Rasterizes PDF shading dictionaries onto rendering surfaces one pixel at a time. Each routine
 * has three overloads: int strips with jagged int rows, byte strips with jagged byte rows, and
 * flat PdfRenderingSurface bitmaps that may hold ints or bytes. Every routine inverts the supplied
 * transform so that each device pixel is mapped back into shading space before a color is chosen.
 * AllocateXmlFile evaluates the shading function per pixel over a two-dimensional domain, while
 * HideSelection and ExitTeltanex precompute a 256-entry color table over the one-dimensional
 * domain and index it by the pixel's position along an axis or between two circles. ReducePlugin
 * and DetachTextFile pull vertices from a ControlStack decoder and assemble triangles for
 * FillTriangle, which fills each row between two crossing edges and interpolates three color
 * values linearly; pixels a routine does not reach keep their previous contents.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Aurora
{
    // Helper functions for GraphicShading.
    internal class StubLoader
    {
        /// <summary>
        /// Number of entries in the color lookup tables built by HideSelection and ExitTeltanex.
        /// Each entry takes four bytes, so a table is 1024 bytes, and a position in 0..1 becomes an
        /// index by multiplying it by nextPath - 1, which is 255.
        /// </summary>
        internal const int nextPath = 256;

        #region Public Methods 

        /// <summary>
        /// Paints a shading whose color is a function of two inputs. Each pixel of the int strip is
        /// mapped into shading space and, if it lands inside the Domain rectangle, its color is
        /// computed for that exact point and packed as one ARGB integer. There is no lookup table
        /// because the input is two-dimensional, so CalculateColor and ConvertToRgb run once for
        /// every covered pixel.
        /// </summary>
        internal static void AllocateXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Calculate matrix.
            var matrix = GetShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            // Domain holds four numbers in the order x-min, x-max, y-min, y-max. When the entry is
            // absent or is not an array, the unit square [0 1 0 1] is used.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain array with fewer than four numbers cannot describe a rectangle, so nothing
            // is drawn.
            if (domain.Length < 4)
                return;

            var x0 = domain.GetElementAsNumber(0);
            var x1 = domain.GetElementAsNumber(1);
            var y0 = domain.GetElementAsNumber(2);
            var y1 = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;

            var point = new double[2];
            double[] color;
            byte[] argb = new byte[4];
            // Alpha is kept in the fourth byte. The int path below rebuilds the pixel from the
            // alpha parameter and reads only the first three bytes.
            argb[3] = (byte)alpha;

            var bitmap = surface.Bitmap;

            // Every pixel of the strip is visited. Pixel indices are used directly as device
            // coordinates, with no half-pixel offset.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xp = x;
                    double yp = y;
                    // The combined matrix from GetShadingMatrix takes the device pixel into the
                    // shading's own coordinates, where the Domain bounds apply.
                    matrix.TransformPoint(ref xp, ref yp);

                    // Pixels that map outside the Domain rectangle are skipped and keep whatever
                    // the surface already held. The bounds are inclusive, so a point exactly on x1
                    // or y1 is still painted.
                    if (xp < x0 || xp > x1 || yp < y0 || yp > y1)
                        continue;

                    point[0] = xp;
                    point[1] = yp;

                    // The same two-element point array is reused for every pixel, holding the
                    // mapped coordinates as the function inputs.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                    // argb[0], argb[1] and argb[2] are taken as red, green and blue. With alpha
                    // 255 and bytes 0x10, 0x20 and 0x30, the sum is 0xFF102030, which is negative
                    // as an int but has exactly that bit pattern.
                    bitmap[y][x] = (alpha << 24) + (argb[0] << 16) + (argb[1] << 8) + (argb[2]);
                }
            }
        }

        /// <summary>
        /// Byte-strip twin of the int overload above. It uses the same domain test and per-pixel
        /// evaluation, but copies the four bytes straight into the row, four bytes per pixel.
        /// </summary>
        internal static void AllocateXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Calculate matrix.
            var matrix = GetShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            var x0 = domain.GetElementAsNumber(0);
            var x1 = domain.GetElementAsNumber(1);
            var y0 = domain.GetElementAsNumber(2);
            var y1 = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;

            var point = new double[2];
            double[] color;
            byte[] argb = new byte[4];
            argb[3] = (byte)alpha;

            var bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xp = x;
                    double yp = y;
                    matrix.TransformPoint(ref xp, ref yp);

                    if (xp < x0 || xp > x1 || yp < y0 || yp > y1)
                        continue;

                    point[0] = xp;
                    point[1] = yp;

                    color = shading.CalculateColor(point);
                    // argb[3] still holds alpha from before the loops, so the block copy below
                    // writes red, green, blue and alpha, in that byte order, at offset x * 4.
                    shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                    // Copy array.
                    System.Buffer.BlockCopy(argb, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a gradient along the line from (x0, y0) to (x1, y1) given in the Coords array.
        /// Each pixel is mapped into shading space and projected onto that line, and its fraction
        /// along the line picks one of nextPath precomputed colors. Beyond either end, the Extend
        /// flags decide whether the first or last color is repeated or the pixel is left alone.
        /// </summary>
        internal static void HideSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Fewer than four coordinates cannot define the axis, so nothing is drawn.
            if (coords == null || coords.Length < 4)
                return;

            // Get coordinate points.
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);

            // Get domain.
            var t0 = 0d;
            var t1 = 1d;

            // Domain gives the parameter range t0..t1 that the color table spans. It defaults to
            // 0..1 and is read only when it has at least two entries.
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

            // Cache parameters to increase performance.
            var xDelta = x1 - x0;
            var yDelta = y1 - y0;
            // Squared axis length. Dividing the dot product of the pixel offset and the axis by it
            // gives the fraction along the axis without a square root: 0 at (x0, y0) and 1 at (x1,
            // y1).
            var paramAspectD = xDelta * xDelta + yDelta * yDelta;

            // Inverted so that device pixels can be taken back into the coordinate space in which
            // Coords are given.
            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            int[][] bitmap = surface.Bitmap;

            const int TAB_SIZE = StubLoader.nextPath;

            // Byte slots for the table entries: red goes to offset 2, green to 1, blue to 0 and
            // alpha to 3. This is the little-endian memory layout of the ARGB integers written by
            // AllocateXmlFile.
            int off3 = 3;
            int off2 = 2;
            int off1 = 1;
            int off0 = 0;

            // Calculate colors.
            var point = new double[1];
            double[] color;
            // Each table entry is four bytes, so a whole pixel can be written with one block copy.
            byte[] colorTab = new byte[4 * TAB_SIZE];
            byte[] argb = new byte[3];

            for (int i = 0; i < TAB_SIZE; i++)
            {
                // Entry i samples t0 + (t1 - t0) * i / 256. For domain 0..1, entry 128 samples 0.5
                // and the last entry, 255, samples 0.99609375.
                point[0] = (t1 - t0) * i / TAB_SIZE + t0;

                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                colorTab[4 * i + off3] = (byte)alpha;
                colorTab[4 * i + off2] = (byte)(argb[0]);
                colorTab[4 * i + off1] = (byte)(argb[1]);
                colorTab[4 * i + off0] = (byte)(argb[2]);
            }

            for (int yc = 0; yc < height; yc++)
            {
                for (int xc = 0; xc < width; xc++)
                {
                    double xp = xc;
                    double yp = yc;
                    matrix.TransformPoint(ref xp, ref yp);

                    // The fraction along the axis is scaled to 0..255 and truncated toward zero.
                    // Example: with axis (0,0) to (100,0), a pixel mapping to (50, 7) gives 50 *
                    // 100 / 10000 * 255 = 127.5, so entry 127; a point at (100, 0) gives exactly
                    // 255, the last entry.
                    int tab = (int)(((xp - x0) * xDelta + (yp - y0) * yDelta) / paramAspectD * (TAB_SIZE - 1));

                    // Because the cast truncates toward zero, a scaled value such as -0.6 still
                    // gives index 0 and is painted. Only values of -1 or less reach this test,
                    // which skips the pixel unless Extend[0] is set and otherwise uses entry 0.
                    if (tab < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        else
                            tab = 0;
                    }
                    else if (tab >= TAB_SIZE)
                    {
                        // Index 256 is first reached at a fraction of 256/255 along the axis, so
                        // points slightly past (x1, y1) still get the last entry. Points further
                        // out are dropped unless Extend[1] is set, in which case they are clamped
                        // to entry 255.
                        if (!shading.Extend[1])
                            continue;
                        else
                            tab = TAB_SIZE - 1;
                    }

                    // Buffer.BlockCopy counts in bytes, so offset xc * 4 in the int row is pixel
                    // xc, and the four table bytes become that int.
                    System.Buffer.BlockCopy(colorTab, tab * 4, bitmap[yc], xc * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-strip twin of the int overload above. It differs only in the byte order of the
        /// table entries and in copying into byte rows.
        /// </summary>
        internal static void HideSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            // Get coordinate points.
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);

            // Get domain.
            var t0 = 0d;
            var t1 = 1d;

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

            // Cache parameters to increase performance.
            var xDelta = x1 - x0;
            var yDelta = y1 - y0;
            var paramAspectD = xDelta * xDelta + yDelta * yDelta;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            // Here red goes to byte 0, green to 1, blue to 2 and alpha to 3. Byte rows therefore
            // receive pixels in R, G, B, A order, the same order the byte overload of
            // AllocateXmlFile writes.
            int lines3 = 3;
            int lines2 = 2;
            int lines1 = 1;
            int lines0 = 0;

            byte[][] bitmap = surface.Bitmap;

            const int TAB_SIZE = StubLoader.nextPath;

            // Calculate colors.
            var point = new double[1];
            double[] color;
            byte[] colorTab = new byte[4 * TAB_SIZE];
            byte[] argb = new byte[3];

            for (int i = 0; i < TAB_SIZE; i++)
            {
                point[0] = (t1 - t0) * i / TAB_SIZE + t0;

                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                colorTab[4 * i + lines3] = (byte)alpha;
                colorTab[4 * i + lines0] = (byte)(argb[0]);
                colorTab[4 * i + lines1] = (byte)(argb[1]);
                colorTab[4 * i + lines2] = (byte)(argb[2]);
            }

            for (int yc = 0; yc < height; yc++)
            {
                for (int xc = 0; xc < width; xc++)
                {
                    double xp = xc;
                    double yp = yc;
                    matrix.TransformPoint(ref xp, ref yp);

                    // Same projection and truncation as in the int overload; the worked example
                    // there applies unchanged.
                    int tab = (int)(((xp - x0) * xDelta + (yp - y0) * yDelta) / paramAspectD * (TAB_SIZE - 1));

                    if (tab < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        else
                            tab = 0;
                    }
                    else if (tab >= TAB_SIZE)
                    {
                        if (!shading.Extend[1])
                            continue;
                        else
                            tab = TAB_SIZE - 1;
                    }

                    // Copy array.
                    System.Buffer.BlockCopy(colorTab, tab * 4, bitmap[yc], xc * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a gradient between two circles given in Coords as (x0, y0, r0) and (x1, y1, r1).
        /// For each pixel it solves for the parameter s of the interpolated circle that passes
        /// through the mapped point, picks one root according to the geometry and the Extend flags,
        /// and uses s in 0..1 to index the nextPath-entry color table.
        /// </summary>
        internal static void ExitTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Coordinates.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are needed, a center and a radius for each circle; with fewer, nothing
            // is drawn.
            if (coords == null || coords.Length < 6)
                return;

            // Get coordinate points.
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            // Get domain.
            var t0 = 0d;
            var t1 = 1d;

            // As in HideSelection, Domain sets the parameter range covered by the color table and
            // defaults to 0..1.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient to cache.
            var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            // check for simple cone or cylinder.
            bool coneRender = false;
            // Cone case: the starting circle is larger, and its center lies close enough to the
            // ending one that the ending circle sits inside it. The center distance is truncated
            // to an int, so r0 = 10 and r1 = 2 with centers 7.5 apart gives 7 < 8, which counts as
            // a cone.
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    coneRender = true;

            // Load bitmap.
            int size2 = 2;
            int size1 = 1;
            int size0 = 0;
            int size3 = 3;

            int[][] bitmap = surface.Bitmap;

            const int TAB_SIZE = StubLoader.nextPath;

            // Calculate colors.
            var point = new double[1];
            double[] color;
            byte[] colorTab = new byte[4 * TAB_SIZE];
            // The table is filled as in HideSelection: red at byte 2, green at 1, blue at 0 and
            // alpha at 3.
            for (int i = 0; i < TAB_SIZE; i++)
            {
                point[0] = (t1 - t0) * i / TAB_SIZE + t0;
                color = shading.CalculateColor(point);

                // A new three-byte buffer is allocated for each of the 256 entries.
                byte[] rgbData = new byte[3];
                shading.ColorSpace.ConvertToRgb(color, 0, rgbData, 0, colorOptions);

                colorTab[4 * i + size3] = (byte)alpha;
                colorTab[4 * i + size2] = rgbData[0];
                colorTab[4 * i + size1] = rgbData[1];
                colorTab[4 * i + size0] = rgbData[2];
            }

            for (int yc = 0; yc < height; yc++)
            {
                for (int xc = 0; xc < width; xc++)
                {
                    double xp = xc;
                    double yp = yc;
                    matrix.TransformPoint(ref xp, ref yp);

                    // A point p lies on the circle with center c0 + s(c1 - c0) and radius r0 +
                    // s(r1 - r0) when a s^2 + b s + c = 0, where a (cached above) = |c1 - c0|^2 -
                    // (r1 - r0)^2, b = -2((p - c0) dot (c1 - c0) + r0(r1 - r0)) and c = |p - c0|^2
                    // - r0^2. Only b and c depend on the pixel.
                    double b = -2 * ((xp - x0) * (x1 - x0) + (yp - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (xp - x0) * (xp - x0) + (yp - y0) * (yp - y0) - r0 * r0;

                    double s;
                    int tab;

                    // When a is zero the equation is linear and s = -c / b. This branch does not
                    // apply the negative-radius test used below.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // point, so the pixel is left untouched.
                        double g = b * b - 4 * a * c;

                        if (g < 0)
                            continue;

                        double squareG = Math.Sqrt(g);
                        double s1, s2;
                        // Both branches leave s1 as the smaller root and s2 as the larger, because
                        // dividing by a negative 2a reverses the order of the two numerators.
                        if (a > 0)
                        {
                            s1 = (-b - squareG) / (2 * a);
                            s2 = (-b + squareG) / (2 * a);
                        }
                        else
                        {
                            s2 = (-b - squareG) / (2 * a);
                            s1 = (-b + squareG) / (2 * a);
                        }

                        // In the cone case the smaller root is used unless it falls before the
                        // start with Extend[0] off; otherwise the larger root is used unless it
                        // falls past the end with Extend[1] off. Example: concentric circles with
                        // r0 = 0 and r1 = 100, and a point at distance 50, give a = -10000, b = 0,
                        // c = 2500 and roots -0.5 and 0.5, so s = 0.5.
                        if (coneRender)
                        {
                            if (s1 < 0 && !shading.Extend[0])
                                s = s2;
                            else
                                s = s1;
                        }
                        else
                        {
                            if (s2 > 1 && !shading.Extend[1])
                                s = s1;
                            else
                                s = s2;
                        }
                        // A root whose interpolated radius is negative does not give a real
                        // circle, so the pixel is skipped.
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }

                    // s is scaled straight onto the table, with 0 mapping to entry 0 and 1 to
                    // entry 255. In the concentric example, s = 0.5 gives entry 127.
                    tab = (int)(s * (TAB_SIZE - 1));
                    // Out-of-range indices follow the Extend flags: they are dropped when the flag
                    // is off and clamped to the first or last entry when it is on. Truncation
                    // toward zero also maps s between about -0.0039 and 0 to entry 0.
                    if (tab < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        else
                            tab = 0;
                    }
                    if (tab >= TAB_SIZE)
                    {
                        if (!shading.Extend[1])
                            continue;
                        else
                            tab = TAB_SIZE - 1;
                    }

                    // Copy array.
                    System.Buffer.BlockCopy(colorTab, tab * 4, bitmap[yc], xc * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-strip twin of the int overload above. It uses the same root finding, with table
        /// bytes in R, G, B, A order for byte rows.
        /// </summary>
        internal static void ExitTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Coordinates.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            // Get coordinate points.
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            // Get domain.
            var t0 = 0d;
            var t1 = 1d;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient to cache.
            var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            // check for simple cone or cylinder.
            bool coneRender = false;
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    coneRender = true;

            // Red goes to byte 0, green to 1, blue to 2 and alpha to 3, the order every byte-row
            // writer in this class uses.
            int size0 = 0;
            int size1 = 1;
            int size2 = 2;
            int size3 = 3;

            // Load bitmap.
            byte[][] bitmap = surface.Bitmap;

            const int TAB_SIZE = StubLoader.nextPath;

            // Calculate colors.
            var point = new double[1];
            double[] color;
            byte[] colorTab = new byte[4 * TAB_SIZE];
            byte[] argb = new byte[3];

            for (int i = 0; i < TAB_SIZE; i++)
            {
                point[0] = (t1 - t0) * i / TAB_SIZE + t0;

                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                colorTab[4 * i + size3] = (byte)alpha;
                colorTab[4 * i + size0] = (byte)(argb[0]);
                colorTab[4 * i + size1] = (byte)(argb[1]);
                colorTab[4 * i + size2] = (byte)(argb[2]);
            }

            for (int yc = 0; yc < height; yc++)
            {
                for (int xc = 0; xc < width; xc++)
                {
                    double xp = xc;
                    double yp = yc;
                    matrix.TransformPoint(ref xp, ref yp);

                    // Same coefficients as in the int overload, where their derivation is given.
                    double b = -2D * ((xp - x0) * (x1 - x0) + (yp - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (xp - x0) * (xp - x0) + (yp - y0) * (yp - y0) - r0 * r0;

                    double s;
                    int tab;

                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double g = b * b - 4D * a * c;

                        if (g < 0)
                            continue;

                        double squareG = Math.Sqrt(g);
                        double s1, s2;
                        if (a > 0)
                        {
                            s1 = (-b - squareG) / (2 * a);
                            s2 = (-b + squareG) / (2 * a);
                        }
                        else
                        {
                            s2 = (-b - squareG) / (2 * a);
                            s1 = (-b + squareG) / (2 * a);
                        }

                        if (coneRender)
                        {
                            if (s1 < 0 && !shading.Extend[0])
                                s = s2;
                            else
                                s = s1;
                        }
                        else
                        {
                            if (s2 > 1 && !shading.Extend[1])
                                s = s1;
                            else
                                s = s2;
                        }
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }

                    tab = (int)(s * (TAB_SIZE - 1));
                    if (tab < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        else
                            tab = 0;
                    }
                    if (tab >= TAB_SIZE)
                    {
                        if (!shading.Extend[1])
                            continue;
                        else
                            tab = TAB_SIZE - 1;
                    }

                    // Copy array.
                    System.Buffer.BlockCopy(colorTab, tab * 4, bitmap[yc], xc * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a triangle mesh whose vertices arrive one at a time from a ControlStack decoder.
        /// Each vertex carries a flag saying how it joins the previous triangle, and every complete
        /// triangle goes to FillTriangle, which interpolates the vertex colors across it.
        /// </summary>
        internal static void ReducePlugin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            ControlStack decoder = new ControlStack();
            // When DeployImage rejects the shading, nothing is drawn.
            if (!decoder.DeployImage(shading))
                return;

            // Three pre-built vertices, so the flag-0 path has objects to pass to ProcessNetwork
            // for the second and third corners.
            ActionSite[] triangle = new ActionSite[] { new ActionSite(), new ActionSite(), new ActionSite() };

            // The loop ends once DeploySelection becomes true. Each pass reads one vertex and
            // draws one triangle.
            while (!decoder.DeploySelection)
            {
                ActionSite vertex = new ActionSite();
                // ProcessNetwork reads the next vertex into the given object, using transform and
                // colorOptions, and returns that vertex's flag.
                int ret = decoder.ProcessNetwork(vertex, transform, colorOptions);

                // Flag 0 starts an unconnected triangle from this vertex and the next two read
                // from the stream.
                if (ret == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; i++)
                        decoder.ProcessNetwork(triangle[i], transform, colorOptions);
                }
                else
                {
                    // Flag 1 keeps the previous second and third corners, so the new triangle
                    // shares that edge; any other flag keeps the first and third corners instead.
                    // Example: after (A, B, C), flag 1 with D gives (B, C, D) and flag 2 gives (A,
                    // C, D).
                    if (ret == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;

                }
                // Triangles are drawn in stream order, so a later triangle overwrites any pixels
                // it shares with an earlier one.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-strip twin of the int overload above; only the FillTriangle overload it calls
        /// differs.
        /// </summary>
        internal static void ReducePlugin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            ControlStack decoder = new ControlStack();
            if (!decoder.DeployImage(shading))
                return;

            ActionSite[] triangle = new ActionSite[] { new ActionSite(), new ActionSite(), new ActionSite() };

            while (!decoder.DeploySelection)
            {
                ActionSite vertex = new ActionSite();
                int ret = decoder.ProcessNetwork(vertex, transform, colorOptions);

                if (ret == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; i++)
                        decoder.ProcessNetwork(triangle[i], transform, colorOptions);
                }
                else
                {
                    if (ret == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;

                }
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice of vertices arriving in rows of VerticesPerRow. Two rows are kept at a
        /// time, each cell between them is split into two triangles for FillTriangle, and the newer
        /// row then takes the place of the older one.
        /// </summary>
        internal static void DetachTextFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var size = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0D);
            // Fewer than two vertices per row form no cells, and the upper bound keeps size * 2
            // from overflowing an int. The cast truncates, so 3.7 becomes 3, and a missing entry
            // gives 0, which draws nothing.
            if (size < 2 || size > int.MaxValue / 2)
                return;

            var decoder = new ControlStack();
            if (!decoder.DeployImage(shading))
                return;

            // One buffer holds both rows: indices 0..size-1 are one row and size..2*size-1 the
            // other, and their roles alternate.
            var rows = new ActionSite[size * 2];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new ActionSite();
            // The first row must be read before any cells can be formed; if that read fails,
            // nothing is drawn.
            if (!decoder.ConnectPage(rows, 0, size, transform, colorOptions))
                return;

            int current = 0;

            // The loop ends only when ConnectPage cannot supply another row.
            while (true)
            {
                // t1 is the start of the previously read row and t2 the half that receives the
                // next row. With size 3, the first pass has t1 = 0 and t2 = 3 and the second has
                // t1 = 3 and t2 = 0, so each new row overwrites the row read two passes earlier.
                int t1 = current * size;
                int t2 = (1 - current) * size;
                if (!decoder.ConnectPage(rows, t2, size, transform, colorOptions))
                    return;

                ActionSite[] triangle = new ActionSite[3];
                // For the cell between columns r-1 and r, the first triangle is (old r, new r-1,
                // old r-1).
                for (int r = 1; r < size; r++)
                {
                    triangle[0] = rows[t1 + r];
                    triangle[1] = rows[t2 + r - 1];
                    triangle[2] = rows[t1 + r - 1];

                    FillTriangle(surface, alpha, triangle);

                    // Replacing only the third corner gives (old r, new r-1, new r), the other
                    // half of the cell, which shares the diagonal from old r to new r-1.
                    triangle[2] = rows[t2 + r];

                    FillTriangle(surface, alpha, triangle);
                }
                // Swap halves so the row just read serves as the older row on the next pass.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Byte-strip twin of the int overload above.
        /// </summary>
        internal static void DetachTextFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var size = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0D);
            if (size < 2 || size > int.MaxValue / 2)
                return;

            var decoder = new ControlStack();
            if (!decoder.DeployImage(shading))
                return;

            var rows = new ActionSite[size * 2];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new ActionSite();
            if (!decoder.ConnectPage(rows, 0, size, transform, colorOptions))
                return;

            int current = 0;

            while (true)
            {
                int t1 = current * size;
                int t2 = (1 - current) * size;
                if (!decoder.ConnectPage(rows, t2, size, transform, colorOptions))
                    return;

                ActionSite[] triangle = new ActionSite[3];
                for (int r = 1; r < size; r++)
                {
                    triangle[0] = rows[t1 + r];
                    triangle[1] = rows[t2 + r - 1];
                    triangle[2] = rows[t1 + r - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[t2 + r];

                    FillTriangle(surface, alpha, triangle);
                }
                current = 1 - current;
            }
        }

        #endregion
        #region Private Methods 

        /// <summary>
        /// Builds the matrix that AllocateXmlFile uses to take a device pixel into the shading's
        /// coordinate space. It combines the inverse of the transform with the inverse of the
        /// shading dictionary's own Matrix entry.
        /// </summary>
        private static PdfMatrix GetShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var secondary = new PdfMatrix();
            // When the Matrix entry is absent or not an array, the default-constructed PdfMatrix
            // is used. Otherwise its six numbers are passed to the constructor in array order.
            var matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrix != null)
            {
                secondary = new PdfMatrix(
                    matrix.GetElementAsNumber(0),
                    matrix.GetElementAsNumber(1),
                    matrix.GetElementAsNumber(2),
                    matrix.GetElementAsNumber(3),
                    matrix.GetElementAsNumber(4),
                    matrix.GetElementAsNumber(5));
            }

            var matrix2 = new PdfMatrix(transform);
            matrix2.Invert();

            var secondaryInvert = new PdfMatrix(secondary);
            secondaryInvert.Invert();

            // The product of the two inverses is the matrix returned to AllocateXmlFile, which
            // uses it to map each pixel before the Domain test.
            matrix2.Multiply(secondaryInvert, true);

            return matrix2;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses row y. It writes the crossing's x
        /// through the ref parameter and returns true only when a crossing exists; otherwise x is
        /// left unchanged.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // Don't try to interpolate if both end points lie on the same line.
            if (y0 == y1)
                return false;

            // Don't try to interpolate if the edge does not cross the line.
            if (y0 < y1)
            {
                // Rows are taken half-open, from the lower end inclusive to the upper end
                // exclusive, so a vertex shared by two edges is counted once. For edges spanning
                // 10..20 and 20..30, row 20 belongs only to the second.
                if (y < y0 || y >= y1)
                    return false;
            }
            else
            {
                if (y < y1 || y >= y0)
                    return false;
            }

            // Linear interpolation along the edge: from (0, 0) to (10, 20), row 5 gives x = 0 + 10
            // * 5 / 20 = 2.5.
            x = x0 + (x1 - x0) *
                (y - y0) / (y1 - y0);
            // Return true if we reached here.
            return true;
        }

        /// <summary>
        /// Rasterizes one triangle into an int strip, row by row. For each row it finds the two
        /// edges that cross it, interpolates x and the three vertex color values at those
        /// crossings, and fills the span between them with colors stepped linearly from left to
        /// right. Vertex fields nextPath and userDataHeader serve as x and y, while variableHandle,
        /// categoryAvailable and currentPropStore are color values that are scaled by 255 on
        /// output.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ActionSite[] vertices)
        {
            // The smallest and largest userDataHeader values give the rows the triangle spans.
            double i1 = vertices[0].userDataHeader;
            double i2 = vertices[0].userDataHeader;
            for (int i = 1; i < 3; i++)
            {
                if (i1 > vertices[i].userDataHeader) i1 = vertices[i].userDataHeader;
                if (i2 < vertices[i].userDataHeader) i2 = vertices[i].userDataHeader;
            }

            // Skip triangles without vertical extent.
            if (i1 == i2)
                return;

            // Rows run from the floor of the top to the ceiling of the bottom, so 10.4..29.2
            // becomes rows 10..30. The start is clamped to 0 here and the end to height - 1 below.
            int r0 = (int)Math.Floor(i1);
            int r1 = (int)Math.Ceiling(i2);

            if (r0 < 0)
                r0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            var argb = new byte[4];
            var x = new double[3];
            var y = new double[3];
            var c = new double[3];
            var a = new double[3];

            int lines2 = 2;
            int lines1 = 1;
            int lines0 = 0;
            int lines3 = 3;

            var bitmap = surface.Bitmap;

            argb[lines3] = (byte)alpha;

            if (r1 >= height)
                r1 = height - 1;

            // Scan viewline by viewline.
            for (int viewY = r0; viewY <= r1; viewY++)
            {
                // First check edges crossing this viewline.
                int lines = 0;
                // Edges are taken in the order 0 to 1, 1 to 2, 2 to 0, and their crossings are
                // stored in x, y, c and a in the order found.
                for (int i = 0; i < 3; i++)
                {
                    var start = vertices[i];
                    var end = vertices[(i + 1) % 3];

                    // Interpolate if the edge crosses this viewline.
                    if (StubLoader.IntersectEdge(viewY, start.nextPath, start.userDataHeader, end.nextPath, end.userDataHeader, ref x[lines]))
                    {
                        // The same fraction along the edge that IntersectEdge used for x is
                        // applied to each color value. Here y, c and a hold variableHandle,
                        // categoryAvailable and currentPropStore, not coordinates.
                        y[lines] = start.variableHandle + (end.variableHandle - start.variableHandle) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);
                        c[lines] = start.categoryAvailable + (end.categoryAvailable - start.categoryAvailable) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);
                        a[lines] = start.currentPropStore + (end.currentPropStore - start.currentPropStore) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);

                        lines++;
                    }
                }

                // Only rows with exactly two crossings are filled. The row through the vertex with
                // the largest y, for instance, gets none, because every edge excludes its upper
                // end.
                if (lines != 2)
                    continue;

                // Sort left right.
                int l1;
                int r2;
                int l0, l2;
                // Whichever crossing has the smaller x becomes the left end. l1 and r2 are the
                // pixel bounds, and l0 and l2 record which slots hold the left and right colors.
                if (x[0] < x[1])
                {
                    l1 = (int)Math.Floor(x[0]);
                    r2 = (int)Math.Ceiling(x[1]);
                    l0 = 0;
                    l2 = 1;
                }
                else
                {
                    l1 = (int)Math.Floor(x[1]);
                    r2 = (int)Math.Ceiling(x[0]);
                    l0 = 1;
                    l2 = 0;
                }

                // Clip.
                var viewRasterL = l1;
                // The left bound is clamped to 0 and the right bound to width, which the loop
                // below treats as exclusive.
                var viewRasterR = r2;
                if (viewRasterL < 0) viewRasterL = 0;
                if (viewRasterR > width) viewRasterR = width;

                // Calculate changing steps now that we know the sorting.
                var stepR = (y[l2] - y[l0]) / (r2 - l1);
                // Per-pixel steps use the unclipped span width r2 - l1. Example: left value 0.2
                // and right value 0.6 over 4 pixels give a step of 0.1.
                var stepG = (c[l2] - c[l0]) / (r2 - l1);
                var stepB = (a[l2] - a[l0]) / (r2 - l1);

                // Calculate the current active bounds.
                var currentR = y[l0] + (viewRasterL - l1) * stepR;
                // Starting values are advanced by the number of pixels clipping removed on the
                // left, so colors stay aligned with the unclipped span.
                var currentG = c[l0] + (viewRasterL - l1) * stepG;
                var currentB = a[l0] + (viewRasterL - l1) * stepB;

                // Each pixel first advances one step and then writes, so pixel p gets the value
                // for p + 1 and the last pixel, r2 - 1, receives the right-end color exactly. In
                // the 0.2 to 0.6 example the four pixels get 0.3, 0.4, 0.5 and 0.6.
                for (int first = viewRasterL; first < viewRasterR; first++)
                {
                    currentR += stepR;
                    currentG += stepG;
                    currentB += stepB;

                    // Values are scaled to 0..255 and rounded half up, so 0.5 gives 128.
                    // variableHandle goes to byte 2, categoryAvailable to 1 and currentPropStore
                    // to 0, matching the little-endian layout of an ARGB integer with those values
                    // as red, green and blue.
                    argb[lines2] = (byte)(currentR * 255D + 0.5D);
                    argb[lines1] = (byte)(currentG * 255D + 0.5D);
                    argb[lines0] = (byte)(currentB * 255D + 0.5D);

                    // Copy array.
                    System.Buffer.BlockCopy(argb, 0, bitmap[viewY], first * 4, 4);

                }
            }
        }

        /// <summary>
        /// Byte-strip twin of the int overload above. The three color values go to bytes 0, 1 and 2
        /// of each pixel, with alpha in byte 3.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ActionSite[] vertices)
        {
            double i1 = vertices[0].userDataHeader;
            double i2 = vertices[0].userDataHeader;
            for (int i = 1; i < 3; i++)
            {
                if (i1 > vertices[i].userDataHeader) i1 = vertices[i].userDataHeader;
                if (i2 < vertices[i].userDataHeader) i2 = vertices[i].userDataHeader;
            }

            // Skip triangles without vertical extent.
            if (i1 == i2)
                return;

            int r0 = (int)Math.Floor(i1);
            int r1 = (int)Math.Ceiling(i2);

            if (r0 < 0)
                r0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] argb = new byte[4];
            var x = new double[3];
            var y = new double[3];
            double[] c = new double[3];
            var a = new double[3];

            int size2 = 2;
            int size1 = 1;
            int size0 = 0;
            int size3 = 3;

            var points = surface.Bitmap;

            argb[size3] = (byte)alpha;

            if (r1 >= height)
                r1 = height - 1;

            // Scan viewline by viewline.
            for (int viewY = r0; viewY <= r1; viewY++)
            {
                // First check edges crossing this viewline.
                int lines = 0;
                for (int i = 0; i < 3; i++)
                {
                    var start = vertices[i];
                    var end = vertices[(i + 1) % 3];

                    // Interpolate if the edge crosses this viewline.
                    if (StubLoader.IntersectEdge(viewY, start.nextPath, start.userDataHeader, end.nextPath, end.userDataHeader, ref x[lines]))
                    {
                        y[lines] = start.variableHandle + (end.variableHandle - start.variableHandle) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);
                        c[lines] = start.categoryAvailable + (end.categoryAvailable - start.categoryAvailable) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);
                        a[lines] = start.currentPropStore + (end.currentPropStore - start.currentPropStore) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);

                        lines++;
                    }
                }

                if (lines != 2)
                    continue;

                // Sort left right.
                int l1;
                int l2;
                int l0, l3;
                if (x[0] < x[1])
                {
                    l1 = (int)Math.Floor(x[0]);
                    l2 = (int)Math.Ceiling(x[1]);
                    l0 = 0;
                    l3 = 1;
                }
                else
                {
                    l1 = (int)Math.Floor(x[1]);
                    l2 = (int)Math.Ceiling(x[0]);
                    l0 = 1;
                    l3 = 0;
                }

                // Clip.
                var viewRasterL = l1;
                var viewRasterR = l2;
                if (viewRasterL < 0) viewRasterL = 0;
                if (viewRasterR > width) viewRasterR = width;

                // Calculate changing steps now that we know the sorting.
                var step = (y[l3] - y[l0]) / (l2 - l1);
                var state = (c[l3] - c[l0]) / (l2 - l1);
                var span = (a[l3] - a[l0]) / (l2 - l1);

                // Calculate the current active bounds.
                var currentR = y[l0] + (viewRasterL - l1) * step;
                var currentG = c[l0] + (viewRasterL - l1) * state;
                var currentC = a[l0] + (viewRasterL - l1) * span;

                for (int viewX = viewRasterL; viewX < viewRasterR; viewX++)
                {
                    currentR += step;
                    currentG += state;
                    currentC += span;

                    argb[size0] = (byte)(currentR * 255D + 0.5D);
                    argb[size1] = (byte)(currentG * 255D + 0.5D);
                    argb[size2] = (byte)(currentC * 255D + 0.5D);

                    // Copy array.
                    System.Buffer.BlockCopy(argb, 0, points[viewY], viewX * 4, 4);

                }
            }
        }

        #endregion Private Methods

        #region PdfRenderingSurface

        /// <summary>
        /// Flat-surface form of AllocateXmlFile. The surface is tested for the int and byte kinds,
        /// and pixel (x, y) is found at index y * width + x, or at four times that as a byte
        /// offset; a surface of neither kind receives nothing.
        /// </summary>
        internal static void AllocateXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Calculate matrix.
            var matrix = GetShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            var x0 = domain.GetElementAsNumber(0);
            var x1 = domain.GetElementAsNumber(1);
            var y0 = domain.GetElementAsNumber(2);
            var y1 = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;

            var point = new double[2];
            double[] color;
            byte[] argb = new byte[4];
            argb[3] = (byte)alpha;

            // Int surface: one ARGB integer per pixel in a single array covering the whole bitmap.
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                var intBitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xp = x;
                        double yp = y;
                        matrix.TransformPoint(ref xp, ref yp);

                        if (xp < x0 || xp > x1 || yp < y0 || yp > y1)
                            continue;

                        point[0] = xp;
                        point[1] = yp;

                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                        // Same packing as the strip overload, with the row offset y * width
                        // because the bitmap is one flat array.
                        intBitmap[(y * width) + x] = (alpha << 24) + (argb[0] << 16) + (argb[1] << 8) + (argb[2]);
                    }
                }

                // Returning here keeps the byte path from also running.
                return;
            }

            var byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                var arrayBitmap = byteSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xp = x;
                        double yp = y;
                        matrix.TransformPoint(ref xp, ref yp);

                        if (xp < x0 || xp > x1 || yp < y0 || yp > y1)
                            continue;

                        point[0] = xp;
                        point[1] = yp;

                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                        // argb[3] holds alpha, so the R, G, B, A bytes go to byte offset (y *
                        // width + x) * 4.
                        System.Buffer.BlockCopy(argb, 0, arrayBitmap, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface form of HideSelection. The table byte order is chosen from the surface
        /// kind, and the same table and index code then writes into either array through one
        /// System.Array reference.
        /// </summary>
        internal static void HideSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            // Get coordinate points.
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);

            // Get domain.
            var t0 = 0d;
            var t1 = 1d;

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

            // Cache parameters to increase performance.
            var xDelta = x1 - x0;
            var yDelta = y1 - y0;
            var paramAspectD = xDelta * xDelta + yDelta * yDelta;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            const int TAB_SIZE = StubLoader.nextPath;

            var intSurface = surface as PdfIntRenderingSurface;

            System.Array bitmap = null;

            int off3 = 0;
            int off2 = 0;
            int off1 = 0;
            int off0 = 0;

            // Int surface: red at byte 2, green at 1, blue at 0, alpha at 3, as in the int-strip
            // overload.
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                off3 = 3;
                off2 = 2;
                off1 = 1;
                off0 = 0;
            }
            else
            {
                // Byte surface: red at byte 0, green at 1, blue at 2, alpha at 3.
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    off3 = 3;
                    off2 = 0;
                    off1 = 1;
                    off0 = 2;

                    bitmap = byteSurface.Bitmap;

                }
            }

            // A surface of neither kind leaves bitmap null, so nothing is drawn.
            if (bitmap != null)
            {
                // Calculate colors.
                var point = new double[1];
                double[] color;
                byte[] colorTab = new byte[4 * TAB_SIZE];
                byte[] argb = new byte[3];

                for (int i = 0; i < TAB_SIZE; i++)
                {
                    point[0] = (t1 - t0) * i / TAB_SIZE + t0;

                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                    colorTab[4 * i + off3] = (byte)alpha;
                    colorTab[4 * i + off2] = (byte)(argb[0]);
                    colorTab[4 * i + off1] = (byte)(argb[1]);
                    colorTab[4 * i + off0] = (byte)(argb[2]);
                }

                for (int yc = 0; yc < height; yc++)
                {
                    for (int xc = 0; xc < width; xc++)
                    {
                        double xp = xc;
                        double yp = yc;
                        matrix.TransformPoint(ref xp, ref yp);

                        // Same projection as in the strip overloads. Buffer.BlockCopy works in
                        // bytes for both int[] and byte[], so byte offset (yc * width + xc) * 4
                        // addresses the pixel in either array.
                        int tab = (int)(((xp - x0) * xDelta + (yp - y0) * yDelta) / paramAspectD * (TAB_SIZE - 1));

                        if (tab < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            else
                                tab = 0;
                        }
                        else if (tab >= TAB_SIZE)
                        {
                            if (!shading.Extend[1])
                                continue;
                            else
                                tab = TAB_SIZE - 1;
                        }

                        // Copy array.
                        System.Buffer.BlockCopy(colorTab, tab * 4, bitmap, (yc * width + xc) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface form of ExitTeltanex. Root finding is the same as in the strip overloads,
        /// and the table byte order is chosen from the surface kind.
        /// </summary>
        internal static void ExitTeltanex(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            // Coordinates.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            // Get coordinate points.
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            // Get domain.
            var t0 = 0d;
            var t1 = 1d;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient to cache.
            var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            // check for simple cone or cylinder.
            bool coneRender = false;
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    coneRender = true;

            const int TAB_SIZE = StubLoader.nextPath;

            var intSurface = surface as PdfIntRenderingSurface;

            System.Array bitmap = null;

            int off2 = 0;
            int off1 = 0;
            int off0 = 0;
            int off3 = 0;

            // off0 takes red and off2 takes blue here, so an int surface gets red at byte 2 and
            // blue at byte 0, the same layout as the other int writers.
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                off3 = 3;
                off2 = 0;
                off1 = 1;
                off0 = 2;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    // Byte surface: red at byte 0, green at 1, blue at 2, alpha at 3.
                    off0 = 0;
                    off1 = 1;
                    off2 = 2;
                    off3 = 3;

                    bitmap = byteSurface.Bitmap;

                }
            }

            if (bitmap != null)
            {
                // Calculate colors.
                var point = new double[1];
                double[] color;
                byte[] colorTab = new byte[4 * TAB_SIZE];
                byte[] argb = new byte[3];

                for (int i = 0; i < TAB_SIZE; i++)
                {
                    point[0] = (t1 - t0) * i / TAB_SIZE + t0;

                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, argb, 0, colorOptions);

                    colorTab[4 * i + off3] = (byte)alpha;
                    colorTab[4 * i + off0] = (byte)(argb[0]);
                    colorTab[4 * i + off1] = (byte)(argb[1]);
                    colorTab[4 * i + off2] = (byte)(argb[2]);
                }

                for (int yc = 0; yc < height; yc++)
                {
                    for (int xc = 0; xc < width; xc++)
                    {
                        double xp = xc;
                        double yp = yc;
                        matrix.TransformPoint(ref xp, ref yp);

                        // Same coefficients as in the int-strip overload, where their derivation
                        // is given.
                        double b = -2 * ((xp - x0) * (x1 - x0) + (yp - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (xp - x0) * (xp - x0) + (yp - y0) * (yp - y0) - r0 * r0;

                        double s;
                        int tab;

                        if (a == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            double g = b * b - 4 * a * c;

                            if (g < 0)
                                continue;

                            double squareG = Math.Sqrt(g);
                            double s1, s2;
                            if (a > 0)
                            {
                                s1 = (-b - squareG) / (2 * a);
                                s2 = (-b + squareG) / (2 * a);
                            }
                            else
                            {
                                s2 = (-b - squareG) / (2 * a);
                                s1 = (-b + squareG) / (2 * a);
                            }

                            if (coneRender)
                            {
                                if (s1 < 0 && !shading.Extend[0])
                                    s = s2;
                                else
                                    s = s1;
                            }
                            else
                            {
                                if (s2 > 1 && !shading.Extend[1])
                                    s = s1;
                                else
                                    s = s2;
                            }
                            if (r0 + s * (r1 - r0) < 0)
                                continue;
                        }

                        tab = (int)(s * (TAB_SIZE - 1));
                        if (tab < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            else
                                tab = 0;
                        }
                        if (tab >= TAB_SIZE)
                        {
                            if (!shading.Extend[1])
                                continue;
                            else
                                tab = TAB_SIZE - 1;
                        }

                        // Copy array.
                        System.Buffer.BlockCopy(colorTab, tab * 4, bitmap, (yc * width + xc) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface form of ReducePlugin; the vertex flags are handled exactly as in the strip
        /// overloads.
        /// </summary>
        internal static void ReducePlugin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            ControlStack decoder = new ControlStack();
            if (!decoder.DeployImage(shading))
                return;

            ActionSite[] triangle = new ActionSite[] { new ActionSite(), new ActionSite(), new ActionSite() };

            while (!decoder.DeploySelection)
            {
                ActionSite vertex = new ActionSite();
                int ret = decoder.ProcessNetwork(vertex, transform, colorOptions);

                if (ret == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; i++)
                        decoder.ProcessNetwork(triangle[i], transform, colorOptions);
                }
                else
                {
                    if (ret == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;

                }
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Flat-surface form of DetachTextFile; rows alternate between the two halves of the buffer
        /// exactly as in the strip overloads.
        /// </summary>
        internal static void DetachTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var size = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0D);
            if (size < 2 || size > int.MaxValue / 2)
                return;

            var decoder = new ControlStack();
            if (!decoder.DeployImage(shading))
                return;

            var rows = new ActionSite[size * 2];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new ActionSite();
            if (!decoder.ConnectPage(rows, 0, size, transform, colorOptions))
                return;

            int current = 0;

            while (true)
            {
                int t1 = current * size;
                int t2 = (1 - current) * size;
                if (!decoder.ConnectPage(rows, t2, size, transform, colorOptions))
                    return;

                ActionSite[] triangle = new ActionSite[3];
                for (int r = 1; r < size; r++)
                {
                    triangle[0] = rows[t1 + r];
                    triangle[1] = rows[t2 + r - 1];
                    triangle[2] = rows[t1 + r - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[t2 + r];

                    FillTriangle(surface, alpha, triangle);
                }
                current = 1 - current;
            }
        }

        /// <summary>
        /// Flat-surface form of FillTriangle. Channel offsets are chosen from the surface kind, and
        /// each pixel is written at byte offset (viewY * width + first) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ActionSite[] vertices)
        {
            double i1 = vertices[0].userDataHeader;
            double i2 = vertices[0].userDataHeader;
            for (int i = 1; i < 3; i++)
            {
                if (i1 > vertices[i].userDataHeader) i1 = vertices[i].userDataHeader;
                if (i2 < vertices[i].userDataHeader) i2 = vertices[i].userDataHeader;
            }

            // Skip triangles without vertical extent.
            if (i1 == i2)
                return;

            int r0 = (int)Math.Floor(i1);
            int r1 = (int)Math.Ceiling(i2);

            if (r0 < 0)
                r0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] argb = new byte[4];
            var x = new double[3];
            var y = new double[3];
            var c = new double[3];
            var a = new double[3];

            System.Array points = null;

            int off2 = 0;
            int off1 = 0;
            int off0 = 0;
            int off3 = 0;

            // Int surface: variableHandle goes to byte 2, categoryAvailable to 1, currentPropStore
            // to 0 and alpha to 3.
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                points = intSurface.Bitmap;

                off3 = 3;
                off2 = 2;
                off1 = 1;
                off0 = 0;
            }
            else
            {
                // Byte surface: variableHandle goes to byte 0, categoryAvailable to 1,
                // currentPropStore to 2 and alpha to 3.
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    off0 = 2;
                    off1 = 1;
                    off2 = 0;
                    off3 = 3;

                    points = byteSurface.Bitmap;

                }
            }

            // Alpha is set once per triangle; only the three color bytes change from pixel to
            // pixel.
            argb[off3] = (byte)alpha;

            if (r1 >= height)
                r1 = height - 1;

            // Scan viewline by viewline.
            for (int viewY = r0; viewY <= r1; viewY++)
            {
                // First check edges crossing this viewline.
                int lines = 0;
                for (int i = 0; i < 3; i++)
                {
                    var start = vertices[i];
                    var end = vertices[(i + 1) % 3];

                    // Interpolate if the edge crosses this viewline.
                    if (StubLoader.IntersectEdge(viewY, start.nextPath, start.userDataHeader, end.nextPath, end.userDataHeader, ref x[lines]))
                    {
                        y[lines] = start.variableHandle + (end.variableHandle - start.variableHandle) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);
                        c[lines] = start.categoryAvailable + (end.categoryAvailable - start.categoryAvailable) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);
                        a[lines] = start.currentPropStore + (end.currentPropStore - start.currentPropStore) *
                            (viewY - start.userDataHeader) / (end.userDataHeader - start.userDataHeader);

                        lines++;
                    }
                }

                if (lines != 2)
                    continue;

                // Sort left right.
                int l1;
                int r2;
                int l0, l2;
                if (x[0] < x[1])
                {
                    l1 = (int)Math.Floor(x[0]);
                    r2 = (int)Math.Ceiling(x[1]);
                    l0 = 0;
                    l2 = 1;
                }
                else
                {
                    l1 = (int)Math.Floor(x[1]);
                    r2 = (int)Math.Ceiling(x[0]);
                    l0 = 1;
                    l2 = 0;
                }

                // Clip.
                var viewRasterL = l1;
                var viewRasterR = r2;
                if (viewRasterL < 0) viewRasterL = 0;
                if (viewRasterR > width) viewRasterR = width;

                // Calculate changing steps now that we know the sorting.
                var stepR = (y[l2] - y[l0]) / (r2 - l1);
                var stepG = (c[l2] - c[l0]) / (r2 - l1);
                var stepB = (a[l2] - a[l0]) / (r2 - l1);

                // Calculate the current active bounds.
                var currentR = y[l0] + (viewRasterL - l1) * stepR;
                var currentG = c[l0] + (viewRasterL - l1) * stepG;
                var currentB = a[l0] + (viewRasterL - l1) * stepB;

                // Same advance-then-write stepping as in the strip overloads, so the last pixel of
                // each span receives the right-end color.
                for (int first = viewRasterL; first < viewRasterR; first++)
                {
                    currentR += stepR;
                    currentG += stepG;
                    currentB += stepB;

                    argb[off2] = (byte)(currentR * 255D + 0.5D);
                    argb[off1] = (byte)(currentG * 255D + 0.5D);
                    argb[off0] = (byte)(currentB * 255D + 0.5D);

                    // Copy array.
                    System.Buffer.BlockCopy(argb, 0, points, (viewY * width + first) * 4, 4);

                }
            }
        }

        #endregion PdfRenderingSurface

    }
}
