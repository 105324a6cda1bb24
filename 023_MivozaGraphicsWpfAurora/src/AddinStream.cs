/*
 * Owns one native handle from ProjectFactory.AddTemplate and forwards point and curve coordinates
 * to ProjectFactory functions together with that handle. MenuToken reads the cancelList field to
 * pass the handle into its own native calls. The handle is released through
 * ProjectFactory.FindQueue on Dispose or finalization.
 */
using SeldaZo;
using System;
using System.Security;
namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class AddinStream
        : IDisposable
    {
        internal IntPtr cancelList;
        private bool disposed;
        /// <summary>
        /// A zero handle from AddTemplate becomes an OutOfMemoryException, so construction only
        /// succeeds when the handle is non-zero.
        /// </summary>
        internal AddinStream(Int32 value1,Int32 value2)
        {
            this.cancelList=ProjectFactory.AddTemplate(value1,value2);
            if(this.cancelList==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(194));
            }
        }
        /// <summary>
        /// The disposed flag limits the release to one call, so a second Dispose or a finalizer run
        /// after Dispose does nothing. The disposing argument is not read, so both paths release
        /// the same way.
        /// </summary>
        protected virtual void ChangeImage(Boolean disposing)
        {
            if(!disposed) {
                if(this.cancelList!=IntPtr.Zero) {
                    ProjectFactory.FindQueue(this.cancelList);
                }
                disposed=true;
            }
        }
        ~AddinStream()
        {
            ChangeImage(false);
        }
        public void Dispose()
        {
            ChangeImage(true);
            // Suppressing finalization after the release keeps the finalizer from running for an
            // already released handle.
            GC.SuppressFinalize(this);
        }
        internal void ViewGroup(Double x,Double y)
        {
            ProjectFactory.ShowTeltanex(this.cancelList,x,y);
        }
        internal void ConnectPath(Double x,Double y)
        {
            ProjectFactory.RebuildWindow(this.cancelList,x,y);
        }
        internal void ResolveBitmap(Double x1,Double y1,Double x2,Double y2,Double x3,Double y3)
        {
            ProjectFactory.ExitEditor(this.cancelList,x1,y1,x2,y2,x3,y3);
        }
        internal void SaveQueue()
        {
            ProjectFactory.RebuildOutline(cancelList);
        }
        internal void FreeBitmap(Byte[] commands,Double[] coordinates)
        {
            // Each array is passed with its own Length, so the two counts may differ. A null array
            // throws NullReferenceException before the native call is made.
            ProjectFactory.ListMemory(this.cancelList,commands,commands.Length,coordinates,coordinates.Length);
        }
    }
}
