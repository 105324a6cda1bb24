/*
 * Keeps a field's widget list in step with the field's object graph. Inserting checks that the
 * widget belongs to no field and that its subtype matches the field's Type. It then links the
 * widget's UnregisterOutline into the field's Kids array with a Parent entry, and sets the
 * widget's Field. Removal undoes these links and also takes the widget off its page's annotations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;

namespace MivaFen.Forms
{
  /// <summary>
  /// Represents field widget collection.
  /// </summary>
  public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
  {
    /// <summary>
    /// The owning field. Its Type decides which widget subtypes are accepted, and its
    /// IncreaseSelection dictionary holds the Kids array that widgets join.
    /// </summary>
    private PdfField field;

    internal PdfFieldWidgetCollection(PdfField field)
      : base()
    {
      this.field = field;
    }

    protected override void InsertItem(int index, PdfFieldWidget newItem)
    {
      // A widget that already has a Field, whether this one or another, is rejected, so no widget
      // is listed under two fields.
      if (newItem.Field != null)
      {
        if ((object)newItem.Field == (object)field)
        {
          throw new ArgumentException("Widget already added to this field.");
        }
        else
        {
          throw new ArgumentException("Widget already added to another field.");
        }
      }

      // Each typed widget may only join a field of the matching type. A plain PdfFieldWidget
      // passes all of these checks.
      if (field.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
      {
        throw new ArgumentException("Signature widget cannot be added to non signature field.");
      }

      if (field.Type != PdfFieldType.Text && newItem is PdfTextBoxWidget)
      {
        throw new ArgumentException("TextBox widget cannot be added to non text field.");
      }

      if (field.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
      {
        throw new ArgumentException("PushButton widget cannot be added to non pushbutton field.");
      }

      if (field.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
      {
        throw new ArgumentException("ComboBox widget cannot be added to non combobox field.");
      }

      if (field.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
      {
        throw new ArgumentException("CheckBox widget cannot be added to non checkbox field.");
      }

      if (newItem is PdfRadioButtonWidget)
      {
        if (field.Type != PdfFieldType.RadioButton)
        {
          throw new ArgumentException("RadioButton widget cannot be added to non radiobutton field.");
        }

        // For radio buttons, Kids is updated here only when IncreaseSelection already has a Kids
        // array; otherwise the general path below adds the link after UpdateTemplate.
        var kids = field.IncreaseSelection[PdfNames.Kids] as PdfCosArray;
        if (kids != null && kids.IndexOf(newItem.UnregisterOutline) == -1)
        {
          kids.Add(newItem.UnregisterOutline);
          newItem.UnregisterOutline[PdfNames.Parent] = field.IncreaseSelection;
        }
      }

      // A widget that is already in the list is ignored without an exception.
      if (IndexOf(newItem) == -1)
      {
        // When the widget's UnregisterOutline is the field's own IncreaseSelection object, it is
        // not added to Kids, which would make the field its own child.
        if ((object)newItem.UnregisterOutline != (object)field.IncreaseSelection)
        {
          // UpdateTemplate runs before Kids is read and linked.
          field.UpdateTemplate();
          var kids = field.IncreaseSelection[PdfNames.Kids] as PdfCosArray;
          if (kids.IndexOf(newItem.UnregisterOutline) == -1)
          {
            kids.Add(newItem.UnregisterOutline);
            newItem.UnregisterOutline[PdfNames.Parent] = field.IncreaseSelection;
          }
        }

        base.InsertItem(index, newItem);
        newItem.Field = field;

        var appearance = newItem.NormalAppearance; //force recreate to fix old normal appearance created as field template
      }
    }


    protected override void SetItem(int index, PdfFieldWidget newItem)
    {
      // The new widget goes through InsertItem's checks and links before the replaced widget is
      // detached through RemoveItem.
      if ((object)this[index] == (object)newItem)
      {
        return;
      }
      InsertItem(index, newItem);
      // After inserting at index, the old widget has shifted to index + 1.
      RemoveItem(index + 1);
    }

    protected override void RemoveItem(int index)
    {
      // Detaching runs in this order: the field template is updated and Field is cleared, the
      // UnregisterOutline leaves Kids and loses its Parent, the page annotation is removed, and
      // the list entry goes last.
      var oldItem = this[index];
      oldItem.Field.UpdateTemplate();
      oldItem.Field = null;

      var kids = field.IncreaseSelection[PdfNames.Kids] as PdfCosArray;
      kids.Remove(oldItem.UnregisterOutline);
      oldItem.UnregisterOutline[PdfNames.Parent] = null;

      if (oldItem.Page != null)
      {
        var removed = oldItem.Page.Annotations.Remove(oldItem);
      }

      base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
      // Each widget is detached through RemoveItem so its Field, Kids, Parent and page links are
      // cleared.
      for (int i = Count - 1; i >= 0; i--)
      {
        RemoveItem(i);
      }
      base.ClearItems();
    }
  }
}
