/*
 * Encodes bytes as a Data Matrix Base 256 segment: latch codeword 231, a length field, then the
 * data. Every byte after the latch then gets the 255-state randomising.
 */
using System;

namespace MivaFen.Wpf
{
    internal class DataMatrixBase256Encoder : DataMatrixEncoder
    {
        internal DataMatrixBase256Encoder()
        {
        }

        private byte Randomize255(int x, int y)
        {
            // For position y the addend is 149 * (y + 1) mod 255, plus 1. At y 1 that is 44, so a
            // length byte of 5 becomes 49; sums above 255 wrap by subtracting 256.
            int array_index = (int)(149 * (y + 1) % 255) + 1; //[1..255]
            int bytes_res = x + array_index;
            if (bytes_res <= 255)
            {
                return (byte)(bytes_res);
            }
            else
            {
                return (byte)(bytes_res - 256);
            }
        }

        internal override byte[] Encode(byte[] input)
        {
            if (input == null)
            {
                return null;
            }

            int lw = 1;

            if (input.Length > 249)
            {
                lw++;
            }

            byte[] output = new byte[1 + lw + input.Length];

            output[0] = 231;

            // Lengths over 249 use two bytes: 300 is written as 250 then 50.
            if (input.Length <= 249)
            {
                output[1] = (byte)(input.Length);
            }
            else
            {
                output[1] = (byte)((input.Length) / 250 + 249);
                output[2] = (byte)((input.Length) % 250);
            }

            Array.Copy(input, 0, output, 1 + lw, input.Length);

            // Index 0, the latch, is not randomised; positions are counted from the start of this
            // array.
            for (int i = 1; i < output.Length; i++)
            {
                output[i] = this.Randomize255(output[i], i);
            }

            return output;

        }
        internal override int GetEncodedLength(byte[] input)
        {
            if (input == null)
            {
                return base.GetEncodedLength(input);
            }

            int lw = 1;

            if (input.Length > 249)
            {
                lw++;
            }

            return 1 + lw + input.Length;
        }
    }
}
