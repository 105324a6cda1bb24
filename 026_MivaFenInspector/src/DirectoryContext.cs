/*
 * Keeps a growable in-memory byte stream as a list of 1024-byte chunks and adds chunks whenever a
 * write goes past the current capacity. lastPropStore is the cursor and activeMessage the logical
 * length; Read, Write, ReadByte, WriteByte and Peek map the cursor to a chunk index and an offset
 * by dividing by activeManager. SetLength adds or removes chunks to fit a new length, and
 * LoadReference either does that or zeroes the data in place. SelectProcess returns a second
 * instance that shares the same chunk list. BuildBitmap passes each chunk's used bytes to a
 * QueueDictionary together with a new instance and returns that instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represesnts stream in memory, which is always resizable, ideal for live editing.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class DirectoryContext : TeltanexManager
    {
        /// <summary>
        /// Chunk size; also the block size QuoteComponent reads with and the window size WindowSite
        /// uses.
        /// </summary>
        internal const int activeManager = 1024;

        /// <summary>
        /// Chunks in order; capacity is Count * activeManager, and the bytes in use are those below
        /// activeMessage.
        /// </summary>
        protected List<byte[]> addressAvailable;
        protected long activeMessage;

        protected long lastPropStore;

        /// <summary>
        /// Initializes memory stream.
        /// </summary>
        public DirectoryContext()
        {
            addressAvailable = new List<byte[]>();
            // Starts with one empty chunk, so capacity is 1024 while the length is zero.
            addressAvailable.Add(new byte[activeManager]);
            lastPropStore = 0;
            activeMessage = 0;
        }

        /// <summary>
        /// Initializes memory stream with initial content.
        /// </summary>
        public DirectoryContext(Stream lineAvailable) : this()
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Copies the whole source, then rewinds so that reading starts at the first byte.
            QuoteComponent(lineAvailable);
            lastPropStore = 0;
        }

        internal List<byte[]> ViewVector
        {
            // Returns the live chunk list, so changes made through it change this stream.
            get { return addressAvailable; }
        }

        public override long Length
        {
            get { return activeMessage; }
        }

        public override long Position
        {
            get { return lastPropStore; }
            set
            {
                // On an empty stream the assignment is ignored; otherwise values above the length
                // are clamped to it.
                if (activeMessage > 0)
                {
                    lastPropStore = value > activeMessage ? activeMessage : value;
                }
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (activeMessage == 0 || lastPropStore == activeMessage)
            {
                return 0;
            }

            // Chunk index and offset, e.g. position 2500 gives chunk 2, offset 452.
            int currentChunk = (int)(lastPropStore / activeManager);
            int currentOffset = (int)(lastPropStore - currentChunk * activeManager);
            // Caps the request at the bytes left before the length.
            int readed = (int)Math.Min(activeMessage - lastPropStore, (long)count);

            if (readed <= (activeManager - currentOffset))
            {
                Array.Copy(addressAvailable[currentChunk], currentOffset, buffer, offset, readed);
            }
            else
            {
                // Copies the tail of the current chunk, then whole or partial chunks after it
                // until the capped count is done.
                Array.Copy(addressAvailable[currentChunk], currentOffset, buffer, offset, activeManager - currentOffset);
                offset += activeManager - currentOffset;
                currentChunk++;
                int remaining = readed - (activeManager - currentOffset);
                while (remaining > 0)
                {
                    int portion = Math.Min(remaining, activeManager);
                    Array.Copy(addressAvailable[currentChunk], 0, buffer, offset, portion);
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

            int currentChunk = (int)(lastPropStore / activeManager);
            int currentOffset = (int)(lastPropStore - currentChunk * activeManager);
            lastPropStore++;
            return addressAvailable[currentChunk][currentOffset];
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // A zero or negative count writes nothing and adds no chunk.
            if (count <= 0)
            {
                return;
            }

            // add more chunks

            if (lastPropStore + count > addressAvailable.Count * activeManager)
            {
                // Works out the bytes needed beyond the current chunks, capped at count, and
                // rounds up to whole chunks, e.g. 3 chunks (3072 bytes), cursor 3000 and count 200
                // need 128 bytes, so one chunk is added.
                long extraCapacity = lastPropStore + count - addressAvailable.Count * activeManager;
                if (extraCapacity > count)
                {
                    extraCapacity = count;
                }

                long chunksCount = (extraCapacity + activeManager - 1) / activeManager;
                for (int i = 0; i < chunksCount; i++)
                {
                    addressAvailable.Add(new byte[activeManager]);
                }
            }

            // write

            int currentChunk = (int)(lastPropStore / activeManager);
            int currentOffset = (int)(lastPropStore - currentChunk * activeManager);
            // Enough chunks now exist for the whole count, so the copy below never runs off the
            // list.
            if (count <= (activeManager - currentOffset))
            {
                Array.Copy(buffer, offset, addressAvailable[currentChunk], currentOffset, count);
            }
            else
            {
                // Fills the rest of the current chunk, then writes into the following chunks from
                // offset 0.
                Array.Copy(buffer, offset, addressAvailable[currentChunk], currentOffset, activeManager - currentOffset);
                offset += activeManager - currentOffset;
                currentChunk++;
                int remaining = count - (activeManager - currentOffset);
                while (remaining > 0)
                {
                    int portion = Math.Min(remaining, activeManager);
                    Array.Copy(buffer, offset, addressAvailable[currentChunk], 0, portion);
                    offset += portion;
                    currentChunk++;
                    remaining -= portion;
                }
            }

            lastPropStore += count;

            // Length only grows, so overwriting bytes inside the existing data keeps it.
            if (lastPropStore > activeMessage)
            {
                activeMessage = lastPropStore;
            }
        }

        public override void WriteByte(byte value)
        {
            // At exactly full capacity a new chunk is added with the byte at offset 0; otherwise
            // the byte goes into an existing chunk.
            if (lastPropStore == addressAvailable.Count * activeManager)
            {
                byte[] lastChunk = new byte[activeManager];
                lastChunk[0] = value;
                addressAvailable.Add(lastChunk);
            }
            else
            {
                int currentChunk = (int)(lastPropStore / activeManager);
                int currentOffset = (int)(lastPropStore - currentChunk * activeManager);
                addressAvailable[currentChunk][currentOffset] = value;
            }

            lastPropStore++;

            if (lastPropStore > activeMessage)
            {
                activeMessage = lastPropStore;
            }
        }

        public override void SetLength(long value)
        {
            // Chunks needed for the new length, rounded up, e.g. 2500 needs 3; a length of 0 needs
            // none, and later writes add chunks again.
            long required = (value + activeManager - 1) / activeManager;

            if (required >= addressAvailable.Count)
            {
                required = required - addressAvailable.Count;
                // Adds chunks until the count matches.
                for (int i = 0; i < required; i++)
                {
                    addressAvailable.Add(new byte[activeManager]);
                }
            }
            else
            {
                // Removes surplus chunks from the end so that the earlier data stays in place.
                for (int i = addressAvailable.Count - 1; i >= required; i += -1)
                {
                    addressAvailable.RemoveAt(i);
                }
            }

            activeMessage = value;

            // Clamps the cursor so it never lies past the new length.
            if (lastPropStore > activeMessage)
            {
                lastPropStore = activeMessage;
            }
        }

        public void LoadReference(long lineAvailable, bool managerInitialized)
        {
            // With the flag set this resizes through SetLength; otherwise it keeps the chunk
            // count, sets the length, clamps the cursor and zeroes every chunk.
            if (managerInitialized)
            {
                SetLength(lineAvailable);
            }
            else
            {
                activeMessage = lineAvailable;
                if (lastPropStore > activeMessage)
                {
                    lastPropStore = activeMessage;
                }
                for (int i = 0; i < addressAvailable.Count; i++)
                {
                    Array.Clear(addressAvailable[i], 0, addressAvailable[i].Length);
                }
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    lastPropStore = offset;
                    break;
                case SeekOrigin.Current:
                    lastPropStore += offset;
                    break;
                case SeekOrigin.End:
                    // For End the offset is added, so a negative offset moves back from the
                    // end; the result is then clamped to the range 0 to length.
                    lastPropStore = activeMessage + offset;
                    break;
            }

            // Clamps the result to the range 0 to length for every origin.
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

        public override int Peek()
        {
            if (lastPropStore == activeMessage)
            {
                return -1;
            }

            // Same chunk math as ReadByte, but the cursor does not move.
            int currentChunk = (int)(lastPropStore / activeManager);
            int currentOffset = (int)(lastPropStore - currentChunk * activeManager);
            return addressAvailable[currentChunk][currentOffset];
        }

        public override void WriteTo(Stream stream)
        {
            int chunkIndex = 0;
            // Writes only the logical length, chunk by chunk, with the last chunk written
            // partially, e.g. 1500 bytes go out as 1024 and 476; the cursor is ignored.
            long remaining = activeMessage;
            while (remaining > 0)
            {
                int portion = (int)Math.Min(remaining, (long)activeManager);
                stream.Write(addressAvailable[chunkIndex], 0, portion);
                chunkIndex++;
                remaining -= portion;
            }
        }

        public override TeltanexManager SelectProcess()
        {
            DirectoryContext result = new DirectoryContext();
            // Replaces the new instance's own first chunk with this list, so the chunks are shared
            // and writes or SetLength through either one change the other; the length is copied
            // once and the cursor starts at zero.
            result.addressAvailable = addressAvailable;
            result.activeMessage = activeMessage;
            result.lastPropStore = 0;
            return result;
        }

        internal void QuoteComponent(Stream lineAvailable)
        {
            // Reads the source in 1024-byte blocks and writes each at the cursor until its Read
            // returns 0.
            byte[] buffer = new byte[activeManager];
            int readed = lineAvailable.Read(buffer, 0, buffer.Length);
            while (readed > 0)
            {
                Write(buffer, 0, readed);
                readed = lineAvailable.Read(buffer, 0, buffer.Length);
            }
        }

        public override byte[] DetachVector()
        {
            // Returns exactly the logical length, copied from the start of the chunks whatever the
            // cursor is.
            byte[] result = new byte[activeMessage];

            int offset = 0;
            int bufferIndex = 0;
            long remaining = activeMessage;
            while (remaining > 0)
            {
                int portion = (int)Math.Min(remaining, (long)activeManager);
                Array.Copy(addressAvailable[bufferIndex], 0, result, offset, portion);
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
            // Copies from the start, up to the smaller of the length and the destination size.
            long remaining = Math.Min(activeMessage, (long)lineAvailable.Length);
            while (remaining > 0)
            {
                int portion = (int)Math.Min(remaining, (long)activeManager);
                Array.Copy(addressAvailable[bufferIndex], 0, lineAvailable, offset, portion);
                offset += portion;
                remaining -= portion;
                bufferIndex++;
            }
        }

        internal int CleanComponent(byte[] lineAvailable)
        {
            // Reads one line from the cursor, ending with LF, a lone CR, or CR LF, and stores the
            // end bytes too; the array has to be long enough for the line. Returns the byte count,
            // with the cursor just past the line.
            int offset = 0;
            int current = ReadByte();
            while (current != -1)
            {
                lineAvailable[offset++] = (byte)current;

                // After a CR, a following LF is read and stored too; forcing 10 then ends the line
                // in both cases.
                if (current == 13)
                {
                    current = Peek();
                    if (current == 10)
                    {
                        current = ReadByte();
                        lineAvailable[offset++] = (byte)current;
                    }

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

        public override TeltanexManager BuildBitmap(QueueDictionary lineAvailable, int managerInitialized, int activeMessage)
        {
            DirectoryContext result = new DirectoryContext();
            // The dictionary's SelectProcess gets the two ints before any chunk data is passed in.
            lineAvailable.SelectProcess(managerInitialized, activeMessage);
            int bufferIndex = 0;
            // Walks the chunks from the start up to the length, giving each call the used part of
            // a chunk, e.g. 1500 bytes go in as 1024 and 476.
            long remaining = this.activeMessage;
            while (remaining > 0)
            {
                int portion = (int)Math.Min(remaining, (long)activeManager);
                lineAvailable.DetachVector(addressAvailable[bufferIndex], 0, portion, result);
                bufferIndex++;
                remaining -= portion;
            }
            // After all chunks are passed, the dictionary's BuildBitmap gets the new instance,
            // which is then returned.
            lineAvailable.BuildBitmap(result);

            return result;
        }
    }
}
