/*
 * Parses a class-based chained contextual substitution subtable from a stream and applies it to
 * glyph arrays. OpenTeltanex reads the header at the stream's current position. It then seeks to
 * each offset, counted from that start, to load the coverage table, three class definition tables
 * and nested rule sets of ProcessAttribute rules. SplitPartition walks the glyph array once: a
 * covered glyph picks a rule set by its input class, and the first rule whose input, backtrack and
 * lookahead class sequences all match emits glyphs mapped through lookups taken from LoadSolution.
 * AllocateStore answers coverage queries through the same coverage table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents chained contextual substitution subtable.
    /// </summary>
    /// <remarks>
    /// Used in glyph substitution layout.
    /// </remarks>
    internal class LineEventArgs : ActivatorTree
    {
        /// <summary>
        /// Coverage table. SplitPartition only tries rules at glyphs it covers, and AllocateStore
        /// delegates to it. It stays null when the coverage offset is zero.
        /// </summary>
        private SolutionSet lockInstance;
        /// <summary>
        /// Class definitions used to classify backtrack, input and lookahead glyphs respectively;
        /// each stays null when its offset is zero.
        /// </summary>
        private ActivatorList fontInitialized;
        private ActivatorList colorCollection;
        private ActivatorList previousHandler;
        /// <summary>
        /// Rule sets indexed by the input class of the current glyph; an entry is null when its
        /// rule set offset is zero.
        /// </summary>
        private ProcessAttribute[][] previousWrapper;

        /// <summary>
        /// Initializes new instance of the <see cref="LineEventArgs"/> class.
        /// </summary>
        internal LineEventArgs()
        {
        }

        /// <summary>
        /// Gets coverage table.
        /// </summary>
        internal SolutionSet ShowFile
        {
            get { return this.lockInstance; }
        }

        /// <summary>
        /// Gets backtrack class definition table.
        /// </summary>
        internal ActivatorList ChangeDatabase
        {
            get { return this.fontInitialized; }
        }

        /// <summary>
        /// Gets input class definition table.
        /// </summary>
        internal ActivatorList SortTeltanex
        {
            get { return this.colorCollection; }
        }

        /// <summary>
        /// Gets lookahead class definition table.
        /// </summary>
        internal ActivatorList SaveIcon
        {
            get { return this.previousHandler; }
        }

        /// <summary>
        /// Gets chained contextual substitution rules.
        /// </summary>
        internal ProcessAttribute[][] OrderGroup
        {
            get { return this.previousWrapper; }
        }

        /// <summary>
        /// Builds chain contextual subtable.
        /// </summary>
        /// <param name="addressInstance">Data source.</param>
        internal static LineEventArgs OpenTeltanex(Stream addressInstance)
        {
            // Parse subtable header.

            Int64 origin = addressInstance.Position;

            LineEventArgs subtable = new LineEventArgs();

            subtable.variableCollection = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Substitution format.

            UInt16 flagClick = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Coverage offset.
            UInt16 indexBuild = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Backtrack class definition offset.
            UInt16 groupTree = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Input class definition offset.
            UInt16 aheadTree = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Lookahead class definition offset.
            UInt16 layerCustomer = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Rule set count.
            ushort[] replaceFlow = new UInt16[layerCustomer]; // Rule set offsets.

            OtfTable.CloseDialog(addressInstance, replaceFlow, ref subtable.isValid);

            // Every offset is added to origin, where the header began, so the stream must sit at
            // the subtable start on entry; a zero offset means the table is absent and its field
            // stays null.
            if (flagClick > 0)
            {
                Int64 finishBatch = addressInstance.Seek(origin + flagClick, SeekOrigin.Begin);

                subtable.lockInstance = SolutionSet.BuildComponent(addressInstance); // Coverage table.
            }

            if (indexBuild > 0)
            {
                Int64 promptDelete = addressInstance.Seek(origin + indexBuild, SeekOrigin.Begin);

                subtable.fontInitialized = ActivatorList.BuildComponent(addressInstance); // Backtrack class definition.
            }

            if (groupTree > 0)
            {
                Int64 secondParse = addressInstance.Seek(origin + groupTree, SeekOrigin.Begin);

                subtable.colorCollection = ActivatorList.BuildComponent(addressInstance); // Input class definition.
            }

            if (aheadTree > 0)
            {
                Int64 mainIntegration = addressInstance.Seek(origin + aheadTree, SeekOrigin.Begin);

                subtable.previousHandler = ActivatorList.BuildComponent(addressInstance); // Lookahead class definition.
            }

            // One slot per rule set offset; slots whose offset is zero stay null, which
            // SplitPartition checks before use.
            subtable.previousWrapper = new ProcessAttribute[layerCustomer][];

            for (int i = 0; i < layerCustomer; i++)
            {
                if (replaceFlow[i] != 0)
                {
                    // Parse substitution rule set.

                    Int64 bpartitionProcess = addressInstance.Seek(origin + replaceFlow[i], SeekOrigin.Begin);

                    // A rule set is a rule count followed by that many rule offsets relative to
                    // the rule set itself, hence origin + replaceFlow[i] + processPerform[n]
                    // below.
                    UInt16 layerContainer = OtfTable.BuildStream(addressInstance, ref subtable.isValid);

                    ushort[] processPerform = new UInt16[layerContainer];

                    OtfTable.CloseDialog(addressInstance, processPerform, ref subtable.isValid);

                    subtable.previousWrapper[i] = new ProcessAttribute[layerContainer];

                    for (int n = 0; n < layerContainer; n++)
                    {
                        Int64 helpInitialized = addressInstance.Seek(origin + replaceFlow[i] + processPerform[n], SeekOrigin.Begin);

                        subtable.previousWrapper[i][n] = ProcessAttribute.BuildComponent(addressInstance);
                    }
                }
            }

            return subtable;
        }

        /// <summary>
        /// Performs contextual chained substitution over glyph sequence.
        /// </summary>
        /// <param name="addressInstance">Glyph sequences.</param>
        internal override ushort[] SplitPartition(params UInt16[] addressInstance)
        {
            // Output goes into a list because a matched rule may emit a different number of glyphs
            // than it consumes.
            List<UInt16> columnInterface = new List<UInt16>(addressInstance.Length);

            for (int itemInHash = 0; itemInHash < addressInstance.Length; itemInHash++)
            {
                bool moveMemory = false;

                // Only coverage membership matters here; the coverage index itself is not used to
                // choose the rule set.
                int localSecond = lockInstance.SortLine(addressInstance[itemInHash]);

                if (localSecond != -1)
                {
                    // The rule set is chosen by the current glyph's input class; the bounds and
                    // null checks skip classes that have no rule set.
                    int viewItem = colorCollection.ViewTemplate(addressInstance[itemInHash]);

                    if (viewItem != -1 && viewItem < previousWrapper.Length && previousWrapper[viewItem] != null)
                    {
                        // Rules are tried in stored order, and the first full match wins through
                        // the break below.
                        foreach (ProcessAttribute itemOperations in previousWrapper[viewItem])
                        {
                            // Check input sequence.

                            int positionSecond = 0;
                            int selectedCustomer = itemInHash + 1;

                            // ClearProcess holds one fewer entry than the rule's glyph count, so
                            // matching starts at the second glyph. Running off the array leaves
                            // positionSecond short and the rule fails. Example: ClearProcess {5,
                            // 7} needs glyphs at itemInHash+1 and +2 to have input classes 5 and
                            // 7.
                            for (; selectedCustomer < addressInstance.Length && positionSecond < itemOperations.ClearProcess.Length; selectedCustomer++, positionSecond++)
                            {
                                viewItem = colorCollection.ViewTemplate(addressInstance[selectedCustomer]);

                                if (viewItem != itemOperations.ClearProcess[positionSecond])
                                {
                                    break;
                                }
                            }

                            if (positionSecond == itemOperations.ClearProcess.Length)
                            {
                                // Check backtrack sequence.

                                positionSecond = 0;
                                selectedCustomer = itemInHash - 1;

                                // Backtrack walks leftward, so AllocateMemory[0] is compared with
                                // the backtrack class of the nearest preceding glyph.
                                for (; selectedCustomer >= 0 && positionSecond < itemOperations.AllocateMemory.Length; selectedCustomer--, positionSecond++)
                                {
                                    viewItem = fontInitialized.ViewTemplate(addressInstance[selectedCustomer]);

                                    if (viewItem != itemOperations.AllocateMemory[positionSecond])
                                    {
                                        break;
                                    }
                                }


                                if (positionSecond == itemOperations.AllocateMemory.Length)
                                {
                                    // Check lookahead sequence.

                                    positionSecond = 0;
                                    // Lookahead begins right after the last input glyph. Example:
                                    // at index 3 with two ClearProcess entries, input spans 3..5
                                    // and lookahead starts at 6.
                                    selectedCustomer = itemInHash + itemOperations.ClearProcess.Length + 1;

                                    for (; selectedCustomer < addressInstance.Length && positionSecond < itemOperations.QuoteRegistry.Length; selectedCustomer++, positionSecond++)
                                    {
                                        viewItem = previousHandler.ViewTemplate(addressInstance[selectedCustomer]);

                                        if (viewItem != itemOperations.QuoteRegistry[positionSecond])
                                        {
                                            break;
                                        }
                                    }

                                    if (positionSecond == itemOperations.QuoteRegistry.Length)
                                    {
                                        // Perform rule substitutions.

                                        int[] policyValidate = itemOperations.BatchBuildMemory;

                                        // BatchBuildMemory holds two ints per record, a sequence
                                        // index then a lookup index, hence the step of 2.
                                        for (positionSecond = 0; positionSecond < policyValidate.Length; positionSecond += 2)
                                        {
                                            int selector = policyValidate[positionSecond];
                                            int sourceCollection = policyValidate[positionSecond + 1];

                                            // Index 0 is the current glyph and ClearProcess.Length
                                            // the last input glyph. Because the input matched
                                            // completely, itemInHash + selector stays inside the
                                            // array.
                                            if (selector < 0 || selector > itemOperations.ClearProcess.Length)
                                            {
                                                continue;
                                            }

                                            // Glyphs are read from the unmodified input, so each
                                            // record sees the original glyph even when an earlier
                                            // record targeted the same position.
                                            int waitTime = (selector == 0) ? addressInstance[itemInHash] : addressInstance[itemInHash + selector];

                                            OptionsAttribute lookup = null;

                                            try
                                            {
                                                // A lookup index outside the list, or an entry that
                                                // is not an OptionsAttribute, leaves lookup null,
                                                // and the glyph is emitted unchanged.
                                                lookup = LoadSolution.ReduceForm.CloseAssembly[sourceCollection] as OptionsAttribute;
                                            }
                                            catch (ArgumentOutOfRangeException)
                                            {
                                            }
                                            catch (IndexOutOfRangeException)
                                            {
                                            }

                                            if (lookup != null)
                                            {
                                                waitTime = lookup.LoadWindow(waitTime);
                                            }

                                            // Each in-range record appends exactly one glyph, so
                                            // the emitted count equals the number of such records
                                            // rather than the matched span length.
                                            columnInterface.Add((ushort)waitTime);
                                        }

                                        moveMemory = true;

                                        // Skips the consumed input glyphs, and the for loop's
                                        // increment then moves to the first glyph after the match.
                                        // Example: a match at 2 with two ClearProcess entries sets
                                        // itemInHash to 4, and the next iteration reads index 5.
                                        itemInHash += itemOperations.ClearProcess.Length;

                                        break;
                                    }
                                }
                            }
                        }


                    }
                }

                // Uncovered or unmatched glyphs pass through unchanged.
                if (!moveMemory)
                {
                    columnInterface.Add(addressInstance[itemInHash]);
                }
            }

            return columnInterface.ToArray();
        }

        /// <summary>
        /// Checks if substitution subtable applied to glyph substitution.
        /// </summary>
        /// <param name="addressInstance">Glyph ID.</param>
        internal override bool AllocateStore(int addressInstance)
        {
            // A glyph counts as handled by this subtable when the coverage table contains it.
            return lockInstance.AllocateStore(addressInstance);
        }

        public override string ToString()
        {
            return FileCollection.DetachQueue(130787);
        }
    }
}
