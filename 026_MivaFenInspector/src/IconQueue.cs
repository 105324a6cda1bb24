/*
 * Applies the same windowed weighted averaging as the other filters, but reads a byte array handed
 * to the constructor. The mapping from a column and a flipped row to an entry number is left to
 * the virtual GenerateResource. PublishServer does no coordinate clamping itself, so any bounds
 * handling belongs to an override. In the base class every position maps to one fixed entry. One
 * accumulator is scaled by generatorCache before packing, rather than during it.
 */
namespace MivaFen.Inspector
{
    internal class IconQueue : GroupInfo
    {
        protected byte[] userDataCount;
        protected int reasonHeader;
        protected int childId;
        /// <summary>
        /// Caller-supplied source bytes. Each entry number from GenerateResource is multiplied by a
        /// constant stride, and four fixed offsets are read from it.
        /// </summary>
        protected byte[] managerLength;
        /// <summary>
        /// Its masked bits are the right-shift applied to each weight product.
        /// </summary>
        protected int variableInstance = PaneScopeAspectDesigner.HideSolution(49708);
        /// <summary>
        /// The CommandTree supplies reasonHeader, childId and the ActivityTree bytes. The cast
        /// throws InvalidCastException for any other GenerateResource type.
        /// </summary>
        internal IconQueue(CommandTree firstContainer, MenuItemTable activeAddress, PageInvoker userDataDisposed, byte[] currentNode, byte addressSet)
        : base(firstContainer, activeAddress, userDataDisposed, addressSet)
        {
            previousContainer = PaneScopeAspectDesigner.HideSolution(49712);
            managerLength = currentNode;
            reasonHeader = firstContainer.FreeCommand;
            childId = firstContainer.AllocatePane;
            userDataCount = ((ActivityTree)firstContainer.GenerateResource).SaveActivator[PaneScopeAspectDesigner.HideSolution(49716)];
        }
        /// <summary>
        /// Maps a column and a flipped row to an entry number in managerLength. The base version
        /// returns a constant, so without an override every tap reads the same entry.
        /// </summary>
        internal virtual int GenerateResource(int firstContainer, int activeAddress)
        {
            return PaneScopeAspectDesigner.HideSolution(49340);
        }

        /// <summary>
        /// Empty hook for subclasses. PublishServer here does not call it.
        /// </summary>
        internal virtual void SearchAction(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet)
        {
        }

        /// <summary>
        /// Writes addressSet packed values into firstContainer, starting at activeAddress. The two
        /// coordinate parameters are overwritten in place.
        /// </summary>
        internal override void PublishServer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            // Primes the coordinate source with the offset start point and the count, before the
            // first ReplaceConnection.
            this.currentNode.SplitBookmark(userDataDisposed + timer, currentNode + managerInstance, addressSet);
            int[] channels = new int[PaneScopeAspectDesigner.HideSolution(49344)];
            int sampleIndex = PaneScopeAspectDesigner.HideSolution(49348);
            int scale = (int)nameSet.FormatPackage;
            int limit = scale << PaneScopeAspectDesigner.HideSolution(49352);
            int offsetX = scale * outputLength >> PaneScopeAspectDesigner.HideSolution(49356);
            int offsetY = scale * colorMap >> PaneScopeAspectDesigner.HideSolution(49360);
            int center = scale * outputLength + PaneScopeAspectDesigner.HideSolution(49364) >> PaneScopeAspectDesigner.HideSolution(49368);
            short[] weights = nameSet.CleanEditor;
            // The body runs once before the count is tested, so one value is written even for a
            // small count.
            do
            {
                // The fetched pair is shifted by queryHeader and addressMap and pulled back by the
                // window offsets.
                this.currentNode.ReplaceConnection(ref userDataDisposed, ref currentNode);
                userDataDisposed += queryHeader - offsetX;
                currentNode += addressMap - offsetY;
                channels[PaneScopeAspectDesigner.HideSolution(49372)] = channels[PaneScopeAspectDesigner.HideSolution(49376)] = channels[PaneScopeAspectDesigner.HideSolution(49380)] = channels[PaneScopeAspectDesigner.HideSolution(49384)] = PaneScopeAspectDesigner.HideSolution(49388);
                int row = currentNode >> PaneScopeAspectDesigner.HideSolution(49392);
                // The masked bits of the coordinate set the row cursor's start in the weight
                // table. The shifted value above gives the first row.
                int weightRow = (PaneScopeAspectDesigner.HideSolution(49396) - (currentNode & PaneScopeAspectDesigner.HideSolution(49400))) * colorSet >> PaneScopeAspectDesigner.HideSolution(49404);
                int weightSum = PaneScopeAspectDesigner.HideSolution(49408);
                int column = userDataDisposed >> PaneScopeAspectDesigner.HideSolution(49412);
                int weightColumn = (PaneScopeAspectDesigner.HideSolution(49416) - (userDataDisposed & PaneScopeAspectDesigner.HideSolution(49420))) * parentFont >> PaneScopeAspectDesigner.HideSolution(49424);
                int firstWeightColumn = weightColumn;
                // The first tap's entry is looked up before the loops. Later lookups happen only
                // after the column or row changes, so each tap uses the entry for its own
                // position.
                sampleIndex = GenerateResource(column, childId - row - PaneScopeAspectDesigner.HideSolution(49428));
                int sourceColumn = column;
                int sourceRow = row;
                for (;;)
                {
                    int rowWeight = weights[weightRow];
                    weightColumn = firstWeightColumn;
                    for (;;)
                    {
                        // The rounding constant is added before the shift, because + binds tighter
                        // than >>.
                        int weight = rowWeight * weights[weightColumn] + PaneScopeAspectDesigner.HideSolution(49432) >> (variableInstance & PaneScopeAspectDesigner.HideSolution(49436));
                        // GenerateResource returns an entry number, not a byte offset. The stride
                        // multiplication turns it into one before each fixed offset is added.
                        channels[PaneScopeAspectDesigner.HideSolution(49440)] += managerLength[sampleIndex * PaneScopeAspectDesigner.HideSolution(49444)] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(49448)] += managerLength[sampleIndex * PaneScopeAspectDesigner.HideSolution(49452) + PaneScopeAspectDesigner.HideSolution(49456)] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(49460)] += managerLength[sampleIndex * PaneScopeAspectDesigner.HideSolution(49464) + PaneScopeAspectDesigner.HideSolution(49468)] * weight;
                        channels[PaneScopeAspectDesigner.HideSolution(49472)] += managerLength[sampleIndex * PaneScopeAspectDesigner.HideSolution(49476) + PaneScopeAspectDesigner.HideSolution(49480)] * weight;
                        // Accumulating the same weights lets the division after the loops
                        // normalise the result.
                        weightSum += weight;
                        weightColumn += parentFont;
                        // The column cursor's comparison with limit ends the row, before the
                        // column advances, so no lookup is made past the last tap.
                        if ((weightColumn < limit ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49484))
                        {
                            break;
                        }
                        sourceColumn += PaneScopeAspectDesigner.HideSolution(49488);
                        // Looks up the next column's entry. The row is flipped against childId, as
                        // in the first lookup.
                        sampleIndex = GenerateResource(sourceColumn, childId - sourceRow - PaneScopeAspectDesigner.HideSolution(49492));
                    }
                    weightRow += colorSet;
                    if ((weightRow < limit ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(49496))
                    {
                        break;
                    }
                    // Starting a new row resets the column to the window's first column and looks
                    // up that entry.
                    sourceColumn = column;
                    sourceRow += PaneScopeAspectDesigner.HideSolution(49500);
                    sampleIndex = GenerateResource(sourceColumn, childId - sourceRow - PaneScopeAspectDesigner.HideSolution(49504));
                }
                // Integer division, so a zero weightSum throws DivideByZeroException.
                channels[PaneScopeAspectDesigner.HideSolution(49508)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(49512)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(49516)] /= weightSum;
                channels[PaneScopeAspectDesigner.HideSolution(49520)] /= weightSum;
                // Lower-bound checks on all four accumulators.
                if (channels[PaneScopeAspectDesigner.HideSolution(49524)] < PaneScopeAspectDesigner.HideSolution(49528)) channels[PaneScopeAspectDesigner.HideSolution(49532)] = PaneScopeAspectDesigner.HideSolution(49536);
                if (channels[PaneScopeAspectDesigner.HideSolution(49540)] < PaneScopeAspectDesigner.HideSolution(49544)) channels[PaneScopeAspectDesigner.HideSolution(49548)] = PaneScopeAspectDesigner.HideSolution(49552);
                if (channels[PaneScopeAspectDesigner.HideSolution(49556)] < PaneScopeAspectDesigner.HideSolution(49560)) channels[PaneScopeAspectDesigner.HideSolution(49564)] = PaneScopeAspectDesigner.HideSolution(49568);
                if (channels[PaneScopeAspectDesigner.HideSolution(49572)] < PaneScopeAspectDesigner.HideSolution(49576)) channels[PaneScopeAspectDesigner.HideSolution(49580)] = PaneScopeAspectDesigner.HideSolution(49584);
                if (channels[PaneScopeAspectDesigner.HideSolution(49588)] > PaneScopeAspectDesigner.HideSolution(49592))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(49596)] = PaneScopeAspectDesigner.HideSolution(49600);
                }
                // One accumulator is scaled by generatorCache and rounded here, ahead of the
                // remaining upper-bound checks. The packing below therefore only shifts and adds.
                channels[PaneScopeAspectDesigner.HideSolution(49604)] = channels[PaneScopeAspectDesigner.HideSolution(49608)] * generatorCache + PaneScopeAspectDesigner.HideSolution(49612) >> PaneScopeAspectDesigner.HideSolution(49616);
                if (channels[PaneScopeAspectDesigner.HideSolution(49620)] > PaneScopeAspectDesigner.HideSolution(49624))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(49628)] = PaneScopeAspectDesigner.HideSolution(49632);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(49636)] > PaneScopeAspectDesigner.HideSolution(49640))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(49644)] = PaneScopeAspectDesigner.HideSolution(49648);
                }
                if (channels[PaneScopeAspectDesigner.HideSolution(49652)] > PaneScopeAspectDesigner.HideSolution(49656))
                {
                    channels[PaneScopeAspectDesigner.HideSolution(49660)] = PaneScopeAspectDesigner.HideSolution(49664);
                }
                // Shifts each accumulator into its position in the destination int and adds them
                // together.
                firstContainer[activeAddress] = (channels[PaneScopeAspectDesigner.HideSolution(49668)] << PaneScopeAspectDesigner.HideSolution(49672)) + (channels[PaneScopeAspectDesigner.HideSolution(49676)] << PaneScopeAspectDesigner.HideSolution(49680)) + (channels[PaneScopeAspectDesigner.HideSolution(49684)] << PaneScopeAspectDesigner.HideSolution(49688)) + channels[PaneScopeAspectDesigner.HideSolution(49692)];
                activeAddress += PaneScopeAspectDesigner.HideSolution(49696);
                // Reassigned so that the next ReplaceConnection uses the returned object.
                this.currentNode = MenuItemTable.ToggleResource(this.currentNode);
                // Counts down one output per pass.
                addressSet -= PaneScopeAspectDesigner.HideSolution(49700);
            } while (addressSet > PaneScopeAspectDesigner.HideSolution(49704));
        }

    }

}
