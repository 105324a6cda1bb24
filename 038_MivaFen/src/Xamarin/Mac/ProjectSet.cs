/*
 * Reads and applies a contextual substitution subtable. It holds a run of coverage tables that
 * must match consecutive glyphs, plus records that name a position in the run and a lookup to
 * apply there. TestEmulator parses the counts, coverage offsets and records. FindFile scans a
 * glyph array and rewrites each matched run, resolving lookups through
 * DisableMemory.FindBookmark.UncheckReference.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ProjectSet : DiskSerializer
    {
        private TeltanexManager[] coverages;
        /// <summary>
        /// Stored as flat pairs, sequence index then lookup index, so its length is twice the
        /// record count.
        /// </summary>
        private int[] lookupRecords;

        internal ProjectSet()
        {
        }

        internal TeltanexManager[] UncheckGroup
        {
            get
            {
                return coverages;
            }
        }

        internal int[] ResolveResource
        {
            get
            {
                return lookupRecords;
            }
        }

        internal static ProjectSet TestEmulator(Stream stream)
        {
            var initialPosition = stream.Position;
            var str = new ProjectSet();
            str.currentCancel = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref str.isValid);
            var chainCount = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref str.isValid);
            var setCount = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref str.isValid);
            var chainOffsets = new ushort[chainCount];
            Graphics.Fonts.Otf.OtfTable.SelectBitmap(stream, chainOffsets, ref str.isValid);
            str.coverages = new TeltanexManager[chainCount];
            str.lookupRecords = new int[setCount * 2];
            Graphics.Fonts.Otf.OtfTable.SelectBitmap(stream, str.lookupRecords, ref str.isValid);
            for (var chainIndex = 0; chainIndex < chainOffsets.Length; chainIndex++)
            {
                if (chainOffsets[chainIndex] > 0)
                {
                    // Coverage offsets count from the subtable start, and an offset of 0 leaves
                    // that entry null.
                    var position = stream.Seek(initialPosition + chainOffsets[chainIndex], SeekOrigin.Begin);
                    str.coverages[chainIndex] = TeltanexManager.IncreaseNetwork(stream);
                }
            }
            return str;
        }

        internal override bool CleanSymbol(int id)
        {
            return coverages[0].CleanSymbol(id);
        }

        internal override ushort[] FindFile(params ushort[] ids)
        {
            var resultGlyphs = new System.Collections.Generic.List<ushort>(ids.Length);
            bool substituted;
            for (var index = 0; index < ids.Length; index++)
            {
                substituted = false;
                var chainIndex = 0;
                // Tests glyph index+k against coverage k. The run matches only if every coverage
                // matches. A run that would pass the end of ids fails, because the loop stops
                // before chainIndex reaches coverages.Length.
                for (var i = index; i < ids.Length && chainIndex < coverages.Length; i++, chainIndex++)
                {
                    if (coverages[chainIndex].RebuildLine(ids[i]) == -1)
                    {
                        break;
                    }
                }
                if (chainIndex == coverages.Length)
                {
                    chainIndex = 0;
                    // A matched run is replaced by one output glyph per valid record, not by its
                    // own glyphs. With ids [10,20,30], two coverages matching 10 and 20, and the
                    // single record (1,5), the output starts with 20 passed through lookup 5, and
                    // glyph 10 is dropped.
                    for (; chainIndex < lookupRecords.Length; chainIndex += 2)
                    {
                        var sequenceIndex = lookupRecords[chainIndex];
                        var list = lookupRecords[chainIndex + 1];
                        // Records with a negative value, or a position beyond the end of ids, are
                        // skipped.
                        if (sequenceIndex < 0 || list < 0 || index + sequenceIndex >= ids.Length)
                        {
                            continue;
                        }
                        var substGlyphID = ids[index + sequenceIndex];
                        // A lookup that is not a QueueManager leaves the glyph unchanged.
                        var lookup = DisableMemory.FindBookmark.UncheckReference[list] as QueueManager;
                        if (lookup != null)
                        {
                            substGlyphID = (ushort)(lookup.BuildFunction(substGlyphID));
                        }
                        resultGlyphs.Add((ushort)substGlyphID);
                    }
                    substituted = true;
                    // Jumps to the last glyph of the run, so the loop increment resumes right
                    // after it.
                    index = index + coverages.Length - 1;
                }
                if (!substituted)
                {
                    resultGlyphs.Add(ids[index]);
                }
            }
            return resultGlyphs.ToArray();
        }

        public override string ToString()
        {
            return AssistantResolver.AllocateStore(130740);
        }
    }
}
