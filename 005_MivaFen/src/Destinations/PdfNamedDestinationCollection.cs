/*
 * Builds one PdfNamedDestination per name/value pair, read either from a Dests dictionary or from
 * a Names/Dests name tree, and flattens the pairs into one array that alternates names and
 * destinations. InsertItem, SetItem and RemoveItem each change that array along with the list, so
 * item k keeps its name at 2k and its value at 2k+1. Lookup by name uses a dictionary that is
 * filled once at construction, or a linear scan when no dictionary was requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	/// <summary>
	/// Represents collection of PdfNamedDestination objects.
	/// </summary>
	public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
	{
		private bool modified;
		private Dictionary<string, PdfNamedDestination> namedDestinationHash;
		private PdfCosArray destinationRoot;

		internal PdfNamedDestinationCollection(PdfCosDictionary namedDestinationRoot, bool useHash)
		{
			var namedDestinationNodeRoot = namedDestinationRoot[PdfNames.Dests] as PdfCosDictionary;

			if (namedDestinationNodeRoot != null)
			{
				destinationRoot = new PdfCosArray();

				// Each key becomes a string entry followed by its value, so keys A and B give [A,
				// destA, B, destB].
				foreach (var pdfKeyValuePair in namedDestinationNodeRoot.UpdateVector)
				{
					destinationRoot.Add(new PdfCosString(pdfKeyValuePair.Key.Value));
					destinationRoot.Add(pdfKeyValuePair.Value);
				}
			}
			else
			{
				var dictionaries = namedDestinationRoot[PdfNames.Names] as PdfCosDictionary;

				if (dictionaries != null)
				{
					namedDestinationNodeRoot = dictionaries[PdfNames.Dests] as PdfCosDictionary;

					if (namedDestinationNodeRoot != null)
						destinationRoot = flat_tree(namedDestinationNodeRoot);
				}
			}

			if (destinationRoot == null)
				destinationRoot = new PdfCosArray();

			// Only accepted pairs advance i. base.InsertItem bypasses the override, so the pair
			// array is not written to a second time.
			int i = 0;

			for (int j = 0; j < destinationRoot.Length; j += 2)
			{
				var val = destinationRoot[j + 1] as PdfCosDictionary;

				// A bare destination array is wrapped in a new dictionary under D, so
				// PdfNamedDestination always receives a dictionary.
				if (val == null)
				{
					var array = destinationRoot[j + 1] as PdfCosArray;

					if (array != null)
					{
						val = new PdfCosDictionary();
						val[PdfNames.D] = array;
					}
				}

				if (val != null)
				{
					var namedDestination = new PdfNamedDestination(val);
					namedDestination.NameCosObject = destinationRoot[j] as PdfCosString;
					base.InsertItem(i, namedDestination);
					i++;
				}
			}

			// A later destination with the same name overwrites an earlier one in the hash.
			if (useHash)
			{
				namedDestinationHash = new Dictionary<string, PdfNamedDestination>();

				for (var j = 0; j < Count; j++)
					namedDestinationHash[this[j].Name] = this[j];
			}

			// A freshly loaded collection counts as unchanged, so sort does nothing until an item
			// is inserted, replaced or removed.
			modified = false;
		}

		internal PdfCosArray PdfCosArray
		{
			get
			{
				return destinationRoot;
			}
		}

		private PdfCosArray flat_tree(PdfCosDictionary namedDestinationDictionary)
		{
			var pdfCosArray = new PdfCosArray();
			PreorderWalkKids(pdfCosArray, namedDestinationDictionary);
			return pdfCosArray;
		}

		/// <summary>
		/// An explicit stack and a visited set ensure that a shared or cyclic Kids entry is walked
		/// only once. Kids are pushed in reverse, so for [K1, K2] K2 is pushed first and K1 pops
		/// first, which keeps the leaf names in document order.
		/// </summary>
		private void PreorderWalkKids(PdfCosArray tree, PdfCosDictionary dictionary)
		{
			// Preorder dictionary walk for kids, each node is visited once

			var visited = new HashSet<PdfCosDictionary>();
			var pending = new Stack<PdfCosDictionary>();
			pending.Push(dictionary);

			while (pending.Count > 0)
			{
				var node = pending.Pop();

				if (!visited.Add(node))
					continue;

				var pdfCosArray = node[PdfNames.Names] as PdfCosArray;

				if (pdfCosArray != null)
				{
					// Integer division drops an unpaired trailing element; a length of 5 gives 2
					// pairs.
					var nameCount = pdfCosArray.Length / 2;

					for (int i = 0; i < nameCount; i++)
					{
						var name = pdfCosArray[2 * i] as PdfCosString;

						PdfCosObject destCos = pdfCosArray[2 * i + 1] as PdfCosDictionary;

						if (destCos == null)
							destCos = pdfCosArray[2 * i + 1] as PdfCosArray;

						if (name != null && destCos != null)
						{
							tree.Add(name);
							tree.Add(destCos);
						}
					}
				}

				var pdfCosArray2 = node[PdfNames.Kids] as PdfCosArray;

				if (pdfCosArray2 != null)
				{
					for (int i = pdfCosArray2.Length - 1; i >= 0; i--)
					{
						var childDictionary = pdfCosArray2[i] as PdfCosDictionary;
						if (childDictionary != null)
							pending.Push(childDictionary);
					}
				}
			}
		}

		/// <summary>
		/// An item already in the list is ignored. An item with no name gets a name built from the
		/// current tick count followed by Count.
		/// </summary>
		protected override void InsertItem(int index, PdfNamedDestination newItem)
		{
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.Name))
					destinationRoot.Insert(index * 2, new PdfCosString(DateTime.Now.Ticks.ToString() + Count));
				else
					destinationRoot.Insert(index * 2, newItem.NameCosObject);

				destinationRoot.Insert(index * 2 + 1, newItem.PageCosDictionary);

				modified = true;
			}
		}

		protected override void SetItem(int index, PdfNamedDestination newItem)
		{
			base.SetItem(index, newItem);
			destinationRoot[index * 2] = newItem.NameCosObject;
			destinationRoot[index * 2 + 1] = newItem.PageCosDictionary;
			modified = true;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// The value is removed before the name, because removing the name first would shift
			// the value down to index*2.
			destinationRoot.RemoveAt(index * 2 + 1);
			destinationRoot.RemoveAt(index * 2);
			modified = true;
		}

		protected override void ClearItems()
		{
			destinationRoot.Clear();
			base.ClearItems();
		}

		internal void sort()
		{
			if (modified)
			{
				// Reorders only through the indexer, so SetItem keeps the pair array aligned; the
				// ordinal comparison gives ascending name order.
				for (int i = 0; i < Count - 1; i++)
					for (int j = i + 1; j < Count; j++)
						if (string.CompareOrdinal(this[i].Name, this[j].Name) > 0)
						{
							var destinationTemp = this[i];
							this[i] = this[j];
							this[j] = destinationTemp;
						}
			}
		}

		/// <summary>
		/// Returns null when no name matches.
		/// </summary>
		public PdfNamedDestination this[string name]
		{
			get
			{
				PdfNamedDestination namedDestination = null;

				if (namedDestinationHash != null)
				{
					if (namedDestinationHash.ContainsKey(name))
						namedDestination = namedDestinationHash[name];
				}
				else
				{
					for (int i = 0; i < Count; i++)
						if (this[i].Name == name)
						{
							namedDestination = this[i];
							break;
						}
				}

				return namedDestination;
			}
		}
	}
}
