/*
 * Holds a LineStream token together with an array of pages and one integer, read back through
 * Errors and LastIndex. The three constructors accept one page, an existing array, or any sequence
 * of pages; the array form keeps the caller's array itself, so later changes to its elements show
 * through Errors.
 */
using System.Collections.Generic;
using MivaFen.View.Win;

namespace MivaFen.View.Win
{
    internal class IconConverter : LineStream
    {

        protected int handlerDisposed;
        protected PdfVisualPage[] windowCollection;
        internal IconConverter(ConfigToken windowCollection, PdfVisualPage page, int handlerDisposed)
            : base(windowCollection)
        {
            this.windowCollection = new PdfVisualPage[] { page };
            this.handlerDisposed = handlerDisposed;
        }
        internal IconConverter(ConfigToken windowCollection, PdfVisualPage[] page, int handlerDisposed)
            : base(windowCollection)
        {
            this.windowCollection = page;
            this.handlerDisposed = handlerDisposed;
        }
        internal IconConverter(ConfigToken windowCollection, IEnumerable<PdfVisualPage> page, int handlerDisposed)
            : base(windowCollection)
        {
            // Counts first so the array can be sized exactly, then enumerates again to fill it;
            // the sequence is therefore walked twice and must yield the same pages both times.
            int newMaxPageCount = 0;
            foreach (PdfVisualPage p in page)
            {
                newMaxPageCount++;
            }
            this.windowCollection = new PdfVisualPage[newMaxPageCount];
            newMaxPageCount = 0;
            foreach (PdfVisualPage p in page)
            {
                this.windowCollection[newMaxPageCount++] = p;
            }
            this.handlerDisposed = handlerDisposed;
        }
        internal int LastIndex
        {
            get { return this.handlerDisposed; }
        }
        internal PdfVisualPage[] Errors
        {
            get { return this.windowCollection; }
        }
    }
}
