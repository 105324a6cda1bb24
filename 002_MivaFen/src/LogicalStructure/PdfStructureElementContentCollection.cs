using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// This content represents a structure element content collection in tagged PDF document.
    /// </summary>
    public class PdfStructureElementContentCollection : Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
    {
        /// <summary>
        /// Holds the COS array this collection mirrors, so the item list and the array stay index
        /// for index in step.
        /// </summary>
        private PdfCosArray cosArray;
        private PdfStructureElement parent;

        /// <summary>
        /// Represents a collection of IPdfStructureElementContent items in tagged PDF document.
        /// </summary>
        public PdfStructureElementContentCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Wraps an array that already exists. Items for which BatchBuildMemory returns null are
        /// not added.
        /// </summary>
        internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray cosArray, PdfFixedDocument document)
        {
            this.parent = parent;
            this.cosArray = cosArray;
            for (var index = 0; index < cosArray.Length; index++)
            {
                var content = PdfStructureElement.CreateChild(parent, cosArray[index], document);
                if (content != null)
                    base.InsertItem(index, content);
                else
                    cosArray.RemoveAt(index--);
            }
        }

        internal PdfStructureElement Parent
        {
            get => parent;
            set => parent = value;
        }

        /// <summary>
        /// Gets COS presentation object of this collection.
        /// </summary>
        public PdfCosObject CosContent => cosArray;

        /// <summary>
        /// Inserts element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The element to insert.</param>
        protected override void InsertItem(int index, IPdfStructureElementContent newItem)
        {
            // A collection cannot be nested inside another. Nesting throws
            // ArgumentOutOfRangeException before either list changes.
            if (newItem is PdfStructureElementContentCollection)
                throw new ArgumentOutOfRangeException("A collection cannot be child of another collection.");

            // The base call runs first, so if it fails the COS array is left untouched.
            base.InsertItem(index, newItem);
            cosArray.Insert(index, newItem.CosContent);
            // Only structure elements take this collection's parent. Other content items are
            // inserted without a parent link.
            var element = newItem as PdfStructureElement;
            if (element != null)
                element.Parent = parent;
        }

        /// <summary>
        /// Sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to set.</param>
        /// <param name="newItem">The new element.</param>
        protected override void SetItem(int index, IPdfStructureElementContent newItem)
        {
            base.SetItem(index, newItem);
            cosArray[index] = newItem.CosContent;
            var element = newItem as PdfStructureElement;
            if (element != null)
                element.Parent = parent;
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The item list and the COS array are cleared together so they keep the same length.
            base.ClearItems();
            cosArray.Clear();
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Removing at the same index in both lists keeps their positions aligned.
            base.RemoveItem(index);
            cosArray.RemoveAt(index);
        }
    }
}
