/*
 * Packs a run of decimal digit bytes into one codeword per digit pair for DataMatrix numeric
 * encoding. Any non-digit byte raises PdfBarcodeException.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class FileHelper:AssistantSet
    {
        internal FileHelper()
        {
        }

        internal override byte[] DisableNode(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            byte[] digits = data;
            // An odd count gets a leading 48 so that digits pair from the left: "123" becomes
            // "0123".
            if (digits.Length % 2 == 1)
            {
                digits = new byte[data.Length + 1];
                digits[0] = 48;
                System.Array.Copy(data, 0, digits, 1, data.Length);
            }
            byte[] encoded = new byte[digits.Length / 2];
            for (int i = 0; i < encoded.Length; i++)
            {
                // The reported position is an index into the padded array, so after odd-length
                // padding it is one more than the index in the input.
                if (digits[2 * i] < 48 || digits[2 * i] > 57)
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i).ToString());
                }
                if (digits[2 * i + 1] < 48 || digits[2 * i + 1] > 57)
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1).ToString());
                }
                // Each pair becomes its two-digit value plus 130. For "0123", the first pair gives
                // 0 * 10 + 1 + 130 = 131 and the second gives 23 + 130 = 153.
                encoded[i] = (byte)((digits[2 * i] - 48) * 10 + (digits[2 * i + 1] - 48) + 130);
            }
            return encoded;
        }
    }
}
