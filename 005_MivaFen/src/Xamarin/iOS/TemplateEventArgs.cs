/*
 * Computes Reed-Solomon check codewords over a Galois field of size fieldSize built from the given
 * polynomial, with byte and short overloads for small and larger fields. Each call builds log and
 * antilog tables, forms the generator polynomial with roots alog[1] through alog[eccLength], then
 * divides the data by it in a shift register. Multiply does the field products through those
 * tables, and nothing is cached between calls.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class TemplateEventArgs
    {
        protected TemplateEventArgs()
        {
        }

        /// <summary>
        /// Multiplies through logarithms: a zero operand returns 0, otherwise exponents are added
        /// modulo fieldSize - 1, so with fieldSize 256 exponents 200 and 100 give alog[45].
        /// </summary>
        private static int Multiply(int x, int y, int[] log, int[] alog, int fieldSize)
        {
            if(x == 0 || y == 0)
            {
                return 0;
            }
            else
            {
                return alog[(log[x] + log[y]) % (fieldSize - 1)];
            }
        }

        /// <summary>
        /// Encodes the whole data array.
        /// </summary>
        public static byte[] ShowVector(byte[] data, int eccLength, int fieldSize, int polynomial)
        {
            return ShowVector(data, data.Length, eccLength, fieldSize, polynomial);
        }

        /// <summary>
        /// Encodes the first dataLength values; results are cast to byte, so values only survive
        /// when fieldSize is at most 256.
        /// </summary>
        public static byte[] ShowVector(byte[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
        {
            int i, j, feedback;
            // alog[i] is 2 to the power i in the field, made by doubling and XORing with
            // polynomial once the value reaches fieldSize, which only brings it back below
            // fieldSize when polynomial has that top bit. log is the inverse table; log[0] gets a
            // placeholder since Multiply never looks up zero.
            int[] log = new int[fieldSize];
            int[] alog = new int[fieldSize];
            log[0] = 1 - fieldSize;
            alog[0] = 1;
            i = 1;
            for(; i < fieldSize; i++)
            {
                alog[i] = alog[i - 1] * 2;
                if(alog[i] >= fieldSize)
                {
                    alog[i] = alog[i] ^ polynomial;
                }
                log[alog[i]] = i;
            }
            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            i = 1;
            for(; i <= eccLength; i++)
            {
                generator[i] = 0;
            }
            // Multiplies the generator by (x + alog[i]) for i from 1 to eccLength, updating
            // coefficients from the top down so each reads the previous round's lower one;
            // addition and subtraction in this field are both XOR.
            i = 1;
            for(; i <= eccLength; i++)
            {
                generator[i] = generator[i - 1];
                j = i - 1;
                for(; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], alog[i], log, alog, fieldSize);
                }
                generator[0] = Multiply(generator[0], alog[i], log, alog, fieldSize);
            }
            // The register has one spare slot: ecc[eccLength] is never written, so it stays 0 and
            // shifts in each step, and the result ends with that zero after the eccLength check
            // values. Each data value is XORed with ecc[0] to form the feedback, and the register
            // shifts down while adding feedback times the generator coefficients in reverse order.
            byte[] ecc = new byte[eccLength + 1];
            i = 0;
            for(; i < dataLength; i++)
            {
                feedback = ecc[0] ^ data[i];
                j = 0;
                for(; j < eccLength; j++)
                {
                    ecc[j] = (byte)(ecc[j + 1] ^ Multiply(feedback, generator[eccLength - j - 1], log, alog, fieldSize));
                }
            }
            return ecc;
        }

        /// <summary>
        /// Same algorithm as the byte overload for fields whose elements do not fit in a byte;
        /// dataLength limits encoding to a prefix of data.
        /// </summary>
        public static short[] ShowVector(short[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
        {
            int i, j, feedback;
            int[] log = new int[fieldSize];
            int[] alog = new int[fieldSize];
            log[0] = 1 - fieldSize;
            alog[0] = 1;
            i = 1;
            for(; i < fieldSize; i++)
            {
                alog[i] = alog[i - 1] * 2;
                if(alog[i] >= fieldSize)
                {
                    alog[i] = alog[i] ^ polynomial;
                }
                log[alog[i]] = i;
            }
            int[] generator = new int[eccLength + 1];
            generator[0] = 1;
            i = 1;
            for(; i <= eccLength; i++)
            {
                generator[i] = 0;
            }
            i = 1;
            for(; i <= eccLength; i++)
            {
                generator[i] = generator[i - 1];
                j = i - 1;
                for(; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], alog[i], log, alog, fieldSize);
                }
                generator[0] = Multiply(generator[0], alog[i], log, alog, fieldSize);
            }
            short[] ecc = new short[eccLength + 1];
            i = 0;
            for(; i < dataLength; i++)
            {
                feedback = ecc[0] ^ data[i];
                j = 0;
                for(; j < eccLength; j++)
                {
                    ecc[j] = (short)(ecc[j + 1] ^ Multiply(feedback, generator[eccLength - j - 1], log, alog, fieldSize));
                }
            }
            return ecc;
        }
    }
}
