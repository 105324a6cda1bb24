/*
 * Computes Reed–Solomon style check symbols over a binary Galois field. Each full EditPlugin
 * overload builds log and antilog tables from fieldSize and polynomial, forms a generator
 * polynomial with eccCount roots, and returns the remainder of dividing the data by it. The byte
 * and short overloads run the same steps, and the short overload can hold symbols above 255.
 */
namespace MivaFen.Win

{
    internal class StreamStackAddinService

    {

        protected StreamStackAddinService()

        {

        }



        /// <summary>
        /// Multiplies two field elements through the tables: a zero factor returns 0, and otherwise
        /// the logs are added modulo fieldSize - 1.
        /// </summary>
        private static int Multiply (int x, int y, int[] logTable, int[] expTable, int fieldSize)

        {

            if (x == 0 || y == 0)

            {

                return 0;

            }



            return expTable[(logTable[x] + logTable[y]) % (fieldSize - 1)];

        }



        /// <summary>
        /// Encodes the whole array by passing data.Length as the length.
        /// </summary>
        public static byte[] EditPlugin (byte[] data, int eccCount, int fieldSize, int polynomial)

        {

            return EditPlugin (data, data.Length, eccCount, fieldSize, polynomial);

        }



        public static byte[] EditPlugin (byte[] data, int length, int eccCount, int fieldSize, int polynomial)

        {

            int ii, jj, kk;



            int[] alpha = new int[fieldSize];

            int[] index = new int[fieldSize];



            // index holds successive powers of 2 and alpha holds their logs; alpha[0] gets a
            // placeholder because 0 has no log and Multiply never looks it up. With fieldSize 16
            // and polynomial 19, index runs 1, 2, 4, 8, then 16 ^ 19 = 3.
            alpha[0] = 1 - fieldSize;

            index[0] = 1;



            for (ii = 1; ii < fieldSize; ++ii)

            {

                index[ii] = index[ii - 1] * 2;



                if (index[ii] >= fieldSize)

                {

                    index[ii] = index[ii] ^ polynomial;

                }



                alpha[index[ii]] = ii;

            }



            int[] g2 = new int[eccCount + 1];



            g2[0] = 1;



            for (ii = 1; ii <= eccCount; ++ii)

            {

                g2[ii] = 0;

            }



            // Multiplies the generator by (x + index[ii]) for ii = 1 to eccCount, keeping g2[0] as
            // the constant term; g2[eccCount] ends as the leading 1.
            for (ii = 1; ii <= eccCount; ++ii)

            {

                g2[ii] = g2[ii - 1];

                for (jj = ii - 1; jj >= 1; --jj)

                {

                    g2[jj] = g2[jj - 1] ^ Multiply (g2[jj], index[ii], alpha, index, fieldSize);

                }

                g2[0] = Multiply (g2[0], index[ii], alpha, index, fieldSize);

            }



            byte[] remainder = new byte[eccCount + 1];



            // Long division one data symbol at a time, which needs every data value below
            // fieldSize, or the log lookup goes out of range. In the field above with eccCount 1,
            // g2 is {2, 1}, and data {5} gives remainder[0] = 5 times 2 = 10.
            for (ii = 0; ii < length; ++ii)

            {

                kk = remainder[0] ^ data[ii];

                for (jj = 0; jj < eccCount; ++jj)

                {

                    remainder[jj] = (byte) (remainder[jj + 1] ^ Multiply (kk, g2[eccCount - jj - 1], alpha, index, fieldSize));

                }

            }

            // The last slot is never written and stays 0, so the check symbols are the first
            // eccCount entries.
            return remainder;

        }



        /// <summary>
        /// The same steps as the byte overload, with 16-bit symbols and a 16-bit remainder.
        /// </summary>
        public static short[] EditPlugin (short[] data, int length, int eccCount, int fieldSize, int polynomial)

        {

            int ii, jj, kk;



            int[] alpha = new int[fieldSize];

            int[] index = new int[fieldSize];



            alpha[0] = 1 - fieldSize;

            index[0] = 1;



            for (ii = 1; ii < fieldSize; ++ii)

            {

                index[ii] = index[ii - 1] * 2;



                if (index[ii] >= fieldSize)

                {

                    index[ii] = index[ii] ^ polynomial;

                }



                alpha[index[ii]] = ii;

            }



            int[] g2 = new int[eccCount + 1];



            g2[0] = 1;



            for (ii = 1; ii <= eccCount; ++ii)

            {

                g2[ii] = 0;

            }



            for (ii = 1; ii <= eccCount; ++ii)

            {

                g2[ii] = g2[ii - 1];

                for (jj = ii - 1; jj >= 1; --jj)

                {

                    g2[jj] = g2[jj - 1] ^ Multiply (g2[jj], index[ii], alpha, index, fieldSize);

                }

                g2[0] = Multiply (g2[0], index[ii], alpha, index, fieldSize);

            }



            short[] remainder = new short[eccCount + 1];



            for (ii = 0; ii < length; ++ii)

            {

                kk = remainder[0] ^ data[ii];

                for (jj = 0; jj < eccCount; ++jj)

                {

                    remainder[jj] = (short) (remainder[jj + 1] ^ Multiply (kk, g2[eccCount - jj - 1], alpha, index, fieldSize));

                }

            }

            return remainder;

        }

    }

}
