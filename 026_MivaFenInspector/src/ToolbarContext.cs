/*
 * A collection of NodeProvider items that mirrors each item's DetachVector into a SolutionList
 * stored under the manager key of the wrapped attribute's ExitAssistant dictionary. Insert, set
 * and remove act on the collection and the list at the same index, keeping them aligned. The list
 * is created on demand when construction, insertion or replacement finds it missing. Clearing
 * removes the entry entirely.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	public class ToolbarContext : Collection<NodeProvider>
	{
		private DatabaseAttribute lineAvailable;
		
		/// <summary>
		/// The list is created up front only when an attribute is supplied.
		/// </summary>
		internal ToolbarContext(DatabaseAttribute lineAvailable)
		{
			this.lineAvailable = lineAvailable;
			if (lineAvailable != null)
			{
				Object entry = lineAvailable.ExitAssistant[SelectionLoader.manager];
				SolutionList list = entry as SolutionList;
				if (list == null)
				{
					list = new SolutionList();
					lineAvailable.ExitAssistant[SelectionLoader.manager] = list;
				}
			}
		}

		protected override void InsertItem(int index, NodeProvider newItem)
		{
			int existingIndex = IndexOf(newItem);
			// The IndexOf result gates the insert; when the gate fails, neither the collection nor
			// the list changes.
			if (existingIndex == PaneManagerContextEditor.SaveLine(1633916))
			{
				Object entry = lineAvailable.ExitAssistant[SelectionLoader.manager];
				SolutionList list = entry as SolutionList;
				if (list == null)
				{
					list = new SolutionList();
					lineAvailable.ExitAssistant[SelectionLoader.manager] = list;
				}

				// The list insert uses the same index as the base insert, so list positions match
				// collection positions.
				base.InsertItem(index, newItem);
				list.AddAspect(index, newItem.DetachVector);
			}
		}

		protected override void SetItem(int index, NodeProvider newItem)
		{
			base.SetItem(index, newItem);
			Object entry = lineAvailable.ExitAssistant[SelectionLoader.manager];
			SolutionList list = entry as SolutionList;
			if (list == null)
			{
				list = new SolutionList();
				lineAvailable.ExitAssistant[SelectionLoader.manager] = list;
			}
			list[index] = newItem.DetachVector;
		}

		protected override void RemoveItem(int index)
		{
			// The list is expected to exist here, and the item at the same index is removed from
			// it.
			base.RemoveItem(index);
			SolutionList list = this.lineAvailable.ExitAssistant[SelectionLoader.manager] as SolutionList;
			list.TestSelection(index);
		}

		protected override void ClearItems()
		{
			// Setting the entry to null drops the mirrored list, and the next insert or set
			// creates a new one.
			lineAvailable.ExitAssistant[SelectionLoader.manager] = null;
			base.ClearItems();
		}
	}
}
