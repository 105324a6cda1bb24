/*
 * Loads a document's named destinations into a list of PdfNamedDestination items and keeps
 * dataArray, a flat array of alternating name strings and destination objects, in step with that
 * list. The constructor reads either the catalog's Dests dictionary or the Dests name tree under
 * Names, walking the tree depth-first, and then wraps each value as an item. The overridden
 * insert, set, remove and clear methods copy every list change into dataArray at position index *
 * 2 and drop the optional name lookup. Insert, set and remove also mark the collection modified.
 * SelectActivator sorts the items by name once such a change has been made, and the string indexer
 * finds an item through the lookup or by a linear scan.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {
        /// <summary>
        /// Set by each insert, set and remove after loading; SelectActivator sorts only while it is
        /// true.
        /// </summary>
        private bool modified;
        /// <summary>
        /// Built only when the constructor is asked for it; any later edit sets it to null, and the
        /// string indexer then falls back to a linear scan.
        /// </summary>
        private Dictionary<string, PdfNamedDestination> dict;
        /// <summary>
        /// Holds pairs of name and destination, so item i sits at positions 2i and 2i+1.
        /// </summary>
        private PdfCosArray dataArray;

        internal PdfNamedDestinationCollection(PdfCosDictionary catalog, bool createDictionaryMappings)
        {
            PdfCosDictionary dests = catalog[PdfNames.Dests] as PdfCosDictionary;

            if (dests != null)
            {
                // In the Dests dictionary form, each key becomes a string followed by its value,
                // in the dictionary's enumeration order.
                dataArray = new PdfCosArray();
                foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in dests.CloseFunction)
                {
                    dataArray.Add(new PdfCosString(entry.Key.Value));
                    dataArray.Add(entry.Value);
                }
            }
            else
            {
                // Without a Dests dictionary, the destinations come from the Dests name tree under
                // the catalog's Names dictionary.
                PdfCosDictionary destsMap = catalog[PdfNames.Names] as PdfCosDictionary;
                if (destsMap != null)
                {
                    dests = destsMap[PdfNames.Dests] as PdfCosDictionary;
                    if (dests != null)
                        dataArray = LoadNameTree(dests);
                }
            }

            // When neither source is present, an empty array is used so the edit methods always
            // have an array to write into.
            if (dataArray == null)          
                dataArray = new PdfCosArray();
            int count = 0;
            for (int i = 0; i < dataArray.Length; i += 2)
            {
                PdfCosDictionary destDictionary = dataArray[i+1] as PdfCosDictionary;
                if (destDictionary == null)
                {
                    // A bare destination array is wrapped in a new dictionary under the D key so
                    // every item is built from a dictionary; a value of any other type produces no
                    // item.
                    PdfCosArray array = dataArray[i + 1] as PdfCosArray;
                    if (array != null)
                    {
                        destDictionary = new PdfCosDictionary();
                        destDictionary[PdfNames.D] = array;
                    }
                }

                if (destDictionary != null)
                {
                    PdfNamedDestination namedDest = new PdfNamedDestination(destDictionary);
                    namedDest.CheckBuilder = dataArray[i] as PdfCosString;
                    // Calls the base method directly so that loading neither inserts a second copy
                    // of the pair into dataArray nor marks the collection modified.
                    base.InsertItem(count, namedDest);
                    ++count;
                }
            }

            if (createDictionaryMappings)
            {
                // If two items share a name, the later one overwrites the earlier, so the lookup
                // returns the last.
                dict = new Dictionary<string, PdfNamedDestination>();
                for (int i = 0; i < Count; i++)
                    dict[this[i].Name] = this[i];
            }

            modified = false;
        }

        internal PdfCosArray AttachEmulator
        {
            get { return dataArray; }
        }

        private PdfCosArray LoadNameTree(PdfCosDictionary catalog)
        {
            PdfCosArray resultArray = new PdfCosArray();
            this.CollectNameTreeEntries(resultArray, catalog);
            return resultArray;
        }

        private void CollectNameTreeEntries(PdfCosArray resultArray, PdfCosDictionary catalog)
        {
            // Iterative depth-first walk; the visited set stops a Kids cycle or a shared node from
            // being read twice.
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            pending.Push(catalog);

            while (pending.Count > 0)
            {
                PdfCosDictionary node = pending.Pop();
                if (node == null || !visited.Add(node))
                    continue;

                CollectNodeEntries(resultArray, node);

                // Kids are pushed last to first so they pop in array order: Kids [A, B, C] push C,
                // B, A and A is read first, which keeps the tree's left-to-right name order.
                PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                    for (int i = kids.Length - 1; i >= 0; i--)
                    {
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                        if (kid != null)
                            pending.Push(kid);
                    }
            }
        }

        private void CollectNodeEntries(PdfCosArray resultArray, PdfCosDictionary catalog)
        {
            PdfCosArray destsArray = catalog[PdfNames.Names] as PdfCosArray;
            if (destsArray != null)
            {
                // An odd trailing element is ignored: a Names array of length 5 gives 2 pairs.
                int count = destsArray.Length / 2;
                for (int i = 0; i < count; i++)
                {
                    PdfCosObject currentDestObject;
                    PdfCosArray currentDestArray;

                    PdfCosString currentDestName = destsArray[2 * i] as PdfCosString;

                    currentDestObject = destsArray[2 * i + 1] as PdfCosDictionary;

                    if (currentDestObject == null)
                    {
                        currentDestArray = destsArray[2 * i + 1] as PdfCosArray;
                        currentDestObject = currentDestArray;
                    }

                    // Pairs whose key is not a string, or whose value is neither a dictionary nor
                    // an array, are skipped.
                    if (currentDestName != null && currentDestObject != null)
                    {
                        resultArray.Add(currentDestName);
                        resultArray.Add(currentDestObject);
                    }
                }
            }
        }

        protected override void InsertItem(int index, PdfNamedDestination newItem)
        {
            // An item already in the list is ignored without error.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                // An unnamed item gets a generated name from the current tick count and the new
                // Count, so it still has a key in dataArray.
                if (string.IsNullOrEmpty(newItem.Name))
                    newItem.CheckBuilder = new PdfCosString(DateTime.Now.Ticks.ToString() + Count.ToString());
                // The pair goes in at index * 2 so dataArray stays aligned with the list.
                dataArray.Insert(index * 2, newItem.CheckBuilder);
                dataArray.Insert(index * 2 + 1, newItem.SelectActivator);
                modified = true;
                dict = null;
            }
        }

        protected override void SetItem(int index, PdfNamedDestination newItem)
        {
            base.SetItem(index, newItem);
            dataArray[index * 2] = newItem.CheckBuilder;
            dataArray[index * 2 + 1] = newItem.SelectActivator;
            modified = true;
            dict = null;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value at 2i+1 is removed before the name at 2i, so the second removal still hits
            // the right slot.
            dataArray.RemoveAt(index * 2 + 1);
            dataArray.RemoveAt(index * 2);
            modified = true;
            dict = null;
        }

        protected override void ClearItems()
        {
            // Empties both stores together; the modified flag is left as it was.
            dataArray.Clear();
            base.ClearItems();
            dict = null;
        }

        internal void SelectActivator()
        {
            // Exchange sort by ordinal comparison, so uppercase sorts before lowercase ("Z" before
            // "a"). Each swap goes through the indexer and SetItem, which rewrites the matching
            // pairs in dataArray.
            if (modified)
                for (int i = 0; i < Count - 1; i++)
                    for (int j = i + 1; j < Count; j++)
                        if (string.CompareOrdinal(this[i].Name, this[j].Name) > 0)
                        {
                            PdfNamedDestination temp = this[i];
                            this[i] = this[j];
                            this[j] = temp;
                        }
        }

        public PdfNamedDestination this[string name]
        {
            get
            {
                PdfNamedDestination dest = null;

                // Returns null when no item has the name; without the lookup, the first match in
                // list order wins.
                if (dict != null)
                {
                    if (dict.ContainsKey(name))
                        dest = dict[name];
                }
                else
                {
                    for (int i = 0; i < Count; i++)
                        if (this[i].Name == name)
                        {
                            dest = this[i];
                            break;
                        }
                }

                return dest;
            }
        }

    }
}
