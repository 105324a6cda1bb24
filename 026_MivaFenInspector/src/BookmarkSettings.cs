/*
 * Keeps a list of split-info items in step with a PDF catalog's embedded-files name tree. At
 * construction the tree under Names/EmbeddedFiles is flattened into one array of key/dictionary
 * pairs, and each pair becomes an item. The Collection<T> overrides then write every insert,
 * replace, remove and clear back into that array and, when the catalog has an AF array, into that
 * array as well. ReduceAspect rewrites each item's key and sorts the items by key through the
 * indexer, so the pair array follows the new order. The string indexer finds an item by its key.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The overrides below keep item n paired with entries[2n], which holds its key string, and
	/// entries[2n+1], which holds its dictionary.
	/// </summary>
	public class BookmarkSettings : Collection<PdfDocumentBookmarksSplitInfo>
	{
		/// <summary>
		/// Holds the catalog's AF array, or null when the catalog has none; when it is null, every
		/// AF update below is skipped.
		/// </summary>
		private PdfLowLevelArray associatedFiles;
		/// <summary>
		/// Holds the flattened key/dictionary pairs read from the name tree, or a new empty array
		/// when there is no tree.
		/// </summary>
		private PdfLowLevelArray entries;

		internal BookmarkSettings(PdfLowLevelDictionary catalog)
		{
			PdfLowLevelDictionary namesDictionary = catalog[PdfName.Names] as PdfLowLevelDictionary;
			if (namesDictionary != null)
			{
				PdfLowLevelDictionary treeRoot = namesDictionary[PdfName.EmbeddedFiles] as PdfLowLevelDictionary;
				if (treeRoot != null)
				{
					this.entries = this.ReadNameTree(treeRoot);
				}
			}

			if (this.entries == null)
			{
				// if document do not contains existing information, initialize new.
				this.entries = new PdfLowLevelArray();
			}

			this.associatedFiles = catalog["AF"] as PdfLowLevelArray;

			// Reads the pairs two at a time. base.InsertItem is used so the override neither
			// writes each pair back into entries while it is being read nor stamps a new key. For
			// example, entries of length 6 gives items 0, 1 and 2 from positions 0/1, 2/3 and 4/5.
			for (int i = 0; i < this.entries.Length; i += 2)
			{
				PdfLowLevelDictionary entryDictionary = this.entries[i + 1] as PdfLowLevelDictionary;
				PdfDocumentBookmarksSplitInfo entry = new PdfDocumentBookmarksSplitInfo(entryDictionary);
				entry.OrderPackage = this.entries[i] as PdfLowLevelString;
				base.InsertItem(i / 2, entry);
			}
		}

		/// <summary>
		/// Returns the entries field itself, not a copy.
		/// </summary>
		internal PdfLowLevelArray HideSolution
		{
			get
			{
				return this.entries;
			}
		}

		private PdfLowLevelArray ReadNameTree(PdfLowLevelDictionary treeRoot)
		{
			PdfLowLevelArray result = new PdfLowLevelArray();

			this.CollectNames(result, treeRoot);

			return result;
		}

		/// <summary>
		/// Walks a name-tree node depth first: the node's own Names pairs come first, then each
		/// Kids node in order. Pairs whose value is not a dictionary are dropped together with
		/// their key, which keeps the target strictly in key/value pairs.
		/// </summary>
		private void CollectNames(PdfLowLevelArray target, PdfLowLevelDictionary node)
		{
			PdfLowLevelArray names = node[PdfName.Names] as PdfLowLevelArray;

			int i;
			PdfLowLevelString key;
			PdfLowLevelDictionary value;

			if (names != null)
			{
				for (i = 0; i < names.Length; i += 2)
				{
					key = names[i] as PdfLowLevelString;
					value = names[i + 1] as PdfLowLevelDictionary;
					if (value != null)
					{
						target.DisposeOutline(key);
						target.DisposeOutline(value);
					}
				}
			}

			PdfLowLevelArray kids = node[PdfName.Kids] as PdfLowLevelArray;
			if (kids != null)
			{
				for (int k = 0; k < kids.Length; k++)
				{
					PdfLowLevelDictionary kid = kids[k] as PdfLowLevelDictionary;
					this.CollectNames(target, kid);
				}
			}
		}

		/// <summary>
		/// An item that is already in the collection is ignored without error. Otherwise a missing
		/// key is built from the clock ticks plus the new Count; for example, ticks 5000 with Count
		/// 3 gives "50003".
		/// </summary>
		protected override void InsertItem(int index, PdfDocumentBookmarksSplitInfo newItem)
		{
			if (this.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.OrderPackage.DisconnectToolbar))
				{
					newItem.OrderPackage.DisconnectToolbar = DateTime.Now.Ticks.ToString() + this.Count.ToString();
				}

				// The key and dictionary go to positions 2*index and 2*index+1, so the pairs of
				// later items shift along with those items.
				this.entries.DeleteProject(index * 2, newItem.OrderPackage);
				this.entries.DeleteProject((index * 2) + 1, newItem.HideSolution.HideSolution);

				// A result of -1 from SortConfig marks a dictionary absent from AF; RemoveItem
				// inverts the same test before calling JoinForm.
				if (this.associatedFiles != null && this.associatedFiles.SortConfig(newItem.HideSolution.HideSolution) == -1)
				{
					this.associatedFiles.DisposeOutline(newItem.HideSolution.HideSolution);
				}
			}
		}

		/// <summary>
		/// Overwrites the pair in place. Unlike InsertItem, it neither skips duplicates nor
		/// generates a key when the key is empty.
		/// </summary>
		protected override void SetItem(int index, PdfDocumentBookmarksSplitInfo newItem)
		{
			base.SetItem(index, newItem);
			this.entries[index * 2] = newItem.OrderPackage;
			this.entries[(index * 2) + 1] = newItem.HideSolution.HideSolution;

			if (this.associatedFiles != null && this.associatedFiles.SortConfig(newItem.HideSolution.HideSolution) == -1)
			{
				this.associatedFiles.DisposeOutline(newItem.HideSolution.HideSolution);
			}
		}

		protected override void RemoveItem(int index)
		{
			PdfDocumentBookmarksSplitInfo removed = this[index];
			base.RemoveItem(index);
			// The value slot is removed before the key slot, because removing 2*index first would
			// shift the value down into that position. For index 1, slot 3 is removed and then
			// slot 2.
			this.entries.ReplaceTemplate((index * 2) + 1);
			this.entries.ReplaceTemplate(index * 2);
			if (this.associatedFiles != null && this.associatedFiles.SortConfig(removed.HideSolution.HideSolution) != -1)
			{
				this.associatedFiles.JoinForm(removed.HideSolution.HideSolution);
			}
		}

		protected override void ClearItems()
		{
			// Empties entries and the whole AF array, including any AF dictionaries this
			// collection did not add.
			this.entries.DeployPartition();

			if (this.associatedFiles != null)
			{
				this.associatedFiles.DeployPartition();
			}

			base.ClearItems();
		}

		/// <summary>
		/// Rewrites every key through the converter's EnablePage and then PrintNetwork, then
		/// bubble-sorts the items in ordinal key order. Each swap goes through the indexer setter,
		/// which is SetItem, so entries is rewritten in sorted order as well. Only strictly greater
		/// keys are swapped, so equal keys keep their relative order. For example, keys b, a, c
		/// become a, b, c in one pass, and a second pass with no swap ends the loop.
		/// </summary>
		internal void ReduceAspect()
		{
			bool swapped = true;

			PdfLowLevelValueConverter converter = PdfLowLevelValueConverter.Allocate;

			for (int i = 0; i < this.Count; i++)
			{
				this[i].OrderPackage.DisconnectToolbar = converter.PrintNetwork(converter.EnablePage(this[i].OrderPackage.DisconnectToolbar));
			}

			while (swapped == true)
			{
				swapped = false;

				for (int i = 0; i < this.Count - 1; i++)
				{
					if (string.CompareOrdinal(this[i].OrderPackage.DisconnectToolbar, this[i + 1].OrderPackage.DisconnectToolbar) > 0)
					{
						PdfDocumentBookmarksSplitInfo temp = this[i];
						this[i] = this[i + 1];
						this[i + 1] = temp;
						swapped = true;
					}
				}
			}
		}

		/// <summary>
		/// Does a linear, case-sensitive search by key and returns the first match, or null when no
		/// key matches. IndexerName publishes this indexer to other .NET languages under the name
		/// SplitBookmark.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("SplitBookmark")]
		public PdfDocumentBookmarksSplitInfo this[string firstContainer]
		{
			get
			{
				PdfDocumentBookmarksSplitInfo result = null;

				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].OrderPackage.DisconnectToolbar == firstContainer)
					{
						result = this[i];
						break;
					}
				}

				return result;
			}
		}
	}
}
