/*
 * Extends PluginStream, built from a COS dictionary, with two boolean flags, NavigatePage and
 * CleanSolution. Both start false, and this class only stores and returns them.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class StoreScope : PluginStream
    {
        private bool colorCount;
        private bool filterHeader;

        internal StoreScope(PdfCosDictionary syncObjectHandle)
            : base(syncObjectHandle)
        {

        }

        internal bool NavigatePage
        {
            get { return colorCount; }
            set { colorCount = value; }
        }

        internal bool CleanSolution
        {
            get { return filterHeader; }
            set { filterHeader = value; }
        }
    }
}
