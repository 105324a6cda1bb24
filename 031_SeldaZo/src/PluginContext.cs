/*
 * Rasterizes PDF shadings into 32-bit pixel buffers: function-based, axial, radial, free-form
 * triangle mesh and lattice mesh. Each kind has three overloads: one for int rows, one for byte
 * rows, and one for a generic PdfRenderingSurface that picks flat int or byte storage by its
 * concrete type. Function, axial and radial fillers map every device pixel back into shading space
 * through an inverted matrix. Axial and radial fillers then read colour from a 256-entry table
 * built once per call. Mesh fillers pull vertices from ServerList and pass each triangle to
 * FillTriangle, which scan-converts it. All methods are static, and every buffer is local to one
 * call.
 */
#region

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace SeldaZo
{
    /// <summary>
    /// Every entry point takes the shading, the target surface, the shading-to-device matrix, an
    /// alpha value cast to a byte and written into each painted pixel, and a rendering intent
    /// passed on to colour conversion.
    /// </summary>
    internal class PluginContext
    {
        /// <summary>
        /// Size of the colour table used by the axial and radial fillers. Parameters are scaled by
        /// 255, so indices 0..255 cover s from 0 to 1, while table entry i samples the domain at
        /// i/256 of its span.
        /// </summary>
        internal const int SHADES_COUNT = 256;

        /// <summary>
        /// Builds the map from device pixels back to shading space by inverting the caller's matrix
        /// and multiplying it by the inverse of the shading's /Matrix. When /Matrix is absent, a
        /// default-constructed matrix is used instead. The order of the two inversions and the flag
        /// passed to Multiply together fix the composition order.
        /// </summary>
        private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            var shadingMatrix = new PdfMatrix();
            // Only a PdfCosArray is accepted. A missing key or any other value type leaves
            // shadingMatrix at its default, and the six numbers are read by position.
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4),
                    matrixArray.GetElementAsNumber(5));

            // Invert works in place on newMatrix, which starts from the caller's matrix.
            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            PdfMatrix matrix1 = new PdfMatrix(shadingMatrix);
            matrix1.Invert();
            newMatrix.Multiply(matrix1, true);

            return newMatrix;
        }

        /// <summary>
        /// Finds where the scanline at row i crosses the edge from (c0, i0) to (c1, i1), where i0
        /// and i1 are vertical coordinates, and writes the crossing's horizontal coordinate into
        /// shade. The span test is inclusive at both ends, so a row through a shared vertex counts
        /// for both edges that meet there.
        /// </summary>
        private static bool IntersectEdge(int i, double c0, double i0, double c1, double i1, ref double shade)
        {
            // A horizontal edge never reports a crossing, which also keeps the interpolation below
            // from dividing by zero.
            if (i0 == i1)
                return false;

            // Lets the range check work whichever endpoint is lower.
            if (i0 < i1)
            {
                if (i < i0 || i > i1)
                    return false;
            }
            else
            {
                if (i < i1 || i > i0)
                    return false;
            }

            // Linear interpolation along the edge: c0 = 10, i0 = 0, c1 = 30, i1 = 20 and i = 5
            // give 10 + 20 * 5 / 20 = 15.
            shade = c0 + (c1 - c0)*(i - i0)/(i1 - i0);

            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto a surface whose Bitmap holds one int array per row.
        /// Each integer pixel coordinate (x, y) is taken back to shading space, and points outside
        /// the Domain rectangle keep what the surface already held. Every other pixel gets the
        /// colour the shading function returns at (u, v).
        /// </summary>
        internal static void ConnectOptions(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var newMatrix = GetInverseMatrix(shading, matrix);

            if (newMatrix == null)
                return;

            // Domain holds xmin, xmax, ymin and ymax. A missing or non-array entry falls back to
            // the unit square [0 1 0 1], and an array with fewer than four numbers ends the call
            // without drawing.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            var xmin = domain.GetElementAsNumber(0);
            var xmax = domain.GetElementAsNumber(1);
            var ymin = domain.GetElementAsNumber(2);
            var ymax = domain.GetElementAsNumber(3);

            var wid = surface.Width;
            var hei = surface.Height;

            var newArr = new double[2];

            // obj[3] is set once here, but this overload packs alpha straight from the parameter
            // and reads only bytes 0 to 2.
            var obj = new byte[4];
            obj[3] = (byte) alpha;

            int x, y;
            double[] color;

            var bitmap = surface.Bitmap;

            for (y = 0; y < hei; y++)
            {
                for (x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    // The integer coordinate itself is transformed, not the pixel centre.
                    newMatrix.TransformPoint(ref u, ref v);

                    // The bounds are inclusive, so a point lying exactly on the domain edge is
                    // still painted.
                    if (u < xmin || u > xmax || v < ymin || v > ymax)
                        continue;

                    newArr[0] = u;
                    newArr[1] = v;

                    // The same two-element array is refilled for every pixel rather than allocated
                    // anew.
                    color = shading.CalculateColor(newArr);
                    shading.ColorSpace.ConvertToRgb(color, 0, obj, 0, intent);

                    // Packs alpha into the top byte, then red, green and blue: alpha 255 with RGB
                    // (16, 32, 48) becomes 0xFF102030. With alpha above 127 the shift reaches the
                    // sign bit, so the int is stored as a negative number.
                    bitmap[y][x] = (alpha << 24) + (obj[0] << 16) + (obj[1] << 8) + obj[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel walk as the int overload, for surfaces whose Bitmap is one byte array per
        /// row with four bytes per pixel.
        /// </summary>
        internal static void ConnectOptions(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var newMatrix = GetInverseMatrix(shading, matrix);

            if (newMatrix == null)
                return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            var xmin = domain.GetElementAsNumber(0);
            var xmax = domain.GetElementAsNumber(1);
            var ymin = domain.GetElementAsNumber(2);
            var ymax = domain.GetElementAsNumber(3);

            var wid = surface.Width;
            var hei = surface.Height;

            var newArr = new double[2];

            // Byte 3 carries alpha for every pixel, and each ConvertToRgb call refills bytes 0 to
            // 2. The other fillers hand it a three-byte buffer, so three components is what it
            // writes.
            var obj = new byte[4];
            obj[3] = (byte) alpha;

            int x, y;
            double[] color;

            var bitmap = surface.Bitmap;

            for (y = 0; y < hei; y++)
            {
                for (x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    if (u < xmin || u > xmax || v < ymin || v > ymax)
                        continue;

                    newArr[0] = u;
                    newArr[1] = v;

                    color = shading.CalculateColor(newArr);

                    shading.ColorSpace.ConvertToRgb(color, 0, obj, 0, intent);

                    // Copies red, green, blue and alpha into row y at byte offset x * 4, so x = 10
                    // fills bytes 40 to 43.
                    Buffer.BlockCopy(obj, 0, bitmap[y], x*4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading whose axis, taken from Coords, runs from (x0, y0) to (x1, y1).
        /// Each pixel's parameter is its projection onto that axis, scaled to an index into a
        /// colour table built once per call.
        /// </summary>
        internal static void SortBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // A missing array, or one with fewer than four coordinates, leaves the surface
            // untouched.
            if (coords == null || coords.Length < 4)
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);

            // Domain defaults to [0 1]. Only its first two numbers are read, and an array with
            // fewer than two keeps the defaults.
            var d0 = 0.0;
            var d1 = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            var wid = surface.Width;
            var hei = surface.Height;

            var dx = x1 - x0;
            var dy = y1 - y0;
            // Squared axis length, used as the denominator of the projection for every pixel.
            var d2 = dx*dx + dy*dy;

            // No shading /Matrix is consulted here, so only the caller's matrix is inverted.
            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            var bitmap = surface.Bitmap;

            // Byte positions within one pixel: blue at 0, green 1, red 2, alpha 3. On
            // little-endian hardware each int then reads back as alpha, red, green, blue from the
            // top byte down, matching the packing in ConnectOptions.
            const int a = 3, r = 2, g = 1, b = 0;

            var obj = new double[1];

            // Holds 256 entries of four bytes, laid out exactly like pixels so a whole entry can
            // be copied with one call.
            var shaderBuffer = new byte[SHADES_COUNT*4];

            var t = new byte[3];

            for (var i = 0; i < SHADES_COUNT; i++)
            {
                // With the default domain [0 1], entry 128 samples 0.5 and entry 255 samples
                // 0.99609375, so d1 itself is never sampled.
                obj[0] = (d1 - d0)*i/SHADES_COUNT + d0;

                double[] color = shading.CalculateColor(obj);

                // The three converted components land in t in order and are then scattered to the
                // red, green and blue positions.
                shading.ColorSpace.ConvertToRgb(color, 0, t, 0, intent);

                shaderBuffer[4 * i + a] = (byte)alpha;
                shaderBuffer[4 * i + r] = t[0];
                shaderBuffer[4 * i + g] = t[1];
                shaderBuffer[4 * i + b] = t[2];
            }

            for (var y = 0; y < hei; y++)
            {
                for (var x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    // The projection parameter times 255, truncated toward zero. For axis (0, 0)
                    // to (100, 0), point u = 50 gives 5000 / 10000 * 255 = 127.5, stored as 127,
                    // and u = 100 gives 255, the last entry.
                    var vec = (int)(((u - x0) * dx + (v - y0) * dy) / d2 * 255);

                    // Below the table, Extend[0] reuses entry 0, and otherwise the pixel is left
                    // alone. At or past 256, Extend[1] reuses entry 255 in the same way. Because
                    // the cast truncates toward zero, parameters between about -1/255 and 0
                    // already yield index 0.
                    if (vec < 0)
                        if (shading.Extend[0])
                            vec = 0;
                        else
                            continue;
                    else if (vec >= SHADES_COUNT)
                        if (shading.Extend[1])
                            vec = 255;
                        else
                            continue;

                    // Buffer.BlockCopy counts in bytes, so offset x * 4 addresses int x of the
                    // row.
                    Buffer.BlockCopy(shaderBuffer, vec * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the axial filler; its geometry and clamping match the int overload.
        /// </summary>
        internal static void SortBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);

            var d0 = 0.0;
            var d1 = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            var wid = surface.Width;
            var hei = surface.Height;

            var dx = x1 - x0;
            var dy = y1 - y0;
            var d2 = dx*dx + dy*dy;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // Despite the labels, the loop below stores t[0] at byte 0, t[1] at byte 1 and t[2] at
            // byte 2, with alpha at byte 3. That is the order ConnectOptions copies into byte
            // rows.
            const int b = 0, g = 1, r = 2, a = 3;

            var bitmap = surface.Bitmap;

            var obj = new double[1];

            var shaderBuffer = new byte[SHADES_COUNT*4];

            var t = new byte[3];

            for (var i = 0; i < SHADES_COUNT; i++)
            {
                // The table is built before the pixel loop, so the shading function runs 256 times
                // per call whatever the surface size.
                obj[0] = (d1 - d0)*i/SHADES_COUNT + d0;

                double[] color = shading.CalculateColor(obj);

                shading.ColorSpace.ConvertToRgb(color, 0, t, 0, intent);

                shaderBuffer[4*i + a] = (byte)alpha;
                shaderBuffer[4*i + b] = t[0];
                shaderBuffer[4*i + g] = t[1];
                shaderBuffer[4*i + r] = t[2];
            }

            for (var y = 0; y < hei; y++)
            {
                for (var x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    // The index, not the raw parameter, is what gets tested against the table
                    // bounds below.
                    var vec = (int) (((u - x0)*dx + (v - y0)*dy)/d2*255);

                    if (vec < 0)
                        if (shading.Extend[0])
                            vec = 0;
                        else
                            continue;
                    else if (vec >= SHADES_COUNT)
                        if (shading.Extend[1])
                            vec = 255;
                        else
                            continue;

                    // Offset x * 4 addresses this pixel's four bytes in row y.
                    Buffer.BlockCopy(shaderBuffer, vec*4, bitmap[y], x*4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1). For each pixel it solves for the parameter s at which the circle with centre c0 + s
        /// * d and radius r0 + s * dr passes through the point. Expanding that condition gives the
        /// quadratic ac * s^2 + bc * s + cc = 0.
        /// </summary>
        internal static void ListBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // All six coordinates are required; with fewer, nothing is drawn.
            if (coords == null || coords.Length < 6)
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var x1 = coords.GetElementAsNumber(3);
            var y1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);

            var d0 = 0.0;
            var d1 = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            var dx = x1 - x0;
            var dy = y1 - y0;
            var dr = r1 - r0;

            // Coefficient |d|^2 - dr^2, the same for every pixel. It is zero when the centre
            // distance equals the radius difference, which makes the equation linear.
            var ac = dx*dx + dy*dy - dr*dr;

            var wid = surface.Width;
            var hei = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            // circleIn marks an end circle lying wholly inside the start circle: r0 > r1 and the
            // truncated centre distance is below r0 - r1. For example, centres 3.7 apart with
            // radii 10 and 6 truncate to 3, which is below 4, so the flag is set.
            var circleIn = false;

            if (r0 > r1)
                if ((int) Math.Sqrt(dx*dx + dy*dy) < r0 - r1)
                    circleIn = true;

            // The int-pixel byte order is the same as the axial filler's: blue, green, red, alpha.
            const int a = 3, r = 2, g = 1, b = 0;

            var bitmap = surface.Bitmap;

            var obj = new double[1];

            var shaderBuffer = new byte[SHADES_COUNT*4];

            var t = new byte[3];

            // Same 256-sample table as the axial filler, indexed later by s * 255.
            for (var i = 0; i < SHADES_COUNT; i++)
            {
                obj[0] = (d1 - d0)*i/SHADES_COUNT + d0;

                double[] color = shading.CalculateColor(obj);

                shading.ColorSpace.ConvertToRgb(color, 0, t, 0, intent);

                shaderBuffer[4*i + a] = (byte)alpha;
                shaderBuffer[4*i + r] = t[0];
                shaderBuffer[4*i + g] = t[1];
                shaderBuffer[4*i + b] = t[2];
            }

            for (var y = 0; y < hei; y++)
            {
                for (var x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    // Per-pixel terms: bc = -2((p - c0) · d + r0 * dr) and cc = |p - c0|^2 - r0^2,
                    // with p the point mapped into shading space.
                    var bc = -2*((u - x0)*dx + (v - y0)*dy + r0*dr);
                    var cc = (u - x0)*(u - x0) + (v - y0)*(v - y0) - r0*r0;

                    double vec;

                    // In the linear case the single solution is s = -cc / bc.
                    if (ac == 0)
                    {
                        vec = -cc/bc;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel keeps its old value.
                        var d = bc*bc - 4*ac*cc;

                        if (d < 0)
                            continue;

                        var sd = Math.Sqrt(d);

                        double xx, yust;

                        // Whatever the sign of ac, xx ends up as the smaller root and yust as the
                        // larger, because dividing by a negative 2 * ac reverses their order.
                        if (ac > 0)
                        {
                            xx = (-bc - sd)/(2*ac);
                            yust = (-bc + sd)/(2*ac);
                        }
                        else
                        {
                            yust = (-bc - sd)/(2*ac);
                            xx = (-bc + sd)/(2*ac);
                        }

                        // When the end circle sits inside the start circle, the smaller root is
                        // preferred; the larger is used only when xx is below 0 and the start is
                        // not extended. Otherwise the larger root wins unless it passes 1 while
                        // the end is not extended.
                        if (circleIn)
                        {
                            if (xx < 0 && !shading.Extend[0])
                                vec = yust;
                            else
                                vec = xx;
                        }
                        else
                        {
                            if (yust > 1 && !shading.Extend[1])
                                vec = xx;
                            else
                                vec = yust;
                        }

                        // A root that gives the interpolated circle a negative radius is rejected,
                        // and the pixel is left alone.
                        if (r0 + vec*(r1 - r0) < 0)
                            continue;
                    }

                    // Worked example: both centres at (0, 0), r0 = 0, r1 = 100, pixel mapped to
                    // (50, 0). This gives ac = -10000, bc = 0, cc = 2500 and d = 100000000, so the
                    // roots are -0.5 and 0.5. yust = 0.5 is kept, with radius 50, and the index is
                    // 127.
                    var b1 = (int) (vec*255);

                    // Index clamping follows the axial filler: Extend[0] and Extend[1] reuse the
                    // end colours, and otherwise the pixel is skipped.
                    if (b1 < 0)
                        if (shading.Extend[0])
                            b1 = 0;
                        else
                            continue;

                    if (b1 >= SHADES_COUNT)
                        if (shading.Extend[1])
                            b1 = 255;
                        else
                            continue;

                    Buffer.BlockCopy(shaderBuffer, b1*4, bitmap[y], x*4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the radial filler, with the same root choice and clamping as the int
        /// overload.
        /// </summary>
        internal static void ListBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var x1 = coords.GetElementAsNumber(3);
            var y1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);

            var d0 = 0.0;
            var d1 = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            var dx = x1 - x0;
            var dy = y1 - y0;
            var dr = r1 - r0;

            var ac = dx*dx + dy*dy - dr*dr;

            var wid = surface.Width;
            var hei = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            var circleIn = false;

            if (r0 > r1)
                if ((int) Math.Sqrt(dx*dx + dy*dy) < r0 - r1)
                    circleIn = true;

            // Here the labels agree with the stored order: red at byte 0, green 1, blue 2, alpha
            // 3.
            const int r = 0, g = 1, b = 2, a = 3;

            var bitmap = surface.Bitmap;

            var obj = new double[1];

            var shaderBuffer = new byte[SHADES_COUNT*4];

            var t = new byte[3];

            for (var i = 0; i < SHADES_COUNT; i++)
            {
                obj[0] = (d1 - d0)*i/SHADES_COUNT + d0;

                double[] color = shading.CalculateColor(obj);

                shading.ColorSpace.ConvertToRgb(color, 0, t, 0, intent);

                shaderBuffer[4*i + a] = (byte)alpha;
                shaderBuffer[4*i + r] = t[0];
                shaderBuffer[4*i + g] = t[1];
                shaderBuffer[4*i + b] = t[2];
            }

            for (var y = 0; y < hei; y++)
            {
                for (var x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    // The same coefficients as the int overload, recomputed for each mapped pixel.
                    var bc = -2*((u - x0)*dx + (v - y0)*dy + r0*dr);
                    var cc = (u - x0)*(u - x0) + (v - y0)*(v - y0) - r0*r0;

                    double vec;

                    if (ac == 0)
                    {
                        vec = -cc/bc;
                    }
                    else
                    {
                        // A negative discriminant leaves the pixel untouched.
                        var d = bc*bc - 4*ac*cc;

                        if (d < 0)
                            continue;

                        var sd = Math.Sqrt(d);

                        double xx, yust;

                        if (ac > 0)
                        {
                            xx = (-bc - sd)/(2*ac);
                            yust = (-bc + sd)/(2*ac);
                        }
                        else
                        {
                            yust = (-bc - sd)/(2*ac);
                            xx = (-bc + sd)/(2*ac);
                        }

                        // Root choice depends on circleIn and the two Extend flags, exactly as in
                        // the int overload.
                        if (circleIn)
                        {
                            if (xx < 0 && !shading.Extend[0])
                                vec = yust;
                            else
                                vec = xx;
                        }
                        else
                        {
                            if (yust > 1 && !shading.Extend[1])
                                vec = xx;
                            else
                                vec = yust;
                        }

                        if (r0 + vec*(r1 - r0) < 0)
                            continue;
                    }

                    // Parameter s is scaled to a table index by truncation; for example, s = 0.5
                    // gives 127.
                    var b1 = (int) (vec*255);

                    if (b1 < 0)
                        if (shading.Extend[0])
                            b1 = 0;
                        else
                            continue;

                    if (b1 >= SHADES_COUNT)
                        if (shading.Extend[1])
                            b1 = 255;
                        else
                            continue;

                    // Each pixel occupies four bytes at offset x * 4 in its row.
                    Buffer.BlockCopy(shaderBuffer, b1*4, bitmap[y], x*4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh. Each BatchBuildServer call fills one vertex object,
        /// with matrix and intent passed along, and returns a flag. The flag decides how the
        /// three-slot window shifts before the window is handed to FillTriangle.
        /// </summary>
        internal static void SearchAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var contourModel = new ServerList();

            // A false result from CloseActivity ends the call before any vertex is read.
            if (!contourModel.CloseActivity(shading)) // initialize
                return;

            // Slots are replaced by reference. Since cns is a new object on every pass, no two
            // slots ever end up holding the same object.
            var vertices = new ContextEventArgs[3] { new ContextEventArgs(), new ContextEventArgs(), new ContextEventArgs() };

            // Reads until EnablePath turns true, consuming at least one vertex per pass.
            while (!contourModel.EnablePath)
            {
                var cns = new ContextEventArgs();

                var result = contourModel.BatchBuildServer(cns, matrix, intent);

                // Flag 0 starts a new triangle: the vertex just read goes into slot 0, and two
                // more are read in place into slots 1 and 2. The flags returned for those two are
                // not used.
                if (result == 0)
                {
                    vertices[0] = cns;
                    for (var i = 1; i < 3; i++)
                        result = contourModel.BatchBuildServer(vertices[i], matrix, intent);
                }

                else
                {
                    // Flag 1 drops the oldest vertex and keeps the last two, so consecutive
                    // triangles share an edge. Any other flag keeps slot 0 and the newest vertex,
                    // fanning triangles around slot 0.
                    if (result == 1)
                        vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = cns;
                }

                // A triangle is drawn on every pass, including right after a fresh start.
                FillTriangle(surface, alpha, vertices);
            }
        }
        /// <summary>
        /// Byte-row variant of the triangle-mesh reader, with the same flag handling.
        /// </summary>
        internal static void SearchAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var contourModel = new ServerList();

            if (!contourModel.CloseActivity(shading)) // initialize
                return;

            var vertices = new ContextEventArgs[3] { new ContextEventArgs(), new ContextEventArgs(), new ContextEventArgs() };

            while (!contourModel.EnablePath)
            {
                var cns = new ContextEventArgs();

                // The flag is 0 for a fresh triangle, 1 to continue from the last two vertices,
                // and anything else to keep slot 0.
                var result = contourModel.BatchBuildServer(cns, matrix, intent);

                if (result == 0)
                {
                    vertices[0] = cns;
                    for (var i = 1; i < 3; i++)
                        result = contourModel.BatchBuildServer(vertices[i], matrix, intent);
                }

                else
                {
                    if (result == 1)
                        vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = cns;
                }

                // The window is always complete by this point, because a flag of 0 reads two extra
                // vertices first.
                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Paints a lattice mesh whose vertices arrive in rows of VerticesPerRow, splitting each
        /// cell between two adjacent rows into two triangles. vertices holds two rows back to back,
        /// in slots 0..n-1 and n..2n-1. Their roles flip after every row, so only two rows are ever
        /// held.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var verticesRowLen = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // A cell needs at least two vertices per row. A missing key yields 0, which also ends
            // the call here.
            if (verticesRowLen < 2)
                return;

            var contourModel = new ServerList();

            if (!contourModel.CloseActivity(shading)) // initialize
                return;

            var vertices = new ContextEventArgs[verticesRowLen*2];

            for (var i = 0; i < vertices.Length; i++)
                vertices[i] = new ContextEventArgs();

            // The first row goes into slots 0..n-1; if it cannot be read in full, nothing is
            // drawn.
            if (!contourModel.JoinConfig(vertices, 0, verticesRowLen, matrix, intent))
                return;

            var iSlice = 0;

            int curBuf, oldBuf;

            do
            {
                // curBuf is the row already read, and oldBuf is the half overwritten next. With n
                // = 3, the first pass has curBuf = 0 and row 2 lands in slots 3..5. The second
                // pass has curBuf = 3, and row 3 replaces slots 0..2.
                curBuf = iSlice*verticesRowLen;
                oldBuf = (1 - iSlice)*verticesRowLen;

                // This is the loop's only exit: it ends once JoinConfig cannot deliver another
                // row.
                if (!contourModel.JoinConfig(vertices, oldBuf, verticesRowLen, matrix, intent))
                    return;

                var buffer = new ContextEventArgs[3];

                // all block, prepare triangle pack

                for (var col = 1; col < verticesRowLen; col++)
                {
                    // For the cell between columns col - 1 and col, the first triangle uses both
                    // corners of the earlier row and the left corner of the newer row. The second
                    // swaps in the newer row's right corner, so both triangles share the diagonal
                    // from buffer[0] to buffer[1].
                    buffer[0] = vertices[curBuf + col];
                    buffer[1] = vertices[oldBuf + col - 1];
                    buffer[2] = vertices[curBuf + col - 1];

                    FillTriangle(surface, alpha, buffer);

                    buffer[2] = vertices[oldBuf + col];

                    FillTriangle(surface, alpha, buffer);
                }

                // Flips the halves so the row just read becomes the earlier row for the next pass.
                iSlice = 1 - iSlice;
            } while (true);
        }
        /// <summary>
        /// Byte-row variant of the lattice reader, with the same two-row rotation.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            var verticesRowLen = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesRowLen < 2)
                return;

            var contourModel = new ServerList();

            if (!contourModel.CloseActivity(shading)) // initialize
                return;

            var vertices = new ContextEventArgs[verticesRowLen*2];

            for (var i = 0; i < vertices.Length; i++)
                vertices[i] = new ContextEventArgs();

            if (!contourModel.JoinConfig(vertices, 0, verticesRowLen, matrix, intent))
                return;

            var iSlice = 0;

            int curBuf, oldBuf;

            do
            {
                // The same half-swapping indices as the int overload: n * iSlice and n * (1 -
                // iSlice).
                curBuf = iSlice*verticesRowLen;
                oldBuf = (1 - iSlice)*verticesRowLen;

                if (!contourModel.JoinConfig(vertices, oldBuf, verticesRowLen, matrix, intent))
                    return;

                var buffer = new ContextEventArgs[3];

                // all block, prepare triangle pack

                for (var col = 1; col < verticesRowLen; col++)
                {
                    // Two triangles per cell, sharing the diagonal from buffer[0] to buffer[1].
                    buffer[0] = vertices[curBuf + col];
                    buffer[1] = vertices[oldBuf + col - 1];
                    buffer[2] = vertices[curBuf + col - 1];

                    FillTriangle(surface, alpha, buffer);

                    buffer[2] = vertices[oldBuf + col];

                    FillTriangle(surface, alpha, buffer);
                }

                iSlice = 1 - iSlice;
            } while (true);
        }

        /// <summary>
        /// Scan-converts one triangle with Gouraud-style interpolation. urlList is each vertex's
        /// horizontal coordinate and colorHeader its vertical one. propStoreAvailable, nodeCount
        /// and activeVersion are three channel values expected in 0..1. For every row the method
        /// finds the two edge crossings, interpolates the channels to them, then steps across the
        /// span one column at a time.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ContextEventArgs[] vertices)
        {
            var minY = vertices[0].colorHeader;
            var maxY = vertices[0].colorHeader;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].colorHeader)
                    minY = vertices[i].colorHeader;

                if (maxY < vertices[i].colorHeader)
                    maxY = vertices[i].colorHeader;
            }

            // A triangle with no vertical extent draws nothing.
            if (minY == maxY)
                return;

            // Rows run from floor(minY) to ceil(maxY) inclusive, clipped to 0..hei - 1; for
            // example, 2.4 to 7.6 covers rows 2 to 8.
            var oStrat = (int) Math.Floor(minY);
            var obj = (int) Math.Ceiling(maxY);

            if (oStrat < 0)
                oStrat = 0;

            var wid = surface.Width;
            var hei = surface.Height;

            var canvas = new byte[4];

            var ys = new double[3];
            var colors = new double[3];
            var alphas = new double[3];
            var nodarr = new double[3];

            // Channel positions within the int pixel: propStoreAvailable feeds byte 2, nodeCount
            // byte 1, activeVersion byte 0, and alpha byte 3.
            const int r = 2;
            const int g = 1;
            const int b = 0;
            const int a = 3;

            var bitmap = surface.Bitmap;

            canvas[a] = (byte) alpha;

            if (obj >= hei)
                obj = hei - 1;

            // scan whole progression, order scanlines
            for (var tzY = oStrat; tzY <= obj; tzY++)
            {
                int count = 0;

                for (var i = 0; i < 3; i++)
                {
                    var context1 = vertices[i];
                    var context2 = vertices[(i + 1)%3];

                    double y = 0;

                    // The edges run from vertex 0 to 1, 1 to 2, and 2 to 0.
                    if (!IntersectEdge(tzY, context1.urlList, context1.colorHeader, context2.urlList, context2.colorHeader, ref y))
                        continue;

                    // Each channel is interpolated by the same fraction of vertical travel as the
                    // crossing point. IntersectEdge has already rejected horizontal edges, so the
                    // divisor is never zero.
                    colors[count] = context1.propStoreAvailable + (context2.propStoreAvailable - context1.propStoreAvailable) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);
                    nodarr[count] = context1.nodeCount + (context2.nodeCount - context1.nodeCount) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);
                    alphas[count] = context1.activeVersion + (context2.activeVersion - context1.activeVersion) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);

                    ys[count] = y;

                    count++;
                }

                // Only rows crossed by exactly two edges are filled. Because edge spans are
                // inclusive, a row through the middle vertex counts three crossings and is
                // skipped. A row through the top or bottom vertex gives two equal crossings.
                if (count != 2)
                    continue;

                int ys1;
                int ys2;
                int t1, t2;

                // Orders the two crossings left to right, and t1 and t2 record which channel
                // samples belong to each end. floor and ceiling widen the span outward to whole
                // columns.
                if (ys[0] < ys[1])
                {
                    ys1 = (int) Math.Floor(ys[0]);
                    ys2 = (int) Math.Ceiling(ys[1]);

                    t1 = 0;
                    t2 = 1;
                }
                else
                {
                    ys1 = (int) Math.Floor(ys[1]);
                    ys2 = (int) Math.Ceiling(ys[0]);

                    t1 = 1;
                    t2 = 0;
                }

                var u1 = ys1;
                var u2 = ys2;

                // Clipping moves the start column but keeps ys1 as the origin, so the starting
                // values below skip the clipped columns. The end is capped at the surface width
                // and is exclusive.
                if (u1 < 0)
                    u1 = 0;

                if (u2 > wid)
                    u2 = wid;

                double y1;

                {
                    var dy = colors[t2] - colors[t1];

                    // The per-column step spreads the channel difference over the unclipped span
                    // width.
                    y1 = dy/(ys2 - ys1);
                }

                var y2 = nodarr[t2] - nodarr[t1];
                y2 /= ys2 - ys1;

                var y3 = alphas[t2] - alphas[t1];
                y3 /= ys2 - ys1;

                // Worked example: crossings at 2.3 and 6.7 give ys1 = 2 and ys2 = 7, a five-column
                // span. A channel going from 0.0 to 1.0 then steps by 0.2 per column.
                var z = colors[t1] + (u1 - ys1) * y1;

                var z1 = nodarr[t1] + (u1 - ys1) * y2;
                var z2 = alphas[t1] + (u1 - ys1) * y3;

                // Each step is added before the write, so column u gets the value for u - ys1 + 1
                // steps. In the example, column 2 gets 0.2 and column 6 gets 1.0.
                for (var u = u1; u < u2; u++)
                {
                    z += y1;
                    z1 += y2;
                    z2 += y3;

                    // Channels are scaled to 0..255 and rounded by adding 0.5 before the cast; 0.2
                    // becomes 51.
                    canvas[r] = (byte) (z*255 + 0.5);
                    canvas[g] = (byte) (z1*255 + 0.5);
                    canvas[b] = (byte) (z2*255 + 0.5);

                    // Byte offset u * 4 into the int row for scanline tzY.
                    Buffer.BlockCopy(canvas, 0, bitmap[tzY], u*4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the triangle filler; only the channel positions differ.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ContextEventArgs[] vertices)
        {
            var minY = vertices[0].colorHeader;
            var maxY = vertices[0].colorHeader;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].colorHeader)
                    minY = vertices[i].colorHeader;

                if (maxY < vertices[i].colorHeader)
                    maxY = vertices[i].colorHeader;
            }

            if (minY == maxY)
                return;

            var oStrat = (int) Math.Floor(minY);
            var obj = (int) Math.Ceiling(maxY);

            if (oStrat < 0)
                oStrat = 0;

            var wid = surface.Width;
            var hei = surface.Height;

            var canvas = new byte[4];

            var ys = new double[3];
            var colors = new double[3];
            var alphas = new double[3];
            var nodarr = new double[3];

            // propStoreAvailable feeds byte 0, nodeCount byte 1, activeVersion byte 2, and alpha
            // byte 3.
            const int r = 0;
            const int g = 1;
            const int b = 2;
            const int a = 3;

            var bitmap = surface.Bitmap;

            canvas[a] = (byte)alpha;

            // The bottom row is clipped to the last row of the surface.
            if (obj >= hei)
                obj = hei - 1;

            // scan whole progression, order scanlines
            for (var tzY = oStrat; tzY <= obj; tzY++)
            {
                int count = 0;

                for (var i = 0; i < 3; i++)
                {
                    var context1 = vertices[i];
                    var context2 = vertices[(i + 1) % 3];

                    double y = 0;

                    // Crossings use the same inclusive span rule as the int overload.
                    if (!IntersectEdge(tzY, context1.urlList, context1.colorHeader, context2.urlList, context2.colorHeader, ref y))
                        continue;

                    colors[count] = context1.propStoreAvailable + (context2.propStoreAvailable - context1.propStoreAvailable) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);
                    nodarr[count] = context1.nodeCount + (context2.nodeCount - context1.nodeCount) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);
                    alphas[count] = context1.activeVersion + (context2.activeVersion - context1.activeVersion) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);

                    ys[count] = y;

                    count++;
                }

                // Rows with one crossing, or with three at a middle vertex, are skipped.
                if (count != 2)
                    continue;

                int ys1;
                int ys2;
                int t1, t2;

                if (ys[0] < ys[1])
                {
                    ys1 = (int)Math.Floor(ys[0]);
                    ys2 = (int)Math.Ceiling(ys[1]);

                    t1 = 0;
                    t2 = 1;
                }
                else
                {
                    ys1 = (int)Math.Floor(ys[1]);
                    ys2 = (int)Math.Ceiling(ys[0]);

                    t1 = 1;
                    t2 = 0;
                }

                var u1 = ys1;
                var u2 = ys2;

                // Clipping on the left keeps ys1 as the interpolation origin, so the starting
                // values advance past the clipped columns.
                if (u1 < 0)
                    u1 = 0;

                if (u2 > wid)
                    u2 = wid;

                double y1;

                {
                    var dy = colors[t2] - colors[t1];

                    y1 = dy / (ys2 - ys1);
                }

                var y2 = nodarr[t2] - nodarr[t1];
                y2 /= ys2 - ys1;

                var y3 = alphas[t2] - alphas[t1];
                y3 /= ys2 - ys1;

                var z = colors[t1] + (u1 - ys1) * y1;

                var z1 = nodarr[t1] + (u1 - ys1) * y2;
                var z2 = alphas[t1] + (u1 - ys1) * y3;

                // Values advance before each write, exactly as in the int overload.
                for (var u = u1; u < u2; u++)
                {
                    z += y1;
                    z1 += y2;
                    z2 += y3;

                    canvas[r] = (byte)(z * 255 + 0.5);
                    canvas[g] = (byte)(z1 * 255 + 0.5);
                    canvas[b] = (byte)(z2 * 255 + 0.5);

                    // Each pixel occupies four bytes at offset u * 4 in row tzY.
                    Buffer.BlockCopy(canvas, 0, bitmap[tzY], u * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based shading for a surface known only as PdfRenderingSurface, where the bitmap
        /// is one flat array indexed by y * wid + x. Int storage is tried first, then byte storage;
        /// a surface of any other kind is left untouched.
        /// </summary>
        internal static void ConnectOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            var newMatrix = GetInverseMatrix(shading, matrix);

            if (newMatrix == null)
                return;

            // Domain falls back to the unit square, and fewer than four numbers end the call.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            var xmin = domain.GetElementAsNumber(0);
            var xmax = domain.GetElementAsNumber(1);
            var ymin = domain.GetElementAsNumber(2);
            var ymax = domain.GetElementAsNumber(3);

            var wid = surface.Width;
            var hei = surface.Height;

            var newArr = new double[2];

            var obj = new byte[4];
            obj[3] = (byte) alpha;

            int x, y;
            double[] color;

            var intBitmap = surface as PdfIntRenderingSurface;

            if (intBitmap != null)
            {
                var bitmap = intBitmap.Bitmap;

                for (y = 0; y < hei; y++)
                {
                    for (x = 0; x < wid; x++)
                    {
                        double u = x, v = y;

                        newMatrix.TransformPoint(ref u, ref v);

                        if (u < xmin || u > xmax || v < ymin || v > ymax)
                            continue;

                        newArr[0] = u;
                        newArr[1] = v;

                        color = shading.CalculateColor(newArr);
                        shading.ColorSpace.ConvertToRgb(color, 0, obj, 0, intent);

                        // With a flat index, row y starts at y * wid: for wid 200, pixel (5, 3) is
                        // element 605.
                        bitmap[y * wid + x] = (alpha << 24) + (obj[0] << 16) + (obj[1] << 8) + obj[2];
                    }
                }

                // Returning here keeps the byte branch from running as well.
                return;
            }

            var byteBitmap = surface as PdfByteRenderingSurface;

            if (byteBitmap != null)
            {
                var bitmap = byteBitmap.Bitmap;

                for (y = 0; y < hei; y++)
                {
                    for (x = 0; x < wid; x++)
                    {
                        double u = x, v = y;

                        newMatrix.TransformPoint(ref u, ref v);

                        if (u < xmin || u > xmax || v < ymin || v > ymax)
                            continue;

                        newArr[0] = u;
                        newArr[1] = v;

                        color = shading.CalculateColor(newArr);

                        shading.ColorSpace.ConvertToRgb(color, 0, obj, 0, intent);

                        // The byte offset is four times the flat pixel index: pixel (5, 3) at wid
                        // 200 starts at byte 2420.
                        Buffer.BlockCopy(obj, 0, bitmap, (y * wid + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial filler for a generic surface. The pixel layout is picked at run time from the
        /// surface's concrete type. The bitmap is held as Array so Buffer.BlockCopy can address
        /// either int or byte storage by byte offset.
        /// </summary>
        internal static void SortBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);

            var d0 = 0.0;
            var d1 = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                d0 = domain.GetElementAsNumber(0);
                d1 = domain.GetElementAsNumber(1);
            }

            var wid = surface.Width;
            var hei = surface.Height;

            var dx = x1 - x0;
            var dy = y1 - y0;
            var d2 = dx*dx + dy*dy;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            Array bitmap = null;

            int r = 0, g = 0, b = 0, a = 0;

            // Int storage uses blue, green, red, alpha byte order, as the row-based int fillers
            // do, while byte storage uses red, green, blue, alpha.
            var intBitmap = surface as PdfIntRenderingSurface;

            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                var byteBitmap = surface as PdfByteRenderingSurface;

                if (byteBitmap != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            // If the surface is neither int nor byte storage, there is nothing to paint.
            if (bitmap == null)
                return;

            var obj = new double[1];

            var shaderBuffer = new byte[SHADES_COUNT*4];

            var t = new byte[3];

            for (var i = 0; i < SHADES_COUNT; i++)
            {
                obj[0] = (d1 - d0)*i/SHADES_COUNT + d0;

                double[] color = shading.CalculateColor(obj);

                shading.ColorSpace.ConvertToRgb(color, 0, t, 0, intent);

                shaderBuffer[4*i + a] = (byte)alpha;
                shaderBuffer[4*i + r] = t[0];
                shaderBuffer[4*i + g] = t[1];
                shaderBuffer[4*i + b] = t[2];
            }

            for (var y = 0; y < hei; y++)
            {
                for (var x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    // The same projection and truncation as the row-based overloads: a point
                    // halfway along the axis gives index 127.
                    var vec = (int) (((u - x0)*dx + (v - y0)*dy)/d2*255);

                    if (vec < 0)
                        if (shading.Extend[0])
                            vec = 0;
                        else
                            continue;
                    else if (vec >= SHADES_COUNT)
                        if (shading.Extend[1])
                            vec = 255;
                        else
                            continue;

                    // (y * wid + x) * 4 is a valid byte offset for both storage kinds, because
                    // every pixel spans four bytes in either.
                    Buffer.BlockCopy(shaderBuffer, vec*4, bitmap, (y*wid + x)*4, 4);
                }
            }
        }

        /// <summary>
        /// Radial filler for a generic surface. It solves the same quadratic and picks roots the
        /// same way as the row-based overloads, with the layout chosen from the surface type.
        /// </summary>
        internal static void ListBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var x1 = coords.GetElementAsNumber(3);
            var y1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);

            var d0 = 0.0;
            var d1 = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            var dx = x1 - x0;
            var dy = y1 - y0;
            var dr = r1 - r0;

            // Zero here sends every pixel through the linear branch.
            var ac = dx*dx + dy*dy - dr*dr;

            var wid = surface.Width;
            var hei = surface.Height;

            var newMatrix = new PdfMatrix(matrix);
            newMatrix.Invert();

            var circleIn = false;

            // circleIn compares the truncated centre distance against r0 - r1, as in the row-based
            // overloads.
            if (r0 > r1)
                if ((int) Math.Sqrt(dx*dx + dy*dy) < r0 - r1)
                    circleIn = true;

            Array bitmap = null;

            int a = 0, r = 0, g = 0, b = 0;

            var intBitmap = surface as PdfIntRenderingSurface;

            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                var byteBitmap = surface as PdfByteRenderingSurface;

                if (byteBitmap != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            // Other surface kinds are left untouched.
            if (bitmap == null)
                return;

            var obj = new double[1];

            var shaderBuffer = new byte[SHADES_COUNT*4];

            var t = new byte[3];

            for (var i = 0; i < SHADES_COUNT; i++)
            {
                obj[0] = (d1 - d0)*i/SHADES_COUNT + d0;

                double[] color = shading.CalculateColor(obj);

                shading.ColorSpace.ConvertToRgb(color, 0, t, 0, intent);

                shaderBuffer[4*i + a] = (byte)alpha;
                shaderBuffer[4*i + r] = t[0];
                shaderBuffer[4*i + g] = t[1];
                shaderBuffer[4*i + b] = t[2];
            }

            for (var y = 0; y < hei; y++)
            {
                for (var x = 0; x < wid; x++)
                {
                    double u = x, v = y;

                    newMatrix.TransformPoint(ref u, ref v);

                    // bc and cc change with every mapped pixel; ac does not.
                    var bc = -2*((u - x0)*dx + (v - y0)*dy + r0*dr);
                    var cc = (u - x0)*(u - x0) + (v - y0)*(v - y0) - r0*r0;

                    double vec;

                    if (ac == 0)
                    {
                        vec = -cc/bc;
                    }
                    else
                    {
                        var d = bc*bc - 4*ac*cc;

                        if (d < 0)
                            continue;

                        var sd = Math.Sqrt(d);

                        double xx, yust;

                        if (ac > 0)
                        {
                            xx = (-bc - sd)/(2*ac);
                            yust = (-bc + sd)/(2*ac);
                        }
                        else
                        {
                            yust = (-bc - sd)/(2*ac);
                            xx = (-bc + sd)/(2*ac);
                        }

                        // Prefer the smaller root for a contained end circle and the larger root
                        // otherwise, with the Extend flags deciding the fallbacks.
                        if (circleIn)
                        {
                            if (xx < 0 && !shading.Extend[0])
                                vec = yust;
                            else
                                vec = xx;
                        }
                        else
                        {
                            if (yust > 1 && !shading.Extend[1])
                                vec = xx;
                            else
                                vec = yust;
                        }

                        if (r0 + vec*(r1 - r0) < 0)
                            continue;
                    }

                    var b1 = (int) (vec*255);

                    if (b1 < 0)
                        if (shading.Extend[0])
                            b1 = 0;
                        else
                            continue;

                    if (b1 >= SHADES_COUNT)
                        if (shading.Extend[1])
                            b1 = 255;
                        else
                            continue;

                    // Writes into the flat bitmap at the same byte offset for int and byte
                    // storage.
                    Buffer.BlockCopy(shaderBuffer, b1*4, bitmap, (y*wid + x)*4, 4);
                }
            }
        }
        /// <summary>
        /// Triangle-mesh reader for a generic surface. Vertex flags drive the same slot shifts as
        /// the row-based overloads.
        /// </summary>
        internal static void SearchAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            var contourModel = new ServerList();

            if (!contourModel.CloseActivity(shading)) // initialize
                return;

            var vertices = new ContextEventArgs[3] { new ContextEventArgs(), new ContextEventArgs(), new ContextEventArgs() };

            while (!contourModel.EnablePath)
            {
                var cns = new ContextEventArgs();

                var result = contourModel.BatchBuildServer(cns, matrix, intent);

                // Flag 0 reads two further vertices in place to complete a fresh triangle.
                if (result == 0)
                {
                    vertices[0] = cns;
                    for (var i = 1; i < 3; i++)
                        result = contourModel.BatchBuildServer(vertices[i], matrix, intent);
                }

                else
                {
                    if (result == 1)
                        vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = cns;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Lattice reader for a generic surface. It alternates two row halves and draws two
        /// triangles per cell, like the row-based overloads.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            var verticesRowLen = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesRowLen < 2)
                return;

            var contourModel = new ServerList();

            if (!contourModel.CloseActivity(shading)) // initialize
                return;

            var vertices = new ContextEventArgs[verticesRowLen*2];

            for (var i = 0; i < vertices.Length; i++)
                vertices[i] = new ContextEventArgs();

            if (!contourModel.JoinConfig(vertices, 0, verticesRowLen, matrix, intent))
                return;

            var iSlice = 0;

            int curBuf, oldBuf;

            do
            {
                curBuf = iSlice*verticesRowLen;
                oldBuf = (1 - iSlice)*verticesRowLen;

                // The loop ends here once no further row can be read.
                if (!contourModel.JoinConfig(vertices, oldBuf, verticesRowLen, matrix, intent))
                    return;

                var buffer = new ContextEventArgs[3];

                // all block, prepare triangle pack

                for (var col = 1; col < verticesRowLen; col++)
                {
                    buffer[0] = vertices[curBuf + col];
                    buffer[1] = vertices[oldBuf + col - 1];
                    buffer[2] = vertices[curBuf + col - 1];

                    FillTriangle(surface, alpha, buffer);

                    buffer[2] = vertices[oldBuf + col];

                    FillTriangle(surface, alpha, buffer);
                }

                iSlice = 1 - iSlice;
            } while (true);
        }

        /// <summary>
        /// Generic-surface triangle filler. The channel layout follows the concrete surface type,
        /// and each pixel is written at byte offset (tzY * wid + u) * 4 into the flat bitmap.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ContextEventArgs[] vertices)
        {
            var minY = vertices[0].colorHeader;
            var maxY = vertices[0].colorHeader;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].colorHeader)
                    minY = vertices[i].colorHeader;

                if (maxY < vertices[i].colorHeader)
                    maxY = vertices[i].colorHeader;
            }

            if (minY == maxY)
                return;

            var oStrat = (int) Math.Floor(minY);
            var obj = (int) Math.Ceiling(maxY);

            if (oStrat < 0)
                oStrat = 0;

            var wid = surface.Width;
            var hei = surface.Height;

            var canvas = new byte[4];

            var ys = new double[3];
            var colors = new double[3];
            var alphas = new double[3];
            var nodarr = new double[3];

			// bmpArr stays null, and every channel index stays 0, when the surface is neither int
			// nor byte storage.
			Array bmpArr = null;
            int r = 0, g = 0, b = 0, a = 0;

            var intBitmap = surface as PdfIntRenderingSurface;

			if (intBitmap != null)
			{
				bmpArr = intBitmap.Bitmap;
				a = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				var byteBitmap = surface as PdfByteRenderingSurface;

				if (byteBitmap != null)
				{
					r = 0;
					g = 1;
					b = 2;
					a = 3;
					bmpArr = byteBitmap.Bitmap;
				}
			}

            canvas[a] = (byte) alpha;

            // Rows are clipped to the surface height, just as the row-based fillers clip them.
            if (obj >= hei)
                obj = hei - 1;

            // scan whole progression, order scanlines
            for (var tzY = oStrat; tzY <= obj; tzY++)
            {
                int count = 0;

                for (var i = 0; i < 3; i++)
                {
                    var context1 = vertices[i];
                    var context2 = vertices[(i + 1)%3];

                    double y = 0;

                    if (!IntersectEdge(tzY, context1.urlList, context1.colorHeader, context2.urlList, context2.colorHeader, ref y))
                        continue;

                    colors[count] = context1.propStoreAvailable + (context2.propStoreAvailable - context1.propStoreAvailable) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);
                    nodarr[count] = context1.nodeCount + (context2.nodeCount - context1.nodeCount) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);
                    alphas[count] = context1.activeVersion + (context2.activeVersion - context1.activeVersion) * (tzY - context1.colorHeader) / (context2.colorHeader - context1.colorHeader);

                    ys[count] = y;

                    count++;
                }

                // Only rows with exactly two edge crossings produce a span.
                if (count != 2)
                    continue;

                int ys1;
                int ys2;
                int t1, t2;

                if (ys[0] < ys[1])
                {
                    ys1 = (int) Math.Floor(ys[0]);
                    ys2 = (int) Math.Ceiling(ys[1]);

                    t1 = 0;
                    t2 = 1;
                }
                else
                {
                    ys1 = (int) Math.Floor(ys[1]);
                    ys2 = (int) Math.Ceiling(ys[0]);

                    t1 = 1;
                    t2 = 0;
                }

                var u1 = ys1;
                var u2 = ys2;

                if (u1 < 0)
                    u1 = 0;

                if (u2 > wid)
                    u2 = wid;

                double y1;

                {
                    var dy = colors[t2] - colors[t1];

                    y1 = dy/(ys2 - ys1);
                }

                var y2 = nodarr[t2] - nodarr[t1];
                y2 /= ys2 - ys1;

                var y3 = alphas[t2] - alphas[t1];
                y3 /= ys2 - ys1;

                // Starting values are offset by any columns clipped on the left.
                var z = colors[t1] + (u1 - ys1) * y1;

                var z1 = nodarr[t1] + (u1 - ys1) * y2;
                var z2 = alphas[t1] + (u1 - ys1) * y3;

                for (var u = u1; u < u2; u++)
                {
                    z += y1;
                    z1 += y2;
                    z2 += y3;

                    canvas[r] = (byte) (z*255 + 0.5);
                    canvas[g] = (byte) (z1*255 + 0.5);
                    canvas[b] = (byte) (z2*255 + 0.5);

                    // Flat offset: for wid 200, row 3 and column 5 start at byte 2420.
                    Buffer.BlockCopy(canvas, 0, bmpArr, (tzY * wid + u) * 4, 4);
                }
            }
        }
    }
}
