/*
 * Owns a native drawing surface whose handle is created from a rectangle and freed once by Dispose
 * or the finalizer. The surface is four-channel or single-channel, it can be built from an
 * existing native handle, and it can be a sub-region of another ConfigToken. Width and height are
 * kept from the rectangle so that AttachStream can cover the whole surface without the caller
 * passing a size. Other types read handlerCollection to refer to this surface in their own native
 * calls.
 */
using System;
using System.Security;
using MivaFen.Resources;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class ConfigToken : IDisposable
    {
        private int channelCount;
        internal nint handlerCollection;
        internal int userDataLength;
        internal int keywordsID;
        private bool disposed;
        internal ConfigToken(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }
        /// <summary>
        /// Width and height come from the edges, e.g. left 10, right 110, top 0, bottom 50 gives
        /// 100 by 50. Any constructor that gets a zero handle throws, so a live instance never
        /// holds zero.
        /// </summary>
        internal ConfigToken(int left, int top, int right, int bottom, bool fourChannels)
        {
            this.userDataLength = right - left;
            this.keywordsID = bottom - top;
            if (fourChannels)
            {
                this.channelCount = 4;
                this.handlerCollection = SymbolInvoker.InsertDialog(left, top, right, bottom);
            }
            else
            {
                this.channelCount = 1;
                this.handlerCollection = SymbolInvoker.ChangeDirectory(left, top, right, bottom);
            }
            if (this.handlerCollection == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(381));
            }
        }

        /// <summary>
        /// Only the four-channel branch hands the given native handle on; the single-channel branch
        /// builds from the coordinates.
        /// </summary>
        internal ConfigToken(nint handle, int left, int top, int right, int bottom, bool fourChannels)
        {
            this.userDataLength = right - left;
            this.keywordsID = bottom - top;
            if (fourChannels)
            {
                this.channelCount = 4;
                this.handlerCollection = SymbolInvoker.FindTreeNode(handle, left, top, right, bottom);
            }
            else
            {
                this.channelCount = 1;
                this.handlerCollection = SymbolInvoker.ChangeDirectory(left, top, right, bottom);
            }
            if (this.handlerCollection == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(381));
            }
        }

        /// <summary>
        /// The sub-region keeps the source's channel count and is created from the source's handle,
        /// so the source must still be alive when this runs.
        /// </summary>
        internal ConfigToken(ConfigToken source, int left, int top, int right, int bottom)
        {
            this.channelCount = source.channelCount;
            this.userDataLength = right - left;
            this.keywordsID = bottom - top;
            this.handlerCollection = SymbolInvoker.BuildStore(source.handlerCollection, left, top, right, bottom);
            if (this.handlerCollection == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(381));
            }
        }

        /// <summary>
        /// Named differently from the other wrappers' release method, but it follows the same
        /// once-only release guarded by the disposed flag.
        /// </summary>
        protected virtual void FormatNetwork(bool disposing)
        {
            if (!disposed)
            {
                if (handlerCollection != IntPtr.Zero)
                {
                    SymbolInvoker.SavePackage(handlerCollection);
                }
                disposed = true;
            }
        }
        ~ConfigToken()
        {
            FormatNetwork(false);
        }

        public void Dispose()
        {
            FormatNetwork(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the stored width and height, so the region always has the surface's full size,
        /// placed at x, y.
        /// </summary>
        internal void AttachStream(int x, int y)
        {
            SymbolInvoker.UnregisterTextFile(this.handlerCollection, x, y, userDataLength, keywordsID);
        }

        /// <summary>
        /// Same native call as AttachStream, but with a size the caller chooses.
        /// </summary>
        internal void EditOptions(int x, int y, int width, int height)
        {
            SymbolInvoker.UnregisterTextFile(this.handlerCollection, x, y, width, height);
        }

        internal void JoinPage(byte[] data)
        {
            SymbolInvoker.ChangeTemplate(handlerCollection, data);
        }

        internal void QuotePage(byte[] data)
        {
            SymbolInvoker.SelectVector(handlerCollection, data);
        }

    }
}
