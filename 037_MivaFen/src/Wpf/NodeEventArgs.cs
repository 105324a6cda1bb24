/*
 * Builds a PDF stream body in memory as a doubly linked chain of byte blocks: an optional prefix
 * block followed by an insert block, one or more 1024-byte data blocks, and a suffix block. The
 * constructor picks the prefix and suffix byte arrays and counts them into the total length. Write
 * appends to the data blocks and grows the chain ahead of the suffix, ToggleBuilder swaps the
 * insert block's content, and SortMethod cuts the suffix off. WriteTo, Encrypt and LoadXmlFile all
 * walk the same chain from its first block, so each emits prefix, insert, data and suffix in that
 * order, while Read and Seek keep their own cursor over the chain.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Wpf; 


    internal class NodeEventArgs: PdfStream {
        /// <summary>
        /// Shared by ReadByte and WriteByte, so single-byte calls need no new array.
        /// </summary>
        private byte[] singleByte = new byte[1];
        private Block prefixBlock;
        private Block suffixBlock;
        private Block insertBlock;
        private bool reopensState;
        private Block writeBlock;
        /// <summary>
        /// Offset of the next free byte in writeBlock.
        /// </summary>
        private int writeOffset;
        /// <summary>
        /// Read cursor; it stays null until Seek sets it, so Read needs a prior Seek or Position
        /// assignment.
        /// </summary>
        private Block readBlock;
        private int readOffset;
        private Block firstDataBlock = new Block();
        private Block lastDataBlock;
        /// <summary>
        /// Total bytes of all data blocks allocated so far, filled or not; Write compares against
        /// it to decide how many blocks to add.
        /// </summary>
        private long capacity;
        /// <summary>
        /// Size of every data block and the starting capacity.
        /// </summary>
        internal const int firstVersion = 1024;
        private static readonly byte[] saveState = new byte[] { 0x71, 0x0A };
        private static readonly byte[] restoreAndSaveState = new byte[] { 0x51, 0x0A, 0x71, 0x0A };
        private static readonly byte[] restoreState = new byte[] { 0x20, 0x51, 0x0A };
        private static readonly byte[] restoreAndReopenState = new byte[] { 0x20, 0x51, 0x0A, 0x71, 0x0A };
        /// <summary>
        /// Total stream length, counting prefix, insert, written data and suffix bytes.
        /// </summary>
        protected long childVersion = 0;
        /// <summary>
        /// Current position, advanced by both Write and Read and set by Seek.
        /// </summary>
        protected long previousCaption = 0;
        /// <summary>
        /// With addPrefix true and both other flags false, the 2-byte prefix and 3-byte suffix make
        /// Length start at 5; with all three true it starts at 4 + 5 = 9. Without a prefix, only
        /// the suffix counts.
        /// </summary>
        internal NodeEventArgs(bool addPrefix, bool reopenState, bool restoreBeforePrefix): base() {
            this.firstDataBlock.data = new byte[firstVersion];
            this.firstDataBlock.length = 0;
            this.lastDataBlock = this.firstDataBlock;
            this.writeBlock = this.firstDataBlock;
            this.previousCaption = 0L;
            this.childVersion = 0L;
            this.writeOffset = 0;
            this.capacity = NodeEventArgs.firstVersion;
            byte[] prefix;
            if (addPrefix) {
                prefix = restoreBeforePrefix ? NodeEventArgs.restoreAndSaveState : NodeEventArgs.saveState;
                this.prefixBlock = new Block();
                this.prefixBlock.data = prefix;
                this.prefixBlock.length = prefix.Length;
                this.childVersion = prefix.Length;
                // The insert block sits between prefix and data and starts empty, so ToggleBuilder
                // can later put bytes there without relinking the chain.
                this.insertBlock = new Block();
                this.insertBlock.data = new byte[0];
                this.insertBlock.length = 0;
                this.insertBlock.previous = this.prefixBlock;
                this.prefixBlock.next = this.insertBlock;
                this.insertBlock.next = this.firstDataBlock;
                this.firstDataBlock.previous = this.insertBlock;
            }
            this.reopensState = reopenState;
            byte[] suffix = reopenState ? NodeEventArgs.restoreAndReopenState : NodeEventArgs.restoreState;
            this.suffixBlock = new Block();
            this.suffixBlock.data = suffix;
            this.suffixBlock.length = suffix.Length;
            this.childVersion += suffix.Length;
            this.suffixBlock.previous = this.firstDataBlock;
            this.firstDataBlock.next = this.suffixBlock;
        }
        /// <summary>
        /// The copy shares the same Block objects as the source, so writes through either one
        /// change bytes that both will emit; only the single-byte buffer is new.
        /// </summary>
        internal NodeEventArgs(NodeEventArgs source): base() {
            this.prefixBlock = source.prefixBlock;
            this.suffixBlock = source.suffixBlock;
            this.firstDataBlock = source.firstDataBlock;
            this.lastDataBlock = source.lastDataBlock;
            this.writeBlock = source.writeBlock;
            this.writeOffset = source.writeOffset;
            this.readBlock = source.readBlock;
            this.readOffset = source.readOffset;
            this.childVersion = source.childVersion;
            this.previousCaption = source.previousCaption;
            this.singleByte = new byte[1];
        }
        internal bool EnableBuilder {
            get {
                return this.reopensState;
            }
        }
        /// <summary>
        /// Replaces the insert block with a copy of data[offset..offset+count) and corrects Length
        /// by the difference; for example, 4 old bytes replaced by 10 raise it by 6. Without a
        /// prefix there is no insert block, and the call does nothing.
        /// </summary>
        internal void ToggleBuilder(byte[] data, int offset, int count) {
            if (this.insertBlock != null) {
                this.childVersion -= this.insertBlock.length;
                this.insertBlock.data = new byte[count];
                this.insertBlock.length = count;
                Buffer.BlockCopy(data, offset, this.insertBlock.data, 0, count);
                this.childVersion += count;
            }
        }
        /// <summary>
        /// Detaches the suffix so the chain ends at the last data block. Length drops by the suffix
        /// size only while the suffix is still attached, so a second call changes nothing.
        /// </summary>
        internal void SortMethod() {
            if (this.lastDataBlock.next != null) {
                this.childVersion -= this.suffixBlock.length;
            }
            this.lastDataBlock.next = null;
        }

        public override long Length {
            get {
                return this.childVersion;
            }
        }
        public override long Position {
            get {
                return this.previousCaption;
            }
            set {
                this.Seek(value, SeekOrigin.Begin);
            }
        }
        public override bool CanRead {
            get {
                return false;
            }
        }
        public override bool CanWrite {
            get {
                return true;
            }
        }
        public override bool CanSeek {
            get {
                return false;
            }
        }
        /// <summary>
        /// Copies up to count bytes from the cursor, crossing into later blocks as needed, and
        /// returns 0 when the stream is empty or the cursor is at Length.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) {
            if (this.childVersion == 0 || this.previousCaption == this.childVersion) return 0;
            int toRead = (int)(Math.Min(this.childVersion - this.previousCaption, count));
            if (toRead <= this.readBlock.length - this.readOffset) {
                System.Array.Copy(this.readBlock.data, this.readOffset, buffer, offset, toRead);
                this.readOffset += toRead;
            }
            else {
                // The request spans blocks: the rest of the current block is copied first, then
                // whole or partial following blocks. Empty blocks, such as an unused insert block,
                // give a chunk of 0 and are passed over.
                int available = this.readBlock.length - this.readOffset;
                System.Array.Copy(this.readBlock.data, this.readOffset, buffer, offset, available);
                offset += available;
                this.readBlock = this.readBlock.next;
                this.readOffset = 0;
                Block lastBlock = null;
                int remaining = (toRead - available);
                int chunk = 0;
                while (remaining > 0) {
                    chunk = Math.Min(remaining, this.readBlock.length);
                    System.Array.Copy(this.readBlock.data, 0, buffer, offset, chunk);
                    offset += chunk;
                    this.readOffset = chunk;
                    lastBlock = this.readBlock;
                    this.readBlock = this.readBlock.next;
                    remaining -= chunk;
                }
                // The loop leaves readBlock one past the block it last read from, with readOffset
                // holding the bytes taken from that block; this step moves the cursor back onto
                // that block unless it was read to its end. For example, with 1024-byte blocks,
                // readOffset 1020 and count 10, 4 bytes come from the first block and 6 from the
                // next, and the cursor ends on that next block at offset 6.
                if (this.readBlock == null) {
                    if (this.readOffset < lastBlock.length) {
                        this.readBlock = lastBlock;
                    }
                }
                else {
                    if (chunk != 0) {
                        // When the last block was read exactly to its end, the cursor starts the
                        // following block at offset 0 instead.
                        if (chunk == this.readBlock.previous.length) {
                            this.readOffset = 0;
                        }
                        else {
                            this.readBlock = this.readBlock.previous;
                        }
                    }
                }
            }
            this.previousCaption += toRead;
			return toRead;
        }

        /// <summary>
        /// Returns -1 at the end, because Read then reports 0 bytes.
        /// </summary>
        public override int ReadByte() {
            if (this.Read(this.singleByte, 0, 1) != 0) {
                return this.singleByte[0];
            }
            return -1;
        }
        public override void Write(byte[] buffer, int offset, int count) {
            if (count <= 0) return;
            // Capacity grows in whole 1024-byte blocks, each linked in just before whatever
            // follows the last data block, so the suffix stays last. For example, position 1000,
            // count 100 and capacity 1024 need 76 more bytes, giving one new block and capacity
            // 2048; position 0 and count 3000 need 1976, giving two blocks and 3072.
            if ((previousCaption + count) > this.capacity) {
                long needBufferSize = (previousCaption + count) - this.capacity;
                if (needBufferSize > count) needBufferSize = count;
                long blockCount = (needBufferSize + NodeEventArgs.firstVersion - 1) / NodeEventArgs.firstVersion;
                for (int i = 0; i<blockCount; i++) {
                    Block block = new Block();
                    block.data = new byte[NodeEventArgs.firstVersion];
                    block.previous = this.lastDataBlock;
                    block.next = this.lastDataBlock.next;
                    this.lastDataBlock.next = block;
                    this.lastDataBlock = block;
                    this.suffixBlock.previous = this.lastDataBlock;
                    this.capacity += NodeEventArgs.firstVersion;
                }
            }
            // Fast path: the whole write fits in the current block, and the block's filled length
            // follows the cursor.
            if (count <= this.writeBlock.data.Length - this.writeOffset) {
                System.Array.Copy(buffer, offset, this.writeBlock.data, this.writeOffset, count);
                this.writeOffset += count;
                this.writeBlock.length = this.writeOffset;
            }
            else {
                // Otherwise the current block is filled to its end, and the remaining bytes go
                // into the following data blocks, which the growth step above has already linked
                // in.
                int available = this.writeBlock.data.Length - this.writeOffset;
                System.Array.Copy(buffer, offset, this.writeBlock.data, this.writeOffset, available);
                this.writeBlock.length = this.writeOffset + available;
                offset += available;
                this.writeBlock = this.writeBlock.next;
                this.writeOffset = 0;
                int remaining = (count - available);
                int chunk = 0;
                while (remaining > 0) {
                    chunk = Math.Min(remaining, this.writeBlock.data.Length);
                    System.Array.Copy(buffer, offset, this.writeBlock.data, 0, chunk);
                    this.writeBlock.length = chunk;
                    offset += chunk;
                    this.writeBlock = this.writeBlock.next;
                    this.writeOffset = chunk;
                    remaining -= chunk;
                }
                // Writing that exactly fills the last data block would leave the cursor on the
                // suffix, or past the end once the suffix is cut; it is put back on the last data
                // block so the suffix is never overwritten.
                if (this.writeBlock == this.suffixBlock || this.writeBlock == null) {
                    this.writeBlock = this.lastDataBlock;
                }
            }
            // Position and Length both grow by count, since each write lands after the previous
            // one.
            this.previousCaption += count;
            this.childVersion += count;
        }
        public override void WriteByte(byte value) {
            this.singleByte[0] = value;
            this.Write(this.singleByte, 0, 1);
        }

        public override void SetLength(long value) {
            throw new NotSupportedException();
        }
        public override void Flush() {}
        /// <summary>
        /// Supports three moves: an absolute seek, a one-byte step back from the current position,
        /// and a no-op seek to the end. Every other call throws NotSupportedException.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin) {
            if (origin == SeekOrigin.Begin) {
                this.previousCaption = offset;
                this.readBlock = this.prefixBlock;
                if (this.readBlock == null) {
                    this.readBlock = firstDataBlock;
                }
                // Walks the chain from its first block, subtracting each block's filled length
                // until the offset lies inside one. For example, with a 2-byte prefix and an empty
                // insert block, Seek(5) skips both and lands at offset 3 of the first data block.
                while (offset >= this.readBlock.length) {
                    offset -= this.readBlock.length;
                    this.readBlock = this.readBlock.next;
                }
                this.readOffset = (int)offset;
                return offset;
            }
            // Steps the cursor back one byte, moving to the previous block's last byte when it
            // crosses a block start.
            if (origin == SeekOrigin.Current && offset == -1L) {
                this.readOffset--;
                if (this.readOffset < 0) {
                    this.readBlock = this.readBlock.previous;
                    this.readOffset = this.readBlock.length - 1;
                }
                this.previousCaption--;
                return offset;
            }
            if (origin == SeekOrigin.End && offset == 0) {
                return offset;
            }
            throw new NotSupportedException();
        }
        public override int Peek() {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Emits each block's filled bytes in chain order, so the output holds the suffix only
        /// while SortMethod has not been called.
        /// </summary>
        public override void WriteTo (Stream stream) {
            Block block = this.prefixBlock;
            if (block == null) {
                block = this.firstDataBlock;
            }
            while (block != null) {
                stream.Write(block.data, 0, block.length);
                block = block.next;
            }
        }
        public override PdfStream Clone() {
            return new NodeEventArgs(this);
        }
        public override byte[] ToArray() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the handler with the object and generation numbers, passes each block's filled
        /// bytes in chain order, and then makes the closing call. All output goes into a new
        /// PdfBlockStream, which is returned.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber) {
            PdfBlockStream output = new PdfBlockStream();
            securityHandler.OpenEditor(objectNumber, generationNumber);
            Block block = this.prefixBlock;
            if (block == null) {
                block = this.firstDataBlock;
            }
            while (block != null) {
                securityHandler.AllocateStream(block.data, 0, block.length, output);
                block = block.next;
            }
            securityHandler.UncheckClient(output);
            return output;
        }
        /// <summary>
        /// Feeds each block's filled bytes in chain order to a compressor that writes into a new
        /// PdfBlockStream, then calls CloseDomain after the last block before returning that
        /// stream.
        /// </summary>
        public PdfStream LoadXmlFile() {
            PdfBlockStream output = new PdfBlockStream();
            PathSettings compressor = new PathSettings(output);
            Block block = this.prefixBlock;
            if (block == null) {
                block = this.firstDataBlock;
            }
            while (block != null) {
                compressor.DisposeMemory(block.data, 0, block.length);
                block = block.next;
            }
            compressor.CloseDomain();
            return output;
        }
        /// <summary>
        /// A chain link: data is the block's storage, and length counts how many of its bytes are
        /// in use, which can be less than data.Length.
        /// </summary>
        private class Block {
            internal byte[] data;
            internal int length;
            internal Block previous;
            internal Block next;
        }
    }
