/*
 * Collection of DiskCollection items that keeps a parallel SolutionList of each item's SaveLine
 * entry, updated by each Collection<T> hook; PluginToken.EditBuilder publishes that list.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	public class WindowEditor : global::System.Collections.ObjectModel.Collection<DiskCollection>
	{
		private SolutionList lineAvailable;

		public WindowEditor()
		{
			lineAvailable = new SolutionList();
		}

		internal SolutionList NavigateXmlFile
		{
			get
			{
				return lineAvailable;
			}
		}

		protected override void InsertItem(int index, DiskCollection alternateImage)
		{
			// Inserts only when AttachBitmap on the entry equals a fixed value; otherwise the call
			// does nothing and both lists stay unchanged.
			if (lineAvailable.AttachBitmap(alternateImage.SaveLine) == PaneManagerContextEditor.SaveLine(1391642))
			{
				base.InsertItem(index, alternateImage);
				lineAvailable.AddAspect(index, alternateImage.SaveLine);
			}
		}

		protected override void SetItem(int index, DiskCollection alternateImage)
		{
			base.SetItem(index, alternateImage);
			lineAvailable[index] = alternateImage.SaveLine;
		}

		protected override void RemoveItem(int index)
		{
			// Read before removal, so the item's entry can still be found and dropped from the
			// list.
			DiskCollection alternateImage = base[index];
			base.RemoveItem(index);
			lineAvailable.QuoteWindow(alternateImage.SaveLine);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			lineAvailable.DeployNode();
		}
	}
}
