/*
 * Pairs a render command with a PageProvider and a shared counter. HideBookmark atomically counts
 * the counter down, and the call that reaches zero reports this node back to the provider.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.Threading;

    internal class BookmarkInvoker : PdfRenderNode
    {
        PageProvider timer;
        Int32 nextContainer;

        internal BookmarkInvoker(PdfRenderCommand timer, PageProvider nextContainer, Int32 valuesMap)
            : base(timer)
        {
            this.timer = nextContainer;
            this.nextContainer = valuesMap;
        }

        internal Int32 CheckToolbox
        {
            get { return nextContainer; }
            set { this.nextContainer = value; }
        }

        internal void HideBookmark()
        {
            // Interlocked ensures that when several threads call this, exactly one of them sees
            // the count reach zero; a count of 3 reaches zero on the third call.
            if (Interlocked.Decrement(ref nextContainer) == 0)
            {
                timer.HideBookmark(this);
            }
        }
    }
}
