/*
 * Collects written bytes in a doubly linked chain of 1024-byte blocks. The chain can start with a
 * header block holding the PDF graphics-state save operator and an empty prefix block, and it ends
 * with a trailer that restores the state and can save it again. Write grows the chain just before
 * the trailer, and Length counts the header, prefix, data and trailer together. Seek from the
 * beginning walks the whole chain, and Read then returns the bytes in chain order. WriteTo,
 * Encrypt and ExitDialog walk from the header, or from the first data block when there is none, to
 * the end of the chain, so SaveXmlFile, which cuts the trailer off, changes what they emit.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.IO;
    using MivaFen.Core.Cos;
    using MivaFen.Core;
    using MivaFen.Core.Security;
    using MivaFen.Core.Filters;

    internal class AspectContext : PdfStream
    {
        /// <summary>
        /// "q" saves the graphics state. The restore-and-save variant puts "Q" first, closing a
        /// state left open before this stream.
        /// </summary>
        static readonly byte[] saveState = { (byte)'q', (byte)'\n' };
        static readonly byte[] restoreAndSaveState = { (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };
        /// <summary>
        /// Trailers start with a space so the closing Q is not glued to the last token the caller
        /// wrote.
        /// </summary>
        static readonly byte[] restoreTrailer = { (byte)' ', (byte)'Q', (byte)'\n' };
        static readonly byte[] restoreAndSaveTrailer = { (byte)' ', (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };

        /// <summary>
        /// Scratch buffer that lets ReadByte and WriteByte reuse Read and Write. Each instance
        /// allocates its own, including clones.
        /// </summary>
        private byte[] singleByte;
        private ContentBlock headerBlock;
        private ContentBlock trailerBlock;
        /// <summary>
        /// Sits between the header and the data and exists only when a header was requested.
        /// ConnectActivator replaces its contents.
        /// </summary>
        private ContentBlock prefixBlock;
        private bool reopensState;
        /// <summary>
        /// Block and offset where the next Write lands.
        /// </summary>
        private ContentBlock writeBlock;
        private int writeOffset;
        /// <summary>
        /// Read cursor. Only Seek sets it from scratch, so Read needs a prior Seek from Begin.
        /// </summary>
        private ContentBlock readBlock;
        private int readOffset;
        private ContentBlock firstDataBlock;
        private ContentBlock lastDataBlock;
        /// <summary>
        /// Total bytes allocated in data blocks. It is compared with Position, not with
        /// writeOffset, to decide when to add blocks.
        /// </summary>
        private long capacity;
        /// <summary>
        /// Size of every data block.
        /// </summary>
        internal const int managerPosition = 0x400;
        /// <summary>
        /// Reported as Length. It includes header, prefix and trailer bytes, not only written data.
        /// </summary>
        protected long activeTimer;
        /// <summary>
        /// Reported as Position. Write advances it, and Seek and Read move it.
        /// </summary>
        protected long optionsCount;

        internal AspectContext(bool withHeader, bool reopenAfterTrailer, bool restoreBeforeHeader)
        {
            singleByte = new byte[1];
            firstDataBlock = new ContentBlock();
            firstDataBlock.data = new byte[managerPosition];
            firstDataBlock.length = 0;
            lastDataBlock = firstDataBlock;
            writeBlock = firstDataBlock;
            optionsCount = 0L;
            this.activeTimer = 0;
            writeOffset = 0;
            capacity = 0x400;

            if (withHeader)
            {
                byte[] header = restoreBeforeHeader ? restoreAndSaveState : saveState;

                headerBlock = new ContentBlock();
                headerBlock.data = header;
                headerBlock.length = header.Length;
                this.activeTimer = header.Length;

                prefixBlock = new ContentBlock();
                prefixBlock.data = new byte[0];
                prefixBlock.length = 0;
                prefixBlock.previous = headerBlock;
                headerBlock.next = prefixBlock;
                prefixBlock.next = firstDataBlock;
                firstDataBlock.previous = prefixBlock;
            }

            reopensState = reopenAfterTrailer;
            byte[] trailer = reopenAfterTrailer ? restoreAndSaveTrailer : restoreTrailer;
            trailerBlock = new ContentBlock();
            trailerBlock.data = trailer;
            trailerBlock.length = trailer.Length;
            // Example: with a plain "q\n" header and a plain " Q\n" trailer, Length is 2 + 3 = 5
            // before anything is written.
            this.activeTimer += trailer.Length;

            // Without a header, the first data block heads the chain and the trailer follows it
            // directly.
            trailerBlock.previous = firstDataBlock;
            firstDataBlock.next = trailerBlock;
        }

        /// <summary>
        /// Copies the references, so the clone shares the same block objects as the source. Writes
        /// through either instance change the shared blocks, while counters and cursors stay per
        /// instance.
        /// </summary>
        internal AspectContext(AspectContext source)
        {
            headerBlock = source.headerBlock;
            prefixBlock = source.prefixBlock;
            reopensState = source.reopensState;
            capacity = source.capacity;
            trailerBlock = source.trailerBlock;
            firstDataBlock = source.firstDataBlock;
            lastDataBlock = source.lastDataBlock;
            writeBlock = source.writeBlock;
            writeOffset = source.writeOffset;
            readBlock = source.readBlock;
            readOffset = source.readOffset;
            activeTimer = source.activeTimer;
            optionsCount = source.optionsCount;
            singleByte = new byte[1];
        }

        internal bool DeployBuilder
        {
            get { return reopensState; }
        }

        internal void ConnectActivator(byte[] buffer, int offset, int count)
        {
            // Without a header there is no prefix block, and the call does nothing.
            if (prefixBlock != null)
            {
                // Subtracts the old prefix length first so a repeated call replaces the prefix
                // rather than growing Length.
                this.activeTimer -= prefixBlock.length;

                prefixBlock.data = new byte[count];
                prefixBlock.length = count;
                // Copies the bytes, so later changes to the caller's buffer do not reach the
                // stream.
                System.Buffer.BlockCopy(buffer, offset, prefixBlock.data, 0, count);
                this.activeTimer += count;
            }
        }

        internal void SaveXmlFile()
        {
            // The trailer length is subtracted only while the trailer still follows the last data
            // block. A second call finds next null and leaves Length unchanged.
            if (lastDataBlock.next == trailerBlock)
            {
                this.activeTimer -= trailerBlock.length;
            }

            // Cutting the chain here makes every walker stop after the data, so the trailer is no
            // longer emitted.
            lastDataBlock.next = null;
        }

        public override long Length
        {
            get { return activeTimer; }
        }

        public override long Position
        {
            get { return optionsCount; }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 when nothing was counted or the position has reached Length.
            if (activeTimer == 0 || optionsCount == activeTimer)
            {
                return 0;
            }

            // Caps the request at the bytes left before Length.
            int toRead = (int)Math.Min(activeTimer - optionsCount, count);

            if (toRead <= (readBlock.length - readOffset))
            {
                Array.Copy(readBlock.data, readOffset, buffer, offset, toRead);
                readOffset += toRead;
            }
            else
            {
                // Drains the current block, then continues block by block. A zero-length block,
                // such as an empty prefix, yields a chunk of 0 and is stepped over.
                int firstPart = readBlock.length - readOffset;
                Array.Copy(readBlock.data, readOffset, buffer, offset, firstPart);
                offset += firstPart;
                readBlock = readBlock.next;
                readOffset = 0;

                ContentBlock lastBlock = null;
                int remaining = toRead - firstPart;
                int chunk = 0;

                while(remaining > 0)
                {
                    chunk = Math.Min(remaining, readBlock.length);
                    Array.Copy(readBlock.data, 0, buffer, offset, chunk);
                    offset += chunk;
                    readOffset = chunk;
                    lastBlock = readBlock;
                    readBlock = readBlock.next;
                    remaining -= chunk;
                }

                // The loop leaves readBlock one past the last block copied from. The fix-up below
                // moves the cursor back. If it ran off the end, it stays on the last block only
                // while that block has unread bytes.
                if (readBlock == null)
                {
                    if (readOffset < lastBlock.length)
                    {
                        readBlock = lastBlock;
                    }
                }
                else if(chunk != 0)
                {
                    // Example: reading 30 bytes from the start of a 2-byte header copies 2 bytes,
                    // skips the empty prefix, and copies 28 data bytes. readBlock is then the
                    // trailer; since 28 is not the data block's full length, the cursor steps back
                    // to the data block at offset 28.
                    if (chunk == readBlock.previous.length)
                    {
                        readOffset = 0;
                    }
                    else
                    {
                        readBlock = readBlock.previous;
                    }
                }
            }

            optionsCount += toRead;

            return toRead;
        }

        public override int ReadByte()
        {
            int read = Read(singleByte, 0, 1);

            if (read != 0)
            {
                return singleByte[0];
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Zero or negative counts change nothing.
            if (count <= 0) { return; }

            if (optionsCount + count > capacity)
            {
                // Example: Position 1000, count 100 and capacity 1024 give an overflow of 76,
                // which rounds up to one new block, and capacity becomes 2048.
                long overflow = ((optionsCount + count) - capacity);

                // The overflow never exceeds count, so blocks are only added for bytes of this
                // write.
                if (overflow > count) { overflow = count; }

                long blockCount = (overflow + 0x400 - 1) / 0x400;

                for (int i = 0; i < blockCount; i++)
                {
                    ContentBlock block = new ContentBlock();
                    block.data = new byte[managerPosition];
                    block.previous = lastDataBlock;
                    // Each new block is linked in after the last data block, ahead of whatever
                    // followed it, so the trailer stays at the end.
                    block.next = lastDataBlock.next;
                    lastDataBlock.next = block;
                    lastDataBlock = block;
                    trailerBlock.previous = lastDataBlock;
                    capacity += 0x400;
                }
            }

            // Fast path: the bytes fit in the current block.
            if (count <= (writeBlock.data.Length - writeOffset))
            {
                Array.Copy(buffer, offset, writeBlock.data, writeOffset, count);
                writeOffset += count;
                writeBlock.length = writeOffset;
            }
            else
            {
                // Fills the rest of the current block, then spreads the remainder over the
                // following blocks. The growth step above has already allocated them.
                int rest = (writeBlock.data.Length - writeOffset);
                Array.Copy(buffer, offset, writeBlock.data, writeOffset, rest);
                writeBlock.length = writeOffset + rest;
                offset += rest;
                writeBlock = writeBlock.next;
                writeOffset = 0;
                int remaining = count - rest;
                int chunk = 0;

                while(remaining > 0)
                {
                    chunk = Math.Min(remaining, writeBlock.data.Length);
                    Array.Copy(buffer, offset, writeBlock.data, 0, chunk);
                    writeBlock.length = chunk;
                    offset += chunk;
                    writeBlock = writeBlock.next;
                    writeOffset = chunk;
                    remaining -= chunk;
                }

                // The loop leaves writeBlock one past the last block filled. If that is the
                // trailer, it steps back so the next write continues in the last data block at
                // writeOffset.
                if(writeBlock == trailerBlock) { writeBlock = writeBlock.previous; }
            }

            // Position and Length both advance by count.
            optionsCount += count;
            activeTimer += count;
        }

        public override void WriteByte(byte value)
        {
            singleByte[0] = value;
            Write(singleByte, 0, 1);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        { }

        /// <summary>
        /// Supports three forms: an absolute seek, one byte back from the current position, and end
        /// with offset 0. Any other form throws.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                optionsCount = offset;
                readBlock = this.headerBlock;

                if (readBlock == null)
                {
                    readBlock = firstDataBlock;
                }

                // Walks forward while the offset lies past the current block. Example: header 2,
                // prefix 0, offset 5 leaves 3 in the first data block.
                while (offset >= readBlock.length && readBlock.next != null)
                {
                    offset -= readBlock.length;
                    readBlock = readBlock.next;
                }

                readOffset = (int)offset;

                // Returns the offset inside the located block, not the absolute position.
                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1L)
            {
                readOffset -= 1;

                // Stepping back past a block start lands on the last byte of the previous block.
                if (readOffset < 0)
                {
                    readBlock = readBlock.previous;
                    readOffset = readBlock.length - 1;
                }

                optionsCount -= 1;

                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0)
            {
                // End with offset 0 moves nothing and returns 0.
                return offset;
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes only the used length of each block, so spare room in data blocks is not emitted.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            ContentBlock block = headerBlock;

            if (block == null)
            {
                block = firstDataBlock;
            }

            while (block != null)
            {
                stream.Write(block.data, 0, block.length);
                block = block.next;
            }
        }

        public override PdfStream Clone()
        {
            return new AspectContext(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes the object and generation numbers to the handler first, then feeds each block's
        /// used bytes in chain order into a new stream, and calls FreeTreeNode last. This stream is
        /// left as it was.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream pdfBlockStream = new PdfBlockStream();
            securityHandler.DisposeActivity(objectNumber, generationNumber);
            ContentBlock block = headerBlock;

            if (block == null)
            {
                block = firstDataBlock;
            }

            while (block != null)
            {
                securityHandler.UncheckActivator(block.data, 0, block.length, pdfBlockStream);
                block = block.next;
            }

            securityHandler.FreeTreeNode(pdfBlockStream);

            return pdfBlockStream;
        }

        /// <summary>
        /// Pushes each block's used bytes through a DatabaseStack over a new stream, then calls
        /// ConnectServer once after the last block before returning that stream.
        /// </summary>
        public PdfStream ExitDialog()
        {
            PdfBlockStream pdfBlockStream = new PdfBlockStream();
            DatabaseStack streamWriter = new DatabaseStack(pdfBlockStream);
            ContentBlock block = headerBlock;

            if (block == null)
            {
                block = firstDataBlock;
            }

            while (block != null)
            {
                streamWriter.ReduceOutline(block.data, 0, block.length);
                block = block.next;
            }

            streamWriter.ConnectServer();

            return pdfBlockStream;
        }

        /// <summary>
        /// Data blocks may hold fewer used bytes than data.Length. Header and trailer blocks point
        /// at the static arrays, which every instance shares.
        /// </summary>
        private class ContentBlock
        {
            internal byte[] data;
            internal int length;
            internal ContentBlock previous;
            internal ContentBlock next;

            public ContentBlock() { }
        }
    }
}
