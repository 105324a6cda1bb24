/*
 * Computes Reed–Solomon error-correction symbols for a block of data over a Galois field with
 * fieldSize elements, reduced by the given polynomial. Each full overload first builds antilog and
 * log tables by repeated doubling. It then multiplies out a generator polynomial whose roots are
 * the first eccCount powers of the field's generator element. Finally it divides the first length
 * data symbols by that polynomial in a shift-register loop. The byte and short overloads run the
 * same steps and differ only in element type; the short form holds symbols wider than eight bits.
 */
namespace MivaFen.Wpf
{
    class MenuAttribute
    {
        protected MenuAttribute() { }

        /// <summary>
        /// Multiplies by adding logarithms modulo fieldSize - 1. With fieldSize 8 and polynomial
        /// 11, log 3 = 3 and log 6 = 4, so (3 + 4) % 7 = 0 and the product is expTable[0] = 1. Zero
        /// has no logarithm, hence the early return.
        /// </summary>
        private static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize) 
        { 
            if (x == 0 || y == 0) 
            { 
                return 0; 
            } 
            return expTable[(logTable[x] + logTable[y]) % (fieldSize - 1)]; 
        } 
 
        public static byte[] SearchEditor(byte[] data, int eccCount, int fieldSize, int polynomial) 
        { 
            return SearchEditor(data, data.Length, eccCount, fieldSize, polynomial); 
        } 
 
        public static byte[] SearchEditor(byte[] data, int length, int eccCount, int fieldSize, int polynomial) 
        { 
            int[] logTable = new int[fieldSize]; 
            int[] expTable = new int[fieldSize]; 
            logTable[0] = 1 - fieldSize; 
            expTable[0] = 1; 
            int i = 1; 
            // Doubling past the field size is reduced by XOR with the polynomial. With fieldSize 8
            // and polynomial 11 the powers run 1, 2, 4, 3, 6, 7, 5, 1. The last step wraps to 1
            // and overwrites logTable[1] with 7, which equals 0 under the modulus in Multiply.
            for (; i < fieldSize; i++) 
            { 
                expTable[i] = expTable[i - 1] * 2; 
                if (expTable[i] >= fieldSize) expTable[i] = expTable[i] ^ polynomial; 
                logTable[expTable[i]] = i; 
            } 
            int[] generator = new int[eccCount + 1]; 
            generator[0] = 1; 
            i = 1; 
            for (; i <= eccCount; i++) 
            { 
                generator[i] = 0; 
            } 
            i = 1; 
            int j; 
            // Each pass multiplies the polynomial by (x + alpha^i), working from the top
            // coefficient down so each step reads the previous pass's values. After eccCount
            // passes the array holds eccCount + 1 coefficients, with a leading 1 at
            // generator[eccCount].
            for (; i <= eccCount; i++) 
            { 
                generator[i] = generator[i - 1]; 
                j = i - 1; 
                for (; j >= 1; j--) 
                { 
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize); 
                } 
                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize); 
            } 
            // The extra slot ecc[eccCount] is never written and stays zero, so each shift feeds
            // zero into the top of the register. Callers get eccCount + 1 entries, with the
            // remainder in the first eccCount.
            byte[] ecc = new byte[eccCount + 1]; 
            i = 0; 
            for (; i < length; i++) 
            { 
                int feedback = ecc[0] ^ data[i]; 
                j = 0; 
                for (; j < eccCount; j++) 
                { 
                    ecc[j] = (byte)(ecc[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize)); 
                } 
            } 
            return ecc; 
        } 
 
        public static short[] SearchEditor(short[] data, int length, int eccCount, int fieldSize, int polynomial) 
        { 
            int[] logTable = new int[fieldSize]; 
            int[] expTable = new int[fieldSize]; 
            logTable[0] = 1 - fieldSize; 
            expTable[0] = 1; 
            int i = 1; 
            for (; i < fieldSize; i++) 
            { 
                expTable[i] = expTable[i - 1] * 2; 
                if (expTable[i] >= fieldSize) expTable[i] = expTable[i] ^ polynomial; 
                logTable[expTable[i]] = i; 
            } 
            int[] generator = new int[eccCount + 1]; 
            generator[0] = 1; 
            i = 1; 
            for (; i <= eccCount; i++) 
            { 
                generator[i] = 0; 
            } 
            i = 1; 
            int j; 
            for (; i <= eccCount; i++) 
            { 
                generator[i] = generator[i - 1]; 
                j = i - 1; 
                for (; j >= 1; j--) 
                { 
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize); 
                } 
                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize); 
            } 
            short[] ecc = new short[eccCount + 1]; 
            i = 0; 
            for (; i < length; i++) 
            { 
                int feedback = ecc[0] ^ data[i]; 
                j = 0; 
                for (; j < eccCount; j++) 
                { 
                    ecc[j] = (short)(ecc[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize)); 
                } 
            } 
            return ecc; 
        } 
    } 
}
