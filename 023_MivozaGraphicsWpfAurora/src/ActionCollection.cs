namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    
    [SuppressUnmanagedCodeSecurity]
    internal class ActionCollection : IDisposable
    {
        internal IntPtr fontToken;
        private Boolean disposed;
        
        /// <summary>
        /// Wraps a native handle made from the color's handle. A zero handle throws
        /// OutOfMemoryException, so a constructed instance never holds zero.
        /// </summary>
        internal ActionCollection(DirectoryQueue color)
        {
            this.fontToken = DirectoryProvider.ToggleTeltanex(color.fontToken);

            if (this.fontToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(1));
            }
        }
        
        /// <summary>
        /// Releases the handle only once. Later calls, and the finalizer after Dispose, do nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (this.fontToken != IntPtr.Zero)
                {
                    DirectoryProvider.ReduceBuilder(this.fontToken);
                }

                this.disposed = true;
            }
        }
        
        ~ActionCollection()
        {
            Dispose(false);
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void ShowSymbol(Double x1, Double y1, Double x2, Double y2)
        {
            DirectoryProvider.CloseStub(this.fontToken, x1, y1, x2, y2);
        }

        internal void AllocateCommand(StoreTable shading)
        {
            DirectoryProvider.QuoteEditor(this.fontToken, shading.fontToken);
        }
    }
}
