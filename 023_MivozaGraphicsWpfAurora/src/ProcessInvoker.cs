/*
 * Owns a native object created by one of three constructors: from four integers, from an existing
 * pointer, or from another ProcessInvoker. Each constructor stores two spans, each the difference
 * of two of its integer arguments, and a zero handle raises OutOfMemoryException. Other wrappers
 * read nextLog to pass this object to their native calls. TestCondition frees the object once,
 * from Dispose or from the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ProcessInvoker : IDisposable
    {
        /// <summary>
        /// Set to 4 or 1 depending on the branch taken at creation, and copied by the
        /// ProcessInvoker-based constructor.
        /// </summary>
        private int previousName;
        internal IntPtr nextLog;
        internal int versionList;
        internal int lockAvailable;
        /// <summary>
        /// Release flag, so the handle is freed at most once.
        /// </summary>
        private bool lockInstance = false;
        internal ProcessInvoker(int previousName, int nextLog, int versionList, int lockAvailable)
            : this(previousName, nextLog, versionList, lockAvailable, true)
        {
        }

        /// <summary>
        /// With (0, 0, 640, 480) the stored spans are 640 and 480. The flag chooses which native
        /// call receives the four original values.
        /// </summary>
        internal ProcessInvoker(int previousName, int nextLog, int versionList, int lockAvailable, bool lockInstance)
        {
            this.versionList = versionList - previousName;
            this.lockAvailable = lockAvailable - nextLog;

            if (lockInstance)
            {
                this.previousName = 4;
                this.nextLog = AddinSerializer.ReplaceSolution(previousName, nextLog, versionList, lockAvailable);
            }
            else
            {
                this.previousName = 1;
                this.nextLog = AddinSerializer.ExtractNode(previousName, nextLog, versionList, lockAvailable);
            }

            if (this.nextLog == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(381));
            }
        }

        /// <summary>
        /// The spans come from the last four integers, as in the four-integer form. When rootValues
        /// is false, the pointer argument is not passed on.
        /// </summary>
        internal ProcessInvoker(IntPtr previousName, int nextLog, int versionList, int lockAvailable, int lockInstance, bool rootValues)
        {
            this.versionList = lockAvailable - nextLog;
            this.lockAvailable = lockInstance - versionList;

            if (rootValues)
            {
                this.previousName = 4;
                this.nextLog = AddinSerializer.ResolvePath(previousName, nextLog, versionList, lockAvailable, lockInstance);
            }
            else
            {
                this.previousName = 1;
                this.nextLog = AddinSerializer.ExtractNode(nextLog, versionList, lockAvailable, lockInstance);
            }

            if (this.nextLog == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(381));
            }
        }

        /// <summary>
        /// previousName must be non-null. Its stored 4-or-1 value is copied, while the native
        /// object is derived from its handle.
        /// </summary>
        internal ProcessInvoker(ProcessInvoker previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
        {
            this.previousName = previousName.previousName;
            this.versionList = lockAvailable - nextLog;
            this.lockAvailable = lockInstance - versionList;

            this.nextLog = AddinSerializer.SelectEditor(previousName.nextLog, nextLog, versionList, lockAvailable, lockInstance);

            if (this.nextLog == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(381));
            }
        }

        protected virtual void TestCondition(bool previousName)
        {
            if (!this.lockInstance)
            {
                if (this.nextLog != IntPtr.Zero)
                {
                    AddinSerializer.BatchBuildPath(this.nextLog);
                }

                this.lockInstance = true;
            }
        }

        ~ProcessInvoker()
        {
            this.TestCondition(false);
        }

        public void Dispose()
        {
            this.TestCondition(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the spans stored at construction, so only the two starting values vary per call;
        /// PublishConnection instead takes all four explicitly.
        /// </summary>
        internal void FindStub(int previousName, int nextLog)
        {
            AddinSerializer.ClearTreeNode(this.nextLog, previousName, nextLog, this.versionList, this.lockAvailable);
        }

        internal void PublishConnection(int previousName, int nextLog, int versionList, int lockAvailable)
        {
            AddinSerializer.ClearTreeNode(this.nextLog, previousName, nextLog, versionList, lockAvailable);
        }

        internal void LoadEditor(Byte[] previousName)
        {
            AddinSerializer.EnableCondition(this.nextLog, previousName);
        }

        internal void DeployTextFile(Byte[] previousName)
        {
            AddinSerializer.RebuildView(this.nextLog, previousName);
        }
    }
}
