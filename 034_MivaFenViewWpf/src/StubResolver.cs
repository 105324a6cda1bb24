/*
 * Bundles a page's render list with the render lists of its annotations and the page's text
 * fragments. AllocateAction sets a volatile cancelled flag, which other threads can read through
 * DisablePackage. It then appends a BeginText node to the end of the page list and of each
 * non-null annotation list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Holds the render lists of a page and of its annotations.
    /// </summary>
    internal class StubResolver
    {
        private PdfRenderList renderList;
        private List<PdfRenderList> annotationRenderLists;
        private PdfTextFragmentCollection textFragments;
        private volatile bool cancelled;
        
        internal StubResolver(PdfRenderList renderList, int annotationCount)
        {
            this.renderList = renderList;
            // Only capacity is reserved, and the list starts empty. TreeNodeSerializer reads it at
            // 2 * index + layer, so annotation 3 on layer 1 is entry 7.
            this.annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
        }
        internal PdfRenderList CloneSelection
        {
            get { return renderList; }
        }
        internal List<PdfRenderList> NavigateMemory
        {
            get { return annotationRenderLists; }
        }
        internal PdfTextFragmentCollection UnregisterBuilder
        {
            get { return textFragments; }
            set { textFragments = value; }
        }
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool DisablePackage
        {
            get { return cancelled; }
        }
        internal void AllocateAction()
        {
            // The flag is set before the lists are walked. renderList.Root must not be null.
            cancelled = true;
            PdfRenderNode node = renderList.Root;
            // Each list is singly linked, so reaching its tail walks every node.
            while (node.Next != null)
            {
                node = node.Next;
            }
            node.Next = new PdfRenderNode(PdfRenderCommand.BeginText);
            for (int i = 0; i < annotationRenderLists.Count; i++)
            {
                // Null slots are skipped.
                if (annotationRenderLists[i] != null)
                {
                    node = annotationRenderLists[i].Root;
                    while (node.Next != null)
                    {
                        node = node.Next;
                    }
                    node.Next = new PdfRenderNode(PdfRenderCommand.BeginText);
                }
            }
        }
    }
}
