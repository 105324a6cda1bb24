/*
 * Computes Reed-Solomon check symbols. Each call builds antilog and log tables from the polynomial
 * and multiplies out a generator with roots α^1 to α^eccLength. It then feeds the data through a
 * shift register, which leaves the remainder of dividing by that generator. Nothing is cached
 * between calls, and the short[] overload repeats the same steps for wider symbols.
 */
namespace MivaFen.Uwp
{
    // Reed-Solomon error correction code generator over GF(2^m).
    internal class AspectSerializer
    {
        /// <summary>
        /// Only reachable from derived classes; every member is static.
        /// </summary>
        protected AspectSerializer()
        {
        }

        // Multiplies two field elements using the log and antilog tables.
        private static int GfMultiply(int left, int right,
                                      int[] logTable, int[] expTable, int fieldSize)
        {
            // Zero has no logarithm, so it is returned before any table lookup.
            if (left == 0 || right == 0)
                return 0;

            // Adds the logarithms modulo fieldSize - 1, e.g. fieldSize 256 with logs 200 and 100
            // gives expTable[45].
            return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
        }

        /// <summary>Computes the error correction codes for the whole data array.</summary>
        public static byte[] LoadDrive(byte[] data, int eccLength, int fieldSize, int polynomial)
        {
            return LoadDrive(data, data.Length, eccLength, fieldSize, polynomial);
        }

        // Computes the error correction codes for the first dataLength bytes of data.
        public static byte[] LoadDrive(byte[] data, int dataLength, int eccLength,
                                       int fieldSize, int polynomial)
        {
            int i, j, feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            i = 1;
            while (i < fieldSize)
            {
                // Doubling multiplies by the element 2. Once the value reaches fieldSize it is
                // reduced by XOR with the polynomial, e.g. fieldSize 256 and polynomial 285 turn
                // 128 * 2 = 256 into 29.
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] ^= polynomial;
                }
                logTable[expTable[i]] = i;
                i++;
            }
            // Coefficients are indexed by degree, so generator[eccLength] ends up as the leading
            // 1.
            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            i = 1;
            while (i <= eccLength)
            {
                generator[i] = 0;
                i++;
            }
            i = 1;
            while (i <= eccLength)
            {
                // Multiplies by (x + α^i) in place, top down, so each old coefficient is read
                // before it is replaced; eccLength 1 gives [2, 1], i.e. x + 2.
                generator[i] = generator[i - 1];
                j = i - 1;
                while (j >= 1)
                {
                    generator[j] = generator[j - 1] ^ GfMultiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                    j--;
                }
                generator[0] = GfMultiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                i++;
            }
            // The extra last slot is never written, so it stays zero and is what shifts into the
            // top of the register.
            byte[] ecc = new byte[eccLength + 1];
            i = 0;
            while (i < dataLength)
            {
                // The generator's leading 1 is implied here instead of being read from
                // generator[eccLength].
                feedback = ecc[0] ^ data[i];
                j = 0;
                while (j < eccLength)
                {
                    // Shifts the register toward index 0 while adding feedback times the generator
                    // coefficients from high to low; e.g. eccLength 1 and data {5} give feedback
                    // 5, ecc[0] = 5 * 2 = 10, result {10, 0}.
                    ecc[j] = (byte)(ecc[j + 1] ^ GfMultiply(feedback, generator[eccLength - j - 1], logTable, expTable, fieldSize));
                    j++;
                }
                i++;
            }
            return ecc;
        }

        // Same algorithm for 16-bit symbols.
        public static short[] LoadDrive(short[] data, int dataLength, int eccLength,
                                        int fieldSize, int polynomial)
        {
            int i, j, feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            i = 1;
            while (i < fieldSize)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] ^= polynomial;
                }
                logTable[expTable[i]] = i;
                i++;
            }
            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            i = 1;
            while (i <= eccLength)
            {
                generator[i] = 0;
                i++;
            }
            i = 1;
            while (i <= eccLength)
            {
                generator[i] = generator[i - 1];
                j = i - 1;
                while (j >= 1)
                {
                    generator[j] = generator[j - 1] ^ GfMultiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                    j--;
                }
                generator[0] = GfMultiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                i++;
            }
            short[] ecc = new short[eccLength + 1];
            i = 0;
            while (i < dataLength)
            {
                feedback = ecc[0] ^ data[i];
                j = 0;
                while (j < eccLength)
                {
                    ecc[j] = (short)(ecc[j + 1] ^ GfMultiply(feedback, generator[eccLength - j - 1], logTable, expTable, fieldSize));
                    j++;
                }
                i++;
            }
            return ecc;
        }

    }
}
