/*
 * Rasterizes PDF shadings of types 1 to 5 directly into a surface's pixel buffer. Each type has
 * three overloads: a strip surface with int rows, a strip surface with byte rows, and a general
 * surface that is tested for a flat int or byte bitmap. Types 1 to 3 map every surface pixel into
 * shading space through an inverted matrix. Type 1 evaluates the function at each pixel, while the
 * axial and radial types index a 256-entry color table built over Domain. Types 4 and 5 read
 * vertices through a ProjectDictionary and scan-convert each triangle with FillTriangle and
 * IntersectScan.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    // This class contains specific shading type rendering functions.
    internal class AssemblyEditor
    {
        /// <summary>
        /// Size of the color lookup tables built by the axial and radial fills. A pixel's parameter
        /// is scaled by 255 and checked against this bound, so the usable indices run from 0 to
        /// 255.
        /// </summary>
        internal const int nodeCount = 256;

        // Returns matrix to transform surface coordinates to shading coordinates.
        private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
        {
            // Starts as a default-constructed matrix and is replaced only when the shading
            // dictionary's Matrix entry is an array, read as elements 0 to 5 in order.
            PdfMatrix shadingMatrix = new PdfMatrix();
            if (shading.CosShading[PdfNames.Matrix] is PdfCosArray)
            {
                PdfCosArray matrixArray = (PdfCosArray)shading.CosShading[PdfNames.Matrix];
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Pattern space to shading space.
            PdfMatrix transform = new PdfMatrix(matrix);
            // The inverted pattern matrix is combined with the inverted shading matrix. Type 1
            // callers use the result to map each surface pixel into the space where Domain is
            // tested and the function is evaluated.
            transform.Invert();
            PdfMatrix inverse = new PdfMatrix(shadingMatrix);
            inverse.Invert();
            transform.Multiply(inverse, true);
            return transform;
        }

        // Calculates the x coordinate where the line segment crosses the scan y, if it crosses it.
        private static bool IntersectScan(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge cannot cross a scan row at a single x, so it reports no crossing.
            // FillTriangle relies on this to ignore a triangle's flat edges and to keep its own
            // interpolation denominators non-zero.
            if (y0 == y1)
            {
                return false;
            }

            // The accepted range is half-open: the lower endpoint is included and the upper one
            // excluded, whichever of y0 and y1 is lower. At a vertex shared by a rising and a
            // falling edge only one edge counts it, so a scan row through a triangle gets two
            // crossings rather than three.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else if (y < y1 || y >= y0)
            {
                return false;
            }

            // Linear interpolation along the edge. For the edge (10,0) to (0,10) at y = 5, x = 10
            // + (0 - 10) * (5 - 0) / (10 - 0) = 5. The divisor is non-zero because the y0 == y1
            // case has already returned.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        #region Supported shadings.

        #region Type 1 Function-based shading

        /// <summary>
        /// Fills a function-based shading on a strip surface whose rows are int arrays holding one
        /// packed pixel each. Every pixel coordinate goes through GetShadingTransform. Points that
        /// land outside Domain are skipped and keep their existing value. All other points get the
        /// function's color with the given alpha.
        /// </summary>
        internal static void RegisterContext(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);

            if (transform == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A missing Domain defaults to [0 1 0 1]. A short Domain array skips the whole
            // shading.
            if (domain.Length < 4)
            {
                return;
            }

            // Domain is read as xMin, xMax, yMin, yMax. With the default [0 1 0 1], a pixel that
            // maps to (0.5, 1.5) fails the sy > yMax test and is left untouched.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] position = new double[2];
            double[] colorComponents;
            // One buffer is reused for every pixel. ConvertToRgb writes at offset 0, and the
            // packing below takes bytes 0 to 2 as red, green and blue, while alpha comes from the
            // parameter.
            byte[] rgbaColor = new byte[4] { 0, 0, 0, (byte)alpha };

            int[][] rgbaImage = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Integer pixel coordinates are transformed as they are, with no half-pixel
                    // offset, so pixel (0, 0) samples the shading at the image of the surface
                    // origin.
                    double sx = x, sy = y;

                    transform.TransformPoint(ref sx, ref sy);

                    if (sx < xMin || sx > xMax || sy < yMin || sy > yMax)
                    {
                        continue;
                    }

                    position[0] = sx;
                    position[1] = sy;
                    // The function receives the two-element shading-space point. It runs once for
                    // every visible pixel, so the cost grows with surface area, unlike the
                    // table-driven axial and radial fills.
                    colorComponents = shading.CalculateColor(position);
                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbaColor, 0, colorConversion);
                    // Packs alpha into bits 24 to 31, red into 16 to 23, green into 8 to 15 and
                    // blue into 0 to 7. For example, alpha 255 with RGB (255, 128, 0) gives (255
                    // << 24) + (255 << 16) + (128 << 8). An alpha above 127 reaches the sign bit,
                    // and C#'s default unchecked arithmetic still produces the intended bit
                    // pattern.
                    rgbaImage[y][x] = (alpha << 24) + (rgbaColor[0] << 16) + (rgbaColor[1] << 8) + rgbaColor[2];
                }
            }
        }

        /// <summary>
        /// Same traversal as the int-row overload. Here each row is a byte array with four bytes
        /// per pixel, so pixel x occupies bytes x * 4 to x * 4 + 3 of its row.
        /// </summary>
        internal static void RegisterContext(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);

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

            double[] position = new double[2];
            double[] colorComponents;
            // Alpha sits in byte 3 and travels with the color in the four-byte copy below. Bytes 0
            // to 2 are taken as red, green and blue, as elsewhere in this class.
            byte[] rgbaColor = new byte[] { 0, 0, 0, (byte)alpha };

            byte[][] rgbaImage = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x, sy = y;

                    transform.TransformPoint(ref sx, ref sy);

                    if (sx < xMin || sx > xMax || sy < yMin || sy > yMax)
                    {
                        continue;
                    }

                    position[0] = sx;
                    position[1] = sy;
                    colorComponents = shading.CalculateColor(position);
                    shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbaColor, 0, colorConversion);

                    // Buffer.BlockCopy counts in bytes, so offset x * 4 is the first byte of pixel
                    // x. For example, x = 10 writes row bytes 40 to 43.
                    Buffer.BlockCopy(rgbaColor, 0, rgbaImage[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Handles a surface whose concrete type carries a single flat bitmap. Int surfaces get one
        /// packed int per pixel at index y * width + x, and byte surfaces get four bytes starting
        /// at (y * width + x) * 4. A surface of any other type leaves this method without drawing.
        /// </summary>
        internal static void RegisterContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);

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

            double[] position = new double[2];
            double[] colorComponents;
            byte[] rgbaColor = new byte[] { 0, 0, 0, (byte)alpha };

            // The int case is tested first and returns when it is done, so the byte branch runs
            // only for surfaces that are not int surfaces.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] rgbaImage = intSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x, sy = y;

                        transform.TransformPoint(ref sx, ref sy);

                        if (sx < xMin || sx > xMax || sy < yMin || sy > yMax)
                        {
                            continue;
                        }

                        position[0] = sx;
                        position[1] = sy;
                        colorComponents = shading.CalculateColor(position);
                        shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbaColor, 0, colorConversion);
                        // The flat index assumes rows exactly width elements long with no padding.
                        // Pixel (3, 2) on a 100-wide surface is element 203.
                        rgbaImage[y * width + x] = (alpha << 24) + (rgbaColor[0] << 16) + (rgbaColor[1] << 8) + rgbaColor[2];
                    }
                }
                return;
            }

            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] rgbaImage = byteSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x, sy = y;

                        transform.TransformPoint(ref sx, ref sy);

                        if (sx < xMin || sx > xMax || sy < yMin || sy > yMax)
                        {
                            continue;
                        }

                        position[0] = sx;
                        position[1] = sy;
                        colorComponents = shading.CalculateColor(position);
                        shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbaColor, 0, colorConversion);

                        // Same flat layout counted in bytes: pixel (3, 2) on a 100-wide surface
                        // starts at byte 812.
                        Buffer.BlockCopy(rgbaColor, 0, rgbaImage, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region Type 2 Axial shading

        /// <summary>
        /// Fills an axial shading on an int-row strip surface. Each pixel is projected onto the
        /// axis from (x0, y0) to (x1, y1), and the projection selects one of 256 precomputed
        /// colors. Coords must hold at least four numbers or nothing is drawn. A Domain with fewer
        /// than two entries falls back to [0 1].
        /// </summary>
        internal static void DisableMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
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

            double argMin = 0.0;
            double argMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    argMin = domain.GetElementAsNumber(0);
                    argMax = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // d2 is the squared length of the axis. Dividing the dot product by it gives t = 0 at
            // the start point and t = 1 at the end point.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            // Shading space to prev space.
            PdfMatrix ctm = new PdfMatrix(matrix);
            // Only the pattern matrix is inverted here, and the shading dictionary's Matrix entry
            // is not read. Coords are therefore compared directly against pixels mapped through
            // the inverse of matrix.
            ctm.Invert();

            // Create lookup table, containing color values in each table entry.
            int rColor = 2;
            int gColor = 1;
            int bColor = 0;
            int aColor = 3;
            int[][] rgbaImage = surface.Bitmap;
            double[] buffTable = new double[1];
            double[] componentsTable;
            byte[] lookupTable = new byte[nodeCount * 4];
            byte[] rgbaColor = new byte[3];
            for (int i = 0; i < nodeCount; i++)
            {
                // Calculate shading color for domain TMIN ≤ t ≤ TMAX.
                buffTable[0] = (argMax - argMin) * i / nodeCount + argMin;
                // Entry i samples t = argMin + (argMax - argMin) * i / 256. With Domain [0 1],
                // entry 128 is t = 0.5 and entry 255 is t = 255/256.
                componentsTable = shading.CalculateColor(buffTable);

                // Transform color to device space.
                shading.ColorSpace.ConvertToRgb(componentsTable, 0, rgbaColor, 0, colorConversion);

                // Each of the 256 colors is computed and converted once. Per-pixel work is then
                // only a projection and a four-byte copy, with no function call or color
                // conversion.
                lookupTable[4 * i + aColor] = (byte)alpha;
                lookupTable[4 * i + rColor] = rgbaColor[0];
                lookupTable[4 * i + gColor] = rgbaColor[1];
                lookupTable[4 * i + bColor] = rgbaColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double i = x, j = y;

                    // Shading coordinate system to prev coordinate system.
                    ctm.TransformPoint(ref i, ref j);

                    // Calculate t value for shading point (result store in "index" variable).
                    int index = (int)(((i - x0) * dx + (j - y0) * dy) / d2 * 255);

                    // The index is t times 255, truncated toward zero. Example with the axis (0,0)
                    // to (100,0): point (50,0) gives 5000 / 10000 * 255 = 127.5, so index 127.
                    // Point (101,0) gives 257 and takes the Extend[1] branch. Point (-1,0) gives
                    // -2 and takes the Extend[0] branch.
                    if (index < 0)
                    {
                        // With Extend[0], points before the start point take the first table
                        // color. Without it they are skipped and keep their existing pixels.
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (index >= nodeCount)
                    {
                        // With Extend[1], points past the end point clamp to entry 255, the last
                        // in the table. Without it they are skipped.
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies one table entry into pixel x of the int row. BlockCopy offsets are in
                    // bytes, so x * 4 addresses int element x.
                    Buffer.BlockCopy(lookupTable, index * 4, rgbaImage[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same algorithm as the int-strip overload. Table entries are laid out R, G, B, A because
        /// each byte row stores its pixels in that order.
        /// </summary>
        internal static void DisableMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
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

            double argMin = 0.0;
            double argMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // The null and length tests are combined here with the same effect as in the other
            // overloads: Domain is used only when it has at least two entries.
            if (domain != null && domain.Length > 1)
            {
                argMin = domain.GetElementAsNumber(0);
                argMax = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            // Shading space to prev space.
            PdfMatrix ctm = new PdfMatrix(matrix);
            // As in the int-strip overload, only matrix is inverted. The result maps surface
            // pixels into the space where Coords are defined.
            ctm.Invert();

            // Create lookup table, containing color values in each table entry.
            int rColor = 0;
            int gColor = 1;
            int bColor = 2;
            int aColor = 3;
            byte[][] rgbaImage = surface.Bitmap;
            double[] buffTable = new double[1];
            double[] componentsTable;
            byte[] lookupTable = new byte[nodeCount * 4];
            byte[] rgbaColor = new byte[3];
            for (int i = 0; i < nodeCount; i++)
            {
                // Calculate shading color for domain TMIN ≤ t ≤ TMAX.
                buffTable[0] = (argMax - argMin) * i / nodeCount + argMin;
                componentsTable = shading.CalculateColor(buffTable);

                // Transform color to device space.
                shading.ColorSpace.ConvertToRgb(componentsTable, 0, rgbaColor, 0, colorConversion);

                // Channel order is R, G, B, A, so the four-byte copy below lands the bytes in the
                // row's pixel order.
                lookupTable[4 * i + rColor] = rgbaColor[0];
                lookupTable[4 * i + gColor] = rgbaColor[1];
                lookupTable[4 * i + bColor] = rgbaColor[2];
                lookupTable[4 * i + aColor] = (byte)alpha;
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double i = x, j = y;

                    // Shading coordinate system to prev coordinate system.
                    ctm.TransformPoint(ref i, ref j);

                    // Calculate t value for shading point (result store in "index" variable).
                    int index = (int)(((i - x0) * dx + (j - y0) * dy) / d2 * 255);

                    // Same truncated projection as the int overload. For a diagonal axis (0,0) to
                    // (10,10), d2 = 200, and point (5,5) gives (50 + 50) / 200 * 255 = 127.5, so
                    // index 127.
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (index >= nodeCount)
                    {
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Writes the four table bytes starting at byte offset x * 4 of row y.
                    Buffer.BlockCopy(lookupTable, index * 4, rgbaImage[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// General-surface variant of the axial fill. The channel layout and the bitmap are chosen
        /// from the surface's concrete type before the table is built, and one Buffer.BlockCopy
        /// call then writes either one int or four bytes per pixel. For a surface that is neither
        /// an int nor a byte surface, the table is never computed and nothing is drawn.
        /// </summary>
        internal static void DisableMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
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

            double argMin = 0.0;
            double argMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    argMin = domain.GetElementAsNumber(0);
                    argMax = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            // Shading space to prev space.
            PdfMatrix ctm = new PdfMatrix(matrix);
            ctm.Invert();

            // Held as Array so one BlockCopy call serves both int[] and byte[] bitmaps. The byte
            // offset (y * width + x) * 4 addresses the same pixel in either.
            Array rgbaImage = null;
            int rColor = 0;
            int gColor = 0;
            int bColor = 0;
            int aColor = 0;
            // Int surfaces use B, G, R, A order within an entry and byte surfaces use R, G, B, A,
            // mirroring the two strip overloads.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                rgbaImage = intSurface.Bitmap;
                aColor = 3;
                rColor = 2;
                gColor = 1;
                bColor = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rColor = 0;
                    gColor = 1;
                    bColor = 2;
                    aColor = 3;
                    rgbaImage = byteSurface.Bitmap;
                }
            }

            // Null means the surface matched neither type, so the whole fill is skipped.
            if (rgbaImage != null)
            {
                // Create lookup table, containing color values in each table entry.
                double[] buffTable = new double[1];
                double[] componentsTable;
                byte[] lookupTable = new byte[nodeCount * 4];
                byte[] rgbaColor = new byte[3];
                for (int i = 0; i < nodeCount; i++)
                {
                    // Calculate shading color for domain TMIN ≤ t ≤ TMAX.
                    buffTable[0] = (argMax - argMin) * i / nodeCount + argMin;
                    componentsTable = shading.CalculateColor(buffTable);

                    // Transform color to device space.
                    shading.ColorSpace.ConvertToRgb(componentsTable, 0, rgbaColor, 0, colorConversion);

                    lookupTable[4 * i + aColor] = (byte)alpha;
                    lookupTable[4 * i + rColor] = rgbaColor[0];
                    lookupTable[4 * i + gColor] = rgbaColor[1];
                    lookupTable[4 * i + bColor] = rgbaColor[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double i = x, j = y;

                        // Shading coordinate system to prev coordinate system.
                        ctm.TransformPoint(ref i, ref j);

                        // Calculate t value for shading point (result store in "index" variable).
                        int index = (int)(((i - x0) * dx + (j - y0) * dy) / d2 * 255);

                        if (index < 0)
                        {
                            if (shading.Extend[0])
                            {
                                index = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (index >= nodeCount)
                        {
                            if (shading.Extend[1])
                            {
                                index = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Offset example: on a 100-wide surface, pixel (3, 2) starts at byte 812.
                        // That is int element 203 in an int bitmap, or the first of that pixel's
                        // four bytes in a byte bitmap.
                        Buffer.BlockCopy(lookupTable, index * 4, rgbaImage, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region Type 3 Radial shading

        /// <summary>
        /// Fills a radial shading between a start circle (x1, y1, r1) and an end circle (x2, y2,
        /// r2) on an int-row strip surface. For each pixel it solves for the parameter s of the
        /// interpolated circle passing through that pixel, then maps s to one of the 256 table
        /// colors. With fewer than six Coords nothing is drawn.
        /// </summary>
        internal static void ClearBuilder(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            // A simple radial shading of type 3 can be expressed as a pair of circles, each with a center point and a radius:
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double x2 = coords.GetElementAsNumber(3);
            double y2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);

            double argMin = 0.0;
            double argMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    argMin = domain.GetElementAsNumber(0);
                    argMax = domain.GetElementAsNumber(1);
                }
            }

            // dr is the leading coefficient of the quadratic in s: squared center distance minus
            // squared radius difference. It is zero when the center distance equals the radius
            // difference, as for circles (0,0,0) and (3,4,5), where 9 + 16 - 25 = 0. In that case
            // the equation becomes linear.
            double dr = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            // Shading space to prev space.
            PdfMatrix ctm = new PdfMatrix(matrix);
            ctm.Invert();

            // swap is set when the end circle lies inside the start circle: r1 > r2 and the center
            // distance, truncated to an integer, is less than r1 - r2. For circles (0,0,100) and
            // (10,0,20), the distance 10 is less than 80, so swap is true and the smaller root is
            // preferred below.
            bool swap = false;
            if (r1 > r2)
            {
                if ((int)Math.Sqrt(((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2))) < (r1 - r2))
                {
                    swap = true;
                }
            }

            // Create lookup table, containing color values in each table entry.
            int rColor = 2;
            int gColor = 1;
            int bColor = 0;
            int aColor = 3;
            int[][] rgbaImage = surface.Bitmap;
            double[] buffTable = new double[1];
            double[] componentsTable;
            byte[] lookupTable = new byte[nodeCount * 4];
            byte[] rgbaColor = new byte[3];
            // The table spans Domain, while pixels index it by s * 255. So s = 0 and s = 1 select
            // the start and end of the Domain range, whatever its numbers are.
            for (int i = 0; i < nodeCount; i++)
            {
                // Calculate shading color for domain TMIN ≤ t ≤ TMAX.
                buffTable[0] = (argMax - argMin) * i / nodeCount + argMin;
                componentsTable = shading.CalculateColor(buffTable);

                // Transform color to device space.
                shading.ColorSpace.ConvertToRgb(componentsTable, 0, rgbaColor, 0, colorConversion);

                lookupTable[4 * i + aColor] = (byte)alpha;
                lookupTable[4 * i + rColor] = rgbaColor[0];
                lookupTable[4 * i + gColor] = rgbaColor[1];
                lookupTable[4 * i + bColor] = rgbaColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double i = x, j = y;

                    // Shading coordinate system to prev coordinate system.
                    ctm.TransformPoint(ref i, ref j);

                    // b and c are the linear and constant coefficients of dr * s^2 + b * s + c =
                    // 0. They come from requiring the pixel to lie on the circle centered at (x1,
                    // y1) + s * (x2 - x1, y2 - y1) with radius r1 + s * (r2 - r1).
                    double b = -2d * ((i - x1) * (x2 - x1) + (j - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (i - x1) * (i - x1) + (j - y1) * (j - y1) - r1 * r1;

                    double s;
                    // When dr is zero the quadratic term vanishes and the single solution is s =
                    // -c / b.
                    if (dr == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel is left untouched.
                        double d2 = b * b - 4 * dr * c;

                        if (d2 < 0)
                        {
                            continue;
                        }

                        double d = Math.Sqrt(d2);

                        double t0; // smaller
                        double t1; // larger
                        // Dividing by 2 * dr reverses the order of the roots when dr is negative,
                        // so the two branches keep t0 as the smaller root and t1 as the larger.
                        // Worked example with circles (0,0,0) and (0,0,100) and pixel (50,0): dr =
                        // -10000, b = 0, c = 2500, the discriminant is 1e8 and d = 10000, giving
                        // t1 = 0.5 and t0 = -0.5.
                        if (dr > 0)
                        {
                            t0 = (-b - d) / (2 * dr);
                            t1 = (-b + d) / (2 * dr);
                        }
                        else
                        {
                            t1 = (-b - d) / (2 * dr);
                            t0 = (-b + d) / (2 * dr);
                        }

                        // When the end circle is inside the start circle, the smaller root is
                        // taken if it is non-negative or Extend[0] allows negative values;
                        // otherwise the larger root is used.
                        if (swap)
                        {
                            if (t0 >= 0 || shading.Extend[0])
                            {
                                s = t0;
                            }
                            else
                            {
                                s = t1;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is kept while it is at most 1 or Extend[1]
                            // allows values past the end circle. If not, the smaller root is
                            // tried, and it may still be rejected by the index checks. In the
                            // worked example, t1 = 0.5 is kept.
                            if (t1 <= 1 || shading.Extend[1])
                            {
                                s = t1;
                            }
                            else
                            {
                                s = t0;
                            }
                        }

                        // A negative interpolated radius does not describe a circle, so such a
                        // pixel is skipped. For example, r1 = 10, r2 = 5 and s = 3 give a radius
                        // of 10 + 3 * (-5) = -5.
                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;
                        }
                    }

                    // Calculate t value for shading point (result store in "index" variable).
                    int index = (int)(s * 255);
                    // s is scaled by 255 and truncated toward zero, so s = 0.5 gives index 127.
                    // The two range checks are separate ifs, but once the first has clamped to 0
                    // the second cannot apply.
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // The index reaches 256 once s is at least 256/255. It then clamps to the last
                    // entry only when Extend[1] is set.
                    if (index >= nodeCount)
                    {
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // The four bytes of the chosen entry overwrite pixel x of row y.
                    Buffer.BlockCopy(lookupTable, index * 4, rgbaImage[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row variant of the radial fill. Root selection is identical, and table entries are
        /// stored R, G, B, A to match the row layout.
        /// </summary>
        internal static void ClearBuilder(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            // A simple radial shading of type 3 can be expressed as a pair of circles, each with a center point and a radius:
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double x2 = coords.GetElementAsNumber(3);
            double y2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);

            double argMin = 0.0;
            double argMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    argMin = domain.GetElementAsNumber(0);
                    argMax = domain.GetElementAsNumber(1);
                }
            }
            // Same leading coefficient as in the int-strip overload. For concentric circles with
            // r1 = 0 and r2 = 100 it is 0 - 10000 = -10000.
            double dr = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            // Shading space to prev space.
            PdfMatrix ctm = new PdfMatrix(matrix);
            ctm.Invert();

            bool swap = false;
            if (r1 > r2)
            {
                // The center distance is truncated before the comparison, so a distance of 79.9 is
                // compared as 79 against r1 - r2.
                if ((int)Math.Sqrt(((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2))) < (r1 - r2))
                {
                    swap = true;
                }
            }

            // Create lookup table, containing color values in each table entry.
            int rColor = 0;
            int gColor = 1;
            int bColor = 2;
            int aColor = 3;
            byte[][] rgbaImage = surface.Bitmap;
            double[] buffTable = new double[1];
            double[] componentsTable;
            byte[] lookupTable = new byte[nodeCount * 4];
            byte[] rgbaColor = new byte[3];
            for (int i = 0; i < nodeCount; i++)
            {
                // Calculate shading color for domain TMIN ≤ t ≤ TMAX.
                buffTable[0] = (argMax - argMin) * i / nodeCount + argMin;
                componentsTable = shading.CalculateColor(buffTable);

                // Transform color to device space.
                shading.ColorSpace.ConvertToRgb(componentsTable, 0, rgbaColor, 0, colorConversion);

                // R, G, B, A order within each entry, as the byte rows expect.
                lookupTable[4 * i + rColor] = rgbaColor[0];
                lookupTable[4 * i + gColor] = rgbaColor[1];
                lookupTable[4 * i + bColor] = rgbaColor[2];
                lookupTable[4 * i + aColor] = (byte)alpha;
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double i = x, j = y;

                    // Shading coordinate system to prev coordinate system.
                    ctm.TransformPoint(ref i, ref j);

                    // Coefficients as in the int-strip overload. Pixel (50, 0) with circles
                    // (0,0,0) and (0,0,100) gives b = 0 and c = 2500.
                    double b = -2d * ((i - x1) * (x2 - x1) + (j - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (i - x1) * (i - x1) + (j - y1) * (j - y1) - r1 * r1;

                    double s;
                    if (dr == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // Discriminant of dr * s^2 + b * s + c. In that example it is 0 - 4 *
                        // (-10000) * 2500 = 1e8, so two real roots exist.
                        double d2 = b * b - 4 * dr * c;

                        if (d2 < 0)
                        {
                            continue;
                        }

                        double d = Math.Sqrt(d2);

                        double t0; // smaller
                        double t1; // larger
                        if (dr > 0)
                        {
                            t0 = (-b - d) / (2 * dr);
                            t1 = (-b + d) / (2 * dr);
                        }
                        else
                        {
                            t1 = (-b - d) / (2 * dr);
                            t0 = (-b + d) / (2 * dr);
                        }

                        // With swap set, the smaller root is used when it is non-negative or
                        // Extend[0] is on; otherwise the larger root is used.
                        if (swap)
                        {
                            if (t0 >= 0 || shading.Extend[0])
                            {
                                s = t0;
                            }
                            else
                            {
                                s = t1;
                            }
                        }
                        else
                        {
                            if (t1 <= 1 || shading.Extend[1])
                            {
                                s = t1;
                            }
                            else
                            {
                                s = t0;
                            }
                        }

                        // Pixels whose chosen circle would have a negative radius stay untouched.
                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;
                        }
                    }

                    // Calculate t value for shading point (result store in "index" variable).
                    int index = (int)(s * 255);
                    // s = 0.5 gives index 127. A negative s maps to entry 0 only when Extend[0] is
                    // set.
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    if (index >= nodeCount)
                    {
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Writes the entry at byte offset x * 4 in row y.
                    Buffer.BlockCopy(lookupTable, index * 4, rgbaImage[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// General-surface variant of the radial fill. The layout is picked from the surface's
        /// concrete type, and nothing is computed or drawn when the surface is neither an int nor a
        /// byte surface.
        /// </summary>
        internal static void ClearBuilder(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            // A simple radial shading of type 3 can be expressed as a pair of circles, each with a center point and a radius:
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double x2 = coords.GetElementAsNumber(3);
            double y2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);

            double argMin = 0.0;
            double argMax = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    argMin = domain.GetElementAsNumber(0);
                    argMax = domain.GetElementAsNumber(1);
                }
            }

            double dr = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            // Shading space to prev space.
            PdfMatrix ctm = new PdfMatrix(matrix);
            ctm.Invert();

            bool swap = false;
            if (r1 > r2)
            {
                if ((int)Math.Sqrt(((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2))) < (r1 - r2))
                {
                    swap = true;
                }
            }

            // The untyped Array holds whichever flat bitmap matches. Offsets are computed in
            // bytes, so one formula serves both element types.
            Array rgbaImage = null;
            int rColor = 0;
            int gColor = 0;
            int bColor = 0;
            int aColor = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                rgbaImage = intSurface.Bitmap;
                aColor = 3;
                rColor = 2;
                gColor = 1;
                bColor = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rColor = 0;
                    gColor = 1;
                    bColor = 2;
                    aColor = 3;
                    rgbaImage = byteSurface.Bitmap;
                }
            }

            // Table building and the per-pixel work run only for a recognized surface type.
            if (rgbaImage != null)
            {
                // Create lookup table, containing color values in each table entry.
                double[] buffTable = new double[1];
                double[] componentsTable;
                byte[] lookupTable = new byte[nodeCount * 4];
                byte[] rgbaColor = new byte[3];
                for (int i = 0; i < nodeCount; i++)
                {
                    // Calculate shading color for domain TMIN ≤ t ≤ TMAX.
                    buffTable[0] = (argMax - argMin) * i / nodeCount + argMin;
                    componentsTable = shading.CalculateColor(buffTable);

                    // Transform color to device space.
                    shading.ColorSpace.ConvertToRgb(componentsTable, 0, rgbaColor, 0, colorConversion);

                    lookupTable[4 * i + aColor] = (byte)alpha;
                    lookupTable[4 * i + rColor] = rgbaColor[0];
                    lookupTable[4 * i + gColor] = rgbaColor[1];
                    lookupTable[4 * i + bColor] = rgbaColor[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double i = x, j = y;

                        // Shading coordinate system to prev coordinate system.
                        ctm.TransformPoint(ref i, ref j);

                        // Only b and c depend on the pixel; dr is fixed for the whole shading, so
                        // it is computed once before the loops.
                        double b = -2d * ((i - x1) * (x2 - x1) + (j - y1) * (y2 - y1) + r1 * (r2 - r1));
                        double c = (i - x1) * (i - x1) + (j - y1) * (j - y1) - r1 * r1;

                        double s;
                        if (dr == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            double d2 = b * b - 4 * dr * c;

                            if (d2 < 0)
                            {
                                continue;
                            }

                            double d = Math.Sqrt(d2);

                            double t0; // smaller
                            double t1; // larger
                            if (dr > 0)
                            {
                                t0 = (-b - d) / (2 * dr);
                                t1 = (-b + d) / (2 * dr);
                            }
                            else
                            {
                                t1 = (-b - d) / (2 * dr);
                                t0 = (-b + d) / (2 * dr);
                            }

                            // Root choice matches the strip overloads: prefer the smaller root
                            // when the end circle is inside the start circle, otherwise the larger
                            // root unless it passes 1 without Extend[1].
                            if (swap)
                            {
                                if (t0 >= 0 || shading.Extend[0])
                                {
                                    s = t0;
                                }
                                else
                                {
                                    s = t1;
                                }
                            }
                            else
                            {
                                if (t1 <= 1 || shading.Extend[1])
                                {
                                    s = t1;
                                }
                                else
                                {
                                    s = t0;
                                }
                            }

                            if (r1 + s * (r2 - r1) < 0)
                            {
                                continue;
                            }
                        }

                        // Calculate t value for shading point (result store in "index" variable).
                        int index = (int)(s * 255);
                        if (index < 0)
                        {
                            if (shading.Extend[0])
                            {
                                index = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        if (index >= nodeCount)
                        {
                            if (shading.Extend[1])
                            {
                                index = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Byte offset (y * width + x) * 4. Pixel (0, 1) on a 640-wide surface
                        // starts at byte 2560.
                        Buffer.BlockCopy(lookupTable, index * 4, rgbaImage, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region Type 4 Free-Form Triangle shading of the Gouraud-Shaded triangle meshes type

        /// <summary>
        /// Draws a free-form triangle mesh on an int-row strip surface. Vertices come one at a time
        /// from a ProjectDictionary, and the integer LoadSymbol returns decides whether the vertex
        /// starts a new triangle or extends the previous one. Each iteration ends by filling the
        /// current three vertices. If UncheckCondition rejects the shading nothing is drawn;
        /// otherwise the loop runs until the reader's EnableImage becomes true.
        /// </summary>
        internal static void ChangeSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            ProjectDictionary reader = new ProjectDictionary();
            if (!reader.UncheckCondition(shading))
            {
                return;
            }
            // Three placeholders exist so that a leading nonzero flag still has vertices to shift.
            // They are replaced as data arrives.
            ActivatorFactory[] vertices = new ActivatorFactory[] { new ActivatorFactory(), new ActivatorFactory(), new ActivatorFactory() };
            while (!reader.EnableImage)
            {
                // A new object is needed on every pass because the array holds references. After a
                // shift, two slots can share one object, and refilling it in place would change a
                // vertex that is still in use.
                ActivatorFactory vertex = new ActivatorFactory();
                int flag = reader.LoadSymbol(vertex, matrix, colorConversion);

                // New triangle, fill area between current node and last. 
                if (flag == 0)
                {
                    // Flag 0 makes this vertex the first of a new triangle. The next two reads
                    // supply the rest, and their flags are not checked.
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        // The remaining two vertices are loaded into the objects already at
                        // positions 1 and 2, which belong only to the triangle just finished.
                        reader.LoadSymbol(vertices[i], matrix, colorConversion);
                    }
                }
                else
                {
                    // Flag 1 keeps vertices 1 and 2 and adds the new one; any other nonzero flag
                    // keeps vertices 0 and 2. For example, after triangle A B C, flag 1 with D
                    // gives B C D, and flag 2 gives A C D.
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                // Coordinates and colors come from the vertices as LoadSymbol filled them, given
                // matrix and colorConversion. FillTriangle applies no transform of its own.
                FillTriangle(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Byte-row variant of the free-form mesh fill. Vertex reading and triangle assembly are
        /// the same as in the int overload; only FillTriangle's pixel layout differs.
        /// </summary>
        internal static void ChangeSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            ProjectDictionary reader = new ProjectDictionary();
            if (!reader.UncheckCondition(shading))
            {
                return;
            }
            ActivatorFactory[] vertices = new ActivatorFactory[] { new ActivatorFactory(), new ActivatorFactory(), new ActivatorFactory() };
            while (!reader.EnableImage)
            {
                ActivatorFactory vertex = new ActivatorFactory();
                int flag = reader.LoadSymbol(vertex, matrix, colorConversion);

                // New triangle, fill area between current node and last. 
                if (flag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.LoadSymbol(vertices[i], matrix, colorConversion);
                    }
                }
                else
                {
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
        /// General-surface variant. The triangle stream is handled identically, and the surface
        /// type is resolved inside FillTriangle.
        /// </summary>
        internal static void ChangeSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            ProjectDictionary reader = new ProjectDictionary();
            if (!reader.UncheckCondition(shading))
            {
                return;
            }
            ActivatorFactory[] vertices = new ActivatorFactory[] { new ActivatorFactory(), new ActivatorFactory(), new ActivatorFactory() };
            while (!reader.EnableImage)
            {
                ActivatorFactory vertex = new ActivatorFactory();
                int flag = reader.LoadSymbol(vertex, matrix, colorConversion);

                // New triangle, fill area between current node and last. 
                if (flag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.LoadSymbol(vertices[i], matrix, colorConversion);
                    }
                }
                else
                {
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

        #endregion

        #region Type 5 Lattice-Form Triangle shading of the Gouraud-Shaded triangle meshes type

        /// <summary>
        /// Draws a lattice-form triangle mesh on an int-row strip surface. Vertices arrive row by
        /// row, VerticesPerRow at a time, and each pair of neighboring rows is split into quads of
        /// two triangles. Two rows share one array of 2 * VerticesPerRow entries, and the halves
        /// swap roles after every row, so no copying is needed. The loop ends only when
        /// FormatBuilder fails to read a full row.
        /// </summary>
        internal static void CopyAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            // A missing VerticesPerRow reads as 0 and fails the check below. Fractional values are
            // truncated by the cast.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // There must be at least two vertices per row.
            if (verticesPerRow < 2)
            {
                return;
            }

            ProjectDictionary reader = new ProjectDictionary();
            if (!reader.UncheckCondition(shading))
            {
                return;
            }

            // Load first row.
            ActivatorFactory[] gMeshBuilder = LoadLatticeRows(reader, verticesPerRow, matrix, colorConversion);
            // Null means the first row could not be read in full, or VerticesPerRow is too large
            // to double.
            if (gMeshBuilder == null)
            {
                return;
            }

            // rowIndex selects the half that holds the older row: 0 means entries 0 to n-1, and 1
            // means entries n to 2n-1.
            int rowIndex = 0;

            while (true)
            {
                // currentRow is the half with the older row. The new row is read into the other
                // half, named lastRow, overwriting the row from two steps back. With n = 3, the
                // first pass reads into entries 3 to 5 and pairs them with 0 to 2; the second pass
                // reads into 0 to 2 and pairs them with 3 to 5.
                int currentRow = rowIndex * verticesPerRow;
                int lastRow = (1 - rowIndex) * verticesPerRow;
                // Any failure, including running out of data, ends the drawing. Rows already
                // filled stay on the surface.
                if (!reader.FormatBuilder(gMeshBuilder, lastRow, verticesPerRow, matrix, colorConversion))
                {
                    return;
                }
                // Each cell between columns i-1 and i becomes two triangles that share the
                // diagonal from old[i] to new[i-1]. The array is reused, and only its third entry
                // changes between the two fills. With n = 3, each row pair gives four triangles.
                ActivatorFactory[] triangle = new ActivatorFactory[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = gMeshBuilder[currentRow + i];
                    triangle[1] = gMeshBuilder[lastRow + i - 1];
                    triangle[2] = gMeshBuilder[currentRow + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = gMeshBuilder[lastRow + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // Flip the halves so the row just read becomes the older row on the next pass.
                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Byte-row variant of the lattice fill, with the same double-buffered rows and the same
        /// triangle split.
        /// </summary>
        internal static void CopyAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // There must be at least two vertices per row.
            if (verticesPerRow < 2)
            {
                return;
            }

            ProjectDictionary reader = new ProjectDictionary();
            if (!reader.UncheckCondition(shading))
            {
                return;
            }

            // Load first row.
            ActivatorFactory[] gMeshBuilder = LoadLatticeRows(reader, verticesPerRow, matrix, colorConversion);
            if (gMeshBuilder == null)
            {
                return;
            }

            int rowIndex = 0;

            while (true)
            {
                int currentRow = rowIndex * verticesPerRow;
                int lastRow = (1 - rowIndex) * verticesPerRow;
                if (!reader.FormatBuilder(gMeshBuilder, lastRow, verticesPerRow, matrix, colorConversion))
                {
                    return;
                }
                ActivatorFactory[] triangle = new ActivatorFactory[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = gMeshBuilder[currentRow + i];
                    triangle[1] = gMeshBuilder[lastRow + i - 1];
                    triangle[2] = gMeshBuilder[currentRow + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = gMeshBuilder[lastRow + i];
                    FillTriangle(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// General-surface variant of the lattice fill. The row handling is identical, and the
        /// surface type is resolved inside FillTriangle.
        /// </summary>
        internal static void CopyAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // There must be at least two vertices per row.
            if (verticesPerRow < 2)
            {
                return;
            }

            ProjectDictionary reader = new ProjectDictionary();
            if (!reader.UncheckCondition(shading))
            {
                return;
            }

            // Load first row.
            ActivatorFactory[] gMeshBuilder = LoadLatticeRows(reader, verticesPerRow, matrix, colorConversion);
            if (gMeshBuilder == null)
            {
                return;
            }

            int rowIndex = 0;

            while (true)
            {
                int currentRow = rowIndex * verticesPerRow;
                int lastRow = (1 - rowIndex) * verticesPerRow;
                if (!reader.FormatBuilder(gMeshBuilder, lastRow, verticesPerRow, matrix, colorConversion))
                {
                    return;
                }
                ActivatorFactory[] triangle = new ActivatorFactory[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = gMeshBuilder[currentRow + i];
                    triangle[1] = gMeshBuilder[lastRow + i - 1];
                    triangle[2] = gMeshBuilder[currentRow + i - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = gMeshBuilder[lastRow + i];
                    FillTriangle(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        // Reads the first lattice row vertex by vertex, so storage grows only with the data actually present.
        private static ActivatorFactory[] LoadLatticeRows(ProjectDictionary reader, int verticesPerRow, PdfMatrix matrix, int colorConversion)
        {
            // Keeps total * 2 within int range. A VerticesPerRow of 1,500,000,000 exceeds
            // int.MaxValue / 2 (1,073,741,823), so the method returns null.
            if (verticesPerRow > int.MaxValue / 2)
            {
                return null;
            }

            // Vertices are read one at a time into a list instead of allocating 2 * verticesPerRow
            // up front, so a huge VerticesPerRow with little data fails before the two-row array
            // is allocated. The second row is read by the caller's loop.
            int total = verticesPerRow;
            List<ActivatorFactory> vertices = new List<ActivatorFactory>();
            ActivatorFactory[] single = new ActivatorFactory[1];
            // Stops after exactly total vertices. The list grows only as reads succeed.
            while (vertices.Count < total)
            {
                // A new object for each read keeps list entries distinct, because the one-element
                // buffer itself is reused.
                single[0] = new ActivatorFactory();
                // A one-element buffer lets the row reader fill a single vertex at offset 0. Any
                // failure discards the partial row and returns null.
                if (!reader.FormatBuilder(single, 0, 1, matrix, colorConversion))
                {
                    return null;
                }
                vertices.Add(single[0]);
            }

            // Row 0 fills the first half. The second half gets blank objects into which the
            // caller's loop reads the next row.
            ActivatorFactory[] rows = new ActivatorFactory[total * 2];
            vertices.CopyTo(rows);
            for (int i = total; i < rows.Length; i++)
            {
                rows[i] = new ActivatorFactory();
            }

            return rows;
        }

        // Fills a Gouraud-shaded triangle scan by scan.
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ActivatorFactory[] triangle)
        {
            // Minimal and maximal y-axis value in triangle.
            double minY = triangle[0].colorHeader;
            // Scan-converts one triangle. Each vertex's position is taken from nodeCount as x and
            // colorHeader as y, and its three color components from parentPropStore, managerCount
            // and parentTimer. If all three vertices share one colorHeader, the triangle has no
            // area and the method returns at once.
            double maxY = triangle[0].colorHeader;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].colorHeader)
                {
                    minY = triangle[i].colorHeader;
                }

                if (maxY < triangle[i].colorHeader)
                {
                    maxY = triangle[i].colorHeader;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            // The scan range runs from the floor of min y to the ceiling of max y, clipped to row
            // 0 here and to height - 1 below. For example, y from 2.3 to 7.6 visits rows 2 through
            // 8.
            int startIndex = (int)Math.Floor(minY);
            int endIndex = (int)Math.Ceiling(maxY);
            if (startIndex < 0)
            {
                startIndex = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgbaColor = new byte[4];
            // Three slots are used: a slot is passed by ref while count is at most 2, so the
            // reference stays in bounds even if every edge reports a crossing.
            double[] bufferX = new double[3];
            double[] bufferC0 = new double[3];
            double[] bufferC1 = new double[3];
            double[] bufferC2 = new double[3];

            // B, G, R, A byte order makes the four bytes block-copied into an int row read as
            // alpha, red, green, blue on little-endian hardware, as in the other int-surface
            // paths.
            int rIndex = 2;
            int gIndex = 1;
            int bIndex = 0;
            int aIndex = 3;

            // Result raster.
            int[][] rgbaImage = surface.Bitmap;

            // Alpha channel.
            rgbaColor[aIndex] = (byte)alpha;

            // Iterate among all triangle scans.
            if (endIndex >= height)
            {
                // endIndex is inclusive, so it clamps to the last row. Rows above 0 were already
                // dropped through startIndex.
                endIndex = height - 1;
            }
            for (int y = startIndex; y <= endIndex; y++)
            {
                int count = 0;

                // Edge i runs from vertex i to vertex (i + 1) % 3, giving edges 0-1, 1-2 and 2-0.
                for (int i = 0; i < 3; i++)
                {
                    // Vertices of triangle are pairwise points of line segments.
                    ActivatorFactory start = triangle[i];
                    ActivatorFactory end = triangle[(i + 1) % 3];

                    // Calculate two intersections for cut out scan when line segment (two triangle vertices) pass through it.
                    if (IntersectScan(y, start.nodeCount, start.colorHeader, end.nodeCount, end.colorHeader, ref bufferX[count]))
                    {
                        // Each color component is interpolated linearly in y along the crossed
                        // edge, using the same factor that placed x. IntersectScan has already
                        // rejected horizontal edges, so the denominator is non-zero.
                        bufferC0[count] = start.parentPropStore + (end.parentPropStore - start.parentPropStore) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        bufferC1[count] = start.managerCount + (end.managerCount - start.managerCount) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        bufferC2[count] = start.parentTimer + (end.parentTimer - start.parentTimer) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        count++;
                    }
                }

                // When count is two, triangle cuts through scan.
                if (count == 2)
                {
                    // Sort x values of intersections.
                    int leftX, rightX, bottomIndex, topIndex;
                    // A row with no crossings, such as y equal to the top vertex's y under the
                    // half-open rule, draws nothing. Sorting by x keeps each color with its own
                    // crossing: bottomIndex names the left crossing's colors and topIndex the
                    // right's. The left end is floored and the right ceiled, so crossings at 0 and
                    // 5 cover columns 0 through 4, because the end is exclusive.
                    if (bufferX[0] < bufferX[1])
                    {
                        leftX = (int)Math.Floor(bufferX[0]);
                        rightX = (int)Math.Ceiling(bufferX[1]);
                        bottomIndex = 0;
                        topIndex = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(bufferX[1]);
                        rightX = (int)Math.Ceiling(bufferX[0]);
                        bottomIndex = 1;
                        topIndex = 0;
                    }

                    // Clip row coordinates to surface.
                    int startX = leftX;
                    int endX = rightX;
                    // Clipping happens after the span is fixed, so the interpolation below still
                    // uses the unclipped width.
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Calculate step values for numeric differencial solutions for integration problem in x axis.
                    double stepC0 = (bufferC0[topIndex] - bufferC0[bottomIndex]) / (rightX - leftX);
                    double stepC1 = (bufferC1[topIndex] - bufferC1[bottomIndex]) / (rightX - leftX);
                    double stepC2 = (bufferC2[topIndex] - bufferC2[bottomIndex]) / (rightX - leftX);

                    // Entering values for numeric differencial solutions for integration problem in x axis.
                    double c0 = bufferC0[bottomIndex] + (startX - leftX) * stepC0;
                    // The start value advances by the columns removed by clipping: leftX = -10 and
                    // startX = 0 start c0 ten steps in. When leftX equals rightX the step is a
                    // division by zero, but endX then does not exceed startX, so no pixel uses it.
                    double c1 = bufferC1[bottomIndex] + (startX - leftX) * stepC1;
                    double c2 = bufferC2[bottomIndex] + (startX - leftX) * stepC2;

                    // Fill all scan pixels.
                    for (int x = startX; x < endX; x++)
                    {
                        // Numeric differencial solutions for integration problem in x axis: Integrate curves of colors within a triangle.
                        c0 += stepC0;
                        c1 += stepC1;
                        c2 += stepC2;

                        // Components are treated as values from 0 to 1, scaled to 0 to 255 and
                        // rounded half up. So 0.5 becomes 128, since 127.5 + 0.5 = 128.0.
                        rgbaColor[rIndex] = (byte)(c0 * 255.0 + 0.5);
                        rgbaColor[gIndex] = (byte)(c1 * 255.0 + 0.5);
                        rgbaColor[bIndex] = (byte)(c2 * 255.0 + 0.5);

                        // Writes all four bytes, alpha included, replacing the int at element x of
                        // row y.
                        Buffer.BlockCopy(rgbaColor, 0, rgbaImage[y], x * 4, 4);
                    }
                }
            }
        }

        // Fills a Gouraud-shaded triangle scan by scan.
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ActivatorFactory[] triangle)
        {
            // Minimal and maximal y-axis value in triangle.
            double minY = triangle[0].colorHeader;
            // Byte-row variant: same scan conversion, with each pixel written as R, G, B, A bytes
            // at offset x * 4 of its row.
            double maxY = triangle[0].colorHeader;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].colorHeader)
                {
                    minY = triangle[i].colorHeader;
                }

                if (maxY < triangle[i].colorHeader)
                {
                    maxY = triangle[i].colorHeader;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startIndex = (int)Math.Floor(minY);
            int endIndex = (int)Math.Ceiling(maxY);
            if (startIndex < 0)
            {
                startIndex = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgbaColor = new byte[4];
            double[] bufferX = new double[3];
            double[] bufferC0 = new double[3];
            double[] bufferC1 = new double[3];
            double[] bufferC2 = new double[3];

            // R, G, B, A order matches the byte rows.
            int rIndex = 0;
            int gIndex = 1;
            int bIndex = 2;
            int aIndex = 3;

            // Result raster.
            byte[][] rgbaImage = surface.Bitmap;

            // Alpha channel.
            rgbaColor[aIndex] = (byte)alpha;

            // Iterate among all triangle scans.
            if (endIndex >= height)
            {
                // Rows past the bottom of the surface are never visited.
                endIndex = height - 1;
            }
            for (int y = startIndex; y <= endIndex; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    // Vertices of triangle are pairwise points of line segments.
                    ActivatorFactory start = triangle[i];
                    ActivatorFactory end = triangle[(i + 1) % 3];

                    // Calculate two intersections for cut out scan when line segment (two triangle vertices) pass through it.
                    if (IntersectScan(y, start.nodeCount, start.colorHeader, end.nodeCount, end.colorHeader, ref bufferX[count]))
                    {
                        // Worked case: an edge from y = 0 with c0 = 0 to y = 10 with c0 = 1 gives
                        // c0 = 0.5 on scan row 5.
                        bufferC0[count] = start.parentPropStore + (end.parentPropStore - start.parentPropStore) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        bufferC1[count] = start.managerCount + (end.managerCount - start.managerCount) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        bufferC2[count] = start.parentTimer + (end.parentTimer - start.parentTimer) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        count++;
                    }
                }

                // When count is two, triangle cuts through scan.
                if (count == 2)
                {
                    // Sort x values of intersections.
                    int leftX, rightX, bottomIndex, topIndex;
                    // The crossings are ordered by x so the span always runs left to right,
                    // whatever the vertex order.
                    if (bufferX[0] < bufferX[1])
                    {
                        leftX = (int)Math.Floor(bufferX[0]);
                        rightX = (int)Math.Ceiling(bufferX[1]);
                        bottomIndex = 0;
                        topIndex = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(bufferX[1]);
                        rightX = (int)Math.Ceiling(bufferX[0]);
                        bottomIndex = 1;
                        topIndex = 0;
                    }

                    // Clip row coordinates to surface.
                    int startX = leftX;
                    int endX = rightX;
                    // startX is clipped to 0 and endX to width. endX is exclusive, so a span
                    // reaching 1000 on an 800-wide surface stops at column 799.
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Calculate step values for numeric differencial solutions for integration problem in x axis.
                    double stepC0 = (bufferC0[topIndex] - bufferC0[bottomIndex]) / (rightX - leftX);
                    double stepC1 = (bufferC1[topIndex] - bufferC1[bottomIndex]) / (rightX - leftX);
                    double stepC2 = (bufferC2[topIndex] - bufferC2[bottomIndex]) / (rightX - leftX);

                    // Entering values for numeric differencial solutions for integration problem in x axis.
                    double c0 = bufferC0[bottomIndex] + (startX - leftX) * stepC0;
                    double c1 = bufferC1[bottomIndex] + (startX - leftX) * stepC1;
                    double c2 = bufferC2[bottomIndex] + (startX - leftX) * stepC2;

                    // Fill all scan pixels.
                    for (int x = startX; x < endX; x++)
                    {
                        // Numeric differencial solutions for integration problem in x axis: Integrate curves of colors within a triangle.
                        c0 += stepC0;
                        c1 += stepC1;
                        c2 += stepC2;

                        rgbaColor[rIndex] = (byte)(c0 * 255.0 + 0.5);
                        rgbaColor[gIndex] = (byte)(c1 * 255.0 + 0.5);
                        rgbaColor[bIndex] = (byte)(c2 * 255.0 + 0.5);

                        // Four bytes at offset x * 4 of row y replace the pixel.
                        Buffer.BlockCopy(rgbaColor, 0, rgbaImage[y], x * 4, 4);
                    }
                }
            }
        }

        // Fills a Gouraud-shaded triangle scan by scan.
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ActivatorFactory[] triangle)
        {
            // Minimal and maximal y-axis value in triangle.
            double minY = triangle[0].colorHeader;
            // Flat-bitmap variant. The layout comes from the surface's concrete type, and pixel
            // (x, y) is written at byte offset (y * width + x) * 4 of the shared Array.
            double maxY = triangle[0].colorHeader;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].colorHeader)
                {
                    minY = triangle[i].colorHeader;
                }

                if (maxY < triangle[i].colorHeader)
                {
                    maxY = triangle[i].colorHeader;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startIndex = (int)Math.Floor(minY);
            int endIndex = (int)Math.Ceiling(maxY);
            if (startIndex < 0)
            {
                startIndex = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgbaColor = new byte[4];
            double[] bufferX = new double[3];
            double[] bufferC0 = new double[3];
            double[] bufferC1 = new double[3];
            double[] bufferC2 = new double[3];

            // Result raster.
            Array rgbaImage = null;
            int rIndex = 0;
            int gIndex = 0;
            int bIndex = 0;
            int aIndex = 0;
            // Int surfaces take B, G, R, A order and byte surfaces R, G, B, A; both put alpha at
            // index 3.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                rgbaImage = intSurface.Bitmap;
                aIndex = 3;
                rIndex = 2;
                gIndex = 1;
                bIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rIndex = 0;
                    gIndex = 1;
                    bIndex = 2;
                    aIndex = 3;
                    rgbaImage = byteSurface.Bitmap;
                }
            }

            // Alpha channel.
            rgbaColor[aIndex] = (byte)alpha;

            // Iterate among all triangle scans.
            if (endIndex >= height)
            {
                // Same row clipping as the strip overloads: rows from max(0, floor(min y)) to
                // min(height - 1, ceil(max y)).
                endIndex = height - 1;
            }
            for (int y = startIndex; y <= endIndex; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    // Vertices of triangle are pairwise points of line segments.
                    ActivatorFactory start = triangle[i];
                    ActivatorFactory end = triangle[(i + 1) % 3];

                    // Calculate two intersections for cut out scan when line segment (two triangle vertices) pass through it.
                    if (IntersectScan(y, start.nodeCount, start.colorHeader, end.nodeCount, end.colorHeader, ref bufferX[count]))
                    {
                        // Colors are interpolated along each crossed edge exactly as in the strip
                        // overloads.
                        bufferC0[count] = start.parentPropStore + (end.parentPropStore - start.parentPropStore) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        bufferC1[count] = start.managerCount + (end.managerCount - start.managerCount) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        bufferC2[count] = start.parentTimer + (end.parentTimer - start.parentTimer) * (y - start.colorHeader) / (end.colorHeader - start.colorHeader);
                        count++;
                    }
                }

                // When count is two, triangle cuts through scan.
                if (count == 2)
                {
                    // Sort x values of intersections.
                    int leftX, rightX, bottomIndex, topIndex;
                    // Sorted crossings as before: left floored, right ceiled, with each crossing's
                    // colors kept by bottomIndex and topIndex.
                    if (bufferX[0] < bufferX[1])
                    {
                        leftX = (int)Math.Floor(bufferX[0]);
                        rightX = (int)Math.Ceiling(bufferX[1]);
                        bottomIndex = 0;
                        topIndex = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(bufferX[1]);
                        rightX = (int)Math.Ceiling(bufferX[0]);
                        bottomIndex = 1;
                        topIndex = 0;
                    }

                    // Clip row coordinates to surface.
                    int startX = leftX;
                    int endX = rightX;
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Calculate step values for numeric differencial solutions for integration problem in x axis.
                    double stepC0 = (bufferC0[topIndex] - bufferC0[bottomIndex]) / (rightX - leftX);
                    double stepC1 = (bufferC1[topIndex] - bufferC1[bottomIndex]) / (rightX - leftX);
                    double stepC2 = (bufferC2[topIndex] - bufferC2[bottomIndex]) / (rightX - leftX);

                    // Entering values for numeric differencial solutions for integration problem in x axis.
                    double c0 = bufferC0[bottomIndex] + (startX - leftX) * stepC0;
                    double c1 = bufferC1[bottomIndex] + (startX - leftX) * stepC1;
                    // Clipped pixels on the left still advance the colors, so the visible part of
                    // the span keeps the gradient it would have unclipped.
                    double c2 = bufferC2[bottomIndex] + (startX - leftX) * stepC2;

                    // Fill all scan pixels.
                    for (int x = startX; x < endX; x++)
                    {
                        // Numeric differencial solutions for integration problem in x axis: Integrate curves of colors within a triangle.
                        c0 += stepC0;
                        c1 += stepC1;
                        c2 += stepC2;

                        rgbaColor[rIndex] = (byte)(c0 * 255.0 + 0.5);
                        rgbaColor[gIndex] = (byte)(c1 * 255.0 + 0.5);
                        rgbaColor[bIndex] = (byte)(c2 * 255.0 + 0.5);

                        // On a 100-wide surface, pixel (3, 2) is written at byte 812, which is int
                        // element 203 or the first of four bytes.
                        Buffer.BlockCopy(rgbaColor, 0, rgbaImage, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
