using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.View.Forms;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents the collection of visual annotations.
    /// </summary>
    public class PdfVisualAnnotationCollection : Collection<PdfVisualAnnotation>
    {
        #region Fields

        private PdfVisualPage visualPage;
        private bool isChangedByViewer;

        internal PdfVisualAnnotationCollection(PdfVisualPage visualPage)
        {
            this.visualPage = visualPage;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is adding or removing annotation by Viewer control.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is adding or removing annotation by Viewer control; otherwise, <c>false</c>.
        /// </value>
        internal bool IsChangedByViewer
        {
            get
            {
                return isChangedByViewer;
            }
            set
            {
                isChangedByViewer = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inserts annotation into collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The annotation to insert.</param>
        protected override void InsertItem(int index, PdfVisualAnnotation item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // The item is inserted into this collection before it is attached to the page and
            // given an id. Page.Annotations is only updated when the annotation is not yet on a
            // page, so both lists keep the same order.
            base.InsertItem(index, item);
            item.VisualPage = this.visualPage;
            item.UniqueId = this.visualPage.GenerateToolbar != null ? this.visualPage.GenerateToolbar.ConnectMemory() : 0;

            if (item.Annotation.Page == null)
            {
                this.visualPage.Page.Annotations.Insert(index, item.Annotation);
            }

            // Inserts made by the viewer itself set IsChangedByViewer to skip this notification.
            if (!this.isChangedByViewer && this.visualPage.GenerateToolbar != null)
            {
                Dictionary<PdfVisualAnnotation, int> changedAnnotations = new Dictionary<PdfVisualAnnotation, int> { { item, index } };
                this.visualPage.GenerateToolbar.FindSolution(new PartitionLoader(DocumentChangeType.AddAnnotation, changedAnnotations, visualPage, visualPage.GenerateToolbar.Pages.IndexOf(visualPage)), null);
            }
        }

        /// <summary>
        /// Removes the annotation at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfVisualAnnotation removed = base[index];
            base.RemoveItem(index);
            // Removal from the page list is by the same index, so this works only while both lists
            // keep the same order.
            this.visualPage.Page.Annotations.RemoveAt(index);

            if (this.visualPage.GenerateToolbar != null)
            {
                Dictionary<PdfVisualAnnotation, int> changedAnnotations = new Dictionary<PdfVisualAnnotation, int> { { removed, index } };
                this.visualPage.GenerateToolbar.FindSolution(new PartitionLoader(DocumentChangeType.RemoveAnnotation, changedAnnotations, visualPage, visualPage.GenerateToolbar.Pages.IndexOf(visualPage)), null);
            }
        }

        /// <summary>
        /// Sets the annotation to the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to set.</param>
        /// <param name="item">The annotation to set.</param>
        protected override void SetItem(int index, PdfVisualAnnotation item)
        {
            this.RemoveItem(index);
            this.InsertItem(index, item);
        }

        /// <summary>
        /// Clears all annotations.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.visualPage.Page.Annotations.Clear();

            if (this.visualPage.GenerateToolbar != null)
            {
                // Passes null data, so the change carries no per-annotation indices.
                this.visualPage.GenerateToolbar.FindSolution(new PartitionLoader(DocumentChangeType.RemoveAnnotation, null, visualPage, visualPage.GenerateToolbar.Pages.IndexOf(visualPage)), null);
            }
        }

        /// <summary>
        /// Clears only this collection and leaves the page's annotation list and the change
        /// notifications untouched.
        /// </summary>
        internal void ClearWithoutNotification()
        {
            base.ClearItems();
        }

        internal void ResolveReplies()
        {
            foreach (PdfVisualAnnotation visualAnnotation in this)
            {
                PdfVisualMarkupAnnotation visualMarkup = visualAnnotation as PdfVisualMarkupAnnotation;
                if (visualMarkup != null)
                {
                    PdfMarkupAnnotation markup = visualMarkup.Annotation as PdfMarkupAnnotation;

                    // The cast to PdfMarkupAnnotation assumes that every visual markup wraps a
                    // markup annotation.
                    if (markup.InReplyTo != null)
                    {
                        // The parent is found by reference identity of the underlying annotation,
                        // and only within this page's collection.
                        PdfVisualMarkupAnnotation parent = this.FirstOrDefault(candidate => object.ReferenceEquals(candidate.Annotation, markup.InReplyTo)) as PdfVisualMarkupAnnotation;
                        if (parent != null)
                        {
                            visualMarkup.InReplyTo = parent;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a range of annotations from the collection.
        /// </summary>
        /// <param name="annotations">The annotations to remove.</param>
        public void Remove(IEnumerable<PdfVisualAnnotation> annotations)
        {
            Dictionary<PdfVisualAnnotation, int> data = new Dictionary<PdfVisualAnnotation, int>();
            foreach (PdfVisualAnnotation visualAnnotation in annotations)
            {
                // Dictionary.Add throws on duplicate annotations. An annotation not in the
                // collection gets index -1, which then fails the removal below.
                data.Add(visualAnnotation, this.IndexOf(visualAnnotation));
            }

            int[] indices = new int[data.Count];
            data.Values.CopyTo(indices, 0);

            // Removing from the highest index down keeps the lower indices valid in both lists.
            Array.Sort(indices);

            for (int i = indices.Length - 1; i >= 0; i--)
            {
                base.RemoveItem(indices[i]);
                this.visualPage.Page.Annotations.RemoveAt(indices[i]);
            }

            if (this.visualPage.GenerateToolbar != null)
            {
                this.visualPage.GenerateToolbar.FindSolution(new PartitionLoader(DocumentChangeType.RemoveAnnotation, data, visualPage, visualPage.GenerateToolbar.Pages.IndexOf(visualPage)), null);
            }
        }

        internal bool ReplaceWidget(PdfVisualFieldWidget widget)
        {
            bool replaced = false;
            int i = 0;

            while (i < Count)
            {
                if (base[i].Annotation == widget.Annotation)
                {
                    // base.SetItem swaps the entry in place without touching the page list or
                    // sending a notification; only the first match is replaced.
                    base.SetItem(i, widget);
                    widget.VisualPage = this.visualPage;
                    replaced = true;
                    break;
                }

                i++;
            }

            return replaced;
        }

        #endregion
    }
}
