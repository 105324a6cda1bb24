/*
 * Wraps a byte array as a 0xe7 marker, a one- or two-byte length prefix and the payload. Every
 * byte after the marker is then shifted by an amount that depends on its position. RegisterClient
 * returns the same total length without building the array.
 */
using System;

namespace MivaFen.Win
{
    internal class ToolbarEventArgs : ReferenceEventArgs
    {
        internal ToolbarEventArgs()
        {
        }

        /// <summary>
        /// The shift is (149 × (position + 1)) mod 255 + 1, always from 1 to 255, and the sum wraps
        /// mod 256. Position 1 gives 298 mod 255 + 1 = 44, so a value of 5 becomes 49.
        /// </summary>
        private byte EncodeByte(int value, int position)
        {
            int speedup = (149 * (position + 1)) % 255 + 1;

            int code = value + speedup;

            if (code <= 255)
                return (byte)code;
            else
                return (byte)(code - 256);
        }

        internal override byte[] ConnectActivity(byte[] binary)
        {
            if (binary == null)
            {
                return null;
            }


            // Lengths up to 249 fit in one prefix byte; longer payloads take two.
            int sequenceLength = 1;
            if (binary.Length > 249)
            {
                sequenceLength++;
            }

            byte[] data = new byte[1 + sequenceLength + binary.Length];


            data[0] = 0xe7;

            if (binary.Length <= 249)
            {
                data[1] = (byte)binary.Length;
            }
            else
            {
                // For 300 bytes, the prefix is 300 / 250 + 249 = 250, then 300 mod 250 = 50.
                data[1] = (byte)(binary.Length / 250 + 249);
                data[2] = (byte)(binary.Length % 250);
            }

            Array.Copy(binary, 0, data, 1 + sequenceLength, binary.Length);

            // Starts at index 1, so the marker byte is written unshifted.
            for (int i = 1; i < data.Length; i++)
            {
                data[i] = EncodeByte(data[i], i);
            }

            return data;
        }

        /// <summary>
        /// For example, a payload of 10 bytes gives 12 and one of 300 bytes gives 303. Null input
        /// defers to the base class.
        /// </summary>
        internal override int RegisterClient(byte[] binary)
        {
            if (binary == null)
            {
                return base.RegisterClient(binary);
            }

            int sequenceLength = 1;

            if (binary.Length > 249)
            {
                sequenceLength++;
            }

            return 1 + sequenceLength + binary.Length;
        }
    }
}
