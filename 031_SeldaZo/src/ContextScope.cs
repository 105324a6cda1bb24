/*
 * Paints PDF shadings into pixel surfaces: a function-based fill driven by a Domain rectangle and
 * a Matrix, axial and radial fills that look colours up in a 256-entry table, and triangle-mesh
 * and lattice fills that Gouraud-shade one triangle at a time. Each kind has three overloads that
 * share the math and differ only in pixel storage: strip surfaces with int rows, strip surfaces
 * with byte rows, and a flat PdfRenderingSurface that is cast to an int or byte bitmap. Every fill
 * maps each device pixel back through an inverted matrix into shading space. Mesh fills read
 * vertices through MethodEventArgs and pass each triangle to RegisterQueue, which calls BatchBuild
 * for every scan row.
 */
using System;
using System.Windows.Media;
using System.Windows;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Holds static helpers only. The int-row, byte-row and flat overloads of each fill repeat the
    /// same math and differ only in how a pixel's four bytes are placed, so a change to one must be
    /// made to all three.
    /// </summary>
    internal class ContextScope
    {
        /// <summary>
        /// Number of entries in the axial and radial colour tables, with four bytes per entry. The
        /// fills clamp table indices to the literal 255 and spread the Domain with the literal
        /// 256.0, so changing this value also means changing those literals.
        /// </summary>
        internal const int userDataAvailable = 256;

        /// <summary>
        /// All members are static, so an instance carries no state.
        /// </summary>
        public ContextScope()
        {
        }

        /// <summary>
        /// Builds the device-to-shading transform for SortOutline. It reads the shading's optional
        /// six-number Matrix entry, inverts both that matrix and the passed matrix, and folds them
        /// into one matrix so that a device pixel can be carried back into the Domain's coordinate
        /// space. When there is no Matrix entry, the default-constructed PdfMatrix takes its place.
        /// </summary>
        private static PdfMatrix CloneMenu(GraphicShading userDataAvailable, PdfMatrix userDataInitialized)
        {
            //shading matrix
            PdfMatrix sourceMatrix = new PdfMatrix();
            //gets shading matrix, pattern coords to nominal page coords
            PdfCosArray sourceMatrixArray = userDataAvailable.CosShading[PdfNames.Matrix] as PdfCosArray;
            // Only the presence of the entry is checked; its six elements are taken in order as
            // the matrix coefficients.
            if (sourceMatrixArray != null)
            {
                sourceMatrix = new PdfMatrix(sourceMatrixArray.GetElementAsNumber(0), sourceMatrixArray.GetElementAsNumber(1), sourceMatrixArray.GetElementAsNumber(2), sourceMatrixArray.GetElementAsNumber(3),
                   sourceMatrixArray.GetElementAsNumber(4), sourceMatrixArray.GetElementAsNumber(5));
            }
            //create transformation from output to shading
            PdfMatrix shadingMatrix = new PdfMatrix(userDataInitialized);
            // Inverting the passed matrix turns the output-ward mapping around, which is the
            // direction the per-pixel loops need.
            shadingMatrix.Invert();
            // The shading Matrix maps pattern coordinates to page coordinates, so its inverse is
            // needed to get from the page back into the Domain.
            PdfMatrix mMatrix = new PdfMatrix(sourceMatrix);
            mMatrix.Invert();
            // Both inverses are folded into shadingMatrix so that each pixel needs only a single
            // TransformPoint call.
            shadingMatrix.Multiply(mMatrix, true);
            return shadingMatrix;
        }


        private static bool BatchBuild(int userDataAvailable, double userDataInitialized, double valuesAvailable, double colorHandle, double timerDisposed, ref double activePath)
        {
            // A horizontal edge has no single crossing and would divide by zero in the
            // interpolation below, so it is rejected first.
            if (valuesAvailable == timerDisposed)
            {
                return false;
            }
            // The range test is split by edge direction, so the two endpoints may come in either
            // order.
            if (valuesAvailable < timerDisposed)
            {
                if (userDataAvailable < valuesAvailable || userDataAvailable > timerDisposed)
                {
                    return false;
                }
            }
            else if (userDataAvailable < timerDisposed || userDataAvailable > valuesAvailable)
            {
                return false;
            }
            // Interpolates x linearly along the edge. The int scan line joins a double expression,
            // so the fraction is not truncated.
            activePath = userDataInitialized + (colorHandle - userDataInitialized) * (userDataAvailable - valuesAvailable) / (timerDisposed - valuesAvailable);
            return true;
        }


        /// <summary>
        /// Fills a function-based shading on a strip surface of int rows. For every pixel it maps
        /// (x, y) through CloneMenu's transform, skips points outside the Domain rectangle, asks
        /// the shading for a colour at the two mapped coordinates, converts that colour to RGB and
        /// stores one packed int. colorHandle supplies the alpha, and timerDisposed is passed
        /// unchanged to ConvertToRgb. Pixels outside the Domain keep whatever they held before.
        /// </summary>
        internal static void SortOutline(GraphicShading userDataAvailable, PdfStripRenderingSurface<int> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfMatrix shadingMatrix = CloneMenu(userDataAvailable, valuesAvailable);
            if (shadingMatrix == null)
            {
                return;
            }
            
            //gets shape gradient
            PdfCosArray background = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain is read as [xmin xmax ymin ymax]. Without four numbers there is no rectangle
            // to test against, so nothing is painted.
            if (background == null || background.Length < 4)
            {
                return;
            }
            double x1 = background.GetElementAsNumber(0);
            double x2 = background.GetElementAsNumber(1);
            double y1 = background.GetElementAsNumber(2);
            double y2 = background.GetElementAsNumber(3);
            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;
            // originInformation is the two-number input for CalculateColor, reused for every pixel
            // instead of allocating a new array per pixel.
            double[] originInformation = new double[2];
            double[] userInfo;
            // ConvertToRgb writes the three colour bytes into handle from index 0. Index 3 carries
            // the low byte of colorHandle as alpha, set once for the whole fill.
            byte[] handle = new byte[4];
            handle[3] = (byte)colorHandle;
            // Bitmap is indexed as [row][column], with one int per pixel.
            int[][] readWrite = userDataInitialized.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double c1 = x;
                    double d1 = y;
                    // Integer pixel coordinates are mapped, not pixel centres.
                    shadingMatrix.TransformPoint(ref c1, ref d1);

                    //is in bounds
                    if (c1 < x1 || c1 > x2 || d1 < y1 || d1 > y2)
                    {
                        // Points outside the Domain are left as they were. The bounds are
                        // inclusive, so a point lying exactly on xmax or ymax is still coloured.
                        continue;
                    }
                    
                    //calculate color
                    originInformation[0] = c1;
                    originInformation[1] = d1;
                    // CalculateColor returns the shading's colour components at the mapped point,
                    // in the shading's own colour space.
                    userInfo = userDataAvailable.CalculateColor(originInformation);
                    userDataAvailable.ColorSpace.ConvertToRgb(userInfo, 0, handle, 0, timerDisposed);

                    // Packs alpha and then the three converted bytes from high to low. With alpha
                    // 255 and bytes 10, 20, 30 the pixel is 0xFF0A141E.
                    readWrite[y][x] = (colorHandle << 24) + (handle[0] << 16) + (handle[1] << 8) + handle[2];
                }
            }
        }


        /// <summary>
        /// Runs the same function-based fill as the int-row overload, but each row is a byte array
        /// holding four bytes per pixel.
        /// </summary>
        internal static void SortOutline(GraphicShading userDataAvailable, PdfStripRenderingSurface<byte> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfMatrix shadingMatrix = CloneMenu(userDataAvailable, valuesAvailable);
            if (shadingMatrix == null)
            {
                return;
            }

            //gets shape gradient
            PdfCosArray background = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;
            if (background == null || background.Length < 4)
            {
                return;
            }
            double x1 = background.GetElementAsNumber(0);
            double x2 = background.GetElementAsNumber(1);
            double y1 = background.GetElementAsNumber(2);
            double y2 = background.GetElementAsNumber(3);
            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;
            double[] originInformation = new double[2];
            double[] userInfo;
            byte[] handle = new byte[4];
            handle[3] = (byte)colorHandle;
            // Each row is a byte array in which column x starts at byte x * 4.
            byte[][] readWrite = userDataInitialized.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double c1 = x;
                    double d1 = y;
                    shadingMatrix.TransformPoint(ref c1, ref d1);

                    //is in bounds
                    if (c1 < x1 || c1 > x2 || d1 < y1 || d1 > y2)
                    {
                        continue;
                    }

                    //calculate color
                    originInformation[0] = c1;
                    originInformation[1] = d1;
                    userInfo = userDataAvailable.CalculateColor(originInformation);
                    userDataAvailable.ColorSpace.ConvertToRgb(userInfo, 0, handle, 0, timerDisposed);
                    // Copies handle as it is, so a pixel's bytes are the three converted bytes in
                    // ConvertToRgb order followed by alpha. In the int-row overload the same three
                    // bytes are packed from high to low instead.
                    System.Buffer.BlockCopy(handle, 0, readWrite[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Fills an axial shading on a strip surface of int rows. It first samples the shading at
        /// 256 evenly spaced parameters across the Domain into a table of four-byte pixels. It then
        /// projects each inverse-mapped pixel onto the axis from (c0x, c0y) to (c1x, c1y) and
        /// copies the matching table entry. Points before the start or past the end get the first
        /// or last entry only when the matching Extend flag is set; otherwise they are skipped.
        /// </summary>
        internal static void FindView(GraphicShading userDataAvailable, PdfStripRenderingSurface<int> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfCosArray coords = userDataAvailable.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords holds the axis start and end points; with fewer than four numbers nothing is
            // drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double c0x = coords.GetElementAsNumber(0);
            double c0y = coords.GetElementAsNumber(1);
            double c1x = coords.GetElementAsNumber(2);
            double c1y = coords.GetElementAsNumber(3);
            //axial
            double t0 = 0.0;
            // Domain defaults to [0 1], and only a Domain with at least two numbers replaces that
            // default.
            double t1 = 1.0;
            PdfCosArray t = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;
            if (t != null)
            {
                if (t.Length > 1)
                {
                    t0 = t.GetElementAsNumber(0);
                    t1 = t.GetElementAsNumber(1);
                }
            }

            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;

            double dx = c1x - c0x;
            double dy = c1y - c0y;
            // nn is the squared axis length. Dividing the projection by it gives the axis
            // parameter, which is 0 at the start point and 1 at the end.
            double nn = dx * dx + dy * dy;

            // Only the inverse of the passed matrix is applied. Unlike SortOutline, this fill
            // reads no Matrix entry from the shading.
            PdfMatrix shadingMatrix = new PdfMatrix(valuesAvailable);
            shadingMatrix.Invert();

            int[][] readWrite = userDataInitialized.Bitmap;
            // Table bytes are laid out so that, copied raw into an int on a little-endian machine,
            // the first converted byte lands in bits 16 to 23 and alpha in bits 24 to 31. This is
            // the same packing SortOutline uses for int rows.
            int alphaIndex = 3;
            int bIndex = 2;
            int gIndex = 1;
            int rIndex = 0;

            double[] srcDeviceRGB = new double[1];
            double[] colors;
            // The table holds 256 pixels of four bytes each and is filled once per call, so the
            // per-pixel loop does no colour conversion.
            byte[] dstTables = new byte[ContextScope.userDataAvailable * 4];
            byte[] dstDeviceRGB = new byte[3];

            for (int num = 0; num < ContextScope.userDataAvailable; num++)
            {
                // Entry num gets the parameter t0 + (t1 - t0) * num / 256. With Domain [0 1],
                // entry 128 gets 0.5 and entry 255 gets 255/256.
                srcDeviceRGB[0] = ((t1 - t0) * num / 256.0 + t0);
                // The single-element input array is reused for every entry.
                colors = userDataAvailable.CalculateColor(srcDeviceRGB);
                //convert to rgb
                userDataAvailable.ColorSpace.ConvertToRgb(colors, 0, dstDeviceRGB, 0, timerDisposed);

                // Every entry gets the same alpha, the low byte of colorHandle.
                dstTables[4 * num + alphaIndex] = (byte)colorHandle;
                dstTables[4 * num + bIndex] = dstDeviceRGB[0];
                dstTables[4 * num + gIndex] = dstDeviceRGB[1];
                dstTables[4 * num + rIndex] = dstDeviceRGB[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xA = x;
                    double yA = y;
                    shadingMatrix.TransformPoint(ref xA, ref yA);

                    // Projects the point onto the axis and scales the result to a table index, and
                    // the cast truncates toward zero. Example: with axis (0,0)-(100,0), point
                    // (50,7) gives 50 * 100 / 10000 * 255 = 127.5, which becomes index 127, while
                    // point (120,0) gives 306, past the end of the table.
                    int o = (int)(((xA - c0x) * dx + (yA - c0y) * dy) / nn * 255);

                    //Find right value in table
                    if (o < 0)
                    {
                        // A point before the start is painted with entry 0 only if the first
                        // Extend flag is set; otherwise it is left untouched.
                        if (!userDataAvailable.Extend[0])
                        {
                            continue;
                        }
                        o = 0;
                    }
                    else if (o >= ContextScope.userDataAvailable)
                    {
                        // A point past the end is clamped to entry 255 when the second Extend flag
                        // is set; otherwise it is left untouched.
                        if (!userDataAvailable.Extend[1])
                        {
                            continue;
                        }
                        o = 255;
                    }
                    // Buffer.BlockCopy counts in bytes, so byte offset x * 4 is exactly int
                    // element x of the row.
                    System.Buffer.BlockCopy(dstTables, o * 4, readWrite[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Axial fill for strip surfaces with byte rows. The math and the table match the int-row
        /// overload; only the order of bytes inside each table entry differs.
        /// </summary>
        internal static void FindView(GraphicShading userDataAvailable, PdfStripRenderingSurface<byte> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfCosArray coords = userDataAvailable.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double c0x = coords.GetElementAsNumber(0);
            double c0y = coords.GetElementAsNumber(1);
            double c1x = coords.GetElementAsNumber(2);
            double c1y = coords.GetElementAsNumber(3);
            //axial
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray t = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;
            if (t != null)
            {
                if (t.Length > 1)
                {
                    t0 = t.GetElementAsNumber(0);
                    t1 = t.GetElementAsNumber(1);
                }
            }

            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;

            double dx = c1x - c0x;
            double dy = c1y - c0y;
            double nn = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(valuesAvailable);
            shadingMatrix.Invert();

            // Here the converted bytes keep their ConvertToRgb order at offsets 0 to 2, with alpha
            // at 3, which matches what SortOutline writes into byte rows.
            int bIndex = 0;
            int gIndex = 1;
            int rIndex = 2;
            int alphaIndex = 3;

            byte[][] readWrite = userDataInitialized.Bitmap;
            double[] srcDeviceRGB = new double[1];
            double[] colors;
            byte[] dstTables = new byte[ContextScope.userDataAvailable * 4];
            byte[] dstDeviceRGB = new byte[3];

            for (int num = 0; num < ContextScope.userDataAvailable; num++)
            {
                srcDeviceRGB[0] = ((t1 - t0) * num / 256.0 + t0);
                colors = userDataAvailable.CalculateColor(srcDeviceRGB);
                //convert to rgb
                userDataAvailable.ColorSpace.ConvertToRgb(colors, 0, dstDeviceRGB, 0, timerDisposed);

                dstTables[4 * num + alphaIndex] = (byte)colorHandle;
                dstTables[4 * num + bIndex] = dstDeviceRGB[0];
                dstTables[4 * num + gIndex] = dstDeviceRGB[1];
                dstTables[4 * num + rIndex] = dstDeviceRGB[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xA = x;
                    double yA = y;
                    shadingMatrix.TransformPoint(ref xA, ref yA);

                    int o = (int)(((xA - c0x) * dx + (yA - c0y) * dy) / nn * 255);

                    //Find right value in table
                    if (o < 0)
                    {
                        if (!userDataAvailable.Extend[0])
                        {
                            continue;
                        }
                        o = 0;
                    }
                    else if (o >= ContextScope.userDataAvailable)
                    {
                        if (!userDataAvailable.Extend[1])
                        {
                            continue;
                        }
                        o = 255;
                    }
                    // Copies the four bytes of table entry o into row y at byte offset x * 4.
                    System.Buffer.BlockCopy(dstTables, o * 4, readWrite[y], x * 4, 4);
                }
            }
        }


       
        
        /// <summary>
        /// Fills a radial shading on a strip surface of int rows. The shading blends between a
        /// start circle (c0x, c0y, c0r) and an end circle (c1x, c1y, c1r). For each device pixel
        /// the fill solves a quadratic for the parameter r at which the interpolated circle passes
        /// through the point, picks one root, and uses r to index a 256-entry colour table. Pixels
        /// with no real root, with a negative interpolated radius, or with r outside 0 to 1 when
        /// the matching Extend flag is off are left untouched.
        /// </summary>
        internal static void EnableNetwork(GraphicShading userDataAvailable, PdfStripRenderingSurface<int> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfCosArray coords = userDataAvailable.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply six numbers: the start centre and radius, then the end centre and
            // radius.
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            //radial
            double c0x = coords.GetElementAsNumber(0);
            double c0y = coords.GetElementAsNumber(1);
            double c0r = coords.GetElementAsNumber(2);
            double c1x = coords.GetElementAsNumber(3);
            double c1y = coords.GetElementAsNumber(4);
            double c1r = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray t = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;

            if (t != null)
            {
                if (t.Length > 1)
                {
                    t0 = t.GetElementAsNumber(0);
                    t1 = t.GetElementAsNumber(1);
                }
            }

            //relative coords, c(x0',y0'), c(x1',y1')
            double nn = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (c0r - c1r) * (c0r - c1r);

            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(valuesAvailable);
            shadingMatrix.Invert();

            bool baC = false;
            
            // baC is set when the end circle is smaller and lies wholly inside the start circle,
            // judged with the centre distance truncated to an int. In that case the root selection
            // below prefers the smaller root. Example: centres 3 apart with radii 10 and 2 give 3
            // < 8, so baC is true.
            if (c0r > c1r)
            {
                if ((int)System.Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y)) < c0r - c1r)
                {
                    baC = true;
                }
            }

            // In each table entry the first converted byte goes to index 2 and the third to index
            // 0. An int read on a little-endian machine therefore holds alpha, first, second,
            // third from high to low.
            int i = 2;
            int g = 1;
            int b = 0;
            int a = 3;

            int[][] view = userDataInitialized.Bitmap;
            double[] srcDeviceRGB = new double[1];
            double[] colors;
            byte[] dstTables = new byte[ContextScope.userDataAvailable * 4];
            byte[] dstDeviceRGB = new byte[3];
            // The table is built exactly as in the axial fill, with one CalculateColor and one
            // ConvertToRgb call per entry.
            for (int num = 0; num < ContextScope.userDataAvailable; num++)
            {
                srcDeviceRGB[0] = ((t1 - t0) * num / 256.0 + t0);
                colors = userDataAvailable.CalculateColor(srcDeviceRGB);
                //convert to rgb
                userDataAvailable.ColorSpace.ConvertToRgb(colors, 0, dstDeviceRGB, 0, timerDisposed);

                dstTables[4 * num + a] = (byte)colorHandle;
                dstTables[4 * num + i] = dstDeviceRGB[0];
                dstTables[4 * num + g] = dstDeviceRGB[1];
                dstTables[4 * num + b] = dstDeviceRGB[2];
            }

            // Centre and radius deltas from the start circle to the end circle, fixed for the
            // whole fill.
            double c0dx = c1x - c0x;
            double c0dy = c1y - c0y;
            double c0dr = c1r - c0r;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xA = x;
                    double yA = y;
                    shadingMatrix.TransformPoint(ref xA, ref yA);

                    double px = xA - c0x;
                    double py = yA - c0y;
                    // Let p be the point relative to the start centre, d the centre offset and dr
                    // the radius change. The circle at r passes through p when |p - r d| = c0r + r
                    // dr. Squaring gives nn r^2 + nn1 r + nn0 = 0, with nn = |d|^2 - dr^2
                    // (computed once above), nn1 = -2 (p.d + c0r dr) and nn0 = |p|^2 - c0r^2.
                    double nn1 = -2 * (px * c0dx + py * c0dy + c0r * c0dr);
                    double nn0 = px * px + py * py - c0r * c0r;

                    double r;
                    
                    //solve t
                    if (nn == 0.0)
                    {
                        // When nn is 0 the quadratic term vanishes, for example when the centre
                        // distance equals the radius difference, and r comes from the linear
                        // equation nn1 r + nn0 = 0.
                        r = (-nn0) / nn1;
                    }
                    else
                    {
                        // This is the discriminant. A negative value means no circle of the family
                        // passes through this point, so the pixel is left untouched.
                        double r0 = nn1 * nn1 - 4 * nn * nn0;
                        if (r0 < 0)
                        {
                            continue;
                        }
                        double r1 = System.Math.Sqrt(r0);
                        double r2, r3;
                        
                        // The two branches order the roots so that r2 is never larger than r3
                        // whatever the sign of nn, because dividing by a negative 2 * nn reverses
                        // their order.
                        if (nn > 0)
                        {
                            r2 = (-nn1 - r1) / (2 * nn);
                            r3 = (-nn1 + r1) / (2 * nn);
                        }
                        else
                        {
                            r3 = (-nn1 - r1) / (2 * nn);
                            r2 = (-nn1 + r1) / (2 * nn);
                        }
                        
                        // For nested circles the smaller root is kept, unless it lies before the
                        // start and the first Extend flag is off; then the larger root is used.
                        if (baC)
                        {
                            if (r2 < 0 && !userDataAvailable.Extend[0])
                            {
                                r = r3;
                            }
                            else
                            {
                                r = r2;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root wins. It falls back to the smaller root
                            // only when the larger one lies past the end and the second Extend
                            // flag is off.
                            if (r3 > 1 && !userDataAvailable.Extend[1])
                            {
                                r = r2;
                            }
                            else
                            {
                                r = r3;
                            }
                        }
                        // In the quadratic branch, a root whose interpolated radius c0r + r (c1r -
                        // c0r) is negative describes no circle, so the pixel is skipped.
                        if (c0r + r * (c1r - c0r) < 0)
                        {
                            continue;
                        }
                    }
                    //Find right value in table
                    int k = (int)(r * 255);
                    // Example: concentric circles at the origin with radii 0 and 100 give nn =
                    // -10000. A point 50 away then gives roots -0.5 and 0.5, baC is false, r
                    // becomes 0.5, and k = (int)(0.5 * 255) = 127.
                    if (k < 0)
                    {
                        if (!userDataAvailable.Extend[0])
                        {
                            continue;
                        }
                        k = 0;
                    }
                    // A k of 256 or more means r reached 256/255 or beyond. Without the second
                    // Extend flag the pixel is skipped; otherwise entry 255 is used.
                    if (k >= ContextScope.userDataAvailable)
                    {
                        if (!userDataAvailable.Extend[1])
                        {
                            continue;
                        }
                        k = 255;
                    }
                    // Writes the chosen four-byte table entry into int element x of row y.
                    System.Buffer.BlockCopy(dstTables, k * 4, view[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Radial fill for byte-row strip surfaces. The geometry and root choice match the int-row
        /// overload; only the order of bytes inside each table entry differs.
        /// </summary>
        internal static void EnableNetwork(GraphicShading userDataAvailable, PdfStripRenderingSurface<byte> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfCosArray coords = userDataAvailable.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            //radial
            double c0x = coords.GetElementAsNumber(0);
            double c0y = coords.GetElementAsNumber(1);
            double c0r = coords.GetElementAsNumber(2);
            double c1x = coords.GetElementAsNumber(3);
            double c1y = coords.GetElementAsNumber(4);
            double c1r = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray t = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;

            if (t != null)
            {
                if (t.Length > 1)
                {
                    t0 = t.GetElementAsNumber(0);
                    t1 = t.GetElementAsNumber(1);
                }
            }

            //relative coords, c(x0',y0'), c(x1',y1')
            double nn = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (c0r - c1r) * (c0r - c1r);

            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(valuesAvailable);
            shadingMatrix.Invert();

            bool baC = false;

            if (c0r > c1r)
            {
                if ((int)System.Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y)) < c0r - c1r)
                {
                    baC = true;
                }
            }

            // The converted bytes stay in order at offsets 0 to 2 with alpha at 3, as in the other
            // byte-row fills.
            int b = 0;
            int g = 1;
            int i = 2;
            int a = 3;

            byte[][] view = userDataInitialized.Bitmap;
            double[] srcDeviceRGB = new double[1];
            double[] colors;
            byte[] dstTables = new byte[ContextScope.userDataAvailable * 4];
            byte[] dstDeviceRGB = new byte[3];
            for (int num = 0; num < ContextScope.userDataAvailable; num++)
            {
                srcDeviceRGB[0] = ((t1 - t0) * num / 256.0 + t0);
                colors = userDataAvailable.CalculateColor(srcDeviceRGB);
                //convert to rgb
                userDataAvailable.ColorSpace.ConvertToRgb(colors, 0, dstDeviceRGB, 0, timerDisposed);

                dstTables[4 * num + a] = (byte)colorHandle;
                dstTables[4 * num + b] = dstDeviceRGB[0];
                dstTables[4 * num + g] = dstDeviceRGB[1];
                dstTables[4 * num + i] = dstDeviceRGB[2];
            }

            double c0dx = c1x - c0x;
            double c0dy = c1y - c0y;
            double c0dr = c1r - c0r;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xA = x;
                    double yA = y;
                    shadingMatrix.TransformPoint(ref xA, ref yA);

                    double px = xA - c0x;
                    double py = yA - c0y;
                    // These coefficients depend on the pixel and are recomputed for each one; only
                    // nn is shared across the whole fill.
                    double nn1 = -2 * (px * c0dx + py * c0dy + c0r * c0dr);
                    double nn0 = px * px + py * py - c0r * c0r;

                    double r;

                    //solve t
                    if (nn == 0.0)
                    {
                        r = (-nn0) / nn1;
                    }
                    else
                    {
                        double r0 = nn1 * nn1 - 4 * nn * nn0;
                        if (r0 < 0)
                        {
                            continue;
                        }
                        double r1 = System.Math.Sqrt(r0);
                        double r2, r3;

                        if (nn > 0)
                        {
                            r2 = (-nn1 - r1) / (2 * nn);
                            r3 = (-nn1 + r1) / (2 * nn);
                        }
                        else
                        {
                            r3 = (-nn1 - r1) / (2 * nn);
                            r2 = (-nn1 + r1) / (2 * nn);
                        }

                        // Root selection must stay identical in all three radial overloads so that
                        // every surface type renders the same image.
                        if (baC)
                        {
                            if (r2 < 0 && !userDataAvailable.Extend[0])
                            {
                                r = r3;
                            }
                            else
                            {
                                r = r2;
                            }
                        }
                        else
                        {
                            if (r3 > 1 && !userDataAvailable.Extend[1])
                            {
                                r = r2;
                            }
                            else
                            {
                                r = r3;
                            }
                        }
                        if (c0r + r * (c1r - c0r) < 0)
                        {
                            continue;
                        }
                    }
                    //Find right value in table
                    int k = (int)(r * 255);
                    if (k < 0)
                    {
                        if (!userDataAvailable.Extend[0])
                        {
                            continue;
                        }
                        k = 0;
                    }
                    if (k >= ContextScope.userDataAvailable)
                    {
                        if (!userDataAvailable.Extend[1])
                        {
                            continue;
                        }
                        k = 255;
                    }
                    // Row y is a byte array, so byte offset x * 4 addresses pixel x directly.
                    System.Buffer.BlockCopy(dstTables, k * 4, view[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a free-form triangle mesh shading on an int-row strip surface. Once PrintPage
        /// accepts the shading, vertices are read one at a time through SortAction. The flag each
        /// read returns decides how the new vertex forms a triangle with the previous ones, and
        /// every triangle held in fs is painted by RegisterQueue. Reading stops when SortEditor
        /// becomes true.
        /// </summary>
        internal static void TestAssembly(GraphicShading userDataAvailable, PdfStripRenderingSurface<int> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            MethodEventArgs methodedArgs = new MethodEventArgs();
            // A false result from PrintPage means nothing is drawn.
            if (!methodedArgs.PrintPage(userDataAvailable))
            {
                return;
            }
            // fs always holds the current triangle's three vertices. It starts with three fresh
            // vertices, so the shifting below never meets null.
            FileStream[] fs = new FileStream[3] { new FileStream(), new FileStream(), new FileStream() };
            while (!methodedArgs.SortEditor)
            {
                FileStream newfs = new FileStream();
                // SortAction fills newfs and returns its flag; valuesAvailable and timerDisposed
                // are passed through unchanged.
                int flag = methodedArgs.SortAction(newfs, valuesAvailable, timerDisposed);

                // Flag 0 starts a new triangle: the new vertex becomes the first corner, and two
                // more vertices are read straight into fs[1] and fs[2]. The flags of those two
                // reads are not used.
                if (flag == 0)
                {
                    fs[0] = newfs;
                    for (int ii = 1; ii < 3; ++ii)
                    {
                        methodedArgs.SortAction(fs[ii], valuesAvailable, timerDisposed);
                    }
                }
                else
                {
                    // Flag 1 builds the next triangle from the last two corners plus the new
                    // vertex. Any other flag keeps the first corner and moves the third into the
                    // second slot, forming a fan. Example: corners A, B, C and new vertex D give
                    // B, C, D for flag 1 and A, C, D otherwise.
                    if (flag == 1)
                    {
                        fs[0] = fs[1];
                    }
                    fs[1] = fs[2];
                    fs[2] = newfs;
                }

                // The triangle is painted straight after each read, so every pass of the loop
                // draws exactly one triangle.
                RegisterQueue(userDataInitialized, colorHandle, fs);
            }
        }


        /// <summary>
        /// Runs the same mesh walk as the int-row overload, painting into byte rows through the
        /// byte-row RegisterQueue.
        /// </summary>
        internal static void TestAssembly(GraphicShading userDataAvailable, PdfStripRenderingSurface<byte> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            MethodEventArgs methodedArgs = new MethodEventArgs();
            if (!methodedArgs.PrintPage(userDataAvailable))
            {
                return;
            }
            FileStream[] fs = new FileStream[3] { new FileStream(), new FileStream(), new FileStream() };
            // The loop's only exit is SortEditor becoming true.
            while (!methodedArgs.SortEditor)
            {
                FileStream newfs = new FileStream();
                int flag = methodedArgs.SortAction(newfs, valuesAvailable, timerDisposed);

                if (flag == 0)
                {
                    fs[0] = newfs;
                    for (int ii = 1; ii < 3; ++ii)
                    {
                        // process is not read; each call fills fs[ii] in place.
                        int process = methodedArgs.SortAction(fs[ii], valuesAvailable, timerDisposed);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        fs[0] = fs[1];
                    }
                    fs[1] = fs[2];
                    fs[2] = newfs;
                }

                RegisterQueue(userDataInitialized, colorHandle, fs);
            }
        }


        /// <summary>
        /// Fills a lattice-form mesh shading on an int-row strip surface. VerticesPerRow gives the
        /// lattice width, and fs holds two rows of that many vertices, used in turn as the previous
        /// row and the current row. After the first row is read, each further row that
        /// ReplaceBuilder reads is joined to the previous one with two triangles per cell. The loop
        /// ends when ReplaceBuilder fails to supply a row.
        /// </summary>
        internal static void LoadDomain(GraphicShading userDataAvailable, PdfStripRenderingSurface<int> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            // The count is read as a number, defaults to 0, and is truncated to an int. Fewer than
            // two vertices per row can form no cell, so nothing is drawn.
            int row = (int)userDataAvailable.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (row < 2)
            {
                return;
            }
            MethodEventArgs methodedArgs = new MethodEventArgs();
            if (!methodedArgs.PrintPage(userDataAvailable))
            {
                return;
            }
            // Two rows sit side by side: indices 0 to row-1 and row to 2*row-1.
            FileStream[] fs = new FileStream[2 * row];
            for (int jj = 0; jj < fs.Length; ++jj)
            {
                fs[jj] = new FileStream();
            }
            // Reads the first row into the lower half; a failure here means there is no lattice to
            // draw.
            if (!methodedArgs.ReplaceBuilder(fs, 0, row, valuesAvailable, timerDisposed))
            {
                return;
            }
            int flag = 0;
            while (true)
            {
                // from is the half holding the previous row and to is the half that receives the
                // next row. They swap on every pass, so rows are never copied. Example with row =
                // 3: the first pass reads into 3 to 5 and joins it to 0 to 2; the next pass reads
                // into 0 to 2 and joins it to 3 to 5.
                int from = flag * row;
                int to = (1 - flag) * row;
                if (!methodedArgs.ReplaceBuilder(fs, to, row, valuesAvailable, timerDisposed))
                {
                    return;
                }

                // One three-slot array is reused for every triangle; RegisterQueue only reads it
                // during the call.
                FileStream[] temp = new FileStream[3];
                for (int ii = 1; ii < row; ++ii)
                {
                    // For the cell between columns ii-1 and ii, the first triangle joins
                    // previous-row ii, current-row ii-1 and previous-row ii-1. Replacing the third
                    // corner with current-row ii gives the second triangle. Example with row = 3
                    // on the first pass: the triangles are (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                    temp[0] = fs[from + ii];
                    temp[1] = fs[to + ii - 1];
                    temp[2] = fs[from + ii - 1];
                    RegisterQueue(userDataInitialized, colorHandle, temp);
                    temp[2] = fs[to + ii];
                    RegisterQueue(userDataInitialized, colorHandle, temp);
                }
                // Flips the halves so that the row just read becomes the previous row on the next
                // pass.
                flag = 1 - flag;
            }
        }


        /// <summary>
        /// Runs the same lattice walk as the int-row overload, drawing each triangle through the
        /// byte-row RegisterQueue.
        /// </summary>
        internal static void LoadDomain(GraphicShading userDataAvailable, PdfStripRenderingSurface<byte> userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            int row = (int)userDataAvailable.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (row < 2)
            {
                return;
            }
            MethodEventArgs methodedArgs = new MethodEventArgs();
            if (!methodedArgs.PrintPage(userDataAvailable))
            {
                return;
            }
            FileStream[] fs = new FileStream[2 * row];
            for (int jj = 0; jj < fs.Length; ++jj)
            {
                fs[jj] = new FileStream();
            }
            if (!methodedArgs.ReplaceBuilder(fs, 0, row, valuesAvailable, timerDisposed))
            {
                return;
            }
            int flag = 0;
            while (true)
            {
                int from = flag * row;
                int to = (1 - flag) * row;
                // A failed read ends the fill, and any triangles already painted stay on the
                // surface.
                if (!methodedArgs.ReplaceBuilder(fs, to, row, valuesAvailable, timerDisposed))
                {
                    return;
                }

                FileStream[] temp = new FileStream[3];
                for (int ii = 1; ii < row; ++ii)
                {
                    temp[0] = fs[from + ii];
                    temp[1] = fs[to + ii - 1];
                    temp[2] = fs[from + ii - 1];
                    RegisterQueue(userDataInitialized, colorHandle, temp);
                    temp[2] = fs[to + ii];
                    RegisterQueue(userDataInitialized, colorHandle, temp);
                }
                flag = 1 - flag;
            }
        }


        /// <summary>
        /// Gouraud-fills one triangle into an int-row strip surface. Each vertex in valuesAvailable
        /// uses its userDataAvailable and userDataInitialized fields as x and y, and its
        /// valuesAvailable, colorHandle and timerDisposed fields as three colour components, which
        /// are scaled by 255 into bytes. For every scan row the triangle touches, the method finds
        /// the edge crossings with BatchBuild and interpolates the colour along each crossing edge.
        /// It then steps the colour linearly across the span, writing one four-byte pixel per
        /// column. userDataInitialized supplies the alpha byte.
        /// </summary>
        private static void RegisterQueue(PdfStripRenderingSurface<int> userDataAvailable, int userDataInitialized, FileStream[] valuesAvailable)
        {
            //get smallest & largest line
            double d1, d2;
            // d1 and d2 become the smallest and largest vertex y. Equal values mean a flat
            // triangle, so nothing is drawn.
            d1 = d2 = valuesAvailable[0].userDataInitialized;
            for (int i = 1; i < 3; ++i)
            {
                if (d1 > valuesAvailable[i].userDataInitialized)
                {
                    d1 = valuesAvailable[i].userDataInitialized;
                }
                if (d2 < valuesAvailable[i].userDataInitialized)
                {
                    d2 = valuesAvailable[i].userDataInitialized;
                }
            }
            if (d1 == d2)
            {
                return;
            }
            int topClip, bottomClip, width, up;
            //get bounding rect
            topClip = (int)System.Math.Floor(d1);
            // Rows run from floor(min y) to ceil(max y). The top is clamped to 0 here and the
            // bottom to the last row below, so a triangle lying wholly off the surface gives an
            // empty loop.
            bottomClip = (int)System.Math.Ceiling(d2);
            if (topClip < 0)
            {
                topClip = 0;
            }
            width = userDataAvailable.Width;
            up = userDataAvailable.Height;

            // temp is the pixel being written. Only its three colour bytes change from column to
            // column; the alpha byte is set once.
            byte[] temp = new byte[4];
            // These arrays have one slot per edge crossing: leftClip holds the crossing x and the
            // other three hold the interpolated colour components. There are three slots because
            // up to three edges may report a crossing.
            double[] leftClip = new double[3], rightClip, activePath, userGroup;
            leftClip = new double[3];
            rightClip = new double[3];
            activePath = new double[3];
            userGroup = new double[3];
            int vCol, uCol, bCol, aCol;
            // The first colour component goes to byte 2 and the third to byte 0, so a
            // little-endian int holds alpha, first, second, third from high to low. This matches
            // the other int-row fills.
            vCol = 2;
            uCol = 1;
            bCol = 0;
            aCol = 3;
            int[][] matrix = userDataAvailable.Bitmap;
            temp[aCol] = (byte)userDataInitialized;
            //scan vertical line
            if (bottomClip >= up)
            {
                bottomClip = up - 1;
            }
            // key is the scan row, and every row between the clipped bounds is tested against all
            // three edges.
            for (int key = topClip; key <= bottomClip; ++key)
            {
                int tag = 0;
                for (int i = 0; i < 3; ++i)
                {
                    FileStream proCenter0 = valuesAvailable[i];
                    FileStream proCenter1 = valuesAvailable[(i + 1) % 3];
                    // Edges run from vertex i to vertex (i + 1) mod 3, so all three sides are
                    // tried, and each crossing fills the next free slot.
                    if (BatchBuild(key, proCenter0.userDataAvailable, proCenter0.userDataInitialized, proCenter1.userDataAvailable, proCenter1.userDataInitialized, ref leftClip[tag]))
                    {
                        // The colour components use the same fraction along the edge as the x
                        // crossing. A horizontal edge never reaches this point because BatchBuild
                        // rejects it.
                        rightClip[tag] = proCenter0.valuesAvailable + (proCenter1.valuesAvailable - proCenter0.valuesAvailable) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        activePath[tag] = proCenter0.colorHandle + (proCenter1.colorHandle - proCenter0.colorHandle) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        userGroup[tag] = proCenter0.timerDisposed + (proCenter1.timerDisposed - proCenter0.timerDisposed) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        ++tag;
                    }
                }
                // Only rows with exactly two crossings are filled, with one span between them.
                if (tag == 2)
                {
                    int ax, bx;
                    int pos, pos1;
                    // Orders the two crossings from left to right. ax and bx widen the span
                    // outward to whole pixels, and pos and pos1 record which slot is the left one.
                    if (leftClip[0] < leftClip[1])
                    {
                        ax = (int)System.Math.Floor(leftClip[0]);
                        bx = (int)System.Math.Ceiling(leftClip[1]);
                        pos = 0;
                        pos1 = 1;
                    }
                    else
                    {
                        ax = (int)System.Math.Floor(leftClip[1]);
                        bx = (int)System.Math.Ceiling(leftClip[0]);
                        pos = 1;
                        pos1 = 0;
                    }
                    int al, ar;
                    al = ax;
                    ar = bx;
                    // al and ar are the span clamped to the surface width. ax and bx stay
                    // unclamped, so the colour steps match the full span.
                    if (al < 0)
                    {
                        al = 0;
                    }
                    if (ar > width)
                    {
                        ar = width;
                    }
                    double dx, dy, dz;
                    // These are the per-column colour steps over the unclamped span width.
                    // Example: crossings at 2.3 and 7.6 give ax 2 and bx 8, so a component going
                    // from 0 to 0.6 steps by 0.1 per column.
                    dx = (rightClip[pos1] - rightClip[pos]) / (bx - ax);
                    dy = (activePath[pos1] - activePath[pos]) / (bx - ax);
                    dz = (userGroup[pos1] - userGroup[pos]) / (bx - ax);
                    //from left edge to right edge scan
                    double val, test0, test1;
                    // The start values are advanced by the number of columns cut off on the left,
                    // so clipping does not shift the gradient.
                    val = rightClip[pos] + (al - ax) * dx;
                    test0 = activePath[pos] + (al - ax) * dy;
                    test1 = userGroup[pos] + (al - ax) * dz;
                    // The loop variable row is the pixel column, and the values step before each
                    // write.
                    for (int row = al; row < ar; ++row)
                    {
                        val += dx;
                        test0 += dy;
                        test1 += dz;
                        // Components are scaled to bytes and rounded half up: 0.5 gives 0.5 * 255
                        // + 0.5 = 128 after truncation.
                        temp[vCol] = (byte)(val * 255 + 0.5);
                        temp[uCol] = (byte)(test0 * 255 + 0.5);
                        temp[bCol] = (byte)(test1 * 255 + 0.5);

                        // Four bytes at byte offset row * 4 make up int element row of scan row
                        // key.
                        System.Buffer.BlockCopy(temp, 0, matrix[key], row * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Fills a triangle the same way as the int-row version, but writes into byte rows with the
        /// colour components in their given order at bytes 0 to 2.
        /// </summary>
        private static void RegisterQueue(PdfStripRenderingSurface<byte> userDataAvailable, int userDataInitialized, FileStream[] valuesAvailable)
        {
            //get smallest & largest line
            double d1, d2;
            d1 = d2 = valuesAvailable[0].userDataInitialized;
            for (int i = 1; i < 3; ++i)
            {
                if (d1 > valuesAvailable[i].userDataInitialized)
                {
                    d1 = valuesAvailable[i].userDataInitialized;
                }
                if (d2 < valuesAvailable[i].userDataInitialized)
                {
                    d2 = valuesAvailable[i].userDataInitialized;
                }
            }
            if (d1 == d2)
            {
                return;
            }
            int topClip, bottomClip, width, up;
            //get bounding rect
            topClip = (int)System.Math.Floor(d1);
            bottomClip = (int)System.Math.Ceiling(d2);
            if (topClip < 0)
            {
                topClip = 0;
            }
            width = userDataAvailable.Width;
            up = userDataAvailable.Height;

            byte[] temp = new byte[4];
            double[] leftClip = new double[3], rightClip, activePath, userGroup;
            leftClip = new double[3];
            rightClip = new double[3];
            activePath = new double[3];
            userGroup = new double[3];
            int bCol, gCol, rCol, aCol;
            // Unlike the int-row version, the first component stays at byte 0 and the third at
            // byte 2, matching the other byte-row fills.
            bCol = 0;
            gCol = 1;
            rCol = 2;
            aCol = 3;
            byte[][] matrix = userDataAvailable.Bitmap;
            temp[aCol] = (byte)userDataInitialized;
            //scan vertical line
            if (bottomClip >= up)
            {
                bottomClip = up - 1;
            }
            // The row loop, crossing search and span stepping match the int-row version exactly;
            // only the byte layout and the destination arrays differ.
            for (int key = topClip; key <= bottomClip; ++key)
            {
                int tag = 0;
                for (int i = 0; i < 3; ++i)
                {
                    FileStream proCenter0 = valuesAvailable[i];
                    FileStream proCenter1 = valuesAvailable[(i + 1) % 3];
                    if (BatchBuild(key, proCenter0.userDataAvailable, proCenter0.userDataInitialized, proCenter1.userDataAvailable, proCenter1.userDataInitialized, ref leftClip[tag]))
                    {
                        rightClip[tag] = proCenter0.valuesAvailable + (proCenter1.valuesAvailable - proCenter0.valuesAvailable) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        activePath[tag] = proCenter0.colorHandle + (proCenter1.colorHandle - proCenter0.colorHandle) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        userGroup[tag] = proCenter0.timerDisposed + (proCenter1.timerDisposed - proCenter0.timerDisposed) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        ++tag;
                    }
                }
                if (tag == 2)
                {
                    int ax, bx;
                    int pos, pos1;
                    if (leftClip[0] < leftClip[1])
                    {
                        ax = (int)System.Math.Floor(leftClip[0]);
                        bx = (int)System.Math.Ceiling(leftClip[1]);
                        pos = 0;
                        pos1 = 1;
                    }
                    else
                    {
                        ax = (int)System.Math.Floor(leftClip[1]);
                        bx = (int)System.Math.Ceiling(leftClip[0]);
                        pos = 1;
                        pos1 = 0;
                    }
                    int al, ar;
                    al = ax;
                    ar = bx;
                    if (al < 0)
                    {
                        al = 0;
                    }
                    if (ar > width)
                    {
                        ar = width;
                    }
                    double dx, dy, dz;
                    dx = (rightClip[pos1] - rightClip[pos]) / (bx - ax);
                    dy = (activePath[pos1] - activePath[pos]) / (bx - ax);
                    dz = (userGroup[pos1] - userGroup[pos]) / (bx - ax);
                    //from left edge to right edge scan
                    double val, test0, test1;
                    val = rightClip[pos] + (al - ax) * dx;
                    test0 = activePath[pos] + (al - ax) * dy;
                    test1 = userGroup[pos] + (al - ax) * dz;
                    for (int row = al; row < ar; ++row)
                    {
                        val += dx;
                        test0 += dy;
                        test1 += dz;
                        temp[bCol] = (byte)(val * 255 + 0.5);
                        temp[gCol] = (byte)(test0 * 255 + 0.5);
                        temp[rCol] = (byte)(test1 * 255 + 0.5);

                        // Each row is a byte array in which pixel column row starts at byte row *
                        // 4.
                        System.Buffer.BlockCopy(temp, 0, matrix[key], row * 4, 4);
                    }
                }
            }
        }



        /// <summary>
        /// Function-based fill for a flat PdfRenderingSurface. The surface is tested first as a
        /// PdfIntRenderingSurface and then as a PdfByteRenderingSurface. The matching branch runs
        /// the same per-pixel loop as the strip overloads, but indexes the bitmap in row-major
        /// order. A surface of neither type is left unchanged.
        /// </summary>
        internal static void SortOutline(GraphicShading userDataAvailable, PdfRenderingSurface userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfMatrix shadingMatrix = CloneMenu(userDataAvailable, valuesAvailable);
            if (shadingMatrix == null)
            {
                return;
            }

            //gets shape gradient
            PdfCosArray background = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;
            if (background == null || background.Length < 4)
            {
                return;
            }
            double x1 = background.GetElementAsNumber(0);
            double x2 = background.GetElementAsNumber(1);
            double y1 = background.GetElementAsNumber(2);
            double y2 = background.GetElementAsNumber(3);
            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;
            double[] originInformation = new double[2];
            double[] userInfo;
            byte[] handle = new byte[4];
            handle[3] = (byte)colorHandle;
            PdfIntRenderingSurface intSurface;
            // The int bitmap is a single array, with pixel (x, y) at index y * width + x.
            intSurface = userDataInitialized as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] baseView = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double c1 = x;
                        double d1 = y;
                        shadingMatrix.TransformPoint(ref c1, ref d1);

                        //is in bounds
                        if (c1 < x1 || c1 > x2 || d1 < y1 || d1 > y2)
                        {
                            continue;
                        }

                        //calculate color
                        originInformation[0] = c1;
                        originInformation[1] = d1;
                        userInfo = userDataAvailable.CalculateColor(originInformation);
                        userDataAvailable.ColorSpace.ConvertToRgb(userInfo, 0, handle, 0, timerDisposed);

                        // Uses the same packing as the int-row overload: alpha in the top byte,
                        // then the three converted bytes.
                        baseView[y * width + x] = (colorHandle << 24) + (handle[0] << 16) + (handle[1] << 8) + handle[2];
                    }
                }
                // Returns here so that the byte cast below is not tried for an int surface.
                return;
            }
            PdfByteRenderingSurface byteSurface;
            byteSurface = userDataInitialized as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                // In the byte bitmap, pixel (x, y) occupies four bytes starting at (y * width + x)
                // * 4.
                byte[] baseView = byteSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double c1 = x;
                        double d1 = y;
                        shadingMatrix.TransformPoint(ref c1, ref d1);
                        
                        //is in bounds
                        if (c1 < x1 || c1 > x2 || d1 < y1 || d1 > y2)
                        {
                            continue;
                        }

                        //calculate color
                        originInformation[0] = c1;
                        originInformation[1] = d1;
                        userInfo = userDataAvailable.CalculateColor(originInformation);
                        userDataAvailable.ColorSpace.ConvertToRgb(userInfo, 0, handle, 0, timerDisposed);
                        System.Buffer.BlockCopy(handle, 0, baseView, (y * width + x) * 4, 4);
                    }
                }
            }
        }



        /// <summary>
        /// Axial fill for a flat surface. The bitmap is picked by type test and held as a
        /// System.Array, so one pixel loop serves both layouts; only the byte order within each
        /// table entry depends on the type.
        /// </summary>
        internal static void FindView(GraphicShading userDataAvailable, PdfRenderingSurface userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfCosArray coords = userDataAvailable.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double c0x = coords.GetElementAsNumber(0);
            double c0y = coords.GetElementAsNumber(1);
            double c1x = coords.GetElementAsNumber(2);
            double c1y = coords.GetElementAsNumber(3);
            //axial
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray t = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;
            if (t != null)
            {
                if (t.Length > 1)
                {
                    t0 = t.GetElementAsNumber(0);
                    t1 = t.GetElementAsNumber(1);
                }
            }

            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;

            double dx = c1x - c0x;
            double dy = c1y - c0y;
            double nn = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(valuesAvailable);
            shadingMatrix.Invert();

            // Buffer.BlockCopy works on any primitive array using byte offsets. The same offset (y
            // * width + x) * 4 therefore lands on int element y * width + x or on the pixel's
            // first byte, whichever bitmap baseView holds.
            System.Array baseView = null;
            int bIndex = 0;
            int gIndex = 0;
            int rIndex = 0;
            int aIndex = 0;
            PdfIntRenderingSurface intSurface;
            intSurface = userDataInitialized as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                baseView = intSurface.Bitmap;
                // Int layout: the first converted byte goes to index 2 and alpha to index 3, as in
                // the int-row overloads.
                aIndex = 3;
                bIndex = 2;
                gIndex = 1;
                rIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface;
                byteSurface = userDataInitialized as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    // Byte layout: the converted bytes stay in order, with alpha last.
                    bIndex = 0;
                    gIndex = 1;
                    rIndex = 2;
                    aIndex = 3;
                    baseView = byteSurface.Bitmap;
                }
            }
            // For a surface of neither type baseView stays null and nothing is drawn.
            if (baseView != null)
            {
                double[] srcDeviceRGB = new double[1];
                double[] colors;
                byte[] dstTables = new byte[ContextScope.userDataAvailable * 4];
                byte[] dstDeviceRGB = new byte[3];

                for (int num = 0; num < ContextScope.userDataAvailable; num++)
                {
                    srcDeviceRGB[0] = ((t1 - t0) * num / 256.0 + t0);
                    colors = userDataAvailable.CalculateColor(srcDeviceRGB);
                    //convert to rgb
                    userDataAvailable.ColorSpace.ConvertToRgb(colors, 0, dstDeviceRGB, 0, timerDisposed);

                    dstTables[4 * num + aIndex] = (byte)colorHandle;
                    dstTables[4 * num + bIndex] = dstDeviceRGB[0];
                    dstTables[4 * num + gIndex] = dstDeviceRGB[1];
                    dstTables[4 * num + rIndex] = dstDeviceRGB[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xA = x;
                        double yA = y;
                        shadingMatrix.TransformPoint(ref xA, ref yA);

                        // Uses the same axis projection as the strip overloads, giving a table
                        // index from 0 to 255 for points between the two end points.
                        int o = (int)(((xA - c0x) * dx + (yA - c0y) * dy) / nn * 255);

                        //Find right value in table
                        if (o < 0)
                        {
                            if (!userDataAvailable.Extend[0])
                            {
                                continue;
                            }
                            o = 0;
                        }
                        else if (o >= ContextScope.userDataAvailable)
                        {
                            if (!userDataAvailable.Extend[1])
                            {
                                continue;
                            }
                            o = 255;
                        }
                        System.Buffer.BlockCopy(dstTables, o * 4, baseView, (y * width + x) * 4, 4);
                    }
                }
            }
        }



        /// <summary>
        /// Radial fill for a flat surface. It uses the same root selection as the strip overloads
        /// and the same type-tested System.Array bitmap as the flat axial fill.
        /// </summary>
        internal static void EnableNetwork(GraphicShading userDataAvailable, PdfRenderingSurface userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            PdfCosArray coords = userDataAvailable.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            //radial
            double c0x = coords.GetElementAsNumber(0);
            double c0y = coords.GetElementAsNumber(1);
            double c0r = coords.GetElementAsNumber(2);
            double c1x = coords.GetElementAsNumber(3);
            double c1y = coords.GetElementAsNumber(4);
            double c1r = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray t = userDataAvailable.CosShading[PdfNames.Domain] as PdfCosArray;

            if (t != null)
            {
                if (t.Length > 1)
                {
                    t0 = t.GetElementAsNumber(0);
                    t1 = t.GetElementAsNumber(1);
                }
            }

            //relative coords, c(x0',y0'), c(x1',y1')
            double nn = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (c0r - c1r) * (c0r - c1r);

            int width = userDataInitialized.Width;
            int height = userDataInitialized.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(valuesAvailable);
            shadingMatrix.Invert();

            bool baC = false;

            if (c0r > c1r)
            {
                // The truncating cast means a centre distance of 7.9 counts as 7. With radii 10
                // and 2 the difference is 8, so baC is true.
                if ((int)System.Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y)) < c0r - c1r)
                {
                    baC = true;
                }
            }

            // baseView and the byte indices are chosen exactly as in the flat axial fill.
            System.Array baseView = null;
            int bIndex = 0;
            int gIndex = 0;
            int rIndex = 0;
            int aIndex = 0;
            PdfIntRenderingSurface intSurface;
            intSurface = userDataInitialized as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                baseView = intSurface.Bitmap;
                aIndex = 3;
                bIndex = 2;
                gIndex = 1;
                rIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface;
                byteSurface = userDataInitialized as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    bIndex = 0;
                    gIndex = 1;
                    rIndex = 2;
                    aIndex = 3;
                    baseView = byteSurface.Bitmap;
                }
            }
            // If the surface type is not recognised, the colour table is never built.
            if (baseView != null)
            {
                double[] srcDeviceRGB = new double[1];
                double[] colors;
                byte[] dstTables = new byte[ContextScope.userDataAvailable * 4];
                byte[] dstDeviceRGB = new byte[3];
                for (int num = 0; num < ContextScope.userDataAvailable; num++)
                {
                    srcDeviceRGB[0] = ((t1 - t0) * num / 256.0 + t0);
                    colors = userDataAvailable.CalculateColor(srcDeviceRGB);
                    //convert to rgb
                    userDataAvailable.ColorSpace.ConvertToRgb(colors, 0, dstDeviceRGB, 0, timerDisposed);

                    dstTables[4 * num + aIndex] = (byte)colorHandle;
                    dstTables[4 * num + bIndex] = dstDeviceRGB[0];
                    dstTables[4 * num + gIndex] = dstDeviceRGB[1];
                    dstTables[4 * num + rIndex] = dstDeviceRGB[2];
                }

                double c0dx = c1x - c0x;
                double c0dy = c1y - c0y;
                double c0dr = c1r - c0r;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xA = x;
                        double yA = y;
                        shadingMatrix.TransformPoint(ref xA, ref yA);

                        double px = xA - c0x;
                        double py = yA - c0y;
                        double nn1 = -2 * (px * c0dx + py * c0dy + c0r * c0dr);
                        double nn0 = px * px + py * py - c0r * c0r;

                        double r;

                        //solve t
                        if (nn == 0.0)
                        {
                            r = (-nn0) / nn1;
                        }
                        else
                        {
                            double r0 = nn1 * nn1 - 4 * nn * nn0;
                            if (r0 < 0)
                            {
                                continue;
                            }
                            double r1 = System.Math.Sqrt(r0);
                            double r2, r3;

                            if (nn > 0)
                            {
                                r2 = (-nn1 - r1) / (2 * nn);
                                r3 = (-nn1 + r1) / (2 * nn);
                            }
                            else
                            {
                                r3 = (-nn1 - r1) / (2 * nn);
                                r2 = (-nn1 + r1) / (2 * nn);
                            }

                            if (baC)
                            {
                                if (r2 < 0 && !userDataAvailable.Extend[0])
                                {
                                    r = r3;
                                }
                                else
                                {
                                    r = r2;
                                }
                            }
                            else
                            {
                                if (r3 > 1 && !userDataAvailable.Extend[1])
                                {
                                    r = r2;
                                }
                                else
                                {
                                    r = r3;
                                }
                            }
                            // The radius check applies only to quadratic roots; the linear result
                            // is used as it is.
                            if (c0r + r * (c1r - c0r) < 0)
                            {
                                continue;
                            }
                        }
                        //Find right value in table
                        int k = (int)(r * 255);
                        if (k < 0)
                        {
                            if (!userDataAvailable.Extend[0])
                            {
                                continue;
                            }
                            k = 0;
                        }
                        if (k >= ContextScope.userDataAvailable)
                        {
                            if (!userDataAvailable.Extend[1])
                            {
                                continue;
                            }
                            k = 255;
                        }
                        // The byte offset addresses the pixel in whichever bitmap baseView holds.
                        System.Buffer.BlockCopy(dstTables, k * 4, baseView, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same free-form mesh walk as the strip overloads, except that each triangle goes
        /// to the flat RegisterQueue.
        /// </summary>
        internal static void TestAssembly(GraphicShading userDataAvailable, PdfRenderingSurface userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            MethodEventArgs methodedArgs = new MethodEventArgs();
            if (!methodedArgs.PrintPage(userDataAvailable))
            {
                return;
            }
            FileStream[] fs = new FileStream[3] { new FileStream(), new FileStream(), new FileStream() };
            while (!methodedArgs.SortEditor)
            {
                FileStream newfs = new FileStream();
                // The returned flag decides how newfs joins the current triangle.
                int flag = methodedArgs.SortAction(newfs, valuesAvailable, timerDisposed);

                if (flag == 0)
                {
                    fs[0] = newfs;
                    for (int ii = 1; ii < 3; ++ii)
                    {
                        // Fills the remaining two corners of a new triangle in place.
                        int process = methodedArgs.SortAction(fs[ii], valuesAvailable, timerDisposed);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        fs[0] = fs[1];
                    }
                    fs[1] = fs[2];
                    fs[2] = newfs;
                }

                RegisterQueue(userDataInitialized, colorHandle, fs);
            }
        }



        /// <summary>
        /// Runs the same lattice walk as the strip overloads, differing only in which RegisterQueue
        /// overload it calls.
        /// </summary>
        internal static void LoadDomain(GraphicShading userDataAvailable, PdfRenderingSurface userDataInitialized, PdfMatrix valuesAvailable, int colorHandle, int timerDisposed)
        {
            int row = (int)userDataAvailable.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (row < 2)
            {
                return;
            }
            MethodEventArgs methodedArgs = new MethodEventArgs();
            if (!methodedArgs.PrintPage(userDataAvailable))
            {
                return;
            }
            FileStream[] fs = new FileStream[2 * row];
            for (int jj = 0; jj < fs.Length; ++jj)
            {
                fs[jj] = new FileStream();
            }
            if (!methodedArgs.ReplaceBuilder(fs, 0, row, valuesAvailable, timerDisposed))
            {
                return;
            }
            // flag selects which half of fs holds the previous row, and it only ever takes the
            // values 0 and 1.
            int flag = 0;
            while (true)
            {
                int from = flag * row;
                int to = (1 - flag) * row;
                // The loop ends only here, when no further row can be read.
                if (!methodedArgs.ReplaceBuilder(fs, to, row, valuesAvailable, timerDisposed))
                {
                    return;
                }

                FileStream[] temp = new FileStream[3];
                for (int ii = 1; ii < row; ++ii)
                {
                    temp[0] = fs[from + ii];
                    temp[1] = fs[to + ii - 1];
                    temp[2] = fs[from + ii - 1];
                    RegisterQueue(userDataInitialized, colorHandle, temp);
                    temp[2] = fs[to + ii];
                    RegisterQueue(userDataInitialized, colorHandle, temp);
                }
                flag = 1 - flag;
            }
        }

        /// <summary>
        /// Triangle fill for a flat surface. The bitmap is chosen by type test as in the other flat
        /// fills, and every pixel goes to byte offset (key * width + row) * 4 of that single array.
        /// </summary>
        private static void RegisterQueue(PdfRenderingSurface userDataAvailable, int userDataInitialized, FileStream[] valuesAvailable)
        {
            //get smallest & largest line
            double d1, d2;
            d1 = d2 = valuesAvailable[0].userDataInitialized;
            for (int i = 1; i < 3; ++i)
            {
                if (d1 > valuesAvailable[i].userDataInitialized)
                {
                    d1 = valuesAvailable[i].userDataInitialized;
                }
                if (d2 < valuesAvailable[i].userDataInitialized)
                {
                    d2 = valuesAvailable[i].userDataInitialized;
                }
            }
            if (d1 == d2)
            {
                return;
            }
            int topClip, bottomClip, width, up;
            //get bounding rect
            topClip = (int)System.Math.Floor(d1);
            bottomClip = (int)System.Math.Ceiling(d2);
            if (topClip < 0)
            {
                topClip = 0;
            }
            width = userDataAvailable.Width;
            up = userDataAvailable.Height;

            byte[] temp = new byte[4];
            double[] leftClip = new double[3], rightClip, activePath, userGroup;
            leftClip = new double[3];
            rightClip = new double[3];
            activePath = new double[3];
            userGroup = new double[3];

            // If the surface is of neither expected type, baseView stays null and Buffer.BlockCopy
            // throws ArgumentNullException at the first span written.
            Array baseView = null;
            int bCol = 0;
            int gCol = 0;
            int rCol = 0;
            int aCol = 0;
            PdfIntRenderingSurface intSurface;
            intSurface = userDataAvailable as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                baseView = intSurface.Bitmap;
                // The int layout puts the first component at byte 2, so the packed int holds
                // alpha, first, second, third from high to low; the byte layout keeps the
                // components in order.
                aCol = 3;
                bCol = 2;
                gCol = 1;
                rCol = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface;
                byteSurface = userDataAvailable as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    bCol = 0;
                    gCol = 1;
                    rCol = 2;
                    aCol = 3;
                    baseView = byteSurface.Bitmap;
                }
            }

            temp[aCol] = (byte)userDataInitialized;
            //scan vertical line
            if (bottomClip >= up)
            {
                bottomClip = up - 1;
            }
            for (int key = topClip; key <= bottomClip; ++key)
            {
                int tag = 0;
                for (int i = 0; i < 3; ++i)
                {
                    FileStream proCenter0 = valuesAvailable[i];
                    FileStream proCenter1 = valuesAvailable[(i + 1) % 3];
                    if (BatchBuild(key, proCenter0.userDataAvailable, proCenter0.userDataInitialized, proCenter1.userDataAvailable, proCenter1.userDataInitialized, ref leftClip[tag]))
                    {
                        rightClip[tag] = proCenter0.valuesAvailable + (proCenter1.valuesAvailable - proCenter0.valuesAvailable) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        activePath[tag] = proCenter0.colorHandle + (proCenter1.colorHandle - proCenter0.colorHandle) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        userGroup[tag] = proCenter0.timerDisposed + (proCenter1.timerDisposed - proCenter0.timerDisposed) * (key - proCenter0.userDataInitialized) / (proCenter1.userDataInitialized - proCenter0.userDataInitialized);
                        ++tag;
                    }
                }
                if (tag == 2)
                {
                    int ax, bx;
                    int pos, pos1;
                    if (leftClip[0] < leftClip[1])
                    {
                        ax = (int)System.Math.Floor(leftClip[0]);
                        bx = (int)System.Math.Ceiling(leftClip[1]);
                        pos = 0;
                        pos1 = 1;
                    }
                    else
                    {
                        ax = (int)System.Math.Floor(leftClip[1]);
                        bx = (int)System.Math.Ceiling(leftClip[0]);
                        pos = 1;
                        pos1 = 0;
                    }
                    int al, ar;
                    al = ax;
                    ar = bx;
                    if (al < 0)
                    {
                        al = 0;
                    }
                    if (ar > width)
                    {
                        ar = width;
                    }
                    double dx, dy, dz;
                    dx = (rightClip[pos1] - rightClip[pos]) / (bx - ax);
                    dy = (activePath[pos1] - activePath[pos]) / (bx - ax);
                    dz = (userGroup[pos1] - userGroup[pos]) / (bx - ax);
                    //from left edge to right edge scan
                    double val, test0, test1;
                    val = rightClip[pos] + (al - ax) * dx;
                    test0 = activePath[pos] + (al - ax) * dy;
                    test1 = userGroup[pos] + (al - ax) * dz;
                    for (int row = al; row < ar; ++row)
                    {
                        val += dx;
                        test0 += dy;
                        test1 += dz;
                        temp[bCol] = (byte)(val * 255 + 0.5);
                        temp[gCol] = (byte)(test0 * 255 + 0.5);
                        temp[rCol] = (byte)(test1 * 255 + 0.5);

                        // key * width + row is the pixel index in row-major order, and multiplying
                        // by 4 gives its byte offset in either bitmap type.
                        System.Buffer.BlockCopy(temp, 0, baseView, (key * width + row) * 4, 4);
                    }
                }
            }
        }
    }
}
