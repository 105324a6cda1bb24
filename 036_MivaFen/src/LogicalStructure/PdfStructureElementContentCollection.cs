/*
 * Holds the children of one structure element as a list mirrored by a PDF array of their content
 * objects. On load, PdfStructureElement.ChangePlugin turns each array entry into content. Entries
 * for which it returns null stay in the array but are left out of the list. When a
 * PdfStructureElement is inserted or replaced, its Parent is set to the owning element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfStructureElementContentCollection : Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
	{
		private PdfCosArray contentArray;
		private PdfStructureElement parentElement;

		public PdfStructureElementContentCollection()
		{
			contentArray = new PdfCosArray();
		}

		internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray cosArray, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> contentMap)
		{
			parentElement = parent;
			contentArray = cosArray;
			for (var i = 0; i < cosArray.Length; i++)
			{
				var itemContent = PdfStructureElement.ChangePlugin(parent, cosArray[i], document, contentMap);
				if (itemContent != null)
				{
					// Appending at Count through the base method skips the override, because
					// contentArray already holds the entry.
					base.InsertItem(Count, itemContent);
				}
			}
		}

		internal PdfStructureElement ParentElement
		{
			get { return parentElement; }
			set { parentElement = value; }
		}

		public PdfCosObject CosContent
		{
			get { return contentArray; }
		}

		protected override void InsertItem(int index, IPdfStructureElementContent newItem)
		{
			// A content collection cannot be nested inside another one; trying it throws
			// ArgumentOutOfRangeException.
			if (newItem is PdfStructureElementContentCollection)
			{
				throw new ArgumentOutOfRangeException("newItem");
			}

			base.InsertItem(index, newItem);

			contentArray.Insert(index, newItem.CosContent);

			// Only structure elements get a parent; other content kinds are stored as they are.
			var elem = newItem as PdfStructureElement;
			if (elem != null)
			{
				elem.Parent = parentElement;
			}
		}

		protected override void SetItem(int index, IPdfStructureElementContent newItem)
		{
			base.SetItem(index, newItem);

			contentArray[index] = newItem.CosContent;

			var elem = newItem as PdfStructureElement;
			if (elem != null)
			{
				elem.Parent = parentElement;
			}
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			contentArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			contentArray.Clear();
		}
	}
}
