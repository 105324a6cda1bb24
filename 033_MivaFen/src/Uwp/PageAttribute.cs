/*
 * Parses and applies a single-substitution subtable, where each glyph is replaced by at most one
 * other glyph. FreeBookmark reads the format and coverage offset, then either a signed delta
 * (format 1) or a list of substitute glyphs (format 2). Any other format marks the table invalid.
 * The coverage table is read last, by seeking from the subtable start. OpenStream maps one glyph,
 * and AllocateDomain maps a whole array in place by calling it for each element.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using static MivaFen.Uwp.EditorInvoker;

namespace MivaFen.Uwp
{
    internal class PageAttribute : TreeNodeToken
    {
        private ushort format;

        private ushort coverageOffset;

        private NetworkFactory coverage;

        private short deltaGlyphId;

        private ushort glyphCount;

        private int[] substitutes;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.PageAttribute class
        /// </summary>
        public PageAttribute() { }

        internal ushort QuoteFile
        {
            get
            {
                return this.format;
            }
            set
            {
                this.format = value;
            }
        }

        internal ushort AllocateSelection
        {
            get
            {
                return this.coverageOffset;
            }
            set
            {
                this.coverageOffset = value;
            }
        }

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

        internal short DeployDatabase
        {
            get
            {
                return this.deltaGlyphId;
            }
            set
            {
                this.deltaGlyphId = value;
            }
        }

        internal ushort ExtractResource
        {
            get
            {
                return this.glyphCount;
            }
            set
            {
                this.glyphCount = value;
            }
        }

        internal int[] FormatStub
        {
            get
            {
                return this.substitutes;
            }
            set
            {
                this.substitutes = value;
            }
        }

        /// <summary>
        ///     Reads the Single Substitution lookup (Lookup Type 1) subtable from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static PageAttribute FreeBookmark(Stream stream)
        {
            long startPosition = stream.Position;
            PageAttribute lookup = new PageAttribute();
            lookup.format = OtfTable.CloseDomain(stream, ref lookup.isValid);
            lookup.coverageOffset = OtfTable.CloseDomain(stream, ref lookup.isValid);
            // Format numbers are compared against the EditorInvoker codes imported statically: 1
            // means a delta and 2 means a substitute list.
            switch (lookup.format)
            {
                case keywordsToken:
                    lookup.deltaGlyphId = OtfTable.FormatStream(stream, ref lookup.isValid);
                    break;
                case idInitialized:
                    lookup.glyphCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
                    lookup.substitutes = new int[lookup.glyphCount];
                    OtfTable.SearchTemplate(stream, lookup.substitutes, ref lookup.isValid);
                    break;
                default:
                    lookup.isValid = false;
                    break;
            }

            // A zero coverage offset leaves coverage null. Format 2 mapping then returns every
            // glyph unchanged, and EditDatabase has no table to delegate to.
            if (lookup.coverageOffset > 0)
            {
                stream.Seek(startPosition + lookup.coverageOffset, SeekOrigin.Begin);
                lookup.coverage = NetworkFactory.FreeBookmark(stream);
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
        /// <param name="glyph">The index of the input glyph.</param>
        internal override int OpenStream(int glyph)
        {
            // Unknown formats fall through the switch and return the input glyph.
            int result = glyph;
            switch (this.format)
            {
                case EditorInvoker.keywordsToken:
                    // Format 1 adds the delta to any glyph without consulting coverage, so glyph
                    // 40 with delta -3 becomes 37. The sum is an int, so the ushort cast in
                    // AllocateDomain wraps negative results: 2 - 5 = -3 becomes 65533.
                    result = glyph + this.deltaGlyphId;
                    break;
                case EditorInvoker.idInitialized:
                    if (this.coverage != null)
                    {
                        int coverageIndex = this.coverage.CopyComponent(glyph);
                        // The coverage index doubles as the position in substitutes. An uncovered
                        // glyph (index -1) or an index past the end of the list keeps the input
                        // glyph.
                        if (coverageIndex >= 0 && coverageIndex < this.substitutes.Length)
                        {
                            result = this.substitutes[coverageIndex];
                        }
                    }

                    break;
            }

            return result;
        }

        internal override ushort[] AllocateDomain(params ushort[] glyphs)
        {
            // The caller's array is overwritten element by element and the same instance is
            // returned, so the original input is not preserved.
            for (int index = 0; index < glyphs.Length; index++)
            {
                glyphs[index] = (ushort) this.OpenStream(glyphs[index]);
            }

            return glyphs;
        }

        public override string ToString()
        {
            return "Single lookup";
        }
    }
}
