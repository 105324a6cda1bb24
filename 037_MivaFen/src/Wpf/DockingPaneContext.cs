/*
 * Parses and applies a chained context subtable that is described by coverage tables alone.
 * DetachDatabase reads three counted offset arrays and the lookup record pairs, then seeks to each
 * offset to load its coverage. BatchBuildAssembly scans a glyph array and matches the input
 * coverages forward from each position, then the backtrack coverages going backward, then the
 * lookahead coverages after the input. On a full match it replaces the input run through nested
 * TemplateDictionary lookups and jumps past it. Unmatched glyphs are copied unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents chained context subtable, format 3.
    /// </summary>
    internal class DockingPaneContext : AspectEditor
    {
        private XmlFileSerializer[] backtrackCoverages;
        private XmlFileSerializer[] inputCoverages;
        private XmlFileSerializer[] lookaheadCoverages;
        /// <summary>
        /// Stored flat in pairs: the even slot holds a sequence index and the odd slot holds a
        /// lookup index.
        /// </summary>
        private int[] lookupRecords;

        internal DockingPaneContext() { }

        #region Properties
        internal XmlFileSerializer[] ChangeControl
        {
            get { return backtrackCoverages; }
        }

        internal XmlFileSerializer[] ClearPath
        {
            get { return inputCoverages; }
        }

        internal XmlFileSerializer[] CloneProject
        {
            get { return lookaheadCoverages; }
        }

        internal int[] BatchBuildDatabase
        {
            get { return lookupRecords; }
        }

        #endregion Properties

        internal static DockingPaneContext DetachDatabase(Stream stream)
        {
            // Every coverage offset is relative to this position.
            long start = stream.Position;
            DockingPaneContext header = new DockingPaneContext();
            header.windowCache = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort backtrackCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort[] backtrackOffsets = new ushort[backtrackCount];
            OtfTable.SplitPath(stream, backtrackOffsets, ref header.isValid);
            header.backtrackCoverages = new XmlFileSerializer[backtrackCount];
            ushort inputCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort[] inputOffsets = new ushort[inputCount];
            OtfTable.SplitPath(stream, inputOffsets, ref header.isValid);
            header.inputCoverages = new XmlFileSerializer[inputCount];
            ushort lookaheadCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort[] lookaheadOffsets = new ushort[lookaheadCount];
            OtfTable.SplitPath(stream, lookaheadOffsets, ref header.isValid);
            header.lookaheadCoverages = new XmlFileSerializer[lookaheadCount];
            ushort lookupCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            // Each lookup record takes two ints, so the array holds twice the record count.
            header.lookupRecords = new int[lookupCount * 2];
            OtfTable.ShowTextFile(stream, header.lookupRecords, ref header.isValid);
            // All count and offset fields are read before any seeking, because each Seek moves the
            // stream away from the header.
            for (int i = 0; i < backtrackCount; ++i)
            {
                // A zero offset leaves a null coverage in that slot.
                if (backtrackOffsets[i] > 0)
                {
                    long backtrackPosition = stream.Seek(start + backtrackOffsets[i], SeekOrigin.Begin);
                    header.backtrackCoverages[i] = XmlFileSerializer.ViewProject(stream);
                }
            }
            for (int i = 0; i < inputCount; ++i)
            {
                if (inputOffsets[i] > 0)
                {
                    long inputPosition = stream.Seek(start + inputOffsets[i], SeekOrigin.Begin);
                    header.inputCoverages[i] = XmlFileSerializer.ViewProject(stream);
                }
            }
            for (int i = 0; i < lookaheadCount; ++i)
            {
                if (lookaheadOffsets[i] > 0)
                {
                    long lookaheadPosition = stream.Seek(start + lookaheadOffsets[i], SeekOrigin.Begin);
                    header.lookaheadCoverages[i] = XmlFileSerializer.ViewProject(stream);
                }
            }
            return header;
        }

        internal override ushort[] BatchBuildAssembly(params ushort[] glyphIds)
        {
            List<ushort> glyphs = new List<ushort>(glyphIds.Length);
            for (int i = 0; i < glyphIds.Length; i++)
            {
                bool substituted = false;
                int j = 0;
                // j counts consecutive input glyphs that match their coverage. It falls short of
                // the coverage count if the glyphs run out early.
                for (int k = i; k < glyphIds.Length && j < inputCoverages.Length; k++, j++)
                {
                    if (inputCoverages[j].FreeBuilder(glyphIds[k]) == -1) break;
                }
                if (j == inputCoverages.Length)
                {
                    j = 0;
                    // Backtrack matching runs backward: backtrackCoverages[0] is tested against
                    // the glyph just before i.
                    for (int k = i - 1; k >= 0 && j < backtrackCoverages.Length; k--, j++)
                    {
                        if (backtrackCoverages[j].FreeBuilder(glyphIds[k]) == -1) break;
                    }
                    if (j == backtrackCoverages.Length)
                    {
                        j = 0;
                        // Lookahead matching begins at the first glyph after the matched input
                        // run.
                        for (int k = i + inputCoverages.Length; k < glyphIds.Length && j < lookaheadCoverages.Length; k++, j++)
                        {
                            if (lookaheadCoverages[j].FreeBuilder(glyphIds[k]) == -1) break;
                        }
                        if (j == lookaheadCoverages.Length)
                        {
                            j = 0;
                            ushort[] sequence = new ushort[inputCoverages.Length];
                            System.Array.Copy(glyphIds, i, sequence, 0, sequence.Length);
                            for (; j < lookupRecords.Length; j += 2)
                            {
                                // Only the low 16 bits of each stored value are used.
                                int sequenceIndex = lookupRecords[j] & 0xFFFF;
                                int lookupIndex = lookupRecords[j + 1] & 0xFFFF;
                                if (j + 1 >= lookupRecords.Length || sequenceIndex >= sequence.Length)
                                    continue;
                                int glyphId = sequence[sequenceIndex];
                                // The lookup comes from a shared list. An index past its end, or
                                // an entry that is not a TemplateDictionary, leaves the glyph
                                // unchanged.
                                TemplateDictionary lookup = ToggleDockingPane.DeletePane.ListOptions.ElementAtOrDefault(lookupIndex) as TemplateDictionary;
                                if (lookup != null)
                                    glyphId = (ushort)(lookup.UncheckDatabase(glyphId));
                                sequence[sequenceIndex] = (ushort)glyphId;
                            }
                            glyphs.AddRange(sequence);
                            substituted = true;
                            // Skips the rest of the input run. For example, with i = 2 and three
                            // inputs, i becomes 4, and the loop's increment resumes at 5.
                            i = i + inputCoverages.Length - 1;
                        }
                    }
                }
                if (!substituted) glyphs.Add(glyphIds[i]);
            }
            return glyphs.ToArray();
        }

        internal override bool ListPlugin(int glyph)
        {
            // Coverage is decided by the first input coverage alone, so at least one input
            // coverage is required.
            return inputCoverages[0].ListPlugin(glyph);
        }

        public override string ToString()
        {
            return DirectoryStream.DisconnectOutline(131478);
        }
    }
}
