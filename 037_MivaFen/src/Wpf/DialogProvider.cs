/*
 * Keeps a singly linked list of PageType nodes, each holding a first and a last index into an
 * IconSettings item array, and can sort the list by first index. OpenAssistant walks the list in
 * order. For each range it picks one of two CommandTree values from the items inside the range,
 * then writes that value onto the range ends and onto nearby caption items. Order matters because
 * each write changes ConnectVector values that later, overlapping ranges read when they classify
 * their own interior items.
 */
namespace MivaFen.Wpf
{
	internal class DialogProvider
	{
		private PageType generator;

		internal DialogProvider()
		{
		}

		/// <summary>
		/// Walks from the head to the tail on every append, so n appends cost O(n²). Any nodes
		/// already linked after the given node come along with it, and FindVector relies on that.
		/// </summary>
		internal void ShowStub(PageType generator)
		{
			if (this.generator == null)
			{
				this.generator = generator;
				return;
			}
			PageType pageType = this.generator;
			while (pageType.SortImage != null)
			{
				pageType = pageType.SortImage;
			}
			pageType.SortImage = generator;
		}

		internal void ConnectPath()
		{
			// Clearing the head drops the whole list; the nodes themselves keep their links.
			this.generator = null;
		}

		internal bool SortImage
		{
			get
			{
				return this.generator == null;
			}
		}

		/// <summary>
		/// Insertion sort by key. Stops after 64 nodes and leaves the remaining nodes unsorted, which bounds
		/// the work on long lists.
		/// </summary>
		internal void FindVector()
		{
			PageType sorted = null;
			PageType current = this.generator;
			int count = 0;
			while (current != null)
			{
				if (count > 63)
				{
					// At this point 64 nodes are sorted and current still links to the rest, so
					// appending current puts the unsorted remainder after the sorted part.
					this.generator = sorted;
					this.ShowStub(current);
					return;
				}
				count++;
				// The next link has to be saved here because RegisterSymbol overwrites current's
				// link.
				PageType next = current.SortImage;
				sorted = this.RegisterSymbol(sorted, current);
				current = next;
			}
			this.generator = sorted;
		}

		internal void OpenAssistant(IconSettings generator)
		{
			for (PageType pageType = this.generator; pageType != null; pageType = pageType.SortImage)
			{
				this.RemoveStream(generator, pageType.FindVector, pageType.OpenAssistant);
			}
		}

		/// <summary>
		/// Inserts one node into the sorted list headed by the first argument and returns the new
		/// head. Comparisons are strict, so a node goes after any nodes with an equal key and the
		/// sort stays stable. Inserting 5 into 2-&gt;5 walks past both and appends; inserting 3
		/// lands between 2 and 5.
		/// </summary>
		private PageType RegisterSymbol(PageType generator, PageType currentManager)
		{
			if (generator == null)
			{
				currentManager.SortImage = null;
				return currentManager;
			}
			PageType pageType = generator;
			if (currentManager.FindVector < pageType.FindVector)
			{
				currentManager.SortImage = pageType;
				return currentManager;
			}
			for (;;)
			{
				PageType next = pageType.SortImage;
				if (next == null)
				{
					break;
				}
				if (currentManager.FindVector < next.FindVector)
				{
					pageType.SortImage = currentManager;
					currentManager.SortImage = next;
					return generator;
				}
				pageType = next;
			}
			currentManager.SortImage = null;
			pageType.SortImage = currentManager;
			return generator;
		}

		/// <summary>
		/// Chooses the value for one range. The primary value comes from the parity of the
		/// settings' RemoveStream (odd gives childName, even gives parentAddress), and the
		/// secondary is the other one. The first interior item that matches primary settles the
		/// choice at once. If only secondary appears, ActivatorSite checks the items before first
		/// and decides between secondary and primary. A range with no interior items, or with
		/// neither value inside, is left unchanged.
		/// </summary>
		private void RemoveStream(IconSettings generator, int currentManager, int parentAddress)
		{
			int start = 0;
			// end is the last valid item index, one less than RegisterSymbol. Because start is 0,
			// the offsets add nothing.
			int end = start + (int)generator.RegisterSymbol - 1;
			int first = start + currentManager;
			int last = start + parentAddress;
			ResourceDictionary[] items = generator.OpenAssistant;
			CommandTree primary = ((int)generator.RemoveStream % 2 == 1) ? CommandTree.childName : CommandTree.parentAddress;
			CommandTree secondary = (primary == CommandTree.parentAddress) ? CommandTree.childName : CommandTree.parentAddress;
			bool foundSecondary = false;
			if (currentManager < parentAddress - 1)
			{
				for (int i = first + 1; i <= last - 1; i++)
				{
					CommandTree connectVector = items[i].ConnectVector;
					CommandTree current;
					if (connectVector == CommandTree.childName)
					{
						current = CommandTree.childName;
					}
					else if (items[i].CleanServer)
					{
						current = CommandTree.childName;
					}
					else if (items[i].ConnectVector == CommandTree.parentAddress)
					{
						current = CommandTree.parentAddress;
					}
					else
					{
						// The enum's default value takes part in the two comparisons below like
						// any other value.
						current = default(CommandTree);
					}
					if (current == primary)
					{
						this.SearchGroup(items, first, last, end, primary);
						return;
					}
					if (current == secondary)
					{
						foundSecondary = true;
					}
				}
			}
			if (foundSecondary)
			{
				if ((secondary == CommandTree.parentAddress && ActivatorSite.DisableGroup(items, start, first, generator.SearchGroup)) || (secondary == CommandTree.childName && ActivatorSite.ToggleAssistant(items, start, first, generator.SearchGroup)))
				{
					this.SearchGroup(items, first, last, end, secondary);
					return;
				}
				this.SearchGroup(items, first, last, end, primary);
			}
		}

		/// <summary>
		/// Writes the chosen value to both range ends, then spreads it to caption items after first
		/// and after last; the second pass runs at most to end. Items whose HideWindow is -1 are
		/// passed over unchanged. The first other non-caption item stops that pass.
		/// </summary>
		private void SearchGroup(ResourceDictionary[] generator, int currentManager, int parentAddress, int syncObjectLength, CommandTree childName)
		{
			generator[currentManager].ConnectVector = childName;
			generator[parentAddress].ConnectVector = childName;
			for (int i = currentManager + 1; i <= parentAddress - 1; i++)
			{
				if (generator[i].ResolveProject == CommandTree.caption)
				{
					generator[i].ConnectVector = childName;
				}
				else if (generator[i].HideWindow != -1)
				{
					break;
				}
			}
			for (int j = parentAddress + 1; j <= syncObjectLength; j++)
			{
				if (generator[j].ResolveProject == CommandTree.caption)
				{
					generator[j].ConnectVector = childName;
				}
				else if (generator[j].HideWindow != -1)
				{
					break;
				}
			}
		}
	}
}
