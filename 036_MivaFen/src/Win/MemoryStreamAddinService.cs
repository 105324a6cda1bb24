namespace MivaFen.Win
{
    /// <summary>
    /// One LZW table entry. A string is stored as a chain through the prefix index, so each entry
    /// holds only its final byte plus the data needed to unwind the chain.
    /// </summary>
    class MemoryStreamAddinService
    {
        // used to hold prefix-table entry.
        private int prefix;
        // used to hold length of string represented by prefix-table entry.
        private ushort length;
        // used to hold last character of string represented by prefix-table entry.
        private byte lastCharacter;
        // used to hold first character of string represented by prefix-table entry.
        private byte firstCharacter;
        
        internal MemoryStreamAddinService()
        {
        }

        internal int AddAddin
        {
            get { return this.prefix; }
            set { this.prefix = value; }
        }

        internal ushort ConnectPane
        {
            get { return this.length; }
            set { this.length = value; }
        }

        internal byte FormatConfig
        {
            get { return this.lastCharacter; }
            set { this.lastCharacter = value; }
        }

        internal byte EditNetwork
        {
            get { return this.firstCharacter; }
            set { this.firstCharacter = value; }
        }
    }
}
