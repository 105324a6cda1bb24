/*
 * Wraps a native handle (wrapperID) and records the region's width in addressList and its height
 * in activeLog. There are four ways to create it: a new handle through LoadSymbol or PrintNetwork
 * depending on fullColor, a handle over caller-supplied memory through UnregisterEditor, or a
 * sub-region of another instance through DisableNode. MenuToken, ServerProvider and others pass
 * wrapperID into their own native calls. The handle is released once through TestCommand.
 */
using SeldaZo;
using System;
using System.Security;
namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class DatabaseInvoker
        : IDisposable
    {
        /// <summary>
        /// Set to 4 when fullColor is true and to 1 otherwise. The region constructor copies it
        /// from its source instead.
        /// </summary>
        private Int32 format;
        internal IntPtr wrapperID;
        internal Int32 addressList;
        internal Int32 activeLog;
        private Boolean disposed;
        /// <summary>
        /// Delegates with fullColor set to true.
        /// </summary>
        internal DatabaseInvoker(Int32 left,Int32 top,Int32 right,Int32 bottom)
            : this(left,top,right,bottom,true)
        {
        }
        internal DatabaseInvoker(Int32 left,Int32 top,Int32 right,Int32 bottom,Boolean fullColor)
        {
            // Width and height come from the edges. For example, left 10 and right 110 give
            // addressList 100. Edges given in reverse order produce negative values, which are
            // stored as they are.
            this.addressList=right-left;
            this.activeLog=bottom-top;
            if(fullColor) {
                this.format=4;
                this.wrapperID=ProjectFactory.LoadSymbol(left,top,right,bottom);
            }
            else {
                this.format=1;
                this.wrapperID=ProjectFactory.PrintNetwork(left,top,right,bottom);
            }
            if(this.wrapperID==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(381));
            }
        }
        internal DatabaseInvoker(IntPtr data,Int32 left,Int32 top,Int32 right,Int32 bottom,Boolean fullColor)
        {
            this.addressList=right-left;
            this.activeLog=bottom-top;
            if(fullColor) {
                this.format=4;
                this.wrapperID=ProjectFactory.UnregisterEditor(data,left,top,right,bottom);
            }
            else {
                this.format=1;
                this.wrapperID=ProjectFactory.PrintNetwork(left,top,right,bottom);
            }
            if(this.wrapperID==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(381));
            }
        }
        /// <summary>
        /// source must be non-null. The new handle is derived from source.wrapperID over the given
        /// rectangle, and it inherits source's format.
        /// </summary>
        internal DatabaseInvoker(DatabaseInvoker source,Int32 left,Int32 top,Int32 right,Int32 bottom)
        {
            this.format=source.format;
            this.addressList=right-left;
            this.activeLog=bottom-top;
            this.wrapperID=ProjectFactory.DisableNode(source.wrapperID,left,top,right,bottom);
            if(this.wrapperID==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(381));
            }
        }
        /// <summary>
        /// The disposed flag limits the TestCommand call to one. The disposing argument is not
        /// read.
        /// </summary>
        protected virtual void ResolveBitmap(Boolean disposing)
        {
            if(!disposed) {
                if(wrapperID!=IntPtr.Zero) {
                    ProjectFactory.TestCommand(wrapperID);
                }
                disposed=true;
            }
        }
        ~DatabaseInvoker()
        {
            ResolveBitmap(false);
        }
        public void Dispose()
        {
            ResolveBitmap(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Uses the stored width and height, so the whole region goes to offset x, y. FreeBitmap
        /// calls the same native function with an explicit size instead.
        /// </summary>
        internal void SaveQueue(Int32 x,Int32 y)
        {
            ProjectFactory.FindContext(this.wrapperID,x,y,addressList,activeLog);
        }
        internal void FreeBitmap(Int32 x,Int32 y,Int32 width,Int32 height)
        {
            ProjectFactory.FindContext(this.wrapperID,x,y,width,height);
        }
        internal void ViewSolution(Byte[] data)
        {
            ProjectFactory.ReduceGroup(wrapperID,data);
        }
        internal void UpdateCondition(Byte[] data)
        {
            ProjectFactory.TestAddin(wrapperID,data);
        }
    }
}
