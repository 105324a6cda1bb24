/*
 * Keeps a tree of PDF COS dictionaries that maps integer page numbers to destination objects,
 * either flat in the root's Nums array or spread over leaves under Kids. Leaves hold Nums as
 * alternating key and value entries, and each node carries Limits giving the low and high key it
 * covers. Adding walks down by upper limit, widens Limits along the path and inserts in key order.
 * Lookup and removal follow only nodes whose Limits contain the key. The tree edited in place is
 * the one exposed by SearchEditor.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents number tree that maps page numbers to destinations.
	/// </summary>
	internal class NetworkScope
	{
		/// <summary>
		/// Root dictionary, edited in place by every add and remove.
		/// </summary>
		private PdfCosDictionary treeRoot;

		/// <summary>
		/// Creates instance of NetworkScope.
		/// </summary>
		internal NetworkScope()
		{
			// Builds a root whose Kids holds one empty leaf with Limits [0, 0]. Because the root
			// has no Nums, every operation goes through the Kids path.
			var limitsDict = new PdfCosDictionaryContainer();
			limitsDict[PdfNames.Nums] = new PdfCosArray();
			var limits     = new PdfCosArray();
			limits.Add(new PdfCosNumber(0));
			limits.Add(new PdfCosNumber(0));
			limitsDict[PdfNames.Limits] = limits;
			var kids      = new PdfCosArray();
			kids.Add(limitsDict);
			treeRoot = new PdfCosDictionaryContainer();
			treeRoot[PdfNames.Kids] = kids;
		} // NetworkScope


		/// <summary>
		/// Wraps an existing tree without checking it. A root with Nums is treated as a single flat
		/// leaf.
		/// </summary>
		internal NetworkScope(PdfCosDictionary root)
		{
			treeRoot = root;
		} // NetworkScope


		internal PdfCosDictionary SearchEditor
		{
			get
			{
				return treeRoot;
			}
		} // SearchEditor


		/// <summary>
		/// Adds destination to cache.
		/// </summary>
		/// <param name="pageNumber">Page number.</param>
		/// <param name="destination">Destination.</param>
		internal void SortAddin(int pageNumber, PdfCosObject destination)
		{
			// A root with Nums is one flat list, so the key is inserted there directly and no
			// Limits are updated.
			if (treeRoot[PdfNames.Nums] != null)
			{
				InsertEntry(treeRoot[PdfNames.Nums] as PdfCosArray, pageNumber, destination);
			} // if
			else
			{
				var kids = treeRoot[PdfNames.Kids] as PdfCosArray;
				// The insert path always ends at a leaf. Its Limits are widened to cover the key
				// before insertion, and the leaf gets an empty Nums array if it has none.
				var list = BuildInsertPath(kids, pageNumber);
				UpdateLimits(list, pageNumber);
				PdfCosDictionary newDestinationNode = list[list.Count - 1];
				var nums = newDestinationNode[PdfNames.Nums] as PdfCosArray;
				if (nums == null)
				{
					nums = new PdfCosArray();
					newDestinationNode[PdfNames.Nums] = nums;
				} // if
				InsertEntry(nums, pageNumber, destination);
			} // else
		} // SortAddin


		/// <summary>
		/// Removes destination from cache.
		/// </summary>
		/// <param name="pageNumber">Page number.</param>
		internal void CopyAddin(int pageNumber)
		{
			if (treeRoot[PdfNames.Nums] != null)
			{
				RemoveEntry(treeRoot[PdfNames.Nums] as PdfCosArray, pageNumber);
			} // if
			else
			{
				var kids = treeRoot[PdfNames.Kids] as PdfCosArray;
				// FindPath's last element is either a leaf whose Limits cover the key or null.
				// Null means no node covers the page, and nothing is removed.
				var list = FindPath(kids, pageNumber);
				PdfCosDictionary foundDestinationNode = list[list.Count - 1];
				if (foundDestinationNode != null)
				{
					var nums = foundDestinationNode[PdfNames.Nums] as PdfCosArray;
					RemoveEntry(nums, pageNumber);
				} // if
			} // else
		} // CopyAddin


		/// <summary>
		/// Gets destination from cache.
		/// </summary>
		/// <param name="pageNumber">Page number.</param>
		/// <returns>Destination.</returns>
		internal PdfCosObject ProcessSelection(int pageNumber)
		{
			PdfCosObject destination = null;
			// Returns null when the key is absent, whether in the flat root or in the tree.
			if (treeRoot[PdfNames.Nums] != null)
			{
				// ReSharper disable once SuspiciousTypeConversion.Global
				destination = FindEntry(treeRoot[PdfNames.Nums] as PdfCosArray, pageNumber);
			} // if
			else
			{
				// ReSharper disable once SuspiciousTypeConversion.Global
				var kids = treeRoot[PdfNames.Kids] as PdfCosArray;
				var list = FindPath(kids, pageNumber);
				PdfCosDictionary foundDestinationNode = list[list.Count - 1];
				if (foundDestinationNode != null)
				{
					var nums = foundDestinationNode[PdfNames.Nums] as PdfCosArray;
					destination = FindEntry(nums, pageNumber);
				} // if
			} // else
			return destination;
		} // ProcessSelection


		/// <summary>
		/// Linear scan over key positions, inserting before the first larger key. For example,
		/// [1,a,5,b] plus key 3 gives [1,a,3,x,5,b]. An existing equal key is not replaced; the new
		/// pair goes after it.
		/// </summary>
		private void InsertEntry(PdfCosArray nums, int key, PdfCosObject value)
		{
			int index = 0;
			for (index = 0; index < nums.Length; index += 2)
			{
				var number = nums[index] as PdfCosNumber;
				if (number.Value > key)
				{
					break;
				} // if
			} // for
			nums.Insert(index, new PdfCosNumber(key));
			nums.Insert(index + 1, value);
		} // InsertEntry


		/// <summary>
		/// Removes only the first pair with this key, value first so the key's index stays valid.
		/// An absent key leaves the array unchanged.
		/// </summary>
		private void RemoveEntry(PdfCosArray nums, int key)
		{
			int index = 0;
			for (index = 0; index < nums.Length; index += 2)
			{
				var number = nums[index] as PdfCosNumber;
				if (number.Value == key)
				{
					nums.RemoveAt(index + 1);
					nums.RemoveAt(index);
					break;
				} // if
			} // for
		} // RemoveEntry


		/// <summary>
		/// Returns the value of the first pair with this key, or null when there is none.
		/// </summary>
		private PdfCosObject FindEntry(PdfCosArray nums, int key)
		{
			PdfCosObject destination = null;
			for (int i = 0; i < nums.Length; i += 2)
			{
				var number = nums[i] as PdfCosNumber;
				if (number.Value == key)
				{
					destination = nums[i + 1];
					break;
				} // if
			} // for
			return destination;
		} // FindEntry


		private List<PdfCosDictionary> BuildInsertPath(PdfCosArray kids, int key)
		{
			var path = new List<PdfCosDictionary>();
			BuildInsertPath(kids, key, path);
			return path;
		} // BuildInsertPath


		/// <summary>
		/// Descends into the first kid whose upper limit is at least the key, or into the last kid
		/// when the key exceeds them all. For example, kids [1,10],[11,20]: key 15 picks the
		/// second, key 25 picks the last, and key 0 picks the first. The walk stops at a node
		/// without Kids.
		/// </summary>
		private void BuildInsertPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
		{
			PdfCosDictionary nodeToSearch = null;
			for (int i = 0; i < kids.Length; i++)
			{
				nodeToSearch = null;
				// ReSharper disable once SuspiciousTypeConversion.Global
				var node = kids[i] as PdfCosDictionary;
				// ReSharper disable once SuspiciousTypeConversion.Global
				double lowerLimit = ((node[PdfNames.Limits] as PdfCosArray)[0] as PdfCosNumber).Value;
				// ReSharper disable once SuspiciousTypeConversion.Global
				int upperLimit = (int) ((node[PdfNames.Limits] as PdfCosArray)[1] as PdfCosNumber).Value;
				if (key <= upperLimit)
				{
					nodeToSearch = node;
				} // if
				else if (i == kids.Length - 1)
				{
					nodeToSearch = node;
				} // else if
				if (nodeToSearch != null)
				{
					path.Add(nodeToSearch);
					// ReSharper disable once SuspiciousTypeConversion.Global
					var childKids = nodeToSearch[PdfNames.Kids] as PdfCosArray;
					if (childKids == null)
					{
						break;
					} // if
					BuildInsertPath(childKids, key, path);
					break;
				} // if
			} // for
		} // BuildInsertPath


		/// <summary>
		/// Widens each node's Limits on the path so they cover the key. For example, [11,20] with
		/// key 25 becomes [11,25]. ToggleDevice is set on the array whenever either bound changes.
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> path, int key)
		{
			for (int i = 0; i < path.Count; i++)
			{
				// ReSharper disable once SuspiciousTypeConversion.Global
				var limits     = path[i][PdfNames.Limits] as PdfCosArray;
				int lowerLimit = (int) (limits[0] as PdfCosNumber).Value;
				int upperLimit = (int) (limits[1] as PdfCosNumber).Value;
				if (key < lowerLimit)
				{
					(limits[0] as PdfCosNumber).Value = key;
					limits.ToggleDevice                      = true;
				} // if
				if (key > upperLimit)
				{
					(limits[1] as PdfCosNumber).Value = key;
					limits.ToggleDevice                      = true;
				} // if
			} // for
		} // UpdateLimits


		private List<PdfCosDictionary> FindPath(PdfCosArray kids, int key)
		{
			var path = new List<PdfCosDictionary>();
			FindPath(kids, key, path);
			return path;
		} // FindPath


		/// <summary>
		/// Descends only into a kid whose Limits contain the key, checked as whole numbers. Unlike
		/// insertion, it never falls back to the last kid.
		/// </summary>
		private void FindPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
		{
			bool found = false;
			for (int i = 0; i < kids.Length; i++)
			{
				// ReSharper disable once SuspiciousTypeConversion.Global
				var node       = kids[i] as PdfCosDictionary;
				var limits     = node[PdfNames.Limits] as PdfCosArray;
				// ReSharper disable once SuspiciousTypeConversion.Global
				int lowerLimit = (int) (limits[0] as PdfCosNumber).Value;
				// ReSharper disable once SuspiciousTypeConversion.Global
				int upperLimit = (int) (limits[1] as PdfCosNumber).Value;
				if (key >= lowerLimit && key <= upperLimit)
				{
					path.Add(node);
					// ReSharper disable once SuspiciousTypeConversion.Global
					var childKids = node[PdfNames.Kids] as PdfCosArray;
					if (childKids != null)
					{
						FindPath(childKids, key, path);
					} // if
					found = true;
					break;
				} // if
			} // for
			// Null marks that no node at this level covers the key, which callers read as not
			// found.
			if (!found)
			{
				path.Add(null);
			} // if
		} // FindPath
	} // NetworkScope
}
