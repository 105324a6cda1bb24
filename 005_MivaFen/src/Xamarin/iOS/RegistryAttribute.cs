/*
 * Parses and applies a multiple substitution subtable, in which each covered glyph is replaced by
 * a sequence of zero or more glyphs. CopyTreeNode reads a format, a coverage offset and the
 * offsets of one sequence per coverage index, then the coverage table and each sequence.
 * CleanContext builds a new run in which covered glyphs are expanded to their sequences and all
 * others are copied. The field named lookupFlag holds the format, and markFilteringSet holds the
 * coverage offset.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    internal class RegistryAttribute : StoreSite
    {
        private ushort lookupFlag;
        private ushort markFilteringSet;
        private ControlConverter mCoverage;
        /// <summary>
        /// Indexed by coverage index; each entry lists the replacement glyph ids in output order.
        /// </summary>
        private int[][] mSequenceTables;

        public RegistryAttribute()
        {
        }

        internal ushort LookupFlag
        {
            get
            {
                return this.lookupFlag;
            }
            set
            {
                this.lookupFlag = value;
            }
        }

        internal ushort MarkFilteringSet
        {
            get
            {
                return this.markFilteringSet;
            }
            set
            {
                this.markFilteringSet = value;
            }
        }


        internal ControlConverter Coverage
        {
            get
            {
                return this.mCoverage;
            }
            set
            {
                this.mCoverage = value;
            }
        }

        internal int[][] SequenceTables
        {
            get
            {
                return this.mSequenceTables;
            }
            set
            {
                this.mSequenceTables = value;
            }
        }

        internal static RegistryAttribute CopyTreeNode(Stream stream)
        {
            // All offsets read below are relative to this position.
            long startPosition = stream.Position;

            RegistryAttribute multipleSubstitutionTable = new RegistryAttribute();

            multipleSubstitutionTable.lookupFlag = ProcessEditor(stream, ref multipleSubstitutionTable.isValid);
            multipleSubstitutionTable.markFilteringSet = ProcessEditor(stream, ref multipleSubstitutionTable.isValid);

            ushort count = ProcessEditor(stream, ref multipleSubstitutionTable.isValid);

            ushort[] sequenceTableOffsets = new ushort[count];
            // The offsets follow the count in the record, so they are read before any seek.
            OpenDeployment(stream, sequenceTableOffsets, ref multipleSubstitutionTable.isValid);

            //read coverage.
            if (multipleSubstitutionTable.markFilteringSet > 0)
            {
                // A zero offset leaves mCoverage null, which turns CleanContext into a
                // pass-through.
                long position = stream.Seek(startPosition + multipleSubstitutionTable.markFilteringSet, SeekOrigin.Begin);

                multipleSubstitutionTable.mCoverage = ControlConverter.CopyTreeNode(stream);
            }

            // read sequence tables.
            multipleSubstitutionTable.mSequenceTables = new int[count][];

            for (int i = 0; i < count; i++)
            {
                // Sequence offsets get no zero check, so each must point to a real sequence.
                long position = stream.Seek(startPosition + sequenceTableOffsets[i], SeekOrigin.Begin);

                ushort sequenceCount = ProcessEditor(stream, ref multipleSubstitutionTable.isValid);
                multipleSubstitutionTable.mSequenceTables[i] = new int[sequenceCount];
                OpenDeployment(stream, multipleSubstitutionTable.mSequenceTables[i], ref multipleSubstitutionTable.isValid);
            }

            return multipleSubstitutionTable;
        }


        internal override bool TestSolution(int conditionID)
        {
            // Needs the coverage table; it is not checked for null here.
            return mCoverage.TestSolution(conditionID);
        }

        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            if (this.mCoverage != null)
            {
                List<ushort> outputGlyphs = new List<ushort>();

                for (int i = 0; i < glyphs.Length; i++)
                {
                    int coverageIndex = this.mCoverage.ResolvePath(glyphs[i]);

                    // Example: if glyph 50 has coverage index 1 and sequence 1 is [60, 61], the
                    // output gets 60 and 61 in place of 50; an empty sequence removes the glyph.
                    if (coverageIndex >= 0 && coverageIndex < this.mSequenceTables.Length)
                    {
                        for (int j = 0; j < this.mSequenceTables[coverageIndex].Length; j++)
                        {
                            outputGlyphs.Add((ushort)this.mSequenceTables[coverageIndex][j]);
                        }
                    }
                    else
                    {
                        // Uncovered glyphs, and covered ones with no sequence at their index, are
                        // copied unchanged.
                        outputGlyphs.Add(glyphs[i]);
                    }
                }

                glyphs = outputGlyphs.ToArray();
            }

            // Returns the original array when there is no coverage; otherwise returns a new one
            // whose length can differ from the input.
            return glyphs;
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131448);
        }
    }
}
