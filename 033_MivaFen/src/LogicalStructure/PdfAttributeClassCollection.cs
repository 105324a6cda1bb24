using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.LogicalStructure
{
  public class PdfAttributeClassCollection : Collection<string>
  {
    private PdfCosArray _cosArray;
    private PdfCosName _cosName;

    public PdfAttributeClassCollection() => this._cosArray = new PdfCosArray();

    /// <summary>
    /// The list mirrors the array position by position; entries that are not names become null so
    /// that indexes stay aligned with the array.
    /// </summary>
    internal PdfAttributeClassCollection(PdfCosArray cosArray)
    {
      this._cosArray = cosArray;
      for (int index = 0; index < cosArray.Length; ++index)
      {
        if (cosArray[index] is PdfCosName pdfCosName)
          base.InsertItem(index, pdfCosName.Value);
        else
          base.InsertItem(index, (string) null);
      }
    }

    /// <summary>
    /// A single name is kept as it is until the first insert, set, removal or clear turns it into
    /// an array, so EnableClient can return either a name or an array.
    /// </summary>
    internal PdfAttributeClassCollection(PdfCosName cosName)
    {
      this._cosName = cosName;
      base.InsertItem(0, cosName.Value);
    }

    internal PdfCosObject EnableClient => this._cosArray != null ? (PdfCosObject) this._cosArray : (PdfCosObject) this._cosName;

    private void EnsureArray()
    {
      if (this._cosArray == null && this._cosName != null)
      {
        this._cosArray = new PdfCosArray();
        this._cosArray.Add((PdfCosObject) this._cosName);
        this._cosName = (PdfCosName) null;
      }
    }

    protected override void InsertItem(int index, string newItem)
    {
      if (string.IsNullOrEmpty(newItem))
        throw new ArgumentNullException("Attribute class name cannot be null or empty.");
      // Converts the single-name form into an array before inserting so that index positions match
      // the list.
      this.EnsureArray();
      string newItem1 = newItem.Trim();
      // The list stores the trimmed text without a leading slash, while the array stores the
      // slash-prefixed name passed through HideRegistry.
      base.InsertItem(index, newItem1);
      if (!newItem1.StartsWith("/"))
        newItem1 = "/" + newItem1;
      string s = TeltanexQueue.HideRegistry(newItem1, true);
      this._cosArray.Insert(index, (PdfCosObject) new PdfCosName(s));
    }

    /// <summary>
    /// When the collection was built from a single name, it is turned into an array before the
    /// entry is replaced.
    /// </summary>
    protected override void SetItem(int index, string newItem)
    {
      if (string.IsNullOrEmpty(newItem))
        throw new ArgumentNullException("Attribute class name cannot be null or empty.");
      string newItem1 = newItem.Trim();
      this.EnsureArray();
      base.SetItem(index, newItem1);
      if (!newItem1.StartsWith("/"))
        newItem1 = "/" + newItem1;
      string str = TeltanexQueue.HideRegistry(newItem1, true);
      this._cosArray[index] = (PdfCosObject) new PdfCosName(str);
    }

    protected override void RemoveItem(int index)
    {
      this.EnsureArray();
      base.RemoveItem(index);
      // The list and the array are removed at the same index, so they must have stayed the same
      // length.
      this._cosArray.RemoveAt(index);
    }

    protected override void ClearItems()
    {
      this.EnsureArray();
      base.ClearItems();
      this._cosArray.Clear();
    }
  }
}
