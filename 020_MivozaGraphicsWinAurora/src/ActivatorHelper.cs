using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// GraphicsProvider class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class ActivatorHelper : IDisposable // encapsulates graphics class
    {
        internal IntPtr activeMessage;

        private bool disposed;

        /// <summary>
        /// Creates graphics interface with the specified color.
        /// </summary>
        /// <param name="color">The color.</param>
        internal ActivatorHelper(ActivatorConverter color, double value)
        {
            // Built from the color struct, passed by value, and a numeric parameter; a zero handle
            // becomes OutOfMemoryException.
            this.activeMessage = ToolbarSet.EnableWindow(color.activeMessage, value);
            if (this.activeMessage == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(322));
        }

        /// <summary>
        /// Shared by Dispose and the finalizer; the disposed flag keeps the release to a single
        /// call.
        /// </summary>
        protected virtual void CloseView(bool disposing)
        {
            //Free any other managed objects here.
            if (!disposed)
            {
                //Free any unmanaged objects here.

                if (this.activeMessage != IntPtr.Zero) ToolbarSet.RemoveXmlFile(this.activeMessage);

                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~ActivatorHelper()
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


        internal void CheckPath(double a,
            double b, double c, double d)
        {
            ToolbarSet.OpenTeltanex(
                this.activeMessage,
                a,
                b,
                c,
                d);
        }

        internal void GeneratePane(double a,
            double b,
            double c,
            double d,
            double e,
            double f,
            double[] values,
            int firstMode,
            int secondMode,
            double value)
        {
            // A null values array is allowed and is sent with a count of zero, so the array and
            // its length always travel together.
            int valueCount = values != null ? values.Length : 0;
            ToolbarSet.EditDeployment(
                this.activeMessage,
                a,
                b,
                c,
                d,
                e,
                f,
                values,
                valueCount,
                firstMode,
                secondMode,
                value);
        }

        internal void RemoveFunction(MethodEventArgs frame)
        {
            // The frame's raw handle is passed, so the frame must not be disposed before this
            // call.
            ToolbarSet.HideXmlFile(this.activeMessage, frame.activeMessage);
        }

    }
}
