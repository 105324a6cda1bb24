/*
 * Keeps a list of PDF form fields that works either for the whole document (no owner page) or for
 * one page (owner page set). Adding to a page list puts each widget on the page as an annotation,
 * merges same-named fields by moving widgets onto the field already present, and registers new
 * fields with the document list through AddDocumentField. Removing from a page drops that page's
 * widgets, while removing from the document drops every widget annotation and the form entry.
 * DetachField and the Attach methods change only the list, without these side effects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Forms;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents collection of PDF form fields.
	/// </summary>
	public class PdfFieldCollection : Collection<PdfField>
	{
		private PdfForm form;
		private bool keepWidgetRotation = false;
		private PdfPage ownerPage = null;
		internal PdfFieldCollection(PdfForm form)
		{
			this.form = form;

			if (form != null)
			{
				PdfCosArray fields = form.CosDictionary[Core.PdfNames.Fields] as PdfCosArray;

				// A missing or non-array Fields entry is replaced by an empty array stored in the
				// form dictionary.
				if (fields == null) //PDF file can be damaged
				{
					fields = new PdfCosArray();
					form.CosDictionary[Core.PdfNames.Fields] = fields;
				}
			}
		}

		internal bool KeepWidgetRotation
		{
			get { return this.keepWidgetRotation; }
			set { this.keepWidgetRotation = value; }
		}

		internal PdfPage OwnerPage
		{
			get { return this.ownerPage; }
			set { this.ownerPage = value; }
		}

		internal void AddDocumentField(PdfField field)
		{
			// Document lists only. The form is always told about the field, but the list skips a
			// name it already holds, and base.InsertItem avoids the page-only check in the
			// override.
			if (this.ownerPage != null)
				throw new InvalidOperationException("This method can be called only for document Fields.");

			field.Form = this.form;
			this.form.AddField(field, field.Name);

			if (this[field.Name] == null)
				base.InsertItem(this.Count, field);
		}

		protected override void InsertItem(int index, PdfField newItem)
		{
			// So a plain Add on the document list throws; document fields come in through
			// AddDocumentField.
			if (this.ownerPage == null)
				throw new ArgumentException("A form field can be added only to the Fields collection of a PdfPage.");

			for (int i = 0; i < newItem.Widgets.Count; i++)
			{
				// Only unrotated widgets take the page rotation: on a page rotated 90, a widget at
				// 0 becomes 90, while one at 270 stays 270.
				if (newItem.Widgets[i].Rotation == 0)
				{
					if (!this.keepWidgetRotation)
						newItem.Widgets[i].Rotation = this.ownerPage.Rotation;
				}

				this.ownerPage.Annotations.Add(newItem.Widgets[i]);
			}

			bool moveWidgets = false;

			// Same name already on this page: the new widgets move to the existing field and the
			// new field is never inserted.
			if (this[newItem.Name] != null)
			{
				newItem.SeparateWidget();
				this[newItem.Name].SeparateWidget();

				for (int i = 0; i < newItem.Widgets.Count; i++)
				{
					newItem.Widgets[i].Field = null;
					this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
				}

				moveWidgets = true;
			}

			// Otherwise a same-named document field takes the widgets and is inserted in the new
			// field's place, or the new field is registered with the document.
			if (this.ownerPage.Document != null && moveWidgets == false)
			{
				PdfField pageField = this.ownerPage.Document.Form.Fields[newItem.Name];

				if (pageField != null)
				{
					newItem.SeparateWidget();
					pageField.SeparateWidget();

					for (int i = 0; i < newItem.Widgets.Count; i++)
					{
						newItem.Widgets[i].Field = null;
						pageField.Widgets.Add(newItem.Widgets[i]);
					}

					newItem = pageField;
				}
				else
					this.ownerPage.Document.Form.Fields.AddDocumentField(newItem);
			}

			if (moveWidgets == false)
			{
				// Stops a double entry when the reused document field is already in this page
				// list.
				if (this.IndexOf(newItem) == -1)
					base.InsertItem(index, newItem);
			}
		}

		protected override void RemoveItem(int index)
		{
			PdfField field = this[index];

			if (this.ownerPage != null) //Page Field
			{
				// Walks backwards so removals do not shift indexes not yet visited.
				for (int i = field.Widgets.Count - 1; i >= 0; i--)
				{
					if (field.Widgets[i].Page == this.ownerPage)
						field.Widgets.Remove(field.Widgets[i]);
				}

				// The document keeps the field while another page still holds one of its widgets.
				if (field.Widgets.Count == 0)
				{
					if (this.ownerPage.Document != null)
						this.ownerPage.Document.Form.Fields.Remove(field);
				}
			}
			else //Document Field
			{
				for (int i = field.Widgets.Count - 1; i >= 0; i--)
					field.Widgets[i].Page.Annotations.Remove(field.Widgets[i]);

				this.form.RemoveField(field);
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			int count = this.Count;

			if (this.ownerPage != null)
			{
				for (int i = count - 1; i >= 0; i--)
					this.RemoveAt(i);
			}
			else
			{
				// Clearing each page list goes through its RemoveItem, which also removes the
				// document fields whose widgets are all gone.
				for (int i = 0; i < this.form.Document.Pages.Count; i++)
				{
					if (this.form.Document.Pages[i].Fields != null)
						this.form.Document.Pages[i].Fields.Clear();
				}
			}

			base.ClearItems();
		}

		internal void DetachField(PdfField field)
		{
			// Changes the list only; the form and page annotations are left as they are.
			int index = this.IndexOf(field);

			if (index != -1)
				base.RemoveItem(index);
		}

		internal void AttachField(PdfField field)
		{
			if (this.IndexOf(field) == -1)
			{
				base.InsertItem(this.Count, field);
				field.Form = this.form;
			}
		}

		internal void AttachFieldAt(int index, PdfField field)
		{
			if (this.IndexOf(field) == -1)
				base.InsertItem(index, field);
		}

		internal PdfFieldWidget FindWidget(PdfCosDictionary widgetDictionary)
		{
			for (int i = 0; i < this.Count; i++)
			{
				PdfFieldWidgetCollection widgets = this[i].Widgets;

				for (int j = 0; j < widgets.Count; j++)
				{
					// Matches by reference to the widget's dictionary, not by content.
					if (widgets[j].CosAnnotation == widgetDictionary)
						return widgets[j];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets field with the specified name. Case sensitive.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		public PdfField this[string name]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					// Returns the first field with an equal name, or null when none matches.
					if (base[i].Name == name)
						return base[i];
				}

				return null;
			}
		}

		public void Remove(string name)
		{
			PdfField field = this[name];

			// An unknown name does nothing; a found field goes through RemoveItem with its side
			// effects.
			if (field != null)
				this.Remove(field);
		}
	}
}
