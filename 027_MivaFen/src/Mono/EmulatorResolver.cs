/*
 * Records a run inside a ViewContext array, from start index addressHeader to end index lockHandle
 * inclusive. It also holds integer and LineSerializer settings and a link to another
 * EmulatorResolver through ConnectDrive. Only the two element getters and PrintFile compute
 * anything; the rest is plain state.
 */
using System.Security.Cryptography;

namespace MivaFen.Mono
{
    internal class EmulatorResolver
    {
        private EmulatorResolver rootPath;
        private ViewContext[] captionCollection;
        private int addressHeader;
        private int lockHandle;
        private int nextWrapper;
        private int queryHandle;
        private int messageMap;
        private int lineInitialized;
        private LineSerializer currentName;
        private LineSerializer addressInstance;
        private ViewContext[] nodeID;

        /// <summary>
        /// Parameters do not map to fields by name. rootPath goes to queryHandle (UpdateNetwork),
        /// nextWrapper goes to lineInitialized (DeleteConfig), and queryHandle goes to nextWrapper.
        /// messageMap starts at 0, both LineSerializer fields start at
        /// LineSerializer.captionCollection, and the link and the CleanIcon array start at null.
        /// </summary>
        internal EmulatorResolver(int rootPath, ViewContext[] captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle)
        {
            this.queryHandle = rootPath;
            this.captionCollection = captionCollection;
            this.addressHeader = addressHeader;
            this.lockHandle = lockHandle;
            lineInitialized = nextWrapper;
            this.nextWrapper = queryHandle;
            messageMap = 0;
            currentName = LineSerializer.captionCollection;
            addressInstance = LineSerializer.captionCollection;
            nodeID = null;
            this.rootPath = null;
        }

        internal EmulatorResolver ConnectDrive
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        internal ViewContext[] ShowBuilder
        {
            get { return captionCollection; }
            set { captionCollection = value; }
        }

        internal int EnableDirectory
        {
            get { return addressHeader; }
        }

        /// <summary>
        /// Element at the start index, or null when no array is set; a start index outside the
        /// array throws IndexOutOfRangeException.
        /// </summary>
        internal ViewContext ViewOutline
        {
            get
            {
                if (captionCollection == null)
                {
                    return null;
                }
                return captionCollection[addressHeader];
            }
        }

        internal int DeleteActivator
        {
            get { return lockHandle; }
        }

        /// <summary>
        /// Same as ViewOutline, but for the end index.
        /// </summary>
        internal ViewContext ReduceReference
        {
            get
            {
                if (captionCollection == null)
                {
                    return null;
                }
                return captionCollection[lockHandle];
            }
        }

        /// <summary>
        /// Inclusive length of the run: start 3 and end 7 give 7 - 3 + 1 = 5.
        /// </summary>
        internal int PrintFile
        {
            get { return lockHandle - addressHeader + 1; }
        }

        internal int UpdateNetwork
        {
            get { return queryHandle; }
            set { queryHandle = value; }
        }

        internal int InsertTeltanex
        {
            get { return messageMap; }
            set { messageMap = value; }
        }

        internal int DeleteConfig
        {
            get { return lineInitialized; }
            set { lineInitialized = value; }
        }

        internal LineSerializer FormatSymbol
        {
            get { return currentName; }
            set { currentName = value; }
        }

        internal LineSerializer DisposeNetwork
        {
            get { return addressInstance; }
            set { addressInstance = value; }
        }

        internal ViewContext[] CleanIcon
        {
            get { return nodeID; }
            set { nodeID = value; }
        }
    }
}
