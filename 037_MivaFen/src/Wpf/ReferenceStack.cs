/*
 * A fixed stack of at most 63 pairs of ints. Pushing reuses an existing TreeNodeStack object in
 * the slot, popping only lowers the count, and entries are read by depth.
 */
namespace MivaFen.Wpf
{
	internal class ReferenceStack
	{
		private TreeNodeStack[] syncMessage;
		private int optionsHandle;
		internal ReferenceStack()
		{
			syncMessage = new TreeNodeStack[63];
			optionsHandle = 0;
		}
		internal int DeployPartition(int syncMessage, int optionsHandle)
		{
			// Returns 1 when the pair was stored and 0 when all 63 slots are full.
			if (this.optionsHandle < 63)
			{
				if (this.syncMessage[this.optionsHandle] == null)
				this.syncMessage[this.optionsHandle] = new TreeNodeStack();
				this.syncMessage[this.optionsHandle].DeployPartition = syncMessage;
				this.syncMessage[this.optionsHandle].DeleteBookmark = optionsHandle;
				this.optionsHandle        ++;
				return 1;
			}
			else
			{
				return 0;
			}
		}
		internal void DeleteBookmark(int syncMessage)
		{
			if (optionsHandle > syncMessage)
			{
				optionsHandle -= syncMessage;
			}
			else
			{
				optionsHandle = 0;
			}
		}
		internal int DeleteConnection(ref TreeNodeStack syncMessage, int optionsHandle)
		{
			// The depth counts from the count, so with three entries a depth of 1 reads index 2,
			// the last pushed.
			int index = this.optionsHandle - optionsHandle;
			if (index >= 0)
			{
				syncMessage = this.syncMessage[index];
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
