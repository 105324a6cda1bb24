using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns one native handle that is created with two capacity hints. It is released once through
    /// Dispose or through the finalizer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class PluginSettings : IDisposable
    {
        internal IntPtr logPosition;
        private bool disposed = false;

        internal PluginSettings(int capacity1, int capacity2)
        {
            this.logPosition = MemoryList.ViewMenu(capacity1, capacity2);
            // A zero handle from the engine means creation failed and surfaces as
            // OutOfMemoryException.
            if (this.logPosition == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(194));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.logPosition != IntPtr.Zero)
                {
                    MemoryList.DisconnectAssistant(this.logPosition);
                }

                // Setting the flag even when the handle is zero keeps a later Dispose from
                // retrying.
                disposed = true;
            }
        }

        ~PluginSettings()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void CopyAddin(double x, double y)
        {
            MemoryList.UpdateConnection(this.logPosition, x, y);
        }

        internal void ProcessSelection(double x, double y)
        {
            MemoryList.GenerateXmlFile(this.logPosition, x, y);
        }

        /// <summary>
        /// Six coordinates are passed as three x/y pairs in argument order.
        /// </summary>
        internal void ShowCondition(double x1, double y1, double x2,
                                    double y2, double x3, double y3)
        {
            MemoryList.ClearMemory(this.logPosition, x1, y1, x2, y2, x3,
                                   y3);
        }

        internal void ProcessAssistant()
        {
            MemoryList.EditDrive(logPosition);
        }

        /// <summary>
        /// Both arrays are sent together with their own lengths, so neither may be null. The two
        /// arrays are not checked against each other.
        /// </summary>
        internal void PublishComponent(byte[] commands, double[] values)
        {
            MemoryList.LoadServer(this.logPosition, commands, commands.Length, values,
                                  values.Length);
        }
    }
}
