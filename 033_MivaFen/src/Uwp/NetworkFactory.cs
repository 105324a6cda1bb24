/*
 * Stores a coverage table as a dictionary from glyph id to coverage index. It is filled either
 * from an explicit glyph array or from one of the two stream formats. CopyComponent and
 * EditDatabase look up a single glyph, and PublishSelection removes a glyph so later lookups treat
 * it as uncovered.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    /// <summary>
    /// Coverage table mapping glyph indices to coverage indices.
    /// </summary>
    internal class NetworkFactory : OtfTable {
        Dictionary<int, int> items;
        internal NetworkFactory() {
            items = new Dictionary<int, int>();
        }
        /// <summary>
        /// Glyph number i among the first count entries gets index i; if a glyph repeats, its later
        /// position overwrites the earlier one.
        /// </summary>
        internal NetworkFactory(int[] glyphs, int count)
            : this() {
            for (int i = 0; i < count; i++) {
                items[glyphs[i]] = i;
            }
        }
        internal static NetworkFactory Parse(System.IO.Stream parent) {
            bool isValid = true;
            NetworkFactory result = new NetworkFactory();
            ushort format = ReadUInt16(parent, ref isValid);
            ushort glyphCount = ReadUInt16(parent, ref isValid);
            int valuesCount = 0;
            // Format 1 is a plain glyph list. Format 2 stores ranges of three values each: start
            // glyph, end glyph and the index of the start glyph. Any other format reads no values
            // and returns an empty table.
            switch (format) {
                case 1:
                    valuesCount = glyphCount;
                    break;
                case 2:
                    valuesCount = glyphCount * 3;
                    break;
                default:
                    isValid = false;
                    break;
            }
            if (valuesCount > 0) {
                ushort[] values = new ushort[valuesCount];
                ReadUIn16Array(parent, values, ref isValid);
                switch (format) {
                    case 1:
                        for (int i = 0; i < values.Length; i++) {
                            // A glyph listed twice keeps the index of its last position.
                            result.items[values[i]] = i;
                        }
                        break;
                    case 2:
                        for (int i = 0; i < values.Length; i += 3) {
                            ushort startGlyphID = values[i];
                            ushort endGlyphID = values[i + 1];
                            int coverageIndex = values[i + 2];
                            // Indices rise by one across a range; e.g. the range 30 to 32 starting
                            // at index 5 maps 30 to 5, 31 to 6 and 32 to 7. A range whose end is
                            // below its start adds nothing.
                            for (int j = startGlyphID; j <= endGlyphID; j++) {
                                result.items[j] = coverageIndex++;
                            }
                        }
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns -1 for glyphs outside the coverage.
        /// </summary>
        internal int CopyComponent(int glyphId) {
            if (items.ContainsKey(glyphId)) {
                return items[glyphId];
            }
            return -1;
        }
        internal bool EditDatabase(int glyphId) {
            return items.ContainsKey(glyphId);
        }
        internal void PublishSelection(int glyphId) {
            bool result = items.Remove(glyphId);
        }
    }
}
