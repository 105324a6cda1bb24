/*
 * Reads a table whose header holds a value, two offsets, a set count and per-set offsets, all
 * relative to the stream position on entry. It then follows those offsets to load a PathAttribute
 * map, a DialogContext lookup and per-set arrays of AspectEventArgs rules. RebuildTreeNode walks
 * an input sequence. When an entry is in the map, versionToken turns it into the index of a rule
 * set. Each rule's ConnectMenuItem values are then compared with the results versionToken gives
 * for the entries that follow. The first full match is copied out with selected positions
 * rewritten through SymbolScope lookups. Any other entry passes through unchanged.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    internal class AssistantCollection : PartitionEventArgs
    {
        #region Methods

        internal static AssistantCollection UnregisterDomain(Stream lineAvailable)
        {
            // Every offset below is added to this saved position, not to the current one. It must
            // therefore be captured before any header read moves the stream.
            long start = lineAvailable.Position;

            var table = new AssistantCollection();
            table.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            ushort mapOffset = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);
            ushort classOffset = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);
            ushort setCount = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            var setOffsets = new ushort[setCount];
            ViewCollection.ReplaceVector(lineAvailable, setOffsets, ref table.uriToken);

            // A zero offset leaves the field null, and no seek happens for it.
            if (mapOffset > 0)
            {
                lineAvailable.Seek(start + mapOffset, SeekOrigin.Begin);
                table.logInitialized = PathAttribute.QuotePackage(lineAvailable);
            }

            if (classOffset > 0)
            {
                lineAvailable.Seek(start + classOffset, SeekOrigin.Begin);
                table.versionToken = DialogContext.QuotePackage(lineAvailable);
            }

            // There is one slot per set. Sets whose offset is zero stay null, and RebuildTreeNode
            // checks for that before using a set.
            table.rootId = new AspectEventArgs[setCount][];

            for (int i = 0; i < setCount; i++)
            {
                if (setOffsets[i] > 0)
                {
                    lineAvailable.Seek(start + setOffsets[i], SeekOrigin.Begin);

                    ushort ruleCount = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

                    var ruleOffsets = new ushort[ruleCount];
                    ViewCollection.ReplaceVector(lineAvailable, ruleOffsets, ref table.uriToken);

                    table.rootId[i] = new AspectEventArgs[ruleCount];

                    for (int j = 0; j < ruleCount; j++)
                    {
                        // Rule offsets are relative to their set's position. With start 1000, a
                        // set offset of 30 and a rule offset of 8, the rule is read at 1038.
                        lineAvailable.Seek(start + setOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);

                        table.rootId[i][j] = AspectEventArgs.QuotePackage(lineAvailable);
                    }
                }
            }

            return table;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            // Returns false when no map was read; otherwise it reports whether the value is in the
            // map.
            return logInitialized != null && logInitialized.ReplaceStream(lineAvailable);
        }

        internal override ushort[] RebuildTreeNode(params ushort[] lineAvailable)
        {
            var result = new List<ushort>(lineAvailable.Length);

            for (int i = 0; i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(1630271))
            {
                bool matched = false;

                // This index is only compared with the SaveLine sentinel. The rule set itself is
                // chosen by versionToken, not by this index.
                int mapIndex = logInitialized.UncheckDockingPane(lineAvailable[i]);

                if (mapIndex != PaneManagerContextEditor.SaveLine(1630199))
                {
                    int classIndex = versionToken.ProcessForm(lineAvailable[i]);

                    if (classIndex != PaneManagerContextEditor.SaveLine(1630207) && classIndex < rootId.Length && rootId[classIndex] != null)
                    {
                        AspectEventArgs[] rules = rootId[classIndex];

                        for (int j = 0; j < rules.Length; j++)
                        {
                            AspectEventArgs rule = rules[j];

                            int k = 0;
                            // Matching begins at i plus a SaveLine offset. The rule's
                            // ConnectMenuItem values are therefore compared with entries after the
                            // current start.
                            int l = i + PaneManagerContextEditor.SaveLine(1630223);

                            while (l < lineAvailable.Length && k < rule.ConnectMenuItem.Length)
                            {
                                // Each later entry is turned into a value by versionToken before
                                // the comparison, so rules match on those values rather than on
                                // raw input. classIndex is overwritten here, but the chosen set is
                                // already held in rules.
                                classIndex = versionToken.ProcessForm(lineAvailable[l]);
                                if (classIndex != rule.ConnectMenuItem[k])
                                {
                                    break;
                                }

                                l += PaneManagerContextEditor.SaveLine(1630231);
                                k += PaneManagerContextEditor.SaveLine(1630235);
                            }

                            // k reaches the full length only if every value matched before the
                            // input ran out. A partial match at the end of the input moves on to
                            // the next rule.
                            if (k == rule.ConnectMenuItem.Length)
                            {
                                int[] records = rule.RebuildDirectory;

                                // The copy spans from i up to where matching stopped. For example,
                                // i = 4 and l = 7 copy three entries.
                                var glyphs = new ushort[l - i];
                                System.Array.Copy(lineAvailable, i, glyphs, 0, glyphs.Length);

                                // records is read in fixed-size groups, each giving a position and
                                // a lookupIndex. The position is relative to i. That entry is
                                // replaced by NavigateGroup's result from the lookup at
                                // lookupIndex, truncated to ushort.
                                for (k = 0; k < records.Length; k += PaneManagerContextEditor.SaveLine(1630255))
                                {
                                    int position = records[k];
                                    int lookupIndex = records[k + PaneManagerContextEditor.SaveLine(1630247)];

                                    int glyph = lineAvailable[i + position];
                                    glyph = (ushort)((FormatPlugin.LoadContext.InsertCondition[lookupIndex] as SymbolScope).NavigateGroup(glyph));

                                    glyphs[position] = (ushort)glyph;
                                }

                                result.AddRange(glyphs);

                                matched = true;

                                // Advances i by the rule length, on top of the loop's own step.
                                i += rule.ConnectMenuItem.Length;

                                break;
                            }
                        }
                    }
                }

                // An unmatched start position contributes its own input value unchanged.
                if (!matched)
                {
                    result.Add(lineAvailable[i]);
                }
            }

            return result.ToArray();
        }

        public override string ToString()
        {
            return IconConverterContextEditor.NavigateXmlFile(180114);
        }

        #endregion


        #region Variables

        private PathAttribute logInitialized;

        private DialogContext versionToken;

        /// <summary>
        /// Indexed first by the value from versionToken, then by rule order. Earlier rules win,
        /// because the search stops at the first match.
        /// </summary>
        private AspectEventArgs[][] rootId;

        #endregion


        #region Constructors

        internal AssistantCollection() : base()
        {
        }

        #endregion


        #region Properties

        internal DialogContext FreeToolbar
        {
            get
            {
                return versionToken;
            }
        }

        internal AspectEventArgs[][] UnregisterPartition
        {
            get
            {
                return rootId;
            }
        }

        #endregion
    }
}
