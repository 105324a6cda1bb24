/*
 * Encodes bytes as Data Matrix ASCII codewords. GetEncodedLength returns the count Encode would
 * produce under the same rules, without writing anything.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class DataMatrixAsciiEncoder : DataMatrixEncoder
    {
        internal DataMatrixAsciiEncoder()
        {
        }
        internal override byte[] Encode(byte[] input)
        {
            if (input == null)
            {
                return null;
            }

            MemoryStream ms = new MemoryStream();
            for (int i = 0; i < input.Length; i++)
            {
          // Values below 127 take one codeword, value + 1; 127 and above take codeword 235
          // followed by value - 128 + 1.
          if ((ushort)input[i] < 127)
          {
              bool zeroMore = false;
              // Two adjacent digits pack into one codeword, 130 plus their two-digit number: "123"
              // gives 142 for "12", then 52 for the lone "3".
              if ((ushort)input[i] >= '0' && (ushort)input[i] <= '9' && i + 1 < input.Length && (ushort)input[i + 1] >= '0' && (ushort)input[i + 1] <= '9')
              {
            byte b = (byte)(130 + ((ushort)input[i] - '0') * 10 + ((ushort)input[i + 1] - '0'));
            ms.WriteByte(b);
            // Skips the second digit, which is already packed.
            i++;
            zeroMore = true;
              }
              if (!zeroMore)
              {
            ms.WriteByte((byte)((ushort)input[i] + 1));
              }
          }
          else
          {
              ms.WriteByte((byte)(235));
              ms.WriteByte((byte)((ushort)input[i] - 128 + 1));
          }
            }

            return ms.ToArray();
        }
        internal override int GetEncodedLength(byte[] input)
        {
            // Null input defers to the base, which returns Int32.MaxValue.
            if (input == null)
            {
                return base.GetEncodedLength(input);
            }

            int data_length = 0;
            for (int i = 0; i < input.Length; i++)
            {
          if ((ushort)input[i] < 127)
          {
              bool zeroMore = false;
              if ((ushort)input[i] >= '0' && (ushort)input[i] <= '9' && i + 1 < input.Length && (ushort)input[i + 1] >= '0' && (ushort)input[i + 1] <= '9')
              {
            // Follows the same rules as Encode so that the two counts agree.
            data_length++;
            i++;
            zeroMore = true;
              }
              if (!zeroMore)
              {
            data_length++;
              }
          }
          else
          {
              data_length += 2;
          }
            }

            return data_length;
        }

    }
}
