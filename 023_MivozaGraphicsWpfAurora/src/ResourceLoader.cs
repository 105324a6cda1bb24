namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    
    [SuppressUnmanagedCodeSecurity]
    internal class ResourceLoader : IDisposable
    {
        internal IntPtr fontToken;
        private Boolean disposed;
        
        /// <summary>
        /// A zero handle from the native call throws OutOfMemoryException.
        /// </summary>
        internal ResourceLoader(Int32 option1, Int32 option2)
        {
            this.fontToken = DirectoryProvider.ClearStub(option1, option2);
            if (this.fontToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(194));
            }
        }
        
        /// <summary>
        /// Frees the native handle once. Repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (this.fontToken != IntPtr.Zero)
                {
                    DirectoryProvider.DeleteTeltanex(this.fontToken);
                }

                this.disposed = true;
            }
        }
        
        ~ResourceLoader()
        {
            Dispose(false);
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        internal void ShowSymbol(Double x, Double y)
        {
            DirectoryProvider.HideActivity(this.fontToken, x, y);
        }

        internal void AllocateCommand(Double x, Double y)
        {
            DirectoryProvider.PublishDomain(this.fontToken, x, y);
        }

        internal void UncheckDisk(Double x1, Double y1, Double x2, Double y2, Double x3, Double y3)
        {
            DirectoryProvider.FormatReference(this.fontToken, x1, y1, x2, y2, x3, y3);
        }

        internal void ConnectNode()
        {
            DirectoryProvider.ChangeDirectory(this.fontToken);
        }
        
        /// <summary>
        /// The counts come from the array lengths, so both arrays must be non-null. A null array
        /// throws NullReferenceException before the native call.
        /// </summary>
        internal void ShowAspect(Byte[] types, Double[] points)
        {
            DirectoryProvider.UncheckStore(this.fontToken, types, types.Length, points, points.Length);
        }
    }
}
