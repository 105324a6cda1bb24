/*
 * Holds a 64 KiB byte buffer that writers fill by advancing position. Flush writes the first
 * length bytes to the wrapped stream and zeroes both counters, so callers copy position into
 * length before they flush.
 */
using System.IO;


namespace MivaFen.Uwp
{
    internal class ActionAttribute
    {
        internal byte[] buffer;

        internal int capacity;

        internal int position;

        internal int length;

        private Stream stream;

        internal ActionAttribute(Stream resourcePath)
        {
            this.stream = resourcePath;
            this.capacity = 65536;
            this.buffer = new byte[this.capacity];
            this.position = 0;
            this.length = 0;
        }

        internal bool Flush()
        {
            if (this.length > 0)
            {
                this.stream.Write(this.buffer, 0, this.length);
                this.length = 0;
                this.position = 0;
            }

            return true;
        }
    }
}
