/*
 * Holds the node for one cell: its x and y, two accumulated values, and three links used by the
 * chain, the edge list and the per-row lists of DockingPaneDictionary.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Vector2 like node.
	/// </summary>
    internal class ToolboxTree
    {
		/// <summary>
		/// Node x coord.
		/// </summary>
		internal int fontHeader;
		/// <summary>
		/// Node y coord.
		/// </summary>
		internal int reasonPosition;
        /// <summary>
        /// Sum of the first argument to ConnectRegistry; OpenDisk links the node only if this value
        /// or outputHeader is nonzero.
        /// </summary>
        internal int messageToken;
        internal int outputHeader;

        /// <summary>
        /// Next node in its row list, which EditStub keeps sorted by x.
        /// </summary>
        internal ToolboxTree dataList;
		/// <summary>
		/// Next node.
		/// </summary>
		internal ToolboxTree nodeCollection;
        /// <summary>
        /// Next node in the edge list built by OpenDisk.
        /// </summary>
        internal ToolboxTree variableList;


        internal ToolboxTree(int fontHeader, int reasonPosition, int messageToken, int outputHeader)
        {
            this.fontHeader = fontHeader;
            this.reasonPosition = reasonPosition;
            this.outputHeader = outputHeader;
            this.messageToken = messageToken;
        }

        internal void DeleteView(int fontHeader, int reasonPosition, int messageToken, int outputHeader)
        {
            this.fontHeader = fontHeader;
            this.reasonPosition = reasonPosition;
            this.outputHeader = outputHeader;
            this.messageToken = messageToken;
        }

        internal void UncheckPartition(int fontHeader, int reasonPosition)
        {
            this.fontHeader = fontHeader;
            this.reasonPosition = reasonPosition;
        }

        /// <summary>
        /// Replaces both sums, whereas ConnectRegistry adds to them.
        /// </summary>
        internal void UnregisterView(int fontHeader, int reasonPosition)
        {
            outputHeader = reasonPosition;
            messageToken = fontHeader;
        }

        internal void ConnectRegistry(int fontHeader, int reasonPosition)
        {
            outputHeader += reasonPosition;
            messageToken += fontHeader;
        }
    }
}
