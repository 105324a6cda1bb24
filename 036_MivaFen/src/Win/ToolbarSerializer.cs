/*
 * Maintains a PDF name tree built from COS dictionaries. Each node holds either a Names array of
 * alternating key and value entries in ordinal key order, or a Kids array of child nodes whose
 * Limits hold their smallest and largest key. Add, Remove and Get work on the root's Names array
 * when the root has one, and otherwise descend through Kids guided by Limits. To rebuild,
 * ToFlatTreeRoot copies every pair into the root's Names array and Insert can append another
 * serializer's pairs. SortFlatList then orders them, and BalanceTree regroups them into a new tree
 * that replaces the root.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Win {

    internal class ToolbarSerializer {    

        /// <summary>
        /// Root node of the tree; BalanceTree replaces it with a new node.
        /// </summary>
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Builds a root with Kids holding one leaf with an empty Names array and placeholder
        /// limits; the first Add widens those limits and fills the leaf.
        /// </summary>
        internal ToolbarSerializer(){
            PdfCosDictionaryContainer eKid   = new PdfCosDictionaryContainer();
            eKid[PdfNames.Names]=new PdfCosArray();
            eKid[PdfNames.Limits]= new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
            PdfCosArray            array = new PdfCosArray();
            array.Add( eKid );

            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Kids]=array;
        }

        internal ToolbarSerializer( PdfCosDictionary dictionary ){
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary Dictionary{
            get {
                return dictionary;
            }
        }

        /// <summary>
        /// A flat root takes precedence, so after ToFlatTreeRoot keys go into the root's Names
        /// array even if Kids is still present.
        /// </summary>
        internal void Add(string key, PdfCosObject value ){
            if( dictionary[PdfNames.Names] != null ){
                this.InsertKey( dictionary[PdfNames.Names] as PdfCosArray, key, value );
                return;
            }

            PdfCosArray        kids  = dictionary[ PdfNames.Kids ] as PdfCosArray;

            // 1. descend to the leaf node.
            List<PdfCosDictionary> path  = this.GetPath( kids, key );

            // 2. Widen the limits of each node on the path.
            this.SetIfLongerMinOrMaxValue( path, key );

            // Insert key,value pair.
            PdfCosDictionary eKid  = path[ path.Count -1 ];
            // The last node on the path is where GetPath stopped, a node without Kids.
            PdfCosArray      eNames = eKid[PdfNames.Names] as PdfCosArray;

            if( eNames == null ){
                eNames = new PdfCosArray();
                eKid[PdfNames.Names] = eNames;
            }

            // Duplicate keys are not replaced: InsertKey adds a second pair after the existing
            // one.
            this.InsertKey( eNames, key, value );            
        }

        /// <summary>
        /// Removes only the first pair with this key; an absent key leaves the tree unchanged.
        /// </summary>
        internal void Remove(string key ){
            if( dictionary[PdfNames.Names] != null ){
                this.RemoveKey( dictionary[PdfNames.Names] as PdfCosArray, key );
                return;
            }

            PdfCosArray        kids  = dictionary[ PdfNames.Kids ] as PdfCosArray; 

            // 1. descend to the leaf node.
            List<PdfCosDictionary> path   = this.PathToKey( kids, key );

            // PathToKey ends with null when no node's limits contain the key, which skips removal.
            PdfCosDictionary eKid   = path[ path.Count -1 ];

            if( eKid != null ){
                PdfCosArray      eNames = eKid[PdfNames.Names] as PdfCosArray;
                this.RemoveKey( eNames, key );            
            }
        }

        /// <summary>
        /// Returns null when the key is absent, whether it falls outside every node's limits or
        /// inside a leaf that lacks it.
        /// </summary>
        internal PdfCosObject Get(string key ){
            PdfCosObject result = null;
            if( dictionary[PdfNames.Names] != null ){
                result = this.GetValue( dictionary[PdfNames.Names] as PdfCosArray, key );
            }
            else{
                PdfCosArray        kids  = dictionary[ PdfNames.Kids ] as PdfCosArray; 

                // 1. descend to the leaf node.
                List<PdfCosDictionary> path   = this.PathToKey( kids, key );

                PdfCosDictionary eKid   = path[ path.Count -1 ];

                if( eKid != null ){
                    PdfCosArray      eNames = eKid[PdfNames.Names] as PdfCosArray;
                    result = this.GetValue( eNames, key );            
                }
            }
            return result;
        }

        /// <summary>
        /// Only the other serializer's root Names array is read; appended pairs are not merged in
        /// order, so SortFlatList is needed before BalanceTree.
        /// </summary>
        internal void Insert(ToolbarSerializer toInsert ){
            PdfCosArray list     = dictionary[ PdfNames.Names ] as PdfCosArray;
            PdfCosArray toappend = toInsert.Dictionary[ PdfNames.Names ] as PdfCosArray;

            if( toappend != null ){
                if( list == null ){
                    // The other serializer's array object is adopted as is, so both roots then
                    // share it.
                    dictionary[PdfNames.Names] = toappend;
                }
                else{
                    list.AddRange( toappend );
                }
            }
        }

        /// <summary>
        /// Linear scan over the keys at even indexes for the first key ordinally greater than the
        /// new one; inserting there keeps the array sorted. Example: keys "a","c" and new key "b":
        /// index 0 holds "a", not greater, index 2 holds "c", so the pair goes in at 2 and 3.
        /// </summary>
        private void InsertKey( PdfCosArray dict, string key, PdfCosObject val ){
            int insertPos = 0;
            insertPos = 0;
            bool flag = false;
            while((!flag) && (insertPos<dict.Length))
            {
                if (string.CompareOrdinal((dict[insertPos] as PdfCosString).Value, key) > 0)
                {
                    flag = true;
                }
                else
                {
                    insertPos += 2;
                }
            }


            // insert.
            dict.Insert( insertPos,   new PdfCosString(key) );
            // The value goes right after its key, keeping keys at even indexes.
            dict.Insert( insertPos+1, val );
        }

        private void RemoveKey( PdfCosArray dict, string key ){
            // delete key
            for( int i=0; i< dict.Length; i += 2 ){
                if( String.CompareOrdinal((dict[i] as PdfCosString).Value, key ) == 0 ){
                    // The value is removed first so that index i still points at the key for the
                    // second removal.
                    dict.RemoveAt(i+1);
                    dict.RemoveAt(i);
                    break;
                }
            }
        }
       
        /// <summary>
        /// Returns the value of the first matching key, or null.
        /// </summary>
        private PdfCosObject GetValue( PdfCosArray dict, string key ){
            PdfCosObject result = null;
            for( int i=0; i< dict.Length; i += 2 ){
                if( String.CompareOrdinal((dict[i] as PdfCosString).Value, key ) == 0 ){
                    result = dict[i+1];
                    break;
                }
            }
            return result;
        }

        // 1. Recursive descent down path that comprises the key.
        // result: WorkingList containing all the kids that span the key.
        private List<PdfCosDictionary> GetPath(PdfCosArray dict, string key ){
            List<PdfCosDictionary> result = new List<PdfCosDictionary>();
            this.GetPath(dict,key,result);
            return result;
        }

        /// <summary>
        /// At each level picks the first kid whose max is not below the key, or the last kid when
        /// the key exceeds every max, and recurses until it reaches a node without Kids. Example:
        /// kids limited "a".."f" and "g".."m": key "h" goes to the second kid, and key "z" also
        /// goes to the second, being the last.
        /// </summary>
        private void GetPath(PdfCosArray dict, string key , List<PdfCosDictionary> path ){
            PdfCosDictionary toDescend = null;
            bool flag = false;
            for (int i = 0; (i < dict.Length);i++ )
            {
                toDescend = null;
                PdfCosDictionary kid = dict[i] as PdfCosDictionary;
                PdfCosArray lims = kid[PdfNames.Limits] as PdfCosArray;

                string min = (lims[0] as PdfCosString).Value;
                string max = (lims[1] as PdfCosString).Value;

                if (String.CompareOrdinal(key, max) <= 0)
                {
                    toDescend = kid;
                }
                else if (i == dict.Length - 1)
                {
                    toDescend = kid;
                }

                if (toDescend != null)
                {
                    path.Add(toDescend);
                    PdfCosArray kids = toDescend[PdfNames.Kids] as PdfCosArray;
                    // A node without Kids is a leaf, so the descent ends here.
                    if (kids == null)
                    {
                        flag = true;
                    }
                    else
                    {
                        // Return right after recursing so later siblings are not also added to the
                        // path.
                        this.GetPath(kids, key, path);
                        return;
                    }
                }
                if (flag)
                    break;
            }
        }

        /// <summary>
        /// Widens the limits of every node on the path so the new key falls inside them. The
        /// limit strings are replaced with new ones, and the limits array is flagged with NeedsToBeRemoved.
        /// </summary>
        private void SetIfLongerMinOrMaxValue( List<PdfCosDictionary> path, string key ){
            // Only the limit that the key falls outside of is replaced; a key already inside the
            // limits changes nothing.
            for( int i=0; i< path.Count; i++ ){
                PdfCosDictionary dict = path[i];
                PdfCosArray lims = dict[PdfNames.Limits] as PdfCosArray;
                string min = (lims[0] as PdfCosString).Value;
                string max = (lims[1] as PdfCosString).Value;

                if( String.CompareOrdinal( key, min ) < 0 ){
                    lims[0] = new PdfCosString(key);
                    lims.NeedsToBeRemoved = true;
                }

                if( String.CompareOrdinal( key, max ) > 0 ){
                    lims[1] = new PdfCosString(key);
                    lims.NeedsToBeRemoved = true;
                }
            }
        }

        // Descent down the kids whose limits contain the key.
        // result: the nodes on the path, ending with null when no node contains the key.
        private List<PdfCosDictionary> PathToKey(PdfCosArray dict, string key ){
            List<PdfCosDictionary> result = new List<PdfCosDictionary>();
            this.PathToKey(dict, key, result);
            return result;
        }

        /// <summary>
        /// Unlike GetPath, a kid is chosen only when min &lt;= key &lt;= max, so keys outside all
        /// limits are never matched to a neighbour.
        /// </summary>
        private void PathToKey(PdfCosArray dict, string key, List<PdfCosDictionary> path ){
            bool found = false;
            for( int i=0; i< dict.Length; i++ ){
                PdfCosDictionary kid  = dict[i] as PdfCosDictionary;
                PdfCosArray      lims = kid[PdfNames.Limits] as PdfCosArray;

                string min = (lims[0] as PdfCosString).Value;
                string max = (lims[1] as PdfCosString).Value;

                if( String.CompareOrdinal(key, min) >= 0 && String.CompareOrdinal(key, max) <= 0 ){
                    path.Add( kid );
                    PdfCosArray kids = kid[ PdfNames.Kids ] as PdfCosArray;
                    if( kids != null ){
                        this.PathToKey( kids, key, path );
                    }
                    found = true;
                    break;
                }
            }

            // A null marks a miss at this level, including one below a node that did contain the
            // key.
            if( !found ){
                path.Add( null );
            }
        }

        internal void ToFlatTreeRoot(){
            PdfCosArray all = new PdfCosArray();
            ProcessTree( all, dictionary ); // start at root.
            // Kids is left on the root, but Add, Remove and Get now use this flat array because
            // they check Names first.
            dictionary[ PdfNames.Names ] = all;
        }

        /// <summary>
        /// Depth-first walk that copies a node's own pairs before those of its kids, in array
        /// order.
        /// </summary>
        private void ProcessTree(PdfCosArray all, PdfCosDictionary currentNode  ){
            PdfCosArray   list = currentNode[PdfNames.Names] as PdfCosArray; // list  = kvp.

            // If it is a leaf node.
            if( list != null ){
                int count = list.Length /2;
                PdfCosString     name;
                PdfCosDictionary value;

                for( int i=0; i< count; i++ ){
                    name  = list[2 * i ] as PdfCosString;
                    value = list[ 2 * i + 1 ] as PdfCosDictionary;
                    // A pair is copied only when the key is a string and the value a dictionary;
                    // other pairs are dropped from the flat list.
                    if( name != null && value != null ){
                        all.Add( name );
                        all.Add( value );
                    }
                }
            }

            // Process kids.
            PdfCosArray   kids    = currentNode[ PdfNames.Kids ] as PdfCosArray;
            
            if( kids != null ){
                int i = 0;
                while( i < kids.Length ){
                    //Process each kid.
                    PdfCosDictionary dict = kids[i] as PdfCosDictionary;

                    // Recursive descent.
                    this.ProcessTree( all, dict );
                    i += 1;
                }
            }
        }

        /// <summary>
        /// The root must already have a Names array, as after ToFlatTreeRoot or Insert; otherwise
        /// the cast result is null.
        /// </summary>
        internal bool IsRootEmpty(){
            return (dictionary[ PdfNames.Names ] as PdfCosArray).Length == 0; // is empty.
        }

        // Sort and create the temporary "flat" list...
        internal void SortFlatList(){
            // Bubble sort over pairs: compares the keys at i-2 and i and swaps both key and value,
            // repeating passes until one makes no swap. Example: "b",v1,"a",v2 becomes
            // "a",v2,"b",v1 in the first pass; the second pass confirms the order.
            PdfCosArray all = dictionary[ PdfNames.Names ]  as PdfCosArray;
            bool sorted = false;
            while( !sorted ){
                sorted = true;
                int i=2;
                while( i < all.Length ){
                    // For performance we do not consider culture, just simple unicode order.
                    // Memo: CompareOrdinal makes difference between upper and lower case letters.
                    string   s1     = (all[i-2] as PdfCosString).Value;
                    string   s2     = (all[i]   as PdfCosString).Value;
                    if( string.CompareOrdinal(s1,s2) > 0 ){
                        // key
                        PdfCosObject temp = all[i-2];
                        all[i-2] = all[i];
                        all[i]= temp;
                        // value
                        temp = all[i-1];
                        all[i-1] = all[i+1];
                        all[i+1] = temp;

                        sorted = false;
                    }
                    i += 2;
                }
            }
        }

        /// <summary>
        /// Expects the root's Names array sorted, since each node's limits are taken from the first
        /// and last key it receives. branchingFactor caps pairs per leaf and kids per upper node;
        /// it must be non-zero for the modulo, and at least 2 whenever there is more than one leaf,
        /// or a level never has fewer nodes than the one below.
        /// </summary>
        internal void BalanceTree( int branchingFactor ){
            PdfCosArray list = dictionary[ PdfNames.Names ] as PdfCosArray;

            // Number of key and value pairs, not of array entries.
            int numOfKids    = list.Length / 2;
            List<PdfCosDictionaryContainer> leafs = new List<PdfCosDictionaryContainer>();
            List<PdfCosDictionaryContainer> lastLevel = new List<PdfCosDictionaryContainer>();

            // Flat-tree is sorted, this list will contain children for leaf nodes.
            PdfCosArray childrenOfLeaf  = new PdfCosArray();
            // leaf.
            PdfCosDictionaryContainer      leaf = new PdfCosDictionaryContainer( new PdfCosObject[]{PdfNames.Names, childrenOfLeaf} );

            // ==========================
            // Create the leaf nodes.===
            // ==========================
            for( int i=0; i<numOfKids; i++ ){
                // New leaf.
                if( i!= 0 && i%branchingFactor == 0 ){
                    // Length - 2 is the index of the last key, because the array ends with that
                    // key's value.
                    leaf[PdfNames.Limits] = new PdfCosArray( new PdfCosObject[] { childrenOfLeaf[0],  childrenOfLeaf[childrenOfLeaf.Length -2] } );
                    leafs.Add( leaf );
                    childrenOfLeaf  = new PdfCosArray();
                    leaf            = new PdfCosDictionaryContainer( new PdfCosObject[]{PdfNames.Names, childrenOfLeaf} );
                }
                // name.
                childrenOfLeaf.Add( list[ 2 * i ] );
                // value.
                childrenOfLeaf.Add( list[ 2 * i + 1 ] );
            }

            // Last leaf.
            leaf[PdfNames.Limits] = new PdfCosArray( new PdfCosObject[] { childrenOfLeaf[0],  childrenOfLeaf[childrenOfLeaf.Length -2] } );
            leafs.Add( leaf );

            // If root is not the only node.
            while( leafs.Count > 1 ){
                // Create intermediate nodes.
                PdfCosArray  children = new PdfCosArray();
                // Builds one level up per pass, grouping up to branchingFactor nodes per parent,
                // whose limits take the min of its first child and the max of its last. Example: 5
                // pairs with factor 2 give leaves of 2, 2 and 1 pairs, then parents of 2 and 1
                // leaves, then one root over those two.
                leaf = new PdfCosDictionaryContainer( new PdfCosObject[] { PdfNames.Kids, children }  );

                // Create nodes of next level high.
                for( int i=0; i< leafs.Count; i++ ){
                    // New level.
                    if( i != 0 && i%branchingFactor == 0 ){
                        // These are the leafs on same level in the tree.
                        PdfCosString min = ((( children[0] as  PdfCosDictionary )[PdfNames.Limits] as PdfCosArray )[0] as PdfCosString);
                        PdfCosString max = ((( children[children.Length-1] as  PdfCosDictionary )[PdfNames.Limits] as PdfCosArray )[1] as PdfCosString);
                        
                        leaf[ PdfNames.Limits ] = new PdfCosArray( new PdfCosObject[] { min , max } );
                        lastLevel.Add( leaf );
                        leaf = null;
                        if( i < leafs.Count ){
                            children = new PdfCosArray();
                            leaf     = new PdfCosDictionaryContainer( new PdfCosObject[] { PdfNames.Kids, children } );
                        }
                    }
                    // child.
                    children.Add( leafs[i] );
                }

                // This clause is for the last node.
                if( leaf != null ){
                    // These are the leafs on same level in the tree.
                    PdfCosString min = ((( children[0] as  PdfCosDictionary )[PdfNames.Limits] as PdfCosArray )[0] as PdfCosString);
                    PdfCosString max = ((( children[children.Length-1] as  PdfCosDictionary )[PdfNames.Limits] as PdfCosArray )[1] as PdfCosString);
                    
                    leaf[ PdfNames.Limits ] = new PdfCosArray( new PdfCosObject[] { min , max } );
                    lastLevel.Add( leaf );

                }

                // Repeat this proces for next level higher.
                leafs     = lastLevel;
                lastLevel = new List<PdfCosDictionaryContainer>();
            }
            // Only one node is left, and it becomes the new root.
            dictionary = leafs[0]; // <- this is the fist node and has references to it all.
            if( dictionary[ PdfNames.Kids ] == null ){
                // When everything fits in one leaf, its Limits entry is cleared; a root with Kids
                // keeps the limits set above.
                dictionary[PdfNames.Limits] = null;
            }
        }
    }
}
