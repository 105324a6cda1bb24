/*
 * Owns a native object created from two integers and releases it once through Dispose or the
 * finalizer; NodeDesigner's drawing calls take it as their path argument. Its methods send points
 * to it through LineService: CloneStore and SearchQueue take one point, InsertOutline three, and
 * IncreaseStream none.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class TeltanexService
        : IDisposable
    {
        internal IntPtr reasonSet;

        private Boolean disposed;

        internal TeltanexService(int firstValue, int secondValue)
        {
            this.reasonSet = LineService.GeneratePage(firstValue, secondValue);

            if (this.reasonSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(194));
            }
        }

        /// <summary>
        /// The disposed flag, not the handle, prevents a second release after Dispose has already
        /// run.
        /// </summary>
        protected virtual void SortTeltanex(Boolean disposing)
        {
            if (this.disposed == false)
            {
                if (this.reasonSet != IntPtr.Zero)
                {
                    LineService.DeleteEmulator(this.reasonSet);
                }

                disposed = true;
            }
        }

        ~TeltanexService()
        {
            this.SortTeltanex(false);
        }

        public void Dispose()
        {
            this.SortTeltanex(true);
            GC.SuppressFinalize(this);
        }

        internal void CloneStore(double x, double y)
        {
            LineService.QuoteProject(this.reasonSet, x, y);
        }

        internal void SearchQueue(double x, double y)
        {
            LineService.EnableDialog(this.reasonSet, x, y);
        }

        internal void InsertOutline(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            LineService.CheckView(this.reasonSet, x1, y1, x2, y2, x3, y3);
        }

        internal void IncreaseStream()
        {
            LineService.EditPath(this.reasonSet);
        }

        /// <summary>
        /// Sends both arrays with their own lengths; a null array throws NullReferenceException
        /// here, before any native call.
        /// </summary>
        internal void ProcessResource(Byte[] commands, double[] points)
        {
            LineService.PublishFile(this.reasonSet, commands, commands.Length, points, points.Length);
        }
    }
}
