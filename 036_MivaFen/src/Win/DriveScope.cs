/*
 * Computes Reed-Solomon style error-correction words over a finite field of fieldSize elements.
 * Each OpenNode overload builds power and logarithm tables from primitive, then forms a generator
 * polynomial whose roots are the field powers 1 to eccCount. It divides the data by that
 * polynomial and returns the remainder. Multiply does the field multiplication through the tables,
 * and the byte and short overloads differ only in element width.
 */
namespace MivaFen.Win
{
    class DriveScope
    {
        #region Constructors
        protected DriveScope()
        { }
        #endregion
        static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize)
        {
            if (x == 0 || y == 0)
            {
                return 0;
            }
            // Nonzero elements repeat with period fieldSize - 1, so logarithm sums wrap modulo
            // that value; zero is handled first because it has no logarithm.
            return expTable[(logTable[x] + logTable[y]) % (fieldSize - 1)];
        }
        #region Error correction
        public static byte[] OpenNode(byte[] data, int eccCount, int fieldSize, int primitive)
        {
            // Encodes the whole array.
            return OpenNode(data, data.Length, eccCount, fieldSize, primitive);
        }
        public static byte[] OpenNode(byte[] data, int dataLength, int eccCount, int fieldSize, int primitive)
        {
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];

            // Placeholder logarithm for zero, which Multiply never reads. When primitive is a
            // primitive polynomial, the powers return to 1 on the last step, so logTable[1] ends
            // as fieldSize - 1, the same as 0 under Multiply's modulo.
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            for (int i = 1; i < fieldSize; ++i)
            {
                expTable[i] = expTable[i - 1] * 2;

                // Doubling multiplies by the field generator, and values that leave the field are
                // reduced by XOR with primitive; e.g. with fieldSize 256 and primitive 285, 128 *
                // 2 = 256 and 256 ^ 285 = 29.
                if (expTable[i] >= fieldSize) expTable[i] = expTable[i] ^ primitive;

                logTable[expTable[i]] = i;
            }

            int[] generator = new int[eccCount + 1];

            generator[0] = 1;

            for (int i = 1; i <= eccCount; i++) generator[i] = 0;

            int j;

            // Multiplies the polynomial in place by (x + expTable[i]), with generator[k] holding
            // the coefficient of x^k; when the loop ends, generator[eccCount] is 1.
            for (int i = 1; i <= eccCount; ++i)
            {
                generator[i] = generator[i - 1];

                for (j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                }

                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            byte[] remainder = new byte[eccCount + 1];

            // Shift-register division: feedback combines the top remainder word with the next data
            // word, the remainder shifts toward index 0, and feedback times each lower generator
            // coefficient is added in. Entry eccCount is never written, so it stays 0 and supplies
            // the zero that is shifted in; the returned array therefore has eccCount + 1 entries,
            // and the last one is always 0.
            for (int i = 0; i < dataLength; i++)
            {
                var feedback = remainder[0] ^ data[i];

                for (j = 0; j < eccCount; j++)
                {
                    // The byte cast keeps only the low 8 bits, so this overload needs field values
                    // below 256.
                    remainder[j] = (byte)(remainder[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
                }
            }

            return remainder;
        }
        /// <summary>
        /// Runs the same algorithm with 16-bit elements.
        /// </summary>
        public static short[] OpenNode(short[] data, int dataLength, int eccCount, int fieldSize, int primitive)
        {
            var logTable = new int[fieldSize];
            var expTable = new int[fieldSize];

            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            for (int i = 1; i < fieldSize; ++i)
            {
                expTable[i] = expTable[i - 1] * 2;

                if (expTable[i] >= fieldSize) expTable[i] = expTable[i] ^ primitive;

                logTable[expTable[i]] = i;
            }

            var generator = new int[eccCount + 1];

            generator[0] = 1;

            for (int i = 1; i <= eccCount; i++) generator[i] = 0;

            int j;

            for (int i = 1; i <= eccCount; ++i)
            {
                generator[i] = generator[i - 1];

                for (j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                }

                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            var remainder = new short[eccCount + 1];

            for (int i = 0; i < dataLength; i++)
            {
                var feedback = remainder[0] ^ data[i];

                for (j = 0; j < eccCount; j++)
                {
                    remainder[j] = (short)(remainder[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
                }
            }

            return remainder;
        }
        #endregion
    }
}
