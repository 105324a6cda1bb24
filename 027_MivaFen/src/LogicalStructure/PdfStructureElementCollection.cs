using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents collection of PDF document structure elements.
	/// </summary>
	public class PdfStructureElementCollection : Collection<PdfStructureElement>, IPdfStructureElement
	{
		private PdfCosArray _content;

		/// <summary>
		/// Initializes a new instance of the PdfStructureElementCollection class.
		/// </summary>
		public PdfStructureElementCollection()
		{
			_content = new PdfCosArray();
		}

		internal PdfStructureElementCollection(PdfCosArray arrayDictionary, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> structElementMap)
		{
			// The wrapper shares the parsed array, so edits through the collection change the
			// document's own array.
			_content = arrayDictionary;

			for (int i = 0; i < arrayDictionary.Length; i++)
			{
				// A non-dictionary entry gives a null dictionary here; it is passed on unchecked.
				PdfCosDictionary dictionary = arrayDictionary[i] as PdfCosDictionary;

				PdfStructureElement element = new PdfStructureElement(dictionary);
				// Registered before Init so that children resolving a reference back to this
				// dictionary find the existing wrapper.
				structElementMap[arrayDictionary[i]] = element;
				element.Init(document, structElementMap);

				// base.InsertItem is called directly because the entry is already in the array;
				// the override would insert it a second time.
				base.InsertItem(i, element);
			}
		}

		internal PdfCosObject CosContent
		{
			get
			{
				return _content;
			}
		}

		internal PdfCosObject UnderlyingObject { get; set; }

		/// <summary>
		/// Gets the PDF array that holds the elements of the collection.
		/// </summary>
		public PdfCosObject Content
		{
			get { return _content; }
		}

		/// <summary>
		/// Inserts structure element into the collection.
		/// </summary>
		/// <param name="index">Zero-base item index in the collection.</param>
		/// <param name="newItem">The PdfStructureElement object to insert in the collection.</param>
		protected override void InsertItem(int index, PdfStructureElement newItem)
		{
			// The wrapper list and the array are kept index-aligned: every change to one is
			// repeated at the same index in the other.
			base.InsertItem(index, newItem);

			if (this.UnderlyingObject != null)
			{
				// UnderlyingObject is set only once the collection is attached to a tree root;
				// until then new items get no HiddenObject.
				newItem.HiddenObject = this.UnderlyingObject;
			}

			_content.Insert(index, newItem.CosDictionary);
		}

		/// <summary>
		/// Changes value of the element.
		/// </summary>
		/// <param name="index">Zero-based item index in the collection.</param>
		/// <param name="newItem">New structure element.</param>
		protected override void SetItem(int index, PdfStructureElement newItem)
		{
			base.SetItem(index, newItem);

			if (this.UnderlyingObject != null)
			{
				newItem.HiddenObject = this.UnderlyingObject;
			}

			_content[index] = newItem.CosDictionary;
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="index">Zero-base item index in the collection.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_content.RemoveAt(index);
		}

		/// <summary>
		/// Clears collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			_content.Clear();
		}
	}
}
