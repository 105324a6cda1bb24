namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    using System.Security.Permissions;
    using MivaFen.Graphics;

    /// <summary>
    /// GDI Pen helper class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal class ComponentEditor : IDisposable
    {
        /// <summary>
        /// GDI Pen helper class instance.
        /// </summary>
        internal IntPtr uriInitialized;

        /// <summary>
        /// Dispose flag.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Represents GDI Pen helper class wrapper.
        /// </summary>
        /// <param name="color">Pen color.</param>
        /// <param name="width">Pen width.</param>
        internal ComponentEditor(DomainSet color, double width)
        {
            // The colour struct is passed by value together with the width. A zero handle is
            // reported as OutOfMemoryException.
            this.uriInitialized = AddinToken.ProcessDisk(color.uriInitialized, width);
            if (this.uriInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(322));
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
                    AddinToken.FormatTeltanex(this.uriInitialized);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Retrieves object's memory used.
        /// </summary>
        ~ComponentEditor()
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

        internal void DisposeMemory(double value1, double value2, double value3, double value4)
        {
            AddinToken.DetachBookmark(this.uriInitialized, value1, value2, value3, value4);
        }

        /// <summary>
        /// Sets Pen color, width, cap, dash pattern, dash offset.
        /// </summary>
        internal void CloseDomain(double value1, double value2, double value3, double value4, double value5, double value6, double[] pattern, int option1, int option2, double value7)
        {
            // A null pattern is passed with a count of 0, so callers need not supply an empty
            // array. The count is the element count of the array.
            int count = pattern != null ? pattern.Length : 0;
            AddinToken.ConnectClient(this.uriInitialized, value1, value2, value3, value4, value5, value6, pattern, count, option1, option2, value7);
        }

        internal void SelectDatabase(PackageDictionary pattern)
        {
            // The pattern must not be null; its handle is read without a check.
            AddinToken.ChangeResource(this.uriInitialized, pattern.uriInitialized);
        }
    }
}
