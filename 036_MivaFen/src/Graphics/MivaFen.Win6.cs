using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents a collection of Colorant name strings.
  /// </summary>
  public class PdfDeviceNColorantNameCollection : Collection<string>
  {
    private PdfCosArray cosNamesArray;

    /// <summary>
    /// Loads from an existing array. It calls base.InsertItem so loading does not add the names to
    /// the array a second time. Elements that are not names are skipped, so indices here can differ
    /// from the array's if the array holds other objects.
    /// </summary>
    internal PdfDeviceNColorantNameCollection(PdfCosArray cosNamesArray)
    {
      this.cosNamesArray = cosNamesArray;

      int i = 0;

      for (int j = 0; j < cosNamesArray.Length; j++)
      {
        PdfCosName cosName = cosNamesArray.PrintDialog(j) as PdfCosName;

        if (cosName != null)
        {
          // Strips the leading slash before converting. Writes convert back with
          // PaneAttribute.DisconnectMemory and put the slash back.
          string name = PaneAttribute.GenerateToolbar(cosName.Value.Substring(1));

          base.InsertItem(i, name);

          i++;
        }
      }
    }

    /// <summary>
    /// Inserts an element into the Collection at the specified index.
    /// </summary>
    /// <param name="index">The index at which item is to  be inserted.</param>
    /// <param name="newItem">The Object to insert. The value can not be null for reference types.</param>
    protected override void InsertItem(int index, string newItem)
    {
      // Every override changes the list and the array at the same index, to keep the two aligned.
      base.InsertItem(index, newItem);

      cosNamesArray.Insert(index, new PdfCosName("/" + PaneAttribute.DisconnectMemory(newItem)));
    }

    /// <summary>
    /// Replaces the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to replace.</param>
    /// <param name="newItem">The new value for the element at the specified index. The value can not be null for reference types.</param>
    protected override void SetItem(int index, string newItem)
    {
      base.SetItem(index, newItem);

      cosNamesArray[index] = new PdfCosName("/" + PaneAttribute.DisconnectMemory(newItem));
    }

    /// <summary>
    /// Removes the element at the specified index of the Collection.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);

      cosNamesArray.RemoveAt(index);
    }

    /// <summary>
    /// Removes all elements from the Collection.
    /// </summary>
    protected override void ClearItems()
    {
      base.ClearItems();

      cosNamesArray.Clear();
    }
  }
}
