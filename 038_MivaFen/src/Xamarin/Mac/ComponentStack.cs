/*
 * Parses and applies a one-to-one glyph substitution subtable read from an OpenType font stream.
 * IncreaseNetwork reads the format and a coverage offset, then either a signed delta (format 1) or
 * a substitute array (format 2), and finally seeks to the coverage table relative to the subtable
 * start. BuildFunction maps one glyph id, and FindFile maps a whole array in place. The properties
 * expose the parsed fields without checks.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ComponentStack : DatabaseContext
    {
        private ushort format;
        private ushort coverageOffset;
        private TeltanexManager coverage;
        private short deltaGlyphId;
        private ushort glyphCount;
        /// <summary>
        /// Filled only for format 2, with glyphCount entries in coverage order.
        /// </summary>
        private int[] substituteGlyphs;

        public ComponentStack()
        {
        }

        internal ushort IncreaseFile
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

        internal ushort PrintActivity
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

        internal TeltanexManager InsertDevice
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

        internal short UpdatePath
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

        internal ushort PublishPage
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

        internal int[] AllocateStub
        {
            get
            {
                return substituteGlyphs;
            }
            set
            {
                substituteGlyphs = value;
            }
        }

        internal static ComponentStack IncreaseNetwork(Stream stream)
        {
            var initialPosition = stream.Position;
            var str = new ComponentStack();
            // The read helpers take isValid by ref so they can mark the subtable invalid. Fields
            // are read in their stream order.
            str.format = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref str.isValid);
            str.coverageOffset = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref str.isValid);
            switch (str.format)
            {
                case 1:
                    str.deltaGlyphId = Graphics.Fonts.Otf.OtfTable.GeneratePackage(stream, ref str.isValid);
                    break;
                case 2:
                    str.glyphCount = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref str.isValid);
                    str.substituteGlyphs = new int[str.glyphCount];
                    Graphics.Fonts.Otf.OtfTable.SelectBitmap(stream, str.substituteGlyphs, ref str.isValid);
                    break;
                default:
                    // An unknown format is flagged invalid, but its coverage table is still parsed
                    // below.
                    str.isValid = false;
                    break;
            }
            if (str.coverageOffset > 0)
            {
                // The offset counts from where the subtable started, not from the current
                // position. An offset of 0 leaves coverage null.
                var position = stream.Seek(initialPosition + str.coverageOffset, SeekOrigin.Begin);
                str.coverage = TeltanexManager.IncreaseNetwork(stream);
            }
            return str;
        }

        internal override bool CleanSymbol(int id)
        {
            return coverage.CleanSymbol(id);
        }

        /// <summary>
        /// Format 1 adds the delta to any index without consulting coverage. Format 2 replaces the
        /// index only when coverage gives a position inside substituteGlyphs. Otherwise the index
        /// comes back unchanged, as it does for any other format.
        /// </summary>
        internal override int BuildFunction(int index)
        {
            var newIndex = index;
            switch (format)
            {
                case 1:
                    newIndex = index + deltaGlyphId;
                    break;
                case 2:
                    if (coverage != null)
                    {
                        var coverageIndex = coverage.RebuildLine(index);
                        if (coverageIndex >= 0 && coverageIndex < substituteGlyphs.Length)
                        {
                            newIndex = substituteGlyphs[coverageIndex];
                        }
                    }
                    break;
            }
            return newIndex;
        }

        internal override ushort[] FindFile(params ushort[] ids)
        {
            for (var i = 0; i < ids.Length; i++)
            {
                // The int result is cast back to ushort, so format 1 wraps: id 65535 with delta 2
                // becomes 1. The caller's array is overwritten and returned.
                ids[i] = (ushort)BuildFunction(ids[i]);
            }
            return ids;
        }

        public override string ToString()
        {
            return AssistantResolver.AllocateStore(131163);
        }
    }
}
