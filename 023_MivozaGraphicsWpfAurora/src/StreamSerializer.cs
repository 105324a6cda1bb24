using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Wraps a native pixel surface and records its size. The channel count is 4 for full color and
    /// 1 otherwise.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class StreamSerializer : IDisposable
    {
        private int channelCount;

        internal IntPtr managerInitialized;
        /// <summary>
        /// The width and height are computed from the edges and never checked for being negative.
        /// </summary>
        internal int pathHeader;
        internal int firstWindow;

        private bool disposed = false;

        /// <summary>
        /// Surfaces default to full color.
        /// </summary>
        internal StreamSerializer(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        {
        }

        /// <summary>
        /// The edges are exclusive on the right and bottom. For example, left=0 and right=100 give
        /// a width of 100.
        /// </summary>
        internal StreamSerializer(int left, int top, int right, int bottom, bool fullColor)
        {
            this.pathHeader = right - left;
            this.firstWindow = bottom - top;

            if (fullColor)
            {
                this.channelCount = 4;
                this.managerInitialized = MemoryList.DisconnectSolution(left, top, right,
                                                                    bottom);
            }
            else
            {
                this.channelCount = 1;
                this.managerInitialized = MemoryList.ViewForm(left, top, right, bottom);
            }

            if (this.managerInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(381));
            }
        }

        /// <summary>
        /// Creates a surface over caller-supplied pixel data. The caller must keep that data alive
        /// for the lifetime of this surface.
        /// </summary>
        internal StreamSerializer(IntPtr data, int left, int top, int right, int bottom,
                                  bool fullColor)
        {
            this.pathHeader = right - left;
            this.firstWindow = bottom - top;

            if (fullColor)
            {
                this.channelCount = 4;
                this.managerInitialized = MemoryList.DetachStore(data, left, top, right,
                                                               bottom);
            }
            else
            {
                this.channelCount = 1;
                this.managerInitialized = MemoryList.ViewForm(left, top, right, bottom);
            }

            if (this.managerInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(381));
            }
        }

        /// <summary>
        /// Creates a surface for a sub-rectangle of the source and inherits the source's channel
        /// count.
        /// </summary>
        internal StreamSerializer(StreamSerializer source, int left, int top, int right,
                                  int bottom)
        {
            this.channelCount = source.channelCount;
            this.pathHeader = right - left;
            this.firstWindow = bottom - top;
            this.managerInitialized = MemoryList.ViewDatabase(source.managerInitialized, left, top,
                                                            right, bottom);
            if (this.managerInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(381));
            }
        }

        /// <summary>
        /// The same release guard as the other wrappers: a nonzero handle is freed at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (managerInitialized != IntPtr.Zero)
                {
                    MemoryList.UnregisterIcon(managerInitialized);
                }

                disposed = true;
            }
        }

        ~StreamSerializer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the surface's own width and height as the extent starting at x, y.
        /// </summary>
        internal void ProcessAssistant(int x, int y)
        {
            MemoryList.ListQueue(this.managerInitialized, x, y, this.pathHeader,
                                     this.firstWindow);
        }

        internal void PublishComponent(int x, int y, int width, int height)
        {
            MemoryList.ListQueue(this.managerInitialized, x, y, width,
                                     height);
        }

        /// <summary>
        /// The whole array is handed to the engine, and its expected size is set by the native
        /// side.
        /// </summary>
        internal void BatchBuildPage(byte[] data)
        {
            MemoryList.AttachStream(managerInitialized, data);
        }

        internal void SelectControl(byte[] data)
        {
            MemoryList.DeployMenuItem(managerInitialized, data);
        }
    }
}
