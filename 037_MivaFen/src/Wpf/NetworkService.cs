/*
 * Holds a node array with a count and an offset, plus two ServerSettings references, all as plain
 * read-write properties with no checks.
 */
namespace MivaFen.Wpf
{
    internal class NetworkService
    {
        private NodeLayout[] nodes;
        private int count;
        private int offset;
        private ServerSettings firstSettings;
        private ServerSettings secondSettings;

        public NetworkService()
        {
        }

        /// <summary>
        /// Replacing the array leaves count and offset as they were; nothing here ties them to the
        /// array length.
        /// </summary>
        internal NodeLayout[] ListBitmap
        {
            get
            {
                return this.nodes;
            }
            set
            {
                this.nodes = value;
            }
        }

        /// <summary>
        /// The count is stored as given, so a value above the array length is accepted here and
        /// only fails where a caller indexes with it.
        /// </summary>
        internal int SearchAspect
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        internal int DisconnectPage
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        internal ServerSettings AllocateStub
        {
            get
            {
                return this.firstSettings;
            }
            set
            {
                this.firstSettings = value;
            }
        }

        internal ServerSettings UncheckPlugin
        {
            get
            {
                return this.secondSettings;
            }
            set
            {
                this.secondSettings = value;
            }
        }
    }
}
