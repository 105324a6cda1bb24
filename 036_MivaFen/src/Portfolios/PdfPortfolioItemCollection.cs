/*
 * Presents the document's embedded files as an ordered list of items, backed by a flat array of
 * alternating name and file-specification entries. The constructor flattens the catalog's
 * Names/EmbeddedFiles name tree into that array and wraps each pair in an item. The insert, set,
 * remove and clear overrides then keep item k at array positions 2k and 2k+1. SelectSolution
 * rewrites every name and sorts items in ordinal name order, and the string indexer finds an item
 * by its name.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a kind of portfolio item collection.
	/// </summary>
	public class PdfPortfolioItemCollection:System.Collections.ObjectModel.Collection<PdfPortfolioItem>
	{
		/// <summary>
		/// Built fresh by flattening, so edits change this array rather than the tree nodes in the
		/// catalog; ConnectActivity exposes it.
		/// </summary>
		private PdfCosArray _embeddedFiles;

		internal PdfPortfolioItemCollection(PdfCosDictionary documentCatalog)
		{
			PdfCosDictionary names = documentCatalog[PdfNames.Names] as PdfCosDictionary;

            PdfCosDictionary embeddedFiles;

			if (names != null)
			{
				embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

				if (embeddedFiles != null)
				{
					_embeddedFiles = FlattenNameTree(embeddedFiles);
				}

			}

			if (_embeddedFiles == null)
			{
				_embeddedFiles = new PdfCosArray();
			}

			// Pairs map to items by halving: [n0, f0, n1, f1] yields items at 0 and 1 named n0 and
			// n1.
			int i = 0;

			while (i < _embeddedFiles.Length)
			{
                PdfPortfolioItem item = new PdfPortfolioItem(_embeddedFiles[i + 1] as PdfCosDictionary);
                item.DisconnectMemory = _embeddedFiles[i] as PdfCosString;
				
                // base.InsertItem bypasses the override, which would insert the pair into the
                // array a second time.
                base.InsertItem(i / 2, item);

				i = i + 2;
			}
		}

        internal PdfCosArray ConnectActivity
		{
			get
			{
                return _embeddedFiles;
			}
		}

		private PdfCosArray FlattenNameTree(PdfCosDictionary embeddedFiles)
		{
			PdfCosArray files = new PdfCosArray();

            CollectFiles(files, embeddedFiles);
			
			return files;
		}

		private void CollectFiles(PdfCosArray files, PdfCosDictionary embeddedFiles)
		{	
			List<PdfCosDictionary> visited = new List<PdfCosDictionary>();
			Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
			pending.Push(embeddedFiles);

			while (pending.Count > 0)
			{
				PdfCosDictionary node = pending.Pop();

				// Nodes are compared by reference, so a node reached twice, or a loop in the tree,
				// is flattened only once.
				if (IsVisited(visited, node))
				{
					continue;
				}

				visited.Add(node);

				PdfCosArray names = node[PdfNames.Names] as PdfCosArray;

				if (names != null)
				{
					for (int i = 0; i < names.Length; i = i + 2)
					{
						PdfCosString name = names[i] as PdfCosString;
						PdfCosDictionary file = names[i + 1] as PdfCosDictionary;

						// A pair is kept only when its value is a dictionary; other pairs are left
						// out of the flat array.
						if (file != null)
						{
							files.Add(name);
							files.Add(file);
						}
					}
				}

				PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
				
				if (kids != null)
				{
					// Kids are pushed last to first, so the leftmost kid pops first and names come
					// out in the tree's left-to-right order.
					for (int i = kids.Length - 1; i >= 0; i--)
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						if (kid != null)
						{
							pending.Push(kid);
						}
					}
				}
			}
		}

		private static bool IsVisited(List<PdfCosDictionary> visited, PdfCosDictionary node)
		{
			foreach (PdfCosDictionary item in visited)
			{
				if (object.ReferenceEquals(item, node))
				{
					return true;
				}
			}

			return false;
		}
		
		#region Methods...
		/// <summary>
		/// Inserts the specified item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		protected override void InsertItem(int index, PdfPortfolioItem newItem)
		{
			// Inserting an item already in the collection is silently ignored.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.DisconnectMemory.Value))
				{
					// Count already includes the new item, so inserting into a two-item collection
					// appends "3" to the ticks.
					newItem.DisconnectMemory.Value = System.DateTime.Now.Ticks.ToString() + Count.ToString();					
				}

                // Inserting at index 1 of [n0, f0, n1, f1] gives [n0, f0, nNew, fNew, n1, f1].
                _embeddedFiles.Insert(index * 2, newItem.DisconnectMemory);
                _embeddedFiles.Insert(index * 2 + 1, newItem.SelectSolution.RegisterClient);
			}
		}
		/// <summary>
		/// Sets the specified item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		protected override void SetItem(int index, PdfPortfolioItem newItem)
		{
			base.SetItem(index, newItem);

            _embeddedFiles[index * 2] = newItem.DisconnectMemory;
            _embeddedFiles[index * 2 + 1] = newItem.SelectSolution.RegisterClient;
		}
		/// <summary>
		/// Removes the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

            // The higher slot goes first, because removing 2k first would shift the file spec down
            // to 2k and the second call would then delete the next item's name.
            _embeddedFiles.RemoveAt(index * 2 + 1);
            _embeddedFiles.RemoveAt(index * 2);
		}
		/// <summary>
		/// Clears this instance.
		/// </summary>
		protected override void ClearItems()
		{
			_embeddedFiles.Clear();
			base.ClearItems();
		}

		internal void SelectSolution()
		{
			MemoryEditor client = MemoryEditor.RemoveAssistant;

			for (int i = 0; i < this.Count; i++)
			{
				// Each name is passed through ChangePlugin, then EditDatabase, of
				// MemoryEditor.RemoveAssistant before sorting.
				base[i].DisconnectMemory.Value = client.EditDatabase(client.ChangePlugin(base[i].DisconnectMemory.Value));
			}

			bool order = false;

			// Bubble sort runs until a pass makes no swap: names "b", "a" swap once, and the next
			// pass ends the loop. Assigning through base[i] calls the SetItem override, so array
			// pairs move with their items.
			while(!order)
			{
				order = true;		
		
				for (int i = 0; i < Count - 1; i++)
				{
					if (string.CompareOrdinal(base[i].DisconnectMemory.Value, base[i + 1].DisconnectMemory.Value) > 0)
					{
						PdfPortfolioItem temp = base[i];
						base[i] = base[i + 1];
						base[i + 1] = temp;
						order = false;
					}
				}
			}

		}
		#endregion


		/// <summary>
		/// Gets the <see cref="MivaFen.Portfolios.PdfPortfolioItem"/> with the specified name.
		/// </summary>
		public PdfPortfolioItem this[string name]
		{
			get
			{
				// Linear search by exact, case-sensitive string equality; the first match wins,
				// and null is returned when none matches.
				PdfPortfolioItem result = null;
					
				for (int i = 0; i < Count; i++)
				{
					if (base[i].DisconnectMemory.Value == name)
					{
						result = base[i];						
						break;
					}
				}
				
				return result;
			}
		}
	}
}
