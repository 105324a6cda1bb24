/*
 * Reads from a wrapped stream. Single bytes and byte runs are read directly here. The multi-byte
 * integer readers return fixed values unless a subclass such as ServerStack overrides them.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class PartitionList
    {
        protected Stream activePath;
        internal PartitionList(Stream stream)
        {
            this.activePath = stream;
        }

        internal Stream LoadDialog
        {
            get { return this.activePath; }
        }

        /// <summary>
        /// Returns -1 at the end of the stream, as Stream.ReadByte does.
        /// </summary>
        internal virtual int BatchBuildAction()
        {
            return activePath.ReadByte();
        }

        /// <summary>
        /// Makes one Read call, so fewer than count bytes may come back even before the end. Null
        /// means nothing was read, and a short read is copied into an array of exactly the bytes
        /// received.
        /// </summary>
        internal byte[] FindClient(int count)
        {
            byte[] buffer = new byte[count];

            int bytesRead = this.activePath.Read(buffer, 0, buffer.Length);

            if (bytesRead <= 0)
            {
                return null;
            }

            if (bytesRead != count)
            {
                byte[] trimmed = new byte[bytesRead];
                Buffer.BlockCopy(buffer, 0, trimmed, 0, bytesRead);
                buffer = trimmed;
            }

            return buffer;
        }

        internal virtual short UncheckTemplate()
        {
            return -1;
        }

        internal virtual ushort AttachServer()
        {
            return 0;
        }


        internal virtual int EnableToolbar()
        {
            return -1;
        }


        internal virtual uint DisposeDialog()
        {
            return 0;
        }
    }
}
