using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents collection of widgets associated with the form field.
    /// </summary>
	public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
    {
        internal PdfFieldWidgetCollection(PdfField ownerField)
        {
            this.ownerField = ownerField;
        }

        /// <summary>
        /// Inserts PdfFieldWidget at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which newItem should be inserted.</param>
        /// <param name="newItem">The form field widget to insert.</param>
        protected override void InsertItem(int index, PdfFieldWidget newItem)
        {
            // A widget may belong to one field only, and adding it to its own field again is
            // rejected with a separate message.
            if (newItem.Field != null)
            {
                if (newItem.Field == ownerField)
                {
                    throw new ArgumentException(ClientSettings.CloneDirectory(0x212C4));
                }
                else
                {
                    throw new ArgumentException(ClientSettings.CloneDirectory(0x21335));
                }
            }

            // Each typed widget may only join a field of the matching kind; a widget of any other
            // class passes these checks.
            if (ownerField.Type != PdfFieldType.Signature && (newItem is PdfSignatureWidget))
            {
                throw new ArgumentException(ClientSettings.CloneDirectory(0x21433));
            }
            else if (ownerField.Type != PdfFieldType.TextBox && (newItem is PdfTextBoxWidget))
            {
                throw new ArgumentException(ClientSettings.CloneDirectory(0x214B0));
            }
            else if (ownerField.Type != PdfFieldType.PushButton && (newItem is PdfPushButtonWidget))
            {
                throw new ArgumentException(ClientSettings.CloneDirectory(0x21525));
            }
            else if (ownerField.Type != PdfFieldType.ComboBox && (newItem is PdfComboBoxWidget))
            {
                throw new ArgumentException(ClientSettings.CloneDirectory(0x215A7));
            }
            else if (ownerField.Type != PdfFieldType.CheckBox && (newItem is PdfCheckBoxWidget))
            {
                throw new ArgumentException(ClientSettings.CloneDirectory(0x21631));
            }
            else if ((newItem is PdfRadioButtonWidget))
            {
                if (ownerField.Type != PdfFieldType.RadioButton)
                {
                    throw new ArgumentException(ClientSettings.CloneDirectory(0x216AA));
                }

                // For radio buttons the widget is linked into Kids only if the array already
                // exists; no new array is made here.
                MivaFen.Core.Cos.PdfCosArray kids = ownerField.FindPlugin[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
                if (kids != null)
                {
                    if (kids.IndexOf(newItem.DetachIcon) == -1)
                    {
                        kids.Add(newItem.DetachIcon);
                        newItem.DetachIcon[MivaFen.Core.PdfNames.Parent] = ownerField.FindPlugin;
                    }
                }
            }

            // Adding an item that is already in the list changes nothing.
            if (IndexOf(newItem) == -1)
            {
                // A widget whose dictionary is the field dictionary itself is merged with the
                // field, so it is never added to its own Kids array.
                if (newItem.DetachIcon != ownerField.FindPlugin)
                {
                    // TestAction runs before Kids is read, and Kids is then used without a null
                    // check, so the array must exist at this point.
                    ownerField.TestAction();
                    MivaFen.Core.Cos.PdfCosArray kids = ownerField.FindPlugin[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
                    // The Kids check is repeated because a radio button widget may already have
                    // been linked above; skipping it would add the same dictionary twice.
                    if (kids.IndexOf(newItem.DetachIcon) == -1)
                    {
                        kids.Add(newItem.DetachIcon);
                        newItem.DetachIcon[MivaFen.Core.PdfNames.Parent] = ownerField.FindPlugin;
                    }
                }

                base.InsertItem(index, newItem);
                newItem.Field = ownerField;
                // Reading the normal appearance right after the widget joins the field makes the
                // widget refresh its appearance for the owning field.
                var ap = newItem.NormalAppearance; // this forces appearance stream removal when modifying form.
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The form field widget to replace at the specified position.</param>
        protected override void SetItem(int index, PdfFieldWidget newItem)
        {
            if (newItem == this[index])
            {
                return;
            }
            // The new widget is checked and linked through InsertItem before the replaced widget
            // is unlinked through RemoveItem.
            InsertItem(index, newItem);
            RemoveItem(index + 1);
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            // The widget's own field is used here, so Field must not be null; Kids must exist on
            // the owner.
            item.Field.TestAction();
            item.Field = null;
            var kids = ownerField.FindPlugin[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
            kids.Remove(item.DetachIcon);
            item.DetachIcon[MivaFen.Core.PdfNames.Parent] = null;
            // The widget is also dropped from its page, so it is no longer shown on the page once
            // it leaves the field.
            if (item.Page != null)
            {
                item.Page.Annotations.Remove(item);
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Each widget is removed the same way as RemoveItem, so its Field, Kids and page
            // links are released.
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
            base.ClearItems();
        }

        PdfField ownerField;
    }

    /// <summary>
    /// Represents PdfForm fill options.
    /// </summary>
    public class PdfFormFillOptions
    {
        public PdfFormFillOptions()
        {
            // Padding for multi-line text boxes is on by default.
            paddingForMultilineTextBoxFields = true;
        }

        public bool PaddingForMultilineTextBoxFields
        {
            get { return paddingForMultilineTextBoxFields; }
            set { paddingForMultilineTextBoxFields = value; }
        }

        private bool paddingForMultilineTextBoxFields;
    }
}
