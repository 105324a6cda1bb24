namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Runtime;
    using System.Security;
    using System.Security.Permissions;

    /// <summary>
    /// Device context helper class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal class ConnectionProvider : IDisposable
    {
        /// <summary>
        /// type of device context resource.
        /// </summary>
        private int resourceType;

        /// <summary>
        /// device context instance.
        /// </summary>
        internal IntPtr generatorDisposed;

        /// <summary>
        /// device context width.
        /// </summary>
        internal int childVersion;

        /// <summary>
        /// device context height.
        /// </summary>
        internal int previousCaption;
        /// <summary>
        /// Set once the native context is released, so a later Dispose or the finalizer does
        /// nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Represents Device context helper class.
        /// </summary>
        /// <param name="left">left edge of the device context.</param>
        /// <param name="top">top edge of the device context.</param>
        /// <param name="right">right edge of the device context.</param>
        /// <param name="bottom">bottom edge of the device context.</param>
        internal ConnectionProvider(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }

        /// <summary>
        /// Represents Device context helpder class wrapper.
        /// </summary>
        /// <param name="left">left edge of the device context.</param>
        /// <param name="top">top edge of the device context.</param>
        /// <param name="right">right edge of the device context.</param>
        /// <param name="bottom">bottom edge of the device context.</param>
        /// <param name="memory">flag, indicating memory device context.</param>
        internal ConnectionProvider(int left, int top, int right, int bottom, bool memory)
        {
            // Width and height are stored from the edges before the native call. For example, left
            // 0, top 0, right 800, bottom 600 gives 800 by 600. They are not checked for negative
            // values.
            this.childVersion = right - left;
            this.previousCaption = bottom - top;
            // A memory context is marked as resource type 4, and any other context as type 1.
            if (memory)
            {
                this.resourceType = 4;
                this.generatorDisposed = AddinToken.ViewActivator(left, top, right, bottom);
            }
            else
            {
                this.resourceType = 1;
                this.generatorDisposed = AddinToken.AttachPartition(left, top, right, bottom);
            }
            if (this.generatorDisposed == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(381));
            }
        }

        /// <summary>
        /// Represents Device context helpder class wrapper.
        /// </summary>
        /// <param name="nativeContext">native device context instance.</param>
        /// <param name="left">left edge of the device context.</param>
        /// <param name="top">top edge of the device context.</param>
        /// <param name="right">right edge of the device context.</param>
        /// <param name="bottom">bottom edge of the device context.</param>
        /// <param name="memory">flag, indicating memory device context.</param>
        internal ConnectionProvider(IntPtr nativeContext, int left, int top, int right, int bottom, bool memory)
        {
            this.childVersion = right - left;
            this.previousCaption = bottom - top;
            // The native context is used only when memory is true. Otherwise it is ignored and a
            // context is made from the edges alone.
            if (memory)
            {
                this.resourceType = 4;
                this.generatorDisposed = AddinToken.DisconnectTreeNode(nativeContext, left, top, right, bottom);
            }
            else
            {
                this.resourceType = 1;
                this.generatorDisposed = AddinToken.AttachPartition(left, top, right, bottom);
            }
            if (this.generatorDisposed == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(381));
            }
        }

        /// <summary>
        /// Represents Device context helpder class wrapper.
        /// </summary>
        /// <param name="parent">parent device context.</param>
        /// <param name="left">left edge of the child device context.</param>
        /// <param name="top">top edge of the child device context.</param>
        /// <param name="right">right edge of the child device context.</param>
        /// <param name="bottom">bottom edge of the child device context.</param>
        internal ConnectionProvider(ConnectionProvider parent, int left, int top, int right, int bottom)
        {
            // A child takes its parent's resource type. The parent must not be null, and its
            // handle is passed to the native call.
            this.resourceType = parent.resourceType;
            this.childVersion = right - left;
            this.previousCaption = bottom - top;
            this.generatorDisposed = AddinToken.EnableView(parent.generatorDisposed, left, top, right, bottom);
            if (this.generatorDisposed == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(381));
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used.
        /// </summary>
        /// <param name="disposing">flag, indicating that method called explicitly.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Release runs once, whichever of Dispose and the finalizer comes first.
                if (generatorDisposed != IntPtr.Zero)
                {
                    AddinToken.RemoveEditor(generatorDisposed);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Retrieves object's memory used.
        /// </summary>
        ~ConnectionProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The native context is already released, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets window origin.
        /// </summary>
        /// <param name="x">x-coordinate of the window origin in device units.</param>
        /// <param name="y">y-coordinate of the window origin in device units.</param>
        internal void PublishPartition(int x, int y)
        {
            // The extent is the width and height stored at construction, so only the origin
            // changes here.
            AddinToken.OrderVector(this.generatorDisposed, x, y, childVersion, previousCaption);
        }

        /// <summary>
        /// Sets window extent.
        /// </summary>
        /// <param name="x">x-coordinate of the window origin in device units.</param>
        /// <param name="y">y-coordinate of the window origin in device units.</param>
        /// <param name="width">x-extent of the window.</param>
        /// <param name="height">y-extent of the window.</param>
        internal void QuoteEmulator(int x, int y, int width, int height)
        {
            // Same native call as PublishPartition, but the caller supplies the extent instead of
            // the stored size.
            AddinToken.OrderVector(this.generatorDisposed, x, y, width, height);
        }

        internal void ClearView(byte[] data)
        {
            AddinToken.ClearTeltanex(generatorDisposed, data);
        }

        internal void AddPackage(byte[] data)
        {
            AddinToken.ClearMenu(generatorDisposed, data);
        }
    }
}
