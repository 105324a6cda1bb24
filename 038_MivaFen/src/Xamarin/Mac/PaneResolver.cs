/*
 * Maintains a PDF name tree built from PdfCosDictionary nodes: a root either holds a flat Names
 * array of alternating key string and value, or Kids whose nodes carry a Limits pair of lowest and
 * highest key. Adding, removing and lookup work on the flat array directly, or otherwise descend
 * through Kids by ordinal key comparison to a leaf's Names. ListDatabase flattens the tree into
 * the root's Names, ToggleForm sorts those pairs and AllocateResource rebuilds a balanced tree
 * from them, so a rebuild needs these three calls in that order. ChangeNode merges another tree's
 * root Names into this one.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Internal (not documented).
	/// </summary>
	internal class PaneResolver
	{
		private PdfCosDictionary root;

		/// <summary>
		/// Starts with one empty leaf under Kids, so the first insert has a node to descend into:
		/// as the last kid it is always chosen, and UpdateLimits then widens its Limits.
		/// </summary>
		internal PaneResolver()
		{
			var leaf = new PdfCosDictionaryContainer();
			leaf[PdfNames.Names] = new PdfCosArray();
			leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });

			var kids = new PdfCosArray();
			kids.Add(leaf);

			root = new PdfCosDictionaryContainer();
			root[PdfNames.Kids] = kids;
		}

		internal PaneResolver(PdfCosDictionary root)
		{
			this.root = root;
		}

		internal PdfCosDictionary DetachQueue
		{
			get
			{
				return this.root;
			}
		}

		/// <summary>
		/// In tree form every node on the path has its Limits widened before the pair goes into the
		/// last node's Names, which is created if absent. No duplicate check is made, so adding a
		/// name twice stores two pairs.
		/// </summary>
		internal void ExtractWindow(string name, PdfCosObject value)
		{
			if (this.root[PdfNames.Names] != null)
			{
				this.InsertEntry(this.root[PdfNames.Names] as PdfCosArray, name, value);
			}
			else
			{
				var kids = this.root[PdfNames.Kids] as PdfCosArray;
				var list = this.FindInsertPath(kids, name);
				this.UpdateLimits(list, name);

				// FindInsertPath falls back to the last kid when the name is above every high
				// limit, so the final path entry is the node the pair is placed in.
				PdfCosDictionary leaf = list[list.Count - 1];

				var names = leaf[PdfNames.Names] as PdfCosArray;
				if (names == null)
				{
					names = new PdfCosArray();
					leaf[PdfNames.Names] = names;
				}

				this.InsertEntry(names, name, value);
			}
		}

		/// <summary>
		/// FindPath appends null where no kid's range holds the name, so removing an unknown name
		/// does nothing.
		/// </summary>
		internal void JoinPlugin(string name)
		{
			if (this.root[PdfNames.Names] != null)
			{
				this.RemoveEntry(this.root[PdfNames.Names] as PdfCosArray, name);
			}
			else
			{
				var kids = this.root[PdfNames.Kids] as PdfCosArray;
				var list = this.FindPath(kids, name);
				var leaf = list[list.Count - 1];
				if (leaf != null)
				{
					var names = leaf[PdfNames.Names] as PdfCosArray;
					this.RemoveEntry(names, name);
				}
			}
		}

		/// <summary>
		/// Returns null when the name is absent, by the same null leaf from FindPath or by
		/// FindEntry finding no key.
		/// </summary>
		internal PdfCosObject PrintDockingPane(string name)
		{
			PdfCosObject result = null;

			if (this.root[PdfNames.Names] != null)
			{
				result = this.FindEntry(this.root[PdfNames.Names] as PdfCosArray, name);
			}
			else
			{
				var kids = this.root[PdfNames.Kids] as PdfCosArray;
				var list = this.FindPath(kids, name);
				PdfCosDictionary leaf = list[list.Count - 1];

				if (leaf != null)
				{
					var names = leaf[PdfNames.Names] as PdfCosArray;
					result = this.FindEntry(names, name);
				}
			}

			return result;
		}

		/// <summary>
		/// Only the root Names arrays are merged; when this tree has none it takes the other's
		/// array object, so both trees then share it. AddRange appends without sorting; ToggleForm
		/// can restore key order.
		/// </summary>
		internal void ChangeNode(PaneResolver other)
		{
			var myNames = this.root[PdfNames.Names] as PdfCosArray;
			var hisNames = other.DetachQueue[PdfNames.Names] as PdfCosArray;

			if (hisNames != null)
			{
				if (myNames == null)
				{
					this.root[PdfNames.Names] = hisNames;
				}
				else
				{
					myNames.AddRange(hisNames);
				}
			}
		}

		/// <summary>
		/// Scans the keys at even indices and stops at the first key greater than the name, so
		/// equal keys go after existing ones. Example: keys "a","c" and name "b" stop at i=2,
		/// placing "b" at 2 and its value at 3.
		/// </summary>
		private void InsertEntry(PdfCosArray names, string name, PdfCosObject value)
		{
			int i = 0;

			for (i = 0; i < names.Length; i += 2)
			{
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) > 0)
					break;
			}

			names.Insert(i, new PdfCosString(name));
			names.Insert(i + 1, value);
		}

		private void RemoveEntry(PdfCosArray names, string name)
		{
			int i = 0;

			for (i = 0; i < names.Length; i += 2)
			{
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
				{
					// The value is removed first so that index i still points at the key
					// afterwards.
					names.RemoveAt(i + 1);
					names.RemoveAt(i);

					break;
				}
			}
		}

		private PdfCosObject FindEntry(PdfCosArray names, string name)
		{
			PdfCosObject result = null;

			for (int i = 0; i < names.Length; i += 2)
			{
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
				{
					result = names[i + 1];
					break;
				}
			}

			return result;
		}

		private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string name)
		{
			var list = new List<PdfCosDictionary>();
			this.FindInsertPath(kids, name, list);
			return list;
		}

		/// <summary>
		/// Chooses the first kid whose high limit is at or above the name, or else the last kid,
		/// then recurses into that kid's Kids; the path ends at a kid without Kids.
		/// </summary>
		private void FindInsertPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
		{
			PdfCosDictionary result = null;

			for (int i = 0; i < kids.Length; i++)
			{
				result = null;

				var kid = kids[i] as PdfCosDictionary;
				var limits = kid[PdfNames.Limits] as PdfCosArray;

				var lowLimit = (limits[0] as PdfCosString).Value;
				var highLimit = (limits[1] as PdfCosString).Value;

				if (string.CompareOrdinal(name, highLimit) <= 0)
				{
					result = kid;
				}
				else if (i == kids.Length - 1)
				{
					result = kid;
				}

				if (result != null)
				{
					path.Add(result);

					var currentKids = result[PdfNames.Kids] as PdfCosArray;
					if (currentKids == null)
						break;

					this.FindInsertPath(currentKids, name, path);

					return;
				}
			}
		}

		/// <summary>
		/// Widens each node's range on the path to include the new name and sets ShowAspect on each
		/// Limits array it changes.
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> path, string name)
		{
			for (int i = 0; i < path.Count; i++)
			{
				var limits = path[i][PdfNames.Limits] as PdfCosArray;

				var lowLimit = (limits[0] as PdfCosString).Value;
				var highLimit = (limits[1] as PdfCosString).Value;

				// update low limit
				if (string.CompareOrdinal(name, lowLimit) < 0)
				{
					limits[0] = new PdfCosString(name);
					limits.ShowAspect = true;
				}

				// update higher limit
				if (string.CompareOrdinal(name, highLimit) > 0)
				{
					limits[1] = new PdfCosString(name);
					limits.ShowAspect = true;
				}
			}
		}

		private List<PdfCosDictionary> FindPath(PdfCosArray kids, string name)
		{
			var list = new List<PdfCosDictionary>();
			this.FindPath(kids, name, list);
			return list;
		}

		/// <summary>
		/// Unlike the insert search, a kid is taken only when low limit ≤ name ≤ high limit; if
		/// none matches, null is added, making the path's last entry null.
		/// </summary>
		private void FindPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
		{
			bool found = false;

			for (int i = 0; i < kids.Length; i++)
			{
				var kid = kids[i] as PdfCosDictionary;
				var limits = kid[PdfNames.Limits] as PdfCosArray;

				var lowLimit = (limits[0] as PdfCosString).Value;
				var highLimit = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, lowLimit) >= 0)
				{
					if (string.CompareOrdinal(name, highLimit) <= 0)
					{
						path.Add(kid);

						var currentKids = kid[PdfNames.Kids] as PdfCosArray;
						if (currentKids != null)
						{
							this.FindPath(currentKids, name, path);
						}
						found = true;

						break;
					}
				}
			}

			if (found == false)
			{
				path.Add(null);
			}
		}

		/// <summary>
		/// Gathers every pair depth first, the root's own Names before its Kids, into a new array
		/// that replaces the root's Names; the Kids entry stays on the root.
		/// </summary>
		internal void ListDatabase()
		{
			PdfCosArray names = new PdfCosArray();
			this.CollectNames(names, this.root);
			this.root[PdfNames.Names] = names;
		}

		/// <summary>
		/// Pairs whose value is not a dictionary are skipped, so other value types are dropped from
		/// the flattened array.
		/// </summary>
		private void CollectNames(PdfCosArray target, PdfCosDictionary node)
		{
			PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
			PdfCosArray kids;

			if (names != null)
			{
				int count = names.Length / 2;
				for (int i = 0; i < count; i++)
				{
					var name = names[2 * i] as PdfCosString;
					var entry = names[2 * i + 1] as PdfCosDictionary;

					// null patch, should never happen
					if (name != null && entry != null)
					{
						target.Add(name);
						target.Add(entry);
					}
				}
			}

			kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary dictionary = kids[i] as PdfCosDictionary;
					CollectNames(target, dictionary);
				}
			}
		}

		/// <summary>
		/// Expects the root to have a Names array, as after ListDatabase.
		/// </summary>
		internal bool TestStub()
		{
			return (this.root[PdfNames.Names] as PdfCosArray).Length == 0;
		}

		/// <summary>
		/// Bubble sort by ordinal key order that swaps each key together with its value, repeating
		/// passes until one makes no swap; runner+1 stays in range because the array holds whole
		/// pairs.
		/// </summary>
		internal void ToggleForm()
		{
			var names = this.root[PdfNames.Names] as PdfCosArray;

			bool isSorted = false;
			while (!isSorted)
			{
				isSorted = true;
				for (int runner = 2; runner < names.Length; runner += 2)
				{
					if (string.CompareOrdinal((names[runner - 2] as PdfCosString).Value, (names[runner] as PdfCosString).Value) > 0)
					{
						var tmp = names[runner - 2];
						names[runner - 2] = names[runner];
						names[runner] = tmp;

						tmp = names[runner - 1];
						names[runner - 1] = names[runner + 1];
						names[runner + 1] = tmp;

						isSorted = false;
					}
				}
			}
		}

		/// <summary>
		/// Splits the sorted pairs into leaves of up to maxKids pairs, each with Limits from its
		/// first and last key, then groups nodes maxKids at a time level by level until one
		/// remains. Example: 5 pairs and maxKids 2 give leaves [p0,p1],[p2,p3],[p4], then nodes
		/// {L1,L2} and {L3}, then one root node over both.
		/// </summary>
		internal void AllocateResource(int maxKids)
		{
			var names = this.root[PdfNames.Names] as PdfCosArray;
			int count = names.Length / 2;

			var leaves = new List<PdfCosDictionaryContainer>();
			var nodes = new List<PdfCosDictionaryContainer>();

			var leafNames = new PdfCosArray();
			var leaf = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafNames });
			for (int i = 0; i < count; i++)
			{
				// create new leaf
				if (i != 0 && i % maxKids == 0)
				{
					// leafNames.Length-2 is the index of the last key, since the array alternates
					// key and value.
					leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
					leaves.Add(leaf);

					leafNames = new PdfCosArray();
					leaf = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, leafNames });
				}

				leafNames.Add(names[2 * i]);
				leafNames.Add(names[2 * i + 1]);
			}
			leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
			leaves.Add(leaf);

			// build tree

			while (leaves.Count > 1)
			{
				var kids = new PdfCosArray();
				var node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });

				for (int i = 0; i < leaves.Count; i++)
				{
					if (i != 0 && i % maxKids == 0)
					{
						// A parent's Limits come from its first child's low limit and its last
						// child's high limit.
						PdfCosString lowLimit = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
						PdfCosString highLimit = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
						node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { lowLimit, highLimit });
						nodes.Add(node);

						node = null;
						if (i < leaves.Count)
						{
							kids = new PdfCosArray();
							node = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kids });
						}
					}

					kids.Add(leaves[i]);
				}

				if (node != null)
				{
					PdfCosString lowLimit = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
					PdfCosString highLimit = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
					node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { lowLimit, highLimit });
					nodes.Add(node);
				}

				leaves = nodes;
				nodes = new List<PdfCosDictionaryContainer>();
			}

			// The single node left after the loop becomes the new root, replacing the old tree.
			this.root = leaves[0];

			// if tree has single leaf we don't add limits at all
			if (this.root[PdfNames.Kids] == null)
			{
				// A root that is itself a leaf holds only Names, so its Limits entry is cleared.
				this.root[PdfNames.Limits] = null;
			}
		}
	}
}
