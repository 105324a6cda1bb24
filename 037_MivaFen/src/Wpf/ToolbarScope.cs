/*
 * Buffers written bytes in a doubly linked chain of 1024-byte chunks, optionally preceded by a
 * fixed prefix node and a replaceable inserted node, and followed by a fixed suffix node; the
 * fixed nodes hold the PDF graphics-state operators q and Q. Write appends at its own cursor and
 * adds chunks ahead of the suffix as capacity runs out, while Read follows a separate cursor that
 * Seek(Begin) must place first. WriteTo, Encrypt and RebuildOptions each walk the chain from its
 * head until next is null and emit every node's filled bytes.
 */
using System;
using System.Linq;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Wpf
{
    internal class ToolbarScope : PdfStream
    {
        private byte[] singleByte;

        private ChunkNode prefixNode;

        private ChunkNode suffixNode;

        /// <summary>
        /// Sits between the prefix and the first data node, exists only when a prefix was
        /// requested, and has its bytes replaced by ListActivator.
        /// </summary>
        private ChunkNode insertedNode;

        private bool reopensState;

        /// <summary>
        /// Append cursor: the chunk and offset for the next written byte, independent of Position
        /// and of the read cursor.
        /// </summary>
        private ChunkNode writeNode;

        private int writeOffset;

        /// <summary>
        /// Read cursor, null until Seek(Begin) or the Position setter places it; Read depends on
        /// it.
        /// </summary>
        private ChunkNode readNode;

        private int readOffset;

        private ChunkNode firstDataNode;

        private ChunkNode lastDataNode;

        /// <summary>
        /// Bytes allocated across data chunks, a multiple of rootKeywords because every data chunk
        /// has that size.
        /// </summary>
        private long capacity;

        internal const int rootKeywords = 1024;

        /// <summary>
        /// Stream length: the counts of the prefix, inserted, data and suffix nodes added together.
        /// </summary>
        protected long uriMap;

        protected long reasonHeader;

        /// <summary>
        /// Data bytes written so far, excluding prefix, inserted and suffix bytes.
        /// </summary>
        private long writtenLength;

        private static readonly byte[] savePrefix = new byte[] { (byte)'q', (byte)'\x000a' };
        private static readonly byte[] restoreSavePrefix = new byte[] { (byte)'Q', (byte)'\x000a', (byte)'q', (byte)'\x000a' };

        private static readonly byte[] restoreSuffix = new byte[] { (byte)' ', (byte)'Q', (byte)'\x000a' };
        private static readonly byte[] restoreSaveSuffix = new byte[] { (byte)' ', (byte)'Q', (byte)'\x000a', (byte)'q', (byte)'\x000a' };


        internal ToolbarScope(bool addPrefix, bool reopenState, bool restoreFirst)
        {
            this.singleByte = new byte[1];
            this.firstDataNode = new ChunkNode();
            this.firstDataNode.data = new byte[ToolbarScope.rootKeywords];
            this.firstDataNode.count = 0;
            this.lastDataNode = this.firstDataNode;
            this.writeNode = this.firstDataNode;
            this.reasonHeader = 0;
            this.uriMap = 0;
            this.writeOffset = 0;
            this.capacity = ToolbarScope.rootKeywords;

            // With a prefix the chain runs prefix, inserted (empty), first data, suffix; without
            // one, the first data node is the head. restoreFirst picks the prefix that restores
            // before saving.
            if (addPrefix)
            {
                byte[] a = restoreFirst ? restoreSavePrefix : savePrefix;
                this.prefixNode = new ChunkNode();
                this.prefixNode.data = a;
                this.prefixNode.count = a.Length;
                this.uriMap = a.Length;
                this.insertedNode = new ChunkNode();
                this.insertedNode.data = new byte[0];
                this.insertedNode.count = 0;
                this.insertedNode.previous = this.prefixNode;
                this.prefixNode.next = this.insertedNode;
                this.insertedNode.next = this.firstDataNode;
                this.firstDataNode.previous = this.insertedNode;
            }

            this.reopensState = reopenState;

            byte[] b = reopenState ? restoreSaveSuffix : restoreSuffix;
            this.suffixNode = new ChunkNode();
            this.suffixNode.data = b;
            this.suffixNode.count = b.Length;
            // With savePrefix and restoreSuffix, for example, Length starts at 2 + 3 = 5 before
            // any data is written.
            this.uriMap += b.Length;
            this.suffixNode.previous = this.firstDataNode;

            this.firstDataNode.next = this.suffixNode;
        }

        /// <summary>
        /// Shares the source's node chain instead of copying it, so writes through either instance
        /// change the bytes the other emits; only cursors and counters are copied by value.
        /// </summary>
        internal ToolbarScope(ToolbarScope source)
        {
            this.prefixNode = source.prefixNode;
            this.suffixNode = source.suffixNode;
            this.firstDataNode = source.firstDataNode;
            this.lastDataNode = source.lastDataNode;
            this.writeNode = source.writeNode;
            this.writeOffset = source.writeOffset;
            this.readNode = source.readNode;
            this.readOffset = source.readOffset;
            this.uriMap = source.uriMap;
            this.reasonHeader = source.reasonHeader;
            this.writtenLength = source.writtenLength;
            this.singleByte = new byte[1];
        }

        internal bool SortConnection
        {
            get
            {
                return this.reopensState;
            }
        }

        /// <summary>
        /// Replaces the inserted node's bytes with a copy of the given range and adjusts Length by
        /// the size difference; without a prefix there is no inserted node and nothing happens.
        /// </summary>
        internal void ListActivator(byte[] buffer, int offset, int count)
        {
            if (this.insertedNode != null)
            {
                this.uriMap -= this.insertedNode.count;
                this.insertedNode.data = new byte[count];
                this.insertedNode.count = count;
                Buffer.BlockCopy(buffer, offset, this.insertedNode.data, 0, count);
                this.uriMap += count;
            }
        }

        /// <summary>
        /// Detaches the suffix, so traversals end after the last data chunk; chunks added later
        /// keep it detached because each one inherits this null next link.
        /// </summary>
        internal void CopyEmulator()
        {
            this.lastDataNode.next = null;
        }

        public override long Length
        {
            get
            {
                return this.uriMap;
            }
        }

        public override long Position
        {
            get
            {
                return this.reasonHeader;
            }
            set
            {
                long offset = this.Seek(value, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Reports no read support, and CanSeek reports no seek support, although Read and a
        /// limited Seek are implemented below.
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.uriMap == 0 || this.reasonHeader == this.uriMap)
            {
                return 0;
            }
            // Clip to the bytes left before Length: Length 10, Position 7 and count 5 give 3.
            int readCount = (int)Math.Min(this.uriMap - this.reasonHeader, count);
            if (readCount <= this.readNode.count - this.readOffset)
            {
                Array.Copy(this.readNode.data, this.readOffset, buffer, offset, readCount);
                this.readOffset += readCount;
            }
            else
            {
                // Take what is left of the current node first (0 bytes if an earlier read consumed
                // it exactly), then go on across later nodes; nodes with count 0 contribute
                // nothing.
                int currentCount = this.readNode.count - this.readOffset;
                Array.Copy(this.readNode.data, this.readOffset, buffer, offset, currentCount);
                offset += currentCount;
                this.readNode = this.readNode.next;
                this.readOffset = 0;
                ChunkNode lastToken = null;
                int remaining = readCount - currentCount;
                int currentLength = 0;
                while (remaining > 0)
                {
                    currentLength = Math.Min(remaining, this.readNode.count);
                    Array.Copy(this.readNode.data, 0, buffer, offset, currentLength);
                    offset += currentLength;
                    this.readOffset = currentLength;
                    lastToken = this.readNode;
                    this.readNode = this.readNode.next;
                    remaining -= currentLength;
                }

                // The loop leaves readNode one past the last node it read from. The cursor stays
                // there if that node was consumed fully, and otherwise steps back to it. Example:
                // with 2 bytes left in the current node, a read of 6 from a following 10-byte node
                // copies 2 then 4; because 4 differs from 10, the cursor returns to that node at
                // offset 4.
                if (this.readNode == null)
                {
                    if (this.readOffset < lastToken.count)
                    {
                        this.readNode = lastToken;
                    }
                }
                else
                {
                    if (currentLength != 0)
                    {
                        if (currentLength == this.readNode.previous.count)
                        {
                            this.readOffset = 0;
                        }
                        else
                        {
                            this.readNode = this.readNode.previous;
                        }
                    }
                }
            }

            this.reasonHeader += readCount;
            return readCount;
        }

        public override int ReadByte()
        {
            if (this.Read(this.singleByte, 0, 1) != 0)
            {
                return this.singleByte[0];
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {

            // Zero or negative counts write nothing and leave every counter unchanged.
            if (count <= 0)
            {
                return;
            }

            // The number of bytes written so far measures the capacity in use, independent of
            // Position. At most
            // count bytes of new capacity are added, rounded up to whole chunks; for example 1500
            // bytes beyond capacity needs 2 chunks of 1024.
            if (this.writtenLength + count > this.capacity)
            {
                long toWrite = this.writtenLength + count - this.capacity;
                if (toWrite > count)
                {
                    toWrite = count;
                }
                long numNeeded = (toWrite + ToolbarScope.rootKeywords - 1) / ToolbarScope.rootKeywords;
                for (int i = 0; i < numNeeded; ++i)
                {
                    ChunkNode newToken = new ChunkNode();
                    newToken.data = new byte[ToolbarScope.rootKeywords];
                    // Each new chunk goes after the last data chunk and before whatever followed
                    // it (the suffix, or null after CopyEmulator), and the suffix's back link
                    // moves with it.
                    newToken.previous = this.lastDataNode;
                    newToken.next = this.lastDataNode.next;
                    this.lastDataNode.next = newToken;
                    this.lastDataNode = newToken;
                    this.suffixNode.previous = this.lastDataNode;
                    this.capacity += ToolbarScope.rootKeywords;
                }
            }

            // The whole write fits in the current chunk; count follows the cursor, so traversals
            // emit exactly the filled bytes.
            if (count <= this.writeNode.data.Length - this.writeOffset)
            {
                Array.Copy(buffer, offset, this.writeNode.data, this.writeOffset, count);
                this.writeOffset += count;
                this.writeNode.count = this.writeOffset;
            }
            else
            {
                // Fill the rest of the current chunk, then the following chunks, which the
                // allocation above guarantees exist; each chunk's count becomes the bytes placed
                // in it.
                int currentCount = this.writeNode.data.Length - this.writeOffset;
                Array.Copy(buffer, offset, this.writeNode.data, this.writeOffset, currentCount);
                this.writeNode.count = this.writeOffset + currentCount;
                offset += currentCount;
                this.writeNode = this.writeNode.next;
                this.writeOffset = 0;
                int remaining = count - currentCount;
                int currentLength = 0;
                while (remaining > 0)
                {
                    currentLength = Math.Min(remaining, this.writeNode.data.Length);
                    Array.Copy(buffer, offset, this.writeNode.data, 0, currentLength);
                    this.writeNode.count = currentLength;
                    offset += currentLength;
                    this.writeNode = this.writeNode.next;
                    this.writeOffset = currentLength;
                    remaining -= currentLength;
                }
                // Filling a chunk exactly moves the cursor onto the suffix node (or past the end
                // once the suffix is cut), and the suffix
                // must never be written into. Step back to the last data node instead; writeOffset
                // then equals its full size, so the next write overflows into the next new chunk.
                if (this.writeNode == null || this.writeNode == this.suffixNode)
                {
                    this.writeNode = this.lastDataNode;
                }
            }

            // Data always lands at the write cursor whatever Position says, but Position, written
            // length and Length all grow by count.
            this.reasonHeader += count;
            this.writtenLength += count;
            this.uriMap += count;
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
        /// Supports only three cases: an absolute seek, one byte back from the current position,
        /// and a zero seek from the end; anything else throws.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                this.reasonHeader = offset;
                this.readNode = this.prefixNode;
                if (this.readNode == null)
                {
                    this.readNode = this.firstDataNode;
                }

                // Walk from the head, subtracting node counts and skipping empty nodes. Example:
                // with savePrefix and an empty inserted node, offset 5 passes the prefix (5 - 2 =
                // 3) and stops in the first data node at offset 3.
                while (offset >= this.readNode.count)
                {
                    offset -= this.readNode.count;
                    this.readNode = this.readNode.next;
                }

                this.readOffset = (int)offset;
                // Returns the offset within the node reached (3 in that example), not the absolute
                // position kept in reasonHeader.
                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1L)
            {
                // Step back one byte; crossing a node boundary lands on the previous node's last
                // byte. The return value is -1, not a position.
                this.readOffset--;
                if (this.readOffset < 0)
                {
                    this.readNode = this.readNode.previous;
                    this.readOffset = this.readNode.count - 1;
                }
                this.reasonHeader--;
                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0)
            {
                return offset;
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            ChunkNode token = this.prefixNode;
            if (token == null)
            {
                token = this.firstDataNode;
            }

            // Each node writes only its filled count, so unused chunk space emits nothing.
            while (token != null)
            {
                stream.Write(token.data, 0, token.count);
                token = token.next;
            }
        }

        public override PdfStream Clone()
        {
            return new ToolbarScope(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ReduceDisk receives the object and generation numbers first. Then each node's filled
        /// bytes go to ResolveSolution in chain order, and UnregisterTreeNode is called last on the
        /// new PdfBlockStream. This stream's chain is not modified.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream encrypted = new PdfBlockStream();
            securityHandler.ReduceDisk(objectNumber, generationNumber);
            ChunkNode token = this.prefixNode;
            if (token == null)
            {
                token = this.firstDataNode;
            }

            while (token != null)
            {
                securityHandler.ResolveSolution(token.data, 0, token.count, encrypted);
                token = token.next;
            }

            securityHandler.UnregisterTreeNode(encrypted);
            return encrypted;
        }

        /// <summary>
        /// Walks the chain as Encrypt does, feeding each node's filled bytes to a NetworkSet over a
        /// new PdfBlockStream, and calls LoadDisk once after the last node.
        /// </summary>
        public PdfStream RebuildOptions()
        {
            PdfBlockStream encoded = new PdfBlockStream();
            NetworkSet encoder = new NetworkSet(encoded);
            ChunkNode token = this.prefixNode;
            if (token == null)
            {
                token = this.firstDataNode;
            }

            while (token != null)
            {
                encoder.AttachEmulator(token.data, 0, token.count);
                token = token.next;
            }

            encoder.LoadDisk();
            return encoded;
        }

        /// <summary>
        /// One link of the chain; count is the number of valid bytes at the start of data. Prefix
        /// and suffix nodes point at the shared static arrays, so their data must not be written
        /// into.
        /// </summary>
        private class ChunkNode
        {
            internal byte[] data;

            internal int count;

            internal ChunkNode previous;

            internal ChunkNode next;
        }
    }


}
