using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure;

/// <summary>
/// Represents array of user properties.
/// </summary>
public class PdfUserPropertyCollection : Collection<PdfUserProperty>
{
	/// <summary>
	/// Initializes new instance of the PdfUserPropertyCollection class.
	/// </summary>
	public PdfUserPropertyCollection()
	{
		cosArray = new PdfCosArray();
	}
	/// <summary>
	/// Wraps an existing array without reading its entries, so Count starts at 0 whatever cosArray
	/// already holds.
	/// </summary>
	internal PdfUserPropertyCollection(PdfCosArray cosArray)
	{
		this.cosArray = cosArray;
	}

	internal PdfCosObject CosArray => cosArray;

	/// <summary>
	/// Inserts item to collection.
	/// </summary>
	protected override void InsertItem(int index, PdfUserProperty newItem)
	{
		// Each change is mirrored in cosArray at the same index, which keeps the two aligned only
		// while both start out empty.
		base.InsertItem(index, newItem);
		cosArray.Insert(index, newItem.CosDictionary);
	}
	/// <summary>
	/// Sets item to collection.
	/// </summary>
	protected override void SetItem(int index, PdfUserProperty newItem)
	{
		base.SetItem(index, newItem);
		cosArray[index] = newItem.CosDictionary;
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
		// Clearing empties cosArray too, which also removes entries that were loaded but never
		// read into the list.
		base.ClearItems();
		cosArray.Clear();
	}

	#region Private Fields

	PdfCosArray cosArray;

	#endregion
}
