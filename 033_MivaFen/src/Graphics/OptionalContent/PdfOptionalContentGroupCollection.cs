/*
 * Holds optional content groups and sets in one of two modes. When built with a cos array, as an
 * optional content set does, every insert, replacement and removal is mirrored at the same index
 * in that array, and sets are refused. When built with the flag, it has no array but keeps a name
 * lookup that RebuildActivity fills. While the flag behind CloseConnection is false, every change
 * throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents collection of optional content groups.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentBase>
    {
        private PdfCosArray cosArray;

        /// <summary>
        /// When false, callers cannot change the collection. The array constructor always sets it
        /// to true.
        /// </summary>
        private bool notUsedByOcProperties;

        private Dictionary<string, PdfOptionalContentBase> dicOptionalContentGroup;

        internal PdfOptionalContentGroupCollection(bool notUsedByOcProperties)
        {
            this.notUsedByOcProperties = notUsedByOcProperties;
            dicOptionalContentGroup = new Dictionary<string, PdfOptionalContentBase>();
        }

        internal PdfOptionalContentGroupCollection(PdfCosArray cosArray)
        {
            notUsedByOcProperties = true;
            this.cosArray = cosArray;
        }

        internal bool CloseConnection
        {
            get
            {
                return notUsedByOcProperties;
            }
            set
            {
                notUsedByOcProperties = value;
            }
        }

        /// <summary>
        /// IndexerName only sets the name other .NET languages see for this indexer. A lookup
        /// returns null when the key is absent.
        /// </summary>
        [IndexerName("HideRegistry")]
        internal PdfOptionalContentBase this[string howKeyname]
        {
            get
            {
                PdfOptionalContentBase outValue = null;
                dicOptionalContentGroup.TryGetValue(howKeyname, out outValue);
                return outValue;
            }
        }

        /// <summary>
        /// Goes through Add and therefore InsertItem, so it throws while the flag is false. A group
        /// that is already present is not added again, but its key is still recorded and overwrites
        /// any earlier entry for that key.
        /// </summary>
        internal void RebuildActivity(string keyName, PdfOptionalContentBase pdfValue)
        {
            Add(pdfValue);
            dicOptionalContentGroup[keyName] = pdfValue;
        }

        protected override void InsertItem(int index, PdfOptionalContentBase item)
        {
            if (notUsedByOcProperties == false)
            {
                throw new InvalidOperationException("Optional content groups cannot be inserted in the collection.");
            }

            if (cosArray != null)
            {
                // Refusing sets keeps the mirrored array limited to group dictionaries.
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException("An optional content set cannot be inserted in the collection.");
                }

                // The dictionary is written to the array only if it is absent there, and the item
                // goes into this collection only if it is absent here. Adding the same group twice
                // therefore changes nothing.
                if (cosArray.IndexOf(item.EnableClient) == -1)
                {
                    cosArray.Insert(index, item.EnableClient);
                }
            }

            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentBase item)
        {
            if (notUsedByOcProperties == false)
            {
                throw new InvalidOperationException("Optional content groups cannot be inserted in the collection.");
            }

            if (cosArray != null)
            {

                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException("An optional content set cannot be inserted in the collection.");
                }

                if (cosArray.IndexOf(item.EnableClient) == -1)
                {
                    cosArray[index] = item.EnableClient;
                }
            }

            if (IndexOf(item) == -1)
            {
                base.SetItem(index, item);
            }
        }

        protected override void ClearItems()
        {
            if (notUsedByOcProperties == false)
            {
                throw new InvalidOperationException("Optional content groups cannot be removed.");
            }

            base.ClearItems();

            if (cosArray != null)
            {
                cosArray.Clear();
            }
        }

        protected override void RemoveItem(int index)
        {
            if (notUsedByOcProperties == false)
            {
                throw new InvalidOperationException("Optional content groups cannot be removed.");
            }

            if (cosArray != null)
            {
                // Removes from the array by position before the base removal, which relies on both
                // lists holding the same order.
                cosArray.RemoveAt(index);
            }

            base.RemoveItem(index);
        }
    }
}
