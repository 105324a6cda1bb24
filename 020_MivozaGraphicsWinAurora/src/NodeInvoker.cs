/*
 * Declares the set of operations that ImageSet implements, as virtual members that do nothing or
 * return defaults. A call through a NodeInvoker reference therefore has an effect only when a
 * subclass overrides it. The members take this namespace's wrapper types, such as DomainInvoker,
 * DeploymentEventArgs, QueueLoader, DatabaseQueue, PackageHelper and ContextTable, and return
 * PdfMatrix values from MivaFen.Graphics. NodeInvoker declares a public Dispose but does not
 * implement IDisposable itself; ImageSet adds the interface.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class NodeInvoker
    {
        internal Object previousMessage;

        internal NodeInvoker()
        {
        }

        /// <summary>
        /// Does nothing here. ImageSet overrides it to release its handle, so calling Dispose
        /// through this type is valid for either class.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Like every void member below except IncreaseSymbol, this accepts its arguments and
        /// discards them.
        /// </summary>
        internal virtual void CopyEmulator(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
        }

        internal virtual void FormatReference(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
        }

        internal virtual void UnregisterPartition(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed)
        {
        }

        internal virtual void RebuildXmlFile(Int32 previousMessage)
        {
        }

        internal virtual void RemoveContext(Int32 previousMessage)
        {
        }

        internal virtual void BuildSelection(Int32 previousMessage)
        {
        }

        internal virtual void QuoteRegistry(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
        }

        /// <summary>
        /// Returns PdfMatrix's parameterless value, so its contents depend on PdfMatrix. ImageSet
        /// instead starts from 1, 0, 0, 1, 0, 0.
        /// </summary>
        internal virtual PdfMatrix UncheckConfig()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix TestEditor()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// The base versions never read their object arguments, so null does not throw here.
        /// ImageSet reads their handles, and null does throw there.
        /// </summary>
        internal virtual void BatchBuildWindow(DeploymentEventArgs previousMessage, QueueLoader wrapperInitialized)
        {
        }

        internal virtual void ClearStub(DatabaseQueue previousMessage, QueueLoader wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed)
        {
        }

        internal virtual void InsertDisk(PackageHelper previousMessage, Double wrapperInitialized)
        {
        }

        internal virtual void ListMethod(QueueLoader previousMessage, DeploymentEventArgs wrapperInitialized, Byte fontCollection, Byte handlerDisposed)
        {
        }

        internal virtual void ViewVector(Int32 previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed)
        {
        }

        internal virtual void GenerateDeployment(DomainInvoker previousMessage)
        {
        }

        /// <summary>
        /// This is the only void default that has an effect. It leaves the first two refs as passed
        /// and sets the last two to 0, so callers see zero extents. ImageSet instead computes all
        /// four from a ComponentStack result.
        /// </summary>
        internal virtual void IncreaseSymbol(ref Int32 previousMessage, ref Int32 wrapperInitialized, ref Int32 fontCollection, ref Int32 handlerDisposed)
        {
            fontCollection = 0;
            handlerDisposed = 0;
        }

        internal virtual void SaveToolbox(DomainInvoker previousMessage, Int32 wrapperInitialized, Int32 fontCollection)
        {
        }

        /// <summary>
        /// EditDialog, ToggleRegistry, CloseMemory, ClearToolbox and ExitContext each come as a
        /// byte array and IntPtr pair, while UnregisterEmulator has only the IntPtr form.
        /// </summary>
        internal virtual void EditDialog(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void EditDialog(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void ToggleRegistry(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void ToggleRegistry(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void UnregisterEmulator(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void CloseMemory(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void CloseMemory(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
        }

        internal virtual void ClearToolbox(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, UInt32 uriLength, Double captionEnabled)
        {
        }

        internal virtual void ClearToolbox(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, UInt32 uriLength, Double captionEnabled)
        {
        }

        internal virtual void ExitContext(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, Double uriLength)
        {
        }

        internal virtual void ExitContext(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, Double uriLength)
        {
        }

        /// <summary>
        /// The ContextTable arguments are not converted here. ImageSet packs them into UInt32
        /// values before its call.
        /// </summary>
        internal virtual void HideMethod(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, ContextTable windowCollection, ContextTable uriLength, Boolean captionEnabled)
        {
        }

        internal virtual void TestPage(DomainInvoker previousMessage, Double wrapperInitialized)
        {
        }
    }
}
