/*
 * Keeps a list of attribute class names in step with their PDF object form, which is either a
 * single name object or an array of name objects. Reads go through the base Collection<string>,
 * and every insert, replace, remove or clear is mirrored into the COS object so that CosData
 * matches the list. A collection built from a single name becomes an array the first time an item
 * is inserted, removed or cleared, while SetItem on it replaces the single name instead. The list
 * holds trimmed text, and the COS copy carries the FileCollection.DetachQueue(131) prefix and is
 * passed through ReferenceSite.ChangeNode.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.LogicalStructure
{
    public class PdfAttributeClassCollection : Collection<string>
    {
        private PdfCosArray cosArray;
        private PdfCosName cosName;

		public PdfAttributeClassCollection()
		{
            cosArray = new PdfCosArray();
		}
	
		#region Internal Methods

		/// <summary>
		/// Array entries that are not names still take a slot, as null, so list indexes and array
		/// indexes stay aligned for later SetItem and RemoveItem calls.
		/// </summary>
		internal PdfAttributeClassCollection(PdfCosArray cosArray)
		{
            this.cosArray = cosArray;

            for (int i = 0; i < cosArray.Length; i++)
			{
                PdfCosName itemName = cosArray[i] as PdfCosName;
                
                if (itemName != null)
				{
                    // Calls base.InsertItem directly so the override below does not add a second
                    // copy of the name to the array being read.
                    base.InsertItem(i, itemName.Value);
				}
				else
				{
                    base.InsertItem(i, null);
				}
			}
		}

        internal PdfAttributeClassCollection(PdfCosName cosName)
        {
            this.cosName = cosName;

            base.InsertItem(0, cosName.Value);
        }

        /// <summary>
        /// Returns the single name while no array exists and the array otherwise; after any insert,
        /// remove or clear this is always the array.
        /// </summary>
        internal PdfCosObject CosData
        {
            get
            {
                if (cosArray == null)
                {
                    return cosName;
                }

                return cosArray;
            }
        }
		#endregion

		#region Protected Methods

		protected override void InsertItem(int index, string newItem)
		{
			if (string.IsNullOrEmpty(newItem))
			{
                throw new ArgumentNullException(FileCollection.DetachQueue(14906));
			}

            // The existing single name moves into a new array first, so inserting "B" at index 1
            // into a collection built from name A gives the array [A, B].
            if (cosArray == null && cosName != null)
            {
                cosArray = new PdfCosArray();
                cosArray.Add(cosName);

                cosName = null;
            }

            newItem = newItem.Trim();
			// The list keeps the trimmed text without the prefix; only the COS copy below gets it.
			base.InsertItem(index, newItem);

            if (!newItem.StartsWith(FileCollection.DetachQueue(131)))
			{
                newItem = FileCollection.DetachQueue(131) + newItem;
			}

            newItem = ReferenceSite.ChangeNode(newItem, true);

            cosArray.Insert(index, new PdfCosName(newItem));
		}

		protected override void SetItem(int index, string newItem)
		{
			if (string.IsNullOrEmpty(newItem))
			{
                throw new ArgumentNullException(FileCollection.DetachQueue(14906));
			}

            newItem = newItem.Trim();
			base.SetItem(index, newItem);

            if (!newItem.StartsWith(FileCollection.DetachQueue(131)))
			{
                newItem = FileCollection.DetachQueue(131) + newItem;
			}

            newItem = ReferenceSite.ChangeNode(newItem, true);

            // With no array, the collection was built from one name, so base.SetItem has already
            // required index 0, and the name object is replaced rather than converted.
            if (cosArray == null)
            {
                cosName = new PdfCosName(newItem);
            }
            else
            {
                cosArray[index] = new PdfCosName(newItem);
            }
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// A collection built from a single name starts an empty array when removing or clearing.
			if (this.cosArray == null)
			{
				this.cosArray = new PdfCosArray();
				this.cosName = null;
			}
			else
			{
				this.cosArray.RemoveAt(index);
			}
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			if (this.cosArray == null)
			{
				this.cosArray = new PdfCosArray();
				this.cosName = null;
			}
			else
			{
				this.cosArray.Clear();
			}
		}
		#endregion
	}
}
