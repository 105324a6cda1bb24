/*
 * Keeps a PDF-style name tree that maps string keys to COS objects. The tree is stored either as a
 * flat Names array of alternating keys and values on the root, or as Kids nodes whose two-string
 * Limits arrays bound their keys. Insert, remove and lookup each use the root's Names array when
 * it exists, and otherwise walk down the Kids, comparing keys ordinally against Limits.
 * ShowDockingPane gathers every pair into a root Names array. ProcessSelection, SelectSymbol and
 * RemoveSymbol then read that array to test emptiness, sort the pairs and rebuild a balanced tree.
 */
namespace MivaFen.Uwp
{
	using System.Collections.Generic;
	using Core;
	using Core.Cos;

	internal class AddinManager
	{
		/// <summary>
		/// Holds either a Names array or a Kids array; every lookup path checks Names first.
		/// </summary>
		private PdfCosDictionary root;

		internal AddinManager()
		{
			// The leaf's Limits are two empty strings, which order before any other key, so the
			// first insert only widens the upper bound: inserting "abc" gives ["", "abc"].
			var leaf = new PdfCosDictionaryContainer();
			leaf[PdfNames.Names] = new PdfCosArray();
			leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosString(""), new PdfCosString(""));

			var kids = new PdfCosArray();
			kids.Add(leaf);

			this.root = new PdfCosDictionaryContainer();
			this.root[PdfNames.Kids] = kids;
		}

		/// <summary>
		/// Wraps the given dictionary without checking its shape.
		/// </summary>
		internal AddinManager(PdfCosDictionary root)
		{
			this.root = root;
		}

		/// <summary>
		/// After RemoveSymbol this returns the newly built node, not the original root.
		/// </summary>
		internal PdfCosDictionary ResolveControl
		{
			get
			{
				return this.root;
			}
		}

		/// <summary>
		/// In the Kids form this picks the descent path, widens Limits on every node along it, and
		/// then inserts into the last node's Names, creating that array if it is absent. Duplicate
		/// keys are not rejected.
		/// </summary>
		internal void CheckToolbox(string key, PdfCosObject value)
		{
			if (this.root[PdfNames.Names] != null)
			{
				this.InsertEntry(this.root[PdfNames.Names] as PdfCosArray, key, value);
				return;
			}

			var kids = this.root[PdfNames.Kids] as PdfCosArray;

			var path = this.FindInsertPath(kids, key);

			this.UpdateLimits(path, key);

			var leaf = path[path.Count - 1];
			var names = leaf[PdfNames.Names] as PdfCosArray;

			if (names == null)
			{
				names = new PdfCosArray();
				leaf[PdfNames.Names] = names;
			}

			this.InsertEntry(names, key, value);
		}

		/// <summary>
		/// Removes only the first equal key. A key outside every Limits range leaves null as the
		/// last path entry, and nothing is removed.
		/// </summary>
		internal void HideBookmark(string key)
		{
			if (this.root[PdfNames.Names] != null)
			{
				this.RemoveEntry(this.root[PdfNames.Names] as PdfCosArray, key);
				return;
			}

			var kids = this.root[PdfNames.Kids] as PdfCosArray;

			var path = this.FindLookupPath(kids, key);

			var leaf = path[path.Count - 1];

			if (leaf != null)
			{
				var names = leaf[PdfNames.Names] as PdfCosArray;
				this.RemoveEntry(names, key);
			}
		}

		/// <summary>
		/// Returns the value of the first equal key, or null when no pair or containing leaf
		/// matches.
		/// </summary>
		internal PdfCosObject AllocateSymbol(string key)
		{
			PdfCosObject result = null;

			if (this.root[PdfNames.Names] != null)
			{
				result = this.FindEntry(this.root[PdfNames.Names] as PdfCosArray, key);
			}
			else
			{
				var kids = this.root[PdfNames.Kids] as PdfCosArray;
				var path = this.FindLookupPath(kids, key);
				var leaf = path[path.Count - 1];

				if (leaf != null)
				{
					var names = leaf[PdfNames.Names] as PdfCosArray;
					result = this.FindEntry(names, key);
				}
			}

			return result;
		}

		/// <summary>
		/// Only the other root's Names pairs are appended, without re-sorting. If this root has no
		/// Names array, the other's array is assigned directly.
		/// </summary>
		internal void ExtractAssembly(AddinManager other)
		{
			var names = this.root[PdfNames.Names] as PdfCosArray;
			var otherNames = other.ResolveControl[PdfNames.Names] as PdfCosArray;

			if (otherNames != null)
			{
				if (names == null)
				{
					this.root[PdfNames.Names] = otherNames;
					return;
				}

				names.AddRange(otherNames);
			}
		}

		/// <summary>
		/// Inserts before the first key that is ordinally greater, or at the end, so an equal key
		/// lands after existing ones. Example: keys ["a","c"] with "b" give index 2.
		/// </summary>
		private void InsertEntry(PdfCosArray names, string key, PdfCosObject value)
		{
			var index = 0;

			for (index = 0; index < names.Length; index += 2)
			{
				if (string.CompareOrdinal((names[index] as PdfCosString).Value, key) > 0)
				{
					break;
				}
			}

			names.Insert(index, new PdfCosString(key));
			names.Insert(index + 1, value);
		}

		private void RemoveEntry(PdfCosArray names, string key)
		{
			var index = 0;

			for (index = 0; index < names.Length; index += 2)
			{
				if (string.CompareOrdinal((names[index] as PdfCosString).Value, key) == 0)
				{
					// The value is removed first so that index still points at the key.
					names.RemoveAt(index + 1);
					names.RemoveAt(index);

					break;
				}
			}
		}

		private PdfCosObject FindEntry(PdfCosArray names, string key)
		{
			PdfCosObject result = null;

			for (var index = 0; index < names.Length; index += 2)
			{
				if (string.CompareOrdinal((names[index] as PdfCosString).Value, key) == 0)
				{
					result = names[index + 1];
					break;
				}
			}

			return result;
		}

		private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string key)
		{
			var path = new List<PdfCosDictionary>();

			this.FindInsertPath(kids, key, path);

			return path;
		}

		/// <summary>
		/// Picks the first kid whose upper limit is not below key, or the last kid if key exceeds
		/// them all, and then recurses. Example: with Limits ["a","f"] and ["m","t"], both "h" and
		/// "z" pick the second kid. Lower limits are not consulted.
		/// </summary>
		private void FindInsertPath(PdfCosArray kids, string key, List<PdfCosDictionary> path)
		{
			PdfCosDictionary selected = null;

			for (var index = 0; index < kids.Length; index++)
			{
				selected = null;

				var node = kids[index] as PdfCosDictionary;
				var limits = node[PdfNames.Limits] as PdfCosArray;
				var lower = (limits[0] as PdfCosString).Value;
				var upper = (limits[1] as PdfCosString).Value;

				if (string.CompareOrdinal(key, upper) <= 0)
				{
					selected = node;
				}
				else if (index == kids.Length - 1)
				{
					selected = node;
				}

				if (selected != null)
				{
					path.Add(selected);

					var children = selected[PdfNames.Kids] as PdfCosArray;

					if (children == null)
					{
						break;
					}

					this.FindInsertPath(children, key, path);

					return;
				}
			}
		}

		/// <summary>
		/// Replaces a bound with key when key falls outside it. Example: ["m","t"] with "h" becomes
		/// ["h","t"].
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> path, string key)
		{
			for (var index = 0; index < path.Count; index++)
			{
				var limits = path[index][PdfNames.Limits] as PdfCosArray;

				var lower = (limits[0] as PdfCosString).Value;
				var upper = (limits[1] as PdfCosString).Value;

				if (string.CompareOrdinal(key, lower) < 0)
				{
					limits[0] = new PdfCosString(key);
					limits.SearchClient = true;
				}

				if (string.CompareOrdinal(key, upper) > 0)
				{
					limits[1] = new PdfCosString(key);
					limits.SearchClient = true;
				}
			}
		}

		private List<PdfCosDictionary> FindLookupPath(PdfCosArray kids, string key)
		{
			var path = new List<PdfCosDictionary>();

			this.FindLookupPath(kids, key, path);

			return path;
		}

		/// <summary>
		/// Descends only into a kid whose Limits contain key inclusively. A level with no match
		/// appends null, so callers test the last entry to detect a miss at any depth.
		/// </summary>
		private void FindLookupPath(PdfCosArray kids, string key, List<PdfCosDictionary> path)
		{
			var found = false;

			for (var index = 0; index < kids.Length; index++)
			{
				var node = kids[index] as PdfCosDictionary;
				var limits = node[PdfNames.Limits] as PdfCosArray;

				var lower = (limits[0] as PdfCosString).Value;
				var upper = (limits[1] as PdfCosString).Value;

				if (string.CompareOrdinal(key, lower) >= 0)
				{
					if (string.CompareOrdinal(key, upper) <= 0)
					{
						path.Add(node);

						var children = node[PdfNames.Kids] as PdfCosArray;

						if (children != null)
						{
							this.FindLookupPath(children, key, path);
						}

						found = true;

						break;
					}
				}
			}

			if (!found)
			{
				path.Add(null);
			}
		}

		/// <summary>
		/// Pairs are collected depth-first, the root's own first. Kids stay on the root but are
		/// bypassed from then on, because Names is now set.
		/// </summary>
		internal void ShowDockingPane()
		{
			var names = new PdfCosArray();

			this.CollectEntries(names, this.root);

			this.root[PdfNames.Names] = names;
		}

		/// <summary>
		/// Skips pairs whose key is not a string or whose value is not a dictionary. An odd
		/// trailing element is dropped by the integer halving.
		/// </summary>
		private void CollectEntries(PdfCosArray names, PdfCosDictionary node)
		{
			var nodeNames = node[PdfNames.Names] as PdfCosArray;

			if (nodeNames != null)
			{
				var count = nodeNames.Length / 2;

				for (var index = 0; index < count; index++)
				{
					var entryKey = nodeNames[2 * index + 0] as PdfCosString;
					var entryValue = nodeNames[2 * index + 1] as PdfCosDictionary;

					if (entryKey != null && entryValue != null)
					{
						names.Add(entryKey);
						names.Add(entryValue);
					}
				}
			}

			var kids = node[PdfNames.Kids] as PdfCosArray;

			if (kids != null)
			{
				for (var kidIndex = 0; kidIndex < kids.Length; kidIndex++)
				{
					var kid = kids[kidIndex] as PdfCosDictionary;
					this.CollectEntries(names, kid);
				}
			}
		}

		/// <summary>
		/// Needs a root Names array, as left by ShowDockingPane.
		/// </summary>
		internal bool ProcessSelection()
		{
			return (this.root[PdfNames.Names] as PdfCosArray).Length == 0;
		}

		/// <summary>
		/// Bubble sort that moves each key together with its value. Passes repeat until one makes
		/// no swap, and the strict &gt; keeps equal keys in order.
		/// </summary>
		internal void SelectSymbol()
		{
			var names = this.root[PdfNames.Names] as PdfCosArray;

			bool sorted = false;

			while (!sorted)
			{
				sorted = true;

				for (var index = 2; index < names.Length; index += 2)
				{
					if (string.CompareOrdinal((names[index - 2] as PdfCosString).Value, (names[index] as PdfCosString).Value) > 0)
					{
						var swap = names[index - 2]; names[index - 2] = names[index]; names[index] = swap;
						swap = names[index - 1]; names[index - 1] = names[index + 1]; names[index + 1] = swap;

						sorted = false;
					}
				}
			}
		}

		/// <summary>
		/// Cuts the sorted pairs into leaves of maxCount pairs, with Limits taken from the first
		/// key and the key at Length - 2. It then groups nodes maxCount at a time until one
		/// remains. Example: 5 pairs with maxCount 2 give leaves of 2, 2 and 1, then parents of 2
		/// and 1, then a root. With at most maxCount pairs the single leaf becomes the root, so
		/// later calls take the Names path.
		/// </summary>
		internal void RemoveSymbol(int maxCount)
		{
			var names = this.root[PdfNames.Names] as PdfCosArray;

			var count = names.Length / 2;
			var level = new List<PdfCosDictionaryContainer>();
			var nextLevel = new List<PdfCosDictionaryContainer>();
			var leafNames = new PdfCosArray();
			var node = new PdfCosDictionaryContainer(PdfNames.Names, leafNames);

			for (var index = 0; index < count; index++)
			{
				if (index != 0 && index % maxCount == 0)
				{
					node[PdfNames.Limits] = new PdfCosArray(leafNames[0], leafNames[leafNames.Length - 2]);

					level.Add(node);

					leafNames = new PdfCosArray();
					node = new PdfCosDictionaryContainer(PdfNames.Names, leafNames);
				}

				leafNames.Add(names[2 * index]);
				leafNames.Add(names[2 * index + 1]);
			}

			// Closes the last, possibly partial, leaf.
			node[PdfNames.Limits] = new PdfCosArray(leafNames[0], leafNames[leafNames.Length - 2]);

			level.Add(node);

			while (level.Count > 1)
			{
				var kids = new PdfCosArray();
				node = new PdfCosDictionaryContainer(PdfNames.Kids, kids);

				for (var kidIndex = 0; kidIndex < level.Count; kidIndex++)
				{
					if (kidIndex != 0 && kidIndex % maxCount == 0)
					{
						var lower = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
						var upper = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
						node[PdfNames.Limits] = new PdfCosArray(lower, upper);

						nextLevel.Add(node);
						node = null;

						if (kidIndex < level.Count)
						{
							kids = new PdfCosArray();
							node = new PdfCosDictionaryContainer(PdfNames.Kids, kids);
						}
					}

					kids.Add(level[kidIndex]);
				}

				// Closes the last, possibly partial, parent group.
				if (node != null)
				{
					var lower = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
					var upper = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
					node[PdfNames.Limits] = new PdfCosArray(lower, upper);

					nextLevel.Add(node);
				}

				level = nextLevel;
				nextLevel = new List<PdfCosDictionaryContainer>();
			}

			this.root = level[0];
		}
	}
}
