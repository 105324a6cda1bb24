/*
 * Base class for a set of operations used through virtual dispatch. Each method here is a default
 * that does nothing or returns a default value, and a subclass such as BitmapSet overrides them to
 * forward to native code. Code holding this base type can call any operation without knowing
 * whether a native-backed subclass stands behind it. Dispose is virtual so that a subclass can
 * release native state through a base-typed reference.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class FileEventArgs
    {
        /// <summary>
        /// Holds an arbitrary object; nothing in this class reads or writes it.
        /// </summary>
        internal object previousName;

        internal FileEventArgs()
        {
        }

        /// <summary>
        /// Empty by default; BitmapSet overrides it to free its native handle and suppress
        /// finalization.
        /// </summary>
        public virtual void Dispose()
        {

        }

        internal virtual void ConnectStub(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {

        }

        internal virtual void ViewIcon(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {

        }

        internal virtual void TestCondition(double previousName, double nextLog, double versionList, double lockAvailable)
        {

        }

        internal virtual void FindStub(int previousName)
        {

        }

        internal virtual void PublishConnection(int previousName)
        {

        }

        internal virtual void LoadEditor(int previousName)
        {

        }

        internal virtual void DeployTextFile(double previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues)
        {

        }

        /// <summary>
        /// Returns a default-constructed PdfMatrix. BitmapSet's override instead starts from
        /// identity values and lets native code fill them.
        /// </summary>
        internal virtual PdfMatrix InsertPartition()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// Same default as InsertPartition.
        /// </summary>
        internal virtual PdfMatrix CopyNetwork()
        {
            return new PdfMatrix();
        }

        internal virtual void ReplacePlugin(PackageLayout previousName, MethodQueue nextLog)
        {

        }

        internal virtual void ShowConnection(DialogSettings previousName, MethodQueue nextLog, int versionList, int lockAvailable)
        {

        }

        internal virtual void SortMenuItem(FileProvider previousName, double nextLog)
        {

        }

        internal virtual void ShowOptions(MethodQueue previousName, PackageLayout nextLog, byte versionList, byte lockAvailable)
        {

        }

        internal virtual void SortStub(int previousName, int nextLog, int versionList, int lockAvailable)
        {

        }

        internal virtual void ChangePage(ProcessInvoker previousName)
        {

        }

        /// <summary>
        /// Zeroes only the last two refs and leaves the first two as the caller passed them, so a
        /// caller gets a zero size without any native call.
        /// </summary>
        internal virtual void SaveSolution(ref int previousName, ref int nextLog, ref int versionList, ref int lockAvailable)
        {
            versionList = 0;
            lockAvailable = 0;
        }

        internal virtual void OpenXmlFile(ProcessInvoker previousName, int nextLog, int versionList)
        {

        }

        /// <summary>
        /// The Byte[] and IntPtr forms are separate virtual methods, so a subclass must override
        /// each form it supports. Any form left unoverridden silently does nothing.
        /// </summary>
        internal virtual void LoadXmlFile(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void LoadXmlFile(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void AllocateBitmap(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void AllocateBitmap(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void TestVector(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void ResolveTemplate(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void ResolveTemplate(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, double lockInstance)
        {

        }

        internal virtual void EditStore(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, UInt32 rootValues, double outputLength)
        {

        }

        internal virtual void EditStore(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, UInt32 rootValues, double outputLength)
        {

        }

        internal virtual void CloneStore(Byte[] previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, double rootValues)
        {

        }

        internal virtual void CloneStore(IntPtr previousName, UInt32 nextLog, UInt32 versionList, int lockAvailable, Byte[] lockInstance, double rootValues)
        {

        }

        /// <summary>
        /// No-op default. The BitmapSet override converts both MenuStream arguments to packed
        /// integers, so null arguments are tolerated only here.
        /// </summary>
        internal virtual void ChangeActivity(double previousName, double nextLog, double versionList, double lockAvailable, MenuStream lockInstance, MenuStream rootValues, bool outputLength)
        {

        }

        internal virtual void BuildProject(ProcessInvoker previousName, double nextLog)
        {

        }
    }
}
