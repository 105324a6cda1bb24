/*
 * Every method returns its input or copies it unchanged, and the offset and count arguments are
 * ignored throughout.
 */
namespace MivaFen.Uwp
{
    using MivaFen.Core.Security;
    using System.IO;

    /// <summary>
    /// Pass-through security handler that leaves data unchanged.
    /// </summary>
    class PaneList : PdfSecurityHandler
    {
        public PaneList()
        {
        }

        internal override byte[] JoinRegistry(byte[] binaryData, int offset, int bytesToEncrypt)
        {
            // Callers receive the same array instance, so changes to the result affect binaryData.
            return binaryData;
        }

        internal override byte[] CheckNode(byte[] bytes, int offset, int count)
        {
            return bytes;
        }

        internal override void PublishPlugin(Stream encryptedStream, Stream decryptedStream, int offset, int count)
        {
            // Copies the whole remaining stream in 64 KB chunks until Read returns 0, regardless
            // of count.
            byte[] buffer = new byte[65536];
            int bytesRead = encryptedStream.Read(buffer, 0, buffer.Length);
            while (bytesRead > 0)
            {
                decryptedStream.Write(buffer, 0, bytesRead);
                bytesRead = encryptedStream.Read(buffer, 0, buffer.Length);
            }
        }

        internal override Stream JoinRegistry(Stream decryptedStream, int offset, int bytesToEncrypt)
        {
            // The same stream object is returned, so disposing the result disposes decryptedStream
            // too.
            return decryptedStream;
        }

        internal override Stream CheckNode(Stream encryptedStream, int offset, int count)
        {
            return encryptedStream;
        }
    }
}
