/*
 * Rasterises PDF shadings into pixel buffers: function-based shadings through OrderOptions, axial
 * through ViewMethod, radial through JoinTemplate, free-form triangle meshes through RegisterImage
 * and lattice meshes through UncheckConnection. Each kind has three overloads: one for a strip
 * surface of int rows, one for a strip surface of byte rows, and one for a general
 * PdfRenderingSurface, which the non-mesh methods test for its int or byte subtype and otherwise
 * leave untouched. The non-mesh methods walk every device pixel, map it back through an inverted
 * matrix into shading space, and then either write a colour or skip the pixel; the axial and
 * radial methods first fill a 256-entry colour table. The mesh methods pull vertices from a
 * FunctionSet and hand each triangle to FillTriangle, which scans it row by row with IntersectEdge
 * and interpolates three colour channels.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds only static members and no instance state, so every call works from its arguments
    /// alone. Each internal entry point takes the shading, the target surface, the device matrix,
    /// an alpha written into every pixel it touches, and colorOptions, which is passed on to
    /// ColorSpace.ConvertToRgb.
    /// </summary>
    internal class ActivatorList
    {
        /// <summary>
        /// Number of entries in the colour tables that ViewMethod and JoinTemplate build. A
        /// parameter value t is looked up at index (int)(t * 255), so t = 0 reads entry 0 and t = 1
        /// reads entry 255, the last one.
        /// </summary>
        internal const int filterHandle = 256;
        /// <summary>
        /// Builds the matrix that takes a device pixel back into the coordinate space of a
        /// function-based shading by combining, through Multiply, the inverse of the device matrix
        /// with the inverse of the shading's own Matrix entry. When the shading has no Matrix
        /// array, a default-constructed PdfMatrix takes its place. Both inversions are applied to
        /// new PdfMatrix objects built from the inputs, not to the inputs themselves.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix rootSession = new PdfMatrix();
            // The six elements of the Matrix array go into the PdfMatrix constructor in array
            // order.
            PdfCosArray childUrl = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (childUrl != null)
            {
                rootSession = new PdfMatrix(childUrl.GetElementAsNumber(0), childUrl.GetElementAsNumber(1), childUrl.GetElementAsNumber(2), childUrl.GetElementAsNumber(3), childUrl.GetElementAsNumber(4), childUrl.GetElementAsNumber(5));
            }

            PdfMatrix ignoreFlag = new PdfMatrix(matrix);
            ignoreFlag.Invert();

            PdfMatrix optionsInitialized = new PdfMatrix(rootSession);
            optionsInitialized.Invert();
            // Multiply updates ignoreFlag itself, and that same object is what the method returns.
            ignoreFlag.Multiply(optionsInitialized, true);
            return ignoreFlag;
        }
        /// <summary>
        /// Finds where scanline y crosses the edge (x0,y0)-(x1,y1) and writes the crossing to x.
        /// Horizontal edges return false, which also keeps the division below from using a zero
        /// denominator. The lower end point counts as on the edge and the upper one does not, so
        /// a scanline through a shared vertex crosses only one of the two edges that meet there.
        /// Example: edge (0,0)-(10,10) and y=4 give x=4.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }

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
            // Linear interpolation along the edge: the fraction (y - y0) / (y1 - y0) of the way
            // from the first end point is applied to x. For the edge (2,10)-(6,0) and y = 5, the
            // fraction is (5-10)/(0-10) = 0.5, which gives x = 4.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Draws a function-based shading on a strip of int rows. Each pixel's column and row are
        /// mapped through the combined inverse matrix into shading space. A point outside the
        /// Domain rectangle leaves the pixel as it was. A point inside is passed to CalculateColor
        /// as a two-element input and converted to RGB, and the pixel is then packed
        /// arithmetically: for example, alpha 255 with red 16, green 32 and blue 48 gives
        /// 0xFF102030.
        /// </summary>
        internal static void OrderOptions(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix outputDevices = GetInverseShadingMatrix(shading, matrix);
            if (outputDevices == null)
            {
                return;
            }

            // The Domain holds four numbers: xmin, xmax, ymin, ymax, and defaults to [0 1 0 1]
            // when absent. With fewer than four the method draws nothing.
            PdfCosArray index = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (index.Length < 4)
            {
                return;
            }
            double surfaceOverlayPath = index.GetElementAsNumber(0);
            double group = index.GetElementAsNumber(1);
            double sharedMessagingSession = index.GetElementAsNumber(2);
            double bindManager = index.GetElementAsNumber(3);

            int pageLabels = surface.Width;
            int bookmarkList = surface.Height;

            double[] fileList = new double[2];
            byte[] dataSourceCredentials = new byte[4];
            // Alpha is stored in the fourth byte of the scratch buffer once, for the whole loop.
            // This int overload builds the pixel from alpha directly and reads only the first
            // three bytes, while the byte overload copies all four.
            dataSourceCredentials[3] = (byte)alpha;
            int[][] bookmarkInstance = surface.Bitmap;
            for (int userEntry = 0; userEntry < bookmarkList; ++userEntry)
            {
                for (int userGroup = 0; userGroup < pageLabels; ++userGroup)
                {
                    // The pixel is sampled at its integer column and row rather than its centre;
                    // the column feeds x and the row feeds y.
                    double queryResults = userGroup;
                    double deviceSearchPath = userEntry;
                    outputDevices.TransformPoint(ref queryResults, ref deviceSearchPath);
                    // Bounds are inclusive, so a mapped point lying exactly on xmax or ymax is
                    // still drawn. A skipped pixel keeps whatever the surface held before.
                    if (queryResults < surfaceOverlayPath || queryResults > group || deviceSearchPath < sharedMessagingSession || deviceSearchPath > bindManager)
                    {
                        continue;
                    }
                    // fileList is reused for every pixel, so CalculateColor receives the same
                    // array object each time with new contents.
                    fileList[0] = queryResults;
                    fileList[1] = deviceSearchPath;
                    double[] dataGroup = shading.CalculateColor(fileList);
                    shading.ColorSpace.ConvertToRgb(dataGroup, 0, dataSourceCredentials, 0, colorOptions);
                    // The shifts place alpha in the top byte with red, green and blue below it;
                    // red 200 shifted left by 16 gives 0xC80000. Because alpha is shifted as a
                    // full int, an alpha of 128 or more yields a negative int with the same bits.
                    bookmarkInstance[userEntry][userGroup] = (alpha << 24) + (dataSourceCredentials[0] << 16) + (dataSourceCredentials[1] << 8) + dataSourceCredentials[2];
                }
            }
        }

        /// <summary>
        /// Uses the same mapping and Domain test as the int-row overload, but the target rows are
        /// byte arrays with four bytes per pixel: the three converted bytes followed by alpha.
        /// </summary>
        internal static void OrderOptions(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix outputDevices = GetInverseShadingMatrix(shading, matrix);
            if (outputDevices == null)
            {
                return;
            }

            PdfCosArray index = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (index.Length < 4)
            {
                return;
            }
            double surfaceOverlayPath = index.GetElementAsNumber(0);
            double group = index.GetElementAsNumber(1);
            double sharedMessagingSession = index.GetElementAsNumber(2);
            double bindManager = index.GetElementAsNumber(3);

            int pageLabels = surface.Width;
            int bookmarkList = surface.Height;

            double[] fileList = new double[2];
            byte[] dataSourceCredentials = new byte[4];
            dataSourceCredentials[3] = (byte)alpha;
            byte[][] bookmarkInstance = surface.Bitmap;
            for (int userEntry = 0; userEntry < bookmarkList; ++userEntry)
            {
                for (int userGroup = 0; userGroup < pageLabels; ++userGroup)
                {
                    double queryResults = userGroup;
                    double deviceSearchPath = userEntry;
                    // TransformPoint overwrites both coordinates in place, so after this call
                    // queryResults and deviceSearchPath hold the shading-space x and y.
                    outputDevices.TransformPoint(ref queryResults, ref deviceSearchPath);
                    if (queryResults < surfaceOverlayPath || queryResults > group || deviceSearchPath < sharedMessagingSession || deviceSearchPath > bindManager)
                    {
                        continue;
                    }
                    fileList[0] = queryResults;
                    fileList[1] = deviceSearchPath;
                    double[] dataGroup = shading.CalculateColor(fileList);
                    shading.ColorSpace.ConvertToRgb(dataGroup, 0, dataSourceCredentials, 0, colorOptions);
                    // Buffer.BlockCopy counts in bytes, so the pixel at column x starts at byte x
                    // * 4 of its row. The scratch buffer's fourth byte carries the alpha set
                    // before the loops.
                    Buffer.BlockCopy(dataSourceCredentials, 0, bookmarkInstance[userEntry], userGroup * 4, 4);
                }
            }
        }
        /// <summary>
        /// Draws an axial shading on int rows. Coords gives the axis from (x0,y0) to (x1,y1). Each
        /// pixel is mapped back through the inverted device matrix alone, with no shading Matrix,
        /// and projected onto that axis to get a parameter t, where 0 is the start and 1 is the
        /// end. A 256-entry colour table built once from the Domain turns t into a pixel. Extend
        /// decides whether points before the start or past the end are clamped to the end colours
        /// or left untouched.
        /// </summary>
        internal static void ViewMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray folders = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // If Coords is missing or holds fewer than four numbers, the surface is left
            // unchanged.
            if (folders == null || folders.Length < 4)
            {
                return;
            }
            double f_sts_d0 = folders.GetElementAsNumber(0);
            double searchDialog = folders.GetElementAsNumber(1);
            double searchForm = folders.GetElementAsNumber(2);
            double f_sts_d1 = folders.GetElementAsNumber(3);

            // The parameter range defaults to 0..1. A Domain with fewer than two entries keeps
            // that default rather than stopping the method, unlike the function-based methods.
            double index = 0, expectedValue = 1;
            PdfCosArray unionGeneric = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (unionGeneric != null)
            {
                if (unionGeneric.Length > 1)
                {
                    index = unionGeneric.GetElementAsNumber(0);
                    expectedValue = unionGeneric.GetElementAsNumber(1);
                }
            }

            int bookmarkInstance = surface.Width;
            int readProfileRequest = surface.Height;
            // formField and formList form the axis vector, and f_sts_gap is its squared length;
            // the projection is dot(p - start, axis) / gap. Axis (0,0)-(100,0) gives a gap of
            // 10000, so a point at (50,0) projects to 50 * 100 / 10000 = 0.5.
            double formField = searchForm - f_sts_d0;
            double formList = f_sts_d1 - searchDialog;
            double f_sts_gap = formField * formField + formList * formList;

            PdfMatrix outputDevices = new PdfMatrix(matrix);
            outputDevices.Invert();

            int[][] tableManager = surface.Bitmap;
            // Channel positions within each table entry are blue at byte 0, green at 1, red at 2
            // and alpha at 3. Copied into an int on a little-endian machine, these bytes read as
            // alpha in the top byte down to blue, which matches the packing OrderOptions builds.
            int filterExtensions = 3, enumerator = 2, deviceList = 1, dataSource = 0;
            double[] activeDescendants = new double[1];
            byte[] f_sts_buff = new byte[filterHandle * 4];
            byte[] f_sts_Color = new byte[3];
            for (int f_ste_DataSource = 0; f_ste_DataSource < filterHandle; ++f_ste_DataSource)
            {
                // Entry i holds the colour for the Domain value t0 + (t1 - t0) * i / 256. With
                // Domain [0 1], entry 128 is 0.5 and entry 255 is 255/256, so the table's last
                // entry falls just short of t1.
                activeDescendants[0] = (expectedValue - index) * f_ste_DataSource / filterHandle + index;
                double[] userAccount = shading.CalculateColor(activeDescendants);
                shading.ColorSpace.ConvertToRgb(userAccount, 0, f_sts_Color, 0, colorOptions);
                f_sts_buff[4 * f_ste_DataSource + filterExtensions] = (byte)alpha;
                // The ConvertToRgb output is read as red at 0, green at 1 and blue at 2, and
                // stored into the table at the positions chosen above.
                f_sts_buff[4 * f_ste_DataSource + enumerator] = f_sts_Color[0];
                f_sts_buff[4 * f_ste_DataSource + deviceList] = f_sts_Color[1];
                f_sts_buff[4 * f_ste_DataSource + dataSource] = f_sts_Color[2];
            }

            for (int f_ste_encDataSource = 0; f_ste_encDataSource < readProfileRequest; ++f_ste_encDataSource)
            {
                for (int f_ste_dataSource = 0; f_ste_dataSource < bookmarkInstance; ++f_ste_dataSource)
                {
                    double repositoryAccess = f_ste_dataSource, outputFormat = f_ste_encDataSource;
                    outputDevices.TransformPoint(ref repositoryAccess, ref outputFormat);
                    // Continuing the earlier example, t = 0.5 becomes index (int)127.5 = 127. The
                    // cast truncates toward zero, so a small negative t such as -0.002 gives index
                    // 0 and is drawn with the start colour even without Extend. Only a t at or
                    // below -1/255 reaches the negative branch.
                    int vSplitMode = (int)(((repositoryAccess - f_sts_d0) * formField + (outputFormat - searchDialog) * formList) / f_sts_gap * 255);
                    if (vSplitMode < 0)
                    {
                        // Extend[0] decides whether pixels before the axis start are left
                        // untouched or painted with entry 0.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        vSplitMode = 0;
                    }
                    else if (vSplitMode >= filterHandle)
                    {
                        // Extend[1] does the same past the end of the axis: an index of 256 or
                        // more either skips the pixel or is clamped to entry 255.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        vSplitMode = filterHandle - 1;
                    }
                    // Each pixel is one 4-byte copy from the table into the int row; the byte
                    // offset x * 4 lands on int element x.
                    Buffer.BlockCopy(f_sts_buff, vSplitMode * 4, tableManager[f_ste_encDataSource], f_ste_dataSource * 4, 4);
                }
            }
        }


        /// <summary>
        /// Axial shading on byte rows. Apart from the table's byte order and the row type, every
        /// step matches the int-row overload, including the truncating index and the Extend
        /// handling.
        /// </summary>
        internal static void ViewMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray folders = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (folders == null || folders.Length < 4)
            {
                return;
            }
            double f_sts_d0 = folders.GetElementAsNumber(0);
            double searchDialog = folders.GetElementAsNumber(1);
            double searchForm = folders.GetElementAsNumber(2);
            double f_sts_d1 = folders.GetElementAsNumber(3);

            double index = 0, expectedValue = 1;
            PdfCosArray unionGeneric = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (unionGeneric != null)
            {
                if (unionGeneric.Length > 1)
                {
                    index = unionGeneric.GetElementAsNumber(0);
                    expectedValue = unionGeneric.GetElementAsNumber(1);
                }
            }

            int bookmarkInstance = surface.Width;
            int readProfileRequest = surface.Height;
            double formField = searchForm - f_sts_d0;
            double formList = f_sts_d1 - searchDialog;
            double f_sts_gap = formField * formField + formList * formList;

            PdfMatrix outputDevices = new PdfMatrix(matrix);
            outputDevices.Invert();

            // For byte rows the table is laid out red, green, blue, alpha, so each copied entry
            // already matches the row's pixel order.
            int filterExtensions = 0, enumerator = 1, deviceList = 2, dataSource = 3;
            byte[][] tableManager = surface.Bitmap;
            double[] activeDescendants = new double[1];
            byte[] f_sts_buff = new byte[filterHandle * 4];
            byte[] f_sts_Color = new byte[3];
            for (int f_ste_DataSource = 0; f_ste_DataSource < filterHandle; ++f_ste_DataSource)
            {
                activeDescendants[0] = (expectedValue - index) * f_ste_DataSource / filterHandle + index;
                double[] userAccount = shading.CalculateColor(activeDescendants);
                shading.ColorSpace.ConvertToRgb(userAccount, 0, f_sts_Color, 0, colorOptions);
                f_sts_buff[4 * f_ste_DataSource + dataSource] = (byte)alpha;
                f_sts_buff[4 * f_ste_DataSource + filterExtensions] = f_sts_Color[0];
                f_sts_buff[4 * f_ste_DataSource + enumerator] = f_sts_Color[1];
                f_sts_buff[4 * f_ste_DataSource + deviceList] = f_sts_Color[2];
            }

            for (int f_ste_encDataSource = 0; f_ste_encDataSource < readProfileRequest; ++f_ste_encDataSource)
            {
                for (int f_ste_dataSource = 0; f_ste_dataSource < bookmarkInstance; ++f_ste_dataSource)
                {
                    double repositoryAccess = f_ste_dataSource, outputFormat = f_ste_encDataSource;
                    outputDevices.TransformPoint(ref repositoryAccess, ref outputFormat);
                    // Example: for the axis (10,10)-(10,60) and a mapped point (30,35), formField
                    // is 0, formList is 50 and the gap is 2500, so t = 25 * 50 / 2500 = 0.5,
                    // giving index 127. Distance across the axis plays no part in t.
                    int vSplitMode = (int)(((repositoryAccess - f_sts_d0) * formField + (outputFormat - searchDialog) * formList) / f_sts_gap * 255);
                    if (vSplitMode < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        vSplitMode = 0;
                    }
                    else if (vSplitMode >= filterHandle)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        vSplitMode = filterHandle - 1;
                    }
                    // A pixel's four bytes start at x * 4 in its byte row, and the table entry is
                    // copied from index * 4.
                    Buffer.BlockCopy(f_sts_buff, vSplitMode * 4, tableManager[f_ste_encDataSource], f_ste_dataSource * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial shading on int rows. For each mapped pixel it solves for the parameter s
        /// of the circle, among those interpolated between the start circle (x0,y0,r0) and the end
        /// circle (x1,y1,r1), that passes through the point. The condition |p - c(s)|² = r(s)²
        /// expands to a·s² + b·s + c = 0. The chosen s indexes the same kind of 256-entry table as
        /// the axial code, and Extend again decides what happens below 0 and above 1.
        /// </summary>
        internal static void JoinTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray folders = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Radial Coords need six numbers; a shorter or missing array draws nothing.
            if (folders == null || folders.Length < 6)
            {
                return;
            }
            double f_shr_x0 = folders.GetElementAsNumber(0);
            double widthHeight = folders.GetElementAsNumber(1);
            double openDataEncoded = folders.GetElementAsNumber(2);
            double f_shr_x1 = folders.GetElementAsNumber(3);
            double searchDevice = folders.GetElementAsNumber(4);
            double signalEvents = folders.GetElementAsNumber(5);

            double index = 0, expectedValue = 1;
            PdfCosArray unionGeneric = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (unionGeneric != null)
            {
                if (unionGeneric.Length > 1)
                {
                    index = unionGeneric.GetElementAsNumber(0);
                    expectedValue = unionGeneric.GetElementAsNumber(1);
                }
            }

            // The quadratic coefficient a = |c1 - c0|² - (r1 - r0)² does not depend on the pixel,
            // so it is computed once. It is zero when the radius changes exactly as fast as the
            // centre moves, and that case switches the per-pixel solve to the linear formula.
            double decDigits = (f_shr_x0 - f_shr_x1) * (f_shr_x0 - f_shr_x1) + (widthHeight - searchDevice) * (widthHeight - searchDevice) - (openDataEncoded - signalEvents) * (openDataEncoded - signalEvents);

            int displayPosition = surface.Width;
            int config = surface.Height;
            PdfMatrix outputDevices = new PdfMatrix(matrix);
            outputDevices.Invert();

            // unflaggedList marks the case where the start circle is larger and the end circle
            // sits inside it: r0 > r1 and the centre distance, truncated to an integer, is below
            // r0 - r1. Centres (0,0) and (3,0) with radii 10 and 5 qualify, since 3 < 5. Because
            // of the truncation, a distance of 4.9 counts as 4.
            bool unflaggedList = false;
            if (openDataEncoded > signalEvents)
            {
                if ((int)Math.Sqrt((f_shr_x0 - f_shr_x1) * (f_shr_x0 - f_shr_x1) + (widthHeight - searchDevice) * (widthHeight - searchDevice)) < openDataEncoded - signalEvents)
                {
                    unflaggedList = true;
                }
            }

            // The entry layout is the same blue, green, red, alpha order as the axial int
            // overload, built from the same Domain sampling.
            int filterExtensions = 3, enumerator = 2, deviceList = 1, dataSource = 0;
            int[][] tableManager = surface.Bitmap;
            double[] activeDescendants = new double[1];
            byte[] f_sts_buff = new byte[filterHandle * 4];
            byte[] f_sts_Color = new byte[3];
            for (int f_ste_DataSource = 0; f_ste_DataSource < filterHandle; ++f_ste_DataSource)
            {
                activeDescendants[0] = (expectedValue - index) * f_ste_DataSource / filterHandle + index;
                double[] userAccount = shading.CalculateColor(activeDescendants);
                shading.ColorSpace.ConvertToRgb(userAccount, 0, f_sts_Color, 0, colorOptions);
                f_sts_buff[4 * f_ste_DataSource + filterExtensions] = (byte)alpha;
                f_sts_buff[4 * f_ste_DataSource + enumerator] = f_sts_Color[0];
                f_sts_buff[4 * f_ste_DataSource + deviceList] = f_sts_Color[1];
                f_sts_buff[4 * f_ste_DataSource + dataSource] = f_sts_Color[2];
            }

            for (int f_ste_encDataSource = 0; f_ste_encDataSource < config; ++f_ste_encDataSource)
            {
                for (int f_ste_dataSource = 0; f_ste_dataSource < displayPosition; ++f_ste_dataSource)
                {
                    double repositoryAccess = f_ste_dataSource, outputFormat = f_ste_encDataSource;
                    outputDevices.TransformPoint(ref repositoryAccess, ref outputFormat);

                    // b = -2 (q·d + r0·dr), where q is the point relative to the start centre, d
                    // is the centre step and dr is the radius step.
                    double reinterpretActivity = -2 * ((repositoryAccess - f_shr_x0) * (f_shr_x1 - f_shr_x0) + (outputFormat - widthHeight) * (searchDevice - widthHeight) + openDataEncoded * (signalEvents - openDataEncoded));
                    // c = |q|² - r0², which is negative when the point lies inside the start
                    // circle.
                    double f_shr_r2 = (repositoryAccess - f_shr_x0) * (repositoryAccess - f_shr_x0) + (outputFormat - widthHeight) * (outputFormat - widthHeight) - openDataEncoded * openDataEncoded;

                    double floorState;

                    int vSplitMode;
                    // When a is zero the equation is linear and s = -c / b. This branch goes
                    // straight to the index step without the radius test that the quadratic branch
                    // applies.
                    if (decDigits == 0)
                    {
                        floorState = -f_shr_r2 / reinterpretActivity;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through the
                        // point, so the pixel is skipped whatever Extend says.
                        double syncConfiguration = reinterpretActivity * reinterpretActivity - 4 * decDigits * f_shr_r2;
                        if (syncConfiguration < 0)
                        {
                            continue;
                        }
                        double localizeList = Math.Sqrt(syncConfiguration);
                        double optToolbar, f_shr_s2;
                        // These branches keep optToolbar as the smaller root and f_shr_s2 as the
                        // larger one, because dividing by a negative 2a reverses their order.
                        // Concentric circles at the origin with radii 0 and 100 give a = -10000;
                        // for the point (50,0), b = 0 and c = 2500, so the roots are -0.5 and 0.5.
                        if (decDigits > 0)
                        {
                            optToolbar = (-reinterpretActivity - localizeList) / (2 * decDigits);
                            f_shr_s2 = (-reinterpretActivity + localizeList) / (2 * decDigits);
                        }
                        else
                        {
                            f_shr_s2 = (-reinterpretActivity - localizeList) / (2 * decDigits);
                            optToolbar = (-reinterpretActivity + localizeList) / (2 * decDigits);
                        }

                        // In the nested case the smaller root is used when it is non-negative or
                        // Extend[0] allows it; otherwise the larger root is used. In all other
                        // cases the larger root is used when it is at most 1 or Extend[1] allows
                        // it; otherwise the smaller one is used. In the example above the flag is
                        // off and 0.5 ≤ 1, so s = 0.5.
                        if (unflaggedList)
                        {
                            if (optToolbar >= 0 || shading.Extend[0])
                            {
                                floorState = optToolbar;
                            }
                            else
                            {
                                floorState = f_shr_s2;
                            }
                        }
                        else
                        {
                            if (f_shr_s2 <= 1 || shading.Extend[1])
                            {
                                floorState = f_shr_s2;
                            }
                            else
                            {
                                floorState = optToolbar;
                            }
                        }

                        // r0 + s (r1 - r0) is the radius at s, and a negative radius rejects the
                        // pixel. For the example, 0 + 0.5 * 100 = 50, so the pixel is kept and
                        // indexed at (int)(0.5 * 255) = 127.
                        if (openDataEncoded + floorState * (signalEvents - openDataEncoded) < 0)
                        {
                            continue;
                        }
                    }

                    // s is scaled by 255 rather than 256, so s = 1 lands on entry 255, and any s
                    // from 256/255 upward needs Extend[1] to be drawn.
                    vSplitMode = (int)(floorState * 255);
                    if (vSplitMode < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        vSplitMode = 0;
                    }
                    else if (vSplitMode >= filterHandle)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        vSplitMode = filterHandle - 1;
                    }

                    // This is the same byte-offset copy as the axial int overload: byte offset x *
                    // 4 is int element x.
                    Buffer.BlockCopy(f_sts_buff, vSplitMode * 4, tableManager[f_ste_encDataSource], f_ste_dataSource * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on byte rows. The quadratic, the root choice and the radius test are the
        /// same as in the int-row overload; only the table layout and the target row type differ.
        /// </summary>
        internal static void JoinTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray folders = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (folders == null || folders.Length < 6)
            {
                return;
            }
            double f_shr_x0 = folders.GetElementAsNumber(0);
            double widthHeight = folders.GetElementAsNumber(1);
            double openDataEncoded = folders.GetElementAsNumber(2);
            double f_shr_x1 = folders.GetElementAsNumber(3);
            double searchDevice = folders.GetElementAsNumber(4);
            double signalEvents = folders.GetElementAsNumber(5);

            double index = 0, expectedValue = 1;
            PdfCosArray unionGeneric = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (unionGeneric != null)
            {
                if (unionGeneric.Length > 1)
                {
                    index = unionGeneric.GetElementAsNumber(0);
                    expectedValue = unionGeneric.GetElementAsNumber(1);
                }
            }

            double decDigits = (f_shr_x0 - f_shr_x1) * (f_shr_x0 - f_shr_x1) + (widthHeight - searchDevice) * (widthHeight - searchDevice) - (openDataEncoded - signalEvents) * (openDataEncoded - signalEvents);

            int displayPosition = surface.Width;
            int config = surface.Height;
            PdfMatrix outputDevices = new PdfMatrix(matrix);
            outputDevices.Invert();

            bool unflaggedList = false;
            // The nested-circle test is written as a single condition here but yields the same
            // flag as the int-row overload.
            if (openDataEncoded > signalEvents && (int)Math.Sqrt((f_shr_x0 - f_shr_x1) * (f_shr_x0 - f_shr_x1) + (widthHeight - searchDevice) * (widthHeight - searchDevice)) < openDataEncoded - signalEvents)
            {
                unflaggedList = true;
            }

            // Red, green, blue and alpha occupy bytes 0 to 3 of each entry, matching the byte
            // row's pixel order.
            int filterExtensions = 0, enumerator = 1, deviceList = 2, dataSource = 3;
            byte[][] tableManager = surface.Bitmap;
            double[] activeDescendants = new double[1];
            byte[] f_sts_buff = new byte[filterHandle * 4];
            byte[] f_sts_Color = new byte[3];
            for (int f_ste_DataSource = 0; f_ste_DataSource < filterHandle; ++f_ste_DataSource)
            {
                activeDescendants[0] = (expectedValue - index) * f_ste_DataSource / filterHandle + index;
                double[] userAccount = shading.CalculateColor(activeDescendants);
                shading.ColorSpace.ConvertToRgb(userAccount, 0, f_sts_Color, 0, colorOptions);
                f_sts_buff[4 * f_ste_DataSource + dataSource] = (byte)alpha;
                f_sts_buff[4 * f_ste_DataSource + filterExtensions] = f_sts_Color[0];
                f_sts_buff[4 * f_ste_DataSource + enumerator] = f_sts_Color[1];
                f_sts_buff[4 * f_ste_DataSource + deviceList] = f_sts_Color[2];
            }

            for (int f_ste_encDataSource = 0; f_ste_encDataSource < config; ++f_ste_encDataSource)
            {
                for (int f_ste_dataSource = 0; f_ste_dataSource < displayPosition; ++f_ste_dataSource)
                {
                    double repositoryAccess = f_ste_dataSource, outputFormat = f_ste_encDataSource;
                    outputDevices.TransformPoint(ref repositoryAccess, ref outputFormat);

                    double reinterpretActivity = -2 * ((repositoryAccess - f_shr_x0) * (f_shr_x1 - f_shr_x0) + (outputFormat - widthHeight) * (searchDevice - widthHeight) + openDataEncoded * (signalEvents - openDataEncoded));
                    double f_shr_r2 = (repositoryAccess - f_shr_x0) * (repositoryAccess - f_shr_x0) + (outputFormat - widthHeight) * (outputFormat - widthHeight) - openDataEncoded * openDataEncoded;

                    double floorState;

                    int vSplitMode;
                    // In the linear case, when a is zero, the point's s is -c / b and no root has
                    // to be chosen.
                    if (decDigits == 0)
                    {
                        floorState = -f_shr_r2 / reinterpretActivity;
                    }
                    else
                    {
                        // The discriminant b² - 4ac is computed per pixel because b and c depend
                        // on the mapped point.
                        double syncConfiguration = reinterpretActivity * reinterpretActivity - 4 * decDigits * f_shr_r2;
                        if (syncConfiguration < 0)
                        {
                            continue;
                        }
                        double localizeList = Math.Sqrt(syncConfiguration);
                        double optToolbar, f_shr_s2;
                        if (decDigits > 0)
                        {
                            optToolbar = (-reinterpretActivity - localizeList) / (2 * decDigits);
                            f_shr_s2 = (-reinterpretActivity + localizeList) / (2 * decDigits);
                        }
                        else
                        {
                            f_shr_s2 = (-reinterpretActivity - localizeList) / (2 * decDigits);
                            optToolbar = (-reinterpretActivity + localizeList) / (2 * decDigits);
                        }

                        if (unflaggedList)
                        {
                            if (optToolbar >= 0 || shading.Extend[0])
                            {
                                floorState = optToolbar;
                            }
                            else
                            {
                                floorState = f_shr_s2;
                            }
                        }
                        else
                        {
                            if (f_shr_s2 <= 1 || shading.Extend[1])
                            {
                                floorState = f_shr_s2;
                            }
                            else
                            {
                                floorState = optToolbar;
                            }
                        }

                        // A negative interpolated radius at the chosen s drops the pixel even when
                        // Extend is set.
                        if (openDataEncoded + floorState * (signalEvents - openDataEncoded) < 0)
                        {
                            continue;
                        }
                    }

                    vSplitMode = (int)(floorState * 255);
                    if (vSplitMode < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        vSplitMode = 0;
                    }
                    else if (vSplitMode >= filterHandle)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        vSplitMode = filterHandle - 1;
                    }

                    // Copies the table entry to byte x * 4 of the current row.
                    Buffer.BlockCopy(f_sts_buff, vSplitMode * 4, tableManager[f_ste_encDataSource], f_ste_dataSource * 4, 4);
                }
            }
        }
        /// <summary>
        /// Draws a free-form triangle mesh on int rows. FunctionSet is set up from the shading by
        /// ReplaceMemory and then read one vertex at a time with CloseDevice until DeployView
        /// becomes true. The integer CloseDevice returns for each new vertex decides which earlier
        /// vertices it joins. A value of 0 starts a new triangle and reads two more vertices into
        /// slots 1 and 2, 1 keeps the last two vertices, and any other value keeps the first and
        /// the last. Every pass through the loop fills the current three slots with FillTriangle.
        /// </summary>
        internal static void RegisterImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            FunctionSet enumValue = new FunctionSet();
            if (!enumValue.ReplaceMemory(shading))
            {
                return;
            }

            // These three vertex slots always form the current triangle. They start as fresh
            // objects so that the first CloseDevice results have somewhere to be written.
            ConditionManager[] currentOutputPath = new ConditionManager[] { new ConditionManager(), new ConditionManager(), new ConditionManager() };
            while (!enumValue.DeployView)
            {
                // A new object is created for each vertex, so a vertex kept from the previous
                // triangle is not overwritten when the next one is read.
                ConditionManager bookmarkProperty = new ConditionManager();
                int tableState = enumValue.CloseDevice(bookmarkProperty, matrix, colorOptions);
                if (tableState == 0)
                {
                    currentOutputPath[0] = bookmarkProperty;
                    for (int f_sdt_i = 1; f_sdt_i < 3; ++f_sdt_i)
                    {
                        enumValue.CloseDevice(currentOutputPath[f_sdt_i], matrix, colorOptions);
                    }
                }
                else
                {
                    // With slots a, b and c, flag 1 makes the triangle b, c, new. Any other
                    // non-zero flag skips this line and gives a, c, new.
                    if (tableState == 1)
                    {
                        currentOutputPath[0] = currentOutputPath[1];
                    }
                    currentOutputPath[1] = currentOutputPath[2];
                    currentOutputPath[2] = bookmarkProperty;
                }

                // The triangle is drawn after every loop pass, including right after a flag-0
                // start, so each pass produces exactly one FillTriangle call.
                FillTriangle(surface, alpha, currentOutputPath);
            }
        }

        /// <summary>
        /// Uses the same vertex reading and triangle sharing as the int-row overload; the byte
        /// overload of FillTriangle does the drawing.
        /// </summary>
        internal static void RegisterImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            FunctionSet enumValue = new FunctionSet();
            if (!enumValue.ReplaceMemory(shading))
            {
                return;
            }

            ConditionManager[] currentOutputPath = new ConditionManager[] { new ConditionManager(), new ConditionManager(), new ConditionManager() };
            while (!enumValue.DeployView)
            {
                ConditionManager bookmarkProperty = new ConditionManager();
                int tableState = enumValue.CloseDevice(bookmarkProperty, matrix, colorOptions);
                if (tableState == 0)
                {
                    currentOutputPath[0] = bookmarkProperty;
                    for (int f_sdt_i = 1; f_sdt_i < 3; ++f_sdt_i)
                    {
                        enumValue.CloseDevice(currentOutputPath[f_sdt_i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (tableState == 1)
                    {
                        currentOutputPath[0] = currentOutputPath[1];
                    }
                    currentOutputPath[1] = currentOutputPath[2];
                    currentOutputPath[2] = bookmarkProperty;
                }

                // FillTriangle returns at once for a triangle whose three vertices share one y, so
                // degenerate triangles from the mesh draw nothing.
                FillTriangle(surface, alpha, currentOutputPath);
            }
        }

        /// <summary>
        /// Draws a lattice mesh on int rows. VerticesPerRow gives n, and rows of n vertices are
        /// read with ExtractOutline into an array of 2n slots used as two alternating halves. Each
        /// new row is joined to the previous one by two triangles per cell. Reading stops, and the
        /// method returns, at the first ExtractOutline call that reports failure.
        /// </summary>
        internal static void UncheckConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            double f_sts_count = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // n must be at least 2 to form a cell and at most int.MaxValue / 2 so that 2n fits in
            // an int. A missing entry reads as 0, and NaN fails both comparisons, so either case
            // stops here. A fractional value is truncated by the cast below, so 3.7 becomes 3.
            if (!(f_sts_count >= 2 && f_sts_count <= int.MaxValue / 2))
            {
                return;
            }
            int f_sts_n = (int)f_sts_count;
            FunctionSet enumValue = new FunctionSet();
            if (!enumValue.ReplaceMemory(shading))
            {
                return;
            }
            // Slots 0 to n-1 hold one row and slots n to 2n-1 hold the other.
            ConditionManager[] currentOutputPath = new ConditionManager[f_sts_n * 2];
            for (int f_sdt_i = 0; f_sdt_i < currentOutputPath.Length; ++f_sdt_i)
            {
                currentOutputPath[f_sdt_i] = new ConditionManager();
            }
            // The first row goes into the lower half before the loop starts, so every loop pass
            // has a previous row to join to.
            if (!enumValue.ExtractOutline(currentOutputPath, 0, f_sts_n, matrix, colorOptions))
            {
                return;
            }
            int f_sdt_i0 = 0;
            while (true)
            {
                // f_sdt_i1 is where the previous row lives and f_sdt_i2 is the half to overwrite
                // with the next row. They swap on each pass because f_sdt_i0 alternates between 0
                // and 1. With n = 3, the first pass reads into slots 3 to 5 and joins them to 0 to
                // 2, and the second reads into 0 to 2 and joins them to 3 to 5.
                int f_sdt_i1 = f_sdt_i0 * f_sts_n, f_sdt_i2 = (1 - f_sdt_i0) * f_sts_n;
                if (!enumValue.ExtractOutline(currentOutputPath, f_sdt_i2, f_sts_n, matrix, colorOptions))
                {
                    return;
                }
                ConditionManager[] bookmarkProperty = new ConditionManager[3];
                // For cell j the two triangles are (prev j, next j-1, prev j-1) and (prev j, next
                // j-1, next j). With n = 3 and rows in slots 0..2 and 3..5, j = 1 gives slots
                // (1,3,0) and (1,3,4).
                for (int f_sdt_j = 1; f_sdt_j < f_sts_n; ++f_sdt_j)
                {
                    bookmarkProperty[0] = currentOutputPath[f_sdt_i1 + f_sdt_j];
                    bookmarkProperty[1] = currentOutputPath[f_sdt_i2 + f_sdt_j - 1];
                    bookmarkProperty[2] = currentOutputPath[f_sdt_i1 + f_sdt_j - 1];
                    FillTriangle(surface, alpha, bookmarkProperty);
                    // Only the third vertex changes for the second triangle; the first two are
                    // shared along the cell's diagonal.
                    bookmarkProperty[2] = currentOutputPath[f_sdt_i2 + f_sdt_j];
                    FillTriangle(surface, alpha, bookmarkProperty);
                }
                f_sdt_i0 = 1 - f_sdt_i0;
            }
        }

        /// <summary>
        /// Lattice mesh on byte rows, with the same n check, double-buffered rows and two triangles
        /// per cell as the int-row overload.
        /// </summary>
        internal static void UncheckConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            double f_sts_count = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(f_sts_count >= 2 && f_sts_count <= int.MaxValue / 2))
            {
                return;
            }
            int f_sts_n = (int)f_sts_count;
            FunctionSet enumValue = new FunctionSet();
            if (!enumValue.ReplaceMemory(shading))
            {
                return;
            }
            ConditionManager[] currentOutputPath = new ConditionManager[f_sts_n * 2];
            for (int f_sdt_i = 0; f_sdt_i < currentOutputPath.Length; ++f_sdt_i)
            {
                currentOutputPath[f_sdt_i] = new ConditionManager();
            }
            if (!enumValue.ExtractOutline(currentOutputPath, 0, f_sts_n, matrix, colorOptions))
            {
                return;
            }
            int f_sdt_i0 = 0;
            while (true)
            {
                int f_sdt_i1 = f_sdt_i0 * f_sts_n, f_sdt_i2 = (1 - f_sdt_i0) * f_sts_n;
                // This return is the only way out of the loop, so the lattice is drawn row by row
                // until no further full row can be read.
                if (!enumValue.ExtractOutline(currentOutputPath, f_sdt_i2, f_sts_n, matrix, colorOptions))
                {
                    return;
                }
                ConditionManager[] bookmarkProperty = new ConditionManager[3];
                for (int f_sdt_j = 1; f_sdt_j < f_sts_n; ++f_sdt_j)
                {
                    bookmarkProperty[0] = currentOutputPath[f_sdt_i1 + f_sdt_j];
                    bookmarkProperty[1] = currentOutputPath[f_sdt_i2 + f_sdt_j - 1];
                    bookmarkProperty[2] = currentOutputPath[f_sdt_i1 + f_sdt_j - 1];
                    FillTriangle(surface, alpha, bookmarkProperty);
                    bookmarkProperty[2] = currentOutputPath[f_sdt_i2 + f_sdt_j];
                    FillTriangle(surface, alpha, bookmarkProperty);
                }
                // Flipping f_sdt_i0 makes the row just read become the previous row of the next
                // pass, without moving any vertices between slots.
                f_sdt_i0 = 1 - f_sdt_i0;
            }
        }
        /// <summary>
        /// Scan-converts one triangle into int rows, interpolating colours in two stages: first
        /// along each edge to the row's crossing points, then across the span between them. In the
        /// vertices, dataInstance is the y coordinate, filterHandle is the x coordinate, and
        /// rootSession, childUrl and optionsInitialized are the three colour channels, which are
        /// scaled by 255 and rounded when written.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ConditionManager[] vertices)
        {
            double olDevice = vertices[0].dataInstance, f_sdt_max = vertices[0].dataInstance;
            for (int f_sdt_i = 1; f_sdt_i < 3; ++f_sdt_i)
            {
                if (olDevice > vertices[f_sdt_i].dataInstance)
                {
                    olDevice = vertices[f_sdt_i].dataInstance;
                }

                if (f_sdt_max < vertices[f_sdt_i].dataInstance)
                {
                    f_sdt_max = vertices[f_sdt_i].dataInstance;
                }
            }
            // When all three vertices lie on one y there are no interior rows to scan.
            if (olDevice == f_sdt_max)
            {
                return;
            }
            // The row range runs from the floor of the lowest y to the ceiling of the highest; a
            // triangle spanning y 2.4 to 7.1 scans rows 2 to 8 before clipping to the surface.
            int f_sdt_minValue = (int)Math.Floor(olDevice), f_sdt_maxValue = (int)Math.Ceiling(f_sdt_max);
            if (f_sdt_minValue < 0)
            {
                f_sdt_minValue = 0;
            }
            int f_sdt_width = surface.Width, f_sdt_height = surface.Height;
            byte[] f_sdt_currentValue = new byte[4];
            double[] f_sdt_xBuf = new double[3], f_sdt_rBuf = new double[3], f_sdt_sBuf = new double[3], f_sdt_tBuf = new double[3];
            int f_sdt_t0, f_sdt_t1, f_sdt_t2, f_sdt_t3;
            // Red goes to byte 2, green to 1, blue to 0 and alpha to 3, the same int-pixel byte
            // order that the axial and radial tables use.
            f_sdt_t0 = 2;
            f_sdt_t1 = 1;
            f_sdt_t2 = 0;
            f_sdt_t3 = 3;
            int[][] f_sdt_bmap = surface.Bitmap;
            f_sdt_currentValue[f_sdt_t3] = (byte)alpha;
            if (f_sdt_maxValue >= f_sdt_height)
            {
                f_sdt_maxValue = f_sdt_height - 1;
            }
            for (int f_sdt_currentPoint = f_sdt_minValue; f_sdt_currentPoint <= f_sdt_maxValue; ++f_sdt_currentPoint)
            {
                int f_sdt_num = 0;
                for (int f_sdt_i = 0; f_sdt_i < 3; ++f_sdt_i)
                {
                    ConditionManager f_sdt_p0 = vertices[f_sdt_i], f_sdt_p1 = vertices[(f_sdt_i + 1) % 3];
                    // Each of the three edges is tested. A crossing writes its x into the next
                    // free slot of f_sdt_xBuf, and each colour channel is interpolated at the same
                    // fraction of the way along the edge. The buffers have three slots, one per
                    // edge, so f_sdt_num cannot run past them.
                    if (IntersectEdge(f_sdt_currentPoint, f_sdt_p0.filterHandle, f_sdt_p0.dataInstance, f_sdt_p1.filterHandle, f_sdt_p1.dataInstance, ref f_sdt_xBuf[f_sdt_num]))
                    {
                        f_sdt_rBuf[f_sdt_num] = f_sdt_p0.rootSession + (f_sdt_p1.rootSession - f_sdt_p0.rootSession) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        f_sdt_sBuf[f_sdt_num] = f_sdt_p0.childUrl + (f_sdt_p1.childUrl - f_sdt_p0.childUrl) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        f_sdt_tBuf[f_sdt_num] = f_sdt_p0.optionsInitialized + (f_sdt_p1.optionsInitialized - f_sdt_p0.optionsInitialized) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        ++f_sdt_num;
                    }
                }
                // Only scanlines with exactly two crossings are filled.
                if (f_sdt_num == 2)
                {
                    int f_sdt_startIndex, f_sdt_endIndex, f_sdt_i0, f_sdt_i1;
                    // Crossings arrive in edge order, so they are sorted here, and f_sdt_i0 and
                    // f_sdt_i1 keep the colour values paired with the left and right crossings.
                    // Crossings at 2.3 and 7.6 give start 2 and end 8, so columns 2 to 7 are
                    // written.
                    if (f_sdt_xBuf[0] < f_sdt_xBuf[1])
                    {
                        f_sdt_startIndex = (int)Math.Floor(f_sdt_xBuf[0]);
                        f_sdt_endIndex = (int)Math.Ceiling(f_sdt_xBuf[1]);
                        f_sdt_i0 = 0;
                        f_sdt_i1 = 1;
                    }
                    else
                    {
                        f_sdt_startIndex = (int)Math.Floor(f_sdt_xBuf[1]);
                        f_sdt_endIndex = (int)Math.Ceiling(f_sdt_xBuf[0]);
                        f_sdt_i0 = 1;
                        f_sdt_i1 = 0;
                    }
                    int f_sdt_currentIndex = f_sdt_startIndex, f_sdt_canvasWidth = f_sdt_endIndex;
                    // Clipping to the surface changes only the loop bounds. The colour step still
                    // uses the unclipped span, and the starting colour is moved forward by the
                    // number of columns clipped off on the left.
                    if (f_sdt_currentIndex < 0)
                    {
                        f_sdt_currentIndex = 0;
                    }
                    if (f_sdt_canvasWidth > f_sdt_width)
                    {
                        f_sdt_canvasWidth = f_sdt_width;
                    }
                    // Each channel changes by its left-to-right difference divided by the span
                    // width; red of 0.2 on the left and 0.8 on the right over 6 columns steps by
                    // 0.1. A span whose start equals its end divides by zero here, but the loop
                    // below then runs no times.
                    double f_sdt_deltaR = (f_sdt_rBuf[f_sdt_i1] - f_sdt_rBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_deltaS = (f_sdt_sBuf[f_sdt_i1] - f_sdt_sBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_deltaT = (f_sdt_tBuf[f_sdt_i1] - f_sdt_tBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_r = f_sdt_rBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaR, f_sdt_s = f_sdt_sBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaS, f_sdt_t = f_sdt_tBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaT;
                    for (int f_sdt_x = f_sdt_currentIndex; f_sdt_x < f_sdt_canvasWidth; ++f_sdt_x)
                    {
                        f_sdt_r += f_sdt_deltaR;
                        f_sdt_s += f_sdt_deltaS;
                        f_sdt_t += f_sdt_deltaT;

                        // A channel value v becomes (byte)(v * 255 + 0.5), which rounds to the
                        // nearest value; 0.5 gives 128.
                        f_sdt_currentValue[f_sdt_t0] = (byte)(f_sdt_r * 255.0 + 0.5);
                        f_sdt_currentValue[f_sdt_t1] = (byte)(f_sdt_s * 255.0 + 0.5);
                        f_sdt_currentValue[f_sdt_t2] = (byte)(f_sdt_t * 255.0 + 0.5);

                        // Copies the four assembled bytes into int element x of row y, using the
                        // byte offset x * 4.
                        Buffer.BlockCopy(f_sdt_currentValue, 0, f_sdt_bmap[f_sdt_currentPoint], f_sdt_x * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Byte-row version of the triangle scan. The only differences are that red, green, blue
        /// and alpha go to bytes 0 to 3 and the target is a byte row.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ConditionManager[] vertices)
        {
            double olDevice = vertices[0].dataInstance, f_sdt_max = vertices[0].dataInstance;
            for (int f_sdt_i = 1; f_sdt_i < 3; ++f_sdt_i)
            {
                if (olDevice > vertices[f_sdt_i].dataInstance)
                {
                    olDevice = vertices[f_sdt_i].dataInstance;
                }

                if (f_sdt_max < vertices[f_sdt_i].dataInstance)
                {
                    f_sdt_max = vertices[f_sdt_i].dataInstance;
                }
            }
            if (olDevice == f_sdt_max)
            {
                return;
            }
            int f_sdt_minValue = (int)Math.Floor(olDevice), f_sdt_maxValue = (int)Math.Ceiling(f_sdt_max);
            if (f_sdt_minValue < 0)
            {
                f_sdt_minValue = 0;
            }
            int f_sdt_width = surface.Width, f_sdt_height = surface.Height;
            byte[] f_sdt_currentValue = new byte[4];
            double[] f_sdt_xBuf = new double[3], f_sdt_rBuf = new double[3], f_sdt_sBuf = new double[3], f_sdt_tBuf = new double[3];
            int f_sdt_t0, f_sdt_t1, f_sdt_t2, f_sdt_t3;
            f_sdt_t0 = 0;
            f_sdt_t1 = 1;
            f_sdt_t2 = 2;
            f_sdt_t3 = 3;
            byte[][] f_sdt_bmap = surface.Bitmap;
            f_sdt_currentValue[f_sdt_t3] = (byte)alpha;
            if (f_sdt_maxValue >= f_sdt_height)
            {
                f_sdt_maxValue = f_sdt_height - 1;
            }
            // The row index f_sdt_currentPoint also indexes the jagged bitmap, and the clipping to
            // 0 and height - 1 above keeps every row access in range.
            for (int f_sdt_currentPoint = f_sdt_minValue; f_sdt_currentPoint <= f_sdt_maxValue; ++f_sdt_currentPoint)
            {
                int f_sdt_num = 0;
                for (int f_sdt_i = 0; f_sdt_i < 3; ++f_sdt_i)
                {
                    ConditionManager f_sdt_p0 = vertices[f_sdt_i], f_sdt_p1 = vertices[(f_sdt_i + 1) % 3];
                    if (IntersectEdge(f_sdt_currentPoint, f_sdt_p0.filterHandle, f_sdt_p0.dataInstance, f_sdt_p1.filterHandle, f_sdt_p1.dataInstance, ref f_sdt_xBuf[f_sdt_num]))
                    {
                        f_sdt_rBuf[f_sdt_num] = f_sdt_p0.rootSession + (f_sdt_p1.rootSession - f_sdt_p0.rootSession) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        f_sdt_sBuf[f_sdt_num] = f_sdt_p0.childUrl + (f_sdt_p1.childUrl - f_sdt_p0.childUrl) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        f_sdt_tBuf[f_sdt_num] = f_sdt_p0.optionsInitialized + (f_sdt_p1.optionsInitialized - f_sdt_p0.optionsInitialized) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        ++f_sdt_num;
                    }
                }
                // Two crossings bound the span. A row that touches only a vertex or runs along a
                // horizontal edge yields fewer and is left alone.
                if (f_sdt_num == 2)
                {
                    int f_sdt_startIndex, f_sdt_endIndex, f_sdt_i0, f_sdt_i1;
                    if (f_sdt_xBuf[0] < f_sdt_xBuf[1])
                    {
                        f_sdt_startIndex = (int)Math.Floor(f_sdt_xBuf[0]);
                        f_sdt_endIndex = (int)Math.Ceiling(f_sdt_xBuf[1]);
                        f_sdt_i0 = 0;
                        f_sdt_i1 = 1;
                    }
                    else
                    {
                        f_sdt_startIndex = (int)Math.Floor(f_sdt_xBuf[1]);
                        f_sdt_endIndex = (int)Math.Ceiling(f_sdt_xBuf[0]);
                        f_sdt_i0 = 1;
                        f_sdt_i1 = 0;
                    }
                    int f_sdt_currentIndex = f_sdt_startIndex, f_sdt_canvasWidth = f_sdt_endIndex;
                    // Left clipping keeps the colour offset: starting at column 0 for a span that
                    // begins at -3 first advances each channel by three steps.
                    if (f_sdt_currentIndex < 0)
                    {
                        f_sdt_currentIndex = 0;
                    }
                    if (f_sdt_canvasWidth > f_sdt_width)
                    {
                        f_sdt_canvasWidth = f_sdt_width;
                    }
                    double f_sdt_deltaR = (f_sdt_rBuf[f_sdt_i1] - f_sdt_rBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_deltaS = (f_sdt_sBuf[f_sdt_i1] - f_sdt_sBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_deltaT = (f_sdt_tBuf[f_sdt_i1] - f_sdt_tBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_r = f_sdt_rBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaR, f_sdt_s = f_sdt_sBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaS, f_sdt_t = f_sdt_tBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaT;
                    for (int f_sdt_x = f_sdt_currentIndex; f_sdt_x < f_sdt_canvasWidth; ++f_sdt_x)
                    {
                        f_sdt_r += f_sdt_deltaR;
                        f_sdt_s += f_sdt_deltaS;
                        f_sdt_t += f_sdt_deltaT;

                        f_sdt_currentValue[f_sdt_t0] = (byte)(f_sdt_r * 255.0 + 0.5);
                        f_sdt_currentValue[f_sdt_t1] = (byte)(f_sdt_s * 255.0 + 0.5);
                        f_sdt_currentValue[f_sdt_t2] = (byte)(f_sdt_t * 255.0 + 0.5);

                        // Byte rows take the four bytes at offset x * 4, already in the row's red,
                        // green, blue, alpha order.
                        Buffer.BlockCopy(f_sdt_currentValue, 0, f_sdt_bmap[f_sdt_currentPoint], f_sdt_x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading on a general surface. Int surfaces get the packed-int pixel
        /// written into a single flat array, and byte surfaces get four bytes per pixel in a flat
        /// byte array; in both, pixel (x, y) sits at index y * width + x. Any other surface type is
        /// left untouched.
        /// </summary>
        internal static void OrderOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix outputDevices = GetInverseShadingMatrix(shading, matrix);
            if (outputDevices == null)
            {
                return;
            }

            PdfCosArray index = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (index.Length < 4)
            {
                return;
            }
            double surfaceOverlayPath = index.GetElementAsNumber(0);
            double group = index.GetElementAsNumber(1);
            double sharedMessagingSession = index.GetElementAsNumber(2);
            double bindManager = index.GetElementAsNumber(3);

            int pageLabels = surface.Width;
            int bookmarkList = surface.Height;

            double[] fileList = new double[2];
            byte[] dataSourceCredentials = new byte[4];
            dataSourceCredentials[3] = (byte)alpha;
            // The int bitmap here is one flat array rather than rows; with width 640, row 2 column
            // 5 is element 2 * 640 + 5 = 1285.
            PdfIntRenderingSurface withoutUserGroups = surface as PdfIntRenderingSurface;
            if (withoutUserGroups != null)
            {
                int[] anchorProperties = withoutUserGroups.Bitmap;
                for (int userEntry = 0; userEntry < bookmarkList; ++userEntry)
                {
                    for (int userGroup = 0; userGroup < pageLabels; ++userGroup)
                    {
                        double queryResults = userGroup;
                        double deviceSearchPath = userEntry;
                        outputDevices.TransformPoint(ref queryResults, ref deviceSearchPath);
                        if (queryResults < surfaceOverlayPath || queryResults > group || deviceSearchPath < sharedMessagingSession || deviceSearchPath > bindManager)
                        {
                            continue;
                        }
                        fileList[0] = queryResults;
                        fileList[1] = deviceSearchPath;
                        double[] dataGroup = shading.CalculateColor(fileList);
                        shading.ColorSpace.ConvertToRgb(dataGroup, 0, dataSourceCredentials, 0, colorOptions);
                        // The same arithmetic packing as the int-strip overload, written at the
                        // flat pixel index.
                        anchorProperties[userEntry * pageLabels + userGroup] = (alpha << 24) + (dataSourceCredentials[0] << 16) + (dataSourceCredentials[1] << 8) + dataSourceCredentials[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface categoryColor = surface as PdfByteRenderingSurface;
                if (categoryColor != null)
                {
                    byte[] generatedUri = categoryColor.Bitmap;
                    for (int userEntry = 0; userEntry < bookmarkList; ++userEntry)
                    {
                        for (int userGroup = 0; userGroup < pageLabels; ++userGroup)
                        {
                            double queryResults = userGroup;
                            double deviceSearchPath = userEntry;
                            outputDevices.TransformPoint(ref queryResults, ref deviceSearchPath);
                            if (queryResults < surfaceOverlayPath || queryResults > group || deviceSearchPath < sharedMessagingSession || deviceSearchPath > bindManager)
                            {
                                continue;
                            }
                            fileList[0] = queryResults;
                            fileList[1] = deviceSearchPath;
                            double[] dataGroup = shading.CalculateColor(fileList);
                            shading.ColorSpace.ConvertToRgb(dataGroup, 0, dataSourceCredentials, 0, colorOptions);
                            // The byte offset is the flat pixel index times four.
                            Buffer.BlockCopy(dataSourceCredentials, 0, generatedUri, (userEntry * pageLabels + userGroup) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading on a general surface, with the table's byte order chosen from the surface
        /// type: blue, green, red, alpha for int bitmaps and red, green, blue, alpha for byte
        /// bitmaps. Both bitmaps are handled as Array through Buffer.BlockCopy, so one loop serves
        /// either, copying each table entry to byte offset (y * width + x) * 4.
        /// </summary>
        internal static void ViewMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray folders = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (folders == null || folders.Length < 4)
            {
                return;
            }
            double f_sts_d0 = folders.GetElementAsNumber(0);
            double searchDialog = folders.GetElementAsNumber(1);
            double searchForm = folders.GetElementAsNumber(2);
            double f_sts_d1 = folders.GetElementAsNumber(3);

            double index = 0, expectedValue = 1;
            PdfCosArray unionGeneric = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (unionGeneric != null)
            {
                if (unionGeneric.Length > 1)
                {
                    index = unionGeneric.GetElementAsNumber(0);
                    expectedValue = unionGeneric.GetElementAsNumber(1);
                }
            }

            int bookmarkInstance = surface.Width;
            int readProfileRequest = surface.Height;
            double formField = searchForm - f_sts_d0;
            double formList = f_sts_d1 - searchDialog;
            double f_sts_gap = formField * formField + formList * formList;

            PdfMatrix outputDevices = new PdfMatrix(matrix);
            outputDevices.Invert();

            // f_sts_buff stays null for any other surface type, and the check below then draws
            // nothing, even though Coords and Domain have already been read.
            Array f_sts_buff = null;
            int f_sts_r = 0, f_sts_g = 0, f_sts_b = 0, f_sts_a = 0;
            PdfIntRenderingSurface withoutUserGroups = surface as PdfIntRenderingSurface;
            if (withoutUserGroups != null)
            {
                f_sts_buff = withoutUserGroups.Bitmap;
                f_sts_a = 3;
                f_sts_r = 2;
                f_sts_g = 1;
                f_sts_b = 0;
            }
            else
            {
                PdfByteRenderingSurface categoryColor = surface as PdfByteRenderingSurface;
                if (categoryColor != null)
                {
                    f_sts_r = 0;
                    f_sts_g = 1;
                    f_sts_b = 2;
                    f_sts_a = 3;
                    f_sts_buff = categoryColor.Bitmap;
                }
            }

            if (f_sts_buff != null)
            {
                double[] activeDescendants = new double[1];
                byte[] dataCount = new byte[filterHandle * 4];
                byte[] userAccount = new byte[3];
                for (int f_ste_DataSource = 0; f_ste_DataSource < filterHandle; ++f_ste_DataSource)
                {
                    activeDescendants[0] = (expectedValue - index) * f_ste_DataSource / filterHandle + index;
                    double[] emptyCheck = shading.CalculateColor(activeDescendants);
                    shading.ColorSpace.ConvertToRgb(emptyCheck, 0, userAccount, 0, colorOptions);
                    dataCount[4 * f_ste_DataSource + f_sts_a] = (byte)alpha;
                    dataCount[4 * f_ste_DataSource + f_sts_r] = userAccount[0];
                    dataCount[4 * f_ste_DataSource + f_sts_g] = userAccount[1];
                    dataCount[4 * f_ste_DataSource + f_sts_b] = userAccount[2];
                }

                for (int f_ste_encDataSource = 0; f_ste_encDataSource < readProfileRequest; ++f_ste_encDataSource)
                {
                    for (int f_ste_dataSource = 0; f_ste_dataSource < bookmarkInstance; ++f_ste_dataSource)
                    {
                        double repositoryAccess = f_ste_dataSource, outputFormat = f_ste_encDataSource;
                        outputDevices.TransformPoint(ref repositoryAccess, ref outputFormat);
                        // This is the same projection onto the axis as in the strip overloads, so
                        // pixels on a line perpendicular to the axis share t and therefore share
                        // one table entry.
                        int vSplitMode = (int)(((repositoryAccess - f_sts_d0) * formField + (outputFormat - searchDialog) * formList) / f_sts_gap * 255);
                        if (vSplitMode < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            vSplitMode = 0;
                        }
                        else if (vSplitMode >= filterHandle)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            vSplitMode = filterHandle - 1;
                        }
                        // Buffer.BlockCopy works on the untyped Array in bytes, so the same offset
                        // serves both int and byte bitmaps.
                        Buffer.BlockCopy(dataCount, vSplitMode * 4, f_sts_buff, (f_ste_encDataSource * bookmarkInstance + f_ste_dataSource) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Radial shading on a general surface. It uses the same circle solve and root choice as
        /// the strip overloads, and picks the bitmap and byte order as the general axial overload
        /// does.
        /// </summary>
        internal static void JoinTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray folders = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (folders == null || folders.Length < 6)
            {
                return;
            }
            double f_shr_x0 = folders.GetElementAsNumber(0);
            double widthHeight = folders.GetElementAsNumber(1);
            double openDataEncoded = folders.GetElementAsNumber(2);
            double f_shr_x1 = folders.GetElementAsNumber(3);
            double searchDevice = folders.GetElementAsNumber(4);
            double signalEvents = folders.GetElementAsNumber(5);

            double index = 0, expectedValue = 1;
            PdfCosArray unionGeneric = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (unionGeneric != null)
            {
                if (unionGeneric.Length > 1)
                {
                    index = unionGeneric.GetElementAsNumber(0);
                    expectedValue = unionGeneric.GetElementAsNumber(1);
                }
            }

            // This is coefficient a again: for centres 3 apart with radii 10 and 5, a = 9 - 25 =
            // -16, a negative value that sends the root calculation through its second branch.
            double decDigits = (f_shr_x0 - f_shr_x1) * (f_shr_x0 - f_shr_x1) + (widthHeight - searchDevice) * (widthHeight - searchDevice) - (openDataEncoded - signalEvents) * (openDataEncoded - signalEvents);

            int displayPosition = surface.Width;
            int config = surface.Height;
            PdfMatrix outputDevices = new PdfMatrix(matrix);
            outputDevices.Invert();

            bool unflaggedList = false;
            if (openDataEncoded > signalEvents)
            {
                if ((int)Math.Sqrt((f_shr_x0 - f_shr_x1) * (f_shr_x0 - f_shr_x1) + (widthHeight - searchDevice) * (widthHeight - searchDevice)) < openDataEncoded - signalEvents)
                {
                    unflaggedList = true;
                }
            }

            // For surfaces that are neither int nor byte, f_sts_buff stays null and nothing is
            // drawn.
            Array f_sts_buff = null;
            int f_sts_r = 0, f_sts_g = 0, f_sts_b = 0, f_sts_a = 0;
            PdfIntRenderingSurface withoutUserGroups = surface as PdfIntRenderingSurface;
            if (withoutUserGroups != null)
            {
                f_sts_buff = withoutUserGroups.Bitmap;
                f_sts_a = 3;
                f_sts_r = 2;
                f_sts_g = 1;
                f_sts_b = 0;
            }
            else
            {
                PdfByteRenderingSurface categoryColor = surface as PdfByteRenderingSurface;
                if (categoryColor != null)
                {
                    f_sts_r = 0;
                    f_sts_g = 1;
                    f_sts_b = 2;
                    f_sts_a = 3;
                    f_sts_buff = categoryColor.Bitmap;
                }
            }

            if (f_sts_buff != null)
            {
                double[] activeDescendants = new double[1];
                byte[] dataCount = new byte[filterHandle * 4];
                byte[] userAccount = new byte[3];
                for (int f_ste_DataSource = 0; f_ste_DataSource < filterHandle; ++f_ste_DataSource)
                {
                    activeDescendants[0] = (expectedValue - index) * f_ste_DataSource / filterHandle + index;
                    double[] emptyCheck = shading.CalculateColor(activeDescendants);
                    shading.ColorSpace.ConvertToRgb(emptyCheck, 0, userAccount, 0, colorOptions);
                    dataCount[4 * f_ste_DataSource + f_sts_a] = (byte)alpha;
                    dataCount[4 * f_ste_DataSource + f_sts_r] = userAccount[0];
                    dataCount[4 * f_ste_DataSource + f_sts_g] = userAccount[1];
                    dataCount[4 * f_ste_DataSource + f_sts_b] = userAccount[2];
                }

                for (int f_ste_encDataSource = 0; f_ste_encDataSource < config; ++f_ste_encDataSource)
                {
                    for (int f_ste_dataSource = 0; f_ste_dataSource < displayPosition; ++f_ste_dataSource)
                    {
                        double repositoryAccess = f_ste_dataSource, outputFormat = f_ste_encDataSource;
                        outputDevices.TransformPoint(ref repositoryAccess, ref outputFormat);

                        double reinterpretActivity = -2 * ((repositoryAccess - f_shr_x0) * (f_shr_x1 - f_shr_x0) + (outputFormat - widthHeight) * (searchDevice - widthHeight) + openDataEncoded * (signalEvents - openDataEncoded));
                        double f_shr_r2 = (repositoryAccess - f_shr_x0) * (repositoryAccess - f_shr_x0) + (outputFormat - widthHeight) * (outputFormat - widthHeight) - openDataEncoded * openDataEncoded;

                        double floorState;

                        int vSplitMode;
                        if (decDigits == 0)
                        {
                            floorState = -f_shr_r2 / reinterpretActivity;
                        }
                        else
                        {
                            double syncConfiguration = reinterpretActivity * reinterpretActivity - 4 * decDigits * f_shr_r2;
                            if (syncConfiguration < 0)
                            {
                                continue;
                            }
                            double localizeList = Math.Sqrt(syncConfiguration);
                            double optToolbar, f_shr_s2;
                            if (decDigits > 0)
                            {
                                optToolbar = (-reinterpretActivity - localizeList) / (2 * decDigits);
                                f_shr_s2 = (-reinterpretActivity + localizeList) / (2 * decDigits);
                            }
                            else
                            {
                                f_shr_s2 = (-reinterpretActivity - localizeList) / (2 * decDigits);
                                optToolbar = (-reinterpretActivity + localizeList) / (2 * decDigits);
                            }

                            if (unflaggedList)
                            {
                                if (optToolbar >= 0 || shading.Extend[0])
                                {
                                    floorState = optToolbar;
                                }
                                else
                                {
                                    floorState = f_shr_s2;
                                }
                            }
                            else
                            {
                                // Outside the nested case the larger root wins while it is at most
                                // 1; past 1 it is kept only when Extend[1] is set, and otherwise
                                // the smaller root is used.
                                if (f_shr_s2 <= 1 || shading.Extend[1])
                                {
                                    floorState = f_shr_s2;
                                }
                                else
                                {
                                    floorState = optToolbar;
                                }
                            }

                            if (openDataEncoded + floorState * (signalEvents - openDataEncoded) < 0)
                            {
                                continue;
                            }
                        }

                        // Because the below-zero branch clamps the index to 0 before this test, an
                        // index already clamped cannot trip it, so each index goes through at most
                        // one clamp.
                        vSplitMode = (int)(floorState * 255);
                        if (vSplitMode < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            vSplitMode = 0;
                        }
                        if (vSplitMode >= filterHandle)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            vSplitMode = filterHandle - 1;
                        }

                        // The offset is the flat pixel index times four bytes; for example, row 1
                        // column 2 on a surface 10 wide is byte 48.
                        Buffer.BlockCopy(dataCount, vSplitMode * 4, f_sts_buff, (f_ste_encDataSource * displayPosition + f_ste_dataSource) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Free-form mesh on a general surface. Vertices are read and reused exactly as in the
        /// strip overloads, and the surface type is resolved inside FillTriangle for each triangle.
        /// </summary>
        internal static void RegisterImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            FunctionSet enumValue = new FunctionSet();
            if (!enumValue.ReplaceMemory(shading))
            {
                return;
            }

            ConditionManager[] currentOutputPath = new ConditionManager[] { new ConditionManager(), new ConditionManager(), new ConditionManager() };
            while (!enumValue.DeployView)
            {
                ConditionManager bookmarkProperty = new ConditionManager();
                // Only this first read's return value steers the slots; the two follow-up reads
                // after a 0 flag have their return values ignored.
                int tableState = enumValue.CloseDevice(bookmarkProperty, matrix, colorOptions);
                if (tableState == 0)
                {
                    currentOutputPath[0] = bookmarkProperty;
                    for (int f_sdt_i = 1; f_sdt_i < 3; ++f_sdt_i)
                    {
                        enumValue.CloseDevice(currentOutputPath[f_sdt_i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (tableState == 1)
                    {
                        currentOutputPath[0] = currentOutputPath[1];
                    }
                    currentOutputPath[1] = currentOutputPath[2];
                    currentOutputPath[2] = bookmarkProperty;
                }

                FillTriangle(surface, alpha, currentOutputPath);
            }
        }

        /// <summary>
        /// Lattice mesh on a general surface, with the same row double-buffering and two triangles
        /// per cell as the strip overloads.
        /// </summary>
        internal static void UncheckConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            double f_sts_count = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(f_sts_count >= 2 && f_sts_count <= int.MaxValue / 2))
            {
                return;
            }
            int f_sts_n = (int)f_sts_count;
            FunctionSet enumValue = new FunctionSet();
            if (!enumValue.ReplaceMemory(shading))
            {
                return;
            }
            // With n vertices per row the array holds 2n slots; n = 4 gives slots 0 to 3 and 4 to
            // 7.
            ConditionManager[] currentOutputPath = new ConditionManager[f_sts_n * 2];
            for (int f_sdt_i = 0; f_sdt_i < currentOutputPath.Length; ++f_sdt_i)
            {
                currentOutputPath[f_sdt_i] = new ConditionManager();
            }
            if (!enumValue.ExtractOutline(currentOutputPath, 0, f_sts_n, matrix, colorOptions))
            {
                return;
            }
            int f_sdt_i0 = 0;
            while (true)
            {
                int f_sdt_i1 = f_sdt_i0 * f_sts_n, f_sdt_i2 = (1 - f_sdt_i0) * f_sts_n;
                if (!enumValue.ExtractOutline(currentOutputPath, f_sdt_i2, f_sts_n, matrix, colorOptions))
                {
                    return;
                }
                ConditionManager[] bookmarkProperty = new ConditionManager[3];
                for (int f_sdt_j = 1; f_sdt_j < f_sts_n; ++f_sdt_j)
                {
                    bookmarkProperty[0] = currentOutputPath[f_sdt_i1 + f_sdt_j];
                    bookmarkProperty[1] = currentOutputPath[f_sdt_i2 + f_sdt_j - 1];
                    bookmarkProperty[2] = currentOutputPath[f_sdt_i1 + f_sdt_j - 1];
                    FillTriangle(surface, alpha, bookmarkProperty);
                    bookmarkProperty[2] = currentOutputPath[f_sdt_i2 + f_sdt_j];
                    FillTriangle(surface, alpha, bookmarkProperty);
                }
                f_sdt_i0 = 1 - f_sdt_i0;
            }
        }
        /// <summary>
        /// General-surface triangle scan. The bitmap and channel positions are chosen from the
        /// surface type at the start of every call, and rows and spans are then filled as in the
        /// strip overloads, with pixel (x, y) written at byte offset (y * width + x) * 4 of the
        /// flat bitmap.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ConditionManager[] vertices)
        {
            double olDevice = vertices[0].dataInstance, f_sdt_max = vertices[0].dataInstance;
            for (int f_sdt_i = 1; f_sdt_i < 3; ++f_sdt_i)
            {
                if (olDevice > vertices[f_sdt_i].dataInstance)
                {
                    olDevice = vertices[f_sdt_i].dataInstance;
                }

                if (f_sdt_max < vertices[f_sdt_i].dataInstance)
                {
                    f_sdt_max = vertices[f_sdt_i].dataInstance;
                }
            }
            if (olDevice == f_sdt_max)
            {
                return;
            }
            int f_sdt_minValue = (int)Math.Floor(olDevice), f_sdt_maxValue = (int)Math.Ceiling(f_sdt_max);
            if (f_sdt_minValue < 0)
            {
                f_sdt_minValue = 0;
            }
            int f_sdt_width = surface.Width, f_sdt_height = surface.Height;
            byte[] f_sdt_currentValue = new byte[4];
            double[] f_sdt_xBuf = new double[3], f_sdt_rBuf = new double[3], f_sdt_sBuf = new double[3], f_sdt_tBuf = new double[3];
            int f_sdt_t0, f_sdt_t1, f_sdt_t2, f_sdt_t3;
            // All four positions start at 0 and are only set apart by one of the two surface
            // branches below.
            f_sdt_t0 = 0;
            f_sdt_t1 = 0;
            f_sdt_t2 = 0;
            f_sdt_t3 = 0;
            Array f_sdt_bmap = null;
            PdfIntRenderingSurface withoutUserGroups = surface as PdfIntRenderingSurface;
            if (withoutUserGroups != null)
            {
                f_sdt_bmap = withoutUserGroups.Bitmap;
                f_sdt_t3 = 3;
                f_sdt_t0 = 2;
                f_sdt_t1 = 1;
                f_sdt_t2 = 0;
            }
            else
            {
                PdfByteRenderingSurface categoryColor = surface as PdfByteRenderingSurface;
                if (categoryColor != null)
                {
                    f_sdt_t0 = 0;
                    f_sdt_t1 = 1;
                    f_sdt_t2 = 2;
                    f_sdt_t3 = 3;
                    f_sdt_bmap = categoryColor.Bitmap;
                }
            }
            f_sdt_currentValue[f_sdt_t3] = (byte)alpha;
            if (f_sdt_maxValue >= f_sdt_height)
            {
                f_sdt_maxValue = f_sdt_height - 1;
            }
            for (int f_sdt_currentPoint = f_sdt_minValue; f_sdt_currentPoint <= f_sdt_maxValue; ++f_sdt_currentPoint)
            {
                int f_sdt_num = 0;
                for (int f_sdt_i = 0; f_sdt_i < 3; ++f_sdt_i)
                {
                    ConditionManager f_sdt_p0 = vertices[f_sdt_i], f_sdt_p1 = vertices[(f_sdt_i + 1) % 3];
                    if (IntersectEdge(f_sdt_currentPoint, f_sdt_p0.filterHandle, f_sdt_p0.dataInstance, f_sdt_p1.filterHandle, f_sdt_p1.dataInstance, ref f_sdt_xBuf[f_sdt_num]))
                    {
                        f_sdt_rBuf[f_sdt_num] = f_sdt_p0.rootSession + (f_sdt_p1.rootSession - f_sdt_p0.rootSession) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        f_sdt_sBuf[f_sdt_num] = f_sdt_p0.childUrl + (f_sdt_p1.childUrl - f_sdt_p0.childUrl) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        f_sdt_tBuf[f_sdt_num] = f_sdt_p0.optionsInitialized + (f_sdt_p1.optionsInitialized - f_sdt_p0.optionsInitialized) * (f_sdt_currentPoint - f_sdt_p0.dataInstance) / (f_sdt_p1.dataInstance - f_sdt_p0.dataInstance);
                        ++f_sdt_num;
                    }
                }
                if (f_sdt_num == 2)
                {
                    int f_sdt_startIndex, f_sdt_endIndex, f_sdt_i0, f_sdt_i1;
                    if (f_sdt_xBuf[0] < f_sdt_xBuf[1])
                    {
                        f_sdt_startIndex = (int)Math.Floor(f_sdt_xBuf[0]);
                        f_sdt_endIndex = (int)Math.Ceiling(f_sdt_xBuf[1]);
                        f_sdt_i0 = 0;
                        f_sdt_i1 = 1;
                    }
                    else
                    {
                        f_sdt_startIndex = (int)Math.Floor(f_sdt_xBuf[1]);
                        f_sdt_endIndex = (int)Math.Ceiling(f_sdt_xBuf[0]);
                        f_sdt_i0 = 1;
                        f_sdt_i1 = 0;
                    }
                    int f_sdt_currentIndex = f_sdt_startIndex, f_sdt_canvasWidth = f_sdt_endIndex;
                    if (f_sdt_currentIndex < 0)
                    {
                        f_sdt_currentIndex = 0;
                    }
                    if (f_sdt_canvasWidth > f_sdt_width)
                    {
                        f_sdt_canvasWidth = f_sdt_width;
                    }
                    // The colour steps divide by the unclipped span end - start, so clipping the
                    // span to the surface does not change the gradient's slope.
                    double f_sdt_deltaR = (f_sdt_rBuf[f_sdt_i1] - f_sdt_rBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_deltaS = (f_sdt_sBuf[f_sdt_i1] - f_sdt_sBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_deltaT = (f_sdt_tBuf[f_sdt_i1] - f_sdt_tBuf[f_sdt_i0]) / (f_sdt_endIndex - f_sdt_startIndex), f_sdt_r = f_sdt_rBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaR, f_sdt_s = f_sdt_sBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaS, f_sdt_t = f_sdt_tBuf[f_sdt_i0] + (f_sdt_currentIndex - f_sdt_startIndex) * f_sdt_deltaT;
                    for (int f_sdt_x = f_sdt_currentIndex; f_sdt_x < f_sdt_canvasWidth; ++f_sdt_x)
                    {
                        f_sdt_r += f_sdt_deltaR;
                        f_sdt_s += f_sdt_deltaS;
                        f_sdt_t += f_sdt_deltaT;

                        f_sdt_currentValue[f_sdt_t0] = (byte)(f_sdt_r * 255.0 + 0.5);
                        f_sdt_currentValue[f_sdt_t1] = (byte)(f_sdt_s * 255.0 + 0.5);
                        f_sdt_currentValue[f_sdt_t2] = (byte)(f_sdt_t * 255.0 + 0.5);

                        // Flat byte offset of column x on row y; on a surface 100 wide, column 7
                        // of row 3 starts at byte (3 * 100 + 7) * 4 = 1228.
                        Buffer.BlockCopy(f_sdt_currentValue, 0, f_sdt_bmap, (f_sdt_currentPoint * f_sdt_width + f_sdt_x) * 4, 4);
                    }
                }
            }
        }
    }
}
