/*
 * Owns a native path handle created from two integers and freed once, through Dispose or the
 * finalizer. The coordinate methods add to that path through native calls. EmulatorEditor then
 * reads the handle when it strokes, fills or clips with the path.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    using System.Security.Permissions;

    [SuppressUnmanagedCodeSecurity, HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal class PathFactory : IDisposable
    {
        internal IntPtr uriInitialized;
        private bool disposed;

        internal PathFactory(int value1, int value2)
        {
            this.uriInitialized = AddinToken.ResolveXmlFile(value1, value2);
            if (this.uriInitialized == IntPtr.Zero)
            {
                // A zero handle from native creation is reported as OutOfMemoryException, so later
                // calls never receive a zero path handle.
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(194));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.uriInitialized != IntPtr.Zero)
                {
                    AddinToken.DeleteDrive(this.uriInitialized);
                }
                disposed = true;
            }
        }

        ~PathFactory()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void DisposeMemory(double x, double y)
        {
            AddinToken.ListTeltanex(this.uriInitialized, x, y);
        }

        internal void CloseDomain(double x, double y)
        {
            AddinToken.JoinOptions(this.uriInitialized, x, y);
        }

        internal void SelectDatabase(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            AddinToken.RegisterProcess(this.uriInitialized, x1, y1, x2, y2, x3, y3);
        }

        internal void PublishPartition()
        {
            AddinToken.EnableTreeNode(uriInitialized);
        }

        internal void QuoteEmulator(byte[] types, double[] points)
        {
            // Both arrays are dereferenced for their lengths, so neither may be null. Each array's
            // length is passed next to it, so the native side is told how many entries each one
            // holds.
            AddinToken.FreeNetwork(this.uriInitialized, types, types.Length, points, points.Length);
        }
    }
}
