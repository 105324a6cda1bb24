/*
 * Render node that carries a shared reference count, so several consumers can each release it and
 * only the last release hands it back to its container.
 */
using System.Threading;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class DatabaseResolver : PdfRenderNode
    {
        private ClientLoader container;
        private int referenceCount;

        internal DatabaseResolver(PdfRenderCommand renderCommand, ClientLoader container, int referenceCount)
            : base(renderCommand)
        {
            this.container = container;
            this.referenceCount = referenceCount;
        }

        /// <summary>
        /// The getter and setter are plain field accesses; only CleanSelection changes the count
        /// atomically.
        /// </summary>
        internal int DisconnectToolbar
        {
            get
            {
                return referenceCount;
            }
            set
            {
                referenceCount = value;
            }
        }

        internal void CleanSelection()
        {
            // Interlocked.Decrement returns the new value atomically, so with a count of 3 exactly
            // the third caller sees 0 and returns the node.
            if (Interlocked.Decrement(ref referenceCount) == 0)
            {
                container.CleanSelection(this);
            }
        }
    }
}
