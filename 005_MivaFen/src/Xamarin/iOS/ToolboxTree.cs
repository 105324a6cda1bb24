/*
 * Buffers PDF content-stream bytes in a doubly linked chain of 1024-byte data blocks, optionally
 * framed by a header block holding the save-state bytes and a replaceable prefix block, and always
 * closed by a footer block holding the restore bytes. Write appends into the data blocks and grows
 * the chain just before the footer, while Length counts every block, framing included. Read and
 * Write share the one Position counter, and reading needs a Seek from the beginning first, since
 * that is what places the read cursor. WriteTo, Encrypt and ConnectStub each walk the chain
 * through its next links and pass on each block's used bytes.
 */
using System;
using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
    internal class ToolboxTree : PdfStream
    {
        /// <summary>
        /// Reused by ReadByte and WriteByte so single-byte calls go through Read and Write without
        /// allocating.
        /// </summary>
        private byte[] singleByteBuffer = new byte[1];
        private Block headerBlock;
        private Block footerBlock;
        private Block prefixBlock;
        private bool saveAfterRestore;
        /// <summary>
        /// Block and index into its data where the next written byte goes.
        /// </summary>
        private Block writeBlock;
        private int writeOffset;
        /// <summary>
        /// Set by Seek and advanced by Read; Read relies on an earlier Seek from the beginning to
        /// set it.
        /// </summary>
        private Block readBlock;
        private int readOffset;
        private Block firstDataBlock;
        private Block lastDataBlock;
        /// <summary>
        /// Bytes the data blocks can hold in all, 1024 per block; header, prefix and footer are not
        /// counted.
        /// </summary>
        private long capacity;

        private static readonly byte[] saveStateBytes = new byte[] {113, 10}; // "q\n"
        private static readonly byte[] restoreSaveStateBytes = new byte[] {81, 10, 113, 10}; // "Q\nq\n"
        private static readonly byte[] restoreStateSuffixBytes = new byte[] {32, 81, 10}; // " Q\n"
        private static readonly byte[] restoreSaveStateSuffixBytes = new byte[] {32, 81, 10, 113, 10}; // " Q\nq\n"

        /// <summary>
        /// Size of each data block, and the starting capacity.
        /// </summary>
        internal const int addressToken = 1024;
        /// <summary>
        /// Total used bytes of every block in the chain, returned as Length.
        /// </summary>
        protected long childId;
        /// <summary>
        /// Current position, returned as Position, moved forward by both Read and Write and set by
        /// Seek.
        /// </summary>
        protected long sessionLength;

        #region Nested Types

        /// <summary>
        /// One node of the chain; length is the count of used bytes in data, which for data blocks
        /// can be less than data.Length.
        /// </summary>
        private class Block
        {
            internal byte[] data;
            internal int length;
            internal Block previous;
            internal Block next;
        }

        #endregion

        /// <summary>
        /// Chains header, prefix, first data block and footer when wrapInState is set, otherwise
        /// just first data block and footer. Example: wrapInState with restoreFirst and saveAfter
        /// both false gives a 2-byte header and a 3-byte footer, so Length starts at 5.
        /// </summary>
        internal ToolboxTree(bool wrapInState, bool saveAfter, bool restoreFirst)
        {
            firstDataBlock = new Block();
            firstDataBlock.data = new byte[ToolboxTree.addressToken];
            firstDataBlock.length = 0;
            lastDataBlock = firstDataBlock;
            writeBlock = firstDataBlock;
            sessionLength = 0;
            this.childId = 0;
            writeOffset = 0;
            capacity = ToolboxTree.addressToken;

            if (wrapInState)
            {
                byte[] b = (restoreFirst) ? restoreSaveStateBytes : saveStateBytes;

                headerBlock = new Block();
                headerBlock.data = b;
                headerBlock.length = b.Length;
                this.childId = b.Length;

                // The prefix starts empty and sits between header and data, so whatever
                // GenerateAspect puts there comes before all written data.
                prefixBlock = new Block();
                prefixBlock.data = new byte[0];
                prefixBlock.length = 0;
                prefixBlock.previous = headerBlock;
                headerBlock.next = prefixBlock;
                prefixBlock.next = firstDataBlock;
                firstDataBlock.previous = prefixBlock;
            }

            saveAfterRestore = saveAfter;
            byte[] a = (saveAfter) ? restoreSaveStateSuffixBytes : restoreStateSuffixBytes;

            footerBlock = new Block();
            footerBlock.data = a;
            footerBlock.length = a.Length;
            // Added rather than assigned, so the header length counted above is kept.
            this.childId += a.Length;
            footerBlock.previous = firstDataBlock;
            firstDataBlock.next = footerBlock;
        }

        /// <summary>
        /// Shares the source's Block objects instead of copying their bytes, so both streams see
        /// one chain. prefixBlock, capacity and saveAfterRestore are not taken over, so in the copy
        /// GenerateAspect does nothing and capacity starts at zero.
        /// </summary>
        internal ToolboxTree(ToolboxTree source)
        {
            headerBlock = source.headerBlock;
            footerBlock = source.footerBlock;
            firstDataBlock = source.firstDataBlock;
            lastDataBlock = source.lastDataBlock;
            writeBlock = source.writeBlock;
            writeOffset = source.writeOffset;
            readBlock = source.readBlock;
            readOffset = source.readOffset;
            childId = source.childId;
            sessionLength = source.sessionLength;
            singleByteBuffer = new byte[1];
        }

        /// <summary>
        /// Reports the saveAfter flag, which chose the longer footer sequence.
        /// </summary>
        internal bool SelectVector
        {
            get { return saveAfterRestore; }
        }

        /// <summary>
        /// Swaps in count bytes from buffer as the prefix, taking the old prefix length off Length
        /// and adding the new one; without wrapInState there is no prefix block and nothing
        /// happens.
        /// </summary>
        internal void GenerateAspect(byte[] buffer, int offset, int count)
        {
            if (prefixBlock != null)
            {
                this.childId -= prefixBlock.length;
                prefixBlock.data = new byte[count];
                prefixBlock.length = count;
                System.Buffer.BlockCopy(buffer, offset, prefixBlock.data, 0, count);
                this.childId += count;
            }
        }

        /// <summary>
        /// Cuts the link from the last data block to the footer, so later walks in WriteTo, Encrypt
        /// and ConnectStub stop after the data; Length still counts the footer.
        /// </summary>
        internal void BatchBuildImage()
        {
            lastDataBlock.next = null;
        }

        public override long Length
        {
            get { return childId; }
        }

        public override long Position
        {
            get { return sessionLength; }

            // The block-relative offset Seek returns is discarded; only its update of Position and
            // the read cursor matters here.
            set { long position = Seek(value, SeekOrigin.Begin); }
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
        /// Copies up to count bytes, capped at Length minus Position, from the read cursor on,
        /// following next links across blocks; returns 0 when empty or at the end.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (childId == 0 || sessionLength == childId)
            {
                return 0;
            }

            int l = (int)Math.Min(childId - sessionLength, count);

            if (l <= readBlock.length - readOffset)
            {
                Array.Copy(readBlock.data, readOffset, buffer, offset, l);
                readOffset += l;
            }
            else
            {
                int lngth = readBlock.length - readOffset;
                Array.Copy(readBlock.data, readOffset, buffer, offset, lngth);
                offset += lngth;
                readBlock = readBlock.next;
                readOffset = 0;

                // tree remembers the last block copied from, for the cursor fix-up after the loop.
                Block tree = null;
                int lengthInput = l - lngth;
                int byteInput = 0;

                while (lengthInput > 0)
                {
                    byteInput = Math.Min(lengthInput, readBlock.length);
                    Array.Copy(readBlock.data, 0, buffer, offset, byteInput);
                    offset += byteInput;
                    readOffset = byteInput;
                    tree = readBlock;
                    readBlock = readBlock.next;
                    lengthInput -= byteInput;
                }

                // After the loop readBlock is one past the last block copied from; if the chain
                // ended there and that block still has unread bytes, the cursor moves back onto
                // it.
                if (readBlock == null)
                {
                    if (readOffset < tree.length)
                    {
                        readBlock = tree;
                    }
                }
                else if (byteInput != 0)
                {
                    // A fully read last block leaves the cursor at the start of the next one;
                    // otherwise it steps back, where readOffset already counts the bytes taken.
                    // Example: two full 1024-byte blocks followed by another, readOffset 1000,
                    // count 100: 24 bytes come from the first, 76 from the second, and the cursor
                    // ends on the second at offset 76.
                    if (byteInput == readBlock.previous.length)
                    {
                        readOffset = 0;
                    }
                    else
                    {
                        readBlock = readBlock.previous;
                    }
                }
            }

            sessionLength += l;
            return l;
        }

        public override int ReadByte()
        {
            // Returns -1 at the end, as Stream.ReadByte does.
            if (Read(singleByteBuffer, 0, 1) != 0)
            {
                return singleByteBuffer[0];
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Zero or negative counts write nothing and leave Position and Length as they are.
            if (count <= 0)
            {
                return;
            }

            // Grows the chain first so the copy below never runs out of blocks. Example: capacity
            // 1024, Position 1000, count 100 leaves a shortfall of 76, rounded up to one new
            // block, so capacity becomes 2048.
            if (sessionLength + count > capacity)
            {
                long l = (sessionLength + count) - capacity;

                if (l > count)
                {
                    l = count;
                }

                long blockCount = (l + ToolboxTree.addressToken - 1) / ToolboxTree.addressToken;

                for (int i = 0; i < blockCount; i++)
                {
                    Block tree = new Block();
                    tree.data = new byte[ToolboxTree.addressToken];
                    // Each new block is linked in between the last data block and the footer,
                    // which stays last; footerBlock.previous is kept pointing at the newest block.
                    tree.previous = lastDataBlock;
                    tree.next = lastDataBlock.next;
                    lastDataBlock.next = tree;
                    lastDataBlock = tree;
                    footerBlock.previous = lastDataBlock;

                    capacity += ToolboxTree.addressToken;
                }
            }

            if (count <= writeBlock.data.Length - writeOffset)
            {
                Array.Copy(buffer, offset, writeBlock.data, writeOffset, count);
                writeOffset += count;
                // Keeping length equal to the used bytes means WriteTo, Read and Seek see only
                // written data.
                writeBlock.length = writeOffset;
            }
            else
            {
                // Fills the rest of the current block, then carries on in the following blocks,
                // each from index zero.
                int length = writeBlock.data.Length - writeOffset;

                Array.Copy(buffer, offset, writeBlock.data, writeOffset, length);
                writeBlock.length = writeOffset + length;
                offset += length;

                writeBlock = writeBlock.next;
                writeOffset = 0;

                int byteLength = count - length;
                int inputByte = 0;

                while (byteLength > 0)
                {
                    inputByte = Math.Min(byteLength, writeBlock.data.Length);
                    Array.Copy(buffer, offset, writeBlock.data, 0, inputByte);
                    writeBlock.length = inputByte;
                    offset += inputByte;
                    writeBlock = writeBlock.next;
                    writeOffset = inputByte;
                    byteLength -= inputByte;
                }

                // The loop leaves writeBlock one past the last block written; if that is the
                // footer, it steps back so writes never land in the footer, with writeOffset
                // already at that block's used bytes.
                if (writeBlock == footerBlock)
                {
                    writeBlock = writeBlock.previous;
                }
            }

            sessionLength += count;
            // Both Position and Length grow by count.
            childId += count;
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
        }

        /// <summary>
        /// Handles just three requests: absolute positioning, stepping back one byte, and offset 0
        /// from the end; anything else throws NotSupportedException. For Begin the return value is
        /// the offset within the block reached, not the absolute position.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                sessionLength = offset;
                // The walk starts at the header when there is one, else at the first data block.
                readBlock = headerBlock;

                readBlock = readBlock ?? firstDataBlock;

                // Blocks are skipped while the offset reaches past them. An offset that ends
                // exactly on a block boundary lands at the start of the next block, if there is one.
                while (offset >= readBlock.length && readBlock.next != null)
                {
                    offset -= readBlock.length;
                    readBlock = readBlock.next;
                }

                // Example: a 2-byte header, an empty prefix and offset 5: 2 bytes are skipped for
                // the header, 0 for the prefix, leaving the cursor 3 bytes into the first data
                // block if it holds more than 3.
                readOffset = (int)offset;

                return offset;
            }
            else if (origin == SeekOrigin.Current)
            {
                if (offset == -1)
                {
                    // At offset 0 the cursor moves to the last byte of the previous block.
                    readOffset--;

                    if (readOffset < 0)
                    {
                        readBlock = readBlock.previous;
                        readOffset = readBlock.length - 1;
                    }

                    sessionLength--;
                    return offset;
                }
            }
            else if (origin == SeekOrigin.End)
            {
                // Returns without moving the cursor or Position.
                if (offset == 0)
                {
                    return offset;
                }
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        public override void WriteTo(Stream stream)
        {
            // Writes the used bytes of each block in chain order until a null next link.
            Block tree = headerBlock ?? firstDataBlock;

            while (tree != null)
            {
                stream.Write(tree.data, 0, tree.length);
                tree = tree.next;
            }
        }

        public override PdfStream Clone()
        {
            return new ToolboxTree(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a new PdfBlockStream and leaves this one unchanged: the handler is called once
        /// with the object and generation numbers, then once per block with its used bytes, then
        /// once more to finish.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream secureStream = new PdfBlockStream();
            securityHandler.ReduceOutline(objectNumber, generationNumber);
            Block tree = headerBlock ?? firstDataBlock;

            while (tree != null)
            {
                securityHandler.OpenPath(tree.data, 0, tree.length, secureStream);
                tree = tree.next;
            }

            securityHandler.RemoveCommand(secureStream);

            return secureStream;
        }

        /// <summary>
        /// Same walk as Encrypt but through a TreeNodeStream wrapped around a new PdfBlockStream;
        /// EditAspect runs after the last block, and the inner PdfBlockStream is returned.
        /// </summary>
        public PdfStream ConnectStub()
        {
            PdfBlockStream secureStream = new PdfBlockStream();
            TreeNodeStream nodeStream = new TreeNodeStream(secureStream);
            Block tree = headerBlock ?? firstDataBlock;

            while (tree != null)
            {
                nodeStream.ResolveServer(tree.data, 0, tree.length);
                tree = tree.next;
            }

            nodeStream.EditAspect();
            return secureStream;
        }
    }
}
