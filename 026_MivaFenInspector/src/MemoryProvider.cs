/*
 * Sends data through a StubCollection writer bound to an output stream, then finishes the writer
 * and rewinds the stream. Calls run in this order: construct, feed data with one or more
 * UnregisterDirectory calls, then JoinControl.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class MemoryProvider
    {
        Stream stream;
        StubCollection writer;
        byte[] buffer = new byte[4096 * 8];

        internal MemoryProvider(Stream stream)
        {
            this.stream = stream;
            writer = new StubCollection(stream, TemplateSet.Do, FileToken.PdfText);
        }

        internal void UnregisterDirectory(Stream source)
        {
            // Reads the source in 32 KB chunks until Read returns zero, passing each chunk to the
            // writer.
            int read = source.Read(buffer, 0, buffer.Length);

            while (read > 0)
            {
                int processed = writer.ToggleNetwork(buffer, 0, read);
                read = source.Read(buffer, 0, buffer.Length);
            }
        }

        internal void UnregisterDirectory(byte[] data, int offset, int count)
        {
            int processed = writer.ToggleNetwork(data, offset, count);
        }

        internal void JoinControl()
        {
            writer.PrintActivity();
            writer.UnregisterQueue();
            // Rewinding lets callers read the output from its start, and requires the stream to be
            // seekable.
            stream.Position = 0;
        }
    }
}
