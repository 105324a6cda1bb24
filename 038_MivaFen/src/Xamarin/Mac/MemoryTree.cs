/*
 * Parses and applies a class-based contextual substitution. A coverage set picks which glyphs may
 * start a match, a class table assigns classes, and per-class rule sets list the classes that must
 * follow plus the lookups to run. SplitPane reads the header relative to its start position and
 * follows each offset; each rule offset is in turn relative to its set's offset. RebuildDialog
 * scans the glyph array and tries the rules for the first glyph's class in order. The first full
 * match is substituted and copied; otherwise the glyph passes through, so the output always has
 * the input's length.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class MemoryTree : AspectLayout
    {
        /// <summary>
        /// Coverage that decides which glyphs can start a rule; left null when its offset is zero.
        /// </summary>
        private ClientInvoker firstCategory;
        /// <summary>
        /// Class table used both for the first glyph and for every glyph that follows it.
        /// </summary>
        private DomainToken variableToken;
        /// <summary>
        /// Indexed first by the class of the first glyph, then by rule; an entry stays null when
        /// its set offset is zero.
        /// </summary>
        private Aspect[][] nextCategory;

        internal MemoryTree()
        {
        }

        internal DomainToken UnregisterEmulator
        {
            get
            {
                return(this.variableToken);
            }
        }
        internal Aspect[][] CheckDockingPane
        {
            get
            {
                return(this.nextCategory);
            }
        }

        internal static MemoryTree SplitPane(Stream previousFilter)
        {
            // All offsets in the header are relative to this position.
            long offset = previousFilter.Position;

            var result = new MemoryTree();

            result.firstPropStore = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort coverageOffset = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort classDefOffset = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort substCount = OtfTable.SelectCommand(previousFilter, ref result.isValid);

            // One rule-set offset per class, in class order.
            ushort[] substLookupRecords = new ushort[substCount];

            OtfTable.UpdateNetwork(previousFilter, substLookupRecords, ref result.isValid);


            if (coverageOffset > 0)
            {
                var xy = previousFilter.Seek(offset + coverageOffset, SeekOrigin.Begin);
                result.firstCategory = ClientInvoker.QuoteTextFile(previousFilter);
            }

            if (classDefOffset > 0)
            {
                var xy = previousFilter.Seek(offset + classDefOffset, SeekOrigin.Begin);
                result.variableToken = DomainToken.QuoteTextFile(previousFilter);
            }

            result.nextCategory = new Aspect[substCount][];

            for (int i = 0; i < substCount; i++)
            {
                if (substLookupRecords[i] != 0)
                {
                    var xy = previousFilter.Seek(offset + substLookupRecords[i], SeekOrigin.Begin);
                    ushort chainSubClassSetCnt = OtfTable.SelectCommand(previousFilter, ref result.isValid);
                    ushort[] chainSubClassSetOffsets = new ushort[chainSubClassSetCnt];
                    OtfTable.UpdateNetwork(previousFilter, chainSubClassSetOffsets, ref result.isValid);

                    result.nextCategory[i] = new Aspect[chainSubClassSetCnt];

                    for (int j = 0; j < chainSubClassSetCnt; j++)
                    {
                        // A rule offset adds to both the table start and its set's offset;
                        // example: a table at 1000, a set offset of 40 and a rule offset of 8 seek
                        // to 1048.
                        var xyz = previousFilter.Seek(offset + substLookupRecords[i] + chainSubClassSetOffsets[j], SeekOrigin.Begin);
                        result.nextCategory[i][j] = Aspect.QuoteTextFile(previousFilter);
                    }
                }
            }

            return(result);
        }

        internal override bool ExitImage(int previousFilter)
        {
            return firstCategory.ExitImage(previousFilter);
        }

        internal override ushort[] RebuildDialog(params ushort[] previousFilter)
        {
            List<ushort> newGlyphs = new List<ushort>(previousFilter.Length);
            bool match;
            int classID;
            for (int i = 0; i < previousFilter.Length; i++)
            {
                match = false;

                // Glyphs outside the coverage are copied unchanged; the coverage index itself is
                // not used afterwards.
                if ((classID = firstCategory.SplitMemory(previousFilter[i])) != -1)
                {
                    if ((classID = variableToken.EditDomain(previousFilter[i])) != -1 && classID < nextCategory.Length)
                    {
                        foreach (Aspect scsRule in nextCategory[classID])
                        {
                            int match_count = 0;
                            // Compares the class of each following glyph with the rule's expected
                            // classes, stopping at the first mismatch or at the end of input.
                            for (int j = i + 1; j < previousFilter.Length && match_count < scsRule.PublishActivator.Length; j++, match_count++)
                            {
                                if ((classID = variableToken.EditDomain(previousFilter[j])) != scsRule.PublishActivator[match_count])
                                {
                                    break;
                                }
                            }

                            // A full count proves that i plus the expected length is still inside
                            // the input, so copying the expected length plus one glyph below stays
                            // in bounds.
                            if (match_count == scsRule.PublishActivator.Length)
                            {
                                var lookUpPairs = scsRule.FormatProcess;
                                ushort[] sequence = new ushort[scsRule.PublishActivator.Length + 1];
                                System.Array.Copy(previousFilter, i, sequence, 0, sequence.Length);
                                for (match_count = 0; match_count + 1 < lookUpPairs.Length; match_count += 2)
                                {
                                    int sequenceIndex = lookUpPairs[match_count];
                                    int lookUpListIndex = lookUpPairs[match_count + 1];

                                    // Index 0 is the first glyph itself, so indices up to the
                                    // expected-class count are valid here.
                                    if (sequenceIndex < 0 || sequenceIndex > scsRule.PublishActivator.Length)
                                    {
                                        continue;
                                    }

                                    int glyphID = sequence[sequenceIndex];
                                    // A missing lookup, or one that is not a NodeSerializer,
                                    // leaves the glyph unchanged.
                                    var lookup = DisposeMethod.ConnectReference.DeleteTemplate.ElementAtOrDefault(lookUpListIndex) as NodeSerializer;
                                    glyphID = lookup != null ? (ushort)(lookup.ClearImage(glyphID)) : glyphID;
                                    sequence[sequenceIndex] = (ushort)glyphID;
                                }

                                newGlyphs.AddRange(sequence);
                                match = true;
                                // Jumps to the run's last glyph, so with the loop's i++ scanning
                                // resumes after it. The break stops trying later rules, so the
                                // first matching rule wins.
                                i += scsRule.PublishActivator.Length;
                                break;
                            }
                        }
                    }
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
            return MemoryContext.AttachToolbar(131005);
        }
    }
}
