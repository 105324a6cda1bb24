namespace MivaFen.Graphics.OptionalContent
{
    using System.Collections.ObjectModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Keeps this collection and the underlying PDF array in step, so the position of a group
    /// matches the position of its dictionary in the array.
    /// </summary>
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        private PdfCosArray cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            this.cosOCGArray = new PdfCosArray();
        }

        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            // OCGs array (REQUIRED)
            this.cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;
            // A missing OCGs entry is created empty and written back into the properties
            // dictionary.
            if (this.cosOCGArray == null)
            {
                this.cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[PdfNames.OCGs] = this.cosOCGArray;
            }

            // Go through each OCG
            for (int i = 0; i < this.cosOCGArray.Length; i++)
            {
                // Non-dictionary entries are skipped. This can shift positions between the list
                // and the array.
                PdfCosDictionary cosOCG = this.cosOCGArray[i] as PdfCosDictionary;
                if (cosOCG != null)
                {
                    PdfOptionalContentGroup newOCG = new PdfOptionalContentGroup(cosOCG);

                    // Add them to the list
                    base.InsertItem(this.Count, newOCG);
                }
            }
        }

        internal PdfCosArray CosOCGArray
        {
            get
            {
                return this.cosOCGArray;
            }

            set
            {
                this.cosOCGArray = value;
            }
        }

        // Add and Insert into List and Array
        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            // A group that is already in the list is not added twice. Its dictionary is still
            // added to the array if missing.
            int itemIndex = this.IndexOf(newItem);
            if (itemIndex == -1)
            {
                base.InsertItem(index, newItem);
            }

            if (this.cosOCGArray.IndexOf(newItem.CosOCG) == -1)
            {
                // Appends when the index is past the end of the array. This happens when the list
                // holds more entries than the array.
                if (index > this.cosOCGArray.Length)
                {
                    this.cosOCGArray.Add(newItem.CosOCG);
                }
                else
                {
                    this.cosOCGArray.Insert(index, newItem.CosOCG);
                }
            }
        }

        /// <summary>
        /// Replaces an element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index at which to replace the item.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            // Base first
            var oldCosOCG = this[index].CosOCG;
            base.SetItem(index, newItem);
            int cosIndex = this.cosOCGArray.IndexOf(oldCosOCG);
            if (cosIndex != -1)
            {
                this.cosOCGArray[cosIndex] = newItem.CosOCG;
            }
            else
            {
                this.cosOCGArray.Add(newItem.CosOCG);
            }
        }

        // Remove Element
        protected override void RemoveItem(int index)
        {
            var oldCosOCG = this[index].CosOCG;
            base.RemoveItem(index);
            int cosIndex = this.cosOCGArray.IndexOf(oldCosOCG);
            if (cosIndex != -1)
            {
                this.cosOCGArray.RemoveAt(cosIndex);
            }
        }

        // Clear
        protected override void ClearItems()
        {
            base.ClearItems();
            this.cosOCGArray.Clear();
        }

        // Find OCG for cosOCG in this list
        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            PdfOptionalContentGroup ret = null;

            // Finds a group by comparing its dictionary with the given object.
            foreach (PdfOptionalContentGroup ocg in this)
            {
                if (object.Equals(ocg.CosOCG, cosOCG))
                {
                    ret = ocg;
                    break;
                }
            }

            return ret;
        }
    }
}
