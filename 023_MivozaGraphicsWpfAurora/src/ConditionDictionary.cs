using System;
using MivaFen;

using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns a native object built from a color and a numeric value. It is freed at most once.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ConditionDictionary : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        protected virtual void SaveStub(bool disposing)
        {
            if (!disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    Directory.InsertAddin(this.handle);
                }

                disposed = true;
            }
        }

        ~ConditionDictionary()
        {
            SaveStub(false);
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            SaveStub(true);

            GC.SuppressFinalize(this);
        }
       
        internal ConditionDictionary(Node color, double value)
        {
            // The color struct is passed by value. A zero handle is reported as out of memory.
            this.handle = Directory.RemoveMenu(color.value, value);
            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(322));
        }

        internal void CloseIcon(double xOffsetX, double xOffsetY, double yOffsetX, double yOffsetY)
        {
            Directory.RemoveDevice(handle, xOffsetX, xOffsetY, yOffsetX, yOffsetY);
        }
        
        internal void JoinMemory(double xScaleX, double xScaleY, double yScaleX, double yScaleY, double xShearX, double yShearY, double[] array, int width, int height, double stepInterval)
        {
            // A null array is allowed and is sent with length 0. Otherwise the length comes from
            // the array itself.
            int length = array != null ? array.Length : 0;

            Directory.NavigateLine(handle, xScaleX, xScaleY, yScaleX, yScaleY, xShearX, yShearY, array, length, width, height, stepInterval);
        }

        /// <summary>
        /// source must not be null, because its handle is read directly.
        /// </summary>
        internal void CopyAssistant(OptionsInfo source)
        {
            Directory.ConnectEmulator(handle, source.handle);
        }
    }
}
