/*
 * Holds the decoder state that LzwFilter shares between SelectTreeNode, BeginDecode and Decode. It
 * keeps the finished flag, the width-change value, the starting width and the saved code counters.
 * It also holds an 8192-entry dictionary and a 4097-byte buffer in which one decoded string is
 * assembled before it is written out.
 */
namespace MivaFen.Mono
{
    #region PartitionEditor Class
    internal class PartitionEditor
    {
        internal PartitionEditor()
        {
            // Every slot gets its own DeviceStack up front, so Decode can set fields on any entry
            // directly.
            this.entries = new DeviceStack[8192];
            for (var i = 0; i < this.entries.Length; i++)
            {
                this.entries[i] = new DeviceStack();
            }
            // Any decoded string longer than this buffer stops Decode.
            this.outputBuffer = new byte[4097];
        }

        internal bool UncheckNode { get => this.finished; set => this.finished = value; }

        internal int DeleteNode { get => this.earlyChange; set => this.earlyChange = value; }

        internal int CloneTextFile { get => this.initialCodeBits; set => this.initialCodeBits = value; }

        internal int ReplaceGroup { get => this.code; set => this.code = value; }

        internal int ResolveActivity { get => this.previousCode; set => this.previousCode = value; }

        internal int UncheckGroup { get => this.nextCode; set => this.nextCode = value; }

        internal DeviceStack[] FindPlugin => this.entries;

        internal byte[] DisableDevice => this.outputBuffer;

        /// <summary>
        /// The read position and the length of the string currently in the buffer.
        /// </summary>
        internal int NavigateLine { get => this.outputPosition; set => this.outputPosition = value; }

        internal int ExitActivity { get => this.outputLength; set => this.outputLength = value; }

        private bool finished;

        private int earlyChange;

        private int initialCodeBits;

        private int code;

        private int previousCode;

        private int nextCode;

        private DeviceStack[] entries;

        private byte[] outputBuffer;

        private int outputPosition;

        private int outputLength;
    }
    #endregion
}
