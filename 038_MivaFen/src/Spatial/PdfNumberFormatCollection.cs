namespace MivaFen.Spatial
{
	using MivaFen.Core.Cos;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Represents collection of NumberFormat objects.
	/// </summary>
	public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
	{
		private PdfCosArray addressInstance;


		/// <summary>
		/// Constructs new instance og PdfNumberFormatCollection.
		/// </summary>
		public PdfNumberFormatCollection()
		{
			this.addressInstance = new PdfCosArray();
		}

		/// <summary>
		/// Wraps an existing array; items are read from it in order and the array stays the backing
		/// store, so edits through the collection change the document object.
		/// </summary>
		internal PdfNumberFormatCollection(PdfCosArray addressInstance)
		{
			this.addressInstance = addressInstance;

			for(int i = 0; i < addressInstance.Length; ++i)
			{
				PdfCosDictionary cosDictionary = addressInstance[i] as PdfCosDictionary;

				if(cosDictionary != null)
				{
					PdfNumberFormat numberFormat = new PdfNumberFormat(cosDictionary);
					// Calls the base insert directly so the wrapped array is not touched while it
					// is being read; calling the override would find each dictionary already
					// present anyway.
					base.InsertItem(this.Count, numberFormat);
				}
			}
		}

		internal PdfCosArray DetachQueue
		{
			get
			{
				return this.addressInstance;
			}
		}

		/// <summary>
		/// Inserts element into the System.Collections.ObjectModel.Collection`1 at the specified index
		/// </summary>
		/// <param name="index"></param>
		/// <param name="numberFormat"></param>
		protected override void InsertItem(int index, PdfNumberFormat numberFormat)
		{
			base.InsertItem(index, numberFormat);

			// Skips the array insert when the dictionary is already there, so wrapping or
			// re-adding never duplicates an entry in the document array.
			if(this.addressInstance.IndexOf(numberFormat.DetachQueue) == -1)
			{
				this.addressInstance.Insert(index, numberFormat.DetachQueue);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="viewport"></param>
		protected override void SetItem(int index, PdfNumberFormat viewport)
		{
			// The old dictionary is replaced in the array at its own position as well.
			int arrayIndex = this.addressInstance.IndexOf(this[index].DetachQueue);
			base.SetItem(index, viewport);
			if(arrayIndex == -1)
			{
				this.addressInstance.Add(viewport.DetachQueue);
			}
			else
			{
				this.addressInstance[arrayIndex] = viewport.DetachQueue;
			}
		}

		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection`1.
		/// </summary>
		/// <param name="index"></param>
		protected override void RemoveItem(int index)
		{
			PdfNumberFormat numberFormat = this[index];
			base.RemoveItem(index);
			// Removes by object identity after the list removal; if the dictionary is absent from
			// the array only the list changes.
			this.addressInstance.Remove(numberFormat.DetachQueue);
		}

		/// <summary>
		/// Removes all elements from the System.Collections.ObjectModel.Collection`1.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			this.addressInstance.Clear();
		}
	}
}
