/*
 * Wraps a PDF name-tree dictionary and keeps its key/value pairs ordered by ordinal string
 * comparison. The root holds either a flat Names array of alternating keys and values, or a Kids
 * array of nodes whose Limits give each subtree's smallest and largest key. Insert, remove and
 * lookup check for a root Names array first and otherwise descend Kids to a leaf. A tree can be
 * flattened into root Names with ReplaceStub, sorted with RemoveComponent, and rebuilt as a
 * balanced tree with FindDirectory.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class VectorSettings
	{
		#region Directory Methods

		/// <summary>
		/// The name-tree dictionary this object edits; FindDirectory replaces it with a freshly
		/// built root.
		/// </summary>
		private PdfCosDictionary root;

		internal VectorSettings(PdfCosDictionary root)
		{
			this.root = root;
		}

		internal PdfCosDictionary SplitSolution
		{
			get { return root; }
		}

		/// <summary>
		/// Adds a pair at its sorted position. In tree form it walks from root to leaf, widens the
		/// Limits of every node on that path to cover the new key, and creates the leaf's Names
		/// array if the leaf has none.
		/// </summary>
		internal void SaveOptions(string name, PdfCosObject value)
		{
			if (root[PdfNames.Names] != null)
			{
				InsertName(root[PdfNames.Names] as PdfCosArray, name, value);
			}
			else
			{
				PdfCosArray parent = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> container = FindInsertPath(parent, name);
				UpdateLimits(container, name);
				PdfCosDictionary group = container[container.Count - 1];
				PdfCosArray names = group[PdfNames.Names] as PdfCosArray;
				if (names == null)
				{
					names = new PdfCosArray();
					group[PdfNames.Names] = names;
				}
				InsertName(names, name, value);
			}
		}

		/// <summary>
		/// Removes the first pair whose key equals the name. A null last path entry means no leaf
		/// range holds the name, and nothing is removed.
		/// </summary>
		internal void BuildProcess(string name)
		{
			if (root[PdfNames.Names] != null)
			{
				RemoveName(root[PdfNames.Names] as PdfCosArray, name);
			}
			else
			{
				PdfCosArray parent = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> container = FindNodePath(parent, name);
				PdfCosDictionary group = container[container.Count - 1];
				if (group != null)
				{
					PdfCosArray names = group[PdfNames.Names] as PdfCosArray;
					RemoveName(names, name);
				}
			}
		}

		/// <summary>
		/// Returns the value stored under the name, or null when no leaf range holds it or no key
		/// matches.
		/// </summary>
		internal PdfCosObject ExitGroup(string name)
		{
			PdfCosObject result = null;
			if (root[PdfNames.Names] != null)
			{
				result = FindName(root[PdfNames.Names] as PdfCosArray, name);
			}
			else
			{
				PdfCosArray parent = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> container = FindNodePath(parent, name);
				PdfCosDictionary group = container[container.Count - 1];
				if (group != null)
				{
					PdfCosArray names = group[PdfNames.Names] as PdfCosArray;
					result = FindName(names, name);
				}
			}
			return result;
		}

		/// <summary>
		/// Moves the other object's root Names into this root: it adopts the same array object or
		/// appends its items. The result is not re-sorted, and Kids of either root are ignored.
		/// </summary>
		internal void SaveNetwork(VectorSettings other)
		{
			PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
			PdfCosArray sourceNames = other.SplitSolution[PdfNames.Names] as PdfCosArray;
			if (sourceNames != null)
			{
				if (names == null)
				{
					root[PdfNames.Names] = sourceNames;
				}
				else
				{
					names.AddRange(sourceNames);
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Starts an empty tree: one leaf with an empty Names array and Limits of two empty
		/// strings. Insertions then follow the tree path and are never placed in a flat root Names
		/// array.
		/// </summary>
		internal VectorSettings()
		{
			PdfCosDictionaryContainer kid = new PdfCosDictionaryContainer();
			kid[PdfNames.Names] = new PdfCosArray();
			kid[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
			PdfCosArray kids = new PdfCosArray();
			kids.Add(kid);
			root = new PdfCosDictionaryContainer();
			root[PdfNames.Kids] = kids;
		}

		/// <summary>
		/// Scans keys at even indexes and inserts before the first key that sorts after the name. A
		/// key equal to an existing one goes after it. For example, with keys "a","c", inserting
		/// "b" lands at index 2.
		/// </summary>
		private void InsertName(PdfCosArray names, string name, PdfCosObject value)
		{
			int i = 0;
			for (i = 0; i < names.Length; i += 2)
			{
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) > 0)
				{
					break;
				}
			}
			names.Insert(i, new PdfCosString(name));
			names.Insert(i + 1, value);
		}

		/// <summary>
		/// Removes the value before its key so that index i still points at the key when the key is
		/// removed.
		/// </summary>
		private void RemoveName(PdfCosArray names, string name)
		{
			int i = 0;
			for (i = 0; i < names.Length; i += 2)
			{
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
				{
					names.RemoveAt(i + 1);
					names.RemoveAt(i);
					break;
				}
			}
		}

		private PdfCosObject FindName(PdfCosArray names, string name)
		{
			PdfCosObject var = null;
			for (int i = 0; i < names.Length; i += 2)
			{
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
				{
					var = names[i + 1];
					break;
				}
			}
			return var;
		}

		private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string name)
		{
			List<PdfCosDictionary> result = new List<PdfCosDictionary>();
			FindInsertPath(kids, name, result);
			return result;
		}

		/// <summary>
		/// Picks the first node whose upper limit is at or above the name, or the last node if the
		/// name sorts past every range, and recurses into its Kids. The path therefore runs from
		/// top level down to the leaf that should receive the name.
		/// </summary>
		private void FindInsertPath(PdfCosArray nodes, string name, List<PdfCosDictionary> path)
		{
			PdfCosDictionary position = null;
			for (int i = 0; i < nodes.Length; i++)
			{
				position = null;
				PdfCosDictionary kid = nodes[i] as PdfCosDictionary;
				PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
				string minValue = (limits[0] as PdfCosString).Value;
				string maxValue = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, maxValue) <= 0)
				{
					position = kid;
				}
				else
				{
					if (i == nodes.Length - 1)
					{
						position = kid;
					}
				}
				if (position != null)
				{
					path.Add(position);
					PdfCosArray kids = position[PdfNames.Kids] as PdfCosArray;
					if (kids == null)
					{
						break;
					}
					FindInsertPath(kids, name, path);
					break;
				}
			}
		}

		/// <summary>
		/// Only lowers a lower limit or raises an upper limit, so ranges never shrink. For example,
		/// limits ("b","d") become ("b","f") for "f", and ShowClient is set on any changed array.
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> path, string name)
		{
			for (int i = 0; i < path.Count; i++)
			{
				PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;
				string minValue = (limits[0] as PdfCosString).Value;
				string maxValue = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, minValue) < 0)
				{
					limits[0] = new PdfCosString(name);
					limits.ShowClient = true;
				}
				if (string.CompareOrdinal(name, maxValue) > 0)
				{
					limits[1] = new PdfCosString(name);
					limits.ShowClient = true;
				}
			}
		}

		private List<PdfCosDictionary> FindNodePath(PdfCosArray kids, string name)
		{
			List<PdfCosDictionary> result = new List<PdfCosDictionary>();
			FindNodePath(kids, name, result);
			return result;
		}

		/// <summary>
		/// Follows the node whose Limits include the name, appending each match. When a level has
		/// no such node it appends null, so a null at the end of the path means the lookup failed
		/// at that depth.
		/// </summary>
		private void FindNodePath(PdfCosArray nodes, string name, List<PdfCosDictionary> path)
		{
			bool found = false;
			for (int i = 0; i < nodes.Length; i++)
			{
				PdfCosDictionary kid = nodes[i] as PdfCosDictionary;
				PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
				string minValue = (limits[0] as PdfCosString).Value;
				string maxValue = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, minValue) >= 0)
				{
					if (string.CompareOrdinal(name, maxValue) <= 0)
					{
						path.Add(kid);
						PdfCosArray kids = kid[PdfNames.Kids] as PdfCosArray;
						if (kids != null)
						{
							FindNodePath(kids, name, path);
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
		/// Flattens every leaf's pairs into a new root Names array in tree order; Kids on the root
		/// is left in place.
		/// </summary>
		internal void ReplaceStub()
		{
			PdfCosArray names = new PdfCosArray();
			CollectNames(names, root);
			root[PdfNames.Names] = names;
		}

		/// <summary>
		/// Copies only pairs with a string key and a dictionary value, so pairs of any other type
		/// are dropped, then recurses depth-first through Kids.
		/// </summary>
		private void CollectNames(PdfCosArray result, PdfCosDictionary node)
		{
			PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
			if (names != null)
			{
				int len = names.Length/2;
				for (int i = 0; i < len; i++)
				{
					PdfCosString nameKey = names[2 * i] as PdfCosString;
					PdfCosDictionary nameValue = names[2 * i + 1] as PdfCosDictionary;
					if (nameKey != null && nameValue != null)
					{
						result.Add(nameKey);
						result.Add(nameValue);
					}
				}
			}

			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					CollectNames(result, kid);
				}
			}
		}

		/// <summary>
		/// Expects the flat root Names array to exist, as after ReplaceStub.
		/// </summary>
		internal bool CheckContext()
		{
			return (root[PdfNames.Names] as PdfCosArray).Length == 0;
		}

		/// <summary>
		/// Bubble sort over pairs: each key at an even index is compared with the next key, and key
		/// and value swap together. Passes repeat until one makes no swap.
		/// </summary>
		internal void RemoveComponent()
		{
			PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
			bool updated = false;
			while (!updated)
			{
				updated = true;
				for (int i = 2; i < names.Length; i += 2)
				{
					if (string.CompareOrdinal((names[i - 2] as PdfCosString).Value, (names[i] as PdfCosString).Value) > 0)
					{
						PdfCosObject start = names[i - 2];
						names[i - 2] = names[i];
						names[i] = start;
						start = names[i - 1];
						names[i - 1] = names[i + 1];
						names[i + 1] = start;
						updated = false;
					}
				}
			}
		}

		/// <summary>
		/// Builds a balanced tree from the flat Names array, which should already be sorted because
		/// each node's Limits are taken from its first and last keys. Leaves take up to maxKids
		/// pairs each. Each higher level groups up to maxKids nodes until only one remains, and
		/// that node becomes the new root.
		/// </summary>
		internal void FindDirectory(int maxKids)
		{
			PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
			int len = names.Length/2;
			List<PdfCosDictionaryContainer> tree = new List<PdfCosDictionaryContainer>();
			List<PdfCosDictionaryContainer> split = new List<PdfCosDictionaryContainer>();
			PdfCosArray range = new PdfCosArray();
			PdfCosDictionaryContainer dic = new PdfCosDictionaryContainer(PdfNames.Names, range);
			for (int i = 0; i < len; i++)
			{
				if (i != 0)
				{
					// Closes the current leaf every maxKids pairs; range[range.Length - 2] is the
					// leaf's last key.
					if (i%maxKids == 0)
					{
						dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] {range[0], range[range.Length - 2]});
						tree.Add(dic);
						range = new PdfCosArray();
						dic = new PdfCosDictionaryContainer(PdfNames.Names, range);
					}
				}
				range.Add(names[2 * i]);
				range.Add(names[2 * i + 1]);
			}
			dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] {range[0], range[range.Length - 2]});
			tree.Add(dic);
			// For example, 5 names with maxKids 2 give leaves of 2, 2 and 1 pairs, then 2 parent
			// nodes, then one root.
			while (tree.Count > 1)
			{
				PdfCosArray kids = new PdfCosArray();
				dic = new PdfCosDictionaryContainer(PdfNames.Kids, kids);
				for (int i = 0; i < tree.Count; i++)
				{
					if (i != 0)
					{
						if (i%maxKids == 0)
						{
							// A parent's Limits run from its first child's lower limit to its last
							// child's upper limit.
							PdfCosString origin = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
							PdfCosString extent = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
							dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] {origin, extent});
							split.Add(dic);
							dic = null;
							if (i < tree.Count)
							{
								kids = new PdfCosArray();
								dic = new PdfCosDictionaryContainer(PdfNames.Kids, kids);
							}
						}
					}
					kids.Add(tree[i]);
				}
				if (dic != null)
				{
					PdfCosString origin = (((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString);
					PdfCosString extent = (((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString);
					dic[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] {origin, extent});
					split.Add(dic);
				}
				tree = split;
				split = new List<PdfCosDictionaryContainer>();
			}
			root = tree[0];
		}
		#endregion
	}
}
