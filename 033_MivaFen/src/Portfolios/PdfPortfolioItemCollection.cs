using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a collection of embedded files in a PDF portfolio.
	/// </summary>
	public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
	{
		private PdfCosArray nameDictionaryArray;

		/// <summary>
		/// The name tree is flattened into one array of name and value pairs. Item i maps to slots
		/// 2i and 2i+1.
		/// </summary>
		internal PdfPortfolioItemCollection(PdfCosDictionary cosCatalog)
		{
			PdfCosDictionary cosNames = cosCatalog[PdfNames.Names] as PdfCosDictionary;

			if(cosNames != null)
			{
				PdfCosDictionary cosEmbeddedFilesNameTree = cosNames[PdfNames.EmbeddedFiles] as PdfCosDictionary;

				if (cosEmbeddedFilesNameTree != null)
				{
					this.nameDictionaryArray = ExtractNameArray(cosEmbeddedFilesNameTree);
				}
			}

			if (this.nameDictionaryArray == null)
			{
				this.nameDictionaryArray = new PdfCosArray();
			}

			//collect embedded files				
			for (int i = 0; i < this.nameDictionaryArray.Length; i += 2)
			{
				PdfPortfolioItem embeddedFile = new PdfPortfolioItem(this.nameDictionaryArray[i + 1] as PdfCosDictionary);
				embeddedFile.RebuildActivity = this.nameDictionaryArray[i] as PdfCosString;
				// Base insert is used so loading does not append duplicate entries to the array it
				// is reading from.
				base.InsertItem(i / 2, embeddedFile);
			}
		}

		internal PdfCosArray UnregisterClient
		{
			get
			{
				return this.nameDictionaryArray;
			}
		}

		private PdfCosArray ExtractNameArray(PdfCosDictionary embeddedFilesNameTree)
		{
			PdfCosArray allNames = new PdfCosArray();
			CollectNames(allNames, embeddedFilesNameTree);
			return allNames;
		}

		private void CollectNames(PdfCosArray allNames, PdfCosDictionary node)
		{
			// The visited set stops cycles in malformed trees from looping forever, and the
			// explicit stack avoids recursion depth limits.
			HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
			Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
			pending.Push(node);

			while (pending.Count > 0)
			{
				PdfCosDictionary current = pending.Pop();
				if (current == null || !visited.Add(current))
				{
					continue;
				}

				PdfCosArray namesArray = current[PdfNames.Names] as PdfCosArray;
				if (namesArray != null)
				{
					// A trailing unpaired entry is ignored, and pairs whose value is not a
					// dictionary are skipped.
					for (int j = 0; j + 1 < namesArray.Length; j += 2)
					{
						PdfCosString key = namesArray[j] as PdfCosString;
						PdfCosDictionary embeddedFileDictionary = namesArray[j + 1] as PdfCosDictionary;
						if (embeddedFileDictionary != null)
						{
							allNames.Add(key);
							allNames.Add(embeddedFileDictionary);
						}
					}
				}

				PdfCosArray kidsArray = current[PdfNames.Kids] as PdfCosArray;
				if (kidsArray != null)
				{
					// Kids are pushed in reverse so they pop left to right, keeping the names in
					// tree order.
					for (int j = kidsArray.Length - 1; j >= 0; j--)
					{
						PdfCosDictionary kid = kidsArray[j] as PdfCosDictionary;
						if (kid != null)
						{
							pending.Push(kid);
						}
					}
				}
			}
		}

		/// <summary>
		/// Inserts the item at the given index.
		/// </summary>
		/// <param name="index">Zero-based index at which to insert the item.</param>
		/// <param name="newItem">Item to insert.</param>
		protected override void InsertItem(int index, PdfPortfolioItem newItem)
		{
			// An item already in the collection is ignored rather than added twice.
			if (this.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.RebuildActivity.Value))
				{
					// Fills in a unique name key when none exists. Example: 638000000000000000
					// ticks with Count 3 gives "6380000000000000003".
					newItem.RebuildActivity.Value = DateTime.Now.Ticks.ToString() + this.Count.ToString();
				}

				this.nameDictionaryArray.Insert(index * 2, newItem.RebuildActivity);
				this.nameDictionaryArray.Insert(index * 2 + 1, newItem.HideRegistry.EnableClient);
			}
		}

		/// <summary>
		/// Replaces the item at the given index with a new item.
		/// </summary>
		/// <param name="index">Zero-based index of the item to replace.</param>
		/// <param name="newItem">Item to replace the item at the specified position.</param>
		protected override void SetItem(int index, PdfPortfolioItem newItem)
		{
			base.SetItem(index, newItem);

			this.nameDictionaryArray[index * 2] = newItem.RebuildActivity;
			this.nameDictionaryArray[index * 2 + 1] = newItem.HideRegistry.EnableClient;
		}

		/// <summary>
		/// Removes the item at the given index.
		/// </summary>
		/// <param name="index">Zero-based index of the item to remove.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// The value slot is removed before the key slot, so index * 2 still points at the key.
			this.nameDictionaryArray.RemoveAt(index * 2 + 1);
			this.nameDictionaryArray.RemoveAt(index * 2);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			this.nameDictionaryArray.Clear();
			base.ClearItems();
		}

		internal void CloseConnection()
		{
			StreamTree checksum = StreamTree.CloneProcess;
			for (int i = 0; i < this.Count; i++)
			{
				// Every name is first transformed, then the items are sorted ordinally by the
				// result. Sorting uses the indexer, so the array pairs follow the new order.
				this[i].RebuildActivity.Value = checksum.RebuildAssembly(checksum.UncheckAssembly(this[i].RebuildActivity.Value));
			}

			bool sorted = false;
			while (!sorted)
			{
				sorted = true;
				for (int i = 0; i < this.Count - 1; i++)
				{
					// Ordinal comparison gives a byte-wise order that does not depend on culture.
					if (string.CompareOrdinal(this[i].RebuildActivity.Value, this[i + 1].RebuildActivity.Value) > 0)
					{
						PdfPortfolioItem tempItem = this[i];
						this[i] = this[i + 1];
						this[i + 1] = tempItem;
						sorted = false;
					}
				}
			}
		}

		/// <summary>
		/// Gets embedded file object associated with the specified name.
		/// </summary>
		/// <param name="name">Name of the embedded file.</param>
		/// <returns>Embedded file with the specified name, or null if there is none.</returns>
		public PdfPortfolioItem this[string name]
		{
			get
			{
				PdfPortfolioItem embeddedFile = null;

				for (int i = 0; i < base.Count; i++)
				{
					if (base[i].RebuildActivity.Value == name)
					{
						embeddedFile = base[i];
						break;
					}
				}

				return embeddedFile;
			}
		}
	}
}
