/*
 * Parses and applies a single substitution subtable, which maps each glyph to one other glyph.
 * CopyTreeNode reads a format, a coverage offset and either a signed delta (format 1) or an array
 * of substitute glyphs (format 2), then the coverage table. AddVector maps one glyph according to
 * the format, and CleanContext applies it to every glyph of a run in place. The field named
 * lookupFlag holds the format, and markFilteringSet holds the coverage offset.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    internal class PluginTable : StoreSite
    {
        /// <summary>
        /// Holds the subtable format, 1 or 2 for a valid table; AddVector switches on it.
        /// </summary>
        private ushort lookupFlag;
        /// <summary>
        /// Holds the coverage offset, relative to the subtable start.
        /// </summary>
        private ushort markFilteringSet;
        private ControlConverter mCoverage;
        private short mDeltaGlyph;
        private ushort mGlyphCount;
        private int[] mSubstitutes;

        public PluginTable()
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

        internal short DeltaGlyph
        {
            get
            {
                return this.mDeltaGlyph;
            }
            set
            {
                this.mDeltaGlyph = value;
            }
        }

        internal ushort GlyphCount
        {
            get
            {
                return this.mGlyphCount;
            }
            set
            {
                this.mGlyphCount = value;
            }
        }

        internal int[] Substitutes
        {
            get
            {
                return this.mSubstitutes;
            }
            set
            {
                this.mSubstitutes = value;
            }
        }

        internal static PluginTable CopyTreeNode(Stream stream)
        {
            // The coverage offset is relative to this position.
            long startPosition = stream.Position;

            PluginTable singleSubstitutionTable = new PluginTable();

            singleSubstitutionTable.lookupFlag = ProcessEditor(stream, ref singleSubstitutionTable.isValid);
            singleSubstitutionTable.markFilteringSet = ProcessEditor(stream, ref singleSubstitutionTable.isValid);

            switch (singleSubstitutionTable.lookupFlag)
            {
                case 1:
                    singleSubstitutionTable.mDeltaGlyph = ClearResource(stream, ref singleSubstitutionTable.isValid);
                    break;
                case 2:
                    singleSubstitutionTable.mGlyphCount = ProcessEditor(stream, ref singleSubstitutionTable.isValid);
                    singleSubstitutionTable.mSubstitutes = new int[singleSubstitutionTable.mGlyphCount];
                    OpenDeployment(stream, singleSubstitutionTable.mSubstitutes, ref singleSubstitutionTable.isValid);
                    break;
                default:
                    // Any other format marks the table invalid and reads nothing more before the
                    // coverage.
                    singleSubstitutionTable.isValid = false;
                    break;

            }

            //read coverage.
            if (singleSubstitutionTable.markFilteringSet > 0)
            {
                // A zero offset leaves mCoverage null, which makes format 2 leave every glyph
                // unchanged.
                long position = stream.Seek(startPosition + singleSubstitutionTable.markFilteringSet, SeekOrigin.Begin);

                singleSubstitutionTable.mCoverage = ControlConverter.CopyTreeNode(stream);
            }

            return singleSubstitutionTable;
        }


        internal override bool TestSolution(int conditionID)
        {
            // Needs the coverage table; a zero offset leaves it null.
            return this.mCoverage.TestSolution(conditionID);
        }

        internal override int AddVector(int glyph)
        {
            int newGlyph = glyph;

            switch (this.lookupFlag)
            {
                case 1:
                    // Format 1 adds the delta to every glyph without consulting coverage; for
                    // example, 100 with a delta of -3 gives 97.
                    newGlyph = glyph + this.mDeltaGlyph;
                    break;
                case 2:
                    if (this.mCoverage != null)
                    {
                        // Format 2 replaces a covered glyph with the substitute at its coverage
                        // index; an uncovered glyph, or an index beyond the array, leaves the
                        // glyph as is.
                        int coverageIndex = mCoverage.ResolvePath(glyph);
                        if (coverageIndex >= 0 && coverageIndex < this.mSubstitutes.Length)
                        {
                            newGlyph = this.mSubstitutes[coverageIndex];
                        }
                    }
                    break;

            }

            // Any other format returns the glyph unchanged.
            return newGlyph;
        }

        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            // Writes results back into the caller's array and returns that same array, so the
            // input is changed. The ushort cast wraps results outside 0 to 65535; for example,
            // 65535 + 1 gives 0.
            for (int i = 0; i < glyphs.Length; i++)
            {
                glyphs[i] = (ushort)AddVector(glyphs[i]);
            }
            return glyphs;
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131479);
        }
    }
}
