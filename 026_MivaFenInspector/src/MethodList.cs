/*
 * Stores stream bytes in a doubly linked chain of parts, in this order: an optional fixed header,
 * a replaceable insert block, data chunks of 1024 bytes, and a fixed trailer. Writes always append
 * data chunks just before the trailer, while reads and seeks walk the whole chain from its first
 * part. Length and Position count the header, insert and trailer bytes along with the data. The
 * whole chain can be copied to another stream, or fed part by part through a DiskList or a
 * StubOptions into a new DeploymentOptions.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Memory stream based on linked memory buffers.
    /// This implementation avoids expensive array re-allocations.
    /// </summary>
    /// <remarks>
    /// This implementation allocates memory in small chunks of 1024 bytes.
    /// </remarks>
    internal class MethodList : MemoryTree
    {
        /// <summary>
        /// Scratch array of one byte that ReadByte and WriteByte pass to Read and Write; each
        /// instance gets its own.
        /// </summary>
        private byte[] singleByteBuffer;

        /// <summary>
        /// One link of the chain. data is the backing array and count is how many of its bytes are
        /// in use, so a data chunk can have count smaller than data.Length.
        /// </summary>
        private class MemoryPart
        {
            internal byte[] data;
            internal int count;
            internal MemoryPart previous;
            internal MemoryPart next;
        }

        #region Private section.

        /// <summary>
        /// Fixed byte sequences used as the header and trailer parts. Parts point at these shared
        /// static arrays rather than copying them, so they must never be written to.
        /// </summary>
        private static readonly byte[] headerData = new byte[4] { (byte)'R', (byte)'o', (byte)'u', (byte)'t' };

        private static readonly byte[] alternateHeaderData = System.Text.Encoding.ASCII.GetBytes("Cw==");
        private static readonly byte[] trailerData = System.Text.Encoding.ASCII.GetBytes("WfCL4g");
        private static readonly byte[] alternateTrailerData = System.Text.Encoding.ASCII.GetBytes("qQr84dU3");

        /// <summary>
        /// The insert part exists only when a header exists, and it sits between the header and the
        /// first data part.
        /// </summary>
        private MemoryPart headerPart;
        private MemoryPart trailerPart;
        private MemoryPart insertPart;
        private bool useAlternateTrailer;

        /// <summary>
        /// Write cursor: the part being filled and the next free index in its array.
        /// </summary>
        private MemoryPart writePart;
        private int writeOffset;

        /// <summary>
        /// Read cursor. It stays null until Seek sets it, so Seek or a Position assignment must
        /// come before the first Read.
        /// </summary>
        private MemoryPart readPart;
        private int readOffset;

        /// <summary>
        /// firstDataPart is an empty placeholder with a zero-length array; lastDataPart is the
        /// newest chunk, which always sits directly before the trailer until ExitReference.
        /// </summary>
        private MemoryPart firstDataPart;
        private MemoryPart lastDataPart;

        /// <summary>
        /// Total bytes in all allocated 1024-byte chunks, not counting the empty placeholder.
        /// </summary>
        private long capacity;

        #endregion

        #region Internal section.

        /// <summary>
        /// Size of each data chunk that Write allocates.
        /// </summary>
        internal const int log = 1024;

        /// <summary>
        /// Total stream length, counting the header, insert, data and trailer bytes.
        /// </summary>
        protected long userDataDisposed;
        /// <summary>
        /// Current stream position, moved by Read, Write and Seek.
        /// </summary>
        protected long currentNode;

        /// <summary>
        /// Builds the chain header, insert, placeholder, trailer (or placeholder, trailer without a
        /// header). Length starts at the header plus trailer sizes, for example 4 + 6 = 10 with the
        /// default header and default trailer. Position starts at 0.
        /// </summary>
        internal MethodList(bool includeHeader, bool alternateTrailer, bool alternateHeader)
        {
            singleByteBuffer = new byte[1];
            firstDataPart = new MemoryPart();
            firstDataPart.data = new byte[0];
            firstDataPart.count = 0;
            lastDataPart = firstDataPart;
            writePart = firstDataPart;
            currentNode = 0;
            this.userDataDisposed = 0;
            writeOffset = 0;
            capacity = 0;

            byte[] b;
            if (includeHeader)
            {
                b = alternateHeader ? alternateHeaderData : headerData;
                headerPart = new MemoryPart();
                headerPart.data = b;
                headerPart.count = b.Length;
                this.userDataDisposed = b.Length;
                insertPart = new MemoryPart();
                insertPart.data = new byte[0];
                insertPart.count = 0;
                insertPart.previous = headerPart;
                headerPart.next = insertPart;
                insertPart.next = firstDataPart;
                firstDataPart.previous = insertPart;
            }

            useAlternateTrailer = alternateTrailer;

            byte[] add = alternateTrailer ? alternateTrailerData : trailerData;

            trailerPart = new MemoryPart();
            trailerPart.data = add;
            trailerPart.count = add.Length;
            // The trailer is counted in Length from the start, even before any data is written.
            this.userDataDisposed += add.Length;

            trailerPart.previous = firstDataPart;
            firstDataPart.next = trailerPart;
        }

        /// <summary>
        /// The copy points at the same part objects as the source, so both instances read and write
        /// one shared chain. Only the cursors and counters are copied as values.
        /// </summary>
        internal MethodList(MethodList source)
        {
            headerPart = source.headerPart;
            trailerPart = source.trailerPart;
            firstDataPart = source.firstDataPart;
            lastDataPart = source.lastDataPart;
            writePart = source.writePart;
            writeOffset = source.writeOffset;
            readPart = source.readPart;
            readOffset = source.readOffset;
            userDataDisposed = source.userDataDisposed;
            currentNode = source.currentNode;
            singleByteBuffer = new byte[1];
        }

        /// <summary>
        /// True when the alternate trailer was chosen at construction.
        /// </summary>
        internal bool DeployRegistry
        {
            get
            {
                return useAlternateTrailer;
            }
        }

        /// <summary>
        /// Replaces the insert part with a fresh copy of data[offset..offset+count] and adjusts
        /// Length by the difference. For example, swapping 0 bytes for 12 grows Length by 12.
        /// Without a header there is no insert part, and the call does nothing.
        /// </summary>
        internal void CleanPage(byte[] data, int offset, int count)
        {
            if (insertPart != null)
            {
                this.userDataDisposed -= insertPart.count;
                insertPart.data = new byte[count];
                insertPart.count = count;

                Buffer.BlockCopy(data, offset, insertPart.data, 0, count);

                this.userDataDisposed += count;
            }
        }

        /// <summary>
        /// Cuts the link from the last data chunk to the trailer, so Read, WriteTo, QuoteView and
        /// DisablePane stop after the data. Length still includes the trailer size.
        /// </summary>
        internal void ExitReference()
        {
            lastDataPart.next = null;
        }
        #endregion

        #region MemoryStream implementation.

        public override long Length
        {
            get
            {
                return userDataDisposed;
            }
        }

        public override long Position
        {
            get
            {
                return currentNode;
            }
            set
            {
                // The value Seek returns is discarded.
                long seekResult = Seek(value, SeekOrigin.Begin);
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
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
                return true;
            }
        }

        /// <summary>
        /// Copies up to count bytes from the read cursor onward, crossing into later parts as
        /// needed, and returns 0 at the end. The result is the smaller of the bytes left before
        /// Length and count.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (userDataDisposed == 0 || currentNode == userDataDisposed)
            {
                return 0;
            }

            int readCount = (int)Math.Min(userDataDisposed - currentNode, count);

            // Fast path: the whole request fits in what is left of the current part.
            if (readCount <= readPart.count - readOffset)
            {
                Array.Copy(readPart.data, readOffset, buffer, offset, readCount);
                readOffset += readCount;
            }
            else
            {
                int partCount = readPart.count - readOffset;
                Array.Copy(readPart.data, readOffset, buffer, offset, partCount);

                offset += partCount;
                readPart = readPart.next;
                readOffset = 0;

                MemoryPart prevPart = null;

                // Each later part is read from its start, and readOffset ends at the number of
                // bytes taken from the last part touched.
                int bytesRemain = readCount - partCount;
                int bytesRead = 0;
                while (bytesRemain > 0)
                {
                    bytesRead = Math.Min(bytesRemain, readPart.count);

                    Array.Copy(readPart.data, 0, buffer, offset, bytesRead);

                    offset += bytesRead;
                    readOffset = bytesRead;
                    prevPart = readPart;
                    readPart = readPart.next;
                    bytesRemain -= bytesRead;
                }

                // The loop leaves readPart one past the last part touched. Example: after taking 3
                // of a 10-byte part, readPart is moved back to that part with readOffset 3. If all
                // 10 were taken, readPart stays on the next part at offset 0.
                if (readPart == null)
                {
                    // Position is set after the end of the last buffer; The next read will return 0 bytes 
                    if (readOffset < prevPart.count)
                    {
                        readPart = prevPart; // set current part to the last part and correct the position in the current buffer.
                    }
                }
                else if (bytesRead > 0)
                {
                    if (bytesRead == readPart.previous.count)
                    {
                        // The current part was read fully so the next part is reset and positioned at the start. 
                        // This should be indicated by the current position in the buffer. 
                        readOffset = 0;
                    }
                    else
                    {
                        // The current part was read partially; Set the reference to the current part to the previous MemoryPart.
                        readPart = readPart.previous;
                    }
                }
            }
            currentNode += readCount;
            return readCount;
        }

        public override int ReadByte()
        {
            int readCount = Read(singleByteBuffer, 0, 1);
            return readCount == 0 ? -1 : singleByteBuffer[0];
        }

        /// <summary>
        /// Appends at the write cursor whatever Position is, then advances both Position and Length
        /// by count. Zero or negative counts are ignored.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            // Example: with capacity 1024, 1000 data bytes written and count 1500, grow is 1476, so
            // (1476 + 1023) / 1024 = 2 segments are added.
            long written = userDataDisposed - trailerPart.count - (headerPart != null ? headerPart.count : 0) - (insertPart != null ? insertPart.count : 0);
            if (written + count > capacity)
            {
                long grow = written + count - capacity;
                // Growth never exceeds count, because free space in the chunks already allocated
                // is used first.
                if (grow > count)
                    grow = count;

                long requiredParts = ((grow + log - 1) / log);
                for (int i = 0; i < requiredParts; ++i)
                {
                    MemoryPart newPart = new MemoryPart();
                    newPart.data = new byte[log];

                    newPart.previous = lastDataPart;
                    // Each new chunk is linked in between the last chunk and the trailer, so the
                    // trailer stays the final part.
                    newPart.next = lastDataPart.next;
                    lastDataPart.next = newPart;
                    lastDataPart = newPart;
                    trailerPart.previous = lastDataPart;
                    capacity += log;
                }
            }

            // Only a write that fits the space left in the current chunk takes this branch. The
            // placeholder has no space, so the first write always takes the else branch with
            // partCount 0.
            if (count <= writePart.data.Length - writeOffset)
            {
                Array.Copy(buffer, offset, writePart.data, writeOffset, count);
                writeOffset += count;
                writePart.count = writeOffset;
            }
            else
            {
                int partCount = writePart.data.Length - writeOffset;
                Array.Copy(buffer, offset, writePart.data, writeOffset, partCount);

                writePart.count = writeOffset + partCount;

                offset += partCount;
                // Example: 1500 bytes into an empty stream fills one chunk with 1024 bytes and a
                // second with 476. writePart then reaches the trailer, is moved back to the second
                // chunk, and writeOffset is left at 476.
                writePart = writePart.next;
                writeOffset = 0;

                int bytesRemain = count - partCount;
                int bytesWrite = 0;
                while (bytesRemain > 0)
                {
                    bytesWrite = Math.Min(bytesRemain, writePart.data.Length);
                    Array.Copy(buffer, offset, writePart.data, 0, bytesWrite);
                    writePart.count = bytesWrite;
                    offset += bytesWrite;
                    writePart = writePart.next;
                    writeOffset = bytesWrite;
                    bytesRemain -= bytesWrite;
                }

                if (writePart == trailerPart)
                {
                    writePart = writePart.previous;
                }
            }
            currentNode += count;
            userDataDisposed += count;
        }

        public override void WriteByte(byte value)
        {
            singleByteBuffer[0] = value;
            Write(singleByteBuffer, 0, 1);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Only three forms are accepted: an absolute position, one byte back, or no move. Anything
        /// else throws NotSupportedException.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                currentNode = offset;
                readPart = headerPart;
                if (readPart == null)
                {
                    readPart = firstDataPart;
                }

                // Subtracts whole part lengths until the offset lies inside a part. Empty parts
                // are passed over, because any offset is at least 0. Example: header 4, empty
                // insert and placeholder, then a data chunk. Offset 6 lands at index 2 of the
                // chunk, and 2 is returned.
                while (readPart.next != null && offset >= readPart.count)
                {
                    offset -= readPart.count;
                    readPart = readPart.next;
                }

                readOffset = (int)offset;
                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1)
            {
                // Steps back one byte. Parts with count 0 give readOffset -1 again and are passed
                // over by repeating the loop.
                readOffset--;
                while (readOffset < 0)
                {
                    readPart = readPart.previous;
                    readOffset = readPart.count - 1;
                }
                currentNode--;
                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == 0)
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
        /// Writes the used bytes of every part from the first part of the chain to the last one
        /// still linked.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            MemoryPart part = headerPart;
            if (part == null)
                part = firstDataPart;

            while (part != null)
            {
                stream.Write(part.data, 0, part.count);
                part = part.next;
            }
        }

        /// <summary>
        /// Returns a new instance that shares this chain (see the copy constructor).
        /// </summary>
        public override MemoryTree GenerateResource()
        {
            return new MethodList(this);
        }

        public override byte[] SearchAction()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calls PublishServer with the object and generation numbers first. It then passes the
        /// used bytes of each linked part in order to GenerateResource, which targets a new
        /// DeploymentOptions, and calls SearchAction on that stream last before returning it.
        /// </summary>
        public override MemoryTree QuoteView(DiskList encryptor, int objectNumber, int generationNumber)
        {
            DeploymentOptions rc4Stream = new DeploymentOptions();

            encryptor.PublishServer(objectNumber, generationNumber);

            MemoryPart part = headerPart;
            if (part == null)
                part = firstDataPart;

            while (part != null)
            {
                encryptor.GenerateResource(part.data, 0, part.count, rc4Stream);

                part = part.next;
            }

            encryptor.SearchAction(rc4Stream);

            return rc4Stream;
        }

        /// <summary>
        /// Pushes the used bytes of each linked part in order through a StubOptions that wraps a
        /// new DeploymentOptions. It then calls Publish and returns the inner stream, not the
        /// wrapper.
        /// </summary>
        public MemoryTree DisablePane()
        {
            DeploymentOptions rc4Stream = new DeploymentOptions();
            StubOptions cryptoStream = new StubOptions(rc4Stream);
            MemoryPart part = headerPart;
            if (part == null)
                part = firstDataPart;

            while (part != null)
            {
                cryptoStream.OrderPackage(part.data, 0, part.count);

                part = part.next;
            }

            cryptoStream.Publish();

            return rc4Stream;
        }

        #endregion
    }
}
