/*
 * Keeps integer keys mapped to COS objects in a tree of COS dictionaries. A node holding a Nums
 * array stores sorted key/value pairs, and other nodes reach their children through Kids, each
 * child carrying a Limits pair of lowest and highest key. CloseView walks down by upper limits to
 * choose a leaf, widens Limits along that path and inserts in order. CheckPath and GeneratePane
 * follow only nodes whose Limits contain the key, then remove or read the first matching pair.
 */
using System.Collections.Generic;

using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	/// <summary>
	/// Number tree that maps integer keys to COS objects.
	/// </summary>
	internal class MenuItemLoader
	{
		// Fields
		private PdfCosDictionary rootNode;

		// Methods
		internal MenuItemLoader()
		{
			// Builds a root with one empty child leaf whose Limits start at 0 and 0, so inserts go
			// through GetInsertPath from the start.
			PdfCosDictionaryContainer dictionaryContainer = new PdfCosDictionaryContainer();
			dictionaryContainer[PdfNames.Nums] = new PdfCosArray();
			PdfCosArray array = new PdfCosArray();
			array.Add(new PdfCosNumber(0d));
			array.Add(new PdfCosNumber(0d));
			dictionaryContainer[PdfNames.Limits] = array;
			PdfCosArray array2 = new PdfCosArray();
			array2.Add(dictionaryContainer);
			this.rootNode = new PdfCosDictionaryContainer();
			this.rootNode[PdfNames.Kids] = array2;
		}

		/// <summary>
		/// Keeps the given dictionary itself, so changes made here show in every other holder of
		/// that root.
		/// </summary>
		internal MenuItemLoader(PdfCosDictionary rootNode)
		{
			this.rootNode = rootNode;
		}

		internal PdfCosDictionary HideConnection
		{
			get
			{
				return this.rootNode;
			}
		}

		internal void CloseView(int key, PdfCosObject value)
		{
			if (this.rootNode[PdfNames.Nums] != null)
			{// Leaf node;
				this.InsertEntry(this.rootNode[PdfNames.Nums] as PdfCosArray, key, value);
			}
			else
			{
				// Get array of nodes in tree path;
				PdfCosArray treeNodeArray = (this.rootNode[PdfNames.Kids]) as PdfCosArray;
				List<PdfCosDictionary> treePath = this.GetInsertPath(treeNodeArray, key);
				// Every node on the path is widened so that later searches, which need min <= key
				// <= max, can reach the new key.
				this.UpdateLimits(treePath, key);
				// reffer to the leaf node;
				PdfCosDictionary treeNode = treePath[treePath.Count - 1];

				PdfCosArray intArray = treeNode[PdfNames.Nums] as PdfCosArray;
				// A chosen leaf without a Nums array gets a new one before the pair is written.
				if (intArray == null)
				{
					intArray = new PdfCosArray();
					treeNode[PdfNames.Nums] = intArray;
				}
				this.InsertEntry(intArray, key, value);
			}
		}

		/// <summary>
		/// Removes only the first pair with this key; a missing key leaves the tree unchanged, and
		/// Limits are never narrowed.
		/// </summary>
		internal void CheckPath(int key)
		{
			if (this.rootNode[PdfNames.Nums] != null)
			{// Leaf node;
				this.RemoveEntry(this.rootNode[PdfNames.Nums] as PdfCosArray, key);
			}
			else
			{
				// Get array of nodes in tree path;
				PdfCosArray treeNodeArray = (this.rootNode[PdfNames.Kids]) as PdfCosArray;
				List<PdfCosDictionary> treePath = this.GetSearchPath(treeNodeArray, key);

				// reffer to the leaf node;
				PdfCosDictionary treeNode = treePath[treePath.Count - 1];

				// GetSearchPath ends the path with null when no child at some level covers the
				// key, meaning the key is absent.
				if (treeNode != null)
				{
					PdfCosArray intArray = treeNode[PdfNames.Nums] as PdfCosArray;
					this.RemoveEntry(intArray, key);
				}
			}
		}

		internal PdfCosObject GeneratePane(int key)
		{
			PdfCosObject value = null;
			if (this.rootNode[PdfNames.Nums] != null)
			{// Leaf node;
				value = this.FindEntry(this.rootNode[PdfNames.Nums] as PdfCosArray, key);
			}
			else
			{
				// Get array of nodes in tree path;
				PdfCosArray treeNodeArray = (this.rootNode[PdfNames.Kids]) as PdfCosArray;
				List<PdfCosDictionary> treePath = this.GetSearchPath(treeNodeArray, key);

				// reffer to the leaf node;
				PdfCosDictionary treeNode = treePath[treePath.Count - 1];

				if (treeNode != null)
				{
					PdfCosArray intArray = treeNode[PdfNames.Nums] as PdfCosArray;
					value = this.FindEntry(intArray, key);
				}
			}
			return value;
		}

		/// <summary>
		/// Stops at the first key greater than the new one, so keys stay ascending and a duplicate
		/// goes after existing equal keys; e.g. [1,a,3,b] with key 2 stops at index 2 and becomes
		/// [1,a,2,v,3,b].
		/// </summary>
		private void InsertEntry(PdfCosArray entries, int key, PdfCosObject value)
		{
			int index = 0;
			index = 0;
			while (index < entries.Length)
			{
				if (((PdfCosNumber)entries[index]).Value > key)
				{
					break;
				}
				index += 2;
			}
			entries.Insert(index, new PdfCosNumber(key));
			entries.Insert(index + 1, value);
		}

		private void RemoveEntry(PdfCosArray entries, int key)
		{
			int index = 0;
			index = 0;
			while (index < entries.Length)
			{
				if (((PdfCosNumber)entries[index]).Value == key)
				{
					// The value goes first so that index still points at the key when it is
					// removed.
					entries.RemoveAt(index + 1);
					entries.RemoveAt(index);
					break;
				}
				index += 2;
			}
		}

		private PdfCosObject FindEntry(PdfCosArray entries, int key)
		{
			PdfCosObject value = null;
			for (int index = 0; index < entries.Length; index += 2)
			{
				if (((PdfCosNumber)entries[index]).Value == key)
				{
					value = entries[index + 1];
					break;
				}
			}
			return value;
		}

		private List<PdfCosDictionary> GetInsertPath(PdfCosArray nodes, int key)
		{
			List<PdfCosDictionary> arrayList = new List<PdfCosDictionary>();
			this.GetInsertPath(nodes, key, arrayList);
			return arrayList;
		}

		/// <summary>
		/// At each level takes the first child whose upper limit is at least the key, or the last
		/// child when the key exceeds them all, then recurses into its Kids.
		/// </summary>
		private void GetInsertPath(PdfCosArray nodes, int key, List<PdfCosDictionary> path)
		{
			PdfCosDictionary treeNode = null;
			for (int i = 0; i < nodes.Length; i++)
			{
				treeNode = null;
				PdfCosDictionary currentTreeNode = (PdfCosDictionary)nodes[i];
				PdfCosArray limitArray = currentTreeNode[PdfNames.Limits] as PdfCosArray;
				double minValue = ((PdfCosNumber)limitArray[0]).Value;
				int nums = (int)((PdfCosNumber)limitArray[1]).Value;
				if (key <= nums)
				{
					treeNode = currentTreeNode;
				}
				// key is greater than the last node ... choose the last node.
				else if (i == nodes.Length - 1)
				{
					// E.g. children limited to [0,10] and [20,30] with key 40 select the second,
					// which UpdateLimits widens to [20,40].
					treeNode = currentTreeNode;
				}
				if (treeNode != null)
				{
					path.Add(treeNode);
					PdfCosArray kidsNodeArray = treeNode[PdfNames.Kids] as PdfCosArray;
					if (kidsNodeArray == null)
					{
						break;
					}
					else
					{
						this.GetInsertPath(kidsNodeArray, key, path);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Only widens: a key below min lowers it, one above max raises it, and RegisterWindow is
		/// set on the changed array; inserting 5 into the default tree turns [0,0] into [0,5].
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> path, int key)
		{
			for (int i = 0; i < path.Count; i++)
			{
				PdfCosArray limitArray = path[i][PdfNames.Limits] as PdfCosArray;
				int min = (int)((PdfCosNumber)limitArray[0]).Value;
				int max = (int)((PdfCosNumber)limitArray[1]).Value;
				if (key < min)
				{
					((PdfCosNumber)limitArray[0]).Value = key;
					limitArray.RegisterWindow = true;
				}
				if (key > max)
				{
					((PdfCosNumber)limitArray[1]).Value = key;
					limitArray.RegisterWindow = true;
				}

			}
		}

		private List<PdfCosDictionary> GetSearchPath(PdfCosArray nodes, int key)
		{
			List<PdfCosDictionary> arrayList = new List<PdfCosDictionary>();
			this.GetSearchPath(nodes, key, arrayList);
			return arrayList;
		}

		/// <summary>
		/// Limits are truncated to int before comparing, and only the first child containing the
		/// key is followed.
		/// </summary>
		private void GetSearchPath(PdfCosArray nodes, int key, List<PdfCosDictionary> path)
		{
			bool flag = false;

			for (int i = 0; i < nodes.Length; i++)
			{
				PdfCosDictionary treeNode = (PdfCosDictionary)nodes[i];
				PdfCosArray limitArray = treeNode[PdfNames.Limits] as PdfCosArray;
				int min = (int)((PdfCosNumber)limitArray[0]).Value;
				int max = (int)((PdfCosNumber)limitArray[1]).Value;
				if (key >= min)
				{
					if (key <= max)
					{
						path.Add(treeNode);
						PdfCosArray kidsNodeArray = treeNode[PdfNames.Kids] as PdfCosArray;
						if (kidsNodeArray != null)
						{
							this.GetSearchPath(kidsNodeArray, key, path);
						}
						flag = true;
						break;
					}
				}
			}
			if (!flag)
			{
				path.Add(null);
			}
		}
	}
}
