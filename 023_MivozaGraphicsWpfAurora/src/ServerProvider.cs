/*
 * Creates a native object through FreeDisk from a DatabaseInvoker's handle, twelve doubles and an
 * integer. It exposes the result in cancelList for MenuToken.ShowTreeNode and
 * ServerFactory.ConnectPath, and releases it once through EnableGroup.
 */
using SeldaZo;
using System;
using System.Security;
namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class ServerProvider
        : IDisposable
    {
        internal IntPtr cancelList;
        private Boolean disposed;
        /// <summary>
        /// surface must be non-null. A zero result from FreeDisk becomes an OutOfMemoryException,
        /// so construction only succeeds when the handle is non-zero.
        /// </summary>
        internal ServerProvider(DatabaseInvoker surface,Double value1,Double value2,Double value3,Double value4,Double value5,Double value6,Double value7,Double value8,Double value9,Double value10,Double value11,Double value12,Int32 value13)
        {
            this.cancelList=ProjectFactory.FreeDisk(surface.wrapperID,value1,value2,value3,value4,value5,value6,value7,value8,value9,value10,value11,value12,value13);
            if(this.cancelList==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(255));
            }
        }
        /// <summary>
        /// The disposed flag limits the EnableGroup call to one, whether Dispose or the finalizer
        /// comes first. The disposing argument is not read.
        /// </summary>
        protected virtual void ChangeImage(Boolean disposing)
        {
            if(!disposed) {
                if(this.cancelList!=IntPtr.Zero) {
                    ProjectFactory.EnableGroup(this.cancelList);
                }
                disposed=true;
            }
        }
        ~ServerProvider()
        {
            ChangeImage(false);
        }
        public void Dispose()
        {
            ChangeImage(true);
            GC.SuppressFinalize(this);
        }
    }
}
