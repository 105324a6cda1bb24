/*
 * Keeps a Collection of Pdf3DView in step with a COS array of view dictionaries. At construction
 * each array element that is a dictionary is wrapped; other elements are skipped. Each overridden
 * mutator changes the collection and then applies the same change to the array through the view's
 * SplitBookmark dictionary.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	public class Pdf3DViewCollection : Collection<Pdf3DView>
	{
		private PdfCosArray cosArray;

		internal Pdf3DViewCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			for(int i = 0; i < cosArray.Length; i++)
			{
                PdfCosDictionary cosDictionary = cosArray[i] as PdfCosDictionary;

				if(cosDictionary != null)
				{
					Pdf3DView pdf3DView = new Pdf3DView(cosDictionary);
					this.Items.Add(pdf3DView);
				}
			}
		}

		protected override void InsertItem(int index, Pdf3DView newItem)
		{
			// When the view's dictionary is already in the array, the insert is ignored without
			// error, so one dictionary is never added twice.
			if(this.cosArray.IndexOf(newItem.SplitBookmark) == -1)
			{
				base.InsertItem(index, newItem);
				this.cosArray.Insert(index, (PdfCosObject)newItem.SplitBookmark);
			}
		}

		protected override void SetItem(int index, Pdf3DView newItem)
		{
			base.SetItem(index, newItem);
			this.cosArray[index] = (PdfCosObject)newItem.SplitBookmark;
		}

		protected override void RemoveItem(int index)
		{
			// The dictionary is read before the base removal, since this[index] no longer refers
			// to that view afterwards.
			PdfCosDictionary removedDictionary = this[index].SplitBookmark;
			base.RemoveItem(index);
			this.cosArray.Remove((PdfCosObject)removedDictionary);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			this.cosArray.Clear();
		}
	}
}
