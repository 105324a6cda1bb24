/*
 * Rasterises PDF shading dictionaries into pixel buffers. It handles five kinds: a two-input
 * colour function over a Domain rectangle, a colour axis between two points, a family of circles
 * between two circles, a mesh of triangles read one vertex at a time, and a mesh read in rows of
 * VerticesPerRow. Each kind has three overloads: one for strip surfaces with int rows, one for
 * strip surfaces with byte rows, and one for a PdfRenderingSurface whose flat Bitmap is found by
 * type test. Every routine maps device pixels back through an inverted outputAvailable matrix and
 * writes four bytes per pixel, with generatorCount in the byte_a slot. The axis and circle
 * routines first sample colours into a 256-entry table; the mesh routines pass each triangle to
 * SplitPath, which scan-converts it using CopyMenu for edge crossings. No state survives a call,
 * and pixels a routine does not cover keep their previous contents.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Groups the shading rasterisers; all of its members except the empty constructor are static.
    /// </summary>
    internal class PluginStream
    {
        /// <summary>
        /// Number of entries in the colour table built by the axis and circle routines, and the
        /// exclusive upper bound for a table index. Those methods have a parameter also named
        /// urlPosition that hides this constant, so they refer to it as PluginStream.urlPosition.
        /// </summary>
        internal const int urlPosition = 256;

        /// <summary>
        /// Does nothing; no member reads or writes instance state.
        /// </summary>
        public PluginStream()
        { }

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own input space. It
        /// reads the six numbers of the shading's Matrix entry when one is present, inverts that
        /// matrix and the containerCache matrix, and multiplies the two inverses. The ExtractDomain
        /// overloads apply the result to every pixel so that the mapped point can be compared
        /// directly against the Domain bounds.
        /// </summary>
        static MivaFen.Graphics.PdfMatrix ReplaceDisk(GraphicShading urlPosition, MivaFen.Graphics.PdfMatrix containerCache)
        {
            // Stays at the PdfMatrix default when the shading has no usable Matrix array.
            MivaFen.Graphics.PdfMatrix arrayMatrix1 = new MivaFen.Graphics.PdfMatrix();

            // The as cast turns any value that is not a PdfCosArray into null, so the default
            // above is kept.
            PdfCosArray MatrixArray = urlPosition.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (MatrixArray != null)
            {
                // Elements 0 to 5 are taken in order as the six coefficients, so the array must
                // hold at least six numbers.
                arrayMatrix1 = new MivaFen.Graphics.PdfMatrix(MatrixArray.GetElementAsNumber(0), MatrixArray.GetElementAsNumber(1), MatrixArray.GetElementAsNumber(2),
                                                                        MatrixArray.GetElementAsNumber(3), MatrixArray.GetElementAsNumber(4), MatrixArray.GetElementAsNumber(5));
            }

            MivaFen.Graphics.PdfMatrix resultMatrix = new MivaFen.Graphics.PdfMatrix(containerCache);
            // Inverts the page-side matrix so that device positions map back to the space the
            // shading is defined in.
            resultMatrix.Invert();

            MivaFen.Graphics.PdfMatrix arrayMatrix2 = new MivaFen.Graphics.PdfMatrix(arrayMatrix1);
            // The shading's own Matrix is inverted as well, because the mapping runs from device
            // space toward the Domain.
            arrayMatrix2.Invert();

            // The product, formed with the true flag passed to Multiply, is what callers apply to
            // each pixel's integer coordinates.
            resultMatrix.Multiply(arrayMatrix2, true);

            return resultMatrix;
        }

        /// <summary>
        /// Finds where the edge from (containerCache, outputAvailable) to (generatorCount, idID)
        /// crosses row urlPosition, stores that x in handlerList and returns true. It returns false
        /// and leaves handlerList untouched when the edge is horizontal or the row lies outside the
        /// edge's y span. The span is half-open, with the lower y included and the upper y
        /// excluded. So at a vertex where one edge ends and the next begins, the row is counted
        /// once. Example: edge (10,0)-(30,10) at row 5 gives 10 + 20*5/10 = 20.
        /// </summary>
        static bool CopyMenu(int urlPosition, double containerCache, double outputAvailable, double generatorCount, double idID, ref double handlerList)
        {
            // A horizontal edge cannot give a single crossing, and its zero height would be the
            // divisor below.
            if (outputAvailable == idID)
            {
                return false;
            }

            // Accepts either vertex order; only which end acts as the inclusive lower bound
            // changes.
            if (outputAvailable < idID)
            {
                if (urlPosition < outputAvailable || urlPosition >= idID)
                {
                    return false;
                }
            }
            else
            {
                if (urlPosition < idID || urlPosition >= outputAvailable)
                {
                    return false;
                }
            }

            // Moves from the first x toward the second by the fraction of the way the row lies
            // between the two end y values.
            handlerList = containerCache + (generatorCount - containerCache) * (urlPosition - outputAvailable) / (idID - outputAvailable);

            return true;
        }

        /// <summary>
        /// Draws a colour-function shading onto a strip surface whose Bitmap is an array of int
        /// rows. Each pixel (j, i) is mapped by the ReplaceDisk matrix. Pixels landing outside the
        /// Domain rectangle are skipped and keep their old value. The rest take CalculateColor of
        /// the mapped point, converted through the shading's ColorSpace; idID is passed through to
        /// ConvertToRgb unchanged.
        /// </summary>
        static internal void ExtractDomain(GraphicShading urlPosition,
                                           PdfStripRenderingSurface<int> containerCache,
                                           MivaFen.Graphics.PdfMatrix outputAvailable,
                                           int generatorCount,
                                           int idID
                                          )
        {
            MivaFen.Graphics.PdfMatrix arrayMatrix = ReplaceDisk(urlPosition, outputAvailable);

            if (arrayMatrix == null)
                return;

            // Without a Domain array, the unit square, 0 to 1 on both inputs, is used.
            PdfCosArray DomainArray = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // Fewer than four numbers cannot bound both inputs, so nothing is drawn.
            if (DomainArray.Length < 4)
            {
                return;
            }

            // Domain order is first-input minimum and maximum, then second-input minimum and
            // maximum.
            double x0 = DomainArray.GetElementAsNumber(0);
            double x1 = DomainArray.GetElementAsNumber(1);
            double y0 = DomainArray.GetElementAsNumber(2);
            double y1 = DomainArray.GetElementAsNumber(3);

            int width = containerCache.Width;
            int height = containerCache.Height;

            // One buffer is refilled for every pixel, so CalculateColor receives the same array
            // with new contents each time.
            double[] InputArray1 = new double[2];
            double[] resultOutput;

            // Index 3 holds generatorCount; after conversion only indexes 0 to 2 are read in this
            // overload.
            byte[] renderImage = new byte[4];
            renderImage[3] = (byte)generatorCount;

            int[][] disk = containerCache.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Integer pixel coordinates are used as they are, with no half-pixel offset.
                    double x = j;
                    double y = i;

                    arrayMatrix.TransformPoint(ref x, ref y);

                    // The bounds are inclusive, so a point exactly on x1 or y1 is still coloured.
                    if (x < x0 || x > x1 || y < y0 || y > y1)
                    {
                        continue;
                    }

                    InputArray1[0] = x;
                    InputArray1[1] = y;

                    resultOutput = urlPosition.CalculateColor(InputArray1);

                    urlPosition.ColorSpace.ConvertToRgb(resultOutput, 0, renderImage, 0, idID);

                    // Packs generatorCount and the three converted bytes from high to low. With
                    // generatorCount 255 and colour bytes 1, 2, 3, the bit pattern is 0xFF010203,
                    // which as a signed int is negative.
                    disk[i][j] = (generatorCount << 24) + (renderImage[0] << 16) + (renderImage[1] << 8) + renderImage[2];
                }
            }
        }

        /// <summary>
        /// The colour-function routine for byte rows. It uses the same mapping and Domain test as
        /// the int-row overload, but each row stores four bytes per pixel, so column j starts at
        /// byte j*4.
        /// </summary>
        static internal void ExtractDomain(GraphicShading urlPosition,
                                           PdfStripRenderingSurface<byte> containerCache,
                                           MivaFen.Graphics.PdfMatrix outputAvailable,
                                           int generatorCount,
                                           int idID
                                          )
        {
            MivaFen.Graphics.PdfMatrix arrayMatrix = ReplaceDisk(urlPosition, outputAvailable);

            if (arrayMatrix == null)
                return;

            // Falls back to the unit square when Domain is absent, as in the int-row overload.
            PdfCosArray DomainArray = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (DomainArray.Length < 4)
            {
                return;
            }

            double x0 = DomainArray.GetElementAsNumber(0);
            double x1 = DomainArray.GetElementAsNumber(1);
            double y0 = DomainArray.GetElementAsNumber(2);
            double y1 = DomainArray.GetElementAsNumber(3);

            int width = containerCache.Width;
            int height = containerCache.Height;

            double[] InputArray1 = new double[2];
            double[] resultOutput;

            byte[] renderImage = new byte[4];
            renderImage[3] = (byte)generatorCount;

            // Each element is one row of the strip, indexed by i.
            byte[][] disk = containerCache.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    // Maps the pixel into shading input space before the Domain test.
                    arrayMatrix.TransformPoint(ref x, ref y);

                    if (x < x0 || x > x1 || y < y0 || y > y1)
                    {
                        continue;
                    }

                    InputArray1[0] = x;
                    InputArray1[1] = y;

                    resultOutput = urlPosition.CalculateColor(InputArray1);

                    urlPosition.ColorSpace.ConvertToRgb(resultOutput, 0, renderImage, 0, idID);

                    // Copies the three converted bytes in the order ConvertToRgb left them,
                    // followed by generatorCount from index 3.
                    System.Buffer.BlockCopy(renderImage, 0, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axis shading onto int rows, with colour varying from (x0,y0) to (x1,y1) as
        /// given by Coords. It first samples the colour function into a table over the Domain range
        /// t0 to t1. For each pixel it then projects the inverse-mapped point onto the axis and
        /// copies the matching table entry. Points before the start or past the end are drawn only
        /// when the matching Extend flag is set. Unlike ExtractDomain, only the inverse of
        /// outputAvailable is applied; the shading's Matrix entry is not read.
        /// </summary>
        static internal void CloseEditor(GraphicShading urlPosition,
                                             PdfStripRenderingSurface<int> containerCache,
                                             MivaFen.Graphics.PdfMatrix outputAvailable,
                                             int generatorCount,
                                             int idID
                                          )
        {
            PdfCosArray CoordsArray = urlPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must supply x0, y0, x1 and y1; otherwise nothing is drawn.
            if (CoordsArray == null || CoordsArray.Length < 4)
            {
                return;
            }

            double x0 = CoordsArray.GetElementAsNumber(0);
            double y0 = CoordsArray.GetElementAsNumber(1);
            double x1 = CoordsArray.GetElementAsNumber(2);
            double y1 = CoordsArray.GetElementAsNumber(3);
            // Parameter range used when Domain is missing or holds fewer than two numbers.
            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray arrayDomain = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray;

            if (arrayDomain != null && arrayDomain.Length > 1)
            {
                t0 = arrayDomain.GetElementAsNumber(0);
                t1 = arrayDomain.GetElementAsNumber(1);
            }

            int width = containerCache.Width;
            int height = containerCache.Height;


            double dx = x1 - x0;
            double dy = y1 - y0;

            // Squared axis length. Dividing the dot product by it makes the projection 0 at
            // (x0,y0) and 1 at (x1,y1).
            double d = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(outputAvailable);
            result.Invert();

            int[][] disk = containerCache.Bitmap;

            // Byte positions in each four-byte table entry: b, g and r, then byte_a at 3. On a
            // little-endian platform the copied bytes then read as an int with byte_a on top,
            // which matches the packing ExtractDomain writes into int rows.
            int byte_a = 3;
            int byte_r = 2;
            int byte_g = 1;
            int byte_b = 0;

            double[] inputArray = new double[1];
            double[] outputArray;
            // 256 entries of four bytes, each laid out as a finished pixel, so drawing a pixel is
            // a single block copy.
            byte[] tmp_cols = new byte[PluginStream.urlPosition * 4];
            byte[] renderImage = new byte[3];

            for (int n = 0; n < PluginStream.urlPosition; n++)
            {
                // Entry n samples t0 + (t1 - t0) * n / 256. With t0 = 0 and t1 = 1, entry 128
                // samples 0.5 and entry 255 samples 0.99609375, so t1 itself is never sampled.
                inputArray[0] = (t1 - t0) * (double)n / 256.0 + t0;

                outputArray = urlPosition.CalculateColor(inputArray);

                urlPosition.ColorSpace.ConvertToRgb(outputArray, 0, renderImage, 0, idID);

                tmp_cols[4 * n + byte_a] = (byte)generatorCount;
                tmp_cols[4 * n + byte_r] = renderImage[0];
                tmp_cols[4 * n + byte_g] = renderImage[1];
                tmp_cols[4 * n + byte_b] = renderImage[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    // Takes the device pixel back to shading space through the inverse of
                    // outputAvailable.
                    result.TransformPoint(ref x, ref y);

                    // Scales the projection fraction by 255 and truncates toward zero. Example:
                    // for axis (0,0)-(100,0) and mapped x = 50, 50*100/10000 = 0.5 gives ind 127.
                    // A fraction such as -0.002 becomes -0.51, which still truncates to 0.
                    int ind = (int)(((x - x0) * dx + (y - y0) * dy) / d * 255.0);

                    // Before the axis start, the pixel is clamped to the first entry when
                    // Extend[0] is set and is otherwise left untouched.
                    if (ind < 0)
                    {
                        if (!urlPosition.Extend[0]) continue;

                        ind = 0;
                    }
                    else if (ind >= PluginStream.urlPosition)
                    {
                        // Reaching index 256 needs a fraction of at least 256/255. The pixel then
                        // takes the last entry if Extend[1] is set and is skipped otherwise.
                        if (!urlPosition.Extend[1]) continue;

                        ind = 255;
                    }

                    // BlockCopy counts in bytes, so column j of an int row starts at byte j*4.
                    System.Buffer.BlockCopy(tmp_cols, ind * 4, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// The axis routine for byte rows. It uses the same table sampling and projection as the
        /// int-row overload, but table entries are laid out r, g, b, byte_a, matching the byte
        /// layout used for byte surfaces.
        /// </summary>
        static internal void CloseEditor(GraphicShading urlPosition,
                                            PdfStripRenderingSurface<byte> containerCache,
                                            MivaFen.Graphics.PdfMatrix outputAvailable,
                                            int generatorCount,
                                            int idID
                                          )
        {
            PdfCosArray CoordsArray = urlPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            // At least four Coords numbers are required for the two axis end points.
            if (CoordsArray == null || CoordsArray.Length < 4)
            {
                return;
            }

            double x0 = CoordsArray.GetElementAsNumber(0);
            double y0 = CoordsArray.GetElementAsNumber(1);
            double x1 = CoordsArray.GetElementAsNumber(2);
            double y1 = CoordsArray.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray arrayDomain = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray;

            // Domain is read only when it is an array with at least two numbers.
            if (arrayDomain != null)
            {
                if (arrayDomain.Length > 1)
                {
                    t0 = arrayDomain.GetElementAsNumber(0);
                    t1 = arrayDomain.GetElementAsNumber(1);
                }
            }

            int width = containerCache.Width;
            int height = containerCache.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(outputAvailable);
            result.Invert();

            // Byte rows store r, g, b and then the byte_a value.
            int byte_r = 0, byte_g = 1, byte_b = 2, byte_a = 3;

            byte[][] disk = containerCache.Bitmap;

            double[] inputArray = new double[1];
            double[] outputArray;
            byte[] tmp_cols = new byte[PluginStream.urlPosition * 4];
            byte[] renderImage = new byte[3];

            for (int n = 0; n < PluginStream.urlPosition; n++)
            {
                // Same sampling of t as in the int-row overload.
                inputArray[0] = (t1 - t0) * (double)n / 256.0 + t0;

                outputArray = urlPosition.CalculateColor(inputArray);

                urlPosition.ColorSpace.ConvertToRgb(outputArray, 0, renderImage, 0, idID);

                tmp_cols[4 * n + byte_a] = (byte)generatorCount;
                tmp_cols[4 * n + byte_r] = renderImage[0];
                tmp_cols[4 * n + byte_g] = renderImage[1];
                tmp_cols[4 * n + byte_b] = renderImage[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    result.TransformPoint(ref x, ref y);

                    // A point at (x1,y1) gives fraction 1 and therefore entry 255.
                    int ind = (int)(((x - x0) * dx + (y - y0) * dy) / d * 255.0);

                    if (ind < 0)
                    {
                        // Without Extend[0], a pixel before the axis start keeps its old value.
                        if (!urlPosition.Extend[0]) continue;

                        ind = 0;
                    }
                    else if (ind >= PluginStream.urlPosition)
                    {
                        // Without Extend[1], a pixel past the axis end keeps its old value.
                        if (!urlPosition.Extend[1]) continue;

                        ind = 255;
                    }

                    // Column j of a byte row begins at byte j*4.
                    System.Buffer.BlockCopy(tmp_cols, ind * 4, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a shading between the circles (x0, y0, r0) and (x1, y1, r1) from Coords onto int
        /// rows. Each pixel lies on some circle with centre c0 + s(c1 - c0) and radius r0 + s(r1 -
        /// r0); the routine solves A s² + B s + C = 0 for s. It picks a root using the Extend flags
        /// and whether the second circle lies inside the first, then copies table entry
        /// (int)(s*255). Pixels with no real root, or with a negative radius at the chosen s, keep
        /// their old value.
        /// </summary>
        static internal void EnableActivity(GraphicShading urlPosition,
                                            PdfStripRenderingSurface<int> containerCache,
                                            MivaFen.Graphics.PdfMatrix outputAvailable,
                                            int generatorCount,
                                            int idID
                                           )
        {
            PdfCosArray CoordsArray = urlPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            // Six numbers are needed for both centres and both radii.
            if (CoordsArray == null || CoordsArray.Length < 6)
            {
                return;
            }

            double x0 = CoordsArray.GetElementAsNumber(0);
            double y0 = CoordsArray.GetElementAsNumber(1);
            double r0 = CoordsArray.GetElementAsNumber(2);
            double x1 = CoordsArray.GetElementAsNumber(3);
            double y1 = CoordsArray.GetElementAsNumber(4);
            double r1 = CoordsArray.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray arrayDomanin = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrayDomanin != null)
            {
                if (arrayDomanin.Length > 1)
                {
                    t0 = arrayDomanin.GetElementAsNumber(0);
                    t1 = arrayDomanin.GetElementAsNumber(1);
                }
            }


            // Coefficient of s²: the squared centre distance minus the squared radius difference.
            // It does not depend on the pixel, and it is zero when the two circles touch
            // internally, which makes the equation linear.
            double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = containerCache.Width;
            int height = containerCache.Height;

            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(outputAvailable);
            result.Invert();

            // Set when r0 > r1 and the centre distance, truncated to an int, is below r0 - r1,
            // meaning the second circle sits inside the first. Example: centres 3 apart with r0 =
            // 10 and r1 = 2 gives 3 < 8, so flag is true.
            bool flag = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }

            int[][] disk = containerCache.Bitmap;

            int byte_a = 3;
            int byte_r = 2;
            int byte_g = 1;
            int byte_b = 0;

            double[] inputArray = new double[1];
            double[] outputArray;
            byte[] tmp_cols = new byte[PluginStream.urlPosition * 4];
            byte[] renderImage = new byte[3];

            for (int n = 0; n < PluginStream.urlPosition; n++)
            {
                inputArray[0] = (t1 - t0) * (double)n / 256.0 + t0;

                outputArray = urlPosition.CalculateColor(inputArray);

                urlPosition.ColorSpace.ConvertToRgb(outputArray, 0, renderImage, 0, idID);

                tmp_cols[4 * n + byte_a] = (byte)generatorCount;
                tmp_cols[4 * n + byte_r] = renderImage[0];
                tmp_cols[4 * n + byte_g] = renderImage[1];
                tmp_cols[4 * n + byte_b] = renderImage[2];
            }


            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    result.TransformPoint(ref x, ref y);

                    // Expanding |p - c(s)|² = r(s)² with Δc = c1 - c0 and Δr = r1 - r0 gives these
                    // pixel-dependent coefficients B and C.
                    double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s = 0.0;
                    int ind;

                    // When A is zero the equation is linear, so s = -C / B. This branch skips the
                    // discriminant and radius checks.
                    if (A == 0.0)
                    {
                        s = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * A * C;

                        // No real root means no circle in the family passes through this point, so
                        // the pixel is skipped.
                        if (det < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(det);

                        double s1, s2;

                        // Either branch leaves s1 as the smaller root and s2 as the larger,
                        // because dividing by a negative 2A reverses the order of the two
                        // quotients.
                        if (A > 0.0)
                        {
                            s1 = (-B - root) / (2 * A);
                            s2 = (-B + root) / (2 * A);
                        }
                        else
                        {
                            s2 = (-B - root) / (2 * A);
                            s1 = (-B + root) / (2 * A);
                        }

                        // When the second circle is enclosed, take the smaller root if it is not
                        // negative or Extend[0] allows going below 0; otherwise take the larger
                        // root.
                        if (flag)
                        {
                            if (s1 >= 0.0 || urlPosition.Extend[0])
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
                            // Otherwise take the larger root if it is at most 1 or Extend[1]
                            // allows going beyond 1; otherwise take the smaller root.
                            if (s2 <= 1.0 || urlPosition.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        // A negative radius at the chosen s gives no circle, so the pixel is left
                        // as is. Worked example: concentric circles at the origin with r0 = 0 and
                        // r1 = 100, and point (50,0), give A = -10000, B = 0 and C = 2500. The
                        // roots are -0.5 and 0.5, so s = 0.5, the radius is 50 and the entry is
                        // 127.
                        if (r0 + s * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }

                    // Same truncation as the axis routine; s = 1 gives entry 255.
                    ind = (int)(s * 255.0);

                    if (ind < 0)
                    {
                        if (!urlPosition.Extend[0]) continue;

                        ind = 0;
                    }

                    // A separate check rather than else-if. A clamped negative index is already 0
                    // here, so this branch cannot fire for it.
                    if (ind >= PluginStream.urlPosition)
                    {
                        if (!urlPosition.Extend[1]) continue;

                        ind = 255;
                    }

                    // Copies the four bytes of the chosen entry to column j of row i.
                    System.Buffer.BlockCopy(tmp_cols, ind * 4, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// The two-circle routine for byte rows. Its root choice and skipping rules match the
        /// int-row overload; table entries are laid out r, g, b, byte_a.
        /// </summary>
        static internal void EnableActivity(GraphicShading urlPosition,
                                           PdfStripRenderingSurface<byte> containerCache,
                                           MivaFen.Graphics.PdfMatrix outputAvailable,
                                           int generatorCount,
                                           int idID
                                          )
        {
            PdfCosArray CoordsArray = urlPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (CoordsArray == null || CoordsArray.Length < 6)
            {
                return;
            }

            double x0 = CoordsArray.GetElementAsNumber(0);
            double y0 = CoordsArray.GetElementAsNumber(1);
            double r0 = CoordsArray.GetElementAsNumber(2);
            double x1 = CoordsArray.GetElementAsNumber(3);
            double y1 = CoordsArray.GetElementAsNumber(4);
            double r1 = CoordsArray.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray arrayDomanin = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain is used only when it holds at least two numbers; otherwise the table spans t
            // from 0 to 1.
            if (arrayDomanin != null && arrayDomanin.Length > 1)
            {
                t0 = arrayDomanin.GetElementAsNumber(0);
                t1 = arrayDomanin.GetElementAsNumber(1);
            }


            double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = containerCache.Width;
            int height = containerCache.Height;

            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(outputAvailable);
            result.Invert();

            bool flag = false;

            // flag marks the enclosed-second-circle case, as in the int-row overload.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }

            int byte_r = 0;
            int byte_g = 1;
            int byte_b = 2;
            int byte_a = 3;

            byte[][] disk = containerCache.Bitmap;

            double[] inputArray = new double[1];
            double[] outputArray;
            byte[] tmp_cols = new byte[PluginStream.urlPosition * 4];
            byte[] renderImage = new byte[3];

            // Fills the table once before any pixel is visited.
            for (int n = 0; n < PluginStream.urlPosition; n++)
            {
                inputArray[0] = (t1 - t0) * (double)n / 256.0 + t0;

                outputArray = urlPosition.CalculateColor(inputArray);

                urlPosition.ColorSpace.ConvertToRgb(outputArray, 0, renderImage, 0, idID);

                tmp_cols[4 * n + byte_a] = (byte)generatorCount;
                tmp_cols[4 * n + byte_r] = renderImage[0];
                tmp_cols[4 * n + byte_g] = renderImage[1];
                tmp_cols[4 * n + byte_b] = renderImage[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    result.TransformPoint(ref x, ref y);

                    // Per-pixel coefficients of the quadratic in s.
                    double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    int ind;

                    // Linear case, with no discriminant or radius test.
                    if (A == 0.0)
                    {
                        s = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * A * C;

                        if (det < 0.0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(det);

                        double s1, s2;

                        // s1 ends up as the smaller root in both branches.
                        if (A > 0.0)
                        {
                            s1 = (-B - root) / (2 * A);
                            s2 = (-B + root) / (2 * A);
                        }
                        else
                        {
                            s2 = (-B - root) / (2 * A);
                            s1 = (-B + root) / (2 * A);
                        }

                        // Root choice by containment and the Extend flags.
                        if (flag)
                        {
                            if (s1 >= 0.0 || urlPosition.Extend[0])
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
                            if (s2 <= 1.0 || urlPosition.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        // A pixel whose circle would have a negative radius is skipped.
                        if (r0 + s * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }

                    // Maps s from 0 to 1 onto entries 0 to 255.
                    ind = (int)(s * 255.0);

                    if (ind < 0)
                    {
                        if (!urlPosition.Extend[0]) continue;

                        ind = 0;
                    }

                    if (ind >= PluginStream.urlPosition)
                    {
                        if (!urlPosition.Extend[1]) continue;

                        ind = 255;
                    }

                    // Byte offset j*4 within row i.
                    System.Buffer.BlockCopy(tmp_cols, ind * 4, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a mesh of triangles built from a vertex stream onto int rows. CleanSelection must
        /// accept the shading first. After that, each pass hands a new BookmarkEventArgs to
        /// RemoveBookmark and uses the return value to decide how the vertex joins the triangle
        /// held in construct. SplitPath then fills the resulting triangle. The loop runs while
        /// BuildSelection reads false.
        /// </summary>
        static internal void BatchBuildDockingPane(GraphicShading urlPosition,
                                                       PdfStripRenderingSurface<int> containerCache,
                                                       MivaFen.Graphics.PdfMatrix outputAvailable,
                                                       int generatorCount,
                                                       int idID
                                           )
        {
            ToolbarOptions s = new ToolbarOptions();

            if (!s.CleanSelection(urlPosition))
                return;

            // The three slots start as fresh objects, so SplitPath never receives a null slot,
            // even if the first return value is not 0.
            BookmarkEventArgs[] construct = new BookmarkEventArgs[3]
            {
                new BookmarkEventArgs(),
                new BookmarkEventArgs(),
                new BookmarkEventArgs()
            };

            while (!s.BuildSelection)
            {
                BookmarkEventArgs f = new BookmarkEventArgs();

                int cur = s.RemoveBookmark(f, outputAvailable, idID);
                // A return of 0 starts a new triangle. f becomes the first vertex, and the objects
                // already in slots 1 and 2 go through RemoveBookmark again to form the other two;
                // those calls' return values are not used.
                if (cur == 0)
                {
                    construct[0] = f;

                    for (int t = 1; t < 3; t++)
                    {
                        s.RemoveBookmark(construct[t], outputAvailable, idID);
                    }
                }
                else
                {
                    // A return of 1 keeps the last two vertices and adds f, giving (old 1, old 2,
                    // f). Any other non-zero value keeps slot 0, giving (old 0, old 2, f).
                    if (cur == 1)
                    {
                        construct[0] = construct[1];
                    }

                    // Slot 0 has already taken slot 1's vertex when needed, so overwriting slot 1
                    // now loses nothing.
                    construct[1] = construct[2];
                    construct[2] = f;
                }

                // Runs after every vertex, so each vertex read completes one triangle and draws it
                // immediately.
                PluginStream.SplitPath(containerCache, generatorCount, construct);
            }
        }

        /// <summary>
        /// The triangle-mesh routine for byte rows. Vertex handling is the same as in the int-row
        /// overload; only SplitPath's pixel layout differs.
        /// </summary>
        static internal void BatchBuildDockingPane(GraphicShading urlPosition,
                                                       PdfStripRenderingSurface<byte> containerCache,
                                                       MivaFen.Graphics.PdfMatrix outputAvailable,
                                                       int generatorCount,
                                                       int idID
                                           )
        {
            ToolbarOptions s = new ToolbarOptions();

            if (!s.CleanSelection(urlPosition))
                return;

            BookmarkEventArgs[] construct = new BookmarkEventArgs[3]
            {
                new BookmarkEventArgs(),
                new BookmarkEventArgs(),
                new BookmarkEventArgs()
            };

            while (!s.BuildSelection)
            {
                BookmarkEventArgs f = new BookmarkEventArgs();

                // The return value chooses between starting a new triangle and extending the
                // current one.
                int cur = s.RemoveBookmark(f, outputAvailable, idID);
                if (cur == 0)
                {
                    // New triangle: f becomes the first vertex.
                    construct[0] = f;

                    for (int t = 1; t < 3; t++)
                    {
                        // Slots 1 and 2 may hold objects from earlier triangles. Those triangles
                        // are already drawn, so refilling the objects does not change earlier
                        // output.
                        int o = s.RemoveBookmark(construct[t], outputAvailable, idID);
                    }
                }
                else
                {
                    if (cur == 1)
                    {
                        // Return 1 drops the oldest vertex before shifting.
                        construct[0] = construct[1];
                    }

                    construct[1] = construct[2];
                    construct[2] = f;
                }

                // Fills the triangle now held in construct.
                PluginStream.SplitPath(containerCache, generatorCount, construct);
            }
        }

        /// <summary>
        /// Draws a mesh whose vertices arrive in rows of VerticesPerRow, onto int rows. Vertice
        /// holds two rows, the one read last and the one being read, and their roles swap each pass
        /// by toggling j. Each pair of neighbouring columns across the two rows is split into two
        /// triangles for SplitPath. The only way out of the loop is a DeployProject call returning
        /// false.
        /// </summary>
        static internal void GenerateCommand(GraphicShading urlPosition,
                                                 PdfStripRenderingSurface<int> containerCache,
                                                 MivaFen.Graphics.PdfMatrix outputAvailable,
                                                 int generatorCount,
                                                 int idID
                                            )
        {
            // Read from VerticesPerRow with 0 as the fallback. Fewer than two vertices per row
            // gives no cells, so nothing is drawn.
            int verticeNumber = (int)urlPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticeNumber < 2)
                return;

            ToolbarOptions Shading = new ToolbarOptions();

            if (!Shading.CleanSelection(urlPosition))
                return;

            // Room for exactly two rows: indexes 0 to n-1 and n to 2n-1.
            BookmarkEventArgs[] Vertice = new BookmarkEventArgs[2 * verticeNumber];

            for (int i = 0; i < Vertice.Length; i++)
                Vertice[i] = new BookmarkEventArgs();

            // The first row fills offset 0 before the loop, so every pass has a previous row to
            // pair with.
            if (!Shading.DeployProject(Vertice, 0, verticeNumber, outputAvailable, idID))
                return;

            int j = 0;

            while (true)
            {
                // Offsets of the previous row and of the row to fill. Example with 3 per row: the
                // first pass uses 0 and 3, the next uses 3 and 0, overwriting the oldest row.
                int last_number = j * verticeNumber;
                int name_number = (1 - j) * verticeNumber;

                // A false return ends drawing, including when the very next row cannot be read.
                if (!Shading.DeployProject(Vertice, name_number, verticeNumber, outputAvailable, idID))
                    return;

                BookmarkEventArgs[] tmp = new BookmarkEventArgs[3];

                // Cell i, between columns i-1 and i, gives two triangles. The first is (previous
                // i, new i-1, previous i-1); the second replaces its third vertex with new i, so
                // both share the diagonal from previous i to new i-1.
                for (int i = 1; i < verticeNumber; i++)
                {
                    tmp[0] = Vertice[last_number + i];
                    tmp[1] = Vertice[name_number + i - 1];
                    tmp[2] = Vertice[last_number + i - 1];

                    PluginStream.SplitPath(containerCache, generatorCount, tmp);

                    // Reusing tmp in place works because SplitPath only reads the array during the
                    // call.
                    tmp[2] = Vertice[name_number + i];

                    PluginStream.SplitPath(containerCache, generatorCount, tmp);
                }

                // The row just read becomes the previous row for the next pass.
                j = 1 - j;
            }
        }

        /// <summary>
        /// The row-mesh routine for byte rows; row buffering and triangle splitting match the
        /// int-row overload.
        /// </summary>
        static internal void GenerateCommand(GraphicShading urlPosition,
                                                 PdfStripRenderingSurface<byte> containerCache,
                                                 MivaFen.Graphics.PdfMatrix outputAvailable,
                                                 int generatorCount,
                                                 int idID
                                            )
        {
            // With fewer than two vertices per row there are no cells to draw.
            int verticeNumber = (int)urlPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticeNumber < 2)
                return;

            ToolbarOptions Shading = new ToolbarOptions();

            if (!Shading.CleanSelection(urlPosition))
                return;

            // Two rows of vertex objects, reused in turn for the whole stream.
            BookmarkEventArgs[] Vertice = new BookmarkEventArgs[2 * verticeNumber];

            for (int i = 0; i < Vertice.Length; i++)
                Vertice[i] = new BookmarkEventArgs();

            if (!Shading.DeployProject(Vertice, 0, verticeNumber, outputAvailable, idID))
                return;

            int j = 0;

            while (true)
            {
                // Previous-row and new-row offsets alternate between 0 and verticeNumber.
                int last_number = j * verticeNumber;
                int name_number = (1 - j) * verticeNumber;

                if (!Shading.DeployProject(Vertice, name_number, verticeNumber, outputAvailable, idID))
                    return;

                BookmarkEventArgs[] tmp = new BookmarkEventArgs[3];

                // Two triangles per cell, sharing the previous-i to new-(i-1) diagonal.
                for (int i = 1; i < verticeNumber; i++)
                {
                    tmp[0] = Vertice[last_number + i];
                    tmp[1] = Vertice[name_number + i - 1];
                    tmp[2] = Vertice[last_number + i - 1];

                    PluginStream.SplitPath(containerCache, generatorCount, tmp);

                    tmp[2] = Vertice[name_number + i];

                    PluginStream.SplitPath(containerCache, generatorCount, tmp);
                }

                // Swaps row roles for the next pass.
                j = 1 - j;
            }
        }

        /// <summary>
        /// Fills one triangle on int rows with values interpolated from its three vertices. In each
        /// BookmarkEventArgs, urlPosition is the x position, containerCache the y position, and
        /// outputAvailable, generatorCount and idID the three colour values. Rows from the lowest
        /// to the highest y are visited. CopyMenu finds each row's two edge crossings, the colour
        /// values are interpolated along those edges and then across the span, and each value is
        /// stored as a byte after scaling by 255 with rounding. The containerCache argument
        /// supplies the byte_a value for every pixel.
        /// </summary>
        static void SplitPath(PdfStripRenderingSurface<int> urlPosition,
                                  int containerCache,
                                  BookmarkEventArgs[] outputAvailable
                                  )
        {

            // a and b end as the smallest and largest vertex y.
            double a = outputAvailable[0].containerCache, b = outputAvailable[0].containerCache;

            for (int i = 1; i < 3; i++)
            {
                if (a > outputAvailable[i].containerCache)
                {
                    a = outputAvailable[i].containerCache;
                }

                if (b < outputAvailable[i].containerCache)
                {
                    b = outputAvailable[i].containerCache;
                }
            }

            // All three vertices on one row means the triangle has no height, so nothing is drawn.
            if (a == b)
                return;

            int start, end;

            // Rows run from the floor of the lowest y to the ceiling of the highest, clipped to
            // the surface. Example: y from 2.3 to 7.6 visits rows 2 to 8 when the surface is tall
            // enough.
            start = (int)Math.Floor(a);
            end = (int)Math.Ceiling(b);

            if (start < 0)
            {
                start = 0;
            }

            int width = urlPosition.Width, height = urlPosition.Height;

            byte[] renderImage = new byte[4];

            double[] T = new double[3], X = new double[3], Y = new double[3], C = new double[3];
            // b, g, r, byte_a order, so that on a little-endian platform the four copied bytes
            // form the same int as the ExtractDomain packing.
            int byte_a = 3, byte_r = 2, byte_g = 1, byte_b = 0;
            int[][] disk = urlPosition.Bitmap;

            renderImage[byte_a] = (byte)containerCache;

            // The last row visited is at most height - 1.
            if (end >= height)
            {
                end = height - 1;
            }

            for (int i = start; i <= end; i++)
            {
                int count = 0;

                // Edges are taken as 0 to 1, 1 to 2 and 2 to 0. T, X, Y and C collect entries only
                // for edges that cross this row.
                for (int j = 0; j < 3; j++)
                {
                    BookmarkEventArgs l = outputAvailable[j];
                    BookmarkEventArgs r = outputAvailable[(j + 1) % 3];

                    if (!PluginStream.CopyMenu(i, l.urlPosition, l.containerCache, r.urlPosition, r.containerCache, ref T[count]))
                    {
                        continue;
                    }

                    // The colour values use the same fraction along the edge as the x crossing.
                    // CopyMenu has already rejected horizontal edges, so the divisor is not zero.
                    X[count] = l.outputAvailable + (r.outputAvailable - l.outputAvailable) * (i - l.containerCache) / (r.containerCache - l.containerCache);
                    Y[count] = l.generatorCount + (r.generatorCount - l.generatorCount) * (i - l.containerCache) / (r.containerCache - l.containerCache);
                    C[count] = l.idID + (r.idID - l.idID) * (i - l.containerCache) / (r.containerCache - l.containerCache);

                    count++;
                }

                // Any count other than two is skipped, for example zero on the row through the
                // highest vertex, which no half-open edge span includes.
                if (count != 2)
                {
                    continue;
                }

                int val1, val2;
                int s1, s2;

                // Orders the two crossings left to right; s1 and s2 index the left and right
                // entries of X, Y and C.
                if (T[0] < T[1])
                {
                    // The span is widened to whole pixels: floor on the left, ceiling on the
                    // right. Example: crossings 3.4 and 9.2 give val1 = 3 and val2 = 10.
                    val1 = (int)Math.Floor(T[0]);
                    val2 = (int)Math.Ceiling(T[1]);

                    s1 = 0;
                    s2 = 1;
                }
                else
                {
                    val1 = (int)Math.Floor(T[1]);
                    val2 = (int)Math.Ceiling(T[0]);

                    s1 = 1;
                    s2 = 0;
                }

                int start1, start2;

                start1 = val1;
                start2 = val2;

                // Clips to the surface; columns from start1 up to but not including start2 are
                // written.
                if (start1 < 0)
                {
                    start1 = 0;
                }

                if (start2 > width)
                {
                    start2 = width;
                }

                // Per-column step of each value over the unclipped span. If val1 equals val2 these
                // steps are not finite, but start1 is then not below start2, so the loop writes
                // nothing.
                double A = (X[s2] - X[s1]) / (val2 - val1);
                double B = (Y[s2] - Y[s1]) / (val2 - val1);
                double D = (C[s2] - C[s1]) / (val2 - val1);

                // Starts the values at the clipped first column, so left clipping does not shift
                // the gradient. Example: X[s1] = 0, X[s2] = 1 and span -2 to 8 give A = 0.1 and
                // var_X = 0.2 at start1 = 0.
                double var_X = X[s1] + (start1 - val1) * A;
                double var_Y = Y[s1] + (start1 - val1) * B;
                double var_C = C[s1] + (start1 - val1) * D;

                for (int j = start1; j < start2; j++)
                {
                    var_X += A;
                    var_Y += B;
                    var_C += D;

                    // Values are expected between 0 and 1. Adding 0.5 before the byte cast rounds,
                    // so 0.5 becomes 128.
                    renderImage[byte_r] = (byte)(var_X * 0xff + 0.5);
                    renderImage[byte_g] = (byte)(var_Y * 0xff + 0.5);
                    renderImage[byte_b] = (byte)(var_C * 0xff + 0.5);

                    // Four bytes land at byte offset j*4 of row i.
                    System.Buffer.BlockCopy(renderImage, 0, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// The triangle filler for byte rows. Scanning and interpolation match the int-row
        /// overload; only the byte order within a pixel differs.
        /// </summary>
        static void SplitPath(PdfStripRenderingSurface<byte> urlPosition,
                                  int containerCache,
                                  BookmarkEventArgs[] outputAvailable
                                  )
        {

            double a = outputAvailable[0].containerCache, b = outputAvailable[0].containerCache;

            for (int i = 1; i < 3; i++)
            {
                if (a > outputAvailable[i].containerCache)
                {
                    a = outputAvailable[i].containerCache;
                }

                if (b < outputAvailable[i].containerCache)
                {
                    b = outputAvailable[i].containerCache;
                }
            }

            // A triangle with no height draws nothing.
            if (a == b)
                return;

            int start, end;

            // Visited rows cover every row the triangle's y range touches, clipped to 0 below and
            // to height - 1 above.
            start = (int)Math.Floor(a);
            end = (int)Math.Ceiling(b);

            if (start < 0)
            {
                start = 0;
            }

            int width = urlPosition.Width, height = urlPosition.Height;

            byte[] renderImage = new byte[4];

            double[] T = new double[3], X = new double[3], Y = new double[3], C = new double[3];
            // Byte rows store r, g, b and then the byte_a value.
            int byte_r = 0, byte_g = 1, byte_b = 2, byte_a = 3;
            byte[][] disk = urlPosition.Bitmap;

            // The byte_a slot is set once; only the three colour slots change per pixel.
            renderImage[byte_a] = (byte)containerCache;

            if (end >= height)
            {
                end = height - 1;
            }

            for (int i = start; i <= end; i++)
            {
                int count = 0;

                for (int j = 0; j < 3; j++)
                {
                    BookmarkEventArgs l = outputAvailable[j];
                    BookmarkEventArgs r = outputAvailable[(j + 1) % 3];

                    // Skips an edge that does not reach this row; otherwise records its crossing x
                    // in T.
                    if (!PluginStream.CopyMenu(i, l.urlPosition, l.containerCache, r.urlPosition, r.containerCache, ref T[count]))
                    {
                        continue;
                    }

                    X[count] = l.outputAvailable + (r.outputAvailable - l.outputAvailable) * (i - l.containerCache) / (r.containerCache - l.containerCache);
                    Y[count] = l.generatorCount + (r.generatorCount - l.generatorCount) * (i - l.containerCache) / (r.containerCache - l.containerCache);
                    C[count] = l.idID + (r.idID - l.idID) * (i - l.containerCache) / (r.containerCache - l.containerCache);

                    count++;
                }

                // Only a row crossing exactly two edges is filled.
                if (count != 2)
                {
                    continue;
                }

                int val1, val2;
                int s1, s2;

                // Puts the left crossing first; equal crossings take the second branch.
                if (T[0] < T[1])
                {
                    val1 = (int)Math.Floor(T[0]);
                    val2 = (int)Math.Ceiling(T[1]);

                    s1 = 0;
                    s2 = 1;
                }
                else
                {
                    val1 = (int)Math.Floor(T[1]);
                    val2 = (int)Math.Ceiling(T[0]);

                    s1 = 1;
                    s2 = 0;
                }

                int start1, start2;

                start1 = val1;
                start2 = val2;

                if (start1 < 0)
                {
                    start1 = 0;
                }

                // Columns are clipped to the row width.
                if (start2 > width)
                {
                    start2 = width;
                }

                double A = (X[s2] - X[s1]) / (val2 - val1);
                double B = (Y[s2] - Y[s1]) / (val2 - val1);
                double D = (C[s2] - C[s1]) / (val2 - val1);

                // Values are started at the clipped first column.
                double var_X = X[s1] + (start1 - val1) * A;
                double var_Y = Y[s1] + (start1 - val1) * B;
                double var_C = C[s1] + (start1 - val1) * D;

                for (int j = start1; j < start2; j++)
                {
                    var_X += A;
                    var_Y += B;
                    var_C += D;

                    // Scales the interpolated values to 0 to 255 with rounding.
                    renderImage[byte_r] = (byte)(var_X * 0xff + 0.5);
                    renderImage[byte_g] = (byte)(var_Y * 0xff + 0.5);
                    renderImage[byte_b] = (byte)(var_C * 0xff + 0.5);

                    // Byte offset j*4 within row i.
                    System.Buffer.BlockCopy(renderImage, 0, disk[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// The colour-function routine for a PdfRenderingSurface whose Bitmap is a single flat
        /// array stored row after row, so pixel (j, i) is element i*width + j. The surface is
        /// tested for the int and byte kinds, and a surface of any other kind is left unchanged.
        /// The mapping and Domain test match the strip overloads.
        /// </summary>
        internal static void ExtractDomain(GraphicShading urlPosition, PdfRenderingSurface containerCache, MivaFen.Graphics.PdfMatrix outputAvailable, int generatorCount, int idID)
        {
            MivaFen.Graphics.PdfMatrix arrayMatrix = ReplaceDisk(urlPosition, outputAvailable);

            if (arrayMatrix == null)
                return;

            // Falls back to the unit square when Domain is absent.
            PdfCosArray DomainArray = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (DomainArray.Length < 4)
            {
                return;
            }

            double x0 = DomainArray.GetElementAsNumber(0);
            double x1 = DomainArray.GetElementAsNumber(1);
            double y0 = DomainArray.GetElementAsNumber(2);
            double y1 = DomainArray.GetElementAsNumber(3);

            int width = containerCache.Width;
            int height = containerCache.Height;

            double[] InputArray1 = new double[2];
            double[] resultOutput;

            byte[] renderImage = new byte[4];
            renderImage[3] = (byte)generatorCount;
            int[] disk;
            // An int buffer holds one packed int per pixel.
            if (containerCache is PdfIntRenderingSurface)
            {
                disk = ((PdfIntRenderingSurface)containerCache).Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;

                        // Maps the pixel through the ReplaceDisk matrix into shading input space.
                        arrayMatrix.TransformPoint(ref x, ref y);

                        if (x < x0 || x > x1 || y < y0 || y > y1)
                        {
                            continue;
                        }

                        InputArray1[0] = x;
                        InputArray1[1] = y;

                        resultOutput = urlPosition.CalculateColor(InputArray1);

                        urlPosition.ColorSpace.ConvertToRgb(resultOutput, 0, renderImage, 0, idID);

                        // Same packing as the strip overload, with generatorCount in the top byte.
                        disk[i * width + j] = (generatorCount << 24) + (renderImage[0] << 16) + (renderImage[1] << 8) + renderImage[2];
                    }
                }
            }
            else if (containerCache is PdfByteRenderingSurface)
            {
                // A byte buffer holds four bytes per pixel.
                byte[] byteDisk = ((PdfByteRenderingSurface)containerCache).Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;

                        arrayMatrix.TransformPoint(ref x, ref y);

                        if (x < x0 || x > x1 || y < y0 || y > y1)
                        {
                            continue;
                        }

                        InputArray1[0] = x;
                        InputArray1[1] = y;

                        resultOutput = urlPosition.CalculateColor(InputArray1);

                        urlPosition.ColorSpace.ConvertToRgb(resultOutput, 0, renderImage, 0, idID);

                        // The byte offset of pixel (j, i) in the flat buffer is (i*width + j)*4.
                        System.Buffer.BlockCopy(renderImage, 0, byteDisk, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The axis routine for a flat-buffer PdfRenderingSurface. The table layout follows the
        /// buffer kind: b-g-r-byte_a for int buffers and r-g-b-byte_a for byte buffers. The table
        /// is built only after a buffer has been found.
        /// </summary>
        internal static void CloseEditor(GraphicShading urlPosition, PdfRenderingSurface containerCache, MivaFen.Graphics.PdfMatrix outputAvailable, int generatorCount, int idID)
        {
            PdfCosArray CoordsArray = urlPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (CoordsArray == null || CoordsArray.Length < 4)
            {
                return;
            }

            double x0 = CoordsArray.GetElementAsNumber(0);
            double y0 = CoordsArray.GetElementAsNumber(1);
            double x1 = CoordsArray.GetElementAsNumber(2);
            double y1 = CoordsArray.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray arrayDomain = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray;

            if (arrayDomain != null)
            {
                if (arrayDomain.Length > 1)
                {
                    t0 = arrayDomain.GetElementAsNumber(0);
                    t1 = arrayDomain.GetElementAsNumber(1);
                }
            }

            int width = containerCache.Width;
            int height = containerCache.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;



            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(outputAvailable);
            result.Invert();

            // Typed as System.Array so that one BlockCopy call serves both buffer kinds; BlockCopy
            // always counts offsets in bytes.
            System.Array disk = null;

            int byte_a = 0;
            int byte_r = 0;
            int byte_g = 0;
            int byte_b = 0;

            if (containerCache is PdfIntRenderingSurface)
            {
                disk = ((PdfIntRenderingSurface)containerCache).Bitmap;
                byte_a = 3;
                byte_r = 2;
                byte_g = 1;
                byte_b = 0;
            }
            else if (containerCache is PdfByteRenderingSurface)
            {
                byte_r = 0;
                byte_g = 1;
                byte_b = 2;
                byte_a = 3;
                disk = ((PdfByteRenderingSurface)containerCache).Bitmap;
            }

            // A surface of neither kind leaves disk null, and the routine then draws nothing.
            if (disk != null)
            {


                double[] inputArray = new double[1];
                double[] outputArray;
                byte[] tmp_cols = new byte[PluginStream.urlPosition * 4];
                byte[] renderImage = new byte[3];

                for (int n = 0; n < PluginStream.urlPosition; n++)
                {
                    // Same sampling of t as in the strip overloads.
                    inputArray[0] = (t1 - t0) * (double)n / 256.0 + t0;

                    outputArray = urlPosition.CalculateColor(inputArray);

                    urlPosition.ColorSpace.ConvertToRgb(outputArray, 0, renderImage, 0, idID);

                    tmp_cols[4 * n + byte_a] = (byte)generatorCount;
                    tmp_cols[4 * n + byte_r] = renderImage[0];
                    tmp_cols[4 * n + byte_g] = renderImage[1];
                    tmp_cols[4 * n + byte_b] = renderImage[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;

                        result.TransformPoint(ref x, ref y);

                        // The projection fraction is scaled by 255 and truncated.
                        int ind = (int)(((x - x0) * dx + (y - y0) * dy) / d * 255.0);

                        if (ind < 0)
                        {
                            if (!urlPosition.Extend[0]) continue;

                            ind = 0;
                        }
                        else if (ind >= PluginStream.urlPosition)
                        {
                            if (!urlPosition.Extend[1]) continue;

                            ind = 255;
                        }

                        // (i*width + j)*4 is the pixel's byte offset for both buffer kinds, since
                        // each pixel takes four bytes either way.
                        System.Buffer.BlockCopy(tmp_cols, ind * 4, disk, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The two-circle routine for flat-buffer surfaces. The quadratic, root choice and skipping
        /// rules match the strip overloads; only the buffer lookup and pixel offset differ.
        /// </summary>
        internal static void EnableActivity(GraphicShading urlPosition, PdfRenderingSurface containerCache, MivaFen.Graphics.PdfMatrix outputAvailable, int generatorCount, int idID)
        {
            PdfCosArray CoordsArray = urlPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (CoordsArray == null || CoordsArray.Length < 6)
            {
                return;
            }

            double x0 = CoordsArray.GetElementAsNumber(0);
            double y0 = CoordsArray.GetElementAsNumber(1);
            double r0 = CoordsArray.GetElementAsNumber(2);
            double x1 = CoordsArray.GetElementAsNumber(3);
            double y1 = CoordsArray.GetElementAsNumber(4);
            double r1 = CoordsArray.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray arrayDomanin = urlPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrayDomanin != null)
            {
                if (arrayDomanin.Length > 1)
                {
                    t0 = arrayDomanin.GetElementAsNumber(0);
                    t1 = arrayDomanin.GetElementAsNumber(1);
                }
            }


            // Pixel-independent s² coefficient; zero switches each pixel to the linear solution.
            double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = containerCache.Width;
            int height = containerCache.Height;

            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(outputAvailable);
            result.Invert();

            bool flag = false;

            // Detects the second circle lying inside the first.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }

            // Stays null for surfaces of other kinds, and nothing is then drawn.
            System.Array disk = null;

            int byte_a = 0;
            int byte_r = 0;
            int byte_g = 0;
            int byte_b = 0;

            if (containerCache is PdfIntRenderingSurface)
            {
                disk = ((PdfIntRenderingSurface)containerCache).Bitmap;
                byte_a = 3;
                byte_r = 2;
                byte_g = 1;
                byte_b = 0;
            }
            else if (containerCache is PdfByteRenderingSurface)
            {
                byte_r = 0;
                byte_g = 1;
                byte_b = 2;
                byte_a = 3;
                disk = ((PdfByteRenderingSurface)containerCache).Bitmap;
            }

            if (disk != null)
            {
                double[] inputArray = new double[1];
                double[] outputArray;
                byte[] tmp_cols = new byte[PluginStream.urlPosition * 4];
                byte[] renderImage = new byte[3];

                for (int n = 0; n < PluginStream.urlPosition; n++)
                {
                    inputArray[0] = (t1 - t0) * (double)n / 256.0 + t0;

                    outputArray = urlPosition.CalculateColor(inputArray);

                    urlPosition.ColorSpace.ConvertToRgb(outputArray, 0, renderImage, 0, idID);

                    tmp_cols[4 * n + byte_a] = (byte)generatorCount;
                    tmp_cols[4 * n + byte_r] = renderImage[0];
                    tmp_cols[4 * n + byte_g] = renderImage[1];
                    tmp_cols[4 * n + byte_b] = renderImage[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;

                        result.TransformPoint(ref x, ref y);

                        double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double s;
                        int ind;

                        // Linear case, taken when the circles touch internally.
                        if (A == 0.0)
                        {
                            s = -C / B;
                        }
                        else
                        {
                            // A negative discriminant skips the pixel.
                            double det = B * B - 4 * A * C;

                            if (det < 0.0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(det);

                            double s1, s2;

                            if (A > 0.0)
                            {
                                s1 = (-B - root) / (2 * A);
                                s2 = (-B + root) / (2 * A);
                            }
                            else
                            {
                                s2 = (-B - root) / (2 * A);
                                s1 = (-B + root) / (2 * A);
                            }

                            // Root choice by containment and the Extend flags.
                            if (flag)
                            {
                                if (s1 >= 0.0 || urlPosition.Extend[0])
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
                                if (s2 <= 1.0 || urlPosition.Extend[1])
                                {
                                    s = s2;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }

                            // A negative radius at s skips the pixel.
                            if (r0 + s * (r1 - r0) < 0.0)
                            {
                                continue;
                            }
                        }

                        ind = (int)(s * 255.0);

                        if (ind < 0)
                        {
                            if (!urlPosition.Extend[0]) continue;

                            ind = 0;
                        }

                        if (ind >= PluginStream.urlPosition)
                        {
                            if (!urlPosition.Extend[1]) continue;

                            ind = 255;
                        }

                        // Each pixel takes four bytes at offset (i*width + j)*4 in the flat
                        // buffer.
                        System.Buffer.BlockCopy(tmp_cols, ind * 4, disk, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The triangle-mesh routine for flat-buffer surfaces. Vertex reuse follows the strip
        /// overloads, and each triangle goes to the flat-buffer SplitPath.
        /// </summary>
        internal static void BatchBuildDockingPane(GraphicShading urlPosition, PdfRenderingSurface containerCache, MivaFen.Graphics.PdfMatrix outputAvailable, int generatorCount, int idID)
        {
            ToolbarOptions s = new ToolbarOptions();

            if (!s.CleanSelection(urlPosition))
                return;

            BookmarkEventArgs[] construct = new BookmarkEventArgs[3]
            {
                new BookmarkEventArgs(),
                new BookmarkEventArgs(),
                new BookmarkEventArgs()
            };

            while (!s.BuildSelection)
            {
                BookmarkEventArgs f = new BookmarkEventArgs();

                // A return of 0 starts a triangle; other values extend the current one.
                int cur = s.RemoveBookmark(f, outputAvailable, idID);
                if (cur == 0)
                {
                    construct[0] = f;

                    for (int t = 1; t < 3; t++)
                    {
                        int o = s.RemoveBookmark(construct[t], outputAvailable, idID);
                    }
                }
                else
                {
                    // A return of 1 keeps the last two vertices; other non-zero values keep slot
                    // 0.
                    if (cur == 1)
                    {
                        construct[0] = construct[1];
                    }

                    construct[1] = construct[2];
                    construct[2] = f;
                }

                // Draws the triangle formed after this vertex.
                PluginStream.SplitPath(containerCache, generatorCount, construct);
            }
        }

        /// <summary>
        /// The row-mesh routine for flat-buffer surfaces; row buffering and cell splitting match
        /// the strip overloads.
        /// </summary>
        internal static void GenerateCommand(GraphicShading urlPosition, PdfRenderingSurface containerCache, MivaFen.Graphics.PdfMatrix outputAvailable, int generatorCount, int idID)
        {
            int verticeNumber = (int)urlPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticeNumber < 2)
                return;

            ToolbarOptions Shading = new ToolbarOptions();

            if (!Shading.CleanSelection(urlPosition))
                return;

            BookmarkEventArgs[] Vertice = new BookmarkEventArgs[2 * verticeNumber];

            for (int i = 0; i < Vertice.Length; i++)
                Vertice[i] = new BookmarkEventArgs();

            if (!Shading.DeployProject(Vertice, 0, verticeNumber, outputAvailable, idID))
                return;

            int j = 0;

            while (true)
            {
                // Row offsets alternate between 0 and verticeNumber each pass.
                int last_number = j * verticeNumber;
                int name_number = (1 - j) * verticeNumber;

                if (!Shading.DeployProject(Vertice, name_number, verticeNumber, outputAvailable, idID))
                    return;

                BookmarkEventArgs[] tmp = new BookmarkEventArgs[3];

                // Each cell gives two triangles sharing one diagonal.
                for (int i = 1; i < verticeNumber; i++)
                {
                    tmp[0] = Vertice[last_number + i];
                    tmp[1] = Vertice[name_number + i - 1];
                    tmp[2] = Vertice[last_number + i - 1];

                    PluginStream.SplitPath(containerCache, generatorCount, tmp);

                    tmp[2] = Vertice[name_number + i];

                    PluginStream.SplitPath(containerCache, generatorCount, tmp);
                }

                j = 1 - j;
            }
        }

        /// <summary>
        /// The triangle filler for flat-buffer surfaces. The buffer kind selects the byte order,
        /// and pixel (j, i) is written at byte offset (i*width + j)*4.
        /// </summary>
        static void SplitPath(PdfRenderingSurface urlPosition, int containerCache, BookmarkEventArgs[] outputAvailable)
        {
            double a = outputAvailable[0].containerCache, b = outputAvailable[0].containerCache;

            for (int i = 1; i < 3; i++)
            {
                if (a > outputAvailable[i].containerCache)
                {
                    a = outputAvailable[i].containerCache;
                }

                if (b < outputAvailable[i].containerCache)
                {
                    b = outputAvailable[i].containerCache;
                }
            }

            // A zero-height triangle draws nothing.
            if (a == b)
                return;

            int start, end;

            start = (int)Math.Floor(a);
            end = (int)Math.Ceiling(b);

            if (start < 0)
            {
                start = 0;
            }

            int width = urlPosition.Width, height = urlPosition.Height;

            byte[] renderImage = new byte[4];

            double[] T = new double[3], X = new double[3], Y = new double[3], C = new double[3];
            // Holds whichever flat buffer the surface provides; one BlockCopy call serves both
            // kinds.
            System.Array disk = null;

            int byte_a = 0;
            int byte_r = 0;
            int byte_g = 0;
            int byte_b = 0;


            // Int buffers use b, g, r, byte_a order to match the packed-int layout on
            // little-endian platforms.
            if (urlPosition is PdfIntRenderingSurface)
            {
                disk = ((PdfIntRenderingSurface)urlPosition).Bitmap;
                byte_a = 3;
                byte_r = 2;
                byte_g = 1;
                byte_b = 0;

            }
            else if (urlPosition is PdfByteRenderingSurface)
            {
                byte_r = 0;
                byte_g = 1;
                byte_b = 2;
                byte_a = 3;

                disk = ((PdfByteRenderingSurface)urlPosition).Bitmap;
            }

            // Placed after the layout is chosen, because byte_a's index depends on the buffer
            // kind.
            renderImage[byte_a] = (byte)containerCache;

            // Keeps the last row inside the surface.
            if (end >= height)
            {
                end = height - 1;
            }

            for (int i = start; i <= end; i++)
            {
                int count = 0;

                for (int j = 0; j < 3; j++)
                {
                    BookmarkEventArgs l = outputAvailable[j];
                    BookmarkEventArgs r = outputAvailable[(j + 1) % 3];

                    // Only edges crossing this row contribute a crossing and interpolated colour
                    // values.
                    if (!PluginStream.CopyMenu(i, l.urlPosition, l.containerCache, r.urlPosition, r.containerCache, ref T[count]))
                    {
                        continue;
                    }

                    X[count] = l.outputAvailable + (r.outputAvailable - l.outputAvailable) * (i - l.containerCache) / (r.containerCache - l.containerCache);
                    Y[count] = l.generatorCount + (r.generatorCount - l.generatorCount) * (i - l.containerCache) / (r.containerCache - l.containerCache);
                    C[count] = l.idID + (r.idID - l.idID) * (i - l.containerCache) / (r.containerCache - l.containerCache);

                    count++;
                }

                // Rows that do not cross exactly two edges are skipped.
                if (count != 2)
                {
                    continue;
                }

                int val1, val2;
                int s1, s2;

                // Sorts the crossings so the span runs left to right.
                if (T[0] < T[1])
                {
                    val1 = (int)Math.Floor(T[0]);
                    val2 = (int)Math.Ceiling(T[1]);

                    s1 = 0;
                    s2 = 1;
                }
                else
                {
                    val1 = (int)Math.Floor(T[1]);
                    val2 = (int)Math.Ceiling(T[0]);

                    s1 = 1;
                    s2 = 0;
                }

                int start1, start2;

                start1 = val1;
                start2 = val2;

                if (start1 < 0)
                {
                    start1 = 0;
                }

                // Clips to the row width, keeping every write inside row i.
                if (start2 > width)
                {
                    start2 = width;
                }

                // Per-column steps over the unclipped span, so left clipping keeps the gradient
                // aligned.
                double A = (X[s2] - X[s1]) / (val2 - val1);
                double B = (Y[s2] - Y[s1]) / (val2 - val1);
                double D = (C[s2] - C[s1]) / (val2 - val1);

                double var_X = X[s1] + (start1 - val1) * A;
                double var_Y = Y[s1] + (start1 - val1) * B;
                double var_C = C[s1] + (start1 - val1) * D;

                for (int j = start1; j < start2; j++)
                {
                    var_X += A;
                    var_Y += B;
                    var_C += D;

                    // Scales the values from 0 to 1 onto 0 to 255, rounding by adding 0.5.
                    renderImage[byte_r] = (byte)(var_X * 0xff + 0.5);
                    renderImage[byte_g] = (byte)(var_Y * 0xff + 0.5);
                    renderImage[byte_b] = (byte)(var_C * 0xff + 0.5);

                    // The pixel's byte offset in the flat buffer; a row occupies width*4 bytes.
                    System.Buffer.BlockCopy(renderImage, 0, disk, (i * width + j) * 4, 4);
                }
            }
        }
    }
}
