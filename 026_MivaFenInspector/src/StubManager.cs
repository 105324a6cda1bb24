/*
 * Keeps MemoryInfo nodes in a doubly linked, non-circular list and exposes it as an ICollection.
 * Each node stores its owning list, its next node in activeAddress and its previous node in
 * userDataDisposed. On the list itself, userDataDisposed is the head, activeAddress the count, and
 * currentNode a version number that every change increments. Public methods add at either end,
 * insert before or after a node, remove, replace and clear, all through the private link helpers.
 * The enumerator snapshots currentNode and fails if the list changes while it runs.
 */
using System;
using System.Collections;


namespace MivaFen.Inspector
{
    class StubManager : ICollection
    {
        #region Constructors
        public StubManager() { }

        /// <summary>
        /// Appends each element in order. A null source throws, and the foreach cast throws
        /// InvalidCastException for any element that is not a MemoryInfo.
        /// </summary>
        public StubManager(IEnumerable firstContainer)
        {
            if (firstContainer == null)
            {
                throw new ArgumentNullException("others");
            }

            foreach (MemoryInfo item in firstContainer)
            {
                ToggleResource(item);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Head node, or null when the list is empty.
        /// </summary>
        public MemoryInfo Publish
        {
            get
            {
                return userDataDisposed;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Links activeAddress right after firstContainer.
        /// </summary>
        public void ReduceAspect(MemoryInfo firstContainer, MemoryInfo activeAddress)
        {
            IncreaseDatabase(firstContainer, activeAddress);
        }

        /// <summary>
        /// Links activeAddress right before firstContainer; it becomes the head if firstContainer
        /// was the head.
        /// </summary>
        public void SplitBookmark(MemoryInfo firstContainer, MemoryInfo activeAddress)
        {
            DeployProject(firstContainer, activeAddress);
        }

        /// <summary>
        /// Adds at the front: an empty list gets the node as its only element, otherwise the node
        /// goes before the head.
        /// </summary>
        public void Join(MemoryInfo firstContainer)
        {
            if (userDataDisposed == null)
            {
                QuoteReference(firstContainer);
            }
            else
            {
                DeployProject(userDataDisposed, firstContainer);
            }
        }

        /// <summary>
        /// Adds at the back. Finding the tail walks from the head, so each append costs time in
        /// proportion to the length.
        /// </summary>
        public void ToggleResource(MemoryInfo firstContainer)
        {
            if (userDataDisposed == null)
            {
                QuoteReference(firstContainer);
            }
            else
            {
                IncreaseDatabase(BuildFile(), firstContainer);
            }
        }

        /// <summary>
        /// Unlinks the given node from its neighbours and clears its links.
        /// </summary>
        public void ReplaceConnection(MemoryInfo firstContainer)
        {
            InsertBookmark(firstContainer);
        }

        /// <summary>
        /// Removes the head node.
        /// </summary>
        public void DetachControl()
        {
            if (userDataDisposed == null)
            {
                throw new InvalidOperationException("Collection is empty.");
            }

            InsertBookmark(userDataDisposed);
        }

        /// <summary>
        /// Removes the tail node, found by walking the list.
        /// </summary>
        public void FormatPackage()
        {
            if (userDataDisposed == null)
            {
                throw new InvalidOperationException("Collection is empty.");
            }

            InsertBookmark(BuildFile());
        }

        /// <summary>
        /// Replaces firstContainer with activeAddress. The new node is linked after the old one
        /// before the old one is removed, so the neighbours stay reachable; Count ends unchanged
        /// while currentNode rises by 2.
        /// </summary>
        public MemoryInfo CleanEditor(MemoryInfo firstContainer, MemoryInfo activeAddress)
        {
            IncreaseDatabase(firstContainer, activeAddress);
            InsertBookmark(firstContainer);

            return activeAddress;
        }

        public void UncheckEmulator()
        {
            // Reads next before GenerateForm wipes the node's links, otherwise the walk would stop
            // after the first node.
            var node = Publish;
            while (node != null)
            {
                var next = node.ReplaceConnection;
                GenerateForm(node);
                node = next;
            }

            userDataDisposed = null;
            activeAddress = 0;
            currentNode += 1;
        }
        #endregion

        #region Utility
        #region LinkedList<T> manipulations
        /// <summary>
        /// Sets new.prev = first and new.next = first.next, points the old successor back at the
        /// new node, then sets first.next = new. For example, inserting B after A in A&lt;-&gt;C
        /// gives A&lt;-&gt;B&lt;-&gt;C.
        /// </summary>
        private void IncreaseDatabase(MemoryInfo firstContainer, MemoryInfo activeAddress)
        {
            activeAddress.userDataDisposed = firstContainer;
            activeAddress.activeAddress = firstContainer.activeAddress;
            activeAddress.firstContainer = this;

            if (firstContainer.activeAddress != null)
            {
                firstContainer.activeAddress.userDataDisposed = activeAddress;
            }

            firstContainer.activeAddress = activeAddress;
            currentNode += 1;
            this.activeAddress += 1;
        }

        /// <summary>
        /// Mirror of IncreaseDatabase for inserting before a node. The head pointer moves when
        /// firstContainer was the head, since nothing else would update it.
        /// </summary>
        private void DeployProject(MemoryInfo firstContainer, MemoryInfo activeAddress)
        {
            activeAddress.activeAddress = firstContainer;
            activeAddress.userDataDisposed = firstContainer.userDataDisposed;
            activeAddress.firstContainer = this;

            if (firstContainer.userDataDisposed != null)
            {
                firstContainer.userDataDisposed.activeAddress = activeAddress;
            }

            firstContainer.userDataDisposed = activeAddress;

            if (userDataDisposed == firstContainer)
            {
                userDataDisposed = activeAddress;
            }
            currentNode += 1;
            this.activeAddress += 1;
        }

        /// <summary>
        /// Joins the removed node's neighbours directly and moves the head if the node was first.
        /// The node is then cleared so that it no longer points into the list.
        /// </summary>
        private void InsertBookmark(MemoryInfo firstContainer)
        {
            var previous = firstContainer.userDataDisposed;
            var next = firstContainer.activeAddress;

            if (previous != null)
            {
                previous.activeAddress = next;
            }

            if (next != null)
            {
                next.userDataDisposed = previous;
            }

            if (userDataDisposed == firstContainer)
            {
                userDataDisposed = next;
            }

            GenerateForm(firstContainer);
            activeAddress -= 1;
            currentNode += 1;
        }

        private MemoryInfo BuildFile()
        {
            // Ends as null for an empty list, otherwise as the last node reached.
            MemoryInfo last = null;

            for (var current = Publish; current != null; current = current.ReplaceConnection)
            {
                last = current;
            }

            return last;
        }

        private void GenerateForm(MemoryInfo firstContainer)
        {
            firstContainer.firstContainer = null;
            firstContainer.activeAddress = null;
            firstContainer.userDataDisposed = null;
        }

        /// <summary>
        /// Makes the node the only element; callers use it only when the head is null.
        /// </summary>
        private void QuoteReference(MemoryInfo firstContainer)
        {
            firstContainer.firstContainer = this;
            firstContainer.activeAddress = null;
            firstContainer.userDataDisposed = null;

            userDataDisposed = firstContainer;
            currentNode += 1;
            activeAddress += 1;
        }
        #endregion
        #endregion

        #region ICollection members
        /// <summary>
        /// Writes the nodes in list order from index on; expects a MemoryInfo[] with Count free
        /// slots from there.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            var nodes = array as MemoryInfo[];
            for (var node = Publish; node != null; node = node.ReplaceConnection)
                nodes[index++] = node;
        }

        public int Count
        {
            get
            {
                return activeAddress;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return syncRoot;
            }
        }
        #endregion
        #region IEnumerable members
        public IEnumerator GetEnumerator()
        {
            return new ReferenceResolver(this);
        }

        /// <summary>
        /// Enumerator that walks the nodes from the head and detects changes through the version
        /// number.
        /// </summary>
        internal class ReferenceResolver : IEnumerator, IDisposable
        {
            #region Constructors
            internal ReferenceResolver(StubManager firstContainer)
            {
                this.list = firstContainer;
                version = firstContainer.currentNode;
                current = null;
                index = -1;
            }
            #endregion

            #region IEnumerator Members
            object IEnumerator.Current
            {
                get
                {
                    // Valid after the first MoveNext. Past the end, where index equals Count,
                    // current is null and is returned instead of throwing.
                    if (index < 0 || index > list.Count)
                    {
                        throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(794819));
                    }

                    return current;
                }
            }

            public bool MoveNext()
            {
                // Any add, remove or clear since this enumerator was created changes currentNode
                // and makes enumeration throw.
                if (version != list.currentNode)
                {
                    throw new InvalidOperationException();
                }

                if (index >= list.Count)
                {
                    return false;
                }

                // Trace for two nodes: the calls set index 0 (head, true), 1 (second node, true),
                // then 2 (null, false). Any later call returns false at the check above.
                if (++index == 0)
                {
                    current = list.Publish;
                }
                else
                {
                    current = current.ReplaceConnection;
                }

                return index < list.Count;
            }

            void IEnumerator.Reset()
            {
                // Rewinds to before the head, unless the list has changed since the enumerator was
                // created.
                if (version != list.currentNode)
                {
                    throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(795009));
                }

                index = -1;
                current = null;
            }
            #endregion

            #region IDisposable Members
            public void Dispose()
            { }
            #endregion
            #region Private Fields
            StubManager list = null;
            MemoryInfo current = null;
            int index = 0;
            int version = 0;
            #endregion
        }
        #endregion
        internal int activeAddress = 0;
        internal MemoryInfo userDataDisposed = null;
        internal int currentNode = 0;
        private readonly object syncRoot = new object();
    }
}
