/*
 * Maintains a PDF name tree whose root dictionary holds either a flat Names array of alternating
 * key strings and values, or a Kids array of nodes bounded by Limits pairs. Register,
 * DeployDatabase and AddOutline insert, remove and look up a key, with keys compared ordinally.
 * They work on the root's Names directly when present and otherwise walk Kids by Limits.
 * ReplaceGroup, ListPage, FindPlugin and DisableDevice rebuild the tree: they gather every pair
 * into the root's Names, merge in another tree's root pairs, sort them, and then repack them into
 * a balanced tree. DisableDevice takes Limits from the first and last keys of each group, so the
 * pairs must already be sorted when it runs.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    class ConnectionSettings
    {
        /// <summary>
        /// Root dictionary of the tree. DisableDevice replaces it with a newly built root, so
        /// CloneDirectory must be read again after that call.
        /// </summary>
        private PdfCosDictionary syncObjectHandle;
        /// <summary>
        /// Builds a root with one Kids entry: a leaf with an empty Names array and a two-string
        /// Limits array. This sends Register down the Kids path, where it always finds that single
        /// leaf.
        /// </summary>
        internal ConnectionSettings()
        {
            PdfCosDictionaryContainer files = new PdfCosDictionaryContainer();                                                                        

            files[PdfNames.Names] = new PdfCosArray();                                                                                                                                                                    
                                                                            
            files[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]                                       
            {                                                                                       
            new PdfCosString(""),                                                                                     
            new PdfCosString("")                                                                                      
            });                                                                                         
                                                                            
            PdfCosArray kids = new PdfCosArray();                                                                                                                                                                 
                                                                            
            kids.Add(files);                                                                                                                                                                                              
                                                                            
            syncObjectHandle = new PdfCosDictionaryContainer();                                                                        
                                                            
            syncObjectHandle[PdfNames.Kids] = kids;
        } 
        /// <summary>
        /// Wraps an existing root dictionary without copying it. Every later edit changes that
        /// dictionary in place until DisableDevice swaps in a new root.
        /// </summary>
        internal ConnectionSettings(PdfCosDictionary syncObjectHandle)            
        {                                                                                       
        this.syncObjectHandle = syncObjectHandle;                                                                     
        } 
        internal PdfCosDictionary CloneDirectory
        {
            get { return syncObjectHandle; }
        }

        /// <summary>
        /// Inserts a key/value pair in key order. The string argument is the key, and the root is
        /// reached through this. For a Kids tree the path is chosen first, then every node on it
        /// has its Limits widened to cover the key, and the pair goes into the Names of the last
        /// node, which gets a Names array if it lacks one. Equal keys already stored are not
        /// replaced; the new pair lands after them.
        /// </summary>
        internal void Register(string syncObjectHandle, PdfCosObject firstNode)
        {
            if (this.syncObjectHandle[PdfNames.Names] != null)
            {
                DisconnectFile(this.syncObjectHandle[PdfNames.Names] as PdfCosArray, syncObjectHandle, firstNode);
                return;
            }

            PdfCosArray kids = this.syncObjectHandle[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> nodeInstance = UncheckNode(kids, syncObjectHandle);

            // Widening happens before the insert so that the Limits of every ancestor still
            // bracket every key below it.
            DeleteNode(nodeInstance, syncObjectHandle);
                                                                                                                                        
            // The last node in the path is the deepest one reached, so the pair goes into that
            // leaf.
            PdfCosDictionary firstNodeDictionary = nodeInstance[nodeInstance.Count - 1];

            PdfCosArray files = firstNodeDictionary[PdfNames.Names] as PdfCosArray;

            // A leaf without Names gets a new array attached to it, so later lookups through the
            // dictionary see the same array.
            if (files == null)
            {
                files = new PdfCosArray();

                firstNodeDictionary[PdfNames.Names] = files;

            }

            DisconnectFile(files, syncObjectHandle, firstNode);
        }

        /// <summary>
        /// Removes the first pair whose key equals the argument. For a Kids tree the node is found
        /// by strict Limits containment; if no node covers the key, the path ends with null and
        /// nothing is removed. Limits are not narrowed after a removal.
        /// </summary>
        internal void DeployDatabase(string syncObjectHandle)
        {
            if (this.syncObjectHandle[PdfNames.Names] != null)
            {
                DisposeMethod(this.syncObjectHandle[PdfNames.Names] as PdfCosArray, syncObjectHandle);
                return;
            }

            PdfCosArray kids = this.syncObjectHandle[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> nodeInstance = CloneTextFile(kids, syncObjectHandle);

            PdfCosDictionary firstNodeDictionary = nodeInstance[nodeInstance.Count - 1];

            if (firstNodeDictionary != null)
            {
                PdfCosArray files = firstNodeDictionary[PdfNames.Names] as PdfCosArray;

                DisposeMethod(files, syncObjectHandle);
            }
        }

        /// <summary>
        /// Returns the value stored under the key, or null when no pair matches or no node's Limits
        /// contain it. It uses the same path search as DeployDatabase.
        /// </summary>
        internal PdfCosObject AddOutline(string syncObjectHandle)
        {
            PdfCosObject file = null;

            if (this.syncObjectHandle[PdfNames.Names] != null)
            {
                file = SelectTreeNode(this.syncObjectHandle[PdfNames.Names] as PdfCosArray, syncObjectHandle);
            }
            else
            {
                PdfCosArray kids = this.syncObjectHandle[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> nodeInstance = CloneTextFile(kids, syncObjectHandle);

                PdfCosDictionary firstNodeDictionary = nodeInstance[nodeInstance.Count - 1];

                if (firstNodeDictionary != null)
                {
                    PdfCosArray files = firstNodeDictionary[PdfNames.Names] as PdfCosArray;
                    file = SelectTreeNode(files, syncObjectHandle);
                }
            }

            return file;
        }

        /// <summary>
        /// Merges the root Names of another instance into this root's Names. If this root has none,
        /// the other array object itself is attached, so both roots share it. Otherwise the other
        /// pairs are appended unsorted, and the result stays out of key order until FindPlugin
        /// runs.
        /// </summary>
        internal void ListPage(ConnectionSettings syncObjectHandle)
        {
            PdfCosArray files = this.syncObjectHandle[PdfNames.Names] as PdfCosArray;

            PdfCosArray files1 = syncObjectHandle.CloneDirectory[PdfNames.Names] as PdfCosArray;

            if (files1 != null)
            {
                if (files == null)
                {
                    this.syncObjectHandle[PdfNames.Names] = files1;
                }
                else
                {
                    files.AddRange(files1);
                }
            }
        }

        /// <summary>
        /// Scans the keys at even positions for the first one ordinally greater than the new key,
        /// then inserts the key and its value there. With no greater key, i ends at Length and the
        /// pair is appended. Example: keys a, c with new key b give i = 2, so b and its value go to
        /// positions 2 and 3.
        /// </summary>
        private void DisconnectFile(PdfCosArray syncObjectHandle, string firstNode, PdfCosObject nodeInstance)
        {
            int i = 0;

            for (i = 0; i < syncObjectHandle.Length; i += 2)
            {
                if (string.CompareOrdinal((syncObjectHandle[i] as PdfCosString).Value, firstNode) > 0)
                {
                    break;
                }
            }

            syncObjectHandle.Insert(i, new PdfCosString(firstNode));

            syncObjectHandle.Insert(i + 1, nodeInstance);
        }

        /// <summary>
        /// The value at index + 1 is removed before the key at index, so the key's index is still
        /// correct for the second removal.
        /// </summary>
        private void DisposeMethod(PdfCosArray syncObjectHandle, string firstNode)
        {
            int index = 0;

            for (index = 0; index < syncObjectHandle.Length; index += 2)
            {
                if (string.CompareOrdinal((syncObjectHandle[index] as PdfCosString).Value, firstNode) == 0)
                {
                    syncObjectHandle.RemoveAt(index + 1);
                    syncObjectHandle.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear scan over the keys at even positions; the value is the element right after the
        /// matching key.
        /// </summary>
        private PdfCosObject SelectTreeNode(PdfCosArray syncObjectHandle, string firstNode)
        {
            PdfCosObject file = null;

            for (int i = 0; i < syncObjectHandle.Length; i += 2)
            {
                if (string.CompareOrdinal((syncObjectHandle[i] as PdfCosString).Value, firstNode) == 0)
                {
                    file = syncObjectHandle[i + 1];

                    break;
                }
            }

            return file;
        }

        /// <summary>
        /// Collects the path from the given Kids array down to the node where a key should be
        /// inserted.
        /// </summary>
        private List<PdfCosDictionary> UncheckNode(PdfCosArray syncObjectHandle, string firstNode)
        {
            List<PdfCosDictionary> file = new List<PdfCosDictionary>();

            UncheckNode(syncObjectHandle, firstNode, file);

            return file;
        }

        /// <summary>
        /// At each level this picks the first kid whose upper limit is at or above the key. If the
        /// key is above every upper limit, it picks the last kid, so a path is found even for a key
        /// outside all Limits. Example: with kids [a,f] and [g,m], key h picks the second kid, and
        /// key z also picks it as the last kid. Descent stops at a node without Kids.
        /// </summary>
        private void UncheckNode(PdfCosArray syncObjectHandle, string firstNode, List<PdfCosDictionary> nodeInstance)
        {                                                                                                                                      
            PdfCosDictionary nextNode = null;

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                nextNode = null;

                PdfCosDictionary kid = syncObjectHandle[i] as PdfCosDictionary;

                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;

                string minLimits = (limits[0] as PdfCosString).Value;

                string maxLimits = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(firstNode, maxLimits) <= 0)
                {
                    nextNode = kid;
                }
                else
                {
                    if (i == syncObjectHandle.Length - 1)
                    {
                        nextNode = kid;
                    }
                }

                if (nextNode != null)
                {
                    nodeInstance.Add(nextNode);

                    PdfCosArray kids = nextNode[PdfNames.Kids] as PdfCosArray;

                    if (kids == null)
                    {
                        break;
                    }

                    UncheckNode(kids, firstNode, nodeInstance);

                    break;
                }
            }
        }

        /// <summary>
        /// Widens the Limits of each node on the path so they cover the key. The lower bound is
        /// replaced when the key sorts before it, the upper bound when it sorts after it, and
        /// IncreasePackage is set on each changed array. Example: Limits [c,k] with key a become
        /// [a,k].
        /// </summary>
        private void DeleteNode(List<PdfCosDictionary> syncObjectHandle, string firstNode)
        {                                                                                                                                      
            for (int i = 0; i < syncObjectHandle.Count; i++)
            {
                PdfCosArray limits = syncObjectHandle[i][PdfNames.Limits] as PdfCosArray;

                string minLimits = (limits[0] as PdfCosString).Value;

                string maxLimits = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(firstNode, minLimits) < 0)
                {
                    limits[0] = new PdfCosString(firstNode);

                    limits.IncreasePackage = true;
                }

                if (string.CompareOrdinal(firstNode, maxLimits) > 0)
                {
                    limits[1] = new PdfCosString(firstNode);

                    limits.IncreasePackage = true;
                }
            }
        }


        /// <summary>
        /// Collects the lookup path for a key. Unlike UncheckNode, it requires min &lt;= key &lt;=
        /// max and marks a miss by appending null.
        /// </summary>
        private List<PdfCosDictionary> CloneTextFile(PdfCosArray syncObjectHandle, string firstNode)
        {
            List<PdfCosDictionary> file = new List<PdfCosDictionary>();

            CloneTextFile(syncObjectHandle, firstNode, file);

            return file;
        }

        /// <summary>
        /// Adds the first kid whose Limits contain the key, then searches that kid's Kids the same
        /// way. If no kid at this level contains the key, null is appended, and callers detect it
        /// as the last element of the path. A leaf found at the bottom stays last because the
        /// recursion stops at nodes without Kids.
        /// </summary>
        private void CloneTextFile(PdfCosArray syncObjectHandle, string firstNode, List<PdfCosDictionary> nodeInstance)
        {
            bool exit = false;

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                PdfCosDictionary kid = syncObjectHandle[i] as PdfCosDictionary;

                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;

                string minLimits = (limits[0] as PdfCosString).Value;

                string maxLimits = (limits[1] as PdfCosString).Value;

                if (string.CompareOrdinal(firstNode, minLimits) >= 0)
                {
                    if (string.CompareOrdinal(firstNode, maxLimits) <= 0)
                    {

                        nodeInstance.Add(kid);

                        PdfCosArray kids = kid[PdfNames.Kids] as PdfCosArray;

                        if (kids != null)
                        {
                            CloneTextFile(kids, firstNode, nodeInstance);
                        }

                        exit = true;

                        break;
                    }
                }
            }

            if (exit == false)
            {
                nodeInstance.Add(null);
            }
        }
        /// <summary>
        /// Flattens the whole tree into one Names array on the root, in the order the pairs are
        /// met. The root's Kids stay in place, but because the root now has Names, Register,
        /// DeployDatabase and AddOutline use the flat array from then on.
        /// </summary>
        internal void ReplaceGroup()
        {
            PdfCosArray rootNames = new PdfCosArray();

            ResolveActivity(rootNames, this.syncObjectHandle);

            this.syncObjectHandle[PdfNames.Names] = rootNames;
        }                                                                           

        /// <summary>
        /// Depth-first walk: a node's own Names pairs are appended before those of its kids, in
        /// Kids order. Pairs whose key is not a string or whose value is not a dictionary are
        /// dropped. Names.Length / 2 counts whole pairs, so a trailing unpaired element is ignored.
        /// </summary>
        private void ResolveActivity(PdfCosArray syncObjectHandle, PdfCosDictionary firstNode)
        {
            PdfCosArray names = firstNode[PdfNames.Names] as PdfCosArray;

            if (names != null)
            {
                int index = names.Length / 2;

                for (int i = 0; i < index; i++)
                {
                    PdfCosString key = names[2 * i] as PdfCosString;

                    PdfCosDictionary value = names[2 * i + 1] as PdfCosDictionary;

                    if (key != null
                        && value != null)
                    {
                        syncObjectHandle.Add(key);

                        syncObjectHandle.Add(value);
                    }
                }
            }

            PdfCosArray kids = firstNode[PdfNames.Kids] as PdfCosArray;

            if (kids != null)
            {

                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    ResolveActivity(syncObjectHandle, kid);
                }
            }
        }

        /// <summary>
        /// Reports whether the root's flat Names array holds no pairs.
        /// </summary>
        internal bool UncheckGroup()
        {
            PdfCosArray groups = this.syncObjectHandle[PdfNames.Names] as PdfCosArray;
            
            return (groups.Length == 0);
        }

        /// <summary>
        /// Bubble sort over key/value pairs. Each pass compares adjacent keys ordinally and swaps
        /// both the keys and their values, and passes repeat until one makes no swap. Example: keys
        /// d, b are swapped to b, d in the first pass, and the second pass makes no swap.
        /// </summary>
        internal void FindPlugin()
        {
            PdfCosArray files = syncObjectHandle[PdfNames.Names] as PdfCosArray;

            bool exit = false;

            while (exit == false)
            {
                // finish if no swap

                exit = true;

                for (int i = 2; i < files.Length; i += 2)
                {
                    if (string.CompareOrdinal((files[i - 2] as PdfCosString).Value, (files[i] as PdfCosString).Value) > 0)
                    {
                        PdfCosObject cosObject = files[i - 2];

                        files[i - 2] = files[i];

                        files[i] = cosObject;

                        cosObject = files[i - 1];

                        files[i - 1] = files[i + 1];

                        files[i + 1] = cosObject;

                        exit = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a balanced tree from the root's flat Names. Each leaf holds at most the given
        /// number of pairs and each intermediate node at most that many kids; the int argument is
        /// this fan-out.
        /// </summary>
        internal void DisableDevice(int syncObjectHandle)
        {
            PdfCosArray oldFiles = this.syncObjectHandle[PdfNames.Names] as PdfCosArray;

            int index = oldFiles.Length / 2;

            // kidsNodes holds the nodes of the level being grouped, and newKidsNodes collects the
            // parents built from them.
            List<PdfCosDictionaryContainer> kidsNodes = new List<PdfCosDictionaryContainer>();

            List<PdfCosDictionaryContainer> newKidsNodes = new List<PdfCosDictionaryContainer>();

            PdfCosArray newFiles = new PdfCosArray();

            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, newFiles });

            for (int i = 0; i < index; i++)
            {
                // Each time i reaches a nonzero multiple of the fan-out, the current leaf is
                // closed with Limits set to its first key and its last key, found at Length - 2.
                // Example: 5 pairs with a fan-out of 2 give leaves of 2, 2 and 1 pairs.
                if ((i != 0) && ((i % syncObjectHandle) == 0))
                {
                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
                    {
                        newFiles[0],
                        newFiles[newFiles.Length - 2]
                    });

                    kidsNodes.Add(node);

                    newFiles = new PdfCosArray();

                    node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, newFiles });
                }

                newFiles.Add(oldFiles[2 * i]);

                newFiles.Add(oldFiles[2 * i + 1]);
            }

            // The last leaf is closed after the loop; it holds between one pair and fan-out pairs.
            node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
            {
                newFiles[0],
                newFiles[newFiles.Length - 2]
            });

            kidsNodes.Add(node);

            // Each round groups the current level into parents of up to fan-out kids, until one
            // node remains. Each parent is bounded by its first kid's lower limit and its last
            // kid's upper limit. Example: 3 leaves with a fan-out of 2 give 2 parents, then 1
            // root.
            while (kidsNodes.Count > 1)
            {
                PdfCosArray kids = new PdfCosArray();

                node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });

                for (int i = 0; i < kidsNodes.Count; i++)
                {
                    if ((i != 0) && ((i % syncObjectHandle) == 0))
                    {

                        PdfCosString minLimits = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);

                        PdfCosString maxLimits = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);

                        node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
                        {
                            minLimits,
                            maxLimits
                        });

                        newKidsNodes.Add(node);

                        node = null;

                        if (i < kidsNodes.Count)
                        {
                            kids = new PdfCosArray();

                            node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
                        }
                    }

                    kids.Add(kidsNodes[i]);
                }

                // Closes the partial parent left open when the loop ends.
                if (node != null)
                {
                    PdfCosString minLimits = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);

                    PdfCosString maxLimits = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);

                    node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
                    {
                        minLimits,
                        maxLimits
                    });

                    newKidsNodes.Add(node);
                }
                
                kidsNodes = newKidsNodes;

                newKidsNodes = new List<PdfCosDictionaryContainer>();
            }

            // The single remaining node becomes the root; the old root dictionary is no longer
            // referenced by this instance.
            this.syncObjectHandle = kidsNodes[0];

            // When every pair fits in one leaf, the root has Names but no Kids. Its Limits entry
            // is then set to null, since a name tree root carries no Limits.
            if (this.syncObjectHandle[PdfNames.Kids] == null)
            {
                this.syncObjectHandle[PdfNames.Limits] = null;
            }
        }
    }
}
