/*
 * Keeps a list of form fields in one of two modes. When Page is set, the list belongs to a page.
 * When Page is null, it is the document form's list. On a page list, inserting a field adds its
 * widgets to the page's annotations. If a field with the same name already exists, on this page or
 * in the document form, the widgets are merged into that field. Otherwise the new field is
 * registered in the document list through RebuildField. Removal and clearing follow the same
 * split: page lists drop only their own widgets, while the document list takes widgets off every
 * page and detaches the field from the form. The Internal methods change the list directly and
 * skip all of this.
 */
namespace MivaFen.Forms
{
    using Core;
    using Core.Cos;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents collection of PdfField objects.
    /// </summary>
    public class PdfFieldCollection : Collection<PdfField>
    {
        #region Fields

        /// <summary>
        /// Null for a page list; for the document list, the form used by RebuildField, RemoveItem
        /// and ClearItems.
        /// </summary>
        private PdfForm _form;
        private bool _isPdfInputFieldAutoAppearanceMode;
        /// <summary>
        /// Null marks this as the document list; when set, insertion is allowed and removal only
        /// affects widgets on this page.
        /// </summary>
        private PdfPage _page;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A null form is accepted and leaves the COS dictionary untouched.
        /// </summary>
        internal PdfFieldCollection(PdfForm form)
        {
            _form = form;

            if (form != null)
            {
                // If the Fields entry is missing or is not a PdfCosArray, an empty array is stored
                // in its place.
                PdfCosArray fieldsCosArray = form.CosDictionary[PdfNames.Fields] as PdfCosArray;

                if (fieldsCosArray == null)
                {
                    fieldsCosArray = new PdfCosArray();
                    form.CosDictionary[PdfNames.Fields] = fieldsCosArray;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// When true, InsertItem leaves a widget's zero rotation alone instead of copying the page
        /// rotation.
        /// </summary>
        internal bool IsPdfInputFieldAutoAppearanceMode
        {
            get { return _isPdfInputFieldAutoAppearanceMode; }
            set { _isPdfInputFieldAutoAppearanceMode = value; }
        }

        internal PdfPage Page
        {
            get { return _page; }
            set { _page = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Registers a field in the document list. Calling it on a page list throws.
        /// </summary>
        internal void RebuildField(PdfField field)
        {
            if (_page != null)
                throw new InvalidOperationException("This method can be called only for document Fields.");

            field.Form = _form;
            // Clears the form's existing registration under this name before the field is re-added
            // below.
            _form.RemoveField(field, field.Name);

            // Appends the field only if no field of the same name is listed, so names stay unique
            // here.
            if (this[field.Name] == null)
                base.InsertItem(base.Count, field);
        }

        /// <summary>
        /// Inserts new PdfField into the collection.
        /// </summary>
        /// <param name="index">The index, index counts from zero, where new field should be inserted.</param>
        /// <param name="newItem">The field to insert.</param>
        protected override void InsertItem(int index, PdfField newItem)
        {
            if (_page == null)
                throw new ArgumentException("A form field can be added only to the Fields collection of a PdfPage.");

            for (int i = 0; i < newItem.Widgets.Count; i++)
            {
                // A widget with rotation 0 takes the page's rotation, so on a page rotated 90 it
                // gets 90.
                if (newItem.Widgets[i].Rotation == 0 && !_isPdfInputFieldAutoAppearanceMode)
                    newItem.Widgets[i].Rotation = _page.Rotation;

                _page.Annotations.Add(newItem.Widgets[i]);
            }

            bool isExistingField = false;

            // A field of the same name already on this page absorbs the new widgets, and the new
            // field object is not listed.
            if (this[newItem.Name] != null)
            {
                newItem.BuildAction();
                this[newItem.Name].BuildAction();

                for (int i = 0; i < newItem.Widgets.Count; i++)
                {
                    // The widget is unlinked from the incoming field before it joins the existing
                    // field's widgets.
                    newItem.Widgets[i].Field = null;
                    this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
                }

                isExistingField = true;
            }

            // Without an owning document, the field is only listed on the page.
            if (_page.Document != null && isExistingField ==false)
            {
                PdfField field2 = _page.Document.Form.Fields[newItem.Name];

                if (field2 != null)
                {
                    newItem.BuildAction();
                    field2.BuildAction();

                    for (int i = 0; i < newItem.Widgets.Count; i++)
                    {
                        newItem.Widgets[i].Field = null;
                        field2.Widgets.Add(newItem.Widgets[i]);
                    }
                    // From here on the document's field is what gets listed on this page.
                    newItem = field2;
                }
                else
                    _page.Document.Form.Fields.RebuildField(newItem);
            }

            if (isExistingField ==false)
            {
                // The IndexOf check stops a merged document field from being listed twice on the
                // page.
                if (base.IndexOf(newItem) == -1)
                    base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Removes PdfField from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the field to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfField field = this[index];

            if (_page != null)
            {
                // Runs backwards because removing a widget shifts the indices of the ones after
                // it.
                for (int i = field.Widgets.Count - 1; i >= 0; i--)
                {
                    if (field.Widgets[i].Page == _page)
                        field.Widgets.Remove(field.Widgets[i]);
                }

                // The field leaves the document list only when no widgets remain on any page.
                if (field.Widgets.Count == 0)
                {
                    if (_page.Document != null)
                        _page.Document.Form.Fields.Remove(field);
                }
            }
            else
            {
                // In the document list, every widget is taken off whatever page it is on before
                // the field is detached.
                for (int i = field.Widgets.Count - 1; i >= 0; i--)
                {
                    if (field.Widgets[i].Page != null)
                        field.Widgets[i].Page.Annotations.Remove(field.Widgets[i]);
                }

                _form.DetachField(field);
            }

            base.RemoveItem(index);
        }

        /// <summary>
        /// Clears all the items of PdfField from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            int count = base.Count;

            // Removes from the end so each RemoveItem call still finds a valid index.
            if (_page != null)
            {
                for (int i = count - 1; i >= 0; i--)
                    RemoveItem(i);
            }
            else
            {
                // Clearing every page's list leads each page to remove its fields from this
                // document list through RemoveItem.
                for (int i = 0; i < _form.Document.Pages.Count; i++)
                {
                    if (_form.Document.Pages[i].Fields != null)
                        _form.Document.Pages[i].Fields.Clear();
                }
            }
            base.ClearItems();
        }

        /// <summary>
        /// Removes without the widget and form handling in RemoveItem; does nothing if the field is
        /// not listed.
        /// </summary>
        internal void RemoveInternal(PdfField field)
        {
            int insertPointIndex = base.IndexOf(field);

            if (insertPointIndex != -1)
                base.RemoveItem(insertPointIndex);
        }

        /// <summary>
        /// Skips duplicates, and attaches the form only when the field is newly added.
        /// </summary>
        internal void AddInternal(PdfField field)
        {
            if (base.IndexOf(field) == -1)
            {
                base.InsertItem(base.Count, field);

                if (_form != null)
                    field.Form = _form;
            }
        }

        internal void InsertInternal(int index, PdfField field)
        {
            if (base.IndexOf(field) == -1)
                base.InsertItem(index, field);
        }

        /// <summary>
        /// Matches widgets by reference to their COS dictionary and returns the first hit, or null.
        /// </summary>
        internal PdfFieldWidget Find(PdfCosDictionary dict)
        {
            for (int i = 0; i < base.Count; i++)
            {
                PdfFieldWidgetCollection widgets = base[i].Widgets;

                for (int j = 0; j < widgets.Count; j++)
                {
                    if (widgets[j].CosDictionary == dict)
                        return widgets[j];
                }
            }

            return null;
        }

        #endregion Methods

        #region Indexers
        /// <summary>
        /// Returns PdfField by specified name.
        /// </summary>
        /// <param name="name">The name of the field to search for.</param>
        /// <returns>The PdfField with specified name, that was found in collection.</returns>
        public PdfField this[string name]
        {
            get
            {
                // Linear search that returns the first field with an exact name match, or null.
                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].Name == name)
                        return base[i];
                }

                return null;
            }
        }
        #endregion Indexers

        #region Remove
        /// <summary>
        /// Removes the field with the specified name.
        /// </summary>
        /// <param name="name">name to find and remove</param>
        public void Remove(string name)
        {
            PdfField field = this[name];

            if (field != null)
                this.Remove(field);
        }
        #endregion Remove
    }
}
