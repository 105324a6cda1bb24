/*
 * Holds a class definition in range form and answers the class of a glyph by scanning those
 * ranges.
 */
namespace MivaFen.Uwp {
    internal class DatabaseSet : EmulatorSerializer {
        /// <summary>
        /// Source glyph indices are organized to contiguous groups. There are three values for each group - start glyph index, end glyph index and the value assigned to the glyphs of the group.
        /// </summary>
        ushort[] groups;
        internal DatabaseSet() {
            substFormat = 2;
        }
        /// <summary>
        /// Expects the stream just past the format word, which EmulatorSerializer.Parse has already
        /// read. It then reads a range count followed by three ushorts per range.
        /// </summary>
        internal static DatabaseSet UnregisterImage(System.IO.Stream parent) {
            DatabaseSet result = new DatabaseSet();
            ushort mappingCount = ReadUInt16(parent, ref result.isValid);
            // The range array is allocated only when the count was read successfully; otherwise
            // groups stays null.
            if (result.isValid) {
                result.groups = new ushort[mappingCount * 3];
                ReadUIn16Array(parent, result.groups, ref result.isValid);
            }
            return result;
        }
        /// <summary>
        /// A linear scan that returns the value of the first range containing the glyph; e.g. the
        /// range 10 to 20 with value 3 gives 3 for glyph 15 and -1 for glyph 21.
        /// </summary>
        internal override int CopyGlyph(int glyphId) {
            for (int i = 0; i < groups.Length; i += 3) {
                if (groups[i] <= glyphId && glyphId <= groups[i + 1]) {
                    return groups[i + 2];
                }
            }
            return -1;
        }
    }
}
