using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Keeps the document-level list of groups, the OCGs array and a map from dictionary to group
    /// in step.
    /// </summary>
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        private Dictionary<PdfCosObject, PdfOptionalContentBase> map;
        private bool isInitialization;
        private PdfCosArray cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            cosOCGArray = new PdfCosArray();
            isInitialization = false;
            map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
        }

        /// <summary>
        /// Creates the OCGs array if it is missing. Entries that are not dictionaries are removed
        /// from the document array itself.
        /// </summary>
        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
            isInitialization = false;
            cosOCGArray = cosOCPropertiesDictionary[Core.PdfNames.OCGs] as PdfCosArray;
            if (cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[Core.PdfNames.OCGs] = cosOCGArray;
            }
            for (var i = 0; i < cosOCGArray.Length; i++)
            {
                var cosOCGDictionary = cosOCGArray[i] as PdfCosDictionary;
                if (cosOCGDictionary != null)
                {
                    var group = new PdfOptionalContentGroup(cosOCGDictionary);
                    base.InsertItem(Count, group);
                    map[(PdfCosObject)cosOCGDictionary] = group;
                }
                else
                {
                    cosOCGArray.RemoveAt(i);
                    // Steps the index back so the element that moved into the removed slot is
                    // still checked.
                    i--;
                }
            }
        }

        internal bool IsInitialization
        {
            get { return isInitialization; }
            set { isInitialization = value; }
        }

        internal PdfCosArray CosOCGArray
        {
            get { return cosOCGArray; }
            set { cosOCGArray = value; }
        }

        #region PdfOptionalContentGroupCollection implementation

        /// <summary>
        /// Inserts an item at the specified index.
        /// </summary>
        /// <param name="index">The index of the inserted item.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            // During initialization duplicates are allowed in the list; a dictionary that the array
            // already holds is not added to it again.
            if (isInitialization || IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
            if (isInitialization)
            {
                map[newItem.DisconnectForm] = newItem;
            }
            if (cosOCGArray.IndexOf(newItem.DisconnectForm) == -1)
            {
                map[newItem.DisconnectForm] = newItem;
                // An index past the end of the array appends instead of inserting, because the two
                // lists can differ in length.
                if (index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.DisconnectForm);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.DisconnectForm);
                }
            }
        }

        /// <summary>
        /// Sets the item at the specified index.
        /// </summary>
        /// <param name="index">The index where to insert the item.</param>
        /// <param name="newItem">PdfOptionalContentGroup to set.</param>
        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);
            cosOCGArray[index] = newItem.DisconnectForm;
            map[newItem.DisconnectForm] = newItem;
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The dictionary is read from the item before the removal and looked up in the array,
            // because the array may be ordered differently from this list.
            var obj = this[index].DisconnectForm;
            var removedFromMap = map.Remove(obj);
            base.RemoveItem(index);
            var arrayIndex = cosOCGArray.IndexOf(obj);
            if (arrayIndex != -1)
            {
                cosOCGArray.RemoveAt(arrayIndex);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosOCGArray.Clear();
            map.Clear();
        }

        #endregion

        /// <summary>
        /// Returns null for a dictionary that is not in the map, or for a map entry that is not a
        /// group.
        /// </summary>
        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            PdfOptionalContentGroup group = null;
            if (map.ContainsKey(cosOCG))
            {
                group = map[cosOCG] as PdfOptionalContentGroup;
            }
            return group;
        }
    }
}
