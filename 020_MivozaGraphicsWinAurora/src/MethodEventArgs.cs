using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Frame created from a pen plus twelve numeric parameters and a mode, all forwarded unchanged
    /// to the native constructor.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class MethodEventArgs : IDisposable // encapsulates frame
    {
        internal IntPtr activeMessage;

        private bool disposed;

        /// <summary>
        /// Creates frame object for the specified pen.
        /// </summary>
        /// <param name="pen">The pen object.</param>
        internal MethodEventArgs(
            XmlFileResolver pen,
            double parameter1,
            double parameter2,
            double parameter3,
            double parameter4,
            double parameter5,
            double parameter6,
            double parameter7,
            double parameter8,
            double parameter9,
            double parameter10,
            double parameter11,
            double parameter12,
            Int32 mode)
        {
            // pen is dereferenced and its handle is passed, so it must be alive and not null.
            this.activeMessage = ToolbarSet.PublishBookmark(
                pen.nextReason,
                parameter1,
                parameter2,
                parameter3,
                parameter4,
                parameter5,
                parameter6,
                parameter7,
                parameter8,
                parameter9,
                parameter10,
                parameter11,
                parameter12,
                mode);
            // A zero handle means creation failed and is raised as OutOfMemoryException.
            if (this.activeMessage == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(255));
        }

        /// <summary>
        /// Shared by Dispose and the finalizer; the disposed flag ensures the native frame is freed
        /// only once.
        /// </summary>
        protected virtual void CloseView(bool disposing)
        {
            //Free any other managed objects here.
            if (!disposed)
            {
                //Free any unmanaged objects here.

                if (this.activeMessage != IntPtr.Zero)
                    ToolbarSet.ExtractEditor(this.activeMessage

                        );

                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~MethodEventArgs()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            CloseView(false);
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            CloseView(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }
    }
}
