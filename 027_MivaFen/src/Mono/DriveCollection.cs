/*
 * Packs a string of ASCII decimal digits two per byte, adding 130 to each pair's 0–99 value.
 */
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    internal class DriveCollection : MenuAttribute
    {
        internal DriveCollection()
        {
        }

        internal override byte[] BatchBuildLine(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            byte[] digits = data;
            // An odd count gets a leading ASCII '0' so digits pair up; "123" becomes "0123".
            if (digits.Length % 2 == 1)
            {
                digits = new byte[data.Length + 1];
                digits[0] = 48;
                System.Array.Copy(data, 0, digits, 1, data.Length);
            }

            byte[] result = new byte[digits.Length / 2];

            for (int i = 0; i < result.Length; i++)
            {
                // The index in the message refers to the padded array, so it is one higher than
                // the caller's position when padding occurred.
                if (digits[2 * i] < 48 || digits[2 * i] > 57)
                {
                    throw new PdfBarcodeException(OutlineManager.ExitXmlFile(27787) + (2 * i).ToString());
                }

                if (digits[2 * i + 1] < 48 || digits[2 * i + 1] > 57)
                {
                    throw new PdfBarcodeException(OutlineManager.ExitXmlFile(27787) + (2 * i + 1).ToString());
                }

                // Each pair maps into 130–229; for "0123", pairs 01 and 23 give 131 and 153.
                result[i] = (byte)((digits[2 * i] - 48) * 10 + (digits[2 * i + 1] - 48) + 130);
            }

            return result;
        }
    }
}
