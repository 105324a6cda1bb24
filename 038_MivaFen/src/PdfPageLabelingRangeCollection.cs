using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	/// <summary>
	/// Represents a collection of <see cref="PdfPageLabelingRange"/> objects.
	/// </summary>
	public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
	{
		private PdfCosDictionary catalogDictionary;

		#region Constructors

		internal PdfPageLabelingRangeCollection(PdfCosDictionary catalogDictionary)
		{
			this.catalogDictionary = catalogDictionary;
			PdfCosDictionary pageLabelsTreeRoot = catalogDictionary[PdfNames.PageLabels] as PdfCosDictionary;
			if (pageLabelsTreeRoot != null)
			{
				LoadNumberTree(pageLabelsTreeRoot);
			}
		}
		#endregion

		#region Private Methods

		private void LoadNumberTree(PdfCosDictionary treeRoot)
		{
			// The visited set stops cycles in Kids, and each node is read only once.
			HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
			Stack<PdfCosDictionary> nodes = new Stack<PdfCosDictionary>();
			// The parallel stack holds the next child index for each node on the node stack, so
			// the walk needs no recursion.
			Stack<int> kidIndexes = new Stack<int>();
			visited.Add(treeRoot);
			nodes.Push(treeRoot);
			kidIndexes.Push(0);
			while (nodes.Count > 0)
			{
				PdfCosDictionary treeNode = nodes.Peek();
				int kidIndex = kidIndexes.Pop();
				PdfCosArray kids = treeNode[PdfNames.Kids] as PdfCosArray;
				if (kids != null && kidIndex < kids.Length)
				{
					kidIndexes.Push(kidIndex + 1);
					PdfCosDictionary kid = kids[kidIndex] as PdfCosDictionary;
					if (kid != null && visited.Add(kid))
					{
						nodes.Push(kid);
						kidIndexes.Push(0);
					}
					// The node stays on the stack until all of its kids are done. Its own Nums are
					// read only when the node is popped.
					continue;
				}
				nodes.Pop();
				PdfCosArray nums = treeNode[PdfNames.Nums] as PdfCosArray;
				if (nums != null)
				{
					int numsLength = nums.Length;
					// The pairs are key and then dictionary. A trailing unpaired key is ignored
					// because of the numsLength - 1 bound. For example, length 5 reads pairs at 0
					// and 2.
					for (int i = 0; i < numsLength - 1; i += 2)
					{
						int documentPageNumber = nums.AttachTreeNode(i);
						// The value may not be a dictionary, in which case the range wraps null.
						PdfPageLabelingRange range = new PdfPageLabelingRange(nums[i + 1] as PdfCosDictionary);
						range.DocumentPageNumber = documentPageNumber;
						// base.InsertItem is used so loading does not write the pairs back into
						// Nums.
						base.InsertItem(base.Count, range);
					}
				}
			}
		}

		/// <summary>
		/// When create is false this returns null instead of building PageLabels or Nums.
		/// </summary>
		private PdfCosArray GetNumsArray(bool create)
		{
			PdfCosArray result = null;
			PdfCosDictionary pageLabels = catalogDictionary[PdfNames.PageLabels] as PdfCosDictionary;
			if (pageLabels == null && create)
			{
				pageLabels = new PdfCosDictionaryContainer();
				catalogDictionary[PdfNames.PageLabels] = pageLabels;
			}
			if (pageLabels != null)
			{
				result = pageLabels[PdfNames.Nums] as PdfCosArray;
				if (result == null && create)
				{
					result = new PdfCosArray();
					pageLabels[PdfNames.Nums] = result;
				}
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Inserts an element into the <see cref="PdfPageLabelingRangeCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which newItem should be inserted. Index range 0..Count - 1.</param>
		/// <param name="newItem">The <see cref="PdfPageLabelingRange"/> to insert.</param>
		/// <exception cref="ArgumentNullException">
		/// newItem is null.
		/// </exception>
		protected override void InsertItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("newItem");
			}
			base.InsertItem(index, newItem);
			PdfCosArray nums = GetNumsArray(true);
			// Each range holds two slots in Nums, so item i maps to positions 2i and 2i+1. Edits
			// go to the root Nums only, so this alignment assumes the tree was flat when loaded.
			nums.Insert(2 * index, new PdfCosNumber(newItem.DocumentPageNumber));
			nums.Insert(2 * index + 1, newItem.ExtractWindow);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace. Index range 0..Count - 1.</param>
		/// <param name="newItem">The new value for the <see cref="PdfPageLabelingRange"/>.</param>
		/// <exception cref="ArgumentNullException">
		/// newItem is null.
		/// </exception>
		protected override void SetItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("newItem");
			}
			base.SetItem(index, newItem);
			PdfCosArray nums = GetNumsArray(true);
			nums[2 * index] = new PdfCosNumber(newItem.DocumentPageNumber);
			nums[2 * index + 1] = newItem.ExtractWindow;
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="PdfPageLabelingRangeCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be removed. Index range 0..Count - 1.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			PdfCosArray nums = GetNumsArray(false);
			if (nums != null)
			{
				nums.RemoveAt(2 * index);
				// The key is removed first. The value then moves into slot 2*index, so the same
				// position is removed twice.
				nums.RemoveAt(2 * index);
			}
		}

		/// <summary>
		/// Removes all elements from the <see cref="PdfPageLabelingRangeCollection"/>.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			PdfCosArray nums = GetNumsArray(false);
			if (nums != null)
			{
				nums.Clear();
			}
		}
	}
}
