/*
 * Stores a content-stream operator type through the PartitionInfo base, plus an optional
 * DialogLayout that RebuildConnection exposes read-only.
 */
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class IconInvoker : PartitionInfo
    {
        private DialogLayout lastUrl;
        /// <summary>
        /// Public callers cannot pass a layout, so RebuildConnection returns null for instances
        /// built here.
        /// </summary>
        public IconInvoker(PdfContentStreamOperatorType lineAvailable) : this(lineAvailable, null)
        {

        }

        internal IconInvoker(PdfContentStreamOperatorType lineAvailable, DialogLayout managerInitialized) : base(lineAvailable)
        {
            lastUrl = managerInitialized;
        }

        public DialogLayout RebuildConnection
        {
            get
            {
                return lastUrl;
            }
        }
    }
}
