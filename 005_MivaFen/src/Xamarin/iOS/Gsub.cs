/*
 * Parses a contextual glyph-substitution subtable from a stream and applies it to glyph runs.
 * LoadAspect reads a header of offsets, all relative to the position where parsing starts. It then
 * seeks to a coverage table, to a class table held in mLookupList and to per-class rule sets of
 * PackageHelper records. CleanContext walks the glyphs: a glyph the coverage accepts picks a rule
 * set by its class, and the first rule whose listed classes match the following glyphs rewrites
 * that span through other lookups. All other glyphs pass through. Loading must finish before
 * CleanContext or TestSolution run, since both read the parsed fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    /// <summary>
    /// Represents a glyph substitution data table.
    /// </summary>
    internal class Gsub: PartitionResolver
    {
        /// <summary>
        /// Stays null when the header's coverage offset is zero.
        /// </summary>
        private ControlConverter mCoverage;
        private VectorSettings mLookupList;
        /// <summary>
        /// Indexed by the class that mLookupList returns for the first glyph of a match; an entry
        /// stays null when its offset in the header is zero.
        /// </summary>
        private PackageHelper[][] mLookupTables;

        internal Gsub()
        {
        }


        internal VectorSettings LookupList
        {
            get
            {
                return this.mLookupList ;
            }
        }

        internal PackageHelper[][] LookupTables
        {
            get
            {
                return mLookupTables;
            }
        }

        internal static Gsub LoadAspect(Stream stream)
        {
            // Every offset in this subtable, including those of nested rule records, is added to
            // this starting position, so the stream must sit at the subtable's first byte on
            // entry.
            long startPosition = stream.Position;

            Gsub glyphSubstitutionTable = new Gsub();
            // Each read helper gets isValid by reference, so one flag collects the outcome of all
            // reads for the table.
            glyphSubstitutionTable.rootNames = ProcessEditor(stream, ref glyphSubstitutionTable.isValid);

            ushort coverageOffset = ProcessEditor(stream, ref glyphSubstitutionTable.isValid);
            ushort lookupListOffset = ProcessEditor(stream, ref glyphSubstitutionTable.isValid);
            ushort lookupTableCount = ProcessEditor(stream, ref glyphSubstitutionTable.isValid);

            ushort[] lookupTableOffsets = new ushort[lookupTableCount];

            // Fills the offset array in place, so its length, taken from lookupTableCount, decides
            // how many values are read.
            OpenDeployment(stream, lookupTableOffsets, ref glyphSubstitutionTable.isValid);

            if (coverageOffset > 0)
            {
                long position = stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                glyphSubstitutionTable.mCoverage = ControlConverter.CopyTreeNode(stream);
            }

            if (lookupListOffset > 0)
            {
                stream.Seek(startPosition + lookupListOffset, SeekOrigin.Begin);
                glyphSubstitutionTable.mLookupList = VectorSettings.CopyTreeNode(stream);
            }

            // One slot per header offset, so lookupTableCount also bounds the class index that
            // CleanContext accepts.
            glyphSubstitutionTable.mLookupTables = new PackageHelper[lookupTableCount][];

            for (int i = 0; i < lookupTableCount; i++)
            {
                if (lookupTableOffsets[i] != 0)
                {
                    long position = stream.Seek(startPosition + lookupTableOffsets[i], SeekOrigin.Begin);

                    ushort offsetCount = ProcessEditor(stream, ref glyphSubstitutionTable.isValid);
                    ushort[] offsets = new ushort[offsetCount];

                    OpenDeployment(stream, offsets, ref glyphSubstitutionTable.isValid);

                    glyphSubstitutionTable.mLookupTables[i] = new PackageHelper[offsetCount];

                    for (int j = 0; j < offsetCount; j++)
                    {
                        // Rule offsets count from the start of their rule set, not from the
                        // subtable, so both offsets are added: with the set at 40 and a rule at 6,
                        // the rule is read at startPosition + 46.
                        stream.Seek(startPosition + lookupTableOffsets[i] + offsets[j], SeekOrigin.Begin);
                        glyphSubstitutionTable.mLookupTables[i][j] = PackageHelper.CopyTreeNode(stream);
                    }
                }
            }

            // The stream is left after the last record read, not at the end of the subtable.
            return glyphSubstitutionTable;
        }

        /// <summary>
        /// Needs a loaded coverage table; it is not checked for null here.
        /// </summary>
        internal override bool TestSolution(int conditionID)
        {
            return this.mCoverage.TestSolution(conditionID);
        }

        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            List<ushort> outputGlyphs = new List<ushort>(glyphs.Length);

            for (int i = 0; i < glyphs.Length; i++)
            {
                bool handled = false;
                // -1 means the coverage does not contain the glyph; only covered glyphs can start
                // a match.
                int coverageIndex = this.mCoverage.ResolvePath(glyphs[i]);

                if (coverageIndex != -1)
                {
                    int classIndex = this.mLookupList.ReplaceActivity(glyphs[i]);

                    // The class must be a valid index into mLookupTables, and its rule set must
                    // have been loaded.
                    if (classIndex != -1 && classIndex < this.mLookupTables.Length && this.mLookupTables[classIndex] != null)
                    {
                        // The foreach captures this rule set once, so reusing classIndex below for
                        // the following glyphs does not change which rules are tried.
                        foreach (PackageHelper rule in this.mLookupTables[classIndex])
                        {
                            int j = 0;

                            // ActiveCondition lists classes for the glyphs after glyph i, and j
                            // counts how many matched; running out of glyphs ends the loop with j
                            // short of the rule length.
                            for (int k = i + 1; k < glyphs.Length && j < rule.ActiveCondition.Length; k++, j++)
                            {
                                classIndex = this.mLookupList.ReplaceActivity(glyphs[k]);

                                if ( classIndex != rule.ActiveCondition[j])
                                {
                                    break;
                                }
                            }

                            // Only a full match rewrites. The checks above guarantee that the
                            // copied span of ActiveCondition.Length + 1 glyphs exists, and a rule
                            // with no conditions matches glyph i alone.
                            if (j == rule.ActiveCondition.Length)
                            {
                                int[] substitutions = rule.ActualPosition;
                                ushort[] sequence = new ushort[rule.ActiveCondition.Length + 1];
                                System.Array.Copy(glyphs, i, sequence, 0, sequence.Length);

                                j = 0;
                                // ActualPosition holds pairs of sequence index and lookup index.
                                // Substitutions edit the sequence in order, so two pairs naming
                                // the same index chain their results.
                                for (; j < substitutions.Length; j += 2)
                                {
                                    int sequenceIndex = substitutions[j];
                                    int lookupIndex = substitutions[j + 1];

                                    // The valid range is 0 to ActiveCondition.Length inclusive,
                                    // because the sequence also holds glyph i.
                                    if (sequenceIndex < 0 || sequenceIndex > rule.ActiveCondition.Length)
                                    {
                                        continue;
                                    }

                                    // The value comes from the matched input glyphs at that
                                    // position of the sequence.
                                    int glyph = sequence[sequenceIndex];

                                    // ElementAtOrDefault yields null for an out-of-range index,
                                    // and the as cast yields null for any other lookup type;
                                    // either way the glyph stays as it is.
                                    FormSerializer lookup = LoadImage.AllocateDeployment.UnregisterStub.ElementAtOrDefault(lookupIndex) as FormSerializer;

                                    if (lookup != null)
                                    {
                                        glyph = (ushort)lookup.AddVector(glyph);
                                    }
                                    
                                    sequence[sequenceIndex] = (ushort)glyph;
                                }

                                outputGlyphs.AddRange(sequence);
                                handled = true;
                                // Skips the glyphs consumed by the match: with two conditions
                                // matched at i = 3, the sequence covers glyphs 3 to 5, i becomes 5
                                // and the loop continues at 6.
                                i += rule.ActiveCondition.Length;

                                // The first matching rule wins; later rules in the set are not
                                // tried.
                                break;
                            }
                        }
                    }
                }

                // Glyphs that start no match are copied through unchanged.
                if (!handled)
                {
                    outputGlyphs.Add(glyphs[i]);
                }
            }

            return outputGlyphs.ToArray();
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131005);
        }
    }
}
