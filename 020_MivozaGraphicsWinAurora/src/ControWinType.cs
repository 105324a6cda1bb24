/*
 * Declares four handle wrappers. Each holds an IntPtr that an ActionQueue call returns in its
 * constructor, and each throws OutOfMemoryException when that handle is zero. Each releases the
 * handle once, guarded by a disposed flag, from Dispose or the finalizer. NetworkInvoker also
 * records a width and height from the bounds it is given, and its handle feeds the VectorFactory
 * constructor, while EmulatorType starts from an AssistantCollection's color struct. Methods pass
 * their own handle, and the handle of any VectorFactory argument, into ActionQueue calls.
 */
using MivaFen.Graphics;
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Wraps a handle made from two integer options; its methods send coordinates or arrays to
    /// ActionQueue together with that handle.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    class BitmapStack : IDisposable
    {
        internal IntPtr uriToken;
        bool disposed;

        internal BitmapStack(int firstOption, int secondOption)
        {
            this.uriToken = ActionQueue.SelectPath(firstOption, secondOption);

            if (this.uriToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(194));
            }
        }

        /// <summary>
        /// The disposed flag limits release to one call, so running this again does nothing;
        /// disposing is not consulted.
        /// </summary>
        protected virtual void DeployDatabase(bool disposing)
        {
            if (!disposed)
            {
                if (this.uriToken != IntPtr.Zero)
                {
                    ActionQueue.PublishToolbox(this.uriToken);
                }

                disposed = true;
            }
        }

        ~BitmapStack()
        {
            DeployDatabase(false);
        }

        public void Dispose()
        {
            DeployDatabase(true);
            GC.SuppressFinalize(this);
        }

        internal void DeployMethod(double x, double y)
        {
            ActionQueue.ReduceDevice(this.uriToken, x, y);
        }

        internal void IncreaseDomain(double x, double y)
        {
            ActionQueue.QuoteNode(this.uriToken, x, y);
        }

        internal void LoadAddin(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ActionQueue.FindAction(this.uriToken, x1, y1, x2, y2, x3, y3);
        }

        internal void RegisterDisk()
        {
            ActionQueue.EnableStream(uriToken);
        }

        /// <summary>
        /// Sends both arrays with their lengths; if either array is null, a NullReferenceException
        /// is thrown here before ActionQueue is reached.
        /// </summary>
        internal void NavigateXmlFile(byte[] verbs, double[] points)
        {
            ActionQueue.HideAssembly(this.uriToken, verbs, verbs.Length, points, points.Length);
        }
    }

    /// <summary>
    /// Wraps a handle built from a NetworkInvoker's handle, a six-value matrix, three points and a
    /// mode. Only the bitmap's IntPtr is passed on, and no reference to the NetworkInvoker itself
    /// is kept here.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    class VectorFactory : IDisposable
    {
        internal IntPtr uriToken;
        bool disposed;

        internal VectorFactory(NetworkInvoker bitmap, double m11, double m12, double m21, 
			double m22, double offsetX, double offsetY, double x1, double y1, double x2,
			double y2, double x3, double y3, int mode)
        {
            this.uriToken = ActionQueue.ResolveAssembly(bitmap.userDataEnabled, m11, m12, m21, m22, offsetX, offsetY, x1, y1, 
				x2, y2, x3, y3, mode);

            if (this.uriToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(255));
            }
        }

        protected virtual void DeployDatabase(bool disposing)
        {
            if (!disposed)
            {
                if (this.uriToken != IntPtr.Zero)
                {
                    ActionQueue.AttachDrive(this.uriToken);
                }

                disposed = true;
            }
        }

        ~VectorFactory()
        {
            DeployDatabase(false);
        }

        public void Dispose()
        {
            DeployDatabase(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps a handle built from a color's four-double struct and one double. Its methods send
    /// coordinates, matrix values with an optional double array, or a VectorFactory handle.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    class EmulatorType : IDisposable
    {
        internal IntPtr uriToken;
        bool disposed;

        internal EmulatorType(AssistantCollection color, double value)
        {
            this.uriToken = ActionQueue.JoinMemory(color.uriToken, value);

            if (this.uriToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(322));
            }
        }

        protected virtual void DeployDatabase(bool disposing)
        {
            if (!disposed)
            {
                if (this.uriToken != IntPtr.Zero)
                {
                    ActionQueue.PublishDialog(this.uriToken);
                }

                disposed = true;
            }
        }

        ~EmulatorType()
        {
            DeployDatabase(false);
        }

        public void Dispose()
        {
            DeployDatabase(true);
            GC.SuppressFinalize(this);
        }

        internal void DeployMethod(double x1, double y1, double x2, double y2)
        {
            ActionQueue.DisableProcess(this.uriToken, x1, y1, x2, y2);
        }

        internal void IncreaseDomain(double m11, double m12, double m21, double m22, double offsetX, double offsetY, double[] pattern, int firstOption, int secondOption, double limit)
        {
            // A null pattern is passed on as null with length 0 instead of raising an error;
            // otherwise the array's own length is sent.
            int patternLength = pattern != null ? pattern.Length : 0;
            ActionQueue.AllocateResource(this.uriToken, m11, m12, m21, m22, offsetX, offsetY, pattern, patternLength, firstOption, secondOption, limit);
        }

        internal void LoadAddin(VectorFactory shader)
        {
            ActionQueue.SearchToolbox(this.uriToken, shader.uriToken);
        }
    }

    /// <summary>
    /// Wraps a handle sized from integer bounds, using 4 or 1 bytes per pixel depending on
    /// withColor; DeviceCollection and VectorFactory take its handle.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    class NetworkInvoker : IDisposable
    {
        /// <summary>
        /// Set to 4 with color and 1 without, and copied from the source by the sub-region
        /// constructor.
        /// </summary>
        int bytesPerPixel;
        internal IntPtr userDataEnabled;
        /// <summary>
        /// Width, computed as right minus left in every constructor.
        /// </summary>
        internal int childPath;
        /// <summary>
        /// Height, computed as bottom minus top in every constructor.
        /// </summary>
        internal int currentGenerator;
        bool disposed;

        internal NetworkInvoker(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }

        /// <summary>
        /// No bounds check is made. For example, left 10, top 20, right 110, bottom 70 give width
        /// 100 and height 50, while a right below left would give a negative width. withColor picks
        /// which of two ActionQueue creators is called.
        /// </summary>
        internal NetworkInvoker(int left, int top, int right, int bottom, bool withColor)
        {
            this.childPath = right - left;
            this.currentGenerator = bottom - top;

            if (withColor)
            {
                this.bytesPerPixel = 4;
                this.userDataEnabled = ActionQueue.AddBookmark(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.userDataEnabled = ActionQueue.OrderAspect(left, top, right, bottom);
            }

            if (this.userDataEnabled == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(381));
            }
        }

        /// <summary>
        /// The data pointer is used only when withColor is true. Otherwise it is ignored, and the
        /// handle comes from the same call as in the constructor without data.
        /// </summary>
        internal NetworkInvoker(IntPtr data, int left, int top, int right, int bottom, bool withColor)
        {
            this.childPath = right - left;
            this.currentGenerator = bottom - top;

            if (withColor)
            {
                this.bytesPerPixel = 4;
                this.userDataEnabled = ActionQueue.OpenMethod(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.userDataEnabled = ActionQueue.OrderAspect(left, top, right, bottom);
            }

            if (this.userDataEnabled == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(381));
            }
        }

        /// <summary>
        /// Keeps the source's bytesPerPixel and takes a new handle that ActionQueue derives from
        /// the source handle and the given bounds; the source object itself is not retained.
        /// </summary>
        internal NetworkInvoker(NetworkInvoker source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.childPath = right - left;
            this.currentGenerator = bottom - top;
            this.userDataEnabled = ActionQueue.DisposeConfig(source.userDataEnabled, left, top, right, bottom);

            if (this.userDataEnabled == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(381));
            }
        }

        protected virtual void LoadAddin(bool disposing)
        {
            if (!disposed)
            {
                if (userDataEnabled != IntPtr.Zero)
                {
                    ActionQueue.EnableResource(userDataEnabled);
                }

                disposed = true;
            }
        }

        ~NetworkInvoker()
        {
            LoadAddin(false);
        }

        public void Dispose()
        {
            LoadAddin(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the stored width and height, while NavigateXmlFile below sends a caller-given size
        /// to the same ActionQueue call.
        /// </summary>
        internal void RegisterDisk(int x, int y)
        {
            ActionQueue.ReduceFile(this.userDataEnabled, x, y, childPath, currentGenerator);
        }

        internal void NavigateXmlFile(int x, int y, int width, int height)
        {
            ActionQueue.ReduceFile(this.userDataEnabled, x, y, width, height);
        }

        /// <summary>
        /// Passes the array straight through; ResolveStream does the same with a different
        /// ActionQueue call.
        /// </summary>
        internal void ClearBitmap(byte[] data)
        {
            ActionQueue.IncreaseServer(userDataEnabled, data);
        }

        internal void ResolveStream(byte[] data)
        {
            ActionQueue.IncreaseView(userDataEnabled, data);
        }
    }
}
