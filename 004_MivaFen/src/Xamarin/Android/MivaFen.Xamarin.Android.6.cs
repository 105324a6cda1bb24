/*
 * Checks a key against a session's tables, then hands the session's arrays to inherited
 * QueueLayout matching methods, and separately keeps a sortable chain of ServerList nodes whose
 * indexes drive ConnectionToken assignment. BitmapEventArgs and PackageSet gate on JoinDisk with a
 * key taken from the input. They then wrap the session arrays in editor objects, bundle them into
 * a SymbolService and pass them to OrderContext or SearchPane. ProjectStream chains ServerList
 * nodes through ProcessToolbar and can sort them by their FreeToolbar value. It then walks them
 * and writes one of two ConnectionToken values into an AspectResolver's TextFileSettings array.
 * FormInfo and XmlFileResolver only hold a value, constants and two string tables.
 */
namespace MivaFen.Xamarin.Android
{
    internal class BitmapEventArgs: QueueLayout
    {
        ReferenceCollection session;

        internal BitmapEventArgs(ReferenceCollection tree)
        {
            session = tree;
        }

        /// <summary>
        /// The key tree.NavigateLine.DisablePage().RebuildCondition is used twice: first as a gate
        /// through JoinDisk, then through AttachIcon.EnableTemplate to pick a row of ViewSelection,
        /// whose SymbolList candidates NavigateLine tries.
        /// </summary>
        public override bool FreeToolbar(ImageFactory tree)
        {
            if (!session.JoinDisk(
tree.NavigateLine.DisablePage().RebuildCondition))
            {
                return false;
            }

            QueueLayout.PathDictionary pathDictionary = new QueueLayout.PathDictionary();

            // One PathDictionary fills all three editor slots of the SymbolService, each paired
            // with a different session table.
            SymbolService symbolService = new SymbolService(pathDictionary, session.EditDomain, pathDictionary, session.AttachIcon, pathDictionary, session.RegisterContext);

            int index = session.AttachIcon.EnableTemplate(
tree.NavigateLine.DisablePage().RebuildCondition);

            // An index equal to or past ViewSelection.Length means no row exists for the key, so
            // the call reports false before indexing.
            if (index >= session.ViewSelection.Length)
            {
                return false;
            }

            SymbolList[] symbolLists = session.ViewSelection[
index];

            return NavigateLine(symbolLists, 
tree, symbolService);
        }

        /// <summary>
        /// Tries each SymbolList in order, passing its ClearDomain, RegisterResource and
        /// JoinTemplate arrays with their lengths, a fixed 0 and its LoadDevice to OrderContext.
        /// The first success returns true and skips the rest; an empty array yields false.
        /// </summary>
        private bool NavigateLine(SymbolList[] tree, ImageFactory image, SymbolService symbolService)
        {
            for (int i = 0; i < tree.Length; 
i++)
            {
                if (OrderContext(image, 
tree[i].ClearDomain.Length, 
tree[i].ClearDomain, 
 0, tree[i].RegisterResource, 
tree[i].RegisterResource.Length, 
tree[i].JoinTemplate, 
tree[i].JoinTemplate.Length, 
tree[i].LoadDevice, 
symbolService))
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal class PackageSet: QueueLayout
    {
        StreamQueue session;

        internal PackageSet(StreamQueue tree)
        {
            session = tree;
        }

        /// <summary>
        /// Builds fresh editors over TestFile, ListEmulator and HidePage, with null in the other
        /// three SymbolService slots, then calls SearchPane with TestFile.Length - 1 (4 for five
        /// entries, -1 for none), the TestFile editor's ProcessToolbar, a fixed 1 and the lengths
        /// of the other two arrays.
        /// </summary>
        public override bool SelectDevice(DockingPaneQueue tree)
        {
            var testFileEditor = new 
QueueLayout.PaneEditor(session.TestFile);
            var listEmulatorEditor = new 
QueueLayout.PaneEditor(session.ListEmulator);
            var hidePageEditor = new 
QueueLayout.PaneEditor(session.HidePage);

            var symbolService = new SymbolService(listEmulatorEditor, null, testFileEditor, null, hidePageEditor, null);

            return SearchPane(tree, session.TestFile.Length - 
1, testFileEditor.ProcessToolbar, 1, session.ListEmulator.Length, 
session.HidePage.Length, session.LoadDevice, symbolService);
        }

        /// <summary>
        /// Unlike SelectDevice, this first gates on JoinDisk with the input's key, and gives
        /// OrderContext the ProcessToolbar of all three editors rather than only TestFile's.
        /// </summary>
        public override bool FreeToolbar(ImageFactory tree)
        {
            if (!session.JoinDisk(
tree.NavigateLine.DisablePage().RebuildCondition))
            {
                return false;
            }

            var testFileEditor = new 
QueueLayout.PaneEditor(session.TestFile);
            var listEmulatorEditor = new 
QueueLayout.PaneEditor(session.ListEmulator);
            var hidePageEditor = new 
QueueLayout.PaneEditor(session.HidePage);

            var symbolService = new SymbolService(listEmulatorEditor, null, testFileEditor, null, hidePageEditor, null);

            return OrderContext(tree, session.TestFile.Length - 
1, testFileEditor.ProcessToolbar, 1, listEmulatorEditor.ProcessToolbar, session.ListEmulator.Length,
 hidePageEditor.ProcessToolbar, session.HidePage.Length, session.LoadDevice, 
symbolService);
        }

        /// <summary>
        /// Each of these three overrides returns a new PaneEditor over one session array per call,
        /// so no editor instance is shared with SelectDevice or FreeToolbar.
        /// </summary>
        protected override Network.NodeLayout DisconnectBookmark()
        {
            return new 
QueueLayout.PaneEditor(session.TestFile);
        }

        protected override Network.NodeLayout AddConfig()
        {
            return new 
QueueLayout.PaneEditor(session.HidePage);
        }

        protected override Network.NodeLayout CleanDatabase()
        {
            return new 
QueueLayout.PaneEditor(session.ListEmulator);
        }
    }

    /// <summary>
    /// Exposes lastVariable read-only through SelectDevice; this class never assigns it, so it
    /// stays null unless a derived class sets it.
    /// </summary>
    internal class FormInfo
    {
        protected ComponentDictionary lastVariable;

        public FormInfo() {}

        internal ComponentDictionary SelectDevice
        {
            get
            {
                return lastVariable;
            }
        }
    }

    /// <summary>
    /// Holds constants and two 25-entry string tables, filled once when the type is initialized,
    /// each entry produced by ViewQueue.UnregisterIcon.
    /// </summary>
    internal class XmlFileResolver
    {
        internal const int lockHeader = -1;
        internal const int lastVariable = 63;
        internal const int activeSession = -1;
        internal const int session = 61;
        internal const int containerDisposed = 125;
        internal const int nodeDisposed = 8205;
        internal const int activeReason = 8204;

        internal static string[] wrapperCount =   {
            ViewQueue.UnregisterIcon(82101), 
ViewQueue.UnregisterIcon(82110), 
ViewQueue.UnregisterIcon(82119), ViewQueue.UnregisterIcon(82128),
 ViewQueue.UnregisterIcon(82137), 
ViewQueue.UnregisterIcon(82146), 
ViewQueue.UnregisterIcon(82155), 
ViewQueue.UnregisterIcon(82164), ViewQueue.UnregisterIcon(82173), 
ViewQueue.UnregisterIcon(82182), 
ViewQueue.UnregisterIcon(82191), 
ViewQueue.UnregisterIcon(82200), 
ViewQueue.UnregisterIcon(82209), 
ViewQueue.UnregisterIcon(82218), 
ViewQueue.UnregisterIcon(82227), 
ViewQueue.UnregisterIcon(82236), 
ViewQueue.UnregisterIcon(82245), ViewQueue.UnregisterIcon(82254), 
 ViewQueue.UnregisterIcon(82263), 
ViewQueue.UnregisterIcon(82272), 
ViewQueue.UnregisterIcon(82281), 
ViewQueue.UnregisterIcon(82290), 
ViewQueue.UnregisterIcon(82299), 
ViewQueue.UnregisterIcon(82308), 
ViewQueue.UnregisterIcon(82317)};

        /// <summary>
        /// Starts with the same two calls as wrapperCount and then diverges.
        /// </summary>
        internal static string[] valuesMap =   {
            ViewQueue.UnregisterIcon(82101), 
ViewQueue.UnregisterIcon(82110), 
ViewQueue.UnregisterIcon(33525), ViewQueue.UnregisterIcon(82326),
 ViewQueue.UnregisterIcon(82331), ViewQueue.UnregisterIcon(82334), 
ViewQueue.UnregisterIcon(82339), ViewQueue.UnregisterIcon(82344), 
ViewQueue.UnregisterIcon(82349), ViewQueue.UnregisterIcon(82354), 
ViewQueue.UnregisterIcon(12252), ViewQueue.UnregisterIcon(82359), 
ViewQueue.UnregisterIcon(82362), ViewQueue.UnregisterIcon(82367), 
ViewQueue.UnregisterIcon(82372), ViewQueue.UnregisterIcon(82379), 
ViewQueue.UnregisterIcon(82384), ViewQueue.UnregisterIcon(82391), 
ViewQueue.UnregisterIcon(82398), ViewQueue.UnregisterIcon(82405), 
ViewQueue.UnregisterIcon(82412), ViewQueue.UnregisterIcon(82419), 
ViewQueue.UnregisterIcon(82426), ViewQueue.UnregisterIcon(82433), 
ViewQueue.UnregisterIcon(82440)};
    }

    /// <summary>
    /// Singly linked list of ServerList nodes reached from head and chained through ProcessToolbar;
    /// a null head means empty.
    /// </summary>
    internal class ProjectStream
    {
        ServerList head;

        internal ProjectStream()
        {}

        /// <summary>
        /// Appends at the tail by walking the whole chain, so each append costs time proportional
        /// to the list length; scroll's own link is kept, so nodes already after it come along.
        /// </summary>
        internal void 
UnregisterIcon(ServerList scroll)
        {
            if (this.head == 
null)
            {
                this.head = scroll;
            }
            else
            {
                ServerList currentScroll = this.head;
                for (; currentScroll.ProcessToolbar != null; currentScroll
 = currentScroll.ProcessToolbar)
                {
                }
                currentScroll.ProcessToolbar = scroll;
            }
        }

        /// <summary>
        /// Clears only head; the nodes keep their links to each other.
        /// </summary>
        internal void 
ReduceTeltanex()
        {
            head = null;
        }

        /// <summary>
        /// True when the list holds no nodes.
        /// </summary>
        internal 
bool ProcessToolbar
        {
            get
            {
                return head == 
null;
            }
        }

        /// <summary>
        /// Insertion sort into a new chain by ascending FreeToolbar value; nextScroll is saved
        /// first because DisconnectBookmark rewrites scroll's link.
        /// </summary>
        internal void 
FreeToolbar()
        {
            ServerList sorted = null;
            ServerList scroll = head;
            ServerList nextScroll;
            int count = 0;
            while (scroll != null)
            {
                // At most 64 entries are sorted; past that the remaining entries are appended in
                // their original order after the sorted chain, so every node stays reachable.
                if (count > 63)
                {
                    head = sorted;
                    UnregisterIcon(scroll);
                    return;
                }
                count++;
                nextScroll = scroll.ProcessToolbar;
                sorted = DisconnectBookmark(sorted, scroll);
                scroll = nextScroll;
            }
            head = sorted;
        }

        /// <summary>
        /// Visits nodes in current chain order, so calling FreeToolbar first processes them by
        /// ascending FreeToolbar; each node supplies FreeToolbar as start and SelectDevice as the
        /// end index into tree's tags.
        /// </summary>
        internal void 
SelectDevice(AspectResolver tree)
        {
            {
                var scroll = 
head;
                while (scroll != null)
                {
                    AddConfig(tree, scroll.FreeToolbar, 
scroll.SelectDevice);
                    scroll = scroll.ProcessToolbar;
                }
            }
        }

        /// <summary>
        /// Inserts current into the sorted chain at head and returns the new head. Strict
        /// comparisons put a node after existing nodes with an equal key, keeping arrival order.
        /// Example: into 2→5, inserting 5 passes both and is appended; inserting 3 goes between 2
        /// and 5.
        /// </summary>
        private ServerList DisconnectBookmark(ServerList head, ServerList current)
        {
            if (head == null)
            {
                current.ProcessToolbar = null;
                return current;
            }
            ServerList prev = head
;
            // A key smaller than the head's makes current the new head.
            if (current.FreeToolbar < prev.FreeToolbar)
            {
                current.ProcessToolbar
 = prev;
                return current;
            }
            while (prev != null)
            {
                ServerList next = prev.ProcessToolbar;
                if (next == null)
                {
                    current.ProcessToolbar = null;
                    prev.ProcessToolbar = current;
                    return head;
                }
                else if (current.FreeToolbar < next
.FreeToolbar)
                {
                    prev.ProcessToolbar = current;
                    current.ProcessToolbar = next;
                    return head;
                }
                prev = next;
            }
            return head;
        }

        /// <summary>
        /// Chooses mode from the parity of collection.AddConfig (3 is odd and gives
        /// containerDisposed, 4 gives activeSession) and then decides which token to write over the
        /// span from start to session, with end as the last index CleanDatabase may extend to.
        /// </summary>
        private void AddConfig(AspectResolver collection, int 
start, int session)
        {
            int end = collection.DisconnectBookmark - 1;
            TextFileSettings[] tags = collection.SelectDevice;
            ConnectionToken mode = collection.AddConfig % 2 == 1
                ? ConnectionToken.containerDisposed
                : ConnectionToken.activeSession;
            ConnectionToken oppositeMode = mode == ConnectionToken.activeSession
                ? ConnectionToken.containerDisposed
                : ConnectionToken.activeSession;
            bool foundOppositeNeighbor = false;
            if (start < session - 1)
            {
                // Scans entries strictly between start and session; a set RebuildCondition counts
                // as containerDisposed whatever its CopyConnection. The first entry matching mode
                // decides at once, even if an opposite entry came earlier.
                for (int existing = start + 1; existing <= session - 1; existing++)
                {
                    ConnectionToken otherMode =
                        (tags[existing].CopyConnection == ConnectionToken.containerDisposed || tags[existing].RebuildCondition)
                        ? ConnectionToken.containerDisposed
                        : tags[existing].CopyConnection == ConnectionToken.activeSession
                            ? ConnectionToken.activeSession
                            : default(ConnectionToken);
                    if (otherMode == mode)
                    {
                        CleanDatabase(tags, start, session, end, mode);
                        return;
                    }
                    else if (otherMode == oppositeMode)
                    {
                        foundOppositeNeighbor = true;
                    }
                }
            }
            // Reached only when no entry matched mode. If an opposite entry was seen, the
            // ActivitySite check over tags from 0 to start decides whether to follow that opposite
            // value or keep mode; otherwise, including when start >= session - 1 skips the scan,
            // nothing is written.
            if 
(foundOppositeNeighbor)
            {
                if (oppositeMode == ConnectionToken.activeSession && ActivitySite.ExtractTeltanex(tags, 0, start, collection.CleanDatabase)
                    || oppositeMode == ConnectionToken.containerDisposed && ActivitySite.ResolvePane(tags, 0, start, collection.CleanDatabase))
                {
                    CleanDatabase(tags, start, session, end, oppositeMode);
                    return;
                }
                CleanDatabase(tags, start, session, end, mode);
            }
        }

        /// <summary>
        /// Writes mode at both ends, then spreads it to lockDisposed entries inside the pair and
        /// after last up to limit. Each walk stops at the first other entry whose JoinConfig is not
        /// -1, while entries with JoinConfig -1 are passed over unchanged. Example: first 2, last
        /// 6, entry 3 lockDisposed and entry 4 with JoinConfig 0 gives 3 the mode and stops at 4,
        /// leaving 5 as is.
        /// </summary>
        private void CleanDatabase(TextFileSettings[] tags, int first, int last, int limit, ConnectionToken mode)
        {
            tags[first].CopyConnection = mode;
            tags[last].CopyConnection = mode;
            for (int i = first + 1; i <= last - 1; 
i++)
            {
                if (tags[i].OrderComponent == ConnectionToken.lockDisposed)
                {
                    tags[i].CopyConnection = mode;
                }
                else if (tags[i].JoinConfig != -1)
                {
                    break;
                }
            }
            for (int j = last + 1; 
j <= limit; 
j++)
            {
                if (tags[j].OrderComponent == ConnectionToken.lockDisposed)
                {
                    tags[j].CopyConnection = mode;
                }
                else if (tags[j].JoinConfig != -1)
                {
                    break;
                }
            }
        }
    }
}
