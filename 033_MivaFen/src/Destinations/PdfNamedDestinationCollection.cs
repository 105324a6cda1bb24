/*
 * Loads the named destinations of a document catalog into a list and keeps a flat array of
 * alternating name and dictionary objects in step with it. The constructor reads either the
 * catalog's Dests dictionary or the Dests name tree under Names, flattens it into that array and
 * creates one PdfNamedDestination per usable pair, optionally indexing them by name. The
 * overridden insert, set and remove methods mirror each list edit into the array at positions 2k
 * and 2k+1 and drop the name index. RegisterView sorts by name after edits, and CloseConnection
 * exposes the array.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Destinations
{

    /// <summary>
    /// Represents collection of PdfNamedDestination objects.
    /// </summary>
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {
        internal PdfNamedDestinationCollection(PdfCosDictionary catalog, bool buildIndex)
        {

            // A Dests dictionary in the catalog takes precedence, and the name tree under Names is
            // read only when it is absent. Each key becomes a string object, so both sources give
            // the same pair layout.
            PdfCosDictionary dictDests = catalog[PdfNames.Dests] as PdfCosDictionary;
            if (dictDests != null)
            {

                namesArray = new PdfCosArray();

                foreach (var kvp in dictDests.JoinResource)
                {
                    namesArray.Add(new PdfCosString(kvp.Key.Value));
                    namesArray.Add(kvp.Value);
                }

            }
            else
            {
                PdfCosDictionary namesDictionary = catalog[PdfNames.Names] as PdfCosDictionary;

                if (namesDictionary != null)
                {
                    dictDests = namesDictionary[PdfNames.Dests] as PdfCosDictionary;

                    if (dictDests != null)
                    {
                        namesArray = FlattenNameTree(dictDests);

                    }
                }
            }

            // When neither source is present, an empty array is used, so later edits never meet a
            // null array.
            if (namesArray == null)
            {
                namesArray = new PdfCosArray();
            }


            int index = 0;
            for (int i = 0; i < namesArray.Length; i = i + 2)
            {
                // Values that are neither dictionaries nor arrays are skipped. A bare array is
                // wrapped in a new dictionary under PdfNames.D, so every item has the same shape.
                PdfCosDictionary destDictionary = namesArray[i + 1] as PdfCosDictionary;
                if (destDictionary == null)
                {
                    PdfCosArray destArray = namesArray[i + 1] as PdfCosArray;
                    if (destArray != null)
                    {
                        destDictionary = new PdfCosDictionary();
                        destDictionary[PdfNames.D] = destArray;
                    }
                }

                if (destDictionary != null)
                {
                    PdfNamedDestination namedDestination = new PdfNamedDestination(destDictionary);
                    // The name is assigned here because the dictionary constructor does not set
                    // it. Both sources store names as string objects at even positions.
                    namedDestination.ExtractResource = namesArray[i] as PdfCosString;
                    // base.InsertItem bypasses the override, which would otherwise add the pair to
                    // namesArray a second time.
                    base.InsertItem(index, namedDestination);
                    index++;
                }
            }

            if (buildIndex)
            {
                // When two entries share a name, the later one overwrites the earlier one in the
                // index.
                nameIndex = new Dictionary<string, PdfNamedDestination>();

                for (int i = 0; i < Count; i++)
                {
                    nameIndex[this[i].Name] = this[i];
                }

            }

            // Loading does not count as an edit, so RegisterView leaves an unmodified list in file
            // order.
            isModified = false;

        }

        /// <summary>
        /// Gets Cos object.
        /// </summary>
        internal PdfCosArray CloseConnection { get => namesArray; }

        PdfCosArray FlattenNameTree(PdfCosDictionary treeRoot)
        {

            PdfCosArray namesArray = new PdfCosArray();

            CollectNames(namesArray, treeRoot);

            return namesArray;
        }

        void CollectNames(PdfCosArray result, PdfCosDictionary node)
        {

            // Iterative depth-first walk. The visited set compares by reference, so a node reached
            // twice through shared or cyclic Kids is processed once and the loop ends.
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>(ReferenceEqualityComparer.Instance);

            pending.Push(node);

            while (pending.Count > 0)
            {
                PdfCosDictionary current = pending.Pop();

                if (!visited.Add(current))
                {
                    continue;
                }

                CollectNodeNames(result, current);

                if (current[PdfNames.Kids] is PdfCosArray kidsArray)
                {

                    // Kids are pushed last to first so the first kid is popped next, which keeps
                    // names in tree order: for Kids [A, B], A and its subtree are collected before
                    // B.
                    for (int i = kidsArray.Length - 1; i >= 0; i--)
                    {
                        PdfCosDictionary childTreeNode = kidsArray[i] as PdfCosDictionary;
                        if (childTreeNode != null)
                        {
                            pending.Push(childTreeNode);
                        }
                    }

                }
            }

        }

        void CollectNodeNames(PdfCosArray result, PdfCosDictionary node)
        {

            if (node[PdfNames.Names] is PdfCosArray namesArray)
            {

                // Integer division drops an unpaired trailing element, so five elements give two
                // pairs.
                int count = namesArray.Length / 2;

                for (int i = 0; i < count; i++)
                {
                    PdfCosString name = namesArray[2 * i] as PdfCosString;

                    PdfCosObject value = namesArray[2 * i + 1] as PdfCosDictionary;
                    if (value == null)
                    {
                        value = namesArray[2 * i + 1] as PdfCosArray;
                    }

                    // Pairs whose key is not a string, or whose value is neither a dictionary nor
                    // an array, are dropped.
                    if (name != null && value != null)
                    {
                        result.Add(name);
                        result.Add(value);
                    }
                }

            }

        }

        #region Inherited members

        protected override void InsertItem(int index, PdfNamedDestination newItem)
        {
            // Adding an object already in the list is silently ignored.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);


                if (string.IsNullOrEmpty(newItem.Name))
                {
                    // A nameless item is stored under a key made from the tick count followed by
                    // the current count.
                    namesArray.Insert(index * 2, new PdfCosString(System.DateTime.Now.Ticks.ToString() + Count.ToString()));
                }
                else
                {
                    namesArray.Insert(index * 2, newItem.ExtractResource);
                }

                // Example: inserting at index 1 into two items puts the name at position 2 and the
                // dictionary at 3, shifting the old second pair to 4 and 5.
                namesArray.Insert(index * 2 + 1, newItem.RegisterView);
                isModified = true;
                nameIndex = null;
            }
        }

        protected override void SetItem(int index, PdfNamedDestination newItem)
        {
            base.SetItem(index, newItem);
            namesArray[index * 2] = newItem.ExtractResource;
            namesArray[index * 2 + 1] = newItem.RegisterView;
            isModified = true;
            nameIndex = null;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value slot is removed first, so the name slot is still at 2 times index when it
            // is removed.
            namesArray.RemoveAt(index * 2 + 1);
            namesArray.RemoveAt(index * 2);
            isModified = true;
            nameIndex = null;
        }

        protected override void ClearItems()
        {
            namesArray.Clear();
            base.ClearItems();
            nameIndex = null;
        }


        #endregion

        /// <summary>
        /// Each swap below goes through the indexer, which calls SetItem, so namesArray pairs move
        /// with the items and isModified stays set.
        /// </summary>
        internal void RegisterView()
        {
            if (isModified)
            {

                // Runs only after edits; pairs are swapped so the list ends up in ascending name
                // order.
                for (int i = 0; i < Count - 1; i++)
                {
                    for (int j = i + 1; j < Count; j++)
                    {
                        // String.CompareTo uses the current culture's ordering.
                        if (this[i].Name.CompareTo(this[j].Name) > 0)
                        {
                            PdfNamedDestination temp = this[i];
                            this[i] = this[j];
                            this[j] = temp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets PdfNamedDestination object by name.
        /// </summary>
        /// <param name="name">Name of PdfNamedDestination object.</param>
        public PdfNamedDestination this[string name]
        {

            get
            {
                PdfNamedDestination destination = null;

                // With an index the lookup is a dictionary hit; without one, the first match in
                // list order is returned. Either way an unknown name returns null.
                if (nameIndex != null)
                {
                    if (nameIndex.ContainsKey(name))
                    {
                        destination = nameIndex[name];
                    }
                }
                else
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Name == name)
                        {
                            destination = this[i];
                            break;
                        }

                    }
                }

                return destination;

            }
        }

        /// <summary>
        /// Set by every insert, set or remove and cleared only at load. It gates the sort in
        /// RegisterView.
        /// </summary>
        bool isModified;

        Dictionary<string, PdfNamedDestination> nameIndex;

        PdfCosArray namesArray;
    }
}
