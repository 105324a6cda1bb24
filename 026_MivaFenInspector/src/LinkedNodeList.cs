using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Doubly linked collection of LinkedNode nodes. A node's left is its previous link,
    /// right its next link and parent the list that owns it; first is the head.
    /// </summary>
    internal class LinkedNodeList : ICollection
    {
        internal int count;
        internal LinkedNode first;
        /// <summary>
        /// Every insert, remove and clear changes version, so enumerators created earlier can
        /// detect the change.
        /// </summary>
        internal int version;
        private readonly object syncRoot = new object();

        #region Construction

        public LinkedNodeList()
        {
        }

        /// <summary>
        /// Appends each item in order. The foreach casts every element to LinkedNode, so an element
        /// of another type throws InvalidCastException.
        /// </summary>
        public LinkedNodeList(IEnumerable items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(170));
            }

            foreach (LinkedNode item in items)
            {
                AddLast(item);
            }
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Head of the list, or null when the list is empty.
        /// </summary>
        public LinkedNode First
        {
            get { return first; }
        }

        #endregion Properties

        #region Internal and Protected Methods

        /// <summary>
        /// Inserts newNode directly after node, which must already be linked into this list.
        /// </summary>
        public void AddAfter(LinkedNode node, LinkedNode newNode)
        {
            InsertAfter(node, newNode);
        }

        /// <summary>
        /// Inserts newNode directly before node; if node is the head, newNode becomes the head.
        /// </summary>
        public void AddBefore(LinkedNode node, LinkedNode newNode)
        {
            InsertBefore(node, newNode);
        }

        /// <summary>
        /// Adds node at the front, or makes it the only node when the list is empty.
        /// </summary>
        public void AddFirst(LinkedNode node)
        {
            if (first == null)
            {
                InsertFirstNode(node);
            }
            else
            {
                InsertBefore(first, node);
            }
        }

        /// <summary>
        /// Adds node at the end. Finding the tail walks the whole list, so each append costs time
        /// in proportion to the count.
        /// </summary>
        public void AddLast(LinkedNode node)
        {
            if (first == null)
            {
                InsertFirstNode(node);
            }
            else
            {
                InsertAfter(GetLast(), node);
            }
        }

        public void Remove(LinkedNode node)
        {
            Unlink(node);
        }

        /// <summary>
        /// Removes the head and throws on an empty list.
        /// </summary>
        public void RemoveFirst()
        {
            if (first == null)
            {
                throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(121));
            }

            Unlink(first);
        }

        /// <summary>
        /// Removes the tail and throws on an empty list. Finding the tail walks the list.
        /// </summary>
        public void RemoveLast()
        {
            if (first == null)
            {
                throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(121));
            }

            Unlink(GetLast());
        }

        /// <summary>
        /// Puts newNode in the place of node: newNode is linked after node first, then node is
        /// unlinked, so its neighbours end up joined to newNode.
        /// </summary>
        public LinkedNode Replace(LinkedNode node, LinkedNode newNode)
        {
            InsertAfter(node, newNode);
            Unlink(node);
            return newNode;
        }

        /// <summary>
        /// Unlinks every node so that none keeps a reference to this list or to its neighbours.
        /// </summary>
        public void Clear()
        {
            // version keeps on increasing even if we clear the collection.
            LinkedNode node = First;
            while (node != null)
            {
                // The next node has to be read before ClearLinks clears the links of the current
                // one.
                LinkedNode next = node.Right;
                ClearLinks(node);
                node = next;
            }

            first = null;
            count = PaneManagerContextEditor.SaveLine(76);
            version = version + PaneManagerContextEditor.SaveLine(80);
        }

        #endregion Internal and Protected Methods

        #region Private Methods

        /// <summary>
        /// Both of newNode's links are set from node before node.right is overwritten.
        /// The old successor, if there is one, is pointed back at newNode.
        /// </summary>
        private void InsertAfter(LinkedNode node, LinkedNode newNode)
        {
            newNode.left = node;
            newNode.right = node.right;
            newNode.parent = this;
            if (node.right != null)
            {
                node.right.left = newNode;
            }

            node.right = newNode;
            version = version + PaneManagerContextEditor.SaveLine(84);
            count = count + PaneManagerContextEditor.SaveLine(88);
        }

        /// <summary>
        /// Mirrors InsertAfter on the other side; when node is the head, first has to move to
        /// newNode so the list stays reachable.
        /// </summary>
        private void InsertBefore(LinkedNode node, LinkedNode newNode)
        {
            newNode.right = node;
            newNode.left = node.left;
            newNode.parent = this;
            if (node.left != null)
            {
                node.left.right = newNode;
            }

            node.left = newNode;
            if (first == node)
            {
                first = newNode;
            }

            version = version + PaneManagerContextEditor.SaveLine(92);
            count = count + PaneManagerContextEditor.SaveLine(96);
        }

        /// <summary>
        /// Joins the previous and next nodes to each other, then moves the head forward when the
        /// head itself is removed.
        /// </summary>
        private void Unlink(LinkedNode node)
        {
            LinkedNode previous = node.left;
            LinkedNode next = node.right;
            if (previous != null)
            {
                previous.right = next;
            }

            if (next != null)
            {
                next.left = previous;
            }

            if (first == node)
            {
                first = next;
            }

            // The links are cleared only after they have been used to rejoin the neighbours.
            ClearLinks(node);
            count = count - PaneManagerContextEditor.SaveLine(100);
            version = version + PaneManagerContextEditor.SaveLine(104);
        }

        /// <summary>
        /// Returns the last node reached by following Right from the head, or null when the
        /// list is empty.
        /// </summary>
        private LinkedNode GetLast()
        {
            LinkedNode last = null;
            LinkedNode node = First;
            while (node != null)
            {
                last = node;
                node = node.Right;
            }

            return last;
        }

        private void ClearLinks(LinkedNode node)
        {
            node.parent = null;
            node.right = null;
            node.left = null;
        }

        /// <summary>
        /// Only used when the list is empty: node becomes the sole element with no neighbours.
        /// </summary>
        private void InsertFirstNode(LinkedNode node)
        {
            node.parent = this;
            node.right = null;
            node.left = null;
            first = node;
            version = version + PaneManagerContextEditor.SaveLine(108);
            count = count + PaneManagerContextEditor.SaveLine(112);
        }

        #endregion Private Methods

        #region Explicit Interface Methods

        /// <summary>
        /// Writes the nodes in list order starting at index; the array must be a LinkedNode[] with
        /// enough room.
        /// </summary>
        public void CopyTo(Array array, Int32 index)
        {
            LinkedNode[] nodes = array as LinkedNode[];
            LinkedNode node = First;
            while (node != null)
            {
                LinkedNode[] target = nodes;
                Int32 position = index;
                index = position + PaneManagerContextEditor.SaveLine(116);
                target[position] = node;
                node = node.Right;
            }
        }

        public Int32 Count
        {
            get { return count; }
        }

        public bool IsSynchronized
        {
            get { return 0 != 0; }
        }

        public Object SyncRoot
        {
            get { return syncRoot; }
        }

        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion Explicit Interface Methods

        #region Internal Classes

        /// <summary>
        /// Enumerator that records the list's version when it is created and stops working once the
        /// list has been modified.
        /// </summary>
        internal class Enumerator : IEnumerator, IDisposable
        {
            private LinkedNodeList owner;
            private LinkedNode current;
            private int index;
            private int version;

            internal Enumerator(LinkedNodeList list)
            {
                owner = list;
                version = list.version;
                current = null;
                index = PaneManagerContextEditor.SaveLine(2976886);
            }

            Object IEnumerator.Current
            {
                get
                {
                    if (index < PaneManagerContextEditor.SaveLine(2976850) ? PaneManagerContextEditor.SaveLine(2976854) != 0 : index > owner.Count)
                    {
                        throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(795913));
                    }

                    return current;
                }
            }

            public Boolean MoveNext()
            {
                // Any insert, remove or clear made after this enumerator was created makes it
                // throw here.
                if (version != owner.version)
                {
                    throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(796103));
                }

                if (index >= owner.Count)
                {
                    return false;
                }

                index = index + PaneManagerContextEditor.SaveLine(2976870);
                // On the first step the walk starts at the head; every later step follows the
                // current node's Right link.
                if (index == PaneManagerContextEditor.SaveLine(2976874))
                {
                    current = owner.First;
                }
                else
                {
                    current = current.Right;
                }

                return index < owner.Count;
            }

            /// <summary>
            /// Resetting after the list has been modified throws; otherwise the walk starts again
            /// from before the head.
            /// </summary>
            void IEnumerator.Reset()
            {
                if ((version == owner.version ? 1 : 0) == PaneManagerContextEditor.SaveLine(2976878))
                {
                    throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(796103));
                }

                index = PaneManagerContextEditor.SaveLine(2976882);
                current = null;
            }

            public void Dispose()
            {
            }
        }

        #endregion Internal Classes
    }
}
