/*
 * Parses and applies a chained class-based substitution, in which a rule must match classes before
 * the current run, within it and after it. SplitPane reads a header of offsets relative to its
 * start and loads one coverage set plus three class tables, for the preceding, input and following
 * glyphs. It then loads the per-class rule sets, adding each rule's offset to its set's offset.
 * RebuildDialog checks coverage, input classes, backtrack classes and lookahead classes in that
 * order, and applies the first rule that passes all of them. A matched run is replaced by an
 * equally long run and unmatched glyphs are copied, so the output always has the input's length.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ReferenceFactory : ReferenceHelper
    {
        /// <summary>
        /// Coverage that gates which glyphs can start a rule; null when its offset is zero.
        /// </summary>
        private ClientInvoker firstCategory;
        /// <summary>
        /// Classes of the glyphs before the run, compared against each rule's CopyPath.
        /// </summary>
        private DomainToken wrapperID;
        /// <summary>
        /// Classes of the input glyphs, used for the first glyph and for the rest of the run.
        /// </summary>
        private DomainToken keywordsList;
        /// <summary>
        /// Classes of the glyphs after the run, compared against TestWindow.
        /// </summary>
        private DomainToken currentHandler;
        /// <summary>
        /// Indexed by the first glyph's input class, then by rule; a null entry marks a class with
        /// no rule set.
        /// </summary>
        private PathInvoker[][] rootNode;

        internal ReferenceFactory()
        {
        }

        internal ClientInvoker ProcessAddin
        {
            get
            {
                return(this.firstCategory);
            }
        }

        internal DomainToken IncreaseIcon
        {
            get
            {
                return(this.wrapperID);
            }
        }
        internal DomainToken SelectPlugin
        {
            get
            {
                return(this.keywordsList);
            }
        }
        internal DomainToken FormatView
        {
            get
            {
                return(this.currentHandler);
            }
        }

        internal PathInvoker[][] ViewBitmap
        {
            get
            {
                return(this.rootNode);
            }
        }

        internal static ReferenceFactory SplitPane(Stream previousFilter)
        {
            // All header offsets are relative to this position.
            long offset = previousFilter.Position;

            var result = new ReferenceFactory();


            result.firstPropStore = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort coverageOffset = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort backtrackClassDefOffset = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort inputClassDefOffset = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort lookaheadClassDefOffset = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort substCount = OtfTable.SelectCommand(previousFilter, ref result.isValid);

            ushort[] substLookupRecords = new ushort[substCount];

            OtfTable.UpdateNetwork(previousFilter, substLookupRecords, ref result.isValid);

            if (coverageOffset > 0)
            {
                previousFilter.Seek(offset + coverageOffset, SeekOrigin.Begin);
                result.firstCategory = ClientInvoker.QuoteTextFile(previousFilter);
            }

            if (backtrackClassDefOffset > 0)
            {
                previousFilter.Seek(offset + backtrackClassDefOffset, SeekOrigin.Begin);
                result.wrapperID = DomainToken.QuoteTextFile(previousFilter);
            }

            if (inputClassDefOffset > 0)
            {
                var xy = previousFilter.Seek(offset + inputClassDefOffset, SeekOrigin.Begin);
                result.keywordsList = DomainToken.QuoteTextFile(previousFilter);
            }

            if (lookaheadClassDefOffset > 0)
            {
                previousFilter.Seek(offset + lookaheadClassDefOffset, SeekOrigin.Begin);
                result.currentHandler = DomainToken.QuoteTextFile(previousFilter);
            }

            result.rootNode = new PathInvoker[substCount][];

            for (int i = 0; i < substCount; i++)
            {
                if (substLookupRecords[i] != 0)
                {
                    // Each set begins with a count and an array of rule offsets that are relative
                    // to the set itself.
                    previousFilter.Seek(offset + substLookupRecords[i], SeekOrigin.Begin);
                    ushort chainSubClassSetCnt = OtfTable.SelectCommand(previousFilter, ref result.isValid);
                    ushort[] chainSubClassSetOffsets = new ushort[chainSubClassSetCnt];
                    OtfTable.UpdateNetwork(previousFilter, chainSubClassSetOffsets, ref result.isValid);

                    result.rootNode[i] = new PathInvoker[chainSubClassSetCnt];

                    for (int j = 0; j < chainSubClassSetCnt; j++)
                    {
                        // Example: a table at 500, a set offset of 20 and a rule offset of 6 seek
                        // to 526.
                        long xyz = previousFilter.Seek(offset + substLookupRecords[i] + chainSubClassSetOffsets[j], SeekOrigin.Begin);
                        result.rootNode[i][j] = PathInvoker.QuoteTextFile(previousFilter);
                    }
                }
            }

            return(result);
        }

        internal override ushort[] RebuildDialog(params ushort[] previousFilter)
        {
            List<ushort> newGlyphs = new List<ushort>(previousFilter.Length);
            bool match;
            int classID;
            for (int i = 0; i < previousFilter.Length; i++)
            {
                match = false;

                if ((classID = firstCategory.SplitMemory(previousFilter[i])) != -1)
                {
                    // Besides being a known class, the class must index an existing, non-null rule
                    // set; a glyph whose class has no rule set is passed through.
                    if ((classID = keywordsList.EditDomain(previousFilter[i])) != -1 && classID < rootNode.Length && rootNode[classID] != null)
                    {
                        foreach (PathInvoker scsRule in rootNode[classID])
                        {
                            int match_count = 0;
                            // Input check: the glyphs after i must carry the rule's
                            // PublishActivator classes in order.
                            for (int j = i + 1; j < previousFilter.Length && match_count < scsRule.PublishActivator.Length; j++)
                            {
                                if ((classID = keywordsList.EditDomain(previousFilter[j])) != scsRule.PublishActivator[match_count])
                                {
                                    break;
                                }
                                match_count++;
                            }

                            if (match_count == scsRule.PublishActivator.Length)
                            {
                                match_count = 0;
                                // The backtrack check walks leftward from i - 1, so CopyPath[0] is
                                // compared with the glyph immediately before the run.
                                for (int j = i - 1; j >= 0 && match_count < scsRule.CopyPath.Length; j--)
                                {
                                    if ((classID = wrapperID.EditDomain(previousFilter[j])) != scsRule.CopyPath[match_count])
                                    {
                                        break;
                                    }
                                    match_count++;
                                }

                                if (match_count == scsRule.CopyPath.Length)
                                {
                                    match_count = 0;
                                    // The lookahead check starts right after the run; example:
                                    // with i = 4 and two input classes after the first glyph, it
                                    // begins at index 7.
                                    for (int j = i + scsRule.PublishActivator.Length + 1; j < previousFilter.Length && match_count < scsRule.TestWindow.Length; j++)
                                    {
                                        if ((classID = currentHandler.EditDomain(previousFilter[j])) != scsRule.TestWindow[match_count])
                                        {
                                            break;
                                        }
                                        match_count++;
                                    }

                                    // The rule applies only when input, backtrack and lookahead
                                    // all match in full; hitting the start or end of the array
                                    // before a full match counts as failure.
                                    if (match_count == scsRule.TestWindow.Length)
                                    {
                                        var lookUpPairs = scsRule.FormatProcess;
                                        ushort[] sequence = new ushort[scsRule.PublishActivator.Length + 1];
                                        // Copies the first glyph plus the glyphs that follow it;
                                        // the successful input check guarantees these indices
                                        // exist.
                                        System.Array.Copy(previousFilter, i, sequence, 0, sequence.Length);
                                        for (match_count = 0; match_count + 1 < lookUpPairs.Length; match_count += 2)
                                        {
                                            int sequenceIndex = lookUpPairs[match_count];
                                            int lookUpListIndex = lookUpPairs[match_count + 1];

                                            // Index 0 is the first glyph, so valid positions run
                                            // from 0 to PublishActivator.Length.
                                            if (sequenceIndex < 0 || sequenceIndex > scsRule.PublishActivator.Length)
                                            {
                                                continue;
                                            }

                                            int glyphID = sequence[sequenceIndex];
                                            var lookup = DisposeMethod.ConnectReference.DeleteTemplate.ElementAtOrDefault(lookUpListIndex) as NodeSerializer;
                                            // A lookup that is absent or not a NodeSerializer
                                            // keeps the glyph unchanged.
                                            glyphID = lookup != null ? (ushort)(lookup.ClearImage(glyphID)) : glyphID;
                                            sequence[sequenceIndex] = (ushort)glyphID;
                                        }

                                        newGlyphs.AddRange(sequence);
                                        match = true;
                                        // Moves to the run's last glyph so the loop's i++ resumes
                                        // after it. Backtrack and lookahead glyphs are not
                                        // consumed and may take part in later matches; the break
                                        // keeps the first passing rule.
                                        i += scsRule.PublishActivator.Length;
                                        break;
                                    }
                                }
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

        internal override bool ExitImage(int previousFilter)
        {
            // Only the coverage decides whether a glyph could start this rule; class and context
            // checks are not applied here.
            return firstCategory.ExitImage(previousFilter);
        }

        public override string ToString()
        {
            return MemoryContext.AttachToolbar(130787);
        }
    }
}
