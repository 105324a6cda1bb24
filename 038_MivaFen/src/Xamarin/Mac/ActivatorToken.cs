/*
 * Parses a substitution rule that matches a fixed run of glyphs, with one coverage set per
 * position, and applies that rule to a glyph array. UnregisterQueue reads a header and then a list
 * of coverage offsets, each relative to where the header began. It builds a ClientInvoker at each
 * nonzero offset and leaves the stream wherever the last coverage ended. RebuildDialog then walks
 * the input, and wherever every position of the run matches, it emits glyphs produced by the
 * lookups named in addressMap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ActivatorToken : AspectLayout
    {
        /// <summary>
        /// One coverage set per input position, in order; a slot stays null when its stored offset
        /// is zero.
        /// </summary>
        private ClientInvoker[] containerHeader;
        /// <summary>
        /// Flat (sequence index, lookup list index) pairs, so its length is always twice the stored
        /// record count.
        /// </summary>
        private int[] addressMap;

        internal ActivatorToken()
        {
        }

        internal ClientInvoker[] DisconnectDomain
        {
            get
            {
                return(this.containerHeader);
            }
        }
        internal int[] FormatProcess
        {
            get
            {
                return(this.addressMap);
            }
        }

        internal static ActivatorToken UnregisterQueue(Stream previousFilter)
        {
            // Coverage offsets are relative to this start position, so it must be captured before
            // any field is read.
            long offset = previousFilter.Position;

            var result = new ActivatorToken();

            result.firstPropStore = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort glyphCount = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort matchCount = OtfTable.SelectCommand(previousFilter, ref result.isValid);

            ushort[] coverages = new ushort[glyphCount];
            OtfTable.UpdateNetwork(previousFilter, coverages, ref result.isValid);
            result.containerHeader = new ClientInvoker[glyphCount];

            // Example: a matchCount of 3 allocates six ints, which are read as three pairs.
            result.addressMap = new int[matchCount * 2];
            OtfTable.UpdateNetwork(previousFilter, result.addressMap, ref result.isValid);

            for (int i = 0; i < coverages.Length; i++)
            {
                if (coverages[i] > 0)
                {
                    var pos = previousFilter.Seek(offset + coverages[i], SeekOrigin.Begin);
                    result.containerHeader[i] = ClientInvoker.QuoteTextFile(previousFilter);
                }
            }

            return(result);
        }

        internal override bool ExitImage(int previousFilter)
        {
            // Only the first position's coverage decides whether a glyph can start this rule.
            return containerHeader.Length > 0 && containerHeader[0].ExitImage(previousFilter);
        }

        internal override ushort[] RebuildDialog(params ushort[] previousFilter)
        {
            List<ushort> newGlyphs = new List<ushort>(previousFilter.Length);
            bool match;
            for (int i = 0; i < previousFilter.Length; i++)
            {
                match = false;

                int match_count = 0;
                // Counts how many consecutive glyphs from i fall in the coverage for their
                // position, stopping at the first miss or at the end of input, so a full match
                // needs i + containerHeader.Length <= input length.
                for (int j = i; j < previousFilter.Length && match_count < containerHeader.Length; j++, match_count++)
                {
                    if (containerHeader[match_count].SplitMemory(previousFilter[j]) == -1)
                    {
                        break;
                    }
                }

                if (containerHeader.Length > 0 && match_count == containerHeader.Length)
                {
                    match_count = 0;
                    // Each valid pair adds one glyph to the output: the glyph at that position of
                    // the run, after its lookup is applied. Pairs that point outside the run are
                    // skipped.
                    for (; match_count + 1 < this.addressMap.Length; match_count += 2)
                    {
                        int sequenceIndex = addressMap[match_count];
                        int lookUpListIndex = addressMap[match_count + 1];

                        if (sequenceIndex < 0 || sequenceIndex >= containerHeader.Length)
                        {
                            continue;
                        }

                        int glyphID = previousFilter[i + sequenceIndex];
                        // ElementAtOrDefault yields null for an out-of-range index, and a lookup
                        // that is not a NodeSerializer is treated the same way, so the glyph
                        // passes through unchanged.
                        var lookup = DisposeMethod.ConnectReference.DeleteTemplate.ElementAtOrDefault(lookUpListIndex) as NodeSerializer;
                        glyphID = lookup != null ? (ushort)(lookup.ClearImage(glyphID)) : glyphID;
                        newGlyphs.Add((ushort)glyphID);
                    }

                    match = true;
                    // Skips the rest of the matched run; with the loop's i++, the next check
                    // starts just after it. Example: a run of 3 at i = 2 sets i to 4, so the next
                    // pass uses i = 5.
                    i = i + containerHeader.Length - 1;
                }

                if (!match)
                {
                    newGlyphs.Add(previousFilter[i]);
                }
            }

            return newGlyphs.ToArray();
        }

        public override string ToString()
        {
            return MemoryContext.AttachToolbar(131056);
        }
    }
}
