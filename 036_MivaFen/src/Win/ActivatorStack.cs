/*
 * Holds a bundle of settable integer and flag values alongside two fixed-size arrays for other
 * code to share. The constructor fills an 8192-slot PageDesigner array with a new instance in
 * every slot, and allocates a 4097-byte buffer. Every scalar property is a plain get/set over its
 * field. The two array properties are get-only, so callers can change the elements but never swap
 * in a different array.
 */
namespace MivaFen.Win
{
    internal class ActivatorStack
    {
        private bool previousMessage;
        private int wrapperInitialized;
        private int fontCollection;
        private int handlerDisposed;
        private int windowCollection;

        private int uriLength;

        private PageDesigner[] captionEnabled;
        private byte[] dataInitialized;

        private int namesMap; private int uriInstance;

        internal ActivatorStack()
        {
            // Each slot gets its own instance up front, so readers of ViewVector never see a null
            // element.
            captionEnabled = new PageDesigner[8192];
            for (int i = 0; i < captionEnabled.Length; i++)
            {
                captionEnabled[i] = new PageDesigner();
            }
            dataInitialized = new byte[4097];
        }

        internal bool UncheckConfig
        {
            get { return previousMessage; }
            set { previousMessage = value; }
        }

        internal int TestEditor
        {
            get { return wrapperInitialized; }
            set { wrapperInitialized = value; }
        }

        internal int BatchBuildWindow
        {
            get { return fontCollection; }
            set { fontCollection = value; }
        }

        internal int ClearStub
        {
            get { return handlerDisposed; }
            set { handlerDisposed = value; }
        }

        internal int InsertDisk
        {
            get { return windowCollection; }
            set { windowCollection = value; }
        }

        internal int ListMethod
        {
            get { return uriLength; }
            set { uriLength = value; }
        }

        /// <summary>
        /// Returns the live array, so element changes made through it are seen by every holder of
        /// this object.
        /// </summary>
        internal PageDesigner[] ViewVector
        {
            get { return captionEnabled; }
        }

        /// <summary>
        /// Exposes the 4097-byte buffer itself rather than a copy.
        /// </summary>
        internal byte[] GenerateDeployment
        {
            get { return dataInitialized; }
        }

        internal int  IncreaseSymbol
        {
            get { return namesMap; }
            set { namesMap = value; }
        }

        internal int  SaveToolbox
        {
            get { return uriInstance; }
            set { uriInstance = value; }
        }
    }
}
