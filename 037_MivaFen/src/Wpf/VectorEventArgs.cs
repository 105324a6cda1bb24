/*
 * Computes Reed-Solomon style check symbols over a Galois field of fieldSize elements. It builds
 * log and power tables from the reduction polynomial, multiplies out a generator with roots at
 * powers 1 to eccCount of 2, and divides the data by it, returning the remainder. The byte and
 * short overloads repeat the same steps.
 */
namespace MivaFen.Wpf
{
	internal class VectorEventArgs
	{
		protected VectorEventArgs() { }

		 /// <summary>
		 /// Multiplies through logs. Zero gives 0; otherwise the logs add modulo fieldSize-1. With
		 /// fieldSize 8 and polynomial 11, 3*6 has logs 3 and 4, and 7 mod 7 = 0 gives 1.
		 /// </summary>
		 private static int EditStore(int left, int right, int[] logTable, int[] expTable, int fieldSize)
        {
            if (left == 0 || right == 0) { return 0; }
            return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
        }

        public static byte[] RebuildConfig(byte[] data, int eccCount, int fieldSize, int polynomial)
        {
            return RebuildConfig(data, data.Length, eccCount, fieldSize, polynomial);
        }

        public static byte[] RebuildConfig(byte[] data, int length, int eccCount, int fieldSize, int polynomial)
        {
            // B2 holds powers of 2 and B1 their logs, with any overflow reduced by XOR with
            // polynomial. fieldSize 8 and polynomial 11 give 1,2,4,3,6,7,5,1. B1[0] is never read.
            int[] B1 = new int[fieldSize], B2 = new int[fieldSize];
            B1[0] = 1 - fieldSize;
            B2[0] = 1;

            for (int i = 1; i < fieldSize; i++)
            {
                B2[i] = B2[i - 1] * 2;
                if (B2[i] >= fieldSize) { B2[i] = B2[i] ^ polynomial; }
                B1[B2[i]] = i;
            }

            int[] S = new int[eccCount + 1];
            S[0] = 1;
            for (int i = 1; i <= eccCount; i++) { S[i] = 0; }

            // Each pass multiplies S by (x + 2^i), with S[0] as the constant term, leaving a
            // leading coefficient of 1.
            for (int i = 1; i <= eccCount; i++)
            {
                S[i] = S[i - 1];

                for (int j = i - 1; j >= 1; j--) { S[j] = S[j - 1] ^ EditStore(S[j], B2[i], B1, B2, fieldSize); }
                S[0] = EditStore(S[0], B2[i], B1, B2, fieldSize);
            }

            // T is a shift register that folds in one data symbol per step. Symbols must be below
            // fieldSize, or the log lookup fails. T[eccCount] is never written, so it is returned
            // as 0.
            byte[] T = new byte[eccCount + 1];

            for (int i = 0; i < length; i++)
            {
                int temp = T[0] ^ data[i];

                for (int j = 0; j < eccCount; j++) { T[j] = (byte)(T[j + 1] ^ EditStore(temp, S[eccCount - j - 1], B1, B2, fieldSize)); }
            }
            return T;
        }

        public static short[] RebuildConfig(short[] data, int length, int eccCount, int fieldSize, int polynomial)
        {
            int[] B1 = new int[fieldSize], B2 = new int[fieldSize];
            B1[0] = 1 - fieldSize;
            B2[0] = 1;

            for (int i = 1; i < fieldSize; i++)
            {
                B2[i] = B2[i - 1] * 2;
                if (B2[i] >= fieldSize) { B2[i] = B2[i] ^ polynomial; }
                B1[B2[i]] = i;
            }

            int[] S = new int[eccCount + 1];
            S[0] = 1;
            for (int i = 1; i <= eccCount; i++) { S[i] = 0; }

            for (int i = 1; i <= eccCount; i++)
            {
                S[i] = S[i - 1];

                for (int j = i - 1; j >= 1; j--) { S[j] = S[j - 1] ^ EditStore(S[j], B2[i], B1, B2, fieldSize); }
                S[0] = EditStore(S[0], B2[i], B1, B2, fieldSize);
            }

            // Same division as the byte overload, with symbols kept as 16-bit values.
            short[] T = new short[eccCount + 1];

            for (int i = 0; i < length; i++)
            {
                int temp = T[0] ^ data[i];

                for (int j = 0; j < eccCount; j++) { T[j] = (short)(T[j + 1] ^ EditStore(temp, S[eccCount - j - 1], B1, B2, fieldSize)); }
            }
            return T;
        }
	}
}
