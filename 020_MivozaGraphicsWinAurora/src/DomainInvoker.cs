/*
 * Wraps a handle that ComponentStack creates from four integer coordinates, optionally together
 * with a source IntPtr or another DomainInvoker. It also stores two extents: the third coordinate
 * minus the first, and the fourth minus the second. PackageHelper, ImageSet and other classes read
 * wrapperInitialized to pass the handle on. The handle is released at most once through
 * ComponentStack.ExtractAspect.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DomainInvoker : IDisposable
    {
        /// <summary>
        /// Set to 4 when the creation flag is true and to 1 when it is false. The copying
        /// constructor takes this value from its source instead.
        /// </summary>
        private readonly Int32 previousMessage;
        internal IntPtr wrapperInitialized;
        internal Int32 fontCollection;
        internal Int32 handlerDisposed;

        private Boolean windowCollection;

        /// <summary>
        /// Sets the flag to true, so creation goes through ComponentStack.Delete and
        /// previousMessage becomes 4.
        /// </summary>
        internal DomainInvoker(Int32 previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed)
            : this(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, true)
        {
        }

        internal DomainInvoker(Int32 previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed, Boolean windowCollection)
        {
            // The stored values are extents, not end coordinates. For arguments 10, 20, 110 and
            // 70, fontCollection is 100 and handlerDisposed is 50.
            this.fontCollection = fontCollection - previousMessage;
            this.handlerDisposed = handlerDisposed - wrapperInitialized;

            if (windowCollection)
            {
                this.previousMessage = 4;
                this.wrapperInitialized = ComponentStack.Delete(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
            }
            else
            {
                this.previousMessage = 1;
                this.wrapperInitialized = ComponentStack.QuoteForm(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
            }

            if (this.wrapperInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(381));
            }
        }

        /// <summary>
        /// Here the four integers come after the IntPtr, and the extents are computed from them in
        /// the same way. The IntPtr reaches ComponentStack only when uriLength is true, because
        /// QuoteForm takes just the four integers.
        /// </summary>
        internal DomainInvoker(IntPtr previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed, Int32 windowCollection, Boolean uriLength)
        {
            this.fontCollection = handlerDisposed - wrapperInitialized;
            this.handlerDisposed = windowCollection - fontCollection;

            if (uriLength)
            {
                this.previousMessage = 4;
                this.wrapperInitialized = ComponentStack.FindIcon(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
            }
            else
            {
                this.previousMessage = 1;
                this.wrapperInitialized = ComponentStack.QuoteForm(wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
            }

            if (this.wrapperInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(381));
            }
        }

        /// <summary>
        /// Creates a new handle from the source's handle through ExtractStub and takes
        /// previousMessage from the source. A null source throws NullReferenceException.
        /// </summary>
        internal DomainInvoker(DomainInvoker previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed, Int32 windowCollection)
        {
            this.previousMessage = previousMessage.previousMessage;
            this.fontCollection = handlerDisposed - wrapperInitialized;
            this.handlerDisposed = windowCollection - fontCollection;
            this.wrapperInitialized = ComponentStack.ExtractStub(previousMessage.wrapperInitialized, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);

            if (this.wrapperInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(381));
            }
        }

        /// <summary>
        /// The flag limits release to one call. The Boolean argument is not read.
        /// </summary>
        protected virtual void UnregisterPartition(Boolean previousMessage)
        {
            if (!windowCollection)
            {
                if (wrapperInitialized != IntPtr.Zero)
                {
                    ComponentStack.ExtractAspect(wrapperInitialized);
                }
                windowCollection = true;
            }
        }

        ~DomainInvoker()
        {
            UnregisterPartition(false);
        }

        public void Dispose()
        {
            UnregisterPartition(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends the two given integers together with the extents stored at construction.
        /// RemoveContext makes the same ComponentStack call, but with four values supplied by the
        /// caller.
        /// </summary>
        internal void RebuildXmlFile(Int32 previousMessage, Int32 wrapperInitialized)
        {
            ComponentStack.UnregisterFunction(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        internal void RemoveContext(Int32 previousMessage, Int32 wrapperInitialized, Int32 fontCollection, Int32 handlerDisposed)
        {
            ComponentStack.UnregisterFunction(this.wrapperInitialized, previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// BuildSelection and QuoteRegistry pass the byte array unchanged, null included, to
        /// different ComponentStack calls along with the handle.
        /// </summary>
        internal void BuildSelection(Byte[] previousMessage)
        {
            ComponentStack.PublishTemplate(wrapperInitialized, previousMessage);
        }

        internal void QuoteRegistry(Byte[] previousMessage)
        {
            ComponentStack.ReduceCommand(wrapperInitialized, previousMessage);
        }
    }
}
