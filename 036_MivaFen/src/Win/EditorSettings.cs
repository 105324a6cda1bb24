/*
 * Pairs a ContextType value with the ToolboxLoader parsed for it. PaneEventArgs creates one of
 * these per record, and ToString shows only the ContextType value.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class EditorSettings : OtfTable
    {
        private ContextType generatorCache;

        private ToolboxLoader dataList;

        internal EditorSettings() { }

        internal ContextType SplitSelection
        {
            get { return generatorCache; }
            set { generatorCache = value; }
        }

        internal ToolboxLoader NavigatePath
        {
            get { return dataList; }
            set { dataList = value; }
        }

        public override string ToString()
        {
            return generatorCache.ToString();
        }
    }
}
