/*
 * Keeps integer-keyed values in a tree of dictionaries in the PDF number-tree layout. A node holds
 * either Nums, a flat array of key/value pairs sorted by key, or Kids, whose children each carry a
 * Limits [min max]. Each of the three key operations first checks the root for Nums and otherwise
 * walks Kids down to a leaf. Inserts pick a path with ReduceMemory and widen Limits along it with
 * JoinBuilder. Removal and lookup follow ExtractMemory's path, which ends in null when no range
 * holds the key.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

#pragma warning disable 1591

namespace MivaFen.Win
{
	internal class SolutionQueue
	{
		private PdfCosDictionary dataSet = null;

		/// <summary>
		/// Starts with a root whose Kids holds one leaf with an empty Nums and Limits [0 0], so
		/// inserts take the Kids path from the first call.
		/// </summary>
		internal SolutionQueue()
		{
			//create tree structure, must contain a single tree node
			PdfCosDictionary node = new PdfCosDictionaryContainer();
			node[PdfNames.Nums] = new PdfCosArray();
			PdfCosArray limits = new PdfCosArray();
			limits.Add(new PdfCosNumber(0d));
			limits.Add(new PdfCosNumber(0d));
			node[PdfNames.Limits] = limits;
			PdfCosArray kids = new PdfCosArray();
			kids.Add(node);
			this.dataSet = new PdfCosDictionaryContainer();
			this.dataSet[PdfNames.Kids] = kids;
		}

		internal SolutionQueue(PdfCosDictionary dataSet)
		{
			this.dataSet = dataSet;
		}

		internal PdfCosDictionary NavigateActivity
		{
			get
			{
				return dataSet;
			}
		}

		internal void AttachFile(int dataSet, PdfCosObject keywordsList)
		{
			//if nums is not null there is a single node tree structure
			if (this.dataSet[PdfNames.Nums] != null)
			{
				AllocateRegistry((PdfCosArray)(this.dataSet[PdfNames.Nums]), dataSet, keywordsList);
			}
			else
			{//several nodes
				PdfCosArray kids = (PdfCosArray)(this.dataSet[PdfNames.Kids]);
				List<PdfCosDictionary> list = ReduceMemory(kids, dataSet);
				JoinBuilder(list, dataSet);
				// The last dictionary on the path is the leaf that receives the pair.
				PdfCosDictionary node = list[list.Count - 1];
				PdfCosArray nums = (PdfCosArray)(node[PdfNames.Nums]);
				if (nums == null) //there may be no leaf nodes
				{
					nums = new PdfCosArray();
					node[PdfNames.Nums] = nums;
				}
				AllocateRegistry(nums, dataSet, keywordsList);
			}
		}

		/// <summary>
		/// Removes the first pair with the key; a key outside every range leaves the tree
		/// unchanged.
		/// </summary>
		internal void ReduceNetwork(int dataSet)
		{
			if (this.dataSet[PdfNames.Nums] != null)
			{
				LoadRegistry((PdfCosArray)(this.dataSet[PdfNames.Nums]), dataSet);
			}
			else
			{
				PdfCosArray kids = (PdfCosArray)(this.dataSet[PdfNames.Kids]);
				List<PdfCosDictionary> list = ExtractMemory(kids, dataSet);
				PdfCosDictionary node = list[list.Count - 1];
				if (node != null)
				{
					PdfCosArray nums = (PdfCosArray)(node[PdfNames.Nums]);
					LoadRegistry(nums, dataSet);
				}
			}
		}

		/// <summary>
		/// Returns the value stored under the key, or null when no range or pair matches.
		/// </summary>
		internal PdfCosObject DisconnectComponent(int dataSet)
		{
			PdfCosObject obj = null;
			if (this.dataSet[PdfNames.Nums] != null)
			{
				obj = AddOutline((PdfCosArray)(this.dataSet[PdfNames.Nums]), dataSet);
			}
			else
			{
				PdfCosArray kids = (PdfCosArray)(this.dataSet[PdfNames.Kids]);
				List<PdfCosDictionary> list = ExtractMemory(kids, dataSet);
				PdfCosDictionary node = list[list.Count - 1];
				if (node != null)
				{
					PdfCosArray nums = (PdfCosArray)(node[PdfNames.Nums]);
					obj = AddOutline(nums, dataSet);
				}
			}
			return obj;
		}

		/// <summary>
		/// Inserts before the first key greater than the new one, so an equal key goes after
		/// existing ones and duplicates are kept. Example: Nums [1 a 5 b] with key 3 stops at i = 2
		/// and becomes [1 a 3 x 5 b].
		/// </summary>
		private void AllocateRegistry(PdfCosArray nums, int dataSet, PdfCosObject lineList)
		{
			int i = 0;

			for (i = 0; i < nums.Length; i += 2)
			{
				if (((PdfCosNumber)nums[i]).Value > dataSet)
				{
					break;
				}
			}
			nums.Insert(i, new PdfCosNumber(dataSet));
			nums.Insert(i+1, lineList);
		}

		/// <summary>
		/// The value is removed before the key so that index i still points at the key for the
		/// second removal.
		/// </summary>
		private void LoadRegistry(PdfCosArray nums, int dataSet)
		{
			for (int i = 0; i < nums.Length; i += 2)
			{
				if (((PdfCosNumber)nums[i]).Value == dataSet)
				{
					nums.RemoveAt(i + 1); //remove value
					nums.RemoveAt(i); //remove key
					return;
				}
			}
		}

		private PdfCosObject AddOutline(PdfCosArray nums, int dataSet)
		{
			PdfCosObject ret = null;
			for (int i = 0; i < nums.Length; i += 2)
			{
				if (((PdfCosNumber)nums[i]).Value == dataSet)
				{
					ret = nums[i + 1];
					break;
				}
			}
			return ret;
		}

		private List<PdfCosDictionary> ReduceMemory(PdfCosArray kids, int dataSet)
		{
			List<PdfCosDictionary> list = new List<PdfCosDictionary>();
			ReduceMemory(kids, dataSet, list);
			return list;
		}

		/// <summary>
		/// At each level this picks the first kid whose upper limit is at least the key, or else
		/// the last kid, and descends until a kid has no Kids. With kid ranges [1 10] and [20 30],
		/// key 5 picks the first kid, and both 15 and 40 pick the second.
		/// </summary>
		private void ReduceMemory(PdfCosArray kids, int dataSet, List<PdfCosDictionary> lineList)
		{
			PdfCosDictionary node = null;
			for (int i = 0; i < kids.Length; i++)
			{
				node = null;
				PdfCosDictionary child = (PdfCosDictionary)kids[i];
				PdfCosArray limits = (PdfCosArray)child[PdfNames.Limits];
				double min = ((PdfCosNumber)limits[0]).Value;
				int max = (int)((PdfCosNumber)limits[1]).Value;
				if (dataSet <= max)
				{
					node = child;
				}
				else if (i == kids.Length - 1)
				{
					node = child;
				}
				if (node != null)
				{
					lineList.Add(node);
					PdfCosArray nextKids = (PdfCosArray)node[PdfNames.Kids];
					if (nextKids != null) //not leaf node
					{
						ReduceMemory(nextKids, dataSet, lineList);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Widens each Limits array on the path so it covers the new key, and sets RemoveToolbar on
		/// every Limits array it changes.
		/// </summary>
		private void JoinBuilder(List<PdfCosDictionary> list, int dataSet)
		{
			foreach (PdfCosDictionary node in list)
			{
				PdfCosArray limits = (PdfCosArray)node[PdfNames.Limits];
				int min = (int)((PdfCosNumber)limits[0]).Value;
				int max = (int)((PdfCosNumber)limits[1]).Value;
				if (dataSet < min)
				{
					((PdfCosNumber)limits[0]).Value = dataSet;
					limits.RemoveToolbar = true;
				}
				if (dataSet > max)
				{
					((PdfCosNumber)limits[1]).Value = dataSet;
					limits.RemoveToolbar = true;
				}
			}
		}

		private List<PdfCosDictionary> ExtractMemory(PdfCosArray kids, int dataSet)
		{
			List<PdfCosDictionary> list = new List<PdfCosDictionary>();
			ExtractMemory(kids, dataSet, list);
			return list;
		}

		/// <summary>
		/// Descends only into the kid whose [min, max] contains the key. When no kid at a level
		/// matches, null is appended, and the callers check for it as the last element.
		/// </summary>
		private void ExtractMemory(PdfCosArray kids, int dataSet, List<PdfCosDictionary> lineList)
		{
			bool exit = false;
			for(int i = 0; i < kids.Length; i++)
			{				
				PdfCosDictionary child = (PdfCosDictionary)kids[i];
				PdfCosArray limits = (PdfCosArray)child[PdfNames.Limits];
				int min = (int)((PdfCosNumber)limits[0]).Value;
				int max = (int)((PdfCosNumber)limits[1]).Value;
				if (dataSet >= min && dataSet <= max)
				{
					lineList.Add(child);
					PdfCosArray nextKids = (PdfCosArray)child[PdfNames.Kids];
					if (nextKids != null) //not leaf node
					{
						ExtractMemory(nextKids, dataSet, lineList);
					}
					exit = true;
					break;
				}
			}
			if (!exit)
			{
				lineList.Add(null);
			}
		}
		
	}

}
