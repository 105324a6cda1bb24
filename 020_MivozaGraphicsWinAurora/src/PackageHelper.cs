/*
 * Wraps one handle that ComponentStack.SortAssistant builds from a DomainInvoker's handle, twelve
 * doubles and one integer, and releases it at most once through ComponentStack.ToggleTreeNode.
 * DatabaseQueue.FormatReference, DeploymentEventArgs.UnregisterPartition and ImageSet.InsertDisk
 * read this handle and pass it on.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class PackageHelper : IDisposable
    {
        internal IntPtr previousMessage;

        private Boolean wrapperInitialized;

        /// <summary>
        /// A null DomainInvoker throws NullReferenceException before SortAssistant runs. The
        /// numeric arguments are passed on in order, without checks.
        /// </summary>
        internal PackageHelper(DomainInvoker previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength, Double captionEnabled, Double dataInitialized, Double namesMap, Double uriInstance, Double activeSession, Double activeName, Double generatorCollection, Int32 nextSyncObject)
        {
            this.previousMessage = ComponentStack.SortAssistant(previousMessage.wrapperInitialized, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, dataInitialized, namesMap, uriInstance, activeSession, activeName, generatorCollection, nextSyncObject);

            // A zero handle means creation failed, so the constructor throws, and the finalizer
            // later skips the release.
            if (this.previousMessage == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(255));
            }
        }

        /// <summary>
        /// The flag limits release to one call. The Boolean argument is not read, so Dispose and
        /// the finalizer release the handle in the same way.
        /// </summary>
        protected virtual void ReplaceReference(Boolean previousMessage)
        {
            if (!wrapperInitialized)
            {
                if (this.previousMessage != IntPtr.Zero)
                {
                    ComponentStack.ToggleTreeNode(this.previousMessage);
                }
                wrapperInitialized = true;
            }
        }

        ~PackageHelper()
        {
            ReplaceReference(false);
        }

        public void Dispose()
        {
            ReplaceReference(true);
            GC.SuppressFinalize(this);
        }
    }
}
