/*
 * Rasterizes PDF shadings into pixel surfaces: two-input function shadings driven by Domain and
 * Matrix, axial and radial gradients driven by Coords, and free-form triangle and lattice meshes
 * read vertex by vertex. Every Fill method comes in three overloads: one for row-indexed int strip
 * surfaces, one for row-indexed byte strip surfaces, and one for a flat PdfRenderingSurface whose
 * int or byte bitmap is chosen at run time. The gradient fills map each device pixel back through
 * an inverted paint matrix and leave uncovered pixels untouched, while the mesh fills pass the
 * paint matrix to the vertex reader. Axial and radial fills first sample the shading into a
 * 256-entry colour table of 4 bytes per entry. Mesh fills hand each triangle to DrawTriangle,
 * which fills it row by row using InterpolatePoint for the edge crossings. Nothing is shared
 * between calls except the BitmapSize constant.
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
    /// Static helpers only; the class holds no instance state, so any overload can be called on its
    /// own with a shading, a surface, a paint matrix, an alpha byte value and a spot index.
    /// </summary>
    internal class PdfSoftRenderContext
    {
        /// <summary>
        /// Number of entries in the axial and radial colour tables, each 4 bytes wide, so a table
        /// is 1024 bytes; a gradient position s becomes the table index (int)(s * 255).
        /// </summary>
        internal const int BitmapSize = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate space
        /// by combining the inverse of the paint matrix with the inverse of the shading's Matrix
        /// entry. Only the FillBasicColor overloads use it; axial and radial fills invert the paint
        /// matrix alone.
        /// </summary>
        private static PdfMatrix GetShaderMatrix(GraphicShading shading, PdfMatrix paintMatrix)
        {
            PdfMatrix smatrix = new PdfMatrix();
            // The Matrix entry is optional; when it is absent or not an array, smatrix stays the
            // default-constructed PdfMatrix.
            PdfCosArray smatrixdata = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (smatrixdata != null)
            {
                // The six numbers are taken in array order, as the a, b, c, d, e, f of an affine
                // matrix.
                smatrix = new PdfMatrix(smatrixdata.GetElementAsNumber(0), smatrixdata.GetElementAsNumber(1), smatrixdata.GetElementAsNumber(2), smatrixdata.GetElementAsNumber(3), smatrixdata.GetElementAsNumber(4), smatrixdata.GetElementAsNumber(5));
            }

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            // Inverting turns the pixel-to-shading direction around: the fill loops start from
            // device pixels and need shading coordinates.
            matrix.Invert();
            PdfMatrix smatrixCopy = new PdfMatrix(smatrix);
            smatrixCopy.Invert();
            // Both inverses end up in matrix, so one TransformPoint call per pixel reaches the
            // space where Domain is tested.
            matrix.Multiply(smatrixCopy, true);
            return matrix;
        }

        /// <summary>
        /// Linear interpolation of z along the segment from (x1, z1) to (x2, z2) at integer
        /// position x. The lower end is inclusive and the upper end exclusive, so a row through a
        /// vertex counts on only one of the two edges meeting there. It returns false, leaving z
        /// untouched, when x is outside the segment or when x1 == x2, which would divide by zero.
        /// For example, x = 5 on (0, 10)-(10, 20) gives z = 15.
        /// </summary>
        private static bool InterpolatePoint(int x, double x1, double z1, double x2, double z2, ref double z)
        {
            // DrawTriangle passes Y as the first axis, so this case rejects horizontal edges; the
            // triangle's other two edges then supply the row's crossings.
            if (x1 == x2)
            {
                return false;
            }

            // Either endpoint may be the lower one, so the half-open range is checked in both
            // orientations.
            if (x1 < x2)
            {
                if (x < x1 || x >= x2)
                {
                    return false;
                }
            }
            else if (x < x2 || x >= x1)
            {
                return false;
            }

            z = z1 + (z2 - z1) * (x - x1) / (x2 - x1);
            return true;
        }

        /// <summary>
        /// Reads the first row of verticesPerRow vertices one at a time into a new two-row array
        /// and fills the second row with fresh vertices, which the caller reads. It returns null
        /// if the stream runs out first, so callers never see a partial row.
        /// </summary>
        private static TestVertexData[] ReadVertexRows(ShadingVertexReader reader, int verticesPerRow, PdfMatrix paintMatrix, int spotIndex)
        {
            // Collects both rows; its final ToArray gives the caller a buffer of exactly
            // verticesPerRow * 2 entries.
            System.Collections.Generic.List<TestVertexData> list = new System.Collections.Generic.List<TestVertexData>();
            // A one-slot array lets ReadVertices, which takes an array, offset and count, fill one
            // vertex at a time.
            TestVertexData[] one = new TestVertexData[1];
            while (list.Count < verticesPerRow * 2)
            {
                // A new object per slot keeps every list entry distinct; reusing one object would
                // make all entries the same vertex.
                one[0] = new TestVertexData();
                // The && short-circuits, so reads happen only for the first verticesPerRow slots;
                // for verticesPerRow = 3 that is 3 reads and 6 entries.
                if (list.Count < verticesPerRow && !reader.ReadVertices(one, 0, 1, paintMatrix, spotIndex))
                {
                    return null;
                }

                list.Add(one[0]);
            }

            return list.ToArray();
        }


        /// <summary>
        /// Fills a two-input function shading into an int strip surface: each pixel is mapped into
        /// shading space, and when it lands inside Domain the shading's colour there is packed as
        /// one ARGB int.
        /// </summary>
        internal static void FillBasicColor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            PdfMatrix matrix = GetShaderMatrix(shading, paintMatrix);
            if (matrix == null)
            {
                return;
            }

            // Without a Domain array the square 0..1 by 0..1 is used, so only pixels mapping into
            // that unit square are painted.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Domain needs x0, x1, y0 and y1; a shorter array leaves the surface unchanged.
            if (domain.Length < 4)
            {
                return;
            }

            double x;
            double y;
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int w = surface.Width;
            int h = surface.Height;
            double[] param = new double[2];
            double[] color;
            byte[] rgbColor = new byte[4];

            // The int packing below uses alpha directly, so this byte only matters to code that
            // reads the whole 4-byte buffer.
            rgbColor[3] = (byte)alpha;
            var data = surface.Bitmap;

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    x = j;
                    y = i;

                    // Pixel (j, i) is transformed in place, so x and y hold shading-space
                    // coordinates from here on.
                    matrix.TransformPoint(ref x, ref y);

                    // The test is inclusive on all four sides; pixels outside Domain keep whatever
                    // the surface already held.
                    if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                    {
                        param[0] = x;
                        param[1] = y;

                        // The two mapped coordinates are the shading's two inputs; CalculateColor
                        // returns the components in the shading's colour space.
                        color = shading.CalculateColor(param);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, spotIndex);

                        // Packs alpha, red, green and blue from high to low byte; alpha 128 with
                        // RGB 10, 20, 30 gives the bit pattern 0x800A141E.
                        data[i][j] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip version of FillBasicColor: same mapping and Domain test, but each painted
        /// pixel is written as four bytes in red, green, blue, alpha order.
        /// </summary>
        internal static void FillBasicColor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            PdfMatrix matrix = GetShaderMatrix(shading, paintMatrix);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x;
            double y;
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int w = surface.Width;
            int h = surface.Height;
            double[] param = new double[2];
            double[] color;
            byte[] rgbColor = new byte[4];

            rgbColor[3] = (byte)alpha;
            var data = surface.Bitmap;

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    x = j;
                    y = i;

                    matrix.TransformPoint(ref x, ref y);

                    if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                    {
                        param[0] = x;
                        param[1] = y;

                        color = shading.CalculateColor(param);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, spotIndex);
                        // Copies the converted red, green and blue plus the alpha stored in
                        // rgbColor[3] to byte offset j * 4 of row i.
                        System.Buffer.BlockCopy(rgbColor, 0, data[i], j * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Fills an axial gradient into an int strip surface by projecting each pixel onto the axis
        /// from (x0, y0) to (x1, y1) and looking up the colour at that fraction of the axis in a
        /// precomputed table.
        /// </summary>
        internal static void FillLinearColor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            // Coords must hold x0, y0, x1 and y1; otherwise nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            // Domain maps axis fraction to function input; without at least two entries the input
            // runs from 0 to 1.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int w = surface.Width;
            int h = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // k is the squared axis length, the divisor that normalizes the projection so the
            // start point gives s = 0 and the end point gives s = 1.
            double k = dx * dx + dy * dy;

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            // Only the paint matrix is inverted here; the shading's Matrix entry is not read by
            // axial fills.
            matrix.Invert();

            var data = surface.Bitmap;

            // On int surfaces the table entries are laid out blue, green, red, alpha, which on a
            // little-endian platform is the same int layout as the shift-packing in
            // FillBasicColor.
            byte[] colors = new byte[4 * 256];
            int pcomp = 3;
            int rcomp = 2;
            int gcomp = 1;
            int bcomp = 0;

            double[] param = new double[1];
            double[] color;
            byte[] colorData = new byte[3];

            // Entry i samples the function at t0 + (t1 - t0) * i / 256; with Domain 0..1, entry
            // 128 holds the colour for t = 0.5.
            for (int i = 0; i < BitmapSize; i++)
            {
                param[0] = (t1 - t0) * i / BitmapSize + t0;
                color = shading.CalculateColor(param);

                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, spotIndex);

                colors[4 * i + pcomp] = (byte)alpha;
                colors[4 * i + rcomp] = colorData[0];
                colors[4 * i + gcomp] = colorData[1];
                colors[4 * i + bcomp] = colorData[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;

                    matrix.TransformPoint(ref x, ref y);

                    // Projection example: axis (0,0) to (100,0) and pixel mapped to (25, 40) give
                    // s = 25 * 100 / 10000 = 0.25 and index (int)63.75 = 63.
                    double s = ((x - x0) * dx + (y - y0) * dy) / k;

                    int index = (int)(s * 255);

                    // Pixels before the start point are painted with the first entry only when
                    // Extend[0] is set; otherwise they are skipped.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= BitmapSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // BlockCopy offsets are in bytes, so j * 4 is the start of the j-th int in row
                    // i, and the four table bytes become that one pixel.
                    System.Buffer.BlockCopy(colors, index * 4, data[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip version of FillLinearColor: identical geometry, with table entries stored
        /// red, green, blue, alpha to match the byte row layout.
        /// </summary>
        internal static void FillLinearColor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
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

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int w = surface.Width;
            int h = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double k = dx * dx + dy * dy;

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            matrix.Invert();

            var data = surface.Bitmap;

            // Entries are 4 bytes in red, green, blue, alpha order, copied unchanged into each
            // covered pixel.
            byte[] colors = new byte[4 * 256];
            int rcomp = 0;
            int gcomp = 1;
            int bcomp = 2;
            int pcomp = 3;
            double[] param = new double[1];
            double[] color;
            byte[] colorData = new byte[3];

            for (int i = 0; i < BitmapSize; i++)
            {
                param[0] = (t1 - t0) * i / BitmapSize + t0;
                color = shading.CalculateColor(param);

                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, spotIndex);

                colors[4 * i + pcomp] = (byte)alpha;
                colors[4 * i + rcomp] = colorData[0];
                colors[4 * i + gcomp] = colorData[1];
                colors[4 * i + bcomp] = colorData[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;

                    matrix.TransformPoint(ref x, ref y);

                    // s runs from 0 at (x0, y0) to 1 at (x1, y1) along the axis; distance across
                    // the axis does not change it.
                    double s = ((x - x0) * dx + (y - y0) * dy) / k;

                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= BitmapSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Writes the 4-byte entry at byte offset j * 4, which is pixel j of row i in
                    // the byte row.
                    System.Buffer.BlockCopy(colors, index * 4, data[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial gradient into an int strip surface: for each pixel it solves for the
        /// parameter s of the circle, interpolated between the two Coords circles, that passes
        /// through the pixel, then looks up s in a 256-entry colour table.
        /// </summary>
        internal static void FillRadialColor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0, y0, r0, x1, y1 and r1; fewer entries leave the surface
            // unchanged.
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

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // k is the s-squared coefficient of the quadratic |p - c(s)|^2 = r(s)^2, where c(s)
            // and r(s) move linearly from the first circle to the second.
            double k = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int w = surface.Width;
            int h = surface.Height;

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            matrix.Invert();

            // max0 is set when the start circle is the larger one and encloses the end circle,
            // which changes which root is chosen below.
            bool max0 = false;

            if (r0 > r1)
            {
                // The centre distance is truncated to an int before comparing; centres 3.9 apart
                // with r0 - r1 = 3.5 give 3 < 3.5, so max0 becomes true.
                int dx = (int)Math.Sqrt(((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)));
                if (dx < r0 - r1)
                {
                    max0 = true;
                }

            }

            int pcomp;
            int rcomp;
            int gcomp;
            int bcomp;

            var data = surface.Bitmap;

            // Table entries for int surfaces are blue, green, red, alpha, as in the axial int
            // fill.
            byte[] colors = new byte[4 * 256];
            pcomp = 3;
            rcomp = 2;
            gcomp = 1;
            bcomp = 0;


            double[] param = new double[1];
            double[] color;
            byte[] colorData = new byte[3];

            for (int i = 0; i < BitmapSize; i++)
            {
                // Same sampling as the axial fill: entry i is the colour at t0 + (t1 - t0) * i /
                // 256.
                param[0] = (t1 - t0) * i / BitmapSize + t0;

                color = shading.CalculateColor(param);

                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, spotIndex);

                colors[4 * i + pcomp] = (byte)alpha;
                colors[4 * i + rcomp] = colorData[0];
                colors[4 * i + gcomp] = colorData[1];
                colors[4 * i + bcomp] = colorData[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    // b and c are the linear and constant terms of the quadratic, with q = p - c0,
                    // d = c1 - c0 and dr = r1 - r0: b = -2(q·d + r0 * dr) and c = q·q - r0^2.
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;

                    // When k is zero the quadratic degenerates to b * s + c = 0, which has the
                    // single root -c / b.
                    if (k == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double u = b * b - 4 * k * c;

                        // A negative discriminant means no interpolated circle passes through this
                        // pixel, so it is left unpainted.
                        if (u < 0)
                        {
                            continue;
                        }

                        double v = Math.Sqrt(u);

                        double s0;
                        double s1;

                        // Dividing by a negative 2k swaps the roots, so the two branches together
                        // always leave s0 <= s1.
                        if (k > 0)
                        {
                            s0 = (-b - v) / (2 * k);
                            s1 = (-b + v) / (2 * k);
                        }
                        else
                        {
                            s1 = (-b - v) / (2 * k);
                            s0 = (-b + v) / (2 * k);
                        }

                        // In the enclosing case the smaller root is used unless it lies before the
                        // start and Extend[0] is off; otherwise the larger root is used unless it
                        // lies past the end and Extend[1] is off.
                        if (max0)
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

                        // A circle with negative radius does not exist, so a pixel whose chosen s
                        // gives r0 + s * (r1 - r0) < 0 is skipped.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Concentric example: circles at (0,0) with r0 = 0 and r1 = 100 give k =
                    // -10000; the pixel (50,0) gives b = 0, c = 2500, s1 = 0.5, radius 50 and
                    // index 127.
                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    // Radii past the end use the last entry only with Extend[1]; otherwise the
                    // pixel is left alone.
                    if (index >= BitmapSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Four table bytes land at byte offset j * 4, forming one int pixel in row i.
                    System.Buffer.BlockCopy(colors, index * 4, data[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip version of FillRadialColor: same root solving and extension rules, with table
        /// entries stored red, green, blue, alpha.
        /// </summary>
        internal static void FillRadialColor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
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

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Zero when the centre distance equals the radius difference, for example two circles
            // touching inside; the k == 0 branch below then solves a linear equation.
            double k = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int w = surface.Width;
            int h = surface.Height;

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            matrix.Invert();

            bool max0 = false;

            if (r0 > r1)
            {
                // Truncated centre distance, as in the int version; max0 depends on this int
                // comparison.
                int dx = (int)Math.Sqrt(((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)));
                if (dx < r0 - r1)
                {
                    max0 = true;
                }
            }

            int pcomp;
            int rcomp;
            int gcomp;
            int bcomp;

            var data = surface.Bitmap;

            // Byte surface entries are red, green, blue, alpha.
            byte[] colors = new byte[4 * 256];
            rcomp = 0;
            gcomp = 1;
            bcomp = 2;
            pcomp = 3;

            double[] param = new double[1];
            double[] color;
            byte[] colorData = new byte[3];

            for (int i = 0; i < BitmapSize; i++)
            {
                param[0] = (t1 - t0) * i / BitmapSize + t0;

                color = shading.CalculateColor(param);

                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, spotIndex);

                colors[4 * i + pcomp] = (byte)alpha;
                colors[4 * i + rcomp] = colorData[0];
                colors[4 * i + gcomp] = colorData[1];
                colors[4 * i + bcomp] = colorData[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;

                    if (k == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // Same discriminant test: pixels no interpolated circle reaches stay
                        // untouched.
                        double u = b * b - 4 * k * c;

                        if (u < 0)
                        {
                            continue;
                        }

                        double v = Math.Sqrt(u);

                        double s0;
                        double s1;

                        if (k > 0)
                        {
                            s0 = (-b - v) / (2 * k);
                            s1 = (-b + v) / (2 * k);
                        }
                        else
                        {
                            s1 = (-b - v) / (2 * k);
                            s0 = (-b + v) / (2 * k);
                        }

                        // Root choice mirrors the int version so that both surface types give the
                        // same coverage.
                        if (max0)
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

                    // Index example: s = 0.5 gives (int)127.5 = 127; s = 1 gives 255, the last
                    // entry.
                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= BitmapSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Copies one 4-byte entry into pixel j of byte row i.
                    System.Buffer.BlockCopy(colors, index * 4, data[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a free-form triangle mesh into an int strip surface: each vertex read carries a
        /// flag that either starts a new triangle or forms the next triangle from two earlier
        /// vertices plus the new one, and every triangle formed is drawn at once.
        /// </summary>
        internal static void FillTriangleColor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            ShadingVertexReader reader = new ShadingVertexReader();
            // If the shading's vertex data cannot be opened, nothing is drawn.
            if (!reader.Open(shading))
            {
                return;
            }

            TestVertexData[] vertices;

            // Three distinct placeholder objects, so slots 1 and 2 are valid targets when the
            // first flag read is 0.
            vertices = new TestVertexData[3];

            vertices[0] = new TestVertexData();
            vertices[1] = new TestVertexData();
            vertices[2] = new TestVertexData();

            // The loop runs until the reader reports the end of data; each iteration draws exactly
            // one triangle.
            while (!reader.EndOfData)
            {
                TestVertexData newVertex = new TestVertexData();
                int result = reader.ReadVertex(newVertex, paintMatrix, spotIndex);
                // Flag 0 begins a fresh triangle: the new vertex becomes slot 0 and the next two
                // vertices are read into slots 1 and 2.
                if (result == 0)
                {
                    vertices[0] = newVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        // The objects already in slots 1 and 2 are handed back to ReadVertex; the
                        // triangles that used them have already been drawn, and the slots never
                        // alias one another.
                        reader.ReadVertex(vertices[i], paintMatrix, spotIndex);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two vertices, so the triangle becomes (b, c, new),
                    // continuing a strip.
                    if (result == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    // Any other flag keeps slot 0 and drops slot 1, giving (a, c, new), which fans
                    // around the first vertex.
                    vertices[1] = vertices[2];
                    vertices[2] = newVertex;
                }

                DrawTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Byte strip version of FillTriangleColor; the edge-flag handling is identical and only
        /// DrawTriangle's pixel layout differs.
        /// </summary>
        internal static void FillTriangleColor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            ShadingVertexReader reader = new ShadingVertexReader();
            if (!reader.Open(shading))
            {
                return;
            }

            TestVertexData[] vertices;

            vertices = new TestVertexData[3];

            vertices[0] = new TestVertexData();
            vertices[1] = new TestVertexData();
            vertices[2] = new TestVertexData();

            while (!reader.EndOfData)
            {
                TestVertexData newVertex = new TestVertexData();
                // Each vertex object is new, so shifting slots below moves references without
                // disturbing vertices still in use.
                int result = reader.ReadVertex(newVertex, paintMatrix, spotIndex);
                if (result == 0)
                {
                    vertices[0] = newVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ReadVertex(vertices[i], paintMatrix, spotIndex);
                    }
                }
                else
                {
                    if (result == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = newVertex;
                }

                // Drawn right after the slots are updated, so every flag read produces one
                // triangle.
                DrawTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Fills a lattice mesh into an int strip surface: vertices arrive row by row, two rows are
        /// kept in a 2 * verticesPerRow buffer, and each pair of neighbouring rows is split into
        /// two triangles per cell before the older row is overwritten.
        /// </summary>
        internal static void FillLatticeColor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell; the upper bound keeps
            // verticesPerRow * 2 from overflowing int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ShadingVertexReader reader = new ShadingVertexReader();
            if (!reader.Open(shading))
            {
                return;
            }

            TestVertexData[] vertices;

            // Fills the first row; the second half of the buffer holds placeholder objects that
            // the loop fills.
            vertices = ReadVertexRows(reader, verticesPerRow, paintMatrix, spotIndex);
            if (vertices == null)
            {
                return;
            }

            // vCurrent is 0 or 1 and selects which half of the buffer holds the older row.
            int vCurrent = 0;
            int vTemp;

            while (true)
            {
                vTemp = vCurrent * verticesPerRow;
                // vLast is the other half, where the next row is read, replacing the row used two
                // passes earlier.
                int vLast = (1 - vCurrent) * verticesPerRow;

                // The loop ends only when a full row can no longer be read; rows already drawn
                // stay on the surface.
                if (!reader.ReadVertices(vertices, vLast, verticesPerRow, paintMatrix, spotIndex))
                {
                    return;
                }

                TestVertexData[] triangle = new TestVertexData[3];

                // With verticesPerRow = 3 and vCurrent = 0, the triangles are (1,3,0), (1,3,4),
                // (2,4,1) and (2,4,5), two for each of the two cells.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[vTemp + i];
                    triangle[1] = vertices[vLast + i - 1];
                    triangle[2] = vertices[vTemp + i - 1];
                    // DrawTriangle only reads the array, so the same triangle array can be reused
                    // for the second triangle of the cell.
                    DrawTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[vLast + i];
                    DrawTriangle(surface, alpha, triangle);
                }

                // Swapping halves makes the row just read the older row for the next pass.
                vCurrent = 1 - vCurrent;
            }
        }

        /// <summary>
        /// Byte strip version of FillLatticeColor; the row buffering and triangle split are
        /// identical.
        /// </summary>
        internal static void FillLatticeColor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ShadingVertexReader reader = new ShadingVertexReader();
            if (!reader.Open(shading))
            {
                return;
            }

            TestVertexData[] vertices;

            vertices = ReadVertexRows(reader, verticesPerRow, paintMatrix, spotIndex);
            if (vertices == null)
            {
                return;
            }

            int vCurrent = 0;
            int vTemp;

            while (true)
            {
                vTemp = vCurrent * verticesPerRow;
                int vLast = (1 - vCurrent) * verticesPerRow;

                // Reads the new row into the half not used by the current older row.
                if (!reader.ReadVertices(vertices, vLast, verticesPerRow, paintMatrix, spotIndex))
                {
                    return;
                }

                TestVertexData[] triangle = new TestVertexData[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[vTemp + i];
                    triangle[1] = vertices[vLast + i - 1];
                    triangle[2] = vertices[vTemp + i - 1];
                    DrawTriangle(surface, alpha, triangle);
                    // The second triangle of the cell shares vertices 0 and 1 with the first and
                    // replaces vertex 2 by the new row's vertex at column i.
                    triangle[2] = vertices[vLast + i];
                    DrawTriangle(surface, alpha, triangle);
                }

                vCurrent = 1 - vCurrent;
            }
        }

        /// <summary>
        /// Fills a triangle with linearly blended vertex colours on an int strip surface by
        /// scanning integer rows: each row's crossings with the edges give a span, and the colour
        /// is stepped across that span.
        /// </summary>
        private static void DrawTriangle(PdfStripRenderingSurface<int> surface, int alpha, TestVertexData[] vertices)
        {
            double minY = vertices[0].Y;
            double maxY = vertices[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].Y)
                {
                    minY = vertices[i].Y;
                }

                if (maxY < vertices[i].Y)
                {
                    maxY = vertices[i].Y;
                }
            }

            // A triangle with all vertices at the same Y covers no rows and is skipped.
            if (minY == maxY)
            {
                return;
            }

            // Rows from floor(minY) to ceil(maxY) are examined, then clipped to the surface.
            int minY1 = (int)Math.Floor(minY);
            int maxY1 = (int)Math.Ceiling(maxY);

            if (minY1 < 0)
            {
                minY1 = 0;
            }

            int w = surface.Width;
            int h = surface.Height;
            byte[] pixel = new byte[4];

            double[] px = new double[3];
            double[] pr = new double[3];
            double[] pg = new double[3];
            double[] pb = new double[3];

            // Pixel bytes are blue, green, red, alpha, matching the packed ARGB ints of this
            // surface type.
            int pcomp = 3;
            int rcomp = 2;
            int gcomp = 1;
            int bcomp = 0;

            var data = surface.Bitmap;

            pixel[pcomp] = (byte)alpha;

            // Rows past the bottom are dropped; if minY1 ends up greater than h - 1, the loop does
            // not run.
            if (maxY1 >= h)
            {
                maxY1 = h - 1;
            }

            for (int y = minY1; y <= maxY1; y++)
            {
                int n = 0;

                for (int i = 0; i < 3; i++)
                {
                    TestVertexData v1 = vertices[i];
                    TestVertexData v2 = vertices[(i + 1) % 3];

                    // Y is passed as the interpolation axis and X as the value, so px[n] receives
                    // the X where row y crosses edge i.
                    bool result = InterpolatePoint(y, v1.Y, v1.X, v2.Y, v2.X, ref px[n]);
                    if (result)
                    {
                        // Colour is interpolated with the same fraction along the edge as X.
                        pr[n] = v1.Red + (v2.Red - v1.Red) * (y - v1.Y) / (v2.Y - v1.Y);
                        pg[n] = v1.Green + (v2.Green - v1.Green) * (y - v1.Y) / (v2.Y - v1.Y);
                        pb[n] = v1.Blue + (v2.Blue - v1.Blue) * (y - v1.Y) / (v2.Y - v1.Y);
                        n++;
                    }
                }

                // Only rows with exactly two edge crossings are filled. Each edge leaves out its
                // upper end, so a row passing exactly through a vertex still gives two.
                if (n == 2)
                {
                    int xmin;
                    int xmax;
                    int nmin;
                    int nmax;
                    double rcur;
                    double gcur;
                    double bcur;
                    double rstep;
                    double gstep;
                    double bstep;

                    // Orders the two crossings left to right and remembers which colour belongs to
                    // which end.
                    if (px[0] < px[1])
                    {
                        xmin = (int)Math.Floor(px[0]);
                        xmax = (int)Math.Ceiling(px[1]);
                        nmin = 0;
                        nmax = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(px[1]);
                        xmax = (int)Math.Ceiling(px[0]);
                        nmin = 1;
                        nmax = 0;
                    }

                    // Clipped bounds drive the loop, while the unclipped xmin and xmax keep the
                    // colour slope the same as for the whole span.
                    int xmin1 = xmin;
                    int xmax1 = xmax;

                    if (xmin1 < 0)
                    {
                        xmin1 = 0;
                    }

                    if (xmax1 > w)
                    {
                        xmax1 = w;
                    }

                    // The step is per pixel across the unclipped span; the span from 0 to 5 with
                    // red going 0 to 1 gives rstep = 0.2.
                    rstep = (pr[nmax] - pr[nmin]) / (xmax - xmin);
                    gstep = (pg[nmax] - pg[nmin]) / (xmax - xmin);
                    bstep = (pb[nmax] - pb[nmin]) / (xmax - xmin);
                    // Starts the colour at the first visible pixel, so a span clipped by 3 pixels
                    // on the left starts 3 steps in.
                    rcur = pr[nmin] + (xmin1 - xmin) * rstep;
                    gcur = pg[nmin] + (xmin1 - xmin) * gstep;
                    bcur = pb[nmin] + (xmin1 - xmin) * bstep;

                    for (int x = xmin1; x < xmax1; x++)
                    {
                        // The step is added before the write, so the first pixel painted already
                        // carries one step of the blend.
                        rcur += rstep;
                        gcur += gstep;
                        bcur += bstep;

                        // Components are treated as 0..1 fractions and rounded to bytes: 0.5
                        // becomes (byte)128.0 = 128.
                        pixel[rcomp] = (byte)(rcur * 255 + 0.5);
                        pixel[gcomp] = (byte)(gcur * 255 + 0.5);
                        pixel[bcomp] = (byte)(bcur * 255 + 0.5);

                        // Copies the four pixel bytes to byte offset x * 4 of row y, which is int
                        // pixel x.
                        System.Buffer.BlockCopy(pixel, 0, data[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip version of DrawTriangle: same scan and blend, with pixel bytes in red, green,
        /// blue, alpha order.
        /// </summary>
        private static void DrawTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TestVertexData[] vertices)
        {
            double minY = vertices[0].Y;
            double maxY = vertices[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].Y)
                {
                    minY = vertices[i].Y;
                }

                if (maxY < vertices[i].Y)
                {
                    maxY = vertices[i].Y;
                }
            }

            // Zero height means no row crosses two edges.
            if (minY == maxY)
            {
                return;
            }

            int minY1 = (int)Math.Floor(minY);
            int maxY1 = (int)Math.Ceiling(maxY);

            if (minY1 < 0)
            {
                minY1 = 0;
            }

            int w = surface.Width;
            int h = surface.Height;
            byte[] pixel = new byte[4];

            double[] px = new double[3];
            double[] pr = new double[3];
            double[] pg = new double[3];
            double[] pb = new double[3];

            // Byte surface layout: red, green, blue, alpha.
            int rcomp = 0;
            int gcomp = 1;
            int bcomp = 2;
            int pcomp = 3;

            var data = surface.Bitmap;

            pixel[pcomp] = (byte)alpha;

            if (maxY1 >= h)
            {
                maxY1 = h - 1;
            }

            for (int y = minY1; y <= maxY1; y++)
            {
                int n = 0;

                for (int i = 0; i < 3; i++)
                {
                    TestVertexData v1 = vertices[i];
                    TestVertexData v2 = vertices[(i + 1) % 3];

                    // Triangle (0,0), (10,0), (0,10) at row 5: the first edge is horizontal and
                    // rejected, the others give X = 5 and X = 0, so pixels 0 to 4 are filled.
                    bool result = InterpolatePoint(y, v1.Y, v1.X, v2.Y, v2.X, ref px[n]);
                    if (result)
                    {
                        pr[n] = v1.Red + (v2.Red - v1.Red) * (y - v1.Y) / (v2.Y - v1.Y);
                        pg[n] = v1.Green + (v2.Green - v1.Green) * (y - v1.Y) / (v2.Y - v1.Y);
                        pb[n] = v1.Blue + (v2.Blue - v1.Blue) * (y - v1.Y) / (v2.Y - v1.Y);
                        n++;
                    }
                }

                // Only rows with two crossings get a span, as in the int version.
                if (n == 2)
                {
                    int xmin;
                    int xmax;
                    int nmin;
                    int nmax;
                    double rcur;
                    double gcur;
                    double bcur;
                    double rstep;
                    double gstep;
                    double bstep;

                    if (px[0] < px[1])
                    {
                        xmin = (int)Math.Floor(px[0]);
                        xmax = (int)Math.Ceiling(px[1]);
                        nmin = 0;
                        nmax = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(px[1]);
                        xmax = (int)Math.Ceiling(px[0]);
                        nmin = 1;
                        nmax = 0;
                    }

                    int xmin1 = xmin;
                    int xmax1 = xmax;

                    if (xmin1 < 0)
                    {
                        xmin1 = 0;
                    }

                    if (xmax1 > w)
                    {
                        xmax1 = w;
                    }

                    // The divisor is the unclipped span width, so clipping does not change the
                    // gradient slope.
                    rstep = (pr[nmax] - pr[nmin]) / (xmax - xmin);
                    gstep = (pg[nmax] - pg[nmin]) / (xmax - xmin);
                    bstep = (pb[nmax] - pb[nmin]) / (xmax - xmin);
                    rcur = pr[nmin] + (xmin1 - xmin) * rstep;
                    gcur = pg[nmin] + (xmin1 - xmin) * gstep;
                    bcur = pb[nmin] + (xmin1 - xmin) * bstep;

                    for (int x = xmin1; x < xmax1; x++)
                    {
                        rcur += rstep;
                        gcur += gstep;
                        bcur += bstep;

                        pixel[rcomp] = (byte)(rcur * 255 + 0.5);
                        pixel[gcomp] = (byte)(gcur * 255 + 0.5);
                        pixel[bcomp] = (byte)(bcur * 255 + 0.5);
                        // Writes red, green, blue, alpha at byte offset x * 4 of row y.
                        System.Buffer.BlockCopy(pixel, 0, data[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface version of FillBasicColor: the surface is checked for an int bitmap first
        /// and then a byte bitmap, and pixels are addressed as row i times width w plus column j.
        /// </summary>
        internal static void FillBasicColor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            PdfMatrix matrix = GetShaderMatrix(shading, paintMatrix);
            if (matrix == null)
            {
                return;
            }

            // Same unit-square default as the strip versions.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x;
            double y;
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int w = surface.Width;
            int h = surface.Height;
            double[] param = new double[2];
            double[] color;
            byte[] rgbColor = new byte[4];

            rgbColor[3] = (byte)alpha;

            // Int bitmap branch: one packed ARGB int per pixel.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                var data = intSurface.Bitmap;

                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        x = j;
                        y = i;

                        matrix.TransformPoint(ref x, ref y);

                        if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                        {
                            param[0] = x;
                            param[1] = y;

                            color = shading.CalculateColor(param);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, spotIndex);

                            // Pixel (j, i) sits at index i * w + j of the flat int array.
                            data[i * w + j] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
                        }
                    }
                }

                // Returning here keeps the byte branch from running for an int surface.
                return;
            }

            // If the surface is neither an int nor a byte surface, neither branch runs and nothing
            // is drawn.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                var data = byteSurface.Bitmap;

                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        x = j;
                        y = i;

                        matrix.TransformPoint(ref x, ref y);

                        if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                        {
                            param[0] = x;
                            param[1] = y;

                            color = shading.CalculateColor(param);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgbColor, 0, spotIndex);

                            // Four bytes per pixel: pixel (2, 1) on a surface 10 wide starts at (1
                            // * 10 + 2) * 4 = 48.
                            int offset = (i * w + j) * 4;
                            data[offset + 0] = rgbColor[0];
                            data[offset + 1] = rgbColor[1];
                            data[offset + 2] = rgbColor[2];
                            data[offset + 3] = rgbColor[3];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface version of FillLinearColor; the table layout is chosen from the surface
        /// type before sampling.
        /// </summary>
        internal static void FillLinearColor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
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

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int w = surface.Width;
            int h = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double k = dx * dx + dy * dy;

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            matrix.Invert();

            // Held as System.Array so that one BlockCopy call serves both int and byte bitmaps.
            System.Array data = null;
            int pcomp = 0;
            int rcomp = 0;
            int gcomp = 0;
            int bcomp = 0;

            // Int bitmaps take blue, green, red, alpha entries; byte bitmaps take red, green,
            // blue, alpha.
            if (surface is PdfIntRenderingSurface)
            {
                data = ((PdfIntRenderingSurface)surface).Bitmap;
                pcomp = 3;
                rcomp = 2;
                gcomp = 1;
                bcomp = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rcomp = 0;
                gcomp = 1;
                bcomp = 2;
                pcomp = 3;
                data = ((PdfByteRenderingSurface)surface).Bitmap;
            }

            // Surfaces of any other type leave data null and are not drawn.
            if (data == null)
            {
                return;
            }

            byte[] colors = new byte[4 * 256];

            double[] param = new double[1];
            double[] color;
            byte[] colorData = new byte[3];

            for (int i = 0; i < BitmapSize; i++)
            {
                param[0] = (t1 - t0) * i / BitmapSize + t0;
                color = shading.CalculateColor(param);

                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, spotIndex);

                colors[4 * i + pcomp] = (byte)alpha;
                colors[4 * i + rcomp] = colorData[0];
                colors[4 * i + gcomp] = colorData[1];
                colors[4 * i + bcomp] = colorData[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;

                    matrix.TransformPoint(ref x, ref y);

                    // Same normalized projection onto the axis as the strip versions.
                    double s = ((x - x0) * dx + (y - y0) * dy) / k;

                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= BitmapSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // The byte offset (i * w + j) * 4 addresses pixel (j, i) in both bitmap kinds,
                    // because BlockCopy counts bytes and each pixel is four bytes.
                    System.Buffer.BlockCopy(colors, index * 4, data, (i * w + j) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Flat-surface version of FillRadialColor; the root solving matches the strip versions,
        /// and writes go through one byte-offset BlockCopy.
        /// </summary>
        internal static void FillRadialColor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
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

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient k, as in the strip versions; zero switches to the linear
            // solution.
            double k = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int w = surface.Width;
            int h = surface.Height;

            PdfMatrix matrix = new PdfMatrix(paintMatrix);
            matrix.Invert();

            bool max0 = false;

            if (r0 > r1)
            {
                int dx = (int)Math.Sqrt(((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)));
                if (dx < r0 - r1)
                {
                    max0 = true;
                }
            }

            int pcomp = 0;
            int rcomp = 0;
            int gcomp = 0;
            int bcomp = 0;

            // Stays null for surface types other than int and byte, which ends the method before
            // any sampling.
            System.Array data = null;

            if (surface is PdfIntRenderingSurface)
            {
                data = ((PdfIntRenderingSurface)surface).Bitmap;
                pcomp = 3;
                rcomp = 2;
                gcomp = 1;
                bcomp = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rcomp = 0;
                gcomp = 1;
                bcomp = 2;
                pcomp = 3;
                data = ((PdfByteRenderingSurface)surface).Bitmap;
            }

            if (data == null)
            {
                return;
            }

            byte[] colors = new byte[4 * 256];

            double[] param = new double[1];
            double[] color;
            byte[] colorData = new byte[3];

            for (int i = 0; i < BitmapSize; i++)
            {
                // Entry i holds the colour at t0 + (t1 - t0) * i / 256.
                param[0] = (t1 - t0) * i / BitmapSize + t0;

                color = shading.CalculateColor(param);

                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, spotIndex);

                colors[4 * i + pcomp] = (byte)alpha;
                colors[4 * i + rcomp] = colorData[0];
                colors[4 * i + gcomp] = colorData[1];
                colors[4 * i + bcomp] = colorData[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;

                    if (k == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant leaves the pixel unpainted.
                        double u = b * b - 4 * k * c;

                        if (u < 0)
                        {
                            continue;
                        }

                        double v = Math.Sqrt(u);

                        double s0;
                        double s1;

                        if (k > 0)
                        {
                            s0 = (-b - v) / (2 * k);
                            s1 = (-b + v) / (2 * k);
                        }
                        else
                        {
                            s1 = (-b - v) / (2 * k);
                            s0 = (-b + v) / (2 * k);
                        }

                        // Same root choice as the strip versions, with max0 preferring the smaller
                        // root.
                        if (max0)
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

                        // Pixels whose chosen circle has a negative radius are skipped.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= BitmapSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Writes four table bytes at byte offset (i * w + j) * 4 of the flat bitmap.
                    System.Buffer.BlockCopy(colors, index * 4, data, (i * w + j) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Flat-surface version of FillTriangleColor; vertex flags 0, 1 and others are handled as
        /// in the strip versions.
        /// </summary>
        internal static void FillTriangleColor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            ShadingVertexReader reader = new ShadingVertexReader();
            if (!reader.Open(shading))
            {
                return;
            }

            TestVertexData[] vertices;

            vertices = new TestVertexData[3];

            vertices[0] = new TestVertexData();
            vertices[1] = new TestVertexData();
            vertices[2] = new TestVertexData();

            while (!reader.EndOfData)
            {
                TestVertexData newVertex = new TestVertexData();
                // The flag returned with each vertex decides how the three slots are updated.
                int result = reader.ReadVertex(newVertex, paintMatrix, spotIndex);
                if (result == 0)
                {
                    vertices[0] = newVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        // Slots 1 and 2 receive the next two vertices of a new triangle.
                        reader.ReadVertex(vertices[i], paintMatrix, spotIndex);
                    }
                }
                else
                {
                    if (result == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = newVertex;
                }

                // One triangle is drawn per vertex read.
                DrawTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Flat-surface version of FillLatticeColor: two rows are buffered, and each cell between
        /// them is drawn as two triangles.
        /// </summary>
        internal static void FillLatticeColor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix paintMatrix, int alpha, int spotIndex)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Fewer than two vertices per row form no cell; the upper bound keeps the doubled
            // buffer size within int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ShadingVertexReader reader = new ShadingVertexReader();
            if (!reader.Open(shading))
            {
                return;
            }

            TestVertexData[] vertices;

            vertices = ReadVertexRows(reader, verticesPerRow, paintMatrix, spotIndex);
            if (vertices == null)
            {
                return;
            }

            int vCurrent = 0;
            int vTemp;

            while (true)
            {
                vTemp = vCurrent * verticesPerRow;
                int vLast = (1 - vCurrent) * verticesPerRow;

                // Reading stops the fill when a whole row is no longer available.
                if (!reader.ReadVertices(vertices, vLast, verticesPerRow, paintMatrix, spotIndex))
                {
                    return;
                }

                TestVertexData[] triangle = new TestVertexData[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[vTemp + i];
                    triangle[1] = vertices[vLast + i - 1];
                    triangle[2] = vertices[vTemp + i - 1];
                    DrawTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[vLast + i];
                    DrawTriangle(surface, alpha, triangle);
                }

                // Alternates which buffer half holds the older row.
                vCurrent = 1 - vCurrent;
            }
        }

        /// <summary>
        /// Flat-surface version of DrawTriangle: picks the pixel byte layout from the surface type
        /// and writes each pixel at byte offset (y * w + x) * 4.
        /// </summary>
        private static void DrawTriangle(PdfRenderingSurface surface, int alpha, TestVertexData[] vertices)
        {
            double minY = vertices[0].Y;
            double maxY = vertices[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].Y)
                {
                    minY = vertices[i].Y;
                }

                if (maxY < vertices[i].Y)
                {
                    maxY = vertices[i].Y;
                }
            }

            // Zero-height triangles are skipped.
            if (minY == maxY)
            {
                return;
            }

            int minY1 = (int)Math.Floor(minY);
            int maxY1 = (int)Math.Ceiling(maxY);

            if (minY1 < 0)
            {
                minY1 = 0;
            }

            int w = surface.Width;
            int h = surface.Height;
            byte[] pixel = new byte[4];

            double[] px = new double[3];
            double[] pr = new double[3];
            double[] pg = new double[3];
            double[] pb = new double[3];

            int pcomp = 0;
            int rcomp = 0;
            int gcomp = 0;
            int bcomp = 0;

            // For int surfaces the bytes are blue, green, red, alpha; for byte surfaces, red,
            // green, blue, alpha.
            System.Array data = null;

            if (surface is PdfIntRenderingSurface)
            {
                data = ((PdfIntRenderingSurface)surface).Bitmap;
                pcomp = 3;
                rcomp = 2;
                gcomp = 1;
                bcomp = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rcomp = 0;
                gcomp = 1;
                bcomp = 2;
                pcomp = 3;
                data = ((PdfByteRenderingSurface)surface).Bitmap;
            }

            pixel[pcomp] = (byte)alpha;

            // Clips the last row to the surface height; the first row was clipped to 0 above.
            if (maxY1 >= h)
            {
                maxY1 = h - 1;
            }

            for (int y = minY1; y <= maxY1; y++)
            {
                int n = 0;

                for (int i = 0; i < 3; i++)
                {
                    TestVertexData v1 = vertices[i];
                    TestVertexData v2 = vertices[(i + 1) % 3];

                    // Edge crossings come from InterpolatePoint, with Y as the axis and X as the
                    // value.
                    bool result = InterpolatePoint(y, v1.Y, v1.X, v2.Y, v2.X, ref px[n]);
                    if (result)
                    {
                        pr[n] = v1.Red + (v2.Red - v1.Red) * (y - v1.Y) / (v2.Y - v1.Y);
                        pg[n] = v1.Green + (v2.Green - v1.Green) * (y - v1.Y) / (v2.Y - v1.Y);
                        pb[n] = v1.Blue + (v2.Blue - v1.Blue) * (y - v1.Y) / (v2.Y - v1.Y);
                        n++;
                    }
                }

                if (n == 2)
                {
                    int xmin;
                    int xmax;
                    int nmin;
                    int nmax;
                    double rcur;
                    double gcur;
                    double bcur;
                    double rstep;
                    double gstep;
                    double bstep;

                    if (px[0] < px[1])
                    {
                        xmin = (int)Math.Floor(px[0]);
                        xmax = (int)Math.Ceiling(px[1]);
                        nmin = 0;
                        nmax = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(px[1]);
                        xmax = (int)Math.Ceiling(px[0]);
                        nmin = 1;
                        nmax = 0;
                    }

                    int xmin1 = xmin;
                    int xmax1 = xmax;

                    if (xmin1 < 0)
                    {
                        xmin1 = 0;
                    }

                    if (xmax1 > w)
                    {
                        xmax1 = w;
                    }

                    // Colour steps use the unclipped span width, as in the strip versions.
                    rstep = (pr[nmax] - pr[nmin]) / (xmax - xmin);
                    gstep = (pg[nmax] - pg[nmin]) / (xmax - xmin);
                    bstep = (pb[nmax] - pb[nmin]) / (xmax - xmin);
                    rcur = pr[nmin] + (xmin1 - xmin) * rstep;
                    gcur = pg[nmin] + (xmin1 - xmin) * gstep;
                    bcur = pb[nmin] + (xmin1 - xmin) * bstep;

                    for (int x = xmin1; x < xmax1; x++)
                    {
                        // Incremented before writing, so the blend starts one step past the left
                        // crossing's colour.
                        rcur += rstep;
                        gcur += gstep;
                        bcur += bstep;

                        pixel[rcomp] = (byte)(rcur * 255 + 0.5);
                        pixel[gcomp] = (byte)(gcur * 255 + 0.5);
                        pixel[bcomp] = (byte)(bcur * 255 + 0.5);
                        // Pixel (x, y) starts at byte (y * w + x) * 4 of the flat bitmap for both
                        // bitmap kinds.
                        System.Buffer.BlockCopy(pixel, 0, data, (y * w + x) * 4, 4);
                    }
                }
            }
        }
    }
}
