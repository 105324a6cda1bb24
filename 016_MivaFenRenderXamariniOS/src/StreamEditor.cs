/*
 * A render node with a pending count that several threads may lower. Each UpdateWindow call
 * decrements it atomically, and the call that brings it to exactly zero passes this node to the
 * ActivityProvider given at construction. ResolveClient reads or resets the count without
 * synchronization.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StreamEditor : PdfRenderNode
    {
        private ActivityProvider uriCount;
        private int pathToken;

        internal StreamEditor(PdfRenderCommand uriCount, ActivityProvider pathToken, int filterLength)
            : base(uriCount)
        {
            this.uriCount = pathToken;
            this.pathToken = filterLength;
        }

        internal int ResolveClient
        {
            get { return pathToken; }
            set { pathToken = value; }
        }

        internal void UpdateWindow()
        {
            if (Interlocked.Decrement(ref pathToken) == 0)
                uriCount.UpdateWindow(this);
        }
    }
}
