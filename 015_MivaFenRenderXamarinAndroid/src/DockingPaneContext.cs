/*
 * Rasterises PDF shadings into 32-bit pixel buffers: function-based shadings evaluate the shading
 * at each pixel; axial and radial shadings look each pixel's parameter up in a 256-entry colour
 * table; free-form and lattice meshes are decoded into triangles and scan-filled with
 * Gouraud-interpolated colour. Each entry point has three overloads: one for int rows, one for
 * byte rows, and one for a flat PdfRenderingSurface that is checked at run time for its int or
 * byte form. The pixel-based painters map every surface pixel back through the inverted context
 * matrix. They leave untouched the pixels that fall outside the shading's domain or extent. The
 * mesh painters pull vertices from a ClientContext only after FreeTreeNode has accepted the
 * shading, and pass each triangle to the matching FillTriangle, which calls IntersectEdge once per
 * edge on each scanline. No state is shared between calls; every method builds its own tables and
 * buffers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds only static helpers and one constant. Channel order depends on the surface: int pixels
    /// end up as alpha, red, green, blue from the high byte to the low byte, while byte surfaces
    /// get four bytes per pixel in red, green, blue, alpha order.
    /// </summary>
    internal class DockingPaneContext
    {
        /// <summary>
        /// Number of entries in the colour tables of the axial and radial painters, each entry four
        /// bytes wide. The tables themselves are sized with the literal 256 and indices are clamped
        /// to 255, so this value has to stay in step with those.
        /// </summary>
        internal const int lastNode = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the coordinate space where a
        /// function-based shading's Domain is expressed, by combining the inverse of the context
        /// matrix with the inverse of the shading's own Matrix entry.
        /// </summary>
        private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix contextMatrix)
        {
            // This default-constructed matrix stays in force when the shading dictionary has no
            // Matrix array.
            var shadingMatrix = new PdfMatrix();

            // The as-cast gives null both for a missing entry and for a value that is not an
            // array, and both keep the default.
            var shadingMatrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (shadingMatrixArray != null)
            {
                // The six numbers are taken in array order as the a, b, c, d, e, f coefficients of
                // the matrix.
                shadingMatrix = new PdfMatrix(shadingMatrixArray.GetElementAsNumber(0), shadingMatrixArray.GetElementAsNumber(1), shadingMatrixArray.GetElementAsNumber(2), shadingMatrixArray.GetElementAsNumber(3), shadingMatrixArray.GetElementAsNumber(4), shadingMatrixArray.GetElementAsNumber(5));
            }

            // Inverting the context matrix turns the page-to-device mapping around, so that device
            // pixels can be followed back toward user space.
            var shadingTransformMatrix = new PdfMatrix(contextMatrix);
            shadingTransformMatrix.Invert();

            // The shading's own Matrix is inverted as well, so the combined result reaches the
            // space in which Domain is tested.
            var shadingTransformAndMatrix = new PdfMatrix(shadingMatrix);
            shadingTransformAndMatrix.Invert();

            shadingTransformMatrix.Multiply(shadingTransformAndMatrix, true);

            return shadingTransformMatrix;
        }

        /// <summary>
        /// Makes room for vertexCount vertices, two rows, and reads the first row, vertexCount / 2
        /// of them, one at a time; the caller reads each next row into the other half. If any
        /// read fails, it returns null, so callers never see a lattice row with missing vertices.
        /// </summary>
        private static VectorService[] ReadLatticeVertices(ClientContext shadingMeshClient, int vertexCount, PdfMatrix matrix, int colorSkew)
        {
            // The list grows to exactly vertexCount entries unless a read fails first.
            var vertices = new List<VectorService>();
            // A one-slot buffer is used because RegisterDisk takes an array, an offset and a
            // count; each pass places a new object in the slot before the read.
            var vertex = new VectorService[1];

            while (vertices.Count < vertexCount)
            {
                vertex[0] = new VectorService();

                // The && short-circuits, so RegisterDisk runs only for the first half; for
                // example, vertexCount = 8 reads 4 vertices and adds 4 blank ones.
                if (vertices.Count < vertexCount / 2 && shadingMeshClient.RegisterDisk(vertex, 0, 1, matrix, colorSkew) == false)
                {
                    return null;
                }

                // Second-half entries are still distinct new objects, so every slot of the
                // returned array is non-null.
                vertices.Add(vertex[0]);
            }

            return vertices.ToArray();
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses the row y = scanline, and writes
        /// the x into intersection only when it returns true. Horizontal edges return false because
        /// they have no single crossing and would divide by zero. The range test includes both
        /// ends, so a scanline through a vertex counts for every edge that meets there.
        /// </summary>
        private static bool IntersectEdge(int scanline, double x0, double y0, double x1, double y1, ref double intersection)
        {
            if (y0 == y1)
            {
                return false;
            }
            // Both edge directions are accepted, so callers may give the endpoints in either
            // order.
            if (y0 < y1)
            {
                if (scanline < y0 || scanline > y1)
                {
                    return false;
                }
            }
            else if (scanline < y1 || scanline > y0)
            {
                return false;
            }

            // Linear interpolation along the edge: for the edge (0,0) to (10,20) and scanline 5,
            // the result is 0 + 10 * 5 / 20 = 2.5.
            intersection = x0 + (x1 - x0) * (double) (scanline - y0) / (y1 - y0);

            return true;
        }

        /// <summary>
        /// Publishes function based shading on bitmap.
        /// </summary>
        /// <param name="shading">Function based shading.</param>
        /// <param name="surface">Bitmap</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void PublishWindow(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The transform already includes the shading's own Matrix, so each mapped pixel can be
            // compared with Domain directly.
            PdfMatrix shadingTransformMatrix = GetShadingTransform(shading, matrix);

            if (shadingTransformMatrix == null)
            {
                return;
            }

            // The Domain of a function-based shading holds four numbers: xmin, xmax, ymin, ymax.
            // When absent, 0..1 is used on both axes. With fewer than four, nothing is painted.
            var shadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (shadingBoundCosArray.Length < 4)
            {
                return;
            }

            double minx = shadingBoundCosArray.GetElementAsNumber(0);
            double maxx = shadingBoundCosArray.GetElementAsNumber(1);
            double miny = shadingBoundCosArray.GetElementAsNumber(2);
            double maxy = shadingBoundCosArray.GetElementAsNumber(3);

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            // These buffers are allocated once and reused for every pixel, so the inner loop
            // itself allocates nothing.
            double[] shadingPoint = new double[2];
            double[] shadingColor;
            byte[] bitmapColor = new byte[4];
            // Set once up front; the int store below does not read this slot, because it shifts
            // opacity into the top byte directly.
            bitmapColor[3] = (byte) opacity;

            int[][] bitmap = surface.Bitmap;

            // Each pixel is mapped from its integer corner rather than its centre, so pixel (0,0)
            // samples wherever device point (0,0) lands in shading space.
            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // Pixels whose shading-space point falls outside Domain keep whatever the
                    // surface already held.
                    if (percentx < minx || percentx > maxx || percenty < miny || percenty > maxy)
                    {
                        continue;
                    }

                    shadingPoint[0] = percentx;
                    shadingPoint[1] = percenty;

                    // CalculateColor receives the two-element point and returns components in the
                    // shading's colour space; ConvertToRgb then writes 8-bit red, green and blue
                    // starting at offset 0 of bitmapColor.
                    shadingColor = shading.CalculateColor(shadingPoint);

                    shading.ColorSpace.ConvertToRgb(shadingColor, 0, bitmapColor, 0, colorSkew);

                    // Packs the pixel as 0xAARRGGBB; with opacity 255 and colour (16, 32, 48) the
                    // stored bits are 0xFF102030.
                    bitmap[y][x] = (opacity << 24) + (bitmapColor[0] << 16) + (bitmapColor[1] << 8) + bitmapColor[2];
                }
            }
        }

        /// <summary>
        /// Publishes function based shading on bitmap.
        /// </summary>
        /// <param name="shading">Function based shading.</param>
        /// <param name="surface">Bitmap</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void PublishWindow(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // Follows the same steps as the int-row overload; only the final store differs.
            PdfMatrix shadingTransformMatrix = GetShadingTransform(shading, matrix);

            if (shadingTransformMatrix == null)
            {
                return;
            }

            var shadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (shadingBoundCosArray.Length < 4)
            {
                return;
            }

            double minx = shadingBoundCosArray.GetElementAsNumber(0);
            double maxx = shadingBoundCosArray.GetElementAsNumber(1);
            double miny = shadingBoundCosArray.GetElementAsNumber(2);
            double maxy = shadingBoundCosArray.GetElementAsNumber(3);

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            double[] shadingPoint = new double[2];
            double[] shadingColor;
            byte[] bitmapColor = new byte[4];
            // Here the alpha slot matters, because the whole four-byte buffer (colour plus
            // opacity) is copied to the surface, giving red, green, blue, alpha in memory order.
            bitmapColor[3] = (byte) opacity;

            // Each row is a byte array with four bytes per pixel, so pixel x starts at byte x * 4.
            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    if (percentx < minx || percentx > maxx || percenty < miny || percenty > maxy)
                    {
                        continue;
                    }

                    shadingPoint[0] = percentx;
                    shadingPoint[1] = percenty;

                    shadingColor = shading.CalculateColor(shadingPoint);

                    shading.ColorSpace.ConvertToRgb(shadingColor, 0, bitmapColor, 0, colorSkew);

                    // Buffer.BlockCopy offsets count bytes, so x = 10 writes bytes 40 to 43 of row
                    // y.
                    Buffer.BlockCopy(bitmapColor, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes linear axial shading on bitmap.
        /// </summary>
        /// <param name="shading">Linear axial shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        /// <remarks>
        /// Linear axial shading is copied directly to bitmap.
        /// For each bitmap pixel, corresponding color is calculated and copied to bitmap.
        /// Alpha component is constant for whole shading.
        /// <para>https://www.adobe.com/devnet/pdf/pdf_reference_archive.html, part 8.11.3.3 "Axial Shadings".</para>
        /// </remarks>
        internal static void JoinAction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // Coords holds x0, y0, x1, y1, the start and end points of the axis; a missing array
            // or fewer than four numbers paints nothing.
            var axialShadingCosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (axialShadingCosArray == null || axialShadingCosArray.Length < 4)
            {
                return;
            }

            double x0 = axialShadingCosArray.GetElementAsNumber(0);
            double y0 = axialShadingCosArray.GetElementAsNumber(1);
            double x1 = axialShadingCosArray.GetElementAsNumber(2);
            double y1 = axialShadingCosArray.GetElementAsNumber(3);

            // t0 and t1 default to 0 and 1, and they are replaced only when Domain has at least
            // two numbers.
            double t0 = 0.0;
            double t1 = 1.0;

            var axialShadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (axialShadingBoundCosArray != null)
            {
                if (axialShadingBoundCosArray.Length > 1)
                {
                    t0 = axialShadingBoundCosArray.GetElementAsNumber(0);
                    t1 = axialShadingBoundCosArray.GetElementAsNumber(1);
                }
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            // A pixel's parameter is its projection onto the axis, scaled so that the start point
            // gives 0 and the end point gives 1.
            double dx = x1 - x0;
            double dy = y1 - y0;

            // This is the squared axis length. If the start and end points coincide it is zero,
            // and because everything here is double arithmetic the division below then gives an
            // infinite or NaN parameter instead of an exception.
            double denominator = dx * dx + dy * dy;

            // Only the context matrix is inverted; unlike the function-based path, no Matrix entry
            // of the shading is read here.
            PdfMatrix shadingTransformMatrix = new PdfMatrix(matrix);
            shadingTransformMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // i0 to i3 give the byte positions of blue, green, red and alpha inside each four-byte
            // table entry. In this B G R A order the bytes read as 0xAARRGGBB once copied into an
            // int on a little-endian platform.
            int i3 = 3;
            int i2 = 2;
            int i1 = 1;
            int i0 = 0;

            // A one-element argument for the shading function, reused for all 256 evaluations.
            double[] shadingFunctionParameters = new double[1];
            double[] shadingColor;
            // The colour table has 256 entries of four bytes each, so every pixel costs one lookup
            // instead of a function evaluation plus a colour conversion.
            byte[] shadingColorParameters = new byte[4 * 256];
            byte[] shadingResolvedColor = new byte[3];

            for (int i = 0; i < lastNode; i++)
            {
                // Entry i samples the function at t0 + i * (t1 - t0) / 256; with the default
                // domain, entry 0 samples 0, entry 128 samples 0.5 and entry 255 samples about
                // 0.996.
                shadingFunctionParameters[0] = i * (t1 - t0) / 256 + t0;

                shadingColor = shading.CalculateColor(shadingFunctionParameters);

                shading.ColorSpace.ConvertToRgb(shadingColor, 0, shadingResolvedColor, 0, colorSkew);

                shadingColorParameters[4 * i + i3] = (byte) opacity;
                shadingColorParameters[4 * i + i2] = shadingResolvedColor[0];
                shadingColorParameters[4 * i + i1] = shadingResolvedColor[1];
                shadingColorParameters[4 * i + i0] = shadingResolvedColor[2];
            }

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // With Coords (0,0)-(100,0), a pixel that maps to (25, 7) gives ((25 - 0) *
                    // 100 + 7 * 0) / 10000 = 0.25, so it is coloured from entry (int)(0.25 * 255)
                    // = 63.
                    double parametricFuction = ((percentx - x0) * dx + (percenty - y0) * dy) / denominator;

                    // The cast truncates toward zero: 0.999 gives 254 and 1.0 gives 255, while a
                    // point just past the end such as 1.01 gives 257 and takes the Extend[1]
                    // branch.
                    int index = (int) (parametricFuction * 255);

                    // Before the start point, entry 0 is used only when Extend[0] is set;
                    // otherwise the pixel is left as it was.
                    if (index < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        // Past the end of the axis, the last entry is used only when Extend[1] is
                        // set.
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Copies one four-byte table entry into the int at column x; BlockCopy counts
                    // in bytes, so the destination offset x * 4 is the x-th int of the row.
                    Buffer.BlockCopy(shadingColorParameters, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes linear axial shading on bitmap.
        /// </summary>
        /// <param name="shading">Linear axial shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        /// <remarks>
        /// Linear axial shading is copied directly to bitmap.
        /// For each bitmap pixel, corresponding color is calculated and copied to bitmap.
        /// Alpha component is constant for whole shading.
        /// <para>https://www.adobe.com/devnet/pdf/pdf_reference_archive.html, part 8.11.3.3 "Axial Shadings".</para>
        /// </remarks>
        internal static void JoinAction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // Uses the same geometry and table as the int-row overload; only the byte layout of
            // the table differs.
            var axialShadingCosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (axialShadingCosArray == null || axialShadingCosArray.Length < 4)
            {
                return;
            }

            double x0 = axialShadingCosArray.GetElementAsNumber(0);
            double y0 = axialShadingCosArray.GetElementAsNumber(1);
            double x1 = axialShadingCosArray.GetElementAsNumber(2);
            double y1 = axialShadingCosArray.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            var axialShadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (axialShadingBoundCosArray != null)
            {
                if (axialShadingBoundCosArray.Length > 1)
                {
                    t0 = axialShadingBoundCosArray.GetElementAsNumber(0);
                    t1 = axialShadingBoundCosArray.GetElementAsNumber(1);
                }
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double denominator = dx * dx + dy * dy;

            PdfMatrix shadingTransformMatrix = new PdfMatrix(matrix);
            shadingTransformMatrix.Invert();

            // Here red, green and blue land in bytes 0, 1 and 2 and alpha in byte 3, matching byte
            // rows laid out as red, green, blue, alpha.
            int i0 = 0;
            int i1 = 1;
            int i2 = 2;
            int i3 = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] shadingFunctionParameters = new double[1];
            double[] shadingColor;
            byte[] shadingColorParameters = new byte[4 * 256];
            byte[] shadingResolvedColor = new byte[3];

            for (int i = 0; i < lastNode; i++)
            {
                // The table is built on each call from the shading function, the colour skew and
                // the opacity.
                shadingFunctionParameters[0] = i * (t1 - t0) / 256 + t0;

                shadingColor = shading.CalculateColor(shadingFunctionParameters);

                shading.ColorSpace.ConvertToRgb(shadingColor, 0, shadingResolvedColor, 0, colorSkew);

                shadingColorParameters[4 * i + i3] = (byte) opacity;
                shadingColorParameters[4 * i + i0] = shadingResolvedColor[0];
                shadingColorParameters[4 * i + i1] = shadingResolvedColor[1];
                shadingColorParameters[4 * i + i2] = shadingResolvedColor[2];
            }

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // With Coords (0,0)-(0,200), a pixel that maps to (40, 50) gives 50 * 200 /
                    // 40000 = 0.25, because only the component along the axis counts.
                    double parametricFuction = ((percentx - x0) * dx + (percenty - y0) * dy) / denominator;

                    int index = (int) (parametricFuction * 255);

                    // A negative index means the point projects before the start point of the
                    // axis.
                    if (index < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Each pixel takes four bytes, so column x begins at byte x * 4 of row y.
                    Buffer.BlockCopy(shadingColorParameters, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes radial shading on bitmap.
        /// </summary>
        /// <param name="shading">Radial shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        /// <remarks>
        /// Radial shading is copied directly to bitmap.
        /// For each bitmap pixel, corresponding color is calculated and copied to bitmap.
        /// Alpha component is constant for whole shading.
        /// <para>https://www.adobe.com/devnet/pdf/pdf_reference_archive.html, part 8.11.4.3 "Radial Shading".</para>
        /// </remarks>
        internal static void OpenMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // Coords must hold six numbers: the centre and radius of the start circle, then the
            // centre and radius of the end circle.
            var radialShadingCosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (radialShadingCosArray == null || radialShadingCosArray.Length < 6)
            {
                return;
            }

            double x0 = radialShadingCosArray.GetElementAsNumber(0);
            double y0 = radialShadingCosArray.GetElementAsNumber(1);
            double r0 = radialShadingCosArray.GetElementAsNumber(2);

            double x1 = radialShadingCosArray.GetElementAsNumber(3);
            double y1 = radialShadingCosArray.GetElementAsNumber(4);
            double r1 = radialShadingCosArray.GetElementAsNumber(5);

            // Domain is handled as in the axial painter: t0 and t1 change only when Domain has two
            // or more numbers.
            double t0 = 0.0;
            double t1 = 1.0;

            var radialShadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (radialShadingBoundCosArray != null)
            {
                if (radialShadingBoundCosArray.Length > 1)
                {
                    t0 = radialShadingBoundCosArray.GetElementAsNumber(0);
                    t1 = radialShadingBoundCosArray.GetElementAsNumber(1);
                }
            }

            // A pixel p lies on the circle for parameter t when |p - c(t)|² = r(t)², with c(t) =
            // c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0). Expanding gives a t² + b t + c = 0, and
            // a does not depend on the pixel, so it is computed once.
            double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            PdfMatrix shadingTransformMatrix = new PdfMatrix(matrix);
            shadingTransformMatrix.Invert();

            // Marks the case where the start circle is larger and fully contains the end circle;
            // in that case the root preference below is reversed.
            bool shouldInvertT = false;

            if (r0 > r1)
            {
                // For example, a start circle of radius 100 at (0,0) and an end circle of radius
                // 20 at (30,0) give distance 30, which is below 100 - 20 = 80, so the flag is set.
                int distance = (int) Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < (r0 - r1))
                {
                    shouldInvertT = true;
                }
            }

            int[][] bitmap = surface.Bitmap;

            // Int-row layout: blue, green, red and alpha sit in bytes 0 to 3 of each entry, the
            // same as in the axial int painter.
            int i2 = 2;
            int i1 = 1;
            int i0 = 0;
            int i3 = 3;

            double[] shadingFunctionParameters = new double[1];
            double[] shadingColor;
            byte[] shadingColorParameters = new byte[4 * 256];
            byte[] shadingResolvedColor = new byte[3];

            for (int i = 0; i < lastNode; i++)
            {
                // Sampling matches the axial table: entry i stands for t0 + i * (t1 - t0) / 256.
                shadingFunctionParameters[0] = i * (t1 - t0) / 256 + t0;

                shadingColor = shading.CalculateColor(shadingFunctionParameters);

                shading.ColorSpace.ConvertToRgb(shadingColor, 0, shadingResolvedColor, 0, colorSkew);

                shadingColorParameters[4 * i + i3] = (byte) opacity;
                shadingColorParameters[4 * i + i2] = shadingResolvedColor[0];
                shadingColorParameters[4 * i + i1] = shadingResolvedColor[1];
                shadingColorParameters[4 * i + i0] = shadingResolvedColor[2];
            }

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // b and c are the pixel-dependent coefficients of the quadratic; c is negative
                    // exactly when the point lies inside the start circle.
                    double b = -2 * ((percentx - x0) * (x1 - x0) + (percenty - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (percentx - x0) * (percentx - x0) + (percenty - y0) * (percenty - y0) - r0 * r0;

                    double parametricFuction;

                    // When a is zero the equation is linear and t = -c / b; this happens when the
                    // centre distance equals the difference of the radii, for example a
                    // zero-radius start point lying on the end circle.
                    if (a == 0)
                    {
                        parametricFuction = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means that no circle of the family passes
                        // through this point, so the pixel is left unpainted.
                        double delta = b * b - 4 * a * c;

                        if (delta < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(delta);

                        double root1, root2;

                        // root1 always ends up as the smaller root: dividing by a negative 2a
                        // reverses the order of the two candidates, and the else branch undoes
                        // that by swapping the names.
                        if (a > 0.0)
                        {
                            root1 = (-b - root) / (2 * a);
                            root2 = (-b + root) / (2 * a);
                        }
                        else
                        {
                            root2 = (-b - root) / (2 * a);
                            root1 = (-b + root) / (2 * a);
                        }

                        if (shouldInvertT)
                        {
                            // In the contained case the smaller root is taken when it is not
                            // negative or Extend[0] is set; otherwise the larger root is used.
                            if (root1 >= 0 || shading.Extend[0])
                            {
                                parametricFuction = root1;
                            }
                            else
                            {
                                parametricFuction = root2;
                            }
                        }
                        else
                        {
                            // Normally the larger t wins, because later circles are painted over
                            // earlier ones; the smaller root is used only when the larger lies
                            // beyond 1 and Extend[1] is off.
                            if (root2 <= 1 || shading.Extend[1])
                            {
                                parametricFuction = root2;
                            }
                            else
                            {
                                parametricFuction = root1;
                            }
                        }

                        // Points whose chosen circle would have a negative radius are skipped; for
                        // example, r0 = 10, r1 = 50 and t = -0.5 give 10 - 20 = -10.
                        if (r0 + parametricFuction * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Concentric circles at (0,0) with r0 = 0 and r1 = 100, and a pixel mapping to
                    // (50, 0), give a = -10000, b = 0, c = 2500, delta = 1e8 and roots -0.5 and
                    // 0.5. root2 = 0.5 is chosen, so the index is (int)(0.5 * 255) = 127.
                    int index = (int) (parametricFuction * 255);

                    // Both range checks run in sequence here; once an index has been clamped to 0
                    // the second check cannot fire, so the effect matches the axial painter.
                    if (index < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // One table entry, alpha included, replaces the pixel; nothing is blended with
                    // the value already there.
                    Buffer.BlockCopy(shadingColorParameters, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes radial shading on bitmap.
        /// </summary>
        /// <param name="shading">Radial shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        /// <remarks>
        /// Radial shading is copied directly to bitmap.
        /// For each bitmap pixel, corresponding color is calculated and copied to bitmap.
        /// Alpha component is constant for whole shading.
        /// <para>https://www.adobe.com/devnet/pdf/pdf_reference_archive.html, part 8.11.4.3 "Radial Shading".</para>
        /// </remarks>
        internal static void OpenMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The byte-row counterpart of the radial painter above; geometry, root choice and
            // Extend handling are identical.
            var radialShadingCosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (radialShadingCosArray == null || radialShadingCosArray.Length < 6)
            {
                return;
            }

            double x0 = radialShadingCosArray.GetElementAsNumber(0);
            double y0 = radialShadingCosArray.GetElementAsNumber(1);
            double r0 = radialShadingCosArray.GetElementAsNumber(2);

            double x1 = radialShadingCosArray.GetElementAsNumber(3);
            double y1 = radialShadingCosArray.GetElementAsNumber(4);
            double r1 = radialShadingCosArray.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            var radialShadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (radialShadingBoundCosArray != null)
            {
                if (radialShadingBoundCosArray.Length > 1)
                {
                    t0 = radialShadingBoundCosArray.GetElementAsNumber(0);
                    t1 = radialShadingBoundCosArray.GetElementAsNumber(1);
                }
            }

            // Depends only on the two circles, so it is the same for every pixel.
            double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            PdfMatrix shadingTransformMatrix = new PdfMatrix(matrix);
            shadingTransformMatrix.Invert();

            bool shouldInvertT = false;

            if (r0 > r1)
            {
                // Containment test as in the int-row overload: r0 > r1 and the truncated centre
                // distance below r0 - r1.
                int distance = (int) Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < (r0 - r1))
                {
                    shouldInvertT = true;
                }
            }

            // Byte rows take red, green, blue and alpha in bytes 0 to 3 of each entry.
            int i0 = 0;
            int i1 = 1;
            int i2 = 2;
            int i3 = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] shadingFunctionParameters = new double[1];
            double[] shadingColor;
            byte[] shadingColorParameters = new byte[4 * 256];
            byte[] shadingResolvedColor = new byte[3];

            for (int i = 0; i < lastNode; i++)
            {
                shadingFunctionParameters[0] = i * (t1 - t0) / 256 + t0;

                shadingColor = shading.CalculateColor(shadingFunctionParameters);

                shading.ColorSpace.ConvertToRgb(shadingColor, 0, shadingResolvedColor, 0, colorSkew);

                shadingColorParameters[4 * i + i3] = (byte) opacity;
                shadingColorParameters[4 * i + i0] = shadingResolvedColor[0];
                shadingColorParameters[4 * i + i1] = shadingResolvedColor[1];
                shadingColorParameters[4 * i + i2] = shadingResolvedColor[2];
            }

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // A start circle at (0,0) with radius 10, an end circle at (100,0) with radius
                    // 10, and a pixel mapping to (50, 0) give a = 10000, b = -2 * 5000 = -10000
                    // and c = 2500 - 100 = 2400. Then delta = 4e6, and the roots are 0.4 and 0.6.
                    double b = -2 * ((percentx - x0) * (x1 - x0) + (percenty - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (percentx - x0) * (percentx - x0) + (percenty - y0) * (percenty - y0) - r0 * r0;

                    double parametricFuction;

                    if (a == 0)
                    {
                        parametricFuction = -c / b;
                    }
                    else
                    {
                        double delta = b * b - 4 * a * c;

                        // No real root exists, so the point lies on none of the circles.
                        if (delta < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(delta);

                        double root1, root2;

                        if (a > 0.0)
                        {
                            root1 = (-b - root) / (2 * a);
                            root2 = (-b + root) / (2 * a);
                        }
                        else
                        {
                            root2 = (-b - root) / (2 * a);
                            root1 = (-b + root) / (2 * a);
                        }

                        if (shouldInvertT)
                        {
                            if (root1 >= 0 || shading.Extend[0])
                            {
                                parametricFuction = root1;
                            }
                            else
                            {
                                parametricFuction = root2;
                            }
                        }
                        else
                        {
                            // In the example above root2 = 0.6 does not exceed 1, so it is used,
                            // and the index is (int)(0.6 * 255) = 153.
                            if (root2 <= 1 || shading.Extend[1])
                            {
                                parametricFuction = root2;
                            }
                            else
                            {
                                parametricFuction = root1;
                            }
                        }

                        if (r0 + parametricFuction * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Truncation maps t onto the table: t from 0 up to just under 1/255 gives 0,
                    // and t = 1.0 gives 255.
                    int index = (int) (parametricFuction * 255);

                    if (index < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }

                        index = 0;
                    }

                    // Only t of 256/255 or more reaches this branch, and it is clamped to 255 only
                    // when Extend[1] is set.
                    if (index >= 256)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Byte rows hold four bytes per pixel, so the entry goes to bytes x * 4
                    // through x * 4 + 3.
                    Buffer.BlockCopy(shadingColorParameters, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes free form mesh shading on bitmap.
        /// </summary>
        /// <param name="shading">Mesh shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void ResolveDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // A fresh ClientContext is used on each call; FreeTreeNode must accept the shading
            // before any vertex is read, and when it returns false nothing is painted.
            ClientContext shadingMeshClient = new ClientContext();

            if (shadingMeshClient.FreeTreeNode(shading) == false)
            {
                return;
            }

            // The three slots hold the current triangle, which is passed whole to FillTriangle.
            VectorService[] triangle = {new VectorService(), new VectorService(), new VectorService()};

            // Reading continues until LoadStream reports true; each pass reads one vertex, or
            // three for a new triangle, and draws one triangle.
            while (shadingMeshClient.LoadStream == false)
            {
                VectorService vertex = new VectorService();

                // CleanNetwork fills the vertex and returns its flag: 0 starts a new triangle,
                // while 1 and any other value build on the previous triangle.
                int check = shadingMeshClient.CleanNetwork(vertex, matrix, colorSkew);

                if (check == 0)
                {
                    // With flag 0 this vertex becomes the first corner, and two more vertices are
                    // read directly into the other slots.
                    triangle[0] = vertex;

                    for (int equal = 1; equal < 3; equal++)
                    {
                        shadingMeshClient.CleanNetwork(triangle[equal], matrix, colorSkew);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third corners and adds the new vertex,
                    // giving (b, c, new); any other flag keeps the first and third corners, giving
                    // (a, c, new).
                    if (check == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Draws once per pass: after three vertices for a flag-0 triangle, after one
                // vertex for a continuation.
                FillTriangle(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Publishes free form mesh shading on bitmap.
        /// </summary>
        /// <param name="shading">Mesh shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void ResolveDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // Decodes the mesh exactly as the int-row overload does; only the FillTriangle
            // overload that is called differs.
            ClientContext shadingMeshClient = new ClientContext();

            if (shadingMeshClient.FreeTreeNode(shading) == false)
            {
                return;
            }

            VectorService[] triangle = {new VectorService(), new VectorService(), new VectorService()};

            // For the flag sequence 0, 2, 1: the first pass reads A, B, C and draws ABC; flag 2
            // with D draws ACD; flag 1 with E draws CDE.
            while (shadingMeshClient.LoadStream == false)
            {
                VectorService vertex = new VectorService();

                int check = shadingMeshClient.CleanNetwork(vertex, matrix, colorSkew);

                if (check == 0)
                {
                    triangle[0] = vertex;

                    for (int equal = 1; equal < 3; equal++)
                    {
                        int x = shadingMeshClient.CleanNetwork(triangle[equal], matrix, colorSkew);
                    }
                }
                else
                {
                    if (check == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Publishes lattice form mesh shading on bitmap.
        /// </summary>
        /// <param name="shading">Mesh shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void SelectImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // VerticesPerRow defaults to 0 when it is absent, and the next check rejects that
            // value.
            var vertPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a cell, and the upper bound keeps
            // vertPerRow * 2 from overflowing an int.
            if (vertPerRow < 2 || vertPerRow > int.MaxValue / 2)
            {
                return;
            }

            ClientContext shadingMeshClient = new ClientContext();

            if (shadingMeshClient.FreeTreeNode(shading) == false)
            {
                return;
            }

            // Room for two rows: the first row is read now, and the second half of the array is
            // refilled on each pass of the loop below.
            var vertices = ReadLatticeVertices(shadingMeshClient, vertPerRow * 2, matrix, colorSkew);

            if (vertices == null)
            {
                return;
            }

            // current is always 0 or 1 and names the half of the array that holds the row already
            // read; the other half receives the next row.
            int current = 0;

            // The loop ends only when RegisterDisk cannot read a full row, which is how the end of
            // the data is detected.
            while (true)
            {
                // With vertPerRow = 4, the first pass has currentIndex = 0 and nextIndex = 4; on
                // the second pass they swap to 4 and 0.
                int currentIndex = current * vertPerRow;
                int nextIndex = (1 - current) * vertPerRow;

                if (shadingMeshClient.RegisterDisk(vertices, nextIndex, vertPerRow, matrix, colorSkew) == false)
                {
                    return;
                }

                // A new three-slot array for each row pair; FillTriangle only reads from it.
                VectorService[] triangle = new VectorService[3];

                // Cell i joins columns i - 1 and i of both rows and is split into two triangles
                // along the diagonal from the current row's column i to the next row's column i -
                // 1.
                for (int i = 1; i < vertPerRow; i++)
                {
                    triangle[0] = vertices[currentIndex + i];
                    triangle[1] = vertices[nextIndex + i - 1];
                    triangle[2] = vertices[currentIndex + i - 1];

                    FillTriangle(surface, opacity, triangle);

                    // Only the third corner changes for the second triangle; the first two corners
                    // form the shared diagonal.
                    triangle[2] = vertices[nextIndex + i];

                    FillTriangle(surface, opacity, triangle);
                }

                // The row just read becomes the current row, so each row is read once and used
                // with both of its neighbours.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Publishes lattice form mesh shading on bitmap.
        /// </summary>
        /// <param name="shading">Mesh shading.</param>
        /// <param name="surface">Bitmap.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void SelectImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // Walks the lattice in the same way as the int-row overload, drawing through the
            // byte-row FillTriangle.
            var vertPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertPerRow < 2 || vertPerRow > int.MaxValue / 2)
            {
                return;
            }

            ClientContext shadingMeshClient = new ClientContext();

            if (shadingMeshClient.FreeTreeNode(shading) == false)
            {
                return;
            }

            // For vertPerRow = 3 this asks for 6 entries: 3 are read and 3 are left blank for the
            // next row.
            var vertices = ReadLatticeVertices(shadingMeshClient, vertPerRow * 2, matrix, colorSkew);

            if (vertices == null)
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int currentIndex = current * vertPerRow;
                int nextIndex = (1 - current) * vertPerRow;

                if (shadingMeshClient.RegisterDisk(vertices, nextIndex, vertPerRow, matrix, colorSkew) == false)
                {
                    return;
                }

                VectorService[] triangle = new VectorService[3];

                // With vertPerRow = 3 each pass paints two cells, that is four triangles.
                for (int i = 1; i < vertPerRow; i++)
                {
                    triangle[0] = vertices[currentIndex + i];
                    triangle[1] = vertices[nextIndex + i - 1];
                    triangle[2] = vertices[currentIndex + i - 1];

                    FillTriangle(surface, opacity, triangle);

                    triangle[2] = vertices[nextIndex + i];

                    FillTriangle(surface, opacity, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Scan-fills one triangle with linearly varying colour. For each pixel row it finds where
        /// two edges cross that row, interpolates the three colour components along those edges,
        /// then steps them across the span. lastNode and nextReason serve as a vertex's x and y;
        /// captionPosition, lineInstance and variableCollection are the colour components, scaled
        /// by 255 when stored.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int opacity, VectorService[] triangleVertices)
        {
            double miny = triangleVertices[0].nextReason;
            double maxy = triangleVertices[0].nextReason;

            for (int count = 1; count < 3; count++)
            {
                if (miny > triangleVertices[count].nextReason)
                {
                    miny = triangleVertices[count].nextReason;
                }
                if (maxy < triangleVertices[count].nextReason)
                {
                    maxy = triangleVertices[count].nextReason;
                }
            }

            // A triangle whose vertices all share one y covers no scanline and is skipped.
            if (miny == maxy)
            {
                return;
            }

            // Scans from the floor of the lowest y to the ceiling of the highest, later clipped to
            // the surface; for example, y from 2.3 to 7.6 scans rows 2 to 8.
            int y1 = (int) Math.Floor(miny);
            int y2 = (int) Math.Ceiling(maxy);

            if (y1 < 0)
            {
                y1 = 0;
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            byte[] vertexColor = new byte[4];

            // x holds the edge crossings, and px, cr and pc hold the three colour components at
            // each crossing; three slots leave room for a row that meets all three edges before
            // the count is checked.
            double[] x = new double[3];
            double[] px = new double[3];
            double[] cr = new double[3];
            double[] pc = new double[3];

            // Int-row layout: the first component goes to byte 2, the second to byte 1, the third
            // to byte 0 and alpha to byte 3, which gives 0xAARRGGBB for the int.
            int i0 = 2;
            int i1 = 1;
            int i2 = 0;
            int i3 = 3;

            int[][] bitmap = surface.Bitmap;

            vertexColor[i3] = (byte) opacity;

            // Clipping the last row to height - 1 keeps bitmap[y] in range; the first row was
            // already clipped to 0 above.
            if (y2 >= bitmapHeight)
            {
                y2 = bitmapHeight - 1;
            }

            for (int y = y1; y <= y2; y++)
            {
                int intersections = 0;

                // Edges are visited in the order 0→1, 1→2, 2→0.
                for (int count = 0; count < 3; count++)
                {
                    var vertice0 = triangleVertices[count];
                    var vertice1 = triangleVertices[(count + 1) % 3];

                    bool vertexIntersects = IntersectEdge(y, vertice0.lastNode, vertice0.nextReason, vertice1.lastNode, vertice1.nextReason, ref x[intersections]);

                    if (vertexIntersects)
                    {
                        // Each component is interpolated along the edge by the same fraction (y -
                        // y0) / (y1 - y0) used for x; halfway down an edge, for example, a
                        // component is the mean of its two end values.
                        px[intersections] = vertice0.captionPosition + ((vertice1.captionPosition - vertice0.captionPosition) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));
                        cr[intersections] = vertice0.lineInstance + ((vertice1.lineInstance - vertice0.lineInstance) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));
                        pc[intersections] = vertice0.variableCollection + ((vertice1.variableCollection - vertice0.variableCollection) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));

                        intersections++;
                    }
                }

                // A span needs a left and a right end, so rows without exactly two crossings are
                // skipped.
                if (intersections != 2)
                {
                    continue;
                }

                int beginx, endx;
                int beginIndex, finishIndex;

                // Orders the two crossings so that the span runs left to right, and records which
                // crossing's colours belong to which end.
                if (x[0] < x[1])
                {
                    beginx = (int) Math.Floor(x[0]);
                    endx = (int) Math.Ceiling(x[1]);

                    beginIndex = 0;
                    finishIndex = 1;
                }
                else
                {
                    beginx = (int) Math.Floor(x[1]);
                    endx = (int) Math.Ceiling(x[0]);

                    beginIndex = 1;
                    finishIndex = 0;
                }

                // beginx and endx keep the unclipped span for computing the steps, while begin and
                // finish are clipped to the surface width.
                int begin = beginx;
                int finish = endx;

                if (begin < 0)
                {
                    begin = 0;
                }
                if (finish > bitmapWidth)
                {
                    finish = bitmapWidth;
                }

                // Per-pixel colour steps: a span from x = 10 to 20 whose first component goes from
                // 0.2 to 0.7 steps by 0.05 per pixel.
                double ps = (px[finishIndex] - px[beginIndex]) / (endx - beginx);
                double cs = (cr[finishIndex] - cr[beginIndex]) / (endx - beginx);
                double vs = (pc[finishIndex] - pc[beginIndex]) / (endx - beginx);

                // When the span was clipped on the left, the start values are advanced by the
                // number of clipped pixels, so colours stay where they would be on an unclipped
                // surface.
                double p = px[beginIndex] + ((begin - beginx) * ps);
                double c = cr[beginIndex] + ((begin - beginx) * cs);
                double v = pc[beginIndex] + ((begin - beginx) * vs);

                for (int line = begin; line < finish; line++)
                {
                    p += ps;
                    c += cs;
                    v += vs;

                    // Components are scaled to 0–255 and rounded by adding 0.5 before the cast, so
                    // 0.5 becomes 128.
                    vertexColor[i0] = (byte) (p * 255 + 0.5);
                    vertexColor[i1] = (byte) (c * 255 + 0.5);
                    vertexColor[i2] = (byte) (v * 255 + 0.5);

                    // One four-byte colour, alpha included, overwrites the pixel at column line of
                    // row y.
                    Buffer.BlockCopy(vertexColor, 0, bitmap[y], line * 4, 4);
                }
            }
        }

        /// <summary>
        /// The byte-row twin of the scan filler above; bounds, crossings and interpolation are the
        /// same, and only the byte order and row type differ.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, VectorService[] triangleVertices)
        {
            double miny = triangleVertices[0].nextReason;
            double maxy = triangleVertices[0].nextReason;

            for (int count = 1; count < 3; count++)
            {
                if (miny > triangleVertices[count].nextReason)
                {
                    miny = triangleVertices[count].nextReason;
                }
                if (maxy < triangleVertices[count].nextReason)
                {
                    maxy = triangleVertices[count].nextReason;
                }
            }

            if (miny == maxy)
            {
                return;
            }

            int y1 = (int) Math.Floor(miny);
            int y2 = (int) Math.Ceiling(maxy);

            if (y1 < 0)
            {
                y1 = 0;
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            byte[] vertexColor = new byte[4];

            double[] x = new double[3];
            double[] px = new double[3];
            double[] cr = new double[3];
            double[] pc = new double[3];

            // Byte rows take the first, second and third components in bytes 0, 1 and 2 and alpha
            // in byte 3.
            int i0 = 0;
            int i1 = 1;
            int i2 = 2;
            int i3 = 3;

            byte[][] bitmap = surface.Bitmap;

            vertexColor[i3] = (byte) opacity;

            // Rows past the last one are clipped before the scan starts.
            if (y2 >= bitmapHeight)
            {
                y2 = bitmapHeight - 1;
            }

            for (int y = y1; y <= y2; y++)
            {
                int intersections = 0;

                for (int count = 0; count < 3; count++)
                {
                    var vertice0 = triangleVertices[count];
                    var vertice1 = triangleVertices[(count + 1) % 3];

                    // Crossings are stored in the order the edges are visited, so x[0] is not
                    // necessarily the left end.
                    bool vertexIntersects = IntersectEdge(y, vertice0.lastNode, vertice0.nextReason, vertice1.lastNode, vertice1.nextReason, ref x[intersections]);

                    if (vertexIntersects)
                    {
                        px[intersections] = vertice0.captionPosition + ((vertice1.captionPosition - vertice0.captionPosition) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));
                        cr[intersections] = vertice0.lineInstance + ((vertice1.lineInstance - vertice0.lineInstance) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));
                        pc[intersections] = vertice0.variableCollection + ((vertice1.variableCollection - vertice0.variableCollection) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));

                        intersections++;
                    }
                }

                if (intersections != 2)
                {
                    continue;
                }

                int beginx, endx;
                int beginIndex, finishIndex;

                // The smaller crossing becomes the left end, and its colours become the starting
                // values.
                if (x[0] < x[1])
                {
                    beginx = (int) Math.Floor(x[0]);
                    endx = (int) Math.Ceiling(x[1]);

                    beginIndex = 0;
                    finishIndex = 1;
                }
                else
                {
                    beginx = (int) Math.Floor(x[1]);
                    endx = (int) Math.Ceiling(x[0]);

                    beginIndex = 1;
                    finishIndex = 0;
                }

                int begin = beginx;
                int finish = endx;

                if (begin < 0)
                {
                    begin = 0;
                }
                if (finish > bitmapWidth)
                {
                    finish = bitmapWidth;
                }

                // The steps use the unclipped width endx - beginx.
                double ps = (px[finishIndex] - px[beginIndex]) / (endx - beginx);
                double cs = (cr[finishIndex] - cr[beginIndex]) / (endx - beginx);
                double vs = (pc[finishIndex] - pc[beginIndex]) / (endx - beginx);

                double p = px[beginIndex] + ((begin - beginx) * ps);
                double c = cr[beginIndex] + ((begin - beginx) * cs);
                double v = pc[beginIndex] + ((begin - beginx) * vs);

                for (int line = begin; line < finish; line++)
                {
                    p += ps;
                    c += cs;
                    v += vs;

                    // Rounding to nearest: 0.2 becomes (byte)(51.5), which is 51.
                    vertexColor[i0] = (byte) (p * 255 + 0.5);
                    vertexColor[i1] = (byte) (c * 255 + 0.5);
                    vertexColor[i2] = (byte) (v * 255 + 0.5);

                    // Column line starts at byte line * 4 of the row.
                    Buffer.BlockCopy(vertexColor, 0, bitmap[y], line * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes function based shading on bitmap.
        /// </summary>
        /// <param name="shading">Function based shading.</param>
        /// <param name="surface">Surface.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void PublishWindow(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The same function-based painter for flat surfaces, with the pixel array chosen by
            // testing the surface's run-time type.
            PdfMatrix shadingTransformMatrix = GetShadingTransform(shading, matrix);

            if (shadingTransformMatrix == null)
            {
                return;
            }

            // Domain gets the same default and the same length rule as in the strip overloads.
            var shadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (shadingBoundCosArray.Length < 4)
            {
                return;
            }

            double minx = shadingBoundCosArray.GetElementAsNumber(0);
            double maxx = shadingBoundCosArray.GetElementAsNumber(1);
            double miny = shadingBoundCosArray.GetElementAsNumber(2);
            double maxy = shadingBoundCosArray.GetElementAsNumber(3);

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            double[] shadingPoint = new double[2];
            double[] shadingColor;
            byte[] bitmapColor = new byte[4];
            bitmapColor[3] = (byte) opacity;

            // An int surface stores one packed int per pixel in a single array indexed y * width +
            // x.
            var intBitmapRenderer = surface as PdfIntRenderingSurface;

            if (intBitmapRenderer != null)
            {
                var bitmap = intBitmapRenderer.Bitmap;

                for (int y = 0; y < bitmapHeight; y++)
                {
                    for (int x = 0; x < bitmapWidth; x++)
                    {
                        double percentx = x;
                        double percenty = y;

                        shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                        if (percentx < minx || percentx > maxx || percenty < miny || percenty > maxy)
                        {
                            continue;
                        }

                        shadingPoint[0] = percentx;
                        shadingPoint[1] = percenty;

                        shadingColor = shading.CalculateColor(shadingPoint);

                        shading.ColorSpace.ConvertToRgb(shadingColor, 0, bitmapColor, 0, colorSkew);

                        // Row-major index: on a surface 100 pixels wide, pixel (5, 2) is element
                        // 205.
                        bitmap[y * bitmapWidth + x] = (opacity << 24) + (bitmapColor[0] << 16) + (bitmapColor[1] << 8) + bitmapColor[2];
                    }
                }

                // Returns so the byte branch is not tried once the int surface has been painted.
                return;
            }

            // A surface of any other type falls through both tests and nothing is painted.
            var byteBitmapRenderer = surface as PdfByteRenderingSurface;

            if (byteBitmapRenderer != null)
            {
                var bitmap = byteBitmapRenderer.Bitmap;

                for (int y = 0; y < bitmapHeight; y++)
                {
                    for (int x = 0; x < bitmapWidth; x++)
                    {
                        double percentx = x;
                        double percenty = y;

                        shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                        if (percentx < minx || percentx > maxx || percenty < miny || percenty > maxy)
                        {
                            continue;
                        }

                        shadingPoint[0] = percentx;
                        shadingPoint[1] = percenty;

                        shadingColor = shading.CalculateColor(shadingPoint);

                        shading.ColorSpace.ConvertToRgb(shadingColor, 0, bitmapColor, 0, colorSkew);

                        // Byte surfaces hold four bytes per pixel in one array, so on a surface
                        // 100 pixels wide, pixel (5, 2) starts at byte 820.
                        Buffer.BlockCopy(bitmapColor, 0, bitmap, (y * bitmapWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes linear axial shading on bitmap.
        /// </summary>
        /// <param name="shading">Linear axial shading.</param>
        /// <param name="surface">Surface.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        /// <remarks>
        /// Linear axial shading is copied directly to bitmap.
        /// For each bitmap pixel, corresponding color is calculated and copied to bitmap.
        /// Alpha component is constant for whole shading.
        /// <para>https://www.adobe.com/devnet/pdf/pdf_reference_archive.html, part 8.11.3.3 "Axial Shadings".</para>
        /// </remarks>
        internal static void JoinAction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The axial painter for flat surfaces; the byte order of the table is chosen from the
            // surface type before the table is built.
            var axialShadingCosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (axialShadingCosArray == null || axialShadingCosArray.Length < 4)
            {
                return;
            }

            double x0 = axialShadingCosArray.GetElementAsNumber(0);
            double y0 = axialShadingCosArray.GetElementAsNumber(1);
            double x1 = axialShadingCosArray.GetElementAsNumber(2);
            double y1 = axialShadingCosArray.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            var axialShadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            // The same Domain rule as in the strip overloads, written as a single condition.
            if (axialShadingBoundCosArray != null && axialShadingBoundCosArray.Length > 1)
            {
                t0 = axialShadingBoundCosArray.GetElementAsNumber(0);
                t1 = axialShadingBoundCosArray.GetElementAsNumber(1);
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double denominator = dx * dx + dy * dy;

            PdfMatrix shadingTransformMatrix = new PdfMatrix(matrix);
            shadingTransformMatrix.Invert();

            // Typed as Array so that one BlockCopy call serves both int[] and byte[] pixel arrays.
            Array bitmap = null;

            int i0 = 0;
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            var intBitmapRenderer = surface as PdfIntRenderingSurface;

            // Int surface: blue, green, red, alpha byte order in each entry, as in the int-row
            // overload.
            if (intBitmapRenderer != null)
            {
                bitmap = intBitmapRenderer.Bitmap;

                i3 = 3;
                i2 = 2;
                i1 = 1;
                i0 = 0;
            }
            else
            {
                var byteBitmapRenderer = surface as PdfByteRenderingSurface;

                // Byte surface: red, green, blue, alpha byte order in each entry.
                if (byteBitmapRenderer != null)
                {
                    i0 = 2;
                    i1 = 1;
                    i2 = 0;
                    i3 = 3;

                    bitmap = byteBitmapRenderer.Bitmap;
                }
            }

            // When the surface is of neither type, bitmap stays null and nothing is drawn.
            if (bitmap == null)
            {
                return;
            }

            double[] shadingFunctionParameters = new double[1];
            double[] shadingColor;
            byte[] shadingColorParameters = new byte[4 * 256];
            byte[] shadingResolvedColor = new byte[3];

            for (int i = 0; i < lastNode; i++)
            {
                shadingFunctionParameters[0] = i * (t1 - t0) / 256 + t0;

                shadingColor = shading.CalculateColor(shadingFunctionParameters);

                shading.ColorSpace.ConvertToRgb(shadingColor, 0, shadingResolvedColor, 0, colorSkew);

                shadingColorParameters[4 * i + i3] = (byte) opacity;
                shadingColorParameters[4 * i + i2] = shadingResolvedColor[0];
                shadingColorParameters[4 * i + i1] = shadingResolvedColor[1];
                shadingColorParameters[4 * i + i0] = shadingResolvedColor[2];
            }

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // The same projection as in the strip overloads; the parameter is 0 at the
                    // start point and 1 at the end point.
                    double parametricFuction = ((percentx - x0) * dx + (percenty - y0) * dy) / denominator;

                    int index = (int) (parametricFuction * 255);

                    if (index < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // The byte offset (y * width + x) * 4 works for both array types, because
                    // BlockCopy counts bytes and both layouts use four bytes per pixel.
                    Buffer.BlockCopy(shadingColorParameters, index * 4, bitmap, (y * bitmapWidth + x) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes radial shading on bitmap.
        /// </summary>
        /// <param name="shading">Radial shading.</param>
        /// <param name="surface">Surface.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        /// <remarks>
        /// Radial shading is copied directly to bitmap.
        /// For each bitmap pixel, corresponding color is calculated and copied to bitmap.
        /// Alpha component is constant for whole shading.
        /// <para>https://www.adobe.com/devnet/pdf/pdf_reference_archive.html, part 8.11.4.3 "Radial Shading".</para>
        /// </remarks>
        internal static void OpenMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The radial painter for flat surfaces; root selection and Extend handling match the
            // strip overloads.
            var radialShadingCosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (radialShadingCosArray == null || radialShadingCosArray.Length < 6)
            {
                return;
            }

            double x0 = radialShadingCosArray.GetElementAsNumber(0);
            double y0 = radialShadingCosArray.GetElementAsNumber(1);
            double r0 = radialShadingCosArray.GetElementAsNumber(2);

            double x1 = radialShadingCosArray.GetElementAsNumber(3);
            double y1 = radialShadingCosArray.GetElementAsNumber(4);
            double r1 = radialShadingCosArray.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            var radialShadingBoundCosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (radialShadingBoundCosArray != null && radialShadingBoundCosArray.Length > 1)
            {
                t0 = radialShadingBoundCosArray.GetElementAsNumber(0);
                t1 = radialShadingBoundCosArray.GetElementAsNumber(1);
            }

            double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            PdfMatrix shadingTransformMatrix = new PdfMatrix(matrix);
            shadingTransformMatrix.Invert();

            bool shouldInvertT = false;

            // The same contained-circle test as in the strip overloads.
            if (r0 > r1)
            {
                int distance = (int) Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < (r0 - r1))
                {
                    shouldInvertT = true;
                }
            }

            // Byte order is set per surface type: for int surfaces the first colour byte goes to
            // position 2, red in 0xAARRGGBB, and for byte surfaces to position 0.
            Array bitmap = null;

            int i2 = 0;
            int i1 = 0;
            int i0 = 0;
            int i3 = 0;

            var intBitmapRenderer = surface as PdfIntRenderingSurface;

            if (intBitmapRenderer != null)
            {
                bitmap = intBitmapRenderer.Bitmap;

                i3 = 3;
                i2 = 0;
                i1 = 1;
                i0 = 2;
            }
            else
            {
                var byteBitmapRenderer = surface as PdfByteRenderingSurface;

                if (byteBitmapRenderer != null)
                {
                    i0 = 0;
                    i1 = 1;
                    i2 = 2;
                    i3 = 3;

                    bitmap = byteBitmapRenderer.Bitmap;
                }
            }

            // No surface type matched, so there is nothing to paint.
            if (bitmap == null)
            {
                return;
            }

            double[] shadingFunctionParameters = new double[1];
            double[] shadingColor;
            byte[] shadingColorParameters = new byte[4 * 256];
            byte[] shadingResolvedColor = new byte[3];

            for (int i = 0; i < lastNode; i++)
            {
                shadingFunctionParameters[0] = i * (t1 - t0) / 256 + t0;

                shadingColor = shading.CalculateColor(shadingFunctionParameters);

                shading.ColorSpace.ConvertToRgb(shadingColor, 0, shadingResolvedColor, 0, colorSkew);

                shadingColorParameters[4 * i + i3] = (byte) opacity;
                shadingColorParameters[4 * i + i0] = shadingResolvedColor[0];
                shadingColorParameters[4 * i + i1] = shadingResolvedColor[1];
                shadingColorParameters[4 * i + i2] = shadingResolvedColor[2];
            }

            for (int y = 0; y < bitmapHeight; y++)
            {
                for (int x = 0; x < bitmapWidth; x++)
                {
                    double percentx = x;
                    double percenty = y;

                    shadingTransformMatrix.TransformPoint(ref percentx, ref percenty);

                    // The same quadratic coefficients as in the strip overloads.
                    double b = -2 * ((percentx - x0) * (x1 - x0) + (percenty - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (percentx - x0) * (percentx - x0) + (percenty - y0) * (percenty - y0) - r0 * r0;

                    double parametricFuction;

                    if (a == 0)
                    {
                        parametricFuction = -c / b;
                    }
                    else
                    {
                        double delta = b * b - 4 * a * c;

                        if (delta < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(delta);

                        double root1, root2;

                        if (a > 0.0)
                        {
                            root1 = (-b - root) / (2 * a);
                            root2 = (-b + root) / (2 * a);
                        }
                        else
                        {
                            root2 = (-b - root) / (2 * a);
                            root1 = (-b + root) / (2 * a);
                        }

                        // Root choice: in the contained case the smaller root is preferred,
                        // otherwise the larger, in both cases subject to the Extend flags.
                        if (shouldInvertT)
                        {
                            if (root1 >= 0 || shading.Extend[0])
                            {
                                parametricFuction = root1;
                            }
                            else
                            {
                                parametricFuction = root2;
                            }
                        }
                        else
                        {
                            if (root2 <= 1 || shading.Extend[1])
                            {
                                parametricFuction = root2;
                            }
                            else
                            {
                                parametricFuction = root1;
                            }
                        }

                        if (r0 + parametricFuction * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int) (parametricFuction * 255);

                    if (index < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // The same byte-offset copy as in the flat axial painter.
                    Buffer.BlockCopy(shadingColorParameters, index * 4, bitmap, (y * bitmapWidth + x) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Publishes free form mesh shading on bitmap.
        /// </summary>
        /// <param name="shading">Mesh shading.</param>
        /// <param name="surface">Surface.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void ResolveDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The free-form mesh reader for flat surfaces; it differs only in calling the flat
            // FillTriangle.
            ClientContext shadingMeshClient = new ClientContext();

            if (shadingMeshClient.FreeTreeNode(shading) == false)
            {
                return;
            }

            VectorService[] triangle = {new VectorService(), new VectorService(), new VectorService()};

            while (shadingMeshClient.LoadStream == false)
            {
                VectorService vertex = new VectorService();

                // The returned flag decides how the triangle slots are rebuilt, as in the strip
                // overloads.
                int check = shadingMeshClient.CleanNetwork(vertex, matrix, colorSkew);

                if (check == 0)
                {
                    triangle[0] = vertex;

                    for (int equal = 1; equal < 3; equal++)
                    {
                        int x = shadingMeshClient.CleanNetwork(triangle[equal], matrix, colorSkew);
                    }
                }
                else
                {
                    if (check == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Painting happens once per pass, after the triangle slots have been updated.
                FillTriangle(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Publishes lattice form mesh shading on bitmap.
        /// </summary>
        /// <param name="shading">Mesh shading.</param>
        /// <param name="surface">Surface.</param>
        /// <param name="matrix">Context matrix</param>
        /// <param name="opacity">Shading opacity.</param>
        /// <param name="colorSkew">Color conversion skew</param>
        internal static void SelectImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorSkew)
        {
            // The lattice painter for flat surfaces, with the same row pairing and cell split as
            // the strip overloads.
            var vertPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertPerRow < 2 || vertPerRow > int.MaxValue / 2)
            {
                return;
            }

            ClientContext shadingMeshClient = new ClientContext();

            if (shadingMeshClient.FreeTreeNode(shading) == false)
            {
                return;
            }

            // The first row is read now; the second half is a slot area reused on every pass.
            var vertices = ReadLatticeVertices(shadingMeshClient, vertPerRow * 2, matrix, colorSkew);

            if (vertices == null)
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int currentIndex = current * vertPerRow;
                int nextIndex = (1 - current) * vertPerRow;

                // Reads a whole row into the half that does not hold the current row; a failed
                // read, including at the end of the data, ends painting.
                if (shadingMeshClient.RegisterDisk(vertices, nextIndex, vertPerRow, matrix, colorSkew) == false)
                {
                    return;
                }

                VectorService[] triangle = new VectorService[3];

                for (int i = 1; i < vertPerRow; i++)
                {
                    triangle[0] = vertices[currentIndex + i];
                    triangle[1] = vertices[nextIndex + i - 1];
                    triangle[2] = vertices[currentIndex + i - 1];

                    FillTriangle(surface, opacity, triangle);

                    triangle[2] = vertices[nextIndex + i];

                    FillTriangle(surface, opacity, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// The scan filler for flat surfaces; it picks the pixel array and byte order from the
        /// surface type, then proceeds as the strip overloads do.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int opacity, VectorService[] triangleVertices)
        {
            double miny = triangleVertices[0].nextReason;
            double maxy = triangleVertices[0].nextReason;

            for (int count = 1; count < 3; count++)
            {
                if (miny > triangleVertices[count].nextReason)
                {
                    miny = triangleVertices[count].nextReason;
                }
                if (maxy < triangleVertices[count].nextReason)
                {
                    maxy = triangleVertices[count].nextReason;
                }
            }

            if (miny == maxy)
            {
                return;
            }

            int y1 = (int) Math.Floor(miny);
            int y2 = (int) Math.Ceiling(maxy);

            if (y1 < 0)
            {
                y1 = 0;
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            byte[] vertexColor = new byte[4];

            double[] x = new double[3];
            double[] px = new double[3];
            double[] cr = new double[3];
            double[] pc = new double[3];

            // Typing the array as Array lets one BlockCopy call write both int and byte pixel
            // arrays.
            Array bitmap = null;

            int i0 = 0;
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            var intBitmapRenderer = surface as PdfIntRenderingSurface;

            // Int surface: the first component goes to byte 2 and the third to byte 0, which gives
            // 0xAARRGGBB.
            if (intBitmapRenderer != null)
            {
                bitmap = intBitmapRenderer.Bitmap;

                i3 = 3;
                i2 = 0;
                i1 = 1;
                i0 = 2;
            }
            else
            {
                var byteBitmapRenderer = surface as PdfByteRenderingSurface;

                // Byte surface: the components go to bytes 0 to 2 and alpha to byte 3.
                if (byteBitmapRenderer != null)
                {
                    i0 = 0;
                    i1 = 1;
                    i2 = 2;
                    i3 = 3;

                    bitmap = byteBitmapRenderer.Bitmap;
                }
            }

            // Alpha is set only now because i3 is assigned in the branches above; set earlier, it
            // would land at position 0.
            vertexColor[i3] = (byte) opacity;

            if (y2 >= bitmapHeight)
            {
                y2 = bitmapHeight - 1;
            }

            for (int y = y1; y <= y2; y++)
            {
                int intersections = 0;

                for (int count = 0; count < 3; count++)
                {
                    var vertice0 = triangleVertices[count];
                    var vertice1 = triangleVertices[(count + 1) % 3];

                    // lastNode and nextReason serve as the edge's x and y, as in the strip
                    // overloads.
                    bool vertexIntersects = IntersectEdge(y, vertice0.lastNode, vertice0.nextReason, vertice1.lastNode, vertice1.nextReason, ref x[intersections]);

                    if (vertexIntersects)
                    {
                        px[intersections] = vertice0.captionPosition + ((vertice1.captionPosition - vertice0.captionPosition) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));
                        cr[intersections] = vertice0.lineInstance + ((vertice1.lineInstance - vertice0.lineInstance) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));
                        pc[intersections] = vertice0.variableCollection + ((vertice1.variableCollection - vertice0.variableCollection) * (y - vertice0.nextReason) / (vertice1.nextReason - vertice0.nextReason));

                        intersections++;
                    }
                }

                if (intersections != 2)
                {
                    continue;
                }

                int beginx, endx;
                int beginIndex, finishIndex;

                if (x[0] < x[1])
                {
                    beginx = (int) Math.Floor(x[0]);
                    endx = (int) Math.Ceiling(x[1]);

                    beginIndex = 0;
                    finishIndex = 1;
                }
                else
                {
                    beginx = (int) Math.Floor(x[1]);
                    endx = (int) Math.Ceiling(x[0]);

                    beginIndex = 1;
                    finishIndex = 0;
                }

                int begin = beginx;
                int finish = endx;

                if (begin < 0)
                {
                    begin = 0;
                }

                if (finish > bitmapWidth)
                {
                    finish = bitmapWidth;
                }

                // The step sizes come from the unclipped span, so clipping at either side leaves
                // the colour ramp unchanged.
                double ps = (px[finishIndex] - px[beginIndex]) / (endx - beginx);
                double cs = (cr[finishIndex] - cr[beginIndex]) / (endx - beginx);
                double vs = (pc[finishIndex] - pc[beginIndex]) / (endx - beginx);

                double p = px[beginIndex] + ((begin - beginx) * ps);
                double c = cr[beginIndex] + ((begin - beginx) * cs);
                double v = pc[beginIndex] + ((begin - beginx) * vs);

                for (int line = begin; line < finish; line++)
                {
                    p += ps;
                    c += cs;
                    v += vs;

                    vertexColor[i0] = (byte) (p * 255 + 0.5);
                    vertexColor[i1] = (byte) (c * 255 + 0.5);
                    vertexColor[i2] = (byte) (v * 255 + 0.5);

                    // Row-major byte offset: pixel (line, y) starts at (y * width + line) * 4 in
                    // either array type.
                    Buffer.BlockCopy(vertexColor, 0, bitmap, (y * bitmapWidth + line) * 4, 4);
                }
            }
        }
    }
}
