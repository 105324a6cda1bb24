using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class BitmapInvoker : IDisposable // encapsulates bitmap class
    {
        /// <summary>
        /// Native bitmap handle owned by this object, released once on Dispose or finalization.
        /// </summary>
        internal IntPtr activeMessage;

        private bool disposed;

        /// <summary>
        /// Creates device independent bitmap.
        /// </summary>
        /// <param name="color">Bitmap infromation.</param>
        internal BitmapInvoker(ActivatorConverter color)
        {
            // A zero handle means the native allocation failed; it is raised as
            // OutOfMemoryException, so a constructed instance never holds a zero handle.
            this.activeMessage = ToolbarSet.ResolvePlugin(color.activeMessage);
            if (this.activeMessage == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(1));
        }

        /// <summary>
        /// Called from both Dispose and the finalizer. The disposed flag makes a second call do
        /// nothing, so the handle is freed at most once. disposing is not read because only the
        /// native handle is released.
        /// </summary>
        protected virtual void CloseView(bool disposing)
        {
            //Free any other managed objects here.
            if (!disposed)
            {
                //Free any unmanaged objects here.

                if (this.activeMessage != IntPtr.Zero) ToolbarSet.QuoteMemory(this.activeMessage);

                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~BitmapInvoker()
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

        /// <summary>
        /// The rectangle is forwarded as origin plus width and height, not as two corners.
        /// </summary>
        internal void CheckPath(double x,
            double y,
            double width,
            double height)
        {
            ToolbarSet.JoinXmlFile(
                this.activeMessage,
                x,
                y,
                width,
                height);
        }

        internal void GeneratePane(MethodEventArgs frame)
        {
            // The frame's raw handle is passed, so the frame must not be disposed before this
            // call.
            ToolbarSet.CopyDeployment(this.activeMessage, frame.activeMessage);
        }

    }
}
