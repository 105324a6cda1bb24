using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen
{
	/// <summary>
	/// Describes page labeling range
	/// </summary>
	public class PdfPageLabelingRange
	{
		private PdfCosDictionary dictionary;
		/// <summary>
		/// The start page lives only in this field, not in the dictionary. The collection writes it
		/// as the key of the Nums pair.
		/// </summary>
		private int documentPageNumber;

		/// <summary>
		/// Initializes new instance of class PdfPageLabelingRange.
		/// </summary>
		public PdfPageLabelingRange()
		{
			dictionary = new PdfCosDictionary();

			// These setters write St, P and S into the new dictionary. The default St of 1 matches
			// the getter's fallback.
			DocumentPageNumber = 0;
			LabelPageNumber = 1;
			Prefix = "";
			PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
		}

		/// <summary>
		/// Initializes new instance of class PdfPageLabelingRange.
		/// </summary>
		internal PdfPageLabelingRange(PdfCosDictionary dictionary)
		{
			// DocumentPageNumber stays 0 here; the collection sets it from the Nums key when
			// parsing.
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary Register
		{
			get
			{
				return dictionary;
			}

			set
			{
				dictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets zero-based index of page which is the first page in the range.
		/// </summary>
		public int DocumentPageNumber
		{
			get
			{
				return documentPageNumber;
			}

			set
			{
				documentPageNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets value that will be used to calculate next start page value in the range.
		/// </summary>
		public int LabelPageNumber
		{
			get
			{
                // An absent St reads as 1.
                return dictionary.ChangeConnection(ClientSettings.CloneDirectory(813), 1);
			}

			set
			{
                dictionary[PdfNames.St] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets string prefix which will be used to construct the default page number value.
		/// </summary>
		public string Prefix
		{
			get
			{
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(820), "");
			}

			set
			{
                dictionary[PdfNames.P] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets numbering style of the page labels in the range.
		/// </summary>
		public PdfPageLabelNumberStyle PageLabelNumberStyle
		{
			get
			{
				// An absent or unrecognised S reads as None.
				return PageManager.CloneDirectory(dictionary[PdfNames.S] as PdfCosName);
			}

			set
			{
                dictionary[PdfNames.S] = PageManager.BatchBuildTeltanex(value);
			}
		}
	}

	/// <summary>
	/// Represents collection of PdfPageLabelingRange objects.
	/// </summary>
	public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
	{
		private PdfCosDictionary catalog;
		/// <summary>
		/// Initializes new instance of class PdfPageLabelingRangeCollection
		/// for assigning as document's page labeling range collection.
		/// </summary>
		internal PdfPageLabelingRangeCollection(PdfCosDictionary catalog)
		{
			this.catalog = catalog;

            PdfCosDictionary pageLabels = catalog[PdfNames.PageLabels] as PdfCosDictionary;
			if (pageLabels != null)
			{
				ParseLabels(pageLabels);
			}
		}

		private void ParseLabels(PdfCosDictionary node)
		{
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

			if (kids != null)
			{
				for (int i = 0; i < kids.Length; ++i)
				{
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

					if (kid != null)
					{
                        // Kids are parsed before this node's own Nums, and recursion depth follows
                        // the tree depth.
                        ParseLabels(kid);
					}
				}
			}

            PdfCosArray numbers = node[PdfNames.Nums] as PdfCosArray;
			if (numbers != null)
			{
				// Nums holds key/value pairs. The Length - 1 bound skips an unpaired trailing key;
				// for example, a length of 5 visits only i = 0 and 2.
				for (int i = 0; i < numbers.Length - 1; i += 2)
				{
                    int pageNumber = numbers.HideQueue(i);
                    PdfPageLabelingRange range = new PdfPageLabelingRange(numbers[i + 1] as PdfCosDictionary);
                    range.DocumentPageNumber = pageNumber;

                    // base.InsertItem is used so pairs that already exist are not written back
                    // into Nums.
                    base.InsertItem(Count, range);
				}
			}
		}

		private PdfCosArray GetNumbersArray(bool create)
		{
            PdfCosArray numbers = null;

            PdfCosDictionary pageLabels = catalog[PdfNames.PageLabels] as PdfCosDictionary;
            // Only insert and set pass true; remove and clear never create an empty PageLabels or
            // Nums.
            if (pageLabels == null && create)
			{
				pageLabels = new PdfCosDictionaryContainer();
                catalog[PdfNames.PageLabels] = pageLabels;
			}

			if (pageLabels != null)
			{
                numbers = pageLabels[PdfNames.Nums] as PdfCosArray;
                if (numbers == null && create)
				{
                    numbers = new PdfCosArray();
					pageLabels[PdfNames.Nums] = numbers;
				}
			}

            return numbers;
		}

		/// <summary>
		/// Inserts an item into the Collection{T} at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is not a valid index in the Collection{T}.</exception>
		protected override void InsertItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null)
			{
                throw new ArgumentNullException(ClientSettings.CloneDirectory(825));
			}

			base.InsertItem(index, newItem);

            PdfCosArray numbers = GetNumbersArray(true);
			// The item at index i occupies slots 2i and 2i+1, so index 2 uses slots 4 and 5. The
			// page number is copied at this point, so later changes to DocumentPageNumber are not
			// written to Nums.
			numbers.Insert(2 * index, new PdfCosNumber(newItem.DocumentPageNumber));
			numbers.Insert(2 * index + 1, newItem.Register);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is not a valid index in the Collection{T}.</exception>
		protected override void SetItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null)
			{
                throw new ArgumentNullException(ClientSettings.CloneDirectory(825));
			}

			base.SetItem(index, newItem);

            PdfCosArray numbers = GetNumbersArray(true);
			// Both slots of the pair are replaced so the key and the dictionary stay together.
			numbers[2 * index] = new PdfCosNumber(newItem.DocumentPageNumber);
			numbers[2 * index + 1] = newItem.Register;
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is not a valid index in the Collection{T}.</exception>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

            PdfCosArray numbers = GetNumbersArray(false);
			if (numbers != null)
			{
				numbers.RemoveAt(2 * index);
				// The first RemoveAt shifts the value into slot 2i, so the same position is
				// removed twice.
				numbers.RemoveAt(2 * index);
			}
		}

		/// <summary>
		/// Removes all elements from the Collection{T}.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

            PdfCosArray numbers = GetNumbersArray(false);
			if (numbers != null)
			{
				// Clearing leaves PageLabels and an empty Nums array in the catalog.
				numbers.Clear();
			}
		}
	}
}
