/*
 * Produces packed int outputs by weighted sampling of packed source values. For each output,
 * PublishServer gets a position from a MenuItemTable and calls SearchAction to copy the needed
 * window of values into the reasonInstance scratch buffer. It then sums those values times
 * separable weights from nameSet.CleanEditor, divides by the weight total, bounds the result and
 * writes it out. SearchAction unpacks values from userDataCount, lockAvailable entries per row and
 * handler values per entry. It replaces out-of-range row indices and repeats edge values across
 * columns outside the source row.
 */
namespace MivaFen.Inspector
{
    internal class PackageHelper : IconQueue
    {
        #region Fields

        /// <summary>
        /// Mask applied after shifting in SearchAction's main column loop.
        /// </summary>
        private int userDataID;

        /// <summary>
        /// Number of packed values per source entry. It serves as both divisor and modulus when a
        /// column is located.
        /// </summary>
        private int handler;

        /// <summary>
        /// Entries per source row. yx * lockAvailable gives the first entry of row yx.
        /// </summary>
        private int lockAvailable;

        /// <summary>
        /// Window filled by SearchAction and read by PublishServer for each output. It is sized
        /// once, so an xEnd by yEnd window must fit inside it.
        /// </summary>
        private byte[] reasonInstance;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageHelper"/> class.
        /// </summary>
        internal PackageHelper(CommandTree firstContainer, MenuItemTable activeAddress, PageInvoker userDataDisposed, byte[] currentNode, byte addressSet)
            : base(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet)
        {
            previousContainer = PaneScopeAspectDesigner.HideSolution(49132);

            handler = PaneScopeAspectDesigner.HideSolution(49136);

            userDataID = PaneScopeAspectDesigner.HideSolution(49140);

            // reasonHeader is read here, so the base constructor must already have set it.
            lockAvailable = (reasonHeader + PaneScopeAspectDesigner.HideSolution(49144)) / PaneScopeAspectDesigner.HideSolution(49148);

            reasonInstance = new byte[PaneScopeAspectDesigner.HideSolution(49152)];
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Ignores both arguments and always returns the same HideSolution value.
        /// </summary>
        internal override int GenerateResource(int firstContainer, int activeAddress)
        {
            return PaneScopeAspectDesigner.HideSolution(48900);
        }

        /// <summary>
        /// Fills addressSet row-major as a block currentNode rows high and userDataDisposed wide,
        /// starting at source column firstContainer and source row activeAddress.
        /// </summary>
        internal override void SearchAction(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet)
        {
            byte bit = (byte)PaneScopeAspectDesigner.HideSolution(48904);

            for (int y = PaneScopeAspectDesigner.HideSolution(48908); y < currentNode; y += PaneScopeAspectDesigner.HideSolution(48976))
            {
                int yx = activeAddress + y;

                // Rows below a bound are mapped to one fixed index. Otherwise, when the yx <
                // childId test matches HideSolution(48920), the row becomes childId minus a
                // constant.
                if (yx < PaneScopeAspectDesigner.HideSolution(48912))
                {
                    yx = PaneScopeAspectDesigner.HideSolution(48916);
                }
                else if ((yx < childId ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(48920))
                {
                    yx = childId - PaneScopeAspectDesigner.HideSolution(48924);
                }

                int yIndex = yx * lockAvailable;

                // x is shared by the three column phases below, so each phase resumes where the
                // previous one stopped.
                int x = PaneScopeAspectDesigner.HideSolution(48928);

                int xx = firstContainer + x;

                // When the start column is below the bound, one value from the row's first entry
                // is read. It is written to every leading column until firstContainer + x reaches
                // the bound.
                if (xx < PaneScopeAspectDesigner.HideSolution(48932))
                {
                    xx = PaneScopeAspectDesigner.HideSolution(48936);

                    int xIndex = yIndex;

                    int xShift = PaneScopeAspectDesigner.HideSolution(48940);

                    bit = (byte)((userDataCount[xIndex] >> (xShift & PaneScopeAspectDesigner.HideSolution(48944))));

                    addressSet[(y * userDataDisposed) + x] = bit;

                    x += PaneScopeAspectDesigner.HideSolution(48948);

                    while (firstContainer + x < PaneScopeAspectDesigner.HideSolution(48956))
                    {
                        addressSet[(y * userDataDisposed) + x] = bit;

                        x += PaneScopeAspectDesigner.HideSolution(48952);
                    }
                }

                // The main loop stops at the smaller of the block width and reasonHeader -
                // firstContainer - x. That limit is computed once, using x as it stood after the
                // leading phase.
                for (int xn = System.Math.Min(userDataDisposed, (reasonHeader - firstContainer) - x); x < xn; x += PaneScopeAspectDesigner.HideSolution(48968))
                {
                    xx = firstContainer + x;

                    // Column xx lives in entry xx / handler of row yx, at position xx % handler.
                    // The shift is a constant minus that position, and the result is then masked
                    // with userDataID.
                    int xIndex = (yx * lockAvailable) + (xx / handler);

                    int xMod = xx % handler;

                    int xShift = PaneScopeAspectDesigner.HideSolution(48960) - xMod;

                    bit = (byte)((userDataCount[xIndex] >> (xShift & PaneScopeAspectDesigner.HideSolution(48964))) & userDataID);

                    addressSet[(y * userDataDisposed) + x] = bit;
                }

                // Columns past the source row's end repeat the latest bit. This covers the case
                // where the main loop did not run, so each row of the block is written up to
                // userDataDisposed.
                for (; x < userDataDisposed; x += PaneScopeAspectDesigner.HideSolution(48972))
                {
                    addressSet[(y * userDataDisposed) + x] = bit;
                }
            }
        }

        /// <summary>
        /// Writes addressSet packed values into firstContainer, starting at index activeAddress.
        /// The start coordinates, offset by timer and managerInstance, prime SplitBookmark.
        /// ReplaceConnection then updates them in place on every step.
        /// </summary>
        internal override void PublishServer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            this.currentNode.SplitBookmark(userDataDisposed + timer, currentNode + managerInstance, addressSet);

            int bit = PaneScopeAspectDesigner.HideSolution(48980);

            int bitSample = PaneScopeAspectDesigner.HideSolution(48984);

            // radius, areaWeight, offsetWeight and yAreaWeight are fixed for the whole call. They
            // come from nameSet.FormatPackage, outputLength and colorMap by multiplying and
            // shifting.
            int radiusCount = (int)nameSet.FormatPackage;

            int radius = radiusCount << PaneScopeAspectDesigner.HideSolution(48988);

            int areaWeight = (radiusCount * outputLength) >> PaneScopeAspectDesigner.HideSolution(48992);

            int offsetWeight = (radiusCount * colorMap) >> PaneScopeAspectDesigner.HideSolution(48996);

            int yAreaWeight = (radiusCount * outputLength + PaneScopeAspectDesigner.HideSolution(49000)) >> PaneScopeAspectDesigner.HideSolution(49004);

            short[] coefficients = nameSet.CleanEditor;

            do
            {
                this.currentNode.ReplaceConnection(ref userDataDisposed, ref currentNode);

                // The position is moved back by queryHeader - areaWeight and addressMap -
                // offsetWeight before it is shifted and masked below.
                userDataDisposed += (queryHeader - areaWeight);

                currentNode += (addressMap - offsetWeight);

                bit = PaneScopeAspectDesigner.HideSolution(49008);
                int sum = PaneScopeAspectDesigner.HideSolution(49028);

                // The names cross over: floorx comes from currentNode but becomes yStart, and
                // floory comes from userDataDisposed but becomes xStart.
                int floorx = (currentNode >> PaneScopeAspectDesigner.HideSolution(49012));
                int floory = (userDataDisposed >> PaneScopeAspectDesigner.HideSolution(49032));

                // Starting offsets into coefficients come from the masked low bits of each
                // coordinate, scaled by colorSet or parentFont. Those same strides advance the
                // lookups in the loops below until they reach radius.
                int yLookup = ((PaneScopeAspectDesigner.HideSolution(49016) - (currentNode & PaneScopeAspectDesigner.HideSolution(49020))) * colorSet) >> PaneScopeAspectDesigner.HideSolution(49024);
                int xLookup = ((PaneScopeAspectDesigner.HideSolution(49036) - (userDataDisposed & PaneScopeAspectDesigner.HideSolution(49040))) * parentFont) >> PaneScopeAspectDesigner.HideSolution(49044);
                int xLookupStart = xLookup;

                int xStart = floory;
                int yStart = floorx;

                // xEnd and yEnd count how many parentFont or colorSet steps fit between the start
                // offset and radius. They also set the window size given to SearchAction.
                int xEnd = (radius - xLookup + parentFont - PaneScopeAspectDesigner.HideSolution(49048)) / parentFont;

                int yEnd = (radius - yLookup + colorSet - PaneScopeAspectDesigner.HideSolution(49052)) / colorSet;

                // The window's starting row is childId - yStart - yEnd, which counts from the far
                // end of the source rows.
                SearchAction(xStart, (childId - yStart - yEnd), xEnd, yEnd, reasonInstance);

                int y = PaneScopeAspectDesigner.HideSolution(49056);

                while (true)
                {
                    int yc = coefficients[yLookup];

                    xLookup = xLookupStart;

                    int x = PaneScopeAspectDesigner.HideSolution(49060);

                    while (true)
                    {
                        // The window is read with row stride xEnd, the same width SearchAction was
                        // asked to fill.
                        bitSample = PaneScopeAspectDesigner.HideSolution(49064) * reasonInstance[(y * xEnd) + x];

                        // Each tap weight is the row coefficient times the column coefficient,
                        // with a constant added before the right shift. C# also masks an int shift
                        // count to its low five bits.
                        int xc = ((yc * coefficients[xLookup]) + PaneScopeAspectDesigner.HideSolution(49068)) >> (variableInstance & PaneScopeAspectDesigner.HideSolution(49072));

                        bit += (bitSample * xc);

                        sum += xc;

                        xLookup += parentFont;

                        // The loop ends on the xLookup < radius test, not on x. The coefficient
                        // stride therefore limits how far into the window it reads.
                        if ((xLookup < radius ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49076))
                        {
                            break;
                        }

                        x += PaneScopeAspectDesigner.HideSolution(49080);
                    }

                    yLookup += colorSet;

                    if ((yLookup < radius ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49084))
                    {
                        break;
                    }

                    y += PaneScopeAspectDesigner.HideSolution(49088);
                }

                // Normalises by the summed weights. A sum of zero would throw
                // DivideByZeroException.
                bit /= sum;

                // The result is bounded above and below before it is packed.
                if (bit < PaneScopeAspectDesigner.HideSolution(49092))
                {
                    bit = PaneScopeAspectDesigner.HideSolution(49096);
                }
                else if (bit > PaneScopeAspectDesigner.HideSolution(49100))
                {
                    bit = PaneScopeAspectDesigner.HideSolution(49104);
                }

                // The bounded value is added at two shifts and once unshifted, plus a constant
                // term, so one sample fills all three fields.
                firstContainer[activeAddress] = PaneScopeAspectDesigner.HideSolution(49108) + (bit << PaneScopeAspectDesigner.HideSolution(49112)) + (bit << PaneScopeAspectDesigner.HideSolution(49116)) + bit;

                activeAddress += PaneScopeAspectDesigner.HideSolution(49120);

                // The position advances after each output. As a do-while loop, it writes at least
                // one value even if addressSet starts at or below the stop bound.
                this.currentNode = MenuItemTable.ToggleResource(this.currentNode);

                addressSet -= PaneScopeAspectDesigner.HideSolution(49124);
            }
            while (addressSet > PaneScopeAspectDesigner.HideSolution(49128));
        }

        #endregion Methods
    }
}
