/*
 * Keeps a bounded last-in-first-out stack of Solution objects. Two factory methods build a
 * Solution from a position, an XmlFileSerializer and a flag. CloseDomain pushes a Solution, and
 * SelectDatabase or PublishPartition pops or peeks the top.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class DockingPaneTree
    {
        private Stack<Solution> items;

        /* Constructors */
        internal DockingPaneTree()
        {
            items = new Stack<Solution>();
        }

        /* Read only properties */
        internal int RegisterTemplate
        {
            get { return items.Count; }
        }

        /* Methods */
        internal Solution UnregisterPane(int position, XmlFileSerializer source)
        {
            return new Solution() { DisposeMemory = position, CloseDomain = source, SelectDatabase = false };
        }

        internal Solution DisposeMemory(int position, XmlFileSerializer source, bool flag)
        {
            return new Solution() { DisposeMemory = position, CloseDomain = source , SelectDatabase = flag};
        }

        internal void CloseDomain(DialogOptions options, Solution item)
        {
            // The limit comes from the caller's options: with AllocateStream 3 the stack holds at
            // most 5 items, and further pushes are dropped without notice.
            if (this.items.Count < options.AllocateStream + 2)
                this.items.Push(item);
        }

        internal Solution SelectDatabase()
        {
            Solution result = null;
            // An empty stack gives null instead of throwing; PublishPartition does the same but
            // leaves the top item in place.
            if (items.Count > 0)
                result = items.Pop();

            return result;
        }

        internal Solution PublishPartition()
        {
            Solution result = null;
            if (items.Count > 0)
                result = items.Peek();
            return result;
        }
    }
}
