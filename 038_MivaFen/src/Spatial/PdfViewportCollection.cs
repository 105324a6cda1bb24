namespace MivaFen.Spatial
{
	using MivaFen.Core.Cos;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Represents collection of Viewport objects.
	/// </summary>
	public class PdfViewportCollection : Collection<PdfViewport>
	{
		private PdfCosArray addressInstance;

		/// <summary>
		/// Constructs new instance of PdfViewportCollection.
		/// </summary>
		public PdfViewportCollection()
		{
			this.addressInstance = new PdfCosArray();
		}

		/// <summary>
		/// Wraps an existing array; non-dictionary entries are skipped, so list indices can be
		/// lower than array indices after such an entry.
		/// </summary>
		internal PdfViewportCollection(PdfCosArray addressInstance)
		{
			this.addressInstance = addressInstance;

			for(int i = 0; i < addressInstance.Length; ++i)
			{
				PdfCosDictionary cosDictionary = addressInstance[i] as PdfCosDictionary;

				if(cosDictionary != null)
				{
					PdfViewport viewport = new PdfViewport(cosDictionary);
					// Calls the base insert directly so the array being read is left alone.
					base.InsertItem(this.Count, viewport);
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
		/// <param name="newViewport"></param>
		protected override void InsertItem(int index, PdfViewport newViewport)
		{
			base.InsertItem(index, newViewport);

			// The dictionary is inserted only if not already present, so re-adding does not
			// duplicate it.
			if(this.addressInstance.IndexOf(newViewport.PrintDockingPane) == -1)
			{
				this.addressInstance.Insert(index, newViewport.PrintDockingPane);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="viewport"></param>
		protected override void SetItem(int index, PdfViewport viewport)
		{
			// The previous dictionary is replaced in the array at its own position.
			int arrayIndex = this.addressInstance.IndexOf(this[index].PrintDockingPane);
			base.SetItem(index, viewport);
			if(arrayIndex == -1)
			{
				this.addressInstance.Add(viewport.PrintDockingPane);
			}
			else
			{
				this.addressInstance[arrayIndex] = viewport.PrintDockingPane;
			}
		}

		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection`1.
		/// </summary>
		/// <param name="index"></param>
		protected override void RemoveItem(int index)
		{
			PdfViewport viewport = this[index];
			base.RemoveItem(index);
			// Removes the same dictionary object from the array after the list removal.
			this.addressInstance.Remove(viewport.PrintDockingPane);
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
