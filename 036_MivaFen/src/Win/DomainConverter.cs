/*
 * Presents a fixed-length window inside another stream as a stream of its own. The window starts
 * wherever the base stream was positioned when it was created. Position is kept relative to that
 * start and turned into seeks on the base stream. Reads are cut off at the window length, while
 * writes, Flush and the Can properties go straight to the base stream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
    // Represents a sub part of a larger stream
    internal class DomainConverter : PdfStream
    {
        private Stream urlPosition;
        /// <summary>
        /// propStoreHeader is the position inside the window, valuesEnabled is the window's start
        /// in the base stream, and wrapperCount is the window's length.
        /// </summary>
        private long propStoreHeader;
        private long valuesEnabled;
        private long wrapperCount;

        // has to be positioned at the start of substream
        internal DomainConverter(Stream lastFont, long lastPath)
        {
            urlPosition = lastFont;
            wrapperCount = lastPath;
            propStoreHeader = 0;
            valuesEnabled = lastFont.Position;
        }

        public override long Length => wrapperCount;

        public override long Position
        {
            get => propStoreHeader;
            set
            {
                // Setting the current value, or any value at or past the length, is ignored. The
                // setter therefore never moves Position to Length, and Seek(0, SeekOrigin.End)
                // leaves it unchanged.
                if (value != Position && value < wrapperCount)
                {
                    propStoreHeader = value;
                    urlPosition.Seek((valuesEnabled + propStoreHeader), SeekOrigin.Begin);
                }
            }
        }

        public override bool CanRead => urlPosition.CanRead;

        public override bool CanWrite => urlPosition.CanWrite;

        public override bool CanSeek => urlPosition.CanSeek;

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The count is trimmed to what is left of the window. With a length of 10 and a
            // position of 8, a request for 5 bytes reads at most 2. Position then advances by the
            // bytes actually read.
            if ((propStoreHeader + count) > wrapperCount)
            {
                count = (int)(wrapperCount - propStoreHeader);
            }

            int bytesRead = urlPosition.Read(buffer, offset, count);
            propStoreHeader += bytesRead;
            return bytesRead;
        }

        public override int ReadByte()
        {
            if (propStoreHeader < wrapperCount)
            {
                propStoreHeader++;
                return urlPosition.ReadByte();
            }

            return -1;
        }

        /// <summary>
        /// Writes are not limited to the window and do not advance Position.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            urlPosition.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            urlPosition.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            // Only the window length changes; the base stream keeps its size.
            wrapperCount = value;
        }

        public override void Flush()
        {
            urlPosition.Flush();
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
                    // Here the offset is added to the window length, and the Position
                    // setter then applies its usual range check.
                    Position = wrapperCount + offset;
                    break;
            }

            return Position;
        }
    }
}
