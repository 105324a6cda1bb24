/*
 * Fills a rendering surface with PDF shading colours, with one entry point per shading kind and
 * three overloads each: jagged int rows, jagged byte rows, and a flat PdfRenderingSurface that may
 * be int- or byte-backed. UpdatePage evaluates the shading function for every pixel through the
 * matrix that OpenNode builds. ExitSolution and EditResource first fill a 256-entry colour table
 * from Domain, then map each pixel through the inverted matrix to an axial or radial parameter t
 * that indexes it. DeploySelection and GenerateConfig pull vertices from a ConfigStream once
 * UncheckImage succeeds and pass triangles to AddView, which scan-converts them with LoadAspect.
 * Int-backed targets receive bytes in blue, green, red, alpha order and byte-backed ones in red,
 * green, blue, alpha order.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Has only static members and keeps no state between calls; each fill builds its own matrices,
    /// tables and scratch buffers, so separate fills never share data through this class.
    /// </summary>
    internal class ContextService
    {
        /// <summary>
        /// Number of entries in the colour lookup tables used by the axial and radial fills. Each
        /// entry takes four bytes, so a table is 1024 bytes, and a computed index is pinned into
        /// 0..nextWrapper-1 only when the matching Extend flag allows it.
        /// </summary>
        internal const int nextWrapper = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the space where UpdatePage tests
        /// Domain and evaluates the function: the inverse of the given matrix combined, through
        /// Multiply, with the inverse of the shading's own Matrix entry.
        /// </summary>
        private static PdfMatrix OpenNode(GraphicShading shading, PdfMatrix matrix)
        {
            #region Get Matrix
            // When the shading has no Matrix entry, or it is not an array, m0 keeps its
            // default-constructed value and is inverted as it is.
            PdfMatrix m0 = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                m0 = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            #endregion

            // Invert is called on new instances built from matrix and m0, so the caller's matrix
            // object is not the one inverted.
            PdfMatrix mTmp = new PdfMatrix(matrix);
            mTmp.Invert();
            PdfMatrix mM0 = new PdfMatrix(m0);
            mM0.Invert();

            mTmp.Multiply(mM0, true);

            return mTmp;
        }

        /// <summary>
        /// This finds the x where edge (x0,y0)-(x1,y1) crosses scanline y. It returns false for
        /// horizontal edges and for a y outside the edge's span. The lower end point counts as
        /// inside and the upper one does not, so a vertex shared by two edges reports one crossing.
        /// </summary>
        private static bool LoadAspect(int y, double x0, double y0, double x1, double y1,
            ref double x)
        {
            // A horizontal edge would make the interpolation below divide by zero; the two
            // neighbouring edges supply that row's crossings instead.
            if (y0 == y1) return false;

            // Both branches test the same half-open range [lower y, upper y) whichever way the
            // edge runs: for edge (0,10)-(0,0) the lower end is y1 = 0, so row 0 is inside and row
            // 10 is not.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                    return false;
            }
            else
            {
                if (y < y1 || y >= y0)
                    return false;
            }

            // Linear interpolation along the edge: for (0,0)-(10,20) and y = 5, x = 0 + 10 * 5 /
            // 20 = 2.5. x is written only on this path, so on false the caller's slot keeps
            // whatever it held before.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);

            return true;
        }

        /// <summary>
        /// Reads count vertices one at a time through a one-element buffer, so each HideConnection
        /// call fills exactly one new MenuItemLayout before it is added. The first failed read
        /// throws away everything read so far and returns null, which GenerateConfig treats as
        /// nothing to draw. A count of 0 returns an empty array without reading.
        /// </summary>
        private static MenuItemLayout[] ReadVertices(ConfigStream reader, int count, PdfMatrix matrix, int conversionMode)
        {
            List<MenuItemLayout> list = new List<MenuItemLayout>();
            MenuItemLayout[] buffer = new MenuItemLayout[1];
            while (list.Count < count)
            {
                buffer[0] = new MenuItemLayout();
                if (!reader.HideConnection(buffer, 0, 1, matrix, conversionMode))
                    return null;
                list.Add(buffer[0]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Function-based fill for int rows. Each pixel's integer coordinates go through OpenNode's
        /// matrix, pixels landing outside the Domain rectangle are left as they were, and the rest
        /// receive shading.CalculateColor converted to RGB. No lookup table is used, so the
        /// function runs once per covered pixel.
        /// </summary>
        internal static void UpdatePage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix mTmp = OpenNode(shading, matrix);
            if (mTmp == null)
                return;

            // Domain defaults to [0 1 0 1] when absent or not an array; a Domain array with fewer
            // than four numbers ends the fill with nothing drawn.
            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArr.Length < 4)
                return;

            double xMin = domainArr.GetElementAsNumber(0);
            double xMax = domainArr.GetElementAsNumber(1);
            double yMin = domainArr.GetElementAsNumber(2);
            double yMax = domainArr.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];

            // rgb[3] holds alpha, but this overload packs alpha from the parameter below and reads
            // only rgb[0..2].
            rgb[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    mTmp.TransformPoint(ref px, ref py);
                    // The bounds are inclusive: with Domain [0 1 0 1], a pixel mapping to (1, 0.5)
                    // is shaded and one mapping to (1.01, 0.5) is skipped, leaving the surface's
                    // existing value.
                    if (px < xMin || px > xMax || py < yMin || py > yMax) continue;

                    point[0] = px;
                    point[1] = py;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    // Packs 0xAARRGGBB. Alpha 255 with rgb (255,0,0) gives (255 << 24) + (255 <<
                    // 16) = 0xFFFF0000; alpha << 24 is negative for alpha above 127, but under
                    // default unchecked arithmetic the resulting bit pattern is the one shown.
                    bitmap[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Same mapping and Domain test as the int-row overload, but each row is a byte array with
        /// four bytes per pixel instead of one packed int.
        /// </summary>
        internal static void UpdatePage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix mTmp = OpenNode(shading, matrix);
            if (mTmp == null)
                return;

            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArr.Length < 4)
                return;

            double xMin = domainArr.GetElementAsNumber(0);
            double xMax = domainArr.GetElementAsNumber(1);
            double yMin = domainArr.GetElementAsNumber(2);
            double yMax = domainArr.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];

            // rgb[3] is filled once before the loop, and the block copy below takes all four
            // bytes, so each pixel is written as red, green, blue from the conversion followed by
            // alpha.
            rgb[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    mTmp.TransformPoint(ref px, ref py);
                    if (px < xMin || px > xMax || py < yMin || py > yMax) continue;

                    point[0] = px;
                    point[1] = py;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    // Byte offset x * 4 within row y: pixel 10 occupies bytes 40 to 43 of that
                    // row.
                    Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill: each pixel, mapped back through the inverse matrix, is projected onto the
        /// axis from (x0,y0) to (x1,y1), and the projection indexes a 256-entry colour table.
        /// Pixels before the start or past the end take the end colour only when the matching
        /// Extend flag is set; otherwise they are left untouched. Coords with fewer than four
        /// numbers draw nothing.
        /// </summary>
        internal static void ExitSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0.0;
            double domainEnd = 1.0;

            // Domain is optional here: a missing array, or one with fewer than two numbers, leaves
            // the parameter range at 0..1.
            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArr != null)
            {
                if (domainArr.Length > 1)
                {
                    domainStart = domainArr.GetElementAsNumber(0);
                    domainEnd = domainArr.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // Dividing the dot product by the squared axis length turns it into the fraction along
            // the axis without taking a square root.
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;
            // Table entries are laid out blue, green, red, alpha. The block copy moves these bytes
            // unchanged into the int row, which on little-endian hardware reads as the same
            // 0xAARRGGBB packing that UpdatePage builds.
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Entry i samples the function at domainStart + (domainEnd - domainStart) * i / 256:
            // with Domain [0 1], entry 0 uses 0, entry 128 uses 0.5 and entry 255 uses about
            // 0.996.
            for (int i = 0; i < ContextService.nextWrapper; i++)
            {
                input[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * i + alphaOffset] = (byte)alpha;
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    // Fraction along the axis times 255, truncated toward zero. Axis (0,0)-(100,0)
                    // and a pixel mapping to x = 50 give 50 * 100 / 10000 * 255 = 127.5, so index
                    // 127. Because of truncation, fractions between -1/255 and 0 give index 0 and
                    // are drawn without Extend.
                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= ContextService.nextWrapper)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // The four table bytes go to byte offset x * 4 of the int row, which is
                    // exactly element x.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row twin of the axial fill above. The projection and Extend rules are identical;
        /// only the table byte order differs.
        /// </summary>
        internal static void ExitSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0.0;
            double domainEnd = 1.0;

            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArr != null)
            {
                if (domainArr.Length > 1)
                {
                    domainStart = domainArr.GetElementAsNumber(0);
                    domainEnd = domainArr.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Red, green, blue, alpha per entry, so byte rows receive RGBA pixels straight from
            // the table.
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;

            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ContextService.nextWrapper; i++)
            {
                input[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * i + alphaOffset] = (byte)alpha;
                colorTable[4 * i + redOffset] = rgb[0];
                colorTable[4 * i + greenOffset] = rgb[1];
                colorTable[4 * i + blueOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    // Example: axis (0,0)-(0,200) and a pixel mapping to (30,-20) give a dot
                    // product of -20 * 200 = -4000, divided by 40000 is -0.1, times 255 is -25.5,
                    // so index -25, and the pixel stays untouched unless Extend[0] is true.
                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= ContextService.nextWrapper)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill: for each pixel it solves for the parameter t of the circle, interpolated
        /// between (x0,y0,r0) and (x1,y1,r1), that passes through the mapped pixel, then indexes a
        /// 256-entry colour table as the axial fill does. Pixels with no real solution, or whose
        /// chosen circle has a negative radius, are left untouched. Coords with fewer than six
        /// numbers draw nothing.
        /// </summary>
        internal static void EditResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArr != null && domainArr.Length > 1)
            {
                domainStart = domainArr.GetElementAsNumber(0);
                domainEnd = domainArr.GetElementAsNumber(1);
            }
            // From |p - c(t)|^2 = r(t)^2 with c(t) = c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0),
            // the t^2 coefficient is the squared centre distance minus the squared radius
            // difference. It depends only on Coords, so it is computed once; quadB and quadC,
            // computed per pixel, complete A t^2 + B t + C = 0.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix mTmp = new PdfMatrix(matrix);
            mTmp.Invert();

            bool endCircleInside = false;
            // True when the end circle lies inside the start circle, that is when the centre
            // distance, truncated to an integer, is less than r0 - r1. Example: centres 3 apart
            // with r0 = 10 and r1 = 5 give 3 < 5, so true. It decides which root is preferred
            // below.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                endCircleInside = true;

            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;
            int[][] bitmap = surface.Bitmap;

            double[] point = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // The table loop reuses the name x for the entry index; it has nothing to do with
            // pixel columns.
            for (int x = 0; x < ContextService.nextWrapper; x++)
            {
                point[0] = (domainEnd - domainStart) * x / 256 + domainStart;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * x + alphaOffset] = (byte)alpha;
                colorTable[4 * x + redOffset] = rgb[0];
                colorTable[4 * x + greenOffset] = rgb[1];
                colorTable[4 * x + blueOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    mTmp.TransformPoint(ref px, ref py);

                    // quadB and quadC are the linear and constant coefficients for this pixel p.
                    // Example with c0 = c1 = (0,0), r0 = 0, r1 = 100 and p = (50,0): quadA = 0 -
                    // 10000 = -10000, quadB = -2 * (0 + 0) = 0, quadC = 2500.
                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    // When quadA is zero the equation is linear and t = -C / B. This branch skips
                    // both the discriminant test and the negative-radius test below.
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // Continuing the example: discriminant = 0 - 4 * (-10000) * 2500 = 1e8,
                        // whose square root is 10000. A negative discriminant means no circle of
                        // the family passes through the pixel.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                            continue;
                        double sqrtDiscriminant = Math.Sqrt(discriminant);

                        double t1;
                        double t2;
                        // Dividing by a negative 2 * quadA reverses the order, so the roots are
                        // assigned the other way round to keep t1 <= t2 in both branches. In the
                        // example quadA < 0 gives t2 = -10000 / -20000 = 0.5 and t1 = 10000 /
                        // -20000 = -0.5.
                        if (quadA > 0)
                        {
                            t1 = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            t2 = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }
                        else
                        {
                            t2 = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            t1 = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }

                        // When the end circle is inside the start circle, the smaller root is
                        // taken unless it is negative and Extend[0] is off; otherwise the larger
                        // root is taken unless it exceeds 1 and Extend[1] is off. The example has
                        // endCircleInside false and t2 = 0.5 <= 1, so t = 0.5.
                        if (endCircleInside)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else
                        {
                            if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }
                        }

                        // A chosen root whose circle would have a negative radius is skipped
                        // without trying the other root; in the example r0 + 0.5 * 100 = 50
                        // passes.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // t = 0.5 gives (int)127.5 = 127. t = 1 gives 255, the last entry, so only t
                    // above 256/255 (about 1.0039) needs Extend[1] to be drawn.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= ContextService.nextWrapper)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row twin of the radial fill above: the same quadratic, root choice and range rules,
        /// with table entries laid out red, green, blue, alpha.
        /// </summary>
        internal static void EditResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArr != null)
            {
                if (domainArr.Length > 1)
                {
                    domainStart = domainArr.GetElementAsNumber(0);
                    domainEnd = domainArr.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix mTmp = new PdfMatrix(matrix);
            mTmp.Invert();

            bool endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }

            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] point = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int x = 0; x < ContextService.nextWrapper; x++)
            {
                point[0] = (domainEnd - domainStart) * x / 256 + domainStart;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * x + alphaOffset] = (byte)alpha;
                colorTable[4 * x + redOffset] = rgb[0];
                colorTable[4 * x + greenOffset] = rgb[1];
                colorTable[4 * x + blueOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    mTmp.TransformPoint(ref px, ref py);

                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    if (quadA == 0)
                    {
                        // Example with quadA = 0: c0 = (0,0), c1 = (10,0), r0 = 0, r1 = 10 give
                        // 100 - 100 = 0; for p = (5,0), quadB = -2 * (5 * 10) = -100 and quadC =
                        // 25, so t = 0.25, the circle centred at (2.5,0) with radius 2.5.
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                            continue;
                        double sqrtDiscriminant = Math.Sqrt(discriminant);

                        double t1;
                        double t2;
                        if (quadA > 0)
                        {
                            t1 = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            t2 = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }
                        else
                        {
                            t2 = (-quadB - sqrtDiscriminant) / (2 * quadA);
                            t1 = (-quadB + sqrtDiscriminant) / (2 * quadA);
                        }

                        if (endCircleInside)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else
                        {
                            if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }
                        }

                        // The radius test applies only to the root chosen above, so rejecting it
                        // does not fall back to the other root.
                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    // Truncation maps every t in [0, 1/255) to entry 0 and also sends slightly
                    // negative t there, as the axial index does.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= ContextService.nextWrapper)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh: reads vertices until the reader reports DisableTextFile, keeps
        /// a three-vertex window, and rasterises the window after every vertex read. Nothing is
        /// drawn if UncheckImage rejects the shading.
        /// </summary>
        internal static void DeploySelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            ConfigStream reader = new ConfigStream();
            if (!reader.UncheckImage(shading))
                return;

            MenuItemLayout[] vertices = new MenuItemLayout[3] { new MenuItemLayout(), new MenuItemLayout(), new MenuItemLayout() };

            while (!reader.DisableTextFile)
            {
                MenuItemLayout vertex = new MenuItemLayout();
                // The returned flag decides how the new vertex joins the window: 0 starts a fresh
                // triangle and reads two more vertices into slots 1 and 2; 1 builds on the last
                // two vertices; any other value keeps slot 0 and the last vertex.
                int edgeFlag = reader.UpdateClient(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        // The flags returned by these two reads are not checked; the triangle is
                        // drawn from whatever they filled in.
                        reader.UpdateClient(vertices[i], matrix, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        // Flag 1 example: window (A,B,C) plus new D becomes (B,C,D). Any other
                        // non-zero flag gives (A,C,D), sharing vertex A with the previous
                        // triangle.
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // Drawn once per loop pass. If the stream starts with a non-zero flag, the
                // triangle drawn still includes the initial MenuItemLayout objects created before
                // the loop.
                ContextService.AddView(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Byte-row twin of the free-form mesh walk; the window rules are the same and triangles go
        /// to the byte-row AddView.
        /// </summary>
        internal static void DeploySelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            ConfigStream reader = new ConfigStream();
            if (!reader.UncheckImage(shading))
                return;

            MenuItemLayout[] vertices = new MenuItemLayout[3] { new MenuItemLayout(), new MenuItemLayout(), new MenuItemLayout() };

            while (!reader.DisableTextFile)
            {
                MenuItemLayout vertex = new MenuItemLayout();
                int edgeFlag = reader.UpdateClient(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.UpdateClient(vertices[i], matrix, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                ContextService.AddView(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Lattice mesh: vertices arrive row by row, verticesPerRow at a time, and each pair of
        /// adjacent rows is split into two triangles per cell. Only two rows are held, in one array
        /// whose halves swap roles each pass. The loop ends the first time a full row cannot be
        /// read.
        /// </summary>
        internal static void GenerateConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // VerticesPerRow defaults to 0 when absent, which fails the check; fewer than two
            // leaves no cells, and the upper bound keeps verticesPerRow * 2 from overflowing int.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            ConfigStream reader = new ConfigStream();
            if (!reader.UncheckImage(shading))
                return;

            // Both halves are filled at first, so the first pass triangulates the first two rows
            // before anything more is read.
            MenuItemLayout[] vertices = ContextService.ReadVertices(reader, verticesPerRow * 2, matrix, conversionMode);
            if (vertices == null)
                return;

            // With three vertices per row, the first pass uses offset 0 as current and 3 as next;
            // the second pass uses 3 and 0 and reads the new row into elements 0..2.
            int currentRow = 0;
            bool nextRowRead = true;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;

                // The loop stops only when the reader cannot deliver a full next row. Each pass
                // after the first overwrites the half that is not current.
                if (!nextRowRead && !reader.HideConnection(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;
                nextRowRead = false;

                // AddView uses the three slots right away, so overwriting slot 2 after the first
                // call does not disturb the triangle already drawn.
                MenuItemLayout[] triangle = new MenuItemLayout[3];
                // The cell between columns i-1 and i gives triangles (cur[i], next[i-1], cur[i-1])
                // and (cur[i], next[i-1], next[i]). With three per row and offsets 0 and 3, the
                // first pass draws (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];

                    ContextService.AddView(surface, alpha, triangle);

                    // Only slot 2 changes, so the second triangle shares the edge cur[i] to
                    // next[i-1] with the first and the two cover the cell.
                    triangle[2] = vertices[nextOffset + i];

                    ContextService.AddView(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Byte-row twin of the lattice fill; rows are read, swapped and triangulated the same way.
        /// </summary>
        internal static void GenerateConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            ConfigStream reader = new ConfigStream();
            if (!reader.UncheckImage(shading))
                return;

            // Both rows come from ReadVertices, so a stream too short for two full rows draws
            // nothing at all, not even part of the first row.
            MenuItemLayout[] vertices = ContextService.ReadVertices(reader, verticesPerRow * 2, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            bool nextRowRead = true;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;

                if (!nextRowRead && !reader.HideConnection(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;
                nextRowRead = false;

                MenuItemLayout[] triangle = new MenuItemLayout[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];

                    ContextService.AddView(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];

                    ContextService.AddView(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scanline fill of one triangle with interpolated colour: for each surface row in its
        /// vertical span it finds two edge crossings with LoadAspect, interpolates colour at each
        /// crossing, then steps colour linearly across the span. The code uses nextWrapper as x,
        /// lockList as y, and optionsHandle, wrapperDisposed and currentAddress as red, green and
        /// blue scaled to 0..1.
        /// </summary>
        private static void AddView(PdfStripRenderingSurface<int> surface, int alpha, MenuItemLayout[] triangle)
        {
            double minY = triangle[0].lockList;
            double maxY = triangle[0].lockList;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].lockList)
                {
                    minY = triangle[i].lockList;
                }
                if (maxY < triangle[i].lockList)
                {
                    maxY = triangle[i].lockList;
                }
            }
            // A triangle whose vertices share one y has no rows to fill and returns before any
            // span is computed.
            if (minY == maxY)
                return;

            // Rows run from floor(minY) to ceil(maxY), clipped to 0 and height-1. Example: y from
            // 2.3 to 7.6 visits rows 2 to 8; LoadAspect rejects rows that cross no edge.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaOffset] = (byte)alpha;

            if (endY >= height)
                endY = height - 1;
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    MenuItemLayout v0 = triangle[i];
                    MenuItemLayout v1 = triangle[(i + 1) % 3];
                    if (ContextService.LoadAspect(y, v0.nextWrapper, v0.lockList, v1.nextWrapper, v1.lockList, ref xs[count]))
                    {
                        // Colour at a crossing uses the same fraction along the edge as x: an edge
                        // from y = 0 with red 0 to y = 10 with red 1 gives red 0.5 at row 5.
                        // LoadAspect returned true, so the edge is not horizontal and the divisor
                        // is non-zero.
                        reds[count] = v0.optionsHandle + (v1.optionsHandle - v0.optionsHandle) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        greens[count] = v0.wrapperDisposed + (v1.wrapperDisposed - v0.wrapperDisposed) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        blues[count] = v0.currentAddress + (v1.currentAddress - v0.currentAddress) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        count++;
                    }
                }
                // Rows that only touch a vertex are skipped rather than guessed.
                if (count != 2)
                    continue;

                int xLeft, xRight, left, right;
                // The two crossings are sorted; the left one is floored and the right one ceiled
                // so that partly covered pixels at both ends are included. Example: crossings 5
                // and 0 give left = 1, xLeft = 0 and xRight = 5.
                if (xs[0] < xs[1])
                {
                    xLeft = (int)Math.Floor(xs[0]);
                    xRight = (int)Math.Ceiling(xs[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    xLeft = (int)Math.Floor(xs[1]);
                    xRight = (int)Math.Ceiling(xs[0]);
                    left = 1;
                    right = 0;
                }

                int startX = xLeft;
                int endX = xRight;

                // Clipping narrows only the loop range; xLeft and xRight stay unclipped, so the
                // colour step keeps the triangle's real gradient.
                if (startX < 0)
                    startX = 0;
                if (endX > width)
                    endX = width;

                double redStep = (reds[right] - reds[left]) / (xRight - xLeft);
                double greenStep = (greens[right] - greens[left]) / (xRight - xLeft);
                double blueStep = (blues[right] - blues[left]) / (xRight - xLeft);

                // Colour is advanced to startX first: a span with xLeft = -4 clipped to startX = 0
                // begins four steps in.
                double red = reds[left] + (startX - xLeft) * redStep;
                double green = greens[left] + (startX - xLeft) * greenStep;
                double blue = blues[left] + (startX - xLeft) * blueStep;

                // Colour is stepped before each write, so pixel x gets the value x - xLeft + 1
                // steps from the left crossing: with red 0 at xLeft = 0 and red 1 at xRight = 5,
                // pixels 0 to 4 get 0.2, 0.4, 0.6, 0.8 and 1.0.
                for (int x = startX; x < endX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    // Channels in 0..1 scale to 0..255 with rounding: 0.5 * 255 + 0.5 = 128, so
                    // the byte is 128.
                    pixel[redOffset] = (byte)(red * 255 + 0.5);
                    pixel[greenOffset] = (byte)(green * 255 + 0.5);
                    pixel[blueOffset] = (byte)(blue * 255 + 0.5);

                    // Row y at byte offset x * 4: the four pixel bytes overwrite element x of the
                    // int row.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row twin of the triangle fill above; the geometry is identical and pixel bytes are
        /// ordered red, green, blue, alpha.
        /// </summary>
        private static void AddView(PdfStripRenderingSurface<byte> surface, int alpha, MenuItemLayout[] triangle)
        {
            double minY = triangle[0].lockList;
            double maxY = triangle[0].lockList;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].lockList)
                {
                    minY = triangle[i].lockList;
                }
                if (maxY < triangle[i].lockList)
                {
                    maxY = triangle[i].lockList;
                }
            }
            if (minY == maxY)
                return;

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaOffset] = (byte)alpha;

            if (endY >= height)
                endY = height - 1;
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    MenuItemLayout v0 = triangle[i];
                    MenuItemLayout v1 = triangle[(i + 1) % 3];
                    if (ContextService.LoadAspect(y, v0.nextWrapper, v0.lockList, v1.nextWrapper, v1.lockList, ref xs[count]))
                    {
                        reds[count] = v0.optionsHandle + (v1.optionsHandle - v0.optionsHandle) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        greens[count] = v0.wrapperDisposed + (v1.wrapperDisposed - v0.wrapperDisposed) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        blues[count] = v0.currentAddress + (v1.currentAddress - v0.currentAddress) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        count++;
                    }
                }
                if (count != 2)
                    continue;

                int xLeft, xRight, left, right;
                if (xs[0] < xs[1])
                {
                    xLeft = (int)Math.Floor(xs[0]);
                    xRight = (int)Math.Ceiling(xs[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    xLeft = (int)Math.Floor(xs[1]);
                    xRight = (int)Math.Ceiling(xs[0]);
                    left = 1;
                    right = 0;
                }

                int startX = xLeft;
                int endX = xRight;

                if (startX < 0)
                    startX = 0;
                // endX is exclusive, so clipping it to width keeps the last write at pixel
                // width-1.
                if (endX > width)
                    endX = width;

                double redStep = (reds[right] - reds[left]) / (xRight - xLeft);
                double greenStep = (greens[right] - greens[left]) / (xRight - xLeft);
                double blueStep = (blues[right] - blues[left]) / (xRight - xLeft);

                double red = reds[left] + (startX - xLeft) * redStep;
                double green = greens[left] + (startX - xLeft) * greenStep;
                double blue = blues[left] + (startX - xLeft) * blueStep;

                for (int x = startX; x < endX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redOffset] = (byte)(red * 255 + 0.5);
                    pixel[greenOffset] = (byte)(green * 255 + 0.5);
                    pixel[blueOffset] = (byte)(blue * 255 + 0.5);

                    // Offset x * 4 in the byte row: pixel 7 takes bytes 28 to 31.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Whole-surface function-based fill: the surface's type is tested, int-backed surfaces get
        /// packed ARGB values, byte-backed ones get four bytes per pixel, and any other surface
        /// type receives nothing. The bitmap is one flat array, so pixel (x,y) is at element y *
        /// width + x.
        /// </summary>
        internal static void UpdatePage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix mTmp = OpenNode(shading, matrix);
            if (mTmp == null)
                return;

            // Domain is handled as in the strip overloads: default [0 1 0 1], and a shorter array
            // means nothing is drawn.
            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArr.Length < 4)
                return;

            double xMin = domainArr.GetElementAsNumber(0);
            double xMax = domainArr.GetElementAsNumber(1);
            double yMin = domainArr.GetElementAsNumber(2);
            double yMax = domainArr.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            // The surface type is tested once, outside the loops; each branch then runs its own
            // copy of the per-pixel mapping.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        mTmp.TransformPoint(ref px, ref py);
                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                            continue;

                        point[0] = px;
                        point[1] = py;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                        // Example: on a surface 100 wide, pixel (3,2) writes element 2 * 100 + 3 =
                        // 203.
                        bitmap[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double px = x;
                            double py = y;
                            mTmp.TransformPoint(ref px, ref py);
                            if (px < xMin || px > xMax || py < yMin || py > yMax)
                                continue;

                            point[0] = px;
                            point[1] = py;

                            color = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                            // The byte offset is the element index times four: pixel (3,2) of a
                            // surface 100 wide starts at byte 812.
                            Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Whole-surface axial fill. The backing array is held as System.Array so that one
        /// Buffer.BlockCopy call serves both int[] and byte[] bitmaps, and the byte order is chosen
        /// by surface type.
        /// </summary>
        internal static void ExitSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0.0;
            double domainEnd = 1.0;

            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArr != null)
            {
                if (domainArr.Length > 1)
                {
                    domainStart = domainArr.GetElementAsNumber(0);
                    domainEnd = domainArr.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // For any other surface type the offsets stay zero and bitmap stays null; the null
            // test below then skips the whole fill, colour table included.
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < ContextService.nextWrapper; i++)
                {
                    input[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * i + alphaOffset] = (byte)alpha;
                    colorTable[4 * i + redOffset] = rgb[0];
                    colorTable[4 * i + greenOffset] = rgb[1];
                    colorTable[4 * i + blueOffset] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= ContextService.nextWrapper)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }

                        // Buffer.BlockCopy counts in bytes for both array types, so (y * width +
                        // x) * 4 addresses pixel (x,y) in an int[] just as in a byte[].
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Whole-surface radial fill, with the same quadratic and root choice as the strip
        /// versions, writing through a System.Array bitmap chosen by surface type.
        /// </summary>
        internal static void EditResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArr != null && domainArr.Length > 1)
            {
                domainStart = domainArr.GetElementAsNumber(0);
                domainEnd = domainArr.GetElementAsNumber(1);
            }
            // quadA and endCircleInside depend only on Coords, so they are computed before the
            // surface type is checked, even when nothing ends up drawn.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix mTmp = new PdfMatrix(matrix);
            mTmp.Invert();

            bool endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }

            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < ContextService.nextWrapper; i++)
                {
                    input[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * i + alphaOffset] = (byte)alpha;
                    colorTable[4 * i + redOffset] = rgb[0];
                    colorTable[4 * i + greenOffset] = rgb[1];
                    colorTable[4 * i + blueOffset] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        mTmp.TransformPoint(ref px, ref py);

                        double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                        double t;
                        if (quadA == 0)
                        {
                            // The linear case places the pixel on the circle where |p - c(t)|
                            // equals r(t); B is the slope of that difference in t and C its value
                            // at t = 0.
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                                continue;
                            double sqrtDiscriminant = Math.Sqrt(discriminant);

                            double t1;
                            double t2;
                            if (quadA > 0)
                            {
                                t1 = (-quadB - sqrtDiscriminant) / (2 * quadA);
                                t2 = (-quadB + sqrtDiscriminant) / (2 * quadA);
                            }
                            else
                            {
                                t2 = (-quadB - sqrtDiscriminant) / (2 * quadA);
                                t1 = (-quadB + sqrtDiscriminant) / (2 * quadA);
                            }

                            // Example with the end circle inside: c0 = c1 = (0,0), r0 = 100, r1 =
                            // 0 and p = (50,0) give quadA = -10000, quadB = 20000, quadC = -7500,
                            // roots t1 = 0.5 and t2 = 1.5; t1 >= 0, so t = 0.5 and the radius is
                            // 100 - 50 = 50.
                            if (endCircleInside)
                            {
                                if (t1 >= 0 || shading.Extend[0])
                                {
                                    t = t1;
                                }
                                else
                                {
                                    t = t2;
                                }
                            }
                            else
                            {
                                if (t2 <= 1 || shading.Extend[1])
                                {
                                    t = t2;
                                }
                                else
                                {
                                    t = t1;
                                }
                            }

                            if (r0 + t * (r1 - r0) < 0)
                                continue;
                        }

                        int index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        if (index >= ContextService.nextWrapper)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }

                        // Same byte-counted copy as in the axial fill: table entry index lands on
                        // pixel (x,y) of either array type.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Whole-surface twin of the free-form mesh walk; triangles go to the System.Array-based
        /// AddView.
        /// </summary>
        internal static void DeploySelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            ConfigStream reader = new ConfigStream();
            if (!reader.UncheckImage(shading))
                return;

            MenuItemLayout[] vertices = new MenuItemLayout[3] { new MenuItemLayout(), new MenuItemLayout(), new MenuItemLayout() };

            while (!reader.DisableTextFile)
            {
                MenuItemLayout vertex = new MenuItemLayout();
                int edgeFlag = reader.UpdateClient(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.UpdateClient(vertices[i], matrix, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                ContextService.AddView(surface, alpha, vertices);
            }
        }

        /// <summary>
        /// Whole-surface twin of the lattice fill; rows swap halves and are split into triangles
        /// exactly as in the strip versions.
        /// </summary>
        internal static void GenerateConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            ConfigStream reader = new ConfigStream();
            if (!reader.UncheckImage(shading))
                return;

            MenuItemLayout[] vertices = ContextService.ReadVertices(reader, verticesPerRow * 2, matrix, conversionMode);
            if (vertices == null)
                return;

            int currentRow = 0;
            bool nextRowRead = true;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;

                if (!nextRowRead && !reader.HideConnection(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                    return;
                nextRowRead = false;

                MenuItemLayout[] triangle = new MenuItemLayout[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];

                    ContextService.AddView(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];

                    ContextService.AddView(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Whole-surface triangle fill: it picks the backing array and byte order by surface type,
        /// as the axial and radial fills do, then rasterises exactly as the strip versions.
        /// </summary>
        private static void AddView(PdfRenderingSurface surface, int alpha, MenuItemLayout[] triangle)
        {
            double minY = triangle[0].lockList;
            double maxY = triangle[0].lockList;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].lockList)
                {
                    minY = triangle[i].lockList;
                }
                if (maxY < triangle[i].lockList)
                {
                    maxY = triangle[i].lockList;
                }
            }
            if (minY == maxY)
                return;

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
                startY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            pixel[alphaOffset] = (byte)alpha;

            // endY is clipped after startY, so a triangle entirely below the surface gives startY
            // above endY and the row loop does not run.
            if (endY >= height)
                endY = height - 1;
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    MenuItemLayout v0 = triangle[i];
                    MenuItemLayout v1 = triangle[(i + 1) % 3];
                    if (ContextService.LoadAspect(y, v0.nextWrapper, v0.lockList, v1.nextWrapper, v1.lockList, ref xs[count]))
                    {
                        reds[count] = v0.optionsHandle + (v1.optionsHandle - v0.optionsHandle) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        greens[count] = v0.wrapperDisposed + (v1.wrapperDisposed - v0.wrapperDisposed) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        blues[count] = v0.currentAddress + (v1.currentAddress - v0.currentAddress) * (y - v0.lockList) / (v1.lockList - v0.lockList);
                        count++;
                    }
                }
                if (count != 2)
                    continue;

                int xLeft, xRight, left, right;
                if (xs[0] < xs[1])
                {
                    xLeft = (int)Math.Floor(xs[0]);
                    xRight = (int)Math.Ceiling(xs[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    xLeft = (int)Math.Floor(xs[1]);
                    xRight = (int)Math.Ceiling(xs[0]);
                    left = 1;
                    right = 0;
                }

                int startX = xLeft;
                int endX = xRight;

                if (startX < 0)
                    startX = 0;
                if (endX > width)
                    endX = width;

                double redStep = (reds[right] - reds[left]) / (xRight - xLeft);
                double greenStep = (greens[right] - greens[left]) / (xRight - xLeft);
                double blueStep = (blues[right] - blues[left]) / (xRight - xLeft);

                double red = reds[left] + (startX - xLeft) * redStep;
                double green = greens[left] + (startX - xLeft) * greenStep;
                double blue = blues[left] + (startX - xLeft) * blueStep;

                for (int x = startX; x < endX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redOffset] = (byte)(red * 255 + 0.5);
                    pixel[greenOffset] = (byte)(green * 255 + 0.5);
                    pixel[blueOffset] = (byte)(blue * 255 + 0.5);

                    // Pixel (x,y) starts at byte (y * width + x) * 4 of the flat bitmap, whichever
                    // element type backs it.
                    Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
