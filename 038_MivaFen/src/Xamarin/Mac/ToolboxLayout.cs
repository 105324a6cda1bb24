/*
 * Rewrites the current item's BuildToolbar value through EditNetwork when the table's SortProcess
 * finds it. Mode 1 adds ExitTreeNode and wraps the result to 16 bits, and mode 2 maps the found
 * index through EditPlugin.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class ToolboxLayout : DomainSite
	{
		BitmapScope table;

		internal ToolboxLayout (BitmapScope table)
		{
			this.table = table;
		}

		int GetMask ()
		{
			return UInt16.MaxValue;
		}

		public override bool ListTreeNode (PartitionInfo context)
		{
			bool applied = false;

			EmulatorType current = context.ShowAddin.BatchBuildBitmap ();
			int value = current.BuildToolbar;
			int index = table.SortProcess.ReduceBookmark (current.BuildToolbar);
			if (index != -1) {
				int result = -1;

				if (this.table.DeployPackage == 1) {
					int delta = this.table.ExitTreeNode;
					int mask = this.GetMask ();

					// Addition binds tighter than &, so the sum is masked: a value of 65535 plus a
					// delta of 3 gives 2.
					result = value + delta & mask;
				} else if (this.table.DeployPackage == 2) {
					if ((index >= 0) && (index < this.table.EditPlugin.Length)) {
						result = this.table.EditPlugin [index];
					}
				}

				if (result != -1) {
					context.EditNetwork (result);
					applied = true;
				}
			}

			return applied;
		}
	}
}
