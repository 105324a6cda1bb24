/*
 * Loads a document catalog's named destinations into a list and keeps a flat COS array of
 * alternating name strings and destination objects in step with it, so item i sits at array slots
 * 2i and 2i+1. Destinations come from the catalog's Dests dictionary or, if that is absent, from
 * the Dests name tree under Names, which LoadNameTree and CollectNameTreeNode flatten in tree
 * order. The overridden insert, set and remove hooks edit both the list and the array and mark the
 * collection dirty, and Sort reorders by name only after such an edit. The string indexer uses a
 * name map built once at load when one was requested, and otherwise scans the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    /// <summary>
    /// Represent a collection of named destinations.
    /// </summary>
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {
        #region Fields

        /// <summary>
        /// Set by each insert, set and remove, and reset only at the end of the constructor, so
        /// Sort leaves a freshly loaded collection in its loaded order.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Name-to-destination map filled once in the constructor when saveIndexDictionary is true.
        /// It is null otherwise, which makes the string indexer scan the list.
        /// </summary>
        private Dictionary<string, PdfNamedDestination> indexDictionary;

        /// <summary>
        /// Flat array [name0, dest0, name1, dest1, ...], exposed as CosContainer; the edit hooks
        /// write it at index*2 and index*2+1.
        /// </summary>
        PdfCosArray cosDestinations;

        #endregion

        #region Constructor

        internal PdfNamedDestinationCollection(PdfCosDictionary cosDocumentCatalog, bool saveIndexDictionary)
        {
            // A Dests dictionary directly in the catalog takes precedence over the name tree; its
            // name keys are turned into strings so both sources end up in the same flat layout.
            PdfCosDictionary names = cosDocumentCatalog[PdfNames.Dests] as PdfCosDictionary;
            if (names != null)
            {
                cosDestinations = new PdfCosArray();
                foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in names.UncheckDomain)
                {
                    cosDestinations.Add(new PdfCosString(pair.Key.Value));
                    cosDestinations.Add(pair.Value);
                }
            }
            else
            {
                PdfCosDictionary cosNames = cosDocumentCatalog[PdfNames.Names] as PdfCosDictionary;
                if (cosNames != null)
                {
                    names = cosNames[PdfNames.Dests] as PdfCosDictionary;
                    if (names != null)
                    {
                        cosDestinations = LoadNameTree(names);
                    }

                }
            }

            // If neither source is found, an empty array is used so the edit hooks always have an
            // array to write into.
            if (cosDestinations == null)
            {
                cosDestinations = new PdfCosArray();
            }

            int index = 0;

            for (int i = 0; i < cosDestinations.Length; i += 2)
            {
                // A value may already be a dictionary that holds the destination, or it may be a
                // bare destination array, which is wrapped in a new dictionary under D so
                // PdfNamedDestination always receives a dictionary. Values of any other type add
                // no item.
                PdfCosDictionary destinationRef = cosDestinations[i + 1] as PdfCosDictionary;
                if (destinationRef == null)
                {
                    PdfCosArray destination = cosDestinations[i + 1] as PdfCosArray;
                    if (destination != null)
                    {
                        destinationRef = new PdfCosDictionary();
                        destinationRef[PdfNames.D] = destination;
                    }
                }

                if (destinationRef != null)
                {
                    PdfNamedDestination namedDestination = new PdfNamedDestination(destinationRef);
                    // The pair's name string is stored in DisposeMethod, the same member that
                    // InsertItem and SetItem later write back into the even slot.
                    namedDestination.DisposeMethod = cosDestinations[i] as PdfCosString;
                    // The base insert is called directly so the overridden InsertItem doesn't add
                    // this pair to cosDestinations a second time.
                    base.InsertItem(index, namedDestination);
                    index++;
                }
            }
            if (saveIndexDictionary)
            {
                indexDictionary = new Dictionary<string, PdfNamedDestination>();
                for (int i = 0; i < this.Count; i++)
                {
                    // Assigning by key means a later destination with the same Name replaces an
                    // earlier one in the map, although both stay in the list.
                    indexDictionary[this[i].Name] = this[i];
                }
            }
            // Loading through base.InsertItem never sets this flag, and resetting it here keeps an
            // unedited document in its original order.
            isDirty = false;
        }
        #endregion

        #region Properties

        internal PdfCosArray CosContainer
        {
            get { return cosDestinations; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Collects each name/value pair of the tree rooted at cosNames into a new flat array.
        /// </summary>
        private PdfCosArray LoadNameTree(PdfCosDictionary cosNames)
        {
            PdfCosArray dests = new PdfCosArray();
            CollectNameTreeNode(dests, cosNames);
            return dests;
        }

        /// <summary>
        /// Walks the tree without recursion. An explicit stack holds the nodes still to visit, and
        /// a set of visited dictionaries skips any node reached twice, so a cyclic or shared Kids
        /// reference can't loop forever.
        /// </summary>
        private void CollectNameTreeNode(PdfCosArray dests, PdfCosDictionary node)
        {
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            pending.Push(node);
            while (pending.Count > 0)
            {
                PdfCosDictionary current = pending.Pop();
                if (current == null || !visited.Add(current))
                {
                    continue;
                }
                PdfCosArray names = current[PdfNames.Names] as PdfCosArray;
                if (names != null)
                {
                    // Leaf entries are read as pairs and an odd trailing element is dropped. A
                    // pair is kept only if its key is a string and its value is a dictionary or an
                    // array.
                    int count = names.Length / 2;
                    for (int i = 0; i < count; i++)
                    {
                        PdfCosString cosStr = names[2 * i] as PdfCosString;
                        PdfCosObject cosObj = names[2 * i + 1] as PdfCosDictionary;
                        if (cosObj == null)
                        {
                            cosObj = names[2 * i + 1] as PdfCosArray;
                        }
                        if (cosStr != null && cosObj != null)
                        {
                            dests.Add(cosStr);
                            dests.Add(cosObj);
                        }
                    }
                }
                PdfCosArray kids = current[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    // Kids are pushed last-to-first so the first kid is popped next, which keeps
                    // the output in the tree's left-to-right order: kids [A, B, C] pop as A, B, C.
                    for (int i = kids.Length - 1; i >= 0; i--)
                    {
                        PdfCosDictionary item = kids[i] as PdfCosDictionary;
                        if (item != null)
                        {
                            pending.Push(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The PdfNamedDestination to insert. The value can be null.</param>
        protected override void InsertItem(int index, PdfNamedDestination newItem)
        {
            // If the same instance is already in the list it is ignored, so no duplicate pair is
            // written.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                // An item without a name gets a generated key made from the current tick count
                // plus Count, so it still has a name string in the array.
                if (string.IsNullOrEmpty(newItem.Name))
                {
                    cosDestinations.Insert(index * 2, new PdfCosString(System.DateTime.Now.Ticks.ToString() + Count.ToString()));
                }
                else
                {
                    cosDestinations.Insert(index * 2, newItem.DisposeMethod);
                }
                // The value goes directly after its name at index*2+1, which keeps item i at slots
                // 2i and 2i+1.
                cosDestinations.Insert(index * 2 + 1, newItem.DisconnectFile);
                isDirty = true;
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null.</param>
        protected override void SetItem(int index, PdfNamedDestination newItem)
        {
            base.SetItem(index, newItem);
            // Both slots of the pair are overwritten in place, so the array length and the
            // positions of other pairs don't change.
            cosDestinations[index * 2] = newItem.DisposeMethod;
            cosDestinations[index * 2 + 1] = newItem.DisconnectFile;
            isDirty = true;
        }

        /// <summary>
        /// Removes the element at the specified index of the System.Collections.ObjectModel.Collection`1.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value slot is removed before the name slot. Removing 2i first would shift the
            // value down to 2i, and the second call would then delete the next item's name.
            cosDestinations.RemoveAt(index * 2 + 1);
            cosDestinations.RemoveAt(index * 2);
            isDirty = true;
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Empties the array together with the list; isDirty is left as it was.
            cosDestinations.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Only reorders after an edit; the comparison swaps when the earlier name is larger, so
        /// names end up in ascending order, and each swap goes through SetItem so the array
        /// follows.
        /// </summary>
        internal void Sort()
        {
            if (isDirty)
            {
                for (int i = 0; i < Count - 1; i++)
                {
                    for (int j = i + 1; j < Count; j++)
                    {
                        // Ordinal comparison orders by character code, so 'Z' (90) sorts before
                        // 'a' (97). Each swap is two indexer assignments through SetItem; for
                        // example, names [c, a, b] become [a, c, b] and then [a, b, c].
                        if (string.CompareOrdinal(this[i].Name, this[j].Name) > 0)
                        {
                            PdfNamedDestination t = this[i];
                            this[i] = this[j];
                            this[j] = t;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the named destination with the specified name.
        /// </summary>
        /// <param name="name">The name of the destination.</param>
        /// <returns>The named destination or null if it does not exist.</returns>
        public PdfNamedDestination this[string name]
        {
            get
            {
                PdfNamedDestination item = null;
                // With a map, lookup is by key and a missing name returns null. Without one, the
                // first item whose Name equals name is returned.
                if (indexDictionary != null)
                {
                    if (indexDictionary.ContainsKey(name))
                    {
                        item = indexDictionary[name];
                    }
                }
                else
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Name == name)
                        {
                            item = this[i];
                            break;
                        }
                    }
                }
                return item;
            }
        }
        #endregion
    }
}
