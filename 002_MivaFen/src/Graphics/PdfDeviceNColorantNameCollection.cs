/*
 * Keeps a string list of DeviceN colorant names in step with a Cos array of name objects. The
 * constructor reads each name element, dropping its leading slash and decoding it. Every later
 * insert, set, remove or clear is applied to the array as well, with the name encoded and a slash
 * prefixed. List indices match array indices only when every array element is a name.
 */
using System.Collections.ObjectModel;

using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
  public class PdfDeviceNColorantNameCollection : Collection<string>
  {
    PdfCosArray colorantNames;

    internal PdfDeviceNColorantNameCollection(PdfCosArray colorantNames)
    {
      this.colorantNames = colorantNames;
      int index = 0;
      for (int i = 0; i < colorantNames.Length; i++)
      {
        PdfCosName pdfCosName = colorantNames.GetElement(i) as PdfCosName;
        if (pdfCosName != null)
        {
          string item = PdfSyntaxHelper.DecodeName(pdfCosName.Value.Substring(1));
          // This calls base.InsertItem rather than the override, so names being loaded from the
          // array are not inserted into it a second time.
          base.InsertItem(index, item);
          index++;
        }
      }
    }

    protected override void InsertItem(int index, string newItem)
    {
      base.InsertItem(index, newItem);
      // The array gets the same index as the list, so both stay in the same order.
      colorantNames.Insert(index, new PdfCosName("/" + PdfSyntaxHelper.EncodeName(newItem)));
    }
    protected override void SetItem(int index, string newItem)
    {
      base.SetItem(index, newItem);
      colorantNames[index] = new PdfCosName("/" + PdfSyntaxHelper.EncodeName(newItem));
    }
    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      colorantNames.RemoveAt(index);
    }
    protected override void ClearItems()
    {
      base.ClearItems();
      colorantNames.Clear();
    }
  }
}
