/*
 * Owns a native object created from two integers; creation failure, shown by a zero handle, raises
 * OutOfMemoryException. EnableControl frees the handle once, called by Dispose or by the finalizer
 * when Dispose was skipped. The other methods forward numbers or arrays to AddinSerializer with
 * this handle first, and BitmapSet reads previousName to pass the handle along.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class MethodQueue : IDisposable
    {
        internal IntPtr previousName;
        /// <summary>
        /// Release flag that prevents a second free of the handle.
        /// </summary>
        private bool nextLog = false;
        internal MethodQueue(int previousName, int nextLog)
        {
            this.previousName = AddinSerializer.InsertSymbol(previousName, nextLog);
            if (this.previousName == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(194));
            }
        }

        protected virtual void EnableControl(bool previousName)
        {
            if (!this.nextLog)
            {
                if (this.previousName != IntPtr.Zero)
                {
                    AddinSerializer.ToggleQueue(this.previousName);
                }

                this.nextLog = true;
            }
        }

        ~MethodQueue()
        {
            this.EnableControl(false);
        }

        public void Dispose()
        {
            this.EnableControl(true);
            GC.SuppressFinalize(this);
        }

        internal void ConnectStub(double previousName, double nextLog)
        {
            AddinSerializer.ClearRegistry(this.previousName, previousName, nextLog);
        }

        internal void ViewIcon(double previousName, double nextLog)
        {
            AddinSerializer.CopyProject(this.previousName, previousName, nextLog);
        }

        internal void TestCondition(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {
            AddinSerializer.ViewTemplate(this.previousName, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        internal void FindStub()
        {
            AddinSerializer.ProcessRegistry(this.previousName);
        }

        /// <summary>
        /// Sends each array together with its length, which is read here. Both arrays must
        /// therefore be non-null, unlike in PackageLayout.ViewIcon, which sends a null array with
        /// length 0.
        /// </summary>
        internal void PublishConnection(Byte[] previousName, double[] nextLog)
        {
            AddinSerializer.OrderStream(this.previousName, previousName, previousName.Length, nextLog, nextLog.Length);
        }

    }
}
