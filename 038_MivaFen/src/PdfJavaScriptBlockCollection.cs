/*
 * Reads the JavaScript entries of a document's name tree into an ordered list of
 * PdfJavaScriptBlock objects and keeps them in step with a flat array of key/value pairs. The
 * constructor walks the tree from the Names/JavaScript dictionary, flattening every leaf Names
 * array into one PdfCosArray whose entries alternate string key, block dictionary. Each overridden
 * collection operation then mirrors its change into that array, so block n always sits at array
 * positions 2n and 2n+1. DetachQueue exposes the flat array to other code, and PrintDockingPane
 * reorders blocks by name through the same indexer so the array follows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents collection of the PdfJavaScriptBlock.
    /// </summary>
    public class PdfJavaScriptBlockCollection : Collection<PdfJavaScriptBlock>
    {
        /// <summary>
        /// Name tree nodes array alocated on PdfFixedDocumnet
        /// </summary>
        private PdfCosArray _cosArray;

        /// <summary>
        /// create new instance of this class using array alocated in PdfFixedDocument
        /// </summary>
        internal PdfJavaScriptBlockCollection(PdfCosDictionary cosArray)
        {
            // The parameter is a dictionary despite its name; only its Names entry, and within
            // that the JavaScript entry, are read, and a missing or non-dictionary entry at either
            // level leaves the collection empty.
            var pdfCosDictionary = cosArray[PdfNames.Names] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
                var pdfCosDictionary1 = pdfCosDictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (pdfCosDictionary1 != null)
                {
                    _cosArray = FlattenNameTree(pdfCosDictionary1);
                }
            }
            if (_cosArray == null)
            {
                _cosArray = new PdfCosArray();
            }
            // Steps over key/value pairs: a flat array of 4 entries gives blocks at list positions
            // 0 and 1. base.InsertItem is called instead of Insert so the override, which would
            // insert the pair into _cosArray a second time, is bypassed.
            for (int i = 0; i < _cosArray.Length; i += 2)
            {
                PdfJavaScriptBlock pdfJavaScriptBlock = new PdfJavaScriptBlock(_cosArray[i + 1] as PdfCosDictionary);
                pdfJavaScriptBlock.JoinPlugin = _cosArray[i] as PdfCosString;
                base.InsertItem(i / 2, pdfJavaScriptBlock);
            }
        }

        internal PdfCosArray DetachQueue
        {
            get
            {
                return _cosArray;
            }
        }

        /// <summary>
        /// convert tree into flat array
        /// </summary>
        private PdfCosArray FlattenNameTree(PdfCosDictionary rootNode)
        {
            PdfCosArray pdfCosArray = new PdfCosArray();
            CollectNames(pdfCosArray, rootNode);
            return pdfCosArray;
        }

        /// <summary>
        /// convert tree into flat array
        /// </summary>
        private void CollectNames(PdfCosArray namesArray, PdfCosDictionary node)
        {
            CollectNames(namesArray, node, new List<PdfCosDictionary>());
        }

        /// <summary>
        /// convert tree into flat array, skipping nodes that are already on the current path
        /// </summary>
        private void CollectNames(PdfCosArray namesArray, PdfCosDictionary node, List<PdfCosDictionary> ancestors)
        {
            // Only nodes on the current root-to-node path are checked, so a Kids cycle stops the
            // walk, while a node reached twice through separate branches is still collected each
            // time.
            for (int k = 0; k < ancestors.Count; k++)
            {
                if (ReferenceEquals(ancestors[k], node))
                {
                    return;
                }
            }
            ancestors.Add(node);
            var pdfCosArray = node[PdfNames.Names] as PdfCosArray;
            if (pdfCosArray != null)
            {
                // Integer division drops an odd trailing entry, and any pair whose key is not a
                // string or whose value is not a dictionary is skipped.
                int num = pdfCosArray.Length / 2;
                for (int i = 0; i < num; i++)
                {
                    PdfCosString item = pdfCosArray[2 * i] as PdfCosString;
                    PdfCosDictionary pdfCosDictionary = pdfCosArray[2 * i + 1] as PdfCosDictionary;
                    if (item != null)
                    {
                        if (pdfCosDictionary != null)
                        {
                            namesArray.Add(item);
                            namesArray.Add(pdfCosDictionary);
                        }
                    }
                }
            }
            var pdfCosArray1 = node[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray1 != null)
            {
                for (int j = 0; j < pdfCosArray1.Length; j++)
                {
                    PdfCosDictionary pdfCosDictionary1 = pdfCosArray1[j] as PdfCosDictionary;
                    CollectNames(namesArray, pdfCosDictionary1, ancestors);
                }
            }
            // Pops this node so sibling subtrees start with the same path as this one did.
            ancestors.RemoveAt(ancestors.Count - 1);
        }

        /// <summary>
        /// insert item into collection
        /// </summary>
        protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
        {
            // An item already in the list is ignored without error, so neither the list nor the
            // array changes.
            if (base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                // A block without a name gets a key built from the current tick count followed by
                // the new item count, so two blocks added within the same tick still differ by
                // count.
                if (string.IsNullOrEmpty(newItem.Name))
                {
                    newItem.JoinPlugin = new PdfCosString(DateTime.Now.Ticks.ToString() + base.Count.ToString());
                    _cosArray.Insert(index * 2, newItem.JoinPlugin);
                }
                else
                {
                    _cosArray.Insert(index * 2, newItem.JoinPlugin);
                }
                // The key goes in first at 2*index so the value lands right after it at 2*index+1.
                _cosArray.Insert(index * 2 + 1, newItem.ExtractWindow);
            }
        }

        /// <summary>
        /// set value of the collection item
        /// </summary>
        protected override void SetItem(int index, PdfJavaScriptBlock newItem)
        {
            base.SetItem(index, newItem);

            _cosArray[index * 2] = newItem.JoinPlugin;
            _cosArray[index * 2 + 1] = newItem.ExtractWindow;
        }

        /// <summary>
        /// remove item from collection
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // The value at 2*index+1 is removed before the key so the first removal does not shift
            // the key's position.
            _cosArray.RemoveAt(index * 2 + 1);
            _cosArray.RemoveAt(index * 2);
        }

        /// <summary>
        /// clear collection
        /// </summary>
        protected override void ClearItems()
        {
            _cosArray.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// sort collection
        /// </summary>
        internal void PrintDockingPane()
        {
            // Bubble sort by Name using string.CompareTo; swaps go through the indexer, which
            // calls SetItem, so the flat array is reordered together with the list.
            bool sorted = false;
            while (!sorted)
            {
                sorted = true;

                for (int i = 0; i < (base.Count - 1); i++)
                {
                    if (base[i].Name.CompareTo(base[i + 1].Name) > 0)
                    {
                        var pdfJavaScriptBlock = base[i];
                        base[i] = base[i + 1];
                        base[i + 1] = pdfJavaScriptBlock;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// add a javascript block to this PdfFixedDocument and assigns a generated unique name to that block
        /// </summary>
        public void Add(string javaScript)
        {
            PdfJavaScriptBlock pdfJavaScriptBlock = new PdfJavaScriptBlock();
            pdfJavaScriptBlock.SourceCode = javaScript;
            // base.Add routes to the InsertItem override, which gives the new block a generated
            // key because it has no name.
            base.Add(pdfJavaScriptBlock);
        }

        /// <summary>
        /// get JavaScript block with specified name
        /// </summary>
        public PdfJavaScriptBlock this[string name]
        {
            get
            {
                PdfJavaScriptBlock retVal = null;
                for (int i = 0; i < base.Count; i++)
                {
                    // Linear search returning the first block whose Name equals the argument, or
                    // null when none matches.
                    if (base[i].Name == name)
                    {
                        retVal = base[i];
                        break;
                    }
                }
                return retVal;
            }
        }
    }
}
