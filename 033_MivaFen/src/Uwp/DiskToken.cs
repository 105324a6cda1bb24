using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Encapsulates all tree operations.
    /// </summary>
    internal class DiskToken
    {
        /// <summary>
        /// Represents the root dictionary of the names tree.
        /// </summary>
        private PdfCosDictionary rootDictionary;

        internal PdfCosDictionary LoadDrive => rootDictionary;

        /// <summary>
        /// Constructs a new instance of the <see cref="DiskToken"/> class. It is intended to be used with newly created trees.
        /// </summary>
        internal DiskToken()
        {
            // The new tree starts as a root with one empty leaf kid. Its limits are empty strings,
            // so CopyNodes always finds a leaf for the first insert.
            PdfCosDictionaryContainer rootNode = new PdfCosDictionaryContainer();
            rootNode[PdfNames.Names] = new PdfCosArray();
            rootNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
            {
                new PdfCosString(""),
                new PdfCosString("")
            });

            PdfCosArray kids = new PdfCosArray();
            kids.Add(rootNode);

            rootDictionary = new PdfCosDictionaryContainer();
            rootDictionary[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="DiskToken"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary used for name tree operations.</param>
        internal DiskToken(PdfCosDictionary dictionary)
        {
            this.rootDictionary = dictionary;
        }

        /// <summary>
        /// Inserts the specified key-value pair into the names tree.
        /// </summary>
        /// <param name="key">The key with which the object is to be associated.</param>
        /// <param name="value">The value of the object.</param>
        internal void IncreaseFunction(string key, PdfCosObject value)
        {
            // Determines name tree type (leaf node or non-leaf node).
            // Leaf node has 'Names' array of the key-value pair objects.
            // Non-leaf node has 'Kids' array, which stores intermediate nodes.
            // Intermediate node has the same organization as root node.
            if (rootDictionary[PdfNames.Names] != null)
            {
                // name tree is a leaf node.
                InsertPair(rootDictionary[PdfNames.Names] as PdfCosArray, key, value);
            }
            else
            {
                // name tree is a non-leaf node. Obtains target intermediate node.
                PdfCosArray kids = rootDictionary[PdfNames.Kids] as PdfCosArray;
                // If the kids array is empty, nodeList stays empty and the indexing below throws.
                // The tree from the parameterless constructor avoids this by starting with one
                // empty leaf.
                List<PdfCosDictionary> nodeList = CopyNodes(kids, key);

                // Updates border values to include inserted key, if necessary.
                UpdateLimits(nodeList, key);

                // The deepest node collected is the one that receives the pair.
                PdfCosDictionary targetNode = nodeList[nodeList.Count - 1];

                // Obtains or create names leaf node.
                PdfCosArray names = targetNode[PdfNames.Names] as PdfCosArray;
                if (names == null)
                {
                    names = new PdfCosArray();
                    targetNode[PdfNames.Names] = names;
                }

                // Inserts key-value pair into names leaf node.
                InsertPair(names, key, value);
            }
        }

        /// <summary>
        /// Deletes the value of the specified key from the names tree.
        /// </summary>
        /// <param name="key">The key of the value to delete.</param>
        internal void DisconnectProject(string key)
        {
            // Determines name tree type (leaf node or non-leaf node).
            // Leaf node contains 'Names' array of the key-value pair objects.
            // Non-leaf node contains 'Kids' array, which stores intermediate nodes.
            // Intermediate node has the same organization as root node.
            if (rootDictionary[PdfNames.Names] != null)
            {
                // name tree is a leaf node.
                RemovePair(rootDictionary[PdfNames.Names] as PdfCosArray, key);
            }
            else
            {
                // name tree is a non-leaf node. Obtains target intermediate node.
                PdfCosArray kids = rootDictionary[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodeList = ExtractNodes(kids, key);

                PdfCosDictionary targetNode = nodeList[nodeList.Count - 1];

                // A null target means no leaf range covers the key, so removal does nothing.
                if (targetNode != null)
                {
                    PdfCosArray names = targetNode[PdfNames.Names] as PdfCosArray;

                    // Determines and removes the key-value pair in names leaf node.
                    RemovePair(names, key);
                }
            }
        }

        /// <summary>
        /// Gets the value of the specified key from the names tree.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <returns>The value whose key equals the specified key.</returns>
        internal PdfCosObject SaveIcon(string key)
        {
            PdfCosObject target = null;

            // Determines name tree type (leaf node or non-leaf node).
            // Leaf node contains 'Names' array of the key-value pair objects.
            // Non-leaf node contains 'Kids' array, which stores intermediate nodes.
            // Intermediate node has the same organization as root node.
            if (rootDictionary[PdfNames.Names] != null)
            {
                // name tree is a leaf node.
                target = FindValue(rootDictionary[PdfNames.Names] as PdfCosArray, key);
            }
            else
            {
                // name tree is a non-leaf node. Obtains target leaf node.
                PdfCosArray kids = rootDictionary[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> nodeList = ExtractNodes(kids, key);

                PdfCosDictionary targetNode = nodeList[nodeList.Count - 1];

                // If no range covers the key, target stays null and the method returns null.
                if (targetNode != null)
                {
                    PdfCosArray names = targetNode[PdfNames.Names] as PdfCosArray;

                    // Determines and gets the value from names leaf node.
                    target = FindValue(names, key);
                }
            }

            return target;
        }

        /// <summary>
        /// Merges the specified tree into the this tree.
        /// </summary>
        /// <param name="tree">The tree from which to take all key-value pairs.</param>
        internal void DeleteNetwork(DiskToken tree)
        {
            PdfCosArray names = rootDictionary[PdfNames.Names] as PdfCosArray;
            PdfCosArray sourceNames = tree.LoadDrive[PdfNames.Names] as PdfCosArray;

            if (sourceNames != null)
            {
                if (names == null)
                {
                    // The source array is attached itself, not copied, so both trees then share
                    // it.
                    rootDictionary[PdfNames.Names] = sourceNames;
                }
                else
                {
                    // Only the root Names arrays are merged, and pairs come only from a source
                    // whose root is a leaf. The result is unsorted until QuoteResource runs, and
                    // duplicate keys are kept.
                    names.AddRange(sourceNames);
                }
            }
        }

        /// <summary>
        /// Inserts the specified key-value pair into the names array.
        /// </summary>
        /// <param name="names">The array of key-value pairs.</param>
        /// <param name="key">The key with which the object is to be associated.</param>
        /// <param name="value">The value of the object.</param>
        private void InsertPair(PdfCosArray names, string key, PdfCosObject value)
        {
            int index = 0;

            // Determines where to insert key-value pair.
            for (index = 0; index < names.Length; index += 2)
            {
                // The pair goes before the first key that is strictly greater. An equal key is
                // placed after the existing one, so duplicate keys are kept rather than replaced.
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, key) > 0)
                {
                    break;
                }
            }

            // Inserts key-value pair.
            names.Insert(index, new PdfCosString(key));
            // The key is inserted first so the value ends up directly after it.
            names.Insert(index + 1, value);
        }

        /// <summary>
        /// Deletes the value associated with specified key from the names array.
        /// </summary>
        /// <param name="names">The array of key-value pairs.</param>
        /// <param name="key">The key of the value to delete.</param>
        private void RemovePair(PdfCosArray names, string key)
        {
            int index = 0;

            for (index = 0; index < names.Length; index += 2)
            {
                // Only the first matching pair is removed. A duplicate key inserted earlier stays
                // in the array.
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, key) == 0)
                {
                    // Removes key-value pair from names tree.
                    names.RemoveAt(index + 1);
                    names.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the value associated with specified key from the names array.
        /// </summary>
        /// <param name="names">The array of key-value pairs.</param>
        /// <param name="key">The key of the value to get.</param>
        /// <returns>The value associated with specified key.</returns>
        private PdfCosObject FindValue(PdfCosArray names, string key)
        {
            PdfCosObject target = null;

            for (int index = 0; index < names.Length; index += 2)
            {
                // The scan is linear and does not rely on the array being sorted. It returns the
                // first match.
                if (string.CompareOrdinal((names[index] as PdfCosString).Value, key) == 0)
                {
                    // Gets object associated with key.
                    target = names[index + 1];
                    break;
                }
            }

            return target;
        }

        /// <summary>
        /// Collects the dictionary associated with specified key and its parent dictionaries recursively.
        /// </summary>
        /// <param name="kids">The array of child dictionaries to search.</param>
        /// <param name="key">The key used to determine target dictionary.</param>
        /// <returns>The list of the dictionaries arranged according to parent-child relations.</returns>
        private List<PdfCosDictionary> CopyNodes(PdfCosArray kids, string key)
        {
            List<PdfCosDictionary> nodeList = new List<PdfCosDictionary>();

            CopyNodes(kids, key, nodeList);

            return nodeList;
        }

        /// <summary>
        /// Collects the dictionary associated with specified key and its parent dictionaries recursively.
        /// </summary>
        /// <param name="kids">The array of child dictionaries to search.</param>
        /// <param name="key">The key used to determine target dictionary.</param>
        /// <param name="nodeList">The list of the dictionaries arranged according to parent-child relations.</param>
        private void CopyNodes(PdfCosArray kids, string key, List<PdfCosDictionary> nodeList)
        {
            PdfCosDictionary target = null;

            for (int item = 0; item < kids.Length; item++)
            {
                target = null;

                PdfCosDictionary node = kids[item] as PdfCosDictionary;
                PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;

                // Determines field border values.
                string lowerLimit = (limits[0] as PdfCosString).Value;
                string upperLimit = (limits[1] as PdfCosString).Value;

                // The first kid whose upper limit is at or above the key is picked, even if the
                // key is below that kid's lower limit. UpdateLimits then widens the lower bound. A
                // key above every upper limit falls to the last kid, so insertion always finds a
                // node.
                if (string.CompareOrdinal(key, upperLimit) <= 0)
                {
                    target = node;
                }
                else if (item == kids.Length - 1)
                {
                    target = node;
                }

                if (target != null)
                {
                    nodeList.Add(target);

                    PdfCosArray childKids = target[PdfNames.Kids] as PdfCosArray;

                    // Determines whether target dictionary has child dictionary.
                    // If target dictionary has child dictionary.
                    if (childKids != null)
                    {
                        // Obtains target node recursively.
                        CopyNodes(childKids, key, nodeList);
                        // The search stops after the first chosen kid, so nodeList holds exactly
                        // one node per level, from the top down to a leaf.
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks border values of the dictionaries and update values if necessary.
        /// </summary>
        /// <param name="nodeList">The list of dictionaries.</param>
        /// <param name="key">The key which the border values must include.</param>
        private void UpdateLimits(List<PdfCosDictionary> nodeList, string key)
        {
            for (int index = 0; index < nodeList.Count; index++)
            {
                PdfCosArray limits = nodeList[index][PdfNames.Limits] as PdfCosArray;

                string lowerLimit = (limits[0] as PdfCosString).Value;
                string upperLimit = (limits[1] as PdfCosString).Value;

                // Checks the lower limit.
                if (string.CompareOrdinal(key, lowerLimit) < 0)
                {
                    limits[0] = new PdfCosString(key);
                    // The limits array is marked after its entries are replaced.
                    limits.ViewFunction = true;
                }

                // Checks the upper limit.
                if (string.CompareOrdinal(key, upperLimit) > 0)
                {
                    limits[1] = new PdfCosString(key);
                    limits.ViewFunction = true;
                }
            }
        }

        /// <summary>
        /// Extracts the dictionaries whose border range contains the specified key.
        /// </summary>
        /// <param name="kids">The array of child dictionaries to search.</param>
        /// <param name="key">The key to look for.</param>
        /// <returns>The list of extracted dictionaries.</returns>
        private List<PdfCosDictionary> ExtractNodes(PdfCosArray kids, string key)
        {
            List<PdfCosDictionary> extracts = new List<PdfCosDictionary>();

            ExtractNodes(kids, key, extracts);

            return extracts;
        }

        /// <summary>
        /// Extracts the dictionaries whose border range contains the specified key.
        /// </summary>
        /// <param name="kids">The array of child dictionaries to search.</param>
        /// <param name="key">The key to look for.</param>
        /// <param name="extracts">The list of dictionaries with parent-child relations.</param>
        private void ExtractNodes(PdfCosArray kids, string key, List<PdfCosDictionary> extracts)
        {
            bool selection = false;

            for (int index = 0; index < kids.Length; index++)
            {
                PdfCosDictionary target = kids[index] as PdfCosDictionary;
                PdfCosArray limits = target[PdfNames.Limits] as PdfCosArray;

                // Determines whether the value exists in the border range.
                string lowerLimit = (limits[0] as PdfCosString).Value;
                string upperLimit = (limits[1] as PdfCosString).Value;

                // Unlike insertion, lookup requires the key to fall inside both limits. A key
                // outside every range ends the path with null, which callers check.
                if (string.CompareOrdinal(key, lowerLimit) >= 0 && string.CompareOrdinal(key, upperLimit) <= 0)
                {
                    extracts.Add(target);

                    // Obtains target node recursively.
                    PdfCosArray childKids = target[PdfNames.Kids] as PdfCosArray;
                    if (childKids != null)
                    {
                        ExtractNodes(childKids, key, extracts);
                    }

                    selection = true;
                    break;
                }
            }

            // If the specified key isn't in any range, adds NULL to the node list.
            if (selection == false)
            {
                // A null entry marks that no node at this level covers the key. The caller only
                // inspects the last entry, so a partial path that ends in null means not found.
                extracts.Add(null);
            }
        }

        /// <summary>
        /// Removes tree-like structure.
        /// </summary>
        internal void DeployAddin()
        {
            PdfCosArray names = new PdfCosArray();

            // Every pair in the tree is gathered depth-first, root first and then kids in order.
            // Only pairs whose value is a dictionary are kept, so other value types are dropped.
            CollectNames(names, rootDictionary);

            // The existing Kids entry is not removed, so the root then has both Names and Kids.
            // Because Names wins in every lookup, the flat list takes over.
            rootDictionary[PdfNames.Names] = names;
        }

        /// <summary>
        /// Recursively extracts key-value pairs from a tree dictionary.
        /// </summary>
        /// <param name="names">The array of key-value pairs to be filled.</param>
        /// <param name="dictionary">The tree dictionary from which to extract key-value pairs.</param>
        private void CollectNames(PdfCosArray names, PdfCosDictionary dictionary)
        {
            PdfCosArray nodeNames = dictionary[PdfNames.Names] as PdfCosArray;
            if (nodeNames != null)
            {
                // If the array has an odd length, the trailing unpaired entry is ignored.
                int count = nodeNames.Length / 2;

                for (int index = 0; index < count; index++)
                {
                    PdfCosString name = nodeNames[2 * index] as PdfCosString;
                    PdfCosDictionary namedObject = nodeNames[2 * index + 1] as PdfCosDictionary;

                    if (name != null && namedObject != null)
                    {
                        names.Add(name);
                        names.Add(namedObject);
                    }
                }
            }

            PdfCosArray kids = dictionary[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    CollectNames(names, kid);
                }
            }
        }

        /// <summary>
        /// Checks whether the names array of the tree is empty.
        /// </summary>
        /// <returns>True if the names array is empty, false otherwise.</returns>
        internal bool UncheckNetwork()
        {
            PdfCosArray names = rootDictionary[PdfNames.Names] as PdfCosArray;

            // This assumes the root has a Names array, as after DeployAddin. It throws otherwise.
            return (names.Length == 0);
        }

        /// <summary>
        /// Sorts the content of the names tree in ascending order.
        /// </summary>
        internal void QuoteResource()
        {
            // Call this after DeployAddin, since it assumes the root has a Names array. If the
            // root has no Names array, names is null and the loop throws.
            PdfCosArray names = rootDictionary[PdfNames.Names] as PdfCosArray;
            bool sorted = false;

            while (sorted == false)
            {
                sorted = true;

                // This is a bubble sort over the key slots. It steps by two so each key moves
                // together with the value that follows it, which keeps the pairs aligned. Ordinal
                // comparison matches the order used for insertion and lookup. Keys that are equal
                // keep their order, because only a strictly greater key is swapped.
                for (int index = 2; index < names.Length; index += 2)
                {
                    if (string.CompareOrdinal((names[index - 2] as PdfCosString).Value, (names[index] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject temp = names[index - 2];
                        names[index - 2] = names[index];
                        names[index] = temp;
                        temp = names[index - 1];
                        names[index - 1] = names[index + 1];
                        names[index + 1] = temp;

                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the names tree.
        /// </summary>
        /// <param name="partitions">The number of key-value pairs in each name tree node.</param>
        internal void BatchBuildComponent(int partitions)
        {
            PdfCosArray names = rootDictionary[PdfNames.Names] as PdfCosArray;
            int count = names.Length / 2;

            List<PdfCosDictionaryContainer> nodeList1 = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> nodeList2 = new List<PdfCosDictionaryContainer>();

            // Builds leaf nodes.
            PdfCosArray leafNames = new PdfCosArray();
            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafNames });

            for (int index = 0; index < count; index++)
            {
                // Leaves are cut every partitions pairs, e.g. 7 pairs with partitions 3 give
                // leaves of 3, 3 and 1 pairs. A partitions value of zero makes the modulo throw
                // DivideByZeroException.
                if (index != 0 && (index % partitions) == 0)
                {
                    // A leaf's limits are its first key and its last key, which sits at Length - 2
                    // because each key is followed by its value. They are the same key objects as
                    // in the array, not copies.
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
                    nodeList1.Add(node);

                    leafNames = new PdfCosArray();
                    node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafNames });
                }

                leafNames.Add(names[2 * index]);
                leafNames.Add(names[2 * index + 1]);
            }

            // The last leaf is closed here because the loop only closes a leaf when the next one
            // starts. With an empty names array this indexes an empty leaf and throws, so the
            // caller must ensure at least one pair.
            node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
            nodeList1.Add(node);

            // Builds non-leaf nodes
            while (nodeList1.Count > 1)
            {
                PdfCosArray kids = new PdfCosArray();
                node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });

                for (int index = 0; index < nodeList1.Count; index++)
                {
                    // A parent's limits span from the lower limit of its first kid to the upper
                    // limit of its last kid. This is only correct because the input pairs were in
                    // ascending order.
                    if (index != 0 && (index % partitions) == 0)
                    {
                        PdfCosString firstName = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
                        PdfCosString lastName = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
                        node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { firstName, lastName });
                        nodeList2.Add(node);

                        node = null;

                        // This check always passes inside the loop, so a fresh parent is always
                        // open when the next kid is added.
                        if (index < nodeList1.Count)
                        {
                            kids = new PdfCosArray();
                            node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                        }
                    }

                    kids.Add(nodeList1[index]);
                }

                if (node != null)
                {
                    PdfCosString firstName = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
                    PdfCosString lastName = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { firstName, lastName });
                    nodeList2.Add(node);
                }

                nodeList1 = nodeList2;
                nodeList2 = new List<PdfCosDictionaryContainer>();
            }

            // The last remaining node becomes the root and replaces the flat dictionary. The old
            // rootDictionary object is no longer held by this instance.
            rootDictionary = nodeList1[0];

            // A root that is a leaf node keeps no 'Limits' entry.
            if (rootDictionary[PdfNames.Kids] == null)
            {
                // Setting the entry to null drops it. A root that is a leaf keeps no limits, which
                // matches how the lookup methods treat a root that has a Names array.
                rootDictionary[PdfNames.Limits] = null;
            }
        }
    }
}
