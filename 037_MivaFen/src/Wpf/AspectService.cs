/*
 * Parses and applies one single-substitution subtable of an OpenType GSUB lookup, in which each
 * covered glyph is replaced by exactly one glyph. UncheckOutline reads the subtable from the
 * stream's current position and branches on the format. Format 1 stores one signed delta. Format 2
 * stores an array of replacement glyphs indexed by coverage index. The coverage table, found
 * relative to the subtable start, is what ChangeStream consults to decide whether and how a glyph
 * changes, and QuoteToolbar runs ChangeStream over every element of an array.
 */
namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class AspectService : DeviceSet
    {
        #region Private Fields

        /// <summary>
        /// Subtable format. Only 1 and 2 are parsed; any other value marks the subtable invalid.
        /// </summary>
        private ushort format;
        private ushort coverageOffset;
        /// <summary>
        /// Coverage table. It stays null when the coverage offset is zero, and ChangeStream then
        /// returns every glyph unchanged.
        /// </summary>
        private StubEditor coverage;
        /// <summary>
        /// Signed delta, used only by format 1.
        /// </summary>
        private short deltaGlyphId;
        private ushort glyphCount;
        /// <summary>
        /// Replacement glyphs for format 2, in coverage-index order; the length equals glyphCount.
        /// </summary>
        private int[] substitutes;
        #endregion Private Fields

        #region Internal Properties

        internal ushort ReduceLine
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        internal ushort BuildGroup
        {
            get
            {
                return coverageOffset;
            }
            set
            {
                coverageOffset = value;
            }
        }

        internal StubEditor EditPackage
        {
            get
            {
                return coverage;
            }
            set
            {
                coverage = value;
            }
        }

        internal short SaveView
        {
            get
            {
                return deltaGlyphId;
            }
            set
            {
                deltaGlyphId = value;
            }
        }

        internal ushort ExitAddin
        {
            get
            {
                return glyphCount;
            }
            set
            {
                glyphCount = value;
            }
        }

        internal int[] ReduceAssembly
        {
            get
            {
                return substitutes;
            }
            set
            {
                substitutes = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static AspectService UncheckOutline(System.IO.Stream stream)
        {
            // Offsets inside the subtable are relative to this position, so it is captured before
            // any read.
            long tableStart = stream.Position;

            AspectService returnValue = new AspectService();

            returnValue.format = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);
            returnValue.coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);

            switch (returnValue.format)
            {
                case 1:
                    returnValue.deltaGlyphId = MivaFen.Graphics.Fonts.Otf.OtfTable.SplitBuilder(stream, ref returnValue.isValid);
                    break;
                case 2:
                    returnValue.glyphCount = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);
                    returnValue.substitutes = new int[returnValue.glyphCount];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(stream, returnValue.substitutes, ref returnValue.isValid);
                    break;
                default:
                    returnValue.isValid = false;
                    break;
            }

            // The coverage table is read last, after a seek, so the stream is left past the
            // coverage table rather than at the end of the subtable header.
            if (returnValue.coverageOffset > 0)
            {
                stream.Seek(tableStart + returnValue.coverageOffset, System.IO.SeekOrigin.Begin);
                returnValue.coverage = StubEditor.UncheckOutline(stream);
            }

            return returnValue;
        }

        internal override bool CloneTextFile(int glyph)
        {
            return coverage.CloneTextFile(glyph);
        }

        /// <summary>
        /// Format 2 example: if the glyph has coverage index 2 and substitutes is {10, 11, 12}, the
        /// result is 12. An uncovered glyph, an out-of-range index or an unknown format returns the
        /// input glyph.
        /// </summary>
        internal override int ChangeStream(int glyph)
        {
            int returnValue = glyph;

            switch (format)
            {
                case 1:
                    // Format 1 applies the delta to covered glyphs only, e.g. glyph 40
                    // with delta -3 gives 37.
                    if (coverage != null && coverage.CloneTextFile(glyph))
                    {
                        returnValue = glyph + deltaGlyphId;
                    }
                    break;
                case 2:
                    if (coverage != null)
                    {
                        int coverageIndex = coverage.RegisterSolution(glyph);
                        if (coverageIndex >= 0 && coverageIndex < substitutes.Length)
                        {
                            returnValue = substitutes[coverageIndex];
                        }
                    }
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Rewrites the caller's array in place and returns that same array instance.
        /// </summary>
        internal override ushort[] QuoteToolbar(params ushort[] glyphs)
        {
            for (int i = 0; i < glyphs.Length; i++)
            {
                glyphs[i] = (ushort)ChangeStream(glyphs[i]);
            }
            return glyphs;
        }
        #endregion Internal Methods

        #region Public Methods

        public override string ToString()
        {
            return FunctionContext.SearchEditor(132378);
        }
        #endregion Public Methods
    }
}
