/*
 * Rasterizes PDF shading dictionaries into 32-bit pixel surfaces. Function-based, axial and radial
 * shadings are drawn pixel by pixel; shadings given as vertex lists or vertex grids are drawn
 * triangle by triangle. Each entry point has three overloads: strip surfaces whose Bitmap is one
 * array per row, and a general surface that is tested at run time for a flat int[] or byte[]
 * bitmap indexed y * width + x. The pixel painters map each device pixel back into shading space
 * through an inverted matrix and either evaluate the shading directly or pick from a 256-entry
 * colour table built once per call. The triangle paths read vertices through ClientContext, group
 * them into ConfigManager triples and pass each triple to ExtractResource, which scan-converts it
 * with EnableClient. Int bitmaps carry alpha in the high byte above red, green and blue (the
 * byte-copying paths assume little-endian layout for this); byte bitmaps hold red, green, blue,
 * alpha in memory order.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// All working members are static and keep no state between calls; each call builds its own
    /// matrices, colour tables and scratch buffers.
    /// </summary>
    internal class MenuService
    {
        /// <summary>
        /// Number of entries in the axial colour tables and the divisor used to sample them. The
        /// tables are allocated as 256 * 4 bytes, so raising this value above 256 also needs those
        /// allocations enlarged. The radial painters use the literal 256 instead of this constant.
        /// </summary>
        internal const int versionID = 256;

        public MenuService()
        {
        }

        /// <summary>
        /// Builds the mapping from device pixels back into the shading's own coordinate space. It
        /// combines the inverse of the device matrix with the inverse of the shading's optional
        /// Matrix entry, which is read as six numbers. When that entry is missing or is not an
        /// array, a default-constructed PdfMatrix is used in its place. The result is a new object,
        /// so callers can transform points with it without changing matrix.
        /// </summary>
        private static PdfMatrix UnregisterClient(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // A Matrix entry of any type other than an array is treated as absent.
            PdfCosArray _matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (_matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(_matrixArray.GetElementAsNumber(0), _matrixArray.GetElementAsNumber(1),
                 _matrixArray.GetElementAsNumber(2), _matrixArray.GetElementAsNumber(3),
                 _matrixArray.GetElementAsNumber(4), _matrixArray.GetElementAsNumber(5));
            }

            // Inverting a copy leaves the caller's matrix unchanged for the other drawing steps
            // that receive it.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();
            // To map a device pixel back, the device inverse must act before the shading inverse.
            // The operand order and the true flag here carry that order, so change them together.
            inverse.Multiply(inverseShading, true);
            return inverse;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses scanline y, writes that x into
        /// the ref argument and returns whether a crossing exists. The y range is half-open: the
        /// lower end is included and the upper end excluded. A vertex shared by two edges is
        /// therefore counted once, and a scanline through a triangle normally yields the two
        /// crossings ExtractResource needs. Example: the edge (0, 0) to (10, 10) gives x = 5 at y =
        /// 5 and returns false at y = 10. On a false return the ref argument is left untouched.
        /// </summary>
        private static bool EnableClient(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge never crosses a scanline in this scheme. Returning early also
            // keeps the division below from having a zero divisor.
            if (y0 == y1)
            {
                return false;
            }

            // Both edge orientations are handled, so callers need not sort an edge's endpoints.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (y < y1 || y >= y0)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. In either orientation y - y0 and y1 - y0 share
            // a sign, so the fraction stays within 0..1.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Paints a shading whose colour depends on two shading-space coordinates onto a strip
        /// surface of int rows. Each pixel is mapped back through UnregisterClient and tested
        /// against the four-number Domain. If inside, it is coloured by calling CalculateColor and
        /// converting the result to RGB. Pixels outside the domain keep their previous value, so
        /// only the domain rectangle is covered. The cost is one function evaluation per covered
        /// pixel; no colour table is built.
        /// </summary>
        internal static void ToggleView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfMatrix trans = UnregisterClient(shading, matrix);
            if (trans == null)
            {
                return;
            }

            // A missing Domain defaults to the unit square 0 1 0 1. A Domain that is present but
            // not an array also falls back to it, because the as cast yields null.
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // With fewer than four numbers the rectangle cannot be formed, so nothing is drawn.
            if (_domainArray.Length < 4)
            {
                return;
            }
            double x_min = _domainArray.GetElementAsNumber(0);
            double x_max = _domainArray.GetElementAsNumber(1);
            double y_min = _domainArray.GetElementAsNumber(2);
            double y_max = _domainArray.GetElementAsNumber(3);

            int w = surface.Width;
            int h = surface.Height;

            var coords = new double[2];
            double[] colorValues;
            var rcolor = new byte[4];
            rcolor[3] = (byte)alpha;
            int[][] data = surface.Bitmap;

            for (int _y = 0; _y < h; _y++)
            {
                for (int _x = 0; _x < w; _x++)
                {
                    // Pixel corners, not centres, are sampled: pixel (3, 7) is transformed from
                    // exactly (3.0, 7.0).
                    double px = _x;
                    double py = _y;
                    trans.TransformPoint(ref px, ref py);
                    // The bounds are inclusive, so a point exactly on the domain edge is still
                    // shaded. Example: with the default domain, a pixel that maps to (1.2, 0.5) is
                    // skipped and keeps its existing colour.
                    if (px < x_min || px > x_max || py < y_min || py > y_max)
                        continue;
                    // coords is reused for every pixel, so CalculateColor receives the same array
                    // instance each time.
                    coords[0] = px;
                    coords[1] = py;
                    colorValues = shading.CalculateColor(coords);
                    shading.ColorSpace.ConvertToRgb(colorValues, 0, rcolor, 0, options);
                    // Packs the alpha argument into the top byte with red, green and blue below
                    // it. Alpha 255 and colour (255, 128, 0) give the bit pattern 0xFFFF8000,
                    // which reads as a negative int. The alpha byte stored in rcolor is not used
                    // on this path.
                    data[_y][_x] = (alpha << 24) + (rcolor[0] << 16) + (rcolor[1] << 8) + (rcolor[2]);
                }
            }
        }

        /// <summary>
        /// Same mapping and domain test as the int-row overload. The difference is that the four
        /// bytes of rcolor (red, green, blue, alpha) are copied into a byte row.
        /// </summary>
        internal static void ToggleView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfMatrix trans = UnregisterClient(shading, matrix);
            if (trans == null)
            {
                return;
            }

            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_domainArray.Length < 4)
            {
                return;
            }
            double x_min = _domainArray.GetElementAsNumber(0);
            double x_max = _domainArray.GetElementAsNumber(1);
            double y_min = _domainArray.GetElementAsNumber(2);
            double y_max = _domainArray.GetElementAsNumber(3);

            int w = surface.Width;
            int h = surface.Height;

            var coords = new double[2];
            double[] colorValues;
            byte[] rcolor = new byte[4];
            // Alpha is written once before the loop. It stays in place across pixels as long as
            // ConvertToRgb fills only the first three bytes.
            rcolor[3] = (byte)alpha;
            byte[][] data = surface.Bitmap;

            for (int _y = 0; _y < h; _y++)
            {
                for (int _x = 0; _x < w; _x++)
                {
                    double px = _x;
                    double py = _y;
                    trans.TransformPoint(ref px, ref py);
                    if (px < x_min || px > x_max || py < y_min || py > y_max)
                        continue;

                    coords[0] = px;
                    coords[1] = py;
                    colorValues = shading.CalculateColor(coords);
                    shading.ColorSpace.ConvertToRgb(colorValues, 0, rcolor, 0, options);

                    // Each pixel takes four bytes of its row, so column 10 starts at byte 40.
                    Buffer.BlockCopy(rcolor, 0, data[_y], _x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a two-point gradient along the segment given by the first four Coords numbers
        /// onto an int-row strip surface. Colours are precomputed into a versionID-entry table over
        /// the Domain parameter range. Each pixel is then projected onto the segment and mapped to
        /// a table entry. Extend decides whether pixels before the start or past the end take the
        /// end colours or are left untouched. CalculateColor therefore runs versionID times
        /// whatever the surface size.
        /// </summary>
        internal static void CloseConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfCosArray _coordArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Without at least four coordinates there is no segment, so nothing is drawn.
            if (_coordArray == null || _coordArray.Length < 4)
            {
                return;
            }

            double _x0 = _coordArray.GetElementAsNumber(0);
            double _y0 = _coordArray.GetElementAsNumber(1);
            double _x1 = _coordArray.GetElementAsNumber(2);
            double _y1 = _coordArray.GetElementAsNumber(3);

            // The parameter range defaults to 0..1. A Domain with fewer than two numbers is
            // ignored rather than rejected.
            double t_min = 0, t_max = 1;
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domainArray != null)
            {
                if (_domainArray.Length > 1)
                {
                    t_min = _domainArray.GetElementAsNumber(0);
                    t_max = _domainArray.GetElementAsNumber(1);
                }
            }

            int w = surface.Width;
            int h = surface.Height;
            double vx = _x1 - _x0;
            double vy = _y1 - _y0;
            // Squared segment length, used to normalise the projection so the start point maps to
            // 0 and the end point to 1. A zero-length segment makes this value 0.
            double denom = vx * vx + vy * vy;

            // Only the device matrix is inverted on this path; the shading's own Matrix entry is
            // not read.
            PdfMatrix trans = new PdfMatrix(matrix);
            trans.Invert();

            int[][] data = surface.Bitmap;
            int index0_;
            int index1_;
            int index2_;
            int index3_;
            // Byte positions within each 4-byte table entry: alpha at 3, red at 2, green at 1,
            // blue at 0. On a little-endian machine this lays the int out like the packing in
            // ToggleView. Here index0_ is the alpha slot.
            index0_ = 3;
            index1_ = 2;
            index2_ = 1;
            index3_ = 0;
            double[] x = new double[1];
            double[] colorValues;

            // The allocation is written as 256 while the loops use versionID, so the two must
            // agree.
            byte[] color = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int _x = 0; _x < versionID; _x++)
            {
                // Entry k samples t = t_min + (t_max - t_min) * k / 256. With the default range,
                // entry 0 is t = 0 and entry 255 is t ≈ 0.996, so t_max itself is never sampled.
                x[0] = (t_max - t_min) * _x / (double)versionID + t_min;
                colorValues = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colorValues, 0, rgb, 0, options);
                color[4 * _x + index0_] = (byte)alpha;
                color[4 * _x + index1_] = rgb[0];
                color[4 * _x + index2_] = rgb[1];
                color[4 * _x + index3_] = rgb[2];
            }

            for (int _y = 0; _y < h; _y++)
            {
                for (int _x = 0; _x < w; _x++)
                {
                    double px = _x;
                    double py = _y;
                    trans.TransformPoint(ref px, ref py);
                    // Projects the pixel onto the segment and scales 0..1 to 0..255, truncating
                    // toward zero. Example: Coords 0 0 100 0 and a pixel mapping to (50, 0) give
                    // 50 * 100 / 10000 = 0.5; times 255 that is 127.5, so the index is 127.
                    // Because the cast truncates, projections between -1/255 and 0 still land on
                    // entry 0 without needing Extend.
                    int index = (int)(((px - _x0) * vx + (py - _y0) * vy) / denom * (double)(versionID - 1));
                    if (index < 0)
                    {
                        // Before the start: the pixel takes the first colour only when Extend[0]
                        // is set; otherwise it is left unchanged.
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= versionID)
                    {
                        // Past the end: only projections of about 1.004 or more reach 256 and
                        // depend on Extend[1]. Values between 1 and that still use entry 255
                        // directly.
                        if (!shading.Extend[1]) continue;
                        index = (versionID - 1);
                    }

                    // Copies one 4-byte table entry into the int row. BlockCopy offsets count
                    // bytes, so x * 4 addresses int element x.
                    Buffer.BlockCopy(color, index * 4, data[_y], _x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the axial int-row overload. Projection and Extend handling are
        /// identical, and table entries are laid out red, green, blue, alpha in memory order.
        /// </summary>
        internal static void CloseConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfCosArray _coordArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (_coordArray == null || _coordArray.Length < 4)
            {
                return;
            }

            double _x0 = _coordArray.GetElementAsNumber(0);
            double _y0 = _coordArray.GetElementAsNumber(1);
            double _x1 = _coordArray.GetElementAsNumber(2);
            double _y1 = _coordArray.GetElementAsNumber(3);

            double t_min = 0, t_max = 1;
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domainArray != null)
            {
                if (_domainArray.Length > 1)
                {
                    t_min = _domainArray.GetElementAsNumber(0);
                    t_max = _domainArray.GetElementAsNumber(1);
                }
            }

            int w = surface.Width;
            int h = surface.Height;
            double vx = _x1 - _x0;
            double vy = _y1 - _y0;
            double denom = vx * vx + vy * vy;

            PdfMatrix trans = new PdfMatrix(matrix);
            trans.Invert();

            int index0_;
            int index1_;
            int index2_;
            int index3_;
            // Here index0_ to index2_ hold red, green and blue and index3_ holds alpha. This is
            // the reverse of the int-row axial overload, where index0_ is the alpha slot.
            index0_ = 0;
            index1_ = 1;
            index2_ = 2;
            index3_ = 3;
            byte[][] data = surface.Bitmap;
            double[] x = new double[1];
            double[] colorValues;

            byte[] color = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int _x = 0; _x < versionID; _x++)
            {
                x[0] = (t_max - t_min) * _x / (double)versionID + t_min;
                colorValues = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colorValues, 0, rgb, 0, options);
                color[4 * _x + index3_] = (byte)alpha;
                color[4 * _x + index0_] = rgb[0];
                color[4 * _x + index1_] = rgb[1];
                color[4 * _x + index2_] = rgb[2];
            }

            for (int _y = 0; _y < h; _y++)
            {
                for (int _x = 0; _x < w; _x++)
                {
                    double px = _x;
                    double py = _y;
                    trans.TransformPoint(ref px, ref py);
                    int index = (int)(((px - _x0) * vx + (py - _y0) * vy) / denom * (double)(versionID - 1));

                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= versionID)
                    {
                        if (!shading.Extend[1]) continue;
                        index = (versionID - 1);
                    }

                    // Row-relative offset: column x starts at byte x * 4 of data[_y].
                    Buffer.BlockCopy(color, index * 4, data[_y], _x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a gradient between two circles onto an int-row strip surface; the circles are
        /// (x0, y0, r0) and (x1, y1, r1), taken from the six Coords numbers. For each pixel it
        /// solves a quadratic for the parameter s of the circle that passes through the mapped
        /// point. It picks one root by circle containment and the Extend flags, then looks the
        /// colour up in a 256-entry table. Pixels with no such circle, or whose chosen circle would
        /// have a negative radius, are left unchanged.
        /// </summary>
        internal static void HideRegistry(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfCosArray _coordArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Six numbers are required: two centres and two radii.
            if (_coordArray == null || _coordArray.Length < 6)
            {
                return;
            }

            double x0 = _coordArray.GetElementAsNumber(0), y0 = _coordArray.GetElementAsNumber(1), r0 = _coordArray.GetElementAsNumber(2);
            double x1 = _coordArray.GetElementAsNumber(3), y1 = _coordArray.GetElementAsNumber(4), r1 = _coordArray.GetElementAsNumber(5);

            double t_min = 0, t_max = 1;
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domainArray != null && _domainArray.Length > 1)
            {
                t_min = _domainArray.GetElementAsNumber(0);
                t_max = _domainArray.GetElementAsNumber(1);
            }

            // Leading coefficient of the quadratic in s for |p - c(s)| squared = r(s) squared,
            // where c(s) = c0 + s(c1 - c0) and r(s) = r0 + s(r1 - r0). It depends only on the
            // circles, so it is computed once per call. It is zero when the centre distance equals
            // the radius difference, which switches the solver to the linear case.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix trans = new PdfMatrix(matrix);
            trans.Invert();

            // Set when the start circle strictly encloses the end circle, that is when the centre
            // distance is less than r0 - r1. The root choice below then prefers the smaller root
            // s0 instead of the larger.
            bool outside_cone = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    outside_cone = true;
                }
            }

            int index0_;
            int index1_;
            int index2_;
            int index3_;
            // Byte positions: red at 2, green at 1, blue at 0 and alpha at 3. This is the same int
            // layout as the axial int-row overload, but here index3_ is the alpha slot.
            index0_ = 2;
            index1_ = 1;
            index2_ = 0;
            index3_ = 3;
            int[][] data = surface.Bitmap;
            double[] x = new double[1];
            double[] colorValues;
            byte[] color = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int ind = 0; ind < 256; ind++)
            {
                // Sampled as in the axial tables: entry ind stands for t_min + (t_max - t_min) *
                // ind / 256.
                x[0] = (t_max - t_min) * ind / 256.0 + t_min;
                colorValues = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colorValues, 0, rgb, 0, options);
                color[4 * ind + index3_] = (byte)alpha;
                color[4 * ind + index0_] = rgb[0];
                color[4 * ind + index1_] = rgb[1];
                color[4 * ind + index2_] = rgb[2];
            }

            for (int py = 0; py < height; py++)
            {
                for (int px = 0; px < width; px++)
                {
                    double x_r = px;
                    double y_r = py;
                    trans.TransformPoint(ref x_r, ref y_r);
                    // Example: concentric circles at the origin with r0 = 0 and r1 = 100 give a =
                    // -10000. A pixel mapping to (50, 0) gets b = 0 and c = 2500, so the
                    // discriminant is 10^8 and the roots are -0.5 and 0.5. That yields s = 0.5,
                    // radius 50 and table index 127.
                    double b = -2 * ((x_r - x0) * (x1 - x0) + (y_r - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x_r - x0) * (x_r - x0) + (y_r - y0) * (y_r - y0) - r0 * r0;
                    double s;
                    // With a zero leading coefficient the equation is linear and its single root
                    // is -c / b. The negative-radius test further below is not applied on this
                    // path.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double disc = b * b - 4 * a * c;
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel keeps its value.
                        if (disc < 0)
                        {
                            continue;
                        }
                        double disc_sqrt = Math.Sqrt(disc);
                        double s0;
                        double s1;
                        // Dividing by a negative a reverses the order of the two roots, so the
                        // assignment is swapped to keep s0 <= s1 in both cases.
                        if (a > 0)
                        {
                            s0 = (-b - disc_sqrt) / (2 * a);
                            s1 = (-b + disc_sqrt) / (2 * a);
                        }
                        else
                        {
                            s1 = (-b - disc_sqrt) / (2 * a);
                            s0 = (-b + disc_sqrt) / (2 * a);
                        }
                        // Normally the larger root s1 wins, falling back to s0 when s1 lies past
                        // the end and Extend[1] is off. When the start circle encloses the end
                        // circle, s0 wins instead, unless it lies before the start and Extend[0]
                        // is off.
                        if (outside_cone)
                        {
                            if (s0 < 0 && !shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s0;
                            }
                        }
                        else
                        {
                            if (s1 > 1 && !shading.Extend[1])
                            {
                                s = s0;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        // A circle cannot have a negative radius, so such a pixel receives no
                        // colour.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Maps s from 0..1 onto 0..255 by truncation: s = 0.5 gives 127 and s = 1
                    // gives 255.
                    int index = (int)(s * (double)(256 - 1));
                    // The Extend checks run again because the chosen root can still lie outside
                    // 0..1, for example when the fallback root was out of range too.
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 256 - 1;
                    }

                    // Writes table entry index into int element px of row py.
                    Buffer.BlockCopy(color, index * 4, data[py], px * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the radial int-row overload. It uses the same quadratic, root
        /// choice and Extend rules, with colour entries stored red, green, blue, alpha.
        /// </summary>
        internal static void HideRegistry(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfCosArray _coordArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_coordArray == null || _coordArray.Length < 6)
            {
                return;
            }

            double x0 = _coordArray.GetElementAsNumber(0), y0 = _coordArray.GetElementAsNumber(1), r0 = _coordArray.GetElementAsNumber(2);
            double x1 = _coordArray.GetElementAsNumber(3), y1 = _coordArray.GetElementAsNumber(4), r1 = _coordArray.GetElementAsNumber(5);

            double t_min = 0, t_max = 1;
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domainArray != null)
            {
                if (_domainArray.Length > 1)
                {
                    t_min = _domainArray.GetElementAsNumber(0);
                    t_max = _domainArray.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix trans = new PdfMatrix(matrix);
            trans.Invert();

            bool outside_cone = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    outside_cone = true;
                }
            }
            int index0_;
            int index1_;
            int index2_;
            int index3_;
            // Red, green and blue go to bytes 0, 1 and 2 of each pixel and alpha to byte 3.
            index0_ = 0;
            index1_ = 1;
            index2_ = 2;
            index3_ = 3;
            byte[][] data = surface.Bitmap;
            double[] x = new double[1];
            double[] colorValues;

            byte[] color = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int ind = 0; ind < 256; ind++)
            {
                x[0] = (t_max - t_min) * ind / 256.0 + t_min;
                colorValues = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colorValues, 0, rgb, 0, options);
                color[4 * ind + index3_] = (byte)alpha;
                color[4 * ind + index0_] = rgb[0];
                color[4 * ind + index1_] = rgb[1];
                color[4 * ind + index2_] = rgb[2];
            }

            for (int py = 0; py < height; py++)
            {
                for (int px = 0; px < width; px++)
                {
                    double x_r = px;
                    double y_r = py;
                    trans.TransformPoint(ref x_r, ref y_r);

                    double b = -2 * ((x_r - x0) * (x1 - x0) + (y_r - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x_r - x0) * (x_r - x0) + (y_r - y0) * (y_r - y0) - r0 * r0;
                    double s;
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double disc = b * b - 4 * a * c;
                        if (disc < 0)
                        {
                            continue;
                        }

                        double disc_sqrt = Math.Sqrt(disc);
                        double s0;
                        double s1;
                        if (a > 0)
                        {
                            s0 = (-b - disc_sqrt) / (2 * a);
                            s1 = (-b + disc_sqrt) / (2 * a);
                        }
                        else
                        {
                            s1 = (-b - disc_sqrt) / (2 * a);
                            s0 = (-b + disc_sqrt) / (2 * a);
                        }

                        if (outside_cone)
                        {
                            if (s0 < 0 && !shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s0;
                            }
                        }
                        else
                        {
                            if (s1 > 1 && !shading.Extend[1])
                            {
                                s = s0;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(s * (double)(256 - 1));
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 256 - 1;
                    }

                    // Four bytes per pixel, starting at byte px * 4 of the row.
                    Buffer.BlockCopy(color, index * 4, data[py], px * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a shading made of listed triangles onto an int-row strip surface. ClientContext is
        /// prepared from the shading by SortImage, then read one vertex at a time by CleanServer.
        /// Its return value says how the new vertex joins the previous triangle. Each resulting
        /// triple of ConfigManager vertices is drawn by ExtractResource, and reading stops once
        /// ReduceComponent is true.
        /// </summary>
        internal static void RebuildActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
        {
            ClientContext clientContext = new ClientContext();
            // If the shading cannot be prepared for reading, nothing is drawn.
            if (!clientContext.SortImage(shading))
            {
                return;
            }
            // Holds the current triangle. Entries are replaced or shifted as vertices arrive, so
            // one ConfigManager object can serve consecutive triangles.
            ConfigManager[] points = new ConfigManager[3]
                 { new ConfigManager(),
            new ConfigManager(),
            new ConfigManager()
                 };

            while (!clientContext.ReduceComponent)
            {
                ConfigManager point2add = new ConfigManager();
                // The vertex is filled in place; the returned status selects how it is combined
                // below.
                int extractStatus = clientContext.CleanServer(point2add, matrix, options);
                // Status 0 starts a fresh triangle: the new vertex becomes the first corner, and
                // two more vertices are read into the objects already held in the second and third
                // slots.
                if (extractStatus == 0)
                {
                    points[0] = point2add;
                    for (int i = 1; i < 3; i++)
                    {
                        int fetchStatus = clientContext.CleanServer(points[i], matrix, options);
                    }
                }
                else
                {
                    // Status 1 keeps the last two corners, so (A, B, C) followed by D becomes (B,
                    // C, D). Any other non-zero status keeps the first corner, giving (A, C, D).
                    if (extractStatus == 1)
                    {
                        points[0] = points[1];
                    }
                    points[1] = points[2];
                    points[2] = point2add;
                }
                // Each pass draws one triangle, including one just started by status 0.
                ExtractResource(surface, alpha, points);
            }
        }

        /// <summary>
        /// Byte-row counterpart of the listed-triangle reader above. Vertex handling is the same;
        /// only the target rows differ.
        /// </summary>
        internal static void RebuildActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
        {
            ClientContext clientContext = new ClientContext();
            if (!clientContext.SortImage(shading))
            {
                return;
            }
            ConfigManager[] points = new ConfigManager[3]
                 { new ConfigManager(),
            new ConfigManager(),
            new ConfigManager()
                 };

            while (!clientContext.ReduceComponent)
            {
                ConfigManager point2add = new ConfigManager();
                int extractStatus = clientContext.CleanServer(point2add, matrix, options);
                if (extractStatus == 0)
                {
                    points[0] = point2add;
                    for (int i = 1; i < 3; i++)
                    {
                        int fetchStatus = clientContext.CleanServer(points[i], matrix, options);
                    }
                }
                else
                {
                    if (extractStatus == 1)
                    {
                        points[0] = points[1];
                    }
                    points[1] = points[2];
                    points[2] = point2add;
                }
                ExtractResource(surface, alpha, points);
            }
        }

        /// <summary>
        /// Draws a shading given as a grid of vertices, VerticesPerRow to a row, onto an int-row
        /// strip surface. Two rows are kept in one array of 2 * VerticesPerRow vertices. After the
        /// first row is read, each further row goes into the other half, and every cell between the
        /// two rows is split into two triangles for ExtractResource. The halves swap roles each
        /// pass, so only two rows are held at a time, and drawing stops when BuildAction cannot
        /// supply another row.
        /// </summary>
        internal static void RegisterView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
        {
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are required. The negated comparison also rejects NaN,
            // and the upper bound keeps verticesPerRow * 2 from overflowing int.
            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }
            int verticesPerRow = (int)verticesPerRowValue;

            ClientContext hostConfiguration = new ClientContext();
            if (!hostConfiguration.SortImage(shading))
            {
                return;
            }

            ConfigManager[] info = new ConfigManager[verticesPerRow * 2];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = new ConfigManager();
            }
            // The first row fills info[0 .. verticesPerRow - 1]; if it cannot be read, nothing is
            // drawn.
            if (!hostConfiguration.BuildAction(info, 0, verticesPerRow, matrix, options))
            {
                return;
            }

            // The loop has no condition and runs until BuildAction fails. row0Begin alternates 0,
            // 1, 0 and so on. With verticesPerRow = 3, the first pass keeps the previous row at
            // info[0..2] and reads the new one into info[3..5]; the next pass swaps those roles.
            for (int row0Begin = 0; ; row0Begin = 1 - row0Begin)
            {
                // row0End holds the first index of the previously read row, and row1Begin the
                // first index of the row about to be read.
                int row0End = row0Begin * verticesPerRow;
                int row1Begin = (1 - row0Begin) * verticesPerRow;
                if (!hostConfiguration.BuildAction(info, row1Begin, verticesPerRow, matrix, options))
                {
                    return;
                }

                ConfigManager[] seq = new ConfigManager[3];
                // For column i, the cell between the rows becomes the triangles (prev[i],
                // new[i-1], prev[i-1]) and (prev[i], new[i-1], new[i]). seq is reused, so only
                // slot 2 changes between the two calls.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    seq[0] = info[row0End + i];
                    seq[1] = info[row1Begin + i - 1];
                    seq[2] = info[row0End + i - 1];
                    ExtractResource(surface, alpha, seq);
                    seq[2] = info[row1Begin + i];
                    ExtractResource(surface, alpha, seq);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the grid reader above. Row reading, half swapping and cell
        /// splitting are the same.
        /// </summary>
        internal static void RegisterView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
        {
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }
            int verticesPerRow = (int)verticesPerRowValue;

            ClientContext hostConfiguration = new ClientContext();
            if (!hostConfiguration.SortImage(shading))
            {
                return;
            }

            ConfigManager[] info = new ConfigManager[verticesPerRow * 2];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = new ConfigManager();
            }
            if (!hostConfiguration.BuildAction(info, 0, verticesPerRow, matrix, options))
            {
                return;
            }

            for (int row0Begin = 0; ; row0Begin = 1 - row0Begin)
            {
                int row0End = row0Begin * verticesPerRow;
                int row1Begin = (1 - row0Begin) * verticesPerRow;
                if (!hostConfiguration.BuildAction(info, row1Begin, verticesPerRow, matrix, options))
                {
                    return;
                }

                ConfigManager[] seq = new ConfigManager[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    seq[0] = info[row0End + i];
                    seq[1] = info[row1Begin + i - 1];
                    seq[2] = info[row0End + i - 1];
                    ExtractResource(surface, alpha, seq);
                    seq[2] = info[row1Begin + i];
                    ExtractResource(surface, alpha, seq);
                }
            }
        }

        /// <summary>
        /// Fills one triangle on an int-row strip surface with colours interpolated from its three
        /// vertices. Each vertex's versionID is used as x and lastData as y; colorInitialized,
        /// reasonHeader and currentData are three colour components scaled by 255 on output. It
        /// walks integer scanlines from the floor of the lowest y to the ceiling of the highest,
        /// clipped to the surface. On each row it finds two edge crossings with EnableClient,
        /// interpolates colour along the edges, then across the span.
        /// </summary>
        private static void ExtractResource(PdfStripRenderingSurface<int> surface, int alpha, ConfigManager[] vertices)
        {
            double ymin = vertices[0].lastData;
            double ymax = vertices[0].lastData;
            for (int i = 1; i < 3; i++)
            {
                if (ymin > vertices[i].lastData)
                {
                    ymin = vertices[i].lastData;
                }
                if (ymax < vertices[i].lastData)
                {
                    ymax = vertices[i].lastData;
                }
            }
            // If all three vertices share one y, no scanline can have two crossings. Returning
            // early also avoids an empty row range.
            if (ymin == ymax)
            {
                return;
            }
            // Rows are widened outward, so y from 2.3 to 5.7 scans rows 2 through 6. The range is
            // then clipped to row 0 here and to h - 1 below.
            int ymin_ = (int)Math.Floor(ymin);
            int ymax_ = (int)Math.Ceiling(ymax);
            if (ymin_ < 0)
            {
                ymin_ = 0;
            }
            int w = surface.Width;
            int h = surface.Height;
            var c = new byte[4];
            double[] x = new double[3];
            double[] cx = new double[3];
            double[] cy = new double[3];
            double[] cz = new double[3];
            int index0_;
            int index1_;
            int index2_;
            int index3_;
            // Pixel byte layout for int rows: first colour component at byte 2, second at 1, third
            // at 0 and alpha at 3.
            index0_ = 2;
            index1_ = 1;
            index2_ = 0;
            index3_ = 3;
            int[][] data = surface.Bitmap;
            // Alpha is written once; the row loop only rewrites the three colour bytes.
            c[index3_] = (byte)alpha;
            if (ymax_ >= h)
            {
                ymax_ = h - 1;
            }
            for (int y = ymin_; y <= ymax_; y++)
            {
                int sects = 0;
                // Tests all three edges. sects counts crossings and also picks the slot
                // EnableClient writes into, so a failed test leaves the next slot free.
                for (int i = 0; i < 3; i++)
                {
                    ConfigManager p0 = vertices[i];
                    ConfigManager p1 = vertices[(i + 1) % 3];
                    if (EnableClient(y, p0.versionID, p0.lastData, p1.versionID, p1.lastData, ref x[sects]))
                    {
                        // Colours are interpolated along the edge with the same fraction
                        // EnableClient used for x. The divisor p1.lastData - p0.lastData is
                        // non-zero here because horizontal edges were rejected.
                        cx[sects] = p0.colorInitialized + (p1.colorInitialized - p0.colorInitialized) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        cy[sects] = p0.reasonHeader + (p1.reasonHeader - p0.reasonHeader) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        cz[sects] = p0.currentData + (p1.currentData - p0.currentData) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        sects++;
                    }
                }
                int x0;
                int x1;
                int index0;
                int index1;
                // Only rows with exactly two crossings are filled; a row with any other count
                // draws nothing.
                if (sects == 2)
                {
                    // Orders the crossings left to right and widens the span outward. Crossings at
                    // 3.4 and 8.2 give columns 3 through 8, with 9 as the exclusive end.
                    if (x[0] < x[1])
                    {
                        x0 = (int)Math.Floor(x[0]);
                        x1 = (int)Math.Ceiling(x[1]);
                        index0 = 0;
                        index1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(x[1]);
                        x1 = (int)Math.Ceiling(x[0]);
                        index0 = 1;
                        index1 = 0;
                    }

                    // The clipped copies drive the loop, while x0 and x1 keep the unclipped span
                    // so the colour steps stay tied to its full width.
                    int x0_ = x0;
                    int x1_ = x1;
                    if (x0_ < 0)
                    {
                        x0_ = 0;
                    }
                    if (x1_ > w)
                    {
                        x1_ = w;
                    }
                    // Per-column colour step across the span: left 0.0 and right 1.0 over x0 = 3,
                    // x1 = 9 give 1/6 ≈ 0.167. When x0 equals x1 the loop below runs zero times,
                    // so this step is never used.
                    double colX = (cx[index1] - cx[index0]) / (x1 - x0);
                    double colY = (cy[index1] - cy[index0]) / (x1 - x0);
                    double colZ = (cz[index1] - cz[index0]) / (x1 - x0);
                    // The start values are advanced by the number of clipped-off columns, so a
                    // span that begins at -4 and is clipped to 0 starts four steps in.
                    double cx_ = cx[index0] + (x0_ - x0) * colX;
                    double cy_ = cy[index0] + (x0_ - x0) * colY;
                    double cz_ = cz[index0] + (x0_ - x0) * colZ;
                    for (int _x = x0_; _x < x1_; _x++)
                    {
                        // The components are advanced before each write, so column x0_ receives
                        // the value one step past the start.
                        cx_ += colX;
                        cy_ += colY;
                        cz_ += colZ;
                        // Scales 0..1 to 0..255 and rounds by adding 0.5 before truncation: 0.5
                        // becomes 128 and 1.0 becomes 255.
                        c[index0_] = (byte)(cx_ * 255 + 0.5);
                        c[index1_] = (byte)(cy_ * 255 + 0.5);
                        c[index2_] = (byte)(cz_ * 255 + 0.5);
                        // Byte offset x * 4 in an int row addresses element x.
                        Buffer.BlockCopy(c, 0, data[y], _x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the triangle filler above. Geometry and interpolation are
        /// identical, and each pixel is stored as first, second and third colour component, then
        /// alpha.
        /// </summary>
        private static void ExtractResource(PdfStripRenderingSurface<byte> surface, int alpha, ConfigManager[] vertices)
        {
            double ymin = vertices[0].lastData;
            double ymax = vertices[0].lastData;
            for (int i = 1; i < 3; i++)
            {
                if (ymin > vertices[i].lastData)
                {
                    ymin = vertices[i].lastData;
                }
                if (ymax < vertices[i].lastData)
                {
                    ymax = vertices[i].lastData;
                }
            }
            if (ymin == ymax)
            {
                return;
            }
            int ymin_ = (int)Math.Floor(ymin);
            int ymax_ = (int)Math.Ceiling(ymax);
            if (ymin_ < 0)
            {
                ymin_ = 0;
            }
            int w = surface.Width;
            int h = surface.Height;
            var c = new byte[4];
            double[] x = new double[3];
            double[] cx = new double[3];
            double[] cy = new double[3];
            double[] cz = new double[3];
            int index0_;
            int index1_;
            int index2_;
            int index3_;
            // Colour components go to bytes 0, 1 and 2 in vertex order, and alpha to byte 3.
            index0_ = 0;
            index1_ = 1;
            index2_ = 2;
            index3_ = 3;
            byte[][] data = surface.Bitmap;
            c[index3_] = (byte)alpha;
            if (ymax_ >= h)
            {
                ymax_ = h - 1;
            }
            for (int y = ymin_; y <= ymax_; y++)
            {
                int sects = 0;
                for (int i = 0; i < 3; i++)
                {
                    ConfigManager p0 = vertices[i];
                    ConfigManager p1 = vertices[(i + 1) % 3];
                    if (EnableClient(y, p0.versionID, p0.lastData, p1.versionID, p1.lastData, ref x[sects]))
                    {
                        cx[sects] = p0.colorInitialized + (p1.colorInitialized - p0.colorInitialized) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        cy[sects] = p0.reasonHeader + (p1.reasonHeader - p0.reasonHeader) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        cz[sects] = p0.currentData + (p1.currentData - p0.currentData) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        sects++;
                    }
                }
                int x0;
                int x1;
                int index0;
                int index1;
                if (sects == 2)
                {
                    if (x[0] < x[1])
                    {
                        x0 = (int)Math.Floor(x[0]);
                        x1 = (int)Math.Ceiling(x[1]);
                        index0 = 0;
                        index1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(x[1]);
                        x1 = (int)Math.Ceiling(x[0]);
                        index0 = 1;
                        index1 = 0;
                    }

                    int x0_ = x0;
                    int x1_ = x1;
                    if (x0_ < 0)
                    {
                        x0_ = 0;
                    }
                    if (x1_ > w)
                    {
                        x1_ = w;
                    }
                    double colX = (cx[index1] - cx[index0]) / (x1 - x0);
                    double colY = (cy[index1] - cy[index0]) / (x1 - x0);
                    double colZ = (cz[index1] - cz[index0]) / (x1 - x0);
                    double cx_ = cx[index0] + (x0_ - x0) * colX;
                    double cy_ = cy[index0] + (x0_ - x0) * colY;
                    double cz_ = cz[index0] + (x0_ - x0) * colZ;
                    for (int _x = x0_; _x < x1_; _x++)
                    {
                        cx_ += colX;
                        cy_ += colY;
                        cz_ += colZ;
                        c[index0_] = (byte)(cx_ * 255 + 0.5);
                        c[index1_] = (byte)(cy_ * 255 + 0.5);
                        c[index2_] = (byte)(cz_ * 255 + 0.5);
                        // Four bytes per pixel, starting at byte x * 4 of the row.
                        Buffer.BlockCopy(c, 0, data[y], _x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// General-surface variant of the function-based painter. It tests whether the surface
        /// holds a flat int[] or a flat byte[] bitmap and addresses pixel (x, y) at y * width + x.
        /// A surface of any other type receives nothing, although the matrix and domain are still
        /// read first.
        /// </summary>
        internal static void ToggleView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfMatrix trans = UnregisterClient(shading, matrix);
            if (trans == null)
            {
                return;
            }

            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_domainArray.Length < 4)
            {
                return;
            }
            double x_min = _domainArray.GetElementAsNumber(0);
            double x_max = _domainArray.GetElementAsNumber(1);
            double y_min = _domainArray.GetElementAsNumber(2);
            double y_max = _domainArray.GetElementAsNumber(3);

            int w = surface.Width;
            int h = surface.Height;

            var coords = new double[2];
            double[] colorValues;
            var rcolor = new byte[4];
            rcolor[3] = (byte)alpha;

            // The int case is tried first; the byte case is only reached when this as cast yields
            // null.
            var intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                int[] data = intBitmap.Bitmap;

                for (int _y = 0; _y < h; _y++)
                {
                    for (int _x = 0; _x < w; _x++)
                    {
                        double px = _x;
                        double py = _y;
                        trans.TransformPoint(ref px, ref py);
                        if (px < x_min || px > x_max || py < y_min || py > y_max)
                            continue;
                        coords[0] = px;
                        coords[1] = py;
                        colorValues = shading.CalculateColor(coords);
                        shading.ColorSpace.ConvertToRgb(colorValues, 0, rcolor, 0, options);
                        // Row-major flat index: on a 200-wide surface, pixel (5, 3) is element
                        // 605.
                        data[(_y * w) + _x] = (alpha << 24) + (rcolor[0] << 16) + (rcolor[1] << 8) + (rcolor[2]);
                    }
                }
            }
            else
            {
                var byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    byte[] data = byteBitmap.Bitmap;

                    for (int _y = 0; _y < h; _y++)
                    {
                        for (int _x = 0; _x < w; _x++)
                        {
                            double px = _x;
                            double py = _y;
                            trans.TransformPoint(ref px, ref py);
                            if (px < x_min || px > x_max || py < y_min || py > y_max)
                                continue;

                            coords[0] = px;
                            coords[1] = py;
                            colorValues = shading.CalculateColor(coords);
                            shading.ColorSpace.ConvertToRgb(colorValues, 0, rcolor, 0, options);

                            // The byte offset is the flat pixel index times four: pixel (5, 3) on
                            // a 200-wide surface starts at byte 2420.
                            Buffer.BlockCopy(rcolor, 0, data, ((_y * w) + _x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// General-surface variant of the axial painter. The table layout is chosen from the
        /// surface type, then the same table and projection as the strip overloads are used. The
        /// bitmap is held as a plain Array, so one BlockCopy call serves both int and byte bitmaps.
        /// </summary>
        internal static void CloseConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfCosArray _coordArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (_coordArray == null || _coordArray.Length < 4)
            {
                return;
            }

            double _x0 = _coordArray.GetElementAsNumber(0);
            double _y0 = _coordArray.GetElementAsNumber(1);
            double _x1 = _coordArray.GetElementAsNumber(2);
            double _y1 = _coordArray.GetElementAsNumber(3);

            double t_min = 0, t_max = 1;
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domainArray != null)
            {
                if (_domainArray.Length > 1)
                {
                    t_min = _domainArray.GetElementAsNumber(0);
                    t_max = _domainArray.GetElementAsNumber(1);
                }
            }

            int w = surface.Width;
            int h = surface.Height;
            double vx = _x1 - _x0;
            double vy = _y1 - _y0;
            double denom = vx * vx + vy * vy;

            PdfMatrix trans = new PdfMatrix(matrix);
            trans.Invert();

            // Stays null for surfaces that are neither int nor byte bitmaps, which skips all
            // drawing below, including building the table.
            Array arrayColor = null;
            int index0_ = 0;
            int index1_ = 0;
            int index2_ = 0;
            int index3_ = 0;

            byte[] color = new byte[256 * 4];
            byte[] rgb = new byte[3];

            var intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                arrayColor = intBitmap.Bitmap;
                // Int layout: alpha at byte 3, red 2, green 1, blue 0. Here index3_ is the alpha
                // slot, unlike the int-row axial overload, which uses index0_.
                index3_ = 3;
                index0_ = 2;
                index1_ = 1;
                index2_ = 0;
            }
            else
            {
                var byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    index0_ = 0;
                    index1_ = 1;
                    index2_ = 2;
                    index3_ = 3;
                    arrayColor = byteBitmap.Bitmap;
                }
            }

            // The colour table is only built once a supported bitmap has been found.
            if (arrayColor != null)
            {
                double[] x = new double[1];
                double[] colorValues;
                for (int _x = 0; _x < versionID; _x++)
                {
                    x[0] = (t_max - t_min) * _x / (double)versionID + t_min;
                    colorValues = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(colorValues, 0, rgb, 0, options);
                    color[4 * _x + index3_] = (byte)alpha;
                    color[4 * _x + index0_] = rgb[0];
                    color[4 * _x + index1_] = rgb[1];
                    color[4 * _x + index2_] = rgb[2];
                }

                for (int _y = 0; _y < h; _y++)
                {
                    for (int _x = 0; _x < w; _x++)
                    {
                        double px = _x;
                        double py = _y;
                        trans.TransformPoint(ref px, ref py);
                        int index = (int)(((px - _x0) * vx + (py - _y0) * vy) / denom * (double)(versionID - 1));
                        if (index < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            index = 0;
                        }
                        else if (index >= versionID)
                        {
                            if (!shading.Extend[1]) continue;
                            index = (versionID - 1);
                        }

                        // BlockCopy counts bytes for either array type, so (y * w + x) * 4
                        // addresses the pixel in both int[] and byte[] bitmaps.
                        Buffer.BlockCopy(color, index * 4, arrayColor, (_y * w + _x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// General-surface variant of the radial painter, with the same quadratic, root choice and
        /// Extend rules. The bitmap is chosen by its run-time type and addressed row-major;
        /// surfaces of other types are left untouched.
        /// </summary>
        internal static void HideRegistry(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
        {
            PdfCosArray _coordArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_coordArray == null || _coordArray.Length < 6)
            {
                return;
            }

            double x0 = _coordArray.GetElementAsNumber(0), y0 = _coordArray.GetElementAsNumber(1), r0 = _coordArray.GetElementAsNumber(2);
            double x1 = _coordArray.GetElementAsNumber(3), y1 = _coordArray.GetElementAsNumber(4), r1 = _coordArray.GetElementAsNumber(5);

            double t_min = 0, t_max = 1;
            PdfCosArray _domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domainArray != null && _domainArray.Length > 1)
            {
                t_min = _domainArray.GetElementAsNumber(0);
                t_max = _domainArray.GetElementAsNumber(1);
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix trans = new PdfMatrix(matrix);
            trans.Invert();

            bool outside_cone = false;
            if (r0 > r1)
            {
                double dist = Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < r0 - r1)
                {
                    outside_cone = true;
                }
            }

            Array arrayColor = null;
            int index0_ = 0;
            int index1_ = 0;
            int index2_ = 0;
            int index3_ = 0;

            // Same type test and byte layouts as the general axial painter.
            var intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                arrayColor = intBitmap.Bitmap;
                index3_ = 3;
                index0_ = 2;
                index1_ = 1;
                index2_ = 0;
            }
            else
            {
                var byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    index0_ = 0;
                    index1_ = 1;
                    index2_ = 2;
                    index3_ = 3;
                    arrayColor = byteBitmap.Bitmap;
                }
            }

            if (arrayColor != null)
            {
                double[] x = new double[1];
                double[] colorValues;
                byte[] color = new byte[256 * 4];
                byte[] rgb = new byte[3];
                for (int ind = 0; ind < 256; ind++)
                {
                    x[0] = (t_max - t_min) * ind / 256.0 + t_min;
                    colorValues = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(colorValues, 0, rgb, 0, options);
                    color[4 * ind + index3_] = (byte)alpha;
                    color[4 * ind + index0_] = rgb[0];
                    color[4 * ind + index1_] = rgb[1];
                    color[4 * ind + index2_] = rgb[2];
                }

                for (int py = 0; py < height; py++)
                {
                    for (int px = 0; px < width; px++)
                    {
                        double x_r = px;
                        double y_r = py;
                        trans.TransformPoint(ref x_r, ref y_r);

                        double b = -2 * ((x_r - x0) * (x1 - x0) + (y_r - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x_r - x0) * (x_r - x0) + (y_r - y0) * (y_r - y0) - r0 * r0;
                        double s;
                        if (a == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            double disc = b * b - 4 * a * c;
                            if (disc < 0)
                            {
                                continue;
                            }
                            double disc_sqrt = Math.Sqrt(disc);
                            double s0;
                            double s1;
                            if (a > 0)
                            {
                                s0 = (-b - disc_sqrt) / (2 * a);
                                s1 = (-b + disc_sqrt) / (2 * a);
                            }
                            else
                            {
                                s1 = (-b - disc_sqrt) / (2 * a);
                                s0 = (-b + disc_sqrt) / (2 * a);
                            }

                            if (outside_cone)
                            {
                                if (s0 < 0 && !shading.Extend[0])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s0;
                                }
                            }
                            else
                            {
                                if (s1 > 1 && !shading.Extend[1])
                                {
                                    s = s0;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }

                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int index = (int)(s * (double)(256 - 1));
                        if (index < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            index = 0;
                        }
                        if (index >= 256)
                        {
                            if (!shading.Extend[1]) continue;
                            index = 256 - 1;
                        }

                        // Flat byte offset of pixel (px, py): width 200 and pixel (5, 3) give byte
                        // 2420.
                        Buffer.BlockCopy(color, index * 4, arrayColor, (py * width + px) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// General-surface counterpart of the listed-triangle reader. The bitmap type is resolved
        /// inside ExtractResource for every triangle.
        /// </summary>
        internal static void RebuildActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
        {
            ClientContext clientContext = new ClientContext();
            if (!clientContext.SortImage(shading))
            {
                return;
            }
            ConfigManager[] points = new ConfigManager[3]
                 { new ConfigManager(),
            new ConfigManager(),
            new ConfigManager()
                 };

            while (!clientContext.ReduceComponent)
            {
                ConfigManager point2add = new ConfigManager();
                int extractStatus = clientContext.CleanServer(point2add, matrix, options);
                if (extractStatus == 0)
                {
                    points[0] = point2add;
                    for (int i = 1; i < 3; i++)
                    {
                        int fetchStatus = clientContext.CleanServer(points[i], matrix, options);
                    }
                }
                else
                {
                    if (extractStatus == 1)
                    {
                        points[0] = points[1];
                    }
                    points[1] = points[2];
                    points[2] = point2add;
                }
                ExtractResource(surface, alpha, points);
            }
        }

        /// <summary>
        /// General-surface counterpart of the grid reader. Each of the two triangles per cell
        /// resolves the bitmap type again when it is drawn.
        /// </summary>
        internal static void RegisterView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
        {
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }
            int verticesPerRow = (int)verticesPerRowValue;

            ClientContext hostConfiguration = new ClientContext();
            if (!hostConfiguration.SortImage(shading))
            {
                return;
            }

            ConfigManager[] info = new ConfigManager[verticesPerRow * 2];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = new ConfigManager();
            }
            if (!hostConfiguration.BuildAction(info, 0, verticesPerRow, matrix, options))
            {
                return;
            }

            for (int row0Begin = 0; ; row0Begin = 1 - row0Begin)
            {
                int row0End = row0Begin * verticesPerRow;
                int row1Begin = (1 - row0Begin) * verticesPerRow;
                if (!hostConfiguration.BuildAction(info, row1Begin, verticesPerRow, matrix, options))
                {
                    return;
                }

                ConfigManager[] seq = new ConfigManager[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    seq[0] = info[row0End + i];
                    seq[1] = info[row1Begin + i - 1];
                    seq[2] = info[row0End + i - 1];
                    ExtractResource(surface, alpha, seq);
                    seq[2] = info[row1Begin + i];
                    ExtractResource(surface, alpha, seq);
                }
            }
        }

        /// <summary>
        /// General-surface triangle filler. It uses the same scanline walk and colour interpolation
        /// as the strip overloads, but resolves the bitmap type on each call and addresses pixels
        /// row-major in one flat array.
        /// </summary>
        private static void ExtractResource(PdfRenderingSurface surface, int alpha, ConfigManager[] vertices)
        {
            double ymin = vertices[0].lastData;
            double ymax = vertices[0].lastData;
            for (int i = 1; i < 3; i++)
            {
                if (ymin > vertices[i].lastData)
                {
                    ymin = vertices[i].lastData;
                }
                if (ymax < vertices[i].lastData)
                {
                    ymax = vertices[i].lastData;
                }
            }
            if (ymin == ymax)
            {
                return;
            }
            int ymin_ = (int)Math.Floor(ymin);
            int ymax_ = (int)Math.Ceiling(ymax);
            if (ymin_ < 0)
            {
                ymin_ = 0;
            }
            // A triangle lying wholly above the surface has ymax_ raised to 0. Row 0 is then
            // scanned, but none of the triangle's edges span it, so nothing is drawn.
            if (ymax_ < 0)
            {
                ymax_ = 0;
            }
            int w = surface.Width;
            int h = surface.Height;
            var c = new byte[4];
            double[] x = new double[3];
            double[] cx = new double[3];
            double[] cy = new double[3];
            double[] cz = new double[3];
            Array data = null;
            int index0_ = 0;
            int index1_ = 0;
            int index2_ = 0;
            int index3_ = 0;

            // This type test runs once per triangle, so a mesh repeats it for every triangle it
            // draws.
            var intBitmap = surface as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                data = intBitmap.Bitmap;
                index3_ = 3;
                index0_ = 2;
                index1_ = 1;
                index2_ = 0;
            }
            else
            {
                var byteBitmap = surface as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    index0_ = 0;
                    index1_ = 1;
                    index2_ = 2;
                    index3_ = 3;
                    data = byteBitmap.Bitmap;
                }
            }

            c[index3_] = (byte)alpha;
            if (ymax_ >= h)
            {
                ymax_ = h - 1;
            }
            for (int y = ymin_; y <= ymax_; y++)
            {
                int sects = 0;
                for (int i = 0; i < 3; i++)
                {
                    ConfigManager p0 = vertices[i];
                    ConfigManager p1 = vertices[(i + 1) % 3];
                    if (EnableClient(y, p0.versionID, p0.lastData, p1.versionID, p1.lastData, ref x[sects]))
                    {
                        cx[sects] = p0.colorInitialized + (p1.colorInitialized - p0.colorInitialized) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        cy[sects] = p0.reasonHeader + (p1.reasonHeader - p0.reasonHeader) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        cz[sects] = p0.currentData + (p1.currentData - p0.currentData) * (y - p0.lastData) / (p1.lastData - p0.lastData);
                        sects++;
                    }
                }
                int x0;
                int x1;
                int index0;
                int index1;
                if (sects == 2)
                {
                    if (x[0] < x[1])
                    {
                        x0 = (int)Math.Floor(x[0]);
                        x1 = (int)Math.Ceiling(x[1]);
                        index0 = 0;
                        index1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(x[1]);
                        x1 = (int)Math.Ceiling(x[0]);
                        index0 = 1;
                        index1 = 0;
                    }

                    int x0_ = x0;
                    int x1_ = x1;
                    if (x0_ < 0)
                    {
                        x0_ = 0;
                    }
                    if (x1_ > w)
                    {
                        x1_ = w;
                    }
                    double colX = (cx[index1] - cx[index0]) / (x1 - x0);
                    double colY = (cy[index1] - cy[index0]) / (x1 - x0);
                    double colZ = (cz[index1] - cz[index0]) / (x1 - x0);
                    double cx_ = cx[index0] + (x0_ - x0) * colX;
                    double cy_ = cy[index0] + (x0_ - x0) * colY;
                    double cz_ = cz[index0] + (x0_ - x0) * colZ;
                    for (int _x = x0_; _x < x1_; _x++)
                    {
                        cx_ += colX;
                        cy_ += colY;
                        cz_ += colZ;
                        c[index0_] = (byte)(cx_ * 255 + 0.5);
                        c[index1_] = (byte)(cy_ * 255 + 0.5);
                        c[index2_] = (byte)(cz_ * 255 + 0.5);
                        // One BlockCopy serves both bitmap types because its offsets are in bytes;
                        // (y * w + x) * 4 is the pixel's start in either array.
                        Buffer.BlockCopy(c, 0, data, (y * w + _x) * 4, 4);
                    }
                }
            }
        }
    }
}
