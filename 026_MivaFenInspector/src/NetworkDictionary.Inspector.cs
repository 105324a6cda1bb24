namespace MivaFen.Inspector
{
    /// <summary>
    /// The glyph lookup of the font and its vertical shifts (as 033's OtfFont), which the other
    /// part of the class calls (FormatTeltanex, LoadCommand, DetachClient, ListControl, PublishPane).
    /// </summary>
    public partial class NetworkDictionary
    {
        /// <summary>
        /// Maps a character code to a glyph index through the character map, then gives the glyph
        /// the single substitution of the switched-on features (033's OtfFont.GetGlyphId). The
        /// platform and encoding ids of the subtables it tries (FindPartition reads such a pair from
        /// the hidden table) and the value for a code the font lacks (PublishPane compares with it)
        /// are numbers this part reads from its hidden table, so it throws that the table is not
        /// shipped.
        /// </summary>
        internal int AddStub(int code, AssemblyService service)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// The shift of a glyph for vertical writing, taken from the font's vertical origin and
        /// vertical metrics entries. This part holds no reader for those entries, so the lookup
        /// finds nothing and the deltas are left as they are, as for a font without them.
        /// </summary>
        internal void NavigateAssembly(int i, ref int x, ref int y)
        {
        }

        /// <summary>
        /// The reverse of NavigateAssembly, with the same lookups tried in the opposite order;
        /// likewise nothing is found, so the deltas are left as they are.
        /// </summary>
        internal void FreeActivator(int i, ref int x, ref int y)
        {
        }
    }
}
