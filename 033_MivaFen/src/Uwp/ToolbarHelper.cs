/*
 * Reads a list of ushort pairs from a stream into a lookup table and answers queries by key,
 * returning 0 for unknown keys.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class ToolbarHelper : PackageType
    {
        private Dictionary<ushort, ushort> keywordsCount;

        internal ToolbarHelper()
        {

        } // end of constructor ToolbarHelper

        internal static ToolbarHelper DeleteWindow(System.IO.Stream lineSet)
        {
            ToolbarHelper helper = new ToolbarHelper();

            // Allocates (n + 1) × 2 slots for the value n read from the stream; for example, n = 2
            // gives six values, or three pairs. Read problems are flagged through isValid.
            ushort[] pairs = new ushort[(Graphics.Fonts.Otf.OtfTable.OrderSelection(lineSet, ref helper.isValid) + 1) * 2];
            Graphics.Fonts.Otf.OtfTable.OrderDatabase(lineSet, pairs, ref helper.isValid);

            helper.keywordsCount = new Dictionary<ushort, ushort>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // Even slots are keys and odd slots are values; a repeated key keeps its last
                // value.
                helper.keywordsCount[pairs[i]] = pairs[i + 1];
            }

            return helper;

        } // end of DeleteWindow()

        internal override uint RemoveDomain(ushort lineSet, ushort colorInitialized)
        {
            // The second argument is not used.
            if (!keywordsCount.ContainsKey(lineSet))
            {
                return 0;
            }

            return keywordsCount[lineSet];

        } // end of RemoveDomain()

    } // end of class ToolbarHelper

} // end of MivaFen.Uwp
