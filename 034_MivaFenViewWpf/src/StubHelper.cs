/*
 * Holds a main render list, child render lists and text fragments. BatchBuildPage seals them: it
 * marks the work complete and appends an end-of-queue node to the tail of the main list and of
 * each non-null child list. The completed flag is volatile, so a reader on another thread sees the
 * value once it has been set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class StubHelper
    {
        private PdfRenderList renderList;
        private List<PdfRenderList> childLists;
        private PdfTextFragmentCollection textFragments;
        private volatile bool completed;

        internal StubHelper(PdfRenderList renderList, int capacity)
        {
            this.renderList = renderList;
            // The initial capacity is twice the given count, but the list still starts empty.
            this.childLists = new List<PdfRenderList>(capacity * 2);
        }

        internal PdfRenderList ProcessSelection
        {
            get { return renderList; }
            set { this.renderList = value; }
        }

        internal List<PdfRenderList> ShowCondition { get { return childLists; } }

        internal PdfTextFragmentCollection ProcessAssistant
        {
            get { return this.textFragments; }
            set { this.textFragments = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool PublishComponent
        {
            get { return this.completed; }
        }

        internal void BatchBuildPage()
        {
            this.completed = true;

            // Walks to the tail node, so the list's Root must not be null.
            PdfRenderNode currentNode = renderList.Root;

            while (currentNode.Next != null)
            {
                currentNode = currentNode.Next;
            }

            // Add end of queue sign
            currentNode.Next = new PdfRenderNode(PdfRenderCommand.EndOfQueue);

            // Null entries in childLists are skipped.
            for (int i = 0; i < childLists.Count; i++)
            {
                if (this.childLists[i] != null)
                {
                    currentNode = childLists[i].Root;

                    while (currentNode.Next != null)
                    {
                        currentNode = currentNode.Next;
                    }

                    // Add end of queue sign
                    currentNode.Next = new PdfRenderNode(PdfRenderCommand.EndOfQueue);
                }
            }
        }
    }
}
