using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary>
    /// Client Stream
    /// </summary>
    internal class ClientStream
    {
        private int bitsLength;
        private int saveSettings;
        private int valueList;
        private byte[] modeHandle;
        private List<ClientStream> badWindow;

        /// <summary>
        /// New instance
        /// </summary>
        /// <param name="bitsLength">tag value</param>
        /// <param name="saveSettings">content length</param>
        /// <param name="valueList">content offset</param>
        /// <param name="modeHandle">source buffer</param>
        internal ClientStream(int bitsLength, int saveSettings, int valueList, byte[] modeHandle)
        {
            // The parameters are stored crosswise: valueList holds the tag, bitsLength holds the
            // content length and saveSettings holds the content offset. The getters read them in
            // those roles.
            this.valueList = bitsLength;
            this.bitsLength = saveSettings;
            this.saveSettings = valueList;
            this.modeHandle = modeHandle;
            this.badWindow = new List<ClientStream>();
        }

        /// <summary>
        /// tag value
        /// </summary>
        internal int AllocateRegistry
        {
            get
            {
                return valueList;
            }
        }

        /// <summary>
        /// source buffer
        /// </summary>
        internal byte[] LoadRegistry
        {
            get
            {
                // This is the whole shared buffer, not just this node's slice.
                return modeHandle;
            }
        }

        /// <summary>
        /// copy of the content bytes
        /// </summary>
        internal byte[] AddOutline
        {
            get
            {
                byte[] item = new byte[bitsLength];
                // Offset and length must lie within modeHandle, or Array.Copy throws. Every read
                // makes a new array, so changing the result leaves the buffer untouched.
                Array.Copy(modeHandle, saveSettings, item, 0, bitsLength);
                return item;
            }
        }

        /// <summary>
        /// child items
        /// </summary>
        internal List<ClientStream> ReduceMemory
        {
            get
            {
                // The same list is returned each time, so callers add children straight into it.
                return badWindow;
            }
        }
    }
}
