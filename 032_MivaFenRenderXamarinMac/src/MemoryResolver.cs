namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Reusable linked vector list.
	/// </summary>
	internal class MemoryResolver
	{
		/// <summary>
		/// head is a dummy node with zeros; the real entries start at head.namesPosition.
		/// </summary>
		private VectorTree head;
		private VectorTree current;

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryResolver"/> class.
		/// </summary>
		internal MemoryResolver()
		{
			ChangeStub();
		}

		/// <summary>
		/// Adds the specified coordinate, reusing an existing node when possible.
		/// </summary>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		/// <param name="value">The associated value.</param>
		/// <returns>Added coordinate.</returns>
		internal VectorTree BuildPlugin(double x, double y, int value)
		{
			// Nodes that are already allocated get overwritten, so after CloseTemplate the list is
			// refilled without new allocations.
			VectorTree tree = this.current.namesPosition;

			if (tree == null)
			{
				tree = new VectorTree(x, y, value);
				this.current.namesPosition = tree;
			}
			else
			{
				tree.activeUrl = x;
				tree.variableSet = y;
				tree.propStoreList = value;
			}
			this.current = this.current.namesPosition;

			return tree;
		}

		/// <summary>
		/// Resets the position.
		/// </summary>
		internal void CloseTemplate()
		{
			// Nodes after current are kept for reuse and still hold their old values.
			current = head;
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		internal void ChangeStub()
		{
			// This drops every node, so later adds allocate again.
			head = current = new VectorTree(0.0, 0.0, 0);
		}
	}
}
