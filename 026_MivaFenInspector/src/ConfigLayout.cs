/*
 * Keeps a list of PaneConverter items tied to one NodeProvider owner. It overrides the
 * Collection<T> hooks so that Add, Insert, indexer assignment, Remove and Clear also keep each
 * item's owner link and its registration with the SolutionList held in the owner's DetachVector.
 * Insertion screens the item first and may throw. Replacement and removal undo the outgoing item's
 * registration. Clearing reuses the removal path.
 */
using System;
using System.Collections.ObjectModel;


namespace MivaFen.Inspector
{
	public class ConfigLayout : Collection<PaneConverter>
	{
		/// <summary>
		/// The owner is set once at construction. It is written into each accepted item's
		/// RegisterMenuItem and used to locate the SolutionList.
		/// </summary>
		private NodeProvider lineAvailable;

		internal ConfigLayout(NodeProvider lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		#region Collection<T> Methods

		protected override void InsertItem(int index, PaneConverter newItem)
		{

			// An item that already has an owner is rejected. The message depends on whether that
			// owner is this collection's own.
			if (newItem.RegisterMenuItem != null)
			{
				if (newItem.RegisterMenuItem == lineAvailable)
				{
					throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(184915));
				}
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185028));
			}

			// Each of these checks has the same shape. When the owner's ChangeDomain equals the
			// given value, a lookup result decides. Otherwise the item is rejected if it is of the
			// named type.
			if ((int)lineAvailable.ChangeDomain == PaneManagerContextEditor.SaveLine(1636968) ? PaneManagerContextEditor.SaveLine(1636972) != 0 : newItem is TemplateSet)
			{
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185282));
			}

			if ((int)lineAvailable.ChangeDomain == 0 ? PaneManagerContextEditor.SaveLine(1636976) != 0 : newItem is StubStack)
			{
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185407));
			}

			if ((int)lineAvailable.ChangeDomain == PaneManagerContextEditor.SaveLine(1636980) ? PaneManagerContextEditor.SaveLine(1636984) != 0 : newItem is CommandOptions)
			{
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185524));
			}

			if ((int)lineAvailable.ChangeDomain == PaneManagerContextEditor.SaveLine(1636988) ? PaneManagerContextEditor.SaveLine(1636992) != 0 : newItem is NodeLoader)
			{
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185654));
			}

			if ((int)lineAvailable.ChangeDomain == PaneManagerContextEditor.SaveLine(1636996) ? PaneManagerContextEditor.SaveLine(1637000) != 0 : newItem is DeploymentContext)
			{
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185792));
			}

			// MemoryTable items face one more domain test and are registered with the owner's
			// SolutionList before the general insertion path.
			if (newItem is MemoryTable)
			{
				if (((int)lineAvailable.ChangeDomain == PaneManagerContextEditor.SaveLine(1637004) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1637008))
				{
					throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(185913));
				}

				SolutionList buffer = lineAvailable.DetachVector[SelectionLoader.currentGenerator] as SolutionList;
				if (buffer == null ? PaneManagerContextEditor.SaveLine(1637016) != 0 : buffer.AttachBitmap(newItem.BatchBuildQueue) == PaneManagerContextEditor.SaveLine(1637012))
				{
					buffer.ExtractOutline(newItem.BatchBuildQueue);
					newItem.BatchBuildQueue[SelectionLoader.urlSet] = (OptionsConverter)lineAvailable.DetachVector;
				}
			}

			if (IndexOf(newItem) == PaneManagerContextEditor.SaveLine(1637020))
			{
				if ((newItem.BatchBuildQueue == lineAvailable.DetachVector ? 1 : 0) == PaneManagerContextEditor.SaveLine(1637024))
				{
					lineAvailable.FreeActivator();

					SolutionList buffer = lineAvailable.DetachVector[SelectionLoader.currentGenerator] as SolutionList;
					if (buffer.AttachBitmap(newItem.BatchBuildQueue) == PaneManagerContextEditor.SaveLine(1637028))
					{
						buffer.ExtractOutline(newItem.BatchBuildQueue);
						newItem.BatchBuildQueue[SelectionLoader.urlSet] = (OptionsConverter)lineAvailable.DetachVector;
					}
				}

				// The base insert runs before the owner link is set, so the item gets its owner
				// only once it is in the list.
				base.InsertItem(index, newItem);

				newItem.RegisterMenuItem = lineAvailable;
			}
		}

		protected override void SetItem(int index, PaneConverter newItem)
		{
			// The outgoing item loses its SolutionList registration and its owner before the base
			// replacement. Only then is the new item registered and linked.
			PaneConverter item = Items[index];

			SolutionList buffer = lineAvailable.DetachVector[SelectionLoader.currentGenerator] as SolutionList;
			buffer.QuoteWindow(item.BatchBuildQueue);
			item.BatchBuildQueue[SelectionLoader.urlSet] = null;
			item.RegisterMenuItem = null;
			base.SetItem(index, newItem);
			if (buffer.AttachBitmap(newItem.BatchBuildQueue) == PaneManagerContextEditor.SaveLine(1637028))
			{
				buffer.ExtractOutline(newItem.BatchBuildQueue);
				newItem.BatchBuildQueue[SelectionLoader.urlSet] = (OptionsConverter)lineAvailable.DetachVector;
			}
			newItem.RegisterMenuItem = lineAvailable;
		}

		protected override void RemoveItem(int index)
		{
			PaneConverter item = Items[index];

			// Removal undoes insertion. The owner is notified through FreeActivator, the owner
			// link is cleared, and the SolutionList registration is dropped. The item then leaves
			// its FormatPartition's CloseSolution list, all before the base removal.
			item.RegisterMenuItem.FreeActivator();
			item.RegisterMenuItem = null;

			SolutionList buffer = lineAvailable.DetachVector[SelectionLoader.currentGenerator] as SolutionList;
			buffer.QuoteWindow(item.BatchBuildQueue);
			item.BatchBuildQueue[SelectionLoader.urlSet] = null;

			if (item.FormatPartition != null)
			{
				bool result = item.FormatPartition.CloseSolution.Remove((SymbolStack)item);
			}

			// Remove the item.
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// Removing from the end, one index at a time, sends every item through RemoveItem's
			// teardown. With three items, indices 2, 1 and 0 are removed in turn.
			while (Count > 0)
			{
				RemoveItem(Count - 1);
			}
			base.ClearItems();

		}

		#endregion

	}
}
