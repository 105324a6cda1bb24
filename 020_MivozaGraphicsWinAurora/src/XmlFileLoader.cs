/*
 * Owns a native object created from a surface's handle, twelve doubles and an int mode, and
 * releases it once through Dispose or the finalizer. DeviceSet, NodeAttribute and NodeDesigner
 * take it and pass its handle to their own native calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class XmlFileLoader
        : IDisposable
    {
        internal IntPtr reasonSet;

        private Boolean disposed;

        internal XmlFileLoader(OutlineEventArgs surface, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
        {
            this.reasonSet = LineService.CloneConfig(surface.wrapperSet, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);

            if (this.reasonSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(255));
            }
        }

        /// <summary>
        /// The disposed flag keeps the release to one call; the handle stays set afterwards.
        /// </summary>
        protected virtual void SortTeltanex(Boolean disposing)
        {
            if (this.disposed == false)
            {
                if (this.reasonSet != IntPtr.Zero)
                {
                    LineService.ReplaceWindow(this.reasonSet);
                }

                disposed = true;
            }
        }

        ~XmlFileLoader()
        {
            this.SortTeltanex(false);
        }

        public void Dispose()
        {
            this.SortTeltanex(true);
            GC.SuppressFinalize(this);
        }
    }
}
