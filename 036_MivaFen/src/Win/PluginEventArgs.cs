/*
 * Carries an int, a NodeSerializer and a flag between callers through three get/set properties
 * that do no checking.
 */
namespace MivaFen.Win
{
    internal class PluginEventArgs
    {
        /// <summary>
        /// Public, but the class is internal, so only code in this assembly can create one. Fields
        /// start at 0, null and false.
        /// </summary>
        public PluginEventArgs()
        {
        }

        internal int CopyEmulator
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
        internal NodeSerializer FormatReference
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
        internal bool UnregisterPartition
        {
            get
            {
                return fontCollection;
            }

            set
            {
                fontCollection = value;
            }
        }
        private int previousMessage;
        private NodeSerializer wrapperInitialized;
        private bool fontCollection;
    }
}
