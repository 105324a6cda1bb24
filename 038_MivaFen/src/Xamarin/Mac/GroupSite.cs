/*
 * Moves bytes between a Stream and an ActionConverter in one of two directions, chosen by
 * ConnectionOptions. DisconnectPlugin reads the stream in 16384-byte chunks, runs the converter
 * and fills the caller's buffer. ListDatabase sends caller bytes through the converter and writes
 * the output to the stream. PrintActivity drains pending output in PageList.lockHeader mode, and
 * TestStub ends the converter. AttachClient creates the converter lazily and LocationId creates
 * the shared buffer lazily; the converter's input and output positions are reset before each call
 * into it.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class GroupSite
    {
        internal GroupSite(Stream inStream, ConnectionOptions option, XmlFileContext translator)
        {
            // Mode for normal passes; flushes and the final drain use PageList.lockHeader instead.
            m_flushMode = PageList.addressInstance;

            m_utilizedEntries = inStream;
            m_option = option;
            m_translator = translator;

            // Touching AttachClient creates the converter now, and zero pending input makes the
            // first DisconnectPlugin pass read from the stream.
            AttachClient.currentCategory = 0;
        }

        private ActionConverter AttachClient
        {
            get
            {
                if (m_connection == null)
                {
                    m_connection = new ActionConverter();
                    if (m_option == ConnectionOptions.queryHeader)
                        m_connection.AllocateResource(true);
                    else
                    {
                        m_connection.pathPosition = m_imageposition;
                        m_connection.NavigateConnection(m_translator, true);
                    }
                }
                return m_connection;
            }
        }

        private byte[] LocationId
        {
            get
            {
                if (m_groupMembership == null)
                    m_groupMembership = new byte[m_cbBufSize];
                return m_groupMembership;
            }
        }

        internal int DisconnectPlugin(byte[] outBuf, int outBufOffset, int outBufSize)
        {
            if (outBufSize == 0)
                return 0;

            // Once the stream is exhausted in queryHeader mode, every later call reports no data.
            if (m_stage && m_option == ConnectionOptions.queryHeader)
                return 0;

            if (outBuf == null)
                throw new System.ArgumentNullException(FileCollection.DetachQueue(73528));

            if (outBufSize < 0)
                throw new System.ArgumentOutOfRangeException(FileCollection.DetachQueue(507064));

            if (outBufOffset < outBuf.GetLowerBound(0))
                throw new System.ArgumentOutOfRangeException(FileCollection.DetachQueue(85565));

            if (outBufOffset + outBufSize > outBuf.GetLength(0))
                throw new System.ArgumentOutOfRangeException(FileCollection.DetachQueue(507064));

            int err = 0;
            m_connection.lockHeader = outBuf;
            m_connection.parentManager = outBufOffset;
            m_connection.logHandle = outBufSize;
            // Reading LocationId here allocates m_groupMembership, which the refill below reads
            // into directly.
            m_connection.addressInstance = LocationId;

            do
            {
                // Refill only when the converter has used up its input; a Read of 0 marks end of
                // stream, and m_stage is never cleared afterwards.
                if (m_connection.currentCategory == 0 && !m_stage)
                {
                    m_connection.queryHeader = 0;
                    m_connection.currentCategory = m_utilizedEntries.Read(m_groupMembership, 0, m_groupMembership.Length);
                    if (m_connection.currentCategory == 0)
                        m_stage = true;
                }

                if (m_option == ConnectionOptions.queryHeader)
                    err = m_connection.ProcessMenu(m_flushMode);
                else
                    err = m_connection.AllocateReference(m_flushMode);

                // A buffer error after end of input means nothing more can be produced.
                if (m_stage && err == Z_BUF_ERROR)
                    return 0;

                if (err != Z_OK && err != Z_STREAM_END)
                    return 0;

                // Stop when input is done, or the converter reported stream end, and this pass
                // wrote nothing into the caller's buffer.
                if ((m_stage || err == Z_STREAM_END) && m_connection.logHandle == outBufSize)
                    break;
            } while (m_connection.logHandle > 0 && (!m_stage && err == Z_OK));

            // If space is left after input ended, one last pass in lockHeader mode drains what
            // remains.
            if (m_connection.logHandle > 0)
            {
                if (m_stage && m_option == ConnectionOptions.queryHeader)
                {
                    err = m_connection.ProcessMenu(PageList.lockHeader);
                    if (err != Z_OK && err != Z_STREAM_END)
                        return 0;
                }
            }
            // Bytes produced are the requested size minus the space left: with outBufSize 4096 and
            // logHandle 1000, 3096 is returned.
            err = outBufSize - m_connection.logHandle;

            return err;
        }

        internal int ListDatabase(byte[] inBuf, int inBufOffset, int inBufSize)
        {
            if (inBufSize == 0)
                return 0;

            // The caller's array becomes the converter input, and each pass hands the whole
            // internal buffer to the converter as output.
            AttachClient.addressInstance = inBuf;
            m_connection.queryHeader = inBufOffset;
            m_connection.currentCategory = inBufSize;
            // Loop until the input is used up while output space remained, or until a pass
            // produced no bytes.
            do
            {
                m_connection.lockHeader = LocationId;
                m_connection.parentManager = 0;
                m_connection.logHandle = m_groupMembership.Length;
                int err = m_option == ConnectionOptions.queryHeader ? m_connection.ProcessMenu(m_flushMode) : m_connection.AllocateReference(m_flushMode);

                if (err != Z_OK && err != Z_STREAM_END)
                    return 0;

                m_utilizedEntries.Write(m_groupMembership, 0, m_groupMembership.Length - m_connection.logHandle);
            } while (!(m_connection.currentCategory == 0 && m_connection.logHandle != 0 || m_groupMembership.Length - m_connection.logHandle == 0));

            // Returns the count of input bytes the converter did not consume.
            return m_connection.currentCategory;
        }

        internal void PrintActivity()
        {
            if (m_connection == null)
                return;

            // flush out pending data
            do
            {
                m_connection.lockHeader = LocationId;
                m_connection.parentManager = 0;
                m_connection.logHandle = m_groupMembership.Length;
                // Errors end the flush quietly instead of throwing.
                int err = m_option == ConnectionOptions.queryHeader ? m_connection.ProcessMenu(PageList.lockHeader) : m_connection.AllocateReference(PageList.lockHeader);

                if (err != Z_STREAM_END && err != Z_OK)
                    break;

                if (m_groupMembership.Length - m_connection.logHandle > 0)
                    m_utilizedEntries.Write(m_groupMembership, 0, m_groupMembership.Length - m_connection.logHandle);
            } while (!(m_connection.currentCategory == 0 && m_connection.logHandle != 0 || m_groupMembership.Length - m_connection.logHandle == 0));
        }

        /// <summary>
        /// Closes stream, ends compression or decompression.
        /// </summary>
        internal void TestStub()
        {
            if (AttachClient == null)
                return;

            if (m_option == ConnectionOptions.queryHeader)
                m_connection.BuildConnection();
            else
                m_connection.EnableMemory();

            // Dropping the converter means the next AttachClient access builds a fresh one.
            m_connection = null;
        }

        /// <summary>
        /// Converter results are compared against these codes, which follow zlib's numbering.
        /// </summary>
        private const int Z_OK = 0;
        private const int Z_STREAM_END = 1;
        private const int Z_BUF_ERROR = -5;

        private ActionConverter m_connection;
        /// <summary>
        /// Set once the stream's Read returns 0.
        /// </summary>
        private bool m_stage;
        private PageList m_flushMode;
        private ConnectionOptions m_option;
        private XmlFileContext m_translator;
        private byte[] m_groupMembership;
        private Stream m_utilizedEntries;
        private MenuHelper m_imageposition;
        /// <summary>
        /// Size of the internal buffer that LocationId allocates lazily.
        /// </summary>
        private int m_cbBufSize = 16384;
    }
}
