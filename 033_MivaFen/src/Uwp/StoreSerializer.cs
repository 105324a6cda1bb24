/*
 * Chains pairs through each TreeNodeConverter's SearchRegistry. SaveIcon orders them by their
 * SaveIcon index. EditClient then walks them against a DiskConverter run, choosing a direction per
 * pair and writing it into the run's items. Sorting first means earlier pairs' choices are visible
 * when later pairs are checked.
 */
namespace MivaFen.Uwp
{
	/// <summary>
	/// Keeps a linked list of bracket pairs and resolves their direction.
	/// </summary>
	internal class StoreSerializer
	{
		private TreeNodeConverter first;

		internal StoreSerializer()
		{
		}

		/// <summary>
		/// Appends by walking from first, so each call costs the list length. Any chain already
		/// hanging off item comes along with it.
		/// </summary>
		internal void RegisterToolbox(TreeNodeConverter item)
		{
			if (first == null)
			{
				first = item;
				return;
			}

			TreeNodeConverter last = first;
			while (last.SearchRegistry != null)
			{
				last = last.SearchRegistry;
			}
			last.SearchRegistry = item;
		}

		internal void ViewResource()
		{
			first = null;
		}

		internal bool SearchRegistry
		{
			get { return first == null; }
		}

		/// <summary>
		/// Stable insertion sort on SaveIcon, since equal keys go after existing ones. Only the
		/// first 64 items are sorted; from the 65th on, the rest of the original chain is appended
		/// unchanged after the sorted part.
		/// </summary>
		internal void SaveIcon()
		{
			TreeNodeConverter sorted = null;
			TreeNodeConverter item = first;
			int count = 0;
			while (item != null)
			{
				if (count > 63)
				{
					first = sorted;
					RegisterToolbox(item);
					return;
				}
				count++;
				TreeNodeConverter next = item.SearchRegistry;
				sorted = InsertSorted(sorted, item);
				item = next;
			}
			first = sorted;
		}

		internal void EditClient(DiskConverter run)
		{
			TreeNodeConverter item = first;
			while (item != null)
			{
				ResolvePair(run, item.SaveIcon, item.EditClient);
				item = item.SearchRegistry;
			}
		}

		/// <summary>
		/// Returns the new head. The item goes first when strictly smaller, otherwise after the
		/// last node whose key is not larger.
		/// </summary>
		private TreeNodeConverter InsertSorted(TreeNodeConverter sorted, TreeNodeConverter item)
		{
			if (sorted == null)
			{
				item.SearchRegistry = null;
				return item;
			}

			TreeNodeConverter current = sorted;
			if (item.SaveIcon < current.SaveIcon)
			{
				item.SearchRegistry = current;
				return item;
			}

			while (current != null)
			{
				TreeNodeConverter next = current.SearchRegistry;
				if (next == null)
				{
					item.SearchRegistry = null;
					current.SearchRegistry = item;
					return sorted;
				}
				if (item.SaveIcon < next.SaveIcon)
				{
					current.SearchRegistry = item;
					item.SearchRegistry = next;
					return sorted;
				}
				current = next;
			}

			return sorted;
		}

		private void ResolvePair(DiskConverter run, int openIndex, int closeIndex)
		{
			// Odd AddEmulator gives queryHeader as the embedding and even gives filterInitialized;
			// opposite is always the other one.
			int lastIndex = run.JoinIcon - 1;
			DialogSite[] items = run.EditClient;
			StreamFactory embedding = run.AddEmulator % 2 == 1 ? StreamFactory.queryHeader : StreamFactory.filterInitialized;
			StreamFactory opposite = embedding == StreamFactory.filterInitialized ? StreamFactory.queryHeader : StreamFactory.filterInitialized;
			bool oppositeFound = false;

			if (openIndex < closeIndex - 1)
			{
				for (int i = openIndex + 1; i <= closeIndex - 1; i++)
				{
					StreamFactory direction;
					// An inside item counts as queryHeader when it already is or when SelectBitmap
					// is set. Items matching neither value are ignored.
					if (items[i].UnregisterMenu == StreamFactory.queryHeader || items[i].SelectBitmap)
					{
						direction = StreamFactory.queryHeader;
					}
					else if (items[i].UnregisterMenu == StreamFactory.filterInitialized)
					{
						direction = StreamFactory.filterInitialized;
					}
					else
					{
						continue;
					}

					// The first inside item matching the embedding decides at once, even if
					// opposite items came before it.
					if (direction == embedding)
					{
						SetPairDirection(items, openIndex, closeIndex, lastIndex, embedding);
						return;
					}
					if (direction == opposite)
					{
						oppositeFound = true;
					}
				}
			}

			// With only opposite items inside, the items before openIndex are tested with
			// run.ToggleControl. When nothing relevant lies inside, the pair is left unchanged.
			if (oppositeFound)
			{
				if ((opposite == StreamFactory.filterInitialized && DirectorySite.ExitSolution(items, 0, openIndex, run.ToggleControl)) ||
					(opposite == StreamFactory.queryHeader && DirectorySite.UpdateVector(items, 0, openIndex, run.ToggleControl)))
				{
					SetPairDirection(items, openIndex, closeIndex, lastIndex, opposite);
					return;
				}
				SetPairDirection(items, openIndex, closeIndex, lastIndex, embedding);
			}
		}

		private void SetPairDirection(DialogSite[] items, int openIndex, int closeIndex, int lastIndex, StreamFactory direction)
		{
			items[openIndex].UnregisterMenu = direction;
			items[closeIndex].UnregisterMenu = direction;

			// containerEnabled items directly after each bracket take the same direction. The run
			// stops at the first other item whose AddEditor is not -1.
			for (int i = openIndex + 1; i <= closeIndex - 1; i++)
			{
				if (items[i].AttachDeployment == StreamFactory.containerEnabled)
				{
					items[i].UnregisterMenu = direction;
				}
				else if (items[i].AddEditor != -1)
				{
					break;
				}
			}

			for (int i = closeIndex + 1; i <= lastIndex; i++)
			{
				if (items[i].AttachDeployment == StreamFactory.containerEnabled)
				{
					items[i].UnregisterMenu = direction;
				}
				else if (items[i].AddEditor != -1)
				{
					break;
				}
			}
		}
	}
}
