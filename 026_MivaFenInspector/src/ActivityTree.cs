using System;
using System.Linq;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides in-memory stream storage split into fixed-size blocks.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ActivityTree : MemoryTree
    {
        private int blockSize;

        private int blockCount;

        private byte[][] blocks;

        private long length;

        private long position;

        /// <summary>
        /// Initialize new instance of the ActivityTree class.
        /// </summary>
        /// <param name="size">Block size.</param>
        /// <param name="count">Block count.</param>
        public ActivityTree(int size, int count)
        {
            // Each block holds size * count bytes, and 20 blocks are always allocated. Length
            // starts at one block. Example: size 4096 and count 2 give 8192-byte blocks, 163840
            // bytes of capacity, and a length of 8192.
            this.blockSize = size * count;
            this.blockCount = count;
            this.blocks = new byte[20][];
            for (int index = 0; index < 20; index += 1)
            {
                this.blocks[index] = new byte[this.blockSize];
            }
            this.position = 0;
            this.length = this.blockSize;
        }

        /// <summary>
        /// Initialize new instance of the ActivityTree class.
        /// </summary>
        /// <param name="source">Initialize new instance with same content as initial instance.</param>
        internal ActivityTree(ActivityTree source)
        {
            this.blockSize = source.blockSize;
            this.blockCount = source.blockCount;
            this.blocks = source.blocks;
            this.position = 0;
            this.length = source.Length;
        }


        /// <summary>
        /// Gets the collection of blocks.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[][] SaveActivator
        {
            get
            {
                return this.blocks;
            }
        }

        /// <summary>
        /// Gets stream length.
        /// </summary>
        public override long Length
        {
            get
            {
                return this.length;
            }
        }

        /// <summary>
        /// Sets the collection of bolcks.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void HideTreeNode(int size, int count, byte[][] data)
        {
            // The given arrays are adopted without copying. Length becomes the sum of their
            // lengths, while indexing still assumes every array is blockSize long.
            this.blockSize = size * count;
            this.blockCount = count;
            this.blocks = data;
            this.position = 0;
            this.length = 0;
            foreach (byte[] buffer in data)
            {
                this.length += buffer.Length;
            }
        }

        /// <summary>
        /// Gets/sets the inner storage position.
        /// </summary>
        public override long Position
        {
            get
            {
                return this.position;
            }
            set
            {
                // Assignments are ignored while the length is 0. Otherwise values past the length
                // are clamped to it.
                if (this.length > 0)
                {
                    this.position = value <= this.length ? value : this.length;
                }
            }
        }

        /// <summary>
        /// Indicates that this stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates that this stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates that this stream supports seek.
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
        /// <param name="buffer">Buffer to store read bytes.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>The total number of bytes written into the buffer, or -1 if the storage is empty or the end of the stream has been reached.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // End of data and empty storage both return -1, not 0.
            if ((this.length == 0) || (this.position == this.length))
            {
                return -1;
            }

            // Block index and offset within it. Example: with blockSize 8192, position 10000 falls
            // in block 1 at offset 1808.
            int firstIndex = (int)(this.position / this.blockSize);
            int countFromCurrent = (int)(this.position - firstIndex * this.blockSize);
            int countToEnd = (int)Math.Min(this.length - this.position, count);

            // Copies from one block when the range fits, otherwise continues across the following
            // blocks.
            if (countToEnd <= this.blockSize - countFromCurrent)
            {
                Array.Copy(this.blocks[firstIndex], countFromCurrent, buffer, offset, countToEnd);
            }
            else
            {
                Array.Copy(this.blocks[firstIndex], countFromCurrent, buffer, offset, this.blockSize - countFromCurrent);
                offset += this.blockSize - countFromCurrent;
                ++firstIndex;
                int remain = countToEnd - (this.blockSize - countFromCurrent);

                while (remain > 0)
                {
                    int currentCount = Math.Min(remain, this.blockSize);
                    Array.Copy(this.blocks[firstIndex], 0, buffer, offset, currentCount);
                    offset += currentCount;
                    ++firstIndex;
                    remain -= currentCount;
                }

            }

            this.position += countToEnd;

            return countToEnd;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            if (this.position == this.length)
            {
                return -1;
            }

            int firstIndex = (int)(this.position / this.blockSize);
            int countFromCurrent = (int)(this.position - firstIndex * this.blockSize);
            this.position += 1;

            return this.blocks[firstIndex][countFromCurrent];
        }

        /// <summary>
        /// Writes a block of bytes to the current stream using data read from a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <param name="offset">The zero-based byte offset in buffer from which to begin copying bytes to the stream.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes are clipped to the capacity of all blocks, and the excess is dropped. Writing
            // past the current length extends it.
            if (this.position + count > this.blocks.Length * this.blockSize)
            {
                count = (int)(this.blocks.Length * this.blockSize - this.position);
            }

            if (count <= 0)
            {
                return;
            }

            int firstIndex = (int)(this.position / this.blockSize);
            int countFromCurrent = (int)(this.position - firstIndex * this.blockSize);

            if (count <= this.blockSize - countFromCurrent)
            {
                Array.Copy(buffer, offset, this.blocks[firstIndex], countFromCurrent, count);
            }
            else
            {
                Array.Copy(buffer, offset, this.blocks[firstIndex], countFromCurrent, this.blockSize - countFromCurrent);
                offset += this.blockSize - countFromCurrent;
                ++firstIndex;
                int remain = count - (this.blockSize - countFromCurrent);

                while (remain > 0)
                {
                    int currentCount = Math.Min(remain, this.blockSize);
                    Array.Copy(buffer, offset, this.blocks[firstIndex], 0, currentCount);
                    offset += currentCount;
                    ++firstIndex;
                    remain -= currentCount;
                }
            }

            this.position += count;
            if (this.position > this.length)
            {
                this.length = this.position;
            }
        }

        /// <summary>
        /// Writes a byte to the current stream at the current position.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public override void WriteByte(byte value)
        {
            // A byte beyond capacity is dropped, and the position does not advance.
            if (this.position < this.blocks.Length * this.blockSize)
            {
                int firstIndex = (int)(this.position / this.blockSize);
                int countFromCurrent = (int)(this.position - firstIndex * this.blockSize);
                this.blocks[firstIndex][countFromCurrent] = value;
                this.position += 1;
                if (this.position > this.length)
                {
                    this.length = this.position;
                }
            }
        }

        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(long value)
        {
            // This only records the value; no storage is allocated or released.
            this.length = value;
        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
        /// <returns>The new position within the current stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.position = offset;
                    break;
                case SeekOrigin.Current:
                    this.position += offset;
                    break;
                case SeekOrigin.End:
                    this.position = this.length + offset;
                    break;
            }

            if (this.position < 0)
            {
                this.position = 0;
            }

            if (this.position > this.length)
            {
                this.position = this.length;
            }

            return this.position;

        }

        /// <summary>
        /// Returns a next byte to read from stream without current position changing.
        /// </summary>
        /// <returns>Next byte to read from stream or -1 if end of stream.</returns>
        public override int Peek()
        {
            if (this.position == this.length)
            {
                return -1;
            }

            int firstIndex = (int)(this.position / this.blockSize);
            int countFromCurrent = (int)(this.position - firstIndex * this.blockSize);

            return this.blocks[firstIndex][countFromCurrent];
        }

        /// <summary>
        /// Writes all blocks of the memory tree to specified stream.
        /// </summary>
        /// <param name="stream">Stream to write.</param>
        public override void WriteTo(Stream stream)
        {
            // Every block is written in full, regardless of the current length.
            foreach (byte[] buffer in this.blocks)
            {
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Initializes new memory tree instance sharing the same blocks.
        /// </summary>
        /// <returns>New MemoryTree instance.</returns>
        public override MemoryTree GenerateResource()
        {
            ActivityTree resource = new ActivityTree(this);
            return resource;
        }

        /// <summary>
        /// Initializes the memory tree instance from specified stream.
        /// </summary>
        /// <param name="source">Stream to init.</param>
        internal void ListConfig(Stream source)
        {
            // Copies from the current position until the source returns 0. Capacity clipping
            // applies, and the length grows to cover the written data.
            byte[] buffer = new byte[814331];
            int count = source.Read(buffer, 0, buffer.Length);
            while (count > 0)
            {
                Write(buffer, 0, count);
                count = source.Read(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Gets the array of bytes from the memory tree bytes.
        /// </summary>
        public override byte[] SearchAction()
        {
            // Copies exactly length bytes, block by block.
            byte[] resource = new byte[this.length];

            int offset = 0;
            int blockIndex = 0;
            long remain = this.length;
            while (remain > 0)
            {
                int currentCount = (int)Math.Min(remain, this.blockSize);
                Array.Copy(this.blocks[blockIndex], 0, resource, offset, currentCount);
                offset += currentCount;
                remain -= currentCount;
                ++blockIndex;
            }

            return resource;
        }

        /// <summary>
        /// Copies the memory tree to the specified buffer.
        /// </summary>
        internal void UpdateIcon(byte[] target)
        {
            int offset = 0;
            int blockIndex = 0;
            // Copies at most the smaller of the length and the target size.
            long remain = Math.Min(this.length, target.Length);
            while (remain > 0)
            {
                int currentCount = (int)Math.Min(remain, this.blockSize);
                Array.Copy(this.blocks[blockIndex], 0, target, offset, currentCount);
                offset += currentCount;
                remain -= currentCount;
                ++blockIndex;
            }
        }

        /// <summary>
        /// Reads one line, including its line terminator, into the specified buffer.
        /// </summary>
        /// <param name="line">Buffer to store the line bytes.</param>
        /// <returns>Number of bytes stored in the buffer.</returns>
        internal int JoinFile(byte[] line)
        {
            int index = 0;
            // There is no bound on the line buffer, so it must be large enough for the longest
            // line. A lone CR also ends the line, and CRLF stores both bytes.
            for (int value = this.ReadByte(); value != -1; value = this.ReadByte())
            {
                line[index++] = (byte)value;
                if (value == 13)
                {
                    value = this.Peek();
                    if (value == 10)
                    {
                        value = this.ReadByte();
                        line[index++] = (byte)value;
                    }

                    value = 10;
                }

                if (value == 10)
                {
                    break;
                }
            }
            return index;
        }
    }
}
