namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    
    [SuppressUnmanagedCodeSecurity]
    internal class ProjectEventArgs : IDisposable
    {
        internal IntPtr fontToken;
        private Boolean disposed;
        
        /// <summary>
        /// The handle is made from the color's handle and the width. A zero result throws
        /// OutOfMemoryException.
        /// </summary>
        internal ProjectEventArgs(DirectoryQueue color, Double width)
        {
            this.fontToken = DirectoryProvider.ExtractPlugin(color.fontToken, width);
            if (this.fontToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(322));
            }
        }
        
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (this.fontToken != IntPtr.Zero)
                {
                    DirectoryProvider.ExitTreeNode(this.fontToken);
                }

                this.disposed = true;
            }
        }
        
        ~ProjectEventArgs()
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
            DirectoryProvider.PrintNetwork(this.fontToken, x1, y1, x2, y2);
        }

        internal void AllocateCommand(Double m11, Double m12, Double m21, Double m22, Double dx, Double dy, Double[] values, Int32 option1, Int32 option2, Double factor)
        {
            // A null values array is allowed and is passed with a count of 0.
            Int32 valueCount = values != null ? values.Length : 0;
            DirectoryProvider.CheckGroup(this.fontToken, m11, m12, m21, m22, dx, dy, values, valueCount, option1, option2, factor);
        }
        
        internal void UncheckDisk(StoreTable shading)
        {
            DirectoryProvider.PrintLine(this.fontToken, shading.fontToken);
        }
    }
}
