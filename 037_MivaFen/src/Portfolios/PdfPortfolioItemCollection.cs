/*
 * Exposes the embedded files of a document's name tree as an ordered list of portfolio items, kept
 * in step with a flat COS array of alternating file-name strings and file dictionaries. The
 * constructor walks the tree once through CollectFiles and BuildFiles to fill that array.
 * Afterwards every insert, set, remove and clear updates the list and the array together, so item
 * n sits at array slots 2n and 2n+1. Refresh maps file paths and then sorts by them through the
 * indexer, which keeps both sides aligned.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents portfolio item collection of a PDF document.
	/// </summary>
	public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
	{
		PdfCosArray _header;

		internal PdfPortfolioItemCollection(PdfCosDictionary header)
		{
			// A missing Names or EmbeddedFiles dictionary leaves _header null, which falls through
			// to a new empty array below.
			PdfCosDictionary names = header[PdfNames.Names] as PdfCosDictionary;
			if (names != null)
			{
				PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFiles != null)
				{
					_header = CollectFiles(embeddedFiles);
				}
			}

			if (_header == null)
			{
				_header = new PdfCosArray();
			}

			// Reads the flat array two slots at a time: for three files, slots 0, 2 and 4 hold the
			// names and slots 1, 3 and 5 the dictionaries, giving items 0, 1 and 2 through i / 2.
			for (int i = 0; i < _header.Length; i += 2)
			{
				PdfPortfolioItem item = new PdfPortfolioItem(_header[i + 1] as PdfCosDictionary);
				item.FilePath = _header[i] as PdfCosString;
				// base.InsertItem is called so that pairs already present in _header are not
				// inserted a second time by the override.
				base.InsertItem(i / 2, item);
			}
		}

		internal PdfCosArray Header
		{
			get
			{
				return _header;
			}
		}

		PdfCosArray CollectFiles(PdfCosDictionary header)
		{
			PdfCosArray files = new PdfCosArray();

			BuildFiles(files, header);

			return files;
		}

		/// <summary>
		/// Walks a name-tree node depth first, appending its own Names pairs before visiting each
		/// Kids entry recursively, so leaf order is kept. A pair whose value is not a dictionary is
		/// skipped together with its name.
		/// </summary>
		void BuildFiles(PdfCosArray files, PdfCosDictionary header)
		{
			{
				PdfCosArray names = header[PdfNames.Names] as PdfCosArray;
				if (names != null)
				{
					for (int i = 0; i < names.Length; i += 2)
					{
						PdfCosString fileName = names[i] as PdfCosString;
						PdfCosDictionary item = names[i + 1] as PdfCosDictionary;

						if (item != null)
						{
							files.Add(fileName);
							files.Add(item);
						}
					}
				}
			}

			{
				PdfCosArray kids = header[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosDictionary item = kids[i] as PdfCosDictionary;

						BuildFiles(files, item);
					}

				}
			}
		}

		protected override void InsertItem(int index, PdfPortfolioItem newItem)
		{
			// An item that IndexOf already finds in the collection is ignored without error.
			if (this.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.FilePath.Value))
				{
					// An empty file path gets a generated name made of the current tick count
					// followed by the new Count.
					newItem.FilePath.Value = DateTime.Now.Ticks.ToString() + this.Count.ToString();
				}

				_header.Insert(index * 2, newItem.FilePath);
				_header.Insert((index * 2) + 1, newItem.File.Header);
			}
		}

		protected override void SetItem(int index, PdfPortfolioItem newItem)
		{
			base.SetItem(index, newItem);

			_header[index * 2] = newItem.FilePath;
			_header[(index * 2) + 1] = newItem.File.Header;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			// The higher slot is removed first, so index * 2 still points at the file name when it
			// is removed next.
			_header.RemoveAt((index * 2) + 1);
			_header.RemoveAt(index * 2);
		}

		protected override void ClearItems()
		{
			_header.Clear();

			base.ClearItems();
		}

		internal void Refresh()
		{
			DocumentInfrastructure documentInfrastructure = DocumentInfrastructure.Current;

			for (int i = 0; i < this.Count; i++)
			{
				this[i].FilePath.Value = documentInfrastructure.MapPathSeparators(documentInfrastructure.RecoverNameToFileSystemName(this[i].FilePath.Value));
			}

			// Bubble sort by ordinal comparison. Each swap goes through the indexer and SetItem,
			// so the COS array pairs move with the items. For paths b then a, the first pass swaps
			// them and a second pass confirms the order.
			bool sorted = false;
			while (!sorted)
			{
				sorted = true;

				for (int i = 0; i < this.Count - 1; i++)
				{
					if (string.CompareOrdinal(this[i].FilePath.Value, this[i + 1].FilePath.Value) > 0)
					{
						PdfPortfolioItem tempItem = this[i];
						this[i] = this[i + 1];
						this[i + 1] = tempItem;

						sorted = false;
					}
				}
			}
		}

		public PdfPortfolioItem this[string name]
		{
			get
			{
				PdfPortfolioItem item = null;

				// Linear search with ordinal string equality that returns the first match, or null
				// when no path equals name.
				for (int i = 0; i < base.Count; i++)
				{
					if (this[i].FilePath.Value == name)
					{
						item = this[i];
						break;
					}
				}

				return item;
			}
		}
	}
}
