/*
 * Stores a content-stream operator type through the PartitionInfo base, plus an optional
 * DialogLayout that EditStream exposes read-only.
 */
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ServerInfo : PartitionInfo
    {
        private DialogLayout lastUrl;
        /// <summary>
        /// Public callers cannot pass a layout, so EditStream returns null for instances built
        /// here.
        /// </summary>
        public ServerInfo(PdfContentStreamOperatorType lineAvailable) : this(lineAvailable, null)
        {

        }

        internal ServerInfo(PdfContentStreamOperatorType lineAvailable, DialogLayout managerInitialized) : base(lineAvailable)
        {
            lastUrl = managerInitialized;
        }

        public DialogLayout EditStream
        {
            get
            {
                return lastUrl;
            }
        }
    }
}
