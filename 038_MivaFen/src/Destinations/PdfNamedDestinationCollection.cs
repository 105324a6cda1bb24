/*
 * Holds a document's named destinations as a list kept in step with namesArray, a flat COS array
 * of alternating name and destination entries, so item i sits at positions 2i and 2i+1. The
 * internal constructor loads entries from the catalog, either from a Dests dictionary or by
 * flattening the Names/Dests name tree, and can build a name lookup. Inserting a new item,
 * replacing or removing updates both the list and namesArray, clears the lookup and marks the
 * collection modified so SortByName will reorder it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Destinations
{
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {
        private bool isModified;

        /// <summary>
        /// Name-to-item map, built only on request at load and discarded when the items change,
        /// after which lookups scan the list.
        /// </summary>
        private Dictionary<string, PdfNamedDestination> nameLookup;

        private PdfCosArray namesArray;

        internal PdfCosArray NamesArray
        {
            get
            {
                return this.namesArray;
            }
        }

        public PdfNamedDestination this[string name]
        {
            get
            {
                PdfNamedDestination pdfNamedDestination = null;
                // With the map, a missing name returns null without scanning; without it, the
                // first item whose Name matches is returned.
                if (this.nameLookup != null)
                {
                    if (this.nameLookup.ContainsKey(name))
                    {
                        pdfNamedDestination = this.nameLookup[name];
                    }
                }
                else
                {
                    for (int i = 0; i < base.Count; i++)
                    {
                        if (base[i].Name == name)
                        {
                            pdfNamedDestination = base[i];
                            break;
                        }
                    }
                }
                return pdfNamedDestination;
            }
        }

        internal PdfNamedDestinationCollection(PdfCosDictionary catalog, bool buildLookup)
        {
            PdfCosDictionary pdfCosDictionary = catalog[PdfNames.Dests] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
                this.namesArray = new PdfCosArray();
                // A Dests dictionary has name keys, so each key is turned into a string entry to
                // match the name-tree layout.
                foreach (KeyValuePair<PdfCosName, PdfCosObject> current in pdfCosDictionary.DeployConnection)
                {
                    this.namesArray.Add(new PdfCosString(current.Key.Value));
                    this.namesArray.Add(current.Value);
                }
            }
            else
            {
                PdfCosDictionary pdfCosDictionary2 = catalog[PdfNames.Names] as PdfCosDictionary;
                if (pdfCosDictionary2 != null)
                {
                    pdfCosDictionary = (pdfCosDictionary2[PdfNames.Dests] as PdfCosDictionary);
                    if (pdfCosDictionary != null)
                    {
                        // Catalogs with neither form leave namesArray null until the next check
                        // replaces it with an empty array.
                        this.namesArray = this.FlattenNameTree(pdfCosDictionary);
                    }
                }
            }
            if (this.namesArray == null)
            {
                this.namesArray = new PdfCosArray();
            }
            int num = 0;
            for (var num2 = 0;num2 < this.namesArray.Length; num2+=2)
            {
                // A value may be a dictionary with a D entry or a bare destination array; arrays
                // are wrapped in a new dictionary so both reach the same constructor.
                PdfCosDictionary pdfCosDictionary3 = this.namesArray[num2 + 1] as PdfCosDictionary;
                if (pdfCosDictionary3 == null)
                {
                    PdfCosArray pdfCosArray = this.namesArray[num2 + 1] as PdfCosArray;
                    if (pdfCosArray != null)
                    {
                        pdfCosDictionary3 = new PdfCosDictionary();
                        pdfCosDictionary3[PdfNames.D] = pdfCosArray;
                    }
                }
                if (pdfCosDictionary3 != null)
                {
                    PdfNamedDestination pdfNamedDestination = new PdfNamedDestination(pdfCosDictionary3);
                    pdfNamedDestination.NameObject = (this.namesArray[num2] as PdfCosString);
                    // Inserted through the base class so the override does not add the pair to
                    // namesArray a second time; num counts only entries that became items.
                    base.InsertItem(num, pdfNamedDestination);
                    num++;
                }
            }
            if (buildLookup)
            {
                this.nameLookup = new Dictionary<string, PdfNamedDestination>();
                for (int i = 0; i < base.Count; i++)
                {
                    this.nameLookup[base[i].Name] = base[i];
                }
            }
            // Loading is not a change, so SortByName leaves a freshly loaded list in file order.
            this.isModified = false;
        }

        private PdfCosArray FlattenNameTree(PdfCosDictionary rootNode)
        {
            PdfCosArray pdfCosArray = new PdfCosArray();
            this.CollectNames(pdfCosArray, rootNode);
            return pdfCosArray;
        }

        private void CollectNames(PdfCosArray target, PdfCosDictionary node)
        {
            this.CollectNames(target, node, new List<PdfCosDictionary>());
        }

        private void CollectNames(PdfCosArray target, PdfCosDictionary node, List<PdfCosDictionary> visited)
        {
            // visited holds nodes by reference, so a Kids array that leads back to a node already
            // seen ends the descent instead of recursing forever.
            if (node == null || visited.Exists(v => object.ReferenceEquals(v, node)))
            {
                return;
            }
            visited.Add(node);
            PdfCosArray pdfCosArray = node[PdfNames.Names] as PdfCosArray;
            if (pdfCosArray != null)
            {
                // Pairs are read as name then value; an odd trailing element is ignored, and pairs
                // with a non-string name or a value that is neither dictionary nor array are
                // dropped.
                int count = pdfCosArray.Length / 2;
                for (var num = 0; num < count; num++)
                {
                    PdfCosString pdfCosString = pdfCosArray[2 * num] as PdfCosString;
                    PdfCosObject pdfCosObject = pdfCosArray[2 * num + 1] as PdfCosDictionary;
                    if (pdfCosObject == null)
                    {
                        pdfCosObject = (pdfCosArray[2 * num + 1] as PdfCosArray);
                    }
                    if (pdfCosString != null && pdfCosObject != null)
                    {
                        target.Add(pdfCosString);
                        target.Add(pdfCosObject);
                    }
                }
            }
            PdfCosArray pdfCosArray2 = node[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray2 != null)
            {
                // Kids are walked after the node's own Names, in array order; a kid that is not a
                // dictionary arrives as null and is skipped.
                for (var num3 = 0; num3 < pdfCosArray2.Length; num3++)
                {
                    PdfCosDictionary kidNode = pdfCosArray2[num3] as PdfCosDictionary;
                    this.CollectNames(target, kidNode, visited);
                }
            }
        }

        protected override void InsertItem(int index, PdfNamedDestination newItem)
        {
            // An item already in the list is ignored, so the same item does not appear twice.
            if (base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                if (string.IsNullOrEmpty(newItem.Name))
                {
                    // An unnamed item gets a generated name, clock ticks followed by the new
                    // count, only in namesArray; the item's own NameObject is left as it was.
                    this.namesArray.Insert(index * 2, new PdfCosString(System.DateTime.Now.Ticks.ToString() + base.Count.ToString()));
                }
                else
                {
                    this.namesArray.Insert(index * 2, newItem.NameObject);
                }
                // Placing the pair at 2*index keeps item i at positions 2i and 2i+1; e.g.
                // inserting at index 1 puts the name at 2 and the dictionary at 3, shifting later
                // pairs by two.
                this.namesArray.Insert(index * 2 + 1, newItem.CosDictionary);
                this.isModified = true;
                this.nameLookup = null;
            }
        }

        protected override void SetItem(int index, PdfNamedDestination newItem)
        {
            base.SetItem(index, newItem);
            this.namesArray[index * 2] = newItem.NameObject;
            this.namesArray[index * 2 + 1] = newItem.CosDictionary;
            this.isModified = true;
            this.nameLookup = null;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value at 2i+1 is removed first so the name at 2i keeps its position; e.g.
            // removing item 2 deletes position 5, then 4.
            this.namesArray.RemoveAt(index * 2 + 1);
            this.namesArray.RemoveAt(index * 2);
            this.isModified = true;
            this.nameLookup = null;
        }

        protected override void ClearItems()
        {
            this.namesArray.Clear();
            this.nameLookup = null;
            base.ClearItems();
        }

        /// <summary>
        /// Runs only after changes and orders names in ascending order, since a pair swaps when
        /// the earlier name is larger; each swap goes through SetItem, which updates namesArray.
        /// </summary>
        internal void SortByName()
        {
            if (this.isModified)
            {
                for (var i = 0; i < base.Count - 1; i++)
                {
                    for (var j = i + 1; j < base.Count; j++)
                    {
                        // Ordinal comparison orders by character code, so "Zeta" sorts before
                        // "alpha".
                        if (string.CompareOrdinal(base[i].Name, base[j].Name) > 0)
                        {
                            PdfNamedDestination pdfNamedDestination = base[i];
                            base[i] = base[j];
                            base[j] = pdfNamedDestination;
                        }
                    }
                }
            }
        }
    }
}
