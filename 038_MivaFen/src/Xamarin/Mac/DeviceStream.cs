/*
 * Wraps a Stream and offers single-byte and block reads over it. The virtual multi-byte readers
 * return fixed defaults of -1 or 0 here, and subclasses may override them.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class DeviceStream
    {
        protected Stream categoryHeader;

        internal DeviceStream(Stream stream)
        {
            this.categoryHeader = stream;
        }

        internal Stream CleanNode
        {
            get { return this.categoryHeader; }
        }

        internal virtual int ToggleDockingPane()
        {
            return this.categoryHeader.ReadByte();
        }

        internal byte[] ProcessTemplate(int length)
        {
            byte[] request = new byte[length];
            // One Read call may return fewer bytes than asked for, so a short result is trimmed.
            // For example, asking for 8 bytes with 5 left returns a 5-byte array. At end of
            // stream, or when length is 0, the method returns null.
            int count = this.categoryHeader.Read(request, 0, request.Length);

            if (count <= 0)
            {
                return null;
            }

            if (count != length)
            {
                byte[] buffer = new byte[count];
                Buffer.BlockCopy(request, 0, buffer, 0, count);
                request = buffer;
            }

            return request;
        }

        internal virtual short RemoveXmlFile()
        {
            return -1;
        }

        internal virtual ushort TestCommand()
        {
            return 0;
        }

        internal virtual int QuoteDomain()
        {
            return -1;
        }

        internal virtual uint SearchImage()
        {
            return 0;
        }
    }
}
