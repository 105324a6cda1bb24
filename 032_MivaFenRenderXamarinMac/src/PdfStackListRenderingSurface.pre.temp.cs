/*
 * Keeps a reusable singly linked list of RegistryInfo nodes, each holding four ints and three
 * links. StubStack holds the head and a cursor. UpdateSelection appends after the cursor, reusing
 * the node already linked there when one exists. IncreaseDevice rewinds the cursor to the head, so
 * the next pass overwrites nodes instead of allocating. CheckNode starts a fresh list with a new
 * head node of 32767, 32767, 0, 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{

    internal class StubStack
    {
        /// <summary>
        /// activeOptions is the head of the list and parentFilter the node most recently returned.
        /// </summary>
        private RegistryInfo activeOptions;
        private RegistryInfo parentFilter;

        internal StubStack()
        {
            this.CheckNode();
        }

        /// <summary>
        /// Reusing a node overwrites its four ints and clears its versionPosition and namesInstance
        /// links but keeps its pathSet link, so nodes from an earlier, longer pass stay chained
        /// behind it. After A, B, C and a rewind, the next call returns A again.
        /// </summary>
        internal RegistryInfo UpdateSelection(int activeOptions, int parentFilter, int messageCount, int cancelID)
        {
            var urlLookup = this.parentFilter.pathSet;

            if (urlLookup == null)
            {
                urlLookup = new RegistryInfo(activeOptions, parentFilter, messageCount, cancelID);
                this.parentFilter.pathSet = urlLookup;
            }
            else
            {
                urlLookup.activeOptions = activeOptions;
                urlLookup.parentFilter = parentFilter;

                urlLookup.messageCount = messageCount;
                urlLookup.cancelID = cancelID;
                urlLookup.versionPosition = null;
                urlLookup.namesInstance = null;
            }

            this.parentFilter = this.parentFilter.pathSet;

            return urlLookup;
        }

        internal void IncreaseDevice()
        {
            this.parentFilter = this.activeOptions;
        }

        /// <summary>
        /// Replaces head and cursor with one new node, so the earlier chain is no longer reachable
        /// from this stack.
        /// </summary>
        internal void CheckNode()
        {
            this.activeOptions = this.parentFilter = new RegistryInfo(32767, 32767, 0, 0);
        }
    }

    internal class RegistryInfo
    {
        internal int activeOptions;
        internal int parentFilter;

        internal int messageCount;
        internal int cancelID;

        internal RegistryInfo versionPosition;
        internal RegistryInfo pathSet;
        internal RegistryInfo namesInstance;

        /// <summary>
        /// The links start null; only the four ints are set, with messageCount from the third
        /// argument and cancelID from the fourth.
        /// </summary>
        internal RegistryInfo(int activeOptions, int parentFilter, int messageCount, int cancelID)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.cancelID = cancelID;
            this.messageCount = messageCount;
        }

        internal void CheckVector(int activeOptions, int parentFilter, int messageCount, int cancelID)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;

            this.cancelID = cancelID;
            this.messageCount = messageCount;
        }

        internal void NavigateGroup(int activeOptions, int parentFilter)
        {
            this.activeOptions = activeOptions; 
            this.parentFilter = parentFilter;
        }

        /// <summary>
        /// Sets messageCount to the first argument and cancelID to the second. RebuildSolution adds
        /// the same pair as deltas, so (2, 3) on messageCount 5 and cancelID 7 gives 7 and 10.
        /// </summary>
        internal void FindPane(int activeOptions, int parentFilter)
        {
            this.cancelID = parentFilter;
            this.messageCount = activeOptions;
        }

        internal void RebuildSolution(int activeOptions, int parentFilter)
        {
            this.cancelID += parentFilter;
            this.messageCount += activeOptions;
        }
    }
}
