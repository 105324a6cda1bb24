/*
 * Holds mutable state for a caller: seven scalar fields exposed through read/write properties,
 * plus two arrays created once in the constructor and exposed through getter-only properties.
 */
namespace MivaFen.Uwp
{
    internal class ConnectionScope
    {
        private bool activeCategory;
        private int nextLine;
        private int manager;
        private int idToken;
        private int userDataToken;
        private int lastReason;
        private XmlFileStream[] captionMap;
        private byte[] idAvailable;
        private int managerHandle;
        private int generatorHeader;

        internal ConnectionScope()
        {
            // Every one of the 8192 slots is filled right away, so readers of BatchBuildComponent
            // never find a null entry.
            captionMap = new XmlFileStream[8192];
            for (int i = 0; i < captionMap.Length; i++) captionMap[i] = new XmlFileStream();
            // All 4097 bytes start at zero.
            idAvailable = new byte[4097];
        }

        internal bool CheckEmulator { get => activeCategory; set => activeCategory = value; }

        internal int ExtractSelection { get => nextLine; set => nextLine = value; }

        internal int DeployAddin { get => manager; set => manager = value; }

        internal int SplitTemplate { get => idToken; set => idToken = value; }

        internal int UncheckNetwork { get => userDataToken; set => userDataToken = value; }

        internal int QuoteResource { get => lastReason; set => lastReason = value; }

        /// <summary>
        /// Returns the same array each time, so callers can change elements but cannot replace the
        /// array.
        /// </summary>
        internal XmlFileStream[] BatchBuildComponent => captionMap;

        internal byte[] OrderPage => idAvailable;

        internal int SearchPlugin { get => managerHandle; set => managerHandle = value; }

        internal int BuildActivator { get => generatorHeader; set => generatorHeader = value; }
    }
}
