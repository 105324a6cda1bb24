/*
 * Wraps one handle that ComponentStack.ConnectServer creates from a ContextTable's struct, and
 * releases it at most once through ComponentStack.AddCommand, from either Dispose or the
 * finalizer. The other methods pass the handle to ComponentStack, together with four doubles or
 * with a PackageHelper's handle. ImageSet.ClearStub also reads the handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DatabaseQueue : IDisposable
    {
        internal IntPtr previousMessage;

        private Boolean wrapperInitialized;

        internal DatabaseQueue(ContextTable previousMessage)
        {
            this.previousMessage = ComponentStack.ConnectServer(previousMessage.previousMessage);

            // A zero handle means creation failed, so the constructor throws instead of returning
            // an object with no handle.
            if (this.previousMessage == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(1));
            }
        }

        /// <summary>
        /// The flag limits release to one call, even if Dispose runs twice. The Boolean argument is
        /// never read, so Dispose and the finalizer release the handle in the same way. The handle
        /// keeps its value after release, so call no other method on the object after that.
        /// </summary>
        protected virtual void ReplaceReference(Boolean previousMessage)
        {
            if (!wrapperInitialized)
            {
                if (this.previousMessage != IntPtr.Zero)
                {
                    ComponentStack.AddCommand(this.previousMessage);
                }
                wrapperInitialized = true;
            }
        }

        ~DatabaseQueue()
        {
            ReplaceReference(false);
        }

        public void Dispose()
        {
            ReplaceReference(true);
            GC.SuppressFinalize(this);
        }

        internal void CopyEmulator(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed)
        {
            ComponentStack.FindStore(this.previousMessage, previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        internal void FormatReference(PackageHelper previousMessage)
        {
            ComponentStack.CloneToolbox(this.previousMessage, previousMessage.previousMessage);
        }
    }
}
