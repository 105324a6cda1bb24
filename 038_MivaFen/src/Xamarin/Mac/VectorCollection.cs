/*
 * Builds a write-only byte stream in memory as a doubly linked chain of nodes. The chain can start
 * with a fixed prefix node and a replaceable insert node, then holds 1024-byte data blocks and
 * ends with a fixed suffix node. Write fills the data blocks and links new blocks in front of the
 * suffix as needed, while Length counts the bytes of every node, prefix and suffix included.
 * WriteTo, Encrypt and DisposeXmlFile walk the chain from its first node and pass on each node's
 * used bytes; ViewMemory can first unlink the suffix. Although CanRead is false, the bytes can be
 * read back: Seek from Begin places a read cursor, then Read and ReadByte move forward.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
    internal class VectorCollection : PdfStream
    {
        // members
        private class Node
        {
            /// <summary>
            /// Bytes of one chain link; length is the count in use, which for a data block can be
            /// below data.Length.
            /// </summary>
            internal byte[] data;
            internal int length;
            internal VectorCollection.Node previous;
            internal VectorCollection.Node next;
        }

        /// <summary>
        /// One-byte scratch buffer through which ReadByte and WriteByte call Read and Write.
        /// </summary>
        byte[] singleByte;

        VectorCollection.Node headNode;
        VectorCollection.Node tailNode;
        /// <summary>
        /// Sits between the prefix node and the first data block with no bytes until QuoteNode
        /// fills it; null when built without a prefix.
        /// </summary>
        VectorCollection.Node insertNode;

        private static readonly byte[] saveStateBytes = new byte[] { 0x71, 0x0A }; // q\n
        private static readonly byte[] restoreSaveStateBytes = new byte[] { 0x51, 0x0A, 0x71, 0x0A }; // Q\nq\n
        private static readonly byte[] restoreStateBytes = new byte[] { 0x20, 0x51, 0x0A }; //  Q\n
        private static readonly byte[] restoreAndSaveStateBytes = new byte[] { 0x20, 0x51, 0x0A, 0x71, 0x0A }; //  Q\nq\n

        bool saveAfterRestore;

        /// <summary>
        /// Block and offset where the next Write starts copying.
        /// </summary>
        VectorCollection.Node writeNode;
        int writeOffset;
        /// <summary>
        /// Read cursor; it stays unset until Seek with SeekOrigin.Begin runs.
        /// </summary>
        VectorCollection.Node readNode;
        int readOffset;
        VectorCollection.Node firstDataNode;
        VectorCollection.Node lastDataNode;
        /// <summary>
        /// Bytes allocated in data blocks, prefix and suffix excluded; grows 1024 at a time.
        /// </summary>
        long capacity;

        /// <summary>
        /// Total bytes across all linked nodes, reported as Length.
        /// </summary>
        protected long currentCategory;
        /// <summary>
        /// While writing it counts data bytes written, which drives block allocation. Seek from
        /// Begin then sets it to an offset over the whole chain, prefix included.
        /// </summary>
        protected long urlHandle;

        // constants
        internal const int rootFont = 1024;

        //----------------------------------------------------------------------------------
        //                     ********** PUBLIC SECTION **********
        //----------------------------------------------------------------------------------
        // Constructors
        //----------------------------------------------------------------------------------
        internal VectorCollection(Boolean hasPrefix, Boolean restoreAndSave, Boolean restoreBeforeSave)
        {
            this.singleByte = new byte[1];

            this.firstDataNode = new VectorCollection.Node();
            this.firstDataNode.data = new byte[VectorCollection.rootFont];
            this.firstDataNode.length = 0;
            this.lastDataNode = this.firstDataNode;
            this.writeNode = this.firstDataNode;
            this.urlHandle = 0;
            this.currentCategory = 0;
            this.writeOffset = 0;
            this.capacity = VectorCollection.rootFont;

            // Example: hasPrefix true with restoreBeforeSave false adds a 2-byte prefix, and
            // restoreAndSave false adds a 3-byte suffix, so Length starts at 5 with no data
            // written.
            if (hasPrefix)
            {
                byte[] buffer = restoreBeforeSave == true ?            // prepend Q and q
                    VectorCollection.restoreSaveStateBytes :
                    VectorCollection.saveStateBytes;               // prepend just q

                this.headNode = new VectorCollection.Node();
                this.headNode.data = buffer;
                this.headNode.length = buffer.Length;
                this.currentCategory = buffer.Length;

                this.insertNode = new VectorCollection.Node();
                this.insertNode.data = new byte[0];
                this.insertNode.length = 0;
                this.insertNode.previous = this.headNode;
                this.headNode.next = this.insertNode;
                this.insertNode.next = this.firstDataNode;
                this.firstDataNode.previous = this.insertNode;
            }

            this.saveAfterRestore = restoreAndSave;

            byte[] reference = restoreAndSave ?                    // append space, Q and q
                VectorCollection.restoreAndSaveStateBytes :
                VectorCollection.restoreStateBytes;                 // append space and Q only

            this.tailNode = new VectorCollection.Node();
            this.tailNode.data = reference;
            this.tailNode.length = reference.Length;
            this.currentCategory += reference.Length;
            // Without a prefix the chain is just first data block then suffix, and walks start at
            // firstDataNode.
            this.tailNode.previous = this.firstDataNode;
            this.firstDataNode.next = this.tailNode;
        }

        //----------------------------------------------------------------------------------
        internal VectorCollection(VectorCollection other)
        {
            // Copies references only, so the clone walks the same node objects. Bytes later
            // written into those nodes through either stream show up in both.
            this.headNode = other.headNode;
            this.tailNode = other.tailNode;
            this.firstDataNode = other.firstDataNode;
            this.lastDataNode = other.lastDataNode;
            this.writeNode = other.writeNode;
            this.writeOffset = other.writeOffset;
            this.readNode = other.readNode;
            this.readOffset = other.readOffset;
            this.currentCategory = other.currentCategory;
            this.urlHandle = other.urlHandle;
            this.singleByte = new byte[1];
        }

        internal Boolean EnablePartition
        {
            get { return this.saveAfterRestore; }
        }

        internal void QuoteNode(byte[] buffer, int offset, int count)
        {
            if (this.insertNode != null)
            {
                // Swaps the old insert bytes for a copy of the new ones and moves Length by the
                // difference. Example: 4 bytes replaced by 10 adds 6. Nothing happens when there
                // is no insert node.
                this.currentCategory -= this.insertNode.length;
                this.insertNode.data = new byte[count];
                this.insertNode.length = count;
                Buffer.BlockCopy(buffer, offset, this.insertNode.data, 0, count);
                this.currentCategory += count;
            }
        }

        internal void ViewMemory()
        {
            // Cuts the tail node off, so WriteTo, Encrypt and DisposeXmlFile stop after the data.
            // Length no longer counts the tail's bytes.
            if (this.lastDataNode.next != null)
            {
                // Subtracted only while the suffix is still linked, so a second call leaves Length
                // unchanged.
                this.currentCategory -= this.tailNode.length;
            }
            this.lastDataNode.next = null;
        }

        public override long Length
        {
            get { return this.currentCategory; }
        }

        public override long Position
        {
            get { return this.urlHandle; }

            set
            {
                long position = Seek(value, SeekOrigin.Begin);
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end of the chain; otherwise readNode must already be set by Seek.
            if (this.currentCategory == 0 || this.urlHandle == this.currentCategory)
            {
                return 0;
            }

            // Never reads past Length. Example: Length 10, position 8, count 5 gives 2.
            int requestInterval = (int)Math.Min(this.currentCategory - this.urlHandle, count);

            if (requestInterval <= this.readNode.length - this.readOffset)
            {
                Array.Copy(this.readNode.data, this.readOffset, buffer, offset, requestInterval);
                this.readOffset += requestInterval;
            }
            else
            {
                // The request spans nodes: copy what remains here, then take following nodes from
                // their start.
                int intervalLeft = this.readNode.length - this.readOffset; // interval left in this array block.

                Array.Copy(this.readNode.data, readOffset, buffer, offset, intervalLeft);// copy left interval into buffer

                offset += intervalLeft;             // adjust offset

                this.readNode = this.readNode.next;
                this.readOffset = 0;

                VectorCollection.Node priorNode = null;

                int quantityLeft = requestInterval - intervalLeft;
                int copied = 0;

                while (quantityLeft > 0)
                {
                    // Zero-length nodes, such as an unfilled insert node, copy nothing and are
                    // stepped over.
                    copied = Math.Min(quantityLeft, this.readNode.length);             // determine copy length

                    Array.Copy(this.readNode.data, 0, buffer, offset, copied);    // copy data

                    offset += copied;                               // adjust buffer offset
                    this.readOffset = copied;                        // adjust offset in the node

                    priorNode = this.readNode;
                    this.readNode = this.readNode.next;
                    quantityLeft -= copied;            // adjust count left
                }

                // The loop leaves readNode one past the last node read. If it ran off the end,
                // step back while that node still has unread bytes. Otherwise stay on the next
                // node at offset 0 when the last node was used up, or step back to it at offset
                // copied.
                if (this.readNode == null)
                {
                    if (this.readOffset < priorNode.length)
                    {
                        this.readNode = priorNode;
                    }
                }
                else if (copied != 0)
                {
                    if (copied == this.readNode.previous.length) // end of node
                    {
                        this.readOffset = 0;
                    }
                    else
                    {
                        this.readNode = this.readNode.previous;
                    }
                }
            }

            this.urlHandle += requestInterval;
            return requestInterval;
        }

        public override int ReadByte()
        {
            if (Read(singleByte, 0, 1) != 0)
            {
                return singleByte[0];
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            if (this.urlHandle + count > this.capacity)   // Allocate all the necessary memory blocks.
            {
                // Counts only bytes beyond the allocated blocks, capped at count. Example:
                // capacity 1024, position 1000, count 100 gives 76, which rounds up to one new
                // block.
                long needed = this.urlHandle + count - this.capacity;

                if (needed > count)
                {
                    needed = count;
                }

                long blocksNeeded = ((needed + VectorCollection.rootFont - 1) / VectorCollection.rootFont);

                for (int i = 0; i < blocksNeeded; i++)
                {
                    VectorCollection.Node node = new VectorCollection.Node();
                    node.data = new byte[VectorCollection.rootFont];
                    node.previous = this.lastDataNode;
                    // Each new block goes after the last data block and before whatever followed
                    // it, either the suffix or nothing after ViewMemory.
                    node.next = this.lastDataNode.next;
                    this.lastDataNode.next = node;
                    this.lastDataNode = node;
                    this.tailNode.previous = this.lastDataNode;
                    this.capacity += VectorCollection.rootFont;
                }
            }

            // Fits in the current block: copy and extend that block's used length.
            if (count <= this.writeNode.data.Length - this.writeOffset)
            {
                Array.Copy(buffer, offset, this.writeNode.data, writeOffset, count);
                this.writeOffset += count;
                this.writeNode.length = this.writeOffset;
            }
            else
            {
                // Fill the rest of the current block, then copy whole or partial blocks into the
                // blocks linked above.
                int copyPartLength = this.writeNode.data.Length - this.writeOffset;
                Array.Copy(buffer, offset, this.writeNode.data, this.writeOffset, copyPartLength);
                this.writeNode.length = this.writeOffset + copyPartLength;
                offset += copyPartLength;

                this.writeNode = this.writeNode.next;
                this.writeOffset = 0;

                int quantityLeft = count - copyPartLength;
                int copied;

                while (quantityLeft > 0)
                {
                    copied = Math.Min(quantityLeft, this.writeNode.data.Length);
                    Array.Copy(buffer, offset, this.writeNode.data, 0, copied);
                    this.writeNode.length = copied;
                    offset += copied;
                    this.writeNode = this.writeNode.next;
                    this.writeOffset = copied;
                    quantityLeft -= copied;
                }

                // The walk can step onto the suffix node; moving back keeps writeNode on a data
                // block so the suffix bytes are never overwritten.
                if (this.writeNode == this.tailNode)
                {
                    this.writeNode = this.writeNode.previous;
                }
            }

            this.urlHandle += count;
            // Length grows by the data written on top of the prefix and suffix bytes it already
            // counts.
            this.currentCategory += count;
        }

        public override void WriteByte(byte value)
        {
            this.singleByte[0] = value;
            Write(this.singleByte, 0, 1);
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Can only be called in the reading phase. No checking is performed here.

            if (origin == SeekOrigin.Begin)
            {
                this.urlHandle = offset;
                // The walk starts at the prefix node when there is one, so offsets count the
                // prefix and insert bytes too.
                this.readNode = this.headNode;

                if (this.readNode == null)
                {
                    this.readNode = this.firstDataNode;
                }

                // An offset equal to Length stops at the end of the last node.
                while (offset >= this.readNode.length && this.readNode.next != null)
                {
                    offset -= this.readNode.length;                    // adjust offset
                    this.readNode = this.readNode.next;
                }

                // Returns the offset inside the reached node, not the absolute position; the
                // Position setter discards it.
                this.readOffset = (int)offset;
                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1)
            {
                // Stepping back one byte; at the start of a node it moves to the last byte of the
                // previous node.
                this.readOffset--;

                if (this.readOffset < 0)
                {
                    // seek left
                    this.readNode = this.readNode.previous;
                    this.readOffset = this.readNode.length - 1;
                }

                this.urlHandle--;
                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0)
            {
                // Reports 0 without moving the cursor; any other origin and offset pair throws.
                return offset;
            }

            throw new System.NotSupportedException();
        }

        public override int Peek()
        {
            throw new System.NotSupportedException();
        }

        public override void WriteTo(Stream stream)
        {
            // Writes only each node's used bytes, from the prefix or first data block through the
            // suffix unless ViewMemory unlinked it.
            VectorCollection.Node node = this.headNode;

            if (node == null)
            {
                node = this.firstDataNode;
            }

            while (node != null)
            {
                stream.Write(node.data, 0, node.length);
                node = node.next;
            }
        }

        public override PdfStream Clone()
        {
            return new VectorCollection(this);
        }

        public override byte[] ToArray()
        {
            throw new System.NotSupportedException();
        }

        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            // Hands the security handler each node's used bytes in chain order, between a
            // CheckDatabase call before and a CheckAssistant call after, and returns the stream it
            // filled.
            var encryptedStream = new PdfBlockStream();

            securityHandler.CheckDatabase(objectNumber, generationNumber);

            var node = this.headNode;
            if (node == null)
            {
                node = this.firstDataNode;
            }

            while (node != null)
            {
                securityHandler.OpenStream(node.data, 0, node.length, encryptedStream);
                node = node.next;
            }

            securityHandler.CheckAssistant(encryptedStream);

            return encryptedStream;
        }

        public PdfStream DisposeXmlFile()
        {
            var pdfUnreservedStream = new PdfBlockStream();
            // Each node's used bytes go through the ConfigQueue into a new PdfBlockStream.
            // PrintDockingPane is called after the last node, and the inner stream is returned.
            var compressionStream = new ConfigQueue(pdfUnreservedStream);

            var node = this.headNode;
            if (node == null)
            {
                node = this.firstDataNode;
            }

            while (node != null)
            {
                compressionStream.JoinPlugin(node.data, 0, node.length);
                node = node.next;
            }

            compressionStream.PrintDockingPane();

            return pdfUnreservedStream;
        }
    } // End of VectorCollection class
} // End of namespace
