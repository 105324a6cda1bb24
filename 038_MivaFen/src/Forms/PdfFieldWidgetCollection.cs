/*
 * Keeps a PDF field's widget list in step with the field's COS dictionary. Inserting checks that
 * the widget has no field yet and matches the field type. It then adds the widget's dictionary to
 * the field's Kids array with a Parent back-link and sets the widget's Field. Removing undoes
 * those links and takes the widget off its page's annotations. SetItem and ClearItems are built on
 * InsertItem and RemoveItem.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
namespace MivaFen.Forms
{
	public  class PdfFieldWidgetCollection:Collection<PdfFieldWidget>
	{
		/// <summary>
		/// The owning field, whose dictionary holds Kids and is assigned as each widget's Parent.
		/// </summary>
		private PdfField field;
		internal PdfFieldWidgetCollection(PdfField field)
		{
			this.field = field;
		}
		protected override void InsertItem(int index, PdfFieldWidget newItem)
		{
			// A widget already bound to a field, whether this one or another, is rejected before
			// any linking happens.
			if (newItem.Field != null)
			{
				if (newItem.Field == field)
				{
					throw new ArgumentException(FileCollection.DetachQueue(135780));
				}
				else
				{
					throw new ArgumentException(FileCollection.DetachQueue(135893));
				}
			}
			else if (field.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
			{
				// Each widget subtype is accepted only by a field of the matching type; a widget
				// of none of these subtypes passes every type check.
				throw new ArgumentException(FileCollection.DetachQueue(136147));
			}
			else if (field.Type != PdfFieldType.TextBox && newItem is PdfTextBoxWidget)
			{
				throw new ArgumentException(FileCollection.DetachQueue(136272));
			}
			else if (field.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
			{
				throw new ArgumentException(FileCollection.DetachQueue(136389));
			}
			else if (field.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
			{
				throw new ArgumentException(FileCollection.DetachQueue(136519));
			}
			else if (field.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
			{
				throw new ArgumentException(FileCollection.DetachQueue(136657));
			}
			else if (newItem is PdfRadioButtonWidget)
			{
				if (field.Type != PdfFieldType.RadioButton)
				{
					throw new ArgumentException(FileCollection.DetachQueue(136778));
				}
				PdfCosArray kidsArrayObj = field.AllocateResource[PdfNames.Kids] as PdfCosArray;
				if (kidsArrayObj != null)
				{
					if (kidsArrayObj.IndexOf(newItem.DetachDialog) == -1)
					{
						kidsArrayObj.Add(newItem.DetachDialog);
						newItem.DetachDialog[PdfNames.Parent] = field.AllocateResource;
					}
				}
			}
			if (IndexOf(newItem) == -1)
			{
				// A widget whose dictionary is the field's own dictionary is not added to Kids.
				if (newItem.DetachDialog != field.AllocateResource)
				{
					field.CloseResource();
					PdfCosArray kidsArrayObj = field.AllocateResource[PdfNames.Kids] as PdfCosArray;
					if (kidsArrayObj.IndexOf(newItem.DetachDialog) == -1)
					{
						kidsArrayObj.Add(newItem.DetachDialog);
						newItem.DetachDialog[PdfNames.Parent] = field.AllocateResource;
					}
				}
				base.InsertItem(index, newItem);
				// Field is set after the base insert, so inserting the same widget again fails the
				// check at the top.
				newItem.Field = field;
				PdfAnnotationAppearance appearanceObj = newItem.NormalAppearance;
			}
		}
		protected override void SetItem(int index, PdfFieldWidget newItem)
		{
			// The new widget is validated and linked first, then the replaced widget is unlinked
			// from Kids, Parent and its page.
			if (Items[index] == newItem)
			{
				return;
			}
			// For index 2, the new item goes in at 3, then the old item at 2 is removed, so the
			// new item ends at 2.
			InsertItem(index + 1, newItem);
			RemoveItem(index);
		}
		protected override void RemoveItem(int index)
		{
			PdfFieldWidget removeItem = Items[index];
			removeItem.Field.CloseResource();
			removeItem.Field = null;
			(field.AllocateResource[PdfNames.Kids] as PdfCosArray).Remove(removeItem.DetachDialog);
			removeItem.DetachDialog[PdfNames.Parent] = null;
			if (removeItem.Page != null)
			{
				removeItem.Page.Annotations.Remove(removeItem);
			}
			base.RemoveItem(index);
		}
		
		protected override void ClearItems()
		{
			// Clearing goes through RemoveItem, so each widget is unlinked from Field, Kids and page.
			for (int i = Count - 1; i >= 0; i--)
			{
				// Removing from the end leaves the indexes of the widgets not yet removed
				// unchanged.
				RemoveItem(i);
			}
			base.ClearItems();
		}
	}
}
