/*
 * Performs windowed weighted averaging like ContextSerializer, but accumulates three values per
 * source entry. When packing, it uses a fixed value scaled by generatorCache in place of a fourth.
 * Row and column are clamped against childId and reasonHeader before indexing the ActivityTree
 * bytes taken in the constructor. For each output, PublishServer fetches coordinates from
 * currentNode, sums the weighted bytes over the window, divides by the summed weights, clamps,
 * packs, and reassigns currentNode from ToggleResource.
 */
namespace MivaFen.Inspector
{
    internal class IconResolver : GroupInfo
    {
        /// <summary>
        /// Source bytes. Each sample reads three bytes at fixed offsets from its computed index.
        /// </summary>
        protected byte[] userDataCount;
        protected int reasonHeader;
        protected int childId;
        /// <summary>
        /// Its masked bits are the right-shift applied to every weight product.
        /// </summary>
        protected int variableInstance = PaneScopeAspectDesigner.HideSolution(50444);
        /// <summary>
        /// Unlike ContextSerializer there is no OptionsService, so there is no side buffer or merge
        /// pass. The cast to ActivityTree throws InvalidCastException for other types.
        /// </summary>
        internal IconResolver(CommandTree firstContainer, MenuItemTable activeAddress, PageInvoker userDataDisposed, byte currentNode)
        : base(firstContainer, activeAddress, userDataDisposed, currentNode)
        {
            // Inherited stride that multiplies the row-major index in PublishServer.
            previousContainer = PaneScopeAspectDesigner.HideSolution(50448);
            reasonHeader = firstContainer.FreeCommand;
            childId = firstContainer.AllocatePane;
            userDataCount = ((ActivityTree)firstContainer.GenerateResource).SaveActivator[PaneScopeAspectDesigner.HideSolution(50452)];
        }
        internal override void PublishServer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            // Primes the coordinate source with the start point, shifted by timer and
            // managerInstance, and the count.
            this.currentNode.SplitBookmark(userDataDisposed + timer, currentNode + managerInstance, addressSet);
            int[] channels = new int[PaneScopeAspectDesigner.HideSolution(50128)];
            int sampleIndex = PaneScopeAspectDesigner.HideSolution(50132);
            int scale = (int)nameSet.FormatPackage;
            int limit = scale << PaneScopeAspectDesigner.HideSolution(50136);
            int offsetX = scale * outputLength >> PaneScopeAspectDesigner.HideSolution(50140);
            int offsetY = scale * colorMap >> PaneScopeAspectDesigner.HideSolution(50144);
            int center = scale * outputLength + PaneScopeAspectDesigner.HideSolution(50148) >> PaneScopeAspectDesigner.HideSolution(50152);
            short[] weights = nameSet.CleanEditor;
            // The body runs before the count test, so at least one value is written.
            do
            {
                this.currentNode.ReplaceConnection(ref userDataDisposed, ref currentNode);
                userDataDisposed += queryHeader - offsetX;
                currentNode += addressMap - offsetY;
                // Clears the three accumulators for this output.
                channels[PaneScopeAspectDesigner.HideSolution(50156)] = channels[PaneScopeAspectDesigner.HideSolution(50160)] = channels[PaneScopeAspectDesigner.HideSolution(50164)] = PaneScopeAspectDesigner.HideSolution(50168);
                // The shifted coordinate gives the first source row. The masked bits of the same
                // coordinate set the weight-table row cursor in steps of colorSet.
                int row = currentNode >> PaneScopeAspectDesigner.HideSolution(50172);
                int weightRow = (PaneScopeAspectDesigner.HideSolution(50176) - (currentNode & PaneScopeAspectDesigner.HideSolution(50180))) * colorSet >> PaneScopeAspectDesigner.HideSolution(50184);
                int weightSum = PaneScopeAspectDesigner.HideSolution(50188);
                int column = userDataDisposed >> PaneScopeAspectDesigner.HideSolution(50192);
                int weightColumn = (PaneScopeAspectDesigner.HideSolution(50196) - (userDataDisposed & PaneScopeAspectDesigner.HideSolution(50200))) * parentFont >> PaneScopeAspectDesigner.HideSolution(50204);
                // Saved so that every window row restarts the column weights at the same table
                // position.
                int firstWeightColumn = weightColumn;
                int sourceColumn = column;
                int sourceRow = row;
                int clampedColumn = sourceColumn;
                int clampedRow = sourceRow;
                for (;;)
                {
                    clampedRow = sourceRow;
                    // Out-of-range rows are pinned, to a fixed row or to childId minus a constant.
                    // sourceRow itself keeps advancing, so later window rows are still counted.
                    if (clampedRow < PaneScopeAspectDesigner.HideSolution(50208))
                    {
                        clampedRow = PaneScopeAspectDesigner.HideSolution(50212);
                    }
                    else if ((clampedRow < childId ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(50216))
                    {
                        clampedRow = childId - PaneScopeAspectDesigner.HideSolution(50220);
                    }
                    int rowWeight = weights[weightRow];
                    weightColumn = firstWeightColumn;
                    for (;;)
                    {
                        clampedColumn = sourceColumn;
                        // Columns are pinned the same way against reasonHeader.
                        if (clampedColumn < PaneScopeAspectDesigner.HideSolution(50224))
                        {
                            clampedColumn = PaneScopeAspectDesigner.HideSolution(50228);
                        }
                        else if ((clampedColumn < reasonHeader ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(50232))
                        {
                            clampedColumn = reasonHeader - PaneScopeAspectDesigner.HideSolution(50236);
                        }
                        // Row-major index with the row flipped against childId. For example, with
                        // reasonHeader 5 and previousContainer 3, a flipped row term of 1 and
                        // column 4 give (1*5+4)*3 = 27.
                        sampleIndex = ((childId - clampedRow - PaneScopeAspectDesigner.HideSolution(50240)) * reasonHeader + clampedColumn) * previousContainer;
                        // The rounding constant is added to the product before the shift, since +
                        // binds tighter than >>.
                        int weight = rowWeight * weights[weightColumn] + PaneScopeAspectDesigner.HideSolution(50244) >> (variableInstance & PaneScopeAspectDesigner.HideSolution(50248));
                        channels[PaneScopeAspectDesigner.HideSolution(50252)] += userDataCount[sampleIndex] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(50256)] += userDataCount[sampleIndex + PaneScopeAspectDesigner.HideSolution(50260)] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(50264)] += userDataCount[sampleIndex + PaneScopeAspectDesigner.HideSolution(50268)] * weight;
                        // The weights are summed for normalisation after both loops.
                        weightSum += weight;
                        weightColumn += parentFont;
                        // The column cursor, advanced by parentFont, is tested against limit to
                        // end the row.
                        if ((weightColumn < limit ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(50272))
                        {
                            break;
                        }
                        sourceColumn += PaneScopeAspectDesigner.HideSolution(50276);
                    }
                    weightRow += colorSet;
                    // The row cursor, advanced by colorSet, is tested against limit to end the
                    // window. Continuing resets the column and moves the source row on.
                    if ((weightRow < limit ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(50280))
                    {
                        break;
                    }
                    sourceColumn = column;
                    sourceRow += PaneScopeAspectDesigner.HideSolution(50284);
                }
                // Integer division, so a weightSum of zero throws DivideByZeroException.
                channels[PaneScopeAspectDesigner.HideSolution(50288)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(50292)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(50296)] /= weightSum;
                // Lower-bound checks, then upper-bound checks, for each of the three accumulators.
                if (channels[PaneScopeAspectDesigner.HideSolution(50300)] < PaneScopeAspectDesigner.HideSolution(50304)) channels[PaneScopeAspectDesigner.HideSolution(50308)] = PaneScopeAspectDesigner.HideSolution(50312);
                if (channels[PaneScopeAspectDesigner.HideSolution(50316)] < PaneScopeAspectDesigner.HideSolution(50320)) channels[PaneScopeAspectDesigner.HideSolution(50324)] = PaneScopeAspectDesigner.HideSolution(50328);
                if (channels[PaneScopeAspectDesigner.HideSolution(50332)] < PaneScopeAspectDesigner.HideSolution(50336)) channels[PaneScopeAspectDesigner.HideSolution(50340)] = PaneScopeAspectDesigner.HideSolution(50344);
                if (channels[PaneScopeAspectDesigner.HideSolution(50348)] > PaneScopeAspectDesigner.HideSolution(50352))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(50356)] = PaneScopeAspectDesigner.HideSolution(50360);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(50364)] > PaneScopeAspectDesigner.HideSolution(50368))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(50372)] = PaneScopeAspectDesigner.HideSolution(50376);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(50380)] > PaneScopeAspectDesigner.HideSolution(50384))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(50388)] = PaneScopeAspectDesigner.HideSolution(50392);
                }
                // The top term comes from a constant scaled by generatorCache, evaluated as ((k *
                // generatorCache + c) >> a) << b, so it is the same for every output. The three
                // accumulators are shifted into place and added.
                firstContainer[activeAddress] = (PaneScopeAspectDesigner.HideSolution(50396) * generatorCache + PaneScopeAspectDesigner.HideSolution(50400) >> PaneScopeAspectDesigner.HideSolution(50404) << PaneScopeAspectDesigner.HideSolution(50408)) + (channels[PaneScopeAspectDesigner.HideSolution(50412)] << PaneScopeAspectDesigner.HideSolution(50416)) + (channels[PaneScopeAspectDesigner.HideSolution(50420)] << PaneScopeAspectDesigner.HideSolution(50424)) + channels[PaneScopeAspectDesigner.HideSolution(50428)];
                activeAddress += PaneScopeAspectDesigner.HideSolution(50432);
                // Reassigned so that the next ReplaceConnection uses the returned object.
                this.currentNode = MenuItemTable.ToggleResource(this.currentNode);
                // Counts down one output per pass. The do-while test ends the loop.
                addressSet -= PaneScopeAspectDesigner.HideSolution(50436);
            } while (addressSet > PaneScopeAspectDesigner.HideSolution(50440));
        }

    }

}
