/*
 * Reads a table with a header value, one map offset, a set count and per-set offsets, all relative
 * to the stream position on entry. It loads a PathAttribute map plus per-set arrays of
 * AspectEventArgs rules. In RebuildTreeNode, the map's result for an entry picks the rule set
 * directly. The rules compare their ConnectMenuItem values with the raw following entries. The
 * first full match is copied with chosen positions rewritten through SymbolScope lookups, and
 * other entries pass through unchanged. Unlike AssistantCollection, no DialogContext lookup sits
 * between the map and the rule sets.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    internal class DeviceCollection : PartitionEventArgs
    {
        #region Methods

        internal static DeviceCollection RebuildDevice(Stream lineAvailable)
        {
            // Captured before the header, so that the map, set and rule offsets can all be
            // resolved against it.
            long start = lineAvailable.Position;

            var table = new DeviceCollection();
            table.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            ushort mapOffset = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);
            ushort setCount = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            var setOffsets = new ushort[setCount];
            ViewCollection.ReplaceVector(lineAvailable, setOffsets, ref table.uriToken);

            // A zero map offset leaves logInitialized null, and ReplaceStream then returns false.
            if (mapOffset > 0)
            {
                lineAvailable.Seek(start + mapOffset, SeekOrigin.Begin);
                table.logInitialized = PathAttribute.QuotePackage(lineAvailable);
            }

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
                        // The read position is start plus set offset plus rule offset. With start
                        // 500, a set offset of 12 and a rule offset of 6, the rule is read at 518.
                        lineAvailable.Seek(start + setOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);

                        table.rootId[i][j] = AspectEventArgs.QuotePackage(lineAvailable);
                    }
                }
            }

            return table;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return logInitialized != null && logInitialized.ReplaceStream(lineAvailable);
        }

        internal override ushort[] RebuildTreeNode(params ushort[] lineAvailable)
        {
            var result = new List<ushort>(lineAvailable.Length);

            for (int i = 0; i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(1630143))
            {
                bool matched = false;

                // Here the map's result indexes rootId itself. AssistantCollection instead uses a
                // DialogContext lookup to choose the set.
                int setIndex = logInitialized.UncheckDockingPane(lineAvailable[i]);

                // The set index must differ from the SaveLine sentinel, fall inside rootId and
                // name a set that was present in the stream.
                if (setIndex != PaneManagerContextEditor.SaveLine(1630079) && setIndex < rootId.Length && rootId[setIndex] != null)
                {
                    AspectEventArgs[] rules = rootId[setIndex];

                    for (int j = 0; j < rules.Length; j++)
                    {
                        AspectEventArgs rule = rules[j];

                        int k = 0;
                        int l = i + PaneManagerContextEditor.SaveLine(1630095);

                        while (l < lineAvailable.Length && k < rule.ConnectMenuItem.Length)
                        {
                            // Raw values are compared, so a rule matches only exactly equal
                            // following values.
                            if (lineAvailable[l] != rule.ConnectMenuItem[k])
                            {
                                break;
                            }

                            l += PaneManagerContextEditor.SaveLine(1630103);
                            k += PaneManagerContextEditor.SaveLine(1630107);
                        }

                        if (k == rule.ConnectMenuItem.Length)
                        {
                            int[] records = rule.RebuildDirectory;

                            // Copies the span from i up to where matching stopped. Entries not
                            // named in records keep their input values.
                            var glyphs = new ushort[l - i];
                            System.Array.Copy(lineAvailable, i, glyphs, 0, glyphs.Length);

                            for (k = 0; k < records.Length; k += PaneManagerContextEditor.SaveLine(1630127))
                            {
                                int position = records[k];
                                int lookupIndex = records[k + PaneManagerContextEditor.SaveLine(1630119)];

                                // Position zero takes the current input entry. Any other position
                                // takes a value from the rule's ConnectMenuItem, at an index
                                // shifted by a SaveLine constant, rather than from the input.
                                int glyph = position == 0 ? lineAvailable[i] : rule.ConnectMenuItem[position - PaneManagerContextEditor.SaveLine(1630123)];
                                glyph = (ushort)((FormatPlugin.LoadContext.InsertCondition[lookupIndex] as SymbolScope).NavigateGroup(glyph));

                                glyphs[position] = (ushort)glyph;
                            }

                            result.AddRange(glyphs);

                            matched = true;

                            // Advances i by the rule length, on top of the loop's own step.
                            i += rule.ConnectMenuItem.Length;

                            // Only the first matching rule in the set is applied; later rules are
                            // not tried.
                            break;
                        }
                    }
                }

                if (!matched)
                {
                    result.Add(lineAvailable[i]);
                }
            }

            return result.ToArray();
        }

        public override string ToString()
        {
            return IconConverterContextEditor.NavigateXmlFile(180063);
        }

        #endregion


        #region Variables

        private PathAttribute logInitialized;

        private AspectEventArgs[][] rootId;

        #endregion


        #region Constructors

        internal DeviceCollection()
        {
        }

        #endregion


        #region Properties

        internal PathAttribute SaveToolbar
        {
            get
            {
                return logInitialized;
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
