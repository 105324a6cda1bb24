/*
 * Holds structure elements as a list mirrored by a PDF array of their dictionaries, and repeats
 * each change on that array. On load, each array entry is wrapped as a PdfStructureElement. It is
 * recorded in the shared content map under its PDF object and connected to the document, and only
 * then added to the list. Once ParentObject is set, inserted or replaced elements get it as their
 * OrderEditor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfStructureElementCollection : Collection<PdfStructureElement>, IPdfStructureElement
	{
		private PdfCosArray elementArray;
		private PdfCosObject parentObject;

		public PdfStructureElementCollection()
		{
			elementArray = new PdfCosArray();
		}

		internal PdfStructureElementCollection(PdfCosArray cosArray, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> contentMap)
		{
			elementArray = cosArray;
			for (var i = 0; i < cosArray.Length; i++)
			{
				var elementDictionary = new PdfStructureElement(cosArray[i] as PdfCosDictionary);
				// The element is recorded before ConnectMemory runs, so the map already holds it
				// while it is being connected.
				contentMap[cosArray[i]] = elementDictionary;
				elementDictionary.ConnectMemory(document, contentMap);
				// The base method is called so the override does not insert the dictionary into
				// elementArray again, since the array already holds it.
				base.InsertItem(i, elementDictionary);
			}
		}

		internal PdfCosObject CosObject
		{
			get { return elementArray; }
		}

		/// <summary>
		/// The tree root dictionary is assigned through PdfStructureTree.StructureElements.
		/// Elements added before it is set get no OrderEditor from this collection.
		/// </summary>
		internal PdfCosObject ParentObject
		{
			get { return parentObject; }
			set { parentObject = value; }
		}

		/// <summary>
		/// Returns the same array as CosObject.
		/// </summary>
		public PdfCosObject Content
		{
			get { return elementArray; }
		}

		protected override void InsertItem(int index, PdfStructureElement newItem)
		{
			base.InsertItem(index, newItem);

			if (parentObject != null)
			{
				newItem.OrderEditor = parentObject;
			}

			elementArray.Insert(index, newItem.CosDictionary);
		}

		protected override void SetItem(int index, PdfStructureElement newItem)
		{
			base.SetItem(index, newItem);

			if (parentObject != null)
			{
				newItem.OrderEditor = parentObject;
			}

			elementArray[index] = newItem.CosDictionary;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			elementArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			elementArray.Clear();
		}
	}
}
