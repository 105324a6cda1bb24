/*
 * Loads a document's named destinations into a collection and keeps a flat COS array of
 * alternating name and dictionary entries in step with it. The constructor reads either a Dests
 * dictionary on the root or a Names/Dests name tree and flattens it. It then wraps each usable
 * pair in a PdfNamedDestination. The insert, set and remove overrides copy each change into the
 * flat array at positions 2i and 2i+1, mark the collection for Sort and drop the lookup table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
	{
		#region Members

		private bool isSorted;

		private Dictionary<string, PdfNamedDestination> table;

		private PdfCosArray document;

		#endregion

		#region Constructor & destructor

		internal PdfNamedDestinationCollection(PdfCosDictionary root, bool useLookupTable)
		{
			var dests = root[PdfNames.Dests] as PdfCosDictionary;

			if (dests != null)
			{
				this.document = new PdfCosArray();
				// Each key becomes a PDF string followed by its value, which gives the same flat
				// name/value layout that the name-tree path produces.
				foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in dests.RebuildDatabase)
				{
					this.document.Add(new PdfCosString(entry.Key.Value));
					this.document.Add(entry.Value);
				}
			}
			else
			{
				PdfCosDictionary names = root[PdfNames.Names] as PdfCosDictionary;

				if (names != null)
				{
					dests = names[PdfNames.Dests] as PdfCosDictionary;

					if (dests != null)
						this.document = KidsNamesCossArray(dests);
				}
			}

			if (this.document == null)
			{
				this.document = new PdfCosArray();
			}

			int index = 0;

			for (int i = 0; i < this.document.Length; i += 2)
			{
				// A value that is a bare array is wrapped in a new dictionary under D. A value
				// that is neither kind is skipped, and index counts only the items kept.
				PdfCosDictionary dest = this.document[i+1] as PdfCosDictionary;

				if (dest == null)
				{
					var d = this.document[i + 1] as PdfCosArray;

					if (d != null)
					{
						dest = new PdfCosDictionary();
						dest[PdfNames.D] = d;
					}
				}

				if (dest != null)
				{
					PdfNamedDestination namedDestination = new PdfNamedDestination(dest);

					namedDestination.CosName = this.document[i] as PdfCosString;

					// This calls the base method so the override does not add the pair to the flat
					// array a second time.
					base.InsertItem(index, namedDestination);

					index++;
				}				
			}

			if (useLookupTable)
			{
				table = new Dictionary<string, PdfNamedDestination>();

				for (int i = 0; i < this.Count; i++)
				{
					// If names repeat, the later entry wins in the table.
					table[this[i].Name] = this[i];
				}
			}

			this.isSorted = false;
		}


		#endregion

		#region Internal properties

		internal PdfCosArray CosPdfNamedDestinationArray
		{
			get
			{
				return this.document;
			}
		}

		#endregion

		#region Internal methods

		private PdfCosArray KidsNamesCossArray(PdfCosDictionary root)
		{
			PdfCosArray data = new PdfCosArray();

			ExtractCossArrayToData(data, root);

			return data;
		}

		private void ExtractCossArrayToData(PdfCosArray data, PdfCosDictionary root)
		{
			ExtractCossArrayToData(data, root, new HashSet<PdfCosDictionary>());
		}

		private void ExtractCossArrayToData(PdfCosArray data, PdfCosDictionary root, HashSet<PdfCosDictionary> visited)
		{
			// The visited set stops the walk at any node reached a second time, so a cyclic Kids
			// chain ends.
			if (root == null || !visited.Add(root))
				return;

			var names = root[PdfNames.Names] as PdfCosArray;

			if (names != null)
			{
				// An odd trailing element is ignored. A pair is skipped when its key is not a
				// string or its value is neither a dictionary nor an array.
				var count = names.Length / 2;

				for (int i = 0; i < count; i++)
				{
					var n = names[2 * i] as PdfCosString;
					PdfCosObject d = names[2 * i + 1] as PdfCosDictionary;

					if (d == null)
					{
						d = names[2 * i + 1] as PdfCosArray;
					}

					if (n != null && d != null)
					{
						data.Add(n);
						data.Add(d);
					}
				}
			}

			var kids = root[PdfNames.Kids] as PdfCosArray;

			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					var d = kids[i] as PdfCosDictionary;

					ExtractCossArrayToData(data, d, visited);
				}
			}
		}

		#endregion

		#region Protected methods

		protected override void InsertItem(int index, PdfNamedDestination newItem)
		{
			// An item already in the collection is ignored. For index 3, the name goes to element
			// 6 and the dictionary to element 7.
			if (this.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.Name))
				{
					// An empty name is replaced by the tick count plus Count, which already
					// includes the new item.
					document.Insert(index * 2, new PdfCosString(DateTime.Now.Ticks.ToString() + base.Count.ToString()));
				}
				else
				{
					document.Insert(index * 2, newItem.CosName);
				}

				document.Insert(index * 2 + 1, newItem.CosDictionary);

				isSorted = true;
				table = null;
			}
		}

		protected override void SetItem(int index, PdfNamedDestination newItem)
		{
			base.SetItem(index, newItem);
			document[index * 2] = newItem.CosName;
			document[index * 2 + 1] = newItem.CosDictionary;
			isSorted = true;
			table = null;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// The odd element is removed first so that the even index still points at the name.
			document.RemoveAt((index * 2) + 1);
			document.RemoveAt(index * 2);
			isSorted = true;
			table = null;
		}

		protected override void ClearItems()
		{
			document.Clear();
			base.ClearItems();
			table = null;
		}

		#endregion

		#region Internal methods

		internal void Sort()
		{
			if (isSorted)
			{
				// Assigning through the indexer runs SetItem, so the flat array follows each swap.
				// Each pass moves the greatest remaining name to position i, so the names a, b
				// become b, a.
				for (int i = 0; i < this.Count - 1; i++)
				{
					for (int j = i + 1; j < this.Count; j++)
					{
						if (this[i].Name.CompareTo(this[j].Name) < 0)
						{
							var d = this[i];
							this[i] = this[j];
							this[j] = d;
						}
					}
				}
			}
		}

		#endregion


		#region Public properties

		public PdfNamedDestination this[string name]
		{
			get
			{
				PdfNamedDestination destination = null;

				// The table is only built at load and only when requested, and is dropped after an
				// edit. A name that is not found gives null.
				if (table != null)
				{
					if (table.ContainsKey(name))
					{
						destination = this.table[name];
					}
				}
				else
				{
					for (int i = 0; i < this.Count; i++)
					{
						if (base[i].Name == name)
						{
							destination = base[i];
							break;
						}
					}
				}

				return destination;
			}
		}

		#endregion
	}
}
