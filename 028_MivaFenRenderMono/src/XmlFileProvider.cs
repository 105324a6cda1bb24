/*
 * Renders PDF smooth shadings into 32-bit pixel bitmaps. Function-based shadings are sampled at
 * every pixel. Axial and radial shadings look up a 256-entry colour table that is built once per
 * call. Free-form and lattice triangle meshes are filled triangle by triangle, with colour
 * interpolated across each one. Every kind comes in three forms: strip surfaces whose rows are
 * separate int[] or byte[] arrays, and a plain PdfRenderingSurface whose single flat buffer is
 * addressed as (y * width + x) * 4 bytes. Pixels that a shading does not cover are skipped, so
 * whatever the surface already held stays visible there.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// All members are static and the class keeps no mutable state. Each call allocates its own
    /// colour table, vertex buffers and scratch arrays, so separate calls share nothing through
    /// this class.
    /// </summary>
    internal class XmlFileProvider
    {
        // Number of entries in the gradient color table
        internal const int activeUserData = 256;

        // Function that matches the coordinate transformation of the shading pattern
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            // The shading's own Matrix entry is optional. When it is absent or is not an array,
            // the default-constructed PdfMatrix is used in its place.
            var shadingMatrix = new PdfMatrix();
            var cosArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (cosArray != null)
            {
                // The six array entries are passed to the PdfMatrix constructor in array order.
                shadingMatrix = new PdfMatrix(cosArray.GetElementAsNumber(0), cosArray.GetElementAsNumber(1),
                                              cosArray.GetElementAsNumber(2), cosArray.GetElementAsNumber(3),
                                              cosArray.GetElementAsNumber(4), cosArray.GetElementAsNumber(5));
            }

            // Inverting the device matrix takes a pixel position back into pattern space. The
            // inverted shading matrix is then multiplied in, so a single TransformPoint call
            // carries a device pixel straight into the space where the Domain is defined.
            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            var patternMatrix = new PdfMatrix(shadingMatrix);
            patternMatrix.Invert();
            newMatrix.Multiply(patternMatrix, true);
            return newMatrix;
        }

        // Finds where a scan row crosses an edge of the triangle
        private static bool IntersectScanLine(int scanY, double x1, double y1, double x2, double y2, ref double intersectX)
        {
            // A horizontal edge has no single crossing with a scan row and would make the division
            // below divide by zero. It reports no intersection, and the triangle's other two edges
            // then bound that row.
            if (y1 == y2)
            {
                return false;
            }

            // Both endpoints count as on the edge, whichever order they come in. A row through a
            // vertex therefore hits both edges that meet there.
            if (y1 < y2)
            {
                if (scanY < y1 || scanY > y2)
                {
                    return false;
                }
            }
            else if (scanY < y2 || scanY > y1)
            {
                return false;
            }

            // Linear interpolation along the edge. For the edge (0,0)-(10,20) and scanY 5,
            // intersectX = 0 + 10 * 5 / 20 = 2.5. The ref parameter is written only when true is
            // returned.
            intersectX = x1 + ((x2 - x1) * (scanY - y1)) / (y2 - y1);

            return true;
        }

        //Function that draws a smooth shading
        internal static void OpenPackage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // One combined matrix maps each pixel into domain space, so the per-pixel work is a
            // single TransformPoint.
            PdfMatrix newMatrix = GetInverseShadingMatrix(shading, matrix);
            if (newMatrix == null)
            {
                return;
            }

            // A missing Domain falls back to [0 1 0 1], the unit square. A Domain with fewer than
            // four numbers draws nothing.
            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            // Elements 0 and 1 bound the x range and elements 2 and 3 bound the y range.
            double x0 = cosDomain.GetElementAsNumber(0);
            double x1 = cosDomain.GetElementAsNumber(1);
            double y0 = cosDomain.GetElementAsNumber(2);
            double y1 = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            // point and rgbColor are reused for every pixel. CalculateColor receives the same
            // two-element array each time, refilled with the current domain position.
            var point = new double[2];
            double[] color;
            var rgbColor = new byte[4];
            rgbColor[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;

            // Every pixel of the surface is visited at integer device positions. The cost
            // therefore grows with width times height, however small the part of the surface the
            // domain covers.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double userX = x;
                    double userY = y;
                    newMatrix.TransformPoint(ref userX, ref userY);

                    // The bounds are inclusive, so a point exactly on the domain edge is still
                    // coloured.
                    if (userX < x0 || userX > x1 || userY < y0 || userY > y1)
                    {
                        // if we are out of shading domain
                        continue;
                    }

                    point[0] = userX;
                    point[1] = userY;
                    // CalculateColor returns components in the shading's colour space.
                    // ConvertToRgb then writes the RGB bytes into rgbColor, starting at index 0.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
                    // Packs alpha into the top byte and R, G, B below it. For example, alpha 255
                    // with RGB (16, 32, 48) gives the bits 0xFF102030; that int is negative
                    // whenever alpha is 128 or more.
                    bitmap[y][x] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
                }
            }
        }

        // Function that draws a smooth shading
        internal static void OpenPackage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // The domain mapping and bounds match the int strip version; only the way a pixel is
            // stored differs.
            PdfMatrix newMatrix = GetInverseShadingMatrix(shading, matrix);
            if (newMatrix == null)
            {
                return;
            }

            // Same fallback domain [0 1 0 1], and nothing is drawn when fewer than four numbers
            // are given.
            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double x0 = cosDomain.GetElementAsNumber(0);
            double x1 = cosDomain.GetElementAsNumber(1);
            double y0 = cosDomain.GetElementAsNumber(2);
            double y1 = cosDomain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            var point = new double[2];
            double[] color;
            var rgbColor = new byte[4];
            // Index 3 matters here: the four bytes copied per pixel are R, G, B from ConvertToRgb,
            // followed by this alpha.
            rgbColor[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            // Rows are separate arrays, so a pixel is located by indexing bitmap[y] at byte x * 4
            // rather than by a flat offset.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double userX = x;
                    double userY = y;
                    newMatrix.TransformPoint(ref userX, ref userY);

                    if (userX < x0 || userX > x1 || userY < y0 || userY > y1)
                    {
                        // if we are out of shading domain
                        continue;
                    }

                    point[0] = userX;
                    point[1] = userY;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);

                    // BlockCopy counts in bytes, so pixel x = 10 fills bytes 40 to 43 of its row.
                    System.Buffer.BlockCopy(rgbColor, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        // Function that draws a shading of axial type
        internal static void FormatActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // Axial shading needs Coords x0 y0 x1 y1. Without the array, or with fewer than four
            // numbers, nothing is drawn.
            var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double x1 = cosCoords.GetElementAsNumber(2);
            double y1 = cosCoords.GetElementAsNumber(3);

            // The parameter range t0..t1 defaults to 0..1. A Domain with fewer than two numbers
            // keeps these defaults.
            double t0 = 0;
            double t1 = 1;
            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // A is the squared axis length. Projecting a point onto the axis and dividing by A
            // gives its position along the axis: 0 at (x0, y0) and 1 at (x1, y1).
            double dx = x1 - x0;
            double dy = y1 - y0;
            double A = (dx * dx + dy * dy);

            // Only the device matrix is inverted here. Unlike the function-based path, no shading
            // Matrix entry is applied.
            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // generate the array of color for gradient
            int[][] bitmap = surface.Bitmap;
            // With these indices each table entry is stored as B, G, R, A: blue at byte 0, green
            // at 1, red at 2 and alpha at 3. BlockCopy lays these bytes into the int row
            // unchanged. On a little-endian platform that is the same layout as alpha << 24 | R <<
            // 16 | G << 8 | B.
            int index2 = 3;
            int index1 = 2;
            int index0 = 1;
            int index = 0;
            var point = new double[1];
            double[] color;
            var gradient = new byte[activeUserData * 4];
            var rgbColor = new byte[3];
            // The shading function runs 256 times per call instead of once per pixel. Entry i
            // samples t = t0 + (t1 - t0) * i / 256. With the default domain, entry 0 is t = 0,
            // entry 128 is 0.5 and entry 255 is about 0.996, so t1 itself is never sampled.
            for (int i = 0; i < activeUserData; i++)
            {
                point[0] = ((t1 - t0) * i) / activeUserData + t0;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
                gradient[(4 * i) + index2] = (byte)alpha;
                gradient[(4 * i) + index1] = rgbColor[0];
                gradient[(4 * i) + index0] = rgbColor[1];
                gradient[(4 * i) + index] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double userX = x;
                    double userY = y;
                    newMatrix.TransformPoint(ref userX, ref userY);

                    // Axis position scaled to 0..255 and truncated. For Coords (0,0)-(100,0), a
                    // point that maps to user (50, 7) gives 50 * 100 / 10000 * 255 = 127.5, so
                    // entry 127; its y does not matter because the axis is horizontal. The cast
                    // truncates toward zero, so positions just below 0 (above -1/255) land on
                    // entry 0 without reaching the Extend test.
                    int offset = (int)(((userX - x0) * dx + (userY - y0) * dy) / A * 255);
                    // Before the start point, the pixel gets the first colour only if Extend[0] is
                    // set; otherwise it is left untouched.
                    if (offset < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offset = 0;
                    }
                    else if (offset >= activeUserData)
                    {
                        // offset reaches 256 only once the position exceeds 256/255. Points up to
                        // that far past the end therefore keep entry 255 without consulting
                        // Extend[1].
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offset = 255;
                    }

                    // Copies the four table bytes at offset * 4 into the pixel at byte x * 4 of
                    // row y.
                    System.Buffer.BlockCopy(gradient, offset * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        // Function that draws a shading of axial type
        internal static void FormatActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // Coords, Domain and Extend are handled exactly as in the int strip version.
            var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double x1 = cosCoords.GetElementAsNumber(2);
            double y1 = cosCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double A = (dx * dx + dy * dy);

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // generate the array of color for gradient
            int index0 = 0;
            // For byte rows each table entry is laid out R, G, B, A, the same order the
            // function-based byte path writes.
            int index1 = 1;
            int index2 = 2;
            int index = 3;
            byte[][] bitmap = surface.Bitmap;
            var point = new double[1];
            double[] color;
            var gradient = new byte[activeUserData * 4];
            var rgbColor = new byte[3];
            // Entry i samples t = t0 + (t1 - t0) * i / 256, giving 256 evenly spaced colours that
            // never reach t1.
            for (int i = 0; i < activeUserData; i++)
            {
                point[0] = ((t1 - t0) * i) / activeUserData + t0;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
                gradient[(4 * i) + index] = (byte)alpha;
                gradient[(4 * i) + index0] = rgbColor[0];
                gradient[(4 * i) + index1] = rgbColor[1];
                gradient[(4 * i) + index2] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double userX = x;
                    double userY = y;
                    newMatrix.TransformPoint(ref userX, ref userY);
                    // Position along the axis times 255, truncated toward zero. The start point
                    // gives 0 and the end point gives 255.
                    int offset = (int)(((userX - x0) * dx + (userY - y0) * dy) / A * 255);
                    if (offset < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offset = 0;
                    }
                    else if (offset >= activeUserData)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offset = 255;
                    }

                    // Each pixel occupies 4 bytes of its row, starting at x * 4.
                    System.Buffer.BlockCopy(gradient, offset * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        // Function that draws a shading of radial type
        internal static void SearchTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // Radial shading needs Coords x0 y0 r0 x1 y1 r1. Fewer than six numbers, or no array,
            // draws nothing.
            var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double r0 = cosCoords.GetElementAsNumber(2);
            double x1 = cosCoords.GetElementAsNumber(3);
            double y1 = cosCoords.GetElementAsNumber(4);
            double r1 = cosCoords.GetElementAsNumber(5);

            // s0..s1 is the parameter range spread across the colour table. It defaults to 0..1
            // and is read from Domain only when at least two numbers are present.
            double s0 = 0;
            double s1 = 1;
            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null && cosDomain.Length > 1)
            {
                s0 = cosDomain.GetElementAsNumber(0);
                s1 = cosDomain.GetElementAsNumber(1);
            }

            // The shading is a family of circles. Circle t has centre (x0, y0) + t * ((x1, y1) -
            // (x0, y0)) and radius r0 + t * (r1 - r0). A point lies on circle t when a*t^2 + B*t +
            // C = 0. Coefficient a depends only on Coords, so it is computed once here; B and C
            // change per pixel.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // isInverseShade is set when the end circle is smaller and its centre lies within r0 -
            // r1 of the start centre, that is, the end circle sits inside the start circle. The
            // distance is truncated to an int first: with r0 - r1 = 3, a distance of 2.9 counts as
            // inside, but 3.0 does not.
            bool isInverseShade = false;
            if (r0 > r1)
            {
                if ((int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    isInverseShade = true;
                }
            }

            // generate the array of color for gradient
            int index2 = 2;
            // The table uses the same B, G, R, A byte order as the axial int rows: red at 2, green
            // at 1, blue at 0 and alpha at 3.
            int index1 = 1;
            int index0 = 0;
            int index = 3;
            int[][] bitmap = surface.Bitmap;
            var point = new double[1];
            double[] color;
            var gradient = new byte[activeUserData * 4];
            var rgbColor = new byte[3];
            // Entry i holds the colour for s = s0 + (s1 - s0) * i / 256.
            for (int i = 0; i < activeUserData; i++)
            {
                point[0] = ((s1 - s0) * i) / activeUserData + s0;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
                gradient[(4 * i) + index] = (byte)alpha;
                gradient[(4 * i) + index2] = rgbColor[0];
                gradient[(4 * i) + index1] = rgbColor[1];
                gradient[(4 * i) + index0] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double userX = x;
                    double userY = y;
                    newMatrix.TransformPoint(ref userX, ref userY);
                    // Let d = point - (x0, y0), e = (x1, y1) - (x0, y0) and dr = r1 - r0. The
                    // circle condition |d - t*e|^2 = (r0 + t*dr)^2 then expands to a*t^2 + B*t + C
                    // = 0 with these B and C.
                    double B = -2 * ((userX - x0) * (x1 - x0) + (userY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (userX - x0) * (userX - x0) + (userY - y0) * (userY - y0) - (r0 * r0);

                    double offset;
                    // When a is 0 the equation is linear, so t = -C / B. This case also bypasses
                    // the negative-radius test further down.
                    if (a == 0)
                    {
                        offset = -C / B;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // point.
                        double delta = (B * B) - (4 * a * C);
                        if (delta < 0)
                        {
                            // this point is not on the shadow
                            continue;
                        }

                        double sqrtDelta = Math.Sqrt(delta);
                        double t0;
                        double t1;
                        // Orders the two roots so that t1 is always the larger one. Dividing by a
                        // negative a swaps which formula gives the larger value.
                        if (a > 0)
                        {
                            t0 = (-B - sqrtDelta) / (2 * a);
                            t1 = (-B + sqrtDelta) / (2 * a);
                        }
                        else
                        {
                            t1 = (-B - sqrtDelta) / (2 * a);
                            t0 = (-B + sqrtDelta) / (2 * a);
                        }

                        // Normally the larger root wins, since later circles cover earlier ones.
                        // The smaller root is used only when the larger one lies past 1 and
                        // Extend[1] is off. When the end circle lies inside the start circle, the
                        // preference reverses: the smaller root wins unless it lies before 0 and
                        // Extend[0] is off.
                        if (isInverseShade)
                        {
                            if (t0 < 0 && !shading.Extend[0])
                            {
                                offset = t1;
                            }
                            else
                            {
                                offset = t0;
                            }
                        }
                        else
                        {
                            if (t1 > 1 && !shading.Extend[1])
                            {
                                offset = t0;
                            }
                            else
                            {
                                offset = t1;
                            }
                        }

                        // A root whose circle would have a negative radius gives no colour. The
                        // pixel is skipped rather than falling back to the other root.
                        if (r0 + offset * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Worked case: concentric circles at the origin with r0 = 0 and r1 = 10 give a
                    // = -100. The user point (5, 0) gives B = 0, C = 25 and delta = 10000, so the
                    // roots are 0.5 and -0.5. The chosen t is 0.5, which selects entry 127.
                    var offsetInt = (int)(offset * 255);

                    // Clamped as in the axial path, but as two separate tests, because the linear
                    // case can produce any t.
                    if (offsetInt < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offsetInt = 0;
                    }

                    if (offsetInt >= activeUserData)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offsetInt = 255;
                    }

                    // Copies table entry offsetInt into the pixel at byte x * 4 of row y.
                    System.Buffer.BlockCopy(gradient, offsetInt * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        // Function that draws a shading of radial type
        internal static void SearchTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // The circle equations, root choice and Extend handling match the int strip version;
            // only the byte layout differs.
            var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double r0 = cosCoords.GetElementAsNumber(2);
            double x1 = cosCoords.GetElementAsNumber(3);
            double y1 = cosCoords.GetElementAsNumber(4);
            double r1 = cosCoords.GetElementAsNumber(5);

            double s0 = 0;
            double s1 = 1;
            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null && cosDomain.Length > 1)
            {
                s0 = cosDomain.GetElementAsNumber(0);
                s1 = cosDomain.GetElementAsNumber(1);
            }

            // Quadratic coefficient of the circle equation, fixed for the whole call.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // Marks the case where the end circle lies inside a larger start circle, which flips
            // the root preference below.
            bool isInverseShade = false;
            if (r0 > r1)
            {
                if ((int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    isInverseShade = true;
                }
            }

            // generate the array of color for gradient
            int index0 = 0;
            // Byte rows receive each entry as R, G, B, A.
            int index1 = 1;
            int index2 = 2;
            int index = 3;
            byte[][] bitmap = surface.Bitmap;
            var point = new double[1];
            double[] color;
            var gradient = new byte[activeUserData * 4];
            var rgbColor = new byte[3];
            // One colour lookup per table slot, covering s0 up to just below s1.
            for (int i = 0; i < activeUserData; i++)
            {
                point[0] = ((s1 - s0) * i) / activeUserData + s0;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
                gradient[(4 * i) + index] = (byte)alpha;
                gradient[(4 * i) + index0] = rgbColor[0];
                gradient[(4 * i) + index1] = rgbColor[1];
                gradient[(4 * i) + index2] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double userX = x;
                    double userY = y;
                    newMatrix.TransformPoint(ref userX, ref userY);
                    // Per-pixel coefficients of a*t^2 + B*t + C = 0 for the point just mapped into
                    // shading space.
                    double B = -2 * ((userX - x0) * (x1 - x0) + (userY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (userX - x0) * (userX - x0) + (userY - y0) * (userY - y0) - (r0 * r0);

                    double offset;
                    if (a == 0)
                    {
                        // Linear case: a single solution, with no negative-radius check.
                        offset = -C / B;
                    }
                    else
                    {
                        double delta = (B * B) - (4 * a * C);
                        if (delta < 0)
                        {
                            // this point is not on the shadow
                            continue;
                        }

                        double sqrtDelta = Math.Sqrt(delta);
                        double t0;
                        double t1;
                        // Ensures t1 >= t0 for either sign of a.
                        if (a > 0)
                        {
                            t0 = (-B - sqrtDelta) / (2 * a);
                            t1 = (-B + sqrtDelta) / (2 * a);
                        }
                        else
                        {
                            t1 = (-B - sqrtDelta) / (2 * a);
                            t0 = (-B + sqrtDelta) / (2 * a);
                        }

                        // The inverse case prefers the smaller root, the normal case the larger
                        // one; each falls back to the other root only when the preferred one lies
                        // outside its end and that end is not extended.
                        if (isInverseShade)
                        {
                            if (t0 < 0 && !shading.Extend[0])
                            {
                                offset = t1;
                            }
                            else
                            {
                                offset = t0;
                            }
                        }
                        else
                        {
                            if (t1 > 1 && !shading.Extend[1])
                            {
                                offset = t0;
                            }
                            else
                            {
                                offset = t1;
                            }
                        }

                        // Skips points whose chosen circle has a negative radius.
                        if (r0 + offset * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // t times 255, truncated: t = 0.5 gives 127, and t = 1 gives 255, the last
                    // table entry.
                    var offsetInt = (int)(offset * 255);

                    if (offsetInt < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offsetInt = 0;
                    }

                    if (offsetInt >= activeUserData)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offsetInt = 255;
                    }

                    // Byte x * 4 of row y receives the entry's R, G, B, A.
                    System.Buffer.BlockCopy(gradient, offsetInt * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        // Function that draws a free-form triangle mesh shading
        internal static void ClearBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // create the controller
            var controller = new ControlProvider();
            // If ReduceAssistant returns false, the shading is not drawn at all. It must succeed
            // before any OpenIcon call.
            if (!controller.ReduceAssistant(shading))
            {
                return;
            }

            // The three slots start as fresh objects, so OpenIcon has objects to fill if the first
            // flag read is 0.
            var triangle = new CommandSite[3] {new CommandSite(), new CommandSite(), new CommandSite()};

            // Reads vertices until ToggleAspect turns true; each pass draws exactly one triangle.
            while (!controller.ToggleAspect)
            {
                var vertex = new CommandSite();
                // OpenIcon fills the new vertex and returns its flag, which decides how the vertex
                // joins the previous triangle.
                int flag = controller.OpenIcon(vertex, matrix, conversionOptions);
                // Flag 0 starts a fresh triangle: two more vertices are read straight into slots 1
                // and 2, and the flags they return are ignored.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        controller.OpenIcon(triangle[i], matrix, conversionOptions);
                    }
                }
                else if (flag == 1)
                {
                    // Flag 1 reuses the previous triangle's last two vertices. With A B C followed
                    // by D, the new triangle is B C D.
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else
                {
                    // Any other flag keeps the first vertex and the previous last one, fanning
                    // around it. With A B C followed by D, the new triangle is A C D.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // draw a triangle of a mesh
                FillTriangle(surface, alpha, triangle);
            }
        }

        // Function that draws a free-form triangle mesh shading
        internal static void ClearBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // create the controller
            var controller = new ControlProvider();
            // Same vertex-reading protocol as the int strip version; nothing is drawn unless
            // ReduceAssistant succeeds.
            if (!controller.ReduceAssistant(shading))
            {
                return;
            }

            var triangle = new CommandSite[3] {new CommandSite(), new CommandSite(), new CommandSite()};

            // One triangle is drawn per vertex read, until ToggleAspect becomes true.
            while (!controller.ToggleAspect)
            {
                var vertex = new CommandSite();
                int flag = controller.OpenIcon(vertex, matrix, conversionOptions);
                // A 0 flag reads three vertices in total for a brand new triangle.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        controller.OpenIcon(triangle[i], matrix, conversionOptions);
                    }
                }
                else if (flag == 1)
                {
                    // Shares the edge between the previous second and third vertices.
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else
                {
                    // Shares the edge between the previous first and third vertices.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // draw a triangle of a mesh
                FillTriangle(surface, alpha, triangle);
            }
        }

        // Function that draws a lattice-form triangle mesh shading
        internal static void FindContext(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // VerticesPerRow defaults to 0 when absent, which fails the check. The upper bound
            // keeps verticesPerRow * 2 from overflowing an int. Non-integer values pass and are
            // truncated by the cast below, so 3.7 becomes 3.
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
            {
                return;
            }

            int verticesPerRow = (int)verticesPerRowValue;

            // create the controller
            var controller = new ControlProvider();
            // As with free-form meshes, nothing is drawn unless ReduceAssistant succeeds.
            if (!controller.ReduceAssistant(shading))
            {
                return;
            }

            // Two rows of vertices are kept: slots 0 to n-1 and slots n to 2n-1, used in turn as
            // the current row and the next row.
            var shadingVertices = new CommandSite[verticesPerRow * 2];
            for (int i = 0; i < shadingVertices.Length; i++)
            {
                shadingVertices[i] = new CommandSite();
            }

            // The first row goes into slots 0 to n-1. If it cannot be read, nothing is drawn.
            if (!controller.FreeStore(shadingVertices, 0, verticesPerRow, matrix, conversionOptions))
            {
                return;
            }

            // index selects which half holds the row already read. The loop ends only when
            // FreeStore fails to read a further row.
            int index = 0;
            while (true)
            {
                // For n = 3 and index 0, the current row is slots 0-2 and the next row is read
                // into slots 3-5. After the swap the roles flip, and the following row overwrites
                // slots 0-2.
                int activeBand = index * verticesPerRow;
                int nextBand = (1 - index) * verticesPerRow;

                // Read the next row of vertices
                if (!controller.FreeStore(shadingVertices, nextBand, verticesPerRow, matrix, conversionOptions))
                {
                    return;
                }

                // triangle holds references only, so it can be reused: the second triangle of each
                // cell keeps slots 0 and 1 and replaces slot 2.
                var triangle = new CommandSite[3];

                // Draw triangles of mesh
                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Draw the upper triangle
                    triangle[0] = shadingVertices[activeBand + i];
                    // Each cell between columns i-1 and i is split along the diagonal from
                    // current[i] to next[i-1]. For n = 3, i = 1 and index 0, the two triangles are
                    // slots (1, 3, 0) and (1, 3, 4).
                    triangle[1] = shadingVertices[nextBand + i - 1];
                    triangle[2] = shadingVertices[activeBand + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    // Draw the lower triangle
                    triangle[2] = shadingVertices[nextBand + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // swap the rows
                index = 1 - index;
            }
        }

        // Function that draws a lattice-form triangle mesh shading
        internal static void FindContext(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
        {
            // Rejects a missing, too-small or overflowing row length before anything is allocated.
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
            {
                return;
            }

            int verticesPerRow = (int)verticesPerRowValue;

            // create the controller
            var controller = new ControlProvider();
            if (!controller.ReduceAssistant(shading))
            {
                return;
            }

            // Room for two rows of n vertices each, filled alternately.
            var shadingVertices = new CommandSite[verticesPerRow * 2];
            for (int i = 0; i < shadingVertices.Length; i++)
            {
                shadingVertices[i] = new CommandSite();
            }

            // The first row must be readable, or nothing is drawn.
            if (!controller.FreeStore(shadingVertices, 0, verticesPerRow, matrix, conversionOptions))
            {
                return;
            }

            int index = 0;
            while (true)
            {
                // activeBand is the row already read; nextBand is the half that FreeStore
                // overwrites next.
                int activeBand = index * verticesPerRow;
                int nextBand = (1 - index) * verticesPerRow;

                // Read the next row of vertices
                if (!controller.FreeStore(shadingVertices, nextBand, verticesPerRow, matrix, conversionOptions))
                {
                    return;
                }

                var triangle = new CommandSite[3];

                // Draw triangles of mesh
                for (int i = 1; i < verticesPerRow; i++)
                {
                    // Draw the upper triangle
                    triangle[0] = shadingVertices[activeBand + i];
                    // Upper triangle of cell i: current[i], next[i-1] and current[i-1]. The lower
                    // triangle then swaps the last vertex for next[i].
                    triangle[1] = shadingVertices[nextBand + i - 1];
                    triangle[2] = shadingVertices[activeBand + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    // Draw the lower triangle
                    triangle[2] = shadingVertices[nextBand + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // swap the rows
                index = 1 - index;
            }
        }

        // Function for mesh shading
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, CommandSite[] vertices)
        {
            // Determine the maximum and minimum coordinates of the triangle
            double minCoordY = vertices[0].generatorHandle;
            // The vertices' generatorHandle values serve as device y throughout, and
            // activeUserData as device x. The y extent decides which rows are scanned.
            double maxCoordY = vertices[0].generatorHandle;

            for (int i = 1; i < 3; i++)
            {
                if (minCoordY > vertices[i].generatorHandle)
                {
                    minCoordY = vertices[i].generatorHandle;
                }

                if (maxCoordY < vertices[i].generatorHandle)
                {
                    maxCoordY = vertices[i].generatorHandle;
                }
            }

            // A triangle whose three vertices share one y has no rows to fill and is skipped.
            if (minCoordY == maxCoordY)
            {
                return;
            }

            // Rows run from floor(min) to ceil(max), clamped to the surface. For example, y from
            // 2.4 to 7.6 scans rows 2 to 8.
            int minY = (int)Math.Floor(minCoordY);
            int maxY = (int)Math.Ceiling(maxCoordY);

            if (minY < 0)
            {
                minY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            var rgbColor = new byte[4];

            // Scan the rows
            var coordX = new double[3];
            var colorR = new double[3];
            var colorG = new double[3];
            var colorB = new double[3];

            // Red goes to byte 2, green to 1, blue to 0 and alpha to 3, the B, G, R, A order used
            // for int rows.
            int index2 = 2;
            int index1 = 1;
            int index0 = 0;
            int index = 3;

            int[][] bitmap = surface.Bitmap;
            // Alpha is written once; only the colour bytes change per pixel.
            rgbColor[index] = (byte)alpha;
            // Clamps the last row to the surface height, as minY was clamped to 0 above.
            if (maxY > height - 1)
            {
                maxY = height - 1;
            }

            int begin;
            int end;
            int first;
            int second;
            double stepR;
            double stepG;
            double stepB;

            double startR;
            double startG;
            double startB;

            for (int y = minY; y <= maxY; y++)
            {
                // Looking for the intersection of row with triangle lines
                int count = 0;
                // Walks the edges 0-1, 1-2 and 2-0, storing each crossing's x and colour in the
                // next free slot. Three slots are needed because a row through a vertex can cross
                // all three edges.
                for (int offset = 0; offset < 3; offset++)
                {
                    CommandSite tempPoint1 = vertices[offset];
                    CommandSite tempPoint2 = vertices[(offset + 1) % 3];

                    if (
                        !IntersectScanLine(
                            y, 
                            tempPoint1.activeUserData, 
                            tempPoint1.generatorHandle, 
                            tempPoint2.activeUserData,
                            tempPoint2.generatorHandle, 
                            ref coordX[count]))
                    {
                        continue;
                    }

                    // Find the color value at the intersection
                    colorR[count] = tempPoint1.filterList + ((tempPoint2.filterList - tempPoint1.filterList) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
                    colorG[count] = tempPoint1.optionsToken + ((tempPoint2.optionsToken - tempPoint1.optionsToken) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
                    colorB[count] = tempPoint1.uriMap + ((tempPoint2.uriMap - tempPoint1.uriMap) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
                    count++;
                }

                // Only rows with exactly two crossings are filled. Rows outside the triangle give
                // none. A row passing exactly through a vertex where two sloping edges meet gives
                // three, and is skipped as well.
                if (count != 2)
                {
                    continue;
                }

                // Orders the two crossings left to right and remembers which colour belongs to the
                // left end. Floor and ceiling widen the span outward: crossings at 2.5 and 7.2
                // give begin 2 and end 8.
                if (coordX[0] < coordX[1])
                {
                    begin = (int)Math.Floor(coordX[0]);
                    end = (int)Math.Ceiling(coordX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    begin = (int)Math.Floor(coordX[1]);
                    end = (int)Math.Ceiling(coordX[0]);
                    first = 1;
                    second = 0;
                }

                // Clips the span to the surface columns; bufferEndX is exclusive.
                int bufferBeginX = begin;
                int bufferEndX = end;

                if (bufferBeginX < 0)
                {
                    bufferBeginX = 0;
                }

                if (bufferEndX > width)
                {
                    bufferEndX = width;
                }

                // The colour step is taken over the unclipped span, and the start colour is
                // advanced by the clipped columns, so clipping does not stretch the gradient. With
                // begin -4 and bufferBeginX 0, filling starts four steps into the span.
                stepR = ((colorR[second] - colorR[first]) / (end - begin));
                stepG = ((colorG[second] - colorG[first]) / (end - begin));
                stepB = ((colorB[second] - colorB[first]) / (end - begin));
                startR = colorR[first] + ((bufferBeginX - begin) * stepR);
                startG = colorG[first] + ((bufferBeginX - begin) * stepG);
                startB = colorB[first] + ((bufferBeginX - begin) * stepB);

                for (int x = bufferBeginX; x < bufferEndX; x++)
                {
                    // The step is added before each write, so the first pixel drawn already
                    // carries one step of change.
                    startR += stepR;
                    startG += stepG;
                    startB += stepB;

                    // Colour components are scaled by 255 and rounded by adding 0.5 before the
                    // cast, so 0.5 becomes 128.
                    rgbColor[index2] = (byte)(startR * 255 + 0.5);
                    rgbColor[index1] = (byte)(startG * 255 + 0.5);
                    rgbColor[index0] = (byte)(startB * 255 + 0.5);

                    // Copies B, G, R, A into pixel x of row y.
                    System.Buffer.BlockCopy(rgbColor, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        // Function for drawing a surface using smoothing (Gouraud Shading)
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, CommandSite[] vertices)
        {
            // Determine the maximum and minimum coordinates of the triangle
            double minCoordY = vertices[0].generatorHandle;
            // generatorHandle is the y used to bound the scan, exactly as in the int strip
            // version.
            double maxCoordY = vertices[0].generatorHandle;

            for (int i = 1; i < 3; i++)
            {
                if (minCoordY > vertices[i].generatorHandle)
                {
                    minCoordY = vertices[i].generatorHandle;
                }

                if (maxCoordY < vertices[i].generatorHandle)
                {
                    maxCoordY = vertices[i].generatorHandle;
                }
            }

            // Find out at what height to draw the figure
            if (minCoordY == maxCoordY)
            {
                return;
            }

            // Rows from floor(min y) to ceil(max y), later clamped to 0 and height - 1.
            int minY = (int)Math.Floor(minCoordY);
            int maxY = (int)Math.Ceiling(maxCoordY);

            if (minY < 0)
            {
                minY = 0;
            }

            // determining the width and height of the plot
            int width = surface.Width;
            int height = surface.Height;

            var rgbColor = new byte[4];

            var coordX = new double[3];
            var colorR = new double[3];
            var colorG = new double[3];
            var colorB = new double[3];
            // Byte rows store red at 0, green at 1, blue at 2 and alpha at 3.
            int index0 = 0;
            int index1 = 1;
            int index2 = 2;
            int index = 3;

            byte[][] bitmap = surface.Bitmap;

            rgbColor[index] = (byte)alpha;

            if (maxY > height - 1)
            {
                maxY = height - 1;
            }

            // Each row needs exactly two edge crossings to be filled.
            for (int y = minY; y <= maxY; y++)
            {
                // Look for the intersection of the triangle line with a scan row
                int count = 0;
                for (int offset = 0; offset < 3; offset++)
                {
                    CommandSite tempPoint1 = vertices[offset];
                    CommandSite tempPoint2 = vertices[(offset + 1) % 3];

                    if (
                        !IntersectScanLine(
                            y, 
                            tempPoint1.activeUserData, 
                            tempPoint1.generatorHandle, 
                            tempPoint2.activeUserData,
                            tempPoint2.generatorHandle, 
                            ref coordX[count]))
                    {
                        continue;
                    }

                    // Find the color value at the intersection
                    colorR[count] = tempPoint1.filterList + ((tempPoint2.filterList - tempPoint1.filterList) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
                    colorG[count] = tempPoint1.optionsToken + ((tempPoint2.optionsToken - tempPoint1.optionsToken) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
                    colorB[count] = tempPoint1.uriMap + ((tempPoint2.uriMap - tempPoint1.uriMap) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
                    count++;
                }

                // Rows with zero crossings, or with three at a shared vertex, are left alone.
                if (count != 2)
                {
                    continue;
                }

                int begin;
                int end;
                int first;
                int second;

                // The left crossing becomes begin and supplies the starting colour.
                if (coordX[0] < coordX[1])
                {
                    begin = (int)Math.Floor(coordX[0]);
                    end = (int)Math.Ceiling(coordX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    begin = (int)Math.Floor(coordX[1]);
                    end = (int)Math.Ceiling(coordX[0]);
                    first = 1;
                    second = 0;
                }

                // find out the scanning range for the plot
                int bufferBeginX = begin;
                int bufferEndX = end;

                // Limits writing to columns 0 to width - 1 while keeping begin and end for the
                // colour ramp.
                if (bufferBeginX < 0)
                {
                    bufferBeginX = 0;
                }

                if (bufferEndX > width)
                {
                    bufferEndX = width;
                }

                // determining the step of change in colour
                double stepR = ((colorR[second] - colorR[first]) / (end - begin));
                double stepG = ((colorG[second] - colorG[first]) / (end - begin));
                double stepB = ((colorB[second] - colorB[first]) / (end - begin));

                // Skips the colour ahead by the number of columns clipped on the left.
                double startR = colorR[first] + ((bufferBeginX - begin) * stepR);
                double startG = colorG[first] + ((bufferBeginX - begin) * stepG);
                double startB = colorB[first] + ((bufferBeginX - begin) * stepB);

                for (int x = bufferBeginX; x < bufferEndX; x++)
                {
                    // Advanced before writing, matching the int version.
                    startR += stepR;
                    startG += stepG;
                    startB += stepB;

                    // Scaled to bytes with rounding to nearest.
                    rgbColor[index0] = (byte)(startR * 255 + 0.5);
                    rgbColor[index1] = (byte)(startG * 255 + 0.5);
                    rgbColor[index2] = (byte)(startB * 255 + 0.5);

                    // Four bytes per pixel, starting at x * 4 in the row.
                    System.Buffer.BlockCopy(rgbColor, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        //Function that draws a smooth shading
        internal static void OpenPackage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
      {
        // Same combined device-to-domain matrix as the strip versions.
        PdfMatrix newMatrix = GetInverseShadingMatrix(shading, matrix);
        if (newMatrix == null)
        {
          return;
        }

        // Unit-square default domain; a short Domain array draws nothing.
        var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
        if (cosDomain.Length < 4)
        {
          return;
        }

        double x0 = cosDomain.GetElementAsNumber(0);
        double x1 = cosDomain.GetElementAsNumber(1);
        double y0 = cosDomain.GetElementAsNumber(2);
        double y1 = cosDomain.GetElementAsNumber(3);

        // width is both the loop bound and the row stride of the flat buffer.
        int width = surface.Width;
        int height = surface.Height;
        var point = new double[2];
        double[] color;
        var rgbColor = new byte[4];
        rgbColor[3] = (byte)alpha;

        // The storage is chosen by surface type. The int branch returns early, so the byte branch
        // runs only for byte surfaces, and any other surface type gets nothing.
        PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

        if (intSurface != null)
        {
          int[] bitmap = intSurface.Bitmap;
          for (int y = 0; y < height; y++)
          {
            for (int x = 0; x < width; x++)
            {
              double userX = x;
              double userY = y;
              newMatrix.TransformPoint(ref userX, ref userY);

              if (userX < x0 || userX > x1 || userY < y0 || userY > y1)
              {
                // if we are out of shading domain
                continue;
              }

              point[0] = userX;
              point[1] = userY;
              color = shading.CalculateColor(point);
              shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
              // Flat index: row y starts at element y * width. With width 100, pixel (5, 2) is
              // element 205.
              bitmap[(y * width) + x] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
            }
          }

          return;
        }

        PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

        if (byteSurface != null)
        {
          byte[] bitmap = byteSurface.Bitmap;
          for (int y = 0; y < height; y++)
          {
            for (int x = 0; x < width; x++)
            {
              double userX = x;
              double userY = y;
              newMatrix.TransformPoint(ref userX, ref userY);

              if (userX < x0 || userX > x1 || userY < y0 || userY > y1)
              {
                // if we are out of shading domain
                continue;
              }

              point[0] = userX;
              point[1] = userY;
              color = shading.CalculateColor(point);
              shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);

              // Flat byte offset: with width 100, pixel (5, 2) starts at byte 205 * 4 = 820.
              System.Buffer.BlockCopy(rgbColor, 0, bitmap, ((y * width) + x) * 4, 4);
            }
          }
        }
      }

      // Function that draws a shading of axial type
        internal static void FormatActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
      {
        // Axial Coords as in the strip versions; missing or short arrays draw nothing.
        var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
        if (cosCoords == null || cosCoords.Length < 4)
        {
          return;
        }

        double x0 = cosCoords.GetElementAsNumber(0);
        double y0 = cosCoords.GetElementAsNumber(1);
        double x1 = cosCoords.GetElementAsNumber(2);
        double y1 = cosCoords.GetElementAsNumber(3);

        // The parameter range defaults to 0..1 unless Domain holds at least two numbers.
        double t0 = 0;
        double t1 = 1;
        var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
        if (cosDomain != null)
        {
          if (cosDomain.Length > 1)
          {
            t0 = cosDomain.GetElementAsNumber(0);
            t1 = cosDomain.GetElementAsNumber(1);
          }
        }
        
        int width = surface.Width;
        int height = surface.Height;

        double dx = x1 - x0;
        double dy = y1 - y0;
        // Squared axis length, the divisor that turns a projection into a 0..1 position.
        double A = (dx * dx + dy * dy);

        var newMatrix = new PdfMatrix(matrix);
        newMatrix.Invert();

        // generate the array of color for gradient
        Array bitmap = null;
        // Int surfaces get B, G, R, A (red at 2) and byte surfaces R, G, B, A (red at 0). bitmap
        // is typed as Array so that one BlockCopy call serves both element types, since BlockCopy
        // measures offsets in bytes either way.
        int index2 = 0;
        int index1 = 0;
        int index0 = 0;
        int index = 0;
        PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
        if (intSurface != null)
        {
          bitmap = intSurface.Bitmap;
          index = 3;
          index2 = 0;
          index1 = 1;
          index0 = 2;
        }
        else
        {
          PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
          if (byteSurface != null)
          {
            index0 = 0;
            index1 = 1;
            index2 = 2;
            index = 3;
            bitmap = byteSurface.Bitmap;
          }
        }

        // For other surface types bitmap stays null, and not even the colour table is built.
        if (bitmap != null)
        {
          var point = new double[1];
          double[] color;
          var gradient = new byte[activeUserData * 4];
          var rgbColor = new byte[3];
          for (int i = 0; i < activeUserData; i++)
          {
            // Entry i samples t0 + (t1 - t0) * i / 256.
            point[0] = ((t1 - t0) * i) / activeUserData + t0;
            color = shading.CalculateColor(point);
            shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
            gradient[(4 * i) + index] = (byte)alpha;
            gradient[(4 * i) + index0] = rgbColor[0];
            gradient[(4 * i) + index1] = rgbColor[1];
            gradient[(4 * i) + index2] = rgbColor[2];
          }

          for (int y = 0; y < height; y++)
          {
            for (int x = 0; x < width; x++)
            {
              double userX = x;
              double userY = y;
              newMatrix.TransformPoint(ref userX, ref userY);

              // Position along the axis times 255, truncated toward zero, then checked against
              // Extend at both ends.
              int offset = (int)(((userX - x0) * dx + (userY - y0) * dy) / A * 255);
              if (offset < 0)
              {
                if (!shading.Extend[0])
                {
                  continue;
                }

                offset = 0;
              }
              else if (offset >= activeUserData)
              {
                if (!shading.Extend[1])
                {
                  continue;
                }

                offset = 255;
              }

              // Flat byte offset (y * width + x) * 4 into whichever buffer was chosen.
              System.Buffer.BlockCopy(gradient, offset * 4, bitmap, ((y * width) + x) * 4, 4);
            }
          }
        }
      }

      // Function that draws a shading of radial type
        internal static void SearchTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
      {
        // Radial Coords need six numbers; fewer draws nothing.
        var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
        if (cosCoords == null || cosCoords.Length < 6)
        {
          return;
        }

        double x0 = cosCoords.GetElementAsNumber(0);
        double y0 = cosCoords.GetElementAsNumber(1);
        double r0 = cosCoords.GetElementAsNumber(2);
        double x1 = cosCoords.GetElementAsNumber(3);
        double y1 = cosCoords.GetElementAsNumber(4);
        double r1 = cosCoords.GetElementAsNumber(5);

        double s0 = 0;
        double s1 = 1;
        var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
        if (cosDomain != null)
        {
          if (cosDomain.Length > 1)
          {
            s0 = cosDomain.GetElementAsNumber(0);
            s1 = cosDomain.GetElementAsNumber(1);
          }
        }

        // Fixed quadratic coefficient, from the distance between the centres and the radius
        // difference.
        double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

        int width = surface.Width;
        int height = surface.Height;

        var newMatrix = new PdfMatrix(matrix);
        newMatrix.Invert();

        // True when the end circle lies inside a larger start circle; the centre distance is
        // truncated before the comparison.
        bool isInverseShade = false;
        if (r0 > r1)
        {
          if ((int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < r0 - r1)
          {
            isInverseShade = true;
          }
        }

        // generate the array of color for gradient
        Array bitmap = null;
        // Layout choice matches the axial path: B, G, R, A for int buffers and R, G, B, A for byte
        // buffers.
        int index0 = 0;
        int index1 = 0;
        int index2 = 0;
        int index = 0;
        PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
        if (intSurface != null)
        {
          bitmap = intSurface.Bitmap;
          index = 3;
          index2 = 0;
          index1 = 1;
          index0 = 2;
        }
        else
        {
          PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
          if (byteSurface != null)
          {
            index0 = 0;
            index1 = 1;
            index2 = 2;
            index = 3;
            bitmap = byteSurface.Bitmap;
          }
        }

        // Unsupported surfaces draw nothing.
        if (bitmap != null)
        {
          var point = new double[1];
          double[] color;
          var gradient = new byte[activeUserData * 4];
          var rgbColor = new byte[3];
          for (int i = 0; i < activeUserData; i++)
          {
            point[0] = ((s1 - s0) * i) / activeUserData + s0;
            color = shading.CalculateColor(point);
            shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, conversionOptions);
            gradient[(4 * i) + index] = (byte)alpha;
            gradient[(4 * i) + index0] = rgbColor[0];
            gradient[(4 * i) + index1] = rgbColor[1];
            gradient[(4 * i) + index2] = rgbColor[2];
          }

          for (int y = 0; y < height; y++)
          {
            for (int x = 0; x < width; x++)
            {
              double userX = x;
              double userY = y;
              newMatrix.TransformPoint(ref userX, ref userY);
              // Per-pixel coefficients of the circle equation, as derived in the strip versions.
              double B = -2 * ((userX - x0) * (x1 - x0) + (userY - y0) * (y1 - y0) + r0 * (r1 - r0));
              double C = (userX - x0) * (userX - x0) + (userY - y0) * (userY - y0) - (r0 * r0);

              double offset;
              // Linear case when a is 0: t = -C / B.
              if (a == 0)
              {
                offset = -C / B;
              }
              else
              {
                // No circle reaches this point when the discriminant is negative.
                double delta = (B * B) - (4 * a * C);
                if (delta < 0)
                {
                  // this point is not on the shadow
                  continue;
                }

                double sqrtDelta = Math.Sqrt(delta);
                double t0;
                double t1;
                // Keeps t1 as the larger root for either sign of a.
                if (a > 0)
                {
                  t0 = (-B - sqrtDelta) / (2 * a);
                  t1 = (-B + sqrtDelta) / (2 * a);
                }
                else
                {
                  t1 = (-B - sqrtDelta) / (2 * a);
                  t0 = (-B + sqrtDelta) / (2 * a);
                }

                // Prefers the larger root, or the smaller one when the end circle sits inside the
                // start circle, falling back only when the preferred root lies outside a
                // non-extended end.
                if (isInverseShade)
                {
                  if (t0 < 0 && !shading.Extend[0])
                  {
                    offset = t1;
                  }
                  else
                  {
                    offset = t0;
                  }
                }
                else
                {
                  if (t1 > 1 && !shading.Extend[1])
                  {
                    offset = t0;
                  }
                  else
                  {
                    offset = t1;
                  }
                }

                // A negative radius at the chosen t leaves the pixel untouched.
                if (r0 + offset * (r1 - r0) < 0)
                {
                  continue;
                }
              }

              // Converts t to a table index: 0.5 gives 127.
              var offsetInt = (int)(offset * 255);

              if (offsetInt < 0)
              {
                if (!shading.Extend[0])
                {
                  continue;
                }

                offsetInt = 0;
              }

              if (offsetInt >= activeUserData)
              {
                if (!shading.Extend[1])
                {
                  continue;
                }

                offsetInt = 255;
              }

              // Copies the entry to byte offset (y * width + x) * 4.
              System.Buffer.BlockCopy(gradient, offsetInt * 4, bitmap, ((y * width) + x) * 4, 4);
            }
          }
        }
      }

      // Function that draws a free-form triangle mesh shading
        internal static void ClearBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
      {
        // create the controller
        var controller = new ControlProvider();
        // Drawing starts only after ReduceAssistant succeeds.
        if (!controller.ReduceAssistant(shading))
        {
          return;
        }

        // Fresh objects for the first triangle's slots.
        var triangle = new CommandSite[3] { new CommandSite(), new CommandSite(), new CommandSite() };

        // Exactly one triangle is drawn per vertex read.
        while (!controller.ToggleAspect)
        {
          var vertex = new CommandSite();
          int flag = controller.OpenIcon(vertex, matrix, conversionOptions);
          // Flag 0 starts a new triangle from three freshly read vertices.
          if (flag == 0)
          {
            triangle[0] = vertex;
            for (int i = 1; i < 3; i++)
            {
              controller.OpenIcon(triangle[i], matrix, conversionOptions);
            }
          }
          else if (flag == 1)
          {
            // Flag 1 shares the previous second-to-third edge.
            triangle[0] = triangle[1];
            triangle[1] = triangle[2];
            triangle[2] = vertex;
          }
          else
          {
            // Other flags share the edge from the previous first vertex to the previous third
            // vertex.
            triangle[1] = triangle[2];
            triangle[2] = vertex;
          }

          // draw a triangle of a mesh
          FillTriangle(surface, alpha, triangle);
        }
      }

      // Function that draws a lattice-form triangle mesh shading
        internal static void FindContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
      {
        // The row length must lie in [2, int.MaxValue / 2], so that doubling it cannot overflow.
        double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
        if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
        {
          return;
        }

        int verticesPerRow = (int)verticesPerRowValue;

        // create the controller
        var controller = new ControlProvider();
        if (!controller.ReduceAssistant(shading))
        {
          return;
        }

        // Two alternating rows of n vertex slots each.
        var shadingVertices = new CommandSite[verticesPerRow * 2];
        for (int i = 0; i < shadingVertices.Length; i++)
        {
          shadingVertices[i] = new CommandSite();
        }

        // Nothing is drawn unless the first row reads.
        if (!controller.FreeStore(shadingVertices, 0, verticesPerRow, matrix, conversionOptions))
        {
          return;
        }

        // Flips between the two halves after each row strip is drawn.
        int index = 0;
        while (true)
        {
          int activeBand = index * verticesPerRow;
          int nextBand = (1 - index) * verticesPerRow;

          // Read the next row of vertices
          if (!controller.FreeStore(shadingVertices, nextBand, verticesPerRow, matrix, conversionOptions))
          {
            return;
          }

          var triangle = new CommandSite[3];

          // Draw triangles of mesh
          for (int i = 1; i < verticesPerRow; i++)
          {
            // Draw the upper triangle
            triangle[0] = shadingVertices[activeBand + i];
            // Cell i is split along the diagonal from current[i] to next[i-1], giving (current[i],
            // next[i-1], current[i-1]) and then (current[i], next[i-1], next[i]).
            triangle[1] = shadingVertices[nextBand + i - 1];
            triangle[2] = shadingVertices[activeBand + i - 1];
            FillTriangle(surface, alpha, triangle);

            // Draw the lower triangle
            triangle[2] = shadingVertices[nextBand + i];
            FillTriangle(surface, alpha, triangle);
          }

          // swap the rows
          index = 1 - index;
        }
      }

      // Function for mesh shading
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, CommandSite[] vertices)
      {
        // Determine the maximum and minimum coordinates of the triangle
        double minCoordY = vertices[0].generatorHandle;
        // Finds the vertical extent from the generatorHandle values.
        double maxCoordY = vertices[0].generatorHandle;

        for (int i = 1; i < 3; i++)
        {
          if (minCoordY > vertices[i].generatorHandle)
          {
            minCoordY = vertices[i].generatorHandle;
          }

          if (maxCoordY < vertices[i].generatorHandle)
          {
            maxCoordY = vertices[i].generatorHandle;
          }
        }

        // All vertices on one y means no area to scan.
        if (minCoordY == maxCoordY)
        {
          return;
        }

        // Row range from floor and ceiling of the extent, clamped at 0 here and at height - 1
        // below.
        int minY = (int)Math.Floor(minCoordY);
        int maxY = (int)Math.Ceiling(maxCoordY);

        if (minY < 0)
        {
          minY = 0;
        }

        int width = surface.Width;
        int height = surface.Height;
        var rgbColor = new byte[4];

        // Scan the rows
        var coordX = new double[3];
        var colorR = new double[3];
        var colorG = new double[3];
        var colorB = new double[3];

        Array bitmap = null;
        int index2 = 0;
        int index1 = 0;
        int index0 = 0;
        int index = 0;
        // Int buffers take red at byte 2 (B, G, R, A); byte buffers take red at byte 0 (R, G, B,
        // A).
        PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
        if (intSurface != null)
        {
          bitmap = intSurface.Bitmap;
          index = 3;
          index2 = 2;
          index1 = 1;
          index0 = 0;
        }
        else
        {
          PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
          if (byteSurface != null)
          {
            index0 = 2;
            index1 = 1;
            index2 = 0;
            index = 3;
            bitmap = byteSurface.Bitmap;
          }
        }

        // Alpha is set once for every pixel of the triangle.
        rgbColor[index] = (byte)alpha;
        if (maxY > height - 1)
        {
          maxY = height - 1;
        }

        int begin;
        int end;
        int first;
        int second;
        double stepR;
        double stepG;
        double stepB;

        double startR;
        double startG;
        double startB;

        for (int y = minY; y <= maxY; y++)
        {
          // Looking for the intersection of row with triangle lines
          int count = 0;
          // Edge crossings are collected in edge order 0-1, 1-2, 2-0.
          for (int offset = 0; offset < 3; offset++)
          {
            CommandSite tempPoint1 = vertices[offset];
            CommandSite tempPoint2 = vertices[(offset + 1) % 3];

            if (
                !IntersectScanLine(
                    y,
                    tempPoint1.activeUserData,
                    tempPoint1.generatorHandle,
                    tempPoint2.activeUserData,
                    tempPoint2.generatorHandle,
                    ref coordX[count]))
            {
              continue;
            }

            // Find the color value at the intersection
            colorR[count] = tempPoint1.filterList + ((tempPoint2.filterList - tempPoint1.filterList) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
            colorG[count] = tempPoint1.optionsToken + ((tempPoint2.optionsToken - tempPoint1.optionsToken) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
            colorB[count] = tempPoint1.uriMap + ((tempPoint2.uriMap - tempPoint1.uriMap) * (y - tempPoint1.generatorHandle)) / (tempPoint2.generatorHandle - tempPoint1.generatorHandle);
            count++;
          }

          // Exactly two crossings are required to fill a row.
          if (count != 2)
          {
            continue;
          }

          // Left and right crossing ends, widened outward to whole columns.
          if (coordX[0] < coordX[1])
          {
            begin = (int)Math.Floor(coordX[0]);
            end = (int)Math.Ceiling(coordX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            begin = (int)Math.Floor(coordX[1]);
            end = (int)Math.Ceiling(coordX[0]);
            first = 1;
            second = 0;
          }

          // Clipped to columns 0 to width - 1; end stays unclipped for the colour ramp.
          int bufferBeginX = begin;
          int bufferEndX = end;

          if (bufferBeginX < 0)
          {
            bufferBeginX = 0;
          }

          if (bufferEndX > width)
          {
            bufferEndX = width;
          }

          // Per-column colour change across the full span, with the start moved past any clipped
          // columns.
          stepR = ((colorR[second] - colorR[first]) / (end - begin));
          stepG = ((colorG[second] - colorG[first]) / (end - begin));
          stepB = ((colorB[second] - colorB[first]) / (end - begin));
          startR = colorR[first] + ((bufferBeginX - begin) * stepR);
          startG = colorG[first] + ((bufferBeginX - begin) * stepG);
          startB = colorB[first] + ((bufferBeginX - begin) * stepB);

          // Each column adds one step and then rounds the three channels to bytes.
          for (int x = bufferBeginX; x < bufferEndX; x++)
          {
            startR += stepR;
            startG += stepG;
            startB += stepB;

            rgbColor[index2] = (byte)(startR * 255 + 0.5);
            rgbColor[index1] = (byte)(startG * 255 + 0.5);
            rgbColor[index0] = (byte)(startB * 255 + 0.5);

            // Flat byte offset (y * width + x) * 4 into the chosen buffer.
            System.Buffer.BlockCopy(rgbColor, 0, bitmap, ((y * width) + x) * 4, 4);
          }
        }
      }
    }
}
