using System.IO;
using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Encodes barcode data as codewords, packing digit pairs and shifting extended characters.
    /// 
    /// </summary>
    internal class MethodAttribute : RegistryTable
    {
        /// <summary>
        /// Initializes a new instance of the MethodAttribute class.
        /// 
        /// </summary>
        internal MethodAttribute()
        {
        }

        /// <summary>
        /// Converts the data to the barcode raw data.
        /// 
        /// </summary>
        /// <param name="barcodeData">Barcode data.</param><returns>
        /// Barcode raw data.
        /// </returns>
        internal override byte[] ConnectForm(byte[] barcodeData)
        {
            // A null input yields null rather than an empty array, so callers must check for null.
            if (barcodeData == null)
                return null;
            MemoryStream memoryStream = new MemoryStream();
            for (int byteIndex = 0; byteIndex < barcodeData.Length; ++byteIndex)
            {
                // Bytes above 127 take the extended path; byte 127 itself stays here
                // because the test is inclusive.
                if ((int) barcodeData[byteIndex] <= (int) sbyte.MaxValue)
                {
                    bool encoded = false;
                    // A digit pair packs into one codeword only when the next byte is also a
                    // digit; a lone trailing digit falls through to the single-byte path.
                    if ((int) barcodeData[byteIndex] >= 48 && (int) barcodeData[byteIndex] <= 57 && byteIndex + 1 < barcodeData.Length && ((int) barcodeData[byteIndex + 1] >= 48 && (int) barcodeData[byteIndex + 1] <= 57))
                    {
                        // Example: "47" gives 130 + 4*10 + 7 = 177, so pairs span 130 to 229.
                        byte codeword = (byte) (130 + ((int) barcodeData[byteIndex] - 48) * 10 + ((int) barcodeData[byteIndex + 1] - 48));
                        memoryStream.WriteByte(codeword);
                        // Skips the second digit of the pair, which is already encoded.
                        ++byteIndex;
                        encoded = true;
                    }
                    if (!encoded)
                        memoryStream.WriteByte((byte) ((int) barcodeData[byteIndex] + 1));
                }
                else
                {
                    // Extended bytes take two codewords: the shift value 235, then the byte less
                    // 128 plus one, so 200 becomes 235, 73.
                    memoryStream.WriteByte((byte) 235);
                    memoryStream.WriteByte((byte) ((int) barcodeData[byteIndex] - 128 + 1));
                }
            }
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Gets the number of codewords the data is encoded into.
        /// 
        /// </summary>
        /// <param name="barcodeData">Barcode data.</param><returns>
        /// Encoded data length.
        /// </returns>
        internal override int ShowDomain(byte[] barcodeData)
        {
            // Must count exactly as ConnectForm encodes: one per digit pair, one per other byte
            // up to 127, two per extended byte.
            if (barcodeData == null)
                return base.ShowDomain(barcodeData);
            int length = 0;
            for (int index = 0; index < barcodeData.Length; ++index)
            {
                if ((int) barcodeData[index] <= (int) sbyte.MaxValue)
                {
                    bool encoded = false;
                    // Same pairing test as ConnectForm with the operands reordered; both must stay
                    // equal or the reported length drifts from the output.
                    if (index + 1 < barcodeData.Length && (int) barcodeData[index] >= 48 && ((int) barcodeData[index] <= 57 && (int) barcodeData[index + 1] >= 48) && (int) barcodeData[index + 1] <= 57)
                    {
                        ++length;
                        ++index;
                        encoded = true;
                    }
                    if (!encoded)
                        ++length;
                }
                else
                    length += 2;
            }
            return length;
        }
    }
}
