/*
 * Keeps a singly linked chain of AddinTable pairs, each with an opening position
 * (IncreaseControl), a closing position (ViewQueue) and a next link (ViewConnection). Callers
 * append pairs with SelectSymbol and sort them by opening with IncreaseControl. ViewQueue then
 * walks the chain against an ImageEditor run, and for each pair it may rewrite the ToggleStore of
 * items at both positions and of the items that follow them. ResolvePage empties the chain by
 * dropping its head.
 */
namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Represents a linked list of pairs that can be ordered by their opening position.
	/// </summary>
	internal class FormTable
	{
        /// <summary>
        /// Head of the chain. Null means the chain is empty, which the ViewConnection property
        /// reports.
        /// </summary>
        private AddinTable first;
		/// <summary>
		/// Initializes a new instance of the <see cref="FormTable"/> class.
		/// </summary>
		internal FormTable()
		{
		}
		/// <summary>
		/// Appends the specified pair to the end of the list.
		/// </summary>
        /// <param name="pair">Pair to append.</param>
        internal void SelectSymbol(AddinTable pair)
		{
			if(this.first == null)
			{
				this.first = pair;
			}
			else
			{
				AddinTable last = this.first;
				// Each append walks to the tail, so appending n pairs takes quadratic steps. Any
				// chain already linked from the appended pair comes along with it.
				while(last.ViewConnection != null)
				{
					last = last.ViewConnection;
				}
				last.ViewConnection = pair;
			}
		}
		/// <summary>
		/// Clears the list.
		/// </summary>
		internal void ResolvePage()
		{
			first = null;
		}
		/// <summary>
		/// Returns <c>true</c> if empty; otherwise, <c>false</c>.
		/// </summary>
        internal bool ViewConnection
		{
			get
			{
				return first == null;
			}
		}
        /// <summary>
        /// Rebuilds the list by insertion sort on the opening position; pairs with equal openings
        /// stay in their original order. If more than 64 pairs exist, only the first 64 are sorted
        /// and the remaining pairs follow them in their original order.
        /// </summary>
        internal void IncreaseControl()
		{
			AddinTable sorted = null;
			AddinTable current = first;
			int count = 0;
			while(current != null)
			{
				if(count > 63)
				{
					first = sorted;
					// The current pair still links to every unsorted pair after it. Appending it
					// therefore attaches the whole remaining tail, in its original order, behind
					// the 64 sorted pairs.
					SelectSymbol(current);
					return;
				}
				count++;
				// The next link is read before InsertPair runs, because InsertPair rewrites
				// current.ViewConnection.
				AddinTable next = current.ViewConnection;
                sorted = InsertPair(sorted, current);
				current = next;
			}
			first = sorted;
		}
        /// <summary>
        /// Pairs are resolved in chain order. After IncreaseControl that means ascending opening,
        /// and each resolution can change ToggleStore values that later pairs read.
        /// </summary>
        internal void ViewQueue(ImageEditor run)
		{
            AddinTable pair = this.first;
			while(pair != null)
			{
                ResolvePair(run, pair.IncreaseControl, pair.ViewQueue);
				pair = pair.ViewConnection;
			}
		}
        private AddinTable InsertPair(AddinTable head, AddinTable pair)
		{
			if(head == null)
			{
				// The pair still points at its neighbour from the old chain, so that link is
				// cleared before it becomes the only node.
				pair.ViewConnection = null;
				return pair;
			}
			AddinTable current = head;
			if(pair.IncreaseControl < current.IncreaseControl)
			{
				pair.ViewConnection = current;
				return pair;
			}
			while(current != null)
			{
				AddinTable next = current.ViewConnection;
				if(next == null)
				{
					pair.ViewConnection = null;
					current.ViewConnection = pair;
					return head;
				}
                // Strict less-than places a new pair after every node with the same opening. For
                // example, inserting opening 5 into 3, 5, 8 gives 3, 5, new 5, 8.
                if(pair.IncreaseControl < next.IncreaseControl)
                {
                    current.ViewConnection = pair;
                    pair.ViewConnection = next;
                    return head;
                }
				current = next;
			}
			return head;
		}
        private void ResolvePair(ImageEditor run, int openPosition, int closePosition)
		{
            int start = 0;
            // Positions are used directly as indices into run.ViewQueue, because start is 0.
            // ConnectStub minus one is the last item the spread may reach.
            int lastIndex = start + run.ConnectStub - 1;
            int openIndex = start + openPosition;
            int closeIndex = start + closePosition;

            EditorService[] items = run.ViewQueue;

            // An odd ToggleView picks colorSet as the embedding direction and an even one picks
            // currentMessage. For example, ToggleView 1 gives embedding colorSet and opposite
            // currentMessage.
            BookmarkFactory embeddingDirection = (run.ToggleView % 2 == 1) ? BookmarkFactory.colorSet : BookmarkFactory.currentMessage;
            BookmarkFactory oppositeDirection = (embeddingDirection == BookmarkFactory.currentMessage) ? BookmarkFactory.colorSet : BookmarkFactory.currentMessage;

            bool foundOpposite = false;

            // When the positions are adjacent (for example 4 and 5), there is nothing between
            // them, so foundOpposite stays false and the pair is left unchanged.
            if (openPosition < closePosition - 1)
			{
				for(int i = openIndex + 1; i <= closeIndex - 1; i++)
				{
                    BookmarkFactory strongType;
					// An interior item counts as colorSet when its ToggleStore is colorSet or
					// NavigateTextFile is set. It counts as currentMessage only when its
					// ToggleStore is currentMessage.
					if (items[i].ToggleStore == BookmarkFactory.colorSet || items[i].NavigateTextFile) 
					{
                        strongType = BookmarkFactory.colorSet;
					}
					else
					{
						if(items[i].ToggleStore == BookmarkFactory.currentMessage)
						{
                            strongType = BookmarkFactory.currentMessage;
						}
						else
						{
                            strongType = default(BookmarkFactory);
						}
					}

                    // The first interior item matching the embedding direction settles the pair at
                    // once. A match with the opposite direction is only recorded, and the scan
                    // continues.
                    if (strongType == embeddingDirection)
					{
						SetPairDirection(items, openIndex, closeIndex, lastIndex, embeddingDirection);
						return;
					}
                    if (strongType == oppositeDirection)
					{
                        foundOpposite = true;
					}
				}
			}
            // If only opposite items were found, the QueueTree check for that direction decides
            // between opposite and embedding. The check covers items before openIndex and is given
            // run.CloneLine. If neither direction was found, nothing changes.
            if (foundOpposite)
			{
                if (oppositeDirection == BookmarkFactory.currentMessage && QueueTree.ExitBookmark(items, start, openIndex, run.CloneLine) || 
                    oppositeDirection == BookmarkFactory.colorSet && QueueTree.UnregisterImage(items, start, openIndex, run.CloneLine))
				{
					SetPairDirection(items, openIndex, closeIndex, lastIndex, oppositeDirection);
				}
				else
				{
					SetPairDirection(items, openIndex, closeIndex, lastIndex, embeddingDirection);
				}
			}
		}
        /// <summary>
        /// Sets both ends of the pair, then spreads the direction onto following items whose
        /// TestDisk is lastSyncObject.
        /// </summary>
        private void SetPairDirection(EditorService[] items, int openIndex, int closeIndex, int lastIndex, BookmarkFactory direction)
		{
			items[openIndex].ToggleStore = direction;
			items[closeIndex].ToggleStore = direction;
			for(int i = openIndex + 1; i <= closeIndex - 1; i++)
			{
				if(items[i].TestDisk == BookmarkFactory.lastSyncObject)
				{
					items[i].ToggleStore = direction;
				}
				else
				{
					// An item of another TestDisk with SelectNode -1 is passed over unchanged. Any
					// other SelectNode ends the spread.
					if(items[i].SelectNode != -1)
					{
						break;
					}
				}
			}
			// The same spread continues past the closing position, up to lastIndex.
			for(int j = closeIndex + 1; j <= lastIndex; j++)
			{
				if(items[j].TestDisk == BookmarkFactory.lastSyncObject)
				{
					items[j].ToggleStore = direction;
				}
				else
				{
					if(items[j].SelectNode != -1)
					{
						break;
					}
				}
			}
		}
    }
}
