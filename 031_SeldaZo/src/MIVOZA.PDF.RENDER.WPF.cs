/*
 * Paints PDF shading patterns pixel by pixel into rendering surfaces. Function-based, axial and
 * radial shadings map each device pixel back through the inverted CTM (and, for function shadings,
 * the inverted shading Matrix) and evaluate the colour there. Free-form and lattice triangle
 * meshes are read vertex by vertex and scan-converted with Gouraud colour interpolation through
 * FillTriangle, which uses IntersectEdge for every scanline crossing. Each shading kind has three
 * overloads with the same maths: jagged int rows holding packed ARGB, jagged byte rows holding
 * RGBA, and a base surface resolved at run time to a flat int or byte bitmap. Pixels a shading
 * does not reach are left as they were, so earlier content shows through.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Holds only static painters and one constant; every call allocates its own work buffers, so
    /// no state carries over from one call to the next.
    /// </summary>
    internal class AssemblyLayout
    {
        /// <summary>
        /// Number of entries in the axial and radial colour tables. Each entry takes 4 bytes, so a
        /// table is 1024 bytes, and a computed index must fall in 0 to 255 to be used without
        /// clamping or skipping.
        /// </summary>
        internal const int uriInitialized = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate space
        /// by combining the inverse of the CTM with the inverse of the shading dictionary's Matrix.
        /// Only the function-shading painters use it, so that they can test each pixel against
        /// their Domain rectangle.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix ctm)
        {
            //取得shading的matrix
            PdfMatrix ltc = new PdfMatrix();

            // Matrix is optional; when the entry is absent or is not an array, the
            // default-constructed matrix above is kept.
            PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrix != null)
            {
                // Entries 0 to 5 fill the matrix in PDF order a, b, c, d, e, f.
                ltc = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
            }

            PdfMatrix inverseGC = new PdfMatrix(ctm);

            // Inverting ctm alone gives the device-to-user mapping that the other painters build
            // inline for themselves.
            inverseGC.Invert();
            
            PdfMatrix inverseShader = new PdfMatrix(ltc);

            inverseShader.Invert();

            // Combining in the inverted shading matrix carries the mapping one step further, into
            // shading space; each painter then calls TransformPoint with the result once per
            // pixel.
            inverseGC.Multiply(inverseShader, true);

            return inverseGC;
        }
        /// <summary>
        /// Finds where the scanline at integer row y crosses the edge from (x0,y0) to (x1,y1),
        /// writes that x into the ref argument and returns true. Both ends of the edge count, so a
        /// row through a vertex is reported for each edge that meets there.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge would divide by zero in the interpolation below, so it never
            // reports a crossing; the triangle's other two edges supply that row.
            if (y0 == y1)
            {
                return false;
            }

            // The range test puts the lower endpoint first, so the edge may run in either
            // direction.
            if (y0 < y1)
            {
                if (y < y0 || y > y1)
                {
                    return false;
                }
            }
            else
            {
                if (y < y1 || y > y0)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. For example, with endpoints (0,0) and (10,20)
            // and y = 5, x = 0 + 10 * 5 / 20 = 2.5.
            x = x0 + ((x1 - x0) * (y - y0) / (y1 - y0));

            return true;
        }

        /// <summary>
        /// Paints a function-based shading into jagged int rows. Every pixel is mapped into shading
        /// space and kept only if it falls inside the Domain rectangle. The shading function is
        /// then evaluated at that point, and the result is stored as one packed ARGB int.
        /// </summary>
        internal static void DisposeMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //获取除梯度反变换矩阵
            PdfMatrix htc = GetInverseShadingMatrix(shading, ctm);

            if (htc == null)
            {
                return;
            }

            // In this painter Domain is read as [xmin xmax ymin ymax]. When Domain is absent or
            // has fewer than four numbers, nothing is drawn.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain == null || domain.Length < 4)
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

            int[][] bitmap = surface.Bitmap;

            // Pixel (x, y) is mapped from its integer coordinates as they are, with no half-pixel
            // offset.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;

                    double py = y;
                    //反向取得pdf空间坐标
                    htc.TransformPoint(ref px, ref py);

                    // The bounds are inclusive. A pixel that maps outside the rectangle keeps
                    // whatever the surface already held.
                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                    {
                        continue;
                    }

                    point[0] = px;
                    point[1] = py;

                    // point is reused for every pixel. The shading function receives the
                    // shading-space (x, y) pair and returns components in the shading's colour
                    // space, which ConvertToRgb then turns into bytes.
                    color = shading.CalculateColor(point);

                    //转换颜色
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);

                    // Packs the colour as 0xAARRGGBB; for example, alpha 255 with rgb (255, 128,
                    // 0) gives 0xFFFF8000.
                    bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }
        /// <summary>
        /// The same function-shading walk as the int overload, except that each row is a byte array
        /// holding four bytes per pixel in R, G, B, A order.
        /// </summary>
        internal static void DisposeMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //获取除梯度反变换矩阵
            PdfMatrix htc = GetInverseShadingMatrix(shading, ctm);

            if (htc == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain == null || domain.Length < 4)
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

            // Alpha is written once into byte 3, and the whole four-byte buffer is copied for
            // every pixel. Alpha therefore survives only while the per-pixel conversion writes no
            // further than bytes 0 to 2.
            rgba[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;

                    double py = y;
                    //反向取得pdf空间坐标
                    htc.TransformPoint(ref px, ref py);

                    // Pixels outside the Domain rectangle are skipped and keep their previous
                    // bytes.
                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                    {
                        continue;
                    }

                    point[0] = px;
                    point[1] = py;

                    color = shading.CalculateColor(point);

                    //转换颜色
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);

                    // Pixel x starts at byte x * 4 of its row, and the R, G, B, A bytes are copied
                    // as they stand.
                    Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Paints an axial shading into jagged int rows. Each pixel is projected onto the axis
        /// running from the Coords start point to the end point, and the projection selects one of
        /// 256 precomputed colours. Extend decides what happens to pixels beyond either end of the
        /// axis.
        /// </summary>
        internal static void CloseDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //计算坐标(axial)
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold at least x0 y0 x1 y1; otherwise nothing is drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            //取得domain(axial)
            double xDs = 0;
            // When no usable Domain is present, the parameter runs from 0 to 1. Only the first two
            // Domain entries are read.
            double xDx = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                xDs = domain.GetElementAsNumber(0);
                xDx = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // Dividing by the squared axis length normalises the projection, so the start point
            // maps to 0 and the end point maps to 1.
            double lengthSquared = dx * dx + dy * dy;
            // Axial Coords are given in user space, so inverting the CTM alone is enough to map a
            // pixel onto them.
            PdfMatrix htc = new PdfMatrix(ctm);
            htc.Invert();
            int[][] bitmap = surface.Bitmap;
            // With blue, green, red and alpha at bytes 0 to 3, a table entry copied into an int
            // reads back as 0xAARRGGBB on a little-endian machine. That is the same packing the
            // function painter writes.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[AssemblyLayout.uriInitialized * 4];
            byte[] rgb = new byte[3];


            // Samples the Domain at 256 even steps using input = start + (end - start) * t / 256.
            // For Domain [0 1], entry 0 gets 0, entry 128 gets 0.5 and entry 255 gets 0.99609375.
            for (int t = 0; t < AssemblyLayout.uriInitialized; t++)
            {
                input[0] = ((xDx - xDs) * t / 256.0) + xDs;

                color = shading.CalculateColor(input);

                //转换颜色
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

                // Every entry carries the same alpha, so copying one entry writes a complete
                // pixel.
                colorTable[(t * 4) + alphaIndex] = (byte)alpha;
                colorTable[(t * 4) + redIndex] = rgb[0];
                colorTable[(t * 4) + greenIndex] = rgb[1];
                colorTable[(t * 4) + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;

                    double py = y;
                    //反向取得pdf空间坐标
                    htc.TransformPoint(ref px, ref py);

                    // Projects the pixel onto the axis as ((p - p0) · d) / |d|², scales the result
                    // by 255 and truncates toward zero. For Coords (0,0)-(100,0) and a pixel
                    // mapping to (50, 7), this is 5000 / 10000 = 0.5, giving index (int)127.5 =
                    // 127.
                    int index = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255.0);

                    // A negative index means the pixel lies before the start point. With Extend[0]
                    // it takes the first colour; otherwise it is left alone.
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
                    else if (index >= AssemblyLayout.uriInitialized)
                    {
                        // Past the end, Extend[1] clamps the index to the last entry, 255, and
                        // without it the pixel is skipped. Index 255 itself covers projections
                        // from 1 up to just under 256/255.
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Buffer.BlockCopy counts in bytes, so x * 4 is the byte offset of int pixel x
                    // within its row, and one call copies an entry's four bytes.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Axial painter for byte rows. It uses the same projection and Extend handling as the int
        /// overload, with table entries laid out R, G, B, A to match the byte pixel order.
        /// </summary>
        internal static void CloseDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //计算坐标(axial)
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            //取得domain(axial)
            double xDs = 0;
            double xDx = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            // Domain is optional. An array with fewer than two entries is ignored, and [0 1] is
            // kept.
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    xDs = domain.GetElementAsNumber(0);
                    xDx = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix htc = new PdfMatrix(ctm);
            htc.Invert();
            // Byte positions R, G, B, A let each table entry be copied into a byte row as it
            // stands.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[AssemblyLayout.uriInitialized * 4];
            byte[] rgb = new byte[3];


            // Filling the table before the pixel loop means the shading function runs 256 times
            // per call, whatever the surface size.
            for (int t = 0; t < AssemblyLayout.uriInitialized; t++)
            {
                input[0] = ((xDx - xDs) * t / 256.0) + xDs;

                color = shading.CalculateColor(input);

                //转换颜色
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

                colorTable[(t * 4) + alphaIndex] = (byte)alpha;
                colorTable[(t * 4) + redIndex] = rgb[0];
                colorTable[(t * 4) + greenIndex] = rgb[1];
                colorTable[(t * 4) + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;

                    double py = y;
                    //反向取得pdf空间坐标
                    htc.TransformPoint(ref px, ref py);

                    // For example, Coords (0,0)-(0,200) with a pixel mapping to (3, 50) give 10000
                    // / 40000 = 0.25, and the index is (int)63.75 = 63.
                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);

                    // Before the start point, Extend[0] clamps to entry 0; otherwise the pixel is
                    // skipped.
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
                    else if (index >= AssemblyLayout.uriInitialized)
                    {
                        // Beyond the end point, Extend[1] clamps to entry 255; otherwise the pixel
                        // is skipped.
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies the entry's four bytes to byte offset x * 4 of row y.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Paints a radial shading into jagged int rows. For each pixel it solves for the parameter
        /// s of the circle centred at c0 + s(c1 - c0) with radius r0 + s(r1 - r0) that passes
        /// through the pixel. It then looks s up in a 256-entry colour table.
        /// </summary>
        internal static void SelectDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //radial
            //计算坐标
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold x0 y0 r0 x1 y1 r1; any shorter array draws nothing.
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

            //取得domain
            double xDs = 0;
            double xDx = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    xDs = domain.GetElementAsNumber(0);
                    xDx = domain.GetElementAsNumber(1);
                }
            }

            // The quadratic coefficient |c1 - c0|² - (r1 - r0)² does not depend on the pixel. It
            // is zero when the centre distance equals the radius difference, and in that case the
            // per-pixel equation becomes linear.
            double coefA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix htc = new PdfMatrix(ctm);

            htc.Invert();

            bool endInsideStart = false;

            // endInsideStart marks an end circle lying wholly inside the start circle: r0 > r1,
            // and the centre distance, truncated to an integer, is below r0 - r1. For example, c0
            // = (0,0), r0 = 100, c1 = (10,0), r1 = 50 gives distance 10, which is below 50.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // Blue, green, red and alpha at bytes 0 to 3 make each copied entry read as 0xAARRGGBB
            // in an int on a little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[AssemblyLayout.uriInitialized * 4];
            byte[] rgb = new byte[3];


            // Builds 256 colours across the Domain with the same step as the axial painter.
            for (int t = 0; t < AssemblyLayout.uriInitialized; t++)
            {
                input[0] = ((xDx - xDs) * t / 256.0) + xDs;

                color = shading.CalculateColor(input);

                //转换颜色
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

                colorTable[(t * 4) + alphaIndex] = (byte)alpha;
                colorTable[(t * 4) + redIndex] = rgb[0];
                colorTable[(t * 4) + greenIndex] = rgb[1];
                colorTable[(t * 4) + blueIndex] = rgb[2];
            }


            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;

                    double py = y;

                    htc.TransformPoint(ref px, ref py);

                    // coefB and coefC complete the equation |p - c(s)|² = r(s)², written as
                    // coefA·s² + coefB·s + coefC = 0, where p is the pixel in user space.
                    double coefB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double coefC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);
                    double s;

                    // In the linear case, s = -coefC / coefB.
                    if (coefA == 0)
                    {
                        s = -coefC / coefB;
                    }
                    else
                    {
                        double discriminant = coefB * coefB - 4 * coefA * coefC;

                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so the pixel keeps its previous colour.
                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double s1;
                        double s2;

                        // Dividing by a negative coefA flips the order of the roots. The swap
                        // keeps s1 as the smaller root and s2 as the larger.
                        if (coefA > 0)
                        {
                            s1 = (-coefB - root) / (2 * coefA);
                            s2 = (-coefB + root) / (2 * coefA);
                        }
                        else
                        {
                            s2 = (-coefB - root) / (2 * coefA);
                            s1 = (-coefB + root) / (2 * coefA);
                        }

                        // The code normally prefers the larger root, the later circle along the
                        // blend, but prefers the smaller one when the end circle sits inside the
                        // start circle. The preferred root is given up only when it falls outside
                        // 0..1 on a side that has no Extend.
                        if (endInsideStart)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        //判断半径大于0
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            // A root that gives r0 + s(r1 - r0) below zero would need a circle of
                            // negative radius, so the pixel is left untouched.
                            continue;
                        }
                    }

                    // Worked case: Coords 0 0 0 0 0 100 and a pixel mapping to (50, 0) give coefA
                    // = -10000, coefB = 0 and coefC = 2500. The discriminant is 1e8, so s1 = -0.5
                    // and s2 = 0.5. s2 is within 1 and its radius, 50, is positive, so the index
                    // is (int)127.5 = 127.
                    int index = (int)(s * 255.0);

                    // s below 0 uses entry 0 only with Extend[0]; otherwise the pixel is skipped.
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
                    else if (index >= AssemblyLayout.uriInitialized)
                    {
                        // s at or above 256/255 uses entry 255 only with Extend[1]; otherwise the
                        // pixel is skipped.
                        if (shading.Extend[1])
                        {
                            index = 255;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies the entry's four bytes to byte offset x * 4 of int row y.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Radial painter for byte rows. The circle equation, root choice and Extend handling are
        /// the same as in the int overload; only the byte order of the colour table differs.
        /// </summary>
        internal static void SelectDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //radial
            //计算坐标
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

            //取得domain
            double xDs = 0;
            double xDx = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    xDs = domain.GetElementAsNumber(0);
                    xDx = domain.GetElementAsNumber(1);
                }
            }

            // This coefficient is the same for every pixel, so it is computed once, outside the
            // loops.
            double coefA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix htc = new PdfMatrix(ctm);

            htc.Invert();

            bool endInsideStart = false;

            // Decides once per call whether the smaller root should be preferred; see the root
            // choice inside the loop.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // R, G, B, A order matches byte-row pixels, so entries are copied unchanged.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[AssemblyLayout.uriInitialized * 4];
            byte[] rgb = new byte[3];


            for (int t = 0; t < AssemblyLayout.uriInitialized; t++)
            {
                input[0] = ((xDx - xDs) * t / 256.0) + xDs;

                color = shading.CalculateColor(input);

                //转换颜色
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

                colorTable[(t * 4) + alphaIndex] = (byte)alpha;
                colorTable[(t * 4) + redIndex] = rgb[0];
                colorTable[(t * 4) + greenIndex] = rgb[1];
                colorTable[(t * 4) + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;

                    double py = y;

                    htc.TransformPoint(ref px, ref py);

                    // These are the per-pixel terms of coefA·s² + coefB·s + coefC = 0 for the
                    // circle through the mapped point.
                    double coefB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double coefC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);
                    double s;

                    if (coefA == 0)
                    {
                        s = -coefC / coefB;
                    }
                    else
                    {
                        // Without a real root, no circle reaches this pixel, and it is skipped.
                        double discriminant = coefB * coefB - 4 * coefA * coefC;

                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double s1;
                        double s2;

                        if (coefA > 0)
                        {
                            s1 = (-coefB - root) / (2 * coefA);
                            s2 = (-coefB + root) / (2 * coefA);
                        }
                        else
                        {
                            s2 = (-coefB - root) / (2 * coefA);
                            s1 = (-coefB + root) / (2 * coefA);
                        }

                        // Picks between the two circles through the pixel under the same rule as
                        // the int overload.
                        if (endInsideStart)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        //判断半径大于0
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Maps s in 0..1 onto the table by truncating s * 255; for example, s = 0.25
                    // gives 63.
                    int index = (int)(s * 255.0);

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
                    else if (index >= AssemblyLayout.uriInitialized)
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

                    // Writes the entry at byte offset x * 4 of byte row y.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Paints a free-form triangle mesh into jagged int rows. Vertices are read one at a time
        /// through ToolboxInfo, and each new vertex completes one triangle, which FillTriangle
        /// shades.
        /// </summary>
        internal static void PublishPartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            // UnregisterTemplate must succeed before any vertex is read; if it returns false,
            // nothing is drawn.
            ToolboxInfo reader = new ToolboxInfo();

            //取得shading的domain和matrix
            if (!reader.UnregisterTemplate(shading))
            {
                return;
            }

            // Placeholder vertices fill the three-slot window until a flag-0 vertex arrives.
            ToolbarHelper[] triangle = new ToolbarHelper[3] { new ToolbarHelper(), new ToolbarHelper(), new ToolbarHelper() };

            // Each pass reads one vertex and draws one triangle; the loop ends when JoinToolbar
            // becomes true.
            while (!reader.JoinToolbar)
            {
                ToolbarHelper vertex = new ToolbarHelper();

                // The returned flag says how the vertex joins the previous triangle, following the
                // PDF free-form mesh rule: 0 starts a new triangle, 1 reuses its second and third
                // vertices, and 2 reuses its first and third.
                int flag = reader.UncheckAssembly(vertex, ctm, renderingIntent);

                if (flag == 0)//第1点
                {
                    triangle[0] = vertex;

                    // A new triangle needs two more vertices. They are read straight into slots 1
                    // and 2, and their own returned flags are not examined.
                    for (int i = 1; i < 3; i++)
                    {
                        reader.UncheckAssembly(triangle[i], ctm, renderingIntent);
                    }
                }
                else if (flag == 1)//第2点
                {
                    // Flag 1 forms (v1, v2, new), which shares the edge v1-v2 with the previous
                    // triangle.
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else//第3点
                {
                    // Flag 2 keeps slot 0 and forms (v0, v2, new), which shares the edge v0-v2.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Drawing after every vertex means each vertex read in the loop yields exactly one
                // triangle.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// The same mesh walk as the int overload, drawing each triangle into byte rows.
        /// </summary>
        internal static void PublishPartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            ToolboxInfo reader = new ToolboxInfo();

            //取得shading的domain和matrix
            if (!reader.UnregisterTemplate(shading))
            {
                return;
            }

            ToolbarHelper[] triangle = new ToolbarHelper[3] { new ToolbarHelper(), new ToolbarHelper(), new ToolbarHelper() };

            while (!reader.JoinToolbar)
            {
                ToolbarHelper vertex = new ToolbarHelper();

                // As in the int overload, flag 0 starts a triangle, 1 keeps the last two vertices
                // and 2 keeps the first and last.
                int flag = reader.UncheckAssembly(vertex, ctm, renderingIntent);

                if (flag == 0)//第1点
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.UncheckAssembly(triangle[i], ctm, renderingIntent);
                    }
                }
                else if (flag == 1)//第2点
                {
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else//第3点
                {
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Each loop pass shades exactly one triangle.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Paints a lattice-form mesh into jagged int rows. Vertices arrive row by row,
        /// VerticesPerRow at a time, and each cell between two neighbouring rows is split into two
        /// triangles.
        /// </summary>
        internal static void QuoteEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            // VerticesPerRow defaults to 0 when missing, and the cast drops any fraction, so 3.7
            // becomes 3.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            //列数小于2返回
            if (verticesPerRow < 2)
            {
                // With fewer than two vertices per row no cell can form, so nothing is drawn.
                return;
            }

            // Capping the count keeps verticesPerRow * 2 below from overflowing int.
            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ToolboxInfo reader = new ToolboxInfo();

            //取得shading的domain和matrix
            if (!reader.UnregisterTemplate(shading))
            {
                return;
            }

            // The buffer holds two rows. One half is the row already read, the other half receives
            // the next row, and the halves swap roles on every pass.
            ToolbarHelper[] vertices = new ToolbarHelper[verticesPerRow * 2];

            //需要两行顶点的数组
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ToolbarHelper();
            }

            // The first row must be read in full; otherwise nothing is drawn.
            if (!reader.DeleteFunction(vertices, 0, verticesPerRow, ctm, renderingIntent))
            {
                return;
            }

            int row = 0;
            int previousRow;//行号起始
            int nextRow;//行号起始


            // The only way out of this loop is DeleteFunction failing to deliver a full row.
            while (true)
            {
                // With verticesPerRow 3, the first pass uses previousRow 0 and nextRow 3, and the
                // second uses 3 and 0. Each new row therefore overwrites the oldest one.
                previousRow = row * verticesPerRow;//行号起始
                nextRow = (1 - row) * verticesPerRow;//行号起始

                //读取下一行顶点
                if (!reader.DeleteFunction(vertices, nextRow, verticesPerRow, ctm, renderingIntent))
                {
                    return;
                }

                ToolbarHelper[] triangle = new ToolbarHelper[3];

                // Cell i, between columns i-1 and i, is cut along the diagonal from previous[i] to
                // next[i-1]. The first triangle is (previous[i], next[i-1], previous[i-1]); slot 2
                // is then replaced to give (previous[i], next[i-1], next[i]).
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[previousRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[previousRow + i - 1];

                    // FillTriangle reads the array at once, so overwriting slot 2 afterwards does
                    // not change the triangle already drawn.
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRow + i];

                    FillTriangle(surface, alpha, triangle);
                }

                // Toggling between 0 and 1 makes the row just read become the previous row.
                row = 1 - row;
            }
        }
        /// <summary>
        /// Lattice-mesh painter for byte rows, with the same two-row buffer and cell split as the
        /// int overload.
        /// </summary>
        internal static void QuoteEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            //列数小于2返回
            if (verticesPerRow < 2)
            {
                return;
            }

            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ToolboxInfo reader = new ToolboxInfo();

            //取得shading的domain和matrix
            if (!reader.UnregisterTemplate(shading))
            {
                return;
            }

            // Two rows of vertices are enough, because each cell needs only the current row and
            // its predecessor.
            ToolbarHelper[] vertices = new ToolbarHelper[verticesPerRow * 2];

            //需要两行顶点的数组
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ToolbarHelper();
            }

            if (!reader.DeleteFunction(vertices, 0, verticesPerRow, ctm, renderingIntent))
            {
                return;
            }

            int row = 0;
            int previousRow;//行号起始
            int nextRow; //行号起始

            while (true)
            {
                previousRow = row * verticesPerRow;
                nextRow = (1 - row) * verticesPerRow;

                //读取下一行顶点
                if (!reader.DeleteFunction(vertices, nextRow, verticesPerRow, ctm, renderingIntent))
                {
                    return;
                }

                ToolbarHelper[] triangle = new ToolbarHelper[3];

                // For example, with 4 vertices per row, each row pair yields 3 cells and therefore
                // 6 triangles.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[previousRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[previousRow + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRow + i];

                    FillTriangle(surface, alpha, triangle);
                }

                // Swaps the roles of the two buffer halves for the next row.
                row = 1 - row;
            }
        }
        /// <summary>
        /// Scan-converts one triangle with Gouraud shading into jagged int rows. Vertex x and y
        /// come from uriInitialized and generatorDisposed, and red, green and blue come from
        /// childVersion, previousCaption and activeSession. For each row it finds two edge
        /// crossings, interpolates the colours down those edges and then steps linearly across the
        /// span.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ToolbarHelper[] triangle)
        {
            // The triangle's vertical extent decides which rows are scanned.
            double minY = triangle[0].generatorDisposed;
            double maxY = triangle[0].generatorDisposed;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].generatorDisposed)
                {
                    minY = triangle[i].generatorDisposed;
                }

                if (maxY < triangle[i].generatorDisposed)
                {
                    maxY = triangle[i].generatorDisposed;
                }
            }


            // A triangle whose vertices all share one y has no height and draws nothing.
            if (minY == maxY)
            {
                return;
            }

            // Rows run from floor(minY) to ceil(maxY), so 2.3 to 7.6 scans rows 2 to 8; these rows
            // are then clipped to the surface.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int left;
            int right;
            int leftEdge;
            int rightEdge;
            int startX;
            int endX;
            int edgeCount;
            double stepRed;
            double stepGreen;
            double stepBlue;
            double red;
            double green;
            double blue;
            // Blue, green, red and alpha at bytes 0 to 3 form 0xAARRGGBB when copied into an int
            // on a little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;

            // Alpha is the same for the whole triangle and is set once; inside the span loop only
            // the colour bytes change.
            pixel[alphaIndex] = (byte)alpha;

            // Clamping the last row to height - 1 keeps bitmap[y] within the row array, just as
            // startRow was clamped at 0.
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                // edgeCount restarts on every row. edgeX has three slots because a row passing
                // exactly through a vertex can meet all three edges.
                edgeCount = 0;

                for (int i = 0; i < 3; i++)
                {
                    ToolbarHelper node = triangle[i];
                    ToolbarHelper next = triangle[(i + 1) % 3];

                    // Edges are tested in the order v0-v1, v1-v2, v2-v0. Where an edge crosses the
                    // row, its colour is interpolated at the same fraction of the edge's height as
                    // its x.
                    if (IntersectEdge(y, node.uriInitialized, node.generatorDisposed, next.uriInitialized, next.generatorDisposed, ref edgeX[edgeCount]))
                    {
                        // The fraction is f = (y - node.y) / (next.y - node.y); with node y 0,
                        // next y 10 and row 4, f = 0.4. IntersectEdge has already rejected
                        // horizontal edges, so the divisor here is never zero.
                        edgeRed[edgeCount] = node.childVersion + ((next.childVersion - node.childVersion) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));
                        edgeGreen[edgeCount] = node.previousCaption + ((next.previousCaption - node.previousCaption) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));
                        edgeBlue[edgeCount] = node.activeSession + ((next.activeSession - node.activeSession) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));

                        edgeCount++;
                    }
                }

                // Only rows with exactly two crossings are filled. A row through a middle vertex
                // meets three edges and is skipped; for example, vertices (0,0), (10,5) and (0,10)
                // on row 5.
                if (edgeCount == 2)
                {
                    // The crossings are ordered so the span runs left to right and each end takes
                    // the colour of its own edge.
                    if (edgeX[0] < edgeX[1])
                    {
                        // The span is widened outward to whole pixels, so crossings at 3.2 and 8.7
                        // give left 3 and right 9.
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);

                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);

                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    startX = left;

                    endX = right;

                    // Columns are clipped to 0..width, with endX exclusive.
                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // The colour step is taken over the unclipped span, so clipping on the left
                    // does not change the gradient.
                    stepRed = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    stepGreen = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    stepBlue = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    // The starting colour advances by the number of columns clipped off the left;
                    // for example, left -4 clipped to 0 starts 4 steps in.
                    red = edgeRed[leftEdge] + ((startX - left) * stepRed);
                    green = edgeGreen[leftEdge] + ((startX - left) * stepGreen);
                    blue = edgeBlue[leftEdge] + ((startX - left) * stepBlue);

                    for (int x = startX; x < endX; x++)
                    {
                        // Each column adds its step before writing, so column startX receives the
                        // colour one step past the left edge.
                        red += stepRed;
                        green += stepGreen;
                        blue += stepBlue;

                        // Components are scaled by 255 and rounded by adding 0.5 before
                        // truncation, so 0.5 becomes 128.
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);

                        // Byte offset x * 4 lands on int pixel x within row y.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Byte-row counterpart of the int FillTriangle. The scan and interpolation are the same;
        /// each pixel is written as R, G, B, A bytes.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ToolbarHelper[] triangle)
        {
            double minY = triangle[0].generatorDisposed;
            double maxY = triangle[0].generatorDisposed;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].generatorDisposed)
                {
                    minY = triangle[i].generatorDisposed;
                }

                if (maxY < triangle[i].generatorDisposed)
                {
                    maxY = triangle[i].generatorDisposed;
                }
            }

            // Triangles with no height are skipped before any buffer is allocated.
            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int left;
            int right;
            int leftEdge;
            int rightEdge;
            int startX;
            int endX;
            int edgeCount;
            double stepRed;
            double stepGreen;
            double stepBlue;
            double red;
            double green;
            double blue;
            // R, G, B, A order matches the layout used by the other byte-surface painters.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            // Rows are clipped to the last row of the surface.
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                edgeCount = 0;

                for (int i = 0; i < 3; i++)
                {
                    ToolbarHelper node = triangle[i];
                    ToolbarHelper next = triangle[(i + 1) % 3];

                    if (IntersectEdge(y, node.uriInitialized, node.generatorDisposed, next.uriInitialized, next.generatorDisposed, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = node.childVersion + ((next.childVersion - node.childVersion) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));
                        edgeGreen[edgeCount] = node.previousCaption + ((next.previousCaption - node.previousCaption) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));
                        edgeBlue[edgeCount] = node.activeSession + ((next.activeSession - node.activeSession) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));

                        edgeCount++;
                    }
                }

                // Rows with one or three crossings draw nothing.
                if (edgeCount == 2)
                {
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);

                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);

                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    startX = left;

                    endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // The steps are measured over the whole span from left to right before
                    // clipping.
                    stepRed = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    stepGreen = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    stepBlue = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    red = edgeRed[leftEdge] + ((startX - left) * stepRed);
                    green = edgeGreen[leftEdge] + ((startX - left) * stepGreen);
                    blue = edgeBlue[leftEdge] + ((startX - left) * stepBlue);

                    for (int x = startX; x < endX; x++)
                    {
                        red += stepRed;
                        green += stepGreen;
                        blue += stepBlue;

                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);

                        // Copies the four pixel bytes to byte offset x * 4 of row y.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-shading painter for a surface whose concrete type is resolved at run time. A
        /// PdfIntRenderingSurface receives packed ARGB ints and a PdfByteRenderingSurface receives
        /// RGBA bytes; any other surface is left untouched. Both bitmaps are single flat arrays
        /// stored row after row.
        /// </summary>
        internal static void DisposeMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //获取除梯度反变换矩阵
            PdfMatrix htc = GetInverseShadingMatrix(shading, ctm);

            if (htc == null)
            {
                return;
            }

            // Domain is again read as [xmin xmax ymin ymax]; with fewer than four numbers, nothing
            // is drawn.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain == null || domain.Length < 4)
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

            // The int path is tried first and returns when it finishes, so the byte path runs only
            // for surfaces that are not int surfaces.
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
                        //反向取得pdf空间坐标
                        htc.TransformPoint(ref px, ref py);

                        // Pixels outside the Domain rectangle keep their existing value.
                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                        {
                            continue;
                        }

                        point[0] = px;
                        point[1] = py;

                        color = shading.CalculateColor(point);

                        //转换颜色
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);

                        // Flat index y * width + x, so on a 100-pixel-wide surface pixel (5, 2) is
                        // element 205.
                        bitmap[(y * width) + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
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
                        double px = x;

                        double py = y;
                        //反向取得pdf空间坐标
                        htc.TransformPoint(ref px, ref py);

                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                        {
                            continue;
                        }

                        point[0] = px;
                        point[1] = py;

                        color = shading.CalculateColor(point);

                        //转换颜色
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);

                        // The byte offset is (y * width + x) * 4, so pixel (5, 2) on a 100-wide
                        // surface starts at byte 820.
                        Buffer.BlockCopy(rgba, 0, bitmap, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Axial painter for a surface resolved at run time. The bitmap is held as an Array, so one
        /// Buffer.BlockCopy call serves both int and byte storage, and the byte order of table
        /// entries is chosen to match the storage.
        /// </summary>
        internal static void CloseDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //计算坐标(axial)
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            //取得domain(axial)
            double xDs = 0;
            double xDx = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                xDs = domain.GetElementAsNumber(0);
                xDx = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix htc = new PdfMatrix(ctm);
            htc.Invert();
            // pixels stays null for a surface of any other type; then neither the colour table nor
            // any pixel is produced.
            Array pixels = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            // For int storage, blue, green, red and alpha at bytes 0 to 3 make each copied entry
            // read as 0xAARRGGBB on a little-endian machine.
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                // For byte storage, the positions are R, G, B, A, as in the byte-row painters.
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    pixels = byteSurface.Bitmap;
                }
            }

            if (pixels != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[AssemblyLayout.uriInitialized * 4];
                byte[] rgb = new byte[3];

                for (int t = 0; t < AssemblyLayout.uriInitialized; t++)
                {
                    // For Domain [2 4], entry 64 samples 2 + 2 * 64 / 256 = 2.5.
                    input[0] = ((xDx - xDs) * t / 256.0) + xDs;

                    color = shading.CalculateColor(input);

                    //转换颜色
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

                    colorTable[(t * 4) + alphaIndex] = (byte)alpha;
                    colorTable[(t * 4) + redIndex] = rgb[0];
                    colorTable[(t * 4) + greenIndex] = rgb[1];
                    colorTable[(t * 4) + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;

                        double py = y;
                        //反向取得pdf空间坐标
                        htc.TransformPoint(ref px, ref py);

                        // For Coords (10,10)-(110,10) and a pixel mapping to (35, 40), the
                        // projection is 2500 / 10000 = 0.25 and the index is 63.
                        int index = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255.0);

                        // Before the start point, the pixel uses entry 0 only when Extend[0] is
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
                        else if (index >= AssemblyLayout.uriInitialized)
                        {
                            // Past the end point, the pixel uses entry 255 only when Extend[1] is
                            // set.
                            if (shading.Extend[1])
                            {
                                index = 255;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Buffer.BlockCopy offsets count bytes whatever the element type, so ((y *
                        // width) + x) * 4 addresses the same pixel in an int[] and in a byte[].
                        Buffer.BlockCopy(colorTable, index * 4, pixels, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Radial painter for a surface resolved at run time. It solves the same circle equation
        /// per pixel as the jagged-row overloads and writes through a flat Array, with byte offsets
        /// and a table byte order that match the surface.
        /// </summary>
        internal static void SelectDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            //radial
            //计算坐标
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

            //取得domain
            double xDs = 0;
            double xDx = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    xDs = domain.GetElementAsNumber(0);
                    xDx = domain.GetElementAsNumber(1);
                }
            }

            // This coefficient is zero when the centre distance equals the radius difference, and
            // each pixel then takes the linear branch.
            double coefA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix htc = new PdfMatrix(ctm);

            htc.Invert();

            bool endInsideStart = false;

            // True only when the end circle lies wholly inside the start circle, judged with the
            // centre distance truncated to an integer.
            if (r0 > r1 && (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
            {
                endInsideStart = true;
            }

            // Left null for unsupported surfaces, in which case nothing is drawn.
            Array pixels = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            // The int surface takes B, G, R, A byte positions so entries pack as 0xAARRGGBB.
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                // The byte surface takes R, G, B, A positions.
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    pixels = byteSurface.Bitmap;
                }
            }

            if (pixels != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[AssemblyLayout.uriInitialized * 4];
                byte[] rgb = new byte[3];


                for (int t = 0; t < AssemblyLayout.uriInitialized; t++)
                {
                    input[0] = ((xDx - xDs) * t / 256.0) + xDs;

                    color = shading.CalculateColor(input);

                    //转换颜色
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

                    colorTable[(t * 4) + alphaIndex] = (byte)alpha;
                    colorTable[(t * 4) + redIndex] = rgb[0];
                    colorTable[(t * 4) + greenIndex] = rgb[1];
                    colorTable[(t * 4) + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;

                        double py = y;

                        htc.TransformPoint(ref px, ref py);

                        // Together with coefA, this forms coefA·s² + coefB·s + coefC = 0 for the
                        // circle passing through the mapped point.
                        double coefB = -2d * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double coefC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);
                        double s;

                        if (coefA == 0)
                        {
                            s = -coefC / coefB;
                        }
                        else
                        {
                            double discriminant = coefB * coefB - 4 * coefA * coefC;

                            // No real root means no circle covers the pixel.
                            if (discriminant < 0.0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double s1;
                            double s2;

                            // Ordering the roots keeps s1 ≤ s2 whatever the sign of coefA.
                            if (coefA > 0)
                            {
                                s1 = (-coefB - root) / (2 * coefA);
                                s2 = (-coefB + root) / (2 * coefA);
                            }
                            else
                            {
                                s2 = (-coefB - root) / (2 * coefA);
                                s1 = (-coefB + root) / (2 * coefA);
                            }

                            // Prefers s1 when the end circle is inside the start circle and s2
                            // otherwise; the other root is used only when the preferred one falls
                            // outside 0..1 on a side without Extend.
                            if (endInsideStart)
                            {
                                if (s1 >= 0 || shading.Extend[0])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s2;
                                }
                            }
                            else
                            {
                                if (s2 <= 1 || shading.Extend[1])
                                {
                                    s = s2;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }

                            //判断半径大于0
                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // For example, s = 0.5 gives index 127 and s = 1 gives 255.
                        int index = (int)(s * 255.0);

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
                        else if (index >= AssemblyLayout.uriInitialized)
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
                        // The byte offset ((y * width) + x) * 4 addresses pixel (x, y) in both the
                        // int and the byte flat bitmap.
                        Buffer.BlockCopy(colorTable, index * 4, pixels, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Free-form mesh painter for a surface resolved at run time. Each vertex read updates a
        /// three-vertex window by its flag, and the resulting triangle goes to the flat-bitmap
        /// FillTriangle.
        /// </summary>
        internal static void PublishPartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            ToolboxInfo reader = new ToolboxInfo();

            //取得shading的domain和matrix
            if (!reader.UnregisterTemplate(shading))
            {
                return;
            }

            ToolbarHelper[] triangle = new ToolbarHelper[3] { new ToolbarHelper(), new ToolbarHelper(), new ToolbarHelper() };

            while (!reader.JoinToolbar)
            {
                ToolbarHelper vertex = new ToolbarHelper();

                // Flag 0 starts a fresh triangle and reads two more vertices; flag 1 keeps the
                // second and third vertices; any other value keeps the first and third.
                int flag = reader.UncheckAssembly(vertex, ctm, renderingIntent);

                if (flag == 0)//第1点
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.UncheckAssembly(triangle[i], ctm, renderingIntent);
                    }
                }
                else if (flag == 1)//第2点
                {
                    triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                else//第3点
                {
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // One triangle is drawn per pass, including the one completed by a flag-0 vertex.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Lattice-mesh painter for a surface resolved at run time. It uses the same two-row vertex
        /// buffer and two triangles per cell as the jagged-row overloads.
        /// </summary>
        internal static void QuoteEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            //列数小于2返回
            if (verticesPerRow < 2)
            {
                return;
            }

            // Keeps verticesPerRow * 2 within int range.
            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ToolboxInfo reader = new ToolboxInfo();

            //取得shading的domain和matrix
            if (!reader.UnregisterTemplate(shading))
            {
                return;
            }

            ToolbarHelper[] vertices = new ToolbarHelper[verticesPerRow * 2];

            //需要两行顶点的数组
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ToolbarHelper();
            }

            // No triangles can be drawn until a complete first row has been read.
            if (!reader.DeleteFunction(vertices, 0, verticesPerRow, ctm, renderingIntent))
            {
                return;
            }

            int row = 0;
            int previousRow; //行号起始
            int nextRow; //行号起始

            // The loop ends only when DeleteFunction cannot supply another full row.
            while (true)
            {
                previousRow = row * verticesPerRow;
                nextRow = (1 - row) * verticesPerRow;//行号起始
                
                //读取下一行顶点
                if (!reader.DeleteFunction(vertices, nextRow, verticesPerRow, ctm, renderingIntent))
                {
                    return;
                }

                ToolbarHelper[] triangle = new ToolbarHelper[3];

                // Each cell's two triangles share the diagonal from previous[i] to next[i-1].
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[previousRow + i];
                    triangle[1] = vertices[nextRow + i - 1];
                    triangle[2] = vertices[previousRow + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRow + i];

                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }
        /// <summary>
        /// Gouraud triangle fill for a surface resolved at run time. It writes through a flat Array
        /// with byte offsets, so the same scan serves int and byte bitmaps.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ToolbarHelper[] triangle)
        {
            double minY = triangle[0].generatorDisposed;
            double maxY = triangle[0].generatorDisposed;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].generatorDisposed)
                {
                    minY = triangle[i].generatorDisposed;
                }

                if (maxY < triangle[i].generatorDisposed)
                {
                    maxY = triangle[i].generatorDisposed;
                }
            }

            // A triangle with zero height draws nothing.
            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int left;
            int right;
            int leftEdge;
            int rightEdge;
            int startX;
            int endX;
            int edgeCount;
            double stepRed;
            double stepGreen;
            double stepBlue;
            double red;
            double green;
            double blue;
            Array pixels = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // The int storage takes B, G, R, A positions and the byte storage takes R, G, B, A,
            // matching the other painters for each kind of surface.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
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
                    pixels = byteSurface.Bitmap;
                }
            }

            // The alpha byte can be placed only after the surface type is known, because
            // alphaIndex depends on it.
            pixel[alphaIndex] = (byte)alpha;

            // Rows are clipped at the bottom of the surface.
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                edgeCount = 0;

                for (int i = 0; i < 3; i++)
                {
                    ToolbarHelper node = triangle[i];
                    ToolbarHelper next = triangle[(i + 1) % 3];

                    if (IntersectEdge(y, node.uriInitialized, node.generatorDisposed, next.uriInitialized, next.generatorDisposed, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = node.childVersion + ((next.childVersion - node.childVersion) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));
                        edgeGreen[edgeCount] = node.previousCaption + ((next.previousCaption - node.previousCaption) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));
                        edgeBlue[edgeCount] = node.activeSession + ((next.activeSession - node.activeSession) * (y - node.generatorDisposed) / (next.generatorDisposed - node.generatorDisposed));

                        edgeCount++;
                    }
                }

                // Only rows with exactly two crossings are filled.
                if (edgeCount == 2)
                {
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);

                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);

                        leftEdge = 1;
                        rightEdge = 0;
                    }

                    startX = left;

                    endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // The steps use the unclipped span width right - left.
                    stepRed = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    stepGreen = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    stepBlue = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    // Clipped-off columns on the left are skipped by advancing the start colour
                    // that many steps.
                    red = edgeRed[leftEdge] + ((startX - left) * stepRed);
                    green = edgeGreen[leftEdge] + ((startX - left) * stepGreen);
                    blue = edgeBlue[leftEdge] + ((startX - left) * stepBlue);

                    for (int x = startX; x < endX; x++)
                    {
                        red += stepRed;
                        green += stepGreen;
                        blue += stepBlue;

                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);

                        // The offset ((y * width) + x) * 4 is in bytes, and row y starts y * width
                        // pixels into the flat bitmap.
                        Buffer.BlockCopy(pixel, 0, pixels, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }
    }
}
