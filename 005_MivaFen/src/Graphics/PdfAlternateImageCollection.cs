using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents collection of the alternate images.
	/// </summary>
	public class PdfAlternateImageCollection : Collection<PdfAlternateImage>
	{
		private PdfCosArray cosObject;

		/// <summary>
		/// Initializes a new instance of the PdfAlternateImageCollection class.
		/// </summary>
		public PdfAlternateImageCollection()
		{
			this.cosObject = new PdfCosArray();
		}

		internal PdfCosArray NavigateProcess
		{
			get { return cosObject; }
		}

		/// <summary>
		/// Inserts an alternate image into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which alternateImage should be inserted.</param>
		/// <param name="alternateImage">The object to insert.</param>
		protected override void InsertItem(int index, PdfAlternateImage alternateImage)
		{
			// An item whose dictionary is already in the array is silently skipped, so the list
			// and the array keep the same entries in the same order.
			if (this.cosObject.IndexOf(alternateImage.DisconnectForm) == -1)
			{
				base.InsertItem(index, alternateImage);
				this.cosObject.Insert(index, alternateImage.DisconnectForm);
			}
		}

		/// <summary>
		/// Replaces the alternate image at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the alternate image to replace.</param>
		/// <param name="alternateImage">The new value for the alternate image.</param>
		protected override void SetItem(int index, PdfAlternateImage alternateImage)
		{
			// Replaces in both the list and the array so their indexes stay aligned.
			base.SetItem(index, alternateImage);
			this.cosObject[index] = alternateImage.DisconnectForm;
		}

		/// <summary>
		/// Removes the alternate image at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is read before removal because its dictionary is needed to remove the
			// matching array entry.
			PdfAlternateImage alternateImage = this.Items[index];
			base.RemoveItem(index);
			this.cosObject.Remove(alternateImage.DisconnectForm);
		}

		/// <summary>
		/// Removes all alternate images from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			this.cosObject.Clear();
		}
	}
}
