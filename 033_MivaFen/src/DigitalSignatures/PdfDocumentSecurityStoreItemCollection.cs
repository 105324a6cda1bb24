/*
 * A collection of security-store items that mirrors every insert, replacement, removal and clear
 * into a backing PDF array, keeping the streams at the same indexes in both.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.DigitalSignatures
{
	public class PdfDocumentSecurityStoreItemCollection : Collection<PdfDocumentSecurityStoreItem>
	{
		private PdfCosArray cosArrayDss;

		/// <summary>
		/// Initializes a new instance of the PdfDocumentSecurityStoreItemCollection class.
		/// </summary>
		public PdfDocumentSecurityStoreItemCollection()
		{
			this.cosArrayDss = new PdfCosArray();
		}

		internal PdfDocumentSecurityStoreItemCollection(PdfCosArray cosArrayDss)
		{
			this.cosArrayDss = cosArrayDss;

			// Calls base.InsertItem directly and skips the override, because the array already
			// holds these streams and the override would insert them a second time.
			for (int i = 0; i < cosArrayDss.Length; i++)
			{
				base.InsertItem(i, new PdfDocumentSecurityStoreItem(cosArrayDss[i] as PdfCosStream));
			}
		}

		internal PdfCosArray UnregisterClient
		{
			get
			{
				return cosArrayDss;
			}
		}

		protected override void InsertItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			// Adding an instance that is already present does nothing, so the collection and the
			// array each keep a single copy.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				cosArrayDss.Insert(index, newItem.UnregisterClient);
			}
		}

		protected override void SetItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			base.SetItem(index, newItem);
			cosArrayDss[index] = newItem.UnregisterClient;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			cosArrayDss.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			cosArrayDss.Clear();
		}
	}
}
