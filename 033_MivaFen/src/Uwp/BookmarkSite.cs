/*
 * Holds an int, a ToolbarInvoker reference and a bool behind three internal properties, each a
 * plain get and set over its own private field with no checks or side effects.
 */
namespace MivaFen.Uwp
{
    internal class BookmarkSite
    {
        private int parentLine;
        private ToolbarInvoker childLock;
        private bool currentUrl;
        /// <summary>
        /// Leaves every field at its default (zero, null and false) until a caller sets the
        /// matching property.
        /// </summary>
        public BookmarkSite()
        {
        }
        internal int QuotePlugin
        {
            get
            {
                return parentLine;
            }
            set
            {
                parentLine = value;
            }
        }
        internal ToolbarInvoker RegisterMemory
        {
            get
            {
                return childLock;
            }
            set
            {
                childLock = value;
            }
        }
        internal  bool ReduceOptions
        {
            get
            {
                return currentUrl;
            }
            set
            {
                currentUrl = value;
            }
        }
    }
}
