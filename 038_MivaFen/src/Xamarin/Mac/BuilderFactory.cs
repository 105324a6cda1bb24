/*
 * Walks a list of entries and, for each pair found by a layout iterator, applies a value read from
 * the stored SelectionAttribute to the positions array. The constructor fixes that lookup source
 * and a flag that picks one of two modes: give the whole value to the second entry, or split it
 * across both entries. The horizontal test on the list decides which position fields change.
 * Optional scaling goes through the font that is passed in.
 */
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Xamarin.Mac
{
  internal class BuilderFactory
  {
        private SelectionAttribute previousFilter;
        private bool firstValues;
        
        internal BuilderFactory(SelectionAttribute previousFilter, bool firstValues)
        {
            this.previousFilter = previousFilter;
            this.firstValues = firstValues;
        }

        /// <summary>
        /// The parameters reuse the field names, so the bare names here mean the arguments, and
        /// this. reaches the fields. lockHandle is both the mask tested against each entry and the
        /// value handed to FreeServer.
        /// </summary>
        internal void IncreaseTreeNode(OtfFont previousFilter, ConnectionList firstValues, int lockHandle, bool nextPath)
        {
            firstValues.ChangeSolution(0, -1);
            XmlFileLayout layout = new XmlFileLayout(1, previousFilter, firstValues, null);
            layout.FreeServer(lockHandle, true);
            layout.BuildControl(8);
            CommandList iterator = layout.GeneratePlugin;
            bool isHorizontal = NetworkType.DisconnectPartition(firstValues.ResolvePlugin.firstValues);
            int count = firstValues.PrintForm;
            ControlSettings[] glyphs = firstValues.OrderSymbol;
            PageResolver[] positions = firstValues.OpenOutline;
            int index = 0;

            while (index < count)
            {
                // Entries that share no bit with the mask are passed over without a lookup.
                if ((glyphs[index].OrderBuilder & lockHandle) == 0)
                {
                    index++;
                    continue;
                }

                iterator.DisposeMenuItem(index);
                int[] skipped = new int[1];
                if (!iterator.OrderBuilder(skipped))
                {
                    index++;
                    continue;
                }

                int first = index;
                int second = iterator.InsertNetwork;
                // second is the partner index the iterator found after skipping. A zero result
                // leaves both entries untouched.
                short kerning = this.previousFilter.ShowPlugin(glyphs[first].InsertResource, glyphs[second].InsertResource);
                if (kerning != 0)
                {
                    if (isHorizontal)
                    {
                        if (nextPath)
                        {
                            kerning = (short)previousFilter.RemoveTextFile(kerning);
                        }

                        if (this.firstValues)
                        {
                            positions[second].DisposeMenuItem = kerning;
                            firstValues.propStorePosition |= 8;
                        }
                        else
                        {
                            // The shift rounds down, so an odd value puts the extra unit on the
                            // second entry: 7 gives 3 and 4, and -5 gives -3 and -2.
                            int firstHalf = kerning >> 1;
                            int secondHalf = kerning - firstHalf;
                            positions[first].SearchDeployment += firstHalf;
                            positions[second].SearchDeployment += secondHalf;
                            positions[second].DisconnectPartition += secondHalf;
                        }
                    }
                    else
                    {
                        if (nextPath)
                        {
                            kerning = (short)previousFilter.ExtractFunction(kerning);
                        }

                        if (this.firstValues)
                        {
                            positions[second].DisconnectPartition = kerning;
                            firstValues.propStorePosition |= 8;
                        }
                        else
                        {
                            int firstHalf = kerning >> 1;
                            int secondHalf = kerning - firstHalf;
                            positions[first].ClonePackage += firstHalf;
                            positions[second].ClonePackage += secondHalf;
                            positions[second].DisposeMenuItem += secondHalf;
                        }
                    }

                    firstValues.DeployProcess(first, second + 1);
                }

                // Resuming at the partner lets that entry start the next pair.
                index = iterator.InsertNetwork;
            }
        }
  }
}
