using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class StreamProvider
    {
        internal const int fontHeader = 256;

        public StreamProvider()
        { 
        }

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It inverts the device matrix, inverts the shading's Matrix entry, and combines
        /// the two. With no Matrix entry, the shading matrix is the default PdfMatrix, so only the
        /// device inverse has any effect.
        /// </summary>
        private static PdfMatrix ReplaceView(GraphicShading fontHeader, PdfMatrix reasonPosition)
        {
            PdfMatrix buttonIndex = new PdfMatrix();

            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Matrix] as PdfCosArray;
            // The Matrix entry is optional. It is read only when present as an array, and its six
            // numbers are taken in order as a through f.
            if(trustManager != null)
            {
                buttonIndex = new PdfMatrix(trustManager.GetElementAsNumber(0), trustManager.GetElementAsNumber(1), trustManager.GetElementAsNumber(2), trustManager.GetElementAsNumber(3), trustManager.GetElementAsNumber(4), trustManager.GetElementAsNumber(5));
            }

            PdfMatrix bookingName = new PdfMatrix(reasonPosition);
            bookingName.Invert();

            PdfMatrix progressCollector = new PdfMatrix(buttonIndex);
            progressCollector.Invert();

            // The order matters. Device space is undone first and the shading matrix second, so a
            // pixel goes device to pattern to shading space. Swapping the operands would give
            // wrong coordinates whenever both matrices are non-trivial.
            bookingName.Multiply(progressCollector, true);

            return bookingName;
        }

        /// <summary>
        /// Reads the first mesh row of a lattice shading, convertValue vertices, into one flat array
        /// of two rows: row 0 at offset 0, and offset convertValue left for the next row. It returns
        /// null when any vertex cannot be read, so callers treat a short stream as nothing to draw.
        /// </summary>
        private static DatabaseTree[] ReadVertexRows(ProcessInvoker convertTable, int convertValue, PdfMatrix messageToken, int dataList)
        {
            // Guards the doubling below against int overflow. Above int.MaxValue / 2, the product
            // would wrap negative and the loop would never read anything.
            if (convertValue > int.MaxValue / 2)
                return null;

            int vertexCount = convertValue * 2;
            List<DatabaseTree> vertices = new List<DatabaseTree>();
            // A one-slot array is used because TestPath fills a range of an array. A fresh vertex
            // is placed in the slot each pass, so every list entry is a distinct object.
            DatabaseTree[] vertex = new DatabaseTree[1];

            while (vertices.Count < vertexCount)
            {
                vertex[0] = new DatabaseTree();
                if (vertices.Count < convertValue && convertTable.TestPath(vertex, 0, 1, messageToken, dataList) == false)
                    return null;
                vertices.Add(vertex[0]);
            }

            return vertices.ToArray();
        }

        /// <summary>
        /// Finds where the horizontal scanline y = fontHeader crosses the edge from
        /// (reasonPosition, messageToken) to (outputHeader, dataList). The x of the crossing goes
        /// into nodeCollection. It returns false when the row lies outside the edge's y span or the
        /// edge is horizontal. Example: the edge (0,0) to (10,4) on row 2 gives x = 0 + 10 * 2 / 4
        /// = 5.
        /// </summary>
        private static bool SplitAddin(int fontHeader, double reasonPosition, double messageToken, double outputHeader, double dataList, ref double nodeCollection)
        {
            // A horizontal edge is rejected here. This avoids a division by zero below, and the
            // two non-horizontal edges of the triangle already bound that row.
            if (messageToken == dataList)
                return false;

            // The lower end is inclusive and the upper end is not. A row passing exactly through a
            // shared vertex is therefore reported by only one of the edges that meet there.
            if (messageToken < dataList)
            {
                if (fontHeader < messageToken || fontHeader >= dataList)
                    return false;
            }
            else
            {
                if (fontHeader < dataList || fontHeader >= messageToken)
                    return false;
            }

            nodeCollection = reasonPosition + ((outputHeader - reasonPosition) * (fontHeader - messageToken)) / (dataList - messageToken);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading into a strip bitmap of packed 32-bit pixels. Each pixel
        /// is mapped back into shading space and coloured only when it falls inside the shading's
        /// Domain rectangle. Pixels outside are left as they were, so whatever is beneath stays
        /// visible.
        /// </summary>
        internal static void DisposeAssistant(GraphicShading fontHeader, PdfStripRenderingSurface<int> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfMatrix buttonIndex = ReplaceView(fontHeader, messageToken);
            if ((object)buttonIndex == null)
                return;

            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (trustManager.Length < 4)
                return;

            double domainMinX = trustManager.GetElementAsNumber(0);
            double domainMaxX = trustManager.GetElementAsNumber(1);
            double domainMinY = trustManager.GetElementAsNumber(2);
            double domainMaxY = trustManager.GetElementAsNumber(3);

            // The surface size is in pixels. Rows index the outer bitmap array, and columns index
            // the int within each row.
            int sendButton = reasonPosition.Width;
            int instanceHandler = reasonPosition.Height;
            double[] bookingName = new double[2];
            double[] resourceOrder;
            byte[] joinTable = new byte[4];
            // Alpha is stored once in slot 3 and never overwritten, because ConvertToRgb is given
            // a three-byte colour to fill at offset 0.
            joinTable[3] = (byte)outputHeader;
            int[][] progressCollector = reasonPosition.Bitmap;

            for (int iconContainer = 0; iconContainer < instanceHandler; iconContainer++)
            {
                for (int itemAction = 0; itemAction < sendButton; itemAction++)
                {
                    // The pixel's integer position is taken as its sample point. No half-pixel
                    // offset is added.
                    double pointX = itemAction;   /*convert points to double*/
                    double pointY = iconContainer;

                    buttonIndex.TransformPoint(ref pointX, ref pointY);

                    // The Domain bounds are inclusive. Points exactly on the edge of the rectangle
                    // are still shaded.
                    if (pointX < domainMinX || pointX > domainMaxX || pointY < domainMinY || pointY > domainMaxY)
                        continue;

                    bookingName[0] = pointX;
                    bookingName[1] = pointY;

                    resourceOrder = fontHeader.CalculateColor(bookingName);

                    fontHeader.ColorSpace.ConvertToRgb(resourceOrder, 0, joinTable, 0, dataList);
                    // Packs the colour as alpha, red, green, blue from high byte to low. Example:
                    // alpha 255 with RGB (16, 32, 48) gives 0xFF102030.
                    progressCollector[iconContainer][itemAction] = (outputHeader << 24) + (joinTable[0] << 16) + (joinTable[1] << 8) + joinTable[2];
                }
            }
        }

        /// <summary>
        /// The byte-layout twin of the function-shading painter. Each pixel takes four bytes, R, G,
        /// B, A, at offset column * 4 of its row.
        /// </summary>
        internal static void DisposeAssistant(GraphicShading fontHeader, PdfStripRenderingSurface<byte> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfMatrix buttonIndex = ReplaceView(fontHeader, messageToken);
            if ((object)buttonIndex == null)
                return;

            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (trustManager.Length < 4)
                return;

            double domainMinX = trustManager.GetElementAsNumber(0);
            double domainMaxX = trustManager.GetElementAsNumber(1);
            double domainMinY = trustManager.GetElementAsNumber(2);
            double domainMaxY = trustManager.GetElementAsNumber(3);

            int sendButton = reasonPosition.Width;
            int instanceHandler = reasonPosition.Height;
            double[] bookingName = new double[2];
            double[] resourceOrder;
            byte[] joinTable = new byte[4];
            joinTable[3] = (byte)outputHeader;
            byte[][] progressCollector = reasonPosition.Bitmap;

            for (int iconContainer = 0; iconContainer < instanceHandler; iconContainer++)
            {
                for (int itemAction = 0; itemAction < sendButton; itemAction++)
                {
                    double pointX = itemAction;   /*convert points to double*/
                    double pointY = iconContainer;

                    buttonIndex.TransformPoint(ref pointX, ref pointY);

                    if (pointX < domainMinX || pointX > domainMaxX || pointY < domainMinY || pointY > domainMaxY)
                        continue;

                    bookingName[0] = pointX;
                    bookingName[1] = pointY;

                    resourceOrder = fontHeader.CalculateColor(bookingName);

                    fontHeader.ColorSpace.ConvertToRgb(resourceOrder, 0, joinTable, 0, dataList);
                    // Copies R, G, B from slots 0 to 2 and alpha from slot 3 straight into the
                    // row, matching the RGBA byte order of this surface.
                    Buffer.BlockCopy(joinTable, 0, progressCollector[iconContainer], itemAction * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading, a gradient along the line from Coords (x0, y0) to (x1, y1),
        /// into a strip bitmap of packed ints. Colours come from a 256-entry table built once per
        /// call, so the shading function runs 256 times instead of once per pixel.
        /// </summary>
        internal static void ToggleServer(GraphicShading fontHeader, PdfStripRenderingSurface<int> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (trustManager == null || trustManager.Length < 4)
                return;

            double startX = trustManager.GetElementAsNumber(0);
            double startY = trustManager.GetElementAsNumber(1);
            double endX = trustManager.GetElementAsNumber(2);
            double endY = trustManager.GetElementAsNumber(3);

            // Domain defaults to [0, 1] when absent or shorter than two numbers.
            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray trustManager1 = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if(trustManager1 != null && trustManager1.Length > 1)
            {
                domainStart = trustManager1.GetElementAsNumber(0);
                domainEnd = trustManager1.GetElementAsNumber(1);
            }

            int sendButton = reasonPosition.Width;
            int instanceHandler = reasonPosition.Height;

            double deltaX = endX - startX;
            double deltaY = endY - startY;
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;

            PdfMatrix buttonIndex1 = new PdfMatrix(messageToken);
            buttonIndex1.Invert();

            int[][] progressCollector = reasonPosition.Bitmap;

            // These byte offsets are B, G, R, A. When the four bytes are block-copied into an int
            // on little-endian hardware, they read back as 0xAARRGGBB, the same packing the
            // function painter builds by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] resourceOrder = new double[1];
            double[] reasonOrder;

            // Each table entry holds four bytes, so entry i starts at byte 4 * i and can be copied
            // straight into a pixel.
            byte[] packageTable = new byte[256 * 4];
            byte[] partnerSet = new byte[3];

            for (int entry = 0; entry < StreamProvider.fontHeader; entry++)
            {
                // Entry i samples the function at domainStart + (domainEnd - domainStart) * i /
                // 256. With Domain [0, 1], entry 128 samples 0.5. The last entry, 255, samples
                // 255/256 rather than domainEnd itself.
                resourceOrder[0] = (domainEnd - domainStart) * entry / 256 + domainStart;

                reasonOrder = fontHeader.CalculateColor(resourceOrder);

                fontHeader.ColorSpace.ConvertToRgb(reasonOrder, 0, partnerSet, 0, dataList);

                packageTable[4 * entry + alphaIndex] = (byte)outputHeader;
                packageTable[4 * entry + redIndex] = partnerSet[0];
                packageTable[4 * entry + greenIndex] = partnerSet[1];
                packageTable[4 * entry + blueIndex] = partnerSet[2];
            }

            for (int row = 0; row < instanceHandler; row++)
            {
                for (int column = 0; column < sendButton; column++)
                {
                    double pointX = column;   /*convert points to double*/
                    double pointY = row;

                    buttonIndex1.TransformPoint(ref pointX, ref pointY);

                    // Projects the point onto the axis and scales so that the start point maps to
                    // 0 and the end point to 255. Example: with the axis from (0,0) to (100,0),
                    // the point (50, 7) gives 50 * 100 / 10000 * 255 = 127. The cast truncates
                    // toward zero, so small negative projections become 0 and are not treated as
                    // before the start.
                    int colorIndex = (int)((((pointX - startX) * (deltaX)) + ((pointY - startY) * (deltaY))) / lengthSquared * 255.0);

                    if (colorIndex < 0)
                    {
                        // Extend[0] says whether to carry the first colour beyond the start point.
                        // When it is false, the pixel is left untouched.
                        if (fontHeader.Extend[0])
                            colorIndex = 0;
                        else
                            continue;
                    }
                    else if (colorIndex >= StreamProvider.fontHeader)
                    {
                        // Extend[1] does the same beyond the end point, using the last table
                        // entry.
                        if (fontHeader.Extend[1])
                            colorIndex = 255;
                        else
                            continue;
                    }

                    // Copies the four prepared bytes into the pixel's int slot. Buffer.BlockCopy
                    // counts offsets in bytes, hence column * 4 on an int row.
                    Buffer.BlockCopy(packageTable, colorIndex * 4, progressCollector[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// The byte-layout twin of the axial painter. The table is built in R, G, B, A order to
        /// match the surface's byte order.
        /// </summary>
        internal static void ToggleServer(GraphicShading fontHeader, PdfStripRenderingSurface<byte> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (trustManager == null || trustManager.Length < 4)
                return;

            double startX = trustManager.GetElementAsNumber(0);
            double startY = trustManager.GetElementAsNumber(1);
            double endX = trustManager.GetElementAsNumber(2);
            double endY = trustManager.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray trustManager1 = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (trustManager1 != null && trustManager1.Length > 1)
            {
                domainStart = trustManager1.GetElementAsNumber(0);
                domainEnd = trustManager1.GetElementAsNumber(1);
            }

            int sendButton = reasonPosition.Width;
            int instanceHandler = reasonPosition.Height;
            double deltaX = endX - startX;
            double deltaY = endY - startY;
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;

            PdfMatrix buttonIndex1 = new PdfMatrix(messageToken);
            buttonIndex1.Invert();

            // In this layout red is at byte 0 and alpha at byte 3. The table is copied as-is, so
            // it must match the surface order.
            int refreshValue = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int outputName = 3;

            byte[][] progressCollector = reasonPosition.Bitmap;

            double[] resourceOrder = new double[1];
            double[] reasonOrder;

            byte[] packageTable = new byte[256 * 4];
            byte[] partnerSet = new byte[3];

            for (int entry = 0; entry < StreamProvider.fontHeader; entry++)
            {
                resourceOrder[0] = (domainEnd - domainStart) * entry / 256 + domainStart;

                reasonOrder = fontHeader.CalculateColor(resourceOrder);

                fontHeader.ColorSpace.ConvertToRgb(reasonOrder, 0, partnerSet, 0, dataList);

                packageTable[4 * entry + outputName] = (byte)outputHeader;
                packageTable[4 * entry + refreshValue] = partnerSet[0];
                packageTable[4 * entry + greenIndex] = partnerSet[1];
                packageTable[4 * entry + blueIndex] = partnerSet[2];
            }

            for (int row = 0; row < instanceHandler; row++)
            {
                for (int column = 0; column < sendButton; column++)
                {
                    double pointX = column;   /*convert points to double*/
                    double pointY = row;

                    buttonIndex1.TransformPoint(ref pointX, ref pointY);

                    int colorIndex = (int)((((pointX - startX) * (deltaX)) + ((pointY - startY) * (deltaY))) / lengthSquared * 255.0);

                    if (colorIndex < 0)
                    {
                        if (fontHeader.Extend[0])
                            colorIndex = 0;
                        else
                            continue;
                    }
                    else if (colorIndex >= StreamProvider.fontHeader)
                    {
                        if (fontHeader.Extend[1])
                            colorIndex = 255;
                        else
                            continue;
                    }

                    Buffer.BlockCopy(packageTable, colorIndex * 4, progressCollector[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading, a blend between circle (x0, y0, r0) and circle (x1, y1, r1),
        /// into a strip bitmap of packed ints. For each pixel it solves for the parameter t whose
        /// interpolated circle passes through the pixel, then looks up the colour for t.
        /// </summary>
        internal static void QuoteDisk(GraphicShading fontHeader, PdfStripRenderingSurface<int> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (trustManager == null || trustManager.Length < 6)
                return;

            double startX = trustManager.GetElementAsNumber(0);
            double startY = trustManager.GetElementAsNumber(1);
            double startRadius = trustManager.GetElementAsNumber(2);
            double endX = trustManager.GetElementAsNumber(3);
            double endY = trustManager.GetElementAsNumber(4);
            double endRadius = trustManager.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray trustManager1 = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (trustManager1 != null)
            {
                if (trustManager1.Length > 1)
                {
                    domainStart = trustManager1.GetElementAsNumber(0);
                    domainEnd = trustManager1.GetElementAsNumber(1);
                }
            }

            // This is the quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2 of a * t^2 - 2 * b *
            // t + c = 0. Here b is the projection and c the constant term computed per pixel.
            // Example: centres 10 apart with radii 0 and 6 give a = 100 - 36 = 64.
            double refreshValue = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int sendButton = reasonPosition.Width;
            int instanceHandler = reasonPosition.Height;

            PdfMatrix buttonIndex1 = new PdfMatrix(messageToken);
            buttonIndex1.Invert();

            bool itemAction = false;

            // Marks the case where the start circle is larger and fully encloses the end circle.
            // There the smaller root is preferred, so the outer start circle does not cover the
            // whole area. The distance is truncated to int before the comparison.
            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < (startRadius - endRadius))
                    itemAction = true;
            }

            // The byte offsets are B, G, R, A, matching the little-endian int packing used by the
            // other int painters.
            int outputName = 2;
            int iconContainer = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] progressCollector = reasonPosition.Bitmap;

            double[] reasonOrder = new double[1];
            double[] resourceOrder;

            byte[] packageTable = new byte[256 * 4];
            byte[] partnerSet = new byte[3];

            for (int entry = 0; entry < StreamProvider.fontHeader; entry++)
            {
                reasonOrder[0] = (domainEnd - domainStart) * entry / 256 + domainStart;

                resourceOrder = fontHeader.CalculateColor(reasonOrder);

                fontHeader.ColorSpace.ConvertToRgb(resourceOrder, 0, partnerSet, 0, dataList);

                packageTable[4 * entry + alphaIndex] = (byte)outputHeader;
                packageTable[4 * entry + outputName] = partnerSet[0];
                packageTable[4 * entry + iconContainer] = partnerSet[1];
                packageTable[4 * entry + blueIndex] = partnerSet[2];
            }

            for (int row = 0; row < instanceHandler; row++)
            {
                for (int column = 0; column < sendButton; column++)
                {
                    double pointX = column;   /*convert point to double*/
                    double pointY = row;

                    buttonIndex1.TransformPoint(ref pointX, ref pointY);

                    // Computes b = (p - c0) . (c1 - c0) + r0 * (r1 - r0) for this pixel.
                    double projection = (pointX - startX) * (endX - startX) + (pointY - startY) * (endY - startY) + startRadius * (endRadius - startRadius);
                    // Computes c = |p - c0|^2 - r0^2. This is negative when the pixel lies inside
                    // the start circle.
                    double constantTerm = (pointX - startX) * (pointX - startX) + (pointY - startY) * (pointY - startY) - startRadius * startRadius;

                    double parameter;
                    int colorIndex;

                    // When a is zero, the quadratic becomes linear, -2 * b * t + c = 0, so t = c /
                    // (2 * b). When b is also zero, the division yields infinity or NaN rather
                    // than throwing.
                    if (refreshValue == 0)
                    {
                        parameter = -constantTerm / (-2 * projection);
                    }
                    else
                    {
                        double discriminant = ((-2 * projection) * (-2 * projection)) - (4 * refreshValue * constantTerm);

                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so it stays unpainted.
                        if (discriminant < 0)
                            continue;

                        double discriminantRoot = Math.Sqrt(discriminant);
                        double lowerRoot;
                        double upperRoot;

                        // Dividing by a negative a swaps the order of the roots. The two branches
                        // ensure lowerRoot is never greater than upperRoot.
                        if (refreshValue > 0)
                        {
                            lowerRoot = (-(-2 * projection) - discriminantRoot) / (2 * refreshValue);
                            upperRoot = (-(-2 * projection) + discriminantRoot) / (2 * refreshValue);

                        }
                        else
                        {
                            upperRoot = (-(-2 * projection) - discriminantRoot) / (2 * refreshValue);
                            lowerRoot = (-(-2 * projection) + discriminantRoot) / (2 * refreshValue);
                        }

                        if (itemAction)
                        {
                            if (lowerRoot < 0 && !fontHeader.Extend[0])
                                parameter = upperRoot;
                            else
                                parameter = lowerRoot;
                        }
                        else
                        {
                            // Normally the larger t wins, because later circles are painted over
                            // earlier ones. It falls back to the smaller root only when the larger
                            // lies beyond 1 and the end is not extended.
                            if (upperRoot > 1 && !fontHeader.Extend[1])
                                parameter = lowerRoot;
                            else
                                parameter = upperRoot;
                        }

                        // A circle with a negative interpolated radius does not exist, so the
                        // pixel is skipped rather than coloured.
                        if (startRadius + parameter * (endRadius - startRadius) < 0)
                            continue;
                    }

                    // Maps t from 0 to 1 onto table entries 0 to 255. Example: t = 0.5 gives entry
                    // 127.
                    colorIndex = (int)(parameter * 255);

                    if (colorIndex < 0)
                    {
                        if (fontHeader.Extend[0])
                            colorIndex = 0;
                        else
                            continue;
                    }

                    if (colorIndex >= StreamProvider.fontHeader)
                    {
                        if (fontHeader.Extend[1])
                            colorIndex = 255;
                        else
                            continue;
                    }

                    Buffer.BlockCopy(packageTable, colorIndex * 4, progressCollector[row], column * 4, 4);

                }
            }
        }

        /// <summary>
        /// The byte-layout twin of the radial painter. The table is written in R, G, B, A order.
        /// </summary>
        internal static void QuoteDisk(GraphicShading fontHeader, PdfStripRenderingSurface<byte> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (trustManager == null || trustManager.Length < 6)
                return;

            double startX = trustManager.GetElementAsNumber(0);
            double startY = trustManager.GetElementAsNumber(1);
            double startRadius = trustManager.GetElementAsNumber(2);
            double endX = trustManager.GetElementAsNumber(3);
            double endY = trustManager.GetElementAsNumber(4);
            double endRadius = trustManager.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray trustManager1 = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (trustManager1 != null && trustManager1.Length > 1)
            {
                domainStart = trustManager1.GetElementAsNumber(0);
                domainEnd = trustManager1.GetElementAsNumber(1);
            }

            double refreshValue = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int sendButton = reasonPosition.Width;
            int instanceHandler = reasonPosition.Height;

            PdfMatrix buttonIndex1 = new PdfMatrix(messageToken);
            buttonIndex1.Invert();

            bool itemAction = false;

            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < (startRadius - endRadius))
                    itemAction = true;
            }

            int redIndex = 0;
            int greenIndex = 1;
            int outputName = 2;
            int alphaIndex = 3;

            byte[][] progressCollector = reasonPosition.Bitmap;

            double[] resourceOrder = new double[1];
            double[] reasonOrder;

            byte[] packageTable = new byte[256 * 4];
            byte[] partnerSet = new byte[3];

            for (int entry = 0; entry < StreamProvider.fontHeader; entry++)
            {
                resourceOrder[0] = (domainEnd - domainStart) * entry / 256 + domainStart;

                reasonOrder = fontHeader.CalculateColor(resourceOrder);

                fontHeader.ColorSpace.ConvertToRgb(reasonOrder, 0, partnerSet, 0, dataList);

                packageTable[4 * entry + alphaIndex] = (byte)outputHeader;
                packageTable[4 * entry + redIndex] = partnerSet[0];
                packageTable[4 * entry + greenIndex] = partnerSet[1];
                packageTable[4 * entry + outputName] = partnerSet[2];
            }

            // These loop variables are the row and the column. Each pixel is transformed and
            // solved exactly as in the int version.
            for (int refreshValue1 = 0; refreshValue1 < instanceHandler; refreshValue1++)
            {
                for (int sendButton1 = 0; sendButton1 < sendButton; sendButton1++)
                {
                    double itemAction1 = sendButton1;   /*convert points to double*/
                    double pointY = refreshValue1;

                    buttonIndex1.TransformPoint(ref itemAction1, ref pointY);

                    double projection = (itemAction1 - startX) * (endX - startX) + (pointY - startY) * (endY - startY) + startRadius * (endRadius - startRadius);
                    double constantTerm = (itemAction1 - startX) * (itemAction1 - startX) + (pointY - startY) * (pointY - startY) - startRadius * startRadius;

                    double parameter;
                    int colorIndex;

                    if (refreshValue == 0)
                    {
                        parameter = -constantTerm / (-2 * projection);
                    }
                    else
                    {
                        double discriminant = ((-2 * projection) * (-2 * projection)) - (4 * refreshValue * constantTerm);

                        if (discriminant < 0)
                            continue;

                        double discriminantRoot = Math.Sqrt(discriminant);
                        double lowerRoot;
                        double upperRoot;

                        if (refreshValue > 0)
                        {
                            lowerRoot = (-(-2 * projection) - discriminantRoot) / (2 * refreshValue);
                            upperRoot = (-(-2 * projection) + discriminantRoot) / (2 * refreshValue);
                        }
                        else
                        {
                            upperRoot = (-(-2 * projection) - discriminantRoot) / (2 * refreshValue);
                            lowerRoot = (-(-2 * projection) + discriminantRoot) / (2 * refreshValue);
                        }

                        if (itemAction)
                        {
                            if (lowerRoot < 0 && !fontHeader.Extend[0])
                                parameter = upperRoot;
                            else
                                parameter = lowerRoot;
                        }
                        else
                        {
                            if (upperRoot > 1 && !fontHeader.Extend[1])
                                parameter = lowerRoot;
                            else
                                parameter = upperRoot;
                        }

                        if (startRadius + parameter * (endRadius - startRadius) < 0)
                            continue;
                    }

                    colorIndex = (int)(parameter * 255);

                    if (colorIndex < 0)
                    {
                        if (fontHeader.Extend[0])
                            colorIndex = 0;
                        else
                            continue;
                    }

                    if (colorIndex >= StreamProvider.fontHeader)
                    {
                        if (fontHeader.Extend[1])
                            colorIndex = 255;
                        else
                            continue;
                    }

                    Buffer.BlockCopy(packageTable, colorIndex * 4, progressCollector[refreshValue1], sendButton1 * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh. Vertices are read one at a time, and each flag decides
        /// how the new vertex forms a triangle with the previous ones. The loop runs until
        /// convertTable reports ViewTreeNode.
        /// </summary>
        internal static void ShowDisk(GraphicShading fontHeader, PdfStripRenderingSurface<int> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            ProcessInvoker convertTable = new ProcessInvoker();

            if (convertTable.OpenDisk(fontHeader) == false)
                return;

            DatabaseTree[] activityHandler = new DatabaseTree[3] { new DatabaseTree(), new DatabaseTree(), new DatabaseTree() };

            while (convertTable.ViewTreeNode == false)
            {
                DatabaseTree databaseTree = new DatabaseTree();
                // The returned flag drives triangle assembly. Flag 0 starts a fresh triangle and
                // reads two more vertices. Flag 1 keeps the last two vertices. Any other value
                // keeps the first and last vertices.
                int action = convertTable.FindVector(databaseTree, messageToken, dataList);

                if (action == 0)
                {
                    // A fresh triangle replaces slot 0 with a new object. Reading into slots 1 and
                    // 2 overwrites those vertex objects in place, which can also be shared with
                    // earlier triangles.
                    activityHandler[0] = databaseTree;

                    for (int index = 1; index < 3; index++)
                    {
                        convertTable.FindVector(activityHandler[index], messageToken, dataList);
                    }
                }
                else
                {
                    // With flag 1, the oldest vertex is dropped and the remaining two shift down.
                    // Otherwise slot 0 is kept, so the triangles fan around it.
                    if (action == 1)
                        activityHandler[0] = activityHandler[1];

                    activityHandler[1] = activityHandler[2];
                    activityHandler[2] = databaseTree;
                }

                UncheckPartition(reasonPosition, outputHeader, activityHandler);
            }
        }

        internal static void ShowDisk(GraphicShading fontHeader, PdfStripRenderingSurface<byte> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            ProcessInvoker convertTable = new ProcessInvoker();

            if (convertTable.OpenDisk(fontHeader) == false)
                return;

            DatabaseTree[] activityHandler = new DatabaseTree[3] { new DatabaseTree(), new DatabaseTree(), new DatabaseTree() };

            while (convertTable.ViewTreeNode == false)
            {
                DatabaseTree databaseTree = new DatabaseTree();
                int action = convertTable.FindVector(databaseTree, messageToken, dataList);

                if (action == 0)
                {
                    activityHandler[0] = databaseTree;

                    for (int index = 1; index < 3; index++)
                    {
                        convertTable.FindVector(activityHandler[index], messageToken, dataList);
                    }
                }
                else
                {
                    if (action == 1)
                        activityHandler[0] = activityHandler[1];

                    activityHandler[1] = activityHandler[2];
                    activityHandler[2] = databaseTree;
                }

                UncheckPartition(reasonPosition, outputHeader, activityHandler);
            }
        }

        /// <summary>
        /// Paints a lattice mesh. Rows of convertValue vertices are read into a two-row buffer, and
        /// each cell between adjacent rows is split into two triangles. The loop ends only when
        /// reading the next row fails.
        /// </summary>
        internal static void DeleteView(GraphicShading fontHeader, PdfStripRenderingSurface<int> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            int convertValue = (int)fontHeader.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form any cell. Missing or smaller values
            // draw nothing.
            if (convertValue < 2)
                return;

            ProcessInvoker convertTable = new ProcessInvoker();

            if (convertTable.OpenDisk(fontHeader) == false)
                return;

            DatabaseTree[] trustManager = ReadVertexRows(convertTable, convertValue, messageToken, dataList);

            if (trustManager == null)
                return;

            int currentRow = 0;

            while(true)
            {
                // The buffer alternates roles. The row just painted becomes current, and the next
                // row is read over the older one. Example: with 4 vertices per row, the offsets
                // swap between 0 and 4 on each pass.
                int currentOffset = currentRow * convertValue;
                int nextOffset = (1 - currentRow) * convertValue;

                if (convertTable.TestPath(trustManager, nextOffset, convertValue, messageToken, dataList) == false)
                    return;

                DatabaseTree[] activityHandler = new DatabaseTree[3];

                // Each cell between columns index - 1 and index yields two triangles that share
                // the diagonal from the current row's index to the next row's index - 1.
                for (int index = 1; index < convertValue; index++)
                {
                    activityHandler[0] = trustManager[currentOffset + index];
                    activityHandler[1] = trustManager[nextOffset + index - 1];
                    activityHandler[2] = trustManager[currentOffset + index - 1];
                    UncheckPartition(reasonPosition, outputHeader, activityHandler);

                    activityHandler[2] = trustManager[nextOffset + index];
                    UncheckPartition(reasonPosition, outputHeader, activityHandler);
                }

                currentRow = 1 - currentRow;
            }
        }

        internal static void DeleteView(GraphicShading fontHeader, PdfStripRenderingSurface<byte> reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            int convertValue = (int)fontHeader.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (convertValue < 2)
                return;

            ProcessInvoker convertTable = new ProcessInvoker();

            if (convertTable.OpenDisk(fontHeader) == false)
                return;

            DatabaseTree[] trustManager = ReadVertexRows(convertTable, convertValue, messageToken, dataList);

            if (trustManager == null)
                return;

            int currentRow = 0;

            while (true)
            {
                int currentOffset = currentRow * convertValue;
                int nextOffset = (1 - currentRow) * convertValue;

                if (convertTable.TestPath(trustManager, nextOffset, convertValue, messageToken, dataList) == false)
                    return;

                DatabaseTree[] activityHandler = new DatabaseTree[3];

                for (int index = 1; index < convertValue; index++)
                {
                    activityHandler[0] = trustManager[currentOffset + index];
                    activityHandler[1] = trustManager[nextOffset + index - 1];
                    activityHandler[2] = trustManager[currentOffset + index - 1];
                    UncheckPartition(reasonPosition, outputHeader, activityHandler);

                    activityHandler[2] = trustManager[nextOffset + index];
                    UncheckPartition(reasonPosition, outputHeader, activityHandler);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scan-converts one triangle with linear colour interpolation into an int strip bitmap.
        /// Vertex fields fontHeader and reasonPosition are device x and y. messageToken,
        /// outputHeader and dataList are colour components in the range 0 to 1.
        /// </summary>
        private static void UncheckPartition(PdfStripRenderingSurface<int> fontHeader, int reasonPosition, DatabaseTree[] messageToken)
        {
            double minY = messageToken[0].reasonPosition;
            double maxY = messageToken[0].reasonPosition;

            for (int vertexIndex = 1; vertexIndex < 3; vertexIndex++)
            {
                if (minY > messageToken[vertexIndex].reasonPosition)
                    minY = messageToken[vertexIndex].reasonPosition;

                if (maxY < messageToken[vertexIndex].reasonPosition)
                    maxY = messageToken[vertexIndex].reasonPosition;
            }

            // A triangle with all vertices on one row has no height. Returning here also avoids
            // divisions by a zero y span below.
            if (minY == maxY)
                return;

            // The row range covers every pixel row the triangle touches. It is clamped to the
            // bitmap below, so triangles partly off the strip are clipped rather than rejected.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
                firstRow = 0;

            int sendButton = fontHeader.Width;
            int instanceHandler = fontHeader.Height;

            byte[] cloakTable = new byte[4];

            double[] scrollHandler = new double[3];
            double[] bookingName = new double[3];
            double[] progressCollector = new double[3];
            double[] iconContainer = new double[3];

            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;
            const int alphaIndex = 3;

            int[][] resourceOrder = fontHeader.Bitmap;

            cloakTable[alphaIndex] = (byte)reasonPosition;

            // Clamps the last row to the bitmap. This check comes after Height is read, because
            // lastRow is used as an inclusive index.
            if (lastRow >= instanceHandler)
                lastRow = instanceHandler - 1;

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseTree startVertex = messageToken[edge];
                    DatabaseTree endVertex = messageToken[(edge + 1) % 3];

                    // Colours at the crossing are interpolated along the edge using the same y
                    // ratio as the x crossing.
                    if (SplitAddin(row, startVertex.fontHeader, startVertex.reasonPosition, endVertex.fontHeader, endVertex.reasonPosition, ref scrollHandler[crossings]))
                    {
                        bookingName[crossings] = startVertex.messageToken + ((endVertex.messageToken - startVertex.messageToken) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        progressCollector[crossings] = startVertex.outputHeader + ((endVertex.outputHeader - startVertex.outputHeader) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        iconContainer[crossings] = startVertex.dataList + ((endVertex.dataList - startVertex.dataList) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        ++crossings;
                    }
                }

                // Only rows with exactly two crossings are filled. Each edge leaves out its upper
                // end, so a row through a vertex still meets the triangle twice or not at all.
                if (crossings == 2)
                {
                    int leftX, rightX;
                    int leftIndex, rightIndex;
                    if (scrollHandler[0] < scrollHandler[1])
                    {
                        leftX = (int)Math.Floor(scrollHandler[0]);
                        rightX = (int)Math.Ceiling(scrollHandler[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(scrollHandler[1]);
                        rightX = (int)Math.Ceiling(scrollHandler[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }

                    int firstColumn = leftX;
                    int lastColumn = rightX;
                    if (firstColumn < 0)
                        firstColumn = 0;

                    if (lastColumn > sendButton)
                        lastColumn = sendButton;

                    // The per-column colour step spans the unclipped span width. Clipping the left
                    // side with firstColumn therefore starts the colour where the span would be at
                    // that column. Example: red going from 0 to 1 over 10 columns gives a step of
                    // 0.1.
                    double redStep = (bookingName[rightIndex] - bookingName[leftIndex]) / (rightX - leftX);
                    double greenStep = (progressCollector[rightIndex] - progressCollector[leftIndex]) / (rightX - leftX);
                    double blueStep = (iconContainer[rightIndex] - iconContainer[leftIndex]) / (rightX - leftX);
                    double red = bookingName[leftIndex] + ((firstColumn - leftX) * redStep);
                    double sharedName = progressCollector[leftIndex] + ((firstColumn - leftX) * greenStep);
                    double blue = iconContainer[leftIndex] + ((firstColumn - leftX) * blueStep);

                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep;
                        sharedName += greenStep;
                        blue += blueStep;

                        // Scales from 0 to 1 up to a byte and rounds to nearest. Example: 0.5
                        // gives 128.
                        cloakTable[redIndex] = (byte)((red) * 255d + 0.5);
                        cloakTable[greenIndex] = (byte)((sharedName) * 255d + 0.5);
                        cloakTable[blueIndex] = (byte)((blue) * 255d + 0.5);

                        // The index constants give B, G, R, A byte order, matching the int packing
                        // of the other int painters.
                        Buffer.BlockCopy(cloakTable, 0, resourceOrder[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The byte-layout twin of the triangle filler. Pixels are written as R, G, B, A bytes.
        /// </summary>
        private static void UncheckPartition(PdfStripRenderingSurface<byte> fontHeader, int reasonPosition, DatabaseTree[] messageToken)
        {
            double minY = messageToken[0].reasonPosition;
            double maxY = messageToken[0].reasonPosition;

            for (int vertexIndex = 1; vertexIndex < 3; vertexIndex++)
            {
                if (minY > messageToken[vertexIndex].reasonPosition)
                    minY = messageToken[vertexIndex].reasonPosition;

                if (maxY < messageToken[vertexIndex].reasonPosition)
                    maxY = messageToken[vertexIndex].reasonPosition;
            }

            if (minY == maxY)
                return;

            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
                firstRow = 0;

            int sendButton = fontHeader.Width;
            int instanceHandler = fontHeader.Height;

            byte[] cloakTable = new byte[4];

            double[] scrollHandler = new double[3];
            double[] bookingName = new double[3];
            double[] progressCollector = new double[3];
            double[] iconContainer = new double[3];

            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;

            byte[][] resourceOrder = fontHeader.Bitmap;

            cloakTable[alphaIndex] = (byte)reasonPosition;

            if (lastRow >= instanceHandler)
                lastRow = instanceHandler - 1;

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseTree startVertex = messageToken[edge];
                    DatabaseTree endVertex = messageToken[(edge + 1) % 3];

                    if (SplitAddin(row, startVertex.fontHeader, startVertex.reasonPosition, endVertex.fontHeader, endVertex.reasonPosition, ref scrollHandler[crossings]))
                    {
                        bookingName[crossings] = startVertex.messageToken + ((endVertex.messageToken - startVertex.messageToken) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        progressCollector[crossings] = startVertex.outputHeader + ((endVertex.outputHeader - startVertex.outputHeader) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        iconContainer[crossings] = startVertex.dataList + ((endVertex.dataList - startVertex.dataList) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        ++crossings;
                    }
                }

                if (crossings == 2)
                {
                    int leftX, rightX;
                    int leftIndex, rightIndex;
                    if (scrollHandler[0] < scrollHandler[1])
                    {
                        leftX = (int)Math.Floor(scrollHandler[0]);
                        rightX = (int)Math.Ceiling(scrollHandler[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(scrollHandler[1]);
                        rightX = (int)Math.Ceiling(scrollHandler[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }

                    int firstColumn = leftX;
                    int lastColumn = rightX;
                    if (firstColumn < 0)
                        firstColumn = 0;

                    if (lastColumn > sendButton)
                        lastColumn = sendButton;

                    double redStep = (bookingName[rightIndex] - bookingName[leftIndex]) / (rightX - leftX);
                    double greenStep = (progressCollector[rightIndex] - progressCollector[leftIndex]) / (rightX - leftX);
                    double blueStep = (iconContainer[rightIndex] - iconContainer[leftIndex]) / (rightX - leftX);
                    double red = bookingName[leftIndex] + ((firstColumn - leftX) * redStep);
                    double sharedName = progressCollector[leftIndex] + ((firstColumn - leftX) * greenStep);
                    double blue = iconContainer[leftIndex] + ((firstColumn - leftX) * blueStep);

                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep;
                        sharedName += greenStep;
                        blue += blueStep;

                        cloakTable[redIndex] = (byte)((red) * 255d + 0.5);
                        cloakTable[greenIndex] = (byte)((sharedName) * 255d + 0.5);
                        cloakTable[blueIndex] = (byte)((blue) * 255d + 0.5);

                        Buffer.BlockCopy(cloakTable, 0, resourceOrder[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The whole-page version of the function-shading painter. The bitmap is one flat array,
        /// and a pixel at (column, row) sits at row * Width + column. It handles int and byte
        /// surfaces. Any other surface type is left unpainted.
        /// </summary>
        internal static void DisposeAssistant(GraphicShading fontHeader, PdfRenderingSurface reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfMatrix buttonIndex = ReplaceView(fontHeader, messageToken);
            if ((object)buttonIndex == null)
                return;

            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (trustManager.Length < 4)
                return;

            double domainMinX = trustManager.GetElementAsNumber(0), domainMaxX = trustManager.GetElementAsNumber(1), domainMinY = trustManager.GetElementAsNumber(2), domainMaxY = trustManager.GetElementAsNumber(3);
            int sendButton = reasonPosition.Width, instanceHandler = reasonPosition.Height;
            double[] bookingName = new double[2];
            double[] resourceOrder;
            byte[] joinTable = new byte[4];
            joinTable[3] = (byte)outputHeader;

            if (reasonPosition is PdfIntRenderingSurface)
            {
                int[] progressCollector = ((PdfIntRenderingSurface)reasonPosition).Bitmap;
                for (int iconContainer = 0; iconContainer < instanceHandler; iconContainer++)
                {
                    for (int itemAction = 0; itemAction < sendButton; itemAction++)
                    {
                        double pointX = itemAction;   /*convert points to double*/
                        double pointY = iconContainer;

                        buttonIndex.TransformPoint(ref pointX, ref pointY);

                        if (pointX < domainMinX || pointX > domainMaxX || pointY < domainMinY || pointY > domainMaxY)
                            continue;

                        bookingName[0] = pointX;
                        bookingName[1] = pointY;

                        resourceOrder = fontHeader.CalculateColor(bookingName);

                        fontHeader.ColorSpace.ConvertToRgb(resourceOrder, 0, joinTable, 0, dataList);
                        // Uses the same alpha, red, green, blue packing as the strip version, at
                        // the flat index of the pixel.
                        progressCollector[iconContainer * sendButton + itemAction] = (outputHeader << 24) + (joinTable[0] << 16) + (joinTable[1] << 8) + joinTable[2];
                    }
                }
            }
            else if (reasonPosition is PdfByteRenderingSurface)
            {
                byte[] progressCollector = ((PdfByteRenderingSurface)reasonPosition).Bitmap;
                for (int iconContainer = 0; iconContainer < instanceHandler; iconContainer++)
                {
                    for (int itemAction = 0; itemAction < sendButton; itemAction++)
                    {
                        double pointX = itemAction;   /*convert points to double*/
                        double pointY = iconContainer;

                        buttonIndex.TransformPoint(ref pointX, ref pointY);

                        if (pointX < domainMinX || pointX > domainMaxX || pointY < domainMinY || pointY > domainMaxY)
                            continue;

                        bookingName[0] = pointX;
                        bookingName[1] = pointY;

                        resourceOrder = fontHeader.CalculateColor(bookingName);

                        fontHeader.ColorSpace.ConvertToRgb(resourceOrder, 0, joinTable, 0, dataList);
                        // The byte surface stores four bytes per pixel, so the flat pixel index is
                        // multiplied by 4.
                        Buffer.BlockCopy(joinTable, 0, progressCollector, (iconContainer * sendButton + itemAction) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The whole-page axial painter. The byte order is chosen from the surface type, and the
        /// flat bitmap is addressed at byte offset (row * Width + column) * 4.
        /// </summary>
        internal static void ToggleServer(GraphicShading fontHeader, PdfRenderingSurface reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (trustManager == null || trustManager.Length < 4)
                return;

            double startX = trustManager.GetElementAsNumber(0), startY = trustManager.GetElementAsNumber(1), endX = trustManager.GetElementAsNumber(2), endY = trustManager.GetElementAsNumber(3);
            double domainStart = 0, domainEnd = 1;

            PdfCosArray trustManager1 = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (trustManager1 != null)
            {
                if (trustManager1.Length > 1)
                {
                    domainStart = trustManager1.GetElementAsNumber(0);
                    domainEnd = trustManager1.GetElementAsNumber(1);
                }
            }

            int sendButton = reasonPosition.Width, instanceHandler = reasonPosition.Height;

            double deltaX = endX - startX;
            double deltaY = endY - startY;
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;

            PdfMatrix buttonIndex1 = new PdfMatrix(messageToken);
            buttonIndex1.Invert();

            Array progressCollector = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

            if (reasonPosition is PdfIntRenderingSurface)
            {
                progressCollector = ((PdfIntRenderingSurface)reasonPosition).Bitmap;
                alphaIndex = 3; redIndex = 2; greenIndex = 1; blueIndex = 0;
            }
            else if (reasonPosition is PdfByteRenderingSurface)
            {
                redIndex = 0; greenIndex = 1; blueIndex = 2; alphaIndex = 3;
                progressCollector = ((PdfByteRenderingSurface)reasonPosition).Bitmap;
            }

            // Surfaces of any other type leave the bitmap null and nothing is drawn.
            if (progressCollector != null)
            {
                double[] resourceOrder = new double[1];
                double[] reasonOrder;

                byte[] packageTable = new byte[256 * 4];
                byte[] partnerSet = new byte[3];

                for (int entry = 0; entry < StreamProvider.fontHeader; entry++)
                {
                    resourceOrder[0] = (domainEnd - domainStart) * entry / 256 + domainStart;

                    reasonOrder = fontHeader.CalculateColor(resourceOrder);

                    fontHeader.ColorSpace.ConvertToRgb(reasonOrder, 0, partnerSet, 0, dataList);

                    packageTable[4 * entry + alphaIndex] = (byte)outputHeader;
                    packageTable[4 * entry + redIndex] = partnerSet[0];
                    packageTable[4 * entry + greenIndex] = partnerSet[1];
                    packageTable[4 * entry + blueIndex] = partnerSet[2];
                }

                for (int row = 0; row < instanceHandler; row++)
                {
                    for (int column = 0; column < sendButton; column++)
                    {
                        double pointX = column;   /*convert points to double*/
                        double pointY = row;

                        buttonIndex1.TransformPoint(ref pointX, ref pointY);
                        int colorIndex = (int)((((pointX - startX) * (deltaX)) + ((pointY - startY) * (deltaY))) / lengthSquared * 255.0);

                        if (colorIndex < 0)
                        {
                            if (fontHeader.Extend[0])
                                colorIndex = 0;
                            else
                                continue;
                        }
                        else if (colorIndex >= StreamProvider.fontHeader)
                        {
                            if (fontHeader.Extend[1])
                                colorIndex = 255;
                            else
                                continue;
                        }

                        Buffer.BlockCopy(packageTable, colorIndex * 4, progressCollector, (row * sendButton + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The whole-page radial painter. It solves the same quadratic per pixel as the strip
        /// versions and writes to flat int or byte bitmaps.
        /// </summary>
        internal static void QuoteDisk(GraphicShading fontHeader, PdfRenderingSurface reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            PdfCosArray trustManager = fontHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (trustManager == null || trustManager.Length < 6)
                return;

            double startX = trustManager.GetElementAsNumber(0), startY = trustManager.GetElementAsNumber(1), startRadius = trustManager.GetElementAsNumber(2);
            double endX = trustManager.GetElementAsNumber(3), endY = trustManager.GetElementAsNumber(4), endRadius = trustManager.GetElementAsNumber(5);
            double domainStart = 0, domainEnd = 1;
            PdfCosArray trustManager1 = fontHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (trustManager1 != null)
            {
                if (trustManager1.Length > 1)
                {
                    domainStart = trustManager1.GetElementAsNumber(0);
                    domainEnd = trustManager1.GetElementAsNumber(1);
                }
            }

            double refreshValue = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int sendButton = reasonPosition.Width, instanceHandler = reasonPosition.Height;

            PdfMatrix buttonIndex1 = new PdfMatrix(messageToken);
            buttonIndex1.Invert();

            bool itemAction = false;

            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt(((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY))) < (startRadius - endRadius))
                    itemAction = true;
            }

            // The index names here do not reflect the channels: outputName is red, iconContainer
            // is green and blueIndex is blue in both layouts.
            Array progressCollector = null;
            int outputName = 0, iconContainer = 0, blueIndex = 0, alphaIndex = 0;

            if (reasonPosition is PdfIntRenderingSurface)
            {
                progressCollector = ((PdfIntRenderingSurface)reasonPosition).Bitmap;
                alphaIndex = 3; outputName = 2; iconContainer = 1; blueIndex = 0;
            }
            else if (reasonPosition is PdfByteRenderingSurface)
            {
                outputName = 0; iconContainer = 1; blueIndex = 2; alphaIndex = 3;
                progressCollector = ((PdfByteRenderingSurface)reasonPosition).Bitmap;
            }

            if (progressCollector != null)
            {
                double[] resourceOrder = new double[1];
                double[] reasonOrder;

                byte[] packageTable = new byte[256 * 4];
                byte[] partnerSet = new byte[3];

                for (int entry = 0; entry < StreamProvider.fontHeader; entry++)
                {
                    resourceOrder[0] = (domainEnd - domainStart) * entry / 256 + domainStart;

                    reasonOrder = fontHeader.CalculateColor(resourceOrder);

                    fontHeader.ColorSpace.ConvertToRgb(reasonOrder, 0, partnerSet, 0, dataList);

                    packageTable[4 * entry + alphaIndex] = (byte)outputHeader;
                    packageTable[4 * entry + outputName] = partnerSet[0];
                    packageTable[4 * entry + iconContainer] = partnerSet[1];
                    packageTable[4 * entry + blueIndex] = partnerSet[2];
                }

                for (int row = 0; row < instanceHandler; row++)
                {
                    for (int column = 0; column < sendButton; column++)
                    {
                        double pointX = column;   /*convert point to double*/
                        double pointY = row;

                        buttonIndex1.TransformPoint(ref pointX, ref pointY);

                        double projection = (pointX - startX) * (endX - startX) + (pointY - startY) * (endY - startY) + startRadius * (endRadius - startRadius);
                        double constantTerm = (pointX - startX) * (pointX - startX) + (pointY - startY) * (pointY - startY) - startRadius * startRadius;
                        double parameter;
                        int colorIndex;

                        if (refreshValue == 0)
                        {
                            parameter = -constantTerm / (-2 * projection);
                        }
                        else
                        {
                            double discriminant = ((-2 * projection) * (-2 * projection)) - (4 * refreshValue * constantTerm);

                            if (discriminant < 0)
                                continue;

                            double discriminantRoot = Math.Sqrt(discriminant);
                            double lowerRoot;
                            double upperRoot;

                            if (refreshValue > 0)
                            {
                                lowerRoot = (-(-2 * projection) - discriminantRoot) / (2 * refreshValue);
                                upperRoot = (-(-2 * projection) + discriminantRoot) / (2 * refreshValue);
                            }
                            else
                            {
                                upperRoot = (-(-2 * projection) - discriminantRoot) / (2 * refreshValue);
                                lowerRoot = (-(-2 * projection) + discriminantRoot) / (2 * refreshValue);
                            }

                            if (itemAction)
                            {
                                if (lowerRoot < 0 && !fontHeader.Extend[0])
                                    parameter = upperRoot;
                                else
                                    parameter = lowerRoot;
                            }
                            else
                            {
                                if (upperRoot > 1 && !fontHeader.Extend[1])
                                    parameter = lowerRoot;
                                else
                                    parameter = upperRoot;
                            }

                            if (startRadius + parameter * (endRadius - startRadius) < 0)
                                continue;
                        }

                        colorIndex = (int)(parameter * 255);

                        if (colorIndex < 0)
                        {
                            if (fontHeader.Extend[0])
                                colorIndex = 0;
                            else
                                continue;
                        }

                        if (colorIndex >= StreamProvider.fontHeader)
                        {
                            if (fontHeader.Extend[1])
                                colorIndex = 255;
                            else
                                continue;
                        }

                        Buffer.BlockCopy(packageTable, colorIndex * 4, progressCollector, (row * sendButton + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The whole-page free-form mesh painter. Triangle assembly is identical to the strip
        /// versions.
        /// </summary>
        internal static void ShowDisk(GraphicShading fontHeader, PdfRenderingSurface reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            ProcessInvoker convertTable = new ProcessInvoker();

            if (convertTable.OpenDisk(fontHeader) == false)
                return;

            DatabaseTree[] activityHandler = new DatabaseTree[3] { new DatabaseTree(), new DatabaseTree(), new DatabaseTree() };

            while (convertTable.ViewTreeNode == false)
            {
                DatabaseTree databaseTree = new DatabaseTree();
                int action = convertTable.FindVector(databaseTree, messageToken, dataList);

                if (action == 0)
                {
                    activityHandler[0] = databaseTree;

                    for (int index = 1; index < 3; index++)
                    {
                        convertTable.FindVector(activityHandler[index], messageToken, dataList);
                    }
                }
                else
                {
                    if (action == 1)
                        activityHandler[0] = activityHandler[1];

                    activityHandler[1] = activityHandler[2];
                    activityHandler[2] = databaseTree;
                }

                UncheckPartition(reasonPosition, outputHeader, activityHandler);
            }
        }

        /// <summary>
        /// The whole-page lattice painter, using the same two-row alternating buffer as the strip
        /// versions.
        /// </summary>
        internal static void DeleteView(GraphicShading fontHeader, PdfRenderingSurface reasonPosition, PdfMatrix messageToken, int outputHeader, int dataList)
        {
            int convertValue = (int)fontHeader.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (convertValue < 2)
                return;

            ProcessInvoker convertTable = new ProcessInvoker();

            if (convertTable.OpenDisk(fontHeader) == false)
                return;

            DatabaseTree[] trustManager = ReadVertexRows(convertTable, convertValue, messageToken, dataList);

            if (trustManager == null)
                return;

            int currentRow = 0;

            while (true)
            {
                int currentOffset = currentRow * convertValue;
                int nextOffset = (1 - currentRow) * convertValue;

                if (convertTable.TestPath(trustManager, nextOffset, convertValue, messageToken, dataList) == false)
                    return;

                DatabaseTree[] activityHandler = new DatabaseTree[3];

                for (int index = 1; index < convertValue; index++)
                {
                    activityHandler[0] = trustManager[currentOffset + index];
                    activityHandler[1] = trustManager[nextOffset + index - 1];
                    activityHandler[2] = trustManager[currentOffset + index - 1];
                    UncheckPartition(reasonPosition, outputHeader, activityHandler);

                    activityHandler[2] = trustManager[nextOffset + index];
                    UncheckPartition(reasonPosition, outputHeader, activityHandler);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// The whole-page triangle filler. The byte order is chosen from the surface type, and
        /// pixels are written at byte offset (row * Width + column) * 4 in the flat bitmap.
        /// </summary>
        private static void UncheckPartition(PdfRenderingSurface fontHeader, int reasonPosition, DatabaseTree[] messageToken)
        {
            double minY = messageToken[0].reasonPosition;
            double maxY = messageToken[0].reasonPosition;

            for (int vertexIndex = 1; vertexIndex < 3; vertexIndex++)
            {
                if (minY > messageToken[vertexIndex].reasonPosition)
                    minY = messageToken[vertexIndex].reasonPosition;

                if (maxY < messageToken[vertexIndex].reasonPosition)
                    maxY = messageToken[vertexIndex].reasonPosition;
            }

            if (minY == maxY)
                return;

            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
                firstRow = 0;

            int sendButton = fontHeader.Width;
            int instanceHandler = fontHeader.Height;

            byte[] cloakTable = new byte[4];

            double[] scrollHandler = new double[3];
            double[] bookingName = new double[3];
            double[] progressCollector = new double[3];
            double[] iconContainer = new double[3];

            Array resourceOrder = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

            PdfIntRenderingSurface intSurface = fontHeader as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                resourceOrder = intSurface.Bitmap;
                alphaIndex = 3; redIndex = 2; greenIndex = 1; blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface activityHandler = fontHeader as PdfByteRenderingSurface;

                if (activityHandler != null)
                {
                    greenIndex = 1; redIndex = 0;
                    blueIndex = 2; alphaIndex = 3;
                    resourceOrder = activityHandler.Bitmap;
                }
            }

            // Alpha is set once per triangle. Only the three colour bytes change per pixel.
            cloakTable[alphaIndex] = (byte)reasonPosition;

            if (lastRow >= instanceHandler)
                lastRow = instanceHandler - 1;

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseTree startVertex = messageToken[edge];
                    DatabaseTree endVertex = messageToken[(edge + 1) % 3];

                    if (SplitAddin(row, startVertex.fontHeader, startVertex.reasonPosition, endVertex.fontHeader, endVertex.reasonPosition, ref scrollHandler[crossings]))
                    {
                        bookingName[crossings] = startVertex.messageToken + ((endVertex.messageToken - startVertex.messageToken) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        progressCollector[crossings] = startVertex.outputHeader + ((endVertex.outputHeader - startVertex.outputHeader) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        iconContainer[crossings] = startVertex.dataList + ((endVertex.dataList - startVertex.dataList) * (row - startVertex.reasonPosition)) / (endVertex.reasonPosition - startVertex.reasonPosition);
                        ++crossings;
                    }
                }

                if (crossings == 2)
                {
                    int leftX, rightX;
                    int leftIndex, rightIndex;

                    if (scrollHandler[0] < scrollHandler[1])
                    {
                        leftX = (int)Math.Floor(scrollHandler[0]);
                        rightX = (int)Math.Ceiling(scrollHandler[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        leftX = (int)Math.Floor(scrollHandler[1]);
                        rightX = (int)Math.Ceiling(scrollHandler[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }

                    int firstColumn = leftX;
                    int lastColumn = rightX;
                    if (firstColumn < 0)
                        firstColumn = 0;

                    if (lastColumn > sendButton)
                        lastColumn = sendButton;

                    double redStep = (bookingName[rightIndex] - bookingName[leftIndex]) / (rightX - leftX);
                    double greenStep = (progressCollector[rightIndex] - progressCollector[leftIndex]) / (rightX - leftX);
                    double blueStep = (iconContainer[rightIndex] - iconContainer[leftIndex]) / (rightX - leftX);
                    double red = bookingName[leftIndex] + ((firstColumn - leftX) * redStep);
                    double sharedName = progressCollector[leftIndex] + ((firstColumn - leftX) * greenStep);
                    double blue = iconContainer[leftIndex] + ((firstColumn - leftX) * blueStep);

                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep;
                        sharedName += greenStep;
                        blue += blueStep;

                        cloakTable[redIndex] = (byte)((red) * 255d + 0.5);
                        cloakTable[greenIndex] = (byte)((sharedName) * 255d + 0.5);
                        cloakTable[blueIndex] = (byte)((blue) * 255d + 0.5);

                        Buffer.BlockCopy(cloakTable, 0, resourceOrder, (row * sendButton + column) * 4, 4);
                    }
                }
            }
        }
    }
}
