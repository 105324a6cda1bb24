/*
 * Keeps an ordered list of alternate images and a parallel array of their dictionaries. Every
 * insert, replace, remove and clear is applied to both, so index i in the list matches index i in
 * the array.
 */
namespace MivaFen.Graphics
{
	using System.Collections.ObjectModel;
	using Core.Cos;
	public class PdfAlternateImageCollection : Collection<PdfAlternateImage>
	{
		public PdfAlternateImageCollection()
		{
			array = new PdfCosArray();
		}
		internal PdfCosArray CosArray
		{
			get { return array; }
		}
		protected override void InsertItem(int index, PdfAlternateImage alternateImage)
		{
			// Duplicates are found by dictionary, so adding the same alternate image a second time
			// is silently ignored and neither list changes.
			if (array.IndexOf(alternateImage.CosDictionary) == -1)
			{
				base.InsertItem(index, alternateImage);
				array.Insert(index, alternateImage.CosDictionary);
			}
		}
		protected override void SetItem(int index, PdfAlternateImage alternateImage)
		{
			base.SetItem(index, alternateImage);
			array[index] = alternateImage.CosDictionary;
		}
		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			// The array entry is removed by matching the dictionary rather than by index.
			array.Remove(item.CosDictionary);
		}
		protected override void ClearItems()
		{
			base.ClearItems();
			array.Clear();
		}
		PdfCosArray array;
	}
}
