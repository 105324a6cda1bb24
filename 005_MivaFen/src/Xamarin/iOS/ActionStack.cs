/*
 * Collects written bytes in a doubly linked list of chunks, which fixed prefix and suffix byte
 * arrays can frame, then replays the whole list to a stream, a security handler or a compressor.
 * The constructor can link a head chunk and a replaceable insert chunk before the first 1024-byte
 * data chunk, and always links a tail chunk after it. Write grows the data chunks in place,
 * between the last data chunk and the tail. Length counts prefix, insert, data and suffix bytes,
 * while Position is shared by the writer and by the reader that Seek sets up. Read only works
 * after a Seek from the beginning, which starts the reader at the head chunk.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Security;
    internal class ActionStack : MivaFen.Core.PdfStream
    {
        /// <summary>
        /// One link in the chain; count is how many bytes of data are in use, which for a data
        /// chunk can be less than the array length.
        /// </summary>
        private class Chunk
        {
            internal byte[] data;
            internal int count;
            internal ActionStack.Chunk previous;
            internal ActionStack.Chunk next;
        }
        /// <summary>
        /// Reports the reopenState flag given to the constructor, which chose the longer of the two
        /// suffix arrays.
        /// </summary>
        internal bool BatchBuildDeployment
        {
            get
            {
                return this.reopenStateAtEnd;
            }
        }
        /// <summary>
        /// With addPrefix set, links head, insert, first data and tail chunks in that order;
        /// otherwise only first data and tail. Length starts at the prefix plus suffix sizes: with
        /// all three flags true that is 4 + 5 = 9 before any write, and with all false it is 3.
        /// </summary>
        internal ActionStack(bool addPrefix, bool reopenState, bool restoreBeforePrefix)
        {
            this.singleByte = new byte[1];
            this.firstDataChunk = new ActionStack.Chunk();
            this.firstDataChunk.data = new byte[1024];
            this.firstDataChunk.count = 0;
            this.lastDataChunk = this.firstDataChunk;
            this.writeChunk = this.firstDataChunk;
            this.queryInstance = 0L;
            this.generatorList = 0L;
            this.writeOffset = 0;
            this.capacity = 1024L;
            // The insert chunk starts empty and sits between the prefix and the data, so
            // EditDevice can later put bytes there without moving any data chunk.
            if (addPrefix)
            {
                byte[] array = restoreBeforePrefix ? ActionStack.restoreAndSaveState : ActionStack.saveState;
                this.headChunk = new ActionStack.Chunk();
                this.headChunk.data = array;
                this.headChunk.count = array.Length;
                this.generatorList = (long)array.Length;
                this.insertChunk = new ActionStack.Chunk();
                this.insertChunk.data = new byte[0];
                this.insertChunk.count = 0;
                this.insertChunk.previous = this.headChunk;
                this.headChunk.next = this.insertChunk;
                this.insertChunk.next = this.firstDataChunk;
                this.firstDataChunk.previous = this.insertChunk;
            }
            this.reopenStateAtEnd = reopenState;
            byte[] array2 = reopenState ? ActionStack.restoreAndReopenState : ActionStack.restoreState;
            this.tailChunk = new ActionStack.Chunk();
            this.tailChunk.data = array2;
            this.tailChunk.count = array2.Length;
            // Uses += so the prefix length already stored is kept.
            this.generatorList += (long)array2.Length;
            this.tailChunk.previous = this.firstDataChunk;
            this.firstDataChunk.next = this.tailChunk;
        }
        /// <summary>
        /// Shares the other instance's chunk objects rather than copying them, so both see the same
        /// bytes and only the positions are per instance. insertChunk and reopenStateAtEnd are not
        /// taken over, so on the copy EditDevice does nothing and BatchBuildDeployment returns
        /// false.
        /// </summary>
        internal ActionStack(ActionStack other)
        {
            this.headChunk = other.headChunk;
            this.tailChunk = other.tailChunk;
            this.firstDataChunk = other.firstDataChunk;
            this.lastDataChunk = other.lastDataChunk;
            this.writeChunk = other.writeChunk;
            this.writeOffset = other.writeOffset;
            this.readChunk = other.readChunk;
            this.readOffset = other.readOffset;
            this.generatorList = other.generatorList;
            this.queryInstance = other.queryInstance;
            this.capacity = other.capacity;
            this.singleByte = new byte[1];
        }
        /// <summary>
        /// Replaces the insert chunk's bytes with a copy of the given range and adjusts Length by
        /// the size difference; replacing 10 bytes with 4 lowers Length by 6. Without a prefix
        /// there is no insert chunk and the call is ignored.
        /// </summary>
        internal void EditDevice(byte[] buffer, int offset, int count)
        {
            if (this.insertChunk != null)
            {
                this.generatorList -= (long)this.insertChunk.count;
                this.insertChunk.data = new byte[count];
                this.insertChunk.count = count;
                Buffer.BlockCopy(buffer, offset, this.insertChunk.data, 0, count);
                this.generatorList += (long)count;
            }
        }
        /// <summary>
        /// Cuts the link after the last data chunk, so WriteTo, Encrypt and InsertDockingPane stop
        /// before the suffix. Length still includes the suffix bytes, and a later Write appends its
        /// new chunks after the last data chunk.
        /// </summary>
        internal void FreeTemplate()
        {
            this.lastDataChunk.next = null;
        }
        public override long Length
        {
            get
            {
                return this.generatorList;
            }
        }
        /// <summary>
        /// Setting Position seeks from the beginning, which also moves the reader.
        /// </summary>
        public override long Position
        {
            get
            {
                return this.queryInstance;
            }
            set
            {
                this.Seek(value, SeekOrigin.Begin);
            }
        }
        /// <summary>
        /// Read and Seek still work, although CanRead and CanSeek report false.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return false;
            }
        }
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }
        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Copies up to count bytes, limited by Length minus Position, walking forward through the
        /// chunks from the current read chunk. Needs a prior Seek from the beginning, because
        /// readChunk is only assigned there.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.generatorList == 0L || this.queryInstance == this.generatorList)
            {
                return 0;
            }
            int bytesToRead = (int)Math.Min(this.generatorList - this.queryInstance, (long)count);
            // The whole request fits in what is left of the current chunk.
            if (bytesToRead <= this.readChunk.count - this.readOffset)
            {
                Array.Copy(this.readChunk.data, this.readOffset, buffer, offset, bytesToRead);
                this.readOffset += bytesToRead;
            }
            else
            {
                // Takes the rest of the current chunk, then copies whole or partial chunks until
                // the request is filled; empty chunks such as an unused insert chunk add nothing
                // and are passed over.
                int firstPart = this.readChunk.count - this.readOffset;
                Array.Copy(this.readChunk.data, this.readOffset, buffer, offset, firstPart);
                offset += firstPart;
                this.readChunk = this.readChunk.next;
                this.readOffset = 0;
                ActionStack.Chunk lastChunk = null;
                int remaining = bytesToRead - firstPart;
                int copied = 0;
                while (remaining > 0)
                {
                    copied = Math.Min(remaining, this.readChunk.count);
                    Array.Copy(this.readChunk.data, 0, buffer, offset, copied);
                    offset += copied;
                    this.readOffset = copied;
                    lastChunk = this.readChunk;
                    this.readChunk = this.readChunk.next;
                    remaining -= copied;
                }
                // The loop leaves readChunk one past the last chunk it touched. If that ran off
                // the end, step back when the last chunk still has unread bytes.
                if (this.readChunk == null)
                {
                    if (this.readOffset < lastChunk.count)
                    {
                        this.readChunk = lastChunk;
                    }
                }
                else if (copied != 0)
                {
                    // If the last chunk copied from was used up, reading continues at offset 0 of
                    // the current chunk; otherwise step back to it and continue at readOffset,
                    // which already holds the copied amount.
                    if (copied == this.readChunk.previous.count)
                    {
                        this.readOffset = 0;
                    }
                    else
                    {
                        this.readChunk = this.readChunk.previous;
                    }
                }
            }
            this.queryInstance += (long)bytesToRead;
            return bytesToRead;
        }
        /// <summary>
        /// Returns -1 once Read reports no bytes, as the Stream contract expects.
        /// </summary>
        public override int ReadByte()
        {
            if (this.Read(this.singleByte, 0, 1) != 0)
            {
                return (int)this.singleByte[0];
            }
            return -1;
        }
        /// <summary>
        /// Appends count bytes at Position. It first adds enough 1024-byte data chunks before the
        /// tail to cover the overflow, then fills the current write chunk and spills into the
        /// following ones. With 1000 bytes written and a capacity of 1024, writing 100 bytes adds
        /// one chunk (76 missing bytes, rounded up), fills the last 24 bytes of the first chunk and
        /// puts 76 into the new one.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count > 0)
            {
                if (this.queryInstance + (long)count > this.capacity)
                {
                    long missing = this.queryInstance + (long)count - this.capacity;
                    if (missing > (long)count)
                    {
                        missing = (long)count;
                    }
                    // Ceiling division by the chunk size.
                    long chunksToAdd = (missing + 1024L - 1L) / 1024L;
                    for (int i = 0; i < (int)chunksToAdd; i++)
                    {
                        ActionStack.Chunk chunk = new ActionStack.Chunk();
                        chunk.data = new byte[1024];
                        // The new chunk goes after the last data chunk and before whatever
                        // followed it, normally the tail, so the suffix stays last.
                        chunk.previous = this.lastDataChunk;
                        chunk.next = this.lastDataChunk.next;
                        this.lastDataChunk.next = chunk;
                        this.lastDataChunk = chunk;
                        this.tailChunk.previous = this.lastDataChunk;
                        this.capacity += 1024L;
                    }
                }
                if (count <= this.writeChunk.data.Length - this.writeOffset)
                {
                    Array.Copy(buffer, offset, this.writeChunk.data, this.writeOffset, count);
                    this.writeOffset += count;
                    this.writeChunk.count = this.writeOffset;
                }
                else
                {
                    int firstPart = this.writeChunk.data.Length - this.writeOffset;
                    Array.Copy(buffer, offset, this.writeChunk.data, this.writeOffset, firstPart);
                    this.writeChunk.count = this.writeOffset + firstPart;
                    offset += firstPart;
                    this.writeChunk = this.writeChunk.next;
                    this.writeOffset = 0;
                    int remaining = count - firstPart;
                    int copied = 0;
                    while (remaining > 0)
                    {
                        copied = Math.Min(remaining, this.writeChunk.data.Length);
                        Array.Copy(buffer, offset, this.writeChunk.data, 0, copied);
                        this.writeChunk.count = copied;
                        offset += copied;
                        this.writeChunk = this.writeChunk.next;
                        this.writeOffset = copied;
                        remaining -= copied;
                    }
                    // When the loop stepped onto the tail, move back, so writeOffset refers to the
                    // data chunk it was measured in and the next Write continues there.
                    if (this.writeChunk == this.tailChunk)
                    {
                        this.writeChunk = this.writeChunk.previous;
                    }
                }
                // Position and Length both grow; Length also keeps the prefix and suffix sizes
                // counted in the constructor.
                this.queryInstance += (long)count;
                this.generatorList += (long)count;
            }
        }
        public override void WriteByte(byte value)
        {
            this.singleByte[0] = value;
            this.Write(this.singleByte, 0, 1);
        }
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
        public override void Flush()
        {
        }
        /// <summary>
        /// Supports only three cases. From the beginning, it walks from the head chunk, or from the
        /// first data chunk when there is no prefix, subtracting chunk sizes until the offset lies
        /// inside a chunk. It sets the read offset and returns that in-chunk offset rather than the
        /// absolute position, and an offset past the end stops in the last chunk. Stepping back one
        /// byte moves into the previous chunk's last byte when needed. Seeking zero from the end
        /// returns 0 without moving; anything else throws NotSupportedException.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                this.queryInstance = offset;
                this.readChunk = this.headChunk;
                if (this.readChunk == null)
                {
                    this.readChunk = this.firstDataChunk;
                }
                while (this.readChunk.next != null && offset >= (long)this.readChunk.count)
                {
                    offset -= (long)this.readChunk.count;
                    this.readChunk = this.readChunk.next;
                }
                this.readOffset = (int)offset;
                return offset;
            }
            if (origin == SeekOrigin.Current && offset == -1L)
            {
                this.readOffset--;
                if (this.readOffset < 0)
                {
                    this.readChunk = this.readChunk.previous;
                    this.readOffset = this.readChunk.count - 1;
                }
                this.queryInstance -= 1L;
                return offset;
            }
            if (origin == SeekOrigin.End && offset == 0L)
            {
                return offset;
            }
            throw new NotSupportedException();
        }
        public override int Peek()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Writes the used bytes of every linked chunk in order, prefix first when present.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            for (ActionStack.Chunk chunk = this.headChunk ?? this.firstDataChunk; chunk != null; chunk = chunk.next)
            {
                stream.Write(chunk.data, 0, chunk.count);
            }
        }
        public override PdfStream Clone()
        {
            return new ActionStack(this);
        }
        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Calls HideMethod with the object and generation numbers, passes each chunk's used bytes
        /// in list order to QuoteTextFile with one shared output stream, then calls RegisterWindow
        /// on that stream before returning it.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream outputStream = new PdfBlockStream();
            securityHandler.HideMethod(objectNumber, generationNumber);
            for (ActionStack.Chunk chunk = this.headChunk ?? this.firstDataChunk; chunk != null; chunk = chunk.next)
            {
                securityHandler.QuoteTextFile(chunk.data, 0, chunk.count, outputStream);
            }
            securityHandler.RegisterWindow(outputStream);
            return outputStream;
        }
        /// <summary>
        /// Feeds every chunk in list order to one Client writing into a new block stream, and calls
        /// AttachNode once after the last chunk before returning the output.
        /// </summary>
        public PdfStream InsertDockingPane()
        {
            PdfBlockStream outputStream = new PdfBlockStream();
            Client compressor = new Client(outputStream);
            for (ActionStack.Chunk chunk = this.headChunk ?? this.firstDataChunk; chunk != null; chunk = chunk.next)
            {
                compressor.ShowVector(chunk.data, 0, chunk.count);
            }
            compressor.AttachNode();
            return outputStream;
        }
        
		/// <summary>
		/// Fixed prefix and suffix arrays; the constructor picks one of each by its flags, and the
		/// head and tail chunks reference these arrays directly.
		/// </summary>
		private static readonly byte[] saveState = new byte[]{113,10};
		private static readonly byte[] restoreAndSaveState = new byte[]{81,10,113,10};
		private static readonly byte[] restoreState = new byte[]{32,81,10};
		private static readonly byte[] restoreAndReopenState = new byte[]{32,81,10,113,10};
		private byte[] singleByte;
		private ActionStack.Chunk headChunk;
		private ActionStack.Chunk tailChunk;
		private ActionStack.Chunk insertChunk;
		private bool reopenStateAtEnd;
		/// <summary>
		/// The data chunk and the offset in it where the next Write begins.
		/// </summary>
		private ActionStack.Chunk writeChunk;
		private int writeOffset;
		/// <summary>
		/// Set by Seek and advanced by Read.
		/// </summary>
		private ActionStack.Chunk readChunk;
		private int readOffset;
		private ActionStack.Chunk firstDataChunk;
		private ActionStack.Chunk lastDataChunk;
		/// <summary>
		/// Total bytes the data chunks can hold; Write adds chunks whenever Position plus the write
		/// size exceeds it.
		/// </summary>
		private long capacity;
		/// <summary>
		/// Equals the 1024-byte size given to each data chunk and used for capacity growth.
		/// </summary>
		internal const int containerEnabled = 1024;
		/// <summary>
		/// Total bytes across all linked chunks, exposed as Length.
		/// </summary>
		protected long generatorList;
		/// <summary>
		/// Exposed as Position; Write treats it as the count of data bytes written, and Read as an
		/// offset from the start of the first linked chunk.
		/// </summary>
		protected long queryInstance;
	}
}
