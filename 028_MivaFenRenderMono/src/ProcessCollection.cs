/*
 * Base class for the pixel blenders, declaring overloaded span methods. Each takes a destination
 * buffer and offset, a pixel count, either a source buffer with offset or one packed colour, and a
 * coverage buffer with offset. Each body here throws NotSupportedException except the solid-colour
 * ProcessDrive, which returns without doing anything. Calling an overload that a subclass does not
 * override therefore throws.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ProcessCollection
    {
        public ProcessCollection() { }

        /// <summary>
        /// Parameters, in order: destination, destination offset, pixel count, source, source
        /// offset, coverage bytes, coverage offset. The colour overloads replace the source pair
        /// with one packed colour.
        /// </summary>
        internal virtual void CloseConnection(int[] rootPath, int captionCollection, int addressHeader,
            int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void CloseConnection(int[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader,
            byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindBuilder(byte[] rootPath, int captionCollection,
            int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindBuilder(byte[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindCommand(byte[] rootPath, int captionCollection,
            int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindCommand(byte[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void ProcessDrive(byte[] rootPath, int captionCollection,
            int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calling this overload on a class that does not override it leaves the destination
        /// unchanged instead of throwing.
        /// </summary>
        internal virtual void ProcessDrive(byte[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle) { }
    }
}
