/*
 * Computes Reed-Solomon check symbols over a binary field of fieldSize elements built from
 * polynomial. Each Encode builds log and exp tables, forms the generator polynomial from
 * consecutive powers, then divides the data through a shift register. The byte and short overloads
 * differ only in element width.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class ReedSolomonEncoder
    {
		protected ReedSolomonEncoder()
		{

		}

		private static int Multiply(int a, int b, int[] log, int[] exp, int fieldSize)
		{
			if ((a == 0) || (b == 0))
			{
				return 0;
			}
			else
			{
				// Adding logarithms modulo fieldSize − 1 multiplies two field elements. Zero
				// operands return early because zero has no logarithm, so log[0] is never used.
				return exp[(log[a] + log[b]) % (fieldSize - 1)];
			}
		}



		public static byte[] Encode(byte[] data, int eccLength, int fieldSize, int polynomial)
		{
			return ReedSolomonEncoder.Encode(data, data.Length, eccLength, fieldSize, polynomial);
		}

		public static byte[] Encode(byte[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
		{
			int i, j, k;
			int[] log = new int[fieldSize];
			int[] exp = new int[fieldSize];

			log[0] = 1 - fieldSize;
			exp[0] = 1;
			for (i = 1; i < fieldSize; i++)
			{
				// Example with fieldSize 8 and polynomial 11: exp runs 1, 2, 4, 3, 6, 7, 5, 1.
				exp[i] = exp[i - 1] * 2;

				if (exp[i] >= fieldSize)
				{
					exp[i] = exp[i] ^ polynomial;
				}

				log[exp[i]] = i;
			}

			int[] g = new int[eccLength + 1];
			g[0] = 1;
			for (i = 1; i <= eccLength; i++)
			{
				g[i] = 0;
			}

			// Multiplies g in place by (x + exp[i]) for i from 1 to eccLength. j runs downward so
			// each g[j-1] is read before it changes.
			for (i = 1; i <= eccLength; i++)
			{
				g[i] = g[i - 1];
				for (j = i - 1; j >= 1; j--)
				{
					g[j] = g[j - 1] ^ ReedSolomonEncoder.Multiply(g[j], exp[i], log, exp, fieldSize);
				}

				g[0] = ReedSolomonEncoder.Multiply(g[0], exp[i], log, exp, fieldSize);
			}

			// The results fill ecc[0] to ecc[eccLength − 1]. The extra last slot is never written
			// and feeds zeros into the shift.
			byte[] ecc = new byte[eccLength + 1];

			for (i = 0; i < dataLength; i++)
			{
				k = ecc[0] ^ data[i];
				for (j = 0; j < eccLength; j++)
				{
					ecc[j] = (byte)(ecc[j + 1] ^ ReedSolomonEncoder.Multiply(k, g[eccLength - j - 1], log, exp, fieldSize));
				}
			}

			return ecc;
		}

		public static short[] Encode(short[] data, int dataLength, int eccLength, int fieldSize, int polynomial)
		{
			int i, j, k;
			int[] log = new int[fieldSize];
			int[] exp = new int[fieldSize];

			log[0] = 1 - fieldSize;
			exp[0] = 1;
			for (i = 1; i < fieldSize; i++)
			{
				exp[i] = exp[i - 1] * 2;

				if (exp[i] >= fieldSize)
				{
					exp[i] = exp[i] ^ polynomial;
				}

				log[exp[i]] = i;
			}

			int[] g = new int[eccLength + 1];
			g[0] = 1;
			for (i = 1; i <= eccLength; i++)
			{
				g[i] = 0;
			}

			for (i = 1; i <= eccLength; i++)
			{
				g[i] = g[i - 1];
				for (j = i - 1; j >= 1; j--)
				{
					g[j] = g[j - 1] ^ ReedSolomonEncoder.Multiply(g[j], exp[i], log, exp, fieldSize);
				}

				g[0] = ReedSolomonEncoder.Multiply(g[0], exp[i], log, exp, fieldSize);
			}

			short[] ecc = new short[eccLength + 1];

			for (i = 0; i < dataLength; i++)
			{
				k = ecc[0] ^ data[i];
				for (j = 0; j < eccLength; j++)
				{
					ecc[j] = (short)(ecc[j + 1] ^ ReedSolomonEncoder.Multiply(k, g[eccLength - j - 1], log, exp, fieldSize));
				}
			}

			return ecc;
		}
	}
}
