using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a collection of pdf form fields.
	/// </summary>
	public class PdfFieldCollection : Collection<PdfField>
	{
		#region constructors

		internal PdfFieldCollection(PdfForm form)
		{
			m_formInstance = form;

			if (form != null)
			{
				PdfCosArray fieldArray = form.CosDictionary[PdfNames.Fields] as PdfCosArray;

				if (fieldArray == null)
				{
					fieldArray = new PdfCosArray();
					form.CosDictionary[PdfNames.Fields] = fieldArray;
				}
			}
		}

		#endregion


		#region properties

		internal bool PreserveRotation
		{
			get { return m_preserveRotation; }
			set { m_preserveRotation = value; }
		}

        internal PdfPage PageLocked
		{
			get { return m_pdfPageInstance; }
			set { m_pdfPageInstance = value; }
		}

		#endregion

		#region public methods

        internal void Inserted(PdfField field)
		{
            // Inserted targets only the form's list; a page's list must take fields through
            // InsertItem.
            if (PageLocked != null)
			{
				throw new InvalidOperationException(MivaFen.ExceptionMessages.FormFieldCollectionInvalidOperation);
			}

			field.Form = m_formInstance;
			m_formInstance.RemoveName(field);

			// A field whose name is already listed is not added again.
			if (this[field.Name] == null)
			{
				base.InsertItem(this.Count, field);
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Inserts a new field at a specified index.
		/// </summary>
		/// <param name="index">Index of the element.</param>
		/// <param name="newItem">Field to be inserted.</param>
        protected override void InsertItem(int index, PdfField newItem)
		{
            // The same class serves two roles: with PageLocked set it is a page's field list and
            // public inserts go through here; with it null it is the form's list, which is filled
            // only by Inserted and the other internal helpers.
            if (PageLocked == null)
			{
				throw new System.ArgumentException(MivaFen.ExceptionMessages.FormFieldCollectionInvalidOperation);
			}

			for (int i = 0; i < newItem.Widgets.Count; i++)
			{
				// A widget rotation of zero is read as unset and takes the page rotation unless
				// PreserveRotation is on.
				if (newItem.Widgets[i].Rotation == 0 && !PreserveRotation)
				{
                    newItem.Widgets[i].Rotation = PageLocked.Rotation;
				}

				PageLocked.Annotations.Add(newItem.Widgets[i]);
			}

			bool added = false;

			// A field whose name already exists on this page absorbs the new widgets instead of
			// being listed twice; the new field object is dropped from both lists.
			if (this[newItem.Name] != null)
			{
				newItem.CloseResource();
				this[newItem.Name].CloseResource();

				for (int i = 0; i < newItem.Widgets.Count; i++)
				{
					newItem.Widgets[i].Field = null;
					this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
				}
				added = true;
			}

            if (PageLocked.Document != null && !added)
			{
                // Merge into the document's same-named field so one name maps to one field across
                // pages; the page then lists that shared field rather than the new one.
                PdfField df = PageLocked.Document.Form.Fields[newItem.Name];
				if (df != null)
				{
					newItem.CloseResource();
					df.CloseResource();

					for (int i = 0; i < newItem.Widgets.Count; i++)
					{
						newItem.Widgets[i].Field = null;
						df.Widgets.Add(newItem.Widgets[i]);
					}
					newItem = df;
				}
				else
				{
                    // A name new to the document is also registered in the form's list, so both
                    // lists hold the same field object.
                    PageLocked.Document.Form.Fields.Inserted(newItem);
				}
			}

			if (!added)
			{
				// After merging, newItem may already be on this page, so the check keeps it from
				// appearing twice.
				if (IndexOf(newItem) == -1)
				{
					base.InsertItem(index, newItem);
				}
			}
		}

		/// <summary>
		/// Removes item at a specified index
		/// </summary>
		/// <param name="index">Index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfField field = Items[index];

            if (PageLocked != null)
			{
                // Walks backwards because matching widgets are removed from the list being walked.
                for (int i = field.Widgets.Count - 1; i >= 0; i--)
				{
                    if (field.Widgets[i].Page == PageLocked)
					{
						field.Widgets.Remove(field.Widgets[i]);
					}
				}

				// The field leaves the document only once no page keeps any of its widgets;
				// otherwise other pages still use it.
				if (field.Widgets.Count == 0)
				{
                    if (PageLocked.Document != null)
					{
                        bool res = PageLocked.Document.Form.Fields.Remove(field);
					}
				}
			}
			else
			{
				// Removing from the form's list takes every widget off whatever page holds it.
				for (int i = field.Widgets.Count - 1; i >= 0; i--)
				{
                    if (field.Widgets[i].Page != null)
					{
                        bool res = field.Widgets[i].Page.Annotations.Remove(field.Widgets[i]);
					}
				}
				m_formInstance.RemoveNameFromCatalogCount(field);
			}

			base.RemoveItem(index);
		}

		/// <summary>
		/// Clears all the fields.
		/// </summary>
		protected override void ClearItems()
		{
            int count = base.Count;

            if (PageLocked != null)
            {
                // Each RemoveAt runs RemoveItem, so widgets on this page are detached one field at
                // a time.
                for (int i = count - 1; i >= 0; i--)
                {
                    base.RemoveAt(i);
                }
            }
            else
            {
                // Clearing the form clears each page's field list, which removes the widgets from
                // the pages.
                for (int i = 0; i < m_formInstance.m_pdfCosDocumentInstance.Pages.Count; i++)
                {
                    if (m_formInstance.m_pdfCosDocumentInstance.Pages[i].Fields != null)
                    {
                        m_formInstance.m_pdfCosDocumentInstance.Pages[i].Fields.Clear();
                    }
                }
            }
			base.ClearItems();
		}

		#endregion


		#region internal methods

		/// <summary>
		/// Called after a new field is removed from the collection.
		/// </summary>
		/// <param name="field">Form field that was removed.</param>
		internal void Removed(PdfField field)
		{
			int i = IndexOf(field);
			if (i != -1)
			{
				base.RemoveItem(i);
			}
		}

		/// <summary>
		/// Called after a new field is inserted into the collection.
		/// </summary>
		/// <param name="field">Form field that was inserted.</param>
		internal void InsertedPlugin(PdfField field)
		{
			if (this.IndexOf(field) == -1)
			{
				base.InsertItem(this.Count, field);

				if (m_formInstance != null)
				{
					field.Form = m_formInstance;
				}
			}
		}

		/// <summary>
		/// Inserts a field at a specified index if it is not yet in the collection.
		/// </summary>
		/// <param name="index">Index of the element.</param>
		/// <param name="field">Form field that was inserted.</param>
		internal void InsertedParent(int index, PdfField field)
		{
			if (this.IndexOf(field) == -1)
			{
				base.InsertItem(index, field);
			}
		}

        internal PdfFieldWidget Resolve(MivaFen.Core.Cos.PdfCosDictionary addressInstance)
		{
			for (int i = 0; i < this.Count; i++)
			{
				PdfFieldWidgetCollection fieldWidgets = this[i].Widgets;
				for (int j = 0; j < fieldWidgets.Count; j++)
				{
					// Matches by reference on the dictionary object, not by its contents.
					if (fieldWidgets[j].CosDictionary == addressInstance)
					{
						return fieldWidgets[j];
					}
				}
			}
			return null;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets a reference to the PdfField within the collection with the specified field name.
		/// </summary>
		public PdfField this[string name]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					// Returns the first field with that name; null when none matches.
					if (this[i].Name == name)
					{
						return this[i];
					}
				}
				return null;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Removes the PdfField with the specified field name.
		/// </summary>
		/// <param name="name">The name of the field to remove.</param>
		public void Remove(String name)
		{
			PdfField item = this[name];
			if (item != null)
			{
				this.Remove(item);
			}
		}

		#endregion

		#region private fields

		PdfForm m_formInstance;
        bool m_preserveRotation = false;
        PdfPage m_pdfPageInstance;

		#endregion
	}
}
