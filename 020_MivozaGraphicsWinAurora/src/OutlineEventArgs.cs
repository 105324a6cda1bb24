/*
 * Owns a native surface handle plus its width and height, stored in queryID and containerHeader.
 * Three constructors create it: from a rectangle, from a caller's pixel pointer, or as a
 * sub-rectangle of another surface. Each constructor throws OutOfMemoryException on a zero handle,
 * and Dispose or the finalizer releases the handle once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class OutlineEventArgs
        : IDisposable
    {
        /// <summary>
        /// 4 for a full-color surface, 1 otherwise; a sub-surface copies its source's value.
        /// </summary>
        private int bytesPerPixel;

        internal IntPtr wrapperSet;

        internal int queryID;

        internal int containerHeader;

        private Boolean disposed;

        internal OutlineEventArgs(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        {
        }

        /// <summary>
        /// Width and height come from the corners: left 10, top 5, right 110 and bottom 55 give 100
        /// by 50. fullColor chooses between two native creators.
        /// </summary>
        internal OutlineEventArgs(int left, int top, int right, int bottom, Boolean fullColor)
        {
            this.queryID = right - left;
            this.containerHeader = bottom - top;

            if (fullColor)
            {
                this.bytesPerPixel = 4;
                this.wrapperSet = LineService.CopyOutline(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.wrapperSet = LineService.InsertReference(left, top, right, bottom);
            }

            if (this.wrapperSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(381));
            }
        }

        /// <summary>
        /// The data pointer reaches native code only when fullColor is true; otherwise the surface
        /// is created from the rectangle, as in the other constructor.
        /// </summary>
        internal OutlineEventArgs(IntPtr data, int left, int top, int right, int bottom, Boolean fullColor)
        {
            this.queryID = right - left;
            this.containerHeader = bottom - top;

            if (fullColor)
            {
                this.bytesPerPixel = 4;
                this.wrapperSet = LineService.BuildFunction(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.wrapperSet = LineService.InsertReference(left, top, right, bottom);
            }

            if (this.wrapperSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(381));
            }
        }

        /// <summary>
        /// Creates a surface over the given rectangle of source through the source's handle;
        /// disposing one doesn't dispose the other.
        /// </summary>
        internal OutlineEventArgs(OutlineEventArgs source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.queryID = right - left;
            this.containerHeader = bottom - top;

            this.wrapperSet = LineService.PrintControl(source.wrapperSet, left, top, right, bottom);

            if (this.wrapperSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(381));
            }
        }

        /// <summary>
        /// The disposed flag keeps the release to one call, whichever of Dispose or the finalizer
        /// runs first.
        /// </summary>
        protected virtual void InsertOutline(Boolean disposing)
        {
            if (this.disposed == false)
            {
                if (this.wrapperSet != IntPtr.Zero)
                {
                    LineService.DisconnectFile(this.wrapperSet);
                }

                disposed = true;
            }
        }

        ~OutlineEventArgs()
        {
            this.InsertOutline(false);
        }

        public void Dispose()
        {
            this.InsertOutline(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes the whole stored width and height; ProcessResource makes the same call with a
        /// size the caller chooses.
        /// </summary>
        internal void IncreaseStream(int x, int y)
        {
            LineService.AddCommand(this.wrapperSet, x, y, this.queryID, this.containerHeader);
        }

        internal void ProcessResource(int x, int y, int width, int height)
        {
            LineService.AddCommand(this.wrapperSet, x, y, width, height);
        }

        /// <summary>
        /// Both byte-array methods pass the array to native code as is, without a length.
        /// </summary>
        internal void DetachPane(byte[] data)
        {
            LineService.DisposeBookmark(this.wrapperSet, data);
        }

        internal void ReplaceEmulator(byte[] data)
        {
            LineService.JoinClient(this.wrapperSet, data);
        }
    }
}
