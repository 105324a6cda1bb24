using System.Collections.ObjectModel;

using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
	/// Represents a strictly typed collection of <see cref="PdfStructureElementAttribute"/> objects.
	/// </summary>
	public class PdfStructureElementAttributeCollection : Collection<PdfStructureElementAttribute>
	{
		#region Fields

		// container for collection
		PdfCosArray collection;

		#endregion

		#region Constructors
		/// <summary>
		/// Initialize a new instance of the <see cref="PdfStructureElementAttributeCollection"/> class.
		/// </summary>
		public PdfStructureElementAttributeCollection()
		{
			// The stored array is what the owning element puts under its A key; every edit is
			// mirrored into it.
			collection = new PdfCosArray();
		}

		internal PdfStructureElementAttributeCollection(PdfCosArray cosArray)
		{
			// Wraps an array read from a document; the typed list starts empty, so indices match
			// the array only for items added afterwards.
			collection = cosArray;
		}

		#endregion

		internal PdfCosObject CosObject
		{
			get
			{
				return collection;
			}
		}


		#region Overrides
		/// <inheritdoc/>
		protected override void InsertItem(int index, PdfStructureElementAttribute newItem)
		{
			base.InsertItem(index, newItem);
			// The base list is updated first, then the array at the same index, so the two stay
			// aligned as long as they started aligned.
			collection.Insert(index, newItem.CosDictionary);
		}

		/// <inheritdoc/>
		protected override void SetItem(int index, PdfStructureElementAttribute newItem)
		{
			base.SetItem(index, newItem);
			collection[index] = newItem.CosDictionary;
		}

		/// <inheritdoc/>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			collection.RemoveAt(index);
		}

		/// <inheritdoc/>
		protected override void ClearItems()
		{
			base.ClearItems();
			// Clearing empties the stored array as well, leaving no attributes in the document.
			collection.Clear();
		}
		#endregion
	}
}
