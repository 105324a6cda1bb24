/*
 * Owns one native object created from a ToolbarFactory's RGBA values and releases it once, through
 * Dispose or the finalizer. CloneStore passes new RGBA values to it, and SearchQueue hands it an
 * XmlFileLoader's handle; NodeDesigner.ShowStore passes its handle together with a path.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DeviceSet
        : IDisposable
    {
        internal IntPtr reasonSet;

        private Boolean disposed;

        internal DeviceSet(ToolbarFactory color)
        {
            this.reasonSet = LineService.AllocateFile(color.reasonSet);

            // A zero handle means native creation failed; the exception text comes from
            // SolutionToken's string table.
            if (this.reasonSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(1));
            }
        }

        /// <summary>
        /// The disposed flag, not the handle, stops a second release.
        /// </summary>
        protected virtual void SortTeltanex(Boolean disposing)
        {
            if (this.disposed == false)
            {
                if (this.reasonSet != IntPtr.Zero)
                {
                    LineService.JoinImage(this.reasonSet);
                }

                disposed = true;
            }
        }

        ~DeviceSet()
        {
            this.SortTeltanex(false);
        }

        public void Dispose()
        {
            this.SortTeltanex(true);
            GC.SuppressFinalize(this);
        }

        internal void CloneStore(Double red, Double green, Double blue, Double alpha)
        {
            LineService.ConnectDomain(this.reasonSet, red, green, blue, alpha);
        }

        internal void SearchQueue(XmlFileLoader pattern)
        {
            LineService.CopyBuilder(this.reasonSet, pattern.reasonSet);
        }
    }
}
