/*
 * Owns a native object made from a MenuStream's four-value struct and one number; a zero handle
 * raises OutOfMemoryException. EnableControl frees the handle once, from Dispose or from the
 * finalizer. The remaining methods call AddinSerializer with this handle first, and BitmapSet
 * unwraps previousName the same way.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class PackageLayout : IDisposable
    {
        internal IntPtr previousName;
        /// <summary>
        /// Release flag, so the handle is freed at most once.
        /// </summary>
        private bool nextLog = false;
        internal PackageLayout(MenuStream previousName, double nextLog)
        {
            this.previousName = AddinSerializer.SaveTemplate(previousName.previousName, nextLog);
            if (this.previousName == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(322));
            }
        }

        protected virtual void EnableControl(bool previousName)
        {
            if (!this.nextLog)
            {
                if (this.previousName != IntPtr.Zero)
                {
                    AddinSerializer.OrderAction(this.previousName);
                }

                this.nextLog = true;
            }
        }

        ~PackageLayout()
        {
            this.EnableControl(false);
        }

        public void Dispose()
        {
            this.EnableControl(true);
            GC.SuppressFinalize(this);
        }

        internal void ConnectStub(double previousName, double nextLog, double versionList, double lockAvailable)
        {
            AddinSerializer.SplitAspect(this.previousName, previousName, nextLog, versionList, lockAvailable);
        }

        /// <summary>
        /// The array may be null, in which case its length is sent as 0 next to the null array.
        /// Otherwise its actual Length is sent, so the count always matches the data passed.
        /// </summary>
        internal void ViewIcon(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double[] outputLength, int wrapperMap, int outputDisposed, double fontCollection)
        {
            int arrayLength = outputLength != null ? outputLength.Length : 0;

            AddinSerializer.ResolveTeltanex(this.previousName, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, arrayLength, wrapperMap, outputDisposed, fontCollection);
        }

        /// <summary>
        /// previousName must be non-null; its raw handle is passed.
        /// </summary>
        internal void TestCondition(FileProvider previousName)
        {
            AddinSerializer.UnregisterDockingPane(this.previousName, previousName.previousName);
        }
    }
}
