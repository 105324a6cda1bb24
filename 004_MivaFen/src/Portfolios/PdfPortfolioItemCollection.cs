/*
 * Exposes a portfolio's embedded files as a list kept in step with a flat array that alternates
 * name strings and file specification dictionaries, with item i at slots 2i and 2i+1. Loading
 * flattens the EmbeddedFiles name tree into a new array. Each insert, replace, remove and clear
 * then edits the list and the array together. SortByName reorders through the indexer, so the
 * array follows the new order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Navigation;
using MivaFen.Core.Security;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a collection of portfolio items.
	/// </summary>
	public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
	{
		private PdfCosArray itemsArray;
		
		internal PdfPortfolioItemCollection(PdfCosDictionary portfolioDictionary)
		{
			var namesDictionary = portfolioDictionary[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary != null)
			{
				var embeddedFilesNamesDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesNamesDictionary != null)
				{
					// The tree is copied into a new flat array, and the collection later edits
					// that array rather than the tree nodes.
					this.itemsArray = this.GetFilesArray(embeddedFilesNamesDictionary);
				}
			}

			if (this.itemsArray == null)
			{
				this.itemsArray = new PdfCosArray();
			}

			// Steps two slots per item; e.g. a 6-element array yields 3 items at indices 0, 1 and
			// 2.
			for (int i = 0; i < this.itemsArray.Length; i += 2)
			{
				var efStreamDictionary = this.itemsArray[i + 1] as PdfCosDictionary;
				var newItem = new PdfPortfolioItem(efStreamDictionary);
				newItem.FileNameObject = this.itemsArray[i] as PdfCosString;

				// Uses the base insert so the pair already in the array is not added a second
				// time.
				base.InsertItem(i / 2, newItem);
			}

		}

		internal PdfCosArray Array
		{
			get { return this.itemsArray; }
		}

		private PdfCosArray GetFilesArray(PdfCosDictionary node)
		{
			PdfCosArray array = new PdfCosArray();

			this.TransformNode(array, node);

			return array;
		}

		private void TransformNode(PdfCosArray itemsArray, PdfCosDictionary node)
		{
			this.TransformNode(itemsArray, node, new List<PdfCosDictionary>());
		}

		private void TransformNode(PdfCosArray itemsArray, PdfCosDictionary node, List<PdfCosDictionary> ancestors)
		{
			var namesArray = node[PdfNames.Names] as PdfCosArray;
			if (namesArray != null)
			{
				// Keeps a pair only when its value is a dictionary, so the output stays in name,
				// dictionary order.
				for (int i = 0; i < namesArray.Length; i += 2)
				{
					var nameString = namesArray[i] as PdfCosString;

					var fileSpec = namesArray[i + 1] as PdfCosDictionary;
					if (fileSpec != null)
					{
						itemsArray.Add(nameString);
						itemsArray.Add(fileSpec);
					}
				}
			}

			var childNodes = node[PdfNames.Kids] as PdfCosArray;
			if (childNodes != null)
			{
				// The ancestors list holds only the current path. A kid that points back to a node
				// on that path is skipped, which stops cycles, while a node reached through two
				// sibling paths is still visited.
				ancestors.Add(node);
				for (int i = 0; i < childNodes.Length; i++)
				{
					var loadedNode = childNodes[i] as PdfCosDictionary;
					if (!ancestors.Any(ancestor => object.ReferenceEquals(ancestor, loadedNode)))
					{
						this.TransformNode(itemsArray, loadedNode, ancestors);
					}
				}
				ancestors.RemoveAt(ancestors.Count - 1);

			}

		}
		
		
		protected override void InsertItem(int index, PdfPortfolioItem newItem)
		{
			// An item the list already contains is silently ignored.
			if (this.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if (string.IsNullOrEmpty(newItem.FileNameObject.Value))
				{
					// An empty name becomes the current tick count followed by the new Count, e.g.
					// the ticks followed by "3" for the third item.
					newItem.FileNameObject.Value = DateTime.Now.Ticks.ToString() + this.Count.ToString();
				}
                
				this.itemsArray.Insert(index * 2, newItem.FileNameObject);
				this.itemsArray.Insert((index * 2) + 1, newItem.FileSpecification.Dictionary);

			}
		}

		
		protected override void SetItem(int index, PdfPortfolioItem newItem)
		{
			base.SetItem(index, newItem);

			this.itemsArray[index * 2] = newItem.FileNameObject;
			this.itemsArray[(index * 2) + 1] = newItem.FileSpecification.Dictionary;
		}

		
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			// The higher slot is removed first so that index*2 still points at the name; e.g. for
			// index 1, slot 3 goes, then slot 2.
			this.itemsArray.RemoveAt((index * 2) + 1);
			this.itemsArray.RemoveAt(index * 2);
		}

		
		protected override void ClearItems()
		{
			this.itemsArray.Clear();
			base.ClearItems();
		}

		internal void SortByName()
		{
			PdfEncodingStandard standardEncoding = PdfEncodingStandard.Default;

			// Convert names to strings.
			string[] keys = new string[this.Count];
			for (int i = 0; i < this.Count; i++)
			{
				// Each name is encoded and then decoded with the standard encoding, so keys
				// compare as that encoding renders them.
				keys[i] = standardEncoding.Decode(standardEncoding.Encode(this[i].FileNameObject.Value));
			}

			// Simple bubble sort.
			bool sorted = false;
			while (!sorted)
			{
				sorted = true;
				for (int i = 0; i < this.Count - 1; i++)
				{
					if (string.CompareOrdinal(keys[i], keys[i + 1]) > 0)
					{
						// Swapping through the indexer calls SetItem, which rewrites both array
						// pairs, and the keys array is swapped alongside.
						PdfPortfolioItem temp = this[i];
						this[i] = this[i + 1];
						this[i + 1] = temp;

						string tempKey = keys[i];
						keys[i] = keys[i + 1];
						keys[i + 1] = tempKey;

						sorted = false;
					}

				}

			}

		}

		/// <summary>
		/// Gets an item from the collection.
		/// </summary>
		/// <param name="name">The name of the item.</param>
		/// <returns>
		/// The item identified by the specified name if found; otherwise, null.
		/// </returns>
		public PdfPortfolioItem this[string name]
		{
			get
			{
				PdfPortfolioItem item = null;

				for (int i = 0; i < this.Count; i++)
				{
					// Returns the first exact match on the stored name, or null if there is none.
					if (this[i].FileNameObject.Value == name)
					{
						item = this[i];

						break;
					}
				}

				return item;
			}
		}
	}
}
