/*
 * Holds the state of one ServerContext: five int counters, two BitmapInvoker references, two flags
 * and a ConnectionSite. Each value sits behind a get/set property that stores it without checks.
 * The constructor gives only two fields non-default starting values, and the rest start at 0,
 * false or null. WindowTable keeps arrays of these and resolves the ends of its range to entries.
 */
namespace MivaFen.Win
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    
    internal class ServerContext
    {
        /// <summary>
        /// Sets the starting values of ViewVector and GenerateDeployment. Every other property
        /// keeps its type's default until something sets it.
        /// </summary>
        internal ServerContext()
        {
            // Uses -1 instead of the int default of 0, so a fresh instance differs from one whose
            // ViewVector was set to 0.
            uriLength = -1;
            // Read once here. After this, GenerateDeployment returns the stored value and does not
            // follow later changes to ConnectionSite.fontCollection.
            captionEnabled = ConnectionSite.fontCollection;
        }
        internal int TestEditor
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
        internal BitmapInvoker BatchBuildWindow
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
        internal BitmapInvoker ClearStub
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
        internal bool InsertDisk
        {
            get
            {
                return handlerDisposed;
            }

            set
            {
                handlerDisposed = value;
            }
        }
        internal bool ListMethod
        {
            get
            {
                return windowCollection;
            }

            set
            {
                windowCollection = value;
            }
        }
        /// <summary>
        /// Backed by uriLength, the one counter that starts at -1 instead of 0.
        /// </summary>
        internal int ViewVector
        {
            get
            {
                return uriLength;
            }

            set
            {
                uriLength = value;
            }
        }
        internal ConnectionSite GenerateDeployment
        {
            get
            {
                return captionEnabled;
            }

            set
            {
                captionEnabled = value;
            }
        }
        internal int IncreaseSymbol
        {
            get
            {
                return dataInitialized;
            }

            set
            {
                dataInitialized = value;
            }
        }
        internal int SaveToolbox
        {
            get
            {
                return namesMap;
            }

            set
            {
                namesMap = value;
            }
        }
        internal int EditDialog
        {
            get
            {
                return uriInstance;
            }

            set
            {
                uriInstance = value;
            }
        }
        internal int ToggleRegistry
        {
            get
            {
                return activeSession;
            }

            set
            {
                activeSession = value;
            }
        }
        /// <summary>
        /// The names of these backing fields do not match the property names, so check each
        /// accessor before renaming or reusing a field.
        /// </summary>
        private int previousMessage;
        private BitmapInvoker wrapperInitialized;
        private BitmapInvoker fontCollection;
        private bool handlerDisposed;
        private bool windowCollection;
        private int uriLength;
        private ConnectionSite captionEnabled;
        private int dataInitialized;
        private int namesMap;
        private int uriInstance;
        private int activeSession;
    }
}
