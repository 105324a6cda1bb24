namespace MivaFen.Win
{
    /// <summary>
    /// Mutable LZW decoder state shared across resets.
    /// </summary>
    class BitmapOptionsAddinService
    {
        // used to flag the end of data.
        private bool done;
        // used for the early change offset.
        private int earlyChange;

        // used for how many bits are used for each code.
        private int codeLength;

        // used for the current input code.
        private int inputCode;

        // used for the previous code.
        private int oldCode;

        // used for the next table position.
        private int dictionaryPosition;

        // used to hold all the codewords.
        private MemoryStreamAddinService[] table;

        // used for stacking the decoded bytes.
        private byte[] stack;

        // used for pushing bytes into the output from the stack.
        private int stackPosition;

        // used for pushing bytes into the output from the stack.
        private int stackLength;

        internal BitmapOptionsAddinService()
        {
            this.table = new MemoryStreamAddinService[4096];
            for (int i = 0; i < this.table.Length; i++)
            {
                this.table[i] = new MemoryStreamAddinService();
            }

            // Sized for the longest string that the 4096-entry table allows, plus one.
            this.stack = new byte[4097];
        }


        internal bool ExitImage
        {
            get
            {
                return this.done;
            }
            set
            {
                this.done = value;
            }
        }

        internal int ExtractDrive
        {
            get
            {
                return this.earlyChange;
            }
            set
            {
                this.earlyChange = value;
            }
        }

        internal int Detach
        {
            get
            {
                return this.codeLength;
            }
            set
            {
                this.codeLength = value;
            }
        }

        internal int UnregisterCondition
        {
            get
            {
                return this.inputCode;
            }
            set
            {
                this.inputCode = value;
            }
        }

        internal int DisableToolbar
        {
            get
            {
                return this.oldCode;
            }
            set
            {
                this.oldCode = value;
            }
        }

        internal int ExtractQueue
        {
            get
            {
                return this.dictionaryPosition;
            }
            set
            {
                this.dictionaryPosition = value;
            }
        }

        internal MemoryStreamAddinService[] IncreaseStore
        {
            get
            {
                return this.table;
            }
        }

        internal byte[] CheckMethod
        {
            get
            {
                return this.stack;
            }
        }

        internal int GenerateBookmark
        {
            get
            {
                return this.stackPosition;
            }
            set
            {
                this.stackPosition = value;
            }
        }

        internal int ProcessStream
        {
            get
            {
                return this.stackLength;
            }
            set
            {
                this.stackLength = value;
            }
        }
    }
}
