/*
 * Accumulates written bytes in a doubly linked chain of 1 KB nodes and replays them to another
 * stream, to a security handler or to a DockingPaneContext. When asked, the chain begins with a
 * fixed header built from PDF's q operator and an empty prefix node that CleanDockingPane can
 * later fill, and it ends with a trailer built from Q, optionally followed by q. Length counts
 * these framing bytes together with the data. Write appends at writeNode/writeOffset and adds
 * blocks ahead of the trailer as capacity runs out, while Read works only after a Seek from the
 * beginning has placed readNode. WriteTo, Encrypt and SortTemplate walk the chain from its first
 * node to null, so unlinking the trailer with ResolveEmulator changes what they emit.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Security;
using System.IO;
namespace MivaFen.Mono
{
    internal class ActivatorScope : PdfStream
    {
        /// <summary>
        /// Size of every data block; Write adds capacity in whole multiples of this.
        /// </summary>
        internal const int sessionMap = 1024; // 1 Kb
        /// <summary>
        /// Framing bytes made of PDF's q (save state) and Q (restore state) operators; a header is
        /// used only when the first constructor is asked to wrap, while one of the two trailers is
        /// always linked in.
        /// </summary>
        private static readonly byte[] SaveHeader = { (byte)'q', (byte)'\n' };
        private static readonly byte[] RestoreSaveHeader = { (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };
        private static readonly byte[] RestoreTrailer = { (byte)' ', (byte)'Q', (byte)'\n' };
        private static readonly byte[] RestoreSaveTrailer = { (byte)' ', (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };
        private byte[] singleByteBuffer = new byte[1];
        private BufferNode headerNode;
        private BufferNode trailerNode;
        /// <summary>
        /// Node between header and data whose bytes CleanDockingPane replaces; it exists only when
        /// wrapping was requested.
        /// </summary>
        private BufferNode prefixNode;
        private bool reopensState;
        /// <summary>
        /// Node and offset where the next written byte goes; writeOffset counts into
        /// writeNode.data, not into the whole stream.
        /// </summary>
        private BufferNode writeNode;
        private int writeOffset;
        /// <summary>
        /// Read cursor, left null by the first constructor until Seek with SeekOrigin.Begin places
        /// it, so Read needs that call first.
        /// </summary>
        private BufferNode readNode;
        private int readOffset;
        private BufferNode firstDataNode;
        private BufferNode lastDataNode;
        /// <summary>
        /// Bytes allocated across data blocks, starting at one block; compared with the write
        /// position to decide how many blocks to add.
        /// </summary>
        private long capacity;
        /// <summary>
        /// Total length: framing bytes (header, prefix, trailer) plus every byte written.
        /// </summary>
        protected long rootTimer;
        protected long nodeInstance;
        /// <summary>
        /// Links header, prefix, first data block and trailer when wrapInSaveState is set,
        /// otherwise only the first data block and trailer; restoreFirst picks the header starting
        /// with Q and reopenState the trailer ending in q. Example: plain header and plain trailer
        /// give Length 2 + 3 = 5 before any write.
        /// </summary>
        internal ActivatorScope(bool wrapInSaveState, bool reopenState, bool restoreFirst)
        {
            firstDataNode = new BufferNode();
            firstDataNode.data = new byte[sessionMap];
            firstDataNode.size = 0;
            lastDataNode = firstDataNode;
            writeNode = firstDataNode;
            this.nodeInstance = 0;
            rootTimer = 0;
            writeOffset = 0;
            capacity = sessionMap;
            if (wrapInSaveState)
            {
                byte[] header = restoreFirst ? RestoreSaveHeader : SaveHeader;
                headerNode = new BufferNode();
                headerNode.data = header;
                headerNode.size = header.Length;
                rootTimer = header.Length;
                prefixNode = new BufferNode();
                prefixNode.data = new byte[0];
                prefixNode.size = 0;
                prefixNode.previous = headerNode;
                headerNode.next = prefixNode;
                prefixNode.next = firstDataNode;
                firstDataNode.previous = prefixNode;
            }
            reopensState = reopenState;
            byte[] trailer = reopenState ? RestoreSaveTrailer : RestoreTrailer;
            trailerNode = new BufferNode();
            trailerNode.data = trailer;
            trailerNode.size = trailer.Length;
            rootTimer += trailer.Length;
            trailerNode.previous = firstDataNode;
            firstDataNode.next = trailerNode;
        }
        /// <summary>
        /// Copies node references, so the clone reads and writes the same chain as other;
        /// prefixNode, capacity and reopensState keep their defaults, and only the one-byte scratch
        /// array is new.
        /// </summary>
        internal ActivatorScope(ActivatorScope other)
        {
            headerNode = other.headerNode;
            trailerNode = other.trailerNode;
            firstDataNode = other.firstDataNode;
            lastDataNode = other.lastDataNode;
            writeNode = other.writeNode;
            writeOffset = other.writeOffset;
            readNode = other.readNode;
            readOffset = other.readOffset;
            rootTimer = other.rootTimer;
            nodeInstance = other.nodeInstance;
            singleByteBuffer = new byte[1];
        }
        internal bool AllocateCondition
        {
            get
            {
                return reopensState;
            }
        }
        /// <summary>
        /// Swaps in a copy of buffer[offset..offset+count) as the prefix, subtracting the old
        /// prefix size from Length before adding count so repeated calls don't accumulate; does
        /// nothing when no header was requested.
        /// </summary>
        internal void CleanDockingPane(byte[] buffer, int offset, int count)
        {
            if (prefixNode != null)
            {
                rootTimer -= prefixNode.size;
                prefixNode.data = new byte[count];
                prefixNode.size = count;
                Buffer.BlockCopy(buffer, offset, prefixNode.data, 0, count);
                rootTimer += count;
            }
        }
        /// <summary>
        /// Detaches the trailer from the last data block, so the chain walks in WriteTo, Encrypt
        /// and SortTemplate stop after the data; Length is not reduced.
        /// </summary>
        internal void ResolveEmulator()
        {
            lastDataNode.next = null;
        }
        public override long Length
        {
            get
            {
                return rootTimer;
            }
        }

        public override long Position
        {
            get
            {
                return nodeInstance;
            }
            set
            {
                Seek(value, SeekOrigin.Begin);
            }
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

        /// <summary>
        /// Copies up to count bytes, capped at Length minus Position, from readNode/readOffset
        /// onward, following next links across nodes; returns 0 when empty or at the end.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (rootTimer == 0 || nodeInstance == rootTimer)
            {
                return 0;
            }
            int bytesToRead = (int)Math.Min(rootTimer - nodeInstance, (long)count);
            if (bytesToRead <= readNode.size - readOffset)
            {
                Array.Copy(readNode.data, readOffset, buffer, offset, bytesToRead);
                readOffset += bytesToRead;
            }
            else
            {
                // Drains the rest of the current node, then copies whole or partial nodes until
                // nothing remains; readOffset ends as the amount taken from the last node touched.
                int length = readNode.size - readOffset;
                Array.Copy(readNode.data, readOffset, buffer, offset, length);
                offset += length;
                readNode = readNode.next;
                readOffset = 0;
                BufferNode lastNode = null;
                int remaining = bytesToRead - length;
                int chunk = 0;

                while (remaining > 0)
                {
                    chunk = Math.Min(remaining, readNode.size);
                    Array.Copy(readNode.data, 0, buffer, offset, chunk);
                    offset += chunk;
                    readOffset = chunk;
                    lastNode = readNode;
                    readNode = readNode.next;
                    remaining -= chunk;
                }
                // The loop leaves readNode one past the last node it read; these branches pull it
                // back while that node still has unread bytes. Example: a 2-byte header then a
                // block holding 1024 bytes, reading 10 from 0 takes 2 and 8, lands on the trailer,
                // and since 8 < 1024 steps back to the block with readOffset 8.
                if (readNode == null)
                {
                    if (readOffset < lastNode.size)
                    {
                        readNode = lastNode;
                    }
                }
                else if (chunk != 0)
                {
                    // When the last chunk used up that node, the next node is already correct and
                    // reading resumes at its start.
                    if (chunk == readNode.previous.size)
                    {
                        readOffset = 0;
                    }
                    else
                    {
                        readNode = readNode.previous;
                    }
                }
            }
            nodeInstance += bytesToRead;
            return bytesToRead;
        }

        /// <summary>
        /// Returns -1 at the end, as Stream.ReadByte does.
        /// </summary>
        public override int ReadByte()
        {
            if (Read(singleByteBuffer, 0, 1) != 0)
            {
                return singleByteBuffer[0];
            }
            return -1;
        }

        /// <summary>
        /// Appends count bytes at the write cursor, growing capacity first and then splitting the
        /// copy across nodes; Position and Length both grow by count.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            // Adds just enough blocks for the overflow. Example: Position 1000, capacity 1024,
            // count 100 gives overflow 76 and (76 + 1023) / 1024 = 1 new block; 24 bytes then fill
            // the current block and 76 go into the new one.
            if (nodeInstance + count > capacity)
            {
                long length = nodeInstance + count - capacity;
                if (length > count)
                {
                    length = count;
                }
                long newblocks = (length + sessionMap - 1) / sessionMap;
                for (int n = 0; n < newblocks; n++)
                {
                    // Each new block is spliced after lastDataNode and before whatever followed it
                    // (the trailer, or null after ResolveEmulator), keeping the trailer last.
                    BufferNode added = new BufferNode();
                    added.data = new byte[sessionMap];
                    added.previous = lastDataNode;
                    added.next = lastDataNode.next;
                    lastDataNode.next = added;
                    lastDataNode = added;
                    trailerNode.previous = lastDataNode;
                    capacity += sessionMap;
                }
            }
            if (count <= writeNode.data.Length - writeOffset)
            {
                Array.Copy(buffer, offset, writeNode.data, writeOffset, count);
                writeOffset += count;
                // Size tracks writeOffset because bytes are only ever appended to a block.
                writeNode.size = writeOffset;
            }
            else
            {
                // Fills the rest of the current block, then walks next nodes copying up to a block
                // each.
                int length = writeNode.data.Length - writeOffset;
                Array.Copy(buffer, offset, writeNode.data, writeOffset, length);
                writeNode.size = writeOffset + length;
                offset += length;
                writeNode = writeNode.next;
                writeOffset = 0;
                int remaining = count - length;
                int chunk = 0;
                while (remaining > 0)
                {
                    chunk = Math.Min(remaining, writeNode.data.Length);
                    Array.Copy(buffer, offset, writeNode.data, 0, chunk);
                    writeNode.size = chunk;
                    offset += chunk;
                    writeNode = writeNode.next;
                    writeOffset = chunk;
                    remaining -= chunk;
                }
                // When the last chunk went into the final data block, the loop has stepped onto
                // the trailer; moving back keeps later writes in that block at writeOffset instead
                // of the trailer's fixed bytes.
                if (writeNode == trailerNode)
                {
                    writeNode = writeNode.previous;
                }
            }
            nodeInstance += count;
            rootTimer += count;
        }

        public override void WriteByte(byte value)
        {
            // Goes through Write using the shared one-byte scratch array.
            singleByteBuffer[0] = value;
            Write(singleByteBuffer, 0, 1);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        { }

        /// <summary>
        /// Accepts only Begin, Current with -1, and End with 0; any other combination throws
        /// NotSupportedException.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                nodeInstance = offset;
                readNode = headerNode;
                if (readNode == null)
                {
                    readNode = firstDataNode;
                }
                // Walks from the header (or first data block without one), subtracting node sizes
                // until offset falls inside a node; the returned value is that in-node offset.
                // Example: seeking to 5 past a 2-byte header and empty prefix leaves readOffset 3
                // in the first data block.
                while (offset >= readNode.size)
                {
                    offset -= readNode.size;
                    readNode = readNode.next;
                }
                readOffset = (int)offset;
                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1)
            {
                // Steps back one byte, moving to the previous node's last byte when readOffset
                // goes negative.
                readOffset--;
                if (readOffset < 0)
                {
                    readNode = readNode.previous;
                    readOffset = readNode.size - 1;
                }
                nodeInstance--;
                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0)
            {
                // Accepted but moves nothing.
                return offset;
            }
            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        public override void WriteTo(Stream stream)
        {
            // Writes each node's filled bytes in chain order, framing included.
            for (BufferNode node = headerNode ?? firstDataNode; node != null; node = node.next)
            {
                stream.Write(node.data, 0, node.size);
            }
        }

        public override PdfStream Clone()
        {
            return new ActivatorScope(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            // Calls AttachConfig with the object and generation numbers, feeds every node's filled
            // bytes to ReduceResource in chain order into a new PdfBlockStream, then calls Enable
            // on it; this stream is left unchanged.
            PdfBlockStream encrypted_stream = new PdfBlockStream();
            securityHandler.AttachConfig(objectNumber, generationNumber);
            for (BufferNode node = headerNode ?? firstDataNode; node != null; node = node.next)
            {
                securityHandler.ReduceResource(node.data, 0, node.size, encrypted_stream);
            }
            securityHandler.Enable(encrypted_stream);
            return encrypted_stream;
        }

        public PdfStream SortTemplate()
        {
            // Same chain walk through a DockingPaneContext writing into a new PdfBlockStream, with
            // AddOutline called after the last node.
            PdfBlockStream serialized_stream = new PdfBlockStream();
            DockingPaneContext cs = new DockingPaneContext(serialized_stream);
            for (BufferNode node = headerNode ?? firstDataNode; node != null; node = node.next)
            {
                cs.DeployDatabase(node.data, 0, node.size);
            }
            cs.AddOutline();
            return serialized_stream;
        }

        #region Internal Classes

        /// <summary>
        /// data is the node's array and size the count of filled bytes in it; framing nodes set
        /// size to their array length.
        /// </summary>
        private class BufferNode
        {
            internal byte[] data;
            internal int size;
            internal BufferNode previous;
            internal BufferNode next;
        }

        #endregion
    }
}
