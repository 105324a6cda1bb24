using System;
using MivaFen;

using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns a native object built from a NodeLoader source, twelve numeric parameters and a mode.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class OptionsInfo : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        /// <summary>
        /// The disposed flag makes repeated calls harmless, and the handle is freed on both the
        /// Dispose and finalizer paths.
        /// </summary>
        protected virtual void SaveStub(bool disposing)
        {
            if (!disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    Directory.DisposeProcess(this.handle);
                }

                disposed = true;
            }
        }

        ~OptionsInfo()
        {
            SaveStub(false);
        }

        public void Dispose()
        {
            SaveStub(true);

            GC.SuppressFinalize(this);
        }

        internal OptionsInfo(NodeLoader source, double parameter1, double parameter2, double parameter3, double parameter4, double parameter5, double parameter6, double parameter7, double parameter8, double parameter9, double parameter10, double parameter11, double parameter12, Int32 mode)
        {
            // Parameters are forwarded in this exact order. A zero handle is reported as out of
            // memory.
            this.handle = Directory.BatchBuildDrive(source.handle, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8, parameter9, parameter10, parameter11, parameter12, mode);
            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(255));
        }
    }
}
