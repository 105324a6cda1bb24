using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen
{
	/// <summary>
	/// Represents a collection of file attachments associated with document.
	/// </summary>
	public class PdfDocumentFileAttachmentCollection : Collection<PdfDocumentFileAttachment>
	{
		#region Members

		private PdfCosArray array;
		private PdfCosArray fileAttachmentsNamesArray;

		#endregion

		#region Constructor

		/// <summary>
		/// Flattens the embedded files name tree into one array of pairs, key then file spec; entry
		/// i of the collection sits at 2i and 2i+1.
		/// </summary>
		internal PdfDocumentFileAttachmentCollection(PdfCosDictionary document)
		{
			#region Move from NameTreeDictionary

			PdfCosDictionary namesDictionary = document[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary != null)
			{
				PdfCosDictionary embeddedFilesDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesDictionary != null)
				{
					fileAttachmentsNamesArray = ConvertTo1_5FileAttachmentsArray(embeddedFilesDictionary);
				}
			}

			if (fileAttachmentsNamesArray == null)
			{
				fileAttachmentsNamesArray = new PdfCosArray();
			}

			#endregion

			// Index of the attachment in the collection.
			int j = 0;

			// The /AF array is updated only if the document already has one; it is never created
			// here.
			this.array = document["/AF"] as PdfCosArray;

			for (int loop = 0; loop < fileAttachmentsNamesArray.Length; loop += 2)
			{
				// Uses base.InsertItem so that loading does not add the pairs to the names array a
				// second time.
				PdfDocumentFileAttachment attachment = new PdfDocumentFileAttachment(fileAttachmentsNamesArray[loop + 1] as PdfCosDictionary);
				attachment.Value = fileAttachmentsNamesArray[loop] as PdfCosString;
				base.InsertItem(j, attachment);
				j++;
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Flattens the embedded files name tree into an array of name and file specification pairs.
		/// </summary>
		/// <param name="dictionary">Root of the embedded files name tree.</param>
		/// <returns>Array of name and file specification pairs.</returns>
		private PdfCosArray ConvertTo1_5FileAttachmentsArray(PdfCosDictionary dictionary)
		{
			PdfCosArray array = new PdfCosArray();
			CopyToPdfFileAttachmentsArrayPdf1_5(array, dictionary);
			return array;
		}

		/// <summary>
		/// Copies the name and file specification pairs of a name tree node and its kids.
		/// </summary>
		/// <param name="destination">Array that receives the pairs.</param>
		/// <param name="collectionDictionary">Name tree node.</param>
		private void CopyToPdfFileAttachmentsArrayPdf1_5(PdfCosArray destination, PdfCosDictionary collectionDictionary)
		{
			// Pairs whose value is not a dictionary are skipped.
			PdfCosArray namesArray = collectionDictionary[PdfNames.Names] as PdfCosArray;
			if (namesArray != null)
			{
				for (int loop = 0; loop < namesArray.Length; loop += 2)
				{
					PdfCosString key = namesArray[loop] as PdfCosString;
					PdfCosDictionary fileSpec = namesArray[loop + 1] as PdfCosDictionary;
					if (fileSpec != null)
					{
						destination.Add(key);
						destination.Add(fileSpec);
					}
				}
			}

			// Kid nodes are walked depth first, so leaf order is kept.
			PdfCosArray kidsArray = collectionDictionary[PdfNames.Kids] as PdfCosArray;
			if (kidsArray != null)
			{
				for (int loop = 0; loop < kidsArray.Length; loop++)
				{
					PdfCosDictionary directory = kidsArray[loop] as PdfCosDictionary;
					CopyToPdfFileAttachmentsArrayPdf1_5(destination, directory);
				}
			}
		}

		#endregion

		#region Internal Members

		/// <summary>
		/// Gets names array.
		/// </summary>
		internal PdfCosArray PdfFileAttachmentsNamesArray
		{
			get
			{
				return fileAttachmentsNamesArray;
			}
		}

		#endregion

		#region Overridden Members

		/// <summary>
		/// Inserts a new file attachment into the collection at the specified location.
		/// </summary>
		/// <param name="index">The zero-based index at which newItem should be inserted.</param>
		/// <param name="newItem">File attachment to add to the Collection.</param>
		protected override void InsertItem(int index, PdfDocumentFileAttachment newItem)
		{
			// Adding an attachment that is already present does nothing.
			if (this.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.Value.Value))
				{
					// An unnamed attachment gets a unique key: current ticks followed by the new
					// count, for example "6380000000000000003".
					newItem.Value.Value = DateTime.Now.Ticks.ToString() + this.Count.ToString();
				}

				// Keeps the pair layout in step: item index maps to array slots 2i and 2i+1.
				fileAttachmentsNamesArray.Insert(index * 2 + 0, newItem.Value);
				fileAttachmentsNamesArray.Insert(index * 2 + 1, newItem.FileSpec.CosObject);

				if (this.array != null)
				{
					if (array.IndexOf(newItem.FileSpec.CosObject) == -1)
					{
						array.Add(newItem.FileSpec.CosObject);
					}
				}
			}
		}

		/// <summary>
		/// Replaces the file attachment at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to replace.</param>
		/// <param name="newItem">New file attachment.</param>
		protected override void SetItem(int index, PdfDocumentFileAttachment newItem)
		{
			base.SetItem(index, newItem);

			fileAttachmentsNamesArray[index * 2 + 0] = newItem.Value;
			fileAttachmentsNamesArray[index * 2 + 1] = newItem.FileSpec.CosObject;

			if (this.array != null)
			{
				if (array.IndexOf(newItem.FileSpec.CosObject) == -1)
				{
					array.Add(newItem.FileSpec.CosObject);
				}
			}
		}

		/// <summary>
		/// Removes item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfDocumentFileAttachment attachment = this[index];
			base.RemoveItem(index);

			// The file spec at 2i+1 is removed first, so slot 2i still points at the key when it
			// is removed.
			fileAttachmentsNamesArray.RemoveAt(index * 2 + 1);
			fileAttachmentsNamesArray.RemoveAt(index * 2 + 0);

			if (this.array != null)
			{
				if (array.IndexOf(attachment.FileSpec.CosObject) != -1)
				{
					array.Remove(attachment.FileSpec.CosObject);
				}
			}
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			this.fileAttachmentsNamesArray.Clear();

			if (this.array != null)
			{
				this.array.Clear();
			}

			base.ClearItems();
		}

		#endregion

		#region Internal Members

		/// <summary>
		/// Sorts collection by file attachments names.
		/// </summary>
		internal void Sort()
		{
			// Implemented by bubblesort on top of the collection.
			bool sorted = false;

			// Keys are round-tripped through PDF text encoding first, so the order matches the
			// stored bytes.
			PdfTextEncoding encoding = PdfTextEncoding.Instance;

			for (int loop = 0; loop < this.Count; loop++)
			{
				this[loop].Value.Value = encoding.Decode(encoding.Encode(this[loop].Value.Value));
			}

			// Swaps go through SetItem, so the names array stays in step with the collection.
			while (!sorted)
			{
				sorted = true;

				for (int loop = 0; loop < this.Count - 1; loop++)
				{
					if (string.CompareOrdinal(this[loop].Value.Value, this[loop + 1].Value.Value) > 0)
					{
						// Swap items.
						PdfDocumentFileAttachment swap = this[loop];
						this[loop] = this[loop + 1];
						this[loop + 1] = swap;

						sorted = false;
					}
				}
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets item of the collection by name.
		/// </summary>
		/// <param name="name">Item name.</param>
		/// <returns>Item or null if no item with such name is stored in the collection.</returns>
		public PdfDocumentFileAttachment this[string name]
		{
			get
			{
				PdfDocumentFileAttachment item = null;

				for (int loop = 0; loop < this.Count; loop++)
				{
					// Ordinal match on the key, not on FileName; returns the first match.
					if (this[loop].Value.Value == name)
					{
						item = this[loop];
						break;
					}
				}

				return item;
			}
		}

		#endregion
	}
}
