/*
 * Reads one rule: an input glyph count, a lookup record count, the input glyphs after the first,
 * and the lookup records as flat pairs of position and lookup index.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    /// <summary>
    /// ChainRuleTable
    /// </summary>
    internal class NetworkLoader : OtfTable
    {
        /// <summary>
        /// This count includes the first input glyph, so inputGlyphs holds one fewer.
        /// </summary>
        private ushort glyphCount;
        private int[] inputGlyphs;
        private int[] lookupRecords;

        /// <summary>
        /// ChainRuleTable
        /// </summary>
        public NetworkLoader()
        { }

        internal int[] OpenMemory
        { get { return this.inputGlyphs; } }

        internal int[] Show
        { get { return this.lookupRecords; } }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        internal static NetworkLoader LoadGroup(System.IO.Stream stream)
        {
            NetworkLoader chainRuleTable = new NetworkLoader();

            chainRuleTable.glyphCount = OtfTable.ExitBitmap(stream, ref chainRuleTable.isValid);

            ushort lookupCount = OtfTable.ExitBitmap(stream, ref chainRuleTable.isValid);

            // A zero count marks the rule invalid, and the array size below falls back to 0
            // instead of going negative.
            if (chainRuleTable.glyphCount == 0)
            {
                chainRuleTable.isValid = false;
            }

            chainRuleTable.inputGlyphs = new int[chainRuleTable.glyphCount > 0 ? chainRuleTable.glyphCount - 1 : 0];

            OtfTable.UncheckNode(stream, chainRuleTable.inputGlyphs, ref chainRuleTable.isValid);

            // Two ints per record, so 2 records fill 4 slots.
            chainRuleTable.lookupRecords = new int[(int)lookupCount * 2];

            OtfTable.UncheckNode(stream, chainRuleTable.lookupRecords, ref chainRuleTable.isValid);

            return chainRuleTable;
        } // ChainRuleTable
    }
}
