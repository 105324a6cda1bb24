/*
 * Keeps a list of visual field wrappers in step with a page's own field list and with the page's
 * visual annotations. The constructor wraps each underlying field through PdfVisualField.Create
 * and, when an annotation collection is given, offers each field's widgets to it through
 * ReplaceWithWidget. Later inserts, removals and clears go through the overrides below, which
 * change this list first and then mirror the change into m_Page.Page.Fields and
 * m_Page.VisualAnnotations. A collection built with a null page, as the form-level one is, rejects
 * inserts and does nothing on clear.
 */
namespace MivaFen.View.Forms
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents collection of visual fields.
    /// </summary>
    public class PdfVisualFieldCollection : System.Collections.ObjectModel.Collection<PdfVisualField>
    {
        /// <summary>
        /// Page whose field list and visual annotations are mirrored; null for a collection not
        /// bound to a page.
        /// </summary>
        PdfVisualPage m_Page;
        /// <summary>
        /// Underlying field collection this list was built from.
        /// </summary>
        MivaFen.Forms.PdfFieldCollection m_Fields;

        internal PdfVisualFieldCollection(PdfVisualPage page, MivaFen.Forms.PdfFieldCollection collection, Annotations.PdfVisualAnnotationCollection visualCollection)
            : base()
        {
            this.m_Page = page;
            this.m_Fields = collection;
            for (int i = 0; i < collection.Count; i++)
            {
                PdfVisualField field = PdfVisualField.Create(collection[i]);
                // base.InsertItem is called directly so the override below does not insert the
                // field into the page a second time.
                base.InsertItem(i, field);
                if (visualCollection != null)
                {
                    for (int j = 0; j < field.VisualWidgets.Count; j++)
                    {
                        // Each widget of the field is offered to the annotation collection, which
                        // may swap it in for an entry already there.
                        bool added = visualCollection.ReplaceWithWidget(field.VisualWidgets[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts item.
        /// </summary>
        /// <param name="index">Insert position.</param>
        /// <param name="item">Item.</param>
        protected override void InsertItem(int index, PdfVisualField item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            // Inserting needs a page, because every insert is mirrored into the page's field list.
            if (m_Page == null)
            {
                throw new System.InvalidOperationException("The collection is not bound to a page.");
            }

            base.InsertItem(index, item);
            // The page list may be shorter than this one, so the index is clamped to an append;
            // e.g. inserting at 5 when the page holds 3 fields inserts there at 3.
            if (index > m_Page.Page.Fields.Count)
            {
                index = m_Page.Page.Fields.Count;
            }
            m_Page.Page.Fields.Insert(index, item.Field);

            // The inserted field is looked up again by name; if the lookup yields another object,
            // the visual field is re-pointed at it and its widgets are swapped into the page's
            // annotations.
            MivaFen.Forms.PdfField field = m_Page.Page.Fields[item.Field.Name];

            if (!object.ReferenceEquals(field, item.Field))
            {
                item.Field = field;
                for (int i = 0; i < item.VisualWidgets.Count; i++)
                {
                    if (m_Page.VisualAnnotations.ReplaceWithWidget(item.VisualWidgets[i]))
                    {
                            if (m_Page.Document != null)
                            {
                                Dictionary<Annotations.PdfVisualAnnotation, int> visualAnnotation = new Dictionary<Annotations.PdfVisualAnnotation, int>() { { item.VisualWidgets[i], index } };
                                // Each successful swap is reported as WidgetReplaced, carrying the
                                // widget with the clamped index and the page's position in the
                                // document.
                                m_Page.Document.ProcessDocumentChange(new Wpf.AnnotationChange(Wpf.DocumentChangeType.WidgetReplaced, visualAnnotation, m_Page, m_Page.Document.Pages.IndexOf(m_Page)), null);
                            }
                    }
                }
            }

            // Widgets not yet among the page's annotations are added; with AttachControls set,
            // their appearance is created first.
            for (int i = 0; i < item.VisualWidgets.Count; i++)
            {
                if (!m_Page.VisualAnnotations.Contains(item.VisualWidgets[i]))
                {
                    if (item.AttachControls)
                    {
                        item.VisualWidgets[i].Annotation.CreateAppearance(true);
                    }
                    m_Page.VisualAnnotations.Add(item.VisualWidgets[i]);

                }
            }
        }

        /// <summary>
        /// Removes item at specified position.
        /// </summary>
        /// <param name="index">Remove position.</param>
        protected override void RemoveItem(int index)
        {
            // Read before base.RemoveItem drops it from this list.
            PdfVisualField field = this[index];

            base.RemoveItem(index);
            // The field is looked up in the page's list, since its position there may differ.
            int fieldIndex = m_Page.Page.Fields.IndexOf(field.Field);
            // If the field is not found in the page's list, the same index as in this list is
            // removed.
            m_Page.Page.Fields.RemoveAt(fieldIndex >= 0 ? fieldIndex : index);

            // All of the field's widgets leave the page's annotations in one call.
            m_Page.VisualAnnotations.Remove(field.VisualWidgets);

        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        protected override void ClearItems()
        {
            // Widgets are gathered before base.ClearItems empties the list; only those whose
            // VisualPage is this page are collected, so widgets placed on other pages are not
            // passed to this page's annotations.
            System.Collections.Generic.List<PdfVisualFieldWidget> removeAnnotations = new System.Collections.Generic.List<PdfVisualFieldWidget>();
            if (m_Page != null)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    for (int k = 0; k < this[i].VisualWidgets.Count; k++)
                    {
                        if (object.ReferenceEquals(this.Items[i].VisualWidgets[k].VisualPage, m_Page))
                        {
                            removeAnnotations.Add(this.Items[i].VisualWidgets[k]);
                        }
                    }

                }
                base.ClearItems();


                // The whole page field list is cleared, not only the fields this list held.
                m_Page.Page.Fields.Clear();
                m_Page.VisualAnnotations.Remove(removeAnnotations);
            }
        }
    }
}
