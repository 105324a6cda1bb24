/*
 * Holds state behind plain get/set properties, plus two preallocated arrays. The constructor fills
 * an array of 8192 GroupSerializer objects and a 4097-byte buffer. Both arrays are exposed only
 * through getters, so callers can change their contents but never replace the arrays.
 */
namespace MivaFen.Wpf
{

    internal class PartitionSite
    {
        private bool uriInitialized;
        private int generatorDisposed;
        private int childVersion;
        private int previousCaption;
        private int activeSession;
        private int variableID;
        private GroupSerializer[] addressToken;
        private byte[] fontPosition;
        private int categoryHandle;
        private int sessionInitialized;

        internal PartitionSite()
        {
            addressToken = new GroupSerializer[8192];
            // Each slot gets its own instance, so any index from 0 to 8191 can be used at once
            // without a null check.
            for (int i = 0; i < addressToken.Length; i++)
            {
                addressToken[i] = new GroupSerializer();
            }
            // One byte longer than 4096, so indices 0 through 4096 are valid.
            fontPosition = new byte[4097];
        }

        /// <summary>
        /// Setters store values as given; nothing checks ranges or ties these fields to each other.
        /// </summary>
        internal bool PublishTreeNode
        {
            get
            {
                return uriInitialized;
            }
            set
            {
                uriInitialized = value;
            }
        }

        internal int IncreaseFile
        {
            get
            {
                return generatorDisposed;
            }
            set
            {
                generatorDisposed = value;
            }
        }

        internal int CloneView
        {
            get
            {
                return childVersion;
            }
            set
            {
                childVersion = value;
            }
        }

        internal int UncheckPage
        {
            get
            {
                return previousCaption;
            }
            set
            {
                previousCaption = value;
            }
        }

        internal int UnregisterActivator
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

        internal int UnregisterMethod
        {
            get
            {
                return variableID;
            }
            set
            {
                variableID = value;
            }
        }

        /// <summary>
        /// Returns the array itself; writes through it are seen by every other reader of this
        /// object.
        /// </summary>
        internal GroupSerializer[] JoinToolbar
        {
            get
            {
                return addressToken;
            }
        }

        /// <summary>
        /// The buffer is also handed out by reference, so its contents are shared state.
        /// </summary>
        internal byte[] UnregisterTemplate
        {
            get
            {
                return fontPosition;
            }
        }

        internal int InsertToolbox
        {
            get
            {
                return categoryHandle;
            }
            set
            {
                categoryHandle = value;
            }
        }

        internal int GenerateBuilder
        {
            get
            {
                return sessionInitialized;
            }
            set
            {
                sessionInitialized = value;
            }
        }
    }
}
