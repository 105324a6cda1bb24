/*
 * Creates a native object from a PathList's struct through DetachResource. It forwards four
 * doubles or a ServerProvider handle to that object and releases it once through DeleteDeployment
 * on Dispose or finalization.
 */
using SeldaZo;
using MivaFen.Graphics;
using System;
using System.Security;
namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class ServerFactory
        : 
        IDisposable
    {
        internal IntPtr cancelList;
        private bool disposed; 
        internal ServerFactory(PathList color)
        {
            // Passes the PaneLayout struct, not the packed UInt32 that MenuToken uses. color must
            // be non-null.
            this.cancelList=ProjectFactory.DetachResource(color.cancelList);
            if(this.cancelList==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(1));
            }
        }
        /// <summary>
        /// The disposed flag limits the DeleteDeployment call to one. The disposing argument is not
        /// read.
        /// </summary>
        protected virtual void ChangeImage(Boolean disposing)
        {
            if(!disposed) {
                if(this.cancelList!=IntPtr.Zero) {
                    ProjectFactory.DeleteDeployment(this.cancelList);
                } 
                disposed=true;
            }
        }
        ~ServerFactory()
        {
            ChangeImage(false);
        }
        public void Dispose()
        {
            ChangeImage(true);
            GC.SuppressFinalize(this);
        }
        internal void ViewGroup(Double value1,Double value2,Double value3,Double value4)
        {
            ProjectFactory.GenerateDisk(this.cancelList,value1,value2,value3,value4);
        }
        /// <summary>
        /// provider must be non-null, because its handle is read without a check.
        /// </summary>
        internal void ConnectPath(ServerProvider provider)
        {
            ProjectFactory.ReplacePath(this.cancelList,provider.cancelList);
        }
    }
}
