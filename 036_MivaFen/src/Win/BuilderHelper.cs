/*
 * Passes bytes to an ActivatorQueue built over the output stream, either from a source stream read
 * in 16 KB batches or from a caller's array slice. FormatReference calls ClearStub and then
 * InsertDisk on that queue, and then rewinds the output stream to position 0.
 */
using System.IO;
using MivaFen.Graphics.Text.Advanced.OpenType.Tables;

namespace MivaFen.Win
{
    internal class BuilderHelper
    {
        Stream outputStream;
        ActivatorQueue glyphConnectionReader;
        byte[] glyphsBuffer = new byte[1024 * 16];


        internal BuilderHelper(Stream outputStream)
        {
            this.outputStream = outputStream;
            glyphConnectionReader = new ActivatorQueue(
                outputStream,
                ToolboxLoader.previousMessage,
                AssistantManager.namesMap);
        }

        internal void CopyEmulator(Stream source)
        {
            // fast batch copy
            int batchBuffer = source.Read(glyphsBuffer, 0, glyphsBuffer.Length); // fill batch buffer

            // Read returns 0 only at the end of the stream, which ends the loop. A short read
            // still passes on just the bytes actually read.
            while (batchBuffer > 0)
            {
                int supportMatrix = glyphConnectionReader.BatchBuildWindow(glyphsBuffer, 0, batchBuffer);
                batchBuffer = source.Read(glyphsBuffer, 0, glyphsBuffer.Length); // refill batch buffer
            }
        }

        internal void CopyEmulator(byte[] data, int offset, int count)
        {
            // fast batch copy
            int supportMatrix = glyphConnectionReader.BatchBuildWindow(data, offset, count);
        }

        internal void FormatReference()
        {
            glyphConnectionReader.ClearStub();
            glyphConnectionReader.InsertDisk();
            // Setting Position needs a seekable output stream; a non-seekable one throws
            // NotSupportedException here.
            outputStream.Position = 0;
        }
    }
}
