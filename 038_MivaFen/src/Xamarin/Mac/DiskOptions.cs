/*
 * Reads a table of ushort key/value pairs from a stream and answers lookups by key.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class DiskOptions : SolutionService
    {
        private Dictionary<ushort, ushort> windowLength;

        internal DiskOptions()
        {
        }

        internal static DiskOptions QuoteTextFile(Stream previousFilter)
        {
            var result = new DiskOptions();

            var br = OtfTable.RegisterOptions(previousFilter, ref result.isValid);

            // The stored number is one less than the pair count; example: 2 reads six ushorts as
            // three pairs.
            ushort[] data = new ushort[((int)br + 1) * 2];
            OtfTable.UpdateNetwork(previousFilter, data, ref result.isValid);

            result.windowLength = new Dictionary<ushort, ushort>();
            for (int i = 0; i < data.Length; i += 2)
            {
                // A repeated key keeps the value of its last pair.
                result.windowLength[data[i]] = data[i + 1];
            }

            return(result);
        }

        /// <summary>
        /// Only the first argument is used, and a missing key yields 0.
        /// </summary>
        internal override uint InsertPartition(ushort previousFilter, ushort firstValues)
        {
            if (!windowLength.ContainsKey(previousFilter))
            {
                return 0u;
            }

            return windowLength[previousFilter];
        }
    }
}
