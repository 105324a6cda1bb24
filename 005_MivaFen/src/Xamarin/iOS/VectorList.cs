/*
 * Wraps a byte array in a marker byte 231 and a one- or two-byte length, then scrambles every byte
 * after the marker with an offset that depends on its position. TestLine returns the same total
 * size without encoding anything.
 */
using System;


namespace MivaFen.Xamarin.iOS
{
    internal class VectorList : ContextType
    {
        internal VectorList()
        {
        }
        private byte RandomizeByte(int value, int position)
        {
            // The offset for position p is 149 * (p + 1) % 255 + 1, which always falls in 1..255;
            // position 1 gives 298 % 255 + 1 = 44. The sum wraps modulo 256.
            int pseudoRandom    = 149 * (position + 1) % 255 + 1;
            int result    = value + pseudoRandom;
            if (result <= 255)
            {
                return (byte       )result;
            }
            return (byte       )(result - 256);
        }
        internal override byte[] ConnectComponent(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            int lengthSize;
            lengthSize = 1;
            // Lengths up to 249 fit in one byte. A length of 300 is written as 300 / 250 + 249 =
            // 250, followed by 300 % 250 = 50.
            if (data.Length > 249)
            {
                lengthSize++;
            }
            byte[] encoded              = new byte  [1 + lengthSize + data.Length];
            encoded[0] = 231;
            if (data.Length <= 249)
            {
                encoded[1] = (byte       )data.Length;
            }
            else
            {
                encoded[1] = (byte       )(data.Length / 250 + 249);
                encoded[2] = (byte       )(data.Length % 250);
            }
            Array.Copy(data, 0, encoded, 1 + lengthSize, data.Length);
            for (int i = 1 ; i < encoded.Length ; i++)
            {
                encoded[i]           = this.RandomizeByte(encoded[i], i);
            }
            return encoded;
        }
        internal override int TestLine(byte[] data)
        {
            if (data == null)
            {
                return base.TestLine(data);
            }
            int lengthSize;
            lengthSize = 1;
            if (data.Length > 249)
            {
                lengthSize++;
            }
            return 1 + lengthSize + data.Length;
        }
    }
}
