/*
 * Keeps a page's annotation list in step with the Annots array of the page dictionary. Every
 * insert, replace, remove and clear on the collection is mirrored into that array at the same
 * index. Each annotation's Page property and its P entry are set to this page or cleared. Item
 * positions and array positions are assumed to correspond.
 */
using System;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
  public class PdfAnnotationCollection : Collection<PdfAnnotation>
  {
    private PdfPage _page;

    internal PdfAnnotationCollection(PdfPage node)
    {
      _page = node;
    }

    protected override void InsertItem(int index, PdfAnnotation newItem)
    {

      // An annotation already in the collection is ignored, so adding it twice does nothing.
      if (IndexOf(newItem) == -1)
      {
        PdfCosArray parentArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

        if (parentArray == null)
        {
          parentArray = new PdfCosArray();
          _page.ContentStreamContainer[PdfNames.Annots] = parentArray;
        }

        base.InsertItem(index, newItem);

        newItem.Page = _page;

        // A dictionary already present in Annots, such as one read from the file, is not inserted
        // a second time.
        if (parentArray.IndexOf(newItem.OrderMenu) == -1)
        {
          parentArray.Insert(index, newItem.OrderMenu);
          newItem.OrderMenu[PdfNames.P] = _page.ContentStreamContainer;
        }

      }

    }

    protected override void SetItem(int index, PdfAnnotation newItem)
    {

      // The replaced annotation is detached before the new one takes its slot.
      this.Items[index].Page = null;

      base.SetItem(index, newItem);

      newItem.Page = _page;

      PdfCosArray parentArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

      if (parentArray == null)
      {
        parentArray = new PdfCosArray();
        _page.ContentStreamContainer[PdfNames.Annots] = parentArray;
      }

      parentArray[index] = newItem.OrderMenu;

      newItem.OrderMenu[PdfNames.P] = _page.ContentStreamContainer;

    }

    protected override void RemoveItem(int index)
    {
      this.Items[index].Page = null;
      base.RemoveItem(index);

      PdfCosArray parentArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
      // Removal expects Annots to exist and drops the entry at the same index as the item.
      parentArray.RemoveAt(index);
    }

    protected override void ClearItems()
    {
      int num = Count;

      // Only the P entries are cleared here; the Page property of each annotation is left as set.
      // Annots is then removed from the page as a whole.
      for (int i = num - 1; i >= 0; i--)
      {
        this[i].OrderMenu[PdfNames.P] = null;
      }

      _page.ContentStreamContainer[PdfNames.Annots] = null;

      base.ClearItems();

    }

    public bool MoveAnnotation(PdfAnnotation annotation, int step)
    {
      bool result = false;

      int currentIndex = IndexOf(annotation);

      // The target index must stay in range. With 5 items at index 3, step 1 gives 4 and is
      // allowed, while step 2 gives 5 and is refused. At index 1, step -2 gives -1 and is refused.
      if ((currentIndex != -1) && (step != 0) && (((currentIndex + step) >= 0) || (step > 0)) && (((currentIndex + step) < Count) || (step < 0)))
      {
        // The base methods bypass this class's overrides, so Page and P stay untouched and Annots
        // is reordered by hand to match.
        base.RemoveItem(currentIndex);
        base.InsertItem(currentIndex + step, annotation);

        PdfCosArray parentArray = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

        PdfCosObject obj = parentArray[currentIndex];

        parentArray.RemoveAt(currentIndex);
        parentArray.Insert(currentIndex + step, obj);

        result = true;
      }

      return result;

    }

  }

}
