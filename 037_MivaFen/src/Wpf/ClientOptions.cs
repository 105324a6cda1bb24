/*
 * Computes Reed-Solomon check symbols over a binary field with fieldSize elements. Each encoding
 * overload builds exponent and logarithm tables from the polynomial, multiplies out a generator
 * with roots at 2^1 through 2^eccLength, then divides the data by that generator in a shift
 * register. Multiply forms every field product from those tables. Nothing is cached, so each call
 * rebuilds everything.
 */
namespace MivaFen.Wpf
{
    internal class ClientOptions
    {
        protected ClientOptions()
        {
        }

        /// <summary>
        /// Adds the logarithms modulo fieldSize - 1 and looks the sum up in expTable; zero has no
        /// logarithm, hence the early return. With fieldSize 256 and polynomial 285, Multiply(2,
        /// 128) adds logs 1 and 7 to get 8, and expTable[8] is 29.
        /// </summary>
        static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize)
        {
            if (x == 0 || y == 0)
                {
                    return 0;
                }

            int exponent = (logTable[x] + logTable[y]) % (fieldSize - 1);
            int product = expTable[exponent]; 
            return product;
        }


        public static byte[] RegisterTemplate(byte[] data, int eccLength, int fieldSize, int polynomial)
        {
            // Encodes the whole array by passing data.Length as the count.
            return RegisterTemplate(data, data.Length, eccLength, fieldSize, polynomial);
        }

        /// <summary>
        /// Only the first dataLength symbols are encoded. Each symbol must be below fieldSize,
        /// because the feedback value indexes logTable inside Multiply.
        /// </summary>
        public static byte[] RegisterTemplate(byte[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
        {
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            
            for (int i = 1; i < fieldSize; i++)
                {
                    // Doubling multiplies by 2. When the result reaches fieldSize, XOR with the
                    // polynomial, which must include that top bit, brings it back into range; for
                    // example, 256 ^ 285 = 29.
                    expTable[i] = (2 * expTable[i - 1]);
                    if (expTable[i] >= fieldSize)
                        {
                            expTable[i] = (expTable[i] ^ polynomial);
                        }

                    logTable[expTable[i]] = i;
                }

            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            
            for (int i = 1; i <= eccLength; i++)
                {
                    generator[i] = 0;
                }
            
            // Multiplies the generator in place by (x + 2^i), storing coefficients lowest degree
            // first. With eccLength 2 in the 285 field the coefficients go from [2, 1] to [8, 6,
            // 1], which is (x + 2)(x + 4).
            for (int i = 1; i <= eccLength; i++)
                {
                    generator[i] = generator[i - 1];
                    // Runs downward so that each generator[n - 1] read still holds its value from
                    // before this round.
                    for (int n = i - 1; n >= 1; n--)
                        {
                            generator[n] = generator[n - 1] ^ Multiply(generator[n], expTable[i], logTable, expTable, fieldSize);
                        }
                    generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                }

            // The extra last slot is never written, so it shifts a 0 in on every step and the
            // returned array ends with 0.
            byte[] ecc = new byte[eccLength + 1];

            for (int i = 0; i < dataLength; i++)
                {
                    // Each data symbol is combined with the leading remainder symbol. If
                    // dataLength is 0, the result is all zeros.
                    int feedback = ecc[0] ^ data[i];
                    for (int n = 0; n < eccLength; n++)
                        {
                            // The byte cast keeps values intact only while fieldSize is at most
                            // 256.
                            ecc[n] = (byte)(ecc[n + 1] ^ Multiply(feedback, generator[eccLength - n - 1], logTable, expTable, fieldSize));
                        }
                }
            return ecc;
        }

        /// <summary>
        /// Follows the same steps as the byte version, but short entries can hold symbols of fields
        /// wider than eight bits.
        /// </summary>
        public static short[] RegisterTemplate(short[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
        {
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            for (int i = 1; i < fieldSize; i++)
                {
                    expTable[i] = (2 * expTable[i - 1]);
                    if (expTable[i] >= fieldSize)
                        {
                            expTable[i] = (expTable[i] ^ polynomial);
                        }

                    logTable[expTable[i]] = i;
                }

            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            
            for (int i = 1; i <= eccLength; i++)
                {
                    generator[i] = 0;
                }

            for (int i = 1; i <= eccLength; i++)
                {
                    generator[i] = generator[i - 1];
                    for (int n = i - 1; n >= 1; n--)
                        {
                            generator[n] = generator[n - 1] ^ Multiply(generator[n], expTable[i], logTable, expTable, fieldSize);
                        }
                    generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                }
            
            short[] ecc = new short[eccLength + 1];

            for (int i = 0; i < dataLength; i++)
                {
                    int feedback = ecc[0] ^ data[i];
                    for (int n = 0; n < eccLength; n++)
                        {
                            // Values stay intact in a short while fieldSize is at most 32768.
                            ecc[n] = (short)(ecc[n + 1] ^ Multiply(feedback, generator[eccLength - n - 1], logTable, expTable, fieldSize));
                        }
                }
            return ecc;
        }

    }
} 
