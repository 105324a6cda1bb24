/*
 * Rasterizes PDF shadings into pixel bitmaps. Function-based shadings are sampled at every pixel.
 * Axial and radial shadings look each pixel up in a 256-entry colour table built from the shading
 * function. Free-form and lattice triangle meshes are scan-converted with linear colour
 * interpolation across each triangle. Every drawing method has three overloads: int-row strip
 * surfaces (one packed ARGB int per pixel), byte-row strip surfaces (R, G, B, alpha bytes), and
 * flat single-array surfaces whose element type is tested at run time. Pixels that a shading does
 * not cover are left untouched.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Stateless set of static drawing routines; each call reads its parameters from the shading
    /// dictionary and writes straight into the surface bitmap.
    /// </summary>
    internal class DriveOptions
    {
        /// <summary>
        /// Equals the number of entries in the colour tables built by the axial and radial
        /// routines, which are sized with the literal 256.
        /// </summary>
        internal const int ColorTableSize = 256;

        /// <summary>
        /// Draws a function-based shading onto an int-row strip surface by mapping each pixel back
        /// into domain space and evaluating the shading function with the two resulting
        /// coordinates.
        /// </summary>
        internal static void PrintDirectory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            // Maps device pixel coordinates into the coordinate space that the shading function
            // takes, folding in both the page transform and the shading's own Matrix entry.
            PdfMatrix inverse = GetPixelToDomainMatrix(shading, transform);
            if (inverse == null) return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A missing Domain defaults to [0 1 0 1]; with fewer than four numbers nothing is
            // drawn.
            if (domain.Length < 4) return;

            // The four domain numbers are used as xmin, xmax, ymin, ymax in that order, and the
            // test below compares mapped points against them.
            double d0 = domain.GetElementAsNumber(0);
            double d1 = domain.GetElementAsNumber(1);
            double d2 = domain.GetElementAsNumber(2);
            double d3 = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            // These buffers are allocated once and reused for every pixel; CalculateColor receives
            // the same array each time with new contents.
            double[] argu = new double[2];
            double[] c;
            byte[] dest = new byte[4];
            // The fourth byte is set once, before the loop, and is never written inside the loop.
            dest[3] = (byte)opacity;
            int[][] bitmap = surface.Bitmap;
            for (int line = 0; line < height; line++)
            {
                for (int pixel = 0; pixel < width; pixel++)
                {
                    // Integer pixel indices are used directly as coordinates, not pixel centres,
                    // so the top-left corner of each pixel is what gets transformed.
                    double D = pixel;
                    double L = line;
                    inverse.TransformPoint(ref D, ref L);
                    // Points outside the domain are skipped rather than clamped, and the bounds
                    // are inclusive. With the default domain [0 1 0 1], a pixel mapping to (1.2,
                    // 0.5) keeps its old colour, while one mapping to (1.0, 0.0) is drawn.
                    if (D < d0 || D > d1 || L < d2 || L > d3) continue;
                    argu[0] = D;
                    argu[1] = L;
                    c = shading.CalculateColor(argu);
                    shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                    // Packs the pixel as alpha, red, green, blue from the high byte down. For
                    // opacity 255 and RGB (200, 100, 50) the bits are 0xFFC86432; an opacity of
                    // 128 or more sets the sign bit, so the int is negative but its bits are
                    // unchanged.
                    bitmap[line][pixel] = (opacity << 24) + (dest[0] << 16) + (dest[1] << 8) + dest[2];
                }
            }
        }

        /// <summary>
        /// Same sampling as the int-row overload, but each pixel occupies four consecutive bytes in
        /// the row array.
        /// </summary>
        internal static void PrintDirectory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            PdfMatrix inverse = GetPixelToDomainMatrix(shading, transform);
            if (inverse == null) return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) return;

            double d0 = domain.GetElementAsNumber(0);
            double d1 = domain.GetElementAsNumber(1);
            double d2 = domain.GetElementAsNumber(2);
            double d3 = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] argu = new double[2];
            double[] c;
            byte[] dest = new byte[4];
            dest[3] = (byte)opacity;
            byte[][] bitmap = surface.Bitmap;
            for (int line = 0; line < height; line++)
            {
                for (int pixel = 0; pixel < width; pixel++)
                {
                    double D = pixel;
                    double L = line;
                    inverse.TransformPoint(ref D, ref L);
                    if (D < d0 || D > d1 || L < d2 || L > d3) continue;
                    argu[0] = D;
                    argu[1] = L;
                    c = shading.CalculateColor(argu);
                    shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                    // Copies R, G, B and the preset opacity byte to byte offset pixel * 4 in the
                    // row, giving R, G, B, A order per pixel.
                    System.Buffer.BlockCopy(dest, 0, bitmap[line], pixel * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial shading onto an int-row strip surface. Each pixel is projected onto the
        /// axis from the first to the second Coords point, and the projection selects one of 256
        /// precomputed colours.
        /// </summary>
        internal static void EnableBuilder(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            // Coords must hold at least x0, y0, x1, y1; if it is absent or shorter, nothing is
            // drawn.
            var d0 = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (d0 == null || d0.Length < 4) return;

            double d1 = d0.GetElementAsNumber(0);
            double d2 = d0.GetElementAsNumber(1);
            double d3 = d0.GetElementAsNumber(2);
            double d4 = d0.GetElementAsNumber(3);

            // The parameter range defaults to [0, 1] and is replaced only when Domain has at least
            // two entries.
            double d5 = 0.0;
            double d6 = 1.0;
            var d7 = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (d7 != null && d7.Length > 1)
            {
                d5 = d7.GetElementAsNumber(0);
                d6 = d7.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            // dl0 and dl1 form the axis vector, and dl is its squared length; dl is the divisor
            // that turns a dot product into an axis fraction.
            double dl0 = d3 - d1;
            double dl1 = d4 - d2;
            double dl = dl0 * dl0 + dl1 * dl1;

            // Invert is applied to a new PdfMatrix built from transform rather than to transform
            // itself. Only the device transform is undone here; unlike the function-based path, no
            // Matrix entry from the shading is applied.
            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            int[][] output = surface.Bitmap;
            // Byte positions inside one 4-byte pixel. Copied into an int array on a little-endian
            // machine, this order produces the same alpha-red-green-blue packing that the
            // function-based int path builds by shifting.
            int alpha = 3, red = 2, green = 1, blue = 0;
            double[] argu = new double[1];
            double[] c;
            // The colour table holds 256 ready-made pixels of four bytes each, so the per-pixel
            // loop only copies bytes and never evaluates the shading function.
            byte[] colorList = new byte[256 * 4];
            byte[] dest = new byte[3];

            for (int i = 0; i < 256; i++)
            {
                // Entry i samples t0 + (t1 - t0) * i / 256. With Domain [0 1], entry 128 uses 0.5
                // and entry 255 uses about 0.996, so t1 itself is never sampled.
                argu[0] = (d6 - d5) * i / 256.0 + d5;
                c = shading.CalculateColor(argu);
                shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                colorList[4 * i + alpha] = (byte)opacity;
                colorList[4 * i + red] = dest[0];
                colorList[4 * i + green] = dest[1];
                colorList[4 * i + blue] = dest[2];
            }

            for (int line = 0; line < height; line++)
            {
                for (int pixel = 0; pixel < width; pixel++)
                {
                    double Di = pixel;
                    double Li = line;
                    matrix.TransformPoint(ref Di, ref Li);
                    // Computes the projection fraction s = ((p - p0) · axis) / |axis|^2 and scales
                    // it to 0..255. For an axis from (0,0) to (100,0), a pixel mapping to (50, 20)
                    // gives s = 5000 / 10000 = 0.5 and index 127.
                    int index = (int)(((Di - d1) * dl0 + (Li - d2) * dl1) / dl * 255.0);
                    // The int cast truncates toward zero, so an s between -1/255 and 0 still
                    // yields index 0 and is drawn even without Extend. Only clearly negative
                    // indices test Extend[0], which either clamps to the first entry or leaves the
                    // pixel untouched.
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        // An index of 256 or more means s is at least 256/255; s = 1 itself gives
                        // 255. Beyond that point, Extend[1] decides between clamping to the last
                        // entry and skipping the pixel.
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }
                    // BlockCopy offsets are in bytes, so pixel * 4 addresses the pixel-th int of
                    // the row, and the four table bytes become that int.
                    System.Buffer.BlockCopy(colorList, index * 4, output[line], pixel * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the axial routine; the table is laid out R, G, B, A so that each
        /// entry can be copied directly into four consecutive row bytes.
        /// </summary>
        internal static void EnableBuilder(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            var d0 = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (d0 == null || d0.Length < 4) return;

            double d1 = d0.GetElementAsNumber(0);
            double d2 = d0.GetElementAsNumber(1);
            double d3 = d0.GetElementAsNumber(2);
            double d4 = d0.GetElementAsNumber(3);

            double d5 = 0.0;
            double d6 = 1.0;
            var d7 = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (d7 != null && d7.Length > 1)
            {
                d5 = d7.GetElementAsNumber(0);
                d6 = d7.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dl0 = d3 - d1;
            double dl1 = d4 - d2;
            double dl = dl0 * dl0 + dl1 * dl1;

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            // Byte order for byte surfaces: red first, alpha last, matching the function-based
            // byte path.
            int alpha = 3, red = 0, green = 1, blue = 2;
            byte[][] output = surface.Bitmap;
            double[] argu = new double[1];
            double[] c;
            byte[] colorList = new byte[256 * 4];
            byte[] dest = new byte[3];

            for (int i = 0; i < 256; i++)
            {
                argu[0] = (d6 - d5) * i / 256.0 + d5;
                c = shading.CalculateColor(argu);
                shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                colorList[4 * i + alpha] = (byte)opacity;
                colorList[4 * i + red] = dest[0];
                colorList[4 * i + green] = dest[1];
                colorList[4 * i + blue] = dest[2];
            }

            for (int line = 0; line < height; line++)
            {
                for (int pixel = 0; pixel < width; pixel++)
                {
                    double Di = pixel;
                    double Li = line;
                    matrix.TransformPoint(ref Di, ref Li);
                    // Same projection as the int overload. Because the axis is measured from the
                    // first Coords point, pixels behind that point give negative indices and
                    // pixels past the second point give indices above 255.
                    int index = (int)(((Di - d1) * dl0 + (Li - d2) * dl1) / dl * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }
                    System.Buffer.BlockCopy(colorList, index * 4, output[line], pixel * 4, 4);
                }
            }

        }

        /// <summary>
        /// Draws a radial shading onto an int-row strip surface. For each pixel it solves for the
        /// parameter s of the circle, interpolated between the two Coords circles, that passes
        /// through that pixel, then looks s up in a 256-entry colour table.
        /// </summary>
        internal static void AddFunction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            var d0 = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold six numbers, read as x0, y0, r0, x1, y1, r1; with fewer, nothing is
            // drawn.
            if (d0 == null || d0.Length < 6) return;

            double d1 = d0.GetElementAsNumber(0);
            double d2 = d0.GetElementAsNumber(1);
            double d3 = d0.GetElementAsNumber(2);
            double d4 = d0.GetElementAsNumber(3);
            double d5 = d0.GetElementAsNumber(4);
            double d6 = d0.GetElementAsNumber(5);

            double d7 = 0.0;
            double d8 = 1.0;
            var d9 = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (d9 != null)
            {
                if (d9.Length > 1)
                {
                    d7 = d9.GetElementAsNumber(0);
                    d8 = d9.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2, from requiring |p - c(s)| =
            // r(s) with c(s) = c0 + s(c1 - c0) and r(s) = r0 + s(r1 - r0). It depends only on the
            // two circles, so it is computed once per call.
            double dl = (d1 - d4) * (d1 - d4) + (d2 - d5) * (d2 - d5) - (d3 - d6) * (d3 - d6);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            bool flag = false;
            if (d3 > d6)
            {
                // flag marks a starting circle that fully contains the ending circle. In that
                // case the smaller root is preferred, otherwise the larger.
                if (Math.Sqrt((d1 - d4) * (d1 - d4) + (d2 - d5) * (d2 - d5)) < d3 - d6)
                {
                    flag = true;
                }
            }

            // Int-surface byte layout, identical to the axial int path, so each table entry reads
            // as an alpha-red-green-blue int on a little-endian machine.
            int red = 2, green = 1, blue = 0, alpha = 3;
            int[][] output = surface.Bitmap;
            double[] argu = new double[1];
            double[] c;
            byte[] colorList = new byte[256 * 4];
            byte[] dest = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                // Table sampling is the same as in the axial routine: entry i uses t0 + (t1 - t0)
                // * i / 256.
                argu[0] = (d8 - d7) * i / 256.0 + d7;
                c = shading.CalculateColor(argu);
                shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                colorList[4 * i + alpha] = (byte)opacity;
                colorList[4 * i + red] = dest[0];
                colorList[4 * i + green] = dest[1];
                colorList[4 * i + blue] = dest[2];
            }
            for (int line = 0; line < height; line++)
            {
                for (int pixel = 0; pixel < width; pixel++)
                {
                    double Di = pixel;
                    double Li = line;
                    matrix.TransformPoint(ref Di, ref Li);

                    // With q = p - c0, the per-pixel coefficients are b = -2(q · (c1 - c0) + r0(r1
                    // - r0)) and c = |q|^2 - r0^2, which completes a*s^2 + b*s + c = 0.
                    double tb = -2.0 * ((Di - d1) * (d4 - d1) + (Li - d2) * (d5 - d2) + d3 * (d6 - d3));
                    double tc = (Di - d1) * (Di - d1) + (Li - d2) * (Li - d2) - d3 * d3;
                    double r;
                    int index;
                    // When a is zero the equation is linear, and s = -c / b is taken directly. The
                    // negative-radius test below is not applied on this path.
                    if (dl == 0)
                    {
                        r = -tc / tb;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // point, so the pixel is left untouched.
                        double discriminant = tb * tb - 4 * dl * tc;
                        if (discriminant < 0) continue;
                        double l = Math.Sqrt(discriminant);
                        double div = 2 * dl;
                        double r0;
                        double r1;
                        // Dividing by a negative 2a reverses the order of the two roots, so they
                        // are swapped to keep r0 <= r1 in both branches.
                        if (dl > 0)
                        {
                            r0 = (-tb - l) / div;
                            r1 = (-tb + l) / div;
                        }
                        else
                        {
                            r1 = (-tb - l) / div;
                            r0 = (-tb + l) / div;
                        }

                        // When the end circle lies inside the start circle, the smaller root is
                        // taken if it is non-negative or Extend[0] allows it. Otherwise the larger
                        // root is taken while it is at most 1 or Extend[1] allows it, with the
                        // smaller root as the fallback.
                        if (flag)
                        {
                            if (r0 >= 0 || shading.Extend[0])
                            {
                                r = r0;
                            }
                            else
                            {
                                r = r1;
                            }
                        }
                        else if (r1 <= 1 || shading.Extend[1])
                        {
                            r = r1;
                        }
                        else
                        {
                            r = r0;
                        }
                        // A chosen s whose interpolated radius r0 + s(r1 - r0) is negative
                        // describes no real circle, so the pixel is skipped.
                        if (d3 + r * (d6 - d3) < 0) continue;
                    }
                    // Example: both centres at (0,0), r0 = 0, r1 = 100, and a point at (50, 0).
                    // Then a = -10000, b = 0, c = 2500, the roots are -0.5 and 0.5, s = 0.5, and
                    // the index is 127.
                    index = (int)(r * 255.0);
                    // Clamping mirrors the axial routine: out-of-range indices use the first or
                    // last table entry only when the matching Extend flag is set.
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }
                    // Byte offset pixel * 4 selects the pixel-th int in the row; the four bytes of
                    // the table entry fill it.
                    System.Buffer.BlockCopy(colorList, index * 4, output[line], pixel * 4, 4);

                }
            }
        }

        /// <summary>
        /// Byte-row version of the radial routine; the root selection and clamping are identical,
        /// and only the table's byte order differs.
        /// </summary>
        internal static void AddFunction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            var d0 = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (d0 == null || d0.Length < 6) return;

            double d1 = d0.GetElementAsNumber(0);
            double d2 = d0.GetElementAsNumber(1);
            double d3 = d0.GetElementAsNumber(2);
            double d4 = d0.GetElementAsNumber(3);
            double d5 = d0.GetElementAsNumber(4);
            double d6 = d0.GetElementAsNumber(5);

            double d7 = 0.0;
            double d8 = 1.0;
            var d9 = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (d9 != null)
            {
                if (d9.Length > 1)
                {
                    d7 = d9.GetElementAsNumber(0);
                    d8 = d9.GetElementAsNumber(1);
                }
            }

            double dl = (d1 - d4) * (d1 - d4) + (d2 - d5) * (d2 - d5) - (d3 - d6) * (d3 - d6);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            bool flag = false;
            if (d3 > d6)
            {
                if (Math.Sqrt((d1 - d4) * (d1 - d4) + (d2 - d5) * (d2 - d5)) < d3 - d6)
                {
                    flag = true;
                }
            }

            // Byte surfaces take red first and alpha last, so each table entry copies straight
            // into four row bytes.
            int red = 0, green = 1, blue = 2, alpha = 3;
            byte[][] output = surface.Bitmap;
            double[] argu = new double[1];
            double[] c;
            byte[] colorList = new byte[256 * 4];
            byte[] dest = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                argu[0] = (d8 - d7) * i / 256.0 + d7;
                c = shading.CalculateColor(argu);
                shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                colorList[4 * i + alpha] = (byte)opacity;
                colorList[4 * i + red] = dest[0];
                colorList[4 * i + green] = dest[1];
                colorList[4 * i + blue] = dest[2];
            }
            for (int line = 0; line < height; line++)
            {
                for (int pixel = 0; pixel < width; pixel++)
                {
                    double Di = pixel;
                    double Li = line;
                    matrix.TransformPoint(ref Di, ref Li);

                    double tb = -2.0 * ((Di - d1) * (d4 - d1) + (Li - d2) * (d5 - d2) + d3 * (d6 - d3));
                    double tc = (Di - d1) * (Di - d1) + (Li - d2) * (Li - d2) - d3 * d3;
                    double r;
                    int index;
                    if (dl == 0)
                    {
                        r = -tc / tb;
                    }
                    else
                    {
                        double discriminant = tb * tb - 4 * dl * tc;
                        if (discriminant < 0) continue;
                        double l = Math.Sqrt(discriminant);
                        double div = 2 * dl;
                        double r0;
                        double r1;
                        if (dl > 0)
                        {
                            r0 = (-tb - l) / div;
                            r1 = (-tb + l) / div;
                        }
                        else
                        {
                            r1 = (-tb - l) / div;
                            r0 = (-tb + l) / div;
                        }

                        if (flag)
                        {
                            if (r0 >= 0 || shading.Extend[0])
                            {
                                r = r0;
                            }
                            else
                            {
                                r = r1;
                            }
                        }
                        else if (r1 <= 1 || shading.Extend[1])
                        {
                            r = r1;
                        }
                        else
                        {
                            r = r0;
                        }
                        if (d3 + r * (d6 - d3) < 0) continue;
                    }
                    index = (int)(r * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }
                    System.Buffer.BlockCopy(colorList, index * 4, output[line], pixel * 4, 4);

                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh onto an int-row strip surface. Vertices are read one at
        /// a time, each read's flag decides how the vertex joins the previous triangle, and a
        /// triangle is filled after every step.
        /// </summary>
        internal static void OrderConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            // ListActivity must succeed before any vertex is read; if it fails, nothing is drawn.
            MethodOptions MethodOptions = new MethodOptions();
            if (!MethodOptions.ListActivity(shading)) return;
            // Slots 1 and 2 start as real objects because a flag-0 read fills them in place rather
            // than replacing them.
            SolutionStack[] sourceBlock = new SolutionStack[3] { new SolutionStack(), new SolutionStack(), new SolutionStack() };
            SolutionStack tmp;
            int order;
            // Reading continues until the reader's FreeImage property reports true.
            while (!MethodOptions.FreeImage)
            {
                tmp = new SolutionStack();
                // Each step reads one vertex into a new object and takes the flag from the return
                // value.
                order = MethodOptions.ConnectTemplate(tmp, transform, conversionMode);
                switch (order)
                {
                    // Flag 0 starts an unconnected triangle: the new vertex becomes corner 0, and
                    // the next two vertices are read straight into slots 1 and 2.
                    case 0:
                        sourceBlock[0] = tmp;
                        for (int k = 1; k < 3; k++)
                        {
                            order = MethodOptions.ConnectTemplate(sourceBlock[k], transform, conversionMode);
                        }
                        break;
                    // Flag 1 keeps the previous triangle's last two vertices and adds the new one;
                    // any other flag keeps corner 0 and the last vertex. From (A, B, C), flag 1
                    // gives (B, C, D) and flag 2 gives (A, C, D).
                    default:
                        if (order == 1) sourceBlock[0] = sourceBlock[1];
                        sourceBlock[1] = sourceBlock[2];
                        sourceBlock[2] = tmp;
                        break;
                }
                // The triangle in the three slots is filled after each step.
                FillTriangle(surface, opacity, sourceBlock);
            }
        }

        /// <summary>
        /// Byte-row version of the free-form mesh loop; reading and triangle assembly match the int
        /// overload.
        /// </summary>
        internal static void OrderConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            MethodOptions MethodOptions = new MethodOptions();
            if (!MethodOptions.ListActivity(shading)) return;
            SolutionStack[] sourceBlock = new SolutionStack[3] { new SolutionStack(), new SolutionStack(), new SolutionStack() };
            SolutionStack tmp;
            int order;
            while (!MethodOptions.FreeImage)
            {
                tmp = new SolutionStack();
                order = MethodOptions.ConnectTemplate(tmp, transform, conversionMode);
                switch (order)
                {
                    case 0:
                        sourceBlock[0] = tmp;
                        for (int k = 1; k < 3; k++)
                        {
                            order = MethodOptions.ConnectTemplate(sourceBlock[k], transform, conversionMode);
                        }
                        break;
                    default:
                        if (order == 1) sourceBlock[0] = sourceBlock[1];
                        sourceBlock[1] = sourceBlock[2];
                        sourceBlock[2] = tmp;
                        break;
                }
                FillTriangle(surface, opacity, sourceBlock);
            }
        }

        /// <summary>
        /// Draws a lattice mesh onto an int-row strip surface. Rows of VerticesPerRow vertices are
        /// read into a two-row buffer, and each adjacent pair of rows is split into two triangles
        /// per column gap.
        /// </summary>
        internal static void FindGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            // VerticesPerRow defaults to 0 and is truncated to int. Fewer than two vertices per
            // row cannot form a cell, and the upper bound keeps Order * 2 from overflowing.
            int Order = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (Order < 2 || Order > int.MaxValue / 2) return;

            MethodOptions MethodOptions = new MethodOptions();
            if (!MethodOptions.ListActivity(shading)) return;

            // Reads the first two rows; if either is incomplete, null comes back and nothing is
            // drawn.
            SolutionStack[] sourceBlock = ReadVertexRows(MethodOptions, Order * 2, transform, conversionMode);
            if (sourceBlock == null)
                return;

            // flag chooses which half of the two-row buffer acts as the upper row; flipping it
            // each pass lets a new row overwrite the older one without moving any vertices.
            int flag = 0;
            bool firstPass = true;
            do
            {
                // index1 is the row read last time, and index2 is the half that is refilled now,
                // except on the first pass, which uses the two rows read up front.
                // The loop ends only when the reader cannot supply a full row.
                int index1 = flag * Order;
                int index2 = (1 - flag) * Order;
                if (!firstPass && !MethodOptions.PublishDockingPane(sourceBlock, index2, Order, transform, conversionMode))
                    return;
                firstPass = false;
                SolutionStack[] nodes = new SolutionStack[3];
                // Each column gap gives two triangles that share the edge from top[i] to
                // bottom[i-1]. With Order = 3 on the first pass, the triangles are (1, 3, 0), (1,
                // 3, 4), (2, 4, 1) and (2, 4, 5).
                for (int i = 1; i < Order; i++)
                {
                    nodes[0] = sourceBlock[index1 + i];
                    nodes[1] = sourceBlock[index2 + i - 1];
                    nodes[2] = sourceBlock[index1 + i - 1];
                    FillTriangle(surface, opacity, nodes);
                    nodes[2] = sourceBlock[index2 + i];
                    FillTriangle(surface, opacity, nodes);
                }
                flag = 1 - flag;
            }
            while (true);
        }

        /// <summary>
        /// Byte-row version of the lattice loop; the buffer handling and triangle order match the
        /// int overload.
        /// </summary>
        internal static void FindGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            int Order = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (Order < 2 || Order > int.MaxValue / 2) return;

            MethodOptions MethodOptions = new MethodOptions();
            if (!MethodOptions.ListActivity(shading)) return;

            SolutionStack[] sourceBlock = ReadVertexRows(MethodOptions, Order * 2, transform, conversionMode);
            if (sourceBlock == null)
                return;

            int flag = 0;
            bool firstPass = true;
            do
            {
                int index1 = flag * Order;
                int index2 = (1 - flag) * Order;
                if (!firstPass && !MethodOptions.PublishDockingPane(sourceBlock, index2, Order, transform, conversionMode))
                    return;
                firstPass = false;
                SolutionStack[] nodes = new SolutionStack[3];
                for (int i = 1; i < Order; i++)
                {
                    nodes[0] = sourceBlock[index1 + i];
                    nodes[1] = sourceBlock[index2 + i - 1];
                    nodes[2] = sourceBlock[index1 + i - 1];
                    FillTriangle(surface, opacity, nodes);
                    nodes[2] = sourceBlock[index2 + i];
                    FillTriangle(surface, opacity, nodes);
                }
                flag = 1 - flag;
            }
            while (true);

        }

        /// <summary>
        /// Fills one triangle on an int-row surface, row by row. Colour components are interpolated
        /// along the edges to each row, then across the row between the two crossing points.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int opacity, SolutionStack[] vertices)
        {

            // nodeInitialized holds each vertex's y and dataList its x; this loop finds the
            // triangle's vertical extent.
            double d0 = vertices[0].nodeInitialized;
            double d1 = vertices[0].nodeInitialized;
            for (int k = 1; k < 3; k++)
            {
                if (d0 > vertices[k].nodeInitialized)
                    d0 = vertices[k].nodeInitialized;
                if (d1 < vertices[k].nodeInitialized)
                    d1 = vertices[k].nodeInitialized;
            }
            // A triangle with zero height covers no rows and is skipped.
            if (d0 == d1) return;
            // floor and ceil widen the extent to whole rows; the top is clipped here and the
            // bottom after the surface height is read.
            int top = (int)Math.Floor(d0);
            int bot = (int)Math.Ceiling(d1);

            int left;
            int right;
            int index0;
            int index1;
            if (top < 0) top = 0;
            int width = surface.Width;
            int height = surface.Height;
            byte[] dest = new byte[4];
            double[] ip = new double[3];
            double[] ca = new double[3];
            double[] rd = new double[3];
            double[] iIp = new double[3];
            // Byte positions for red, green, blue and alpha within one pixel, giving an
            // alpha-red-green-blue int on a little-endian machine.
            int pos0 = 2;
            int pos1 = 1;
            int pos2 = 0;
            int pos3 = 3;
            int[][] bitmap = surface.Bitmap;
            dest[pos3] = (byte)opacity;
            // Rows below the surface are dropped, so a triangle entirely below it runs no
            // iterations.
            if (bot >= height) bot = height - 1;
            for (int I = top; I <= bot; I++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SolutionStack O0 = vertices[k];
                    SolutionStack O1 = vertices[(k + 1) % 3];
                    // Edges are visited in the order 0-1, 1-2, 2-0. A horizontal edge is never
                    // counted.
                    if (IntersectEdge(I, O0.dataList, O0.nodeInitialized, O1.dataList, O1.nodeInitialized, ref ip[count]))
                    {
                        // Colours are interpolated with the same row fraction as x. The division
                        // cannot be by zero because horizontal edges were already rejected by
                        // IntersectEdge.
                        ca[count] = O0.cancelMap + (O1.cancelMap - O0.cancelMap) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        rd[count] = O0.cancelDisposed + (O1.cancelDisposed - O0.cancelDisposed) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        iIp[count] = O0.rootUri + (O1.rootUri - O0.rootUri) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        count++;
                    }
                }
                // A span is filled only when exactly two edges are crossed.
                if (count == 2)
                {
                    // The crossings are ordered by x so that the span runs left to right, and
                    // index0 and index1 record which edge's colours belong to each end.
                    if (ip[0] < ip[1])
                    {
                        // The span is widened to whole pixels: crossings at 2.3 and 7.6 give left
                        // = 2 and right = 8.
                        left = (int)Math.Floor(ip[0]);
                        right = (int)Math.Ceiling(ip[1]);
                        index0 = 0;
                        index1 = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(ip[1]);
                        right = (int)Math.Ceiling(ip[0]);
                        index0 = 1;
                        index1 = 0;
                    }
                    // first and last are clipped to the surface, while left and right stay
                    // unclipped so that the colour gradient is not stretched.
                    int first = left;
                    int last = right;
                    if (first < 0) first = 0;
                    if (last > width) last = width;
                    // Per-pixel colour step: a red change from 0.2 to 0.8 over right - left = 6
                    // gives 0.1 per pixel.
                    double red = (ca[index1] - ca[index0]) / (right - left);
                    double green = (rd[index1] - rd[index0]) / (right - left);
                    double blue = (iIp[index1] - iIp[index0]) / (right - left);
                    // When clipping moves first past left, the start colour advances by the same
                    // number of steps.
                    double r = ca[index0] + (first - left) * red;
                    double g = rd[index0] + (first - left) * green;
                    double b = iIp[index0] + (first - left) * blue;
                    // The step is added before each write, so pixel J receives the colour
                    // interpolated at J - left + 1 steps from the left end. If both crossings are
                    // the same whole number, right equals left and no pixel is written.
                    for (int J = first; J < last; J++)
                    {
                        r += red;
                        g += green;
                        b += blue;
                        // Components are scaled from 0..1 to 0..255 and rounded by adding 0.5
                        // before truncation: 0.5 gives 128.
                        dest[pos0] = (byte)(r * 255.0 + 0.5);
                        dest[pos1] = (byte)(g * 255.0 + 0.5);
                        dest[pos2] = (byte)(b * 255.0 + 0.5);
                        // Byte offset J * 4 addresses the J-th int of row I.
                        Buffer.BlockCopy(dest, 0, bitmap[I], J * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row version of the triangle fill; only the byte order inside each pixel differs.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, SolutionStack[] vertices)
        {
            double d0 = vertices[0].nodeInitialized;
            double d1 = vertices[0].nodeInitialized;
            for (int k = 1; k < 3; k++)
            {
                if (d0 > vertices[k].nodeInitialized)
                    d0 = vertices[k].nodeInitialized;
                if (d1 < vertices[k].nodeInitialized)
                    d1 = vertices[k].nodeInitialized;
            }
            if (d0 == d1) return;
            int top = (int)Math.Floor(d0);
            int bot = (int)Math.Ceiling(d1);

            int left;
            int right;
            int index0;
            int index1;

            if (top < 0) top = 0;
            int width = surface.Width;
            int height = surface.Height;
            byte[] dest = new byte[4];
            double[] ip = new double[3];
            double[] ca = new double[3];
            double[] rd = new double[3];
            double[] iIp = new double[3];
            // Byte surfaces store red, green, blue and alpha in that order.
            int pos0 = 0;
            int pos1 = 1;
            int pos2 = 2;
            int pos3 = 3;
            byte[][] bitmap = surface.Bitmap;
            dest[pos3] = (byte)opacity;
            if (bot >= height) bot = height - 1;
            for (int I = top; I <= bot; I++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SolutionStack O0 = vertices[k];
                    SolutionStack O1 = vertices[(k + 1) % 3];
                    if (IntersectEdge(I, O0.dataList, O0.nodeInitialized, O1.dataList, O1.nodeInitialized, ref ip[count]))
                    {
                        ca[count] = O0.cancelMap + (O1.cancelMap - O0.cancelMap) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        rd[count] = O0.cancelDisposed + (O1.cancelDisposed - O0.cancelDisposed) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        iIp[count] = O0.rootUri + (O1.rootUri - O0.rootUri) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        count++;
                    }
                }
                if (count == 2)
                {
                    if (ip[0] < ip[1])
                    {
                        left = (int)Math.Floor(ip[0]);
                        right = (int)Math.Ceiling(ip[1]);
                        index0 = 0;
                        index1 = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(ip[1]);
                        right = (int)Math.Ceiling(ip[0]);
                        index0 = 1;
                        index1 = 0;
                    }
                    int first = left;
                    int last = right;
                    if (first < 0) first = 0;
                    if (last > width) last = width;
                    double red = (ca[index1] - ca[index0]) / (right - left);
                    double green = (rd[index1] - rd[index0]) / (right - left);
                    double blue = (iIp[index1] - iIp[index0]) / (right - left);
                    double r = ca[index0] + (first - left) * red;
                    double g = rd[index0] + (first - left) * green;
                    double b = iIp[index0] + (first - left) * blue;
                    for (int J = first; J < last; J++)
                    {
                        r += red;
                        g += green;
                        b += blue;
                        dest[pos0] = (byte)(r * 255.0 + 0.5);
                        dest[pos1] = (byte)(g * 255.0 + 0.5);
                        dest[pos2] = (byte)(b * 255.0 + 0.5);
                        System.Buffer.BlockCopy(dest, 0, bitmap[I], J * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for flat surfaces, where all rows share one array and the row
        /// start is line * width.
        /// </summary>
        internal static void PrintDirectory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            PdfMatrix inverse = GetPixelToDomainMatrix(shading, transform);
            if (inverse == null) return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) return;

            double d0 = domain.GetElementAsNumber(0);
            double d1 = domain.GetElementAsNumber(1);
            double d2 = domain.GetElementAsNumber(2);
            double d3 = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] argu = new double[2];
            double[] c;
            byte[] dest = new byte[4];
            dest[3] = (byte)opacity;

            // The flat surface's element type is found by type test; a surface of neither kind is
            // left unchanged.
            if (surface is PdfIntRenderingSurface ins)
            {
                int[] bitmap = ins.Bitmap;
                for (int line = 0; line < height; line++)
                {
                    for (int pixel = 0; pixel < width; pixel++)
                    {
                        double D = pixel;
                        double L = line;
                        inverse.TransformPoint(ref D, ref L);
                        if (D < d0 || D > d1 || L < d2 || L > d3) continue;
                        argu[0] = D;
                        argu[1] = L;
                        c = shading.CalculateColor(argu);
                        shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                        // The index line * width + pixel assumes rows are packed back to back with
                        // no padding.
                        bitmap[line * width + pixel] = (opacity << 24) + (dest[0] << 16) + (dest[1] << 8) + dest[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface byrs)
            {
                byte[] output = byrs.Bitmap;
                for (int line = 0; line < height; line++)
                {
                    for (int pixel = 0; pixel < width; pixel++)
                    {
                        double D = pixel;
                        double L = line;
                        inverse.TransformPoint(ref D, ref L);
                        if (D < d0 || D > d1 || L < d2 || L > d3) continue;
                        argu[0] = D;
                        argu[1] = L;
                        c = shading.CalculateColor(argu);
                        shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                        // On a byte surface the pixel starts at byte (line * width + pixel) * 4.
                        System.Buffer.BlockCopy(dest, 0, output, (line * width + pixel) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for flat surfaces; the projection, table and clamping are the same as in
        /// the strip overloads.
        /// </summary>
        internal static void EnableBuilder(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            var d0 = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (d0 == null || d0.Length < 4) return;

            double d1 = d0.GetElementAsNumber(0);
            double d2 = d0.GetElementAsNumber(1);
            double d3 = d0.GetElementAsNumber(2);
            double d4 = d0.GetElementAsNumber(3);

            double d5 = 0.0;
            double d6 = 1.0;
            var d7 = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (d7 != null)
            {
                if (d7.Length > 1)
                {
                    d5 = d7.GetElementAsNumber(0);
                    d6 = d7.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double dl0 = d3 - d1;
            double dl1 = d4 - d2;
            double dl = dl0 * dl0 + dl1 * dl1;

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            // Holding the bitmap as System.Array lets one BlockCopy call serve both int and byte
            // arrays, since BlockCopy counts offsets in bytes and both layouts use four bytes per
            // pixel.
            System.Array output = null;
            int alpha = 0, red = 0, green = 0, blue = 0;
            if (surface is PdfIntRenderingSurface Inrs)
            {
                output = Inrs.Bitmap;
                alpha = 3; red = 2; green = 1; blue = 0;
            }
            else if (surface is PdfByteRenderingSurface byrs)
            {
                red = 0; green = 1; blue = 2; alpha = 3;
                output = byrs.Bitmap;
            }

            // A surface of neither kind leaves output null, and the routine returns without
            // drawing.
            if (output != null)
            {
                double[] argu = new double[1];
                double[] c;
                byte[] colorList = new byte[256 * 4];
                byte[] dest = new byte[3];

                for (int i = 0; i < 256; i++)
                {
                    argu[0] = (d6 - d5) * i / 256.0 + d5;
                    c = shading.CalculateColor(argu);
                    shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                    colorList[4 * i + alpha] = (byte)opacity;
                    colorList[4 * i + red] = dest[0];
                    colorList[4 * i + green] = dest[1];
                    colorList[4 * i + blue] = dest[2];
                }

                for (int line = 0; line < height; line++)
                {
                    for (int pixel = 0; pixel < width; pixel++)
                    {
                        double Di = pixel;
                        double Li = line;
                        matrix.TransformPoint(ref Di, ref Li);
                        int index = (int)(((Di - d1) * dl0 + (Li - d2) * dl1) / dl * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= 256)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }
                        // The same byte offset addresses the pixel in both array kinds.
                        System.Buffer.BlockCopy(colorList, index * 4, output, (line * width + pixel) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for flat surfaces, using the same quadratic and root selection as the
        /// strip overloads.
        /// </summary>
        internal static void AddFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            var d0 = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (d0 == null || d0.Length < 6) return;

            double d1 = d0.GetElementAsNumber(0);
            double d2 = d0.GetElementAsNumber(1);
            double d3 = d0.GetElementAsNumber(2);
            double d4 = d0.GetElementAsNumber(3);
            double d5 = d0.GetElementAsNumber(4);
            double d6 = d0.GetElementAsNumber(5);

            double d7 = 0.0;
            double d8 = 1.0;
            var d9 = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (d9 != null)
            {
                if (d9.Length > 1)
                {
                    d7 = d9.GetElementAsNumber(0);
                    d8 = d9.GetElementAsNumber(1);
                }
            }

            double dl = (d1 - d4) * (d1 - d4) + (d2 - d5) * (d2 - d5) - (d3 - d6) * (d3 - d6);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            bool flag = false;
            if (d3 > d6)
            {
                if (Math.Sqrt((d1 - d4) * (d1 - d4) + (d2 - d5) * (d2 - d5)) < d3 - d6)
                {
                    flag = true;
                }
            }
            System.Array output = null;
            int red = 0, green = 0, blue = 0, alpha = 0;
            if (surface is PdfIntRenderingSurface Inrs)
            {
                output = Inrs.Bitmap;
                alpha = 3; red = 2; green = 1; blue = 0;
            }

            else if (surface is PdfByteRenderingSurface byrs)
            {
                red = 0; green = 1; blue = 2; alpha = 3;
                output = byrs.Bitmap;
            }

            if (output != null)
            {
                double[] argu = new double[1];
                double[] c;
                byte[] colorList = new byte[256 * 4];
                byte[] dest = new byte[3];

                for (int i = 0; i < 256; i++)
                {
                    argu[0] = (d8 - d7) * i / 256.0 + d7;
                    c = shading.CalculateColor(argu);
                    shading.ColorSpace.ConvertToRgb(c, 0, dest, 0, conversionMode);
                    colorList[4 * i + alpha] = (byte)opacity;
                    colorList[4 * i + red] = dest[0];
                    colorList[4 * i + green] = dest[1];
                    colorList[4 * i + blue] = dest[2];
                }
                for (int line = 0; line < height; line++)
                {
                    for (int pixel = 0; pixel < width; pixel++)
                    {
                        double Di = pixel;
                        double Li = line;
                        matrix.TransformPoint(ref Di, ref Li);
                        double tb = -2 * ((Di - d1) * (d4 - d1) + (Li - d2) * (d5 - d2) + d3 * (d6 - d3));
                        double tc = (Di - d1) * (Di - d1) + (Li - d2) * (Li - d2) - d3 * d3;
                        double r;
                        int index;
                        if (dl == 0)
                        {
                            r = -tc / tb;
                        }
                        else
                        {
                            double discriminant = tb * tb - 4 * dl * tc;
                            if (discriminant < 0) continue;
                            double l = Math.Sqrt(discriminant);
                            double div = 2 * dl;
                            double r0;
                            double r1;
                            if (dl > 0)
                            {
                                r0 = (-tb - l) / div;
                                r1 = (-tb + l) / div;
                            }
                            else
                            {
                                r1 = (-tb - l) / div;
                                r0 = (-tb + l) / div;
                            }

                            if (flag)
                            {
                                if (r0 >= 0 || shading.Extend[0])
                                {
                                    r = r0;
                                }
                                else
                                {
                                    r = r1;
                                }
                            }
                            else if (r1 <= 1 || shading.Extend[1])
                            {
                                r = r1;
                            }
                            else
                            {
                                r = r0;
                            }

                            if (d3 + r * (d6 - d3) < 0) continue;
                        }

                        index = (int)(r * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            index = 0;
                        }
                        if (index >= 256)
                        {
                            if (!shading.Extend[1]) continue;
                            index = 255;
                        }
                        // Writes the chosen table entry to the pixel's byte offset in either kind
                        // of flat array.
                        System.Buffer.BlockCopy(colorList, index * 4, output, (line * width + pixel) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh for flat surfaces; triangle assembly matches the strip overloads, and
        /// filling goes through the flat FillTriangle.
        /// </summary>
        internal static void OrderConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            MethodOptions MethodOptions = new MethodOptions();
            if (!MethodOptions.ListActivity(shading)) return;
            SolutionStack[] sourceBlock = new SolutionStack[3] { new SolutionStack(), new SolutionStack(), new SolutionStack() };
            SolutionStack tmp;
            int order;
            while (!MethodOptions.FreeImage)
            {
                tmp = new SolutionStack();
                order = MethodOptions.ConnectTemplate(tmp, transform, conversionMode);
                switch (order)
                {
                    case 0:
                        sourceBlock[0] = tmp;
                        for (int k = 1; k < 3; k++)
                        {
                            order = MethodOptions.ConnectTemplate(sourceBlock[k], transform, conversionMode);
                        }
                        break;
                    default:
                        if (order == 1) sourceBlock[0] = sourceBlock[1];
                        sourceBlock[1] = sourceBlock[2];
                        sourceBlock[2] = tmp;
                        break;
                }
                FillTriangle(surface, opacity, sourceBlock);
            }
        }

        /// <summary>
        /// Lattice mesh for flat surfaces; the two-row buffer and triangle order match the strip
        /// overloads.
        /// </summary>
        internal static void FindGroup(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
        {
            int Order = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
            if (Order < 2 || Order > int.MaxValue / 2) return;
            MethodOptions MethodOptions = new MethodOptions();
            if (!MethodOptions.ListActivity(shading)) return;

            SolutionStack[] sourceBlock = ReadVertexRows(MethodOptions, Order * 2, transform, conversionMode);
            if (sourceBlock == null)
                return;

            int flag = 0;
            bool firstPass = true;
            do
            {
                int index1 = flag * Order;
                int index2 = (1 - flag) * Order;
                if (!firstPass && !MethodOptions.PublishDockingPane(sourceBlock, index2, Order, transform, conversionMode))
                    return;
                firstPass = false;
                SolutionStack[] nodes = new SolutionStack[3];
                for (int i = 1; i < Order; i++)
                {
                    nodes[0] = sourceBlock[index1 + i];
                    nodes[1] = sourceBlock[index2 + i - 1];
                    nodes[2] = sourceBlock[index1 + i - 1];
                    FillTriangle(surface, opacity, nodes);
                    nodes[2] = sourceBlock[index2 + i];
                    FillTriangle(surface, opacity, nodes);
                }
                flag = 1 - flag;
            }
            while (true);
        }

        /// <summary>
        /// Triangle fill for flat surfaces. Edge and span interpolation match the strip overloads,
        /// and the surface type selects the array and byte order.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int opacity, SolutionStack[] vertices)
        {
            double d0 = vertices[0].nodeInitialized;
            double d1 = vertices[0].nodeInitialized;
            for (int k = 1; k < 3; k++)
            {
                if (d0 > vertices[k].nodeInitialized)
                    d0 = vertices[k].nodeInitialized;
                if (d1 < vertices[k].nodeInitialized)
                    d1 = vertices[k].nodeInitialized;
            }
            if (d0 == d1) return;
            int top = (int)Math.Floor(d0);
            int bot = (int)Math.Ceiling(d1);

            int left;
            int right;
            int index0;
            int index1;

            if (top < 0) top = 0;
            int width = surface.Width;
            int height = surface.Height;
            byte[] dest = new byte[4];
            double[] ip = new double[3];
            double[] ca = new double[3];
            double[] rd = new double[3];
            double[] iIp = new double[3];
            // Only int and byte flat surfaces set output and the byte positions.
            System.Array output = null;
            int pos0 = 0, pos1 = 0, pos2 = 0, pos3 = 0;

            if (surface is PdfIntRenderingSurface Inrs)
            {
                output = Inrs.Bitmap;
                pos3 = 3; pos0 = 2; pos1 = 1; pos2 = 0;
            }
            else if (surface is PdfByteRenderingSurface byrs)
            {
                pos0 = 0; pos1 = 1; pos2 = 2; pos3 = 3;
                output = byrs.Bitmap;
            }

            dest[pos3] = (byte)opacity;
            if (bot >= height) bot = height - 1;
            for (int I = top; I <= bot; I++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SolutionStack O0 = vertices[k];
                    SolutionStack O1 = vertices[(k + 1) % 3];
                    if (IntersectEdge(I, O0.dataList, O0.nodeInitialized, O1.dataList, O1.nodeInitialized, ref ip[count]))
                    {
                        ca[count] = O0.cancelMap + (O1.cancelMap - O0.cancelMap) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        rd[count] = O0.cancelDisposed + (O1.cancelDisposed - O0.cancelDisposed) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        iIp[count] = O0.rootUri + (O1.rootUri - O0.rootUri) * (I - O0.nodeInitialized) / (O1.nodeInitialized - O0.nodeInitialized);
                        count++;
                    }
                }
                if (count == 2)
                {
                    if (ip[0] < ip[1])
                    {
                        left = (int)Math.Floor(ip[0]);
                        right = (int)Math.Ceiling(ip[1]);
                        index0 = 0;
                        index1 = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(ip[1]);
                        right = (int)Math.Ceiling(ip[0]);
                        index0 = 1;
                        index1 = 0;
                    }
                    int first = left;
                    int last = right;
                    if (first < 0) first = 0;
                    if (last > width) last = width;
                    double red = (ca[index1] - ca[index0]) / (right - left);
                    double green = (rd[index1] - rd[index0]) / (right - left);
                    double blue = (iIp[index1] - iIp[index0]) / (right - left);
                    double r = ca[index0] + (first - left) * red;
                    double g = rd[index0] + (first - left) * green;
                    double b = iIp[index0] + (first - left) * blue;
                    for (int J = first; J < last; J++)
                    {
                        r += red;
                        g += green;
                        b += blue;
                        dest[pos0] = (byte)(r * 255.0 + 0.5);
                        dest[pos1] = (byte)(g * 255.0 + 0.5);
                        dest[pos2] = (byte)(b * 255.0 + 0.5);
                        // Pixel (J, I) starts at byte (I * width + J) * 4 in either array kind.
                        Buffer.BlockCopy(dest, 0, output, (I * width + J) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the pixel-to-domain map for function-based shadings by inverting the device
        /// transform and the shading's Matrix, then combining the two.
        /// </summary>
        private static PdfMatrix GetPixelToDomainMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix dataMatrix = new PdfMatrix();
            // When Matrix is present, its first six numbers are read; when it is absent, the
            // default-constructed matrix is used.
            var shadingMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (shadingMatrix != null)
            {
                dataMatrix = new PdfMatrix(
                                           shadingMatrix.GetElementAsNumber(0),
                                           shadingMatrix.GetElementAsNumber(1),
                                           shadingMatrix.GetElementAsNumber(2),
                                           shadingMatrix.GetElementAsNumber(3),
                                           shadingMatrix.GetElementAsNumber(4),
                                           shadingMatrix.GetElementAsNumber(5));
            }
            // Both inversions work on new PdfMatrix objects, so neither transform nor the
            // shading's matrix is inverted in place.
            PdfMatrix result = new PdfMatrix(transform);
            result.Invert();
            PdfMatrix inverseShading = new PdfMatrix(dataMatrix);
            inverseShading.Invert();
            // Multiply's second argument fixes the composition order, which must take pixels back
            // through the device transform first and the shading Matrix second.
            result.Multiply(inverseShading, true);
            return result;
        }

        /// <summary>
        /// Reads count vertices into a new array, growing it as data arrives, and returns null if
        /// any read fails.
        /// </summary>
        private static SolutionStack[] ReadVertexRows(MethodOptions reader, int count, PdfMatrix transform, int conversionMode)
        {
            SolutionStack[] block = new SolutionStack[0];
            int filled = 0;
            while (filled < count)
            {
                // Each chunk is at most the number already read, with a minimum of 2, so the array
                // never grows past twice what was read. For count = 10 the chunks are 2, 2, 4, 2,
                // so a huge VerticesPerRow with short data fails before its full size is
                // allocated.
                int chunk = Math.Min(count - filled, Math.Max(filled, 2));
                Array.Resize(ref block, filled + chunk);
                // New slots receive objects before the reader is called, so it never sees null
                // entries.
                for (int i = filled; i < block.Length; i++) block[i] = new SolutionStack();
                // A failed read abandons the whole block, and the caller draws nothing.
                if (!reader.PublishDockingPane(block, filled, chunk, transform, conversionMode))
                    return null;
                filled += chunk;
            }
            return block;
        }

        /// <summary>
        /// Finds where the edge (x0,y0)-(x1,y1) crosses row line and writes the x value into x.
        /// Only the row at the end with the smaller y is included, so a row through the middle
        /// vertex is reported by one edge only.
        /// </summary>
        private static bool IntersectEdge(int line, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge has no single crossing x, and the interpolation below would divide
            // by zero.
            if (y0 == y1) return false;
            if (y0 < y1)
            {
                // The interval is half-open, [smaller y, larger y), so a row exactly at an edge's
                // bottom end is not counted for that edge.
                if (line < y0 || line >= y1)
                    return false;
            }
            else
            {
                if (line < y1 || line >= y0)
                    return false;
            }
            x = x0 + (x1 - x0) * (line - y0) / (y1 - y0);
            return true;
        }
    }
}
