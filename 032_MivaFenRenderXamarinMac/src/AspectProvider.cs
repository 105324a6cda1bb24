/*
 * Rasterizes PDF shading dictionaries into pixel surfaces, four bytes per pixel, writing only the
 * pixels a shading covers and leaving the rest as they were. Every drawing routine has three
 * overloads: one for int strip rows, one for byte strip rows, and one for a flat surface whose
 * concrete type is tested at run time. Function-style shadings map each pixel through a matrix and
 * evaluate the shading colour directly. Axial and radial shadings build a 256-entry colour table
 * from the Domain once and index it with a parameter t scaled by 255, using the Extend flags for
 * values that fall outside the table. Mesh shadings read vertices through TreeNodeManager and pass
 * each triangle to NavigateGroup, which fills it row by row using UpdateSelection and linear
 * interpolation of three colour components. Nothing is shared between calls: each method allocates
 * its own buffers, so calls on different surfaces do not interact.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Static rasterizers that all take the shading, a target surface, a device matrix
    /// (messageCount), a byte value (cancelID) stored in the fourth byte of every written pixel,
    /// and versionPosition. versionPosition is only passed on unchanged to colour conversion or to
    /// vertex reading.
    /// </summary>
    internal class AspectProvider
    {
        /// <summary>
        /// Number of colour table slots, and the exclusive upper bound for a table index. Methods
        /// whose first parameter is also called activeOptions must write
        /// AspectProvider.activeOptions to reach this constant instead of the parameter.
        /// </summary>
        internal const int activeOptions = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into shading space. The shading's
        /// optional Matrix entry (six numbers) and the device matrix are each wrapped in a new
        /// PdfMatrix, each is inverted, and the two inverses are combined. Invert is called on
        /// these new objects, never on parentFilter itself.
        /// </summary>
        private static PdfMatrix ClearVector(GraphicShading activeOptions, PdfMatrix parentFilter)
        {
            PdfMatrix fileRegistry = new PdfMatrix();
            // A missing or non-array Matrix entry leaves fileRegistry as a default-constructed
            // PdfMatrix.
            PdfCosArray contactDatabase = activeOptions.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (contactDatabase != null)
                fileRegistry = new PdfMatrix(contactDatabase.GetElementAsNumber(0), contactDatabase.GetElementAsNumber(1), contactDatabase.GetElementAsNumber(2), contactDatabase.GetElementAsNumber(3), contactDatabase.GetElementAsNumber(4), contactDatabase.GetElementAsNumber(5));
            PdfMatrix acl = new PdfMatrix(parentFilter);
            acl.Invert();

            PdfMatrix inputLine = new PdfMatrix(fileRegistry);
            inputLine.Invert();

            // Swapping the operands or the flag would change the result, because matrix products
            // do not commute; that would move where every pixel samples the shading.
            acl.Multiply(inputLine, true);

            return acl;
        }

        /// <summary>
        /// Intersects scan row activeOptions with the edge from (parentFilter, messageCount) to
        /// (cancelID, versionPosition) and writes the crossing x to pathSet. The row range is
        /// inclusive at both ends. Example: edge (10,0) to (30,20) at row 5 gives 10 + 20*5/20 =
        /// 15. On false, pathSet is not written.
        /// </summary>
        private static bool UpdateSelection(int activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, ref double pathSet)
        {

            // A horizontal edge never counts as crossed; without this check the division below
            // would be by zero.
            if (messageCount == versionPosition)
                return false;
            // The endpoints may come in either vertical order, so the range test is written for
            // both orders.
            if (messageCount < versionPosition)
            {
                if (activeOptions < messageCount || activeOptions > versionPosition)
                    return false;
            }
            else
            {
                if (activeOptions < versionPosition || activeOptions > messageCount)
                    return false;
            }


            pathSet = parentFilter + (cancelID - parentFilter) * (activeOptions - messageCount) / (versionPosition - messageCount);
            return true;
        }

        #region IncreaseDevice

        /// <summary>
        /// Function-driven shading on int strip rows. Each pixel (k, i) is mapped by the
        /// ClearVector matrix and skipped if it lands outside the Domain rectangle. Otherwise
        /// CalculateColor evaluates the colour and ConvertToRgb turns it into three bytes. Skipped
        /// pixels keep their previous value.
        /// </summary>
        internal static void IncreaseDevice(GraphicShading activeOptions, PdfStripRenderingSurface<int> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            var controller = ClearVector(activeOptions, messageCount);
            if (controller == null)
                return;

            // Domain is read as x0 x1 y0 y1. With fewer than four numbers nothing is drawn.
            var response = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((object)response == null || response.Length < 4)
                return;

            double serial = response.GetElementAsNumber(0);
            double myView = response.GetElementAsNumber(1);
            double boost = response.GetElementAsNumber(2);
            double canvasIndex = response.GetElementAsNumber(3);

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            // One input array is reused for every pixel and refilled before each CalculateColor
            // call.
            double[] collectionFamily = new double[2];
            double[] actionDb;

            byte[] controllerPreview = new byte[4];

            // This buffer byte is not read by the int packing below, which uses cancelID directly.
            controllerPreview[3] = (byte)cancelID;

            int[][] colorItem = parentFilter.Bitmap;

            for (int i = 0; i < localCounter; i++)
            {
                for (int k = 0; k < deviceCount; k++)
                {
                    double loginAddress = k;
                    double blindStrip = i;
                    // Integer pixel indices are used as coordinates with no half-pixel offset, so
                    // pixel (0,0) samples the mapped origin.
                    controller.TransformPoint(ref loginAddress, ref blindStrip);
                    // The bounds are inclusive, so points exactly on a Domain edge are still
                    // shaded.
                    if (loginAddress < serial || loginAddress > myView || blindStrip < boost || blindStrip > canvasIndex)
                        continue;
                    collectionFamily[0] = loginAddress;
                    collectionFamily[1] = blindStrip;

                    actionDb = activeOptions.CalculateColor(collectionFamily);

                    activeOptions.ColorSpace.ConvertToRgb(actionDb, 0, controllerPreview, 0, versionPosition);
                    // Puts cancelID in bits 24 to 31 and the three converted bytes below it, first
                    // byte highest. Example: bytes (10,20,30) with cancelID 255 give FF0A141E hex.
                    // A cancelID above 127 makes the int negative, but the bit pattern is the
                    // same.
                    colorItem[i][k] = (cancelID << 24) + (controllerPreview[0] << 16) + (controllerPreview[1] << 8) + controllerPreview[2];
                }
            }
        }

        /// <summary>
        /// Same sampling as the int strip overload. Each pixel's four buffer bytes (three converted
        /// bytes, then cancelID) are copied raw into the byte row.
        /// </summary>
        internal static void IncreaseDevice(GraphicShading activeOptions, PdfStripRenderingSurface<byte> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            var controller = ClearVector(activeOptions, messageCount);
            if (controller == null)
                return;

            var response = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((object)response == null || response.Length < 4)
                return;

            double serial = response.GetElementAsNumber(0);
            double myView = response.GetElementAsNumber(1);
            double boost = response.GetElementAsNumber(2);
            double canvasIndex = response.GetElementAsNumber(3);

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            double[] collectionFamily = new double[2];
            double[] actionDb;

            byte[] controllerPreview = new byte[4];

            // Set once before the loops; the whole four-byte buffer is then copied for every
            // painted pixel.
            controllerPreview[3] = (byte)cancelID;

            byte[][] colorItem = parentFilter.Bitmap;

            for (int i = 0; i < localCounter; i++)
            {
                for (int k = 0; k < deviceCount; k++)
                {
                    double loginAddress = k;
                    double blindStrip = i;
                    controller.TransformPoint(ref loginAddress, ref blindStrip);
                    if (loginAddress < serial || loginAddress > myView || blindStrip < boost || blindStrip > canvasIndex)
                        continue;

                    collectionFamily[0] = loginAddress;
                    collectionFamily[1] = blindStrip;

                    actionDb = activeOptions.CalculateColor(collectionFamily);

                    activeOptions.ColorSpace.ConvertToRgb(actionDb, 0, controllerPreview, 0, versionPosition);
                    // Pixel k uses bytes 4k to 4k+3 of row i, so a row must hold at least Width*4
                    // bytes.
                    Buffer.BlockCopy(controllerPreview, 0, colorItem[i], k * 4, 4);
                }
            }
        }

        #endregion

        #region CheckNode

        /// <summary>
        /// Two-point linear gradient on int strip rows. Coords gives the start (x0,y0) and end
        /// (x1,y1). Each pixel is mapped by the inverted device matrix and projected onto the axis:
        /// t = ((p - p0)·d) / |d|². Then t*255, truncated, picks one of 256 precomputed colours.
        /// </summary>
        internal static void CheckNode(GraphicShading activeOptions, PdfStripRenderingSurface<int> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            PdfCosArray initialData = activeOptions.CosShading[PdfNames.Coords] as PdfCosArray;
            // With fewer than four coordinates there is no axis, so nothing is drawn.
            if (initialData == null || initialData.Length < 4)
                return;

            double messageData = initialData.GetElementAsNumber(0);
            double myFlag = initialData.GetElementAsNumber(1);
            double extractFirst = initialData.GetElementAsNumber(2);
            double extractSecond = initialData.GetElementAsNumber(3);
            // Domain defaults to [0,1] when the entry is missing or has fewer than two numbers.
            double enqueueCustomer = 0, dequeueStrategy = 1;

            PdfCosArray editorMessage = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if (editorMessage != null && editorMessage.Length > 1)
            {
                enqueueCustomer = editorMessage.GetElementAsNumber(0);
                dequeueStrategy = editorMessage.GetElementAsNumber(1);
            }

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            double dataCount = extractFirst - messageData, userCount = extractSecond - myFlag;
            // Squared axis length, the projection divisor. It is the same for every pixel, so it
            // is computed once.
            double fileId = dataCount * dataCount + userCount * userCount;

            PdfMatrix loginAddress = new PdfMatrix(messageCount);
            // Only the device matrix is inverted here; unlike ClearVector, no shading Matrix entry
            // is applied.
            loginAddress.Invert();

            int[][] colorItem = parentFilter.Bitmap;

            // Offsets as the table uses them: converted bytes 0, 1, 2 go to table bytes 2, 1, 0
            // and cancelID to byte 3. After a raw copy into an int on a little-endian machine,
            // this reads as cancelID<<24 | c0<<16 | c1<<8 | c2, the same packing IncreaseDevice
            // computes.
            int blueOffset = 3, greenOffset = 2, redOffset = 1, alphaOffset = 0;
            double[] collectionFamily1 = new double[1];
            double[] actionDb1;
            // Four bytes for each of the 256 slots, laid out the way a pixel is stored.
            byte[] colorListHolder = new byte[256 * 4];
            byte[] collectionFamily = new byte[3];
            for (int i = 0; i < AspectProvider.activeOptions; i++)
            {
                // Slot i samples d0 + (d1 - d0)*i/256. With Domain [0,1], slot 128 samples 0.5 and
                // the last slot samples 255/256, not 1.
                collectionFamily1[0] = (dequeueStrategy - enqueueCustomer) * i / 256 + enqueueCustomer;
                actionDb1 = activeOptions.CalculateColor(collectionFamily1);
                activeOptions.ColorSpace.ConvertToRgb(actionDb1, 0, collectionFamily, 0, versionPosition);
                colorListHolder[4 * i + blueOffset] = (byte)cancelID;
                colorListHolder[4 * i + greenOffset] = collectionFamily[0];
                colorListHolder[4 * i + redOffset] = collectionFamily[1];
                colorListHolder[4 * i + alphaOffset] = collectionFamily[2];
            }

            for (int h = 0; h < localCounter; h++)
            {
                for (int w = 0; w < deviceCount; w++)
                {
                    double logAddress = w, pathwayXRefTable = h;
                    loginAddress.TransformPoint(ref logAddress, ref pathwayXRefTable);

                    // Example: axis (0,0) to (100,0) and mapped point (25,7) give 2500/10000 =
                    // 0.25; times 255 is 63.75, truncated to 63. The cast truncates toward zero,
                    // so a value such as -0.5 becomes 0 and is painted without checking Extend[0].
                    int familyColor = (int)(((logAddress - messageData) * dataCount + (pathwayXRefTable - myFlag) * userCount) / fileId * 255);

                    // The point lies before the axis start. It is drawn with slot 0 only if
                    // Extend[0] is set; otherwise the pixel is left as it was.
                    if (familyColor < 0)
                    {
                        if (!activeOptions.Extend[0])
                            continue;
                        familyColor = 0;
                    }
                    else if (familyColor >= AspectProvider.activeOptions)
                    {
                        // An index of 256 or more means t is at least 256/255. It is drawn with
                        // slot 255 only when Extend[1] is set. t = 1 gives 255 and is drawn
                        // normally.
                        if (!activeOptions.Extend[1])
                            continue;
                        familyColor = 255;
                    }
                    // Copies the slot's four bytes raw into the int at column w; the table layout
                    // above decides the channel order.
                    Buffer.BlockCopy(colorListHolder, familyColor * 4, colorItem[h], w * 4, 4);
                }

            }
        }

        /// <summary>
        /// Same axial gradient as the int strip overload. Here the table keeps the converted bytes
        /// at offsets 0, 1, 2 and cancelID at 3, matching what the byte IncreaseDevice writes.
        /// </summary>
        internal static void CheckNode(GraphicShading activeOptions, PdfStripRenderingSurface<byte> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            PdfCosArray initialData = activeOptions.CosShading[PdfNames.Coords] as PdfCosArray;
            if (initialData == null || initialData.Length < 4)
                return;

            double messageData = initialData.GetElementAsNumber(0);
            double myFlag = initialData.GetElementAsNumber(1);
            double extractFirst = initialData.GetElementAsNumber(2);
            double extractSecond = initialData.GetElementAsNumber(3);
            double enqueueCustomer = 0, dequeueStrategy = 1;

            PdfCosArray editorMessage = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if (editorMessage != null && editorMessage.Length > 1)
            {
                enqueueCustomer = editorMessage.GetElementAsNumber(0);
                dequeueStrategy = editorMessage.GetElementAsNumber(1);
            }

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            // Axis direction d = (x1 - x0, y1 - y0). If the two points coincide, the divisor below
            // is zero.
            double dataCount = extractFirst - messageData, userCount = extractSecond - myFlag;
            double fileId = dataCount * dataCount + userCount * userCount;

            PdfMatrix loginAddress = new PdfMatrix(messageCount);
            loginAddress.Invert();

            // Byte layout: the converted bytes stay in order, and cancelID takes the last byte of
            // each pixel.
            int blueOffset = 0, greenOffset = 1, redOffset = 2, alphaOffset = 3;

            byte[][] colorItem = parentFilter.Bitmap;

            double[] collectionFamily1 = new double[1];
            double[] actionDb1;
            byte[] colorListHolder = new byte[256 * 4];
            byte[] collectionFamily = new byte[3];
            for (int i = 0; i < AspectProvider.activeOptions; i++)
            {
                // Same Domain sampling as the int overload: slot i at d0 + (d1 - d0)*i/256.
                collectionFamily1[0] = (dequeueStrategy - enqueueCustomer) * i / 256 + enqueueCustomer;
                actionDb1 = activeOptions.CalculateColor(collectionFamily1);
                activeOptions.ColorSpace.ConvertToRgb(actionDb1, 0, collectionFamily, 0, versionPosition);
                colorListHolder[4 * i + alphaOffset] = (byte)cancelID;
                colorListHolder[4 * i + blueOffset] = collectionFamily[0];
                colorListHolder[4 * i + greenOffset] = collectionFamily[1];
                colorListHolder[4 * i + redOffset] = collectionFamily[2];
            }

            for (int h = 0; h < localCounter; h++)
            {
                for (int w = 0; w < deviceCount; w++)
                {
                    double logAddress = w, pathwayXRefTable = h;
                    loginAddress.TransformPoint(ref logAddress, ref pathwayXRefTable);

                    // Same projection as the int overload; the truncating cast sends small
                    // negatives to index 0.
                    int familyColor = (int)(((logAddress - messageData) * dataCount + (pathwayXRefTable - myFlag) * userCount) / fileId * 255);

                    if (familyColor < 0)
                    {
                        if (!activeOptions.Extend[0])
                            continue;
                        familyColor = 0;
                    }
                    else if (familyColor >= AspectProvider.activeOptions)
                    {
                        if (!activeOptions.Extend[1])
                            continue;
                        familyColor = 255;
                    }
                    // Pixel w starts at byte 4w of row h.
                    Buffer.BlockCopy(colorListHolder, familyColor * 4, colorItem[h], w * 4, 4);
                }

            }
        }

        #endregion

        #region OrderMenuItem

        /// <summary>
        /// Two-circle radial gradient on int strip rows. Coords is read as x0 y0 r0 x1 y1 r1, so
        /// indices 2 and 5 are the radii. For each mapped pixel p it solves a·t² + b·t + c = 0 for
        /// the circle with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0) that passes through p.
        /// It then picks one root and indexes a 256-slot Domain table with t*255.
        /// </summary>
        internal static void OrderMenuItem(GraphicShading activeOptions, PdfStripRenderingSurface<int> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            PdfCosArray initialData = activeOptions.CosShading[PdfNames.Coords] as PdfCosArray;
            // All six numbers are needed; with fewer, nothing is drawn.
            if (initialData == null || initialData.Length < 6)
                return;

            double messageData = initialData.GetElementAsNumber(0);
            double myFlag = initialData.GetElementAsNumber(1);
            double firstBlock = initialData.GetElementAsNumber(3);
            double secondBlock = initialData.GetElementAsNumber(4);
            double extractFirst = initialData.GetElementAsNumber(2);
            double extractSecond = initialData.GetElementAsNumber(5);
            double enqueueCustomer = 0, dequeueStrategy = 1;

            PdfCosArray editorMessage = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if (editorMessage != null && editorMessage.Length > 1)
            {
                enqueueCustomer = editorMessage.GetElementAsNumber(0);
                dequeueStrategy = editorMessage.GetElementAsNumber(1);
            }

            // Quadratic coefficient a = |c0 - c1|² - (r0 - r1)², the same for every pixel. When it
            // is exactly zero, the equation is linear and is solved below as t = -c/b.
            double action = (messageData - firstBlock) * (messageData - firstBlock) + (myFlag - secondBlock) * (myFlag - secondBlock) - (extractFirst - extractSecond) * (extractFirst - extractSecond);

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            PdfMatrix loginAddress = new PdfMatrix(messageCount);
            loginAddress.Invert();

            bool actionSet = false;
            // Marks the case where the end circle lies inside the start circle: r0 > r1 and the
            // centre distance, truncated to an int, is less than r0 - r1. This flag decides which
            // of the two roots is preferred.
            if (extractFirst > extractSecond)
            {
                if ((int)(Math.Sqrt((messageData - firstBlock) * (messageData - firstBlock) + (myFlag - secondBlock) * (myFlag - secondBlock))) < (extractFirst - extractSecond))
                    actionSet = true;
            }

            // Same table layout as the int CheckNode: converted bytes 0, 1, 2 at offsets 2, 1, 0
            // and cancelID at 3.
            int blueOffset = 2, greenOffset = 1, redOffset = 0, alphaOffset = 3;

            int[][] colorItem = parentFilter.Bitmap;

            double[] collectionFamily1 = new double[1];
            double[] actionDb1;
            byte[] colorListHolder = new byte[256 * 4];
            byte[] collectionFamily = new byte[3];
            for (int i = 0; i < AspectProvider.activeOptions; i++)
            {
                // Slot i samples the Domain at d0 + (d1 - d0)*i/256, as in CheckNode.
                collectionFamily1[0] = (dequeueStrategy - enqueueCustomer) * i / 256 + enqueueCustomer;
                actionDb1 = activeOptions.CalculateColor(collectionFamily1);
                activeOptions.ColorSpace.ConvertToRgb(actionDb1, 0, collectionFamily, 0, versionPosition);
                colorListHolder[4 * i + alphaOffset] = (byte)cancelID;
                colorListHolder[4 * i + blueOffset] = collectionFamily[0];
                colorListHolder[4 * i + greenOffset] = collectionFamily[1];
                colorListHolder[4 * i + redOffset] = collectionFamily[2];
            }

            for (int h = 0; h < localCounter; h++)
            {
                for (int w = 0; w < deviceCount; w++)
                {
                    double logAddress = w, pathwayXRefTable = h;
                    loginAddress.TransformPoint(ref logAddress, ref pathwayXRefTable);

                    // Linear coefficient b = -2[(p - c0)·(c1 - c0) + r0(r1 - r0)].
                    double logCounter = -2 * ((logAddress - messageData) * (firstBlock - messageData) + (pathwayXRefTable - myFlag) * (secondBlock - myFlag) + extractFirst * (extractSecond - extractFirst));
                    // Constant term c = |p - c0|² - r0².
                    double identifierHash = (logAddress - messageData) * (logAddress - messageData) + (pathwayXRefTable - myFlag) * (pathwayXRefTable - myFlag) - extractFirst * extractFirst;

                    double familyColor;
                    int pathSet;

                    if (action == 0)
                    {
                        // Linear case: t = -c/b is used as it is; the negative-radius test further
                        // down applies only to the quadratic branch.
                        familyColor = -identifierHash / logCounter;
                    }
                    else
                    {
                        double equalCounter = logCounter * logCounter - 4 * action * identifierHash;
                        // A negative discriminant means no circle of the family passes through p,
                        // so the pixel is left unchanged.
                        if (equalCounter < 0)
                            continue;

                        double controlNumber = Math.Sqrt(equalCounter);
                        double blindPower, backTable;
                        // Dividing by a negative a reverses the order of the roots. The two
                        // branches therefore swap targets so that blindPower is always the smaller
                        // root and backTable the larger.
                        if (action > 0)
                        {
                            // Example: c0 = c1 = (0,0), r0 = 0, r1 = 100 gives a = -10000. At p =
                            // (50,0), b = 0 and c = 2500, so the discriminant is 1e8 and the roots
                            // are -0.5 and 0.5. The larger root, 0.5, is at most 1, so t = 0.5,
                            // the radius is 50, and the index is 127.
                            blindPower = (-logCounter - controlNumber) / (2 * action);
                            backTable = (-logCounter + controlNumber) / (2 * action);
                        }
                        else
                        {
                            backTable = (-logCounter - controlNumber) / (2 * action);
                            blindPower = (-logCounter + controlNumber) / (2 * action);
                        }
                        // End circle inside the start circle: keep the smaller root if it is
                        // non-negative or Extend[0] allows t below 0; otherwise use the larger
                        // root. In all other cases, keep the larger root while it is at most 1 or
                        // Extend[1] is set; otherwise use the smaller.
                        if (actionSet)
                        {
                            if (blindPower >= 0 || activeOptions.Extend[0])
                                familyColor = blindPower;
                            else
                                familyColor = backTable;
                        }
                        else
                        {
                            if (backTable <= 1 || activeOptions.Extend[1])
                                familyColor = backTable;
                            else
                                familyColor = blindPower;
                        }
                        // Drops a t whose interpolated radius r0 + t(r1 - r0) would be negative.
                        if (extractFirst + familyColor * (extractSecond - extractFirst) < 0)
                            continue;
                    }

                    // Truncates toward zero, as in CheckNode, so t just below 0 still gives index
                    // 0.
                    pathSet = (int)(familyColor * 255);

                    // Negative indices are drawn with slot 0 only if Extend[0] is set.
                    if (pathSet < 0)
                    {
                        if (!activeOptions.Extend[0])
                            continue;
                        pathSet = 0;
                    }
                    // This is a separate test rather than an else branch. A clamped 0 cannot reach
                    // 256, and an unextended negative index has already continued.
                    if (pathSet >= AspectProvider.activeOptions)
                    {
                        if (!activeOptions.Extend[1])
                            continue;

                        pathSet = 255;
                    }

                    // Four table bytes go to pixel w of row h.
                    Buffer.BlockCopy(colorListHolder, pathSet * 4, colorItem[h], w * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same radial solution as the int strip overload, written to byte rows with converted
        /// bytes at offsets 0, 1, 2 and cancelID at 3.
        /// </summary>
        internal static void OrderMenuItem(GraphicShading activeOptions, PdfStripRenderingSurface<byte> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            PdfCosArray initialData = activeOptions.CosShading[PdfNames.Coords] as PdfCosArray;
            if (initialData == null || initialData.Length < 6)
                return;

            double messageData = initialData.GetElementAsNumber(0);
            double myFlag = initialData.GetElementAsNumber(1);
            double firstBlock = initialData.GetElementAsNumber(3);
            double secondBlock = initialData.GetElementAsNumber(4);
            double extractFirst = initialData.GetElementAsNumber(2);
            double extractSecond = initialData.GetElementAsNumber(5);
            double enqueueCustomer = 0, dequeueStrategy = 1;

            PdfCosArray editorMessage = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            // Same result as the combined test in the int overload: Domain defaults to [0,1]
            // unless at least two numbers are present.
            if ((object)editorMessage != null)
            {
                if (editorMessage.Length > 1)
                {
                    enqueueCustomer = editorMessage.GetElementAsNumber(0);
                    dequeueStrategy = editorMessage.GetElementAsNumber(1);
                }
            }

            // Coefficient a, as in the int overload; zero switches to the linear solution.
            double action = (messageData - firstBlock) * (messageData - firstBlock) + (myFlag - secondBlock) * (myFlag - secondBlock) - (extractFirst - extractSecond) * (extractFirst - extractSecond);

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            PdfMatrix loginAddress = new PdfMatrix(messageCount);
            loginAddress.Invert();

            bool actionSet = false;
            // Same inside-circle test as the int overload, including truncating the centre
            // distance before comparing.
            if (extractFirst > extractSecond)
            {
                if ((int)(Math.Sqrt((messageData - firstBlock) * (messageData - firstBlock) + (myFlag - secondBlock) * (myFlag - secondBlock))) < (extractFirst - extractSecond))
                    actionSet = true;
            }

            // Byte layout: converted bytes in order, then cancelID.
            int blueOffset = 0, greenOffset = 1, redOffset = 2, alphaOffset = 3;

            byte[][] colorItem = parentFilter.Bitmap;

            double[] collectionFamily1 = new double[1];
            double[] actionDb1;
            byte[] colorListHolder = new byte[256 * 4];
            byte[] collectionFamily = new byte[3];
            for (int i = 0; i < AspectProvider.activeOptions; i++)
            {
                collectionFamily1[0] = (dequeueStrategy - enqueueCustomer) * i / 256 + enqueueCustomer;
                actionDb1 = activeOptions.CalculateColor(collectionFamily1);
                activeOptions.ColorSpace.ConvertToRgb(actionDb1, 0, collectionFamily, 0, versionPosition);
                colorListHolder[4 * i + alphaOffset] = (byte)cancelID;
                colorListHolder[4 * i + blueOffset] = collectionFamily[0];
                colorListHolder[4 * i + greenOffset] = collectionFamily[1];
                colorListHolder[4 * i + redOffset] = collectionFamily[2];
            }

            for (int h = 0; h < localCounter; h++)
            {
                for (int w = 0; w < deviceCount; w++)
                {
                    double logAddress = w, pathwayXRefTable = h;
                    loginAddress.TransformPoint(ref logAddress, ref pathwayXRefTable);

                    // b and c follow the same formulas as the int overload.
                    double logCounter = -2 * ((logAddress - messageData) * (firstBlock - messageData) + (pathwayXRefTable - myFlag) * (secondBlock - myFlag) + extractFirst * (extractSecond - extractFirst));
                    double identifierHash = (logAddress - messageData) * (logAddress - messageData) + (pathwayXRefTable - myFlag) * (pathwayXRefTable - myFlag) - extractFirst * extractFirst;

                    double familyColor;
                    int pathSet;

                    if (action == 0)
                    {
                        familyColor = -identifierHash / logCounter;
                    }
                    else
                    {
                        // Below zero, the pixel keeps its previous value.
                        double equalCounter = logCounter * logCounter - 4 * action * identifierHash;
                        if (equalCounter < 0)
                            continue;

                        double controlNumber = Math.Sqrt(equalCounter);
                        double blindPower, backTable;
                        if (action > 0)
                        {
                            blindPower = (-logCounter - controlNumber) / (2 * action);
                            backTable = (-logCounter + controlNumber) / (2 * action);
                        }
                        else
                        {
                            backTable = (-logCounter - controlNumber) / (2 * action);
                            blindPower = (-logCounter + controlNumber) / (2 * action);
                        }
                        // Same root preference as the int overload: the Extend flags allow roots
                        // outside [0,1] to win.
                        if (actionSet)
                        {
                            if (blindPower >= 0 || activeOptions.Extend[0])
                                familyColor = blindPower;
                            else
                                familyColor = backTable;
                        }
                        else
                        {
                            if (backTable <= 1 || activeOptions.Extend[1])
                                familyColor = backTable;
                            else
                                familyColor = blindPower;
                        }
                        // Negative-radius circles are skipped here too.
                        if (extractFirst + familyColor * (extractSecond - extractFirst) < 0)
                            continue;
                    }

                    // The truncated index is then limited by the Extend flags exactly as in the
                    // int overload.
                    pathSet = (int)(familyColor * 255);


                    if (pathSet < 0)
                    {
                        if (!activeOptions.Extend[0])
                            continue;
                        pathSet = 0;
                    }
                    if (pathSet >= AspectProvider.activeOptions)
                    {
                        if (!activeOptions.Extend[1])
                            continue;

                        pathSet = 255;
                    }

                    // Writes pixel w of row h as four raw bytes.
                    Buffer.BlockCopy(colorListHolder, pathSet * 4, colorItem[h], w * 4, 4);
                }
            }
        }

        #endregion

        #region BuildAspect

        /// <summary>
        /// Free-form triangle mesh on int strip rows. CheckDomain must accept the shading before
        /// any vertex is read. Vertices are then pulled one at a time with DetachQueue until
        /// OrderProcess reports the end, and after each step the three-slot window is drawn as one
        /// triangle by NavigateGroup.
        /// </summary>
        internal static void BuildAspect(GraphicShading activeOptions, PdfStripRenderingSurface<int> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            TreeNodeManager confirmationDatabase = new TreeNodeManager();

            if (!confirmationDatabase.CheckDomain(activeOptions))
                return;

            DatabaseEditor[] controllerOverride = { new DatabaseEditor(), new DatabaseEditor(), new DatabaseEditor() };
            while (!confirmationDatabase.OrderProcess)
            {
                DatabaseEditor actionDb2 = new DatabaseEditor();
                // DetachQueue fills the given vertex and returns a flag that decides how this
                // vertex joins the previous triangle.
                int databaseCustomer = confirmationDatabase.DetachQueue(actionDb2, messageCount, versionPosition);
                // Flag 0 starts a new triangle. This vertex becomes slot 0, and the next two
                // vertices are read straight into the existing objects in slots 1 and 2.
                if (databaseCustomer == 0)
                {
                    controllerOverride[0] = actionDb2;
                    for (int i = 1; i < 3; i++)
                    {
                        confirmationDatabase.DetachQueue(controllerOverride[i], messageCount, versionPosition);
                    }
                }
                else
                {
                    // Flag 1 keeps the old slots 1 and 2 with the new vertex; any other non-zero
                    // flag keeps the old slots 0 and 2. Example: window (A,B,C) and new vertex D
                    // give (B,C,D) for flag 1 and (A,C,D) for flag 2.
                    if (databaseCustomer == 1)
                        controllerOverride[0] = controllerOverride[1];
                    controllerOverride[1] = controllerOverride[2];
                    // The new vertex is a fresh object. The older objects are still referenced by
                    // the slots shifted down, so none of them is refilled.
                    controllerOverride[2] = actionDb2;
                }

                // Drawn once per outer pass, so the three vertices read in a flag-0 pass make a
                // single triangle.
                NavigateGroup(parentFilter, cancelID, controllerOverride);
            }
        }

        /// <summary>
        /// Same vertex stream handling as the int strip overload, filled with the byte
        /// NavigateGroup.
        /// </summary>
        internal static void BuildAspect(GraphicShading activeOptions, PdfStripRenderingSurface<byte> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            TreeNodeManager confirmationDatabase = new TreeNodeManager();

            if (!confirmationDatabase.CheckDomain(activeOptions))
                return;

            DatabaseEditor[] controllerOverride = { new DatabaseEditor(), new DatabaseEditor(), new DatabaseEditor() };
            while (!confirmationDatabase.OrderProcess)
            {
                DatabaseEditor broadcastHandler = new DatabaseEditor();
                // The returned flag follows the same rules as in the int overload: 0 restarts the
                // window, 1 and other values shift it.
                int databaseCustomer = confirmationDatabase.DetachQueue(broadcastHandler, messageCount, versionPosition);
                if (databaseCustomer == 0)
                {
                    controllerOverride[0] = broadcastHandler;
                    for (int i = 1; i < 3; i++)
                        confirmationDatabase.DetachQueue(controllerOverride[i], messageCount, versionPosition);
                }
                else
                {
                    // Flag 1 drops the old slot 0; other non-zero flags drop the old slot 1.
                    if (databaseCustomer == 1)
                        controllerOverride[0] = controllerOverride[1];
                    controllerOverride[1] = controllerOverride[2];
                    controllerOverride[2] = broadcastHandler;
                }

                NavigateGroup(parentFilter, cancelID, controllerOverride);
            }
        }
        /// <summary>
        /// Lattice mesh on int strip rows. VerticesPerRow gives the row length n, and fewer than
        /// two means no cells. Rows are read with ExtractFile into a buffer that holds two rows.
        /// Each pair of adjacent rows is split into two triangles per cell. Reading stops at the
        /// first row ExtractFile cannot supply; if even the first row fails, nothing is drawn.
        /// </summary>
        internal static void CheckVector(GraphicShading activeOptions, PdfStripRenderingSurface<int> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            int elementId = (int)activeOptions.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (elementId < 2)
                return;

            TreeNodeManager confirmationDatabase = new TreeNodeManager();
            if (!confirmationDatabase.CheckDomain(activeOptions))
                return;

            // A double row buffer: slots [0,n) and [n,2n) take turns as the previous and the next
            // row.
            DatabaseEditor[] controllerOverride = new DatabaseEditor[2 * elementId];
            for (int i = 0; i < controllerOverride.Length; i++)
                controllerOverride[i] = new DatabaseEditor();
            if (!confirmationDatabase.ExtractFile(controllerOverride, 0, elementId, messageCount, versionPosition))
                return;

            int serial = 0, fileIndex, cancelIndex;
            while (true)
            {
                // With serial 0 the previous row is in the first half and the next row goes into
                // the second; with serial 1 it is the other way round. With n = 3, the second row
                // fills slots 3 to 5 and the third row goes back into 0 to 2.
                fileIndex = (serial) * elementId;
                cancelIndex = (1 - serial) * elementId;

                // The new row overwrites the older half in place, so only two rows are ever kept.
                if (!confirmationDatabase.ExtractFile(controllerOverride, cancelIndex, elementId, messageCount, versionPosition))
                    break;

                DatabaseEditor[] controlSequence = new DatabaseEditor[3];
                for (int i = 1; i < elementId; i++)
                {
                    // Cell between columns i-1 and i: the first triangle is (prev[i], next[i-1],
                    // prev[i-1]) and the second is (prev[i], next[i-1], next[i]). Together they
                    // cover the quadrilateral.
                    controlSequence[0] = controllerOverride[fileIndex + i];
                    controlSequence[1] = controllerOverride[cancelIndex + i - 1];
                    controlSequence[2] = controllerOverride[fileIndex + i - 1];
                    NavigateGroup(parentFilter, cancelID, controlSequence);
                    controlSequence[2] = controllerOverride[cancelIndex + i];
                    NavigateGroup(parentFilter, cancelID, controlSequence);
                }
                // The row just read becomes the previous row for the next pass.
                serial = 1 - serial;
            }
        }

        /// <summary>
        /// Same lattice walk as the int strip overload, drawn to byte rows.
        /// </summary>
        internal static void CheckVector(GraphicShading activeOptions, PdfStripRenderingSurface<byte> parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            int elementId = (int)activeOptions.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (elementId < 2)
                return;

            TreeNodeManager confirmationDatabase = new TreeNodeManager();
            if (!confirmationDatabase.CheckDomain(activeOptions))
                return;

            DatabaseEditor[] controllerOverride = new DatabaseEditor[2 * elementId];
            for (int i = 0; i < controllerOverride.Length; i++)
                controllerOverride[i] = new DatabaseEditor();
            if (!confirmationDatabase.ExtractFile(controllerOverride, 0, elementId, messageCount, versionPosition))
                return;

            int serial = 0, fileIndex, cancelIndex;
            while (true)
            {
                fileIndex = (serial) * elementId;
                cancelIndex = (1 - serial) * elementId;

                // Loop exit: the first failed row read ends the mesh; earlier cells are already
                // drawn.
                if (!confirmationDatabase.ExtractFile(controllerOverride, cancelIndex, elementId, messageCount, versionPosition))
                    break;

                DatabaseEditor[] controlSequence = new DatabaseEditor[3];
                for (int i = 1; i < elementId; i++)
                {
                    // Same two triangles per cell as the int overload, sharing the diagonal from
                    // prev[i] to next[i-1].
                    controlSequence[0] = controllerOverride[fileIndex + i];
                    controlSequence[1] = controllerOverride[cancelIndex + i - 1];
                    controlSequence[2] = controllerOverride[fileIndex + i - 1];
                    NavigateGroup(parentFilter, cancelID, controlSequence);
                    controlSequence[2] = controllerOverride[cancelIndex + i];
                    NavigateGroup(parentFilter, cancelID, controlSequence);
                }
                serial = 1 - serial;
            }
        }

        #endregion
        #region NavigateGroup

        /// <summary>
        /// Fills one triangle by rows on int strip rows. Each vertex's activeOptions and
        /// parentFilter serve as x and y. Its messageCount, cancelID and versionPosition are three
        /// colour components, used as values in [0,1] and scaled to bytes. For each covered row,
        /// the crossing of every edge is found, and components are interpolated first along the
        /// edges, then across the span between two crossings.
        /// </summary>
        private static void NavigateGroup(PdfStripRenderingSurface<int> activeOptions, int parentFilter, DatabaseEditor[] messageCount)
        {
            // Looks for the lowest and highest vertex y to limit the rows scanned.
            double minRow = messageCount[0].parentFilter, maxRow = messageCount[0].parentFilter;

            for (int i = 1; i < 3; i++)
            {
                if (minRow > messageCount[i].parentFilter)
                    minRow = messageCount[i].parentFilter;
                if (maxRow < messageCount[i].parentFilter)
                    maxRow = messageCount[i].parentFilter;
            }

            // A zero-height triangle crosses no row, and the edge divisions below would be by
            // zero.
            if (minRow == maxRow)
                return;

            // The row range is widened outward to whole rows, then clamped to the surface.
            int collectionFamily = (int)Math.Floor(minRow), takeEntry = (int)Math.Ceiling(maxRow), jumpPath;

            if (collectionFamily < 0)
                collectionFamily = 0;

            int deviceCount = activeOptions.Width, localCounter = activeOptions.Height;
            byte[] blindSchema = new byte[4];
            double[] cancelParser = new double[3];
            double[] dispatchPattern = new double[3];
            double[] imageItem = new double[3];
            double[] localInformation = new double[3];

            // Offsets as used here: first component at byte 2, second at byte 1, third at byte 0,
            // and the byte argument at byte 3. This matches the int packing of the other overloads
            // on a little-endian machine.
            int greenOffset = 2, redOffset = 1, blueOffset = 0, alphaOffset = 3;
            int[][] colorItem = activeOptions.Bitmap;

            // Set once and reused for every pixel of the triangle.
            blindSchema[alphaOffset] = (byte)parentFilter;

            // Rows past the surface are dropped. A triangle lying entirely above row 0 leaves
            // takeEntry below collectionFamily, so no rows are drawn.
            if (takeEntry >= localCounter)
                takeEntry = localCounter - 1;

            for (int i = collectionFamily; i <= takeEntry; i++)
            {
                jumpPath = 0;
                // Edges are (v0,v1), (v1,v2) and (v2,v0); the (k + 1) % 3 wraps the last one.
                for (int k = 0; k < 3; k++)
                {
                    DatabaseEditor dataList = messageCount[k];
                    DatabaseEditor classQuery = messageCount[(k + 1) % 3];
                    // The crossing x goes into imageItem at slot jumpPath. The three components
                    // are interpolated along the same edge at the same fraction (i - y0)/(y1 -
                    // y0).
                    if (UpdateSelection(i, dataList.activeOptions, dataList.parentFilter, classQuery.activeOptions, classQuery.parentFilter, ref imageItem[jumpPath]))
                    {
                        dispatchPattern[jumpPath] = dataList.messageCount + (classQuery.messageCount - dataList.messageCount) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        cancelParser[jumpPath] = dataList.cancelID + (classQuery.cancelID - dataList.cancelID) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        localInformation[jumpPath] = dataList.versionPosition + (classQuery.versionPosition - dataList.versionPosition) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        jumpPath++;
                    }
                }

                // Only rows where exactly two edges were crossed are drawn. Because
                // UpdateSelection counts both ends of an edge, a row passing exactly through a
                // vertex can register three crossings.
                if (jumpPath == 2)
                {
                    // checking the special cases where one or both the points are in the bitmap boundary
                    int downloadResult, uploadResult, preferenceFail, temporaryFail;
                    // Orders the two crossings so that preferenceFail indexes the left one and
                    // temporaryFail the right one. The span is widened to whole pixels with floor
                    // and ceil.
                    if (imageItem[0] < imageItem[1])
                    {
                        downloadResult = (int)Math.Floor(imageItem[0]);
                        uploadResult = (int)Math.Ceiling(imageItem[1]);
                        preferenceFail = 0;
                        temporaryFail = 1;
                    }
                    else
                    {
                        downloadResult = (int)Math.Floor(imageItem[1]);
                        uploadResult = (int)Math.Ceiling(imageItem[0]);
                        preferenceFail = 1;
                        temporaryFail = 0;
                    }

                    // The start is clamped to column 0 and the end to the width. The starting
                    // values below are advanced by however many columns were cut off.
                    int blockHook = downloadResult, cancelCounter = uploadResult;
                    if (blockHook < 0)
                        blockHook = 0;
                    if (cancelCounter > deviceCount)
                        cancelCounter = deviceCount;

                    // Per-column step of each component across the unclamped span, plus its value
                    // at the first drawn column. Example: left 10, right 14, a component going
                    // from 0 to 1 gives step 0.25; column 10 gets 0.25 (64) and column 13 gets 1.0
                    // (255). If left equals right, the steps divide by zero, but the loop then
                    // covers no columns.
                    double processLog = (dispatchPattern[temporaryFail] - dispatchPattern[preferenceFail]) / (uploadResult - downloadResult), dataBank = (cancelParser[temporaryFail] - cancelParser[preferenceFail]) / (uploadResult - downloadResult), blockMenu = (localInformation[temporaryFail] - localInformation[preferenceFail]) / (uploadResult - downloadResult), stateStrategy = dispatchPattern[preferenceFail] + (blockHook - downloadResult) * processLog, backMatrix = cancelParser[preferenceFail] + (blockHook - downloadResult) * dataBank, queueItem = localInformation[preferenceFail] + (blockHook - downloadResult) * blockMenu;
                    for (int k = blockHook; k < cancelCounter; k++)
                    {
                        // The step is added before writing, so the first column drawn already
                        // holds one step past the left-edge value.
                        stateStrategy += processLog;
                        backMatrix = backMatrix + dataBank;
                        queueItem = queueItem + blockMenu;
                        // Scales a [0,1] component to a byte, with +0.5 rounding to the nearest
                        // value.
                        blindSchema[greenOffset] = (byte)(stateStrategy * 255 + 0.5);
                        blindSchema[redOffset] = (byte)(backMatrix * 255 + 0.5);
                        blindSchema[blueOffset] = (byte)(queueItem * 255 + 0.5);
                        // Four bytes at column k of row i; the column never reaches Width because
                        // of the clamp above.
                        Buffer.BlockCopy(blindSchema, 0, colorItem[i], k * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same row-by-row fill as the int strip overload. Components go to byte offsets 0, 1, 2
        /// and the byte argument to offset 3.
        /// </summary>
        private static void NavigateGroup(PdfStripRenderingSurface<byte> activeOptions, int parentFilter, DatabaseEditor[] messageCount)
        {
            double minRow = messageCount[0].parentFilter, maxRow = messageCount[0].parentFilter;

            for (int i = 1; i < 3; i++)
            {
                if (minRow > messageCount[i].parentFilter)
                    minRow = messageCount[i].parentFilter;
                if (maxRow < messageCount[i].parentFilter)
                    maxRow = messageCount[i].parentFilter;
            }

            // Flat triangle: nothing to fill, and the interpolation would divide by zero.
            if (minRow == maxRow)
                return;

            int collectionFamily = (int)Math.Floor(minRow), takeEntry = (int)Math.Ceiling(maxRow), jumpPath;

            if (collectionFamily < 0)
                collectionFamily = 0;

            int deviceCount = activeOptions.Width, localCounter = activeOptions.Height;
            byte[] blindSchema = new byte[4];
            double[] cancelParser = new double[3];
            double[] dispatchPattern = new double[3];
            double[] imageItem = new double[3];
            double[] localInformation = new double[3];
            int blueOffset = 0, greenOffset = 1, redOffset = 2, alphaOffset = 3;

            byte[][] colorItem = activeOptions.Bitmap;

            blindSchema[alphaOffset] = (byte)parentFilter;

            // Rows below the surface are dropped; a triangle entirely off one side yields an empty
            // row loop.
            if (takeEntry >= localCounter)
                takeEntry = localCounter - 1;

            for (int i = collectionFamily; i <= takeEntry; i++)
            {
                jumpPath = 0;
                for (int k = 0; k < 3; k++)
                {
                    DatabaseEditor dataList = messageCount[k];
                    DatabaseEditor classQuery = messageCount[(k + 1) % 3];
                    // Each crossing found adds one x and one set of three components, in edge
                    // order.
                    if (UpdateSelection(i, dataList.activeOptions, dataList.parentFilter, classQuery.activeOptions, classQuery.parentFilter, ref imageItem[jumpPath]))
                    {
                        dispatchPattern[jumpPath] = dataList.messageCount + (classQuery.messageCount - dataList.messageCount) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        cancelParser[jumpPath] = dataList.cancelID + (classQuery.cancelID - dataList.cancelID) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        localInformation[jumpPath] = dataList.versionPosition + (classQuery.versionPosition - dataList.versionPosition) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        jumpPath++;
                    }
                }

                // Spans are drawn only for rows with exactly two crossings.
                if (jumpPath == 2)
                {
                    // checking the special cases where one or both the points are in the bitmap boundary
                    int downloadResult, uploadResult, preferenceFail, temporaryFail;
                    if (imageItem[0] < imageItem[1])
                    {
                        downloadResult = (int)Math.Floor(imageItem[0]);
                        uploadResult = (int)Math.Ceiling(imageItem[1]);
                        preferenceFail = 0;
                        temporaryFail = 1;
                    }
                    else
                    {
                        downloadResult = (int)Math.Floor(imageItem[1]);
                        uploadResult = (int)Math.Ceiling(imageItem[0]);
                        preferenceFail = 1;
                        temporaryFail = 0;
                    }

                    // Columns outside the row are clipped, and the starting values are shifted to
                    // match below.
                    int hookSequence = downloadResult, cancelRank = uploadResult;
                    if (hookSequence < 0)
                        hookSequence = 0;
                    if (cancelRank > deviceCount)
                        cancelRank = deviceCount;

                    // Steps are taken over the unclamped span, so clipping does not change the
                    // colour slope.
                    double processLog = (dispatchPattern[temporaryFail] - dispatchPattern[preferenceFail]) / (uploadResult - downloadResult), dataBank = (cancelParser[temporaryFail] - cancelParser[preferenceFail]) / (uploadResult - downloadResult), blockMenu = (localInformation[temporaryFail] - localInformation[preferenceFail]) / (uploadResult - downloadResult), stateStrategy = dispatchPattern[preferenceFail] + (hookSequence - downloadResult) * processLog, backMatrix = cancelParser[preferenceFail] + (hookSequence - downloadResult) * dataBank, queueItem = localInformation[preferenceFail] + (hookSequence - downloadResult) * blockMenu;
                    for (int k = hookSequence; k < cancelRank; k++)
                    {
                        stateStrategy = stateStrategy + processLog;
                        backMatrix = backMatrix + dataBank;
                        queueItem = queueItem + blockMenu;
                        // The three components keep their order in the bytes; cancelID-style byte
                        // at offset 3 was set earlier.
                        blindSchema[blueOffset] = (byte)(stateStrategy * 255 + 0.5);
                        blindSchema[greenOffset] = (byte)(backMatrix * 255 + 0.5);
                        blindSchema[redOffset] = (byte)(queueItem * 255 + 0.5);
                        // Column k starts at byte 4k of row i.
                        Buffer.BlockCopy(blindSchema, 0, colorItem[i], k * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region IncreaseDevice

        /// <summary>
        /// Flat-surface function shading. The surface is tested first as PdfIntRenderingSurface and
        /// then as PdfByteRenderingSurface, and the first match is painted; any other surface type
        /// gets nothing. Both bitmaps here are single row-major arrays with Width pixels per row.
        /// </summary>
        internal static void IncreaseDevice(GraphicShading activeOptions, PdfRenderingSurface parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            var controller = ClearVector(activeOptions, messageCount);
            if (controller == null)
                return;

            // As in the strip overloads, Domain must give four bounds x0 x1 y0 y1.
            var response = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((object)response == null || response.Length < 4)
                return;

            double serial = response.GetElementAsNumber(0);
            double myView = response.GetElementAsNumber(1);
            double boost = response.GetElementAsNumber(2);
            double canvasIndex = response.GetElementAsNumber(3);

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            double[] collectionFamily = new double[2];
            double[] actionDb;

            byte[] controllerPreview = new byte[4];

            controllerPreview[3] = (byte)cancelID;

            // The type test decides both the array to use and how each pixel is stored.
            PdfIntRenderingSurface argumentArray = parentFilter as PdfIntRenderingSurface;

            if (argumentArray != null)
            {
                int[] colorValue = argumentArray.Bitmap;
                for (int i = 0; i < localCounter; i++)
                {
                    for (int k = 0; k < deviceCount; k++)
                    {

                        double loginAddress = k;
                        double blindStrip = i;
                        controller.TransformPoint(ref loginAddress, ref blindStrip);
                        if (loginAddress < serial || loginAddress > myView || blindStrip < boost || blindStrip > canvasIndex)
                            continue;

                        collectionFamily[0] = loginAddress;
                        collectionFamily[1] = blindStrip;

                        actionDb = activeOptions.CalculateColor(collectionFamily);

                        activeOptions.ColorSpace.ConvertToRgb(actionDb, 0, controllerPreview, 0, versionPosition);
                        // Pixel (k, i) of a flat int bitmap is element i*Width + k; the packing
                        // matches the int strip overload.
                        colorValue[i * deviceCount + k] = (cancelID << 24) + (controllerPreview[0] << 16) + (controllerPreview[1] << 8) + controllerPreview[2];

                    }
                }
                // Returns early so an int surface is never also tried as a byte surface.
                return;
            }

            PdfByteRenderingSurface actionEvent = parentFilter as PdfByteRenderingSurface;
            if (actionEvent != null)
            {
                byte[] actionSender = actionEvent.Bitmap;
                for (int i = 0; i < localCounter; i++)
                {
                    for (int k = 0; k < deviceCount; k++)
                    {
                        double loginAddress = k;
                        double blindStrip = i;
                        controller.TransformPoint(ref loginAddress, ref blindStrip);
                        if (loginAddress < serial || loginAddress > myView || blindStrip < boost || blindStrip > canvasIndex)
                            continue;

                        collectionFamily[0] = loginAddress;
                        collectionFamily[1] = blindStrip;

                        actionDb = activeOptions.CalculateColor(collectionFamily);

                        activeOptions.ColorSpace.ConvertToRgb(actionDb, 0, controllerPreview, 0, versionPosition);
                        // The byte offset is four times the flat pixel index. Example: width 100
                        // and pixel (3,2) start at byte (2*100 + 3)*4 = 812.
                        Buffer.BlockCopy(controllerPreview, 0, actionSender, (i * deviceCount + k) * 4, 4);

                    }
                }
            }
        }

        #endregion
        #region CheckNode

        /// <summary>
        /// Flat-surface axial gradient. The surface type chooses both the target array and the
        /// table byte layout; an unrecognised type leaves blindRegistry null, and nothing is drawn.
        /// </summary>
        internal static void CheckNode(GraphicShading activeOptions, PdfRenderingSurface parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            PdfCosArray initialData = activeOptions.CosShading[PdfNames.Coords] as PdfCosArray;
            if (initialData == null || initialData.Length < 4)
                return;

            double messageData = initialData.GetElementAsNumber(0);
            double myFlag = initialData.GetElementAsNumber(1);
            double extractFirst = initialData.GetElementAsNumber(2);
            double extractSecond = initialData.GetElementAsNumber(3);
            double enqueueCustomer = 0, dequeueStrategy = 1;

            PdfCosArray editorMessage = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if (editorMessage != null && editorMessage.Length > 1)
            {
                enqueueCustomer = editorMessage.GetElementAsNumber(0);
                dequeueStrategy = editorMessage.GetElementAsNumber(1);
            }

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            double dataCount = extractFirst - messageData, userCount = extractSecond - myFlag;
            double fileId = dataCount * dataCount + userCount * userCount;

            // As in the strip overloads, only the device matrix is inverted; Coords are used
            // directly in that space.
            PdfMatrix loginAddress = new PdfMatrix(messageCount);
            loginAddress.Invert();

            Array blindRegistry = null;
            // The offsets stay 0 until a known surface type sets them, and they are read only
            // after one has.
            int greenOffset = 0, redOffset = 0, blueOffset = 0, alphaOffset = 0;

            PdfIntRenderingSurface argumentArray = parentFilter as PdfIntRenderingSurface;

            if (argumentArray != null)
            {
                blindRegistry = argumentArray.Bitmap;
                // Int layout: converted bytes 0, 1, 2 go to offsets 2, 1, 0 and cancelID to 3, so
                // a little-endian int reads cancelID<<24 | c0<<16 | c1<<8 | c2.
                alphaOffset = 3;
                greenOffset = 2;
                redOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface argumentFile = parentFilter as PdfByteRenderingSurface;
                if (argumentFile != null)
                {
                    // Byte layout: converted bytes in order at 0, 1, 2, and cancelID at 3.
                    greenOffset = 0;
                    redOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    blindRegistry = argumentFile.Bitmap;
                }
            }

            if (blindRegistry != null)
            {
                double[] editorReply = new double[1];
                double[] actionDb;
                byte[] pathProperty = new byte[256 * 4];
                byte[] blindSchema = new byte[3];
                for (int i = 0; i < AspectProvider.activeOptions; i++)
                {
                    // Slot i samples the Domain at d0 + (d1 - d0)*i/256.
                    editorReply[0] = (dequeueStrategy - enqueueCustomer) * i / 256 + enqueueCustomer;
                    actionDb = activeOptions.CalculateColor(editorReply);
                    activeOptions.ColorSpace.ConvertToRgb(actionDb, 0, blindSchema, 0, versionPosition);
                    pathProperty[4 * i + alphaOffset] = (byte)cancelID;
                    pathProperty[4 * i + greenOffset] = blindSchema[0];
                    pathProperty[4 * i + redOffset] = blindSchema[1];
                    pathProperty[4 * i + blueOffset] = blindSchema[2];
                }

                for (int h = 0; h < localCounter; h++)
                {
                    for (int w = 0; w < deviceCount; w++)
                    {
                        double logAddress = w, pathwayXRefTable = h;
                        loginAddress.TransformPoint(ref logAddress, ref pathwayXRefTable);

                        // Same projection and truncation as the strip overloads: t = 0.25 gives
                        // index 63.
                        int familyColor = (int)(((logAddress - messageData) * dataCount + (pathwayXRefTable - myFlag) * userCount) / fileId * 255);

                        // Extend flags decide whether points beyond either end of the axis take
                        // the end colour or stay untouched.
                        if (familyColor < 0)
                        {
                            if (!activeOptions.Extend[0])
                                continue;
                            familyColor = 0;
                        }
                        else if (familyColor >= AspectProvider.activeOptions)
                        {
                            if (!activeOptions.Extend[1])
                                continue;
                            familyColor = 255;
                        }
                        // Buffer.BlockCopy works on the untyped Array, so one call serves both int
                        // and byte bitmaps. Its offsets are in bytes, four per pixel, whatever the
                        // element type.
                        Buffer.BlockCopy(pathProperty, familyColor * 4, blindRegistry, (h * deviceCount + w) * 4, 4);
                    }
                }
            }

        }


        #endregion
        #region OrderMenuItem

        /// <summary>
        /// Flat-surface radial gradient. The root solving and Extend handling follow the strip
        /// overloads. The surface type chooses the array and byte layout as in the flat CheckNode;
        /// other surface types are not drawn.
        /// </summary>
        internal static void OrderMenuItem(GraphicShading activeOptions, PdfRenderingSurface parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            PdfCosArray initialData = activeOptions.CosShading[PdfNames.Coords] as PdfCosArray;
            if (initialData == null || initialData.Length < 6)
                return;

            double messageData = initialData.GetElementAsNumber(0);
            double myFlag = initialData.GetElementAsNumber(1);
            double firstBlock = initialData.GetElementAsNumber(3);
            double secondBlock = initialData.GetElementAsNumber(4);
            double extractFirst = initialData.GetElementAsNumber(2);
            double extractSecond = initialData.GetElementAsNumber(5);
            double enqueueCustomer = 0, dequeueStrategy = 1;

            PdfCosArray editorMessage = activeOptions.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((object)editorMessage != null)
            {
                if (editorMessage.Length > 1)
                {
                    enqueueCustomer = editorMessage.GetElementAsNumber(0);
                    dequeueStrategy = editorMessage.GetElementAsNumber(1);
                }
            }

            // Coefficient a = |c0 - c1|² - (r0 - r1)²; exactly zero selects the linear solution t
            // = -c/b.
            double action = (messageData - firstBlock) * (messageData - firstBlock) + (myFlag - secondBlock) * (myFlag - secondBlock) - (extractFirst - extractSecond) * (extractFirst - extractSecond);

            int deviceCount = parentFilter.Width;
            int localCounter = parentFilter.Height;

            PdfMatrix loginAddress = new PdfMatrix(messageCount);
            loginAddress.Invert();

            bool actionSet = false;
            // True only when the end circle lies inside the start circle, judged with the centre
            // distance truncated to an int.
            if (extractFirst > extractSecond && (int)(Math.Sqrt((messageData - firstBlock) * (messageData - firstBlock) + (myFlag - secondBlock) * (myFlag - secondBlock))) < (extractFirst - extractSecond))
            {
                actionSet = true;
            }

            Array blindRegistry = null;
            int greenOffset = 0, redOffset = 0, blueOffset = 0, alphaOffset = 0;

            PdfIntRenderingSurface argumentArray = parentFilter as PdfIntRenderingSurface;

            if (argumentArray != null)
            {
                blindRegistry = argumentArray.Bitmap;
                alphaOffset = 3;
                greenOffset = 2;
                redOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface argumentFile = parentFilter as PdfByteRenderingSurface;
                if (argumentFile != null)
                {
                    greenOffset = 0;
                    redOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    blindRegistry = argumentFile.Bitmap;
                }
            }

            if (blindRegistry != null)
            {
                double[] editorReply = new double[1];
                double[] actionDb;
                // The table is built only once a supported surface has been found.
                byte[] pathProperty = new byte[256 * 4];
                byte[] blindSchema = new byte[3];
                for (int i = 0; i < AspectProvider.activeOptions; i++)
                {
                    editorReply[0] = (dequeueStrategy - enqueueCustomer) * i / 256 + enqueueCustomer;
                    actionDb = activeOptions.CalculateColor(editorReply);
                    activeOptions.ColorSpace.ConvertToRgb(actionDb, 0, blindSchema, 0, versionPosition);
                    pathProperty[4 * i + alphaOffset] = (byte)cancelID;
                    pathProperty[4 * i + greenOffset] = blindSchema[0];
                    pathProperty[4 * i + redOffset] = blindSchema[1];
                    pathProperty[4 * i + blueOffset] = blindSchema[2];
                }

                for (int h = 0; h < localCounter; h++)
                {
                    for (int w = 0; w < deviceCount; w++)
                    {
                        double logAddress = w, pathwayXRefTable = h;
                        loginAddress.TransformPoint(ref logAddress, ref pathwayXRefTable);

                        // b = -2[(p - c0)·(c1 - c0) + r0(r1 - r0)]; the next line is c = |p - c0|²
                        // - r0².
                        double logCounter = -2 * ((logAddress - messageData) * (firstBlock - messageData) + (pathwayXRefTable - myFlag) * (secondBlock - myFlag) + extractFirst * (extractSecond - extractFirst));
                        double identifierHash = (logAddress - messageData) * (logAddress - messageData) + (pathwayXRefTable - myFlag) * (pathwayXRefTable - myFlag) - extractFirst * extractFirst;

                        double familyColor;
                        int pathSet;

                        if (action == 0)
                        {
                            familyColor = -identifierHash / logCounter;
                        }
                        else
                        {
                            // A negative discriminant leaves the pixel as it was.
                            double equalCounter = logCounter * logCounter - 4 * action * identifierHash;
                            if (equalCounter < 0)
                                continue;

                            double controlNumber = Math.Sqrt(equalCounter);
                            double blindPower, backTable;
                            // Keeps blindPower as the smaller root and backTable as the larger,
                            // whatever the sign of a.
                            if (action > 0)
                            {
                                blindPower = (-logCounter - controlNumber) / (2 * action);
                                backTable = (-logCounter + controlNumber) / (2 * action);
                            }
                            else
                            {
                                backTable = (-logCounter - controlNumber) / (2 * action);
                                blindPower = (-logCounter + controlNumber) / (2 * action);
                            }
                            // The root chosen depends on the inside-circle flag and on the Extend
                            // flags, as in the strip overloads.
                            if (actionSet)
                            {
                                if (blindPower >= 0 || activeOptions.Extend[0])
                                    familyColor = blindPower;
                                else
                                    familyColor = backTable;
                            }
                            else
                            {
                                if (backTable <= 1 || activeOptions.Extend[1])
                                    familyColor = backTable;
                                else
                                    familyColor = blindPower;
                            }
                            // Roots giving a negative radius are skipped.
                            if (extractFirst + familyColor * (extractSecond - extractFirst) < 0)
                                continue;
                        }

                        pathSet = (int)(familyColor * 255);


                        // Indices below 0 or from 256 upward are drawn with an end slot only if
                        // the matching Extend flag is set.
                        if (pathSet < 0)
                        {
                            if (!activeOptions.Extend[0])
                                continue;
                            pathSet = 0;
                        }
                        if (pathSet >= AspectProvider.activeOptions)
                        {
                            if (!activeOptions.Extend[1])
                                continue;

                            pathSet = 255;
                        }

                        // Flat byte offset (h*Width + w)*4 is valid for both int and byte arrays
                        // under BlockCopy.
                        Buffer.BlockCopy(pathProperty, pathSet * 4, blindRegistry, (h * deviceCount + w) * 4, 4);
                    }
                }
            }
        }

        #endregion
        #region BuildAspect

        /// <summary>
        /// Free-form triangle mesh on a flat surface. Vertex windowing follows the strip overloads,
        /// and the flat NavigateGroup fills each triangle.
        /// </summary>
        internal static void BuildAspect(GraphicShading activeOptions, PdfRenderingSurface parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            TreeNodeManager confirmationDatabase = new TreeNodeManager();

            if (!confirmationDatabase.CheckDomain(activeOptions))
                return;

            DatabaseEditor[] controllerOverride = { new DatabaseEditor(), new DatabaseEditor(), new DatabaseEditor() };
            while (!confirmationDatabase.OrderProcess)
            {
                DatabaseEditor actionDb2 = new DatabaseEditor();
                // Flag 0 restarts the three-vertex window; 1 and other values slide it as in the
                // strip overloads.
                int databaseCustomer = confirmationDatabase.DetachQueue(actionDb2, messageCount, versionPosition);
                if (databaseCustomer == 0)
                {
                    controllerOverride[0] = actionDb2;
                    for (int i = 1; i < 3; i++)
                    {
                        confirmationDatabase.DetachQueue(controllerOverride[i], messageCount, versionPosition);
                    }
                }
                else
                {
                    if (databaseCustomer == 1)
                        controllerOverride[0] = controllerOverride[1];
                    controllerOverride[1] = controllerOverride[2];
                    controllerOverride[2] = actionDb2;
                }

                NavigateGroup(parentFilter, cancelID, controllerOverride);
            }
        }
        #endregion
        #region CheckVector

        /// <summary>
        /// Lattice mesh on a flat surface, using the same two-row buffer and two triangles per cell
        /// as the strip overloads.
        /// </summary>
        internal static void CheckVector(GraphicShading activeOptions, PdfRenderingSurface parentFilter, PdfMatrix messageCount, int cancelID, int versionPosition)
        {
            int elementId = (int)activeOptions.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (elementId < 2)
                return;

            TreeNodeManager confirmationDatabase = new TreeNodeManager();
            if (!confirmationDatabase.CheckDomain(activeOptions))
                return;

            DatabaseEditor[] controllerOverride = new DatabaseEditor[2 * elementId];
            for (int i = 0; i < controllerOverride.Length; i++)
                controllerOverride[i] = new DatabaseEditor();
            if (!confirmationDatabase.ExtractFile(controllerOverride, 0, elementId, messageCount, versionPosition))
                return;

            int serial = 0, fileIndex, cancelIndex;
            while (true)
            {
                // The halves take turns: the previous row is at fileIndex and the incoming row
                // overwrites the older half at cancelIndex.
                fileIndex = (serial) * elementId;
                cancelIndex = (1 - serial) * elementId;

                if (!confirmationDatabase.ExtractFile(controllerOverride, cancelIndex, elementId, messageCount, versionPosition))
                    break;

                DatabaseEditor[] controlSequence = new DatabaseEditor[3];
                for (int i = 1; i < elementId; i++)
                {
                    controlSequence[0] = controllerOverride[fileIndex + i];
                    controlSequence[1] = controllerOverride[cancelIndex + i - 1];
                    controlSequence[2] = controllerOverride[fileIndex + i - 1];
                    NavigateGroup(parentFilter, cancelID, controlSequence);
                    controlSequence[2] = controllerOverride[cancelIndex + i];
                    NavigateGroup(parentFilter, cancelID, controlSequence);
                }
                serial = 1 - serial;
            }
        }

        #endregion
        #region NavigateGroup

        /// <summary>
        /// Flat-surface triangle fill. The surface type picks the array and the byte layout; the
        /// scan and interpolation match the strip overloads.
        /// </summary>
        private static void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, DatabaseEditor[] messageCount)
        {
            double minRow = messageCount[0].parentFilter, maxRow = messageCount[0].parentFilter;

            for (int i = 1; i < 3; i++)
            {
                if (minRow > messageCount[i].parentFilter)
                    minRow = messageCount[i].parentFilter;
                if (maxRow < messageCount[i].parentFilter)
                    maxRow = messageCount[i].parentFilter;
            }

            if (minRow == maxRow)
                return;

            int collectionFamily = (int)Math.Floor(minRow), takeEntry = (int)Math.Ceiling(maxRow), jumpPath;

            if (collectionFamily < 0)
                collectionFamily = 0;

            int deviceCount = activeOptions.Width, localCounter = activeOptions.Height;
            byte[] blindSchema = new byte[4];
            double[] cancelParser = new double[3];
            double[] dispatchPattern = new double[3];
            double[] imageItem = new double[3];
            double[] localInformation = new double[3];

            Array colorItem = null;
            int greenOffset = 0, redOffset = 0, blueOffset = 0, alphaOffset = 0;

            PdfIntRenderingSurface argumentArray = activeOptions as PdfIntRenderingSurface;

            if (argumentArray != null)
            {
                colorItem = argumentArray.Bitmap;
                alphaOffset = 3;
                greenOffset = 2;
                redOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface argumentFile = activeOptions as PdfByteRenderingSurface;
                if (argumentFile != null)
                {
                    greenOffset = 0;
                    redOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    colorItem = argumentFile.Bitmap;
                }
            }

            // Written only after the layout is chosen, because alphaOffset is known only then.
            blindSchema[alphaOffset] = (byte)parentFilter;

            if (takeEntry >= localCounter)
                takeEntry = localCounter - 1;

            // Row loop bounded by the clamped vertical extent, as in the strip overloads.
            for (int i = collectionFamily; i <= takeEntry; i++)
            {
                jumpPath = 0;
                for (int k = 0; k < 3; k++)
                {
                    DatabaseEditor dataList = messageCount[k];
                    DatabaseEditor classQuery = messageCount[(k + 1) % 3];
                    if (UpdateSelection(i, dataList.activeOptions, dataList.parentFilter, classQuery.activeOptions, classQuery.parentFilter, ref imageItem[jumpPath]))
                    {
                        dispatchPattern[jumpPath] = dataList.messageCount + (classQuery.messageCount - dataList.messageCount) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        cancelParser[jumpPath] = dataList.cancelID + (classQuery.cancelID - dataList.cancelID) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        localInformation[jumpPath] = dataList.versionPosition + (classQuery.versionPosition - dataList.versionPosition) * (i - dataList.parentFilter) / (classQuery.parentFilter - dataList.parentFilter);
                        jumpPath++;
                    }
                }

                // Only two-crossing rows are drawn, as in the strip overloads.
                if (jumpPath == 2)
                {
                    // checking the special cases where one or both the points are in the bitmap boundary
                    int downloadResult, uploadResult, preferenceFail, temporaryFail;
                    if (imageItem[0] < imageItem[1])
                    {
                        downloadResult = (int)Math.Floor(imageItem[0]);
                        uploadResult = (int)Math.Ceiling(imageItem[1]);
                        preferenceFail = 0;
                        temporaryFail = 1;
                    }
                    else
                    {
                        downloadResult = (int)Math.Floor(imageItem[1]);
                        uploadResult = (int)Math.Ceiling(imageItem[0]);
                        preferenceFail = 1;
                        temporaryFail = 0;
                    }

                    int blockHook = downloadResult, cancelCounter = uploadResult;
                    if (blockHook < 0)
                        blockHook = 0;
                    if (cancelCounter > deviceCount)
                        cancelCounter = deviceCount;

                    // Step per column and clipped starting values, computed over the unclamped
                    // span.
                    double processLog = (dispatchPattern[temporaryFail] - dispatchPattern[preferenceFail]) / (uploadResult - downloadResult), dataBank = (cancelParser[temporaryFail] - cancelParser[preferenceFail]) / (uploadResult - downloadResult), blockMenu = (localInformation[temporaryFail] - localInformation[preferenceFail]) / (uploadResult - downloadResult), stateStrategy = dispatchPattern[preferenceFail] + (blockHook - downloadResult) * processLog, backMatrix = cancelParser[preferenceFail] + (blockHook - downloadResult) * dataBank, queueItem = localInformation[preferenceFail] + (blockHook - downloadResult) * blockMenu;
                    for (int k = blockHook; k < cancelCounter; k++)
                    {
                        stateStrategy += processLog;
                        backMatrix = backMatrix + dataBank;
                        queueItem = queueItem + blockMenu;
                        blindSchema[greenOffset] = (byte)(stateStrategy * 255 + 0.5);
                        blindSchema[redOffset] = (byte)(backMatrix * 255 + 0.5);
                        blindSchema[blueOffset] = (byte)(queueItem * 255 + 0.5);

                        // The offset (i*Width + k)*4 counts bytes in the flat array, for both int
                        // and byte bitmaps.
                        Buffer.BlockCopy(blindSchema, 0, colorItem, (i * deviceCount + k) * 4, 4);
                    }
                }
            }
        }

        #endregion
    }
}
