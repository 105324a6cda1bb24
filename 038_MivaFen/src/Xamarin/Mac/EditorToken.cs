/*
 * Replaces the current item one-for-one when its value is covered, using one of two formats chosen
 * by AllocateDirectory. Format 1 adds a fixed delta and wraps the result to 16 bits. Format 2
 * takes the replacement from an array indexed by the coverage index. Any other format, or an index
 * outside the array, leaves the item unchanged and returns false.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class EditorToken : FileStack
    {
        private ActivatorInvoker substitution;
        internal EditorToken(ActivatorInvoker table)
        {
            substitution = table;
        }
        private int GetDeltaMask()
        {
            return 65535;
        }
        public override bool PrintDockingPane(PageCollection buffer)
        {
            bool applied = false;
            ToolbarDesigner current = buffer.NavigateConnection.ShowAspect();
            int glyph = current.TestStub;
            int coverageIndex = substitution.ShowFile.SortLine(current.TestStub);
            if (coverageIndex != -1)
            {
                int substitute = -1;
                switch (substitution.AllocateDirectory)
                {
                    case 1:
                        int delta = substitution.ExtractDevice;
                        int mask = GetDeltaMask();
                        // + binds tighter than &, so the sum is masked. Glyph 65535 with delta 2
                        // gives 1, and glyph 5 with delta -10 gives 65531.
                        substitute = glyph + delta & mask;
                        break;
                    case 2:
                        if (coverageIndex >= 0)
                        {
                            if (coverageIndex < substitution.UncheckPane.Length)
                            {
                                substitute = substitution.UncheckPane[coverageIndex];
                            }
                        }
                        break;
                }
                // -1 means no substitute was found.
                if (substitute != -1)
                {
                    buffer.DeleteXmlFile(substitute);
                    applied = true;
                }
            }
            return applied;
        }
    }
}
