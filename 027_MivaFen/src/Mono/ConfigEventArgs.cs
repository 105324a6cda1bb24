/*
 * Overrides the security handler's byte-array and stream hooks so that data passes through
 * unchanged. Each hook returns its input as given, and the stream-to-stream hook copies everything
 * from the first stream into the second. None of the int arguments are used.
 */
using System.IO;

namespace MivaFen.Mono
{
    internal class ConfigEventArgs : Core.Security.PdfSecurityHandler
    {
        public ConfigEventArgs()
        {
        }

        internal override byte[] SortBuilder(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return syncObjectHandle;
        }

        internal override byte[] ClearServer(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return syncObjectHandle;
        }

        internal override void ResolveAspect(Stream syncObjectHandle, Stream firstNode, int nodeInstance, int handlerID)
        {
            // Copies in 64 KiB chunks. A Read returning 0 marks the end of input, and only the
            // count actually read is written, so a short final chunk is not padded.
            var buffer = new byte[65536];
            var count = 0;
            while ((count = syncObjectHandle.Read(buffer, 0, buffer.Length)) > 0)
            {
                firstNode.Write(buffer, 0, count);
            }
        }

        internal override Stream SortBuilder(Stream syncObjectHandle, int firstNode, int nodeInstance)
        {
            return syncObjectHandle;
        }

        internal override Stream ClearServer(Stream syncObjectHandle, int firstNode, int nodeInstance)
        {
            return syncObjectHandle;
        }
    }
}
