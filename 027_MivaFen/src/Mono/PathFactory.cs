/*
 * Holds mutable state as plain get/set properties over private fields, plus two buffers allocated
 * once: an array of 8192 NetworkTable objects and a byte array of 4097 elements. The buffers are
 * exposed only through getters, so callers change their contents in place but cannot swap the
 * arrays.
 */
namespace MivaFen.Mono
{
    internal class PathFactory
    {
        private bool previousName;
        private int idInstance;
        private int variableCache;
        private int dataHeader;
        private int pathToken;
        private int reasonCount;
        private NetworkTable[] parentAddress;
        private byte[] wrapperDisposed;
        private int childQuery;
        private int captionMap;

        internal PathFactory()
        {
            // Every slot is filled at construction, so any of the 8192 indices can be used without
            // a null check.
            this.parentAddress = new NetworkTable[8192];

            for (int i = 0; i < this.parentAddress.Length; i++)
            {
                this.parentAddress[i] = new NetworkTable();
            }

            // Starts zeroed. With no setter, its length stays 4097 for the object's lifetime.
            this.wrapperDisposed = new byte[4097];
        }

        /// <summary>
        /// The accessors store the given value directly with no range checks, and property names do
        /// not match their backing field names.
        /// </summary>
        internal bool AllocateToolbar
        {
            get { return this.previousName; }
            set { this.previousName = value; }
        }

        internal int TestServer
        {
            get { return this.idInstance; }
            set { this.idInstance = value; }
        }

        internal int DeployControl
        {
            get { return this.variableCache; }
            set { this.variableCache = value; }
        }

        internal int OpenDatabase
        {
            get { return this.dataHeader; }
            set { this.dataHeader = value; }
        }

        internal int AttachMethod
        {
            get { return this.pathToken; }
            set { this.pathToken = value; }
        }

        internal int CloneConfig
        {
            get { return this.reasonCount; }
            set { this.reasonCount = value; }
        }

        /// <summary>
        /// Returns the same array instance each time, so changes made through it persist in this
        /// object.
        /// </summary>
        internal NetworkTable[] HideView
        {
            get { return this.parentAddress; }
        }

        internal byte[] IncreaseMenuItem
        {
            get { return this.wrapperDisposed; }
        }

        internal int NavigateAspect
        {
            get { return this.childQuery; }
            set { this.childQuery = value; }
        }

        internal int CloseDisk
        {
            get { return this.captionMap; }
            set { this.captionMap = value; }
        }
    }
}
