/*
 * Security handler that leaves data as it is. The array and stream overloads of EncryptData and
 * DecryptData return the very instance they receive, and EncryptStream copies the source into the
 * destination.
 */
using System.IO;

namespace MivaFen.NetCore
{
    internal class PassThroughSecurityHandler : MivaFen.Core.Security.PdfSecurityHandler
    {
        public PassThroughSecurityHandler() { }

        internal override byte[] EncryptData(byte[] data, int objectNumber, int generationNumber)
        {
            // Returns the same array, not a copy, so later changes to the input show up in the
            // result.
            return data;
        }

        internal override byte[] DecryptData(byte[] data, int objectNumber, int generationNumber)
        {
            return data;
        }

        internal override void EncryptStream(Stream sourceStream, Stream destinationStream, int objectNumber, int generationNumber)
        {
            // Copies in 64 KB chunks until Read returns 0.
            byte[] buffer = new byte[65536];
            int len = sourceStream.Read(buffer, 0, buffer.Length);
            while (len > 0)
            {
                destinationStream.Write(buffer, 0, len);
                len = sourceStream.Read(buffer, 0, buffer.Length);
            }
        }

        internal override Stream EncryptData(Stream stream, int objectNumber, int generationNumber)
        {
            return stream;
        }

        internal override Stream DecryptData(Stream stream, int objectNumber, int generationNumber)
        {
            return stream;
        }
    }
}
