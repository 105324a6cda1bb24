/*
 * Rasterizes PDF shading dictionaries into pixel surfaces: a two-input color function evaluated
 * per pixel, axial and radial blends read from Coords and Domain, and triangle meshes read either
 * as a stream of flagged vertices or as rows of VerticesPerRow vertices. Each drawing method
 * exists in three overloads: one for strip surfaces with int rows, one for strip surfaces with
 * byte rows, and one for a general surface that is cast to a flat int or byte bitmap. Pixel-based
 * paths map each device pixel back through an inverted matrix. They then either evaluate the
 * shading's function directly or look up a 256-entry color table built once per call. Mesh paths
 * hand each triangle to ShowPane, which scans it row by row and uses ShowPage to find where each
 * edge crosses the row. Every drawing method is static and works only on locals and its arguments,
 * so calls share no state.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds no instance state; callers use the static drawing methods, and the constructor does
    /// nothing.
    /// </summary>
    internal class SolutionQueue
    {
        /// <summary>
        /// Number of entries in the color tables built by the axial and radial paths. Each entry
        /// takes four bytes, which is why those tables are allocated as 1024 bytes. Positions from
        /// 0 to 1 are scaled by one less than this, so they land on entries 0 through 255.
        /// </summary>
        internal const int MaxColorscaleSteps = 256;

        public SolutionQueue()
        {
        }

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own space. The
        /// shading's optional Matrix entry and the device matrix passed as childAddress are each
        /// inverted, then combined with Multiply. ResolveView applies the result to every pixel
        /// before comparing it against Domain.
        /// </summary>
        private static PdfMatrix DisposePane(GraphicShading windowToken, PdfMatrix childAddress)
        {
            PdfMatrix matrix = new PdfMatrix();

            // A Matrix entry that is missing or is not an array leaves the default-constructed
            // matrix in place; only its first six numbers are read.
            PdfCosArray cosMatrix = windowToken.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (cosMatrix != null)
            {
                matrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1),
                    cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4),
                    cosMatrix.GetElementAsNumber(5));
            }

            PdfMatrix tempMatrix = new PdfMatrix(childAddress);
            tempMatrix.Invert();
            PdfMatrix tempMatrix2 = new PdfMatrix(matrix);
            tempMatrix2.Invert();

            // The combined inverse is what turns integer pixel coordinates into shading-space
            // points for the Domain test and the color function.
            tempMatrix.Multiply(tempMatrix2, true);

            return tempMatrix;
        }

        /// <summary>
        /// Finds where the horizontal line y = windowToken crosses the edge from (childAddress,
        /// nodeList) to (lockCollection, versionAvailable). It writes the crossing x into
        /// lockHeader and returns true only when the row lies within the edge's y range, the
        /// lower end included and the upper one left out. Example: for an edge from (0,0) to
        /// (10,10), row 5 gives x = 5.
        /// </summary>
        private static bool ShowPage(int windowToken, double childAddress, double nodeList, double lockCollection,
            double versionAvailable, ref double lockHeader)
        {
            // A horizontal edge has no single crossing for a row, and the division below would
            // divide by zero, so it never counts; the two edges meeting it supply the row's span
            // instead.
            if (nodeList == versionAvailable)
            {
                return false;
            }

            // The edge may run upward or downward, so the range check is written for both orders.
            // In each case the lower y is included and the upper y is left out. A row passing
            // exactly through a vertex is therefore counted on only one of the two edges that meet
            // there. For vertices at y 0, 5 and 10, row 5 matches the edge from 5 to 10 but not
            // the one from 0 to 5.
            if (nodeList < versionAvailable)
            {
                if (windowToken < nodeList || windowToken >= versionAvailable)
                {
                    return false;
                }
            }
            else
            {
                if (windowToken < versionAvailable || windowToken >= nodeList)
                {
                    return false;
                }
            }

            // Interpolates x by how far the row lies from the first endpoint's y. The checks above
            // guarantee a non-zero denominator and a fraction in [0, 1). Example: the edge (2,4)
            // to (8,10) at row 7 gives 2 + 6*3/6 = 5.
            lockHeader = childAddress + (lockCollection - childAddress)*(windowToken - nodeList)/(versionAvailable -
                nodeList);
            return true;
        }

        /// <summary>
        /// Fills an int-row strip surface with a function-based shading. For each pixel it finds
        /// the matching shading-space point and skips it if it lies outside Domain. Otherwise it
        /// evaluates the shading's color function on the two coordinates, converts the result to
        /// RGB and stores it as one packed int. lockCollection is the alpha written into every
        /// filled pixel, and versionAvailable is only passed on to ConvertToRgb. Pixels outside
        /// Domain keep whatever the surface already held.
        /// </summary>
        internal static void ResolveView(GraphicShading windowToken, PdfStripRenderingSurface<int> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            // Pixel coordinates go through the inverted shading and device matrices so they can be
            // compared against Domain and fed to the color function.
            PdfMatrix invertMatrix = DisposePane(windowToken, nodeList);
            if (invertMatrix == null)
            {
                return;
            }

            // Domain must hold four numbers: xmin, xmax, ymin, ymax; a missing Domain means 0 1 0 1.
            // With fewer, nothing is drawn.
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double domainXmin = cosDomain.GetElementAsNumber(0);
            double domainXmax = cosDomain.GetElementAsNumber(1);
            double domainYmin = cosDomain.GetElementAsNumber(2);
            double domainYmax = cosDomain.GetElementAsNumber(3);

            int width = childAddress.Width;
            int height = childAddress.Height;

            // Scratch buffers are allocated once and reused for every pixel; shadingPoint is
            // overwritten before each CalculateColor call.
            double[] shadingPoint = new double[2];
            double[] shadingColor;
            byte[] outerptColor = new byte[4];
            // Byte 3 holds the alpha. The packed-int write below takes its alpha from
            // lockCollection directly, while the byte overload copies all four bytes.
            outerptColor[3] = (byte) lockCollection;

            int[][] outputArray = childAddress.Bitmap;

            // Samples are taken at the integer coordinates (j, i), with no half-pixel offset,
            // before the inverse transform.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double xx = j;
                    double yy = i;
                    invertMatrix.TransformPoint(ref xx, ref yy);
                    // The bounds are inclusive, so a point on any Domain edge is still shaded.
                    // Points outside are skipped without a write, so there is no clamping for this
                    // kind of shading.
                    if (xx < domainXmin || xx > domainXmax || yy < domainYmin || yy > domainYmax)
                    {
                        continue;
                    }

                    shadingPoint[0] = xx;
                    shadingPoint[1] = yy;

                    // The color function's output goes straight to ConvertToRgb, which writes red,
                    // green and blue into bytes 0 to 2 of outerptColor, as the packing below reads
                    // them.
                    shadingColor = windowToken.CalculateColor(shadingPoint);
                    windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                    // Packs the pixel with alpha in the top byte, then red, green and blue.
                    // Example: alpha 255 with RGB (16, 32, 64) gives 0xFF102040. The alpha shift
                    // is done on an int, so an alpha above 127 sets the sign bit, but the bit
                    // pattern is the same.
                    outputArray[i][j] = (lockCollection << 24) + (outerptColor[0] << 16) + (outerptColor[1] << 8) +
                                        outerptColor[2];
                }
            }
        }

        /// <summary>
        /// Same function-based shading as the int-row overload, except that each row is a byte
        /// array with four bytes per pixel. Each pixel is filled in the order red, green, blue,
        /// alpha, straight from outerptColor.
        /// </summary>
        internal static void ResolveView(GraphicShading windowToken, PdfStripRenderingSurface<byte> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfMatrix invertMatrix = DisposePane(windowToken, nodeList);
            if (invertMatrix == null)
            {
                return;
            }

            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double domainXmin = cosDomain.GetElementAsNumber(0);
            double domainXmax = cosDomain.GetElementAsNumber(1);
            double domainYmin = cosDomain.GetElementAsNumber(2);
            double domainYmax = cosDomain.GetElementAsNumber(3);

            int width = childAddress.Width;
            int height = childAddress.Height;

            double[] shadingPoint = new double[2];
            double[] shadingColor;
            byte[] outerptColor = new byte[4];
            // Byte 3 is set once, before the loop, and is copied with each pixel as its alpha.
            outerptColor[3] = (byte) lockCollection;

            byte[][] outputArray = childAddress.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double xx = j;
                    double yy = i;
                    invertMatrix.TransformPoint(ref xx, ref yy);
                    if (xx < domainXmin || xx > domainXmax || yy < domainYmin || yy > domainYmax)
                    {
                        continue;
                    }

                    shadingPoint[0] = xx;
                    shadingPoint[1] = yy;

                    shadingColor = windowToken.CalculateColor(shadingPoint);
                    windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                    // Copies four bytes to byte offset j*4 of row i, so each surface row must hold
                    // at least width*4 bytes.
                    Buffer.BlockCopy(outerptColor, 0, outputArray[i], j*4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial shading on an int-row strip surface. Each pixel is mapped back through
        /// the inverse of nodeList and projected onto the axis from (x0, y0) to (x1, y1). The
        /// projection then picks one of 256 precomputed colors. Pixels beyond either end are
        /// clamped to the end color when the matching Extend flag is set, and are left as they were
        /// otherwise.
        /// </summary>
        internal static void AttachEditor(GraphicShading windowToken, PdfStripRenderingSurface<int> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            // Coords must be an array of at least four numbers, the start point followed by the
            // end point; otherwise nothing is drawn.
            PdfCosArray cosCoords = windowToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);

            double x1 = cosCoords.GetElementAsNumber(2);
            double y1 = cosCoords.GetElementAsNumber(3);

            // The parameter range defaults to 0 to 1. It is replaced by the first two Domain
            // numbers only when Domain is an array of at least two entries, so a one-element
            // Domain is ignored.
            double t0 = 0;
            double t1 = 1;
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    {
                        t0 = cosDomain.GetElementAsNumber(0);
                        t1 = cosDomain.GetElementAsNumber(1);
                    }
                }
            }

            int width = childAddress.Width;
            int height = childAddress.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // A is the squared axis length. Dividing the dot product by it turns the pixel's
            // offset from the start point into a fraction of the axis: 0 at the start, 1 at the
            // end.
            double A = dx*dx + dy*dy;
            // Pixel positions are mapped through the inverse of nodeList before they are projected
            // onto the axis.
            PdfMatrix invertMatrix = new PdfMatrix(nodeList);
            invertMatrix.Invert();

            int[][] outputArray = childAddress.Bitmap;

            // Byte positions within each four-byte table entry. With alpha at byte 3 and blue at
            // byte 0, an entry copied into an int on a little-endian machine reads as 0xAARRGGBB.
            // This is the same packing ResolveView builds with shifts.
            int AA = 3;
            int RR = 2;
            int GG = 1;
            int BB = 0;

            double[] param = new double[1];
            double[] shadingColor;
            byte[] colorTable = new byte[1024];
            byte[] outerptColor = new byte[3];

            // Builds the table once per call, so the per-pixel loop does no function evaluation.
            // Entry i is sampled at t0 + (t1 - t0) * i / 256. With a Domain of 0 to 1, entry 0 is
            // at 0, entry 128 at 0.5 and entry 255 at about 0.996, so t1 itself is never sampled.
            for (int i = 0; i < MaxColorscaleSteps; i++)
            {
                param[0] = (t1 - t0)*i/(double) MaxColorscaleSteps + t0;

                shadingColor = windowToken.CalculateColor(param);

                windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                colorTable[4*i + AA] = (byte) lockCollection;
                colorTable[4*i + RR] = outerptColor[0];
                colorTable[4*i + GG] = outerptColor[1];
                colorTable[4*i + BB] = outerptColor[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double xx = column;
                    double yy = row;
                    invertMatrix.TransformPoint(ref xx, ref yy);

                    // Projects the pixel onto the axis and scales by 255. Example: an axis from
                    // (0,0) to (100,0) and a pixel mapped to (50, 7) give 50*100/10000 = 0.5,
                    // times 255 = 127.5, truncated to 127. Truncation rounds toward zero, so a
                    // projection slightly below 0 (above -1/255) still yields 0 and is drawn
                    // without consulting Extend.
                    int index = (int) (((xx - x0)*dx + (yy - y0)*dy)/A*(MaxColorscaleSteps - 1));
                    // Before the start, Extend[0] decides between leaving the pixel untouched and
                    // clamping it to the first entry.
                    if (index < 0)
                    {
                        if (!windowToken.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= MaxColorscaleSteps)
                    {
                        // The index reaches 256 only when the projection is at least 256/255, so
                        // points just past the end still use entry 255; Extend[1] governs the
                        // rest.
                        if (!windowToken.Extend[1])
                        {
                            continue;
                        }

                        index = MaxColorscaleSteps - 1;
                    }

                    // Copies the four-byte table entry into the int row. The destination offset is
                    // in bytes, so column*4 addresses int element column.
                    Buffer.BlockCopy(colorTable, index*4, outputArray[row], column*4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on a byte-row strip surface. The geometry and table lookup match the
        /// int-row overload; only the byte order of each table entry differs.
        /// </summary>
        internal static void AttachEditor(GraphicShading windowToken, PdfStripRenderingSurface<byte> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfCosArray cosCoords = windowToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);

            double x1 = cosCoords.GetElementAsNumber(2);
            double y1 = cosCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    {
                        t0 = cosDomain.GetElementAsNumber(0);
                        t1 = cosDomain.GetElementAsNumber(1);
                    }
                }
            }

            int width = childAddress.Width;
            int height = childAddress.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double A = dx*dx + dy*dy;
            PdfMatrix invertMatrix = new PdfMatrix(nodeList);
            invertMatrix.Invert();

            // The assignments below put red at byte 0, green at 1, blue at 2 and the alpha at 3,
            // the same order the byte ResolveView overload copies.
            const int AA = 0;
            const int RR = 1;
            const int GG = 2;
            const int BB = 3;

            byte[][] outputArray = childAddress.Bitmap;

            double[] param = new double[1];
            double[] shadingColor;
            byte[] colorTable = new byte[1024];
            byte[] outerptColor = new byte[3];

            // The table is sampled exactly as in the int-row overload; only the byte slot each
            // channel lands in differs.
            for (int i = 0; i < MaxColorscaleSteps; i++)
            {
                param[0] = (t1 - t0)*i/(double) MaxColorscaleSteps + t0;

                shadingColor = windowToken.CalculateColor(param);

                windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                colorTable[4*i + BB] = (byte) lockCollection;
                colorTable[4*i + AA] = outerptColor[0];
                colorTable[4*i + RR] = outerptColor[1];
                colorTable[4*i + GG] = outerptColor[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double xx = column;
                    double yy = row;
                    invertMatrix.TransformPoint(ref xx, ref yy);

                    // Same projection as the int-row overload: the fraction along the axis times
                    // 255, truncated toward zero.
                    int index = (int) (((xx - x0)*dx + (yy - y0)*dy)/A*(MaxColorscaleSteps - 1));
                    if (index < 0)
                    {
                        if (!windowToken.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= MaxColorscaleSteps)
                    {
                        if (!windowToken.Extend[1])
                        {
                            continue;
                        }

                        index = MaxColorscaleSteps - 1;
                    }

                    // Copies one four-byte entry to byte offset column*4 of the row.
                    Buffer.BlockCopy(colorTable, index*4, outputArray[row], column*4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial shading on an int-row strip surface. For each pixel it solves for the
        /// parameter s at which the interpolated circle passes through the pixel. The circle's
        /// centre moves from (x0, y0) to (x1, y1) and its radius from r0 to r1. The value of s from
        /// 0 to 1 then selects one of 256 table colors. Pixels that no circle reaches, or whose
        /// chosen circle has a negative radius, are left unchanged. So are pixels outside 0 to 1
        /// whose Extend flag is off.
        /// </summary>
        internal static void TestProject(GraphicShading windowToken, PdfStripRenderingSurface<int> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfCosArray cosCoords = windowToken.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords needs six numbers: the start centre and radius, then the end centre and
            // radius.
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double r0 = cosCoords.GetElementAsNumber(2);

            double x1 = cosCoords.GetElementAsNumber(3);
            double y1 = cosCoords.GetElementAsNumber(4);
            double r1 = cosCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    {
                        t0 = cosDomain.GetElementAsNumber(0);
                        t1 = cosDomain.GetElementAsNumber(1);
                    }
                }
            }

            // Leading coefficient of the quadratic a*s^2 + B*s + C = 0, which comes from |p -
            // c(s)|^2 = r(s)^2, where c(s) and r(s) interpolate the centre and radius. It depends
            // only on the circles, so it is computed once. It is zero when the centre distance
            // equals the radius difference, and then the equation is linear.
            double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

            int width = childAddress.Width;
            int height = childAddress.Height;

            PdfMatrix invertMatrix = new PdfMatrix(nodeList);
            invertMatrix.Invert();

            // Set when the start circle is larger and the end centre lies within r0 - r1 of the
            // start centre, with the distance truncated to an int first. In that case the end
            // circle sits inside the start circle, and the smaller root is preferred below.
            // Example: r0 = 50, r1 = 10 and centres 20.9 apart give 20 < 40, so the flag is set.
            bool extendFlag = false;
            if (r0 > r1)
            {
                if (((int) Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1))) < r0 - r1)
                {
                    extendFlag = true;
                }
            }

            // By the writes below, alpha goes to byte 3, red to 2, green to 1 and blue to 0. This
            // gives the same little-endian 0xAARRGGBB packing as the axial int overload.
            int outputArrayA = 2;
            int outputArrayR = 1;
            int outputArrayG = 0;
            int outputArrayB = 3;
            int[][] outputArray = childAddress.Bitmap;

            double[] param = new double[1];
            double[] shadingColor;
            byte[] colorTable = new byte[1024];
            byte[] outerptColor = new byte[3];

            // Same table sampling as the axial path. The value of s from 0 to 1 is mapped onto
            // these entries, so Domain only affects which function values the entries hold.
            for (int i = 0; i < MaxColorscaleSteps; i++)
            {
                param[0] = (t1 - t0)*i/(double) MaxColorscaleSteps + t0;

                shadingColor = windowToken.CalculateColor(param);

                windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                colorTable[4*i + outputArrayB] = (byte) lockCollection;
                colorTable[4*i + outputArrayA] = outerptColor[0];
                colorTable[4*i + outputArrayR] = outerptColor[1];
                colorTable[4*i + outputArrayG] = outerptColor[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double xx = column;
                    double yy = row;
                    invertMatrix.TransformPoint(ref xx, ref yy);

                    // Linear and constant terms for this pixel. With q = p - c0, d = c1 - c0 and
                    // dr = r1 - r0: B = -2(q·d + r0*dr) and C = |q|^2 - r0^2.
                    double B = -2*((xx - x0)*(x1 - x0) + (yy - y0)*(y1 - y0) + r0*(r1 - r0));
                    double C = (xx - x0)*(xx - x0) + (yy - y0)*(yy - y0) - r0*r0;
                    double s;
                    // With a zero leading term there is one root, -C/B.
                    if (a == 0)
                    {
                        s = -C/B;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel is skipped.
                        double Q = B*B - 4*a*C;
                        if (Q < 0)
                        {
                            continue;
                        }

                        double D = Math.Sqrt(Q);
                        double s0, s1;
                        // Orders the roots so that s0 is the smaller. Dividing by a negative a
                        // reverses which of -B - D and -B + D gives the lower value, hence the
                        // swap.
                        if (a > 0)
                        {
                            s0 = (-B - D)/(2d*a);
                            s1 = (-B + D)/(2d*a);
                        }
                        else
                        {
                            s1 = (-B - D)/(2d*a);
                            s0 = (-B + D)/(2d*a);
                        }
                        // Picks which root to use. Normally the larger root s1 is used, falling
                        // back to s0 when s1 is past 1 and Extend[1] is off. When the end circle
                        // lies inside the start circle, the smaller root s0 is used instead,
                        // falling back to s1 when s0 is before 0 and Extend[0] is off.
                        if (extendFlag)
                        {
                            s = (s0 >= 0 || windowToken.Extend[0]) ? s0 : s1;
                        }
                        else
                        {
                            s = (s1 <= 1 || windowToken.Extend[1]) ? s1 : s0;
                        }
                        // A circle with a negative radius does not exist, so points that only
                        // solve the equation there are skipped.
                        if (r0 + s*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Example: both centres at (0,0), r0 = 0, r1 = 100, and a pixel mapped to
                    // (50,0). Then a = -10000, B = 0, C = 2500, Q = 1e8 and D = 10000, so s1 = 0.5
                    // and s0 = -0.5. s1 is kept, its radius of 50 is valid, and the index is
                    // (int)(0.5*255) = 127.
                    int index = (int) (s*(MaxColorscaleSteps - 1));
                    // s is not clamped before scaling, so values below 0 or at least 256/255 reach
                    // these checks. Truncation toward zero lets an s just under 0 still draw with
                    // entry 0.
                    if (index < 0)
                    {
                        if (!windowToken.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    if (index >= MaxColorscaleSteps)
                    {
                        if (!windowToken.Extend[1])
                        {
                            continue;
                        }

                        index = MaxColorscaleSteps - 1;
                    }

                    // Copies the selected four-byte entry into int element column of the row.
                    Buffer.BlockCopy(colorTable, index*4, outputArray[row], column*4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a byte-row strip surface. The root finding and root choice match the
        /// int-row overload; only the table's byte order differs.
        /// </summary>
        internal static void TestProject(GraphicShading windowToken, PdfStripRenderingSurface<byte> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfCosArray cosCoords = windowToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double r0 = cosCoords.GetElementAsNumber(2);

            double x1 = cosCoords.GetElementAsNumber(3);
            double y1 = cosCoords.GetElementAsNumber(4);
            double r1 = cosCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    {
                        t0 = cosDomain.GetElementAsNumber(0);
                        t1 = cosDomain.GetElementAsNumber(1);
                    }
                }
            }

            // Same leading coefficient as the int-row overload; when it is zero, each pixel uses
            // the linear solution instead.
            double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

            int width = childAddress.Width;
            int height = childAddress.Height;

            PdfMatrix invertMatrix = new PdfMatrix(nodeList);
            invertMatrix.Invert();

            // Same inside-circle test as the int-row overload; it switches the preference to the
            // smaller root.
            bool extendFlag = false;
            if (r0 > r1)
            {
                if (((int) Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1))) < r0 - r1)
                {
                    extendFlag = true;
                }
            }

            // With these values, the writes below put red at byte 0, green at 1, blue at 2 and the
            // alpha at 3.
            int outputArrayA = 0;
            int outputArrayR = 1;
            int outputArrayG = 2;
            int outputArrayB = 3;
            byte[][] outputArray = childAddress.Bitmap;

            double[] param = new double[1];
            double[] shadingColor;
            byte[] colorTable = new byte[1024];
            byte[] outerptColor = new byte[3];

            for (int i = 0; i < MaxColorscaleSteps; i++)
            {
                param[0] = (t1 - t0)*i/(double) MaxColorscaleSteps + t0;

                shadingColor = windowToken.CalculateColor(param);

                windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                colorTable[4*i + outputArrayB] = (byte) lockCollection;
                colorTable[4*i + outputArrayA] = outerptColor[0];
                colorTable[4*i + outputArrayR] = outerptColor[1];
                colorTable[4*i + outputArrayG] = outerptColor[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double xx = column;
                    double yy = row;
                    invertMatrix.TransformPoint(ref xx, ref yy);

                    // Linear and constant terms for this pixel. Together with a, they give the
                    // circle parameter s whose circle passes through the pixel.
                    double B = -2*((xx - x0)*(x1 - x0) + (yy - y0)*(y1 - y0) + r0*(r1 - r0));
                    double C = (xx - x0)*(xx - x0) + (yy - y0)*(yy - y0) - r0*r0;
                    double s;
                    if (a == 0)
                    {
                        s = -C/B;
                    }
                    else
                    {
                        // No real root means no circle of the blend touches this pixel.
                        double Q = B*B - 4*a*C;
                        if (Q < 0)
                        {
                            continue;
                        }

                        double D = Math.Sqrt(Q);
                        double s0, s1;
                        if (a > 0)
                        {
                            s0 = (-B - D)/(2d*a);
                            s1 = (-B + D)/(2d*a);
                        }
                        else
                        {
                            s1 = (-B - D)/(2d*a);
                            s0 = (-B + D)/(2d*a);
                        }
                        // Prefers the larger root unless it lies past 1 with Extend[1] off. When
                        // the end circle sits inside the start circle, it prefers the smaller root
                        // unless that lies before 0 with Extend[0] off.
                        if (extendFlag)
                        {
                            s = (s0 >= 0 || windowToken.Extend[0]) ? s0 : s1;
                        }
                        else
                        {
                            s = (s1 <= 1 || windowToken.Extend[1]) ? s1 : s0;
                        }
                        if (r0 + s*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Scales s onto the 256 table entries: s = 1 gives 255, and s = 0.25 gives
                    // (int)63.75 = 63.
                    int index = (int) (s*(MaxColorscaleSteps - 1));
                    if (index < 0)
                    {
                        if (!windowToken.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    if (index >= MaxColorscaleSteps)
                    {
                        if (!windowToken.Extend[1])
                        {
                            continue;
                        }

                        index = MaxColorscaleSteps - 1;
                    }

                    // Copies one entry to byte offset column*4 of the row.
                    Buffer.BlockCopy(colorTable, index*4, outputArray[row], column*4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a triangle mesh given as a stream of flagged vertices, read through
        /// TreeNodeSerializer, onto an int-row strip surface. Each vertex read returns a flag. A
        /// flag of 0 starts a fresh triangle from that vertex and the next two. Any other flag
        /// builds a triangle from the new vertex and two vertices of the previous triangle. Each
        /// triangle formed goes to ShowPane, and the loop runs until the serializer's LoadPackage
        /// becomes true.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading windowToken, PdfStripRenderingSurface<int> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            TreeNodeSerializer treeNode = new TreeNodeSerializer();

            // If the serializer cannot be set up from the shading, nothing is drawn.
            if (!treeNode.ListAssembly(windowToken))
            {
                return;
            }

            // Holds the current triangle's three vertices; the slots are reused and shifted as new
            // vertices arrive.
            FunctionContext[] func =
                {
                    new FunctionContext(), new FunctionContext(), new FunctionContext()
                };

            while (!treeNode.LoadPackage)
            {
                FunctionContext temp = new FunctionContext();
                int loopFlag = treeNode.EditTemplate(temp, nodeList, versionAvailable);
                // Flag 0: the vertex just read becomes the first corner, and the next two vertices
                // are read into the existing slot objects, replacing their contents.
                if (loopFlag == 0)
                {
                    func[0] = temp;
                    for (int i = 1; i < 3; i++)
                    {
                        treeNode.EditTemplate(func[i], nodeList, versionAvailable);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third vertices, turning (a, b, c) into
                    // (b, c, new). Any other nonzero flag keeps the first and third, giving (a, c,
                    // new). temp is created fresh on each pass, so moving it into slot 2 leaves
                    // the other slots' vertices intact.
                    if (loopFlag == 1)
                    {
                        func[0] = func[1];
                    }
                    func[1] = func[2];
                    func[2] = temp;
                }

                // ShowPane draws the triangle at once, before the next vertex can change the
                // slots.
                ShowPane(childAddress, lockCollection, func);
            }
        }

        /// <summary>
        /// Flagged-vertex triangle mesh on a byte-row strip surface. Vertex reading and triangle
        /// assembly are the same as in the int-row overload; only the ShowPane overload differs.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading windowToken, PdfStripRenderingSurface<byte> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            TreeNodeSerializer treeNode = new TreeNodeSerializer();

            if (!treeNode.ListAssembly(windowToken))
            {
                return;
            }

            FunctionContext[] func =
                {
                    new FunctionContext(), new FunctionContext(), new FunctionContext()
                };

            // Reads until the serializer reports LoadPackage. Each pass consumes one vertex, or
            // three when the flag is 0.
            while (!treeNode.LoadPackage)
            {
                FunctionContext temp = new FunctionContext();
                int loopFlag = treeNode.EditTemplate(temp, nodeList, versionAvailable);
                if (loopFlag == 0)
                {
                    func[0] = temp;
                    for (int i = 1; i < 3; i++)
                    {
                        treeNode.EditTemplate(func[i], nodeList, versionAvailable);
                    }
                }
                else
                {
                    // Flag 1 forms (previous second, previous third, new); other nonzero flags
                    // form (previous first, previous third, new).
                    if (loopFlag == 1)
                    {
                        func[0] = func[1];
                    }
                    func[1] = func[2];
                    func[2] = temp;
                }

                // Each assembled triangle is drawn at once.
                ShowPane(childAddress, lockCollection, func);
            }
        }

        /// <summary>
        /// Draws a lattice mesh on an int-row strip surface. Vertices arrive one row of
        /// VerticesPerRow at a time, and each pair of consecutive rows is split into two triangles
        /// per cell. Only two rows are kept, in the two halves of one array, and the roles of
        /// previous and current row swap after each row. Drawing continues until ReduceSymbol fails
        /// to supply another row, which is the loop's only exit.
        /// </summary>
        internal static void DisableQueue(GraphicShading windowToken, PdfStripRenderingSurface<int> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            int nodecount = (int) windowToken.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // A row needs at least two vertices to form a cell, and the upper bound keeps
            // nodecount*2 from overflowing int when the array is sized. A missing VerticesPerRow
            // falls back to the 0 passed as the default and is rejected.
            if (nodecount < 2 || nodecount > int.MaxValue/2)
            {
                return;
            }

            TreeNodeSerializer treeNode = new TreeNodeSerializer();

            if (!treeNode.ListAssembly(windowToken))
            {
                return;
            }

            // Two rows of vertex slots: indices 0 to nodecount-1, and nodecount to 2*nodecount-1.
            FunctionContext[] nodes = new FunctionContext[nodecount*2];

            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = new FunctionContext();
            }

            // The first read fills the first half.
            if (!treeNode.ReduceSymbol(nodes, 0, nodecount, nodeList, versionAvailable))
            {
                return;
            }

            // row selects which half holds the previous row: pageCount is that half's start, and
            // controlCount is the start of the half about to be refilled. Example with nodecount
            // 3: the first pass reads into 3..5 and pairs it with 0..2, and the next pass reads
            // into 0..2 and pairs it with 3..5.
            int row = 0;
            int pageCount;
            int controlCount;
            while (true)
            {
                pageCount = row*nodecount;
                controlCount = (1 - row)*nodecount;

                // The new row overwrites the older half; when no complete row can be read, drawing
                // stops.
                if (!treeNode.ReduceSymbol(nodes, controlCount, nodecount, nodeList, versionAvailable))
                {
                    return;
                }

                FunctionContext[] func = new FunctionContext[3];
                // Each cell between columns i-1 and i is split into two triangles sharing the
                // diagonal from the previous row's vertex i to the new row's vertex i-1. The
                // triangles are (prev i, new i-1, prev i-1) and (prev i, new i-1, new i). With
                // nodecount 3, the first pass draws (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                for (int i = 1; i < nodecount; i++)
                {
                    func[0] = nodes[pageCount + i];
                    func[1] = nodes[controlCount + i - 1];

                    func[2] = nodes[pageCount + i - 1];
                    // func is reused for the second triangle by changing only slot 2. This works
                    // because ShowPane finishes drawing before it returns.
                    ShowPane(childAddress, lockCollection, func);

                    func[2] = nodes[controlCount + i];
                    ShowPane(childAddress, lockCollection, func);
                }

                // Swaps roles so that the row just read becomes the previous row.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Lattice mesh on a byte-row strip surface; row buffering and triangulation match the
        /// int-row overload.
        /// </summary>
        internal static void DisableQueue(GraphicShading windowToken, PdfStripRenderingSurface<byte> childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            int nodecount = (int) windowToken.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Same row-size check: below 2 there are no cells, and the upper bound keeps the
            // doubled array size within int range.
            if (nodecount < 2 || nodecount > int.MaxValue/2)
            {
                return;
            }

            TreeNodeSerializer treeNode = new TreeNodeSerializer();

            if (!treeNode.ListAssembly(windowToken))
            {
                return;
            }

            FunctionContext[] nodes = new FunctionContext[nodecount*2];

            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = new FunctionContext();
            }

            // Fills the first half with the first row before the loop, so the loop has a previous
            // row to pair with from its first pass.
            if (!treeNode.ReduceSymbol(nodes, 0, nodecount, nodeList, versionAvailable))
            {
                return;
            }

            int row = 0;
            int pageCount;
            int controlCount;
            while (true)
            {
                // pageCount and controlCount alternate between 0 and nodecount.
                pageCount = row*nodecount;
                controlCount = (1 - row)*nodecount;

                if (!treeNode.ReduceSymbol(nodes, controlCount, nodecount, nodeList, versionAvailable))
                {
                    return;
                }

                FunctionContext[] func = new FunctionContext[3];
                // Two triangles per cell, so 2*(nodecount - 1) triangles per pair of rows.
                for (int i = 1; i < nodecount; i++)
                {
                    func[0] = nodes[pageCount + i];
                    func[1] = nodes[controlCount + i - 1];

                    func[2] = nodes[pageCount + i - 1];
                    ShowPane(childAddress, lockCollection, func);

                    func[2] = nodes[controlCount + i];
                    ShowPane(childAddress, lockCollection, func);
                }

                // Toggles between 0 and 1.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Fills one triangle on an int-row strip surface by scanlines. Each vertex's windowToken
        /// and childAddress fields are its x and y. Its nodeList, lockCollection and
        /// versionAvailable fields are three color components in the 0 to 1 range. These are
        /// interpolated linearly, first down the edges and then across each row, and scaled to
        /// bytes. childAddress is the alpha written into every filled pixel.
        /// </summary>
        private static void ShowPane(PdfStripRenderingSurface<int> windowToken, int childAddress,
            FunctionContext[] nodeList)
        {
            // Vertical extent of the triangle; a triangle whose vertices share one y has no area
            // to fill and is skipped.
            double beginY = nodeList[0].childAddress;
            double finishY = nodeList[0].childAddress;
            for (int i = 1; i < 3; i++)
            {
                if (beginY > nodeList[i].childAddress)
                {
                    beginY = nodeList[i].childAddress;
                }
                if (finishY < nodeList[i].childAddress)
                {
                    finishY = nodeList[i].childAddress;
                }
            }

            if (beginY == finishY)
            {
                return;
            }

            // Rows run from the floor of the top to the ceiling of the bottom, clipped to the
            // surface. Example: a triangle spanning y -2.5 to 4.2 on a 3-row surface scans rows 0
            // to 2.
            int staffY = (int) Math.Floor(beginY);
            int centralY = (int) Math.Ceiling(finishY);
            if (staffY < 0)
            {
                staffY = 0;
            }

            int width = windowToken.Width;
            int height = windowToken.Height;

            byte[] outputArrayColor = new byte[4];

            double[] argArray = new double[3];
            double[] modeArray = new double[3];
            double[] rateList = new double[3];
            double[] margin = new double[3];

            // Byte slots within each pixel: alpha at 3, first component at 2, second at 1 and
            // third at 0. On a little-endian machine this gives the packed int 0xAARRGGBB.
            const int outputArrayA = 2;
            const int outputArrayR = 1;
            const int outputArrayG = 0;
            const int outputArrayB = 3;

            int[][] outputArray = windowToken.Bitmap;

            outputArrayColor[outputArrayB] = (byte) childAddress;

            if (centralY >= height)
            {
                centralY = height - 1;
            }

            // For each row, every edge that ShowPage accepts adds one crossing. The crossing holds
            // its x and the three components, interpolated to that row by the same fraction
            // ShowPage used for x.
            for (int py = staffY; py <= centralY; py++)
            {
                int position = 0;
                for (int i = 0; i < 3; i++)
                {
                    FunctionContext f = nodeList[i];
                    FunctionContext g = nodeList[(i + 1)%3];

                    // Crossings are packed into the first free slot; a rejected edge leaves its
                    // slot for the next edge.
                    if (!ShowPage(py, f.windowToken, f.childAddress, g.windowToken, g.childAddress, ref argArray[position]))
                    {
                        continue;
                    }

                    // ShowPage has already rejected horizontal edges, so g.childAddress -
                    // f.childAddress is never zero here.
                    modeArray[position] = f.nodeList + (g.nodeList - f.nodeList)*(py - f.childAddress)/
                        (g.childAddress - f.childAddress);
                    rateList[position] = f.lockCollection + (g.lockCollection - f.lockCollection)*(py - f.childAddress)/(g.childAddress - f.childAddress);
                    margin[position] = f.versionAvailable + (g.versionAvailable - f.versionAvailable)*(py - f.childAddress)/(g.childAddress - f.childAddress);

                    position++;
                }

                // Only rows with exactly two crossings are filled. A row that touches just the top
                // or bottom vertex can yield fewer crossings and is skipped.
                if (position == 2)
                {
                    int lowIndex;
                    int highIndex;
                    int changepoint1;
                    int changepoint2;

                    // Orders the two crossings left to right and records which slot holds the left
                    // one, so the component values are taken from the matching side.
                    if (argArray[0] < argArray[1])
                    {
                        lowIndex = (int) Math.Floor(argArray[0]);
                        highIndex = (int) Math.Ceiling(argArray[1]);

                        changepoint1 = 0;
                        changepoint2 = 1;
                    }
                    else
                    {
                        lowIndex = (int) Math.Floor(argArray[1]);
                        highIndex = (int) Math.Ceiling(argArray[0]);

                        changepoint1 = 1;
                        changepoint2 = 0;
                    }

                    // The span runs from the floor of the left x to the ceiling of the right x,
                    // excluding the right end, and is clipped to the surface width.
                    int px1 = lowIndex;
                    int px2 = highIndex;

                    if (px1 < 0)
                    {
                        px1 = 0;
                    }
                    if (px2 > width)
                    {
                        px2 = width;
                    }

                    // Per-pixel steps are computed over the unclipped span, so clipping does not
                    // change the gradient. When both ends round to the same integer the divisor is
                    // zero, but then px1 is not below px2 and no pixel is written.
                    double A = (modeArray[changepoint2] - modeArray[changepoint1])/(highIndex - lowIndex);
                    double B = (rateList[changepoint2] - rateList[changepoint1])/(highIndex - lowIndex);
                    double C = (margin[changepoint2] - margin[changepoint1])/(highIndex - lowIndex);

                    // Starts the running values at px1, advancing them past any pixels clipped off
                    // the left edge. Example: lowIndex -3 and px1 0 start three steps in.
                    double A1 = modeArray[changepoint1] + (px1 - lowIndex)*A;
                    double B1 = rateList[changepoint1] + (px1 - lowIndex)*B;
                    double C1 = margin[changepoint1] + (px1 - lowIndex)*C;

                    // Each pixel advances the running values by one step, then writes the
                    // components scaled by 255 and rounded. For example, 0.5 becomes (byte)128.0 =
                    // 128.
                    for (int px = px1; px < px2; px++)
                    {
                        A1 += A;
                        B1 += B;
                        C1 += C;

                        outputArrayColor[outputArrayA] = (byte) (A1*255 + 0.5);
                        outputArrayColor[outputArrayR] = (byte) (B1*255 + 0.5);
                        outputArrayColor[outputArrayG] = (byte) (C1*255 + 0.5);

                        // Copies the four-byte pixel into int element px of row py.
                        System.Buffer.BlockCopy(outputArrayColor, 0, outputArray[py], px*4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Scanline triangle fill for a byte-row strip surface. Edge crossing, interpolation and
        /// span stepping match the int-row overload. Each pixel is written as four bytes, with the
        /// components at bytes 0 to 2 and the alpha at byte 3.
        /// </summary>
        private static void ShowPane(PdfStripRenderingSurface<byte> windowToken, int childAddress,
            FunctionContext[] nodeList)
        {
            double beginY = nodeList[0].childAddress;
            double finishY = nodeList[0].childAddress;
            for (int i = 1; i < 3; i++)
            {
                if (beginY > nodeList[i].childAddress)
                {
                    beginY = nodeList[i].childAddress;
                }
                if (finishY < nodeList[i].childAddress)
                {
                    finishY = nodeList[i].childAddress;
                }
            }

            // A zero-height triangle is skipped; all of its edges would be horizontal, so no row
            // would get any crossings anyway.
            if (beginY == finishY)
            {
                return;
            }

            // The top row is clamped to 0 here and the bottom row to height - 1 further down, so
            // py only takes valid row indices.
            int staffY = (int) Math.Floor(beginY);
            int centralY = (int) Math.Ceiling(finishY);
            if (staffY < 0)
            {
                staffY = 0;
            }

            int width = windowToken.Width;
            int height = windowToken.Height;

            byte[] outputArrayColor = new byte[4];

            double[] argArray = new double[3];
            double[] modeArray = new double[3];
            double[] rateList = new double[3];
            double[] margin = new double[3];

            // Component slots: first at byte 0, second at 1, third at 2, alpha at 3.
            const int outputArrayA = 0;
            const int outputArrayR = 1;
            const int outputArrayG = 2;
            const int outputArrayB = 3;

            byte[][] outputArray = windowToken.Bitmap;

            outputArrayColor[outputArrayB] = (byte) childAddress;

            if (centralY >= height)
            {
                centralY = height - 1;
            }

            for (int py = staffY; py <= centralY; py++)
            {
                int position = 0;
                for (int i = 0; i < 3; i++)
                {
                    FunctionContext f = nodeList[i];
                    FunctionContext g = nodeList[(i + 1)%3];

                    // Each accepted edge stores its crossing x in the next free slot of argArray
                    // through the ref argument.
                    if (
                        !ShowPage(py, f.windowToken, f.childAddress, g.windowToken, g.childAddress, ref argArray[position])
                        )
                    {
                        continue;
                    }

                    // Components at the crossing use the same fraction along the edge as the x
                    // from ShowPage. The denominator is non-zero because horizontal edges were
                    // already rejected.
                    modeArray[position] = f.nodeList + (g.nodeList - f.nodeList)*(py - f.childAddress)/
                        (g.childAddress - f.childAddress);
                    rateList[position] = f.lockCollection + (g.lockCollection - f.lockCollection)*(py - f.childAddress)/
                        (g.childAddress - f.childAddress);
                    margin[position] = f.versionAvailable + (g.versionAvailable - f.versionAvailable)*
                        (py - f.childAddress)/(g.childAddress - f.childAddress);

                    position++;
                }

                // Fills only when exactly two edges cross this row.
                if (position == 2)
                {
                    int lowIndex;
                    int highIndex;
                    int changepoint1;
                    int changepoint2;

                    if (argArray[0] < argArray[1])
                    {
                        lowIndex = (int) Math.Floor(argArray[0]);
                        highIndex = (int) Math.Ceiling(argArray[1]);

                        changepoint1 = 0;
                        changepoint2 = 1;
                    }
                    else
                    {
                        lowIndex = (int) Math.Floor(argArray[1]);
                        highIndex = (int) Math.Ceiling(argArray[0]);

                        changepoint1 = 1;
                        changepoint2 = 0;
                    }

                    int px1 = lowIndex;
                    int px2 = highIndex;

                    if (px1 < 0)
                    {
                        px1 = 0;
                    }
                    if (px2 > width)
                    {
                        px2 = width;
                    }

                    // Step per pixel across the unclipped span, from the floored left end to the
                    // ceiling of the right end.
                    double A = (modeArray[changepoint2] - modeArray[changepoint1])/(highIndex - lowIndex);
                    double B = (rateList[changepoint2] - rateList[changepoint1])/(highIndex - lowIndex);
                    double C = (margin[changepoint2] - margin[changepoint1])/(highIndex - lowIndex);

                    double A1 = modeArray[changepoint1] + (px1 - lowIndex)*A;
                    double B1 = rateList[changepoint1] + (px1 - lowIndex)*B;
                    double C1 = margin[changepoint1] + (px1 - lowIndex)*C;

                    // The right end px2 is exclusive, so a span from 2 to 6 writes pixels 2 to 5.
                    for (int px = px1; px < px2; px++)
                    {
                        A1 += A;
                        B1 += B;
                        C1 += C;

                        outputArrayColor[outputArrayA] = (byte) (A1*255 + 0.5);
                        outputArrayColor[outputArrayR] = (byte) (B1*255 + 0.5);
                        outputArrayColor[outputArrayG] = (byte) (C1*255 + 0.5);

                        // Copies the pixel to byte offset px*4 of row py.
                        System.Buffer.BlockCopy(outputArrayColor, 0, outputArray[py], px*4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading on a general surface that exposes one flat bitmap. The surface is
        /// tested as an int surface first and then as a byte surface. Pixel (j, i) is addressed as
        /// element i*width + j. Any other surface type is left untouched.
        /// </summary>
        internal static void ResolveView(GraphicShading windowToken, PdfRenderingSurface childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfMatrix invertMatrix = DisposePane(windowToken, nodeList);
            if (invertMatrix == null)
            {
                return;
            }

            // A missing Domain falls back to 0 1 0 1, as in the strip overloads; fewer than four
            // numbers draws nothing.
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosDomain.Length < 4)
            {
                return;
            }

            double domainXmin = cosDomain.GetElementAsNumber(0);
            double domainXmax = cosDomain.GetElementAsNumber(1);
            double domainYmin = cosDomain.GetElementAsNumber(2);
            double domainYmax = cosDomain.GetElementAsNumber(3);

            int width = childAddress.Width;
            int height = childAddress.Height;

            double[] shadingPoint = new double[2];
            double[] shadingColor;
            byte[] outerptColor = new byte[4];
            outerptColor[3] = (byte) lockCollection;

            // Int surfaces store each pixel as one packed int, so this branch writes with shifts
            // rather than byte copies.
            PdfIntRenderingSurface bitmapInt = childAddress as PdfIntRenderingSurface;

            if (bitmapInt != null)
            {
                int[] outputArray = bitmapInt.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double xx = j;
                        double yy = i;
                        invertMatrix.TransformPoint(ref xx, ref yy);
                        if (xx < domainXmin || xx > domainXmax || yy < domainYmin || yy > domainYmax)
                        {
                            continue;
                        }

                        shadingPoint[0] = xx;
                        shadingPoint[1] = yy;

                        shadingColor = windowToken.CalculateColor(shadingPoint);
                        windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                        // Row-major index into the flat bitmap: with width 100, pixel (j 5, i 2)
                        // is element 205. The packing is alpha, red, green, blue from the high
                        // byte to the low byte.
                        outputArray[i*width + j] =
                            (lockCollection << 24) + (outerptColor[0] << 16) + (outerptColor[1] << 8) + outerptColor[2];
                    }
                }
                // Returning here keeps the byte branch from running for int surfaces.
                return;
            }

            // Byte surfaces hold four bytes per pixel in one flat array.
            PdfByteRenderingSurface bitmapByte = childAddress as PdfByteRenderingSurface;

            if (bitmapByte != null)
            {
                byte[] outputArray = bitmapByte.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double xx = j;
                        double yy = i;
                        invertMatrix.TransformPoint(ref xx, ref yy);
                        if (xx < domainXmin || xx > domainXmax || yy < domainYmin || yy > domainYmax)
                        {
                            continue;
                        }

                        shadingPoint[0] = xx;
                        shadingPoint[1] = yy;

                        shadingColor = windowToken.CalculateColor(shadingPoint);
                        windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                        // Byte offset (i*width + j)*4; the four bytes are red, green, blue and the
                        // alpha from byte 3.
                        Buffer.BlockCopy(outerptColor, 0, outputArray, (i*width + j)*4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading on a general surface. It picks the flat bitmap and the byte order of the
        /// table entries from the surface type. It then runs the same table build and projection as
        /// the strip overloads. If the surface is neither an int nor a byte surface, outputArray
        /// stays null and nothing is drawn.
        /// </summary>
        internal static void AttachEditor(GraphicShading windowToken, PdfRenderingSurface childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfCosArray cosCoords = windowToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);

            double x1 = cosCoords.GetElementAsNumber(2);
            double y1 = cosCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray;
            // Both checks are made in one condition; the range still defaults to 0 to 1.
            if (cosDomain != null && cosDomain.Length > 1)
            {
                t0 = cosDomain.GetElementAsNumber(0);
                t1 = cosDomain.GetElementAsNumber(1);
            }

            int width = childAddress.Width;
            int height = childAddress.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double A = dx*dx + dy*dy;
            PdfMatrix invertMatrix = new PdfMatrix(nodeList);
            invertMatrix.Invert();
            // Held as System.Array so that one Buffer.BlockCopy call serves both int[] and byte[]
            // bitmaps, since BlockCopy takes byte offsets either way.
            System.Array outputArray = null;

            // The slots start at 0 and get distinct values only for the two known surface types;
            // with any other type they are never used.
            int AA = 0, RR = 0, GG = 0, BB = 0;

            PdfIntRenderingSurface bitmapInt = childAddress as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                outputArray = bitmapInt.Bitmap;

                // Int surface: alpha, red, green and blue at bytes 3, 2, 1 and 0. On a
                // little-endian machine this matches the 0xAARRGGBB ints built elsewhere in this
                // class.
                AA = 3;
                RR = 2;
                GG = 1;
                BB = 0;
            }
            else
            {
                PdfByteRenderingSurface bitmapByte = childAddress as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    // Byte surface: red, green, blue and alpha at bytes 0 to 3.
                    RR = 0;
                    GG = 1;
                    BB = 2;
                    AA = 3;

                    outputArray = bitmapByte.Bitmap;
                }
            }

            if (outputArray != null)
            {
                double[] param = new double[1];
                double[] shadingColor;
                byte[] colorTable = new byte[1024];
                byte[] outerptColor = new byte[3];

                // 256 entries, sampled from t0 up to just short of t1.
                for (int i = 0; i < MaxColorscaleSteps; i++)
                {
                    param[0] = (t1 - t0)*i/(double) MaxColorscaleSteps + t0;

                    shadingColor = windowToken.CalculateColor(param);

                    windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                    colorTable[4*i + AA] = (byte) lockCollection;
                    colorTable[4*i + RR] = outerptColor[0];
                    colorTable[4*i + GG] = outerptColor[1];
                    colorTable[4*i + BB] = outerptColor[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double xx = column;
                        double yy = row;
                        invertMatrix.TransformPoint(ref xx, ref yy);

                        // Fraction along the axis times 255, truncated toward zero; for example, a
                        // fraction of 0.2 gives index 51.
                        int index = (int) (((xx - x0)*dx + (yy - y0)*dy)/A*(MaxColorscaleSteps - 1));
                        if (index < 0)
                        {
                            if (!windowToken.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= MaxColorscaleSteps)
                        {
                            if (!windowToken.Extend[1])
                            {
                                continue;
                            }

                            index = MaxColorscaleSteps - 1;
                        }

                        // The byte offset (row*width + column)*4 addresses element row*width +
                        // column of an int bitmap, or the first of that pixel's four bytes in a
                        // byte bitmap.
                        Buffer.BlockCopy(colorTable, index*4, outputArray, (row*width + column)*4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading on a general surface. The root finding, root choice and per-type table
        /// layout match the strip overloads. Pixels are addressed in the flat bitmap by row*width +
        /// column.
        /// </summary>
        internal static void TestProject(GraphicShading windowToken, PdfRenderingSurface childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            PdfCosArray cosCoords = windowToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
            {
                return;
            }

            double x0 = cosCoords.GetElementAsNumber(0);
            double y0 = cosCoords.GetElementAsNumber(1);
            double r0 = cosCoords.GetElementAsNumber(2);

            double x1 = cosCoords.GetElementAsNumber(3);
            double y1 = cosCoords.GetElementAsNumber(4);
            double r1 = cosCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray cosDomain = windowToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    {
                        t0 = cosDomain.GetElementAsNumber(0);
                        t1 = cosDomain.GetElementAsNumber(1);
                    }
                }
            }

            // When this is zero, each pixel switches to the linear solution -C/B. For example,
            // circles (0,0,0) and (10,0,10) give 100 - 100 = 0.
            double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

            int width = childAddress.Width;
            int height = childAddress.Height;

            PdfMatrix invertMatrix = new PdfMatrix(nodeList);
            invertMatrix.Invert();

            // True when r0 > r1 and the truncated centre distance is less than r0 - r1, meaning
            // the end circle lies inside the start circle; the smaller root is then preferred.
            bool extendFlag = false;
            if (r0 > r1)
            {
                if (((int) Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1))) < r0 - r1)
                {
                    extendFlag = true;
                }
            }

            // Stays null for surface types other than int and byte, which skips all the drawing
            // below.
            System.Array outputArray = null;

            int outputArrayA = 0, outputArrayR = 0, outputArrayG = 0, outputArrayB = 0;

            PdfIntRenderingSurface bitmapInt = childAddress as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                outputArray = bitmapInt.Bitmap;

                // Int surface: alpha at byte 3 down to blue at byte 0. Byte surface: red at byte 0
                // up to alpha at byte 3.
                outputArrayA = 3;
                outputArrayR = 2;
                outputArrayG = 1;
                outputArrayB = 0;
            }
            else
            {
                PdfByteRenderingSurface bitmapByte = childAddress as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    outputArrayR = 0;
                    outputArrayG = 1;
                    outputArrayB = 2;
                    outputArrayA = 3;
                    outputArray = bitmapByte.Bitmap;
                }
            }

            if (outputArray != null)
            {
                double[] param = new double[1];
                double[] shadingColor;
                byte[] colorTable = new byte[1024];
                byte[] outerptColor = new byte[3];

                for (int i = 0; i < MaxColorscaleSteps; i++)
                {
                    param[0] = (t1 - t0)*i/(double) MaxColorscaleSteps + t0;

                    shadingColor = windowToken.CalculateColor(param);

                    windowToken.ColorSpace.ConvertToRgb(shadingColor, 0, outerptColor, 0, versionAvailable);

                    colorTable[4*i + outputArrayA] = (byte) lockCollection;
                    colorTable[4*i + outputArrayR] = outerptColor[0];
                    colorTable[4*i + outputArrayG] = outerptColor[1];
                    colorTable[4*i + outputArrayB] = outerptColor[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double xx = column;
                        double yy = row;
                        invertMatrix.TransformPoint(ref xx, ref yy);

                        // Linear and constant terms of the quadratic for this pixel.
                        double B = -2*((xx - x0)*(x1 - x0) + (yy - y0)*(y1 - y0) + r0*(r1 - r0));
                        double C = (xx - x0)*(xx - x0) + (yy - y0)*(yy - y0) - r0*r0;
                        double s;
                        if (a == 0)
                        {
                            s = -C/B;
                        }
                        else
                        {
                            // A negative discriminant means no circle of the blend passes through
                            // this pixel.
                            double Q = B*B - 4*a*C;
                            if (Q < 0)
                            {
                                continue;
                            }
                            double D = Math.Sqrt(Q);
                            double s0, s1;
                            // Keeps s0 as the smaller root whatever the sign of a.
                            if (a > 0)
                            {
                                s0 = (-B - D)/(2*a);
                                s1 = (-B + D)/(2*a);
                            }
                            else
                            {
                                s1 = (-B - D)/(2*a);
                                s0 = (-B + D)/(2*a);
                            }
                            // Uses the smaller root when the end circle is inside the start
                            // circle, and the larger root otherwise. The smaller root gives way to
                            // the other when it lies before 0 with Extend[0] off; the larger gives
                            // way when it lies past 1 with Extend[1] off.
                            if (extendFlag)
                            {
                                s = (s0 >= 0 || windowToken.Extend[0]) ? s0 : s1;
                            }
                            else
                            {
                                s = (s1 <= 1 || windowToken.Extend[1]) ? s1 : s0;
                            }
                            // Skips pixels whose chosen circle would need a negative radius.
                            if (r0 + s*(r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // Scales s to a table entry; entries outside 0 to 255 are clamped or
                        // skipped by the Extend flags below.
                        int index = (int) (s*(MaxColorscaleSteps - 1));
                        if (index < 0)
                        {
                            if (!windowToken.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        if (index >= MaxColorscaleSteps)
                        {
                            if (!windowToken.Extend[1])
                            {
                                continue;
                            }

                            index = MaxColorscaleSteps - 1;
                        }

                        // The same flat byte offset works for both int and byte bitmaps.
                        Buffer.BlockCopy(colorTable, index*4, outputArray, (row*width + column)*4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flagged-vertex triangle mesh on a general surface. Vertex reading and triangle assembly
        /// match the strip overloads, and each triangle goes to the general ShowPane.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading windowToken, PdfRenderingSurface childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            TreeNodeSerializer treeNode = new TreeNodeSerializer();

            if (!treeNode.ListAssembly(windowToken))
            {
                return;
            }

            FunctionContext[] func =
                {
                    new FunctionContext(), new FunctionContext(), new FunctionContext()
                };

            while (!treeNode.LoadPackage)
            {
                FunctionContext temp = new FunctionContext();
                // The returned flag decides how the new vertex joins the previous triangle.
                int loopFlag = treeNode.EditTemplate(temp, nodeList, versionAvailable);
                if (loopFlag == 0)
                {
                    func[0] = temp;
                    for (int i = 1; i < 3; i++)
                    {
                        treeNode.EditTemplate(func[i], nodeList, versionAvailable);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third vertices, and other nonzero flags
                    // keep the first and third; in both cases the new vertex becomes the third.
                    if (loopFlag == 1)
                    {
                        func[0] = func[1];
                    }
                    func[1] = func[2];
                    func[2] = temp;
                }

                ShowPane(childAddress, lockCollection, func);
            }
        }

        /// <summary>
        /// Lattice mesh on a general surface; the two-row buffer and the two-triangles-per-cell
        /// split match the strip overloads.
        /// </summary>
        internal static void DisableQueue(GraphicShading windowToken, PdfRenderingSurface childAddress,
            PdfMatrix nodeList, int lockCollection, int versionAvailable)
        {
            int nodecount = (int) windowToken.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // A row needs two vertices to form a cell, and the upper bound keeps nodecount*2 from
            // overflowing.
            if (nodecount < 2 || nodecount > int.MaxValue/2)
            {
                return;
            }

            TreeNodeSerializer treeNode = new TreeNodeSerializer();

            if (!treeNode.ListAssembly(windowToken))
            {
                return;
            }

            FunctionContext[] nodes = new FunctionContext[nodecount*2];

            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = new FunctionContext();
            }

            if (!treeNode.ReduceSymbol(nodes, 0, nodecount, nodeList, versionAvailable))
            {
                return;
            }

            int row = 0;
            int pageCount;
            int controlCount;
            // The loop ends only when ReduceSymbol cannot provide another row.
            while (true)
            {
                pageCount = row*nodecount;
                controlCount = (1 - row)*nodecount;

                if (!treeNode.ReduceSymbol(nodes, controlCount, nodecount, nodeList, versionAvailable))
                {
                    return;
                }

                FunctionContext[] func = new FunctionContext[3];
                // Example with nodecount 4: each pass draws 6 triangles, two for each of the three
                // cells.
                for (int i = 1; i < nodecount; i++)
                {
                    func[0] = nodes[pageCount + i];
                    func[1] = nodes[controlCount + i - 1];

                    func[2] = nodes[pageCount + i - 1];
                    ShowPane(childAddress, lockCollection, func);

                    func[2] = nodes[controlCount + i];
                    ShowPane(childAddress, lockCollection, func);
                }

                // The half just filled becomes the previous row for the next pass.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Scanline triangle fill on a general surface, with the same edge crossing and
        /// interpolation as the strip overloads. The flat bitmap and byte slots are chosen from the
        /// surface type. Pixel (px, py) is written at byte offset (py*width + px)*4.
        /// </summary>
        private static void ShowPane(PdfRenderingSurface windowToken, int childAddress, FunctionContext[] nodeList)
        {
            double beginY = nodeList[0].childAddress;
            double finishY = nodeList[0].childAddress;
            for (int i = 1; i < 3; i++)
            {
                if (beginY > nodeList[i].childAddress)
                {
                    beginY = nodeList[i].childAddress;
                }
                if (finishY < nodeList[i].childAddress)
                {
                    finishY = nodeList[i].childAddress;
                }
            }

            if (beginY == finishY)
            {
                return;
            }

            int staffY = (int) Math.Floor(beginY);
            int centralY = (int) Math.Ceiling(finishY);
            if (staffY < 0)
            {
                staffY = 0;
            }

            int width = windowToken.Width;
            int height = windowToken.Height;

            byte[] outputArrayColor = new byte[4];

            double[] argArray = new double[3];
            double[] modeArray = new double[3];
            double[] rateList = new double[3];
            double[] margin = new double[3];

            // Held as System.Array so that one BlockCopy call works for both bitmap types.
            System.Array outputArray = null;

            int outputArrayA = 0, outputArrayR = 0, outputArrayG = 0, outputArrayB = 0;

            PdfIntRenderingSurface bitmapInt = windowToken as PdfIntRenderingSurface;
            if (bitmapInt != null)
            {
                outputArray = bitmapInt.Bitmap;

                // Int surface: alpha at byte 3, components at bytes 2, 1 and 0. Byte surface:
                // components at bytes 0, 1 and 2, alpha at byte 3.
                outputArrayB = 3;
                outputArrayA = 2;
                outputArrayR = 1;
                outputArrayG = 0;
            }
            else
            {
                PdfByteRenderingSurface bitmapByte = windowToken as PdfByteRenderingSurface;
                if (bitmapByte != null)
                {
                    outputArrayA = 0;
                    outputArrayR = 1;
                    outputArrayG = 2;
                    outputArrayB = 3;

                    outputArray = bitmapByte.Bitmap;
                }
            }

            // The alpha is set once, before any row is filled, and is copied with every pixel.
            outputArrayColor[outputArrayB] = (byte) childAddress;

            if (centralY >= height)
            {
                centralY = height - 1;
            }

            // Rows run from the clamped top to the clamped bottom, both inclusive.
            for (int py = staffY; py <= centralY; py++)
            {
                int position = 0;
                for (int i = 0; i < 3; i++)
                {
                    FunctionContext f = nodeList[i];
                    FunctionContext g = nodeList[(i + 1)%3];

                    if (
                        !ShowPage(py, f.windowToken, f.childAddress, g.windowToken, g.childAddress, ref argArray[position])
                        )
                    {
                        continue;
                    }

                    // Components at the edge crossing, taken at the same fraction along the edge
                    // as its x.
                    modeArray[position] = f.nodeList + (g.nodeList - f.nodeList)*(py - f.childAddress)/
                        (g.childAddress - f.childAddress);
                    rateList[position] = f.lockCollection + (g.lockCollection - f.lockCollection)*(py - f.childAddress)/
                        (g.childAddress - f.childAddress);
                    margin[position] = f.versionAvailable + (g.versionAvailable - f.versionAvailable)*
                        (py - f.childAddress)/(g.childAddress - f.childAddress);

                    position++;
                }

                // Exactly two crossings give the row's span; any other count leaves the row
                // unfilled.
                if (position == 2)
                {
                    int lowIndex;
                    int highIndex;
                    int changepoint1;
                    int changepoint2;

                    if (argArray[0] < argArray[1])
                    {
                        lowIndex = (int) Math.Floor(argArray[0]);
                        highIndex = (int) Math.Ceiling(argArray[1]);

                        changepoint1 = 0;
                        changepoint2 = 1;
                    }
                    else
                    {
                        lowIndex = (int) Math.Floor(argArray[1]);
                        highIndex = (int) Math.Ceiling(argArray[0]);

                        changepoint1 = 1;
                        changepoint2 = 0;
                    }

                    int px1 = lowIndex;
                    int px2 = highIndex;

                    if (px1 < 0)
                    {
                        px1 = 0;
                    }
                    if (px2 > width)
                    {
                        px2 = width;
                    }

                    // Steps are taken across the unclipped span, so clipping at the left or right
                    // edge keeps the same gradient.
                    double A = (modeArray[changepoint2] - modeArray[changepoint1])/(highIndex - lowIndex);
                    double B = (rateList[changepoint2] - rateList[changepoint1])/(highIndex - lowIndex);
                    double C = (margin[changepoint2] - margin[changepoint1])/(highIndex - lowIndex);

                    // Advances the starting values past any columns clipped off the left edge.
                    double A1 = modeArray[changepoint1] + (px1 - lowIndex)*A;
                    double B1 = rateList[changepoint1] + (px1 - lowIndex)*B;
                    double C1 = margin[changepoint1] + (px1 - lowIndex)*C;

                    for (int px = px1; px < px2; px++)
                    {
                        A1 += A;
                        B1 += B;
                        C1 += C;

                        outputArrayColor[outputArrayA] = (byte) (A1*255 + 0.5);
                        outputArrayColor[outputArrayR] = (byte) (B1*255 + 0.5);
                        outputArrayColor[outputArrayG] = (byte) (C1*255 + 0.5);

                        // Flat byte offset of pixel (px, py); for example, width 50, px 3 and py 2
                        // give (2*50 + 3)*4 = 412.
                        System.Buffer.BlockCopy(outputArrayColor, 0, outputArray, (py*width + px)*4, 4);
                    }
                }
            }
        }
    }
}
