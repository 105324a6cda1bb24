/*
 * A node that links to another PaneSite and holds a WindowTable. Both are null after construction,
 * and chains of panes are built by setting ReplaceReference.
 */
namespace MivaFen.Win
{
    internal class PaneSite
    {
        internal PaneSite()
        {
            previousMessage = null;
            wrapperInitialized = null;
        }

        /// <summary>
        /// The value is not checked, so a chain may end in null or loop back on itself.
        /// </summary>
        internal PaneSite ReplaceReference
        {
            get
            {
                return previousMessage;
            }

            set
            {
                previousMessage = value;
            }
        }
        internal WindowTable CopyEmulator
        {
            get
            {
                return wrapperInitialized;
            }

            set
            {
                wrapperInitialized = value;
            }
        }
        private PaneSite previousMessage;
        private WindowTable wrapperInitialized;
    }
}
