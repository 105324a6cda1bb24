/*
 * Parses a contextual glyph-substitution rule and applies it to glyph sequences. ProcessOutline
 * reads three lists of offsets, resolves each offset into a BookmarkProvider matcher, and then
 * reads a list of paired values. OrderRegistry uses these to rewrite a glyph sequence. At each
 * position the windowID matchers must accept the glyphs from that position onwards, the
 * containerEnabled matchers the glyphs before it in reverse order, and the nameToken matchers the
 * glyphs after the windowID span; only then are the pairs applied. The header is read with
 * OtfTable readers that take the inherited isValid flag by reference.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class FormManager : MemoryHelper
    {
        private BookmarkProvider[] containerEnabled;
        private BookmarkProvider[] windowID;
        private BookmarkProvider[] nameToken;
        private int[] nameAvailable;

        internal FormManager()
        {
        }

        internal BookmarkProvider[] CloseReference => containerEnabled;

        internal BookmarkProvider[] SearchLine => windowID;

        internal BookmarkProvider[] ClearActivity => nameToken;

        internal int[] SplitRegistry => nameAvailable;

        /// <summary>
        /// Reads the header strictly in order from the current stream position, then seeks to each
        /// matcher. Offsets are relative to the position at entry, so a start of 1000 with offset
        /// 40 seeks to 1040. All offset arrays are read before the first seek, because seeking
        /// moves the stream away from the header.
        /// </summary>
        internal static FormManager ProcessOutline(Stream keywordsAvailable)
        {
            long a = keywordsAvailable.Position;

            FormManager formManager = new FormManager();

            formManager.handlerSet = OtfTable.ReduceBuilder(keywordsAvailable, ref formManager.isValid);
            ushort subTablesCount = OtfTable.ReduceBuilder(keywordsAvailable, ref formManager.isValid);
            ushort[] subTableOffsets = new ushort[subTablesCount];
            OtfTable.CheckTextFile(keywordsAvailable, subTableOffsets, ref formManager.isValid);
            formManager.containerEnabled = new BookmarkProvider[subTablesCount];

            ushort targetSubTablesCount = OtfTable.ReduceBuilder(keywordsAvailable, ref formManager.isValid);
            ushort[] targetSubTableOffsets = new ushort[targetSubTablesCount];
            OtfTable.CheckTextFile(keywordsAvailable, targetSubTableOffsets, ref formManager.isValid);
            formManager.windowID = new BookmarkProvider[targetSubTablesCount];

            ushort replacementSubTablesCount = OtfTable.ReduceBuilder(keywordsAvailable, ref formManager.isValid);
            ushort[] replacementSubTableOffsets = new ushort[replacementSubTablesCount];
            OtfTable.CheckTextFile(keywordsAvailable, replacementSubTableOffsets, ref formManager.isValid);
            formManager.nameToken = new BookmarkProvider[replacementSubTablesCount];

            ushort featureVariationRecordCount = OtfTable.ReduceBuilder(keywordsAvailable, ref formManager.isValid);

            // Each record is read as two ints, so the array holds offset and lookup-index pairs
            // side by side.
            formManager.nameAvailable = new int[featureVariationRecordCount * 2];
            OtfTable.DisposeCondition(keywordsAvailable, formManager.nameAvailable, ref formManager.isValid);

            for (int i = 0; i < subTablesCount; i++)
            {
                // A zero offset leaves that slot null.
                if (subTableOffsets[i] > 0)
                {
                    long currentOffset = keywordsAvailable.Seek(a + subTableOffsets[i], SeekOrigin.Begin);
                    formManager.containerEnabled[i] = BookmarkProvider.HideTemplate(keywordsAvailable);
                }
            }

            for (int i = 0; i < targetSubTablesCount; i++)
            {
                if (targetSubTableOffsets[i] > 0)
                {
                    long currentOffset = keywordsAvailable.Seek(a + targetSubTableOffsets[i], SeekOrigin.Begin);
                    formManager.windowID[i] = BookmarkProvider.HideTemplate(keywordsAvailable);
                }
            }

            for (int i = 0; i < replacementSubTablesCount; i++)
            {
                if (replacementSubTableOffsets[i] > 0)
                {
                    long currentOffset = keywordsAvailable.Seek(a + replacementSubTableOffsets[i], SeekOrigin.Begin);
                    formManager.nameToken[i] = BookmarkProvider.HideTemplate(keywordsAvailable);
                }
            }

            return formManager;
        }

        /// <summary>
        /// Returns a new glyph array. Each start position i is tried against the rule, and a glyph
        /// that does not start a match is copied through unchanged.
        /// </summary>
        internal override ushort[] OrderRegistry(params ushort[] keywordsAvailable)
        {
            List<ushort> outputGlyphs = new List<ushort>(keywordsAvailable.Length);

            bool replacementFound;

            for (int i = 0; i < keywordsAvailable.Length; i++)
            {
                replacementFound = false;
                int x = 0;
                int j = i;
                // Stops at the first matcher that returns -1 or when the input runs out, so x
                // equals windowID.Length only if every matcher accepted its glyph.
                for (; (j < keywordsAvailable.Length) && (x < windowID.Length); x++, j++)
                {
                    if (windowID[x].SaveResource(keywordsAvailable[j]) == -1) break;
                }
                if (x == windowID.Length)
                {
                    x = 0;
                    // The containerEnabled matchers walk backwards from the glyph just before i,
                    // so the first of them tests position i - 1.
                    j = i - 1;
                    for (; (j >= 0) && (x < containerEnabled.Length); x++, j--)
                    {
                        if (containerEnabled[x].SaveResource(keywordsAvailable[j]) == -1) break;
                    }
                    if (x == containerEnabled.Length)
                    {
                        x = 0;
                        // The nameToken matchers start right after the windowID span.
                        j = i + windowID.Length;
                        for (; (j < keywordsAvailable.Length) && (x < nameToken.Length); x++, j++)
                        {
                            if (nameToken[x].SaveResource(keywordsAvailable[j]) == -1) break;
                        }
                        if (x == nameToken.Length)
                        {
                            // On a full match, each pair gives an offset from i and an index into
                            // ClearResource.OrderActivator.ConnectDialog, both masked to 16 bits.
                            // The glyph at that offset is passed through that entry's
                            // PublishAssistant, and one result is appended per pair.
                            for (x = 0; x < nameAvailable.Length; x += 2)
                            {
                                int index = nameAvailable[x] & 0xFFFF;
                                int lookupListIndex = nameAvailable[x + 1] & 0xFFFF;
                                int outputGlyph = keywordsAvailable[i + index];

                                outputGlyph = (ushort)(ClearResource.OrderActivator.ConnectDialog[lookupListIndex] as GroupOptions).PublishAssistant(outputGlyph);

                                outputGlyphs.Add((ushort)outputGlyph);
                            }

                            replacementFound = true;
                            // Skips the rest of the windowID span, so with the loop's own
                            // increment i moves to i + windowID.Length.
                            i += windowID.Length - 1;
                        }
                    }
                }

                if (!replacementFound)
                {
                    outputGlyphs.Add(keywordsAvailable[i]);
                }
            }

            return outputGlyphs.ToArray();
        }

        /// <summary>
        /// Answers from the first windowID matcher only, which is the one tested at the start
        /// position.
        /// </summary>
        internal override bool LoadDisk(int keywordsAvailable)
        {
            return windowID[0].LoadDisk(keywordsAvailable);
        }

        public override string ToString()
        {
            return DirectoryOptions.FreeControl(130540);
        }
    }
}
