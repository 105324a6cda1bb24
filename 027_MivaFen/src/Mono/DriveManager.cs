/*
 * Exposes a window of another stream as a PdfStream whose offsets start at the base stream's
 * position at construction and whose reads stop at the given length. Reads and position changes
 * update the local position and move the base stream to startOffset plus that position, while
 * writes, Flush and the Can* flags pass straight to the base stream without touching position or
 * length.
 */
using MivaFen.Core;
using MivaFen.Core.Security;
using System.IO;
namespace MivaFen.Mono
{
    internal class DriveManager : PdfStream
    {
        private Stream baseStream;
        private long position;
        private long startOffset;
        private long length;
        /// <summary>
        /// Captures stream.Position now, so the base stream must already sit at the window's start.
        /// </summary>
        internal DriveManager(Stream stream, long streamLength)
        {
            baseStream = stream;
            length = streamLength;
            position = 0;
            startOffset = stream.Position;
        }

        public override long Length
        {
            get
            {
                return length;
            }
        }

        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                // Ignores a value equal to the current position or at or past length, leaving both
                // streams as they were; otherwise seeks the base stream to the absolute offset.
                // Example: startOffset 100, setting 10 seeks the base to 110.
                if (value != Position && value < length)
                {
                    position = value;
                    baseStream.Seek(startOffset + position, SeekOrigin.Begin);
                }
            }
        }

        public override bool CanRead
        {
            get { return baseStream.CanRead; }
        }

        public override bool CanWrite
        {
            get { return baseStream.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return baseStream.CanSeek; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clamps to the window: length 50 at position 10 turns count 60 into 40.
            if ((position + count) > length)
            {
                count = (int)(length - position);
            }
            int bytesRead = baseStream.Read(buffer, offset, count);
            position += bytesRead;
            return bytesRead;
        }

        public override int ReadByte()
        {
            if (position < length)
            {
                // Position advances before the base read, whatever that read returns.
                position++;
                return baseStream.ReadByte();
            }
            return -1;
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            baseStream.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            // Changes only the window length, not the base stream.
            length = value;
        }

        public override void Flush()
        {
            baseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Every origin goes through the Position setter, so a target outside the window leaves
            // position unchanged and that unchanged value is returned; End counts from the window
            // length.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case SeekOrigin.End:
                    Position = length + offset;
                    break;
            }
            return Position;
        }
    }
}
