/*
 * Computes Reed–Solomon check symbols over a field of mm elements built from the polynomial rP.
 * Each call rebuilds the antilog (vexp) and log (mod) tables and forms the generator polynomial
 * with roots α^1 to α^nsym. It then divides the first nn data symbols by that polynomial with a
 * shift register, using Multiply for field products. The byte and short overloads run the same
 * steps and differ only in element type, so the byte form suits fields of at most 256 elements. No
 * state is kept between calls.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Reed-Solomon error correction encoder.
    /// </summary>
    class ReedSolomonEncoder
    {
        #region - Constructors -

        /// <summary>
        /// Constructor.
        /// </summary>
        protected ReedSolomonEncoder()
        {
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Multiplies through the log tables: exp[(log a + log b) mod (mm − 1)]. Zero is handled
        /// first because it has no log. Example in GF(8) with rP 11: 3 × 4 uses logs 3 and 2,
        /// giving vexp[5] = 7.
        /// </summary>
        private static int Multiply(int a, int b, int[] mod, int[] vexp, int zmask)
        {
            if ((a == 0) || (b == 0))
            {
                return 0;
            }

            return vexp[(mod[a] + mod[b]) % (zmask - 1)];
        }

        public static byte[] Encode(byte[] data, int nsym, int mm, int rP)
        {
            // Encodes every element of data.
            return Encode(data, data.Length, nsym, mm, rP);
        }

        public static byte[] Encode(byte[] data, int nn, int nsym, int mm, int rP)
        {
            int i, j, n;

            int[] mod = new int[mm];
            int[] vexp = new int[mm];

            // Zero has no log, so mod[0] is only a placeholder, and Multiply never reads it.
            mod[0] = 1 - mm;
            vexp[0] = 1;

            for (i = 1; i < mm; i++)
            {
                // Doubling multiplies by α, and a value reaching mm is reduced by XOR with rP, so
                // rP must include the mm bit. With mm 8 and rP 11 the sequence is 1, 2, 4, 3, 6,
                // 7, 5, then 1 again, which sets mod[1] to 7; that equals 0 modulo 7.
                vexp[i] = vexp[i - 1] * 2;
                if (vexp[i] >= mm)
                {
                    vexp[i] = vexp[i] ^ rP;
                }
                mod[vexp[i]] = i;
            }

            int[] genPoly = new int[nsym + 1];
            genPoly[0] = 1;

            for (i = 1; i <= nsym; i++)
            {
                genPoly[i] = 0;
            }

            // Each pass multiplies by (x + α^i). genPoly[k] is the coefficient of x^k, and the
            // leading coefficient genPoly[i] stays 1.
            for (i = 1; i <= nsym; i++)
            {
                genPoly[i] = genPoly[i - 1];

                for (j = i - 1; j >= 1; j--)
                {
                    genPoly[j] = genPoly[j - 1] ^ Multiply(genPoly[j], vexp[i], mod, vexp, mm);
                }

                genPoly[0] = Multiply(genPoly[0], vexp[i], mod, vexp, mm);
            }

            byte[] register = new byte[nsym + 1];

            for (i = 0; i < nn; i++)
            {
                // The feedback value is the data symbol XOR the register head. Each step shifts
                // the register one place and adds the feedback times the matching generator
                // coefficient.
                n = register[0] ^ data[i];

                for (j = 0; j < nsym; j++)
                {
                    register[j] = (byte)(register[j + 1] ^ Multiply(n, genPoly[nsym - j - 1], mod, vexp, mm));
                }
            }

            // The first nsym entries hold the check symbols, highest degree first. The extra last
            // entry is never written and stays 0.
            return register;
        }

        public static short[] Encode(short[] data, int nn, int nsym, int mm, int rP)
        {
            int i, j, n;

            int[] mod = new int[mm];
            int[] vexp = new int[mm];

            mod[0] = 1 - mm;
            vexp[0] = 1;

            for (i = 1; i < mm; i++)
            {
                vexp[i] = vexp[i - 1] * 2;
                if (vexp[i] >= mm)
                {
                    vexp[i] = vexp[i] ^ rP;
                }
                mod[vexp[i]] = i;
            }

            int[] genPoly = new int[nsym + 1];
            genPoly[0] = 1;

            for (i = 1; i <= nsym; i++)
            {
                genPoly[i] = 0;
            }

            for (i = 1; i <= nsym; i++)
            {
                genPoly[i] = genPoly[i - 1];

                for (j = i - 1; j >= 1; j--)
                {
                    genPoly[j] = genPoly[j - 1] ^ Multiply(genPoly[j], vexp[i], mod, vexp, mm);
                }

                genPoly[0] = Multiply(genPoly[0], vexp[i], mod, vexp, mm);
            }

            short[] register = new short[nsym + 1];

            for (i = 0; i < nn; i++)
            {
                n = register[0] ^ data[i];

                for (j = 0; j < nsym; j++)
                {
                    // Values stay below mm, so the short cast keeps them intact for fields larger
                    // than a byte can hold.
                    register[j] = (short)(register[j + 1] ^ Multiply(n, genPoly[nsym - j - 1], mod, vexp, mm));
                }
            }

            return register;
        }
        #endregion Methods
    }
}
