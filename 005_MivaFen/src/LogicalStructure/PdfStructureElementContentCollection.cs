using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure;

/// <summary>
/// Represents array of structure elements that can contain other structure elements or mcid, object reference or remote go to structure contents.
/// </summary>
public class PdfStructureElementContentCollection : Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
{
	/// <summary>
	/// Initializes new instance of the PdfStructureElementContentCollection class.
	/// </summary>
	public PdfStructureElementContentCollection()
	{
		cosArray = new PdfCosArray();
	}

	/// <summary>
	/// Loads child contents; entries for which FreeAddin returns null are removed from cosArray, so
	/// Count matches cosArray.Length.
	/// </summary>
	internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray cosArray, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> contents)
	{
		parentElement = parent;
		this.cosArray = cosArray;

		for (var i = 0; i < cosArray.Length; i++)
		{
			var _content = PdfStructureElement.FreeAddin(parent, cosArray[i], document, contents);
			if (_content != null)
			{
				// Unresolved entries are removed below, so index i always equals Count and the
				// internal and the COS arrays line up by index.
				base.InsertItem(i, _content);
			}
			else
			{
				cosArray.RemoveAt(i);
				i--;
			}
		}
	}

	internal PdfStructureElement ParentElement
	{
		get => parentElement;
		set => parentElement = value;
	}

	/// <summary>
	/// Gets Content to be drew in PDF file.
	/// </summary>
	public PdfCosObject CosContent => cosArray;

	/// <summary>
	/// Inserts item to collection.
	/// </summary>
	protected override void InsertItem(int index, IPdfStructureElementContent newItem)
	{
		// A content collection may hold elements and other contents but never another content
		// collection, so nesting stays one array deep.
		if (newItem is PdfStructureElementContentCollection)
		{
			throw new ArgumentOutOfRangeException(PdfStrings.StructureElementContainerArrayCannotContaintAnotherStructureContainer);
		}

		// Both arrays are updated at the same index so positions in the managed list match
		// positions in cosArray.
		base.InsertItem(index, newItem);
		cosArray.Insert(index, newItem.CosContent);

		// Only structure elements get their Parent set; other content kinds carry no parent link.
		if (newItem is PdfStructureElement)
		{
			((PdfStructureElement)newItem).Parent = parentElement;
		}
	}
	/// <summary>
	/// Sets item to collection.
	/// </summary>
	protected override void SetItem(int index, IPdfStructureElementContent newItem)
	{
		base.SetItem(index, newItem);
		cosArray[index] = newItem.CosContent;

		if (newItem is PdfStructureElement)
		{
			((PdfStructureElement)newItem).Parent = parentElement;
		}
	}
	/// <summary>
	/// Removes item from collection. 
	/// </summary>
	protected override void RemoveItem(int index)
	{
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
	private PdfStructureElement parentElement;

	#endregion
}
