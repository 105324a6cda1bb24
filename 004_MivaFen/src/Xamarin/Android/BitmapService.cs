/*
 * Presents a window of an underlying stream as a stream of its own. The window begins wherever the
 * base stream stands at construction and spans the given length. Position is kept relative to that
 * start, and setting it seeks the base stream to start plus position. Reads are clamped to the
 * window, while writes, flushes and capability flags pass straight to the base stream. Seek turns
 * each origin into a relative target and goes through the Position setter.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
    internal class BitmapService : PdfStream
    {
        private Stream baseStream;
        private long position;
        private long startPosition;
        private long length;

        internal BitmapService(Stream stream, long streamLength)
        {
            baseStream = stream;
            length = streamLength;

            position = 0;
            // Captured once, so the base stream must already sit at the window's first byte when
            // this object is made.
            startPosition = stream.Position;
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
                // Only a target that differs from the current position and lies below length moves
                // anything; any other value leaves both positions as they were.
                if (value != Position)
                {
                    if (value < length)
                    {
                        position = value;
                        baseStream.Seek(startPosition + position, SeekOrigin.Begin);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return baseStream.CanRead;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return baseStream.CanWrite;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return baseStream.CanSeek;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clamp to what is left in the window: with length 100, position 90 and count 20, only
            // 10 bytes are requested.
            if (position + count > length)
            {
                count = (int)(length - position);
            }

            int bytesRead = baseStream.Read(buffer, offset, count);
            // Advances by the bytes actually returned, which can be fewer than requested.
            position += bytesRead;

            return bytesRead;
        }

        public override int ReadByte()
        {
            if (position < length)
            {
                position++;
                return baseStream.ReadByte();
            }

            return -1;
        }

        /// <summary>
        /// Writes land at the base stream's current place and change neither position nor length.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            baseStream.WriteByte(value);
        }

        /// <summary>
        /// Changes only the window's length; the base stream is not resized.
        /// </summary>
        public override void SetLength(long value)
        {
            length = value;
        }

        public override void Flush()
        {
            baseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case SeekOrigin.End:
                    // With offset 0 the target equals length, which the setter ignores, so Seek
                    // then returns the unchanged position.
                    Position = length + offset;
                    break;
            }

            return Position;
        }
    }
}
