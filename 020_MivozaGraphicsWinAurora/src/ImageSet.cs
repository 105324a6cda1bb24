/*
 * Overrides every NodeInvoker virtual member using one handle that ComponentStack.RegisterPage
 * creates from a DomainInvoker's handle. Each override passes that handle first, followed by its
 * own arguments or by handles read from DomainInvoker, DeploymentEventArgs, QueueLoader,
 * DatabaseQueue or PackageHelper objects. Those objects must not have been disposed when they are
 * passed. Some overrides change values on the way: ViewVector turns extents into end coordinates,
 * IncreaseSymbol turns end coordinates back into extents, and HideMethod packs ContextTable values
 * into integers. Two getters build PdfMatrix values from ref parameters. The handle is released at
 * most once through CleanQueue.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ImageSet : NodeInvoker, IDisposable
    {
        /// <summary>
        /// This object owns the handle, and every override passes it as the first argument.
        /// </summary>
        internal IntPtr wrapperInitialized;

        private Boolean fontCollection;

        /// <summary>
        /// A null DomainInvoker throws NullReferenceException. A zero result throws
        /// OutOfMemoryException, and the finalizer then sees a zero handle and releases nothing.
        /// </summary>
        internal ImageSet(DomainInvoker previousMessage)
        {
            wrapperInitialized = ComponentStack.RegisterPage(previousMessage.wrapperInitialized);

            if (wrapperInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(125));
            }
        }

        /// <summary>
        /// The flag limits release to one call, however often Dispose runs. The Boolean argument is
        /// not read.
        /// </summary>
        protected virtual void DisposeMethod(Boolean previousMessage)
        {
            if (!fontCollection)
            {
                if (wrapperInitialized != IntPtr.Zero)
                {
                    ComponentStack.CleanQueue(wrapperInitialized);
                }
                fontCollection = true;
            }
        }

        ~ImageSet()
        {
            DisposeMethod(false);
        }

        /// <summary>
        /// Overrides NodeInvoker.Dispose, so disposing through a NodeInvoker reference also
        /// releases this handle.
        /// </summary>
        public override void Dispose()
        {
            DisposeMethod(true);
            GC.SuppressFinalize(this);
        }

        internal override void CopyEmulator(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
            ComponentStack.ListCondition(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal override void FormatReference(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
            ComponentStack.AttachCondition(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal override void UnregisterPartition(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed)
        {
            ComponentStack.FreeProject(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// This is the only override that looks at a result. Any nonzero return from UpdateStream
        /// throws InvalidOperationException; the other overrides use no result from ComponentStack.
        /// </summary>
        internal override void RebuildXmlFile(Int32 previousMessage)
        {
            if (ComponentStack.UpdateStream(wrapperInitialized, previousMessage) != 0)
            {
                throw new InvalidOperationException(QueueStream.RebuildEmulator(64));
            }
        }

        internal override void RemoveContext(Int32 previousMessage)
        {
            ComponentStack.DisposePane(wrapperInitialized, previousMessage);
        }

        internal override void BuildSelection(Int32 previousMessage)
        {
            ComponentStack.ReduceMemory(wrapperInitialized, previousMessage);
        }

        internal override void QuoteRegistry(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
            ComponentStack.JoinDevice(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// The six locals start at 1, 0, 0, 1, 0, 0, and GenerateNode may overwrite them through
        /// ref. Any value the call leaves alone keeps that starting value in the returned
        /// PdfMatrix.
        /// </summary>
        internal override PdfMatrix UncheckConfig()
        {
            var previousMessage = 1.0;
            var wrapperInitialized = 0.0;
            var fontCollection = 0.0;
            var handlerDisposed = 1.0;
            var windowCollection = 0.0;
            var uriLength = 0.0;
            ComponentStack.GenerateNode(this.wrapperInitialized, ref previousMessage, ref wrapperInitialized, ref fontCollection, ref handlerDisposed, ref windowCollection, ref uriLength);
            return new PdfMatrix(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Same as UncheckConfig, but ResolveVector fills the six values.
        /// </summary>
        internal override PdfMatrix TestEditor()
        {
            var previousMessage = 1.0;
            var wrapperInitialized = 0.0;
            var fontCollection = 0.0;
            var handlerDisposed = 1.0;
            var windowCollection = 0.0;
            var uriLength = 0.0;
            ComponentStack.ResolveVector(this.wrapperInitialized, ref previousMessage, ref wrapperInitialized, ref fontCollection, ref handlerDisposed, ref windowCollection, ref uriLength);
            return new PdfMatrix(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Both arguments must be non-null, because their handles are read before the call.
        /// </summary>
        internal override void BatchBuildWindow(DeploymentEventArgs previousMessage, QueueLoader wrapperInitialized)
        {
            ComponentStack.DisableConfig(this.wrapperInitialized, previousMessage.previousMessage, wrapperInitialized.previousMessage);
        }

        /// <summary>
        /// The DatabaseQueue and QueueLoader handles are read directly, so neither argument may be
        /// null. The two integers are forwarded unchanged.
        /// </summary>
        internal override void ClearStub(DatabaseQueue previousMessage, QueueLoader wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed)
        {
            ComponentStack.AttachAspect(this.wrapperInitialized, previousMessage.previousMessage, wrapperInitialized.previousMessage, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// A null PackageHelper throws NullReferenceException before SplitBitmap runs.
        /// </summary>
        internal override void InsertDisk(PackageHelper previousMessage, Double wrapperInitialized)
        {
            ComponentStack.SplitBitmap(this.wrapperInitialized, previousMessage.previousMessage, wrapperInitialized);
        }

        /// <summary>
        /// The DeploymentEventArgs is optional and is sent as a zero handle when null. The
        /// QueueLoader must be non-null.
        /// </summary>
        internal override void ListMethod(QueueLoader previousMessage, DeploymentEventArgs wrapperInitialized, Byte fontCollection, Byte handlerDisposed)
        {
            var windowCollection = wrapperInitialized != null ? wrapperInitialized.previousMessage : IntPtr.Zero;
            ComponentStack.AddTeltanex(this.wrapperInitialized, previousMessage.previousMessage, windowCollection, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// Converts a position plus an extent into start and end coordinates. For example, 10, 20,
        /// 30, 40 becomes 10, 20, 40, 60. Int32 addition is unchecked by default, so very large
        /// sums wrap around.
        /// </summary>
        internal override void ViewVector(Int32 previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed)
        {
            ComponentStack.NavigateActivator(this.wrapperInitialized, previousMessage, wrapperInitialized, previousMessage + fontCollection, wrapperInitialized + handlerDisposed);
        }

        /// <summary>
        /// A null DomainInvoker is sent as a zero handle instead of throwing.
        /// </summary>
        internal override void GenerateDeployment(DomainInvoker previousMessage)
        {
            if (previousMessage != null)
            {
                ComponentStack.DeleteDatabase(wrapperInitialized, previousMessage.wrapperInitialized);
            }
            else
            {
                ComponentStack.DeleteDatabase(wrapperInitialized, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The first two refs go to BatchBuildIcon as in-out values, and the end coordinates come
        /// back in the two locals. The last two refs are then set to extents: a result of 10, 20,
        /// 110, 70 sets them to 100 and 50, the reverse of ViewVector. The incoming values of
        /// fontCollection and handlerDisposed are never read.
        /// </summary>
        internal override void IncreaseSymbol(ref Int32 previousMessage, ref Int32 wrapperInitialized, ref Int32 fontCollection, ref Int32 handlerDisposed)
        {
            var windowCollection = 0;
            var uriLength = 0;
            ComponentStack.BatchBuildIcon(this.wrapperInitialized, ref previousMessage, ref wrapperInitialized, ref windowCollection, ref uriLength);
            fontCollection = windowCollection - previousMessage;
            handlerDisposed = uriLength - wrapperInitialized;
        }

        /// <summary>
        /// A null DomainInvoker throws NullReferenceException before FormatBookmark runs.
        /// </summary>
        internal override void SaveToolbox(DomainInvoker previousMessage, Int32 wrapperInitialized, Int32 fontCollection)
        {
            ComponentStack.FormatBookmark(this.wrapperInitialized, previousMessage.wrapperInitialized, wrapperInitialized, fontCollection);
        }

        /// <summary>
        /// Each byte array overload here and below has an IntPtr twin that calls a different
        /// ComponentStack method. The source argument's type therefore decides which method runs.
        /// </summary>
        internal override void EditDialog(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.ConnectContext(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal override void EditDialog(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.ReduceFile(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal override void ToggleRegistry(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.SelectTemplate(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal override void ToggleRegistry(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.UpdatePartition(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        /// <summary>
        /// UnregisterEmulator has only the IntPtr form, the same as in NodeInvoker.
        /// </summary>
        internal override void UnregisterEmulator(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.ResolveSelection(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal override void CloseMemory(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.SplitAspect(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal override void CloseMemory(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Double windowCollection)
        {
            ComponentStack.InsertSelection(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        /// <summary>
        /// Two byte arrays and their accompanying values are forwarded unchanged, null included.
        /// </summary>
        internal override void ClearToolbox(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, UInt32 uriLength, Double captionEnabled)
        {
            ComponentStack.BatchBuildComponent(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        internal override void ClearToolbox(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, UInt32 uriLength, Double captionEnabled)
        {
            ComponentStack.OpenNode(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        internal override void ExitContext(Byte[] previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, Double uriLength)
        {
            ComponentStack.SplitStream(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal override void ExitContext(IntPtr previousMessage, UInt32 wrapperInitialized, UInt32 fontCollection, Int32 handlerDisposed, Byte[] windowCollection, Double uriLength)
        {
            ComponentStack.NavigatePage(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Each ContextTable is packed into a UInt32 by ContextTable.RebuildEmulator before the
        /// call, and the Boolean becomes 1 or 0. A null ContextTable throws NullReferenceException.
        /// </summary>
        internal override void HideMethod(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, ContextTable windowCollection, ContextTable uriLength, Boolean captionEnabled)
        {
            ComponentStack.DeleteSolution(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection.RebuildEmulator(), uriLength.RebuildEmulator(), captionEnabled ? 1 : 0);
        }

        /// <summary>
        /// A null DomainInvoker throws NullReferenceException before SortSelection runs.
        /// </summary>
        internal override void TestPage(DomainInvoker previousMessage, Double wrapperInitialized)
        {
            ComponentStack.SortSelection(this.wrapperInitialized, previousMessage.wrapperInitialized, wrapperInitialized);
        }
    }
}
