/*
 * A write-only PdfStream that keeps its bytes in a doubly linked chain of buffer nodes and wraps
 * them in PDF graphics-state operators. The chain holds an optional header node ("q", or "Q" then
 * "q" when restoreFirst is set), a replaceable prefix node, 1024-byte data blocks, and a footer ("
 * Q", or " Q" then "q" when reopenState is set), each operator ending in a line feed. Write fills
 * the data blocks and adds new ones before the footer; m_length counts every node, header and
 * footer included. Read walks from the node and offset set by Seek, so a Seek from Begin must come
 * first. WriteTo, Encrypt and ToggleActivator visit nodes in chain order from the head.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Wpf 
{
	internal class TeltanexEventArgs : PdfStream
        {
            /// <summary>
            /// A one-byte scratch array for ReadByte and WriteByte. The clone constructor gives
            /// each clone its own copy.
            /// </summary>
            byte[] m_singleByte;

            BufferNode m_headerBuffer;
            BufferNode m_footerBuffer;
            BufferNode m_prefixBuffer;

            bool m_reopenState;

            /// <summary>
            /// m_writeBuffer and m_writeOffset mark where the next Write goes. m_readBuffer and
            /// m_readOffset mark where Read continues and are set only by Seek and Read.
            /// </summary>
            BufferNode m_writeBuffer;
            int m_writeOffset;

            BufferNode m_readBuffer;
            int m_readOffset;

            BufferNode m_firstDataBuffer;
            BufferNode m_lastDataBuffer;
            /// <summary>
            /// Counts the bytes of all data blocks, 1024 per block. Write compares it with
            /// m_position to decide how many blocks to add.
            /// </summary>
            long m_capacity;

            internal const int BlockSize = 1024;

            protected long m_length;
            protected long m_position;

            static readonly byte[] m_save = new byte[] { (byte)'q', 0xA };
            static readonly byte[] m_restoreSave = new byte[] { (byte)'Q', 0xA, (byte)'q', 0xA };
            static readonly byte[] m_spaceRestore = new byte[] { (byte)' ', (byte)'Q', 0xA };
            static readonly byte[] m_spaceRestoreSave = new byte[] { (byte)' ', (byte)'Q', 0xA, (byte)'q', 0xA };

            #region Конструкторы
            internal TeltanexEventArgs(bool withHeader, bool reopenState, bool restoreFirst)
            {
                // With withHeader set, the chain is header, prefix, first data block, footer;
                // otherwise it is first data block, footer. m_length starts at the header and
                // footer sizes, for example 2 + 3 = 5 for withHeader with neither option set.
                m_singleByte = new byte[1];

                m_firstDataBuffer = new BufferNode();
                m_firstDataBuffer.m_data = new byte[BlockSize];
                m_firstDataBuffer.m_count = 0;
                m_lastDataBuffer = m_firstDataBuffer;
                m_writeBuffer = m_firstDataBuffer;

                m_position = 0;


                m_length = 0;

                m_writeOffset = 0;
                m_capacity = 1024;

                if (withHeader == true)
                {
                    byte[] hdr = restoreFirst ? m_restoreSave : m_save;
                    m_headerBuffer = new BufferNode();
                    m_headerBuffer.m_data = hdr;
                    m_headerBuffer.m_count = hdr.Length;
                    m_length = hdr.Length;

                    m_prefixBuffer = new BufferNode();
                    // The prefix starts empty, so it adds no bytes until CopyForm fills it.
                    m_prefixBuffer.m_data = new byte[0];
                    m_prefixBuffer.m_count = 0;
                    m_prefixBuffer.m_previous = m_headerBuffer;
                    m_headerBuffer.m_next = m_prefixBuffer;
                    m_prefixBuffer.m_next = m_firstDataBuffer;
                    m_firstDataBuffer.m_previous = m_prefixBuffer;
                }

                m_reopenState = reopenState;

                byte[] end = reopenState ? m_spaceRestoreSave : m_spaceRestore;
                m_footerBuffer = new BufferNode();
                m_footerBuffer.m_data = end;
                m_footerBuffer.m_count = end.Length;
                m_length += end.Length;

                m_footerBuffer.m_previous = m_firstDataBuffer;
                m_firstDataBuffer.m_next = m_footerBuffer;
            }



            // Конструктор для метода Clone
            internal TeltanexEventArgs(TeltanexEventArgs source)
            {
                // The clone shares the same node objects as its source, so bytes written through
                // either one land in the same buffers. Its positions and counters are copied and
                // then change on their own.
                m_headerBuffer = source.m_headerBuffer;
                m_footerBuffer = source.m_footerBuffer;
                m_prefixBuffer = source.m_prefixBuffer;
                m_reopenState = source.m_reopenState;
                m_firstDataBuffer = source.m_firstDataBuffer;
                m_lastDataBuffer = source.m_lastDataBuffer;
                m_capacity = source.m_capacity;
                m_writeBuffer = source.m_writeBuffer;
                m_writeOffset = source.m_writeOffset;
                m_readBuffer = source.m_readBuffer;
                m_readOffset = source.m_readOffset;
                m_length = source.m_length;
                m_position = source.m_position;
                m_singleByte = new byte[1];
            }
            #endregion


            internal bool ChangeVector
            {
                get
                {
                    return m_reopenState;
                }
            }

            internal void CopyForm(byte[] data, int offset, int count)
            {
                // Replaces the prefix bytes with a copy of data[offset..offset+count) and adjusts
                // m_length by the size difference. Without a header there is no prefix, and the
                // call does nothing.
                if (m_prefixBuffer != null)
                {
                    this.m_length -= m_prefixBuffer.m_count;
                    m_prefixBuffer.m_data = new byte[count];
                    m_prefixBuffer.m_count = count;
                    Buffer.BlockCopy(data, offset, m_prefixBuffer.m_data, 0, count);
                    this.m_length += count;
                }
            }

            internal void SelectSolution()
            {
                // Unlinks the footer from the last data block, so walks from the head stop before
                // it. m_length and the footer's own back link are left unchanged.
                m_lastDataBuffer.m_next = null;
            }

            #region переопределение Stream
            #region свойства


            public override long Length
            {
                get
                {
                    return m_length;
                }
            }

            public override long Position
            {
                get
                {
                    return m_position;
                }
                set
                {
                    // Setting Position moves the read pointer through Seek from Begin.
                    long tmp = Seek(value, SeekOrigin.Begin);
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
            #endregion

            #region методы

            public override int Read(byte[] buffer, int offset, int count)
            {
                // An empty stream, or one already at its end, returns 0.
                if ((m_length == 0) || m_position == m_length)
                {
                    return 0;
                }

                // Reads at most Length - Position bytes. A request that fits in the rest of the
                // current node is copied at once; otherwise the rest of that node is taken and
                // later nodes follow.
                int bytesReaded = (int)Math.Min(m_length - m_position, count);

                if (bytesReaded <= m_readBuffer.m_count - m_readOffset)
                {
                    Array.Copy(m_readBuffer.m_data, m_readOffset, buffer, offset, bytesReaded);
                    m_readOffset += bytesReaded;
                }
                else
                {
                    // 1. корневой буфер
                    int bytesToCopy = m_readBuffer.m_count - m_readOffset;
                    Array.Copy(m_readBuffer.m_data, m_readOffset, buffer, offset, bytesToCopy);

                    offset += bytesToCopy;
                    m_readBuffer = m_readBuffer.m_next;
                    m_readOffset = 0;

                    BufferNode current = null;

                    // 2. остальные буфера                
                    bytesToCopy = bytesReaded - bytesToCopy;
                    int copied = 0;
                    while (bytesToCopy > 0)
                    {
                        copied = Math.Min(bytesToCopy, m_readBuffer.m_count);
                        Array.Copy(m_readBuffer.m_data, 0, buffer, offset, copied);
                        offset += copied;
                        m_readOffset = copied;
                        current = m_readBuffer;
                        m_readBuffer = m_readBuffer.m_next;// move to next element
                        bytesToCopy -= copied;
                    }

                    // корректируваем текущий буфер
                    if (m_readBuffer == null)
                    {
                        // Reading ended at the chain's end. Stay on the last node.
                        m_readBuffer = current;
                    }
                    else
                    {
                        // не все байты из буфера были скопированы. переключаемся на него
                        if (copied != 0)
                        {
                            // After the loop m_readBuffer is one node past the last one read. If
                            // that last node was read to its end, reading resumes at offset 0 of
                            // the next node; otherwise the pointer steps back and keeps
                            // m_readOffset = copied. Example: nodes of 4 and 4 bytes, offset 1,
                            // read 5: 3 bytes come from the first node and 2 from the second, so
                            // the pointer returns to the second node at offset 2.
                            if (copied == m_readBuffer.m_previous.m_count)
                            {
                                m_readOffset = 0;
                            }
                            else
                            {
                                m_readBuffer = m_readBuffer.m_previous;
                            }
                        }
                    }
                }

                m_position += bytesReaded;

                return bytesReaded;
            }

            public override int ReadByte()
            {
                if (this.Read(m_singleByte, 0, 1) != 0)
                {
                    return m_singleByte[0];
                }

                return -1;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (count <= 0)
                {
                    return;
                }

                if (m_position + count > m_capacity)
                {
                    // Adds ceil(min(overflow, count) / 1024) blocks. For example, position 1000,
                    // count 100 and capacity 1024 overflow by 76, so one block is added and
                    // capacity rises to 2048.
                    long lengthToGrow = (m_position + count - m_capacity);
                    if (lengthToGrow > count)
                    {
                        lengthToGrow = count;
                    }

                    long buffersToGrow = (lengthToGrow + BlockSize - 1) / BlockSize;

                    // добавляем новые буферы
                    for (int i = 0; i < buffersToGrow; i++)
                    {
                        BufferNode newBuffer = new BufferNode();
                        newBuffer.m_data = new byte[BlockSize];
                        newBuffer.m_previous = m_lastDataBuffer;
                        // Each new block goes between the last data block and whatever followed it
                        // (the footer, or null after SelectSolution). The footer's back link then
                        // points to the new last block.
                        newBuffer.m_next = m_lastDataBuffer.m_next;
                        m_lastDataBuffer.m_next = newBuffer;
                        m_lastDataBuffer = newBuffer;
                        m_footerBuffer.m_previous = m_lastDataBuffer;
                        m_capacity += BlockSize;
                    }
                }

                if (count <= m_writeBuffer.m_data.Length - m_writeOffset)
                {
                    Array.Copy(buffer, offset, m_writeBuffer.m_data, m_writeOffset, count);
                    m_writeOffset = m_writeOffset + count;
                    m_writeBuffer.m_count = m_writeOffset;
                }
                else
                {
                    // пишем в { оставшееся место в текущем буфере }                           
                    int maxLength1 = m_writeBuffer.m_data.Length - m_writeOffset;
                    Array.Copy(buffer, offset, m_writeBuffer.m_data, m_writeOffset, maxLength1);
                    m_writeBuffer.m_count = m_writeOffset + maxLength1;

                    // корректируем смещение для записи в остальные буфера. 
                    offset += maxLength1;

                    // пишем в остальные после текущего буфера
                    m_writeBuffer = m_writeBuffer.m_next;
                    m_writeOffset = 0;

                    // записываем в остальные буфера
                    int remainingBytes = count - maxLength1;
                    int copied = 0;
                    while (remainingBytes > 0)
                    {
                        copied = Math.Min(remainingBytes, m_writeBuffer.m_data.Length);
                        Array.Copy(buffer, offset, m_writeBuffer.m_data, 0, copied);
                        m_writeBuffer.m_count = copied;
                        offset += copied;
                        m_writeBuffer = m_writeBuffer.m_next;// move to next element
                        m_writeOffset = copied;
                        remainingBytes -= copied;
                    }

                    // When the last copy filled a block up to the footer, the pointer steps back
                    // onto that full block, so the next write spills into a newly added block.
                    if (m_writeBuffer == m_footerBuffer)
                    {
                        m_writeBuffer = m_writeBuffer.m_previous;
                    }
                }

                m_position += count;
                m_length += count;
            }

            public override void WriteByte(byte value)
            {
                m_singleByte[0] = value;
                this.Write(m_singleByte, 0, 1);
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            public override void Flush()
            {
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                if (origin == SeekOrigin.Begin)
                {

                    //рассчитываем новую позицию                
                    m_position = offset;

                    // ищем, в какой из блоков смещать (begin)
                    m_readBuffer = m_headerBuffer;
                    if (m_readBuffer == null)
                    {
                        m_readBuffer = m_firstDataBuffer; // в потоке только конечный блок                        
                    }

                    while (offset >= m_readBuffer.m_count && m_readBuffer.m_next != null)
                    {
                        offset -= m_readBuffer.m_count;
                        m_readBuffer = m_readBuffer.m_next;
                    }

                    m_readOffset = (int)offset;

                    return offset;
                }
                else if (origin == SeekOrigin.Current)
                {
                    // Only a one-byte step back is supported. When the offset drops below zero, it
                    // crosses into the previous node's last byte.
                    if (offset == -1)
                    {

                        m_readOffset--;
                        if (m_readOffset < 0)
                        {
                            m_readBuffer = m_readBuffer.m_previous;
                            m_readOffset = m_readBuffer.m_count - 1;
                        }

                        m_position--;
                        return offset;
                    }
                }
                else if (origin == SeekOrigin.End)
                {
                    // Seeking 0 from End changes nothing and returns 0; any other End offset is
                    // rejected.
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
            #endregion
            #endregion




            public override void WriteTo(Stream stream)
            {
                // Writes each node's used bytes in chain order, header and footer included unless
                // the footer was unlinked.
                BufferNode curr = m_headerBuffer ?? m_firstDataBuffer;
                while (curr != null)
                {
                    stream.Write(curr.m_data, 0, curr.m_count);
                    curr = curr.m_next;
                }
            }

            public override PdfStream Clone()
            {
                return new TeltanexEventArgs(this);
            }

            public override byte[] ToArray()
            {
                throw new NotSupportedException();
            }

            public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
            {
                PdfBlockStream resultStream = new PdfBlockStream();

                // The handler is called in this order: once with the object and generation
                // numbers, once per node in chain order writing into resultStream, then FindSymbol
                // once at the end.
                securityHandler.ViewXmlFile(objectNumber, generationNumber);

                BufferNode currentBuffer = m_headerBuffer ?? m_firstDataBuffer;
                while (currentBuffer != null)
                {
                    securityHandler.ViewAspect(currentBuffer.m_data, 0, currentBuffer.m_count, resultStream);
                    currentBuffer = currentBuffer.m_next;
                }

                securityHandler.FindSymbol(resultStream);

                return resultStream;
            }

            public PdfStream ToggleActivator()
            {
                PdfBlockStream resultStream = new PdfBlockStream();

                // Every node passes through one FunctionSite that writes into resultStream, and
                // ProcessSelection runs once after the last node.
                FunctionSite converter = new FunctionSite(resultStream);

                BufferNode currentBuffer = m_headerBuffer ?? m_firstDataBuffer;
                while (currentBuffer != null)
                {
                    converter.CopyAddin(currentBuffer.m_data, 0, currentBuffer.m_count);
                    currentBuffer = currentBuffer.m_next;
                }

                converter.ProcessSelection();

                return resultStream;
            }



            #region Вспомогательные классы
            /// <summary>
            /// m_count is the number of used bytes in m_data. Header and footer nodes reuse the
            /// shared static arrays, so their bytes must not be written.
            /// </summary>
            private class BufferNode
            {
                internal byte[] m_data;
                internal int m_count;

                internal BufferNode m_previous;
                internal BufferNode m_next;
            }
            #endregion
		}
    }
