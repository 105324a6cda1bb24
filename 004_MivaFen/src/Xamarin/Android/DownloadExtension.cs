/*
 * Computes Reed-Solomon error-correction symbols over a Galois field of fieldSize elements defined
 * by a primitive polynomial, with byte and 16-bit symbol overloads. It also keeps a small
 * read-only pair of a uint and a FormOptions. Each OpenDisk call builds its own log tables and
 * generator polynomial, so calls share no state.
 */
namespace MivaFen.Xamarin.Android
{
    class ProcessSet
    {
        protected ProcessSet()
        {
        }
        /// <summary>
        /// Multiplies two field elements by adding their logs modulo fieldSize - 1. Zero has no
        /// log, so it returns early. With fieldSize 8 and primitive 11, 2 × 6 gives logs 1 + 4 = 5,
        /// and expTable[5] = 7.
        /// </summary>
        private static int Multiply(int left, int right, int[] logTable, int[] expTable, int fieldSize)
        {
            if (left == 0 || right == 0) return 0;
            return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
        }
        public static byte[] OpenDisk(byte[] data, int eccCount, int fieldSize, int primitive)
        {
            return OpenDisk(data, data.Length, eccCount, fieldSize, primitive);
        }
        public static byte[] OpenDisk(byte[] data, int length, int eccCount, int fieldSize, int primitive)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            // Repeated doubling with XOR reduction lists the powers of 2. For fieldSize 8 and
            // primitive 11 they run 1, 2, 4, 3, 6, 7, 5 and then 1. That sets logTable[1] = 7,
            // which the modulo in Multiply treats as 0.
            i = 1;
            while (i < fieldSize)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] = expTable[i] ^ primitive;
                }
                logTable[expTable[i]] = i;
                i++;
            }
            int[] generator = new int[eccCount + 1];
            generator[0] = 1;
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = 0;
                i++;
            }
            // Multiplies the generator by (x + α^i) for each i, storing coefficients lowest degree
            // first, so generator[eccCount] ends as the leading 1. For eccCount 2 the result is
            // α^3 + (α + α^2)x + x^2.
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = generator[i - 1];
                j = i - 1;
                while (j >= 1)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                    j--;
                }
                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                i++;
            }
            // Divides as a shift register: result[0] is the top remainder coefficient and combines
            // with each data symbol to form the feedback. result[eccCount] is never written, so it
            // stays 0 and the symbols are result[0..eccCount-1]. Only the first length data
            // symbols are read.
            byte[] result = new byte[eccCount + 1];
            i = 0;
            while (i < length)
            {
                feedback = (result[0] ^ data[i]);
                j = 0;
                while (j < eccCount)
                {
                    // The cast keeps only the low 8 bits, so this overload fits fields of at most
                    // 256 elements.
                    result[j] = (byte)(result[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
                    j++;
                }
                i++;
            }
            return result;
        }
        /// <summary>
        /// Same steps as the byte overload, but with 16-bit symbols.
        /// </summary>
        public static short[] OpenDisk(short[] data, int length, int eccCount, int fieldSize, int primitive)
        {
            int i;
            int j;
            int feedback;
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
                    expTable[i] = expTable[i] ^ primitive;
                }
                logTable[expTable[i]] = i;
                i++;
            }
            int[] generator = new int[eccCount + 1];
            generator[0] = 1;
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = 0;
                i++;
            }
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = generator[i - 1];
                j = i - 1;
                while (j >= 1)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
                    j--;
                }
                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                i++;
            }
            short[] result = new short[eccCount + 1];
            i = 0;
            while (i < length)
            {
                feedback = (result[0] ^ data[i]);
                j = 0;
                while (j < eccCount)
                {
                    result[j] = (short)(result[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
                    j++;
                }
                i++;
            }
            return result;
        }
    }

    /// <summary>
    /// Read-only pair whose values are fixed at construction.
    /// </summary>
    class MethodQueue
    {
        uint value;
        FormOptions options;
        internal MethodQueue(uint value, FormOptions options)
        {
            this.value = value;
            this.options = options;
        }
        internal uint SplitDirectory
        {
            get { return value; }

        }
        internal FormOptions FreeConfig
        {
            get { return options; }

        }
    }
}
