/*
 * Adds WriteTo, which copies everything from the current position to the end of the stream in 4 KB
 * chunks and then restores the original position.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal abstract class TemplateCollection : ImageBufferStream
    {
        internal TemplateCollection(FormAttribute attachmentInfo)
            : base(attachmentInfo)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[4096];
            int n = buffer.Length;
            long old = this.Position;
            // The loop stops on the first short read. If the remaining length is an exact multiple
            // of 4096, a final read of 0 ends it.
            while (n == buffer.Length)
            {
                n = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, n);
            }

            // Restoring the position lets the caller read the same data again or keep reading from
            // where it was.
            this.Position = old;
        }
    }
}
