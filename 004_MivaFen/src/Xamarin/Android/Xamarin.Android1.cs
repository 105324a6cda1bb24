using System;
using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Encodes digit-only barcode data as codewords, one codeword per digit pair.
    /// 
    /// </summary>
    internal class DeviceSettings : RegistryTable
    {
        /// <summary>
        /// Initializes a new instance of the DeviceSettings class.
        /// 
        /// </summary>
        internal DeviceSettings()
        {
        }

        /// <summary>
        /// Converts the digit data to the barcode raw data.
        /// 
        /// </summary>
        /// <param name="barcodeData">Digit data.</param><returns>
        /// Barcode raw data.
        /// </returns><exception cref="T:MivaFen.Graphics.PdfBarcodeException">The barcode data is not valid. Only digits are supported.</exception>
        internal override byte[] ConnectForm(byte[] barcodeData)
        {
            if (barcodeData == null)
                return null;
            byte[] digits = barcodeData;
            // An odd-length input gets a leading '0', so "123" encodes as "0123" and yields two
            // codewords.
            if (digits.Length % 2 == 1)
            {
                digits = new byte[barcodeData.Length + 1];
                digits[0] = (byte) 48;
                Array.Copy((Array) barcodeData, 0, (Array) digits, 1, barcodeData.Length);
            }
            byte[] result = new byte[digits.Length / 2];
            for (int index = 0; index < result.Length; ++index)
            {
                // The reported index is into the padded array, so with odd input it is one past
                // the position in the caller's data.
                if ((int) digits[2 * index] < 48 || (int) digits[2 * index] > 57)
                    throw new PdfBarcodeException(TextFileStack.ShowDomain(28234) + (2 * index).ToString());
                if ((int) digits[2 * index + 1] < 48 || (int) digits[2 * index + 1] > 57)
                    throw new PdfBarcodeException(TextFileStack.ShowDomain(28234) + (2 * index + 1).ToString());
                // Example: "95" gives 9*10 + 5 + 130 = 225.
                result[index] = (byte) (((int) digits[2 * index] - 48) * 10 + ((int) digits[2 * index + 1] - 48) + 130);
            }
            return result;
        }

        /// <summary>
        /// Gets the number of codewords the digit data is encoded into.
        /// 
        /// </summary>
        /// <param name="barcodeData">Digit data.</param><returns>
        /// Encoded data length, or int.MaxValue when the data holds a non-digit.
        /// </returns>
        internal override int ShowDomain(byte[] barcodeData)
        {
            if (barcodeData == null)
                return base.ShowDomain(barcodeData);
            // Rounds up to match the leading pad in ConnectForm: five digits give three codewords.
            int length = (barcodeData.Length + 1) / 2;
            for (int index = 0; index < barcodeData.Length; ++index)
            {
                if ((int) barcodeData[index] < 48 || (int) barcodeData[index] > 57)
                {
                    // int.MaxValue marks data this encoder cannot take, so any length comparison
                    // rejects it.
                    length = int.MaxValue;
                    break;
                }
            }
            return length;
        }
    }
}
