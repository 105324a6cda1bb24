/*
 * Holds a coverage as a map from glyph id to coverage index. The map is filled either from an
 * array or by parsing format 1 (a glyph list) or format 2 (glyph ranges) from a stream.
 * FormatGroup returns the index, or -1 when the glyph is absent.
 */
namespace MivaFen.Xamarin.iOS {
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class RegistryOptions : OtfTable {
        private Dictionary<int, int> coverage;

        internal RegistryOptions() {
            coverage = new Dictionary<int, int>();
        }

        internal RegistryOptions(int[] glyphs, int count)
                   : this() {
            // The first count glyphs get indexes 0 to count - 1; a repeated glyph keeps its last
            // index.
            for (int index = 0; index < count; index++)
                coverage[glyphs[index]] = index;
        }

        internal static RegistryOptions AttachView(Stream stream) {
            bool valid = true;
            RegistryOptions table = new RegistryOptions();
            // Format and count are read from the current stream position.
            ushort format = ClearAssistant(stream, ref valid);
            ushort count = ClearAssistant(stream, ref valid);
            int length = 0;

            switch (format) {
                case 1:
                    length = count;
                    break;

                case 2:
                    // Format 2 entries hold three values each: first glyph, last glyph and
                    // starting index.
                    length = count * 3;
                    break;

                // An unknown format reads no entries and returns an empty coverage.
                default:
                    valid = false;
                    break;
            }

            if (length > 0) {
                ushort[] values = new ushort[length];
                ListToolbar(stream, values, ref valid);

                switch (format) {
                    case 1:
                        for (int i = 0; i < values.Length; i++)
                            table.coverage[values[i]] = i;

                        break;

                    case 2:
                        for (int j = 0; j < values.Length; j += 3) {
                            ushort start = values[j];
                            int end = values[j + 1];
                            int index = values[j + 2];

                            // Example: the range 10 to 12 with start index 4 maps 10 to 4, 11 to 5
                            // and 12 to 6.
                            for (int k = start; k <= end; k++) {
                                table.coverage[k] = index++;
                            }
                        }

                        break;
                }
            }

            return table;
        }

        internal int FormatGroup(int glyph) {
            if (coverage.ContainsKey(glyph))
                return coverage[glyph];

            return -1;
        }

        internal bool BatchBuildImage(int glyph) {
            return coverage.ContainsKey(glyph);
        }

        /// <summary>
        /// After removal, FormatGroup returns -1 for that glyph, and other glyphs keep their
        /// indexes.
        /// </summary>
        internal void ReplaceAspect(int glyph) {
            coverage.Remove(glyph);
        }
    }
}
