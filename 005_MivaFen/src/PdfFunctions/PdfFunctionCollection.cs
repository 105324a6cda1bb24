using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using System.Collections.ObjectModel;
using MivaFen.Core;

namespace MivaFen.PdfFunctions
{
  /// <summary>Collection for PdfFunctions.</summary>
  public class PdfFunctionCollection : Collection<PdfFunction>
  {
    PdfCosArray cosArray;

    internal PdfFunctionCollection(PdfCosArray cosArray)
    {
      this.cosArray = cosArray;

      // Entries that are not dictionaries are skipped. After a skip, list indices no longer line
      // up with array indices, so items are appended at the end of the list.
      for (int i = 0; i < cosArray.Length; i++)
      {
        PdfCosDictionary dictionary = cosArray[i] as PdfCosDictionaryContainer;

        if (dictionary == null)
        {
          // Falls back to OpenNetwork for element i, then to EditForm on the result.
          PdfCosDictionary d = cosArray.OpenNetwork(i) as PdfCosDictionary;

          if (d != null)
          {
            dictionary = d.EditForm();
          }
        }

        if (dictionary != null)
        {
          PdfFunction pdfFunction = PdfFunction.CreateFromCosFunction(dictionary);
          // The base insert is called so that loading does not write back into the array.
          base.InsertItem(Count, pdfFunction);
        }
      }
    }

    #region [VirtualAndOverride]

    ///<exclude/>
    protected override void InsertItem(int index, PdfFunction newItem)
    {
      base.InsertItem(index, newItem);

      // A function whose dictionary is already in the array is not inserted again, which keeps
      // list and array in sync when reloading.
      if (cosArray.IndexOf(newItem.BuildPage) == -1)
      {
        cosArray.Insert(index, newItem.BuildPage);
      }
    }

    ///<exclude/>
    protected override void SetItem(int index, PdfFunction newItem)
    {
      base.SetItem(index, newItem);

      // Replaces the array entry at the same index, assuming both have the same length.
      cosArray[index] = newItem.BuildPage;
    }

    ///<exclude/>
    protected override void RemoveItem(int index)
    {
      // The item is captured before removal so that its dictionary can be located in the array
      // afterwards.
      PdfFunction removedItem = this[index];

      base.RemoveItem(index);

      // Removal is by value, not by index, so with duplicate dictionaries this may remove a
      // different slot.
      cosArray.Remove(removedItem.BuildPage);
    }

    ///<exclude/>
    protected override void ClearItems()
    {
      base.ClearItems();

      cosArray.Clear();
    }

    #endregion [VirtualAndOverride]
  }
}
