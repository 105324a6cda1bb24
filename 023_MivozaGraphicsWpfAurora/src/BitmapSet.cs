/*
 * Wraps one native object whose handle is copied from a ProcessInvoker's handle, and sends each
 * overridden FileEventArgs operation to an AddinSerializer call with that handle as the first
 * argument. Callers that hold a FileEventArgs reference reach these native calls through virtual
 * dispatch, while the base class keeps no-op defaults. Arguments of type ProcessInvoker,
 * DialogSettings, MethodQueue, PackageLayout and FileProvider are unwrapped to their raw pointers
 * before each call. RemoveRegistry releases the handle once, whether it is reached from Dispose or
 * from the finalizer.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class BitmapSet : FileEventArgs, IDisposable
    {
        /// <summary>
        /// Native handle owned by this instance; it is nonzero after construction and is freed by
        /// RemoveRegistry.
        /// </summary>
        internal IntPtr nextLog;
        /// <summary>
        /// Set after the first release, so a later Dispose or finalizer run does not free the
        /// handle a second time.
        /// </summary>
        private bool versionList = false;

        /// <summary>
        /// Requires a non-null source whose handle the native call copies. A zero result is raised
        /// as OutOfMemoryException with a message from TemplateScope.CopyFunction, so no instance
        /// ever exists without a handle.
        /// </summary>
        internal BitmapSet(ProcessInvoker previousName)
        {
            this.nextLog = AddinSerializer.CloneConfig(previousName.nextLog);

            if (this.nextLog == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(125));
            }
        }

        /// <summary>
        /// Shared release path for Dispose and the finalizer. It frees the handle only if the
        /// handle is nonzero and not yet released, then marks the instance released even when the
        /// handle was zero.
        /// </summary>
        protected virtual void RemoveRegistry(bool previousName)
        {
            if (!this.versionList)
            {
                if (this.nextLog != IntPtr.Zero)
                {
                    AddinSerializer.DeleteTreeNode(this.nextLog);
                }

                versionList = true;
            }
        }

        /// <summary>
        /// Backup release for the case where Dispose was never called.
        /// </summary>
        ~BitmapSet()
        {
            this.RemoveRegistry(false);
        }

        public override void Dispose()
        {
            this.RemoveRegistry(true);
            // Dispose has already freed the handle, so the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        internal override void ConnectStub(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {
            AddinSerializer.CopySelection(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        internal override void ViewIcon(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {
            AddinSerializer.CloneDeployment(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        internal override void TestCondition(double previousName, double nextLog, double versionList, double lockAvailable)
        {
            AddinSerializer.TestFile(this.nextLog, previousName, nextLog, versionList, lockAvailable);
        }

        /// <summary>
        /// A nonzero native status becomes an InvalidOperationException; a zero status returns
        /// normally.
        /// </summary>
        internal override void FindStub(int previousName)
        {
            if (AddinSerializer.FreeStore(this.nextLog, previousName) != 0)
            {
                throw new InvalidOperationException(TemplateScope.CopyFunction(64));
            }
        }

        internal override void PublishConnection(int previousName)
        {
            AddinSerializer.IncreaseMemory(this.nextLog, previousName);
        }

        internal override void LoadEditor(int previousName)
        {
            AddinSerializer.ProcessContext(this.nextLog, previousName);
        }

        internal override void DeployTextFile(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {
            AddinSerializer.JoinTextFile(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Seeds the six ref values with the identity matrix (1, 0, 0, 1, 0, 0), so any value the
        /// native call leaves unwritten stays at identity. It then builds a PdfMatrix from the
        /// results in the order a to f.
        /// </summary>
        internal override PdfMatrix InsertPartition()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;

            AddinSerializer.ReplaceSelection(this.nextLog, ref a, ref b, ref c, ref d, ref e, ref f);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Reads a matrix the same way as InsertPartition, but through a different native call.
        /// </summary>
        internal override PdfMatrix CopyNetwork()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;

            AddinSerializer.RemoveComponent(this.nextLog, ref a, ref b, ref c, ref d, ref e, ref f);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Both arguments must be non-null, because only their raw handles are passed, not the
        /// wrapper objects.
        /// </summary>
        internal override void ReplacePlugin(PackageLayout previousName, MethodQueue nextLog)
        {
            AddinSerializer.EnableForm(this.nextLog, previousName.previousName, nextLog.previousName);
        }

        internal override void ShowConnection(DialogSettings previousName, MethodQueue nextLog, int versionList, int lockAvailable)
        {
            AddinSerializer.RemoveOutline(this.nextLog, previousName.previousName, nextLog.previousName, versionList, lockAvailable);
        }

        internal override void SortMenuItem(FileProvider previousName, double nextLog)
        {
            AddinSerializer.BuildEditor(this.nextLog, previousName.previousName, nextLog);
        }

        /// <summary>
        /// previousName must be non-null, while a null nextLog is allowed and is sent as
        /// IntPtr.Zero.
        /// </summary>
        internal override void ShowOptions(MethodQueue previousName, PackageLayout nextLog, byte versionList, byte lockAvailable)
        {
            IntPtr parentIcon = nextLog != null ? nextLog.previousName : IntPtr.Zero;
            AddinSerializer.RebuildConfig(this.nextLog, previousName.previousName, parentIcon, versionList, lockAvailable);
        }

        /// <summary>
        /// Turns a position plus a size into two corner points. For (10, 20, 100, 50) the native
        /// call receives 10, 20, 110, 70.
        /// </summary>
        internal override void SortStub(int previousName, int nextLog, int versionList, int lockAvailable)
        {
            AddinSerializer.RebuildGroup(this.nextLog, previousName, nextLog, previousName + versionList, nextLog + lockAvailable);
        }

        /// <summary>
        /// A null argument is passed as IntPtr.Zero instead of raising an exception.
        /// </summary>
        internal override void ChangePage(ProcessInvoker previousName)
        {
            if (previousName != null)
            {
                AddinSerializer.CleanQueue(this.nextLog, previousName.nextLog);
            }
            else
            {
                AddinSerializer.CleanQueue(this.nextLog, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The native call fills the first two refs and two far-corner values, and each size is the
        /// difference between them. Corners (10, 20) and (110, 70) give versionList 100 and
        /// lockAvailable 50, which reverses SortStub's conversion.
        /// </summary>
        internal override void SaveSolution(ref int previousName, ref int nextLog, ref int versionList, ref int lockAvailable)
        {
            int xx = 0;
            int yy = 0;

            AddinSerializer.AddWindow(this.nextLog, ref previousName, ref nextLog, ref xx, ref yy);
            versionList = xx - previousName;
            lockAvailable = yy - nextLog;
        }

        internal override void OpenXmlFile(ProcessInvoker previousName, int nextLog, int versionList)
        {
            AddinSerializer.UnregisterDrive(this.nextLog, previousName.nextLog, nextLog, versionList);
        }

        /// <summary>
        /// The Byte[] and IntPtr overloads of each data method go to separate native entry points;
        /// all other arguments pass through unchanged.
        /// </summary>
        internal override void LoadXmlFile(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.SplitAssistant(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void LoadXmlFile(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.FreeServer(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void AllocateBitmap(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.DeleteIcon(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void AllocateBitmap(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.CheckComponent(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void TestVector(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.BatchBuildActivator(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void ResolveTemplate(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.ReplaceClient(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void ResolveTemplate(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {
            AddinSerializer.BatchBuildPartition(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        internal override void EditStore(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, UInt32 rootValues, double outputLength)
        {
            AddinSerializer.NavigateReference(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        internal override void EditStore(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, UInt32 rootValues, double outputLength)
        {
            AddinSerializer.FreeTeltanex(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        internal override void CloneStore(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, double rootValues)
        {
            AddinSerializer.ViewDeployment(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        internal override void CloneStore(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, double rootValues)
        {
            AddinSerializer.UnregisterGroup(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Both MenuStream arguments must be non-null, because each is packed into a 32-bit integer
        /// by MenuStream.CopyFunction. The flag is sent as 1 or 0.
        /// </summary>
        internal override void ChangeActivity(double previousName, double nextLog, double versionList, double lockAvailable, MenuStream lockInstance, MenuStream rootValues, bool outputLength)
        {
            AddinSerializer.JoinGroup(this.nextLog, previousName, nextLog, versionList, lockAvailable, lockInstance.CopyFunction(), rootValues.CopyFunction(), outputLength ? 1 : 0);
        }

        /// <summary>
        /// previousName must be non-null; its handle is passed together with the number.
        /// </summary>
        internal override void BuildProject(ProcessInvoker previousName, double nextLog)
        {
            AddinSerializer.ProcessPath(this.nextLog, previousName.nextLog, nextLog);
        }
    }
}
