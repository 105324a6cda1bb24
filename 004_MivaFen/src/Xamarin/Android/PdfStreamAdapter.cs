using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Write-only content stream that keeps its data in a chain of byte nodes and wraps the
    /// written content between graphics state save and restore operators.
    /// </summary>
    internal class PdfStreamAdapter : PdfStream
    {
        /// <summary>
        /// Byte node structure.
        /// </summary>
        private class ByteNode
        {
            /// <summary>
            /// length is the number of valid bytes. data may be longer, as in content nodes of
            /// BufferSize with an unused tail.
            /// </summary>
            internal byte[] data;
            internal int length;
            internal ByteNode prev;
            internal ByteNode next;
        }

        /// <summary>
        /// A single byte buffer for array reads and writes.
        /// </summary>
        private byte[] m_singleByteBuffer;

        /// <summary>
        /// Node holding the operators written before the content.
        /// </summary>
        private ByteNode m_prefix;

        /// <summary>
        /// Node holding the operators written after the content.
        /// </summary>
        private ByteNode m_suffix;

        /// <summary>
        /// Node holding the original content, placed after the prefix.
        /// </summary>
        private ByteNode m_originalContent;

        /// <summary>
        /// True if the suffix saves the graphics state again after restoring it.
        /// </summary>
        private bool m_reopenGraphicsState;

        /// <summary>
        /// node where last byte is written.
        /// </summary>
        private ByteNode m_lastBufferForWrite;

        /// <summary>
        /// position to write last byte to in last buffer for write.
        /// </summary>
        private int m_bufferLenForWrite;

        /// <summary>
        /// current node in traversal
        /// </summary>
        private ByteNode m_current;

        /// <summary>
        /// position to read next byte from.
        /// </summary>
        private int m_readPositionInBuffer;

        /// <summary>
        /// first node for written content
        /// </summary>
        private ByteNode m_first;

        /// <summary>
        /// last node for written content
        /// </summary>
        private ByteNode m_last;

        /// <summary>
        /// Capacity of the nodes for written content.
        /// </summary>
        private long m_bufferLength;

        /// <summary>
        /// The amount of space that can hold bytes for write.
        /// </summary>
        internal const int BufferSize = 1024;

        /// <summary>
        /// Length of the stream.
        /// </summary>
        protected long m_length;

        /// <summary>
        /// current position across multiple buffers
        /// </summary>
        protected long m_currentPosition;

        /// <summary>
        /// "q\n"
        /// </summary>
        private static readonly byte[] SavePrefix = new byte[] { 113, 10 };

        /// <summary>
        /// "Q\nq\n"
        /// </summary>
        private static readonly byte[] RestoreSavePrefix = new byte[] { 81, 10, 113, 10 };

        /// <summary>
        /// " Q\n"
        /// </summary>
        private static readonly byte[] RestoreSuffix = new byte[] { 32, 81, 10 };

        /// <summary>
        /// " Q\nq\n"
        /// </summary>
        private static readonly byte[] RestoreSaveSuffix = new byte[] { 32, 81, 10, 113, 10 };

        /// <summary>
        /// Initializes a new instance of the stream.
        /// </summary>
        /// <param name="addPrefix">true if a prefix and an original content node are placed before the written content.</param>
        /// <param name="reopenGraphicsState">true if the suffix saves the graphics state again after restoring it.</param>
        /// <param name="restoreBeforeSave">true if the prefix restores the graphics state before saving it.</param>
        internal PdfStreamAdapter(bool addPrefix, bool reopenGraphicsState, bool restoreBeforeSave)
        {
            m_singleByteBuffer = new byte[1];
            m_first = new ByteNode();
            m_first.data = new byte[BufferSize];
            m_first.length = 0;
            m_last = m_first;
            m_lastBufferForWrite = m_first;
            m_currentPosition = 0;
            m_length = 0;
            m_bufferLenForWrite = 0;
            // m_bufferLength counts only the capacity of the content nodes. m_length also counts
            // the prefix, original content and suffix bytes. For example, with a prefix that
            // restores before saving and a reopening suffix, the length starts at 4 + 5 = 9.
            m_bufferLength = BufferSize;

            if (addPrefix)
            {
                // The prefix and suffix nodes point at the shared static arrays, so no write may
                // ever target them.
                byte[] prefix = restoreBeforeSave ? RestoreSavePrefix : SavePrefix;
                m_prefix = new ByteNode();
                m_prefix.data = prefix;
                m_prefix.length = prefix.Length;
                m_length = prefix.Length;

                m_originalContent = new ByteNode();
                // The original content stays empty until SetOriginalContent fills it. The chain
                // order is prefix, original content, written content, suffix.
                m_originalContent.data = new byte[0];
                m_originalContent.length = 0;
                m_originalContent.prev = m_prefix;
                m_prefix.next = m_originalContent;
                m_originalContent.next = m_first;
                m_first.prev = m_originalContent;
            }

            m_reopenGraphicsState = reopenGraphicsState;
            byte[] suffix = reopenGraphicsState ? RestoreSaveSuffix : RestoreSuffix;
            m_suffix = new ByteNode();
            m_suffix.data = suffix;
            m_suffix.length = suffix.Length;
            m_length += suffix.Length;
            // The suffix always follows the last content node. Write inserts new nodes in front of
            // it.
            m_suffix.prev = m_first;
            m_first.next = m_suffix;
        }

        /// <summary>
        /// Initializes a new instance that shares the nodes of the given stream.
        /// </summary>
        /// <param name="source">The source stream.</param>
        internal PdfStreamAdapter(PdfStreamAdapter source)
        {
            // The clone shares every node with the source, so writes through either stream change
            // the same chain.
            m_prefix = source.m_prefix;
            m_suffix = source.m_suffix;
            m_first = source.m_first;
            m_last = source.m_last;
            m_lastBufferForWrite = source.m_lastBufferForWrite;
            m_bufferLenForWrite = source.m_bufferLenForWrite;
            m_current = source.m_current;
            m_readPositionInBuffer = source.m_readPositionInBuffer;
            m_length = source.m_length;
            m_currentPosition = source.m_currentPosition;
            m_singleByteBuffer = new byte[1];
        }

        /// <summary>
        /// Gets a value indicating whether the suffix saves the graphics state again after restoring it.
        /// </summary>
        internal bool ReopenGraphicsState => m_reopenGraphicsState;

        /// <summary>
        /// Sets the original content placed after the prefix.
        /// </summary>
        /// <param name="data">The source array.</param>
        /// <param name="offset">Offset in the source array.</param>
        /// <param name="count">Number of bytes to copy.</param>
        internal void SetOriginalContent(byte[] data, int offset, int count)
        {
            if (m_originalContent != null)
            {
                // The old original content length is subtracted before the new one is added. For
                // example, replacing 0 bytes with 120 raises Length by 120. Without a prefix this
                // does nothing.
                m_length -= m_originalContent.length;
                m_originalContent.data = new byte[count];
                m_originalContent.length = count;
                System.Buffer.BlockCopy(data, offset, m_originalContent.data, 0, count);
                m_length += count;
            }
        }

        /// <summary>
        /// Detaches the suffix from the node chain.
        /// </summary>
        internal void DetachSuffix()
        {
            // Cuts the chain after the last content node, so WriteTo, Encrypt and Encode stop
            // before the suffix. Nodes added later link to null, so the suffix stays out.
            if (m_last.next == m_suffix)
            {
                m_length -= m_suffix.length;
            }

            m_last.next = null;
        }

        /// <summary>
        /// Gets length of the stream.
        /// </summary>
        public override long Length => m_length;

        /// <summary>
        /// Gets or sets the position within the current stream.
        /// </summary>
        public override long Position 
        {
            get
            {
                return m_currentPosition;
            }

            set
            {
                // seek the value
                Seek(value, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        public override bool CanRead => false;

        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        public override bool CanWrite => true;

        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        public override bool CanSeek => false;

        /// <summary>
        /// Reads a block of bytes from the current stream and writes the data to a buffer.
        /// </summary>
        /// <param name="buffer">When this method returns, contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source. </param>
        /// <param name="offset">The byte offset in buffer at which to begin reading.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // m_current is null until Seek with SeekOrigin.Begin or Position sets it, so one of
            // them must come before the first Read.
            if (m_length == 0 || m_currentPosition == m_length)
            {
                return 0;
            }

            int bytesToRead = (int)Math.Min(m_length - m_currentPosition, count);
            if (bytesToRead <= m_current.length - m_readPositionInBuffer)
            {
                // copy less than the remaining bytes in the current node
                Array.Copy(m_current.data, m_readPositionInBuffer, buffer, offset, bytesToRead);
                m_readPositionInBuffer += bytesToRead;
            }
            else
            {
                // copy the rest of the current node
                int firstPart = m_current.length - m_readPositionInBuffer;
                Array.Copy(m_current.data, m_readPositionInBuffer, buffer, offset, firstPart);
                offset += firstPart;
                m_current = m_current.next;
                m_readPositionInBuffer = 0;

                ByteNode previous = null;
                int remaining = bytesToRead - firstPart;
                int chunk = 0;
                while (remaining > 0)
                {
                    chunk = Math.Min(remaining, m_current.length);
                    Array.Copy(m_current.data, 0, buffer, offset, chunk);
                    offset += chunk;
                    m_readPositionInBuffer = chunk;
                    previous = m_current;
                    m_current = m_current.next;
                    remaining -= chunk;
                }

                // The read can end at a node boundary or in the middle of a node. Afterwards,
                // m_current and m_readPositionInBuffer must point at the next unread byte. If the
                // chain ran out while the last node still has bytes, the read steps back into it.
                // If the last chunk filled its node exactly, the read moves to offset 0 of the
                // next node. Otherwise it steps back into the partly read node. For example,
                // stopping 100 bytes into a 1024-byte node leaves m_current on that node at offset
                // 100.
                if (m_current == null)
                {
                    if (m_readPositionInBuffer < previous.length)
                    {
                        m_current = previous;
                    }
                }
                else if (chunk != 0)
                {
                    if (chunk == m_current.prev.length)
                    {
                        m_readPositionInBuffer = 0;
                    }
                    else
                    {
                        m_current = m_current.prev;
                    }
                }
            }

            m_currentPosition += bytesToRead;
            return bytesToRead;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            int readCount = Read(m_singleByteBuffer, 0, 1);

            // signal read error
            if (readCount == 0)
            {
                return -1;
            }
            else
            {
                return m_singleByteBuffer[0];
            }
        }

        /// <summary>
        /// Writes a block of bytes to the current stream using data read from a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <param name="offset">The byte offset in buffer from which to begin writing.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            // Capacity grows by whole nodes of BufferSize, rounded up. For example, with capacity
            // 1024, position 1000 and 3000 bytes, 2976 bytes overflow, so 3 nodes are added and
            // the capacity becomes 4096.
            if (m_currentPosition + count > m_bufferLength)
            {
                // resize the buffer capacity.

                // number of bytes to write above buffer capacity
                long resizePos = m_currentPosition + (long)count - m_bufferLength;

                // maximum allowable resize for the buffer is the size of the byte array to copy
                if (resizePos > (long)count)
                {
                    resizePos = count;
                }

                // compute how many new buffer blocks to add
                long newBufferCount = (resizePos + BufferSize - 1) / BufferSize;

                // fill buffer nodes to the desired capacity.
                for (int i = 0; i < newBufferCount; i++)
                {
                    ByteNode newByteNode = new ByteNode();
                    newByteNode.data = new byte[BufferSize];
                    newByteNode.prev = m_last;
                    // The new node takes over m_last.next, which is the suffix, or null after
                    // DetachSuffix. This keeps the suffix at the end of the chain.
                    newByteNode.next = m_last.next;
                    m_last.next = newByteNode;
                    m_last = newByteNode;
                    m_suffix.prev = m_last;
                    m_bufferLength += BufferSize;
                }
            }

            // The data fits in the space left in the current write node.
            if (count <= m_lastBufferForWrite.data.Length - m_bufferLenForWrite)
            {
                // copy whole portion to the current buffer
                Array.Copy(buffer, offset, m_lastBufferForWrite.data, m_bufferLenForWrite, count);
                m_bufferLenForWrite += count;

                // update node info
                m_lastBufferForWrite.length = m_bufferLenForWrite;
            }
            else
            {
                // copy what we can to the rest of the current buffer
                int written = m_lastBufferForWrite.data.Length - m_bufferLenForWrite;
                Array.Copy(buffer, offset, m_lastBufferForWrite.data, m_bufferLenForWrite, written);
                m_lastBufferForWrite.length = m_bufferLenForWrite + written;
                offset += written;
                m_lastBufferForWrite = m_lastBufferForWrite.next;
                m_bufferLenForWrite = 0;

                // Copy the remaining portion in chunks of BufferSize.
                int remaining = count - written;
                while (remaining > 0)
                {
                    int chunk = Math.Min(remaining, m_lastBufferForWrite.data.Length);
                    Array.Copy(buffer, offset, m_lastBufferForWrite.data, 0, chunk);
                    m_lastBufferForWrite.length = chunk;
                    offset += chunk;
                    m_lastBufferForWrite = m_lastBufferForWrite.next;
                    m_bufferLenForWrite = chunk;
                    remaining -= chunk;
                }

                // never write into the suffix
                if (m_lastBufferForWrite == m_suffix || m_lastBufferForWrite == null)
                {
                    m_lastBufferForWrite = m_last;
                }
            }

            // update total written
            m_currentPosition += count;

            // update stream length
            m_length += count;
        }

        /// <summary>
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <param name="value">The byte to write to the stream.</param>
        public override void WriteByte(byte value)
        {
            m_singleByteBuffer[0] = value;
            Write(m_singleByteBuffer, 0, 1);
        }

        /// <summary>
        /// Sets the length of the current stream to the specified value.
        /// </summary>
        /// <param name="value">The value at which to set the length.</param>
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Sets the position within the current stream to the specified value.
        /// </summary>
        /// <param name="offset">The new position within the stream. This is relative to the loc parameter, and can be positive or negative.</param>
        /// <param name="origin">A value of type Seek Origin, which acts as the seek reference point.</param>
        /// <returns>The offset within the current node, or the given offset.</returns>
        /// <exception cref="NotSupportedException">Thrown when seek is not supported.</exception>
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Positions count from the start of the chain, prefix and original content included.
            // Empty nodes are skipped. For example, with a 2-byte prefix and empty original
            // content, Seek(5) lands at offset 3 of the first content node. The offset must be
            // below Length, or the walk runs past the last node.
            if (origin == SeekOrigin.Begin)
            {
                // set the position
                m_currentPosition = offset;

                // reset the node to the first node
                m_current = m_prefix ?? m_first;

                while (offset >= m_current.length)
                {
                    offset -= m_current.length;
                    m_current = m_current.next;
                }

                // set the position to read relative to the current node
                m_readPositionInBuffer = (int)offset;

                // Returns the offset inside the reached node, not the absolute position.
                return offset;
            }

            // Only a step back of one byte is accepted. It moves to the last byte of the previous
            // node when the current node is left.
            if (origin == SeekOrigin.Current && offset == -1)
            {
                // going back one byte is the only supported relative seek
                m_readPositionInBuffer--;
                if (m_readPositionInBuffer < 0)
                {
                    m_current = m_current.prev;
                    m_readPositionInBuffer = m_current.length - 1;
                }

                m_currentPosition--;

                return offset;
            }

            // Seek(0, End) is accepted but does not move the position. Every other seek throws.
            if (origin == SeekOrigin.End && offset == 0)
            {
                return offset;
            }
            
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads a byte from the stream without advancing the position, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        /// <exception cref="NotSupportedException">Thrown because peeking is not supported.</exception>
        public override int Peek()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the entire stream contents to a given stream.
        /// </summary>
        /// <param name="stream">A given target stream.</param>
        public override void WriteTo(System.IO.Stream stream)
        {
            // start with the first node
            ByteNode node = m_prefix ?? m_first;

            // continue until we reach a null node
            while (node != null)
            {
                // write this node's data without changing our current position
                stream.Write(node.data, 0, node.length);

                // update the node
                node = node.next;
            }
        }

        /// <summary>
        /// Clones the stream.
        /// </summary>
        /// <returns>New PdfStream instance.</returns>
        public override PdfStream Clone()
        {
            return new PdfStreamAdapter(this);
        }

        /// <summary>
        /// Converting the stream to a byte array is not supported.
        /// </summary>
        /// <returns>A byte array.</returns>
        /// <exception cref="NotSupportedException">Thrown because the stream cannot be converted to byte array.</exception>
        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Encrypts data in the stream using the given security handler.
        /// </summary>
        /// <param name="securityHandler">The security handler.</param>
        /// <param name="objectNumber">The object number.</param>
        /// <param name="generationNumber">The generation number.</param>
        /// <returns>
        /// New PdfBlockStream instance with encrypted data.
        /// </returns>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream stream = new PdfBlockStream();
            securityHandler.SplitXmlFile(objectNumber, generationNumber);
            // Each node is passed in chain order to the handler with the same output stream. This
            // stream is not changed, and the encrypted data is in the returned block stream.
            ByteNode node = m_prefix ?? m_first;
            while (node != null)
            {
                securityHandler.TestOptions(node.data, 0, node.length, stream);
                node = node.next;
            }

            securityHandler.DisconnectNetwork(stream);
            return stream;
        }

        /// <summary>
        /// Encodes the stream data into a new block stream.
        /// </summary>
        /// <returns>The encoded stream.</returns>
        public PdfStream Encode()
        {
            PdfBlockStream stream = new PdfBlockStream();
            SolutionScope encoder = new SolutionScope(stream);
            // Nodes are fed in chain order, and the encoded result is in the returned block
            // stream. This stream is not changed.
            ByteNode node = m_prefix ?? m_first;
            while (node != null)
            {
                encoder.OrderMenuItem(node.data, 0, node.length);
                node = node.next;
            }

            encoder.QuoteSolution();
            return stream;
        }
    }
}
