/*
 * Wraps a handle that ComponentStack.DisableConnection creates from two integers, and releases it
 * at most once through ComponentStack.SplitMemory. Its methods pass the handle with doubles, with
 * nothing else, or with a byte array and a double array together with their lengths. ImageSet
 * reads the same handle in BatchBuildWindow, ClearStub and ListMethod.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class QueueLoader : IDisposable
    {
        internal IntPtr previousMessage;

        private Boolean wrapperInitialized;

        internal QueueLoader(Int32 previousMessage, Int32 wrapperInitialized)
        {
            this.previousMessage = ComponentStack.DisableConnection(previousMessage, wrapperInitialized);

            // A zero handle makes the constructor throw OutOfMemoryException, so a constructed
            // QueueLoader always holds a nonzero handle until it is released.
            if (this.previousMessage == IntPtr.Zero)
            {
                throw new OutOfMemoryException(QueueStream.RebuildEmulator(194));
            }
        }

        /// <summary>
        /// The flag limits release to one call. The Boolean argument is not read, and the handle
        /// keeps its value after release.
        /// </summary>
        protected virtual void ReplaceReference(Boolean previousMessage)
        {
            if (!wrapperInitialized)
            {
                if (this.previousMessage != IntPtr.Zero)
                {
                    ComponentStack.SplitMemory(this.previousMessage);
                }
                wrapperInitialized = true;
            }
        }

        ~QueueLoader()
        {
            ReplaceReference(false);
        }

        public void Dispose()
        {
            ReplaceReference(true);
            GC.SuppressFinalize(this);
        }

        internal void CopyEmulator(Double previousMessage, Double wrapperInitialized)
        {
            ComponentStack.ResolveNetwork(this.previousMessage, previousMessage, wrapperInitialized);
        }

        internal void FormatReference(Double previousMessage, Double wrapperInitialized)
        {
            ComponentStack.CheckNetwork(this.previousMessage, previousMessage, wrapperInitialized);
        }

        internal void UnregisterPartition(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed, Double windowCollection, Double uriLength)
        {
            ComponentStack.CloneStub(this.previousMessage, previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Sends only the handle, with no other arguments.
        /// </summary>
        internal void RebuildXmlFile()
        {
            ComponentStack.CheckToolbar(previousMessage);
        }

        /// <summary>
        /// Both arrays are sent with their Length values; for a 16-byte array and 4 doubles the
        /// counts are 16 and 4. Unlike DeploymentEventArgs.FormatReference, a null array is not
        /// mapped to a count of 0. It throws NullReferenceException here, before ComponentStack is
        /// called.
        /// </summary>
        internal void RemoveContext(Byte[] previousMessage, Double[] wrapperInitialized)
        {
            ComponentStack.ChangeDirectory(this.previousMessage, previousMessage, previousMessage.Length, wrapperInitialized, wrapperInitialized.Length);
        }
    }
}
