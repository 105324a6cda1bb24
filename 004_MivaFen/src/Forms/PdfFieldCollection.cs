/*
 * Holds PdfField objects in one of two roles: a form-level list when FormPage is null, and a
 * page-level list when FormPage is set. The public Collection add methods work only on a page
 * list. There, InsertItem puts each widget into the page's annotations and merges a field whose
 * name is already known into the existing field. The form list is filled through RegisterField and
 * the AttachField, InsertField and DetachField helpers, which call the base methods and skip that
 * logic. Removal and clearing also differ by role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents form fields collection.
    /// </summary>
    public class PdfFieldCollection : Collection<PdfField>
    {
        PdfForm m_form;
        bool m_suppressUpdate;
        PdfPage m_formPage;

        internal PdfFieldCollection(PdfForm form)
        {
            // Ensures the form dictionary has a Fields array, creating an empty one if absent; a
            // null form skips this.
            m_form = form;

            if (form != null)
            {
                PdfCosArray array = form.CosDictionary[PdfNames.Fields] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    form.CosDictionary[PdfNames.Fields] = array;
                }
            }
        }

        internal bool SuppressUpdate
        {
            get { return m_suppressUpdate; }
            set { m_suppressUpdate = value; }
        }

        internal PdfPage FormPage
        {
            get { return m_formPage; }
            set { m_formPage = value; }
        }

        internal void RegisterField(PdfField field)
        {
            // Only a form-level list accepts registration. The field gets this form and
            // SplitTextFile runs before insertion. The base method adds it only if no listed field
            // has the same name, so a duplicate name is not listed twice.
            if (m_formPage != null)
                throw new InvalidOperationException("Cannot change field without attached form.");

            field.Form = this.m_form;
            this.m_form.SplitTextFile(field, field.Name);

            if (this[field.Name] == null)
                base.InsertItem(base.Count, field);
        }

        protected override void InsertItem(int index, PdfField newItem)
        {
            // Rejects every insert on a form-level list, which is how public Add and Insert are
            // limited to page lists.
            if (m_formPage == null)
                throw new ArgumentException("Only internal code could add fields to collection.");

            for (int i = 0; i < newItem.Widgets.Count; i++)
            {
                // A widget with rotation 0 takes the page rotation unless SuppressUpdate is on.
                // Every widget then goes into the page annotations, even when the field is merged
                // below.
                if (newItem.Widgets[i].Rotation == 0 && !m_suppressUpdate)
                    newItem.Widgets[i].Rotation = m_formPage.Rotation;

                m_formPage.Annotations.Add(newItem.Widgets[i]);
            }

            bool isRequiredUpdated = false;

            // A field of the same name already on this page absorbs the new widgets after both
            // fields are split, and the new field is not inserted.
            if (this[newItem.Name] != null)
            {
                newItem.SplitWidget();
                this[newItem.Name].SplitWidget();

                for (int i = 0; i < newItem.Widgets.Count; i++)
                {
                    newItem.Widgets[i].Field = null;
                    this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
                }

                isRequiredUpdated = true;
            }

            // Otherwise the document form is checked. An existing field there absorbs the widgets
            // and becomes the item inserted here, while a new name is registered with the form.
            if (m_formPage.Document != null && isRequiredUpdated == false)
            {
                PdfField newField = m_formPage.Document.Form.Fields[newItem.Name];

                if (newField != null)
                {
                    newItem.SplitWidget();
                    newField.SplitWidget();

                    for (int i = 0; i < newItem.Widgets.Count; i++)
                    {
                        newItem.Widgets[i].Field = null;
                        newField.Widgets.Add(newItem.Widgets[i]);
                    }

                    newItem = newField;
                }
                else
                {
                    m_formPage.Document.Form.Fields.RegisterField(newItem);
                }
            }

            if (isRequiredUpdated == false)
            {
                // The IndexOf check keeps the same field from being listed twice on this page.
                if (base.IndexOf(newItem) == -1)
                    base.InsertItem(index, newItem);
            }
        }

        protected override void RemoveItem(int index)
        {
            // On a page list, the field loses only its widgets on this page; once it has none, it
            // is also removed from the document form, which runs the form-level branch. On the
            // form list, each widget with a page is taken off that page's annotations before
            // AttachDatabase runs. In both cases the field leaves this list last.
            PdfField removedField = base[index];

            if (m_formPage != null)
            {
                // Counting down keeps indexes valid while widgets are removed.
                for (int i = removedField.Widgets.Count - 1; i >= 0; i--)
                {
                    if (removedField.Widgets[i].Page == m_formPage)
                    {
                        bool success = removedField.Widgets.Remove(removedField.Widgets[i]);
                    }
                }

                if (removedField.Widgets.Count == 0 && m_formPage.Document != null)
                {
                    m_formPage.Document.Form.Fields.Remove(removedField);
                }
            }
            else
            {
                for (int i = removedField.Widgets.Count - 1; i >= 0; i--)
                {
                    if (removedField.Widgets[i].Page != null)
                    {
                        bool success = removedField.Widgets[i].Page.Annotations.Remove(removedField.Widgets[i]);
                    }
                }

                m_form.AttachDatabase(removedField);
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // A page list removes fields one by one from the end so that RemoveItem runs for each.
            // The form list instead clears every page's Fields list, then drops its own items
            // without per-item removal.
            int itemsCount = base.Count;

            if (m_formPage != null)
            {
                for (int i = itemsCount - 1; i >= 0; i--)
                {
                    base.RemoveAt(i);
                }
            }
            else
            {
                for (int i = 0; i < m_form.RemoveStream.Pages.Count; i++)
                {
                    if (m_form.RemoveStream.Pages[i].Fields != null)
                        m_form.RemoveStream.Pages[i].Fields.Clear();
                }
            }

            base.ClearItems();
        }

        internal void DetachField(PdfField field)
        {
            // These helpers use the base methods directly, so no widget, page or form bookkeeping
            // happens. AttachField and InsertField skip a field that is already present.
            int index = base.IndexOf(field);

            if (index != -1)
            {
                base.RemoveItem(index);
            }
        }

        internal void AttachField(PdfField field)
        {
            int index = base.IndexOf(field);

            if (index == -1)
            {
                base.InsertItem(base.Count, field);

                if (m_form != null)
                {
                    field.Form = m_form;
                }
            }
        }

        internal void InsertField(int index, PdfField field)
        {
            if (base.IndexOf(field) == -1)
            {
                base.InsertItem(index, field);
            }
        }

        internal PdfFieldWidget FindWidget(PdfCosDictionary widget)
        {
            // Searches every field's widgets for one whose GenerateTreeNode == the given
            // dictionary and returns the first match, or null.
            for (int i = 0; i < base.Count; i++)
            {
                var items = base[i].Widgets;

                for (int j = 0; j < items.Count; j++)
                {
                    if (items[j].GenerateTreeNode == widget)
                        return items[j];
                }
            }

            return null;
        }

        #region Public methods and properties

        /// <summary>
        /// Gets field by its name.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <returns>Field object or null, if not exists.</returns>
        public PdfField this[string name]
        {
            get
            {
                // Linear search that returns the first field whose Name equals the given string,
                // or null.
                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].Name == name)
                        return base[i];
                }

                return null;
            }
        }

        public void Remove(string name)
        {
            // Unknown names are ignored; otherwise base.Remove goes through the RemoveItem
            // override.
            PdfField item = this[name];
            if (item != null)
            {
                var success = base.Remove(item);
            }
        }
        #endregion
    }
}
