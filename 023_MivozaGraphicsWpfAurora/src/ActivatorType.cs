/*
 * Wraps one native handle obtained from PartitionProvider.ProcessSolution and forwards each method
 * to a PartitionProvider function, with that handle as the first argument. If no handle comes
 * back, construction fails with OutOfMemoryException. The handle is released once, through either
 * Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ActivatorType
        :
        IDisposable
    {
        /// <summary>
        /// Native handle. Other wrappers, such as MethodCollection, read it directly to pass this
        /// object to their native calls.
        /// </summary>
        internal readonly IntPtr generator;

        private bool disposed;

        internal ActivatorType(int first, int second)
        {
            this.generator = PartitionProvider.ProcessSolution(first, second);
            if (this.generator == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(194));
            }
        }

        /// <summary>
        /// Releases the handle with RemoveControl whether it is reached from Dispose or from the
        /// finalizer; the disposed flag makes any later call do nothing.
        /// </summary>
        protected virtual void ConnectPath(bool disposing)
        {
            // Ensures that we only free/call Dispose once.
            if (!this.disposed)
            {
                if (this.generator != IntPtr.Zero)
                {
                    PartitionProvider.RemoveControl(this.generator);
                }
                this.disposed = true;
            }
        }

        ~ActivatorType()
        {
            ConnectPath(false);
        }

        /// <summary>
        /// Free native resources
        /// </summary>
        public void Dispose()
        {
            ConnectPath(true);
            GC.SuppressFinalize(this);
        }

        internal void SortImage(double x, double y)
        {
            PartitionProvider.ListDrive(this.generator, x, y);
        }

        internal void FindVector(double x, double y)
        {
            PartitionProvider.LoadComponent(this.generator, x, y);
        }

        internal void OpenAssistant(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            PartitionProvider.SaveBitmap(this.generator, m11, m12, m21, m22, offsetX, offsetY);
        }

        internal void RegisterSymbol()
        {
            PartitionProvider.DeployDeployment(generator);
        }

        internal void RemoveStream(byte[] commands, double[] values)
        {
            // Both lengths are read from the arrays themselves, so a null commands or values array
            // throws NullReferenceException before the native call.
            PartitionProvider.HideMethod(this.generator, commands, commands.Length, values, values.Length);
        }
    }
}
