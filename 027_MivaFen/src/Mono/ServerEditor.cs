/*
 * Adds and reads padding in which every pad byte holds the pad count.
 */
using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class ServerEditor
    {
        public ServerEditor()
        {
        }

        /// <summary>
        /// Fills from firstNode to the end with the count filled and returns it: a 16-byte array
        /// with firstNode 13 gets three bytes of 3.
        /// </summary>
        internal int BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode)
        {
            byte padding = (byte)(syncObjectHandle.Length - firstNode);

            for (; firstNode < syncObjectHandle.Length; firstNode++)
            {
                syncObjectHandle[firstNode] = padding;
            }

            return padding;
        }

        /// <summary>
        /// Takes the count from the last byte; if that many trailing bytes all equal it, the count
        /// is returned, so a block ending in 03 03 03 gives 3.
        /// </summary>
        internal int CloneDirectory(byte[] syncObjectHandle)
        {
            int padding = syncObjectHandle[syncObjectHandle.Length - 1] & 0xFF;

            if (padding < syncObjectHandle.Length)
            {
                for (int i = 1; i <= padding; ++i)
                {
                    if (syncObjectHandle[syncObjectHandle.Length - i] != padding)
                    {
                        padding = syncObjectHandle.Length - i;
                    }
                }
            }
            else
                padding = syncObjectHandle.Length;

            return padding;
        }
    }
}
