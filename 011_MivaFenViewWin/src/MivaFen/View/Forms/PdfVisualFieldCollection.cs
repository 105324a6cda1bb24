/*
 * Keeps a page's list of visual field wrappers in step with the page's own field list and its
 * visual annotation collection. The constructor wraps each existing field through
 * PdfVisualField.SelectSolution and fills the list with base.InsertItem, so loading skips the
 * overridden InsertItem and re-adds nothing to the page. Later inserts, removals and clears go
 * through the overrides, which change the page's field list and add or remove the fields' widgets
 * in visualPage.VisualAnnotations alongside this list.
 */
using System;
using System.Collections.Generic;
using MivaFen.Forms;
using MivaFen.Annotations;
using System.Collections.ObjectModel;
using MivaFen.View.Annotations;
using MivaFen.View.Win;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the collection of field objects.    
    /// </summary>
    public class PdfVisualFieldCollection : Collection<PdfVisualField>
    {

        /// <summary>
        /// May be null, as when the collection is built for a whole form; ClearItems then does
        /// nothing.
        /// </summary>
        private PdfVisualPage visualPage;

        private PdfFieldCollection fieldCollection;        

        internal PdfVisualFieldCollection(PdfVisualPage visualPage, PdfFieldCollection fieldCollection, PdfVisualAnnotationCollection allVisualAnnotations)
        {
            this.visualPage = visualPage;
            this.fieldCollection = fieldCollection;
 
            for (int i = 0; i < fieldCollection.Count; i++)
            {
                PdfVisualField visualField = PdfVisualField.SelectSolution(fieldCollection[i]);

                base.InsertItem(i, visualField);

                for (int j = 0; j < visualField.VisualWidgets.Count; j++)
                {
                   allVisualAnnotations.DisconnectMemory(visualField.VisualWidgets[j]);
                }

            }
        }

        /// <summary>
        /// Inserts new field at specified position and adds it to underlying collection.
        /// </summary>
        /// <param name="index">Insert position index.</param>
        /// <param name="item">Field to insert and add.</param>
        /// <exception cref="ArgumentNullException">Item to insert is null.</exception>
        protected override void InsertItem(int index, PdfVisualField item)
        {
            if (item == null) throw new ArgumentNullException(DatabaseDesigner.ConnectActivity(86));           

            base.InsertItem(index, item);

            // This list has already taken the item at the given index, but the page's list clamps
            // a position past its end to its count; with 3 page fields, an insert at 5 appends at
            // 3.
            if (index > visualPage.Page.Fields.Count) index = visualPage.Page.Fields.Count;

            visualPage.Page.Fields.Insert(index, item.Field);
            // If the page's list returns a different field object under this name, the wrapper is
            // rebound to that field, which rebuilds VisualWidgets from that field's widgets.
            PdfField assignedDocumentField = visualPage.Page.Fields[item.Field.Name];
            if (assignedDocumentField != item.Field)
            {
                item.Field = assignedDocumentField;
                int i;
                for(i =0; i < item.VisualWidgets.Count; i++)
                {
                    // A PdfVisualFieldWidget for which DisconnectMemory returns true sends a
                    // userDataCollection PartitionLoader, but only when the page has a
                    // GenerateToolbar; it maps the widget to the clamped index and carries the
                    // page and its position in GenerateToolbar.Pages.
                    if (visualPage.VisualAnnotations.DisconnectMemory(item.VisualWidgets[i]))
                    {
                        if (visualPage.GenerateToolbar != null)
                        {
                            Dictionary<PdfVisualAnnotation, int> annotationIndexes = new Dictionary<PdfVisualAnnotation, int>
                            {
                                [item.VisualWidgets[i]] = index
                            };

                            visualPage.GenerateToolbar.FindSolution(new PartitionLoader(PartitionDesigner.userDataCollection,
                                                                                       annotationIndexes,
                                                                                       visualPage,
                                                                                       visualPage.GenerateToolbar.Pages.IndexOf(visualPage)), null);
                        }
                    }
                }
            }

            // A widget already in the page's annotation collection is not added twice; a new one
            // gets its appearance created first when RegisterClient is set.
            for (int i = 0; i < item.VisualWidgets.Count; i++)
            {
                if(!visualPage.VisualAnnotations.Contains(item.VisualWidgets[i]))
                {
                    if(item.RegisterClient) item.VisualWidgets[i].Annotation.CreateAppearance(true);
                    visualPage.VisualAnnotations.Add(item.VisualWidgets[i]);
                }
            }
        }

        /// <summary>
        /// Removes field at specified position.
        /// </summary>
        /// <param name="index">Remove position index.</param>        
        protected override void RemoveItem(int index)
        {
            PdfVisualField fieldToRemove = this[index];
            base.RemoveItem(index);
            // The field is looked up in the page's list, since its position there may differ.
            int fieldIndex = visualPage.Page.Fields.IndexOf(fieldToRemove.Field);
            // If the field is not found in the page's list, the same index as in this list is
            // removed.
            visualPage.Page.Fields.RemoveAt(fieldIndex >= 0 ? fieldIndex : index);

            visualPage.VisualAnnotations.Remove(fieldToRemove.VisualWidgets);
        }

        /// <summary>
        /// Removes all elements from collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Widgets are gathered before base.ClearItems empties Items, and only those whose
            // VisualPage is this page, so widgets shown on other pages stay.
            List<PdfVisualFieldWidget> removePageWidgets = new List<PdfVisualFieldWidget>();
            if (visualPage != null)
            {
                for (int i = 0; i < Count; i++)
                {
                    for (int j = 0; j < this[i].VisualWidgets.Count; j++)
                    {
                        if (Items[i].VisualWidgets[j].VisualPage == visualPage)
                        {
                            removePageWidgets.Add(Items[i].VisualWidgets[j]);
                        }
                    }
                }

                base.ClearItems();

                // The page's whole field list is cleared, not only the fields held here.
                visualPage.Page.Fields.Clear();
                visualPage.VisualAnnotations.Remove(removePageWidgets);
            }
        }
    }
}
