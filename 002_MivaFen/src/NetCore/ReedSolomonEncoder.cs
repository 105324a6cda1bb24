/*
 * Computes Reed–Solomon error-correction codewords over a field of fieldSize elements built from
 * the given polynomial. Each Encode builds exponent and log tables, multiplies out a generator
 * with roots α^1 to α^eccCount, then divides the data through a shift register. The byte and short
 * versions do the same work. The codewords end up in entries 0 to eccCount−1 of the result; the
 * last entry is never written and stays 0.
 */
namespace MivaFen.NetCore
{
	internal class ReedSolomonEncoder
	{
		protected ReedSolomonEncoder() { }

		public static byte[] Encode(byte[] data, int eccCount, int fieldSize, int polynomial)
		{
			return Encode(data, data.Length, eccCount, fieldSize, polynomial);
		}

		private static int Multiply(int first, int second, int[] log, int[] exp, int fieldSize)
		{
			if ((first == 0) || (second == 0))
			{
				return 0;
			}

			// Multiplies by adding logs; with log[2] = 1 and log[4] = 2, 2·4 = exp[3] = 8. Zero is
			// handled first because it has no log.
			return exp[(log[first] + log[second]) % (fieldSize - 1)];
		}

		public static byte[] Encode(byte[] data, int dataLength, int eccCount, int fieldSize, int polynomial)
		{
			int[] log = new int[fieldSize];
			int[] exp = new int[fieldSize];
			log[0] = 1 - fieldSize;
			exp[0] = 1;
			int i;
			for (i = 1; i < fieldSize; i++)
			{
				exp[i] = exp[i - 1] * 2;
				if (exp[i] >= fieldSize)
				{
					// For a power-of-two fieldSize, polynomial must have the fieldSize bit set, or
					// a value stays at or above fieldSize and log[exp[i]] goes out of range.
					exp[i] = exp[i] ^ polynomial;
				}
				log[exp[i]] = i;
			}

			int[] generator = new int[eccCount + 1];
			generator[0] = 1;
			for (i = 1; i <= eccCount; i++)
			{
				generator[i] = 0;
			}

			// Builds the product of (x + α^i); the constant term is stored at index 0 and the
			// leading 1 at index eccCount.
			for (i = 1; i <= eccCount; i++)
			{
				generator[i] = generator[i - 1];
				for (int j = i - 1; j >= 1; j--)
				{
					generator[j] = generator[j - 1] ^
					   Multiply(generator[j], exp[i], log, exp, fieldSize);
				}
				generator[0] = Multiply(generator[0], exp[i], log, exp, fieldSize);
			}

			byte[] result = new byte[eccCount + 1];
			for (i = 0; i < dataLength; i++)
			{
				// Each data symbol is XORed with the front of the register, which shifts toward
				// index 0 while the feedback times each generator coefficient is added in.
				int feedback = result[0] ^ data[i];
				for (int j = 0; j < eccCount; j++)
				{
					result[j] = (byte)(result[j + 1] ^
						Multiply(feedback, generator[eccCount - j - 1], log, exp, fieldSize));
				}
			}

			return result;
		}
		
		public static short[] Encode(short[] data, int dataLength, int eccCount, int fieldSize, int polynomial)
		{
			int[] log = new int[fieldSize];
			int[] exp = new int[fieldSize];
			log[0] = 1 - fieldSize;
			exp[0] = 1;
			int i;
			for (i = 1; i < fieldSize; i++)
			{
				exp[i] = exp[i - 1] * 2;
				if (exp[i] >= fieldSize)
				{
					exp[i] = exp[i] ^ polynomial;
				}
				log[exp[i]] = i;
			}

			int[] generator = new int[eccCount + 1];
			generator[0] = 1;
			for (i = 1; i <= eccCount; i++)
			{
				generator[i] = 0;
			}

			for (i = 1; i <= eccCount; i++)
			{
				generator[i] = generator[i - 1];
				for (int j = i - 1; j >= 1; j--)
				{
					generator[j] = generator[j - 1] ^
					   Multiply(generator[j], exp[i], log, exp, fieldSize);
				}
				generator[0] = Multiply(generator[0], exp[i], log, exp, fieldSize);
			}

			short[] result = new short[eccCount + 1];
			for (i = 0; i < dataLength; i++)
			{
				int feedback = result[0] ^ data[i];
				for (int j = 0; j < eccCount; j++)
				{
					result[j] = (short)(result[j + 1] ^
						Multiply(feedback, generator[eccCount - j - 1], log, exp, fieldSize));
				}
			}

			return result;
		}
	}
}
