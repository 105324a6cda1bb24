using System.Collections.Concurrent;
using System.ComponentModel;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Parsing;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents a helper class used for rendering requests.
    /// </summary>
    internal class LineSerializer
    {
        private PdfRenderList renderList;
        /// <summary>
        /// Pairs per annotation: normal at 2*i, rollover at 2*i+1. A null slot means no rollover
        /// appearance.
        /// </summary>
        private System.Collections.Generic.List<PdfRenderList> annotationRenderLists; // colection of render lists of normal and rollover annotation states pairs.
        private PdfTextFragmentCollection characters;
        /// <summary>
        /// Volatile because the worker sets it and the view reads it from another thread.
        /// </summary>
        private volatile bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineSerializer"/> class.
        /// </summary>
        internal LineSerializer(MivaFen.Rendering.PdfRenderList renderList, int annotationCount)
        {
            this.renderList = renderList;
            // Capacity only: the list starts empty. Three annotations give capacity 6.
            this.annotationRenderLists = new System.Collections.Generic.List<PdfRenderList>(annotationCount * 2);
        }

        /// <summary>
        /// Gets the render list.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderList ExitSolution
        {
            get
            {
                return renderList;
            }
        }

        /// <summary>
        /// Gets the annotation render lists.
        /// </summary>
        internal System.Collections.Generic.List<PdfRenderList> EditResource
        {
            get
            {
                return annotationRenderLists;
            }
        }

        /// <summary>
        /// Gets or sets the characters.
        /// </summary>
        internal PdfTextFragmentCollection DeploySelection
        {
            get { return characters; }
            set { characters = value; }
        }

        /// <summary>
        /// Add drawing command to page render list to indicate that page rendering completed.
        /// </summary>
        internal void AddView()
        {
            // Set before the markers are appended. Calling this twice appends a second marker to
            // each list.
            this.disposed = true;

            // Needs a page list with a Root. Walks the whole list to find its end.
            PdfRenderNode lastNode = this.renderList.Root;
            
            while (lastNode.Next != null)
            {
                lastNode = lastNode.Next;
            }

            // add instruction.
            lastNode.Next = new PdfRenderNode(PdfRenderCommand.NotifyPageRenderingCompleted); 

            // add instructions for annotations.
            for (int i = 0; i < this.annotationRenderLists.Count; i += 1)
            {
                // Empty slots are skipped.
                if (this.annotationRenderLists[i] != null)
                {
                    lastNode = this.annotationRenderLists[i].Root;
                
                    while (lastNode.Next != null)
                    {
                        lastNode = lastNode.Next;
                    }

                    // add instruction.
                    lastNode.Next = new PdfRenderNode(PdfRenderCommand.NotifyPageRenderingCompleted); 
                }

            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <remarks>Used by <see cref="PdfPageView"/> class to check if image was disposed.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GenerateConfig
        {
            get { return this.disposed; }
        }
    }
}
