namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Chain of reusable nodes.
	/// </summary>
    internal class VectorEventArgs
    {
		/// <summary>
		/// Root node.
		/// </summary>
        private ToolboxTree fontHeader;
		/// <summary>
		/// Last created node.
		/// </summary>
        private ToolboxTree reasonPosition;

		/// <summary>
		/// Initializes a new instance of the <see cref="VectorEventArgs"/> class with empty node.
		/// </summary>
        internal VectorEventArgs()
        {
            ToggleServer();
        }

		/// <summary>
		/// Adds node in the chain.
		/// </summary>
        internal ToolboxTree SplitAddin(int fontHeader, int reasonPosition, int messageToken, int outputHeader)
        {
            // The node after the current last one is reused if an earlier pass left one there;
            // otherwise a new one is allocated and linked.
            ToolboxTree nextNode = this.reasonPosition.nodeCollection;

            if (nextNode == null)
            {
                nextNode = new ToolboxTree(fontHeader, reasonPosition, messageToken, outputHeader);
                this.reasonPosition.nodeCollection = nextNode;
            }
            else
            {
                nextNode.fontHeader = fontHeader;
                nextNode.reasonPosition = reasonPosition;
                nextNode.messageToken = messageToken;
                nextNode.outputHeader = outputHeader;

                // Reused nodes drop their row and edge links so links from an earlier contour
                // cannot leak into the new one.
                nextNode.dataList = null;
                nextNode.variableList = null;
            }

            this.reasonPosition = this.reasonPosition.nodeCollection;

            return nextNode;
        }

		/// <summary>
		/// Clears the chain, keeping the allocated nodes for reuse.
		/// </summary>
        internal void DisposeAssistant()
        {
            // Rewinds to the root; later SplitAddin calls overwrite the kept nodes in order
            // instead of allocating.
            this.reasonPosition = fontHeader;
        }

		/// <summary>
		/// Clears the chain and eliminate all nodes.
		/// </summary>
        internal void ToggleServer()
        {
            // A fresh root at (short.MaxValue, short.MaxValue) drops the whole old chain; the root
            // itself is never returned by SplitAddin.
            fontHeader = reasonPosition = new ToolboxTree(short.MaxValue, short.MaxValue, 0, 0);
        }
    }
}
