/*
 * Applies a component insertion when the current item's BuildToolbar value is found in the table's
 * SortProcess. DeployPackage 1 inserts the single BuildConfig sequence, and 2 inserts the
 * JoinDirectory entry at the found index. Each insert takes the current SortStore entry and
 * advances BatchBuildFunction. A miss or any other mode returns false.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DirectoryConverter : PartitionSite
	{
		BuilderList table;

		internal DirectoryConverter (BuilderList table)
			: base (AspectManager.CleanContext (82373))
		{
			this.table = table;
		}

		public override bool ListTreeNode (PartitionInfo context)
		{
			RegistryInvoker state = context.ShowAddin;
			int index = this.table.SortProcess.ReduceBookmark (state.BatchBuildBitmap ().BuildToolbar);

			if (index == -1) {
				return false;
			}

			if (this.table.DeployPackage == 1) {
				return ApplySingle (context);
			} else if (this.table.DeployPackage == 2) {
				return ApplyIndexed (context, index);
			}

			return false;
		}

		bool ApplySingle (PartitionInfo context)
		{
			RegistryInvoker state = context.ShowAddin;
			AddinInvoker sequence = ((ContextProvider)this.table).BuildConfig;

			DirectorySerializer.InsertComponent (context, sequence, state.SortStore [state.BatchBuildFunction]);

			// Advancing the cursor after the insert makes the next call use the following
			// SortStore entry.
			state.BatchBuildFunction++;

			return true;
		}

		bool ApplyIndexed (PartitionInfo context, int index)
		{
			RegistryInvoker state = context.ShowAddin;
			DialogLayout indexedTable = (DialogLayout)this.table;

			if (index >= indexedTable.JoinDirectory.Length) {
				return false;
			}

			AddinInvoker sequence = indexedTable.JoinDirectory [index];

			DirectorySerializer.InsertComponent (context, sequence, state.SortStore [state.BatchBuildFunction]);

			state.BatchBuildFunction++;

			return true;
		}
	}
}
