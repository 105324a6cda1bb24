/*
 * Runs a multi-level, separable two-dimensional pass over sample data: for each level it applies a
 * one-dimensional routine to every column and then every row of a region, and writes the results
 * back. Gain tables, loaded once by the static constructor, feed currentNode, Join and
 * ToggleResource, and ToggleResource turns each band's gain into a shifted value and an offset
 * stored per entry. IncreaseDatabase works in place on one int plane. ReduceAspect picks the float
 * path GenerateForm when ox is clear, and activeAddress picks the int path ClearDomain or, when ox
 * is set, UncheckEmulator, which splits each phase into work items for a pool. GenerateForm and
 * ClearDomain first gather all block data through RemoveEmulator, map the regions of each level
 * with PrintNetwork and CopyConfig, and finish by copying the target region out. Every threshold,
 * step and count comes from PaneScopeAspectDesigner.HideSolution with a fixed key; these are
 * called keyed values below.
 */
using System;

namespace MivaFen.Inspector
{
    internal partial class ClientDesignerAspectDesigner
    {
        /// <summary>
        /// Callback shape used by IncreaseDatabase for its one-dimensional pass. It takes the
        /// scratch line, the length of the second sequence, the length of the first sequence and
        /// the masked origin value of the region, and it is bound to one of two static
        /// DirectoryScopeAspectDesigner methods.
        /// </summary>
        private delegate void StubStackAspectDesigner(int[] p0, int p1, int p2, int p3);

        private const int GroupWidth = 4;
        private const int BlockAlignment = 8;

        /// <summary>
        /// Jagged table indexed as [row][column], where the row is the activeAddress argument of
        /// currentNode and the column is the clamped firstContainer argument. The static
        /// constructor fills it and nothing below reassigns it.
        /// </summary>
        private static readonly double[][] primaryGains;

        /// <summary>
        /// Same layout as primaryGains. Join reads it after clamping the column, and ToggleResource
        /// reads it directly, using the band as the row and a level-derived index as the column.
        /// </summary>
        private static readonly double[][] secondaryGains;

        /// <summary>
        /// Runs before any static member of the class is used, so currentNode, Join and
        /// ToggleResource always find both tables filled. Four rows are assigned in each table, and
        /// each row's length comes from its own size key, so nothing here makes the rows equally
        /// long.
        /// </summary>
        static ClientDesignerAspectDesigner()
        {
            // The outer length and every row index are keyed values. Any slot of the outer array
            // that none of the four assignments reaches stays null.
            double[][] primary = new double[PaneScopeAspectDesigner.HideSolution(2702568)][];
            primary[PaneScopeAspectDesigner.HideSolution(2702572)] = LoadTable(2702576, 2702580);
            primary[PaneScopeAspectDesigner.HideSolution(2702661)] = LoadTable(2702665, 2702669);
            primary[PaneScopeAspectDesigner.HideSolution(2702742)] = LoadTable(2702746, 2702750);
            primary[PaneScopeAspectDesigner.HideSolution(2702823)] = LoadTable(2702827, 2702831);
            primaryGains = primary;

            double[][] secondary = new double[PaneScopeAspectDesigner.HideSolution(2702904)][];
            secondary[PaneScopeAspectDesigner.HideSolution(2702908)] = LoadTable(2702912, 2702916);
            secondary[PaneScopeAspectDesigner.HideSolution(2702997)] = LoadTable(2703001, 2703005);
            secondary[PaneScopeAspectDesigner.HideSolution(2703078)] = LoadTable(2703082, 2703086);
            secondary[PaneScopeAspectDesigner.HideSolution(2703159)] = LoadTable(2703163, 2703167);
            secondaryGains = secondary;
        }

        /// <summary>
        /// Allocates a row whose length is the keyed value for sizeKey, then hands the array to
        /// PaneScopeAspectDesigner.SplitBookmark with dataKey so that it fills the array in place.
        /// The allocation has to come first because SplitBookmark receives the array it fills.
        /// </summary>
        private static double[] LoadTable(int sizeKey, int dataKey)
        {
            double[] table = new double[PaneScopeAspectDesigner.HideSolution(sizeKey)];
            PaneScopeAspectDesigner.SplitBookmark(table, dataKey);
            return table;
        }

        /// <summary>
        /// Maps a code to one of three keyed results: zero gets its own result, the two listed
        /// codes share a second result, and every other code gets the third. The comparisons cast
        /// the uint to int, so codes above int.MaxValue are compared as negative numbers.
        /// </summary>
        public static uint userDataDisposed(uint firstContainer)
        {
            if (firstContainer == 0)
                return (uint)PaneScopeAspectDesigner.HideSolution(2700904);

            if ((int)firstContainer == PaneScopeAspectDesigner.HideSolution(2700908)
                || (int)firstContainer == PaneScopeAspectDesigner.HideSolution(2700912))
                return (uint)PaneScopeAspectDesigner.HideSolution(2700916);

            return (uint)PaneScopeAspectDesigner.HideSolution(2700920);
        }

        /// <summary>
        /// Looks up a gain with activeAddress as the row and firstContainer as the column. First
        /// the column is replaced by a fixed column once it reaches a threshold: one threshold
        /// applies to row zero and another to rows above a keyed row, while rows in between are
        /// read unchanged. With row 0 and any column at or above the first threshold, the lookup
        /// always reads the same replacement column, however large the requested column was.
        /// </summary>
        public static double currentNode(uint firstContainer, uint activeAddress)
        {
            if (activeAddress == 0
                && firstContainer >= (uint)PaneScopeAspectDesigner.HideSolution(2700924))
                firstContainer = (uint)PaneScopeAspectDesigner.HideSolution(2700928);
            else if (activeAddress > (uint)PaneScopeAspectDesigner.HideSolution(2700932)
                     && firstContainer >= (uint)PaneScopeAspectDesigner.HideSolution(2700936))
                firstContainer = (uint)PaneScopeAspectDesigner.HideSolution(2700940);
            // Callers must keep the row inside the table and, for rows the clamp does not cover,
            // keep the column inside that row. Otherwise array indexing throws
            // IndexOutOfRangeException.
            return primaryGains[(int)activeAddress][(int)firstContainer];
        }

        /// <summary>
        /// Runs IncreaseDatabase on the given object. Its only difference from Publish is the keyed
        /// value that decides which delegate IncreaseDatabase binds.
        /// </summary>
        public static void firstContainer(DeploymentTypeAspectDesigner firstContainer)
        {
            IncreaseDatabase(firstContainer,
                (PaneScopeAspectDesigner.HideSolution(2700900) != 0));
        }

        public static void Publish(DeploymentTypeAspectDesigner firstContainer)
        {
            IncreaseDatabase(firstContainer,
                (PaneScopeAspectDesigner.HideSolution(2700944) != 0));
        }

        /// <summary>
        /// Dispatches on the ox flag of the first argument. When ox is set the work goes to
        /// ReplaceConnection; otherwise it goes to GenerateForm, the float-buffer path in this
        /// class. Both receive the same deployment object and level count.
        /// </summary>
        public static bool ReduceAspect(SymbolHelperAspectDesigner firstContainer,
            DeploymentTypeAspectDesigner activeAddress, uint userDataDisposed)
        {
            if (firstContainer.ox)
                return ReplaceConnection(activeAddress, userDataDisposed);
            return GenerateForm(activeAddress, userDataDisposed);
        }

        /// <summary>
        /// Ignores its argument and always returns the same keyed value.
        /// </summary>
        public static uint SplitBookmark(uint firstContainer)
        {
            return (uint)PaneScopeAspectDesigner.HideSolution(2700948);
        }

        /// <summary>
        /// Same dispatch pattern as ReduceAspect. With ox set, UncheckEmulator may split the phases
        /// across the AssistantServiceAspectDesigner held in os. Otherwise ClearDomain runs the
        /// integer path entirely on the calling thread.
        /// </summary>
        public static bool activeAddress(SymbolHelperAspectDesigner firstContainer,
            DeploymentTypeAspectDesigner activeAddress, uint userDataDisposed)
        {
            if (firstContainer.ox)
                return UncheckEmulator(firstContainer.os, activeAddress,
                    userDataDisposed);
            return ClearDomain(activeAddress, userDataDisposed);
        }

        /// <summary>
        /// Counterpart of currentNode for secondaryGains. It has its own thresholds and replacement
        /// columns but the same row/column convention and the same indexing preconditions.
        /// </summary>
        public static double Join(uint firstContainer, uint activeAddress)
        {
            if (((activeAddress == 0)
                        && (firstContainer
                            >= (uint)PaneScopeAspectDesigner.HideSolution(2700952))))
                firstContainer = (uint)PaneScopeAspectDesigner.HideSolution(2700956);
            else
                if ((((activeAddress
                       > (uint)PaneScopeAspectDesigner.HideSolution(2700960))
                      && (firstContainer
                          >= (uint)PaneScopeAspectDesigner.HideSolution(2700964)))))
                firstContainer = (uint)PaneScopeAspectDesigner.HideSolution(2700968);
            return secondaryGains[(int)activeAddress][(int)firstContainer];
        }

        /// <summary>
        /// Fills one EmulatorFactoryAspectDesigner entry per index of firstContainer.timer, up to a
        /// count derived from firstContainer.activeAddress. Each index is split into a level
        /// (timer) and a band (managerInstance). The band picks a shift, a gain from secondaryGains
        /// scales that shift, and CleanEditor stores the result as a masked, shifted value plus an
        /// offset measured from activeAddress.
        /// </summary>
        public static void ToggleResource(FormTableAspectDesigner firstContainer, uint activeAddress)
        {
            // The entry count is linear in firstContainer.activeAddress: a keyed multiple of it
            // minus a keyed amount. It is computed in uint, so a small activeAddress wraps the
            // count to a large value instead of going negative.
            uint currentNode = (uint)PaneScopeAspectDesigner.HideSolution(2700972) * firstContainer.activeAddress - (uint)PaneScopeAspectDesigner.HideSolution(2700976);
            for (uint addressMap = (uint)PaneScopeAspectDesigner.HideSolution(2700980); addressMap < currentNode; addressMap += (uint)PaneScopeAspectDesigner.HideSolution(2701068))
            {
                // Index zero gets fixed level and band values. Any other index has a keyed amount
                // subtracted, then the quotient by one keyed divisor gives the level and the
                // remainder by another keyed divisor gives the band. The subtraction is done in
                // int and cast to uint before dividing, so the division and the remainder are
                // unsigned.
                uint timer = (uint)(addressMap == 0 ? PaneScopeAspectDesigner.HideSolution(2700996) : (int)(((uint)((int)addressMap - PaneScopeAspectDesigner.HideSolution(2700984)) / (uint)PaneScopeAspectDesigner.HideSolution(2700988)) + PaneScopeAspectDesigner.HideSolution(2700992)));
                uint managerInstance = (uint)(addressMap == 0 ? PaneScopeAspectDesigner.HideSolution(2701012) : (int)(((uint)((int)addressMap - PaneScopeAspectDesigner.HideSolution(2701000)) % (uint)PaneScopeAspectDesigner.HideSolution(2701004)) + PaneScopeAspectDesigner.HideSolution(2701008)));
                // The column into secondaryGains counts back from firstContainer.activeAddress by
                // the level, so larger level values read lower columns of the band's row.
                uint previousContainer = firstContainer.activeAddress - (uint)PaneScopeAspectDesigner.HideSolution(2701016) - timer;
                // Selects the shift. When firstContainer.queryHeader is zero, every entry gets the
                // same value. Otherwise band zero, the two listed bands and all remaining bands
                // each get their own keyed value.
                int generatorCache = firstContainer.queryHeader == 0 ? PaneScopeAspectDesigner.HideSolution(2701040) : managerInstance == 0 ? PaneScopeAspectDesigner.HideSolution(2701036) : (((int)managerInstance == PaneScopeAspectDesigner.HideSolution(2701020) || (int)managerInstance == PaneScopeAspectDesigner.HideSolution(2701024))) ? PaneScopeAspectDesigner.HideSolution(2701032) : PaneScopeAspectDesigner.HideSolution(2701028);
                double userDataID;
                // With addressMap zero the gain table is not read at all; a fixed double from
                // PaneScopeAspectDesigner.ReduceAspect is used for every entry instead.
                if (firstContainer.addressMap == 0)
                    userDataID = PaneScopeAspectDesigner.ReduceAspect(2701044);
                else
                {
                    // The band is the row and the level-derived index is the column. The lookup is
                    // direct, without the clamping Join applies.
                    double handler = secondaryGains[(int)managerInstance][(int)previousContainer];
                    // An int is shifted left by the masked shift value and then divided by the
                    // gain. The division is done in double because handler is a double, so a gain
                    // of zero yields infinity rather than throwing.
                    userDataID = (PaneScopeAspectDesigner.HideSolution(2701052) << (generatorCache & PaneScopeAspectDesigner.HideSolution(2701056))) / handler;
                }

                // The scaled value is floored before the int cast, so negative fractions round
                // down rather than toward zero. The entry is passed by ref, so CleanEditor writes
                // straight into the array element instead of into a copy of the struct.
                CleanEditor((int)Math.Floor(userDataID * PaneScopeAspectDesigner.ReduceAspect(2701060)), (int)((uint)activeAddress + generatorCache), ref firstContainer.timer[addressMap]);
            }
        }

        /// <summary>
        /// Writes one line from the scratch buffer back into a row of the destination. The first
        /// loop stores addressSet values read from the source starting at queryHeader. The second
        /// loop stores currentNode more values, beginning exactly at destination index addressSet
        /// and reading from a position derived from queryHeader. Every destination index is offset
        /// by userDataDisposed; IncreaseDatabase passes the row offset pictureY * sigmoidea here.
        /// </summary>
        private static void DetachControl(int[] firstContainer,
            int[] activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader)
        {
            int addressMap = PaneScopeAspectDesigner.HideSolution(2701340);
            int timer = queryHeader;
            for (int managerInstance = PaneScopeAspectDesigner.HideSolution(2701344);
                 managerInstance < addressSet;
                 managerInstance += PaneScopeAspectDesigner.HideSolution(2701356))
            {
                activeAddress[userDataDisposed + addressMap] =
                    firstContainer[timer];
                addressMap += PaneScopeAspectDesigner.HideSolution(2701348);
                timer += PaneScopeAspectDesigner.HideSolution(2701352);
            }

            // Resetting the destination index to addressSet places the second sequence at that
            // index, whatever step the first loop used.
            addressMap = addressSet;
            // The second read position is a keyed value minus queryHeader, so it moves in the
            // opposite direction to the first start when queryHeader changes.
            timer = PaneScopeAspectDesigner.HideSolution(2701360) - queryHeader;
            for (int managerInstance = PaneScopeAspectDesigner.HideSolution(2701364);
                 managerInstance < currentNode;
                 managerInstance += PaneScopeAspectDesigner.HideSolution(2701376))
            {
                activeAddress[userDataDisposed + addressMap] =
                    firstContainer[timer];
                addressMap += PaneScopeAspectDesigner.HideSolution(2701368);
                timer += PaneScopeAspectDesigner.HideSolution(2701372);
            }
        }

        /// <summary>
        /// Column counterpart of DetachControl: the destination index advances by queryHeader, the
        /// row stride, instead of by one. The first run writes addressSet values down the column
        /// from its top, reading from addressMap onward. The second run restarts at row addressSet
        /// (offset addressSet * queryHeader) and writes currentNode more, reading from a keyed
        /// value minus addressMap. Both loops count down until they reach exactly zero.
        /// </summary>
        private static void FormatPackage(int[] firstContainer, int[] activeAddress,
            int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap)
        {
            int timer = addressSet, managerInstance = PaneScopeAspectDesigner.HideSolution(2701380), previousContainer = addressMap;
            while (timer != 0)
            {
                timer -= PaneScopeAspectDesigner.HideSolution(2701388);
                activeAddress[userDataDisposed + managerInstance] = firstContainer[previousContainer];
                managerInstance += queryHeader;
                previousContainer += PaneScopeAspectDesigner.HideSolution(2701384);
            }

            managerInstance = addressSet * queryHeader;
            previousContainer = PaneScopeAspectDesigner.HideSolution(2701392) - addressMap;
            timer = currentNode;
            while (timer != 0)
            {
                timer -= PaneScopeAspectDesigner.HideSolution(2701400);
                activeAddress[userDataDisposed + managerInstance] = firstContainer[
                    previousContainer];
                managerInstance += queryHeader;
                previousContainer += PaneScopeAspectDesigner.HideSolution(2701396);
            }
        }

        /// <summary>
        /// Splits an int into a shifted, masked value and an offset.
        /// SymbolDesignerAspectDesigner.DeployProject is evaluated on the input twice. One result
        /// minus a keyed value becomes the amount subtracted from activeAddress, and a keyed value
        /// minus the other result becomes the signed shift amount.
        /// </summary>
        private static void CleanEditor(int firstContainer, int activeAddress, ref EmulatorFactoryAspectDesigner userDataDisposed)
        {
            int currentNode = SymbolDesignerAspectDesigner.DeployProject(firstContainer)
                                - PaneScopeAspectDesigner.HideSolution(2701404);
            int addressSet = PaneScopeAspectDesigner.HideSolution(2701408) - SymbolDesignerAspectDesigner.DeployProject(
                                 firstContainer
                             );
            // The sign test picks the shift direction because a C# int shift only uses the low
            // bits of its count, so shifting by a negative count would shift by an unrelated
            // amount. A negative amount is therefore negated and applied as a right shift;
            // otherwise it is a left shift. Both counts and the final result are masked.
            userDataDisposed.activeAddress
                = ((addressSet < PaneScopeAspectDesigner.HideSolution(2701412))
                    ? firstContainer >> (-addressSet
                                         & PaneScopeAspectDesigner.HideSolution(2701420))
                    : firstContainer << (addressSet
                                         & PaneScopeAspectDesigner.HideSolution(2701416)))
                    & PaneScopeAspectDesigner.HideSolution(2701424);
            // The offset stored in the entry is the base passed in (level base plus shift, from
            // ToggleResource) minus the adjusted DeployProject result.
            userDataDisposed.firstContainer = activeAddress - currentNode;
        }

        /// <summary>
        /// Pool-aware integer path. It walks the per-level entries in activeAddress.timer and keeps
        /// two DirectoryScopeAspectDesigner helpers, generatorCache for rows and userDataID for
        /// columns. For each level it runs a row phase and then a column phase over the sample
        /// buffer activeAddress.previousContainer. Each phase runs inline when the pool reports few
        /// workers or the region is small; otherwise it is cut into contiguous ranges handed to the
        /// pool, followed by a call to the pool's currentNode before the next phase.
        /// </summary>
        private static bool UncheckEmulator(AssistantServiceAspectDesigner firstContainer,
            DeploymentTypeAspectDesigner activeAddress, uint userDataDisposed)
        {
            // A level count equal to this keyed value returns a fixed result immediately, before
            // any allocation.
            if ((((int)userDataDisposed == PaneScopeAspectDesigner.HideSolution(2701428))))
                return PaneScopeAspectDesigner.HideSolution(2701432) != 0;
            uint currentNode = (uint)PaneScopeAspectDesigner.HideSolution(2701436);
            // Starting entry: its width and height become the first "previous size" recorded in
            // the helpers.
            LineOptionsAspectDesigner addressSet = activeAddress.timer[(int)currentNode];
            uint queryHeader = (uint)(addressSet.userDataDisposed - addressSet.firstContainer);
            uint addressMap = (uint)(addressSet.currentNode - addressSet.activeAddress);
            // Row stride of the sample buffer, taken from two entries indexed relative to
            // activeAddress.addressMap. Every row offset below is a row number times this value.
            uint timer =
                (uint)(
                    activeAddress.timer[(int)activeAddress.addressMap
                                         - PaneScopeAspectDesigner.HideSolution(2701440)].userDataDisposed
                    - activeAddress.timer[(int)activeAddress.addressMap
                                           - PaneScopeAspectDesigner.HideSolution(2701444)].firstContainer);
            // Worker count reported by the pool. It decides between inline and split execution in
            // both phases.
            int managerInstance = firstContainer.addressSet();
            // The scratch length is the largest width or height over the levels, scaled by a keyed
            // factor. An extent above the limit returns a fixed result before any level is
            // processed.
            uint previousContainer = DeployProject(activeAddress.timer, userDataDisposed);
            if (((previousContainer
                  > (uint)PaneScopeAspectDesigner.HideSolution(2701448))))
                return PaneScopeAspectDesigner.HideSolution(2701452) != 0;
            previousContainer *= (uint)PaneScopeAspectDesigner.HideSolution(2701456);
            // Both helpers share one scratch array. This works because the inline phases run one
            // after another on this thread, while each split work item is given a fresh array of
            // its own.
            DirectoryScopeAspectDesigner generatorCache = new DirectoryScopeAspectDesigner {jb = new int[previousContainer]};
            DirectoryScopeAspectDesigner userDataID = new DirectoryScopeAspectDesigner {jb = generatorCache.jb};
            // The level count is reduced before each test, so the body runs one time fewer than
            // the number of decrements needed to reach zero.
            while ((userDataDisposed -= (uint)PaneScopeAspectDesigner.HideSolution(2701552)) != 0)
            {
                currentNode += (uint)PaneScopeAspectDesigner.HideSolution(2701460);
                addressSet = activeAddress.timer[(int)currentNode];
                // jd keeps the previous level's width and height, saved before queryHeader and
                // addressMap are overwritten; jc then becomes the growth from the old size to the
                // new one.
                generatorCache.jd = (int)queryHeader;
                userDataID.jd = (int)addressMap;
                queryHeader = (uint)(addressSet.userDataDisposed - addressSet.firstContainer);
                addressMap = (uint)(addressSet.currentNode - addressSet.activeAddress);
                generatorCache.jc = (int)queryHeader - generatorCache.jd;
                // je is the new region's horizontal origin modulo a keyed value. The row routine
                // reads it from the helper.
                generatorCache.je = addressSet.firstContainer % PaneScopeAspectDesigner.HideSolution(2701464);
                int[] handler = activeAddress.previousContainer;
                // Runs inline when the pool has no more than a threshold number of workers, or
                // when the region has few rows. Each inline call handles one row at offset row *
                // stride.
                if ((managerInstance <= PaneScopeAspectDesigner.HideSolution(2701468)
                     || addressMap <= (uint)PaneScopeAspectDesigner.HideSolution(2701472)))
                {
                    for (uint lockAvailable = (uint)PaneScopeAspectDesigner.HideSolution(2701476); lockAvailable < addressMap;
                         lockAvailable += (uint)PaneScopeAspectDesigner.HideSolution(2701480))
                        generatorCache.userDataDisposed(
                            handler, (int)(lockAvailable * timer));
                }
                else
                {
                    // The number of work items is the worker count, capped at the row count.
                    // managerLength is the equal share of rows per item, by integer division.
                    uint lastColor = (uint)managerInstance;
                    if (addressMap < lastColor)
                        lastColor = addressMap;
                    uint managerLength = addressMap / lastColor;
                    for (uint valuesPosition = (uint)PaneScopeAspectDesigner.HideSolution(2701484);
                         valuesPosition < lastColor;
                         valuesPosition += (uint)PaneScopeAspectDesigner.HideSolution(2701496))
                    {
                        // Each item gets a copy of the row helper and, below, its own scratch
                        // array, so items that run at the same time never write into each other's
                        // buffer or into the shared one.
                        IconCollectionAspectDesigner nameSet = new IconCollectionAspectDesigner
                        {
                            firstContainer =
                                new DirectoryScopeAspectDesigner(generatorCache),
                            activeAddress = queryHeader,
                            userDataDisposed = timer,
                            currentNode = handler,
                            addressSet = valuesPosition * managerLength,
                            queryHeader = (valuesPosition + (uint)PaneScopeAspectDesigner.HideSolution(2701488)) * managerLength
                        };
                        // The last item's end is moved to the full row count, so the rows lost to
                        // the integer division are still covered. With 10 rows and 4 items,
                        // managerLength is 2; the equal shares account for 4 × 2 = 8 rows, and the
                        // final item's end becomes 10 to pick up the other 2.
                        if ((int)valuesPosition == (int)lastColor - PaneScopeAspectDesigner.HideSolution(2701492))
                            nameSet.queryHeader = addressMap;
                        nameSet.firstContainer.jb = new int[previousContainer];
                        // Hands the item to the pool together with InsertBookmark, which receives
                        // it back as its object argument.
                        firstContainer.userDataDisposed(
                            new AssistantServiceAspectDesigner.ConfigConverterAspectDesigner(InsertBookmark), nameSet);
                    }

                    // Called once, after every row item has been handed over and before the column
                    // phase begins.
                    firstContainer.currentNode(PaneScopeAspectDesigner.HideSolution(2701500));
                }

                // The column helper gets the height growth and the vertical origin modulo a keyed
                // value, mirroring what the row helper got for width.
                userDataID.jc = (int)addressMap - userDataID.jd;
                userDataID.je = addressSet.activeAddress % PaneScopeAspectDesigner.HideSolution(2701504);
                if ((managerInstance <= PaneScopeAspectDesigner.HideSolution(2701508)
                     || queryHeader <= (uint)PaneScopeAspectDesigner.HideSolution(2701512)))
                {
                    // Columns are processed in blocks. The loop continues while a whole block
                    // still fits below queryHeader, and the call after it covers the leftover
                    // columns with a count of queryHeader minus the current position.
                    uint repeater = (uint)PaneScopeAspectDesigner.HideSolution(2701516);
                    for (; (uint)((int)repeater + PaneScopeAspectDesigner.HideSolution(2701528)) <= queryHeader; repeater += (uint)PaneScopeAspectDesigner.HideSolution(2701524))
                        userDataID.currentNode(handler, (int)repeater, (int)timer,
                            PaneScopeAspectDesigner.HideSolution(2701520));
                    if (repeater < queryHeader) userDataID.currentNode(handler, (int)repeater, (int)timer,
                            (int)(queryHeader - repeater));
                }
                else
                {
                    // Same split scheme as the row phase, applied to columns: the item count is
                    // capped at the column count, each item gets the equal share preferences, and
                    // the last item's end is moved to queryHeader. BuildFile processes each item's
                    // columns in blocks.
                    uint surfaceObject = (uint)managerInstance;
                    if (queryHeader < surfaceObject)
                        surfaceObject = queryHeader;
                    uint preferences = queryHeader / surfaceObject;
                    for (uint deviceToken = (uint)PaneScopeAspectDesigner.HideSolution(2701532);
                         deviceToken < surfaceObject;
                         deviceToken += (uint)PaneScopeAspectDesigner.HideSolution(2701544))
                    {
                        ControlFactoryAspectDesigner tokenModel = new ControlFactoryAspectDesigner
                        {
                            firstContainer =
                                new DirectoryScopeAspectDesigner(userDataID),
                            activeAddress = addressMap,
                            userDataDisposed = timer,
                            currentNode = handler,
                            addressSet = deviceToken * preferences,
                            queryHeader = (deviceToken + (uint)PaneScopeAspectDesigner.HideSolution(2701536)) * preferences
                        };
                        if ((int)deviceToken == (int)surfaceObject - PaneScopeAspectDesigner.HideSolution(2701540))
                            tokenModel.queryHeader = queryHeader;
                        tokenModel.firstContainer.jb = new int[previousContainer];
                        bool controlFactory = firstContainer.userDataDisposed(
                            new AssistantServiceAspectDesigner.ConfigConverterAspectDesigner(BuildFile), tokenModel);
                    }

                    firstContainer.currentNode(PaneScopeAspectDesigner.HideSolution(2701548));
                }
            }

            // Drops the row helper's reference to the shared scratch array. userDataID still
            // refers to the array until the method returns.
            generatorCache.jb = null;
            return PaneScopeAspectDesigner.HideSolution(2701556) != 0;
        }

        /// <summary>
        /// Sequential multi-level pass over the sample buffer firstContainer.previousContainer. It
        /// starts at the entry at firstContainer.queryHeader minus a keyed value and moves to a
        /// lower entry on each level, pairing each entry with the next one. For each level it runs
        /// the chosen one-dimensional routine down every column and writes the results back with
        /// FormatPackage, then along every row and writes back with DetachControl. The bool selects
        /// which of two DirectoryScopeAspectDesigner routines the delegate binds.
        /// </summary>
        private static void IncreaseDatabase(DeploymentTypeAspectDesigner firstContainer,
            bool activeAddress)
        {
            StubStackAspectDesigner flowerwaters;
            if (activeAddress)
                flowerwaters = new StubStackAspectDesigner(DirectoryScopeAspectDesigner.activeAddress);
            else
                flowerwaters = new StubStackAspectDesigner(DirectoryScopeAspectDesigner.firstContainer);
            // Row stride of the buffer: userDataDisposed minus oz. Every element address below is
            // column + row * sigmoidea.
            int sigmoidea = firstContainer.userDataDisposed - firstContainer.oz;
            int viaticals = (int)firstContainer.queryHeader - PaneScopeAspectDesigner.HideSolution(2701560);
            int[] baseMatrix = firstContainer.previousContainer;
            LineOptionsAspectDesigner coefices = firstContainer.timer[(int)viaticals];
            // The next entry's index is kept unsigned. If the subtraction goes below zero it wraps
            // to a huge value, the test against Length fails, and handpress becomes null instead
            // of the indexing throwing.
            uint handpressIndex = (uint)(viaticals - PaneScopeAspectDesigner.HideSolution(2701564));
            LineOptionsAspectDesigner handpress =
                ((handpressIndex < firstContainer.timer.Length)
                    ? firstContainer.timer[(int)handpressIndex]
                    : null);
            // The scratch line is as long as the largest width or height over the levels. A value
            // above the limit skips the whole pass without touching the buffer.
            uint inviter = DeployProject(firstContainer.timer, firstContainer.queryHeader);
            if (((inviter > (uint)PaneScopeAspectDesigner.HideSolution(2701568))))
                return;
            int[] working = new int[inviter];
            int repeater = viaticals;
            // One iteration per level, counting viaticals down to zero.
            while (repeater != 0)
            {
                repeater -= PaneScopeAspectDesigner.HideSolution(2701616);
                // The current entry's sizes give the full line lengths, and the paired entry's
                // sizes give the length of the first sequence; the difference is the length of the
                // second. For a 9-column current region over a 5-column paired one, a row pass
                // treats 5 values as the first sequence and 9 - 5 = 4 as the second.
                int radioScopeX = coefices.userDataDisposed - coefices.firstContainer;
                int radioScopeY = coefices.currentNode - coefices.activeAddress;
                int radio = handpress.userDataDisposed - handpress.firstContainer;
                int wobblerX = handpress.currentNode - handpress.activeAddress;
                // Masked origins of the current entry. pictureX, from the vertical origin, goes to
                // the column pass, and pictures, from the horizontal origin, goes to the row pass.
                int pictures = coefices.firstContainer & PaneScopeAspectDesigner.HideSolution(2701572);
                int pictureX = coefices.activeAddress & PaneScopeAspectDesigner.HideSolution(2701576);
                int wobblerY = wobblerX;
                int radioX = radioScopeY - wobblerX;
                // Column pass. Each column is first gathered into the contiguous scratch line,
                // because the delegate takes a plain array with no offset or stride, and is then
                // scattered back with FormatPackage using the stride.
                for (int radioY = PaneScopeAspectDesigner.HideSolution(2701580); radioY < radioScopeX;
                     radioY += PaneScopeAspectDesigner.HideSolution(2701592))
                {
                    for (int pictureY = PaneScopeAspectDesigner.HideSolution(2701584); pictureY < radioScopeY;
                         pictureY += PaneScopeAspectDesigner.HideSolution(2701588))
                        working[pictureY] = baseMatrix[radioY + pictureY * sigmoidea];
                    // Arguments are (line, second length, first length, origin bit), the same
                    // lengths FormatPackage receives next.
                    flowerwaters(working, radioX, wobblerY, pictureX);
                    FormatPackage(working, baseMatrix, radioY, radioX,
                        wobblerY, sigmoidea, pictureX);
                }

                // The row pass takes its lengths from the widths, replacing the height-based
                // values the column pass used.
                wobblerY = radio;
                radioX = radioScopeX - radio;
                for (int pictureY = PaneScopeAspectDesigner.HideSolution(2701596); pictureY < radioScopeY;
                     pictureY += PaneScopeAspectDesigner.HideSolution(2701608))
                {
                    // Row elements are contiguous in the buffer, but they are still copied out so
                    // the routine can work on the scratch line and DetachControl can rearrange
                    // them while writing back.
                    for (int column = PaneScopeAspectDesigner.HideSolution(2701600); column < radioScopeX;
                         column += PaneScopeAspectDesigner.HideSolution(2701604))
                        working[column] = baseMatrix[
                            pictureY * sigmoidea + column];
                    flowerwaters(working, radioX, wobblerY, pictures);
                    DetachControl(working, baseMatrix, pictureY * sigmoidea,
                        radioX, wobblerY, pictures);
                }

                // Moves down one level: the paired entry becomes current, and the next one is
                // fetched, or set to null once its index falls outside the array.
                coefices = handpress;
                handpressIndex -= (uint)PaneScopeAspectDesigner.HideSolution(2701612);
                handpress = ((handpressIndex < firstContainer.timer.Length)
                    ? firstContainer.timer[(int)handpressIndex]
                    : null);
            }
        }

        /// <summary>
        /// Returns the largest width or height among the entries it visits. The index starts at a
        /// keyed value and advances before each read, so the entry at the start index is never read
        /// itself. For visited entries of 8×6 and 12×10 the result is 12.
        /// </summary>
        private static uint DeployProject(LineOptionsAspectDesigner[] firstContainer,
            uint activeAddress)
        {
            uint lastColor = (uint)PaneScopeAspectDesigner.HideSolution(2701620);
            uint managerLength = (uint)PaneScopeAspectDesigner.HideSolution(2701624);
            // The count is reduced before each test, so the number of entries read is one fewer
            // than the number of decrements needed to reach zero.
            while ((activeAddress -= (uint)PaneScopeAspectDesigner.HideSolution(2701632)) != 0)
            {
                managerLength += (uint)PaneScopeAspectDesigner.HideSolution(2701628);
                LineOptionsAspectDesigner valuesPosition = firstContainer[managerLength];
                uint nameSet = (uint)(valuesPosition.userDataDisposed
                                      - valuesPosition.firstContainer);
                // Widths and heights feed the same running maximum because the result sizes one
                // line buffer that serves both row and column passes.
                if (lastColor < nameSet)
                    lastColor = nameSet;
                nameSet = (uint)(valuesPosition.currentNode
                                 - valuesPosition.activeAddress);
                if (lastColor < nameSet)
                    lastColor = nameSet;
            }

            return lastColor;
        }

        /// <summary>
        /// Pool callback for one row range. It runs the row routine on each row from addressSet up
        /// to queryHeader at offset row * stride, then drops the item's private scratch array.
        /// </summary>
        private static void InsertBookmark(object firstContainer, StubAttributeAspectDesigner activeAddress)
        {
            IconCollectionAspectDesigner userDataDisposed = (IconCollectionAspectDesigner)firstContainer;
            for (uint currentNode = userDataDisposed.addressSet;
                 currentNode < userDataDisposed.queryHeader;
                 currentNode += (uint)PaneScopeAspectDesigner.HideSolution(2701636))
                userDataDisposed.firstContainer.userDataDisposed(
                    userDataDisposed.currentNode,
                    (int)(currentNode * userDataDisposed.userDataDisposed));
            userDataDisposed.firstContainer.jb = null;
        }

        /// <summary>
        /// Pool callback for one column range. It processes the range in blocks the same way as the
        /// inline column phase, whole blocks while they fit and then one short block for the rest,
        /// and then clears its own scratch array.
        /// </summary>
        private static void BuildFile(object firstContainer, StubAttributeAspectDesigner activeAddress)
        {
            ControlFactoryAspectDesigner userDataDisposed = (ControlFactoryAspectDesigner)firstContainer;
            uint currentNode = userDataDisposed.addressSet;
            for (;
                (uint)((int)currentNode + PaneScopeAspectDesigner.HideSolution(2701648)) <= userDataDisposed.queryHeader;
                currentNode += (uint)PaneScopeAspectDesigner.HideSolution(2701644))
                userDataDisposed.firstContainer.currentNode(
                    userDataDisposed.currentNode, (int)currentNode,
                    (int)userDataDisposed.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2701640));
            // The tail call covers whatever is left short of queryHeader, with a count of
            // queryHeader minus the current position.
            if (currentNode < userDataDisposed.queryHeader)
                userDataDisposed.firstContainer.currentNode(
                    userDataDisposed.currentNode, (int)currentNode,
                    (int)userDataDisposed.userDataDisposed,
                    (int)(userDataDisposed.queryHeader - currentNode));
            userDataDisposed.firstContainer.jb = null;
        }

        /// <summary>
        /// Float path. RemoveEmulator first gathers every block's data into one
        /// VectorInvokerAspectDesigner; with a single level the target region is simply copied out.
        /// Otherwise, for each level, bounds come from PrintNetwork and CopyConfig, the row phase
        /// runs in strips and the column phase in chunks, and each step reads from and writes back
        /// to that container through two DeviceTokenAspectDesigner helpers sharing the float buffer
        /// qv. Any failed write returns a fixed result at once.
        /// </summary>
        private static bool GenerateForm(DeploymentTypeAspectDesigner firstContainer, uint activeAddress)
        {
            int userDataDisposed = PaneScopeAspectDesigner.HideSolution(2701652);
            // The entry at a keyed index supplies the starting width and height. principalString,
            // the entry at activeAddress minus a keyed value, is the region copied out at the end.
            LineOptionsAspectDesigner currentNode = firstContainer.timer[userDataDisposed];
            LineOptionsAspectDesigner principalString =
                firstContainer.timer[(int)activeAddress
                                      - PaneScopeAspectDesigner.HideSolution(2701656)];
            uint factor = (uint)(currentNode.userDataDisposed - currentNode.firstContainer);
            uint sigmoideas = (uint)(currentNode.currentNode - currentNode.activeAddress);
            // Four region bounds stored on the deployment object. They are passed unchanged to
            // every PrintNetwork call.
            uint surfaceObject = firstContainer.lastColor;
            uint preferences = firstContainer.managerLength;
            uint deviceToken = firstContainer.valuesPosition;
            uint tokenModel = firstContainer.nameSet;
            // An empty target region in either direction ends the method before any gathering work
            // is done.
            if (principalString.firstContainer == principalString.userDataDisposed
                || principalString.activeAddress
                == principalString.currentNode)
                return PaneScopeAspectDesigner.HideSolution(2701660) != 0;
            // A null result means the container could not be created or a block write failed;
            // either way the method stops with a fixed result.
            VectorInvokerAspectDesigner controlFactory
                = RemoveEmulator(firstContainer, activeAddress);
            if ((controlFactory == null))
                return PaneScopeAspectDesigner.HideSolution(2701664) != 0;
            // Single-level case: the level loop is skipped and the target region is copied
            // straight out with an identity conversion, with bounds relative to the entry's own
            // origin.
            if ((((int)activeAddress == PaneScopeAspectDesigner.HideSolution(2701668))))
            {
                controlFactory.userDataDisposed<int>(
                    (uint)((int)principalString.managerInstance - principalString.firstContainer),
                    (uint)((int)principalString.previousContainer - principalString.activeAddress),
                    (uint)((int)principalString.generatorCache - principalString.firstContainer),
                    (uint)((int)principalString.userDataID - principalString.activeAddress),
                    firstContainer.lockAvailable,
                    PaneScopeAspectDesigner.HideSolution(2701672),
                    value => value,
                    (uint)PaneScopeAspectDesigner.HideSolution(2701676),
                    principalString.generatorCache - principalString.managerInstance,
                    PaneScopeAspectDesigner.HideSolution(2701680) != 0);
                return PaneScopeAspectDesigner.HideSolution(2701684) != 0;
            }
            // Buffer sizing: the largest extent is checked against a limit, increased by a keyed
            // padding, checked against a second limit, and only then multiplied. A failed check
            // returns a fixed result before anything is allocated.
            uint handlingClient = DeployProject(firstContainer.timer, activeAddress);
            if (((handlingClient > (uint)PaneScopeAspectDesigner.HideSolution(2701688))))
                return PaneScopeAspectDesigner.HideSolution(2701692) != 0;
            handlingClient += (uint)PaneScopeAspectDesigner.HideSolution(2701696);
            if (((handlingClient > (uint)PaneScopeAspectDesigner.HideSolution(2701700))))
                return PaneScopeAspectDesigner.HideSolution(2701704) != 0;
            handlingClient *= (uint)PaneScopeAspectDesigner.HideSolution(2701708);
            DeviceTokenAspectDesigner lockAvailable = new DeviceTokenAspectDesigner
            {
                qv = new float[handlingClient]
            };
            // The row helper lockAvailable and the column helper valuesPosition share qv. The row
            // strips of a level all finish before its column chunks start, so the two never use
            // the buffer at the same time.
            DeviceTokenAspectDesigner valuesPosition = new DeviceTokenAspectDesigner {qv = lockAvailable.qv};
            for (uint initializer = (uint)PaneScopeAspectDesigner.HideSolution(2701712); initializer < activeAddress;
                 initializer += (uint)PaneScopeAspectDesigner.HideSolution(2701972))
            {
                // Advances to the next level's entry. The previous sizes are stored in
                // managerInstance before the new values overwrite factor and sigmoideas, and timer
                // becomes the growth between them.
                userDataDisposed += PaneScopeAspectDesigner.HideSolution(2701716);
                currentNode = firstContainer.timer[userDataDisposed];
                lockAvailable.managerInstance = (int)factor;
                valuesPosition.managerInstance = (int)sigmoideas;
                factor = (uint)(currentNode.userDataDisposed - currentNode.firstContainer);
                sigmoideas = (uint)(currentNode.currentNode - currentNode.activeAddress);
                lockAvailable.timer = (int)factor - lockAvailable.managerInstance;
                lockAvailable.previousContainer = currentNode.firstContainer % PaneScopeAspectDesigner.HideSolution(2701720);
                valuesPosition.timer = (int)sigmoideas - valuesPosition.managerInstance;
                valuesPosition.previousContainer = currentNode.activeAddress % PaneScopeAspectDesigner.HideSolution(2701724);
                uint generatorCache, userDataID, handler, lockAvailableDirect;
                // Each PrintNetwork call turns the stored region bounds into four bounds for one
                // band at the current level. The band code's low bits govern the horizontal pair
                // and its shifted bits the vertical pair.
                PrintNetwork(firstContainer, initializer, (uint)PaneScopeAspectDesigner.HideSolution(2701728), surfaceObject, preferences,
                    deviceToken, tokenModel, out generatorCache, out userDataID, out handler,
                    out lockAvailableDirect);
                uint valuesPositionDirect, nameSetDirect, lockAvailableInterp, valuesPositionInterp;
                PrintNetwork(firstContainer, initializer, (uint)PaneScopeAspectDesigner.HideSolution(2701732), surfaceObject, preferences,
                    deviceToken, tokenModel, out valuesPositionDirect, out nameSetDirect,
                    out lockAvailableInterp, out valuesPositionInterp);
                uint nameSetInterp, nameSetFFT;
                PrintNetwork(firstContainer, initializer, (uint)PaneScopeAspectDesigner.HideSolution(2701736), surfaceObject, preferences,
                    deviceToken, tokenModel, out valuesPositionInterp,
                    out nameSetInterp,
                    out nameSetDirect, out nameSetFFT);
                // Per-band offsets read from the level entry's timer array: nw gives horizontal
                // offsets and activeAddress vertical ones. Each bound is then adjusted by the
                // matching offset through SymbolDesignerAspectDesigner.ReduceAspect.
                uint handlingClientDirect = (uint)currentNode.timer[PaneScopeAspectDesigner.HideSolution(2701740)].nw;
                uint controlFactoryDirect = (uint)currentNode.timer[PaneScopeAspectDesigner.HideSolution(2701744)].activeAddress;
                uint handlingClientInterp = (uint)currentNode.timer[PaneScopeAspectDesigner.HideSolution(2701748)].nw;
                uint controlFactoryInterp = (uint)currentNode.timer[PaneScopeAspectDesigner.HideSolution(2701752)].activeAddress;
                generatorCache = SymbolDesignerAspectDesigner.ReduceAspect(generatorCache, handlingClientDirect);
                userDataID = SymbolDesignerAspectDesigner.ReduceAspect(userDataID, controlFactoryDirect);
                handler = SymbolDesignerAspectDesigner.ReduceAspect(handler, handlingClientDirect);
                lockAvailableDirect = SymbolDesignerAspectDesigner.ReduceAspect(lockAvailableDirect, controlFactoryDirect);
                valuesPositionDirect = SymbolDesignerAspectDesigner.ReduceAspect(valuesPositionDirect,
                    handlingClientInterp);
                lockAvailableInterp = SymbolDesignerAspectDesigner.ReduceAspect(lockAvailableInterp, handlingClientInterp);
                nameSetInterp = SymbolDesignerAspectDesigner.ReduceAspect(nameSetInterp, controlFactoryInterp);
                nameSetFFT = SymbolDesignerAspectDesigner.ReduceAspect(nameSetFFT, controlFactoryInterp);
                // Each CopyConfig call adjusts a lower/upper pair by a keyed value, then combines
                // the upper bound with the previous size or the growth held in the helper.
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2701756), (uint)lockAvailable.managerInstance,
                    ref generatorCache, ref handler);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2701760), (uint)lockAvailable.timer,
                    ref valuesPositionDirect, ref lockAvailableInterp);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2701764), (uint)valuesPosition.managerInstance,
                    ref userDataID, ref lockAvailableDirect);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2701768), (uint)valuesPosition.timer,
                    ref nameSetInterp, ref nameSetFFT);
                uint insertReview, insertBookmark;
                // The origin remainder in previousContainer decides which band's bounds form the
                // start and the end of the row-phase column range. The two branches use the same
                // formulas with the band roles swapped, and the end is also combined with factor,
                // the current width.
                if (lockAvailable.previousContainer == 0)
                {
                    insertReview = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2701772) * generatorCache,
                        (uint)PaneScopeAspectDesigner.HideSolution(2701776) * valuesPositionDirect + (uint)PaneScopeAspectDesigner.HideSolution(2701780));
                    insertBookmark = SymbolDesignerAspectDesigner.BuildDomain(
                        SymbolDesignerAspectDesigner.OrderPackage(
                            (uint)PaneScopeAspectDesigner.HideSolution(2701784) * handler,
                            (uint)PaneScopeAspectDesigner.HideSolution(2701788) * lockAvailableInterp + (uint)PaneScopeAspectDesigner.HideSolution(2701792)),
                        factor);
                }
                else
                {
                    insertReview = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2701796) * valuesPositionDirect,
                        (uint)PaneScopeAspectDesigner.HideSolution(2701800) * generatorCache + (uint)PaneScopeAspectDesigner.HideSolution(2701804));
                    insertBookmark = SymbolDesignerAspectDesigner.BuildDomain(
                        SymbolDesignerAspectDesigner.OrderPackage(
                            (uint)PaneScopeAspectDesigner.HideSolution(2701808) * lockAvailableInterp,
                            (uint)PaneScopeAspectDesigner.HideSolution(2701812) * handler + (uint)PaneScopeAspectDesigner.HideSolution(2701816)),
                        factor);
                }

                uint userDataDisposed1, currentNode1;
                // Same choice for the vertical range, using the column helper's remainder and the
                // current height sigmoideas.
                if (valuesPosition.previousContainer == 0)
                {
                    userDataDisposed1 = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2701820) * userDataID,
                        (uint)PaneScopeAspectDesigner.HideSolution(2701824) * nameSetInterp + (uint)PaneScopeAspectDesigner.HideSolution(2701828));
                    currentNode1 = SymbolDesignerAspectDesigner.BuildDomain(
                        SymbolDesignerAspectDesigner.OrderPackage(
                            (uint)PaneScopeAspectDesigner.HideSolution(2701832) * lockAvailableDirect,
                            (uint)PaneScopeAspectDesigner.HideSolution(2701836) * nameSetFFT + (uint)PaneScopeAspectDesigner.HideSolution(2701840)), sigmoideas);
                }
                else
                {
                    userDataDisposed1 = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2701844) * nameSetInterp,
                        (uint)PaneScopeAspectDesigner.HideSolution(2701848) * userDataID + (uint)PaneScopeAspectDesigner.HideSolution(2701852));
                    currentNode1 = SymbolDesignerAspectDesigner.BuildDomain(
                        SymbolDesignerAspectDesigner.OrderPackage(
                            (uint)PaneScopeAspectDesigner.HideSolution(2701856) * nameSetFFT,
                            (uint)PaneScopeAspectDesigner.HideSolution(2701860) * lockAvailableDirect + (uint)PaneScopeAspectDesigner.HideSolution(2701864)), sigmoideas);
                }

                lockAvailable.generatorCache = generatorCache;
                lockAvailable.userDataID = handler;
                lockAvailable.handler = valuesPositionDirect;
                lockAvailable.lockAvailable = lockAvailableInterp;
                uint repeater;
                // Rows are handled in strips. The loop takes strips while another one still fits
                // below the height, and the block after the loop handles the final partial strip.
                for (repeater = (uint)PaneScopeAspectDesigner.HideSolution(2701868);
                     (uint)((int)repeater + PaneScopeAspectDesigner.HideSolution(2701912)) < sigmoideas;
                     repeater += (uint)PaneScopeAspectDesigner.HideSolution(2701908))
                {
                    // A strip is processed only if it meets one of the two vertical band ranges.
                    // The second range is shifted by the previous height in
                    // valuesPosition.managerInstance, so it refers to positions after the first
                    // band.
                    if (((uint)((int)repeater + PaneScopeAspectDesigner.HideSolution(2701872)) >= userDataID
                             && repeater < lockAvailableDirect)
                            || ((uint)((int)repeater + PaneScopeAspectDesigner.HideSolution(2701876))
                                >= (uint)((int)nameSetInterp + valuesPosition.managerInstance)
                                && repeater
                                < (uint)((int)nameSetFFT + valuesPosition.managerInstance)))
                    {
                        // Loads the strip from controlFactory into qv, runs the helper's row
                        // routine through firstContainer(), and writes the result back. A false
                        // return from the write aborts the whole method with a fixed result.
                        lockAvailable.currentNode(controlFactory, repeater,
                            SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2701880),
                                sigmoideas - repeater));
                        lockAvailable.firstContainer();
                        bool managerInstance
                            = controlFactory.currentNode<float>(insertReview, repeater,
                                insertBookmark, repeater + (uint)PaneScopeAspectDesigner.HideSolution(2701884),
                                lockAvailable.qv, (uint)(PaneScopeAspectDesigner.HideSolution(2701888) * (int)insertReview),
                                new Func<float, int>(BookmarkCollectionAspectDesigner.AddProcess),
                                (uint)PaneScopeAspectDesigner.HideSolution(2701892),
                                (uint)PaneScopeAspectDesigner.HideSolution(2701896),
                                PaneScopeAspectDesigner.HideSolution(2701900) != 0);
                        if ((!managerInstance))
                            return PaneScopeAspectDesigner.HideSolution(2701904) != 0;
                    }
                }

                // Last partial strip: same band test as in the loop, but its height is sigmoideas
                // minus repeater and its end is sigmoideas itself.
                if ((repeater < sigmoideas))
                {
                    if (((uint)((int)repeater + PaneScopeAspectDesigner.HideSolution(2701916)) >= userDataID
                             && repeater < lockAvailableDirect)
                            || ((uint)((int)repeater + PaneScopeAspectDesigner.HideSolution(2701920))
                                >= (uint)((int)nameSetInterp + valuesPosition.managerInstance)
                                && repeater
                                < (uint)((int)nameSetFFT + valuesPosition.managerInstance)))
                    {
                        lockAvailable.currentNode(controlFactory, repeater,
                            sigmoideas - repeater);
                        lockAvailable.firstContainer();
                        bool previousContainer
                            = controlFactory.currentNode<float>(insertReview, repeater,
                                insertBookmark, sigmoideas,
                                lockAvailable.qv, (uint)(PaneScopeAspectDesigner.HideSolution(2701924) * (int)insertReview),
                                new Func<float, int>(BookmarkCollectionAspectDesigner.AddProcess),
                                (uint)PaneScopeAspectDesigner.HideSolution(2701928),
                                (uint)PaneScopeAspectDesigner.HideSolution(2701932),
                                PaneScopeAspectDesigner.HideSolution(2701936) != 0);
                        if ((!previousContainer))
                            return PaneScopeAspectDesigner.HideSolution(2701940) != 0;
                    }
                }

                // The column helper receives the four vertical band bounds. Columns from
                // insertReview up to insertBookmark are then handled in chunks, each loaded,
                // transformed and written back before the next one starts.
                valuesPosition.generatorCache = userDataID;
                valuesPosition.userDataID = lockAvailableDirect;
                valuesPosition.handler = nameSetInterp;
                valuesPosition.lockAvailable = nameSetFFT;
                repeater = insertReview;
                for (; repeater < insertBookmark; repeater += (uint)PaneScopeAspectDesigner.HideSolution(2701968))
                {
                    uint chunkSize = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2701944),
                        insertBookmark - repeater);
                    valuesPosition.addressSet(controlFactory, repeater, chunkSize);
                    valuesPosition.firstContainer();
                    bool generatorCache2
                        = controlFactory.currentNode<float>(repeater,
                            userDataDisposed1, repeater + chunkSize,
                            currentNode1,
                            lockAvailable.qv,
                            (uint)(PaneScopeAspectDesigner.HideSolution(2701948) * (int)userDataDisposed1),
                            new Func<float, int>(BookmarkCollectionAspectDesigner.AddProcess),
                            (uint)PaneScopeAspectDesigner.HideSolution(2701952),
                            (uint)PaneScopeAspectDesigner.HideSolution(2701956),
                            PaneScopeAspectDesigner.HideSolution(2701960) != 0);
                    if ((!generatorCache2))
                        return PaneScopeAspectDesigner.HideSolution(2701964) != 0;
                }
            }

            // After all levels, copies the target region from controlFactory into
            // firstContainer.lockAvailable with an identity conversion. The bounds are relative to
            // the entry's own origin.
            controlFactory.userDataDisposed<int>(
                (uint)((int)principalString.managerInstance - principalString.firstContainer),
                (uint)((int)principalString.previousContainer - principalString.activeAddress),
                (uint)((int)principalString.generatorCache - principalString.firstContainer),
                (uint)((int)principalString.userDataID - principalString.activeAddress),
                firstContainer.lockAvailable,
                PaneScopeAspectDesigner.HideSolution(2701976),
                value => value,
                (uint)PaneScopeAspectDesigner.HideSolution(2701980),
                principalString.generatorCache - principalString.managerInstance,
                PaneScopeAspectDesigner.HideSolution(2701984) != 0);
            return PaneScopeAspectDesigner.HideSolution(2701988) != 0;
        }

        /// <summary>
        /// Loads one row of the integer path into the scratch array from two column ranges of
        /// controlFactory in row currentNode: [queryHeader, addressMap) and [addressSet+timer,
        /// addressSet+managerInstance). The first read's destination offset grows with
        /// activeAddress and queryHeader; the second uses a keyed value minus activeAddress. The
        /// origin remainder therefore decides which positions each range fills.
        /// </summary>
        private static void QuoteReference(int[] firstContainer, int activeAddress,
            VectorInvokerAspectDesigner userDataDisposed, uint currentNode, uint addressSet, uint queryHeader,
            uint addressMap, uint timer, uint managerInstance)
        {
            bool previousContainer = userDataDisposed.userDataDisposed<int>(queryHeader, currentNode,
                addressMap, (uint)((int)currentNode + PaneScopeAspectDesigner.HideSolution(2701992)), firstContainer,
                activeAddress + (uint)(PaneScopeAspectDesigner.HideSolution(2701996) * (int)queryHeader),
                value => value,
                (uint)PaneScopeAspectDesigner.HideSolution(2702000),
                (uint)PaneScopeAspectDesigner.HideSolution(2702004),
                PaneScopeAspectDesigner.HideSolution(2702008) != 0);
            bool managerSet = userDataDisposed.userDataDisposed<int>(addressSet + timer,
                currentNode, addressSet + managerInstance,
                (uint)((int)currentNode + PaneScopeAspectDesigner.HideSolution(2702012)), firstContainer,
                PaneScopeAspectDesigner.HideSolution(2702016) - activeAddress
                + (uint)(PaneScopeAspectDesigner.HideSolution(2702020) * (int)timer),
                value => value,
                (uint)PaneScopeAspectDesigner.HideSolution(2702024),
                (uint)PaneScopeAspectDesigner.HideSolution(2702028),
                PaneScopeAspectDesigner.HideSolution(2702032) != 0);
        }

        /// <summary>
        /// Column counterpart of QuoteReference. It reads the column chunk [currentNode,
        /// currentNode+addressSet) over two row ranges, [addressMap, timer) and
        /// [queryHeader+managerInstance, queryHeader+previousContainer), into the scratch array,
        /// with destination offsets built from activeAddress and each range's start.
        /// </summary>
        private static void EnablePage(int[] firstContainer, int activeAddress,
            VectorInvokerAspectDesigner userDataDisposed, uint currentNode, uint addressSet, uint queryHeader,
            uint addressMap, uint timer, uint managerInstance, uint previousContainer)
        {
            userDataDisposed.userDataDisposed<int>(currentNode, addressMap,
                currentNode + addressSet, timer,
                firstContainer, activeAddress * PaneScopeAspectDesigner.HideSolution(2702036) + (uint)(PaneScopeAspectDesigner.HideSolution(2702040) * (int)addressMap),
                value => value,
                (uint)PaneScopeAspectDesigner.HideSolution(2702044),
                (uint)PaneScopeAspectDesigner.HideSolution(2702048),
                PaneScopeAspectDesigner.HideSolution(2702052) != 0);
            bool generatorCache = userDataDisposed.userDataDisposed<int>(currentNode,
                queryHeader + managerInstance,
                currentNode + addressSet,
                queryHeader + previousContainer, firstContainer,
                (PaneScopeAspectDesigner.HideSolution(2702056) - activeAddress) * PaneScopeAspectDesigner.HideSolution(2702060) + (uint)(PaneScopeAspectDesigner.HideSolution(2702064) * (int)managerInstance),
                value => value,
                (uint)PaneScopeAspectDesigner.HideSolution(2702068),
                (uint)PaneScopeAspectDesigner.HideSolution(2702072),
                PaneScopeAspectDesigner.HideSolution(2702076) != 0);
        }

        /// <summary>
        /// Maps four region bounds into one band's coordinates at a given level. userDataID is the
        /// number of steps between this level and firstContainer.queryHeader. The band code is
        /// split into a horizontal bit, used for the x bounds currentNode and queryHeader, and a
        /// vertical bit, used for the y bounds addressSet and addressMap. When no steps remain,
        /// each bound passes through unchanged.
        /// </summary>
        private static void PrintNetwork(DeploymentTypeAspectDesigner firstContainer,
            uint activeAddress, uint userDataDisposed, uint currentNode, uint addressSet,
            uint queryHeader, uint addressMap, out uint timer, out uint managerInstance,
            out uint previousContainer, out uint generatorCache)
        {
            // Level zero is counted as queryHeader minus a keyed value rather than queryHeader
            // minus zero.
            uint userDataID = activeAddress == 0
                ? firstContainer.queryHeader - (uint)PaneScopeAspectDesigner.HideSolution(2702080)
                : firstContainer.queryHeader - activeAddress;
            uint handler = userDataDisposed & (uint)PaneScopeAspectDesigner.HideSolution(2702084);
            uint lockAvailable = userDataDisposed >> PaneScopeAspectDesigner.HideSolution(2702088);
            // For each bound: if it is at or before the band's offset (the bit times a keyed value
            // shifted by the step count), the result is a keyed value. Otherwise the offset is
            // subtracted and the remainder goes with the step count to
            // SymbolDesignerAspectDesigner.UncheckEmulator. Testing first keeps the unsigned
            // subtraction from wrapping. When the bit is zero the offset is zero, so only a bound
            // of exactly zero takes the keyed value.
            timer = userDataID == 0
                ? currentNode
                : (currentNode <= (uint)((PaneScopeAspectDesigner.HideSolution(2702092) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702096) & PaneScopeAspectDesigner.HideSolution(2702100))) * (int)handler)
                    ? (uint)PaneScopeAspectDesigner.HideSolution(2702116)
                    : SymbolDesignerAspectDesigner.UncheckEmulator(
                        currentNode
                        - (uint)(PaneScopeAspectDesigner.HideSolution(2702104) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702108) & PaneScopeAspectDesigner.HideSolution(2702112)))
                        * handler, userDataID));
            managerInstance = userDataID == 0
                ? addressSet
                : (addressSet <= (uint)((PaneScopeAspectDesigner.HideSolution(2702120) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702124) & PaneScopeAspectDesigner.HideSolution(2702128))) * (int)lockAvailable)
                    ? (uint)PaneScopeAspectDesigner.HideSolution(2702144)
                    : SymbolDesignerAspectDesigner.UncheckEmulator(
                        addressSet
                        - (uint)(PaneScopeAspectDesigner.HideSolution(2702132) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702136) & PaneScopeAspectDesigner.HideSolution(2702140)))
                        * lockAvailable, userDataID));
            previousContainer = userDataID == 0
                ? queryHeader
                : (queryHeader <= (uint)((PaneScopeAspectDesigner.HideSolution(2702148) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702152) & PaneScopeAspectDesigner.HideSolution(2702156))) * (int)handler)
                    ? (uint)PaneScopeAspectDesigner.HideSolution(2702172)
                    : SymbolDesignerAspectDesigner.UncheckEmulator(
                        queryHeader
                        - (uint)(PaneScopeAspectDesigner.HideSolution(2702160) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702164) & PaneScopeAspectDesigner.HideSolution(2702168)))
                        * handler, userDataID));
            generatorCache = userDataID == 0
                ? addressMap
                : (addressMap <= (uint)((PaneScopeAspectDesigner.HideSolution(2702176) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702180) & PaneScopeAspectDesigner.HideSolution(2702184))) * (int)lockAvailable)
                    ? (uint)PaneScopeAspectDesigner.HideSolution(2702200)
                    : SymbolDesignerAspectDesigner.UncheckEmulator(
                        addressMap
                        - (uint)(PaneScopeAspectDesigner.HideSolution(2702188) << ((int)userDataID - PaneScopeAspectDesigner.HideSolution(2702192) & PaneScopeAspectDesigner.HideSolution(2702196)))
                        * lockAvailable, userDataID));
        }

        /// <summary>
        /// Adjusts a lower/upper pair in a fixed order: the lower bound through
        /// SymbolDesignerAspectDesigner.ReduceAspect with firstContainer, the upper bound through
        /// Publish with firstContainer, then the upper bound again through BuildDomain with
        /// activeAddress. Both are ref parameters, so the caller's locals are updated in place.
        /// </summary>
        private static void CopyConfig(uint firstContainer, uint activeAddress,
            ref uint userDataDisposed, ref uint currentNode)
        {
            userDataDisposed = SymbolDesignerAspectDesigner.ReduceAspect(
                userDataDisposed, firstContainer);
            currentNode = SymbolDesignerAspectDesigner.Publish(
                currentNode, firstContainer);
            currentNode = SymbolDesignerAspectDesigner.BuildDomain(currentNode, activeAddress);
        }

        /// <summary>
        /// Creates the working VectorInvokerAspectDesigner for the target region and fills it with
        /// every block's data. The target size comes from the entry at activeAddress minus a keyed
        /// value. Each block is placed relative to its band's origin, pushed past an earlier
        /// entry's width or height when the band flags ask for it, and written with an identity
        /// conversion. Returns null if creation or any write fails.
        /// </summary>
        private static VectorInvokerAspectDesigner RemoveEmulator(DeploymentTypeAspectDesigner firstContainer,
            uint activeAddress)
        {
            LineOptionsAspectDesigner coherentText = firstContainer.timer[
                (int)activeAddress
                - PaneScopeAspectDesigner.HideSolution(2702204)];
            uint preferences = (uint)(coherentText.userDataDisposed - coherentText.firstContainer);
            uint groupGeneMerger = (uint)(coherentText.currentNode - coherentText.activeAddress);
            // The container is sized to the target region, with two further sizes from BuildDomain
            // applied to each extent and a keyed value.
            VectorInvokerAspectDesigner controlFactory = VectorInvokerAspectDesigner.firstContainer(
                preferences, groupGeneMerger,
                SymbolDesignerAspectDesigner.BuildDomain(preferences, (uint)PaneScopeAspectDesigner.HideSolution(2702208)),
                SymbolDesignerAspectDesigner.BuildDomain(groupGeneMerger, (uint)PaneScopeAspectDesigner.HideSolution(2702212)));
            if ((controlFactory == null))
                return null;
            // Walks the levels, then the sub-items of each level entry, then a grid of items
            // (addressSet × queryHeader), then the grid of blocks inside each item. Blocks whose
            // data array is null are skipped.
            for (uint managerInstance = (uint)PaneScopeAspectDesigner.HideSolution(2702216);
                 managerInstance < activeAddress;
                 managerInstance += (uint)PaneScopeAspectDesigner.HideSolution(2702272))
            {
                LineOptionsAspectDesigner generatorCache = firstContainer.timer[
                    (int)managerInstance];
                for (uint userDataID = (uint)PaneScopeAspectDesigner.HideSolution(2702220);
                     userDataID < generatorCache.addressMap;
                     userDataID += (uint)PaneScopeAspectDesigner.HideSolution(2702268))
                {
                    ResourceListAspectDesigner handler = generatorCache.timer[(int)userDataID];
                    for (uint lockAvailable = (uint)PaneScopeAspectDesigner.HideSolution(2702224);
                         lockAvailable < generatorCache.addressSet * generatorCache.queryHeader;
                         lockAvailable += (uint)PaneScopeAspectDesigner.HideSolution(2702264))
                    {
                        BitmapSerializerAspectDesigner lastColor = handler.queryHeader[(int)lockAvailable];
                        for (uint managerLength = (uint)PaneScopeAspectDesigner.HideSolution(2702228);
                             managerLength < lastColor.addressSet * lastColor.queryHeader;
                             managerLength += (uint)PaneScopeAspectDesigner.HideSolution(2702260))
                        {
                            NodeHelperAspectDesigner valuesPosition =
                                lastColor.timer[(int)managerLength];
                            if ((valuesPosition.valuesPosition != null))
                            {
                                // Block origin relative to its band, computed as the block's start
                                // minus the band origin; the block's width and height are its end
                                // minus its start.
                                uint nameSet
                                    = (uint)(valuesPosition.addressSet - handler.nw);
                                uint firstContainerX
                                    = (uint)(valuesPosition.queryHeader - handler.activeAddress);
                                uint activeAddressX
                                    = (uint)(valuesPosition.addressMap
                                             - valuesPosition.addressSet);
                                uint userDataDisposedY
                                    = (uint)(valuesPosition.timer
                                             - valuesPosition.queryHeader);
                                // Band flags: one bit moves the x origin past the width of an
                                // earlier entry, and another bit moves y past that entry's height,
                                // so the block lands in the matching part of the assembled plane.
                                if ((((int)handler.addressSet & PaneScopeAspectDesigner.HideSolution(2702232)) != 0))
                                {
                                    LineOptionsAspectDesigner currentNodeX =
                                        firstContainer.timer[
                                            (int)managerInstance
                                            - PaneScopeAspectDesigner.HideSolution(2702236)];
                                    nameSet += (uint)(currentNodeX.userDataDisposed
                                                      - currentNodeX.firstContainer);
                                }

                                if ((((int)handler.addressSet & PaneScopeAspectDesigner.HideSolution(2702240)) != 0))
                                {
                                    LineOptionsAspectDesigner addressSetY =
                                        firstContainer.timer[
                                            (int)managerInstance
                                            - PaneScopeAspectDesigner.HideSolution(2702244)];
                                    firstContainerX += (uint)(addressSetY.currentNode
                                                              - addressSetY.activeAddress);
                                }

                                // Writes the block using its own width as the source stride; one
                                // failed write discards the whole container.
                                bool queryHeaderBuffer
                                    = controlFactory.currentNode<int>(nameSet, firstContainerX,
                                        nameSet + activeAddressX,
                                        firstContainerX + userDataDisposedY,
                                        valuesPosition.valuesPosition, PaneScopeAspectDesigner.HideSolution(2702248),
                                        value => value,
                                        (uint)PaneScopeAspectDesigner.HideSolution(2702252),
                                        activeAddressX, PaneScopeAspectDesigner.HideSolution(2702256) != 0);
                                if ((!queryHeaderBuffer))
                                    return null;
                            }
                        }
                    }
                }
            }

            return controlFactory;
        }

        /// <summary>
        /// Integer counterpart of GenerateForm, run entirely on the calling thread. Its row and
        /// column helpers are DirectoryScopeAspectDesigner objects sharing one int scratch array.
        /// For each level, a row is loaded with QuoteReference, transformed by
        /// DirectoryScopeAspectDesigner.Publish and written back; columns are then handled in
        /// chunks with EnablePage and DirectoryScopeAspectDesigner.ReduceAspect. Bounds are derived
        /// as in GenerateForm, but CopyConfig combines them with the previous size and growth kept
        /// in jd and jc.
        /// </summary>
        private static bool ClearDomain(DeploymentTypeAspectDesigner firstContainer, uint activeAddress)
        {
            int managerLength = PaneScopeAspectDesigner.HideSolution(2702276);
            LineOptionsAspectDesigner lastColor = firstContainer.timer[managerLength];
            LineOptionsAspectDesigner valuesPosition = firstContainer.timer[(int)activeAddress - PaneScopeAspectDesigner.HideSolution(2702280)];
            uint nameSet = (uint)(lastColor.userDataDisposed - lastColor.firstContainer);
            uint addressSet = (uint)(lastColor.currentNode - lastColor.activeAddress);
            uint queryHeader = firstContainer.lastColor;
            uint hideBaubles = firstContainer.managerLength;
            uint derivativeMrk = firstContainer.valuesPosition;
            uint addressMap = firstContainer.nameSet;
            // An empty target region, or a failure to gather blocks on the next line, ends the
            // method with a fixed result.
            if ((valuesPosition.firstContainer == valuesPosition.userDataDisposed || valuesPosition.activeAddress == valuesPosition.currentNode)) return PaneScopeAspectDesigner.HideSolution(2702284) != 0;
            VectorInvokerAspectDesigner timer = RemoveEmulator(firstContainer, activeAddress);
            if ((timer == null)) return PaneScopeAspectDesigner.HideSolution(2702288) != 0;
            if ((((int)activeAddress == PaneScopeAspectDesigner.HideSolution(2702292))))
            {
                timer.userDataDisposed<int>((uint)((int)valuesPosition.managerInstance - valuesPosition.firstContainer), (uint)((int)valuesPosition.previousContainer - valuesPosition.activeAddress), (uint)((int)valuesPosition.generatorCache - valuesPosition.firstContainer), (uint)((int)valuesPosition.userDataID - valuesPosition.activeAddress), firstContainer.lockAvailable, PaneScopeAspectDesigner.HideSolution(2702296), value => value, (uint)PaneScopeAspectDesigner.HideSolution(2702300), valuesPosition.generatorCache - valuesPosition.managerInstance, PaneScopeAspectDesigner.HideSolution(2702304) != 0);
                return PaneScopeAspectDesigner.HideSolution(2702308) != 0;
            }
            uint managerInstance = DeployProject(firstContainer.timer, activeAddress);
            uint previousContainer = managerInstance;
            if ((previousContainer > (uint)PaneScopeAspectDesigner.HideSolution(2702312))) return PaneScopeAspectDesigner.HideSolution(2702316) != 0;
            DirectoryScopeAspectDesigner generatorCache = new DirectoryScopeAspectDesigner();
            // The scratch length is the largest extent times a keyed factor. It is allocated only
            // after the limit check, so an oversized set of levels allocates nothing.
            previousContainer *= (uint)PaneScopeAspectDesigner.HideSolution(2702320);
            generatorCache.jb = new int[previousContainer];
            DirectoryScopeAspectDesigner userDataID = new DirectoryScopeAspectDesigner();
            userDataID.jb = generatorCache.jb;
            uint handler = (uint)PaneScopeAspectDesigner.HideSolution(2702324);
            for (; handler < activeAddress; handler += (uint)PaneScopeAspectDesigner.HideSolution(2702548))
            {
                // Advances to the next level's entry. Each helper records the old size in jd
                // before the new size is read, then stores the growth in jc and the origin
                // remainder in je.
                managerLength += PaneScopeAspectDesigner.HideSolution(2702328);
                lastColor = firstContainer.timer[managerLength];
                generatorCache.jd = (int)nameSet;
                userDataID.jd = (int)addressSet;
                nameSet = (uint)(lastColor.userDataDisposed - lastColor.firstContainer);
                addressSet = (uint)(lastColor.currentNode - lastColor.activeAddress);
                generatorCache.jc = (int)nameSet - generatorCache.jd;
                generatorCache.je = lastColor.firstContainer % PaneScopeAspectDesigner.HideSolution(2702332);
                userDataID.jc = (int)addressSet - userDataID.jd;
                userDataID.je = lastColor.activeAddress % PaneScopeAspectDesigner.HideSolution(2702336);
                uint lockAvailable, valuesPositionDirect, nameSetDirect, lockAvailableInterp;
                // Three PrintNetwork calls with different band codes give the bounds for the
                // current level, which are then adjusted by the per-band offsets read next.
                PrintNetwork(firstContainer, handler, (uint)PaneScopeAspectDesigner.HideSolution(2702340), queryHeader, hideBaubles, derivativeMrk, addressMap, out lockAvailable, out valuesPositionDirect, out nameSetDirect, out lockAvailableInterp);
                uint valuesPositionInterp, nameSetInterp, lockAvailableFFT, valuesPositionFFT;
                PrintNetwork(firstContainer, handler, (uint)PaneScopeAspectDesigner.HideSolution(2702344), queryHeader, hideBaubles, derivativeMrk, addressMap, out valuesPositionInterp, out nameSetInterp, out lockAvailableFFT, out valuesPositionFFT);
                uint nameSetFFT, firstContainerDirect;
                PrintNetwork(firstContainer, handler, (uint)PaneScopeAspectDesigner.HideSolution(2702348), queryHeader, hideBaubles, derivativeMrk, addressMap, out valuesPositionFFT, out nameSetFFT, out nameSetInterp, out firstContainerDirect);
                uint handlingClientDirect = (uint)lastColor.timer[PaneScopeAspectDesigner.HideSolution(2702352)].nw;
                uint controlFactoryDirect = (uint)lastColor.timer[PaneScopeAspectDesigner.HideSolution(2702356)].activeAddress;
                uint handlingClientInterp = (uint)lastColor.timer[PaneScopeAspectDesigner.HideSolution(2702360)].nw;
                uint controlFactoryInterp = (uint)lastColor.timer[PaneScopeAspectDesigner.HideSolution(2702364)].activeAddress;
                uint used1 = SymbolDesignerAspectDesigner.ReduceAspect(lockAvailable, handlingClientDirect);
                lockAvailable = used1;
                uint used2 = SymbolDesignerAspectDesigner.ReduceAspect(valuesPositionDirect, controlFactoryDirect);
                valuesPositionDirect = used2;
                uint used3 = SymbolDesignerAspectDesigner.ReduceAspect(nameSetDirect, handlingClientDirect);
                nameSetDirect = used3;
                uint used4 = SymbolDesignerAspectDesigner.ReduceAspect(lockAvailableInterp, controlFactoryDirect);
                lockAvailableInterp = used4;
                valuesPositionInterp = SymbolDesignerAspectDesigner.ReduceAspect(valuesPositionInterp, handlingClientInterp);
                lockAvailableFFT = SymbolDesignerAspectDesigner.ReduceAspect(lockAvailableFFT, handlingClientInterp);
                nameSetFFT = SymbolDesignerAspectDesigner.ReduceAspect(nameSetFFT, controlFactoryInterp);
                firstContainerDirect = SymbolDesignerAspectDesigner.ReduceAspect(firstContainerDirect, controlFactoryInterp);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2702368), (uint)generatorCache.jd, ref lockAvailable, ref nameSetDirect);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2702372), (uint)generatorCache.jc, ref valuesPositionInterp, ref lockAvailableFFT);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2702376), (uint)userDataID.jd, ref valuesPositionDirect, ref lockAvailableInterp);
                CopyConfig((uint)PaneScopeAspectDesigner.HideSolution(2702380), (uint)userDataID.jc, ref nameSetFFT, ref firstContainerDirect);
                uint handlingClient, controlFactory, deviceToken, tokenModel;
                // The horizontal origin remainder decides which band's bounds start and end the
                // row range; the end is also combined with the current width nameSet.
                if (generatorCache.je == 0)
                {
                    uint usedBefore = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2702384) * lockAvailable, (uint)PaneScopeAspectDesigner.HideSolution(2702388) * valuesPositionInterp + (uint)PaneScopeAspectDesigner.HideSolution(2702392));
                    handlingClient = usedBefore;
                    uint usedAfter = SymbolDesignerAspectDesigner.OrderPackage((uint)PaneScopeAspectDesigner.HideSolution(2702396) * nameSetDirect, (uint)PaneScopeAspectDesigner.HideSolution(2702400) * lockAvailableFFT + (uint)PaneScopeAspectDesigner.HideSolution(2702404));
                    uint usedNow = SymbolDesignerAspectDesigner.BuildDomain(usedAfter, nameSet);
                    controlFactory = usedNow;
                }
                else
                {
                    handlingClient = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2702408) * valuesPositionInterp, (uint)PaneScopeAspectDesigner.HideSolution(2702412) * lockAvailable + (uint)PaneScopeAspectDesigner.HideSolution(2702416));
                    uint usedMoment = SymbolDesignerAspectDesigner.OrderPackage((uint)PaneScopeAspectDesigner.HideSolution(2702420) * lockAvailableFFT, (uint)PaneScopeAspectDesigner.HideSolution(2702424) * nameSetDirect + (uint)PaneScopeAspectDesigner.HideSolution(2702428));
                    uint usedReference = SymbolDesignerAspectDesigner.BuildDomain(usedMoment, nameSet);
                    controlFactory = usedReference;
                }

                // Same choice for the vertical range, using the column helper's remainder and the
                // current height addressSet.
                if (userDataID.je == 0)
                {
                    uint usedOrigin = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2702432) * valuesPositionDirect, (uint)PaneScopeAspectDesigner.HideSolution(2702436) * nameSetFFT + (uint)PaneScopeAspectDesigner.HideSolution(2702440));
                    deviceToken = usedOrigin;
                    uint usedRoot = SymbolDesignerAspectDesigner.OrderPackage((uint)PaneScopeAspectDesigner.HideSolution(2702444) * lockAvailableInterp, (uint)PaneScopeAspectDesigner.HideSolution(2702448) * firstContainerDirect + (uint)PaneScopeAspectDesigner.HideSolution(2702452));
                    uint usedTop = SymbolDesignerAspectDesigner.BuildDomain(usedRoot, addressSet);
                    tokenModel = usedTop;
                }
                else
                {
                    uint usedBottom = SymbolDesignerAspectDesigner.BuildDomain((uint)PaneScopeAspectDesigner.HideSolution(2702456) * nameSetFFT, (uint)PaneScopeAspectDesigner.HideSolution(2702460) * valuesPositionDirect + (uint)PaneScopeAspectDesigner.HideSolution(2702464));
                    deviceToken = usedBottom;
                    uint usedChange = SymbolDesignerAspectDesigner.OrderPackage((uint)PaneScopeAspectDesigner.HideSolution(2702468) * firstContainerDirect, (uint)PaneScopeAspectDesigner.HideSolution(2702472) * lockAvailableInterp + (uint)PaneScopeAspectDesigner.HideSolution(2702476));
                    uint usedModification = SymbolDesignerAspectDesigner.BuildDomain(usedChange, addressSet);
                    tokenModel = usedModification;
                }

                uint repeater = (uint)PaneScopeAspectDesigner.HideSolution(2702480);
                // Row loop, one step at a time over the current height. Only rows inside one of
                // the two vertical band ranges are loaded, transformed and written back; all other
                // rows stay as they are in the container.
                for (; repeater < addressSet; repeater = repeater + (uint)PaneScopeAspectDesigner.HideSolution(2702520))
                {
                    if (((repeater >= valuesPositionDirect && repeater < lockAvailableInterp) || (repeater >= (uint)((int)nameSetFFT + userDataID.jd) && repeater < (uint)((int)firstContainerDirect + userDataID.jd))))
                    {
                        // Two guarded writes into the scratch array, at controlFactory minus a
                        // keyed value and at controlFactory itself. Each is made only when its
                        // index lies inside the current width, and the first also requires
                        // controlFactory to be at least a keyed value so the index cannot go
                        // negative.
                        if ((controlFactory >= (uint)PaneScopeAspectDesigner.HideSolution(2702484) && controlFactory < nameSet))
                        {
                            generatorCache.jb[(int)controlFactory - PaneScopeAspectDesigner.HideSolution(2702488)] = PaneScopeAspectDesigner.HideSolution(2702492);
                        }

                        if ((controlFactory < nameSet))
                        {
                            generatorCache.jb[(int)controlFactory] = PaneScopeAspectDesigner.HideSolution(2702496);
                        }

                        // Load, transform and store must stay in this order: Publish works on the
                        // row QuoteReference placed in the shared array, and the write that
                        // follows copies that array back into the rows starting at repeater.
                        QuoteReference(generatorCache.jb, generatorCache.je, timer, repeater, (uint)generatorCache.jd, lockAvailable, nameSetDirect, valuesPositionInterp, lockAvailableFFT);
                        DirectoryScopeAspectDesigner.Publish(generatorCache.jb, generatorCache.jc, generatorCache.jd, generatorCache.je, (int)lockAvailable, (int)nameSetDirect, (int)valuesPositionInterp, (int)lockAvailableFFT);
                        VectorInvokerAspectDesigner timeSettings = timer;
                        uint timeAdditions = handlingClient;
                        uint timeSubtractions = repeater;
                        uint timeKeeper = controlFactory;
                        int timeSummer = (int)repeater + PaneScopeAspectDesigner.HideSolution(2702500);
                        int[] timeAverager = generatorCache.jb;
                        long timeComparer = handlingClient;
                        Func<int, int> passThrough = value => value;
                        bool timeInverter = timeSettings.currentNode<int>(timeAdditions, timeSubtractions, timeKeeper, (uint)timeSummer,
                            timeAverager, timeComparer, passThrough, (uint)PaneScopeAspectDesigner.HideSolution(2702504), (uint)PaneScopeAspectDesigner.HideSolution(2702508), PaneScopeAspectDesigner.HideSolution(2702512) != 0);
                        if ((!timeInverter)) return PaneScopeAspectDesigner.HideSolution(2702516) != 0;
                    }
                }

                // Columns are handled in chunks from handlingClient up to controlFactory. Each
                // chunk's width comes from BuildDomain applied to a keyed value and the remaining
                // span, and repeater2 advances by that width.
                uint repeater2 = handlingClient;
                while (repeater2 < controlFactory)
                {
                    uint chunkSize = SymbolDesignerAspectDesigner.BuildDomain(
                        (uint)PaneScopeAspectDesigner.HideSolution(2702524), controlFactory - repeater2);
                    // Loads the column chunk, transforms it with the column helper's sizes and the
                    // vertical band bounds, and writes it back before the next chunk is touched.
                    EnablePage(userDataID.jb, userDataID.je, timer, repeater2, chunkSize, (uint)userDataID.jd, valuesPositionDirect, lockAvailableInterp, nameSetFFT, firstContainerDirect);
                    DirectoryScopeAspectDesigner.ReduceAspect(userDataID.jb, chunkSize, userDataID.jc, userDataID.jd, userDataID.je, (int)valuesPositionDirect, (int)lockAvailableInterp, (int)nameSetFFT, (int)firstContainerDirect);
                    VectorInvokerAspectDesigner any = timer;
                    uint fate = repeater2;
                    uint eos = deviceToken;
                    uint ruby = repeater2 + chunkSize;
                    uint ostrich = tokenModel;
                    int[] code = userDataID.jb;
                    // The destination offset is a keyed value times deviceToken, computed in int
                    // and widened before being passed as the long offset argument.
                    ulong hlg = (uint)(PaneScopeAspectDesigner.HideSolution(2702528) * (int)deviceToken);
                    Func<int, int> sample = value => value;
                    bool neith = any.currentNode<int>(fate, eos, ruby,
                        ostrich, code, (long)hlg,
                        sample,
                        (uint)PaneScopeAspectDesigner.HideSolution(2702532),
                        (uint)PaneScopeAspectDesigner.HideSolution(2702536),
                        PaneScopeAspectDesigner.HideSolution(2702540) != 0);
                    if ((!neith)) return PaneScopeAspectDesigner.HideSolution(2702544) != 0;
                    repeater2 += chunkSize;
                }
            }

            // Final copy of the target region into firstContainer.lockAvailable, done the same way
            // as at the end of GenerateForm.
            timer.userDataDisposed<int>((uint)((int)valuesPosition.managerInstance - valuesPosition.firstContainer),
                (uint)((int)valuesPosition.previousContainer - valuesPosition.activeAddress),
                (uint)((int)valuesPosition.generatorCache - valuesPosition.firstContainer),
                (uint)((int)valuesPosition.userDataID - valuesPosition.activeAddress),
                firstContainer.lockAvailable, PaneScopeAspectDesigner.HideSolution(2702552),
                value => value,
                (uint)PaneScopeAspectDesigner.HideSolution(2702556),
                valuesPosition.generatorCache - valuesPosition.managerInstance,
                PaneScopeAspectDesigner.HideSolution(2702560) != 0);
            return PaneScopeAspectDesigner.HideSolution(2702564) != 0;
        }
    }
}
