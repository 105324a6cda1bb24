/*
 * Holds the LZW decoding state that LzwFilter reads and rewrites: the string table, the code
 * counters and a buffer for one expanded string. It contains no logic beyond storage;
 * LzwFilter.ViewAddin fills it and the decode loop updates table entries in place.
 */
namespace MivaFen.NetCore
{
    internal class LzwDecoderState
    {
        private bool endOfData;

        private int earlyChange;

        private int codeLength;
        private int code;
        private int oldCode;
        private int nextCode;

        /// <summary>
        /// Each entry stores its string as a prefix code plus first byte, last byte and length;
        /// 8192 slots are created.
        /// </summary>
        private LzwTableEntry[] table;
        /// <summary>
        /// Receives one table string, written back to front, so its size limits how long an
        /// expanded string can be.
        /// </summary>
        private byte[] decodedBytes;

        /// <summary>
        /// DecodedPosition is the next byte to write out; bytes from there up to DecodedLength are
        /// still pending.
        /// </summary>
        private int decodedPosition;

        private int decodedLength;

        internal LzwDecoderState()
        {
            // Every entry object is created here, so callers can set its fields without null
            // checks.
            this.table = new LzwTableEntry[8192];

            for (int i = 0; i < this.table.Length; i++)
                this.table[i] = new LzwTableEntry();

            this.decodedBytes = new byte[4097];
        }

        internal bool EndOfData
        {
            get { return this.endOfData; }
            set { this.endOfData = value; }
        }

        internal int EarlyChange
        {
            get { return this.earlyChange; }
            set { this.earlyChange = value; }
        }

        internal int CodeLength
        {
            get { return this.codeLength; }
            set { this.codeLength = value; }
        }

        internal int Code
        {
            get { return this.code; }
            set { this.code = value; }
        }

        internal int OldCode
        {
            get { return this.oldCode; }
            set { this.oldCode = value; }
        }

        internal int NextCode
        {
            get { return this.nextCode; }
            set { this.nextCode = value; }
        }

        internal LzwTableEntry[] Table
        {
            get { return this.table; }
        }

        internal byte[] DecodedBytes
        {
            get { return this.decodedBytes; }
        }

        internal int DecodedPosition
        {
            get { return this.decodedPosition; }
            set { this.decodedPosition = value; }
        }

        internal int DecodedLength
        {
            get { return this.decodedLength; }
            set { this.decodedLength = value; }
        }
    }
}
