/*
 * Replaces the current glyph with another glyph id when the table's lookup finds it. If
 * BuildSymbol is 1, the id is shifted by SearchView and wrapped to 16 bits. If it is 2, the lookup
 * index selects an entry of JoinSymbol. A glyph that is not found, any other BuildSymbol value or
 * an index past JoinSymbol leaves the glyph unchanged and returns false.
 */
namespace MivaFen.Wpf
{
    internal class WindowManager : MenuOptions
    {
        private ActivatorSerializer table;

        internal WindowManager(ActivatorSerializer table)
        {
            this.table = table;
        }

        private int GetDeltaMask()
        {
            return (int)ushort.MaxValue;
        }

        public override bool SortBookmark(PaneTree context)
        {
            bool applied = false;
            WindowHelper glyph = context.BatchBuildServer.CloseBuilder();
            int glyphId = glyph.FormatRegistry;
            int index = table.ReplaceConfig.ResolveDirectory(glyph.FormatRegistry);
            if (index != -1)
            {
                int substitute = -1;
                switch (table.BuildSymbol)
                {
                    case (ushort)1:
                        int delta = table.SearchView;
                        int mask = GetDeltaMask();
                        // Because + binds tighter than &, this is (glyphId + delta) & 0xFFFF;
                        // glyph 10 with delta -20 gives 65526.
                        substitute = glyphId + delta & mask;
                        break;
                    case (ushort)2:
                        if (index >= 0)
                        {
                            // An index at or past the end of JoinSymbol leaves substitute at -1,
                            // so no replacement happens.
                            if (index < table.JoinSymbol.Length)
                                substitute = table.JoinSymbol[index];
                        }
                        break;
                }
                if (substitute != -1)
                {
                    context.ClonePane(substitute);
                    applied = true;
                }
            }
            return applied;
        }
    }
}
