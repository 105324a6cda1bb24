/*
 * Computes Reed-Solomon check symbols over a finite field of fieldSize elements defined by the
 * primitive value. Each encoding call builds power and log tables, forms the generator polynomial
 * with roots at powers 1 through eccCount, then divides the data by it with a shift register. The
 * byte and short overloads follow the same steps and differ only in symbol width; all members are
 * static.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class TextFileProvider
	{
		/// <summary>
		/// Protected, so the class is not created directly; its members need no instance.
		/// </summary>
		protected TextFileProvider()
		{
		}

		/// <summary>
		/// Multiplies two field elements by adding their logs modulo fieldSize - 1 and taking that
		/// power. With the tables for fieldSize 16, 2 × 4 gives log 1 + log 2 = 3, which is power
		/// 8. Zero has no log, hence the early return.
		/// </summary>
		private static int Multiply(int left, int right, int[] logTable, int[] expTable, int fieldSize)
		{
			if (left == 0 || right == 0)
			{
				return 0;
			}
			return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
		}

		public static byte[] ReplaceView(byte[] data, int eccCount, int fieldSize, int primitive)
		{
			return TextFileProvider.ReplaceView(data, data.Length, eccCount, fieldSize, primitive);
		}

		public static byte[] ReplaceView(byte[] data, int length, int eccCount, int fieldSize, int primitive)
		{
			int i;
			int j;
			int feedback;
			int[] logTable = new int[fieldSize];
			int[] expTable = new int[fieldSize];
			logTable[0] = 1 - fieldSize;
			expTable[0] = 1;
			i = 1;
			// Each power doubles the previous one and is reduced by XOR with primitive once it
			// reaches fieldSize. For fieldSize 16 and primitive 19, power 4 becomes 16 ^ 19 = 3.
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
			// Multiplies the polynomial in place by (x + power i), with index k holding the
			// coefficient of x to the k, so after the loop it has degree eccCount.
			while (i <= eccCount)
			{
				generator[i] = generator[i - 1];
				j = i - 1;
				while (j >= 1)
				{
					generator[j] = generator[j - 1] ^ TextFileProvider.Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
					j--;
				}
				generator[0] = TextFileProvider.Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
				i++;
			}
			// One slot longer than eccCount; the last slot is never written and stays 0, so zeros
			// are shifted in and the returned array ends with that 0.
			byte[] ecc = new byte[eccCount + 1];
			i = 0;
			// Only the first length data symbols are processed, so length must not exceed the
			// data's size.
			while (i < length)
			{
				feedback = ecc[0] ^ data[i];
				j = 0;
				while (j < eccCount)
				{
					// The cast keeps only the low 8 bits, so this overload needs fieldSize of at
					// most 256.
					ecc[j] = (byte)(ecc[j + 1] ^ TextFileProvider.Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
					j++;
				}
				i++;
			}
			return ecc;
		}

		public static short[] ReplaceView(short[] data, int length, int eccCount, int fieldSize, int primitive)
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
					generator[j] = generator[j - 1] ^ TextFileProvider.Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
					j--;
				}
				generator[0] = TextFileProvider.Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
				i++;
			}
			short[] ecc = new short[eccCount + 1];
			i = 0;
			while (i < length)
			{
				feedback = ecc[0] ^ data[i];
				j = 0;
				while (j < eccCount)
				{
					// Same shift step as the byte overload, but with 16-bit symbols for larger
					// fields.
					ecc[j] = (short)(ecc[j + 1] ^ TextFileProvider.Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
					j++;
				}
				i++;
			}
			return ecc;
		}
	}
}
