/*
 * Reads a table holding a header value, a list of PathAttribute maps given by offsets from the
 * stream position on entry, and a record array of position and lookup groups. RebuildTreeNode
 * needs a run of consecutive entries, one per map: the first entry must be in the first map, the
 * next in the second, and so on. On a full run, the span is copied with the recorded positions
 * rewritten through SymbolScope lookups; otherwise the entry passes through. ReplaceStream
 * consults only the map at a fixed SaveLine index.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    internal class ProcessService : PartitionEventArgs
    {
        #region Methods

        internal static ProcessService ViewActivity(Stream lineAvailable)
        {
            long start = lineAvailable.Position;

            var table = new ProcessService();
            table.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            ushort mapCount = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);
            ushort recordCount = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            // The offsets and the record array sit back to back in the stream, so both are read
            // before any seek moves the position.
            var mapOffsets = new ushort[mapCount];
            ViewCollection.ReplaceVector(lineAvailable, mapOffsets, ref table.uriToken);

            table.currentValues = new PathAttribute[mapCount];

            table.sessionMap = new int[recordCount * PaneManagerContextEditor.SaveLine(1630275)];
            ViewCollection.ReplaceVector(lineAvailable, table.sessionMap, ref table.uriToken);

            for (int i = 0; i < mapOffsets.Length; i += 1)
            {
                if (mapOffsets[i] > 0)
                {
                    // With start 200 and an offset of 40, the map is read at position 240. A zero
                    // offset leaves that slot null.
                    lineAvailable.Seek(start + mapOffsets[i], SeekOrigin.Begin);

                    table.currentValues[i] = PathAttribute.QuotePackage(lineAvailable);
                }
            }

            return table;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return currentValues[PaneManagerContextEditor.SaveLine(1630295)].ReplaceStream(lineAvailable);
        }

        internal override ushort[] RebuildTreeNode(params ushort[] lineAvailable)
        {
            var result = new List<ushort>(lineAvailable.Length);

            for (int i = 0; i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(1630351))
            {
                bool matched = false;

                int k = 0;
                int l = i;

                // Map k must contain the entry k places after i. The walk stops at the first entry
                // a map lacks, or at the end of the input.
                while (l < lineAvailable.Length && k < currentValues.Length)
                {
                    if (currentValues[k].UncheckDockingPane(lineAvailable[l]) == PaneManagerContextEditor.SaveLine(1630311))
                    {
                        break;
                    }

                    l += PaneManagerContextEditor.SaveLine(1630315);
                    k += PaneManagerContextEditor.SaveLine(1630319);
                }

                // A full run needs as many entries as there are maps. A run cut short by the end
                // of the input does not match.
                if (k == currentValues.Length)
                {
                    var glyphs = new ushort[l - i];
                    System.Array.Copy(lineAvailable, i, glyphs, 0, glyphs.Length);

                    k = 0;
                    for (; k < sessionMap.Length; k += PaneManagerContextEditor.SaveLine(1630335))
                    {
                        int position = sessionMap[k];
                        int lookupIndex = sessionMap[k + PaneManagerContextEditor.SaveLine(1630331)];

                        // Positions are relative to i. A position of 2 rewrites the entry two
                        // places after the run start, in both the input and the copy.
                        int glyph = lineAvailable[i + position];
                        glyph = (ushort)((FormatPlugin.LoadContext.InsertCondition[lookupIndex] as SymbolScope).NavigateGroup(glyph));

                        glyphs[position] = (ushort)glyph;
                    }

                    result.AddRange(glyphs);

                    matched = true;

                    // Places i relative to the end of the matched run; the loop's own step is
                    // added afterwards.
                    i = i + currentValues.Length - PaneManagerContextEditor.SaveLine(1630343);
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
            return IconConverterContextEditor.NavigateXmlFile(180165);
        }

        #endregion


        #region Variables

        /// <summary>
        /// One map per run position, in order, so the number of maps sets the run length.
        /// </summary>
        private PathAttribute[] currentValues;
        private int[] sessionMap;

        #endregion


        #region Constructors

        internal ProcessService() : base()
        {
        }

        #endregion


        #region Properties

        internal PathAttribute[] SaveMenuItem
        {
            get
            {
                return currentValues;
            }
        }

        internal int[] RebuildDirectory
        {
            get
            {
                return sessionMap;
            }
        }

        #endregion
    }
}
