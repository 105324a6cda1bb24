/*
 * Holds the render lists for one page: one for the page content and a list with two slots per
 * annotation, plus extracted text fragments and a cancellation flag. ConnectGroup sets the flag
 * and appends an EndRendering node to the tail of every list.
 */
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.View.Win
{
    internal class OptionsQueue
    {
        private PdfRenderList pageRenderList;
        private List<PdfRenderList> annotationRenderLists;
        private PdfTextFragmentCollection textFragments;
        private volatile bool cancelled;

        internal OptionsQueue(PdfRenderList pageRenderList, int annotationCount)
        {
            this.pageRenderList = pageRenderList;
            // Only the capacity is reserved; the list starts empty, so slots must be added before
            // ClientTree reads TogglePage[2 * i].
            this.annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
        }

        internal PdfRenderList UnregisterDirectory
        {
            get { return pageRenderList; }
        }

        internal List<PdfRenderList> TogglePage
        {
            get { return annotationRenderLists; }
        }

        internal PdfTextFragmentCollection JoinSelection
        {
            get { return textFragments; }
            set { textFragments = value; }
        }

        /// <summary>
        /// Read-only here and backed by a volatile field, so another thread sees ConnectGroup's
        /// write without a lock; hidden from editor browsing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool EditMethod
        {
            get { return cancelled; }
        }

        /// <summary>
        /// Walks each list from Root to its last node and links a new EndRendering node there. The
        /// page list must have a Root, and null annotation slots are skipped. Each call appends
        /// another terminator.
        /// </summary>
        internal void ConnectGroup()
        {
            this.cancelled = true;

            PdfRenderNode node = this.pageRenderList.Root;
            while (node.Next != null)
            {
                node = node.Next;
            }
            node.Next = new PdfRenderNode(PdfRenderCommand.EndRendering);

            for (int i = 0; i < this.annotationRenderLists.Count; i++)
            {
                if (this.annotationRenderLists[i] != null)
                {
                    node = this.annotationRenderLists[i].Root;
                    while (node.Next != null)
                    {
                        node = node.Next;
                    }
                    node.Next = new PdfRenderNode(PdfRenderCommand.EndRendering);
                }
            }
        }
    }
}
