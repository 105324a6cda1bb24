/*
 * A single-byte PdfEncoding built on two parallel tables: versionPosition holds characters, and
 * valuesLength holds the byte code at each position. Encoding finds a character's position in the
 * string and takes the byte there. Decoding finds a byte's position in the array and takes the
 * character there. Subclasses fill both tables in their constructors, and ReduceControl can later
 * splice new text into the character table.
 */
using System;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    class ComponentProvider : PdfEncoding
    {
        protected string versionPosition;
        protected byte[] valuesLength;

        internal ComponentProvider()
        {
            valuesLength = new byte[256];
        }

        /// <summary>
        /// Finds the position whose byte equals the code and replaces the single character there
        /// with currentManager. For example, with the identity byte table, code 65 and "xy" make
        /// the string one character longer, so every later position shifts by one. A code not in
        /// the table leaves the string unchanged.
        /// </summary>
        internal override void ReduceControl(int generator, string currentManager)
        {
            int index = Array.IndexOf<byte>(valuesLength, (byte)generator);
            
            if (index != -1)
            {
                string head = versionPosition.Substring(0, index);
                string tail = versionPosition.Substring(index + 1);
                versionPosition = head + currentManager + tail;
            }
        }

        internal override int HideSolution(char generator)
        {
            return versionPosition.IndexOf(generator);
        }

        internal override char[] OpenStream(int generator)
        {
            int index = Array.IndexOf<byte>(valuesLength, (byte)generator);
            return new char[] { versionPosition[index] };
        }

        internal override byte[] ConnectFile(string generator)
        {
            if (generator == null) return null;

            byte[] bytes = new byte[generator.Length];

            for (int i = 0; i < generator.Length; i++)
            {
                int index = versionPosition.IndexOf(generator[i]);
                // A character missing from the table falls back to its own code when that fits in
                // a byte, otherwise to 32. For example, 'é' (233), if absent, becomes byte 233.
                bytes[i] = index >= 0 ? valuesLength[index] : (generator[i] <= 255 ? (byte)generator[i] : (byte)32);
            }

            return bytes;
        }

        internal override int ConnectFile(string generator, byte[] currentManager, int parentAddress)
        {
            if (string.IsNullOrEmpty(generator)) return 0;

            // Writes as many bytes as the shorter of the string and the buffer, starting at
            // parentAddress, and returns that count.
            int count = Math.Min(generator.Length, currentManager.Length);

            for (int i = 0; i < count; i++)
            {
                int index = versionPosition.IndexOf(generator[i]);
                currentManager[parentAddress + i] = index >= 0 ? valuesLength[index] : (generator[i] <= 255 ? (byte)generator[i] : (byte)32);
            }

            return count;
        }

        /// <summary>
        /// Decodes parentAddress bytes starting at offset currentManager, mapping each byte through
        /// its position in valuesLength to the character at the same position.
        /// </summary>
        internal override string HideWindow(byte[] generator, int currentManager, int parentAddress)
        {
            if (generator == null) return null;

            char[] chars = new char[parentAddress];

            for (int i = currentManager; i < currentManager + parentAddress; i++)
            {
                int index = Array.IndexOf<byte>(valuesLength, generator[i]);
                chars[i - currentManager] = versionPosition[index];
            }

            return new string(chars);
        }

        /// <summary>
        /// Returns true when every character is in the table; null and empty strings count as
        /// encodable.
        /// </summary>
        internal override bool SelectOutline(string generator)
        {
            if (generator != null)
            {
                for (int i = 0; i < generator.Length; i++)
                {
                    if (versionPosition.IndexOf(generator[i]) == -1) return false;
                }
            }

            return true;
        }
    }
}
