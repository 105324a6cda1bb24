/*
 * Keeps a singly linked list of DiskType pairs chained through DisposeAssistant and resolves each
 * pair's direction inside an ActionQueue. ReplaceView appends at the tail, SplitAddin empties the
 * list, and the DisposeAssistant property reports whether it is empty. QuoteDisk visits pairs in
 * list order, so ToggleServer first sorts them by opening index. Each resolution writes into the
 * types array that later pairs scan.
 */
using AppKit;
using Foundation;

namespace MivaFen.Xamarin.Mac
{
	internal class CommandEventArgs
	{
		private DiskType head;
		internal CommandEventArgs()
		{
		}
		/// <summary>
		/// Walks from head to tail on every append, so adding n items costs O(n²) steps. The item's
		/// own link is kept, so appending the head of a chain appends the whole chain.
		/// </summary>
		internal void ReplaceView(DiskType item)
		{
			if (head == null)
			{
				head = item;
			}
			else
			{
				DiskType last = head;
				while (last.DisposeAssistant != null)
				{
					last = last.DisposeAssistant;
				}
				last.DisposeAssistant = item;
			}
		}
		internal void SplitAddin()
		{
			head = null;
		}
		internal bool DisposeAssistant => head == null;
		/// <summary>
		/// Insertion sort by opening position; past 64 pairs the sorted ones are kept and the rest
		/// is appended after them unsorted.
		/// </summary>
		internal void ToggleServer()
		{
			DiskType sorted = null;
			DiskType current = head;
			int count = 0;
			while (current != null)
			{
				if (count > 63)
				{
					head = sorted;
					ReplaceView(current);
					return;
				}
				count++;
				DiskType next = current.DisposeAssistant;
				sorted = ShowDisk(sorted, current);
				current = next;
			}
			head = sorted;
		}
		/// <summary>
		/// Each item gives its opening index in ToggleServer and its closing index in QuoteDisk.
		/// </summary>
		internal void QuoteDisk(ActionQueue sequence)
		{
			DiskType item = head;
			while (item != null)
			{
				DeleteView(sequence, item.ToggleServer, item.QuoteDisk);
				DiskType next = item.DisposeAssistant;
				item = next;
			}
		}
		/// <summary>
		/// Inserts item into an already sorted list and returns the new head. Because the
		/// comparison is strict, an item goes after existing ones with an equal key: sorted 2, 5
		/// plus another 5 gives 2, 5, 5 with the new one last.
		/// </summary>
		private DiskType ShowDisk(DiskType sorted, DiskType item)
		{
			if (sorted == null)
			{
				item.DisposeAssistant = null;
				return item;
			}
			DiskType current = sorted;
			if (item.ToggleServer < current.ToggleServer)
			{
				item.DisposeAssistant = current;
				return item;
			}
			while (current != null)
			{
				DiskType next = current.DisposeAssistant;
				if (next == null)
				{
					item.DisposeAssistant = null;
					current.DisposeAssistant = item;
					return sorted;
				}
				if (item.ToggleServer < next.ToggleServer)
				{
					current.DisposeAssistant = item;
					item.DisposeAssistant = next;
					return sorted;
				}
				current = next;
			}
			return sorted;
		}
		/// <summary>
		/// An odd DeleteView level makes dataList the embedding direction and an even level makes
		/// it messageToken; e.g. level 1 gives dataList, with messageToken as the opposite. A pair
		/// enclosing any embedding-direction entry takes that direction at once. If only opposite
		/// entries occur, FunctionLoader checks the entries before the opening index to choose
		/// between the two. A pair enclosing neither kind is left unchanged.
		/// </summary>
		private void DeleteView(ActionQueue sequence, int openIndex, int closeIndex)
		{
			ConditionManager embeddingDirection;
			ConditionManager oppositeDirection;
			int start = 0;
			int end = start + sequence.ShowDisk - 1;
			int open = start + openIndex;
			int close = start + closeIndex;
			MethodConverter[] types = sequence.QuoteDisk;
			embeddingDirection = (sequence.DeleteView % 2 == 1 ? ConditionManager.dataList : ConditionManager.messageToken);
			oppositeDirection = ((embeddingDirection == ConditionManager.messageToken) ? ConditionManager.dataList : ConditionManager.messageToken);
			bool foundOpposite = false;
			// Adjacent indexes such as 4 and 5 enclose nothing, so foundOpposite stays false and
			// the pair is left unchanged.
			if (openIndex < closeIndex - 1)
			{
				for (int index = open + 1; index <= close - 1; index++)
				{
					ConditionManager strongType;
					// An entry with PublishBookmark set counts as dataList whatever its
					// SelectComponent is.
					if (types[index].SelectComponent == ConditionManager.dataList || types[index].PublishBookmark)
					{
						strongType = ConditionManager.dataList;
					}
					else if (types[index].SelectComponent == ConditionManager.messageToken)
					{
						strongType = ConditionManager.messageToken;
					}
					else
					{
						strongType = default(ConditionManager);
					}
					if (strongType == embeddingDirection)
					{
						UncheckPartition(types, open, close, end, embeddingDirection);
						return;
					}
					if (strongType == oppositeDirection)
					{
						foundOpposite = true;
					}
				}
			}
			if (foundOpposite)
			{
				if ((oppositeDirection == ConditionManager.messageToken && FunctionLoader.AttachDevice(types, start, open, sequence.UncheckPartition)) || (oppositeDirection == ConditionManager.dataList && FunctionLoader.AttachBuilder(types, start, open, sequence.UncheckPartition)))
				{
					UncheckPartition(types, open, close, end, oppositeDirection);
				}
				else
				{
					UncheckPartition(types, open, close, end, embeddingDirection);
				}
			}
		}
		/// <summary>
		/// Sets both ends to direction, then spreads it to windowCollection entries directly after
		/// each end. Entries with CleanOptions -1 are passed over, and the first other entry stops
		/// that run.
		/// </summary>
		private void UncheckPartition(MethodConverter[] types, int open, int close, int end, ConditionManager direction)
		{
			types[open].SelectComponent = direction;
			types[close].SelectComponent = direction;
			for (int index = open + 1; index <= close - 1; index++)
			{
				if (types[index].ExitDomain == ConditionManager.windowCollection)
				{
					types[index].SelectComponent = direction;
				}
				else if (types[index].CleanOptions != -1)
				{
					break;
				}
			}
			for (int index = close + 1; index <= end; index++)
			{
				if (types[index].ExitDomain == ConditionManager.windowCollection)
				{
					types[index].SelectComponent = direction;
				}
				else if (types[index].CleanOptions != -1)
				{
					break;
				}
			}
		}
	}
}
