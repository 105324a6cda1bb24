/*
 * Keeps a Collection of attachments in step with a flat key/value array, where the item at index i
 * owns slots 2i (name key) and 2i+1 (dictionary). The constructor reads the catalog's Names →
 * EmbeddedFiles name tree, flattens it depth-first, and builds one attachment per pair. An
 * optional second array taken from the catalog under key 143 also receives each added dictionary.
 * Every mutating override updates both arrays, and DeleteAddin rewrites all keys and then sorts
 * the items.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
    public class PdfDocumentFileAttachmentCollection : Collection<PdfDocumentFileAttachment>
    {
        /// <summary>
        /// May be null. Every use checks first.
        /// </summary>
        private PdfCosArray fileReferences;
        private PdfCosArray namesArray;
        internal PdfDocumentFileAttachmentCollection(PdfCosDictionary catalog)
        {
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;
            PdfCosDictionary embeddedFiles;
            if (names != null)
            {
                embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles != null)
                {
                    // Pairs from nested Kids are appended in tree order, so leaves come out left
                    // to right.
                    namesArray = FlattenNameTree(embeddedFiles);
                }
            }

            if (namesArray == null)
            {
                namesArray = new PdfCosArray();
            }

            this.fileReferences = catalog[SelectionResolver.NavigateProcess(143)] as PdfCosArray;
            int i = 0;
            while (i < namesArray.Length)
            {
                // Uses base.InsertItem to skip the override, because namesArray already holds
                // these pairs and fileReferences must not change. Pair i=4 becomes item 2.
                PdfDocumentFileAttachment attachment = new PdfDocumentFileAttachment(namesArray[i + 1] as PdfCosDictionary);
                attachment.ResolveServer = namesArray[i] as PdfCosString;
                base.InsertItem(i / 2, attachment);
                i += 2;
            }
        }

        internal PdfCosArray DisconnectForm
        {
            get { return namesArray; }
        }

        private PdfCosArray FlattenNameTree(PdfCosDictionary root)
        {
            PdfCosArray result = new PdfCosArray();
            CollectNames(result, root);
            return result;
        }

        /// <summary>
        /// Leaf pairs whose value is not a dictionary are dropped, key and value together. A key
        /// that is not a string is stored as null.
        /// </summary>
        private void CollectNames(PdfCosArray result, PdfCosDictionary node)
        {
            PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
            PdfCosArray kids;
            if (names != null)
            {
                for (int i = 0; i < names.Length; i += 2)
                {
                    PdfCosString key = names[i] as PdfCosString;
                    PdfCosDictionary value = names[i + 1] as PdfCosDictionary;
                    if (value != null)
                    {
                        result.Add(key);
                        result.Add(value);
                    }
                }
            }

            kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int j = 0; j < kids.Length; j++)
                {
                    PdfCosDictionary kid = kids[j] as PdfCosDictionary;
                    CollectNames(result, kid);
                }
            }
        }

        /// <summary>
        /// An item already present is ignored silently.
        /// </summary>
        protected override void InsertItem(int index, PdfDocumentFileAttachment newItem)
        {
            if (base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                if (string.IsNullOrEmpty(newItem.ResolveServer.Value))
                {
                    // Count is read after the base insert. Ticks 500 with three items after
                    // insertion gives the key "5003".
                    newItem.ResolveServer.Value = DateTime.Now.Ticks + base.Count.ToString();
                }

                // The key goes in first, so the dictionary insert at index*2+1 lands right after
                // it.
                namesArray.Insert(index * 2, newItem.ResolveServer);
                namesArray.Insert(index * 2 + 1, newItem.DisconnectForm.DisconnectForm);
                if (fileReferences != null)
                {
                    if (fileReferences.IndexOf(newItem.DisconnectForm.DisconnectForm) == -1)
                    {
                        fileReferences.Add(newItem.DisconnectForm.DisconnectForm);
                    }
                }
            }
        }

        protected override void SetItem(int index, PdfDocumentFileAttachment newItem)
        {
            // There is no duplicate check or key generation. The replaced item's dictionary stays
            // in fileReferences.
            base.SetItem(index, newItem);
            namesArray[index * 2] = newItem.ResolveServer;
            namesArray[index * 2 + 1] = newItem.DisconnectForm.DisconnectForm;
            if (fileReferences != null)
            {
                if (fileReferences.IndexOf(newItem.DisconnectForm.DisconnectForm) == -1)
                {
                    fileReferences.Add(newItem.DisconnectForm.DisconnectForm);
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfDocumentFileAttachment removed = base[index];
            base.RemoveItem(index);
            // The higher slot is removed first, so removing it does not shift the key slot at
            // index*2.
            namesArray.RemoveAt(index * 2 + 1);
            namesArray.RemoveAt(index * 2);
            if (fileReferences != null)
            {
                if (fileReferences.IndexOf(removed.DisconnectForm.DisconnectForm) != -1)
                {
                    fileReferences.Remove(removed.DisconnectForm.DisconnectForm);
                }
            }
        }

        protected override void ClearItems()
        {
            // Both arrays are emptied before the base list, so all three are empty together.
            namesArray.Clear();
            if (fileReferences != null)
            {
                fileReferences.Clear();
            }

            base.ClearItems();
        }

        internal void DeleteAddin()
        {
            bool sorted = false;
            ImageInfo codec = ImageInfo.ReduceOutline;
            for (int i = 0; i < base.Count; i++)
            {
                // Every key is rewritten through the codec's ChangeResource and then FreeAddin
                // before sorting.
                base[i].ResolveServer.Value = codec.FreeAddin(codec.ChangeResource(base[i].ResolveServer.Value));
            }

            // Bubble sort by ordinal comparison. Each swap goes through the indexer and so through
            // SetItem, which keeps namesArray pairs in the same order. Keys "b","a" swap on the
            // first pass, and the second pass ends it.
            while (!sorted)
            {
                sorted = true;
                for (int j = 0; j < base.Count - 1; j++)
                {
                    if (string.CompareOrdinal(base[j].ResolveServer.Value, base[j + 1].ResolveServer.Value) > 0)
                    {
                        PdfDocumentFileAttachment swap = base[j];
                        base[j] = base[j + 1];
                        base[j + 1] = swap;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item whose key matches exactly (ordinal), or null if none does.
        /// </summary>
        public PdfDocumentFileAttachment this[string name]
        {
            get
            {
                PdfDocumentFileAttachment found = null;
                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].ResolveServer.Value == name)
                    {
                        found = base[i];
                        break;
                    }
                }

                return found;
            }
        }
    }
}
