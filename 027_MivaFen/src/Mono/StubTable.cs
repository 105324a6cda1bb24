/*
 * Computes Reed-Solomon error-correction codewords over a finite field of gf elements, reduced by
 * poly. Each public overload builds log and antilog tables, forms the generator polynomial from
 * them and divides the data by it. The byte overloads hold field values in bytes and the short
 * overload in shorts, and Multiply is the field multiplication they share.
 */
using MivaFen.Mono;

namespace MivaFen.Mono {
	internal class StubTable {
		protected StubTable ()
		{
		}

		// Multiply in finite field using log and antilog tables
		private static int Multiply (int x1, int x2, int[] log, int[] alog, int gf)
		{
			// Zero has no logarithm, so zero operands return early, and Multiply never reads
			// log[0].
			if (x1 == 0 || x2 == 0)
				return 0;
	
			// Exponents add modulo gf − 1: with gf 256, exponents 200 and 100 give alog[45].
			return alog [(log [x1] + log [x2]) % (gf - 1)];
		}

		public static byte[] CloneDirectory (byte[] data, int ecc_length, int gf, int poly)
		{
			// Encodes the whole array.
			return CloneDirectory (data, data.Length, ecc_length, gf, poly);
		}

		public static byte[] CloneDirectory (byte[] data, int data_length, int ecc_length, int gf, int poly)
		{
			int[] log = new int [gf];
			int[] alog = new int [gf];
			int i, j, k;

			log [0] = 1 - gf;
			alog [0] = 1;
	
			for (i = 1; i < gf; i++) {
				// Each antilog doubles the previous one, and once it reaches gf an XOR with poly
				// reduces it. poly must contain the gf bit for the result to fall back below gf.
				alog [i] = alog [i - 1] * 2;
				if (alog [i] >= gf)
					alog [i] = alog [i] ^ poly;
	
				log [alog [i]] = i;
			}

			// Polynomial representing Reed-Solomon code generator
			int[] genPoly = new int [ecc_length + 1];
			genPoly [0] = 1;
			for (i = 1; i <= ecc_length; ++i) {
				genPoly [i] = 0;
			}

			// Multiplies the generator by (x + alog[i]) for each i from 1 to ecc_length.
			// Coefficients are updated from high index to low, so each one reads its lower
			// neighbour before that neighbour changes.
			for (i = 1; i <= ecc_length; ++i) {
				genPoly [i] = genPoly [i - 1];
	
				for (j = i - 1; j >= 1; --j) {
					genPoly [j] = genPoly [j - 1] ^ Multiply (genPoly [j], alog [i], log, alog, gf);
				}
	
				genPoly [0] = Multiply (genPoly [0], alog [i], log, alog, gf);
			}
		
			byte[] codewords = new byte [ecc_length + 1];

			// Divides the data by the generator, shifting toward index 0. Afterwards codewords[0]
			// to codewords[ecc_length − 1] hold the remainder, and the extra last slot stays zero
			// so codewords[j + 1] stays in range.
			for (i = 0; i < data_length; ++i) {
				k = codewords [0] ^ data [i];
				for (j = 0; j < ecc_length; ++j) {
					codewords [j] = (byte)(codewords [j + 1] ^ Multiply (k, genPoly [ecc_length - j - 1], log, alog, gf));
				}
			}

			return codewords;
		}
	
		public static short[] CloneDirectory (short[] data, int data_length, int ecc_length, int gf, int poly)
		{
			int i, j, k;
			int[] log = new int[gf];
			int[] alog = new int[gf];
			log[0] = 1 - gf;
			alog[0] = 1;
			i = 1;
			while (i < gf)
			{
				alog[i] = alog[i - 1] * 2;
				if (alog[i] >= gf)
				{
					alog[i] ^= poly;
				}
				log[alog[i]] = i;
				i++;
			}
			int[] genPoly = new int[ecc_length + 1];
			genPoly[0] = 1;
			i = 1;
			while (i <= ecc_length)
			{
				genPoly[i] = 0;
				i++;
			}
			i = 1;
			while (i <= ecc_length)
			{
				genPoly[i] = genPoly[i - 1];
				j = i - 1;
				while (j >= 1)
				{
					genPoly[j] = genPoly[j - 1] ^ Multiply(genPoly[j], alog[i], log, alog, gf);
					j--;
				}
				genPoly[0] = Multiply(genPoly[0], alog[i], log, alog, gf);
				i++;
			}
			short[] codewords = new short[ecc_length + 1];
			i = 0;
			while (i < data_length)
			{
				k = codewords[0] ^ data[i];
				j = 0;
				while (j < ecc_length)
				{
					// Same division as the byte overload, stored as short so field values above
					// 255 are kept.
					codewords[j] = (short) (codewords[j + 1] ^ Multiply(k, genPoly[(ecc_length - j) - 1], log, alog, gf));
					j++;
				}
				i++;
			}
			return codewords;
		}
	}
}
