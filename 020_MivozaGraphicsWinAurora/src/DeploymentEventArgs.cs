/*
 * Wraps a handle that ComponentStack.InsertImage creates from a ContextTable's struct and one
 * extra double, and releases it at most once through ComponentStack.QuoteToolbar. The forwarding
 * methods pass the handle to ComponentStack with plain doubles, with a double array and its
 * length, or with a PackageHelper's handle. ImageSet.BatchBuildWindow and ImageSet.ListMethod also
 * read this handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DeploymentEventArgs : IDisposable
    {
        internal IntPtr previousMessage;

        private Boolean wrapperInitialized;

        internal DeploymentEventArgs(ContextTable previousMessage, Double wrapperInitialized)
        {
            this.previousMessage = ComponentStack.InsertImage(previousMessage.previousMessage, wrapperInitialized);

            // If InsertImage returns zero, the constructor throws OutOfMemoryException. The
            // finalizer then sees the zero handle and releases nothing.
            if (this.previousMessage == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(322));
            }
        }

        /// <summary>
        /// The flag makes release happen once. The Boolean argument is not read, so Dispose and the
        /// finalizer take the same path.
        /// </summary>
        protected virtual void ReplaceReference(Boolean previousMessage)
        {
            if (!wrapperInitialized)
            {
                if (this.previousMessage != IntPtr.Zero)
                {
                    ComponentStack.QuoteToolbar(this.previousMessage);
                }
                wrapperInitialized = true;
            }
        }

        ~DeploymentEventArgs()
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
            ComponentStack.AttachAddin(this.previousMessage, previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// The array is sent with its element count. A null array is passed as null with a count of
        /// 0, and an array of 4 values sends a count of 4.
        /// </summary>
        internal void FormatReference(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength, Double[] captionEnabled, Int32 dataInitialized, Int32 namesMap, Double uriInstance)
        {
            var activeSession = captionEnabled != null ? captionEnabled.Length : 0;
            ComponentStack.OpenView(this.previousMessage, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, activeSession, dataInitialized, namesMap, uriInstance);
        }

        /// <summary>
        /// A null PackageHelper throws NullReferenceException before ComponentStack is called.
        /// </summary>
        internal void UnregisterPartition(PackageHelper previousMessage)
        {
            ComponentStack.UnregisterResource(this.previousMessage, previousMessage.previousMessage);
        }
    }
}
