/*
 * Parses a glyph-based chained contextual substitution subtable and applies it to glyph arrays.
 * OrderMethod reads the header at the stream's current position. It then loads the coverage table
 * and, for each rule set offset, a list of ConfigDesigner rules, resolving all offsets against the
 * subtable start. SplitPartition scans the glyph array and uses each glyph's coverage index to
 * pick a rule set. It compares literal glyph IDs for the input, backtrack and lookahead sequences.
 * On the first matching rule, it rewrites a copy of the matched glyphs through lookups from
 * LoadSolution and skips past them.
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
    internal class StubEditor : ActivatorTree
    {
        /// <summary>
        /// Coverage table; the index it returns for a glyph selects the rule set in activeCategory.
        /// It is null when the coverage offset is zero.
        /// </summary>
        private SolutionSet lockInstance;
        /// <summary>
        /// Rule sets parallel to coverage indices; a zero rule set offset leaves a null entry.
        /// </summary>
        private ConfigDesigner[][] activeCategory;

        /// <summary>
        /// Initializes new instance of the <see cref="StubEditor"/> class.
        /// </summary>
        internal StubEditor()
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
        /// Gets chained contextual substitution rules.
        /// </summary>
        internal ConfigDesigner[][] UncheckVector
        {
            get { return this.activeCategory; }
        }

        /// <summary>
        /// Builds chain contextual subtable.
        /// </summary>
        /// <param name="addressInstance">Data source.</param>
        internal static StubEditor OrderMethod(Stream addressInstance)
        {
            // Parse subtable header.

            Int64 origin = addressInstance.Position;

            StubEditor subtable = new StubEditor();

            subtable.variableCollection = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Substitution format.

            UInt16 checkConnection = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Coverage offset.
            UInt16 layerCustomer = OtfTable.BuildStream(addressInstance, ref subtable.isValid); // Rule set count.
            ushort[] replaceFlow = new UInt16[layerCustomer]; // Rule set offsets.

            OtfTable.CloseDialog(addressInstance, replaceFlow, ref subtable.isValid);

            // Offsets count from origin, the header start, so the stream must sit at the subtable
            // start on entry; a zero coverage offset leaves lockInstance null.
            if (checkConnection > 0)
            {
                Int64 finishBatch = addressInstance.Seek(origin + checkConnection, SeekOrigin.Begin);

                subtable.lockInstance = SolutionSet.BuildComponent(addressInstance); // Coverage table.
            }

            subtable.activeCategory = new ConfigDesigner[layerCustomer][];

            for (int i = 0; i < layerCustomer; i++)
            {
                if (replaceFlow[i] != 0)
                {
                    // Parse substitution rule set.

                    Int64 wrapperIntegration = addressInstance.Seek(origin + replaceFlow[i], SeekOrigin.Begin);

                    // Each rule set holds a rule count and rule offsets relative to the rule set,
                    // so each rule lies at origin + replaceFlow[i] + processPerform[n].
                    UInt16 layerContainer = OtfTable.BuildStream(addressInstance, ref subtable.isValid);

                    ushort[] processPerform = new UInt16[layerContainer];

                    OtfTable.CloseDialog(addressInstance, processPerform, ref subtable.isValid);

                    subtable.activeCategory[i] = new ConfigDesigner[layerContainer];

                    for (int n = 0; n < layerContainer; n++)
                    {
                        Int64 helpInitialized = addressInstance.Seek(origin + replaceFlow[i] + processPerform[n], SeekOrigin.Begin);

                        subtable.activeCategory[i][n] = ConfigDesigner.BuildComponent(addressInstance);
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
            // Each matched rule adds its whole matched sequence, so the output is as long as the
            // input.
            List<UInt16> columnInterface = new List<UInt16>(addressInstance.Length);

            for (int itemInHash = 0; itemInHash < addressInstance.Length; itemInHash++)
            {
                bool moveMemory = false;

                int localSecond = lockInstance.SortLine(addressInstance[itemInHash]);

                // Here the coverage index itself selects the rule set; an index out of range or a
                // null set means no rule applies.
                if (localSecond != -1 && localSecond < activeCategory.Length && activeCategory[localSecond] != null)
                {
                    foreach (ConfigDesigner itemOperations in activeCategory[localSecond])
                    {
                        // Check input sequence.

                        int positionSecond = 0;
                        int selectedCustomer = itemInHash + 1;

                        // Input glyph IDs are compared starting at the second glyph of the
                        // sequence, since the first is implied by coverage. Running out of input
                        // before ClearProcess is exhausted fails the rule.
                        while (selectedCustomer < addressInstance.Length && positionSecond < itemOperations.ClearProcess.Length)
                        {
                            if (addressInstance[selectedCustomer] != itemOperations.ClearProcess[positionSecond])
                            {
                                break;
                            }

                            selectedCustomer++;
                            positionSecond++;
                        }

                        if (positionSecond == itemOperations.ClearProcess.Length)
                        {
                            // Check backtrack sequence.

                            positionSecond = 0;
                            selectedCustomer = itemInHash - 1;

                            // Backtrack is stored nearest-first: AllocateMemory[0] is compared
                            // with the glyph just before itemInHash, moving left.
                            while (selectedCustomer >= 0 && positionSecond < itemOperations.AllocateMemory.Length)
                            {
                                if (addressInstance[selectedCustomer] != itemOperations.AllocateMemory[positionSecond])
                                {
                                    break;
                                }

                                selectedCustomer--;
                                positionSecond++;
                            }

                            if (positionSecond == itemOperations.AllocateMemory.Length)
                            {
                                // Check lookahead sequence.

                                positionSecond = 0;
                                // Lookahead starts after the last input glyph, at itemInHash +
                                // ClearProcess.Length + 1.
                                selectedCustomer = itemInHash + itemOperations.ClearProcess.Length + 1;

                                while (selectedCustomer < addressInstance.Length && positionSecond < itemOperations.QuoteRegistry.Length)
                                {
                                    if (addressInstance[selectedCustomer] != itemOperations.QuoteRegistry[positionSecond])
                                    {
                                        break;
                                    }

                                    selectedCustomer++;
                                    positionSecond++;
                                }

                                if (positionSecond == itemOperations.QuoteRegistry.Length)
                                {
                                    // Perform rule substitutions.

                                    int[] policyValidate = itemOperations.BatchBuildMemory;

                                    // The matched span is the current glyph plus
                                    // ClearProcess.Length following glyphs, and the completed
                                    // input match keeps Array.Copy in bounds. Example: itemInHash
                                    // 4 with ClearProcess {10, 11} copies indices 4..6.
                                    ushort[] sequenceGlyphs = new ushort[itemOperations.ClearProcess.Length + 1];
                                    Array.Copy(addressInstance, itemInHash, sequenceGlyphs, 0, sequenceGlyphs.Length);

                                    for (positionSecond = 0; positionSecond < policyValidate.Length; positionSecond += 2)
                                    {
                                        int selector = policyValidate[positionSecond];
                                        int sourceCollection = policyValidate[positionSecond + 1];

                                        // The sequence index must address the copied span,
                                        // 0..ClearProcess.Length; records outside it are skipped.
                                        if (selector < 0 || selector > itemOperations.ClearProcess.Length)
                                        {
                                            continue;
                                        }

                                        // Reads from the working copy, so a later record for the
                                        // same index applies its lookup to the already substituted
                                        // glyph.
                                        int waitTime = sequenceGlyphs[selector];

                                        OptionsAttribute lookup = null;

                                        try
                                        {
                                            // An out-of-range lookup index, or an entry of another
                                            // type, leaves lookup null, and the glyph is written
                                            // back unchanged.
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

                                        // Substitution records replace glyphs in the matched sequence,
                                        // and unreferenced glyphs keep their original values.
                                        sequenceGlyphs[selector] = (ushort)waitTime;
                                    }

                                    columnInterface.AddRange(sequenceGlyphs);

                                    moveMemory = true;

                                    // Skips the consumed input, and the loop increment then lands
                                    // on the first glyph after the span.
                                    itemInHash += itemOperations.ClearProcess.Length;

                                    break;
                                }
                            }
                        }
                    }
                }

                // Uncovered or unmatched glyphs are copied as they are.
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
            // Applicability is decided solely by membership in the coverage table.
            return lockInstance.AllocateStore(addressInstance);
        }

        public override string ToString()
        {
            return FileCollection.DetachQueue(130718);
        }
    }
}
