/*
 * Keeps a list of alternate images and a PDF array of their dictionaries in step. Each override of
 * the Collection hooks changes both, so the array handed out through BatchBuildMethod, which
 * PdfImage stores under Alternates, matches the list.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics
{
	public class PdfAlternateImageCollection : System.Collections.ObjectModel.Collection<PdfAlternateImage>
	{
		private MivaFen.Core.Cos.PdfCosArray cosArray;

		public PdfAlternateImageCollection()
		{
			this.cosArray = new Core.Cos.PdfCosArray();
		}

		internal MivaFen.Core.Cos.PdfCosArray BatchBuildMethod
		{
			get
			{
				return cosArray;
			}
		}

		protected override void InsertItem(int index, PdfAlternateImage alternateImage)
		{
			// An item whose dictionary is already in the array is skipped silently, so list and
			// array keep the same length. A null item throws a NullReferenceException here, before
			// anything changes.
			if (cosArray.IndexOf(alternateImage.GenerateIcon) == -1)
			{
				base.InsertItem(index, alternateImage);
				cosArray.Insert(index, alternateImage.GenerateIcon);
			}
		}

		protected override void SetItem(int index, PdfAlternateImage alternateImage)
		{
			base.SetItem(index, alternateImage);
			cosArray[index] = alternateImage.GenerateIcon;
		}

		protected override void RemoveItem(int index)
		{
			// The item is read before removal because its dictionary is what must be taken out of
			// the array.
			PdfAlternateImage alternateImage = base[index];
			base.RemoveItem(index);
			cosArray.Remove(alternateImage.GenerateIcon);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			cosArray.Clear();
		}
	}
}
