using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents collection of structure element objects.
	/// </summary>
	public class PdfStructureElementContentCollection : Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
	{
		private PdfCosArray _content;
		private PdfStructureElement _parent;

		/// <summary>
		/// Initializes a new instance of the PdfStructureElementContentCollection class.
		/// </summary>
		public PdfStructureElementContentCollection()
		{
			_content = new PdfCosArray();
		}

		internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray arrayDictionary, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> structElementMap)
		{
			_parent = parent;
			// The parsed array is shared, not copied, so edits here write straight into the
			// document.
			_content = arrayDictionary;

			for (int i = 0; i < arrayDictionary.Length; i++)
			{
				IPdfStructureElementContent content = PdfStructureElement.ResolveElement(parent, arrayDictionary[i], document, structElementMap);

				// Entries that do not resolve are skipped; resolved ones are appended at the
				// current end of the list.
				if(content != null)
				{
					base.InsertItem(Count, content);
				}
			}
		}

		internal PdfStructureElement Owner
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}

		/// <summary>
		/// Gets value that determines structure element content collection Pdf representation.
		/// </summary>
		public PdfCosObject CosContent
		{
			get { return _content; }
		}

		/// <summary>
		/// Inserts content into the collection at specified position.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">A new item to insert.</param>
		protected override void InsertItem(int index, IPdfStructureElementContent newItem)
		{
			// A content collection may not be nested inside another one; it is rejected before
			// anything changes.
			if (newItem is PdfStructureElementContentCollection)
			{
				throw new ArgumentOutOfRangeException(XfinityUtils.GetString("appendStructureContentValueError"));
			}

			base.InsertItem(index, newItem);

			// Inserted at the same index as the wrapper, keeping the array and the list aligned.
			_content.Insert(index, newItem.CosContent);

			var element = newItem as PdfStructureElement;

			if (element != null)
			{
				// Only structure elements get a parent link; other content kinds keep none.
				element.Parent = _parent;
			}
		}

		/// <summary>
		/// Update content in the collection at given index.
		/// </summary>
		/// <param name="index">The zero-based index of element to replace.</param>
		/// <param name="newItem">Content to set.</param>
		protected override void SetItem(int index, IPdfStructureElementContent newItem)
		{
			// Same alignment rule as insert: the array slot is replaced together with the list
			// slot.
			base.SetItem(index, newItem);

			_content[index] = newItem.CosContent;

			PdfStructureElement element = newItem as PdfStructureElement;

			if (element != null)
			{
				element.Parent = _parent;
			}
		}

		/// <summary>
		/// Removes content from the ordered collection at index specified.
		/// </summary>
		/// <param name="index">Index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_content.RemoveAt(index);
		}

		/// <summary>
		/// Clears content of the collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			_content.Clear();
		}
	}
}
