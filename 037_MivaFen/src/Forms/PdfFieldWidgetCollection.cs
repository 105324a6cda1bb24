/*
 * Keeps the widgets of one form field in a list and mirrors each change into the field's
 * OpenToolbar dictionary: its Kids array and each widget's Parent entry. Insertion rejects a
 * widget that already has a field or whose class does not match field.Type, then links the
 * widget's SearchConnection into Kids. SetItem inserts the replacement before removing the old
 * widget. RemoveItem undoes the Kids, Parent and page-annotation links.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Annotations;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
 /// <summary>
 /// Represent a collection of PdfFieldWidget objects.
 /// </summary>
 public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
 {
  private PdfField field;

  internal PdfFieldWidgetCollection(PdfField field)
  {
   this.field = field;
  }

  protected override void InsertItem(int index, PdfFieldWidget newItem)
  {
   // A widget owned by any field, this one included, is rejected, so a widget sits in at most one
   // collection.
   if (newItem.Field != null)
   {
    if (newItem.Field == field)
    {
     throw new ArgumentException(MemoryInfo.BatchBuildMethod(136054));
    }
    else
    {
     throw new ArgumentException(MemoryInfo.BatchBuildMethod(136167));
    }
   }

   // A plain PdfFieldWidget that is none of these classes passes these type checks.
   if (field.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
   {
    throw new ArgumentException(MemoryInfo.BatchBuildMethod(136421));
   }
   else if (field.Type != PdfFieldType.Text && newItem is PdfTextBoxWidget)
   {
    throw new ArgumentException(MemoryInfo.BatchBuildMethod(136546));
   }
   else if (field.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
   {
    throw new ArgumentException(MemoryInfo.BatchBuildMethod(136663));
   }
   else if (field.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
   {
    throw new ArgumentException(MemoryInfo.BatchBuildMethod(136793));
   }
   else if (field.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
   {
    throw new ArgumentException(MemoryInfo.BatchBuildMethod(136931));
   }
   else if (newItem is PdfRadioButtonWidget)
   {
    if (field.Type != PdfFieldType.RadioButton)
    {
     throw new ArgumentException(MemoryInfo.BatchBuildMethod(137052));
    }

    // If Kids is absent here, nothing is linked in this branch and the general step below handles
    // it.
    PdfCosArray kidsDictionary = field.OpenToolbar[PdfNames.Kids] as PdfCosArray;
    if (kidsDictionary != null)
    {
     if (kidsDictionary.IndexOf(newItem.SearchConnection) == -1)
     {
      kidsDictionary.Add(newItem.SearchConnection);
      newItem.SearchConnection[PdfNames.Parent] = field.OpenToolbar;
     }
    }
   }

   if (this.IndexOf(newItem) == -1)
   {
    // A widget whose dictionary is the field's own OpenToolbar needs no Kids entry. Otherwise
    // ToggleQueue runs before Kids is read, and the IndexOf check keeps Kids free of duplicates.
    if (newItem.SearchConnection != field.OpenToolbar)
    {
     field.ToggleQueue();

     PdfCosArray kidsDictionary = field.OpenToolbar[PdfNames.Kids] as PdfCosArray;

     if (kidsDictionary.IndexOf(newItem.SearchConnection) == -1)
     {
      kidsDictionary.Add(newItem.SearchConnection);
      newItem.SearchConnection[PdfNames.Parent] = field.OpenToolbar;
     }
    }

    base.InsertItem(index, newItem);
    // Setting Field after the insert makes a second insert of the same widget throw.
    newItem.Field = field;

    var normalAppearanceHead = newItem.NormalAppearance;
   }
  }

  protected override void SetItem(int index, PdfFieldWidget newItem)
  {
   // The same widget is left in place; otherwise the new widget goes through the insert checks and
   // Kids linking before the replaced widget is removed.
   if (this.Items[index] == newItem)
   {
    return;
   }

   InsertItem(index, newItem);
   // The insert shifts the old widget up one place: replacing index 1 in [a,b] gives [a,x,b], then
   // removing index 2 gives [a,x].
   RemoveItem(index + 1);
  }

  protected override void RemoveItem(int index)
  {
   PdfFieldWidget item = this.Items[index];
   item.Field.ToggleQueue();
   item.Field = null;

   // The unlinking happens before base removal, while the item is still at index.
   PdfCosArray kidsDictionary = field.OpenToolbar[PdfNames.Kids] as PdfCosArray;
   kidsDictionary.Remove(item.SearchConnection);
   item.SearchConnection[PdfNames.Parent] = null;

   if (item.Page != null)
   {
    var removed = item.Page.Annotations.Remove(item);
   }

   base.RemoveItem(index);
  }

  protected override void ClearItems()
  {
   // Each widget goes through RemoveItem's unlinking, taken from the end so no items shift.
   while (this.Count > 0)
   {
    RemoveItem(this.Count - 1);
   }
   base.ClearItems();
  }
 }
}
