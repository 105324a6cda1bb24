using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{ 
    /// <summary>
    /// A name tree. A node holds either Names (sorted name/object pairs) or Kids (child nodes whose
    /// Limits give their min and max names).
    /// </summary>
    internal class SymbolCollection
    {
        private PdfCosDictionary root;

        internal SymbolCollection()
        {
            PdfCosDictionary test1 = new PdfCosDictionaryContainer();
            test1[PdfNames.Names] = new PdfCosArray();
            // The new tree has one empty leaf with Limits ["", ""]. The first added name widens
            // these limits.
            test1[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });

            PdfCosArray kids = new PdfCosArray();
            kids.Add(test1);

            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        internal SymbolCollection(PdfCosDictionary root)
        {
            this.root = root;
        }

        /// <summary>
        /// Gets internal root dictionary.
        /// </summary>
        internal PdfCosDictionary ExitXmlFile
        {
            get { return root; }
        }        

        /// <summary>
        /// Adds specified name/object pair to a tree.
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <param name="obj">Object</param>
        internal void ShowEditor(string name, PdfCosObject obj)
        {
            // If the root is itself a leaf, the pair is inserted directly, and no limits are kept
            // or updated.
            if (root[PdfNames.Names] != null)
            {
                FindDevice(root[PdfNames.Names] as PdfCosArray, name, obj); 
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                // Descends to the leaf chosen for this name, then widens Limits along the whole
                // path so later searches can reach it.
                List<PdfCosDictionary> nodes = SelectPage(kids, name);
                QuoteMenu(nodes, name);

                
                // The path is never empty as long as kids has at least one entry, because the last
                // kid is chosen when the name exceeds every max.
                PdfCosDictionary temp = nodes[nodes.Count - 1];
                PdfCosArray leafs = temp[PdfNames.Names] as PdfCosArray;
                if (leafs == null)
                {
                    leafs = new PdfCosArray();
                    temp[PdfNames.Names] = leafs;
                }

                FindDevice(leafs, name, obj); 
            }
        }

        /// <summary>
        /// Removes specified name/object pair from a tree.
        /// </summary>
        /// <param name="name">Object name.</param>
        internal void ReduceSelection(string name)
        {
            if (root[PdfNames.Names] != null)
            {
                TestActivator(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodes = Find(kids, name);

                // Find appends null when a level has no range holding the name, so the last entry
                // may be null. Removal leaves the Limits unchanged.
                PdfCosDictionary temp = nodes[nodes.Count - 1];
                if (temp != null)
                {
                    PdfCosArray leafs = temp[PdfNames.Names] as PdfCosArray;
                    TestActivator(leafs, name);
                }
            }
        }

        /// <summary>
        /// Gets object with specified name.
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <returns>Object with the specified name or null if there is no such object.</returns>
        internal PdfCosObject UnregisterIcon(string name)
        {
            PdfCosObject result = null;

            if (root[PdfNames.Names] != null)
            {
                result = ToggleContext(root[PdfNames.Names] as PdfCosArray, name);
            }
            else
            {
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodes = Find(kids, name);

                PdfCosDictionary temp = nodes[nodes.Count - 1];
                if (temp != null)
                {
                    PdfCosArray leafs = temp[PdfNames.Names] as PdfCosArray;
                    result = ToggleContext(leafs, name);
                }
            }

            return result;
        }        

        /// <summary>
        /// Merges the names of the specified tree into the current name tree
        /// </summary>
        /// <param name="value">Source tree.</param>
        internal void GenerateMenuItem(SymbolCollection value)
        {
            // Only the source root's own Names are merged, and they are appended unsorted. Call
            // RegisterFile afterwards if order matters. If the current root has no Names, it takes
            // the source's array itself instead of a copy.
            PdfCosArray lhsLeafs = root[PdfNames.Names] as PdfCosArray;
            PdfCosArray rhsLeafs = value.ExitXmlFile[PdfNames.Names] as PdfCosArray;
            if (rhsLeafs != null)
            {
                if (lhsLeafs == null)
                {
                    root[PdfNames.Names] = rhsLeafs;
                }
                else
                {
                    lhsLeafs.AddRange(rhsLeafs);
                }
            }
        }

        /// <summary>
        /// Adds object to a tree.
        /// </summary>
        /// <param name="names">Name array.</param>
        /// <param name="name">Object name.</param>
        /// <param name="obj">Object.</param>
        private void FindDevice(PdfCosArray names, string name, PdfCosObject obj)
        {
            // Inserts before the first name that is greater, which keeps the array sorted in
            // ordinal order. A duplicate name is added after the existing ones instead of
            // replacing them.
            int i = 0;
            for (i = 0; i < names.Length; i += 2)
            {
                if (String.CompareOrdinal((names[i] as PdfCosString).Value, name) > 0)
                {
                    break;
                }
            }

            names.Insert(i, new PdfCosString(name));
            names.Insert(i + 1, obj);
        }

        /// <summary>
        /// Removes object from a tree.
        /// </summary>
        /// <param name="names">Name array.</param>
        /// <param name="name">Object name.</param>
        private void TestActivator(PdfCosArray names, string name)
        {
            int index = 0;
            for (index = 0; index < names.Length; index += 2)
            {
                if (String.CompareOrdinal((names[index] as PdfCosString).Value, name) == 0)
                {
                    // The value is removed first so that index still points at its name. Only the
                    // first match is removed.
                    names.RemoveAt(index + 1);
                    names.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets object from the tree.
        /// </summary>
        /// <param name="names">Name array.</param>
        /// <param name="name">Object name.</param>
        /// <returns>Object.</returns>
        private PdfCosObject ToggleContext(PdfCosArray names, string name)
        {
            PdfCosObject obj = null;
            for (int i = 0; i < names.Length; i += 2)
            {
                if (String.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
                {
                    obj = names[i + 1];
                    break;
                }
            }

            return obj;
        }
        

        /// <summary>
        /// Gets path from root node to the terminal node where the name belongs.
        /// </summary>
        /// <param name="kids">Intermediate tree node.</param>
        /// <param name="name">Object name.</param>
        /// <returns>Path from root node to terminal node.</returns>
        private List<PdfCosDictionary> SelectPage(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> result = new List<PdfCosDictionary>();
            
            
SelectPage(kids, name, result);
            
            return result;
        }

        /// <summary>
        /// Collects path from root node to the terminal node where the name belongs
        /// </summary>
        /// <param name="kids">Intermediate tree node</param>
        /// <param name="name">Object name</param>
        /// <param name="nodes">Path found from root node to terminal node</param>
        private void SelectPage(PdfCosArray kids, string name, List<PdfCosDictionary> nodes)
        {
            PdfCosDictionary temp = null;
            for (int i = 0; i < kids.Length; ++i)
            {
                temp = null;

                // A kid is chosen when the name is not above its max, or when it is the last kid,
                // so names past every range land in the rightmost subtree.
                PdfCosDictionary nextHook = kids[i] as PdfCosDictionary;
                PdfCosArray limits = nextHook[PdfNames.Limits] as PdfCosArray;

                string min = (limits[0] as PdfCosString).Value;
                string max = (limits[1] as PdfCosString).Value;

                // Locate nearest node
                if (String.CompareOrdinal(name, max) <= 0)
                {
                    temp = nextHook;
                }
                else if (i == kids.Length - 1)
                {
                    temp = nextHook;
                }

                if (temp != null)
                {
                    nodes.Add(temp);
                    
                    PdfCosArray childs = temp[PdfNames.Kids] as PdfCosArray;
                    if (childs == null)
                    {
                        break;
                    }

                    SelectPage(childs, name, nodes);
                    break;
                }
            }
        }

        /// <summary>
        /// Corrects terminal nodes bounds.
        /// </summary>
        /// <param name="nodes">Path found from root node to terminal node.</param>
        /// <param name="name">Object name.</param>
        private void QuoteMenu(List<PdfCosDictionary> nodes, string name)
        {
            for (int i = 0; i < nodes.Count; ++i)
            {
                PdfCosArray limits = nodes[i][PdfNames.Limits] as PdfCosArray;

                string min = (limits[0] as PdfCosString).Value;
                string max = (limits[1] as PdfCosString).Value;

                // Limits are changed by replacing the array entry with a new string, and
                // ExitRegistry is set on the array.
                if (String.CompareOrdinal(name, min) < 0)
                {
                    limits[0] = new PdfCosString(name);
                    limits.ExitRegistry = true;
                }

                if (String.CompareOrdinal(name, max) > 0)
                {
                    limits[1] = new PdfCosString(name);
                    limits.ExitRegistry = true;
                }
            }
        }

        /// <summary>
        /// Determines whether a specified name could be found in name tree and gets path form terminal node to root node.
        /// Path begins with root node, path ends with terminal node.
        /// </summary>
        /// <param name="kids">Intermediate tree node.</param>
        /// <param name="name">Object name.</param>
        /// <returns>Path from root node to terminal node.</returns>
        private List<PdfCosDictionary> Find(PdfCosArray kids, string name)
        {
            List<PdfCosDictionary> result = new List<PdfCosDictionary>();
           
            Find(kids, name, result);
            
            return result;
        }

        /// <summary>
        /// Determines whether a specified name could be found in name tree and gets terminal node.
        /// </summary>
        /// <param name="kids">Intermediate tree node.</param>
        /// <param name="name">Object name.</param>
        /// <param name="nodes">Stack with nodes.</param>
        private void Find(PdfCosArray kids, string name, List<PdfCosDictionary> nodes)
        {
            bool found = false;
            for (int i = 0; i < kids.Length; ++i)
            {
                PdfCosDictionary dict = kids[i] as PdfCosDictionary;
                PdfCosArray limits = dict[PdfNames.Limits] as PdfCosArray;
                string min = (limits[0] as PdfCosString).Value;
                string max = (limits[1] as PdfCosString).Value;

                // Unlike SelectPage, the name must lie within [min, max]. Names that fall between
                // kids are reported as not found.
                if (String.CompareOrdinal(name, min) >= 0)
                {
                    if (String.CompareOrdinal(name, max) <= 0)
                    {
                        nodes.Add(dict);
                        
                        PdfCosArray childs = dict[PdfNames.Kids] as PdfCosArray;
                        
                        if (childs != null)
                        {
                            Find(childs, name, nodes);
                        }
                        
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                nodes.Add(null);
            }
        }
        

        /// <summary>
        /// Creates name tree from bottom to top.
        /// </summary>
        internal void SelectMenu()
        {
            // Collects every pair from the whole tree into root's Names. The existing Kids are
            // left in place.
            PdfCosArray names = new PdfCosArray();
            CopyEmulator(names, root);
            root[PdfNames.Names] = names;
        }

        /// <summary>
        /// Copies intermediate and terminal nodes
        /// </summary>
        /// <param name="names">Array with name/object pairs</param>
        /// <param name="dictionary">Name dictionary</param>
        private void CopyEmulator(PdfCosArray names, PdfCosDictionary dictionary)
        {
            PdfCosArray ts = dictionary[PdfNames.Names] as PdfCosArray;
            
            if (ts != null)
            {
                int count = ts.Length / 2;
                for (int i = 0; i < count; ++i)
                {
                    PdfCosString name = ts[2 * i] as PdfCosString;
                    PdfCosDictionary obj = ts[2 * i + 1] as PdfCosDictionary;

                    // Only pairs whose value is a dictionary are kept. Other values are dropped.
                    if (name != null && obj != null)
                    {
                        names.Add(name);
                        names.Add(obj);
                    }
                }
            }

            PdfCosArray kids = dictionary[PdfNames.Kids] as PdfCosArray;            
            
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; ++i)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;                    
                    CopyEmulator(names, kid);
                }
            }          
        }

        /// <summary>
        /// Determines whether this instance is empty
        /// </summary>
        /// <returns>True if this instance is empty, otherwise false.</returns>
        internal bool PrintAssistant()
        {
            // Throws if the root has no Names array, for example after ReduceAspect has made a
            // Kids-only root.
            return (root[PdfNames.Names] as PdfCosArray).Length == 0;
        }

        /// <summary>
        /// Sorts all name/object pairs by name.
        /// </summary>
        internal void RegisterFile()
        {
            // A bubble sort over pairs. Names and their values are swapped together, so pairs stay
            // intact. It takes quadratic time.
            PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
            bool done = false;
            while (!done)
            {
                done = true;
                for (int i = 2; i < names.Length; i += 2)
                {
                    if (String.CompareOrdinal((names[i - 2] as PdfCosString).Value, (names[i] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject temp = names[i - 2];
                        names[i - 2] = names[i];
                        names[i] = temp;

                        temp = names[i - 1];
                        names[i - 1] = names[i + 1];
                        names[i + 1] = temp;

                        done = false;
                    }
                }
            }
        }

        /// <summary>
        /// Originates the tree.
        /// </summary>
        /// <param name="interval">Maximum node entries.</param>
        internal void ReduceAspect(int interval)
        {
            PdfCosArray names = this.root[PdfNames.Names] as PdfCosArray;
            int count = names.Length / 2;
            List<PdfCosDictionaryContainer> nodes = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> kids = new List<PdfCosDictionaryContainer>();
            
            PdfCosArray leafs = new PdfCosArray();
            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafs });
            
            // Generate terminal nodes
            for (int i = 0; i < count; ++i)
            {
                if ((i != 0) && ((i % interval) == 0))
                {
                    // A leaf's Limits use the first name and the last name (index Length-2), since
                    // names sit at even positions.
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafs[0], leafs[leafs.Length - 2] });
                    nodes.Add(node);
                    leafs = new PdfCosArray();
                    node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafs });
                }

                leafs.Add(names[2 * i]);
                leafs.Add(names[2 * i + 1]);
            }

            if (leafs.Length > 0)
            {
                node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafs[0], leafs[leafs.Length - 2] });
            }

            nodes.Add(node);

            // Generate intermediate nodes
            while (nodes.Count > 1)
            {
                PdfCosArray temp = new PdfCosArray();
                node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, temp });

                for (int i = 0; i < nodes.Count; ++i)
                {
                    if ((i != 0) && ((i % interval) == 0))
                    {
                        PdfCosString min = ((temp[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                        PdfCosString max = ((temp[temp.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                        node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { min, max });
                        kids.Add(node);
                        node = null;

                        // This is always true inside the loop, so a new node is always started.
                        if (i < nodes.Count)
                        {
                            temp = new PdfCosArray();
                            node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, temp });
                        }
                    }

                    temp.Add(nodes[i]);
                }

                if (node != null)
                {
                    PdfCosString min = ((temp[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                    PdfCosString max = ((temp[temp.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { min, max });
                    kids.Add(node);
                }

                nodes = kids;
                kids = new List<PdfCosDictionaryContainer>();
            }

            // The root becomes the single top node. With one leaf, that leaf itself is the root.
            root = nodes[0];
        }
    }
}
