using System;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Annotations;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents collection of PdfFieldWidget objects.
    /// </summary>
	public class PdfFieldWidgetCollection : System.Collections.ObjectModel.Collection<PdfFieldWidget>
	{
		private PdfField nodeInitialized;
		internal PdfFieldWidgetCollection(PdfField nodeInitialized)
		{
			this.nodeInitialized = nodeInitialized;
		}

		/// <summary>
		/// Every widget kind check below runs before anything changes, so a rejected widget leaves
		/// the field, its Kids array and this collection untouched.
		/// </summary>
		protected override void InsertItem(int index, PdfFieldWidget newItem)
		{
			// Not allow field widget to be inserted multiple times
			if (newItem.Field != null)
			{
				// A non-null Field means the widget is already owned, since only this collection's
				// insert and set paths assign it.
				if (newItem.Field == this.nodeInitialized)
				{
					throw new System.ArgumentException("Field widget has already been added to the collection.");
				}
				else
				{
					throw new System.ArgumentException("Field widget has already been added to another field.");
				}
			}

			// Not allow signature widget to be inserted into non signature field
			if (nodeInitialized.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
			{
				throw new System.ArgumentException("Cannot add signature widget to non signature field.");
			}

			// Not allow text box widget to be inserted into non text box field
			if (nodeInitialized.Type != PdfFieldType.Text && newItem is PdfTextBoxWidget)
			{
				throw new System.ArgumentException("Cannot add text box widget to non text box field.");
			}

			// Not allow push button widget to be inserted into non push button field
			if (nodeInitialized.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
			{
				throw new System.ArgumentException("Cannot add push button widget to non push button field.");
			}

			// Not allow combobox widget to be inserted into non combobox field
			if (nodeInitialized.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
			{
				throw new System.ArgumentException("Cannot add combobox widget to non combobox field.");
			}

			// Not allow checkbox widget to be inserted into non checkbox field
			if (nodeInitialized.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
			{
				throw new System.ArgumentException("Cannot add checkbox widget to non checkbox field.");
			}

			// Not allow radiobutton widget to be inserted into non radiobutton field
			if (newItem is PdfRadioButtonWidget)
			{
				if (nodeInitialized.Type != PdfFieldType.RadioButton)
				{
					throw new System.ArgumentException("Cannot add radiobutton widget to non radiobutton field.");
				}

				// Configure kids array for radio group
				PdfCosArray kidsArray = this.nodeInitialized.OrderForm[PdfNames.Kids] as PdfCosArray;
				if (kidsArray != null)
				{
					if (kidsArray.IndexOf(newItem.OrderMenu) == -1)
					{
						kidsArray.Add(newItem.OrderMenu);
						newItem.OrderMenu[PdfNames.Parent] = this.nodeInitialized.OrderForm;
					}
				}
			}

			// Inserting a widget already in the list is silently ignored rather than duplicated.
			if (this.IndexOf(newItem) == -1)
			{
				// A widget sharing the field's own dictionary is a merged field and widget, so it
				// gets no Kids entry or Parent link.
				if (newItem.OrderMenu != this.nodeInitialized.OrderForm)
				{
                    this.nodeInitialized.InsertWindow();

                    PdfCosArray kidsArray = this.nodeInitialized.OrderForm[PdfNames.Kids] as PdfCosArray;
				    // The Kids array is read without a null check, so this relies on InsertWindow
				    // having made it.
				    if (kidsArray.IndexOf(newItem.OrderMenu) == -1)
				    {
					    kidsArray.Add(newItem.OrderMenu);
					    newItem.OrderMenu[PdfNames.Parent] = this.nodeInitialized.OrderForm;
				    }
				}

				// Field is set only after the base insert, so a failed insert leaves the widget
				// free to add again.
				base.InsertItem(index, newItem);
				newItem.Field = this.nodeInitialized;

				// force generating normal appearance so it will be saved
				_ = newItem.NormalAppearance;
			}
		}

		/// <summary>
		/// Replacing a widget inserts the new one through InsertItem, then removes the old one through RemoveItem.
		/// </summary>
		protected override void SetItem(int index, PdfFieldWidget newItem)
		{
			if (object.ReferenceEquals(this.Items[index], newItem))
			{
				return;
			}
			this.InsertItem(index, newItem);
			this.RemoveItem(index + 1);
		}

		protected override void RemoveItem(int index)
		{
			PdfFieldWidget widget = this.Items[index];
            widget.Field.InsertWindow();

			widget.Field = null;
			// The widget leaves both the Kids array and its page's annotations, so nothing points
			// to a field it no longer belongs to.
			PdfCosArray kidsArray = this.nodeInitialized.OrderForm[PdfNames.Kids] as PdfCosArray;

			kidsArray.Remove(widget.OrderMenu);
			widget.OrderMenu[PdfNames.Parent] = null;

			if (widget.Page != null)
			{
				widget.Page.Annotations.Remove(widget);
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// Each widget is removed through RemoveItem, so it is unlinked from the field, the Kids
			// array and its page.
			while (this.Count > 0)
			{
				this.RemoveItem(this.Count - 1);
			}
			base.ClearItems();
		}
	}
}
