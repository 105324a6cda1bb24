using System;
using MivaFen.Annotations;
using MivaFen.Core;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Forms {

    /// <summary>
    /// Class PdfFieldWidgetCollection.
    /// </summary>
    public class PdfFieldWidgetCollection : Collection<PdfFieldWidget> {
        private PdfField parent;

        /// <summary>
        /// The collection is bound to one field; insertions check compatibility against its type.
        /// </summary>
        internal PdfFieldWidgetCollection(PdfField parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new item should be inserted.</param>
        /// <param name="newItem">The object to insert. The value can be null for reference types.</param>
        /// <exception cref="T:System.ArgumentException">The field widget cannot be added twice to the same field
        /// or
        /// The field widget already belongs to another field. First remove the widget from the first field and then add it to this field.
        /// or
        /// A PdfSignatureWidget can be added only to a PdfSignatureField.
        /// or
        /// A PdfTextBoxWidget can be added only to a PdfTextBoxField.
        /// or
        /// A PdfPushButtonWidget can be added only to a PdfPushButtonField.
        /// or
        /// A PdfDropDownListWidget can be added only to a PdfDropDownListField.
        /// or
        /// A PdfCheckBoxWidget can be added only to a PdfCheckBoxField.
        /// or
        /// A PdfRadioButtonItem can be added only to a PdfRadioButtonListField.</exception>
        protected override void InsertItem(int index, PdfFieldWidget newItem) {
            // A widget may belong to only one field at a time; it must be removed from its first
            // field before being added elsewhere.
            if ((newItem.Field != null)) {
                if ((newItem.Field == parent)) {
                    throw new ArgumentException("The field widget cannot be added twice to the same field");
                }
                else {
                    throw new ArgumentException("The field widget already belongs to another field. First remove the widget from the first field and then add it to this field.");
                }
            }
            if (((parent.Type != PdfFieldType.Signature) && (newItem is PdfSignatureWidget))) {
                throw new ArgumentException("A PdfSignatureWidget can be added only to a PdfSignatureField.");
            }
            if (((parent.Type != PdfFieldType.TextBox) && (newItem is PdfTextBoxWidget))) {
                throw new ArgumentException("A PdfTextBoxWidget can be added only to a PdfTextBoxField.");
            }
            if (((parent.Type != PdfFieldType.PushButton) && (newItem is PdfPushButtonWidget))) {
                throw new ArgumentException("A PdfPushButtonWidget can be added only to a PdfPushButtonField.");
            }
            if (((parent.Type != PdfFieldType.ComboBox) && (newItem is PdfComboBoxWidget))) {
                throw new ArgumentException("A PdfDropDownListWidget can be added only to a PdfDropDownListField.");
            }
            if (((parent.Type != PdfFieldType.CheckBox) && (newItem is PdfCheckBoxWidget))) {
                throw new ArgumentException("A PdfCheckBoxWidget can be added only to a PdfCheckBoxField.");
            }
            if (newItem is PdfRadioButtonWidget) {
                if ((parent.Type != PdfFieldType.RadioButton)) {
                    throw new ArgumentException("A PdfRadioButtonItem can be added only to a PdfRadioButtonListField.");
                }
                else {
                    // Radio buttons are linked into /Kids here even before the general check
                    // below; duplicate entries are avoided by the IndexOf test.
                    PdfCosArray kidsArray = parent.FieldDictionary[PdfNames.Kids] as PdfCosArray;
                    if (kidsArray != null) {
                        if (kidsArray.IndexOf(newItem.CosAnnotation) == -1) {
                            kidsArray.Add(newItem.CosAnnotation);
                            newItem.CosAnnotation[PdfNames.Parent] = parent.FieldDictionary;
                        }
                    }
                }
            }
            if ((IndexOf(newItem) == -1)) {
                // A widget sharing the field's own dictionary is a merged field and widget, so it
                // is not added to /Kids.
                if ((newItem.CosAnnotation != parent.FieldDictionary)) {
                    parent.SeparateWidget();

                    PdfCosArray kidsArray = parent.FieldDictionary[PdfNames.Kids] as PdfCosArray;
                    // Throws if the field has no /Kids array.
                    if (kidsArray.IndexOf(newItem.CosAnnotation) == -1) {
                        kidsArray.Add(newItem.CosAnnotation);
                        newItem.CosAnnotation[PdfNames.Parent] = parent.FieldDictionary;
                    }
                }
                base.InsertItem(index, newItem);
                // Field is set only after insertion, so the ownership check above sees the widget
                // as still free.
                newItem.Field = parent;
                MivaFen.Annotations.PdfAnnotationAppearance appearance = newItem.NormalAppearance;
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfFieldWidget newItem) {
            if (newItem == this.Items[index]) {
                return;
            }
            // The new widget is checked and linked before the replaced widget is unlinked from
            // /Kids, /Parent and its page.
            InsertItem(index, newItem);
            RemoveItem(index + 1);
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index) {
            PdfFieldWidget annotation = this.Items[index];
            // Unlinks the widget from /Kids, /Parent and its page annotations, so it no longer
            // appears in the file.
            annotation.Field.SeparateWidget();
            annotation.Field = null;

            (parent.FieldDictionary[PdfNames.Kids] as PdfCosArray).Remove(annotation.CosAnnotation);
            annotation.CosAnnotation[PdfNames.Parent] = null;

            if (annotation.Page != null) {
                bool b = annotation.Page.Annotations.Remove(annotation);
            }
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems() {
            for (int i = Count - 1; i >= 0; i--) {
                RemoveItem(i);
            }
            base.ClearItems();
        }
    }
}
