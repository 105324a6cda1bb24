/*
 * Decodes LZW-compressed data that uses 256 as the clear code and 257 as the end code, and hands
 * encoding to a separate encoder object. UpdateOptions fills the code table in a shared
 * LzwDecoderState and picks the bit reader. BeginDecode copies the starting width and next free
 * slot from that state into the filter's fields, and Decode advances them code by code while
 * writing each code's bytes to the output. DecodeToBlockStream runs both into a new PdfBlockStream
 * that is rewound before it is returned.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Xamarin.iOS;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Filters
{
    #region LZW Filter

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LzwFilter
    {
        /// <summary>
        /// Starting code width; 9 bits covers the 256 byte codes plus the clear and end codes.
        /// </summary>
        private const int m_InitBits = 9;

        /// <summary>
        /// Table and settings are kept across UpdateOptions calls, which reset their contents
        /// instead of allocating them again.
        /// </summary>
        private LzwDecoderState m_Data;
        private BitStreamReader m_NextDataReader;
        private int m_InitBitSize;
        /// <summary>
        /// m_newCodeLength is the current width, m_NextBits the code just read, m_NextData the
        /// previous code (-1 after a start or clear), m_OldCode the next free table slot and
        /// m_CodeBuffer the length of the string being written; BeginDecode loads them from m_Data.
        /// </summary>
        private int m_newCodeLength;
        private int m_NextBits;
        private int m_NextData;
        private int m_OldCode;
        private int m_CodeBuffer;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LzwFilter(PdfCosDictionary decodeParms) : this(decodeParms, false) { }

        internal LzwFilter(PdfCosDictionary decodeParms, bool internalIterator)
        {
            m_InitBitSize = m_InitBits;

            UpdateOptions(decodeParms, internalIterator);
        }

        internal int InitBitSize
        {
            get
            {
                return m_InitBitSize;
            }

            // The width Decode reads changes only at the next BeginDecode, not as soon as this
            // setter runs.
            set
            {
                m_InitBitSize = value;
                m_Data.CodeLength = m_InitBitSize;
            }
        }

        internal void UpdateOptions(PdfCosDictionary decodeParms, bool internalIterator)
        {
            if (m_Data == null)
            {
                m_Data = new LzwDecoderState();
            }

            m_Data.EndOfData = false;
            // EarlyChange is read from decodeParms with 1 as the fallback, and is 1 when no
            // dictionary is given; it moves each width increase one code earlier.
            m_Data.EarlyChange = decodeParms != null ? decodeParms.ListActivator(SelectionResolver.NavigateProcess(452841), 1) : 1;

            // Entries 0-255 stand for single bytes: BuildPage (last byte) and SplitBookmark (first
            // byte) equal the code, DeleteAddin (length) is 1 and EditAspect (prefix code) is -1.
            for (int i = 0; i < 256; i++)
            {
                m_Data.Table[i].BuildPage = (byte)i;
                m_Data.Table[i].SplitBookmark = (byte)i;
                m_Data.Table[i].DeleteAddin = 1;
                m_Data.Table[i].EditAspect = -1;
            }

            // Later entries are cleared, so a reused state keeps no strings from an earlier run.
            for (int i2 = 256; i2 < m_Data.Table.Length; i2++)
            {
                m_Data.Table[i2].BuildPage = 0;
                m_Data.Table[i2].SplitBookmark = 0;
                m_Data.Table[i2].DeleteAddin = 0;
                m_Data.Table[i2].EditAspect = -1;
            }

            m_Data.CodeLength = m_InitBitSize;
            m_Data.CurrentCode = -1;
            // 258 is the first free slot because 256 and 257 are the clear and end codes.
            m_Data.NextTableIndex = 258;
            m_Data.PreviousCode = -1;

            if (internalIterator)
            {
                m_NextDataReader = new WindowType();
            }
            else
            {
                m_NextDataReader = new BitStreamReader();
            }

        }

        internal void ResetEndOfData()
        {
            m_Data.EndOfData = false;
        }

        /// <summary>
        /// Must run before Decode, which works on these copies and never writes them back, so a
        /// second Decode call without BeginDecode resumes where the first stopped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginDecode()
        {
            m_newCodeLength = m_Data.CodeLength;
            m_NextBits = m_Data.CurrentCode;
            m_NextData = m_Data.PreviousCode;
            m_OldCode = m_Data.NextTableIndex;
            m_CodeBuffer = 0;
        }

        internal PdfBlockStream DecodeToBlockStream(Stream stream)
        {
            BeginDecode();
            PdfBlockStream resultStream = new PdfBlockStream();

            Decode(stream, resultStream);

            // Rewound so the caller reads the decoded bytes from the start.
            resultStream.Position = 0;
            return resultStream;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Decode(Stream stream, Stream decodedStream)
        {
            m_NextDataReader.ResolveServer(stream);

            while (true)
            {
                if (m_Data.EndOfData)
                {
                    break;
                }

                m_NextBits = m_NextDataReader.ReadBits(m_newCodeLength);
                if (m_NextBits == -1)
                {
                    break;
                }

                // Once the input stream is at its end and the reader reports no more data,
                // decoding stops and EndOfData is set.
                if (stream.Length == stream.Position && m_NextDataReader.NoMoreData)
                {

                    m_Data.EndOfData = true;
                    break;
                }

                if (m_NextBits == 257)
                {
                    m_Data.EndOfData = true;
                    break;
                }
                if (m_NextBits == 256)
                {
                    // Clear code: the width returns to its initial size, the next slot returns to
                    // 258 and the previous code is dropped. Old entries stay and are overwritten
                    // as slots are reused.
                    m_newCodeLength = m_InitBitSize;
                    m_OldCode = 258;
                    m_NextData = -1;
                }
                else
                {
                    // First code after a start or clear: there is no previous string yet, so no
                    // entry is added.
                    if (m_NextData == -1)
                    {
                        m_NextData = m_NextBits;
                    }
                    else
                    {

                        if (m_OldCode >= m_Data.Table.Length)
                        {
                            break;
                        }
                        // The new entry is the previous string plus one byte. It links back to the
                        // previous code, shares that code's first byte and is one byte longer.
                        m_Data.Table[m_OldCode].EditAspect = m_NextData;
                        m_Data.Table[m_OldCode].SplitBookmark = m_Data.Table[m_NextData].SplitBookmark;
                        m_Data.Table[m_OldCode].DeleteAddin = (ushort)(m_Data.Table[m_NextData].DeleteAddin + 1);
                        // The added byte is the first byte of the current code's string. When the
                        // current code is the slot being built, that byte is the previous string's
                        // first byte, already copied in.
                        if (m_NextBits < m_OldCode)
                        {
                            m_Data.Table[m_OldCode].BuildPage = m_Data.Table[m_NextBits].SplitBookmark;
                        }
                        else if (m_NextBits == m_OldCode)
                        {
                            m_Data.Table[m_OldCode].BuildPage = m_Data.Table[m_OldCode].SplitBookmark;
                        }

                        m_OldCode++;
                        // At 9 bits with EarlyChange 1 the limit is 512 - 1 - 1 = 510, so the
                        // width becomes 10 once the next slot reaches 511. With EarlyChange 0 it
                        // grows at 512. The width stops at 12.
                        if (m_OldCode > (1 << m_newCodeLength) - m_Data.EarlyChange - 1)
                        {
                            m_newCodeLength++;
                            if (m_newCodeLength > 12)
                            {
                                m_newCodeLength = 12;
                            }
                        }
                        m_NextData = m_NextBits;
                    }

                    // Multi-byte codes are rebuilt backwards: each entry's last byte is written
                    // from the end of OutputBuffer while the prefix links are followed until a
                    // single-byte entry (prefix -1) is reached.
                    if (m_NextBits > 255)
                    {
                        m_CodeBuffer = m_Data.Table[m_NextBits].DeleteAddin;
                        m_Data.OutputIndex = 0;
                        m_Data.OutputLength = m_CodeBuffer;
                        for (int i = m_Data.OutputLength; i > 0; i--)
                        {
                            m_Data.OutputBuffer[i - 1] = m_Data.Table[m_NextBits].BuildPage;
                            m_NextBits = m_Data.Table[m_NextBits].EditAspect;
                            if (m_NextBits < 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        m_Data.OutputBuffer[0] = (byte)m_NextBits;
                        m_Data.OutputIndex = 0;
                        m_Data.OutputLength = 1;
                    }

                    while (m_Data.OutputIndex < m_Data.OutputLength)
                    {
                        decodedStream.WriteByte(m_Data.OutputBuffer[m_Data.OutputIndex]);
                        m_Data.OutputIndex++;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Encode(Stream input, Stream output)
        {
            // Input is read in 1 MiB chunks and each chunk is passed to the encoder; JoinProject
            // runs after the last read to complete the output.
            byte[] inputBuffer = new byte[1048576];
            PathManager streamWriter = new PathManager(output);

            NetworkLoader lzwEncoder = new NetworkLoader(
            streamWriter, "");

            lzwEncoder.DeployEmulator();
            lzwEncoder.DeleteEmulator();

            int readLen = input.Read(inputBuffer, 0, inputBuffer.Length);

            while (readLen > 0)
            {
                lzwEncoder.IncreaseProcess(inputBuffer, 0, readLen);
                readLen = input.Read(inputBuffer, 0, inputBuffer.Length);

            }

            lzwEncoder.JoinProject();

        }

    }

    #endregion
}
