/*
 * Parses a class-based context subtable (format 2) and applies it to a run of glyphs.
 * UnregisterImage reads the header and class set offsets, then seeks to the coverage table, the
 * class definition and each class set; the rules of a set are located relative to the start of
 * that set. AllocateDomain walks the input glyphs. A covered glyph picks the rule set for its
 * class, and the first rule whose class sequence matches the following glyphs fires. The nested
 * lookups named by that rule are then applied to the matched glyphs.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class DirectorySet : ProjectSettings
    {
        private NetworkFactory coverage;

        private EmulatorSerializer classDefinition;

        /// <summary>
        /// Indexed by glyph class. A class whose offset was zero keeps a null entry, which
        /// AllocateDomain skips.
        /// </summary>
        private XmlFileToken[][] classRuleSets;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.DirectorySet class
        /// </summary>
        internal DirectorySet() { }

        internal EmulatorSerializer CloseCommand
        {
            get
            {
                return this.classDefinition;
            }
        }

        internal XmlFileToken[][] QuoteDisk
        {
            get
            {
                return this.classRuleSets;
            }
        }

        /// <summary>
        ///     Reads the class-based context lookup subtable (format 2) from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static DirectorySet UnregisterImage(Stream stream)
        {
            long startPosition = stream.Position;
            DirectorySet lookup = new DirectorySet();
            lookup.colorList = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort coverageOffset = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort classDefOffset = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort classSetCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort[] classSetOffsets = new ushort[classSetCount];
            OtfTable.SearchTemplate(stream, classSetOffsets, ref lookup.isValid);
            if (coverageOffset > 0)
            {
                stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                lookup.coverage = NetworkFactory.FreeBookmark(stream);
            }

            if (classDefOffset > 0)
            {
                stream.Seek(startPosition + classDefOffset, SeekOrigin.Begin);
                lookup.classDefinition = EmulatorSerializer.FreeBookmark(stream);
            }

            lookup.classRuleSets = new XmlFileToken[classSetCount][];
            ushort ruleCount;
            for (int classIndex = 0; classIndex < classSetCount; classIndex++)
            {
                if (classSetOffsets[classIndex] != 0)
                {
                    stream.Seek(startPosition + classSetOffsets[classIndex], SeekOrigin.Begin);
                    ruleCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
                    ushort[] ruleOffsets = new ushort[ruleCount];
                    OtfTable.SearchTemplate(stream, ruleOffsets, ref lookup.isValid);
                    lookup.classRuleSets[classIndex] = new XmlFileToken[ruleCount];
                    for (int ruleIndex = 0; ruleIndex < ruleCount; ruleIndex++)
                    {
                        // Rule offsets are measured from the start of their class set, not from
                        // the subtable, so both offsets are added to startPosition.
                        stream.Seek(startPosition + classSetOffsets[classIndex] + ruleOffsets[ruleIndex], SeekOrigin.Begin);
                        lookup.classRuleSets[classIndex][ruleIndex] = XmlFileToken.FreeBookmark(stream);
                    }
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
            // The output length can differ from the input length, because a matched sequence
            // advances the index past all of its glyphs.
            List<ushort> result = new List<ushort>(glyphs.Length);
            bool substituted;
            for (int index = 0; index < glyphs.Length; index++)
            {
                substituted = false;
                int coverageIndex = this.coverage.CopyComponent(glyphs[index]);
                // Before any rule is tried, the glyph must be covered, and both its coverage index
                // and its class (checked below) must fall inside classRuleSets.
                if (coverageIndex != -1 && coverageIndex < this.classRuleSets.Length)
                {
                    int glyphClass = this.classDefinition.DeleteProcess(glyphs[index]);
                    if (glyphClass != -1 && glyphClass < this.classRuleSets.Length && this.classRuleSets[glyphClass] != null)
                    {
                        foreach (XmlFileToken rule in this.classRuleSets[glyphClass])
                        {
                            int matchCount = 0;
                            int inputIndex = index + 1;
                            // A rule's BatchBuildDatabase lists the classes expected for the
                            // glyphs after the current one. Matching stops at the first class that
                            // differs or at the end of the input, so a sequence cut short by the
                            // end of the array never matches.
                            while (inputIndex < glyphs.Length && matchCount < rule.BatchBuildDatabase.Length)
                            {
                                glyphClass = this.classDefinition.DeleteProcess(glyphs[inputIndex]);
                                if (glyphClass != rule.BatchBuildDatabase[matchCount])
                                {
                                    break;
                                }

                                inputIndex++;
                                matchCount++;
                            }

                            if (matchCount == rule.BatchBuildDatabase.Length)
                            {
                                // ExitPlugin is read as flat pairs of a sequence index and a
                                // lookup index. Example: glyphs [a, b, c], where a has class 1,
                                // the rule for class 1 is [2] and b has class 2. Records [0, 5, 1,
                                // 7] send a through lookup 5 and b through lookup 7, and both
                                // results are appended in record order.
                                int[] records = rule.ExitPlugin;
                                matchCount = 0;
                                while (matchCount < records.Length)
                                {
                                    int sequenceIndex = records[matchCount];
                                    int lookupIndex = records[matchCount + 1];
                                    int glyph = glyphs[index + sequenceIndex];
                                    // The lookup index selects an entry of
                                    // FindResource.TestProject.ListWindow. That entry is cast to
                                    // ImageInfo and applied to the single glyph through
                                    // OpenStream, and the result is truncated to ushort.
                                    glyph = (ushort) ((ImageInfo) FindResource.TestProject.ListWindow[lookupIndex]).OpenStream(glyph);
                                    result.Add((ushort) glyph);
                                    matchCount += 2;
                                }

                                substituted = true;
                                // Skips the glyphs consumed by the match. With one matched class,
                                // the index moves from 0 to 1 and the for loop's increment carries
                                // it to 2, so c is handled next.
                                index += rule.BatchBuildDatabase.Length;
                                break;
                            }
                        }
                    }
                }

                // A glyph that is uncovered, has no rule set for its class or matches no rule is
                // copied through unchanged.
                if (!substituted)
                {
                    result.Add(glyphs[index]);
                }
            }

            return result.ToArray();
        }

        public override string ToString()
        {
            return "Context lookup - format 2";
        }
    }
}
