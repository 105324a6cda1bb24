namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents a reusable linked list of nodes.
    /// </summary>
    internal class BuilderCollection
    {
        /// <summary>
        /// The first node of the list.
        /// </summary>
        private PackageStack first;

        /// <summary>
        /// The current node of the list.
        /// </summary>
        private PackageStack current;

        /// <summary>
        /// Creates new instance of the list.
        /// </summary>
        internal BuilderCollection()
        {
            // The list always begins with a sentinel node, so current is never null.
            JoinImage();
        }

        /// <summary>
        /// Appends a node after the current one, reusing an existing node when possible.
        /// </summary>
        internal PackageStack JoinToolbox(int value1, int value2, int value3, int value4)
        {
            // Nodes after current are kept from earlier passes and overwritten in place, so
            // filling a list again does not allocate.
            PackageStack functionNode = current.generatorToken;

            if (functionNode == null)
            {
                functionNode = new PackageStack(value1, value2, value3, value4);

                current.generatorToken = functionNode;
            }
            else
            {
                functionNode.queryEnabled = value1;
                functionNode.optionsInitialized = value2;
                functionNode.windowHandle = value3;
                functionNode.lockLength = value4;

                // Reused nodes must clear the links left over from their last use.
                functionNode.filterAvailable = null;
                functionNode.nodePosition = null;
            }

            current = current.generatorToken;

            return functionNode;
        }

        /// <summary>
        /// Moves back to the first node.
        /// </summary>
        internal void NavigateView()
        {
            // Only moves the cursor. Nodes stay attached for reuse, and the next JoinToolbox
            // overwrites the one after the first.
            current = first;
        }

        /// <summary>
        /// Inits the queue.
        /// </summary>
        internal void JoinImage()
        {
            // The sentinel uses 0x7FFF for both of its first values, likely to sort it past any
            // real entry.
            first = current = new PackageStack(0x7FFF, 0x7FFF, 0, 0);

        }
    }
}
