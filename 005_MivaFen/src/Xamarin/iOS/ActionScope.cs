/*
 * Parses a contextual substitution subtable from a font stream and applies it to a run of glyph
 * IDs. EditBitmap reads a header, a coverage table and one rule set per offset, all placed
 * relative to the subtable start. It fills the coverage and substitutions fields that the two
 * properties expose. OrderRegistry uses coverage to pick a rule set for each glyph, then checks
 * each rule's forward, backward and trailing sequences against the input array before writing
 * glyphs mapped through other lookups.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.IO;
    using System.Collections.Generic;

    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Context glyph substitutions.
    /// </summary>
    internal class ActionScope : MemoryHelper
    {
        /// <summary>
        /// Coverage map.
        /// </summary>
        private BookmarkProvider coverage;

        /// <summary>
        /// Substitutions.
        /// </summary>
        private SolutionDictionary[][] substitutions;

        internal ActionScope()
        {
        }

        /// <summary>
        /// Null when the coverage offset read by EditBitmap was zero, since coverage is parsed only
        /// for a positive offset.
        /// </summary>
        internal BookmarkProvider ConnectStub
        {
            get
            {
                return this.coverage;
            }
        }

        /// <summary>
        /// The outer index is the coverage index of a glyph. An outer slot stays null where its set
        /// offset was zero, and each inner array keeps that set's rules in stream order.
        /// </summary>
        internal SolutionDictionary[][] ProcessPackage
        {
            get
            {
                return this.substitutions;
            }
        }

        /// <summary>
        /// The stream must sit at the subtable start. Every later seek adds an offset to that saved
        /// position, and each reader records its outcome in the shared isValid flag passed by
        /// reference.
        /// </summary>
        internal static ActionScope EditBitmap(Stream stream)
        {
            long startPos = stream.Position;

            ActionScope seed = new ActionScope();

            // The first field goes to the inherited handlerSet. The next two are the coverage
            // offset and the number of rule sets.
            seed.handlerSet = OtfTable.ReduceBuilder(stream, ref seed.isValid);

            ushort coverageOffset = OtfTable.ReduceBuilder(stream, ref seed.isValid);
            ushort sequenceCount = OtfTable.ReduceBuilder(stream, ref seed.isValid);

            // A count of zero gives empty arrays, so no rule sets are read.
            ushort[] sequenceList = new ushort[sequenceCount];
            OtfTable.CheckTextFile(stream, sequenceList, ref seed.isValid);

            if (coverageOffset > 0)
            {
                long pos = stream.Seek(startPos + coverageOffset, SeekOrigin.Begin);

                seed.coverage = BookmarkProvider.HideTemplate(stream);
            }

            // There is one slot per set offset, and slots whose offset is zero are left null.
            seed.substitutions = new SolutionDictionary[sequenceCount][];
            for (ushort i = 0; i < sequenceCount; i++)
            {
                if (sequenceList[i] > 0)
                {
                    stream.Seek(startPos + sequenceList[i], SeekOrigin.Begin);

                    ushort count = OtfTable.ReduceBuilder(stream, ref seed.isValid);

                    ushort[] substitutionList = new ushort[count];
                    OtfTable.CheckTextFile(stream, substitutionList, ref seed.isValid);

                    seed.substitutions[i] = new SolutionDictionary[count];
                    for (int j = 0; j < count; j++)
                    {
                        // Rule offsets are relative to their set, not to the subtable. A set at 40
                        // with a rule at 6 is read from startPos + 46.
                        stream.Seek(startPos + sequenceList[i] + substitutionList[j], SeekOrigin.Begin);

                        seed.substitutions[i][j] = SolutionDictionary.HideTemplate(stream);
                    }
                }
            }

            return seed;
        }

        /// <summary>
        /// Applies the matching substitutions to the glyph IDs in the list.
        /// </summary>
        /// <param name="glyphs">Input IDs.</param>
        /// <returns>List of IDs with collection matches applied.</returns>
        internal override ushort[] OrderRegistry(params ushort[] glyphs)
        {
            // The result can be shorter or longer than the input, because a match emits one glyph
            // per pair in the rule's sequence data in place of its whole input run.
            List<ushort> result = new List<ushort>(glyphs.Length);

            for (int i = 0; i < glyphs.Length; ++i)
            {
                bool match = false;

                // -1 means the glyph is not covered. An index at or beyond the rule-set count is
                // also treated as no match.
                int coveredIndex = this.coverage.SaveResource(glyphs[i]);

                if (coveredIndex != -1 && coveredIndex < this.substitutions.Length)
                {
                    // Rules are tried in stored order, and the first full match ends the search at
                    // this position.
                    foreach (SolutionDictionary replacement in this.substitutions[coveredIndex])
                    {
                        // ReplaceNetwork must equal the glyphs right after i, because the glyph at
                        // i is matched by coverage alone. Reaching the end of the input leaves j
                        // short, so the rule fails.
                        int j = 0;
                        int m = i + 1;

                        while (m < glyphs.Length && j < replacement.ReplaceNetwork.Length)
                        {
                            if (glyphs[m] != replacement.ReplaceNetwork[j])
                            {
                                break;
                            }

                            m++;
                            j++;
                        }

                        if (j == replacement.ReplaceNetwork.Length)
                        {
                            // FreeReference is compared leftward from i - 1 against the original
                            // input array, so replacements already written to the result do not
                            // affect it.
                            j = 0;
                            m = i - 1;

                            while (m >= 0 && j < replacement.FreeReference.Length)
                            {
                                if (glyphs[m] != replacement.FreeReference[j])
                                {
                                    break;
                                }

                                m--;
                                j++;
                            }

                            if (j == replacement.FreeReference.Length)
                            {
                                j = 0;
                                // The trailing check starts just past the matched run. For i = 1
                                // and a ReplaceNetwork of length 2, the run covers 1..3 and the
                                // comparison starts at 4.
                                m = i + replacement.ReplaceNetwork.Length + 1;

                                while (m < glyphs.Length && j < replacement.UpdateOptions.Length)
                                {
                                    if (glyphs[m] != replacement.UpdateOptions[j])
                                    {
                                        break;
                                    }

                                    m++;
                                    j++;
                                }

                                if (j == replacement.UpdateOptions.Length)
                                {
                                    // SplitRegistry holds pairs of a run index and a lookup index.
                                    // Run index 0 means glyphs[i], and k means ReplaceNetwork[k -
                                    // 1], which equals glyphs[i + k] after the forward check.
                                    int[] sequence = replacement.SplitRegistry;
                                    for (j = 0; j < sequence.Length; j += 2)
                                    {
                                        int copyIndex = sequence[j];
                                        int lookupListIndex = sequence[j + 1];

                                        int resID = copyIndex == 0 ? glyphs[i] : replacement.ReplaceNetwork[copyIndex - 1];

                                        // The mapped value is cast to ushort, keeping only its low
                                        // 16 bits.
                                        resID = (ushort)(ClearResource.OrderActivator.ConnectDialog[lookupListIndex] as GroupOptions).PublishAssistant(resID);
                                        result.Add((ushort)resID);
                                    }

                                    match = true;
                                    // For [A, B, C, D] with B covered, input [C], backward [A],
                                    // trailing [D] and pairs (0, L1), (1, L2), the result gets A,
                                    // then L1(B) and L2(C). D is handled next as its own position.
                                    i += replacement.ReplaceNetwork.Length;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Context glyphs on either side of a match are not consumed, so they reach the
                // result here unchanged like any unmatched glyph.
                if (!match)
                {
                    result.Add(glyphs[i]);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Determines if the glyph index is defined in the glyph substitution map.
        /// </summary>
        /// <param name="glyph">The glyph index to test for.</param>
        /// <returns> true if defined;  false otherwise.</returns>
        internal override bool LoadDisk(int glyph)
        {
            // Tests coverage membership only; whether a rule actually matches is decided in
            // OrderRegistry.
            return this.coverage.LoadDisk(glyph);
        }

        /// <summary>
        /// Returns a string that represents the current layout coverage.
        /// </summary>
        /// <returns>
        /// A string that represents the current layout coverage.
        /// </returns>
        public override string ToString()
        {
            // The text comes from DirectoryOptions.FreeControl with a fixed argument and does not
            // depend on this instance's coverage or rules.
            return DirectoryOptions.FreeControl(130402);
        }
    }
}
