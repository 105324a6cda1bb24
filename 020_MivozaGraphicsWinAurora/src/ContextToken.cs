/*
 * Owns one handle that ActionQueue creates from a color's four-double struct and releases it
 * through the usual Dispose-or-finalizer pattern. In between, it sends four coordinates or a
 * VectorFactory handle to ActionQueue calls along with that handle.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    class ContextToken : IDisposable
    {
        internal IntPtr uriToken;
        bool disposed;

        internal ContextToken(AssistantCollection color)
        {
            this.uriToken = ActionQueue.ProcessLine(color.uriToken);

            if (this.uriToken == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(1));
            }
        }

        /// <summary>
        /// The disposed flag makes release happen at most once, so repeated Dispose calls do
        /// nothing, and the disposing argument does not change what runs.
        /// </summary>
        protected virtual void DeployDatabase(bool disposing)
        {
            if (!disposed)
            {
                if (this.uriToken != IntPtr.Zero)
                {
                    ActionQueue.EditSelection(this.uriToken);
                }

                disposed = true;
            }
        }

        ~ContextToken()
        {
            DeployDatabase(false);
        }

        public void Dispose()
        {
            DeployDatabase(true);
            GC.SuppressFinalize(this);
        }

        internal void DeployMethod(double x1, double y1, double x2, double y2)
        {
            ActionQueue.ExitProcess(this.uriToken, x1, y1, x2, y2);
        }

        internal void IncreaseDomain(VectorFactory shader)
        {
            ActionQueue.BatchBuildDisk(this.uriToken, shader.uriToken);
        }
    }
}
