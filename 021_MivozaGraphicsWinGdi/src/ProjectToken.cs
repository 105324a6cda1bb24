/*
 * Rasterizes PDF shadings into a surface's pixel buffer, with one entry point per shading kind.
 * CloneStore evaluates a function at every pixel. SearchQueue and InsertOutline project each pixel
 * onto an axis or a pair of circles and look the result up in a 256-entry color table.
 * IncreaseStream and ProcessResource read triangle meshes from the shading's stream and hand each
 * triangle to FillTriangle. Each entry point has three overloads doing the same work: on int rows,
 * on byte rows, or on a flat PdfRenderingSurface whose int or byte buffer is chosen at run time.
 * Pixels outside the shading are left as they were, and every written pixel carries the caller's
 * alpha.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    using System;
    using System.Collections.Generic;

    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;

    /// <summary>
    /// Holds only static routines and one constant. Nothing is kept between calls, so each call
    /// rebuilds its matrix, color table or vertex buffer from the shading it is given.
    /// </summary>
    class ProjectToken
    {
        /// <summary>
        /// Number of color table entries built for each axial or radial fill. Entry i is sampled at
        /// t = tMin + (tMax - tMin) * i / 256. With Domain [0 1], entry 128 holds the color for t =
        /// 0.5, and the last entry stops at 255/256 of the range.
        /// </summary>
        internal const int reasonSet = 256;

        /// <summary>
        /// Draws a function-based shading onto a surface that keeps one int array per row. Each
        /// pixel is carried into shading space, tested against Domain and, if inside, given the
        /// function's color converted to RGB and packed with the caller's alpha. No table is used,
        /// so there is one function evaluation per pixel inside Domain.
        /// </summary>
        internal static void CloneStore(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Built from the inverses of both the caller's matrix and the shading's own Matrix, so
            // it carries pixel coordinates into the space where Domain and the function are
            // defined.
            PdfMatrix transform = GetDeviceToShadingMatrix(shading, matrix);
            if (transform == null)
            {
                return;
            }

            // Domain holds [xMin xMax yMin yMax] for the function's input, [0 1 0 1] if it is
            // absent. A Domain without all four values draws nothing.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            // The bounds are used as read and are not sorted. A Domain with xMin above xMax fails
            // the test below for every pixel.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // Scratch buffers are allocated once and reused for every pixel. rgba[3] keeps the
            // alpha set here, while the conversion fills the three color bytes before it.
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Whole pixel indices are transformed as they are, so each pixel is sampled at
                    // (x, y), not at its center.
                    double px = x;
                    double py = y;
                    transform.TransformPoint(ref px, ref py);

                    // Pixels outside Domain are skipped rather than cleared, so what the surface
                    // already held there stays visible.
                    if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
                    {
                        continue;
                    }

                    point[0] = px;
                    point[1] = py;

                    // The same point array is passed for every pixel. The returned components go
                    // straight into the first three bytes of rgba.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    // Packs 0xAARRGGBB from the alpha parameter and the converted red, green and
                    // blue. Alpha 255 with RGB (255, 128, 0) gives the bytes FF FF 80 00.
                    bitmap[y][x] = ((alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2]);
                }
            }
        }

        /// <summary>
        /// Same fill as the int-row overload, but each row is a byte array holding four bytes per
        /// pixel in R, G, B, A order.
        /// </summary>
        internal static void CloneStore(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix transform = GetDeviceToShadingMatrix(shading, matrix);
            if (transform == null)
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
            
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    transform.TransformPoint(ref px, ref py);

                    if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
                    {
                        continue;
                    }

                    point[0] = px;
                    point[1] = py;

                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    // Copies the three converted bytes and the preset alpha into bytes x * 4 to x
                    // * 4 + 3 of row y, so pixel 10 starts at byte 40.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial shading on an int-row surface. Coords gives the axis from (x0, y0) to
        /// (x1, y1). Each pixel is projected onto the axis, and the fraction along it picks one of
        /// the precomputed colors. Extend[0] and Extend[1] decide whether pixels before the start
        /// or past the end get the end colors or are left alone.
        /// </summary>
        internal static void SearchQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Missing Coords, or fewer than four numbers, draws nothing.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double tMin = 0;
            double tMax = 1;

            // Domain sets the t range fed to the function. It defaults to [0 1], and a Domain with
            // fewer than two values leaves that default in place.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tMin = domain.GetElementAsNumber(0);
                    tMax = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            // Squared axis length. The projection below divides by it, so the fraction is 0 at
            // (x0, y0) and 1 at (x1, y1).
            double lengthSquared = dx * dx + dy * dy;

            // Inverting the caller's matrix carries each device pixel into the coordinate space in
            // which Coords is given.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte positions inside one table entry, in blue, green, red, alpha order. Copying the
            // four bytes into an int then yields 0xAARRGGBB on a little-endian machine.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * reasonSet];
            byte[] rgb = new byte[3];
            // Evaluates the function once per table entry instead of once per pixel. With Domain
            // [2 4], entry 64 is sampled at t = 2 + 2 * 64 / 256 = 2.5.
            for (int i = 0; i < reasonSet; i++)
            {
                t[0] = (tMax - tMin) * i / reasonSet + tMin;
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];

            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    // Scalar projection onto the axis as a fraction of its length, scaled by 255
                    // and truncated. Example: with axis (0,0) to (100,0) and a pixel mapped to
                    // (50, 20), 50 * 100 / 10000 = 0.5, times 255 is 127.5, so the index is 127.
                    // Truncation goes toward zero, so fractions between -1/255 and 0 still give
                    // index 0.
                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * (reasonSet - 1));

                    // Before the start, the first color is painted only when Extend[0] is set.
                    // Otherwise the pixel keeps its old value.
                    if (index < 0)
                    {
                        if (!(shading.Extend[0]))
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= reasonSet)
                    {
                        // An index of 256 or more means a fraction of at least 256/255. Extend[1]
                        // clamps it to the last entry, and otherwise the pixel is skipped.
                        // Fractions between 1 and 256/255 already land on entry 255.
                        if (!(shading.Extend[1]))
                        {
                            continue;
                        }
                        index = (byte)(reasonSet - 1);
                    }

                    // BlockCopy counts offsets in bytes, so offset x * 4 in an int row is pixel x,
                    // and one four-byte entry fills exactly one int.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the axial fill. The table is laid out R, G, B, A to match byte
        /// pixels, and everything else follows the int-row overload.
        /// </summary>
        internal static void SearchQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double tMin = 0;
            double tMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tMin = domain.GetElementAsNumber(0);
                    tMax = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * reasonSet];
            byte[] rgb = new byte[3];
            for (int i = 0; i < reasonSet; ++i)
            {
                t[0] = (tMax - tMin) * i / reasonSet + tMin;
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * (reasonSet - 1));

                    if (index < 0)
                    {
                        if (!(shading.Extend[0]))
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= reasonSet)
                    {
                        if (!(shading.Extend[1]))
                        {
                            continue;
                        }
                        index = (byte)(reasonSet - 1);
                    }

                    // Writes the chosen entry into bytes x * 4 to x * 4 + 3 of row y.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial shading on an int-row surface. Coords gives a start circle (x0, y0, r0)
        /// and an end circle (x1, y1, r1). For each pixel the code solves for s so that the pixel
        /// lies on the circle interpolated at s between them, picks one root, and maps s to a table
        /// color.
        /// </summary>
        internal static void InsertOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // All six Coords are needed; otherwise nothing is drawn.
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

            double tMin = 0;
            double tMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            // Leading coefficient of the quadratic in s: squared center distance minus squared
            // radius difference. It is the same for every pixel, so it is computed once. It is
            // zero when the center distance equals the radius difference, which makes the equation
            // linear.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Set when r0 exceeds r1 and the center distance, truncated to int, is below r0 - r1,
            // that is, when the start circle surrounds the end circle. This flag decides which
            // root is preferred below.
            bool startContainsEnd = false;
            if ((r0 > r1) && ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1)))
            {
                startContainsEnd = true;
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * reasonSet];
            byte[] rgb = new byte[3];
            // The same kind of 256-entry table as the axial fill, with bytes in blue, green, red,
            // alpha order for int pixels.
            for (int i = 0; i < reasonSet; i++)
            {
                t[0] = (tMax - tMin) * i / reasonSet + tMin;
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    // Linear and constant coefficients for this pixel. They come from expanding |p
                    // - c(s)|² = r(s)² with c(s) = c0 + s(c1 - c0) and r(s) = r0 + s(r1 - r0).
                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + (r0 * (r1 - r0)));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double s;

                    // Linear case, s = -C / B. Circles (0,0,0) and (10,0,10) give A = 100 - 100 =
                    // 0. Pixel (5,0) then gives B = -100 and C = 25, so s = 0.25, the circle
                    // centered at (2.5,0) with radius 2.5, which passes through the pixel.
                    if (quadA == 0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        // No real root means no interpolated circle passes through the pixel, so
                        // it is left alone.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = System.Math.Sqrt(discriminant);

                        double sLow;
                        double sHigh;

                        // Orders the roots so that sLow <= sHigh whatever the sign of A, because
                        // dividing by a negative 2A swaps them.
                        if (quadA > 0)
                        {
                            sLow = (-quadB - root) / (2 * quadA);
                            sHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            sHigh = (-quadB - root) / (2 * quadA);
                            sLow = (-quadB + root) / (2 * quadA);
                        }

                        // The larger root is used by default, and the smaller one when the larger
                        // lies past 1 without Extend[1]. When the start circle encloses the end,
                        // the smaller root is used instead, unless it lies before 0 without
                        // Extend[0].
                        if (startContainsEnd)
                        {
                            if ((sLow < 0) && (!shading.Extend[0]))
                            {
                                s = sHigh;
                            }
                            else
                            {
                                s = sLow;
                            }
                        }
                        else if ((sHigh > 1) && (!shading.Extend[1]))
                        {
                            s = sLow;
                        }
                        else
                        {
                            s = sHigh;
                        }

                        // A negative interpolated radius gives no circle, so the pixel is skipped.
                        // This test is made on the root taken from the quadratic.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // s maps straight onto 0..255 and is truncated, so s = 0.25 gives index 63.
                    // Domain enters only through the table, not here.
                    int index = (int)(s * (reasonSet - 1));

                    // Two separate tests; once the first clamps the index to 0, the second cannot
                    // fire. An s below about -1/255 counts as before the start, and an s of
                    // 256/255 or more as past the end.
                    if (index < 0)
                    {
                        if (!(shading.Extend[0]))
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= reasonSet)
                    {
                        if (!(shading.Extend[1]))
                        {
                            continue;
                        }
                        index = (byte)(reasonSet - 1);
                    }

                    // Same byte-offset copy as the axial fill: the entry lands on int pixel x of
                    // row y.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);

                }
            }
        }

        /// <summary>
        /// Byte-row version of the radial fill, with the same math and table bytes in R, G, B, A
        /// order.
        /// </summary>
        internal static void InsertOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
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

            double tMin = 0;
            double tMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tMin = domain.GetElementAsNumber(0);
                    tMax = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            bool startContainsEnd = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                {
                    startContainsEnd = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * reasonSet];
            byte[] rgb = new byte[3];
            for (int i = 0; i < reasonSet; i++)
            {
                t[0] = (tMax - tMin) * i / reasonSet + tMin;
                color = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + (r0 * (r1 - r0)));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double s;
                    if (quadA == 0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = System.Math.Sqrt(discriminant);

                        double sLow;
                        double sHigh;
                        if (quadA > 0)
                        {
                            sLow = (-quadB - root) / (2 * quadA);
                            sHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            sHigh = (-quadB - root) / (2 * quadA);
                            sLow = (-quadB + root) / (2 * quadA);
                        }

                        if (startContainsEnd)
                        {
                            if ((sLow < 0) && (!shading.Extend[0]))
                            {
                                s = sHigh;
                            }
                            else
                            {
                                s = sLow;
                            }
                        }
                        else if ((sHigh > 1) && (!shading.Extend[1]))
                        {
                            s = sLow;
                        }
                        else
                        {
                            s = sHigh;
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(s * (reasonSet - 1));

                    if (index < 0)
                    {
                        if (!(shading.Extend[0]))
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= reasonSet)
                    {
                        if (!(shading.Extend[1]))
                        {
                            continue;
                        }
                        index = (byte)(reasonSet - 1);
                    }

                    // Writes the chosen entry into bytes x * 4 onward of row y.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh on an int-row surface. Vertices are read one at a time
        /// from the shading's stream together with an edge flag. Each vertex completes a triangle
        /// that may share two vertices with the previous one, and each triangle is filled with
        /// colors blended across it.
        /// </summary>
        internal static void IncreaseStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // NavigateMemory must succeed before any vertex is read; when it fails, nothing is
            // drawn.
            StreamList reader = new StreamList();

            if (!reader.NavigateMemory(shading))
            {
                return;
            }

            // Holds the current triangle. The slots start as blank vertices and are replaced or
            // refilled as the stream is read.
            ProcessCollection[] triangle =
            {
                new ProcessCollection(),
                new ProcessCollection(),
                new ProcessCollection()
            };

            // ExtractConfig is checked before each vertex, so reading goes on until the reader
            // reports its end. ResolveConfig fills the new vertex and returns its edge flag.
            while (!reader.ExtractConfig)
            {
                ProcessCollection vertex = new ProcessCollection();
                int flag = reader.ResolveConfig(vertex, matrix, colorOptions);

                // Flag 0 starts a new triangle from this vertex and the next two read from the
                // stream, whose flags are not examined. Those two reads refill the existing slot
                // objects.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ResolveConfig(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    // Other flags keep two vertices of the previous triangle (a, b, c), with v the
                    // vertex just read. Flag 1 gives (b, c, v); any other non-zero flag gives (a,
                    // c, v).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Each triangle is filled as soon as it is complete. FillTriangle compares vertex
                // coordinates with pixel rows directly, so the reader has to hand them over in
                // device space.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row version of the free-form mesh reader, with the same flag handling, filled
        /// through the byte-row triangle fill.
        /// </summary>
        internal static void IncreaseStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            StreamList reader = new StreamList();

            if (!reader.NavigateMemory(shading))
            {
                return;
            }

            ProcessCollection[] triangle =
            {
                new ProcessCollection(),
                new ProcessCollection(),
                new ProcessCollection()
            };

            while (!reader.ExtractConfig)
            {
                ProcessCollection vertex = new ProcessCollection();
                int flag = reader.ResolveConfig(vertex, matrix, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ResolveConfig(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Draws a lattice-form mesh on an int-row surface. Vertices arrive row by row,
        /// VerticesPerRow to a row. Each pair of neighbouring rows forms a strip of quads, and each
        /// quad is split into two triangles filled one after the other. Only two rows are held at
        /// any time.
        /// </summary>
        internal static void ProcessResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // A missing VerticesPerRow reads as 0. A quad needs at least two vertices per row, so
            // smaller counts draw nothing.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            StreamList reader = new StreamList();
            if (!reader.NavigateMemory(shading))
            {
                return;
            }

            // The first row is read up front; the loop's first read fills the second half. Rows
            // then alternate between the two halves of this buffer.
            ProcessCollection[] vertices = ReadFirstRows(reader, verticesPerRow, matrix, colorOptions);
            if (vertices == null)
            {
                return;
            }

            // 0 or 1, naming the half of the buffer that holds the row already read.
            int currentRow = 0;

            int currentOffset;
            int nextOffset;
            while (true)
            {
                // With 3 per row, the first pass reads into slots 3 to 5 behind the row in 0 to 2.
                // The next pass flips, so the following row overwrites slots 0 to 2, which are no
                // longer needed.
                currentOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;

                // The only exit from the loop: a row that cannot be read ends the drawing, and
                // nothing from that partial row is filled.
                if (!reader.FormatDisk(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                // Reused for both triangles of each quad; only the third slot changes between the
                // two fills.
                ProcessCollection[] triangle = new ProcessCollection[3];

                // Quad between columns i - 1 and i, split along the diagonal from current[i] to
                // next[i - 1]. With 3 per row and the current row in slots 0 to 2, i = 1 gives
                // triangles (1, 3, 0) and (1, 3, 4), and i = 2 gives (2, 4, 1) and (2, 4, 5).
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }
                // Flips halves, so the row just read becomes the current row for the next strip.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Byte-row version of the lattice reader, with the same two-row buffer and quad split.
        /// </summary>
        internal static void ProcessResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            StreamList reader = new StreamList();
            if (!reader.NavigateMemory(shading))
            {
                return;
            }

            ProcessCollection[] vertices = ReadFirstRows(reader, verticesPerRow, matrix, colorOptions);
            if (vertices == null)
            {
                return;
            }

            int currentRow = 0;

            int currentOffset;
            int nextOffset;
            while (true)
            {
                currentOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.FormatDisk(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                ProcessCollection[] triangle = new ProcessCollection[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Allocates the two-row buffer used by the lattice readers. It returns 2 * verticesPerRow
        /// vertices: the first verticesPerRow read from the stream, the rest blank slots for the
        /// next row. With 4 per row there are 8 entries, 0 to 3 read and 4 to 7 blank.
        /// </summary>
        static ProcessCollection[] ReadFirstRows(StreamList reader, int verticesPerRow, PdfMatrix matrix, int colorOptions)
        {
            // Counted in long, so doubling a large VerticesPerRow cannot overflow. A total beyond
            // int.MaxValue returns null, and the callers then draw nothing.
            long total = 2L * verticesPerRow;
            if (total > int.MaxValue)
            {
                return null;
            }

            List<ProcessCollection> vertices = new List<ProcessCollection>();
            // A one-element array, so that a single vertex can go through FormatDisk, which takes
            // an array, an offset and a count.
            ProcessCollection[] vertex = new ProcessCollection[1];
            for (long i = 0; i < total; i++)
            {
                vertex[0] = new ProcessCollection();
                // Only the first row is read here. If the stream ends before it is read, null is
                // returned and the caller draws nothing.
                if (i < verticesPerRow && !reader.FormatDisk(vertex, 0, 1, matrix, colorOptions))
                {
                    return null;
                }
                vertices.Add(vertex[0]);
            }

            return vertices.ToArray();
        }

        /// <summary>
        /// Builds the matrix that takes device pixels into the space of a function shading by
        /// combining the inverse of the caller's matrix with the inverse of the shading's Matrix
        /// entry. Without a Matrix entry, a default PdfMatrix is used. Only CloneStore calls it.
        /// </summary>
        static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // The Matrix entry is read as its first six numbers, in order.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix result = new PdfMatrix(matrix);
            result.Invert();

            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();

            // Folds both inverses into one matrix, so each pixel needs one transform instead of
            // two.
            result.Multiply(inverseShading, true);

            return result;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses the row y = scanline. It returns
        /// false for horizontal edges and for rows outside the edge's y range. Otherwise it writes
        /// the crossing's x into intersection and returns true. Example: edge (2, 8) to (6, 0) at
        /// scanline 4 gives 2 + 4 * (4 - 8) / (0 - 8) = 4.
        /// </summary>
        static bool IntersectScanline(int scanline, double x0, double y0, double x1, double y1, ref double intersection)
        {
            // Horizontal edges are skipped, since the interpolation below would divide by zero and
            // the two neighbouring edges already bound that row.
            if (y0 == y1)
            {
                return false;
            }

            // The lower end point is inclusive and the upper one is not. At a shared vertex, the
            // line therefore hits only one of the two edges.
            if (y0 < y1)
            {
                if (scanline < y0 || scanline >= y1)
                {
                    return false;
                }
            }
            else if (scanline < y1 || scanline >= y0)
            {
                return false;
            }

            // Linear interpolation along the edge. On any false return, intersection is left
            // unchanged.
            intersection = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);

            return true;
        }

        /// <summary>
        /// Fills one triangle on an int-row surface, interpolating colors along the edges at each
        /// row and then across the span between the two crossings. Each vertex gives x in
        /// reasonSet, y in wrapperSet, and red, green and blue in queryID, containerHeader and
        /// valuesSet, which are scaled by 255 when written.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ProcessCollection[] triangle)
        {

            // Vertical extent from the three vertex y values. A triangle with no height is
            // skipped.
            double yMin = triangle[0].wrapperSet;
            double yMax = triangle[0].wrapperSet;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].wrapperSet)
                {
                    yMin = triangle[i].wrapperSet;
                }
                if (yMax < triangle[i].wrapperSet)
                {
                    yMax = triangle[i].wrapperSet;
                }
            }

            if (yMin == yMax)
            {
                return;
            }

            // Rows are widened outward to whole pixels, then clamped to 0 and height - 1. A
            // triangle spanning y 2.3 to 7.6 visits rows 2 to 8.
            int top = (int)System.Math.Floor(yMin);
            int bottom = (int)System.Math.Ceiling(yMax);

            if (top < 0)
            {
                top = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            // One slot per edge, so up to three crossings per row fit and the count can never
            // overrun the arrays.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // Pixel bytes in blue, green, red, alpha order, so the four-byte copy forms an
            // 0xAARRGGBB int on a little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (bottom >= height)
            {
                bottom = height - 1;
            }

            // Rows are sampled at whole-number y, the top of each pixel row.
            for (int y = top; y <= bottom; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    // Edges are taken in the order 0-1, 1-2, 2-0. Colors at a crossing use the
                    // same fraction along the edge as its x does.
                    ProcessCollection start = triangle[i];
                    ProcessCollection end = triangle[(i + 1) % 3];

                    if (IntersectScanline(y, start.reasonSet, start.wrapperSet, end.reasonSet, end.wrapperSet, ref edgeX[count]))
                    {
                        edgeRed[count] = start.queryID + (end.queryID - start.queryID) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        edgeGreen[count] = start.containerHeader + (end.containerHeader - start.containerHeader) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        edgeBlue[count] = start.valuesSet + (end.valuesSet - start.valuesSet) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        count++;
                    }
                }

                // Only rows that cross exactly two edges are filled.
                if (count == 2)
                {
                    int xStart;
                    int xEnd;
                    int left;
                    int right;

                    // Orders the two crossings left to right and widens the span outward to whole
                    // pixels. Crossings at 2.4 and 5.7 give xStart 2 and xEnd 6.
                    if (edgeX[0] < edgeX[1])
                    {
                        xStart = (int)System.Math.Floor(edgeX[0]);
                        xEnd = (int)System.Math.Ceiling(edgeX[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        xStart = (int)System.Math.Floor(edgeX[1]);
                        xEnd = (int)System.Math.Ceiling(edgeX[0]);
                        left = 1;
                        right = 0;
                    }

                    int from = xStart;
                    int to = xEnd;

                    // Clipped to the surface width. The color steps below still use the unclipped
                    // span, so clipping does not change the gradient.
                    if (from < 0)
                    {
                        from = 0;
                    }

                    if (to > width)
                    {
                        to = width;
                    }

                    // Color change per pixel across the full span.
                    double redStep = (edgeRed[right] - edgeRed[left]) / (xEnd - xStart);
                    double greenStep = (edgeGreen[right] - edgeGreen[left]) / (xEnd - xStart);
                    double blueStep = (edgeBlue[right] - edgeBlue[left]) / (xEnd - xStart);

                    // The start color is advanced by the number of pixels clipped on the left, so
                    // a span from -3 clipped to 0 starts three steps in.
                    double red = edgeRed[left] + (from - xStart) * redStep;
                    double green = edgeGreen[left] + (from - xStart) * greenStep;
                    double blue = edgeBlue[left] + (from - xStart) * blueStep;

                    // Color is stepped before each write. For span 2 to 6 with red going from 0 to
                    // 0.4, the step is 0.1, so pixels 2, 3, 4 and 5 get 0.1, 0.2, 0.3 and 0.4, and
                    // pixel 6 is not written.
                    for (int x = from; x < to; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Channels are scaled by 255 and rounded to nearest, so 0.5 becomes 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // The four bytes land on int pixel x of row y.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row version of the triangle fill. Pixel bytes are R, G, B, A, and each copy writes
        /// bytes x * 4 onward of row y.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ProcessCollection[] triangle)
        {
            double yMin = triangle[0].wrapperSet;
            double yMax = triangle[0].wrapperSet;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].wrapperSet)
                {
                    yMin = triangle[i].wrapperSet;
                }
                if (yMax < triangle[i].wrapperSet)
                {
                    yMax = triangle[i].wrapperSet;
                }
            }

            if (yMin == yMax)
            {
                return;
            }

            int top = (int)System.Math.Floor(yMin);
            int bottom = (int)System.Math.Ceiling(yMax);

            if (top < 0)
            {
                top = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (bottom >= height)
            {
                bottom = height - 1;
            }

            for (int y = top; y <= bottom; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    ProcessCollection start = triangle[i];
                    ProcessCollection end = triangle[(i + 1) % 3];

                    if (IntersectScanline(y, start.reasonSet, start.wrapperSet, end.reasonSet, end.wrapperSet, ref edgeX[count]))
                    {
                        edgeRed[count] = start.queryID + (end.queryID - start.queryID) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        edgeGreen[count] = start.containerHeader + (end.containerHeader - start.containerHeader) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        edgeBlue[count] = start.valuesSet + (end.valuesSet - start.valuesSet) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        count++;
                    }
                }

                // Rows crossing fewer than two edges, such as one through only a single vertex,
                // are left untouched.
                if (count == 2)
                {
                    int xStart;
                    int xEnd;
                    int left;
                    int right;

                    if (edgeX[0] < edgeX[1])
                    {
                        xStart = (int)System.Math.Floor(edgeX[0]);
                        xEnd = (int)System.Math.Ceiling(edgeX[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        xStart = (int)System.Math.Floor(edgeX[1]);
                        xEnd = (int)System.Math.Ceiling(edgeX[0]);
                        left = 1;
                        right = 0;
                    }

                    int from = xStart;
                    int to = xEnd;

                    if (from < 0)
                    {
                        from = 0;
                    }

                    if (to > width)
                    {
                        to = width;
                    }

                    // Same per-pixel steps as the int-row fill, computed over the unclipped span.
                    double redStep = (edgeRed[right] - edgeRed[left]) / (xEnd - xStart);
                    double greenStep = (edgeGreen[right] - edgeGreen[left]) / (xEnd - xStart);
                    double blueStep = (edgeBlue[right] - edgeBlue[left]) / (xEnd - xStart);

                    double red = edgeRed[left] + (from - xStart) * redStep;
                    double green = edgeGreen[left] + (from - xStart) * greenStep;
                    double blue = edgeBlue[left] + (from - xStart) * blueStep;

                    for (int x = from; x < to; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        System.Buffer.BlockCopy(pixel, 0, bitmap[y], (x) * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Function-based fill for a surface with one flat buffer. The buffer type is checked at
        /// run time: an int buffer gets packed ARGB values, a byte buffer gets R, G, B, A bytes,
        /// and any other surface draws nothing.
        /// </summary>
        internal static void CloneStore(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix transform = GetDeviceToShadingMatrix(shading, matrix);
            if (transform == null)
            {
                return;
            }

            // Domain handling is the same as in the row-based overloads: [0 1 0 1] when absent,
            // and no drawing when it has fewer than four values.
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
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        transform.TransformPoint(ref px, ref py);

                        if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
                        {
                            continue;
                        }

                        point[0] = px;
                        point[1] = py;

                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                        // Rows are stored back to back, width pixels each, so pixel (x, y) is
                        // element y * width + x. On a 100-wide surface, (3, 2) is element 203.
                        intBitmap[y * width + x] = ((alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2]);
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] byteBitmap = byteSurface.Bitmap;

                    for (int y = 0; y < height; ++y)
                    {
                        for (int x = 0; x < width; ++x)
                        {
                            double px = x;
                            double py = y;
                            transform.TransformPoint(ref px, ref py);

                            if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
                            {
                                continue;
                            }

                            point[0] = px;
                            point[1] = py;

                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                            // In a byte buffer, pixel (x, y) starts at byte (y * width + x) * 4.
                            System.Buffer.BlockCopy(rgba, 0, byteBitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill for a flat-buffer surface. The buffer and the byte order of table entries are
        /// chosen from the surface type first. If the surface is neither int nor byte, bitmap stays
        /// null and nothing is drawn.
        /// </summary>
        internal static void SearchQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double tMin = 0;
            double tMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tMin = domain.GetElementAsNumber(0);
                    tMax = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Typed as System.Array so one BlockCopy call can write to either buffer type, since
            // BlockCopy counts bytes in both.
            System.Array bitmap = null;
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

            if (bitmap != null)
            {
                double[] t = new double[1];
                double[] color;
                byte[] colorTable = new byte[4 * reasonSet];
                byte[] rgb = new byte[3];
                for (int i = 0; i < reasonSet; i++)
                {
                    t[0] = (tMax - tMin) * i / reasonSet + tMin;
                    color = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * (reasonSet - 1));

                        if (index < 0)
                        {
                            if (!(shading.Extend[0]))
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= reasonSet)
                        {
                            if (!(shading.Extend[1]))
                            {
                                continue;
                            }
                            index = (byte)(reasonSet - 1);
                        }

                        // Byte offset (y * width + x) * 4 is pixel y * width + x in either buffer,
                        // as every pixel is four bytes.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a flat-buffer surface. The quadratic and the root choice match the
        /// int-row overload; only the buffer lookup and the offsets differ.
        /// </summary>
        internal static void InsertOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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

            double tMin = 0;
            double tMax = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                tMin = domain.GetElementAsNumber(0);
                tMax = domain.GetElementAsNumber(1);
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            bool startContainsEnd = false;
            if ((r0 > r1) && ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1)))
            {
                startContainsEnd = true;
            }

            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // Int buffers get table bytes in B, G, R, A order and byte buffers in R, G, B, A, the
            // same as the row-based overloads.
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
                double[] t = new double[1];
                double[] color;
                byte[] colorTable = new byte[4 * reasonSet];
                byte[] rgb = new byte[3];
                for (int i = 0; i < reasonSet; i++)
                {
                    t[0] = (tMax - tMin) * i / reasonSet + tMin;
                    color = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + (r0 * (r1 - r0)));
                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double s;

                        // A == 0 leaves one linear solution. Otherwise a root is picked by
                        // enclosure and Extend, as in the row-based radial fills.
                        if (quadA == 0)
                        {
                            s = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = System.Math.Sqrt(discriminant);

                            double sLow;
                            double sHigh;

                            if (quadA > 0)
                            {
                                sLow = (-quadB - root) / (2 * quadA);
                                sHigh = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                sHigh = (-quadB - root) / (2 * quadA);
                                sLow = (-quadB + root) / (2 * quadA);
                            }

                            if (startContainsEnd)
                            {
                                if ((sLow < 0) && (!shading.Extend[0]))
                                {
                                    s = sHigh;
                                }
                                else
                                {
                                    s = sLow;
                                }
                            }
                            else if ((sHigh > 1) && (!shading.Extend[1]))
                            {
                                s = sLow;
                            }
                            else
                            {
                                s = sHigh;
                            }

                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // Same truncating map from s to a table index as the row-based radial
                        // fills, so s = 0.5 gives index 127.
                        int index = (int)(s * (reasonSet - 1));

                        if (index < 0)
                        {
                            if (!(shading.Extend[0]))
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= reasonSet)
                        {
                            if (!(shading.Extend[1]))
                            {
                                continue;
                            }
                            index = (byte)(reasonSet - 1);
                        }

                        // Flat offset with four bytes per pixel and rows back to back.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);

                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh for a flat-buffer surface. Here surface has the base type, so
        /// FillTriangle resolves to the flat-buffer overload.
        /// </summary>
        internal static void IncreaseStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            StreamList reader = new StreamList();

            if (!reader.NavigateMemory(shading))
            {
                return;
            }

            ProcessCollection[] triangle =
            {
                new ProcessCollection(),
                new ProcessCollection(),
                new ProcessCollection()
            };

            while (!reader.ExtractConfig)
            {
                ProcessCollection vertex = new ProcessCollection();
                int flag = reader.ResolveConfig(vertex, matrix, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ResolveConfig(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-form mesh for a flat-buffer surface, using the same two-row buffering and quad
        /// split as the row-based overloads.
        /// </summary>
        internal static void ProcessResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            StreamList reader = new StreamList();
            if (!reader.NavigateMemory(shading))
            {
                return;
            }

            ProcessCollection[] vertices = ReadFirstRows(reader, verticesPerRow, matrix, colorOptions);
            if (vertices == null)
            {
                return;
            }

            int currentRow = 0;

            int currentOffset;
            int nextOffset;
            while (true)
            {
                currentOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;

                // Reads into whichever half does not hold the current row; running out of vertices
                // is the only exit.
                if (!reader.FormatDisk(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                ProcessCollection[] triangle = new ProcessCollection[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Triangle fill for a flat-buffer surface. It picks the int or byte buffer and the
        /// matching byte order like the other flat-buffer fills, then follows the row-based
        /// triangle fill. Pixel (x, y) goes to byte (y * width + x) * 4.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, ProcessCollection[] triangle)
        {

            double yMin = triangle[0].wrapperSet;
            double yMax = triangle[0].wrapperSet;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].wrapperSet)
                {
                    yMin = triangle[i].wrapperSet;
                }
                if (yMax < triangle[i].wrapperSet)
                {
                    yMax = triangle[i].wrapperSet;
                }
            }

            if (yMin == yMax)
            {
                return;
            }

            int top = (int)System.Math.Floor(yMin);
            int bottom = (int)System.Math.Ceiling(yMax);

            if (top < 0)
            {
                top = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            System.Array bitmap = null;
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

            // alphaIndex is 3 for both buffer kinds, so the alpha byte is set once and kept for
            // every pixel.
            pixel[alphaIndex] = (byte)alpha;

            if (bottom >= height)
            {
                bottom = height - 1;
            }

            for (int y = top; y <= bottom; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    ProcessCollection start = triangle[i];
                    ProcessCollection end = triangle[(i + 1) % 3];

                    // Edge crossings and their colors are found exactly as in the row-based
                    // triangle fills.
                    if (IntersectScanline(y, start.reasonSet, start.wrapperSet, end.reasonSet, end.wrapperSet, ref edgeX[count]))
                    {
                        edgeRed[count] = start.queryID + (end.queryID - start.queryID) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        edgeGreen[count] = start.containerHeader + (end.containerHeader - start.containerHeader) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        edgeBlue[count] = start.valuesSet + (end.valuesSet - start.valuesSet) * (y - start.wrapperSet) / (end.wrapperSet - start.wrapperSet);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int xStart;
                    int xEnd;
                    int left;
                    int right;

                    if (edgeX[0] < edgeX[1])
                    {
                        xStart = (int)System.Math.Floor(edgeX[0]);
                        xEnd = (int)System.Math.Ceiling(edgeX[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        xStart = (int)System.Math.Floor(edgeX[1]);
                        xEnd = (int)System.Math.Ceiling(edgeX[0]);
                        left = 1;
                        right = 0;
                    }

                    int from = xStart;
                    int to = xEnd;

                    if (from < 0)
                    {
                        from = 0;
                    }

                    if (to > width)
                    {
                        to = width;
                    }

                    double redStep = (edgeRed[right] - edgeRed[left]) / (xEnd - xStart);
                    double greenStep = (edgeGreen[right] - edgeGreen[left]) / (xEnd - xStart);
                    double blueStep = (edgeBlue[right] - edgeBlue[left]) / (xEnd - xStart);

                    double red = edgeRed[left] + (from - xStart) * redStep;
                    double green = edgeGreen[left] + (from - xStart) * greenStep;
                    double blue = edgeBlue[left] + (from - xStart) * blueStep;

                    for (int x = from; x < to; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // One call serves either buffer type, because BlockCopy offsets are given
                        // in bytes.
                        System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
