namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    using System.Security.Permissions;
    using MivaFen.Graphics;

    /// <summary>
    /// Owns a native handle made from a device context, twelve values and a mode. It is passed as
    /// the pattern to pens, brushes and EmulatorEditor.UnregisterActivator.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal class PackageDictionary : IDisposable
    {
        /// <summary>
        /// Native helper instance.
        /// </summary>
        internal IntPtr uriInitialized;

        /// <summary>
        /// Dispose flag.
        /// </summary>
        private bool disposed;

        internal PackageDictionary(ConnectionProvider context, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
        {
            // The context must not be null; its handle is read without a check. A zero result is
            // reported as OutOfMemoryException.
            this.uriInitialized = AddinToken.BuildSolution(context.generatorDisposed, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
            if (this.uriInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(255));
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used.
        /// </summary>
        /// <param name="disposing">flag, indicating that method called explicitly.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Release runs once, whichever of Dispose and the finalizer comes first.
            if (!disposed)
            {
                if (this.uriInitialized != IntPtr.Zero)
                {
                    AddinToken.AllocateDirectory(this.uriInitialized);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Retrieves object's memory used.
        /// </summary>
        ~PackageDictionary()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
