using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Computes Reed-Solomon error correction codewords.
    ///
    /// </summary>
    internal class MenuItemToken
    {
        /// <summary>
        /// Initializes the new instance of the MenuItemToken.
        ///
        /// </summary>
        protected MenuItemToken()
        {
        }

        private static int Multiply(int left, int right, int[] logTable, int[] expTable, int fieldSize)
        {
            if (left == 0 || right == 0)
                return 0;
            // Log-domain product: adding exponents modulo fieldSize - 1 wraps around the
            // multiplicative group. Zero operands are handled above because zero has no logarithm.
            return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
        }

        /// <summary>
        /// Gets the RS error correction codewords of the whole data.
        ///
        /// </summary>
        /// <param name="barcodeData">The barcode data.</param><param name="correctionCount">The number of error correction codewords.</param><param name="fieldSize">The Galois field size.</param><param name="primitive">The Galois field primitive polynomial.</param><returns>
        /// The RS error correction codewords.
        /// </returns>
        public static byte[] ShowDomain(byte[] barcodeData, int correctionCount, int fieldSize, int primitive)
        {
            // Encodes the whole array; a null array throws here on reading Length.
            return MenuItemToken.ShowDomain(barcodeData, barcodeData.Length, correctionCount, fieldSize, primitive);
        }

        /// <summary>
        /// Gets the RS error correction codewords of the first data codewords.
        ///
        /// </summary>
        /// <param name="barcodeData">The barcode data.</param><param name="dataCount">The number of data codewords to encode.</param><param name="correctionCount">The number of error correction codewords.</param><param name="fieldSize">The Galois field size.</param><param name="primitive">The Galois field primitive polynomial.</param><returns>
        /// The RS error correction codewords.
        /// </returns>
        public static byte[] ShowDomain(byte[] barcodeData, int dataCount, int correctionCount, int fieldSize, int primitive)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            // Slot zero has no true logarithm; Multiply never reads it because zero operands
            // return early.
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            for (i = 1; i < fieldSize; ++i)
            {
                // Doubling, then reducing by the primitive polynomial once it overflows the field,
                // builds successive powers of 2. This requires fieldSize to be a power of two and
                // primitive to include that top bit, or indices leave the table.
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                    expTable[i] = expTable[i] ^ primitive;
                logTable[expTable[i]] = i;
            }
            int[] generator = new int[correctionCount + 1];
            generator[0] = 1;
            for (i = 1; i <= correctionCount; ++i)
                generator[i] = 0;
            // Builds the generator polynomial as the product of (x - 2^i) for i from 1 to
            // correctionCount; subtraction is XOR in this field.
            for (i = 1; i <= correctionCount; ++i)
            {
                generator[i] = generator[i - 1];
                for (j = i - 1; j >= 1; --j)
                    generator[j] = generator[j - 1] ^ MenuItemToken.Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                generator[0] = MenuItemToken.Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }
            // One slot more than correctionCount is allocated so the shift reads correction[j + 1]
            // without bounds checks. The last slot stays zero and is returned with the rest.
            byte[] correction = new byte[correctionCount + 1];
            for (i = 0; i < dataCount; ++i)
            {
                // LFSR division: each data codeword is folded into the leading remainder term,
                // then the remainder shifts down by one.
                feedback = (int) correction[0] ^ (int) barcodeData[i];
                for (j = 0; j < correctionCount; ++j)
                    correction[j] = (byte) ((uint) correction[j + 1] ^ (uint) MenuItemToken.Multiply(feedback, generator[correctionCount - j - 1], logTable, expTable, fieldSize));
            }
            return correction;
        }

        /// <summary>
        /// Gets the RS error correction codewords of the first data codewords.
        ///
        /// </summary>
        /// <param name="barcodeData">The barcode data.</param><param name="dataCount">The number of data codewords to encode.</param><param name="correctionCount">The number of error correction codewords.</param><param name="fieldSize">The Galois field size.</param><param name="primitive">The Galois field primitive polynomial.</param><returns>
        /// The RS error correction codewords.
        /// </returns>
        public static short[] ShowDomain(short[] barcodeData, int dataCount, int correctionCount, int fieldSize, int primitive)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            for (i = 1; i < fieldSize; ++i)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                    expTable[i] = expTable[i] ^ primitive;
                logTable[expTable[i]] = i;
            }
            int[] generator = new int[correctionCount + 1];
            generator[0] = 1;
            for (i = 1; i <= correctionCount; ++i)
                generator[i] = 0;
            for (i = 1; i <= correctionCount; ++i)
            {
                generator[i] = generator[i - 1];
                for (j = i - 1; j >= 1; --j)
                    generator[j] = generator[j - 1] ^ MenuItemToken.Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                generator[0] = MenuItemToken.Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }
            // The short variant serves fields wider than 256 entries; results must still fit in a
            // short.
            short[] correction = new short[correctionCount + 1];
            for (i = 0; i < dataCount; ++i)
            {
                // barcodeData must hold at least dataCount entries; extra entries are ignored.
                feedback = (int) correction[0] ^ (int) barcodeData[i];
                for (j = 0; j < correctionCount; ++j)
                    correction[j] = (short) ((int) correction[j + 1] ^ MenuItemToken.Multiply(feedback, generator[correctionCount - j - 1], logTable, expTable, fieldSize));
            }
            return correction;
        }
    }
}
