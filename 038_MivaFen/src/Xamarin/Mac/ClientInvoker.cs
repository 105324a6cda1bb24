/*
 * Maps glyph IDs to coverage indices and answers lookups against that map. QuoteTextFile reads a
 * format and a count, then either a plain glyph list or a list of range records, and fills the
 * dictionary from them. SplitMemory, ExitImage and FreeOptions then query or trim the map.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ClientInvoker : OtfTable
    {
        /// <summary>
        /// The key is a glyph ID and the value is its coverage index.
        /// </summary>
        private Dictionary<int, int> namesEnabled;

        internal ClientInvoker()
        {
            namesEnabled = new Dictionary<int, int>();
        }

        internal ClientInvoker(int[] previousFilter, int firstValues) : this()
        {
            for (int i = 0; i < firstValues; i++)
            {
                // Takes only the first firstValues entries, so firstValues must not exceed the
                // array length; a repeated glyph keeps its last index.
                namesEnabled[previousFilter[i]] = i;
            }
        }

        internal static ClientInvoker QuoteTextFile(Stream previousFilter)
        {
            bool isValid = true;
            ClientInvoker result = new ClientInvoker();

            ushort format = OtfTable.SelectCommand(previousFilter, ref isValid);
            ushort count = OtfTable.SelectCommand(previousFilter, ref isValid);

            int dataLength = 0;
            // Format 1 stores one glyph per entry and format 2 stores three values per range. Any
            // other format leaves dataLength at 0, so nothing more is read and the map stays
            // empty.
            switch (format)
            {
                case 1:
                    dataLength = count;
                    break;
                case 2:
                    dataLength = count * 3;
                    break;
                default:
                    isValid = false;
                    break;
            }

            if (dataLength != 0)
            {
                ushort[] data = new ushort[dataLength];
                OtfTable.UpdateNetwork(previousFilter, data, ref isValid);

                switch (format)
                {
                    case 1:
                        for (int i = 0; i < data.Length; i++)
                        {
                            // The array position becomes the coverage index; example: data {5, 9}
                            // maps 5 to 0 and 9 to 1.
                            result.namesEnabled[data[i]] = i;
                        }

                        break;
                    case 2:
                        // Each triple holds a first glyph, a last glyph and a starting index. It
                        // is expanded so that every glyph in the inclusive range gets the next
                        // index. Example: (10, 12, 4) maps 10 to 4, 11 to 5 and 12 to 6.
                        for (int i = 0; i < data.Length; i += 3)
                        {
                            int glyphFirst = data[i];
                            int glpyhLast = data[i + 1];
                            int glyphID = data[i + 2];
                            for (int j = glyphFirst; j <= glpyhLast; j++)
                            {
                                result.namesEnabled[j] = glyphID++;
                            }
                        }

                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// returns -1 if not covered
        /// </summary>
        internal int SplitMemory(int previousFilter)
        {
            if (namesEnabled.ContainsKey(previousFilter))
            {
                return namesEnabled[previousFilter];
            }
            return -1;
        }

        internal bool ExitImage(int previousFilter)
        {
            return namesEnabled.ContainsKey(previousFilter);
        }

        internal void FreeOptions(int previousFilter)
        {
            // After removal, SplitMemory returns -1 and ExitImage returns false for that glyph;
            // Dictionary.Remove ignores a key that is absent.
            namesEnabled.Remove(previousFilter);
        }
    }
}
