/*
 * Parses a binary header from a stream and turns it into a MemoryManager. OpenNode first reads the
 * fixed header into a ConnectionAttribute from the stream's current position. It then uses three
 * absolute offsets from that header to seek to a ClientInfo record, a zero-terminated name and a
 * run of per-index values. If the decoded name is empty, part of the path given to the constructor
 * is used instead. The later reads each seek from the start of the stream, so their order does not
 * matter, but the header read must come first because it reads from wherever the stream currently
 * stands.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Fixed header filled by NavigateMenuItem. The order of reads there, not the order of these
    /// declarations, defines the layout on the stream. The byte, ushort and ulong widths match the
    /// reader used for each field.
    /// </summary>
    internal class ConnectionAttribute
    {
        internal ushort versionCache;
        internal ulong rootContainer;
        /// <summary>
        /// Holds the 60-byte block read by NavigateRegistry(60) in one call.
        /// </summary>
        internal byte[] containerCache;
        internal ushort cancelEnabled;
        internal ushort outputList;
        internal ushort activeCancel;
        internal ushort optionsMap;
        internal ushort reasonHeader;
        internal ushort pathEnabled;
        internal ushort lastName;
        internal byte parentValues;
        internal byte nextOptions;
        internal byte nextManager;
        internal ushort messageCount;
        internal byte lastGenerator;
        internal ushort address;
        internal ushort nodeID;
        internal byte colorAvailable;
        internal ushort generatorEnabled;
        internal ushort namePosition;
        internal byte childSession;
        internal byte optionsDisposed;
        internal byte optionsHandle;
        internal byte fontCache;
        internal ushort containerInitialized;
        internal ulong dataInstance;
        internal ulong timerHeader;
        internal ulong propStoreEnabled;
        internal ulong cancelLength;
        internal ushort urlDisposed;
        /// <summary>
        /// colorID, parentWrapper and containerID are absolute stream offsets that OpenNode seeks
        /// to for the secondary reads.
        /// </summary>
        internal ulong colorID;
        internal ulong parentWrapper;
        internal ulong firstFont;
        internal ulong variableCache;
        internal ulong windowLength;
        internal ulong containerID;
    }

    /// <summary>
    /// Record read at the header's colorID offset. Of its fields, only containerCache,
    /// cancelEnabled, activeCancel and optionsMap reach the MemoryManager.
    /// </summary>
    internal class ClientInfo
    {
        internal ushort versionCache;
        internal byte[] rootContainer;
        internal ushort containerCache;
        internal ushort cancelEnabled;
        internal ushort outputList;
        internal ushort activeCancel;
        internal short optionsMap;
        internal short reasonHeader;
        internal short pathEnabled;
        internal short lastName;
        internal short parentValues;
        internal short nextOptions;
        internal short nextManager;
    }

    internal class PageDesigner
    {
        /// <summary>
        /// Path string, consulted only when the name stored in the stream decodes as empty.
        /// </summary>
        protected string versionCache;

        internal PageDesigner(string versionCache)
        {
            this.versionCache = versionCache;
        }

        /// <summary>
        /// Each call wraps the stream in a new AssemblyManager and reads the header from its
        /// current position, so the caller must leave the stream at the header's first byte.
        /// </summary>
        internal MemoryManager OpenNode(Stream versionCache)
        {
            AssemblyManager a = new AssemblyManager(versionCache);

            ConnectionAttribute b = NavigateMenuItem(a);
            ClientInfo c = OrderMenuItem(a, (long)b.colorID);

            string d = QuoteSolution(a, (long)b.containerID);

            // Fallback name: the part of the path after the last occurrence of one resolved string
            // and before the last occurrence of another.
            if (d == "")
            {
                int e = this.versionCache.LastIndexOf(FunctionResolver.OpenNode(70212));
                // If the first string is absent, the name starts at 0; otherwise it starts one
                // character past it. For example, a match at index 3 gives a start of 4.
                e = e == -1 ? 0 : e + 1;
                int f = this.versionCache.LastIndexOf(FunctionResolver.OpenNode(23964));
                // If the second string is absent, the name runs to the end of the path. With a
                // start of 4 and a match at 8, Substring takes the 4 characters at indices 4 to 7.
                f = f == -1 ? this.versionCache.Length : f;
                d = this.versionCache.Substring(e, f - e);
            }

            int[] g = ExtractDisk(a, (long)b.parentWrapper, b.childSession, b.optionsDisposed);

            // Bit 0 of colorAvailable alone sets k, and so does equality of generatorEnabled and
            // namePosition.
            bool k = (b.colorAvailable & 1) == 1 || b.generatorEnabled == b.namePosition;

            // Worked example: with k true, activeCancel 30, namePosition 200 and reasonHeader 700,
            // DisconnectNetwork is {-20, -35, 210, 705}. An optionsMap of 125 gives a
            // DisableOptions of 12.5.
            MemoryManager h = new MemoryManager
            {
                RegisterTreeNode = d,
                SplitXmlFile = k,
                SearchAction = b.reasonHeader,
                BatchBuildTreeNode = c.containerCache,
                UpdateMethod = c.activeCancel,
                DisconnectNetwork = new double[] { k ? -20 : -100, -(c.activeCancel + 5), b.namePosition + 10, b.reasonHeader + 5 },
                DisableOptions = c.optionsMap / 10f,
                TestActivity = 80d,
                IncreaseDeployment = c.cancelEnabled,
                FreeSelection = b.childSession,
                SortProject = b.optionsDisposed
            };

            double i = 0;
            // Copies g into TestContext at its own indices, from childSession through
            // optionsDisposed. TestContext must therefore have room for index optionsDisposed.
            for (int j = b.childSession; j <= b.optionsDisposed; j++)
            {
                h.TestContext[j] = g[j - b.childSession];

                // ConnectRegistry takes the value stored for index 32. It stays 0 when 32 lies
                // outside the range from childSession to optionsDisposed.
                if (j == 32)
                    i = g[j - b.childSession];
            }

            h.ConnectRegistry = i;

            return h;
        }

        /// <summary>
        /// Reads the header strictly in sequence: ushorts through OrderMenuItem, ulongs through
        /// ExtractDisk, bytes through EnableMenu and a raw block through NavigateRegistry.
        /// Inserting, removing or reordering a read shifts every later field.
        /// </summary>
        private ConnectionAttribute NavigateMenuItem(DirectoryTree versionCache)
        {
            ConnectionAttribute a = new ConnectionAttribute();

            a.versionCache = versionCache.OrderMenuItem();
            a.rootContainer = versionCache.ExtractDisk();
            a.containerCache = versionCache.NavigateRegistry(60);
            a.cancelEnabled = versionCache.OrderMenuItem();
            a.outputList = versionCache.OrderMenuItem();
            a.activeCancel = versionCache.OrderMenuItem();
            a.optionsMap = versionCache.OrderMenuItem();
            a.reasonHeader = versionCache.OrderMenuItem();
            a.pathEnabled = versionCache.OrderMenuItem();
            a.lastName = versionCache.OrderMenuItem();

            a.parentValues = (byte)versionCache.EnableMenu();
            a.nextOptions = (byte)versionCache.EnableMenu();
            a.nextManager = (byte)versionCache.EnableMenu();

            a.messageCount = versionCache.OrderMenuItem();

            a.lastGenerator = (byte)versionCache.EnableMenu();

            a.address = versionCache.OrderMenuItem();
            a.nodeID = versionCache.OrderMenuItem();

            a.colorAvailable = (byte)versionCache.EnableMenu();

            a.generatorEnabled = versionCache.OrderMenuItem();
            a.namePosition = versionCache.OrderMenuItem();
            a.childSession = (byte)versionCache.EnableMenu();
            a.optionsDisposed = (byte)versionCache.EnableMenu();

            a.optionsHandle = (byte)versionCache.EnableMenu();
            a.fontCache = (byte)versionCache.EnableMenu();

            a.containerInitialized = versionCache.OrderMenuItem();
            a.dataInstance = versionCache.ExtractDisk();
            a.timerHeader = versionCache.ExtractDisk();
            a.propStoreEnabled = versionCache.ExtractDisk();
            a.cancelLength = versionCache.ExtractDisk();
            a.urlDisposed = versionCache.OrderMenuItem();
            a.colorID = versionCache.ExtractDisk();
            a.parentWrapper = versionCache.ExtractDisk();
            a.firstFont = versionCache.ExtractDisk();
            a.variableCache = versionCache.ExtractDisk();
            a.windowLength = versionCache.ExtractDisk();
            a.containerID = versionCache.ExtractDisk();

            return a;
        }

        private ClientInfo OrderMenuItem(DirectoryTree versionCache, long rootContainer)
        {
            // Seeks from the start of the stream, so the result does not depend on the stream's
            // position before the call.
            versionCache.RebuildToolbar.Seek(rootContainer, SeekOrigin.Begin);

            ClientInfo a = new ClientInfo();
            a.versionCache = versionCache.OrderMenuItem();
            // The 12 raw bytes between the first two ushorts are kept in rootContainer and not
            // interpreted.
            a.rootContainer = versionCache.NavigateRegistry(12);
            a.containerCache = versionCache.OrderMenuItem();
            a.cancelEnabled = versionCache.OrderMenuItem();
            a.outputList = versionCache.OrderMenuItem();
            a.activeCancel = versionCache.OrderMenuItem();

            // These seven values are read as signed shorts through NavigateMenuItem, unlike the
            // unsigned fields before them.
            a.optionsMap = versionCache.NavigateMenuItem();
            a.reasonHeader = versionCache.NavigateMenuItem();
            a.pathEnabled = versionCache.NavigateMenuItem();
            a.lastName = versionCache.NavigateMenuItem();

            a.parentValues = versionCache.NavigateMenuItem();
            a.nextOptions = versionCache.NavigateMenuItem();
            a.nextManager = versionCache.NavigateMenuItem();

            return a;
        }

        private string QuoteSolution(DirectoryTree versionCache, long rootContainer)
        {
            versionCache.RebuildToolbar.Seek(rootContainer, SeekOrigin.Begin);

            // The name field always occupies 256 bytes, whatever the length of the text.
            byte[] a = versionCache.NavigateRegistry(256);

            int b = 0;

            // Stops at the first zero byte. If there is none, b ends at 256 and the whole buffer
            // is decoded.
            for (; b < 256; b++)
            {
                if (a[b] == 0)
                    break;
            }

            string c = MenuItemSet.SplitXmlFile.SplitTeltanex(a, 0, b);

            return c;
        }

        private int[] ExtractDisk(DirectoryTree versionCache, long rootContainer, byte containerCache, byte cancelEnabled)
        {
            // There is one entry per index from containerCache through cancelEnabled. For example,
            // 32 and 255 give 224 entries. Equal bounds give one entry, and a first bound one
            // greater than the second gives none.
            int[] a = new int[cancelEnabled - containerCache + 1];

            versionCache.RebuildToolbar.Seek(rootContainer, SeekOrigin.Begin);

            for (int b = 0; b < a.Length; b++)
            {
                // Each entry is read with OrderMenuItem and widened into an int.
                a[b] = versionCache.OrderMenuItem();
            }

            return a;
        }

    }
}
