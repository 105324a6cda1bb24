/*
 * Single-byte encoding built from a character string and a 256-entry byte table: the byte at
 * position i of variableCollection has the character at position i of rootTimer. Decoding looks a
 * byte up in variableCollection and reads rootTimer at that position. Encoding finds a character
 * in rootTimer and returns the byte at the same position. Derived tables fill variableCollection
 * with 0 to 255 in order, so position and byte value coincide.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    internal class TeltanexTable : PdfEncoding
    {
        protected string rootTimer;

        protected byte[] variableCollection;

        internal TeltanexTable()
        {
            variableCollection = new byte[256];
        }

        /// <summary>
        /// The code is narrowed to a byte first, so 300 acts as 44, and the character at that
        /// position is replaced. A one-character value keeps later positions aligned, while a
        /// longer or empty value shifts them.
        /// </summary>
        internal override void CloneReference(int syncObjectHandle, string firstNode)
        {
            int lastCaption = System.Array.IndexOf(variableCollection, (byte)syncObjectHandle);

            if (lastCaption != -1)
            {
                string left = rootTimer.Substring(0, lastCaption);
                string right = rootTimer.Substring(lastCaption + 1);

                rootTimer = left + firstNode + right;
            }
        }

        internal override int UncheckGroup(char syncObjectHandle)
        {
            // Returns the first position holding the character, or -1 if none does; with the
            // identity table this is the byte code.
            return rootTimer.IndexOf(syncObjectHandle);
        }

        internal override char[] FindPlugin(int syncObjectHandle)
        {
            int index = System.Array.IndexOf(variableCollection, (byte)syncObjectHandle);

            return new char[] { rootTimer[index] };
        }

        internal override byte[] DisableDevice(string syncObjectHandle)
        {
            if (syncObjectHandle == null)
                return null;

            byte[] buffer = new byte[syncObjectHandle.Length];

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                int index = rootTimer.IndexOf(syncObjectHandle[i]);
                // A character absent from rootTimer falls back to its own value when it is at most
                // 255, otherwise to 32 (space). Example: if rootTimer has no '€', it encodes as
                // 32.
                buffer[i] = index >= 0 ? variableCollection[index] : syncObjectHandle[i] <= 255 ? (byte)syncObjectHandle[i] : (byte)32;
            }

            return buffer;
        }

        internal override int DisableDevice(string syncObjectHandle, byte[] firstNode, int nodeInstance)
        {
            if (string.IsNullOrEmpty(syncObjectHandle))
                return 0;

            // Writes as many bytes as the shorter of the string and the whole buffer, starting at
            // nodeInstance, and returns that count.
            int count = System.Math.Min(syncObjectHandle.Length, firstNode.Length);

            for (int i = 0; i < count; i++)
            {
                int index = rootTimer.IndexOf(syncObjectHandle[i]);
                firstNode[nodeInstance + i] = index >= 0 ? variableCollection[index] : syncObjectHandle[i] <= 255 ? (byte)syncObjectHandle[i] : (byte)32;
            }

            return count;
        }

        internal override string NavigateLine(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            if (syncObjectHandle == null)
                return null;

            char[] chs = new char[nodeInstance];

            // Decodes nodeInstance bytes starting at index firstNode.
            for (int i = firstNode; i < firstNode + nodeInstance; i++)
            {
                int index = System.Array.IndexOf(variableCollection, syncObjectHandle[i]);
                chs[i - firstNode] = rootTimer[index];
            }

            return new string(chs);
        }

        /// <summary>
        /// True when every character has a position in rootTimer; null or empty strings are
        /// accepted.
        /// </summary>
        internal override bool ListBuilder(string syncObjectHandle)
        {
            if (syncObjectHandle != null)
            {
                for (int i = 0; i < syncObjectHandle.Length; i++)
                {
                    if (rootTimer.IndexOf(syncObjectHandle[i]) == -1)
                        return false;
                }
            }

            return true;
        }
    }
}
