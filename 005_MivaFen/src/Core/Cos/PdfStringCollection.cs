/*
 * Keeps a list of strings and a PdfCosArray in step, so every insert, replace, removal or clear
 * made through the Collection<string> API is repeated on the array at the same index. A null
 * string is written to the array as PdfCosNull.DisposeActivator, and when an existing array is
 * wrapped, entries that are not PdfCosString are read back as null.
 */
namespace MivaFen.Core.Cos
{
  using System.Collections.ObjectModel;
  using System.ComponentModel;

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class PdfStringCollection : Collection<string>
  {
    private PdfCosArray nodeInitialized;

    public PdfStringCollection()
    {
      this.nodeInitialized = new PdfCosArray();
    }

    internal PdfStringCollection(PdfCosArray nodeInitialized)
    {
      this.nodeInitialized = nodeInitialized;

      for (int i = 0; i < nodeInitialized.Length; i++)
      {
        PdfCosString item = nodeInitialized[i] as PdfCosString;
        if (item != null)
        {
          // Calls base.InsertItem rather than the override, because the override would insert each
          // entry into the array a second time.
          base.InsertItem(i, item.Value);
        }
        else
        {
          base.InsertItem(i, null);
        }
      }
    }

    internal PdfCosObject NavigateProcess
    {
      get { return this.nodeInitialized; }
    }

    protected override void InsertItem(int index, string newItem)
    {
      base.InsertItem(index, newItem);
      PdfCosObject cosObj = newItem == null ? PdfCosNull.DisposeActivator : new PdfCosString(newItem);
      this.nodeInitialized.Insert(index, cosObj);
    }

    protected override void SetItem(int index, string newItem)
    {
      base.SetItem(index, newItem);
      PdfCosObject cosObj = newItem == null ? PdfCosNull.DisposeActivator : new PdfCosString(newItem);
      this.nodeInitialized[index] = cosObj;
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      this.nodeInitialized.RemoveAt(index);
    }

    protected override void ClearItems()
    {
      base.ClearItems();
      this.nodeInitialized.Clear();
    }
  }
}
