using MivaFen.Annotations;
using MivaFen.Core;
using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
namespace MivaFen.Forms
{
    /// <summary>
    /// Represents collection of the widget annotations associated with the PDF form field.
    /// </summary>
    public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
    {
        private PdfField field;

        /// <summary>
        /// Creates new instance of the PdfFieldWidgetCollection.
        /// </summary>
        /// <param name="field">The form field that owns the widgets.</param>
        internal PdfFieldWidgetCollection(PdfField field)
        {
            this.field = field;
        }

        /// <summary>
        /// Inserts widget annotation into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which newItem should be inserted.</param>
        /// <param name="newItem">The widget annotation to be inserted.</param>
        protected override void InsertItem(int index, PdfFieldWidget newItem)
        {
            // A widget already bound to a field is rejected, even when that field is this one, so
            // each widget joins one field only once.
            if (newItem.Field != null)
                if (newItem.Field == field)
                    throw new ArgumentException();
                else
                    throw new ArgumentException();

            // Each specialized widget kind is accepted only by a field of the matching type. A
            // plain PdfFieldWidget passes all of these checks.
            if (field.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
                throw new ArgumentException();

            if (field.Type != PdfFieldType.Text && newItem is PdfTextBoxWidget)
                throw new ArgumentException();

            if (field.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
                throw new ArgumentException();

            if (field.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
                throw new ArgumentException();
                
            if (field.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
                throw new ArgumentException();
                
            if (newItem is PdfRadioButtonWidget)
            {
                if (field.Type != PdfFieldType.RadioButton)
                    throw new ArgumentException();
                    
                // Radio widgets are linked into the field's Kids array only when that array
                // already exists. Because the node is then found there, it is not added a second
                // time below.
                PdfCosArray kids = field.SearchView[PdfNames.Kids] as PdfCosArray;
                if (kids != null && kids.IndexOf(newItem.GenerateTreeNode) == -1)
                {
                    kids.Add(newItem.GenerateTreeNode);
                    newItem.GenerateTreeNode[PdfNames.Parent] = field.SearchView;
                }
            }
            
            if (base.IndexOf(newItem) == -1)
            {
                // When the widget's node is the field's own node, field and widget share one
                // dictionary, so no Kids or Parent link is made.
                if (newItem.GenerateTreeNode != field.SearchView)
                {
                    field.EditFunction();
                    
                    PdfCosArray kids = field.SearchView[PdfNames.Kids] as PdfCosArray;
                    if (kids.IndexOf(newItem.GenerateTreeNode) == -1)
                    {
                        kids.Add(newItem.GenerateTreeNode);
                        newItem.GenerateTreeNode[PdfNames.Parent] = field.SearchView;
                    }
                }

                base.InsertItem(index, newItem);
                // The widget is bound only after the base insert, so an insert that throws leaves
                // the widget unbound.
                newItem.Field = field;
                
                PdfAnnotationAppearance appearance = newItem.NormalAppearance;
            }
        }

        /// <summary>
        /// Replaces the widget annotation at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the widget annotation to be replaced</param>
        /// <param name="newItem">The new value for the widget annotation at the specified index.</param>
        protected override void SetItem(int index, PdfFieldWidget newItem)
        {
            PdfFieldWidget item = base.Items[index];
            if (newItem == item)
                return;
            // The new widget is validated and bound before the replaced widget is removed and unbound.
            InsertItem(index, newItem);
            RemoveItem(index + 1);
        }

        /// <summary>
        /// Removes the widget annotation at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the annotation to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfFieldWidget item = base.Items[index];
            // This is reached through the widget's own Field link, so it must run before that link
            // is cleared.
            item.Field.EditFunction();
            item.Field = null;
            
            // Kids and Parent are unlinked on both sides, then the widget is taken off its page's
            // annotation list.
            PdfCosArray kids = field.SearchView[PdfNames.Kids] as PdfCosArray;
            kids.Remove(item.GenerateTreeNode);
            item.GenerateTreeNode[PdfNames.Parent] = null;
            
            if (item.Page != null)
            {
                item.Page.Annotations.Remove(item);
            }
            
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all annotation from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            for (int i = Count - 1; i >= 0; i--)
                RemoveItem(i);
            base.ClearItems();
        }
    }
}
