/*
 * Computes each output value as a weighted average over a rectangular window of source bytes, then
 * packs the result into one int of a destination array. Each sample's weight is the product of two
 * entries from a shared weight table, and the sum is divided by the total weight. The currentNode
 * object supplies the coordinates for each output: SplitBookmark is called once before the loop,
 * ReplaceConnection is called for each output, and the field is then reassigned from
 * ToggleResource. When an OptionsService is present, it first runs the same pass into a side
 * buffer, and that buffer is merged into the written ints at the end.
 */
namespace MivaFen.Inspector
{
    internal class ContextSerializer : GroupInfo
    {
        /// <summary>
        /// Optional second pass. When it is null, both the pre-pass call and the merge loop after
        /// the main loop are skipped.
        /// </summary>
        private OptionsService valuesPosition;
        /// <summary>
        /// Source bytes taken from the ActivityTree in the constructor. Each sample reads four
        /// bytes at fixed offsets from its computed index.
        /// </summary>
        protected byte[] userDataCount;
        /// <summary>
        /// Row length of the source. It is the bound for the column clamp and the row stride in the
        /// index formula.
        /// </summary>
        protected int reasonHeader;
        /// <summary>
        /// Number of source rows. It bounds the row clamp and flips row order in the index, so a
        /// larger clamped row reads an earlier part of the array.
        /// </summary>
        protected int childId;
        /// <summary>
        /// Only its masked bits are used, as the right-shift applied to every weight product.
        /// </summary>
        protected int variableInstance = PaneScopeAspectDesigner.HideSolution(50116);
        /// <summary>
        /// The two dimensions come from firstContainer, and the source bytes come from its
        /// GenerateResource. That value must be an ActivityTree, or the cast throws
        /// InvalidCastException. addressSet may be null.
        /// </summary>
        internal ContextSerializer(CommandTree firstContainer, MenuItemTable activeAddress, PageInvoker userDataDisposed, byte currentNode, OptionsService addressSet)
        : base(firstContainer, activeAddress, userDataDisposed, currentNode)
        {
            // Sets the inherited per-entry stride that multiplies the row-major index in
            // PublishServer.
            previousContainer = PaneScopeAspectDesigner.HideSolution(50120);
            reasonHeader = firstContainer.FreeCommand;
            childId = firstContainer.AllocatePane;
            valuesPosition = addressSet;
            userDataCount = ((ActivityTree)firstContainer.GenerateResource).SaveActivator[PaneScopeAspectDesigner.HideSolution(50124)];
        }
        /// <summary>
        /// Writes addressSet packed values into firstContainer, starting at activeAddress.
        /// userDataDisposed and currentNode are the starting coordinates and are overwritten in
        /// place as the loop runs.
        /// </summary>
        internal override void PublishServer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            // Primes the coordinate source with the start point, shifted by timer and
            // managerInstance, and with the count. This happens before any ReplaceConnection call.
            this.currentNode.SplitBookmark(userDataDisposed + timer, currentNode + managerInstance, addressSet);
            int[] channels = new int[PaneScopeAspectDesigner.HideSolution(49720)];
            int sampleIndex = PaneScopeAspectDesigner.HideSolution(49724);
            // Saved because activeAddress advances inside the loop, and the merge pass needs the
            // first written index.
            int startAddress = activeAddress;
            int scale = (int)nameSet.FormatPackage;
            // Both weight-table cursors are tested against this bound to end their window loops.
            int limit = scale << PaneScopeAspectDesigner.HideSolution(49728);
            // Subtracted from each fetched column coordinate so the window starts back from the
            // sample point. offsetY does the same for rows.
            int offsetX = scale * outputLength >> PaneScopeAspectDesigner.HideSolution(49732);
            int offsetY = scale * colorMap >> PaneScopeAspectDesigner.HideSolution(49736);
            int center = scale * outputLength + PaneScopeAspectDesigner.HideSolution(49740) >> PaneScopeAspectDesigner.HideSolution(49744);
            short[] weights = nameSet.CleanEditor;
            // Side buffer sized by the count. A count of zero gives an empty buffer, and a
            // negative count makes this allocation throw OverflowException.
            int[] alphaValues = new int[addressSet];
            if (valuesPosition != null)
            {
                // Must run before the loop, because the loop overwrites userDataDisposed and
                // currentNode. This call receives the untouched start coordinates and the same
                // count.
                valuesPosition.PublishServer(alphaValues, PaneScopeAspectDesigner.HideSolution(49748), userDataDisposed, currentNode, addressSet);
            }
            // In a do-while the body runs before the count is tested, so at least one value is
            // written even for a small count.
            do
            {
                // Fetches the next coordinate pair into the two parameters. The queryHeader,
                // addressMap and offset adjustments below are applied to each freshly fetched
                // pair.
                this.currentNode.ReplaceConnection(ref userDataDisposed, ref currentNode);
                userDataDisposed += queryHeader - offsetX;
                currentNode += addressMap - offsetY;
                // Clears the accumulators so no sum carries over from the previous output.
                channels[PaneScopeAspectDesigner.HideSolution(49752)] = channels[PaneScopeAspectDesigner.HideSolution(49756)] = channels[PaneScopeAspectDesigner.HideSolution(49760)] = channels[PaneScopeAspectDesigner.HideSolution(49764)] = PaneScopeAspectDesigner.HideSolution(49768);
                // The shifted coordinate picks the window's first source row. On the next line,
                // the masked bits of the same coordinate set where the row cursor starts in the
                // weight table, in steps of colorSet.
                int row = currentNode >> PaneScopeAspectDesigner.HideSolution(49772);
                int weightRow = (PaneScopeAspectDesigner.HideSolution(49776) - (currentNode & PaneScopeAspectDesigner.HideSolution(49780))) * colorSet >> PaneScopeAspectDesigner.HideSolution(49784);
                int weightSum = PaneScopeAspectDesigner.HideSolution(49788);
                int column = userDataDisposed >> PaneScopeAspectDesigner.HideSolution(49792);
                int weightColumn = (PaneScopeAspectDesigner.HideSolution(49796) - (userDataDisposed & PaneScopeAspectDesigner.HideSolution(49800))) * parentFont >> PaneScopeAspectDesigner.HideSolution(49804);
                // Kept so that every window row restarts its column cursor at the same table
                // position.
                int firstWeightColumn = weightColumn;
                int sourceColumn = column;
                int sourceRow = row;
                int clampedColumn = sourceColumn;
                int clampedRow = sourceRow;
                // Loop over window rows. Each pass clamps the row, reads one row weight, then
                // walks the columns.
                for (;;)
                {
                    clampedRow = sourceRow;
                    // Rows below the lower test are pinned to a fixed row. Rows failing the
                    // childId test are pinned to childId minus a constant. Either way, only the
                    // index uses the pinned value, while sourceRow keeps advancing.
                    if (clampedRow < PaneScopeAspectDesigner.HideSolution(49808))
                    {
                        clampedRow = PaneScopeAspectDesigner.HideSolution(49812);
                    }
                    else if ((clampedRow < childId ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49816))
                    {
                        clampedRow = childId - PaneScopeAspectDesigner.HideSolution(49820);
                    }
                    int rowWeight = weights[weightRow];
                    weightColumn = firstWeightColumn;
                    for (;;)
                    {
                        clampedColumn = sourceColumn;
                        // Same pinning for columns, using reasonHeader as the bound.
                        if (clampedColumn < PaneScopeAspectDesigner.HideSolution(49824))
                        {
                            clampedColumn = PaneScopeAspectDesigner.HideSolution(49828);
                        }
                        else if ((clampedColumn < reasonHeader ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49832))
                        {
                            clampedColumn = reasonHeader - PaneScopeAspectDesigner.HideSolution(49836);
                        }
                        // Row-major index with the row flipped against childId. For example, with
                        // reasonHeader 8 and previousContainer 4, a flipped row term of 2 and
                        // column 3 give (2*8+3)*4 = 76.
                        sampleIndex = ((childId - clampedRow - PaneScopeAspectDesigner.HideSolution(49840)) * reasonHeader + clampedColumn) * previousContainer;
                        // Addition binds tighter than >>, so the rounding constant is added to the
                        // product before the shift by the masked bits of variableInstance.
                        int weight = rowWeight * weights[weightColumn] + PaneScopeAspectDesigner.HideSolution(49844) >> (variableInstance & PaneScopeAspectDesigner.HideSolution(49848));
                        channels[PaneScopeAspectDesigner.HideSolution(49852)] += userDataCount[sampleIndex] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(49856)] += userDataCount[sampleIndex + PaneScopeAspectDesigner.HideSolution(49860)] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(49864)] += userDataCount[sampleIndex + PaneScopeAspectDesigner.HideSolution(49868)] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(49872)] += userDataCount[sampleIndex + PaneScopeAspectDesigner.HideSolution(49876)] * weight;
                        // weightSum collects the same weights, so the division after the loops
                        // normalises the sum whatever the number of taps.
                        weightSum += weight;
                        weightColumn += parentFont;
                        // The column cursor advances by parentFont, and its comparison with limit
                        // ends the row. The source column moves on only when another tap follows.
                        if ((weightColumn < limit ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49880))
                        {
                            break;
                        }
                        sourceColumn += PaneScopeAspectDesigner.HideSolution(49884);
                    }
                    // The row cursor advances by colorSet. When the loop continues, the column
                    // resets to the window's first column and the source row moves on.
                    weightRow += colorSet;
                    if ((weightRow < limit ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49888))
                    {
                        break;
                    }
                    sourceColumn = column;
                    sourceRow += PaneScopeAspectDesigner.HideSolution(49892);
                }
                // Integer division, so a weightSum of zero throws DivideByZeroException.
                channels[PaneScopeAspectDesigner.HideSolution(49896)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(49900)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(49904)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(49908)] /= weightSum;
                // Each accumulator gets a lower-bound check here and an upper-bound check after,
                // so the packed fields stay within their limits.
                if (channels[PaneScopeAspectDesigner.HideSolution(49912)] < PaneScopeAspectDesigner.HideSolution(49916)) channels[PaneScopeAspectDesigner.HideSolution(49920)] = PaneScopeAspectDesigner.HideSolution(49924);
                if (channels[PaneScopeAspectDesigner.HideSolution(49928)] < PaneScopeAspectDesigner.HideSolution(49932)) channels[PaneScopeAspectDesigner.HideSolution(49936)] = PaneScopeAspectDesigner.HideSolution(49940);
                if (channels[PaneScopeAspectDesigner.HideSolution(49944)] < PaneScopeAspectDesigner.HideSolution(49948)) channels[PaneScopeAspectDesigner.HideSolution(49952)] = PaneScopeAspectDesigner.HideSolution(49956);
                if (channels[PaneScopeAspectDesigner.HideSolution(49960)] < PaneScopeAspectDesigner.HideSolution(49964)) channels[PaneScopeAspectDesigner.HideSolution(49968)] = PaneScopeAspectDesigner.HideSolution(49972);
                if (channels[PaneScopeAspectDesigner.HideSolution(49976)] > PaneScopeAspectDesigner.HideSolution(49980))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(49984)] = PaneScopeAspectDesigner.HideSolution(49988);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(49992)] > PaneScopeAspectDesigner.HideSolution(49996))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(50000)] = PaneScopeAspectDesigner.HideSolution(50004);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(50008)] > PaneScopeAspectDesigner.HideSolution(50012))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(50016)] = PaneScopeAspectDesigner.HideSolution(50020);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(50024)] > PaneScopeAspectDesigner.HideSolution(50028))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(50032)] = PaneScopeAspectDesigner.HideSolution(50036);
                }
                // The first term is computed as ((x * generatorCache + c) >> a) << b, because +
                // binds tighter than the shifts. The other accumulators are shifted into position
                // and added.
                firstContainer[activeAddress] = (channels[PaneScopeAspectDesigner.HideSolution(50040)] * generatorCache + PaneScopeAspectDesigner.HideSolution(50044) >> PaneScopeAspectDesigner.HideSolution(50048) << PaneScopeAspectDesigner.HideSolution(50052)) + (channels[PaneScopeAspectDesigner.HideSolution(50056)] << PaneScopeAspectDesigner.HideSolution(50060)) + (channels[PaneScopeAspectDesigner.HideSolution(50064)] << PaneScopeAspectDesigner.HideSolution(50068)) + channels[PaneScopeAspectDesigner.HideSolution(50072)];
                activeAddress += PaneScopeAspectDesigner.HideSolution(50076);
                // The field is reassigned with the result before the next ReplaceConnection, so
                // the next output uses the returned object.
                this.currentNode = MenuItemTable.ToggleResource(this.currentNode);
                // Counts down one output per pass. The do-while test ends the loop.
                addressSet -= PaneScopeAspectDesigner.HideSolution(50080);
            } while (addressSet > PaneScopeAspectDesigner.HideSolution(50084));
            if (valuesPosition != null)
            {
                // Merge pass over the side buffer. The index steps by a constant, and each
                // destination int keeps its masked bits and adds the buffer value, masked, scaled
                // by generatorCache, rounded and shifted into place.
                for (int index = PaneScopeAspectDesigner.HideSolution(50088); index < alphaValues.Length; index += PaneScopeAspectDesigner.HideSolution(50112))
                {
                    firstContainer[startAddress + index] = (firstContainer[startAddress + index] & PaneScopeAspectDesigner.HideSolution(50092)) + ((alphaValues[index] & PaneScopeAspectDesigner.HideSolution(50096)) * generatorCache + PaneScopeAspectDesigner.HideSolution(50100) >> PaneScopeAspectDesigner.HideSolution(50104) << PaneScopeAspectDesigner.HideSolution(50108));
                }
            }
        }

    }

}
