/*
 * Keeps colorant name strings in step with a COS array of name objects: each insert, set, remove
 * and clear on the collection is repeated on namesArray at the same index. Names are read by
 * dropping the first character and passing the rest through ImageSettings.BuildPage. They are
 * written back as "/" plus ImageSettings.DeleteAddin of the string.
 */
namespace MivaFen.Graphics
{
  using System.Collections.ObjectModel;
  using MivaFen.Core.Cos;


  public class PdfDeviceNColorantNameCollection : Collection<string>
  {

    private PdfCosArray namesArray;

    internal PdfDeviceNColorantNameCollection(PdfCosArray namesArray)
    {
      this.namesArray = namesArray;

      int index = 0;

      for (int i = 0; i < namesArray.Length; i++)
      {
        var nameObject = namesArray.OpenNetwork(i) as PdfCosName;

        if (nameObject != null)
        {
          var name = MivaFen.Xamarin.iOS.ImageSettings.BuildPage(nameObject.Value.Substring(1));

          // base.InsertItem bypasses the override, so loading does not write the names back into
          // namesArray.
          base.InsertItem(index, name);

          index++;
        }
      }

    }


    protected override void InsertItem(int index, string newItem)
    {
      base.InsertItem(index, newItem);

      namesArray.Insert(index, new PdfCosName("/" + MivaFen.Xamarin.iOS.ImageSettings.DeleteAddin(newItem)));
    }

    protected override void SetItem(int index, string newItem)
    {
      base.SetItem(index, newItem);

      namesArray[index] = new PdfCosName("/" + MivaFen.Xamarin.iOS.ImageSettings.DeleteAddin(newItem));
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);

      namesArray.RemoveAt(index);
    }

    protected override void ClearItems()
    {
      base.ClearItems();

      namesArray.Clear();
    }
  }
}
