/*
 * Computes Reed-Solomon check symbols over a binary field of fieldSize elements: each FindBuilder
 * builds exponent and logarithm tables from prim, multiplies out a generator polynomial with nsym
 * roots, then divides the first length data symbols by it and returns the remainder.
 */
namespace MivaFen.Mono
{
	class ConfigDesigner
	{
		protected ConfigDesigner()
		{
		}

		private static int CloseConnection(int a, int b, int[] log, int[] exp, int pr)
		{
			// Zero has no logarithm, so it short-circuits; otherwise exponents add modulo
			// fieldSize - 1. With fieldSize 8 and prim 11, log[3] + log[6] = 7 wraps to 0, giving
			// exp[0] = 1.
			if (a == 0 || b == 0)
			{
				return 0;
			}

			return exp[(log[a] + log[b]) % (pr - 1)];
		}

		public static byte[] FindBuilder(byte[] data, int nsym, int fieldSize, int prim)
		{
			return FindBuilder(data, data.Length, nsym, fieldSize, prim);
		}

		public static byte[] FindBuilder(byte[] data, int length, int nsym, int fieldSize, int prim)
		{
			int i, j, feedback;

			int[] log = new int[fieldSize];

			int[] exp = new int[fieldSize];

			log[0] = 1 - fieldSize;

			exp[0] = 1;

			for (i = 1; i < fieldSize; i++)
			{
				exp[i] = exp[i - 1] * 2;

				// Doubling multiplies by x; prim must carry the top bit so the XOR brings the
				// value back below fieldSize.
				if (exp[i] >= fieldSize)
				{
					exp[i] = exp[i] ^ prim;
				}

				log[exp[i]] = i;
			}

			int[] generator = new int[nsym + 1];

			generator[0] = 1;

			for (i = 1; i <= nsym; i++)
			{
				generator[i] = 0;
			}

			// Multiplies in place by (x + exp[i]), lowest degree first, so generator[nsym] ends as
			// 1.
			for (i = 1; i <= nsym; i++)
			{
				generator[i] = generator[i - 1];

				for (j = i - 1; j >= 1; j--)
				{
					generator[j] = generator[j - 1] ^ CloseConnection(generator[j], exp[i], log, exp, fieldSize);
				}

				generator[0] = CloseConnection(generator[0], exp[i], log, exp, fieldSize);
			}

			byte[] remainder = new byte[nsym + 1];

			for (i = 0; i < length; i++)
			{
				// remainder[0] holds the highest coefficient; only indexes below nsym are written,
				// so remainder[nsym] stays zero.
				feedback = (remainder[0] ^ data[i]);

				for (j = 0; j < nsym; j++)
				{
					remainder[j] = (byte)(remainder[j + 1] ^ CloseConnection(feedback, generator[nsym - j - 1], log, exp, fieldSize));
				}
			}

			return remainder;
		}

		/// <summary>
		/// Same as the byte version, for fields whose symbols exceed one byte.
		/// </summary>
		public static short[] FindBuilder(short[] data, int length, int nsym, int fieldSize, int prim)
		{
			int i, j, feedback;

			int[] log = new int[fieldSize];

			int[] exp = new int[fieldSize];

			log[0] = 1 - fieldSize;

			exp[0] = 1;

			for (i = 1; i < fieldSize; i++)
			{
				exp[i] = exp[i - 1] * 2;

				if (exp[i] >= fieldSize)
				{
					exp[i] = exp[i] ^ prim;
				}

				log[exp[i]] = i;
			}

			int[] generator = new int[nsym + 1];

			generator[0] = 1;

			for (i = 1; i <= nsym; i++)
			{
				generator[i] = 0;
			}

			for (i = 1; i <= nsym; i++)
			{
				generator[i] = generator[i - 1];

				for (j = i - 1; j >= 1; j--)
				{
					generator[j] = generator[j - 1] ^ CloseConnection(generator[j], exp[i], log, exp, fieldSize);
				}

				generator[0] = CloseConnection(generator[0], exp[i], log, exp, fieldSize);
			}

			short[] remainder = new short[nsym + 1];

			for (i = 0; i < length; i++)
			{
				feedback = (remainder[0] ^ data[i]);

				for (j = 0; j < nsym; j++)
				{
					remainder[j] = (short)(remainder[j + 1] ^ CloseConnection(feedback, generator[nsym - j - 1], log, exp, fieldSize));
				}
			}

			return remainder;
		}
	}
}
