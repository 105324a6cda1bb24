/*
 * Converts one PdfPage into a render list on a worker thread, then posts wrapperID, with this
 * object as state, to the captured synchronization context whether the conversion succeeded,
 * failed or was skipped after cancellation.
 */
namespace MivaFen.View.Win
{
    using System.Threading;
    using MivaFen.Rendering;

    internal class PathTable
    {
        // Fields
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        private volatile bool cancelled = false;

        private PdfRenderList renderList;
        internal SendOrPostCallback wrapperID;

        // Constructors
        internal PathTable(PdfPage page, SynchronizationContext syncContext)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
        }

        // Properties
        internal PdfPage DetachOptions
        {
            get { return this.page; }
        }

        internal bool Resolve
        {
            get { return this.cancelled; }
        }

        internal PdfRenderList Disconnect
        {
            get { return this.renderList; }
        }

        // Methods
        internal void EnableBookmark(object state)
        {
            if (!this.cancelled)
            {
                try
                {
                    // Any exception leaves renderList null, which is what the posted callback then
                    // sees.
                    this.renderList = this.pageRenderer.ConvertPageToRenderList();
                }
                catch
                {
                }
            }
            
            // wrapperID must be assigned before this runs, since it is the callback being posted.
            this.syncContext.Post(this.wrapperID, this);
        }

        internal void DisposeServer()
        {
            // The volatile flag skips work not yet started; StopPageToRenderListConversion is
            // asked to end a conversion already running.
            this.cancelled = true;
            this.pageRenderer.StopPageToRenderListConversion();
        }
    }
}
