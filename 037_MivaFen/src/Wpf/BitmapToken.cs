/*
 * Maintains a PDF name tree built from COS dictionaries, where a node carries either a flat Names
 * array of alternating key strings and values or a Kids array of child nodes whose Limits pair
 * holds the lowest and highest key beneath them. Insert, remove and lookup act directly on the
 * root's Names array when it has one; otherwise they first walk Kids, comparing the key with each
 * child's Limits, to reach a leaf. A tree can be flattened into one root Names array, merged with
 * another token's root Names, sorted, and rebuilt into a balanced Kids hierarchy. The rebuild
 * reads only the root's Names array and takes each node's limits from its first and last keys, so
 * flattening or merging and then sorting must come before it. All key comparisons are ordinal.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	internal class BitmapToken
	{
		/// <summary>
		/// Top node that every operation starts from; OpenStream replaces it with the newly built
		/// root.
		/// </summary>
		PdfCosDictionary root;

		/// <summary>
		/// Builds an empty tree whose root has one leaf under Kids, holding an empty Names array
		/// and a two-entry Limits array, so the Kids branch of ConnectPath has a leaf to descend
		/// to.
		/// </summary>
		internal BitmapToken()
		{
			PdfCosDictionaryContainer backChild = new PdfCosDictionaryContainer();
			backChild[PdfNames.Names] = new PdfCosArray();
			backChild[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });

			PdfCosArray kidsArray = new PdfCosArray();
			kidsArray.Add(backChild);

			root = new PdfCosDictionaryContainer();
			root[PdfNames.Kids] = kidsArray;
		}

		/// <summary>
		/// Wraps an existing tree dictionary by reference, so changes made through this token alter
		/// that dictionary.
		/// </summary>
		internal BitmapToken(PdfCosDictionary root)
		{
			this.root = root;
		}

		internal PdfCosDictionary ShowStub
		{
			get { return root; }
		}

		/// <summary>
		/// Inserts a key and value; a duplicate key is not replaced but gets a second pair after
		/// the existing one.
		/// </summary>
		internal void ConnectPath(string name, PdfCosObject value)
		{
			if (root[PdfNames.Names] != null)
				InsertName(root[PdfNames.Names] as PdfCosArray, name, value);
			else
			{
				PdfCosArray kidsArray = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> controls = FindInsertPath(kidsArray, name);
				// Every node on the path has its Limits widened to cover the new key before the
				// pair goes into the leaf.
				UpdateLimits(controls, name);

				// The deepest node reached is the leaf that receives the pair; a missing Names
				// array there is created.
				PdfCosDictionary backChild = controls[controls.Count - 1];
				PdfCosArray namesArray = backChild[PdfNames.Names] as PdfCosArray;
				if (namesArray == null)
				{
					namesArray = new PdfCosArray();
					backChild[PdfNames.Names] = namesArray;
				}

				InsertName(namesArray, name, value);
			}
		}

		/// <summary>
		/// Removes the first pair whose key equals name, leaving the Limits along the path as they
		/// were.
		/// </summary>
		internal void SortImage(string name)
		{
			if (root[PdfNames.Names] != null)
				RemoveName(root[PdfNames.Names] as PdfCosArray, name);
			else
			{
				PdfCosArray kidsArray = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> controls = FindLookupPath(kidsArray, name);

				// FindLookupPath ends with null when no node's range holds the key, and then
				// nothing is removed.
				PdfCosDictionary backChild = controls[controls.Count - 1];
				if (backChild != null)
				{
					PdfCosArray namesArray = backChild[PdfNames.Names] as PdfCosArray;
					RemoveName(namesArray, name);
				}
			}
		}

		/// <summary>
		/// Returns the value paired with name, or null when the key is absent or no node's Limits
		/// range includes it.
		/// </summary>
		internal PdfCosObject FindVector(string name)
		{
			PdfCosObject result = null;

			if (root[PdfNames.Names] != null)
				result = FindName(root[PdfNames.Names] as PdfCosArray, name);
			else
			{
				PdfCosArray kidsArray = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> controls = FindLookupPath(kidsArray, name);

				PdfCosDictionary backChild = controls[controls.Count - 1];
				if (backChild != null)
				{
					PdfCosArray namesArray = backChild[PdfNames.Names] as PdfCosArray;
					result = FindName(namesArray, name);
				}
			}

			return result;
		}

		/// <summary>
		/// Merges only the other token's root Names: with none here, that same array object becomes
		/// this root's Names and is shared; otherwise its pairs are appended unsorted, so
		/// HideSolution is needed to restore key order.
		/// </summary>
		internal void OpenAssistant(BitmapToken other)
		{
			PdfCosArray namesArray = root[PdfNames.Names] as PdfCosArray;
			PdfCosArray toAddNamesArray = other.ShowStub[PdfNames.Names] as PdfCosArray;

			if (toAddNamesArray != null)
			{
				if (namesArray == null)
					root[PdfNames.Names] = toAddNamesArray;
				else
					namesArray.AddRange(toAddNamesArray);
			}
		}

		/// <summary>
		/// Inserts before the first key that sorts ordinally after name, keeping a sorted array
		/// sorted; for keys A and C, key B stops at index 2 and gives A, a, B, b, C, c.
		/// </summary>
		private void InsertName(PdfCosArray names, string name, PdfCosObject value)
		{
			int i;

			for (i = 0; i < names.Length; i += 2)
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) > 0) break;

			names.Insert(i, new PdfCosString(name));
			names.Insert(i + 1, value);
		}

		private void RemoveName(PdfCosArray names, string name)
		{
			for (int i = 0; i < names.Length; i += 2)
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
				{
					// The value goes first so the key is still at index i when it is removed; only
					// the first match is removed.
					names.RemoveAt(i + 1);
					names.RemoveAt(i);
					break;
				}
		}

		/// <summary>
		/// Linear scan over the keys at even indexes that returns the value after the first equal
		/// key, so it does not depend on the array being sorted.
		/// </summary>
		private PdfCosObject FindName(PdfCosArray names, string name)
		{
			PdfCosObject result = null;

			for (int i = 0; i < names.Length; i += 2)
				if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
				{
					result = names[i + 1];
					break;
				}

			return result;
		}

		private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string name)
		{
			List<PdfCosDictionary> path = new List<PdfCosDictionary>();
			FindInsertPath(kids, name, path);
			return path;
		}

		/// <summary>
		/// Picks the first kid whose high limit is at or above name, or the last kid when name lies
		/// above every high limit, then descends into it; with kids [a,f] and [g,m], c takes the
		/// first and z the last.
		/// </summary>
		private void FindInsertPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
		{
			PdfCosDictionary child = null;

			for (int i = 0; i < kids.Length; ++i)
			{
				child = null;

				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				PdfCosArray kidLimits = kid[PdfNames.Limits] as PdfCosArray;
				string low = (kidLimits[0] as PdfCosString).Value;
				string high = (kidLimits[1] as PdfCosString).Value;

				if (string.CompareOrdinal(name, high) <= 0)
					child = kid;
				else
					if (i == kids.Length - 1)
					child = kid;

				// A node already on the path means Kids loop back, so the walk stops instead of
				// recursing forever.
				if (child != null && ContainsNode(path, child))
					return;

				if (child != null)
				{
					path.Add(child);

					PdfCosArray childKidsArray = child[PdfNames.Kids] as PdfCosArray;
					// A node without Kids is a leaf and ends the walk.
					if (childKidsArray == null) break;
					FindInsertPath(childKidsArray, name, path);

					return;
				}
			}
		}

		/// <summary>
		/// Widens each Limits pair to include name, e.g. limits [d,k] with name b become [b,k], and
		/// with name p become [d,p].
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> path, string name)
		{
			for (int i = 0; i < path.Count; ++i)
			{
				PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;

				string low = (limits[0] as PdfCosString).Value;
				string high = (limits[1] as PdfCosString).Value;

				if (string.CompareOrdinal(name, low) < 0)
				{
					limits[0] = new PdfCosString(name);
					// Marks the limits array as changed after a limit is replaced.
					limits.BuildDialog = true;
				}

				if (string.CompareOrdinal(name, high) > 0)
				{
					limits[1] = new PdfCosString(name);
					limits.BuildDialog = true;
				}
			}
		}

		private List<PdfCosDictionary> FindLookupPath(PdfCosArray kids, string name)
		{
			List<PdfCosDictionary> path = new List<PdfCosDictionary>();
			FindLookupPath(kids, name, path);
			return path;
		}

		/// <summary>
		/// Descends only into a kid whose range includes name at both ends; when no kid at a level
		/// matches, null is appended, e.g. kids [a,f] and [g,m] with name fz.
		/// </summary>
		private void FindLookupPath(PdfCosArray kids, string name, List<PdfCosDictionary> path)
		{
			bool found = false;

			for (int i = 0; i < kids.Length; ++i)
			{
				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				PdfCosArray kidLimits = kid[PdfNames.Limits] as PdfCosArray;
				string low = (kidLimits[0] as PdfCosString).Value;
				string high = (kidLimits[1] as PdfCosString).Value;

				bool aboveLow = string.CompareOrdinal(name, low) >= 0;
				bool belowHigh = string.CompareOrdinal(name, high) <= 0;

				if (aboveLow && belowHigh && !ContainsNode(path, kid))
				{
					path.Add(kid);

					PdfCosArray childKidsArray = kid[PdfNames.Kids] as PdfCosArray;
					if (childKidsArray != null)
						FindLookupPath(childKidsArray, name, path);

					found = true;
					break;
				}
			}

			if (!found)
				path.Add(null);
		}

		/// <summary>
		/// Flattens the tree into a new root Names array; the root keeps its Kids entry, but once
		/// Names is set every operation uses only Names.
		/// </summary>
		internal void ConnectVector()
		{
			PdfCosArray namesArray = new PdfCosArray();
			CollectNames(namesArray, root);
			root[PdfNames.Names] = namesArray;
		}

		/// <summary>
		/// Compares by reference, so two distinct dictionaries with equal contents count as
		/// different nodes.
		/// </summary>
		private static bool ContainsNode(List<PdfCosDictionary> nodes, PdfCosDictionary node)
		{
			foreach (PdfCosDictionary item in nodes)
				if (ReferenceEquals(item, node)) return true;
			return false;
		}

		private void CollectNames(PdfCosArray target, PdfCosDictionary node)
		{
			CollectNames(target, node, new List<PdfCosDictionary>());
		}

		/// <summary>
		/// Ancestors holds only the nodes on the current descent and is pushed before and popped
		/// after visiting kids, so a kid pointing back up is skipped while a node reached through
		/// two branches is collected each time.
		/// </summary>
		private void CollectNames(PdfCosArray target, PdfCosDictionary node, List<PdfCosDictionary> ancestors)
		{
			PdfCosArray namesArray = node[PdfNames.Names] as PdfCosArray;
			if (namesArray != null)
			{
				// A trailing unpaired entry is ignored by the integer division, and pairs whose
				// value is not a dictionary are dropped.
				int pairCount = namesArray.Length / 2;

				for (int i = 0; i < pairCount; ++i)
				{
					PdfCosString key = namesArray[2 * i] as PdfCosString;
					PdfCosDictionary value = namesArray[2 * i + 1] as PdfCosDictionary;

					if (key != null && value != null)
					{
						target.Add(key);
						target.Add(value);
					}
				}
			}

			PdfCosArray kidsArray = node[PdfNames.Kids] as PdfCosArray;
			if (kidsArray != null)
			{
				ancestors.Add(node);
				for (int i = 0; i < kidsArray.Length; ++i)
				{
					PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;
					if (!ContainsNode(ancestors, kid))
						CollectNames(target, kid, ancestors);
				}
				ancestors.RemoveAt(ancestors.Count - 1);
			}
		}

		/// <summary>
		/// True when the root's Names array is empty; that array must already exist, as after
		/// ConnectVector.
		/// </summary>
		internal bool CleanServer()
		{
			PdfCosArray namesArray = root[PdfNames.Names] as PdfCosArray;
			return (namesArray.Length == 0);
		}

		/// <summary>
		/// Bubble sorts whole key-value pairs by key until a pass swaps nothing; B, b, A, a becomes
		/// A, a, B, b after one swapping pass and one clean pass.
		/// </summary>
		internal void HideSolution()
		{
			PdfCosArray namesArray = root[PdfNames.Names] as PdfCosArray;

			bool sorted = false;
			while (!sorted)
			{
				sorted = true;
				for (int i = 2; i < namesArray.Length; i += 2)
					if (string.CompareOrdinal((namesArray[i - 2] as PdfCosString).Value, (namesArray[i] as PdfCosString).Value) > 0)
					{
						PdfCosObject temp = namesArray[i - 2];
						namesArray[i - 2] = namesArray[i];
						namesArray[i] = temp;

						temp = namesArray[i - 1];
						namesArray[i - 1] = namesArray[i + 1];
						namesArray[i + 1] = temp;

						sorted = false;
					}
			}
		}

		/// <summary>
		/// Five pairs with maxKids 2 give leaves of 2, 2 and 1 pairs, then parents of 2 and 1
		/// leaves, then a single root above both parents.
		/// </summary>
		internal void OpenStream(int maxKids)
		{
			PdfCosArray namesArray = root[PdfNames.Names] as PdfCosArray;

			int namesArrayLength = namesArray.Length / 2;
			List<PdfCosDictionaryContainer> nodes = new List<PdfCosDictionaryContainer>();
			List<PdfCosDictionaryContainer> parents = new List<PdfCosDictionaryContainer>();

			PdfCosArray leafNames = new PdfCosArray();
			PdfCosDictionaryContainer node = new PdfCosDictionaryContainer(
				new PdfCosObject[]
				{
					PdfNames.Names,
					leafNames
				});

			for (int i = 0; i < namesArrayLength; ++i)
			{
				// A new leaf starts after every maxKids pairs; Length - 2 indexes the last key of
				// the closed leaf.
				if (i != 0 && (i % maxKids == 0))
				{
					node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
					nodes.Add(node);
					
					leafNames = new PdfCosArray();
					
					node = new PdfCosDictionaryContainer(
					new PdfCosObject[]
					{
						PdfNames.Names,
						leafNames
					});
				}

				leafNames.Add(namesArray[2 * i]);
				leafNames.Add(namesArray[2 * i + 1]);
			}

			node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { leafNames[0], leafNames[leafNames.Length - 2] });
			nodes.Add(node);

			// Each pass groups the current level into parents of at most maxKids kids, each with
			// limits spanning the first kid's low and the last kid's high, until one node remains.
			while (nodes.Count > 1)
			{
				PdfCosArray kids = new PdfCosArray();
				node = new PdfCosDictionaryContainer(
				new PdfCosObject[]
					{
						PdfNames.Kids,
						kids
					});

				for (int i = 0; i < nodes.Count; ++i)
				{
					if (i != 0 && (i % maxKids == 0))
					{
						PdfCosString low = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
						PdfCosString high = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;

						node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { low, high });
						parents.Add(node);

						node = null;
						if (i < nodes.Count)
						{
							kids = new PdfCosArray();
							node = new PdfCosDictionaryContainer(
							new PdfCosObject[]
								{
									PdfNames.Kids,
									kids
								});
						}
					}

					kids.Add(nodes[i]);
				}
				
				// Closes the last, possibly partial, parent of this level.
				if (node != null)
				{
					PdfCosString low = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
					PdfCosString high = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;

					node[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { low, high });
					parents.Add(node);
				}

				nodes = parents;
				parents = new List<PdfCosDictionaryContainer>();
			}

			// When every pair fits in one leaf, that leaf becomes the root and its Limits is set
			// to null, as a root in a PDF name tree takes no Limits.
			root = nodes[0];
			if (root[PdfNames.Kids] == null)
				root[PdfNames.Limits] = null;
		}
	}
}
