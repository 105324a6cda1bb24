/*
 * Packs a string of ASCII digits into Data Matrix codewords, two digits per codeword as 130 plus
 * their two-digit value. An odd final digit becomes its ASCII code plus 1 at the end. Any
 * non-digit throws with its 0-based position, and null input returns null.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    internal class DataMatrixDigitPairEncoder : DataMatrixEncoder
    {
        internal DataMatrixDigitPairEncoder()
        {
        }

        internal override byte[] Encode(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            byte[] inputBytes = data;
            
            // One codeword per digit pair, plus one for a trailing single digit: 5 digits give 3
            // codewords.
            byte[] result = new byte[(inputBytes.Length + 1) / 2];

            if (inputBytes.Length % 2 == 1)
            {
                int last = inputBytes.Length - 1;

                if ((inputBytes[last] < 48) || (inputBytes[last] > 57))
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + last.ToString());
                }

                // A trailing '7' (55) becomes 56.
                result[result.Length - 1] = (byte)(inputBytes[last] + 1);
            }

            for (int i = 0; i < inputBytes.Length / 2; i ++)
            {
                if ((inputBytes[2 * i] < 48) || (inputBytes[2 * i] > 57))
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i).ToString());
                }

                if ((inputBytes[2 * i + 1] < 48) || (inputBytes[2 * i + 1] > 57))
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1).ToString());
                }

                // The pair "47" becomes 130 + 47 = 177.
                result[i] = (byte)((inputBytes[2 * i] - 48) * 10 + (inputBytes[2 * i + 1] - 48) + 130); 
            }

            return result;
        }
    }
}
