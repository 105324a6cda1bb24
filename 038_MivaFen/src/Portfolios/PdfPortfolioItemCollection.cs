/*
 * Presents the embedded files of a document's name tree as a flat list of portfolio items. Loading
 * collects every key and file-dictionary pair from the tree, including nested Kids nodes, into one
 * flat array. After that, each list change is mirrored in the array, with the item at index k
 * stored as its key at 2k and its file dictionary at 2k+1. Sort rewrites the keys and reorders the
 * items by them.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Collection of Portfolio items.
	/// </summary>
	public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
	{
		private PdfCosArray filesArray;

		internal PdfPortfolioItemCollection(PdfCosDictionary node)
		{
			PdfCosDictionary namesCosDic = node[PdfNames.Names] as PdfCosDictionary;
			if (namesCosDic != null)
			{
				PdfCosDictionary efCosDic = namesCosDic[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (efCosDic != null)
				{
					filesArray = GetFilesArray(efCosDic);
				}
			}

			if (filesArray == null)
			{
				filesArray = new PdfCosArray();
			}

			for (int i = 0; i < filesArray.Length; i += 2)
			{
				PdfCosString key = filesArray[i] as PdfCosString;
				PdfCosDictionary efCosDic = filesArray[i + 1] as PdfCosDictionary;

				PdfPortfolioItem item = new PdfPortfolioItem(efCosDic);
				item.Key = key;
				// base.InsertItem is used because the pair is already in the array, and the
				// override would insert it a second time.
				base.InsertItem(i / 2, item);
			}
		}

		internal PdfCosArray FilesArray
		{
			get
			{
				return filesArray;
			}
		}

		/// <summary>
		/// Gets item with the specified name.
		/// </summary>
		public PdfPortfolioItem this[string name]
		{
			get
			{
				PdfPortfolioItem item = null;
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Key.Value == name)
					{
						item = this[i];
						break;
					}
				}

				return item;
			}
		}

		private PdfCosArray GetFilesArray(PdfCosDictionary node)
		{
			PdfCosArray filesArray = new PdfCosArray();
			GetFilesArray(filesArray, node);

			return filesArray;
		}

		private void GetFilesArray(PdfCosArray filesArray, PdfCosDictionary node)
		{
			// Pairs whose value is not a dictionary are skipped, so the flat array holds only key
			// and file pairs.
			PdfCosArray nodeNames = node[PdfNames.Names] as PdfCosArray;
			if (nodeNames != null)
			{
				for (int i = 0; i < nodeNames.Length; i += 2)
				{
					PdfCosString key = nodeNames[i] as PdfCosString;
					PdfCosDictionary file = nodeNames[i + 1] as PdfCosDictionary;
					if (file != null)
					{
						filesArray.Add(key);
						filesArray.Add(file);
					}
				}
			}

			PdfCosArray nodeKids = node[PdfNames.Kids] as PdfCosArray;
			if (nodeKids != null)
			{
				for (int i = 0; i < nodeKids.Length; i++)
				{
					PdfCosDictionary currentNode = nodeKids[i] as PdfCosDictionary;
					GetFilesArray(filesArray, currentNode);
				}
			}
		}
		
		protected override void InsertItem(int index, PdfPortfolioItem newItem)
		{
			// An item already in the list is ignored.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				if (string.IsNullOrEmpty(newItem.Key.Value))
				{
					// An item without a key gets one from the current tick count plus the new
					// Count; for example, ticks T with three items gives "T3".
					newItem.Key.Value = DateTime.Now.Ticks.ToString() + Count;
				}

				filesArray.Insert(index * 2, newItem.Key);
				filesArray.Insert(index * 2 + 1, newItem.EmbeddedFile.Dictionary);
			}
		}

		protected override void SetItem(int index, PdfPortfolioItem newItem)
		{
			base.SetItem(index, newItem);
			filesArray[index * 2] = newItem.Key;
			filesArray[index * 2 + 1] = newItem.EmbeddedFile.Dictionary;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// The value slot is removed first so the key slot's position stays the same.
			filesArray.RemoveAt(index * 2 + 1);
			filesArray.RemoveAt(index * 2);
		}

		protected override void ClearItems()
		{
			filesArray.Clear();
			base.ClearItems();
		}

		internal void Sort()
		{
			PdfStandardFontMetrics metrics = PdfStandardFontMetrics.Helvetica;

			for (int i = 0; i < Count; i++)
			{
				// Keys are rewritten in place through the Helvetica encoding before comparing, so
				// sorting changes the stored names.
				this[i].Key.Value = metrics.PreprocessString(metrics.EncodeString(this[i].Key.Value));
			}
			bool isSorted = false;
			// Bubble sort by ordinal key, where each swap goes through the indexer and SetItem so
			// the array follows the same order. Keys "b", "a" swap on the first pass, and the
			// second pass finds nothing to swap and ends the loop.
			while (isSorted != true)
			{
				isSorted = true;
				for (int i = 0; i < Count - 1; i++)
				{
					if (string.CompareOrdinal(this[i].Key.Value, this[i + 1].Key.Value) > 0)
					{
						PdfPortfolioItem item = this[i];
						this[i] = this[i + 1];
						this[i + 1] = item;
						isSorted = false;
					}
				}
			}
		}
	}
}
