/*
 * Keeps the widgets of one PdfField in a list while linking each widget's UpdateQueue dictionary
 * into the field's Kids array and setting its Parent to the field's SortImage. Inserting rejects
 * widgets that already have a Field or whose widget type does not match the field type, then links
 * the widget and sets Field. Removing undoes that link, clears Field and takes the widget off its
 * page's annotations. Replacing is an insert followed by a remove, and clearing removes each
 * widget one at a time.
 */
using System;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
	public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
	{
		internal PdfFieldWidgetCollection(PdfField field)
		{
			this.field = field;
		}

		protected override void InsertItem(int index, PdfFieldWidget newItem)
		{
			// Any widget with a Field set is rejected, so it must be removed from its field before
			// being added here.
			if (newItem.Field != null)
			{
				if (newItem.Field == field)
				{
					throw new ArgumentException("The field widget cannot be added twice to the same field");
				}
				else
				{
					throw new ArgumentException("The field widget already belongs to another field. First remove the widget from the first field and then add it to this field.");
				}
			}

			// Widgets of none of the checked types pass these checks for every field type.
			if (field.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
			{
				throw new ArgumentException("A PdfSignatureWidget can be added only to a PdfSignatureField.");
			}

			if (field.Type != PdfFieldType.TextBox && newItem is PdfTextBoxWidget)
			{
				throw new ArgumentException("A PdfTextBoxWidget can be added only to a PdfTextBoxField.");
			}

			if (field.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
			{
				throw new ArgumentException("A PdfPushButtonWidget can be added only to a PdfPushButtonField.");
			}

			if (field.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
			{
				throw new ArgumentException("A PdfDropDownListWidget can be added only to a PdfDropDownListField.");
			}

			if (field.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
			{
				throw new ArgumentException("A PdfCheckBoxWidget can be added only to a PdfCheckBoxField.");
			}

			if ((newItem is PdfRadioButtonWidget))
			{
				if (field.Type != PdfFieldType.RadioButton)
				{
					throw new ArgumentException("A PdfRadioButtonItem can be added only to a PdfRadioButtonListField.");
				}

				// Radio widgets are linked into Kids here only if Kids already exists, and the
				// later Kids check then finds them listed and skips them.
				var kids = field.SortImage[PdfNames.Kids] as PdfCosArray;

				if (kids != null)
				{
					if (kids.IndexOf(newItem.UpdateQueue) == -1)
					{
						kids.Add(newItem.UpdateQueue);
						newItem.UpdateQueue[PdfNames.Parent] = field.SortImage;
					}
				}
			}

			if (IndexOf(newItem) == -1)
			{
				// A widget that shares the field's own SortImage dictionary gets no Kids entry.
				if (newItem.UpdateQueue != field.SortImage)
				{
					field.BuildAction();
					PdfCosArray kids = field.SortImage[PdfNames.Kids] as PdfCosArray;

					if (kids.IndexOf(newItem.UpdateQueue) == -1)
					{
						kids.Add(newItem.UpdateQueue);
						newItem.UpdateQueue[PdfNames.Parent] = field.SortImage;
					}
				}

				base.InsertItem(index, newItem);
				// Field is set only after the base insert succeeds.
				newItem.Field = field;
				PdfGraphics graphics = newItem.NormalAppearance;
			}
		}

		protected override void SetItem(int index, PdfFieldWidget newItem)
		{
			// Otherwise the new widget goes in at index, shifting the old one to index + 1, which
			// is then removed; for index 2 the old widget moves to 3 and is removed from 3.
			if (Items[index] == newItem)
			{
				return;
			}
			InsertItem(index, newItem);
			RemoveItem(index + 1);
		}

		protected override void RemoveItem(int index)
		{
			PdfFieldWidget fieldWidget = Items[index];
			// BuildAction is called through the widget's Field before that reference is cleared.
			fieldWidget.Field.BuildAction();
			fieldWidget.Field = null;
			PdfCosArray kids = field.SortImage[PdfNames.Kids] as PdfCosArray;
			kids.Remove(fieldWidget.UpdateQueue);
			fieldWidget.UpdateQueue[PdfNames.Parent] = null;
			if (fieldWidget.Page != null)
			{
				bool removeResult = fieldWidget.Page.Annotations.Remove(fieldWidget);
			}
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// Going from the end keeps the remaining indices valid, and each widget is unlinked
			// through RemoveItem.
			for (int i = Count - 1; i >= 0; i--)
			{
				RemoveItem(i);
			}
			base.ClearItems();
		}

		/// <summary>
		/// The owning field, set by the internal constructor.
		/// </summary>
		private PdfField field;
	}
}
