/*
 * Computes Reed–Solomon style check symbols. Each ListMethod overload builds log and antilog
 * tables for a binary extension field from the given primitive polynomial. It then multiplies out
 * a generator polynomial whose roots are the first eccLength powers of the generator element, and
 * divides the data by it through a shift register. PublishDevice is the shared field multiplier.
 * The byte and short overloads run the same algorithm and differ only in the symbol type they read
 * and return.
 */
namespace MivaFen.Xamarin.Android
{
    internal class BitmapList
    {
        protected BitmapList() { }

        /// <summary>
        /// Multiplies two field elements by adding their logarithms modulo fieldSize−1, so with
        /// fieldSize 256 the sum is taken mod 255. Zero operands return 0 early, so logTable[0] is
        /// never read here.
        /// </summary>
        private static int PublishDevice(int left, int right, int[] logTable, int[] expTable, int fieldSize)
        {
            if (left == 0 || right == 0)
            {
                return 0;
            }

            return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
        }

        public static byte[] ListMethod(byte[] data, int eccLength, int fieldSize, int primitivePolynomial)
        {
            // Encodes the whole array.
            return ListMethod(data, data.Length, eccLength, fieldSize, primitivePolynomial);
        }

        public static byte[] ListMethod(byte[] data, int dataLength, int eccLength, int fieldSize, int primitivePolynomial)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            // Placeholder for the log of zero, which has no logarithm; PublishDevice never reaches
            // this entry.
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            // Doubles the previous power and reduces it by XOR with the polynomial when it
            // overflows the field. With a primitive polynomial the last power returns to 1, so
            // logTable[1] ends as fieldSize−1, which the modulo in PublishDevice treats as 0.
            for (i = 1; i < fieldSize; i++)
            {
                expTable[i] = expTable[i - 1] * 2;

                if (expTable[i] >= fieldSize)
                {
                    expTable[i] = expTable[i] ^ primitivePolynomial;
                }

                logTable[expTable[i]] = i;
            }

            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            for (i = 1; i <= eccLength; i++)
            {
                generator[i] = 0;
            }

            // Multiplies the generator by (x + α^i) for i = 1..eccLength, where addition is XOR.
            // generator[k] holds the coefficient of x^k, so eccLength=1 gives [α, 1].
            for (i = 1; i <= eccLength; i++)
            {
                generator[i] = generator[i - 1];
                for (j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ PublishDevice(generator[j], expTable[i], logTable, expTable, fieldSize);
                }
                generator[0] = PublishDevice(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            // One extra slot beyond eccLength is never written. It makes ecc[j+1] read zero at the
            // top of the shift, and the returned array always ends with a zero entry.
            byte[] ecc = new byte[eccLength + 1];

            for (i = 0; i < dataLength; i++)
            {
                // The data symbol XORed with the leading remainder term is fed back into every
                // stage while the register shifts down by one.
                feedback = ecc[0] ^ data[i];
                for (j = 0; j < eccLength; j++)
                {
                    ecc[j] = (byte)(ecc[j + 1] ^ PublishDevice(feedback, generator[eccLength - j - 1], logTable, expTable, fieldSize));
                }
            }

            return ecc;
        }

        public static short[] ListMethod(short[] data, int dataLength, int eccLength, int fieldSize, int primitivePolynomial)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            for (i = 1; i < fieldSize; i++)
            {
                expTable[i] = expTable[i - 1] * 2;

                if (expTable[i] >= fieldSize)
                {
                    expTable[i] = expTable[i] ^ primitivePolynomial;
                }

                logTable[expTable[i]] = i;
            }

            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            for (i = 1; i <= eccLength; i++)
            {
                generator[i] = 0;
            }

            for (i = 1; i <= eccLength; i++)
            {
                generator[i] = generator[i - 1];
                for (j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ PublishDevice(generator[j], expTable[i], logTable, expTable, fieldSize);
                }
                generator[0] = PublishDevice(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            // Same register as the byte overload; the short element type holds symbols of fields
            // wider than 8 bits.
            short[] ecc = new short[eccLength + 1];

            for (i = 0; i < dataLength; i++)
            {
                feedback = ecc[0] ^ data[i];
                for (j = 0; j < eccLength; j++)
                {
                    ecc[j] = (short)(ecc[j + 1] ^ PublishDevice(feedback, generator[eccLength - j - 1], logTable, expTable, fieldSize));
                }
            }

            return ecc;
        }
    }
}
