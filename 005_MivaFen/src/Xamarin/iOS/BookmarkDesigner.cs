/*
 * Keeps a string-keyed tree of PdfCosObject values in one of two forms. In the flat form, the
 * root's Names array holds alternating key and value pairs. In the Kids form, nodes carry [first,
 * last] Limits. Insert, remove and lookup use the root's Names array when it exists and otherwise
 * walk Kids: inserts follow FindInsertPath and widen Limits along it, while remove and lookup
 * follow FindNodePath. To rebuild, CheckActivator flattens all pairs into the root, NavigateAction
 * sorts them, and ResolveReference regroups them into a new tree and root. Key order is ordinal
 * throughout.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class BookmarkDesigner
    {
        /// <summary>
        /// The root node. ResolveReference replaces it, so SplitClient returns a different object
        /// after a rebuild.
        /// </summary>
        private PdfCosDictionary m_pNamesDictionary;
        
        /// <summary>
        /// Starts in Kids form: a root whose Kids holds one leaf with an empty Names array and a
        /// two-entry Limits array. The first insert therefore goes through FindInsertPath and lands
        /// in that leaf.
        /// </summary>
        internal BookmarkDesigner()
        {
            PdfCosDictionaryContainer leaf = new PdfCosDictionaryContainer();
            leaf[PdfNames.Names] = new PdfCosArray();
            leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
            PdfCosArray k = new PdfCosArray();
            k.Add(leaf);

            m_pNamesDictionary = new PdfCosDictionaryContainer();
            m_pNamesDictionary[PdfNames.Kids] = k;
        }

        internal BookmarkDesigner(PdfCosDictionary dictionary)
        {
            m_pNamesDictionary = dictionary;
        }

        internal PdfCosDictionary SplitClient
        {
            get
            {
                return m_pNamesDictionary;
            }
        }
        
        /// <summary>
        /// Inserts a pair in ordinal key order. Limits on the path, the leaf included, are widened
        /// before the leaf's Names is touched. A duplicate key is added after the existing one
        /// rather than replacing it.
        /// </summary>
        internal void UncheckTemplate(string sName, PdfCosObject pObject) // insert
        {
            if (m_pNamesDictionary[PdfNames.Names] != null)
            {
                InsertName(m_pNamesDictionary[PdfNames.Names] as PdfCosArray, sName, pObject);
            }
            else
            {
                PdfCosArray kids = m_pNamesDictionary[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodes = FindInsertPath(kids, sName);

                ExtendLimits(nodes, sName);                

                PdfCosDictionary leafDictionary = nodes[nodes.Count - 1];
                
                PdfCosArray names = leafDictionary[PdfNames.Names] as PdfCosArray;

                if (names == null)
                {
                    names = new PdfCosArray();
                    leafDictionary[PdfNames.Names] = names;
                }

                InsertName(names, sName, pObject);
            }
        }

        /// <summary>
        /// Removes the first pair whose key equals sName; an absent key changes nothing. Limits are
        /// not narrowed afterwards.
        /// </summary>
        internal void AttachServer(string sName)
        {
            if (m_pNamesDictionary[PdfNames.Names] != null)
            {
                RemoveName(m_pNamesDictionary[PdfNames.Names] as PdfCosArray, sName);
            }
            else
            {
                PdfCosArray kids = m_pNamesDictionary[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodes = FindNodePath(kids, sName);

                PdfCosDictionary leafDictionary = nodes[nodes.Count - 1];

                // FindNodePath ends with null when no node's range holds the key, so nothing is
                // removed.
                if (leafDictionary != null)
                {
                    PdfCosArray names = leafDictionary[PdfNames.Names] as PdfCosArray;
                    RemoveName(names, sName);
                }
            }
        }

        /// <summary>
        /// Returns the value stored under sName. It returns null when the key is missing from the
        /// flat array or lies outside the ranges on the tree path.
        /// </summary>
        internal PdfCosObject EnableToolbar(string sName)
        {
            PdfCosObject result = null;

            if (m_pNamesDictionary[PdfNames.Names] != null)
            {
                result = FindName(m_pNamesDictionary[PdfNames.Names] as PdfCosArray, sName);
            }
            else
            {
                PdfCosArray kids = m_pNamesDictionary[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodes = FindNodePath(kids, sName);

                PdfCosDictionary leafDictionary = nodes[nodes.Count - 1];

                if (leafDictionary != null)
                {
                    PdfCosArray names = leafDictionary[PdfNames.Names] as PdfCosArray;
                    result = FindName(names, sName);
                }
            }

            return result;
        }

        /// <summary>
        /// Merges only the other tree's root-level Names into this root. Pairs are appended after
        /// the current ones without sorting, and Kids in either tree are ignored, so NavigateAction
        /// is needed to restore order.
        /// </summary>
        internal void DisposeDialog(BookmarkDesigner pNames)
        {
            PdfCosArray currentNames = m_pNamesDictionary[PdfNames.Names] as PdfCosArray;
            PdfCosArray appendingNames = pNames.SplitClient[PdfNames.Names] as PdfCosArray;

            if (appendingNames != null)
            {
                // PdfCosArray is a reference type, so both trees now share the same array object.
                if (currentNames == null)
                {
                    m_pNamesDictionary[PdfNames.Names] = appendingNames;
                }
                else
                {
                    currentNames.AddRange(appendingNames);
                }
            }
        }

        /// <summary>
        /// Scans keys at even indices for the first one ordinally greater than sName, then inserts
        /// the key and the value there. Example: [a,x,c,y] plus b stops at index 2 and gives
        /// [a,x,b,obj,c,y]. A key greater than all others lands at the end.
        /// </summary>
        private void InsertName(PdfCosArray leafNameTree, string sName, PdfCosObject pObject)
        {
            int start = 0;

            start = 0;

            while (start < leafNameTree.Length)
            {
                if (String.CompareOrdinal((leafNameTree[start] as PdfCosString).Value, sName) > 0)
                {
                    break;
                }

                start += 2;
            }

            leafNameTree.Insert(start, new PdfCosString(sName));
            leafNameTree.Insert(start + 1, pObject);
        }

        /// <summary>
        /// Removes the value at start + 1 before the key, so the key's index is still valid when it
        /// is removed.
        /// </summary>
        private void RemoveName(PdfCosArray names, string sName)
        {
            int start = 0;

            start = 0;

            while (start < names.Length)
            {
                if (String.CompareOrdinal((names[start] as PdfCosString).Value, sName) == 0)
                {
                    names.RemoveAt(start + 1);
                    names.RemoveAt(start);

                    return;
                }

                start += 2;
            }
        }

        /// <summary>
        /// Returns the value after the first equal key, or null when no key matches.
        /// </summary>
        private PdfCosObject FindName(PdfCosArray names, string sName)
        {
            PdfCosObject result = null;

            for (int i = 0; i < names.Length; i += 2)
            {
                if (String.CompareOrdinal((names[i] as PdfCosString).Value, sName) == 0)
                {
                    result = names[i + 1];
                    break;
                }
            }

            return result;
        }

        private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string sName)
        {
            List<PdfCosDictionary> list = new List<PdfCosDictionary>();
            FindInsertPath(kids, sName, list);

            return list;
        }

        /// <summary>
        /// At each level, picks the first child whose upper limit is at or above sName, or else the
        /// last child. It then descends through that child's Kids until it reaches a node without
        /// Kids, which becomes the path's last entry. Example: with children [a..f] and [g..m], h
        /// picks the second, b the first, and z falls to the last.
        /// </summary>
        private void FindInsertPath(PdfCosArray kids, string sName, List<PdfCosDictionary> pList)
        {
            PdfCosDictionary node = null;

            for (int i = 0; i < kids.Length; i++)
            {
                node = null;

                PdfCosDictionary child = kids[i] as PdfCosDictionary;

                PdfCosArray limits = child[PdfNames.Limits] as PdfCosArray;

                string sFirstName = (limits[0] as PdfCosString).Value;
                string sLastName = (limits[1] as PdfCosString).Value;

                if (String.CompareOrdinal(sName, sLastName) <= 0)
                {
                    node = child;
                }
                else
                {
                    if (i == (kids.Length - 1))
                    {
                        node = child;
                    }
                }

                if (node != null)
                {
                    pList.Add(node);

                    PdfCosArray childKids = node[PdfNames.Kids] as PdfCosArray;

                    if (childKids == null)
                    {
                        break;
                    }

                    FindInsertPath(childKids, sName, pList);

                    break;
                }
            }
        }

        /// <summary>
        /// Widens each node's Limits to include sName: the lower entry is replaced when sName sorts
        /// before it, and the upper entry when sName sorts after it. ConnectAssistant is set on
        /// each changed array. Example: [c, f] with sName a becomes [a, f].
        /// </summary>
        private void ExtendLimits(List<PdfCosDictionary> list, string sName)
        {
            for (int i = 0; i < list.Count; i++)
            {
                PdfCosArray limits = list[i][PdfNames.Limits] as PdfCosArray;

                string sFirstName = (limits[0] as PdfCosString).Value;
                string sLastName = (limits[1] as PdfCosString).Value;

                if (String.CompareOrdinal(sName, sFirstName) < 0)
                {
                    limits[0] = new PdfCosString(sName);
                    limits.ConnectAssistant = true;
                }

                if (String.CompareOrdinal(sName, sLastName) > 0)
                {
                    limits[1] = new PdfCosString(sName);
                    limits.ConnectAssistant = true;
                }
            }
        }

        private List<PdfCosDictionary> FindNodePath(PdfCosArray kids, string sName)
        {
            List<PdfCosDictionary> list = new List<PdfCosDictionary>();
            FindNodePath(kids, sName, list);
            
            return list;
        }

        /// <summary>
        /// Descends only into a child whose Limits hold sName inclusively. When no child at a level
        /// matches, null is appended, so a final null means the key is not in the tree. Example:
        /// with children [a..f] and [g..m], key ff falls between the two ranges and yields [null].
        /// </summary>
        private void FindNodePath(PdfCosArray kids, string sName, List<PdfCosDictionary> pList)
        {
            bool bFound = false;

            for (int i = 0; i < kids.Length; i++)
            {
                PdfCosDictionary child = kids[i] as PdfCosDictionary;

                PdfCosArray limits = child[PdfNames.Limits] as PdfCosArray;

                string sFirstName = (limits[0] as PdfCosString).Value;
                string sLastName = (limits[1] as PdfCosString).Value;

                if (String.CompareOrdinal(sName, sFirstName) >= 0)
                {
                    if (String.CompareOrdinal(sName, sLastName) <= 0)
                    {
                        pList.Add(child);

                        PdfCosArray childKids = child[PdfNames.Kids] as PdfCosArray;

                        if (childKids != null)
                        {
                            FindNodePath(childKids, sName, pList);
                        }

                        bFound = true;

                        break;
                    }
                }
            }

            if (!bFound)
            {
                pList.Add(null);
            }
        }

        /// <summary>
        /// Replaces the root's Names with all pairs collected depth-first and leaves the root's
        /// Kids entry in place. Because Names is now present, later insert, remove and lookup calls
        /// take the flat path.
        /// </summary>
        internal void CheckActivator()
        {
            PdfCosArray names = new PdfCosArray();
            CollectNames(names, m_pNamesDictionary);

            m_pNamesDictionary[PdfNames.Names] = names;
        }

        /// <summary>
        /// Visits a node's own pairs before its children, in Kids order. A pair is kept only when
        /// its value is a dictionary. Because count is Length / 2, an odd trailing element is
        /// skipped.
        /// </summary>
        private void CollectNames(PdfCosArray names, PdfCosDictionary node)
        {
            PdfCosArray leaf = node[PdfNames.Names] as PdfCosArray;

            if (leaf != null)
            {
                int count = leaf.Length / 2;

                for (int i = 0; i < count; i++)
                {
                    PdfCosString name = leaf[2 * i] as PdfCosString;
                    PdfCosDictionary obj = leaf[2 * i + 1] as PdfCosDictionary;

                    if (name != null && obj != null)
                    {
                        names.Add(name);
                        names.Add(obj);
                    }
                }
            }

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary child = kids[i] as PdfCosDictionary;
                    CollectNames(names, child);
                }
            }
        }

        /// <summary>
        /// The root must already hold a Names array, as it does after CheckActivator.
        /// </summary>
        internal bool NavigateEditor()
        {
            PdfCosArray array = m_pNamesDictionary[PdfNames.Names] as PdfCosArray;

            return (array.Length == 0);
        }

        /// <summary>
        /// Bubble-sorts the root's flat pairs by ordinal key, moving each key together with its
        /// value, and stops after a pass with no swap. Example: [c,1,a,2,b,3] becomes [a,2,b,3,c,1]
        /// in one pass, and a second pass with no swap ends the loop.
        /// </summary>
        internal void NavigateAction()
        {
            PdfCosArray array = (m_pNamesDictionary[PdfNames.Names] as PdfCosArray);

            bool bSorted = false;

            while (!bSorted)
            {
                bSorted = true;

                for (int i = 2; i < array.Length; i += 2)
                {
                    if (String.CompareOrdinal((array[i - 2] as PdfCosString).Value, (array[i] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject temp;

                        // swap two elements

                        temp = array[i - 2];
                        array[i - 2] = array[i];
                        array[i] = temp;

                        temp = array[i - 1];
                        array[i - 1] = array[i + 1];
                        array[i + 1] = temp;

                        bSorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a tree with at most processorSize pairs per leaf and processorSize kids per inner
        /// node. processorSize must be positive because it is used as a modulus. Names needs at
        /// least one pair, since the last leaf's Limits reads array[0].
        /// </summary>
        internal void ResolveReference(int processorSize)
        {
            PdfCosArray names = m_pNamesDictionary[PdfNames.Names] as PdfCosArray;
            int elements = names.Length / 2;

            List<PdfCosDictionaryContainer> kids = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> kidsToTheNextLevel = new List<PdfCosDictionaryContainer>();

            // leaves

            PdfCosArray array = new PdfCosArray();
            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, array });

            // At each nonzero multiple of processorSize, the full leaf is closed with Limits
            // [first key, last key], where array.Length - 2 is the index of the last key. Example:
            // 5 pairs with processorSize 2 give leaves of 2, 2 and 1 pairs.
            for (int i = 0; i < elements; i++)
            {
                if ((i != 0) && ((i % processorSize) == 0))
                {
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { array[0], array[array.Length - 2] });
                    kids.Add(node);
                    array = new PdfCosArray();
                    node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, array });
                }
                
                array.Add(names[2 * i]);
                array.Add(names[2 * i + 1]);
            }

            node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { array[0], array[array.Length - 2] });
            kids.Add(node);


            // Groups each level into parents the same way, taking Limits from the first kid's
            // lower bound and the last kid's upper bound. Example: the 3 leaves above become 2
            // parents, then 1 root.
            while (kids.Count > 1)
            {
                PdfCosArray newKids = new PdfCosArray();
                node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, newKids });

                for (int i = 0; i < kids.Count; i++)
                {
                    if ((i != 0) && ((i % processorSize) == 0))
                    {
                        PdfCosString firstName = ((newKids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                        PdfCosString lastName = ((newKids[newKids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
                        
                        node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { firstName, lastName });
                        kidsToTheNextLevel.Add(node);
                        node = null;

                        if (i < kids.Count)
                        {
                            newKids = new PdfCosArray();
                            node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, newKids });
                        }
                    }

                    newKids.Add(kids[i]);
                }

                if (node != null)
                {
                    PdfCosString firstName = ((newKids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
                    PdfCosString lastName = ((newKids[newKids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;

                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { firstName, lastName });
                    kidsToTheNextLevel.Add(node);
                }

                kids = kidsToTheNextLevel;
                kidsToTheNextLevel = new List<PdfCosDictionaryContainer>();
            }

            m_pNamesDictionary = kids[0];

            // A root that is a single leaf has its Limits set to null. A root built from Kids
            // keeps the Limits it was given.
            if (m_pNamesDictionary[PdfNames.Kids] == null)
            {
                m_pNamesDictionary[PdfNames.Limits] = null;
            }
        }
    }
}
