/*
 * Parses a kerning subtable from three header words: a first word, a byte length and a coverage
 * word. Only when the coverage high byte is 0 does it read pairs. The pair count is capped by what
 * the length can hold. Each value is scaled from font units to a 1000-unit em and stored under a
 * key holding left << 16 plus right. UncheckTextFile reads that dictionary and returns 0 for
 * missing pairs.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// kern subtable
    /// </summary>
    internal class PackageQueue : OtfTable
    {
        private ushort lastHandler;

        private ushort activeData;

        /// <summary>
        /// The low bits are flags tested by four properties, and the high byte is the format
        /// exposed by JoinConfig. For example, 0x0001 means format 0 with the first flag set.
        /// </summary>
        private ushort logList;

        private System.Collections.Generic.Dictionary<int, short> windowToken;

        internal PackageQueue()
        {
            this.windowToken = new System.Collections.Generic.Dictionary<int, short>();
        }

        internal ushort SearchBuilder
        {
            get { return logList; }
        }

        internal bool FindDatabase
        {
            get { return (this.logList & 0x1) == 0x1; }
        }

        internal bool UpdateClient
        {
            get { return (this.logList & 0x2) == 0x2; }
        }

        internal bool BuildMethod
        {
            get { return (this.logList & 0x4) == 0x4; }
        }

        internal bool SplitAssembly
        {
            get { return (this.logList & 0x8) == 0x8; }
        }

        /// <summary>
        /// These two properties return false whatever the coverage word holds.
        /// </summary>
        internal bool ShowVector
        {
            get { return false; }
        }

        internal bool SaveDockingPane
        {
            get { return false; }
        }

        internal byte JoinConfig
        {
            get { return (byte)(this.logList >> 8); }
        }

        internal System.Collections.Generic.Dictionary<int, short> SplitCommand
        {
            get { return this.windowToken; }
            set { this.windowToken = value; }
        }

        /// <summary>
        /// Builds the key the same way as ClearDirectory. The pair (3, 7) becomes 0x00030007, that
        /// is 196615, and an unknown pair gives 0.
        /// </summary>
        internal short UncheckTextFile(int captionPosition, int syncObject)
        {
            int x = ((captionPosition << 16) | syncObject & 0xffff);
            if (this.windowToken.ContainsKey(x))
            {
                return this.windowToken[x];
            }

            return 0;

        }        

        /// <summary>
        /// syncObject is the declared length, checked against the stream only when positive.
        /// nextTimer is the font's units per em, used to scale values.
        /// </summary>
        new internal static PackageQueue ClearDirectory(System.IO.Stream captionPosition, uint syncObject, ushort nextTimer)
        {
            long packageMap = captionPosition.Position;

            PackageQueue result = new PackageQueue();

            if (syncObject > 0)
            {
                result.IsValid = (packageMap + syncObject) <= captionPosition.Length;
            }

            // parse header
            result.lastHandler = ReplaceStream(captionPosition, ref result.isValid);
            result.activeData = ReplaceStream(captionPosition, ref result.isValid);
            result.logList = ReplaceStream(captionPosition, ref result.isValid);

            if (result.JoinConfig == 0)
            {
                // Subtracting 14 bytes removes the 6-byte subtable header and the 8-byte pair
                // header, which is the count plus the 6 skipped bytes. Dividing by 6, the size of
                // one pair record, gives the cap; a length of 26 allows (26 - 14) / 6 = 2 pairs.
                ushort selectionManager = (ushort)((result.activeData - 6 - 8) / 6);
                // Get number of kerning pairs
                ushort recordManager = ReplaceStream(captionPosition, ref result.isValid);

                if (recordManager > selectionManager)
                {
                    recordManager = selectionManager;
                }

                // skip headers
                long connectionCount = captionPosition.Seek(6, System.IO.SeekOrigin.Current);

                for (int i = 0; i < recordManager; i++)
                {
                    ushort renderManager = ReplaceStream(captionPosition, ref result.isValid);
                    ushort provideManager = ReplaceStream(captionPosition, ref result.isValid);
                    short getInstance = EditQueue(captionPosition, ref result.isValid);

                    // convert value from font units to 1000 em
                    // rounding to nearest integer
                    getInstance = (short)((getInstance * 1000.0 / nextTimer) + 0.5);

                    // Adding left << 16 equals the OR used by UncheckTextFile, because right
                    // always fits in 16 bits. A repeated pair overwrites the earlier value.
                    result.SplitCommand[(renderManager << 16) + provideManager] = getInstance;
                }
            }

            return result;
        }
    }
}
