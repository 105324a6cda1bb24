namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    
    [SuppressUnmanagedCodeSecurity]
    internal class StoreTable : IDisposable
    {
        internal IntPtr fontToken;
        private Boolean disposed;
        
        /// <summary>
        /// The twelve values and the mode go unchanged to the native call with the bitmap's handle.
        /// A zero result throws OutOfMemoryException.
        /// </summary>
        internal StoreTable(PluginTree bitmap, Double value1, Double value2, Double value3, Double value4, Double value5, Double value6, Double value7, Double value8, Double value9, Double value10, Double value11, Double value12, Int32 mode)
        {
            this.fontToken = DirectoryProvider.AddAssistant(bitmap.nextNode, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
            if (this.fontToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(255));
            }
        }
        
        /// <summary>
        /// Frees the native handle only once.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (this.fontToken != IntPtr.Zero)
                {
                    DirectoryProvider.UpdatePane(this.fontToken);
                }

                this.disposed = true;
            }
        }
        
        ~StoreTable()
        {
            Dispose(false);
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
