/*
 * Wraps a native brush handle created from a DomainSet's four-double colour struct. A zero handle
 * throws OutOfMemoryException, and the handle is released once through Dispose or the finalizer.
 * EmulatorEditor.UncheckPage passes this handle, with a path, as its brush.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    using System.Security.Permissions;

    [SuppressUnmanagedCodeSecurity, HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal class XmlFileInfo : IDisposable
    {
        internal IntPtr uriInitialized;
        private bool disposed;

        internal XmlFileInfo(DomainSet color)
        {
            this.uriInitialized = AddinToken.GenerateReference(color.uriInitialized);
            if (this.uriInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(1));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.uriInitialized != IntPtr.Zero)
                {
                    // This release runs on both the Dispose and finalizer paths. The disposed flag
                    // keeps it from running a second time.
                    AddinToken.UncheckTreeNode(this.uriInitialized);
                }
                disposed = true;
            }
        }

        ~XmlFileInfo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void DisposeMemory(double value1, double value2, double value3, double value4)
        {
            AddinToken.PrintPane(this.uriInitialized, value1, value2, value3, value4);
        }

        internal void CloseDomain(PackageDictionary pattern)
        {
            // The pattern is passed by its native handle, so it must not be null and should stay
            // undisposed while this brush uses it.
            AddinToken.ToggleSolution(this.uriInitialized, pattern.uriInitialized);
        }
    }
}
