/*
 * A write-oriented stream kept as a doubly linked chain of blocks. The chain holds an optional
 * fixed prefix and a replaceable buffer block, then 1024-byte data blocks from headBlock to
 * lastBlock, then a fixed suffix. The prefix and suffix hold the PDF graphics-state operators q
 * and Q, so whatever is written ends up wrapped in a save and restore. Write fills data blocks and
 * grows the chain before the suffix, and Length counts prefix, buffer, suffix and written bytes.
 * Read and Seek walk the same chain, and WriteTo, Encrypt and OrderRegistry emit every block from
 * the chain start until next is null.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Mono
{
    internal class ProcessEventArgs : PdfStream
    {
        /// <summary>
        /// count is the number of valid bytes in data; data may be larger, as with the 1024-byte
        /// data blocks.
        /// </summary>
        private class Block
        {
            internal byte[] data;
            internal int count;
            internal Block previous;
            internal Block next;
        }

        /// <summary>
        /// One-byte array reused by ReadByte and WriteByte instead of allocating on each call.
        /// </summary>
        private byte[] singleByte;
        private Block prefixBlock; // block list start pointer
        private Block suffixBlock; // block list end pointer
        private Block bufferBlock;
        private bool saveAfterSuffix;
        private Block writeBlock; // write block pointer
        private int writeOffset; // size of data in-use in the write block
        private Block readBlock; // read block pointer
        private int readOffset; // offset of last read position in read block
        private Block headBlock; // first data block
        private Block lastBlock; // last data block of block list
        private long capacity; // length of all allocated blocks

        /// <summary>
        /// Size of each data block and the initial capacity.
        /// </summary>
        internal const int cancelHeader = 1024;
        private static readonly byte[] savePrefix = new byte[] { (byte)'q', (byte)'\n' };
        private static readonly byte[] restoreSavePrefix = new byte[] { (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };
        private static readonly byte[] restoreSuffix = new byte[] { (byte)' ', (byte)'Q', (byte)'\n' };
        private static readonly byte[] restoreSaveSuffix = new byte[] { (byte)' ', (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };

        /// <summary>
        /// Length of the whole chain: prefix, buffer and suffix bytes plus every byte written.
        /// </summary>
        protected long filterAvailable;
        /// <summary>
        /// Position. Write advances it from 0 over written data only, while Seek with
        /// SeekOrigin.Begin sets it relative to the chain start, prefix included.
        /// </summary>
        protected long addressHeader;

        /// <summary>
        /// Links prefix, buffer, headBlock and suffix when withPrefix is set, otherwise only
        /// headBlock and suffix. restorePrefix picks Q q over q as the prefix, and saveAfterSuffix
        /// adds a trailing q after the closing Q. Without a prefix there is no buffer block, so
        /// DisableMenuItem does nothing.
        /// </summary>
        internal ProcessEventArgs(bool withPrefix, bool saveAfterSuffix, bool restorePrefix)
        {
            this.singleByte = new byte[1];

            headBlock = new Block();
            headBlock.data = new byte[cancelHeader];
            headBlock.count = 0;
            lastBlock = headBlock;
            writeBlock = headBlock;

            this.addressHeader = 0;
            this.filterAvailable = 0;
            this.writeOffset = 0;
            this.capacity = cancelHeader;

            if (withPrefix)
            {
                byte[] b = restorePrefix ? restoreSavePrefix : savePrefix;
                prefixBlock = new Block();
                prefixBlock.data = b;
                prefixBlock.count = b.Length;
                filterAvailable = b.Length;

                bufferBlock = new Block();
                bufferBlock.data = new byte[0];
                bufferBlock.count = 0;

                bufferBlock.previous = prefixBlock;
                prefixBlock.next = bufferBlock;
                bufferBlock.next = headBlock;
                headBlock.previous = bufferBlock;
            }

            this.saveAfterSuffix = saveAfterSuffix;
            byte[] suffix = saveAfterSuffix ? restoreSaveSuffix : restoreSuffix;
            suffixBlock = new Block();
            suffixBlock.data = suffix;
            suffixBlock.count = suffix.Length;
            // Uses += because filterAvailable may already hold the prefix length.
            filterAvailable += suffix.Length;
            suffixBlock.previous = headBlock;
            headBlock.next = suffixBlock;
        }

        /// <summary>
        /// Copies field values only. Block is a class, so the clone shares the same block objects
        /// with the source: positions and counters are independent copies, but the bytes in the
        /// blocks are shared.
        /// </summary>
        internal ProcessEventArgs(ProcessEventArgs source)
        {
            prefixBlock = source.prefixBlock;
            suffixBlock = source.suffixBlock;
            bufferBlock = source.bufferBlock;
            saveAfterSuffix = source.saveAfterSuffix;
            capacity = source.capacity;
            headBlock = source.headBlock;
            lastBlock = source.lastBlock;
            writeBlock = source.writeBlock;
            writeOffset = source.writeOffset;
            readBlock = source.readBlock;
            readOffset = source.readOffset;
            filterAvailable = source.filterAvailable;
            addressHeader = source.addressHeader;
            this.singleByte = new byte[1];
        }

        /// <summary>
        /// Reports whether the suffix ends with a new q.
        /// </summary>
        internal bool ClearMethod
        {
            get
            {
                return saveAfterSuffix;
            }
        }

        /// <summary>
        /// Replaces the buffer block with a copy of count bytes from buffer at offset and corrects
        /// filterAvailable by the size difference, so Length stays in step. Calling it twice leaves
        /// only the second content.
        /// </summary>
        internal void DisableMenuItem(byte[] buffer, int offset, int count) // sets buffer for PdfMemoryStream
        {
            if (bufferBlock != null)
            {
                filterAvailable -= bufferBlock.count;
                bufferBlock.data = new byte[count];
                bufferBlock.count = count;
                System.Buffer.BlockCopy(buffer, offset, bufferBlock.data, 0, count);
                filterAvailable += count;
            }
        }

        /// <summary>
        /// Unlinks whatever follows the last data block, normally the suffix, so the walks in
        /// WriteTo, Encrypt and OrderRegistry stop after the written data. filterAvailable still
        /// includes the suffix length.
        /// </summary>
        internal void CopySymbol()
        {
            lastBlock.next = null;
        }

        public override long Length
        {
            get 
            {
                return filterAvailable;
            }
        }

        public override long Position
        {
            get
            {
                return addressHeader;
            }
            set
            {
                // Delegates to Seek, so only positions Seek can reach from the chain start are
                // valid.
                long pos = Seek(value, SeekOrigin.Begin);
            }
        }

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
        /// Needs a prior Seek with SeekOrigin.Begin, the only place readBlock is first set. Reads
        /// up to count bytes, never past Length, and returns 0 at the end.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Check for boundary conditions.
            if (filterAvailable == 0 || this.addressHeader == filterAvailable)// empty stream
            {
                return 0;
            }

            int num = (int)Math.Min(filterAvailable - this.addressHeader, count); // number of bytes to read

            if (num <= readBlock.count - readOffset) // if the underlying block for the read position contains all bytes to read
            {
                Array.Copy(readBlock.data, readOffset, buffer, offset, num);
                readOffset += num; // update offset of current position in read block
            }
            else // read bytes are scattered through the blocks
            {
                // Drains the rest of the current block first, then copies whole or partial
                // following blocks. Empty blocks, such as an unfilled buffer block, give num3 0
                // and are passed over.
                int val = readBlock.count - readOffset;
                Array.Copy(readBlock.data, readOffset, buffer, offset, val); // copy bytes from the current read block
                offset += val;

                readBlock = readBlock.next; // and go to next block
                readOffset = 0;

                Block temp = null;

                int num2 = num - val; // number of bytes to read
                int num3 = 0;
                while (num2 > 0)
                {
                    num3 = Math.Min(num2, readBlock.count); // copy bytes from the next blocks
                    Array.Copy(readBlock.data, 0, buffer, offset, num3);
                    offset += num3;
                    readOffset = num3;
                    temp = readBlock;
                    readBlock = readBlock.next;

                    num2 -= num3;
                }

                // The loop leaves readBlock one past the last block touched; these steps move it
                // back to the block holding the next byte. Example: prefix 2 bytes, empty buffer,
                // head 500 bytes, reading 10 from 0 takes 2 from the prefix and 8 from head, and
                // readBlock moves to the suffix. Since 8 differs from 500, it steps back to head
                // with readOffset 8.
                if (readBlock == null)
                {
                    // Reading ran off the chain end, so the last block is kept only if it still
                    // has unread bytes.
                    if (readOffset < temp.count)
                    {
                        readBlock = temp; // use last block as next read block
                    }
                }
                else if (num3 != 0)
                {
                    // The last block was consumed exactly, so reading continues at the start of
                    // the block after it.
                    if (num3 == readBlock.previous.count)
                    {
                        readOffset = 0;
                    }
                    else
                    {
                        readBlock = readBlock.previous;
                    }
                }
            }

            this.addressHeader += num;
            return num;
        }

        public override int ReadByte() // read single byte to buffer
        {
            int n = this.Read(singleByte, 0, 1);

            // Returns -1 at the end of the stream, as Stream.ReadByte requires.
            if (n == 0)
                return -1;
            else
                return singleByte[0];
        }

        /// <summary>
        /// Appends count bytes at the write position; a count of zero or less does nothing.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            if ((addressHeader + count) > capacity) // need to extend block list
            {
                // Takes the bytes that exceed capacity, capped at count, and rounds them up to
                // whole blocks. Example: capacity 1024, position 1000 and count 100 put 76 bytes
                // over, so one new block is added and capacity becomes 2048.
                long num = ((addressHeader + count) - capacity);
                if (num > count)
                {
                    num = count;
                }

                long num2 = (num + cancelHeader - 1) / cancelHeader;

                for (int i = 0; i < num2; i++)
                {
                    // Splices each new block in after lastBlock and before whatever followed it,
                    // normally the suffix; suffixBlock.previous tracks the new last block.
                    Block block = new Block();
                    block.data = new byte[cancelHeader];
                    block.previous = lastBlock;
                    block.next = lastBlock.next;
                    lastBlock.next = block;
                    lastBlock = block;

                    suffixBlock.previous = lastBlock;

                    capacity += cancelHeader;
                }
            }

            if (count <= (writeBlock.data.Length - writeOffset)) // if all bytes to copy fit in the current block
            {
                Array.Copy(buffer, offset, writeBlock.data, writeOffset, count);
                writeOffset += count;
                writeBlock.count = writeOffset;
            }
            else
            {
                // Splits the write: fills the rest of the current block, then the following
                // blocks. Continuing the example, 24 bytes finish the first block and 76 go into
                // the new one, leaving writeOffset 76.
                int num = (writeBlock.data.Length - writeOffset);

                Array.Copy(buffer, offset, writeBlock.data, writeOffset, num);
                writeBlock.count = writeOffset + num;
                offset += num;

                writeBlock = writeBlock.next;
                writeOffset = 0;
                int num2 = count - num;
                int val2 = 0;
                while (num2 > 0)
                {
                    val2 = Math.Min(num2, writeBlock.data.Length);

                    Array.Copy(buffer, offset, writeBlock.data, 0, val2);
                    writeBlock.count = val2;
                    offset += val2;

                    writeBlock = writeBlock.next;
                    writeOffset = val2;
                    num2 -= val2;
                }

                // The loop advances past the block it just filled. When that lands on the suffix,
                // this steps back so the next write continues in the last data block instead of
                // writing into the suffix array.
                if (writeBlock == suffixBlock)
                {
                    writeBlock = writeBlock.previous;
                }
            }

            this.addressHeader += count;
            this.filterAvailable += count;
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
        {
        }

        /// <summary>
        /// For Begin, walks from the chain start subtracting each block's count until the offset
        /// falls inside a block; an offset at or past the end of the chain leaves readBlock null.
        /// Example: with a 2-byte prefix and an empty buffer, seeking to 5 ends in headBlock at
        /// readOffset 3. Returns the offset within that block.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin) // sets position in the stream
        {
            // This stream supports SeekOrigin.Begin for positive offsets.
            // SeekOrigin.Current is supported only to move back by 1 position.
            // Also it supports seek to the end of the stream.

            if (origin == SeekOrigin.Begin)
            {
                this.addressHeader = offset;

                readBlock = prefixBlock;

                if (readBlock == null)
                {
                    readBlock = headBlock;
                }

                while (offset >= readBlock.count) // move to block
                {
                    offset -= readBlock.count;
                    readBlock = readBlock.next;
                }

                readOffset = (int)offset;

                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1) // previous position
            {
                // For Current with -1, steps back one byte, crossing into the previous block's
                // last byte when needed.
                readOffset--;

                if (readOffset < 0) // move beyond current block
                {
                    readBlock = readBlock.previous;
                    readOffset = readBlock.count - 1; // move to last position in previous block
                }

                this.addressHeader--;

                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0) // end of the stream
            {
                // For End with 0, accepts the call without moving the position.
                return offset;
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Emits block contents from the chain start; the suffix is included unless CopySymbol has
        /// unlinked it.
        /// </summary>
        public override void WriteTo(Stream stream) // appends block list contents into given stream
        {
            Block ca = prefixBlock;

            if (ca == null)
            {
                ca = headBlock;
            }

            while (ca != null)
            {
                stream.Write(ca.data, 0, ca.count);
                ca = ca.next;
            }
        }

        /// <summary>
        /// The clone shares the block chain with this stream; see the copy constructor.
        /// </summary>
        public override PdfStream Clone() // returns clone of the PdfMemoryStream
        {
            return new ProcessEventArgs(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes every block in chain order through the security handler. DisconnectPartition runs
        /// first with the object and generation numbers, UpdateDirectory runs per block and writes
        /// into the new PdfBlockStream, and AllocateTreeNode runs last. This stream's blocks are
        /// not modified here.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream encryptedStream = new PdfBlockStream();
            securityHandler.DisconnectPartition(objectNumber, generationNumber);

            Block ca = prefixBlock;

            if (ca == null)
            {
                ca = headBlock;
            }

            while (ca != null)
            {
                securityHandler.UpdateDirectory(ca.data, 0, ca.count, encryptedStream);
                ca = ca.next;
            }

            securityHandler.AllocateTreeNode(encryptedStream);

            return encryptedStream;
        }

        /// <summary>
        /// Feeds every block in order to a TextFileLoader over a new PdfBlockStream, calls
        /// DisposeDomain after the last block, and returns that stream.
        /// </summary>
        public PdfStream OrderRegistry()
        {
            PdfBlockStream blockStream = new PdfBlockStream();
            TextFileLoader w = new TextFileLoader(blockStream);

            Block ca = prefixBlock;

            if (ca == null)
            {
                ca = headBlock;
            }

            while (ca != null)
            {
                w.ProcessDrive(ca.data, 0, ca.count);
                ca = ca.next;
            }

            w.DisposeDomain();

            return blockStream;
        }
    }
}
