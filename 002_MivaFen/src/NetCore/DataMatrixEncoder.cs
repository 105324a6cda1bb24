/*
 * Data Matrix data encoders that share one virtual Encode(byte[]) method. The ASCII encoder packs
 * digit pairs and shifts bytes above 127. The Base256 encoder wraps raw bytes in a start codeword
 * and a length, then randomizes them. Both subclasses return null for null input, and the base
 * class returns null always.
 */
using System;
using System.IO;

namespace MivaFen.NetCore
{
    internal class DataMatrixAsciiEncoder : DataMatrixEncoder
    {
        internal DataMatrixAsciiEncoder()
        {
        }

        internal override byte[] Encode(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            MemoryStream output = new MemoryStream();

            for (int i = 0; i < data.Length; i++)
            {
                // ASCII bytes become value + 1 ('A', 65, becomes 66) unless a digit is followed by
                // another digit.
                if (data[i] <= 127)
                {
                    bool done = false;

                    if ((data[i] >= 48) && (data[i] <= 57) && (i + 1 < data.Length) && (data[i+1] >= 48) && (data[i + 1] <= 57))
                    { 
                        //two digits
                        byte digitPair = (byte)(130 + ((data[i] - 48) * 10 + (data[i + 1] - 48)));

                        // "25" gives 130 + 25 = 155, and i skips past the second digit.
                        output.WriteByte(digitPair);

                        i++;

                        done = true;
                    }

                    if (!done)
                    {
                        output.WriteByte((byte)(data[i] + 1));
                    }
                }
                else
                {
                    // Bytes above 127 take two codewords: 235, then value - 127, so 200 becomes
                    // 235, 73.
                    output.WriteByte(235); //Upper Shift

                    output.WriteByte((byte)(data[i] - 128 + 1));
                }
            }

            return output.ToArray();
        }
    }

    internal class DataMatrixBase256Encoder : DataMatrixEncoder
    {
        internal DataMatrixBase256Encoder()
        {
        }

        /// <summary>
        /// Adds a position-dependent value from 1 to 255 and wraps past 255: at position 1, (149 *
        /// 2) % 255 + 1 = 44, so a length byte 5 becomes 49.
        /// </summary>
        private byte Randomize255(int value, int position)
        {
            int pseudoRandom = (149 * (position + 1)) % 255 + 1;

            int token = value + pseudoRandom;

            if (token <= 255)
            {
                return (byte)token;
            }
            else
            {
                return (byte)(token - 256);
            }
        }

        internal override byte[] Encode(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            // Lengths up to 249 take one byte and longer ones two: 300 gives 300 / 250 + 249 =
            // 250, then 300 % 250 = 50.
            int lenghtBytesCount = 1;

            if (data.Length > 249)
            {
                lenghtBytesCount++;
            }

            byte[] result = new byte[1 /*codeword 231*/ + lenghtBytesCount + data.Length];

            result[0] = 231; //Codeword 231 - begin of binary stream

            if (data.Length <= 249)
            {
                result[1] = (byte) data.Length;
            }
            else
            {
                result[1] = (byte)(data.Length / 250 + 249);

                result[2] = (byte)(data.Length % 250);
            }

            Array.Copy(data, 0, result, 1 + lenghtBytesCount, data.Length);

            // Every codeword after 231, the length bytes included, is randomized with its index in
            // the result.
            for (int i = 1; i < result.Length; i++)
            {
                result[i] = this.Randomize255(result[i], i);
            }

            return result;
        }
    }

    /// <summary>
    /// Base type whose Encode returns null; the subclasses override it.
    /// </summary>
    internal class DataMatrixEncoder
    {
        public DataMatrixEncoder()
        {
        }

        internal virtual byte[] Encode(byte[] data)
        {
            return null;
        }
    }
}
