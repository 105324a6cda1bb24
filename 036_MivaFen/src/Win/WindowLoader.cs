/*
 * Holds the state of the LZW decoder in LzwFilter: the starting values that BeginDecode loads, the
 * end flag, the code table, and a byte stack that puts each decoded string in order before it is
 * written.
 */
namespace MivaFen.Win
{
    internal class WindowLoader
    {
        private bool endOfData;
        private int earlyChange;
        private int codeLength;
        private int code;
        private int oldCode;
        private int nextCode;

        private ConfigSerializer[] table;
        private byte[] stack;
        private int stackPosition;
        private int stackLength;

        internal WindowLoader()
        {
            // All 8192 entries are created up front, so the decoder only ever overwrites their
            // fields.
            table = new ConfigSerializer[1 << 13];
            for (int i = 0; i < table.Length; i++)
            { table[i] = new ConfigSerializer(); }

            // The stack holds 4097 bytes, and the decoder stops on any string longer than that.
            stack = new byte[4096 + 1];
        }

        // output eod
        internal bool ReduceGroup
        {
            get { return endOfData; }
            set { endOfData = value; }
        }

        /// <summary>
        /// LzwFilter subtracts this from the width limit, so a value of 1 moves each width change
        /// one code earlier.
        /// </summary>
        internal int BatchBuildDatabase
        {
            get { return earlyChange; }
            set { earlyChange = value; }
        }

        // lzw code length
        internal int OpenRegistry
        {
            get { return codeLength; }
            set { codeLength = value; }
        }

        internal int DisconnectFile
        {
            get { return code; }
            set { code = value; }
        }

        // old lzw code read
        internal int AllocatePartition
        {
            get { return oldCode; }
            set { oldCode = value; }
        }

        // next available code in the table
        internal int OrderEditor
        {
            get { return nextCode; }
            set { nextCode = value; }
        }

        // lzw code-string structure
        internal ConfigSerializer[] IncreaseSelection
        {
            get { return table; }
        }

        // stack for output bytes
        internal byte[] ConnectMemory
        {
            get { return stack; }
        }

        /// <summary>
        /// The index of the next stack byte to write out; EditDatabase holds the number of valid
        /// bytes.
        /// </summary>
        internal int ChangePlugin
        {
            get { return stackPosition; }
            set { stackPosition = value; }
        }

        internal int EditDatabase
        {
            get { return stackLength; }
            set { stackLength = value; }
        }
    }
}
