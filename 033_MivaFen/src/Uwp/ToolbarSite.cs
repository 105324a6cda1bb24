/*
 * Parses a ligature-substitution subtable and uses it to replace runs of glyphs with single
 * ligature glyphs. FreeBookmark reads the coverage offset and the ligature set offsets, then seeks
 * to the coverage table and to each set; the ligature entries of a set are located relative to
 * that set. AllocateDomain walks the input. A covered glyph selects the set at its coverage index,
 * and the first ligature whose remaining components follow it wins. That ligature's glyph then
 * replaces the whole matched run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ToolbarSite : TreeNodeToken
    {
        private NetworkFactory coverage;

        /// <summary>
        /// One set per covered first glyph, in coverage order. Each inner array lists the candidate
        /// ligatures in the order they are tried.
        /// </summary>
        private PackageStack[][] ligatureSets;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.ToolbarSite class
        /// </summary>
        public ToolbarSite() { }

        internal NetworkFactory ShowComponent
        {
            get
            {
                return this.coverage;
            }
            set
            {
                this.coverage = value;
            }
        }

        internal PackageStack[][] ListStub
        {
            get
            {
                return this.ligatureSets;
            }
            set
            {
                this.ligatureSets = value;
            }
        }

        /// <summary>
        ///     Reads the Ligature Substitution lookup (Lookup Type 4) subtable from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static ToolbarSite FreeBookmark(Stream stream)
        {
            long startPosition = stream.Position;
            ToolbarSite lookup = new ToolbarSite();
            // The format field is read only to advance the stream; its value is not kept.
            OtfTable.CloseDomain(stream, ref lookup.isValid);
            int coverageOffset = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort ligatureSetCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort[] ligatureSetOffsets = new ushort[ligatureSetCount];
            OtfTable.SearchTemplate(stream, ligatureSetOffsets, ref lookup.isValid);
            if (coverageOffset > 0)
            {
                stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                lookup.coverage = NetworkFactory.FreeBookmark(stream);
            }

            lookup.ligatureSets = new PackageStack[ligatureSetCount][];
            ushort ligatureCount;
            for (int setIndex = 0; setIndex < ligatureSetCount; setIndex++)
            {
                // Set offsets are measured from the subtable start, while ligature offsets are
                // measured from the start of their own set.
                stream.Seek(startPosition + ligatureSetOffsets[setIndex], SeekOrigin.Begin);
                ligatureCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
                ushort[] ligatureOffsets = new ushort[ligatureCount];
                OtfTable.SearchTemplate(stream, ligatureOffsets, ref lookup.isValid);
                lookup.ligatureSets[setIndex] = new PackageStack[ligatureCount];
                for (int ligatureIndex = 0; ligatureIndex < ligatureCount; ligatureIndex++)
                {
                    stream.Seek(startPosition + ligatureSetOffsets[setIndex] + ligatureOffsets[ligatureIndex], SeekOrigin.Begin);
                    lookup.ligatureSets[setIndex][ligatureIndex] = PackageStack.FreeBookmark(stream);
                }
            }

            return lookup;
        }

        internal override bool EditDatabase(int glyph)
        {
            return this.coverage.EditDatabase(glyph);
        }

        /// <summary>
        ///     Alters the indices of the specified glyphs by applying the substitution lookup.
        /// </summary>
        /// <param name="glyphs">An array of GlyphIDs for the input glyphs.</param>
        internal override ushort[] AllocateDomain(params ushort[] glyphs)
        {
            List<ushort> result = new List<ushort>();
            // Without a coverage table, the input array is returned as it was.
            if (this.coverage != null)
            {
                bool substituted;
                for (int index = 0; index < glyphs.Length; index++)
                {
                    int coverageIndex = this.coverage.CopyComponent(glyphs[index]);
                    // Uncovered glyphs (index -1) and covered glyphs whose index has no ligature
                    // set go to the else branch and are copied through.
                    if (coverageIndex >= 0 && coverageIndex < this.ligatureSets.Length)
                    {
                        PackageStack[] ligatures = this.ligatureSets[coverageIndex];
                        substituted = false;
                        // Ligatures are tried in stored order and the first full match ends the
                        // search. An earlier, shorter ligature therefore shadows a later, longer
                        // one with the same first glyph.
                        for (int ligatureIndex = 0; ligatureIndex < ligatures.Length; ligatureIndex++)
                        {
                            int matchCount = 0;
                            int inputIndex = index + 1;
                            // Components are compared against the glyphs after the covered one. An
                            // entry with an empty component list matches at once and replaces the
                            // lone covered glyph.
                            while (inputIndex < glyphs.Length && matchCount < ligatures[ligatureIndex].ConnectConfig.Length)
                            {
                                if (glyphs[inputIndex] != ligatures[ligatureIndex].ConnectConfig[matchCount])
                                {
                                    break;
                                }

                                inputIndex++;
                                matchCount++;
                            }

                            if (matchCount == ligatures[ligatureIndex].ConnectConfig.Length)
                            {
                                substituted = true;
                                result.Add((ushort) ligatures[ligatureIndex].UpdateDeployment);
                                // Skips the consumed components. For input [f, f, i], with f
                                // covered and a ligature whose components are [f, i], one glyph is
                                // appended and index moves from 0 to 2. The loop's increment then
                                // ends the walk.
                                index += matchCount;
                                break;
                            }
                        }

                        // No ligature fully matched, for instance because the input ended before
                        // the last component, so the covered glyph is kept.
                        if (!substituted)
                        {
                            result.Add(glyphs[index]);
                        }
                    }
                    else
                    {
                        result.Add(glyphs[index]);
                    }
                }

                // The result can be shorter than the input, and a new array is returned instead of
                // the caller's.
                glyphs = result.ToArray();
            }

            return glyphs;
        }

        public override string ToString()
        {
            return "Ligature lookup";
        }
    }
}
