/*
 * Maintains a number tree mapping integer keys to COS objects: leaf dictionaries hold Nums arrays
 * of alternating key and value entries sorted by key, inner nodes hold Kids, and each node's
 * two-element Limits gives its lowest and highest key. Each public operation first checks whether
 * the root itself has Nums and, if so, works on that flat array; otherwise it walks Kids to a
 * leaf. Insertion descends by upper limit and widens Limits along its path, while lookup and
 * removal enter only nodes whose limits contain the key.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono{
    internal class MenuItemSerializer{
        /// <summary>
        /// Tree root, returned by EditComponent and changed in place by every insert and remove.
        /// </summary>
        private PdfCosDictionary root;

        /// <summary>
        /// Builds a root with one Kids entry: a leaf with an empty Nums array and Limits [0, 0],
        /// which later inserts widen.
        /// </summary>
        internal MenuItemSerializer(){
            PdfCosDictionaryContainer a = new PdfCosDictionaryContainer();
            a[PdfNames.Nums] = new PdfCosArray();

            PdfCosArray limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));
            a[PdfNames.Limits] = limits;

            PdfCosArray kids = new PdfCosArray();
            kids.Add(a);

            root = new PdfCosDictionaryContainer();
            root[PdfNames.Kids] = kids;
        }

        /// <summary>
        /// Wraps an existing tree; a root holding Nums is treated as a single flat leaf.
        /// </summary>
        internal MenuItemSerializer(PdfCosDictionary root){
            this.root = root;
        }

        internal PdfCosDictionary EditComponent{
            get{ return root; }
        }

        /// <summary>
        /// Adds a key and value pair; an existing equal key is not replaced, and the new pair goes
        /// after it.
        /// </summary>
        internal void ClearPlugin(int key, PdfCosObject value){
            if (root[PdfNames.Nums] != null){
                InsertEntry(root[PdfNames.Nums] as PdfCosArray, key, value);
            } else{
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;

                List<PdfCosDictionary> path = FindInsertionPath(kids, key);
                // Limits are widened on every node of the path before the entry is added, so a
                // later FindLeafPath for this key reaches the same leaf.
                UpdateLimits(path, key);

                PdfCosDictionary leafNode = path[path.Count - 1];

                PdfCosArray nums = leafNode[PdfNames.Nums] as PdfCosArray;
                if (nums == null){
                    nums = new PdfCosArray();
                    leafNode[PdfNames.Nums] = nums;
                }

                InsertEntry(nums, key, value);
            }
        }

        /// <summary>
        /// Removes the first pair with this key; if no leaf covers the key or no pair matches, the
        /// tree is unchanged.
        /// </summary>
        internal void OpenPackage(int key){
            if (root[PdfNames.Nums] != null){
                RemoveEntry(root[PdfNames.Nums] as PdfCosArray, key);
                return;
            }

            PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;

            List<PdfCosDictionary> path = FindLeafPath(kids, key);

            PdfCosDictionary leafNode = path[path.Count - 1];
            // FindLeafPath appends null when no node at some level covers the key, so a null last
            // element means the key is absent.
            if (leafNode != null){
                PdfCosArray leafNodeNums = leafNode[PdfNames.Nums] as PdfCosArray;
                RemoveEntry(leafNodeNums, key);
            }
        }

        /// <summary>
        /// Returns the value stored under the key, or null when no leaf covers the key or no pair
        /// matches.
        /// </summary>
        internal PdfCosObject FormatActivity(int key){
            PdfCosObject result = null;
            if (root[PdfNames.Nums] != null){
                result = FindEntry(root[PdfNames.Nums] as PdfCosArray, key);
            } else{
                PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> path = FindLeafPath(kids, key);
                PdfCosDictionary leafNode = path[path.Count - 1];
                if (leafNode != null){
                    PdfCosArray leafNodeNums = leafNode[PdfNames.Nums] as PdfCosArray;
                    result = FindEntry(leafNodeNums, key);
                }
            }

            return result;
        }

        /// <summary>
        /// Scans keys at even indexes and inserts before the first larger key, e.g. Nums [1, a, 5,
        /// b] with key 3 stops at i = 2 and gives [1, a, 3, v, 5, b]; a key larger than all of them
        /// is appended at the end.
        /// </summary>
        private void InsertEntry(PdfCosArray nums, int key, PdfCosObject value){
            int i;
            for (i = 0; i < nums.Length; i += 2){
                if ((nums[i] as PdfCosNumber).Value > key){
                    break;
                }
            }

            nums.Insert(i, new PdfCosNumber((double) key));
            nums.Insert(i + 1, value);
        }

        /// <summary>
        /// Removes the value first, then the key, so index i still points at the key when it is
        /// removed.
        /// </summary>
        private void RemoveEntry(PdfCosArray nums, int key){
            for (int i = 0; i < nums.Length; i += 2){
                if ((nums[i] as PdfCosNumber).Value == key){
                    nums.RemoveAt(i + 1);
                    nums.RemoveAt(i);
                    break;
                }
            }
        }

        private PdfCosObject FindEntry(PdfCosArray nums, int key){
            PdfCosObject result = null;

            for (int i = 0; i < nums.Length; i += 2){
                if ((nums[i] as PdfCosNumber).Value == key){
                    result = nums[i + 1];
                    break;
                }
            }

            return result;
        }

        #region "Tree paths"

        private List<PdfCosDictionary> FindInsertionPath(PdfCosArray kids, int key){
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            FindInsertionPath(kids, key, path);
            return path;
        }

        /// <summary>
        /// Recurses until it selects a node without Kids, appending the node chosen at each level
        /// to path.
        /// </summary>
        private void FindInsertionPath(PdfCosArray kids, int key, List<PdfCosDictionary> path){
            PdfCosDictionary selectedNode = null;
            for (int i = 0; i < kids.Length; i++){
                selectedNode = null;
                PdfCosDictionary currentNode = kids[i] as PdfCosDictionary;
                PdfCosArray limits = currentNode[PdfNames.Limits] as PdfCosArray;
                int nodeLowerLimit = (int) (limits[0] as PdfCosNumber).Value;
                int nodeUpperLimit = (int) (limits[1] as PdfCosNumber).Value;
                // Only the upper limit is compared, so a key below a node's lower limit still
                // selects it, e.g. key 2 picks the first kid with limits [4, 9], whose lower limit
                // UpdateLimits then lowers to 2.
                if (key <= nodeUpperLimit){
                    selectedNode = currentNode;
                } else if (i == (kids.Length - 1)){
                    selectedNode = currentNode;
                }

                if (selectedNode != null){
                    path.Add(selectedNode);
                    PdfCosArray childKids = selectedNode[PdfNames.Kids] as PdfCosArray;
                    if (childKids == null){
                        break;
                    }

                    FindInsertionPath(childKids, key, path);
                    break;
                }
            }
        }

        /// <summary>
        /// Stretches each node's Limits to include the key by setting the existing numbers in place
        /// and marking the array with FindDisk.
        /// </summary>
        private void UpdateLimits(List<PdfCosDictionary> path, int key){
            for (int i = 0; i < path.Count; i++){
                PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;
                int nodeLowerLimit = (int) (limits[0] as PdfCosNumber).Value;
                int nodeUpperLimit = (int) (limits[1] as PdfCosNumber).Value;

                if (key < nodeLowerLimit){
                    (limits[0] as PdfCosNumber).Value = key;
                    limits.FindDisk = true;
                }

                if (key > nodeUpperLimit){
                    (limits[1] as PdfCosNumber).Value = key;
                    limits.FindDisk = true;
                }
            }
        }

        private List<PdfCosDictionary> FindLeafPath(PdfCosArray kids, int key){
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            FindLeafPath(kids, key, path);
            return path;
        }

        /// <summary>
        /// Descends only into the kid whose [lower, upper] range contains the key, e.g. key 7
        /// enters limits [5, 9] but not [0, 4].
        /// </summary>
        private void FindLeafPath(PdfCosArray kids, int key, List<PdfCosDictionary> path){
            bool isLeafNodeFound = false;
            for (int i = 0; i < kids.Length; i++){
                PdfCosDictionary currentNode = kids[i] as PdfCosDictionary;

                PdfCosArray limits = currentNode[PdfNames.Limits] as PdfCosArray;
                int nodeLowerLimit = (int) (limits[0] as PdfCosNumber).Value;
                int nodeUpperLimit = (int) (limits[1] as PdfCosNumber).Value;
                if (key >= nodeLowerLimit && key <= nodeUpperLimit){
                    path.Add(currentNode);
                    PdfCosArray childKids = currentNode[PdfNames.Kids] as PdfCosArray;
                    if (childKids != null){
                        FindLeafPath(childKids, key, path);
                    }

                    isLeafNodeFound = true;
                    break;
                }
            }

            if (!isLeafNodeFound){
                path.Add(null);
            }
        }

        #endregion
    }
}
