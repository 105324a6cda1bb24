/*
 * A render node that carries a countdown of threads. The caller whose decrement brings it to zero
 * hands the node back to the shared ImageList.
 */
using MivaFen.Rendering.Core;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal class SelectionScope : PdfRenderNode
    {
        private ImageList imageList;
        private int threadCount;

        internal SelectionScope(PdfRenderCommand command, ImageList imageList, int threadCount)
            : base(command)
        {
            this.imageList = imageList;
            this.threadCount = threadCount;
        }

        internal int ClearPlugin
        {
            get { return this.threadCount; }
            set { this.threadCount = value; }
        }

        internal void OpenPackage()
        {
            // Interlocked.Decrement makes the countdown atomic. Starting from 3, only the third
            // call sees 0 and calls OpenPackage, and later calls go below zero and do nothing.
            if (Interlocked.Decrement(ref this.threadCount) == 0)
            {
                this.imageList.OpenPackage(this);
            }
        }
    }
}
