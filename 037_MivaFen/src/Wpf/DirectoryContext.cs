namespace MivaFen.Wpf
{
    /// <summary>
    /// Provides Reed–Solomon error correction computations over a Galois field.
    /// </summary>
    internal class DirectoryContext
    {
        /// <summary>
        /// Only static members are used; the protected constructor blocks direct creation but still
        /// allows subclasses.
        /// </summary>
        protected DirectoryContext()
        {
        }

        /// <summary>
        /// Multiplies two field elements: antilog(log(x) + log(y))
        /// </summary>
        /// <param name="x">First field element.</param>
        /// <param name="y">Second field element.</param>
        /// <returns>antilog(log(x)+log(y))</returns>
        private static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize)
        {
            // Zero has no logarithm, so any product with zero is zero and logTable[0] is never
            // read here.
            if (x == 0 || y == 0)
            {
                return 0;
            }
            // Powers of the generator repeat every fieldSize - 1 steps, so the summed logs wrap.
            // With fieldSize 256, logs 200 and 100 give expTable[300 % 255], which is
            // expTable[45].
            return expTable[(logTable[x] + logTable[y])%(fieldSize - 1)];
        }

        /// <summary>
        /// Generates the error correction codewords for all the specified data.
        /// </summary>
        /// <param name="data">Data codewords.</param>
        /// <param name="eccLength">Number of error correction codewords.</param>
        /// <param name="fieldSize">Size of the Galois field.</param>
        /// <param name="polynomial">Primitive polynomial of the field.</param>
        /// <returns>The error correction codewords.</returns>
        public static byte[] TestPartition(byte[] data, int eccLength, int fieldSize, int polynomial)
        {
            // Uses every element of data.
            return TestPartition(data, data.Length, eccLength, fieldSize, polynomial);
        }

        /// <summary>
        /// Generates the error correction codewords for the specified data.
        /// </summary>
        /// <param name="data">Data codewords.</param>
        /// <param name="dataLength">Number of data codewords to use.</param>
        /// <param name="eccLength">Number of error correction codewords.</param>
        /// <param name="fieldSize">Size of the Galois field.</param>
        /// <param name="polynomial">Primitive polynomial of the field.</param>
        /// <returns>The error correction codewords.</returns>
        public static byte[] TestPartition(byte[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
        {
            // Each data value must be below fieldSize, because a larger feedback indexes past
            // logTable and throws. A dataLength beyond data.Length also throws.
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            int i = 1;
            for (; i < fieldSize; i++)
            {
                // Doubling multiplies by the field element 2. Once the value reaches fieldSize,
                // the XOR must clear that top bit, so polynomial has to include the fieldSize bit.
                expTable[i] = expTable[i - 1]*2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] = expTable[i] ^ polynomial;
                }
                // With a primitive polynomial the last step wraps back to 1, so logTable[1] ends
                // as fieldSize - 1, which the modulo in Multiply treats as 0.
                logTable[expTable[i]] = i;
            }

            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            i = 1;
            for (; i <= eccLength; i++)
            {
                generator[i] = 0;
            }

            i = 1;

            // Builds the product of (x - α^i) for i = 1..eccLength. generator[k] is the
            // coefficient of x^k, and generator[eccLength] stays 1.
            for (; i <= eccLength; i++)
            {
                generator[i] = generator[i - 1];
                // Runs downward so that each update still reads the previous round's generator[j -
                // 1].
                for (int j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                }
                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            // One entry longer than eccLength. The last entry is never written and stays zero, and
            // it is what shifts into remainder[eccLength - 1].
            byte[] remainder = new byte[eccLength + 1];

            for (i = 0; i < dataLength; i++)
            {
                // Polynomial division as a shift register: each data value is added to the leading
                // remainder term, and the rest shift one place while absorbing feedback times the
                // generator.
                int feedback = remainder[0] ^ data[i];
                for (int k = 0; k < eccLength; k++)
                {
                    // Products stay below fieldSize, so the cast keeps the value whenever
                    // fieldSize is at most 256.
                    remainder[k] = (byte) (remainder[k + 1] ^ Multiply(feedback, generator[eccLength - k - 1], logTable, expTable, fieldSize));
                }
            }

            return remainder;
        }

        /// <summary>
        /// Generates the error correction codewords for the specified data.
        /// </summary>
        /// <param name="data">Data codewords.</param>
        /// <param name="dataLength">Number of data codewords to use.</param>
        /// <param name="eccLength">Number of error correction codewords.</param>
        /// <param name="fieldSize">Size of the Galois field.</param>
        /// <param name="polynomial">Primitive polynomial of the field.</param>
        /// <returns>The error correction codewords.</returns>
        public static short[] TestPartition(short[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
        {
            // Same algorithm as the byte overload, for fields whose elements do not fit a byte. A
            // negative data value makes feedback negative and throws.
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            int i = 1;
            for (; i < fieldSize; i++)
            {
                expTable[i] = expTable[i - 1]*2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] = expTable[i] ^ polynomial;
                }
                logTable[expTable[i]] = i;
            }
            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            i = 1;
            for (; i <= eccLength; i++)
            {
                generator[i] = 0;
            }

            i = 1;

            for (; i <= eccLength; i++)
            {
                generator[i] = generator[i - 1];
                for (int j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                }
                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            short[] remainder = new short[eccLength + 1];

            for (i = 0; i < dataLength; i++)
            {
                int feedback = remainder[0] ^ data[i];
                for (int k = 0; k < eccLength; k++)
                {
                    remainder[k] = (short) (remainder[k + 1] ^ Multiply(feedback, generator[eccLength - k - 1], logTable, expTable, fieldSize));
                }
            }

            return remainder;
        }
    }
}
