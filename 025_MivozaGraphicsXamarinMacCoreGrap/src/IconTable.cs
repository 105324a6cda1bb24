using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Paints PDF shadings onto rendering surfaces. Each shading type has three overloads: strip
    /// surfaces whose bitmap is one array per row of ints or of bytes, and a plain surface whose
    /// bitmap is one flat array. In every overload the first int argument is written unchanged as
    /// the alpha byte of each painted pixel, and the second is passed straight through to
    /// ColorSpace.ConvertToRgb. Pixels a shading does not cover are never written, so whatever the
    /// surface held before stays.
    /// </summary>
    internal class IconTable
    {
        /// <summary>
        /// Number of entries in the colour lookup tables built by the axial and radial painters.
        /// Each entry is four bytes, which is why those tables are allocated as 1024 bytes (256 *
        /// 4). Changing this value means changing those allocations as well.
        /// </summary>
        internal const int previousFilter = 256;

        /// <summary>
        /// Builds the matrix that maps a device pixel back into the shading's own coordinate space.
        /// It is the inverse of the given page matrix combined with the inverse of the shading's
        /// optional Matrix entry. When Matrix is absent or not an array, an identity matrix stands
        /// in for it, so only the page matrix is undone.
        /// </summary>
        private static PdfMatrix AttachToolbar(GraphicShading previousFilter, PdfMatrix firstValues)
        {
            PdfMatrix lockHandle = new PdfMatrix();
            PdfCosArray nextPath = previousFilter.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (nextPath != null)
            {
                // Matrix entry order is a, b, c, d, e, f. An array shorter than six elements is
                // still read here; how GetElementAsNumber handles a missing index is left to that
                // library.
                lockHandle = new PdfMatrix(nextPath.GetElementAsNumber(0), nextPath.GetElementAsNumber(1), nextPath.GetElementAsNumber(2), nextPath.GetElementAsNumber(3), nextPath.GetElementAsNumber(4), nextPath.GetElementAsNumber(5));
            }
            PdfMatrix childManager = new PdfMatrix(firstValues);
            childManager.Invert();
            PdfMatrix variableDisposed = new PdfMatrix(lockHandle);
            variableDisposed.Invert();
            // Both matrices are inverted before they are combined, so the result runs device space
            // to shading space, the reverse of how the shading is placed on the page. Swapping the
            // multiply order or dropping either inversion gives wrong coordinates for any shading
            // that has its own Matrix.
            childManager.Multiply(variableDisposed, true);
            return childManager;
        }

        /// <summary>
        /// Finds where the edge from (firstValues, lockHandle) to (nextPath, childManager) crosses
        /// the horizontal line y = previousFilter. The crossing x goes into variableDisposed.
        /// Returns false, leaving variableDisposed untouched, when the edge is horizontal or the
        /// line lies outside its y range. The range test includes the lower end only, so a line
        /// passing exactly through a shared vertex is counted for one of the edges that meet there.
        /// </summary>
        private static bool IncreaseTreeNode(int previousFilter, double firstValues, double lockHandle, double nextPath, double childManager, ref double variableDisposed)
        {
            // A horizontal edge has no single crossing point. Returning here also keeps the
            // division further down from dividing by zero.
            if (lockHandle == childManager)
            {
                return false;
            }

            if (lockHandle < childManager)
            {
                if (previousFilter < lockHandle || previousFilter >= childManager)
                {
                    return false;
                }
            }
            else
            {
                if (previousFilter < childManager || previousFilter >= lockHandle)
                {
                    return false;
                }
            }

            // Linear interpolation of x along the edge. For example, for an edge from (0, 0) to
            // (10, 20) and the line y = 5, the result is x = 0 + 10 * 5 / 20 = 2.5.
            variableDisposed = firstValues + (nextPath - firstValues) * (previousFilter - lockHandle) / (childManager - lockHandle);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto an int strip surface. Each pixel centre is mapped
        /// into the shading's Domain, and CalculateColor is evaluated there once per pixel. Nothing
        /// is cached, so the cost grows with the surface area times the cost of the function.
        /// </summary>
        internal static void UnregisterConfig(GraphicShading previousFilter, PdfStripRenderingSurface<int> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfMatrix region = AttachToolbar(previousFilter, lockHandle);
            if (region == null)
            {
                return;
            }

            // Domain is read here as [xmin xmax ymin ymax], and [0 1 0 1] when it is missing. When
            // it has fewer than four numbers, nothing is painted.
            PdfCosArray seekBehaviour = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (seekBehaviour.Length < 4)
            {
                return;
            }

            double restrictedMenu = seekBehaviour.GetElementAsNumber(0);
            double ratingEvaluators = seekBehaviour.GetElementAsNumber(1);
            double publisherBrand = seekBehaviour.GetElementAsNumber(2);
            double assemblyHandle = seekBehaviour.GetElementAsNumber(3);

            int preferencesList = ((PdfRenderingSurface)firstValues).Width;
            int typeCatalog = ((PdfRenderingSurface)firstValues).Height;

            double[] websiteDirectory = new double[2];
            double[] messageSize;

            byte[] gamePublisher = new byte[4];
            // Alpha sits in byte 3. ConvertToRgb fills bytes 0 to 2, so the alpha byte set here
            // stays the same for every pixel.
            gamePublisher[3] = (byte)nextPath;

            int[][] suppliersListing = firstValues.Bitmap;

            for (int blockSyntax = 0; blockSyntax < typeCatalog; blockSyntax++)
            {
                for (int partitionConstant = 0; partitionConstant < preferencesList; partitionConstant++)
                {
                    double handler = partitionConstant;
                    double periodValue = blockSyntax;
                    region.TransformPoint(ref handler, ref periodValue);
                    // Points outside the Domain rectangle are skipped, not clamped. The bounds are
                    // inclusive, so points exactly on the edge are painted.
                    if (handler < restrictedMenu || handler > ratingEvaluators || periodValue < publisherBrand || periodValue > assemblyHandle)
                    {
                        continue;
                    }

                    websiteDirectory[0] = handler;
                    websiteDirectory[1] = periodValue;
                    messageSize = previousFilter.CalculateColor(websiteDirectory);
                    previousFilter.ColorSpace.ConvertToRgb(messageSize, 0, gamePublisher, 0, childManager);
                    // Packs the colour as 0xAARRGGBB. Each field fits in its own eight bits, so
                    // the additions never carry into one another. An alpha of 128 or more sets the
                    // sign bit and makes the int negative; the bit pattern is still the intended
                    // one.
                    suppliersListing[blockSyntax][partitionConstant] = (nextPath << 24) + ((gamePublisher[0]) << 16) + ((gamePublisher[1]) << 8) + (gamePublisher[2]);
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the function-based painter. It is the same as the int overload
        /// except that the four converted bytes are copied as they are, in R, G, B, A order.
        /// </summary>
        internal static void UnregisterConfig(GraphicShading previousFilter, PdfStripRenderingSurface<byte> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfMatrix region = AttachToolbar(previousFilter, lockHandle);
            if (region == null)
            {
                return;
            }

            PdfCosArray seekBehaviour = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (seekBehaviour.Length < 4)
            {
                return;
            }

            double restrictedMenu = seekBehaviour.GetElementAsNumber(0);
            double ratingEvaluators = seekBehaviour.GetElementAsNumber(1);
            double publisherBrand = seekBehaviour.GetElementAsNumber(2);
            double assemblyHandle = seekBehaviour.GetElementAsNumber(3);

            int preferencesList = ((PdfRenderingSurface)firstValues).Width;
            int typeCatalog = ((PdfRenderingSurface)firstValues).Height;

            double[] websiteDirectory = new double[2];
            double[] messageSize;

            byte[] gamePublisher = new byte[4];
            gamePublisher[3] = (byte)nextPath;

            byte[][] suppliersListing = firstValues.Bitmap;

            for (int blockSyntax = 0; blockSyntax < typeCatalog; blockSyntax++)
            {
                for (int partitionConstant = 0; partitionConstant < preferencesList; partitionConstant++)
                {
                    double handler = partitionConstant;
                    double periodValue = blockSyntax;
                    region.TransformPoint(ref handler, ref periodValue);
                    if (handler < restrictedMenu || handler > ratingEvaluators || periodValue < publisherBrand || periodValue > assemblyHandle)
                    {
                        continue;
                    }

                    websiteDirectory[0] = handler;
                    websiteDirectory[1] = periodValue;
                    messageSize = previousFilter.CalculateColor(websiteDirectory);
                    previousFilter.ColorSpace.ConvertToRgb(messageSize, 0, gamePublisher, 0, childManager);
                    // The destination offset is counted in bytes: pixel x starts at x * 4 within
                    // its row.
                    Buffer.BlockCopy(gamePublisher, 0, suppliersListing[blockSyntax], partitionConstant * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial (linear) shading onto an int strip surface. Colours are sampled once
        /// into a 256-entry table. Then each pixel is projected onto the axis from (x0, y0) to (x1,
        /// y1) to pick an entry from that table.
        /// </summary>
        internal static void FreePane(GraphicShading previousFilter, PdfStripRenderingSurface<int> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfCosArray rootComponent = previousFilter.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply four numbers, x0 y0 x1 y1. Otherwise nothing is painted.
            if (rootComponent == null || rootComponent.Length < 4)
            {
                return;
            }

            double splitState = rootComponent.GetElementAsNumber(0);
            double commandCategory = rootComponent.GetElementAsNumber(1);
            double broadcastAddress = rootComponent.GetElementAsNumber(2);
            double loopCounter = rootComponent.GetElementAsNumber(3);

            // The default parameter range is 0 to 1. It is used when Domain is absent or has fewer
            // than two numbers.
            double argumentParameters = 0;
            double distributionValue = 1;

            PdfCosArray subsystemDesc = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray;
            if (subsystemDesc != null)
            {
                if (subsystemDesc.Length > 1)
                {
                    argumentParameters = subsystemDesc.GetElementAsNumber(0);
                    distributionValue = subsystemDesc.GetElementAsNumber(1);
                }
            }

            int transactionFactor = ((PdfRenderingSurface)firstValues).Width;
            int informationPath = ((PdfRenderingSurface)firstValues).Height;

            double positionSize = broadcastAddress - splitState;
            double indexBuffer = loopCounter - commandCategory;
            // This is the squared length of the axis. When both Coords points are equal it is
            // zero, and the projection below then divides by zero.
            double stateDetails = positionSize * positionSize + indexBuffer * indexBuffer;

            PdfMatrix urlConstant = new PdfMatrix(lockHandle);
            urlConstant.Invert();

            int[][] storageZone = firstValues.Bitmap;

            // Byte positions within each four-byte table entry. They are chosen so that, on a
            // little-endian host, an entry copied into an int reads back as 0xAARRGGBB, the same
            // packing the function-based painter writes. B goes in byte 0, G in 1, R in 2 and
            // alpha in 3.
            int backupDirectory = 3;
            int blockVariable = 2;
            int deviceLocation = 1;
            int segmentCapacity = 0;

            double[] fileInformation = new double[1];
            double[] codeSnippets;

            byte[] indexBit = new byte[1024];

            byte[] consoleGamma = new byte[3];

            // Entry i holds the colour at t = d0 + (d1 - d0) * i / 256. With Domain 0 to 1, entry
            // 0 is t = 0, entry 128 is t = 0.5, and entry 255 is t = 255/256, so t = 1 itself is
            // never sampled.
            for (int numberMapping = 0; numberMapping < IconTable.previousFilter; numberMapping++)
            {
                fileInformation[0] = (distributionValue - argumentParameters) * numberMapping / (double)IconTable.previousFilter + argumentParameters;
                codeSnippets = previousFilter.CalculateColor(fileInformation);
                previousFilter.ColorSpace.ConvertToRgb(codeSnippets, 0, consoleGamma, 0, childManager);

                indexBit[numberMapping * 4 + backupDirectory] = (byte)nextPath;
                indexBit[numberMapping * 4 + blockVariable] = consoleGamma[0];
                indexBit[numberMapping * 4 + deviceLocation] = consoleGamma[1];
                indexBit[numberMapping * 4 + segmentCapacity] = consoleGamma[2];
            }

            for (int geometryCoordinates = 0; geometryCoordinates < informationPath; geometryCoordinates++)
            {
                for (int resourceConfig = 0; resourceConfig < transactionFactor; resourceConfig++)
                {
                    double handler = resourceConfig;
                    double categoryThreshold = geometryCoordinates;
                    urlConstant.TransformPoint(ref handler, ref categoryThreshold);

                    // Projects the point onto the axis, giving the fraction along it, and scales
                    // that by 255 into a table index. For example, with Coords 0 0 100 0 and the
                    // point (50, 10), the fraction is 50 * 100 / 10000 = 0.5, so the index is
                    // (int)127.5 = 127. The cast truncates toward zero, so fractions just below 0
                    // (down to -1/255) become index 0 and are painted rather than treated as lying
                    // before the start.
                    int parameterDesc = (int)((((handler - splitState) * positionSize) + ((categoryThreshold - commandCategory) * indexBuffer)) / stateDetails * 255);

                    // Before the start of the axis the Extend[0] flag decides the outcome: if it
                    // is false the pixel is left untouched, and if it is true the pixel is clamped
                    // to the first colour.
                    if (parameterDesc < 0)
                    {
                        if (!previousFilter.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            parameterDesc = 0;
                        }
                    }
                    else if (parameterDesc >= IconTable.previousFilter)
                    {
                        if (!previousFilter.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            parameterDesc = IconTable.previousFilter - 1;
                        }
                    }

                    // Copies one four-byte table entry into the row. Buffer.BlockCopy counts bytes
                    // even for int arrays, hence both offsets are multiplied by 4.
                    Buffer.BlockCopy(indexBit, parameterDesc * 4, storageZone[geometryCoordinates], resourceConfig * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the axial painter. Table entries are laid out R, G, B, A so they
        /// can be copied into the byte row as they are.
        /// </summary>
        internal static void FreePane(GraphicShading previousFilter, PdfStripRenderingSurface<byte> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfCosArray rootComponent = previousFilter.CosShading[PdfNames.Coords] as PdfCosArray;
            if (rootComponent == null || rootComponent.Length < 4)
            {
                return;
            }

            double splitState = rootComponent.GetElementAsNumber(0);
            double commandCategory = rootComponent.GetElementAsNumber(1);
            double broadcastAddress = rootComponent.GetElementAsNumber(2);
            double loopCounter = rootComponent.GetElementAsNumber(3);

            double argumentParameters = 0;
            double distributionValue = 1;

            PdfCosArray subsystemDesc = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray;
            if (subsystemDesc != null)
            {
                if (subsystemDesc.Length > 1)
                {
                    argumentParameters = subsystemDesc.GetElementAsNumber(0);
                    distributionValue = subsystemDesc.GetElementAsNumber(1);
                }
            }

            int transactionFactor = ((PdfRenderingSurface)firstValues).Width;
            int informationPath = ((PdfRenderingSurface)firstValues).Height;

            double positionSize = broadcastAddress - splitState;
            double indexBuffer = loopCounter - commandCategory;
            double stateDetails = positionSize * positionSize + indexBuffer * indexBuffer;

            PdfMatrix urlConstant = new PdfMatrix(lockHandle);
            urlConstant.Invert();

            // Byte order for a byte surface: R, G, B, then alpha. This differs from the int
            // overload, which reverses the colour bytes.
            int fileMetadata = 0;
            int navigateDirection = 1;
            int taskSettings = 2;
            int destinationPoint = 3;

            byte[][] storageZone = firstValues.Bitmap;

            double[] fileInformation = new double[1];
            double[] codeSnippets;

            byte[] indexBit = new byte[1024];

            byte[] consoleGamma = new byte[3];

            for (int numberMapping = 0; numberMapping < IconTable.previousFilter; numberMapping++)
            {
                fileInformation[0] = (distributionValue - argumentParameters) * numberMapping / (double)IconTable.previousFilter + argumentParameters;
                codeSnippets = previousFilter.CalculateColor(fileInformation);
                previousFilter.ColorSpace.ConvertToRgb(codeSnippets, 0, consoleGamma, 0, childManager);

                indexBit[numberMapping * 4 + destinationPoint] = (byte)nextPath;
                indexBit[numberMapping * 4 + fileMetadata] = consoleGamma[0];
                indexBit[numberMapping * 4 + navigateDirection] = consoleGamma[1];
                indexBit[numberMapping * 4 + taskSettings] = consoleGamma[2];
            }

            for (int geometryCoordinates = 0; geometryCoordinates < informationPath; geometryCoordinates++)
            {
                for (int resourceConfig = 0; resourceConfig < transactionFactor; resourceConfig++)
                {
                    double handler = resourceConfig;
                    double categoryThreshold = geometryCoordinates;
                    urlConstant.TransformPoint(ref handler, ref categoryThreshold);

                    int parameterDesc = (int)((((handler - splitState) * positionSize) + ((categoryThreshold - commandCategory) * indexBuffer)) / stateDetails * 255);

                    if (parameterDesc < 0)
                    {
                        if (!previousFilter.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            parameterDesc = 0;
                        }
                    }
                    else if (parameterDesc >= IconTable.previousFilter)
                    {
                        if (!previousFilter.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            parameterDesc = IconTable.previousFilter - 1;
                        }
                    }

                    Buffer.BlockCopy(indexBit, parameterDesc * 4, storageZone[geometryCoordinates], resourceConfig * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading onto an int strip surface. For each pixel it solves for the
        /// parameter t of the circle passing through that pixel. The circles are interpolated from
        /// (x0, y0, r0) to (x1, y1, r1): centre c(t) = c0 + t(c1 - c0) and radius r(t) = r0 + t(r1
        /// - r0).
        /// </summary>
        internal static void DeleteNetwork(GraphicShading previousFilter, PdfStripRenderingSurface<int> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfCosArray rootComponent = previousFilter.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply six numbers, x0 y0 r0 x1 y1 r1. Otherwise nothing is painted.
            if (rootComponent == null || rootComponent.Length < 6)
            {
                return;
            }

            double rootCoords = rootComponent.GetElementAsNumber(0);
            double debugTrace = rootComponent.GetElementAsNumber(1);
            double databaseTable = rootComponent.GetElementAsNumber(2);
            double deviceBuffer = rootComponent.GetElementAsNumber(3);
            double dataPacket = rootComponent.GetElementAsNumber(4);
            double deleteList = rootComponent.GetElementAsNumber(5);

            double routerSetting = 0;
            double relationType = 1;

            PdfCosArray restToolbar = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray;
            if (restToolbar != null)
            {
                if (restToolbar.Length > 1)
                {
                    routerSetting = restToolbar.GetElementAsNumber(0);
                    relationType = restToolbar.GetElementAsNumber(1);
                }
            }

            // This is the quadratic's leading coefficient, a = |c0 - c1|^2 - (r0 - r1)^2. It is
            // zero when one circle touches the other internally, and then the equation becomes
            // linear.
            double composeValue = (rootCoords - deviceBuffer) * (rootCoords - deviceBuffer) + (debugTrace - dataPacket) * (debugTrace - dataPacket) - (databaseTable - deleteList) * (databaseTable - deleteList);
            int insertRule = ((PdfRenderingSurface)firstValues).Width;
            int bufferConstant = ((PdfRenderingSurface)firstValues).Height;

            PdfMatrix visualSize = new PdfMatrix(lockHandle);
            visualSize.Invert();

            // Set when r0 > r1 and the end circle lies inside the start circle. The centre
            // distance is truncated to an int before the comparison, so a distance of 4.9 counts
            // as 4. In that case the smaller root is preferred below, not the larger one.
            bool submitGroup = false;
            if (databaseTable > deleteList)
            {
                if ((int)Math.Sqrt((rootCoords - deviceBuffer) * (rootCoords - deviceBuffer) + (debugTrace - dataPacket) * (debugTrace - dataPacket)) < databaseTable - deleteList)
                {
                    submitGroup = true;
                }
            }

            int[][] blockElement = firstValues.Bitmap;
            // Table byte layout is B, G, R, A, the same as in the axial int painter, so a copied
            // entry reads back as 0xAARRGGBB on a little-endian host.
            int lineVariable = 2;
            int updateParams = 1;
            int bitValue = 0;
            int valueRelation = 3;

            double[] determinerList = new double[1];
            double[] codeValue;

            byte[] arrayExecution = new byte[1024];

            byte[] buttonComponent = new byte[3];

            // Builds the same 256-entry table as the axial painter: entry i is the colour at d0 +
            // (d1 - d0) * i / 256.
            for (int commandInstruction = 0; commandInstruction < IconTable.previousFilter; commandInstruction++)
            {
                determinerList[0] = (relationType - routerSetting) * commandInstruction / (double)IconTable.previousFilter + routerSetting;
                codeValue = previousFilter.CalculateColor(determinerList);
                previousFilter.ColorSpace.ConvertToRgb(codeValue, 0, buttonComponent, 0, childManager);

                arrayExecution[commandInstruction * 4 + valueRelation] = (byte)nextPath;
                arrayExecution[commandInstruction * 4 + lineVariable] = buttonComponent[0];
                arrayExecution[commandInstruction * 4 + updateParams] = buttonComponent[1];
                arrayExecution[commandInstruction * 4 + bitValue] = buttonComponent[2];
            }

            for (int dataTable = 0; dataTable < bufferConstant; dataTable++)
            {
                for (int resource = 0; resource < insertRule; resource++)
                {
                    double handler = resource;
                    double bufferGroup = dataTable;
                    visualSize.TransformPoint(ref handler, ref bufferGroup);
                    // These are the linear coefficient b and, on the next line, the constant c of
                    // a*t^2 + b*t + c = 0, written relative to the start centre. A point on the
                    // start circle gives c = 0, so t = 0 is one of the roots.
                    double destinationPath = -2 * ((handler - rootCoords) * (deviceBuffer - rootCoords) + (bufferGroup - debugTrace) * (dataPacket - debugTrace) + databaseTable * (deleteList - databaseTable));
                    double menuSettings = (handler - rootCoords) * (handler - rootCoords) + (bufferGroup - debugTrace) * (bufferGroup - debugTrace) - databaseTable * databaseTable;
                    double indexNumber;
                    if (composeValue == 0)
                    {
                        // Linear case. When b is also zero this division yields infinity or NaN.
                        // Infinity lands in the clamping further down; NaN is cast to int with an
                        // undefined result.
                        indexNumber = -menuSettings / destinationPath;
                    }
                    else
                    {
                        double attributeElement = destinationPath * destinationPath - 4 * composeValue * menuSettings;
                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so it is left unpainted.
                        if (attributeElement < 0)
                        {
                            continue;
                        }

                        double stateBit = Math.Sqrt(attributeElement);
                        double updateState;
                        double searchParameters;
                        // The two root formulas are swapped according to the sign of a. This way
                        // updateState always holds the smaller root and searchParameters the
                        // larger, whichever way the parabola opens.
                        if (composeValue > 0)
                        {
                            updateState = (-destinationPath - stateBit) / (2 * composeValue);
                            searchParameters = (-destinationPath + stateBit) / (2 * composeValue);
                        }
                        else
                        {
                            searchParameters = (-destinationPath - stateBit) / (2 * composeValue);
                            updateState = (-destinationPath + stateBit) / (2 * composeValue);
                        }

                        // When the end circle is inside the start circle, the smaller root is used
                        // unless it is negative and the start is not extended. Otherwise the
                        // larger root is used unless it is past 1 and the end is not extended.
                        // This makes the circle drawn last (larger t) cover the earlier ones, as
                        // the painting order of a radial shading requires.
                        if (submitGroup)
                        {
                            if (updateState >= 0 || previousFilter.Extend[0])
                            {
                                indexNumber = updateState;
                            }
                            else
                            {
                                indexNumber = searchParameters;
                            }
                        }
                        else
                        {
                            if (searchParameters <= 1 || previousFilter.Extend[1])
                            {
                                indexNumber = searchParameters;
                            }
                            else
                            {
                                indexNumber = updateState;
                            }
                        }

                        // A circle whose radius r0 + t(r1 - r0) is negative does not exist, so its
                        // pixel is skipped. Note that there is no retry with the other root.
                        if (databaseTable + indexNumber * (deleteList - databaseTable) < 0)
                        {
                            continue;
                        }
                    }

                    // t is scaled by 255 into a table index, as in the axial painter. For example,
                    // t = 0.5 gives 127. Truncation toward zero turns t between -1/255 and 0 into
                    // index 0.
                    int differenceFactor = (int)(indexNumber * 255);
                    if (differenceFactor < 0)
                    {
                        // Before t = 0 the pixel is clamped to the first colour only when
                        // Extend[0] is set; otherwise it is skipped.
                        if (!previousFilter.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            differenceFactor = 0;
                        }
                    }

                    // This is a separate if and not an else-if, but a value clamped to 0 above can
                    // never reach this branch.
                    if (differenceFactor >= IconTable.previousFilter)
                    {
                        if (!previousFilter.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            differenceFactor = IconTable.previousFilter - 1;
                        }
                    }

                    // Byte offsets, four per pixel, as Buffer.BlockCopy requires.
                    Buffer.BlockCopy(arrayExecution, differenceFactor * 4, blockElement[dataTable], resource * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the radial painter. The root selection is the same; only the table
        /// byte order (R, G, B, A) and the destination type differ.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading previousFilter, PdfStripRenderingSurface<byte> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfCosArray rootComponent = previousFilter.CosShading[PdfNames.Coords] as PdfCosArray;
            if (rootComponent == null || rootComponent.Length < 6)
            {
                return;
            }

            double rootCoords = rootComponent.GetElementAsNumber(0);
            double debugTrace = rootComponent.GetElementAsNumber(1);
            double databaseTable = rootComponent.GetElementAsNumber(2);
            double deviceBuffer = rootComponent.GetElementAsNumber(3);
            double dataPacket = rootComponent.GetElementAsNumber(4);
            double deleteList = rootComponent.GetElementAsNumber(5);

            double routerSetting = 0;
            double relationType = 1;

            PdfCosArray restToolbar = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray;
            if (restToolbar != null)
            {
                if (restToolbar.Length > 1)
                {
                    routerSetting = restToolbar.GetElementAsNumber(0);
                    relationType = restToolbar.GetElementAsNumber(1);
                }
            }

            double composeValue = (rootCoords - deviceBuffer) * (rootCoords - deviceBuffer) + (debugTrace - dataPacket) * (debugTrace - dataPacket) - (databaseTable - deleteList) * (databaseTable - deleteList);
            int insertRule = ((PdfRenderingSurface)firstValues).Width;
            int bufferConstant = ((PdfRenderingSurface)firstValues).Height;

            PdfMatrix visualSize = new PdfMatrix(lockHandle);
            visualSize.Invert();

            bool submitGroup = false;
            if (databaseTable > deleteList)
            {
                if ((int)Math.Sqrt((rootCoords - deviceBuffer) * (rootCoords - deviceBuffer) + (debugTrace - dataPacket) * (debugTrace - dataPacket)) < databaseTable - deleteList)
                {
                    submitGroup = true;
                }
            }

            // Byte order for byte surfaces: R, G, B, alpha.
            int sizeFactor = 0;
            int directoryType = 1;
            int deleteNumber = 2;
            int blockVariable = 3;

            byte[][] databaseColumn = firstValues.Bitmap;

            double[] sizeGroup = new double[1];
            double[] attributeName;

            byte[] otherParameters = new byte[1024];

            byte[] requestVariable = new byte[3];

            for (int indexFlags = 0; indexFlags < IconTable.previousFilter; indexFlags++)
            {
                sizeGroup[0] = (relationType - routerSetting) * indexFlags / (double)IconTable.previousFilter + routerSetting;
                attributeName = previousFilter.CalculateColor(sizeGroup);
                previousFilter.ColorSpace.ConvertToRgb(attributeName, 0, requestVariable, 0, childManager);

                otherParameters[indexFlags * 4 + blockVariable] = (byte)nextPath;
                otherParameters[indexFlags * 4 + sizeFactor] = requestVariable[0];
                otherParameters[indexFlags * 4 + directoryType] = requestVariable[1];
                otherParameters[indexFlags * 4 + deleteNumber] = requestVariable[2];
            }

            for (int grandchildList = 0; grandchildList < bufferConstant; grandchildList++)
            {
                for (int childListing = 0; childListing < insertRule; childListing++)
                {
                    double handler = childListing;
                    double bufferGroup = grandchildList;
                    visualSize.TransformPoint(ref handler, ref bufferGroup);
                    double destinationPath = -2 * ((handler - rootCoords) * (deviceBuffer - rootCoords) + (bufferGroup - debugTrace) * (dataPacket - debugTrace) + databaseTable * (deleteList - databaseTable));
                    double menuSettings = (handler - rootCoords) * (handler - rootCoords) + (bufferGroup - debugTrace) * (bufferGroup - debugTrace) - databaseTable * databaseTable;
                    double indexNumber;
                    if (composeValue == 0)
                    {
                        indexNumber = -menuSettings / destinationPath;
                    }
                    else
                    {
                        double attributeElement = destinationPath * destinationPath - 4 * composeValue * menuSettings;
                        if (attributeElement < 0)
                        {
                            continue;
                        }

                        double stateBit = Math.Sqrt(attributeElement);
                        double updateState;
                        double searchParameters;
                        if (composeValue > 0)
                        {
                            updateState = (-destinationPath - stateBit) / (2 * composeValue);
                            searchParameters = (-destinationPath + stateBit) / (2 * composeValue);
                        }
                        else
                        {
                            searchParameters = (-destinationPath - stateBit) / (2 * composeValue);
                            updateState = (-destinationPath + stateBit) / (2 * composeValue);
                        }

                        if (submitGroup)
                        {
                            if (updateState >= 0 || previousFilter.Extend[0])
                            {
                                indexNumber = updateState;
                            }
                            else
                            {
                                indexNumber = searchParameters;
                            }
                        }
                        else
                        {
                            if (searchParameters <= 1 || previousFilter.Extend[1])
                            {
                                indexNumber = searchParameters;
                            }
                            else
                            {
                                indexNumber = updateState;
                            }
                        }

                        if (databaseTable + indexNumber * (deleteList - databaseTable) < 0)
                        {
                            continue;
                        }
                    }

                    int differenceFactor = (int)(indexNumber * 255);
                    if (differenceFactor < 0)
                    {
                        if (!previousFilter.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            differenceFactor = 0;
                        }
                    }

                    if (differenceFactor >= IconTable.previousFilter)
                    {
                        if (!previousFilter.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            differenceFactor = IconTable.previousFilter - 1;
                        }
                    }

                    Buffer.BlockCopy(otherParameters, differenceFactor * 4, databaseColumn[grandchildList], childListing * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh onto an int strip surface. StubSettings reads vertices
        /// from the shading stream. The flag returned by ChangeDrive decides how each new vertex
        /// combines with the previous triangle.
        /// </summary>
        internal static void ToggleBuilder(GraphicShading previousFilter, PdfStripRenderingSurface<int> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            StubSettings visualIndex = new StubSettings();
            // If the mesh data cannot be prepared, nothing is painted.
            if (!visualIndex.OrderBuilder(previousFilter))
            {
                return;
            }

            // These are the vertices of the current triangle. The slots are pre-filled so a stream
            // that starts with a non-zero flag still has vertices to combine with.
            MenuItemAttribute[] volumeConstant = new MenuItemAttribute[] { new MenuItemAttribute(), new MenuItemAttribute(), new MenuItemAttribute() };

            while (!visualIndex.SplitVector)
            {
                MenuItemAttribute presentationFormat = new MenuItemAttribute();
                int indexCounter = visualIndex.ChangeDrive(presentationFormat, lockHandle, childManager);
                // Flag 0 starts a fresh triangle: the vertex just read becomes the first one, and
                // the next two vertices are read straight into the remaining slots. Their own
                // flags are ignored.
                if (indexCounter == 0)
                {
                    volumeConstant[0] = presentationFormat;
                    for (int screenResolution = 1; screenResolution < 3; screenResolution++)
                    {
                        visualIndex.ChangeDrive(volumeConstant[screenResolution], lockHandle, childManager);
                    }
                }
                else
                {
                    // Flag 1 builds the new triangle from the previous second and third vertices
                    // plus the new one. Flag 2 keeps the previous first vertex and the third,
                    // dropping the second. The two shifts below do both, given the order of the
                    // assignments.
                    if (indexCounter == 1)
                    {
                        volumeConstant[0] = volumeConstant[1];
                    }

                    volumeConstant[1] = volumeConstant[2];
                    volumeConstant[2] = presentationFormat;
                }
                // The triangle is painted once per vertex read, including right after a flag 0
                // start.
                SearchDeployment(firstValues, nextPath, volumeConstant);
            }
        }

        /// <summary>
        /// Byte strip variant of the free-form mesh painter. The flag handling is identical to the
        /// int overload.
        /// </summary>
        internal static void ToggleBuilder(GraphicShading previousFilter, PdfStripRenderingSurface<byte> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            StubSettings visualIndex = new StubSettings();
            if (!visualIndex.OrderBuilder(previousFilter))
            {
                return;
            }

            MenuItemAttribute[] volumeConstant = new MenuItemAttribute[] { new MenuItemAttribute(), new MenuItemAttribute(), new MenuItemAttribute() };

            while (!visualIndex.SplitVector)
            {
                MenuItemAttribute presentationFormat = new MenuItemAttribute();
                int indexCounter = visualIndex.ChangeDrive(presentationFormat, lockHandle, childManager);
                if (indexCounter == 0)
                {
                    volumeConstant[0] = presentationFormat;
                    for (int screenResolution = 1; screenResolution < 3; screenResolution++)
                    {
                        visualIndex.ChangeDrive(volumeConstant[screenResolution], lockHandle, childManager);
                    }
                }
                else
                {
                    if (indexCounter == 1)
                    {
                        volumeConstant[0] = volumeConstant[1];
                    }

                    volumeConstant[1] = volumeConstant[2];
                    volumeConstant[2] = presentationFormat;
                }
                SearchDeployment(firstValues, nextPath, volumeConstant);
            }
        }

        /// <summary>
        /// Paints a lattice-form triangle mesh onto an int strip surface. Vertices arrive row by
        /// row, VerticesPerRow at a time. Each cell between two neighbouring rows is split into two
        /// triangles.
        /// </summary>
        internal static void InsertNetwork(GraphicShading previousFilter, PdfStripRenderingSurface<int> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            int rowVertices = (int)previousFilter.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell. The upper limit keeps
            // rowVertices * 2 below int overflow when the row buffer is allocated.
            if (rowVertices < 2 || rowVertices > int.MaxValue / 2)
            {
                return;
            }

            StubSettings visualIndex = new StubSettings();
            if (!visualIndex.OrderBuilder(previousFilter))
            {
                return;
            }

            // Two rows are held at once; the rows at 0 and at rowVertices swap roles on each pass
            // instead of being copied.
            MenuItemAttribute[] sectionGroup = new MenuItemAttribute[rowVertices * 2];
            for (int optionValue = 0; optionValue < sectionGroup.Length; optionValue++)
            {
                sectionGroup[optionValue] = new MenuItemAttribute();
            }

            // Fills the first row initially. If the stream ends before that, nothing is painted.
            if (!visualIndex.ResolveMenu(sectionGroup, 0, rowVertices, lockHandle, childManager))
            {
                return;
            }

            int categoryMetadata = 0;
            int propertyName;
            int geometryInformation;
            // Ends only when a row cannot be read, which is how the end of the vertex data stops
            // the painting.
            while (true)
            {
                // propertyName is the start of the row kept from the previous pass, and
                // geometryInformation is the start of the row about to be overwritten with fresh
                // vertices.
                propertyName = categoryMetadata * rowVertices;
                geometryInformation = (1 - categoryMetadata) * rowVertices;

                if (!visualIndex.ResolveMenu(sectionGroup, geometryInformation, rowVertices, lockHandle, childManager))
                {
                    return;
                }

                MenuItemAttribute[] presentationFormat = new MenuItemAttribute[3];
                // For cell i, the first triangle is (kept[i], new[i-1], kept[i-1]) and the second
                // is (kept[i], new[i-1], new[i]). Together they cover the quadrilateral between
                // the two rows.
                for (int arraySyntax = 1; arraySyntax < rowVertices; arraySyntax++)
                {
                    presentationFormat[0] = sectionGroup[propertyName + arraySyntax];
                    presentationFormat[1] = sectionGroup[geometryInformation + arraySyntax - 1];
                    presentationFormat[2] = sectionGroup[propertyName + arraySyntax - 1];
                    SearchDeployment(firstValues, nextPath, presentationFormat);

                    presentationFormat[2] = sectionGroup[geometryInformation + arraySyntax];
                    SearchDeployment(firstValues, nextPath, presentationFormat);
                }

                // The row just read becomes the kept row for the next pass.
                categoryMetadata = 1 - categoryMetadata;
            }
        }

        /// <summary>
        /// Byte strip variant of the lattice mesh painter.
        /// </summary>
        internal static void InsertNetwork(GraphicShading previousFilter, PdfStripRenderingSurface<byte> firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            int rowVertices = (int)previousFilter.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (rowVertices < 2 || rowVertices > int.MaxValue / 2)
            {
                return;
            }

            StubSettings visualIndex = new StubSettings();
            if (!visualIndex.OrderBuilder(previousFilter))
            {
                return;
            }

            MenuItemAttribute[] sectionGroup = new MenuItemAttribute[rowVertices * 2];
            for (int optionValue = 0; optionValue < sectionGroup.Length; optionValue++)
            {
                sectionGroup[optionValue] = new MenuItemAttribute();
            }

            if (!visualIndex.ResolveMenu(sectionGroup, 0, rowVertices, lockHandle, childManager))
            {
                return;
            }

            int categoryMetadata = 0;
            int propertyName;
            int geometryInformation;
            while (true)
            {
                propertyName = categoryMetadata * rowVertices;
                geometryInformation = (1 - categoryMetadata) * rowVertices;

                if (!visualIndex.ResolveMenu(sectionGroup, geometryInformation, rowVertices, lockHandle, childManager))
                {
                    return;
                }

                MenuItemAttribute[] presentationFormat = new MenuItemAttribute[3];
                for (int arraySyntax = 1; arraySyntax < rowVertices; arraySyntax++)
                {
                    presentationFormat[0] = sectionGroup[propertyName + arraySyntax];
                    presentationFormat[1] = sectionGroup[geometryInformation + arraySyntax - 1];
                    presentationFormat[2] = sectionGroup[propertyName + arraySyntax - 1];
                    SearchDeployment(firstValues, nextPath, presentationFormat);

                    presentationFormat[2] = sectionGroup[geometryInformation + arraySyntax];
                    SearchDeployment(firstValues, nextPath, presentationFormat);
                }

                categoryMetadata = 1 - categoryMetadata;
            }
        }

        /// <summary>
        /// Scanline-fills one triangle with Gouraud-interpolated colour on an int strip surface. On
        /// each vertex, previousFilter is x, firstValues is y, and lockHandle, nextPath and
        /// childManager are the three colour components in the range 0 to 1. They are scaled by 255
        /// when written.
        /// </summary>
        private static void SearchDeployment(PdfStripRenderingSurface<int> previousFilter, int firstValues, MenuItemAttribute[] lockHandle)
        {
            double nextPath = lockHandle[0].firstValues;
            double childManager = lockHandle[0].firstValues;

            for (int variableDisposed = 1; variableDisposed < 3; variableDisposed++)
            {
                if (nextPath > lockHandle[variableDisposed].firstValues)
                {
                    nextPath = lockHandle[variableDisposed].firstValues;
                }

                if (childManager < lockHandle[variableDisposed].firstValues)
                {
                    childManager = lockHandle[variableDisposed].firstValues;
                }
            }

            // A triangle with no height covers no rows and is skipped. This also keeps the
            // per-edge interpolation from dividing by zero.
            if (nextPath == childManager)
            {
                return;
            }

            int navigateMention = (int)Math.Floor(nextPath);
            int schemaSource = (int)Math.Ceiling(childManager);

            // Rows are clamped into the surface here and further down: the top to 0 and the bottom
            // to Height - 1. The bottom row is inclusive.
            if (navigateMention < 0)
            {
                navigateMention = 0;
            }

            int articleBrief = ((PdfRenderingSurface)previousFilter).Width;
            int searchResult = ((PdfRenderingSurface)previousFilter).Height;
            byte[] offerCode = new byte[4];

            double[] searchParameters = new double[3];

            double[] updateState = new double[3];

            double[] indexNumber = new double[3];

            double[] valueDataflow = new double[3];

            int lineLimits;
            int settingsApp;
            int interfaceScope;
            int patternHandler;

            // Int surfaces take B, G, R in bytes 0 to 2 and alpha in byte 3. On a little-endian
            // host that reads back as 0xAARRGGBB.
            int vectorFormat = 2;
            int browserConfig = 1;
            int blockVariable = 0;
            int drawingStyle = 3;

            int[][] imageRenderer = previousFilter.Bitmap;

            offerCode[drawingStyle] = (byte)firstValues;

            if (schemaSource >= searchResult)
            {
                schemaSource = searchResult - 1;
            }

            for (int mentionParameter = navigateMention; mentionParameter <= schemaSource; mentionParameter++)
            {
                // Counts the edges that cross this row. The arrays have three slots, one for each
                // edge.
                int bufferPath = 0;
                for (int gammaPoint = 0; gammaPoint < 3; gammaPoint++)
                {
                    MenuItemAttribute layerProperty = lockHandle[gammaPoint];
                    MenuItemAttribute suggestedList = lockHandle[(gammaPoint + 1) % 3];

                    if (IncreaseTreeNode(mentionParameter, layerProperty.previousFilter, layerProperty.firstValues, suggestedList.previousFilter, suggestedList.firstValues, ref searchParameters[bufferPath]))
                    {
                        // Colour is interpolated along the edge in the same proportion as x.
                        updateState[bufferPath] = layerProperty.lockHandle + (suggestedList.lockHandle - layerProperty.lockHandle) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        indexNumber[bufferPath] = layerProperty.nextPath + (suggestedList.nextPath - layerProperty.nextPath) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        valueDataflow[bufferPath] = layerProperty.childManager + (suggestedList.childManager - layerProperty.childManager) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        bufferPath++;
                    }
                }

                // Only rows with exactly two crossings are filled. A row crossing three times, as
                // at a vertex, is left unpainted.
                if (bufferPath == 2)
                {
                    if (searchParameters[0] < searchParameters[1])
                    {
                        // The span is widened to whole pixels, from the floor of the left x to the
                        // ceiling of the right x. The side with the smaller x becomes the start
                        // colour.
                        lineLimits = (int)Math.Floor(searchParameters[0]);
                        settingsApp = (int)Math.Ceiling(searchParameters[1]);
                        interfaceScope = 0;
                        patternHandler = 1;
                    }
                    else
                    {
                        lineLimits = (int)Math.Floor(searchParameters[1]);
                        settingsApp = (int)Math.Ceiling(searchParameters[0]);
                        interfaceScope = 1;
                        patternHandler = 0;
                    }

                    int mentionIteration = lineLimits;
                    int settingsIteration = settingsApp;

                    // The span is clamped to the surface; the right end is exclusive, so Width is
                    // the limit.
                    if (mentionIteration < 0)
                    {
                        mentionIteration = 0;
                    }

                    if (settingsIteration > articleBrief)
                    {
                        settingsIteration = articleBrief;
                    }

                    // Per-pixel colour steps are taken over the unclamped span, so clamping the
                    // left end does not change the gradient slope. For example, a red going from 0
                    // to 1 over a span of 10 pixels steps by 0.1. If both crossings round to the
                    // same integer, the divisor is zero.
                    double buttonComponent = (updateState[patternHandler] - updateState[interfaceScope]) / (settingsApp - lineLimits);
                    double requestVariable = (indexNumber[patternHandler] - indexNumber[interfaceScope]) / (settingsApp - lineLimits);
                    double arrayExecution = (valueDataflow[patternHandler] - valueDataflow[interfaceScope]) / (settingsApp - lineLimits);

                    // Advances the start colour to the first pixel that is actually drawn after
                    // left clamping.
                    double taskSettings = updateState[interfaceScope] + (mentionIteration - lineLimits) * buttonComponent;
                    double requestValue = indexNumber[interfaceScope] + (mentionIteration - lineLimits) * requestVariable;
                    double countUpdate = valueDataflow[interfaceScope] + (mentionIteration - lineLimits) * arrayExecution;

                    for (int mentionNumber = mentionIteration; mentionNumber < settingsIteration; mentionNumber++)
                    {
                        // The colour is stepped before it is written, so the first drawn pixel
                        // already holds one step past the span start.
                        taskSettings += buttonComponent;
                        requestValue += requestVariable;
                        countUpdate += arrayExecution;
                        // Components are expected in the range 0 to 1. The cast to byte is
                        // unchecked, so values outside that range wrap instead of saturating.
                        // Adding 0.5 rounds to the nearest value.
                        offerCode[vectorFormat] = (byte)(taskSettings * 255 + 0.5);
                        offerCode[browserConfig] = (byte)(requestValue * 255 + 0.5);
                        offerCode[blockVariable] = (byte)(countUpdate * 255 + 0.5);

                        Buffer.BlockCopy(offerCode, 0, imageRenderer[mentionParameter], mentionNumber * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip variant of the triangle fill. Pixel bytes go R, G, B, alpha.
        /// </summary>
        private static void SearchDeployment(PdfStripRenderingSurface<byte> previousFilter, int firstValues, MenuItemAttribute[] lockHandle)
        {
            double nextPath = lockHandle[0].firstValues;
            double childManager = lockHandle[0].firstValues;

            for (int variableDisposed = 1; variableDisposed < 3; variableDisposed++)
            {
                if (nextPath > lockHandle[variableDisposed].firstValues)
                {
                    nextPath = lockHandle[variableDisposed].firstValues;
                }

                if (childManager < lockHandle[variableDisposed].firstValues)
                {
                    childManager = lockHandle[variableDisposed].firstValues;
                }
            }

            if (nextPath == childManager)
            {
                return;
            }

            int navigateMention = (int)Math.Floor(nextPath);
            int schemaSource = (int)Math.Ceiling(childManager);

            if (navigateMention < 0)
            {
                navigateMention = 0;
            }

            int articleBrief = ((PdfRenderingSurface)previousFilter).Width;
            int searchResult = ((PdfRenderingSurface)previousFilter).Height;
            byte[] offerCode = new byte[4];

            double[] searchParameters = new double[3];

            double[] updateState = new double[3];

            double[] indexNumber = new double[3];

            double[] valueDataflow = new double[3];

            int lineLimits;
            int settingsApp;
            int interfaceScope;
            int patternHandler;

            int browserConfig = 0;
            int vectorFormat = 1;
            int blockVariable = 2;
            int drawingStyle = 3;

            byte[][] imageRenderer = previousFilter.Bitmap;

            offerCode[drawingStyle] = (byte)firstValues;

            if (schemaSource >= searchResult)
            {
                schemaSource = searchResult - 1;
            }

            for (int mentionParameter = navigateMention; mentionParameter <= schemaSource; mentionParameter++)
            {
                int bufferPath = 0;
                for (int gammaPoint = 0; gammaPoint < 3; gammaPoint++)
                {
                    MenuItemAttribute layerProperty = lockHandle[gammaPoint];
                    MenuItemAttribute suggestedList = lockHandle[(gammaPoint + 1) % 3];

                    if (IncreaseTreeNode(mentionParameter, layerProperty.previousFilter, layerProperty.firstValues, suggestedList.previousFilter, suggestedList.firstValues, ref searchParameters[bufferPath]))
                    {
                        updateState[bufferPath] = layerProperty.lockHandle + (suggestedList.lockHandle - layerProperty.lockHandle) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        indexNumber[bufferPath] = layerProperty.nextPath + (suggestedList.nextPath - layerProperty.nextPath) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        valueDataflow[bufferPath] = layerProperty.childManager + (suggestedList.childManager - layerProperty.childManager) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        bufferPath++;
                    }
                }

                if (bufferPath == 2)
                {
                    if (searchParameters[0] < searchParameters[1])
                    {
                        lineLimits = (int)Math.Floor(searchParameters[0]);
                        settingsApp = (int)Math.Ceiling(searchParameters[1]);
                        interfaceScope = 0;
                        patternHandler = 1;
                    }
                    else
                    {
                        lineLimits = (int)Math.Floor(searchParameters[1]);
                        settingsApp = (int)Math.Ceiling(searchParameters[0]);
                        interfaceScope = 1;
                        patternHandler = 0;
                    }

                    int mentionIteration = lineLimits;
                    int settingsIteration = settingsApp;

                    if (mentionIteration < 0)
                    {
                        mentionIteration = 0;
                    }

                    if (settingsIteration > articleBrief)
                    {
                        settingsIteration = articleBrief;
                    }

                    double buttonComponent = (updateState[patternHandler] - updateState[interfaceScope]) / (settingsApp - lineLimits);
                    double requestVariable = (indexNumber[patternHandler] - indexNumber[interfaceScope]) / (settingsApp - lineLimits);
                    double arrayExecution = (valueDataflow[patternHandler] - valueDataflow[interfaceScope]) / (settingsApp - lineLimits);

                    double taskSettings = updateState[interfaceScope] + (mentionIteration - lineLimits) * buttonComponent;
                    double requestValue = indexNumber[interfaceScope] + (mentionIteration - lineLimits) * requestVariable;
                    double countUpdate = valueDataflow[interfaceScope] + (mentionIteration - lineLimits) * arrayExecution;

                    for (int mentionNumber = mentionIteration; mentionNumber < settingsIteration; mentionNumber++)
                    {
                        taskSettings += buttonComponent;
                        requestValue += requestVariable;
                        countUpdate += arrayExecution;
                        offerCode[browserConfig] = (byte)(taskSettings * 255 + 0.5);
                        offerCode[vectorFormat] = (byte)(requestValue * 255 + 0.5);
                        offerCode[blockVariable] = (byte)(countUpdate * 255 + 0.5);

                        Buffer.BlockCopy(offerCode, 0, imageRenderer[mentionParameter], mentionNumber * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based painter for a plain surface with one flat bitmap. Only int and byte
        /// surfaces are painted; any other surface type returns without drawing.
        /// </summary>
        internal static void UnregisterConfig(GraphicShading previousFilter, PdfRenderingSurface firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfMatrix region = AttachToolbar(previousFilter, lockHandle);
            if (region == null)
            {
                return;
            }

            PdfCosArray seekBehaviour = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (seekBehaviour.Length < 4)
            {
                return;
            }

            double restrictedMenu = seekBehaviour.GetElementAsNumber(0);
            double ratingEvaluators = seekBehaviour.GetElementAsNumber(1);
            double publisherBrand = seekBehaviour.GetElementAsNumber(2);
            double assemblyHandle = seekBehaviour.GetElementAsNumber(3);

            int preferencesList = firstValues.Width;
            int typeCatalog = firstValues.Height;

            double[] websiteDirectory = new double[2];
            double[] messageSize;

            byte[] gamePublisher = new byte[4];
            gamePublisher[3] = (byte)nextPath;

            PdfIntRenderingSurface bindingIdentifier = firstValues as PdfIntRenderingSurface;
            if (bindingIdentifier != null)
            {
                int[] scopeVariable = bindingIdentifier.Bitmap;

                for (int blockSyntax = 0; blockSyntax < typeCatalog; blockSyntax++)
                {
                    for (int partitionConstant = 0; partitionConstant < preferencesList; partitionConstant++)
                    {
                        double handler = partitionConstant;
                        double periodValue = blockSyntax;
                        region.TransformPoint(ref handler, ref periodValue);
                        if (handler < restrictedMenu || handler > ratingEvaluators || periodValue < publisherBrand || periodValue > assemblyHandle)
                        {
                            continue;
                        }

                        websiteDirectory[0] = handler;
                        websiteDirectory[1] = periodValue;
                        messageSize = previousFilter.CalculateColor(websiteDirectory);
                        previousFilter.ColorSpace.ConvertToRgb(messageSize, 0, gamePublisher, 0, childManager);
                        // The flat index is y * width + x, counted in ints. The packing is
                        // 0xAARRGGBB, as in the strip version.
                        scopeVariable[blockSyntax * preferencesList + partitionConstant] = (nextPath << 24) + ((gamePublisher[0]) << 16) + ((gamePublisher[1]) << 8) + (gamePublisher[2]);
                    }
                }

                return;
            }

            PdfByteRenderingSurface parameterOrder = firstValues as PdfByteRenderingSurface;
            if (parameterOrder != null)
            {
                byte[] propertyKey = parameterOrder.Bitmap;

                for (int blockSyntax = 0; blockSyntax < typeCatalog; blockSyntax++)
                {
                    for (int partitionConstant = 0; partitionConstant < preferencesList; partitionConstant++)
                    {
                        double handler = partitionConstant;
                        double periodValue = blockSyntax;
                        region.TransformPoint(ref handler, ref periodValue);
                        if (handler < restrictedMenu || handler > ratingEvaluators || periodValue < publisherBrand || periodValue > assemblyHandle)
                        {
                            continue;
                        }

                        websiteDirectory[0] = handler;
                        websiteDirectory[1] = periodValue;
                        messageSize = previousFilter.CalculateColor(websiteDirectory);
                        previousFilter.ColorSpace.ConvertToRgb(messageSize, 0, gamePublisher, 0, childManager);
                        // The byte offset is (y * width + x) * 4, with the bytes in R, G, B, A
                        // order.
                        Buffer.BlockCopy(gamePublisher, 0, propertyKey, (blockSyntax * preferencesList + partitionConstant) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial painter for a plain surface with one flat bitmap. The table byte order is chosen
        /// from the surface type; a surface that is neither int nor byte gets nothing drawn.
        /// </summary>
        internal static void FreePane(GraphicShading previousFilter, PdfRenderingSurface firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfCosArray rootComponent = previousFilter.CosShading[PdfNames.Coords] as PdfCosArray;
            if (rootComponent == null || rootComponent.Length < 4)
            {
                return;
            }

            double splitState = rootComponent.GetElementAsNumber(0);
            double commandCategory = rootComponent.GetElementAsNumber(1);
            double broadcastAddress = rootComponent.GetElementAsNumber(2);
            double loopCounter = rootComponent.GetElementAsNumber(3);

            double argumentParameters = 0;
            double distributionValue = 1;

            PdfCosArray subsystemDesc = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray;
            if (subsystemDesc != null)
            {
                if (subsystemDesc.Length > 1)
                {
                    argumentParameters = subsystemDesc.GetElementAsNumber(0);
                    distributionValue = subsystemDesc.GetElementAsNumber(1);
                }
            }

            int transactionFactor = firstValues.Width;
            int informationPath = firstValues.Height;

            double positionSize = broadcastAddress - splitState;
            double indexBuffer = loopCounter - commandCategory;
            double stateDetails = positionSize * positionSize + indexBuffer * indexBuffer;

            PdfMatrix urlConstant = new PdfMatrix(lockHandle);
            urlConstant.Invert();

            Array storageZone = null;
            int backupDirectory = 0;
            int blockVariable = 0;
            int deviceLocation = 0;
            int segmentCapacity = 0;

            PdfIntRenderingSurface geometryCoordinates = firstValues as PdfIntRenderingSurface;
            if (geometryCoordinates != null)
            {
                storageZone = geometryCoordinates.Bitmap;
                // Int surface layout is B, G, R, A, so entries read back as 0xAARRGGBB on a
                // little-endian host.
                segmentCapacity = 3;
                backupDirectory = 2;
                blockVariable = 1;
                deviceLocation = 0;
            }
            else
            {
                PdfByteRenderingSurface resourceConfig = firstValues as PdfByteRenderingSurface;
                if (resourceConfig != null)
                {
                    // Byte surface layout is R, G, B, A.
                    backupDirectory = 0;
                    blockVariable = 1;
                    deviceLocation = 2;
                    segmentCapacity = 3;
                    storageZone = resourceConfig.Bitmap;
                }
            }

            if (storageZone != null)
            {
                double[] fileInformation = new double[1];
                double[] codeSnippets;

                byte[] indexBit = new byte[1024];

                byte[] consoleGamma = new byte[3];

                for (int numberMapping = 0; numberMapping < IconTable.previousFilter; numberMapping++)
                {
                    fileInformation[0] = (distributionValue - argumentParameters) * numberMapping / (double)IconTable.previousFilter + argumentParameters;
                    codeSnippets = previousFilter.CalculateColor(fileInformation);
                    previousFilter.ColorSpace.ConvertToRgb(codeSnippets, 0, consoleGamma, 0, childManager);

                    indexBit[numberMapping * 4 + segmentCapacity] = (byte)nextPath;
                    indexBit[numberMapping * 4 + backupDirectory] = consoleGamma[0];
                    indexBit[numberMapping * 4 + blockVariable] = consoleGamma[1];
                    indexBit[numberMapping * 4 + deviceLocation] = consoleGamma[2];
                }

                for (int geometryCoordinates1 = 0; geometryCoordinates1 < informationPath; geometryCoordinates1++)
                {
                    for (int resourceConfig1 = 0; resourceConfig1 < transactionFactor; resourceConfig1++)
                    {
                        double handler = resourceConfig1;
                        double categoryThreshold = geometryCoordinates1;
                        urlConstant.TransformPoint(ref handler, ref categoryThreshold);

                        int parameterDesc = (int)((((handler - splitState) * positionSize) + ((categoryThreshold - commandCategory) * indexBuffer)) / stateDetails * 255);

                        if (parameterDesc < 0)
                        {
                            if (!previousFilter.Extend[0])
                            {
                                continue;
                            }
                            else
                            {
                                parameterDesc = 0;
                            }
                        }
                        else if (parameterDesc >= IconTable.previousFilter)
                        {
                            if (!previousFilter.Extend[1])
                            {
                                continue;
                            }
                            else
                            {
                                parameterDesc = IconTable.previousFilter - 1;
                            }
                        }

                        // BlockCopy addresses the flat array in bytes whether it holds ints or
                        // bytes, so the pixel index is multiplied by 4 in both cases.
                        Buffer.BlockCopy(indexBit, parameterDesc * 4, storageZone, (geometryCoordinates1 * transactionFactor + resourceConfig1) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial painter for a plain surface with one flat bitmap. The root selection and extend
        /// handling are the same as in the strip versions; only the addressing is flat.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading previousFilter, PdfRenderingSurface firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            PdfCosArray rootComponent = previousFilter.CosShading[PdfNames.Coords] as PdfCosArray;
            if (rootComponent == null || rootComponent.Length < 6)
            {
                return;
            }

            double rootCoords = rootComponent.GetElementAsNumber(0);
            double debugTrace = rootComponent.GetElementAsNumber(1);
            double databaseTable = rootComponent.GetElementAsNumber(2);
            double deviceBuffer = rootComponent.GetElementAsNumber(3);
            double dataPacket = rootComponent.GetElementAsNumber(4);
            double deleteList = rootComponent.GetElementAsNumber(5);

            double routerSetting = 0;
            double relationType = 1;

            PdfCosArray restToolbar = previousFilter.CosShading[PdfNames.Domain] as PdfCosArray;
            if (restToolbar != null)
            {
                if (restToolbar.Length > 1)
                {
                    routerSetting = restToolbar.GetElementAsNumber(0);
                    relationType = restToolbar.GetElementAsNumber(1);
                }
            }

            double composeValue = (rootCoords - deviceBuffer) * (rootCoords - deviceBuffer) + (debugTrace - dataPacket) * (debugTrace - dataPacket) - (databaseTable - deleteList) * (databaseTable - deleteList);

            int insertRule = firstValues.Width;
            int bufferConstant = firstValues.Height;

            PdfMatrix visualSize = new PdfMatrix(lockHandle);
            visualSize.Invert();

            bool submitGroup = false;
            if (databaseTable > deleteList)
            {
                if ((int)Math.Sqrt((rootCoords - deviceBuffer) * (rootCoords - deviceBuffer) + (debugTrace - dataPacket) * (debugTrace - dataPacket)) < databaseTable - deleteList)
                {
                    submitGroup = true;
                }
            }

            Array blockElement = null;
            int sizeFactor = 0;
            int directoryType = 0;
            int deleteNumber = 0;
            int blockVariable = 0;

            PdfIntRenderingSurface lineVariable = firstValues as PdfIntRenderingSurface;
            if (lineVariable != null)
            {
                blockElement = lineVariable.Bitmap;
                // Int surface layout is B, G, R, A.
                blockVariable = 3;
                sizeFactor = 2;
                directoryType = 1;
                deleteNumber = 0;
            }
            else
            {
                PdfByteRenderingSurface updateParams = firstValues as PdfByteRenderingSurface;
                if (updateParams != null)
                {
                    // Byte surface layout is R, G, B, A.
                    sizeFactor = 0;
                    directoryType = 1;
                    deleteNumber = 2;
                    blockVariable = 3;
                    blockElement = updateParams.Bitmap;
                }
            }

            if (blockElement != null)
            {
                double[] parserExpression = new double[1];
                double[] variableToken;

                byte[] callbackDispatch = new byte[1024];

                byte[] listenerAddress = new byte[3];

                for (int indexTable = 0; indexTable < IconTable.previousFilter; indexTable++)
                {
                    parserExpression[0] = (relationType - routerSetting) * indexTable / (double)IconTable.previousFilter + routerSetting;
                    variableToken = previousFilter.CalculateColor(parserExpression);
                    previousFilter.ColorSpace.ConvertToRgb(variableToken, 0, listenerAddress, 0, childManager);

                    callbackDispatch[indexTable * 4 + blockVariable] = (byte)nextPath;
                    callbackDispatch[indexTable * 4 + sizeFactor] = listenerAddress[0];
                    callbackDispatch[indexTable * 4 + directoryType] = listenerAddress[1];
                    callbackDispatch[indexTable * 4 + deleteNumber] = listenerAddress[2];
                }

                for (int dataTable = 0; dataTable < bufferConstant; dataTable++)
                {
                    for (int resource = 0; resource < insertRule; resource++)
                    {
                        double handler = resource;
                        double bufferGroup = dataTable;
                        visualSize.TransformPoint(ref handler, ref bufferGroup);
                        double destinationPath = -2 * ((handler - rootCoords) * (deviceBuffer - rootCoords) + (bufferGroup - debugTrace) * (dataPacket - debugTrace) + databaseTable * (deleteList - databaseTable));
                        double menuSettings = (handler - rootCoords) * (handler - rootCoords) + (bufferGroup - debugTrace) * (bufferGroup - debugTrace) - databaseTable * databaseTable;
                        double indexNumber;
                        if (composeValue == 0)
                        {
                            indexNumber = -menuSettings / destinationPath;
                        }
                        else
                        {
                            double attributeElement = destinationPath * destinationPath - 4 * composeValue * menuSettings;
                            if (attributeElement < 0)
                            {
                                continue;
                            }

                            double stateBit = Math.Sqrt(attributeElement);
                            double updateState;
                            double searchParameters;
                            if (composeValue > 0)
                            {
                                updateState = (-destinationPath - stateBit) / (2 * composeValue);
                                searchParameters = (-destinationPath + stateBit) / (2 * composeValue);
                            }
                            else
                            {
                                searchParameters = (-destinationPath - stateBit) / (2 * composeValue);
                                updateState = (-destinationPath + stateBit) / (2 * composeValue);
                            }

                            if (submitGroup)
                            {
                                if (updateState >= 0 || previousFilter.Extend[0])
                                {
                                    indexNumber = updateState;
                                }
                                else
                                {
                                    indexNumber = searchParameters;
                                }
                            }
                            else
                            {
                                if (searchParameters <= 1 || previousFilter.Extend[1])
                                {
                                    indexNumber = searchParameters;
                                }
                                else
                                {
                                    indexNumber = updateState;
                                }
                            }

                            if (databaseTable + indexNumber * (deleteList - databaseTable) < 0)
                            {
                                continue;
                            }
                        }

                        int differenceFactor = (int)(indexNumber * 255);
                        if (differenceFactor < 0)
                        {
                            if (!previousFilter.Extend[0])
                            {
                                continue;
                            }
                            else
                            {
                                differenceFactor = 0;
                            }
                        }

                        if (differenceFactor >= IconTable.previousFilter)
                        {
                            if (!previousFilter.Extend[1])
                            {
                                continue;
                            }
                            else
                            {
                                differenceFactor = IconTable.previousFilter - 1;
                            }
                        }

                        // The flat byte offset of pixel (x, y) is (y * width + x) * 4.
                        Buffer.BlockCopy(callbackDispatch, differenceFactor * 4, blockElement, (dataTable * insertRule + resource) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh painter for a plain surface. The flag handling is the same as in the
        /// strip versions.
        /// </summary>
        internal static void ToggleBuilder(GraphicShading previousFilter, PdfRenderingSurface firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            StubSettings visualIndex = new StubSettings();
            if (!visualIndex.OrderBuilder(previousFilter))
            {
                return;
            }

            MenuItemAttribute[] volumeConstant = new MenuItemAttribute[] { new MenuItemAttribute(), new MenuItemAttribute(), new MenuItemAttribute() };

            while (!visualIndex.SplitVector)
            {
                MenuItemAttribute presentationFormat = new MenuItemAttribute();
                int indexCounter = visualIndex.ChangeDrive(presentationFormat, lockHandle, childManager);

                if (indexCounter == 0)
                {
                    volumeConstant[0] = presentationFormat;
                    for (int screenResolution = 1; screenResolution < 3; screenResolution++)
                    {
                        visualIndex.ChangeDrive(volumeConstant[screenResolution], lockHandle, childManager);
                    }
                }
                else
                {
                    if (indexCounter == 1)
                    {
                        volumeConstant[0] = volumeConstant[1];
                    }

                    volumeConstant[1] = volumeConstant[2];
                    volumeConstant[2] = presentationFormat;
                }

                SearchDeployment(firstValues, nextPath, volumeConstant);
            }
        }

        /// <summary>
        /// Lattice mesh painter for a plain surface. The row ping-pong and the cell splitting are
        /// the same as in the strip versions.
        /// </summary>
        internal static void InsertNetwork(GraphicShading previousFilter, PdfRenderingSurface firstValues, PdfMatrix lockHandle, int nextPath, int childManager)
        {
            int rowVertices = (int)previousFilter.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (rowVertices < 2 || rowVertices > int.MaxValue / 2)
            {
                return;
            }

            StubSettings visualIndex = new StubSettings();
            if (!visualIndex.OrderBuilder(previousFilter))
            {
                return;
            }

            MenuItemAttribute[] sectionGroup = new MenuItemAttribute[rowVertices * 2];
            for (int optionValue = 0; optionValue < sectionGroup.Length; optionValue++)
            {
                sectionGroup[optionValue] = new MenuItemAttribute();
            }

            if (!visualIndex.ResolveMenu(sectionGroup, 0, rowVertices, lockHandle, childManager))
            {
                return;
            }

            int categoryMetadata = 0;
            int propertyName;
            int geometryInformation;
            while (true)
            {
                propertyName = categoryMetadata * rowVertices;
                geometryInformation = (1 - categoryMetadata) * rowVertices;

                if (!visualIndex.ResolveMenu(sectionGroup, geometryInformation, rowVertices, lockHandle, childManager))
                {
                    return;
                }

                MenuItemAttribute[] presentationFormat = new MenuItemAttribute[3];
                for (int arraySyntax = 1; arraySyntax < rowVertices; arraySyntax++)
                {
                    presentationFormat[0] = sectionGroup[propertyName + arraySyntax];
                    presentationFormat[1] = sectionGroup[geometryInformation + arraySyntax - 1];
                    presentationFormat[2] = sectionGroup[propertyName + arraySyntax - 1];
                    SearchDeployment(firstValues, nextPath, presentationFormat);

                    presentationFormat[2] = sectionGroup[geometryInformation + arraySyntax];
                    SearchDeployment(firstValues, nextPath, presentationFormat);
                }

                categoryMetadata = 1 - categoryMetadata;
            }
        }

        /// <summary>
        /// Triangle scanline fill for a plain surface with one flat bitmap. The byte order is
        /// picked from the surface type.
        /// </summary>
        private static void SearchDeployment(PdfRenderingSurface previousFilter, int firstValues, MenuItemAttribute[] lockHandle)
        {
            double nextPath = lockHandle[0].firstValues;
            double childManager = lockHandle[0].firstValues;

            for (int variableDisposed = 1; variableDisposed < 3; variableDisposed++)
            {
                if (nextPath > lockHandle[variableDisposed].firstValues)
                {
                    nextPath = lockHandle[variableDisposed].firstValues;
                }

                if (childManager < lockHandle[variableDisposed].firstValues)
                {
                    childManager = lockHandle[variableDisposed].firstValues;
                }
            }

            if (nextPath == childManager)
            {
                return;
            }

            int navigateMention = (int)Math.Floor(nextPath);
            int schemaSource = (int)Math.Ceiling(childManager);

            if (navigateMention < 0)
            {
                navigateMention = 0;
            }

            int articleBrief = previousFilter.Width;
            int searchResult = previousFilter.Height;
            byte[] offerCode = new byte[4];

            double[] searchParameters = new double[3];

            double[] updateState = new double[3];

            double[] indexNumber = new double[3];

            double[] valueDataflow = new double[3];

            int lineLimits;
            int settingsApp;
            int interfaceScope;
            int patternHandler;
            Array imageRenderer = null;
            int sizeFactor = 0;
            int directoryType = 0;
            int deleteNumber = 0;
            int paramDetails = 0;

            PdfIntRenderingSurface settingElement = previousFilter as PdfIntRenderingSurface;
            if (settingElement != null)
            {
                imageRenderer = settingElement.Bitmap;
                // Int surface: alpha in byte 3, then R, G, B in bytes 2, 1 and 0.
                paramDetails = 3;
                sizeFactor = 2;
                directoryType = 1;
                deleteNumber = 0;
            }
            else
            {
                PdfByteRenderingSurface deleteContainer = previousFilter as PdfByteRenderingSurface;
                if (deleteContainer != null)
                {
                    // Byte surface: R, G, B in bytes 0 to 2, with alpha in byte 3.
                    sizeFactor = 0;
                    directoryType = 1;
                    deleteNumber = 2;
                    paramDetails = 3;
                    imageRenderer = deleteContainer.Bitmap;
                }
            }

            offerCode[paramDetails] = (byte)firstValues;

            if (schemaSource >= searchResult)
            {
                schemaSource = searchResult - 1;
            }

            for (int mentionParameter = navigateMention; mentionParameter <= schemaSource; mentionParameter++)
            {
                int bufferPath = 0;
                for (int gammaPoint = 0; gammaPoint < 3; gammaPoint++)
                {
                    MenuItemAttribute layerProperty = lockHandle[gammaPoint];
                    MenuItemAttribute suggestedList = lockHandle[(gammaPoint + 1) % 3];

                    if (IncreaseTreeNode(mentionParameter, layerProperty.previousFilter, layerProperty.firstValues, suggestedList.previousFilter, suggestedList.firstValues, ref searchParameters[bufferPath]))
                    {
                        updateState[bufferPath] = layerProperty.lockHandle + (suggestedList.lockHandle - layerProperty.lockHandle) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        indexNumber[bufferPath] = layerProperty.nextPath + (suggestedList.nextPath - layerProperty.nextPath) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        valueDataflow[bufferPath] = layerProperty.childManager + (suggestedList.childManager - layerProperty.childManager) * (mentionParameter - layerProperty.firstValues) / (suggestedList.firstValues - layerProperty.firstValues);
                        bufferPath++;
                    }
                }

                if (bufferPath == 2)
                {
                    if (searchParameters[0] < searchParameters[1])
                    {
                        lineLimits = (int)Math.Floor(searchParameters[0]);
                        settingsApp = (int)Math.Ceiling(searchParameters[1]);
                        interfaceScope = 0;
                        patternHandler = 1;
                    }
                    else
                    {
                        lineLimits = (int)Math.Floor(searchParameters[1]);
                        settingsApp = (int)Math.Ceiling(searchParameters[0]);
                        interfaceScope = 1;
                        patternHandler = 0;
                    }

                    int mentionIteration = lineLimits;
                    int settingsIteration = settingsApp;

                    if (mentionIteration < 0)
                    {
                        mentionIteration = 0;
                    }

                    if (settingsIteration > articleBrief)
                    {
                        settingsIteration = articleBrief;
                    }

                    double buttonComponent = (updateState[patternHandler] - updateState[interfaceScope]) / (settingsApp - lineLimits);
                    double requestVariable = (indexNumber[patternHandler] - indexNumber[interfaceScope]) / (settingsApp - lineLimits);
                    double arrayExecution = (valueDataflow[patternHandler] - valueDataflow[interfaceScope]) / (settingsApp - lineLimits);

                    double taskSettings = updateState[interfaceScope] + (mentionIteration - lineLimits) * buttonComponent;
                    double requestValue = indexNumber[interfaceScope] + (mentionIteration - lineLimits) * requestVariable;
                    double countUpdate = valueDataflow[interfaceScope] + (mentionIteration - lineLimits) * arrayExecution;

                    for (int mentionNumber = mentionIteration; mentionNumber < settingsIteration; mentionNumber++)
                    {
                        taskSettings += buttonComponent;
                        requestValue += requestVariable;
                        countUpdate += arrayExecution;
                        offerCode[sizeFactor] = (byte)(taskSettings * 255 + 0.5);
                        offerCode[directoryType] = (byte)(requestValue * 255 + 0.5);
                        offerCode[deleteNumber] = (byte)(countUpdate * 255 + 0.5);

                        // The flat byte offset is (row * width + x) * 4.
                        Buffer.BlockCopy(offerCode, 0, imageRenderer, (mentionParameter * articleBrief + mentionNumber) * 4, 4);
                    }
                }
            }
        }
    }
}
