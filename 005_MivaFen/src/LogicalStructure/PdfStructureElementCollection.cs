using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure;

/// <summary>
/// Represents array of structure elements that can contain other structure elements or mcid, object reference or remote go to structure contents.
/// </summary>
public class PdfStructureElementCollection : Collection<PdfStructureElement>, IPdfStructureElement
{
	/// <summary>
	/// Initializes new instance of the PdfStructureElementCollection class.
	/// </summary>
	public PdfStructureElementCollection()
	{
		cosArray = new PdfCosArray();
	}

	/// <summary>
	/// Loads an existing array; each entry is registered in contents before ChangeResource so that
	/// nested references back to it resolve to the same element instead of a new one.
	/// </summary>
	internal PdfStructureElementCollection(PdfCosArray cosArray, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> contents)
	{
		this.cosArray = cosArray;
		for (var i = 0; i < cosArray.Length; i++)
		{
			var element = new PdfStructureElement(cosArray[i] as PdfCosDictionary);
			contents[cosArray[i]] = (IPdfStructureElementContent)element;
			element.ChangeResource(document, contents);
			// base.InsertItem is called directly so that loading does not insert the dictionary
			// into cosArray a second time.
			base.InsertItem(i, element);
		}
	}

	internal PdfCosObject CosArray => cosArray;
	internal PdfCosObject ParentObject
	{
		get => parentObject;
		set => parentObject = value;
	}

	/// <summary>
	/// Gets Content to be drew in PDF file.
	/// </summary>
	public PdfCosObject Content => cosArray;

	/// <summary>
	/// Inserts item to collection.
	/// </summary>
	protected override void InsertItem(int index, PdfStructureElement newItem)
	{
		// The managed list and cosArray are kept index for index, so every change to one is made
		// to the other at the same index.
		base.InsertItem(index, newItem);

		// Elements added before ParentObject is set get no PrintControl here; the
		// StructureElements setter on the tree assigns it to them afterwards.
		if (parentObject != null)
		{
			newItem.PrintControl = parentObject;
		}

		cosArray.Insert(index, newItem.CosDictionary);
	}
	/// <summary>
	/// Sets item to collection.
	/// </summary>
	protected override void SetItem(int index, PdfStructureElement newItem)
	{
		base.SetItem(index, newItem);

		if (parentObject != null)
		{
			newItem.PrintControl = parentObject;
		}

		cosArray[index] = newItem.CosDictionary;
	}
	/// <summary>
	/// Removes item from collection. 
	/// </summary>
	protected override void RemoveItem(int index)
	{
		// Removing from cosArray at the same index keeps both lists aligned; the removed element
		// keeps its PrintControl.
		base.RemoveItem(index);
		cosArray.RemoveAt(index);
	}
	/// <summary>
	/// Clears collection.
	/// </summary>
	protected override void ClearItems()
	{
		base.ClearItems();
		cosArray.Clear();
	}

	#region Private Fields

	private PdfCosArray cosArray;
	private PdfCosObject parentObject;

	#endregion
}
