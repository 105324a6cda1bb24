/*
 * Keeps a singly linked list of GroupResolver entries chained through PrintBookmark, and uses it
 * to give each entry's pair of positions in a ConnectionSettings array a direction.
 * RegisterOutline appends entries to the tail. PrintBookmark reorders the chain by ascending
 * RebuildRegistry, using the insertion helper RemoveEditor. RebuildRegistry walks the chain in its
 * current order and passes each entry's RebuildRegistry and RemoveEditor positions to
 * ReplaceDockingPane. That method picks a side from the entries between the two positions, and if
 * needed from the entries before them; OrderBuilder then writes the side into LoadDevice. Because
 * ReplaceDockingPane reads LoadDevice values that OrderBuilder writes, later pairs see the results
 * of earlier ones.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class NetworkQueue
    {
        /// <summary>
        /// Head of the chain; null means the queue is empty, which OpenDrive reports.
        /// </summary>
        private GroupResolver firstGenerator;

        internal NetworkQueue()
        {
        }

        /// <summary>
        /// Walks from the head to append the given entry at the tail, so each call costs the
        /// chain's length. The entry keeps its own PrintBookmark, so a whole linked remainder can
        /// be attached at once, as PrintBookmark does.
        /// </summary>
        internal void RegisterOutline(GroupResolver firstGenerator)
        {
            if (this.firstGenerator == null)
            {
                this.firstGenerator = firstGenerator;
            }
            else
            {
                GroupResolver temp = this.firstGenerator;

                while (temp.PrintBookmark != null)
                {
                    temp = temp.PrintBookmark;
                }

                temp.PrintBookmark = firstGenerator;
            }
        }

        internal bool OpenDrive
        {
            get { return firstGenerator == null; }
        }

        internal void PrintTextFile()
        {
            // Only the head is dropped; the entries keep their links to each other.
            firstGenerator = null;
        }

        /// <summary>
        /// Insertion sort: each entry is detached from the old chain and inserted into a new one.
        /// Equal keys stay in arrival order, so keys 5, 2, 5 become 2, then the first 5, then the
        /// second 5.
        /// </summary>
        internal void PrintBookmark()
        {
            GroupResolver newFirstGenerator = null;

            GroupResolver entity = firstGenerator;

            int loopCounter = 0;
            
            while (entity != null)
            {
                // Sorts at most 64 entries; from the 65th on, the remaining entries are kept in
                // their order after the sorted ones.
                if (loopCounter > 63)
                {
                    // Installs the sorted part as the head and attaches the unsorted rest, still
                    // linked, at its tail.
                    firstGenerator = newFirstGenerator;
                    RegisterOutline(entity);
                    return;
                }
                else
                {
                    loopCounter++;
                }

                // The next link has to be read before insertion, because RemoveEditor overwrites
                // entity.PrintBookmark.
                GroupResolver temp = entity.PrintBookmark;
                newFirstGenerator = RemoveEditor(newFirstGenerator, entity);
                entity = temp;
            }

            firstGenerator = newFirstGenerator;
        }

        internal void RebuildRegistry(ConnectionSettings firstGenerator)
        {
            GroupResolver temp = this.firstGenerator;

            while (temp != null)
            {
                // Each entry supplies its start and end positions in the array.
                ReplaceDockingPane(firstGenerator, temp.RebuildRegistry, temp.RemoveEditor);
                temp = temp.PrintBookmark;
            }
        }

        /// <summary>
        /// Inserts childData into a chain already sorted by RebuildRegistry and returns the head.
        /// The head changes only when the chain is empty or childData's key is smaller than the
        /// head's.
        /// </summary>
        private GroupResolver RemoveEditor(GroupResolver firstGenerator, GroupResolver childData)
        {
            if (firstGenerator == null)
            {
                childData.PrintBookmark = null;
                return childData;
            }

            GroupResolver temp = firstGenerator;

            if (childData.RebuildRegistry < temp.RebuildRegistry)
            {
                childData.PrintBookmark = temp;
                return childData;
            }

            while (temp != null)
            {
                GroupResolver next = temp.PrintBookmark;

                if (next == null)
                {
                    childData.PrintBookmark = null;
                    temp.PrintBookmark = childData;
                    return firstGenerator;
                }

                // The strict comparison places childData after every entry with an equal key.
                if (childData.RebuildRegistry < next.RebuildRegistry)
                {
                    temp.PrintBookmark = childData;
                    childData.PrintBookmark = next;
                    return firstGenerator;
                }

                temp = next;
            }

            return firstGenerator;
        }

        /// <summary>
        /// Chooses a side for the pair at childData and addressDisposed. An inner entry on the
        /// pair's own side wins at once. Failing that, an inner entry on the opposite side leads to
        /// a helper check on the entries before the start. If no inner entry has a side, nothing
        /// changes.
        /// </summary>
        private void ReplaceDockingPane(ConnectionSettings firstGenerator, int childData, int addressDisposed)
        {
            const int BaseCharacter = 0;

            // Last valid index, used as the upper bound of OrderBuilder's second loop;
            // BaseCharacter adds nothing.
            int firstIndex = BaseCharacter + firstGenerator.ReplaceDockingPane - 1;
            int firstStart = BaseCharacter + childData;
            int firstEnd = BaseCharacter + addressDisposed;

            ReferenceSerializer[] array = firstGenerator.RemoveEditor;
            
            ConnectionStack startSide;
            ConnectionStack endSide;

            // An odd OrderBuilder value selects nextOptions and an even one selects
            // addressDisposed; endSide is always the other of the two.
            if (firstGenerator.OrderBuilder % 2 == 1)
            {
                startSide = ConnectionStack.nextOptions;
            }
            else
            {
                startSide = ConnectionStack.addressDisposed;
            }

            if (startSide == ConnectionStack.addressDisposed)
            {
                endSide = ConnectionStack.nextOptions;
            }
            else
            {
                endSide = ConnectionStack.addressDisposed;
            }

            bool moveDown = false;

            // Scans only when at least one entry lies between the positions. An adjacent pair such
            // as 4 and 5 leaves moveDown false, so nothing is written.
            if (childData < addressDisposed - 1)
            {
                for (int i = firstStart + 1; i <= firstEnd - 1; i++)
                {
                    ConnectionStack orderStack;

                    // An entry with DeleteFile set counts as nextOptions whatever its LoadDevice
                    // holds.
                    if (array[i].LoadDevice == ConnectionStack.nextOptions || array[i].DeleteFile)
                    {
                        orderStack = ConnectionStack.nextOptions;
                    }
                    else if (array[i].LoadDevice == ConnectionStack.addressDisposed)
                    {
                        orderStack = ConnectionStack.addressDisposed;
                    }
                    else
                    {
                        orderStack = default(ConnectionStack);
                    }

                    if (orderStack == startSide)
                    {
                        OrderBuilder(array, firstStart, firstEnd, firstIndex, startSide);
                        return;
                    }
                    else if (orderStack == endSide)
                    {
                        moveDown = true;
                    }
                }
            }

            if (moveDown)
            {
                // A helper checks the entries up to firstStart to confirm the opposite side; if
                // the check fails, the pair falls back to startSide.
                if ((endSide == ConnectionStack.addressDisposed && XmlFileHelper.EditIcon(array, BaseCharacter, firstStart, firstGenerator.DeleteProcess)) || (endSide == ConnectionStack.nextOptions && XmlFileHelper.UnregisterDirectory(array, BaseCharacter, firstStart, firstGenerator.DeleteProcess)))
                {
                    OrderBuilder(array, firstStart, firstEnd, firstIndex, endSide);
                    return;
                }
                else
                {
                    OrderBuilder(array, firstStart, firstEnd, firstIndex, startSide);
                }
            }
        }

        /// <summary>
        /// Writes nextOptions as the side of both positions and spreads it to the neutral entries
        /// that follow each one. sessionList is the last index scanned after the closing position.
        /// </summary>
        private void OrderBuilder(ReferenceSerializer[] firstGenerator, int childData, int addressDisposed, int sessionList, ConnectionStack nextOptions)
        {
            firstGenerator[childData].LoadDevice = nextOptions;
            firstGenerator[addressDisposed].LoadDevice = nextOptions;

            // Neutrals right after each bracket take the pair's direction. The first non-neutral
            // with ListTeltanex other than -1 stops the run; entries with -1 are passed over
            // unchanged.
            for (int i = childData + 1; i <= addressDisposed - 1; i++)
            {
                if (firstGenerator[i].OrderView == ConnectionStack.categoryAvailable)
                {
                    firstGenerator[i].LoadDevice = nextOptions;
                }
                else if (firstGenerator[i].ListTeltanex != -1)
                {
                    break;
                }
            }

            for (int i = addressDisposed + 1; i <= sessionList; i++)
            {
                if (firstGenerator[i].OrderView == ConnectionStack.categoryAvailable)
                {
                    firstGenerator[i].LoadDevice = nextOptions;
                }
                else if (firstGenerator[i].ListTeltanex != -1)
                {
                    break;
                }
            }
        }
    }
}
