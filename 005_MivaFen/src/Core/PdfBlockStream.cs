using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Security;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
    /// <summary>
    /// PDF stream based on blocks of data. Faster then MemoryStream when a lot of resizing is done.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfBlockStream : PdfStream
    {
        /// <summary>
        /// The stream is stored as a list of fixed 1024-byte blocks. Byte p lives in block p / 1024
        /// at index p % 1024. For p = 2500 that is block 2, index 452.
        /// </summary>
        internal const int BlockSize = 1024;
        /// <summary>
        /// Invariant: length never exceeds blocks.Count * BlockSize. Bytes past length inside the
        /// last block are zero or left over from earlier writes.
        /// </summary>
        protected List<byte[]> blocks;
        protected long length;
        protected long position;

        //---------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBlockStream"/> class.
        /// </summary>
        public PdfBlockStream()
        {
            blocks = new List<byte[]>();
            // The stream always starts with one empty block, so the first writes need no growth.
            blocks.Add(new byte[BlockSize]);
            position = 0;
            length = 0;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBlockStream"/> class, from existing stream.
        /// </summary>
        public PdfBlockStream(Stream stream)
            : this()
        {
            if (stream == null)
            {
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(71633));
            }
            ReadFromStream(stream);
            // ReadFromStream moves position to the end, so it is rewound to 0 for reading.
            position = 0;
        }

        //---------------------------------------------------------------------
        internal List<byte[]> Blocks
        {
            get { return blocks; }
        }

        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        public override long Length
        {
            get { return length; }
        }

        /// <summary>
        /// Gets or sets the position within the current stream.
        /// </summary>
        public override long Position
        {
            get { return position; }

            set
            {
                // Assignments are ignored while the stream is empty. Otherwise values past the end
                // are clamped to length.
                if (length > 0)
                {
                    position = value > length ? length : value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (length == 0 || position == length)
            {
                return 0;
            }

            int ib = (int)(position / BlockSize);
            int io = (int)(position - ib * BlockSize);
            int readLength = (int)Math.Min(this.length - position, count);

            // The read fits inside the current block. Otherwise the rest of the first block is
            // copied, followed by whole blocks and then a final partial block.
            if (readLength <= (BlockSize - io))
            {
                Array.Copy(blocks[ib], io, buffer, offset, readLength);
            }
            else
            {
                Array.Copy(blocks[ib], io, buffer, offset, BlockSize - io);
                offset += BlockSize - io;
                ib++;
                int remain = readLength - (BlockSize - io);
                while (remain > 0)
                {
                    int c = Math.Min(remain, BlockSize);
                    Array.Copy(blocks[ib], 0, buffer, offset, c);
                    offset += c;
                    ib++;
                    remain -= c;
                }
            }

            position += readLength;

            return readLength;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        public override int ReadByte()
        {
            if (position == length)
            {
                return -1;
            }
            int index = (int)(position / BlockSize);
            int bindex = (int)(position - (index * BlockSize));
            position++;
            return blocks[index][bindex];
        }

        /// <summary>
        /// Writes a sequence of bytes to the current stream and advances the current position within the stream by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
        /// <param name="count">The number of bytes to be written to the current stream.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            // Grows the list only by the blocks the write overflows into. For position 1000 and
            // count 100 with one block, 76 bytes overflow, so one block is added.
            if (position + count > (blocks.Count * BlockSize))
            {
                long new_length = ((position + count) - (blocks.Count * BlockSize));
                if (new_length > count)
                {
                    new_length = count;
                }
                // Rounds up to whole blocks: 1 to 1024 bytes gives 1 block, and 1025 bytes gives
                // 2.
                long blocks_count = (new_length + BlockSize - 1) / BlockSize;
                for (int i = 0; i < blocks_count; i++)
                {
                    blocks.Add(new byte[BlockSize]);
                }
            }
            int ib = (int)(position / BlockSize);
            int io = (int)(position - (ib * BlockSize));
            if (count <= (BlockSize - io))
            {
                Array.Copy(buffer, offset, blocks[ib], io, count);
            }
            else
            {
                Array.Copy(buffer, offset, blocks[ib], io, BlockSize - io);
                offset += BlockSize - io;
                ib++;
                int remain = count - (BlockSize - io);
                while (remain > 0)
                {
                    int length = Math.Min(remain, BlockSize);
                    Array.Copy(buffer, offset, blocks[ib], 0, length);
                    offset += length;
                    ib++;
                    remain -= length;
                }
            }

            // Writing inside the existing data overwrites it. Length grows only when the write
            // passes the old end.
            position += count;
            if (position > length)
            {
                length = position;
            }
        }

        /// <summary>
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <param name="value">The byte to write to the stream.</param>
        public override void WriteByte(byte value)
        {
            // At exact block capacity a new block is appended with the byte at index 0.
            if (position == (blocks.Count * BlockSize))
            {
                byte[] nextBlock = new byte[BlockSize];
                nextBlock[0] = value;
                blocks.Add(nextBlock);
            }
            else
            {
                int index = (int)(position / BlockSize);
                int bindex = (int)(position - (index * BlockSize));
                blocks[index][bindex] = value;
            }
            position++;
            if (position > length)
            {
                length = position;
            }
        }

        /// <summary>
        /// Sets the length of the current stream. Fills the new space with zeros.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(long value)
        {
            // Rounds the new length up to whole blocks, then adds zeroed blocks or drops the
            // surplus ones. A length of 0 leaves no blocks at all.
            long newBlocksCount = (value + BlockSize - 1) / BlockSize;
            if (newBlocksCount >= blocks.Count)
            {
                newBlocksCount -= blocks.Count;
                for (int i = 0; i < newBlocksCount; i++)
                {
                    blocks.Add(new byte[BlockSize]);
                }
            }
            else
            {
                for (int i = blocks.Count - 1; i >= newBlocksCount; i--)
                {
                    blocks.RemoveAt(i);
                }
            }
            length = value;
            // Keeps position within the new length.
            if (position > length)
            {
                position = length;
            }
        }

        /// <summary>
        /// Sets the length of the current stream. Fills the new space with zeros.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        /// <param name="truncate">Indicates whether the current stream will be truncated.</param>
        public void SetLength(long value, bool truncate)
        {
            if (truncate)
            {
                SetLength(value);
                return;
            }
            // Without truncate, the blocks are kept but all of their bytes are zeroed, so existing
            // content is lost even though length changes.
            while ((long)blocks.Count * BlockSize < value)
            {
                blocks.Add(new byte[BlockSize]);
            }
            length = value;
            if (position > length)
            {
                position = length;
            }
            for (int i = 0; i < blocks.Count; i++)
            {
                Array.Clear(blocks[i], 0, blocks[i].Length);
            }
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
        public override long Seek(long offset, SeekOrigin origin)
        {
            // For End, a negative offset moves back from length. The result is clamped to the
            // range 0 through length.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                case SeekOrigin.End:
                    position = length + offset;
                    break;
            }
            if (position < 0)
            {
                position = 0;
            }
            if (position > length)
            {
                position = length;
            }
            return position;
        }

        /// <summary>
        /// Returns the next available byte in the stream but does not consume it.
        /// </summary>
        public override int Peek()
        {
            if (position == length)
            {
                return -1;
            }
           
            int index = (int)(position / BlockSize);
            int bindex = (int)(position - (index * BlockSize));
            return blocks[index][bindex];
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Writes stream to specified stream.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        public override void WriteTo(Stream stream)
        {
            // Writes exactly length bytes, with only the part of the last block that is in use.
            var blockIndex = 0;
            var remainingLength = length;

            while (remainingLength > 0)
            {
                var count = (int)Math.Min(remainingLength, BlockSize);

                stream.Write(blocks[blockIndex], 0, count);

                blockIndex++;
                remainingLength -= count;
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Clone stream.
        /// </summary>
        /// <returns>Clone of stream object.</returns>
        public override PdfStream Clone()
        {
            // The clone shares the block list with this stream, so writes through either one can
            // change the other's bytes. It starts at position 0.
            var stream = new PdfBlockStream();
            stream.blocks = blocks;
            stream.length = length;
            stream.position = 0L;
            return stream;
        }

        internal void ReadFromStream(Stream source)
        {
            // Copies the source in 64 KB chunks until Read returns 0. Each chunk is appended at
            // the current position.
            var tempBytes = new byte[65536];
            var bytesRead = source.Read(tempBytes, 0, tempBytes.Length);

            while (bytesRead > 0)
            {
                Write(tempBytes, 0, bytesRead);
                bytesRead = source.Read(tempBytes, 0, tempBytes.Length);
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Return content of this stream.
        /// </summary>
        public override byte[] ToArray()
        {
            var result = new byte[length];
            var resultIndex = 0;
            var blockIndex = 0;
            var remainingLength = length;

            while (remainingLength > 0)
            {
                var count = (int)Math.Min(remainingLength, BlockSize);

                Array.Copy(blocks[blockIndex], 0, result, resultIndex, count);

                resultIndex += count;
                remainingLength -= count;
                blockIndex++;
            }
            return result;
        }

        /// <summary>
        /// Copies from the start of the stream, ignoring position, and stops at whichever is
        /// shorter of length and data.Length. Position is not changed.
        /// </summary>
        internal void Read(byte[] data)
        {
            var blockIndex = 0;
            var resultIndex = 0;
            long remainingLength = Math.Min(length, data.Length);

            while (remainingLength > 0)
            {
                var count = (int)Math.Min(remainingLength, BlockSize);

                Array.Copy(blocks[blockIndex], 0, data, resultIndex, count);

                resultIndex += count;
                remainingLength -= count;
                blockIndex++;
            }
        }

        //---------------------------------------------------------------------
        internal int ReadLine(byte[] dest)
        {
            // Reads up to and including a line end. The CR and LF bytes are kept in dest. CR, LF
            // and a CR LF pair each end a line, and the end of the stream ends the last line. dest
            // must be large enough to hold the whole line.
            int resultLength = 0;
            int nextByte = ReadByte();
            while (nextByte != -1)
            {
                dest[resultLength++] = (byte)nextByte;
                if (nextByte == 13)
                {
                    nextByte = Peek(); // if 13 check whether the next character is a line feed
                    if (nextByte == 10)
                    {
                        nextByte = ReadByte();
                        dest[resultLength++] = (byte)nextByte; // keep it in the line as well
                    }
                    nextByte = 10; // if 13 always consider it as a line end
                }
                if (nextByte == 10) // 10 is EOL
                {
                    break;
                }
                nextByte = ReadByte();
            }
            return resultLength;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Encrypt whole stream.
        /// </summary>
        /// <param name="securityHandler">Security handler to use.</param>
        /// <param name="objectNumber">Object number.</param>
        /// <param name="generationNumber">Generation number.</param>
        /// <returns>Encrypted PdfStream.</returns>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            var result = new PdfBlockStream();
            // The handler is set up for this object before the blocks are passed in, and finished
            // after them. The blocks are encrypted in stream order, with only the used part of the
            // last block, and written into a new stream.
            securityHandler.ReduceOutline(objectNumber, generationNumber);
            var blockIndex = 0;
            var remainingLength = length;

            while (remainingLength > 0)
            {
                var count = (int)Math.Min(remainingLength, BlockSize);

                securityHandler.OpenPath(blocks[blockIndex], 0, count, result);

                blockIndex ++;
                remainingLength -= count;
            }

            securityHandler.RemoveCommand(result);
            return result;
        }
    }
}
