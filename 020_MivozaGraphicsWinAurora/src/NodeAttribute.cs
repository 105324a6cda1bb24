/*
 * Owns one native object created from a ToolbarFactory's RGBA values and a width, and releases it
 * once through Dispose or the finalizer. Its methods forward to LineService with the stored
 * handle; NodeDesigner passes that handle to its SaveTreeNode and DisconnectClient calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NodeAttribute
        : IDisposable
    {
        internal IntPtr reasonSet;

        private Boolean disposed;

        internal NodeAttribute(ToolbarFactory color, Double width)
        {
            this.reasonSet = LineService.TogglePlugin(color.reasonSet, width);

            if (this.reasonSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(322));
            }
        }

        /// <summary>
        /// The disposed flag, not the handle, prevents a second release; Dispose also suppresses
        /// the finalizer, so the handle is freed only once.
        /// </summary>
        protected virtual void SortTeltanex(Boolean disposing)
        {
            if (this.disposed == false)
            {
                if (this.reasonSet != IntPtr.Zero)
                {
                    LineService.UncheckForm(this.reasonSet);
                }

                disposed = true;
            }
        }

        ~NodeAttribute()
        {
            this.SortTeltanex(false);
        }

        public void Dispose()
        {
            this.SortTeltanex(true);
            GC.SuppressFinalize(this);
        }

        internal void CloneStore(double red, double green, double blue, double alpha)
        {
            LineService.FormatControl(this.reasonSet, red, green, blue, alpha);
        }

        internal void SearchQueue(double value1, double value2, double value3, double value4, double value5, double value6, double[] dashes, int firstMode, int secondMode, double limit)
        {
            // A null dash array is sent with a count of 0, so null means no dashes.
            var dashCount = dashes != null ? dashes.Length : 0;

            LineService.SearchXmlFile(this.reasonSet, value1, value2, value3, value4, value5, value6, dashes, dashCount, firstMode, secondMode, limit);
        }

        internal void InsertOutline(XmlFileLoader pattern)
        {
            LineService.DisposeDrive(this.reasonSet, pattern.reasonSet);
        }
    }
}
