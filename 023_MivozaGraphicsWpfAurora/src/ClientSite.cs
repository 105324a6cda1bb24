/*
 * Paints PDF-style shadings pixel by pixel into strip rendering surfaces, in three overload
 * families: one for surfaces with jagged `int` rows, one for jagged `byte` rows and one for a flat
 * `PdfRenderingSurface` that is probed at run time as an int or byte surface. Each entry point
 * takes the shading, a device matrix, a constant alpha and a `pdfAlpha` value that is passed on to
 * colour conversion. The first three families read their geometry from the shading dictionary
 * (Domain, Matrix, Coords, Extend), map each device pixel back through the inverted matrix, and
 * write a colour computed from the shading. The two mesh families instead pull vertices from a
 * `ComponentConverter` and hand each triangle to `FillTriangle`, which scans it row by row through
 * `IntersectScanline`. Int surfaces receive bytes in B,G,R,A order and byte surfaces in R,G,B,A
 * order, and every write uses the same alpha.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Stateless holder of static shading rasterisers; the only shared value is the `rootUserData`
    /// constant that sizes the colour lookup tables.
    /// </summary>
    internal class ClientSite
    {
        /// <summary>
        /// Builds the matrix that carries a device pixel back into the shading's own coordinate
        /// space, by combining the inverse of the device matrix with the inverse of the shading
        /// dictionary's own Matrix entry.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The shading's optional Matrix entry is read as six numbers a, b, c, d, e, f in that
            // order.
            PdfCosArray cosArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            // With no Matrix array in the dictionary, the default-constructed `PdfMatrix` from the
            // line above is the one that gets inverted.
            if (cosArray != null)
            {
                shadingMatrix = new PdfMatrix(cosArray.GetElementAsNumber(0),
                                              cosArray.GetElementAsNumber(1),
                                              cosArray.GetElementAsNumber(2),
                                              cosArray.GetElementAsNumber(3),
                                              cosArray.GetElementAsNumber(4),
                                              cosArray.GetElementAsNumber(5));
            }

            // The device matrix is copied before `Invert` so the caller's matrix is left
            // unchanged.
            PdfMatrix resultMatrix = new PdfMatrix(matrix);
            resultMatrix.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // Multiplies in place, so `resultMatrix` becomes the combined inverse that the
            // function-based renderers apply to every pixel.
            resultMatrix.Multiply(inverseShadingMatrix, true);

            return resultMatrix;
        }

        /// <summary>
        /// Renders a two-input shading over a rectangular domain onto an int surface: each pixel is
        /// mapped into shading space, skipped when it falls outside the domain rectangle, and
        /// otherwise coloured by evaluating the shading at that point.
        /// </summary>
        internal static void OrderTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfMatrix resultMatrix = GetInverseShadingMatrix(shading, matrix);

            if (resultMatrix == null)
            {
                return;
            }

            // A missing or non-array Domain falls back to the unit square 0..1 by 0..1.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // Four numbers are needed; with a shorter Domain nothing is drawn and the surface is
            // left as it was.
            if (domain.Length < 4)
            {
                return;
            }

            // The Domain is read as xmin, xmax, ymin, ymax; for the default unit square a mapped
            // point (0.3, 1.2) is rejected because 1.2 exceeds ymax.
            double dXMin = domain.GetElementAsNumber(0);
            double dXMax = domain.GetElementAsNumber(1);
            double dYMin = domain.GetElementAsNumber(2);
            double dYMax = domain.GetElementAsNumber(3);

            int nWidth = renderSurface.Width;
            int nHeight = renderSurface.Height;

            // `src` and `rgba` are allocated once and reused for every pixel to avoid per-pixel
            // allocation.
            double[] src = new double[2];

            double[] colorValue;

            byte[] rgba = new byte[4];
            // The byte cast keeps only the low eight bits of alpha, so the expected range is
            // 0..255.
            rgba[3] = (byte)alpha;
            // The bitmap is indexed as `bits[row][column]`, one packed int per pixel.
            int[][] bits = renderSurface.Bitmap;

            for (int y = 0; y < nHeight; y++)
            {
                for (int x = 0; x < nWidth; x++)
                {
                    double x1 = x;
                    double y1 = y;

                    // The integer pixel coordinates themselves are transformed, so sampling
                    // happens at the pixel's corner rather than its centre.
                    resultMatrix.TransformPoint(ref x1, ref y1);

                    // Pixels whose mapped point lies outside the domain are not written, so
                    // whatever the surface already held shows through.
                    if (x1 < dXMin || x1 > dXMax || y1 < dYMin || y1 > dYMax)
                    {
                        continue;
                    }

                    src[0] = x1;
                    src[1] = y1;

                    // The shading is evaluated with both mapped coordinates as its inputs.
                    colorValue = shading.CalculateColor(src);

                    shading.ColorSpace.ConvertToRgb(colorValue, 0, rgba, 0, pdfAlpha);
             
                    // Packs the pixel as alpha in the top byte, then red, green and blue; for
                    // example alpha 255 with rgb (255, 128, 0) gives 0xFFFF8000, which as an int
                    // is -32768.
                    bits[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Same algorithm as the int overload, but each pixel is stored as four consecutive bytes
        /// in R,G,B,A order.
        /// </summary>
        internal static void OrderTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfMatrix resultMatrix = GetInverseShadingMatrix(shading, matrix);

            if (resultMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double dXMin = domain.GetElementAsNumber(0);
            double dXMax = domain.GetElementAsNumber(1);
            double dYMin = domain.GetElementAsNumber(2);
            double dYMax = domain.GetElementAsNumber(3);

            int nWidth = renderSurface.Width;
            int nHeight = renderSurface.Height;

            double[] src = new double[2];

            double[] colorValue;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Each row is a byte array holding four bytes per pixel.
            byte[][] bits = renderSurface.Bitmap;

            for (int y = 0; y < nHeight; y++)
            {
                for (int x = 0; x < nWidth; x++)
                {
                    double x1 = x;
                    double y1 = y;

                    resultMatrix.TransformPoint(ref x1, ref y1);

                    if (x1 < dXMin || x1 > dXMax || y1 < dYMin || y1 > dYMax)
                    {
                        continue;
                    }

                    src[0] = x1;
                    src[1] = y1;

                    colorValue = shading.CalculateColor(src);

                    shading.ColorSpace.ConvertToRgb(colorValue, 0, rgba, 0, pdfAlpha);

                    // `Buffer.BlockCopy` offsets are in bytes, so pixel x starts at byte x * 4 of
                    // its row; all four rgba bytes, alpha included, are copied.
                    Buffer.BlockCopy(rgba, 0, bits[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Number of entries in the colour lookup tables built by the axial and radial renderers;
        /// lookup indices are scaled by `rootUserData - 1`, that is 0..255. This class constant is
        /// separate from the `FormStack.rootUserData` field used by `FillTriangle`.
        /// </summary>
        internal const int rootUserData = 256;

        /// <summary>
        /// Renders an axial gradient along the segment from (x0, y0) to (x1, y1) onto an int
        /// surface. Colours for 256 evenly spaced parameter values are precomputed once, and each
        /// pixel is then projected onto the segment to choose a table entry.
        /// </summary>
        internal static void DisableMemory(GraphicShading shading, PdfStripRenderingSurface<int> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Four Coords numbers are required; otherwise nothing is drawn.
            if ((object)coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t_min = 0d;
            double t_max = 1d;

            // parameter value corresponds to points in the co-ordinate space
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            // Domain gives the parameter range mapped onto the segment; with no Domain, or one
            // with fewer than two numbers, the range stays 0..1.
            if (domain != null && domain.Length > 1)
            {
                t_min = domain.GetElementAsNumber(0);
                t_max = domain.GetElementAsNumber(1);
            }

            int width = renderSurface.Width;
            int height = renderSurface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            // Squared length of the axis, used to normalise the projection; it is zero when both
            // end points coincide.
            double d = dx * dx + dy * dy;

            // Pixels are mapped from device space back into shading space, so the matrix must be
            // invertible.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            int[][] bits = renderSurface.Bitmap;

            // Byte positions within one pixel: writing B,G,R,A into an int row through `BlockCopy`
            // yields the same alpha-red-green-blue int layout that `OrderTeltanex` packs, on
            // little-endian hardware.
            int r = 2;
            int g = 1;
            int b = 0;
            int a = 3;

            double[] t = new double[1];

            double[] color;

            // Four bytes per entry, laid out in the surface's own byte order so an entry can be
            // copied straight into the bitmap.
            byte[] rgbaLut = new byte[rootUserData * 4];

            byte[] rgb = new byte[3];

            for (int i = 0; i < rootUserData; i++)
            {
                // Entry i samples t = tmin + (tmax - tmin) * i / 256; with Domain 0..1, entry 0
                // gives t = 0 and entry 255 gives t ≈ 0.996.
                t[0] = ((t_max - t_min) * i) / rootUserData + t_min;

                // `CalculateColor` is called once per table entry rather than per pixel, so the
                // cost of the shading function does not grow with the surface size.
                color = shading.CalculateColor(t);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, pdfAlpha);

                // Every entry carries the same constant alpha.
                rgbaLut[4 * i + a] = (byte)alpha;
                rgbaLut[4 * i + r] = rgb[0];
                rgbaLut[4 * i + g] = rgb[1];
                rgbaLut[4 * i + b] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    // Scalar projection of the pixel onto the axis, scaled to 0..255. For an axis
                    // from (0,0) to (100,0), so d = 10000, a pixel at px = 50 gives 50 * 100 * 255
                    // / 10000 = 127.5, truncated to 127.
                    int iValue = (int)(((px - x0) * dx + (py - y0) * dy) * (double)(rootUserData - 1) / d);

                    // Points before the start of the axis are drawn with the first colour only
                    // when Extend[0] is set; otherwise they are skipped.
                    if (iValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        else
                        {
                            iValue = 0;
                        }
                    }
                    else if (iValue >= rootUserData)
                    {
                        // Points past the end are clamped to the last entry when Extend[1] is set;
                        // otherwise they are skipped.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        else
                        {
                            iValue = rootUserData - 1;
                        }
                    }

                    // Copies one four-byte table entry into the row; the byte offset x * 4
                    // addresses int element x.
                    Buffer.BlockCopy(rgbaLut, iValue * 4, bits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface variant of the axial renderer; it differs only in the R,G,B,A byte order
        /// and the byte row type.
        /// </summary>
        internal static void DisableMemory(GraphicShading shading, PdfStripRenderingSurface<byte> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if ((object)coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t_min = 0d;
            double t_max = 1d;

            // parameter value corresponds to points in the co-ordinate space
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t_min = domain.GetElementAsNumber(0);
                    t_max = domain.GetElementAsNumber(1);
                }
            }

            int width = renderSurface.Width;
            int height = renderSurface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Byte surfaces store red first, so table entries are laid out R,G,B,A.
            int r = 0;
            int g = 1;
            int b = 2;
            int a = 3;

            byte[][] bits = renderSurface.Bitmap;

            double[] t = new double[1];

            double[] color;

            byte[] rgbaLut = new byte[rootUserData * 4];

            byte[] rgb = new byte[3];

            for (int i = 0; i < rootUserData; i++)
            {
                t[0] = ((t_max - t_min) * i) / rootUserData + t_min;

                color = shading.CalculateColor(t);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, pdfAlpha);

                rgbaLut[4 * i + a] = (byte)alpha;
                rgbaLut[4 * i + r] = rgb[0];
                rgbaLut[4 * i + g] = rgb[1];
                rgbaLut[4 * i + b] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    // Same projection as the int overload: 0 at (x0, y0), 255 at (x1, y1), and
                    // negative or larger values outside the segment.
                    int iValue = (int)(((px - x0) * dx + (py - y0) * dy) * (double)(rootUserData - 1) / d);

                    if (iValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        else
                        {
                            iValue = 0;
                        }
                    }
                    else if (iValue >= rootUserData)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        else
                        {
                            iValue = rootUserData - 1;
                        }
                    }

                    Buffer.BlockCopy(rgbaLut, iValue * 4, bits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a radial shading between the circle (x0, y0, r0) and the circle (x1, y1, r1)
        /// onto an int surface. For each pixel it solves for the parameter t of the interpolated
        /// circle passing through that point, picks one root, and looks up a precomputed colour.
        /// </summary>
        internal static void CleanServer(GraphicShading shading, PdfStripRenderingSurface<int> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Six Coords numbers are required: the centre and radius of the start circle, then of
            // the end circle.
            if ((object)coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t_min = 0d;
            double t_max = 1d;

            // parameter value corresponds to points in the co-ordinate space
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t_min = domain.GetElementAsNumber(0);
                t_max = domain.GetElementAsNumber(1);
            }

            // Quadratic coefficient: squared centre distance minus squared radius difference. It
            // is zero when one circle touches the other internally, which turns the equation into
            // a linear one.
            double rr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = renderSurface.Width;
            int height = renderSurface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool isEnvelope = false;

            // The envelope case holds when the end circle is smaller and lies inside the start
            // circle.
            if (r0 > r1)
            {
                // The centre distance is truncated to an int before comparing; for example centres
                // 2.9 apart with r0 - r1 = 2.5 give 2 < 2.5, which counts as enclosed.
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isEnvelope = true;
                }
            }

            // Int surfaces take bytes in B,G,R,A order, as in the axial renderer.
            int r = 2;
            int g = 1;
            int b = 0;
            int a = 3;

            int[][] bits = renderSurface.Bitmap;

            double[] t = new double[1];

            double[] color;

            byte[] rgbaLut = new byte[rootUserData * 4];

            byte[] rgb = new byte[3];

            // Builds the same 256-entry table as the axial renderer, sampling t from the Domain
            // range.
            for (int i = 0; i < rootUserData; i++)
            {
                t[0] = ((t_max - t_min) * i) / rootUserData + t_min;

                color = shading.CalculateColor(t);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, pdfAlpha);

                rgbaLut[4 * i + a] = (byte)alpha;
                rgbaLut[4 * i + r] = rgb[0];
                rgbaLut[4 * i + g] = rgb[1];
                rgbaLut[4 * i + b] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // transform to the shading space

                    double px = x;
                    double py = y;

                    // Each pixel is mapped back into shading space before solving for t.
                    inverseMatrix.TransformPoint(ref px, ref py);

                    // calculate t
                    double B = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    // B and C complete the quadratic rr·t² + B·t + C = 0, which is derived from
                    // requiring that |p - c(t)| equals r(t), where c(t) = c0 + t(c1 - c0) and r(t)
                    // = r0 + t(r1 - r0).
                    double C = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t1;

                    // With rr zero, only the linear term remains, so t = -C / B; the
                    // negative-radius check in the other branch is not applied here.
                    if (rr == 0)
                    {
                        t1 = -C / B;
                    }
                    else
                    {
                        // discriminant
                        double discriminant = B * B - 4 * rr * C;

                        // A negative discriminant means no interpolated circle passes through this
                        // point, so the pixel is left untouched.
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(discriminant);

                        double t0;

                        // select maximum t
                        if (rr > 0)
                        {
                            // With rr positive, t1 is the larger root. Example: concentric circles
                            // at the origin with r0 = 0 and r1 = 100 give rr = -10000 instead,
                            // which is handled by the next branch.
                            t0 = (-B - sqrt) / (2 * rr);
                            t1 = (-B + sqrt) / (2 * rr);
                        }
                        else //First root t0 corresponds to the minor
                        {
                            // Dividing by a negative 2·rr reverses the order, so t1 is again the
                            // larger root. In the concentric example, a pixel at (50, 0) gives B =
                            // 0, C = 2500 and sqrt = 10000, so t1 = 0.5 and t0 = -0.5.
                            t1 = (-B - sqrt) / (2 * rr);
                            t0 = (-B + sqrt) / (2 * rr);
                        }

                        // When the end circle sits inside the start circle, the smaller root is
                        // used if it is non-negative or the start is extended.
                        if (isEnvelope)
                        {
                            if (t0 >= 0 || shading.Extend[0])
                            {
                                t1 = t0;
                            }
                        }
                        else if (t1 <= 1 || shading.Extend[1])
                        {
                            
                        }
                        else
                        {
                            // In the ordinary case the larger root is kept while it is at most 1
                            // or the end is extended; otherwise the pixel falls back to the
                            // smaller root.
                            t1 = t0;
                        }

                        // Don't draw where the interpolated radius is negative
                        if (r0 + t1 * (r1 - r0) < 0)
                        {
                            // Rejects the chosen t when the radius it gives is negative; in the
                            // concentric example t1 = 0.5 gives radius 50, so the pixel is drawn.
                            continue;
                        }
                    }

                    // The parameter is scaled to a table index, so t = 0.5 maps to (int)127.5 =
                    // 127 and t = 1 maps to 255.
                    int iValue = (int)(t1 * (rootUserData - 1));

                    // As in the axial renderer, indices before the start are clamped to entry 0
                    // only when Extend[0] is set.
                    if (iValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        else
                        {
                            iValue = 0;
                        }
                    }
                    // A value already clamped to 0 above can never pass this test, so the two
                    // checks never both apply to one pixel.
                    if (iValue >= rootUserData)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            iValue = rootUserData - 1;
                        }
                    }

                    // Copies the chosen table entry into int element x of the row.
                    Buffer.BlockCopy(rgbaLut, iValue * 4, bits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-surface variant of the radial renderer, with identical root selection and R,G,B,A
        /// table layout.
        /// </summary>
        internal static void CleanServer(GraphicShading shading, PdfStripRenderingSurface<byte> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if ((object)coords == null || coords.Length < 6)
            {
                return;
            }
            
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t_min = 0d;
            double t_max = 1d;

            // parameter value corresponds to points in the co-ordinate space
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if ( domain.Length > 1)
                {
                    t_min = domain.GetElementAsNumber(0);
                    t_max = domain.GetElementAsNumber(1);
                }
            }

            double rr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = renderSurface.Width;
            int height = renderSurface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool isEnvelope = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isEnvelope = true;
                }
            }

            // Byte surfaces take red first.
            int r = 0;
            int g = 1;
            int b = 2;
            int a = 3;

            byte[][] bits = renderSurface.Bitmap;

            double[] t = new double[1];

            double[] color;

            byte[] rgbaLut = new byte[rootUserData * 4];

            byte[] rgb = new byte[3];

            for (int i = 0; i < rootUserData; i++)
            {
                t[0] = ((t_max - t_min) * i) / rootUserData + t_min;

                color = shading.CalculateColor(t);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, pdfAlpha);

                rgbaLut[4 * i + a] = (byte)alpha;
                rgbaLut[4 * i + r] = rgb[0];
                rgbaLut[4 * i + g] = rgb[1];
                rgbaLut[4 * i + b] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // transform to the shading space

                    double px = x;
                    double py = y;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    // calculate t
                    double B = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double C = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t1;

                    if (rr == 0)
                    {
                        t1 = -C / B;
                    }
                    else
                    {
                        // discriminant
                        double discriminant = B * B - 4 * rr * C;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(discriminant);

                        double t0;

                        // select maximum t
                        if (rr > 0)
                        {
                            t0 = (-B - sqrt) / (2 * rr);
                            t1 = (-B + sqrt) / (2 * rr);
                        }
                        else //First root t0 corresponds to the minor
                        {
                            t1 = (-B - sqrt) / (2 * rr);
                            t0 = (-B + sqrt) / (2 * rr);
                        }

                        if (isEnvelope)
                        {
                            if (t0 >= 0 || shading.Extend[0])
                            {
                                t1 = t0;
                            }
                        }
                        else if (t1 <= 1 || shading.Extend[1])
                        {

                        }
                        else
                        {
                            t1 = t0;
                        }

                        // Don't draw where the interpolated radius is negative
                        if (r0 + t1 * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // The index scaling and the Extend clamping that follows match the int
                    // overload.
                    int iValue = (int)(t1 * (rootUserData - 1));

                    if (iValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        else
                        {
                            iValue = 0;
                        }
                    }
                    if (iValue >= rootUserData)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            iValue = rootUserData - 1;
                        }
                    }

                    Buffer.BlockCopy(rgbaLut, iValue * 4, bits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh onto an int surface. Vertices are pulled one at a time
        /// from a `ComponentConverter`, and the flag returned with each vertex decides which two
        /// earlier vertices form a triangle with it.
        /// </summary>
        internal static void HideStub(GraphicShading shading, PdfStripRenderingSurface<int> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            ComponentConverter renderer = new ComponentConverter();

            // When `ExitServer` rejects the shading, nothing is drawn.
            if (!renderer.ExitServer(shading))
            {
                return;
            }

            // Holds the three vertices of the current triangle, starting as default `FormStack`
            // instances.
            FormStack[] pointStack = { new FormStack(), new FormStack(), new FormStack() };

            // Reading continues until `DisposeMemory` reports true; each pass adds one vertex and
            // then fills one triangle.
            while (!renderer.DisposeMemory)
            {
                FormStack point = new FormStack();

                // Each vertex is read into a fresh `FormStack`, so triangles that are already
                // assembled keep their own vertex objects.
                int order = renderer.DisconnectClient(point, matrix, pdfAlpha);

                // Flag 0 starts a new triangle: this vertex becomes the first corner, and the next
                // two are read directly into slots 1 and 2.
                if (order == 0)
                {
                    FormStack temp = point;

                    pointStack[0] = temp;

                    for (int i = 1; i < 3; i++)
                    {
                        int result = renderer.DisconnectClient(pointStack[i], matrix, pdfAlpha);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two vertices: the new triangle is (old slot 1, old
                    // slot 2, new vertex).
                    if (order == 1)
                    {
                        pointStack[0] = pointStack[1];
                    }

                    // Any other flag keeps slot 0 and the last vertex: for flag 2 the triangle
                    // becomes (old slot 0, old slot 2, new vertex).
                    pointStack[1] = pointStack[2];

                    pointStack[2] = point;
                }
                // The triangle is filled on every pass, including the first one, with whatever the
                // slots hold at that moment.
                FillTriangle(renderSurface, alpha, pointStack);
            }
        }

        /// <summary>
        /// Byte-surface variant of the free-form mesh renderer; only the `FillTriangle` overload it
        /// calls differs.
        /// </summary>
        internal static void HideStub(GraphicShading shading, PdfStripRenderingSurface<byte> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            ComponentConverter renderer = new ComponentConverter();

            if (!renderer.ExitServer(shading))
            {
                return;
            }

            FormStack[] pointStack = { new FormStack(), new FormStack(), new FormStack() };

            while (!renderer.DisposeMemory)
            {
                FormStack point = new FormStack();

                int order = renderer.DisconnectClient(point, matrix, pdfAlpha);

                if (order == 0)
                {
                    FormStack temp = point;

                    pointStack[0] = temp;

                    for (int i = 1; i < 3; i++)
                    {
                        int result = renderer.DisconnectClient(pointStack[i], matrix, pdfAlpha);
                    }
                }
                else
                {
                    if (order == 1)
                    {
                        pointStack[0] = pointStack[1];
                    }

                    pointStack[1] = pointStack[2];

                    pointStack[2] = point;
                }
                FillTriangle(renderSurface, alpha, pointStack);
            }
        }

        /// <summary>
        /// Renders a lattice mesh onto an int surface. Rows of `VerticesPerRow` vertices are read
        /// from a `ComponentConverter`, and each pair of consecutive rows is split into two
        /// triangles per column gap.
        /// </summary>
        internal static void IncreasePage(GraphicShading shading, PdfStripRenderingSurface<int> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            // A missing VerticesPerRow reads as 0, and fewer than two vertices per row cannot form
            // a cell, so nothing is drawn.
            int v = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0F);

            if (v < 2)
            {
                return;
            }

            ComponentConverter renderer = new ComponentConverter();

            if (!renderer.ExitServer(shading))
            {
                return;
            }

            // Room for exactly two rows: indices 0..v-1 and v..2v-1 alternate between the previous
            // row and the row being read.
            FormStack[] vertexStack = new FormStack[v * 2];

            for (int i = 0; i < vertexStack.Length; i++)
            {
                vertexStack[i] = new FormStack();
            }

            // The first row goes into the lower half; if it cannot be read, nothing is drawn.
            if (!renderer.ReplaceBitmap(vertexStack, 0, v, matrix, pdfAlpha))
            {
                return;
            }

            // `c1` selects which half holds the previous row; it starts at 0 because the first row
            // was just stored there.
            int c1 = 0;

            while (true)
            {
                // `r` is the offset of the previous row and `c2` the offset of the other half,
                // which the next row overwrites.
                int r = c1 * v;

                int c2 = (1 - c1) * v;

                // The loop has no other exit: rendering stops when `ReplaceBitmap` can no longer
                // supply a full row.
                if (!renderer.ReplaceBitmap(vertexStack, c2, v, matrix, pdfAlpha))
                {
                    return;
                }

                FormStack[] temp = new FormStack[3];

                // For v = 3, with the previous row at 0..2 and the new row at 3..5, column 1
                // yields triangles (1, 3, 0) and (1, 3, 4), and column 2 yields (2, 4, 1) and (2,
                // 4, 5).
                for (int i = 1; i < v; i++)
                {
                    temp[0] = vertexStack[r + i];

                    temp[1] = vertexStack[c2 + i - 1];

                    temp[2] = vertexStack[r + i - 1];

                    // The first triangle uses the upper-left corner; replacing only slot 2 then
                    // reuses the shared diagonal for the second triangle of the cell.
                    FillTriangle(renderSurface, alpha, temp);

                    temp[2] = vertexStack[c2 + i];

                    FillTriangle(renderSurface, alpha, temp);
                }
                // Swaps the halves so the row just read becomes the previous row, and the older
                // row's slots are reused.
                c1 = 1 - c1;
            }
        }

        /// <summary>
        /// Byte-surface variant of the lattice renderer; the row handling is identical.
        /// </summary>
        internal static void IncreasePage(GraphicShading shading, PdfStripRenderingSurface<byte> renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            int v = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0F);

            if (v < 2)
            {
                return;
            }

            ComponentConverter renderer = new ComponentConverter();

            if (!renderer.ExitServer(shading))
            {
                return;
            }

            FormStack[] vertexStack = new FormStack[v * 2];

            for (int i = 0; i < vertexStack.Length; i++)
            {
                vertexStack[i] = new FormStack();
            }

            if (!renderer.ReplaceBitmap(vertexStack, 0, v, matrix, pdfAlpha))
            {
                return;
            }

            int c1 = 0;

            while (true)
            {
                int r = c1 * v;

                int c2 = (1 - c1) * v;

                if (!renderer.ReplaceBitmap(vertexStack, c2, v, matrix, pdfAlpha))
                {
                    return;
                }

                FormStack[] temp = new FormStack[3];

                for (int i = 1; i < v; i++)
                {
                    temp[0] = vertexStack[r + i];

                    temp[1] = vertexStack[c2 + i - 1];

                    temp[2] = vertexStack[r + i - 1];

                    FillTriangle(renderSurface, alpha, temp);

                    temp[2] = vertexStack[c2 + i];

                    FillTriangle(renderSurface, alpha, temp);
                }
                c1 = 1 - c1;
            }
        }

        /// <summary>
        /// Fills one triangle on an int surface with colour interpolated linearly between its
        /// vertices. On each scanline it finds the two edge crossings, interpolates colour along
        /// the edges by y, then steps colour across the span. Vertex x is read from `rootUserData`,
        /// y from `nodeCount`, and the red, green and blue components, scaled 0..1, from
        /// `lastCaption`, `lastFilter` and `previousManager`.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> renderSurface, int alpha, FormStack[] pointStack)
        {
            // Finds the lowest and highest vertex y to bound the scanlines.
            double dULast = pointStack[0].nodeCount;
            double dVLast = pointStack[0].nodeCount;

            for (int i = 1; i < 3; i++)
            {
                if (dULast > pointStack[i].nodeCount)
                {
                    dULast = pointStack[i].nodeCount;
                }
                if (dVLast < pointStack[i].nodeCount)
                {
                    dVLast = pointStack[i].nodeCount;
                }
            }

            // A triangle whose vertices all share one y covers no scanline and is skipped.
            if (dULast == dVLast)
            {
                return;
            }

            // vertical ranges
            int floor_beg = (int)Math.Floor(dULast);
            // The top and bottom are widened to whole rows; the lower bound is then kept inside
            // the surface.
            int floor_end = (int)Math.Ceiling(dVLast);
            if (floor_beg < 0)
            {
                floor_beg = 0;
            }
            int width = renderSurface.Width;
            int height = renderSurface.Height;

            // point - color

            byte[] rgba = new byte[4];

            double[] xPoints = new double[3];
            double[] rPoints = new double[3];
            double[] gPoints = new double[3];
            double[] bPoints = new double[3];

            // Int surfaces take bytes in B,G,R,A order.
            int r = 2;
            int g = 1;
            int b = 0;
            int a = 3;

            int[][] bits = renderSurface.Bitmap;

            // Alpha is fixed for the whole triangle; only the colour bytes change per pixel.
            rgba[a] = (byte)alpha;

            // consider vertical limits for scanning
            if (floor_end >= height)
            {
                // The last scanline is kept inside the surface; if the whole triangle lies below
                // or above the surface, the loop below does not run.
                floor_end = height - 1;
            }

            // Scanlines are integer rows, compared directly against the vertices' fractional y
            // values.
            for (int scanline = floor_beg; scanline <= floor_end; scanline++)
            {
                // Counts edge crossings on this scanline; `xPoints` and the colour arrays are
                // filled in the same order.
                int n = 0; // new row count

                // for each side
                for (int side = 0; side < 3; side++)
                {
                    // side start

                    FormStack form0 = pointStack[side];

                    // side end

                    FormStack form1 = pointStack[(side + 1) % 3];

                    // Each edge runs from vertex `side` to the next vertex, wrapping from the
                    // third back to the first.
                    if (IntersectScanline(scanline, form0.rootUserData, form0.nodeCount, form1.rootUserData, form1.nodeCount, ref xPoints[n]))
                    {
                        // Colour varies linearly with y along the edge. For an edge from y = 0
                        // with red 0 to y = 10 with red 1, scanline 4 gets red 0.4. Horizontal
                        // edges were already rejected, so the divisor is never zero.
                        rPoints[n] = form0.lastCaption + (form1.lastCaption - form0.lastCaption) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        gPoints[n] = form0.lastFilter + (form1.lastFilter - form0.lastFilter) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        bPoints[n] = form0.previousManager + (form1.previousManager - form0.previousManager) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        n++;
                    }
                }
                // all sides processed
                if (n == 2)
                {
                    // Only a scanline with exactly two crossings is filled; the half-open edge
                    // ranges in `IntersectScanline` keep a shared vertex from being counted twice.
                    double x;
                    double y;
                    int side;

                    // `side` records which crossing is the left one, so colours are read in
                    // matching order; here `x` and `y` are the left and right span ends, not
                    // coordinates.
                    if (xPoints[0] < xPoints[1])
                    {
                        x = Math.Floor(xPoints[0]);
                        y = Math.Ceiling(xPoints[1]);
                        side = 0;
                    }
                    else
                    {
                        x = Math.Floor(xPoints[1]);
                        y = Math.Ceiling(xPoints[0]);
                        side = 1;
                    }

                    // Span ends are widened to whole pixels, then kept within 0 and width.
                    int horiz_beg = (int)x;

                    int horiz_end = (int)y;

                    if (horiz_beg < 0)
                    {
                        horiz_beg = 0;
                    }
                    if (horiz_end > width)
                    {
                        horiz_end = width;
                    }

                    // Colour change per pixel across the span. For red from 0.2 at x = 10 to 0.6
                    // at x = 30, the step is 0.4 / 20 = 0.02.
                    double drdx = (rPoints[1 - side] - rPoints[side]) / (y - x);
                    double dgdx = (gPoints[1 - side] - gPoints[side]) / (y - x);
                    double dbdx = (bPoints[1 - side] - bPoints[side]) / (y - x);

                    // When the span was clipped on the left, the starting colour is advanced to
                    // the first visible pixel.
                    double temp_r = rPoints[side] + (horiz_beg - x) * drdx;
                    double temp_g = gPoints[side] + (horiz_beg - x) * dgdx;
                    double temp_b = bPoints[side] + (horiz_beg - x) * dbdx;


                    // Pixels run from `horiz_beg` up to but not including `horiz_end`.
                    for (int i = horiz_beg; i < horiz_end; i++)
                    {
                        // Each colour is advanced before it is written, so the first pixel gets
                        // one step beyond the starting colour.
                        temp_r += drdx;
                        temp_g += dgdx;
                        temp_b += dbdx;

                        // Converts from 0..1 to a rounded byte, for example 0.5 becomes
                        // (byte)128.0 = 128. Values outside 0..1 do not fit a byte.
                        rgba[r] = (byte)(temp_r * 255 + 0.5);
                        rgba[g] = (byte)(temp_g * 255 + 0.5);
                        rgba[b] = (byte)(temp_b * 255 + 0.5);
                        // Writes int element i of the scanline's row through a byte offset.
                        Buffer.BlockCopy(rgba, 0, bits[scanline], i * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-surface variant of the triangle filler, with R,G,B,A byte order and byte rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> renderSurface, int alpha, FormStack[] pointStack)
        {
            double dULast = pointStack[0].nodeCount;
            double dVLast = pointStack[0].nodeCount;

            for (int i = 1; i < 3; i++)
            {
                if (dULast > pointStack[i].nodeCount)
                {
                    dULast = pointStack[i].nodeCount;
                }
                if (dVLast < pointStack[i].nodeCount)
                {
                    dVLast = pointStack[i].nodeCount;
                }
            }

            if (dULast == dVLast)
            {
                return;
            }

            // vertical ranges
            int floor_beg = (int)Math.Floor(dULast);
            int floor_end = (int)Math.Ceiling(dVLast);

            if (floor_beg < 0)
            {
                floor_beg = 0;
            }
            int width = renderSurface.Width;
            int height = renderSurface.Height;

            // point - color

            byte[] rgba = new byte[4];

            double[] xPoints = new double[3];
            double[] rPoints = new double[3];
            double[] gPoints = new double[3];
            double[] bPoints = new double[3];

            int r = 0;
            int g = 1;
            int b = 2;
            int a = 3;

            byte[][] bits = renderSurface.Bitmap;

            rgba[a] = (byte)alpha;

            // consider vertical limits for scanning
            if (floor_end >= height)
            {
                floor_end = height - 1;
            }

            for (int scanline = floor_beg; scanline <= floor_end; scanline++)
            {
                int n = 0; // new row count

                // for each side
                for (int side = 0; side < 3; side++)
                {
                    // side start

                    FormStack form0 = pointStack[side];

                    // side end

                    FormStack form1 = pointStack[(side + 1) % 3];

                    if (IntersectScanline(scanline, form0.rootUserData, form0.nodeCount, form1.rootUserData, form1.nodeCount, ref xPoints[n]))
                    {
                        rPoints[n] = form0.lastCaption + (form1.lastCaption - form0.lastCaption) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        gPoints[n] = form0.lastFilter + (form1.lastFilter - form0.lastFilter) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        bPoints[n] = form0.previousManager + (form1.previousManager - form0.previousManager) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        n++;
                    }
                }
                // all sides processed
                if (n == 2)
                {
                    double x;
                    double y;
                    int side;

                    if (xPoints[0] < xPoints[1])
                    {
                        x = Math.Floor(xPoints[0]);
                        y = Math.Ceiling(xPoints[1]);
                        side = 0;
                    }
                    else
                    {
                        x = Math.Floor(xPoints[1]);
                        y = Math.Ceiling(xPoints[0]);
                        side = 1;
                    }

                    int horiz_beg = (int)x;

                    int horiz_end = (int)y;

                    if (horiz_beg < 0)
                    {
                        horiz_beg = 0;
                    }
                    if (horiz_end > width)
                    {
                        horiz_end = width;
                    }

                    double drdx = (rPoints[1 - side] - rPoints[side]) / (y - x);
                    double dgdx = (gPoints[1 - side] - gPoints[side]) / (y - x);
                    double dbdx = (bPoints[1 - side] - bPoints[side]) / (y - x);

                    double temp_r = rPoints[side] + (horiz_beg - x) * drdx;
                    double temp_g = gPoints[side] + (horiz_beg - x) * dgdx;
                    double temp_b = bPoints[side] + (horiz_beg - x) * dbdx;


                    for (int i = horiz_beg; i < horiz_end; i++)
                    {
                        temp_r += drdx;
                        temp_g += dgdx;
                        temp_b += dbdx;

                        rgba[r] = (byte)(temp_r * 255 + 0.5);
                        rgba[g] = (byte)(temp_g * 255 + 0.5);
                        rgba[b] = (byte)(temp_b * 255 + 0.5);

                        // Writes four bytes at byte offset i * 4 in the scanline's row.
                        Buffer.BlockCopy(rgba, 0, bits[scanline], i * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Computes where the segment from (startX, startY) to (endX, endY) crosses the horizontal
        /// line y = scanline. It returns false when there is no crossing; `intersectionX` is
        /// written only when it returns true.
        /// </summary>
        private static bool IntersectScanline(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            // line is horizontal?
            if (startY == endY)
            {
                // A horizontal edge never crosses a single scanline, and rejecting it avoids a
                // zero divisor both here and in the callers' colour interpolation.
                return false;
            }

            // scanline intersects segment
            if (startY < endY)
            {
                // The covered range is half-open, from the lower y inclusive to the higher y
                // exclusive, so two edges meeting at a vertex count it only once.
                if (scanline < startY || scanline >= endY)
                {
                    return false;
                }
            }
            else if (scanline < endY || scanline >= startY)
            {
                return false;
            }
            // Linear interpolation along the edge: from (0, 0) to (10, 20), scanline 5 gives x = 0
            // + 10 * 5 / 20 = 2.5.
            intersectionX = startX + (endX - startX) * (scanline - startY) / (endY - startY);

            return true;
        }

        /// <summary>
        /// Flat-surface variant of the function-based renderer: the same domain test and shading
        /// evaluation, writing into a single array indexed row by row.
        /// </summary>
        internal static void OrderTeltanex(GraphicShading shading, PdfRenderingSurface renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfMatrix resultMatrix = GetInverseShadingMatrix(shading, matrix);

            if (resultMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double dXMin = domain.GetElementAsNumber(0);
            double dXMax = domain.GetElementAsNumber(1);
            double dYMin = domain.GetElementAsNumber(2);
            double dYMax = domain.GetElementAsNumber(3);

            int nWidth = renderSurface.Width;
            int nHeight = renderSurface.Height;

            double[] src = new double[2];

            double[] colorValue;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            // Int surfaces keep one packed int per pixel in a single array; any other surface type
            // falls through to the byte check.
            PdfIntRenderingSurface intRenderSurface = renderSurface as PdfIntRenderingSurface;

            if (intRenderSurface != null)
            {
                int[] bits = intRenderSurface.Bitmap;

                for (int y = 0; y < nHeight; y++)
                {
                    for (int x = 0; x < nWidth; x++)
                    {
                        double x1 = x;
                        double y1 = y;

                        resultMatrix.TransformPoint(ref x1, ref y1);

                        if (x1 < dXMin || x1 > dXMax || y1 < dYMin || y1 > dYMax)
                        {
                            continue;
                        }

                        src[0] = x1;
                        src[1] = y1;

                        colorValue = shading.CalculateColor(src);

                        shading.ColorSpace.ConvertToRgb(colorValue, 0, rgba, 0, pdfAlpha);

                        // Row-major index: pixel (x, y) on a surface 100 pixels wide is element y
                        // * 100 + x.
                        bits[y * nWidth + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }

            else
            {
                // When the surface is neither an int surface nor a byte surface, the method
                // returns without drawing.
                PdfByteRenderingSurface byteRenderSurface = renderSurface as PdfByteRenderingSurface;

                if (byteRenderSurface != null)
                {
                    byte[] bits = byteRenderSurface.Bitmap;

                    for (int y = 0; y < nHeight; y++)
                    {
                        for (int x = 0; x < nWidth; x++)
                        {
                            double x1 = x;
                            double y1 = y;

                            resultMatrix.TransformPoint(ref x1, ref y1);

                            if (x1 < dXMin || x1 > dXMax || y1 < dYMin || y1 > dYMax)
                            {
                                continue;
                            }

                            src[0] = x1;
                            src[1] = y1;

                            colorValue = shading.CalculateColor(src);

                            shading.ColorSpace.ConvertToRgb(colorValue, 0, rgba, 0, pdfAlpha);

                            // The byte offset (y * nWidth + x) * 4 addresses the pixel's four
                            // R,G,B,A bytes.
                            Buffer.BlockCopy(rgba, 0, bits, (y * nWidth + x) * 4, 4);
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Flat-surface variant of the axial renderer. It chooses the byte order from the concrete
        /// surface type and then runs the same table lookup as the strip overloads.
        /// </summary>
        internal static void DisableMemory(GraphicShading shading, PdfRenderingSurface renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if ((object)coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t_min = 0d;
            double t_max = 1d;

            // parameter value corresponds to points in the co-ordinate space
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t_min = domain.GetElementAsNumber(0);
                    t_max = domain.GetElementAsNumber(1);
                }
            }

            int width = renderSurface.Width;
            int height = renderSurface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Typed as `Array` so that `Buffer.BlockCopy` can write to either an int or a byte
            // bitmap with the same byte offsets.
            Array bits = null;
            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;

            PdfIntRenderingSurface intRenderSurface = renderSurface as PdfIntRenderingSurface;

            if (intRenderSurface != null)
            {
                bits = intRenderSurface.Bitmap;

                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderSurface = renderSurface as PdfByteRenderingSurface;

                if (byteRenderSurface != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;

                    bits = byteRenderSurface.Bitmap;
                }
            }

            // Only an int surface or a byte surface gets drawn; for any other type `bits` stays
            // null and the method draws nothing.
            if (bits != null)
            {
                double[] t = new double[1];

                double[] color;

                byte[] rgbaLut = new byte[rootUserData * 4];

                byte[] rgb = new byte[3];

                for (int i = 0; i < rootUserData; i++)
                {
                    t[0] = ((t_max - t_min) * i) / rootUserData + t_min;

                    color = shading.CalculateColor(t);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, pdfAlpha);

                    rgbaLut[4 * i + a] = (byte)alpha;
                    rgbaLut[4 * i + r] = rgb[0];
                    rgbaLut[4 * i + g] = rgb[1];
                    rgbaLut[4 * i + b] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        int iValue = (int)(((px - x0) * dx + (py - y0) * dy) * (double)(rootUserData - 1) / d);

                        if (iValue < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            else
                            {
                                iValue = 0;
                            }
                        }
                        else if (iValue >= rootUserData)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            else
                            {
                                iValue = rootUserData - 1;
                            }
                        }

                        // Byte offset of pixel (x, y) in the flat bitmap, valid for both element
                        // types because each pixel spans four bytes.
                        Buffer.BlockCopy(rgbaLut, iValue * 4, bits, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface variant of the radial renderer, with the same quadratic solution and root
        /// selection as the strip overloads.
        /// </summary>
        internal static void CleanServer(GraphicShading shading, PdfRenderingSurface renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if ((object)coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t_min = 0d;
            double t_max = 1d;

            // parameter value corresponds to points in the co-ordinate space
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t_min = domain.GetElementAsNumber(0);
                    t_max = domain.GetElementAsNumber(1);
                }
            }

            double rr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = renderSurface.Width;
            int height = renderSurface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool isEnvelope = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isEnvelope = true;
                }
            }

            // Byte positions and the target array are chosen from the concrete surface type,
            // exactly as in the flat axial renderer.
            Array bits = null;
            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;

            PdfIntRenderingSurface intRenderSurface = renderSurface as PdfIntRenderingSurface;

            if (intRenderSurface != null)
            {
                bits = intRenderSurface.Bitmap;

                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderSurface = renderSurface as PdfByteRenderingSurface;

                if (byteRenderSurface != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;

                    bits = byteRenderSurface.Bitmap;
                }
            }

            if (bits != null)
            {
                double[] t = new double[1];

                double[] color;

                byte[] rgbaLut = new byte[rootUserData * 4];

                byte[] rgb = new byte[3];

                for (int i = 0; i < rootUserData; i++)
                {
                    t[0] = ((t_max - t_min) * i) / rootUserData + t_min;

                    color = shading.CalculateColor(t);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, pdfAlpha);

                    rgbaLut[4 * i + a] = (byte)alpha;
                    rgbaLut[4 * i + r] = rgb[0];
                    rgbaLut[4 * i + g] = rgb[1];
                    rgbaLut[4 * i + b] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // transform to the shading space

                        double px = x;
                        double py = y;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        // calculate t
                        double B = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                        double C = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t1;

                        if (rr == 0)
                        {
                            t1 = -C / B;
                        }
                        else
                        {
                            // discriminant
                            double discriminant = B * B - 4 * rr * C;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double sqrt = Math.Sqrt(discriminant);

                            double t0;

                            // select maximum t
                            if (rr > 0)
                            {
                                t0 = (-B - sqrt) / (2 * rr);
                                t1 = (-B + sqrt) / (2 * rr);
                            }
                            else //First root t0 corresponds to the minor
                            {
                                t1 = (-B - sqrt) / (2 * rr);
                                t0 = (-B + sqrt) / (2 * rr);
                            }

                            if (isEnvelope)
                            {
                                if (t0 >= 0 || shading.Extend[0])
                                {
                                    t1 = t0;
                                }
                            }
                            else if (t1 <= 1 || shading.Extend[1])
                            {

                            }
                            else
                            {
                                t1 = t0;
                            }

                            // Don't draw where the interpolated radius is negative
                            if (r0 + t1 * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // The literal 255 equals `rootUserData - 1`, the scale used by the strip
                        // overloads; it has to track `rootUserData` if the table size changes.
                        int iValue = (int)(t1 * 255);

                        if (iValue < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            else
                            {
                                iValue = 0;
                            }
                        }
                        if (iValue >= rootUserData)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            else
                            {
                                // Clamps to the last table entry, index 255.
                                iValue = 255;
                            }
                        }

                        // Writes the table entry at the pixel's byte offset in the flat bitmap.
                        Buffer.BlockCopy(rgbaLut, iValue * 4, bits, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface variant of the free-form mesh renderer; vertex flags are handled exactly as
        /// in the strip overloads.
        /// </summary>
        internal static void HideStub(GraphicShading shading, PdfRenderingSurface renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            ComponentConverter renderer = new ComponentConverter();

            if (!renderer.ExitServer(shading))
            {
                return;
            }

            FormStack[] pointStack = { new FormStack(), new FormStack(), new FormStack() };

            while (!renderer.DisposeMemory)
            {
                FormStack point = new FormStack();

                int order = renderer.DisconnectClient(point, matrix, pdfAlpha);

                if (order == 0)
                {
                    FormStack temp = point;

                    pointStack[0] = temp;

                    for (int i = 1; i < 3; i++)
                    {
                        // With flag 0, the next two vertices are read straight into slots 1 and 2.
                        renderer.DisconnectClient(pointStack[i], matrix, pdfAlpha);
                    }
                }
                else
                {
                    if (order == 1)
                    {
                        pointStack[0] = pointStack[1];
                    }

                    pointStack[1] = pointStack[2];

                    pointStack[2] = point;
                }
                FillTriangle(renderSurface, alpha, pointStack);
            }
        }

        /// <summary>
        /// Flat-surface variant of the lattice renderer, reading alternating rows into the two
        /// halves of `vertexStack`.
        /// </summary>
        internal static void IncreasePage(GraphicShading shading, PdfRenderingSurface renderSurface, PdfMatrix matrix, int alpha, int pdfAlpha)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0F);

            if (verticesPerRow < 2)
            {
                return;
            }

            ComponentConverter renderer = new ComponentConverter();

            if (!renderer.ExitServer(shading))
            {
                return;
            }

            FormStack[] vertexStack = new FormStack[verticesPerRow * 2];

            for (int i = 0; i < vertexStack.Length; i++)
            {
                vertexStack[i] = new FormStack();
            }

            if (!renderer.ReplaceBitmap(vertexStack, 0, verticesPerRow, matrix, pdfAlpha))
            {
                return;
            }

            int c1 = 0;

            while (true)
            {
                int r = c1 * verticesPerRow;

                int c2 = (1 - c1) * verticesPerRow;

                // Stops when the next full row cannot be read.
                if (!renderer.ReplaceBitmap(vertexStack, c2, verticesPerRow, matrix, pdfAlpha))
                {
                    return;
                }

                FormStack[] temp = new FormStack[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    temp[0] = vertexStack[r + i];

                    temp[1] = vertexStack[c2 + i - 1];

                    temp[2] = vertexStack[r + i - 1];

                    FillTriangle(renderSurface, alpha, temp);

                    temp[2] = vertexStack[c2 + i];

                    FillTriangle(renderSurface, alpha, temp);
                }
                c1 = 1 - c1;
            }
        }

        /// <summary>
        /// Flat-surface variant of the triangle filler: the same scanline and colour interpolation,
        /// with byte order and bitmap chosen from the concrete surface type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface renderSurface, int alpha, FormStack[] pointStack)
        {
            double dULast = pointStack[0].nodeCount;
            double dVLast = pointStack[0].nodeCount;

            for (int i = 1; i < 3; i++)
            {
                if (dULast > pointStack[i].nodeCount)
                {
                    dULast = pointStack[i].nodeCount;
                }
                if (dVLast < pointStack[i].nodeCount)
                {
                    dVLast = pointStack[i].nodeCount;
                }
            }

            if (dULast == dVLast)
            {
                return;
            }

            // vertical ranges
            int floor_beg = (int)Math.Floor(dULast);
            int floor_end = (int)Math.Ceiling(dVLast);

            if (floor_beg < 0)
            {
                floor_beg = 0;
            }
            int width = renderSurface.Width;
            int height = renderSurface.Height;

            // point - color

            byte[] rgba = new byte[4];

            double[] xPoints = new double[3];
            double[] rPoints = new double[3];
            double[] gPoints = new double[3];
            double[] bPoints = new double[3];

            // Held as `Array` so the same `BlockCopy` call serves int and byte bitmaps.
            Array bits = null;
            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;

            PdfIntRenderingSurface intRenderSurface = renderSurface as PdfIntRenderingSurface;

            if (intRenderSurface != null)
            {
                bits = intRenderSurface.Bitmap;

                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderSurface = renderSurface as PdfByteRenderingSurface;

                if (byteRenderSurface != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;

                    bits = byteRenderSurface.Bitmap;
                }
            }

            // Alpha goes into whichever byte position the surface type uses for it.
            rgba[a] = (byte)alpha;

            // consider vertical limits for scanning
            if (floor_end >= height)
            {
                floor_end = height - 1;
            }

            for (int scanline = floor_beg; scanline <= floor_end; scanline++)
            {
                int n = 0; // new row count

                // for each side
                for (int side = 0; side < 3; side++)
                {
                    // side start

                    FormStack form0 = pointStack[side];

                    // side end

                    FormStack form1 = pointStack[(side + 1) % 3];

                    if (IntersectScanline(scanline, form0.rootUserData, form0.nodeCount, form1.rootUserData, form1.nodeCount, ref xPoints[n]))
                    {
                        rPoints[n] = form0.lastCaption + (form1.lastCaption - form0.lastCaption) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        gPoints[n] = form0.lastFilter + (form1.lastFilter - form0.lastFilter) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        bPoints[n] = form0.previousManager + (form1.previousManager - form0.previousManager) * (scanline - form0.nodeCount) / (form1.nodeCount - form0.nodeCount);
                        n++;
                    }
                }
                // all sides processed
                if (n == 2)
                {
                    double x;
                    double y;
                    int side;

                    if (xPoints[0] < xPoints[1])
                    {
                        x = Math.Floor(xPoints[0]);
                        y = Math.Ceiling(xPoints[1]);
                        side = 0;
                    }
                    else
                    {
                        x = Math.Floor(xPoints[1]);
                        y = Math.Ceiling(xPoints[0]);
                        side = 1;
                    }

                    int horiz_beg = (int)x;

                    int horiz_end = (int)y;

                    if (horiz_beg < 0)
                    {
                        horiz_beg = 0;
                    }
                    if (horiz_end > width)
                    {
                        horiz_end = width;
                    }

                    double drdx = (rPoints[1 - side] - rPoints[side]) / (y - x);
                    double dgdx = (gPoints[1 - side] - gPoints[side]) / (y - x);
                    double dbdx = (bPoints[1 - side] - bPoints[side]) / (y - x);

                    double temp_r = rPoints[side] + (horiz_beg - x) * drdx;
                    double temp_g = gPoints[side] + (horiz_beg - x) * dgdx;
                    double temp_b = bPoints[side] + (horiz_beg - x) * dbdx;


                    for (int i = horiz_beg; i < horiz_end; i++)
                    {
                        temp_r += drdx;
                        temp_g += dgdx;
                        temp_b += dbdx;

                        rgba[r] = (byte)(temp_r * 255 + 0.5);
                        rgba[g] = (byte)(temp_g * 255 + 0.5);
                        rgba[b] = (byte)(temp_b * 255 + 0.5);
                        // Byte offset of pixel (i, scanline) in the flat row-major bitmap, four
                        // bytes per pixel.
                        Buffer.BlockCopy(rgba, 0, bits, (scanline * width + i) * 4, 4);
                    }
                }
            }
        }

    }
}
