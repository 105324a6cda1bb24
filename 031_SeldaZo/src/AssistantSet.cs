/*
 * Groups a string, a SymbolDictionary and a blend mode. The copy constructor builds a new
 * SymbolDictionary from the source's dictionary and takes its blend mode, but not its string.
 */
namespace SeldaZo
{
    internal class AssistantSet
    {
        internal string lastPropStore;
        internal SymbolDictionary userDataSet;
        internal MivaFen.Graphics.PdfBlendMode nextFilter;

        internal AssistantSet() { }

        internal AssistantSet(AssistantSet lastPropStore)
        {
            this.userDataSet = new SymbolDictionary(lastPropStore.userDataSet);
            this.nextFilter = lastPropStore.nextFilter;
        }
    }
}
