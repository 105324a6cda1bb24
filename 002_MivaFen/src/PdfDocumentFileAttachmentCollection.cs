/*
 * Keeps a list of file attachments in step with a flat PDF array of alternating key strings and
 * file specification dictionaries, and with the catalog's AF array when one exists. Loading
 * flattens the catalog's EmbeddedFiles name tree into that array and wraps each pair; afterwards
 * insert, replace, remove and clear edit the list, the names array and AF together. Item k of the
 * list sits at positions 2k and 2k+1 of names, which NamesArray exposes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
namespace MivaFen {
    public class PdfDocumentFileAttachmentCollection : Collection<PdfDocumentFileAttachment> {
        PdfCosArray associatedFiles;
        PdfCosArray names;
        internal PdfDocumentFileAttachmentCollection(PdfCosDictionary catalog) {
            PdfCosDictionary namesDictionary = catalog[PdfNames.Names] as PdfCosDictionary;
            PdfCosDictionary embeddedFilesTree;
            if(namesDictionary != null) {
                embeddedFilesTree = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if(embeddedFilesTree != null) {
                    names = FlattenNameTree(embeddedFilesTree);
                }
            }
            // With no Names dictionary or no EmbeddedFiles tree, the collection starts empty with
            // a fresh array.
            if(names == null) {
                names = new PdfCosArray();
            }
            // AF is only used when it already exists; if the catalog lacks it, edits here never
            // create one.
            this.associatedFiles = catalog["/AF"] as PdfCosArray;
            for(int i = 0; i < names.Length; i += 2) {
                // Pairs are read two at a time, e.g. an array of length 6 yields items 0, 1 and 2;
                // base.InsertItem bypasses the override, so loaded pairs are not added to names a
                // second time.
                PdfDocumentFileAttachment pdfDocumentFileAttachment = new PdfDocumentFileAttachment(names[i + 1] as PdfCosDictionary);
                pdfDocumentFileAttachment.Name = names[i] as PdfCosString;
                base.InsertItem(i / 2, pdfDocumentFileAttachment);
            }
        }
        internal PdfCosArray NamesArray {
            get {
                return names;
            }
        }
        PdfCosArray FlattenNameTree(PdfCosDictionary rootNode) {
            PdfCosArray pdfCosArray = new PdfCosArray();
            CollectNames(pdfCosArray, rootNode);
            return pdfCosArray;
        }
        void CollectNames(PdfCosArray result, PdfCosDictionary node) {
            // Depth-first walk with an explicit stack; the visited set skips a node already read,
            // so a Kids cycle or a node shared by two parents is read only once.
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            pending.Push(node);
            while(pending.Count > 0) {
                PdfCosDictionary current = pending.Pop();
                if(current == null || !visited.Add(current))
                    continue;
                PdfCosArray nodeNames = current[PdfNames.Names] as PdfCosArray;
                if(nodeNames != null) {
                    // Only whole pairs whose value is a dictionary are kept, and a key that is not
                    // a string is added as null; an odd trailing entry is ignored.
                    for(int i = 0; i + 1 < nodeNames.Length;) {
                        PdfCosString pdfCosString = nodeNames[i] as PdfCosString;
                        PdfCosDictionary pdfCosDictionary = nodeNames[i + 1] as PdfCosDictionary;
                        if(pdfCosDictionary != null) {
                            result.Add(pdfCosString);
                            result.Add(pdfCosDictionary);
                        }
                        i += 2;
                    }
                }
                PdfCosArray kids = current[PdfNames.Kids] as PdfCosArray;
                if(kids != null) {
                    // Kids are pushed last to first so the first kid is popped first, keeping the
                    // leaves in left-to-right order.
                    for(int i = kids.Length - 1; i >= 0; i--) {
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                        pending.Push(kid);
                    }
                }
            }
        }
        protected override void InsertItem(int index, PdfDocumentFileAttachment newItem) {
            // An attachment already in the list is ignored, so adding the same object twice leaves
            // one copy and leaves names unchanged.
            if(IndexOf(newItem) == -1) {
                base.InsertItem(index, newItem);
                // An empty key becomes the tick count followed by the new Count, e.g. ticks
                // 638000000000000000 with Count 3 gives 6380000000000000003.
                if(string.IsNullOrEmpty(newItem.Name.Value)) newItem.Name.Value = DateTime.Now.Ticks.ToString() + Count.ToString();
                // Inserting at index 2 puts the key at names[4] and the dictionary at names[5],
                // shifting later pairs by two.
                names.Insert(index * 2, newItem.Name);
                names.Insert(index * 2 + 1, newItem.FileSpecification.Dictionary);
                if(associatedFiles != null) {
                    if(associatedFiles.IndexOf(newItem.FileSpecification.Dictionary) == -1) {
                        associatedFiles.Add(newItem.FileSpecification.Dictionary);
                    }
                }
            }
        }
        protected override void SetItem(int index, PdfDocumentFileAttachment newItem) {
            base.SetItem(index, newItem);
            // Both slots of the pair are overwritten, and the new dictionary is added to AF only
            // if absent; the replaced item's dictionary is not removed from AF here.
            names[index * 2] = newItem.Name;
            names[index * 2 + 1] = newItem.FileSpecification.Dictionary;
            if(associatedFiles != null) {
                if(associatedFiles.IndexOf(newItem.FileSpecification.Dictionary) == -1) {
                    associatedFiles.Add(newItem.FileSpecification.Dictionary);
                }
            }
        }
        protected override void RemoveItem(int index) {
            PdfDocumentFileAttachment pdfDocumentFileAttachment = this[index];
            base.RemoveItem(index);
            // The dictionary at 2k+1 is removed before the key at 2k, so the first removal does
            // not shift the second index.
            names.RemoveAt(index * 2 + 1);
            names.RemoveAt(index * 2);
            if(associatedFiles != null) {
                if(associatedFiles.IndexOf(pdfDocumentFileAttachment.FileSpecification.Dictionary) != -1) {
                    associatedFiles.Remove(pdfDocumentFileAttachment.FileSpecification.Dictionary);
                }
            }
        }
        protected override void ClearItems() {
            // Clear empties the whole AF array, including entries that did not come from this
            // collection.
            names.Clear();
            if(associatedFiles != null) {
                associatedFiles.Clear();
            }
            base.ClearItems();
        }
        /// <summary>
        /// Names are bubble-sorted in ordinal order of their symbol-table form, as name trees
        /// require, without rewriting them; each swap goes through SetItem, which keeps names in step.
        /// </summary>
        internal void SortByName() {
            bool sorted = false;
            WinAnsiEncoding encoding = WinAnsiEncoding.Instance;
            string[] keys = new string[Count];
            for(int i = 0; i < Count; i++) {
                // Each key is run through WinAnsiEncoding and back, so characters outside that
                // encoding compare as the encoding maps them.
                keys[i] = encoding.GetString(encoding.GetBytes(this[i].Name.Value));
            }
            while(!sorted) {
                sorted = true;
                for(int i = 0; i < Count - 1; i++) {
                    // E.g. keys b, a, c: the first pass swaps to a, b, c and marks unsorted, and
                    // the second pass finds no swap and stops.
                    if(string.CompareOrdinal(keys[i], keys[i + 1]) > 0) {
                        PdfDocumentFileAttachment pdfDocumentFileAttachment = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = pdfDocumentFileAttachment;
                        // keys is a separate array, so it is swapped by hand to match the items.
                        string key = keys[i];
                        keys[i] = keys[i + 1];
                        keys[i + 1] = key;
                        sorted = false;
                    }
                }
            }
        }
        public PdfDocumentFileAttachment this[string name] {
            get {
                PdfDocumentFileAttachment pdfDocumentFileAttachment = null;
                for(int i = 0; i < Count; i++) {
                    // Linear search on the exact key; returns the first match, or null when none
                    // matches.
                    if(this[i].Name.Value == name) {
                        pdfDocumentFileAttachment = this[i];
                        break;
                    }
                }
                return pdfDocumentFileAttachment;
            }
        }
    }
}
