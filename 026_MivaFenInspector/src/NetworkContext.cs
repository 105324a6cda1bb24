/*
 * Resamples a byte buffer of four-channel samples into packed integers by summing kernel-weighted
 * samples. The constructor keeps the source bytes and two size values from a DatabaseCollection.
 * ExtractContext then takes each output in turn: the helper held in this.previousId supplies a
 * source coordinate, the samples around it are summed with row and column kernel taps, and the
 * four sums are normalized, clamped and packed into one int. UncheckBookmark turns a column and a
 * mirrored row into a sample index, so subclasses decide the buffer layout. The base version of
 * UncheckBookmark returns a fixed value.
 */
namespace MivaFen.Inspector
{
    internal class NetworkContext : AddinHelper
    {
        protected byte[] colorDisposed;
        protected int caption;
        protected int cancelCache;
        /// <summary>
        /// Source bytes read by ExtractContext. Each read indexes this array by sampleIndex times a
        /// stride plus a per-channel offset.
        /// </summary>
        protected byte[] filterHandle;
        /// <summary>
        /// Masked and used as the right shift that scales each product of two kernel taps back
        /// down.
        /// </summary>
        protected int variableHeader = AssemblyTypePageScope.ToggleSolution(36324);
        /// <summary>
        /// Requires reasonMap.GenerateAssistant to be a DirectoryLayout. For any other type the
        /// as-cast yields null and the indexer on the next line would throw.
        /// </summary>
        internal NetworkContext(DatabaseCollection reasonMap, DiskHelper childGenerator, DatabaseInvoker propStoreAvailable, byte[] previousId, byte outputMap) : base(reasonMap, childGenerator, propStoreAvailable, outputMap)
        {
            pathCollection = AssemblyTypePageScope.ToggleSolution(36328);
            filterHandle = previousId;
            caption = reasonMap.SplitBookmark;
            // Rows are mirrored against this value: every sample lookup passes cancelCache minus
            // the row.
            cancelCache = reasonMap.BuildAspect;
            colorDisposed = ((object)reasonMap.GenerateAssistant as DirectoryLayout).UnregisterPackage[AssemblyTypePageScope.ToggleSolution(36332)];
        }
        /// <summary>
        /// Maps a column and a mirrored row to the sample index used to read filterHandle. The base
        /// version ignores both arguments.
        /// </summary>
        internal virtual int UncheckBookmark(int reasonMap, int childGenerator)
        {
            return AssemblyTypePageScope.ToggleSolution(35956);
        }
        /// <summary>
        /// The base version does nothing.
        /// </summary>
        internal virtual void UpdateDockingPane(int reasonMap, int childGenerator, int propStoreAvailable, int previousId, byte[] outputMap)
        {
        }
        /// <summary>
        /// Writes outputMap packed values into reasonMap starting at childGenerator. The do-while
        /// runs its body once even when outputMap is already at or below the loop bound.
        /// </summary>
        internal override void ExtractContext(int[] reasonMap, int childGenerator, int propStoreAvailable, int previousId, int outputMap)
        {
            // The start position is shifted by cancelPosition and managerSet before being passed,
            // with the count, to this.previousId. ReduceStub then yields each coordinate from that
            // helper.
            this.previousId.PublishAddin(propStoreAvailable + cancelPosition, previousId + managerSet, outputMap);
            int[] channels = new int[AssemblyTypePageScope.ToggleSolution(35960)];
            int sampleIndex = AssemblyTypePageScope.ToggleSolution(35964);
            int scale = (int)variableCount.InsertSolution;
            // Kernel tap indices stop once they reach this bound, which scales with the kernel's
            // scale value.
            int limit = scale << AssemblyTypePageScope.ToggleSolution(35968);
            // These offsets, scaled by generatorSet and cancelCollection, move each coordinate
            // back so the taps sit around the sample rather than after it.
            int offsetX = scale * generatorSet >> AssemblyTypePageScope.ToggleSolution(35972);
            int offsetY = scale * cancelCollection >> AssemblyTypePageScope.ToggleSolution(35976);
            int rounding = scale * generatorSet + AssemblyTypePageScope.ToggleSolution(35980) >> AssemblyTypePageScope.ToggleSolution(35984);
            short[] kernel = variableCount.CleanConfig;
            do
            {
                this.previousId.ReduceStub(ref propStoreAvailable, ref previousId);
                propStoreAvailable += optionsMap - offsetX;
                previousId += lastUri - offsetY;
                int firstSlot = AssemblyTypePageScope.ToggleSolution(35988);
                int secondSlot = AssemblyTypePageScope.ToggleSolution(35992);
                int thirdSlot = AssemblyTypePageScope.ToggleSolution(35996);
                int startValue;
                // The four accumulators are reset for every output, so sums never carry over
                // between outputs.
                channels[AssemblyTypePageScope.ToggleSolution(36000)] = startValue = AssemblyTypePageScope.ToggleSolution(36004);
                channels[thirdSlot] = startValue;
                channels[secondSlot] = startValue;
                channels[firstSlot] = startValue;
                int rowStart = previousId >> AssemblyTypePageScope.ToggleSolution(36008);
                // A shift and a mask split the coordinate into a whole row and a remainder. The
                // remainder, scaled by the tap step currentGenerator, picks the first row tap, so
                // different remainders use different phases of the same kernel.
                int rowKernel = (AssemblyTypePageScope.ToggleSolution(36012) - (previousId & AssemblyTypePageScope.ToggleSolution(36016))) * currentGenerator >> AssemblyTypePageScope.ToggleSolution(36020);
                int weightSum = AssemblyTypePageScope.ToggleSolution(36024);
                int columnStart = propStoreAvailable >> AssemblyTypePageScope.ToggleSolution(36028);
                int columnKernel = (AssemblyTypePageScope.ToggleSolution(36032) - (propStoreAvailable & AssemblyTypePageScope.ToggleSolution(36036))) * firstVariable >> AssemblyTypePageScope.ToggleSolution(36040);
                // Kept so that every row restarts its column taps at the same phase.
                int columnKernelStart = columnKernel;
                sampleIndex = UncheckBookmark(columnStart, cancelCache - rowStart - AssemblyTypePageScope.ToggleSolution(36044));
                int column = columnStart;
                int row = rowStart;
                // Both loops test their bound only after adding a tap, so at least one row and one
                // column are always summed. For example, with a start index of 3, a step of 4 and
                // a bound of 16, taps 3, 7, 11 and 15 are used, which gives four columns.
                for (; ; )
                {
                    int rowWeight = kernel[rowKernel];
                    columnKernel = columnKernelStart;
                    for (; ; )
                    {
                        // The weight is the product of one row tap and one column tap, so the
                        // kernel is separable.
                        int weight = rowWeight * kernel[columnKernel] + AssemblyTypePageScope.ToggleSolution(36048) >> (variableHeader & AssemblyTypePageScope.ToggleSolution(36052));
                        channels[AssemblyTypePageScope.ToggleSolution(36056)] += filterHandle[sampleIndex * AssemblyTypePageScope.ToggleSolution(36060)] * weight;
                        channels[AssemblyTypePageScope.ToggleSolution(36064)] += filterHandle[sampleIndex * AssemblyTypePageScope.ToggleSolution(36068) + AssemblyTypePageScope.ToggleSolution(36072)] * weight;
                        channels[AssemblyTypePageScope.ToggleSolution(36076)] += filterHandle[sampleIndex * AssemblyTypePageScope.ToggleSolution(36080) + AssemblyTypePageScope.ToggleSolution(36084)] * weight;
                        channels[AssemblyTypePageScope.ToggleSolution(36088)] += filterHandle[sampleIndex * AssemblyTypePageScope.ToggleSolution(36092) + AssemblyTypePageScope.ToggleSolution(36096)] * weight;
                        weightSum += weight;
                        columnKernel += firstVariable;
                        if ((columnKernel < limit ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(36100))
                        {
                            break;
                        }
                        column += AssemblyTypePageScope.ToggleSolution(36104);
                        sampleIndex = UncheckBookmark(column, cancelCache - row - AssemblyTypePageScope.ToggleSolution(36108));
                    }
                    rowKernel += currentGenerator;
                    if ((rowKernel < limit ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(36112))
                    {
                        break;
                    }
                    // Each new row moves down one step from the same starting column.
                    column = columnStart;
                    row += AssemblyTypePageScope.ToggleSolution(36116);
                    sampleIndex = UncheckBookmark(column, cancelCache - row - AssemblyTypePageScope.ToggleSolution(36120));
                }
                // Integer division by the summed weights normalizes the four channels. This
                // division throws if the weights sum to zero.
                channels[AssemblyTypePageScope.ToggleSolution(36124)] /= weightSum;
                channels[AssemblyTypePageScope.ToggleSolution(36128)] /= weightSum;
                channels[AssemblyTypePageScope.ToggleSolution(36132)] /= weightSum;
                channels[AssemblyTypePageScope.ToggleSolution(36136)] /= weightSum;
                if (channels[AssemblyTypePageScope.ToggleSolution(36140)] < AssemblyTypePageScope.ToggleSolution(36144)) channels[AssemblyTypePageScope.ToggleSolution(36148)] = AssemblyTypePageScope.ToggleSolution(36152);
                if (channels[AssemblyTypePageScope.ToggleSolution(36156)] < AssemblyTypePageScope.ToggleSolution(36160)) channels[AssemblyTypePageScope.ToggleSolution(36164)] = AssemblyTypePageScope.ToggleSolution(36168);
                if (channels[AssemblyTypePageScope.ToggleSolution(36172)] < AssemblyTypePageScope.ToggleSolution(36176)) channels[AssemblyTypePageScope.ToggleSolution(36180)] = AssemblyTypePageScope.ToggleSolution(36184);
                if (channels[AssemblyTypePageScope.ToggleSolution(36188)] < AssemblyTypePageScope.ToggleSolution(36192)) channels[AssemblyTypePageScope.ToggleSolution(36196)] = AssemblyTypePageScope.ToggleSolution(36200);
                if (channels[AssemblyTypePageScope.ToggleSolution(36204)] > AssemblyTypePageScope.ToggleSolution(36208))
                {
                    channels[AssemblyTypePageScope.ToggleSolution(36212)] = AssemblyTypePageScope.ToggleSolution(36216);
                }
                channels[AssemblyTypePageScope.ToggleSolution(36220)] = channels[AssemblyTypePageScope.ToggleSolution(36224)] * userDataAvailable + AssemblyTypePageScope.ToggleSolution(36228) >> AssemblyTypePageScope.ToggleSolution(36232);
                if (channels[AssemblyTypePageScope.ToggleSolution(36236)] > AssemblyTypePageScope.ToggleSolution(36240))
                {
                    channels[AssemblyTypePageScope.ToggleSolution(36244)] = AssemblyTypePageScope.ToggleSolution(36248);
                }
                if (channels[AssemblyTypePageScope.ToggleSolution(36252)] > AssemblyTypePageScope.ToggleSolution(36256))
                {
                    channels[AssemblyTypePageScope.ToggleSolution(36260)] = AssemblyTypePageScope.ToggleSolution(36264);
                }
                if (channels[AssemblyTypePageScope.ToggleSolution(36268)] > AssemblyTypePageScope.ToggleSolution(36272))
                {
                    channels[AssemblyTypePageScope.ToggleSolution(36276)] = AssemblyTypePageScope.ToggleSolution(36280);
                }
                // The four channels are shifted into separate bit ranges of a single int.
                reasonMap[childGenerator] = (channels[AssemblyTypePageScope.ToggleSolution(36284)] << AssemblyTypePageScope.ToggleSolution(36288)) + (channels[AssemblyTypePageScope.ToggleSolution(36292)] << AssemblyTypePageScope.ToggleSolution(36296)) + (channels[AssemblyTypePageScope.ToggleSolution(36300)] << AssemblyTypePageScope.ToggleSolution(36304)) + channels[AssemblyTypePageScope.ToggleSolution(36308)];
                childGenerator += AssemblyTypePageScope.ToggleSolution(36312);
                // The coordinate helper is replaced after each output, and the next pass reads
                // from the new one.
                this.previousId = DiskHelper.UnregisterIcon(this.previousId);
                outputMap -= AssemblyTypePageScope.ToggleSolution(36316);
            } while (outputMap > AssemblyTypePageScope.ToggleSolution(36320));
        }
    }
}
