/*
 * Keeps an ordered list of form fields in one of two modes, chosen by whether Page is set. The
 * form-level collection has no page; fields enter it through AddField, and removing one takes its
 * widgets off their pages and calls DisableDrive. A page collection adds each field's widgets to
 * the page annotations. It merges a field into a same-named field already on the page or in the
 * document form, and registers new fields with the form. AddItem, ReplaceItem and
 * RemoveItem(field) call the base methods directly and skip all of this.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Forms;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents collection of MivaFen.Forms.PdfField objects.
    /// </summary>
    public class PdfFieldCollection : Collection<PdfField>
    {
		#region Private Members

		private PdfForm m_form;
        private bool m_appearanceLess;

		/// <summary>
		/// When set, the collection is page-bound: InsertItem requires it, AddField refuses it, and
		/// RemoveItem and ClearItems take their page branches.
		/// </summary>
		private PdfPage m_page;
		#endregion

		#region Constructors
		internal PdfFieldCollection(PdfForm form)
		{
			this.m_form = form;
			if (form != null)
			{
				// A missing or non-array Fields entry is replaced by an empty array; with a null
				// form nothing is set up and m_form stays null.
				PdfCosArray fields = form.CosDictionary[PdfNames.Fields] as PdfCosArray;
				if (fields == null)
				{
					fields = new PdfCosArray();
					form.CosDictionary[PdfNames.Fields] = fields;
				}
			}
		}
		#endregion

		#region Internal Properties

        /// <summary>
        /// Gets or sets whether the page rotation is left off widgets that have no rotation.
        /// </summary>
        internal bool AppearanceLess
		{
			get { return m_appearanceLess; }
			set { m_appearanceLess = value; }
		}

		internal PdfPage Page
		{
			get { return m_page; }
			set { m_page = value; }
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Adds PdfField to the collection.
		/// </summary>
		/// <param name="field"></param>
		internal void AddField(PdfField field)
		{
			if (m_page != null)
			{
				throw new InvalidOperationException("Cannot add field to read only collection");
			}

			field.Form = m_form;
            m_form.UpdateOptions(field, field.Name);

            // A duplicate name is skipped, though the field has already been given this form and
            // passed to UpdateOptions; base InsertItem bypasses the page-only override.
            if (this[field.Name] == null)
            {
                base.InsertItem(base.Count, field);
            }
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Inserts new PdfField to the collection at specific position.
		/// </summary>
		/// <param name="index">Index of new field.</param>
		/// <param name="newItem">PdfField to be inserted.</param>
		protected override void InsertItem(int index, PdfField newItem)
		{
			// Public Add and Insert end here, so on a form-level collection they throw.
			if (m_page == null)
			{
				throw new ArgumentException("Inserting field to collection require the collection to be associated with a page.");
			}

			for (int i = 0; i < newItem.Widgets.Count; i++)
			{
				// Rotation 0 counts as unset: on a page rotated 90, a widget at 0 becomes 90
				// unless AppearanceLess is true, while a widget at 180 keeps 180.
				if (newItem.Widgets[i].Rotation == 0)
				{
					if (!m_appearanceLess)
					{
						// copy the rotation of the page to the widget if it does not have rotation
						newItem.Widgets[i].Rotation = m_page.Rotation;
					}
				}

				m_page.Annotations.Add(newItem.Widgets[i]);
			}

            bool flag = false;

            // Same name already on this page: newItem's widgets move to that field and newItem
            // itself is never inserted, because flag stays true.
            if (this[newItem.Name] != null)
            {
                newItem.MergeWidgetIfRequired();
                this[newItem.Name].MergeWidgetIfRequired();

                for (int i = 0; i < newItem.Widgets.Count; i++)
                {
                    newItem.Widgets[i].Field = null;
                    this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
                }

                flag = true;
            }

            if (m_page.Document != null && flag == false)
            {
                // A match in the document form absorbs the widgets and is inserted here in place
                // of newItem; an unknown name is registered in the form through AddField.
                PdfField findf = m_page.Document.Form.Fields[newItem.Name];
                if (findf != null)
                {
                    newItem.MergeWidgetIfRequired();
                    findf.MergeWidgetIfRequired();

                    for (int i = 0; i < newItem.Widgets.Count; i++)
                    {
                        newItem.Widgets[i].Field = null;
                        findf.Widgets.Add(newItem.Widgets[i]);
                    }

                    newItem = findf;
                }
                else
                {
                    m_page.Document.Form.Fields.AddField(newItem);
                }
            }

            if (flag == false)
            {
			    if (base.IndexOf(newItem) == -1)
			    {
				    base.InsertItem(index, newItem);
			    }
            }
		}

		/// <summary>
		/// Removes PdfField from collection at specific position.
		/// </summary>
		/// <param name="index"></param>
		protected override void RemoveItem(int index)
		{
			PdfField field = base[index];

			// Remove all widgets related to this field from the page
			if (m_page != null)
			{
				// Runs backward because widgets are removed while looping; widgets on other pages
				// stay with the field.
				for (int i = field.Widgets.Count - 1; i >= 0; i--)
				{
					if (field.Widgets[i].Page == m_page)
					{
						field.Widgets.Remove(field.Widgets[i]);
					}
				}

				// If field has no widgets from any page, it must be removed from the document.
				if (field.Widgets.Count == 0)
				{
					if (m_page.Document != null)
					{
						// This goes through the form-level branch below for the same field.
						m_page.Document.Form.Fields.Remove(field);
					}
				}
			}
			else
			{
				for (int i = field.Widgets.Count - 1; i >= 0; i--)
				{
					if (field.Widgets[i].Page != null)
					{
						field.Widgets[i].Page.Annotations.Remove(field.Widgets[i]);
					}
				}
				m_form.DisableDrive(field);
			}

			base.RemoveItem(index);
		}

        /// <summary>
        /// Removes all fields from collection.
        /// </summary>
        protected override void ClearItems()
        {
            int fieldsCount = base.Count;

			if (m_page != null)
            {
                // RemoveAt runs the RemoveItem override, so each field's widgets are cleaned up;
                // going from the end keeps indices valid.
                for (int i = fieldsCount - 1; i >= 0; i--)
                {
                    base.RemoveAt(i);
				}
			}
            else
            {
                // Clearing each page's collection runs the page removal logic for their fields
                // before the base clear.
                for (int i = 0; i < m_form.BatchBuildTreeNode.Pages.Count; i++)
                {
                    if (m_form.BatchBuildTreeNode.Pages[i].Fields != null)
                    {
                        m_form.BatchBuildTreeNode.Pages[i].Fields.Clear();
                    }
                }
            }

            base.ClearItems();
        }
        #endregion

		#region Private Methods

		/// <summary>
		/// Drops only the list entry; widgets, pages and form are untouched, and an absent field
		/// does nothing.
		/// </summary>
		internal void RemoveItem(PdfField field)
		{
			int index = base.IndexOf(field);
			if (index != -1)
			{
				base.RemoveItem(index);
			}
		}

		internal void AddItem(PdfField field)
		{
            if (base.IndexOf(field) == -1)
            {
                base.InsertItem(base.Count, field);

                if (m_form != null)
                {
                    field.Form = m_form;
                }
            }
		}

		/// <summary>
		/// Inserts at index only when absent; nothing already at that index is removed.
		/// </summary>
		internal void ReplaceItem(int index, PdfField field)
		{
			if (base.IndexOf(field) == -1)
			{
				base.InsertItem(index, field);
			}
		}

		/// <summary>
		/// Linear search over every field's widgets for one whose OrderMenu equals the given
		/// dictionary; null when none matches.
		/// </summary>
		internal PdfFieldWidget FindWidget(PdfCosDictionary cosDictionary)
		{
			for (int fieldI = 0; fieldI < this.Count; fieldI++)
			{
				PdfFieldWidgetCollection fieldWidgets = this[fieldI].Widgets;

				for (int fwI = 0; fwI < fieldWidgets.Count; fwI++)
				{
					if (fieldWidgets[fwI].OrderMenu == cosDictionary)
					{
						return fieldWidgets[fwI];
					}
				}
			}

			return null;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// First field whose Name matches exactly, case-sensitive, or null.
		/// </summary>
		public PdfField this[string name]
		{
			get
			{
				for (int i = 0; i < base.Count; i++)
				{
					if (base[i].Name == name)
					{
						return base[i];
					}
				}
				return null;
			}
		}
		#endregion

        #region Public Methods
        /// <summary>
        /// Removes PdfField the collection.
        /// </summary>
        /// <param name="name">Name of field to be removed.</param>
        public void Remove(string name)
        {
            PdfField field = this[name];

            if (field != null)
            {
                // Collection.Remove calls the RemoveItem override, so widget and form cleanup
                // runs; an unknown name does nothing.
                base.Remove(field);
            }
        }
		#endregion
    }
}
