/*
 * Encodes a byte array as one block: a leading 231, a one- or two-byte length, then the data.
 * Every byte after the first is shifted by a position-dependent amount from Randomize255.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
    internal class DirectorySite:AssistantSet
    {
        internal DirectorySite()
        {
        }

        /// <summary>
        /// Adds (149 * (position + 1)) % 255 + 1 and wraps above 255. At position 1 the addend is
        /// 298 % 255 + 1 = 44, so 5 becomes 49 and 250 becomes 294 - 256 = 38.
        /// </summary>
        private byte Randomize255(int value, int position)
        {
            int pseudoRandom = (149 * (position + 1)) % 255 + 1;
            int result = value + pseudoRandom;
            if (result <= 255)
            {
                return (byte)result;
            }
            return (byte)(result - 256);
        }

        internal override byte[] DisableNode(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            // Lengths up to 249 fit in one byte; longer lengths use two. For example, 300 is
            // written as 300 / 250 + 249 = 250, followed by 300 % 250 = 50.
            int lengthSize = 1;
            if (data.Length > 249)
            {
                lengthSize++;
            }
            byte[] encoded = new byte[1 + lengthSize + data.Length];
            encoded[0] = 231;
            if (data.Length <= 249)
            {
                encoded[1] = (byte)data.Length;
            }
            else
            {
                encoded[1] = (byte)(data.Length / 250 + 249);
                encoded[2] = (byte)(data.Length % 250);
            }
            System.Array.Copy(data, 0, encoded, 1 + lengthSize, data.Length);
            // The loop starts at index 1, so the leading 231 is never shifted. Each byte's index
            // in the output is passed as its position.
            for (int i = 1; i < encoded.Length; i++)
            {
                encoded[i] = Randomize255(encoded[i], i);
            }
            return encoded;
        }
    }
}
