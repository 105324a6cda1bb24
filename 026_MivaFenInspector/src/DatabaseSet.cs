/*
 * Computes up to two check characters for a string using a table of weighted symbols. CopyAssembly
 * reads scalar settings and a run of symbol records from PaneScopeAspectDesigner, and AddSymbol
 * stores each record in previousVariable, keyed by character. SplitTeltanex then uses that table
 * for two weighted-sum passes. The first result is appended to the text before the second pass
 * runs, so the second check character depends on the first. CopyAssembly must have filled the
 * table before SplitTeltanex can find any entries.
 */
namespace MivaFen.Inspector
{
    public class DatabaseSet : ActionHelper
    {
        public DatabaseSet()
        {
        }

        /// <summary>
        /// Runs the parameterless constructor first, then stores the given value in DeleteOptions.
        /// </summary>
        public DatabaseSet(string firstContainer)
                                                        : this()
        {
            DeleteOptions = firstContainer;
        }

        /// <summary>
        /// Loads the settings SplitTeltanex depends on: fontMap decides whether check characters
        /// are produced at all, and the AddSymbol calls fill the lookup table.
        /// </summary>
        protected override void CopyAssembly()
        {
            activeReason = (char)PaneScopeAspectDesigner.HideSolution(1282115);
            syncObject = (char)PaneScopeAspectDesigner.HideSolution(1282119);
            currentManager = ImageOptionsAspectDesigner.BuildDomain(54083);
            fontMap = PaneScopeAspectDesigner.HideSolution(1282123) != 0;
            colorToken = PaneScopeAspectDesigner.ReduceAspect(1282127);
            // Each offset marks one symbol record in the data read through
            // PaneScopeAspectDesigner, so the offsets must match that data's layout exactly.
            AddSymbol(1282135);
            AddSymbol(1282158);
            AddSymbol(1282181);
            AddSymbol(1282204);
            AddSymbol(1282227);
            AddSymbol(1282250);
            AddSymbol(1282273);
            AddSymbol(1282296);
            AddSymbol(1282319);
            AddSymbol(1282342);
            AddSymbol(1282365);
            AddSymbol(1282388);
            AddSymbol(1282411);
            AddSymbol(1282434);
            AddSymbol(1282457);
            AddSymbol(1282480);
            AddSymbol(1282503);
            AddSymbol(1282526);
            AddSymbol(1282549);
            AddSymbol(1282572);
            AddSymbol(1282595);
            AddSymbol(1282618);
            AddSymbol(1282641);
            AddSymbol(1282664);
            AddSymbol(1282687);
            AddSymbol(1282710);
            AddSymbol(1282733);
            AddSymbol(1282756);
            AddSymbol(1282779);
            AddSymbol(1282802);
            AddSymbol(1282825);
            AddSymbol(1282848);
            AddSymbol(1282871);
            AddSymbol(1282894);
            AddSymbol(1282917);
            AddSymbol(1282940);
            AddSymbol(1282963);
            AddSymbol(1282986);
            AddSymbol(1283009);
            AddSymbol(1283032);
            AddSymbol(1283055);
            AddSymbol(1283078);
            AddSymbol(1283101);
            AddSymbol(1283124);
            AddSymbol(1283147);
            AddSymbol(1283171);
            AddSymbol(1283194);
            AddSymbol(1283217);
            AddSymbol(1283240);
        }

        /// <summary>
        /// Reads one record laid out as three ints (key, value, weight), a pattern length, and then
        /// that many pattern bytes starting at offset + 16.
        /// </summary>
        private void AddSymbol(int offset)
        {
            int key = PaneScopeAspectDesigner.HideSolution(offset);
            int value = PaneScopeAspectDesigner.HideSolution(offset + 4);
            int weight = PaneScopeAspectDesigner.HideSolution(offset + 8);
            byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(offset + 12)];
            PaneScopeAspectDesigner.SplitBookmark(pattern, offset + 16);
            previousVariable[(char)key] = new ComponentAttribute((char)value, weight, pattern);
        }

        protected internal override char[] SplitTeltanex()
        {
            // When fontMap is false, no check characters are computed and the caller receives
            // null.
            if (fontMap)
            {
                char[] bitmap = new char[PaneScopeAspectDesigner.HideSolution(1283263)];
                int index = PaneScopeAspectDesigner.HideSolution(1283267);
                // Only characters that have an entry in previousVariable add to the sums; any
                // other character contributes nothing.
                string buffer = DeleteResource(versionMap);
                int length = buffer.Length;
                for (int i = PaneScopeAspectDesigner.HideSolution(1283271); i < length; i += PaneScopeAspectDesigner.HideSolution(1283287))
                {
                    // The weight depends on the position counted from the end, length - i, reduced
                    // by a modulus. A zero remainder is replaced by a fixed value so that no
                    // visited position gets a weight of zero.
                    int dim = (length - i) % PaneScopeAspectDesigner.HideSolution(1283275);
                    if (dim == PaneScopeAspectDesigner.HideSolution(1283279))
                    {
                        dim = PaneScopeAspectDesigner.HideSolution(1283283);
                    }

                    ComponentAttribute tuple = previousVariable[buffer[i]];
                    if (tuple != null)
                    {
                        index = index + tuple.ReduceAspect * dim;
                    }
                }

                // The weighted sum is reduced to a range, and UpdateStream maps that index to a
                // character.
                index = index % PaneScopeAspectDesigner.HideSolution(1283291);
                char currCh = UpdateStream(index);
                // A character at or below the threshold is discarded, its slot in bitmap keeps the
                // default '\0', and the second pass then runs over the unchanged text.
                if (currCh > (uint)PaneScopeAspectDesigner.HideSolution(1283295))
                {
                    bitmap[PaneScopeAspectDesigner.HideSolution(1283299)] = currCh;
                    // Appending the first check character makes the second sum cover it too.
                    buffer = buffer + currCh;
                }

                // The second pass repeats the first with its own start, modulus and step values,
                // read from PaneScopeAspectDesigner.
                index = PaneScopeAspectDesigner.HideSolution(1283303);
                length = buffer.Length;
                for (int i = PaneScopeAspectDesigner.HideSolution(1283307); i < length; i += PaneScopeAspectDesigner.HideSolution(1283323))
                {
                    int dim = (length - i) % PaneScopeAspectDesigner.HideSolution(1283311);
                    if (dim == PaneScopeAspectDesigner.HideSolution(1283315))
                    {
                        dim = PaneScopeAspectDesigner.HideSolution(1283319);
                    }

                    ComponentAttribute tuple = previousVariable[buffer[i]];
                    if (tuple != null)
                    {
                        index = index + tuple.ReduceAspect * dim;
                    }
                }

                index = index % PaneScopeAspectDesigner.HideSolution(1283327);
                char prevCh = UpdateStream(index);
                if (prevCh > (uint)PaneScopeAspectDesigner.HideSolution(1283331))
                {
                    bitmap[PaneScopeAspectDesigner.HideSolution(1283335)] = prevCh;
                }

                // The array size also comes from the data, and any slot that was not filled stays
                // '\0'.
                return bitmap;
            }
            else
            {
                return null;
            }
        }
    }
}
