/*
 * Buffers bytes for a Stream in a 65,536-byte array. DisconnectGroup writes the filled part out
 * and resets the counters.
 */
using System.IO;

namespace MivaFen.Win
{
    internal class ToolboxSettings
    {
        internal byte[] previousFont;
        internal int containerToken;
        internal int reasonSet;
        internal int idInitialized;
        private Stream sessionSet;

        internal ToolboxSettings(Stream previousFont)
        {
            this.sessionSet = previousFont;

            this.containerToken = 1 << 16;
            this.previousFont = new byte[this.containerToken];

            this.reasonSet = 0;
            this.idInitialized = 0;
        }

        /// <summary>
        /// Writes the first idInitialized bytes, then zeroes both counters. Returns true even when
        /// there was nothing to write.
        /// </summary>
        internal bool DisconnectGroup()
        {
            if (this.idInitialized > 0)
            {
                this.sessionSet.Write(this.previousFont, 0, this.idInitialized);
                this.idInitialized = 0;
                this.reasonSet = 0;
            }

            return true;
        }
    }
}
