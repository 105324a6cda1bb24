/*
 * Implements EmulatorHelper over one FileStream: reads, writes, absolute and relative seeks, and
 * length. The constructor flag picks read-write access that creates the file when missing;
 * otherwise the file is opened for appending. Dispose and ReduceAspect both close the stream and
 * clear the field, after which the other calls throw NullReferenceException.
 */
using System;
using System.IO;
namespace MivaFen.Inspector
{
    internal class StoreSiteAspectDesigner : EmulatorHelper, IDisposable
    {
        private const uint EndOfStream = 0xffffffff;
        private FileStream stream = null;

        public StoreSiteAspectDesigner(string firstContainer, bool activeAddress)
        {
            if (activeAddress)
            {
                stream = new FileStream(firstContainer, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            }
            else
            {
                stream = new FileStream(firstContainer, FileMode.Append);
            }
        }

        public void Dispose()
        {
            if (stream != null) stream.Dispose();
            stream = null;
        }

        /// <summary>
        /// Returns the number of bytes read, or 0xffffffff when Read returns 0 at end of file;
        /// offset and count are cast to int for the stream call.
        /// </summary>
        public uint firstContainer(byte[] firstContainer, long activeAddress, uint userDataDisposed)
        {
            uint bytesRead = (uint)stream.Read(firstContainer, (int)activeAddress, (int)userDataDisposed);
            if (bytesRead == 0) return 0xffffffff;
            return bytesRead;
        }

        /// <summary>
        /// Reports the requested count as written.
        /// </summary>
        public uint activeAddress(byte[] firstContainer, long activeAddress, uint userDataDisposed)
        {
            stream.Write(firstContainer, (int)activeAddress, (int)userDataDisposed);
            return userDataDisposed;
        }

        public long OrderPackage(long firstContainer)
        {
            stream.Seek(firstContainer, SeekOrigin.Begin);
            return firstContainer;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool Publish(long firstContainer)
        {
            long newPosition = stream.Seek(firstContainer, SeekOrigin.Current);
            return true;
        }

        public void ReduceAspect()
        {
            Dispose();
        }

        public ulong SplitBookmark()
        {
            return (ulong)stream.Length;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool Join()
        {
            return false;
        }
    }
}
