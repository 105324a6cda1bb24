using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class XmlFileResolver : IDisposable // encapsulates pen class
    {
        /// <summary>
        /// 4 for a color surface, 1 otherwise. The cropping constructor copies it, so a derived pen
        /// keeps its source's channel count.
        /// </summary>
        int channelCount;

        internal IntPtr nextReason;

        /// <summary>
        /// activeLock and caption hold the width and height taken from the bounds: left 10 and
        /// right 110 give 100.
        /// </summary>
        internal int activeLock;

        internal int caption;

        bool disposed;

        /// <summary>
        /// Defaults to the four-channel surface.
        /// </summary>
        internal XmlFileResolver(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true) { }

        internal XmlFileResolver(int left, int top, int right, int bottom, bool color)
        {
            this.activeLock = right - left;
            this.caption = bottom - top;
            if (color)
            {
                this.channelCount = 4;
                this.nextReason = ToolbarSet.ListProcess(left, top, right, bottom);
            }
            else
            {
                this.channelCount = 1;
                this.nextReason = ToolbarSet.ClearPackage(left, top, right, bottom);
            }
            if (this.nextReason == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(381));
        }

        /// <summary>
        /// data is passed on only when color is true; otherwise the same call as the bounds-only
        /// constructor is used.
        /// </summary>
        internal XmlFileResolver(IntPtr data, int left, int top, int right, int bottom, bool color)
        {
            this.activeLock = right - left;
            this.caption = bottom - top;
            if (color)
            {
                this.channelCount = 4;
                this.nextReason = ToolbarSet.JoinDatabase(data, left, top, right, bottom);
            }
            else
            {
                this.channelCount = 1;
                this.nextReason = ToolbarSet.ClearPackage(left, top, right, bottom);
            }
            if (this.nextReason == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(381));
        }

        /// <summary>
        /// Creates a pen over a region of source, whose handle must be alive here. The stored width
        /// and height come from the given bounds, not from source.
        /// </summary>
        internal XmlFileResolver(XmlFileResolver source, int left, int top, int right, int bottom)
        {
            this.channelCount = source.channelCount;
            this.activeLock = right - left;
            this.caption = bottom - top;
            this.nextReason = ToolbarSet.SortCondition(source.nextReason,
                                                  left,
                                                  top,
                                                  right,
                                                  bottom);
            if (this.nextReason == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(381));
        }

        /// <summary>
        /// Shared by Dispose and the finalizer; the disposed flag ensures the native pen is freed
        /// only once.
        /// </summary>
        protected virtual void RemoveFunction(bool disposing)
        {
            //Free any other managed objects here.
            if (!disposed)
            {
                //Free any unmanaged objects here.

                if (nextReason != IntPtr.Zero)
                    ToolbarSet.ExtractEmulator(nextReason

                        );

                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~XmlFileResolver()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            RemoveFunction(false);
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            RemoveFunction(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        internal void FindFunction(int x, int y)
        {
            // Uses the stored width and height, so only the origin varies; ExtractOutline takes an
            // explicit size instead.
            ToolbarSet.BatchBuildToolbox(this.nextReason, x, y, activeLock, caption);
        }


        internal void ExtractOutline(int x, int y, int width, int height)
        {
            ToolbarSet.BatchBuildToolbox(this.nextReason, x, y, width, height);
        }


        internal void ConnectToolbox(byte[] data)
        {
            ToolbarSet.ReplaceMemory(nextReason, data);
        }

        internal void DisconnectControl(byte[] data)
        {
            ToolbarSet.CleanCommand(nextReason, data);
        }
    }
}
