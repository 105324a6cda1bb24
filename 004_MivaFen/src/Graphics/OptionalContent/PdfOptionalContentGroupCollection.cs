using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Class representing the collection of optional content object.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentBase>
    {
        /// <summary>
        /// When set, this array is a set's OCGs array, kept in step with the items by position.
        /// </summary>
        private PdfCosArray _cosOCGList;
        private bool _isContainer;
        /// <summary>
        /// Created only by the bool constructor. The string indexer and the keyed Add need a
        /// collection made that way.
        /// </summary>
        private Dictionary<string, PdfOptionalContentBase> _optionalContentGroupsLookUp;

        internal PdfOptionalContentGroupCollection(bool isContainer)
        {
            // When false, every insert, replace, remove and clear throws
            // InvalidOperationException. IsContainer can change this later.
            _isContainer = isContainer;
            _optionalContentGroupsLookUp = new Dictionary<string, PdfOptionalContentBase>();
            
        }

        internal PdfOptionalContentGroupCollection(PdfCosArray cosOCGList)
        {
            _isContainer = true;
            _cosOCGList = cosOCGList;
        }

        internal bool IsContainer
        {
            get
            {
                return _isContainer;
            }
            set
            {
                _isContainer = value;
            }
        }

        internal PdfOptionalContentBase this[string optionalContentGroupKey]
        {
            get
            {
                PdfOptionalContentBase optionalContentGroup = null;
                // Returns null for a key that is not present.
                bool found = _optionalContentGroupsLookUp.TryGetValue(optionalContentGroupKey, out optionalContentGroup);
                return optionalContentGroup;  
            }
        }

        internal void Add(string optionalContentGroupKey, PdfOptionalContentBase optionalContentGroup)
        {
            // The key is recorded even when Add ignores the item as a duplicate. A non-container
            // throws before the key is stored.
            Add(optionalContentGroup);
            _optionalContentGroupsLookUp[optionalContentGroupKey] = optionalContentGroup;
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert <paramref name="item"/>.</param>
        /// <param name="item">The object to insert. The value can be null for reference types.</param>
        /// <exception cref="System.InvalidOperationException"> Thrown if collection is not found as a container.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"> The <paramref name="index"/> is greater than
        /// <see cref="System.Collections.Generic.ICollection{T}.Count"/>.</exception>
        /// <exception cref="System.NotSupportedException"> The collection is read-only.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is null.</exception>
        protected override void InsertItem(int index, PdfOptionalContentBase item)
        {
            if (!_isContainer)
            {
                throw new InvalidOperationException("The collection is not a valid container.");
            }

            // Sets may not be placed inside a set's array. The check runs before anything is
            // changed.
            if (_cosOCGList != null)
            {
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException("Optional content groups contained in the array OCGs in OCMD must be dictionaries of Type OCG. Optional content sets cannot nest.");
                }

                // The array and the collection each check for duplicates on their own, so each
                // skips a repeated item independently.
                if (_cosOCGList.IndexOf(item.NavigateMenuItem) == -1)
                {
                    _cosOCGList.Insert(index, item.NavigateMenuItem);
                }
            }

            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }

        
        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="item"/> is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"> is less than 0 or <paramref name="index"/> is greater than
        /// <see cref="System.Collections.Generic.ICollection{T}.Count"/>.</exception>
        protected override void SetItem(int index, PdfOptionalContentBase item)
        {
            if (!_isContainer)
            {
                throw new InvalidOperationException("The collection is not a valid container.");
            }

            if (_cosOCGList != null)
            {
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException("Optional content groups contained in the array OCGs in OCMD must be dictionaries of Type OCG. Optional content sets cannot nest.");
                }

                // The array slot is replaced only if the new dictionary is not already in the
                // array. The item slot is replaced only if the item is not already in the
                // collection.
                if (_cosOCGList.IndexOf(item.NavigateMenuItem) == -1)
                {
                    _cosOCGList[index] = item.NavigateMenuItem;
                }
            }
            
            if (IndexOf(item) == -1)
            {
                base.SetItem(index, item);
            }
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="System.InvalidOperationException"> Thrown if collection is not found as a container.</exception>
        protected override void ClearItems()
        {
            if (!_isContainer)
            {
                throw new InvalidOperationException("The collection is not a valid container.");
            }

            // The keyed lookup is not cleared, so keys added with Add(string, ...) still resolve
            // after Clear.
            base.ClearItems();
            
            if (_cosOCGList != null)
            {
                _cosOCGList.Clear();
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"> Thrown when <paramref name="index"/> is less than 0 or
        /// <paramref name="index"/> is equal to or greater than <see cref="System.Collections.Generic.ICollection{T}.Count"/>.</exception>
        /// <exception cref="System.InvalidOperationException"> Thrown if collection is not found as a container.</exception>
        protected override void RemoveItem(int index)
        {
            if (!_isContainer)
            {
                throw new InvalidOperationException("The collection is not a valid container.");
            }

            if (_cosOCGList != null)
            {
                // Removes the array entry at the same index as the item. This relies on both lists
                // keeping the same order.
                _cosOCGList.RemoveAt(index);
            }

            base.RemoveItem(index);
        }
    }
}
