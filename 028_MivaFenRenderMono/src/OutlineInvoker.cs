/*
 * Keeps a reusable chain of GroupList rectangles so repeated rounds can hand out rectangles
 * without new allocations. FormatActivity creates a starting node at (32767, 32767) with zero size
 * and points both tail and head at it. ClearPlugin then moves head one node along rootVersion per
 * call, reusing an existing node or appending a new one, and OpenPackage sets head back to tail so
 * the next round reuses the same nodes in order.
 */
namespace MivaFen.Render.Mono
{
    internal class OutlineInvoker 
    {
        private GroupList tail;
        
        private GroupList head;

        internal OutlineInvoker() 
        {
            this.FormatActivity();
        }

        /// <summary>
        /// Returns the node after head, filled with the given rectangle; a reused node keeps its
        /// rootVersion link so later nodes stay in the chain. Example: three calls build
        /// start→A→B→C, and after OpenPackage the next call returns A again.
        /// </summary>
        internal GroupList ClearPlugin(int x, int y, int width, int height)
        {
            GroupList preallocatedClipList = this.head.rootVersion;

            if (preallocatedClipList == null)
            {
                preallocatedClipList = new GroupList(x, y, width, height);

                this.head.rootVersion = preallocatedClipList;
            }
            else 
            {
                preallocatedClipList.activeUserData = x;

                preallocatedClipList.generatorHandle = y;
                
                preallocatedClipList.filterList = width;

                preallocatedClipList.optionsToken = height;

                // Reused nodes have both other links cleared, matching a newly created node where
                // they start as null.
                preallocatedClipList.uriMap = null;

                preallocatedClipList.syncObjectCount = null;
            }

            // Advancing head makes consecutive calls return distinct nodes.
            this.head = this.head.rootVersion;

            return preallocatedClipList;
        }

        internal void OpenPackage()
        {
            this.head = this.tail;
        }

        /// <summary>
        /// Replaces both ends with a new node, so any earlier chain is no longer reachable through
        /// this object.
        /// </summary>
        internal void FormatActivity()
        {
            this.tail = this.head = new GroupList(32767, 32767, 0, 0);
        }
    }

    /// <summary>
    /// Rectangle node: activeUserData and generatorHandle hold x and y, filterList the width and
    /// optionsToken the height, plus three links to other nodes.
    /// </summary>
    internal class GroupList 
    {
        internal int activeUserData;
        internal int generatorHandle;
        internal int filterList;
        internal int optionsToken;
        
        internal GroupList uriMap;
        internal GroupList rootVersion; //next in list
        internal GroupList syncObjectCount;

        internal GroupList(int x, int y, int width, int height)
        {
            this.activeUserData = x;

            this.generatorHandle = y;

            this.optionsToken = height;

            this.filterList = width;
        }

        internal void FindContext(int x, int y, int width, int height)
        {
            this.activeUserData = x;

            this.generatorHandle = y;

            this.optionsToken = height;

            this.filterList = width;
        }
     
        internal void EnablePath(int x, int y)
        {
            this.activeUserData = x;

            this.generatorHandle = y;
        }

        internal void UpdateTreeNode(int width, int height)
        {
            this.optionsToken = height;

            this.filterList = width;
        }

        /// <summary>
        /// Adds to the current size instead of replacing it, so negative arguments shrink it.
        /// </summary>
        internal void LoadPath(int width, int height)
        {
            this.optionsToken += height;

            this.filterList += width;
        }
    };
}
