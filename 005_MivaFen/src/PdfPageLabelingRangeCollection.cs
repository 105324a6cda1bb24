/*
 * Exposes the catalog's PageLabels number tree as a flat list of labeling ranges. Loading walks
 * the tree depth-first, visiting child nodes before a node's own Nums, and turns each
 * number/dictionary pair into a range whose DocumentPageNumber is that number. Writes go to a
 * single Nums array on the tree root, where item i sits in slots 2i and 2i+1. GetNumsArray first
 * flattens a tree that has Kids so this mapping holds, and it creates the root and the array only
 * when asked to.
 */
using System;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	/// <summary>
	///     Represents the collection of <see cref="PdfPageLabelingRange"/> objects which describes groups of pages in a PDF document.
	/// </summary>
	public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
	{
		PdfCosDictionary catalog;

		internal PdfPageLabelingRangeCollection(PdfCosDictionary catalog)
		{
			this.catalog = catalog;

			PdfCosDictionary labelsTreeRootCosDictionary = catalog[PdfNames.PageLabels] as PdfCosDictionary;

			if (labelsTreeRootCosDictionary != null)
			{
				ParseNumberTree(labelsTreeRootCosDictionary);
			}
		}

		void ParseNumberTree(PdfCosDictionary treeNode)
		{
			PdfCosArray kidsCosArray = treeNode[PdfNames.Kids] as PdfCosArray;

			if (kidsCosArray != null)
			{
				for (int i = 0; i < kidsCosArray.Length; i += 1)
				{
					PdfCosDictionary kidCosDictionary = kidsCosArray[i] as PdfCosDictionary;

					if (kidCosDictionary != null)
					{
						ParseNumberTree(kidCosDictionary);
					}
				}
			}

			PdfCosArray numsArray = treeNode[PdfNames.Nums] as PdfCosArray;

			if (numsArray != null)
			{
				// Elements are read in pairs. With an odd length the last element has no partner
				// and is skipped; for example, length 5 reads slots 0-1 and 2-3 only.
				for (int i = 0; i < numsArray.Length - 1; i += 2)
				{
					int pageIndex = numsArray.ExtractDirectory(i);

					PdfPageLabelingRange pageLabelingRange = new PdfPageLabelingRange(numsArray[i + 1] as PdfCosDictionary);
					pageLabelingRange.DocumentPageNumber = pageIndex;

					base.InsertItem(Count, pageLabelingRange);
				}
			}
		}

		/// <summary>
		/// With create false, this returns null when there is no PageLabels dictionary or no Nums
		/// array, and it adds nothing to the catalog.
		/// </summary>
		PdfCosArray GetNumsArray(bool create)
		{
			PdfCosArray numsArray = null;

			PdfCosDictionary labelsTreeRootCosDictionary = catalog[PdfNames.PageLabels] as PdfCosDictionary;

			if (labelsTreeRootCosDictionary == null && create)
			{
				labelsTreeRootCosDictionary = new PdfCosDictionaryContainer();

				catalog[PdfNames.PageLabels] = labelsTreeRootCosDictionary;
			}

			if (labelsTreeRootCosDictionary != null && labelsTreeRootCosDictionary[PdfNames.Kids] is PdfCosArray)
			{
				// Ranges kept in child nodes are moved into a single root Nums array so that
				// item i maps to slots 2i and 2i+1.
				PdfCosArray flatNumsArray = new PdfCosArray();
				CollectNums(labelsTreeRootCosDictionary, flatNumsArray);

				// The new root holds only Nums, so any other entries of the old root are not
				// carried over.
				labelsTreeRootCosDictionary = new PdfCosDictionaryContainer();
				labelsTreeRootCosDictionary[PdfNames.Nums] = flatNumsArray;

				catalog[PdfNames.PageLabels] = labelsTreeRootCosDictionary;
			}

			if (labelsTreeRootCosDictionary != null)
			{
				numsArray = labelsTreeRootCosDictionary[PdfNames.Nums] as PdfCosArray;

				if (numsArray == null && create)
				{
					numsArray = new PdfCosArray();

					labelsTreeRootCosDictionary[PdfNames.Nums] = numsArray;
				}
			}

			return numsArray;
		}

		/// <summary>
		/// Visits nodes in the same order as ParseNumberTree, so the flattened pairs line up with
		/// the collection's items.
		/// </summary>
		void CollectNums(PdfCosDictionary treeNode, PdfCosArray target)
		{
			PdfCosArray kidsCosArray = treeNode[PdfNames.Kids] as PdfCosArray;

			if (kidsCosArray != null)
			{
				for (int i = 0; i < kidsCosArray.Length; i += 1)
				{
					PdfCosDictionary kidCosDictionary = kidsCosArray[i] as PdfCosDictionary;

					if (kidCosDictionary != null)
					{
						CollectNums(kidCosDictionary, target);
					}
				}
			}

			PdfCosArray numsArray = treeNode[PdfNames.Nums] as PdfCosArray;

			if (numsArray != null)
			{
				for (int i = 0; i < numsArray.Length - 1; i += 2)
				{
					target.Add(numsArray[i]);
					target.Add(numsArray[i + 1]);
				}
			}
		}

		protected override void InsertItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null) { throw new ArgumentNullException("newItem"); }

			// The page number is copied into Nums at this point, and later changes to the range's
			// DocumentPageNumber are not written back. Inserting at index 1, for example, puts the
			// number in slot 2 and the dictionary in slot 3.
			base.InsertItem(index, newItem);

			PdfCosArray numsArray = GetNumsArray(true);

			numsArray.Insert(2 * index, new PdfCosNumber(newItem.DocumentPageNumber));
			numsArray.Insert(2 * index + 1, newItem.DisconnectForm);
		}

		protected override void SetItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null) { throw new ArgumentNullException("newItem"); }

			base.SetItem(index, newItem);

			PdfCosArray numsArray = GetNumsArray(true);

			numsArray[2 * index] = new PdfCosNumber(newItem.DocumentPageNumber);
			numsArray[2 * index + 1] = newItem.DisconnectForm;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			PdfCosArray numsArray = GetNumsArray(false);

			if (numsArray != null)
			{
				// The same slot is removed twice because the first removal shifts the dictionary
				// down into it. For index 1 this deletes the original slots 2 and 3.
				numsArray.RemoveAt(2 * index);
				numsArray.RemoveAt(2 * index);
			}
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			// Passing false keeps Clear from creating a PageLabels tree that does not exist yet.
			PdfCosArray numsArray = GetNumsArray(false);

			if (numsArray != null)
			{
				numsArray.Clear();
			}
		}
	}
}
