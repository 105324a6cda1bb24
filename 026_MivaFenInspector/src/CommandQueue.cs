/*
 * Keeps a fixed-capacity byte stream in memory as an array of equal-size chunks, and copies every
 * read and write across chunk edges in pieces. Each cursor value is mapped to a chunk index and an
 * offset by dividing by the chunk size held in lineAvailable. lastPropStore is the cursor and
 * activeMessage the logical length; every read, write, Peek and Seek works from those two values.
 * Writes can raise the length but never the capacity, so bytes past capacity are dropped.
 * SelectProcess and the internal copy constructor share the same chunk arrays with the original
 * and give the copy its own cursor starting at zero.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents blocked stream in memory, that can contain only fixed size data and can not resize , ideal for LowReduction.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class CommandQueue : TeltanexManager
    {
        /// <summary>
        /// Chunk size in bytes, the product of the two size arguments; all chunk index and offset
        /// math divides by this.
        /// </summary>
        private int lineAvailable;
        /// <summary>
        /// Keeps the second size argument as given; the position math uses lineAvailable, which
        /// already includes it.
        /// </summary>
        private int logHeader;
        /// <summary>
        /// Chunk arrays; capacity for Write and WriteByte is sessionEnabled.Length * lineAvailable.
        /// </summary>
        private byte[][] sessionEnabled;

        /// <summary>
        /// Logical length: reads, ReadByte and Peek stop here, and writes that pass it raise it.
        /// </summary>
        private long activeMessage;

        private long lastPropStore;
        /// <summary>
        /// Initializes memory stream with memory-reducted and fixed size content.
        /// </summary>
        public CommandQueue(int lineAvailable, int managerInitialized)
        {
            // Capacity is the product of the arguments, e.g. 4 and 256 give a single 1024-byte
            // chunk.
            this.lineAvailable = lineAvailable * managerInitialized;
            logHeader = managerInitialized;
            sessionEnabled = new byte[1][];
            // Only one chunk is ever allocated here, so the capacity stays at this product.
            for (int i = 0; i < 1; i++)
            {
                sessionEnabled[i] = new byte[this.lineAvailable];
            }
            lastPropStore = 0;
            // Length starts at full capacity, so a new queue reads back as that many zero bytes
            // until it is written or SetLength lowers it.
            activeMessage = this.lineAvailable;
        }
        /// <summary>
        /// Initializes memory stream with memory-reducted and fixed size content.
        /// </summary>
        internal CommandQueue(CommandQueue lineAvailable)
        {
            this.lineAvailable = lineAvailable.lineAvailable;
            logHeader = lineAvailable.logHeader;
            // The chunk arrays are shared, not copied, so a write through either instance shows in
            // both; the cursor is separate and starts at zero.
            sessionEnabled = lineAvailable.sessionEnabled;
            lastPropStore = 0;
            activeMessage = lineAvailable.Length;
        }

        /// <summary>
        /// Data buffers
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[][] ClearResource
        {
            get { return sessionEnabled; }
        }

        public override long Length
        {
            get { return activeMessage; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResolveImage(int lineAvailable, int managerInitialized, byte[][] activeMessage)
        {
            this.lineAvailable = lineAvailable * managerInitialized;
            logHeader = managerInitialized;
            // Takes the caller's arrays as they are; Read and Write assume each one holds exactly
            // lineAvailable bytes when they locate chunks.
            sessionEnabled = activeMessage;
            lastPropStore = 0;
            this.activeMessage = 0;
            byte[][] arrayOfByte = activeMessage;
            // Length becomes the total size of the arrays, e.g. three 512-byte arrays give 1536,
            // with the cursor at zero.
            for (int j = 0; j < arrayOfByte.Length; j++)
            {
                byte[] arrayOfByte2 = arrayOfByte[j];
                this.activeMessage += arrayOfByte2.Length;
            }
        }

        public override long Position
        {
            get { return lastPropStore; }
            set
            {
                // On an empty stream the assignment is ignored; otherwise values above the length
                // are cut down to the length.
                if (activeMessage > 0)
                {
                    lastPropStore = value > activeMessage ? activeMessage : value;
                }
            }
        }

        /// <summary>
        /// Indicates if stream can be read from.
        /// </summary>
        public override bool CanRead
        {
            get { return true; }
        }
        /// <summary>
        /// Indicates if stream can be written to.
        /// </summary>
        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates if stream is seekable.
        /// </summary>
        public override bool CanSeek
        {
            get { return true; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end of data or when the stream is empty.
            if (activeMessage == 0 || lastPropStore == activeMessage)
            {
                return 0;
            }

            // Splits the cursor into chunk and offset, e.g. 1024-byte chunks and position 2500
            // give chunk 2, offset 452.
            int currentChunk = (int)(lastPropStore / lineAvailable);
            int currentOffset = (int)(lastPropStore - currentChunk * lineAvailable);
            // The request is capped by the bytes left before the length, so the copy loop below
            // never reads past it.
            int readed = (int)Math.Min(activeMessage - lastPropStore, (long)count);

            // The whole request fits in the rest of the current chunk, so one copy is enough.
            if (readed <= (lineAvailable - currentOffset))
            {
                Array.Copy(sessionEnabled[currentChunk], currentOffset, buffer, offset, readed);
            }
            else
            {
                // Copies the tail of the current chunk first, then whole or partial chunks after
                // it, e.g. offset 1000 and 100 bytes take 24 bytes here and 76 from the next
                // chunk.
                Array.Copy(sessionEnabled[currentChunk], currentOffset, buffer, offset, lineAvailable - currentOffset);
                offset += lineAvailable - currentOffset;
                currentChunk++;
                int remaining = readed - (lineAvailable - currentOffset);
                while (remaining > 0)
                {
                    int portion = Math.Min(remaining, lineAvailable);
                    Array.Copy(sessionEnabled[currentChunk], 0, buffer, offset, portion);
                    offset += portion;
                    currentChunk++;
                    remaining -= portion;
                }
            }

            lastPropStore += readed;

            return readed;
        }

        public override int ReadByte()
        {
            // Returns -1 at the end of data.
            if (lastPropStore == activeMessage)
            {
                return -1;
            }

            // Same chunk and offset split as Read, then the cursor moves by one.
            int currentChunk = (int)(lastPropStore / lineAvailable);
            int currentOffset = (int)(lastPropStore - currentChunk * lineAvailable);
            lastPropStore++;
            return sessionEnabled[currentChunk][currentOffset];
        }

        /// <summary>
        /// Writes contents of the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer to be written.</param>
        /// <param name="offset">The zero-based offset to start writing from.</param>
        /// <param name="count">The number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // truncate what is available to copy 
            if (lastPropStore + count > sessionEnabled.Length * lineAvailable)
            {
                // Cuts the count down to the room left, e.g. capacity 1024, cursor 1000 and count
                // 50 write 24 bytes and drop 26.
                count = (int)(sessionEnabled.Length * lineAvailable - lastPropStore);
            }

            // Stops here when no room is left or the count was zero or negative, so the cursor
            // does not move.
            if (count <= 0)
            {
                return;
            }

            // write

            int currentChunk = (int)(lastPropStore / lineAvailable);
            int currentOffset = (int)(lastPropStore - currentChunk * lineAvailable);
            if (count <= (lineAvailable - currentOffset))
            {
                Array.Copy(buffer, offset, sessionEnabled[currentChunk], currentOffset, count);
            }
            else
            {
                // Fills the rest of the current chunk first, then writes into the following chunks
                // from offset 0, mirroring Read.
                Array.Copy(buffer, offset, sessionEnabled[currentChunk], currentOffset, lineAvailable - currentOffset);
                offset += lineAvailable - currentOffset;
                currentChunk++;
                int remaining = count - (lineAvailable - currentOffset);
                while (remaining > 0)
                {
                    int portion = Math.Min(remaining, lineAvailable);
                    Array.Copy(buffer, offset, sessionEnabled[currentChunk], 0, portion);
                    offset += portion;
                    currentChunk++;
                    remaining -= portion;
                }
            }

            lastPropStore += count;
            // Length only grows, so overwriting bytes inside the existing data leaves it
            // unchanged.
            if (lastPropStore > activeMessage)
            {
                activeMessage = lastPropStore;
            }
        }

        public override void WriteByte(byte value)
        {
            // Bytes past capacity are dropped, and the position does not advance.
            if (lastPropStore < sessionEnabled.Length * lineAvailable)
            {
                int currentChunk = (int)(lastPropStore / lineAvailable);
                int currentOffset = (int)(lastPropStore - currentChunk * lineAvailable);
                sessionEnabled[currentChunk][currentOffset] = value;
                lastPropStore++;
                if (lastPropStore > activeMessage)
                {
                    activeMessage = lastPropStore;
                }
            }
        }

        public override void SetLength(long value)
        {
            // Only the logical length changes; no chunk is added or removed, so capacity still
            // limits writes.
            activeMessage = value;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    // The result of each case is clamped below to the range 0 to length.
                    lastPropStore = offset;
                    break;
                case SeekOrigin.Current:
                    lastPropStore += offset;
                    break;
                case SeekOrigin.End:
                    // For End the offset is added, so a negative offset moves back from the end.
                    lastPropStore = activeMessage + offset;
                    break;
            }

            if (lastPropStore < 0)
            {
                lastPropStore = 0;
            }

            if (lastPropStore > activeMessage)
            {
                lastPropStore = activeMessage;
            }

            return lastPropStore;
        }
        /// <summary>
        /// Peeks a byte but does not advance current position.
        /// </summary>
        /// <returns>An int representing the next byte to be read, or -1 if there are no more bytes.</returns>
        public override int Peek()
        {
            if (lastPropStore == activeMessage)
            {
                return -1;
            }

            // Same chunk math as ReadByte, but the cursor stays where it is.
            int currentChunk = (int)(lastPropStore / lineAvailable);
            int currentOffset = (int)(lastPropStore - currentChunk * lineAvailable);
            return sessionEnabled[currentChunk][currentOffset];
        }
        /// <summary>
        /// Writes memory stream to output stream.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        public override void WriteTo(Stream stream)
        {
            byte[][] arrayOfByte = sessionEnabled;
            // Writes every chunk in full, whatever the logical length or cursor, so the output is
            // the full capacity of the arrays.
            for (int i = 0; i < arrayOfByte.Length; i++)
            {
                byte[] arrayOfByte2 = arrayOfByte[i];
                stream.Write(arrayOfByte2, 0, arrayOfByte2.Length);
            }
        }
        /// <summary>
        /// Creates clone.
        /// </summary>
        /// <returns>Cloned stream.</returns>
        public override TeltanexManager SelectProcess()
        {
            // The clone shares chunk arrays with this instance through the copy constructor.
            CommandQueue result = new CommandQueue(this);
            return result;
        }

        internal void QuoteComponent(Stream lineAvailable)
        {
            // Copies the source one byte per call through Write until its Read returns 0; bytes
            // beyond capacity are dropped by Write.
            byte[] array = new byte[1];
            int num = lineAvailable.Read(array, 0, array.Length);
            while (num > 0)
            {
                Write(array, 0, num);
                num = lineAvailable.Read(array, 0, array.Length);
            }
        }

        /// <summary>
        /// Gets a byte buffer with all bytes from this stream.
        /// </summary>
        public override byte[] DetachVector()
        {
            // The result is exactly the logical length, copied chunk by chunk from the start, e.g.
            // length 1500 with 1024-byte chunks copies 1024 and then 476.
            byte[] result = new byte[activeMessage];

            int offset = 0;
            int bufferIndex = 0;
            long remaining = activeMessage;
            while (remaining > 0)
            {
                int portion = (int)Math.Min(remaining, (long)lineAvailable);
                Array.Copy(sessionEnabled[bufferIndex], 0, result, offset, portion);
                offset += portion;
                remaining -= portion;
                bufferIndex++;
            }
            return result;
        }

        internal void ChangeDomain(byte[] lineAvailable)
        {
            int offset = 0;
            int bufferIndex = 0;
            // Copies from the start of the data, ignoring the cursor, up to the smaller of the
            // length and the destination size.
            long remaining = Math.Min(activeMessage, (long)lineAvailable.Length);
            while (remaining > 0)
            {
                int portion = (int)Math.Min(remaining, (long)this.lineAvailable);
                Array.Copy(sessionEnabled[bufferIndex], 0, lineAvailable, offset, portion);
                offset += portion;
                remaining -= portion;
                bufferIndex++;
            }
        }

        /// <summary>
        /// Reads one line from the cursor into the array, ending with LF, a lone CR, or CR LF, and
        /// stores the end bytes too; returns the count, and the cursor ends just past the line. The
        /// array has to be long enough for the line.
        /// </summary>
        internal int CleanComponent(byte[] lineAvailable)
        {
            int offset = 0;
            int current = ReadByte();
            while (current != -1)
            {
                lineAvailable[offset++] = (byte)current;

                // After a CR, a following LF is read and stored as well; either way the line ends,
                // e.g. "a\r\nb" returns 3 and leaves the cursor on 'b'.
                if (current == 13)
                {
                    current = Peek();
                    if (current == 10)
                    {
                        current = ReadByte();
                        lineAvailable[offset++] = (byte)current;
                    }

                    // Forcing 10 here makes the check below end the line after a CR whether or not
                    // an LF followed.
                    current = 10;
                }

                if (current == 10)
                {
                    break;
                }

                current = ReadByte();
            }

            return offset;
        }
    }
}
