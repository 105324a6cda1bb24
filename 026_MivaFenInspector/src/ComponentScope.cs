/*
 * Builds an ordered list of AddinSite entries from a catalog's name data and keeps up to three
 * views of it in step: the list itself, the flat names array of alternating key and value slots,
 * and an optional name-to-entry dictionary. The constructor gets the pairs either directly from a
 * nodeMap entry or by walking a tree found under firstLine, then wraps each usable value as an
 * entry. The Collection overrides carry each later insert, replace, remove and clear into names
 * and the dictionary, and edits to entry i go to slots 2i and 2i+1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Collection of named entries read from a document's name tree.
    /// </summary>
    public class ComponentScope : Collection<AddinSite>
    {
        /// <summary>
        /// Name index, built only when the constructor is asked to index by name; every method
        /// checks it for null before using it.
        /// </summary>
        Dictionary<string, AddinSite> lookup;
        /// <summary>
        /// Flat pair list: a key at each even slot and its value at the following odd slot.
        /// </summary>
        WindowInfo names;

        internal ComponentScope(FormSet catalog, bool indexByName)
        {
            // A direct nodeMap entry takes priority; the firstLine tree is read only when it is
            // absent.
            FormSet destinations = catalog[TextFileConverter.nodeMap] as FormSet;
            if (destinations != null)
            {
                names = new WindowInfo();
                foreach (KeyValuePair<ImageLayout, FormToken> entry in destinations.ListPackage)
                {
                    // Each key becomes a new IconInvoker built from the key's ReduceImage, and its
                    // value follows it, giving the key-then-value layout the loop below expects.
                    names.ConnectDirectory(new IconInvoker(entry.Key.ReduceImage));
                    names.ConnectDirectory(entry.Value);
                }
            }
            else
            {
                FormSet nameDictionary = catalog[TextFileConverter.firstLine] as FormSet;
                if (nameDictionary != null)
                {
                    destinations = nameDictionary[TextFileConverter.nodeMap] as FormSet;
                    if (destinations != null)
                    {
                        names = UnregisterDirectory(destinations);
                    }
                }
            }

            // With neither source present, the collection starts empty but still has a names list
            // for later inserts to write into.
            if (names == null)
            {
                names = new WindowInfo();
            }

            int index = 0;
            // Steps two slots at a time; a pair whose value is neither a FormSet nor a WindowInfo
            // is skipped without advancing index.
            for (int i = 0; i < names.FormatEditor; i += 2)
            {
                FormSet value = names[i + 1] as FormSet;
                if (value == null)
                {
                    WindowInfo array = names[i + 1] as WindowInfo;
                    if (array != null)
                    {
                        // A bare array value is wrapped in a new FormSet under sessionInitialized,
                        // so every entry is built from a FormSet.
                        value = new FormSet();
                        value[TextFileConverter.sessionInitialized] = array;
                    }
                }

                if (value != null)
                {
                    AddinSite site = new AddinSite(value);
                    site.UnregisterComponent = names[i] as IconInvoker;
                    // Calls the base insert directly, because the override would write the pair
                    // into names again.
                    base.InsertItem(index, site);
                    index++;
                }
            }

            if (indexByName)
            {
                lookup = new Dictionary<string, AddinSite>();
                for (int i = 0; i < Count; i++)
                {
                    // If two entries share a name, the later one overwrites the earlier, so the
                    // index points to the last.
                    lookup[base[i].DisconnectConnection] = base[i];
                }
            }
        }

        /// <summary>
        /// Returns the same names object the collection edits, not a copy.
        /// </summary>
        internal WindowInfo ReplaceFile
        {
            get
            {
                return names;
            }
        }

        private WindowInfo UnregisterDirectory(FormSet root)
        {
            WindowInfo result = new WindowInfo();
            JoinControl(result, root);
            return result;
        }

        private void JoinControl(WindowInfo result, FormSet node)
        {
            // Uses an explicit stack instead of recursion, so a deep tree cannot overflow the call
            // stack.
            Stack<FormSet> pending = new Stack<FormSet>();
            List<FormSet> visited = new List<FormSet>();
            pending.Push(node);

            while (pending.Count > 0)
            {
                FormSet current = pending.Pop();
                // Null children are skipped here, and the visited check stops a node reached
                // twice, or through a cycle, from adding its pairs again.
                if (current == null || ContainsNode(visited, current))
                {
                    continue;
                }
                visited.Add(current);

                WindowInfo pairs = current[TextFileConverter.firstLine] as WindowInfo;
                if (pairs != null)
                {
                    // Integer division drops a trailing unpaired element; for 5 elements, 2 pairs
                    // are read.
                    int pairCount = pairs.FormatEditor / 2;
                    for (int i = 0; i < pairCount; i++)
                    {
                        IconInvoker key = pairs[2 * i] as IconInvoker;
                        FormToken value = pairs[2 * i + 1] as FormSet;
                        if (value == null)
                        {
                            value = pairs[2 * i + 1] as WindowInfo;
                        }

                        // A pair is copied only when both its key and its value have a usable
                        // type.
                        if (key != null && value != null)
                        {
                            result.ConnectDirectory(key);
                            result.ConnectDirectory(value);
                        }
                    }
                }

                WindowInfo kids = current[TextFileConverter.keywordsList] as WindowInfo;
                if (kids != null)
                {
                    // Children are pushed last to first so the first child is popped first, which
                    // keeps the output in left-to-right depth-first order.
                    for (int i = kids.FormatEditor - 1; i >= 0; i--)
                    {
                        pending.Push(kids[i] as FormSet);
                    }
                }
            }
        }

        private static bool ContainsNode(List<FormSet> nodes, FormSet node)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                // Compares by reference, so two distinct nodes with equal contents both count as
                // unvisited.
                if (object.ReferenceEquals(nodes[i], node))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void InsertItem(int index, AddinSite newItem)
        {
            // An item already in the collection is ignored, so nothing is added to names or the
            // index.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                if (lookup != null && newItem.DisconnectConnection != null)
                {
                    lookup[newItem.DisconnectConnection] = newItem;
                }
                if (string.IsNullOrEmpty(newItem.DisconnectConnection))
                {
                    // An entry with no name gets a generated key made of the current tick count
                    // followed by Count; Count already includes the new item here.
                    names.IncreaseBuilder(index * 2, new IconInvoker(DateTime.Now.Ticks.ToString() + Count.ToString()));
                }
                else
                {
                    // Inserting at index 2 places the key at slot 4 and the value at slot 5,
                    // shifting later pairs right by two.
                    names.IncreaseBuilder(index * 2, newItem.UnregisterComponent);
                }
                names.IncreaseBuilder(index * 2 + 1, newItem.RegisterResource);
            }
        }

        protected override void SetItem(int index, AddinSite newItem)
        {
            AddinSite oldItem = base[index];
            // The old item is replaced before DropName runs, so DropName's rescan for a same-named
            // fallback cannot find it.
            base.SetItem(index, newItem);
            DropName(oldItem);
            if (lookup != null && newItem.DisconnectConnection != null)
            {
                lookup[newItem.DisconnectConnection] = newItem;
            }
            names[index * 2] = newItem.UnregisterComponent;
            names[index * 2 + 1] = newItem.RegisterResource;
        }

        /// <summary>
        /// Removes from the list first so DropName's rescan sees only the remaining entries.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            AddinSite removed = base[index];
            base.RemoveItem(index);
            DropName(removed);
            // The value slot is removed before the key slot: removing slot 2i first would shift
            // the value down into it. For index 1, slot 3 goes, then slot 2.
            names.EditImage(index * 2 + 1);
            names.EditImage(index * 2);
        }

        protected override void ClearItems()
        {
            names.AddQueue();
            base.ClearItems();
            if (lookup != null)
            {
                lookup.Clear();
            }
        }

        private void DropName(AddinSite item)
        {
            // Removes an item's name from the index only when the index currently points to that
            // exact instance.
            AddinSite current;
            if (lookup == null || item == null || item.DisconnectConnection == null)
            {
                return;
            }
            if (lookup.TryGetValue(item.DisconnectConnection, out current) && object.ReferenceEquals(current, item))
            {
                lookup.Remove(item.DisconnectConnection);
                // Falls back to the last remaining entry with the same name, matching the
                // last-wins rule the constructor uses. With A and B both named x and x mapped to
                // B, dropping B maps x to A.
                for (int i = Count - 1; i >= 0; i--)
                {
                    if (base[i].DisconnectConnection == item.DisconnectConnection)
                    {
                        lookup[item.DisconnectConnection] = base[i];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the entries by name.
        /// </summary>
        internal void DetachDirectory()
        {
            // Bubble sort: passes repeat until one makes no swap, and with fewer than two entries
            // the loop body never runs.
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < Count - 1; i++)
                {
                    // Uses string.CompareTo, which is culture-sensitive, and a null name on the
                    // left throws.
                    if (base[i].DisconnectConnection.CompareTo(base[i + 1].DisconnectConnection) > 0)
                    {
                        AddinSite item = base[i];
                        // Assigning through base[i] goes to the SetItem override, so each swap
                        // also moves the name pairs and updates the index.
                        base[i] = base[i + 1];
                        base[i + 1] = item;
                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the entry with the specified name, or null if there is none.
        /// </summary>
        [IndexerName("ClearFile")]
        public AddinSite this[string name]
        {
            get
            {
                AddinSite result = null;
                // With an index, a duplicated name gives the last entry added; without one, the
                // scan below returns the first match.
                if (lookup != null)
                {
                    if (lookup.ContainsKey(name))
                    {
                        result = lookup[name];
                    }
                }
                else
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (base[i].DisconnectConnection == name)
                        {
                            result = base[i];
                            break;
                        }
                    }
                }
                return result;
            }
        }
    }
}
