/*
 * Rasterizes smooth shadings into 32-bit pixel buffers. Function, axial and radial shadings map
 * each device pixel back into shading space, and mesh shadings scan-convert triangles. Each
 * shading kind has three overloads: one for strip surfaces with int rows, one for strip surfaces
 * with byte rows, and one for a flat surface that is checked at run time for its int or byte form.
 * Axial and radial shadings sample the shading once into a 256-entry color table, so each pixel
 * only needs an index computation. Mesh shadings read vertices through MeshShadingReader and pass
 * each triangle to FillTriangle, which uses IntersectEdge on every scanline. Int pixels are packed
 * alpha, red, green, blue from high byte to low; byte pixels are stored red, green, blue, alpha.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Keeps no fields. Every call allocates its own working buffers, and threadId is only passed
    /// through to ConvertToRgb.
    /// </summary>
    internal class ShadingRasterizer
    {
        #region Public Methods

        /// <summary>
        /// Paints the pixels of an int strip surface whose back-mapped position falls inside the
        /// shading Domain. Pixels outside Domain keep whatever they held before. Every pixel costs
        /// one CalculateColor and one ConvertToRgb call, with no table.
        /// </summary>
        internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            // Pixel positions are taken back through both the device matrix and the shading's own
            // Matrix entry. This puts the values tested against Domain and passed to
            // CalculateColor in shading space.
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            // Domain is read as [xmin xmax ymin ymax]. When the entry is absent or is not an
            // array, the unit square 0 1 0 1 is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // Four numbers are needed to form both ranges, so a shorter Domain array draws
            // nothing.
            if (domain.Length < 4)
            {
                return;
            }

            double domainXMin = domain.GetElementAsNumber(0);
            double domainXMax = domain.GetElementAsNumber(1);
            double domainYMin = domain.GetElementAsNumber(2);
            double domainYMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            // point and rgba are allocated once and overwritten for every pixel, which avoids
            // per-pixel allocations inside the double loop.
            double[] point = new double[2];
            double[] color;
            // Only the first three bytes of rgba are read back when packing; alpha is taken from
            // the parameter instead.
            byte[] rgba = {0, 0, 0, (byte)alpha};
            int[][] bmap = surface.Bitmap;

            for (int yPixel = 0; yPixel < height; yPixel++)
            {
                for (int xPixel = 0; xPixel < width; xPixel++)
                {
                    // The pixel's integer corner, not its centre, is what gets mapped. For
                    // example, pixel (10, 4) is transformed as the point (10.0, 4.0).
                    double x = xPixel;
                    double y = yPixel;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // The test is inclusive, so a point exactly on a Domain edge is still shaded.
                    if (x < domainXMin || x > domainXMax || y < domainYMin || y > domainYMax)
                        continue;

                    point[0] = x;
                    point[1] = y;

                    // CalculateColor receives the two shading-space coordinates. ConvertToRgb then
                    // turns its components into RGB bytes at rgba[0], rgba[1] and rgba[2].
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, threadId);
                    // Packs alpha into bits 24-31, red into 16-23, green into 8-15 and blue into
                    // 0-7. For example, alpha 255 with RGB (255, 128, 0) becomes 0xFFFF8000.
                    bmap[yPixel][xPixel] = ((alpha) << 24) | ((rgba[0]) << 16) | ((rgba[1]) << 8) | (rgba[2]);
                }
            }
        }

        /// <summary>
        /// Byte-strip form of the function shading. The back-mapping and Domain test are the same,
        /// but each pixel is four consecutive bytes in its row array.
        /// </summary>
        internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double domainXMin = domain.GetElementAsNumber(0);
            double domainXMax = domain.GetElementAsNumber(1);
            double domainYMin = domain.GetElementAsNumber(2);
            double domainYMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            // rgba keeps alpha in its last byte for the whole scan. This lets the four bytes be
            // copied as one finished pixel.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Each row of the byte strip holds width * 4 bytes.
            byte[][] bmap = surface.Bitmap;

            for (int yPixel = 0; yPixel < height; yPixel++)
            {
                for (int xPixel = 0; xPixel < width; xPixel++)
                {
                    double x = xPixel;
                    double y = yPixel;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    if (x < domainXMin || x > domainXMax || y < domainYMin || y > domainYMax)
                        continue;

                    point[0] = x;
                    point[1] = y;

                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, threadId);

                    // Copies red, green, blue, alpha in that order. The destination offset is
                    // xPixel * 4 because each pixel takes four bytes of the row.
                    Buffer.BlockCopy(rgba, 0, bmap[yPixel], xPixel * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on an int strip. Each pixel is projected onto the axis from (x0, y0) to
        /// (x1, y1), and the projection selects a precomputed table color.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            // Coords must supply x0 y0 x1 y1. A missing or shorter array draws nothing.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // t0 and t1 bound the parameter fed to the shading function. They stay 0 and 1 unless
            // Domain is an array of at least two numbers.
            double t0 = 0.0, t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width;
            int height = surface.Height;
            double xDif = x1 - x0;
            double yDif = y1 - y0;
            // baseSq is the squared axis length. Dividing the dot product by it makes the start
            // point project to 0 and the end point to 1.
            double baseSq = xDif * xDif + yDif * yDif;

            // Only matrix is inverted here, so Coords are compared with pixel positions mapped
            // back through matrix alone. Invert is applied to a new PdfMatrix built from matrix.
            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();
            int[][] bm = surface.Bitmap;
            // These indexes lay out each table entry in memory as blue, green, red, alpha. Copied
            // byte by byte into an int on a little-endian machine, this gives the same
            // alpha-red-green-blue packing as the function shading.
            int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;

            double[] input = new double[1];
            double[] color;
            // colorTable holds ColorTableSize entries of four bytes each, so a single block copy
            // writes a whole pixel.
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] colorData = new byte[3];

            for (int i = 0; i < ColorTableSize; i++)
            {
                // Entry i samples the shading at t0 + (t1 - t0) * i / 256. With the default 0..1
                // range, entry 0 is t = 0 and entry 255 is t = 255/256, about 0.996.
                input[0] = (t1 - t0) * i / ColorTableSize + t0;
                color = shading.CalculateColor(input);
                // colorData has room only for the three RGB bytes; the table's alpha byte comes
                // from the caller's alpha.
                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, threadId);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = colorData[0];
                colorTable[4 * i + greenIndex] = colorData[1];
                colorTable[4 * i + blueIndex] = colorData[2];
            }
            for (int yPixel = 0; yPixel < height; yPixel++)
            {
                for (int xPixel = 0; xPixel < width; xPixel++)
                {
                    double x = xPixel;
                    double y = yPixel;
                    invertedGpMatrix.TransformPoint(ref x, ref y);
                    // The projection onto the axis is scaled to 0..255 and truncated. For example,
                    // with axis (0,0)-(100,0) and a pixel mapped to (50, 20): (50*100 + 20*0) /
                    // 10000 = 0.5, times 255 = 127.5, which becomes 127. The perpendicular offset
                    // of 20 has no effect.
                    int iColor = (int)(((x - x0) * xDif + (y - y0) * yDif) / baseSq * (ColorTableSize - 1));
                    // A negative index means the point lies before the start of the axis. It is
                    // painted with the first entry only when Extend[0] is set. The cast truncates
                    // toward zero, so projections between -1/255 and 0 give index 0 and never
                    // reach this branch.
                    if (iColor < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        iColor = 0;
                    }
                    else if (iColor >= ColorTableSize)
                    {
                        // An index of 256 or more means a projection of at least 256/255 of the
                        // axis length. Extend[1] clamps it to the last entry; without it the pixel
                        // is left unchanged.
                        if (!shading.Extend[1]) continue;
                        iColor = ColorTableSize - 1;
                    }
                    // Buffer.BlockCopy counts both offsets in bytes, so xPixel * 4 is the byte
                    // position of the pixel's int within the row.
                    Buffer.BlockCopy(colorTable, iColor * 4, bm[yPixel], xPixel * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-strip form of the axial shading. Projection, extension rules and table sampling are
        /// the same as for int rows; only the byte layout of the table differs.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int threadId)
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

            double t0 = 0.0, t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width;
            int height = surface.Height;
            double xDif = x1 - x0;
            double yDif = y1 - y0;
            double baseSq = xDif * xDif + yDif * yDif;

            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();
            // Byte surfaces store red, green, blue, alpha in ascending byte order, so table
            // entries are built in exactly that order and copied unchanged.
            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
            byte[][] bm = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] colorData = new byte[3];

            for (int i = 0; i < ColorTableSize; i++)
            {
                // The same sampling rule as the int form: with Domain 0..1, entry 128 holds the
                // color at t = 0.5.
                input[0] = (t1 - t0) * i / ColorTableSize + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, threadId);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = colorData[0];
                colorTable[4 * i + greenIndex] = colorData[1];
                colorTable[4 * i + blueIndex] = colorData[2];
            }
            for (int yPixel = 0; yPixel < height; yPixel++)
            {
                for (int xPixel = 0; xPixel < width; xPixel++)
                {
                    double x = xPixel;
                    double y = yPixel;
                    invertedGpMatrix.TransformPoint(ref x, ref y);
                    // The projection scale makes an exact endpoint land on entry 255. For example,
                    // a pixel mapped onto (x1, y1) gives 1.0 * 255 = 255.
                    int iColor = (int)(((x - x0) * xDif + (y - y0) * yDif) / baseSq * (ColorTableSize - 1));
                    if (iColor < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        iColor = 0;
                    }
                    else if (iColor >= ColorTableSize)
                    {
                        if (!shading.Extend[1]) continue;
                        iColor = ColorTableSize - 1;
                    }
                    // The four table bytes land at byte offset xPixel * 4 in the row, keeping the
                    // red-first order.
                    Buffer.BlockCopy(colorTable, iColor * 4, bm[yPixel], xPixel * 4, 4);
                }
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Number of samples in the axial and radial color tables. Pixel index computations scale
        /// by ColorTableSize - 1, so 255 is the largest in-range index.
        /// </summary>
        internal const int ColorTableSize = 256;

        /// <summary>
        /// Builds the transform from device pixels back to shading space by combining the inverse
        /// of matrix with the inverse of the shading's Matrix entry. When there is no Matrix entry,
        /// a default-constructed PdfMatrix stands in for it.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            //Takes into account 'Matrix' field of current Shading object.     
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // The six Matrix numbers are passed in array order to the six-argument PdfMatrix
                // constructor.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                                       matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Both inverses are computed on new PdfMatrix objects built from their sources before
            // being merged.
            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();
            PdfMatrix invertedMatrix = new PdfMatrix(shadingMatrix);
            invertedMatrix.Invert();
            // Multiply merges the shading-matrix inverse into invertedGpMatrix. That single matrix
            // is then applied once per pixel by the function shading loops.
            invertedGpMatrix.Multiply(invertedMatrix, true);

            return invertedGpMatrix;
        }
        /// <summary>
        /// Reads VerticesPerRow for lattice meshes and accepts only values from 2 up to
        /// int.MaxValue / 2. The upper bound keeps vertsPerRow * 2, the size of the two-row vertex
        /// buffer, inside int range.
        /// </summary>
        private static bool TryGetVerticesPerRow(GraphicShading shading, out int vertsPerRow)
        {
            vertsPerRow = 0;
            double value = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // NaN fails every ordinary comparison, so it is tested explicitly. A returned fallback
            // of 0 fails the lower bound, because a row needs at least two vertices to form a
            // cell.
            if (double.IsNaN(value) || value < 2 || value > int.MaxValue / 2)
            {
                return false;
            }
            // A fractional count is truncated by the cast. For example, 3.7 becomes 3.
            vertsPerRow = (int)value;
            return true;
        }
        /// <summary>
        /// Finds where scanline row crosses the edge from (x0, y0) to (x1, y1) and writes that x
        /// into the ref argument. Rows are matched against the half-open range from the lower y up
        /// to but excluding the upper y. For the triangle (0,0), (10,10), (0,20) at row 10, the
        /// first edge is skipped, while the second (x = 10) and the third (x = 0) report crossings,
        /// giving exactly two.
        /// </summary>
        private static bool IntersectEdge(int row, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge never reports a crossing; the two edges meeting it bound the span
            // instead.
            if (y0 == y1) return false;
            if (y0 < y1)
            {
                if (row < y0 || row >= y1) return false;
            }
            else
            {
                if (row < y1 || row >= y0) return false;
            }
            // Linear interpolation along the edge. For example, edge (0,0)-(10,20) at row 5 gives
            // x = 0 + 10 * 5 / 20 = 2.5.
            x = x0 + (x1 - x0) * (row - y0) / (y1 - y0);
            return true;
        }

        #endregion

        /// <summary>
        /// Flat-surface form of the function shading. The surface is checked for its int or byte
        /// form, and pixels are addressed as yPixel * width + xPixel in one array. A surface of
        /// neither type gets nothing drawn, although the inverse matrix and Domain are still read
        /// first.
        /// </summary>
        internal static void RenderFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int threadId) 
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null) 
            {
                return;
            }

            // Absent Domain falls back to the unit square, as in the strip forms.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) 
            {
                return;
            }

            double domainXMin = domain.GetElementAsNumber(0);
            double domainXMax = domain.GetElementAsNumber(1);
            double domainYMin = domain.GetElementAsNumber(2);
            double domainYMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] rgba = { 0, 0, 0, (byte)alpha };

            // The int form is tried first; the byte form is only checked when the surface is not
            // an int surface.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // A flat int bitmap holds one int per pixel, with rows stored one after another.
                int[] bmap = intSurface.Bitmap;
                for (int yPixel = 0; yPixel < height; yPixel++)
                {
                    for (int xPixel = 0; xPixel < width; xPixel++)
                    {
                        double x = xPixel;
                        double y = yPixel;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        // Points outside Domain are skipped, leaving the existing pixel value in
                        // place.
                        if (x < domainXMin || x > domainXMax || y < domainYMin || y > domainYMax)
                            continue;

                        point[0] = x;
                        point[1] = y;

                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, threadId);
                        // Row-major index. For example, pixel (x 3, y 2) on a 100-wide surface is
                        // element 203, and it receives the same alpha-red-green-blue packing as
                        // the strip form.
                        bmap[yPixel * width + xPixel] = ((alpha) << 24) | ((rgba[0]) << 16) | ((rgba[1]) << 8) | (rgba[2]);
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    // A flat byte bitmap holds four bytes per pixel, rows one after another.
                    byte[] bmap = byteSurface.Bitmap;
                    for (int yPixel = 0; yPixel < height; yPixel++)
                    {
                        for (int xPixel = 0; xPixel < width; xPixel++)
                        {
                            double x = xPixel;
                            double y = yPixel;
                            inverseMatrix.TransformPoint(ref x, ref y);

                            if (x < domainXMin || x > domainXMax || y < domainYMin || y > domainYMax)
                                continue;

                            point[0] = x;
                            point[1] = y;

                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, threadId);

                            // The byte offset is four times the pixel index. For example, pixel
                            // index 203 starts at byte 812.
                            Buffer.BlockCopy(rgba, 0, bmap, (yPixel * width + xPixel) * 4, 4);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flat-surface form of the axial shading. The table layout is chosen from the surface type
        /// before the table is built. bm is typed as Array so that one BlockCopy call serves both
        /// the int and the byte buffer.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int threadId)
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

            double t0 = 0.0, t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width;
            int height = surface.Height;
            double xDif = x1 - x0;
            double yDif = y1 - y0;
            // A zero baseSq occurs when both Coords points coincide; the projection below divides
            // by it.
            double baseSq = xDif * xDif + yDif * yDif;

            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();
            Array bm = null;
            // The indexes only take meaningful values once a supported surface is found; otherwise
            // bm stays null and they are never used.
            int alphaIndex = 0, redIndex = 0, greenIndex = 0, blueIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bm = intSurface.Bitmap;
                // Int layout puts blue at byte 0 and alpha at byte 3, matching the strip int form.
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
                    // Byte layout puts red first and alpha last, matching the strip byte form.
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bm = byteSurface.Bitmap;
                }
            }
            // The table is only built, and CalculateColor only called, when the surface is one of
            // the two supported kinds.
            if (bm != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[ColorTableSize * 4];
                byte[] colorData = new byte[3];

                for (int i = 0; i < ColorTableSize; i++)
                {
                    // The same sampling rule as the strip forms: entry i covers t0 + (t1 - t0) * i
                    // / 256.
                    input[0] = (t1 - t0) * i / ColorTableSize + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, threadId);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = colorData[0];
                    colorTable[4 * i + greenIndex] = colorData[1];
                    colorTable[4 * i + blueIndex] = colorData[2];
                }
                for (int yPixel = 0; yPixel < height; yPixel++)
                {
                    for (int xPixel = 0; xPixel < width; xPixel++)
                    {
                        double x = xPixel;
                        double y = yPixel;
                        invertedGpMatrix.TransformPoint(ref x, ref y);
                        // The same scaled projection onto the axis as the strip forms, giving 0 at
                        // the start point and 255 at the end point.
                        int iColor = (int)(((x - x0) * xDif + (y - y0) * yDif) / baseSq * (ColorTableSize - 1));
                        if (iColor < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            iColor = 0;
                        }
                        else if (iColor >= ColorTableSize)
                        {
                            if (!shading.Extend[1]) continue;
                            iColor = ColorTableSize - 1;
                        }
                        // Buffer.BlockCopy treats the destination as raw bytes, so (yPixel * width
                        // + xPixel) * 4 addresses the right pixel in either an int or a byte
                        // bitmap.
                        Buffer.BlockCopy(colorTable, iColor * 4, bm, (yPixel * width + xPixel) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading on an int strip. For each pixel it solves for the parameter t of the
        /// circle, with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0), that passes through the
        /// pixel. t then picks a table color.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply x0 y0 r0 x1 y1 r1. A shorter or missing array draws nothing.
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

            double t0 = 0.0, t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            // Expanding |p - c(t)|² = r(t)² gives quadA t² + quadB t + quadC = 0. Here quadA = |c1
            // - c0|² - (r1 - r0)², which is the same for every pixel, so it is computed once.
            double quadA = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();

            // circleInCircle marks the end circle lying inside a larger start circle. The centre
            // distance is truncated to an int before comparing; for example, a distance of 2.9 is
            // compared as 2.
            bool circleInCircle = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    circleInCircle = true;
                }
            }
            // Same int-pixel table layout as the axial shading: blue, green, red, alpha in memory.
            int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
            int[][] bm = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] colorData = new byte[3];

            // The radial table is sampled exactly as the axial one, over Domain in 256 steps.
            for (int i = 0; i < ColorTableSize; i++)
            {
                input[0] = (t1 - t0) * i / ColorTableSize + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, threadId);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = colorData[0];
                colorTable[4 * i + greenIndex] = colorData[1];
                colorTable[4 * i + blueIndex] = colorData[2];
            }
            for (int yPixel = 0; yPixel < height; yPixel++)
            {
                for (int xPixel = 0; xPixel < width; xPixel++)
                {
                    double x = xPixel;
                    double y = yPixel;
                    invertedGpMatrix.TransformPoint(ref x, ref y);

                    // quadB and quadC depend on the pixel. Example with concentric circles at
                    // (0,0), r0 = 0 and r1 = 100: quadA = -10000. A pixel at distance 50 gives
                    // quadB = 0 and quadC = 2500. The discriminant is 10⁸ with square root 10⁴, so
                    // the roots are 0.5 and -0.5.
                    double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    // When quadA is zero, the equation is linear and the single root is -quadC /
                    // quadB.
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel is left unchanged.
                        if (discriminant < 0)
                            continue;
                        double sqrtDiscriminant = System.Math.Sqrt(discriminant);
                        double tLow, tHigh;
                        // Dividing by a negative quadA reverses the order of the two roots. The
                        // branches are arranged so that tHigh always holds the larger root.
                        if (quadA > 0)
                        {
                            tLow = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            tHigh = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            tLow = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }
                        // With the end circle inside the start circle, the smaller root is used
                        // whenever it is non-negative or Extend[0] is set. Otherwise the larger
                        // root is used.
                        if (circleInCircle)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root wins whenever it is at most 1 or Extend[1]
                            // is set. In the concentric example, tHigh = 0.5 is taken.
                            if (tHigh <= 1 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }
                        }
                        // A negative interpolated radius at the chosen t is not a real circle, so
                        // the pixel is skipped. In the example, the radius at 0.5 is 50.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // t is scaled straight to a table index, while the table spans Domain over its
                    // 256 entries. In the example, 0.5 * 255 = 127.5 becomes 127.
                    int iColor = (int)(t * (ColorTableSize - 1));
                    // Negative t is painted with the first entry only when Extend[0] is set.
                    // Clamping to 0 here means the next test cannot also trigger.
                    if (iColor < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        iColor = 0;
                    }
                    // Indexes of 256 or more need Extend[1] and are then clamped to the last
                    // entry.
                    if (iColor >= ColorTableSize)
                    {
                        if (!shading.Extend[1]) continue;
                        iColor = ColorTableSize - 1;
                    }
                    // The byte offset xPixel * 4 places the four-byte entry on the pixel's int.
                    Buffer.BlockCopy(colorTable, iColor * 4, bm[yPixel], xPixel * 4, 4);
                }
            }
        }
        /// <summary>
        /// Byte-strip form of the radial shading. Circle solving and root choice are the same as
        /// for int rows; only the red-first byte layout differs.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int threadId)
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

            double t0 = 0.0, t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            // Same constant coefficient as the int form: squared centre distance minus squared
            // radius difference.
            double quadA = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();

            bool circleInCircle = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    circleInCircle = true;
                }
            }
            // Red-first layout for byte rows, with alpha in the fourth byte.
            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
            byte[][] bm = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] colorData = new byte[3];

            for (int i = 0; i < ColorTableSize; i++)
            {
                input[0] = (t1 - t0) * i / ColorTableSize + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, threadId);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = colorData[0];
                colorTable[4 * i + greenIndex] = colorData[1];
                colorTable[4 * i + blueIndex] = colorData[2];
            }
            for (int yPixel = 0; yPixel < height; yPixel++)
            {
                for (int xPixel = 0; xPixel < width; xPixel++)
                {
                    double x = xPixel;
                    double y = yPixel;
                    invertedGpMatrix.TransformPoint(ref x, ref y);

                    // Per-pixel linear and constant coefficients of the circle equation, as in the
                    // int form.
                    double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // Pixels with a negative discriminant lie on no circle and are left
                        // unchanged.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                            continue;
                        double sqrtDiscriminant = System.Math.Sqrt(discriminant);
                        double tLow, tHigh;
                        if (quadA > 0)
                        {
                            tLow = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            tHigh = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            tLow = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }
                        // The same root choice as the int form: for an end circle inside the start
                        // circle, prefer the smaller root; otherwise prefer the larger.
                        if (circleInCircle)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else
                        {
                            if (tHigh <= 1 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }
                        }
                        // Skips points whose chosen circle would have a negative radius.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // t of 1 maps to index 255 and t of 0 to index 0.
                    int iColor = (int)(t * (ColorTableSize - 1));
                    if (iColor < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        iColor = 0;
                    }
                    if (iColor >= ColorTableSize)
                    {
                        if (!shading.Extend[1]) continue;
                        iColor = ColorTableSize - 1;
                    }
                    // Four red-first bytes are copied to byte offset xPixel * 4 of the row.
                    Buffer.BlockCopy(colorTable, iColor * 4, bm[yPixel], xPixel * 4, 4);
                }
            }
        }
        /// <summary>
        /// Free-form triangle mesh on an int strip. Vertices are read one at a time, and each
        /// vertex's flag decides whether it starts a new triangle or extends the previous one. A
        /// triangle is filled after every vertex read at the top of the loop.
        /// </summary>
        internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            MeshShadingReader reader = new MeshShadingReader();
            // When Init fails, nothing is drawn.
            if (!reader.Init(shading))
            {
                return;
            }
            // Three placeholder vertices, so the array is fully populated even before the first
            // flag-0 vertex.
            MeshVertex[] vertices = { new MeshVertex(), new MeshVertex(), new MeshVertex() };

            while (!reader.EndOfData)
            {
                MeshVertex vertex = new MeshVertex();
                // ReadVertex fills the new vertex and returns its edge flag; it also receives
                // matrix and threadId.
                int flag = reader.ReadVertex(vertex, matrix, threadId);

                // Flag 0 starts a fresh triangle from this vertex and the next two. Those two are
                // read into the existing array objects, and their flags are not inspected.
                if (flag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ReadVertex(vertices[i], matrix, threadId);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two vertices: triangle A B C followed by D becomes B C
                    // D. Any other non-zero flag keeps the first vertex, giving A C D.
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // FillTriangle uses the vertices' X and Y directly as pixel columns and rows, and
                // their colors as 0..1 values.
                FillTriangle(surface, alpha, vertices);
            }
        }
        /// <summary>
        /// Byte-strip form of the free-form mesh. Flag handling is the same; only the FillTriangle
        /// overload differs.
        /// </summary>
        internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            MeshShadingReader reader = new MeshShadingReader();
            if (!reader.Init(shading))
            {
                return;
            }
            MeshVertex[] vertices = { new MeshVertex(), new MeshVertex(), new MeshVertex() };

            while (!reader.EndOfData)
            {
                MeshVertex vertex = new MeshVertex();
                // The flag of this vertex alone decides how the triangle is formed.
                int flag = reader.ReadVertex(vertex, matrix, threadId);

                if (flag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ReadVertex(vertices[i], matrix, threadId);
                    }
                }
                else
                {
                    // The same sharing rule: flag 1 shifts all three, any other non-zero flag
                    // keeps vertex 0.
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }
        /// <summary>
        /// Lattice mesh on an int strip. Rows of vertsPerRow vertices are read one after another,
        /// and each pair of neighbouring rows forms cells that are split into two triangles each.
        /// </summary>
        internal static void RenderLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            int vertsPerRow;
            if (!TryGetVerticesPerRow(shading, out vertsPerRow))
            {
                return;
            }
            MeshShadingReader reader = new MeshShadingReader();
            if (!reader.Init(shading))
            {
                return;
            }

            // Two rows' worth of vertices; the two halves take turns as the previous row and the
            // row being read.
            MeshVertex[] vertices = new MeshVertex[vertsPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new MeshVertex();
            }
            // Without a complete first row no cell can be formed, so nothing is drawn.
            if (!reader.ReadVertices(vertices, 0, vertsPerRow, matrix, threadId))
            {
                return;
            }

            // flip selects which half holds the previous row. For example, with 3 vertices per
            // row: the first row sits in slots 0-2, the next goes to 3-5, and the one after that
            // reuses 0-2.
            int flip = 0;
            while (true)
            {
                int row = flip * vertsPerRow;
                int oldRow = (1 - flip) * vertsPerRow;
                // The new row overwrites the older half. The loop ends at the first row that
                // cannot be read completely.
                if (!reader.ReadVertices(vertices, oldRow, vertsPerRow, matrix, threadId))
                {
                    break;
                }

                // One three-slot array is reused for every triangle. FillTriangle only reads the
                // references and stores nothing.
                MeshVertex[] triangle = new MeshVertex[3];
                for (int j = 1; j < vertsPerRow; j++)
                {
                    // The cell between columns j-1 and j is split along the diagonal from the
                    // previous row's vertex j to the new row's vertex j-1. This first triangle
                    // adds the previous row's vertex j-1.
                    triangle[0] = vertices[row + j];
                    triangle[1] = vertices[oldRow + j - 1];
                    triangle[2] = vertices[row + j - 1];
                    FillTriangle(surface, alpha, triangle);

                    // The second triangle keeps the same diagonal and adds the new row's vertex j,
                    // so the two halves cover the cell.
                    triangle[2] = vertices[oldRow + j];
                    FillTriangle(surface, alpha, triangle);
                }

                // The row just read becomes the previous row for the next pass.
                flip = 1 - flip;
            }
        }
        /// <summary>
        /// Byte-strip form of the lattice mesh, with the same row buffering and cell split.
        /// </summary>
        internal static void RenderLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int threadId)
        {
            int vertsPerRow;
            if (!TryGetVerticesPerRow(shading, out vertsPerRow))
            {
                return;
            }
            MeshShadingReader reader = new MeshShadingReader();
            if (!reader.Init(shading))
            {
                return;
            }

            // The vertex buffer has two rows, kept within int range by TryGetVerticesPerRow.
            MeshVertex[] vertices = new MeshVertex[vertsPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new MeshVertex();
            }
            if (!reader.ReadVertices(vertices, 0, vertsPerRow, matrix, threadId))
            {
                return;
            }

            int flip = 0;
            while (true)
            {
                int row = flip * vertsPerRow;
                int oldRow = (1 - flip) * vertsPerRow;
                // Reads the next row into the half not holding the previous row.
                if (!reader.ReadVertices(vertices, oldRow, vertsPerRow, matrix, threadId))
                {
                    break;
                }

                MeshVertex[] triangle = new MeshVertex[3];
                for (int j = 1; j < vertsPerRow; j++)
                {
                    // Each cell gives two triangles sharing the diagonal from previous-row vertex
                    // j to new-row vertex j-1.
                    triangle[0] = vertices[row + j];
                    triangle[1] = vertices[oldRow + j - 1];
                    triangle[2] = vertices[row + j - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[oldRow + j];
                    FillTriangle(surface, alpha, triangle);
                }

                flip = 1 - flip;
            }
        }
        /// <summary>
        /// Flat-surface form of the radial shading. The int or byte layout is chosen from the
        /// surface type, and pixels are addressed row-major in a single buffer.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int threadId)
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

            double t0 = 0.0, t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            // Constant quadratic coefficient shared by every pixel.
            double quadA = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invertedGpMatrix = new PdfMatrix(matrix);
            invertedGpMatrix.Invert();

            // Marks an end circle lying inside the start circle, comparing against the truncated
            // centre distance.
            bool circleInCircle = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    circleInCircle = true;
                }
            }
            // The indexes stay meaningless for an unsupported surface, since bm remains null and
            // the table is never built.
            Array bm = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bm = intSurface.Bitmap;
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
                    bm = byteSurface.Bitmap;
                }
            }
            // Nothing is sampled or drawn unless the surface is an int or byte surface.
            if (bm != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[ColorTableSize * 4];
                byte[] colorData = new byte[3];

                for (int i = 0; i < ColorTableSize; i++)
                {
                    input[0] = (t1 - t0) * i / ColorTableSize + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, threadId);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = colorData[0];
                    colorTable[4 * i + greenIndex] = colorData[1];
                    colorTable[4 * i + blueIndex] = colorData[2];
                }
                for (int yPixel = 0; yPixel < height; yPixel++)
                {
                    for (int xPixel = 0; xPixel < width; xPixel++)
                    {
                        double x = xPixel;
                        double y = yPixel;
                        invertedGpMatrix.TransformPoint(ref x, ref y);

                        // Per-pixel linear and constant terms of the circle equation.
                        double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double t;
                        // The linear case applies when centre distance and radius difference are
                        // equal in length.
                        if (quadA == 0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                                continue;
                            double sqrtDiscriminant = System.Math.Sqrt(discriminant);
                            double tLow, tHigh;
                            if (quadA > 0)
                            {
                                tLow = (-quadB - sqrtDiscriminant) / (2 * quadA);
                                tHigh = (-quadB + sqrtDiscriminant) / (2 * quadA);
                            }
                            else
                            {
                                tHigh = (-quadB - sqrtDiscriminant) / (2 * quadA);
                                tLow = (-quadB + sqrtDiscriminant) / (2 * quadA);
                            }
                            // Root choice matches the strip forms, so every surface kind renders
                            // the same geometry.
                            if (circleInCircle)
                            {
                                if (tLow >= 0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else
                            {
                                if (tHigh <= 1 || shading.Extend[1])
                                {
                                    t = tHigh;
                                }
                                else
                                {
                                    t = tLow;
                                }
                            }
                            if (r0 + t * (r1 - r0) < 0)
                                continue;
                        }

                        // t is scaled to 0..255 and then clamped or skipped according to Extend.
                        int iColor = (int)(t * (ColorTableSize - 1));
                        if (iColor < 0)
                        {
                            if (!shading.Extend[0]) continue;
                            iColor = 0;
                        }
                        if (iColor >= ColorTableSize)
                        {
                            if (!shading.Extend[1]) continue;
                            iColor = ColorTableSize - 1;
                        }
                        // The byte offset is four times the row-major pixel index, valid for both
                        // int and byte bitmaps.
                        Buffer.BlockCopy(colorTable, iColor * 4, bm, (yPixel * width + xPixel) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Flat-surface form of the free-form mesh. Vertex flags are read the same way, and
        /// triangles go to the flat FillTriangle.
        /// </summary>
        internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int threadId)
        {
            MeshShadingReader reader = new MeshShadingReader();
            if (!reader.Init(shading))
            {
                return;
            }
            MeshVertex[] vertices = { new MeshVertex(), new MeshVertex(), new MeshVertex() };

            while (!reader.EndOfData)
            {
                MeshVertex vertex = new MeshVertex();
                // The returned flag decides whether this vertex opens a new triangle or shares
                // vertices with the last one.
                int flag = reader.ReadVertex(vertex, matrix, threadId);

                if (flag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ReadVertex(vertices[i], matrix, threadId);
                    }
                }
                else
                {
                    // Flag 1 shifts out the oldest vertex; other non-zero flags keep vertex 0 and
                    // shift out vertex 1.
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }
        /// <summary>
        /// Flat-surface form of the lattice mesh. Row alternation and the cell split match the
        /// strip forms.
        /// </summary>
        internal static void RenderLatticeMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int threadId)
        {
            int vertsPerRow;
            if (!TryGetVerticesPerRow(shading, out vertsPerRow))
            {
                return;
            }
            MeshShadingReader reader = new MeshShadingReader();
            if (!reader.Init(shading))
            {
                return;
            }

            MeshVertex[] vertices = new MeshVertex[vertsPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new MeshVertex();
            }
            // The first row must be read in full before any cell exists.
            if (!reader.ReadVertices(vertices, 0, vertsPerRow, matrix, threadId))
            {
                return;
            }

            int flip = 0;
            while (true)
            {
                int row = flip * vertsPerRow;
                int oldRow = (1 - flip) * vertsPerRow;
                if (!reader.ReadVertices(vertices, oldRow, vertsPerRow, matrix, threadId))
                {
                    break;
                }

                MeshVertex[] triangle = new MeshVertex[3];
                for (int j = 1; j < vertsPerRow; j++)
                {
                    // The first triangle of cell j uses previous-row vertices j and j-1 with
                    // new-row vertex j-1. The next uses the same diagonal with new-row vertex j.
                    triangle[0] = vertices[row + j];
                    triangle[1] = vertices[oldRow + j - 1];
                    triangle[2] = vertices[row + j - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[oldRow + j];
                    FillTriangle(surface, alpha, triangle);
                }

                flip = 1 - flip;
            }
        }

        #region Private Methods

        /// <summary>
        /// Gouraud-fills one triangle on an int strip. For each scanline it finds the two edge
        /// crossings, interpolates RGB along both edges, then steps linearly across the span.
        /// Vertex X and Y are pixel positions, and colors are 0..1 per channel.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MeshVertex[] vertices)
        {
            double minY = vertices[0].Y;
            double maxY = vertices[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].Y) minY = vertices[i].Y;
                if (maxY < vertices[i].Y) maxY = vertices[i].Y;
            }

            // All three vertices on one row cover no scanline, so nothing is filled.
            if (minY == maxY)
                return;

            // Rows run from floor of the lowest y to ceiling of the highest, clipped to the
            // surface. For example, minY -3.2 floors to -4 and is clipped to 0.
            int rowMin = (int)System.Math.Floor(minY);
            int rowMax = (int)System.Math.Ceiling(maxY);
            if (rowMin < 0) rowMin = 0;
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Same int layout as the table-based shadings: blue, green, red, alpha in memory.
            int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
            int[][] bm = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // The loop is inclusive of rowMax, so the clamp is height - 1 rather than height.
            if (rowMax >= height)
                rowMax = height - 1;
            for (int i = rowMin; i <= rowMax; i++)
            {
                int count = 0;
                for (int j = 0; j < 3; j++)
                {
                    MeshVertex from = vertices[j];
                    // Edges run vertex 0 to 1, 1 to 2, and 2 back to 0.
                    MeshVertex to = vertices[(j + 1) % 3];
                    if (IntersectEdge(i, from.X, from.Y, to.X, to.Y, ref edgeX[count]))
                    {
                        // Each color is interpolated by the same fraction along the edge as x. For
                        // example, halfway down an edge from red 0 to red 1 gives red 0.5.
                        edgeRed[count] = from.Red + (to.Red - from.Red) * (i - from.Y) / (to.Y - from.Y);
                        edgeGreen[count] = from.Green + (to.Green - from.Green) * (i - from.Y) / (to.Y - from.Y);
                        edgeBlue[count] = from.Blue + (to.Blue - from.Blue) * (i - from.Y) / (to.Y - from.Y);
                        count++;
                    }
                }
                // Only rows with exactly two crossings are filled; other counts leave the row
                // untouched.
                if (count == 2)
                {
                    int colMin, colMax, leftEdge, rightEdge;
                    // Sorts the two crossings so the span runs left to right, remembering which
                    // edge's colors belong to each side.
                    if (edgeX[0] < edgeX[1])
                    {
                        colMin = (int)System.Math.Floor(edgeX[0]);
                        colMax = (int)System.Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        colMin = (int)System.Math.Floor(edgeX[1]);
                        colMax = (int)System.Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int xMin = colMin;
                    int xMax = colMax;
                    // The span is clipped to the surface. xMax is an exclusive bound, so it is
                    // capped at width.
                    if (xMin < 0) xMin = 0;
                    if (xMax > width) xMax = width;

                    // Per-column color change across the unclipped span, from colMin to colMax.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (colMax - colMin);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (colMax - colMin);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (colMax - colMin);

                    // Starting colors are advanced past any columns clipped on the left. For
                    // example, with colMin -4 and xMin 0, the start is 4 steps in, so clipping
                    // does not shift the gradient.
                    double red = edgeRed[leftEdge] + (xMin - colMin) * redStep;
                    double green = edgeGreen[leftEdge] + (xMin - colMin) * greenStep;
                    double blue = edgeBlue[leftEdge] + (xMin - colMin) * blueStep;

                    // The increment comes before each write, so column j receives the left color
                    // plus (j - colMin + 1) steps.
                    for (int j = xMin; j < xMax; j++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Channel values in 0..1 are scaled to bytes with rounding. For example,
                        // 0.5 * 255 + 0.5 = 128.0, which gives 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Writes one packed pixel at byte offset j * 4 of row i.
                        Buffer.BlockCopy(pixel, 0, bm[i], j * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Byte-strip form of the triangle fill. Scanline and span logic are identical; only the
        /// pixel byte order and row type differ.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MeshVertex[] vertices)
        {
            double minY = vertices[0].Y;
            double maxY = vertices[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].Y) minY = vertices[i].Y;
                if (maxY < vertices[i].Y) maxY = vertices[i].Y;
            }

            if (minY == maxY)
                return;

            // Floor and ceiling widen the row range to every scanline the triangle touches, before
            // clipping.
            int rowMin = (int)System.Math.Floor(minY);
            int rowMax = (int)System.Math.Ceiling(maxY);
            if (rowMin < 0) rowMin = 0;
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Red-first byte order with alpha last, matching byte surfaces.
            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
            byte[][] bm = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (rowMax >= height)
                rowMax = height - 1;
            for (int i = rowMin; i <= rowMax; i++)
            {
                int count = 0;
                for (int j = 0; j < 3; j++)
                {
                    MeshVertex from = vertices[j];
                    MeshVertex to = vertices[(j + 1) % 3];
                    // Each edge contributes a crossing only for rows inside its half-open y range.
                    if (IntersectEdge(i, from.X, from.Y, to.X, to.Y, ref edgeX[count]))
                    {
                        edgeRed[count] = from.Red + (to.Red - from.Red) * (i - from.Y) / (to.Y - from.Y);
                        edgeGreen[count] = from.Green + (to.Green - from.Green) * (i - from.Y) / (to.Y - from.Y);
                        edgeBlue[count] = from.Blue + (to.Blue - from.Blue) * (i - from.Y) / (to.Y - from.Y);
                        count++;
                    }
                }
                // Spans are drawn only between exactly two crossings.
                if (count == 2)
                {
                    int colMin, colMax, leftEdge, rightEdge;
                    if (edgeX[0] < edgeX[1])
                    {
                        colMin = (int)System.Math.Floor(edgeX[0]);
                        colMax = (int)System.Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        colMin = (int)System.Math.Floor(edgeX[1]);
                        colMax = (int)System.Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    // Clipping keeps the column loop inside 0..width-1, while the steps still use
                    // the full span width.
                    int xMin = colMin;
                    int xMax = colMax;
                    if (xMin < 0) xMin = 0;
                    if (xMax > width) xMax = width;

                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (colMax - colMin);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (colMax - colMin);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (colMax - colMin);

                    // Begins the gradient at the first visible column, offset by the clipped
                    // amount.
                    double red = edgeRed[leftEdge] + (xMin - colMin) * redStep;
                    double green = edgeGreen[leftEdge] + (xMin - colMin) * greenStep;
                    double blue = edgeBlue[leftEdge] + (xMin - colMin) * blueStep;

                    for (int j = xMin; j < xMax; j++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Four red-first bytes are written at byte offset j * 4 in row i.
                        Buffer.BlockCopy(pixel, 0, bm[i], j * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Flat-surface form of the triangle fill. The int or byte layout is chosen at run time,
        /// and pixels are addressed row-major in one buffer.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, MeshVertex[] vertices)
        {
            double minY = vertices[0].Y;
            double maxY = vertices[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].Y) minY = vertices[i].Y;
                if (maxY < vertices[i].Y) maxY = vertices[i].Y;
            }

            if (minY == maxY)
                return;

            // Rows from floor of the lowest vertex to ceiling of the highest, clipped to 0 and
            // height - 1 below.
            int rowMin = (int)System.Math.Floor(minY);
            int rowMax = (int)System.Math.Ceiling(maxY);
            if (rowMin < 0) rowMin = 0;
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            Array bm = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
            // The int form is checked first, then the byte form, as in the other flat-surface
            // methods.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bm = intSurface.Bitmap;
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
                    bm = byteSurface.Bitmap;
                }
            }
            // Alpha is fixed for the whole triangle; only the three color bytes change per column.
            pixel[alphaIndex] = (byte)alpha;
            if (rowMax >= height)
                rowMax = height - 1;
            for (int i = rowMin; i <= rowMax; i++)
            {
                int count = 0;
                for (int j = 0; j < 3; j++)
                {
                    MeshVertex from = vertices[j];
                    MeshVertex to = vertices[(j + 1) % 3];
                    if (IntersectEdge(i, from.X, from.Y, to.X, to.Y, ref edgeX[count]))
                    {
                        edgeRed[count] = from.Red + (to.Red - from.Red) * (i - from.Y) / (to.Y - from.Y);
                        edgeGreen[count] = from.Green + (to.Green - from.Green) * (i - from.Y) / (to.Y - from.Y);
                        edgeBlue[count] = from.Blue + (to.Blue - from.Blue) * (i - from.Y) / (to.Y - from.Y);
                        count++;
                    }
                }
                // The span is filled only when the row crosses exactly two edges.
                if (count == 2)
                {
                    int colMin, colMax, leftEdge, rightEdge;
                    if (edgeX[0] < edgeX[1])
                    {
                        colMin = (int)System.Math.Floor(edgeX[0]);
                        colMax = (int)System.Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        colMin = (int)System.Math.Floor(edgeX[1]);
                        colMax = (int)System.Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    int xMin = colMin;
                    int xMax = colMax;
                    if (xMin < 0) xMin = 0;
                    if (xMax > width) xMax = width;

                    // Steps are spread over the full span, from colMin to colMax, before clipping.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (colMax - colMin);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (colMax - colMin);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (colMax - colMin);

                    // The left-edge color is advanced by the number of clipped columns.
                    double red = edgeRed[leftEdge] + (xMin - colMin) * redStep;
                    double green = edgeGreen[leftEdge] + (xMin - colMin) * greenStep;
                    double blue = edgeBlue[leftEdge] + (xMin - colMin) * blueStep;

                    for (int j = xMin; j < xMax; j++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // The byte offset (i * width + j) * 4 addresses the pixel in either an int
                        // or a byte flat bitmap.
                        Buffer.BlockCopy(pixel, 0, bm, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        #endregion
    }
}
